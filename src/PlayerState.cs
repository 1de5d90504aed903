/// <summary>
/// The player's states: none, idle, aiming, firing and reloading.
/// </summary>
public enum PlayerState
{
	None = 0,
	Idle,
	Aim,
	Fire,
	Reload
}
