// Stand-in for the game's two web services, a small HTTP listener bound to 127.0.0.1:
//   /plugin/servertime.php    the server time, "DATE:" and the current time (ServerTime parses it);
//   /opbcontrol/pmcontrol     the operator's control service: checks the request's md5 signature and answers the
//                             game's and channel's ids with the functions enabled for them (SpecificFunction asks;
//                             nothing in the game reads the answer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

public sealed class StandInServer : IDisposable
{
    /// <summary>The key the game signs its control requests with.</summary>
    public string Secret = "SIGN_SECRET_PLACEHOLDER";
    /// <summary>Bits of the functions the operator enables (QYSpecificFunction): all of them.</summary>
    public int Functions = 31;

    readonly HttpListener listener = new HttpListener();
    public string BaseUrl { get; private set; }

    public static StandInServer Start(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        StandInServer server = new StandInServer { BaseUrl = "http://127.0.0.1:" + port };
        server.listener.Prefixes.Add(server.BaseUrl + "/");
        server.listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query.TrimStart('?'));
            ctx.Response.StatusCode = body == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    public string Answer(string path, string query)
    {
        if (path == "/plugin/servertime.php")
            return "DATE:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        if (path != "/opbcontrol/pmcontrol")
            return null;
        int sign = query.LastIndexOf("&md5=", StringComparison.Ordinal);
        if (sign < 0 || Md5(query.Substring(0, sign) + Secret) != query.Substring(sign + 5))
            return "result=1&function=0";
        var fields = query.Substring(0, sign).Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        return "result=0&gameid=" + fields.GetValueOrDefault("gameid") + "&channelid=" + fields.GetValueOrDefault("channelid") + "&function=" + Functions;
    }

    static string Md5(string s)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    public void Dispose() { listener.Close(); }
}
