/*
 * Builds a two-axis aim offset from two animation curves; GetXY scales game time, wraps it into
 * [0, time) and scales each result, so with the defaults a time of 25 s gives 2.5 % 1 = 0.5.
 */
using UnityEngine;

public class AimCurve : MonoBehaviour
{
	public AnimationCurve xCurve;

	public AnimationCurve yCurve;

	public float xTime = 1f;

	public float xTimeScale = 0.1f;

	public float xScale = 1f;

	public float yTime = 1f;

	public float yTimeScale = 0.1f;

	public float yScale = 1f;

	private Vector2 xy;

	public Vector2 GetXY()
	{
		this.xy.x = this.xCurve.Evaluate(Time.time * this.xTimeScale % this.xTime) * this.xScale;
		this.xy.y = this.yCurve.Evaluate(Time.time * this.yTimeScale % this.yTime) * this.yScale;
		return this.xy;
	}
}
