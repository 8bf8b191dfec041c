// Stand-in for UnityEngine's WWW: fetches the URL with HttpClient in the background (5 s timeout);
// yield it to wait. Only loopback hosts are fetched (this machine has no outside network); any
// other host fails at once with an error, as an offline device would.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        volatile bool done;
        byte[] bytes;

        public WWW(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsLoopback) Task.Run(() => Fetch(uri));
            else { error = "Cannot resolve destination host: " + (uri != null ? uri.Host : url); done = true; }
        }

        async Task Fetch(Uri uri)
        {
            try { bytes = await client.GetByteArrayAsync(uri); }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(8, 8); } }

        public void LoadImageIntoTexture(Texture2D texture) { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}
