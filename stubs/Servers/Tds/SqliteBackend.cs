// Stand-in for SQL Server (the app's database euroTrains): runs the statements on an in-memory SQLite database.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace StandIns.Tds;

/// <summary>One in-memory SQLite database shared by all sessions; statements run one at a time.</summary>
sealed class SqliteBackend : IDisposable
{
    readonly SqliteConnection db = new("Data Source=:memory:");
    readonly HashSet<string> textColumns = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Creates the database from a script of CREATE TABLE / INSERT statements.</summary>
    public static SqliteBackend Load(string script)
    {
        var backend = new SqliteBackend();
        try
        {
            backend.db.Open();
            using var tx = backend.db.BeginTransaction();
            using var cmd = backend.db.CreateCommand();
            cmd.CommandText = SqlDialect.Translate(SqlDialect.PrepareScript(script), null, backend.textColumns);
            cmd.ExecuteNonQuery();
            tx.Commit();
            backend.textColumns.UnionWith(backend.TextColumnNames());
            return backend;
        }
        catch { backend.Dispose(); throw; }
    }

    /// <summary>Names of the table columns with text affinity: a '+' next to one of them is string concatenation.</summary>
    IEnumerable<string> TextColumnNames()
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = "select c.name, c.type from sqlite_master t, pragma_table_info(t.name) c where t.type = 'table'";
        using var r = cmd.ExecuteReader();
        var names = new List<string>();
        while (r.Read()) if (SqlDialect.Affinity(r.GetString(1)) == 'T') names.Add(r.GetString(0));
        return names;
    }

    /// <summary>Runs a T-SQL batch and writes its result sets (or its error) to the reply.</summary>
    public void Execute(string sql, IReadOnlyDictionary<string, object> args, TokenWriter reply)
    {
        lock (db)
        {
            try
            {
                using var cmd = db.CreateCommand();
                cmd.CommandText = SqlDialect.Translate(sql, args, textColumns);
                foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
                using var r = cmd.ExecuteReader();
                do
                {
                    if (r.FieldCount == 0) continue;
                    var declared = Enumerable.Range(0, r.FieldCount).Select(i => DeclaredType(r, i)).ToArray();
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        rows.Add(row);
                    }
                    var columns = Enumerable.Range(0, r.FieldCount)
                        .Select(i => new Column(r.GetName(i), KindOf(declared[i], rows.Select(row => row[i])))).ToList();
                    reply.ColumnMetadata(columns);
                    foreach (var row in rows) reply.Row(columns, row);
                    reply.Done(TokenWriter.DoneMore | TokenWriter.DoneCount, TokenWriter.CmdSelect, rows.Count);
                } while (r.NextResult());
                int affected = r.RecordsAffected;
                reply.Done(affected >= 0 ? TokenWriter.DoneCount : (ushort)0, 0, Math.Max(affected, 0));
            }
            catch (Exception ex) when (ex is SqliteException or InvalidOperationException or FormatException or OverflowException)
            {
                reply.Error(ex.Message);
            }
        }
    }

    static string DeclaredType(SqliteDataReader r, int i)
    {
        try { return r.GetDataTypeName(i); } catch (InvalidOperationException) { return ""; }
    }

    /// <summary>INT/BIGINT for integer columns, FLOAT for real ones, NVARCHAR otherwise; the values decide when the
    /// declared type says nothing (expressions) and when they do not fit the declared type (SQLite's dynamic typing).</summary>
    static ColumnKind KindOf(string declaredType, IEnumerable<object> values)
    {
        var present = values.Where(v => v is not DBNull).ToList();
        char affinity = SqlDialect.Affinity(declaredType);
        bool allIntegers = present.All(v => v is long), allNumbers = present.All(v => v is long or double);
        bool numericHint = affinity is 'I' or 'R' || (affinity == 'N' && present.Count > 0);
        if (numericHint && allIntegers && affinity != 'R')
            return present.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? ColumnKind.Int : ColumnKind.BigInt;
        if (numericHint && allNumbers) return ColumnKind.Float;
        return present.Any(v => TokenWriter.AsText(v).Length > 4000) ? ColumnKind.NVarCharMax : ColumnKind.NVarChar;
    }

    public void Dispose()
    {
        lock (db) db.Dispose();
    }
}

