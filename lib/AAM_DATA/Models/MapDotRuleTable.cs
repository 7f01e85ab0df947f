/*
 * Ties one toolset and rule string pair to the dot whose Guid is in mother_uuid; MapDotTable lists
 * these rows as mapdotrules.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MAP_DOT_RULE")]
    public class MapDotRuleTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string toolset { get; set; }
        public string rule { get; set; }
    }
}
