/*
 * Maps a reward ID to an item_id, an item_count and a key string. DataId reads and writes ID.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class RewardInfo: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public string item_id;
	[Column(Upgrade = true)]
	public int item_count;
	[Column(Upgrade = true)]
	public string key;

	/// <summary>
	/// Equality uses only ID, and the argument is cast to RewardInfo.
	/// </summary>
	public override bool Equals(object obj)
	{
        return ID.Equals(((RewardInfo)obj).ID);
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
}
}
