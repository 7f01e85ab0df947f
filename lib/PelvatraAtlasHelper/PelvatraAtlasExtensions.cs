/*
 * Turns an Atlas entity row into the OmegaCMDBXEntity handed out by the web API, and adds a name
 * lookup on the Atlas context and a credential-name helper. GetEntity can first call LoadChildren,
 * which has Entity Framework read every child collection and reference. It then copies the common
 * columns, the child names, the optional parameter blocks, and one block chosen by the row's
 * runtime class. NonEmpty folds the numbered tag and group columns into lists that are null when
 * all are empty. GetUniqueCredName appends a counter until the name clashes with none given.
 */
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlasWebApiData;

namespace PelvatraAtlasHelper
{
    public static class PelvatraAtlasExtensions
    {
        /// <summary>
        /// The entity as a CMDB-X entity. With loadChildren its child rows are first read from the
        /// context that tracks it; otherwise those already attached to it are taken.
        /// </summary>
        public static OmegaCMDBXEntity GetEntity(this EntityTable entity, PelvatraAtlas_DataContext context, bool loadChildren)
        {
            if (loadChildren)
                LoadChildren(entity, context);

            // kind comes from ObjectContext.GetObjectType, which maps an Entity Framework proxy
            // type back to its entity class, so it reads e.g. WindowServerTable rather than a
            // generated proxy name. NonEmpty drops null and empty tags and groups, so tag_1 "web",
            // tag_2 "", tag_3 "db" gives ["web", "db"], and all empty gives null. Each child list
            // is null when its collection is null. Dependencies and preferred engines are sorted
            // by rank ascending; the other lists keep the collection's order.
            var cmdbx = new OmegaCMDBXEntity
            {
                uuid = entity.uuid,
                name = entity.name,
                kind = ObjectContext.GetObjectType(entity.GetType()).Name,
                entity_type = entity.entity_type,
                entity_subtype = entity.entity_subtype,
                alias = entity.alias,
                domain = entity.domain,
                ip_address = entity.alternative_ipaddress,
                fqdn = entity.FQDN,
                serial_number = entity.serial_number,
                os = entity.OS,
                version = entity.version,
                is_64_bit = entity.b64Bit,
                description = entity.description,
                folder_path = entity.folderPath,
                network_group = entity.network_group,
                location = entity.location,
                contact = entity.contact,
                time_zone = entity.TZ,
                owner_accounts = entity.OwnerAccounts,
                associate_entity = entity.AssociateEntity,
                hosting = entity.Hosting,
                internal_name = entity.internal_name,
                monitor_level = entity.monitor_level,
                tier = entity.tier,
                level = entity.level,
                ignored = entity.ignore_flag,
                critical = entity.critical_flag,
                tags = NonEmpty(entity.tag_1, entity.tag_2, entity.tag_3),
                groups = NonEmpty(entity.group_1, entity.group_2, entity.group_3, entity.group_4, entity.group_5,
                    entity.group_6, entity.group_7, entity.group_8, entity.group_9, entity.group_10),
                licensed_products = entity.entitylicensedproducts?.Select(m => m.Vendor).ToList(),
                roles = entity.entityroles?.Select(m => m.name).ToList(),
                applications = entity.entityapplications?.Select(m => m.name).ToList(),
                dependencies = entity.entitydependencys?.OrderBy(m => m.rank).Select(m => m.name).ToList(),
                preferred_engines = entity.entitypreferredengines?.OrderBy(m => m.rank).Select(m => m.engine).ToList(),
                extended_properties = entity.entityextendedpropertys?.Select(m => new OmegaCMDBXEntityPropExtendedProperty { vendor = m.vendor, key = m.key, value = m.value }).ToList(),
            };

            // Each parameter block is built only when its child row is present, so absent rows
            // leave snmp, sql, oracle, exchange and azure null; several may be set at once. The
            // SNMP block's credential is taken from the SNMP row's Hosting value.
            if (entity.entitysnmp != null)
                cmdbx.snmp = new OmegaCMDBXEntityPropSnmp { credential = entity.entitysnmp.Hosting, sysobjectid = entity.entitysnmp.SysObjectId, support_rfc2233 = entity.entitysnmp.bSupportRFC2233, not_use_dot1dbasebridgeport = entity.entitysnmp.bNotUseDOT1DBASEBRIDGEPORT };
            if (entity.entitysql != null)
                cmdbx.sql = new OmegaCMDBXEntityPropSql { instance = entity.entitysql.instance, port = entity.entitysql.port, database = entity.entitysql.database };
            if (entity.entityoracle != null)
                cmdbx.oracle = new OmegaCMDBXEntityPropOracle { port = entity.entityoracle.port, service_name = entity.entityoracle.service_name };
            if (entity.entityexchange != null)
                cmdbx.exchange = new OmegaCMDBXEntityPropExchange { version = entity.entityexchange.version, connection_uri = entity.entityexchange.connection_uri };
            if (entity.entityazure != null)
                cmdbx.azure = new OmegaCMDBXEntityPropAzure { subscription = entity.entityazure.az_subscription, resource_group = entity.entityazure.az_resource_group, location = entity.entityazure.az_az_location };
            // The Office 365 values sit on the entity itself, not in a child row. The block is
            // created when at least one of the two is non-empty, and the other then passes through
            // as it is, possibly null or empty.
            if (!string.IsNullOrEmpty(entity.office365_organization) || !string.IsNullOrEmpty(entity.office365_sp_url))
                cmdbx.office365 = new OmegaCMDBXEntityPropOffice365 { Organization = entity.office365_organization, SPUrl = entity.office365_sp_url };

            // Cases are tested top to bottom and the first match wins, so at most one kind block
            // is set and an entity of any other class gets none. A class deriving from a listed
            // one would land in that listed case.
            switch (entity)
            {
                case WindowServerTable windows:
                    cmdbx.windows = new OmegaCMDBXEntityPropWindows { netbios = windows.NETBIOS, ou = windows.OU, is_domain_controller = windows.bDomainController, is_workstation = windows.bWS };
                    break;
                case UnixServerTable unix:
                    cmdbx.unix = new OmegaCMDBXEntityPropUnix { comm_option = unix.CommOption, port = unix.Port, logon_option = unix.LogonOption, relay_hosts = unix.RelayHosts };
                    break;
                case IpDeviceTable device:
                    // ports and neighbors are null when the device's collections are null. Each
                    // port and neighbor is copied field by field, the neighbors from their
                    // neighbor_ columns.
                    cmdbx.ip = new OmegaCMDBXEntityPropIpDevice
                    {
                        vendor = device.vendor,
                        make = device.make,
                        model = device.model,
                        mac_address = device.mac_address,
                        ap = device.AP,
                        ports = device.ipdeviceports?.Select(p => new OmegaCMDBXEntityPropIpDevicePort { ifindex = p.ifindex, port = p.port, mac_address = p.mac_address, ifdesc = p.ifdesc, line_speed = p.line_speed, is_wan_port = p.is_wan_port }).ToList(),
                        neighbors = device.ipdeviceneighbors?.Select(n => new OmegaCMDBXEntityPropIpDeviceNeighbor { sysname = n.neighbor_sysname, ip_address = n.neighbor_ip_address, port_name = n.neighbor_port_name, local_ifindex = n.local_ifindex }).ToList(),
                    };
                    break;
                case AS400ServerTable as400:
                    cmdbx.as400 = new OmegaCMDBXEntityPropAS400 { port = as400.Port, use_utc = as400.bUseUTC };
                    break;
                case WindowClusterTable cluster:
                    cmdbx.cluster = new OmegaCMDBXEntityPropCluster { type = cluster.type, cluster = cluster.cluster };
                    break;
                case PrinterQueueTable printer:
                    cmdbx.printer = new OmegaCMDBXEntityPropPrinter { computer = printer.printer_computer, share_name = printer.printer_share_name, local_name = printer.printer_local_name };
                    break;
                case InternetObjectTable internet:
                    // urls are ordered by each row's rank, lowest first.
                    cmdbx.internet_object = new OmegaCMDBXEntityPropInternetObject
                    {
                        type = internet.type,
                        port = internet.internet_object_port,
                        service = internet.Service,
                        ssl_mode = internet.SSLMode,
                        email_address = internet.internet_object_email_address,
                        urls = internet.internetobjecturlss?.OrderBy(u => u.rank).Select(u => u.url).ToList(),
                    };
                    break;
                case VMwareObjectTable vmware:
                    cmdbx.vmware = new OmegaCMDBXEntityPropVMware { type = vmware.type, is_vcenter = vmware.is_vcenter, ssh_port = vmware.SSHPort };
                    break;
                case XenServerTable xen:
                    cmdbx.xen = new OmegaCMDBXEntityPropXen { port = xen.xen_port };
                    break;
            }

            return cmdbx;
        }

