/*
 * Runs the SIEM store's SQLite initialisation twice on one file, checking that it yields 27 tables
 * created parents first, using the query shared with AamTablesTests. An archive repository saved
 * between the two runs must still be read back afterwards with its table prefix.
 */
using System;
using System.Linq;
using PelvatraDataCommon;
using PelvatraSIEM_DAL;
using PelvatraSIEM_DATA.Models;
using Xunit;

namespace Tables.Tests
{
    public class SiemTablesTests
    {
        [Fact]
        public void TablesAreCreatedParentsFirstAndKeptOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                // The same settings JSON serves both runs, so the second initialisation targets
                // the file that already holds the row.
                string json = PelvatraSIEM_COPIA.GetSqliteJson(db.Path);
                Assert.True(PelvatraSIEM_COPIA.Initialize(CopiaDbType.SQLite, json));
                Assert.Equal(27L, db.TableCount());
                Assert.Equal(0L, db.Scalar(AamTablesTests.ChildrenBeforeParents));

                using (var context = PelvatraSIEM_COPIA.GetDbContext())
                {
                    var repository = new ArchiveRepositoryTable { uuid = Guid.NewGuid(), name = "Archive", sql_server = "{default}", sql_table_prefix = "ARC_" };
                    repository.record_header.Initialize(true);
                    context.archiverepositorys.Add(repository);
                    context.SaveChanges();
                }

                Assert.True(PelvatraSIEM_COPIA.Initialize(CopiaDbType.SQLite, json));
                using (var context = PelvatraSIEM_COPIA.GetDbContext())
                    Assert.Equal("ARC_", context.archiverepositorys.Single(r => r.name == "Archive").sql_table_prefix);
            }
        }
    }
}
