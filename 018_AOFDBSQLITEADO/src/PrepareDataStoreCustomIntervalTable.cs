/*
 * Defines the table of custom intervals attached to a datastore row. GetCreationScript returns the
 * table statement and then an index on MOTHER_UUID, which must follow because it names that table.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareDataStoreCustomIntervalTable : PrepareSqlTables
    {
        public PrepareDataStoreCustomIntervalTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_DATASTORE_CUSTOM_INTERVAL")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(DataStoreCustomIntervalTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Each row's MOTHER_UUID must match a UUID in the datastore table, and deleting that
            // datastore cascades to its intervals where foreign keys are enforced. INTERVAL,
            // INTERVAL_UNIT and KEEP_SHARDING have no defaults, so inserts must supply them.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_DATASTORE_CUSTOM_INTERVAL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[INTERVAL] [int] NOT NULL,
	[INTERVAL_UNIT] [int] NOT NULL,
	[KEEP_SHARDING] [int] NOT NULL,

	CONSTRAINT [FK_AOF_DATASTORECUSTOMINTERVAL_DATASTORE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [PELVATRA_FORECASTER_DATASTORE] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_13C12602-60E3-4C19-B720-2F425E7A31F0] ON [PELVATRA_FORECASTER_DATASTORE_CUSTOM_INTERVAL] ([MOTHER_UUID] ASC)
"}.ToArray();
        }
    }
}
