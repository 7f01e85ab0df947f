/*
 * Entity for an agent row in VALNEVO_OMEGA_AGENT, carrying its identity and network names, its
 * installation and account, its hardware, OS and version details, its time zone settings, a pool
 * size, a checksum and the last heartbeat. core, memory and heartbeat are nullable, so a row can
 * leave them unset, while use_dst, tz_bias and pool_size always hold a value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_AGENT")]
    public class OmegaAgentTable : DbObject
    {
        public string name { get; set; }
        public bool remote { get; set; }
        public string protocol { get; set; }
        public string description { get; set; }
        public string scheduler { get; set; }
        public string location { get; set; }
        public string display_version { get; set; }
        public string version { get; set; }
        public string NETBIOS { get; set; }
        public string account { get; set; }
        public string home_path { get; set; }
        public string share { get; set; }
        public string os { get; set; }
        public string cpu { get; set; }
        public int? core { get; set; }
        public int? memory { get; set; }
        public string tz { get; set; }
        public bool use_dst { get; set; }
        public int tz_bias { get; set; }
        public string ip_address { get; set; }
        public string fqdn { get; set; }
        public int pool_size { get; set; }
        public DateTime? heartbeat { get; set; }
        public string checksum { get; set; }
    }
}
