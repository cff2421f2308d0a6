using System.Collections.Generic;

namespace Melretro.SqlAdminToolset.UserClone
{
    /// <summary>
    /// The statement form of a clone script: SQL Server 2000 procedures, or 2005 and later DDL.
    /// </summary>
    public enum ScriptVersion
    {
        Sql2000,
        Sql2005
    }

    /// <summary>
    /// What the clone script creates and copies. A null Password keeps the source's password
    /// hash; a null or empty DefaultDatabase keeps the source's. Databases are read only when
    /// ApplyDatabasePermissions is set.
    /// </summary>
    public class CloneOptions
    {
        public CloneOptions()
        {
            Version = ScriptVersion.Sql2005;
            Databases = new List<string>();
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public ScriptVersion Version { get; set; }
        public string DefaultDatabase { get; set; }
        public bool ApplyDatabasePermissions { get; set; }
        public List<string> Databases { get; private set; }
        public bool ApplyObjectLevelPermissions { get; set; }
        public bool EnableLogin { get; set; }
        public bool IncludeSchemaOwnership { get; set; }
    }
}
