/*
 * Defines the Kerberos authentication audit table for the PrepareSqlTables base class. The
 * constructor supplies the connection string and table name, GetSchemaCheckObjectName returns the
 * name of the ComplianceKerberosAuthTable type, and GetCreationScript returns the table and index
 * statements in that order.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceKerberosAuthTable : PrepareSqlTables
    {
        /// <summary>
        /// The second base argument is passed as null, as in every sibling table class in this
        /// folder.
        /// </summary>
        public PrepareComplianceKerberosAuthTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_KERBEROS_AUTH")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceKerberosAuthTable);
        }

        protected override string[] GetCreationScript()
        {
            // The index key is MACHINE_VC256 and then EVENT_TIME_UTC, so a filter on one machine
            // can seek and read its rows in time order, while a filter on time alone cannot use
            // the leading column. Ports, result codes and certificate serial numbers are all
            // stored as nvarchar(256) text, not as numbers.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_KERBEROS_AUTH](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[USERNAME_VC256] [nvarchar](256) NULL,
	[REALM_NAME_VC256] [nvarchar](256) NULL,
	[USER_ID_VC256] [nvarchar](256) NULL,
	[SERVICE_NAME_VC256] [nvarchar](256) NULL,
	[SERVICE_ID_VC256] [nvarchar](256) NULL,
	[CLIENT_HOSTNAME_VC256] [nvarchar](256) NULL,
	[CLIENT_ADDRESS_VC256] [nvarchar](256) NULL,
	[CLIENT_PORT_VC256] [nvarchar](256) NULL,
	[TICKET_OPTIONS_VC256] [nvarchar](256) NULL,
	[RESULT_CODE_VC256] [nvarchar](256) NULL,
	[RESULT_CODE_TEXT_VC256] [nvarchar](256) NULL,
	[ENCRYPTION_TYPE_VC256] [nvarchar](256) NULL,
	[PRE_AUTH_TYPE_VC256] [nvarchar](256) NULL,
	[CERT_ISSUER_VC256] [nvarchar](256) NULL,
	[CERT_SN_VC256] [nvarchar](256) NULL,
	[CERT_THUMBPRINT_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_F1186D07-348D-4162-B0BF-CC817BC7336C] ON [VALNEVO_COMPLIANCE_AUDIT_KERBEROS_AUTH] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
