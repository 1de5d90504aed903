/*
 * Adds a linear search to List<T> that stops at the first item the predicate accepts.
 */
using System;
using System.Collections.Generic;

namespace jalriNor.Cs
{
    public static class ListExtensions
    {
        /// <summary>
        /// 返回第一个符合条件的项
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">要处理的列表</param>
        /// <param name="predicate">查找的条件</param>
        /// <returns></returns>
        public static T FindOne<T>(this List<T> list, Predicate<T> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                T item = list[i];
                if (predicate(item))
                {
                    return item;
                }
            }
            // When nothing matches this returns default(T), which is null for reference types and
            // 0 for numbers, so a matching item equal to the default cannot be told apart from no
            // match.
            return default(T);
        }
    }
}
