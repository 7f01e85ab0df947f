/*
 * Supplies the definition of the main bookmark table, which other tables point to through
 * MOTHER_UUID. The constructor passes the connection string, a null second argument and the table
 * name to PrepareSqlTables. GetSchemaCheckObjectName returns the simple name of the BookmarkTable
 * model type, without its namespace. GetCreationScript yields two statements: the table first,
 * then a unique index on NAME, which must come second because it names the table.
 */
using System.Collections.Generic;
using System.Linq;
using AOF_DB_SQLITE.Common;

using AOF_DATA.Models;
using log4net;

namespace AOF_DB_SQLITE.ADO
{
    public class PrepareBookmarkTable : PrepareSqlTables
    {
        public PrepareBookmarkTable(string connectionString)
            : base(connectionString, null, "PELVATRA_FORECASTER_CONSOLE_BOOKMARK")
        {
        }
        
        /// <summary>
        /// typeof(...).Name gives the bare class name, so renaming BookmarkTable changes the string
        /// returned here.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        {
            return typeof(BookmarkTable).Name;
        }

        /// <summary>
        /// The log-viewer-other and dashboard-widget tables declare foreign keys on this table's
        /// UUID with ON DELETE CASCADE. Deleting one bookmark here therefore removes its child rows
        /// in both tables, wherever foreign keys are enforced.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // The NOT NULL columns have no DEFAULT, so every insert must supply NAME,
            // DISCRIMINATOR, MD5_CHECKSUM, BUNDLED, USE_AS_DEFAULT, USE_DATE_RANGE, PAST,
            // PAST_UNIT, USE_DATE_UTC, SERIES_NAME and both audit times. MD5_CHECKSUM's 32
            // characters fit the hex form of a 16-byte MD5 digest. [GROUP] must stay bracketed
            // because GROUP is an SQL keyword. The unique index on NAME makes a second bookmark
            // with the same name fail on insert or update.
            return new List<string>() { @"
CREATE TABLE [PELVATRA_FORECASTER_CONSOLE_BOOKMARK](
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
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [ntext] NULL,
	[USE_AS_DEFAULT] [bit] NOT NULL,
	[GROUP] [nvarchar](256) NULL,
	[DATASTORE] [nvarchar](256) NULL,
	[USE_DATE_RANGE] [bit] NOT NULL,
	[PAST] [int] NOT NULL,
	[PAST_UNIT] [int] NOT NULL,
	[START_DATETIME] [datetime] NULL,
	[END_DATETIME] [datetime] NULL,
	[USE_DATE_UTC] [bit] NOT NULL,
	[DISPLAY_DATETIME_FORMAT] [nvarchar](256) NULL,
	[SERIES_NAME] [int] NOT NULL,
	[TITLE] [nvarchar](256) NULL,
	[SUBTITLE] [ntext] NULL,
	[COLOR_SCHEME] [nvarchar](256) NULL,
	[REFRESH_INTERVAL] [int] NULL,
	[MACHINE] [nvarchar](256) NULL,
	[PERF_TAG] [nvarchar](256) NULL,
	[OBJECT] [nvarchar](256) NULL,
	[COUNTER] [nvarchar](256) NULL,
	[INSTANCE] [nvarchar](256) NULL,
	[INSTANCE_USE_REGEX] [bit] NULL,
	[INSTANCE_EXCLUDE] [bit] NULL,
	[SCALE] [int] NULL,
	[RESOLUTION] [int] NULL,
	[RESOLUTION_UNIT] [int] NULL,
	[COMBINE_SHARDINGS] [bit] NULL,
	[USE_DATA_AVER] [bit] NULL,
	[USE_DATA_MAX] [bit] NULL,
	[USE_DATA_MIN] [bit] NULL,
	[DATA_AUTO_RANGE] [bit] NULL,
	[DATA_RANGE_MAX] [int] NULL,
	[DATA_RANGE_MIN] [int] NULL,
	[VALUE_TITLE] [nvarchar](256) NULL,
	[PERF_TOP_N] [int] NULL,
	[PERF_ASCENDING] [bit] NULL,
	[INTERPOLATENULLS] [bit] NULL,
	[PERF_EXTRAPOLATE] [int] NULL,
	[PERF_REGRESSION] [int] NULL,
	[SLA_MACHINE] [nvarchar](256) NULL,
	[SLA_TAG] [nvarchar](256) NULL,
	[SLA_INSTANCE_ANY] [bit] NULL,
	[SLA_INSTANCE] [nvarchar](256) NULL,
	[SLA_INSTANCE_IF_CONDITION] [int] NULL,
	[SLA_INSTANCE_MATCH_CASE] [bit] NULL,
	[SLA_INSTANCE_MATCH_WHOLE_WORD] [bit] NULL,
	[SLA_METHOD] [nvarchar](256) NULL,
	[GROUP_BY_NODE] [bit] NULL,
	[IGNORE_INTERVAL_LESS_THAN] [int] NULL,
	[SLA_MISSING_DATA] [int] NULL,
	[SLA_TOP_N] [int] NULL,
	[SLA_ASCENDING] [bit] NULL,
	[DESIGN_WIDTH] [int] NULL,
	[FULLSCREEN] [bit] NULL,
	[LOG_TABLE_NAME] [nvarchar](256) NULL,
	[GRAPH_TYPE] [int] NULL,
	[DATETIME_FORMAT] [int] NULL,
	[LOGVIEW_VALUE_TITLE] [nvarchar](256) NULL,
	[STACKED] [bit] NULL,
	[SELECT_COLUMN_NAMES] [ntext] NULL,
	[GROUP_COLUMN_NAMES] [ntext] NULL,
	[AGGREGATE_COLUMN_NAME] [nvarchar](256) NULL,
	[AGGREGATE_METHOD] [int] NULL,
	[RESULT_LIMIT] [int] NULL,
	[DESCRIPTION_COLUMN_NAME] [nvarchar](256) NULL,
	[LOG_TYPE] [nvarchar](256) NULL,
	[SEVERITY] [ntext] NULL,
	[MACHINES] [ntext] NULL,
	[LOGVIEW_TAG] [nvarchar](256) NULL,
	[EVENT_ID] [ntext] NULL,
	[EVENT_SOURCE] [ntext] NULL,
	[EVENT_SOURCE_CONDITION] [int] NULL,
	[EVENT_SOURCE_MATCH_CASE] [bit] NULL,
	[EVENT_SOURCE_MATCH_WHOLE_WORDS] [bit] NULL,
	[EVENT_USER] [ntext] NULL,
	[EVENT_USER_CONDITION] [int] NULL,
	[EVENT_USER_MATCH_CASE] [bit] NULL,
	[EVENT_USER_MATCH_WHOLE_WORDS] [bit] NULL,
	[EVENT_CATEGORY] [ntext] NULL,
	[EVENT_CATEGORY_CONDITION] [int] NULL,
	[EVENT_CATEGORY_MATCH_CASE] [bit] NULL,
	[EVENT_CATEGORY_MATCH_WHOLE_WORDS] [bit] NULL,
	[EVENT_BODY] [ntext] NULL,
	[EVENT_BODY_CONDITION] [int] NULL,
	[EVENT_BODY_MATCH_CASE] [bit] NULL,
	[EVENT_BODY_MATCH_WHOLE_WORDS] [bit] NULL,
	[OTHER_FILTER] [ntext] NULL,
	[REPOSITORY] [ntext] NULL
)
", @"
CREATE UNIQUE INDEX [IX_NAME_3E829BC1-CBF2-44A9-B7F7-CD0EB0F6B517] ON [PELVATRA_FORECASTER_CONSOLE_BOOKMARK] ([NAME] ASC)
"}.ToArray();
        }
    }
}
