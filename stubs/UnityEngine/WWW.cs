// Stand-in for UnityEngine.WWW (Unity engine): file://, jar:file:// (the unpacked package) and http(s):// sent to the CDN setting.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private byte[] _bytes = new byte[0];
        private string _error;
        private volatile bool _done;
        private readonly int _frame = UnityHost.FrameCount;
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                string cdn = UnityHost.CdnUrl;
                if (cdn == null)
                {
                    Finish(null, "Cannot resolve destination host");
                    return;
                }
                // Unlike Unity, which requests the host named in the URL, this stub keeps only the
                // path and query and sends them to the UnityHost.CdnUrl setting. With no setting,
                // it fails at once with a fixed error.
                Task.Run(() => Fetch(cdn.TrimEnd('/') + new Uri(url).PathAndQuery));
                return;
            }
            string path = url;
            if (url.StartsWith("jar:file://"))
            {
                string[] parts = url.Substring("jar:file://".Length).Split("!/", 2);
                path = Path.Combine(parts[0], parts[1]);
            }
            else if (url.StartsWith("file://"))
            {
                path = url.Substring("file://".Length);
            }
            if (File.Exists(path))
            {
                Finish(File.ReadAllBytes(path), null);
            }
            else
            {
                Finish(null, "Couldn't open file " + path);
            }
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage res = await Http.GetAsync(url, _cancel.Token))
                {
                    if ((int)res.StatusCode >= 400)
                    {
                        Finish(null, (int)res.StatusCode + " " + res.ReasonPhrase);
                    }
                    else
                    {
                        Finish(await res.Content.ReadAsByteArrayAsync(_cancel.Token), null);
                    }
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        private void Finish(byte[] data, string err)
        {
            _bytes = data ?? new byte[0];
            _error = err;
            _done = true;
        }

        // As in Unity, a request is done at the earliest on the frame after it was made, never within the call
        // that made it.
        public bool isDone { get { return _done && UnityHost.FrameCount > _frame; } }

        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return _error; } }

        public byte[] bytes { get { return _bytes; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && _done && _error == null)
                {
                    _assetBundle = AssetBundle.LoadFromMemory(_bytes);
                }
                return _assetBundle;
            }
        }

        public void Dispose()
        {
            _cancel.Cancel();
        }
    }
}
