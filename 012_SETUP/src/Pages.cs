using System.Windows.Forms;
using GlobalVariables = PelvatraOmegaSetupCore.GlobalVariables;

namespace SETUP
{
    /// <summary>
    /// A page of setup: its title names the product and the step, it has setup's background, and
    /// closing it ends the program.
    /// </summary>
    public class SetupPage : Form
    {
        public SetupPage(string step)
        {
            Text = string.Format("{0} - {1}", GlobalVariables.ProductName, step);
            BackColor = Program.g_setupBkColor;
            ClientSize = new System.Drawing.Size(584, 409);
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += (sender, e) => Application.Exit();
        }
    }

    /// <summary>
    /// The page before the generator page.
    /// </summary>
    public class Setup : SetupPage
    {
        public Setup() : base("Installation") { }
    }

    /// <summary>
    /// The licence page of a first generator.
    /// </summary>
    public class License : SetupPage
    {
        public License() : base("License") { }
    }

    public class MainConfiguration : SetupPage
    {
        public MainConfiguration() : base("Configuration") { }
    }

    public class DaughterConfiguration : SetupPage
    {
        public DaughterConfiguration() : base("Secondary Generator Configuration") { }
    }

    public class TrustedEngineConfiguration : SetupPage
    {
        public TrustedEngineConfiguration() : base("Trusted Engine Configuration") { }
    }
}
