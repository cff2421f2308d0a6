/*
 * Checks the login clone scripts that UserCloneHelper builds from the principal appuser and its
 * Windows counterparts on the StandIn servers, comparing the script text line by line or by
 * pattern. Each test connects afresh as sa, and the two script forms are tried against both
 * sources. One test detects the script version from an open connection, and the last one runs a
 * script and then logs in with the new login.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Xunit;
using Core = Melretro.SqlAdminToolset.Core;
using Clone = Melretro.SqlAdminToolset.UserClone;

namespace SQLpermissions.Tests
{
    public class CloneScriptTests
    {
        /// <summary>
        /// WorkerReportsProgress is set because BackgroundWorker.ReportProgress throws
        /// InvalidOperationException when it is false, should the helper report through the worker;
        /// the worker itself is never started.
        /// </summary>
        static string Script(string server, string principal, Clone.CloneOptions options)
        {
            Core.ServerInformation source = new Core.ServerInformation(server, new Core.SQLCredentials(true, "sa", StandIn.SaPassword));
            return Clone.UserCloneHelper.GetCloneScript(source, principal, options, new BackgroundWorker { WorkerReportsProgress = true }).Script;
        }

        /// <summary>
        /// Turns on every part of the clone and lists three databases, with Inventory as the
        /// default, so the expected scripts include logins, roles, grants, denies and schema
        /// ownership.
        /// </summary>
        static Clone.CloneOptions AllOptions(string name, string password, Clone.ScriptVersion version)
        {
            Clone.CloneOptions options = new Clone.CloneOptions { UserName = name, Password = password, Version = version, DefaultDatabase = "Inventory" };
            options.ApplyDatabasePermissions = options.ApplyObjectLevelPermissions = options.EnableLogin = options.IncludeSchemaOwnership = true;
            options.Databases.AddRange(new[] { "Sales", "Inventory", "master" });
            return options;
        }

        [Fact]
        public void The2005FormCopiesEveryPartOfTheLogin()
        {
            // The odd name and password check the quoting: inside brackets ] is doubled, so
            // new]one becomes [new]]one], while inside N'...' only the quote is doubled, so it's
            // becomes N'it''s' and the name stays N'new]one'.
            string script = Script(StandIn.Sql2012, "appuser", AllOptions("new]one", "it's", Clone.ScriptVersion.Sql2005));
            string[] expected =
            {
                "CREATE LOGIN [new]]one] WITH PASSWORD = N'it''s', DEFAULT_DATABASE = [Inventory];",
                "ALTER LOGIN [new]]one] ENABLE;",
                "GRANT VIEW SERVER STATE TO [new]]one];",
                "USE [Sales];",
                "CREATE USER [new]]one] FOR LOGIN [new]]one];",
                "EXEC sp_addrolemember @rolename = N'db_datareader', @membername = N'new]one';",
                "GRANT CREATE TABLE TO [new]]one];",
                "GRANT SELECT ON [dbo].[Orders] TO [new]]one];",
                "DENY DELETE ON [dbo].[Orders] TO [new]]one];",
                "ALTER AUTHORIZATION ON SCHEMA::[reporting] TO [new]]one];",
                "USE [Inventory];",
                "GRANT INSERT ON [dbo].[Items] TO [new]]one];",
                "USE [master];",
            };
            // IndexOf searches the whole script each time, so each line must first occur at or
            // after the previous line's first match. A missing line gives -1, which is below any
            // at. Appending NewLine makes a line count only where it ends a script line.
            int at = 0;
            foreach (string line in expected)
            {
                int found = script.IndexOf(line + Environment.NewLine, StringComparison.Ordinal);
                Assert.True(found >= at, "missing or out of order: " + line + Environment.NewLine + script);
                at = found;
            }
            // Server role memberships are checked only for presence, not for their place in the
            // order.
            Assert.Contains("EXEC sp_addsrvrolemember @loginame = N'new]one', @rolename = N'dbcreator';", script);
            Assert.Contains("EXEC sp_addsrvrolemember @loginame = N'new]one', @rolename = N'securityadmin';", script);
        }

        [Fact]
        public void The2000FormUsesTheProceduresAndLeavesOutWhat2000LacksFromEitherSource()
        {
            // The 2000 form must leave out ALTER LOGIN, CREATE TABLE, schema ownership and VIEW
            // SERVER STATE even when the source server has them to give.
            foreach (string server in new[] { StandIn.Sql2000, StandIn.Sql2012 })
            {
                string script = Script(server, "appuser", AllOptions("copy", "pw", Clone.ScriptVersion.Sql2000));
                Assert.Contains("EXEC sp_addlogin @loginame = N'copy', @passwd = N'pw', @defdb = N'Inventory';", script);
                Assert.Contains("EXEC sp_addsrvrolemember @loginame = N'copy', @rolename = N'dbcreator';", script);
                Assert.Contains("EXEC sp_grantdbaccess @loginame = N'copy', @name_in_db = N'copy';", script);
                Assert.Contains("EXEC sp_addrolemember @rolename = N'db_datawriter', @membername = N'copy';", script);
                Assert.Contains("DENY DELETE ON [dbo].[Orders] TO [copy];", script);
                Assert.DoesNotContain("ALTER LOGIN", script);
                Assert.DoesNotContain("CREATE TABLE", script);
                Assert.DoesNotContain("SCHEMA::", script);
                Assert.DoesNotContain("VIEW SERVER STATE", script);
            }
        }

        [Fact]
        public void AKeptPasswordCopiesTheSourceHashAndTheOptionsLeaveOutTheirParts()
        {
            // With no password, EnableLogin, ApplyDatabasePermissions or DefaultDatabase set, the
            // test expects the source's password hash, a disabled login, no USE and Sales, the
            // only listed database, as the default.
            Clone.CloneOptions options = new Clone.CloneOptions { UserName = "kept", Version = Clone.ScriptVersion.Sql2005 };
            options.Databases.Add("Sales");
            string script = Script(StandIn.Sql2012, "appuser", options);
            Assert.Matches(@"CREATE LOGIN \[kept\] WITH PASSWORD = 0x[0-9A-F]+ HASHED, DEFAULT_DATABASE = \[Sales\];", script);
            Assert.Contains("ALTER LOGIN [kept] DISABLE;", script);
            Assert.DoesNotContain("USE ", script);

            // The same options are reused with only database permissions turned on: USE [Sales]
            // appears, but object grants on [dbo] must not. The hash goes to sp_addlogin with
            // skip_encryption so it is not hashed again.
            options.Version = Clone.ScriptVersion.Sql2000;
            options.ApplyDatabasePermissions = true;
            script = Script(StandIn.Sql2000, "appuser", options);
            Assert.Matches(@"EXEC sp_addlogin @loginame = N'kept', @passwd = 0x[0-9A-F]+, @defdb = N'Sales', @encryptopt = N'skip_encryption';", script);
            Assert.Contains("USE [Sales];", script);
            Assert.DoesNotContain(" ON [dbo]", script);
        }

        [Fact]
        public void WindowsLoginsComeFromWindows()
        {
            // The source principals are Windows ones, a group and a user, so the clone is scripted
            // FROM WINDOWS or by sp_grantlogin, without a password.
            Clone.CloneOptions options = new Clone.CloneOptions { UserName = @"CORP\copy" };
            Assert.Contains(@"CREATE LOGIN [CORP\copy] FROM WINDOWS WITH DEFAULT_DATABASE = [master];", Script(StandIn.Sql2012, @"CORP\DBAs", options));
            options.Version = Clone.ScriptVersion.Sql2000;
            Assert.Contains(@"EXEC sp_grantlogin @loginame = N'CORP\copy';", Script(StandIn.Sql2000, @"CORP\jdoe", options));
        }

        [Fact]
        public void AMissingPrincipalOrServerIsSaidInAComment()
        {
            Clone.CloneOptions options = new Clone.CloneOptions { UserName = "x" };
            // Both failures must come back as a -- comment in the script rather than as an
            // exception: an unknown principal, and an address with port 1, where the test expects
            // no server to answer.
            Assert.Matches("(?m)^-- .*nobody.*not found", Script(StandIn.Sql2012, "nobody", options));
            Assert.Matches("(?m)^-- The script could not be created", Script("127.0.0.1,1", "appuser", options));
        }

        [Fact]
        public void TheScriptVersionFollowsTheTarget()
        {
            using (SqlConnection conn2000 = SQLhelper.GetConnection(StandIn.Sa(StandIn.Sql2000)))
            using (SqlConnection conn2012 = SQLhelper.GetConnection(StandIn.Sa(StandIn.Sql2012)))
            {
                Assert.Equal(Clone.ScriptVersion.Sql2000, Clone.UserCloneHelper.GetScriptVersion(conn2000));
                Assert.Equal(Clone.ScriptVersion.Sql2005, Clone.UserCloneHelper.GetScriptVersion(conn2012));
            }
        }

        // The script, run on the server, makes a login that logs in with the expected password,
        // with its users and roles.
        [Fact]
        public void TheScriptRunOnTheServerMakesALoginThatLogsIn()
        {
            string name = StandIn.NewName("clone");
            // A null password keeps appuser's hash, so the new login should accept App-Pass-1, the
            // password used to log in below.
            Clone.CloneOptions options = AllOptions(name, null, Clone.ScriptVersion.Sql2005);
            // Schema ownership would move from the source, which the other tests read.
            options.IncludeSchemaOwnership = false;
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Sa(StandIn.Sql2012)))
            using (SqlCommand cmd = new SqlCommand(Script(StandIn.Sql2012, "appuser", options), conn))
            {
                // The whole script, USE statements included, runs as one batch; the same command
                // is then reused for the role query with a parameter.
                cmd.ExecuteNonQuery();
                Assert.Contains(name, SQLhelper.GetDatabaseUsers(conn, "Sales"));
                cmd.CommandText = "select r.[name] from [Sales].sys.database_role_members m join [Sales].sys.database_principals r on r.[principal_id] = m.[role_principal_id] join [Sales].sys.database_principals u on u.[principal_id] = m.[member_principal_id] where u.[name] = @name order by r.[name]";
                cmd.Parameters.AddWithValue("@name", name);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // Exactly two role memberships are expected in Sales, read in name order:
                    // db_datareader, then db_datawriter.
                    Assert.True(reader.Read() && reader.GetString(0) == "db_datareader" && reader.Read() && reader.GetString(0) == "db_datawriter" && !reader.Read());
                }
            }
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Login(StandIn.Sql2012, name, "App-Pass-1")))
            {
                Assert.True(SQLhelper.ConnectionReady(conn));
                // Inventory comes from the DefaultDatabase that AllOptions sets, so the login's
                // default database was scripted and applied.
                Assert.Equal("Inventory", conn.Database);
            }
        }
    }
}
