/*
 * One extra filter of a log viewer bookmark, tied to it by mother_uuid and deleted with it. name
 * and value hold the filter text, stored next to a condition and two match flags.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_LOG_VIEWER_BOOKMARK_OTHER")]
    public class BookmarkLogViewerOtherTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public int condition { get; set; }
        public bool match_case { get; set; }
        public bool match_whole_words { get; set; }
    }
}
