/*
 * Supplies the DDL for VALNEVO_NETWORK_GROUP, the parent table that the extended-property and
 * preferred-engine tables reference by UUID. GetCreationScript returns the table and then a unique
 * index on NAME. The child tables' scripts can only run after this table exists.
 */
using System.Collections.Generic;
using System.Linq;
using FenleRo.Common;
using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    public class PrepareNetworkGroupTable : PrepareSqlTables
    {
        public PrepareNetworkGroupTable(string connectionString) :
            base(connectionString, null, "VALNEVO_NETWORK_GROUP")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            // Returns the simple type name, "NetworkGroupTable", without its namespace.
            return typeof(NetworkGroupTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // UUID is the primary key that both child foreign keys point to, so changing its name
            // or type breaks those scripts. VMWARE, AZURE, XENSERVER, HYPERV and SNMP are plain
            // nullable 256-character text columns.
            return new List<string> { @"
CREATE TABLE [VALNEVO_NETWORK_GROUP](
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
	[NAME] [nvarchar](256) NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[LOCATION] [nvarchar](256) NULL,
	[CONTACT] [nvarchar](256) NULL,
	[VMWARE] [nvarchar](256) NULL,
	[AZURE] [nvarchar](256) NULL,
	[XENSERVER] [nvarchar](256) NULL,
	[HYPERV] [nvarchar](256) NULL,
	[SNMP] [nvarchar](256) NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_0C029573-4704-49CF-A05A-ADED1BDD6F37] ON [VALNEVO_NETWORK_GROUP] ([NAME] ASC)
" }.ToArray();
        }
    }
}
