/*
 * Fills one list row per daily challenge with its name, description, progress and reward, and
 * gives the claim button one of three looks. Progress is counted from a snapshot: the stored
 * counter minus the challenge's init_value, compared with target_value. A zero target is shown as
 * already complete. Reset sorts the rows, rebuilds them through the base adapter, and schedules a
 * delayed table re-sort and reposition with a short panel alpha change. Unlike the achievement
 * adapter, no exception handling wraps the row fill.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;

public class DailyChallengeAdapter : jalriNor.UI.AbsListAdapter<DailyChallengeInfo>
{
	public Transform rootTrans;
	public UITable uiTable;

	public override void ResetView(int index, GameObject view)
	{
		DailyChallengeInfo rewardInfo = GetItem(index);
		ItemInfo itemInfo = GameData.Instance.GetItemInfo(rewardInfo.reward_id);

		// Progress counts only what was gained since the challenge began. For example, a stored
		// counter of 15 and an init_value of 10 give a level of 5.
		int level = GameContext.Instance.GetKvPref<int>(rewardInfo.target_key) - rewardInfo.init_value;
		int target = rewardInfo.target_value;

		GetChild<UILabel>(view, "achieve_achievement1").text = rewardInfo.name;
		GetChild<UILabel>(view, "achieve_details01").text = rewardInfo.description;

		// A zero target is displayed as 1/1 with a full bar, which keeps the ratio below from
		// dividing by zero.
		if (target == 0)
		{
			GetChild<UILabel>(view, "achieve_levellabel").text = 1 + "/" + 1;
			GetChild<UISprite>(view, "achieve_progress").fillAmount = 1;
		}
		else
		{
			GetChild<UILabel>(view, "achieve_levellabel").text = level + "/" + target;
			GetChild<UISprite>(view, "achieve_progress").fillAmount = level * 1f / target;
		}

		UISprite achieveIcon = GetChild<UISprite>(view, "achieve_icon");
		UILabel achieveNub = GetChild<UILabel>(view, "achieve_nub");
		UISprite achieveGold3 = GetChild<UISprite>(view, "achieve_goldbtn03");
		UILabel achieveRewarded = GetChild<UILabel>(view, "achieve_rewarded");
		UIImageButton achievebtn3 = GetChild<UIImageButton>(view, "achieve_goldbtn03");
		NGUIClick achievebtnClick = GetChild<NGUIClick>(view, "achieve_goldbtn03");
		achievebtnClick.obj = rewardInfo;
		NGUIRes.SetIcon(achieveIcon, itemInfo.icon);
		achieveNub.text = rewardInfo.reward_count.ToString();

		if (rewardInfo.is_rewarded)
		{
			achieveIcon.enabled = false;
			achieveNub.enabled = false;
			achieveGold3.enabled = true;
			achieveRewarded.enabled = true;
			achieveGold3.spriteName = "btn_04_P";
			achievebtn3.normalSprite = "btn_04_P";
			achievebtn3.hoverSprite = "btn_04_P";
			achievebtn3.pressedSprite = "btn_04_P";
		}
		else if (level >= target)
		{
			achieveIcon.enabled = true;
			achieveNub.enabled = true;
			achieveGold3.enabled = true;
			achieveRewarded.enabled = false;
			achieveGold3.spriteName = "btn_04";
			achievebtn3.normalSprite = "btn_04";
			achievebtn3.hoverSprite = "btn_04_P";
			achievebtn3.pressedSprite = "btn_04_P";
		}
		else
		{
			achieveIcon.enabled = true;
			achieveNub.enabled = true;
			achieveGold3.enabled = false;
			achieveRewarded.enabled = false;
		}
	}

	public override void Reset()
	{
		// false sorts before true, so unclaimed rows come first. The negated IsDone() puts
		// finished rows ahead of unfinished ones, and id breaks the remaining ties.
		Items.Sort(delegate(DailyChallengeInfo a, DailyChallengeInfo b)
		{
			int i = 1;
			i = a.is_rewarded.CompareTo(b.is_rewarded);
			if (i == 0) i = (!a.IsDone()).CompareTo(!b.IsDone());
			if (i == 0) i = a.id.CompareTo(b.id);
			return i;
		});
		base.Reset();
		// After 0.2 s the table re-sorts and repositions with the panel alpha at 0.9. After 0.3 s
		// the alpha is restored to 1.
		SingletonScript<Handler>.Instance.HandleDelay(() =>
		{
			uiTable.sorted = true;
			uiTable.repositionNow = true;
			GetComponent<UIPanel>().alpha = 0.9f;
		}, 0.2f, true);
		SingletonScript<Handler>.Instance.HandleDelay(() => { GetComponent<UIPanel>().alpha = 1; }, 0.3f, true);
	}

	public override Transform GetTransform()
	{
		return rootTrans;
	}
}
