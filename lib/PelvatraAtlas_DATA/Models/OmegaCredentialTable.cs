/*
 * Maps every kind of credential onto one table. The abstract base declares the common name,
 * description and user logon plus the xen_, az_ and hyperv_ columns, so every kind carries them,
 * and each subclass adds columns of its own. Because the base is abstract, only subclass objects
 * can be created, and their Column attributes give their columns SNMP_ and VM_ prefixes.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    /// <summary>
    /// A stored credential: one row of VALNEVO_CREDENTIAL, whose DISCRIMINATOR names its kind (the class name).
    /// </summary>
    [Table("VALNEVO_CREDENTIAL")]
    public abstract class OmegaCredentialTable : DbLockObject
    {
        public string name { get; set; }
        public string description { get; set; }
        public string user_logon { get; set; }
        public string user_password { get; set; }
        public string xen_xenserver { get; set; }
        /// <summary>
        /// xen_port and hyperv_ps_port are nullable ints. This Xen port is separate from
        /// XenServerTable.xen_port in the entity table.
        /// </summary>
        public int? xen_port { get; set; }
        public string xen_logon { get; set; }
        public string xen_password { get; set; }
        public string az_displayname { get; set; }
        public string az_applicationid { get; set; }
        public string az_directoryid { get; set; }
        public string az_certificatethumbprint { get; set; }
        public int? az_azurecloudinstance { get; set; }
        public string hyperv_hypervhost { get; set; }
        public bool? hyperv_ps_https { get; set; }
        public int? hyperv_ps_port { get; set; }
        public string hyperv_logon { get; set; }
        public string hyperv_password { get; set; }
    }

    public class OmegaCredentialSnmpTable : OmegaCredentialTable
    {
        /// <summary>
        /// The property is named version, but its column is SNMP_SNMP_VERSION, so queries against
        /// the table need the column name.
        /// </summary>
        [Column("SNMP_SNMP_VERSION")]
        public int? version { get; set; }
        [Column("SNMP_COMMUNITY")]
        public string Community { get; set; }
        [Column("SNMP_SNMPUSER")]
        public string SnmpUser { get; set; }
        [Column("SNMP_SNMPAUTHPASSWORD")]
        public string SnmpAuthPassword { get; set; }
        [Column("SNMP_SNMPENCRYPTPASSWORD")]
        public string SnmpEncryptPassword { get; set; }
        [Column("SNMP_AUTHENTICATIONPROTOCOL")]
        public int? AuthenticationProtocol { get; set; }
        [Column("SNMP_ENCRYPTIONALGORITHM")]
        public int? EncryptionAlgorithm { get; set; }
        /// <summary>
        /// The only SNMP property without a Column attribute, so it maps under its own name.
        /// </summary>
        public int? snmp_port { get; set; }
    }

    public class OmegaCredentialVMwareTable : OmegaCredentialTable
    {
        /// <summary>
        /// logon, password and port map to VM_ columns, separate from the base user_logon and
        /// user_password.
        /// </summary>
        [Column("VM_LOGON")]
        public string logon { get; set; }
        [Column("VM_PASSWORD")]
        public string password { get; set; }
        [Column("VM_PORT")]
        public int? port { get; set; }
        public bool? vm_no_https { get; set; }
        [Column("VM_VCENTER")]
        public string VCenter { get; set; }
    }
}
