/*
 * Supplies the SQL Server definition of the file-system audit table to the PrepareSqlTables base
 * class. The constructor passes the connection string, a null second argument and the table name
 * to the base constructor. GetSchemaCheckObjectName reports the model type's name, and
 * GetCreationScript returns the statements that build the table and its index. This class only
 * returns values and runs no statement itself.
 */
using System.Collections.Generic;
using SolvaTia.Common;
using PelvatraSIEM_DATA.Models;

namespace SolvaTia.ADO
{
    public class PrepareComplianceFileSystemTable : PrepareSqlTables
    {
        public PrepareComplianceFileSystemTable(string connectionString)
            : base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_FILE_SYSTEM")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // nameof is resolved at compile time to the simple type name, so renaming the model
            // type changes this string; the PelvatraSIEM_DATA.Models using directive is what lets
            // it resolve.
            return nameof(ComplianceFileSystemTable);
        }

        protected override string[] GetCreationScript()
        {
            // Each call builds a new array of two statements, the table first and then the index.
            // The index statement names the table, so if the statements run in array order the
            // table already exists when the index needs it.
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_FILE_SYSTEM](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[OBJECT_SERVER_VC256] [nvarchar](256) NULL,
	[OPERATION_TYPE_VC256] [nvarchar](256) NULL,
	[OBJECT_TYPE_VC256] [nvarchar](256) NULL,
	[OBJECT_NAME_VC256] [nvarchar](256) NULL,
	[HANDLE_ID_VC256] [nvarchar](256) NULL,
	[OPERATION_ID_VC256] [nvarchar](256) NULL,
	[PRIMARY_USER_NAME_VC256] [nvarchar](256) NULL,
	[PRIMARY_DOMAIN_VC256] [nvarchar](256) NULL,
	[PRIMARY_LOGIN_ID_VC256] [nvarchar](256) NULL,
	[CLIENT_USER_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_DOMAIN_VC256] [nvarchar](256) NULL,
	[CLIENT_LOGIN_ID_VC256] [nvarchar](256) NULL,
	[RESTRICTED_SID_COUNT_VC256] [nvarchar](256) NULL,
	[ACCESSES_TX1024] [ntext] NULL,
	[PROCESS_ID_VC256] [nvarchar](256) NULL,
	[PROCESS_NAME_VC256] [nvarchar](256) NULL,
	[PRIVILEGES_VC256] [nvarchar](256) NULL,
	[TRANSACTION_ID_VC256] [nvarchar](256) NULL,
	[CLIENT_MC_NAME_VC256] [nvarchar](256) NULL,
	[CLIENT_HOST_NAME_VC256] [nvarchar](256) NULL,
	[ACCESS_MASK_VC256] [nvarchar](256) NULL
)
",

                @"
CREATE INDEX [IX_MACHINE_A98F446A-004E-465B-B06F-85DD17A90A17] ON [VALNEVO_COMPLIANCE_AUDIT_FILE_SYSTEM] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"

            }.ToArray();
        }
    }
}
