/*
 * Holds one row of the VIP level table for the ORM. ID is the primary key, read and written
 * through DataId, and the other columns carry the level's name, description, float bonus values,
 * daily extra item id, count and icon, point value and condition text. Two rows compare equal by
 * ID alone.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel {
	/// <summary>
	/// VIP等级信息
	/// </summary>
	[System.Serializable]
	public class VipInfo : IDataItem<string> {
		[Column(IsPrimaryKey = true)]
		public string ID;
		[Column(Upgrade = true)]
		public string name;
		[Column(Upgrade = true)]
		public string description;
		[Column(Upgrade = true)]
		public float mission_extra;
		[Column(Upgrade = true)]
		public string daily_extra_id;
		[Column(Upgrade = true)]
		public int daily_extra_count;
		[Column(Upgrade = true)]
		public string daily_extra_icon;
		[Column(Upgrade = true)]
		public float diamond_extra;
		[Column(Upgrade = true)]
		public float slowmotion_extra;
		[Column(Upgrade = true)]
		public int vip_point;
		[Column(Upgrade = true)]
		public string condition;

		public override bool Equals(object obj)
		{
			return this.ID.Equals(((VipInfo)obj).ID);
		}
		[Column(Ignore = true)]
		public virtual string DataId { get{return this.ID;} set{this.ID = value;} }
	}
}
