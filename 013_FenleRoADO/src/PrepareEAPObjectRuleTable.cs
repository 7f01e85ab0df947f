/*
 * Supplies the name, model type name and creation DDL for the rule table that sits beneath
 * enterprise application objects, for use by the shared preparer.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    public class PrepareEAPObjectRuleTable : Common.PrepareSqlTables
    {
        public PrepareEAPObjectRuleTable(string connectionString) : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT_RULE")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(EAPObjectRuleTable).Name;
        }

        /// <summary>
        /// The foreign key references the enterprise application object table, so that table must
        /// be created first. ON DELETE CASCADE removes an object's rules along with it, and the
        /// index on MOTHER_UUID is created after the table.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT_RULE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[TOOLSET] [nvarchar](256) NULL,
	[RULE] [nvarchar](256) NULL,
	[USE_OUTSTANDING_EVENT] [bit] NOT NULL,
	[WEIGHT] [float] NULL,

	CONSTRAINT [FK_ARGENTATLAS_EAPOBJECTRULE_EAPOBJECT_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT] ([UUID])
	ON DELETE CASCADE
)
",
                @"
CREATE INDEX [MOTHER_UUID_F361082D-D113-4972-A92B-591D6F01E4B8] ON [VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT_RULE] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
