/*
 * A spawned prop that plays its hit sound and effect at the impact point when shot. When a child
 * reports death, it plays an explosion at its own pose and deactivates itself with all children.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Sniper.Messages;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class Item : AbsSpawnItem
{
	public string hitSound = "hit_ground";
	public string hitEffect = "flash_101";
    
	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case<Vector3, Vector3>(MessageType.OnHit,
			(position, normal) =>
			{
				// The sound and effect names can be changed per instance; the defaults are set on
				// the fields.
				SingletonScript<SoundManager>.Instance.PlayEffect(hitSound, false);
				SingletonScript<EffectManager>.Instance.Play(hitEffect, position, normal, null, 2f);
			} )
			.Case(MessageType.OnChildDead,
			() =>
			{
				SingletonScript<EffectManager>.Instance.Play("FX_Explosion_01", _transform.position, _transform.eulerAngles, null, 1f);
				// Deactivates this whole hierarchy right after starting the explosion effect.
				gameObject.SetActiveRecursively(false);
			} );
        
		base.Handle(source, switchMessage, messages);
	}
}
