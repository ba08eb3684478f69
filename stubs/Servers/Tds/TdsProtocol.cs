// Stand-in for SQL Server (the app's database euroTrains): the TDS tokens it writes and the requests it reads.
using System.Buffers.Binary;
using System.Globalization;
using System.Text;

namespace StandIns.Tds;

enum ColumnKind { NVarChar, NVarCharMax, Int, BigInt, Float }

record struct Column(string Name, ColumnKind Kind);

/// <summary>Builds the token stream of one reply (little-endian, as TDS wants).</summary>
sealed class TokenWriter
{
    public const byte EnvDatabase = 1, EnvPacketSize = 4, EnvCollation = 7, EnvResetAck = 18;
    public const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
    public const ushort CmdSelect = 0xC1;
    /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    readonly MemoryStream ms = new();
    readonly BinaryWriter w;

    public TokenWriter() => w = new BinaryWriter(ms, Encoding.Unicode);

    public byte[] ToArray() => ms.ToArray();

    void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
        w.Write(type);
        BVarChar(newValue);
        BVarChar(oldValue);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write((byte)newValue.Length); w.Write(newValue);
        w.Write((byte)oldValue.Length); w.Write(oldValue);
    }

    public void LoginAck()
    {
        const string program = "Microsoft SQL Server";
        w.Write((byte)0xAD);
        // Every login gets the same program name, TDS version and build here, whereas SQL Server
        // reports its own product version.
        w.Write((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
        w.Write((byte)1);                       // interface: T-SQL
        w.Write([(byte)0x74, 0, 0, 4]);         // TDS 7.4, sent high byte first
        BVarChar(program);
        w.Write([(byte)16, 0, 0x0F, 0xA0]);     // version 16.0.4000
    }

    /// <summary>An ERROR token of class 16 and the DONE that ends the reply with the error flag.</summary>
    public void Error(string message, int number = 50000)
    {
        if (message.Length > 4000) message = message[..4000];
        const string server = "euroTrains-standin";
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
        w.Write(number);
        w.Write((byte)1);                       // state
        w.Write((byte)16);                      // class: the client throws SqlException
        w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
        BVarChar(server);
        BVarChar("");                           // procedure
        w.Write(1);                             // line number
        Done(DoneError, 0, 0);
    }

    public void Done(ushort status, ushort command, long rowCount)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write(command);
        w.Write(rowCount);
    }

    public void ColumnMetadata(IReadOnlyList<Column> columns)
    {
        w.Write((byte)0x81);
        w.Write((ushort)columns.Count);
        foreach (var c in columns)
        {
            w.Write(0u);                        // user type
            // Every column is flagged nullable whatever its real constraint, whereas SQL Server
            // reports each column's actual nullability.
            w.Write((ushort)1);                 // flags: nullable
            // Only three type descriptions come out: integers as INTN, floats as FLTN and all text
            // as NVARCHAR with one fixed collation, whereas SQL Server describes each column by
            // its declared type, length and collation.
            switch (c.Kind)
            {
                case ColumnKind.Int: w.Write([(byte)0x26, 4]); break;                 // INTN(4)
                case ColumnKind.BigInt: w.Write([(byte)0x26, 8]); break;              // INTN(8)
                case ColumnKind.Float: w.Write([(byte)0x6D, 8]); break;               // FLTN(8)
                default:                                                               // NVARCHAR(4000) or NVARCHAR(MAX)
                    w.Write((byte)0xE7);
                    w.Write(c.Kind == ColumnKind.NVarCharMax ? (ushort)0xFFFF : (ushort)8000);
                    w.Write(Collation);
                    break;
            }
            BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
    }

    public void Row(IReadOnlyList<Column> columns, object[] values)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            object v = values[i];
            bool isNull = v is null or DBNull;
            switch (columns[i].Kind)
            {
                case ColumnKind.Int: if (isNull) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToInt32(v)); } break;
                case ColumnKind.BigInt: if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToInt64(v)); } break;
                case ColumnKind.Float: if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); } break;
                case ColumnKind.NVarChar:
                    if (isNull) { w.Write((ushort)0xFFFF); break; }
                    var bytes = Encoding.Unicode.GetBytes(AsText(v));
                    w.Write((ushort)bytes.Length); w.Write(bytes);
                    break;
                case ColumnKind.NVarCharMax:                                           // PLP: total length, one chunk, terminator
                    if (isNull) { w.Write(ulong.MaxValue); break; }
                    var all = Encoding.Unicode.GetBytes(AsText(v));
                    w.Write((ulong)all.Length);
                    if (all.Length > 0) { w.Write(all.Length); w.Write(all); }
                    w.Write(0);
                    break;
            }
        }
    }

    public static string AsText(object v) => v switch
    {
        string s => s,
        byte[] b => "0x" + Convert.ToHexString(b),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };
}

