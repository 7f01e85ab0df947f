/*
 * Describes one map. It holds the name, an eap string, a default flag, background image and color,
 * nullable sizes, a type id, geodesic, the name format, font, width and watermark. It also has the
 * access, bundled, description and folder fields shared with the macro headers. Its dots, links
 * and stickers arrive through three child lists.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AAM_DATA.Models
{
    [Table("VALNEVO_AAM_MAP")]
    public class MapTable : DbObject
    {
        public string name { get; set; }
        public string eap { get; set; }
        public bool default_map { get; set; }
        public string background { get; set; }
        public int? map_width { get; set; }
        public int? map_height { get; set; }
        public string background_color { get; set; }
        public int map_type_id { get; set; }
        public bool? geodesic { get; set; }
        public int name_format { get; set; }
        public string font { get; set; }
        public int? width { get; set; }
        public string watermark { get; set; }
        public int? watermark_position { get; set; }
        public int? group_access { get; set; }
        public int? other_access { get; set; }
        public bool bundled { get; set; }
        public string description { get; set; }
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public string reserved_1 { get; set; }
        /// <summary>
        /// Nullable int, so a map can leave this setting empty, separately from zero.
        /// </summary>
        public int? ignore_hours { get; set; }
        public virtual List<MapDotTable> mapdots { get; set; }
        public virtual List<MapLinkTable> maplinks { get; set; }
        public virtual List<MapStickerTable> mapstickers { get; set; }
    }

    /// <summary>
    /// Declares no members, so it has exactly MapTable's properties and child lists.
    /// </summary>
    public class TopologyMapTable : MapTable
    {
    }
}
