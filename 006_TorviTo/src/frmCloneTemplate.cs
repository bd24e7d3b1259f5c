/*
 * Dialog that asks for a new template name and a destination location, and rejects names already
 * used at that destination. The caller constructs it with the starting name and with whether the
 * advance location may be offered, then shows it. On an OK result, the caller reads
 * getTemplateName and getDestinationDSN.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.AstorUtilities;



namespace TorviTo
{
    public partial class frmCloneTemplate : Form
    {
        string m_strTemplateName;
        bool m_bAdvance;

        public string getTemplateName()
        {
            return m_strTemplateName;
        }

        public frmCloneTemplate(string strTemplateName, bool bAdvance)
        {
            // The controls must exist before the text box is filled and the labels are localized.
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_strTemplateName = strTemplateName;
            txtValue.Text=m_strTemplateName;
            m_bAdvance = bAdvance;
            LocalizeGui();
        }

        private void LocalizeGui()
        {
            Text = AstCrtlDb.Instance.readGUI_PRP(27000);
            lblSource.Text = AstCrtlDb.Instance.readGUI_PRP(27001);
            radioAdvance.Text = AstCrtlDb.Instance.readGUI_PRP(27002);
            radioUser.Text = AstCrtlDb.Instance.readGUI_PRP(27003);
            radioProject.Text = AstCrtlDb.Instance.readGUI_PRP(27004);
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
        }

        public eReportLocation getDestinationDSN()
        {
            // Advance is the fallback when neither the user nor the project option is checked; the
            // user option starts checked.
            eReportLocation destination = eReportLocation.kAdvance;

            if (radioUser.Checked)
            {
                destination = eReportLocation.kUser;
            }
            if (radioProject.Checked)
            {
                destination = eReportLocation.kProject;
            }
            return destination;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The typed text is stored before the check. When BomDbAccess reports anything other
            // than -1, the name is taken: the dialog stays open and the untrimmed text remains the
            // template name.
            m_strTemplateName = txtValue.Text;
            // check if the title exists
            if (-1 != BomDbAccess.templateNameExists(getDestinationDSN(), m_strTemplateName.Trim()))
            {
                MessageBox.Show("Template name already in use. Please select another name", "Warning");
                return;
            }
            m_strTemplateName = m_strTemplateName.Trim();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void frmCloneTemplate_Load(object sender, EventArgs e)
        {
            // The advance location can be selected only when the constructor allowed it.
            if (m_bAdvance)
            {
                radioAdvance.Enabled = true;
            }
            else
            {
                radioAdvance.Enabled = false;
            }
            // The project location is offered only when a project database is available.
            if (BomDbAccess.IsProjectDbAvailable)
            {
                radioProject.Enabled = true;
            }
            else
            {
                radioProject.Enabled = false;
            }
        }
    }
}
