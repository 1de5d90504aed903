using UnityEngine;

/// <summary>
/// Tweens a Vector2 value (read from current), e.g. a scrolling texture offset.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Vector2")]
public class TweenVector2 : UITweener
{
	public Vector2 from;
	public Vector2 to;
	public Vector2 current;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		current = from * (1f - factor) + to * factor;
	}
}
