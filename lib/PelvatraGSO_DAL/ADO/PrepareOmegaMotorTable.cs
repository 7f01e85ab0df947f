/*
 * Names VALNEVO_OMEGA_MOTOR with no schema, ties it to the OmegaMotorTable model for schema checks
 * and returns its two creation statements, the table first because the unique index on NAME is
 * built on it.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraGSO_DAL.Common;
using PelvatraGSO_DATA.Models;

namespace PelvatraGSO_DAL.ADO
{
    public class PrepareOmegaMotorTable : PrepareSqlTables
    {
        public PrepareOmegaMotorTable(string connectionString) : base(connectionString, null, "VALNEVO_OMEGA_MOTOR") {}

        /// <summary>
        /// The schema-check name is the model class name, OmegaMotorTable, not VALNEVO_OMEGA_MOTOR.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaMotorTable).Name;
        }

        /// <summary>
        /// NAME is uniquely indexed. NETBIOS, HOME_PATH and SHARE locate the motor's machine and
        /// its installation.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // NETBIOS, HOME_PATH and SHARE may each be NULL and none is longer than 256
            // characters; only NAME and the audit columns must be filled.
            return new List<string> { @"
CREATE TABLE [VALNEVO_OMEGA_MOTOR](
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
	[NETBIOS] [nvarchar](256) NULL,
	[HOME_PATH] [nvarchar](256) NULL,
	[SHARE] [nvarchar](256) NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_6F93C2B7-1E4A-4D85-A0B6-93E5F1C7D248] ON [VALNEVO_OMEGA_MOTOR] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
