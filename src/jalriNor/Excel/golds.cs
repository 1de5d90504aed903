/*
 * Defines a row type keyed by the string id, with price, count, icon, ad-free flag and VIP point
 * fields. DataId reads and writes that same id.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class Golds: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string id;
	[Column(Upgrade = true)]
	public string price_dollars;
	[Column(Upgrade = true)]
	public int count;
	[Column(Upgrade = true)]
	public string icon;
	[Column(Upgrade = true)]
	public bool adfree;
	[Column(Upgrade = true)]
	public int vip_point;

	/// <summary>
	/// Equality compares only the primary key, and the argument is cast to Golds, so it must be a
	/// Golds instance.
	/// </summary>
	public override bool Equals(object obj)
	{
        return id.Equals(((Golds)obj).id);
	}

    #region IDataItem 成员

    [Column(Ignore = true)]
    public virtual string DataId
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    #endregion
}
}
