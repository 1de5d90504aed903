/*
 * Spins targetTrans, or this transform if none is set, by velocity degrees per second. It uses
 * RealTime.deltaTime when realTime is on and Time.deltaTime otherwise.
 */
using UnityEngine;
using jalriNor.Devs;

public class GameObjectRotater : MonoBehaviour {
	public Transform targetTrans;
	public Vector3 velocity;

	public bool realTime = true;
	
	// Use this for initialization
	void Start () {
		if (targetTrans == null) {
			targetTrans = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (realTime) {
			targetTrans.Rotate(velocity * RealTime.deltaTime);
		} else {
			targetTrans.Rotate(velocity * Time.deltaTime);
		}
	}
}
