/*
 * Creates http requests through WebRequest.CreateHttp. DownloadManager registers it for the http
 * prefix when that prefix is missing.
 */
using System;
using System.Net;

namespace jalriNor.Net
{
    /// <summary>
    /// 初始化http
    /// <para>http://msdn.microsoft.com/zh-cn/fx2008/network/04-bcl-http3_zpsubjl35zpajfa3f3ztse</para>
    /// </summary>
    public class HttpRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return WebRequest.CreateHttp(uri);
        }
    }
}
