namespace PelvatraSetupCommon
{
    /// <summary>
    /// The back end that setup installs a product on. The values that SQLType has too are the same
    /// numbers, so a SQLType converts by its value; SQLInstance is a SQL Server reached with a
    /// managed-instance logon option.
    /// </summary>
    public enum MySQLType
    {
        SQLServer = 1,
        SQLServerCompact = 2,
        SQLite = 3,
        MySQL = 4,
        SQLInstance = 5,
    }
}
