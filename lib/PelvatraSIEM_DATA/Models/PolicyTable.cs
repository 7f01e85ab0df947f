/*
 * Holds one policy definition for the policys set, derived from DbObject; its parameters load
 * through policyparams and are deleted with it, as the data context sets up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_POLICY")]
    public class PolicyTable : DbObject
    {
        public string name { get; set; }
        public Guid logic_uuid { get; set; }
        /// <summary>
        /// Non-nullable ints and bools here map to required columns, so an unset value is stored as
        /// 0 or false, while the int? thresholds and counts can be NULL.
        /// </summary>
        public int ignore_past { get; set; }
        public int past_unit { get; set; }
        public string repository { get; set; }
        public int? threshold { get; set; }
        public int? work_hour_threshold { get; set; }
        public int? off_hour_threshold { get; set; }
        public bool use_past_average { get; set; }
        public string instances { get; set; }
        public int? instance_condition { get; set; }
        public bool instance_match_case { get; set; }
        public bool instance_match_whole_word { get; set; }
        public bool save_all_instance { get; set; }
        public string monitoring_groups { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// This column name is given explicitly, so renaming the property does not move the data;
        /// every other property takes its column name from the mapping conventions.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string console_comment { get; set; }
        public bool save_to_apu { get; set; }
        public string data_store { get; set; }
        public bool logeach { get; set; }
        public int? logeach_after { get; set; }
        public bool check_occurrence { get; set; }
        public int? occurrence { get; set; }
        public int? reset_after { get; set; }
        public int? ignore_same_event_lookback { get; set; }
        public string url { get; set; }
        public string runbook { get; set; }
        public string application { get; set; }
        public string calendar { get; set; }
        public string start_time { get; set; }
        public int? repeat_every { get; set; }
        /// <summary>
        /// repeat_every may be NULL, yet its unit is required, so a row without a repeat still
        /// stores a unit value.
        /// </summary>
        public int repeat_every_unit { get; set; }
        public string repeat_until { get; set; }
        public string alert { get; set; }
        public bool testmode { get; set; }
        public int trace_flag { get; set; }
        public string servicenow_extra { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public virtual List<PolicyParamTable> policyparams { get; set; }
    }
}
