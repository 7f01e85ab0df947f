using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroVel.ADO
{
    /// <summary>
    /// One row per rule, each tied to a single VALNEVO_OMEGA_RELATOR record by MOTHER_UUID.
    /// </summary>
    public class PrepareOmegaRelatorRuleTable : PrepareSqlTables
    {
        public PrepareOmegaRelatorRuleTable(string connectionString) : base(connectionString,  "dbo",  "VALNEVO_OMEGA_RELATOR_RULE")
        {

        }
        public override string GetSchemaCheckObjectName() => typeof(OmegaRelatorRuleTable).Name;


        /// <summary>
        /// Runs in list order. The foreign key needs VALNEVO_OMEGA_RELATOR to exist, so that table
        /// must be created first.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Deleting a relator deletes its rules through ON DELETE CASCADE.
            return new List<string> {
    
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[RULE] [nvarchar](256) NOT NULL,
	[ASSEMBLY_PREFIX] [nvarchar](256) NULL,
	[PARAMETERS] [nvarchar](max) NULL,
	[ACTION] [nvarchar](256) NULL,
	[FIRE_EVENT_ALWAYS] [bit] NOT NULL,
	[ACTION_OUTPUT_AS_RCA] [bit] NOT NULL,
	[PREREQUISITE] [bit] NOT NULL
)
",


@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RULE] WITH CHECK ADD CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORRULE_OMEGARELATOR_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
REFERENCES [dbo].[VALNEVO_OMEGA_RELATOR] ([UUID])
ON DELETE CASCADE
",

@"
ALTER TABLE [dbo].[VALNEVO_OMEGA_RELATOR_RULE] CHECK CONSTRAINT [FK_ARGENTOMEGA_OMEGARELATORRULE_OMEGARELATOR_MOTHER_UUID]
",


     @"
CREATE INDEX [MOTHER_UUID] ON [dbo].[VALNEVO_OMEGA_RELATOR_RULE] ([MOTHER_UUID] ASC)
"         }.ToArray();
        }
    }
}
