/*
 * Describes one character's outfit as a row for the SQLite ORM: ID is the primary key, and every
 * other field is a string naming what fills one slot, each tagged Column(Upgrade = true). Equality
 * and IDataItem<string>.DataId both go through ID, so two objects with the same ID count as the
 * same character whatever their slots hold.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;

namespace jalriNor.Excel
{
    [Serializable]
    public class CharacterInfo : IDataItem<string>
    {
        /// <summary>
        /// 角色编号
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string ID;

        /// <summary>
        /// 帽子
        /// </summary>
        [Column(Upgrade = true)]
        public string hat;

        /// <summary>
        /// 衬衣里部
        /// </summary>
        [Column(Upgrade = true)]
        public string clothes_in;

        /// <summary>
        /// 衬衣外部
        /// </summary>
        [Column(Upgrade = true)]
        public string clothes_out;

        /// <summary>
        /// 裤子里部
        /// </summary>
        [Column(Upgrade = true)]
        public string pants_in;

        /// <summary>
        /// 裤子外部
        /// </summary>
        [Column(Upgrade = true)]
        public string pants_out;

        /// <summary>
        /// 鞋子
        /// </summary>
        [Column(Upgrade = true)]
        public string shoes;

        /// <summary>
        /// 胡须
        /// </summary>
        [Column(Upgrade = true)]
        public string beard;

        /// <summary>
        /// 头发
        /// </summary>
        [Column(Upgrade = true)]
        public string hair;

        /// <summary>
        /// 右手的武器
        /// </summary>
        [Column(Upgrade = true)]
        public string hand;

        /// <summary>
        /// 头部的饰品
        /// </summary>
        [Column(Upgrade = true)]
        public string head;

        /// <summary>
        /// 身体的饰品
        /// </summary>
        [Column(Upgrade = true)]
        public string accessory;

        /// <summary>
        /// 角色的附带物品
        /// </summary>
        [Column(Upgrade = true)]
        public string item;

        /// <summary>
        /// 道具
        /// </summary>
        [Column(Upgrade = true)]
        public string prop;

        public override bool Equals(object obj)
        {
            // obj must be a CharacterInfo and ID must be set for the comparison.
            CharacterInfo info = (CharacterInfo) obj;
            return ID.Equals(info.ID);
        }

        /// <summary>
        /// Ignore keeps this alias out of the table, since it reads and writes ID directly.
        /// </summary>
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
