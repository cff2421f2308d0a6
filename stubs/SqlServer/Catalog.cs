// Stand-in for Microsoft SQL Server: the emulated server's catalog, kept in SQLite, and the T-SQL it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// One statement's outcome: a rowset, an error, a database change, or nothing.
class Res
{
    public string[] Names;
    public char[] Types;
    public List<object[]> Rows;
    public int Err;
    public string Msg, Db;
}

class SqlErr : Exception
{
    public int N;
    public SqlErr(int n, string m) : base(m) { N = n; }
}

class Session
{
    public string Db = "master", Home;
    public bool Seed;
}

static class Catalog
{
    public static int[] Ver;
    static string version;
    static SqliteConnection db;
    static Session cur;

    const string Perms = "(class int, class_desc nvarchar, major_id int, minor_id int, grantee_principal_id int, grantor_principal_id int, type char, permission_name nvarchar, state char, state_desc nvarchar)";
    /// <summary>
    /// Here syslogins reports hasaccess as 1 and denylogin as 0 for every login. In SQL Server
    /// these columns follow whether the login has been granted or denied access.
    /// </summary>
    const string Srv = $"""
        CREATE TABLE sysdatabases(name nvarchar COLLATE NOCASE, dbid int, cmptlevel int);
        CREATE TABLE server_principals(name nvarchar COLLATE NOCASE, principal_id int, sid varbinary, type char, type_desc nvarchar, is_disabled bit, default_database_name nvarchar);
        CREATE TABLE passwords(principal_id int, password_hash varbinary);
        CREATE VIEW sql_logins AS SELECT p.*, w.password_hash FROM server_principals p JOIN passwords w ON w.principal_id = p.principal_id;
        CREATE TABLE server_role_members(role_principal_id int, member_principal_id int);
        CREATE TABLE server_permissions{Perms};
        CREATE TABLE perm_types(permission_name nvarchar COLLATE NOCASE, type char, action int, server int);
        CREATE VIEW syslogins AS SELECT p.name, p.sid, w.password_hash password, p.default_database_name dbname,
        p.type IN ('U', 'G') isntname, p.type = 'G' isntgroup, p.type = 'U' isntuser, @R 1 hasaccess, 0 denylogin
        FROM server_principals p LEFT JOIN passwords w ON w.principal_id = p.principal_id WHERE p.type <> 'R';
        """;
    // Tables and SQL Server 2000 views of one database; ~ stands for the database's prefix.
    const string Dbt = $"""
        CREATE TABLE `~database_principals`(name nvarchar COLLATE NOCASE, principal_id int, type char, type_desc nvarchar, default_schema_name nvarchar, sid varbinary, owning_principal_id int);
        CREATE TABLE `~database_role_members`(role_principal_id int, member_principal_id int);
        CREATE TABLE `~database_permissions`{Perms};
        CREATE TABLE `~objects`(name nvarchar COLLATE NOCASE, object_id int, schema_id int, type char, type_desc nvarchar);
        CREATE TABLE `~schemas`(name nvarchar COLLATE NOCASE, schema_id int, principal_id int);
        CREATE TABLE `~spaceused`(object_id int, rows int, data int, index_size int, unused int);
        CREATE VIEW `~sysusers` AS SELECT principal_id uid, name, sid, type = 'R' issqlrole, type IN ('U', 'G') isntname, type = 'G' isntgroup,
        type = 'U' isntuser, type = 'S' issqluser, CASE type WHEN 'R' THEN principal_id ELSE 0 END gid FROM `~database_principals`;
        CREATE VIEW `~sysobjects` AS SELECT o.name, o.object_id id, s.principal_id uid, o.type xtype, o.type
        FROM `~objects` o JOIN `~schemas` s ON s.schema_id = o.schema_id;
        CREATE VIEW `~sysmembers` AS SELECT member_principal_id memberuid, role_principal_id groupuid FROM `~database_role_members`;
        CREATE VIEW `~sysprotects` AS SELECT p.major_id id, p.grantee_principal_id uid, t.action,
        CASE p.state WHEN 'W' THEN 204 WHEN 'G' THEN 205 ELSE 206 END protecttype
        FROM `~database_permissions` p JOIN perm_types t ON t.permission_name = p.permission_name WHERE t.action IS NOT NULL;
        """;
    /// <summary>
    /// Only the names in these two lists are mapped onto the emulated tables. Other catalog views
    /// that SQL Server provides, such as sys.databases or sys.tables, are not found here.
    /// </summary>
    static readonly string[] SrvT = ["sysdatabases", "syslogins", "server_principals", "sql_logins", "server_role_members", "server_permissions"];
    static readonly string[] DbT = ["database_principals", "database_role_members", "database_permissions", "objects", "schemas",
        "sysusers", "sysobjects", "sysmembers", "sysprotects", "spaceused"];
    static readonly string[] Starts = ["USE", "SELECT", "CREATE", "ALTER", "EXEC", "EXECUTE", "GRANT", "DENY", "REVOKE", "INSERT", "UPDATE", "DELETE", "DROP"];
    static readonly Dictionary<string, string[]> Procs = new()
    {
        ["sp_addlogin"] = ["@loginame", "@passwd", "@defdb", "@deflanguage", "@sid", "@encryptopt"],
        ["sp_grantlogin"] = ["@loginame"],
        ["sp_addsrvrolemember"] = ["@loginame", "@rolename"],
        ["sp_grantdbaccess"] = ["@loginame", "@name_in_db"],
        ["sp_addrolemember"] = ["@rolename", "@membername"],
        ["sp_spaceused"] = ["@objname", "@updateusage"],
    };
    static readonly Regex Lex = new(@"\s+|--[^\n]*|/\*[\s\S]*?\*/|N?'(?:[^']|'')*'|\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|0x[0-9a-f]*|\d+(?:\.\d+)?|[\w@#$\\]+|::|<>|[<>!]=|\|\||.", RegexOptions.IgnoreCase);
    // One name or value token of a statement joined with single spaces.
    const string Nm = @"(\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|N?'(?:[^']|'')*'|[^\s,;=()]+)";

