/*
 * Guide step on the recommendation dialog that points at its upgrade button; tapping it runs the
 * dialog's upgrade, ends the step and plays a sound.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;
using jalriNor.Legion;

public class WeaponRecommendedDialog : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<RecommendState>().GetCompHolder("recommend_01panel").GetChild("recommend_01_panel01/recommend_01_upgradebtn");
		Copy(btn);
		// The guide targets the real button, while clicks land on the clone made by Copy.
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}
		
	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
			case "recommend_01_upgradebtn":
				GetState<RecommendState>().Upgrade();
				EndTutorial();
				SingletonScript<SoundManager>.Instance.PlayEffect("button");
				break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
