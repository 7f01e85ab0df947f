/*
 * Supplies the definition of the dashboard widget table, whose rows belong to a bookmark row
 * through MOTHER_UUID. The constructor gives PrepareSqlTables the connection string, a null second
 * argument and the table name. GetSchemaCheckObjectName returns the simple name of the
 * BookmarkWidgetTable model type. GetCreationScript returns the table statement and then a
 * non-unique index on MOTHER_UUID, in that order because the index names the table.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareBookmarkWidgetTable : PrepareSqlTables
    {
        public PrepareBookmarkWidgetTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_DASHBOARD_BOOKMARK_WIDGET")
        {
        }

        public override string GetSchemaCheckObjectName()
        {
            return typeof(BookmarkWidgetTable).Name;
        }

        /// <summary>
        /// The foreign key ties MOTHER_UUID to the bookmark table's UUID with ON DELETE CASCADE, so
        /// removing a bookmark removes all its widgets where foreign keys are enforced. The index
        /// on MOTHER_UUID lets lookups of a bookmark's widgets, and the cascade itself, find those
        /// rows without scanning the whole table.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Query parameters live in ten fixed slots, SQL_PAR_NAME_n, SQL_PAR_VALUE_n and
            // SQL_PAR_TYPE_n for n from 1 to 10. A query with eleven parameters has no column for
            // the eleventh, and each type name is capped at 16 characters. Unlike the bookmark
            // table, many flags here are NOT NULL with no defaults, among them IS_SP,
            // USE_TRUSTED_CONNECTION, INSTANCE_USE_REGEX, HIDE_ALL_UP, NO_DST and LISTVIEW, so
            // inserts must set them. [ROW] and [RANK] are bracketed because they are keywords in
            // several SQL dialects.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_DASHBOARD_BOOKMARK_WIDGET](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[MOTHER_UUID] [uniqueidentifier] NOT NULL,
	[WIDTH] [int] NOT NULL,
	[HEIGHT] [int] NOT NULL,
	[COL] [int] NULL,
	[ROW] [int] NULL,
	[RANK] [int] NOT NULL,
	[TYPE] [int] NOT NULL,
	[TEXT_COLOR] [nvarchar](256) NULL,
	[BACKGROUND] [nvarchar](256) NULL,
	[TITLE_BACKGROUND] [nvarchar](256) NULL,
	[DRILL_DOWN] [ntext] NULL,
	[USE_SQL] [int] NOT NULL,
	[SQL] [ntext] NULL,
	[IS_SP] [bit] NOT NULL,
	[SQL_PAR_NAME_1] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_1] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_1] [nvarchar](16) NULL,
	[SQL_PAR_NAME_2] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_2] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_2] [nvarchar](16) NULL,
	[SQL_PAR_NAME_3] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_3] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_3] [nvarchar](16) NULL,
	[SQL_PAR_NAME_4] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_4] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_4] [nvarchar](16) NULL,
	[SQL_PAR_NAME_5] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_5] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_5] [nvarchar](16) NULL,
	[SQL_PAR_NAME_6] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_6] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_6] [nvarchar](16) NULL,
	[SQL_PAR_NAME_7] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_7] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_7] [nvarchar](16) NULL,
	[SQL_PAR_NAME_8] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_8] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_8] [nvarchar](16) NULL,
	[SQL_PAR_NAME_9] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_9] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_9] [nvarchar](16) NULL,
	[SQL_PAR_NAME_10] [nvarchar](256) NULL,
	[SQL_PAR_VALUE_10] [nvarchar](256) NULL,
	[SQL_PAR_TYPE_10] [nvarchar](16) NULL,
	[CREDENTIAL] [nvarchar](256) NULL,
	[USE_TRUSTED_CONNECTION] [bit] NOT NULL,
	[VALUE_TYPE] [int] NOT NULL,
	[DB_LOCATION] [int] NOT NULL,
	[DATASTORE] [nvarchar](256) NULL,
	[TAG] [nvarchar](256) NULL,
	[MACHINE] [nvarchar](256) NULL,
	[OBJECT] [nvarchar](256) NULL,
	[COUNTER] [nvarchar](256) NULL,
	[INSTANCE] [nvarchar](256) NULL,
	[INSTANCE_USE_REGEX] [bit] NOT NULL,
	[INSTANCE_EXCLUDE] [bit] NOT NULL,
	[SCALE] [int] NULL,
	[RESOLUTION] [int] NOT NULL,
	[RESOLUTION_UNIT] [int] NOT NULL,
	[COMBINE_SHARDINGS] [bit] NOT NULL,
	[USE_DATA_AVER] [bit] NOT NULL,
	[USE_DATA_MAX] [bit] NOT NULL,
	[USE_DATA_MIN] [bit] NOT NULL,
	[DATA_AUTO_RANGE] [bit] NOT NULL,
	[DATA_RANGE_MAX] [int] NULL,
	[DATA_RANGE_MIN] [int] NULL,
	[SLA_UP_DOWN_TIME] [int] NOT NULL,
	[HIDE_ALL_UP] [bit] NOT NULL,
	[SLA_INSTANCE_ANY] [bit] NOT NULL,
	[SLA_INSTANCE] [nvarchar](256) NULL,
	[SLA_INSTANCE_IF_CONDITION] [int] NULL,
	[SLA_INSTANCE_MATCH_CASE] [bit] NOT NULL,
	[SLA_INSTANCE_MATCH_WHOLE_WORD] [bit] NOT NULL,
	[SLA_METHOD] [nvarchar](256) NULL,
	[GROUP_BY_NODE] [bit] NOT NULL,
	[IGNORE_INTERVAL_LESS_THAN] [int] NOT NULL,
	[SLA_MISSING_DATA] [int] NOT NULL,
	[SERIES_NAME] [int] NOT NULL,
	[TITLE] [nvarchar](256) NULL,
	[SUBTITLE] [ntext] NULL,
	[SPLIT] [nvarchar](16) NULL,
	[VALUE_TITLE] [nvarchar](256) NULL,
	[VALUE_LABEL_ALIGN] [int] NULL,
	[TOP_N] [int] NULL,
	[PERF_ASCENDING] [bit] NOT NULL,
	[INTERPOLATENULLS] [bit] NOT NULL,
	[TZ] [nvarchar](256) NULL,
	[NO_DST] [bit] NOT NULL,
	[DIGITAL_CLOCK] [bit] NOT NULL,
	[DIGITAL_COLOR] [nvarchar](256) NULL,
	[FONT_SIZE] [nvarchar](256) NULL,
	[DIGITAL_FORMAT] [nvarchar](256) NULL,
	[LISTVIEW] [bit] NOT NULL,
	[SUPERCONSOLE] [nvarchar](256) NULL,
	[MAP] [nvarchar](256) NULL,
	[LEGEND] [nvarchar](256) NULL,
	[USE_MARKERS] [bit] NOT NULL,
	[STACKED] [bit] NOT NULL,
	[REGION] [nvarchar](256) NULL,
	[PROVINCE_RESOLUTION] [bit] NOT NULL,
	[ADHOC_TABLE_ID] [nvarchar](256) NULL,
	[ADHOC_DISPLAY_COLUMNS] [ntext] NULL,
	[ADHOC_FILTER] [ntext] NULL,
	[ADHOC_SORT] [ntext] NULL,
	[LAST_X] [int] NULL,

	CONSTRAINT [FK_AOF_BOOKMARKWIDGET_BOOKMARK_MOTHER_UUID] FOREIGN KEY([MOTHER_UUID])
	REFERENCES [PELVATRA_FORECASTER_CONSOLE_BOOKMARK] ([UUID])
	ON DELETE CASCADE
)
", @"
CREATE INDEX [MOTHER_UUID_8EE6A80A-B5A6-43C6-AE98-2D8ABA43EECA] ON [PELVATRA_FORECASTER_DASHBOARD_BOOKMARK_WIDGET] ([MOTHER_UUID] ASC)
"}.ToArray();
        }
    }
}
