/*
 * Each frame draws the object's local right, up and forward axes as red, green and blue rays
 * through Dev.DrawRay.
 */
using UnityEngine;

public class CameraDebug : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Dev.DrawRay(gameObject.transform.position, gameObject.transform.right, Color.red);
		Dev.DrawRay(gameObject.transform.position, gameObject.transform.up, Color.green);
		Dev.DrawRay(gameObject.transform.position, gameObject.transform.forward, Color.blue);
	}
}
