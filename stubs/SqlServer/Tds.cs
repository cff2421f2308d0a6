// Stand-in for Microsoft SQL Server: the TDS listener (PRELOGIN, LOGIN7, MARS framing, SQL batches and RPC).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Serves TDS on a loopback port. Each accepted client gets a background thread in which Conn joins
/// packets into messages per MARS session. It answers PRELOGIN, LOGIN7, SQL batches, RPC calls and
/// attention from Catalog, then sends each reply back in 4096-byte packets.
/// </summary>
static class Program
{
    // Usage: <port> <product version> [seed file]
    static void Main(string[] a)
    {
        Catalog.Open(a[1], File.ReadAllText(a.Length > 2 ? a[2] : Path.Combine(AppContext.BaseDirectory, "seed.sql")));
        // Binds to the loopback address only, while SQL Server listens on the addresses its TCP
        // settings name.
        var l = new TcpListener(IPAddress.Loopback, int.Parse(a[0]));
        l.Start();
        Console.WriteLine("listening on 127.0.0.1:" + a[0]);
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(new Conn(c.GetStream()).Run) { IsBackground = true }.Start();
        }
    }
}

// Token writer: little-endian numbers, UTF-16 strings with a 1- or 2-byte length.
class W : MemoryStream
{
    public W B(params int[] v)
    {
        foreach (var x in v)
            WriteByte((byte)x);
        return this;
    }

    public W N(long v, int n)
    {
        for (int i = 0; i < n; i++)
            WriteByte((byte)(v >> 8 * i));
        return this;
    }

    public W S(string s, int n)
    {
        N(s.Length, n).Write(Encoding.Unicode.GetBytes(s));
        return this;
    }

    // A token with a u16 length.
    public W T(int tok, Action<W> f)
    {
        var w = new W();
        f(w);
        B(tok).N(w.Length, 2);
        w.WriteTo(this);
        return this;
    }
}

class Conn(Stream s)
{
    static readonly int[] Coll = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly Session ses = new();
    readonly Dictionary<int, int[]> seq = [];   // per MARS session: last sent, last received
    readonly Dictionary<int, W> msg = [];
    bool mars, wantMars;

    byte[] Read(int n)
    {
        var b = new byte[n];
        s.ReadExactly(b);
        return b;
    }

    static int U(byte[] d, int o) => d[o] | d[o + 1] << 8;

    public void Run()
    {
        try
        {
            while (true)
            {
                int sid = 0;
                if (mars)
                {
                    // SMP header: SYN 1, ACK 2, FIN 4, DATA 8; only DATA carries a TDS packet.
                    var h = Read(16);
                    sid = U(h, 2);
                    if (!seq.TryGetValue(sid, out var q) || h[1] == 1)
                        seq[sid] = q = new int[2];
                    if (h[1] == 4)
                        seq.Remove(sid);
                    if (h[1] != 8)
                        continue;
                    q[1] = BitConverter.ToInt32(h, 8);
                }
                var p = Read(8);
                var d = Read((p[2] << 8 | p[3]) - 8);
                if (!msg.TryGetValue(sid, out var m))
                    msg[sid] = m = new W().B(p[1]);   // the first packet's status leads the message
                m.Write(d);
                if ((p[1] & 1) == 0)
                    continue;
                msg.Remove(sid);
                var w = new W();
                var all = m.ToArray();
                try
                {
                    Handle(w, p[0], all[0], all[1..]);
                }
                catch (Exception e)
                {
                    w = new W();
                    // Every failure is sent as error 8009, class 16, whatever went wrong; SQL
                    // Server reports each error with its own number and severity.
                    Err(w, 8009, e.Message);
                    Done(w, 0xFD, 2, 0, 0);
                }
                Send(sid, w.ToArray());
                if (p[0] == 0x10)
                    mars = wantMars && ses.Home != null;
            }
        }
        catch (Exception)
        {
        }
        s.Dispose();
    }

