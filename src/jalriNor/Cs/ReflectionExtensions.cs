/*
 * Reflection helpers that look up attributes on members and types, and that read the type of, or
 * write a value to, a member. GetMemberType and SetMemberValue treat anything that is not a method
 * or property as a field, so callers must pass only methods, properties or fields.
 */
using System.Linq;
using System.Reflection;

namespace jalriNor.Cs
{
    /// <summary>
    /// 反射拓展
    /// </summary>
    internal static class ReflectionExtensions
    {
        #region 特性处理

        /// <summary>
        /// 获取特性是否存在
        /// </summary>
        /// <typeparam name="T">特性类型</typeparam>
        /// <returns>是否存在</returns>
        internal static bool HasAttribute<T>(this MemberInfo m) where T : System.Attribute
        {
            // IsDefined with a MemberInfo also searches inherited attributes.
            return System.Attribute.IsDefined(m, typeof(T));
        }

        /// <summary>
        /// 获取特性是否存在
        /// </summary>
        /// <typeparam name="T">特性类型</typeparam>
        /// <returns>是否存在</returns>
        internal static bool HasAttribute<T>(this System.Type m) where T : System.Attribute
        {
            // A Type receiver binds here rather than to the MemberInfo overload, though both make
            // the same IsDefined call.
            return System.Attribute.IsDefined(m, typeof(T));
        }

        /// <summary>
        /// 获取特性
        /// </summary>
        /// <typeparam name="T">特性类型</typeparam>
        /// <returns>特性</returns>
        internal static T GetAttribute<T>(this MemberInfo m) where T : System.Attribute
        {
            // Takes the first of possibly several matches, inherited ones included, and gives null
            // when there are none.
            return m.GetCustomAttributes(typeof(T), true).FirstOrDefault() as T;
        }

        /// <summary>
        /// 获取特性
        /// </summary>
        /// <typeparam name="T">特性类型</typeparam>
        /// <returns>特性</returns>
        internal static T GetAttribute<T>(this System.Type m) where T : System.Attribute
        {
            // Returns null when the attribute is absent; Attribute.GetCustomAttribute throws
            // AmbiguousMatchException if more than one T applies, unlike the MemberInfo overload.
            return System.Attribute.GetCustomAttribute(m, typeof(T)) as T;
        }

        /// <summary>
        /// 获取属性类型
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        internal static System.Type GetMemberType(this MemberInfo member)
        {
            if (member is MethodInfo)
            {
                return (member as MethodInfo).ReturnType;
            }
            if (member is PropertyInfo)
            {
                return (member as PropertyInfo).PropertyType;
            }
            // For events or constructors the cast yields null and this throws
            // NullReferenceException.
            return (member as FieldInfo).FieldType;
        }

        /// <summary>
        /// 设置成员对象的属性、方法或字段
        /// </summary>
        /// <param name="member"></param>
        /// <param name="instance"></param>
        /// <param name="value"></param>
        internal static void SetMemberValue(this MemberInfo member, object instance, object value)
        {
            // For static members reflection ignores instance, so null may be passed.
            if (member is MethodInfo)
            {
                var methodInfo = (MethodInfo)member;
                var parameters = methodInfo.GetParameters();
                // A method with parameters gets value as its only argument, so it must take
                // exactly one; a parameterless method is simply called and value is ignored.
                if (parameters.Any())
                {
                    methodInfo.Invoke(instance, new[] { value });
                }
                else
                {
                    methodInfo.Invoke(instance, null);
                }
                
                return;
            }
            if (member is PropertyInfo)
            {
                (member as PropertyInfo).SetValue(instance, value, null);
                return;
            }
            (member as FieldInfo).SetValue(instance, value);
        }
        #endregion

    }
}
