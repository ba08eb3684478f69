// Starts every server stand-in: SQL Server (TDS) on 127.0.0.1:11433 and the web services on http://127.0.0.1:18080/.
using System.Net;

namespace StandIns;

public static class StandInServers
{
    public const string HttpPrefix = "http://127.0.0.1:18080/";
    public static readonly IPEndPoint SqlEndPoint = new(IPAddress.Loopback, 11433);

    /// <summary>Starts both stand-ins from the data under repoRoot and returns once both listen.</summary>
    public static IDisposable Start(string repoRoot)
    {
        var data = Path.Combine(repoRoot, "stubs", "Servers", "data");
        var timetable = Timetable.Load(Path.Combine(data, "timetable.json"));
        var sql = Tds.TdsServer.Start(SqlEndPoint, Path.Combine(repoRoot, "src", "traintracker", "Database", "euroTrains.sql"));
        try
        {
            var http = new HttpHost(HttpPrefix, new IService[]
            {
                new SwissService(timetable), new DarwinService(timetable, Path.Combine(data, "darwin-tokens.txt")), new SncfService(timetable),
                new DbService(timetable), new IRailService(timetable), new NsService(timetable),
                new ViaggiaTrenoService(timetable), new ObbService(timetable),
                new GoogleService(Path.Combine(data, "gazetteer.json")), new FirebaseService(Path.Combine(data, "firebase.json")),
            });
            return new Both(http, sql);
        }
        catch { sql.Dispose(); throw; }
    }

    /// <summary>The folder holding stubs/ and src/, found by walking up from a start folder.</summary>
    public static string FindRepoRoot(string start)
    {
        for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "stubs")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
                return dir.FullName;
        throw new DirectoryNotFoundException("no folder holding stubs/ and src/ above " + start);
    }

    sealed class Both(params IDisposable[] parts) : IDisposable
    {
        public void Dispose() { foreach (var p in parts) p.Dispose(); }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        var root = StandInServers.FindRepoRoot(AppContext.BaseDirectory);
        using var servers = StandInServers.Start(root);
        Console.WriteLine("stand-ins ready");
        Console.Out.Flush();
        // Runs until stdin closes; with stdin on /dev/null (a background job) it runs until killed.
        if (IsDevNull()) Thread.Sleep(Timeout.Infinite);
        while (Console.In.ReadLine() != null) { }
        return 0;
    }

    static bool IsDevNull()
    {
        try { return File.ResolveLinkTarget("/proc/self/fd/0", false)?.FullName == "/dev/null"; }
        catch { return false; }
    }
}
