/*
 * Defines the datastore table that custom interval rows reference through MOTHER_UUID. The
 * constructor gives PrepareSqlTables the connection string, a null second argument and the table
 * name. GetSchemaCheckObjectName returns the simple name of DataStoreTable. GetCreationScript
 * returns the table statement followed by a unique index on NAME.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareDataStoreTable : PrepareSqlTables
    {
        public PrepareDataStoreTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_DATASTORE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(DataStoreTable).Name;
        }
        
        protected override string[] GetCreationScript()
        {
            // The unique index rejects a second datastore with an existing NAME. The NOT NULL
            // columns have no defaults, so inserts must set TRUSTSERVERCERTIFICATE, ENCRYPT,
            // SHARDING, SHARDING_UNIT, SAVE_RAW_DATA, KEEP_RAW_SHARDING, KEEP_SLA_INTERVAL and
            // BUNDLED, as well as NAME, MD5_CHECKSUM and both audit times. Deleting a row here
            // cascades to its custom intervals.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_DATASTORE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[LOCK_STATUS] [int] NULL,
	[LOCK_COMPONENT] [int] NULL,
	[LOCK_USER_TYPE] [int] NULL,
	[LOCK_USER] [nvarchar](256) NULL,
	[LOCK_DOMAIN] [nvarchar](256) NULL,
	[LOCK_MACHINE] [nvarchar](256) NULL,
	[LOCK_MODULE] [nvarchar](256) NULL,
	[LOCK_PROCESS_ID] [int] NULL,
	[LOCK_THREAD_ID] [int] NULL,
	[LOCK_TIME_UTC] [datetime] NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[SQL_SERVER] [nvarchar](256) NULL,
	[SQL_DATABASE] [nvarchar](256) NULL,
	[SQL_LOGON_USER] [nvarchar](256) NULL,
	[SQL_LOGON_PASSWORD] [nvarchar](256) NULL,
	[TRUSTSERVERCERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,
	[SQL_SCHEMA] [nvarchar](256) NULL,
	[SHARDING] [int] NOT NULL,
	[SHARDING_UNIT] [int] NOT NULL,
	[SAVE_RAW_DATA] [int] NOT NULL,
	[KEEP_RAW_SHARDING] [int] NOT NULL,
	[KEEP_SLA_INTERVAL] [int] NOT NULL,
	[LAST_USED_UTC] [datetime] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_602CBD1D-F1F8-42CE-B9CF-C3A58BAF969A] ON [PELVATRA_FORECASTER_DATASTORE] ([NAME] ASC)
"}.ToArray();
        }
    }
}
