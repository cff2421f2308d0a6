using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Xunit;

namespace SQLpermissions.Tests
{
    public class SQLhelperTests
    {
        // Each public call, on a 2005+ server and on a SQL Server 2000 one.
        [Theory]
        [InlineData(StandIn.Sql2012, false)]
        [InlineData(StandIn.Sql2000, true)]
        public void EachCallReadsTheServersCatalog(string server, bool is2000)
        {
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Sa(server)))
            {
                Exception error;
                Assert.True(SQLhelper.ConnectionReady(conn));
                Assert.True(SQLhelper.ConnectionReady(conn, out error));
                Assert.Null(error);
                Assert.Equal(is2000, SQLhelper.IsSQL2000(conn));
                Assert.Equal(is2000, SQLhelper.IsSQL2000(conn, "master"));
                Assert.False(SQLhelper.IsSQL2000(conn, "Sales"));
                Assert.False(SQLhelper.IsSQL2000(conn, "NoSuchDatabase"));
                Assert.Equal(!is2000, SQLhelper.IsSQL2012(conn));
                Assert.Equal(new[] { "master", "Sales", "Inventory" }, SQLhelper.GetDatabases(conn).ToArray());
                // The 2000 catalog names a table's owner, the 2005 one its schema; the catalog follows
                // the server, not Sales' compatibility level (70 on the 2000 server).
                string[] tables = { "dbo.Customers", "dbo.Orders", is2000 ? "appuser.Summary" : "reporting.Summary" };
                Assert.Equal(Sorted(tables.ToList()), Sorted(SQLhelper.GetTables(conn, "Sales")));
                Assert.Equal(152, SQLhelper.GetTableSize(conn, "Sales", "dbo.Orders"));
                Assert.Superset(new HashSet<string> { @"CORP\DBAs", @"CORP\jdoe", "appuser", "sa" }, new HashSet<string>(SQLhelper.GetLogins(conn)));
                Assert.DoesNotContain("sysadmin", SQLhelper.GetLogins(conn));
                Assert.Equal(!is2000, SQLhelper.GetServerRoles(conn).Contains("sysadmin"));
                Assert.Contains("db_datareader", SQLhelper.GetDatabaseRoles(conn, "Sales"));
                Assert.Contains("appuser", SQLhelper.GetDatabaseUsers(conn, "Sales"));
                Assert.DoesNotContain("db_datareader", SQLhelper.GetDatabaseUsers(conn, "Sales"));
            }
        }

        // A connection that can't be opened is still handed back; the readers then give their
        // "not ready" answers, and ConnectionReady hands back the server's login error.
        [Fact]
        public void AConnectionThatFailsGivesTheNotReadyAnswers()
        {
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Sa(StandIn.Sql2012, "wrong")))
            {
                Exception error;
                Assert.False(SQLhelper.ConnectionReady(conn, out error));
                Assert.Equal(18456, Assert.IsType<SqlException>(error).Number);
                Assert.Empty(SQLhelper.GetDatabases(conn));
                Assert.Empty(SQLhelper.GetTables(conn, "Sales"));
                Assert.Equal(-1, SQLhelper.GetTableSize(conn, "Sales", "dbo.Orders"));
                Assert.False(SQLhelper.IsSQL2000(conn));
                Assert.False(SQLhelper.IsSQL2012(conn));
                Assert.Empty(SQLhelper.GetServerRoles(conn));
            }
        }

        // An unknown table or a null name gives -1; the size is read in the database named.
        [Fact]
        public void TableSizeOfAMissingTableIsMinusOne()
        {
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Sa(StandIn.Sql2012)))
            {
                Assert.Equal(-1, SQLhelper.GetTableSize(conn, "Sales", "dbo.NoSuchTable"));
                Assert.Equal(-1, SQLhelper.GetTableSize(conn, "Sales", null));
                Assert.Equal(40, SQLhelper.GetTableSize(conn, "Inventory", "dbo.Items"));
            }
        }

        static string[] Sorted(List<string> items)
        {
            string[] array = items.ToArray();
            Array.Sort(array, StringComparer.Ordinal);
            return array;
        }
    }
}
