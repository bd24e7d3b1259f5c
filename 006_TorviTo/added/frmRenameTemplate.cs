// The part's dialog that asks for a template's new name; a name already used in the template's database is refused.
using System;
using System.Windows.Forms;

namespace TorviTo
{
    public class frmRenameTemplate : PlainDialog
    {
        private readonly TextBox txtName = new TextBox { Left = 10, Top = 30, Width = 300 };
        private readonly eReportLocation m_location;
        private readonly string m_oldName;

        public frmRenameTemplate(eReportLocation location, string runName) : base("Rename template", 320, 100)
        {
            m_location = location;
            m_oldName = runName ?? "";
            AddLabel("New name:", 10, 6, 300);
            txtName.Text = m_oldName;
            Controls.Add(txtName);
            btnOK.Click += btnOK_Click;
        }

        public string RunName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (RunName.Length == 0 || (RunName != m_oldName && -1 != BomDbAccess.templateNameExists(m_location, RunName)))
            {
                MessageBox.Show(this, "A template with this name exists already, or the name is empty.", Text);
                DialogResult = DialogResult.None;
            }
        }
    }
}
