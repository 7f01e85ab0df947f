/*
 * Defines a key/value configuration table. The constructor passes the connection string, a null
 * second argument and the table name to PrepareSqlTables, and GetCreationScript returns the table
 * statement followed by a unique index on KEY_NAME.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareConfigTable : PrepareSqlTables
    {
        public PrepareConfigTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_CONFIGURATION")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ConfigTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index allows one row per KEY_NAME, so saving an existing key again must
            // update its row rather than insert a new one. KEY_VALUE is ntext and may be null, and
            // KEY_TYPE is optional.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_CONFIGURATION](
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
	[KEY_VALUE] [ntext] NULL,
	[KEY_TYPE] [int] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_AE8924C3-6EE4-4A42-8E80-9995E7BC4CFC] ON [PELVATRA_FORECASTER_CONFIGURATION] ([KEY_NAME] ASC)
"}.ToArray();
        }
    }
}
