/*
 * Builds VALNEVO_OMEGA_REPORT, the widest table in this set, with one row per report. A row holds
 * its audit fields, data-source connection settings, time range and resolution, chart and layout
 * options, SLA and cross-reference filters, and grouping and sorting choices. The script has two
 * entries, the CREATE TABLE and a unique index on NAME, and adds no foreign keys of its own. This
 * file does not import System.Linq, yet it still calls ToArray on the list; that works because
 * List<T> has its own ToArray method.
 */
using System.Collections.Generic;
using PelvatraOmega_DATA.Models;
using TelroVel.Common;
using TelroVel.Utility;

namespace TelroVel.ADO
{
    /// <summary>
    /// The VALNEVO_OMEGA_REPORT table. The param, node, perf-object and column tables reference it
    /// through MOTHER_UUID, so it must exist before their scripts run.
    /// </summary>
    public class PrepareOmegaReportTable : PrepareSqlTables
    {
        /// <summary>
        /// The "dbo" schema and "VALNEVO_OMEGA_REPORT" name here must match the bracketed names in
        /// the script, and the child tables' foreign keys also name this table literally.
        /// </summary>
        public PrepareOmegaReportTable(string connectionString)
            : base(connectionString, "dbo", "VALNEVO_OMEGA_REPORT")
        { }

        /// <summary>
        /// Returns "OmegaReportTable", which ties this definition to that model class by name.
        /// </summary>
        public override string GetSchemaCheckObjectName()
        { return typeof(OmegaReportTable).Name; }

