// Stand-in for the Unity player's message dispatch: message methods of any access level found by reflection,
// exceptions logged as Unity logs them, and type lookup by name across the game's assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityEngineInternal
{
    public static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static void ClearCache() { lock (cache) cache.Clear(); }

        /// <summary>The most derived instance method of that name, whatever its access.</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            lock (cache)
            {
                MethodInfo method;
                if (cache.TryGetValue(key, out method)) return method;
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { method = m; break; }
                }
                cache[key] = method;
                return method;
            }
        }

        /// <summary>Calls a lifecycle message; an IEnumerator result runs as a coroutine, as Unity runs Start.</summary>
        internal static bool Call(Component target, string name, object arg = null)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { arg };
                var result = method.Invoke(target, args);
                var routine = result as IEnumerator;
                // Any message that returns an IEnumerator starts a coroutine here, Update
                // included; Unity refuses Update as a coroutine.
                if (routine != null && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                received |= Call(c, name, arg);
            }
            return received;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static class TypeFinder
    {
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();
        static bool loaded;

        static void LoadGameAssemblies()
        {
            if (loaded) return;
            loaded = true;
            foreach (var name in new[] { "Plugins", "Assembly-CSharp" })
            {
                try { System.Reflection.Assembly.Load(name); } catch (Exception) { }
            }
        }

        /// <summary>A type by its full or short name, among the engine's, the plug-ins' and the game's types.</summary>
        public static Type Find(string name, Type baseType = null)
        {
            lock (cache)
            {
                Type found;
                var key = name + "|" + baseType;
                if (cache.TryGetValue(key, out found)) return found;
                LoadGameAssemblies();
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var assemblyName = assembly.GetName().Name;
                    if (assemblyName != "UnityEngine" && assemblyName != "Plugins" && assemblyName != "Assembly-CSharp") continue;
                    foreach (var t in assembly.GetTypes())
                    {
                        if ((t.FullName == name || t.Name == name) && (baseType == null || baseType.IsAssignableFrom(t)))
                        {
                            found = t;
                            if (t.FullName == name) break;
                        }
                    }
                    if (found != null && found.FullName == name) break;
                }
                cache[key] = found;
                return found;
            }
        }
    }
}
