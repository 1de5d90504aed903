/*
 * Serves as the single access point to the game's SQLite tables: items and currencies, missions
 * and their groups, weapons and part upgrades, VIP tiers, level thresholds, daily challenges and
 * the daily mission, limited-time offers with their rewards, and achievements. Almost every lookup
 * calls SelectAll and scans the rows linearly, filtering or sorting in memory. Changes to
 * player-owned counts go through UpdateItemInfo, which clamps the count, posts an event, persists
 * the row and bumps stats or analytics. Shared state lives in the lazily built static instance,
 * the shared ORM generator, the pending real-money offer key and GameContext key-value preferences
 * that hold equipped weapons, daily picks and challenge ids.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.YxSqlite;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Cs;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Unity;

public class GameData:SqliteOrmModel,IGameData
{
	#region vars

	/// <summary>
	/// Background timer keys. TIMER_LTO_ is a prefix: GetOfferingLtoInfos appends each offer's key
	/// to it to find that offer's timer.
	/// </summary>
	public const string TIMER_ENERGY = "TIMER_ENERGY";
	public const string TIMER_SESSION = "TIMER_SESSION";
	public const string TIMER_LTO_ = "TIMER_LTO_";

	/// <summary>
	/// Price id meaning a real-money offer. BuyLtoInfo routes offers priced this way to the
	/// platform purchase instead of an item balance.
	/// </summary>
	public const string ID_USD = "USD";
	/// <summary>
	/// Item row ids. UpdateItemInfo gives extra stats and logging for the gold and bucks ids, and
	/// the energy id is used by the energy methods.
	/// </summary>
	public const string ID_GOLDS = "item02";
	public const string ID_BUCKS = "item01";
	public const string ID_ENERGY = "item03";

	public const string ID_EXPLODEBULLET = "item04";
	public const string ID_UNLIMITBULLET = "item05";
	public const string ID_EAGLEEYE = "item06";
	public const string ID_EXP = "itemexp";

	public const string ID_UNLOCK_BOP="bop";
	public const string ID_UNLOCK_ASSAULT="assault";
	public const string ID_UNLOCK_PISTOL="pistol";
	public const string ID_UNLOCK_DAILY="daily";

	/// <summary>
	/// Database file name handed to the base class through GetDbName.
	/// </summary>
	public const string DB_NAME = "game.db";
	public const string DIR_CHARACTER = "Character/";

	/// <summary>
	/// Backing field for Instance. Both Clear and CloseConnection reset it to null, so the next
	/// Instance access builds and prepares a fresh object.
	/// </summary>
	private static GameData sInstance;

	/// <summary>
	/// Makes Prepare a one-time step per instance.
	/// </summary>
	private bool isPrepared ;
	
	#endregion

	#region construct

	/// <summary>
	/// Runs Prepare in the constructor, so a new instance has its mission and weapon derived fields
	/// filled before any caller can use it.
	/// </summary>
	public GameData()
	{
		Prepare ();
	}

	/// <summary>
	/// Generator shared by every instance. Either NewGenerator or WorkaroundNewGenerator may create
	/// it first, and the other then reuses it.
	/// </summary>
	private static jalriNor.Datas.Sqlites.Orm.Generator sGenerator;
	private static object sLock=new object();
	public static bool sPrepared=false;
	/// <summary>
	/// Key of the offer whose real-money purchase BuyLtoInfo started most recently. It keeps that
	/// value until the next such purchase overwrites it.
	/// </summary>
	public static string sPurchaseLtoKey=string.Empty;

	#endregion

	#region getters setters

	/// <summary>
	/// Lazily created on first access. After Clear or CloseConnection the next read creates a new
	/// instance, which reruns Prepare and starts with an empty random-character cache.
	/// </summary>
	public static GameData Instance {
		get {
            if (sInstance==null) {
                sInstance=new GameData();
            }
			return sInstance;
		}
	}

	#endregion

	/// <summary>
	/// Fills fields that are not stored columns. Achievement and daily challenge rows get Init.
	/// Each non-daily mission gets its MissionGroup, and the asset names split from that group's
	/// comma-separated download_urls. Each weapon gets asName and partAsNames.
	/// </summary>
	public void Prepare(){
		if (!isPrepared) {
            isPrepared=true;
            var achievementInfos=SelectAll<AchievementInfo>();
            for (int i = 0; i < achievementInfos.Count; i++) {
                achievementInfos[i].Init();
            }

            var dailyChallengeInfos=SelectAll<DailyChallengeInfo>();
            for (int i = 0; i < dailyChallengeInfos.Count; i++) {
                dailyChallengeInfos[i].Init();
            }

            var missionInfos=GetMissionInfos();
            for (int i = 0; i < missionInfos.Count; i++) {
                var missionInfo=missionInfos[i];
                if (missionInfo.mission_group!=MissionInfo.GROUP_DAILY) {
                    // mission_group is 1-based while GetMissionGroup indexes the list from 0, so
                    // group 3 maps to the third MissionGroup row. Index mission_group-1 must exist
                    // in that list.
                    missionInfo.missionGroup=GetMissionGroup(missionInfo.mission_group-1);
                    if (missionInfo.missionGroup!=null&&!string.IsNullOrEmpty(missionInfo.missionGroup.download_urls)) {
                        missionInfo.asNames=missionInfo.missionGroup.download_urls.Split(',');
                    }
                }
            }

            var weaponInfos=GetWeaponInfos();
            for (int i = 0; i < weaponInfos.Count; i++) {
                var weaponInfo=weaponInfos[i];
                // For example, model_id "w1" gives asName "w1_asl". download_url is split on
                // commas into the per-part names.
                weaponInfo.asName=weaponInfo.model_id+"_asl";
                weaponInfo.partAsNames=weaponInfo.download_url.Split(',');
            }

		}
	}

	/// <summary>
	/// Closes the current instance's connection, if there is one, and drops it. A later Instance
	/// access reopens through a new object.
	/// </summary>
	public static void Clear(){
        if (sInstance!=null) {
            sInstance.CloseConnection();
        }
		sInstance=null;
	}

    /// <summary>
    /// Also nulls the static instance, so Instance never hands back an object whose connection has
    /// been closed.
    /// </summary>
    public override void CloseConnection() {
        base.CloseConnection();
        sInstance=null;
    }

	/// <summary>
	/// Static path that builds the shared generator without an instance. It calls
	/// GetConnectionString with an empty name and discards the result, then creates the generator
	/// and runs GetGenerateInfos. This happens only on the first call. Later calls, and
	/// NewGenerator, return the same object.
	/// </summary>
	public static Generator WorkaroundNewGenerator(){
		if (sGenerator == null) {
			YxSqliteHelper.GetConnectionString(string.Empty);
			sGenerator = new SniperGenerator ();
			sGenerator.GetGenerateInfos();
		}
		
		return sGenerator;
	}
	
	/// <summary>
	/// Base-class hook. It reuses the shared generator, or creates one here without calling
	/// GetGenerateInfos.
	/// </summary>
	protected override Generator NewGenerator ()
	{
		if (sGenerator == null) {
			sGenerator = new SniperGenerator ();
		}
		return sGenerator;
	}
	
	protected override string GetDbName ()
	{
		return DB_NAME;
	}

	/// <summary>
	/// Exact, case-sensitive ID match. It returns null when no row matches, and several callers
	/// dereference the result directly.
	/// </summary>
	public ItemInfo GetItemInfo(string id){
		List<ItemInfo> itemInfos = SelectAll<ItemInfo>();
		for (int i = 0; i < itemInfos.Count; i++) {
			ItemInfo itemInfo = itemInfos[i];
			if (itemInfo.ID.Equals(id)) {
				return itemInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds count to the item (negative values spend). With limit set, the result is clamped to [0,
	/// count_limit]: 8 + 5 with a limit of 10 gives 10, and 2 - 5 gives 0. With limit false the
	/// count can exceed the limit or go negative. The event is posted before Update persists the
	/// row. Ids other than gold and bucks get no logging, and a missing id does nothing.
	/// </summary>
	public void UpdateItemInfo(string id,int count,bool limit=true){
		ItemInfo itemInfo = GetItemInfo (id);
		if(itemInfo!=null){
			itemInfo.count += count;
			if (limit) {
				itemInfo.count = Mathf.Max (0, Mathf.Min (itemInfo.count, itemInfo.count_limit));
			}

			Singleton<DoodleLegion>.Instance.EventPost(itemInfo);
	
			Update (itemInfo);

            // Any item id containing "Weapon" is also looked up in the weapon table under the same
            // id. A sniper adds to st_sniper_owned on every call, whatever the sign of count.
            if (itemInfo.ID.Contains("Weapon")) {
                var weaponInfo=GetWeaponInfo(id);
                var weaponType=weaponInfo.type;
                switch (weaponType) {
                case XGWeapon.WEAPON_TYPE_SNIPER:
                    {
                        Singleton<GameContext>.Instance.st_sniper_owned++;
                    }
                    break;
                }
            }

			switch (id) {
			case ID_GOLDS:
                {
                    // Only a strictly positive count counts as income. Zero or negative values
                    // take the spend branch, which bumps st_gold_spent, logs count as text and
                    // plays the collect sound.
                    if (count>0) {
                        Singleton<FlurryLogger>.Instance.Gold_Out(SingletonScript<NGUIManager>.Instance.CurrentStateKey);
                    } else {
                        Singleton<GameContext>.Instance.st_gold_spent++;
                        Singleton<FlurryLogger>.Instance.Gold_Spent(SingletonScript<NGUIManager>.Instance.CurrentStateKey,count+"");
                        SingletonScript<SoundManager>.Instance.PlayEffect("collect_gift");
                    }
                }
				break;
            case ID_BUCKS:
                {
                    // Positive bucks changes bump st_bucks_earned. Spends are only logged, with
                    // the sound played, and no spend stat is counted.
                    if (count>0) {
                        Singleton<GameContext>.Instance.st_bucks_earned++;
                        Singleton<FlurryLogger>.Instance.Cash_Out(SingletonScript<NGUIManager>.Instance.CurrentStateKey);
                    } else {
                        Singleton<FlurryLogger>.Instance.Cash_Spent(SingletonScript<NGUIManager>.Instance.CurrentStateKey,count+"");
                        SingletonScript<SoundManager>.Instance.PlayEffect("collect_gift");
                    }
                }
                break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Always three entries in this fixed order. An entry is null if its item row is missing.
	/// </summary>
	public List<ItemInfo> GetPowerUps(){
        return new List<ItemInfo>()
        {
            GetItemInfo(ID_UNLIMITBULLET),
            GetItemInfo(ID_EXPLODEBULLET),
            GetItemInfo(ID_EAGLEEYE)
        };
	}

	/// <summary>
	/// Spends energy only when the balance covers count, without clamping. If no energy background
	/// timer exists yet, one is started through TimeProvider. The existence check goes through
	/// DoodleLegion's GetBgTimer.
	/// </summary>
	public bool CostEnergy(int count){
		ItemInfo itemEnergy = GetItemInfo (ID_ENERGY);
		if (itemEnergy.count >= count) {
			UpdateItemInfo (ID_ENERGY, -count, false);
			TimeProvider.BgTimer bgTimer=Singleton<DoodleLegion>.Instance.GetBgTimer(TIMER_ENERGY);
			if (bgTimer==null) {
				SingletonScript<TimeProvider>.Instance.AddOrUpdateBgTimer(TIMER_ENERGY,0,10,0, string.Empty);
			}
            
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bucks cost of filling energy: price_count times the missing energy. With price_count 2,
	/// count_limit 10 and count 7, the cost is 2 × 3 = 6.
	/// </summary>
	public int GetEnergyCostCount(){
		ItemInfo itemEnergy = GetItemInfo (ID_ENERGY);
		ItemInfo itemBucks = GetItemInfo (itemEnergy.price);
		int costCount = itemEnergy.price_count * (itemEnergy.count_limit - itemEnergy.count);
		return costCount;
	}

	/// <summary>
	/// Same cost as GetEnergyCostCount, charged in the energy item's price item. Adding a full
	/// count_limit of energy is clamped back to the limit, so 3 + 10 with a limit of 10 leaves
	/// exactly 10.
	/// </summary>
	public bool FillEnergy(){
		ItemInfo itemEnergy = GetItemInfo (ID_ENERGY);
		ItemInfo itemBucks = GetItemInfo (itemEnergy.price);
		int costCount = itemEnergy.price_count * (itemEnergy.count_limit - itemEnergy.count);
		if (itemBucks.count >= costCount) {
			UpdateItemInfo (itemEnergy.price, -costCount);
			UpdateItemInfo(ID_ENERGY,itemEnergy.count_limit);
			return true;
		} 
		return false;
	}

	public bool IsEnergyFull(){
		ItemInfo itemEnergy = GetItemInfo (ID_ENERGY);
		return (itemEnergy.count >= itemEnergy.count_limit);
	}

    /// <summary>
    /// When SysInfoManager.IsSysLevelHigh is false, only the first MissionGroup row is offered.
    /// </summary>
    public List<MissionGroup> GetMissionGroups(){
        var list = SelectAll<MissionGroup>();
        if (SysInfoManager.IsSysLevelHigh) {
           return list;
        }
        return list.Take(1).ToList();
	}	
	
	/// <summary>
	/// Zero-based index into the table order, with no bounds clamp.
	/// </summary>
	public MissionGroup GetMissionGroup(int index){
		List<MissionGroup> missionGroups = SelectAll<MissionGroup>();
		return missionGroups[index];		
	}

	/// <summary>
	/// Returns the mission just before the given one in mission_order order. The first mission maps
	/// to itself through the clamp to 0, and an id that is not found returns the argument.
	/// </summary>
	public MissionInfo GetLastMissionInfo(MissionInfo missionInfo){
		List<MissionInfo> missionInfos = GetMissionInfos();
		MissionInfo nextMissionInfo = missionInfo;
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo tmp = missionInfos[i];
			if(tmp.ID.Equals(missionInfo.ID)){
				int index=Mathf.Max(0,Mathf.Min(i - 1,missionInfos.Count - 1));
				nextMissionInfo = missionInfos[index];
				break;
			}
		}
		return nextMissionInfo;
	}

    /// <summary>
    /// groupIndex is zero-based, so it is offset by one to match mission_group. The result is the
    /// position of the first unfinished mission of that type in the group. It is 0 when all are
    /// done, when the list is empty, and always for the daily type.
    /// </summary>
    public int GetNextMissionInfoIndex(int groupIndex,int type){
        int index = 0;
        var missionInfos = Instance.GetMissionInfos(groupIndex + 1, type);
        for (int i = 0; i < missionInfos.Count; i++) {
            if (!missionInfos[i].is_done) {
                index=Mathf.Max(i,0);
                break;
            }
        }
        if (type == MissionInfo.TYPE_DAILY) {
            index = 0;
        }
        return index;
    }

	/// <summary>
	/// First unfinished non-daily mission across all groups in mission_order. When every one is
	/// done it falls back to the first mission in the list.
	/// </summary>
	public MissionInfo GetNextMissionInfo(){
		List<MissionInfo> missionInfos = GetMissionInfos();
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo tmp = missionInfos[i];
			if(!tmp.is_done && tmp.type != MissionInfo.TYPE_DAILY){
				return tmp;
			}
		}
		return missionInfos[0];
	}
	
	/// <summary>
	/// Daily missions defer to the global next mission. Otherwise an unlock row whose whole
	/// unlock_condition string equals this mission's ID leads, through its mission_type, to a
	/// MissionGroup. If such a group exists, the result is that group's first unfinished mission,
	/// or the argument itself when all of them are done. If no group is found, the result is the
	/// next mission in order, clamped to the last.
	/// </summary>
	public MissionInfo GetNextMissionInfo(MissionInfo missionInfo){
		MissionInfo nextMissionInfo = missionInfo;

		if (missionInfo.type == MissionInfo.TYPE_DAILY) {
			nextMissionInfo=GetNextMissionInfo();
			return nextMissionInfo;
		} 

		List<MissionUnlock> missionUnlocks = SelectAll<MissionUnlock>();	
		List<MissionGroup> missionGroups = SelectAll<MissionGroup>();
		string missionType=string.Empty;
		MissionGroup missionGroup=null;
		// No break in either scan, so when several rows match, the last one wins.
		for (int i = 0; i < missionUnlocks.Count; i++) {
			MissionUnlock missionUnlock = missionUnlocks[i];
			if(missionUnlock.unlock_condition.Equals(missionInfo.ID)){
				missionType = missionUnlock.mission_type;
			}
		}
		for (int i = 0; i < missionGroups.Count; i++) {
			MissionGroup tmpMissionGroup = missionGroups[i];
			if(missionType.Equals(tmpMissionGroup.ID)){
				missionGroup = tmpMissionGroup;
			}
		}

		List<MissionInfo> missionInfos = GetMissionInfos ();

		if (missionGroup != null) {
			for (int i = 0; i < missionInfos.Count; i++) {
				MissionInfo tmpMissionInfo = missionInfos [i];
				if (tmpMissionInfo.mission_group.Equals (missionGroup.mission_group) && !tmpMissionInfo.is_done) {
					nextMissionInfo = tmpMissionInfo;
					return nextMissionInfo;
				}
			}
		} else {
			for (int i = 0; i < missionInfos.Count; i++) {
				MissionInfo tmp = missionInfos[i];
				if(tmp.ID.Equals(missionInfo.ID)){
					int index=Mathf.Max(0,Mathf.Min(i + 1,missionInfos.Count - 1));
					nextMissionInfo = missionInfos[index];
					return nextMissionInfo;
				}
			}
		}

		return nextMissionInfo;
	}

    /// <summary>
    /// Index is clamped into the group's list: with 3 missions, index 5 gives item 2 and -1 gives
    /// item 0. An empty group gives null.
    /// </summary>
    public MissionInfo GetMissionInfo(int group,int index){
        var missionInfos=GetMissionInfos(group);
        if (missionInfos.Count==0) {
           return null;
        }
        return missionInfos[Mathf.Max(0,Mathf.Min(missionInfos.Count-1,index))];
	}

    /// <summary>
    /// Same clamping as the group-only overload. For the daily type the list holds only the daily
    /// mission, so every index returns it.
    /// </summary>
    public MissionInfo GetMissionInfo(int group,int type,int index){
        var missionInfos=GetMissionInfos(group,type);
        if (missionInfos.Count==0) {
            return null;
        }
        return missionInfos[Mathf.Max(0,Mathf.Min(missionInfos.Count-1,index))];
    }

    /// <summary>
    /// Shows the mission in progress, not the finished count. With 2 of 5 done it shows "3/5", and
    /// with all 5 done the minimum keeps it at "5/5". The daily type always shows "1/1".
    /// </summary>
    public string GetMissionInfoProgressStr(int group,int type){
        var missionInfoCount=GetMissionCount(group,type);
        return Mathf.Min(GetFinishMissionCount(group,type)+1,missionInfoCount)+"/"+missionInfoCount;
    }

    /// <summary>
    /// The daily type counts as one mission, matching the single-entry list GetMissionInfos(group,
    /// type) builds for it.
    /// </summary>
    public int GetMissionCount(int group,int type){
        if (type==MissionInfo.TYPE_DAILY) {
            return 1;
        }
        var missionInfos=GetMissionInfos(group,type);
        return missionInfos.Count;
    }

    /// <summary>
    /// For the daily type, progress comes from the current daily mission rather than the group's
    /// rows.
    /// </summary>
    public int GetFinishMissionCount(int group,int type){
        if (type==MissionInfo.TYPE_DAILY) {
            return GetDailyMission().is_done?1:0;
        }
        var missionInfos=GetMissionInfos(group,type);
        int progress=0;
        for (int i = 0; i < missionInfos.Count; i++) {
            if (missionInfos[i].is_done) {
                progress++;
            }
        }
        return progress;
    }

    /// <summary>
    /// Position of the mission within its group and type list. A missing mission also yields 0, the
    /// same as the first entry.
    /// </summary>
    public int GetIndex(MissionInfo missionInfo){
        var missionInfos=GetMissionInfos(missionInfo.mission_group,missionInfo.type);
        for (int i = 0; i < missionInfos.Count; i++) {
            var tmp=missionInfos[i];
            if (tmp.ID==missionInfo.ID) {
                return i;
            }
        }
        return 0;
    }

	/// <summary>
	/// Completed fraction in [0, 1]: 2 of 4 done gives 0.5. An empty list returns 1, so it reads as
	/// complete.
	/// </summary>
	public float GetMissionInfoProgress(int group,int type){
		List<MissionInfo> missionInfos = GetMissionInfos (group, type);
		int progress = 0;
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo missionInfo = missionInfos [i];
			if (missionInfo.is_done) {
				progress += 1;
			}
		}
		return missionInfos.Count==0 ? 1 : progress*1f / missionInfos.Count;
	}

	/// <summary>
	/// Sorts the list SelectAll returned, in place, ascending by mission_order. List.Sort is not
	/// stable, so rows with equal mission_order have no fixed relative order.
	/// </summary>
	public List<MissionInfo> GetMissionInfos(){
        var missionInfos= SelectAll<MissionInfo>();
        missionInfos.Sort((MissionInfo m1,MissionInfo m2)=>{
         return m1.mission_order-m2.mission_order;
        });
        return missionInfos;
	}

    /// <summary>
    /// Index into the full ordered list with no clamp, unlike the grouped overloads.
    /// </summary>
    public MissionInfo GetMissionInfo(int index){
        var missionInfos=GetMissionInfos();
        return missionInfos[index];
    }

	/// <summary>
	/// Keeps the mission_order order of the full list.
	/// </summary>
	public List<MissionInfo> GetMissionInfos(int group){
		List<MissionInfo> missionInfos = GetMissionInfos();
		List<MissionInfo> newMissionInfos = new List<MissionInfo>();
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo missionInfo = missionInfos[i];
			if(missionInfo.mission_group==group){
				newMissionInfos.Add(missionInfo);
			}
		}
        return newMissionInfos;
	}

	/// <summary>
	/// For the daily type the group argument is ignored and the list holds only the current daily
	/// mission. This may pick and store a new one through GetDailyMission.
	/// </summary>
	public List<MissionInfo> GetMissionInfos(int group,int type){
		List<MissionInfo> missionInfos = GetMissionInfos();
		List<MissionInfo> newMissionInfos = new List<MissionInfo>();
        if (type==MissionInfo.TYPE_DAILY) {
            newMissionInfos.Add(GetDailyMission());
        } else {
            for (int i = 0; i < missionInfos.Count; i++) {
                MissionInfo missionInfo = missionInfos[i];
                if(missionInfo.mission_group==group && missionInfo.type == type){
                    newMissionInfos.Add(missionInfo);
                }
            }
        }
        return newMissionInfos;
	}

	/// <summary>
	/// Matches by substring on missionId plus "_": "M1" picks "M1_3" but not "M12_3". Each match is
	/// deep-cloned, so callers can change spawn data without touching the rows SelectAll returned.
	/// </summary>
	public List<SpawnInfo> GetSpawnInfos(string missionId){
		List<SpawnInfo> spawnInfos = SelectAll<SpawnInfo>();
		List<SpawnInfo> newSpawnInfos = new List<SpawnInfo>();
		string missionSceneId = missionId + "_";
		for (int i = 0; i < spawnInfos.Count; i++) {
			SpawnInfo info = spawnInfos[i];
			if(info.ID.Contains(missionSceneId)){
				newSpawnInfos.Add(ClassHelper.DeepClone(info));
			}
		}
		return newSpawnInfos;
	}

	/// <summary>
	/// A wanted target exists only when exactly one spawn has the tag "Target". Zero or several
	/// give null.
	/// </summary>
	public SpawnInfo GetWantedInfo(List<SpawnInfo> spawnInfos){
		int count = 0;
		SpawnInfo wantedInfo = null;
		for (int i = 0; i < spawnInfos.Count; i++) {
			SpawnInfo info = spawnInfos[i];
			if(info.tag.Equals("Target")){
				wantedInfo = info;
				count++;
			}
		}
		if (count != 1) {
			wantedInfo=null;
		}
		return wantedInfo;
	}

	/// <summary>
	/// Remembers the random character picked for each spawn id, so repeated requests for the same
	/// spawn get the same character while this instance lives.
	/// </summary>
	private Dictionary<string,CharacterInfo> cachedRandomCharacterInfo=new Dictionary<string, CharacterInfo>();
	/// <summary>
	/// The id "CharacterInfo_000" requests a random character whose ID contains "_R", cached per
	/// spawnId. The loop ends only once such a row is drawn, so the table must hold at least one.
	/// Any other id is an exact lookup, and null is returned if nothing matches.
	/// </summary>
	public CharacterInfo GetCharacterInfo(string spawnId,string id){
		List<CharacterInfo> characterInfos = SelectAll<CharacterInfo> ();
		if (id.Equals( "CharacterInfo_000")) {
			CharacterInfo info = null;
			if (!cachedRandomCharacterInfo.TryGetValue(spawnId,out info)) {
				while (true) {
					int index = Random.Range (0, characterInfos.Count);
					info = characterInfos [index];
					if (info.ID.Contains ("_R")) {
						cachedRandomCharacterInfo[spawnId]=info;
						return info;
					}
				}
			}
			return info;
		} else {
			for (int i = 0; i < characterInfos.Count; i++) {
				CharacterInfo info = characterInfos [i];
				if (info.ID.Equals (id)) {
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Charges price_count of the price item when the balance covers it, then adds one of the item.
	/// Both changes go through the clamped UpdateItemInfo, so the item count stays within its
	/// count_limit.
	/// </summary>
	public bool BuyItemInfo(string id){
		ItemInfo itemInfo = GetItemInfo (id);
		ItemInfo itemPrice = GetItemInfo (itemInfo.price);
		if (itemPrice.count >= itemInfo.price_count) {
			UpdateItemInfo (itemInfo.price, -itemInfo.price_count);
			UpdateItemInfo (itemInfo.ID, 1);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same flow as BuyItemInfo, using the second price pair price2 and price2_count.
	/// </summary>
	public bool BuyItemInfo2(string id){
		ItemInfo itemInfo = GetItemInfo (id);
		ItemInfo itemPrice2 = GetItemInfo (itemInfo.price2);
		if (itemPrice2.count >= itemInfo.price2_count) {
			UpdateItemInfo (itemInfo.price2, -itemInfo.price2_count);
			UpdateItemInfo (itemInfo.ID, 1);
			return true;
		}
		return false;
	}

    /// <summary>
    /// Makes up to 10 random draws among weapons of this type. Unity's integer Random.Range
    /// excludes its maximum, so the last weapon (highest rating_init) is never drawn here. A draw
    /// is taken if it is not owned and its ID is not found in the fixed exclusion string. Otherwise
    /// the last weapon is returned if unowned, else null.
    /// </summary>
    public WeaponInfo RandomRecommendWeaponInfo(int type){
        var weaponInfos=GetWeaponInfos(type);
        var unEquipedWeaponInfo=weaponInfos[weaponInfos.Count-1];
        int count=0;
        while (count<10) {
            count++;
            var weaponInfo=weaponInfos[UnityEngine.Random.Range(0,weaponInfos.Count - 1)];
            if(!weaponInfo.IsOwned() && !"WeaponInfo_02,WeaponInfo_04,WeaponInfo_06,WeaponInfo_07,WeaponInfo_08,WeaponInfo_09,WeaponInfo_11".Contains(weaponInfo.ID)){
                return weaponInfo;
            }
        }
        if (unEquipedWeaponInfo.IsOwned()) {
            return null;
        }
        return unEquipedWeaponInfo;
    }

    /// <summary>
    /// Ascending by rating_init, so index 0 is the lowest-rated weapon and the last index the
    /// highest.
    /// </summary>
    public List<WeaponInfo> GetWeaponInfos(){
        List<WeaponInfo> weaponInfos = SelectAll<WeaponInfo>();
        weaponInfos.Sort((WeaponInfo w1,WeaponInfo w2)=>{
            return w1.rating_init - w2.rating_init;
        });
        return weaponInfos;
    }

    /// <summary>
    /// Keeps the rating_init order of GetWeaponInfos.
    /// </summary>
    public List<WeaponInfo> GetWeaponInfos(int type){
        List<WeaponInfo> weaponInfos = GetWeaponInfos();
        List<WeaponInfo> newWeaponInfos = new List<WeaponInfo>();
        for (int i = 0; i < weaponInfos.Count; i++) {
            WeaponInfo weaponInfo = weaponInfos[i];
            if(weaponInfo.type.Equals(type)){
                newWeaponInfos.Add(weaponInfo);
            }
        }
        return newWeaponInfos;
	}

	/// <summary>
	/// Reads the equipped id preference for the type and returns the matching weapon. If none of
	/// this type matches, the lowest-rated weapon of the type is stored as equipped and returned.
	/// For a type outside the three cases, nothing is stored and the first weapon is returned.
	/// </summary>
	public WeaponInfo GetEquipedWeaponInfo(int type){
		List<WeaponInfo> weaponInfos = GetWeaponInfos(type);
		string equipedId=string.Empty;
		switch (type) {
		case XGWeapon.WEAPON_TYPE_SNIPER:
			equipedId=Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.PLAYER_EQUIPED_SNIPER);
			break;
		case XGWeapon.WEAPON_TYPE_ASSUALT:
			equipedId=Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.PLAYER_EQUIPED_ASSUALT);
			break;
		case XGWeapon.WEAPON_TYPE_PISTOL:
			equipedId=Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.PLAYER_EQUIPED_PISTOL);
			break;		
		}
		for (int i = 0; i < weaponInfos.Count; i++) {
			WeaponInfo weaponInfo = weaponInfos[i];
			if (weaponInfo.ID.Equals(equipedId)) {
				return weaponInfo;
			}
		}
		switch (type) {
		case XGWeapon.WEAPON_TYPE_SNIPER:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_SNIPER,weaponInfos[0].ID);
			break;
		case XGWeapon.WEAPON_TYPE_ASSUALT:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_ASSUALT,weaponInfos[0].ID);
			break;
		case XGWeapon.WEAPON_TYPE_PISTOL:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_PISTOL,weaponInfos[0].ID);
			break;		
		}

		return weaponInfos[0];
	}

	/// <summary>
	/// Only writes the preference for the weapon's type and does not check ownership. Types outside
	/// the three cases are ignored.
	/// </summary>
	public void SetEquipedWeaponInfo(WeaponInfo weaponInfo){
		switch (weaponInfo.type) {
		case XGWeapon.WEAPON_TYPE_SNIPER:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_SNIPER,weaponInfo.ID);
			break;
		case XGWeapon.WEAPON_TYPE_ASSUALT:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_ASSUALT,weaponInfo.ID);
			break;
		case XGWeapon.WEAPON_TYPE_PISTOL:
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.PLAYER_EQUIPED_PISTOL,weaponInfo.ID);
			break;		
		}		
	}

	/// <summary>
	/// True if any weapon of this type reports IsLto. It scans the unsorted table.
	/// </summary>
	public bool IsSale(int weaponType){
		List<WeaponInfo> weaponInfos = SelectAll<WeaponInfo> ();
		for (int i = 0; i < weaponInfos.Count; i++) {
			WeaponInfo weaponInfo=weaponInfos[i];
			if (weaponInfo.type == weaponType && weaponInfo.IsLto ()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Exact ID match over the rating-sorted list, or null if nothing matches.
	/// </summary>
	public WeaponInfo GetWeaponInfo(string id){
		List<WeaponInfo> weaponInfos = GetWeaponInfos();
		for (int i = 0; i < weaponInfos.Count; i++) {
			WeaponInfo weaponInfo = weaponInfos[i];
			if (weaponInfo.ID.Equals(id)) {
				return weaponInfo;
			}
		}
		return null;
	}

	#region weapon!!!

	public bool WeaponUpgrade(WeaponInfo weaponInfo,string partName){
		// The row for the next level is current level + 1. GetWeaponUpgrade clamps that index to
		// the last row for this part.
		WeaponUpgrade weaponUpgrade = GetWeaponUpgrade (weaponInfo.ID, partName, weaponInfo.GetPartLevel (partName) + 1);
		ItemInfo itemPrice = GetItemInfo (weaponUpgrade.price_type);
		// Charges through UpdateItemInfo in price_type, then advances the part level and persists
		// the weapon. st_weapon_upgrade is bumped only on success.
		if (itemPrice.count >= weaponUpgrade.price) {
			UpdateItemInfo(weaponUpgrade.price_type,-weaponUpgrade.price);
			weaponInfo.GetPartLevelUpgrade(partName);
			Update(weaponInfo);
			Singleton<GameContext>.Instance.st_weapon_upgrade++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rows for one weapon and part, in table order. Position in this list is the level number used
	/// by GetWeaponUpgrade and WeaponInfoCalc.
	/// </summary>
	public List<WeaponUpgrade> GetWeaponUpgrades(string weaponId,string partName){
		List<WeaponUpgrade> weaponUpgrades = new List<WeaponUpgrade> ();
		List<WeaponUpgrade> weaponInfos = SelectAll<WeaponUpgrade> ();
		for (int i = 0; i < weaponInfos.Count; i++) {
			WeaponUpgrade weaponUpgrade=weaponInfos[i];
			if (weaponUpgrade.weapon_id.Equals(weaponId) && weaponUpgrade.type.Equals(partName)) {
				weaponUpgrades.Add(weaponUpgrade);
			}
		}
		return weaponUpgrades;
	}

	/// <summary>
	/// Level is clamped into [0, rows - 1]: with 4 rows, level 6 gives row 3. The part needs at
	/// least one row.
	/// </summary>
	public WeaponUpgrade GetWeaponUpgrade(string weaponId,string partName,int level){
		List<WeaponUpgrade> weaponUpgrades=GetWeaponUpgrades(weaponId,partName);
		return weaponUpgrades[Mathf.Max(0,Mathf.Min(level,weaponUpgrades.Count-1))];
	}

	/// <summary>
	/// 加入各个部件升级后的附加属性
	/// </summary>
	public WeaponInfo WeaponInfoCalc(WeaponInfo weaponInfo){
		// Resets the totals to base stats and zeroes the upgraded sums before adding rows, so
		// calling this again on the same weapon does not add the upgrades twice.
		weaponInfo.damageMax = weaponInfo.damage;
		weaponInfo.reloadMax = weaponInfo.reload;
		weaponInfo.zoomMax = weaponInfo.zoom;
		weaponInfo.stabilityMax = weaponInfo.stability;
		weaponInfo.cartMax = weaponInfo.cart;
		weaponInfo.ratingMax = weaponInfo.rating_init;

		weaponInfo.damageUpgraded=0;
		weaponInfo.reloadUpgraded=0;
		weaponInfo.zoomUpgraded=0;
		weaponInfo.stabilityUpgraded=0;
		weaponInfo.cartUpgraded=0;
		weaponInfo.ratingUpgraded=0;

		// These part names must equal WeaponUpgrade.type values exactly, or the part gets no rows
		// and adds nothing.
		weaponInfo.muzzleUpgrades = GetWeaponUpgrades (weaponInfo.ID, "muzzle");
		weaponInfo.bodyUpgrades = GetWeaponUpgrades (weaponInfo.ID, "body");
		weaponInfo.scopeUpgrades = GetWeaponUpgrades (weaponInfo.ID, "scope");
		weaponInfo.magazineUpgrades = GetWeaponUpgrades (weaponInfo.ID, "magazine");

		WeaponInfoCalc(weaponInfo,weaponInfo.muzzleUpgrades,weaponInfo.partMuzzleLevel);
		WeaponInfoCalc(weaponInfo,weaponInfo.bodyUpgrades,weaponInfo.partBodyLevel);
		WeaponInfoCalc(weaponInfo,weaponInfo.scopeUpgrades,weaponInfo.partScopeLevel);
		WeaponInfoCalc(weaponInfo,weaponInfo.magazineUpgrades,weaponInfo.partMagazineLevel);

		return weaponInfo;
	}

	/// <summary>
	/// The Max fields add every row of the part. The Upgraded fields add rows 0 through level
	/// inclusive, so level 0 already counts the first row. With damages 5, 3 and 2 at level 1,
	/// damageMax grows by 10 and damageUpgraded by 8. An empty list adds nothing.
	/// </summary>
	private void WeaponInfoCalc(WeaponInfo weaponInfo,List<WeaponUpgrade> weaponUpgrades,int level){
		level = Mathf.Max (0, Mathf.Min (weaponUpgrades.Count - 1, level));
		if (weaponUpgrades.Count > 0) {
			for (int j = 0; j < weaponUpgrades.Count; j++) {
				WeaponUpgrade weaponUpgrade=weaponUpgrades[j];
				weaponInfo.damageMax += weaponUpgrade.damage;
				weaponInfo.reloadMax += weaponUpgrade.reload;
				weaponInfo.zoomMax += weaponUpgrade.zoom;
				weaponInfo.stabilityMax += weaponUpgrade.stability;
				weaponInfo.cartMax += weaponUpgrade.cart;
                weaponInfo.ratingMax += weaponUpgrade.rating;
                if (j <= level) {
                    weaponInfo.damageUpgraded += weaponUpgrade.damage;
                    weaponInfo.reloadUpgraded += weaponUpgrade.reload;
                    weaponInfo.zoomUpgraded += weaponUpgrade.zoom;
                    weaponInfo.stabilityUpgraded += weaponUpgrade.stability;
                    weaponInfo.cartUpgraded += weaponUpgrade.cart;
                    weaponInfo.ratingUpgraded += weaponUpgrade.rating;
                }
			}
		}
	}

	#endregion

	#region property!!!

	/// <summary>
	/// Exact ID match, or null if nothing matches.
	/// </summary>
	public PropertyInfo GetPropertyInfo(string id){
		List<PropertyInfo> propertyInfos=SelectAll<PropertyInfo>();
		for (int i = 0; i < propertyInfos.Count; i++) {
			PropertyInfo propertyInfo=propertyInfos[i];
			if (propertyInfo.ID.Equals(id)) {
				return propertyInfo;
			}
		}
		return null;
	}

	#endregion

	#region vip!!!

	/// <summary>
	/// Last character of the current tier's name: "VIP3" gives "3".
	/// </summary>
	public string GetVipName(){
		VipInfo vipInfo = GetCurrentVipInfo ();
		return vipInfo.name.Substring (vipInfo.name.Length - 1);
	}
	
	/// <summary>
	/// Every tier except the first table row.
	/// </summary>
	public List<VipInfo> GetVipInfos(){
		List<VipInfo> vipInfos = SelectAll<VipInfo> ();
		return vipInfos.Skip (1).ToList();
	}
	
	/// <summary>
	/// Scans from the top and returns the highest tier whose vip_point the player has reached,
	/// which assumes rows ascend by vip_point. With thresholds 0, 100 and 300, 150 points gives the
	/// 100 tier. Below every threshold, the first row is returned.
	/// </summary>
	public VipInfo GetCurrentVipInfo() {
		int point = Singleton<GameContext>.Instance.st_vippoint;
		List<VipInfo> vipInfos = SelectAll<VipInfo>();
		for (int i = vipInfos.Count - 1; i>=0; i--) {
			VipInfo vipInfo=vipInfos[i];
			if(point>=vipInfo.vip_point){
				return vipInfo;
			}
		}
		return vipInfos[0];
	}

	/// <summary>
	/// Same scan as GetCurrentVipInfo, returning the row index instead. Below every threshold it
	/// returns 0.
	/// </summary>
	public int GetCurrentVipInfoIndex() {
		int point = Singleton<GameContext>.Instance.st_vippoint;
		List<VipInfo> vipInfos = SelectAll<VipInfo>();
		for (int i = vipInfos.Count - 1; i>=0; i--) {
			VipInfo vipInfo=vipInfos[i];
			if(point>=vipInfo.vip_point){
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// First tier whose threshold is above the player's points: 150 points gives the 300 tier. At
	/// the top tier it returns the last row, so current and next are then the same row.
	/// </summary>
	public VipInfo GetNextVipInfo() {
		int point = Singleton<GameContext>.Instance.st_vippoint;
		List<VipInfo> vipInfos = SelectAll<VipInfo>();
		for (int i = 0; i < vipInfos.Count; i++) {
			VipInfo vipInfo=vipInfos[i];
			if(point < vipInfo.vip_point){
				return vipInfo;
			}
		}
		return vipInfos [vipInfos.Count - 1];
	}

	/// <summary>
	/// Grants the current tier's daily extra item through the clamped UpdateItemInfo.
	/// </summary>
	public void VipReward(){
		VipInfo info = GetCurrentVipInfo ();
		UpdateItemInfo (info.daily_extra_id, info.daily_extra_count);
	}

	#endregion

	#region level!!!

	/// <summary>
	/// Table order is taken as ascending exp thresholds by the level methods below.
	/// </summary>
	public List<Levelup> GetLevelups() {
		return SelectAll<Levelup> ();
	}

	/// <summary>
	/// Threshold of the level before the current one. With thresholds 0, 100 and 250 and 180 exp,
	/// the current index is 1, so 0 is returned. At the first level it returns the first threshold,
	/// and below every threshold it returns 0.
	/// </summary>
	public int GetLastLevelupExp() {
		int exp=GetItemInfo (ID_EXP).count;
		List<Levelup> levelups = GetLevelups ();
		for (int i = levelups.Count - 1; i>=0; i--) {
			Levelup levelup=levelups[i];
			if(exp>=levelup.exp){
				return levelups[Mathf.Max(i-1,0)].exp;
			}
		}
		return 0;
	}

	/// <summary>
	/// Highest level whose exp threshold is reached, found by scanning from the top. Below every
	/// threshold it returns the first row.
	/// </summary>
	public Levelup GetCurrentLevelup() {
		int exp=GetItemInfo (ID_EXP).count;
		List<Levelup> levelups = GetLevelups ();
		for (int i = levelups.Count - 1; i>=0; i--) {
			Levelup levelup=levelups[i];
			if(exp>=levelup.exp){
				return levelup;
			}
		}
		return levelups[0];
	}

	/// <summary>
	/// First threshold above the player's exp. Past the last threshold it returns the first row.
	/// </summary>
	public Levelup GetNextLevelup() {
		int exp=GetItemInfo (ID_EXP).count;
		List<Levelup> levelups = GetLevelups ();
		for (int i = 0; i <levelups.Count; i++) {
			Levelup levelup=levelups[i];
			if(exp < levelup.exp){
				return levelup;
			}
		}
		return levelups [0];
	}

	public float GetLevelupProgress(){
		Levelup levelupCurrent = GetCurrentLevelup ();
		Levelup levelupNext = GetNextLevelup ();
		// Fraction into the current level. With current 100, next 250 and 180 exp, that is 80 /
		// 150 ≈ 0.53. At the top level the next row is the first one, the difference is zero or
		// negative, and the divisor falls back to 1.
		return (GetItemInfo (ID_EXP).count - levelupCurrent.exp) * 1f / Mathf.Max ((levelupNext.exp - levelupCurrent.exp),1) * 1f;
	}

	#endregion

	#region daily reward!!!

	/// <summary>
	/// Zero-based index in table order, with no bounds clamp.
	/// </summary>
	public DailyRewardInfo GetDailyRewardInfo(int index){
		return SelectAll<DailyRewardInfo>() [index];
	}

	#endregion

	#region daily challenge!!!

	/// <summary>
	/// Matches on the lowercase id field, which also serves as the token stored in the daily
	/// challenge preference.
	/// </summary>
	public DailyChallengeInfo GetDailyChallenge(string id) {
		List<DailyChallengeInfo> dailyChallengeInfos = SelectAll<DailyChallengeInfo> ();
		for (int i = 0; i < dailyChallengeInfos.Count; i++) {
			DailyChallengeInfo dailyChallengeInfo=dailyChallengeInfos[i];
			if(dailyChallengeInfo.id.Equals(id)){
				return dailyChallengeInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads the comma-separated ids from the preference. An empty preference splits into one
	/// element, so a single entry triggers a new draw and a re-read. An id without a matching row
	/// adds null to the list.
	/// </summary>
	public List<DailyChallengeInfo> GetDailyChallenges() {
		List<DailyChallengeInfo> dailyChallengeInfos=new List<DailyChallengeInfo> ();
        string[] ids=Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.DAILY_CHALLENGES,string.Empty).Split(',');
        if (ids.Length==1) {
            ResetDailyChallenge();
            ids=Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.DAILY_CHALLENGES,string.Empty).Split(',');
        }

		for (int i = 0; i < ids.Length; i++) {
			dailyChallengeInfos.Add(GetDailyChallenge(ids[i]));
		}

		return dailyChallengeInfos;
	}

	/// <summary>
	/// Draws one challenge from each of groups 1 to 8 and stores their ids comma-joined in draw
	/// order. A group that yields nothing just shortens the list.
	/// </summary>
	public void ResetDailyChallenge(){
		List<DailyChallengeInfo> dailyChallengeInfos=new List<DailyChallengeInfo> ();
		dailyChallengeInfos.AddRange (RandomDailyChallenge (1, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (2, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (3, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (4, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (5, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (6, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (7, 1));
		dailyChallengeInfos.AddRange (RandomDailyChallenge (8, 1));
		string ids = string.Empty;
		for (int i = 0; i < dailyChallengeInfos.Count; i++) {
			ids+=dailyChallengeInfos[i].id;
			if(i<dailyChallengeInfos.Count-1){
				ids+=",";
			}
		}
		Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.DAILY_CHALLENGES,ids);
	}

	/// <summary>
	/// Up to 10 × count draws within the group, skipping duplicates. Each pick is Reset and
	/// persisted before it is returned. Integer Random.Range excludes its maximum, so the group's
	/// last row is never drawn, and a one-row group always draws that row.
	/// </summary>
	public List<DailyChallengeInfo> RandomDailyChallenge(int group,int count) {
		List<DailyChallengeInfo> dailyChallengeInfos = new List<DailyChallengeInfo> ();
		List<DailyChallengeInfo> allDailyChallengeInfos = SelectAll<DailyChallengeInfo>();
		List<DailyChallengeInfo> tmpDailyChallengeInfos = new List<DailyChallengeInfo> ();
		for (int i = 0; i < allDailyChallengeInfos.Count; i++) {
			DailyChallengeInfo dailyChallengeInfo=allDailyChallengeInfos[i];
			if(dailyChallengeInfo.group_id==group){
				tmpDailyChallengeInfos.Add(dailyChallengeInfo);
			}
		}
		int n = 0;
		while (n < 10 * count && dailyChallengeInfos.Count<count) {
			n++;
			DailyChallengeInfo dailyChallengeInfo=tmpDailyChallengeInfos[Random.Range(0,tmpDailyChallengeInfos.Count-1)];
			if(dailyChallengeInfo.group_id==group && !dailyChallengeInfos.Contains(dailyChallengeInfo)){
				 
				dailyChallengeInfo.Reset();
				Update(dailyChallengeInfo);
				dailyChallengeInfos.Add(dailyChallengeInfo);
			}
		}
		return dailyChallengeInfos;
	}

	#endregion

	#region mission 再次解锁!!!

	/// <summary>
	/// Matches the unlock row on mission_type, not on its own id.
	/// </summary>
	public MissionUnlock GetMissionUnlock(string id) {
		List<MissionUnlock> missionUnlocks = SelectAll<MissionUnlock> ();
		for (int i = 0; i < missionUnlocks.Count; i++) {
			MissionUnlock missionUnlock=missionUnlocks[i];
			if(missionUnlock.mission_type.Equals(id)){
				return missionUnlock;
			}
		}
		return null;
	}

	/// <summary>
	/// No unlock row means the type is unlocked. Otherwise any one listed mission being done is
	/// enough: with "M1,M2" and only M2 done, it returns true. Each listed id must name an existing
	/// mission.
	/// </summary>
	public bool IsMissionUnlock(string id){
		MissionUnlock missionUnlock = GetMissionUnlock (id);
		if (missionUnlock != null) {
			bool is_unlock = false;
			string[] unlock_ids=missionUnlock.unlock_condition.Split(',');
			for (int i = 0; i < unlock_ids.Length; i++) {
				is_unlock|=GetMissionInfo(unlock_ids[i]).is_done;
			}
			return is_unlock;
		}
		return true;
	}

	/// <summary>
	/// Exact ID match over the ordered mission list, or null if nothing matches.
	/// </summary>
	public MissionInfo GetMissionInfo(string id){
		List<MissionInfo> missionInfos = GetMissionInfos ();
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo missionInfo=missionInfos[i];
			if(missionInfo.ID.Equals(id)){
				return missionInfo;
			}
		}
		return null;
	}

	#endregion

	#region daily mission

	/// <summary>
	/// False when there is no daily mission or it is not done yet.
	/// </summary>
	public bool IsDailyMissionDone(){
		MissionInfo missionInfo=GetDailyMission();
        if (missionInfo!=null && missionInfo.is_done) {
            return true;
        }
        return false;
	}

	/// <summary>
	/// Picks and stores a daily mission when the preference is empty. If the stored ID no longer
	/// matches a row, it returns the last mission in mission_order without changing the stored ID.
	/// </summary>
	public MissionInfo GetDailyMission() {
		string missionId = Singleton<GameContext>.Instance.GetKvPref<string> (GameContext.DAILY_MISSION,string.Empty);
        if (string.IsNullOrEmpty(missionId)) {
            ResetDailyMission();
            missionId = Singleton<GameContext>.Instance.GetKvPref<string> (GameContext.DAILY_MISSION,string.Empty);
        }
		MissionInfo missionInfo = GetMissionInfo (missionId);
		if(missionInfo!=null){
			return missionInfo;
		}
        var infos=GetMissionInfos();
        return infos[infos.Count-1];
	}

    /// <summary>
    /// Draws a daily mission, which also resets it and may store a recommended weapon, then stores
    /// its ID as the current daily mission.
    /// </summary>
    public void ResetDailyMission(){
        var dailyMissionInfo=RandomDailyMission();
        string missionId=dailyMissionInfo.ID;
        Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.DAILY_MISSION,missionId);
    }

	/// <summary>
	/// Candidates are daily-group missions whose IDs contain none of the four excluded names. Every
	/// candidate passes the group check, so the first draw is taken, its is_done cleared and
	/// persisted. A weapon of the mission's weapon_type is then recommended. When one is found, its
	/// ID and the temporary flag are stored in preferences.
	/// </summary>
	public MissionInfo RandomDailyMission() {
		IList<MissionInfo> missionInfos = GetMissionInfos();
		List<MissionInfo> tmpMissionInfos = new List<MissionInfo> ();
		for (int i = 0; i < missionInfos.Count; i++) {
			MissionInfo tmpMissionInfo=missionInfos[i];
			if(tmpMissionInfo.mission_group==MissionInfo.GROUP_DAILY && !tmpMissionInfo.ID.Contains("MissionInfo_Daily_01") && !tmpMissionInfo.ID.Contains("MissionInfo_Daily_02") && !tmpMissionInfo.ID.Contains("MissionInfo_Daily_03") && !tmpMissionInfo.ID.Contains("MissionInfo_Daily_06"))
				tmpMissionInfos.Add(tmpMissionInfo);
		}
		MissionInfo missionInfo = tmpMissionInfos [0];
		int n = 0;
		while (n < 10 ) {
			n++;
			MissionInfo info = tmpMissionInfos [Random.Range (0, tmpMissionInfos.Count)];
			if(info.mission_group==MissionInfo.GROUP_DAILY)
				{
				
				info.is_done=false;
				Update(info);
				missionInfo = info;
				break;
			}
		}

		WeaponInfo weaponInfo=RandomRecommendWeaponInfo(missionInfo.weapon_type);
		if(weaponInfo!=null){
			Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.DAILY_WEAPON,weaponInfo.ID);
			Singleton<GameContext>.Instance.SetKvPref<bool>(GameContext.TMP_DAILY_WEAPON,true);
		}

		return missionInfo;
	}

	#endregion

	#region lto

	public List<LtoInfo> GetLtoInfos(){
		return SelectAll<LtoInfo> ();
	}

	/// <summary>
	/// Goes through GetOfferingLtoInfos, so checking may also start a random type-2 offer.
	/// </summary>
	public bool IsOffering(int type) {
		List<LtoInfo> ltoInfos = GetOfferingLtoInfos();
		for (int i = 0; i < ltoInfos.Count; i++) {
			if(ltoInfos[i].type.Equals(type)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Attaches each offer's background timer. An offer counts only when flagged as offering and
	/// its timer still exists, and otherwise the flag is cleared on the row object without calling
	/// Update. If no type-2 offer is running, a random non-offering type-2 offer is Init-ed,
	/// started and appended.
	/// </summary>
	public List<LtoInfo> GetOfferingLtoInfos() {
		List<LtoInfo> ltoInfos = GetLtoInfos ();
		List<LtoInfo> offeringLtoInfos=new List<LtoInfo> ();
		bool hasNormalOffer=false;
		for (int i = 0; i < ltoInfos.Count; i++) {
			LtoInfo ltoInfo=ltoInfos[i];
			ltoInfo.bgTimer = SingletonScript<TimeProvider>.Instance.GetBgTimer (TIMER_LTO_+ltoInfo.key);
			if (ltoInfo.is_offering && ltoInfo.bgTimer!=null) {
				offeringLtoInfos.Add(ltoInfo);
				if(ltoInfo.type==2){
					hasNormalOffer=true;
				}
			}else{
				ltoInfo.is_offering=false;
			}
		}
		if (!hasNormalOffer) {
			LtoInfo randomish=RandomLtoInfo(2);
			randomish.Init();
			randomish.Offering(true);
			offeringLtoInfos.Add(randomish);
		}
		return offeringLtoInfos;
	}

	/// <summary>
	/// Returns the weapon named by the trigger of the first running weapon offer, or null if none
	/// is running.
	/// </summary>
	public WeaponInfo GetOfferingWeaponInfo(){
		List<LtoInfo> ltoInfos = GetOfferingLtoInfos ();
		for (int i = 0; i < ltoInfos.Count; i++) {
			LtoInfo ltoInfo = ltoInfos [i];
			if (ltoInfo.type == LtoInfo.TYPE_WEAPON) {
				return GetWeaponInfo(ltoInfo.trigger);
			}
		}
		return null;
	}

	/// <summary>
	/// Keeps table order.
	/// </summary>
	public List<LtoInfo> GetLtoInfos(int type){
		List<LtoInfo> ltoInfos = GetLtoInfos ();
		List<LtoInfo> newLtoInfos = new List<LtoInfo> ();
		for (int i = 0; i < ltoInfos.Count; i++) {
			LtoInfo ltoInfo=ltoInfos[i];
			if(ltoInfo.type.Equals(type)){
				newLtoInfos.Add(ltoInfo);
			}
		}
		return newLtoInfos;
	}
	
	/// <summary>
	/// First offer whose trigger equals the argument, or null.
	/// </summary>
	public LtoInfo GetLtoInfo(string trigger) {
		List<LtoInfo> ltoInfos = GetLtoInfos ();
		for (int i = 0; i < ltoInfos.Count; i++) {
			LtoInfo ltoInfo=ltoInfos[i];
			if(ltoInfo.trigger.Equals(trigger)){
				return ltoInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// First offer whose key equals the argument, or null.
	/// </summary>
	public LtoInfo GetLtoInfoByKey(string key) {
		List<LtoInfo> ltoInfos = GetLtoInfos ();
		for (int i = 0; i < ltoInfos.Count; i++) {
			LtoInfo ltoInfo=ltoInfos[i];
			if(ltoInfo.key.Equals(key)){
				return ltoInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Up to 10 draws over the whole list, returning the first offer not already running. If every
	/// draw hits a running offer, it returns null.
	/// </summary>
	public LtoInfo RandomLtoInfo(int type) {
		List<LtoInfo> ltoInfos = GetLtoInfos (type);
		int n = 0;
		while (n < 10 ) {
			n++;
			LtoInfo ltoInfo=ltoInfos[Random.Range(0,ltoInfos.Count)];
			if (!ltoInfo.is_offering) {
				return ltoInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// If the price id is an item, the offer completes at once when the balance covers price_count,
	/// and false is returned when it does not. For ID_USD the key is stored in sPurchaseLtoKey and
	/// a purchase code is chosen by price_count bracket: below 5, below 10 or below 20. This path
	/// returns true whether or not a bracket applied, and nothing is granted here.
	/// </summary>
	public bool BuyLtoInfo(LtoInfo ltoInfo){
		ItemInfo itemPrice = GetItemInfo (ltoInfo.price);
		if (itemPrice!=null) { //buy by itemInfo
			if (itemPrice.count >= ltoInfo.price_count) {
				UpdateLtoInfo(ltoInfo);
				return true;
			}
		} else if (ltoInfo.price.Equals(ID_USD)) { //buy by usd
            sPurchaseLtoKey=ltoInfo.key;
			if(ltoInfo.price_count<5){
				DoodlePlatform.Purchase(12);
			}else if(ltoInfo.price_count<10){
				DoodlePlatform.Purchase(13);
			}else if(ltoInfo.price_count<20){
				DoodlePlatform.Purchase(14);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Charges the price item through UpdateItemInfo, where the cast to int drops any fraction of
	/// price_count. It then stops the offer, persists it, grants each reward row unclamped, equips
	/// any rewarded weapon and adds the offer's VIP points.
	/// </summary>
	public void UpdateLtoInfo(LtoInfo ltoInfo){
		if(!ltoInfo.type.Equals(ID_USD)){
			UpdateItemInfo(ltoInfo.price,-(int)ltoInfo.price_count);
		}
		ltoInfo.Offering(false);
		Update (ltoInfo);
		List<RewardInfo> rewardInfos = GetRewardInfos (ltoInfo.key);
		for (int j = 0; j < rewardInfos.Count; j++) {
			RewardInfo rewardInfo=rewardInfos[j];
			UpdateItemInfo(rewardInfo.item_id,rewardInfo.item_count,false);
			if(rewardInfo.item_id.Contains("WeaponInfo")){
				SetEquipedWeaponInfo(GetWeaponInfo(rewardInfo.item_id));
			}
		}
		Singleton<GameContext>.Instance.st_vippoint += ltoInfo.vip_point;
	}
	
	public List<RewardInfo> GetRewardInfos() {
		return SelectAll<RewardInfo> ();
	}
	
	/// <summary>
	/// Reward rows for one offer key, in table order.
	/// </summary>
	public List<RewardInfo> GetRewardInfos(string key) {
		List<RewardInfo> rewardInfos = GetRewardInfos ();
		List<RewardInfo> newRewardInfos = new List<RewardInfo> ();
		for (int i = 0; i < rewardInfos.Count; i++) {
			RewardInfo rewardInfo=rewardInfos[i];
			if(rewardInfo.key.Equals(key)){
				newRewardInfos.Add(rewardInfo);
			}
		}
		return newRewardInfos;
	}

	/// <summary>
	/// Builds display-only ItemInfo objects carrying just the icon and count of each reward. When
	/// the offer has no reward rows, a single entry shows the VIP icon with the offer's vip_point.
	/// </summary>
	public List<ItemInfo> GetItemInfos(LtoInfo ltoInfo) {
		List<RewardInfo> rewardInfos = GetRewardInfos (ltoInfo.key);
		List<ItemInfo> itemInfos = new List<ItemInfo> ();
		for (int j = 0; j < rewardInfos.Count; j++) {
			RewardInfo rewardInfo=rewardInfos[j];
			ItemInfo info = new ItemInfo ();
			info.icon=GetItemInfo(rewardInfo.item_id).icon;
			info.count=rewardInfo.item_count;
			itemInfos.Add(info);
		}
		if (rewardInfos.Count == 0) {
			ItemInfo info=new ItemInfo();
			info.icon="UI/all_01.vip_icon";
			info.count=ltoInfo.vip_point;
			itemInfos.Add(info);
		}
		return itemInfos;
	}

	/// <summary>What a package paid in game money gave, to show. A weapon sale has no reward rows, as the weapon shop
	/// grants it itself; bought anywhere else, its weapon is granted and equipped here.</summary>
	public List<ItemInfo> GiveLtoItemInfos(LtoInfo ltoInfo) {
		// For non-weapon offers this only builds the display list, and nothing is granted.
		if (ltoInfo.type != LtoInfo.TYPE_WEAPON) {
			return GetItemInfos(ltoInfo);
		}
		// Grants one of the weapon, clamped to its count_limit, and equips it. The list returned
		// holds the stored item row itself rather than a display copy.
		WeaponInfo weaponInfo = GetWeaponInfo(ltoInfo.trigger);
		UpdateItemInfo(weaponInfo.ID, 1, true);
		SetEquipedWeaponInfo(weaponInfo);
		return new List<ItemInfo> { GetItemInfo(weaponInfo.ID) };
	}
	
	#endregion

	#region Achievement!!!

	/// <summary>
	/// True if any achievement is done but its reward has not been claimed.
	/// </summary>
	public bool IsAvailableAchievement(){
		List<AchievementInfo> achievementInfos=SelectAll<AchievementInfo>();
		for (int i = 0; i < achievementInfos.Count; i++) {
			var achievementInfo=achievementInfos[i];
			if (achievementInfo.IsDone() && !achievementInfo.is_rewarded) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks one row per achievement group, assuming rows of a group are adjacent and ordered. The
	/// group's first row not yet done-and-rewarded is taken. If all of a group's rows are rewarded,
	/// its last row is taken instead, but only once something has already been added. For example,
	/// A1 rewarded, A2 done and unclaimed, then B1 and B2 both rewarded, gives A2 and B2.
	/// </summary>
	public List<AchievementInfo> GetAchievementInfos(){
		List<AchievementInfo> allAchievementInfos=SelectAll<AchievementInfo>();
		List<AchievementInfo> targetAchievementInfos=new List<AchievementInfo>();
		string ids=string.Empty;
		for (int i = 0; i < allAchievementInfos.Count; i++) {
			var ach = allAchievementInfos[i];
			if (!ach.IsDone() || (ach.IsDone()&&!ach.is_rewarded)) {
				// Group ids seen so far are kept in one concatenated string and tested with
				// Contains.
				if (!ids.Contains(ach.group_id)) {
					ids+=ach.group_id;
					targetAchievementInfos.Add(ach);
					continue;
				}

			} 

			// True at the last row of a group's run, either the end of the list or the next row
			// starting a different group.
			if (i == allAchievementInfos.Count - 1
			   || (i < allAchievementInfos.Count - 1 && ach.group_id != allAchievementInfos [i + 1].group_id)) {
				// 全部完成，再次显示最后一个
				if (targetAchievementInfos.Count > 0
					&& targetAchievementInfos [targetAchievementInfos.Count - 1].group_id != ach.group_id 
					&& !ids.Contains (ach.group_id)) {
					ids+=ach.group_id;
					targetAchievementInfos.Add (ach);
				}
			}
		}
		return targetAchievementInfos;
	}

	#endregion

	#region dai chall

	/// <summary>
	/// Reads the challenge list through GetDailyChallenges, which may draw and store a new set
	/// first. True if any listed challenge is done but not yet rewarded.
	/// </summary>
	public bool IsAvailableDailyChallenge(){
		List<DailyChallengeInfo> dailyChallengeInfos=GetDailyChallenges();
		for (int i = 0; i < dailyChallengeInfos.Count; i++) {
			var info=dailyChallengeInfos[i];
			if (info.IsDone() && !info.is_rewarded) {
				return true;
			}
		}
		return false;
	}

	#endregion
}
