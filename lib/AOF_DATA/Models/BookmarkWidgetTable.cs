/*
 * One widget placed on a dashboard bookmark, stored in its own table and tied to the dashboard by
 * mother_uuid. A row carries the settings of every widget kind at once: layout and colours, a SQL
 * query with up to ten parameters, performance and SLA chart settings, and clock, map and ad hoc
 * table settings. Deleting the dashboard deletes its widgets.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_DASHBOARD_BOOKMARK_WIDGET")]
    public class BookmarkWidgetTable : DbRow
    {
        /// <summary>
        /// The parent dashboard's key; the context makes it a required foreign key that cascades on
        /// delete.
        /// </summary>
        public Guid mother_uuid { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// col and row are nullable while width, height and rank are not, so a widget can be saved
        /// without a grid position.
        /// </summary>
        public int? col { get; set; }
        public int? row { get; set; }
        public int rank { get; set; }
        public int type { get; set; }
        public string text_color { get; set; }
        public string background { get; set; }
        public string title_background { get; set; }
        public string drill_down { get; set; }
        /// <summary>
        /// An int, not a bool like is_sp, so it can hold more than two values.
        /// </summary>
        public int use_sql { get; set; }
        public string sql { get; set; }
        public bool is_sp { get; set; }
        /// <summary>
        /// Parameters are fixed, numbered column triples of name, value and type, so a widget
        /// stores at most ten; an eleventh would need three new columns.
        /// </summary>
        public string sql_par_name_1 { get; set; }
        public string sql_par_value_1 { get; set; }
        public string sql_par_type_1 { get; set; }
        public string sql_par_name_2 { get; set; }
        public string sql_par_value_2 { get; set; }
        public string sql_par_type_2 { get; set; }
        public string sql_par_name_3 { get; set; }
        public string sql_par_value_3 { get; set; }
        public string sql_par_type_3 { get; set; }
        public string sql_par_name_4 { get; set; }
        public string sql_par_value_4 { get; set; }
        public string sql_par_type_4 { get; set; }
        public string sql_par_name_5 { get; set; }
        public string sql_par_value_5 { get; set; }
        public string sql_par_type_5 { get; set; }
        public string sql_par_name_6 { get; set; }
        public string sql_par_value_6 { get; set; }
        public string sql_par_type_6 { get; set; }
        public string sql_par_name_7 { get; set; }
        public string sql_par_value_7 { get; set; }
        public string sql_par_type_7 { get; set; }
        public string sql_par_name_8 { get; set; }
        public string sql_par_value_8 { get; set; }
        public string sql_par_type_8 { get; set; }
        public string sql_par_name_9 { get; set; }
        public string sql_par_value_9 { get; set; }
        public string sql_par_type_9 { get; set; }
        public string sql_par_name_10 { get; set; }
        public string sql_par_value_10 { get; set; }
        public string sql_par_type_10 { get; set; }
        public string credential { get; set; }
        public bool use_trusted_connection { get; set; }
        public int value_type { get; set; }
        public int db_location { get; set; }
        public string datastore { get; set; }
        public string tag { get; set; }
        public string machine { get; set; }
        public string @object { get; set; }
        public string counter { get; set; }
        public string instance { get; set; }
        /// <summary>
        /// Unlike the same settings on BookmarkPerfGraphTable, these bools and resolution are
        /// non-nullable because this table is not shared with other types. Copying a performance
        /// graph bookmark into a widget needs a value for each null.
        /// </summary>
        public bool instance_use_regex { get; set; }
        public bool instance_exclude { get; set; }
        public int? scale { get; set; }
        public int resolution { get; set; }
        public int resolution_unit { get; set; }
        public bool combine_shardings { get; set; }
        public bool use_data_aver { get; set; }
        public bool use_data_max { get; set; }
        public bool use_data_min { get; set; }
        public bool data_auto_range { get; set; }
        public int? data_range_max { get; set; }
        public int? data_range_min { get; set; }
        public int sla_up_down_time { get; set; }
        public bool hide_all_up { get; set; }
        /// <summary>
        /// These match BookmarkSLATable's SLA settings but are non-nullable here, except
        /// sla_instance_if_condition.
        /// </summary>
        public bool sla_instance_any { get; set; }
        public string sla_instance { get; set; }
        public int? sla_instance_if_condition { get; set; }
        public bool sla_instance_match_case { get; set; }
        public bool sla_instance_match_whole_word { get; set; }
        public string sla_method { get; set; }
        public bool group_by_node { get; set; }
        public int ignore_interval_less_than { get; set; }
        public int sla_missing_data { get; set; }
        public int series_name { get; set; }
        public string title { get; set; }
        public string subtitle { get; set; }
        public string split { get; set; }
        public string value_title { get; set; }
        public int? value_label_align { get; set; }
        /// <summary>
        /// One nullable top_n column here, whereas the bookmark types keep perf_top_n and sla_top_n
        /// apart.
        /// </summary>
        public int? top_n { get; set; }
        public bool perf_ascending { get; set; }
        public bool interpolatenulls { get; set; }
        public string tz { get; set; }
        public bool no_dst { get; set; }
        public bool digital_clock { get; set; }
        public string digital_color { get; set; }
        public string font_size { get; set; }
        public string digital_format { get; set; }
        public bool listview { get; set; }
        public string superconsole { get; set; }
        public string map { get; set; }
        public string legend { get; set; }
        public bool use_markers { get; set; }
        public bool stacked { get; set; }
        public string region { get; set; }
        public bool province_resolution { get; set; }
        public string adhoc_table_id { get; set; }
        public string adhoc_display_columns { get; set; }
        public string adhoc_filter { get; set; }
        public string adhoc_sort { get; set; }
        public int? last_x { get; set; }
    }
}
