/*
 * Drives the wizard page that chooses between a single or first pooled generator and joining an
 * existing clustered generator, and collects the SQL Server connection that the second choice
 * needs. The constructor fills the page from the shared GlobalVariables state, from the stored SQL
 * settings read through OmegaSetupHelper and from the current Windows identity. Query lets the
 * user name another generator; GetSqlSettings reads that generator's SQL settings, and the page
 * then copies them into the controls. Next checks the entries, writes them back to GlobalVariables
 * and tests the database, and for a Mother install it also tests the license and product
 * prerequisites. It then closes this form and opens the next page, and bNotExitApp must be set
 * before Close so that FormClosed does not end the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using PelvatraCommon;
using Microsoft.Win32;
using PelvatraOmegaCommon;
using PelvatraDataCommon;
using RelevantCodes.ExtentedSysInfo;
using RelevantCodes.RTInfo;
using log4net;
using System.Data.SqlClient;
using PelvatraSetupCommon;
using PelvatraOmegaRunTime;
using PelvatraOmegaSetupCore;
using System.IO;
using BrightIdeasSoftware;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using PelvatraOmegaRTInfo;
using PelvatraOmegaRunTime.OpenAccess;
using AAMCommon;
using GlobalVariables = PelvatraOmegaSetupCore.GlobalVariables;

namespace SETUP
{
    public partial class Motor : Form
    {
        #region Member Variables

        /// <summary>
        /// False until a handler moves on to another wizard form; Setup_FormClosed reads it to
        /// decide between just closing this page and exiting the whole application.
        /// </summary>
        private bool bNotExitApp;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Filled by reference through TestSelectedLicense in btnNext_Click. It is the data source
        /// of olvProduct and is searched by name in ShowInfo, so both views work on the same
        /// objects.
        /// </summary>
        List<LicensedProductStatus> lstLicensedProductStatus = new List<LicensedProductStatus>();


        #endregion

        #region Constructor and Destructor

        public Motor() 
        {
            InitializeComponent();
           
            this.Text = string.Format("{0} ({1} Build Version: {2}) - Installation", GlobalVariables.ProductName, GlobalVariables.ProductDisplayVersion, GlobalVariables.ProductVersion);
            this.BackColor = Program.g_setupBkColor;

            // The status column shows text and an icon built from the passed flag. The icon names
            // are the keys set on imageList1, and a passing row gets no info icon in the detail
            // column.
            olvStatus.AspectGetter = delegate(Object x) { return ((LicensedProductStatus)x).passed ? "Passed" : "Failed"; };
            olvStatus.ImageGetter = delegate(object x) { return ((LicensedProductStatus)x).passed ? "pass" : "failure"; };
            olvDetail.ImageGetter = delegate(object x) { return ((LicensedProductStatus)x).passed ? null: "info"; };
         
            // Read-only display of the identity the setup runs under, taken from the process
            // environment.
            txAccount.Text = System.Environment.UserName;
            txDomain.Text = System.Environment.UserDomainName;
            txMachine.Text = System.Environment.MachineName;

            // When this is not the first motor, the cluster option is preselected. Setting Checked
            // raises radioFirst_CheckedChanged, which is wired to both radio buttons and calls
            // EnableControls.
            if (!GlobalVariables.g_bFirstMotor)
            {
                radioFirst.Checked = false;
                radioCluster.Checked = true;
            }
            else
            {
                // A generator name already known from earlier input makes this a join: the flag is
                // cleared and that generator's SQL settings are loaded. If the lookup fails, only
                // a warning is logged and the cluster choice stays.
                if (!string.IsNullOrEmpty(GlobalVariables.g_OtherMotor))
                {
                    radioFirst.Checked = false;
                    radioCluster.Checked = true;
                    GlobalVariables.g_bFirstMotor = false;
                    
                    if (!GetSqlSettings(GlobalVariables.g_OtherMotor))
                    {
                        log.WarnFormat("*** Could not determine SQL backend for Pooled Generator '{0}'", GlobalVariables.g_OtherMotor);
                    }
                    else if (PelvatraSetupCommon.GlobalVariables.g_SqlType != MySQLType.SQLServer && PelvatraSetupCommon.GlobalVariables.g_SqlType != MySQLType.SQLInstance)
                    {
                        radioFirst.Checked = true;
                        radioCluster.Checked = false;
                        GlobalVariables.g_bFirstMotor = true;

                        MessageBox.Show(string.Format("Generator '{0}' does not use SQL Server. It cannot be promoted to Argent Advanced Clustering", GlobalVariables.g_OtherMotor), GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    radioFirst.Checked = true;
                    radioCluster.Checked = false;
                }
            }

            // With no server known yet, stored settings are tried in order. A Daughter reads only
            // its own key. Otherwise the first key is tried, and the second is read only when the
            // first lookup returns false.
            if (string.IsNullOrEmpty(GlobalVariables.g_SqlServer))
            {
                if (GlobalVariables.g_eOmegaServiceType == EngineType.Daughter)
                {
                    OmegaSetupHelper.GetSqlSettings("Software\\Argent\\ARGENT_OMEGA@DAUGHTER", null);
                }
                else if(!OmegaSetupHelper.GetSqlSettings("Software\\Argent\\ARGENT_OMEGA", null))
                {
                    OmegaSetupHelper.GetSqlSettings("Software\\Argent\\ARGENT_ALERT_MECHANISM", null);
                }
            }

            // An empty logon stands for Windows authentication, so the trusted box is ticked and
            // the credential boxes are cleared. Otherwise the stored password is put into both the
            // password box and the confirmation box, so the match check in Next passes without
            // retyping.
            if (string.IsNullOrEmpty(GlobalVariables.g_SqlLogon))
            {
                chkUseTrust.Checked = true;
                txSqlAcct.Text = string.Empty;
                txSqlPass.Text = string.Empty;
                txSqlConfirm.Text = string.Empty;
            }
            else
            {
                chkUseTrust.Checked = false;
                txSqlAcct.Text = GlobalVariables.g_SqlLogon;
                txSqlPass.Text = GlobalVariables.g_SqlPassword;
                txSqlConfirm.Text = GlobalVariables.g_SqlPassword;
            }

            // The database list is filled only when a server is already known. A default server
            // taken from OmegaSetupCore is just shown, and its list is loaded later by Refresh or
            // by opening the drop-down.
            if (string.IsNullOrEmpty(GlobalVariables.g_SqlServer))
            {
                GlobalVariables.g_SqlServer = OmegaSetupCore.GetDefaultSQLServer();
            }
            else
            {
                FillDatabases(GlobalVariables.g_SqlServer, GlobalVariables.g_SqlDatabase);
            }

            txSqlServer.Text = GlobalVariables.g_SqlServer;

            // Called explicitly because the Checked assignments above raise no events when a value
            // does not change, and the controls would otherwise keep their designer state.
            EnableControls();

            if (!string.IsNullOrEmpty(GlobalVariables.g_EngineAlias))
            {
                this.Text = this.Text + " (" + GlobalVariables.g_EngineAlias + ")";
            }
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(Setup_FormClosed);
        }
       
        /// <summary>
        /// Lists the databases on sql_server and then selects or types sql_database. It uses the
        /// logon and password stored in GlobalVariables, not the text boxes, so callers that accept
        /// new credentials must store them first, as btnRefresh_Click does.
        /// </summary>
        private void FillDatabases(string sql_server, string sql_database)
        {
            try
            {
                // The list is cleared even when no server is given, so an empty server leaves an
                // empty list with only the typed text set below.
                cboDatabase.Items.Clear();
                if (!string.IsNullOrEmpty(sql_server))
                {
                    string connection_string = Utilities.MakeConnectionString(SQLType.SqlServer, sql_server, null, null,
                        GlobalVariables.g_SqlLogon, GlobalVariables.g_SqlPassword, GlobalVariables.g_TrustServerCertificate, GlobalVariables.g_Encrypt, null);

                    // The wait cursor is set only around the server query. The finally block at
                    // the end always restores the default cursor, including on the early return.
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        using (SqlConnection conn = new SqlConnection(connection_string))
                        {
                            conn.Open();
                            // GetSchema("Databases") returns one row per database, and the name is
                            // read from its database_name column. The combo box is Sorted, so
                            // items appear alphabetically whatever order the server returns.
                            DataTable databases = conn.GetSchema("Databases");
                            foreach (DataRow database in databases.Rows)
                            {
                                string databaseName = database.Field<string>("database_name");
                                cboDatabase.Items.Add(databaseName);
                            }
                        }
                    }
                    catch(SqlException sx)
                    {
                        log.Error(sx.ExceptionToString());

                        MessageBox.Show("Could not retrieve available databases\r\n" + sx.ExceptionToString(), GlobalVariables.ProductName);
                        return;
                    }
                }

                if (string.IsNullOrEmpty(sql_database))
                {
                    cboDatabase.Text = string.Empty;
                }
                else
                {
                    // The index is looked up after sorting. A name not found, for example a
                    // database not yet created, is kept as free text so Next can still use it
                    // through cboDatabase.Text.
                    int iIndex = cboDatabase.FindStringExact(sql_database);
                    if (iIndex >= 0)
                    {
                        cboDatabase.SelectedIndex = iIndex;
                    }
                    else
                    {
                        cboDatabase.Text = sql_database;
                    }
                }
            }
            catch (Exception ex)
            {
                log.FatalFormat("Unhandled Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.ExceptionToString());
                log.FatalFormat("Exception Trace: {0}", ex.StackTrace);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Closing the page with the flag still false, through Exit Setup or the window's close
        /// box, ends the whole application.
        /// </summary>
        private void Setup_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!bNotExitApp)
            {
                Application.Exit();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();   
        }

        /// <summary>
        /// The flag is set before Close because Close raises FormClosed at once, and with the flag
        /// false the application would exit before the previous page is shown.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            bNotExitApp = true;
            this.Close();

            Setup frm = new Setup();
            frm.Show();
        }

        /// <summary>
        /// On the first-motor choice it only sets the flag and moves on. On the cluster choice it
        /// checks the inputs, stores them, tests SQL and, for a Mother install, checks the license
        /// and prerequisites. Each failure shows a message and returns, leaving this page open.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            string sMsg = null;

            if (!radioCluster.Checked)
            {
                GlobalVariables.g_bFirstMotor = true;
            }
            else
            {
                if (string.IsNullOrEmpty(txSqlServer.Text))
                {
                    MessageBox.Show("Please specify SQL server", GlobalVariables.ProductName);
                    return;
                }
                if (string.IsNullOrEmpty(cboDatabase.Text))
                {
                    MessageBox.Show("Please specify SQL database", GlobalVariables.ProductName);
                    return;
                }

                // The confirmation is compared only for SQL authentication. With a trusted
                // connection the password boxes are disabled and ignored.
                if (!chkUseTrust.Checked)
                {
                    if (txSqlPass.Text != txSqlConfirm.Text)
                    {
                        MessageBox.Show("Confirm password does not match SQL logon password", GlobalVariables.ProductName);
                        return;
                    }
                }

                // The type is always written as SQLServer here, even when GetSqlSettings had found
                // a SQL instance.
                GlobalVariables.g_SqlType = MySQLType.SQLServer;
                GlobalVariables.g_SqlServer = txSqlServer.Text;
                GlobalVariables.g_SqlDatabase = cboDatabase.Text;

                if (chkUseTrust.Checked)
                {
                    GlobalVariables.g_SqlLogon = string.Empty;
                    GlobalVariables.g_SqlPassword = string.Empty;
                }
                else
                {
                    GlobalVariables.g_SqlLogon = txSqlAcct.Text;
                    GlobalVariables.g_SqlPassword = txSqlPass.Text;
                }
                try
                {
                    // Only one test runs, chosen in the order Omega, AAM, AOF. A false result is
                    // turned into MyUserException so that it shares the catch block and its
                    // message box with unexpected errors.
                    if (GlobalVariables.g_bDoOmega)
                    { 
                        if (!OmegaSetupCore.TestOmegaSql(out sMsg)) 
                            throw new MyUserException(sMsg); 
                    }
                    else if (GlobalVariables.g_bDoAAM)
                    {
                        if (!OmegaSetupCore.TestAAMSql(out sMsg))
                            throw new MyUserException(sMsg);
                    }
                    else if (GlobalVariables.g_bDoAOF)
                    {
                        if (!OmegaSetupCore.TestAOFSql(out sMsg))
                            throw new MyUserException(sMsg);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                // The flag is read only after the SQL test has run. If it is still true at that
                // point, the join cannot go ahead and the page stays open.
                if (GlobalVariables.g_bFirstMotor)
                {
                    MessageBox.Show("No Argent Advanced Clustering installation is found", GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                // 更新License，判断是否License可用
                if (GlobalVariables.g_bDoOmega && GlobalVariables.g_eOmegaServiceType == EngineType.Mother)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        if (!OmegaSetupCore.ReadOmegaLicense(ref sMsg))
                        {
                            throw new MyUserException(sMsg);
                        }

                        if (!GlobalVariables.g_rt.TestLicenseBasic(ref sMsg))
                        {
                            throw new MyUserException(sMsg);
                        }
                        bool bIsFreeze = false;
                        if (!GlobalVariables.g_rt.TestLicenseExpiration(ref sMsg, ref bIsFreeze))
                        {
                            throw new MyUserException(sMsg);
                        }

                        // A frozen license is not an error. The message from the expiration test
                        // is shown as a warning, and the checks go on.
                        if (bIsFreeze)
                        {
                            Cursor.Current = Cursors. Default;
                            MessageBox.Show(sMsg, GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        Cursor.Current = Cursors.WaitCursor;
                        OmegaSetupCore.TestSelectedLicense(GlobalVariables.g_rt, ref lstLicensedProductStatus);
                        olvProduct.SetObjects(lstLicensedProductStatus);

                        List<LicensedProductStatus> lstNotPassed = lstLicensedProductStatus.Where(m => !m.passed).ToList();

                        // Failed products switch the page from the SQL panel to the result list
                        // and show the info button. Example: with failed products A and B, the
                        // prompt lists "A" and "B" on their own lines after the heading, then asks
                        // whether to continue. Any answer but Yes stays on this page.
                        if (lstNotPassed.Count > 0)
                        {
                            panelSQL.Visible = false;
                            olvProduct.Visible = true;
                            btnInfo.Visible = true;

                            if (lstNotPassed.Count == 1)
                            {
                                sMsg = string.Format("Prerequisites of {0} are not satisfied.", lstNotPassed.First().name);
                            }
                            else
                            {


                                sMsg = "Prerequisites of following products are not satisfied:" + Environment.NewLine + Environment.NewLine;

                                foreach (LicensedProductStatus p in lstNotPassed)
                                {
                                    sMsg = sMsg + p.name + Environment.NewLine;
                                }
                            }

                            sMsg = sMsg + Environment.NewLine;

                            Cursor.Current = Cursors.Default;
                            if (MessageBox.Show(string.Format("{0}\r\nWould you like to continue installation anyway?", sMsg), GlobalVariables.ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                                return;
                        }

                    } 
                    catch(Exception ex)
                    {
                        MessageBox.Show(ex.Message, GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }

            // Setting the flag before Close keeps FormClosed from exiting the application, and the
            // next form is shown after this one has closed.
            bNotExitApp = true;
            this.Close();


            // The license page comes first when this is the first motor and a license is required.
            // Otherwise the next form depends on the product flag and the service type, and an
            // unlisted type falls to the default label shown with Mother or Alert.
            if (GlobalVariables.g_bFirstMotor && GlobalVariables.IsLicenseRequired())
            {
                License frm = new License();
                frm.Show();
            }
            else if (GlobalVariables.g_bDoOmega)
            {
                switch(GlobalVariables.g_eOmegaServiceType)
                { 
                    case EngineType.Daughter:
                        DaughterConfiguration frmD = new DaughterConfiguration();
                        frmD.Show();
                        break;

                    case EngineType.Mother:
                    default:
                        MainConfiguration frm = new MainConfiguration();
                        frm.Show();
                        break;

                    case EngineType.Trusted:
                        TrustedEngineConfiguration frmT = new TrustedEngineConfiguration();
                        frmT.Show();
                        break;
                }
            }
            else if (GlobalVariables.g_bDoAAM)
            {
                switch (GlobalVariables.g_eAAMServiceType)
                {
                    case AAMServiceType.Alert:
                    default:
                        MainConfiguration frm = new MainConfiguration();
                        frm.Show();
                        break;

                    case AAMServiceType.AlertAgent:
                    case AAMServiceType.ExternalAlert:
                        TrustedEngineConfiguration frmT = new TrustedEngineConfiguration();
                        frmT.Show();
                        break;
                }
            }
            else if (GlobalVariables.g_bDoAOF)
            {
                MainConfiguration frm = new MainConfiguration();
                frm.Show();
            }
        }

        /// <summary>
        /// Passes a status text to the shared Progress display and asks it to redraw.
        /// </summary>
        static void UpdateDatabaseMessage(string message)
        {
            Progress.message = message;
            Progress.UpdateProgess(true);
        }

        /// <summary>
        /// Stores the typed credentials, or blanks them for a trusted connection, before calling
        /// FillDatabases, because that method builds its connection from GlobalVariables. It passes
        /// the typed server and database.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (!chkUseTrust.Checked)
            {
                if (txSqlPass.Text != txSqlConfirm.Text)
                {
                    MessageBox.Show("Confirm password does not match SQL logon password", GlobalVariables.ProductName);
                    return;
                }
            }

            if (chkUseTrust.Checked)
            {
                GlobalVariables.g_SqlLogon = string.Empty;
                GlobalVariables.g_SqlPassword = string.Empty;
            }
            else
            {
                GlobalVariables.g_SqlLogon = txSqlAcct.Text;
                GlobalVariables.g_SqlPassword = txSqlPass.Text;
            }

            FillDatabases(txSqlServer.Text, cboDatabase.Text);
        }

        /// <summary>
        /// Keeps the controls in step with the two choices: Query works only for the cluster
        /// choice, the credential boxes work only without a trusted connection, and the SQL panel
        /// is visible only for the cluster choice.
        /// </summary>
        private void EnableControls()
        {
            btnQuery.Enabled = radioCluster.Checked;

            txSqlAcct.Enabled = !chkUseTrust.Checked;
            txSqlPass.Enabled = !chkUseTrust.Checked;
            txSqlConfirm.Enabled = !chkUseTrust.Checked;

            panelSQL.Visible = radioCluster.Checked;
        }

        /// <summary>
        /// Wired to CheckedChanged rather than Click, so it also runs when code sets Checked, as
        /// the constructor and btnQuery_Click do.
        /// </summary>
        private void chkUseTrust_Click(object sender, EventArgs e)
        {
            EnableControls();
        }


        #endregion

        /// <summary>
        /// Loads the list lazily, only when it is empty as the drop-down opens, with the stored
        /// credentials. After that, only Refresh reloads it.
        /// </summary>
        private void cboDatabase_DropDown(object sender, EventArgs e)
        {
            if (cboDatabase.Items.Count <= 0)
            {
                FillDatabases(txSqlServer.Text, cboDatabase.Text);
            }
        }

        /// <summary>
        /// Shared by both radio buttons, so one switch raises it twice. It leaves the prerequisite
        /// results view, and the panel made visible here is then shown or hidden by EnableControls
        /// according to the cluster choice.
        /// </summary>
        private void radioFirst_CheckedChanged(object sender, EventArgs e)
        {
            panelSQL.Visible = true;
            olvProduct.Visible = false;
            btnInfo.Visible = false;
            EnableControls();
        }

        /// <summary>
        /// Finds the selected product by the text of its first column, which is bound to name. With
        /// duplicate names the first match is used. The detail is then written to a temporary text
        /// file that the shell opens with the default handler for .txt.
        /// </summary>
        private void ShowInfo()
        {
            OLVListItem item = this.olvProduct.SelectedItem;

            if (item == null)
            {
                return;
            }

            LicensedProductStatus p = lstLicensedProductStatus.Where(m => m.name == item.Text).FirstOrDefault();

            if (p != null)
            {
                // GetTempFileName creates an empty file, and appending ".txt" gives a second path,
                // so the text goes to a new file whose extension picks the viewer.
                string fileName = Path.GetTempFileName() + ".txt";
                string text = string.Format("Prerequisite Test of {0}", p.name) + Environment.NewLine + Environment.NewLine + p.detail;
                System.IO.File.WriteAllText(fileName, text);
                Process p1 = new Process();
                p1.StartInfo.UseShellExecute = true;
                p1.StartInfo.FileName = fileName;
                p1.Start();
            }
        }

        private void olvProduct_DoubleClick(object sender, EventArgs e)
        {
            ShowInfo();
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            ShowInfo();
        }

        /// <summary>
        /// Reads the SQL settings of another generator into the PelvatraSetupCommon globals and
        /// sets g_SqlType from the type found. It returns the lookup's success, and the type is set
        /// even when the lookup fails.
        /// </summary>
        private bool GetSqlSettings(string motor)
        {
            string alias;
            string node = Utilities.ParseMotherAlias(motor, out alias);
            string alert;

            // The motor text is split into node and alias. Example: node "HOST" with alias empty
            // or "host" (compared without case) gives \\HOST\ followed by the service name, while
            // alias "X" adds "@X" after it.
            if (string.IsNullOrEmpty(alias) || (string.Compare(node, alias, true) == 0))
            {
                alert = string.Format(@"\\{0}\{1}", node, "ArgentOmega");
            }
            else
            {
                alert = string.Format(@"\\{0}\{1}@{2}", node, "ArgentOmega", alias);
            }

            // The settings key follows the product being installed, checked in the order Omega,
            // AAM, AOF, and the Omega key is used when no flag is set.
            string service_key;
            if (GlobalVariables.g_bDoOmega)
            {
                service_key = @"Software\Argent\ARGENT_OMEGA";
            }
            else if (GlobalVariables.g_bDoAAM)
            {
                service_key = @"Software\Argent\ARGENT_ALERT_MECHANISM";
            }
            else if (GlobalVariables.g_bDoAOF)
            {
                service_key = @"Software\Argent\ARGENT_OMEGA_FORECASTER";
            }
            else
            {
                service_key = @"Software\Argent\ARGENT_OMEGA";
            }

            SQLType sql_type = default(SQLType);
            bool bRtn = SQLConfigInfo.GetSqlSettings(ref sql_type,
                ref PelvatraSetupCommon.GlobalVariables.g_SqlServer,
                ref PelvatraSetupCommon.GlobalVariables.g_SqlDatabase,
                ref PelvatraSetupCommon.GlobalVariables.g_SMILogonOption,
                ref PelvatraSetupCommon.GlobalVariables.g_SqlLogon,
                ref PelvatraSetupCommon.GlobalVariables.g_SqlPassword,
                ref PelvatraSetupCommon.GlobalVariables.g_TrustServerCertificate,
                ref PelvatraSetupCommon.GlobalVariables.g_Encrypt,
                ref PelvatraSetupCommon.GlobalVariables.g_ConnectionStringExtra,
                service_key,
                alert,
                node);

            // A SQL Server result is split by the logon option: null gives SQLServer, and any
            // other value gives SQLInstance. Other backend types are converted by their numeric
            // value through Int2Enum.
            if (sql_type == SQLType.SqlServer)
            {
                PelvatraSetupCommon.GlobalVariables.g_SqlType = PelvatraSetupCommon.GlobalVariables.g_SMILogonOption == null ? MySQLType.SQLServer : MySQLType.SQLInstance;
            }
            else
            {
                PelvatraSetupCommon.GlobalVariables.g_SqlType = ((int)sql_type).Int2Enum(MySQLType.SQLServer);
            }

            return bRtn;
        }

        /// <summary>
        /// Asks for another generator, checks that its engine type fits this install and that its
        /// backend is SQL Server, then loads its SQL settings into the page and tests the database.
        /// Each check that fails shows a message and stops.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            EngineType eEngineType = default(EngineType);

            using (MotorName dlg = new MotorName())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string alias;
                    string node = Utilities.ParseMotherAlias(dlg.OtherMotor, out alias);
                    try
                    {
                        // Any exception from the existence test is taken to mean the machine is
                        // not a generator. The engine type it reports decides which pairings are
                        // rejected below.
                        OmegaSetupCore.TestOmegaMotherExist(node, alias, false, false, ref eEngineType);

                        if (eEngineType == EngineType.Trusted)
                        {
                            MessageBox.Show(string.Format("Machine '{0}' is not a Mother or Secondary Generator", Utilities.ComposeMotherAlias(node, alias)));
                            return;
                        }

                        // A Mother install cannot join a Daughter, and a Daughter install cannot
                        // join a Mother. A Trusted engine was already rejected above.
                        if (eEngineType == EngineType.Daughter)
                        {
                            if (GlobalVariables.g_eOmegaServiceType == EngineType.Mother)
                            {
                                MessageBox.Show(string.Format("Machine '{0}' is a Secondary Generator. Please select a Mother Generator.", Utilities.ComposeMotherAlias(node, alias)));
                                return;
                            }
                        }
                        else if (eEngineType == EngineType.Mother)
                        {
                            if (GlobalVariables.g_eOmegaServiceType == EngineType.Daughter)
                            {
                                MessageBox.Show(string.Format("Machine '{0}' is a Primary Generator. Please select a Secondary Generator.", Utilities.ComposeMotherAlias(node, alias)));
                                return;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show(string.Format("Machine '{0}' is not a Argent Omega Generator", Utilities.ComposeMotherAlias(node, alias)));
                        return;
                    }

                    if (!GetSqlSettings(dlg.OtherMotor))
                    {
                        MessageBox.Show(string.Format("Could not determine SQL backend for Pooled Generator '{0}'", dlg.OtherMotor), 
                            GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    if (PelvatraSetupCommon.GlobalVariables.g_SqlType != MySQLType.SQLServer && PelvatraSetupCommon.GlobalVariables.g_SqlType != MySQLType.SQLInstance)
                    {
                        MessageBox.Show(string.Format("Generator '{0}' does not use SQL Server. It cannot be promoted to Argent Advanced Clustering", dlg.OtherMotor), 
                            GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The name is stored only after every check has passed, so a rejected choice
                    // leaves the earlier generator in place.
                    GlobalVariables.g_OtherMotor = dlg.OtherMotor;
                    // Fills the credential controls and the database list the same way the
                    // constructor does, from the settings just read.
                    if (string.IsNullOrEmpty(GlobalVariables.g_SqlLogon))
                    {
                        chkUseTrust.Checked = true;
                        txSqlAcct.Text = string.Empty;
                        txSqlPass.Text = string.Empty;
                        txSqlConfirm.Text = string.Empty;
                    }
                    else
                    {
                        chkUseTrust.Checked = false;
                        txSqlAcct.Text = GlobalVariables.g_SqlLogon;
                        txSqlPass.Text = GlobalVariables.g_SqlPassword;
                        txSqlConfirm.Text = GlobalVariables.g_SqlPassword;
                    }

                    if (string.IsNullOrEmpty(GlobalVariables.g_SqlServer))
                    {
                        GlobalVariables.g_SqlServer = OmegaSetupCore.GetDefaultSQLServer();
                    }
                    else
                    {
                        FillDatabases(GlobalVariables.g_SqlServer, GlobalVariables.g_SqlDatabase);
                    }

                    txSqlServer.Text = GlobalVariables.g_SqlServer;


                    try
                    {
                        string sMsg;
                        if (GlobalVariables.g_bDoOmega)
                        {
                            if (!OmegaSetupCore.TestOmegaSql(out sMsg))
                                throw new MyUserException(sMsg);
                        }
                        else if (GlobalVariables.g_bDoAAM)
                        {
                            if (!OmegaSetupCore.TestAAMSql(out sMsg))
                                throw new MyUserException(sMsg);
                        }
                        else if (GlobalVariables.g_bDoAOF)
                        {
                            if (!OmegaSetupCore.TestAOFSql(out sMsg))
                                throw new MyUserException(sMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }

                    // Only informs the user. Unlike Next, the page stays as filled in.
                    if (GlobalVariables.g_bFirstMotor)
                    {
                        MessageBox.Show("No Argent Advanced Clustering installation is found", GlobalVariables.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }
        }
    }
}
