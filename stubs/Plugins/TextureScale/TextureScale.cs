// Stand-in for the TextureScale script: resizes a texture in place with bilinear filtering.
using UnityEngine;

public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        var source = tex.GetPixels();
        int w = tex.width, h = tex.height;
        var result = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
        {
            float fy = newHeight > 1 ? y * (h - 1f) / (newHeight - 1f) : 0f;
            int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, h - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float fx = newWidth > 1 ? x * (w - 1f) / (newWidth - 1f) : 0f;
                int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, w - 1);
                var top = Color.Lerp(source[y0 * w + x0], source[y0 * w + x1], fx - x0);
                var bottom = Color.Lerp(source[y1 * w + x0], source[y1 * w + x1], fx - x0);
                result[y * newWidth + x] = Color.Lerp(top, bottom, fy - y0);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }
}
