/*
 * Entity for an event row naming its machine, relator, rule and vendor, with the event's UTC time
 * and a fire_individual flag; it derives from DbRow, not DbObject.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_OMEGA_DAUGHTER_EVENT")]
    public class OmegaDaughterEventTable : DbRow
    {
        public string machine { get; set; }
        public string relator { get; set; }
        public string rule { get; set; }
        public string vendor { get; set; }
        public DateTime event_time_utc { get; set; }
        public bool fire_individual { get; set; }
    }
}
