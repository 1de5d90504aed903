/*
 * The daily login rewards: one day a DailyRewardInfo row, and with it the VIP level's daily extra.
 * The streak moves on when the server time arrives, once the data is ready (canReset); show tells
 * the main menu to open the daily screen.
 */
using jalriNor.Achievements;
using jalriNor.Excel;

public class Daily : AbsDaily
{
	public bool canReset;
	public bool show;

	public bool FromServer(long time)
	{
		if (!canReset)
		{
			return false;
		}
		if (OnHappen(time))
		{
			show = true;
		}
		return show;
	}

	public override int GetDayCount()
	{
		return GameData.Instance.SelectAll<DailyRewardInfo>().Count;
	}

	public override void OnReward(int dayIndex)
	{
		DailyRewardInfo info = GameData.Instance.GetDailyRewardInfo(dayIndex);
		GameData.Instance.UpdateItemInfo(info.GetRewardId(), info.GetRewardCount());
		GameData.Instance.VipReward();
	}
}
