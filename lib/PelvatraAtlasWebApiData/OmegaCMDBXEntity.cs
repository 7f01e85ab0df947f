/*
 * Defines the shape of an entity handed out by the web API: flat common values, name lists taken
 * from child rows, optional parameter blocks and a credentials list. GetEntity in
 * PelvatraAtlasExtensions fills everything except credentials. GetCredential and GetTypeString
 * only read a filled object, and the small classes below are the nested blocks it carries.
 */
using System;
using System.Collections.Generic;

namespace PelvatraAtlasWebApiData
{
    /// <summary>
    /// A CMDB-X entity as it is handed out: its common settings, its child rows, and one block of
    /// settings for its kind (windows, unix, ip, ...); the blocks of other kinds stay null. Secrets
    /// (logons and passwords) are not part of it.
    /// </summary>
    public class OmegaCMDBXEntity
    {
        public Guid uuid { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Name of the row's entity class, e.g. WindowServerTable, taken from the unproxied type.
        /// </summary>
        public string kind { get; set; }
        public string entity_type { get; set; }
        public string entity_subtype { get; set; }
        public string alias { get; set; }
        public string domain { get; set; }
        /// <summary>
        /// Filled from the row's alternative_ipaddress column.
        /// </summary>
        public string ip_address { get; set; }
        public string fqdn { get; set; }
        public string serial_number { get; set; }
        public string os { get; set; }
        public string version { get; set; }
        public bool? is_64_bit { get; set; }
        public string description { get; set; }
        public string folder_path { get; set; }
        public string network_group { get; set; }
        public string location { get; set; }
        public string contact { get; set; }
        public string time_zone { get; set; }
        public string owner_accounts { get; set; }
        public string associate_entity { get; set; }
        public string hosting { get; set; }
        public string internal_name { get; set; }
        public int monitor_level { get; set; }
        public int tier { get; set; }
        public int level { get; set; }
        public bool ignored { get; set; }
        public bool critical { get; set; }
        /// <summary>
        /// Only the non-empty values of tag_1 to tag_3, in that order, or null when none is set.
        /// Positions are not kept, so a row with only tag_3 comes back with it as the first item.
        /// </summary>
        public List<string> tags { get; set; }
        /// <summary>
        /// Same rule over group_1 to group_10, so at most ten values.
        /// </summary>
        public List<string> groups { get; set; }

        /// <summary>
        /// Each list is null, not empty, when its child collection was null. dependencies and
        /// preferred_engines are ordered by rank; the others keep collection order.
        /// licensed_products holds each row's Vendor value.
        /// </summary>
        public List<string> licensed_products { get; set; }
        public List<string> roles { get; set; }
        public List<string> applications { get; set; }
        public List<string> dependencies { get; set; }
        public List<string> preferred_engines { get; set; }
        public List<OmegaCMDBXEntityPropExtendedProperty> extended_properties { get; set; }

        /// <summary>
        /// At most one of these kind blocks is set, picked by the row's class in GetEntity's
        /// switch. An entity of an unlisted class has none.
        /// </summary>
        public OmegaCMDBXEntityPropWindows windows { get; set; }
        public OmegaCMDBXEntityPropUnix unix { get; set; }
        public OmegaCMDBXEntityPropIpDevice ip { get; set; }
        public OmegaCMDBXEntityPropAS400 as400 { get; set; }
        public OmegaCMDBXEntityPropCluster cluster { get; set; }
        public OmegaCMDBXEntityPropPrinter printer { get; set; }
        public OmegaCMDBXEntityPropInternetObject internet_object { get; set; }
        public OmegaCMDBXEntityPropVMware vmware { get; set; }
        public OmegaCMDBXEntityPropXen xen { get; set; }

        /// <summary>
        /// These blocks do not depend on kind. Each is set when its child row exists, and office365
        /// when either of its two values is non-empty, so several can be set together.
        /// </summary>
        public OmegaCMDBXEntityPropSnmp snmp { get; set; }
        public OmegaCMDBXEntityPropSql sql { get; set; }
        public OmegaCMDBXEntityPropOracle oracle { get; set; }
        public OmegaCMDBXEntityPropExchange exchange { get; set; }
        public OmegaCMDBXEntityPropAzure azure { get; set; }
        public OmegaCMDBXEntityPropOffice365 office365 { get; set; }

        /// <summary>
        /// GetEntity leaves this null; GetCredential accepts that and returns null.
        /// </summary>
        public List<OmegaCredential> credentials { get; set; }

        /// <summary>
        /// The entity's credential of that kind ("azure", ...), or null.
        /// </summary>
        public OmegaCredential GetCredential(string kind)
        {
            // List.Find returns the first credential whose kind is equal with case respected, e.g.
            // "Azure" does not match "azure".
            return credentials?.Find(c => c.kind == kind);
        }

        /// <summary>
        /// What the entity is, for messages: its entity type, else its kind.
        /// </summary>
        public string GetTypeString()
        {
            // Example: entity_type "" or null with kind "UnixServerTable" gives "UnixServerTable";
            // entity_type "Linux" gives "Linux".
            return string.IsNullOrEmpty(entity_type) ? kind : entity_type;
        }
    }

