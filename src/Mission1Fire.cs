/*
 * Mission 1 fire step: tapping the cloned fire button resumes time, puts the player into the Fire
 * state and ends the step.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;

public class Mission1Fire : Mission1 {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.ShowText("Shoot to kill");
		Copy(GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("play_01_firebtn01"));
		SniperTutorialManager.Instance.ShowGuide(copyGo, -135);
	}

	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		// Mission1's setter ignores IsDone, so the group flag is written here directly.
		PlayerPrefs.SetInt("T_" + GetGroup(), 1); // 只显示一次~
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
		case "play_01_firebtn01":
			Time.timeScale = 1f;
			GameManager.Instance.playerController.ChangeState(PlayerState.Fire);
			EndTutorial();
			break;
		}
	}
}
