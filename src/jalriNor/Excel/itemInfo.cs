/*
 * Defines an item row keyed by ID, holding a name, an icon, a count limit, tips and two
 * price-and-amount pairs. DataId reads and writes ID.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class ItemInfo: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public string name;
	[Column(Upgrade = true)]
	public string icon;
	/// <summary>
	/// Unlike its neighbours, count has no Column attribute.
	/// </summary>
	public int count;
	[Column(Upgrade = true)]
	public int count_limit;
	[Column(Upgrade = true)]
	public string tips;
	[Column(Upgrade = true)]
	public string price;
	[Column(Upgrade = true)]
	public int price_count;
	[Column(Upgrade = true)]
	public string price2;
	[Column(Upgrade = true)]
	public int price2_count;

	/// <summary>
	/// Two items are equal when their IDs match, and no other field is compared. The argument is
	/// cast to ItemInfo.
	/// </summary>
	public override bool Equals(object obj)
	{
        return ID.Equals(((ItemInfo)obj).ID);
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
