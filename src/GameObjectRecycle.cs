/*
 * Pool entries wrapping a bare GameObject. Retain only flags an entry, while Release also hides
 * the object tree if it still exists.
 */
using System;
using UnityEngine;

public class GameObjectRecycle : AbsRecycle<GameObjectRecycle.GoRecycleItem> {
	[Serializable]
	public class GoRecycleItem : AbsRecycleItem {
		public GameObject go;
		public bool isUsing;

		public override void Retain() {
			isUsing = true;
		}
		
		public override void Release() {
			if (go != null) {
				go.SetActiveRecursively(false);
			}
			isUsing = false;
		}
		
		public override bool IsUsing() {
			return isUsing;
		}
	}
	
	public override GoRecycleItem NewRecycleItem(UnityEngine.Object newObj) {
		// newObj must be a GameObject or the cast throws.
		return new GoRecycleItem() { go = (GameObject)newObj };
	}
}