        /// <summary>
        /// Runs one load per navigation through the context's entry for the entity: six collections
        /// and five references for every entity, then the subclass collections. Each Load queries
        /// the database, so an IP device costs up to thirteen queries. The entity must be tracked
        /// by the given context for its entry to load.
        /// </summary>
        private static void LoadChildren(EntityTable entity, PelvatraAtlas_DataContext context)
        {
            var entry = context.Entry(entity);
            entry.Collection(e => e.entitylicensedproducts).Load();
            entry.Collection(e => e.entityroles).Load();
            entry.Collection(e => e.entityapplications).Load();
            entry.Collection(e => e.entitydependencys).Load();
            entry.Collection(e => e.entitypreferredengines).Load();
            entry.Collection(e => e.entityextendedpropertys).Load();
            entry.Reference(e => e.entitysnmp).Load();
            entry.Reference(e => e.entitysql).Load();
            entry.Reference(e => e.entityoracle).Load();
            entry.Reference(e => e.entityexchange).Load();
            entry.Reference(e => e.entityazure).Load();

            // A second entry typed as the subclass is needed because ipdeviceports,
            // ipdeviceneighbors and internetobjecturlss exist only there. An entity is at most one
            // of the two, hence the else if.
            if (entity is IpDeviceTable device)
            {
                context.Entry(device).Collection(d => d.ipdeviceports).Load();
                context.Entry(device).Collection(d => d.ipdeviceneighbors).Load();
            }
            else if (entity is InternetObjectTable internet)
            {
                context.Entry(internet).Collection(i => i.internetobjecturlss).Load();
            }
        }

