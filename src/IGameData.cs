/// <summary>
/// The game's data (GameData).
/// </summary>
public interface IGameData
{
}