    public class OmegaCMDBXEntityPropExtendedProperty
    {
        public string vendor { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }

    public class OmegaCMDBXEntityPropWindows
    {
        public string netbios { get; set; }
        public string ou { get; set; }
        public bool? is_domain_controller { get; set; }
        public bool? is_workstation { get; set; }
    }

    public class OmegaCMDBXEntityPropUnix
    {
        public int? comm_option { get; set; }
        public int? port { get; set; }
        public int? logon_option { get; set; }
        public string relay_hosts { get; set; }
    }

    public class OmegaCMDBXEntityPropIpDevice
    {
        public string vendor { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string mac_address { get; set; }
        public bool? ap { get; set; }
        public List<OmegaCMDBXEntityPropIpDevicePort> ports { get; set; }
        public List<OmegaCMDBXEntityPropIpDeviceNeighbor> neighbors { get; set; }
    }

    /// <summary>
    /// ifindex and port are strings here; line_speed and is_wan_port are nullable.
    /// </summary>
    public class OmegaCMDBXEntityPropIpDevicePort
    {
        public string ifindex { get; set; }
        public string port { get; set; }
        public string mac_address { get; set; }
        public string ifdesc { get; set; }
        public int? line_speed { get; set; }
        public bool? is_wan_port { get; set; }
    }

    public class OmegaCMDBXEntityPropIpDeviceNeighbor
    {
        public string sysname { get; set; }
        public string ip_address { get; set; }
        public string port_name { get; set; }
        public string local_ifindex { get; set; }
    }

    public class OmegaCMDBXEntityPropAS400
    {
        public int? port { get; set; }
        public bool? use_utc { get; set; }
    }

    public class OmegaCMDBXEntityPropCluster
    {
        public int? type { get; set; }
        public string cluster { get; set; }
    }

    public class OmegaCMDBXEntityPropPrinter
    {
        public string computer { get; set; }
        public string share_name { get; set; }
        public string local_name { get; set; }
    }

    public class OmegaCMDBXEntityPropInternetObject
    {
        public int? type { get; set; }
        public int? port { get; set; }
        public string service { get; set; }
        public string ssl_mode { get; set; }
        public string email_address { get; set; }
        public List<string> urls { get; set; }
    }

    public class OmegaCMDBXEntityPropVMware
    {
        public int? type { get; set; }
        public bool? is_vcenter { get; set; }
        public int? ssh_port { get; set; }
    }

    public class OmegaCMDBXEntityPropXen
    {
        public int? port { get; set; }
    }

    /// <summary>
    /// credential holds the SNMP row's Hosting value. not_use_dot1dbasebridgeport is the only
    /// non-nullable flag in this block, so it always carries a value.
    /// </summary>
    public class OmegaCMDBXEntityPropSnmp
    {
        public string credential { get; set; }
        public string sysobjectid { get; set; }
        public bool? support_rfc2233 { get; set; }
        public bool not_use_dot1dbasebridgeport { get; set; }
    }

    public class OmegaCMDBXEntityPropSql
    {
        public string instance { get; set; }
        public int? port { get; set; }
        public string database { get; set; }
    }

    public class OmegaCMDBXEntityPropOracle
    {
        public int? port { get; set; }
        public string service_name { get; set; }
    }

    public class OmegaCMDBXEntityPropExchange
    {
        public int version { get; set; }
        public string connection_uri { get; set; }
    }

    public class OmegaCMDBXEntityPropAzure
    {
        public string subscription { get; set; }
        public string resource_group { get; set; }
        public string location { get; set; }
    }
}
