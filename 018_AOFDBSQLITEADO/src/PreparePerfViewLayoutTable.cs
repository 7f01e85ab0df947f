/*
 * Defines a key/value table for performance view layouts, shaped like the configuration table but
 * without KEY_TYPE. The constructor passes the connection string, a null second argument and the
 * table name to PrepareSqlTables.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PreparePerfViewLayoutTable : PrepareSqlTables
    {
        public PreparePerfViewLayoutTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_PERFVIEW_LAYOUT")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PerfViewLayoutTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index on KEY_NAME holds one layout per key, so inserting an existing key
            // again fails. KEY_VALUE is ntext and may be null, while KEY_NAME, MD5_CHECKSUM and
            // both audit times are required.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_PERFVIEW_LAYOUT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[KEY_NAME] [nvarchar](256) NOT NULL,
	[KEY_VALUE] [ntext] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_8D3E16F8-5FD1-434C-8633-6A0C39A07384] ON [PELVATRA_FORECASTER_PERFVIEW_LAYOUT] ([KEY_NAME] ASC)
"}.ToArray();
        }
    }
}
