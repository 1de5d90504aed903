/*
 * A daily challenge row whose progress is measured as growth, since the last Reset, of a
 * GameContext int preference named target_key. Reset snapshots the counter into init_value and
 * clears is_rewarded; IsDone compares the gain with target_value.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Cs;

namespace jalriNor.Excel
{
    [Serializable]
    public class DailyChallengeInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)] 
        public int group_id;

        [Column(Upgrade = true)] 
        public string name;

        [Column(Upgrade = true)] 
        public string description;

        [Column(Upgrade = true)] 
        public string icon;

        [Column(Upgrade = true)] 
        public string target_key;

        [Column(Upgrade = true)] 
        public int target_value;

        [Column(Upgrade = true)] 
        public string target_type;

        [Column(Upgrade = true)] 
        public string reward_id;

        [Column(Upgrade = true)] 
        public int reward_count;

        /// <summary>
        /// Not tagged as a Column; holds the snapshot taken by Reset.
        /// </summary>
        public int init_value;

        public bool is_rewarded;

        public override bool Equals(object obj)
        {
            DailyChallengeInfo info = (DailyChallengeInfo)obj;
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
         
        }

        public void Reset()
        {
            is_rewarded = false;
            init_value = GameContext.Instance.GetKvPref<int>(target_key);
        }

        public bool IsDone()
        { 
            // Example: counter 30 at Reset and target_value 10; at 39 the gain is 9 and the result
            // false, at 40 it is 10 and true.
            return target_value <= GameContext.Instance.GetKvPref<int>(target_key) - init_value;
        }
    }
}
