/// <summary>
/// A spawned NPC or vehicle: spawn item and state machine together.
/// </summary>
public abstract class AbsSpawnController<TEnum> : AbsFSMController<TEnum>
{
}
