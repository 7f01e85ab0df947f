/*
 * Describes the group-management audit table for the PrepareSqlTables base class. The constructor
 * fixes the connection string and the table name, and GetSchemaCheckObjectName names the
 * ComplianceGroupManagementTable model. GetCreationScript yields a CREATE TABLE followed by a
 * composite index on that table.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceGroupManagementTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name given here should match the name in both creation statements; otherwise
        /// this constructor's name and the script's table would differ.
        /// </summary>
        public PrepareComplianceGroupManagementTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_GROUP_MANAGEMENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceGroupManagementTable);
        }

        protected override string[] GetCreationScript()
        {
            // UUID is the primary key, so a second row with the same UUID is rejected on insert.
            // The three ATTRIBUTES columns are ntext and carry no 256-character cap, unlike the
            // nvarchar(256) columns, where longer strings fail with a truncation error under
            // default settings.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_GROUP_MANAGEMENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[GROUP_MGMT_TYPE_VC256] [nvarchar](256) NULL,
	[GROUP_TYPE_VC256] [nvarchar](256) NULL,
	[GROUP_SCOPE_VC256] [nvarchar](256) NULL,
	[PRIVILEGES_VC256] [nvarchar](256) NULL,
	[ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_DOMAIN_VC256] [nvarchar](256) NULL,
	[ACCOUNT_SID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[CALLER_LOGON_ID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[SAM_ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[SID_HISTORY_VC256] [nvarchar](256) NULL,
	[LOGON_HOURS_VC256] [nvarchar](256) NULL,
	[MEMBER_NAME_VC256] [nvarchar](256) NULL,
	[MEMBER_SID_VC256] [nvarchar](256) NULL,
	[ATTRIBUTES_TEXT_TX1024] [ntext] NULL,
	[ATTRIBUTES_NEW_VALUE_TX1024] [ntext] NULL,
	[ATTRIBUTES_OLD_VALUE_TX1024] [ntext] NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_C1CE4EAE-41CB-4433-941F-6345666360E5] ON [VALNEVO_COMPLIANCE_AUDIT_GROUP_MANAGEMENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
