/*
 * Keeps a pool of reusable visual effects, one recycler per child, looked up by the name of the
 * object each recycler copies. At startup the children are switched off, and the recyclers are
 * warmed one at a time over several frames. A play request takes an item from a pool, places it
 * and starts its particles. After the given time it stops and clears them, moves the item back
 * under its pool and releases it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

public class EffectManager : SingletonScript<EffectManager>
{
	public int maxEffectCount = 30;
	public List <GameObjectRecycle> goRecycles;
	public Transform _transform;
	public int currentEffectCount;
	
	public override void Awake()
	{
		base.Awake();
		_transform = transform;
		goRecycles = GetComponentsInChildren<GameObjectRecycle>().ToList();
	}
	
	void Start()
	{
		// Deactivating recursively and then reactivating only the child leaves each pool root
		// active while everything beneath it stays hidden until it is played.
		for (int i = 0; i < _transform.GetChildCount(); i++) {
			_transform.GetChild(i).gameObject.SetActiveRecursively(false);
			_transform.GetChild(i).gameObject.SetActive(true);
		}
		StartCoroutine(WarmUpC());
	}

	/// <summary>
	/// Waiting three frames between recyclers spreads the warm-up cost across frames instead of one
	/// spike.
	/// </summary>
	public IEnumerator WarmUpC()
	{
		for (int i = 0; i < goRecycles.Count; i++) {
			var goRecycle = goRecycles[i];
			goRecycle.WarmUp();
			yield return null;
			yield return null;
			yield return null;
		}
		yield return null;
	}

	public void WarmUp(string effectType)
	{
		var goRecycle = GetEffectRecycle(effectType);
		if (goRecycle != null) {
			goRecycle.WarmUp();
		}
	}
	
	/// <summary>
	/// A linear scan that returns the first recycler whose source object name matches exactly. An
	/// unknown name yields null, which every caller treats as "do nothing".
	/// </summary>
	public GameObjectRecycle GetEffectRecycle(string effectType) {
		var key = effectType.ToString();
		for (int i = 0; i < goRecycles.Count; i++) {
			var goRecycle = goRecycles[i];
			if (goRecycle.originObj.name.Equals(key)) {
				return goRecycle;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The returned item stays taken from the pool until the caller releases it.
	/// </summary>
	public GameObjectRecycle.GoRecycleItem GetEffect(string effectType)
	{
		var goRecycle = GetEffectRecycle(effectType);
		if (goRecycle != null) {
			return goRecycle.Retain();
		}
		return null;
	}

	/// <summary>
	/// On devices below the mid system level no effect is shown at all.
	/// </summary>
	public void Play(string effectType, Vector3 position, Vector3 euler, Transform parent = null, float time = 1f)
	{
		if (SysInfoManager.IsSysLevelHighOrMid) {
			StartCoroutine(PlayC(effectType, position, euler, parent, time));
		}
	}

	public IEnumerator PlayC(string effectType, Vector3 position, Vector3 euler, Transform parent = null, float time = 1f)
	{
		var goRecycle = GetEffectRecycle(effectType);
		if (goRecycle != null) {
			var goRecycleItem = goRecycle.Retain();
			if (goRecycleItem != null && goRecycleItem.go != null) {
				goRecycleItem.go.transform.position = position;
				goRecycleItem.go.transform.eulerAngles = euler;
				if (parent != null) {
					goRecycleItem.go.transform.parent = parent;
				}
				goRecycleItem.go.SetActiveRecursively(true);

				var particleEmiters = goRecycleItem.go.GetComponentsInChildren<ParticleEmitter>();
				for (int i = 0; i < particleEmiters.Length; i++) {
					var pe = particleEmiters[i];
					if (pe != null) {
						pe.enabled = true;
						pe.emit = true;
					}
				}
				
				var particleSystems = goRecycleItem.go.GetComponentsInChildren<ParticleSystem>();
				for (int i = 0; i < particleSystems.Length; i++) {
					var ps = particleSystems[i];
					if (ps != null) {
						ps.enableEmission = true;
						ps.Play();
					}
				}
				
				// Particles keep emitting for this many scaled seconds; with the default of 1 the
				// effect lasts one second before it is stopped.
				yield return new WaitForSeconds(time);
				
				for (int i = 0; i < particleEmiters.Length; i++) {
					var pe = particleEmiters[i];
					if (pe != null) {
						pe.enabled = false;
					}
				}
				
				for (int i = 0; i < particleSystems.Length; i++) {
					var ps = particleSystems[i];
					if (ps != null) {
						ps.enableEmission = false;
						ps.Clear();
					}
				}
				
				// Re-parenting to the pool before release keeps the item from being destroyed
				// along with the parent it was attached to.
				if (parent != null) {
					goRecycleItem.go.transform.parent = goRecycle.transform;
				}
				goRecycleItem.Release();
			} else {
				yield return null;
			}
		}
	}
}
