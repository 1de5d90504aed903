/*
 * Alternates two quality-dependent materials between two renderer groups on a fixed interval while
 * the component is enabled, so one group always shows the material the other does not. Enabling
 * loads any missing materials and starts the loop; disabling stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity;
using jalriNor.Unity.Res;

/// <summary>
/// 用来循环变换材质的器
/// </summary>
public class MaterialSwitcher : MonoBehaviour
{
    public string materialPath1;
    public string materialPath1Low;
    public string materialPath2;
    public string materialPath2Low;

    public Material material1;

    public Material material2;

    public List<Renderer> group1;

    public List<Renderer> group2;

    public bool state = false;

    public float time = 3f;

    #region 初始化
    private void Init()
    {
        if (material1 == null || material2 == null)
        {
            if (SysInfoManager.IsSysLevelHighOrMid)
            {
                material1 = ResManager.Load(materialPath1) as Material;
                material2 = ResManager.Load(materialPath2) as Material;
            }
            else
            {
                material1 = ResManager.Load(materialPath1Low) as Material;
                material2 = ResManager.Load(materialPath2Low) as Material;
            }
        }
    }
    #endregion

    #region 循环切换材质逻辑
    private void OnEnable()
    {
        Init();
        // Started by name so that OnDisable can stop it with StopCoroutine on the same string.
        StartCoroutine("SwitchC");
    }

    private void OnDisable()
    {
        StopCoroutine("SwitchC");
    }

    private IEnumerator SwitchC()
    {
        while (this.enabled)
        {
            //一个材质的
            for (int i = 0; i < group1.Count; i++)
            {
                // With state false, group1 gets material2 and group2 gets material1; after time
                // seconds (3 by default) the state flips and the groups swap.
                group1[i].sharedMaterial = state ? material1 : material2;
            }

            //一个材质的2
            for (int i = 0; i < group2.Count; i++)
            {
                group2[i].sharedMaterial = state ? material2 : material1;
            }

            //改成另外一个材质
            state = !state;
            yield return new WaitForSeconds(time);
        }
    }
    #endregion
}
