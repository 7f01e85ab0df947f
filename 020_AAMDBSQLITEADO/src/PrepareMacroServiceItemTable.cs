using AAM_DATA.Models;
using AAM_DB_SQLITE.Common;
using System.Collections.Generic;
using System.Linq;

namespace AAM_DB_SQLITE.ADO
{
    public class PrepareMacroServiceItemTable : PrepareSqlTables
    {
        public PrepareMacroServiceItemTable(string connectionString) : base(connectionString, null, "VALNEVO_AAM_MACRO_SERVICE_ITEM") { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(MacroServiceItemTable).Name;
        }

        /// <summary>
        /// Service items reference VALNEVO_AAM_MACRO_SERVICE. With foreign keys enforced on the
        /// connection, a MOTHER_UUID without a matching macro is rejected. Deleting the macro also
        /// removes its items.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            var lines = new List<string>
            {
                @"
CREATE TABLE [VALNEVO_AAM_MACRO_SERVICE_ITEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[SERVICE_NAME] [nvarchar](256) NULL,
	[DISPLAY_NAME] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_AAM_MACROSERVICEITEM_MACROSERVICE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_AAM_MACRO_SERVICE] ([UUID])
	ON DELETE CASCADE
)
",
                $@"
CREATE INDEX [MOTHER_UUID_4CF17EC7-E52E-4CAF-AEAB-5FB984C76191] ON [VALNEVO_AAM_MACRO_SERVICE_ITEM] ([MOTHER_UUID] ASC)
"
            };
            return lines.ToArray();
        }
    }
}
