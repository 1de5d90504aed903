/*
 * One-shot skill that, on mid or high system levels, spends one eagle-eye item to give every
 * initialised target man a rim shader in red, then marks its skill button sprite as used. With no
 * items left it opens the purchase screen for item06, but only on high system levels. isUsed is
 * set only on the path that spends an item, so an attempt made with no items can be retried.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class EagleEyeSkill : AbsSkill
{
	public const string EAGLEEYE_SHADER = "jalriNor/Scan";

	private bool isUsed;

	public bool IsUsed()
	{
		return this.isUsed;
	}

	public override void Use(AbsItem user)
	{
		if (this.isUsed)
		{
			return;
		}
		if (!SysInfoManager.IsSysLevelHighOrMid)
		{
			return;
		}
		if (GameData.Instance.GetItemInfo(GameData.ID_EAGLEEYE).count > 0)
		{
			this.isUsed = true;
			for (int i = 0; i < SingletonScript<SpawnManager>.Instance.spawnItems.Count; i++)
			{
				// Each item is guarded on its own, so a missing SkinnedMeshRenderer or a null
				// spawnInfo skips only that item and the loop goes on.
				try
				{
					AbsSpawnItem absSpawnItem = SingletonScript<SpawnManager>.Instance.spawnItems[i];
					if (absSpawnItem is AbsManController && ((AbsManController)absSpawnItem).inited && absSpawnItem.spawnInfo.tag.Equals(SpawnInfo.TAG_TARGET))
					{
						SkinnedMeshRenderer skinnedMeshRenderer = absSpawnItem.GetComponent<SkinnedMeshRenderer>();
						skinnedMeshRenderer.material.shader = Shader.Find(EAGLEEYE_SHADER);
						skinnedMeshRenderer.material.SetColor("_RimColor", Color.red);
					}
				}
				catch (Exception)
				{
				}
			}
			// One item is deducted after the loop has finished, however many targets it managed to
			// recolour.
			GameData.Instance.UpdateItemInfo(GameData.ID_EAGLEEYE, -1, true);
			GameContext.Instance.st_powerup_used++;
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UISprite>("play_01_panelskill01/play_01_skill03P/play_01_skilbtn01").spriteName = "skillbtn_01P";
			SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().GetCompHolder("play_01panel").GetComponent<UIImageButton>("play_01_panelskill01/play_01_skill03P/play_01_skilbtn01").normalSprite = "skillbtn_01P";
		}
		else if (SysInfoManager.IsSysLevelHigh)
		{
			jalriNor.Cs.Singleton<DoodleLegion>.Instance.UINext<PowerUpsBuyState>(new object[]
			{
				"item06"
			});
		}
	}
}
