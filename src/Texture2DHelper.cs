/*
 * Static helpers that overwrite a rectangle of a destination texture with pixels from another
 * texture or a color array and apply the change at once, plus a record describing such a patch.
 * Every working overload ends in the Color[] version, which writes the block with its lower-left
 * corner at the destination offset.
 */
using UnityEngine;
using System;
using jalriNor.Unity;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity.Res;

/// <summary>
/// texture处理的工具类
/// </summary>
public class Texture2DHelper
{

    /// <summary>
    /// Patch record stored as text: path, x, y, block width and block height joined by commas, as
    /// in "a/b,10,20,64,32". ToString and FromString convert between the two forms.
    /// </summary>
    public class TextureInfo : IColumnParser
    {

        public string path;

        public int x;

        public int y;

        public int blockWidth;

        public int blockHeight;


        public override string ToString()
        {
            return path+","+x+","+y+","+blockWidth+","+blockHeight;
        }

        public void FromString(string str)
        {
            string[] strs = str.Split(new char[]{ ',' });
            // Strings that do not split into exactly five parts leave the fields unchanged, so a
            // path containing a comma is not accepted; non-numeric parts make int.Parse throw.
            if (strs.Length == 5)
            {
                path = strs[0];
                x = int.Parse(strs[1]);
                y = int.Parse(strs[2]);
                blockWidth = int.Parse(strs[3]);
                blockHeight = int.Parse(strs[4]);
            }
        }
    }

    /// <summary>
    /// 把待处理的textrue里的从xOffset,yOffset开始的部分替换成 从asserts/Resources/load读取出来的textrue
    /// </summary>
    /// <param name="currentTexture2D"></param>
    /// <param name="replacePartPath"></param>
    /// <param name="xOffset"></param>
    /// <param name="yOffset"></param>
    public static void replaceTexture2D(Texture2D currentTexture2D, string replacePartPath, int xOffset, int yOffset)
    {
        Texture2D srcTexture2D = ResManager.Load<Texture2D>(replacePartPath);
        // The loaded asset is copied whole, so the destination must have room for its full size
        // from the offset.
        replaceTexture2D(currentTexture2D, srcTexture2D, xOffset, yOffset);
    }
    /// <summary>
    /// 把待处理的srcTexture2D里从srcXOffset,srcYOffset开始、srcWidth 、srcHeight作为替换部分，把目标textrue里的从dstXOffset,dstYOffset开始的部分替换
    /// </summary>
    /// <param name="dstTexture2D"></param>
    /// <param name="srcTexture2D"></param>
    /// <param name="dstXOffset"></param>
    /// <param name="dstYOffset"></param>
    /// <param name="srcXOffset"></param>
    /// <param name="srcYOffset"></param>
    /// <param name="srcWidth"></param>
    /// <param name="srcHeight"></param>
    public static void replaceTexture2D(Texture2D dstTexture2D, Texture2D srcTexture2D, int dstXOffset, int dstYOffset, int srcXOffset, int srcYOffset, int srcWidth, int srcHeight)
    {
        // Reads only the requested block, so srcWidth and srcHeight set both the read size and the
        // write size.
        Color[] colors = srcTexture2D.GetPixels(srcXOffset, srcYOffset, srcWidth, srcHeight);
        replaceTexture2D(dstTexture2D, colors, dstXOffset, dstYOffset, srcWidth, srcHeight);

    }
    public static void replaceTexture2D(Texture2D dstTexture2D, Texture2D srcTexture2D, int dstXOffset, int dstYOffset)
    {
        replaceTexture2D(dstTexture2D, srcTexture2D.GetPixels(), dstXOffset, dstYOffset, srcTexture2D.width, srcTexture2D.height);

    }
    /// <summary>
    /// 把颜色数组colors作为替换部分，把目标textrue里的从dstXOffset,dstYOffset开始的部分替换，替换部分大小为srcWidth、srcHeight
    /// </summary>
    /// <param name="dstTexture2D"></param>
    /// <param name="colors"></param>
    /// <param name="dstXOffset"></param>
    /// <param name="dstYOffset"></param>
    /// <param name="srcWidth"></param>
    /// <param name="srcHeight"></param>
    public static void replaceTexture2D(Texture2D dstTexture2D, Color[] colors, int dstXOffset, int dstYOffset, int srcWidth, int srcHeight)
    {
        dstTexture2D.SetPixels(dstXOffset, dstYOffset, srcWidth, srcHeight, colors);
        // Apply uploads the change to the GPU on every call, so patching many blocks pays that
        // cost each time.
        dstTexture2D.Apply();
    }

    public static void replaceTexture2D(Texture2D dstTexture2D, TextureInfo textureInfo)
    {    
    }
}
