/*
 * On Awake, hides this object and its children unless SysInfoManager reports a high system level.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameObjectActive : MonoBehaviour {
	void Awake() {
		if (!SysInfoManager.IsSysLevelHigh) {
			gameObject.SetActiveRecursively(false);
		}
	}
}
