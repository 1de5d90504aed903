/*
 * Puts the camera once behind its target, tilted down by viewAngle and sharing the target's yaw,
 * then each frame casts a forward ray and draws it.
 */
using UnityEngine;
using jalriNor.Devs;

public class CameraFollow : MonoBehaviour {
    public GameObject target;
    public float zoomSpeed = 0.5f;
    public float movingSpeed = 1f;
    public float rotateSpeed = 1f;
    public float distance = 1f;

    public float viewAngle = 20f;

    // Use this for initialization
    void Start() {
        if (target) {
            transform.rotation = Quaternion.Euler(viewAngle, target.transform.rotation.eulerAngles.y, 0);
            // Rotating (0,0,-distance) by the camera's own rotation places it behind the target
            // along its view; with distance 1 and viewAngle 20 that is about 0.34 up and 0.94
            // back.
            transform.position = transform.rotation * new Vector3(0, 0, -distance) + target.transform.position;
        }
    }

    // Update is called once per frame
    void Update() {
        int pLayerMask = 1 << 8;
        // Every bit set except bit 8, so the raycast ignores only layer 8.
        int layerMask = ~pLayerMask;
        RaycastHit hit;
        // Does the ray intersect any objects excluding layer 8
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity, layerMask)) {
            Dev.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
        } else {
            Dev.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 1000, Color.white);
        }
    }
}