        /// <summary>
        /// The entity of that name, or null.
        /// </summary>
        public static EntityTable GetEntityByName(this PelvatraAtlas_DataContext context, string name)
        {
            // The comparison runs in the translated SQL, so whether case matters follows the
            // database collation. When several rows share the name, the query has no ordering to
            // decide which one is returned.
            return context.entitys.FirstOrDefault(m => m.name == name);
        }

        /// <summary>
        /// The credential name, or, when one of the names given already has it (ignoring case),
        /// the name with "_1", "_2" ... appended, whichever is first free.
        /// </summary>
        public static string GetUniqueCredName(this string name, List<string> names)
        {
            // Each try is built from the original name, not from the previous try. Example: name
            // "srv" with names ["SRV", "srv_1"] tests "srv" (equal ignoring case), then "srv_1"
            // (taken), then "srv_2", which is returned. Every try rescans the whole list, and
            // names must not be null.
            string unique = name;
            for (int i = 1; names.Any(m => string.Compare(m, unique, true) == 0); i++)
                unique = name + "_" + i;
            return unique;
        }

        /// <summary>
        /// The values that are not empty, or null when none is.
        /// </summary>
        private static List<string> NonEmpty(params string[] values)
        {
            // string.IsNullOrEmpty drops null and "" but keeps whitespace-only values such as " ".
            List<string> list = values.Where(v => !string.IsNullOrEmpty(v)).ToList();
            return list.Count > 0 ? list : null;
        }
    }
}
