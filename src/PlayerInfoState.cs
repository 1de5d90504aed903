/*
 * A four-tab screen for player stats, achievements, daily challenges and VIP status, with one
 * panel shown at a time. Init registers the panels and the top bar, and OnClick sends tab clicks
 * to ShowPage. ShowPage records the chosen page in lastPageInfo, which Reset reuses when it gets
 * no page and OnShowAds reads to decide whether to show the feature view. Claim clicks on
 * achievement or daily-challenge rows mark the entry rewarded, grant the item, redraw the page and
 * open a RewardState popup. A VipInfo event subscription is added in Init and removed in Destroy.
 */
using System;
using System.Collections.Generic;
using jalriNor.Legion.UI;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Unity;
using UnityEngine;

public class PlayerInfoState : AbsSniperPanelState
{
	/// <summary>
	/// Real-time stamp of the last accepted claim click. A claim is only processed more than 0.5 s
	/// after the previous one, so a tap at 10.0 s followed by one at 10.3 s is ignored. Starting at
	/// 0, the first claim needs 0.5 s since startup.
	/// </summary>
	private float lastRewardTime;
	
	/// <summary>
	/// Page currently shown; starts at PlayerInfo, the enum's zero value, until ShowPage runs.
	/// </summary>
	private PlayerInfoState.PageInfo lastPageInfo;
	
