using System.Reflection;

namespace Melretro.SqlAdminToolset.Core
{
    /// <summary>
    /// Names and version shown by the program and used for its settings folder.
    /// </summary>
    public static class ApplicationInfo
    {
        public const string CompanyName = "Melretro";
        public const string ApplicationName = "SQLpermissions";
        public const string ProductNameSQLpermissions = "SQL Permissions Extractor";

        /// <summary>
        /// This library's assembly version in three parts, such as "1.0.0".
        /// </summary>
        public static string ProductVersion
        {
            get { return typeof(ApplicationInfo).Assembly.GetName().Version.ToString(3); }
        }
    }
}
