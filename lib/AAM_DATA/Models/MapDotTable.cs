/*
 * One dot on a map, stored under the map's Guid. It names a device and holds an int type, the x
 * and y doubles, an icon, custom text, a nullable display, a color and a link_to string. Its
 * toolset and rule pairs come through mapdotrules, and MapTable lists dots as mapdots.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MAP_DOT")]
    public class MapDotTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string device { get; set; }
        public int type { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public string icon { get; set; }
        public string custom_text { get; set; }
        public int? display { get; set; }
        public string color { get; set; }
        public string link_to { get; set; }
        public virtual List<MapDotRuleTable> mapdotrules { get; set; }
    }
}
