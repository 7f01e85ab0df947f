using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaSecurityTable : PrepareSqlTables
    {
        public PrepareOmegaSecurityTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_SECURITY") {}

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaSecurityTable).Name;
        }

        /// <summary>
        /// One row names the group of an object, or of one folder under a folder object
        /// (FOLDER_PATH, NULL for its top). GSO holds the group's name only; there is no foreign
        /// key to VALNEVO_OMEGA_GSO.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_SECURITY](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[OBJECT_GUID] [uniqueidentifier] NOT NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[GSO] [nvarchar](256) NULL
)
", @"
CREATE INDEX [OBJECT_GUID_3B7F1D92-6C4E-4F0A-8E25-1A9D6B4C7E30] ON [VALNEVO_OMEGA_SECURITY] ([OBJECT_GUID] ASC)
"
            }.ToArray();
        }
    }
}
