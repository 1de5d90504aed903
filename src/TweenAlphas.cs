/*
 * Cross-fades two sprite lists: as the tweened value moves from from to to, sprites in alpha1 take
 * that alpha and those in alpha2 take one minus it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Alphas")]
public class TweenAlphas : UITweener
{
    public List<UISprite> alpha1;
    public List<UISprite> alpha2;
    public float to = 0.0f;

    public float alpha = 0.0f;

    public float offset
    {
        get { return alpha; }
        set
        {
            alpha = value;
            for (int i = 0; i < alpha1.Count; i++)
            {
                alpha1[i].alpha = alpha;
            }
            for (int i = 0; i < alpha2.Count; i++)
            {
                // Example: a value of 0.25 gives alpha1 sprites 0.25 and alpha2 sprites 0.75.
                alpha2[i].alpha = 1-alpha;
            }
        }
    }

    public float from = 1;
    public float dur = 0.9f;
    private void Awake()
    {
        // Forces ping-pong looping and takes the length from dur, overriding the Inspector's style
        // and duration.
        style = Style.PingPong;
        duration = dur;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }
}
