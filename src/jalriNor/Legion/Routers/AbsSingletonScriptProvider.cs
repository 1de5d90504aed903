/*
 * The MonoBehaviour-singleton form of AbsSingletonProvider. Instead of a constructor, Awake fills
 * the action table once the SingletonScript base has run its own Awake, so actions are available
 * only after Unity calls Awake.
 */
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;
using jalriNor.Unity;

namespace jalriNor.Legion.Routers
{
    public abstract class AbsSingletonScriptProvider<T> : SingletonScript<T>,IProvider where T : AbsSingletonScriptProvider<T>
    {
        protected abstract void RegisterActions();

        protected Dictionary<string, IAction> actions = new Dictionary<string, IAction>();

        protected AbsSingletonScriptProvider()
        {
        }

        public override void Awake()
        {
            // Both flags are set before base.Awake, so they are already in place when it runs.
            IsDontDestroy = true;
            IsDestroyGameObject = true;
            base.Awake();
            RegisterActions();
        }
        
        /// <summary>
        /// As in AbsSingletonProvider, the first action registered under a name is kept.
        /// </summary>
        public virtual void RegisterAction(string actionName, IAction action)
        {
            if (!actions.ContainsKey(actionName))
            {
                actions.Add(actionName,action);
            }
        }

        public virtual void UnregisterAction(string actionName)
        {
            actions.Remove(actionName);
        }

        public virtual IAction GetAction(string actionName)
        {
            IAction action = null;
            if (actions.TryGetValue(actionName,out action))
            {
                return action;
            }
            return null;
        }

    }
}
