/*
 * Provides the host-session audit table definition. The constructor sets the connection string and
 * the table name on the base class, and the schema-check name comes from the
 * ComplianceHostSessionTable type. The creation script holds a CREATE TABLE followed by a CREATE
 * INDEX.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceHostSessionTable : PrepareSqlTables
    {
        public PrepareComplianceHostSessionTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_HOST_SESSION")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceHostSessionTable);
        }

        protected override string[] GetCreationScript()
        {
            // The table has fourteen columns. The first eight, from UUID to REMARKS_TX1024, appear
            // in every audit table in this folder, and they are followed by six session fields,
            // all nullable nvarchar(256).
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_HOST_SESSION](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[USER_NAME_VC256] [nvarchar](256) NULL,
	[DOMAIN_VC256] [nvarchar](256) NULL,
	[LOGON_ID_VC256] [nvarchar](256) NULL,
	[SESSION_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_ADDRESS_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_A75A37DB-FA21-4B17-AFBD-25AA8851FA91] ON [VALNEVO_COMPLIANCE_AUDIT_HOST_SESSION] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
