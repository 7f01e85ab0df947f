using System.ComponentModel;

namespace PelvatraCommon
{
    /// <summary>
    /// The back end that a site's databases live on. The parts name the same kinds in several
    /// spellings; each spelling of one kind has the same value.
    /// </summary>
    public enum SQLType
    {
        SQLTYPE_UNKNOWN = 0,
        SQLTYPE_SERVER = 1,
        SQLTYPE_COMPACT = 2,
        SQLTYPE_SQLITE = 3,
        SQLTYPE_MYSQL = 4,

        SqlServer = SQLTYPE_SERVER,
        SQLServer = SQLTYPE_SERVER,
        SqlServerCompact = SQLTYPE_COMPACT,
        SQLite = SQLTYPE_SQLITE,
        MySQL = SQLTYPE_MYSQL,
    }

    /// <summary>
    /// How a SQL Server managed instance is logged on to; the description is the value of the
    /// connection string's Authentication keyword.
    /// </summary>
    public enum SQLMILogonOption
    {
        [Description("Active Directory Password")]
        ActiveDirectoryPassword = 0,
        [Description("Active Directory Integrated")]
        ActiveDirectoryIntegrated = 1,
        [Description("Active Directory Service Principal")]
        ActiveDirectoryServicePrincipal = 2,
        [Description("Active Directory Managed Identity")]
        ActiveDirectoryManagedIdentity = 3,
    }

    /// <summary>
    /// The SQL settings of one database of a site.
    /// </summary>
    public class SQLDbCfgInfo
    {
        public SQLType SqlType { get; set; } = SQLType.SQLTYPE_UNKNOWN;
        public string SqlServer { get; set; }
        public string SqlDatabase { get; set; }
        public SQLMILogonOption? LogonOption { get; set; }
        public string SqlLogon { get; set; }
        public string SqlPassword { get; set; }
        public bool TrustServerCertificate { get; set; }
        public bool Encrypt { get; set; }
    }
}
