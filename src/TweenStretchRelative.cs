/*
 * Like a stretch tween, but from and to are multipliers on the UIStretch's relativeSize captured
 * in Start, not absolute sizes.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch Relative")]
public class TweenStretchRelative : UITweener
{
    public Vector2 from;
    public Vector2 to;

    public UIStretch stretch;
    public Vector2 origRelativeSize;
    private Vector2 result;
    private Vector2 temp = new Vector2();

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

    void Start()
    {
        stretch = GetComponent<UIStretch>();
        // Taken once, so later changes made to relativeSize elsewhere are not picked up as the
        // base.
        origRelativeSize = stretch.relativeSize;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        result = from * (1f - factor) + to * factor;
        temp.x = result.x * origRelativeSize.x;
        // Example: a base of (0.5, 0.2) and an interpolated value of (2, 1) give (1.0, 0.2).
        temp.y = result.y * origRelativeSize.y;
        offset = temp;
    }
}
