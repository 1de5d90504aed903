/*
 * A MonoBehaviour with empty Start and Update and no fields.
 */
using jalriNor.Unity;
using UnityEngine;

public class SceneMap : MonoBehaviour {
	void Start() {}
	void Update() {}

}
