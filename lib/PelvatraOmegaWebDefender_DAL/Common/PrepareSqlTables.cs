using PelvatraOmegaWebDefender_DATA;

namespace PelvatraOmegaWebDefender_DAL.Common
{
    /// <summary>
    /// The tables of the Web Defender database, checked against its context.
    /// </summary>
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables<PelvatraOmegaWebDefender_DataContext>
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }
    }
}