    void Handle(W w, int type, int status, byte[] d)
    {
        // Only the database is restored here; SQL Server's reset also drops temporary tables and
        // restores SET options and other session state.
        if ((status & 8) != 0 && ses.Home != null)
            ses.Db = ses.Home;   // RESETCONNECTION
        switch (type)
        {
            case 0x12:
                PreLogin(w, d);
                break;
            case 0x10:
                Login(w, d);
                break;
            case 0x01:
                int h = BitConverter.ToInt32(d, 0);
                Reply(w, Catalog.Exec(ses, Encoding.Unicode.GetString(d, h, d.Length - h), null), false);
                break;
            case 0x03:
                Rpc(w, d);
                break;
            case 0x06:
                Done(w, 0xFD, 0x20, 0, 0);   // attention
                break;
            default:
                throw new NotSupportedException("Unsupported TDS message type " + type + ".");
        }
    }

    void PreLogin(W w, byte[] d)
    {
        for (int i = 0; d[i] != 0xFF; i += 5)
            if (d[i] == 4)
                wantMars = d[d[i + 1] << 8 | d[i + 2]] == 1;
        var v = Catalog.Ver;
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        w.B(0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF,
            v[0], v[1], v[2] >> 8, v[2], 0, 0, 2, 0, 0, 0, 0, 0, wantMars ? 1 : 0);
    }

    void Login(W w, byte[] d)
    {
        string F(int o, bool pw = false)
        {
            int at = U(d, o), n = U(d, o + 2) * 2;
            var b = d[at..(at + n)];
            for (int i = 0; pw && i < n; i++)
            {
                int x = b[i] ^ 0xA5;
                b[i] = (byte)(x << 4 | x >> 4);
            }
            return Encoding.Unicode.GetString(b);
        }
        string user = F(40);
        // Integrated (SSPI) login can't be served here.
        if ((d[25] & 0x80) != 0 || !Catalog.Login(ses, user, F(44, true), F(68)))
        {
            Err(w, 18456, $"Login failed for user '{user}'.", 14);
            Done(w, 0xFD, 2, 0, 0);
            return;
        }
        var v = Catalog.Ver;
        w.T(0xAD, x => x.B(1, 0x74, 0, 0, 4).S("StandIn", 1).B(v[0], v[1], v[2] >> 8, v[2]));
        w.T(0xE3, x => x.B(1).S(ses.Db, 1).S("master", 1));
        w.T(0xE3, x => x.B(7, 5).B(Coll).B(0));
        Done(w, 0xFD, 0, 0, 0);
    }

    void Rpc(W w, byte[] d)
    {
        int o = BitConverter.ToInt32(d, 0), n = U(d, o);
        // A procedure sent by number is always taken as sp_executesql here, whereas SQL Server
        // maps each number to its own system procedure, such as sp_prepare or sp_execute.
        string proc = n == 0xFFFF ? "sp_executesql" : Encoding.Unicode.GetString(d, o + 2, n * 2);
        o += n == 0xFFFF ? 6 : 4 + n * 2;
        var ps = new List<(string N, object V)>();
        while (o < d.Length)
        {
            var name = Encoding.Unicode.GetString(d, o + 1, d[o] * 2);
            o += 2 + d[o] * 2;
            ps.Add((name, Val(d, ref o)));
        }
        // sp_executesql: @stmt, @params, then the parameters; any other procedure runs as EXEC.
        bool ex = proc == "sp_executesql";
        string sql = ex ? (string)ps[0].V : "EXEC " + proc + string.Join(" ,", ps.Select(x => " " + x.N + " = " + x.N));
        var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (var x in ps.Skip(ex ? 2 : 0))
            args[x.N] = x.V;
        Reply(w, Catalog.Exec(ses, sql, args), true);
    }

