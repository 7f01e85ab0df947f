/*
 * Runs the CMDBX export program against a SQLite database and checks the JSON array it writes.
 * Each test gets an ExportSite, which provides the database path, the export path and the Run
 * method, and is disposed afterwards. The main test seeds one entity of each kind, with child
 * rows, through the Atlas DbContext and runs the export. It then checks that each entity appears
 * once by name, with its kind, its kind-specific section, its children flattened into arrays, and
 * no JSON nulls. The remaining tests pin command-line behavior: an engine alias, /?, an unknown
 * switch, and a missing home directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA.Models;
using PelvatraDataCommon;
using Xunit;

namespace CmdbxExport.Tests
{
    public class CmdbxExportTests
    {
        /// <summary>
        /// Initializes the record header and then stores the checksum of the row's current
        /// contents. Call it only on a finished object: changing a field afterwards would leave the
        /// stored checksum stale.
        /// </summary>
        private static T Stamp<T>(T entity) where T : EntityTable
        {
            entity.record_header.Initialize(true);
            entity.record_header.md5_checksum = entity.calculateCheckSum();
            return entity;
        }

        [Fact]
        public void ExportsEveryEntityWithItsKindAndChildRows()
        {
            using (var site = new ExportSite())
            {
                // The Atlas layer must point at the site's SQLite file before any context is
                // opened, since GetDbContext relies on this setup.
                Assert.True(PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.SQLITE, PelvatraAtlas_COPIA.GetSqliteJson(site.Database), null));
                // These ids are kept so child rows can set mother_uuid and the export can be
                // checked against the same uuid.
                Guid server = Guid.NewGuid(), device = Guid.NewGuid(), web = Guid.NewGuid();
                using (var context = PelvatraAtlas_COPIA.GetDbContext())
                {
                    context.entitys.Add(Stamp(new WindowServerTable
                    {
                        uuid = server, name = "SRV01", NETBIOS = "SRV01", bDomainController = true, OS = "Windows Server 2016", tag_2 = "IT",
                        office365_organization = "contoso.onmicrosoft.com", office365_sp_url = "contoso.sharepoint.com",
                        entitylicensedproducts = new List<EntityLicensedProductTable>
                        {
                            new EntityLicensedProductTable { uuid = Guid.NewGuid(), mother_uuid = server, Vendor = "Pelvatra Omega Baseline" },
                            new EntityLicensedProductTable { uuid = Guid.NewGuid(), mother_uuid = server, Vendor = "Pelvatra Omega Web Defender" },
                        },
                        entityroles = new List<EntityRoleTable>
                        {
                            new EntityRoleTable { uuid = Guid.NewGuid(), mother_uuid = server, name = "Web" },
                            new EntityRoleTable { uuid = Guid.NewGuid(), mother_uuid = server, name = "File" },
                        },
                        entityextendedpropertys = new List<EntityExtendedPropertyTable>
                        {
                            new EntityExtendedPropertyTable { uuid = Guid.NewGuid(), mother_uuid = server, vendor = "Pelvatra Omega Baseline", key = "owner", value = "IT" },
                        },
                    }));
                    context.entitys.Add(Stamp(new UnixServerTable { uuid = Guid.NewGuid(), name = "LNX01", Port = 22, OS = "LINUX" }));
                    context.entitys.Add(Stamp(new IpDeviceTable
                    {
                        uuid = device, name = "10.0.0.1", vendor = "Acme", AP = true,
                        entitysnmp = new EntitySnmpTable { uuid = device, SysObjectId = "1.3.6.1.4.1.9", Hosting = "&CRED_SNMP_V1_PUBLIC" },
                        ipdeviceports = new List<IpDevicePortTable>
                        {
                            new IpDevicePortTable { uuid = Guid.NewGuid(), mother_uuid = device, ifindex = "1", port = "1", line_speed = 1000000000 },
                            new IpDevicePortTable { uuid = Guid.NewGuid(), mother_uuid = device, ifindex = "2", port = "2", is_wan_port = true },
                        },
                        ipdeviceneighbors = new List<IpDeviceNeighborTable>
                        {
                            new IpDeviceNeighborTable { uuid = Guid.NewGuid(), mother_uuid = device, neighbor_ip_address = "10.0.0.2", neighbor_port_name = "PORT#1" },
                        },
                    }));
                    context.entitys.Add(Stamp(new InternetObjectTable
                    {
                        uuid = web, name = "WEB01", type = 0,
                        internetobjecturlss = new List<InternetObjectUrlsTable>
                        {
                            new InternetObjectUrlsTable { uuid = Guid.NewGuid(), mother_uuid = web, url = "https://b.example", rank = 2 },
                            new InternetObjectUrlsTable { uuid = Guid.NewGuid(), mother_uuid = web, url = "https://a.example", rank = 1 },
                        },
                    }));
                    // An entity with no kind-specific data, used to check that the export still
                    // emits its kind.
                    context.entitys.Add(Stamp(new GenericObjectTable { uuid = Guid.NewGuid(), name = "GEN01" }));
                    context.SaveChanges();
                }

                Assert.Equal(0, site.Run(out _, out string error, "/path=" + site.ExportFile));
                JArray export = JArray.Parse(File.ReadAllText(site.ExportFile));
                // No token anywhere is a JSON null, so empty fields must be left out rather than
                // written as null.
                Assert.DoesNotContain(export.Descendants(), token => token.Type == JTokenType.Null);
                Dictionary<string, JToken> byName = export.ToDictionary(e => (string)e["name"]);
                Assert.Equal(new[] { "10.0.0.1", "GEN01", "LNX01", "SRV01", "WEB01" }, byName.Keys.OrderBy(n => n, StringComparer.Ordinal));

                JToken srv = byName["SRV01"];
                Assert.Equal(server, (Guid)srv["uuid"]);
                Assert.Equal("WindowServerTable", (string)srv["kind"]);
                Assert.True((bool)srv["windows"]["is_domain_controller"]);
                // The tag_2 column is exported as the only element of the tags array.
                Assert.Equal(new[] { "IT" }, srv["tags"].Values<string>());
                // Child rows have no guaranteed order, so they are sorted before comparing. The
                // URLs are the exception, checked in rank order.
                Assert.Equal(new[] { "Pelvatra Omega Baseline", "Pelvatra Omega Web Defender" }, srv["licensed_products"].Values<string>().OrderBy(v => v));
                Assert.Equal(new[] { "File", "Web" }, srv["roles"].Values<string>().OrderBy(v => v));
                Assert.Equal("IT", (string)srv["extended_properties"].Single()["value"]);
                Assert.Equal("contoso.onmicrosoft.com", (string)srv["office365"]["Organization"]);
                Assert.Equal("contoso.sharepoint.com", (string)srv["office365"]["SPUrl"]);

                Assert.Equal(22, (int)byName["LNX01"]["unix"]["port"]);
                JToken ip = byName["10.0.0.1"];
                Assert.Equal(new[] { "1", "2" }, ip["ip"]["ports"].Select(p => (string)p["port"]).OrderBy(p => p));
                Assert.Equal("10.0.0.2", (string)ip["ip"]["neighbors"].Single()["ip_address"]);
                Assert.Equal("1.3.6.1.4.1.9", (string)ip["snmp"]["sysobjectid"]);
                // The JToken indexer returns null for an absent property, so these asserts mean
                // the windows and office365 sections are omitted for a device.
                Assert.Null(ip["windows"]);
                Assert.Null(ip["office365"]);
                Assert.Equal(new[] { "https://a.example", "https://b.example" }, byName["WEB01"]["internet_object"]["urls"].Values<string>());
                Assert.Equal("GenericObjectTable", (string)byName["GEN01"]["kind"]);
            }
        }

        [Fact]
        public void NewDatabaseOfAnEngineAliasGetsItsTablesAndAnEmptyExport()
        {
            using (var site = new ExportSite("ENGINE2"))
            {
                // The engine alias makes the program create its own database file with the tables
                // in place. An empty database exports exactly as "[]".
                Assert.Equal(0, site.Run(out _, out _, "/engine_alias=ENGINE2", "/path=" + site.ExportFile));
                Assert.Equal("[]", File.ReadAllText(site.ExportFile));
                Assert.True(File.Exists(site.Database));
            }
        }

        [Fact]
        public void HelpPrintsUsageAndWritesNothing()
        {
            using (var site = new ExportSite())
            {
                // /? takes effect even after /path: the run prints usage and exits 0 without
                // creating the database or the export.
                Assert.Equal(0, site.Run(out string output, out _, "/path=" + site.ExportFile, "/?"));
                Assert.Contains("Usage: ARGENT_OMEGA_CMDBX_EXPORT.exe [/path=xxxx] [/engine_alias=xxxx]", output);
                Assert.False(File.Exists(site.ExportFile));
                Assert.False(File.Exists(site.Database));
            }
        }

        [Fact]
        public void UnknownSwitchEndsTheRunWithoutWriting()
        {
            using (var site = new ExportSite())
            {
                // An unknown switch also exits with 0, so only the absence of the files shows that
                // the run stopped.
                Assert.Equal(0, site.Run(out _, out _, "/path=" + site.ExportFile, "/all"));
                Assert.False(File.Exists(site.ExportFile));
                Assert.False(File.Exists(site.Database));
            }
        }

        [Fact]
        public void MissingHomeDirectoryIsReported()
        {
            using (var site = new ExportSite(withHome: false))
            {
                // Without a home directory the exit code is nonzero and the error output names the
                // cause.
                Assert.NotEqual(0, site.Run(out _, out string error, "/path=" + site.ExportFile));
                Assert.Contains("Could not find Argent Omega Alert Mechanism home directory", error);
                Assert.False(File.Exists(site.ExportFile));
            }
        }
    }
}