/// <summary>Reads the parts of SQL batch and RPC requests that the stand-in needs.</summary>
sealed class RequestReader(byte[] p)
{
    int pos = AllHeadersLength(p);

    static int AllHeadersLength(byte[] p) => p.Length >= 4 ? BitConverter.ToInt32(p, 0) : 0;

    public static string BatchText(byte[] p)
    {
        int start = AllHeadersLength(p);
        return Encoding.Unicode.GetString(p, start, p.Length - start);
    }

    byte U8() => p[pos++];
    ushort U16() { var v = BitConverter.ToUInt16(p, pos); pos += 2; return v; }
    int I32() { var v = BitConverter.ToInt32(p, pos); pos += 4; return v; }
    long I64() { var v = BitConverter.ToInt64(p, pos); pos += 8; return v; }
    byte[] Bytes(int n) { var v = p.AsSpan(pos, n).ToArray(); pos += n; return v; }
    string Utf16(int chars) => Encoding.Unicode.GetString(Bytes(2 * chars));

    /// <summary>ProcIDSwitch: 0xFFFF then a well-known id, or the name; then the option flags.</summary>
    public (int Id, string Name) ReadProcedure()
    {
        ushort n = U16();
        var result = n == 0xFFFF ? (U16(), null) : (-1, Utf16(n));
        U16();
        return result;
    }

    /// <summary>The parameters of the first RPC in the request (a batch of several RPCs is not supported).</summary>
    public List<(string Name, object Value)> ReadParameters()
    {
        var list = new List<(string, object)>();
        while (pos < p.Length && p[pos] is not (0xFF or 0xFE or 0x80))
        {
            string name = Utf16(U8());
            U8();                                   // status flags (by-ref output is not supported)
            list.Add((name, ReadValue()));
        }
        return list;
    }

    object ReadValue()
    {
        byte type = U8();
        switch (type)
        {
            case 0x30: return (long)U8();                                             // TINYINT
            case 0x34: return (long)(short)U16();                                     // SMALLINT
            case 0x38: return (long)I32();                                            // INT
            case 0x7F: return I64();                                                  // BIGINT
            case 0x32: return (long)U8();                                             // BIT
            case 0x3E: return BitConverter.Int64BitsToDouble(I64());                  // FLOAT
            case 0x26: case 0x68:                                                     // INTN, BITN
                U8();
                return U8() switch { 0 => DBNull.Value, 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() };
            case 0x6D:                                                                // FLTN
                U8();
                return U8() switch { 0 => DBNull.Value, 4 => (double)BitConverter.Int32BitsToSingle(I32()), _ => BitConverter.Int64BitsToDouble(I64()) };
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:                               // NVARCHAR, NCHAR, VARCHAR, CHAR
            {
                ushort max = U16();
                Bytes(5);                                                             // collation
                byte[] data = max == 0xFFFF ? ReadPlp() : U16() is var n && n == 0xFFFF ? null : Bytes(n);
                return Text(type, data);
            }
            case 0x63: case 0x23:                                                     // NTEXT, TEXT
            {
                I32(); Bytes(5);
                int n = I32();
                return Text(type, n < 0 ? null : Bytes(n));
            }
            default: throw new NotSupportedException($"The SQL Server stand-in does not read parameters of TDS type 0x{type:X2}.");
        }
    }

    /// <summary>
    /// Single-byte CHAR, VARCHAR and TEXT values are decoded as Latin-1 whatever collation came
    /// with them, whereas SQL Server decodes them with the code page of that collation.
    /// </summary>
    static object Text(byte type, byte[] data) =>
        data == null ? DBNull.Value : type is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);

    byte[] ReadPlp()
    {
        if (BinaryPrimitives.ReadUInt64LittleEndian(p.AsSpan(pos)) == ulong.MaxValue) { pos += 8; return null; }
        pos += 8;
        var ms = new MemoryStream();
        for (int n; (n = I32()) > 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }
}
