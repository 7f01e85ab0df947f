/*
 * Prepares a demonstration site and, when asked, fills it with generated history. The entry point
 * stops every registered engine service and sets DEMO_SITE to YES in its config. It then imports a
 * fixed series of embedded JSON resources into their tables, rebuilds the CMDB-X inventory from
 * the embedded department list, and reads back the non-test relators with their machines.
 * PrepareLogic then fills the rule-logic dictionary. With a positive lookback, that dictionary
 * drives a time-stepped loop that clears old event and performance data and writes synthetic
 * performance and alert work orders. The steps share state only through GlobalVariables, must run
 * in the order MainHelper calls them, and the services are restarted at the end only if nothing
 * before threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Reflection;
using System.IO;
using System.Configuration;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Diagnostics;
using System.Security.Principal;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.SQLite;

using PelvatraRTCore;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlasWebApiData;
using PelvatraOmega_DATA;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;
using PelvatraOmegaXferData;
using PelvatraOmegaDataLink;
using PelvatraDataCommon;
using PelvatraOmegaMarshal;
using PririTraDll;
using AAM_DATA;
using AAM_DAL;
using AAM_DATA.Models;
using AAMWO;
using AAMCommon;
using AOF_DATA;
using AOF_DAL;
using AOF_DATA.Models;
using AOFWO;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;
using PelvatraGSO_DAL;
using PelvatraGSOHelper;
using PelvatraGSOHelper.XferData;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using PelvatraAtlasHelper;
using PelvatraAtlasHelper.XferData;
using PelvatraOmegaRTInfo;
using AAMHelper;
using AAMHelper.XferData;
using AOFHelper.XferData;
using AOFHelper;

using PririTra;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using log4net;
using PelvatraCommon;
using PelvatraWin32APIHelper;

namespace PririTra
{
    /// <summary>
    /// All members are static and exchange data through GlobalVariables rather than parameters.
    /// Later steps read the lists and dictionaries that earlier ones fill: g_Departments, g_cmdbx,
    /// g_relators, g_dictLogic and g_Vendors. Calling a step out of order leaves it working on an
    /// empty or stale collection.
    /// </summary>
    class Program
    {
        /// <summary>
        /// One logger for the class, named after Program. Methods report failures through it
        /// instead of rethrowing. The exception is the generation loop, which rethrows
        /// MyUserException so MainHelper's handler can end the run.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Replaces the CMDB-X inventory with a generated one and caches it in
        /// GlobalVariables.g_cmdbx, keyed by upper-case entity name. It needs g_Departments filled
        /// and non-empty; an empty list makes the modulo and the [0] lookups throw. Any exception
        /// is logged as fatal and swallowed, so MainHelper carries on. In that case g_cmdbx keeps
        /// whatever it held before, because the cache is only rebuilt after every save has
        /// succeeded.
        /// </summary>
        private static void PrepareCMDBX()
        {
            try
            {
                // Network groups are cleared and rebuilt in a context of their own. That context
                // is disposed before the entity pass opens a fresh one, so the two passes share no
                // tracked objects.
                using (PelvatraAtlas_DataContext conn = PelvatraAtlas_COPIA.GetDbContext())
                {
                    //Remove all NetworkGroupTable rows
                    foreach (NetworkGroupTable ng in conn.networkgroups.ToList())
                    {
                        // Rows are loaded in full and marked Deleted one by one. Nothing leaves
                        // the database until the SaveChanges below, which issues one delete per
                        // tracked row.
                        conn.Entry(ng).State = System.Data.Entity.EntityState.Deleted;
                    }
                    // The deletions are committed on their own, before any new group is staged, so
                    // the inserts that follow start from an empty table.
                    conn.SaveChanges();

                    // One group per department name, taken in the order of the embedded list and
                    // already trimmed by MainHelper.
                    foreach (string department in GlobalVariables.g_Departments)
                    {
                        // Location is chosen by substring: a name containing _WASH_ gets the first
                        // location and every other name the second. IndexOf here is an ordinal,
                        // case-sensitive search, so a lower-case _wash_ falls into the second
                        // location.
                        string location = (department.IndexOf("_WASH_") >= 0) ? @"NYC" : @"YONKER";

                        NetworkGroupTable newRecordNetworkGroupTable = new NetworkGroupTable
                        {
                            uuid = Guid.NewGuid(),
                            name = department,
                            location = location
                        };
                        // The header is initialised before the checksum is taken, and the checksum
                        // is the last value set on the record. Any new assignment to the record
                        // belongs above these two lines.
                        newRecordNetworkGroupTable.record_header.Initialize(true);
                        newRecordNetworkGroupTable.record_header.md5_checksum = newRecordNetworkGroupTable.calculateCheckSum();
                        // Add only stages the insert. The batch is written by the SaveChanges
                        // after the extra group below.
                        conn.networkgroups.Add(newRecordNetworkGroupTable);
                    }

                    // One group beyond the department list. All six IP devices later name it as
                    // their network_group, so its name must stay in step with theirs.
                    NetworkGroupTable newRecordNetworkGroupTable2 = new NetworkGroupTable
                    {
                        uuid = Guid.NewGuid(),
                        name = @"BACKBONE NETWORK",
                        location = @"NYC"
                    };
                    newRecordNetworkGroupTable2.record_header.Initialize(true);
                    newRecordNetworkGroupTable2.record_header.md5_checksum = newRecordNetworkGroupTable2.calculateCheckSum();
                    conn.networkgroups.Add(newRecordNetworkGroupTable2);
                    // Groups are committed here, so they stay in place whatever happens in the
                    // entity pass below.
                    conn.SaveChanges();
                }

                // Entity pass: clears every entity, then adds the Windows servers, the DMZ pair
                // and the IP devices, and finally reads all entities back into the cache.
                using (PelvatraAtlas_DataContext conn = PelvatraAtlas_COPIA.GetDbContext())
                {
                    //Remove all EntityTable rows
                    foreach (EntityTable ng in conn.entitys.ToList())
                    {
                        conn.Entry(ng).State = System.Data.Entity.EntityState.Deleted;
                    }
                    // From this point the old entities are gone. If anything below throws, the
                    // table stays empty or partly filled and g_cmdbx is not rebuilt.
                    conn.SaveChanges();

                    // Names already staged in this pass, used to skip any generated server name
                    // that repeats.
                    List<string> names = new List<string>();
                    // The outer loop runs g_TDGLoad times, or once when /load was not given,
                    // because of GetValueOrDefault(1). A load of 0 or less skips the servers but
                    // still creates the DMZ pair and the IP devices. With /load:3, three batches
                    // of 49 stage 147 Windows servers.
                    for (int i = 0; i < GlobalVariables.g_TDGLoad.GetValueOrDefault(1); i++)
                    {
                        // A count of 0 makes the modulo below throw DivideByZeroException, which
                        // ends the method through its catch.
                        int count = GlobalVariables.g_Departments.Count;
                        // Each batch holds 49 servers, numbered 1 to 49; j never takes the value
                        // 0.
                        for (int j = 1; j <= 49; j++)
                        {
                            // Departments are assigned round-robin starting from index 1. With 20
                            // departments, j=1..19 use indexes 1..19, j=20 wraps to index 0, j=21
                            // uses index 1, and so on. With 50 or more departments, index 0 and
                            // every index above 49 get no servers.
                            string network_group = GlobalVariables.g_Departments[(j % count)];
                            // Same location rule as the groups, so each server's location agrees
                            // with the location of its network group.
                            string location = (network_group.IndexOf("_WASH_") >= 0) ? @"NYC" : @"YONKER";

                            // The name joins department, batch and position: department X with i=0
                            // and j=18 gives X_SERVER_0_18. The built-in rule logic in
                            // PrepareLogic names its event machines in this same pattern.
                            WindowServerTable newRecordWindowServerTable = new WindowServerTable
                            {
                                uuid = Guid.NewGuid(),
                                name = network_group + @"_SERVER_" + i.ToString() + @"_" + j.ToString(),
                                domain = @"A.LOCAL",
                                network_group = network_group,
                                location = location,
                                OwnerAccounts = network_group,
                                OS = @"Microsoft Windows Server 2016 Standard",
                                b64Bit = true,
                                entity_type = @"windows"
                            };

                            // Skips a name already staged in this run. IndexOf is a linear,
                            // case-sensitive search of the list.
                            if (names.IndexOf(newRecordWindowServerTable.name) < 0)
                            {
                                names.Add(newRecordWindowServerTable.name);

                                // Each server gets one licensed-product row, linked back to it
                                // through mother_uuid.
                                newRecordWindowServerTable.entitylicensedproducts = new List<EntityLicensedProductTable>
                                {
                                    new EntityLicensedProductTable
                                    {
                                        uuid = Guid.NewGuid(),
                                        mother_uuid = newRecordWindowServerTable.uuid,
                                        Vendor = @"Pelvatra Omega Baseline"
                                    }
                                };

                                newRecordWindowServerTable.record_header.Initialize(true);
                                newRecordWindowServerTable.record_header.md5_checksum = newRecordWindowServerTable.calculateCheckSum();
                                conn.entitys.Add(newRecordWindowServerTable);
                            }
                        }
                        // Saved once per batch of 49, so a large /load commits in several steps
                        // rather than in one.
                        conn.SaveChanges();
                    }

                    // The DMZ pair, one Unix host and one internet object, belongs to the first
                    // department in the list.
                    string department_dmz = GlobalVariables.g_Departments[0];
                    {
                        // Unix host with an explicit entity_subtype. Its location is fixed to a
                        // third value rather than chosen by the _WASH_ rule.
                        UnixServerTable newRecord = new UnixServerTable()
                        {
                            uuid = Guid.NewGuid(),
                            name = department_dmz + @"_LINUX_DMZ",
                            domain = @"A.LOCAL",
                            alternative_ipaddress = @"192.168.1.3",
                            network_group = department_dmz,
                            location = "COLDSPRING",
                            OwnerAccounts = department_dmz,
                            OS = "LINUX",
                            b64Bit = true,
                            entity_type = "unix",
                            entity_subtype = "linux"
                        };

                        newRecord.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = newRecord.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };

                        newRecord.record_header.Initialize(true);
                        newRecord.record_header.md5_checksum = newRecord.calculateCheckSum();
                        conn.entitys.Add(newRecord);

                        // Internet object whose type field stores the integer value of the URL
                        // member of the internet-object enum.
                        InternetObjectTable newRecord10 = new InternetObjectTable()
                        {
                            uuid = Guid.NewGuid(),
                            name = department_dmz + @"_URL",
                            type = (int)pelvatra_atlas_internet_object_types.URL,
                            internal_name = @"help.vendor.example",
                            network_group = department_dmz,
                            location = "COLDSPRING",
                            OwnerAccounts = department_dmz,
                            entity_type = "internet_object",
                            entity_subtype = "url"
                        };

                        newRecord10.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = newRecord.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            },
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = newRecord.uuid,
                                Vendor = @"Pelvatra Omega Web Defender"
                            }
                        };

                        newRecord10.record_header.Initialize(true);
                        newRecord10.record_header.md5_checksum = newRecord10.calculateCheckSum();
                        conn.entitys.Add(newRecord10);

                        // Commits the DMZ pair before any IP device is staged.
                        conn.SaveChanges();
                    }

                    {
                        // The IP devices are owned by the first department but placed in the extra
                        // group created above.
                        string department = GlobalVariables.g_Departments[0];
                        // Six IP devices follow, each named by its address string. Neighbor
                        // entries refer to other devices by that same string in
                        // neighbor_ip_address. Renaming a device therefore means updating every
                        // neighbor entry that points at it.
                        IpDeviceTable ipdev0 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.2.5",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"NYC",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group A"
                        };

                        // The SNMP record takes the device's own uuid instead of a new one. In the
                        // generation loop, an IP entity whose snmp part is set gets an @SNMP
                        // instance and per-port counters; one without it gets @Ping.
                        ipdev0.entitysnmp = new EntitySnmpTable { uuid = ipdev0.uuid };

                        // Port list for this device. A new list is created before each of the
                        // following devices, so no two devices share one.
                        List<IpDevicePortTable> ports0 = new List<IpDevicePortTable>();
                        // Ten ports numbered 1 to 10; ifindex and port hold the same decimal
                        // string.
                        for (int j = 1; j <= 10; j++)
                        {
                            // mac_address pads j to eight digits with the D8 format, so j=3 ends
                            // in 00000003. The leading group of the string is written out per
                            // device.
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev0.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"00-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000
                            });
                        }

                        ipdev0.ipdeviceports = ports0;

                        // ipdev0 has one neighbor entry, naming the device created next (ipdev1).
                        ipdev0.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev0.uuid,
                                neighbor_ip_address = @"192.168.2.1",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev0.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev0.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };

                        ipdev0.record_header.Initialize(true);
                        ipdev0.record_header.md5_checksum = ipdev0.calculateCheckSum();
                        conn.entitys.Add(ipdev0);

                        // ipdev1 is the hub: its four neighbor entries name ipdev0, ipdev2, ipdev3
                        // and ipdev4. It is also one of the two devices flagged AP.
                        IpDeviceTable ipdev1 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.2.1",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"NYC",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group A",
                            AP = true
                        };

                        ipdev1.entitysnmp = new EntitySnmpTable { uuid = ipdev1.uuid };

                        ports0 = new List<IpDevicePortTable>();
                        // Five ports on this device rather than ten.
                        for (int j = 1; j <= 5; j++)
                        {
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"01-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000
                            });
                        }

                        ipdev1.ipdeviceports = ports0;

                        ipdev1.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                neighbor_ip_address = @"192.168.2.5",
                                neighbor_port_name = @"PORT#1"
                            },
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                neighbor_ip_address = @"192.168.3.10",
                                neighbor_port_name = @"PORT#1"
                            },
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                neighbor_ip_address = @"192.168.3.11",
                                neighbor_port_name = @"PORT#1"
                            },
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                neighbor_ip_address = @"192.168.1.7",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev1.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev1.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };

                        ipdev1.record_header.Initialize(true);
                        ipdev1.record_header.md5_checksum = ipdev1.calculateCheckSum();
                        conn.entitys.Add(ipdev1);

                        // ipdev2 and ipdev3 share the second location, and each lists ipdev1 as
                        // its single neighbor.
                        IpDeviceTable ipdev2 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.3.10",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"YONKER",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group B"
                        };

                        ipdev2.entitysnmp = new EntitySnmpTable { uuid = ipdev2.uuid };

                        ports0 = new List<IpDevicePortTable>();
                        for (int j = 1; j <= 10; j++)
                        {
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev2.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"02-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000
                            });
                        }

                        ipdev2.ipdeviceports = ports0;

                        ipdev2.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev2.uuid,
                                neighbor_ip_address = @"192.168.2.1",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev2.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev2.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };

                        ipdev2.record_header.Initialize(true);
                        ipdev2.record_header.md5_checksum = ipdev2.calculateCheckSum();
                        conn.entitys.Add(ipdev2);


                        // ipdev3 is the second device flagged AP, alongside ipdev1.
                        IpDeviceTable ipdev3 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.3.11",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"YONKER",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group B",
                            AP = true
                        };
                        ipdev3.entitysnmp = new EntitySnmpTable { uuid = ipdev3.uuid };

                        ports0 = new List<IpDevicePortTable>();
                        for (int j = 1; j <= 10; j++)
                        {
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev3.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"02-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000
                            });
                        }

                        ipdev3.ipdeviceports = ports0;

                        ipdev3.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev3.uuid,
                                neighbor_ip_address = @"192.168.2.1",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev3.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev3.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };

                        ipdev3.record_header.Initialize(true);
                        ipdev3.record_header.md5_checksum = ipdev3.calculateCheckSum();
                        conn.entitys.Add(ipdev3);


                        // ipdev4 sits in the third location together with the DMZ pair and has two
                        // neighbor entries.
                        IpDeviceTable ipdev4 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.1.7",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"COLDSPRING",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group C"
                        };

                        ipdev4.entitysnmp = new EntitySnmpTable { uuid = ipdev4.uuid };

                        ports0 = new List<IpDevicePortTable>();
                        for (int j = 1; j <= 10; j++)
                        {
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev4.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"03-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000
                            });
                        }

                        ipdev4.ipdeviceports = ports0;

                        ipdev4.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev4.uuid,
                                neighbor_ip_address = @"192.168.2.1",
                                neighbor_port_name = @"PORT#1"
                            },
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev4.uuid,
                                neighbor_ip_address = @"192.168.1.7",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev4.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev4.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };
                        ipdev4.record_header.Initialize(true);
                        ipdev4.record_header.md5_checksum = ipdev4.calculateCheckSum();
                        conn.entitys.Add(ipdev4);


                        // ipdev5 lists ipdev4 as its neighbor; no other device lists ipdev5.
                        IpDeviceTable ipdev5 = new IpDeviceTable
                        {
                            uuid = Guid.NewGuid(),
                            name = @"192.168.1.1",
                            domain = @"A.LOCAL",
                            network_group = @"BACKBONE NETWORK",
                            location = @"COLDSPRING",
                            OwnerAccounts = department,
                            entity_type = @"ip",
                            tag_1 = "IT Group C"
                        };

                        ipdev5.entitysnmp = new EntitySnmpTable { uuid = ipdev5.uuid };

                        ports0 = new List<IpDevicePortTable>();
                        // Five ports, of which only port 5 is flagged as the WAN port through
                        // is_wan_port.
                        for (int j = 1; j <= 5; j++)
                        {
                            ports0.Add(new IpDevicePortTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev5.uuid,
                                ifindex = j.ToString(),
                                port = j.ToString(),
                                mac_address = string.Format(@"04-22-3F-F4-16-{0:D8}", j),
                                ifdesc = string.Format(@"Port {0} Gigabit Ethernet", j),
                                line_speed = 1000000000,
                                is_wan_port = (j == 5)
                            });
                        }

                        ipdev5.ipdeviceports = ports0;

                        ipdev5.ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev5.uuid,
                                neighbor_ip_address = @"192.168.1.7",
                                neighbor_port_name = @"PORT#1"
                            }
                        };

                        ipdev5.entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable
                            {
                                uuid = Guid.NewGuid(),
                                mother_uuid = ipdev5.uuid,
                                Vendor = @"Pelvatra Omega Baseline"
                            }
                        };
                        ipdev5.record_header.Initialize(true);
                        ipdev5.record_header.md5_checksum = ipdev5.calculateCheckSum();
                        conn.entitys.Add(ipdev5);
                        // One SaveChanges commits all six devices together with their SNMP, port,
                        // neighbor and licensed-product rows.
                        conn.SaveChanges();


                        // The cache is replaced, not merged, so it reflects only the entities read
                        // back below.
                        GlobalVariables.g_cmdbx = new Dictionary<string, OmegaCMDBXEntity>();
                        // Reads every entity now in the table back through the same context after
                        // the final save.
                        foreach (EntityTable aat in conn.entitys.ToList())
                        {
                            // Keyed by the upper-cased name, and the generation loop looks
                            // machines up with ToUpper too, so relator machines match regardless
                            // of case. Two entity names that differ only in case collapse to one
                            // key, and the later one wins.
                            GlobalVariables.g_cmdbx[aat.name.ToUpper()] = aat.GetEntity(conn, true);
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                // Failures end the method here without rethrowing. MainHelper then logs Done and
                // continues, and later g_cmdbx lookups see whatever the cache held before.
                log.FatalFormat(@"Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, exc.ExceptionToString());
                log.FatalFormat(@"Exception Trace: {0}", exc.StackTrace);
            }
        }

        /// <summary>
        /// Fills GlobalVariables.g_dictLogic with the test rules that drive data generation, keyed
        /// as VENDOR:RULE in upper case. Rules come from the default JSON of OneTestRule.GetJson
        /// when /json was not given, or from the named file otherwise. Any failure, useNew, or
        /// /json:new falls back to five built-in rules. Whenever the default JSON or the built-ins
        /// are used, the rules are written to TDG.json.tmpl beside the executable, in the same list
        /// shape that /json reads.
        /// </summary>
        private static void PrepareLogic(bool useNew = false)
        {
            // Set only on the two paths whose rules did not come from a user file. A file given
            // with /json is read but never overwritten.
            bool bNeedToSave = false;
            string json = string.Empty;

            try
            {
                // Throwing sends control straight to the catch, which is the only place the
                // built-in rules are built. The exception itself is discarded.
                if (useNew) { throw new MyUserException("new"); }

                if (string.IsNullOrEmpty(GlobalVariables.g_TDGJson))
                {
                    // The default rules arrive as a JSON string. They are deserialized below like
                    // a file would be, and also saved as the template.
                    json = OneTestRule.GetJson();
                    bNeedToSave = true;
                }
                else
                {
                    // The literal value new, in any letter case, selects the built-ins instead of
                    // a file.
                    if (GlobalVariables.g_TDGJson.ToLower() == "new") { throw new MyUserException("new"); }

                    // A relative path is resolved against the executable's folder, not the working
                    // directory: /json:TDG.json reads TDG.json next to the assembly.
                    string tdg_json = Path.IsPathRooted(GlobalVariables.g_TDGJson)
                        ? GlobalVariables.g_TDGJson
                        : Path.Combine(
                            Path.GetDirectoryName(
                                Assembly.GetExecutingAssembly().Location
                                ),
                            GlobalVariables.g_TDGJson
                            );
                    // A missing or unreadable file throws here, and the catch falls back to the
                    // built-ins.
                    json = File.ReadAllText(tdg_json);
                }

                // TypeNameHandling.Auto lets $type entries in the JSON choose derived types for
                // members declared with a base type. JSON consisting of null yields a null list,
                // and the ForEach below then throws, which also falls back to the built-ins.
                List<OneTestRule> list = JsonConvert.DeserializeObject<List<OneTestRule>>(json, new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto
                });

                // Replaced only after deserializing succeeded. If a later step throws, the catch
                // replaces it again with a fresh dictionary of built-ins, so no partly filled
                // dictionary survives.
                GlobalVariables.g_dictLogic = new Dictionary<string, OneTestRule>();
                list.ForEach(m =>
                {
                    // The key is VENDOR:RULE upper-cased, e.g. PELVATRA OMEGA
                    // BASELINE:PRF_CPU_OVERLOAD. It must match the key the generation loop builds
                    // from the vendor list. A rule without a vendor is the baseline's, as the
                    // built-in ones are. A later entry with the same key replaces an earlier one.
                    GlobalVariables.g_dictLogic[((string.IsNullOrEmpty(m.vendor) ? @"Pelvatra Omega Baseline" : m.vendor) + @":" + m.rule).ToUpper()] = m;
                });
            }
            catch
            {
                // Built-in fallback: five baseline rules, each registered under the baseline
                // vendor name, the same default the JSON path uses for a rule without a vendor.
                GlobalVariables.g_dictLogic = new Dictionary<string, OneTestRule>();
                {
                    // NDE_CONNECTIVITY is the only built-in marked as SLA. Its two event entries
                    // force a value of 0 during the listed windows, one entry for four generated
                    // servers and one for an IP device. Outside those windows the counter's min
                    // and max are both 1, so the value is always 1.
                    OneTestRule m = new OneTestRule
                    {
                        rule = "NDE_CONNECTIVITY",
                        is_sla = true,
                        summary_not_broken = "Successfully reach server $MACHINE$",
                        message_not_broken = "Successfully reach server $MACHINE$",
                        summary_broken = "Failed to reach server $MACHINE$",
                        message_broken = "Failed to reach server $MACHINE$",
                        events = new List<OneEventData>
                        {
                            new OneEventData
                            {
                                // Machine names follow PrepareCMDBX's DEPARTMENT_SERVER_i_j
                                // pattern with i=0. Each exists only if the department at index j
                                // mod department-count has that exact name. For example,
                                // ..._SERVER_0_18 needs that department at index 18 when there are
                                // more than 18 departments.
                                machines = new List<string>
                                {
                                    @"570_WASH_2ND_FLR_ANNEX_A_SERVER_0_18",
                                    @"570_WASH_2ND_FLR_ANNEX_B_SERVER_0_19",
                                    @"570_WASH_3RD_FLR_SERVER_0_1",
                                    @"570_WASH_BASEMENT_SERVER_0_22"
                                },
                                event_times = new List<OneEventTime>
                                {
                                    new OneEventTime
                                    {
                                        // Times are local HH:mm, parsed later with the invariant
                                        // format. A window whose start is later than its end, such
                                        // as 23:00 to 01:00, wraps past midnight in the generation
                                        // loop.
                                        start_event_time = "10:00",
                                        end_event_time = "10:30"
                                    },
                                    new OneEventTime
                                    {
                                        start_event_time = "14:00",
                                        end_event_time = "14:10"
                                    }
                                },
                                value = 0,
                                instance = @"$MACHINE$@NetRemoteTOD"
                            },
                            new OneEventData
                            {
                                machines = new List<string>
                                {
                                    @"192.168.2.1"
                                },
                                event_times = new List<OneEventTime>
                                {
                                    new OneEventTime
                                    {
                                        // The second entry targets an IP device by its name. Its
                                        // instance matches the @SNMP perf instance the loop builds
                                        // for an IP entity that has SNMP data.
                                        start_event_time = "08:00",
                                        end_event_time = "09:30"
                                    },
                                    new OneEventTime
                                    {
                                        start_event_time = "15:00",
                                        end_event_time = "15:10"
                                    }
                                },
                                value = 0,
                                instance = @"$MACHINE$@SNMP"
                            }
                        },
                        perfdata = new List<OnePerfData>
                        {
                            new OnePerfData
                            {
                                // Min, max and average are all 1, so outside an event window this
                                // counter always reports 1; the deviation is not used when min
                                // equals max.
                                perf_object = @"Service Level Agreement",
                                perf_counter = @"System Alive",
                                perf_instance = @"$MACHINE$@NetRemoteTOD",
                                deviation = 0,
                                averval = 1,
                                minval = 1,
                                maxval = 1
                            }
                        }
                    };
                    GlobalVariables.g_dictLogic[(@"Pelvatra Omega Baseline:" + m.rule).ToUpper()] = m;
                }
                {
                    // A rule with no events, so no alert work order is ever written for it. Every
                    // value comes from the skewed random draw around averval 5, bounded by 0 and
                    // 90.
                    OneTestRule m = new OneTestRule
                    {
                        rule = "PRF_RAM_SHORTAGE",
                        summary_not_broken = @"\Memory\Pages/sec = $VALUE$",
                        message_not_broken = @"\Memory\Pages/sec = $VALUE$ (<95)",
                        summary_broken = @"\Memory\Pages/sec > 95",
                        message_broken = @"\Memory\Pages/sec = $VALUE$ (>95)",
                        perfdata = new List<OnePerfData>
                        {
                            new OnePerfData
                            {
                                // No perf_instance is set, so the counter is written with a null
                                // instance.
                                perf_object = @"Memory",
                                perf_counter = @"Pages/sec",
                                deviation = 3,
                                averval = 5,
                                minval = 0,
                                maxval = 90
                            }
                        }
                    };
                    GlobalVariables.g_dictLogic[(@"Pelvatra Omega Baseline:" + m.rule).ToUpper()] = m;
                }
                {
                    // Another event-free rule, with values drawn between 0 and 3 around an average
                    // of 1.
                    OneTestRule m = new OneTestRule
                    {
                        rule = "PRF_NET_OVERLOAD",
                        summary_not_broken = @"\Redirector\Current Command = $VALUE$",
                        message_not_broken = @"\Redirector\Current Command = $VALUE$ (<3)",
                        summary_broken = @"\Memory\Pages/sec > 3",
                        message_broken = @"\Memory\Pages/sec = $VALUE$ (>3)",
                        perfdata = new List<OnePerfData>
                        {
                            new OnePerfData
                            {
                                perf_object = @"Redirector",
                                perf_counter = @"Current Command",
                                deviation = 3,
                                averval = 1,
                                minval = 0,
                                maxval = 3
                            }
                        }
                    };
                    GlobalVariables.g_dictLogic[(@"Pelvatra Omega Baseline:" + m.rule).ToUpper()] = m;
                }
                {
                    // Three counters with the same object and counter name, told apart only by
                    // instance. Each step therefore writes three data points per machine for this
                    // rule.
                    OneTestRule m = new OneTestRule
                    {
                        rule = "PRF_DISK_ALL_5",
                        summary_not_broken = @"\LogicalDisk(C:)\% Free Space = $VALUE$",
                        message_not_broken = @"\LogicalDisk(C:)\% Free Space = $VALUE$ (<3)",
                        summary_broken = @"\LogicalDisk(C:)\% Free Space < 3",
                        message_broken = @"\LogicalDisk(C:)\% Free Space = $VALUE$ (<3)",
                        perfdata = new List<OnePerfData>
                        {
                            new OnePerfData
                            {
                                perf_object = @"LogicalDisk",
                                perf_counter = @"% Free Space",
                                perf_instance = @"C:",
                                deviation = 3,
                                averval = 80,
                                minval = 30,
                                maxval = 95
                            },
                            new OnePerfData
                            {
                                perf_object = @"LogicalDisk",
                                perf_counter = @"% Free Space",
                                perf_instance = @"D:",
                                deviation = 3,
                                averval = 50,
                                minval = 40,
                                maxval = 70
                            },
                            new OnePerfData
                            {
                                perf_object = @"LogicalDisk",
                                perf_counter = @"% Free Space",
                                perf_instance = @"_Total",
                                deviation = 3,
                                averval = 60,
                                minval = 30,
                                maxval = 90
                            }
                        }
                    };
                    GlobalVariables.g_dictLogic[(@"Pelvatra Omega Baseline:" + m.rule).ToUpper()] = m;
                }
                {
                    // The only built-in that has both an event and a deviation. During 04:00–04:20
                    // local time the named server reports 95, give or take 3 percent. At all other
                    // times its value is drawn around 10, between 0 and 30.
                    OneTestRule m = new OneTestRule
                    {
                        rule = "PRF_CPU_OVERLOAD",
                        summary_not_broken = @"\Processor(_TOTAL)\%Processor Time = $VALUE$",
                        message_not_broken = @"\Processor(_TOTAL)\%Processor Time = $VALUE$ (<90)",
                        summary_broken = @"\Processor(_TOTAL)\%Processor Time > 90",
                        message_broken = @"\Processor(_TOTAL)\%Processor Time = $VALUE$ (>90)",
                        events = new List<OneEventData>
                        {
                            new OneEventData
                            {
                                machines = new List<string>
                                {
                                    @"570_WASH_2ND_FLR_ANNEX_A_SERVER_0_3"
                                },
                                event_times = new List<OneEventTime>
                                {
                                    new OneEventTime
                                    {
                                        start_event_time = "04:00",
                                        end_event_time = "04:20"
                                    },
                                },
                                value = 95,
                                deviation = 3,
                                instance = @"_TOTAL"
                            },
                        },
                        perfdata = new List<OnePerfData>
                        {
                            new OnePerfData
                            {
                                perf_object = @"Processor",
                                perf_counter = @"%Processor Time",
                                perf_instance = @"_TOTAL",
                                deviation = 3,
                                averval = 10,
                                minval = 0,
                                maxval = 30
                            }
                        }
                    };
                    GlobalVariables.g_dictLogic[(@"Pelvatra Omega Baseline:" + m.rule).ToUpper()] = m;
                }

                // The built-ins are saved as a list, the shape the try block deserializes. Null
                // members are omitted so optional fields stay out of the template.
                json = JsonConvert.SerializeObject(GlobalVariables.g_dictLogic.Values.ToList(),
                    Formatting.Indented, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                bNeedToSave = true;
            }
            // Sits after the try/catch so the default-JSON path and the built-in path share it. A
            // failure to write is not caught here and reaches MainHelper's handler.
            if (bNeedToSave)
            {
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    @"TDG.json.tmpl"), json);
            }
        }

        /// <summary>
        /// Treats an empty or null prefix, and the literal strings null and undefined, as the
        /// baseline product. Any other text names an add-on assembly.
        /// </summary>
        private static bool IsBaselineAssembly(string assemblyPrefix)
        {
            if (string.IsNullOrEmpty(assemblyPrefix) || assemblyPrefix == @"null" || assemblyPrefix == @"undefined")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the rule definition with the given name, from the baseline Api or from the
        /// add-on whose prefix is given. The add-on shell is disposed as soon as the lookup
        /// returns, and the returned object is used afterwards.
        /// </summary>
        private static OmegaRuleBase GetRule(string assemblyPrefix, string name)
        {
            if (IsBaselineAssembly(assemblyPrefix))
            {
                return new Api().GetRule(name);
            }
            else
            {
                using (OmegaDomainShell t = new OmegaDomainShell(assemblyPrefix))
                {
                    return t.api.GetByName(name);
                }
            }
        }

        //////////////////////////////////////

        private static bool ConfigureLogger()
        {
            try
            {
                // Returns false instead of throwing when configuration fails. MainHelper ignores
                // the result and runs on either way.
                Log4NetWrapper log4NetWrapper = new Log4NetWrapper();
                return log4NetWrapper.ConfigureLog4Net();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Prints both usage lines, using the file name of the running executable.
        /// </summary>
        private static void ShowUsage()
        {
            string exe = Path.GetFileName(Assembly.GetEntryAssembly().Location);

            Console.WriteLine(@"Usage: {0} [/help | /?]", exe);
            Console.WriteLine(@"Usage: {0} [/lookback:days] [/interval:minutes] [/json:TDG.json] [/load:nnn]", exe);
        }

        /// <summary>
        /// Reads slash options into GlobalVariables and returns true only when every argument was
        /// recognised and parsed. Options match by prefix, ignoring case, and the value keeps the
        /// case it was typed in, except the engine alias, which is upper-cased. A later repeat of
        /// an option overwrites the earlier one, and an empty argument list returns true.
        /// </summary>
        private static bool ParseArguments(string[] args)
        {
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string arg = args[i];

                    // Help stops parsing at once and returns false, so MainHelper exits after
                    // printing usage even if the other options were valid.
                    if (arg == @"/?" || arg.ToLower() == @"/help")
                    {
                        ShowUsage();
                        return false;
                    }

                    if (arg.ToLower().StartsWith(@"/engine_alias:"))
                    {
                        GlobalVariables.g_EngineAlias = arg.Substring(@"/engine_alias:".Length).ToUpper();
                    }

                    else if (arg.ToLower().StartsWith(@"/json:"))
                    {
                        GlobalVariables.g_TDGJson = arg.Substring(@"/json:".Length);
                    }

                    else if (arg.ToLower().StartsWith(@"/load:"))
                    {
                        // int.Parse throws on a non-number such as /load:abc. The catch turns that
                        // into a logged fatal entry and a false return; /lookback and /interval
                        // behave the same way.
                        GlobalVariables.g_TDGLoad = int.Parse(arg.Substring(@"/load:".Length));
                    }

                    else if (arg.ToLower().StartsWith(@"/lookback:"))
                    {
                        GlobalVariables.g_Lookback = int.Parse(arg.Substring(@"/lookback:".Length));
                    }

                    else if (arg.ToLower().StartsWith(@"/interval:"))
                    {
                        GlobalVariables.g_Interval = int.Parse(arg.Substring(@"/interval:".Length));
                    }

                    else
                    {
                        // An unknown option fails the whole parse instead of being skipped.
                        log.WarnFormat(@"Unknown argument: {0}", arg);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                log.FatalFormat(@"Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, exc.ExceptionToString());
                log.FatalFormat(@"Exception Trace: {0}", exc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Checks the main SQL backend and hands back its connection string after
        /// Utilities.MaskConnectionString for logging. Only SQL Server and MySQL are actually
        /// tested; any other type is reported as reachable without a test. On an exception it
        /// returns false and leaves maskedConnectionString as the caller passed it.
        /// </summary>
        private static bool NativeTestSqlBackend(ref string maskedConnectionString)
        {
            try
            {
                switch (GlobalVariables.g_SQLDbCfgInfo.SqlType)
                {
                    case SQLType.SQLServer:
                    case SQLType.MySQL:
                        {
                            string connectionString;

                            bool bRet = PelvatraOmega_COPIA.TestSqlBackend(out connectionString);

                            maskedConnectionString = Utilities.MaskConnectionString(connectionString);
                            return bRet;
                        }
                    default:
                        maskedConnectionString = Utilities.MaskConnectionString(PelvatraOmega_COPIA.GetConnectionString());
                        return true;
                }
            }
            catch (Exception exc)
            {
                log.FatalFormat(@"Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, exc.ExceptionToString());
                log.FatalFormat(@"Exception Trace: {0}", exc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Opens the main service's .exe.config in the given folder. toPath is joined with a
        /// backslash, so it is expected without a trailing one.
        /// </summary>
        public static Configuration GetOmegaSvcMainConfiguration(string toPath)
        {
            return Utilities.GetExternalConfiguration(toPath + @"\PelvatraOmegaMain.exe.config");
        }

        /// <summary>
        /// Installs the assembly resolve hook before anything else. The work lives in MainHelper so
        /// that the assemblies its code refers to are only loaded when MainHelper is compiled,
        /// after the hook is in place.
        /// </summary>
        static void Main(string[] args)
        {
            MyResolveAssembly.HookAssemblyResolveEvent(AppDomain.CurrentDomain);
            MainHelper(args);
        }

        /// <summary>
        /// Runs the whole preparation in a fixed order: settings and backend check, engine list,
        /// departments, service stop with the demo flag, table imports, CMDB-X, relators and rule
        /// logic, optional history, then service restart. An exception anywhere is logged as fatal
        /// and ends the run, leaving any service already stopped still stopped. The early returns
        /// for bad arguments, an unreachable backend or a service that will not stop also skip the
        /// restart.
        /// </summary>
        static void MainHelper(string[] args)
        {
            try
            {
                // The result is ignored; the run continues whether or not logging was configured.
                ConfigureLogger();
                if (!ParseArguments(args)) { return; }

                // Loads connection settings for each data store into GlobalVariables before the
                // first connection string is read on the next line and before any context is
                // opened.
                Link.GetOmegaSqlSettings(false, ref GlobalVariables.g_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, Utilities.GetCurrentAssemblyDirectory());
                log.Info(Utilities.PairValues(@"SQL Connection String", Utilities.MaskConnectionString(PelvatraOmega_COPIA.GetConnectionString()), 40));

                Link.GetAAMSqlSettings(ref GlobalVariables.g_Shared_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, GlobalVariables.GetAAMHomeDir());
                Link.GetAOFSqlSettings(ref GlobalVariables.g_AOF_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, GlobalVariables.GetAOFHomeDir());
                Link.GetSIEMSqlSettings(false, ref GlobalVariables.g_SIEM_SQLDbCfgInfo, GlobalVariables.g_bSqlLog, Utilities.GetCurrentAssemblyDirectory());

                string maskedConnectionString = string.Empty;
                // A failed check stops the run before any service is stopped or any data changed.
                bool bRet = NativeTestSqlBackend(ref maskedConnectionString);
                if (!bRet)
                {
                    log.ErrorFormat(@"Failed to connect to SQL backend: {0}", maskedConnectionString);
                    return;
                }
                else
                {
                    log.InfoFormat(@"Connected SQL backend: {0}", maskedConnectionString);
                }

                {
                    // Primary engines come from one store and secondary ones from another. Both
                    // sets are ordered by name and appended, primaries first, with bDaughter
                    // telling them apart. g_motors is appended to, not replaced.
                    List<MotorInfo> motors = PelvatraGSO_COPIA.Query<OmegaMotorTable>().OrderBy(m => m.name).Select(m => new MotorInfo
                    {
                        name = m.name,
                        netbios = m.NETBIOS,
                        homePath = m.home_path,
                        share = m.share,
                        bDaughter = false
                    }).ToList();
                    GlobalVariables.g_motors.AddRange(motors);

                    motors = PelvatraOmega_COPIA.Query<OmegaDaughterTable>().OrderBy(m => m.name).Select(m => new MotorInfo
                    {
                        name = m.name,
                        netbios = m.NETBIOS,
                        homePath = m.home_path,
                        share = m.share,
                        bDaughter = true
                    }).ToList();
                    GlobalVariables.g_motors.AddRange(motors);
                }

                // Departments come from an embedded resource, one per line; CRLF, CR and LF all
                // end a line, each line is trimmed, and blank lines are dropped. The order fixes
                // the round-robin server assignment and the DMZ owner (index 0) in PrepareCMDBX. A
                // missing resource makes GetManifestResourceStream return null, the StreamReader
                // constructor throws, and the run ends.
                GlobalVariables.g_Departments = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.Departments.txt")).ReadToEnd()
                    .Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList().ConvertAll(new Converter<string, string>(p => p.Trim())).Where(m => !string.IsNullOrEmpty(m)).ToList();

                {   //stop the services and change PelvatraOmegaMain.exe.config to set DEMO_SITE to YES
                    // Services are stopped one at a time. The first one that cannot be stopped
                    // ends the run, so engines earlier in the list stay stopped and later ones are
                    // left untouched.
                    foreach (MotorInfo motor in GlobalVariables.g_motors)
                    {
                        string machine, site_prefix;

                        // With an engine alias, the service runs on the netbios machine under a
                        // site prefix equal to the engine name. Otherwise the engine name is the
                        // machine and there is no prefix. The restart loop repeats this same
                        // choice, and both must stay in step.
                        if (!motor.UseEngineAlias)
                        {
                            machine = motor.name;
                            site_prefix = String.Empty;
                        }
                        else
                        {
                            machine = motor.netbios;
                            site_prefix = motor.name;
                        }
                        // Secondary engines run a different service from primaries. Both the
                        // internal and the display name are built from the service's base name and
                        // the site prefix.
                        string internalName = Utilities.GetServiceInternalString(motor.bDaughter ? @"PelvatraSecondaryGeneratorService" : @"PelvatraOmegaService", site_prefix);
                        string displayName = Utilities.GetServiceDisplayString(motor.bDaughter ? @"Pelvatra Omega Secondary Generator" : @"Pelvatra Omega", site_prefix);

                        log.InfoFormat(@"Stopping service {0} at machine '{1}'...", displayName, machine);
                        try
                        {
                            ServiceInstaller.StopService(machine, internalName, true);
                            // A fixed ten-second pause after the stop call, before the engine's
                            // config file is rewritten.
                            System.Threading.Thread.Sleep(10000);
                            log.Info(@"Stopped");
                        }
                        catch (Exception exc)
                        {
                            log.ErrorFormat(@"Could not stop service {0} at machine '{1}' ({2})", displayName, machine, exc.ExceptionToString());
                            return;
                        }

                        string homePath;
                        // A local engine's config is reached through its home path directly. A
                        // remote engine's config is reached through the path GetRemoteEngineShare
                        // builds from its name, netbios, home path and share. The machine
                        // comparison ignores case.
                        if (string.Compare(machine, Environment.MachineName, true) == 0)
                        {
                            homePath = motor.homePath;
                        }
                        else
                        {
                            homePath = Utilities.GetRemoteEngineShare(motor.name, motor.netbios, motor.homePath, motor.share, @"PelvatraOmega");
                        }
                        Configuration updatedOmegaConfiguration = GetOmegaSvcMainConfiguration(homePath);

                        // DEMO_SITE is added when absent and overwritten when present, so running
                        // the program again still leaves a single entry set to YES.
                        KeyValueConfigurationElement element = updatedOmegaConfiguration.AppSettings.Settings[@"DEMO_SITE"];
                        if (element == null)
                        {
                            updatedOmegaConfiguration.AppSettings.Settings.Add(new KeyValueConfigurationElement(@"DEMO_SITE", @"YES"));
                        }
                        else
                        {
                            element.Value = @"YES";
                        }
                        updatedOmegaConfiguration.Save();
                        log.InfoFormat(@"UPDATED {0} at machine '{1}' for DEMO site", @"PelvatraOmegaMain.exe.config", motor.MotorName);
                    }
                }

                {
                    //5. Location
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    // GetTempPath ends with a backslash; trimming it lets folder plus a backslash
                    // form a single separator. The importer is given the folder, and the file is
                    // named after the key in uploadedSizes, a pattern every import step below
                    // follows.
                    string filename = folder + @"\VALNEVO_OMEGA_LOCATION.json";
                    log.Info(@"Preparing Locations...");
                    try
                    {
                        // The embedded JSON is copied to a temp file because the importer is
                        // pointed at a folder. The finally deletes the file whether or not the
                        // import succeeds.
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_OMEGA_LOCATION.json")).ReadToEnd();

                        File.WriteAllText(filename, json);

                        // Maps the file key to its target table. Every step here passes rowCount
                        // -1 and a null lastModifyUTC.
                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_OMEGA_LOCATION"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_OMEGA_LOCATION",
                            rowCount = -1,
                            lastModifyUTC = null
                        };

                        // Imports in RESET mode from the temp folder. An exception from the import
                        // is not caught here, so once the finally has run it ends the whole run in
                        // MainHelper's handler.
                        OmegaXferDataJson.ImportOneSqlTable<LocationXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, string.Empty, null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            // Errors from the delete are swallowed, so a failed delete never
                            // replaces an exception thrown by the import.
                            File.Delete(filename);
                        }
                        catch { }
                    }
                    log.Info(@"Done");
                }

                {
                    //5. Prepare CMDB-X
                    log.Info(@"Prepare CMDB-X...");
                    // Runs after the location import and before the relator step, whose machines
                    // are later looked up in the g_cmdbx this call builds.
                    PrepareCMDBX();
                    log.Info(@"Done");
                }

                {
                    //6. Monitoring Groups
                    log.Info(@"Preparing Monitoring Groups...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_MONITORING_GROUP.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_MONITORING_GROUP.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_MONITORING_GROUP"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_MONITORING_GROUP",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        // Same pattern as the location step: temp file, key-to-table map, RESET
                        // import, delete.
                        OmegaXferDataJson.ImportOneSqlTable<MonitoringGroupXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, string.Empty, null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //7. Email Alerts
                    log.Info(@"Preparing Email Alerts...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_AAM_ALERT.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_AAM_ALERT.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_AAM_ALERT"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_AAM_ALERT",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        // Unlike the location and monitoring-group steps, this import passes a
                        // non-empty string argument; the next steps each pass their own.
                        OmegaXferDataJson.ImportOneSqlTable<AlertXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"alertemail", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //8. Pelvatra SuperMap
                    log.Info(@"Preparing Pelvatra SuperMap...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_AAM_SUPERMAP.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_AAM_SUPERMAP.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_AAM_SUPERMAP"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_AAM_SUPERMAP",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<SuperMapXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"supermap", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //9. Network Topology Map
                    log.Info(@"Preparing Network Topology Map...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_AAM_TOPOLOGY_MAP.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_AAM_TOPOLOGY_MAP.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        // Here the file key and the target table differ: VALNEVO_AAM_TOPOLOGY_MAP
                        // is loaded into VALNEVO_AAM_MAP.
                        uploadedSizes[@"VALNEVO_AAM_TOPOLOGY_MAP"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_AAM_MAP",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<TopologyMapXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"topologymap", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //10. Global Status
                    log.Info(@"Preparing Global Status...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_OMEGA_REALTIME_BOOKMARK.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_OMEGA_REALTIME_BOOKMARK.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_OMEGA_REALTIME_BOOKMARK"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_OMEGA_REALTIME_BOOKMARK",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        // Realtime bookmark rows are imported with the SLA bookmark transfer type
                        // and an empty string argument.
                        OmegaXferDataJson.ImportOneSqlTable<OmegaSLABookmarkXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, string.Empty, null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //11. Dashboard
                    log.Info(@"Preparing Dashboard...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\PELVATRA_FORECASTER_CONSOLE_BOOKMARK_DASHBOARD.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.PELVATRA_FORECASTER_CONSOLE_BOOKMARK_DASHBOARD.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        // The dashboard, performance graph and SLA steps all load into
                        // PELVATRA_FORECASTER_CONSOLE_BOOKMARK. They are told apart by their file
                        // keys and their string arguments.
                        uploadedSizes[@"PELVATRA_FORECASTER_CONSOLE_BOOKMARK_DASHBOARD"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"PELVATRA_FORECASTER_CONSOLE_BOOKMARK",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<BookmarkDashboardXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"bookmarkdashboard", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //12. Performance Graph
                    log.Info(@"Preparing Performance Graph...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\PELVATRA_FORECASTER_CONSOLE_BOOKMARK_PERFGRAPH.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.PELVATRA_FORECASTER_CONSOLE_BOOKMARK_PERFGRAPH.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"PELVATRA_FORECASTER_CONSOLE_BOOKMARK_PERFGRAPH"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"PELVATRA_FORECASTER_CONSOLE_BOOKMARK",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<BookmarkPerfGraphXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"bookmarkperfgraph", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //13. SLA Graph
                    log.Info(@"Preparing SLA Graph...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\PELVATRA_FORECASTER_CONSOLE_BOOKMARK_SLA.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.PELVATRA_FORECASTER_CONSOLE_BOOKMARK_SLA.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"PELVATRA_FORECASTER_CONSOLE_BOOKMARK_SLA"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"PELVATRA_FORECASTER_CONSOLE_BOOKMARK",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<BookmarkSLAXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, @"bookmarksla", null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //15. Performance Consoles
                    log.Info(@"Preparing Performance Consoles...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\PELVATRA_FORECASTER_PERFVIEW_LAYOUT.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.PELVATRA_FORECASTER_PERFVIEW_LAYOUT.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"PELVATRA_FORECASTER_PERFVIEW_LAYOUT"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"PELVATRA_FORECASTER_PERFVIEW_LAYOUT",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        OmegaXferDataJson.ImportOneSqlTable<PerfViewLayoutXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, string.Empty, null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }
                }

                {
                    //16. Relators
                    log.Info(@"Preparing Relators...");
                    string folder = Path.GetTempPath().Trim(new char[] { '\\' });
                    string filename = folder + @"\VALNEVO_OMEGA_RELATOR.json";
                    try
                    {
                        string json = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.VALNEVO_OMEGA_RELATOR.json")).ReadToEnd();
                        File.WriteAllText(filename, json);

                        Dictionary<string, OmegaXferDataInfo> uploadedSizes = new Dictionary<string, OmegaXferDataInfo>();

                        uploadedSizes[@"VALNEVO_OMEGA_RELATOR"] = new OmegaXferDataInfo
                        {
                            SqlTableName = @"VALNEVO_OMEGA_RELATOR",
                            rowCount = -1,
                            lastModifyUTC = null
                        };
                        // The relator table must be imported before it is read back just below.
                        OmegaXferDataJson.ImportOneSqlTable<OmegaRelatorXferDataJson>(folder, true, OmegaRestoreOption.RESET, null, Guid.Empty, false, false, string.Empty, null, uploadedSizes);
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch { }
                    }

                    // Builds g_relators from the stored relators, skipping those in test mode.
                    // Each relator's machines are the union of its monitoring groups' nodes, with
                    // each group's own exclusions removed.
                    using (PelvatraOmega_DataContext conn = PelvatraOmega_COPIA.GetDbContext())
                    {
                        foreach (OmegaRelatorTable OmegaRelator in conn.omegarelators.Where(m => m.testmode == false).ToList())
                        {
                            RelatorInfo omgRelator = new RelatorInfo
                            {
                                name = OmegaRelator.name
                            };

                            // Rules keep their assembly prefix, so the generation loop can map
                            // each one to a vendor name.
                            omgRelator.rules = OmegaRelator.omegarelatorrules.Select(m => new RelatorRuleInfo
                            {
                                rule = m.rule,
                                assembly_prefix = m.assembly_prefix
                            }).ToList();

                            foreach (OmegaRelatorMGroupTable OmegaRelatorMGroup in OmegaRelator.omegarelatormgroups.ToList())
                            {
                                List<string> machines = OmegaRelatorMGroup.mgroup.GetNodesOfMonitoringGroup();
                                // exclude_nodes is a comma-separated list whose entries are
                                // trimmed, so "A, B" excludes A and B. The match is exact and
                                // case-sensitive, and an exclusion applies only to the nodes of
                                // its own group.
                                if (!string.IsNullOrEmpty(OmegaRelatorMGroup.exclude_nodes))
                                {
                                    //Remove the excluded nodes from the result
                                    var excludes = OmegaRelatorMGroup.exclude_nodes.Split(new char[] { ',' }).ToList().ConvertAll(new Converter<string, string>(p => p.Trim())).ToList();
                                    machines = machines.Where(m => excludes.IndexOf(m) < 0).ToList();
                                }

                                omgRelator.machines.AddRange(machines);
                            }

                            // Distinct is case-sensitive: a machine named in two groups is kept
                            // once only when both spell it identically.
                            omgRelator.machines = omgRelator.machines.Distinct().ToList();

                            // g_relators is appended to, with each stored relator added once per
                            // run.
                            GlobalVariables.g_relators.Add(omgRelator);
                        }
                    }

                    // Rule logic is loaded even when no history will be generated, so the template
                    // file is still written when the defaults are used.
                    PrepareLogic();

                    // History is generated only for a positive /lookback. Otherwise the program
                    // goes straight to restarting the services.
                    if (GlobalVariables.g_Lookback > 0)
                    {
                        //Step 5: Empty EVENT_CONSOLE, all PERF_DATA, PERF_AGGR_DATA
                        {
                            // Clears every event-console row by loading each one and marking it
                            // deleted in the context.
                            using (AAM_DataContext conn = AAM_COPIA.GetDbContext())
                            {
                                //Remove all EventConsoleTable rows
                                foreach (EventConsoleTable t in conn.eventconsoles.ToList())
                                {
                                    conn.Entry(t).State = System.Data.Entity.EntityState.Deleted;
                                }
                                conn.SaveChanges();
                            }

                            {
                                // Raw per-engine performance storage is cleared according to the
                                // backend type. SQL Server drops every table whose name starts
                                // with the raw-data prefix, in any schema. SQLite deletes the rows
                                // of a single raw table, and SQL CE truncates it; other types are
                                // left as they are.
                                int type = AOF_COPIA.GetDBType();

                                if (type == (int)PelvatraAOFEnum.SQLServer)
                                {
                                    using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(AOF_COPIA.GetConnectionString()))
                                    {
                                        conn.Open();
                                        // The prefix test is made on the upper-cased table name,
                                        // so it matches whatever the letter case of the stored
                                        // name.
                                        foreach (System.Data.DataRow row in conn.GetSchema("Tables").Rows)
                                        {
                                            string schemaName = (string)row["table_schema"];
                                            string tableName = (string)row["table_name"];

                                            if (tableName.ToUpper().StartsWith(@"PELVATRA_FORECASTER_PRD_DAUGHTER_"))
                                            {
                                                // Schema and table names are bracket-quoted with any
                                                // closing bracket doubled, so a name containing ]
                                                // still forms one valid identifier.
                                                using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(string.Format(@"DROP TABLE [{0}].[{1}]", schemaName.Replace("]", "]]"), tableName.Replace("]", "]]")), conn))
                                                {
                                                    command.ExecuteNonQuery();
                                                }
                                            }
                                        }
                                        conn.Close();
                                    }
                                }
                                else if (type == (int)PelvatraAOFEnum.SQLite)
                                {
                                    using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection(AOF_COPIA.GetConnectionString()))
                                    {
                                        conn.Open();
                                        using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(string.Format(@"DELETE FROM {0}", @"PELVATRA_FORECASTER_PRD_DAUGHTER_RAW"), conn))
                                        {
                                            command.ExecuteNonQuery();
                                        }
                                        conn.Close();
                                    }
                                }
                                else if (type == (int)PelvatraAOFEnum.SQLCE)
                                {
                                    using (System.Data.SqlServerCe.SqlCeConnection conn = new System.Data.SqlServerCe.SqlCeConnection(AOF_COPIA.GetConnectionString()))
                                    {
                                        conn.Open();
                                        using (System.Data.SqlServerCe.SqlCeCommand command = new System.Data.SqlServerCe.SqlCeCommand(string.Format(@"TRUNCATE TABLE {0}", @"PELVATRA_FORECASTER_PRD_DAUGHTER_RAW"), conn))
                                        {
                                            command.ExecuteNonQuery();
                                        }
                                        conn.Close();
                                    }
                                }
                            }

                            // Performance mother rows and aggregate rows are cleared in one
                            // context, each set committed before the next is loaded.
                            using (AOF_DataContext conn = AOF_COPIA.GetDbContext())
                            {
                                //Remove all PerfDataMotherTable rows
                                foreach (PerfDataMotherTable t in conn.perfdatamothers.ToList())
                                {
                                    conn.Entry(t).State = System.Data.Entity.EntityState.Deleted;
                                }
                                conn.SaveChanges();

                                //Remove all PerfAggrDataTable rows
                                foreach (PerfAggrDataTable t in conn.perfaggrdatas.ToList())
                                {
                                    conn.Entry(t).State = System.Data.Entity.EntityState.Deleted;
                                }
                                conn.SaveChanges();
                            }

                            // Vendor list used to turn a rule's assembly prefix into its vendor
                            // name, which forms the VENDOR:RULE key for both g_rules and
                            // g_dictLogic.
                            GlobalVariables.g_Vendors = PelvatraOmegaRTInfo.VendorInfo.GetVendors().Select(m => new OmegaProduct
                            {
                                name = m.name,
                                assemblyPrefix = m.abbrev
                            }).ToList();

                            // Alert work orders and performance work orders go to the WO
                            // subfolders of two different home directories.
                            string aam_folder = GlobalVariables.GetAAMHomeDir() + @"\WO";
                            string aof_folder = GlobalVariables.GetAOFHomeDir() + @"\WO";

                            // Seeded from the hash of a new Guid, so each run draws different
                            // values.
                            Random random = new Random(Guid.NewGuid().GetHashCode());
                            // printed becomes true after the first time step, so missing-logic
                            // warnings appear only during that step, and rulesNotFound keeps each
                            // rule name to one warning.
                            bool printed = false;
                            List<string> rulesNotFound = new List<string>();

                            // Captured once, so the loop's end does not move while steps are being
                            // generated.
                            DateTime nowTime = DateTime.Now;
                            // Starts at local midnight, lookback days ago, and steps by the
                            // interval until the captured time. With lookback 2, interval 15 and a
                            // start at 13:07 on day D, the steps run from D-2 00:00 to D 13:00:
                            // 192 plus 53, or 245 steps. The interval must be positive, since a
                            // zero period never advances now.
                            DateTime prevTime = nowTime.Subtract(TimeSpan.FromDays(GlobalVariables.g_Lookback)).Date;
                            TimeSpan period = TimeSpan.FromMinutes(GlobalVariables.g_Interval);

                            for (DateTime now = prevTime; now < nowTime; now += period)
                            {
                                log.InfoFormat(@"(Historical Data) Time: {0}", now.ToString(@"yyyy-MM-dd HH:mm"));

                                // now is local time and the event windows are checked against it,
                                // while the work orders carry its UTC form.
                                DateTime utcNow = now.ToUniversalTime();

                                // One performance work order per step, shared by every relator and
                                // rule, with counters grouped into one entry per machine.
                                WorkOrder STMWO0 = new WorkOrder
                                {
                                    request_server = Environment.MachineName,
                                    request_datetime_utc = utcNow
                                };

                                foreach (RelatorInfo relator in GlobalVariables.g_relators)
                                {
                                    foreach (RelatorRuleInfo rule in relator.rules)
                                    {
                                        // The rule's assembly prefix picks the vendor by a
                                        // case-insensitive match on its abbreviation. No match,
                                        // including an empty prefix, means the baseline vendor
                                        // name.
                                        OmegaProduct product = GlobalVariables.g_Vendors.Where(m => string.Compare(m.assemblyPrefix, rule.assembly_prefix, true) == 0).FirstOrDefault();
                                        string vendor = product == null ? @"Pelvatra Omega Baseline" : product.name;

                                        OmegaRuleBase t;
                                        try
                                        {
                                            // Rule definitions are cached in g_rules under
                                            // VENDOR:RULE. A missing key throws, and the catch
                                            // loads and stores the definition, so each is fetched
                                            // once per run.
                                            t = GlobalVariables.g_rules[(vendor + @":" + rule.rule).ToUpper()];
                                        }
                                        catch
                                        {
                                            t = GetRule(rule.assembly_prefix, rule.rule);
                                            GlobalVariables.g_rules[(vendor + @":" + rule.rule).ToUpper()] = t;
                                        }

                                        foreach (string machine in relator.machines)
                                        {
                                            // Every relator machine must be in g_cmdbx. This
                                            // lookup sits outside the per-rule try, so an unknown
                                            // name throws KeyNotFoundException straight to
                                            // MainHelper's handler and ends the run without
                                            // restarting services.
                                            OmegaCMDBXEntity cmdb = GlobalVariables.g_cmdbx[machine.ToUpper()];

                                            //does the machine has a record?
                                            OneMachineWO WOmachine = STMWO0.counters.Where(m => string.Compare(m.machine, machine, true) == 0).FirstOrDefault();
                                            // A machine's first appearance in this step creates
                                            // its entry. Later relators and rules add counters to
                                            // that same entry, matched by name ignoring case.
                                            if (WOmachine == null)
                                            {
                                                WOmachine = new OneMachineWO
                                                {
                                                    machine = machine,
                                                    datastore = @"DS_DEMO"
                                                };
                                                STMWO0.counters.Add(WOmachine);
                                            }

                                            try
                                            {
                                                // Missing logic for the VENDOR:RULE key throws
                                                // KeyNotFoundException. The general catch below
                                                // reports it as a rule without a data generator and
                                                // skips this machine for the rule.
                                                OneTestRule onerule = GlobalVariables.g_dictLogic[(vendor + @":" + rule.rule).ToUpper()];

                                                // NDE_ rules take their instance from the entity
                                                // type instead of the logic's perf_instance, and fan
                                                // out into per-port counters for IP devices.
                                                bool bNDE = onerule.rule.StartsWith(@"NDE_");

                                                var eventsoftime = new List<OneEventData>();
                                                // Only event entries that list this machine, by
                                                // exact case-sensitive match, are examined. An entry
                                                // becomes active when the current step falls inside
                                                // any of its windows.
                                                if (onerule.events != null)
                                                {
                                                    foreach (var evt in onerule.events.Where(m => m.machines.Contains(machine)).ToList())
                                                    {
                                                        bool foundInTime = false;
                                                        foreach (var p in evt.event_times)
                                                        {
                                                            // Parsed times are cached on the window object, so
                                                            // each HH:mm string is parsed once per run. A
                                                            // malformed time throws FormatException into the
                                                            // general catch.
                                                            if (p.dtStart == null)
                                                            {
                                                                p.dtStart = DateTime.ParseExact(p.start_event_time, "HH:mm", DateTimeFormatInfo.InvariantInfo);
                                                            }

                                                            if (p.dtEnd == null)
                                                            {
                                                                p.dtEnd = DateTime.ParseExact(p.end_event_time, "HH:mm", DateTimeFormatInfo.InvariantInfo);
                                                            }

                                                            // The window bounds are placed on the current step's
                                                            // date, keeping only the hour, minute and second of
                                                            // each parsed time.
                                                            DateTime dtStart = new DateTime(now.Year, now.Month, now.Day, p.dtStart.Value.Hour, p.dtStart.Value.Minute, p.dtStart.Value.Second);
                                                            DateTime dtEnd = new DateTime(now.Year, now.Month, now.Day, p.dtEnd.Value.Hour, p.dtEnd.Value.Minute, p.dtEnd.Value.Second);
                                                            foundInTime = false;

                                                            // A normal window is the half-open range [start,
                                                            // end). With 10:00–10:30 and 5-minute steps, 10:00
                                                            // through 10:25 are active and 10:30 is not.
                                                            if (dtStart <= dtEnd)
                                                            {
                                                                foundInTime = (now >= dtStart) && (now < dtEnd);
                                                            }
                                                            else
                                                            {
                                                                // A start later than the end wraps past midnight:
                                                                // for 23:00–01:00, 23:30 and 00:30 are active and
                                                                // 12:00 is not. Equal start and end takes the first
                                                                // branch and is never active.
                                                                foundInTime = (now >= dtStart) || (now < dtEnd);
                                                            }

                                                            if (foundInTime)
                                                            { break; }
                                                        }

                                                        if (foundInTime)
                                                        { eventsoftime.Add(evt); }
                                                    }
                                                }

                                                // An alert work order is written only when at least
                                                // one event is active for this machine and rule in
                                                // the step, with one request per active event.
                                                if (eventsoftime.Count > 0)
                                                {
                                                    // The vendor on alerts comes from the logic entry,
                                                    // defaulting to the baseline name, and can differ
                                                    // from the vendor derived from the rule's prefix for
                                                    // the lookup key.
                                                    string returned_vendor = string.IsNullOrEmpty(onerule.vendor) ? @"Pelvatra Omega Baseline" : onerule.vendor;

                                                    //includes alert and notification
                                                    AAMWorkOrder AAMWO0 = new AAMWorkOrder
                                                    {
                                                        RequestServer = GlobalVariables.EngineName,
                                                        RequestUser = Environment.UserDomainName + @"\" + Environment.UserName,
                                                        Vendor = returned_vendor
                                                    };

                                                    foreach (var evt in eventsoftime)
                                                    {
                                                        // $VALUE$ is the event's value in n2 format under
                                                        // the current culture, so 95 becomes 95.00.
                                                        // $INSTANCE$ is replaced only when the event has an
                                                        // instance.
                                                        string tmp_summary = onerule.summary_broken.Replace(@"$MACHINE$", machine).Replace(@"$VALUE$", evt.value.ToString(@"n2"));
                                                        string tmp_message = onerule.message_broken.Replace(@"$MACHINE$", machine).Replace(@"$VALUE$", evt.value.ToString(@"n2"));
                                                        List<string> tmp_keywords = new List<string>();

                                                        if (!string.IsNullOrEmpty(evt.instance))
                                                        {
                                                            // The substituted instance also becomes the
                                                            // request's only keyword.
                                                            string instance = evt.instance.Replace(@"$MACHINE$", machine);
                                                            tmp_summary = tmp_summary.Replace(@"$INSTANCE$", instance);
                                                            tmp_message = tmp_message.Replace(@"$INSTANCE$", instance);
                                                            tmp_keywords.Add(instance);
                                                        }

                                                        // Alert settings come from the cached rule
                                                        // definition t, while the texts and SLA flag come
                                                        // from the logic entry. AlertAfterOccurTimes takes
                                                        // the rule's occurrence count only when
                                                        // check_occurrence is set, and 0 otherwise or when
                                                        // the count is null.
                                                        FireEventReq req = new FireEventReq
                                                        {
                                                            Uuid = Guid.NewGuid(),
                                                            Vendor = returned_vendor,
                                                            EventTime = utcNow,
                                                            Machine = machine,
                                                            Relator = relator.name,
                                                            Rule = onerule.rule,
                                                            RuleCategory = Guid.Empty.ToString(),
                                                            SLA = onerule.is_sla ?? false,
                                                            Application = t.application,
                                                            Summary = tmp_summary,
                                                            Message = tmp_message,
                                                            Keywords = tmp_keywords,
                                                            ConsoleComment = t.console_comment,
                                                            AlertAfterOccurTimes = t.check_occurrence ? t.occurrence ?? 0 : 0,
                                                            IgnoreSameEventLookback = t.ignore_same_event_lookback,
                                                            iAlwaysNotifyConsoleAfter = t.logeach_after,
                                                            AlwaysNotifyConsole = true,
                                                            Scheduler = GlobalVariables.EngineName,
                                                            Engine = GlobalVariables.EngineName,
                                                            bNoResponseRequired = true
                                                        };
                                                        AAMWO0.Collection.Add(req);
                                                    }

                                                    // Produces the alert WO folder, a backslash, the
                                                    // upper-cased engine name, an underscore, the Guid
                                                    // wrapped in braces, and .WO. The doubled braces in
                                                    // the format string yield those literal braces.
                                                    string outFilename = string.Format(@"{0}\{2}_{{{1}}}.WO", aam_folder, Guid.NewGuid(), GlobalVariables.EngineName.ToUpper());

                                                    string message = null;
                                                    // A write failure is raised as MyUserException,
                                                    // which the catch below rethrows to end the run.
                                                    if (!AAMWO0.WriteWO(outFilename, true, out message))
                                                    {
                                                        throw new MyUserException(@"Failed to write out WO: {0}. Error: {1}", outFilename, message);
                                                    }
                                                }

                                                if (onerule.perfdata != null)
                                                {
                                                    foreach (OnePerfData perf in onerule.perfdata)
                                                    {
                                                        string perf_instance;

                                                        // The NDE instance is chosen by entity type in this
                                                        // order. An IP device gets @SNMP when it has SNMP
                                                        // data, else @Ping. Windows gets @NetRemoteTOD, Unix
                                                        // @SSH, internet object @URL, and anything else
                                                        // @Ping. The prefix is the CMDB entity's name, not
                                                        // the relator's spelling of the machine.
                                                        if (bNDE)
                                                        {
                                                            if (cmdb.ip != null)
                                                            {
                                                                if (cmdb.snmp != null)
                                                                {
                                                                    perf_instance = cmdb.name + @"@SNMP";
                                                                }
                                                                else
                                                                {
                                                                    perf_instance = cmdb.name + @"@Ping";
                                                                }
                                                            }
                                                            else if (cmdb.windows != null)
                                                            {
                                                                perf_instance = cmdb.name + @"@NetRemoteTOD";
                                                            }
                                                            else if (cmdb.unix != null)
                                                            {
                                                                perf_instance = cmdb.name + @"@SSH";
                                                            }
                                                            else if (cmdb.internet_object != null)
                                                            {
                                                                perf_instance = cmdb.name + @"@URL";
                                                            }
                                                            else
                                                            {
                                                                perf_instance = cmdb.name + @"@Ping";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Non-NDE counters use the logic's instance with
                                                            // $MACHINE$ replaced; a null or empty instance is
                                                            // kept as it is.
                                                            perf_instance = perf.perf_instance;
                                                            if (!string.IsNullOrEmpty(perf_instance))
                                                            {
                                                                perf_instance = perf_instance.Replace(@"$MACHINE$", machine);
                                                            }
                                                        }

                                                        OnePerfCounterWO oneperf = new OnePerfCounterWO
                                                        {
                                                            perf_object = perf.perf_object,
                                                            perf_counter = perf.perf_counter,
                                                            perf_instance = perf_instance,
                                                            vendor = vendor
                                                        };

                                                        // Picks the first active event whose instance is
                                                        // null, or whose instance after $MACHINE$
                                                        // substitution equals this counter's instance,
                                                        // ignoring case. For a listed server under
                                                        // NDE_CONNECTIVITY, $MACHINE$@NetRemoteTOD matches
                                                        // SERVER@NetRemoteTOD, so the value becomes 0.
                                                        var evt = eventsoftime.Where(m => m.instance == null || (perf_instance != null
                                                        && string.Compare(m.instance.Replace(@"$MACHINE$", machine), perf_instance, true) == 0)).FirstOrDefault();

                                                        double val;
                                                        if (evt != null)
                                                        {
                                                            val = evt.value;
                                                            if (evt.deviation != null)
                                                            {
                                                                // The event value is spread by up to plus or minus
                                                                // deviation percent. Value 95, deviation 3 and a
                                                                // draw of 0.75 give 95 × (1 + 0.5 × 0.03) = 96.425.
                                                                // A null deviation keeps the exact value.
                                                                val = val * (1 + ((-1 + 2 * random.NextDouble()) * (int)evt.deviation.Value / 100.0));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Equal min and max give that value directly,
                                                            // without a random draw.
                                                            if (perf.minval == perf.maxval)
                                                            {
                                                                val = perf.minval;
                                                            }
                                                            else
                                                            {
                                                                // The target mean is averval moved by up to plus or
                                                                // minus deviation percent; for averval 10, deviation
                                                                // 3 and a draw of 0.5 it stays 10. A mean outside
                                                                // [min, max] returns the nearer bound.
                                                                double m/*mean*/ = perf.averval * (1 + ((-1 + 2 * random.NextDouble()) * perf.deviation / 100.0));
                                                                if (m < perf.minval)
                                                                {
                                                                    val = perf.minval;
                                                                }
                                                                else if (m > perf.maxval)
                                                                {
                                                                    val = perf.maxval;
                                                                }
                                                                else
                                                                {
                                                                    // The draw is skewed so that its expected value is
                                                                    // the target mean. With U uniform on [0,1), U^b has
                                                                    // mean 1/(b+1) = e, so val averages e × (max − min)
                                                                    // + min = m. For min 0, max 30 and m 10, e is 1/3
                                                                    // and b is 2, and a draw of 0.6 yields 0.36 × 30 =
                                                                    // 10.8.
                                                                    double e/*the 'e' param in exponential function f(x)=a*e^(b*x), use RND0>=e to reduce density to the left of mean */ = (m - perf.minval) / (perf.maxval - perf.minval);
                                                                    double b/*the 'b' param in exponential function f(x)=a*e^(b*x), its range usually from 0.1~5 */ = 1 / e - 1;
                                                                    // When m equals min, e is 0 and b is positive
                                                                    // infinity, so the power is 0 and val is min. When m
                                                                    // equals max, b is 0, the power is 1, and val is
                                                                    // max.
                                                                    val = Math.Pow(random.NextDouble(), b) * (perf.maxval - perf.minval) + perf.minval;
                                                                    // Values below 0.001 are written as exactly 0.
                                                                    if (val < 0.001) { val = 0; }
                                                                }
                                                            }
                                                        }

                                                        // Each counter carries a single data point, stamped
                                                        // with the step's UTC time.
                                                        oneperf.data.Add(new OnePerfDataPointWO
                                                        {
                                                            metric = val,
                                                            snaptime_utc = utcNow
                                                        });

                                                        WOmachine.counters.Add(oneperf);

                                                        // For NDE rules on an IP entity with a port list,
                                                        // each port gets its own counter with the same
                                                        // value. Its instance is the device name followed by
                                                        // SNMP(Port#n).
                                                        if (bNDE)
                                                        {
                                                            if (cmdb.ip != null && cmdb.ip.ports != null)
                                                            {
                                                                foreach (OmegaCMDBXEntityPropIpDevicePort port in cmdb.ip.ports)
                                                                {
                                                                    oneperf = new OnePerfCounterWO
                                                                    {
                                                                        perf_object = perf.perf_object,
                                                                        perf_counter = perf.perf_counter,
                                                                        perf_instance = cmdb.name + @"SNMP(Port#" + port.port + @")",
                                                                        vendor = vendor
                                                                    };

                                                                    oneperf.data.Add(new OnePerfDataPointWO
                                                                    {
                                                                        metric = val,
                                                                        snaptime_utc = utcNow
                                                                    });

                                                                    WOmachine.counters.Add(oneperf);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (MyUserException)
                                            {
                                                // MyUserException, raised for work-order write
                                                // failures, is passed up to end the run. Any other
                                                // exception only skips this machine for the current
                                                // rule.
                                                throw;
                                            }
                                            catch
                                            {
                                                // Warnings are limited to the first step and to one
                                                // per rule name, across all vendors and machines.
                                                if (!printed)
                                                {
                                                    if (rulesNotFound.IndexOf(rule.rule) < 0)
                                                    {
                                                        rulesNotFound.Add(rule.rule);

                                                        log.WarnFormat(@"*** No data generator defined for Rule '{0}'", rule.rule);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // From here on, missing-logic failures in later steps are skipped
                                // silently.
                                printed = true;

                                // A step that produced no counters writes no performance work
                                // order.
                                if (STMWO0.counters.Count > 0)
                                {
                                    string woFilename = null;
                                    string message = null;
                                    // The writer chooses the file name inside the folder and
                                    // returns it through woFilename. A false return aborts the run
                                    // through MyUserException.
                                    bool bWORet = STMWO0.WriteXmlToFolder(aof_folder, ref woFilename, ref message);
                                    if (bWORet)
                                    {
                                        log.InfoFormat(@"Successfully saved Work Order file: {0}", woFilename);
                                    }
                                    else
                                    {
                                        throw new MyUserException(@"Failed to save Work Order file to folder: {0} ({1})", aof_folder, message);
                                    }
                                }
                            }
                        }
                    }
                }


                //Restartup service
                foreach (MotorInfo motor in GlobalVariables.g_motors)
                {
                    // Same machine and prefix choice as in the stop loop, so each service is
                    // started where it was stopped.
                    string machine, site_prefix;

                    if (!motor.UseEngineAlias)
                    {
                        machine = motor.name;
                        site_prefix = String.Empty;
                    }
                    else
                    {
                        machine = motor.netbios;
                        site_prefix = motor.name;
                    }
                    string internalName = Utilities.GetServiceInternalString(motor.bDaughter ? @"PelvatraSecondaryGeneratorService" : @"PelvatraOmegaService", site_prefix);
                    string displayName = Utilities.GetServiceDisplayString(motor.bDaughter ? @"Pelvatra Omega Secondary Generator" : @"Pelvatra Omega", site_prefix);

                    try
                    {
                        // Services start in list order. The first failure ends the run and leaves
                        // the remaining services stopped. This loop is reached only when nothing
                        // above threw or returned early.
                        ServiceInstaller.StartService(machine, internalName, true, 30);
                        log.InfoFormat(@"Started service {0} at machine '{1}'", displayName, machine);
                    }
                    catch (Exception exc)
                    {
                        log.ErrorFormat(@"Could not started service {0} at machine '{1}' ({2})", displayName, machine, exc.ExceptionToString());
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                // Every failure not handled above ends up here and is logged as fatal. The program
                // then exits normally, with any stopped services still stopped.
                log.FatalFormat(@"Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, exc.ExceptionToString());
                log.FatalFormat(@"Exception Trace: {0}", exc.StackTrace);
            }
        }
    }
}
