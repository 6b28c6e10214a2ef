// Stand-in for the game's servers: the store API over HTTP on loopback, and the Photon room relay on the next port.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

public sealed class StandInServer : IDisposable
{
    const int MaxRecords = 10000, MaxBody = 64 * 1024;
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Dictionary<string, string>> records = new Dictionary<string, Dictionary<string, string>>();
    Relay relay;
    public int Port;

    // port 0: a free port whose next one is free too (for the relay)
    public static StandInServer Start(int port)
    {
        var server = new StandInServer { Port = port == 0 ? FreePortPair() : port };
        server.listener.Prefixes.Add("http://127.0.0.1:" + server.Port + "/");
        server.listener.Start();
        server.relay = new Relay(server.Port + 1);
        _ = server.Serve();
        return server;
    }

    static int FreePortPair()
    {
        while (true)
        {
            var first = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            int port = ((IPEndPoint)first.LocalEndpoint).Port;
            try
            {
                var next = new TcpListener(IPAddress.Loopback, port + 1);
                next.Start();
                next.Stop();
                return port;
            }
            catch (SocketException) { }
            finally { first.Stop(); }
        }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception) { context.Response.StatusCode = 400; }
            context.Response.Close();
        }
    }

    void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        string path = request.Url.AbsolutePath;
        string body = null;
        if (request.HttpMethod == "POST" && path == "/api/store/save")
        {
            var buffer = new byte[MaxBody + 1];
            int length = 0, read;
            while (length <= MaxBody && (read = request.InputStream.Read(buffer, length, buffer.Length - length)) > 0)
                length += read;
            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(buffer, 0, length));
            string id = form["deviceId"];
            if (length > MaxBody || string.IsNullOrEmpty(id) || (!records.ContainsKey(id) && records.Count >= MaxRecords))
            {
                context.Response.StatusCode = 400;
                return;
            }
            if (!records.TryGetValue(id, out var record))
                records[id] = record = new Dictionary<string, string>();
            foreach (string key in form.AllKeys)
                if (key != null) record[key] = form[key];
            body = "{\"status\":\"saved\"}";
        }
        else if (request.HttpMethod == "GET" && path.StartsWith("/api/store/get/")
            && records.TryGetValue(Uri.UnescapeDataString(path.Substring(15)), out var found))
            body = JsonSerializer.Serialize(found);
        if (body == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    public void Dispose()
    {
        listener.Close();
        relay.Dispose();
    }
}
