/*
 * Keeps shared instances in two stores: one slot per interface type for unkeyed entries, and a
 * per-type dictionary of string keys for keyed ones. A null or empty key always selects the
 * unkeyed slot. A type's keyed dictionary is created by the first keyed call for that type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace jalriNor.Ioc
{
    public class ContainerDefault : IContainer
    {
        protected Dictionary<Type, object> instanceDict = new Dictionary<Type, object>();
        protected Dictionary<Type, Dictionary<string, object>> keyInstanceDict = new Dictionary<Type, Dictionary<string, object>>();

        public void Register<TInterface, TInstance>([Optional] TInstance instance, string key = null) where TInstance : TInterface
        {
            // When no instance is given, one is built through Activator, which needs a public
            // parameterless constructor on TInstance.
            if (instance == null)
            {
                instance = (TInstance)Activator.CreateInstance(typeof(TInstance));
            }
            if (string.IsNullOrEmpty(key))
            {
                // Indexer assignment overwrites any earlier entry for the same type or key instead
                // of throwing.
                instanceDict[typeof(TInterface)] = instance;
            }
            else
            {
                Dictionary<string, object> dict = GetKeyDict<TInterface>();
                dict[key] = instance;

            }
        }

        public void Unregister<TInterface>(string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                // Removing an entry that is absent does nothing. The keyed path still creates an
                // empty dictionary for the type before removing.
                instanceDict.Remove(typeof(TInterface));
            }
            else
            {
                Dictionary<string, object> dict = GetKeyDict<TInterface>();
                dict.Remove(key);
            }
        }

        public TInterface GetInstance<TInterface>(string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                // A missing entry throws KeyNotFoundException rather than returning null or a
                // default value.
                return (TInterface)instanceDict[typeof(TInterface)];
            }
            Dictionary<string, object> dict = GetKeyDict<TInterface>();
            return (TInterface)dict[key];
        }

        /// <summary>
        /// Stores the given instance as it is. Unlike Register, it builds nothing when the instance
        /// is null, so null itself is stored.
        /// </summary>
        public void SetIntance<TInterface>(TInterface instance, string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                instanceDict[typeof(TInterface)] = instance;
            }
            else
            {
                Dictionary<string, object> dict = GetKeyDict<TInterface>();
                dict[key] = instance;
            }
        }

        private Dictionary<string, object> GetKeyDict<TInterface>()
        {
            Dictionary<string, object> dict = null;
            if (!keyInstanceDict.TryGetValue(typeof(TInterface), out dict))
            {
                dict = new Dictionary<string, object>();
                keyInstanceDict[typeof(TInterface)] = dict;
            }
            return dict;
        }
    }

}
