using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FenleRo.ADO;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using Xunit;

namespace Tables.Tests
{
    public class AtlasTablesTests
    {
        private static IEnumerable<Func<string, bool>> TablesParentsFirst()
        {
            yield return cs => new PrepareEntityTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityLicensedProductTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityExtendedPropertyTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityRoleTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityApplicationTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityDependencyTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityPreferredEngineTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityAzureTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntitySnmpTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntitySQLTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntitySQLOtherInstanceTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityExchangeTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityOracleTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEntityOracleOtherInstanceTable(cs).TestSqlTable(null);
            yield return cs => new PrepareIpDevicePortTable(cs).TestSqlTable(null);
            yield return cs => new PrepareIpDeviceNeighborTable(cs).TestSqlTable(null);
            yield return cs => new PrepareIpDeviceConsoleTable(cs).TestSqlTable(null);
            yield return cs => new PrepareIpDeviceBackupTable(cs).TestSqlTable(null);
            yield return cs => new PrepareInternetObjectUrlsTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEAPObjectTable(cs).TestSqlTable(null);
            yield return cs => new PrepareEAPObjectRuleTable(cs).TestSqlTable(null);
            yield return cs => new PrepareNetworkGroupTable(cs).TestSqlTable(null);
            yield return cs => new PrepareNetworkGroupPreferredEngineTable(cs).TestSqlTable(null);
            yield return cs => new PrepareNetworkGroupExtendedPropertyTable(cs).TestSqlTable(null);
            yield return cs => new PrepareMonitoringGroupTable(cs).TestSqlTable(null);
            yield return cs => new PrepareOmegaCredentialTable(cs).TestSqlTable(null);
            yield return cs => new PrepareOmegaKnownApplicationTable(cs).TestSqlTable(null);
            yield return cs => new PrepareDeviceConfigurationTable(cs).TestSqlTable(null);
        }

        [Fact]
        public void AllTablesAreCreatedParentsFirstCheckedAndKeptOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                Assert.All(TablesParentsFirst(), prepare => Assert.True(prepare(db.ConnectionString)));
                Assert.Equal(28L, db.TableCount());

                Guid uuid = Guid.NewGuid();
                using (var context = new PelvatraAtlas_DataContext(db.ConnectionString, false))
                {
                    var device = new IpDeviceTable { uuid = uuid, name = "10.0.0.1", AP = true };
                    device.entitysnmp = new EntitySnmpTable { uuid = uuid, SysObjectId = "1.3.6.1" };
                    device.ipdeviceports = new List<IpDevicePortTable> { new IpDevicePortTable { uuid = Guid.NewGuid(), mother_uuid = uuid, port = "1" } };
                    device.record_header.Initialize(true);
                    device.record_header.md5_checksum = device.calculateCheckSum();
                    context.entitys.Add(device);
                    context.omegacredentials.Add(new OmegaCredentialSnmpTable { uuid = Guid.NewGuid(), name = "&CRED_SNMP_V1_PUBLIC", version = 1, Community = "public" });
                    context.SaveChanges();
                }

                Assert.All(TablesParentsFirst(), prepare => Assert.True(prepare(db.ConnectionString)));
                Assert.Equal("IpDeviceTable", db.Scalar("SELECT DISCRIMINATOR FROM VALNEVO_CMDBX_ENTITY"));
                using (var context = new PelvatraAtlas_DataContext(db.ConnectionString, false))
                {
                    IpDeviceTable device = context.entitys.OfType<IpDeviceTable>().Include(d => d.ipdeviceports).Include(d => d.entitysnmp).Single();
                    Assert.Equal("1", device.ipdeviceports.Single().port);
                    Assert.Equal("1.3.6.1", device.entitysnmp.SysObjectId);
                    Assert.Equal("public", context.omegacredentials.OfType<OmegaCredentialSnmpTable>().Single().Community);
                }
            }
        }
    }
}
