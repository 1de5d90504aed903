/*
 * Guide step that points at the upgrade screen's back panel; either back button name steps the UI
 * back, then ends the step.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion;
using UnityEngine;

public class WeaponPartUpgradeBack : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<WeaponUpgradeState>().GetCompHolder("main_topbar").GetChild("main_backpanel");
		Copy(btn);
		// The angle is 45 here; every other guide step here uses -135.
		SniperTutorialManager.Instance.ShowGuide(btn, 45);
	}

	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
		case "main_backbutton":
		case "main_backbutton1":
			Singleton<DoodleLegion>.Instance.UILast();
			EndTutorial();
			SingletonScript<SoundManager>.Instance.PlayEffect("button");
			break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
