/*
 * Builds the SQL Server schema for the archive repository table by subclassing PrepareSqlTables.
 * The constructor hands the base the connection string, a null second argument and the table name.
 * GetSchemaCheckObjectName reports the ArchiveRepositoryTable model type's name, and
 * GetCreationScript returns the CREATE TABLE statement followed by a unique index on NAME. The two
 * statements only succeed in that order, because CREATE INDEX needs the table to exist already.
 */
using PelvatraSIEM_DATA.Models;
using SolvaTia.Common;
using System.Collections.Generic;
using System.Linq;

namespace SolvaTia.ADO
{
    public class PrepareArchiveRepositoryTable : PrepareSqlTables
    {
        public PrepareArchiveRepositoryTable(string connectionString) :
            base(connectionString, null, "VALNEVO_SIEM_ARCHIVE_REPOSITORY")
        { }

        public override string GetSchemaCheckObjectName()
        {
            // Yields "ArchiveRepositoryTable", the type's simple name without namespace, which
            // differs from the SQL table name given to the base.
            return typeof(ArchiveRepositoryTable).Name;
        }

        protected override string[] GetCreationScript()
        {
            // The unique index on NAME rejects a second repository row with an existing name.
            // ROWVERSION is a timestamp column that SQL Server fills on every insert and update,
            // so inserts must leave it out. BUNDLED, TRUSTSERVERCERTIFICATE, ENCRYPT, SHARDING,
            // SHARDING_UNIT, RETAIN_DAYS and LTA_RETAIN_DAYS are NOT NULL with no default, so
            // every insert has to supply them.
            return new List<string>(new string[] {
                @"
CREATE TABLE [VALNEVO_SIEM_ARCHIVE_REPOSITORY](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[SQL_SERVER] [nvarchar](256) NULL,
	[SQL_DATABASE] [nvarchar](256) NULL,
	[SQL_LOGON_USER] [nvarchar](256) NULL,
	[SQL_LOGON_PASSWORD] [nvarchar](256) NULL,
	[TRUSTSERVERCERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,
	[SQL_SCHEMA] [nvarchar](256) NULL,
	[SQL_TABLE_PREFIX] [nvarchar](256) NULL,
	[SHARDING] [int] NOT NULL,
	[SHARDING_UNIT] [int] NOT NULL,
	[RETAIN_DAYS] [int] NOT NULL,
	[LONG_TERM_ARCHIVE] [ntext] NULL,
	[LTA_RETAIN_DAYS] [int] NOT NULL,
	[LAST_USED_UTC] [datetime] NULL
)
",
                @"
CREATE UNIQUE INDEX [IX_NAME_14B8E86C-89D0-413E-845B-48737ABB5ACF] ON [VALNEVO_SIEM_ARCHIVE_REPOSITORY] ([NAME] ASC)
"
            }).ToArray();
        }
    }
}
