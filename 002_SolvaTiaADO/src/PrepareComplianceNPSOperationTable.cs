/*
 * Defines the NPS operation audit table for the PrepareSqlTables base class. The constructor
 * passes the connection string, a null argument and the table name, and GetSchemaCheckObjectName
 * returns the ComplianceNPSOperationTable type name as fixed at compile time. GetCreationScript
 * returns two statements: the table, then a composite index on MACHINE_VC256 and EVENT_TIME_UTC.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceNPSOperationTable : PrepareSqlTables
    {
        /// <summary>
        /// The table name string is repeated in both SQL statements below, so renaming the table
        /// means changing all three places.
        /// </summary>
        public PrepareComplianceNPSOperationTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_NPS_OPERATION")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceNPSOperationTable);
        }

        protected override string[] GetCreationScript()
        {
            // This table has forty columns. The NAS IPv4 and IPv6 addresses go in separate
            // nullable text columns, so a row can hold either one, both or neither. REASON_TX1024
            // and HELP_URL_TX1024 are ntext, which SQL Server does not allow as an index key
            // column and does not compare with the = operator without a conversion. Every column
            // except UUID and MACHINE_VC256 accepts NULL.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_NPS_OPERATION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[CALLER_CANONICAL_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_DOMAIN_VC256] [nvarchar](256) NULL,
	[ACCOUNT_SID_VC256] [nvarchar](256) NULL,
	[CANONICAL_NAME_VC256] [nvarchar](256) NULL,
	[OS_VERSION_VC256] [nvarchar](256) NULL,
	[CALLED_STATION_VC256] [nvarchar](256) NULL,
	[CALLING_STATION_VC256] [nvarchar](256) NULL,
	[NAS_IPV4_ADDRESS_VC256] [nvarchar](256) NULL,
	[NAS_IPV6_ADDRESS_VC256] [nvarchar](256) NULL,
	[NAS_IDENTIFIER_VC256] [nvarchar](256) NULL,
	[NAS_PORT_TYPE_VC256] [nvarchar](256) NULL,
	[NAS_PORT_VC256] [nvarchar](256) NULL,
	[CLIENT_MC_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_HOST_NAME_VC256] [nvarchar](256) NULL,
	[REQUEST_POLICY_NAME_VC256] [nvarchar](256) NULL,
	[NETWORK_POLICY_NAME_VC256] [nvarchar](256) NULL,
	[AUTHENTICATION_PROVIDER_VC256] [nvarchar](256) NULL,
	[AUTHENTICATION_SERVER_VC256] [nvarchar](256) NULL,
	[AUTHENTICATION_TYPE_VC256] [nvarchar](256) NULL,
	[EAP_TYPE_VC256] [nvarchar](256) NULL,
	[ACCOUNT_SESSION_ID_VC256] [nvarchar](256) NULL,
	[RESULT_VC256] [nvarchar](256) NULL,
	[SESSION_IDENTIFIER_VC256] [nvarchar](256) NULL,
	[REASON_CODE_VC256] [nvarchar](256) NULL,
	[REASON_TX1024] [ntext] NULL,
	[EXTENDED_RESULT_VC256] [nvarchar](256) NULL,
	[HELP_URL_TX1024] [ntext] NULL,
	[SYSTEM_HEALTH_VLD_RESULT_VC256] [nvarchar](256) NULL,
	[QUARANTINE_GRACE_TIME_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_C2C62D13-9F21-455E-9781-5B3A84B77A42] ON [VALNEVO_COMPLIANCE_AUDIT_NPS_OPERATION] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
