/*
 * Describes one packaged asset bundle: its logical name, source path, type, file name, remote
 * location, expected size and MD5, plus the bundle once it is loaded. Equality and hashing use
 * only name, so list lookups treat two records with the same name as one.
 */
using System;

using UnityEngine;
using jalriNor.Net;

[Serializable]
public class AssetBundleData
{
    public string name;

    public int version = 1;

    public string originalPath;

    public AssetBundleType assetBundleType ;

    public string assetBundleName;

    public string localUrl
    {
        get
        {
            return "file://" + DownloadManager.DIR + assetBundleName;
        }
    }

    public string remoteUrl;

    public string size;

    public string md5;

    public AssetBundle assetBundle;

    public override bool Equals(object obj)
    {
        if (obj is AssetBundleData)
        {
            return name.Equals(((AssetBundleData)obj).name);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return name.GetHashCode();
    }
}
