/*
 * Queues and runs file downloads, with at most three running at a time. Download looks an id up in
 * the running table, then in the waiting queue. A new id becomes a MultiDownloader when its source
 * has a comma, otherwise a SingleDownloader, and is queued at the tail or, with isNext, at the
 * head. StartNextDownloader moves the queue head into the running table while fewer than three
 * run. Each finish removes its downloader, starts the next one and raises onFinish, while progress
 * is relayed through onProgress.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.IO;
using jalriNor.Cs;
using UnityEngine;
using System;
using jalriNor.Devs;
using System.Threading;
using System.Collections.Specialized;
using System.Reflection;

namespace jalriNor.Net
{
    /// <summary>
    /// 下载管理器
    /// </summary>
    public class DownloadManager : Singleton<DownloadManager>
    {
        public const string DOWNLOAD_DIR = "http://downloads.example/v2/ResourcesBundles/";

        /// <summary>
        /// This is the local root for downloads; default destinations and Exists append the URL's
        /// last segment to it.
        /// </summary>
        public static string DIR = DoodlePlatform.GetStorageRoot() + "/SniperKiller/Downloads/";

        private Dictionary<string, IDownloader> downloadings = new Dictionary<string, IDownloader>();
        private DictionaryAndList<string, IDownloader> waitings = new DictionaryAndList<string, IDownloader>();
        private object mutexWaitingObject = new object();
        private object mutexDownLoadingObject = new object();

        /// <summary>
        /// This is the concurrency cap checked by StartNextDownloader.
        /// </summary>
        private const int sDownloadingCount = 3;
        private const int sWaitingCount = 100;

        static DownloadManager()
        {
            Type type = typeof(WebRequest);
            // Reads WebRequest's non-public static prefixes table by reflection.
            // HttpRequestCreator is registered only when that table is found and has no http
            // entry, so nothing changes if the field is absent.
            FieldInfo info = type.GetField("prefixes", BindingFlags.Static | BindingFlags.NonPublic);
            HybridDictionary prefixes = info == null ? null : (HybridDictionary)info.GetValue(null);
            if (prefixes != null && !prefixes.Contains("http"))
            {
                WebRequest.RegisterPrefix("http", new HttpRequestCreator());
            }

            // Sets a process-wide ServicePointManager callback that accepts a certificate only
            // when SslPolicyErrors is None.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 完成
        /// </summary>
        public event Action<IDownloader> onFinish;

        /// <summary>
        /// 进度
        /// </summary>
        public event Action<IDownloader> onProgress;

        /// <summary>
        /// Returns the last path segment up to its first dot: ".../City.assetbundle" gives "City",
        /// and ".../x.y.z" gives "x". A null or empty URL gives null.
        /// </summary>
        public static string GetFileName(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            var strArrayURL = url.Split('/');
            return strArrayURL[strArrayURL.Length - 1].Split('.')[0];
        }

        /// <summary>
        /// Returns the last path segment whole, so a URL ending in "/" gives an empty string.
        /// </summary>
        public static string GetFileNameWithExt(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            var strArrayURL = url.Split('/');
            return strArrayURL[strArrayURL.Length - 1];
        }

        /// <summary>
        /// Returns true only if the file exists under DIR and its MD5 equals the md5 that
        /// AssetBundleLoader records for that bundle name.
        /// </summary>
        public static bool Exists(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                string path = DownloadManager.DIR + DownloadManager.GetFileNameWithExt(url);
                if (System.IO.File.Exists(path))
                {
                    string md5 = AssetBundleLoader.Instance.GetAssetBundleDataWithBundleName(GetFileNameWithExt(url)).md5;
                    string hashMd5 = SingleDownloader.GetMd5Hash(path);
                    return hashMd5.Equals(md5);
                }
            }
            return false;
        }

        /// <summary>
        /// Checks running downloads, then waiting ones, under the downloading lock, and returns
        /// null when the id is in neither.
        /// </summary>
        public IDownloader GetDownloader(string id)
        {
            IDownloader down = null;
            lock (mutexDownLoadingObject)
            {
                if (downloadings.TryGetValue(id, out down))
                {
                    return down;
                }
                if (waitings.TryGetValue(id, out down))
                {
                    return down;
                }
            }
            return null;
        }

        /// <summary>
        /// An empty dst defaults to DIR plus the source's last segment. Everything runs under
        /// mutexDownLoadingObject. A running id is passed to Download again. A waiting id is moved
        /// to the head when isNext is set, and then a start is attempted. Any other id gets a new
        /// queued downloader.
        /// </summary>
        public IDownloader Download(string id, string src, string dst = "", string md5 = "", bool isNext = false)
        {
            if (string.IsNullOrEmpty(dst))
            {
                dst = DownloadManager.DIR + GetFileNameWithExt(src);
            }

            IDownloader down = null;

            lock (mutexDownLoadingObject)
            {
                if (downloadings.TryGetValue(id, out down))
                {
                    Download(down);
                    return down;
                }

                if (waitings.TryGetValue(id, out down))
                {
                    if (isNext)
                    {
                        ReinsertWaiting(down);
                    }
                    StartNextDownloader();
                    return down;
                }

                return AddWaiting(id, src, dst, md5, isNext);
            }
        }

        /// <summary>
        /// Moves the downloader from waiting to running and starts it with a timeout of 30, which
        /// SingleDownloader treats as seconds. On finish, it removes the downloader and starts the
        /// next one under the lock, before raising the manager event and then the per-call
        /// callback. This way a slot is already free when listeners run.
        /// </summary>
        private void Download(IDownloader downloader, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null)
        {
            if (downloader == null)
            {
                return;
            }

            if (!downloadings.ContainsKey(downloader.Id))
            {
                downloadings.Add(downloader.Id, downloader);
            }

            waitings.Remove(downloader.Id);

            downloader.Start(delegate(IDownloader d) {
                lock (mutexDownLoadingObject)
                {
                    downloadings.Remove(d.Id);
                    StartNextDownloader();
                }

                if (this.onFinish != null)
                {
                    this.onFinish(d);
                }

                if (onFinish != null)
                {
                    onFinish(d);
                }

            }, delegate(IDownloader d) {
                if (this.onProgress != null)
                {
                    this.onProgress(d);
                }

                if (onProgress != null)
                {
                    onProgress(d);
                }
            }, 30);
        }

        /// <summary>
        /// Starts at most one downloader per call. Each finish calls this again, so the queue
        /// drains as slots free up. With 3 running and 5 waiting, nothing starts until one
        /// finishes. The callers in this class hold mutexDownLoadingObject.
        /// </summary>
        public void StartNextDownloader(Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null)
        {
            if (downloadings.Keys.Count < sDownloadingCount && waitings.Count > 0)
            {
                Download(waitings.Next, onFinish, onProgress);
            }
        }

        private IDownloader AddWaiting(string id, string src, string dst = "", string md5 = "", bool isNext = false, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null)
        {
            if (string.IsNullOrEmpty(dst))
            {
                dst = DownloadManager.DIR + GetFileNameWithExt(src);
            }

            IDownloader down = null;
            // Monitor.Enter and Exit in try/finally behave like a lock block on
            // mutexWaitingObject, released even if construction throws.
            Monitor.Enter(mutexWaitingObject);
            try
            {
                if(src.Contains(','))
                {
                    // A comma-separated source becomes a MultiDownloader with an empty destination
                    // and md5, so the computed dst is not passed on.
                    down = new MultiDownloader(id, src, string.Empty, string.Empty);
                }
                else
                {
                    down = new SingleDownloader(id, src, dst, md5);
                }

                if (isNext)
                {
                    waitings.Insert(0, id, down);
                }
                else
                {
                    waitings.Add(id, down);
                }

                StartNextDownloader();
            }
            finally
            {
                Monitor.Exit(mutexWaitingObject);
            }

            return down;
        }

        /// <summary>
        /// Removal comes first because Insert adds the id to the dictionary and would throw if it
        /// were still present. The pair moves the downloader to the queue head.
        /// </summary>
        private void ReinsertWaiting(IDownloader downloader)
        {
            Monitor.Enter(mutexWaitingObject);
            try
            {
                waitings.Remove(downloader.Id);
                waitings.Insert(0, downloader.Id, downloader);
            }
            finally
            {
                Monitor.Exit(mutexWaitingObject);
            }
        }
    }
}
