/*
 * Supplies the SLA status table to the PrepareSqlTables base, with the model type name for its
 * schema check. Each row holds the status, traffic and reboot figures for one machine and port,
 * and a unique index is built after the table.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaSLAStatusTable
        : PrepareSqlTables
    {
        public PrepareOmegaSLAStatusTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_SLA_STATUS")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaSLAStatusTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Only UUID, MACHINE, STATUS, USE_FINA and LAST_POLL_TIME_UTC are NOT NULL. The unique
            // (MACHINE, PORT) index allows one row for each port of a machine; a second row for
            // the same machine and port is rejected.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_SLA_STATUS](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[PORT] [nvarchar](256) NULL,
	[STATUS] [bit] NOT NULL,
	[RELATOR] [nvarchar](256) NULL,
	[LAST_ALIVE_TIME_UTC] [datetime] NULL,
	[USE_FINA] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[PORT_STATUS_VALUE] [int] NULL,
	[PORT_STPSTATE_VALUE] [int] NULL,
	[PORT_DISABLED] [bit] NULL,
	[IN_MBPS] [float] NULL,
	[OUT_MBPS] [float] NULL,
	[IN_MBYTES] [float] NULL,
	[OUT_MBYTES] [float] NULL,
	[WIFI_CLIENTS] [int] NULL,
	[WIFI_GUESTS] [int] NULL,
	[LAST_REBOOT_UTC] [datetime] NULL,
	[LAST_POLL_REBOOT_UTC] [datetime] NULL,
	[TOTAL_POLLS] [float] NULL,
	[LAST_POLL_TIME_UTC] [datetime] NOT NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME_788B12BB-A9C0-422F-B449-6E7FF5C17A89] ON [VALNEVO_OMEGA_SLA_STATUS] ([MACHINE] ASC, [PORT] ASC)
"
            }.ToArray();
        }
    }
}
