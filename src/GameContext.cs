/*
 * Holds the game's shared key-value state in two stores. In-memory dictionaries, one per value
 * type, are used through SetKv and GetKv. Unity PlayerPrefs are used through SetKvPref and
 * GetKvPref. Typed properties wrap each key constant. Both setters notify the listeners registered
 * for the key, which is how OnVipPoint reacts to VIP point changes. The constructor seeds only the
 * persistent keys that are missing but overwrites every in-memory key, and Prepare must then run
 * to register the VIP listener, reset per-round counters and read the ad flag. GetValue, SetValue,
 * GetMethodInfo and GetMethodName find a key's store and type by probing and cache the result per
 * key, while AddAnwser and Ask form a separate callback registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Excel;

/// <summary>
/// Each lowercase key constant equals the name of the property that wraps it (ST_VIPPOINT is
/// "st_vippoint"), which lets GetMethodInfo reach a key's getter by reflection.
/// </summary>
public class GameContext : Singleton<GameContext>
{
    /// <summary>
    /// Keys for persistent player settings; the properties below read and write them in
    /// PlayerPrefs, not in the in-memory dictionaries.
    /// </summary>
    public const string SETTING_MUSIC = "setting_music";
    public const string SETTING_SOUND = "setting_sound";
    public const string SETTING_NOTIFY = "setting_notify";
    public const bool REAL_TUTORIAL = true;
    public const bool REAL_PAY = true;
    public const bool REAL_LTO = true;
    public const bool REAL_MISSION = true;
    /// <summary>
    /// Not const: Prepare overwrites it from the persisted RATE flag, which reads as false when
    /// that key was never saved.
    /// </summary>
    public static bool SHOW_ADS = true;
    public const string SETTING_BLOOD = "setting_blood";
    public const string SETTING_SENSITIVITY = "setting_sensitivity";

	/// <summary>
	/// Goes through GetKvPref&lt;bool&gt;, which persists a bool as the int 1 or 0; any stored int
	/// other than 1 reads back as false. The getter default of true applies only to a missing key,
	/// which the constructor prevents by seeding it.
	/// </summary>
	public bool setting_music
	{
		get 
		{
            return GetKvPref<bool>(SETTING_MUSIC, true);
		}
		
		set 
		{
			SetKvPref(SETTING_MUSIC, value);
		}
	}
	public bool setting_sound
	{
		get 
		{
			return GetKvPref<bool>(SETTING_SOUND, true);
		}
		
		set 
		{
			SetKvPref(SETTING_SOUND, value);
		}
	}
	public bool setting_notify
	{
		get 
		{
			return GetKvPref<bool>(SETTING_NOTIFY, true);
		}
		
		set 
		{
			SetKvPref(SETTING_NOTIFY, value);
		}
	}
	public bool setting_blood
	{
		get 
		{
			return GetKvPref<bool>(SETTING_BLOOD, true);
		}
		
		set 
		{
			SetKvPref(SETTING_BLOOD, value);
		}
	}
	/// <summary>
	/// The int default 50 matches the value the constructor seeds; no range is enforced on read or
	/// write here.
	/// </summary>
	public int setting_sensitivity
	{
		get 
		{
			return GetKvPref<int>(SETTING_SENSITIVITY, 50);
		}
		
		set 
		{
			SetKvPref(SETTING_SENSITIVITY , value);
		}
	}
    public const string PLAYER_NAME = "player_name";
    public const string PLAYER_PUB_ID = "player_pub_id";
    public const string PLAYER_PRI_ID = "player_pri_id";

    /// <summary>
    /// The constructor seeds the same "Player001" literal, so the two defaults must be changed
    /// together.
    /// </summary>
    public string player_name
    {
        get
        {
            return GetKvPref(PLAYER_NAME, "Player001");
        }

        set
        {
            SetKvPref(PLAYER_NAME, value);
        }
    }

    public string player_pub_id
    {
        get
        {
            return GetKvPref(PLAYER_PUB_ID, string.Empty);
        }

        set
        {
            SetKvPref(PLAYER_PUB_ID, value);
        }
    }

    public string player_pri_id
    {
        get
        {
            return GetKvPref(PLAYER_PRI_ID, string.Empty);
        }

        set
        {
            SetKvPref(PLAYER_PRI_ID, value);
        }
    }

    /// <summary>
    /// Field initializers run before this body, so the dictionaries SetKv uses already exist.
    /// Persistent keys are written only when PlayerPrefs lacks them, so saved progress survives,
    /// whereas every SetKv value below is reset on each construction. OnVipPoint is not registered
    /// until Prepare, so the ST_VIPPOINT seed here does not reach it.
    /// </summary>
    public GameContext()
    { 	
		if(!ContainsKvPref(SETTING_MUSIC)) SetKvPref(SETTING_MUSIC, true);
		if(!ContainsKvPref(SETTING_SOUND)) SetKvPref(SETTING_SOUND, true);
		if(!ContainsKvPref(SETTING_NOTIFY)) SetKvPref(SETTING_NOTIFY, true);
		if(!ContainsKvPref(SETTING_BLOOD)) SetKvPref(SETTING_BLOOD, true);
		if(!ContainsKvPref(SETTING_SENSITIVITY)) SetKvPref(SETTING_SENSITIVITY, 50);
        if (!ContainsKvPref(PLAYER_NAME)) SetKvPref(PLAYER_NAME, "Player001");
        if (!ContainsKvPref(PLAYER_PUB_ID)) SetKvPref(PLAYER_PUB_ID, string.Empty);
        if (!ContainsKvPref(PLAYER_PRI_ID)) SetKvPref(PLAYER_PRI_ID, string.Empty);
		
		// Per-round counters start at zero here; OgReset later sets og_time_used to -1 instead of
		// 0.
		SetKv(OG_TIME_USED, 0);
		SetKv(OG_TIME_LEFT, 0);
		SetKv(OG_HEADSHOT_COUNT, 0);
        SetKv(OG_KILL_COUNT, 0);
        SetKv(OG_KILL_TARGET_COUNT, 0);

		// These ids live in the string dictionary, and "0.0" is also the default their getters
		// return.
		SetKv(GUN_PULLED_ID, "0.0");
		SetKv(ON_BOARD_ID, "0.0");
		SetKv(LEG_SHOT_ID, "0.0");
		SetKv(LEG_SHOT_TIME, "0.0");
		SetKv(KILLED_ID, "0.0");

		SetKv(GROUP_1_KILLED, 0);
		SetKv(GROUP_2_KILLED, 0);
		SetKv(GROUP_3_KILLED, 0);
		SetKv(GROUP_4_KILLED, 0);
		SetKv(GROUP_5_KILLED, 0);
		SetKv(GROUP_6_KILLED, 0);
		SetKv(GROUP_7_KILLED, 0);
		SetKv(GROUP_8_KILLED, 0);
		SetKv(GROUP_9_KILLED, 0);
		SetKv(GROUP_10_KILLED, 0);
		
		// Caps held only in memory, so a changed value lasts until the next construction; 100 for
		// four of them and 50 for cart_max, matching the getter defaults.
		SetKv(DAMAGE_MAX, 100);
		SetKv(RELOAD_MAX, 100);
		SetKv(ZOOM_MAX, 100);
		SetKv(STABILITY_MAX, 100);
		SetKv(CART_MAX, 50);

        
		// Lifetime statistics seeded only when missing. ST_SNIPER_OWNED starts at 1 and
		// ST_WEAPON_OWNED further down at 3 rather than 0, matching their getter defaults.
		if(!ContainsKvPref(ST_MISSION_COMPLETE)) SetKvPref(ST_MISSION_COMPLETE, 0);
		if(!ContainsKvPref(ST_ENEMY_KILLED_TOTAL)) SetKvPref(ST_ENEMY_KILLED_TOTAL, 0);
		if(!ContainsKvPref(ST_POWERUP_USED)) SetKvPref(ST_POWERUP_USED, 0);
		if(!ContainsKvPref(ST_WEAPON_UPGRADE)) SetKvPref(ST_WEAPON_UPGRADE, 0);
		if(!ContainsKvPref(ST_TIME_PLAYED)) SetKvPref(ST_TIME_PLAYED, 0);
		if(!ContainsKvPref(ST_HEADSHOT_TOTAL)) SetKvPref(ST_HEADSHOT_TOTAL, 0);
		if(!ContainsKvPref(ST_VIPPOINT)) SetKvPref(ST_VIPPOINT, 0);
		if(!ContainsKvPref(ST_GAME_DAY)) SetKvPref(ST_GAME_DAY, 0);
		if(!ContainsKvPref(ST_COMPLETE_TUTORIAL)) SetKvPref(ST_COMPLETE_TUTORIAL, 0);
		if(!ContainsKvPref(ST_CURRENT_LEVEL)) SetKvPref(ST_CURRENT_LEVEL, 0);
		if(!ContainsKvPref(ST_SNIPER_OWNED)) SetKvPref(ST_SNIPER_OWNED, 1);
		if(!ContainsKvPref(ST_POWERUP_PURCHASE)) SetKvPref(ST_POWERUP_PURCHASE, 0);



        // Report templates with composite-format placeholders {0} to {4}, so a caller formatting
        // them must supply five arguments. Because they are persisted and written only when
        // absent, an already saved template wins over these literals.
        if (!ContainsKvPref(MISSIONREPORT_L)) SetKvPref(MISSIONREPORT_L, "Total Killed:{0}\nHeadshot Killed:{1}\nExplode Killed:{2}\nSniper Killed:{3}\nAssault Killed:{4}\n");
        if (!ContainsKvPref(MISSIONREPORT_R)) SetKvPref(MISSIONREPORT_R, "Total Time:{0}\nMission Completed:{1}\nBucks Earned:{2}\nWeapons Owned:{3}\nPowerups Used:{4}\n");
        // UI texts are kept in memory and restored to these literals on every construction. The
        // bracketed tags are stored as plain characters and nothing here interprets them.
        SetKv(TXT_RATE_CONTENT, "Love the game?\nGive it [ff0000]5 STARS[-] on Google Play.");
        SetKv(TXT_RECOMMEND_WEAPON_TITLE, @"WEAPON SALE");
        SetKv(TXT_RECOMMEND_WEAPON_CONTENT, @"[ff0000]{0}[-] is on an [ff0000]EXCLUSIVE OFFER[-] for you now.");

		if(!ContainsKvPref(ST_EXPLODE_KILLED)) SetKvPref(ST_EXPLODE_KILLED, 0);
		if(!ContainsKvPref(ST_SNIPER_KILLED)) SetKvPref(ST_SNIPER_KILLED, 0);
		if(!ContainsKvPref(ST_ASSAULT_KILLED)) SetKvPref(ST_ASSAULT_KILLED, 0);
		if(!ContainsKvPref(ST_PISTOL_KILLED)) SetKvPref(ST_PISTOL_KILLED, 0);
		if(!ContainsKvPref(ST_QUICK_KILLED)) SetKvPref(ST_QUICK_KILLED, 0);

		if(!ContainsKvPref(ST_TOTAL_TIME)) SetKvPref(ST_TOTAL_TIME, 0);
		if(!ContainsKvPref(ST_BUCKS_EARNED)) SetKvPref(ST_BUCKS_EARNED, 0);
		if(!ContainsKvPref(ST_WEAPON_OWNED)) SetKvPref(ST_WEAPON_OWNED, 3);
		if(!ContainsKvPref(ST_POWERUPS_USED)) SetKvPref(ST_POWERUPS_USED, 0);
		if(!ContainsKvPref(ST_GOLD_SPENT)) SetKvPref(ST_GOLD_SPENT, 0);
		if(!ContainsKvPref(ST_HIGHEST_RATING)) SetKvPref(ST_HIGHEST_RATING, 0);

		// Notification texts follow the other TXT_ keys: they are in memory only, so edits made
		// through their setters are lost when a new instance is built.
		SetKv(TXT_NOTIFICATION_DAILY_TITLE, @"Daily Gift");
		SetKv(TXT_NOTIFICATION_DAILY_CONTENT, @"Agent, a daily gift and new missions are waiting.");
		SetKv(TXT_NOTIFICATION_ENERGY_TITLE, @"Energy Refilled");
		SetKv(TXT_NOTIFICATION_ENERGY_CONTENT, @"Your energy has been fefilled, Agent.");
		SetKv(TXT_NOTIFICATION_RECALL_TITLE, @"Soldier Never Stop");
		SetKv(TXT_NOTIFICATION_RECALL_CONTENT, @"Come back and be ready for the new challenge.");

    }

    /// <summary>
    /// OgReset sets this counter to -1 and the constructor sets it to 0, so readers can see either
    /// value before a round records a time.
    /// </summary>
    public const string OG_TIME_USED = "og_time_used";
	public int og_time_used
	{
		get 
		{
			return GetKv<int>(OG_TIME_USED, 0);
		}
		
		set 
		{
			SetKv(OG_TIME_USED , value);
		}
	}
    public const string OG_TIME_LEFT = "og_time_left";
	public int og_time_left
	{
		get 
		{
			return GetKv<int>(OG_TIME_LEFT, 0);
		}
		
		set 
		{
			SetKv(OG_TIME_LEFT , value);
		}
	}
    public const string OG_HEADSHOT_COUNT = "og_headshot_count";
	public int og_headshot_count
	{
		get 
		{
			return GetKv<int>(OG_HEADSHOT_COUNT, 0);
		}
		
		set 
		{
			SetKv(OG_HEADSHOT_COUNT , value);
		}
	}
    public const string OG_KILL_COUNT = "og_kill_count";
	public int og_kill_count
	{
		get 
		{
			return GetKv<int>(OG_KILL_COUNT, 0);
		}
		
		set 
		{
			SetKv(OG_KILL_COUNT , value);
		}
	}
    public const string OG_KILL_TARGET_COUNT = "og_kill_target_count";
	public int og_kill_target_count
	{
		get 
		{
			return GetKv<int>(OG_KILL_TARGET_COUNT, 0);
		}
		
		set 
		{
			SetKv(OG_KILL_TARGET_COUNT , value);
		}
	}
    /// <summary>
    /// Getter calls GetKv with "0.0", which also inserts "0.0" into the string dictionary if the
    /// key is absent.
    /// </summary>
    public const string GUN_PULLED_ID = "gun_pulled_id";
	public string gun_pulled_id
	{
		get 
		{
			return GetKv(GUN_PULLED_ID, "0.0");
		}
		
		set 
		{
			SetKv(GUN_PULLED_ID , value);
		}
	}
    public const string ON_BOARD_ID = "on_board_id";
	public string on_board_id
	{
		get 
		{
			return GetKv(ON_BOARD_ID, "0.0");
		}
		
		set 
		{
			SetKv(ON_BOARD_ID , value);
		}
	}
    public const string LEG_SHOT_ID = "leg_shot_id";
	public string leg_shot_id
	{
		get 
		{
			return GetKv(LEG_SHOT_ID, "0.0");
		}
		
		set 
		{
			SetKv(LEG_SHOT_ID , value);
		}
	}
    public const string LEG_SHOT_TIME = "leg_shot_time";
	public string leg_shot_time
	{
		get 
		{
			return GetKv(LEG_SHOT_TIME, "0.0");
		}
		
		set 
		{
			SetKv(LEG_SHOT_TIME , value);
		}
	}
    public const string KILLED_ID = "killed_id";
	public string killed_id
	{
		get 
		{
			return GetKv(KILLED_ID, "0.0");
		}
		
		set 
		{
			SetKv(KILLED_ID , value);
		}
	}
    /// <summary>
    /// Ten in-memory group counters, zeroed by both the constructor and OgReset; adding a group
    /// means extending both lists.
    /// </summary>
    public const string GROUP_1_KILLED = "group_1_killed";
	public int group_1_killed
	{
		get 
		{
			return GetKv<int>(GROUP_1_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_1_KILLED , value);
		}
	}
    public const string GROUP_2_KILLED = "group_2_killed";
	public int group_2_killed
	{
		get 
		{
			return GetKv<int>(GROUP_2_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_2_KILLED , value);
		}
	}
    public const string GROUP_3_KILLED = "group_3_killed";
	public int group_3_killed
	{
		get 
		{
			return GetKv<int>(GROUP_3_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_3_KILLED , value);
		}
	}
    public const string GROUP_4_KILLED = "group_4_killed";
	public int group_4_killed
	{
		get 
		{
			return GetKv<int>(GROUP_4_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_4_KILLED , value);
		}
	}
    public const string GROUP_5_KILLED = "group_5_killed";
	public int group_5_killed
	{
		get 
		{
			return GetKv<int>(GROUP_5_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_5_KILLED , value);
		}
	}
    public const string GROUP_6_KILLED = "group_6_killed";
	public int group_6_killed
	{
		get 
		{
			return GetKv<int>(GROUP_6_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_6_KILLED , value);
		}
	}
    public const string GROUP_7_KILLED = "group_7_killed";
	public int group_7_killed
	{
		get 
		{
			return GetKv<int>(GROUP_7_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_7_KILLED , value);
		}
	}
    public const string GROUP_8_KILLED = "group_8_killed";
	public int group_8_killed
	{
		get 
		{
			return GetKv<int>(GROUP_8_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_8_KILLED , value);
		}
	}
    public const string GROUP_9_KILLED = "group_9_killed";
	public int group_9_killed
	{
		get 
		{
			return GetKv<int>(GROUP_9_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_9_KILLED , value);
		}
	}
    public const string GROUP_10_KILLED = "group_10_killed";
	public int group_10_killed
	{
		get 
		{
			return GetKv<int>(GROUP_10_KILLED, 0);
		}
		
		set 
		{
			SetKv(GROUP_10_KILLED , value);
		}
	}
    public const string DAMAGE_MAX = "damage_max";
	public int damage_max
	{
		get 
		{
			return GetKv<int>(DAMAGE_MAX, 100);
		}
		
		set 
		{
			SetKv(DAMAGE_MAX , value);
		}
	}
    public const string RELOAD_MAX = "reload_max";
	public int reload_max
	{
		get 
		{
			return GetKv<int>(RELOAD_MAX, 100);
		}
		
		set 
		{
			SetKv(RELOAD_MAX , value);
		}
	}
    public const string ZOOM_MAX = "zoom_max";
	public int zoom_max
	{
		get 
		{
			return GetKv<int>(ZOOM_MAX, 100);
		}
		
		set 
		{
			SetKv(ZOOM_MAX , value);
		}
	}
    public const string STABILITY_MAX = "stability_max";
	public int stability_max
	{
		get 
		{
			return GetKv<int>(STABILITY_MAX, 100);
		}
		
		set 
		{
			SetKv(STABILITY_MAX , value);
		}
	}
    public const string CART_MAX = "cart_max";
	public int cart_max
	{
		get 
		{
			return GetKv<int>(CART_MAX, 50);
		}
		
		set 
		{
			SetKv(CART_MAX , value);
		}
	}
    /// <summary>
    /// Persistent statistics share one pattern: GetKvPref&lt;int&gt; with a default used only for a
    /// missing key, and SetKvPref, so every write fires the key's listeners.
    /// </summary>
    public const string ST_MISSION_COMPLETE = "st_mission_complete";
	public int st_mission_complete
	{
		get 
		{
            return GetKvPref<int>(ST_MISSION_COMPLETE, 0);
		}
		
		set 
		{
			SetKvPref(ST_MISSION_COMPLETE , value);
		}
	}
    public const string ST_ENEMY_KILLED_TOTAL = "st_enemy_killed_total";
	public int st_enemy_killed_total
	{
		get 
		{
            return GetKvPref<int>(ST_ENEMY_KILLED_TOTAL, 0);
		}
		
		set 
		{
			SetKvPref(ST_ENEMY_KILLED_TOTAL , value);
		}
	}
    public const string ST_POWERUP_USED = "st_powerup_used";
	public int st_powerup_used
	{
		get 
		{
            return GetKvPref<int>(ST_POWERUP_USED, 0);
		}
		
		set 
		{
			SetKvPref(ST_POWERUP_USED , value);
		}
	}
    public const string ST_WEAPON_UPGRADE = "st_weapon_upgrade";
	public int st_weapon_upgrade
	{
		get 
		{
            return GetKvPref<int>(ST_WEAPON_UPGRADE, 0);
		}
		
		set 
		{
			SetKvPref(ST_WEAPON_UPGRADE , value);
		}
	}
    public const string ST_TIME_PLAYED = "st_time_played";
	public int st_time_played
	{
		get 
		{
            return GetKvPref<int>(ST_TIME_PLAYED, 0);
		}
		
		set 
		{
			SetKvPref(ST_TIME_PLAYED , value);
		}
	}
    public const string ST_HEADSHOT_TOTAL = "st_headshot_total";
	public int st_headshot_total
	{
		get 
		{
            return GetKvPref<int>(ST_HEADSHOT_TOTAL, 0);
		}
		
		set 
		{
			SetKvPref(ST_HEADSHOT_TOTAL , value);
		}
	}
    /// <summary>
    /// The setter calls SetKvPref&lt;int&gt;, which invokes OnVipPoint once Prepare has registered
    /// it, even when the new value equals the old one.
    /// </summary>
    public const string ST_VIPPOINT = "st_vippoint";
	public int st_vippoint
	{
		get 
		{
            return GetKvPref<int>(ST_VIPPOINT, 0);
		}
		
		set 
		{
			SetKvPref(ST_VIPPOINT , value);
		}
	}
    public const string ST_GAME_DAY = "st_game_day";
	public int st_game_day
	{
		get 
		{
            return GetKvPref<int>(ST_GAME_DAY, 0);
		}
		
		set 
		{
			SetKvPref(ST_GAME_DAY , value);
		}
	}
    public const string ST_COMPLETE_TUTORIAL = "st_complete_tutorial";
	public int st_complete_tutorial
	{
		get 
		{
            return GetKvPref<int>(ST_COMPLETE_TUTORIAL, 0);
		}
		
		set 
		{
			SetKvPref(ST_COMPLETE_TUTORIAL , value);
		}
	}
    public const string ST_CURRENT_LEVEL = "st_current_level";
	public int st_current_level
	{
		get 
		{
            return GetKvPref<int>(ST_CURRENT_LEVEL, 0);
		}
		
		set 
		{
			SetKvPref(ST_CURRENT_LEVEL , value);
		}
	}
    /// <summary>
    /// Default 1 rather than 0, identical to the constructor's seed.
    /// </summary>
    public const string ST_SNIPER_OWNED = "st_sniper_owned";
	public int st_sniper_owned
	{
		get 
		{
            return GetKvPref<int>(ST_SNIPER_OWNED, 1);
		}
		
		set 
		{
			SetKvPref(ST_SNIPER_OWNED , value);
		}
	}
    public const string ST_POWERUP_PURCHASE = "st_powerup_purchase";
	public int st_powerup_purchase
	{
		get 
		{
            return GetKvPref<int>(ST_POWERUP_PURCHASE, 0);
		}
		
		set 
		{
			SetKvPref(ST_POWERUP_PURCHASE , value);
		}
	}
    /// <summary>
    /// The getter literal repeats the constructor's literal; the two must stay in step.
    /// </summary>
    public const string MISSIONREPORT_L = "missionreport_l";
    public string missionreport_l
    {
        get
        {
            return GetKvPref(MISSIONREPORT_L, "Total Killed:{0}\nHeadshot Killed:{1}\nExplode Killed:{2}\nSniper Killed:{3}\nAssault Killed:{4}\n");
        }

        set
        {
            SetKvPref(MISSIONREPORT_L, value);
        }
    }
    public const string MISSIONREPORT_R = "missionreport_r";
    public string missionreport_r
    {
        get
        {
            return GetKvPref(MISSIONREPORT_R, "Total Time:{0}\nMission Completed:{1}\nBucks Earned:{2}\nWeapons Owned:{3}\nPowerups Used:{4}\n");
        }

        set
        {
            SetKvPref(MISSIONREPORT_R, value);
        }
    }
    /// <summary>
    /// An in-memory text, unlike the persisted report templates above.
    /// </summary>
    public const string TXT_RATE_CONTENT = "txt_rate_content";
    public string txt_rate_content
    {
        get
        {
            return GetKv(TXT_RATE_CONTENT, "Love the game?\nGive it [ff0000]5 STARS[-] on Google Play.");
        }

        set
        {
            SetKv(TXT_RATE_CONTENT, value);
        }
    }
    public const string TXT_RECOMMEND_WEAPON_TITLE = "txt_recommend_weapon_title";
    public string txt_recommend_weapon_title
    {
        get
        {
            return GetKv(TXT_RECOMMEND_WEAPON_TITLE, @"WEAPON SALE");
        }

        set
        {
            SetKv(TXT_RECOMMEND_WEAPON_TITLE, value);
        }
    }
    public const string TXT_RECOMMEND_WEAPON_CONTENT = "txt_recommend_weapon_content";
    public string txt_recommend_weapon_content
    {
        get
        {
            return GetKv(TXT_RECOMMEND_WEAPON_CONTENT, @"[ff0000]{0}[-] is on an [ff0000]EXCLUSIVE OFFER[-] for you now.");
        }

        set
        {
            SetKv(TXT_RECOMMEND_WEAPON_CONTENT, value);
        }
    }
    public const string ST_EXPLODE_KILLED = "st_explode_killed";
	public int st_explode_killed
	{
		get 
		{
            return GetKvPref<int>(ST_EXPLODE_KILLED, 0);
		}
		
		set 
		{
			SetKvPref(ST_EXPLODE_KILLED , value);
		}
	}
    public const string ST_SNIPER_KILLED = "st_sniper_killed";
	public int st_sniper_killed
	{
		get 
		{
            return GetKvPref<int>(ST_SNIPER_KILLED, 0);
		}
		
		set 
		{
			SetKvPref(ST_SNIPER_KILLED , value);
		}
	}
    public const string ST_ASSAULT_KILLED = "st_assault_killed";
	public int st_assault_killed
	{
		get 
		{
            return GetKvPref<int>(ST_ASSAULT_KILLED, 0);
		}
		
		set 
		{
			SetKvPref(ST_ASSAULT_KILLED , value);
		}
	}
    public const string ST_PISTOL_KILLED = "st_pistol_killed";
	public int st_pistol_killed
	{
		get 
		{
            return GetKvPref<int>(ST_PISTOL_KILLED, 0);
		}
		
		set 
		{
			SetKvPref(ST_PISTOL_KILLED , value);
		}
	}
    public const string ST_QUICK_KILLED = "st_quick_killed";
	public int st_quick_killed
	{
		get 
		{
            return GetKvPref<int>(ST_QUICK_KILLED, 0);
		}
		
		set 
		{
			SetKvPref(ST_QUICK_KILLED , value);
		}
	}
    public const string ST_TOTAL_TIME = "st_total_time";
	public int st_total_time
	{
		get 
		{
            return GetKvPref<int>(ST_TOTAL_TIME, 0);
		}
		
		set 
		{
			SetKvPref(ST_TOTAL_TIME , value);
		}
	}
    public const string ST_BUCKS_EARNED = "st_bucks_earned";
	public int st_bucks_earned
	{
		get 
		{
            return GetKvPref<int>(ST_BUCKS_EARNED, 0);
		}
		
		set 
		{
			SetKvPref(ST_BUCKS_EARNED , value);
		}
	}
    /// <summary>
    /// Default 3, identical to the constructor's seed.
    /// </summary>
    public const string ST_WEAPON_OWNED = "st_weapon_owned";
	public int st_weapon_owned
	{
		get 
		{
            return GetKvPref<int>(ST_WEAPON_OWNED, 3);
		}
		
		set 
		{
			SetKvPref(ST_WEAPON_OWNED , value);
		}
	}
    public const string ST_POWERUPS_USED = "st_powerups_used";
	public int st_powerups_used
	{
		get 
		{
            return GetKvPref<int>(ST_POWERUPS_USED, 0);
		}
		
		set 
		{
			SetKvPref(ST_POWERUPS_USED , value);
		}
	}
    public const string ST_GOLD_SPENT = "st_gold_spent";
	public int st_gold_spent
	{
		get 
		{
            return GetKvPref<int>(ST_GOLD_SPENT, 0);
		}
		
		set 
		{
			SetKvPref(ST_GOLD_SPENT , value);
		}
	}
    public const string ST_HIGHEST_RATING = "st_highest_rating";
	public int st_highest_rating
	{
		get 
		{
            return GetKvPref<int>(ST_HIGHEST_RATING, 0);
		}
		
		set 
		{
			SetKvPref(ST_HIGHEST_RATING , value);
		}
	}
    public const string TXT_NOTIFICATION_DAILY_TITLE = "txt_notification_daily_title";
    public string txt_notification_daily_title
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_DAILY_TITLE, @"Daily Gift");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_DAILY_TITLE, value);
        }
    }
    public const string TXT_NOTIFICATION_DAILY_CONTENT = "txt_notification_daily_content";
    public string txt_notification_daily_content
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_DAILY_CONTENT, @"Agent, a daily gift and new missions are waiting.");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_DAILY_CONTENT, value);
        }
    }
    public const string TXT_NOTIFICATION_ENERGY_TITLE = "txt_notification_energy_title";
    public string txt_notification_energy_title
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_ENERGY_TITLE, @"Energy Refilled");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_ENERGY_TITLE, value);
        }
    }
    public const string TXT_NOTIFICATION_ENERGY_CONTENT = "txt_notification_energy_content";
    public string txt_notification_energy_content
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_ENERGY_CONTENT, @"Your energy has been fefilled, Agent.");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_ENERGY_CONTENT, value);
        }
    }
    public const string TXT_NOTIFICATION_RECALL_TITLE = "txt_notification_recall_title";
    public string txt_notification_recall_title
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_RECALL_TITLE, @"Soldier Never Stop");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_RECALL_TITLE, value);
        }
    }
    public const string TXT_NOTIFICATION_RECALL_CONTENT = "txt_notification_recall_content";
    public string txt_notification_recall_content
    {
        get
        {
            return GetKv(TXT_NOTIFICATION_RECALL_CONTENT, @"Come back and be ready for the new challenge.");
        }

        set
        {
            SetKv(TXT_NOTIFICATION_RECALL_CONTENT, value);
        }
    }

    /// <summary>
    /// Upper-case key names with no wrapping property in this class. TMP_TAG is cleared to an empty
    /// string by OgReset, and RATE is the flag Prepare reads into SHOW_ADS.
    /// </summary>
    public const string TMP_TAG = "TMP_TAG";
    public const string PLAYER_EQUIPED_SNIPER = "PLAYER_EQUIPED_SNIPER";
    public const string PLAYER_EQUIPED_ASSUALT = "PLAYER_EQUIPED_ASSUALT";
    public const string PLAYER_EQUIPED_PISTOL = "PLAYER_EQUIPED_PISTOL";
    public const string VIP_REWARDED = "VIP_REWARDED";

    public const string RATE = "RATE";
    public const string DAILY_MISSION = "DAILY_MISSION";
    public const string DAILY_CHALLENGES = "DAILY_CHALLENGES";
    public const string DAILY_WEAPON = "DAILY_WEAPON";
    public const string TMP_MISSION = "TMP_MISSION";
    public const string TMP_DAILY_WEAPON = "TMP_DAILY_WEAPON";
    public const string TMP_OPEN = "TMP_OPEN";
    public const string TMP_MOREGAMES = "TMP_MOREGAMES";

    
    /// <summary>
    /// RegisterKvListener ignores a delegate already in the list, so calling Prepare twice does not
    /// make OnVipPoint run twice per write. OgReset then clears the round state, and SHOW_ADS takes
    /// the persisted RATE flag, which is false when never written.
    /// </summary>
    public void Prepare()
    {
        RegisterKvListener<int>(ST_VIPPOINT, OnVipPoint);

        OgReset();

        SHOW_ADS = GameContext.Instance.GetKvPref<bool>(RATE, false);

    }

    /// <summary>
    /// Clears per-round state: the in-memory TMP_TAG string, the ten group counters and the og
    /// counters. og_time_used becomes -1 here, not 0 as in the constructor, and og_time_left keeps
    /// its value. Each assignment goes through SetKv, so listeners on these keys fire once per
    /// field.
    /// </summary>
    public void OgReset()
    {
        SetKv(TMP_TAG , string.Empty);
        group_1_killed = 0;
        group_2_killed = 0;
        group_3_killed = 0;
        group_4_killed = 0;
        group_5_killed = 0;
        group_6_killed = 0;
        group_7_killed = 0;
        group_8_killed = 0;
        group_9_killed = 0;
        group_10_killed = 0;
        og_time_used = -1;
        og_headshot_count = 0;
        og_kill_count = 0;
        og_kill_target_count = 0;
    }

    /// <summary>
    /// Runs on every int write to ST_VIPPOINT, but ignores the old and new values it receives and
    /// reads the VIP level back from GameData. An index above 0 turns on ad-free mode and hides the
    /// feature view. An index of 0 changes nothing, so ad-free mode is never switched off by this
    /// method.
    /// </summary>
    void OnVipPoint(string key, int oldValue, int newValue, object[] messages)
    {
        DoodleLegion.Instance.EventPost(GameData.Instance.GetCurrentVipInfo());
        FlurryLogger.Instance.VIP(GameData.Instance.GetCurrentVipInfoIndex());

        if (GameData.Instance.GetCurrentVipInfoIndex() > 0)
        {
            DoodlePlatform.SetAdFree(true);
            DoodlePlatform.HideFeatureview();
        }
    }

	
	/// <summary>
	/// Callbacks for Ask, keyed by any object; values are stored untyped and cast back to the
	/// requested Func type on lookup.
	/// </summary>
	protected Hashtable anwserFuncs = new Hashtable();
	/// <summary>
	/// Maps a Type to the Dictionary&lt;string, T&gt; holding every in-memory value of that type,
	/// so one key can exist separately in, say, the int and the string dictionaries.
	/// </summary>
	protected Hashtable kvDictTable = new Hashtable();
	/// <summary>
	/// Keyed by the key string only, so a key holds the typed listener list of a single T at a
	/// time.
	/// </summary>
	protected Hashtable kvListeners = new Hashtable();
    /// <summary>
    /// Object listeners receive old and new values boxed and are called for writes of any T; key
    /// listeners receive only the key and messages.
    /// </summary>
    protected Dictionary<string, List<Action<string, object, object, object[]>>> objListeners = new Dictionary<string, List<Action<string, object, object, object[]>>>();
    protected Dictionary<string, List<Action<string, object[]>>> keyListeners = new Dictionary<string, List<Action<string, object[]>>>();
	/// <summary>
	/// Per-key caches for GetMethodName and GetMethodInfo; entries are never removed, so a key's
	/// first resolved type sticks.
	/// </summary>
	protected Dictionary<string, string> methodNameDict = new Dictionary<string, string>();
	protected Dictionary<string, MethodInfo> methodInfoDict = new Dictionary<string, MethodInfo>();

	/// <summary>
	/// Per-key reader and writer delegates cached by GetValue and SetValue, also never invalidated.
	/// </summary>
	protected Dictionary<string, Func<string, IComparable>> getMethodDict = new Dictionary<string, Func<string, IComparable>>();
	protected Dictionary<string, Action<string, IComparable>> setMethodDict = new Dictionary<string, Action<string, IComparable>>();
	
	/// <summary>
	/// Creates and registers an empty dictionary the first time a type is asked for, so any lookup,
	/// even a read, leaves a dictionary for T behind.
	/// </summary>
	public Dictionary<string, T> GetDict<T>()
	{
		Dictionary<string, T> dict = null;
        if (kvDictTable.ContainsKey(typeof(T)))
		{
            dict = kvDictTable[typeof(T)] as Dictionary<string, T>;
		}
		else
		{
			dict = new Dictionary<string, T>();
            kvDictTable.Add(typeof(T), dict);
		}
		return dict;
	}
	
	/// <summary>
	/// t only lets the compiler infer T; its value is not read.
	/// </summary>
	public Dictionary<string, T> GetDict<T>(T t)
	{
		return GetDict<T>();
	}

    /// <summary>
    /// Unlike GetDict&lt;T&gt;, returns null instead of creating a dictionary when nothing of that
    /// type has been stored or read yet.
    /// </summary>
    public IDictionary GetDict(Type type)
    {
        if (kvDictTable.ContainsKey(type))
        {
            return kvDictTable[type] as IDictionary;
        }
        else
        {
            return null;
        }
    }
	
	/// <summary>
	/// Looks only in the in-memory dictionary for T; keys that exist only in PlayerPrefs return
	/// false.
	/// </summary>
	public bool ContainsKey<T>(string key)
	{
		Dictionary<string, T> dict = this.GetDict<T>();
		return dict.ContainsKey(key);
	}
	
	/// <summary>
	/// Resolves in a fixed order: a public property named key, then the cache, then the in-memory
	/// int, float, bool and string dictionaries, then PlayerPrefs probes, with
	/// GetKvPref&lt;bool&gt; as the fallback. A property match is returned without being cached.
	/// The GetKv and GetKvPref results take the key as their one string argument when invoked.
	/// </summary>
	public MethodInfo GetMethodInfo(string key)
	{
		MethodInfo mi = null;

        System.Reflection.PropertyInfo pInfo = null;
        Type type = this.GetType();			
        // GetProperty matches public property names case-sensitively; keys like "st_vippoint"
        // resolve here because their constants equal the property names.
        pInfo = type.GetProperty(key);

        if (pInfo != null)
        {
            mi = pInfo.GetGetMethod();
            return mi;
        }
		
		if(methodInfoDict.TryGetValue(key, out mi))
		{
			return mi;
		}
		
		if(this.ContainsKey<int>(key))
		{
			// base.GetType() still returns the runtime type of this instance. Asking for a single
			// string parameter selects GetKv<T>(string) over GetKv<T>(string, T), and
			// MakeGenericMethod closes it over int.
			MethodInfo mList = base.GetType().GetMethod("GetKv", new Type[]{typeof(string)});
			mi = mList.MakeGenericMethod(typeof(int));
			methodInfoDict[key] = mi;
			return mi;
		}
		if(this.ContainsKey<float>(key))
		{
			MethodInfo mList = base.GetType().GetMethod("GetKv", new Type[]{typeof(string)});
			mi = mList.MakeGenericMethod(typeof(float));
			methodInfoDict[key] = mi;
			return mi;
		}
		if(this.ContainsKey<bool>(key))
		{
			MethodInfo mList = base.GetType().GetMethod("GetKv", new Type[]{typeof(string)});
			mi = mList.MakeGenericMethod(typeof(bool));
			methodInfoDict[key] = mi;
			return mi;
		}
		if(this.ContainsKey<string>(key))
		{
			MethodInfo mList = base.GetType().GetMethod("GetKv", new Type[]{typeof(string)});
			mi = mList.MakeGenericMethod(typeof(string));
			methodInfoDict[key] = mi;
			return mi;
		}

		// PlayerPrefs probe: a missing key returns the sentinel, so any other value means an int
		// is stored. Bools are persisted as 1 or 0, so a bool pref such as setting_music resolves
		// here as int. A stored int of exactly -1234 falls through to the later probes.
		int intTestKeyDef = -1234;
		int intValue = this.GetKvPref<int>(key, intTestKeyDef);
		if(intValue != intTestKeyDef)
		{
            MethodInfo mList = base.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            mi = mList.MakeGenericMethod(typeof(int));
            methodInfoDict[key] = mi;
			return mi;
		}
		
		// Compared with a 0.1 tolerance rather than equality, so a stored float within 0.1 of the
		// sentinel is treated as absent.
		float floatTestKeyDef = -1234.5677f;
		float floatValue = this.GetKvPref<float>(key, floatTestKeyDef);
		if(Mathf.Abs(floatValue - floatTestKeyDef) > 0.1f)
		{
            MethodInfo mList = base.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            mi = mList.MakeGenericMethod(typeof(float));
            methodInfoDict[key] = mi;
			return mi;
		}
		
		string stringTestKeyDef = "justTestKey";
		string stringValue = this.GetKvPref<string>(key, stringTestKeyDef);
		if(stringValue != stringTestKeyDef)
		{
            MethodInfo mList = base.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            mi = mList.MakeGenericMethod(typeof(string));
            methodInfoDict[key] = mi;
			return mi;
		}

        // Reached when nothing matched, including for a key that exists nowhere. The bool reader
        // is still cached, so a later write of another type under this key does not change the
        // answer.
        MethodInfo mList2 = base.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
        mi = mList2.MakeGenericMethod(typeof(bool));
        methodInfoDict[key] = mi;
        return mi;
	}
	
	/// <summary>
	/// Same probe order as GetMethodInfo but without the property lookup, returning a readable name
	/// such as "GetKvPref&lt;int&gt;" that is cached permanently per key.
	/// </summary>
	public string GetMethodName(string key)
	{
		string methodName = string.Empty;
		if(methodNameDict.TryGetValue(key, out methodName))
		{
			return methodName;
		}
		
		if(this.ContainsKey<int>(key))
		{
			methodName = "GetKv<int>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		if(this.ContainsKey<float>(key))
		{
			methodName = "GetKv<float>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		if(this.ContainsKey<bool>(key))
		{
			methodName = "GetKv<bool>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		if(this.ContainsKey<string>(key))
		{
			methodName = "GetKv<string>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		
		int intTestKeyDef = -1234;
		int intValue = this.GetKvPref<int>(key, intTestKeyDef);
		if(intValue != intTestKeyDef)
		{
			methodName = "GetKvPref<int>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		
		float floatTestKeyDef = -1234.5677f;
		float floatValue = this.GetKvPref<float>(key, floatTestKeyDef);
		if(Mathf.Abs(floatValue - floatTestKeyDef) > 0.1f)
		{
			methodName = "GetKvPref<float>";
			methodNameDict[key] = methodName;
			return methodName;
		}
		
		string stringTestKeyDef = "justTestKey";
		string stringValue = this.GetKvPref<string>(key, stringTestKeyDef);
		if(stringValue != stringTestKeyDef)
		{
			methodName = "GetKvPref<string>";
			methodNameDict[key] = methodName;
			return methodName;
		}

		methodName = "GetKvPref<bool>";
		methodNameDict[key] = methodName;
		return methodName;		
	}
	
	/// <summary>
	/// Returns the value boxed as IComparable after the same probing, and caches a reader delegate
	/// per key. Because bool prefs probe as int, setting_music stored as 1 comes back as the int 1,
	/// not true. For a key found in no store, the bool fallback returns false and that choice stays
	/// cached.
	/// </summary>
	public IComparable GetValue(string key)
	{
		Func<string, IComparable> func = null;
		IComparable value = null;
		
		if(getMethodDict.TryGetValue(key, out func))
		{
			value = func(key);
			return value;
		}
		
		if(this.ContainsKey<int>(key))
		{
			// The lambda reads by key on each call, so the cached delegate returns the current
			// value rather than the one seen at caching time.
			func = (string k)=> { return GetKv<int>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		if(this.ContainsKey<float>(key))
		{
			func = (string k)=> { return GetKv<float>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		if(this.ContainsKey<bool>(key))
		{
			func = (string k)=> { return GetKv<bool>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		if(this.ContainsKey<string>(key))
		{
			func = (string k)=> { return GetKv<string>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		
		int intTestKeyDef = -1234;
		int intValue = this.GetKvPref<int>(key, intTestKeyDef);
		if(intValue != intTestKeyDef)
		{
			func = (string k)=> { return GetKvPref<int>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		
		float floatTestKeyDef = -1234.5677f;
		float floatValue = this.GetKvPref<float>(key, floatTestKeyDef);
		if(Mathf.Abs(floatValue - floatTestKeyDef) > 0.1f)
		{
			func = (string k)=> { return GetKvPref<float>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}
		
		string stringTestKeyDef = "justTestKey";
		string stringValue = this.GetKvPref<string>(key, stringTestKeyDef);
		if(stringValue != stringTestKeyDef)
		{
			func = (string k)=>{ return GetKvPref<string>(k); };
			getMethodDict[key] = func;
			value = func(key);
			return value;
		}

		func = (string k)=> { return GetKvPref<bool>(k); };
		getMethodDict[key] = func;
		value = func(key);
        return value;
	}
	
	
	/// <summary>
	/// Picks the writer from the key's existing store and type, not from the runtime type of value,
	/// and caches it. value must then unbox to exactly that type: (int)v throws for a boxed long or
	/// float. A key found in no store gets the bool pref writer, so its first value must be a bool.
	/// </summary>
	public void SetValue(string key, IComparable value)
	{
		Action<string, IComparable> action = null;

		if(setMethodDict.TryGetValue(key, out action))
		{
			action(key, value);
			return;
		}
		
		if(this.ContainsKey<int>(key))
		{
			action = (string k, IComparable v)=> { this.SetKv<int>(k, (int)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		if(this.ContainsKey<float>(key))
		{
			action = (string k, IComparable v)=> { this.SetKv<float>(k, (float)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		if(this.ContainsKey<bool>(key))
		{
			action = (string k, IComparable v)=> { this.SetKv<bool>(k, (bool)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		if(this.ContainsKey<string>(key))
		{
			action = (string k, IComparable v)=> { this.SetKv<string>(k, (string)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		
		int intTestKeyDef = -1234;
		int intValue = this.GetKvPref<int>(key, intTestKeyDef);
		if(intValue != intTestKeyDef)
		{
			// Convert.ToInt32 accepts any IConvertible, so a bool written to a bool pref, which
			// probes as int, is stored as 1 or 0, and 2.6f would be stored as 3.
			action = (string k, IComparable v)=> { this.SetKvPref<int>(k, Convert.ToInt32(v)); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		
		float floatTestKeyDef = -1234.5677f;
		float floatValue = this.GetKvPref<float>(key, floatTestKeyDef);
		if(Mathf.Abs(floatValue - floatTestKeyDef) > 0.1f)
		{
			action = (string k, IComparable v)=> { this.SetKvPref<float>(k, (float)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}
		
		string stringTestKeyDef = "justTestKey";
		string stringValue = this.GetKvPref<string>(key, stringTestKeyDef);
		if(stringValue != stringTestKeyDef)
		{
			action = (string k, IComparable v)=> { this.SetKvPref<string>(k, (string)v); };
			setMethodDict[key] = action;
			action(key, value);
			return;
		}

		action = (string k, IComparable v)=> { this.SetKvPref<bool>(k, (bool)v); };
		setMethodDict[key] = action;
		action(key, value);
	}
	
	
	/// <summary>
	/// Stores value, then calls the typed listeners, the object listeners and the key listeners in
	/// that order. Each list is walked from last to first, so a listener can unregister itself
	/// mid-loop without skipping the others. oldValue is default(T) for a key that was absent, e.g.
	/// 0 on the first int write. Listeners fire even when value equals oldValue.
	/// </summary>
	public void SetKv<T>(string key, T value, params object[] messages)
	{
		T oldValue = default(T);
		Dictionary<string, T> dict = this.GetDict<T>();
		if(dict.ContainsKey(key))
		{
			oldValue = dict[key];
		}
		dict[key] = value;
		// Only listeners registered with this same T are reached; GetListeners discards a list
		// registered under another T.
		List<Action<string, T, T, object[]>> stListeners = GetListeners<T>(key);
		for (int i = stListeners.Count -1 ; i >= 0; i--)
		{
			stListeners[i](key, oldValue, value, messages);
		}
		
		List<Action<string, object, object, object[]>> stObjListeners = GetObjListeners(key);
		for (int i = stObjListeners.Count -1 ; i >= 0; i--)
		{
			stObjListeners[i](key, oldValue, value, messages);
		}

        List<Action<string, object[]>> stKeyListeners = GetKeyListeners(key);
        for (int i = stKeyListeners.Count - 1; i >= 0; i--)
        {
            // Exceptions from key listeners are caught and discarded so the remaining ones still
            // run; typed and object listeners have no such guard.
            try
            {
                stKeyListeners[i](key, messages);
            }
            catch (Exception)
            {
            }
        }
	}

    /// <summary>
    /// Reads through GetKv&lt;T&gt;, which inserts default(T) if the key is absent, applies
    /// editFunc and writes back so listeners see the change. With og_kill_count at 4,
    /// SetKv&lt;int&gt;(OG_KILL_COUNT, n =&gt; n + 1) stores 5 and reports old 4, new 5.
    /// </summary>
    public void SetKv<T>(string key, Func<T, T> editFunc, params object[] messages)
    {
        T t = this.GetKv<T>(key);
        T newValue = editFunc(t);
        this.SetKv<T>(key, newValue, messages);
    }
	
	public T GetKv<T>(string key)
	{
		return this.GetKv<T>(key, default(T));
	}
	
	/// <summary>
	/// Reading a missing key stores defValue, so ContainsKey&lt;T&gt; becomes true and that value
	/// remains even if a later read passes a different default. This insertion fires no listener.
	/// </summary>
	public T GetKv<T>(string key, T defValue)
	{
		T value = defValue;
		Dictionary<string, T> dict = this.GetDict<T>();
		if(dict.ContainsKey(key))
		{
			value = dict[key];
		}
		else
		{
			dict[key] = value;
		}
		return value;
	}
	
	/// <summary>
	/// Checks only PlayerPrefs; keys held in the in-memory dictionaries are not seen.
	/// </summary>
	public bool ContainsKvPref(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	
	/// <summary>
	/// oldValue comes from GetKvPref&lt;T&gt;(key), so for a missing key it is PlayerPrefs'
	/// default: 0, 0f, an empty string, or false for bool. Only string, int, float and bool reach
	/// PlayerPrefs; for any other T the switch writes nothing, yet listeners still fire.
	/// </summary>
	public void SetKvPref<T>(string key, T value, params object[] messages)
	{
		T oldValue = this.GetKvPref<T>(key);
		switch (Type.GetTypeCode(typeof(T)))
		{
		case TypeCode.String:
			PlayerPrefs.SetString(key, value.ToString());
			break;
		case TypeCode.Int32:
			PlayerPrefs.SetInt(key, (int)Convert.ChangeType(value, typeof(int)));
			break;
		case TypeCode.Single:
			PlayerPrefs.SetFloat(key, (float)Convert.ChangeType(value, typeof(float)));
			break;
		case TypeCode.Boolean:
			// Bools are stored as the int 1 or 0, which is why bool prefs later probe as int in
			// GetValue and SetValue.
			PlayerPrefs.SetInt(key, ((bool)Convert.ChangeType(value, typeof(bool))) ? 1 : 0);
			break;
		}

		List<Action<string, T, T, object[]>> stListeners = GetListeners<T>(key);
		for (int i = stListeners.Count -1 ; i >= 0; i--)
		{
			stListeners[i](key, oldValue, value, messages);
		}
		
		List<Action<string, object, object, object[]>> stObjListeners = GetObjListeners(key);
		for (int i = stObjListeners.Count -1 ; i >= 0; i--)
		{
			stObjListeners[i](key, oldValue, value, messages);
		}

        // Unlike SetKv, there is no try/catch here, so an exception from a key listener propagates
        // to the caller and the listeners at lower indices do not run.
        List<Action<string, object[]>> stKeyListeners = GetKeyListeners(key);
        for (int i = stKeyListeners.Count - 1; i >= 0; i--)
        {
            stKeyListeners[i](key, messages);
        }
	}

    /// <summary>
    /// Same read, edit and write as the SetKv overload but against PlayerPrefs and without
    /// messages; a missing int key starts from 0.
    /// </summary>
    public void SetKvPref<T>(string key, Func<T, T> editFunc)
    {
        T t = this.GetKvPref<T>(key);
        T newValue = editFunc(t);
        this.SetKvPref<T>(key, newValue);
    }
	/// <summary>
	/// Returns PlayerPrefs' own default for a missing key. A bool is true only when the stored int
	/// is exactly 1, and any type outside the four cases returns default(T).
	/// </summary>
	public T GetKvPref<T>(string key)
	{
		T value = default(T);
		switch (Type.GetTypeCode(typeof(T)))
		{
		case TypeCode.String:
			value = (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T));
			break;
		case TypeCode.Int32:
			value = (T)Convert.ChangeType(PlayerPrefs.GetInt(key), typeof(T));
			break;
		case TypeCode.Single:
			value = (T)Convert.ChangeType(PlayerPrefs.GetFloat(key), typeof(T));
			break;
		case TypeCode.Boolean:
			value = (T)Convert.ChangeType(PlayerPrefs.GetInt(key) == 1, typeof(T));
			break;
		}
		return value;
	}
	
	/// <summary>
	/// defValue is converted to its stored form before the read; for bool, true becomes 1. For a
	/// string T it is turned into text with ToString, so a null default cannot be passed.
	/// </summary>
	public T GetKvPref<T>(string key, T defValue)
	{
		T value = default(T);
		switch (Type.GetTypeCode(typeof(T)))
		{
		case TypeCode.String:
			value = (T)Convert.ChangeType(PlayerPrefs.GetString(key, defValue.ToString()), typeof(T));
			break;
		case TypeCode.Int32:
			value = (T)Convert.ChangeType(PlayerPrefs.GetInt(key, (int)Convert.ChangeType(defValue, typeof(int))), typeof(T));
			break;
		case TypeCode.Single:
			value = (T)Convert.ChangeType(PlayerPrefs.GetFloat(key, (float)Convert.ChangeType(defValue, typeof(float))), typeof(T));
			break;
		case TypeCode.Boolean:
			value = (T)Convert.ChangeType(PlayerPrefs.GetInt(key, ((bool)Convert.ChangeType(defValue, typeof(bool))) ? 1 : 0), typeof(T));
			break;
		}
		return value;
	}


	/// <summary>
	/// Delegates compare equal by target and method, so registering the same method on the same
	/// object again is a no-op, even through a fresh method-group conversion.
	/// </summary>
	public void RegisterKvListener<T>(string key, Action<string, T, T, object[]> listener)
	{
		List<Action<string, T, T, object[]>> listeners = GetListeners<T>(key);
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}
	
	/// <summary>
	/// Must use the T given at registration; with another T, GetListeners finds a list of a
	/// different type and replaces it with an empty one.
	/// </summary>
	public void UnregisterKvListener<T>(string key, Action<string, T, T, object[]> listener)
	{
		List<Action<string, T, T, object[]>> listeners = GetListeners<T>(key);
		if (listeners.Contains(listener))
		{
			listeners.Remove(listener);
		}
	}
	
	/// <summary>
	/// Creates the list on first use. If the key already holds a list for another T, the as-cast
	/// yields null and a new empty list replaces it, dropping the listeners that list held.
	/// </summary>
	public List<Action<string, T, T, object[]>> GetListeners<T>(string key)
	{
		List<Action<string, T, T, object[]>> listeners = null;
		if(kvListeners.ContainsKey(key))
		{
			listeners = kvListeners[key] as List<Action<string, T, T, object[]>>;
		}
		else
		{
			listeners = new List<Action<string, T, T, object[]>>();
			kvListeners[key] = listeners;
		}
		
		if(listeners == null)
		{
			listeners = new List<Action<string, T, T, object[]>>();
			kvListeners[key] = listeners;
		}
		
		return listeners;
	}

    /// <summary>
    /// Object listeners run for writes of any T on the key, through both SetKv and SetKvPref, and
    /// receive the values boxed.
    /// </summary>
    public void RegisterObjListener(string key, Action<string, object, object, object[]> listener)
    {
		List<Action<string, object, object, object[]>> listeners = GetObjListeners(key);
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}
	
	public void UnregisterObjListener(string key, Action<string, object, object, object[]> listener)
	{
		List<Action<string, object, object, object[]>> listeners = GetObjListeners(key);
		if (listeners.Contains(listener))
		{
			listeners.Remove(listener);
		}
	}
	
    public List<Action<string, object, object, object[]>> GetObjListeners(string key)
    {
        List<Action<string, object, object, object[]>> listeners = null;
        if (objListeners.ContainsKey(key))
        {
            listeners = objListeners[key];
        }
        else
        {
            listeners = new List<Action<string, object, object, object[]>>();
            objListeners[key] = listeners;
        }

        // Covers only the case where a null list was stored under the key; a list from the
        // dictionary already has the right type.
        if (listeners == null)
        {
            listeners = new List<Action<string, object, object, object[]>>();
            objListeners[key] = listeners;
        }

        return listeners;
    }

    /// <summary>
    /// Key listeners learn only which key changed and the messages, not the old or new value.
    /// </summary>
    public void RegisterKeyListener(string key, Action<string, object[]> listener)
    {
        List<Action<string, object[]>> listeners = GetKeyListeners(key);
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    public void UnregisterKeyListener(string key, Action<string, object[]> listener)
    {
        List<Action<string, object[]>> listeners = GetKeyListeners(key);
        if (listeners.Contains(listener))
        {
            listeners.Remove(listener);
        }
    }

    /// <summary>
    /// Creates and stores an empty list on first lookup, so every key written through SetKv or
    /// SetKvPref leaves an entry here.
    /// </summary>
    public List<Action<string, object[]>> GetKeyListeners(string key)
    {
        List<Action<string, object[]>> listeners = null;
        if (keyListeners.ContainsKey(key))
        {
            listeners = keyListeners[key];
        }
        else
        {
            listeners = new List<Action<string, object[]>>();
            keyListeners[key] = listeners;
        }

        return listeners;
    }


	/// <summary>
	/// The first registration wins: an existing key is left unchanged, so replacing a callback
	/// needs RemoveAnwser first. Keys are compared with Equals, so a boxed int 5 and a boxed long 5
	/// are different keys.
	/// </summary>
	public void AddAnwser<TKey, TInput, TResult>(TKey key, Func<TInput, TResult> anwserFunc)
	{
		if(!anwserFuncs.ContainsKey(key))
		{
			anwserFuncs[key] = anwserFunc;
		}
	}
	
	/// <summary>
	/// Fixes TKey to int. The one-argument and parameterless Func overloads share the same table,
	/// so a key holds only one callback of either shape.
	/// </summary>
	public void AddAnwser<TInput, TResult>(int key, Func<TInput, TResult> anwserFunc)
	{
		this.AddAnwser<int, TInput, TResult>(key, anwserFunc);
	}

	public void AddAnwser<TKey, TResult>(TKey key, Func<TResult> anwserFunc)
	{
		if(!anwserFuncs.ContainsKey(key))
		{
			anwserFuncs[key] = anwserFunc;
		}
	}
	
	public void AddAnwser<TResult>(int key, Func<TResult> anwserFunc)
	{
		this.AddAnwser<int, TResult>(key, anwserFunc);
	}
	
	/// <summary>
	/// Removing a key that is not present does nothing.
	/// </summary>
	public void RemoveAnwser<TKey>(TKey key)
	{
		anwserFuncs.Remove(key);
	}
	
	public void RemoveAnwser(int key)
	{
		this.RemoveAnwser<int>(key);
	}
	
	/// <summary>
	/// A missing key reads as null from the Hashtable and yields default(TResult). A stored
	/// callback is cast with as and invoked without a null check, so it must have been registered
	/// as exactly Func&lt;TInput, TResult&gt; with these type arguments.
	/// </summary>
	public TResult Ask<TKey, TInput, TResult>(TKey key, TInput input)
	{
		TResult ret = default(TResult);
		if(anwserFuncs[key] != null)
		{
			Func<TInput, TResult> func = anwserFuncs[key] as Func<TInput, TResult>;
			ret = func(input);
		}
		
		return ret;
	}
	
	public TResult Ask<TInput, TResult>(int key, TInput input)
	{
		return this.Ask<int, TInput, TResult>(key, input);
	}
	
	/// <summary>
	/// Parameterless counterpart; the stored callback must be a Func&lt;TResult&gt; for the same
	/// TResult, otherwise the as-cast gives null before the call.
	/// </summary>
	public TResult Ask<TKey, TResult>(TKey key)
	{
		TResult ret = default(TResult);
		if(anwserFuncs[key] != null)
		{
			Func<TResult> func = anwserFuncs[key] as Func<TResult>;
			ret = func();
		}
		
		return ret;
	}
	
	public TResult Ask<TResult>(int key)
	{
		return this.Ask<int, TResult>(key);
	}
}
