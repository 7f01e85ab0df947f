using System;

namespace NORLATOR
{
    static class Program
    {
        /// <summary>
        /// "/ACL" (or "-ACL") runs the generator as a console or child process that ends with its
        /// parent; anything else goes to the service host (run, install, uninstall, start, stop, help).
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length > 0 && (string.Compare(args[0], "/ACL", true) == 0 || string.Compare(args[0], "-ACL", true) == 0))
            {
                GlobalVariables.g_bRunACL = true;
                MyService.RunACL();
            }
            else
            {
                MyService.Configure();
            }
        }
    }
}
