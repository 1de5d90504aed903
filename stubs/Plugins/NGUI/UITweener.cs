// Stands in for NGUI's UITweener: the base of every tween, advancing its factor over unscaled time in Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mSign = 1f;
    int mLastFrame = -10;

    float amountPerDelta { get { return mSign * (duration > 0f ? 1f / duration : 1000f); } }

    void Update()
    {
        int frame = Time.frameCount;
        if (frame == mLastFrame) return;
        if (frame != mLastFrame + 1) mStarted = false;
        mLastFrame = frame;

        float delta = RealTime.deltaTime;
        float time = RealTime.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime - 0.0001f) return;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mSign = -mSign;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mSign = -mSign;
            }
        }

        if (style == Style.Once && (duration == 0f || (mSign > 0f ? mFactor > 0.9999f : mFactor < 0.0001f)))
        {
            mFactor = mSign > 0f ? 1f : 0f;
            Sample(mFactor, true);
            // Finishing only disables the tween; NGUI's UITweener also fires its on-finished
            // callbacks.
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    /// <summary>
    /// The factor goes to OnUpdate unshaped, where NGUI's UITweener first passes it through its
    /// easing method and animation curve.
    /// </summary>
    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
