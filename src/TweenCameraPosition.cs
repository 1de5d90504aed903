/*
 * Moves a camera across a BoxCollider-sized area, with the tweened offset measured in collider
 * sizes rather than world units and applied with the sign flipped on x and y, while z keeps the
 * camera's current value.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("NGUI/Tween/Tween Camera Position")]
public class TweenCameraPosition : UITweener
{
    public Camera mCamera;
    public BoxCollider mBoxCollider;

    public Vector3 from;
    public Vector3 to;

    public Vector3 offset
    {
        get
        {
            if (mCamera != null)
            {
                return new Vector3(-mCamera.transform.localPosition.x / mBoxCollider.size.x, -mCamera.transform.localPosition.y / mBoxCollider.size.y, mCamera.transform.localPosition.z);
            }
            return Vector3.zero;
        }
        set
        {
            if (mCamera != null)
            {
                // Example: value.x 0.5 with a collider 800 wide puts the camera at x = -400; the z
                // of from and to is ignored.
                mCamera.transform.localPosition = new Vector3(-value.x * mBoxCollider.size.x, -value.y * mBoxCollider.size.y, mCamera.transform.localPosition.z);
            }
        }
    }

    void Awake()
    {
        mCamera = GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }
}
