/*
 * Maps VALNEVO_OMEGA_REBOOT_TIME rows: a machine's last reboot time, which is required, and an
 * optional last polled reboot time that may be NULL.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_REBOOT_TIME")]
    public class OmegaRebootTimeTable : DbRow
    {
        public string machine { get; set; }
        public DateTime last_reboot_utc { get; set; }
        public DateTime? last_poll_reboot_utc { get; set; }
    }
}
