/*
 * Row for a machine and port in its own table, holding status, port state, traffic rates and
 * totals, wifi client counts, and reboot and poll times. Almost every measurement is nullable and
 * may be stored empty. Only status, use_fina and last_poll_time_utc must always carry a value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_SLA_STATUS")]
    public class OmegaSLAStatusTable : DbRow
    {
        public string machine { get; set; }
        public string port { get; set; }
        public bool status { get; set; }
        public string relator { get; set; }
        public DateTime? last_alive_time_utc { get; set; }
        public bool use_fina { get; set; }
        public string description { get; set; }
        public int? port_status_value { get; set; }
        public int? port_stpstate_value { get; set; }
        public bool? port_disabled { get; set; }
        public double? in_mbps { get; set; }
        public double? out_mbps { get; set; }
        public double? in_mbytes { get; set; }
        public double? out_mbytes { get; set; }
        public int? wifi_clients { get; set; }
        public int? wifi_guests { get; set; }
        public DateTime? last_reboot_utc { get; set; }
        public DateTime? last_poll_reboot_utc { get; set; }
        public double? total_polls { get; set; }
        /// <summary>
        /// Non-nullable, so if it is left unset EF writes DateTime.MinValue.
        /// </summary>
        public DateTime last_poll_time_utc { get; set; }
    }
}