	/// <summary>
	/// The holder names registered here are the keys that GetCompHolder looks up throughout the
	/// class, so renaming one here means renaming every lookup.
	/// </summary>
	public override void Init()
	{
		base.AddCompHolder(new NGUICompHolder("playerinfotabpanel", new Vector2(0.5f, 0.5f), Vector2.one));
		base.AddCompHolder(new NGUICompHolder("playerinfopanel", new Vector2(0.5f, 0.5f), Vector2.one));
		base.AddCompHolder(new NGUICompHolder("achievepanel", new Vector2(0.5f, 0.5f), Vector2.one));
		base.AddCompHolder(new NGUICompHolder("dailychallengepanel", new Vector2(0.5f, 0.5f), Vector2.one));
		base.AddCompHolder(new NGUICompHolder("VIPpanel", new Vector2(0.5f, 0.5f), Vector2.one));
		base.AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, false));
		Singleton<DoodleLegion>.Instance.EventRegister<VipInfo>(new Action<VipInfo>(this.OnVipInfo));
		// Calls the handler once with the current VIP info so the VIP labels are right before any
		// event arrives.
		this.OnVipInfo(GameData.Instance.GetCurrentVipInfo());
	}
	
	public override void Destroy()
	{
		base.Destroy();
		// Pairs with the EventRegister call in Init.
		Singleton<DoodleLegion>.Instance.EventUnregister<VipInfo>(new Action<VipInfo>(this.OnVipInfo));
	}
	
	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		// Two independent checks run in turn: tab and weapon buttons by name, then the gold and
		// claim buttons below. The names differ, so at most one branch acts per click.
		string goName;
		if ((goName = go.name) != null)
		{
			if (!(goName == "playerinfo_btn06"))
			{
				if (!(goName == "playerinfo_btn07"))
				{
					if (!(goName == "playerinfo_btn08"))
					{
						if (!(goName == "playerinfo_btn09"))
						{
							if (goName == "playerinfo_btn10")
							{
								string parentName;
								// Button name btn10 is shared by all three weapon slots, so the
								// parent decides which equipped weapon goes to WeaponUpgradeState:
								// panelweapon01 sniper, 02 assault, 03 pistol. Any other parent
								// does nothing.
								if ((parentName = go.transform.parent.name) != null)
								{
									switch (parentName)
									{
									case "playerinfo_panelweapon01":
										Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(new object[]
										{
											GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER)
										});
										break;
									case "playerinfo_panelweapon02":
										Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(new object[]
										{
											GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT)
										});
										break;
									case "playerinfo_panelweapon03":
										Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(new object[]
										{
											GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL)
										});
										break;
									}
								}
							}
						}
						else
						{
							this.ShowPage(PlayerInfoState.PageInfo.Vip);
						}
					}
					else
					{
						this.ShowPage(PlayerInfoState.PageInfo.DailyChallenge);
					}
				}
				else
				{
					this.ShowPage(PlayerInfoState.PageInfo.Achieve);
				}
			}
			else
			{
				this.ShowPage(PlayerInfoState.PageInfo.PlayerInfo);
			}
		}
		if (go.name == "VIP_goldbtn03")
		{
			Singleton<DoodleLegion>.Instance.UINext<PaymentState>(new object[]
			{
				GameData.ID_GOLDS
			});
		}
		else if (go.name == "achieve_goldbtn03")
		{
			// Debounces claim taps using unscaled real time, so it still works while game time is
			// paused.
			if (Time.realtimeSinceStartup - this.lastRewardTime > 0.5f)
			{
				this.lastRewardTime = Time.realtimeSinceStartup;
				NGUIClick click = go.GetComponent<NGUIClick>();
				// click.obj holds the row's data, and its runtime type decides which reward path
				// runs. Other types are ignored, but the debounce stamp has already been updated.
				if (click.obj is AchievementInfo)
				{
					AchievementInfo achievementInfo = (AchievementInfo)click.obj;
					// The is_rewarded flag is set and saved before the item is granted, so a
					// repeat click on the same row grants nothing.
					if (!achievementInfo.is_rewarded)
					{
						achievementInfo.is_rewarded = true;
						GameData.Instance.Update<AchievementInfo>(achievementInfo);
						GameData.Instance.UpdateItemInfo(achievementInfo.reward_id, achievementInfo.reward_count, true);
						// Redraws the Achieve page so the row shows its rewarded state, the tab's
						// red dot is recomputed and the row listeners are rebound.
						this.Reset(new object[]
						{
							PlayerInfoState.PageInfo.Achieve
						});
						// RewardState gets a one-entry list holding only the reward's icon, looked
						// up by reward_id, and its count.
						List<ItemInfo> rewards = new List<ItemInfo>();
						ItemInfo reward = new ItemInfo();
						reward.icon = GameData.Instance.GetItemInfo(achievementInfo.reward_id).icon;
						reward.count = achievementInfo.reward_count;
						rewards.Add(reward);
						Singleton<DoodleLegion>.Instance.UINext<RewardState>(new object[]
						{
							"REWARD",
							rewards
						});
						Singleton<FlurryLogger>.Instance.Achievement(achievementInfo.id);
					}
				}
				else if (click.obj is DailyChallengeInfo)
				{
					// Same flow as the achievement branch, but for daily challenges, with a
					// different logging call.
					DailyChallengeInfo dailyChallengeInfo = (DailyChallengeInfo)click.obj;
					if (!dailyChallengeInfo.is_rewarded)
					{
						dailyChallengeInfo.is_rewarded = true;
						GameData.Instance.Update<DailyChallengeInfo>(dailyChallengeInfo);
						GameData.Instance.UpdateItemInfo(dailyChallengeInfo.reward_id, dailyChallengeInfo.reward_count, true);
						this.Reset(new object[]
						{
							PlayerInfoState.PageInfo.DailyChallenge
						});
						List<ItemInfo> rewards = new List<ItemInfo>();
						ItemInfo reward = new ItemInfo();
						reward.icon = GameData.Instance.GetItemInfo(dailyChallengeInfo.reward_id).icon;
						reward.count = dailyChallengeInfo.reward_count;
						rewards.Add(reward);
						Singleton<DoodleLegion>.Instance.UINext<RewardState>(new object[]
						{
							"REWARD",
							rewards
						});
						Singleton<FlurryLogger>.Instance.Daily_Task(dailyChallengeInfo.id);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The top bar gets the same messages. A first message is unboxed as int and cast to PageInfo,
	/// so it must be a boxed int or PageInfo. With no messages the last page is shown again.
	/// </summary>
	public override void Reset(params object[] messages)
	{
		base.GetCompHolder("main_topbar").Reset(messages);
		PlayerInfoState.PageInfo pageInfo = (messages.Length <= 0) ? this.lastPageInfo : ((PlayerInfoState.PageInfo)((int)messages[0]));
		this.ShowPage(pageInfo);
	}
	
	private void ShowPage(PlayerInfoState.PageInfo pageInfo)
	{
		// Stored first because OnShowAds, called at the end, reads it.
		this.lastPageInfo = pageInfo;
		NGUICompHolder compHolder = base.GetCompHolder("playerinfotabpanel");
		UIImageButton playerInfoButton = compHolder.GetComponent<UIImageButton>("playerinfo_stylebtn01/playerinfo_btn06");
		UIImageButton achieveButton = compHolder.GetComponent<UIImageButton>("playerinfo_stylebtn02/playerinfo_btn07");
		UIImageButton dailyChallengeButton = compHolder.GetComponent<UIImageButton>("playerinfo_stylebtn03/playerinfo_btn08");
		UIImageButton vipButton = compHolder.GetComponent<UIImageButton>("playerinfo_stylebtn04/playerinfo_btn09");
		UISprite playerInfoSprite = compHolder.GetComponent<UISprite>("playerinfo_stylebtn01/playerinfo_btn06");
		UISprite achieveSprite = compHolder.GetComponent<UISprite>("playerinfo_stylebtn02/playerinfo_btn07");
		UISprite dailyChallengeSprite = compHolder.GetComponent<UISprite>("playerinfo_stylebtn03/playerinfo_btn08");
		UISprite vipSprite = compHolder.GetComponent<UISprite>("playerinfo_stylebtn04/playerinfo_btn09");
		UILabel playerInfoLabel = compHolder.GetComponent<UILabel>("playerinfo_stylebtn01/playerinfo_style01");
		UILabel achieveLabel = compHolder.GetComponent<UILabel>("playerinfo_stylebtn02/playerinfo_style01");
		UILabel dailyChallengeLabel = compHolder.GetComponent<UILabel>("playerinfo_stylebtn03/playerinfo_style01");
		UILabel vipLabel = compHolder.GetComponent<UILabel>("playerinfo_stylebtn04/playerinfo_style01");
		// One tab is marked selected for each of the four pages. For a value outside the enum none
		// is selected, while the switch below still shows the player-info panel.
		this.SetTab(playerInfoButton, playerInfoSprite, playerInfoLabel, pageInfo == PlayerInfoState.PageInfo.PlayerInfo);
		this.SetTab(achieveButton, achieveSprite, achieveLabel, pageInfo == PlayerInfoState.PageInfo.Achieve);
		this.SetTab(dailyChallengeButton, dailyChallengeSprite, dailyChallengeLabel, pageInfo == PlayerInfoState.PageInfo.DailyChallenge);
		this.SetTab(vipButton, vipSprite, vipLabel, pageInfo == PlayerInfoState.PageInfo.Vip);
		AchievementAdapter achievementAdapter = base.GetCompHolder("achievepanel").go.GetComponent<AchievementAdapter>();
		DailyChallengeAdapter dailyChallengeAdapter = base.GetCompHolder("dailychallengepanel").go.GetComponent<DailyChallengeAdapter>();
		// The red dot on the achievement tab shows exactly when IsAvailableAchievement is true. It
		// is recomputed on every ShowPage, so claims refresh it through Reset.
		if (GameData.Instance.IsAvailableAchievement())
		{
			compHolder.GetComponent<UISprite>("playerinfo_stylebtn02/playerinfo_red").enabled = true;
		}
		else
		{
			compHolder.GetComponent<UISprite>("playerinfo_stylebtn02/playerinfo_red").enabled = false;
		}
		if (GameData.Instance.IsAvailableDailyChallenge())
		{
			compHolder.GetComponent<UISprite>("playerinfo_stylebtn03/playerinfo_red").enabled = true;
		}
		else
		{
			compHolder.GetComponent<UISprite>("playerinfo_stylebtn03/playerinfo_red").enabled = false;
		}
		switch (pageInfo)
		{
		// Also catches PlayerInfo, which has no case of its own, and any undefined value. Every
		// case turns on one panel and turns off the other three.
		default:
			NGUICompHolder playerInfoPanel = base.GetCompHolder("playerinfopanel");
			base.GetCompHolder("playerinfopanel").go.SetActiveRecursively(true);
			base.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);
			// Each localized format string takes seven placeholders, filled in order from the
			// GameContext statistics.
			playerInfoPanel.GetComponent<UILabel>("playerinfo_info101").text = string.Format(Singleton<GameContext>.Instance.missionreport_l, new object[]
			{
				Singleton<GameContext>.Instance.st_enemy_killed_total,
				Singleton<GameContext>.Instance.st_headshot_total,
				Singleton<GameContext>.Instance.st_explode_killed,
				Singleton<GameContext>.Instance.st_sniper_killed,
				Singleton<GameContext>.Instance.st_assault_killed,
				Singleton<GameContext>.Instance.st_pistol_killed,
				Singleton<GameContext>.Instance.st_quick_killed
			});
			playerInfoPanel.GetComponent<UILabel>("playerinfo_info102").text = string.Format(Singleton<GameContext>.Instance.missionreport_r, new object[]
			{
				Singleton<GameContext>.Instance.st_time_played,
				Singleton<GameContext>.Instance.st_mission_complete,
				Singleton<GameContext>.Instance.st_bucks_earned,
				Singleton<GameContext>.Instance.st_weapon_owned,
				Singleton<GameContext>.Instance.st_powerup_used,
				Singleton<GameContext>.Instance.st_gold_spent,
				Singleton<GameContext>.Instance.st_highest_rating
			});
			int count = GameData.Instance.GetItemInfo(GameData.ID_EXP).count;
			Levelup currentLevelup = GameData.Instance.GetCurrentLevelup();
			Levelup nextLevelup = GameData.Instance.GetNextLevelup();
			playerInfoPanel.GetComponent<UILabel>("playerinfo_playername1").text = currentLevelup.rank;
			playerInfoPanel.GetComponent<UILabel>("playerinfo_vip_level").text = GameData.Instance.GetVipName();
			playerInfoPanel.GetComponent<UILabel>("playerinfo_levellabel").text = "Lv." + currentLevelup.level;
			// The bar's fill comes straight from GetLevelupProgress.
			playerInfoPanel.GetComponent<UISprite>("playerinfo_progress").fillAmount = GameData.Instance.GetLevelupProgress();
			playerInfoPanel.GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon01/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER).name;
			playerInfoPanel.GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon02/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT).name;
			playerInfoPanel.GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon03/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL).name;
			break;
		case PlayerInfoState.PageInfo.Achieve:
			base.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
			base.GetCompHolder("achievepanel").go.SetActiveRecursively(true);
			base.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);
			// Assigning Items and calling Reset rebuilds the rows. Every NGUIClick under rootTrans
			// is then cleared and rewired to this state, so claim buttons reach OnClick and
			// repeated showings do not stack handlers.
			achievementAdapter.Items = GameData.Instance.GetAchievementInfos();
			achievementAdapter.Reset();
			foreach (NGUIClick click in achievementAdapter.rootTrans.GetComponentsInChildren<NGUIClick>())
			{
				click.ClearListener();
				click.onOriginClick += new UIEventListener.VoidDelegate(this.OnClick);
				click.onDrag += new UIEventListener.VectorDelegate(this.OnDrag);
				click.onPress += new UIEventListener.BoolDelegate(this.OnPress);
				click.onHover += new UIEventListener.BoolDelegate(this.OnHover);
			}
			break;
		case PlayerInfoState.PageInfo.DailyChallenge:
			base.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
			base.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(true);
			base.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);
			dailyChallengeAdapter.Items = GameData.Instance.GetDailyChallenges();
			dailyChallengeAdapter.Reset();
			foreach (NGUIClick click in dailyChallengeAdapter.rootTrans.GetComponentsInChildren<NGUIClick>())
			{
				click.ClearListener();
				click.onOriginClick += new UIEventListener.VoidDelegate(this.OnClick);
				click.onDrag += new UIEventListener.VectorDelegate(this.OnDrag);
				click.onPress += new UIEventListener.BoolDelegate(this.OnPress);
				click.onHover += new UIEventListener.BoolDelegate(this.OnHover);
			}
			break;
		case PlayerInfoState.PageInfo.Vip:
		{
			base.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
			base.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
			base.GetCompHolder("VIPpanel").go.SetActiveRecursively(true);
			base.GetCompHolder("VIPpanel").go.GetComponent<VipInfoAdapter>().Items = GameData.Instance.GetVipInfos();
			base.GetCompHolder("VIPpanel").go.GetComponent<VipInfoAdapter>().Reset();
			// Shows progress toward the next VIP tier, for example 150 points of 300 gives
			// "150/300" and a fill of 0.5. The float division means a vip_point of 0 gives
			// Infinity or NaN instead of throwing.
			int st_vippoint = Singleton<GameContext>.Instance.st_vippoint;
			int vip_point = GameData.Instance.GetNextVipInfo().vip_point;
			base.GetCompHolder("VIPpanel").GetComponent<UILabel>("VIP_itempanel01/VIP_levellabel").text = st_vippoint + "/" + vip_point;
			base.GetCompHolder("VIPpanel").GetComponent<UISprite>("VIP_itempanel01/VIP_progress").fillAmount = ((float)st_vippoint / vip_point);
			// Logs the key of the state that came before the current UI state.
			Singleton<FlurryLogger>.Instance.open_Vip(SingletonScript<NGUIManager>.Instance.CurrentState.LastState.Key());
			break;
		}
		}
		// Runs after lastPageInfo is set, so the feature view matches the page just shown.
		this.OnShowAds();
	}
	
	/// <summary>
	/// A selected tab shows btn_06_P normally and btn_06 on hover or press, with a white label. An
	/// unselected tab swaps the two sprites and uses a dark grey label. The sprite's own spriteName
	/// is also set so its current image matches the new state.
	/// </summary>
	private void SetTab(UIImageButton imageButton, UISprite sprite, UILabel label, bool selected)
	{
		if (selected)
		{
			imageButton.normalSprite = "btn_06_P";
			imageButton.hoverSprite = "btn_06";
			imageButton.pressedSprite = "btn_06";
			sprite.spriteName = "btn_06_P";
			label.color = Color.white;
		}
		else
		{
			imageButton.normalSprite = "btn_06";
			imageButton.hoverSprite = "btn_06_P";
			imageButton.pressedSprite = "btn_06_P";
			sprite.spriteName = "btn_06";
			label.color = new Color(0.2f, 0.2f, 0.2f);
		}
	}
	
	/// <summary>
	/// Sets the VIP name label from GameData instead of the event argument. The argument's ID only
	/// decides visibility: an ID containing "05" hides the VIP icon and level label, and any other
	/// ID shows them.
	/// </summary>
	private void OnVipInfo(VipInfo vipInfo)
	{
		base.GetCompHolder("VIPpanel").GetComponent<UILabel>("VIP_itempanel01/VIP_progress_background/main_vip_level").text = GameData.Instance.GetVipName();
		if (vipInfo.ID.Contains("05"))
		{
			base.GetCompHolder("VIPpanel").GetComponent<UISprite>("VIP_itempanel01/VIP_progress_background/main_vip_icon").enabled = false;
			base.GetCompHolder("VIPpanel").GetComponent<UILabel>("VIP_itempanel01/VIP_progress_background/main_vip_level").enabled = false;
		}
		else
		{
			base.GetCompHolder("VIPpanel").GetComponent<UISprite>("VIP_itempanel01/VIP_progress_background/main_vip_icon").enabled = true;
			base.GetCompHolder("VIPpanel").GetComponent<UILabel>("VIP_itempanel01/VIP_progress_background/main_vip_level").enabled = true;
		}
	}
	
	/// <summary>
	/// Shows the feature view at the bottom for the player-info, achievement and daily-challenge
	/// pages, and hides it for Vip or any undefined value.
	/// </summary>
	public override void OnShowAds()
	{
		switch (this.lastPageInfo)
		{
		case PlayerInfoState.PageInfo.PlayerInfo:
			DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
			break;
		case PlayerInfoState.PageInfo.Achieve:
			DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
			break;
		case PlayerInfoState.PageInfo.DailyChallenge:
			DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
			break;
		case PlayerInfoState.PageInfo.Vip:
			DoodlePlatform.HideFeatureview();
			break;
		default:
			DoodlePlatform.HideFeatureview();
			break;
		}
	}
	
	/// <summary>
	/// Hides the feature view regardless of which page is shown.
	/// </summary>
	public override void OnHideAds()
	{
		DoodlePlatform.HideFeatureview();
	}
	
	/// <summary>
	/// Reset builds these from ints, so the numeric values must stay in step with whatever callers
	/// pass.
	/// </summary>
	public enum PageInfo
	{
		PlayerInfo = 0,
		Achieve = 1,
		DailyChallenge = 2,
		Vip = 3
	}
}
