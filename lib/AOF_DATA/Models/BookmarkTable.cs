/*
 * Bookmark entities stored in one shared table. The abstract BookmarkTable holds the columns every
 * bookmark has, and each subclass adds the columns of one bookmark kind. The context tells the
 * subclasses apart by a DISCRIMINATOR column naming the class, so a row is read back as the
 * subtype that wrote it. Dashboard and log viewer bookmarks also own child rows, which are deleted
 * with them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    /// <summary>
    /// Abstract, so no plain bookmark row can be saved; every row is one of the four subtypes
    /// below.
    /// </summary>
    [Table("PELVATRA_FORECASTER_CONSOLE_BOOKMARK")]
    public abstract class BookmarkTable : DbLockObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        public bool use_as_default { get; set; }
        public string group { get; set; }
        /// <summary>
        /// Holds a data store name as text. No relationship ties it to the data store table, so the
        /// database does not check that the store exists.
        /// </summary>
        public string datastore { get; set; }
        public bool use_date_range { get; set; }
        public int past { get; set; }
        public int past_unit { get; set; }
        /// <summary>
        /// Nullable, so a bookmark can be saved without a fixed start or end time.
        /// </summary>
        public DateTime? start_datetime { get; set; }
        public DateTime? end_datetime { get; set; }
        public bool use_date_utc { get; set; }
        public string display_datetime_format { get; set; }
        public int series_name { get; set; }
        public string title { get; set; }
        public string subtitle { get; set; }
        public string color_scheme { get; set; }
        public int? refresh_interval { get; set; }
    }

    /// <summary>
    /// Its columns live in the shared bookmark table and hold null on rows of the other three
    /// bookmark kinds; the same holds for every subclass below.
    /// </summary>
    public class BookmarkPerfGraphTable : BookmarkTable
    {
        public string machine { get; set; }
        public string perf_tag { get; set; }
        /// <summary>
        /// The @ lets the C# keyword object serve as a property name; the column is called object.
        /// </summary>
        public string @object { get; set; }
        public string counter { get; set; }
        public string instance { get; set; }
        /// <summary>
        /// These settings are nullable here but non-nullable on BookmarkWidgetTable.
        /// </summary>
        public bool? instance_use_regex { get; set; }
        public bool? instance_exclude { get; set; }
        public int? scale { get; set; }
        public int? resolution { get; set; }
        public int? resolution_unit { get; set; }
        public bool? combine_shardings { get; set; }
        public bool? use_data_aver { get; set; }
        public bool? use_data_max { get; set; }
        public bool? use_data_min { get; set; }
        public bool? data_auto_range { get; set; }
        public int? data_range_max { get; set; }
        public int? data_range_min { get; set; }
        public string value_title { get; set; }
        public int? perf_top_n { get; set; }
        public bool? perf_ascending { get; set; }
        public bool? interpolatenulls { get; set; }
        public int? perf_extrapolate { get; set; }
        public int? perf_regression { get; set; }
    }

    public class BookmarkSLATable : BookmarkTable
    {
        public string sla_machine { get; set; }
        public string sla_tag { get; set; }
        public bool? sla_instance_any { get; set; }
        public string sla_instance { get; set; }
        /// <summary>
        /// An int condition plus two match flags, the same trio the log viewer stores for each of
        /// its event filters.
        /// </summary>
        public int? sla_instance_if_condition { get; set; }
        public bool? sla_instance_match_case { get; set; }
        public bool? sla_instance_match_whole_word { get; set; }
        public string sla_method { get; set; }
        public bool? group_by_node { get; set; }
        public int? ignore_interval_less_than { get; set; }
        public int? sla_missing_data { get; set; }
        public int? sla_top_n { get; set; }
        public bool? sla_ascending { get; set; }
    }

    /// <summary>
    /// Its widgets are rows of the widget table, linked by mother_uuid and deleted with the
    /// dashboard.
    /// </summary>
    public class BookmarkDashboardTable : BookmarkTable
    {
        public int? design_width { get; set; }
        public bool? fullscreen { get; set; }
        /// <summary>
        /// Virtual, so Entity Framework can load the widgets on first access when lazy loading is
        /// on. Otherwise they stay null unless the query includes them.
        /// </summary>
        public virtual List<BookmarkWidgetTable> bookmarkwidgets { get; set; }
    }

    /// <summary>
    /// Besides its own columns, keeps extra filters as BookmarkLogViewerOtherTable child rows that
    /// are deleted with it.
    /// </summary>
    public class BookmarkLogViewerTable : BookmarkTable
    {
        public string log_table_name { get; set; }
        public int? graph_type { get; set; }
        public int? datetime_format { get; set; }
        public string logview_value_title { get; set; }
        public bool? stacked { get; set; }
        public string select_column_names { get; set; }
        public string group_column_names { get; set; }
        public string aggregate_column_name { get; set; }
        public int? aggregate_method { get; set; }
        public int? result_limit { get; set; }
        public string description_column_name { get; set; }
        public string log_type { get; set; }
        public string severity { get; set; }
        public string machines { get; set; }
        public string logview_tag { get; set; }
        public string event_id { get; set; }
        public string event_source { get; set; }
        /// <summary>
        /// Each event field (source, user, category, body) is stored as text plus a condition and
        /// match_case and match_whole_words flags, the same shape as a BookmarkLogViewerOtherTable
        /// row.
        /// </summary>
        public int? event_source_condition { get; set; }
        public bool? event_source_match_case { get; set; }
        public bool? event_source_match_whole_words { get; set; }
        public string event_user { get; set; }
        public int? event_user_condition { get; set; }
        public bool? event_user_match_case { get; set; }
        public bool? event_user_match_whole_words { get; set; }
        public string event_category { get; set; }
        public int? event_category_condition { get; set; }
        public bool? event_category_match_case { get; set; }
        public bool? event_category_match_whole_words { get; set; }
        public string event_body { get; set; }
        public int? event_body_condition { get; set; }
        public bool? event_body_match_case { get; set; }
        public bool? event_body_match_whole_words { get; set; }
        public string other_filter { get; set; }
        public string repository { get; set; }
        /// <summary>
        /// Loaded like bookmarkwidgets: lazily when lazy loading is on, otherwise only when the
        /// query includes it.
        /// </summary>
        public virtual List<BookmarkLogViewerOtherTable> bookmarklogviewerothers { get; set; }
    }
}
