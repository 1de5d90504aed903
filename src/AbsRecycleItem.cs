/*
 * Pool entry contract: Retain claims an entry, Release frees it, and IsUsing reports its state.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AbsRecycleItem {
    public abstract void Retain();
    
    public abstract void Release();

    public abstract bool IsUsing();
}
