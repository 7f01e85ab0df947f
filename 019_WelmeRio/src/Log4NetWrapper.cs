using System;
using System.Reflection;
using System.Security.Principal;
using System.IO;
using log4net;
using log4net.Appender;
using PelvatraCommon;

namespace WelmeRio
{
    // Each AT/WD should have its own implementation of this abstract class.
    // Its purpose is to make logging library independent so we can have
    //  separate Log4NetWrapper class independent of the the library (e.g. PelvatraCommon).
    class Log4NetWrapper : Log4NetWrapperBase
    {
        // This the assembly attributes returned by GetProductName.
        public override string GetProductName()
        {
            // Reads the product name from this assembly, not the entry assembly. This assumes an
            // AssemblyProduct attribute is present, because .Product is read from the result
            // without a null check.
            return ((System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;
        }

        // This is where we return the entry (e.g. PelvatraOmegaAT, PelvatraOmegaWD, PelvatraOmegaConsole) assembly version.
        public override string GetProductVersion()
        {
            // The version comes from the entry assembly, so it can differ from this assembly's own
            // version.
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        // This returns the Log Path
        public string LogPath
        {
            get
            {
                return GetLogFilePath();
            }
        }

        public override bool SkipHeader(string fileName)
        {
            // Matches "important" with any extension and in any letter case.
            return (Path.GetFileNameWithoutExtension(fileName).ToLower() == "important");
        }
    }
}
