/*
 * Downloads several files, given as one comma-separated list of URLs, one after the other into the
 * download folder. It is complete when every file is, and fails with the first that fails.
 */
using System;
using System.Collections.Generic;

namespace jalriNor.Net
{
    public class MultiDownloader : IDownloader
    {
        /// <summary>
        /// One SingleDownloader per URL, run in list order; current indexes the one now running.
        /// </summary>
        private List<SingleDownloader> downloaders = new List<SingleDownloader>();
        private int current;
        private Action<IDownloader> onFinish;
        private Action<IDownloader> onProgress;
        private int timeout;

        public MultiDownloader(string id, string src, string dst, string md5)
        {
            Id = id;
            CurrentState = State.Idle;
            foreach (string url in src.Split(','))
            {
                // With an empty dst each file goes to DownloadManager.DIR under its own name. A
                // non-empty dst, and md5, are shared by every file.
                string path = string.IsNullOrEmpty(dst) ? DownloadManager.DIR + DownloadManager.GetFileNameWithExt(url) : dst;
                // Count is read before Add, so id "pack" with two URLs gives "pack_0" and
                // "pack_1".
                downloaders.Add(new SingleDownloader(id + "_" + downloaders.Count, url.Trim(), path, md5));
            }
        }

        public string Id { get; set; }

        public State CurrentState { get; set; }

        public long TotalSize
        {
            get
            {
                long total = 0;
                foreach (SingleDownloader downloader in downloaders)
                {
                    // Negative sizes count as 0 so they cannot lower the total.
                    total += Math.Max(downloader.TotalSize, 0);
                }
                return total;
            }
        }

        public long CurrentSize
        {
            get
            {
                long size = 0;
                foreach (SingleDownloader downloader in downloaders)
                {
                    size += downloader.CurrentSize;
                }
                return size;
            }
        }

        public void Start(Action<IDownloader> onFinish, Action<IDownloader> onProgress, int timeout)
        {
            this.onFinish = onFinish;
            this.onProgress = onProgress;
            this.timeout = timeout;
            current = 0;
            CurrentState = State.Downloading;
            StartCurrent();
        }

        private void StartCurrent()
        {
            // A part's progress is reported as this whole downloader, so onProgress sees the
            // combined sizes.
            downloaders[current].Start(OnOneFinish, d => { if (onProgress != null) onProgress(this); }, timeout);
        }

        private void OnOneFinish(IDownloader downloader)
        {
            // Any end state other than Completed, such as Error or ErrorMd5, becomes this
            // downloader's state, and the remaining files are never started.
            if (downloader.CurrentState != State.Completed)
            {
                CurrentState = downloader.CurrentState;
            }
            else if (++current < downloaders.Count)
            {
                // Returns before onFinish, so onFinish fires only once, after the last file or the
                // first failure.
                StartCurrent();
                return;
            }
            else
            {
                CurrentState = State.Completed;
            }
            if (onFinish != null)
            {
                onFinish(this);
            }
        }
    }
}