    public static void Open(string ver, string seed)
    {
        version = ver;
        Ver = (ver + ".0.0").Split('.').Take(3).Select(int.Parse).ToArray();
        db = new SqliteConnection("Data Source=:memory:");
        db.Open();
        // serverproperty answers only ProductVersion and gives null for every other property,
        // unlike SQL Server, which returns values for properties such as Edition. db_name is
        // registered without arguments, whereas SQL Server also accepts a database id.
        db.CreateFunction("serverproperty", (string p) => p?.ToLowerInvariant() == "productversion" ? version : null);
        db.CreateFunction("left", (string s, int n) => s?[..Math.Min(n, s.Length)]);
        db.CreateFunction("pwhash", (string p) => Hash(p, RandomNumberGenerator.GetBytes(4)));
        db.CreateFunction("db_name", () => cur.Db);
        db.CreateFunction("schema_name", (long id) => One(Q("SELECT name FROM `~schemas` WHERE schema_id = @0"), id));
        var roles = "sysadmin securityadmin serveradmin setupadmin processadmin diskadmin dbcreator bulkadmin".Split(' ').Select(r =>
            $"EXISTS (SELECT 1 FROM server_role_members m JOIN server_principals r ON r.principal_id = m.role_principal_id WHERE m.member_principal_id = p.principal_id AND r.name = '{r}') {r},");
        Run(Srv.Replace("@R", string.Concat(roles)));
        foreach (var r in Exec(new Session { Seed = true }, seed, null))
            if (r.Err != 0)
                Console.Error.WriteLine("seed: " + r.Msg);
    }

    // Password hash: 0x0200, 4-byte salt, SHA-512 of the UTF-16 password and the salt.
    static byte[] Hash(string pw, byte[] salt) => [2, 0, .. salt, .. SHA512.HashData([.. Encoding.Unicode.GetBytes(pw), .. salt])];

    static bool Check(byte[] h, string pw)
    {
        if (h == null || h.Length < 26)
            return false;
        byte[] d = [.. Encoding.Unicode.GetBytes(pw), .. h[2..6]];
        var x = h[0] == 2 ? SHA512.HashData(d) : SHA1.HashData(d);
        return h.Length >= 6 + x.Length && h.AsSpan(6, x.Length).SequenceEqual(x);
    }

