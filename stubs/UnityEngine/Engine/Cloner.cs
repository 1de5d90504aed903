// Stand-in for Unity's Instantiate and serializer: copies a hierarchy and each component's serialized fields
// (public or [SerializeField], not static, not delegates), pointing references into the copied hierarchy at the
// copies, then wakes the copies. Also gives null serialized lists and arrays their empty value, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngineInternal
{
    public static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>The fields Unity's serializer keeps for a type: public or [SerializeField], not static,
        /// not [NonSerialized], not delegates.</summary>
        public static List<FieldInfo> SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                List<FieldInfo> fields;
                if (fieldCache.TryGetValue(type, out fields)) return fields;
                fields = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (IsSerializable(f.FieldType)) fields.Add(f);
                    }
                }
                fieldCache[type] = fields;
                return fields;
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections pass this check, so a jagged array or a List of Lists is copied;
            // Unity's serializer serializes neither.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        /// <summary>Null serialized List&lt;&gt; and array fields become empty ones, and a null field of a
        /// [Serializable] class a new item whose strings are empty.</summary>
        public static void ApplySerializedDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var item = Activator.CreateInstance(t);
                    foreach (var s in SerializedFields(t))
                        if (s.FieldType == typeof(string) && s.GetValue(item) == null) s.SetValue(item, "");
                    f.SetValue(target, item);
                }
            }
        }

        internal static Object Clone(GameObject sourceRoot, Object original)
        {
            var map = new Dictionary<Object, Object>();
            var copyRoot = CopyTree(sourceRoot, null, map);
            copyRoot.name = sourceRoot.name + "(Clone)";
            var src = sourceRoot.transform;
            copyRoot.transform.position = src.position;
            copyRoot.transform.rotation = src.rotation;
            foreach (var pair in map)
            {
                var from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                foreach (var f in SerializedFields(from.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(from), f.FieldType, map, 0));
                ApplySerializedDefaults(pair.Value);
            }
            var all = new List<GameObject>();
            copyRoot.Collect(all);
            foreach (var g in all)
            {
                g.isAsset = false;
                World.Register(g);
            }
            World.ActivationChanged(copyRoot, false);
            Object result;
            return map.TryGetValue(original, out result) ? result : copyRoot;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            var t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = t;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = copy;
                copy.components.Add(cc);
                map[c] = cc;
                var b = c as Behaviour;
                if (b != null && !b.enabled) ((Behaviour)cc).enabled = false;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, t, map);
            return copy;
        }

        static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            var type = value.GetType();
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            // Past depth 7 the object is shared between original and copy; Unity's copies never
            // share a plain serialized object.
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 7) return value;
            if (type.IsArray)
            {
                var source = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map, depth + 1));
                return copy;
            }
            if (type.IsValueType) return value;
            var clone = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in SerializedFields(type)) f.SetValue(clone, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
            return clone;
        }
    }
}
