/*
 * One stored cell of ad hoc data. table_uuid and row_uuid group cells, column_name and
 * column_value hold the cell as text, and rank and column_hint are stored with it. No relationship
 * is configured for either Guid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_ADHOC_DATA")]
    public class PerfDataAdhocTable : DbRow
    {
        public Guid table_uuid { get; set; }
        public Guid row_uuid { get; set; }
        public DateTime write_time_utc { get; set; }
        public int rank { get; set; }
        public string column_name { get; set; }
        public string column_value { get; set; }
        public string column_hint { get; set; }
    }
}
