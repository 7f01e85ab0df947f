/*
 * Exposes two version strings: a fixed display label, and the entry assembly's numeric version
 * read at runtime through reflection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Data.SqlClient;
using System.Data.OleDb;

using System.Windows.Forms;
using GraphG = System.Drawing.Graphics;

internal static class GlobalVariables
{
    public static string ProductDisplayVersion
    {
        get
        {
            // This literal is hard-coded, so it does not follow the assembly version and can
            // differ from ProductVersion.
            return "2.2A-2610-A";
        }
    }

    public static string ProductVersion
    {
        get
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            // With no managed entry assembly, callers still get a four-part version string instead
            // of a null reference.
            if (entryAssembly == null)
                return "0.0.0.0";

            return entryAssembly.GetName().Version.ToString();
        }
    }
}
