using System.Windows.Forms;
using GlobalVariables = PelvatraOmegaSetupCore.GlobalVariables;

namespace SETUP
{
    /// <summary>
    /// A small window that shows what setup is doing while it works.
    /// </summary>
    public class Progress : Form
    {
        public static string message;

        private static Progress frm;
        private readonly Label lblMessage = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        private Progress()
        {
            Controls.Add(lblMessage);
            Text = GlobalVariables.ProductName;
            ClientSize = new System.Drawing.Size(400, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Shows the window with the current message, or hides it.
        /// </summary>
        public static void UpdateProgess(bool bShow)
        {
            if (!bShow)
            {
                frm?.Hide();
                return;
            }

            if (frm == null || frm.IsDisposed)
            {
                frm = new Progress();
            }
            frm.lblMessage.Text = message;
            frm.Show();
            frm.Refresh();
        }
    }
}
