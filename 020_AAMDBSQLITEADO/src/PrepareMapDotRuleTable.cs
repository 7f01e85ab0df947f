/*
 * Gives the PrepareSqlTables base the schema for map dot rules, each row tied through MOTHER_UUID
 * to one VALNEVO_AAM_MAP_DOT row.
 */
using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMapDotRuleTable : PrepareSqlTables
    {
        public PrepareMapDotRuleTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MAP_DOT_RULE") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MapDotRuleTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MAP_DOT_RULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[TOOLSET] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,

	CONSTRAINT [FK_AAM_MAPDOTRULE_MAPDOT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MAP_DOT] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_6ED11503-76A5-450C-B192-91387D03C355] ON [VALNEVO_AAM_MAP_DOT_RULE] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}
