/*
 * Pool entries pair a GameObject with its component T; retaining shows the object tree and
 * releasing hides it. The pool calls WarmUp right after the base Awake.
 */
using System;
using UnityEngine;
using jalriNor.Devs;

[Serializable]
public class CompRecycleItem<T> : AbsRecycleItem {
    public GameObject go;
    public T comp;
    public bool isUsing;

    public override void Retain() {
        isUsing = true;
        go.SetActiveRecursively(true);
    }
    public override void Release() {
        isUsing = false;
        go.SetActiveRecursively(false);
    }
    public override bool IsUsing() {
        return isUsing;
    }
}

public class CompRecycle<T> : AbsRecycle<CompRecycleItem<T>> where T : Component {
    public override void Awake() {
        base.Awake();
        WarmUp();
    }
    public override CompRecycleItem<T> NewRecycleItem(UnityEngine.Object newObj) {
        CompRecycleItem<T> recycleItem = new CompRecycleItem<T>();
        // newObj must be a GameObject or the cast throws, and comp is null when the object has no
        // T.
        recycleItem.go = (GameObject)newObj;
        recycleItem.comp = recycleItem.go.GetComponent<T>();
        return recycleItem;
    }
}
