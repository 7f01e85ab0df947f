/*
 * Supplies the SQL Server DDL for the VALNEVO_MONITORING_GROUP table to the shared
 * PrepareSqlTables base. The constructor passes the connection string, a null second argument and
 * the table name to the base. GetSchemaCheckObjectName reports a model type's name.
 * GetCreationScript returns two statements: the table first, then a unique index on NAME, which
 * can only succeed once the table exists.
 */
using System.Collections.Generic;
using System.Linq;
using FenleRo.Common;
using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    /// <summary>
    /// Holds the DDL for VALNEVO_MONITORING_GROUP. The table name given to the base is the same one
    /// the script creates, so change both together.
    /// </summary>
    public class PrepareMonitoringGroupTable : PrepareSqlTables
    {
        public PrepareMonitoringGroupTable(string connectionString) :
            base(connectionString, null, "VALNEVO_MONITORING_GROUP")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            // typeof(...).Name gives the simple class name without its namespace, so this returns
            // "MonitoringGroupTable". Renaming that model class changes the value the base
            // receives.
            return typeof(MonitoringGroupTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Each array element is one statement. The unique index on NAME makes SQL Server
            // reject a second row with the same NAME. MD5_CHECKSUM is sized at 32 characters, the
            // length of an MD5 digest written as hex (16 bytes × 2). ROWVERSION uses the timestamp
            // type, which SQL Server sets itself on every insert and update.
            return new List<string>{@"
CREATE TABLE [VALNEVO_MONITORING_GROUP](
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
	[SQL_QUERY] [ntext] NULL,
	[NODES] [ntext] NULL,
	[EXCLUDE_NODES] [ntext] NULL,
	[DYNAMIC] [bit] NOT NULL,
	[NODE_NAME_TYPE] [int] NOT NULL,
	[NODE_NAME] [ntext] NULL,
	[NODE_NAME_IF_CONDITION] [int] NULL,
	[NODE_NAME_MATCH_CASE] [bit] NOT NULL,
	[NODE_NAME_MATCH_WHOLE_WORD] [bit] NOT NULL,
	[TOOLSET] [ntext] NULL,
	[NODE_TYPE] [ntext] NULL,
	[LOCATION] [ntext] NULL,
	[CONTACT] [ntext] NULL,
	[TAG] [ntext] NULL,
	[APPLICATION] [ntext] NULL,
	[ROLE] [ntext] NULL,
	[TIER] [int] NULL,
	[MONITOR_LEVEL] [int] NULL,
	[EXCLUDE_IGNORED] [bit] NOT NULL,
	[CRITICAL_ONLY] [bit] NOT NULL,
	[INSTALLED] [int] NULL,
	[HOSTING] [int] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_7F446064-18BE-4B04-BDEE-DFF6BB1DB892] ON [VALNEVO_MONITORING_GROUP] ([NAME] ASC)
" }.ToArray();
        }
    }
}
