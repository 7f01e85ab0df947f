/*
 * Maps a row of VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT. Its rule rows come through
 * eapobjectrules, which is virtual so Entity Framework can load it lazily. weight, threshold and
 * one_up_all_up are nullable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT")]
    public class EAPObjectTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string device { get; set; }
        public double? weight { get; set; }
        public int option { get; set; }
        public double? threshold { get; set; }
        public bool? one_up_all_up { get; set; }
        public virtual List<EAPObjectRuleTable> eapobjectrules { get; set; }
    }
}
