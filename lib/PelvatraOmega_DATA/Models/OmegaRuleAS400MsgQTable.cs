/*
 * Adds AS400 message-queue fields to OmegaBaselineRuleTable: queue, job and message id filters, a
 * lookback amount and unit, a severity comparison and a fina flag. The class has no Table
 * attribute of its own.
 */
namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleAS400MsgQTable : OmegaBaselineRuleTable
    {
        public string queue_name { get; set; }
        public string job_name { get; set; }
        public string message_id { get; set; }
        public int past { get; set; }
        public int past_unit { get; set; }
        /// <summary>
        /// severity_compare and severity_value_2 are nullable, while severity_value_1 always holds
        /// a value, 0 when unset.
        /// </summary>
        public int? severity_compare { get; set; }
        public int severity_value_1 { get; set; }
        public int? severity_value_2 { get; set; }
        public bool fina { get; set; }
    }
}
