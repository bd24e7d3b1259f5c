/*
 * Reads an XML export file, lists the names of its templates in a checked list, and imports each
 * checked template into the location chosen with the radio buttons. The file is read when the Load
 * event fires, not in the constructor. LoadAvailableTemplates checks the Export node, fills
 * TemplatesList and keeps every Template node in m_TemplateXmlList. btnOk_Click later looks nodes
 * up in that list through FindTemplateNode. For each checked name that already exists, the preset
 * action or a per-template question decides between skipping, overwriting the existing key, or
 * creating a new report type and template under a free "Copy N" name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace TorviTo
{
    public class frmImportTemplates : Form
    {
        /// <summary>
        /// Path of the export file, set by the constructor. Only LoadAvailableTemplates reads it,
        /// once the form loads.
        /// </summary>
        private string m_strFileName;
        /// <summary>
        /// Every Template node found anywhere in the loaded document. It stays null until
        /// LoadAvailableTemplates gets past its checks, and FindTemplateNode searches it in
        /// document order.
        /// </summary>
        private System.Xml.XmlNodeList m_TemplateXmlList;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox TemplatesList;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox groupAction;
        private System.Windows.Forms.RadioButton radioOverwrite;
        private System.Windows.Forms.RadioButton radioCreateNew;
        private System.Windows.Forms.RadioButton radioSkip;
        private System.Windows.Forms.CheckBox ckAskForEach;
        private System.Windows.Forms.GroupBox groupImport;
        private System.Windows.Forms.RadioButton radioProject;
        private System.Windows.Forms.RadioButton radioUser;
        private System.Windows.Forms.Label labelSelection;
        private System.Windows.Forms.RadioButton radioAdvance;

        /// <summary>
        /// Only stores the path. Parsing waits for the Load event, so a bad file shows its message
        /// and closes the form at load time.
        /// </summary>
        public frmImportTemplates(string strFileName)
        {
            InitializeComponent();

            // Get application icon from executable
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            LocalizeGui();

            m_strFileName = strFileName;
        }
        /// <summary>
        /// Replaces the designer texts with strings read by numeric id. It must run after
        /// InitializeComponent, because the controls it sets only exist after that call.
        /// </summary>
        private void LocalizeGui()
        {
            Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27089);
            radioAdvance.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27124);
            radioUser.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27125);
            radioProject.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27126);
            labelSelection.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27127);
            groupAction.Text  = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27090);
            ckAskForEach.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27091);
            radioSkip.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27092);
            radioCreateNew.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27093);
            radioOverwrite.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27094);
            btnOk.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27006);
            groupImport.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27128) ;
        }

        /// <summary>
        /// With ask-for-each checked, every conflict is settled in the question dialog, so the
        /// three preset actions are disabled while it is checked.
        /// </summary>
        private void ckAskForEach_CheckedChanged(object sender, EventArgs e)
        {
            radioSkip.Enabled = !ckAskForEach.Checked;
            radioCreateNew.Enabled = !ckAskForEach.Checked;
            radioOverwrite.Enabled = !ckAskForEach.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Starts from kProject and is overridden by the user or advance button. With the
            // designer defaults radioUser is checked, so kUser is used unless the user changes it.
            eReportLocation eImportLocation = eReportLocation.kProject;
            if (radioUser.Checked)
            {
                eImportLocation = eReportLocation.kUser;
            }
            if (radioAdvance.Checked)
            {
                eImportLocation = eReportLocation.kAdvance;
            }


            bool bAskForEach = ckAskForEach.Checked;
            // default to be skip if not rename
            eBehaviour eBehave = eBehaviour.kSkipImport;
            if (radioCreateNew.Checked)
            {
                eBehave = eBehaviour.kCreateNew;
            }
            if (radioOverwrite.Checked)
            {
                eBehave = eBehaviour.kOverwriteOld;
            }
            // Keeps the preset so that each item starts again from it (see the loop's first line).
            // A per-item answer from the question dialog therefore never carries over to the next
            // template.
            eBehaviour eBehaveDefault = eBehave;
            // Item i of the list is matched by name to the first Template node carrying that name,
            // which is the node the list entry was made from.
            for (int i = 0; i < TemplatesList.Items.Count; i++)
            {
                eBehave = eBehaveDefault;
                if (TemplatesList.GetItemCheckState(i) == CheckState.Checked)
                {
                    string strNameToSubmit = (string)TemplatesList.Items[i];
                    System.Xml.XmlNode templateNode = FindTemplateNode(strNameToSubmit);
                    string strNameToVerify = strNameToSubmit;
                    // Returns -1 when no template of that name exists at the chosen location. Any
                    // other value is the key that an overwrite reuses.
                    int lTemplateKey = BomDbAccess.templateNameExists(eImportLocation, strNameToSubmit);
                    // Values used when an attribute is missing. If the attribute exists but is not
                    // numeric, int.TryParse writes 0, so nReportType or nCategory becomes 0 rather
                    // than -1.
                    int nReportType = -1;
                    string strDesignation = "?";
                    int nCategory = -1;
                    System.Xml.XmlAttribute attType = BomUtils.FindAttributeByName(templateNode.Attributes, "type");
                    if (attType != null) {
                        int.TryParse(attType.InnerXml, out nReportType);
                    }
                    attType = BomUtils.FindAttributeByName(templateNode.Attributes, "typeName");
                    if (attType != null) {
                        strDesignation = attType.InnerXml;
                    }
                    attType = BomUtils.FindAttributeByName(templateNode.Attributes, "Category");
                    if (attType != null) {
                        int.TryParse(attType.InnerXml, out nCategory);
                    }

                    bool bTemplateNameExistsAlready = -1 != lTemplateKey;

                    // Manage the import action
                    if (bTemplateNameExistsAlready)
                    {
                        if (bAskForEach)
                        {

                            // Finds the first free copy name, which the dialog offers as a
                            // suggestion. For example, if "Copy 1 Cost" is taken but "Copy 2 Cost"
                            // is not, the suggestion is "Copy 2 Cost".
                            string strQuestionSrc = (string)TemplatesList.Items[i];
                            int iQuestionId = 1;
                            strNameToSubmit = "Copy " + iQuestionId.ToString() + " " + strQuestionSrc;
                            while (-1 != BomDbAccess.templateNameExists(eImportLocation, strNameToSubmit))
                            {
                                iQuestionId++;
                                strNameToSubmit = "Copy " + iQuestionId.ToString() + " " + strQuestionSrc;
                            }

                            bool bOk = false;
                            // Shows the dialog again for as long as the user accepts a new name
                            // that is itself already taken. Skip and overwrite end the loop at
                            // once.
                            while (!bOk)
                            {
                                bOk = true;
                                frmQuestion1 form = new frmQuestion1(strNameToVerify, strNameToSubmit);
                                form.ShowDialog();
                                DialogResult enumDialogResult = form.ExitResult;
                                switch (enumDialogResult)
                                {
                                    case DialogResult.Cancel:
                                        {
                                            // Cancel closes the whole form and abandons the
                                            // remaining items. Templates imported earlier in the
                                            // loop stay saved.
                                            Close();
                                            return;
                                        }
                                    case DialogResult.Ignore:
                                        {
                                            eBehave = eBehaviour.kSkipImport;
                                            break;
                                        }
                                    case DialogResult.Yes:
                                        {
                                            eBehave = eBehaviour.kOverwriteOld;
                                            break;
                                        }
                                    case DialogResult.OK:
                                        {
                                            eBehave = eBehaviour.kCreateNew;
                                            if ( -1 != BomDbAccess.templateNameExists(eImportLocation, form.SuggestedName) )
                                            {
                                                bOk = false;
                                            }
                                            else
                                            {
                                                strNameToSubmit = form.SuggestedName;
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                        else
                        {
                            // Without the question dialog, only the create-new preset needs a free
                            // "Copy N" name. Skip and overwrite keep the original name.
                            if (eBehaviour.kCreateNew == eBehave)
                            {
                                string strQuestionSrc = (string)TemplatesList.Items[i];
                                int iQuestionId = 1;
                                strNameToSubmit = "Copy " + iQuestionId.ToString() + " " + strQuestionSrc;
                                while (-1 != BomDbAccess.templateNameExists(eImportLocation, strNameToSubmit))
                                {
                                    iQuestionId++;
                                    strNameToSubmit = "Copy " + iQuestionId.ToString() + " " + strQuestionSrc;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A name that does not exist yet is always created under its own name,
                        // even when the preset action is skip.
                        eBehave = eBehaviour.kCreateNew;
                    }

                    // The stored text is the template node's inner XML, prefixed with an XML
                    // declaration.
                    string strTemplateExact = "<?xml version=\"1.0\" encoding=\"utf-16\"?>"
                            + templateNode.InnerXml;
                    int nTemplateOption = 0;
                    string strTemplateInfo1 = "";
                    string strTemplateInfo2 = "";

                    switch (eBehave)
                    {
                        case eBehaviour.kOverwriteOld:
                            {
                                // Overwrite saves under the list entry's original name and passes
                                // the existing key lTemplateKey, so the existing template is
                                // replaced.
                                BomDbAccess.SaveTemplate(eImportLocation, strTemplateExact, nCategory, (string)TemplatesList.Items[i], lTemplateKey, nTemplateOption, strTemplateInfo1, strTemplateInfo2);
                                break;
                            }
                        case eBehaviour.kCreateNew:
                            {
                                // A new report type is created first. Its id is passed to
                                // SaveTemplate together with key -1, so the template is saved as a
                                // new record.
                                int nTypeId = BomDbAccess.CreateReportType(eImportLocation, nReportType, strDesignation, nCategory);
                                BomDbAccess.SaveTemplate(eImportLocation, strTemplateExact, nTypeId, strNameToSubmit, -1, nTemplateOption, strTemplateInfo1, strTemplateInfo2);
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Fills the list first. The project and advance locations are then enabled only when the
        /// database reports that mode or a project database is available.
        /// </summary>
        private void frmImportTemplates_Load(object sender, EventArgs e)
        {
            LoadAvailableTemplates();
            radioAdvance.Enabled = BomDbAccess.DSCMode;
            radioProject.Enabled = BomDbAccess.IsProjectDbAvailable;
        }

        /// <summary>
        /// Every failed check shows the same localized error, closes the form and returns, which
        /// leaves TemplatesList empty. Only XmlException is caught around Load.
        /// </summary>
        private void LoadAvailableTemplates()
        {
            string strErrorReadingTemplates = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27022);

            System.Xml.XmlDocument m_TemplateXmlDoc = new System.Xml.XmlDocument();
            // With a null XmlResolver, XmlDocument does not fetch external resources such as DTDs
            // that the file refers to.
            m_TemplateXmlDoc.XmlResolver = null;
            try
            {
                m_TemplateXmlDoc.Load(m_strFileName);
            }
            catch (System.Xml.XmlException e1)
            {
                MessageBox.Show(strErrorReadingTemplates + " - " + e1.Message);
                Close();
                return;
            }
            // "//Export" matches Export elements at any depth. Only the first match has its Type
            // attribute checked against the expected value.
            System.Xml.XmlNodeList exportNodeList = m_TemplateXmlDoc.SelectNodes("//Export");
            if (exportNodeList.Count == 0)
            {
                MessageBox.Show(strErrorReadingTemplates);
                Close();
                return;
            }
            System.Xml.XmlAttribute exportType = BomUtils.FindAttributeByName(exportNodeList[0].Attributes, "Type");
            if (exportType == null)
            {
                MessageBox.Show(strErrorReadingTemplates);
                Close();
                return;
            }
            if (exportType.Value != "Welvidex")
            {
                MessageBox.Show(strErrorReadingTemplates);
                Close();
                return;
            }

            // Names are added once each and start checked, so two Template nodes with the same
            // name give one entry. The import then uses the first of those nodes.
            TemplatesList.Items.Clear();

            // The Xml Template
            m_TemplateXmlList = m_TemplateXmlDoc.SelectNodes("//Template");

            foreach (System.Xml.XmlNode node in m_TemplateXmlList)
            {
                exportType = BomUtils.FindAttributeByName(node.Attributes, "name");
                if (exportType != null)
                {
                    if (!TemplatesList.Items.Contains(exportType.InnerText))
                    {
                        TemplatesList.Items.Add(exportType.InnerText, true);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by the name attribute that returns the first matching node. It returns
        /// null when no node matches.
        /// </summary>
        private System.Xml.XmlNode FindTemplateNode(string strName)
        {
            foreach (System.Xml.XmlNode node in m_TemplateXmlList)
            {
                System.Xml.XmlAttribute attName = BomUtils.FindAttributeByName(node.Attributes, "name");
                if (attName != null && attName.InnerText == strName)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Standard designer dispose. It releases the components container before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also hooks up Load, OK Click and CheckedChanged, and it starts with
        /// radioSkip, ckAskForEach and radioUser checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportTemplates));
            this.TemplatesList = new System.Windows.Forms.CheckedListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.groupAction = new System.Windows.Forms.GroupBox();
            this.radioOverwrite = new System.Windows.Forms.RadioButton();
            this.radioCreateNew = new System.Windows.Forms.RadioButton();
            this.radioSkip = new System.Windows.Forms.RadioButton();
            this.ckAskForEach = new System.Windows.Forms.CheckBox();
            this.groupImport = new System.Windows.Forms.GroupBox();
            this.radioAdvance = new System.Windows.Forms.RadioButton();
            this.radioProject = new System.Windows.Forms.RadioButton();
            this.radioUser = new System.Windows.Forms.RadioButton();
            this.labelSelection = new System.Windows.Forms.Label();
            this.groupAction.SuspendLayout();
            this.groupImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // TemplatesList
            // 
            this.TemplatesList.FormattingEnabled = true;
            resources.ApplyResources(this.TemplatesList, "TemplatesList");
            this.TemplatesList.Name = "TemplatesList";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // groupAction
            // 
            this.groupAction.Controls.Add(this.radioOverwrite);
            this.groupAction.Controls.Add(this.radioCreateNew);
            this.groupAction.Controls.Add(this.radioSkip);
            this.groupAction.Controls.Add(this.ckAskForEach);
            resources.ApplyResources(this.groupAction, "groupAction");
            this.groupAction.Name = "groupAction";
            this.groupAction.TabStop = false;
            // 
            // radioOverwrite
            // 
            resources.ApplyResources(this.radioOverwrite, "radioOverwrite");
            this.radioOverwrite.Name = "radioOverwrite";
            this.radioOverwrite.UseVisualStyleBackColor = true;
            // 
            // radioCreateNew
            // 
            resources.ApplyResources(this.radioCreateNew, "radioCreateNew");
            this.radioCreateNew.Name = "radioCreateNew";
            this.radioCreateNew.UseVisualStyleBackColor = true;
            // 
            // radioSkip
            // 
            resources.ApplyResources(this.radioSkip, "radioSkip");
            this.radioSkip.Checked = true;
            this.radioSkip.Name = "radioSkip";
            this.radioSkip.TabStop = true;
            this.radioSkip.UseVisualStyleBackColor = true;
            // 
            // ckAskForEach
            // 
            resources.ApplyResources(this.ckAskForEach, "ckAskForEach");
            this.ckAskForEach.Checked = true;
            this.ckAskForEach.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckAskForEach.Name = "ckAskForEach";
            this.ckAskForEach.UseVisualStyleBackColor = true;
            this.ckAskForEach.CheckedChanged += new System.EventHandler(this.ckAskForEach_CheckedChanged);
            // 
            // groupImport
            // 
            this.groupImport.Controls.Add(this.radioAdvance);
            this.groupImport.Controls.Add(this.radioProject);
            this.groupImport.Controls.Add(this.radioUser);
            resources.ApplyResources(this.groupImport, "groupImport");
            this.groupImport.Name = "groupImport";
            this.groupImport.TabStop = false;
            // 
            // radioAdvance
            // 
            resources.ApplyResources(this.radioAdvance, "radioAdvance");
            this.radioAdvance.Name = "radioAdvance";
            this.radioAdvance.UseVisualStyleBackColor = true;
            // 
            // radioProject
            // 
            resources.ApplyResources(this.radioProject, "radioProject");
            this.radioProject.Name = "radioProject";
            this.radioProject.TabStop = true;
            this.radioProject.UseVisualStyleBackColor = true;
            // 
            // radioUser
            // 
            resources.ApplyResources(this.radioUser, "radioUser");
            this.radioUser.Checked = true;
            this.radioUser.Name = "radioUser";
            this.radioUser.TabStop = true;
            this.radioUser.UseVisualStyleBackColor = true;
            // 
            // labelSelection
            // 
            resources.ApplyResources(this.labelSelection, "labelSelection");
            this.labelSelection.Name = "labelSelection";
            // 
            // frmImportTemplates
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.labelSelection);
            this.Controls.Add(this.groupImport);
            this.Controls.Add(this.groupAction);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.TemplatesList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmImportTemplates";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmImportTemplates_Load);
            this.groupAction.ResumeLayout(false);
            this.groupAction.PerformLayout();
            this.groupImport.ResumeLayout(false);
            this.groupImport.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
