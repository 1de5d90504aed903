/*
 * Stores values by key in separate typed dictionaries, one for each pair of key type and value
 * type, so the same key can hold different values under different type pairs. GetDict finds or
 * lazily creates the inner Dictionary<TKey, TValue>, keyed in dictDict by the two types' full
 * names joined together. Every other method goes through GetDict, so even a read creates an empty
 * inner dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace jalriNor.Cs.KeyValue
{
    /// <summary>
    /// 键值对字典
    /// </summary>
    public class KeyValueDict : IKeyValue
    {
        /// <summary>
        /// 存储所有类型的所有类型组合键值对
        /// </summary>
        public Dictionary<string, IDictionary> dictDict = new Dictionary<string, IDictionary>();

        /// <summary>
        /// 获取以<typeparamref name="TValue"/>类型的值为<typeparamref name="TKey"/>类型的键的字典中，键为<paramref name="key"/>的值
        /// </summary>
        /// <typeparam name="TKey">键的类型</typeparam>
        /// <typeparam name="TValue">值的类型</typeparam>
        /// <param name="key">键</param>
        public TValue GetValue<TKey,TValue>(TKey key)
        {
            var dict = GetDict<TKey, TValue>();
            TValue value = default(TValue);
            // A missing key leaves default(TValue), such as 0 or null, which looks the same as a
            // stored default; ContainsKey tells the two apart.
            dict.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// 设置以<typeparamref name="TValue"/>类型的值为<typeparamref name="TKey"/>类型的键的字典中，键为<paramref name="key"/>的值为<paramref name="value"/>
        /// </summary>
        /// <typeparam name="TKey">键的类型</typeparam>
        /// <typeparam name="TValue">值的类型</typeparam>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public void SetValue<TKey, TValue>(TKey key, TValue value)
        {
            var dict = GetDict<TKey, TValue>();
            // Indexer assignment adds a new key or overwrites an existing one.
            dict[key] = value;
        }

        /// <summary>
        /// 从字典包中获得<typeparamref name="TKey"/>类型的键<typeparamref name="TValue"/>类型的值的字典
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <returns></returns>
        public Dictionary<TKey, TValue> GetDict<TKey, TValue>()
        {
            // For <int, string> the key is "System.Int32" followed directly by "System.String".
            string key = typeof(TKey).FullName + typeof(TValue).FullName;
            IDictionary dict = null;
            if (!dictDict.TryGetValue(key, out dict))
            {
                dict = new Dictionary<TKey, TValue>();
                dictDict[key] = dict;
            }
            // The stored object was created for exactly these type arguments, so the cast returns
            // it.
            return dict as Dictionary<TKey, TValue>;
        }

        public bool ContainsKey<TKey, TValue>(TKey key)
        {
            var dict = GetDict<TKey, TValue>();
            // Dictionary rejects a null key with ArgumentNullException, here and in the get and
            // set paths.
            return dict.ContainsKey(key);
        }

        public bool ContainsValue<TKey, TValue>(TValue value)
        {
            var dict = GetDict<TKey, TValue>();
            return dict.ContainsValue(value);
        }
    }
}
