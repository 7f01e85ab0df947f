/*
 * Maps the SNMP settings reached through EntityTable.entitysnmp: OIDs and a context name stored as
 * strings, plus two switches whose column names come from the Column attributes.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_SNMP_PARAMS")]
    public class EntitySnmpTable : DbRow
    {
        public string SysObjectId { get; set; }
        public string Hosting { get; set; }
        public string snmp_default_context_name { get; set; }
        public string snmp_arp_table_ip_oid { get; set; }
        public string snmp_arp_table_mac_oid { get; set; }
        [Column("SNMP_NOT_USE_DOT1DBASEBRIDGEPORT")]
        public bool bNotUseDOT1DBASEBRIDGEPORT { get; set; }
        /// <summary>
        /// Nullable, unlike the other switch, so a row can hold no value at all rather than false.
        /// </summary>
        [Column("SNMP_SUPPORT_RFC2233")]
        public bool? bSupportRFC2233 { get; set; }
    }
}
