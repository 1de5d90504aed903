/*
 * Static helpers that turn a path of the form atlas.sprite into an NGUI atlas and sprite name: the
 * part before the first dot is loaded with Resources.Load as a GameObject carrying a UIAtlas, and
 * the part after it names the sprite.
 */
using UnityEngine;

public class NGUIRes
{
    public static string GetSpriteName(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] parts = path.Split('.');
            // For "UI/Common.icon_gold" this gives "icon_gold"; anything after a second dot is
            // ignored.
            return parts[1];
        }
        return null;
    }

    public static UIAtlas GetAtlas(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] parts = path.Split('.');
            return ((GameObject)Resources.Load(parts[0])).GetComponent<UIAtlas>();
        }
        return null;
    }

    public static void SetIcon(UISprite sprite, string path)
    {
        if (sprite != null)
        {
            sprite.atlas = NGUIRes.GetAtlas(path);
            sprite.spriteName = NGUIRes.GetSpriteName(path);
        }
    }

    public static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    public static void SetIcon(string goName, string path)
    {
        UISprite sprite = GameObject.Find(goName).GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.atlas = NGUIRes.GetAtlas(path);
            sprite.spriteName = NGUIRes.GetSpriteName(path);
        }
    }
}
