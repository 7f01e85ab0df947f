/*
 * Describes the device configuration backup table for the shared preparer. The base constructor
 * gets the table name with a null schema, GetSchemaCheckObjectName gives the model type name, and
 * GetCreationScript supplies the DDL batches.
 */
using System.Collections.Generic;
using System.Linq;

using PelvatraAtlas_DATA.Models;
using FenleRo.Common;

namespace FenleRo.ADO
{
    public class PrepareDeviceConfigurationTable : Common.PrepareSqlTables
    {
        public PrepareDeviceConfigurationTable(string connectionString) : base(connectionString, null, "VALNEVO_DEVICE_CONFIGURATION_BACKUP")
        { }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(DeviceConfigurationTable).Name;
        }

        /// <summary>
        /// There are two statements, in order: the table, then a non-unique index on MACHINE. The
        /// index must run second because it needs the table to exist.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>()
            {
                @"
CREATE TABLE [VALNEVO_DEVICE_CONFIGURATION_BACKUP](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MACHINE] [nvarchar](256) NOT NULL,
	[INDEX] [int] NOT NULL,
	[COMMAND] [nvarchar](256) NULL,
	[BACKUPUTC] [datetime] NOT NULL,
	[BACKUP] [ntext] NULL,
	[CHANGES] [ntext] NULL
)
",
                @"
CREATE INDEX [IX_NAME_F99939DB-9BFE-4014-8BF0-1910426ACEA7] ON [VALNEVO_DEVICE_CONFIGURATION_BACKUP] ([MACHINE] ASC)
"
            }.ToArray();
        }
    }
}
