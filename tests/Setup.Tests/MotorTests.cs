/*
 * Drives the setup program's generator page (Motor) through helpers of SetupProgram: Start,
 * WaitFor, Click, Ui, DismissMessage, WaitEnded and Stop. xUnit creates a new instance for each
 * test. The constructor therefore resets the static GlobalVariables and clears the registry, so no
 * test sees settings left by another, and Dispose stops the program. Each test writes into the
 * registry the settings a generator on this machine would keep. It then opens the page, acts on
 * its controls, and checks the message shown, the shared variables, and which page opens next.
 * Every SQL Server step is aimed at a server that does not answer, so each such step ends in an
 * error message.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PelvatraOmegaCommon;
using PelvatraOmegaSetupCore;
using PelvatraSetupCommon;
using SETUP;
using Xunit;
using static Setup.Tests.SetupProgram;
using GlobalVariables = PelvatraOmegaSetupCore.GlobalVariables;

namespace Setup.Tests
{
    /// <summary>
    /// The generator page as the program opens it. No SQL Server runs here: "localhost,1" is a SQL
    /// Server that does not answer.
    /// </summary>
    public class MotorTests : IDisposable
    {
        /// <summary>
        /// In "host,port" form this names port 1 on the local machine. Every connection to it is
        /// refused.
        /// </summary>
        private const string NoServer = "localhost,1";

        /// <summary>
        /// Mono's SqlClient retries a refused connection until its timeout (15 s by default).
        /// </summary>
        private const string QuickFailure = "Connect Timeout=1";

        public MotorTests()
        {
            // These are the defaults for a first Mother generator using SQL Server with no server
            // or logon yet. Tests change only what they need after this.
            GlobalVariables.g_bFirstMotor = true;
            GlobalVariables.g_bDoOmega = true;
            GlobalVariables.g_eOmegaServiceType = EngineType.Mother;
            GlobalVariables.g_OtherMotor = null;
            GlobalVariables.g_SqlType = MySQLType.SQLServer;
            GlobalVariables.g_SqlServer = GlobalVariables.g_SqlDatabase = GlobalVariables.g_SqlLogon = GlobalVariables.g_SqlPassword = null;
            // Added to every connection string, so each refused connection fails within a second
            // instead of waiting out the default timeout.
            GlobalVariables.g_ConnectionStringExtra = QuickFailure;
            GlobalVariables.g_SMILogonOption = null;
            // Clears the settings an earlier test wrote, so the page opens with no installed
            // generator unless a test installs one.
            ClearRegistry();
        }

        public void Dispose()
        {
            // Stop also runs when a test fails part way through, so the next test starts with no
            // program running.
            Stop();
        }

        /// <summary>
        /// The settings that a generator on this machine keeps in the registry.
        /// </summary>
        private static void InstallGenerator(string sqlType, string server, string engineType = null, string extra = QuickFailure)
        {
            // This is the registry key the page reads, both for this machine and for another
            // generator named with Query.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(OmegaSetupCore.OmegaRegistryKey))
            {
                key.SetValue("SQL_TYPE", sqlType);
                key.SetValue("SQL_DATABASE", "OMEGA");
                key.SetValue("SQL_LOGON", "sa");
                key.SetValue("SQL_PASSWORD", "secret");
                // A null server leaves SQL_SERVER unset, as for the SQLite generator in the
                // fallback test.
                if (server != null)
                    key.SetValue("SQL_SERVER", server);
                if (engineType != null)
                    key.SetValue(OmegaSetupCore.EngineTypeValueName, engineType);
                // By default the other generator's settings also carry the short timeout, so
                // connections made from them fail quickly too.
                if (extra != null)
                    key.SetValue("SQL_CONNECTION_STRING_EXTRA", extra);
            }
        }

        private static Motor Open()
        {
            Start();
            return WaitFor<Motor>();
        }

        private static void SetText(Form form, string control, string text)
        {
            // Controls are only touched through Ui, which runs the action on the form's thread.
            Ui(() => Get<Control>(form, control).Text = text);
        }

        [Fact]
        public void OpensWithTitleUserAndTheRegistryDefaults()
        {
            InstallGenerator("SqlServer", NoServer);

            Start();
            // A server in the registry makes the page try to list databases as it opens. That
            // fails, and the message must be dismissed before the page can be waited for.
            string message = DismissMessage();
            Motor motor = WaitFor<Motor>();

            Assert.StartsWith("Could not retrieve available databases", message);
            Assert.StartsWith(GlobalVariables.ProductName + " (", Ui(() => motor.Text));
            Assert.Equal(Environment.UserName, Ui(() => Get<TextBox>(motor, "txAccount").Text));
            Assert.Equal(Environment.MachineName, Ui(() => Get<TextBox>(motor, "txMachine").Text));
            Assert.True(Ui(() => Get<RadioButton>(motor, "radioFirst").Checked));
            // The server and logon shown come from the registry values written by
            // InstallGenerator. Trusted connection starts unchecked.
            Assert.Equal(NoServer, Ui(() => Get<TextBox>(motor, "txSqlServer").Text));
            Assert.Equal("sa", Ui(() => Get<TextBox>(motor, "txSqlAcct").Text));
            Assert.False(Ui(() => Get<CheckBox>(motor, "chkUseTrust").Checked));
        }

        [Fact]
        public void OtherGeneratorWithoutSqlServerFallsBackToFirstGenerator()
        {
            InstallGenerator("SQLite", null);
            // The other generator is this machine, whose registry says SQLite.
            GlobalVariables.g_OtherMotor = Environment.MachineName;

            Start();
            string message = DismissMessage();
            Motor motor = WaitFor<Motor>();

            // A SQLite generator cannot be joined. The page falls back to first generator:
            // g_SqlType of the common GlobalVariables becomes SQLite, and the first-generator
            // choice stays checked.
            Assert.Equal(string.Format("Generator '{0}' does not use SQL Server. It cannot be promoted to Argent Advanced Clustering", Environment.MachineName), message);
            Assert.Equal(MySQLType.SQLite, PelvatraSetupCommon.GlobalVariables.g_SqlType);
            Assert.True(Ui(() => Get<RadioButton>(motor, "radioFirst").Checked));
            Assert.True(GlobalVariables.g_bFirstMotor);
        }

        [Fact]
        public void NextAsFirstGeneratorOpensTheLicensePage()
        {
            Motor motor = Open();

            // For a first Mother generator, Next closes this page and opens License. Closing
            // License then ends the program.
            Click(motor, "btnNext");
            License license = WaitFor<License>();

            Assert.True(Ui(() => motor.IsDisposed));
            Ui(() => license.Close());
            Assert.True(WaitEnded());
        }

        [Fact]
        public void NextAsFirstSecondaryGeneratorOpensItsConfiguration()
        {
            // A Daughter service makes Next open its own configuration page instead of License.
            GlobalVariables.g_eOmegaServiceType = EngineType.Daughter;
            Motor motor = Open();

            Click(motor, "btnNext");

            WaitFor<DaughterConfiguration>();
        }

        [Fact]
        public void NextAsAdditionalGeneratorShowsWhyTheDatabaseCannotBeUsed()
        {
            GlobalVariables.g_ConnectionStringExtra = QuickFailure;
            Motor motor = Open();
            Ui(() => Get<RadioButton>(motor, "radioCluster").Checked = true);
            SetText(motor, "txSqlServer", NoServer);
            SetText(motor, "cboDatabase", "OMEGA");
            // With a trusted connection no logon is needed. Next tests the database, the test
            // fails, the page stays open, and g_bFirstMotor stays true.
            Ui(() => Get<CheckBox>(motor, "chkUseTrust").Checked = true);

            Click(motor, "btnNext");
            string message = DismissMessage();

            Assert.StartsWith("Could not open database 'OMEGA' on SQL Server '" + NoServer + "'", message);
            Assert.False(Ui(() => motor.IsDisposed));
            Assert.True(GlobalVariables.g_bFirstMotor);
        }

        [Fact]
        public void RefreshShowsWhyTheDatabasesCannotBeListed()
        {
            Motor motor = Open();
            Ui(() => Get<RadioButton>(motor, "radioCluster").Checked = true);
            SetText(motor, "txSqlServer", NoServer);
            Ui(() => Get<CheckBox>(motor, "chkUseTrust").Checked = false);
            // Logon and password are set, and the confirmation matches. Refresh copies the logon
            // into g_SqlLogon before it fails, and the database list stays empty.
            SetText(motor, "txSqlAcct", "sa");
            SetText(motor, "txSqlPass", "secret");
            SetText(motor, "txSqlConfirm", "secret");

            Click(motor, "btnRefresh");
            string message = DismissMessage();

            Assert.StartsWith("Could not retrieve available databases", message);
            Assert.Equal("sa", GlobalVariables.g_SqlLogon);
            Assert.Empty(Ui(() => Get<ComboBox>(motor, "cboDatabase").Items.Cast<object>().ToList()));
        }

        [Fact]
        public void QueryTakesTheOtherGeneratorsSqlSettings()
        {
            Motor motor = Open();
            Ui(() => Get<RadioButton>(motor, "radioCluster").Checked = true);
            // The settings are written after the page opens, so only Query reads them. "Mother"
            // marks the machine as a generator.
            InstallGenerator("SqlServer", NoServer, "Mother");

            Click(motor, "btnQuery");
            MotorName dialog = WaitFor<MotorName>();
            Ui(() => { Get<TextBox>(dialog, "txMotor").Text = Environment.MachineName; ((Button)dialog.AcceptButton).PerformClick(); });
            // Two messages come in this order: first the database list fails, then the open test
            // fails.
            string listMessage = DismissMessage();
            string testMessage = DismissMessage();

            Assert.StartsWith("Could not retrieve available databases", listMessage);
            Assert.StartsWith("Could not open database 'OMEGA' on SQL Server '" + NoServer + "'", testMessage);
            Assert.Equal(Environment.MachineName, GlobalVariables.g_OtherMotor);
            Assert.Equal(NoServer, Ui(() => Get<TextBox>(motor, "txSqlServer").Text));
            // The server and password are taken from the other generator's registry values.
            Assert.Equal("secret", Ui(() => Get<TextBox>(motor, "txSqlPass").Text));
        }

        [Fact]
        public void QueryRefusesAMachineWithoutGenerator()
        {
            Motor motor = Open();
            Ui(() => Get<RadioButton>(motor, "radioCluster").Checked = true);

            Click(motor, "btnQuery");
            MotorName dialog = WaitFor<MotorName>();
            // A name that is not a generator is refused, and g_OtherMotor stays null.
            Ui(() => { Get<TextBox>(dialog, "txMotor").Text = Environment.MachineName + "@East"; ((Button)dialog.AcceptButton).PerformClick(); });

            Assert.Equal(string.Format("Machine '{0}@East' is not a Argent Omega Generator", Environment.MachineName), DismissMessage());
            Assert.Null(GlobalVariables.g_OtherMotor);
        }

        [Fact]
        public void BackOpensTheSetupPage()
        {
            Motor motor = Open();

            // Back opens the Setup page and disposes this page.
            Click(motor, "btnBack");

            WaitFor<SETUP.Setup>();
            Assert.True(Ui(() => motor.IsDisposed));
        }

        [Fact]
        public void ExitSetupEndsTheProgram()
        {
            Motor motor = Open();

            // Cancel ends the whole program, which WaitEnded confirms.
            Click(motor, "btnCancel");

            Assert.True(WaitEnded());
        }
    }
}
