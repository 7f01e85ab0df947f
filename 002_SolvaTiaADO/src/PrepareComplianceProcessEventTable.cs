/*
 * Defines the process-event audit table for the PrepareSqlTables base class. The constructor
 * provides the connection string and table name, and GetSchemaCheckObjectName names the
 * ComplianceProcessEventTable model. GetCreationScript returns the table statement and then the
 * index statement.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceProcessEventTable : PrepareSqlTables
    {
        public PrepareComplianceProcessEventTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_PROCESS_EVENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceProcessEventTable);
        }

        protected override string[] GetCreationScript()
        {
            // IMAGE_FILE_NAME_VC1024 is the one nvarchar(1024) column and accepts values up to
            // 1024 characters, where the process and logon identifier columns are capped at 256.
            // EXIT_STATUS_VC256 and TOKEN_ELEVATION_TYPE_VC256 are also stored as text.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_PROCESS_EVENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_DOMAIN_VC256] [nvarchar](256) NULL,
	[LOGON_ID_VC256] [nvarchar](256) NULL,
	[PROCESS_ID_VC256] [nvarchar](256) NULL,
	[CREATOR_PROCESS_ID_VC256] [nvarchar](256) NULL,
	[IMAGE_FILE_NAME_VC1024] [nvarchar](1024) NULL,
	[TOKEN_ELEVATION_TYPE_VC256] [nvarchar](256) NULL,
	[EXIT_STATUS_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_10845CE6-9468-4C00-9FFB-F5473532CB1B] ON [VALNEVO_COMPLIANCE_AUDIT_PROCESS_EVENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
