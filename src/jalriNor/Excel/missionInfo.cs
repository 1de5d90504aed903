/*
 * Describes a mission row and drives the download of the asset bundles it needs. Daily missions
 * (mission_group equal to GROUP_DAILY) hand every download query and action to the weapon named by
 * the DAILY_WEAPON preference. Other missions work on the bundle names in asNames through
 * AssetBundleLoader and DownloadManager. Download starts any missing bundles, keeps their
 * downloaders and sets downloading. IsAllDownloaderCompleted is then polled until it reports
 * completion, and at that point it clears the flag and the list. GetRecommendInfos turns the
 * positive stat limits into key and value pairs.
 */
using System;
using System.Collections.Generic;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Net;

namespace jalriNor.Excel
{
[Serializable]
public class MissionInfo: IDataItem<string>
{
    public const int TYPE_SNIPER = 1;
    public const int TYPE_ASSAULT = 2;
    public const int TYPE_PISTOL = 3;
    public const int TYPE_DAILY = 4;
    public const int TYPE_BLACKOPS = 5;

    public const string KEY_DAMAGE = "KEY_DAMAGE";
    public const string KEY_RELOAD = "KEY_RELOAD";
    public const string KEY_ZOOM = "KEY_ZOOM";
    public const string KEY_STABILITY = "KEY_STABILITY";
    public const string KEY_CART = "KEY_CART";

    /// <summary>
    /// This mission_group value makes every download method use the daily weapon instead of this
    /// mission's bundles.
    /// </summary>
    public const int GROUP_DAILY = 999;

	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public int mission_order;
	public bool is_locked;
	[Column(Upgrade = true)]
	public int mission_group;
	[Column(Upgrade = true)]
	public string mission_code;
	[Column(Upgrade = true)]
	public string name;
	[Column(Upgrade = true)]
	public string description;
	[Column(Upgrade = true)]
	public string description_fail;
	[Column(Upgrade = true)]
	public int energy_cost;
	[Column(Upgrade = true)]
	public float time;
	[Column(Upgrade = true)]
	public int weapon_type;
	[Column(Upgrade = true)]
	public int damage_lmt;
	[Column(Upgrade = true)]
	public int reload_lmt;
	[Column(Upgrade = true)]
	public int zoom_lmt;
	[Column(Upgrade = true)]
	public int stability_lmt;
	[Column(Upgrade = true)]
	public int cart_lmt;
	[Column(Upgrade = true)]
	public string powerup_lmt;
	[Column(Upgrade = true)]
	public string reward_type;
	[Column(Upgrade = true)]
	public int reward_num;
	[Column(Upgrade = true)]
	public int exp;
	[Column(Upgrade = true)]
	public string win_trigger;
	[Column(Upgrade = true)]
	public string lose_trigger;
	[Column(Upgrade = true)]
	public string tasks;
	[Column(Upgrade = true)]
	public int type;
	[Column(Upgrade = true)]
	public string mission_blocks;
	[Column(Upgrade = true)]
	public string mission_lightmap;
	public bool is_done;

    /// <summary>
    /// This group reference is read by IsDownloaded and GetDownloadProgress. IsDownloading and
    /// Download instead look up the group by mission_group - 1.
    /// </summary>
    [Column(Ignore = true)]
    public MissionGroup missionGroup;
    /// <summary>
    /// These are bundle names for this mission. Empty entries are skipped by every loop over them.
    /// </summary>
    [Column(Ignore = true)]
	public string[] asNames = new string[0];
    /// <summary>
    /// Download fills this list, and IsAllDownloaderCompleted empties it once every entry has
    /// reached Completed.
    /// </summary>
    [Column(Ignore = true)]
    public List<IDownloader> downloaders = new List<IDownloader>();
    /// <summary>
    /// Download sets this when something is still running after it returns. Only
    /// IsAllDownloaderCompleted clears it.
    /// </summary>
    [Column(Ignore = true)]
    public bool downloading;

	public override bool Equals(object obj)
	{
        return ID.Equals(((MissionInfo)obj).ID);
	}

    #region IDataItem 成员

    [Column(Ignore = true)]
    public virtual string DataId
    {
        get
        {
            return ID;
        }
        set
        {
            ID = value;
        }
    }

    #endregion

