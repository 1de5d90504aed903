/*
 * Tweens the fillAmount of a UISprite on the same GameObject linearly from from to to; with no
 * UISprite it reads 0 and writes nothing.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
    public float from;
    public float to;

    UISprite sprite;

    public float offset
    {
        get
        {
            if (sprite != null)
                return sprite.fillAmount;
            return 0;
        }
        set
        {
            if (sprite != null)
                sprite.fillAmount = value;
        }
    }

    void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        offset = from * (1f - factor) + to * factor;
    }
}
