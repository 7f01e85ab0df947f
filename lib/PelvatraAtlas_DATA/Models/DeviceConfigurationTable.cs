/*
 * Maps a row of VALNEVO_DEVICE_CONFIGURATION_BACKUP onto a DbRow. For one machine and index it
 * holds the command run, its backup text, the changes and a non-nullable backup time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    [Table("VALNEVO_DEVICE_CONFIGURATION_BACKUP")]
    public class DeviceConfigurationTable : DbRow
    {
        public string machine { get; set; }
        public int index { get; set; }
        public string command { get; set; }
        public DateTime backuputc { get; set; }
        public string backup { get; set; }
        public string changes { get; set; }
    }
}
