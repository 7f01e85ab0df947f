/*
 * Adds AS400 status checks to OmegaBaselineRuleTable. Active job, TCP stack, abnormal job queue,
 * output queue, subsystem and config each pair a string with a nullable int condition. config also
 * has a required type, a negation flag and a value.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleAS400StatusTable : OmegaBaselineRuleTable
    {
        public int? active_job_type { get; set; }
        public string active_job_name { get; set; }
        public int? job_cpu { get; set; }
        public string active_tcp_stack { get; set; }
        public int? active_tcp_stack_condition { get; set; }
        public string abnormal_job_queue { get; set; }
        public int? abnormal_job_queue_condition { get; set; }
        public string output_queue { get; set; }
        public int? output_queue_condition { get; set; }
        public string subsystem { get; set; }
        public int? subsystem_condition { get; set; }
        public string config { get; set; }
        public int? config_condition { get; set; }
        /// <summary>
        /// config_type is the only required int in the class and saves as 0 when unset.
        /// </summary>
        public int config_type { get; set; }
        public bool config_is_not { get; set; }
        public string config_value { get; set; }
    }
}
