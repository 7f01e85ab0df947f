/*
 * Holds the settings for filtering one column: its display and column names, an integer type code,
 * and a group of nullable criteria each for numbers, dates, text and booleans, all null until
 * assigned. Nothing here checks that the filled group matches the type code.
 */
using System;
using PelvatraCommon;

namespace AlriRio
{
    public class OmegaReportOneRSFilter
    {
        public string display_name { get; set; }
        public string column_name { get; set; }
        public int column_type { get; set; }
        public NumericCondition? numberCondition { get; set; }
        public int? upperNumberLimit { get; set; }
        public int? lowerNumberLimit { get; set; }
        /// <summary>
        /// Date filters reuse the NumericCondition type for their comparison.
        /// </summary>
        public NumericCondition? dateCondition { get; set; }
        public DateTime? upperDateLimit { get; set; }
        public DateTime? lowerDateLimit { get; set; }
        public TextCondition? stringCondition { get; set; }
        public string stringValue { get; set; }
        public bool? stringMatchCase { get; set; }
        public bool? stringMatchWholeWord { get; set; }
        public bool? boolVal { get; set; }
    }
}
