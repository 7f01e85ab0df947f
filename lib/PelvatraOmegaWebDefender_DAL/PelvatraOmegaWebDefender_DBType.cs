namespace PelvatraOmegaWebDefender_DAL
{
    /// <summary>
    /// The back ends that the Web Defender database can live on (in the order of CopiaDbType).
    /// </summary>
    public enum PelvatraOmegaWebDefender_DBType
    {
        SqlServer,
        SqlServerCompact,
        SQLite
    }
}
