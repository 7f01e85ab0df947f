/*
 * Entity for one device configuration backup run, stored in
 * VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE under its mother row: when and by whom it ran, its
 * overall status, and up to three backup commands, each paired with a nullable changed flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraOmega_DATA.Models
{
    [Table("VALNEVO_DEVICE_CONFIGURATION_BACKUP_INSTANCE")]
    public class DeviceConfigurationExecJobTable : DbRow
    {
        public Guid mother_uuid { get; set; }
        public DateTime executetime { get; set; }
        public string executor { get; set; }
        public bool status { get; set; }
        public string backup_command_1 { get; set; }
        public bool? changed_1 { get; set; }
        public string backup_command_2 { get; set; }
        public bool? changed_2 { get; set; }
        public string backup_command_3 { get; set; }
        public bool? changed_3 { get; set; }
    }
}
