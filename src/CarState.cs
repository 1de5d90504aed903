/// <summary>
/// Vehicle states; the names are parsed from AI action strings, so they must not change.
/// </summary>
public enum CarState
{
	None = 0,
	Dead,
	Idle,
	WalkTo,
	RunTo,
	SendEvent
}