    // Checks a SQL login; sets the session's database from the login request or the login's default.
    public static bool Login(Session s, string user, string pw, string dbn)
    {
        lock (db)
        {
            const string w = "FROM server_principals p JOIN passwords w ON w.principal_id = p.principal_id WHERE p.name = @0 AND p.is_disabled = 0";
            if (!Check(One("SELECT w.password_hash " + w, user) as byte[], pw))
                return false;
            var d = dbn != "" ? DbName(dbn) : DbName(One("SELECT p.default_database_name " + w, user) as string) ?? "master";
            s.Db = s.Home = d;
            return d != null;
        }
    }

    static SqliteCommand Cmd(string sql, object[] p)
    {
        var c = db.CreateCommand();
        c.CommandText = sql;
        for (int i = 0; i < p.Length; i++)
            c.Parameters.AddWithValue("@" + i, p[i] ?? DBNull.Value);
        return c;
    }

    static int Run(string sql, params object[] p)
    {
        using var c = Cmd(sql, p);
        return c.ExecuteNonQuery();
    }

    static object One(string sql, params object[] p)
    {
        using var c = Cmd(sql, p);
        var v = c.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    static string Esc(string n) => n.Replace("`", "``") + ".";
    static string Q(string sql) => sql.Replace("~", Esc(cur.Db));
    static string DbName(string n) => One("SELECT name FROM sysdatabases WHERE name = @0", n) as string;

    // Runs a batch: splits it into statements, compiles all (a syntax error runs nothing), then runs each.
    public static List<Res> Exec(Session s, string batch, Dictionary<string, object> p)
    {
        lock (db)
        {
            cur = s;
            var acts = new List<Func<Res>>();
            var list = new List<Res>();
            try
            {
                foreach (var st in Split(batch))
                    acts.Add(Compile(s, st, p));
            }
            catch (SqlErr e)
            {
                return [new Res { Err = e.N, Msg = e.Message }];
            }
            foreach (var a in acts)
            {
                try
                {
                    list.Add(a());
                }
                catch (Exception e)
                {
                    var x = Regex.Match(e.Message, "no such (table|column): ([^']*)");
                    int n = e is SqlErr q ? q.N : !x.Success ? 102 : x.Groups[1].Value == "table" ? 208 : 207;
                    list.Add(new Res { Err = n, Msg = e is SqlErr || !x.Success ? e.Message : $"Invalid {(n == 208 ? "object" : "column")} name '{x.Groups[2].Value}'." });
                    if (n == 911)
                        break;
                }
            }
            return list;
        }
    }

    static List<List<string>> Split(string b)
    {
        var all = new List<List<string>>();
        var cur = new List<string>();
        bool nl = false;
        int depth = 0;
        foreach (Match m in Lex.Matches(b))
        {
            string t = m.Value;
            if (char.IsWhiteSpace(t[0]) || t.StartsWith("--") || t.StartsWith("/*"))
            {
                nl |= t.Contains('\n');
                continue;
            }
            // A new statement starts at ';', at a statement keyword that begins a line, and after USE name.
            if (depth == 0 && cur.Count > 0 && (t == ";" || nl && Starts.Contains(t.ToUpperInvariant()) || cur.Count == 2 && cur[0].ToUpperInvariant() == "USE"))
            {
                // SQL Server finds statement boundaries by grammar, but here a statement keyword
                // at the start of a line always begins a new statement. For example, 'SELECT a
                // FROM t' followed by 'UNION' on its own line and 'SELECT b' on the next becomes
                // two statements here, and the first one ends in UNION.
                all.Add(cur);
                cur = [];
            }
            nl = false;
            depth += t == "(" ? 1 : t == ")" ? -1 : 0;
            if (t != ";")
                cur.Add(t);
        }
        if (cur.Count > 0)
            all.Add(cur);
        return all;
    }

    // The value of a name, string, binary, number or parameter token.
    static object V(string t, Dictionary<string, object> p)
    {
        if (t[0] == '@')
            return p != null && p.TryGetValue(t, out var v) ? v : null;
        if (t.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            return Convert.FromHexString(t[2..]);
        if (t[^1] == '\'')
            return t[(t.IndexOf('\'') + 1)..^1].Replace("''", "'");
        if (t[0] == '[')
            return t[1..^1].Replace("]]", "]");
        if (t[0] == '"')
            return t[1..^1].Replace("\"\"", "\"");
        return t.Equals("NULL", StringComparison.OrdinalIgnoreCase) ? null : t;
    }

