/*
 * Marks scenery as a hit surface. On a hit, it places its hit effect at the impact point, turned
 * to face out of the surface, for ten seconds. Awake puts back the default names when the fields
 * were left empty.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class BackgroundItem : AbsItem
{
	public string hitSound = "hit_ground";
	public string hitEffect = "hole";

	public override void Awake()
	{
		base.Awake();
		
		if (string.IsNullOrEmpty(hitSound))
		{
			hitSound = "hit_ground";
		}
		if (string.IsNullOrEmpty(hitEffect))
		{
			hitEffect = "hole";
		}
	}

	public override void Handle<T>( IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages )
	{
		switchMessage.Case<Vector3, Vector3>(MessageType.OnHit, (position, normal) =>
			{
				// Turns forward onto the surface normal. A normal of (0,1,0) gives a -90 degree
				// turn about X, seen as euler (270,0,0).
				var normalRotation = Quaternion.FromToRotation( Vector3.forward, normal );
				EffectManager.Instance.Play(hitEffect, position, normalRotation.eulerAngles, null, 10f);
			} );
		
		base.Handle(source, switchMessage, messages);
	}
}
