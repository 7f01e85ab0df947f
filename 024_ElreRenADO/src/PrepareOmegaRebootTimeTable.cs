/*
 * Supplies a small per-machine reboot-time table and a MACHINE index to the PrepareSqlTables base,
 * with the model type name used for its schema check.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaRebootTimeTable
        : PrepareSqlTables
    {
        public PrepareOmegaRebootTimeTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_REBOOT_TIME")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaRebootTimeTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // This index is not UNIQUE, so the schema itself allows several rows for one MACHINE.
            // LAST_REBOOT_UTC is required, while LAST_POLL_REBOOT_UTC may be NULL.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_REBOOT_TIME](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[LAST_REBOOT_UTC] [datetime] NOT NULL,
	[LAST_POLL_REBOOT_UTC] [datetime] NULL
)
",
@"
CREATE INDEX [IX_NAME_1BB086F0-51E1-4AEF-B755-EFEF36554F89] ON [VALNEVO_OMEGA_REBOOT_TIME] ([MACHINE] ASC)
"
            }.ToArray();
        }
    }
}
