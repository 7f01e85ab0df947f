/*
 * One custom interval of a data store, tied to it by mother_uuid and deleted with it; interval,
 * interval_unit and keep_sharding are plain ints.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace AOF_DATA.Models
{
    [Table("PELVATRA_FORECASTER_DATASTORE_CUSTOM_INTERVAL")]
    public class DataStoreCustomIntervalTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public int interval { get; set; }
        public int interval_unit { get; set; }
        public int keep_sharding { get; set; }
    }
}
