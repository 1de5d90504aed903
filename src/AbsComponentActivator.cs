/*
 * On Awake, calls the subclass's Enabled with true when SysInfoManager reports a high system
 * level, and with false otherwise.
 */
using UnityEngine;

using jalriNor.Unity;

public abstract class AbsComponentActivator : MonoBehaviour 
{

    public virtual void Awake()
    {
        if (SysInfoManager.IsSysLevelHigh)
        {
            Enabled(true);
        }
        else
        {
            Enabled(false);

        }
    }

    public abstract void Enabled(bool enabled);
    
}
