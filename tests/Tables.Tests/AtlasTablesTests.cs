/*
 * Builds the Atlas schema twice in one temporary SQLite file through PelvatraAtlas_COPIA. Between
 * the two runs, rows are saved through a PelvatraAtlas_DataContext opened on the file's connection
 * string. These are a device of a derived kind with an SNMP part and a port, and an SNMP
 * credential. After the second run all of them are read back with their kinds.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlas_DATA.Models;
using Xunit;

namespace Tables.Tests
{
    public class AtlasTablesTests
    {
        [Fact]
        public void AllTablesAreCreatedParentsFirstCheckedAndKeptOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                string json = PelvatraAtlas_COPIA.GetSqliteJson(db.Path);
                Assert.True(PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.SQLITE, json, null));
                Assert.Equal(28L, db.TableCount());

                Guid uuid = Guid.NewGuid();
                // The context is opened directly on the file's connection string rather than
                // through PelvatraAtlas_COPIA.
                using (var context = new PelvatraAtlas_DataContext(db.ConnectionString, false))
                {
                    var device = new IpDeviceTable { uuid = uuid, name = "10.0.0.1", AP = true };
                    // The SNMP part is given the device's own uuid.
                    device.entitysnmp = new EntitySnmpTable { uuid = uuid, SysObjectId = "1.3.6.1" };
                    device.ipdeviceports = new List<IpDevicePortTable> { new IpDevicePortTable { uuid = Guid.NewGuid(), mother_uuid = uuid, port = "1" } };
                    device.record_header.Initialize(true);
                    // The checksum is computed after the header is initialized, so the stored
                    // value covers the initialized header.
                    device.record_header.md5_checksum = device.calculateCheckSum();
                    context.entitys.Add(device);
                    context.omegacredentials.Add(new OmegaCredentialSnmpTable { uuid = Guid.NewGuid(), name = "&CRED_SNMP_V1_PUBLIC", version = 1, Community = "public" });
                    context.SaveChanges();
                }

                Assert.True(PelvatraAtlas_COPIA.Initialize(PelvatraAtlas_DBType.SQLITE, json, null));
                // The single entity row keeps the discriminator of its derived type across the
                // second run.
                Assert.Equal("IpDeviceTable", db.Scalar("SELECT DISCRIMINATOR FROM VALNEVO_CMDBX_ENTITY"));
                using (var context = new PelvatraAtlas_DataContext(db.ConnectionString, false))
                {
                    // The ports and the SNMP part are loaded only because of the two Includes.
                    IpDeviceTable device = context.entitys.OfType<IpDeviceTable>().Include(d => d.ipdeviceports).Include(d => d.entitysnmp).Single();
                    Assert.Equal("1", device.ipdeviceports.Single().port);
                    Assert.Equal("1.3.6.1", device.entitysnmp.SysObjectId);
                    Assert.Equal("public", context.omegacredentials.OfType<OmegaCredentialSnmpTable>().Single().Community);
                }
            }
        }
    }
}
