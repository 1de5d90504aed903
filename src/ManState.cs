/// <summary>
/// NPC states; the names are parsed from AI action strings, so they must not change.
/// </summary>
public enum ManState
{
	None = 0,
	Dead,
	Idle,
	Talk,
	WalkTo,
	RunTo,
	ShockRunTo,
	SneakTo,
	RotateTo,
	Kill,
	Attack,
	FireOnce,
	Rpg,
	Fire,
	HideAndFire,
	SendEvent,
	PlayAnimation,
	PlaySound,
	LoadProp,
	DestroyProp,
	KillerPlayer,
	SuicideBomb,
	ShowWarning,
	Disappear
}
