/*
 * Gives each subclass one lazily created shared instance through Instance.
 */
using System;

namespace jalriNor.Cs
{
    /// <summary>
    /// 单例模式的类基类。
    /// </summary>
    public class Singleton<TInstance> where TInstance : Singleton<TInstance>
    {
        private static TInstance sInstance;

        /// <summary>
        /// 单例模式的类图引用。
        /// </summary>
        public static TInstance Instance
        {
            get
            {
                if (sInstance == null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor and throws
                    // MissingMethodException without one; the instance is built on first access
                    // and reused after that.
                    sInstance = Activator.CreateInstance(typeof(TInstance)) as TInstance;
                }
                return sInstance;
            }
        }
    }
}
