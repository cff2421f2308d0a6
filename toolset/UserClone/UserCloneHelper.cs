/*
 * Reads a login's definition from the server catalogs and writes T-SQL that recreates it under a
 * new name. GetCloneScript opens one connection and hands it to BuildScript. BuildScript picks the
 * catalog queries from the source's version (Is2000) and the statement form from
 * CloneOptions.Version, then calls BuildDatabase once per listed database. All queries run one
 * after another on that shared connection through Query. The BackgroundWorker receives percentages
 * at fixed stages: 0, 10, 20, then up to 100 across the databases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.SqlAdminToolset.UserClone
{
    /// <summary>
    /// Builds a T-SQL script that creates a copy of a login under a new name, with its server
    /// roles and permissions and, per database, its user, roles and permissions.
    /// </summary>
    public static class UserCloneHelper
    {
        /// <summary>
        /// The 2005 queries are read by column position, so reordering a select list breaks the
        /// indexes used in BuildScript: login type is column 1, default database column 3, password
        /// hash column 4.
        /// </summary>
        private const string Login2005Query = "select p.[name], p.[type], p.[sid], p.[default_database_name], l.[password_hash], p.[is_disabled] from sys.server_principals p left join sys.sql_logins l on l.[principal_id] = p.[principal_id] where p.[name] = @name and p.[type] in ('S', 'U', 'G')";
        private const string ServerRoles2005Query = "select r.[name] from sys.server_role_members m join sys.server_principals r on r.[principal_id] = m.[role_principal_id] join sys.server_principals p on p.[principal_id] = m.[member_principal_id] where p.[name] = @name";
        private const string ServerPermissions2005Query = "select sp.[permission_name], sp.[state] from sys.server_permissions sp join sys.server_principals p on p.[principal_id] = sp.[grantee_principal_id] where p.[name] = @name and sp.[class] = 100";
        /// <summary>
        /// The {0} in these queries is filled by string.Format with the bracket-quoted database
        /// name from Quote, so names are never spliced in raw; the principal name and user id are
        /// always passed as parameters.
        /// </summary>
        private const string User2005Query = "select u.[principal_id] from {0}.sys.database_principals u join sys.server_principals p on p.[sid] = u.[sid] where p.[name] = @name";
        private const string Roles2005Query = "select r.[name] from {0}.sys.database_role_members m join {0}.sys.database_principals r on r.[principal_id] = m.[role_principal_id] where m.[member_principal_id] = @uid";
        private const string Permissions2005Query = "select [permission_name], [state] from {0}.sys.database_permissions where [grantee_principal_id] = @uid and [class] = 0";
        private const string Objects2005Query = "select s.[name], o.[name], dp.[permission_name], dp.[state] from {0}.sys.database_permissions dp join {0}.sys.objects o on o.[object_id] = dp.[major_id] join {0}.sys.schemas s on s.[schema_id] = o.[schema_id] where dp.[grantee_principal_id] = @uid and dp.[class] = 1";
        private const string Schemas2005Query = "select [name] from {0}.sys.schemas where [principal_id] = @uid";

        /// <summary>
        /// Column positions are relied on: password at 2, dbname at 3, isntname at 4, isntgroup at
        /// 5, and the eight role flags at 6 to 13 in the same order as ServerRoles2000.
        /// </summary>
        private const string Login2000Query = "select [name], [sid], [password], [dbname], [isntname], [isntgroup], [sysadmin], [securityadmin], [serveradmin], [setupadmin], [processadmin], [diskadmin], [dbcreator], [bulkadmin] from master.dbo.syslogins where [name] = @name";
        private const string User2000Query = "select u.[uid] from {0}.dbo.sysusers u join master.dbo.syslogins l on l.[sid] = u.[sid] where l.[name] = @name";
        private const string Roles2000Query = "select r.[name] from {0}.dbo.sysmembers m join {0}.dbo.sysusers r on r.[uid] = m.[groupuid] where m.[memberuid] = @uid";
        private const string Objects2000Query = "select u.[name], o.[name], p.[action], p.[protecttype] from {0}.dbo.sysprotects p join {0}.dbo.sysobjects o on o.[id] = p.[id] join {0}.dbo.sysusers u on u.[uid] = o.[uid] where p.[uid] = @uid";

        /// <summary>
        /// ServerRoles2000[i] is read from login column 6 + i, so this order must match the select
        /// list of Login2000Query.
        /// </summary>
        private static readonly string[] ServerRoles2000 = { "sysadmin", "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin" };
        /// <summary>
        /// Parallel to ActionNames2000 by index: the position of an action number found here picks
        /// the permission name at the same position.
        /// </summary>
        private static readonly int[] Actions2000 = { 26, 193, 195, 196, 197, 224 };
        private static readonly string[] ActionNames2000 = { "REFERENCES", "SELECT", "INSERT", "DELETE", "UPDATE", "EXECUTE" };

        /// <summary>
        /// The script form for a target server: Sql2000 for version 8 and earlier, Sql2005 for
        /// later ones or when the version cannot be read. A closed connection is opened first.
        /// </summary>
        public static ScriptVersion GetScriptVersion(SqlConnection conn)
        {
            // Any failure, including a failed Open, falls through to Sql2005.
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                return Is2000(conn) ? ScriptVersion.Sql2000 : ScriptVersion.Sql2005;
            }
            catch (Exception)
            {
                // Reached when the connection cannot be opened or read.
                return ScriptVersion.Sql2005;
            }
        }

        /// <summary>
        /// Reads the principal from the server and returns one batch, without GO, that creates
        /// options.UserName as its copy in the form options.Version. A server that cannot be read
        /// or a principal that is not there gives a script whose comment line says so.
        /// </summary>
        public static CloneResults GetCloneScript(ServerInformation server, string principal, CloneOptions options, BackgroundWorker worker)
        {
            // A null options runs with the defaults, including the Sql2005 form and no databases.
            options = options ?? new CloneOptions();
            StringBuilder script = new StringBuilder();
            // The header uses the invariant culture so the timestamp reads the same everywhere,
            // such as 2024-01-31 14:05.
            script.AppendLine(Comment(string.Format(CultureInfo.InvariantCulture, "Copy of login {0} on {1} as {2}, {3:yyyy-MM-dd HH:mm}",
                principal, server == null ? null : server.ServerName, options.UserName, DateTime.Now)));
            Report(worker, 0);
            try
            {
                // A null server throws here and ends in the catch below, so the caller still gets
                // the header plus an error comment.
                using (SqlConnection conn = server.OpenConnection())
                {
                    // The connection is disposed only after every query in BuildScript has
                    // finished.
                    script.Append(BuildScript(conn, principal, options, worker));
                }
            }
            catch (Exception exc)
            {
                // CR and LF in the message are replaced by Comment, so a multi-line error stays
                // one commented line and the batch still parses.
                script.AppendLine(Comment("The script could not be created: " + exc.Message));
            }
            // Sent even after a failure or an early return, so the progress display always
            // finishes.
            Report(worker, 100);
            return new CloneResults { Script = script.ToString() };
        }

        private static string BuildScript(SqlConnection conn, string principal, CloneOptions options, BackgroundWorker worker)
        {
            StringBuilder sb = new StringBuilder();
            // The source version decides which catalog is read, while form2005 decides which
            // statements are written. The two are independent, so 2000 catalogs can feed 2005 DDL.
            bool source2000 = Is2000(conn);
            bool form2005 = options.Version != ScriptVersion.Sql2000;
            string name = Quote(options.UserName);
            string text = Literal(options.UserName);

            // Only the first returned row is used.
            List<object[]> logins = Query(conn, source2000 ? Login2000Query : Login2005Query, "@name", principal);
            if (logins.Count == 0)
            {
                // No statements are produced, so no login is created.
                return Comment("Login " + principal + " was not found on the source server.") + Environment.NewLine;
            }
            object[] login = logins[0];
            // On 2000 the group flag is tested before the Windows user flag. On 2005 the type
            // column is trimmed. Anything other than S is scripted as a Windows login.
            string type = source2000 ? (Flag(login[5]) ? "G" : Flag(login[4]) ? "U" : "S") : (Str(login[1]) ?? "S").Trim();
            // A 2000 password arrives as a string and is turned into UTF-16 bytes by Bytes. A 2005
            // hash arrives as bytes.
            byte[] hash = Bytes(login[source2000 ? 2 : 4]);
            // The chosen database falls back from the option to the source's default, then to
            // master.
            string database = string.IsNullOrEmpty(options.DefaultDatabase) ? Str(login[3]) : options.DefaultDatabase;
            database = string.IsNullOrEmpty(database) ? "master" : database;

            if (type != "S")
            {
                // The 2000 form uses sp_grantlogin, which takes no default database.
                Line(sb, form2005 ? "CREATE LOGIN " + name + " FROM WINDOWS WITH DEFAULT_DATABASE = " + Quote(database) : "EXEC sp_grantlogin @loginame = " + text);
            }
            else
            {
                // A null Password copies the source hash; any other value, even an empty one,
                // becomes the new plain-text password.
                bool hashed = options.Password == null;
                if (hashed && (hash == null || hash.Length == 0))
                {
                    // The statement is still written, with a bare 0x as its password.
                    sb.AppendLine(Comment("The source password hash could not be read."));
                }
                string password = hashed ? Hex(hash) : Literal(options.Password);
                Line(sb, form2005
                    ? "CREATE LOGIN " + name + " WITH PASSWORD = " + password + (hashed ? " HASHED" : "") + ", DEFAULT_DATABASE = " + Quote(database)
                    : "EXEC sp_addlogin @loginame = " + text + ", @passwd = " + password + ", @defdb = " + Literal(database) + (hashed ? ", @encryptopt = N'skip_encryption'" : ""));
            }
            // The 2000 form has no enable or disable statement, so EnableLogin only matters for
            // the 2005 form.
            if (form2005)
            {
                Line(sb, "ALTER LOGIN " + name + (options.EnableLogin ? " ENABLE" : " DISABLE"));
            }
            Report(worker, 10);

            // On a 2000 source, roles come from the flag columns. For example, a 1 at column 6
            // yields sysadmin. On 2005 they come from sys.server_role_members.
            IEnumerable<string> roles = source2000
                ? ServerRoles2000.Where((role, i) => Flag(login[6 + i]))
                : Query(conn, ServerRoles2005Query, "@name", principal).Select(row => Str(row[0]));
            // Null names and public are skipped.
            foreach (string role in roles.Where(role => role != null && role != "public"))
            {
                Line(sb, "EXEC sp_addsrvrolemember @loginame = " + text + ", @rolename = " + Literal(role));
            }
            // Server permissions are scripted only when the catalog was read from
            // sys.server_permissions and the 2005 form is requested.
            if (form2005 && !source2000)
            {
                foreach (object[] row in Query(conn, ServerPermissions2005Query, "@name", principal))
                {
                    Grant(sb, Str(row[0]), Str(row[1]), "", name);
                }
            }
            Report(worker, 20);

            bool used = false;
            if (options.ApplyDatabasePermissions)
            {
                for (int i = 0; i < options.Databases.Count; i++)
                {
                    string db = options.Databases[i];
                    try
                    {
                        // An empty part means the login has no user in that database. Such a
                        // database adds nothing and does not set used.
                        string part = BuildDatabase(conn, db, principal, options, source2000);
                        sb.Append(part);
                        used |= part.Length > 0;
                    }
                    catch (Exception exc)
                    {
                        // A failure in one database is written as a comment and the loop goes on
                        // to the next.
                        sb.AppendLine(Comment("Database " + db + " could not be read: " + exc.Message));
                    }
                    // Multiplication comes before the integer division. With 4 databases, after
                    // the first one: 20 + 80 * 1 / 4 = 40; after the last: 100.
                    Report(worker, 20 + 80 * (i + 1) / options.Databases.Count);
                }
            }
            // Each database part switches context with USE, so the batch ends back in master only
            // if at least one did.
            if (used)
            {
                Line(sb, "USE [master]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// The statements for one database, or an empty string when the login has no user there.
        /// </summary>
        private static string BuildDatabase(SqlConnection conn, string db, string principal, CloneOptions options, bool source2000)
        {
            StringBuilder sb = new StringBuilder();
            // Database-level permissions and schema ownership need both the 2005 catalogs and the
            // 2005 form.
            bool full = options.Version != ScriptVersion.Sql2000 && !source2000;
            string name = Quote(options.UserName);
            string text = Literal(options.UserName);
            string quoted = Quote(db);

            // The user is matched to the login by sid, so it is found even when its name in the
            // database differs from the login name.
            List<object[]> users = Query(conn, string.Format(source2000 ? User2000Query : User2005Query, quoted), "@name", principal);
            if (users.Count == 0)
            {
                return string.Empty;
            }
            int uid = Convert.ToInt32(users[0][0]);
            Line(sb, "USE " + quoted);
            // CREATE USER follows the requested form alone, so a 2000 source can still produce it.
            Line(sb, options.Version != ScriptVersion.Sql2000 ? "CREATE USER " + name + " FOR LOGIN " + name : "EXEC sp_grantdbaccess @loginame = " + text + ", @name_in_db = " + text);
            // Role membership is read by the user id found above. Null names and public are
            // skipped here too.
            foreach (string role in Query(conn, string.Format(source2000 ? Roles2000Query : Roles2005Query, quoted), "@uid", uid).Select(row => Str(row[0])).Where(role => role != null && role != "public"))
            {
                Line(sb, "EXEC sp_addrolemember @rolename = " + Literal(role) + ", @membername = " + text);
            }
            if (full)
            {
                // Class 0 rows are database-wide permissions, so no ON clause is added.
                foreach (object[] row in Query(conn, string.Format(Permissions2005Query, quoted), "@uid", uid))
                {
                    Grant(sb, Str(row[0]), Str(row[1]), "", name);
                }
            }
            if (options.ApplyObjectLevelPermissions)
            {
                foreach (object[] row in Query(conn, string.Format(source2000 ? Objects2000Query : Objects2005Query, quoted), "@uid", uid))
                {
                    string permission = Str(row[2]);
                    string state = Str(row[3]);
                    if (source2000)
                    {
                        // The action number is mapped through the parallel arrays. An action not
                        // in Actions2000 gives a null permission, which Grant skips.
                        int action = Array.IndexOf(Actions2000, Convert.ToInt32(row[2]));
                        // The protect type minus 204 indexes "WGD". For example, 205 gives 1,
                        // which is G and becomes a plain GRANT; values outside 204 to 206 give a
                        // null state.
                        int protect = Convert.ToInt32(row[3]) - 204;
                        permission = action < 0 ? null : ActionNames2000[action];
                        state = protect < 0 || protect > 2 ? null : "WGD".Substring(protect, 1);
                    }
                    // Schema and object names are each bracket-quoted, as in ON [dbo].[Orders].
                    Grant(sb, permission, state, " ON " + Quote(Str(row[0])) + "." + Quote(Str(row[1])), name);
                }
            }
            if (full && options.IncludeSchemaOwnership)
            {
                foreach (object[] row in Query(conn, string.Format(Schemas2005Query, quoted), "@uid", uid))
                {
                    // Each schema owned by the source user is handed to the new user.
                    Line(sb, "ALTER AUTHORIZATION ON SCHEMA::" + Quote(Str(row[0])) + " TO " + name);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// GRANT for state G, with GRANT OPTION for W, DENY for D; nothing for other states or
        /// for permission names that are not plain words.
        /// </summary>
        private static void Grant(StringBuilder sb, string permission, string state, string on, string grantee)
        {
            // The state is trimmed before comparing, so padding cannot stop a match.
            state = (state ?? string.Empty).Trim();
            // The pattern admits names such as SELECT or VIEW DEFINITION but nothing with digits,
            // brackets or quotes.
            if (permission != null && Regex.IsMatch(permission, "^[A-Za-z][A-Za-z ]*$") && (state == "G" || state == "W" || state == "D"))
            {
                // For example, SELECT with state W on [dbo].[T] writes GRANT SELECT ON [dbo].[T]
                // TO [x] WITH GRANT OPTION;
                Line(sb, (state == "D" ? "DENY " : "GRANT ") + permission + on + " TO " + grantee + (state == "W" ? " WITH GRANT OPTION" : ""));
            }
        }

        /// <summary>
        /// Reads all rows before returning.
        /// </summary>
        private static List<object[]> Query(SqlConnection conn, string sql, string parameter, object value)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                // A null value is sent as DBNull.
                cmd.Parameters.AddWithValue(parameter, value ?? DBNull.Value);
                // The reader is closed before returning, which matters because a SqlConnection
                // without MARS allows only one open reader and every query here shares one
                // connection.
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// True for version 8 (SQL Server 2000) and earlier, such as "08.00.2039".
        /// </summary>
        private static bool Is2000(SqlConnection conn)
        {
            int major;
            // Only the text before the first dot is parsed. For "08.00.2039" that is 8, which is
            // below 9, so the result is true; an empty or unparseable version gives false.
            return int.TryParse((conn.ServerVersion ?? string.Empty).Split('.')[0], out major) && major < 9;
        }

        /// <summary>
        /// ReportProgress throws only when WorkerReportsProgress is false.
        /// </summary>
        private static void Report(BackgroundWorker worker, int percent)
        {
            // A null worker just means no progress is reported.
            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(percent);
            }
        }

        private static void Line(StringBuilder sb, string statement)
        {
            // Every statement ends with a semicolon and its own line.
            sb.Append(statement).AppendLine(";");
        }

        private static string Comment(string text)
        {
            // Line breaks become spaces so the text cannot leave the comment.
            return "-- " + (text ?? string.Empty).Replace('\r', ' ').Replace('\n', ' ');
        }

        private static string Quote(string name)
        {
            // Closing brackets are doubled: a]b becomes [a]]b].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        private static string Literal(string text)
        {
            // Single quotes are doubled: O'Neil becomes N'O''Neil'.
            return "N'" + (text ?? string.Empty).Replace("'", "''") + "'";
        }

        private static string Hex(byte[] bytes)
        {
            // Dashes are removed from BitConverter's output, so bytes 01 and AB give 0x01AB; null
            // gives 0x.
            return "0x" + BitConverter.ToString(bytes ?? new byte[0]).Replace("-", string.Empty);
        }

        private static string Str(object value)
        {
            // DBNull and null both give null, which callers use to skip rows.
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool Flag(object value)
        {
            // Null and DBNull count as false; any nonzero number counts as true.
            return value != null && !(value is DBNull) && Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>
        /// A string, as from the 2000 catalog's nvarchar password column, gives its UTF-16 bytes.
        /// </summary>
        private static byte[] Bytes(object value)
        {
            string text = value as string;
            // Byte arrays pass through unchanged. Any other type gives null.
            return text != null ? Encoding.Unicode.GetBytes(text) : value as byte[];
        }
    }
}
