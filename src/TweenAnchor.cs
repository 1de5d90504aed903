/*
 * Tweens the relativeOffset of a UIAnchor on the same GameObject linearly from from to to; without
 * a UIAnchor the offset reads as zero and writes are dropped.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Anchor")]
public class TweenAnchor : UITweener
{
    public Vector2 from;
    public Vector2 to;

    UIAnchor anchor;

    public Vector2 offset
    {
        get
        {
            if (anchor != null)
                return anchor.relativeOffset;
            return Vector2.zero;
        }
        set
        {
            if (anchor != null)
                anchor.relativeOffset = value;
        }
    }

    void Awake()
    {
        anchor = GetComponent<UIAnchor>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }

    void OnEnable()
    {
        // Clears runOnlyOnce so the anchor keeps repositioning while the offset changes.
        if (anchor.runOnlyOnce)
            anchor.runOnlyOnce = false;
    }
}
