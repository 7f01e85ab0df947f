/*
 * Update entry in its own table, derived from DbObject rather than DbRow. ok_to_update and
 * title_is_regex are nullable, so each has true, false and unset states.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_WUS")]
    public class WindowsUpdateManagerTable : DbObject
    {
        public string title { get; set; }
        public string severity { get; set; }
        public string type { get; set; }
        public DateTime? last_deploy_change_time_utc { get; set; }
        public bool optional { get; set; }
        public bool? ok_to_update { get; set; }
        public bool? title_is_regex { get; set; }
    }
}
