/*
 * Job states and the members every download job exposes. MultiDownloader sums sizes from its
 * parts, passes the same timeout to each part, and takes its state from them.
 */
using System;

namespace jalriNor.Net
{
    public enum State
    {
        Idle,
        Downloading,
        Paused,
        Completed,
        Error,
        ErrorMd5
    }

    /// <summary>
    /// One download job of the DownloadManager.
    /// </summary>
    public interface IDownloader
    {
        string Id { get; }
        State CurrentState { get; }
        long TotalSize { get; }
        long CurrentSize { get; }
        void Start(Action<IDownloader> onFinish, Action<IDownloader> onProgress, int timeout);
    }
}
