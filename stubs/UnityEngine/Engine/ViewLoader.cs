// Stand-in for Unity's prefab assets: reads a view file into a GameObject template.
// A line is an object (two spaces of indentation per level, a leading ! for inactive): its name, then after ':'
// its components as Type or Type{field=value ...}. Values are numbers, booleans, enum names, words or "quoted
// strings", vectors and colors as x,y[,z[,w]], lists as a|b|c, references @path from the root (@. is the root),
// for asset fields a Resources path, items of [Serializable] types as {field=value ...}, and layers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngineInternal
{
    public static class ViewLoader
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Assignment
        {
            public object target;
            public string member;
            public string value;
            public bool quoted;
            public GameObject root;
        }

        public static GameObject Load(string file)
        {
            var roots = LoadRoots(File.ReadAllLines(file, Encoding.UTF8), file);
            if (roots.Count != 1) throw new FormatException(file + ": a view has one root");
            return roots[0];
        }

        /// <summary>Reads the objects of a view text, each root with its children; a bundle holds several.</summary>
        public static List<GameObject> LoadRoots(IEnumerable<string> lines, string where)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var assignments = new List<Assignment>();
            int lineNo = 0;
            foreach (var rawLine in lines)
            {
                lineNo++;
                var trimmed = rawLine.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int indent = (rawLine.Length - rawLine.TrimStart(' ').Length) / 2;
                bool inactive = trimmed.StartsWith("!");
                if (inactive) trimmed = trimmed.Substring(1);
                int colon = trimmed.IndexOf(':');
                var name = (colon < 0 ? trimmed : trimmed.Substring(0, colon)).Trim();
                var go = new GameObject(name, true);
                go.activeSelfValue = !inactive;
                if (indent == 0) roots.Add(go);
                else
                {
                    if (indent > stack.Count) throw new FormatException(where + ":" + lineNo + ": indentation skips a level");
                    go.transform.SetParent(stack[indent - 1].transform, false);
                }
                if (stack.Count > indent) stack.RemoveRange(indent, stack.Count - indent);
                stack.Add(go);
                int first = assignments.Count;
                if (colon >= 0) ParseComponents(go, trimmed.Substring(colon + 1), assignments, where + ":" + lineNo);
                for (int i = first; i < assignments.Count; i++) assignments[i].root = stack[0];
            }
            foreach (var a in assignments) Assign(a, a.root);
            foreach (var root in roots)
            {
                var all = new List<GameObject>();
                root.Collect(all);
                foreach (var g in all)
                    foreach (var c in g.components)
                        if (!(c is Transform)) Cloner.ApplySerializedDefaults(c);
            }
            return roots;
        }

        static void ParseComponents(GameObject go, string text, List<Assignment> assignments, string where)
        {
            int i = 0;
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                if (i >= text.Length) return;
                int start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '{') i++;
                var typeName = text.Substring(start, i - start);
                object target;
                if (typeName == "GameObject") target = go;
                else if (typeName == "Transform") target = go.transform;
                else
                {
                    var type = TypeFinder.Find(typeName, typeof(Component));
                    if (type == null) throw new FormatException(where + ": unknown component " + typeName);
                    target = go.AddComponent(type);
                }
                if (i < text.Length && text[i] == '{')
                {
                    i++;
                    ParseFields(text, ref i, target, assignments, where);
                }
            }
        }

        /// <summary>Reads member=value pairs up to the closing brace; a value in braces (an item of a
        /// [Serializable] type) is kept whole, nested braces and quotes included.</summary>
        static void ParseFields(string text, ref int i, object target, List<Assignment> assignments, string where)
        {
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                if (i >= text.Length) throw new FormatException(where + ": missing }");
                if (text[i] == '}') { i++; return; }
                int eq = text.IndexOf('=', i);
                if (eq < 0) throw new FormatException(where + ": missing = after " + text.Substring(i));
                var member = text.Substring(i, eq - i).Trim();
                i = eq + 1;
                var value = new StringBuilder();
                bool quoted = i < text.Length && text[i] == '"';
                if (quoted)
                {
                    for (i++; i < text.Length && text[i] != '"'; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length) i++;
                        value.Append(text[i]);
                    }
                    i++;
                }
                else
                {
                    int end = ValueEnd(text, i, char.IsWhiteSpace);
                    value.Append(text, i, end - i);
                    i = end;
                }
                assignments.Add(new Assignment { target = target, member = member, value = value.ToString(), quoted = quoted });
            }
        }

        /// <summary>Where a value that starts at i ends: at a character that stop accepts, or at the brace that
        /// closes the enclosing item, either outside braces and quotes.</summary>
        static int ValueEnd(string text, int i, Predicate<char> stop)
        {
            int depth = 0;
            bool inQuotes = false;
            for (; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"') inQuotes = !inQuotes;
                else if (inQuotes) continue;
                else if (c == '{') depth++;
                else if (c == '}') { if (depth == 0) break; depth--; }
                else if (depth == 0 && stop(c)) break;
            }
            return i;
        }

        /// <summary>Splits a list value at the bars that lie outside braces and quotes.</summary>
        static List<string> SplitItems(string value)
        {
            var items = new List<string>();
            if (value.Length == 0) return items;
            for (int start = 0; ; start++)
            {
                int end = ValueEnd(value, start, c => c == '|');
                items.Add(value.Substring(start, end - start));
                if (end >= value.Length) return items;
                start = end;
            }
        }

        static void Assign(Assignment a, GameObject root)
        {
            if (a.target is GameObject && a.member == "layer")
            {
                ((GameObject)a.target).layer = LayerMask.NameToLayer(a.value);
                return;
            }
            var type = a.target.GetType();
            // Any instance field of that name, declared on the type or on a base type, is set
            // whatever its access, while Unity's serialized data fills only public fields and
            // those marked [SerializeField].
            var field = FindField(type, a.member);
            if (field != null)
            {
                field.SetValue(a.target, Convert(a.value, field.FieldType, root, a.quoted));
                return;
            }
            // When no field matches, a writable property of that name is set, public or not; Unity
            // never assigns properties from a prefab's serialized data.
            var property = type.GetProperty(a.member, Flags);
            if (property == null || !property.CanWrite)
                throw new FormatException("no field or settable property " + type.Name + "." + a.member);
            property.SetValue(a.target, Convert(a.value, property.PropertyType, root, a.quoted), null);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static object Convert(string value, Type type, GameObject root, bool quoted)
        {
            if (type == typeof(string)) return value;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = SplitItems(value);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items) list.Add(Convert(item, element, root, quoted));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!quoted && value.StartsWith("@"))
                {
                    var path = value.Substring(1);
                    var t = path == "." ? root.transform : root.transform.Find(path);
                    if (t == null) throw new FormatException("no object at @" + path);
                    if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                    // A reference of a component type resolves to the first component of that type
                    // on the object at the path, through GetComponent, while a Unity prefab keeps
                    // its reference to one particular component even when an object has several of
                    // that type.
                    return t.gameObject.GetComponent(type);
                }
                return Resources.Load(value, type);
            }
            if (!quoted && value.StartsWith("{") && value.EndsWith("}"))
            {
                var item = Activator.CreateInstance(type);
                var fields = new List<Assignment>();
                int i = 1;
                ParseFields(value, ref i, item, fields, "item " + value);
                foreach (var a in fields) Assign(a, root);
                return item;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return bool.Parse(value);
            var parts = value.Split(',');
            if (type == typeof(Vector2)) return new Vector2(F(parts[0]), F(parts[1]));
            if (type == typeof(Vector3)) return new Vector3(F(parts[0]), F(parts[1]), parts.Length > 2 ? F(parts[2]) : 0f);
            if (type == typeof(Vector4))
                return new Vector4(F(parts[0]), F(parts[1]), parts.Length > 2 ? F(parts[2]) : 0f, parts.Length > 3 ? F(parts[3]) : 0f);
            if (type == typeof(Color)) return new Color(F(parts[0]), F(parts[1]), F(parts[2]), parts.Length > 3 ? F(parts[3]) : 1f);
            if (type == typeof(Quaternion))
                return parts.Length == 4 ? new Quaternion(F(parts[0]), F(parts[1]), F(parts[2]), F(parts[3]))
                                         : Quaternion.Euler(F(parts[0]), F(parts[1]), F(parts[2]));
            if (type == typeof(Rect)) return new Rect(F(parts[0]), F(parts[1]), F(parts[2]), F(parts[3]));
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
