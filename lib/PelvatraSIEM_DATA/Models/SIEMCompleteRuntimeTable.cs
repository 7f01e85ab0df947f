/*
 * Holds one per-machine, per-date count for the siemcompleteruntimes set; date is required,
 * event_count may be NULL.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_RUNTIME_STAT")]
    public class SIEMCompleteRuntimeTable : DbRow
    {
        public string machine { get; set; }
        public DateTime date { get; set; }
        public int? event_count { get; set; }
    }
}