        /// <summary>
        /// Only ROWVERSION is filled by the server. Every other NOT NULL column has no default and
        /// must be supplied on insert, including UUID, REPORT_TYPE, PAST, PAST_UNIT, DATABASE,
        /// RESOLUTION and each NOT NULL bit flag. Nullable fields such as RANGE_TIME_START and
        /// RANGE_TIME_END may stay empty. RDL here is nvarchar(256), much shorter than the
        /// nvarchar(max) RDL column in PELVATRA_OMEGA_RDL.
        /// </summary>
        protected override string[] GetCreationScript()
        {
            // Because the index on NAME is unique, saving two reports with the same name fails at
            // the database. The datetime2(7) columns keep time to 100-nanosecond precision.
            return new List<string>
            {
@"
CREATE TABLE [dbo].[VALNEVO_OMEGA_REPORT](
    [UUID] [uniqueidentifier] PRIMARY KEY NOT NULL,
	[CREATE_TIME_UTC] [datetime2](7) NOT NULL,
	[CREATE_USER] [nvarchar](256) NULL,
	[CREATE_MACHINE] [nvarchar](256) NULL,
	[CREATE_DOMAIN] [nvarchar](256) NULL,
	[MODIFY_TIME_UTC] [datetime2](7) NOT NULL,
	[MODIFY_USER] [nvarchar](256) NULL,
	[MODIFY_MACHINE] [nvarchar](256) NULL,
	[MODIFY_DOMAIN] [nvarchar](256) NULL,
	[MD5_CHECKSUM] [nvarchar](32) NOT NULL,
	[ROWVERSION] [timestamp] NOT NULL,
	[NAME] [nvarchar](256) NOT NULL,
	[GROUP_ACCESS] [int] NULL,
	[OTHER_ACCESS] [int] NULL,
	[BUNDLED] [bit] NOT NULL,
	[DESCRIPTION] [nvarchar](max) NULL,
	[FOLDER_PATH] [nvarchar](512) NULL,
	[CREDENTIAL] [nvarchar](256) NULL,
	[IS_SQL_ACCOUNT] [bit] NOT NULL,
	[CUSTOM_FILE_NAME] [nvarchar](256) NULL,
	[REPORT_TYPE] [uniqueidentifier] NOT NULL,
	[RDL] [nvarchar](256) NULL,
	[LANDSCAPE] [bit] NOT NULL,
	[LOGO_NAME] [nvarchar](256) NULL,
	[LOGO_POSITION] [int] NULL,
	[LOGO_KEEP_RATIO] [bit] NOT NULL,
	[LOGO_WIDTH_PER] [int] NULL,
	[LOGO_HEIGHT_PER] [int] NULL,
	[PAST] [int] NOT NULL,
	[PAST_UNIT] [int] NOT NULL,
	[UNTIL_PAST_END] [bit] NOT NULL,
	[RANGE_TIME_START] [datetime2](7) NULL,
	[RANGE_TIME_END] [datetime2](7) NULL,
	[USE_UTC] [bit] NOT NULL,
	[DATABASE] [int] NOT NULL,
	[SQL_SERVER] [nvarchar](256) NULL,
	[SQL_DATABASE] [nvarchar](256) NULL,
	[SQL_LOGON_USER] [nvarchar](256) NULL,
	[SQL_LOGON_PASSWORD] [nvarchar](256) NULL,
	[TRUSTSERVERCERTIFICATE] [bit] NOT NULL,
	[ENCRYPT] [bit] NOT NULL,
	[RESOLUTION] [int] NOT NULL,
	[RESOLUTION_UNIT] [int] NOT NULL,
	[DISPLAY_LAST_VALUE] [bit] NOT NULL,
	[COMBINE_SHARDINGS] [bit] NOT NULL,
	[USE_DATA_AVER] [bit] NOT NULL,
	[USE_DATA_MAX] [bit] NOT NULL,
	[USE_DATA_MIN] [bit] NOT NULL,
	[USE_DATA_LAST] [bit] NOT NULL,
	[DATA_AUTO_RANGE] [bit] NOT NULL,
	[DATA_RANGE_MAX] [int] NULL,
	[DATA_RANGE_MIN] [int] NULL,
	[VALUE_TITLE] [nvarchar](256) NULL,
	[CUSTOM_DATE_FORMAT] [nvarchar](256) NULL,
	[CUSTOM_NUMERIC_FORMAT] [nvarchar](256) NULL,
	[SHOW_ONLY_LAST] [bit] NOT NULL,
	[LIST_STYLE] [bit] NOT NULL,
	[QUERY_TIMEOUT] [int] NULL,
	[PERF_TOP_N] [int] NULL,
	[PERF_ASCENDING] [bit] NULL,
	[PERF_TOP_N_METRIC] [int] NULL,
	[MISSING_USE_PREV_VALUE] [bit] NOT NULL,
	[CHARTS_PER_PAGE] [int] NULL,
	[COUNTERS_PER_CHART] [int] NULL,
	[SERIES_NAME] [int] NULL,
	[COMPLIANCE_REPORT_TYPE] [uniqueidentifier] NULL,
	[CUSTOM_SQL_QUERY] [nvarchar](max) NULL,
	[BUILT_IN_SQL] [nvarchar](256) NULL,
	[SLA_INSTANCE_ANY] [bit] NOT NULL,
	[SLA_INSTANCE] [nvarchar](256) NULL,
	[SLA_INSTANCE_IF_CONDITION] [int] NULL,
	[SLA_INSTANCE_MATCH_CASE] [bit] NOT NULL,
	[SLA_INSTANCE_MATCH_WHOLE_WORD] [bit] NOT NULL,
	[SLA_METHOD] [nvarchar](256) NULL,
	[SLA_EXCLUDE_DETAIL] [bit] NOT NULL,
	[SLA_DETAIL_FIRST] [bit] NOT NULL,
	[SLA_IGNORE_INTERVAL] [int] NULL,
	[SLA_MISSING_DATA] [int] NOT NULL,
	[PERF_TAG] [nvarchar](256) NULL,
	[DATA_STORE] [nvarchar](256) NULL,
	[SQL_QUERY_TYPE] [int] NOT NULL,
	[REPOSITORY] [nvarchar](max) NULL,
	[PS] [nvarchar](max) NULL,
	[RS_FILTER_TYPE] [int] NULL,
	[RS_FILTER] [nvarchar](max) NULL,
	[XREF_TYPE] [int] NOT NULL,
	[TOOLSETS] [nvarchar](max) NULL,
	[EASY_AUTOMATOR] [nvarchar](256) NULL,
	[TITLE] [nvarchar](max) NULL,
	[HEADER] [nvarchar](max) NULL,
	[FOOTER] [nvarchar](max) NULL,
	[FONTSIZE] [int] NULL,
	[DETAIL_FONTSIZE] [int] NULL,
	[DETAIL_COLOR] [nvarchar](max) NULL,
	[DETAIL_BACKGROUND] [nvarchar](max) NULL,
	[DETAIL_ITALIC] [bit] NOT NULL,
	[DETAIL_BOLD] [bit] NOT NULL,
	[TIMEOUT] [int] NULL,
	[MAX_RECORD_COUNT] [int] NULL,
	[EXTRAPOLATION] [int] NULL,
	[REGRESSION] [int] NULL,
	[USE_ALIAS] [bit] NOT NULL,
	[GROUP_COLUMN] [nvarchar](256) NULL,
	[GROUP_COLUMN_DESCENDING] [bit] NOT NULL,
	[GROUP_PAGE_BREAK] [bit] NOT NULL,
	[SORT_COLUMN] [nvarchar](256) NULL,
	[SORT_COLUMN_DESCENDING] [bit] NOT NULL,
	[SHOW_ONLY_ROWS] [int] NULL,
	[XREF_COLUMN] [int] NULL,
	[XREF_CONDITION] [int] NULL,
	[XREF_VALUE] [nvarchar](256) NULL,
	[XREF_MATCH_CASE] [bit] NOT NULL,
	[XREF_MATCH_WHOLE_WORD] [bit] NOT NULL,
	[SPARKLINE] [bit] NOT NULL,
	[SPARKLINE_TIME_LABEL] [bit] NOT NULL,
	[MG_AGGREGATE] [bit] NOT NULL,
	[MG_AGGREGATE_TIME] [int] NULL,
	[MG_AGGREGATE_DETAIL] [bit] NOT NULL,
	[MG_AGGREGATE_GROUP_NODE] [bit] NOT NULL
)
",
@"
CREATE UNIQUE INDEX [IX_NAME] ON [dbo].[VALNEVO_OMEGA_REPORT] ([NAME] ASC)
"
            }.ToArray();
        }
    }
}
