/*
 * Supplies the system-event audit table to the PrepareSqlTables base class. The constructor sets
 * the connection string and table name, and the two overrides return the model type name and the
 * table and index statements.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceSystemEventTable : PrepareSqlTables
    {
        public PrepareComplianceSystemEventTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_SYSTEM_EVENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return nameof(ComplianceSystemEventTable);
        }

        protected override string[] GetCreationScript()
        {
            // Only SYSTEM_EVENT_TYPE_VC256 is added to the eight shared columns. MACHINE_VC256 is
            // the only string column declared NOT NULL, so an insert that omits it fails, and
            // every row names a machine for the index to sort on.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_SYSTEM_EVENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[SYSTEM_EVENT_TYPE_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_19A81D86-2A6D-484E-B0A7-EEB425EC8F0D] ON [VALNEVO_COMPLIANCE_AUDIT_SYSTEM_EVENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
