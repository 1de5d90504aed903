/*
 * The mission result after a loss: why it failed, the time used and kills. Restart plays the
 * mission again for its energy (the energy dialog opens when there is not enough); back goes to
 * the mission list on this mission; upgrade opens the upgrade of the mission's weapon type.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public class LoseState : AbsSniperPanelState
{
	/// <summary>
	/// Set on each Reset and read by OnClick, so a click before the first Reset finds no mission.
	/// </summary>
	private MissionInfo missionInfo;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("lose_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		missionInfo = Global.Instance.GetSceneParam<PlayingSceneParam>("Playing").missionInfo;
		GameContext gameContext = Singleton<GameContext>.Instance;
		// Negative times show as 00:00; for example 125 seconds shows as 02:05, from 125 / 60 = 2
		// and 125 % 60 = 5.
		int time = Mathf.Max(0, gameContext.og_time_used);
		NGUICompHolder holder = GetCompHolder("lose_01panel");
		holder.GetComponent<UILabel>("lose_01_panel01/lose_01_titlelose01").text = missionInfo.name;
		holder.GetComponent<UILabel>("lose_01_panel01/lose_01_wininfo").text = missionInfo.description_fail;
		holder.GetComponent<UILabel>("lose_01_panel01/lose_01_info01").text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
		holder.GetComponent<UILabel>("lose_01_panel01/lose_01_info02").text = gameContext.og_kill_count.ToString();
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "lose_01_restart":
				// CostEnergy reports whether the energy was taken; only then does the mission
				// start again with a new scene parameter carrying the same mission.
				if (GameData.Instance.CostEnergy(missionInfo.energy_cost))
				{
					FlurryLogger.Instance.Mission_Retry_Start(missionInfo.ID);
					PlayingSceneParam playingSceneParam = new PlayingSceneParam();
					playingSceneParam.missionInfo = missionInfo;
					Load("Playing", playingSceneParam);
				}
				else
				{
					DoodleLegion.Instance.UINext<EnergyState>();
				}
				break;
			case "lose_01_back":
				MainSceneParam mainSceneParam = new MainSceneParam();
				mainSceneParam.nextState = MainSceneParam.STATE_MISSION;
				mainSceneParam.missionInfo = missionInfo;
				Load("Main", mainSceneParam);
				break;
			case "lose_01_upgrade":
				MainSceneParam upgradeSceneParam = new MainSceneParam();
				upgradeSceneParam.nextState = MainSceneParam.STATE_UPGRADE;
				upgradeSceneParam.gunType = missionInfo.weapon_type;
				Load("Main", upgradeSceneParam);
				break;
		}
	}

	private void Load(string sceneName, GameSceneParam sceneParam)
	{
		// The time scale goes back to 1 before the scene changes, so the loading screen and the
		// next scene do not run at whatever scale play left.
		Time.timeScale = 1;
		DoodleLegion.Instance.UINext<LoadingState>();
		DoodleLegion.Instance.SceneLoadAsync(sceneName, "Loading", sceneParam);
		// The UI is locked once the load has started, so no further click here starts a second
		// load.
		SingletonScript<NGUIManager>.Instance.IsLocked = true;
	}

	/// <summary>
	/// The getter always reports no previous state, whatever the setter stored in the base.
	/// </summary>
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

	/// <summary>
	/// Both ad hooks are empty, so this panel shows and hides no ads.
	/// </summary>
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
