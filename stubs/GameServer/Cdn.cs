// Stands in for the game's CDN: serves Assets/StreamingAssets over HTTP and keeps uploaded photos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public partial class GameServer
{
    HttpListener cdn;
    readonly Dictionary<string, byte[]> photos = new Dictionary<string, byte[]>();

    /// <summary>
    /// GET /NAME gives a file of Assets/StreamingAssets; PUT or POST /photos/NAME stores a photo, GET /photos/NAME gives it.
    /// </summary>
    void StartCdn()
    {
        cdn = new HttpListener();
        cdn.Prefixes.Add("http://127.0.0.1:" + (port + 3) + "/");
        cdn.Start();
        Task.Run(() =>
        {
            while (cdn.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = cdn.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                byte[] body = null;
                if (path.StartsWith("photos/") && context.Request.HttpMethod != "GET")
                {
                    MemoryStream upload = new MemoryStream();
                    context.Request.InputStream.CopyTo(upload);
                    photos[path] = upload.ToArray();
                    body = Array.Empty<byte>();
                }
                else if (!photos.TryGetValue(path, out body) && File.Exists(Path.Combine(Root, "Assets/StreamingAssets", path)))
                {
                    body = File.ReadAllBytes(Path.Combine(Root, "Assets/StreamingAssets", path));
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                {
                    context.Response.OutputStream.Write(body);
                }
                context.Response.Close();
            }
        });
    }
}
