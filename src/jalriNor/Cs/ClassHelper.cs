/*
 * Reflection helpers for the data classes: their public fields and properties, and a deep copy
 * made field by field (lists and arrays are copied, other objects are shared).
 */
using System;
using System.Collections;
using System.Reflection;

namespace jalriNor.Cs
{
    public static class ClassHelper
    {
        /// <summary>
        /// Public instance members only, so static and private members never show up in GetFields
        /// or GetProperties.
        /// </summary>
        private const BindingFlags PUBLIC_INSTANCE = BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// Uses the runtime type of t, not T, so a subclass passed as its base still lists its own
        /// members; a null t throws NullReferenceException.
        /// </summary>
        public static FieldInfo[] GetFields<T>(T t)
        {
            return t.GetType().GetFields(PUBLIC_INSTANCE);
        }

        public static PropertyInfo[] GetProperties<T>(T t)
        {
            return t.GetType().GetProperties(PUBLIC_INSTANCE);
        }

        /// <summary>
        /// Needs a parameterless constructor on the runtime type. Walking up BaseType with
        /// DeclaredOnly also reaches the private fields of base classes, which one GetFields call
        /// on the derived type would not return.
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            object copy = Activator.CreateInstance(obj.GetType());
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(obj)));
                }
            }
            return (T)copy;
        }

        private static object CopyValue(object value)
        {
            // Arrays are tested before IList because an array is also an IList but has no
            // parameterless constructor for Activator and cannot grow with Add.
            Array source = value as Array;
            if (source != null)
            {
                Array array = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i)), i);
                }
                return array;
            }
            IList items = value as IList;
            if (items != null)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in items)
                {
                    list.Add(CopyValue(item));
                }
                return list;
            }
            // Null, strings, value types and any other object come back as they are, so an object
            // held inside a list stays shared with the original.
            return value;
        }
    }
}
