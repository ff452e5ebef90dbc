// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm over real HTTP.
// The setting UNITY_HOST_MAP ("game-server.example=127.0.0.1:5081,webview.example=127.0.0.1:5081")
// sends a named host to a local address and port over plain HTTP, so a run reaches the local
// server stand-ins and never the named host.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields_ = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields_.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    /// <summary>The request runs in the background; isDone turns true once the answer or the error
    /// is in, which is what a coroutine that yields the WWW waits for.</summary>
    public class WWW
    {
        private static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool done_;
        private string error_;
        private byte[] bytes_ = new byte[0];

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Send(MapHost(url), form));
        }

        public string url { get; private set; }
        public bool isDone { get { return done_; } }
        public string error { get { return error_; } }
        public byte[] bytes { get { return bytes_; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes_); } }

        public Texture2D texture { get { return done_ && error_ == null ? Texture2D.FromBytes(bytes_) : null; } }

        internal static string MapHost(string url)
        {
            Uri uri = new Uri(url);
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string entry in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                if (pair.Length != 2 || !string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                string[] address = pair[1].Trim().Split(':');
                UriBuilder mapped = new UriBuilder(uri) { Scheme = "http", Host = address[0] };
                mapped.Port = address.Length > 1 ? int.Parse(address[1]) : 80;
                return mapped.Uri.ToString();
            }
            return url;
        }

        private async Task Send(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client_.GetAsync(url)
                    : await client_.PostAsync(url, new FormUrlEncodedContent(form.fields_));
                bytes_ = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error_ = (e.InnerException ?? e).Message;
            }
            done_ = true;
        }
    }
}
