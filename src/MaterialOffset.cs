/*
 * Each frame copies the current value of a TweenVector2 into the texture offset of every listed
 * property on one material, which scrolls those textures.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 材质偏移,位移动画
/// </summary>
public class MaterialOffset : MonoBehaviour
{
    public Material material;

    public List<string> propertyNames;

    public Vector2 offset;

    public TweenVector2 tweenVector2;

    void Start()
    {
        if (material == null)
        {
            // Start falls back to this object's MeshRenderer material and TweenVector2, so both
            // must exist before the first Update.
            material = GetComponent<MeshRenderer>().material;
        }

        if (tweenVector2 == null)
        {
            tweenVector2 = GetComponent<TweenVector2>();
        }
    }

    void Update()
    {
        offset = tweenVector2.current;

        for (int i = 0; i < propertyNames.Count; i++)
        {
            string propertyName = propertyNames[i];
            material.SetTextureOffset(propertyName, offset);
        }
    }
}
