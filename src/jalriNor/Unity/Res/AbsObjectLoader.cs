/*
 * Generic component that, on Awake, loads one asset of type T from the path for the device quality
 * level. It keeps the asset in instance, either as the shared asset or as a clone.
 */
using UnityEngine;
using System;
using jalriNor.Devs;

namespace jalriNor.Unity.Res
{
    /// <summary>
    /// 资源加载器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AbsObjectLoader<T> : MonoBehaviour where T : UnityEngine.Object
    {
        /// <summary>
        /// 是否实例化一个新的对象
        /// </summary>
        public bool instantiateOne = false;

        /// <summary>
        /// 资源对象
        /// </summary>
        public T instance;

        /// <summary>
        /// 高质量
        /// </summary>
        public string pathHigh;

        /// <summary>
        /// 中等
        /// </summary>
        public string pathMid;

        /// <summary>
        /// 低质
        /// </summary>
        public string pathLow;

        public virtual void Awake()
        {
            try
            {
                if (SysInfoManager.IsSysLevelHigh)
                {
                    if (!string.IsNullOrEmpty(pathHigh))
                    {
                        // instantiateOne gives a private clone that can be changed or destroyed
                        // without affecting the shared asset.
                        if (instantiateOne)
                        {
                            instance = ResManager.Instantiate<T>(pathHigh);
                        }
                        else
                        {
                            instance = ResManager.Load<T>(pathHigh);
                        }
                    }

                }
                else if (SysInfoManager.IsSysLevelMid)
                {
                    // Mid devices use pathHigh when pathMid is empty; a device whose chosen path
                    // is empty loads nothing and keeps whatever instance already holds.
                    string path = string.IsNullOrEmpty(pathMid) ? pathHigh : pathMid;
                    if (!string.IsNullOrEmpty(path))
                    {
                        if (instantiateOne)
                        {
                            instance = ResManager.Instantiate<T>(path);
                        }
                        else
                        {
                            instance = ResManager.Load<T>(path);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(pathLow))
                    {
                        if (instantiateOne)
                        {
                            instance = ResManager.Instantiate<T>(pathLow);
                        }
                        else
                        {
                            instance = ResManager.Load<T>(pathLow);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Whatever level failed, the exception is logged.
                Logger.E(e);
            }

        }
    }
}
