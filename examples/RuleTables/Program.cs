/*
 * Takes a database kind and a target from the command line, turns the target into one connection
 * string, picks an ordered list of table-preparation calls for that kind, and runs them in turn.
 * Every part gets the same connection string and the same console print delegate. Each list entry
 * is a lambda, so a part is only constructed when its turn comes. The exit code is 0 when every
 * part reports true, and 1 on a wrong argument count, an unknown kind or the first part that
 * reports false.
 */
using System;
using System.Data.SQLite;
using System.IO;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using PelvatraDataCommon;
using TelroVel.ADO;

namespace RuleTables
{
    /// <summary>
    /// Creates the tables of one rule database through its table parts, parents first, as a caller
    /// of those libraries does, and prints each table prepared or the part's own failure:
    ///   RuleTables.exe sqlserver|oracle|m365|ad FILE.db          (the rule database on a SQLite file)
    ///   RuleTables.exe omega-sqlserver "CONNECTION STRING"      (005's Omega tables on a SQL Server)
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly two arguments are needed. One argument, or three, prints the usage line.
            if (args.Length != 2)
            {
                Console.WriteLine("RuleTables.exe sqlserver|oracle|m365|ad FILE.db | omega-sqlserver \"CONNECTION STRING\"");
                // This is the same exit code as an unknown kind or a failed table, so a caller
                // cannot tell a usage error from a table failure by the code alone.
                return 1;
            }

            // The parts log the tables they create and their failures through log4net.
            BasicConfigurator.Configure(new ConsoleAppender { Layout = new PatternLayout("%level %message%newline") });
            // The omega-sqlserver target is passed on as is. Any other target is a SQLite file
            // path made absolute against the current directory, so "rules.db" run from C:\work
            // becomes C:\work\rules.db. ForeignKeys turns on SQLite's foreign key checks, which is
            // why the parts must run parents first. BinaryGUID false stores GUIDs as text. An
            // unknown kind also gets a SQLite string here before the switch rejects it.
            string cs = args[0] == "omega-sqlserver"
                ? args[1]
                : new SQLiteConnectionStringBuilder { DataSource = Path.GetFullPath(args[1]), ForeignKeys = true, BinaryGUID = false }.ConnectionString;
            // The method group converts to the parts' progress delegate, so their progress lines
            // go straight to the console.
            UpdateProgressMessage print = Console.WriteLine;

            Func<bool>[] tables;
            // The kind is matched case-sensitively, so "Oracle" falls to the default branch.
            switch (args[0])
            {
                case "sqlserver":
                    tables = new Func<bool>[]
                    {
                        () => new SolroZa.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(print),
                        () => new SolroZa.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(print),
                    };
                    break;
                case "oracle":
                    // The rule table comes from a different part library than the four tables
                    // after it, and it is listed first so it exists before them.
                    tables = new Func<bool>[]
                    {
                        () => new DraraNor.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(print),
                        () => new DraleBex.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(print),
                        () => new DraleBex.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(print),
                        () => new DraleBex.ADO.PrepareOmegaSDKRuleOneServiceTable(cs).TestSqlTable(print),
                        () => new DraleBex.ADO.PrepareOmegaSDKRuleQueryParamTable(cs).TestSqlTable(print),
                    };
                    break;
                case "m365":
                    tables = new Func<bool>[]
                    {
                        () => new SyviZa.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(print),
                        () => new SyviZa.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(print),
                    };
                    break;
                case "ad":
                    tables = new Func<bool>[]
                    {
                        () => new SelsaTec.ADO.PrepareOmegaSDKRuleTable(cs).TestSqlTable(print),
                        () => new SelsaTec.ADO.PrepareOmegaSDKRuleOneCounterTable(cs).TestSqlTable(print),
                        () => new SelsaTec.ADO.PrepareOmegaSDKRuleOneServiceTable(cs).TestSqlTable(print),
                        () => new SelsaTec.ADO.PrepareOmegaSDKRulePSParamTable(cs).TestSqlTable(print),
                    };
                    break;
                // If a relator table fails, the report and workflow tables listed before it have
                // already been created and stay on the server.
                case "omega-sqlserver":
                    // The relator tables refer to VALNEVO_OMEGA_RELATOR, which 005 does not create.
                    tables = new Func<bool>[]
                    {
                        () => new PrepareOmegaRDLTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaDaughterEventTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaEasyAutomatorTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportColumnTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportNodeTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportParamTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportPerfTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportGroupTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaReportGroupItemTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaWorkflowTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaWorkflowStepTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaWorkflowAlertTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaWorkflowEscalationTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaWorkflowNotificationTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorRuleTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorMGroupTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorAlertTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorEscalationTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorNotificationTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorScheduleTable(cs).TestSqlTable(print),
                        () => new PrepareOmegaRelatorScheduleExcludeTable(cs).TestSqlTable(print),
                    };
                    break;
                // This branch also catches the known kinds when they are written in another case.
                default:
                    Console.WriteLine("Unknown rule database '{0}'", args[0]);
                    return 1;
            }

            // A child table needs its parent: the first failure ends the run.
            foreach (Func<bool> table in tables)
            {
                // Each call builds its part and runs it only now. Once a part returns false, the
                // later parts are never constructed.
                if (!table())
                {
                    // The part reports its own failure through print and log4net. Tables created
                    // before it are not removed.
                    return 1;
                }
            }
            // This is reached only when every part in the chosen list returned true.
            return 0;
        }
    }
}
