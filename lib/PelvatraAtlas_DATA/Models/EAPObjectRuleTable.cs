/*
 * Maps a rule row of VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT_RULE onto a DbRow with a
 * mother_uuid Guid and a nullable weight. EAPObjectTable lists these rows through eapobjectrules.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_ENTERPRISE_APPLICATION_OBJECT_RULE")]
    public class EAPObjectRuleTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string toolset { get; set; }
        public string rule { get; set; }
        public bool use_outstanding_event { get; set; }
        public double? weight { get; set; }
    }
}
