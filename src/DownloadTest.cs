/*
 * Exercises DownloadManager from a scene object. Start subscribes to the manager's finish event
 * and queues one job whose source holds two comma-separated URLs. OnFinish only raises a flag. The
 * next Update clears the flag and starts a coroutine, so the bundle is loaded from the component's
 * own update loop. The coroutine loads the downloaded scene bundle from the download directory and
 * then requests an asynchronous level load.
 */
using System;

using UnityEngine;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Net;
using jalriNor.Devs;
using System.Collections;

public class DownloadTest : MonoBehaviour
{
    void Start()
    {
        Singleton<DownloadManager>.Instance.onFinish += OnFinish;
        // The comma in the source makes AddWaiting build a MultiDownloader rather than a
        // SingleDownloader, keyed by the id "1".
        Singleton<DownloadManager>.Instance.Download("1", "http://203.0.113.10:8000/job/shooter/ws/cloned-projects/shooter/ShooterUnity/Assets/ScenesBundles/Terrain_Cargo_2-Cargo_1.unity3d,http://203.0.113.10:8000/job/shooter/ws/cloned-projects/shooter/ShooterUnity/Assets/ResourcesBundles/City.assetbundle");
    }

    void OnResponse(IAsyncResult result, object state)
    {

    }

    void OnEnd(IAsyncResult result, object state)
    {

    }

    /// <summary>
    /// The event is manager-wide, so this runs for every downloader the manager finishes, not just
    /// this one.
    /// </summary>
    void OnFinish(IDownloader downloader)
    {
        loaded = true;
    }

    bool loaded = false;
    void Update()
    {
        if (loaded)
        {
            loaded = false;
            StartCoroutine(LoadC());
        }
    }

    IEnumerator LoadC()
    {
        string path = "file://" + DownloadManager.DIR + "Terrain_Cargo_2-Cargo_1.unity3d";
        WWW www = new WWW(path);
        yield return www;

        if (www.assetBundle != null) Logger.D(www.assetBundle.name);

        Application.LoadLevelAsync("Terrain_City_2-City_1");

        yield return null;
    }
}