    static Dictionary<string, object> Opts(string o, Dictionary<string, object> p)
    {
        var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (Match x in Regex.Matches(o, @"(\w+) = " + Nm))
            d[x.Groups[1].Value] = V(x.Groups[2].Value, p);
        return d;
    }

    static Func<Res> Compile(Session s, List<string> t, Dictionary<string, object> p)
    {
        string st = string.Join(" ", t);
        Match m = null;
        bool M(string re) => (m = Regex.Match(st, "^" + re.Replace("%", Nm) + "$", RegexOptions.IgnoreCase)).Success;
        string G(int i) => m.Groups[i].Success ? V(m.Groups[i].Value, p) as string : null;
        if (M("USE %"))
        {
            var d = G(1);
            return () => new Res { Db = s.Db = DbName(d) ?? throw new SqlErr(911, $"Database '{d}' does not exist. Make sure that the name is entered correctly.") };
        }
        if (M("CREATE LOGIN %( FROM WINDOWS)?(?: WITH (.*))?"))
        {
            var (n, win, o) = (G(1), m.Groups[2].Success, Opts(m.Groups[3].Value, p));
            if (win || o.ContainsKey("PASSWORD"))
                return () => NewLogin(n, o.GetValueOrDefault("PASSWORD"), o.GetValueOrDefault("DEFAULT_DATABASE") as string, win, o.GetValueOrDefault("SID") as byte[]);
        }
        if (M("ALTER LOGIN % (ENABLE|DISABLE)"))
        {
            var (n, off) = (G(1), m.Groups[2].Value.ToUpperInvariant() == "DISABLE");
            return () => Run("UPDATE server_principals SET is_disabled = @0 WHERE name = @1 AND type <> 'R'", off, n) > 0 ? new Res()
                : throw new SqlErr(15151, $"Cannot alter the login '{n}', because it does not exist or you do not have permission.");
        }
        if (M("ALTER AUTHORIZATION ON SCHEMA :: % TO %"))
        {
            var (sc, n) = (G(1), G(2));
            return () => Run(Q("UPDATE `~schemas` SET principal_id = @0 WHERE name = @1"), Pid(Q("`~database_principals`"), n, "user"), sc) > 0 ? new Res()
                : throw new SqlErr(15151, $"Cannot find the schema '{sc}', because it does not exist or you do not have permission.");
        }
        if (M("CREATE USER %(?: (?:FOR|FROM) LOGIN %)?(?: WITH (.*))?"))
        {
            var (n, l, sc) = (G(1), G(2), Opts(m.Groups[3].Value, p).GetValueOrDefault("DEFAULT_SCHEMA") as string);
            return () => NewUser(n, l ?? n, sc);
        }
        // The grantee pattern takes a single name, so 'GRANT ... TO a, b' is not recognised and,
        // outside seeding, fails with error 102. SQL Server grants to each listed principal.
        if (M(@"(GRANT|DENY) (.+?)(?: ON (?:OBJECT :: )?%(?: \. %)?)? TO %( WITH GRANT OPTION)?"))
        {
            var state = m.Groups[1].Value.ToUpperInvariant() == "DENY" ? "D" : m.Groups[6].Success ? "W" : "G";
            var perms = m.Groups[2].Value.ToUpperInvariant().Split(" , ");
            var (a, b, n) = (G(3), G(4), G(5));
            return () => Grant(perms, b == null ? "dbo" : a, b ?? a, n, state);
        }
        if (M(@"EXEC(?:UTE)? ((?:%? \. )*%)(.*)"))
        {
            var proc = (V(m.Groups[1].Value.Split(" . ")[^1], p) as string).ToLowerInvariant();
            if (!Procs.TryGetValue(proc, out var names))
                return () => throw new SqlErr(2812, $"Could not find stored procedure '{proc}'.");
            var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            // A positional argument beyond the procedure's parameter list overwrites the last
            // parameter. SQL Server rejects such a call as having too many arguments.
            foreach (Match x in Regex.Matches(m.Groups[4].Value, "(?:(@\\w+) = )?" + Nm))
                a[x.Groups[1].Success ? x.Groups[1].Value : names[Math.Min(i++, names.Length - 1)]] = V(x.Groups[2].Value, p);
            string A(string k) => a.GetValueOrDefault(k) as string;
            return proc switch
            {
                "sp_addlogin" => () => NewLogin(A("@loginame"), a.GetValueOrDefault("@passwd"), A("@defdb"), false, a.GetValueOrDefault("@sid") as byte[]),
                "sp_grantlogin" => () => NewLogin(A("@loginame"), null, null, true, null),
                "sp_addsrvrolemember" => () => AddMember(true, A("@rolename"), A("@loginame")),
                "sp_grantdbaccess" => () => NewUser(A("@name_in_db") ?? A("@loginame"), A("@loginame"), null),
                "sp_addrolemember" => () => AddMember(false, A("@rolename"), A("@membername")),
                _ => () => SpaceUsed(A("@objname")),
            };
        }
        // Any SELECT is handed to SQLite after only name and literal rewriting, so T-SQL-only
        // syntax behaves differently than on SQL Server. For example, TOP fails as a syntax error,
        // and + between strings adds them numerically instead of joining them.
        if (t[0].ToUpperInvariant() == "SELECT")
            return () => Query(ToSqlite(t), p);
        if (s.Seed && M("CREATE DATABASE %"))
        {
            var n = G(1);
            return () => NewDb(n);
        }
        if (s.Seed)
            return () =>
            {
                Run(ToSqlite(t));
                return new Res();
            };
        // Outside seeding, a statement not matched above fails here with error 102. SQL Server
        // runs any valid T-SQL, such as REVOKE, DROP USER, INSERT, or ALTER LOGIN ... WITH
        // PASSWORD.
        throw new SqlErr(102, $"Incorrect syntax near '{t[0]}'.");
    }

