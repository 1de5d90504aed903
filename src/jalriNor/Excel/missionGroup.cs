/*
 * Describes a mission group row and decides whether the group is unlocked. IsUnlock scans every
 * MissionUnlock row for one whose mission_type equals this group's ID. If it finds one, it returns
 * the is_done flag of the mission named by that row's unlock_condition.
 */
using System;
using System.Collections.Generic;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class MissionGroup: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public string group_title;
	[Column(Upgrade = true)]
	public string group_info;
	[Column(Upgrade = true)]
	public string group_icon;
	[Column(Upgrade = true)]
	public string group_size;
	[Column(Upgrade = true)]
	public int mission_group;
	[Column(Upgrade = true)]
	public string download_urls;

	public override bool Equals(object obj)
	{
        return ID.Equals(((MissionGroup)obj).ID);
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

    public bool IsUnlock()
    {
        List<MissionUnlock> missionGroupUnlock = GameData.Instance.SelectAll<MissionUnlock>();
        for (int i = 0; i < missionGroupUnlock.Count; i++)
        {
            MissionUnlock missionUnlock = missionGroupUnlock[i];
            if (missionUnlock.mission_type.Equals(ID))
            {
                // The first matching rule decides the result, and later matches are not read.
                return GameData.Instance.GetMissionInfo(missionUnlock.unlock_condition).is_done;
            }
        }
        // No unlock rule names this group, so it counts as unlocked.
        return true;
    }
}
}
