/*
 * Adds down-check fields to OmegaBaselineRuleTable: the test option, response-time and
 * double-check flags, a final method, API timeout and retry, file and UNC paths, a TCP port, SNMP
 * use and ping-blast limits. Cascade logic steps and script lines are exposed as child lists.
 */
using System.Collections.Generic;

namespace PelvatraOmega_DATA.Models
{
    public class OmegaRuleDownTable : OmegaBaselineRuleTable
    {
        /// <summary>
        /// The test of the rule (column OPTION). The imported tests take 0 to 6 and 8 to 11.
        /// </summary>
        public enum EnumOption
        {
            /// <summary>
            /// option is a plain int, so code checks it against
            /// (int)EnumOption.FORCE_OPTIMIZED_SCAN; 7 is the value missing from the imported
            /// ranges.
            /// </summary>
            FORCE_OPTIMIZED_SCAN = 7,
        }

        /// <summary>
        /// Because option is an int rather than EnumOption, any number loads without a check,
        /// including ones that no enum member names.
        /// </summary>
        public int option { get; set; }
        public bool save_response_time { get; set; }
        public bool ping_first { get; set; }
        public bool double_check { get; set; }
        public int final_method { get; set; }
        public int? api_timeout { get; set; }
        public int? api_retry { get; set; }
        public string final_unc_path { get; set; }
        public string exist_file_path { get; set; }
        public int? tcp_port { get; set; }
        public bool use_snmp { get; set; }
        /// <summary>
        /// The five ping_blast settings are int? and may each stay NULL on their own.
        /// </summary>
        public int? ping_blast_count { get; set; }
        public int? ping_blast_buffer_size { get; set; }
        public int? ping_blast_ttl { get; set; }
        public int? ping_blast_latency { get; set; }
        public int? ping_blast_loss { get; set; }
        /// <summary>
        /// Both lists stay null after a plain load unless they are included, because neither has an
        /// initializer.
        /// </summary>
        public virtual List<OmegaRuleDownCascadeLogicTable> omegaruledowncascadelogics { get; set; }
        public virtual List<OmegaRuleDownScriptTable> omegaruledownscripts { get; set; }
    }
}
