// Stand-in for the Firebase Realtime Database REST API: GET and PUT /{path}.json on an in-memory JSON tree seeded from data/firebase.json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns;

public sealed class FirebaseService(string seedPath) : IService
{
    readonly JObject root = JObject.Parse(File.ReadAllText(seedPath));

    public string Prefix => "firebase";

    public Reply Handle(Request r)
    {
        if (!r.Path.EndsWith(".json", StringComparison.Ordinal))
            return Reply.Json(new { error = "404 Not Found" }, 404);
        var keys = r.Path[..^".json".Length].Split('/', StringSplitOptions.RemoveEmptyEntries).Select(HttpHost.Decode).ToArray();
        JToken body = null;
        if (r.Method == "PUT")
        {
            try { body = JToken.Parse(string.IsNullOrWhiteSpace(r.Body) ? "null" : r.Body); }
            catch (JsonException) { return Reply.Json(new { error = "Invalid data; couldn't parse JSON object, array, or value." }, 400); }
        }
        lock (root)
        {
            switch (r.Method)
            {
                case "GET":
                    return Json(Get(keys));
                case "PUT":
                    Set(keys, body);
                    return Json(body);
                // POST, PATCH and DELETE, which the real database accepts, get 405 here, and query
                // parameters such as auth are never read.
                default:
                    return Reply.Json(new { error = "Method not allowed" }, 405);
            }
        }
    }

    JToken Get(string[] keys)
    {
        JToken node = root;
        foreach (var k in keys) node = (node as JObject)?[k];
        return node;
    }

    /// <summary>Sets the value at a path, making the objects on the way; null removes it.</summary>
    void Set(string[] keys, JToken value)
    {
        if (keys.Length == 0)
        {
            root.RemoveAll();
            // A PUT of a non-object value at the root leaves the root empty here, where Firebase
            // would store that value.
            if (value is JObject o) foreach (var p in o.Properties()) root[p.Name] = p.Value.DeepClone();
            return;
        }
        var parent = root;
        foreach (var k in keys[..^1])
        {
            if (parent[k] is not JObject child)
            {
                if (value == null || value.Type == JTokenType.Null) return;
                parent[k] = child = new JObject();
            }
            parent = child;
        }
        if (value == null || value.Type == JTokenType.Null) parent.Remove(keys[^1]);
        else parent[keys[^1]] = value.DeepClone();
    }

    static Reply Json(JToken value) => Reply.Text(value == null ? "null" : value.ToString(Formatting.None), type: "application/json; charset=utf-8");
}
