/*
 * Arms the player's gun with explosive rounds. If the gun is already armed it does nothing;
 * otherwise it spends one explode-bullet item, counts the power-up use and marks its skill button
 * sprite. With no items left it opens the purchase screen for item04, and only on high system
 * levels.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class ExplodeBulletSkill : AbsSkill
{
	public override void Use(AbsItem user)
	{
		// The cast throws InvalidCastException for any user that is not an InputPlayerController.
		InputPlayerController inputPlayerController = (InputPlayerController)user;
		if (inputPlayerController.gun.isExplode)
		{
			return;
		}
		if (GameData.Instance.GetItemInfo(GameData.ID_EXPLODEBULLET).count > 0)
		{
			inputPlayerController.gun.isExplode = true;
			GameData.Instance.UpdateItemInfo(GameData.ID_EXPLODEBULLET, -1, true);
			GameContext.Instance.st_powerup_used++;
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UISprite>("play_01_panelskill01/play_01_skill02P/play_01_skilbtn01").spriteName = "skillbtn_01P";
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UIImageButton>("play_01_panelskill01/play_01_skill02P/play_01_skilbtn01").normalSprite = "skillbtn_01P";
		}
		else if (SysInfoManager.IsSysLevelHigh)
		{
			jalriNor.Cs.Singleton<DoodleLegion>.Instance.UINext<PowerUpsBuyState>(new object[]
			{
				"item04"
			});
		}
	}
}