/// <summary>The little T-SQL to SQLite translation the stand-in does, on tokens (so text in strings and comments is left alone).</summary>
static class SqlDialect
{
    static readonly Regex TokenPattern = new(
        @"\s+|--[^\n]*|/\*.*?(\*/|$)|[Nn]?'[^']*(''[^']*)*'?|""[^""]*(""""[^""]*)*""?|\[[^\]]*\]?|@@?[\w$#]+|[\w$#.]+|.",
        RegexOptions.Singleline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
    static readonly HashSet<string> TextTypes = new(StringComparer.OrdinalIgnoreCase) { "char", "nchar", "varchar", "nvarchar", "text", "ntext" };

    static List<string> Tokens(string sql)
    {
        var tokens = new List<string>();
        foreach (var m in TokenPattern.EnumerateMatches(sql)) tokens.Add(sql.Substring(m.Index, m.Length));
        return tokens;
    }
    static bool Significant(string t) => !(char.IsWhiteSpace(t[0]) || t.StartsWith("--") || t.StartsWith("/*"));
    static bool IsString(string t) => t[0] == '\'' || t.Length > 1 && t[1] == '\'' && t[0] is 'N' or 'n';
    static bool IsName(string t) => char.IsLetter(t[0]) || t[0] is '_' or '[' or '"';
    static string Unquote(string t) => t[0] is '[' or '"' ? t[1..^1] : t[(t.LastIndexOf('.') + 1)..];

    /// <summary>SQLite's type affinity of a declared type: I(nteger), T(ext), R(eal), N(one/numeric).</summary>
    public static char Affinity(string declaredType)
    {
        var t = (declaredType ?? "").ToUpperInvariant();
        return t.Contains("INT") ? 'I' : t.Contains("CHAR") || t.Contains("CLOB") || t.Contains("TEXT") ? 'T'
            : t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB") ? 'R' : 'N';
    }

    /// <summary>Script loading: drops GO lines, and in CREATE TABLE gives text columns COLLATE NOCASE (SQL Server's
    /// default collation compares case-insensitively) and turns (max) lengths into none.</summary>
    public static string PrepareScript(string script)
    {
        var tokens = Tokens(Regex.Replace(script, @"^\s*GO\s*$", "", RegexOptions.Multiline | RegexOptions.IgnoreCase));
        var sb = new StringBuilder();
        var statement = new List<string>();             // significant tokens of the statement so far
        for (int i = 0; i < tokens.Count; i++)
        {
            string t = tokens[i];
            sb.Append(t);
            if (!Significant(t)) continue;
            if (t == ";") { statement.Clear(); continue; }
            statement.Add(t);
            int n = statement.Count;
            bool columnType = n >= 5 && statement[0].Equals("create", StringComparison.OrdinalIgnoreCase)
                && statement[1].Equals("table", StringComparison.OrdinalIgnoreCase)
                && TextTypes.Contains(t) && IsName(statement[n - 2]) && statement[n - 3] is "(" or ",";
            if (!columnType) continue;
            int j = NextSignificant(tokens, i);
            if (j < tokens.Count && tokens[j] == "(")       // length: copy it, or drop (max)
            {
                int close = tokens.IndexOf(")", j);
                if (close < 0) continue;
                var inside = string.Concat(tokens.Skip(j + 1).Take(close - j - 1)).Trim();
                if (!inside.Equals("max", StringComparison.OrdinalIgnoreCase)) sb.Append(string.Concat(tokens.Skip(i + 1).Take(close - i)));
                i = close;
                j = NextSignificant(tokens, i);
            }
            if (j >= tokens.Count || !tokens[j].Equals("collate", StringComparison.OrdinalIgnoreCase)) sb.Append(" COLLATE NOCASE");
        }
        return sb.ToString();
    }

    static int NextSignificant(List<string> tokens, int i)
    {
        do i++; while (i < tokens.Count && !Significant(tokens[i]));
        return i;
    }

    /// <summary>Statement translation: N'..' literals become '..', a '+' next to a string (literal, string parameter
    /// or text column) becomes '||', and parameter names take the case of the given parameters.</summary>
    public static string Translate(string sql, IReadOnlyDictionary<string, object> args, ISet<string> textColumns)
    {
        var tokens = Tokens(sql);
        var canonical = (args?.Keys ?? Enumerable.Empty<string>()).ToDictionary(k => k, k => k, StringComparer.OrdinalIgnoreCase);
        bool Stringy(int k) => k >= 0 && k < tokens.Count && tokens[k] is var t && (IsString(t)
            || t[0] == '@' && args != null && args.TryGetValue(t, out var v) && v is string
            || IsName(t) && textColumns.Contains(Unquote(t)));
        var sb = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            string t = tokens[i];
            if (IsString(t) && t[0] != '\'') sb.Append(t, 1, t.Length - 1);
            else if (t[0] == '@' && canonical.TryGetValue(t, out var name)) sb.Append(name);
            else if (t == "+" && (Stringy(PreviousSignificant(tokens, i)) || Stringy(NextSignificant(tokens, i)))) sb.Append("||");
            else sb.Append(t);
        }
        return sb.ToString();
    }

    static int PreviousSignificant(List<string> tokens, int i)
    {
        do i--; while (i >= 0 && !Significant(tokens[i]));
        return i;
    }
}
