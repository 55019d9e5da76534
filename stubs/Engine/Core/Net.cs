// Stand-in for Unity's WWWForm, WWW and UnityEngine.Networking.UnityWebRequest (real HTTP form POSTs; GAME_SERVER redirects).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // No network for WWW (only head pictures use it): done at once with a blank texture.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; texture = new Texture2D(64, 64) { name = url ?? "" }; }
        public string url { get; }
        public string error => null;
        public bool isDone => true;
        public float progress => 1f;
        public Texture2D texture { get; }
        public override bool keepWaiting => false;
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal volatile string body;
        public string text => body;
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation op;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        internal byte[] upload;
        internal volatile string errorText;
        public string error => errorText;
        public long responseCode { get; private set; }
        public bool isDone => op != null && op.isDone;
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var body = new StringBuilder();
            foreach (var kv in formData?.fields ?? new List<KeyValuePair<string, string>>())
            {
                if (body.Length > 0) body.Append('&');
                body.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
            }
            var r = new UnityWebRequest(uri, "POST") { upload = Encoding.UTF8.GetBytes(body.ToString()) };
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        internal static string Redirect(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out var u)) return url;
            return new Uri(server).GetLeftPart(UriPartial.Authority) + u.PathAndQuery;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (op != null) return op;
            op = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(async () =>
            {
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), Redirect(url));
                    if (upload != null)
                    {
                        msg.Content = new ByteArrayContent(upload);
                        if (headers.TryGetValue("Content-Type", out var ct)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                    }
                    foreach (var h in headers)
                        if (h.Key != "Content-Type") msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using var cts = timeout > 0 ? new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new System.Threading.CancellationTokenSource();
                    var resp = await client.SendAsync(msg, cts.Token);
                    var bytes = await resp.Content.ReadAsByteArrayAsync();
                    responseCode = (long)resp.StatusCode;
                    if (downloadHandler != null) { downloadHandler.body = Encoding.UTF8.GetString(bytes); }
                    if (responseCode >= 400) errorText = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e)
                {
                    errorText = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
                    isNetworkError = true;
                }
                op.done = true;
            });
            return op;
        }
        public void Dispose() { }
    }
}
