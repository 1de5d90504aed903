/*
 * Keeps a list of bundle records, loads their bundles from the local download directory, then
 * hands them to callbacks or instantiates their contents. One persistent instance is found in the
 * scene, created from a Resources prefab, or kept in Awake, which destroys any duplicates. Records
 * are matched by logical name, original path or file name, and Downloaded compares a local file's
 * size and MD5 with its record. Load starts a coroutine that reuses one WWW per local URL, stores
 * the bundle on the record and reports Loaded or Error. The Instantiate methods then create a copy
 * of the asset or start a scene load through DoodleLegion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Net;
using jalriNor.Unity.GameObjects;

using Object = UnityEngine.Object;

/// <summary>
/// AssetBundle加载器
/// 
/// AssetBundle后缀 _asl
/// 
/// 负责Unity3d Asset本地化管理
/// 
/// </summary>
public class AssetBundleLoader : MonoBehaviour {

    /// <summary>
    /// Receives the outcome, Loaded or Error from LoadC, together with the record that was loaded.
    /// </summary>
    public delegate void AssetBundleCallback(AssetBundleEvent assetBundleEvent,AssetBundleData assetBundleData);

    public const string sSuffix = "_asl";

    private static AssetBundleLoader sInstance;

    /// <summary>
    /// Must be assigned before any lookup or load, since those methods loop over it without a null
    /// check; only AddOrUpdate and Remove accept a null list.
    /// </summary>
    public List<AssetBundleData> assetBundleDatas;

    /// <summary>
    /// Keyed by localUrl, so repeated or overlapping loads of one file wait on the same request;
    /// Unload and Release remove the entries of the bundles they unload.
    /// </summary>
    protected Dictionary<string, WWW> wwwDict = new Dictionary<string, WWW>();

    /// <summary>
    /// Every bundle in this map is unloaded, together with its loaded objects, in OnDestroy.
    /// </summary>
    protected Dictionary<string, AssetBundle> assetBundleDict = new Dictionary<string, AssetBundle>();

    public static AssetBundleLoader Instance
    {
        get
        {
            // Lookup order is the cached instance, then a scene object named AssetBundleLoader,
            // then a new copy of the Resources prefab with that name.
            if (sInstance == null)
            {
                var go = GameObject.Find("AssetBundleLoader");
                if (go == null)
                {
                    // AssetBundleLoader.prefab 路径Resources/
                    go = Instantiate(Resources.Load("AssetBundleLoader")) as GameObject;
                    // Renamed so that later GameObject.Find calls locate it, instead of the
                    // (Clone) suffix Unity gives instantiated objects.
                    go.name = "AssetBundleLoader";

                }
                sInstance = go.GetComponentOrNew<AssetBundleLoader>();
            }
            return sInstance;
        }
    }
    #region Lifecycle

    public virtual void Awake()
    {
        // The first instance wins and survives scene loads; later copies destroy their whole
        // GameObject, so only one loader's lists and caches exist.
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnDestroy()
    {
        // Copies the values to a list first; Unload(true) also destroys every object that was
        // loaded from each bundle.
        var assetBundles = assetBundleDict.Values.ToList();
        for (var i = 0; i < assetBundles.Count; i++)
        {
            var assetBundle = assetBundles[i];
            assetBundle.Unload(true);
        }
    }

    #endregion

    #region Gets/Sets/Querys

    //----------------------------Exists-----------------

    /// <summary>
    /// 检查是否存在
    /// </summary>
    public bool Exists(string nameOrPath)
    {
        for (var i = 0; i < assetBundleDatas.Count; i++)
        {
            var assetBundleData = assetBundleDatas[i];
            // Matches either the logical name or the original path, returning true on the first
            // hit.
            if (nameOrPath.Equals(assetBundleData.name) || nameOrPath.Equals(assetBundleData.originalPath))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否已下载
    /// </summary>
    public bool Downloaded(string name)
    {
        // Appends .assetbundle when it is missing, e.g. hero becomes hero.assetbundle, so the name
        // matches assetBundleName and the file in DownloadManager.DIR.
        if (!name.Contains(".assetbundle"))
        {
            name += ".assetbundle";
        }

        var path = DownloadManager.DIR + name;

        var assetBundleData = GetAssetBundleDataByAssetBundleName(name);
        if (assetBundleData != null)
        {
            // All three checks must pass: the file exists, its byte length equals the record's
            // size string parsed as a long, and its MD5 equals md5; size must therefore hold a
            // number.
            return File.Exists(path) &&  new FileInfo(path).Length == long.Parse(assetBundleData.size) && assetBundleData.md5.Equals(SingleDownloader.GetMd5Hash(path));
        }

        return false;
    }

    /// <summary>
    /// 添加AssetBundleData
    /// </summary>
    public void AddOrUpdate(AssetBundleData assetBundleData)
    {
        if (assetBundleDatas != null)
        {
            // Contains uses AssetBundleData.Equals, so a record with the same name is replaced by
            // the new one and moved to the end of the list.
            if (assetBundleDatas.Contains(assetBundleData))
            {
                assetBundleDatas.Remove(assetBundleData);
                assetBundleDatas.Add(assetBundleData);
            }
            else
            {
                assetBundleDatas.Add(assetBundleData);
            }
        }
    }

    /// <summary>
    /// 添加AssetBundleData
    /// </summary>
    public void Remove(AssetBundleData assetBundleData)
    {
        if (assetBundleDatas != null)
        {
            // Removes the first entry with an equal name, which need not be the same object.
            assetBundleDatas.Remove(assetBundleData);
        }
    }

    /// <summary>
    /// Name,带后缀
    /// </summary>
    public string GetAssetBundleNameWithExt(string name)
    {
        // Returns the full file name, including its extension, of the first record whose name
        // matches exactly; returns null when nothing matches or name is empty.
        if (!string.IsNullOrEmpty(name))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (name.Equals(assetBundleData.name))
                {
                    return assetBundleData.assetBundleName;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 包含文件名
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public AssetBundleData GetAssetBundleData(string assetName)
    {
        if (!string.IsNullOrEmpty(assetName))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];

                // The first record in list order that passes either test is returned, e.g.
                // assetName hero also matches the file name hero_skin.assetbundle.
                if (assetName.Equals(assetBundleData.name) ||
                    assetBundleData.assetBundleName.Contains(assetName))
                {
                    return assetBundleData;
                }
            }
        }
        return null;
    }

    public AssetBundleData GetAssetBundleDataByAssetBundleName(string assetBundleName)
    {
        if (!string.IsNullOrEmpty(assetBundleName))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (assetBundleName.Equals(assetBundleData.assetBundleName))
                {
                    return assetBundleData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 文件名
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <returns></returns>
    public AssetBundleData GetAssetBundleDataWithBundleName(string assetBundleName)
    {
        // Matches the file name exactly, the same test as GetAssetBundleDataByAssetBundleName.
        if (!string.IsNullOrEmpty(assetBundleName))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (assetBundleName.Equals(assetBundleData.assetBundleName))
                {
                    return assetBundleData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 文件名称
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetAssetBundleName(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (name.Equals(assetBundleData.name))
                {
                    // Cuts at the first dot, so hero.assetbundle and hero.v2.assetbundle both
                    // become hero.
                    return assetBundleData.assetBundleName.Split('.')[0];
                }

            }
        }

        return null;
    }

    #endregion

    #region Load/Remove

    /// <summary>
    /// 按名称加载
    /// </summary>
    public void LoadByName<T>(string name, AssetBundleCallback assetBundleCallback)
    {
        if (!string.IsNullOrEmpty(name))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (name.Equals(assetBundleData.name))
                {
                    // Every record with this name starts its own load; when no record matches,
                    // nothing happens and the callback is never called.
                    Load<T>(assetBundleData, assetBundleCallback);
                }
            }
        }
    }

    /// <summary>
    /// 按路径加载
    /// </summary>
    /// <param name="originalPath">原始路径</param>
    /// <param name="assetBundleCallback">回调</param>
    public void LoadByPath<T>(string originalPath, AssetBundleCallback assetBundleCallback)
    {
        if (!string.IsNullOrEmpty(originalPath))
        {
            for (var i = 0; i < assetBundleDatas.Count; i++)
            {
                var assetBundleData = assetBundleDatas[i];
                if (originalPath.Equals(assetBundleData.originalPath))
                {
                    // Works like LoadByName but matches on originalPath, and each record that
                    // shares the path is loaded.
                    Load<T>(assetBundleData, assetBundleCallback);
                }
            }
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    public void Load<T>(AssetBundleData assetBundleData, AssetBundleCallback assetBundleCallback)
    {
        // Runs as a coroutine on this component, so the load stops if the loader is destroyed or
        // its GameObject is deactivated.
        StartCoroutine(LoadC<T>(assetBundleData, assetBundleCallback));
    }

    /// <summary>
    /// 加载
    /// </summary>
    public IEnumerator LoadC<T>(AssetBundleData assetBundleData, AssetBundleCallback assetBundleCallback)
    {

        if (assetBundleData != null)
        {
            // A record that already holds a bundle skips loading and goes straight to the
            // callback.
            if (assetBundleData.assetBundle == null)
            {
                WWW www = null;

                // Reuses a pending or finished request for the same localUrl, so two loads of one
                // file do not start two requests.
                if (!wwwDict.TryGetValue(assetBundleData.localUrl, out www))
                {
                    www = new WWW(assetBundleData.localUrl);
                    wwwDict[assetBundleData.localUrl] = www;
                }

                // Yielding a WWW resumes the coroutine once the request has finished, whether or
                // not it succeeded.
                yield return www;

                // When no bundle is obtained, the record keeps null and the callback below reports
                // Error.
                assetBundleData.assetBundle = www.assetBundle;
                if (assetBundleData.assetBundle != null)
                {
                    assetBundleDict[assetBundleData.localUrl] = assetBundleData.assetBundle;
                }
            }

            if (assetBundleCallback != null)
            {
                if (assetBundleData.assetBundle == null)
                {
                    assetBundleCallback(AssetBundleEvent.Error, assetBundleData);
                }
                else
                {
                    assetBundleCallback(AssetBundleEvent.Loaded, assetBundleData);
                }
            }
        }
        else
        {
            // A null record only yields one frame and makes no callback.
            yield return null;
        }
    }

    #endregion

    #region Intantiate变量

    /// <summary>
    /// 加载
    /// </summary>
    public void InstantiateByName<T>(string name, AssetBundleCallback assetBundleCallback)
    {
        // Each matching record, once LoadC reports it loaded, is turned into an instance or a scene
        // load before the caller's callback runs; an error goes to the callback alone.
        LoadByName<T>(name, (assetBundleEvent, assetBundleData) =>
        {
            if (assetBundleEvent == AssetBundleEvent.Loaded)
            switch (assetBundleData.assetBundleType)
            {
                case AssetBundleType.Asset:
                    {

                        // Loads the asset whose name equals the record's name and creates one copy
                        // of it in the current scene.
                        Object.Instantiate(assetBundleData.assetBundle.Load(assetBundleData.name)); break;
                    }
                case AssetBundleType.Scene:
                    {
                        // Loading the bundle makes its scene available by name, and that scene is
                        // then loaded through DoodleLegion with an empty second argument and no
                        // callback.
                        Singleton<DoodleLegion>.Instance.SceneLoadAsync(assetBundleData.name, string.Empty, null);
                        break;
                    }
            }

            if (assetBundleCallback != null)
            {
                assetBundleCallback(assetBundleEvent, assetBundleData);
            }
        });
    }

    /// <summary>
    /// 加载
    /// </summary>
    public void InstantiateByPath<T>(string originalPath, AssetBundleCallback assetBundleCallback)
    {
        // Same flow as InstantiateByName, with records matched on originalPath instead.
        LoadByPath<T>(originalPath, (assetBundleEvent, assetBundleData) =>
        {
            if (assetBundleEvent == AssetBundleEvent.Loaded)
            switch (assetBundleData.assetBundleType)
            {
                case AssetBundleType.Asset:
                    {
                       
                        Object.Instantiate(assetBundleData.assetBundle.Load(assetBundleData.name)); break;
                    }
                case AssetBundleType.Scene:
                    {
                       

                        Singleton<DoodleLegion>.Instance.SceneLoadAsync(assetBundleData.name, string.Empty, null);
                        break;
                    }
            }

            if (assetBundleCallback != null)
            {
                assetBundleCallback(assetBundleEvent, assetBundleData);
            }
        });
    }

    /// <summary>
    /// 卸载
    /// </summary>
    public  void Unload()
    {
        // Unloads every loaded bundle together with the objects loaded from it; the records
        // themselves stay in the list.
        for (var i = 0; i < assetBundleDatas.Count; i++)
        {
            var assetBundleData = assetBundleDatas[i];
            if (assetBundleData.assetBundle != null)
            {
                assetBundleData.assetBundle.Unload(true);
                wwwDict.Remove(assetBundleData.localUrl);
                assetBundleDict.Remove(assetBundleData.localUrl);
            }
        }
    }

    /// <summary>
    /// 卸载指定名称的AB包
    /// </summary>
    public void Release(string name)
    {
        for (var i = 0; i < assetBundleDatas.Count; i++)
        {
            var assetBundleData = assetBundleDatas[i];
            // Only records with exactly this logical name are unloaded; all other bundles stay
            // loaded.
            if (assetBundleData.assetBundle != null && assetBundleData.name.Equals(name))
            {
                assetBundleData.assetBundle.Unload(true);
                wwwDict.Remove(assetBundleData.localUrl);
                assetBundleDict.Remove(assetBundleData.localUrl);
            }
        }
    }

    #endregion
}
