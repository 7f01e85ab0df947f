/*
 * A text note placed on a map under the map's Guid. It holds the owner, color, font, the x and y
 * doubles and a nullable last_write_time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MAP_STICKER")]
    public class MapStickerTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string text { get; set; }
        public string owner { get; set; }
        public DateTime? last_write_time { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public string color { get; set; }
        public string font { get; set; }
    }
}
