/*
 * Supplies the DDL for VALNEVO_KNOWN_APPLICATION, a named list with the same audit, lock and
 * checksum columns as the group tables plus a description. The constructor hands the table name to
 * the base. GetSchemaCheckObjectName reports the OmegaKnownApplicationTable model type's name.
 * GetCreationScript returns the table, then a unique index on NAME.
 */
using System.Collections.Generic;
using System.Linq;
using PelvatraAtlas_DATA.Models;
using FenleRo.Common;

namespace FenleRo.ADO
{
    public class PrepareOmegaKnownApplicationTable : PrepareSqlTables
    {
        public PrepareOmegaKnownApplicationTable(string connectionString) :
            base(connectionString, null, "VALNEVO_KNOWN_APPLICATION")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(OmegaKnownApplicationTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index lets SQL Server reject a second application with the same NAME.
            // Because the index names the table, it must run after the CREATE TABLE that comes
            // before it in the array.
            return new List<string> { @"
CREATE TABLE [VALNEVO_KNOWN_APPLICATION](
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
	[DESCRIPTION] [ntext] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_2F2D8E1B-90FF-4FA4-8166-6FCA23C8AC6B] ON [VALNEVO_KNOWN_APPLICATION] ([NAME] ASC)
" }.ToArray();
        }
    }
}
