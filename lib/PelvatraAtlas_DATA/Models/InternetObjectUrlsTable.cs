/*
 * One URL of an internet object, stored as a row of InternetObjectTable.internetobjecturlss with a
 * required rank int alongside its mother_uuid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_CMDBX_ENTITY_INTERNET_OBJECT_URL")]
    public class InternetObjectUrlsTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public string url { get; set; }
        public int rank { get; set; }
    }
}
