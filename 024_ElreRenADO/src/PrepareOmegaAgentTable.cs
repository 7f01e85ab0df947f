/*
 * Supplies the agent table's schema to the PrepareSqlTables base. The constructor fixes the SQL
 * table name, GetSchemaCheckObjectName returns the name of the matching model type, and
 * GetCreationScript returns the SQL statements in the order they are to run. CREATE TABLE comes
 * first and the unique NAME index second, because an index can only be built on a table that
 * already exists.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaAgentTable
        : PrepareSqlTables
    {
        /// <summary>
        /// The connection string goes to the base unchanged. The second base argument is null, as
        /// in every sibling class here, and the third must match the table name written in the
        /// script below.
        /// </summary>
        public PrepareOmegaAgentTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_AGENT")
        { }

        /// <summary>
        /// typeof(...).Name yields the short class name without its namespace, so this returns
        /// "OmegaAgentTable", not "VALNEVO_OMEGA_AGENT".
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaAgentTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index on NAME is UNIQUE, so inserting a second agent whose NAME equals an
            // existing row's is rejected.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_AGENT](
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
	[NAME] [nvarchar](256) NOT NULL,
	[REMOTE] [bit] NOT NULL,
	[PROTOCOL] [nvarchar](256) NULL,
	[DESCRIPTION] [ntext] NULL,
	[SCHEDULER] [nvarchar](256) NULL,
	[LOCATION] [nvarchar](256) NULL,
	[DISPLAY_VERSION] [nvarchar](256) NULL,
	[VERSION] [nvarchar](256) NULL,
	[NETBIOS] [nvarchar](256) NULL,
	[ACCOUNT] [nvarchar](256) NULL,
	[HOME_PATH] [nvarchar](256) NULL,
	[SHARE] [nvarchar](256) NULL,
	[OS] [nvarchar](256) NULL,
	[CPU] [nvarchar](256) NULL,
	[CORE] [int] NULL,
	[MEMORY] [int] NULL,
	[TZ] [nvarchar](256) NULL,
	[USE_DST] [bit] NOT NULL,
	[TZ_BIAS] [int] NOT NULL,
	[IP_ADDRESS] [nvarchar](256) NULL,
	[FQDN] [nvarchar](256) NULL,
	[POOL_SIZE] [int] NOT NULL,
	[HEARTBEAT] [datetime] NULL,
	[CHECKSUM] [nvarchar](32) NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_3DFC0A18-3745-45CA-8C73-9B1DE53ED57E] ON [VALNEVO_OMEGA_AGENT] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
