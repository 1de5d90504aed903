/*
 * The daily login rewards: seven days, each with its reward and its state (locked, to claim,
 * claimed). Claiming a day that is available gives its reward; close goes back.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Achievements;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class DailyState : AbsSniperDialogState
{
	public override void Init()
	{
		// GetCompHolder finds a holder by its object's name, so the lookup in Reset and the prefab
		// name given here have to match.
		AddCompHolder(new NGUICompHolder("dailybonus_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		NGUICompHolder holder = GetCompHolder("dailybonus_01panel");
		Daily daily = Global.Instance.daily;
		List<AbsDaily.DailyState> states = daily.GetDailyStates(false);
		// Seven slots are fixed; with five states, days six and seven are hidden.
		for (int i = 0; i < 7; i++)
		{
			string path = "dailybonus_01_frame01/dailybonus_01_panelday" + (i + 1);
			holder.GetChild(path).SetActiveRecursively(i < states.Count);
			if (i < states.Count)
			{
				// Rows are read by zero-based index; the label shows i + 1, so panelday1 holds row
				// 0.
				DailyRewardInfo info = GameData.Instance.GetDailyRewardInfo(i);
				holder.GetComponent<UILabel>(path + "/dailybonus_01_day1").text = "DAY " + (i + 1);
				NGUIRes.SetIcon(holder.GetComponent<UISprite>(path + "/dailybonus_01_goldicon1"), info.GetRewardIcon());
				holder.GetComponent<UILabel>(path + "/dailybonus_01_nub1").text = "x" + info.GetRewardCount();
				holder.GetComponent<UISprite>(path + "/dailybonus_01_claimbtn91").spriteName = states[i] == AbsDaily.DailyState.Available ? "btn_04" : "btn_04_P";
				// Available shows CLAIM on btn_04, Rewarded shows CLAIMED, and any other state
				// keeps the pressed sprite with an empty label.
				holder.GetComponent<UILabel>(path + "/dailybonus_01_claim").text = states[i] == AbsDaily.DailyState.Available ? "CLAIM" : states[i] == AbsDaily.DailyState.Rewarded ? "CLAIMED" : string.Empty;
				// The day index is boxed into the button so OnClick can unbox it as an int.
				holder.GetComponent<NGUIClick>(path + "/dailybonus_01_claimbtn91").obj = i;
			}
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "dailybonus_01_claimbtn91":
				// A successful claim redraws the days from their new states.
				if (Global.Instance.daily.RewardOne((int)go.GetComponent<NGUIClick>().obj))
				{
					Reset();
				}
				break;
			case "dailybonus_01_close":
				DoodleLegion.Instance.UILast();
				break;
		}
	}
}
