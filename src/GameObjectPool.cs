/*
 * Scene-wide registry of GameObjects looked up by name, reached through a singleton. Instance
 * reuses or creates an object named _GameObjectPool and gets or adds the component. Awake
 * overwrites the static, so the most recently woken pool is current.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity.GameObjects;

public class GameObjectPool : MonoBehaviour {
	private static GameObjectPool sGameObjectPool;
	
	public static GameObjectPool Instance {
		get {
			if (sGameObjectPool == null) {
				GameObject go = GameObjectExtensions.FindOrNew("_GameObjectPool");
				sGameObjectPool = go.GetComponentOrNew<GameObjectPool>();
			}
			return sGameObjectPool;
		}
	}
	
	public List<GameObject> gameObjects;
	
	void Awake() {
		sGameObjectPool = this;
		if (gameObjects == null) {
			gameObjects = new List<GameObject>();
		}
	}

	void OnDestroy() {
		// Clears the static only if it still points here, so destroying an older pool does not
		// drop a newer one.
		if (sGameObjectPool == this) {
			sGameObjectPool = null;
		}
	}
	
	public T FindComponent<T>(string name) where T : Component {
		// Misses fall back to a scene search through GetGameObject, and the component is added if
		// absent.
		GameObject go = GameObjectExtensions.GetGameObject(name, gameObjects);
		return go.GetComponentOrNew<T>();
	}
	
	public Component FindComponent(string name, Type type) {
		GameObject go = GameObjectExtensions.GetGameObject(name, gameObjects);
		return go.GetComponentOrNew(type);
	}
	
	public GameObject Find(string name) {
		return GameObjectExtensions.GetGameObject(name, gameObjects);
	}
	
	public void Add(GameObject go) {
		gameObjects.Add(go);
	}
	
	public void Remove(GameObject go) {
		gameObjects.Remove(go);
	}
}
