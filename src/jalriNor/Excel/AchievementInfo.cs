/*
 * Holds one achievement row for the SQLite ORM, keyed by id, plus a parsed form of its condition
 * text. Init turns condition into a GameContextBoolExpression and IsDone evaluates it; the
 * expression is marked Ignore so it is not stored.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Cs;

namespace jalriNor.Excel
{
    [Serializable]
    public class AchievementInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] 
        public string group_id;

        [Column(Upgrade = true)] 
        public string name;

        [Column(Upgrade = true)] 
        public string description;

        [Column(Upgrade = true)] 
        public string condition;

        [Column(Upgrade = true)] 
        public string reward_id;

        [Column(Upgrade = true)] 
        public int reward_count;

        [Column(Upgrade = true)] 
        public bool isComplete;

        /// <summary>
        /// Carries no Column attribute, unlike the fields above.
        /// </summary>
        public bool is_rewarded;

        [Column(Ignore = true)]
        public GameContextBoolExpression expression;

        public override bool Equals(object obj)
        {
            AchievementInfo info = (AchievementInfo)obj;
            // Equality is by id alone; obj must be an AchievementInfo.
            return id.Equals(info.id);
        }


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

        public void Init()
        {
            try
            {
                // A condition that fails to parse is logged and leaves expression as it was, null
                // on a fresh object, so IsDone then returns false.
                expression = GameContextBoolExpression.Get(condition);
            }
            catch (Exception e)
            {
                jalriNor.Devs.Logger.E(e);
            }
        }

        public bool IsDone()
        {
            if (expression != null)
                return expression.Value();
            return false;
        }
    }
}
