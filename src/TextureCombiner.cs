/*
 * At start, merges the main textures of the given objects' materials into one atlas and points
 * each material at it with a matching scale and offset, so they can share a draw call. GetTextures
 * and PackAndSetTextures walk objects and materials in the same order, so texture i, rect i and
 * material i line up. CheckSize then compares each packed rect with its source size. If any
 * texture was shrunk, it rescales those sources and packs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using jalriNor.Devs;

/// <summary>
/// 游戏开发中背景贴图先合成一张,移动端的GameObject都是静态的,但都是不同的贴图,就必须把贴图合并成一个放在GPU里面,这样多个Object一起drawcall只需一个
/// </summary>
public class TextureCombiner : MonoBehaviour
{

    private Texture2D combinedTexture;

    public GameObject[] gameObjects;

    /// <summary>
    /// Both the starting atlas size and the largest size PackTextures may grow it to.
    /// </summary>
    private int textureSize = 1024;

    void Start()
    {

        Texture2D[] textures = GetTextures(gameObjects);
        Rect[] rects = PackAndSetTextures(gameObjects, textures);
        CheckSize(combinedTexture, gameObjects, rects, textures);

    }
    private Texture2D[] GetTextures(GameObject[] gos)
    {
        List<Texture2D> texturesList = new List<Texture2D>();
        foreach (GameObject go in gos)
        {
            Material[] materials = go.transform.renderer.materials;
            foreach (Material m in materials)
            {
                texturesList.Add(m.mainTexture as Texture2D);
            }
        }
        return texturesList.ToArray();
    }

    private Rect[] PackAndSetTextures(GameObject[] gos, Texture2D[] textures)
    {
        combinedTexture = new Texture2D(textureSize, textureSize);
        // Rects are in 0–1 UV space with no padding; PackTextures scales the inputs down if they
        // cannot all fit within textureSize.
        Rect[] rects = combinedTexture.PackTextures(textures, 0, textureSize);
        int i = 0;
        foreach (GameObject go in gos)
        {
            Material[] materials = go.transform.renderer.materials;
            foreach (Material m in materials)
            {
                Rect rect = rects[i];
                // The rect's size becomes the tiling and its corner the offset, so UVs 0–1 on the
                // mesh map into that rect of the atlas.
                Vector2 tiling = new Vector2(rect.width, rect.height);
                Vector2 offset = new Vector2(rect.x, rect.y);
                m.mainTexture = combinedTexture;
                m.mainTextureScale = tiling;
                m.mainTextureOffset = offset;
                i++;
            }
        }
        return rects;

    }
    private void CheckSize(Texture2D cbTexture, GameObject[] gos, Rect[] rects, Texture2D[] textures)
    {
        bool needResize = false;
        Texture2D[] newTextures = new Texture2D[textures.Length];
        Hashtable textureMap = new Hashtable();
        for (int i = 0; i < rects.Length; i++)
        {
            Rect rect = rects[i];
            Texture2D texture = textures[i];
            // Turns the rect back into pixels: a 0.25-wide rect in a 1024-wide atlas gives 256, so
            // a 512-wide source must shrink.
            float newWidth = cbTexture.width * rect.width;
            float newHeight = cbTexture.height * rect.height;
            if (texture.width > newWidth || texture.height > newHeight)
            {
                float scaleWidth = newWidth / texture.width;
                float scaleHeight = newHeight / texture.height;
                float scale = scaleWidth <= scaleHeight ? scaleWidth : scaleHeight;

                // The map keeps a texture shared by several materials from being rescaled more
                // than once.
                if (!textureMap.Contains(texture))
                {
                    newTextures[i] = texture;
                    TextureScale.Bilinear(newTextures[i], (int)newWidth, (int)newHeight);
                    textureMap[texture] = newTextures[i];
                    Logger.D("!textureMap.Contains");
                }
                else
                {
                    newTextures[i] = (textureMap[texture] as Texture2D);
                }

                needResize = true;
                Logger.D("newWith:" + newWidth);
                Logger.D("newHeight:" + newHeight);
                Logger.D("texture.width:" + texture.width);
                Logger.D("texture.height:" + texture.height);

            }
            else
            {
                newTextures[i] = texture;
            }
        }

        if (needResize)
        {
            Logger.D("needResize");
            // The second pass reuses the same objects, replacing combinedTexture and every
            // material's scale and offset.
            PackAndSetTextures(gos, newTextures);
        }
    }
    private Texture2D ScaleTexture(Texture2D originalTexture, float scaleFactor)
    {
        //设置新缩放的大小
        Texture2D newTexture = new Texture2D(Mathf.CeilToInt(originalTexture.width * scaleFactor), Mathf.CeilToInt(originalTexture.height * scaleFactor));
        //缩放后贴图的相应像素点的相应像素值
        newTexture.SetPixels(0, 0, newTexture.width, newTexture.height, originalTexture.GetPixels());
        return newTexture;
    }
}
