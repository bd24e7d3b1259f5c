/*
 * Lets the user pick report templates from a copy of the caller's tree and writes the chosen ones
 * into an XML export file. The constructor clones the caller's nodes and the Load handler puts
 * them into ReportList. Adding a node records its text in ExportList and its template id and
 * report location in a dictionary keyed by that text. Removing a node deletes it from both places.
 * OK reads each recorded template back from its location, copies its layout XML into the export
 * document, writes the file as UTF-16 and saves the path in the application settings for next
 * time.
 */
namespace TorviTo
{
    using DotNetRoots.DatabaseAccess;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    public class frmExportTemplates : Form
    {
        private Button btnCancel;
        private Button btnLeft;
        private Button btnOk;
        private Button btnRight;
        /// <summary>
        /// Lists the names of the selected templates; its items mirror the keys of
        /// m_SelectedIDsDSNDic. Because the list is sorted, its order can differ from the order in
        /// which templates were added.
        /// </summary>
        public ListBox ExportList;
        private IContainer components;
        private Label lblSelected;
        private Label lblTemplates;
        private string m_modelDirectory;
        private string m_modelName;
        private string m_strPathExport;
        /// <summary>
        /// Keyed by node text, so two templates with the same text cannot both be selected.
        /// </summary>
        private Dictionary<string, BomIDsDSNPair> m_SelectedIDsDSNDic;
        /// <summary>
        /// Holds the cloned nodes until the Load handler adds them to ReportList.
        /// </summary>
        private TreeNode[] m_TreeNodes;
        private TreeView ReportList;

        /// <summary>
        /// Nodes are cloned because a TreeNode can belong to only one tree; the copies leave the
        /// caller's tree unchanged. The last export path from the settings becomes the save
        /// dialog's initial file name.
        /// </summary>
        public frmExportTemplates(string modelDirectory, string modelName, TreeNodeCollection nodes, ImageList imgLayout)
        {
            this.m_modelDirectory = modelDirectory;
            this.m_modelName = modelName;
            this.m_strPathExport = Properties.Settings.Default.PathExport;
            this.InitializeComponent();
            base.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.ReportList.ImageList = imgLayout;
            this.ReportList.Nodes.Clear();
            this.m_TreeNodes = new TreeNode[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                this.m_TreeNodes[i] = (TreeNode)nodes[i].Clone();
            }
            this.m_SelectedIDsDSNDic = new Dictionary<string, BomIDsDSNPair>();
            this.LocalizeGui();
        }

        /// <summary>
        /// Also handles a double-click on ReportList. Only a node at tree level 3 is added; its Tag
        /// must hold an integer template id, or int.Parse throws.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.ReportList.SelectedNode;
            if (selectedNode != null)
            {
                // Root nodes are skipped, and getNodeReportLocation would return -1 for them
                // anyway.
                if (selectedNode.Parent == null)
                {
                    return;
                }
                // Ignores a node whose text is already listed; without this check the dictionary
                // Add below would throw on the duplicate key.
                foreach (string selectedTemp in this.ExportList.Items)
                {
                    if (selectedTemp == selectedNode.Text)
                    {
                        return;
                    }
                }
                if (selectedNode.Level == 3)
                {
                    this.ExportList.Items.Add(selectedNode.Text);
                    this.m_SelectedIDsDSNDic.Add(selectedNode.Text, new BomIDsDSNPair(int.Parse(selectedNode.Tag.ToString()), getNodeReportLocation(selectedNode)));
                }
            }
            // Reached also when nothing was selected or the node was not at level 3, so OK stays
            // enabled as long as anything is listed.
            if (this.ExportList.Items.Count > 0)
            {
                this.btnOk.Enabled = true;
            }
        }

