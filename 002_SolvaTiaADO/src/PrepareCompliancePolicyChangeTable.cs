/*
 * Supplies the policy-change audit table to the PrepareSqlTables base class. The constructor
 * records the connection string and the table name, GetSchemaCheckObjectName returns the name of
 * the CompliancePolicyChangeTable model, and GetCreationScript returns the CREATE TABLE statement
 * and then the CREATE INDEX statement.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareCompliancePolicyChangeTable : PrepareSqlTables
    {
        public PrepareCompliancePolicyChangeTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_POLICY_CHANGE")
        { }

        /// <summary>
        /// The return value is a compile-time constant, so it does not depend on the database or
        /// the connection string.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return nameof(CompliancePolicyChangeTable);
        }

        protected override string[] GetCreationScript()
        {
            // Password and lockout settings such as MIN_PASSWORD_AGE_VC256 and
            // LOCKOUT_THRESHOLD_VC256 are stored as text. Sorting or comparing them in SQL
            // therefore follows string order, where '10' sorts before '9', unless they are
            // converted first. MODIFIED_PROPS_TX1024 is the only ntext column besides
            // REMARKS_TX1024.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_POLICY_CHANGE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[CALLER_LOGON_ID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[PRIVILEGES_VC256] [nvarchar](256) NULL,
	[MIN_PASSWORD_AGE_VC256] [nvarchar](256) NULL,
	[MAX_PASSWORD_AGE_VC256] [nvarchar](256) NULL,
	[FORCE_LOGOFF_VC256] [nvarchar](256) NULL,
	[LOCKOUT_THRESHOLD_VC256] [nvarchar](256) NULL,
	[LOCKOUT_OBSERV_WINDOW_VC256] [nvarchar](256) NULL,
	[LOCKOUT_DURATION_VC256] [nvarchar](256) NULL,
	[PASSWORD_PROP_VC256] [nvarchar](256) NULL,
	[MIN_PASSWORD_LENGTH_VC256] [nvarchar](256) NULL,
	[PASSWORD_HIST_LENGTH_VC256] [nvarchar](256) NULL,
	[MACH_ACCOUNT_QUOTA_VC256] [nvarchar](256) NULL,
	[MIXED_DOMAIN_MODE_VC256] [nvarchar](256) NULL,
	[DOMAIN_BEHAV_VERSION_VC256] [nvarchar](256) NULL,
	[OEM_INFO_VC256] [nvarchar](256) NULL,
	[MODIFIED_PROPS_TX1024] [ntext] NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_B7924C32-CB69-4950-BDC8-2FC9AFA05D7C] ON [VALNEVO_COMPLIANCE_AUDIT_POLICY_CHANGE] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
