/*
 * On mid or high system levels, this warms the child object pools and, once woken, releases a car
 * every few seconds. Each car comes from a random pool, starts at the spawner's pose and is pushed
 * along the spawner's facing every frame. It goes back to its pool after releaseTime. Each spawned
 * car runs its own move and release coroutines, started from this spawner.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;

public class CarSpawner : AbsSpawnItem
{
	public List<GameObjectRecycle> gameObjectRecycles;

	[SpawnInfo.MoreAttribute]
	public float duration = 3;
	[SpawnInfo.MoreAttribute]
	public float range = 0.5f;
	[SpawnInfo.MoreAttribute]
	public float releaseTime = 10f;
	[SpawnInfo.MoreAttribute]
	public Vector3 velocity = new Vector3( 0, 0, 20f);

	public override void Awake()
	{
		base.Awake();
		
		StartCoroutine(AwakeC());
	}

	public IEnumerator AwakeC()
	{
		if (SysInfoManager.IsSysLevelHighOrMid)
		{
			gameObjectRecycles = GetComponentsInChildren<GameObjectRecycle>().ToList();
			for (int i = 0; i < gameObjectRecycles.Count; i++)
			{
				var gor = gameObjectRecycles[i];
				// Caps each pool at 4 objects before warming it.
				gor.max = 4;
				gor.WarmUp();
				// Two end-of-frame waits between pools spread the warm-up over several frames.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
			}
		}
		for (int i = 0 ; i < gameObjectRecycles.Count ; i++)
		{
			var gor = gameObjectRecycles[ i ];
			gor.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// On lower system levels, not even the base wake-up runs, so the spawner stays idle.
	/// </summary>
	public override void WakeUp()
	{
		if (SysInfoManager.IsSysLevelHighOrMid)
		{
			base.WakeUp();
			Spawn();
		}
	}

	// 每隔一定时间生成车辆
	public void Spawn()
	{
		StartCoroutine(SpawnC());
	}

	public IEnumerator SpawnC()
	{
		// Runs for the spawner's lifetime; when Retain gives null, that tick spawns nothing.
		while (true)
		{
			var goRecycleItem = Retain();
			if (goRecycleItem != null)
			{
				goRecycleItem.go.SetActiveRecursively(true);
				UnityHelper.SetLayer(goRecycleItem.go.transform, gameObject.layer);

				goRecycleItem.go.transform.position = transform.position;
				goRecycleItem.go.transform.rotation = transform.rotation;
				Move(goRecycleItem.go);
				Release(goRecycleItem, releaseTime);
			}
		    
			// The interval is drawn from duration ± range; the defaults 3 and 0.5 give 2.5 to 3.5
			// seconds.
			yield return new WaitForSeconds(duration + Random.Range(-range, range));
		}
	}
	
	private GameObjectRecycle.GoRecycleItem Retain()
	{
		// The int overload of Random.Range excludes the max, so the index covers 0 to Count-1.
		var gor = gameObjectRecycles[Random.Range(0, gameObjectRecycles.Count)];
		return gor.Retain();
	}

	private void Release(GameObjectRecycle.GoRecycleItem goRecycleItem, float time)
	{
		StartCoroutine(ReleaseC(goRecycleItem, time));
	}

	private IEnumerator ReleaseC(GameObjectRecycle.GoRecycleItem goRecycleItem, float time)
	{
		yield return new WaitForSeconds(time);
		goRecycleItem.Release();
	}

	private void Move(GameObject go)
	{
		StartCoroutine(MoveC(go));
	}

	private IEnumerator MoveC(GameObject go)
	{
		var target = transform;
		var t = go.transform;
		// Keeps moving until the object goes inactive.
		while (go.active)
		{
			var position = t.position;
			// Velocity is in the spawner's local frame, read fresh each frame. The default
			// (0,0,20) moves 20 units per second along the spawner's forward.
			position += target.rotation * velocity * Time.deltaTime;
			t.position = position;
		    yield return null;
		}
	}
}
