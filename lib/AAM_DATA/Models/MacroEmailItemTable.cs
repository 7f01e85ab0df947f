/*
 * One recipient of an email macro. It holds the address, importance, an int option with two
 * nullable values, an optional time window with calendar and use_utc, and Rank. MacroSMSItemTable
 * has the same fields, with PhoneNumber in place of EmailAddress.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MACRO_EMAIL_ITEM")]
    public class MacroEmailItemTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        /// <summary>
        /// Maps the PascalCase property to the EMAIL_ADDRESS column.
        /// </summary>
        [Column("EMAIL_ADDRESS")]
        public string EmailAddress { get; set; }
        public int importance { get; set; }
        public int option { get; set; }
        public int? value_1 { get; set; }
        public int? value_2 { get; set; }
        public bool? within_time_range { get; set; }
        public DateTime? start_time { get; set; }
        public DateTime? end_time { get; set; }
        public string calendar { get; set; }
        public bool use_utc { get; set; }
        public int Rank { get; set; }
    }
}
