/*
 * Takes a SQLite database path and a command from the arguments, loads the Compliance Automator
 * domain over that database with its logs in a LOGS folder beside the executable, and runs one
 * command through omega.api. A DomainHost is passed to Initialize before any command, and the
 * import counts are read back from its bku field afterwards. Rename and delete are recorded
 * against the current user name. Any exception, including the MyUserException for an unknown
 * command, is printed and gives exit code 1; success gives 0.
 */
using System;
using System.IO;
using System.Linq;
using PelvatraCommon;
using PelvatraOmegaCommon;
using PelvatraOmegaDataCommon;

namespace RuleStore
{
    /// <summary>
    /// Manages the rules of the Compliance Automator rule store in a SQLite database through its
    /// plug-in, loaded as the import program loads it:
    ///   RuleStore.exe DATABASE import ROW_FILE | list [KIND] | rename OLD NEW | delete NAME... | export FOLDER
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Every command needs at least the database path and the command name.
            if (args.Length < 2)
            {
                Console.WriteLine("RuleStore.exe DATABASE import ROW_FILE | list [KIND] | rename OLD NEW | delete NAME... | export FOLDER");
                return 1;
            }

            string dir = Utilities.GetCurrentAssemblyDirectory();
            // Path.GetFullPath resolves a relative database path against the current working
            // directory.
            var cfg = new SQLDbCfgInfo { SqlType = SQLType.SQLite, SqlDatabase = Path.GetFullPath(args[0]) };
            var user = new OmegaDbAuditUser { user = Environment.UserName };
            try
            {
                OmegaDomain omega = OmegaDomain.Get("PelvatraComplianceAutomator", cfg, Path.Combine(dir, "LOGS"), dir, Environment.MachineName);
                var host = new DomainHost();
                omega.api.Initialize(host);
                switch (args[1])
                {
                    case "import":
                        omega.api.ImportATRules(Path.GetFullPath(args[2]), false, false, null, null, null, null, null);
                        Console.WriteLine("{0} added, {1} skipped, {2} failed", host.bku.added, host.bku.skipped, host.bku.failed);
                        break;
                    case "list":
                        // Without a KIND argument the filter "*" is passed to GetList.
                        foreach (OmegaDbObject rule in omega.api.GetList(args.Length > 2 ? args[2] : "*"))
                            Console.WriteLine("{0}\t{1}\t{2}", rule.name, rule.type, rule.folderPath);
                        break;
                    case "rename":
                        Console.WriteLine(omega.api.Rename(args[2], args[3], user));
                        break;
                    case "delete":
                        // One name uses the single-name Delete overload; two or more go together
                        // as an array, so delete A B calls Delete with {A, B}.
                        if (args.Length == 3)
                            omega.api.Delete(args[2], user);
                        else
                            omega.api.Delete(args.Skip(2).ToArray(), user);
                        break;
                    case "export":
                        omega.api.ExportRules(Path.GetFullPath(args[2]));
                        break;
                    default:
                        throw new MyUserException("Unknown command '{0}'", args[1]);
                }
                omega.Dispose();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
