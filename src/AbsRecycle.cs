using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of up to max copies of originObj, kept hidden until retained. The copies stand apart from this object, so
/// that showing or hiding the object that holds the pool (a car spawner woken, or hiding its pools) leaves them be.
/// </summary>
public abstract class AbsRecycle<TItem> : MonoBehaviour where TItem : AbsRecycleItem
{
	public GameObject originObj;

	public int max = 5;

	public List<TItem> recycleItems = new List<TItem>();

	public virtual void Awake()
	{
	}

	public abstract TItem NewRecycleItem(Object newObj);

	/// <summary>
	/// Creates copies until the pool holds max of them.
	/// </summary>
	public void WarmUp()
	{
		while (recycleItems.Count < max)
		{
			recycleItems.Add(NewItem());
		}
	}

	/// <summary>
	/// A free item, marked in use; a new copy while below max; null when all are in use.
	/// </summary>
	public TItem Retain()
	{
		for (int i = 0; i < recycleItems.Count; i++)
		{
			TItem item = recycleItems[i];
			if (!item.IsUsing())
			{
				item.Retain();
				return item;
			}
		}
		if (recycleItems.Count < max)
		{
			TItem item = NewItem();
			recycleItems.Add(item);
			item.Retain();
			return item;
		}
		return null;
	}

	private TItem NewItem()
	{
		GameObject go = (GameObject)Instantiate(originObj);
		go.name = originObj.name;
		go.SetActiveRecursively(false);
		return NewRecycleItem(go);
	}
}
