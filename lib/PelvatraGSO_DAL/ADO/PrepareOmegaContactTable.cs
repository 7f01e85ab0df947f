/*
 * Names the VALNEVO_OMEGA_CONTACT table with no schema, ties it by class name to the
 * OmegaContactTable model for schema checks, and returns the two SQL Server statements that build
 * it, the table before its index.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaContactTable : PrepareSqlTables
    {
        public PrepareOmegaContactTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_CONTACT") {}

        /// <summary>
        /// The name comes from typeof, so renaming the model class changes the value returned here.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaContactTable).Name;
        }

        /// <summary>
        /// NAME is uniquely indexed; it is the name of the location whose contact the row holds.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Only NAME and the audit columns are NOT NULL; every contact detail is an optional
            // nvarchar(256) and DESCRIPTION is ntext, so a row can hold a name alone.
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_CONTACT](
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
	[DESCRIPTION] [ntext] NULL,
	[POINT_OF_CONTACT] [nvarchar](256) NULL,
	[SYSTEM_OWNER] [nvarchar](256) NULL,
	[SECURITY_OFFICER] [nvarchar](256) NULL,
	[CONTACT_EMAIL] [nvarchar](256) NULL,
	[CONTACT_PHONE] [nvarchar](256) NULL,
	[RDP] [nvarchar](256) NULL,
	[SUPPORT_URL] [nvarchar](256) NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_D41B7E09-3A6C-4F28-B95E-0E7C2A4D8F61] ON [VALNEVO_OMEGA_CONTACT] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
