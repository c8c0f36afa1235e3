// Stand-in for the game's version/hotfix server: HTTP on 127.0.0.1, replies built from a folder. DIR/version.json maps
// "platform/gameId" to {"ver", "tag", "hotfixfiles", "showgamebox", "adtype", "ad", "links"}; POST /info (form fields
// platform, gameId) answers {"code":1,"data":{"ver","verInfo":"<json of url (this server), tag, hotfixfiles, showgamebox,
// adtype>","ad","links"}} or {"code":0}; GET /<tag>/<file> serves DIR/<tag>/<file>.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class VersionServer : IDisposable
{
    static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly HttpListener mListener = new HttpListener();
    string mDir;
    public string Url;

    /// <summary>Serves DIR on 127.0.0.1:port (0: a free port) until disposed.</summary>
    public static VersionServer Start(int port, string dir)
    {
        if (port == 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        VersionServer server = new VersionServer { mDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar), Url = "http://127.0.0.1:" + port };
        server.mListener.Prefixes.Add(server.Url + "/");
        server.mListener.Start();
        new Thread(server.FnLoop) { IsBackground = true }.Start();
        return server;
    }

    void FnLoop()
    {
        while (mListener.IsListening)
        {
            HttpListenerContext ctx = null;
            try
            {
                ctx = mListener.GetContext();
                FnServe(ctx);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                ctx?.Response.Abort();
            }
        }
    }

    void FnServe(HttpListenerContext ctx)
    {
        string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
        string file = Path.GetFullPath(Path.Combine(mDir, path));
        byte[] body = null;
        if (ctx.Request.HttpMethod == "POST" && path == "info")
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
            JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(mDir, "version.json")))[form["platform"] + "/" + form["gameId"]]?.DeepClone() as JsonObject;
            JsonObject reply = new JsonObject { ["code"] = data == null ? 0 : 1 };
            if (data != null)
            {
                JsonObject info = new JsonObject { ["url"] = Url };
                foreach (string key in new[] { "tag", "hotfixfiles", "showgamebox", "adtype" })
                {
                    info[key] = data[key]?.DeepClone();
                    data.Remove(key);
                }
                data["verInfo"] = info.ToJsonString(sJson);
                data["links"] ??= new JsonArray();
                reply["data"] = data;
            }
            body = Encoding.UTF8.GetBytes(reply.ToJsonString(sJson));
        }
        else if (ctx.Request.HttpMethod == "GET" && path.Contains('/') && file.StartsWith(mDir + Path.DirectorySeparatorChar) && File.Exists(file))
        {
            body = File.ReadAllBytes(file);
        }
        ctx.Response.StatusCode = body == null ? 404 : 200;
        ctx.Response.OutputStream.Write(body ?? new byte[0]);
        ctx.Response.Close();
    }

    public void Dispose()
    {
        mListener.Close();
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args[Array.IndexOf(args, "--port") + 1]);
        VersionServer server = Start(port, args[Array.IndexOf(args, "--dir") + 1]);
        Console.WriteLine("Version server on " + server.Url + " serving " + server.mDir);
        Thread.Sleep(Timeout.Infinite);
    }
}
