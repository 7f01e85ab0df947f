/*
 * Supplies PrepareSqlTables with the configuration table's name, the simple name of the
 * ConfigTable model type as its schema check name, and a two-statement script that creates the
 * table and then its unique index on KEY_NAME.
 */
using SolvaTia.Common;
using System.Collections.Generic;
using System.Linq;

namespace SolvaTia.ADO
{
    /// <summary>
    /// Creates the VALNEVO_SIEM_CONFIGURATION key/value table, in which each KEY_NAME appears at
    /// most once.
    /// </summary>
    public class PrepareConfigTable : PrepareSqlTables
    {
        public PrepareConfigTable(string connectionString) :
            base(connectionString, null, "VALNEVO_SIEM_CONFIGURATION")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(PelvatraSIEM_DATA.Models.ConfigTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // A second insert with an existing KEY_NAME fails on the unique index, and whether
            // names that differ only in case collide depends on the column collation. KEY_VALUE is
            // ntext, so it has no length limit but cannot be compared with = in SQL.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_SIEM_CONFIGURATION](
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
CREATE UNIQUE INDEX [IX_NAME_62E9FF16-2C1E-4AC5-A9E3-CFE30E83B81A] ON [VALNEVO_SIEM_CONFIGURATION] ([KEY_NAME] ASC)
"
            }).ToArray();
        }
    }
}
