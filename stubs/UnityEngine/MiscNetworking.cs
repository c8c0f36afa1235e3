// Stand-in for UnityEngine.Networking, WWW and WWWForm (Unity engine web requests): plain working replacement, called
// members only. Requests go out for real (HttpClient, 5 s timeout; file:// URLs and plain paths are read from disk) and
// finish inside SendWebRequest / the WWW constructor, so a coroutine waiting on one resumes the same way on every run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, int i) { mFields.Add(new KeyValuePair<string, string>(fieldName, i.ToString())); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] mBytes;
        AssetBundle mBundle;
        WWW(string url)
        {
            string e;
            long code;
            mBytes = Web.Fetch(url, null, out code, out e);
            error = e;
        }
        /// <summary>No cache here: the bundle is read from its URL or path each time.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public string error { get; private set; }
        public AssetBundle assetBundle { get { return mBundle ?? (mBundle = error == null ? AssetBundle.LoadFromMemory(mBytes) : null); } }
        public override bool keepWaiting { get { return false; } }
        public bool isDone { get { return true; } }
        public void Dispose() { }
    }

    static class Web
    {
        static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>GET (or POST when a form is given). error is null on success; code is the HTTP status (0 when none came).</summary>
        internal static byte[] Fetch(string url, WWWForm form, out long code, out string error)
        {
            code = 0;
            error = null;
            try
            {
                if (!url.Contains("://") || url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    return File.ReadAllBytes(url.Contains("://") ? new Uri(url).LocalPath : url);
                }
                HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) req.Content = new FormUrlEncodedContent(form.mFields);
                using (HttpResponseMessage res = sClient.SendAsync(req).GetAwaiter().GetResult())
                {
                    code = (long)res.StatusCode;
                    if (code >= 400) error = "HTTP/1.1 " + code + " " + res.ReasonPhrase;
                    return res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                error = e is OperationCanceledException ? "Request timeout" : e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
                return null;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        string mUrl;
        WWWForm mForm;
        public UnityWebRequest(string url) { mUrl = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() }; }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri) { mForm = formData, downloadHandler = new DownloadHandler() };
        }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public void Dispose() { }

        /// <summary>Runs the whole request now; the operation it returns is already done.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            long code;
            string e;
            byte[] body = Web.Fetch(mUrl, mForm, out code, out e);
            error = e;
            isNetworkError = body == null;
            isHttpError = code >= 400;
            if (body != null && downloadHandler != null) downloadHandler.Receive(body);
            isDone = true;
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            isDone = true;
            progress = 1;
        }
    }

    public class DownloadHandler
    {
        byte[] mData;
        internal DownloadHandler() { }
        internal virtual void Receive(byte[] body) { mData = body; }
        public byte[] data { get { return mData; } }
        public string text { get { return mData == null ? null : Encoding.UTF8.GetString(mData); } }
    }

    /// <summary>Writes the body to the file (folders made as needed); data and text stay null.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        string mPath;
        public DownloadHandlerFile(string path) { mPath = path; }
        internal override void Receive(byte[] body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
            File.WriteAllBytes(mPath, body);
        }
    }
}
