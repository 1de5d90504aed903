/*
 * Exposes effect playback as the routed action ACTION_EFFECT_PLAY. EffectPlayAction unpacks the
 * data array and calls EffectProvider.Play, which forwards to the EffectManager SingletonScript
 * with null as its fourth argument.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion.Routers;
using jalriNor.Unity;

namespace jalriNor.Legion.Routers.Common
{
    public class EffectProvider : AbsProvider
    {   
        public const string PROVIDER_EFFECT = "PROVIDER_EFFECT";
        public const string ACTION_EFFECT_PLAY = "ACTION_EFFECT_PLAY";

        /// <summary>
        /// time defaults to 1 and is passed through to EffectManager.Play unchanged.
        /// </summary>
        public void Play(string effectType, Vector3 position, Vector3 euler, float time = 1)
        {
            SingletonScript<EffectManager>.Instance.Play(effectType, position, euler,null, time);
        }

        protected override void RegisterActions()
        {
            RegisterAction(ACTION_EFFECT_PLAY, new EffectPlayAction(this));
        }
    }
    public abstract class AbsEffectAction
    {
        protected EffectProvider provider;
        public AbsEffectAction(EffectProvider provider)
        {
            this.provider = provider;
        }
    }

    public class EffectPlayAction : AbsEffectAction,Action.IAction,Action.IAction_Void_0
    {
        public EffectPlayAction(EffectProvider provider) : base(provider)
        {  
        }

        public void Act(params object[] data)
        {
            // Two argument shapes are handled. (string, Vector3) plays with zero rotation and the
            // default time of 1, for example ("Hit", pos). (string, Vector3, Vector3, float) also
            // supplies rotation and time.
            SwitchType<int>.On(data)
                .Case<string, Vector3>((effectType, position) =>
                {
                    provider.Play(effectType,position,Vector3.zero);
                })
                .Case<string, Vector3,Vector3, float>((effectType, position,euler, time) =>
                {
                    provider.Play(effectType,position,euler,time);
                });
        }
    }
}
