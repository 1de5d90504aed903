/*
 * When something enters its trigger or collides with it, sends an OnEventTrigger message carrying
 * the eventTrigger name back to the item that reported the contact.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class EventTriggerItem : AbsSpawnItem
{
	[SpawnInfo.MoreAttribute]
    public string eventTrigger = "E_Arrive";
    
    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        // The source is cast to AbsItem, so a source of any other type throws
        // InvalidCastException.
        switchMessage.Case<Collider>(MessageType.OnTriggerEnter, other => { ((AbsItem) source).Handle(this, MessageType.OnEventTrigger, eventTrigger); })
                     .Case<Collision>(MessageType.OnCollisionEnter, collision => {((AbsItem) source).Handle(this, MessageType.OnEventTrigger, eventTrigger); });
        
		base.Handle(source, switchMessage, messages);
	}
}
