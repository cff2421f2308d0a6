namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// How to log in to a server: Windows authentication, or SQL Server authentication with a
    /// user name and password.
    /// </summary>
    public class SQLCredentials
    {
        /// <summary>
        /// False means Windows authentication; true means SQL Server authentication with no user
        /// name or password set yet.
        /// </summary>
        public SQLCredentials(bool useSqlAuthentication)
            : this(useSqlAuthentication, null, null)
        {
        }

        public SQLCredentials(bool useSqlAuthentication, string userName, string password)
        {
            UseSqlAuthentication = useSqlAuthentication;
            UserName = userName;
            Password = password;
        }

        public bool UseSqlAuthentication { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
