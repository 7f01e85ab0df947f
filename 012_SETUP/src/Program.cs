using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PelvatraCommon;
using GlobalVariables = PelvatraOmegaSetupCore.GlobalVariables;

namespace SETUP
{
    static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The background of every page of setup.
        /// </summary>
        public static Color g_setupBkColor = Color.White;

        /// <summary>
        /// Shows the generator page. There is no main form: each page closes itself and shows the
        /// next, and a page closed by the user ends the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            new Log4NetWrapper().ConfigureLog4Net();
            log.InfoFormat("{0} setup {1} started", GlobalVariables.ProductName, GlobalVariables.ProductVersion);

            Application.EnableVisualStyles();
            Motor frm = new Motor();
            frm.Show();
            Application.Run();
        }

        private class Log4NetWrapper : Log4NetWrapperBase
        {
            public override string GetProductName()
            {
                return GlobalVariables.ProductName;
            }

            public override string GetProductVersion()
            {
                return GlobalVariables.ProductVersion;
            }
        }
    }
}
