/*
 * Supplies the name, model type name and creation DDL for the enterprise application object table,
 * whose rows hang under entity rows, for use by the shared preparer.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    public class PrepareEAPObjectTable : Common.PrepareSqlTables
    {
        public PrepareEAPObjectTable(string connectionString) : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EAPObjectTable).Name;
        }

        /// <summary>
        /// VALNEVO_CMDBX_ENTITY must exist before this script runs, and this table must exist
        /// before the rule table that references it. Deleting an entity cascades to its objects,
        /// and from there to their rules.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[DEVICE] [nvarchar](256) NOT NULL,
	[WEIGHT] [float] NULL,
	[OPTION] [int] NOT NULL,
	[THRESHOLD] [float] NULL,
	[ONE_UP_ALL_UP] [bit] NULL,

	CONSTRAINT [FK_ARGENTATLAS_EAPOBJECT_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
                @"
CREATE INDEX [MOTHER_UUID_F0E3A9BC-40C1-4139-9F0E-4916C877BC51] ON [VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