    // T-SQL to SQLite: catalog names onto the tables, [names] quoted with backticks, N'' and 0x literals rewritten.
    static string ToSqlite(List<string> t)
    {
        var o = new List<string>();
        bool IsId(string w) => (char.IsLetter(w[0]) || w[0] is '[' or '"' or '_') && w[^1] != '\'';
        string Id(string w) => w[0] is '[' or '"' ? V(w, null) as string : w;
        for (int i = 0; i < t.Count; i++)
        {
            string w = t[i], m = null;
            if (IsId(w))
            {
                var p = new List<string> { Id(w) };
                int j = i;
                for (; j + 2 < t.Count && t[j + 1] == "." && IsId(t[j + 2]); j += 2)
                    p.Add(Id(t[j + 2]));
                bool sch = p.Count > 1 && p[^2].ToLowerInvariant() is "sys" or "dbo";
                bool bare = p.Count == 1 && i > 0 && t[i - 1].ToLowerInvariant() is "from" or "join" or "into" or "update";
                var n = p[^1].ToLowerInvariant();
                if (sch && p.Count < 4 || bare)
                    m = SrvT.Contains(n) ? n : DbT.Contains(n) ? "`" + Esc(p.Count == 3 ? p[0] : cur.Db) + n + "`" : null;
                if (m != null)
                    i = j;
            }
            o.Add(m ?? (w[0] is '[' or '"' ? "`" + Id(w).Replace("`", "``") + "`"
                : w[^1] == '\'' ? w[w.IndexOf('\'')..] : w.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? "X'" + w[2..] + "'" : w));
        }
        return string.Join(" ", o);
    }

