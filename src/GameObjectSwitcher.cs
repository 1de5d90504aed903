/*
 * While enabled, flips every time seconds between showing group1 with group2 hidden and the
 * reverse, starting from the current state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectSwitcher : MonoBehaviour {
	public List<GameObject> group1;
	public List<GameObject> group2;

	public float time;

	public bool state;

	void OnEnable() {
		// Started by name so that OnDisable can stop it with the same string; re-enabling starts
		// it again.
		this.StartCoroutine("SwitchC");
	}

	void OnDisable() {
		StopCoroutine("SwitchC");
	}

	IEnumerator SwitchC() {
        while (enabled) {
            for (int i = 0; i < group1.Count; i++) {
                group1[i].SetActiveRecursively(state);
            }
            for (int i = 0; i < group2.Count; i++) {
                group2[i].SetActiveRecursively(!state);
            }
            state = !state;
            yield return new WaitForSeconds(time);
        }
	}
}
