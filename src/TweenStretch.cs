/*
 * Tweens a UIStretch's relativeSize on the same GameObject linearly from from to to; without a
 * UIStretch, reads give zero and writes are ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch")]
public class TweenStretch : UITweener
{
    public Vector2 from;
    public Vector2 to;

    UIStretch stretch;

    public Vector2 offset
    {
        get
        {
            if (stretch != null)
                return stretch.relativeSize;
            return Vector2.zero;
        }
        set
        {
            if (stretch != null)
                stretch.relativeSize = value;
        }
    }

    void Awake()
    {
        stretch = GetComponent<UIStretch>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }

    void OnEnable()
    {
        // Turning off runOnlyOnce lets the stretch reapply the size each frame while it animates.
        if (stretch != null && stretch.runOnlyOnce)
            stretch.runOnlyOnce = false;
    }
}
