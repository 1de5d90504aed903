namespace jalriNor.Sniper.Messages
{
	/// <summary>
	/// Anything that answers game messages (items, NPCs, the player).
	/// </summary>
	public interface IMessageHandler
	{
		T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages) where T : class;
	}
}
