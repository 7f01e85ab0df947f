/*
 * Builds the AAM schema twice in one temporary SQLite file through AAM_COPIA. The first run checks
 * the table count and that no table was created before its parents. Rows of a derived alert kind
 * and of a macro with items are saved between the two runs. The second run must keep them,
 * together with the kind each row was saved as. ChildrenBeforeParents is also used by the other
 * table tests.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AAM_DAL;
using AAM_DATA.Models;
using PelvatraDataCommon;
using Xunit;

namespace Tables.Tests
{
    public class AamTablesTests
    {
        /// <summary>
        /// Counts the foreign keys whose parent table is missing or was created after the child.
        /// </summary>
        public const string ChildrenBeforeParents =
            "SELECT COUNT(*) FROM sqlite_master c JOIN pragma_foreign_key_list(c.name) f " +
            "LEFT JOIN sqlite_master p ON p.type = 'table' AND p.name = f.\"table\" COLLATE NOCASE " +
            "WHERE c.type = 'table' AND (p.rowid IS NULL OR p.rowid > c.rowid)";

        [Fact]
        public void TablesAreCreatedParentsFirstAndKeptWithTheirKindsOnSecondRun()
        {
            using (var db = new SqliteFile())
            {
                string json = AAM_COPIA.GetSqliteJson(db.Path);
                Assert.True(AAM_COPIA.Initialize(CopiaDbType.SQLite, json));
                Assert.Equal(36L, db.TableCount());
                Assert.Equal(0L, db.Scalar(ChildrenBeforeParents));

                using (var context = AAM_COPIA.GetDbContext())
                {
                    var alert = new AlertEmailTable { uuid = Guid.NewGuid(), name = "Mail ops", alert_type = "EMAIL", To = "ops@example.com", EmailType = EmailTypeEnum.Queued, Importance = MailPriorityEnum.High };
                    alert.record_header.Initialize(true);
                    context.alerts.Add(alert);
                    var macro = new MacroEmailTable { uuid = Guid.NewGuid(), name = "Ops" };
                    // The item's mother_uuid is the macro's uuid, which links the child row to its
                    // parent.
                    macro.macroemailitems = new List<MacroEmailItemTable> { new MacroEmailItemTable { uuid = Guid.NewGuid(), mother_uuid = macro.uuid, EmailAddress = "a@example.com", Rank = 1 } };
                    macro.record_header.Initialize(true);
                    context.macroemails.Add(macro);
                    context.SaveChanges();
                }

                // A second run on a file that already holds tables and rows must still succeed.
                Assert.True(AAM_COPIA.Initialize(CopiaDbType.SQLite, json));
                // DISCRIMINATOR holds the name of the row's type, so the one alert row is stored
                // as AlertEmailTable.
                Assert.Equal("AlertEmailTable", db.Scalar("SELECT DISCRIMINATOR FROM VALNEVO_AAM_ALERT"));
                using (var context = AAM_COPIA.GetDbContext())
                {
                    AlertEmailTable alert = context.alerts.OfType<AlertEmailTable>().Single(a => a.name == "Mail ops");
                    // The nullable enum columns read back as the values saved.
                    Assert.Equal(("ops@example.com", EmailTypeEnum.Queued, MailPriorityEnum.High), (alert.To, alert.EmailType.Value, alert.Importance.Value));
                    // OfType filters on the discriminator. No row is of the SMS kind.
                    Assert.Empty(context.alerts.OfType<AlertSMSTable>());
                    // The item is only loaded because of the Include.
                    Assert.Equal("a@example.com", context.macroemails.Include(m => m.macroemailitems).Single().macroemailitems.Single().EmailAddress);
                }
            }
        }
    }
}
