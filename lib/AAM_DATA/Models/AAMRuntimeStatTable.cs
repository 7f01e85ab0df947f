/*
 * Maps VALNEVO_AAM_RUNTIME_STAT: each row holds a name, date, category and vendor beside four
 * integer counters, with the common row members inherited from DbRow.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_RUNTIME_STAT")]
    public class AAMRuntimeStatTable : DbRow
    {
        public string name { get; set; }
        public DateTime date { get; set; }
        public int category { get; set; }
        public string vendor { get; set; }
        public int request { get; set; }
        public int instance { get; set; }
        public int alert { get; set; }
        public int discarded { get; set; }
    }
}
