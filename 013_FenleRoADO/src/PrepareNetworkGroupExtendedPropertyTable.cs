/*
 * Supplies the DDL for VALNEVO_NETWORK_GROUP_EXTENDED_PROPERTY, a vendor/key/value table whose
 * rows hang off a network group through MOTHER_UUID. GetCreationScript returns the table with its
 * foreign key, followed by a non-unique index on MOTHER_UUID.
 */
using System.Collections.Generic;
using System.Linq;
using FenleRo.Common;
using PelvatraAtlas_DATA.Models;

namespace FenleRo.ADO
{
    /// <summary>
    /// Child of VALNEVO_NETWORK_GROUP, so it must be created after that table.
    /// </summary>
    public class PrepareNetworkGroupExtendedPropertyTable : PrepareSqlTables
    {
        public PrepareNetworkGroupExtendedPropertyTable(string connectionString) :
            base(connectionString, null, "VALNEVO_NETWORK_GROUP_EXTENDED_PROPERTY")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(NetworkGroupExtendedPropertyTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // ON DELETE CASCADE removes a group's property rows when that group row is deleted.
            // The MOTHER_UUID index is not unique, so one group can hold many properties, and no
            // constraint here stops two rows from sharing the same VENDOR and KEY.
            return new List<string> { @"
CREATE TABLE [VALNEVO_NETWORK_GROUP_EXTENDED_PROPERTY](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[VENDOR] [nvarchar](256) NULL,
	[KEY] [nvarchar](256) NULL,
	[VALUE] [ntext] NULL,

	CONSTRAINT [FK_WELVOTO_NETWORKGROUPEXTENDEDPROPERTY_NETWORKGROUP_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [VALNEVO_NETWORK_GROUP] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_0D3534E8-42E1-4391-A05F-5DC7CE6375BF] ON [VALNEVO_NETWORK_GROUP_EXTENDED_PROPERTY] ([MOTHER_UUID] ASC)
" }.ToArray();
        }
    }
}
