/// <summary>
/// A spawn item that stays where the level placed it (aim positions and their operators).
/// </summary>
public class AbsSpawnStaticItem : AbsSpawnItem
{
}
