/*
 * Supplies the license-product table to the PrepareSqlTables base, along with the model type name
 * for its schema check. Each row hangs off a license row through a MOTHER_UUID foreign key, so
 * VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH must be created first.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaLicenseProductTable
        : PrepareSqlTables
    {
        public PrepareOmegaLicenseProductTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_LICENSE_PRODUCT__DO_NOT_TOUCH")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaLicenseProductTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Where foreign keys are enforced, deleting a license row cascades to its product
            // rows. All count columns such as WINDOWS and UNIX are nullable int, and only UUID,
            // MOTHER_UUID and NAME are required.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_LICENSE_PRODUCT__DO_NOT_TOUCH](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[ABBREV] [nvarchar](256) NULL,
	[WINDOWS] [int] NULL,
	[WORKSTATION] [int] NULL,
	[UNIX] [int] NULL,
	[IP] [int] NULL,
	[AS400] [int] NULL,
	[CLUSTER] [int] NULL,
	[PRINTER] [int] NULL,
	[XENHOST] [int] NULL,
	[VMWARE_OBJECT] [int] NULL,
	[INTERNET_OBJECT] [int] NULL,
	[OFFICE365] [int] NULL,
	[SQLMI] [int] NULL,
	[LINK] [int] NULL,
	[EAP] [int] NULL,
	[GENERIC] [int] NULL,

	CONSTRAINT [FK_ARGENTOMEGA_OMEGALICENSEPRODUCT_OMEGALICENSE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH] ([UUID])
	ON DELETE CASCADE
)
", 
@"
CREATE INDEX [MOTHER_UUID_7A5FF692-3B9E-434E-9DE9-3C8B28339FCE] ON [VALNEVO_OMEGA_LICENSE_PRODUCT__DO_NOT_TOUCH] ([MOTHER_UUID] ASC)
"
            }.ToArray();
        }
    }
}
