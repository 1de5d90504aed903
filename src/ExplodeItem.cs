/*
 * The first damage after waking sets this item off. It plays the explosion sound and effect, posts
 * an event and hides itself. A tenth of a second later, every AbsItem whose collider lies within 5
 * units of its position gets damage, notify and explode messages.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;

public class ExplodeItem : AbsSpawnItem
{
    private bool exploded = false;

    public override void WakeUp()
    {
        base.WakeUp();
        // Cleared on each wake-up so that a reused item can explode again.
        exploded = false;
    }

    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage.Case<int>(MessageType.OnDamage, (attack) =>
        {
            // Any further damage is ignored until the next wake-up.
            if (!exploded)
            {
                exploded = true;
                SingletonScript<SoundManager>.Instance.PlayEffect("explode", false);
                SingletonScript<EffectManager>.Instance.Play("FX_Explosion_01", _transform.position, Vector3.zero, null, 1f);
                Singleton<DoodleLegion>.Instance.EventPost(this);

                SingletonScript<Handler>.Instance.HandleDelay(() =>
                {
                    // The sphere is taken at this item's position when the delayed callback runs.
                    var colliders = Physics.OverlapSphere(_transform.position, 5f);
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        var item = colliders[i].gameObject.GetComponent<AbsItem>();
                        if (item != null)
                        {
                            // Sends 999999 damage, then notify, then explode, in that order, to
                            // each item found.
                            item.Handle(this, MessageType.OnDamage, 999999);
                            item.Handle(this, MessageType.OnNotify);
                            item.Handle(this, MessageType.OnExplode);
                        }
                    }
                }, 0.1f, false);

                gameObject.SetActiveRecursively(false);
            }
        });

        base.Handle(source, switchMessage, messages);
    }
}
