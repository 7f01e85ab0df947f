/*
 * Gives the PrepareSqlTables base the license table, which the license-product table's MOTHER_UUID
 * foreign key refers to, so this table must exist before that one. It combines the shared
 * create/modify audit columns with license state, flags and contact fields, and it is the only
 * table here whose script has no index.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ElreRen.Common;
using PelvatraOmega_DATA.ADO;
using PelvatraOmega_DATA.Models;

namespace ElreRen.ADO
{
    public class PrepareOmegaLicenseTable
        : PrepareSqlTables
    {
        /// <summary>
        /// The table name passed here also appears in the REFERENCES clause of
        /// PrepareOmegaLicenseProductTable, so renaming it means changing both.
        /// </summary>
        public PrepareOmegaLicenseTable(
            string connectionString)
            : base(connectionString, null, "VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaLicenseTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The script holds one statement, so no index is built. Every insert must supply the
            // NOT NULL columns: the audit times, MD5_CHECKSUM, APPLY_LICENSE_TIME_UTC,
            // EXPIRATION_UTC, IS_LITE_LICENSE, IS_PRODUCTION_LICENSE, DISABLE_CALLBACK and
            // LICENSE.
            return new List<string>() { @"
CREATE TABLE [VALNEVO_OMEGA_LICENSE__DO_NOT_TOUCH](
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
	[LICENSE_STATUS] [int] NULL,
	[LICENSED_MESSAGE] [ntext] NULL,
	[APPLY_LICENSE_TIME_UTC] [datetime] NOT NULL,
	[LICENSE_FILE_NAME] [nvarchar](256) NULL,
	[LICENSED_DOMAIN] [nvarchar](256) NULL,
	[LICENSED_SERVER] [ntext] NULL,
	[EXPIRATION_UTC] [datetime] NOT NULL,
	[LICENSED_PACKAGE] [nvarchar](256) NULL,
	[LICENSED_TIER] [ntext] NULL,
	[IS_LITE_LICENSE] [bit] NOT NULL,
	[IS_PRODUCTION_LICENSE] [bit] NOT NULL,
	[IS_PELVATRA_REPORTER_LICENSED] [bit] NULL,
	[IS_PELVATRA_SIEM_COMPLETE_LICENSED] [bit] NULL,
	[IS_TOTAL_APPLICATION_ASSURANCE_LICENSED] [bit] NULL,
	[CLOUD_SUBSCRIPTION_SIZE] [nvarchar](256) NULL,
	[DISABLE_CALLBACK] [bit] NOT NULL,
	[COMPANY] [nvarchar](256) NULL,
	[CONTACT] [nvarchar](256) NULL,
	[EMAIL] [nvarchar](256) NULL,
	[PHONE] [nvarchar](256) NULL,
	[ADDRESS_1] [nvarchar](256) NULL,
	[ADDRESS_2] [nvarchar](256) NULL,
	[CITY] [nvarchar](256) NULL,
	[STATE] [nvarchar](256) NULL,
	[ZIPCODE] [nvarchar](256) NULL,
	[COUNTRY] [nvarchar](256) NULL,
	[SALEREP] [nvarchar](256) NULL,
	[LICENSE] [ntext] NOT NULL
)
"
            }.ToArray();
        }
    }
}
