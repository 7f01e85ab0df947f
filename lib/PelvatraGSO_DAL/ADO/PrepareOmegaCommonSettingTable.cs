/*
 * Names the VALNEVO_OMEGA_COMMON_SETTING table with no schema, links it by class name to the
 * OmegaCommonSettingTable model for schema checks, and supplies the statements that create it. The
 * statements come back as two array items, the table first and then its unique index, because the
 * index refers to a table that must already exist.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaCommonSettingTable : PrepareSqlTables
    {
        public PrepareOmegaCommonSettingTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_COMMON_SETTING") {}

        /// <summary>
        /// Returns the model's class name, OmegaCommonSettingTable, rather than the SQL table name.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaCommonSettingTable).Name;
        }

        /// <summary>
        /// Settings shared by the product's modules, keyed by KEY_NAME (uniquely indexed), so a
        /// change updates the existing row.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_COMMON_SETTING](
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
	[KEY_NAME] [nvarchar](256) NOT NULL,
	[KEY_VALUE] [ntext] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_0C5D8E3A-7B29-4F16-8D4E-B2A6C9F1E375] ON [VALNEVO_OMEGA_COMMON_SETTING] ([KEY_NAME] ASC)
"
            }.ToArray();
        }
    }
}
