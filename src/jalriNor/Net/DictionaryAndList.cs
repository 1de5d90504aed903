/*
 * Keeps values both by key and in an ordered list, so DownloadManager can find waiting downloaders
 * by id and take them in queue order. Next pops the list head and drops the dictionary entry
 * holding an equal value.
 */
using System.Collections.Generic;
using System.Linq;

namespace jalriNor.Net
{
    public class DictionaryAndList<TKey, TValue>
    {
        Dictionary<TKey, TValue> dict;
        List<TValue> list;

        public DictionaryAndList()
        {
            dict = new Dictionary<TKey, TValue>();
            list = new List<TValue>();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return dict.TryGetValue(key, out value);
        }

        /// <summary>
        /// A value already in the list is skipped silently. A new value under an existing key
        /// throws from Dictionary.Add.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (list.Contains(value))
            {
                return;
            }

            dict.Add(key, value);
            list.Add(value);
        }

        /// <summary>
        /// There is no duplicate check here. Index 0 puts the value at the head, so Next returns it
        /// first.
        /// </summary>
        public void Insert(int index, TKey key, TValue value)
        {
            dict.Add(key, value);
            list.Insert(index, value);
        }

        public void Remove(TKey key)
        {
            TValue value = default(TValue);
            if (dict.TryGetValue(key, out value))
            {
                dict.Remove(key);
                list.Remove(value);
            }
        }

        public TValue Next
        {
            get
            {
                if (list.Count > 0)
                {
                    TValue value = list[0];
                    list.Remove(value);
                    // The list holds no keys, so the key is found by scanning for an equal value.
                    // For SingleDownloader that means an equal Id.
                    var entry = dict.First(delegate(KeyValuePair<TKey, TValue> kvp) {
                        return kvp.Value.Equals(value);
                    });
                    dict.Remove(entry.Key);
                    return value;
                }
                // An empty collection returns default, which is null for reference types such as
                // IDownloader.
                return default(TValue);
            }
        }

        public int Count
        {
            get
            {
                return list.Count;
            }
        }
    }
}
