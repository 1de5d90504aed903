/*
 * Describes an offer row keyed by key and ties it to a background timer named "TIMER_LTO_" plus
 * the key. Init does its work once per instance: if the row is marked as offering and no timer by
 * that name exists, it starts one through Offering(true). Offering switches the offer on or off.
 * On, it adds or updates the timer from time and trigger; off, it removes the timer. Either way it
 * then writes the row back through GameData. GetTimeStr returns the timer's text, or null when no
 * timer is held.
 */
using System;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;
using jalriNor.Excel;

using jalriNor.Unity;

namespace jalriNor.Excel
{
[Serializable]
public class LtoInfo : IDataItem<string>
{
    public const int TYPE_MISSION = 1;
    public const int TYPE_48H = 2;
    public const int TYPE_DAILY = 3;
    public const int TYPE_WEAPON = 4;

    public const string TRIGGER_48H = "48H";

    [Column(IsPrimaryKey = true)]
    public string key;
    [Column(Upgrade = true)]
    public string name;
    [Column(Upgrade = true)]
    public string description;
    [Column(Upgrade = true)]
    public int time;
    [Column(Upgrade = true)]
    public int type;
    [Column(Upgrade = true)]
    public string price;
    [Column(Upgrade = true)]
    public float price_count;
    [Column(Upgrade = true)]
    public string discount;
    [Column(Upgrade = true)]
    public int vip_point;
    [Column(Upgrade = true)]
    public string trigger;
    [Column(Upgrade = true)]
    public string icon;

    public bool is_offering;

    [Column(Ignore = true)]
    public TimeProvider.BgTimer bgTimer;

    /// <summary>
    /// Makes Init's timer lookup happen only on its first call for this instance.
    /// </summary>
    [Column(Ignore = true)]
    private bool inited;

    public override bool Equals(object obj)
    {
        return key.Equals(((LtoInfo)obj).key);
    }

    #region IDataItem 成员

    /// <summary>
    /// The DataId.
    /// </summary>
    [Column(Ignore = true)]
    public virtual string DataId
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
        }
    }

    #endregion

    public void Init()
    {
        if (!inited)
        {
            inited = true;
            if (is_offering)
            {
                bgTimer = SingletonScript<TimeProvider>.Instance.GetBgTimer("TIMER_LTO_" + key);
                // If an offering row has no timer, Offering(true) creates one and also saves the
                // row.
                if (bgTimer == null) 
                {
                    Offering(true);
                }
            }
        }
    }

    public void Offering(bool offering)
    {
        is_offering = offering;
        if (offering)
        {
            bgTimer = SingletonScript<TimeProvider>.Instance.AddOrUpdateBgTimer("TIMER_LTO_" + key, time, 0, 0, trigger);
        }
        else
        {
            SingletonScript<TimeProvider>.Instance.RemoveBgTimer("TIMER_LTO_" + key);
            bgTimer = null;
        }
        // Saving runs in both branches, so the stored is_offering always follows the latest call.
        GameData.Instance.Update<LtoInfo>(this);
    }

    public string GetTimeStr()
    {
        if (bgTimer != null)
        {
            return bgTimer.GetTimeStr();
        }
        return null;
    }
}
}
