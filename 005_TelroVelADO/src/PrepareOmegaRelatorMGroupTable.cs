/*
 * Provides the DDL for the relator monitoring-group child table, passing connection string, schema
 * and table name to the base class. The four statements in GetCreationScript depend on each other
 * in order: every ALTER and the index need the table made by the first statement, and the CHECK
 * CONSTRAINT statement must name the same key as the ADD step.
 */
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// Holds the monitoring groups of a relator. MOTHER_UUID links each row to one
    /// VALNEVO_OMEGA_RELATOR record.
    /// </summary>
    public class PrepareOmegaRelatorMGroupTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorMGroupTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_MGROUP")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorMGroupTable).Name;


        protected override string[] GetCreationScript()
        {
            // BACKUP_ENGINES and EXCLUDE_NODES are nullable nvarchar(max), while MGROUP and ENGINE
            // are required and capped at 256 characters. No DEFAULT clauses exist, so an insert
            // that leaves out USE_LOCAL_ENGINE or any other NOT NULL column fails.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_MGROUP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[MGROUP] [nvarchar](256) NOT NULL,
	[ENGINE] [nvarchar](256) NOT NULL,
	[BACKUP_ENGINES] [nvarchar](max) NULL,
	[USE_LOCAL_ENGINE] [bit] NOT NULL,
	[EXCLUDE_NODES] [nvarchar](max) NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_MGROUP] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORMGROUP_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_MGROUP] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORMGROUP_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_MGROUP] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
