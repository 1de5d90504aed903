/*
 * Static shortcuts that build switch objects. The OnMessage overloads wrap a MessageType and its
 * arguments in SwitchMessage, using either a given result type or object; OnMessageC builds
 * SwitchMessageC; and OnType and OnTypeC forward to the On factories, with int as the default
 * type.
 */
using jalriNor.Cs;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class MessageHelper
{
	public static SwitchMessage<MessageType, T> OnMessage<T>(MessageType messageType, params object[] messages) where T : class
	{
		return new SwitchMessage<MessageType, T>(messageType, messages);
	}

	public static SwitchMessage<MessageType, object> OnMessage(MessageType messageType, params object[] messages)
	{
		return new SwitchMessage<MessageType, object>(messageType, messages);
	}

	public static SwitchMessageC<MessageType> OnMessageC(MessageType messageType, params object[] messages)
	{
		return new SwitchMessageC<MessageType>(messageType, messages);
	}

	public static SwitchType<T> OnType<T>(params object[] messages)
	{
		return SwitchType<T>.On<T>(messages);
	}

	public static SwitchType<int> OnType(params object[] messages)
	{
		return SwitchType<int>.On<int>(messages);
	}

	public static SwitchTypeC OnTypeC(params object[] messages)
	{
		return SwitchTypeC.On(messages);
	}
}
