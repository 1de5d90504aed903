/*
 * Man-controller proxy that turns its collider back on each time it is enabled. Every Handle call
 * goes to targetItem; the result is null when targetItem is unset or destroyed.
 */
using UnityEngine;
using jalriNor.Sniper.Messages;

public class WrapperManController : AbsManController
{
	public AbsManController targetItem;

	private void OnEnable()
	{
		base.GetComponent<Collider>().enabled = true;
	}

	public override T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages)
	{
		if (this.targetItem != null)
		{
			return this.targetItem.Handle<T>(source, messageType, messages);
		}
		return (T)((object)null);
	}
}
