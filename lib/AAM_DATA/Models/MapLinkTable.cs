/*
 * One link on a map between two ends, each given as a dot, device and port string. It also holds
 * devices_in_between as one string, an int type, an ignore_flag and a comment. The ends are plain
 * strings, not Guids, so nothing here ties them to existing dots.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MAP_LINK")]
    public class MapLinkTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string link { get; set; }
        public string dot_1 { get; set; }
        public string device_1 { get; set; }
        public string port_1 { get; set; }
        public string dot_2 { get; set; }
        public string device_2 { get; set; }
        public string port_2 { get; set; }
        public string devices_in_between { get; set; }
        public int type { get; set; }
        public bool ignore_flag { get; set; }
        public string comment { get; set; }
    }
}
