/*
 * Opens SQL Server connections and reads catalog metadata from them: databases, tables and their
 * reserved size, logins, server roles, and database roles and users. Every reader first calls
 * ConnectionReady, which reopens a closed or broken connection, then runs one query and collects
 * column 0 of each row into a list. Public dispatchers call IsSQL2000 on each call to choose
 * between a legacy query on the 8.x system tables and one on the newer catalog views. Because
 * IsSQL2000 answers false when it cannot tell, the newer queries are the default. Errors are
 * logged and swallowed, so callers must tell failure apart by the null, empty list or -1 they get
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SQLpermissions
{
    public class SQLhelper
    {
        /// <summary>
        /// Shared by all the static methods. Each method wraps its body in an InfoCall scope that
        /// is disposed on every exit, early returns included.
        /// </summary>
        private static BBS.TracerX.Logger log = BBS.TracerX.Logger.GetLogger("SQLhelper");

        /// <summary>
        /// Reads master.dbo.sysdatabases, so the system databases appear in the result along with
        /// user databases.
        /// </summary>
        private static string GetDatabasesQuery = "select name from master.dbo.sysdatabases";

        /// <summary>
        /// {0} gets a bracket-quoted database name. The leading use switches the database for the
        /// rest of the batch, so the unqualified sysobjects and sysusers refer to that database.
        /// The owner name comes from sysusers, and xtype 'U' keeps user tables only.
        /// </summary>
        private static string GetTablesQuery2000 = "use {0} SELECT  u.name, o.name FROM sysobjects o INNER JOIN sysusers u ON o.uid = u.uid where xtype = 'U'";
        /// <summary>
        /// Same shape as the 2000 query, with the schema name in column 0 and the table name in
        /// column 1.
        /// </summary>
        private static string GetTablesQuery2005 = "use {0} SELECT SCHEMA_NAME(schema_id), name FROM sys.objects where type = 'U'";

        private static string GetTableSizeQuery = "use {0} exec sp_spaceused @objname";

        /// <summary>
        /// Takes the first character of the product version, so "8.00.2039" gives "8". "9.00..."
        /// gives "9", and "10.50..." or "11.0..." gives "1".
        /// </summary>
        private static string IsSQL2000Query = "SELECT Left(cast(SERVERPROPERTY('productversion') as varchar), 1) as 'version'";
        /// <summary>
        /// Takes the first character of the compatibility level, so level 80 gives "8", 90 gives
        /// "9", and 100 or 110 give "1".
        /// </summary>
        private static string IsSQL2000DBQuery = "SELECT Left(cast(cmptlevel as varchar), 1) as 'version' from master.dbo.sysdatabases where name = @name";

        private static string GetLogins2000Query = "select [name] from master.dbo.syslogins";
        /// <summary>
        /// Type S is a SQL login, U a Windows login and G a Windows group.
        /// </summary>
        private static string GetLogins2005Query = "select [name] from sys.server_principals where [type] in ('S', 'U', 'G')";

        /// <summary>
        /// Type R in sys.server_principals is a server role.
        /// </summary>
        private static string GetServerRoles2005Query = "select [name] from sys.server_principals where [type] = 'R'";

        /// <summary>
        /// {0} becomes a bracket-quoted database name used as the first part of a three-part name,
        /// so no use statement is needed.
        /// </summary>
        private static string GetDatabaseRoles2000Query = "select [name] from  {0}.dbo.sysusers where [issqlrole] > 0";
        /// <summary>
        /// Uses select *, and readers take column 0, which in sys.database_principals is the name
        /// column.
        /// </summary>
        private static string GetDatabaseRoles2005Query = "select * from {0}.sys.database_principals where [type] = 'R'";

        private static string GetDatabaseUsers2000Query = "select [name] from {0}.dbo.sysusers where [issqlrole] = 0";
        /// <summary>
        /// Only type S, SQL users, is returned here, whereas the 2000 query returns every non-role
        /// entry in sysusers. The two branches can therefore list different sets for the same
        /// database.
        /// </summary>
        private static string GetDatabaseUsers2005Query = "select * from {0}.sys.database_principals where [type] = 'S'";

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket, so "my]db" becomes
        /// "[my]]db]". A null name becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Returns null when the query yields no rows. It returns an empty list when the connection
        /// cannot be made ready, and on an exception it returns whatever rows were read before the
        /// error.
        /// </summary>
        public static List<string> GetDatabases(SqlConnection conn)
        {
            using (log.InfoCall(string.Format("GetDatabases - {0}", conn.DataSource)))
            {
                List<string> db_list = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(GetDatabasesQuery, conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                db_list.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }
                return db_list;
            }
        }

        /// <summary>
        /// Returns "schema.table" strings. A connection that is not ready, a query with no rows, or
        /// an error all give an empty list, never null.
        /// </summary>
        public static List<string> GetTables(SqlConnection conn, string database)
        {
            using (log.InfoCall(string.Format("GetTables - {0}", database)))
            {
                List<string> tables_list = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        // The table query is picked from the server version, because the catalog
                        // views a query needs depend on the server, not on the database's
                        // compatibility level.
                        string query_str = IsSQL2000(conn) ? GetTablesQuery2000 : GetTablesQuery2005;

                        // The server check above needs its own round trip, and this command runs
                        // only after that check's reader has been disposed.
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(query_str, QuoteIdentifier(database)), conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                // Unlike the other readers, this returns the empty list instead of
                                // null when there are no rows.
                                return tables_list;
                            }
                            while (reader.Read())
                            {
                                // Joins owner or schema and table with a dot, e.g. "dbo" and
                                // "Orders" give "dbo.Orders". Neither part is bracket-quoted.
                                string table = string.Format("{0}.{1}", reader.GetSqlString(0).ToString(), reader.GetSqlString(1).ToString());
                                tables_list.Add(table);
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }
                return tables_list;
            }
        }

        /// <summary>
        /// Returns the reserved space that sp_spaceused reports for one table, as a number without
        /// its unit. It returns -1 if the connection is not ready, there are no rows, the text does
        /// not parse, or the call throws.
        /// </summary>
        public static long GetTableSize(SqlConnection conn, string database, string table)
        {
            using (log.InfoCall(string.Format("GetTableSize: {0}.{1}", database, table)))
            {
                // -1 marks "unknown" for every failure path.
                long size = -1;
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(GetTableSizeQuery, QuoteIdentifier(database)), conn))
                        {
                            // A qualified name such as "dbo.Orders", as built by GetTables, can be
                            // passed unchanged. A null table is sent as DBNull.
                            sql_cmd.Parameters.AddWithValue("@objname", (object)table ?? DBNull.Value);
                            using (SqlDataReader reader = sql_cmd.ExecuteReader())
                            {
                                if (!reader.HasRows)
                                {
                                    return -1;
                                }
                                while (reader.Read())
                                {
                                    // Column 2 of the per-object result is reserved, a text such
                                    // as "72 KB". Splitting on the space and parsing "72" gives
                                    // 72. If there are several rows, the last one read decides.
                                    string str = reader.GetSqlValue(2).ToString();
                                    string[] words = str.Split(' ');
                                    // A failed parse sets size back to -1, because TryParse writes
                                    // 0 on failure.
                                    if (!long.TryParse(words[0], out size))
                                        size = -1;
                                }
                                reader.Close();
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }
                return size;
            }
        }

        /// <summary>
        /// Builds a connection string from the server settings and tries to open the connection.
        /// The caller owns the returned connection and must dispose it.
        /// </summary>
        public static SqlConnection GetConnection(ServerInfo config)
        {
            using (log.InfoCall("GetConnection"))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

                builder.DataSource = config.ServerName;
                builder.ApplicationName = "SQL permissions extractor";
                builder.WorkstationID = System.Environment.MachineName;
                // Windows authentication sets IntegratedSecurity. Otherwise the configured user
                // name and password are used.
                builder.IntegratedSecurity = config.AuthenticationType == AuthenticationTypeEnum.WindowsAuthentication;

                if (!builder.IntegratedSecurity)
                {
                    builder.UserID = config.UserName;
                    builder.Password = config.Password;
                }
                // MARS is on, so the connection tolerates more than one active reader at a time.
                builder.MultipleActiveResultSets = true;

                SqlConnection ret = new SqlConnection(builder.ConnectionString);
                try
                {
                    // An open failure is only logged, so the caller gets back a closed connection.
                    // The next ConnectionReady call will try to open it again and report the error
                    // then.
                    ret.Open();
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
                return ret;
            }
        }

        /// <summary>
        /// Drops the exception and keeps only the yes or no answer.
        /// </summary>
        public static bool ConnectionReady(SqlConnection conn)
        {
            Exception error;
            return ConnectionReady(conn, out error);
        }

        /// <summary>
        /// Returns true if the connection is usable, after reopening it if it was Broken or Closed.
        /// Other states, such as Open or Executing, pass through untouched. On failure it logs,
        /// hands the exception back through error and returns false. A null connection throws
        /// inside the try, so it also returns false.
        /// </summary>
        public static bool ConnectionReady(SqlConnection conn, out Exception error)
        {
            using (log.InfoCall("ConnectionReady"))
            {
                try
                {
                    // SqlConnection.Open only works from the Closed state, so a broken connection
                    // must be closed first.
                    if (conn.State == System.Data.ConnectionState.Broken)
                    {
                        conn.Close();
                    }
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    error = null;
                    return true;
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                    error = exc;
                    return false;
                }
            }
        }

        /// <summary>
        /// True only when the server's product version starts with 8. It returns false if the
        /// connection is not ready, there are no rows or the query throws, which sends the
        /// dispatchers to the 2005 queries.
        /// </summary>
        public static bool IsSQL2000(SqlConnection conn)
        {
            using (log.InfoCall(string.Format("IsSQL2000 - {0}", conn.DataSource)))
            {
                bool ret = false;
                if (!ConnectionReady(conn))
                {
                    return false;
                }
                try
                {
                    using (SqlCommand sql_cmd = new SqlCommand(IsSQL2000Query, conn))
                    using (SqlDataReader reader = sql_cmd.ExecuteReader())
                    {
                        if (!reader.HasRows)
                        {
                            return false;
                        }
                        while (reader.Read())
                        {
                            // Compares the first character to "8". For example "8.00.2039" gives
                            // "8", which is true, while "10.50.1600" gives "1", which is false.
                            ret = string.Compare(reader.GetSqlValue(0).ToString(), "8", true) == 0;
                        }
                        reader.Close();
                    }
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
                return ret;
            }
        }

        /// <summary>
        /// Checks one database's compatibility level rather than the server version. A level of 80
        /// makes it true even on a newer server.
        /// </summary>
        public static bool IsSQL2000(SqlConnection conn, string database)
        {
            using (log.InfoCall(string.Format("IsSQL2000 - {0} DB: {1}", conn.DataSource, database)))
            {
                bool ret = false;
                if (!ConnectionReady(conn))
                {
                    return false;
                }
                try
                {
                    using (SqlCommand sql_cmd = new SqlCommand(IsSQL2000DBQuery, conn))
                    {
                        // The database name is bound as a parameter. A null or unknown name
                        // matches no row and so yields false.
                        sql_cmd.Parameters.AddWithValue("@name", (object)database ?? DBNull.Value);
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return false;
                            }
                            while (reader.Read())
                            {
                                ret = string.Compare(reader.GetSqlValue(0).ToString(), "8", true) == 0;
                            }
                            reader.Close();
                        }
                    }
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
                return ret;
            }
        }

        /// <summary>
        /// Reads the version the connection already holds instead of querying the server, and is
        /// true only when the major number is exactly 11.
        /// </summary>
        public static bool IsSQL2012(SqlConnection conn)
        {
            if (!ConnectionReady(conn))
            {
                return false;
            }

            //  while it could be useful to know version with the minor number (".2100.") now it is enough to know
            //  just major:
            //  
            //  SQL Server 2012	11.0
            //  SQL Server 2008 R2	10.50
            //  SQL Server 2008	10.0
            //  SQL Server 2005	9.0
            //  SQL Server 2000	8.0

            try
            {
                // For example "11.00.2100" splits into "11", "00" and "2100", and "11" gives true.
                // "10.50.1600" or "12.00.2000" give false.
                string[] words = conn.ServerVersion.Split('.');
                return string.Compare(words[0], "11", true) == 0;
            }
            catch (Exception exc)
            {
                log.Error(exc);
                return false;
            }
        }

        /// <summary>
        /// Picks the login query from the server version. The 2000 branch reads syslogins and the
        /// other reads sys.server_principals.
        /// </summary>
        public static List<string> GetLogins(SqlConnection conn)
        {
            if (IsSQL2000(conn))
            {
                return GetLogins2000(conn);
            }

            return GetLogins2005(conn);
        }

        /// <summary>
        /// Returns null when there are no rows, and an empty list when the connection is not ready.
        /// </summary>
        private static List<string> GetLogins2000(SqlConnection conn)
        {
            using (log.InfoCall("GetLogins2000"))
            {
                List<string> logins = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(GetLogins2000Query, conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                // Null here differs from the empty list that a failed connection
                                // gives.
                                return null;
                            }
                            while (reader.Read())
                            {
                                logins.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return logins;
            }
        }

        /// <summary>
        /// Returns null when there are no rows. Otherwise it returns one list entry for each SQL
        /// login, Windows login or Windows group.
        /// </summary>
        private static List<string> GetLogins2005(SqlConnection conn)
        {
            using (log.InfoCall("GetLogins2005"))
            {
                List<string> logins = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(GetLogins2005Query, conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                logins.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return logins;
            }
        }

        /// <summary>
        /// A server whose version starts with 8 gets an empty list without running any query.
        /// </summary>
        public static List<string> GetServerRoles(SqlConnection conn)
        {
            if (IsSQL2000(conn))
            {
                return new List<string>();
            }

            return GetServerRoles2005(conn);
        }

        /// <summary>
        /// Returns null when there are no rows, an empty list when the connection is not ready, and
        /// the rows read so far on an error.
        /// </summary>
        private static List<string> GetServerRoles2005(SqlConnection conn)
        {
            using (log.InfoCall("GetServerRoles2005"))
            {
                List<string> roles = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(GetServerRoles2005Query, conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                roles.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return roles;
            }
        }

        /// <summary>
        /// The branch follows the server version, not the database's compatibility level, as
        /// GetTables does, so a level-80 database on a newer server is read through
        /// sys.database_principals.
        /// </summary>
        public static List<string> GetDatabaseRoles(SqlConnection conn, string database)
        {
            if (IsSQL2000(conn))
            {
                return GetDatabaseRoles2000(conn, database);
            }

            return GetDatabaseRoles2005(conn, database);
        }

        /// <summary>
        /// Reads sqlusers entries flagged with issqlrole through the three-part name, returning
        /// null on no rows and an empty list when the connection is not ready.
        /// </summary>
        private static List<string> GetDatabaseRoles2000(SqlConnection conn, string database)
        {
            using (log.InfoCall("GetDatabaseRoles2000"))
            {
                List<string> roles = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(GetDatabaseRoles2000Query, QuoteIdentifier(database)), conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                roles.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return roles;
            }
        }

        private static List<string> GetDatabaseRoles2005(SqlConnection conn, string database)
        {
            using (log.InfoCall("GetDatabaseRoles2005"))
            {
                List<string> roles = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        // The quoted database name is the first part of
                        // database.sys.database_principals, so the view is read in that database.
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(GetDatabaseRoles2005Query, QuoteIdentifier(database)), conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                // Column 0 is the principal's name, because of the select * in the
                                // query.
                                roles.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return roles;
            }
        }

        /// <summary>
        /// Chooses the branch from the server version, as GetDatabaseRoles does. The two branches
        /// filter users differently.
        /// </summary>
        public static List<string> GetDatabaseUsers(SqlConnection conn, string database)
        {
            if (IsSQL2000(conn))
            {
                return GetDatabaseUsers2000(conn, database);
            }

            return GetDatabaseUsers2005(conn, database);
        }

        /// <summary>
        /// Returns every sysusers entry that is not a role, null on no rows, and an empty list when
        /// the connection is not ready.
        /// </summary>
        private static List<string> GetDatabaseUsers2000(SqlConnection conn, string database)
        {
            using (log.InfoCall("GetDatabaseUsers2000"))
            {
                List<string> users = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(GetDatabaseUsers2000Query, QuoteIdentifier(database)), conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                users.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return users;
            }
        }

        /// <summary>
        /// Returns only SQL users, type S, from the database's sys.database_principals, null on no
        /// rows, and an empty list when the connection is not ready.
        /// </summary>
        private static List<string> GetDatabaseUsers2005(SqlConnection conn, string database)
        {
            using (log.InfoCall("GetDatabaseUsers2005"))
            {
                List<string> users = new List<string>();
                if (ConnectionReady(conn))
                {
                    try
                    {
                        using (SqlCommand sql_cmd = new SqlCommand(string.Format(GetDatabaseUsers2005Query, QuoteIdentifier(database)), conn))
                        using (SqlDataReader reader = sql_cmd.ExecuteReader())
                        {
                            if (!reader.HasRows)
                            {
                                return null;
                            }
                            while (reader.Read())
                            {
                                // Column 0 of sys.database_principals is the user's name.
                                users.Add(reader.GetSqlString(0).ToString());
                            }
                            reader.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                    }
                }

                return users;
            }
        }
    }
}
