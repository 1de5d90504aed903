/*
 * Back-reference that a FollowerCamera sets on the object it follows.
 */
using UnityEngine;

public class FollowerCameraTarget : MonoBehaviour {
	public FollowerCamera followerCamera;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
