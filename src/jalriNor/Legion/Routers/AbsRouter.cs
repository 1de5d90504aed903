/*
 * A router that sends named actions to whichever registered provider supplies them. GetAction
 * searches the providers and caches the first match by name, and UnregisterProvider empties that
 * cache so removed actions are not reused. Route overloads cast the action to the IAction_Void_N
 * interface matching their generic count, and RouteWithResult overloads cast it to
 * IAction_Result_N. The params array is passed through unchanged. A missing action is logged as a
 * warning, and any result is the default value.
 */
using System.Collections.Generic;
using jalriNor.Devs;

namespace jalriNor.Legion.Routers
{
    public abstract class AbsRouter : IRouter
    {
        protected Dictionary<string,IProvider> providers;
        /// <summary>
        /// Caches only names that were found, so a missing action is searched for again on every
        /// call.
        /// </summary>
        protected Dictionary<string, Action.IAction> cachedActions;
        public AbsRouter()
        {
            providers = new Dictionary<string, IProvider>();
            cachedActions = new Dictionary<string, Action.IAction>();
            Init();
        }

        protected abstract void Init();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate name. The cache is not cleared,
        /// so a name already cached from another provider keeps resolving there.
        /// </summary>
        public virtual void RegisterProvider(string providerName,IProvider provider)
        {
            providers.Add(providerName, provider);
        }

        public virtual void UnregisterProvider(string providerName)
        {
            providers.Remove(providerName);
            cachedActions.Clear();
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown provider name.
        /// </summary>
        public virtual IProvider GetProvider(string providerName)
        {
            return providers[providerName];
        }


        /// <summary>
        /// Dictionary enumeration order is unspecified, so when two providers offer the same action
        /// name, which one is cached depends on that order.
        /// </summary>
        public virtual Action.IAction GetAction(string actionName)
        {
            Action.IAction action = null;
            if (!cachedActions.TryGetValue(actionName,out action))
            {
                foreach (var provider in providers.Values)
                {
                    var _action = provider.GetAction(actionName);
                    if (_action != null)
                    {
                        action = _action;
                        cachedActions[actionName] = action;
                        return action;
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// The cast is unchecked against the action's shape. Route(ACTION_EVENT_POST, x) without a
        /// generic argument throws InvalidCastException, because EventPostAction implements only
        /// IAction_Void_1.
        /// </summary>
        public void Route(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                ((Action.IAction_Void_0) action).Act(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);    
            }
        }

        /// <summary>
        /// One generic argument selects IAction_Void_1; this is the overload that DoodleLegion's
        /// event methods reach.
        /// </summary>
        public void Route<T1>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                ((Action.IAction_Void_1) action).Act<T1>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);    
            }
        }
        
        public void Route<T1,T2>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                ((Action.IAction_Void_2) action).Act<T1,T2>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);    
            }
        }
        
        public void Route<T1,T2,T3>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                ((Action.IAction_Void_3) action).Act<T1,T2,T3>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);    
            }
        }
        
        public void Route<T1,T2,T3,T4>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                ((Action.IAction_Void_4) action).Act<T1,T2,T3,T4>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);    
            }
        }
        
        
        /// <summary>
        /// The action's object result is cast to TResult. A null result throws
        /// NullReferenceException for a value-type TResult, and a result of another type throws
        /// InvalidCastException.
        /// </summary>
        public TResult RouteWithResult<TResult>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return (TResult) ((Action.IAction_Result_0) action).ActWithResult(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);   
                return default(TResult);
            }
        }
        
        public TResult RouteWithResult<TResult,T1>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return (TResult) ((Action.IAction_Result_1) action).ActWithResult<T1>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);   
                return default(TResult);
            }
        }
        public TResult RouteWithResult<TResult,T1,T2>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return (TResult) ((Action.IAction_Result_2) action).ActWithResult<T1,T2>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);   
                return default(TResult);
            }
        }
        
        public TResult RouteWithResult<TResult,T1,T2,T3>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return (TResult) ((Action.IAction_Result_3) action).ActWithResult<T1,T2,T3>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);   
                return default(TResult);
            }
        }
        
        public TResult RouteWithResult<TResult,T1,T2,T3,T4>(string actionName,params object[] data)
        {
            var action = GetAction(actionName);
            if (action != null)
            {
                return (TResult) ((Action.IAction_Result_4) action).ActWithResult<T1,T2,T3,T4>(data);
            }
            else
            {
                Logger.W("No Action Found:" + actionName);   
                return default(TResult);
            }
        }
        
    }
}