    // A parameter's TYPE_INFO and value.
    static object Val(byte[] d, ref int o)
    {
        int t = d[o++], n;
        if (t is 0xE7 or 0xA7 or 0xEF or 0xAF or 0xA5 or 0xAD)
        {
            bool str = t is not (0xA5 or 0xAD);
            int max = U(d, o);
            o += str ? 7 : 2;
            var b = new MemoryStream();
            if (max == 0xFFFF)   // PLP: total length, then chunks
            {
                long total = BitConverter.ToInt64(d, o);
                o += 8;
                if (total == -1)
                    return null;
                for (; (n = BitConverter.ToInt32(d, o)) != 0; o += 4 + n)
                    b.Write(d, o + 4, n);
                o += 4;
            }
            else
            {
                n = U(d, o);
                o += 2;
                if (n == 0xFFFF)
                    return null;
                b.Write(d, o, n);
                o += n;
            }
            var v = b.ToArray();
            return t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(v) : str ? Encoding.Latin1.GetString(v) : v;
        }
        n = t switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 => 4, 0x7F => 8, _ => -1 };
        if (n < 0)
        {
            if (t is not (0x26 or 0x68 or 0x6D or 0x24))
                throw new NotSupportedException("Unsupported parameter type " + t + ".");
            n = d[o + 1];
            o += 2;
            if (n == 0)
                return null;
        }
        var x = d[o..(o + n)];
        o += n;
        return t == 0x6D ? (n == 8 ? BitConverter.ToDouble(x) : BitConverter.ToSingle(x)) : t == 0x24 ? new Guid(x)
            : n switch { 1 => x[0], 2 => BitConverter.ToInt16(x), 4 => BitConverter.ToInt32(x), _ => (object)BitConverter.ToInt64(x) };
    }

    static void Err(W w, int n, string m, int cls = 16) => w.T(0xAA, x => x.N(n, 4).B(1, cls).S(m, 2).S("STANDIN", 1).S("", 1).N(1, 4));

    static void Done(W w, int tok, int st, int cmd, long n) => w.B(tok).N(st, 2).N(cmd, 2).N(n, 8);

    static int Size(char t) => t switch { 'b' or 't' => 1, 's' => 2, 'i' => 4, _ => 8 };

    // Results: rowsets as COLMETADATA and ROW, then DONE (DONEINPROC and DONEPROC for RPC).
    void Reply(W w, List<Res> rs, bool rpc)
    {
        for (int i = 0; i < rs.Count; i++)
        {
            var r = rs[i];
            int st = i < rs.Count - 1 || rpc ? 1 : 0, cmd = 0;
            if (r.Db != null)
                w.T(0xE3, x => x.B(1).S(r.Db, 1).S("", 1));
            if (r.Err != 0)
            {
                Err(w, r.Err, r.Msg);
                st |= 2;
            }
            if (r.Names != null)
            {
                Rows(w, r);
                st |= 0x10;
                cmd = 0xC1;
            }
            Done(w, rpc ? 0xFF : 0xFD, st, cmd, r.Rows?.Count ?? 0);
        }
        if (rpc)
            Done(w.B(0x79).N(0, 4), 0xFE, 0, 0xE0, 0);
        else if (rs.Count == 0)
            Done(w, 0xFD, 0, 0, 0);
    }

    static void Rows(W w, Res r)
    {
        w.B(0x81).N(r.Names.Length, 2);
        for (int c = 0; c < r.Names.Length; c++)
        {
            char t = r.Types[c];
            w.N(0, 4).N(1, 2);
            if (t is 'n' or 'v' or 'x')
                w.B(t == 'n' ? 0xE7 : t == 'v' ? 0xA7 : 0xA5).N(8000, 2).B(t == 'x' ? [] : Coll);
            else
                w.B(t == 'b' ? 0x68 : t == 'f' ? 0x6D : 0x26, Size(t));
            w.S(r.Names[c], 1);
        }
        foreach (var row in r.Rows)
        {
            w.B(0xD1);
            for (int c = 0; c < row.Length; c++)
            {
                object v = row[c];
                char t = r.Types[c];
                if (t is 'n' or 'v' or 'x')
                {
                    var b = v is DBNull ? null : v as byte[] ?? (t == 'v' ? Encoding.Latin1 : Encoding.Unicode).GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                    w.N(b?.Length ?? 0xFFFF, 2).Write(b ?? []);
                }
                else if (v is DBNull)
                    w.B(0);
                else if (t == 'f')
                    w.B(8).N(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v)), 8);
                else
                    w.B(Size(t)).N(Convert.ToInt64(v), Size(t));
            }
        }
    }

    // Splits a reply into TDS packets of 4096 bytes, each in an SMP DATA header when MARS is on.
    void Send(int sid, byte[] d)
    {
        int o = 0, id = 1;
        do
        {
            int k = Math.Min(4088, d.Length - o);
            var w = new W();
            if (mars)
            {
                var q = seq[sid];
                w.B(0x53, 8).N(sid, 2).N(k + 24, 4).N(++q[0], 4).N(q[1] + 4, 4);
            }
            w.B(4, o + k == d.Length ? 1 : 0, (k + 8) >> 8, k + 8, 0, 0, id++, 0);
            w.Write(d, o, k);
            w.WriteTo(s);
            o += k;
        }
        while (o < d.Length);
    }
}
