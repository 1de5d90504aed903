/*
 * Singleton pool of Bullet components. Instance finds or creates a GameObject named
 * "_BulletRecycle", adds the component to it if it is missing, and caches the result. Awake keeps
 * the first instance and removes any later one, either the whole GameObject or just the component,
 * as IsDestroyGameObject decides.
 */
using System;
using UnityEngine;

public class BulletRecycle : CompRecycle<Bullet>
{
	protected static BulletRecycle sInstance;

	public bool IsDontDestroy;

	public bool IsDestroyGameObject;

	public static BulletRecycle Instance
	{
		get
		{
			if (BulletRecycle.sInstance == null)
			{
				GameObject gameObject = GameObject.Find("_" + typeof(BulletRecycle).Name);
				if (gameObject == null)
				{
					gameObject = new GameObject("_" + typeof(BulletRecycle).Name);
				}
				BulletRecycle bulletRecycle = gameObject.GetComponent<BulletRecycle>();
				if (bulletRecycle == null)
				{
					bulletRecycle = gameObject.AddComponent<BulletRecycle>();
				}
				BulletRecycle.sInstance = bulletRecycle;
				return bulletRecycle;
			}
			return BulletRecycle.sInstance;
		}
	}

	public override void Awake()
	{
		if (BulletRecycle.sInstance == null || BulletRecycle.sInstance == this)
		{
			BulletRecycle.sInstance = this;
		}
		else if (this.IsDestroyGameObject)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
		// This runs even for a duplicate that is already queued for destruction, and base.Awake
		// still runs after it.
		if (this.IsDontDestroy)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		base.Awake();
	}
}
