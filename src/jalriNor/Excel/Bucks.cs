/*
 * One bucks entry read by the SQLite ORM, keyed by id, with price text, amount, icon, ad-free flag
 * and VIP points. Equality and DataId both go through id.
 */
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Cs;
using System;

namespace jalriNor.Excel
{
    [Serializable]
    public class Bucks : IDataItem<string>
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

        public override bool Equals(object obj)
        {
            Bucks info = (Bucks)obj;
            return id.Equals(info.id);
        }

        /// <summary>
        /// Exposes id through IDataItem&lt;string&gt; and is marked Ignore so it is not stored as a
        /// second column.
        /// </summary>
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
    }
}
