// Stands in for NGUI's TweenAlpha, TweenRotation and TweenScale.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;
    UIWidget mWidget;

    public float value
    {
        get
        {
            Cache();
            return mPanel != null ? mPanel.alpha : mWidget != null ? mWidget.alpha : 1f;
        }
        set
        {
            Cache();
            if (mPanel != null) mPanel.alpha = value;
            else if (mWidget != null) mWidget.alpha = value;
        }
    }

    void Cache()
    {
        if (mPanel != null || mWidget != null) return;
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
}