/*
 * Row for the SQLite ORM keyed by id that pairs an item_id, count and icon with up to four
 * collection_NN entries, each with its own count field. Equality and DataId both use id only.
 */
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Cs;
using System;

namespace jalriNor.Excel
{
    [Serializable]
    public class CollectionInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] 
        public string item_id;

        [Column(Upgrade = true)] 
        public int item_count;

        [Column(Upgrade = true)] 
        public string item_icon;

        /// <summary>
        /// The four numbered slots follow one pattern: a name column and a matching _count column.
        /// </summary>
        [Column(Upgrade = true)] 
        public string collection_01;

        [Column(Upgrade = true)] 
        public int collection_01_count;

        [Column(Upgrade = true)] 
        public string collection_02;

        [Column(Upgrade = true)] 
        public int collection_02_count;

        [Column(Upgrade = true)] 
        public string collection_03;

        [Column(Upgrade = true)] 
        public int collection_03_count;

        [Column(Upgrade = true)] 
        public string collection_04;

        [Column(Upgrade = true)] 
        public int collection_04_count;

        public override bool Equals(object obj)
        {
            CollectionInfo info = (CollectionInfo)obj;
            return id.Equals(info.id);
        }

        /// <summary>
        /// DataId is marked Ignore, so only id is stored.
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
