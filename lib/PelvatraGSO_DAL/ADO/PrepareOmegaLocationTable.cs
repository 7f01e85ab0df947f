/*
 * Names VALNEVO_OMEGA_LOCATION with no schema, ties it to the OmegaLocationTable model for schema
 * checks and returns the table statement followed by the statement for its unique NAME index.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaLocationTable : PrepareSqlTables
    {
        public PrepareOmegaLocationTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_LOCATION") {}

        /// <summary>
        /// Returns the class name, OmegaLocationTable, taken through typeof so that it follows any
        /// rename.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaLocationTable).Name;
        }

        /// <summary>
        /// NAME is uniquely indexed. TZ holds a time zone's display name.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // CITY, REGION, COUNTRY and TZ are optional nvarchar(256) and DESCRIPTION is ntext;
            // MD5_CHECKSUM is 32 characters wide, the length of an MD5 digest written in hex.
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_LOCATION](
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
	[CITY] [nvarchar](256) NULL,
	[REGION] [nvarchar](256) NULL,
	[COUNTRY] [nvarchar](256) NULL,
	[TZ] [nvarchar](256) NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_8A2E6C14-B5D3-4E7F-9061-C4F2D8A3B517] ON [VALNEVO_OMEGA_LOCATION] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
