// Shared by the web stand-ins: one HttpListener on 127.0.0.1 that hands each request to the service owning its path prefix.
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace StandIns;

/// <summary>A request as the services see it: the path after the service's prefix, the decoded query, headers and body.</summary>
public sealed class Request
{
    public string Method { get; init; }
    public string Path { get; init; }
    public Dictionary<string, string> Query { get; init; }
    public System.Collections.Specialized.NameValueCollection Headers { get; init; }
    public string Body { get; init; }

    public string Q(string name) => Query.TryGetValue(name, out var v) ? v : null;
    public int IntQ(string name, int fallback) => int.TryParse(Q(name), out var v) && v > 0 ? v : fallback;
}

public sealed record Reply(int Status, string ContentType, string Body)
{
    static readonly JsonSerializerSettings Settings = new() { Formatting = Formatting.None };
    public static Reply Json(object value, int status = 200) => new(status, "application/json; charset=utf-8", JsonConvert.SerializeObject(value, Settings));
    public static Reply Text(string text, int status = 200, string type = "text/plain; charset=utf-8") => new(status, type, text);
    public static Reply NotFound() => Text("Not Found", 404);
}

/// <summary>A stand-in web service mounted under /Prefix.</summary>
public interface IService
{
    string Prefix { get; }
    Reply Handle(Request request);
}

public sealed class HttpHost : IDisposable
{
    readonly HttpListener listener = new();
    readonly Dictionary<string, IService> services;

    public HttpHost(string prefixUrl, IEnumerable<IService> services)
    {
        this.services = services.ToDictionary(s => s.Prefix, StringComparer.OrdinalIgnoreCase);
        listener.Prefixes.Add(prefixUrl);
        listener.Start();
        _ = Task.Run(AcceptLoop);
    }

    async Task AcceptLoop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(ctx));
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        var raw = Utf8(ctx.Request.RawUrl ?? "/");
        Reply reply;
        try
        {
            int q = raw.IndexOf('?');
            var segments = (q < 0 ? raw : raw[..q]).TrimStart('/').Split('/', 2);
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            // The first path segment chooses the service and the rest becomes its Path, so each
            // API is served under a prefix on this one host rather than on its own host: for
            // example, /db/stops/8000105/departures reaches the db service with Path
            // "/stops/8000105/departures".
            reply = services.TryGetValue(segments[0], out var service)
                ? service.Handle(new Request
                {
                    Method = ctx.Request.HttpMethod,
                    Path = "/" + (segments.Length > 1 ? segments[1] : ""),
                    Query = ParseQuery(q < 0 ? "" : raw[(q + 1)..]),
                    Headers = ctx.Request.Headers,
                    Body = body,
                })
                : Reply.NotFound();
        }
        catch (Exception e)
        {
            reply = Reply.Text("Internal Server Error: " + e.Message, 500);
        }
        Console.Error.WriteLine($"stand-in: {ctx.Request.HttpMethod} {raw} -> {reply.Status}");
        try
        {
            var bytes = Encoding.UTF8.GetBytes(reply.Body ?? "");
            ctx.Response.StatusCode = reply.Status;
            ctx.Response.ContentType = reply.ContentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes);
            ctx.Response.Close();
        }
        catch (Exception) { /* client went away */ }
    }

    /// <summary>Decodes a query string as UTF-8, '+' meaning a space; the last of repeated names wins.</summary>
    public static Dictionary<string, string> ParseQuery(string query)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = part.Split('=', 2);
            d[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
        }
        return d;
    }

    /// <summary>A URL sent with raw UTF-8 bytes reaches us read as Latin-1: read those bytes again as UTF-8.</summary>
    static string Utf8(string url)
    {
        if (url.All(c => c < 0x80) || url.Any(c => c > 0xFF)) return url;
        try { return new UTF8Encoding(false, true).GetString(Encoding.Latin1.GetBytes(url)); }
        catch (ArgumentException) { return url; }
    }

    public static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    public void Dispose()
    {
        if (!listener.IsListening) return;
        listener.Stop();
        listener.Close();
    }
}
