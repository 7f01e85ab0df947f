using System;
using System.IO;
using System.Reflection;

namespace PelvatraRTCore
{
    /// <summary>
    /// Finds the product's assemblies that a program loads from beside another assembly: an
    /// assembly that the runtime cannot find is looked for, by its simple name, in the folder of
    /// the assembly that asks for it and then in the program's folder.
    /// </summary>
    public static class MyResolveAssembly
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MyResolveAssembly));

        public static void HookAssemblyResolveEvent(AppDomain domain)
        {
            domain.AssemblyResolve -= ResolveAssembly;
            domain.AssemblyResolve += ResolveAssembly;
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            string fileName = new AssemblyName(args.Name).Name + ".dll";
            string[] folders =
            {
                args.RequestingAssembly != null && !args.RequestingAssembly.IsDynamic ? Path.GetDirectoryName(args.RequestingAssembly.Location) : null,
                AppDomain.CurrentDomain.BaseDirectory,
            };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder))
                    continue;
                string path = Path.Combine(folder, fileName);
                if (File.Exists(path))
                {
                    log.DebugFormat("Resolved {0} from {1}", args.Name, path);
                    return Assembly.LoadFrom(path);
                }
            }
            return null;
        }
    }
}