    static Res Query(string sql, Dictionary<string, object> p)
    {
        using var c = db.CreateCommand();
        c.CommandText = sql;
        foreach (var kv in p ?? new())
            if (sql.Contains(kv.Key, StringComparison.OrdinalIgnoreCase))
                c.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
        using var r = c.ExecuteReader();
        int n = r.FieldCount;
        var res = new Res { Names = new string[n], Types = new char[n], Rows = [] };
        for (int i = 0; i < n; i++)
        {
            var nm = r.GetName(i);
            res.Names[i] = nm.Contains('(') ? "" : nm;
            // TDS type: by column name for the 2000 views' small ints, else the declared type.
            res.Types[i] = nm switch
            {
                "uid" or "gid" or "memberuid" or "groupuid" => 's',
                "action" or "protecttype" => 't',
                _ => r.GetDataTypeName(i).ToLowerInvariant() switch
                {
                    "nvarchar" => 'n', "char" or "varchar" => 'v', "int" => 'i', "smallint" => 's', "tinyint" => 't', "bit" => 'b', "varbinary" => 'x', _ => '?',
                },
            };
        }
        while (r.Read())
        {
            var v = new object[n];
            r.GetValues(v);
            res.Rows.Add(v);
        }
        for (int i = 0; i < n; i++)
            if (res.Types[i] == '?')
                res.Types[i] = res.Rows.Select(x => x[i]).FirstOrDefault(x => x is not DBNull) switch
                {
                    long l => l is > int.MaxValue or < int.MinValue ? 'l' : 'i', double => 'f', byte[] => 'x', _ => 'n',
                };
        return res;
    }

    static long Pid(string table, string n, string what) => One($"SELECT principal_id FROM {table} WHERE name = @0", n) as long?
        ?? throw new SqlErr(15151, $"Cannot find the {what} '{n}', because it does not exist or you do not have permission.");

    /// <summary>
    /// SQL Server builds a new database as a copy of model, including anything added to model. This
    /// stub creates empty tables and copies only master's built-in principals and schemas.
    /// </summary>
    static Res NewDb(string n)
    {
        Run(Dbt.Replace("~", Esc(n)));
        Run("INSERT INTO sysdatabases SELECT @0, count(*) + 1, @1 FROM sysdatabases", n, Ver[0] == 8 ? 80 : Ver[0] * 10);
        // A new database gets master's built-in users, roles and schemas.
        if (!n.Equals("master", StringComparison.OrdinalIgnoreCase))
            Run(("INSERT INTO `~database_principals` SELECT * FROM `master.database_principals` WHERE principal_id < 5 OR principal_id >= 16384;"
                + "INSERT INTO `~schemas` SELECT * FROM `master.schemas` WHERE schema_id < 5").Replace("~", Esc(n)));
        return new Res();
    }

