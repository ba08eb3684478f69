// Stand-in for SQL Server (the app's database euroTrains): a TDS 7.4 endpoint that runs the statements on in-memory SQLite.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace StandIns.Tds;

/// <summary>Listens for SqlClient connections and answers them from one in-memory SQLite database.</summary>
public sealed class TdsServer : IDisposable
{
    readonly TcpListener listener;
    readonly SqliteBackend backend;
    readonly CancellationTokenSource stop = new();
    readonly HashSet<TcpClient> clients = new();
    int lastSpid = 50;

    TdsServer(IPEndPoint endPoint, SqliteBackend backend)
    {
        listener = new TcpListener(endPoint);
        this.backend = backend;
    }

    /// <summary>Loads the script into a fresh in-memory SQLite database, starts listening and returns.</summary>
    public static TdsServer Start(IPEndPoint endPoint, string sqlScriptPath)
    {
        var server = new TdsServer(endPoint, SqliteBackend.Load(File.ReadAllText(sqlScriptPath)));
        try { server.listener.Start(); }
        catch { server.backend.Dispose(); throw; }
        _ = server.AcceptLoop();
        return server;
    }

    async Task AcceptLoop()
    {
        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(stop.Token); }
            catch (Exception) when (stop.IsCancellationRequested) { return; }
            catch (SocketException) { continue; }
            client.NoDelay = true;
            lock (clients) clients.Add(client);
            var session = new TdsSession(client.GetStream(), backend, (ushort)Interlocked.Increment(ref lastSpid));
            _ = Task.Run(async () =>
            {
                try { await session.RunAsync(stop.Token); }
                catch (Exception) { /* client went away or sent something we cannot read: drop it */ }
                finally { lock (clients) clients.Remove(client); client.Dispose(); }
            });
        }
    }

    /// <summary>Stops listening and closes the open connections.</summary>
    public void Dispose()
    {
        if (stop.IsCancellationRequested) return;
        stop.Cancel();
        listener.Stop();
        lock (clients) { foreach (var c in clients) c.Dispose(); clients.Clear(); }
        backend.Dispose();
    }
}

/// <summary>One client connection: reads TDS messages and writes the replies.</summary>
sealed class TdsSession(Stream stream, SqliteBackend backend, ushort spid)
{
    const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
    const byte StatusEom = 0x01, StatusIgnore = 0x02, StatusResetConnection = 0x08, StatusResetSkipTran = 0x10;
    int packetSize = 4096;

    public async Task RunAsync(CancellationToken ct)
    {
        while (true)
        {
            var (type, status, payload) = await ReadMessageAsync(ct);
            if (payload == null) return;
            if ((status & StatusIgnore) != 0) continue;   // the client dropped this message half-sent; an ATTENTION follows
            if (type == PreLogin) { await SendAsync(PreLoginReply(), ct); continue; }
            var w = new TokenWriter();
            // The reset is only acknowledged and nothing of the session is cleared, whereas SQL
            // Server resets the session's state, such as open transactions, temporary tables and
            // SET options, before running the request.
            if ((status & (StatusResetConnection | StatusResetSkipTran)) != 0) w.EnvChange(TokenWriter.EnvResetAck, [], []);
            try
            {
                switch (type)
                {
                    case Login7: Login(payload, w); break;
                    case SqlBatch: backend.Execute(RequestReader.BatchText(payload), new Dictionary<string, object>(), w); break;
                    case Rpc: RunRpc(payload, w); break;
                    case Attention: w.Done(TokenWriter.DoneAttn, 0, 0); break;
                    default: w.Error($"The SQL Server stand-in does not handle TDS message type 0x{type:X2}."); break;
                }
            }
            catch (Exception ex) when (ex is NotSupportedException or ArgumentException or IndexOutOfRangeException or InvalidDataException)
            {
                w.Error(ex.Message);   // a request we could not decode: answer with an error, keep the connection
            }
            await SendAsync(w.ToArray(), ct);
        }
    }

    /// <summary>
    /// The user name and password are never read, so every login succeeds, whereas SQL Server
    /// checks the credentials first.
    /// </summary>
    void Login(byte[] p, TokenWriter w)
    {
        int requested = BitConverter.ToInt32(p, 8);
        packetSize = requested is >= 512 and <= 32767 ? requested : 4096;
        string database = Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, 68), 2 * BitConverter.ToUInt16(p, 70));
        // Any database name is accepted and reported as current even if the loaded script never
        // created it, whereas SQL Server refuses a login to a database that does not exist.
        w.EnvChange(TokenWriter.EnvDatabase, database.Length > 0 ? database : "master", "master");
        w.EnvChange(TokenWriter.EnvCollation, TokenWriter.Collation, []);
        w.EnvChange(TokenWriter.EnvPacketSize, packetSize.ToString(), "4096");
        w.LoginAck();
        w.Done(0, 0, 0);
    }

    void RunRpc(byte[] payload, TokenWriter w)
    {
        var rpc = new RequestReader(payload);
        var (procId, procName) = rpc.ReadProcedure();
        if (procId != 10 && !string.Equals(procName, "sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new NotSupportedException($"The SQL Server stand-in only runs sp_executesql, not '{procName ?? "proc id " + procId}'.");
        var values = rpc.ReadParameters();
        if (values.Count == 0 || values[0].Value is not string sql) throw new ArgumentException("sp_executesql needs the statement text as its first parameter.");
        // values[1] is the parameter declaration string ("@x nvarchar(4000), ..."): SQLite needs no declarations.
        var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (var (name, value) in values.Skip(2)) args[name.StartsWith('@') ? name : "@" + name] = value;
        backend.Execute(sql, args, w);
    }

    async Task<(byte Type, byte Status, byte[] Payload)> ReadMessageAsync(CancellationToken ct)
    {
        var header = new byte[8];
        var body = new MemoryStream();
        byte type = 0, status = 0;
        while (true)
        {
            try { await stream.ReadExactlyAsync(header, ct); }
            catch (EndOfStreamException) { return (0, 0, null); }
            int length = header[2] << 8 | header[3];
            if (length < 8) throw new InvalidDataException("Bad TDS packet length.");
            var chunk = new byte[length - 8];
            await stream.ReadExactlyAsync(chunk, ct);
            body.Write(chunk);
            type = header[0];
            status |= header[1];               // reset bits come on the first packet, ignore on the last
            if ((header[1] & StatusEom) != 0) return (type, status, body.ToArray());
        }
    }

    async Task SendAsync(byte[] data, CancellationToken ct)
    {
        int max = packetSize - 8, offset = 0;
        byte packetId = 1;
        var packets = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n == data.Length;
            packets.Write([Reply, last ? StatusEom : (byte)0, (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, packetId++, 0]);
            packets.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        await stream.WriteAsync(packets.ToArray(), ct);
        await stream.FlushAsync(ct);
    }

    /// <summary>PRELOGIN answer: server version 16.0, encryption not supported (no TLS), no instance, no MARS.</summary>
    static byte[] PreLoginReply()
    {
        (byte Id, byte[] Data)[] options = [(0, [16, 0, 0x0F, 0xA0, 0, 0]), (1, [2]), (2, [0]), (4, [0])];
        var ms = new MemoryStream();
        int offset = options.Length * 5 + 1;
        foreach (var (id, data) in options)
        {
            ms.Write([id, (byte)(offset >> 8), (byte)offset, 0, (byte)data.Length]);
            offset += data.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var (_, data) in options) ms.Write(data);
        return ms.ToArray();
    }
}
