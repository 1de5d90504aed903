/*
 * Loads two materials by quality level and, once started, switches the renderers in a group to one
 * of them one at a time with a fixed delay. The material alternates on each pass, so a wave runs
 * along the list. Loading happens in StartSequence, and the coroutine runs until stopped or the
 * component is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity;
using jalriNor.Unity.Res;

/// <summary>
/// 序列切换材质器
/// </summary>

public class MaterialSequence : MonoBehaviour
{

    public string materialPath1;

    public string materialPath1Low;

    public string materialPath2;

    public string materialPath2Low;

    public Material material1;

    public Material material2;

    public List<Renderer> group;

    public bool state = false;

    public float time = 0.1f;

    #region 初始化
    private void Init()
    {
        // Paths are loaded only when either material is unassigned; high and mid devices share the
        // normal paths.
        if(material1 == null || material2 == null)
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

    #region 控制开关
    public void StartSequence()
    {
        Init();
        StartCoroutine("StartSequenceC");
    }

    public void StopSequence()
    {
        StopCoroutine("StartSequenceC");
    }
    #endregion

    #region 控制序列逻辑
    private IEnumerator StartSequenceC()
    {
        while (this.enabled)
        {
            for (int i = 0; i < group.Count; i++)
            {

                // The state flips once at the start of each pass, so every renderer in a pass gets
                // the same material. With three renderers and 0.1 s, they change at 0, 0.1 and 0.2
                // s, and the next pass begins at 0.3 s.
                if (i == 0)
                {
                    state = !state;
                }
                group[i].sharedMaterial = state ? material1 : material2;
                yield return new WaitForSeconds(time);
            }
            if (group.Count == 0)
            {
                yield return null;
            }
        }

    }
    #endregion
}
