/*
 * Dialog that shows the current project's model extracts as a three-level tree and hands the
 * chosen extract key back to the caller. The root node is the model name. Below it there is one
 * node per selection-application comment, and below each of those the extracts, labelled with the
 * string in column 1 of their row. The constructor builds the tree by joining the extracts table
 * to the selection-applications table on Key. Selecting a node rebuilds the detail list from the
 * same two tables. Delete removes the extract's file under an Extracts folder next to the model,
 * then its record, and then reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;

namespace TorviTo
{
    public class frmModelExtractSelection : Form
    {
        /// <summary>
        /// 0 means no extract was loaded. After fillTreeView it holds the key of the last extract
        /// added. OK replaces it with the selected extract's key, and Cancel leaves it unchanged.
        /// </summary>
        private int m_lModelExtractKey = 0;
        private string m_sModelName;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader runName;
        private System.Windows.Forms.ColumnHeader Details;
        private System.Windows.Forms.Button btnDelete;

        /// <summary>
        /// The model name must be stored before fillTreeView runs, because the root node is built
        /// from it.
        /// </summary>
        public frmModelExtractSelection(string strModelName)
        {
            InitializeComponent();


            // Get application icon from executable
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            LocalizeGui();

            m_sModelName = strModelName;
            fillTreeView();
        }

        private void LocalizeGui()
        {
            Text = AstCrtlDb.Instance.readGUI_PRP(27083);
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
            btnDelete.Text = AstCrtlDb.Instance.readGUI_PRP(27137);

        }

        /// <summary>
        /// Builds two-column label/value rows for the selected node. Level 0 shows only the model
        /// row. Level 1 adds the selection comment. Level 2 looks the extract up by key and adds
        /// its comment and two date fields. For a list 300 pixels wide, the columns get 100 and 195
        /// pixels.
        /// </summary>
        private void fillListView()
        {
            listView1.BeginUpdate();
            listView1.Clear();

            ColumnHeader header1 = new ColumnHeader();
            header1.Text = "";
            header1.Width = listView1.Width / 3;

            ColumnHeader header2 = new ColumnHeader();
            header2.Text = "";
            header2.Width = 2 * listView1.Width / 3 - 5;


            listView1.View = View.Details;
            listView1.LabelEdit = false;
            listView1.AllowColumnReorder = false;
            listView1.CheckBoxes = false;
            listView1.Alignment = ListViewAlignment.Left;
            listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            listView1.Columns.AddRange(new ColumnHeader[] {
  header1, header2});

            string[] s = new string[2];
            s[0] = AstCrtlDb.Instance.readGUI_PRP(27131);
            s[1] = m_sModelName;
            ListViewItem item = new ListViewItem(s);
            item.BackColor = Color.Beige;
            listView1.Items.Add(item);

            // Put an empty line below the model filename
            listView1.Items.Add(new ListViewItem());

            // Tag types depend on level: level 1 holds the comment string and level 2 holds the
            // int extract key. The casts below rely on this.
            int level = treeView1.SelectedNode.Level;
            if (level != 0)
            {
                //Extraction name
                string sExtractName = "";
                if (level == 1)
                {
                    sExtractName = (string)treeView1.SelectedNode.Tag;
                }
                else
                {
                    //Extraction name
                    int iKey = (int)treeView1.SelectedNode.Tag;


                    DataTable table = AstorCurrentProject.Instance.getModelExtractsTable();
                    // DataTable filter expression; key 42 gives "[Key]=42".
                    string strExpr = "[Key]=" + iKey.ToString();

                    DataRow[] rows = table.Select(strExpr);

                    if (rows.Length > 0)
                    {
                        string strCreateDate = (string)(rows[0][1]);
                        // The extract row's column 2 refers to a selection-applications row, whose
                        // column 1 is the comment shown.
                        int lModelSelectionKey = (int)(rows[0][2]);

                        //Selection comment
                        table = AstorCurrentProject.Instance.getModelSelectionApplicationsTable();
                        strExpr = "[Key]=" + lModelSelectionKey.ToString();
                        DataRow[] rowsSa = table.Select(strExpr);

                        if (rowsSa.Length > 0)
                        {
                            sExtractName = (string)(rowsSa[0][1]);
                        }
                    }
                }

                string[] sst = new string[2];
                sst[0] = AstCrtlDb.Instance.readGUI_PRP(27132);
                sst[1] = sExtractName;
                s = sst;
                item = new ListViewItem(s);
                item.BackColor = Color.Beige;
                listView1.Items.Add(item);

                // Put an empty line below "Extraction comment" or "Selection application"
                listView1.Items.Add(new ListViewItem());

                if (level == 2)
                {
                    //Creation date
                    int iKey = (int)treeView1.SelectedNode.Tag;

                    DataTable table = AstorCurrentProject.Instance.getModelExtractsTable();
                    string strExpr = "[Key]=" + iKey.ToString();

                    DataRow[] rows = table.Select(strExpr);

                    if (rows.Length > 0)
                    {
                        string[] ssu = new string[2];
                        ssu[0] = AstCrtlDb.Instance.readGUI_PRP(27133);
                        // Column 1 of the extract row is shown as the date, and the "Date" column
                        // below it as the time.
                        ssu[1] = (string)(rows[0][1]);
                        s = ssu;
                        item = new ListViewItem(s);
                        item.BackColor = Color.Beige;
                        listView1.Items.Add(item);

                        // Put an empty line below the "creation date"
                        listView1.Items.Add(new ListViewItem());

                        //Creation time
                        string[] tt = new string[2];
                        tt[0] = AstCrtlDb.Instance.readGUI_PRP(27134);
                        tt[1] = (rows[0]["Date"]).ToString();
                        s = tt;
                        item = new ListViewItem(s);
                        item.BackColor = Color.Beige;
                        listView1.Items.Add(item);
                    }


                }
            }
            listView1.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the tree from scratch. Extract rows are grouped under selection nodes that are
        /// looked up by their Name, so each comment appears once. Each extract node uses its
        /// column-1 string as Name, and the delete path is built from that Name.
        /// </summary>
        private void fillTreeView()
        {

            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();


            treeView1.Nodes.Add(m_sModelName, m_sModelName, 0, 0);
            treeView1.SelectedNode = treeView1.Nodes[0];

            // load all extract for the current model
            DataTable extractsTable = AstorCurrentProject.Instance.getModelExtractsTable();
            DataTable selectionTable = AstorCurrentProject.Instance.getModelSelectionApplicationsTable();
            foreach (DataRow row in extractsTable.Rows)
            {
                int iModelextractKey = (int)(row[0]);
                string strCreateDate = (string)(row[1]);
                int lModelSelectionKey = (int)(row[2]);


                //extraction comment
                string strExpr = "[Key]=" + lModelSelectionKey.ToString();
                DataRow[] rows = selectionTable.Select(strExpr);

                // Extract rows with no matching selection row are left out of the tree and do not
                // update the stored key.
                if (rows.Length != 0)
                {
                    string strSelectionComment = (string)(rows[0][1]);

                    TreeNode nodeSelection;

                    TreeNode[] foundNodes = treeView1.Nodes[0].Nodes.Find(strSelectionComment, true);
                    if (foundNodes.Length > 0)
                    {
                        nodeSelection = foundNodes[0];
                    }
                    else
                    {
                        nodeSelection = new TreeNode(strSelectionComment);
                        nodeSelection.Name = strSelectionComment;
                        nodeSelection.Tag = strSelectionComment;

                        treeView1.Nodes[0].Nodes.Add(nodeSelection);
                    }

                    TreeNode nodeExtract = new TreeNode(strCreateDate);
                    nodeExtract.Name = strCreateDate;
                    nodeExtract.Tag = iModelextractKey;

                    nodeSelection.Nodes.Add(nodeExtract);

                    // Each new extract becomes the selected node, so the last row loaded ends up
                    // selected.
                    treeView1.SelectedNode = nodeExtract;

                    m_lModelExtractKey = iModelextractKey;
                }


            }
            treeView1.ExpandAll();
            treeView1.EndUpdate();

            // With no extract at all, OK and Delete are both disabled. Otherwise only Delete is
            // enabled here, and OK keeps its current state.
            if (m_lModelExtractKey == 0)
            {
                btnOk.Enabled = false;
                btnDelete.Enabled = false;
            }
            else
            {
                btnDelete.Enabled = true;
            }
        }



        /// <summary>
        /// Only an extract node (level 2) changes the key; any other selection keeps the previous
        /// value. btnOk also has DialogResult.OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if ((treeView1.SelectedNode != null) && (treeView1.SelectedNode.Level == 2))
            {
                m_lModelExtractKey = (int)treeView1.SelectedNode.Tag;
            }


            this.Close();
        }


        /// <summary>
        /// Builds the path by dropping the model's extension and appending the node Name. For
        /// example, "C:\p\m.mdl" with node "x" gives "C:\p\m\Extracts\x".
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {

            if ((treeView1.SelectedNode != null) && (treeView1.SelectedNode.Level == 2))
            {
                int iKey = (int)treeView1.SelectedNode.Tag;

                //Extraction delete

                string ext = System.IO.Path.GetExtension(m_sModelName);
                string sPath = m_sModelName.Substring(0, m_sModelName.Length - ext.Length) + "\\Extracts\\" + treeView1.SelectedNode.Name;
                try
                {
                    // File.Delete does not throw when the file is already missing, so the record
                    // is still removed in that case. Any exception skips the record deletion and
                    // leaves the tree as it was.
                    System.IO.File.Delete(sPath);
                    if (!System.IO.File.Exists(sPath))
                    {
                        AstorCurrentProject.Instance.deleteModelExtract(iKey);
                        btnDelete.Enabled = false;
                        fillTreeView();
                    }
                }
                catch (Exception) { 
                }
            }
        }

        /// <summary>
        /// Refreshes the detail list and allows OK and Delete only while an extract node is
        /// selected.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            fillListView();

            bool bIsExtract = (treeView1.SelectedNode.Level == 2);
            btnDelete.Enabled = bIsExtract;
            btnOk.Enabled = bIsExtract;
        }

        /// <summary>
        /// Returns the selected extract key, or 0 if none was ever loaded.
        /// </summary>
        public int getModelExtractKey()
        {
            return m_lModelExtractKey;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It puts the tree and the list in the two panels of the split container
        /// and hooks up OK, Delete and AfterSelect.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModelExtractSelection));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listView1 = new System.Windows.Forms.ListView();
            this.runName = new System.Windows.Forms.ColumnHeader();
            this.Details = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listView1);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.runName,
            this.Details});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // runName
            // 
            resources.ApplyResources(this.runName, "runName");
            // 
            // Details
            // 
            resources.ApplyResources(this.Details, "Details");
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // frmModelExtractSelection
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModelExtractSelection";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
