/*
 * Tweens an orthographic camera's zoom, defined as one over orthographicSize, so the interpolation
 * is linear in zoom rather than in size.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Scale")]
public class TweenCameraScale : UITweener
{
    public Camera mCamera;

    public float from;
    public float to;

    public float offset
    {
        get
        {
            if (mCamera != null)
            {
                if (mCamera.orthographicSize > 0)
                    return 1 / mCamera.orthographicSize;
                return 0;
            }
            return 0;
        }
        set
        {
            if (mCamera != null)
            if (value > 0)    
            {
                    // Example: from 1 to 2 at factor 0.5 gives zoom 1.5 and size about 0.667.
                    mCamera.orthographicSize = 1/value;
            }
            else
            {
                mCamera.orthographicSize = 0;
            }
        }
    }

    void Awake()
    {
        mCamera = GetComponent<Camera>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }
}
