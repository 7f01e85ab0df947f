/*
 * Supplies the name, model type name and creation DDL for the table of URLs attached to entity
 * rows, for use by the shared preparer.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    public class PrepareInternetObjectUrlsTable : Common.PrepareSqlTables
    {
        public PrepareInternetObjectUrlsTable(string connectionString) : base(connectionString, null, "VALNEVO_CMDBX_ENTITY_INTERNET_OBJECT_URL")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(InternetObjectUrlsTable).Name;
        }

        /// <summary>
        /// VALNEVO_CMDBX_ENTITY must already exist for the foreign key. Deleting an entity cascades
        /// to its URLs, and the index on MOTHER_UUID is created after the table.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CMDBX_ENTITY_INTERNET_OBJECT_URL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[URL] [nvarchar](256) NULL,
	[RANK] [int] NOT NULL,

	CONSTRAINT [FK_ARGENTATLAS_INTERNETOBJECTURLS_ENTITY_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_CMDBX_ENTITY] ([UUID])
	ON DELETE CASCADE
)
",
                @"
CREATE INDEX [MOTHER_UUID_33F4E0F8-5343-408C-8A43-33CA72D43DE3] ON [VALNEVO_CMDBX_ENTITY_INTERNET_OBJECT_URL] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
