/*
 * Holds one row of the daily points task table for the ORM. ID is the primary key, read and
 * written through DataId, and two rows are equal when their IDs match.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel {
	/// <summary>
	/// 每日积分任务
	/// </summary>
	[System.Serializable]
	public class TaskInfo : IDataItem<string> {
		[Column(IsPrimaryKey = true)]
		public string ID;
		[Column(Upgrade = true)]
		public string name;
		[Column(Upgrade = true)]
		public string description;
		[Column(Upgrade = true)]
		public string condition;

		public override bool Equals(object obj)
		{
			return this.ID.Equals(((TaskInfo)obj).ID);
		}
		[Column(Ignore = true)]
		public virtual string DataId { get{return this.ID;} set{this.ID = value;} }
	}
}
