/*
 * Moves forward along its own facing every frame at velocity, which defaults to 50 units per
 * second in scaled time. Trigger-enter messages hit an empty case and then go on to the base
 * handler.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class Trajectory : AbsItem
{
	public Vector3 velocity = new Vector3(0f, 0f, 50f);

	private void Update()
	{
		this._transform.position += this._transform.rotation * this.velocity * UnityEngine.Time.deltaTime;
	}

	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case(MessageType.OnTriggerEnter, delegate(Collider other)
		{
		});
		base.Handle(source, switchMessage, messages);
	}
}
