/*
 * Holds a component and, on Awake, tests it together with SysInfoManager.IsSysLevelHigh.
 */
using UnityEngine;
using jalriNor.Unity;

public class ComponentActivator : MonoBehaviour {
	public Component comp;

	void Awake() {
		if (comp != null && SysInfoManager.IsSysLevelHigh) {
		}
	}
}
