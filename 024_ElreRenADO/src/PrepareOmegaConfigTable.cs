/*
 * Describes the configuration key/value table to the PrepareSqlTables base: a table name, the
 * short name of a model type for the schema check, and two SQL statements that must run in order,
 * the table and then its index.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaConfigTable
        : PrepareSqlTables
    {
        public PrepareOmegaConfigTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_CONFIGURATION")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaConfigTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index on KEY_NAME allows one row per key; writing a key that already
            // exists must update that row rather than insert a new one. KEY_VALUE and KEY_TYPE may
            // both be NULL.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_CONFIGURATION](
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
",
@"
CREATE UNIQUE INDEX [IX_NAME_5BB7BFCD-3332-471F-8E15-378E41D01A07] ON [VALNEVO_OMEGA_CONFIGURATION] ([KEY_NAME] ASC)
"
            }.ToArray();
        }
    }
}
