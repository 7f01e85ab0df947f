/*
 * Pairs a policy_uuid with a last_data_point kept as text, for the watermarks set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraSIEM_DATA.Models
{
    [Table("VALNEVO_SIEM_WATERMARK")]
    public class WaterMarkTable : DbRow
    {
        public Guid policy_uuid { get; set; }
        public string last_data_point { get; set; }
    }
}
