/*
 * Guide step on the main screen that points at the play panel; tapping its play button ends the
 * step and opens the mission screen.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;
using jalriNor.Legion;

public class MainPlay : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<MainState>().GetCompHolder("mainpanel").GetChild("main_playpanel");
		Copy(btn);
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}
		
	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
			case "main_playbutton":
				// UILast is called first to step back from the daily screen before MissionState is
				// pushed.
				if (Singleton<DoodleLegion>.Instance.UICurrent() is DailyState)
					Singleton<DoodleLegion>.Instance.UILast();
				EndTutorial();
				Singleton<DoodleLegion>.Instance.UINext<MissionState>();
				SingletonScript<SoundManager>.Instance.PlayEffect("button");
				break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
