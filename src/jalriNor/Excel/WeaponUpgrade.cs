using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
/// <summary>
/// One upgrade step of a weapon part ("muzzle", "body", "scope" or "magazine"): its price and the
/// stats it adds.
/// </summary>
[Serializable]
public class WeaponUpgrade: IDataItem<string>
{
	[Column(IsPrimaryKey = true)]
	public string ID;
	[Column(Upgrade = true)]
	public string weapon_id;
	[Column(Upgrade = true)]
	public string type;
	[Column(Upgrade = true)]
	public string price_type;
	[Column(Upgrade = true)]
	public int price;
	[Column(Upgrade = true)]
	public int damage;
	[Column(Upgrade = true)]
	public int reload;
	[Column(Upgrade = true)]
	public int zoom;
	[Column(Upgrade = true)]
	public int stability;
	[Column(Upgrade = true)]
	public int cart;
	[Column(Upgrade = true)]
	public int rating;

	public override bool Equals(object obj)
	{
        return ID.Equals(((WeaponUpgrade)obj).ID);
	}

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
}
}
