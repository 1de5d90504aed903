/*
 * A provider base that is also a per-type singleton, mapping action names to IAction objects.
 * Unlike AbsProvider, its constructor does not call RegisterActions, so each subclass calls it
 * itself, as EventProvider does.
 */
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    public abstract class AbsSingletonProvider<T> : Singleton<T>,IProvider where T : AbsSingletonProvider<T>
    {
        protected abstract void RegisterActions();

        protected Dictionary<string, IAction> actions = new Dictionary<string, IAction>();

        protected AbsSingletonProvider()
        {
        }
        
        /// <summary>
        /// The first action registered under a name wins, and later ones are ignored, so calling
        /// RegisterActions twice changes nothing.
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
