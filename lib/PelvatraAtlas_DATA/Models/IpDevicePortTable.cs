/*
 * One port of an IP device, stored as a row of IpDeviceTable.ipdeviceports. It holds ifindex as a
 * string and carries the interface names, speed, VLAN, and per-port tier and tags.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_DEVICE_PORT")]
    public class IpDevicePortTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string ifindex { get; set; }
        public string port { get; set; }
        public string mac_address { get; set; }
        public string ifdesc { get; set; }
        public string ifname { get; set; }
        public string ifalias { get; set; }
        public int? line_speed { get; set; }
        public string vlan { get; set; }
        public string type { get; set; }
        public int? tier { get; set; }
        public string tag_1 { get; set; }
        public string tag_2 { get; set; }
        public string tag_3 { get; set; }
        /// <summary>
        /// ignore_flag is required and defaults to false, whereas is_wan_port is nullable and can
        /// stay empty.
        /// </summary>
        public bool ignore_flag { get; set; }
        public bool? is_wan_port { get; set; }
        public string description { get; set; }
    }
}
