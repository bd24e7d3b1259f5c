/*
 * Shows a bill-of-materials result in one of two modes: an ActiveReports viewer for .rdf report
 * documents, or a read-only rich text box for plain-text Dstv output. The form is built either
 * from a file path, where the extension picks the mode, or from a BomTemplate run, where the
 * template supplies the mode, the in-memory content and a default save path. Load calls
 * LoadDocument and then UpdateUI, and Open repeats that pair after switching files. Saving writes
 * the file, records template runs in the database and then drops the template, so the form acts as
 * a plain file viewer from then on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.ActiveReports.Export.Rtf;
using DataDynamics.ActiveReports.Export.Text;
using DataDynamics.ActiveReports.Export.Html;
using DataDynamics.ActiveReports.Export.Tiff;
using DataDynamics.ActiveReports.Export.Xls;

namespace TorviTo
{
    public class frmViewerForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// True selects text mode; every extension other than .rdf counts as Dstv.
        /// </summary>
        bool m_bIsDstv = true;
        /// <summary>
        /// Set only when SaveReport hits an exception while writing; FormClosing reads it to keep
        /// the form open.
        /// </summary>
        bool m_bSaveFailed = false;
        string m_ViewerName = "";
        /// <summary>
        /// Non-null only while the form shows an unsaved template run; a successful save or Open
        /// clears it.
        /// </summary>
        BomTemplate m_Template = null;
		/// <summary>
		/// Path of the last successful save, null until one happens.
		/// </summary>
		string m_strSavedFileFullPath; 
		public string SavedFileFullPath {
			get { return m_strSavedFileFullPath; }
			set { m_strSavedFileFullPath = value; }
		}
		/// <summary>
		/// File on display and default save target; stays empty when the path-based constructor
		/// gets a missing file.
		/// </summary>
		string m_strFilePath = "";
        private System.ComponentModel.IContainer components;
        public DataDynamics.ActiveReports.Viewer.Viewer viewer1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
		private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripExport;
        private System.Windows.Forms.RichTextBox richTextBox1;

        public frmViewerForm(string _filePath)
        {
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            LocalizeGui();

            // With a missing file the path stays empty and the mode stays Dstv, so Load shows an
            // empty text box with Save and Export disabled.
            if (false == File.Exists(_filePath)) return;

            m_strFilePath = _filePath;

            string ext = Path.GetExtension(m_strFilePath);
            // For example "a.RDF" matches ignoring case and gives report mode, while "a.dat" or a
            // name without extension gives Dstv mode.
            m_bIsDstv = (0 == String.Compare(ext, ".rdf", StringComparison.InvariantCultureIgnoreCase)) ? false : true;
        }

		public frmViewerForm(BomTemplate _template)
		{
			InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            LocalizeGui();
			
			m_Template = _template;
			m_bIsDstv = m_Template.IsDstvTemplate;
			// For example ModelDirectory "C:\M", ModelName "P1", run "R" and Dstv extension "dat"
			// give "C:\M\P1\Dstv\R.dat", otherwise "C:\M\P1\BOM\R.rdf"; the content itself comes
			// from the template, not this file.
			m_strFilePath = m_Template.ModelDirectory + "\\" + m_Template.ModelName;
			
			if (true == m_bIsDstv)
			{
				m_strFilePath = m_strFilePath + "\\Dstv\\" + m_Template.TemplateRunName + "." + m_Template.m_DstvTemplate.Extension;
			}
			else 
			{
				m_strFilePath = m_strFilePath + "\\BOM\\" + m_Template.TemplateRunName + ".rdf";
			}
		}

        /// <summary>
        /// Exactly one of the two views is visible, and Export appears only in report mode.
        /// </summary>
        void UpdateUI()
        {
            viewer1.Visible = (false == m_bIsDstv);
            richTextBox1.Visible = (true == m_bIsDstv);
            toolStripExport.Visible = (false == m_bIsDstv);

            UpdateWindowName();
        }

        void LocalizeGui()
        {
            // Captions are read by numeric id from the localization database; the viewer name is
            // also used as the title and message caption.
            m_ViewerName = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27084); // Pt_BomViewer
            this.toolStripExport.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(24120); // Export
            this.toolStripButtonSave.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27106); // Save
            this.toolStripButtonOpen.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27105); // Open
        }

        /// <summary>
        /// A template run is titled by its run name; otherwise the title shows the path, and with
        /// no path Save and Export are disabled.
        /// </summary>
        void UpdateWindowName()
        {
            if (null == m_Template)
            {
                if (String.IsNullOrEmpty(m_strFilePath))
                {
                    this.Text = m_ViewerName;
                    this.toolStripButtonSave.Enabled = false;
                    this.toolStripExport.Enabled = false;
                }
                else
                {
                    this.Text = m_ViewerName + " - [" + m_strFilePath + "]";
                    toolStripButtonSave.Enabled = true;
                    toolStripExport.Enabled = true;
                }
            }
            else
            {
                this.Text = m_Template.TemplateRunName;
                toolStripButtonSave.Enabled = true;
                toolStripExport.Enabled = true;
            }
        }

        private void ViewerForm_Load(System.Object sender, System.EventArgs e)
        {
            LoadDocument();
            UpdateUI();
        }

        private void LoadDocument()
        {
            // Without a template nothing loads unless the file exists; with a template the file
            // need not exist because the content is held in memory.
            if ((null == m_Template) && ((String.IsNullOrEmpty(m_strFilePath))|| (false == File.Exists(m_strFilePath)))) return;

            // Any exception while loading is caught and ignored, leaving the view as it was.
            try
            {
				if (true == m_bIsDstv)
				{
					if (null == m_Template)
                    {
                        richTextBox1.LoadFile(m_strFilePath, RichTextBoxStreamType.PlainText);
                    }
					else 
					{
                        richTextBox1.Text = m_Template.m_strDstvResult;
					}
                    richTextBox1.Update();	
				}
				else 
				{
					if (null == m_Template)
					{
						this.viewer1.Document.Load(m_strFilePath);
						this.viewer1.Document.Printer.PaperKind = System.Drawing.Printing.PaperKind.Custom; //size of report is defined in rpx file
					}
					else
					{
						// The viewer takes over the template's document object, so GetReportDoc
						// and Save then work on it.
						viewer1.Document = m_Template.ARDocument;
					}	
					
					this.viewer1.Update();
				}				
            }
            catch
            {
            }
        }

		/// <summary>
		/// Returns an empty string when the path is empty or Path rejects it; Open uses the result
		/// as its starting folder.
		/// </summary>
		public string getBomDirectory()
		{
			string strDirectory = "";
			if (false == String.IsNullOrEmpty(m_strFilePath))
			{
				try
				{
					strDirectory = Path.GetDirectoryName(m_strFilePath);
				}
				catch (Exception)
				{ }
			}
			return strDirectory;
		}

		/// <summary>
		/// Same guards as getBomDirectory, returning an empty string on an empty or rejected path.
		/// </summary>
		public string getFileNameWithoutExtension()
		{
			string strFileName = "";
			if (false == String.IsNullOrEmpty(m_strFilePath))
			{
				try
				{
					strFileName = Path.GetFileNameWithoutExtension(m_strFilePath);
				}
				catch (Exception)
				{ }
			}
			return strFileName;
		}

		private void frmViewerForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            // Only template-backed forms prompt; after a successful save the template is null, so
            // closing no longer asks.
            if (null == m_Template) return;
			
			DialogResult dlgRes;
            string strMSgTitle = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27084); // ID_UTIL_BOM's title 
            string strMSgBody = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27110); // Save current report?'
            dlgRes = MessageBox.Show(strMSgBody, strMSgTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);	
			
			switch(dlgRes)
			{
			case DialogResult.Yes:
				// If the save dialog is dismissed, m_bSaveFailed stays false and the form closes
				// without saving.
				this.SaveReport();
				// A failed save keeps the form open so the report is not lost.
				if (m_bSaveFailed) e.Cancel = true;
				break;
			case DialogResult.No:
				break;
			case DialogResult.Cancel:
				e.Cancel = true;
				break;
			}
		}

        private void SaveReport()
        {
            // Reset first so a failure from an earlier attempt cannot block closing.
            m_bSaveFailed = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.SupportMultiDottedExtensions = true;
            saveFileDialog.FileName = m_strFilePath;
            if (m_bIsDstv)
            {
                saveFileDialog.Filter = @"(*.dat)|*.dat|(*.kni)|*.kni|(*.txt)|*.txt|All Dstv files(*.dat;*.kni;*.txt)|*.dat;*.kni;*.txt";
            }
            else
            {
                saveFileDialog.Filter = @"Bom Files (*.rdf)|*.rdf";
            }

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                try
                {
					string strFilePath = saveFileDialog.FileName;
					string strOnlyFileName = Path.GetFileNameWithoutExtension(strFilePath);
	
					//change file's length if it's too long
					if (strOnlyFileName.Length > 45)
					{
						// Example: "C:\r\" plus a 50-character name plus ".rdf" has length 59;
						// start is 5+45=50 and length 59-50-4=5, so the name is cut to 45
						// characters and ".rdf" is kept.
						int nStartIndex = strFilePath.LastIndexOf(strOnlyFileName) + 45; 
						int nLength = strFilePath.Length - nStartIndex - 4; //4 for the extension including its dot
						strFilePath = strFilePath.Remove(nStartIndex, nLength); 
						
					}
					
					if (m_bIsDstv)
					{
                        richTextBox1.SaveFile(strFilePath, RichTextBoxStreamType.PlainText);
					}
					else 
					{
						// Report files always end up with the .rdf extension, appended when the
						// chosen name lacks it.
						if (false == strFilePath.EndsWith(".rdf"))
						{
							strFilePath = strFilePath + ".rdf";
						}
						//save as RDF
						viewer1.Document.Save(strFilePath, DataDynamics.ActiveReports.Document.RdfFormat.ARNet);
					}

                    // Must run before m_Template is cleared, since SaveReportToDatabase returns at
                    // once when there is no template.
                    SaveReportToDatabase(strFilePath);
					
					//save current file
					this.m_strSavedFileFullPath = strFilePath;
                    // Clearing the template turns the form into a file viewer: the title shows the
                    // path, later saves skip the database and closing no longer prompts.
                    this.m_Template = null;
                    this.m_strFilePath = strFilePath;
                    this.UpdateWindowName();
                }
                catch (Exception ex)
                {
                    m_bSaveFailed = true;
                    MessageBox.Show(ex.Message, m_ViewerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
	
        /// <summary>
        /// Looks up a project template by run name, where -1 means none; if absent it copies the
        /// report type into the project and saves the template definition, then records the report
        /// file name against the model extract key.
        /// </summary>
        void SaveReportToDatabase(string strFullPathFileName)
        {
            if (null == m_Template) return;

            //split file to path and name
            int nStartIndex = strFullPathFileName.LastIndexOf('\\');
            // With no backslash LastIndexOf returns -1, so Substring(0) keeps the whole string.
            string strFileName = strFullPathFileName.Substring(nStartIndex + 1);

            int nTemplateKey = BomDbAccess.templateNameExists(eReportLocation.kProject, m_Template.TemplateRunName);
            if (nTemplateKey == -1)
            {
                int nReportType = BomDbAccess.saveReportTypeToProject(m_Template.Location, m_Template.TemplateKey);
                nTemplateKey = BomDbAccess.SaveTemplate(eReportLocation.kProject, m_Template.ReportDefinitionXml.InnerXml, nReportType, m_Template.TemplateRunName , -1, m_Template.AvailableInQuickDocMan, m_Template.ExamplePicture, m_Template.HelpText);
            }

            BomDbAccess.SaveReport(-1, m_Template.ModelExtractKey, nTemplateKey, strFileName);
        }

        /// <summary>
        /// Returns whatever document the viewer holds: the one loaded from file, the template's, or
        /// the empty designer default.
        /// </summary>
        public DataDynamics.ActiveReports.Document.Document GetReportDoc
        {
            get
            {
                return this.viewer1.Document;
            }
        }

        private void toolStripExport_Click(object sender, EventArgs e)
        {
            // Export applies only to reports; the button is also hidden in Dstv mode.
            if (true == m_bIsDstv) return;

            frmExport frmExport = new frmExport();
            frmExport.ParentFrm = this;
            frmExport.ShowDialog();
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Starts in the current file's folder, or the dialog's default folder when that is
            // empty.
            openFileDialog.InitialDirectory = this.getBomDirectory();
            openFileDialog.FileName = "";
            openFileDialog.Filter = @"All BOM Files (*.rdf;*.dat;*.kni;*.txt)|*.rdf;*.dat;*.kni;*.txt|Bom Files (*.rdf)|*.rdf|Dstv Files (*.dat;*.kni;*.txt)|*.dat;*.kni;*.txt";

            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                m_strFilePath = openFileDialog.FileName;
                string ext = Path.GetExtension(m_strFilePath);
                // The mode is derived again from the extension and the template dropped, so title,
                // Save and closing treat the result as a plain file.
                m_bIsDstv = (0 == String.Compare(ext, ".rdf", StringComparison.InvariantCultureIgnoreCase)) ? false : true;
                m_Template = null;
                LoadDocument();
                UpdateUI();
            }
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            SaveReport();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies their resources, keeps the text box read-only and wires the
        /// button Click, Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewerForm));
            this.viewer1 = new DataDynamics.ActiveReports.Viewer.Viewer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripExport = new System.Windows.Forms.ToolStripButton();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewer1
            // 
            resources.ApplyResources(this.viewer1, "viewer1");
            this.viewer1.BackColor = System.Drawing.SystemColors.Control;
            this.viewer1.Document = new DataDynamics.ActiveReports.Document.Document("ARNet Document");
            this.viewer1.Name = "viewer1";
            this.viewer1.ReportViewer.BackColor = System.Drawing.SystemColors.Control;
            this.viewer1.ReportViewer.CurrentPage = 0;
            this.viewer1.ReportViewer.MultiplePageCols = 3;
            this.viewer1.ReportViewer.MultiplePageRows = 2;
            this.viewer1.ReportViewer.ViewType = DataDynamics.ActiveReports.Viewer.ViewType.Normal;
            this.viewer1.TableOfContents.Text = "Table Of Contents";
            this.viewer1.TableOfContents.Width = 200;
            this.viewer1.TabTitleLength = 35;
            this.viewer1.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripExport});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripButtonOpen.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripExport
            // 
            this.toolStripExport.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripExport, "toolStripExport");
            this.toolStripExport.Name = "toolStripExport";
            this.toolStripExport.Click += new System.EventHandler(this.toolStripExport_Click);
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // frmViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewer1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmViewerForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmViewerForm_FormClosing);
            this.Load += new System.EventHandler(this.ViewerForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
