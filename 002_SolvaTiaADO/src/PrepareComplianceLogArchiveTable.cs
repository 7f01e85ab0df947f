/*
 * Defines nine schema-preparation classes for compliance audit data, one per SQL Server table,
 * each subclassing PrepareSqlTables. Each constructor hands the base its connection string, a null
 * second argument and the table name. GetSchemaCheckObjectName reports the simple name of a
 * matching model type, and GetCreationScript returns a CREATE TABLE statement followed by one
 * CREATE INDEX. Every table keys rows by a UUID primary key and requires a non-null machine name.
 * The share DACL table references the share table through a foreign key, so the share table has to
 * be created first.
 */
using PelvatraSIEM_DATA.Models;
using SolvaTia.Common;
using System.Collections.Generic;
using System.Linq;

namespace SolvaTia.ADO
{
    /// <summary>
    /// Only UUID and MACHINE_VC256 are NOT NULL, so an archived log entry can be stored with every
    /// event field empty.
    /// </summary>
    public class PrepareComplianceLogArchiveTable : PrepareSqlTables
    {
        public PrepareComplianceLogArchiveTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_LOG_ARCHIVE")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // Returns the short type name, e.g. "ComplianceLogArchiveTable", not the SQL table
            // name passed to the base; the two strings differ in every class here.
            return typeof(ComplianceLogArchiveTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Wrapping the array in a List and calling ToArray yields a new array with the same
            // two statements in the same order. The index statement follows the table statement
            // because CREATE INDEX fails on a table that does not exist yet. The composite
            // (MACHINE_VC256, EVENT_TIME_UTC) index lets a query seek one machine and then scan a
            // time range; a filter on time alone cannot seek on it.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_LOG_ARCHIVE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[LOG_NAME_VC256] [nvarchar](256) NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_RECNUM_INT] [int] NULL,
	[EVENT_ID_INT] [int] NULL,
	[LOG_TYPE_VC256] [nvarchar](256) NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[EVENT_SEVERITY_VC256] [nvarchar](256) NULL,
	[EVENT_SOURCE_VC256] [nvarchar](256) NULL,
	[EVENT_CATEGORY_VC256] [nvarchar](256) NULL,
	[EVENT_USER_VC256] [nvarchar](256) NULL,
	[USER_DATA_TX1024] [ntext] NULL,
	[DESCRIPTION_TX1024] [ntext] NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_BCF1A7B3-AE43-4905-9EF1-24F7421AC0C2] ON [VALNEVO_COMPLIANCE_LOG_ARCHIVE] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// MACHINE_VC256 and HOTFIX_ID_VC256 are both required, but no unique constraint covers the
    /// pair, so repeated rows for one hotfix on one machine are accepted.
    /// </summary>
    public class PrepareComplianceHotfixTable : PrepareSqlTables
    {
        public PrepareComplianceHotfixTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_INSTALLED_HOTFIX")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceHotfixTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index covers the machine column only, so per-machine lookups can seek, while
            // ordering by INSTALLED_ON_UTC still needs a sort.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_INSTALLED_HOTFIX](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[HOTFIX_ID_VC256] [nvarchar](256) NOT NULL,
	[INSTALLED_BY_VC256] [nvarchar](256) NULL,
	[INSTALLED_ON_UTC] [datetime] NULL,
	[DESCRIPTION_TX1024] [ntext] NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_04020CD3-1BCC-4F4F-9837-0AB9E5C784E0] ON [VALNEVO_COMPLIANCE_AUDIT_INSTALLED_HOTFIX] ([MACHINE_VC256] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// DISPLAY_NAME_VC256 and the MSI bit are NOT NULL with no default, so an insert that omits
    /// either one fails.
    /// </summary>
    public class PrepareComplianceMSITable : PrepareSqlTables
    {
        public PrepareComplianceMSITable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_INSTALLED_MSI")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceMSITable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Same single-column machine index as the hotfix table; nothing prevents duplicate
            // rows for a product on one machine.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_INSTALLED_MSI](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[DISPLAY_NAME_VC256] [nvarchar](256) NOT NULL,
	[DISPLAY_VERSION_VC256] [nvarchar](256) NULL,
	[INSTALL_LOCATION_VC256] [nvarchar](256) NULL,
	[PUBLISHER_VC256] [nvarchar](256) NULL,
	[INSTALLED_ON_UTC] [datetime] NULL,
	[MSI] [bit] NOT NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_5F717E23-D693-4163-B265-0E13EB322FFC] ON [VALNEVO_COMPLIANCE_AUDIT_INSTALLED_MSI] ([MACHINE_VC256] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// CORE_UUID is nullable and carries no foreign key, so its value is not checked against any
    /// other table.
    /// </summary>
    public class PrepareComplianceShareAccessTable : PrepareSqlTables
    {
        public PrepareComplianceShareAccessTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_SHARE_ACCESS")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceShareAccessTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Uses the same (machine, event time) composite index as the log archive and the
            // account, computer and DS object tables, which serves range queries over one
            // machine's events.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_SHARE_ACCESS](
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
	[LOGIN_ID_VC256] [nvarchar](256) NULL,
	[OPERATION_TYPE_VC256] [nvarchar](256) NULL,
	[SOURCE_ADDRESS_VC256] [nvarchar](256) NULL,
	[SOURCE_PORT_INT] [int] NULL,
	[SHARE_NAME_VC256] [nvarchar](256) NULL,
	[SHARE_PATH_TX1024] [ntext] NULL,
	[RELATIVE_TARGET_NAME_VC256] [nvarchar](256) NULL,
	[ACCESSES_TX1024] [ntext] NULL,
	[ACCESS_MASK_VC256] [nvarchar](256) NULL,
	[RESULT_VC256] [nvarchar](256) NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_285F6AC0-6A19-490C-87B7-938DB2247D88] ON [VALNEVO_COMPLIANCE_AUDIT_SHARE_ACCESS] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// Parent of the DACL table: VALNEVO_COMPLIANCE_AUDIT_SHARE_DACL.MOTHER_UUID references this
    /// table's UUID, so this table must exist before the DACL script runs, and deleting a share row
    /// here also removes its DACL rows.
    /// </summary>
    public class PrepareComplianceShareTable : PrepareSqlTables
    {
        public PrepareComplianceShareTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_SHARE")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceShareTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // SHARE_NAME_VC256 is required along with the machine, while the path, status and
            // limit columns are free text and may be null.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_SHARE](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[SHARE_NAME_VC256] [nvarchar](256) NOT NULL,
	[SHARE_PATH_VC256] [nvarchar](256) NULL,
	[STATUS] [nvarchar](256) NULL,
	[MAX_ALLOWED] [nvarchar](256) NULL,
	[DESCRIPTION] [ntext] NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_20000060-A410-4A20-8F25-90EBA0CE5A5E] ON [VALNEVO_COMPLIANCE_AUDIT_SHARE] ([MACHINE_VC256] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// Holds one row per access entry of a share. MOTHER_UUID must match an existing UUID in
    /// VALNEVO_COMPLIANCE_AUDIT_SHARE or the insert fails.
    /// </summary>
    public class PrepareShareDACLTable : PrepareSqlTables
    {
        public PrepareShareDACLTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_SHARE_DACL")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ShareDACLTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The FOREIGN KEY clause makes this CREATE TABLE fail unless
            // VALNEVO_COMPLIANCE_AUDIT_SHARE already exists. ON DELETE CASCADE deletes every DACL
            // row whose MOTHER_UUID equals the UUID of a deleted share. SQL Server does not index
            // foreign key columns on its own, so the second statement adds the MOTHER_UUID index
            // for parent lookups and cascades. DIRECTORY, ACETYPE, ACEFLAGS and ACCESSMASK are NOT
            // NULL, so each insert must supply them.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_SHARE_DACL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[ACCOUNT] [nvarchar](256) NULL,
	[PERMISSION] [nvarchar](256) NULL,
	[DIRECTORY] [bit] NOT NULL,
	[ACETYPE] [int] NOT NULL,
	[ACEFLAGS] [int] NOT NULL,
	[ACCESSMASK] [int] NOT NULL,

	CONSTRAINT [FK_ARGENTSIEM_SHAREDACL_COMPLIANCESHARE_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_COMPLIANCE_AUDIT_SHARE] ([UUID])
	ON DELETE CASCADE
)
",
                @"
CREATE INDEX [MOTHER_UUID_AC5CCB18-953F-4B44-B1BE-6D93DE476498] ON [VALNEVO_COMPLIANCE_AUDIT_SHARE_DACL] ([MOTHER_UUID] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// Its first eight columns and its index layout match the share access, computer management and
    /// DS object tables, and beyond the key only MACHINE_VC256 is required.
    /// </summary>
    public class PrepareComplianceAccountManagementTable : PrepareSqlTables
    {
        public PrepareComplianceAccountManagementTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_ACCOUNT_MANAGEMENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceAccountManagementTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Columns ending in _VC256 are nvarchar(256) and those ending in _TX1024 are ntext.
            // Under default settings, inserting more than 256 characters into a _VC256 column
            // fails with a truncation error instead of storing a shortened value.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_ACCOUNT_MANAGEMENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[ACCOUNT_MGMT_TYPE_VC256] [nvarchar](256) NULL,
	[ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_DOMAIN_VC256] [nvarchar](256) NULL,
	[ACCOUNT_SID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[CALLER_LOGON_ID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[CALLER_MACHINE_NAME_VC256] [nvarchar](256) NULL,
	[SAM_ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[SID_HISTORY_VC256] [nvarchar](256) NULL,
	[OLD_ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[LOGON_HOURS_VC256] [nvarchar](256) NULL,
	[USER_PRINCIPAL_NAME_VC256] [nvarchar](256) NULL,
	[DISPLAY_NAME_VC256] [nvarchar](256) NULL,
	[PRIVILEGES_VC256] [nvarchar](256) NULL,
	[HOME_DIRECTORY_TX1024] [ntext] NULL,
	[HOME_DRIVE_VC256] [nvarchar](256) NULL,
	[SCRIPT_PATH_TX1024] [ntext] NULL,
	[PROFILE_PATH_TX1024] [ntext] NULL,
	[PWD_LAST_SET_VC256] [nvarchar](256) NULL,
	[ACCOUNT_EXPIRY_DATE_VC256] [nvarchar](256) NULL,
	[PRIMARY_GROUP_ID_VC256] [nvarchar](256) NULL,
	[ALLOWED_TO_DELEGATE_TO_VC256] [nvarchar](256) NULL,
	[OLD_UAC_VALUE_VC256] [nvarchar](256) NULL,
	[NEW_UAC_VALUE_VC256] [nvarchar](256) NULL,
	[USER_ACCOUNT_CONTROL_VC256] [nvarchar](256) NULL,
	[LOGON_TO_VC256] [nvarchar](256) NULL,
	[USER_PARAMETERS_VC256] [nvarchar](256) NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_5D59CA33-BF34-400A-964B-7481C3986883] ON [VALNEVO_COMPLIANCE_AUDIT_ACCOUNT_MANAGEMENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// Has the same column list as the account management table, except that COMP_MGMT_TYPE_VC256
    /// replaces ACCOUNT_MGMT_TYPE_VC256 and DNS_HOST_NAME_VC256 and SERVICE_PRINCIPAL_NAME_VC256
    /// are appended.
    /// </summary>
    public class PrepareComplianceComputerManagementTable : PrepareSqlTables
    {
        public PrepareComplianceComputerManagementTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_COMPUTER_MANAGEMENT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceComputerManagementTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // Creates the table first and then the (machine, event time) composite index, in the
            // same order and index shape as the account management script.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_COMPUTER_MANAGEMENT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[COMP_MGMT_TYPE_VC256] [nvarchar](256) NULL,
	[ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[ACCOUNT_DOMAIN_VC256] [nvarchar](256) NULL,
	[ACCOUNT_SID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_NAME_VC256] [nvarchar](256) NULL,
	[CALLER_USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[CALLER_LOGON_ID_VC256] [nvarchar](256) NULL,
	[CALLER_USER_SID_VC256] [nvarchar](256) NULL,
	[CALLER_MACHINE_NAME_VC256] [nvarchar](256) NULL,
	[SAM_ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[SID_HISTORY_VC256] [nvarchar](256) NULL,
	[OLD_ACCOUNT_NAME_VC256] [nvarchar](256) NULL,
	[LOGON_HOURS_VC256] [nvarchar](256) NULL,
	[USER_PRINCIPAL_NAME_VC256] [nvarchar](256) NULL,
	[DISPLAY_NAME_VC256] [nvarchar](256) NULL,
	[PRIVILEGES_VC256] [nvarchar](256) NULL,
	[HOME_DIRECTORY_TX1024] [ntext] NULL,
	[HOME_DRIVE_VC256] [nvarchar](256) NULL,
	[SCRIPT_PATH_TX1024] [ntext] NULL,
	[PROFILE_PATH_TX1024] [ntext] NULL,
	[PWD_LAST_SET_VC256] [nvarchar](256) NULL,
	[ACCOUNT_EXPIRY_DATE_VC256] [nvarchar](256) NULL,
	[PRIMARY_GROUP_ID_VC256] [nvarchar](256) NULL,
	[ALLOWED_TO_DELEGATE_TO_VC256] [nvarchar](256) NULL,
	[OLD_UAC_VALUE_VC256] [nvarchar](256) NULL,
	[NEW_UAC_VALUE_VC256] [nvarchar](256) NULL,
	[USER_ACCOUNT_CONTROL_VC256] [nvarchar](256) NULL,
	[LOGON_TO_VC256] [nvarchar](256) NULL,
	[USER_PARAMETERS_VC256] [nvarchar](256) NULL,
	[DNS_HOST_NAME_VC256] [nvarchar](256) NULL,
	[SERVICE_PRINCIPAL_NAME_VC256] [nvarchar](256) NULL
)
",
                @"
CREATE INDEX [IX_MACHINE_9B8240C4-F3B0-432C-84C7-7A4896983EE2] ON [VALNEVO_COMPLIANCE_AUDIT_COMPUTER_MANAGEMENT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"
            }).ToArray();
        }
    }

    /// <summary>
    /// OBJECT_DN_VC256, OBJECT_OLD_DN_VC256 and ATTRIB_VALUE_VC256 are nvarchar(256), so longer
    /// distinguished names or attribute values are rejected on insert.
    /// </summary>
    public class PrepareComplianceDSObjectTable : PrepareSqlTables
    {
        public PrepareComplianceDSObjectTable(string connectionString) :
            base(connectionString, null, "VALNEVO_COMPLIANCE_AUDIT_DS_OBJECT")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(ComplianceDSObjectTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The index statement is indented differently from the others, but it is still the
            // second element of the array and therefore comes after the table it indexes.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_COMPLIANCE_AUDIT_DS_OBJECT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CORE_UUID] [uniqueidentifier] NULL,
	[MACHINE_VC256] [nvarchar](256) NOT NULL,
	[EVENT_TIME_UTC] [datetime] NULL,
	[EVENT_ID_INT] [int] NULL,
	[EVENT_SEVERITY_INT] [int] NULL,
	[SOURCE_VC256] [nvarchar](256) NULL,
	[REMARKS_TX1024] [ntext] NULL,
	[DS_MGMT_TYPE_VC256] [nvarchar](256) NULL,
	[USER_SID_VC256] [nvarchar](256) NULL,
	[USER_NAME_VC256] [nvarchar](256) NULL,
	[USER_DOMAIN_VC256] [nvarchar](256) NULL,
	[LOGON_ID_VC256] [nvarchar](256) NULL,
	[DS_NAME_VC256] [nvarchar](256) NULL,
	[DS_TYPE_VC256] [nvarchar](256) NULL,
	[OBJECT_DN_VC256] [nvarchar](256) NULL,
	[OBJECT_OLD_DN_VC256] [nvarchar](256) NULL,
	[OBJECT_GUID_VC256] [nvarchar](256) NULL,
	[OBJECT_CLASS_VC256] [nvarchar](256) NULL,
	[ATTRIB_LDAP_DISPLAY_VC256] [nvarchar](256) NULL,
	[ATTRIB_SYNTAX_OID_VC256] [nvarchar](256) NULL,
	[ATTRIB_VALUE_VC256] [nvarchar](256) NULL,
	[OPERATION_TYPE_VC256] [nvarchar](256) NULL,
	[CORRELATION_ID_VC256] [nvarchar](256) NULL,
	[APP_CORRELATION_ID_VC256] [nvarchar](256) NULL,
	[TREE_DELETE_VC256] [nvarchar](256) NULL
)
",
        @"
CREATE INDEX [IX_MACHINE_6D5115B0-907C-4416-B500-66E990C5C259] ON [VALNEVO_COMPLIANCE_AUDIT_DS_OBJECT] ([MACHINE_VC256] ASC, [EVENT_TIME_UTC] ASC)
"
            }).ToArray();
        }
    }
}
