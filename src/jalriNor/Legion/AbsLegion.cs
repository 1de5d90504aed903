/*
 * A per-type singleton base that maps a service type to a single instance in a Hashtable. The
 * constructor creates the table before calling Init, so a subclass can register its services
 * there.
 */
using System.Collections;
using jalriNor.Cs;

namespace jalriNor.Legion {
    
    public abstract class AbsLegion<T> : Singleton<T> where T : AbsLegion<T>
    {
        public Hashtable members;

        protected AbsLegion()
        {
            members = new Hashtable();
            Init();
        }

        protected abstract void Init();

        public virtual void Register<TType, TInstance>(TInstance t)
        {
            members[typeof(TType)] = t;
        }
        
        public virtual void Unregister<TType>()
        {
            members.Remove(typeof(TType));
        }

        /// <summary>
        /// A type that was never registered reads as null. That casts to null for a reference type
        /// but throws NullReferenceException when TType is a value type.
        /// </summary>
        public virtual TType Get<TType>()
        {
            return (TType) members[typeof(TType)];
        }
    }
}
