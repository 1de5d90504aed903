// Stands in for NGUI's RealTime: time and frame time that ignore Time.timeScale.
using UnityEngine;

public class RealTime : MonoBehaviour
{
    static int mFrame = -1;
    static float mReal, mDelta;

    public static float time { get { return Time.realtimeSinceStartup; } }

    public static float deltaTime
    {
        get
        {
            int frame = Time.frameCount;
            if (frame != mFrame)
            {
                float now = Time.realtimeSinceStartup;
                if (mFrame >= 0 && frame > mFrame) mDelta = (now - mReal) / (frame - mFrame);
                else mDelta = frame > 0 ? now / frame : 0f;
                mFrame = frame;
                mReal = now;
            }
            return mDelta;
        }
    }
}
