/*
 * Defines the scheduled-task event audit table for the PrepareSqlTables base class. The
 * constructor passes the connection string and the table name, GetSchemaCheckObjectName returns
 * the ComplianceTaskEventTable type name, and GetCreationScript returns CREATE TABLE and then
 * CREATE INDEX.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceTaskEventTable : PrepareSqlTables
    {
        public PrepareComplianceTaskEventTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_TASK_EVENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceTaskEventTable);
        }

        protected override string[] GetCreationScript()
        {
            // FILE_NAME_VC1024 and COMMAND_VC1024 accept 1024 characters, and TASK_CONTENT_TX1024
            // is ntext. DATE_VC256 and TIME_VC256 are plain text, separate from the datetime
            // column EVENT_TIME_UTC, so SQL Server does not check that they hold valid dates or
            // times.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_TASK_EVENT](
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
	[TASK_NAME_VC256] [nvarchar](256) NULL,
	[TASK_CONTENT_TX1024] [ntext] NULL,
	[FILE_NAME_VC1024] [nvarchar](1024) NULL,
	[COMMAND_VC1024] [nvarchar](1024) NULL,
	[TRIGGER_VC256] [nvarchar](256) NULL,
	[DATE_VC256] [nvarchar](256) NULL,
	[TIME_VC256] [nvarchar](256) NULL,
	[FLAGS_VC256] [nvarchar](256) NULL,
	[TARGET_USER_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_B812880D-8FE1-44DA-AC5D-80F8B82A2D82] ON [VALNEVO_COMPLIANCE_AUDIT_TASK_EVENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
