/*
 * Supplies the relator table to the PrepareSqlTables base: its name, the model type name for the
 * schema check, and a script that creates the table and then a unique index on NAME. The table
 * holds audit columns plus many per-relator settings.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaRelatorTable
        : PrepareSqlTables
    {
        /// <summary>
        /// The table name given here has to match the name in the CREATE TABLE and CREATE INDEX
        /// statements below.
        /// </summary>
        public PrepareOmegaRelatorTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_RELATOR")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // Returns "OmegaRelatorTable", the short model class name, not the SQL table name.
            return typeof(OmegaRelatorTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // NAME is unique, so two relators can't share a name. FOLDER_PATH allows 512
            // characters where most text columns allow 256. POST_RELATOR_UUID is a bare
            // uniqueidentifier with no FOREIGN KEY. Inserts must set every NOT NULL bit column,
            // such as BUNDLED, TESTMODE, DST and AUTO_RESOLUTION, plus TRACE_FLAG.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_RELATOR](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[TESTMODE] [bit] NOT NULL,
	[SUSPEND_START_TIME_UTC] [datetime] NULL,
	[SUSPEND_MINUTES] [int] NULL,
	[POOL_ID] [int] NULL,
	[AUTO_RESOLUTION] [bit] NOT NULL,
	[USE_TIME_ZONE] [bit] NOT NULL,
	[TIME_ZONE] [nvarchar](256) NULL,
	[DST] [bit] NOT NULL,
	[RERUN_IF_CANCELLED] [bit] NOT NULL,
	[SLA_ROOT_CAUSE] [int] NULL,
	[FIRE_GROUP_ALERT_ALWAYS] [bit] NOT NULL,
	[FIRE_ONCE_EVERY] [int] NULL,
	[RECHECK_INTERVAL] [int] NULL,
	[PRIORITY] [int] NULL,
	[CUSTOM_PRIORITY_TEXT] [nvarchar](256) NULL,
	[TRACE_FLAG] [int] NOT NULL,
	[POST_RELATOR_UUID] [uniqueidentifier] NULL,
	[POST_RELATOR_EVERY] [int] NULL,
	[POST_RELATOR_FOR] [int] NULL,
	[POST_RELATOR_BROKEN_NODE_ONLY] [bit] NOT NULL,
	[NOT_RUN_RULES_ON_INACCESSIBLE_NODE] [bit] NOT NULL,
	[RUN_PREREQ_RULE_ON_CUSTOM_NODE] [nvarchar](256) NULL,
	[FIRE_EVENT_ON_PREREQ_RULE] [bit] NOT NULL,
	[PREREQ_RULE_SLA_STATUS] [bit] NULL,
	[PREREQ_RULE_SLA_INSTANCE] [nvarchar](256) NULL,
	[CATEGORY] [nvarchar](256) NULL,
	[SUBCATEGORY] [nvarchar](256) NULL,
	[TIMEOUT] [int] NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_23A6218C-EB54-4E14-8C77-AFCD3D7119CC] ON [VALNEVO_OMEGA_RELATOR] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
