/*
 * The provider registers three actions under its action-name constants. Each action keeps the
 * provider and reaches the NGUIManager through the provider's public manager field, so replacing
 * that field redirects all three actions. Next needs data[0] to be a string and data[1] an
 * object[]. A missing element throws IndexOutOfRangeException and a wrong type throws
 * InvalidCastException. Last forwards the whole data array with a null first argument, and Current
 * returns manager.CurrentState.
 */
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// The screens: opens the next one by type name, goes back to the last one, and tells the
    /// current one, over the NGUIManager.
    /// </summary>
    public class UIProvider : AbsProvider
    {
        public const string PROVIDER_UI = "PROVIDER_UI";
        public const string ACTION_UI_NEXT = "ACTION_UI_NEXT";
        public const string ACTION_UI_LAST = "ACTION_UI_LAST";
        public const string ACTION_UI_CURRENT = "ACTION_UI_CURRENT";

        public NGUIManager manager;

        public UIProvider(NGUIManager manager)
        {
            this.manager = manager;
        }

        protected override void RegisterActions()
        {
            RegisterAction(ACTION_UI_NEXT, new UINextAction(this));
            RegisterAction(ACTION_UI_LAST, new UILastAction(this));
            RegisterAction(ACTION_UI_CURRENT, new UICurrentAction(this));
        }
    }

    public abstract class AbsUIAction
    {
        protected UIProvider provider;

        public AbsUIAction(UIProvider provider)
        {
            this.provider = provider;
        }
    }

    public class UINextAction : AbsUIAction, IAction_Void_0
    {
        public UINextAction(UIProvider provider) : base(provider) {}

        public void Act(params object[] data)
        {
            provider.manager.Next((string)data[0], (object[])data[1]);
        }
    }

    public class UILastAction : AbsUIAction, IAction_Void_0
    {
        public UILastAction(UIProvider provider) : base(provider) {}

        public void Act(params object[] data)
        {
            provider.manager.Last(null, data);
        }
    }

    public class UICurrentAction : AbsUIAction, IAction_Result_0
    {
        public UICurrentAction(UIProvider provider) : base(provider) {}

        public object ActWithResult(params object[] data)
        {
            return provider.manager.CurrentState;
        }
    }
}
