/*
 * The mission result after a win: the mission's reward and experience (a third of them when the
 * mission was already done), the time used, kills and headshots. Opened with true, it settles the
 * mission: marks it done and pays. Next shows the next mission in the mission list; quit goes to
 * the main menu.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public class WinState : AbsSniperPanelState
{
	private MissionInfo missionInfo;
	private int rewardCount;
	private int expCount;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("win_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	/// <summary>
	/// messages: true to settle the mission just won; none to show it again.
	/// </summary>
	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		missionInfo = Global.Instance.GetSceneParam<PlayingSceneParam>("Playing").missionInfo;
		if (messages.Length > 0 && messages[0] is bool && (bool)messages[0])
		{
			Settle();
		}
		GameContext gameContext = Singleton<GameContext>.Instance;
		int time = Mathf.Max(0, gameContext.og_time_used);
		NGUICompHolder holder = GetCompHolder("win_01panel");
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_title01").text = missionInfo.name;
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub01/win_01_nub201").text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub02/win_01_nub201").text = gameContext.og_kill_count.ToString();
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub03/win_01_nub201").text = gameContext.og_headshot_count.ToString();
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("win_01_panelwin01/win_01_panelnub04/win_01_gold101"), GameData.Instance.GetItemInfo(missionInfo.reward_type).icon);
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub04/win_01_nub201").text = rewardCount.ToString();
		holder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub05/win_01_nub201").text = expCount.ToString();
	}

	private void Settle()
	{
		bool first = !missionInfo.is_done;
		rewardCount = first ? missionInfo.reward_num : (int)(missionInfo.reward_num * 0.33f);
		expCount = first ? missionInfo.exp : (int)(missionInfo.exp * 0.33f);
		missionInfo.is_done = true;
		GameData.Instance.Update<MissionInfo>(missionInfo);
		GameData.Instance.UpdateItemInfo(missionInfo.reward_type, rewardCount);
		GameData.Instance.UpdateItemInfo(GameData.ID_EXP, expCount);
		Singleton<GameContext>.Instance.st_mission_complete++;
		if (first)
		{
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.TMP_MISSION, missionInfo.ID);
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "win_01_next":
				LoadMain(MainSceneParam.STATE_MISSION, GameData.Instance.GetNextMissionInfo(missionInfo));
				break;
			case "win_01_quit":
				LoadMain(MainSceneParam.STATE_MAIN, null);
				break;
		}
	}

	private void LoadMain(int nextState, MissionInfo nextMissionInfo)
	{
		Time.timeScale = 1;
		MainSceneParam mainSceneParam = new MainSceneParam();
		mainSceneParam.nextState = nextState;
		mainSceneParam.missionInfo = nextMissionInfo;
		DoodleLegion.Instance.UINext<LoadingState>();
		DoodleLegion.Instance.SceneLoadAsync("Main", "Loading", mainSceneParam);
		SingletonScript<NGUIManager>.Instance.IsLocked = true;
	}

	public override IUIState LastState
	{
		get
		{
			return null;
		}
		set
		{
			base.LastState = value;
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
