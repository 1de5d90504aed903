/*
 * Final step of the Mission2 chain. It points the guide arrow at a copy of the fire button. A
 * click on the copy ends the tutorial, restores the time scale to 1 and puts the player into the
 * Fire state.
 */
using UnityEngine;
using jalriNor.Unity;

public class Mission2Fire : Mission2
{
	public override void OnStart()
	{
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.blackBg.gameObject.SetActiveRecursively(false);
		SniperTutorialManager.Instance.ShowText("Shoot to kill");
		Copy(GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("play_01_firebtn01"));
		SniperTutorialManager.Instance.ShowGuide(copyGo);
	}

	public override void OnEnd()
	{
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		// A flag under a key built from "T_" plus the group number records that this group has
		// finished.
		PlayerPrefs.SetInt("T_" + GetGroup(), 1);
	}

	public override void OnClick(GameObject go, object obj)
	{
		switch (go.name)
		{
			case "play_01_firebtn01":

				EndTutorial();
				Time.timeScale = 1;
				GameManager.Instance.playerController.ChangeState(PlayerState.Fire);
				
				break;
		}
	}
}
