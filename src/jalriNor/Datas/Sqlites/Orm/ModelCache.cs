/*
 * Keeps one list per model type in a Hashtable keyed by Type, so the generic and Type-based
 * members reach the same entry. A type not yet set yields null rather than throwing, and Set
 * replaces any list already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm {
    public class ModelCache {
        private Hashtable caches = new Hashtable();

        public IList Get(Type type)
        {
            if (this.caches.Contains(type))
            {
                return this.caches[type] as IList;
            }
            return null;
        }

        public List<T> Get<T>()
        {
            if (this.caches.Contains(typeof(T)))
            {
                // The as-cast gives null when the stored list is not a List<T>, which callers
                // treat the same as a miss.
                return this.caches[typeof(T)] as List<T>;
            }
            return null;
        }

        public void Set<T>(List<T> list)
        {
            this.caches[typeof(T)] = list;
        }

        public void Set(Type type, IList list)
        {
            this.caches[type] = list;
        }

        public void Remove<T>()
        {
            if (this.caches.Contains(typeof(T)))
            {
                this.caches.Remove(typeof(T));
            }
        }

        public ModelCache()
        {
        }
    }
}
