/*
 * Produces recoil offsets. Fire pushes the x and y times forward by timeStep, Update decays them
 * toward zero, and GetXY reads both curves at those times, scaled by xScale and yScale.
 */
using UnityEngine;

public class RecoilCurve : MonoBehaviour
{
    public AnimationCurve xCurve;

    public AnimationCurve yCurve;

	public float xTimeScale = 1f;

    public float xScale = 1f;

    public float yTimeScale = 1f;

    public float yScale = 1f;

    public float timeStep = 0.1f;

    public float xTime;

    public float yTime;

    public bool loop;

	Vector2 xy;

    private void Update()
    {
        if (this.xTime >= 0f)
        {
            // Dividing the scaled deltaTime by timeScale gives roughly real elapsed time, so
            // recoil recovers at the same rate in slow motion; the 0.01 floor avoids division by
            // zero.
            float timeScale = Mathf.Max(0.01f, Time.timeScale);
            this.xTime -= Time.deltaTime / timeScale * this.xTimeScale;
            this.xTime = Mathf.Max(this.xTime, 0f);
        }
        if (this.yTime >= 0f)
        {
            float timeScale = Mathf.Max(0.01f, Time.timeScale);
            this.yTime -= Time.deltaTime / timeScale * this.yTimeScale;
            this.yTime = Mathf.Max(this.yTime, 0f);
        }
    }

    public Vector2 GetXY()
    {
		xy.x = this.xCurve.Evaluate(this.xTime) * this.xScale;
		xy.y = this.yCurve.Evaluate(this.yTime) * this.yScale;
        return xy;
    }

    public void Fire()
    {
        this.xTime += this.timeStep;
        this.yTime += this.timeStep;
        // Starting from 0.95 with a step of 0.1 gives 1.05: looping wraps this to 0.05, and
        // otherwise the time is capped at 1.
        if (this.loop)
        {
            this.xTime %= 1f;
            this.yTime %= 1f;
        }
        else
        {
            this.xTime = Mathf.Min(this.xTime, 1f);
            this.yTime = Mathf.Min(this.yTime, 1f);
        }
    }
}
