/*
 * One vendor-scoped key and value for a network group, stored as a row of
 * NetworkGroupTable.networkgroupextendedpropertys and tagged with its mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_NETWORK_GROUP_EXTENDED_PROPERTY")]
    public class NetworkGroupExtendedPropertyTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string vendor { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }
}
