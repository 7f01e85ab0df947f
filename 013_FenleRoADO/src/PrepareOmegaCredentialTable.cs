/*
 * Supplies the name, model type name and creation DDL for the credential table, for use by the
 * shared preparer. One wide table holds columns for several connection kinds, grouped by prefixes
 * such as VM_, XEN_, AZ_, HYPERV_ and SNMP_, next to a DISCRIMINATOR column.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraAtlas_DATA.Models;
using FenleRo.Common;

namespace FenleRo.ADO
{
    public class PrepareOmegaCredentialTable : Common.PrepareSqlTables
    {
        /// <summary>
        /// Unlike the entity child tables, this script declares no foreign key, so the table can be
        /// created in any order relative to them.
        /// </summary>
        public PrepareOmegaCredentialTable(string connectionString) : base(connectionString, null, "VALNEVO_CREDENTIAL")
        { }

        /// <summary>
        /// Returns the name of the model type rather than the table name, so the value follows any
        /// rename of OmegaCredentialTable.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaCredentialTable).Name;
        }

        /// <summary>
        /// The first batch creates the table with create, modify and lock audit columns, a
        /// 32-character MD5_CHECKSUM (the length of an MD5 hex string) and a timestamp ROWVERSION.
        /// The second batch makes NAME unique, so inserting a second credential with an existing
        /// name fails.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_CREDENTIAL](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime] NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime] NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[LOCK_STATUS] [int] NULL,
	[LOCK_COMPONENT] [int] NULL,
	[LOCK_USER_TYPE] [int] NULL,
	[LOCK_USER] [nvarchar](256) NULL,
	[LOCK_DOMAIN] [nvarchar](256) NULL,
	[LOCK_MACHINE] [nvarchar](256) NULL,
	[LOCK_MODULE] [nvarchar](256) NULL,
	[LOCK_PROCESS_ID] [int] NULL,
	[LOCK_THREAD_ID] [int] NULL,
	[LOCK_TIME_UTC] [datetime] NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NULL,
	[DISCRIMINATOR] [nvarchar](128) NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[USER_LOGON] [nvarchar](256) NULL,
	[USER_PASSWORD] [nvarchar](256) NULL,
	[VM_LOGON] [nvarchar](256) NULL,
	[VM_PASSWORD] [nvarchar](256) NULL,
	[VM_PORT] [int] NULL,
	[VM_NO_HTTPS] [bit] NULL,
	[VM_VCENTER] [nvarchar](256) NULL,
	[XEN_XENSERVER] [nvarchar](256) NULL,
	[XEN_PORT] [int] NULL,
	[XEN_LOGON] [nvarchar](256) NULL,
	[XEN_PASSWORD] [nvarchar](256) NULL,
	[AZ_DISPLAYNAME] [nvarchar](256) NULL,
	[AZ_APPLICATIONID] [nvarchar](256) NULL,
	[AZ_DIRECTORYID] [nvarchar](256) NULL,
	[AZ_CERTIFICATETHUMBPRINT] [nvarchar](256) NULL,
	[AZ_AZURECLOUDINSTANCE] [int] NULL,
	[HYPERV_HYPERVHOST] [nvarchar](256) NULL,
	[HYPERV_PS_HTTPS] [bit] NULL,
	[HYPERV_PS_PORT] [int] NULL,
	[HYPERV_LOGON] [nvarchar](256) NULL,
	[HYPERV_PASSWORD] [nvarchar](256) NULL,
	[SNMP_SNMP_VERSION] [int] NULL,
	[SNMP_COMMUNITY] [nvarchar](256) NULL,
	[SNMP_SNMPUSER] [nvarchar](256) NULL,
	[SNMP_SNMPAUTHPASSWORD] [nvarchar](256) NULL,
	[SNMP_SNMPENCRYPTPASSWORD] [nvarchar](256) NULL,
	[SNMP_AUTHENTICATIONPROTOCOL] [int] NULL,
	[SNMP_ENCRYPTIONALGORITHM] [int] NULL,
	[SNMP_PORT] [int] NULL
)
",
                @"
CREATE UNIQUE INDEX [IX_NAME_B28050DB-AC63-4E0C-A17F-B3910ED0CFFE] ON [VALNEVO_CREDENTIAL] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
