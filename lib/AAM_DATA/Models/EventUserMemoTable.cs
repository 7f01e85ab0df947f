/*
 * Records one operator answer to a console event: status, memo, optional rating, operator,
 * workstation and answer time. instance_uuid is nullable, so an answer need not name a single
 * instance.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_CONSOLE_USER_MEMO")]
    public class EventUserMemoTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public Guid? instance_uuid { get; set; }
        public DateTime answer_time_utc { get; set; }
        public int status { get; set; }
        public string memo { get; set; }
        public int? rating { get; set; }
        public string @operator { get; set; }
        public string workstation { get; set; }
    }
}
