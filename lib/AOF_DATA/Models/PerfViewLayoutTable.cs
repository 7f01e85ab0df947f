/*
 * One performance view layout entry: a key name and its value, both stored as text.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_PERFVIEW_LAYOUT")]
    public class PerfViewLayoutTable : DbObject
    {
        public string key_name { get; set; }
        public string key_value { get; set; }
    }
}
