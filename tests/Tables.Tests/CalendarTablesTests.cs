/*
 * Tests PrepareCalendarTable and PrepareHolidayTable. Each one checks or creates one table on a
 * SQLite connection string through TestSqlTable, which returns true or false and reports progress
 * through an optional callback. The tests cover a fresh file, a rerun with rows in place, a table
 * whose columns differ from its model, and a creation script that fails.
 */
using System;
using System.Linq;
using CAL_DATA;
using CAL_DATA.Models;
using CAL_DB_SQLITE.ADO;
using Xunit;

namespace Tables.Tests
{
    public class CalendarTablesTests
    {
        [Fact]
        public void TablesAreCreatedCheckedAndKeptOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                var messages = new System.Collections.Generic.List<string>();
                // messages.Add receives each report. The holiday call passes null, so no callback
                // is also accepted.
                Assert.True(new PrepareCalendarTable(db.ConnectionString).TestSqlTable(messages.Add));
                Assert.True(new PrepareHolidayTable(db.ConnectionString).TestSqlTable(null));
                // Creating the calendar table reports a single message naming it.
                Assert.Equal("Prepared SQL table: VALNEVO_CALENDAR", messages.Single());

                using (var context = new CAL_DataContext(db.ConnectionString, false))
                {
                    var holiday = new HolidayTable { uuid = Guid.NewGuid(), name = "New Year", Option = 1, Month = 1, Day = 1 };
                    holiday.record_header.Initialize(true);
                    holiday.record_header.md5_checksum = holiday.calculateCheckSum();
                    context.holidays.Add(holiday);
                    context.SaveChanges();
                }

                // The rerun finds both tables already there and still returns true. It creates
                // nothing more, and the holiday row is kept.
                Assert.True(new PrepareCalendarTable(db.ConnectionString).TestSqlTable(null));
                Assert.True(new PrepareHolidayTable(db.ConnectionString).TestSqlTable(null));
                Assert.Equal(2L, db.TableCount());
                using (var context = new CAL_DataContext(db.ConnectionString, false))
                    Assert.Equal("New Year", context.holidays.Single(h => h.Month == 1).name);
            }
        }

        [Fact]
        public void TableWhoseColumnsDifferFromItsModelIsReportedFalse()
        {
            using (var db = new SqliteFile())
            {
                // A table of this name with only two of the model's columns already exists.
                db.Execute("CREATE TABLE [VALNEVO_HOLIDAY] ([UUID] [uniqueidentifier] PRIMARY KEY NOT NULL, [NAME] [nvarchar](256) NOT NULL)");
                // The table exists but does not match its model, so the result is false.
                Assert.False(new PrepareHolidayTable(db.ConnectionString).TestSqlTable(null));
            }
        }

        [Fact]
        public void FailingScriptReturnsFalseAndCreatesNothing()
        {
            using (var db = new SqliteFile())
            {
                // An object of the name that the script's index takes makes the script fail.
                db.Execute("CREATE TABLE [OTHER] ([X] [int])");
                // This index has the name the holiday script uses for its own index.
                db.Execute("CREATE INDEX [IX_NAME_B7A856A6-3FAC-4743-BC01-332C461CDF54] ON [OTHER] ([X])");
                Assert.False(new PrepareHolidayTable(db.ConnectionString).TestSqlTable(null));
                // When the script fails, no holiday table is left behind.
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM sqlite_master WHERE name = 'VALNEVO_HOLIDAY'"));
            }
        }
    }
}
