// Stand-in for the cross-promotion server (POST .../get_url with game_id): a small HTTP server on
// 127.0.0.1. For a game id it knows it answers JSON with game_img (an address of its own serving a
// blank PNG) and game_android_url; for any other request it answers an error status.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class CrossPromotionServer : IDisposable
{
    static readonly string[] knownGames = { "19" };
    readonly HttpListener listener = new HttpListener();
    readonly byte[] image;

    public string Address { get; }

    public CrossPromotionServer(byte[] blankPng)
    {
        image = blankPng;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            var request = context.Request;
            var response = context.Response;
            byte[] body = Array.Empty<byte>();
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/get_url")
            {
                var form = new StreamReader(request.InputStream).ReadToEnd();
                var id = WebUtility.UrlDecode(form.Replace("game_id=", ""));
                if (Array.IndexOf(knownGames, id) >= 0)
                {
                    response.ContentType = "application/json";
                    body = Encoding.UTF8.GetBytes($"{{\"game_img\":\"{Address}game_{id}.png\",\"game_android_url\":\"market://details?id=com.example.game{id}\"}}");
                }
                else response.StatusCode = 404;
            }
            else if (request.HttpMethod == "GET" && request.Url.AbsolutePath.EndsWith(".png"))
            {
                response.ContentType = "image/png";
                body = image;
            }
            else response.StatusCode = 404;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
