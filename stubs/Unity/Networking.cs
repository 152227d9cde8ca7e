// Stand-in for Unity's web requests (UnityEngine.Networking: UnityWebRequest, DownloadHandler,
// DownloadHandlerBuffer, DownloadHandlerAssetBundle, UnityWebRequestAssetBundle) and the older
// WWW. There is no network: a file:// url or a plain local path is read from the disk (a folder
// for an asset bundle); any other url fails with a connection error. A request is done as soon
// as it is sent.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        bool sent;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, object uploadHandler)
            : this(url, method) { this.downloadHandler = downloadHandler; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress { get { return isDone ? 1f : (sent ? 0f : -1f); } }

        /// <summary>
        /// The local path a url names: a file:// url or a plain path; null for any other scheme.
        /// </summary>
        public static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { return new Uri(url).LocalPath; }
                catch (UriFormatException) { return Uri.UnescapeDataString(url.Substring("file://".Length)); }
            }
            return url.Contains("://") ? null : url;
        }

        /// <summary>Fetches at once: reads the local file or folder into the download handler.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            sent = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Fetch();
            isDone = true;
            op.Finish();
            return op;
        }

        void Fetch()
        {
            var cached = downloadHandler as DownloadHandlerAssetBundle;
            if (cached != null && cached.TryCache(this)) { Succeed(); return; }
            var path = LocalPath(url);
            if (path == null) { Fail(Result.ConnectionError, 0, "Cannot connect to destination host (there is no network here): " + url); return; }
            bool isFolder = Directory.Exists(path), isFile = File.Exists(path);
            if (!isFolder && !isFile) { Fail(Result.ProtocolError, 404, "HTTP/1.1 404 Not Found: " + path); return; }
            if (downloadHandler == null) { Succeed(); return; }
            var err = downloadHandler.Receive(this, path, isFolder);
            if (err != null) Fail(Result.DataProcessingError, 200, err);
            else Succeed();
        }

        void Succeed() { result = Result.Success; responseCode = 200; downloadHandler?.MarkDone(); }
        void Fail(Result r, long code, string message)
        {
            result = r; responseCode = code; error = message;
            downloadHandler?.MarkDone();
        }

        public void Dispose()
        {
            downloadHandler?.Dispose();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }
    }

    public class DownloadHandler : IDisposable
    {
        protected byte[] received;
        public bool isDone { get; private set; }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }

        protected virtual byte[] GetData() { return received; }
        protected virtual string GetText() { return received == null ? null : System.Text.Encoding.UTF8.GetString(received); }

        /// <summary>Takes in what the request fetched; returns an error message, or null.</summary>
        internal virtual string Receive(UnityWebRequest request, string path, bool isFolder)
        {
            if (isFolder) return "Cannot read a folder as data: " + path;
            received = File.ReadAllBytes(path);
            return null;
        }
        internal void MarkDone() { isDone = true; }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// Makes an AssetBundle of the fetched folder. With a valid hash the fetch goes through
    /// Caching: a version already cached is loaded from the cache without reading the url; else
    /// the fetched folder is copied into the cache and loaded from there.
    /// </summary>
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly Hash128 hash;
        AssetBundle bundle;

        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { this.hash = hash; }

        public AssetBundle assetBundle { get { return bundle; } }

        internal bool TryCache(UnityWebRequest request)
        {
            if (!Caching.IsVersionCached(request.url, hash)) return false;
            bundle = AssetBundle.LoadFromFile(Caching.VersionFolder(request.url, hash));
            return bundle != null;
        }

        internal override string Receive(UnityWebRequest request, string path, bool isFolder)
        {
            if (!isFolder) return "Failed to decompress data for the AssetBundle '" + request.url + "': not a bundle folder";
            var folder = hash.isValid ? Caching.Store(request.url, hash, path) : path;
            bundle = AssetBundle.LoadFromFile(folder);
            return bundle == null ? "Failed to load the AssetBundle '" + request.url + "'" : null;
        }

        protected override byte[] GetData() { throw new NotSupportedException("Raw data access is not supported for asset bundles"); }
        protected override string GetText() { throw new NotSupportedException("String access is not supported for asset bundles"); }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return (www?.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0u); }
        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>
    /// The older web request, fetched when made: a url naming a folder gives an assetBundle, a file
    /// gives bytes and a (blank) texture. Its other part, EscapeURL, is in Misc.cs.
    /// </summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url) : this(url, default(Hash128), false) { }

        WWW(string url, Hash128 hash, bool versioned)
        {
            this.url = url;
            var path = UnityWebRequest.LocalPath(url);
            bool folder = path != null && Directory.Exists(path);
            request = folder || versioned
                ? UnityWebRequestAssetBundle.GetAssetBundle(url, hash, 0)
                : UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url, hash, true); }

        public string url { get; private set; }
        public bool isDone { get { return request != null && request.isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return request?.error; } }
        public override bool keepWaiting { get { return !isDone; } }

        public byte[] bytes
        {
            get { return request?.downloadHandler is DownloadHandlerBuffer b ? (b.data ?? new byte[0]) : new byte[0]; }
        }
        public AssetBundle assetBundle { get { return DownloadHandlerAssetBundle.GetContent(request); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D();
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { request?.Dispose(); }
    }
}
