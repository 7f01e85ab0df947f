/*
 * Names VALNEVO_OMEGA_GSO with no schema, ties it to the OmegaGSOTable model for schema checks and
 * returns its creation statements, the table and then a unique index on NAME.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaGSOTable : PrepareSqlTables
    {
        public PrepareOmegaGSOTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_GSO") {}

        /// <summary>
        /// Uses typeof rather than a literal, so the returned name follows any rename of
        /// OmegaGSOTable.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaGSOTable).Name;
        }

        /// <summary>
        /// NAME is uniquely indexed. DENIED, READ_ONLY and READ_WRITE hold comma-separated account
        /// lists; an empty list is stored as NULL.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The three list columns are ntext, so a list has no 256-character cap; the audit
            // columns, MD5_CHECKSUM and the server-filled ROWVERSION timestamp match the other GSO
            // tables.
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_GSO](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[DENIED] [ntext] NULL,
	[READ_ONLY] [ntext] NULL,
	[READ_WRITE] [ntext] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_5E0C4B8A-2F31-4D6A-9C1E-7B3D2A6F0E14] ON [VALNEVO_OMEGA_GSO] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
