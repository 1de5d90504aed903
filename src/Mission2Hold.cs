/*
 * Teaches the hold-breath control. It guides the player to a copy of the slow-motion button and
 * hides the skill panel. A click switches the skill to infinite mode, uses it, and ends the
 * tutorial 0.1 s later. Mission2Fire runs next.
 */
using UnityEngine;
using jalriNor.Async;
using jalriNor.Unity;

public class Mission2Hold : Mission2
{
	public override void OnStart()
	{
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.ShowText("Hold Breath to aim more stable.");
		Copy(GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("play_01_slowmotion01"));
		SniperTutorialManager.Instance.ShowGuide(copyGo);
		GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("play_01_panelskill01").SetActiveRecursively(false);
	}

	public override void OnEnd()
	{
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		// The infinite flag is cleared on exit, so it stays set only while this step is running.
		HoldBreathSkill.sInfinite = false;
	}

	public override void OnClick(GameObject go, object obj)
	{
		switch (go.name)
		{
			case "play_01_slowmotion01":

				HoldBreathSkill.sInfinite = true;
				GameManager.Instance.playerController.UseSkill<HoldBreathSkill>();
				Handler.Instance.HandleDelay(() => { EndTutorial(); }, 0.1f, true);

				break;
		}
	}

	public override jalriNor.Tutorials.ITutorial NextTutorial
	{
		get
		{
			return SniperTutorialManager.Instance.GetOrNew<Mission2Fire>();
		}
		set
		{
			base.NextTutorial = value;
		}
	}
}
