/*
 * Gives the PrepareSqlTables base the daughter table's name, the model type name used for its
 * schema check, and its creation script. The script builds the table, then a unique index on NAME
 * that depends on the table existing. The columns largely mirror the agent table's and add MOTHER,
 * CLUSTER, STATUS, DR_BACKUP_ENGINE and WEIGHT.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaDaughterTable
        : PrepareSqlTables
    {
        /// <summary>
        /// The third base argument must equal the table name used in GetCreationScript, or the two
        /// would describe different tables.
        /// </summary>
        public PrepareOmegaDaughterTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_DAUGHTER")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // Returns "OmegaDaughterTable", the model class's short name, which is not the SQL
            // table name.
            return typeof(OmegaDaughterTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // MOTHER is plain nvarchar with no FOREIGN KEY, so this schema does not tie it to any
            // other row. REMOTE, USE_DST, TZ_BIAS, POOL_SIZE, STATUS, DR_BACKUP_ENGINE and WEIGHT
            // are NOT NULL and every insert must supply them.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_DAUGHTER](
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
	[MOTHER] [nvarchar](256) NULL,
	[REMOTE] [bit] NOT NULL,
	[PROTOCOL] [nvarchar](256) NULL,
	[CLUSTER] [nvarchar](256) NULL,
	[ACCOUNT] [nvarchar](256) NULL,
	[LOCATION] [nvarchar](256) NULL,
	[DESCRIPTION] [ntext] NULL,
	[DISPLAY_VERSION] [nvarchar](256) NULL,
	[VERSION] [nvarchar](256) NULL,
	[NETBIOS] [nvarchar](256) NULL,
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
	[STATUS] [int] NOT NULL,
	[DR_BACKUP_ENGINE] [bit] NOT NULL,
	[WEIGHT] [int] NOT NULL,
	[HEARTBEAT] [datetime] NULL,
	[CHECKSUM] [nvarchar](32) NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_B500A3B0-D2B4-4C9F-A865-2EC8382BC985] ON [VALNEVO_OMEGA_DAUGHTER] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
