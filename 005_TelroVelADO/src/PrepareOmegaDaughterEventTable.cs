/*
 * Defines the VALNEVO_OMEGA_DAUGHTER_EVENT table by returning two separate script entries: its
 * CREATE TABLE statement, then a non-unique index on MACHINE.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    public class PrepareOmegaDaughterEventTable : PrepareSqlTables
    {
        public PrepareOmegaDaughterEventTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_DAUGHTER_EVENT")
        { }

        /// <summary>
        /// typeof(...).Name gives the bare class name "OmegaDaughterEventTable", without its
        /// namespace.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaDaughterEventTable).Name; }

        /// <summary>
        /// No column has a default value, so every insert must supply UUID, MACHINE, EVENT_TIME_UTC
        /// and FIRE_INDIVIDUAL.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_DAUGHTER_EVENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[RELATOR] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[VENDOR] [nvarchar](256) NULL,
	[EVENT_TIME_UTC] [datetime2](7) NOT NULL,
	[FIRE_INDIVIDUAL] [bit] NOT NULL
)
",
@"
CREATE INDEX [IX_NAME] ON [dbo].[VALNEVO_OMEGA_DAUGHTER_EVENT] ([MACHINE] ASC)
"
            }.ToArray();
        }
    }
}
