// Stand-in for the game's servers: the config server (/config, the ad timing config MassGameCustom
// fetches, served from Servers/server_config.json beside the program), the purchase-verify server
// (/verify, MassPack.ServerVerifyIapPurchase) and the web view's page (/ad). One HttpListener on
// 127.0.0.1 and a free port; the engine's UNITY_HOST_MAP setting points the named hosts at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class GameServers
{
    private const string PAGE = "<!DOCTYPE html><html><head><title>Cube Tube</title></head><body><h1>Cube Tube</h1><p>New kubes are waiting for you.</p></body></html>";

    private static HttpListener listener_;

    public static int Port { get; private set; }

    /// <summary>Starts the servers once and returns their port. When UNITY_HOST_MAP is not set, it is
    /// set so that game-server.example and webview.example reach them.</summary>
    public static int Start()
    {
        if (listener_ != null) return Port;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener_ = new HttpListener();
        listener_.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener_.Start();
        Task.Run(Serve);
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_HOST_MAP")))
        {
            string address = "127.0.0.1:" + Port;
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "game-server.example=" + address + ",webview.example=" + address);
        }
        return Port;
    }

    private static async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener_.GetContextAsync();
            _ = Task.Run(() => Answer(context));
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        string body = string.Empty;
        context.Response.ContentType = "application/json";
        switch (context.Request.Url.AbsolutePath)
        {
            case "/config":
                body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Servers", "server_config.json"));
                break;
            case "/verify":
                body = Verify(ReadForm(context.Request));
                break;
            case "/ad":
                body = PAGE;
                context.Response.ContentType = "text/html";
                break;
            default:
                context.Response.StatusCode = 404;
                break;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    /// <summary>A purchase is confirmed only when its token, sent as the signature, is one the store
    /// recorded; anything else is answered without a "purchase" entry, as for an unpaid purchase.</summary>
    private static string Verify(Dictionary<string, string> form)
    {
        string signature;
        form.TryGetValue("iap_signature", out signature);
        BillingStore.Purchase purchase = string.IsNullOrEmpty(signature) ? null : BillingStore.FindPurchaseByToken(signature);
        if (purchase == null) return JsonSerializer.Serialize(new Dictionary<string, string> { { "error", "No such purchase" } });
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "purchase", new Dictionary<string, string> { { "product_id", purchase.productId } } } });
    }

    private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split('=', 2);
            form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
        }
        return form;
    }
}
