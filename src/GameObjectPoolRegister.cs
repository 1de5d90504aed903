/*
 * On Awake, adds this object to the GameObjectPool singleton unless isRegistered is set.
 */
using UnityEngine;

public class GameObjectPoolRegister : MonoBehaviour {
	public bool isRegistered;
	void Awake() {
		if (!isRegistered) {
			GameObjectPool.Instance.Add(gameObject);
		}
	}
}