        /// <summary>
        /// Writes an &lt;Export Type="Welvidex"&gt; root with one &lt;Templates&gt; element, holding
        /// a &lt;Template&gt; for each selected template that is valid and holds its layout node.
        /// Other templates are skipped without notice. Nothing is written if the save dialog is
        /// cancelled.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            XmlDocument document;
            SaveFileDialog dialog2 = new SaveFileDialog();
            dialog2.FileName = this.m_strPathExport;
            dialog2.Filter = "Advance exports (*.temp)|*.temp|All files (*.*)|*.*";
            dialog2.CheckFileExists = false;
            if (dialog2.ShowDialog() == DialogResult.OK)
            {
                this.m_strPathExport = dialog2.FileName;
                document = new XmlDocument();
                // The document has an Export root with a single Templates child, which receives
                // one Template element per exported template.
                XmlNode element = document.CreateNode("element", "Export", "");
                XmlAttribute node = document.CreateAttribute("Type");
                node.InnerXml = "Welvidex";
                element.Attributes.Append(node);
                XmlNode newChild = document.CreateNode("element", "Templates", "");
                element.AppendChild(newChild);
                foreach (KeyValuePair<string, BomIDsDSNPair> pair in this.m_SelectedIDsDSNDic)
                {
                    // Loads each selected template from its stored id and location; -1 is passed
                    // as the third argument.
                    BomTemplate template = new BomTemplate(pair.Value.id, pair.Value.dsn, -1, this.m_modelDirectory, this.m_modelName);
                    if (template.isValid)
                    {
                        XmlNode node3 = document.CreateNode("element", "Template", "");
                        XmlAttribute attribute2 = document.CreateAttribute("name");
                        attribute2.Value = template.TemplateRunName;
                        node3.Attributes.Append(attribute2);
                        attribute2 = document.CreateAttribute("type");
                        // The template's type id and name, and its category key, are looked up in
                        // the database from the template's location and key.
                        BomDbKeyNamePair typeOfTemplate = BomDbAccess.getTypeOfTemplate(template.Location, template.TemplateKey);
                        attribute2.InnerXml = typeOfTemplate.id.ToString();
                        node3.Attributes.Append(attribute2);
                        attribute2 = document.CreateAttribute("typeName");
                        attribute2.InnerXml = typeOfTemplate.Name.ToString();
                        node3.Attributes.Append(attribute2);
                        attribute2 = document.CreateAttribute("Category");
                        attribute2.InnerXml = BomDbAccess.getCategoryKeyOfTemplate(template.Location, template.TemplateKey).ToString();
                        node3.Attributes.Append(attribute2);
                        XmlNode oldChild = null;
                        XmlNode node5 = null;
                        // Layout definitions of the DStV kind are read from a DStV node, and all
                        // others from an ActiveReportsLayout node.
                        if (template.IsDstvTemplate)
                        {
                            oldChild = template.ReportDefinitionXml.SelectSingleNode("DStV");
                            node5 = document.CreateNode("element", "DStV", "");
                            if (oldChild != null)
                            {
                                // Setting InnerXml to the source node's OuterXml parses a copy of
                                // it into this document, since a node from another XmlDocument
                                // cannot be appended directly; the wrapper element only holds that
                                // copy.
                                node5.InnerXml = oldChild.OuterXml;
                            }
                        }
                        else
                        {
                            oldChild = template.ReportDefinitionXml.SelectSingleNode("ActiveReportsLayout");
                            node5 = document.CreateNode("element", "ActiveReportsLayout2", "");
                            if (oldChild != null)
                            {
                                node5.InnerXml = oldChild.OuterXml;
                            }
                        }
                        // The copied layout node becomes the Template's only child; a template
                        // with no matching layout node is left out of the file.
                        if (node5.FirstChild != null)
                        {
                            node3.AppendChild(node5.FirstChild);
                            newChild.AppendChild(node3);
                        }
                        // AppendChild on a node that is already a child moves it to the end, so
                        // Templates remains the root's only child.
                        element.AppendChild(newChild);
                    }
                }
                document.AppendChild(element);
                // XmlTextWriter with Encoding.Unicode writes the file as UTF-16 and overwrites any
                // file already at that path.
                XmlWriter w = new XmlTextWriter(this.m_strPathExport, Encoding.Unicode);
                document.WriteTo(w);
                w.Flush();
                w.Close();
                // The path is saved only after a successful write, so the next dialog opens on the
                // last exported file.
                Properties.Settings.Default.PathExport = this.m_strPathExport;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Also handles a double-click on ExportList. After a removal the first remaining item is
        /// selected, so repeated clicks keep removing; OK is disabled once the list is empty.
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            if (this.ExportList.SelectedItem != null)
            {
                this.m_SelectedIDsDSNDic.Remove(this.ExportList.SelectedItem.ToString());
                this.ExportList.Items.Remove(this.ExportList.SelectedItem);
                if (this.ExportList.Items.Count > 0)
                {
                    this.ExportList.SelectedIndex = 0;
                }
                else
                {
                    this.btnOk.Enabled = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cloned nodes are added here rather than in the constructor, once the form is
        /// loading.
        /// </summary>
        private void frmExportTemplates_Load(object sender, EventArgs e)
        {
            this.ReportList.Nodes.Clear();
            this.ReportList.Nodes.AddRange(this.m_TreeNodes);
        }

        /// <summary>
        /// Returns the report location stored in the Tag of the node's root, parsed as an integer
        /// and cast to eReportLocation; a null or root node gives -1.
        /// </summary>
        private static eReportLocation getNodeReportLocation(TreeNode curSel)
        {
            int num = -1;
            if (curSel != null)
            {
                int level = curSel.Level;
                if (level >= 1)
                {
                    TreeNode parent;
                    // Walks up the parents until level 0; for a level-3 node whose root has Tag
                    // "2" the result is (eReportLocation)2.
                    for (parent = curSel; parent.Level > 0; parent = parent.Parent)
                    {
                    }
                    num = int.Parse(parent.Tag.ToString());
                }
            }
            return (eReportLocation)num;
        }

        /// <summary>
        /// The tree and the list are wired to the add and remove handlers by double-click as well
        /// as by the arrow buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmExportTemplates));
            this.ReportList = new TreeView();
            this.ExportList = new ListBox();
            this.lblTemplates = new Label();
            this.lblSelected = new Label();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.btnRight = new Button();
            this.btnLeft = new Button();
            base.SuspendLayout();
            this.ReportList.HideSelection = false;
            manager.ApplyResources(this.ReportList, "ReportList");
            this.ReportList.Name = "ReportList";
            this.ReportList.DoubleClick += new EventHandler(this.btnLeft_Click);
            this.ExportList.FormattingEnabled = true;
            manager.ApplyResources(this.ExportList, "ExportList");
            this.ExportList.Name = "ExportList";
            this.ExportList.Sorted = true;
            this.ExportList.DoubleClick += new EventHandler(this.btnRight_Click);
            manager.ApplyResources(this.lblTemplates, "lblTemplates");
            this.lblTemplates.Name = "lblTemplates";
            manager.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnOk.DialogResult = DialogResult.OK;
            manager.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            manager.ApplyResources(this.btnRight, "btnRight");
            this.btnRight.ForeColor = SystemColors.Control;
            this.btnRight.Name = "btnRight";
            this.btnRight.UseVisualStyleBackColor = false;
            this.btnRight.Click += new EventHandler(this.btnRight_Click);
            this.btnLeft.BackColor = SystemColors.Control;
            manager.ApplyResources(this.btnLeft, "btnLeft");
            this.btnLeft.ForeColor = SystemColors.Control;
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.UseVisualStyleBackColor = false;
            this.btnLeft.Click += new EventHandler(this.btnLeft_Click);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.lblSelected);
            base.Controls.Add(this.lblTemplates);
            base.Controls.Add(this.btnRight);
            base.Controls.Add(this.btnLeft);
            base.Controls.Add(this.ExportList);
            base.Controls.Add(this.ReportList);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmExportTemplates";
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.frmExportTemplates_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void LocalizeGui()
        {
            this.lblTemplates.Text = AstCrtlDb.Instance.readGUI_PRP(27078);
            this.lblSelected.Text = AstCrtlDb.Instance.readGUI_PRP(27079);
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27080);
            this.btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            this.btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
        }

        /// <summary>
        /// Pairs a template id, taken from a level-3 node's Tag, with the report location taken
        /// from its root node's Tag.
        /// </summary>
        internal class BomIDsDSNPair
        {
            public int id;
            public eReportLocation dsn;

            public BomIDsDSNPair(int _id, eReportLocation _dsn)
            {
                this.id = _id;
                this.dsn = _dsn;
            }
        }
    }
}
