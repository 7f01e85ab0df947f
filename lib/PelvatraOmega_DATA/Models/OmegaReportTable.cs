/*
 * Maps the VALNEVO_OMEGA_REPORT table. Each row holds one report's whole definition: access and
 * folder, type, layout and logo, time range, SQL source, data resolution and aggregation, SLA
 * filtering, cross-reference filtering, grouping and sorting, styling, and sparkline and mgroup
 * options. Columns, nodes, parameters and performance selectors are child rows exposed as lists.
 * Every field is a plain property, so nothing here keeps related fields consistent; a caller that
 * changes one setting must set the fields that go with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REPORT")]
    public class OmegaReportTable : DbObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Only folderPath carries a Column attribute, which maps it to FOLDER_PATH.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string credential { get; set; }
        public bool is_sql_account { get; set; }
        public string custom_file_name { get; set; }
        /// <summary>
        /// report_type is a required Guid, which is Guid.Empty when unset, while
        /// compliance_report_type further down is Guid? and may be NULL.
        /// </summary>
        public Guid report_type { get; set; }
        public string rdl { get; set; }
        public bool landscape { get; set; }
        public string logo_name { get; set; }
        public int? logo_position { get; set; }
        public bool logo_keep_ratio { get; set; }
        public int? logo_width_per { get; set; }
        public int? logo_height_per { get; set; }
        /// <summary>
        /// past and past_unit are required ints, so an unset pair saves as 0 and 0; the optional
        /// fixed range uses the nullable range_time_start and range_time_end instead.
        /// </summary>
        public int past { get; set; }
        public int past_unit { get; set; }
        public bool until_past_end { get; set; }
        public DateTime? range_time_start { get; set; }
        public DateTime? range_time_end { get; set; }
        public bool use_utc { get; set; }
        /// <summary>
        /// database and sql_query_type are required ints, and sql_server through encrypt hold the
        /// connection details for the report's SQL source as separate columns.
        /// </summary>
        public int database { get; set; }
        public string sql_server { get; set; }
        public string sql_database { get; set; }
        public string sql_logon_user { get; set; }
        public string sql_logon_password { get; set; }
        public bool trustservercertificate { get; set; }
        public bool encrypt { get; set; }
        public int resolution { get; set; }
        public int resolution_unit { get; set; }
        public bool display_last_value { get; set; }
        public bool combine_shardings { get; set; }
        /// <summary>
        /// The four use_data flags are independent bools, so any mix of average, max, min and last
        /// can be set at once.
        /// </summary>
        public bool use_data_aver { get; set; }
        public bool use_data_max { get; set; }
        public bool use_data_min { get; set; }
        public bool use_data_last { get; set; }
        /// <summary>
        /// data_auto_range is required, while data_range_max and data_range_min are int? and may
        /// stay NULL.
        /// </summary>
        public bool data_auto_range { get; set; }
        public int? data_range_max { get; set; }
        public int? data_range_min { get; set; }
        public string value_title { get; set; }
        public string custom_date_format { get; set; }
        public string custom_numeric_format { get; set; }
        public bool show_only_last { get; set; }
        public bool list_style { get; set; }
        public int? query_timeout { get; set; }
        /// <summary>
        /// perf_top_n, perf_ascending and perf_top_n_metric are each nullable, so a top-N choice
        /// can be partly or wholly unset.
        /// </summary>
        public int? perf_top_n { get; set; }
        public bool? perf_ascending { get; set; }
        public int? perf_top_n_metric { get; set; }
        public bool missing_use_prev_value { get; set; }
        public int? charts_per_page { get; set; }
        public int? counters_per_chart { get; set; }
        public int? series_name { get; set; }
        public Guid? compliance_report_type { get; set; }
        /// <summary>
        /// custom_sql_query and built_in_sql are separate strings, and both may be filled at once.
        /// </summary>
        public string custom_sql_query { get; set; }
        public string built_in_sql { get; set; }
        /// <summary>
        /// The sla_ fields set how an instance is matched: any instance, a given name with an
        /// optional condition, case matching and whole-word matching. sla_missing_data is the only
        /// required int among them.
        /// </summary>
        public bool sla_instance_any { get; set; }
        public string sla_instance { get; set; }
        public int? sla_instance_if_condition { get; set; }
        public bool sla_instance_match_case { get; set; }
        public bool sla_instance_match_whole_word { get; set; }
        public string sla_method { get; set; }
        public bool sla_exclude_detail { get; set; }
        public bool sla_detail_first { get; set; }
        public int? sla_ignore_interval { get; set; }
        public int sla_missing_data { get; set; }
        public string perf_tag { get; set; }
        public string data_store { get; set; }
        public int sql_query_type { get; set; }
        public string repository { get; set; }
        public string ps { get; set; }
        public int? rs_filter_type { get; set; }
        public string rs_filter { get; set; }
        /// <summary>
        /// xref_type is required, while xref_column, xref_condition and xref_value may be NULL, so
        /// a type can be stored with no filter.
        /// </summary>
        public int xref_type { get; set; }
        public string toolsets { get; set; }
        public string easy_automator { get; set; }
        public string title { get; set; }
        public string header { get; set; }
        public string footer { get; set; }
        public int? fontsize { get; set; }
        public int? detail_fontsize { get; set; }
        public string detail_color { get; set; }
        public string detail_background { get; set; }
        public bool detail_italic { get; set; }
        public bool detail_bold { get; set; }
        public int? timeout { get; set; }
        public int? max_record_count { get; set; }
        public int? extrapolation { get; set; }
        public int? regression { get; set; }
        public bool use_alias { get; set; }
        /// <summary>
        /// group_column and sort_column are strings with their own descending flags. show_only_rows
        /// is int? and may be left NULL.
        /// </summary>
        public string group_column { get; set; }
        public bool group_column_descending { get; set; }
        public bool group_page_break { get; set; }
        public string sort_column { get; set; }
        public bool sort_column_descending { get; set; }
        public int? show_only_rows { get; set; }
        public int? xref_column { get; set; }
        public int? xref_condition { get; set; }
        public string xref_value { get; set; }
        public bool xref_match_case { get; set; }
        public bool xref_match_whole_word { get; set; }
        /// <summary>
        /// The sparkline and mg_aggregate flags are plain bools, which save false when unset; only
        /// mg_aggregate_time is nullable.
        /// </summary>
        public bool sparkline { get; set; }
        public bool sparkline_time_label { get; set; }
        public bool mg_aggregate { get; set; }
        public int? mg_aggregate_time { get; set; }
        public bool mg_aggregate_detail { get; set; }
        public bool mg_aggregate_group_node { get; set; }
        /// <summary>
        /// These four child lists stay null unless they are loaded, because none of them has an
        /// initializer.
        /// </summary>
        public virtual List<OmegaReportColumnTable> omegareportcolumns { get; set; }
        public virtual List<OmegaReportNodeTable> omegareportnodes { get; set; }
        public virtual List<OmegaReportParamTable> omegareportparams { get; set; }
        public virtual List<OmegaReportPerfTable> omegareportperfs { get; set; }
    }
}
