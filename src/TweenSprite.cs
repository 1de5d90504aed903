/*
 * Swaps target's sprite name from from to to halfway through the tween, and always shows to once
 * the tween reports it has finished.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Sprite")]
public class TweenSprite : UITweener
{
    public UISprite target;

    public string from;
    public string to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (isFinished)
        {
            target.spriteName = to;
        }
        else if (factor < 0.5f)
        {
            target.spriteName = from;
        }
        else
        {
            target.spriteName = to;
        }
    }
}
