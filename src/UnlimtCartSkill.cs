/*
 * Sets the gun's isUnlimit flag. If the flag is already set it does nothing; otherwise it spends
 * one item05, counts the power-up use and marks its skill button sprite. With no items left it
 * opens the purchase screen for item05, but only on high system levels.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class UnlimtCartSkill : AbsSkill
{
	public override void Use(AbsItem user)
	{
		// The cast throws InvalidCastException for any user that is not an InputPlayerController.
		InputPlayerController inputPlayerController = (InputPlayerController)user;
		if (inputPlayerController.gun.isUnlimit)
		{
			return;
		}
		if (GameData.Instance.GetItemInfo("item05").count > 0)
		{
			inputPlayerController.gun.isUnlimit = true;
			GameData.Instance.UpdateItemInfo("item05", -1, true);
			GameContext.Instance.st_powerup_used++;
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UISprite>("play_01_panelskill01/play_01_skill01P/play_01_skilbtn01").spriteName = "skillbtn_01P";
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UIImageButton>("play_01_panelskill01/play_01_skill01P/play_01_skilbtn01").normalSprite = "skillbtn_01P";
		}
		else if (SysInfoManager.IsSysLevelHigh)
		{
			jalriNor.Cs.Singleton<DoodleLegion>.Instance.UINext<PowerUpsBuyState>(new object[]
			{
				"item05"
			});
		}
	}
}
