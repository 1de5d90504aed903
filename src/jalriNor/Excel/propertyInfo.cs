/*
 * Holds hp, attack and rage values keyed by ID. It also has a currentHp field that starts at 0 and
 * carries an Ignore column attribute. DataId reads and writes ID.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

namespace jalriNor.Excel
{
[Serializable]
public class PropertyInfo: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public int hp;
	[Column(Upgrade = true)]
	public int attack;
	[Column(Upgrade = true)]
	public float rage;

	[Column(Ignore = true)]
	public int currentHp = 0;

	/// <summary>
	/// Equality compares IDs only, so two rows with different stats but the same ID are equal.
	/// </summary>
	public override bool Equals(object obj)
	{
        return ID.Equals(((PropertyInfo)obj).ID);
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
