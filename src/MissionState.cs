/*
 * Drives the mission-select panel. It tracks which mission group, mission type tab and mission
 * index are selected, loads the matching MissionInfo and equipped weapon from GameData, and
 * redraws the panel through Reset. Clicks change the group, type or index, clamp them and call
 * Reset again. Reset recomputes the derived fields first and then calls SetDownload,
 * SetMissionInfo and SetRecommendInfos in that order. An update action registered in Init and
 * removed in Destroy follows download progress and the daily-weapon badge. Starting a mission
 * passes a chain of checks before the play scene loads, and some paths unlock missions or persist
 * offers as they go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;
using jalriNor.Legion.UI;

/// <summary>
/// Panel state for mission selection. missionGroupIndex is zero-based, while most GameData mission
/// queries take a group number starting at one, hence the recurring missionGroupIndex + 1.
/// GetMissionGroup is the exception and receives the zero-based index directly.
/// </summary>
public class MissionState : AbsSniperPanelState
{
    /// <summary>
    /// Total number of mission groups, refreshed in Reset. It is the upper bound used when clamping
    /// missionGroupIndex and when dimming the right group arrow.
    /// </summary>
    public int missionGroupCount;
    /// <summary>
    /// Zero-based index of the shown group. For example, index 1 is queried as group 2 in
    /// GetMissionInfos and GetMissionInfoProgress.
    /// </summary>
    public int missionGroupIndex;
    /// <summary>
    /// Selected tab. It starts as black ops until ResetType or Reset replaces it.
    /// </summary>
    public int missionType = MissionInfo.TYPE_BLACKOPS;
    /// <summary>
    /// Number of missions in the current group and type, recomputed in Reset. currentMissionIndex
    /// is clamped to the range 0 to this count minus 1.
    /// </summary>
    public int missionCountByType;
    /// <summary>
    /// Zero-based position of the shown mission within its group and type. The panel displays it as
    /// currentMissionIndex + 1 over missionCountByType.
    /// </summary>
    public int currentMissionIndex;

    /// <summary>
    /// Mission returned by GetLastMissionInfo for the current mission. CheckRecommendPackage reads
    /// its is_done and ID to decide on a mission-linked offer.
    /// </summary>
    public MissionInfo lastMissionInfo;
    public MissionInfo missionInfo;
    /// <summary>
    /// Equipped weapon for the current mission's weapon type after WeaponInfoCalc. The
    /// recommendation colours, upgrade navigation and the MissionStart check all read it.
    /// </summary>
    public WeaponInfo weaponInfo;
    /// <summary>
    /// Recommendations of the current mission. SetRecommendInfos fills this list and MissionStart
    /// passes it to weaponInfo.Check.
    /// </summary>
    public List<MissionInfo.RecommendInfo> recommendInfos;
    public MissionGroup missionGroup;

    /// <summary>
    /// Filled only by CheckRecommendPackage, which does not run for the three tutorial missions. On
    /// those missions these fields can stay null and UpdateUI falls through to its last badge
    /// branch.
    /// </summary>
    public MissionInfo dailyMission;
    public WeaponInfo recommendWeaponInfo;
    public LtoInfo weaponLtoInfo;
    /// <summary>
    /// Badge object and label of the daily panel, cached once in Init and rewritten by UpdateUI.
    /// </summary>
    public GameObject dailyWeaponGo;
    public UILabel dailyWeaponLabel;

    /// <summary>
    /// Weapon ID read from the DAILY_WEAPON preference; empty when the preference is unset.
    /// </summary>
    public string recommendWeaponId;
    
    public override void Init()
    {
        // Holders must be added before the GetCompHolder lookups below, which resolve children by
        // path inside the "missionpanel" holder.
        AddCompHolder(new NGUICompHolder("missionpanel", new Vector2(0.5f, 0.5f), Vector2.one));
        AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, false));

        dailyWeaponGo = GetCompHolder("missionpanel").GetChild("mission_dailypanel/mission_dailysale01");
        dailyWeaponLabel = GetCompHolder("missionpanel").GetComponent<UILabel>("mission_dailypanel/mission_dailysale01/sale01");

        // ResetType picks the group and type, and ResetIndex then picks a mission within them.
        // ResetIndex depends on the group and type being set first. Neither call redraws the
        // panel; that happens on the next Reset.
        ResetType();
        ResetIndex();

        // Registers UpdateUI with the handler's update actions. Destroy removes the same delegate,
        // so the two calls must stay paired or the panel keeps being updated after it is gone.
        SingletonScript<Handler>.Instance.AddUpdateAction(UpdateUI);
    }

    public override void Destroy()
    {
        base.Destroy();
        // Unregisters the per-update callback added in Init.
        SingletonScript<Handler>.Instance.RemoveUpdateAction(UpdateUI);
    }
    /// <summary>
    /// Runs on every handler update but acts only while the panel object is active and a mission is
    /// loaded. Once all downloads report complete it rebuilds the whole panel through Reset. While
    /// a download is still running it only refreshes the start panel, so the progress bar advances
    /// without a full redraw.
    /// </summary>
    private void UpdateUI()
    {
        if (go.active && missionInfo != null)
        {
            if (missionInfo.IsAllDownloaderCompleted())
            {
                Reset();
            }
            else if (missionInfo.downloading)
            {
                SetDownload();
            }

            // Picks the badge text in priority order. An active offer for the recommended weapon
            // shows the offer's remaining time. Otherwise an unfinished daily mission shows "NEW",
            // and any other case shows "UNLOCK TOMORROW". The badge object is activated in all
            // three branches.
            if (recommendWeaponInfo != null && weaponLtoInfo != null && weaponLtoInfo.is_offering)
            {
                dailyWeaponGo.SetActiveRecursively(true);
                dailyWeaponLabel.text = weaponLtoInfo.GetTimeStr();
            }
            else if (dailyMission != null && !dailyMission.is_done)
            {
                dailyWeaponGo.SetActiveRecursively(true);
                dailyWeaponLabel.text = "NEW";
            }
            else
            {
                dailyWeaponGo.SetActiveRecursively(true);
                dailyWeaponLabel.text = "UNLOCK TOMORROW";
            }
        }
    }
    public override void OnClick(GameObject go)
    {
        // Cases match the scene object names of the clicked widgets, so renaming a widget in the
        // scene silently disconnects its case here.
        base.OnClick(go);
        switch (go.name)
        {                
            case "mission_arrowleft":             
                missionGroupIndex--;
                // Clamps to the range 0 to missionGroupCount - 1. For example, with 3 groups and
                // index 0, pressing left gives -1, and Max(0, Min(2, -1)) returns 0. A changed
                // group also needs a fresh mission index, so ResetIndex runs before Reset.
                missionGroupIndex = Mathf.Max(0, Mathf.Min(missionGroupCount - 1, missionGroupIndex));
                ResetIndex();
                Reset();
                break;
            case "mission_arrowright":
                missionGroupIndex++;
                missionGroupIndex = Mathf.Max(0, Mathf.Min(missionGroupCount - 1, missionGroupIndex));

                ResetIndex();
                Reset();
                break;
            case "mission_missionleft":
                currentMissionIndex--;
                // Moving within the same group and type keeps the index and only clamps it. Reset
                // then loads the mission at the new position.
                currentMissionIndex = Mathf.Max(0, Mathf.Min(missionCountByType - 1, currentMissionIndex));
                Reset();
                break;
            case "mission_missionright":

                // IsNextLocked can itself unlock and save missions, so a click may first unlock
                // the next mission and then step onto it. For example, if mission index 2 is done
                // and index 3 is still locked, index 3 is unlocked and saved, the call returns
                // false, and the index advances to 3.
                if (!IsNextLocked())
                {
                    currentMissionIndex++;
                }
                currentMissionIndex = Mathf.Max(0, Mathf.Min(missionCountByType - 1, currentMissionIndex));
                Reset();
                break;
            case "mission_startbutton":
                MissionStart();
                break;
            case "mission_sniperbutton":
            case "mission_snipermissonicon":
                // Switching tabs resets the mission index to the next suggested mission of the new
                // type in the same group before redrawing.
                missionType = MissionInfo.TYPE_SNIPER;
                ResetIndex();
                Reset();
                break;
            case "mission_assaultbutton":
            case "mission_assaultmissonicon":
                missionType = MissionInfo.TYPE_ASSAULT;
                ResetIndex();
                Reset();
                break;
            case "mission_pistolbutton":
            case "mission_pistolmissonicon":
                missionType = MissionInfo.TYPE_PISTOL;
                ResetIndex();
                Reset();
                break;
            case "mission_dailybutton":
            case "mission_dailymissonicon":
                // When the daily mission is already done and a recommended weapon exists, this
                // button opens weapon selection for that weapon. Otherwise it switches to the
                // daily tab.
                if (GameData.Instance.IsDailyMissionDone() && recommendWeaponInfo != null)
                {
                    DoodleLegion.Instance.UINext<WeaponSelectState>(recommendWeaponInfo);
                }
                else
                {
                    missionType = MissionInfo.TYPE_DAILY;
                    ResetIndex();
                    Reset();
                }
                break;
            case "mission_blackopsbutton":
            case "mission_blackopsicon":
                missionType = MissionInfo.TYPE_BLACKOPS;
                ResetIndex();
                Reset();
                break;
            case "mission_recommend01btn":
            case "mission_recommend02btn":
            case "mission_recommend03btn":
            case "mission_recommend04btn":
            case "mission_recommend05btn":
                // The clicked button carries the RecommendInfo that SetRecommendInfos stored on
                // its NGUIClick component. The five weapon-stat keys lead to the upgrade screen
                // for the next part of the equipped weapon, and only when GetNextPart returns a
                // part ID. Any other key is treated as an item key and opens the power-up purchase
                // screen.
                MissionInfo.RecommendInfo recommendInfo = (MissionInfo.RecommendInfo)go.GetComponent<NGUIClick>().obj;
                switch (recommendInfo.key)
                {
                    case "KEY_DAMAGE":
                    case "KEY_RELOAD":
                    case "KEY_ZOOM":
                    case "KEY_STABILITY":
                    case "KEY_CART":
                        string partId = weaponInfo.GetNextPart(recommendInfo);
                        if (!string.IsNullOrEmpty(partId))
                        {
                            DoodleLegion.Instance.UINext<WeaponUpgradeState>(weaponInfo, partId);
                        }
                        break;
                    default:
                        DoodleLegion.Instance.UINext<PowerUpsBuyState>(recommendInfo.key);
                        break;
                }
                break;

        }

        // Logs every click that reaches this point, including names that matched no case.
        FlurryLogger.Instance.btn_Mission(go.name);
    }

    /// <summary>
    /// Guards run in a fixed order: a download in progress, the group being locked, the mission not
    /// yet downloaded, the mission itself being locked, unmet recommendations, and then energy.
    /// Each failing guard returns before energy is spent, so moving the energy check earlier would
    /// charge the player on attempts that cannot start.
    /// </summary>
    public void MissionStart()
    {
        if (missionInfo.IsDownloading())
        {
            return;
        }

        if (GameData.Instance.IsMissionUnlock(missionGroup.ID) == false)
        {
            return;
        }

        // Check DownLoad
        if (!missionInfo.IsDownloaded())
        {
            // Starts the download and redraws at once, so the start panel switches to its
            // downloading state. The player has to press start again after the download finishes.
            missionInfo.Download();
            Reset();

            return;
        }

        if (missionInfo.is_locked)
        {
            return;
        }

        // A non-empty result from Check means the equipped weapon does not meet a recommendation.
        // The recommendation screen opens instead of the mission.
        var recommendPart = weaponInfo.Check(recommendInfos);
        if (!string.IsNullOrEmpty(recommendPart))
        {
            DoodleLegion.Instance.UINext<RecommendState>(weaponInfo, recommendInfos);            
            return;
        }


        // Only a true result from CostEnergy loads the play scene. A false result sends the player
        // to the energy screen instead.
        if (GameData.Instance.CostEnergy(missionInfo.energy_cost))
        {
            PlayingSceneParam param = new PlayingSceneParam();
            param.missionInfo = missionInfo;

            // The loading screen is pushed before the asynchronous load of the "Playing" scene,
            // which receives the mission through PlayingSceneParam. UI input is locked here and is
            // not released anywhere in this class.
            DoodleLegion.Instance.UINext<LoadingState>();
            DoodleLegion.Instance.SceneLoadAsync("Playing", "Loading", param);

            SingletonScript<NGUIManager>.Instance.IsLocked = true;
            // is_done still reflects the state before this run, which is how a retry is told apart
            // from a first start in the log.
            if (missionInfo.is_done)
            {
                FlurryLogger.Instance.Mission_Retry_Start(missionInfo.ID);
            }
            else
            {
                FlurryLogger.Instance.Mission_First_Start(missionInfo.ID);
            }
        }
        else
        {
            DoodleLegion.Instance.UINext<EnergyState>();
        }
    }

    // -------------------------------------------------------------------------
    #region Private Method
    // -------------------------------------------------------------------------
    public void ResetType()
    {
        // Scans the groups from the end to find the highest unlocked one and falls back to the
        // first group if none is unlocked. The list must be non-empty because index 0 is read
        // unconditionally.
        List<MissionGroup> missionGroups = GameData.Instance.SelectAll<MissionGroup>();
        MissionGroup lastUnlockedGroup = missionGroups[0];
        for (int i = missionGroups.Count - 1; i >= 0; i--)
        {
            MissionGroup group = missionGroups[i];
            if (group.IsUnlock())
            {
                lastUnlockedGroup = group;
                break;
            }
        }
           
        // Selects the first unfinished non-daily mission of that group and adopts its group and
        // type. If every mission there is done, missionGroupIndex and missionType keep their
        // previous values, which on first use are 0 and black ops.
        List<MissionInfo> missionInfos = GameData.Instance.SelectAll<MissionInfo>();
        for (int i = 0; i < missionInfos.Count; i++)
        {
            MissionInfo mission = missionInfos[i];
            if (mission.is_done == false && lastUnlockedGroup.mission_group == mission.mission_group && mission.mission_group != MissionInfo.GROUP_DAILY)
            {
                missionGroupIndex = mission.mission_group - 1;
                missionType = mission.type;
                break;
            }
        }

        // An unfinished daily mission overrides the chosen type whenever the daily feature is
        // unlocked.
        if (GameData.Instance.GetDailyMission().is_done == false && GameData.Instance.IsMissionUnlock(GameData.ID_UNLOCK_DAILY))
        {
            missionType = MissionInfo.TYPE_DAILY;
        }
    }

    public void ResetIndex()
    {
        // Asks GameData for the suggested mission position within the current group (a zero-based
        // index) and type.
        currentMissionIndex = GameData.Instance.GetNextMissionInfoIndex(missionGroupIndex, missionType);
    }

    /// <summary>
    /// Returns whether the mission after the current one is still locked, and persists unlock state
    /// as a side effect. If the current mission is done and the next is locked, the next one is
    /// unlocked and saved. A locked current mission is also unlocked and saved. Both positions are
    /// clamped to the last index, so on the final mission mi and nextMi are the same entry. The
    /// list must contain at least one mission.
    /// </summary>
    public bool IsNextLocked()
    {
        List<MissionInfo> missionInfos = GameData.Instance.GetMissionInfos(missionGroupIndex + 1, missionType);
        // For example, with 5 missions and currentMissionIndex 4, both mi and nextMi resolve to
        // index 4.
        MissionInfo mi = missionInfos[Mathf.Min(currentMissionIndex, missionInfos.Count - 1)];
        MissionInfo nextMi = missionInfos[Mathf.Min(currentMissionIndex + 1, missionInfos.Count - 1)];

        if (mi.is_done && nextMi.is_locked)
        {
            nextMi.is_locked = false;
            GameData.Instance.Update<MissionInfo>(nextMi);
        }

        if (mi.is_locked)
        {
            mi.is_locked = false;
            GameData.Instance.Update<MissionInfo>(mi);
        }
        return nextMi.is_locked;
    }

    /// <summary>
    /// Decides whether to pop up a limited offer after returning to this panel. The daily-weapon
    /// offer is checked first and the mission-linked offer second, and at most one is started per
    /// call.
    /// </summary>
    private void CheckRecommendPackage()
    {
        dailyMission = GameData.Instance.GetDailyMission();
        recommendWeaponId = GameContext.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
        recommendWeaponInfo = GameData.Instance.GetWeaponInfo(recommendWeaponId);
        weaponLtoInfo = GameData.Instance.GetLtoInfo(recommendWeaponId);

        // The TMP_DAILY_WEAPON flag is set elsewhere. The weapon offer starts only when the flag
        // is set, the daily mission is done, a daily weapon ID is stored and an LtoInfo exists for
        // it. The offer is initialised, marked as offering and saved before the delayed popup.
        bool checkDailyMission = GameContext.Instance.GetKvPref<bool>("TMP_DAILY_WEAPON");
        if (checkDailyMission && dailyMission != null && dailyMission.is_done &&
            !string.IsNullOrEmpty(recommendWeaponId) && weaponLtoInfo != null)
        {
            weaponLtoInfo.Init();
            weaponLtoInfo.Offering(true);
            GameData.Instance.Update<LtoInfo>(weaponLtoInfo);

            SingletonScript<NGUIManager>.Instance.IsLocked = true;
            // Input stays locked for 0.5 seconds and is then released. The popup opens only if
            // this panel is still the current state. The flag is cleared only when the popup
            // actually opens, so if the player has left, the offer is checked again on a later
            // Reset.
            SingletonScript<Handler>.Instance.HandleDelay(() => 
            {
                SingletonScript<NGUIManager>.Instance.IsLocked = false;
                if (SingletonScript<NGUIManager>.Instance.CurrentState is MissionState)
                {
                    DoodleLegion.Instance.UINext<RecommendWeaponState>(recommendWeaponInfo, weaponLtoInfo);
                    GameContext.Instance.SetKvPref<bool>("TMP_DAILY_WEAPON", false);
                }
            }
            , 0.5f, true);
        }
        else if (lastMissionInfo.is_done)
        {
            // The mission-linked offer is keyed by the last mission's ID. It needs an LtoInfo
            // under that ID and a TMP_MISSION preference equal to the same ID.
            string checkMission = GameContext.Instance.GetKvPref<string>("TMP_MISSION");
            LtoInfo lto = GameData.Instance.GetLtoInfo(lastMissionInfo.ID);
            if (lto != null && checkMission == lastMissionInfo.ID)
            {
                lto.Init();
                lto.Offering(true);
                GameData.Instance.Update<LtoInfo>(lto);

                SingletonScript<NGUIManager>.Instance.IsLocked = true;
                // Follows the same pattern as the weapon offer. TMP_MISSION is cleared only once
                // the package screen is actually shown.
                SingletonScript<Handler>.Instance.HandleDelay(() => 
                {
                    SingletonScript<NGUIManager>.Instance.IsLocked = false;
                    if (SingletonScript<NGUIManager>.Instance.CurrentState is MissionState)
                    {
                        GameContext.Instance.SetKvPref<string>("TMP_MISSION", string.Empty);
                        DoodleLegion.Instance.UINext<RecommendPackageState>(lto);
                    }
                }
                , 0.5f, true);
            }
        }
    }

    /// <summary>
    /// Fills exactly five fixed slots, whose object paths are built from i + 1 (mission_recommend01
    /// to 05). Slots beyond the recommendation count are hidden, and recommendations past the fifth
    /// are not shown. Each visible button receives its RecommendInfo so OnClick can read it back.
    /// This method needs weaponInfo, so Reset must set that field first.
    /// </summary>
    private void SetRecommendInfos()
    {
        NGUICompHolder holder = GetCompHolder("missionpanel");
        recommendInfos = missionInfo.GetRecommendInfos();

        for (int i = 0; i < 5; i++)
        {
            UISprite image = holder.GetComponent<UISprite>("mission_detail/mission_panelmission/mission_recommend0" + (i + 1));
            UILabel countLabel = holder.GetComponent<UILabel>(string.Format("mission_detail/mission_panelmission/mission_recommend0{0}count", i + 1));
            UIImageButton button = holder.GetComponent<UIImageButton>(string.Format("mission_detail/mission_panelmission/mission_recommend0{0}btn", i + 1));
            if (i < recommendInfos.Count)
            {
                MissionInfo.RecommendInfo recommendInfo = recommendInfos[i];
                holder.GetComponent<NGUIClick>(string.Format("mission_detail/mission_panelmission/mission_recommend0{0}btn", i + 1)).obj = recommendInfo;
                image.enabled = true;
                countLabel.enabled = true;
                button.enabled = true;
                button.gameObject.active = true;

                // Weapon-stat keys compare the equipped weapon's current stat against the required
                // value. Any other key is looked up as an item.
                switch (recommendInfo.key)
                {
                    case "KEY_DAMAGE":
                        image.spriteName = "gunstyle_05";
                        SetRecommendColor(countLabel, weaponInfo.GetDamageCurrent(), recommendInfo.value);
                        break;
                    case "KEY_RELOAD":
                        image.spriteName = "gunstyle_03";
                        SetRecommendColor(countLabel, weaponInfo.GetReloadCurrent(), recommendInfo.value);
                        break;
                    case "KEY_ZOOM":
                        image.spriteName = "gunstyle_02";
                        SetRecommendColor(countLabel, weaponInfo.GetZoomCurrent(), recommendInfo.value);
                        break;
                    case "KEY_STABILITY":
                        image.spriteName = "gunstyle_04";
                        SetRecommendColor(countLabel, weaponInfo.GetStabilityCurrent(), recommendInfo.value);
                        break;
                    case "KEY_CART":
                        image.spriteName = "gunstyle_01";
                        SetRecommendColor(countLabel, weaponInfo.GetCartCurrent(), recommendInfo.value);
                        break;
                    default:
                        ItemInfo itemInfo = GameData.Instance.GetItemInfo(recommendInfo.key);
                        NGUIRes.SetIcon(image, itemInfo.icon);
                        // An item slot turns green when the owned count reaches the required value
                        // and yellow otherwise. Its label is always set to "1", not to the
                        // required count.
                        if (itemInfo.count >= recommendInfo.value)
                        {
                            countLabel.color = Color.green;
                        }
                        else
                        {
                            countLabel.color = Color.yellow;
                        }
                        countLabel.text = 1.ToString();
                        break;
                }
            }
            else
            {
                image.enabled = false;
                countLabel.enabled = false;
                button.enabled = false;
                button.gameObject.active = false;
            }
        }
    }

    /// <summary>
    /// Shows the required value and colours it by whether the current value reaches it. For
    /// example, a current value of 40 against a target of 50 gives a red "50", and 50 against 50
    /// gives a green "50".
    /// </summary>
    private void SetRecommendColor(UILabel label, int currentValue, int targetValue)
    {
        if (currentValue >= targetValue)
        {
            label.color = Color.green;
        }
        else
        {
            label.color = Color.red;
        }
        label.text = targetValue.ToString();
    }

    /// <summary>
    /// Sets the start panel to one of three states: START with the energy cost visible, DOWNLOADING
    /// with a progress bar, or DOWNLOAD with both the bar and the energy cost hidden.
    /// </summary>
    private void SetDownload()
    {
        NGUICompHolder holder = GetCompHolder("missionpanel");
        UILabel label = holder.GetComponent<UILabel>("mission_detail/mission_startpanel/mission_startlabel");
        UISprite downloadBar = holder.GetComponent<UISprite>("mission_detail/mission_startpanel/mission_progress");
        UISprite downloadBackground = holder.GetComponent<UISprite>("mission_detail/mission_startpanel/mission_progress_background");
        UISprite energyIcon = holder.GetComponent<UISprite>("mission_detail/mission_startpanel/mission_startenergy");
        UILabel energyLabel = holder.GetComponent<UILabel>("mission_detail/mission_startpanel/mission_startenergycount");

        if (missionInfo != null && missionInfo.IsDownloaded())
        {
            label.text = "START";
            downloadBar.enabled = false;
            downloadBackground.enabled = false;
            energyIcon.enabled = true;
            energyLabel.enabled = true;
        }
        else if (missionInfo != null && missionInfo.IsDownloading())
        {
            label.text = "DOWNLOADING";
            downloadBar.enabled = true;
            downloadBackground.enabled = true;
            // fillAmount takes GetDownloadProgress directly as the bar's fill fraction.
            downloadBar.fillAmount = missionInfo.GetDownloadProgress();
            energyIcon.enabled = false;
            energyLabel.enabled = false;
        }
        else
        {
            label.text = "DOWNLOAD";
            downloadBar.enabled = false;
            downloadBackground.enabled = false;
            energyIcon.enabled = false;
            energyLabel.enabled = false;
        }
    }

    /// <summary>
    /// Redraws everything except the download and recommendation areas. It needs missionInfo,
    /// missionGroup, missionCountByType and missionGroupCount to be current, which Reset guarantees
    /// by setting them before the call.
    /// </summary>
    private void SetMissionInfo()
    {
        NGUICompHolder holder = GetCompHolder("missionpanel");

        // A locked group shows the lock overlay with the group's unlock description and hides the
        // start panel, so MissionStart cannot be triggered from it.
        if (GameData.Instance.IsMissionUnlock(missionGroup.ID))
        {
            holder.GetChild("mission_lock").SetActiveRecursively(false);
            holder.GetChild("mission_lockbg").SetActiveRecursively(false);

            holder.GetChild("mission_detail/mission_startpanel").SetActiveRecursively(true);
        }
        else
        {
            holder.GetChild("mission_lock").SetActiveRecursively(true);
            holder.GetChild("mission_lockbg").SetActiveRecursively(true);

            holder.GetChild("mission_detail/mission_startpanel").SetActiveRecursively(false);
            holder.GetComponent<UILabel>("mission_lock").text = GameData.Instance.GetMissionUnlock(missionGroup.ID).lock_describe;
        }

        // Each tab has its own feature unlock ID and lock overlay. The overlay text comes from the
        // matching unlock record.
        if (GameData.Instance.IsMissionUnlock(GameData.ID_UNLOCK_BOP))
        {
            holder.GetChild("mission_main_mission/mission_blackopslock").SetActiveRecursively(false);
            holder.GetChild("mission_main_mission/mission_blackopslockbg").SetActiveRecursively(false);
        }
        else
        {
            holder.GetChild("mission_main_mission/mission_blackopslock").SetActiveRecursively(true);
            holder.GetChild("mission_main_mission/mission_blackopslockbg").SetActiveRecursively(true);
            holder.GetComponent<UILabel>("mission_main_mission/mission_blackopslock").text = GameData.Instance.GetMissionUnlock(GameData.ID_UNLOCK_BOP).lock_describe;
        }

        if (GameData.Instance.IsMissionUnlock(GameData.ID_UNLOCK_ASSAULT))
        {
            holder.GetChild("mission_assaultpanel/mission_assaultlock").SetActiveRecursively(false);
            holder.GetChild("mission_assaultpanel/mission_assaultlockbg").SetActiveRecursively(false);
        }
        else
        {
            holder.GetChild("mission_assaultpanel/mission_assaultlock").SetActiveRecursively(true);
            holder.GetChild("mission_assaultpanel/mission_assaultlockbg").SetActiveRecursively(true);
            holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlock").text = GameData.Instance.GetMissionUnlock(GameData.ID_UNLOCK_ASSAULT).lock_describe;
        }


        if (GameData.Instance.IsMissionUnlock(GameData.ID_UNLOCK_PISTOL))
        {
            holder.GetChild("mission_pistolpanel/mission_pistollock").SetActiveRecursively(false);
            holder.GetChild("mission_pistolpanel/mission_pistollockbg").SetActiveRecursively(false);
        }
        else
        {
            holder.GetChild("mission_pistolpanel/mission_pistollock").SetActiveRecursively(true);
            holder.GetChild("mission_pistolpanel/mission_pistollockbg").SetActiveRecursively(true);
            holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollock").text = GameData.Instance.GetMissionUnlock(GameData.ID_UNLOCK_PISTOL).lock_describe;
        }

        if (GameData.Instance.IsMissionUnlock(GameData.ID_UNLOCK_DAILY))
        {
            holder.GetChild("mission_dailypanel/mission_dailylock").SetActiveRecursively(false);
            holder.GetChild("mission_dailypanel/mission_dailylockbg").SetActiveRecursively(false);
        }
        else
        {
            holder.GetChild("mission_dailypanel/mission_dailylock").SetActiveRecursively(true);
            holder.GetChild("mission_dailypanel/mission_dailylockbg").SetActiveRecursively(true);
            holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylock").text = GameData.Instance.GetMissionUnlock(GameData.ID_UNLOCK_DAILY).lock_describe;
        }



        holder.GetComponent<UILabel>("mission_detail/mission_startpanel/mission_startenergycount").text = "-" + missionInfo.energy_cost;
        holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_title").text = missionInfo.name;

        holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_missoninfo").text = missionInfo.description;
        holder.GetComponent<UILabel>("mission_detail/mission_selectmission/mission_missionnub").text = (currentMissionIndex + 1) + "/" + missionCountByType;
        holder.GetComponent<UILabel>("mission_region").text = missionGroup.group_title;

        // Progress bars for all five types are filled for the current group, whichever tab is
        // selected.
        holder.GetComponent<UISprite>("mission_sniperpanel/mission_progress").fillAmount = GameData.Instance.GetMissionInfoProgress(missionGroupIndex + 1, MissionInfo.TYPE_SNIPER);
        holder.GetComponent<UISprite>("mission_assaultpanel/mission_progress").fillAmount = GameData.Instance.GetMissionInfoProgress(missionGroupIndex + 1, MissionInfo.TYPE_ASSAULT);
        holder.GetComponent<UISprite>("mission_pistolpanel/mission_progress").fillAmount = GameData.Instance.GetMissionInfoProgress(missionGroupIndex + 1, MissionInfo.TYPE_PISTOL);
        holder.GetComponent<UISprite>("mission_main_mission/mission_progress").fillAmount = GameData.Instance.GetMissionInfoProgress(missionGroupIndex + 1, MissionInfo.TYPE_BLACKOPS);
        holder.GetComponent<UISprite>("mission_dailypanel/mission_progress").fillAmount = GameData.Instance.GetMissionInfoProgress(missionGroupIndex + 1, MissionInfo.TYPE_DAILY);


        ItemInfo itemInfo = GameData.Instance.GetItemInfo(missionInfo.reward_type);
        if (itemInfo != null)
        {
            holder.GetComponent<UISprite>("mission_detail/mission_panelmission/mission_rewardicon01").spriteName = NGUIRes.GetSpriteName(itemInfo.icon);
        }

        if (missionInfo.is_done)
        {
            holder.GetComponent<UISprite>("mission_detail/mission_panelmission/mission_done").enabled = true;
        }
        else
        {
            holder.GetComponent<UISprite>("mission_detail/mission_panelmission/mission_done").enabled = false;
        }

        // Each tab's count label first gets its progress string. The switch below replaces the
        // selected tab's count with the current position over its total.
        holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").text = GameData.Instance.GetMissionInfoProgressStr(missionGroupIndex + 1, MissionInfo.TYPE_SNIPER);
        holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").text = GameData.Instance.GetMissionInfoProgressStr(missionGroupIndex + 1, MissionInfo.TYPE_ASSAULT);
        holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").text = GameData.Instance.GetMissionInfoProgressStr(missionGroupIndex + 1, MissionInfo.TYPE_PISTOL);
        holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").text = GameData.Instance.GetMissionInfoProgressStr(missionGroupIndex + 1, MissionInfo.TYPE_BLACKOPS);
        holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").text = GameData.Instance.GetMissionInfoProgressStr(missionGroupIndex + 1, MissionInfo.TYPE_DAILY);

        // Missions already done show a third of the base reward, truncated. For example,
        // reward_num 250 gives (int)(82.5) = 82 and exp 100 gives 33. Only the shown values are
        // computed here.
        holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_money01").text = missionInfo.is_done ? ((int)(missionInfo.reward_num * 0.33f)).ToString() : missionInfo.reward_num.ToString();
        holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_exp01").text = missionInfo.is_done ? ((int)(missionInfo.exp * 0.33f)).ToString() : missionInfo.exp.ToString();

        holder.GetComponent<UISprite>("mission_detail/mission_selectmission/mission_missionleft_inv/mission_missionleft").spriteName = currentMissionIndex == 0 ? "arrow_03P" : "arrow_03";
        holder.GetComponent<UISprite>("mission_detail/mission_selectmission/mission_missionright").spriteName = currentMissionIndex == missionCountByType - 1 ? "arrow_03P" : "arrow_03";

        // Overrides the right-arrow sprite set just above so that it also dims while the next
        // mission is locked. Because this calls IsNextLocked, redrawing the panel can unlock and
        // save missions.
        if (IsNextLocked() || currentMissionIndex == missionCountByType - 1)
        {
            holder.GetComponent<UISprite>("mission_detail/mission_selectmission/mission_missionright").spriteName = "arrow_03P";
        }
        else
        {
            holder.GetComponent<UISprite>("mission_detail/mission_selectmission/mission_missionright").spriteName = "arrow_03";

        }
        // Group arrows use a different sprite pair from the mission arrows and dim at the first
        // and last group.
        holder.GetComponent<UISprite>("mission_arrowleft_inv/mission_arrowleft").spriteName = missionGroupIndex == 0 ? "arrow_02" : "arrow_01";
        holder.GetComponent<UISprite>("mission_arrowright").spriteName = missionGroupIndex == missionGroupCount - 1 ? "arrow_02" : "arrow_01";

        // The selected tab's highlight sprite is enabled and its labels turn white, while the
        // other four stay gray. Its count label then shows currentMissionIndex + 1 over
        // GetMissionCount for that type. An unknown missionType matches no case and leaves the
        // previous highlight unchanged.
        switch (missionType)
        {
            case MissionInfo.TYPE_SNIPER:
                holder.GetComponent<UISprite>("mission_sniperpanel/mission_sniperbutton").enabled = true;
                holder.GetComponent<UISprite>("mission_assaultpanel/mission_assaultbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_pistolpanel/mission_pistolbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_dailypanel/mission_dailybutton").enabled = false;
                holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsbutton").enabled = false;

                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").color = Color.white;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_sniperlabel").color = Color.white;

                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopslabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").text = (currentMissionIndex + 1) + "/" + GameData.Instance.GetMissionCount(missionGroupIndex + 1, MissionInfo.TYPE_SNIPER);
                break;
            case MissionInfo.TYPE_ASSAULT:
                holder.GetComponent<UISprite>("mission_sniperpanel/mission_sniperbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_assaultpanel/mission_assaultbutton").enabled = true;
                holder.GetComponent<UISprite>("mission_pistolpanel/mission_pistolbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_dailypanel/mission_dailybutton").enabled = false;
                holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsbutton").enabled = false;

                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_sniperlabel").color = Color.gray;

                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").color = Color.white;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlabel").color = Color.white;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopslabel").color = Color.gray;

                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").text = (currentMissionIndex + 1) + "/" + GameData.Instance.GetMissionCount(missionGroupIndex + 1, MissionInfo.TYPE_ASSAULT);
                break;
            case MissionInfo.TYPE_PISTOL:
                holder.GetComponent<UISprite>("mission_sniperpanel/mission_sniperbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_assaultpanel/mission_assaultbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_pistolpanel/mission_pistolbutton").enabled = true;
                holder.GetComponent<UISprite>("mission_dailypanel/mission_dailybutton").enabled = false;
                holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsbutton").enabled = false;

                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_sniperlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlabel").color = Color.gray;

                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").color = Color.white;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollabel").color = Color.white;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopslabel").color = Color.gray;

                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").text = (currentMissionIndex + 1) + "/" + GameData.Instance.GetMissionCount(missionGroupIndex + 1, MissionInfo.TYPE_PISTOL);
                break;
            case MissionInfo.TYPE_DAILY:
                holder.GetComponent<UISprite>("mission_sniperpanel/mission_sniperbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_assaultpanel/mission_assaultbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_pistolpanel/mission_pistolbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_dailypanel/mission_dailybutton").enabled = true;
                holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsbutton").enabled = false;

                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_sniperlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").color = Color.white;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylabel").color = Color.white;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopslabel").color = Color.gray;

                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").text = (currentMissionIndex + 1) + "/" + GameData.Instance.GetMissionCount(missionGroupIndex + 1, MissionInfo.TYPE_DAILY);
                break;
            case MissionInfo.TYPE_BLACKOPS:
                holder.GetComponent<UISprite>("mission_sniperpanel/mission_sniperbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_assaultpanel/mission_assaultbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_pistolpanel/mission_pistolbutton").enabled = false;
                holder.GetComponent<UISprite>("mission_dailypanel/mission_dailybutton").enabled = false;
                holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsbutton").enabled = true;

                holder.GetComponent<UILabel>("mission_sniperpanel/mission_snipercount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_sniperpanel/mission_sniperlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_assaultpanel/mission_assaultlabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistolcount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_pistolpanel/mission_pistollabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailycount").color = Color.gray;
                holder.GetComponent<UILabel>("mission_dailypanel/mission_dailylabel").color = Color.gray;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").color = Color.white;
                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopslabel").color = Color.white;


                holder.GetComponent<UILabel>("mission_main_mission/mission_blackopspanel/mission_blackopscount").text = (currentMissionIndex + 1) + "/" + GameData.Instance.GetMissionCount(missionGroupIndex + 1, MissionInfo.TYPE_BLACKOPS);
                break;
        }

        // The recommendation heading is hidden on the daily tab.
        if (missionType == MissionInfo.TYPE_DAILY)
        {
            holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_recommend1").enabled = false;
        }
        else
        {
            holder.GetComponent<UILabel>("mission_detail/mission_panelmission/mission_recommend1").enabled = true;
        }


        // The daily tab icon follows the stored daily weapon's type. An unrecognised type or a
        // missing weapon leaves the current sprite as it is.
        WeaponInfo dailyWeaponInfo = GameData.Instance.GetWeaponInfo(GameContext.Instance.GetKvPref<string>("DAILY_WEAPON"));
        if (dailyWeaponInfo != null)
        {
            switch (dailyWeaponInfo.type)
            {
                case WeaponInfo.TYPE_SNIPER:
                    holder.GetComponent<UISprite>("mission_dailypanel/mission_dailymissongun").spriteName = "icon_sniper01";
                    break;
                case WeaponInfo.TYPE_ASSUALT:
                    holder.GetComponent<UISprite>("mission_dailypanel/mission_dailymissongun").spriteName = "icon_assault01";
                    break;
                case WeaponInfo.TYPE_PISTOL:
                    holder.GetComponent<UISprite>("mission_dailypanel/mission_dailymissongun").spriteName = "icon_pistol01";
                    break;
            }
        }

        // Alternates the black ops and sniper icons between even and odd group indexes.
        if (missionGroupIndex % 2 == 0)
        {
            holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsicon").spriteName = "blackopsicon1";
            holder.GetComponent<UISprite>("mission_sniperpanel/mission_snipermissonicon").spriteName = "snipermissonicon01";
        }
        else
        {
            holder.GetComponent<UISprite>("mission_main_mission/mission_blackopspanel/mission_blackopsicon").spriteName = "blackopsicon2";
            holder.GetComponent<UISprite>("mission_sniperpanel/mission_snipermissonicon").spriteName = "snipermissonicon02";
        }
    }
    #endregion

    /// <summary>
    /// Called either with exactly one MissionInfo, which jumps to that mission, or without one,
    /// which loads the mission at the current group, type and index. A single message of any other
    /// type fails the cast. Derived fields are computed before the three redraw methods because
    /// those methods read them.
    /// </summary>
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        GetCompHolder("main_topbar").Reset(messages);
        
        if (messages.Length == 1)
        {
            missionInfo = (MissionInfo)messages[0];
            missionType = missionInfo.type;
            // Daily missions are always shown at group index 0 and position 0. Other missions take
            // their group from mission_group - 1 and their position from GameData.GetIndex.
            if (missionInfo.type == MissionInfo.TYPE_DAILY)
            {
                missionGroupIndex = 0;
                currentMissionIndex = 0;
            }
            else
            {
                missionGroupIndex = missionInfo.mission_group - 1;
                currentMissionIndex = GameData.Instance.GetIndex(missionInfo);
            }
        }
        else
        {
            missionInfo = GameData.Instance.GetMissionInfo(missionGroupIndex + 1, missionType, currentMissionIndex);
        }

        lastMissionInfo = GameData.Instance.GetLastMissionInfo(missionInfo);
        missionGroup = GameData.Instance.GetMissionGroup(missionGroupIndex);

        // The weapon shown and checked is the equipped weapon whose type matches the mission,
        // passed through WeaponInfoCalc.
        weaponInfo = GameData.Instance.GetEquipedWeaponInfo(missionInfo.weapon_type);
        weaponInfo = GameData.Instance.WeaponInfoCalc(weaponInfo);
        
        missionCountByType = GameData.Instance.GetMissionInfos(missionGroupIndex + 1, missionType).Count;
        missionGroupCount = GameData.Instance.GetMissionGroups().Count;

        SetDownload();
        SetMissionInfo();
        SetRecommendInfos();

        // The first three missions start their matching tutorial after 0.1 seconds with input
        // locked in between. On these missions CheckRecommendPackage is skipped, so no offer popup
        // can overlap a tutorial.
        if (missionInfo.ID.Equals("MissionInfo_01"))
        {
            SingletonScript<NGUIManager>.Instance.IsLocked = true;
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                SingletonScript<NGUIManager>.Instance.IsLocked = false;
                SniperTutorialManager.Instance.StartTutorial<MissionStart1>(null);
            }
            , 0.1f, true);
        }
        else if (missionInfo.ID.Equals("MissionInfo_02"))
        {
            SingletonScript<NGUIManager>.Instance.IsLocked = true;
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                SingletonScript<NGUIManager>.Instance.IsLocked = false;
                SniperTutorialManager.Instance.StartTutorial<MissionStart2>(null);
            }
            , 0.1f, true);
        }
        else if (missionInfo.ID.Equals("MissionInfo_03"))
        {
            SingletonScript<NGUIManager>.Instance.IsLocked = true;
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                SingletonScript<NGUIManager>.Instance.IsLocked = false;
                SniperTutorialManager.Instance.StartTutorial<MissionStart3>(null);
            }
            , 0.1f, true);
        }
        else
        {
            CheckRecommendPackage();
        }
    }

    private void RateCheck()
    {
    }

    /// <summary>
    /// Runs the base push-in coroutine to completion, forwarding each yielded value so the caller
    /// waits exactly as it would on the base, and calls RateCheck only afterwards.
    /// </summary>
    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {
        System.Collections.IEnumerator coroutine = base.PushIn( state, messages );
        while( coroutine.MoveNext() ) {
        
            yield return coroutine.Current;
        }
    
        RateCheck();
    }

    /// <summary>
    /// Uses the same forwarding pattern as PushIn, for returning to this panel from another state.
    /// </summary>
    public override IEnumerator PopIn(IUIState state, params object[] messages)
    {
        System.Collections.IEnumerator coroutine = base.PopIn( state, messages );
        while( coroutine.MoveNext() ) {
        
            yield return coroutine.Current;
        }
        
        RateCheck();
    }

    /// <summary>
    /// The getter always resolves the MainState instance by its type name and ignores any stored
    /// value, so going back from this panel leads to the main state. The setter still forwards to
    /// the base class.
    /// </summary>
    public override IUIState LastState { get { return SingletonScript<NGUIManager>.Instance.GetState(typeof(MainState).Name); } set { base.LastState = value; } }

    /// <summary>
    /// Shows the platform feature view anchored at the bottom left while this panel is displayed.
    /// OnHideAds hides it again.
    /// </summary>
    public override void OnShowAds()
    {
        DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM_LEFT);
    }

    public override void OnHideAds()
    {
        DoodlePlatform.HideFeatureview();
    }
}
