using UnityEngine;

public class NGUIRes
{
    public static string GetSpriteName(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] s = path.Split('.');
            return s[1];
        }
        return null;
    }

    public static UIAtlas GetAtlas(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] s = path.Split('.');
            return ((GameObject)Resources.Load(s[0])).GetComponent<UIAtlas>();
        }
        return null;
    }

    public static void SetIcon(UISprite us, string path)
    {
        if (us != null)
        {
            us.atlas = NGUIRes.GetAtlas(path);
            us.spriteName = NGUIRes.GetSpriteName(path);
        }
    }

    public static void SetText(UILabel ul, string text)
    {
        if (ul != null)
        {
            ul.text = text;
        }
    }

    public static void SetIcon(string goName, string path)
    {
        UISprite us = GameObject.Find(goName).GetComponent<UISprite>();
        if (us != null)
        {
            us.atlas = NGUIRes.GetAtlas(path);
            us.spriteName = NGUIRes.GetSpriteName(path);
        }
    }
}