    /// <summary>
    /// A daily mission defers to its weapon. Other missions count as downloaded when every
    /// non-empty bundle name is on disk. With no daily weapon, no group or no download URLs, the
    /// result is true.
    /// </summary>
    public bool IsDownloaded() 
    {
        if (mission_group == GROUP_DAILY) 
        {
            // The daily weapon's key is read from preferences, with an empty string meaning none
            // is set.
            string weapon = Singleton<GameContext>.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
            if (!string.IsNullOrEmpty(weapon))
            {
                WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(weapon);
                if (weaponInfo != null) 
                {
                    return weaponInfo.IsDownloaded();
                }
            }
        }
        else if (missionGroup != null && !string.IsNullOrEmpty(missionGroup.download_urls))
        {
            for (int j = 0; j < asNames.Length; j++)
            {
                string assetBundleName = asNames[j];
                if (!string.IsNullOrEmpty(assetBundleName) && !AssetBundleLoader.Instance.Downloaded(assetBundleName))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsDownloading() 
    {
        if (mission_group == GROUP_DAILY)
        {
            string weapon = Singleton<GameContext>.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
            if (!string.IsNullOrEmpty(weapon))
            {
                WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(weapon);
                if (weaponInfo != null)
                {
                    return weaponInfo.IsDownloading();
                }
            }
        }
        else 
        {
            // The group is looked up by mission_group minus one, so for example mission_group 3
            // reads group 2.
            MissionGroup missionGroup = GameData.Instance.GetMissionGroup(mission_group - 1);
            if (missionGroup != null && !string.IsNullOrEmpty(missionGroup.download_urls))
            {
                for (int j = 0; j < asNames.Length; j++)
                {
                    string assetBundleName = asNames[j];
                    IDownloader downloader = DownloadManager.Instance.GetDownloader(assetBundleName);
                    // A bundle counts as in progress only if it has a downloader that has not
                    // reached Completed, so bundles never started are ignored.
                    if (!string.IsNullOrEmpty(assetBundleName) && downloader != null && downloader.CurrentState != State.Completed)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public float GetDownloadProgress() 
    {
        // Both sums start at 1, so the division never has a zero divisor and no downloaders gives
        // 1/1 = 1. For example, one downloader at 49 of 99 gives (1+49)/(1+99) = 0.5.
        long totalSize = 1;
        long currentSize = 1;
        if (mission_group == GROUP_DAILY)
        {
            string weapon = Singleton<GameContext>.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
            if (!string.IsNullOrEmpty(weapon))
            {
                WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(weapon);
                if (weaponInfo != null)
                {
                    return weaponInfo.GetDownloadProgress();
                }
            }
        }
        else if (missionGroup != null && !string.IsNullOrEmpty(missionGroup.download_urls))
        {
            for (int j = 0; j < asNames.Length; j++)
            {
                string assetBundleName = asNames[j];
                IDownloader downloader = DownloadManager.Instance.GetDownloader(assetBundleName);
                if (!string.IsNullOrEmpty(assetBundleName) && downloader != null)
                {
                    totalSize += downloader.TotalSize;
                    currentSize += downloader.CurrentSize;
                }
            }
        }
        return currentSize * 1f / totalSize;
    }

    public void Download()
    {
        if (mission_group == GROUP_DAILY)
        {
            string weapon = Singleton<GameContext>.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
            if (!string.IsNullOrEmpty(weapon))
            {
                WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(weapon);
                if (weaponInfo != null)
                {
                    weaponInfo.Download();
                }
            }
        }
        else 
        {
            MissionGroup missionGroup = GameData.Instance.GetMissionGroup(mission_group - 1);
            if (missionGroup != null && !string.IsNullOrEmpty(missionGroup.download_urls))
            {
                for (int j = 0; j < asNames.Length; j++)
                {
                    string assetBundleName = asNames[j];
                    IDownloader downloader = DownloadManager.Instance.GetDownloader(assetBundleName);
                    // A bundle is started only when it has no downloader yet and is not already on
                    // disk, so repeated calls do not queue it twice.
                    if (!string.IsNullOrEmpty(assetBundleName) && downloader == null && !AssetBundleLoader.Instance.Downloaded(assetBundleName))
                    {
                        AssetBundleData assetBundleData = AssetBundleLoader.Instance.GetAssetBundleData(assetBundleName);

                        Singleton<FlurryLogger>.Instance.Download_Start(assetBundleName);

                        // The URL and the local path are both built from the bundle name plus
                        // ".assetbundle", and the bundle's md5 is passed along.
                        DownloadManager.Instance.Download(assetBundleName, "http://assets.example/v2/ResourcesBundles/" + assetBundleName + ".assetbundle", DownloadManager.DIR + assetBundleName + ".assetbundle", assetBundleData.md5, false);
                        // The new downloader is kept so that IsAllDownloaderCompleted can poll it.
                        downloaders.Add(DownloadManager.Instance.GetDownloader(assetBundleName));
                    }
                }
            }
        }

        // This is checked after starting downloads, so the flag is also set when earlier downloads
        // are still running. It is never cleared here.
        if (IsDownloading())
        {
            downloading = true;
        }
    }

    /// <summary>
    /// Returns true once, when a download started by Download is seen to be finished. It returns
    /// false while downloading is unset, and it unsets the flag on completion.
    /// </summary>
    public bool IsAllDownloaderCompleted() 
    {
        if (downloading) 
        {
            if (mission_group == GROUP_DAILY)
            {
                string weapon = Singleton<GameContext>.Instance.GetKvPref<string>("DAILY_WEAPON", string.Empty);
                if (!string.IsNullOrEmpty(weapon))
                {
                    WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(weapon);
                    if (weaponInfo != null)
                    {
                        bool isAllDownloaderCompleted = weaponInfo.IsAllDownloaderCompleted();
                        // The weapon's answer sets the flag, so a finished weapon download ends
                        // the polling.
                        downloading = !isAllDownloaderCompleted;
                        return isAllDownloaderCompleted;
                    }
                }
            }
            else
            {
                // Starting from Count > 0 means an empty list never reports completion.
                bool isAllDownloaderCompleted = downloaders.Count > 0;
                //遍历Downloader，是否全部
                for (int j = 0; j < downloaders.Count; j++)
                {
                    IDownloader d = downloaders[j];
                    if (d.CurrentState != State.Completed) 
                    {
                        isAllDownloaderCompleted = false;
                    }
                }
                if (isAllDownloaderCompleted) 
                {
                    downloading = false;
                    // Each finished download is logged once, and then the list is cleared for the
                    // next Download.
                    for (int j = 0; j < downloaders.Count; j++)
                    {
                        IDownloader d = downloaders[j];
                        Singleton<FlurryLogger>.Instance.Download_Complete(d.Id);
                    }
                    downloaders.Clear();
                }
                return isAllDownloaderCompleted;
            }
        }
        return false;
    }

    /// <summary>
    /// Entries are added in a fixed order: damage, reload, zoom, stability, cart, then the power-up
    /// key with value 1 when one is set. Limits of zero or below are left out.
    /// </summary>
    public List<RecommendInfo> GetRecommendInfos()
    {
        List<RecommendInfo> recommendInfos = new List<RecommendInfo>();

        NewRecommendInfo(KEY_DAMAGE, damage_lmt, recommendInfos);
        NewRecommendInfo(KEY_RELOAD, reload_lmt, recommendInfos);
        NewRecommendInfo(KEY_ZOOM, zoom_lmt, recommendInfos);
        NewRecommendInfo(KEY_STABILITY, stability_lmt, recommendInfos);
        NewRecommendInfo(KEY_CART, cart_lmt, recommendInfos);
        if (!string.IsNullOrEmpty(powerup_lmt)) 
        {
            NewRecommendInfo(powerup_lmt, 1, recommendInfos);
        }
        return recommendInfos;
    }

    /// <summary>
    /// An entry is added only for a positive value. For example, reload_lmt 0 is skipped, while 3
    /// adds (KEY_RELOAD, 3).
    /// </summary>
    public void NewRecommendInfo(string key, int value, List<RecommendInfo> recommendInfos)
    {
        if (value > 0)
        {
            RecommendInfo recommendInfo = new RecommendInfo();
            recommendInfo.key = key;
            recommendInfo.value = value;
            recommendInfos.Add(recommendInfo);
        }
    }

    /// <summary>
    /// Holds the stat key and limit pairs that GetRecommendInfos returns.
    /// </summary>
    public class RecommendInfo 
    {
        public string key;
        public int value;
    }
}
}
