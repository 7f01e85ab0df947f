/*
 * Builds the two-statement script for PELVATRA_OMEGA_RDL: the table first, then a unique index on
 * NAME that needs the table to exist.
 */
using System.Collections.Generic;
using System.Linq;
using TelroVel.Common;
using TelroVel.Utility;
using PelvatraOmega_DATA.Models;

namespace TelroVel.ADO
{
    /// <summary>
    /// Layout templates. This table takes the PELVATRA prefix, and no key here links it to the
    /// report tables.
    /// </summary>
    public class PrepareOmegaRDLTable : PrepareSqlTables
    {
        public PrepareOmegaRDLTable(string connectionString)
            : base(connectionString, "dbo", "PELVATRA_OMEGA_RDL")
        { }

        /// <summary>
        /// Resolves to "OmegaRDLTable", so renaming that model class changes this string.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaRDLTable).Name; }

        /// <summary>
        /// RDL is nvarchar(max), so template bodies have no length cap, while NAME is limited to
        /// 256 characters and must be unique. BUILT_IN is NOT NULL with no default, so every insert
        /// must set it.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>
            {
@"
CREATE TABLE [dbo].[PELVATRA_OMEGA_RDL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime2](7) NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime2](7) NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[RDL] [nvarchar](max) NULL,
	[BUILT_IN] [bit] NOT NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME] ON [dbo].[PELVATRA_OMEGA_RDL] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