    static Res NewLogin(string n, object pw, string dd, bool win, byte[] sid)
    {
        if (One("SELECT 1 FROM server_principals WHERE name = @0", n) != null)
            throw new SqlErr(15025, $"The server principal '{n}' already exists.");
        dd = DbName(dd ?? "master") ?? throw new SqlErr(15010, $"The database '{dd}' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
        var id = One("SELECT max(coalesce(max(principal_id), 0) + 1, 256) FROM server_principals");
        // FROM WINDOWS accepts any name and derives the SID from the upper-cased name. SQL Server
        // instead looks the account up in Windows and fails when it does not exist.
        sid ??= win ? [1, 5, 0, 0, 0, 0, 0, 5, 21, 0, 0, 0, .. SHA256.HashData(Encoding.Unicode.GetBytes(n.ToUpperInvariant()))[..16]] : Guid.NewGuid().ToByteArray();
        Run("INSERT INTO server_principals VALUES (@0, @1, @2, @3, @4, 0, @5)", n, id, sid, win ? "U" : "S", win ? "WINDOWS_LOGIN" : "SQL_LOGIN", dd);
        if (!win)
            Run("INSERT INTO passwords VALUES (@0, @1)", id, pw as byte[] ?? Hash(pw as string ?? "", RandomNumberGenerator.GetBytes(4)));
        Perm("server_permissions", 100, 0, id, "CONNECT SQL", "G");
        return new Res();
    }

    static Res NewUser(string n, string l, string sch)
    {
        string t = Q("`~database_principals`");
        if (One($"SELECT 1 FROM {t} WHERE name = @0", n) != null)
            throw new SqlErr(15023, $"User, group, or role '{n}' already exists in the current database.");
        var sid = One("SELECT sid FROM server_principals WHERE name = @0 AND type <> 'R'", l)
            ?? throw new SqlErr(15007, $"'{l}' is not a valid login or you do not have permission.");
        if (One($"SELECT 1 FROM {t} WHERE sid = @0", sid) != null)
            throw new SqlErr(15063, "The login already has an account under a different user name.");
        var ty = (string)One("SELECT type FROM server_principals WHERE name = @0", l);
        var id = One($"SELECT max(coalesce(max(principal_id), 0) + 1, 5) FROM {t} WHERE principal_id < 16384");
        Run($"INSERT INTO {t} VALUES (@0, @1, @2, @3, @4, @5, NULL)", n, id, ty, ty == "S" ? "SQL_USER" : ty == "U" ? "WINDOWS_USER" : "WINDOWS_GROUP", sch ?? "dbo", sid);
        Perm(Q("`~database_permissions`"), 0, 0, id, "CONNECT", "G");
        return new Res();
    }

    static Res AddMember(bool srv, string role, string who)
    {
        string pt = srv ? "server_principals" : Q("`~database_principals`"), mt = srv ? "server_role_members" : Q("`~database_role_members`");
        var r = One($"SELECT principal_id FROM {pt} WHERE name = @0 AND type = 'R'", role) ?? throw (srv
            ? new SqlErr(15402, $"'{role}' is not a fixed server role.")
            : new SqlErr(15151, $"Cannot alter the role '{role}', because it does not exist or you do not have permission."));
        var u = One($"SELECT principal_id FROM {pt} WHERE name = @0", who) ?? throw (srv
            ? new SqlErr(15007, $"'{who}' is not a valid login or you do not have permission.")
            : new SqlErr(15151, $"Cannot add the principal '{who}', because it does not exist or you do not have permission."));
        Run($"DELETE FROM {mt} WHERE role_principal_id = @0 AND member_principal_id = @1; INSERT INTO {mt} VALUES (@0, @1)", r, u);
        return new Res();
    }

    // GRANT / DENY: object scope with ON, else server scope for server permissions, else database scope.
    static Res Grant(string[] perms, string sch, string obj, string who, string state)
    {
        object oid = 0;
        if (obj != null)
            oid = One(Q("SELECT o.object_id FROM `~objects` o JOIN `~schemas` s ON s.schema_id = o.schema_id WHERE o.name = @0 AND s.name = @1"), obj, sch)
                ?? throw new SqlErr(15151, $"Cannot find the object '{obj}', because it does not exist or you do not have permission.");
        foreach (var pm in perms)
        {
            if (obj == null && One("SELECT server FROM perm_types WHERE permission_name = @0", pm) is 1L)
                Perm("server_permissions", 100, 0, Pid("server_principals", who, "login"), pm, state);
            else
                Perm(Q("`~database_permissions`"), obj == null ? 0 : 1, oid, Pid(Q("`~database_principals`"), who, "user"), pm, state);
        }
        return new Res();
    }

    static void Perm(string tb, int cls, object major, object who, string perm, string st)
    {
        Run($"DELETE FROM {tb} WHERE class = @0 AND major_id = @1 AND grantee_principal_id = @2 AND permission_name = @3", cls, major, who, perm);
        Run($"INSERT INTO {tb} VALUES (@0, @1, @2, 0, @3, 1, coalesce((SELECT type FROM perm_types WHERE permission_name = @4), @5), @4, @6, @7)",
            cls, cls == 100 ? "SERVER" : cls == 0 ? "DATABASE" : "OBJECT_OR_COLUMN", major, who, perm, new string(perm.Where(char.IsLetter).Take(4).ToArray()),
            st, st == "G" ? "GRANT" : st == "W" ? "GRANT_WITH_GRANT_OPTION" : "DENY");
    }

    static Res SpaceUsed(string n)
    {
        var part = (n ?? "").Split('.').Select(x => x.Trim('[', ']')).ToArray();
        var r = Query(Q("""
            SELECT o.name, CAST(u.rows AS varchar) "rows", (u.data + u.index_size + u.unused) || ' KB' reserved, u.data || ' KB' data,
            u.index_size || ' KB' index_size, u.unused || ' KB' unused FROM `~objects` o JOIN `~schemas` s ON s.schema_id = o.schema_id
            JOIN `~spaceused` u ON u.object_id = o.object_id WHERE s.name = @0 AND o.name = @1
            """), new() { ["@0"] = part.Length > 1 ? part[^2] : "dbo", ["@1"] = part[^1] });
        return r.Rows.Count > 0 ? r : throw new SqlErr(15009, $"The object '{n}' does not exist in database '{cur.Db}' or is invalid for this operation.");
    }
}
