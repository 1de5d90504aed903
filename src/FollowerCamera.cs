/*
 * Each frame, sets the camera rigidly to the target's rotation times an Euler offset, with the
 * position offset rotated into that frame. At start it registers on the target's
 * FollowerCameraTarget, adding one if needed.
 */
using UnityEngine;
using jalriNor.Unity.GameObjects;
using jalriNor.Devs;

public class FollowerCamera : MonoBehaviour {
	public GameObject target;
	public Vector3 targetPositionOffset;
	public Vector3 targetRotationOffset;
	
	// Use this for initialization
	void Start () {
		InitTarget();
	}
	
	// Update is called once per frame
	void Update () {
		if (target) {
			transform.rotation = target.transform.rotation * Quaternion.Euler(targetRotationOffset);
			transform.position = transform.rotation * targetPositionOffset + target.transform.position;
		}
	}
	
	public void InitTarget() {
		if (target) {
			FollowerCameraTarget followerCameraTarget = target.GetComponentOrNew<FollowerCameraTarget>();
			followerCameraTarget.followerCamera = this;
		}
	}
}
