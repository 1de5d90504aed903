/*
 * Holds one weapon's table row together with the player's per-part upgrade levels, and derives
 * from them the current stats, the gain from the next part upgrade, bar-fill ratios and display
 * strings. Each current stat is the base value plus a separately filled upgraded bonus, and the
 * next-upgrade lookups index the muzzle, body, scope or magazine upgrade list at the part level
 * plus one, clamped to the list. Download starts the weapon's bundle downloads and records them in
 * the downloaders list; IsDownloading and GetDownloadProgress poll the download manager, and
 * IsAllDownloaderCompleted logs and clears that list once every recorded download has completed.
 * LoadWeapon and LoadWeaponPart choose between resources, downloaded bundles and stock bodies,
 * depending on system level and download state. The Check methods feed the next-upgrade lookups
 * into a fixed part order to name which part to upgrade for a mission's recommended stat.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Legion.Routers.Common;
using jalriNor.Net;
using jalriNor.Unity;

namespace jalriNor.Excel
{
    /// <summary>
    /// Instances are identified by ID: DataId reads and writes it, and Equals compares nothing
    /// else.
    /// </summary>
    [System.Serializable]
    public class WeaponInfo : IDataItem<string>
    {
        /// <summary>
        /// 保存武器模型的目录
        /// </summary>
        public const string DIR_WEAPON = "weapon/";
        /// <summary>
        /// Folder for whole-gun prefabs; LoadWeapon puts it in front of model_id or of a stock body
        /// name when instantiating from resources.
        /// </summary>
        public const string DIR_WEAPON_ALL = "weapon_all/";
        public const string DIR_WEAPON_CAMERA = "weapon_camera/";

        /// <summary>
        /// Values of the type field; LoadWeapon switches on them to pick a stock body, and a type
        /// outside these three leaves the body name empty.
        /// </summary>
        public const int TYPE_SNIPER = 1;
        public const int TYPE_ASSUALT = 2;
        public const int TYPE_PISTOL = 3;

        /// <summary>
        /// Keys accepted by every partName switch; any other string falls through to the default
        /// result, which is 0 for stat gains, levels and level counts and all four parts together
        /// for IsUpperLimit.
        /// </summary>
        public const string PART_MUZZLE = "muzzle";
        public const string PART_BODY = "body";
        public const string PART_SCOPE = "scope";
        public const string PART_MAGAZINE = "magazine";

        /// <summary>
        /// Primary key; Equals, DataId, IsOwned, IsLto and IsEquiped all go through this value.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string ID; // 1
        [Column(Upgrade = true)]
        public string name; // 盘龙 OMS4 狙击枪
        public bool isNewUnlock; // 是否新解锁的武器，新解锁的武器显示 New 标示
        /// <summary>
        /// Matched against TYPE_SNIPER, TYPE_ASSUALT and TYPE_PISTOL when LoadWeapon needs a stock
        /// body for this weapon.
        /// </summary>
        [Column(Upgrade = true)]
        public int type; // 1
        /// <summary>
        /// Base for GetRatingCurrent; the rating progress methods divide by a fixed 1000 instead of
        /// a GameContext maximum.
        /// </summary>
        [Column(Upgrade = true)]
        public int rating_init; // 50
        [Column(Upgrade = true)]
        public int damage; // 30
        [Column(Upgrade = true)]
        public int reload; // 30
        [Column(Upgrade = true)]
        public int zoom; // 30
        [Column(Upgrade = true)]
        public int stability; // 30
        [Column(Upgrade = true)]
        public int cart; // 30
        [Column(Upgrade = true)]
        public float fire_rate; // 1.2
        /// <summary>
        /// LoadWeapon appends _asl to find the bundle entry, and after a failed async load looks
        /// for the words sniper, assault or pistol in this value to choose a fallback body.
        /// </summary>
        [Column(Upgrade = true)]
        public string model_id; // weapon_sniper_01
        [Column(Upgrade = true)]
        public string camera_id; //c_weapon_sniper_01
        [Column(Upgrade = true)]
        public string icon_id; // 1001
        [Column(Upgrade = true)]
        public string fire_id1; // p_weapon_sniper_01_muzzle_flash
        [Column(Upgrade = true)]
        public string fire_id2; // weapon_sniper_01_barrel_001
        [Column(Upgrade = true)]
        public string download_url;

        /// <summary>
        /// Zero-based indexes into the matching upgrade lists: GetXUpgrade reads the entry at the
        /// level, the Next lookups read level plus one, and the Str methods display level plus one.
        /// Example: level 0 with five entries displays 1/5.
        /// </summary>
        public int partMuzzleLevel; // 枪口 0-1-2-3-4
        public int partBodyLevel; // 枪身 0-1-2-3-4
        public int partScopeLevel; // 瞄准镜 0-1-2-3-4
        public int partMagazineLevel; // 弹夹 0-1-2-3-4

        // 以下属性都没有请求到这个数据，随后需要进行计算
        [Column(Ignore = true)]
        public bool debug;
        /// <summary>
        /// Added to damage by GetDamageCurrent unless debug is set; each other Upgraded field is
        /// added to its own stat the same way.
        /// </summary>
        [Column(Ignore = true)]
        public int damageUpgraded;
        [Column(Ignore = true)]
        public int reloadUpgraded;
        [Column(Ignore = true)]
        public int zoomUpgraded;
        [Column(Ignore = true)]
        public int stabilityUpgraded;
        [Column(Ignore = true)]
        public int cartUpgraded;
        [Column(Ignore = true)]
        public int ratingUpgraded;
        [Column(Ignore = true)]
        public int damageMax;
        [Column(Ignore = true)]
        public int reloadMax;
        [Column(Ignore = true)]
        public int zoomMax;
        [Column(Ignore = true)]
        public int stabilityMax;
        [Column(Ignore = true)]
        public int cartMax; // 30
        [Column(Ignore = true)]
        public int ratingMax; // 30
        /// <summary>
        /// One entry per level of the part, so Count is the number of levels and the top level is
        /// Count - 1. GetXUpgrade returns null for a null or empty list, but the Next, Str,
        /// IsPartsMax, IsUpperLimit, GetPartMaxLevel and GetPartLevelUpgrade methods read the list
        /// directly, so it must be set before they run.
        /// </summary>
        [Column(Ignore = true)]
        public List<WeaponUpgrade> muzzleUpgrades;
        [Column(Ignore = true)]
        public List<WeaponUpgrade> bodyUpgrades;
        [Column(Ignore = true)]
        public List<WeaponUpgrade> scopeUpgrades;
        [Column(Ignore = true)]
        public List<WeaponUpgrade> magazineUpgrades;
        /// <summary>
        /// Main bundle name; the download methods include it only when the bundle loader reports it
        /// as existing.
        /// </summary>
        [Column(Ignore = true)]
        public string asName;
        /// <summary>
        /// Further bundle names for the weapon; null or empty entries are skipped by IsDownloaded
        /// and by the private Download. The array must be set before any download method runs,
        /// since each reads its Length.
        /// </summary>
        [Column(Ignore = true)]
        public string[] partAsNames;
        /// <summary>
        /// Downloads started by this instance; the private Download appends to it and
        /// IsAllDownloaderCompleted empties it.
        /// </summary>
        [Column(Ignore = true)]
        public List<IDownloader> downloaders = new List<IDownloader>();

        public WeaponInfo()
        {
        }

        public override bool Equals(object obj)
        {
            // Compares by ID only, so two instances for the same row with different part levels
            // are equal; the argument must be a WeaponInfo for the cast to succeed.
            WeaponInfo other = (WeaponInfo)obj;
            return this.ID.Equals(other.ID);
        }

        #region Implementation of IDataItem

        /// <summary>
        /// 实现IDataItem中的DataId
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            // Reads and writes ID itself, so setting DataId changes the primary key used by Equals
            // and the GameData lookups.
            get { return ID; }
            set { ID = value; }
        }

        #endregion

        /// <summary>
        /// Below high system level the weapon always counts as downloaded, because LoadWeapon and
        /// LoadWeaponPart only use bundles at that level.
        /// </summary>
        public bool IsDownloaded()
        {
            if (SysInfoManager.IsSysLevelHigh)
            {
                // The main bundle only matters when the loader knows it; a known main bundle that
                // is not downloaded makes the whole weapon not downloaded.
                if (AssetBundleLoader.Instance.Exists(asName) && !AssetBundleLoader.Instance.Downloaded(asName))
                {
                    return false;
                }

                for (int i = 0; i < partAsNames.Length; i++)
                {
                    // Any non-empty part bundle still missing is enough to return false.
                    if (!string.IsNullOrEmpty(partAsNames[i]) && !AssetBundleLoader.Instance.Downloaded(partAsNames[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool IsDownloading()
        {
            IDownloader downloader;
            // The main bundle counts as downloading only if it exists and its downloader is in the
            // Downloading state.
            downloader = Singleton<DownloadManager>.Instance.GetDownloader(this.asName);
            if (AssetBundleLoader.Instance.Exists(asName) && downloader != null && downloader.CurrentState == State.Downloading)
            {
                return true;
            }

            // Part names are checked without the Exists test; a part with no downloader, or one in
            // another state, is passed over.
            for (int i = 0; i < this.partAsNames.Length; i++)
            {
                downloader = Singleton<DownloadManager>.Instance.GetDownloader(this.partAsNames[i]);
                if (downloader != null && downloader.CurrentState == State.Downloading)
                {
                    return true;
                }
            }
            return false;
        }

        public float GetDownloadProgress()
        {
            // Both sums start at 1 so a weapon with nothing in flight reports 1/1 = 1 instead of
            // dividing by zero. Example: a 100-byte main bundle with 50 bytes received gives (1 +
            // 50) / (1 + 100), about 0.505.
            long totalSize = 1;
            long currentSize = 1;
            IDownloader downloader;
            downloader = Singleton<DownloadManager>.Instance.GetDownloader(this.asName);
            // Only downloaders the manager still returns are summed, so a finished download the
            // manager no longer lists drops out of both totals.
            if (AssetBundleLoader.Instance.Exists(asName) && downloader != null)
            {
                totalSize += downloader.TotalSize;
                currentSize += downloader.CurrentSize;
            }

            for (int i = 0; i < this.partAsNames.Length; i++)
            {
                downloader = Singleton<DownloadManager>.Instance.GetDownloader(this.partAsNames[i]);
                if (downloader != null)
                {
                    totalSize += downloader.TotalSize;
                    currentSize += downloader.CurrentSize;
                }
            }
            // Multiplying by 1.0f makes the division floating point; integer division would give 0
            // until the download is complete.
            return currentSize * 1.0f / totalSize;
        }

        public void Download()
        {
            // Returns at once when everything is present, which below high system level is every
            // call.
            if (IsDownloaded())
            {
                return;
            }

            if (AssetBundleLoader.Instance.Exists(this.asName))
            {
                // The main bundle is requested only when the loader knows it, matching the rule in
                // IsDownloaded.
                Download(this.asName);
            }

            for (int i = 0; i < this.partAsNames.Length; i++)
            {
                // Each part name goes through the private Download, which skips null or empty
                // names.
                Download(this.partAsNames[i]);
            }
        }

        private void Download(string name)
        {
            // Skips empty names, bundles already downloaded and names the manager already holds a
            // downloader for, so repeated Download calls neither restart nor record the same
            // download twice.
            if (string.IsNullOrEmpty(name) || AssetBundleLoader.Instance.Downloaded(name) || Singleton<DownloadManager>.Instance.GetDownloader(name) != null)
            {
                return;
            }

            // Logs the start before the download is handed to the manager.
            Singleton<FlurryLogger>.Instance.Download_Start(name);

            // The bundle's md5 from the loader's metadata is passed with the remote address and
            // the local path under DownloadManager.DIR; the name must have metadata here, since ab
            // is read without a null check.
            AssetBundleData ab = AssetBundleLoader.Instance.GetAssetBundleData(name);
            Singleton<DownloadManager>.Instance.Download(name, "http://bundles.example/v2/ResourcesBundles/" + name + ".assetbundle", DownloadManager.DIR + name + ".assetbundle", ab.md5, false);
            // The downloader is fetched back by name after starting so IsAllDownloaderCompleted
            // can poll its state later.
            downloaders.Add(Singleton<DownloadManager>.Instance.GetDownloader(name));
        }

        public bool IsAllDownloaderCompleted()
        {
            // Starts false for an empty list, so a weapon with no recorded downloads never reports
            // completion.
            bool allCompleted = downloaders.Count > 0;
            for (int i = 0; i < downloaders.Count; i++)
            {
                var downloader = downloaders[i];
                if (downloader.CurrentState != State.Completed)
                {
                    // The loop does not stop at the first unfinished download; it only needs to
                    // know whether any exists.
                    allCompleted = false;
                }
            }
            // Completion is logged once per downloader and the list is cleared, so the next call
            // sees an empty list and returns false; a caller polling this gets true only once
            // after every recorded download finishes.
            if (allCompleted)
            {
                for (int i = 0; i < downloaders.Count; i++)
                {
                    var downloader = downloaders[i];
                    Singleton<FlurryLogger>.Instance.Download_Complete(downloader.Id);
                }
                downloaders.Clear();
            }
            return allCompleted;
        }

        /// <summary>
        /// 返回当前武器的伤害
        /// </summary>
        /// <returns></returns>
        public int GetDamageCurrent()
        {
            // With debug set the base stat is returned and the upgraded bonus ignored; every
            // Current getter follows this rule.
            if (debug)
            {
                return damage;
            }

            // Example: damage 30 with damageUpgraded 12 returns 42.
            return damage + damageUpgraded;
        }

        /// <summary>
        /// 返回当前武器的弹频
        /// </summary>
        /// <returns></returns>
        public int GetReloadCurrent()
        {
            if (debug)
            {
                return reload;
            }

            return reload + reloadUpgraded;
        }

        /// <summary>
        /// 返回当前武器的变度
        /// </summary>
        /// <returns></returns>
        public int GetZoomCurrent()
        {
            if (debug)
            {
                return zoom;
            }
            return zoom + zoomUpgraded;
        }

        /// <summary>
        /// 返回当前武器的稳度
        /// </summary>
        /// <returns></returns>
        public int GetStabilityCurrent()
        {
            if (debug)
            {
                return stability;
            }
            return stability + stabilityUpgraded;
        }

        /// <summary>
        /// 返回当前武器的气缸
        /// </summary>
        /// <returns></returns>
        public int GetCartCurrent()
        {
            if (debug)
            {
                return cart;
            }
            return cart + cartUpgraded;
        }

        /// <summary>
        /// 返回当前武器的星级
        /// </summary>
        /// <returns></returns>
        public int GetRatingCurrent()
        {
            if (debug)
            {
                return rating_init;
            }
            // Example: rating_init 50 with ratingUpgraded 20 returns 70.
            return rating_init + ratingUpgraded;
        }

        /// <summary>
        /// 获取改枪口部件
        /// </summary>
        /// <returns></returns>
        public WeaponUpgrade GetMuzzleUpgrade()
        {
            // A null or empty list gives null; otherwise the level is clamped into 0..Count-1, so
            // level 7 with four entries reads entry 3 and a negative level reads entry 0.
            if (muzzleUpgrades == null || muzzleUpgrades.Count == 0)
            {
                return null;
            }
            return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel))];
        }

        /// <summary>
        /// 获取枪身改装性的加成数值
        /// </summary>
        /// <returns></returns>
        public WeaponUpgrade GetBodyUpgrade()
        {
            // Same null check and clamping as GetMuzzleUpgrade, over the body list and
            // partBodyLevel.
            if (bodyUpgrades == null || bodyUpgrades.Count == 0)
            {
                return null;
            }
            return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel))];
        }

        /// <summary>
        /// 获取枪瞄准镜改装性的加成数值
        /// </summary>
        /// <returns></returns>
        public WeaponUpgrade GetScopeUpgrade()
        {
            if (scopeUpgrades == null || scopeUpgrades.Count == 0)
            {
                return null;
            }
            return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel))];
        }

        /// <summary>
        /// 获取枪弹夹改装性的加成数值
        /// </summary>
        /// <returns></returns>
        public WeaponUpgrade GetMagazineUpgrade()
        {
            if (magazineUpgrades == null || magazineUpgrades.Count == 0)
            {
                return null;
            }
            return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel))];
        }

        /// <summary>
        /// 获取改装伤害性的加成数值
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public int GetDamageNext(string partName)
        {
            // Reads the damage of the entry one level above the part's current level, clamped to
            // the last entry. Example: five entries at level 2 read entry 3; at level 4 the index
            // stays 4, so a maxed part returns its own entry's value rather than 0.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].damage;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].damage;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].damage;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].damage;
            }

            // Unknown part names give 0, which Check treats as no gain.
            return 0;
        }

        /// <summary>
        /// 获取改装弹频性的加成数值
        /// </summary>
        /// <returns></returns>
        public int GetReloadNext(string partName)
        {
            // Same lookup as GetDamageNext, returning the reload value of the next entry.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].reload;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].reload;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].reload;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].reload;
            }

            return 0;
        }

        /// <summary>
        /// 获取改装变度性的加成数值
        /// </summary>
        /// <returns></returns>
        public int GetZoomNext(string partName)
        {
            // Same lookup as GetDamageNext, returning the zoom value of the next entry.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].zoom;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].zoom;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].zoom;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].zoom;
            }

            return 0;
        }

        /// <summary>
        /// 获取改装稳定性的加成的数值
        /// </summary>
        /// <returns></returns>
        public int GetStabilityNext(string partName)
        {
            // Same lookup as GetDamageNext, returning the stability value of the next entry.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].stability;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].stability;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].stability;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].stability;
            }

            return 0;
        }

        /// <summary>
        /// 获取改装气缸性的加成数值
        /// </summary>
        /// <returns></returns>
        public int GetCartNext(string partName)
        {
            // Same lookup as GetDamageNext, returning the cart value of the next entry.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].cart;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].cart;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].cart;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].cart;
            }

            return 0;
        }

        /// <summary>
        /// 获取改装星级的加成数值
        /// </summary>
        /// <returns></returns>
        public int GetRatingNext(string partName)
        {
            // Same lookup as GetDamageNext, returning the rating value of the next entry; the
            // Check methods never pass this one.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades[Mathf.Max(0, Mathf.Min(muzzleUpgrades.Count - 1, partMuzzleLevel + 1))].rating;
                case PART_BODY:
                    return bodyUpgrades[Mathf.Max(0, Mathf.Min(bodyUpgrades.Count - 1, partBodyLevel + 1))].rating;
                case PART_SCOPE:
                    return scopeUpgrades[Mathf.Max(0, Mathf.Min(scopeUpgrades.Count - 1, partScopeLevel + 1))].rating;
                case PART_MAGAZINE:
                    return magazineUpgrades[Mathf.Max(0, Mathf.Min(magazineUpgrades.Count - 1, partMagazineLevel + 1))].rating;
            }

            return 0;
        }

        /// <summary>
        /// 返回武器伤害占武器伤害满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetDamageProgress()
        {
            // Divides the current damage by the game-wide maximum held in GameContext. Example: 45
            // against a maximum of 150 gives 0.3.
            return GetDamageCurrent() * 1.0f / Singleton<GameContext>.Instance.damage_max;
        }

        /// <summary>
        /// 返回武器频率占武器频率满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetReloadProgress()
        {
            // Same ratio over reload_max; each Progress method pairs its Current getter with the
            // matching GameContext maximum.
            return GetReloadCurrent() * 1.0f / Singleton<GameContext>.Instance.reload_max;
        }

        /// <summary>
        /// 返回武器变度占变度满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetZoomProgress()
        {
            return GetZoomCurrent() * 1.0f / Singleton<GameContext>.Instance.zoom_max;
        }

        /// <summary>
        /// 返回武器稳定性占稳定性满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetStabilityProgress()
        {
            return GetStabilityCurrent() * 1.0f / Singleton<GameContext>.Instance.stability_max;
        }

        /// <summary>
        /// 返回武器气缸占气缸满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetCartProgress()
        {
            return GetCartCurrent() * 1.0f / Singleton<GameContext>.Instance.cart_max;
        }

        /// <summary>
        /// 返回武器星级占星级满级的进度(0-1)
        /// </summary>
        /// <returns></returns>
        public float GetRatingProgress()
        {
            // Uses a fixed 1000 instead of a GameContext field; a rating of 50 gives 0.05.
            return GetRatingCurrent() * 1.0f / 1000;
        }

        /// <summary>
        /// 在升级后，武器伤害占武器伤害满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetDamageProgressNext(string partName)
        {
            // Adds the next-level gain for partName to the current value before dividing, so the
            // bar shows where damage lands after that upgrade. Example: current 45, gain 15,
            // maximum 150 gives 0.4.
            return (GetDamageCurrent() * 1.0f + GetDamageNext(partName)) / Singleton<GameContext>.Instance.damage_max;
        }

        /// <summary>
        /// 在升级后，武器频率占武器频率满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetReloadProgressNext(string partName)
        {
            // Same as GetDamageProgressNext for reload; an unknown part adds 0, so the result
            // equals GetReloadProgress.
            return (GetReloadCurrent() * 1.0f + GetReloadNext(partName)) / Singleton<GameContext>.Instance.reload_max;
        }

        /// <summary>
        /// 在升级后，武器变度占变度满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetZoomProgressNext(string partName)
        {
            return (GetZoomCurrent() * 1.0f + GetZoomNext(partName)) / Singleton<GameContext>.Instance.zoom_max;
        }

        /// <summary>
        /// 在升级后，武器稳定性占稳定性满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetStabilityProgressNext(string partName)
        {
            return (GetStabilityCurrent() * 1.0f + GetStabilityNext(partName)) / Singleton<GameContext>.Instance.stability_max;
        }

        /// <summary>
        /// 在升级后，武器气缸占气缸满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetCartProgressNext(string partName)
        {
            return (GetCartCurrent() * 1.0f + GetCartNext(partName)) / Singleton<GameContext>.Instance.cart_max;
        }

        /// <summary>
        /// 在升级后，武器星级占星级满级的进度
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public float GetRatingProgressNext(string partName)
        {
            // Example: rating 50 plus a gain of 10 gives 0.06.
            return (GetRatingCurrent() * 1.0f + GetRatingNext(partName)) / 1000;
        }

        /// <summary>
        /// 枪口装置字符串
        /// </summary>
        /// <returns></returns>
        public string PartMuzzleStr()
        {
            // Shows the zero-based level as one-based against the list size; level 2 of four
            // entries gives 3/4.
            return string.Format("{0}/{1}", (partMuzzleLevel + 1), muzzleUpgrades.Count);
        }
        /// <summary>
        /// 枪身零件字符串
        /// </summary>
        /// <returns></returns>
        public string PartBodyStr()
        {
            return string.Format("{0}/{1}", (partBodyLevel + 1), bodyUpgrades.Count);
        }
        /// <summary>
        /// 瞄准镜零件字符串
        /// </summary>
        /// <returns></returns>
        public string PartScopeStr()
        {
            return string.Format("{0}/{1}", (partScopeLevel + 1), scopeUpgrades.Count);
        }
        /// <summary>
        /// 枪匣零件字符串
        /// </summary>
        /// <returns></returns>
        public string PartMagazineStr()
        {
            return string.Format("{0}/{1}", (partMagazineLevel + 1), magazineUpgrades.Count);
        }

        /// <summary>
        /// 装备是否全部满级
        /// </summary>
        /// <returns></returns>
        public bool IsPartsMax()
        {
            // Requires each level to equal Count - 1 exactly, whereas IsUpperLimit uses >=, so a
            // level past the end of its list counts as maxed there but not here.
            return partMuzzleLevel + 1 == muzzleUpgrades.Count
                && partBodyLevel + 1 == bodyUpgrades.Count
                && partScopeLevel + 1 == scopeUpgrades.Count
                && partMagazineLevel + 1 == magazineUpgrades.Count;
        }

        /// <summary>
        /// 玩家是否已经拥有这把武器
        /// </summary>
        /// <returns></returns>
        public bool IsOwned()
        {
            ItemInfo itemInfo = GameData.Instance.GetItemInfo(this.ID);
            // Owned means the stored item count is exactly 1; the lookup result is read without a
            // null check.
            return itemInfo.count == 1;
        }

        /// <summary>
        /// 返回该武器是否为限时出售
        /// </summary>
        /// <returns></returns>
        public bool IsLto()
        {
            // With no LtoInfo for this ID the result is false; otherwise Init runs on the record
            // on every call before is_offering is read.
            LtoInfo ltoInfo = GameData.Instance.GetLtoInfo(this.ID);
            if (ltoInfo != null)
            {
                // 如果这个武器处于限时出售阶段
                ltoInfo.Init();
                return ltoInfo.is_offering;
            }
            return false;
        }

        /// <summary>
        /// 获取某个武器部件等级
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public int GetPartLevel(string partName)
        {
            // Returns the stored zero-based level; an unknown name gives 0, the same as a part at
            // its first level.
            switch (partName)
            {
                case PART_MUZZLE:
                    return partMuzzleLevel;
                case PART_BODY:
                    return partBodyLevel;
                case PART_SCOPE:
                    return partScopeLevel;
                case PART_MAGAZINE:
                    return partMagazineLevel;
            }
            return 0;
        }

        /// <summary>
        /// 获取某个武器部件的最大等级
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public int GetPartMaxLevel(string partName)
        {
            // Returns the list size, one more than the highest reachable level: five entries give
            // 5 while the top level is 4.
            switch (partName)
            {
                case PART_MUZZLE:
                    return muzzleUpgrades.Count;
                case PART_BODY:
                    return bodyUpgrades.Count;
                case PART_SCOPE:
                    return scopeUpgrades.Count;
                case PART_MAGAZINE:
                    return magazineUpgrades.Count;
            }
            return 0;
        }

        /// <summary>
        /// 获取某个部件是否到达了上限
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public bool IsUpperLimit(string partName = "")
        {
            // The empty default checks all four parts together, which Check uses to see whether
            // every part is maxed. Example: four entries with level 3 give true for that part.
            switch (partName)
            {
                case PART_MUZZLE:
                    return partMuzzleLevel >= muzzleUpgrades.Count - 1;
                case PART_BODY:
                    return partBodyLevel >= bodyUpgrades.Count - 1;
                case PART_SCOPE:
                    return partScopeLevel >= scopeUpgrades.Count - 1;
                case PART_MAGAZINE:
                    return partMagazineLevel >= magazineUpgrades.Count - 1;
                default:
                    return partMuzzleLevel >= muzzleUpgrades.Count - 1
                        && partBodyLevel >= bodyUpgrades.Count - 1
                        && partScopeLevel >= scopeUpgrades.Count - 1
                        && partMagazineLevel >= magazineUpgrades.Count - 1;
            }

        }

        /// <summary>
        /// 获取某个部件升级后的等级
        /// </summary>
        /// <param name="partName"></param>
        /// <returns></returns>
        public int GetPartLevelUpgrade(string partName)
        {
            // Changes state: raises the part's stored level by one and returns it, clamped to
            // Count - 1, so level 3 of four entries stays 3 and repeated calls cannot overrun the
            // list.
            switch (partName)
            {
                case PART_MUZZLE:
                    partMuzzleLevel++;
                    partMuzzleLevel = Mathf.Min(partMuzzleLevel, muzzleUpgrades.Count - 1);
                    return partMuzzleLevel;
                case PART_BODY:
                    partBodyLevel++;
                    partBodyLevel = Mathf.Min(partBodyLevel, bodyUpgrades.Count - 1);
                    return partBodyLevel;
                case PART_SCOPE:
                    partScopeLevel++;
                    partScopeLevel = Mathf.Min(partScopeLevel, scopeUpgrades.Count - 1);
                    return partScopeLevel;
                case PART_MAGAZINE:
                    partMagazineLevel++;
                    partMagazineLevel = Mathf.Min(partMagazineLevel, magazineUpgrades.Count - 1);
                    return partMagazineLevel;
            }
            // Unknown names change no level and return 0.
            return 0;
        }

        /// <summary>
        /// 这把枪，是否被玩家装备
        /// </summary>
        /// <returns></returns>
        public bool IsEquiped()
        {
            // Checks the preference keys for the sniper, assault and pistol slots in turn; a match
            // with any slot counts as equipped.
            string equipedId = Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_SNIPER");
            if (this.ID.Equals(equipedId))
            {
                return true;
            }

            equipedId = Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_ASSUALT");
            if (this.ID.Equals(equipedId))
            {
                return true;
            }

            equipedId = Singleton<GameContext>.Instance.GetKvPref<string>("PLAYER_EQUIPED_PISTOL");
            if (this.ID.Equals(equipedId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 加载武器本体
        /// </summary>
        /// <param name="onLoaded"></param>
        /// <returns>返回值：如果需要异步加载那么返回false，如果不需要异步加载那么会直接load完成直接返回true。</returns>
        public bool LoadWeapon(System.Action<AbsGun> onLoaded)
        {
            // Only high system level uses bundles; below it a stock body for the type is loaded
            // from resources and the call returns true.
            if (SysInfoManager.IsSysLevelHigh)
            {
                // The bundle entry is looked up under model_id plus _asl, e.g.
                // weapon_sniper_01_asl.
                AssetBundleData abData = AssetBundleLoader.Instance.GetAssetBundleData(this.model_id + "_asl");
                if (abData == null)
                {
                    // No bundle entry: the prefab named by model_id under weapon_all is
                    // instantiated synchronously and handed to onLoaded.
                    AbsGun gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + this.model_id);
                    onLoaded(gun);
                    return true;
                }
                else if (abData != null && AssetBundleLoader.Instance.Downloaded(abData.assetBundleName))
                {
                    ResourcesProvider.InstantiateCompAsync("r://" + abData.assetBundleName.Replace(".assetbundle", string.Empty) + "." + this.model_id + "_asl"
                        , new System.Action<AbsGun>(gun =>
                       {
                           // A failed load falls back to a stock body chosen by the words in
                           // model_id; if none of the three appears, onLoaded receives null.
                           if (gun == null)
                           {
                               if (this.model_id.Contains("sniper"))
                               {
                                   gun = ResourcesProvider.InstantiateComponent<AbsGun>("weapon_all/sniper_rifle_01_all");
                               }
                               else if (this.model_id.Contains("assault"))
                               {
                                   gun = ResourcesProvider.InstantiateComponent<AbsGun>("weapon_all/assault_body_01");
                               }
                               else if (this.model_id.Contains("pistol"))
                               {
                                   gun = ResourcesProvider.InstantiateComponent<AbsGun>("weapon_all/pistol_body_01");
                               }
                           }
                           onLoaded(gun);
                       }));
                    return true;
                }
                else
                {
                    // Bundle known but not downloaded: a black body for the type is shown instead
                    // and false is returned, the only false result of this method; a type outside
                    // the three constants leaves name empty.
                    string name = string.Empty;
                    switch (type)
                    {
                        case TYPE_ASSUALT:
                            name = "assault_body_black";
                            break;
                        case TYPE_PISTOL:
                            name = "pistol_body_black";
                            break;
                        case TYPE_SNIPER:
                            name = "sniper_rifle_black_all";
                            break;
                    }
                    AbsGun gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + name);
                    onLoaded(gun);
                    return false;
                }
            }
            else
            {
                // Below high system level the stock body depends only on type, not on model_id.
                string name = string.Empty;
                switch (type)
                {
                    case TYPE_ASSUALT:
                        name = "assault_body_01";
                        break;
                    case TYPE_PISTOL:
                        name = "pistol_body_03";
                        break;
                    case TYPE_SNIPER:
                        name = "sniper_rifle_01_all";
                        break;
                }
                AbsGun gun = ResourcesProvider.InstantiateComponent<AbsGun>(DIR_WEAPON_ALL + name);
                onLoaded(gun);
                return true;
            }
        }
        
        /// <summary>
        /// 加载武器某个部件
        /// </summary>
        /// <param name="partPath"></param>
        /// <param name="onLoaded"></param>
        /// <returns></returns>
        public bool LoadWeaponPart(string partPath, System.Action<GameObject> onLoaded)
        {
            // Follows LoadWeapon, except that a known bundle not yet downloaded gives
            // onLoaded(null) and false instead of a placeholder.
            if (SysInfoManager.IsSysLevelHigh)
            {
                // partPath plus _asl is the bundle entry name, and the same text is the asset name
                // inside the bundle.
                AssetBundleData abData = AssetBundleLoader.Instance.GetAssetBundleData(partPath + "_asl");
                if (abData == null)
                {
                    GameObject go = ResourcesProvider.Instantiate<GameObject>(DIR_WEAPON + partPath);
                    onLoaded(go);
                    return true;
                }
                else if (abData != null && AssetBundleLoader.Instance.Downloaded(abData.assetBundleName))
                {
                    ResourcesProvider.InstantiateAsync<GameObject>("r://" + abData.assetBundleName.Replace(".assetbundle", string.Empty) + "." + partPath + "_asl", go =>
                    {
                        onLoaded(go);
                    });
                    return true;
                }
                else
                {
                    onLoaded(null);
                    return false;
                }
            }
            else
            {
                // Below high system level the last character of partPath is replaced by 1, so the
                // first variant is used: sniper_01_muzzle_3 becomes sniper_01_muzzle_1. partPath
                // must be non-empty, since Remove is given its length minus one.
                GameObject go = ResourcesProvider.Instantiate<GameObject>(DIR_WEAPON + partPath.Remove(partPath.Length - 1) + "1");
                onLoaded(go);
                return true;
            }
        }
        /// <summary>
        /// Returns the first part suggested across the list, in list order; an empty list, or one
        /// where no stat falls short, gives an empty string.
        /// </summary>
        public string Check(List<MissionInfo.RecommendInfo> recommendInfos)
        {
            for (int i = 0; i < recommendInfos.Count; i++)
            {
                MissionInfo.RecommendInfo recommendInfo = recommendInfos[i];

                string ret = Check(recommendInfo);
                if (!string.IsNullOrEmpty(ret))
                {
                    return ret;
                }
            }

            return string.Empty;
        }

        public string Check(MissionInfo.RecommendInfo recommendInfo)
        {
            // A part is suggested only when the weapon's current stat is below the recommended
            // value; keys other than these five give an empty string.
            switch (recommendInfo.key)
            {
                case "KEY_DAMAGE":
                    if (this.GetDamageCurrent() < recommendInfo.value)
                    {
                        // GetDamageNext is passed as the per-part gain function, so the suggestion
                        // is the first part whose next level adds damage.
                        string ret = Check(GetDamageNext);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            return ret;
                        }
                    }
                    break;
                case "KEY_RELOAD":
                    if (this.GetReloadCurrent() < recommendInfo.value)
                    {
                        string ret = Check(GetReloadNext);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            return ret;
                        }
                    }
                    break;
                case "KEY_ZOOM":
                    if (this.GetZoomCurrent() < recommendInfo.value)
                    {
                        string ret = Check(GetZoomNext);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            return ret;
                        }
                    }
                    break;
                case "KEY_STABILITY":
                    if (this.GetStabilityCurrent() < recommendInfo.value)
                    {
                        string ret = Check(GetStabilityNext);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            return ret;
                        }
                    }
                    break;
                case "KEY_CART":
                    if (this.GetCartCurrent() < recommendInfo.value)
                    {
                        string ret = Check(GetCartNext);
                        if (!string.IsNullOrEmpty(ret))
                        {
                            return ret;
                        }
                    }
                    break;
            }
            return string.Empty;
        }

        public string GetNextPart(MissionInfo.RecommendInfo recommendInfo)
        {
            // Unlike Check(RecommendInfo), this ignores recommendInfo.value and suggests a part
            // whenever one can add to the keyed stat.
            switch (recommendInfo.key)
            {
                case "KEY_DAMAGE":
                    string ret_damage = Check(GetDamageNext);
                    if (!string.IsNullOrEmpty(ret_damage))
                    {
                        return ret_damage;
                    }

                    break;
                case "KEY_RELOAD":
                    string ret_reload = Check(GetReloadNext);
                    if (!string.IsNullOrEmpty(ret_reload))
                    {
                        return ret_reload;
                    }
                    break;
                case "KEY_ZOOM":
                    string ret_zoom = Check(GetZoomNext);
                    if (!string.IsNullOrEmpty(ret_zoom))
                    {
                        return ret_zoom;
                    }
                    break;
                case "KEY_STABILITY":
                    string ret_stability = Check(GetStabilityNext);
                    if (!string.IsNullOrEmpty(ret_stability))
                    {
                        return ret_stability;
                    }
                    break;
                case "KEY_CART":
                    string ret_cart = Check(GetCartNext);
                    if (!string.IsNullOrEmpty(ret_cart))
                    {
                        return ret_cart;
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Tries muzzle, body, scope and magazine in that order and names the first whose gain from
        /// f is positive; an empty result means no part's next level adds to that stat.
        /// </summary>
        public string Check(System.Func<string, int> f)
        {
            // A part at its highest level is passed over while another can still be upgraded; with every
            // part at its highest level the first is named, so the recommendation still offers a weapon.
            if ((IsUpperLimit() || !IsUpperLimit(PART_MUZZLE)) && f(PART_MUZZLE) > 0)
            {
                return PART_MUZZLE;
            }
            else if ((IsUpperLimit() || !IsUpperLimit(PART_BODY)) && f(PART_BODY) > 0)
            {
                return PART_BODY;
            }
            else if ((IsUpperLimit() || !IsUpperLimit(PART_SCOPE)) && f(PART_SCOPE) > 0)
            {
                return PART_SCOPE;
            }
            else if ((IsUpperLimit() || !IsUpperLimit(PART_MAGAZINE)) && f(PART_MAGAZINE) > 0)
            {
                return PART_MAGAZINE;
            }
            return string.Empty;
        }
    }
}
