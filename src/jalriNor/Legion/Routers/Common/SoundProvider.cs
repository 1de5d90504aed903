/*
 * Exposes playing and stopping music and sound effects as routed actions. Each action keeps the
 * provider it was built with but sends its work to the SoundManager singleton through
 * SingletonScript. The play and stop actions read the sound name from data[0], while the stop-all
 * actions read no data. Names are bound to actions in the RegisterActions override.
 */
using jalriNor.Legion.Routers.Action;
using jalriNor.Unity;

namespace jalriNor.Legion.Routers.Common {
    public class SoundProvider : AbsProvider {
        public const string PROVIDER_SOUND = "PROVIDER_SOUND";
        public const string ACTION_SOUND_PLAY_MUSIC = "ACTION_SOUND_PLAY_MUSIC";
        public const string ACTION_SOUND_STOP_MUSIC = "ACTION_SOUND_STOP_MUSIC";
        public const string ACTION_SOUND_PLAY_EFFECT = "ACTION_SOUND_PLAY_EFFECT";
        public const string ACTION_SOUND_STOP_EFFECT = "ACTION_SOUND_STOP_EFFECT";
        public const string ACTION_SOUND_STOP_ALL_MUSIC = "ACTION_SOUND_STOP_ALL_MUSIC";
        public const string ACTION_SOUND_STOP_ALL_EFFECT = "ACTION_SOUND_STOP_ALL_EFFECT";

        public SoundProvider() {}

        protected override void RegisterActions() {
            RegisterAction(ACTION_SOUND_PLAY_MUSIC, new SoundPlayMusicAction(this));
            RegisterAction(ACTION_SOUND_STOP_MUSIC, new SoundStopMusicAction(this));
            RegisterAction(ACTION_SOUND_PLAY_EFFECT, new SoundPlayEffectAction(this));
            RegisterAction(ACTION_SOUND_STOP_EFFECT, new SoundStopEffectAction(this));
            RegisterAction(ACTION_SOUND_STOP_ALL_MUSIC, new SoundStopAllMusicAction(this));
            RegisterAction(ACTION_SOUND_STOP_ALL_EFFECT, new SoundStopAllEffectAction(this));
        }
    }

    public abstract class AbsSoundAction {
        protected SoundProvider provider;
        public AbsSoundAction(SoundProvider provider) {
            this.provider = provider;
        }
    }

    public class SoundPlayMusicAction : AbsSoundAction, IAction_Void_0 {
        public SoundPlayMusicAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            // data[0] must be the music name as a string; the cast throws otherwise.
            SingletonScript<SoundManager>.Instance.PlayMusic((string)data[0]);
        }
    }

    public class SoundStopMusicAction : AbsSoundAction, IAction_Void_0 {
        public SoundStopMusicAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            SingletonScript<SoundManager>.Instance.StopMusic((string)data[0]);
        }
    }

    public class SoundPlayEffectAction : AbsSoundAction, IAction_Void_0 {
        public SoundPlayEffectAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            // The effect name comes from data[0], and the second argument is always false here.
            SingletonScript<SoundManager>.Instance.PlayEffect((string)data[0], false);
        }
    }

    public class SoundStopEffectAction : AbsSoundAction, IAction_Void_0 {
        public SoundStopEffectAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            SingletonScript<SoundManager>.Instance.StopEffect((string)data[0]);
        }
    }

    public class SoundStopAllMusicAction : AbsSoundAction, IAction_Void_0 {
        public SoundStopAllMusicAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            // Ignores data entirely, so the call may carry no arguments.
            SingletonScript<SoundManager>.Instance.StopAllMusic();
        }
    }

    public class SoundStopAllEffectAction : AbsSoundAction, IAction_Void_0 {
        public SoundStopAllEffectAction(SoundProvider provider) : base(provider) {}
        public void Act(params object[] data) {
            SingletonScript<SoundManager>.Instance.StopAllEffect();
        }
    }
}
