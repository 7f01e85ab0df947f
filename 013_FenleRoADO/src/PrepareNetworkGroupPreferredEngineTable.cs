/*
 * Supplies the DDL for VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE, which links a network group to
 * ENGINE names with an integer RANK. GetCreationScript returns the table with its cascading
 * foreign key, then a non-unique index on MOTHER_UUID.
 */
using System.Collections.Generic;
using System.Linq;
using FenleRo.Common;
using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    /// <summary>
    /// Child of VALNEVO_NETWORK_GROUP. Its script fails unless that table already exists.
    /// </summary>
    public class PrepareNetworkGroupPreferredEngineTable : PrepareSqlTables
    {
        public PrepareNetworkGroupPreferredEngineTable(string connectionString) :
            base(connectionString, null, "VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(NetworkGroupPreferredEngineTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // ENGINE and RANK are both NOT NULL, but no constraint keeps them unique within one
            // group, so two rows under the same MOTHER_UUID may share a RANK. Deleting the parent
            // group row also deletes these rows.
            return new List<string> { @"
CREATE TABLE [VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ENGINE] [nvarchar](256) NOT NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_WELVOTO_NETWORKGROUPPREFERREDENGINE_NETWORKGROUP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_NETWORK_GROUP] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_5368F2BB-E6F3-441B-B289-50E346A2150E] ON [VALNEVO_NETWORK_GROUP_PREFERRED_ENGINE] ([MOTHER_UUID] ASC)
" }.ToArray();
        }
    }
}
