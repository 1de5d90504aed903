/*
 * Downloads one URL to a file on a BackgroundWorker, with pause, stop and MD5 checks. Start resets
 * the source, destination and callbacks, then launches the worker. The worker removes a stale
 * destination and old temp file, streams the response into Dst plus ".tmp" in 1 KB reads, and
 * reports percent progress. After the streams close, the temp file replaces Dst only if no error
 * occurred and its MD5 matches Md5; otherwise it is deleted. The completion handler sets the final
 * state and calls onFinish, and an empty Md5 passes every check.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.ComponentModel;
using System.Security.Cryptography;

namespace jalriNor.Net
{
    public class SingleDownloader : IDownloader
    {
        private const string TMP = ".tmp";

        private const int sDefaultTimeout = 10000;
        private const int sBufferSize = 1024;

        private BackgroundWorker downloadWorker;

        private WebResponse webResponse;
        private WebRequest webRequest;
        /// <summary>
        /// A single 1 KB buffer is reused for every read of a download.
        /// </summary>
        private byte[] bytes;

        private Action<IDownloader> onFinish;
        private Action<IDownloader> onProgress;

        private int timeout = sDefaultTimeout;

        /// <summary>
        /// ".assetbundle" is appended unless the name already contains it. Source and destination
        /// are the remote bundle folder and the local download folder plus that name. TotalSize -1
        /// marks the length as unknown until a response arrives.
        /// </summary>
        public SingleDownloader(string id, string name, string md5)
        {
            if (!name.Contains(".assetbundle"))
            {
                name = name + ".assetbundle";
            }
            this.Id = id;
            this.Src = DownloadManager.DOWNLOAD_DIR + name;
            this.Dst = DownloadManager.DIR + name;
            this.Md5 = md5;
            CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            bytes = new byte[sBufferSize];

            TotalSize = -1;
            CurrentSize = 0;
        }

        /// <summary>
        /// Same as above but with an empty Md5, so IsMatchMd5 always passes.
        /// </summary>
        public SingleDownloader(string id, string name)
        {
            if (!name.Contains(".assetbundle"))
            {
                name = name + ".assetbundle";
            }

            this.Id = id;
            this.Src = DownloadManager.DOWNLOAD_DIR + name;
            this.Dst = DownloadManager.DIR + name;
            this.Md5 = string.Empty;
            CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            bytes = new byte[sBufferSize];

            TotalSize = -1;
            CurrentSize = 0;
        }

        /// <summary>
        /// The id is the name after the suffix is added: "City" becomes "City.assetbundle".
        /// </summary>
        public SingleDownloader(string name)
        {
            if (!name.Contains(".assetbundle"))
            {
                name = name + ".assetbundle";
            }

            this.Id = name;
            this.Src = DownloadManager.DOWNLOAD_DIR + name;
            this.Dst = DownloadManager.DIR + name;
            this.Md5 = string.Empty;
            CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            bytes = new byte[sBufferSize];

            TotalSize = -1;
            CurrentSize = 0;
        }

        /// <summary>
        /// src and dst are used as given, with no suffix added; this is the form DownloadManager
        /// uses.
        /// </summary>
        public SingleDownloader(string id, string src, string dst, string md5)
        {
            this.Id = id;
            this.Src = src;
            this.Dst = dst;
            this.Md5 = md5;
            CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            bytes = new byte[sBufferSize];

            TotalSize = -1;
            CurrentSize = 0;
        }

        public string Id
        {
            get;
            set;
        }

        public string Src
        {
            get;
            set;
        }

        public string Dst
        {
            get;
            set;
        }

        public string Md5
        {
            get;
            set;
        }

        public State CurrentState
        {
            get;
            set;
        }

        public float Progress
        {
            get;
            set;
        }

        public long TotalSize
        {
            get;
            set;
        }

        public long CurrentSize
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }

        /// <summary>
        /// Two SingleDownloaders are equal when their ids are equal, which matches GetHashCode. Any
        /// other object falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SingleDownloader)
            {
                SingleDownloader sd = (SingleDownloader)obj;
                return this.Id.Equals(sd.Id);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public void Start(Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = sDefaultTimeout)
        {
            this.onFinish = onFinish;
            this.onProgress = onProgress;
            Start(Src, Dst, Md5, onFinish, onProgress, timeout);
        }

        /// <summary>
        /// Does nothing while Downloading or Paused, so a second call cannot start a second worker.
        /// From any other state it starts a fresh worker.
        /// </summary>
        private void Start(string src, string dst, string md5, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = sDefaultTimeout)
        {
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
            {
                return;
            }

            //重置state信息
            this.Src = src;
            this.Dst = dst;
            this.Md5 = md5;
            this.onFinish = onFinish;
            this.onProgress = onProgress;
            this.timeout = timeout;

            downloadWorker = new BackgroundWorker();
            // The state becomes Downloading before RunWorkerAsync because the read loop only reads
            // while in that state.
            CurrentState = State.Downloading;
            downloadWorker.DoWork += OnDoDownloadWork;
            downloadWorker.ProgressChanged += OnDownloadProgressChanged;
            downloadWorker.RunWorkerCompleted += OnDownloadCompleted;
            downloadWorker.WorkerReportsProgress = true;
            downloadWorker.WorkerSupportsCancellation = true;
            downloadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Aborts the request and asks the worker to cancel, which the read loop checks on each
        /// pass. Progress is reset even if nothing was running.
        /// </summary>
        public void Stop()
        {
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
            {
                if (webRequest != null)
                {
                    webRequest.Abort();
                    webRequest = null;
                }

                if (downloadWorker != null)
                {
                    downloadWorker.CancelAsync();
                    downloadWorker = null;
                }

                CurrentState = State.Idle;
            }

            Progress = 0.0f;
        }

        /// <summary>
        /// Pause only changes the state. The read loop keeps cycling without reading until Continue
        /// or Stop.
        /// </summary>
        public void Pause()
        {
            if (CurrentState == State.Downloading)
            {
                CurrentState = State.Paused;
            }
        }

        public void Continue()
        {
            if (CurrentState == State.Paused)
            {
                CurrentState = State.Downloading;
            }
        }

        public void OnDoDownloadWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                // Any error during this file setup is swallowed, so the download still proceeds.
                try
                {
                    if (!Directory.Exists(Path.GetDirectoryName(Dst)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Dst));
                    }

                    // An existing destination is removed when its hash differs from Md5, so a
                    // matching file is kept until a verified replacement is ready.
                    if (File.Exists(Dst) && !GetMd5Hash(Dst).Equals(Md5))
                    {
                        File.Delete(Dst);
                    }

                    if (File.Exists(Dst + TMP))
                    {
                        File.Delete(Dst + TMP);
                    }
                }
                catch (Exception)
                {
                }

                webRequest = WebRequest.Create(Src);
                // DownloadManager passes 30 here, which gives 30000 ms.
                webRequest.Timeout = timeout * 1000;//因为是毫秒级所以需要*1000,如果不加会出现异常
                webResponse = webRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                // Bytes go to the temp file, so a partial download never sits at Dst.
                FileStream fs = new FileStream(Dst + TMP, FileMode.Create);

                try
                {
                    // ContentLength is -1 when the server sends no length. The loop then reads
                    // until the stream ends and sets TotalSize to the byte count read.
                    TotalSize = webResponse.ContentLength;
                    CurrentSize = 0;
                    int lastPercent = 0;

                    while (TotalSize < 0 || CurrentSize < TotalSize)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        else if (CurrentState == State.Downloading)
                        {
                            int readCount = stream.Read(bytes, 0, sBufferSize);
                            if (readCount == 0)
                            {
                                if (TotalSize < 0)
                                {
                                    TotalSize = CurrentSize;
                                    break;
                                }
                                // With a known length, an early end of stream is an error. For
                                // example, 0 bytes read after 600 of 1000 throws, and the catch
                                // below records it as State.Error.
                                throw new IOException("Connection closed after " + CurrentSize + " of " + TotalSize + " bytes");
                            }

                            fs.Write(bytes, 0, readCount);
                            CurrentSize += readCount;

                            if (CurrentSize > 0 && TotalSize > 0)
                            {
                                // Percent uses integer math: 512 of 2048 bytes gives 512 × 100 /
                                // 2048 = 25. With an unknown length, lastPercent stays 0.
                                lastPercent = (int)((CurrentSize * 100) / TotalSize);
                            }

                            worker.ReportProgress(lastPercent);
                        }
                    }
                }
                catch (System.Exception exc)
                {
                    jalriNor.Devs.Logger.E(exc.ToString());
                    this.Error = exc.ToString();
                    CurrentState = State.Error;
                }
                finally
                {
                    // Streams are closed before the file checks because the temp file must be
                    // released before it is hashed, moved or deleted.
                    fs.Close();
                    stream.Close();
                    webResponse.Close();

                    // Only a non-error run whose temp file matches Md5 replaces Dst. The Delete
                    // before Move is needed because File.Move fails when the target exists.
                    if (CurrentState == State.Error)
                    {
                        File.Delete(Dst + TMP);
                    }
                    else if (!IsMatchMd5(Dst + TMP))
                    {
                        CurrentState = State.ErrorMd5;
                        File.Delete(Dst + TMP);
                    }
                    else
                    {
                        File.Delete(Dst);
                        File.Move(Dst + TMP, Dst);
                    }

                }
            }
            catch (Exception exc)
            {
                jalriNor.Devs.Logger.E(exc.ToString());
                this.Error = exc.ToString();
                CurrentState = State.Error;
                File.Delete(Dst + TMP);
            }
        }

        /// <summary>
        /// Converts the reported percent to a fraction: 25 becomes 0.25.
        /// </summary>
        public void OnDownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress = (1.0f * e.ProgressPercentage) / 100.0f;
            if (onProgress != null)
            {
                onProgress(this);
            }
        }

        /// <summary>
        /// This checks the final file at Dst, not the temp file, and a mismatch takes precedence
        /// over Error. Any other non-error state becomes Completed. onFinish runs in every case,
        /// and that is how DownloadManager frees the slot.
        /// </summary>
        public void OnDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!IsMatchMd5())
            {
                CurrentState = State.ErrorMd5;
            }
            else if (CurrentState != State.Error)
            {
                CurrentState = State.Completed;
            }
            if (onFinish != null)
            {
                onFinish(this);
            }
        }

        /// <summary>
        /// Returns the file's MD5 as 32 lowercase hex characters, or null on any failure such as a
        /// missing file.
        /// </summary>
        public static string GetMd5Hash(string path)
        {
            try
            {
                FileStream file = new FileStream(path, FileMode.Open);

                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);

                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public bool IsMatchMd5()
        {
            return IsMatchMd5(Dst);
        }

        /// <summary>
        /// An empty Md5 always matches, and otherwise a missing or unreadable file fails. CompareTo
        /// is case-sensitive, so the expected hash must be lowercase hex like GetMd5Hash's output.
        /// </summary>
        public bool IsMatchMd5(string path)
        {
            if (string.IsNullOrEmpty(Md5))
            {
                return true;
            }
            string localMd5 = GetMd5Hash(path);
            if (string.IsNullOrEmpty(localMd5))
            {
                return false;
            }
            if (Md5.CompareTo(localMd5) == 0)
            {
                return true;
            }
            return false;
        }
    }
}
