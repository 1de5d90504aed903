/*
 * Chooses a comma-separated list of material resource paths by device quality level and assigns
 * the loaded materials, in list order, as the renderer's shared materials when the component
 * wakes. Each entry is either loaded as the shared asset or cloned, depending on instantiateOne.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using jalriNor.Unity;
using jalriNor.Unity.Res;

/// <summary>
/// 材质加载器
/// </summary>
[RequireComponent(typeof(Renderer))]
public class MaterialLoader : MonoBehaviour
{
    /// <summary>
    /// 是否实例化一个新的对象
    /// </summary>
    public bool instantiateOne = false;

    /// <summary>
    /// 高质量
    /// </summary>
    public string pathHigh = null;

    /// <summary>
    /// 中等
    /// </summary>
    public string pathMid = null;

    /// <summary>
    /// 低质
    /// </summary>
    public string pathLow = null;

    public virtual void Awake()
    {
        string[] paths = null;
        List<Material> materials = new List<Material>();
        try
        {
            if (SysInfoManager.IsSysLevelHigh)
            {
                if (!string.IsNullOrEmpty(pathHigh))
                {
                    paths = pathHigh.Split(new char[] { ',' });
                }
            }
            else if (SysInfoManager.IsSysLevelMid)
            {
                // Mid-level devices fall back to the high-quality list when pathMid is empty; high
                // and low levels have no fallback.
                string path = string.IsNullOrEmpty(pathMid) ? pathHigh : pathMid;
                if (!string.IsNullOrEmpty(path))
                {
                    paths = path.Split(new char[] { ',' });
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(pathLow))
                {
                    paths = pathLow.Split(new char[] { ',' });
                }
            }

            // When the chosen list is empty, paths stays null, this line throws, and the empty
            // catch leaves the renderer's materials unchanged.
            for (int i=0;i < paths.Length;i++)
            {
                string path = paths[i];
                // A cloned material can be edited without touching other users of the same asset.
                if (instantiateOne)
                {
                    materials.Add(ResManager.Instantiate<Material>(path));
                }
                else
                {
                    materials.Add(ResManager.Load<Material>(path));
                }
            }

            GetComponent<Renderer>().sharedMaterials = materials.ToArray();
        }
        catch (Exception e)
        {

        }
    }
}
