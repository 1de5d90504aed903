/*
 * A provider base that maps action names to IAction objects in a dictionary, which the subclass
 * fills in RegisterActions during construction.
 */
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    public abstract class AbsProvider : IProvider
    {
        protected Dictionary<string, IAction> actions;
        
        public AbsProvider()
        {
            actions = new Dictionary<string, IAction>();
            // Called from the base constructor, so it runs before the subclass constructor body
            // and must not rely on state set there.
            RegisterActions();
        }

        protected abstract void RegisterActions();

        /// <summary>
        /// The indexer replaces any earlier action with the same name; AbsSingletonProvider keeps
        /// the first one instead.
        /// </summary>
        public virtual void RegisterAction(string actionName, IAction action)
        {
            actions[actionName] = action;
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
