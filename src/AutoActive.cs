/*
 * On Awake, sets this object and its children to the active flag.
 */
using UnityEngine;
using jalriNor.Unity;

public class AutoActive : MonoBehaviour {
	public bool active;
	void Awake() {
		gameObject.SetActiveRecursively(active);
	}
}
