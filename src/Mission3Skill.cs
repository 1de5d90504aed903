/*
 * Standalone tutorial in the independent group, outside the Mission2 chain. It points the guide
 * arrow at a copied skill button. A click on the button named play_01_skilbtn01 uses
 * EagleEyeSkill, ends the tutorial and plays the button sound.
 */
using UnityEngine;
using jalriNor.Unity;

public class Mission3Skill : AbsSniperTutorial
{
	public override void OnStart()
	{
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.ShowText("Try Free Thermal to find hiding enemies.");
		Copy(GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("play_01_panelskill01/play_01_skill03P"));
		SniperTutorialManager.Instance.ShowGuide(copyGo);
	}

	public override void OnEnd()
	{
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj)
	{
		switch (go.name)
		{
			case "play_01_skilbtn01":

				GameManager.Instance.playerController.UseSkill<EagleEyeSkill>();
				EndTutorial();
				SingletonScript<SoundManager>.Instance.PlayEffect("button", false);

				break;
		}
	}

	public override int GetGroup()
	{
		return GROUP_INDEPENDENT;
	}
}
