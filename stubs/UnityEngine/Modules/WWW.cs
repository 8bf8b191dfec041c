// Stand-in for UnityEngine's WWW: fetches the URL with HttpClient as it is made (5 s timeout), so
// frames see the same result on every run; yield it to wait. Only loopback hosts are fetched (this machine has no outside network), or any
// host when the proxy HttpClient takes from http_proxy is on loopback (the banner server's
// stand-in); any other host fails at once with an error, as an offline device would.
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
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.IsLoopback || LoopbackProxy(uri))) Fetch(uri).GetAwaiter().GetResult();
            else { error = "Cannot resolve destination host: " + (uri != null ? uri.Host : url); done = true; }
        }

        static bool LoopbackProxy(Uri uri)
        {
            Uri proxy = HttpClient.DefaultProxy.IsBypassed(uri) ? null : HttpClient.DefaultProxy.GetProxy(uri);
            return proxy != null && proxy.IsLoopback;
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
