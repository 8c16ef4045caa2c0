// Stand-in for the game's CDN: a static file server on 127.0.0.1 serving a folder under the game's URL paths.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class CdnServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _root;

    public string Url { get; private set; }

    private CdnServer(string rootFolder)
    {
        _root = Path.GetFullPath(rootFolder);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
    }

    public static CdnServer Start(string rootFolder)
    {
        CdnServer server = new CdnServer(rootFolder);
        Task.Run(server.Loop);
        return server;
    }

    private async Task Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                continue; // stopped, or a client went away before its request was read
            }
            _ = Task.Run(() =>
            {
                try
                {
                    Serve(ctx);
                }
                catch (Exception)
                {
                    // the client went away
                }
            });
        }
    }

    private void Serve(HttpListenerContext ctx)
    {
        HttpListenerResponse res = ctx.Response;
        string path = Path.Combine(_root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/'));
        if (ctx.Request.HttpMethod != "GET")
        {
            res.StatusCode = 405;
        }
        else if (File.Exists(path))
        {
            byte[] data = File.ReadAllBytes(path);
            res.ContentLength64 = data.Length;
            res.OutputStream.Write(data, 0, data.Length);
        }
        else
        {
            res.StatusCode = 404;
        }
        res.Close();
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
