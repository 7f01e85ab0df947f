/*
 * One neighbor of an IP device, stored as a row of IpDeviceTable.ipdeviceneighbors. It holds the
 * neighbor's name, MAC, IP and port as strings, plus the local ifindex and polling method.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_DEVICE_NEIGHBOR")]
    public class IpDeviceNeighborTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string neighbor_sysname { get; set; }
        public string neighbor_mac_address { get; set; }
        public string neighbor_ip_address { get; set; }
        public string neighbor_port_name { get; set; }
        public string local_ifindex { get; set; }
        public string neighbor_polling_method { get; set; }
    }
}
