/*
 * Maps a network group, deriving from DbLockObject like EntityTable. It holds a name, description,
 * location and contact, a string each for vmware, azure, xenserver, hyperv and snmp, and two child
 * lists of preferred engines and extended properties.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_NETWORK_GROUP")]
    public class NetworkGroupTable : DbLockObject
    {
        public string name { get; set; }
        public string description { get; set; }
        public string location { get; set; }
        public string contact { get; set; }
        public string vmware { get; set; }
        public string azure { get; set; }
        public string xenserver { get; set; }
        public string hyperv { get; set; }
        public string snmp { get; set; }
        public virtual List<NetworkGroupPreferredEngineTable> networkgrouppreferredengines { get; set; }
        public virtual List<NetworkGroupExtendedPropertyTable> networkgroupextendedpropertys { get; set; }
    }
}
