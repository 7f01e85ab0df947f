using PelvatraGSO_DATA;

namespace PelvatraGSO_DAL.Common
{
    /// <summary>
    /// The tables of the GSO database, checked against its context.
    /// </summary>
    public abstract class PrepareSqlTables : PelvatraDataCommon.SQLITE.PrepareSqlTables<PelvatraGSO_DataContext>
    {
        public PrepareSqlTables(string connectionString, string schema, string sqlTable)
            : base(connectionString, schema, sqlTable)
        {
        }
    }
}
