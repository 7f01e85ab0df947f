using PelvatraDataCommon;

namespace PelvatraAtlas_DAL
{
    /// <summary>
    /// The back ends that the Atlas database can live on.
    /// </summary>
    public enum PelvatraAtlas_DBType
    {
        MSSQLSERVER = (int)CopiaDbType.SqlServer,
        MSSQLSERVER_COMPACT = (int)CopiaDbType.SqlServerCompact,
        SQLITE = (int)CopiaDbType.SQLite
    }
}
