/*
 * A daily reward row keyed by id with a primary reward and an alternative one. The three Get
 * methods apply the same test, so id, count and icon always come from the same pair: when
 * reward_id contains the text Weapon and GameData reports a count above zero for that item, they
 * return reward_id2, reward_count2 and icon2; otherwise the primary values.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Cs;

namespace jalriNor.Excel
{
    [Serializable]
    public class DailyRewardInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] 
        public string name;

        [Column(Upgrade = true)] 
        public string description;


        [Column(Upgrade = true)] 
        public string icon;

        [Column(Upgrade = true)] 
        public string icon2;

        [Column(Upgrade = true)] 
        public string reward_id;

        [Column(Upgrade = true)] 
        public int reward_count;

        [Column(Upgrade = true)]
        public string reward_id2;

        [Column(Upgrade = true)]
        public int reward_count2;

        public override bool Equals(object obj)
        {
            DailyRewardInfo info = (DailyRewardInfo)obj;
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

        public string GetRewardId()
        {
            // Contains is case-sensitive, and only reward_id is tested, never reward_id2.
            if (reward_id.Contains("Weapon"))
                if(GameData.Instance.GetItemInfo(reward_id).count > 0)
                    return reward_id2;
            return reward_id;
        }


        /// <summary>
        /// Example: a Weapon reward whose item count is 1 yields reward_count2; at count 0 it
        /// yields reward_count.
        /// </summary>
        public int GetRewardCount()
        {
            if (reward_id.Contains("Weapon"))
                if (GameData.Instance.GetItemInfo(reward_id).count > 0)
                    return reward_count2;
            return reward_count;
        }
  
        public string GetRewardIcon()
        {
            if (reward_id.Contains("Weapon"))
                if (GameData.Instance.GetItemInfo(reward_id).count > 0)
                    return icon2;
            return icon;
        }


    }
}
