/*
 * Spawn-item proxy that passes Handle calls to targetItem, or gives a null result when targetItem
 * is unset or destroyed.
 */
using jalriNor.Sniper.Messages;

public class WrapperItem : AbsSpawnItem
{
	public AbsSpawnItem targetItem;

	public override T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages)
	{
		if (this.targetItem != null)
		{
			return this.targetItem.Handle<T>(source, messageType, messages);
		}
		return (T)((object)null);
	}
}
