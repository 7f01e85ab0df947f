/*
 * Defines the child table that holds extra name/value conditions for a bookmark. The constructor
 * hands PrepareSqlTables the table name. GetCreationScript returns the table statement and then
 * its index statement.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareBookmarkLogViewerOtherTable : PrepareSqlTables
    {
        public PrepareBookmarkLogViewerOtherTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_LOG_VIEWER_BOOKMARK_OTHER")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(BookmarkLogViewerOtherTable).Name;
        }

        /// <summary>
        /// The index statement comes after the table statement because it names that table. Each
        /// row's MOTHER_UUID must match a bookmark UUID, and deleting the bookmark cascades to its
        /// rows where foreign keys are enforced.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_LOG_VIEWER_BOOKMARK_OTHER](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[VALUE] [nvarchar](256) NULL,
	[CONDITION] [int] NOT NULL,
	[MATCH_CASE] [bit] NOT NULL,
	[MATCH_WHOLE_WORDS] [bit] NOT NULL,

	CONSTRAINT [FK_AOF_BOOKMARKLOGVIEWEROTHER_BOOKMARK_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [PELVATRA_FORECASTER_CONSOLE_BOOKMARK] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_704EAA93-D8DE-4993-927F-F7F5F9741D3D] ON [PELVATRA_FORECASTER_LOG_VIEWER_BOOKMARK_OTHER] ([MOTHER_UUID] ASC)
"}.ToArray();
        }
    }
}
