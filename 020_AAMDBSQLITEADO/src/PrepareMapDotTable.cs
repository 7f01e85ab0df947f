using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMapDotTable : PrepareSqlTables
    {
        public PrepareMapDotTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MAP_DOT") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MapDotTable).Name;
        }

        /// <summary>
        /// Points belong to a map and are deleted with it when foreign keys are enforced. Their
        /// rules in VALNEVO_AAM_MAP_DOT_RULE cascade in turn, so one map delete clears both points
        /// and rules. X and Y are NOT NULL floats.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MAP_DOT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DEVICE] [nvarchar](256) NULL,
	[TYPE] [int] NOT NULL,
	[X] [float] NOT NULL,
	[Y] [float] NOT NULL,
	[ICON] [nvarchar](256) NULL,
	[CUSTOM_TEXT] [nvarchar](256) NULL,
	[DISPLAY] [int] NULL,
	[COLOR] [nvarchar](32) NULL,
	[LINK_TO] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_MAPDOT_MAP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MAP] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_F804440C-7A6A-4D08-B031-A517FA373546] ON [VALNEVO_AAM_MAP_DOT] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}
