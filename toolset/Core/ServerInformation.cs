using System.Data.SqlClient;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// A server by name together with the credentials used to reach it.
    /// </summary>
    public class ServerInformation
    {
        public ServerInformation(string serverName, SQLCredentials credentials)
        {
            ServerName = serverName;
            Credentials = credentials ?? new SQLCredentials(false);
        }

        public string ServerName { get; private set; }
        public SQLCredentials Credentials { get; private set; }

        /// <summary>
        /// Opens a new connection with integrated security for Windows authentication, otherwise
        /// with the user name and password. The caller disposes it.
        /// </summary>
        public SqlConnection OpenConnection()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = ServerName ?? string.Empty;
            if (Credentials.UseSqlAuthentication)
            {
                builder.UserID = Credentials.UserName ?? string.Empty;
                builder.Password = Credentials.Password ?? string.Empty;
            }
            else
            {
                builder.IntegratedSecurity = true;
            }
            SqlConnection conn = new SqlConnection(builder.ConnectionString);
            conn.Open();
            return conn;
        }
    }
}
