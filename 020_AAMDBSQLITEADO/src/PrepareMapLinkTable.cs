/*
 * Gives the PrepareSqlTables base the schema for map links, which are child rows of
 * VALNEVO_AAM_MAP.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMapLinkTable : PrepareSqlTables
    {
        public PrepareMapLinkTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MAP_LINK") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MapLinkTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // DOT_1, DEVICE_1, DOT_2 and DEVICE_2 are nvarchar columns without foreign keys, so no
            // delete elsewhere changes them. Only MOTHER_UUID cascades, from VALNEVO_AAM_MAP, and
            // only when foreign keys are enabled. TYPE and IGNORE_FLAG are NOT NULL with no
            // defaults.
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MAP_LINK](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[LINK] [nvarchar](256) NULL,
	[DOT_1] [nvarchar](256) NULL,
	[DEVICE_1] [nvarchar](256) NULL,
	[PORT_1] [nvarchar](256) NULL,
	[DOT_2] [nvarchar](256) NULL,
	[DEVICE_2] [nvarchar](256) NULL,
	[PORT_2] [nvarchar](256) NULL,
	[DEVICES_IN_BETWEEN] [ntext] NULL,
	[TYPE] [int] NOT NULL,
	[IGNORE_FLAG] [bit] NOT NULL,
	[COMMENT] [ntext] NULL,

	CONSTRAINT [FK_AAM_MAPLINK_MAP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MAP] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_E82241E3-3A06-4CBA-91E3-02F98776EC3E] ON [VALNEVO_AAM_MAP_LINK] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}
