// Stand-in for Unity 4's UnityEngine.Object: names, instantiation, destruction at the end of the frame and
// Unity's null semantics (a destroyed object compares equal to null).
using System;
using UnityEngineInternal;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        readonly int instanceId = System.Threading.Interlocked.Increment(ref sNextId);
        string objectName;
        internal bool destroyed;
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// The name can still be read and set after the object is destroyed in this stub, unlike
        /// Unity, which throws when a destroyed object's name is used.
        /// </summary>
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }
        /// <summary>
        /// A non-null argument that is not an Object becomes null here, so a destroyed object
        /// equals it; Unity's Object.Equals returns false for such an argument.
        /// </summary>
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return instanceId; }

        static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive || !yAlive) return !xAlive && !yAlive;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static Object Instantiate(Object original) { return World.Clone(original); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (IsAlive(obj)) World.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component) ((Component)target).gameObject.dontDestroyOnLoad = true;
            else if (!ReferenceEquals(target, null)) target.dontDestroyOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in World.FindObjectsOfType(type)) return o;
            return null;
        }

        /// <summary>Copy of a non-scene asset (material, texture...), named as Unity names clones.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
