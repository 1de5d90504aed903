/*
 * Holds one unlock rule keyed by mission_type, giving the mission whose is_done flag
 * MissionGroup.IsUnlock checks in unlock_condition, plus a lock_describe text.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class MissionUnlock: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string mission_type;
	[Column(Upgrade = true)]
	public string unlock_condition;
	[Column(Upgrade = true)]
	public string lock_describe;

	/// <summary>
	/// Two rules are equal when their mission_type keys match. The argument is cast to
	/// MissionUnlock.
	/// </summary>
	public override bool Equals(object obj)
	{
        return mission_type.Equals(((MissionUnlock)obj).mission_type);
	}

    #region IDataItem 成员

    [Column(Ignore = true)]
    public virtual string DataId
    {
        get
        {
            return mission_type;
        }
        set
        {
            mission_type = value;
        }
    }

    #endregion
}
}
