/*
 * On a hit, plays the ground hit sound and places a hole effect at the impact point for two
 * seconds, facing out along the surface normal. The message then goes on to the base handler.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;

public class RoadBlockItem : AbsSpawnItem
{
	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case<Vector3, Vector3>(MessageType.OnHit, (position, normal) =>
		{
			SingletonScript<SoundManager>.Instance.PlayEffect("hit_ground", false);
			// Maps forward onto the normal; a normal of (0,0,-1) gives a half turn.
			var normalRotation = Quaternion.FromToRotation(Vector3.forward, normal);
			SingletonScript<EffectManager>.Instance.Play("hole", position, normalRotation.eulerAngles, null, 2f);
		});

		base.Handle(source, switchMessage, messages);
	}
}
