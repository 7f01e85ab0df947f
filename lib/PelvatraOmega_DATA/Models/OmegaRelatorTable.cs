/*
 * Maps the VALNEVO_OMEGA_RELATOR table. Each row holds a named item with its access, folder, test
 * mode, suspension, time zone, priority, tracing and post-relator settings. Seven lists expose its
 * child rows: rules, mgroups, alerts, escalations, resolute notifications, schedules and schedule
 * excludes. A maintainer adds a new child type by adding another list property here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_RELATOR")]
    public class OmegaRelatorTable : DbObject
    {
        public string name { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Only folderPath sets its column name, FOLDER_PATH; the other properties map under their
        /// own names.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public bool testmode { get; set; }
        /// <summary>
        /// The suspension is a nullable start time plus a nullable minute count, so either can be
        /// NULL on its own.
        /// </summary>
        public DateTime? suspend_start_time_utc { get; set; }
        public int? suspend_minutes { get; set; }
        public int? pool_id { get; set; }
        public bool auto_resolution { get; set; }
        public bool use_time_zone { get; set; }
        public string time_zone { get; set; }
        public bool dst { get; set; }
        public bool rerun_if_cancelled { get; set; }
        public int? sla_root_cause { get; set; }
        public bool fire_group_alert_always { get; set; }
        public int? fire_once_every { get; set; }
        public int? recheck_interval { get; set; }
        public int? priority { get; set; }
        public string custom_priority_text { get; set; }
        /// <summary>
        /// trace_flag is a required int and saves as 0 when unset.
        /// </summary>
        public int trace_flag { get; set; }
        /// <summary>
        /// post_relator_uuid is Guid?, so a row may leave it NULL; the three post_relator settings
        /// that follow have their own types and nullability.
        /// </summary>
        public Guid? post_relator_uuid { get; set; }
        public int? post_relator_every { get; set; }
        public int? post_relator_for { get; set; }
        public bool post_relator_broken_node_only { get; set; }
        public bool not_run_rules_on_inaccessible_node { get; set; }
        public string run_prereq_rule_on_custom_node { get; set; }
        public bool fire_event_on_prereq_rule { get; set; }
        /// <summary>
        /// prereq_rule_sla_status is bool?, so it has three states, null included.
        /// </summary>
        public bool? prereq_rule_sla_status { get; set; }
        public string prereq_rule_sla_instance { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public int? timeout { get; set; }
        /// <summary>
        /// Each of these lists stays null after a plain load unless it is included or filled by a
        /// lazy-loading proxy, because none of them has an initializer.
        /// </summary>
        public virtual List<OmegaRelatorRuleTable> omegarelatorrules { get; set; }
        public virtual List<OmegaRelatorMGroupTable> omegarelatormgroups { get; set; }
        public virtual List<OmegaRelatorAlertTable> omegarelatoralerts { get; set; }
        public virtual List<OmegaRelatorEscalationTable> omegarelatorescalations { get; set; }
        public virtual List<OmegaRelatorNotificationTable> omegarelatornotifications { get; set; }
        public virtual List<OmegaRelatorScheduleTable> omegarelatorschedules { get; set; }
        public virtual List<OmegaRelatorScheduleExcludeTable> omegarelatorscheduleexcludes { get; set; }
    }
}
