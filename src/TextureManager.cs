/*
 * A single instance, created on first request, picks a texture state from the device level and
 * loads textures as private copies. Set pastes a cloth texture into a skinned mesh's main texture
 * at the position given by a TextureInfo, then destroys the loaded copy.
 */
using UnityEngine;
using jalriNor.Devs;
using jalriNor.Unity;
using jalriNor.Unity.Res;

public class TextureManager
{

    private static TextureManager sTextureManager;

    private enum TextureState
    {
        Normal,
        Half,
        Quater
    }

    private TextureState textureState;


    private AndroidManager androidManager;

    /// <summary>
    /// High devices get Normal; mid and low both get Half.
    /// </summary>
    private TextureManager()
    {
        if (SysInfoManager.IsSysLevelHigh)
        {
            textureState = TextureState.Normal;
        }
        else
        {
            textureState = TextureState.Half;
        }
    }

    public static TextureManager GetInstance()
    {
        if (sTextureManager == null)
        {
            sTextureManager = new TextureManager();
        }
        return sTextureManager;
    }

    public Texture2D Load(string path)
    {
        return ResManager.Instantiate<Texture2D>(path);
    }

    public Texture2D LoadWithState(string path)
    {
        return Load(path);
    }


    public void Set(GameObject target, Texture2DHelper.TextureInfo textureInfo)
    {
        try
        {
            Material material = target.GetComponent<SkinnedMeshRenderer>().material;
            Texture2D targetTexture = material.mainTexture as Texture2D;

            Texture2D clothTexture = ResManager.Instantiate<Texture2D>(textureInfo.path);
            // The pasted block is the cloth texture's full size; the info's block width and height
            // are not read here.
            targetTexture.SetPixels(textureInfo.x, textureInfo.y, clothTexture.width, clothTexture.height, clothTexture.GetPixels());
            targetTexture.Apply();

            target.GetComponent<SkinnedMeshRenderer>().material.mainTexture = targetTexture;

            GameObject.Destroy(clothTexture);
        }
        catch (System.Exception e)
        {
            // Any failure, such as a missing renderer or texture, is logged and not rethrown.
            Logger.E(e);
        }
    }

}
