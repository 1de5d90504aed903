/*
 * Keeps the camera at a location object's position, aimed at a point offset from a target, and can
 * jolt it out and back along a random direction. Writing Shake starts a jolt, and LateUpdate then
 * runs one of three branches each frame: shaking, the single frame that ends a shake, or idle
 * following.
 */
using System;
using UnityEngine;

public class CameraShake : MonoBehaviour {
    
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    public bool started;
    public float shake;
    public GameObject location;
    
    public GameObject target;
    public Vector3 targetPositionOffset;
    Vector3 targetPosition;
    public Vector3 initPosition;
    public Vector3 dir;
    public float initShake;
    public float proccess;
    Transform selfTransform, locationTransform, targetTransform;

    Vector3 lastTargetPosition;

    public float Shake {
        // Any positive value starts a shake lasting value/decreaseFactor seconds; for example, 1
        // with decreaseFactor 1 lasts one second.
        set {
            started = true;
            shake = value;
        }
    }
    
    void Awake() {
        selfTransform = transform;
        // location and target must be assigned before Awake, because their transforms are cached
        // here.
        locationTransform = location.transform;
        targetTransform = target.transform;
    }
    
    void LateUpdate() {
        // Smoothed aim point, moving from last frame's aim toward the current target point at a
        // rate of deltaTime*5. While a shake is running it is replaced below by the unsmoothed
        // point.
        targetPosition = Vector3.Lerp(lastTargetPosition, targetTransform.rotation * targetPositionOffset + targetTransform.position, Time.deltaTime * 5f);
        // When timeScale is 0 the shake freezes, because shake only decreases inside this branch.
        if (shake > 0 && Time.timeScale > 0) {
            // On the first shaking frame this captures the starting strength, a random direction
            // and the resting local position.
            if (initShake <= 0) {
                initShake = shake;
                dir = UnityEngine.Random.onUnitSphere;
                initPosition = selfTransform.localPosition;
            }

            // Triangle profile that peaks midway. With initShake 1, shake values 1, 0.5 and 0 give
            // offsets 0, 0.5 and 0, so the camera moves out and returns to rest.
            proccess = initShake / 2 - Mathf.Abs(shake - initShake / 2);
            selfTransform.localPosition = initPosition + dir * proccess * shakeAmount;
            shake -= Time.deltaTime * decreaseFactor;
            
            targetPosition = targetTransform.rotation * targetPositionOffset + targetTransform.position;
            selfTransform.LookAt(targetPosition);

            lastTargetPosition = targetPosition;
        } else if (started) {
            started = false;
            shake = 0;
            selfTransform.position = locationTransform.position;
            selfTransform.LookAt(targetPosition);
            lastTargetPosition = targetPosition;
        } else {
            selfTransform.position = locationTransform.position;
            initShake = 0;
            dir = Vector3.zero;
            selfTransform.LookAt(targetPosition);
            lastTargetPosition = targetPosition;
        }
    }
}
