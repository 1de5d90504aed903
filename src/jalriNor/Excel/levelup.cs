/*
 * Defines a level-up row keyed by ID with level, exp, hp, type, count and rank values. DataId
 * reads and writes ID, and equality uses only that key.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class Levelup: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public int level;
	[Column(Upgrade = true)]
	public int exp;
	[Column(Upgrade = true)]
	public int hp;
	[Column(Upgrade = true)]
	public string type;
	[Column(Upgrade = true)]
	public int count;
	[Column(Upgrade = true)]
	public string rank;

	/// <summary>
	/// The argument is cast to Levelup, so comparing against another type is not supported.
	/// </summary>
	public override bool Equals(object obj)
	{
        return ID.Equals(((Levelup)obj).ID);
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
