/*
 * Guide step on the mission screen that points at the start panel; tapping the start button starts
 * the mission, ends the step and plays a button sound.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;
using jalriNor.Legion;

public class MissionStart1 : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<MissionState>().GetCompHolder("missionpanel").GetChild("mission_detail/mission_startpanel");
		Copy(btn);
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}
		
	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
			case "mission_startbutton":
				// The mission starts before EndTutorial runs the completion callback.
				GetState<MissionState>().MissionStart();
				EndTutorial();
				SingletonScript<SoundManager>.Instance.PlayEffect("button");
				break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
