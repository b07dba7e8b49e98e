/*
 * Licence-code dialog: it shows the current code of the given ClassLicence. OK accepts the trimmed
 * entry only when CheckLac passes and stores it through SetLacCode; otherwise it shows the
 * licence's message and stays open.
 */
using System;
using System.Windows.Forms;

namespace ObveTia
{
    public partial class frmLic : Form
    {
        private ClassLicence m_lic;

        public frmLic(ClassLicence lic)
        {
            InitializeComponent();
            m_lic = lic;
            txtCode.Text = lic.LacCode;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string code = txtCode.Text.Trim();
            if (m_lic.CheckLac(code))
            {
                m_lic.SetLacCode(code, true);
                // The caller checks for OK to learn that a new code was stored.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show(m_lic.message, "Licence");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
