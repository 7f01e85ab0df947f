/*
 * Builds the AOF schema twice in one temporary SQLite file through AOF_COPIA. The first run checks
 * the table count, the parent-first order through AamTablesTests.ChildrenBeforeParents, and the
 * database type reported. A dashboard with a widget and a performance mother with a raw reading
 * are saved between the two runs. The second run must keep them.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AOF_DAL;
using AOF_DATA.Models;
using PelvatraDataCommon;
using Xunit;

namespace Tables.Tests
{
    public class AofTablesTests
    {
        [Fact]
        public void TablesAreCreatedParentsFirstAndKeptWithTheirKindsOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                string json = AOF_COPIA.GetSqliteJson(db.Path);
                Assert.True(AOF_COPIA.Initialize(CopiaDbType.SQLite, json));
                Assert.Equal(13L, db.TableCount());
                Assert.Equal(0L, db.Scalar(AamTablesTests.ChildrenBeforeParents));
                // GetDBType returns the type as an int, so it is compared with the SQLite enum
                // value cast to int.
                Assert.Equal((int)PelvatraAOFEnum.SQLite, AOF_COPIA.GetDBType());

                using (var context = AOF_COPIA.GetDbContext())
                {
                    var dashboard = new BookmarkDashboardTable { uuid = Guid.NewGuid(), name = "Servers", fullscreen = true };
                    dashboard.bookmarkwidgets = new List<BookmarkWidgetTable> { new BookmarkWidgetTable { uuid = Guid.NewGuid(), mother_uuid = dashboard.uuid, width = 2, height = 1 } };
                    dashboard.record_header.Initialize(true);
                    context.bookmarks.Add(dashboard);
                    var mother = new PerfDataMotherTable { uuid = Guid.NewGuid(), machine = "SRV1", @object = "CPU", counter = "% Busy" };
                    // The raw reading has no uuid. Its key, id, is left for the database to
                    // assign.
                    mother.perfdatadaughterraws = new List<PerfDataDaughterRawTable> { new PerfDataDaughterRawTable { mother_uuid = mother.uuid, metric = 42.5, snap_time_utc = DateTime.UtcNow } };
                    context.perfdatamothers.Add(mother);
                    context.SaveChanges();
                }

                Assert.True(AOF_COPIA.Initialize(CopiaDbType.SQLite, json));
                // The bookmark row is stored with the discriminator of its derived type.
                Assert.Equal("BookmarkDashboardTable", db.Scalar("SELECT DISCRIMINATOR FROM PELVATRA_FORECASTER_CONSOLE_BOOKMARK"));
                using (var context = AOF_COPIA.GetDbContext())
                {
                    BookmarkDashboardTable dashboard = context.bookmarks.OfType<BookmarkDashboardTable>().Include(b => b.bookmarkwidgets).Single();
                    Assert.Equal((true, 2), (dashboard.fullscreen.Value, dashboard.bookmarkwidgets.Single().width));
                    // A positive id shows the database assigned one when the raw reading was
                    // inserted.
                    Assert.Equal(42.5, context.perfdatadaughterraws.Single(d => d.id > 0).metric);
                }
            }
        }
    }
}
