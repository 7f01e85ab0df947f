/*
 * Maps every kind of CMDB-X entity onto one table. EntityTable holds the columns common to all
 * kinds, plus navigation lists and single references to the child tables; each subclass adds the
 * columns only its kind uses. Several subclasses declare properties with the same name (Port,
 * type, LogonOption, SSHTimeout, PPK), and their Column attributes keep these in separate columns
 * of the row. UpdateEntityType reads the runtime subclass, and for two kinds a field of it, to
 * fill entity_type and entity_subtype. It must therefore run after those fields are set, or the
 * stored strings will not match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PelvatraDataCommon;

namespace PelvatraAtlas_DATA.Models
{
    /// <summary>
    /// A machine or device of the CMDB-X: one row of VALNEVO_CMDBX_ENTITY, whose DISCRIMINATOR names its kind
    /// (the class name). The settings of each kind are nullable columns of the same row.
    /// </summary>
    [Table("VALNEVO_CMDBX_ENTITY")]
    public abstract class EntityTable : DbLockObject
    {
        public string name { get; set; }
        /// <summary>
        /// UpdateEntityType overwrites this value from the runtime class. It writes entity_subtype
        /// only for Unix servers and internet objects and otherwise leaves it as it was.
        /// </summary>
        public string entity_type { get; set; }
        public string entity_subtype { get; set; }
        /// <summary>
        /// Most base columns of value type from here on are non-nullable, so a freshly built entity
        /// stores false or 0 for them unless they are set.
        /// </summary>
        public bool ping_blocked { get; set; }
        public int monitor_level { get; set; }
        public bool ignore_flag { get; set; }
        public bool critical_flag { get; set; }
        public int sysinfo_cache_minutes { get; set; }
        public string alias { get; set; }
        public string domain { get; set; }
        /// <summary>
        /// The property name differs from its column: it maps to IP_ADDRESS, so queries written
        /// against the table must use that name.
        /// </summary>
        [Column("IP_ADDRESS")]
        public string alternative_ipaddress { get; set; }
        public string FQDN { get; set; }
        public string serial_number { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        /// <summary>
        /// These are entity-level credentials; the SQL and Oracle settings tables carry their own
        /// Logon and Password as well.
        /// </summary>
        public string Logon { get; set; }
        public string Password { get; set; }
        public string Auth { get; set; }
        public int impersonation { get; set; }
        public string OS { get; set; }
        public string service_pack { get; set; }
        public string version { get; set; }
        /// <summary>
        /// Nullable, unlike most base flags, so it can hold no value as well as true or false.
        /// </summary>
        [Column("IS_64_BIT")]
        public bool? b64Bit { get; set; }
        public string cpu { get; set; }
        public int? processor { get; set; }
        public int? core { get; set; }
        public int? memory { get; set; }
        public DateTime? hw_query_utc { get; set; }
        public string default_alert { get; set; }
        public string default_email { get; set; }
        public string default_sms { get; set; }
        public string default_alert_executor { get; set; }
        public string network_group { get; set; }
        /// <summary>
        /// Ten separate string columns, group_1 to group_10. Adding an eleventh property means the
        /// table needs a matching new column too.
        /// </summary>
        public string group_1 { get; set; }
        public string group_2 { get; set; }
        public string group_3 { get; set; }
        public string group_4 { get; set; }
        public string group_5 { get; set; }
        public string group_6 { get; set; }
        public string group_7 { get; set; }
        public string group_8 { get; set; }
        public string group_9 { get; set; }
        public string group_10 { get; set; }
        public string datastore { get; set; }
        public string archive_repository { get; set; }
        public int tier { get; set; }
        public string tag_1 { get; set; }
        public string tag_2 { get; set; }
        public string tag_3 { get; set; }
        public int level { get; set; }
        public string location { get; set; }
        public string contact { get; set; }
        public string TZ { get; set; }
        /// <summary>
        /// Stored under NO_DST. As a plain bool, false is both the default and the stored value
        /// when nothing sets it.
        /// </summary>
        [Column("NO_DST")]
        public bool bNoDST { get; set; }
        public int tz_query_method { get; set; }
        [Column("ASSOCIATE_ENTITY")]
        public string AssociateEntity { get; set; }
        /// <summary>
        /// HostingEnv is an int in the HOSTING_ENVIRONMENT column, separate from the Hosting string
        /// below; EntitySnmpTable also has a Hosting string of its own.
        /// </summary>
        [Column("HOSTING_ENVIRONMENT")]
        public int HostingEnv { get; set; }
        public string internal_name { get; set; }
        [Column("VM_OBJECTID")]
        public string VMObjectId { get; set; }
        public string Hosting { get; set; }
        public int Timeout { get; set; }
        public int Retry { get; set; }
        /// <summary>
        /// Three spare ints and three spare strings, each mapped to a column under its own name.
        /// </summary>
        public int FN1 { get; set; }
        public int FN2 { get; set; }
        public int FN3 { get; set; }
        public string FS1 { get; set; }
        public string FS2 { get; set; }
        public string FS3 { get; set; }
        public string OwnerAccounts { get; set; }
        [Column("SUSPENSION_MODE")]
        public int SuspensionMode { get; set; }
        public DateTime? suspend_start_utc { get; set; }
        public DateTime? suspend_until_utc { get; set; }
        public bool suspension_collect_data { get; set; }
        [Column("MAINTENANCE_USE_LOCAL_TZ")]
        public bool MaintenanceUseLocalTZ { get; set; }
        public bool maintenance_collect_data { get; set; }
        /// <summary>
        /// Maintenance windows come as ten start, end and calendar triples: this unnumbered one and
        /// _1 to _9, all strings. The Column attributes, not the property names, name the columns,
        /// so keep them exactly as written when adding or renaming a slot.
        /// </summary>
        [Column("MAINTENACE_START")]
        public string MaintenanceStart { get; set; }
        [Column("MAINTENACE_END")]
        public string MaintenanceEnd { get; set; }
        [Column("MAINTENACE_CALENDAR")]
        public string MaintenanceCalendar { get; set; }
        [Column("MAINTENACE_START_1")]
        public string MaintenanceStart_1 { get; set; }
        [Column("MAINTENACE_END_1")]
        public string MaintenanceEnd_1 { get; set; }
        [Column("MAINTENACE_CALENDAR_1")]
        public string MaintenanceCalendar_1 { get; set; }
        [Column("MAINTENACE_START_2")]
        public string MaintenanceStart_2 { get; set; }
        [Column("MAINTENACE_END_2")]
        public string MaintenanceEnd_2 { get; set; }
        [Column("MAINTENACE_CALENDAR_2")]
        public string MaintenanceCalendar_2 { get; set; }
        [Column("MAINTENACE_START_3")]
        public string MaintenanceStart_3 { get; set; }
        [Column("MAINTENACE_END_3")]
        public string MaintenanceEnd_3 { get; set; }
        [Column("MAINTENACE_CALENDAR_3")]
        public string MaintenanceCalendar_3 { get; set; }
        [Column("MAINTENACE_START_4")]
        public string MaintenanceStart_4 { get; set; }
        [Column("MAINTENACE_END_4")]
        public string MaintenanceEnd_4 { get; set; }
        [Column("MAINTENACE_CALENDAR_4")]
        public string MaintenanceCalendar_4 { get; set; }
        [Column("MAINTENACE_START_5")]
        public string MaintenanceStart_5 { get; set; }
        [Column("MAINTENACE_END_5")]
        public string MaintenanceEnd_5 { get; set; }
        [Column("MAINTENACE_CALENDAR_5")]
        public string MaintenanceCalendar_5 { get; set; }
        [Column("MAINTENACE_START_6")]
        public string MaintenanceStart_6 { get; set; }
        [Column("MAINTENACE_END_6")]
        public string MaintenanceEnd_6 { get; set; }
        [Column("MAINTENACE_CALENDAR_6")]
        public string MaintenanceCalendar_6 { get; set; }
        [Column("MAINTENACE_START_7")]
        public string MaintenanceStart_7 { get; set; }
        [Column("MAINTENACE_END_7")]
        public string MaintenanceEnd_7 { get; set; }
        [Column("MAINTENACE_CALENDAR_7")]
        public string MaintenanceCalendar_7 { get; set; }
        [Column("MAINTENACE_START_8")]
        public string MaintenanceStart_8 { get; set; }
        [Column("MAINTENACE_END_8")]
        public string MaintenanceEnd_8 { get; set; }
        [Column("MAINTENACE_CALENDAR_8")]
        public string MaintenanceCalendar_8 { get; set; }
        [Column("MAINTENACE_START_9")]
        public string MaintenanceStart_9 { get; set; }
        [Column("MAINTENACE_END_9")]
        public string MaintenanceEnd_9 { get; set; }
        [Column("MAINTENACE_CALENDAR_9")]
        public string MaintenanceCalendar_9 { get; set; }
        public string description { get; set; }
        /// <summary>
        /// FOLDER_PATH is also the column that MonitoringGroupTable.folderPath maps in its own
        /// table.
        /// </summary>
        [Column("FOLDER_PATH")]
        public string folderPath { get; set; }
        public Guid? object_type_uuid { get; set; }
        /// <summary>
        /// These office365_ and sqlmi_ columns sit on the base class, so every kind carries them.
        /// Their value types are nullable, so a row can leave them empty.
        /// </summary>
        public string office365_global_admin { get; set; }
        public string office365_organization { get; set; }
        public string office365_sp_url { get; set; }
        public string office365_sku { get; set; }
        public int? office365_sku_enabled { get; set; }
        public int? sqlmi_logonoption { get; set; }
        public int? sqlmi_port { get; set; }
        public bool? sqlmi_publicendpoint { get; set; }
        public string sqlmi_endpointuri { get; set; }
        public string sqlmi_database { get; set; }
        public string sqlmi_subscription { get; set; }
        public string sqlmi_subscription_name { get; set; }
        /// <summary>
        /// Two numbered sets of device, port and system name strings, with the nullable
        /// device_neighbor_1 and device_neighbor_2 flags further down.
        /// </summary>
        public string device_1 { get; set; }
        public string port_1 { get; set; }
        public string system_name_1 { get; set; }
        public string device_2 { get; set; }
        public string port_2 { get; set; }
        public string system_name_2 { get; set; }
        public string devices_in_between { get; set; }
        public string link_to_location { get; set; }
        public bool? device_neighbor_1 { get; set; }
        public bool? device_neighbor_2 { get; set; }
        public int? eap_option { get; set; }
        /// <summary>
        /// eap_threshold is the only double in the class, and both EAP columns are nullable.
        /// </summary>
        public double? eap_threshold { get; set; }
        /// <summary>
        /// Lists of child rows. The shown child classes each carry a mother_uuid Guid. The lists
        /// are virtual, so a derived type such as a data-layer proxy can override their getters.
        /// </summary>
        public virtual List<EntityLicensedProductTable> entitylicensedproducts { get; set; }
        public virtual List<EntityExtendedPropertyTable> entityextendedpropertys { get; set; }
        public virtual List<EntityRoleTable> entityroles { get; set; }
        public virtual List<EntityApplicationTable> entityapplications { get; set; }
        public virtual List<EntityDependencyTable> entitydependencys { get; set; }
        public virtual List<EntityPreferredEngineTable> entitypreferredengines { get; set; }
        public virtual List<EAPObjectTable> eapobjects { get; set; }
        /// <summary>
        /// Single references rather than lists. The shown ones (SNMP, SQL, Oracle) have no
        /// mother_uuid column, and each stays null until it is set or loaded.
        /// </summary>
        public virtual EntityAzureTable entityazure { get; set; }
        public virtual EntitySnmpTable entitysnmp { get; set; }
        public virtual EntitySQLTable entitysql { get; set; }
        public virtual EntityExchangeTable entityexchange { get; set; }
        public virtual EntityOracleTable entityoracle { get; set; }

        /// <summary>
        /// Sets the entity's type (and, for Unix servers and internet objects, its subtype) from
        /// its kind.
        /// </summary>
        public void UpdateEntityType()
        {
            // The first matching case wins. The classes tested are sibling subclasses, so no two
            // cases match the same object, and order matters only for default, which catches
            // everything else.
            switch (this)
            {
                case WindowServerTable _: entity_type = "windows"; break;
                // entity_subtype becomes the OS lower-cased with the current culture, or null when
                // OS is null. For example, an OS of "ABC" gives "abc".
                case UnixServerTable unix: entity_type = "unix"; entity_subtype = unix.OS?.ToLower(); break;
                case IpDeviceTable _: entity_type = "ip"; break;
                case AS400ServerTable _: entity_type = "as400"; break;
                case WindowClusterTable _: entity_type = "cluster"; break;
                case PrinterQueueTable _: entity_type = "printer"; break;
                case InternetObjectTable internet:
                    entity_type = "internet_object";
                    // type 3 (SITE_FOLDER) gives "site_folder", 1 gives "mail" and 2 gives "ftp".
                    // Values such as 0, 7 or null all give "url", since a null int? compares
                    // unequal to every number.
                    entity_subtype = internet.type == (int)ENTITY_TYPE.SITE_FOLDER ? "site_folder" : internet.type == 1 ? "mail" : internet.type == 2 ? "ftp" : "url";
                    break;
                case VMwareObjectTable _: entity_type = "vmware"; break;
                case XenServerTable _: entity_type = "xen"; break;
                // GenericObjectTable has no case of its own and lands here, as would any new
                // subclass until a case is added before default.
                default: entity_type = "generic"; break;
            }
        }
    }

    /// <summary>
    /// Windows server settings: IS_WORKSTATION and IS_DOMAIN_CONTROLLER are nullable flags, and the
    /// ps_, rdp and audit columns are mapped under their own names.
    /// </summary>
    public class WindowServerTable : EntityTable
    {
        [Column("IS_WORKSTATION")]
        public bool? bWS { get; set; }
        [Column("IS_DOMAIN_CONTROLLER")]
        public bool? bDomainController { get; set; }
        public string NETBIOS { get; set; }
        public string OU { get; set; }
        public bool? ps_https { get; set; }
        public int? ps_port { get; set; }
        public bool? usewmi { get; set; }
        public string rdpauth { get; set; }
        public bool? rdpadminconsole { get; set; }
        public int? rdpport { get; set; }
        public bool? rdpusemstsc { get; set; }
        public string drives_not_monitored { get; set; }
        public int? eventlogapi { get; set; }
        public string fileauditpaths { get; set; }
        public string shareauditpaths { get; set; }
        public bool? correlateshareauditevent { get; set; }
        public bool? dedicatedprocess { get; set; }
        public int? kb5003635 { get; set; }
    }

    /// <summary>
    /// Unix server settings. The Column attributes prefix shared names (UNIX_PORT,
    /// UNIX_LOGON_OPTION, UNIX_SSH_TIMEOUT, UNIX_PPK, UNIX_USE_PLINK) so they don't collide with
    /// the same-named properties of VMwareObjectTable and AS400ServerTable in the shared row.
    /// </summary>
    public class UnixServerTable : EntityTable
    {
        [Column("COMM_OPTION")]
        public int? CommOption { get; set; }
        [Column("UNIX_PORT")]
        public int? Port { get; set; }
        public string unix_rule_engine { get; set; }
        [Column("RELAY_HOSTS")]
        public string RelayHosts { get; set; }
        [Column("RELAY_HOST_SEQUENTIAL")]
        public bool? bUseRelaySequential { get; set; }
        [Column("UNIX_LOGON_OPTION")]
        public int? LogonOption { get; set; }
        [Column("UNIX_USE_PLINK")]
        public bool? bUsePLink { get; set; }
        [Column("UNIX_SSH_TIMEOUT")]
        public int? SSHTimeout { get; set; }
        [Column("UNIX_PPK")]
        public string PPK { get; set; }
        [Column("UNIX_PLINK_OTHER_PARAMETERS")]
        public string PlinkOtherParameters { get; set; }
        /// <summary>
        /// The prompt strings, terminal type and initial script are stored per server, with no
        /// default given here.
        /// </summary>
        [Column("LOGON_PROMPT")]
        public string LogonPrompt { get; set; }
        [Column("PASSWORD_PROMPT")]
        public string PasswordPrompt { get; set; }
        [Column("SHELL_PROMPT")]
        public string ShellPrompt { get; set; }
        [Column("TERMINAL_TYPE")]
        public string TerminalType { get; set; }
        [Column("EXTRA_AFTER_PASSWORD")]
        public string ExtraAfterPassword { get; set; }
        [Column("INITIAL_SCRIPT")]
        public string InititalScript { get; set; }
        [Column("DIR_COMMAND")]
        public string DirCommand { get; set; }
        [Column("DIR_COLUMN")]
        public int? DirColumn { get; set; }
        public string unix_elevate_password { get; set; }
        public bool? unix_dismiss_banner { get; set; }
    }

    /// <summary>
    /// IP device settings. Besides its own nullable columns, it owns port and neighbor lists plus
    /// single console and backup settings, which come from their own tables.
    /// </summary>
    public class IpDeviceTable : EntityTable
    {
        public string mac_address { get; set; }
        public string vendor { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public bool? ignore_disabled_port { get; set; }
        public bool? use_meraki_api_key { get; set; }
        public bool? AP { get; set; }
        public string wifi_script { get; set; }
        public string guest_ssids { get; set; }
        public virtual List<IpDevicePortTable> ipdeviceports { get; set; }
        public virtual List<IpDeviceNeighborTable> ipdeviceneighbors { get; set; }
        public virtual IpDeviceConsoleTable ipdeviceconsole { get; set; }
        public virtual IpDeviceBackupTable ipdevicebackup { get; set; }
    }

    /// <summary>
    /// AS/400 settings; its Port maps to AS400_PORT, apart from the Unix Port.
    /// </summary>
    public class AS400ServerTable : EntityTable
    {
        [Column("AS400_PORT")]
        public int? Port { get; set; }
        [Column("USE_UTC")]
        public bool? bUseUTC { get; set; }
    }

    /// <summary>
    /// Cluster settings; type maps to CLUSTER_TYPE, not to the internet or VMware type columns.
    /// </summary>
    public class WindowClusterTable : EntityTable
    {
        public string cluster { get; set; }
        [Column("CLUSTER_TYPE")]
        public int? type { get; set; }
    }

    public class PrinterQueueTable : EntityTable
    {
        public string printer_computer { get; set; }
        public string printer_share_name { get; set; }
        public string printer_local_name { get; set; }
        public int? printer_method { get; set; }
        public bool? printer_ps_https { get; set; }
        public int? printer_ps_port { get; set; }
    }

    /// <summary>
    /// Adds no columns; UpdateEntityType gives it the entity_type "generic" through its default
    /// case.
    /// </summary>
    public class GenericObjectTable : EntityTable
    {
    }

    /// <summary>
    /// Internet object settings. UpdateEntityType reads type (INTERNET_OBJECT_TYPE) to pick the
    /// subtype, and the URL list comes from InternetObjectUrlsTable rows.
    /// </summary>
    public class InternetObjectTable : EntityTable
    {
        [Column("INTERNET_OBJECT_TYPE")]
        public int? type { get; set; }
        public int? internet_object_port { get; set; }
        public string internet_object_auth { get; set; }
        [Column("INTERNET_OBJECT_SSL")]
        public string SSLMode { get; set; }
        [Column("INTERNET_OBJECT_SERVICE")]
        public string Service { get; set; }
        public string internet_object_email_address { get; set; }
        [Column("INTERNET_OBJECT_URL_PROXY_SERVER")]
        public string UrlProxyServer { get; set; }
        [Column("INTERNET_OBJECT_URL_PROXY_PORT")]
        public int? UrlProxyPort { get; set; }
        [Column("INTERNET_OBJECT_URL_PROXY_USER")]
        public string UrlProxyUser { get; set; }
        [Column("INTERNET_OBJECT_URL_PROXY_PASSWORD")]
        public string UrlProxyPassword { get; set; }
        public string internet_object_url_proxy_auth { get; set; }
        public string internet_object_url_proxy_ssl { get; set; }
        public bool? internet_object_url_proxy_auto_detect { get; set; }
        public bool? internet_object_accept_any_cert { get; set; }
        public virtual List<InternetObjectUrlsTable> internetobjecturlss { get; set; }
    }

    /// <summary>
    /// VMware settings. Its ESX_ and SSH_PORT columns mirror the Unix logon settings under
    /// different column names, and type maps to VMWARE_TYPE.
    /// </summary>
    public class VMwareObjectTable : EntityTable
    {
        public bool? is_vcenter { get; set; }
        [Column("VMWARE_TYPE")]
        public int? type { get; set; }
        [Column("SSH_PORT")]
        public int? SSHPort { get; set; }
        [Column("ESX_LOGON_OPTION")]
        public int? LogonOption { get; set; }
        [Column("ESX_SSH_TIMEOUT")]
        public int? SSHTimeout { get; set; }
        [Column("ESX_PPK")]
        public string PPK { get; set; }
        [Column("ESX_USE_PLINK")]
        public bool? bUsePLink { get; set; }
        [Column("ESX_PLINK_OTHER_PARAMETERS")]
        public string PlinkOtherParameters { get; set; }
    }

    /// <summary>
    /// Xen server settings: a single nullable port, separate from xen_port on OmegaCredentialTable,
    /// which lives in the credential table.
    /// </summary>
    public class XenServerTable : EntityTable
    {
        public int? xen_port { get; set; }
    }

    /// <summary>
    /// The kinds of internet object (its INTERNET_OBJECT_TYPE) after a URL (0), a mail server (1)
    /// and an FTP server (2).
    /// </summary>
    public enum ENTITY_TYPE
    {
        /// <summary>
        /// The only member. UpdateEntityType casts it to int for the comparison, while 1 and 2 are
        /// tested as bare numbers.
        /// </summary>
        SITE_FOLDER = 3,
    }
}
