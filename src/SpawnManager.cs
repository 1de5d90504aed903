/*
 * Builds the level's spawn items from spawnInfos and wakes each one when its info fires. InitC
 * either reuses items already listed or instantiates one item per info, a frame at a time,
 * reporting load progress and then calling onLoaded. OnTrigger finds items by ID and wakes each
 * once through WakeUp, which guards with the awake flag. Clear, also run on destroy, unsubscribes
 * OnTrigger and clears the info listeners. The class also answers lookups by ID, the enemy for a
 * group and whether an item is the last remaining target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers.Common;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class SpawnManager : SingletonScript<SpawnManager>
{
	public List<SpawnInfo> spawnInfos;
    public List<AbsSpawnItem> spawnItems;
	public Action onLoaded;
    
	public void Init()
	{
		StartCoroutine(InitC());
	}

	public System.Collections.IEnumerator InitC()
	{
        // When items already exist, they are reused. The infos are subscribed, each item's
        // generateTime is set to -1 and every non-static item is hidden. onLoaded is not called on
        // this path.
        if (spawnItems.Count > 0)
        {
            for (int i = 0 ; i < spawnInfos.Count ; i++)
            {
                var spawnInfo = spawnInfos[i];
                spawnInfo.Retain(OnTrigger);
            }
            
            for ( int i = 0 ; i < spawnItems.Count ; i++ )
            {
                var spawnItem = spawnItems[ i ];
                spawnItem.spawnInfo.generateTime = -1;
                if ( !(spawnItem is AbsSpawnStaticItem) )
                {
                    spawnItem.gameObject.SetActiveRecursively(false);
                }
            }
            yield break;
        }
        
		for (int i = 0; i < spawnInfos.Count; i++)
		{
			var spawnInfo = spawnInfos[i];
			// Null entries are skipped here and in Clear.
			if (spawnInfo != null)
			{
				spawnInfo.Retain(OnTrigger);
				Spawn(spawnInfo, false);
				// Adds i/n of the spawn share to the earlier progress; with 10 infos, i = 5 adds
				// half of sSpawnProgress. The last spawn reports (n-1)/n, never the full share.
				NGUIManager.Instance.SetProgress(NGUIManager.sPlayingProgress + NGUIManager.sSceneProgress + i * 1f / spawnInfos.Count * NGUIManager.sSpawnProgress, false);
				// Spawns one item per frame so loading does not stall a single frame.
				yield return null;
			}
		}
		
		if (onLoaded != null)
		{
			onLoaded();
		}
	}

	public void OnDestroy()
	{
		this.Clear();
	}

	public void Clear()
	{
		for (int i = 0; i < spawnInfos.Count; i++)
		{
			var spawnInfo = spawnInfos[i];
			if (spawnInfo == null) continue;
			spawnInfo.Release(OnTrigger);
			spawnInfo.ClearListening();
		}
	}

	public AbsSpawnItem GetSpawnItem(string id)
	{
		// A linear search that returns the first item whose info ID matches, or null when none
		// does.
		for (int i = 0; i < spawnItems.Count; i++)
		{
			var spawnItem = spawnItems[i];
			if (id.Equals(spawnItem.spawnInfo.ID))
			{
				return spawnItem;
			}
		}
		return null;
	}

	public AbsItem GetEnemy(AbsItem.Group group)
	{
		// Only ManBad gets an enemy, the player; every other group gets null.
		switch (group)
		{
			case AbsItem.Group.Item:
			case AbsItem.Group.Scene:
				break;
			case AbsItem.Group.ManBad:
				return GameManager.Instance.playerController;
			case AbsItem.Group.ManGood:
			case AbsItem.Group.Player:

				break;
		}
		return null;
	}

	public void Spawn(SpawnInfo spawnInfo, bool runInMissionBuilder = false)
	{
		try
		{
			// The path test is a substring match, so any path containing CarSpawner is skipped on
			// low system levels.
			if (spawnInfo.path.Contains("CarSpawner") && !SysInfoManager.IsSysLevelHighOrMid)
			{
				return;
			}

			var absSpawnItem = ResourcesProvider.InstantiateComponent<AbsSpawnItem>(spawnInfo.path);
			// For example, ID A1 on a CarController becomes _A1_CarController.
			absSpawnItem.name = "_" + spawnInfo.ID + "_" + absSpawnItem.GetType().Name;
			absSpawnItem.spawnInfo = spawnInfo;
			absSpawnItem.transform.parent = this.transform;
			// Starts unawake so that WakeUp runs its wake-up logic later.
			absSpawnItem.awake = false;

			if (absSpawnItem is AbsManController)
			{
				var absManController = (AbsManController)absSpawnItem;
				// Man controllers start uninitialised; in the mission builder, Init(true) runs at
				// once.
				absManController.inited = false;
				if (runInMissionBuilder)
				{
					absManController.Init(true);
				}
			}
            
			absSpawnItem.transform.position = spawnInfo.spawn_position.StrToVector3();
			absSpawnItem.transform.eulerAngles = spawnInfo.spawn_rotaion.StrToVector3();
			// Outside the mission builder, items stay inactive until triggered.
			absSpawnItem.gameObject.SetActiveRecursively(runInMissionBuilder);
			absSpawnItem.LoadFromSpawnInfo();
			this.spawnItems.Add(absSpawnItem);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.E(e);
		}
	}

	public void WakeUp(AbsSpawnItem spawnItem)
	{
		// The flag makes repeated triggers wake an item only once.
		if (!spawnItem.awake)
		{
			spawnItem.awake = true;
			spawnItem.WakeUp();
		}
	}

	public void OnTrigger(SpawnInfo spawnInfo)
	{
		for (int i = 0; i < spawnItems.Count; i++)
		{
			var spawnItem = spawnItems[i];
			// Every item with a matching ID is woken, and the info stops calling OnTrigger.
			if (spawnInfo.ID.Equals(spawnItem.spawnInfo.ID))
			{
				WakeUp(spawnItem);
				spawnInfo.StopListening(OnTrigger);
			}
		}
	}

    public bool IsLastTarget(AbsItem item)
    {
        int targetCount = 0;
        bool containsItem = false;
        for (int i = 0 ; i < spawnItems.Count ; i++)
        {
            var spawnItem = this.spawnItems[i];
            if (spawnItem != null)
            { 
                 // Counts enabled items tagged Target. The given item matches if it is one of
                 // them, or if it is a wrapper whose targetItem is one of them.
                 if (spawnItem.spawnInfo.tag.Equals("Target") && spawnItem.enabled)
                 {
                     targetCount ++;
                     if (spawnItem == item)
                     {
                         containsItem = true;
                     }
                     else if (item is WrapperManController && ((WrapperManController) item).targetItem == spawnItem)
                     {
                         containsItem = true;
                     }
                     else if (item is WrapperItem && ((WrapperItem) item).targetItem == spawnItem)
                     {
                         containsItem = true;
                     }
                 }
            }
        }
        // True only when exactly one target remains and it is this item; with two targets left,
        // the result is false.
        return targetCount == 1 && containsItem;
    }
}
