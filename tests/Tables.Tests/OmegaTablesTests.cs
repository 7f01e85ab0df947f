/*
 * Runs the Omega store's SQLite initialisation twice on one file and checks that it yields 42
 * tables with every parent created before its children. Between the two runs, a relator with child
 * rows and a daughter are saved through a context. The second run must keep those rows, and the
 * relator's children must come back with it. The calls must run in that order, since the context
 * only works once Initialize has set up the file. A second test points the report table's check at
 * a port where no server answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvatraDataCommon;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA.Models;
using TelroVel.ADO;
using Xunit;

namespace Tables.Tests
{
    public class OmegaTablesTests
    {
        [Fact]
        public void SqliteInitialisationCreatesParentsFirstAndKeepsRowsOnRerun()
        {
            using (var db = new SqliteFile())
            {
                Assert.True(PelvatraOmega_COPIA.Initialize(CopiaDbType.SQLite, PelvatraOmega_COPIA.GetSqliteJson(db.Path)));
                Assert.Equal(42L, db.TableCount());
                // Every mother table that the file holds was created before its children.
                Assert.Equal(0L, db.Scalar(@"SELECT COUNT(*) FROM sqlite_master c, pragma_foreign_key_list(c.name) f
                    JOIN sqlite_master p ON p.name = f.""table"" WHERE c.type = 'table' AND p.rowid > c.rowid"));

                var relator = new OmegaRelatorTable { uuid = Guid.NewGuid(), name = "R1", testmode = false };
                relator.omegarelatorrules = new List<OmegaRelatorRuleTable> { new OmegaRelatorRuleTable { uuid = Guid.NewGuid(), mother_uuid = relator.uuid, rule = "DISK", assembly_prefix = "P" } };
                relator.omegarelatormgroups = new List<OmegaRelatorMGroupTable> { new OmegaRelatorMGroupTable { uuid = Guid.NewGuid(), mother_uuid = relator.uuid, mgroup = "G", engine = "E" } };
                relator.record_header.Initialize(true);
                // The checksum is taken after both child lists are attached, and the relator read
                // back later must reproduce the same value from what it loads.
                relator.record_header.md5_checksum = relator.calculateCheckSum();
                // The daughter gets its header initialised but no checksum, and is read back below
                // by name alone.
                var daughter = new OmegaDaughterTable { uuid = Guid.NewGuid(), name = "D1", NETBIOS = "HOST1", home_path = @"C:\Omega" };
                daughter.record_header.Initialize(true);
                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    context.omegarelators.Add(relator);
                    context.omegadaughters.Add(daughter);
                    context.SaveChanges();
                }

                // Same file and settings again: the count must stay 42 and the daughter must still
                // be found, so a rerun neither drops nor recreates tables.
                Assert.True(PelvatraOmega_COPIA.Initialize(CopiaDbType.SQLite, PelvatraOmega_COPIA.GetSqliteJson(db.Path)));
                Assert.Equal(42L, db.TableCount());
                Assert.Equal("HOST1", PelvatraOmega_COPIA.Query<OmegaDaughterTable>(d => d.name == "D1").Single().NETBIOS);
                using (var context = PelvatraOmega_COPIA.GetDbContext())
                {
                    // The child rows come with their relator on first use, as the programs read them.
                    OmegaRelatorTable read = context.omegarelators.Where(m => m.testmode == false).ToList().Single();
                    Assert.Equal("DISK", read.omegarelatorrules.Single().rule);
                    Assert.Equal("G", read.omegarelatormgroups.Single().mgroup);
                    Assert.Equal(relator.record_header.md5_checksum, read.calculateCheckSum());

                    context.omegarelators.Remove(read);
                    context.SaveChanges();
                }
                // Once the relator is removed its rule table is empty, so its single rule row went
                // with it.
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM VALNEVO_OMEGA_RELATOR_RULE"));
            }
        }

        [Fact]
        public void SqlServerTableReportsFalseWhenTheServerCannotBeReached()
        {
            var messages = new List<string>();
            // Port 1 on the loopback address with a two second connect timeout makes the
            // connection attempt fail quickly.
            var table = new PrepareOmegaReportTable("Data Source=tcp:127.0.0.1,1;Initial Catalog=Omega;Integrated Security=false;User ID=u;Password=p;Connect Timeout=2");
            Assert.False(table.TestSqlTable(messages.Add));
            // Even when the check fails, the callback it was given receives exactly one message,
            // naming the table it prepared.
            Assert.Equal("Prepared SQL table: dbo.VALNEVO_OMEGA_REPORT", messages.Single());
        }
    }
}
