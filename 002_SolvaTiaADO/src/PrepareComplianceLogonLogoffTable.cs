/*
 * Supplies the logon and logoff audit table to the PrepareSqlTables base class. The constructor
 * sets the connection string and the table name, GetSchemaCheckObjectName names the
 * ComplianceLogonLogoffTable model, and GetCreationScript returns CREATE TABLE followed by CREATE
 * INDEX.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceLogonLogoffTable : PrepareSqlTables
    {
        public PrepareComplianceLogonLogoffTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_LOGON_LOGOFF")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceLogonLogoffTable);
        }

        protected override string[] GetCreationScript()
        {
            // Besides EVENT_TIME_UTC, this table has a second datetime column,
            // LOGOFF_EVENT_TIME_UTC, and an int column, LOGON_STATUS_INT. A datetime stores no
            // time zone and rounds to steps of .000, .003 or .007 seconds, so finer times lose
            // precision. SOURCE_PORT and ERROR_CODE are text, not numbers.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_LOGON_LOGOFF](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[USERNAME_VC256] [nvarchar](256) NULL,
	[CLIENT_MC_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_HOST_NAME_VC256] [nvarchar](256) NULL,
	[USER_SID_VC256] [nvarchar](256) NULL,
	[LOGON_ID_VC256] [nvarchar](256) NULL,
	[DOMAIN_VC256] [nvarchar](256) NULL,
	[LOGON_TYPE_VC256] [nvarchar](256) NULL,
	[LOGON_PROCESS_VC256] [nvarchar](256) NULL,
	[AUTHENTICATION_PACKAGE_VC256] [nvarchar](256) NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[CALLER_LOGON_ID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[SOURCE_PORT_VC256] [nvarchar](256) NULL,
	[ERROR_CODE_VC256] [nvarchar](256) NULL,
	[ERROR_CODE_TEXT_VC256] [nvarchar](256) NULL,
	[LOGON_STATUS_INT] [int] NULL,
	[LOGOFF_EVENT_TIME_UTC] [datetime] NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_A86B90E5-0989-49B8-8BC3-16024733ACBF] ON [VALNEVO_COMPLIANCE_AUDIT_LOGON_LOGOFF] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
