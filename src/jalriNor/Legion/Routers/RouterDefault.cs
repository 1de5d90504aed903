using jalriNor.Legion.Routers.Common;

namespace jalriNor.Legion.Routers
{
    /// <summary>
    /// The router DoodleLegion starts with: it holds the common providers. It runs while
    /// DoodleLegion is being built, so it must not touch DoodleLegion.Instance.
    /// </summary>
    public class RouterDefault : AbsRouter
    {
        protected override void Init()
        {
            RegisterProvider(SceneProvider.PROVIDER_SCENE, SceneProvider.Instance);
            RegisterProvider(EventProvider.PROVIDER_EVENT, EventProvider.Instance);
            RegisterProvider(GameContextProvider.PROVIDER_GAMECONTEXT, new GameContextProvider());
            RegisterProvider(SoundProvider.PROVIDER_SOUND, new SoundProvider());
            RegisterProvider(EffectProvider.PROVIDER_EFFECT, new EffectProvider());
            RegisterProvider(ResourcesProvider.PROVIDER_RESOURCES, new ResourcesProvider());
        }
    }
}
