/*
 * Shows a dialog that exports the parent viewer's report document in one of six formats, using the
 * ActiveReports export classes. Picking a format in the combo box creates a fresh export object,
 * which the property grid then edits directly. OK asks for a target file, passes the parent's
 * report document to that object, and closes the form. The parent viewer must be set, through Show
 * or ParentFrm, before OK is pressed, because both the default file name and the report come from
 * it.
 */
namespace TorviTo
{
    using DataDynamics.ActiveReports.Export.Html;
    using DataDynamics.ActiveReports.Export.Pdf;
    using DataDynamics.ActiveReports.Export.Rtf;
    using DataDynamics.ActiveReports.Export.Text;
    using DataDynamics.ActiveReports.Export.Tiff;
    using DataDynamics.ActiveReports.Export.Xls;
    using DotNetRoots.DatabaseAccess;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class frmExport : Form
    {
        private Button btnCancel;
        private Button btnHTMLFolder;
        private Button btnOK;
        private Button btnPDFFileName;
        private CheckBox chkCreateFrames;
        private CheckBox chkExportBookmarks;
        private CheckBox chkHTMLIncludeHtmlHeader;
        private CheckBox chkHTMLIncludePageMargins;
        private CheckBox chkHTMLRemoveVerticalSpace;
        private CheckBox chkMultiPageOutput;
        private CheckBox chkPDFShowBookmarks;
        private ComboBox cboExportFormat;
        private ComboBox cboHTMLBookMark;
        private ComboBox cboHTMLCharSet;
        private ComboBox cboPDFVersion;
        private IContainer components;
        private SaveFileDialog dlgSaveFile;
        /// <summary>
        /// Holds the export object for the selected format, typed as object so that btnOK_Click can
        /// dispatch on its runtime type; it stays null until a format name matches one of the cases
        /// in cboExportFormat_SelectedIndexChanged.
        /// </summary>
        private object exportComponent;
        private Label lblDescription;
        private Label lblExport;
        private Label lblExportFormat;
        private Label lblExportOptions;
        private Label lblHTMLBookMArk;
        private Label lblHTMLCharset;
        private Label lblHTMLFolder;
        private Label lblHTMLTitle;
        private Label lblPDFFilename;
        private Label lblPDFVersion;
        private CheckedListBox lstFonts;
        private Panel pBanner;
        private TextBox txtHTMLFolder;
        private TextBox txtHTMLTitle;
        private TextBox txtPDFFilename;
        /// <summary>
        /// The viewer whose report is exported; it also supplies the default file name and initial
        /// directory for the save dialog.
        /// </summary>
        private frmViewerForm _Parent;
        private PropertyGrid pgOptions;

        public frmExport()
        {
            this.InitializeComponent();
            base.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.LocalizeGui();
            // Selecting an index raises cboExportFormat_SelectedIndexChanged, so an export object
            // is created before the form is shown.
            this.cboExportFormat.SelectedIndex = 1;
            // Items are removed from the highest index down, so each removal leaves the lower
            // indices it targets unchanged; removing 5, 3, 2 and 0 leaves two of the six formats.
            if (LicenseUtility.IsEducational)
            {
                this.cboExportFormat.Items.RemoveAt(5);
                this.cboExportFormat.Items.RemoveAt(3);
                this.cboExportFormat.Items.RemoveAt(2);
                this.cboExportFormat.Items.RemoveAt(0);
            }
        }

        private void LocalizeGui()
        {
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27099);
            this.btnOK.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            this.btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
            this.lblExport.Text = AstCrtlDb.Instance.readGUI_PRP(27100);
            this.lblDescription.Text = AstCrtlDb.Instance.readGUI_PRP(27101);
            this.lblExportFormat.Text = AstCrtlDb.Instance.readGUI_PRP(27109);
            this.lblExportOptions.Text = AstCrtlDb.Instance.readGUI_PRP(27102);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Runs the export chosen by the runtime type of exportComponent; if none of the six types
        /// match, nothing is written and the form still closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string fileName;
            // Every path through this block ends in the finally, so the cursor is reset and the
            // form is closed even after a cancelled save dialog or a handled IOException.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.exportComponent is HtmlExport)
                {
                    HtmlExport htmlExport = this.exportComponent as HtmlExport;
                    fileName = this.PromptSaveFile("HTML Files", ".html");
                    htmlExport.Export(this.ParentFrm.GetReportDoc, fileName);
                }
                else if (this.exportComponent is PdfExport)
                {
                    PdfExport pdfExport = this.exportComponent as PdfExport;
                    fileName = this.PromptSaveFile("Portable Document Format", ".pdf");
                    pdfExport.Export(this.ParentFrm.GetReportDoc, fileName);
                }
                else if (this.exportComponent is RtfExport)
                {
                    RtfExport rtfExport = this.exportComponent as RtfExport;
                    fileName = this.PromptSaveFile("Rich Text Format", ".rtf");
                    rtfExport.Export(this.ParentFrm.GetReportDoc, fileName);
                }
                else if (this.exportComponent is TextExport)
                {
                    TextExport textExport = this.exportComponent as TextExport;
                    fileName = this.PromptSaveFile("Plain Text Format", ".txt");
                    // Text output uses the platform's default encoding rather than one chosen in
                    // the property grid.
                    textExport.Encoding = Encoding.Default;
                    textExport.Export(this.ParentFrm.GetReportDoc, fileName);
                }
                else if (this.exportComponent is TiffExport)
                {
                    TiffExport tiffExport = this.exportComponent as TiffExport;
                    fileName = this.PromptSaveFile("TIFF Format", ".tiff");
                    tiffExport.Export(this.ParentFrm.GetReportDoc, fileName);
                }
                else if (this.exportComponent is XlsExport)
                {
                    // The current culture is cloned so that it can be restored exactly after the
                    // number format is swapped for the one kept in BomUtils during the spreadsheet
                    // export.
                    CultureInfo currentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                    Thread.CurrentThread.CurrentCulture.NumberFormat = BomUtils.m_OriginalNumberFormat;
                    try
                    {
                        XlsExport xlsExport = this.exportComponent as XlsExport;
                        fileName = this.PromptSaveFile("Excel File Format", ".xls");
                        xlsExport.Export(this.ParentFrm.GetReportDoc, fileName);
                    }
                    finally
                    {
                        // Restoring in finally keeps the swapped number format from leaking to the
                        // rest of the thread, even if the dialog is cancelled or the export
                        // throws.
                        Thread.CurrentThread.CurrentCulture = currentCulture;
                    }
                }
            }
            catch (UserCanceledDialogException)
            {
                // Thrown by PromptSaveFile when the dialog is not confirmed; the outer finally
                // still runs and closes the form.
                return;
            }
            catch (IOException exception)
            {
                // A failed write shows a localized error message; other exception types are not
                // caught here.
                Console.WriteLine(exception.ToString());
                string message = AstCrtlDb.Instance.readGUI_PRP(27103);
                string caption = AstCrtlDb.Instance.readGUI_PRP(27104);
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                base.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                base.Close();
            }
        }

        /// <summary>
        /// Maps the displayed format name to a new export object, so each change of format discards
        /// the options set on the previous one.
        /// </summary>
        private void cboExportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            string text;
            // Only these six exact names are matched; any other text leaves exportComponent as it
            // was, and the grid keeps showing that object.
            if ((text = this.cboExportFormat.SelectedItem.ToString()) != null)
            {
                switch (text)
                {
                    case "Text":
                        this.exportComponent = new TextExport();
                        break;
                    case "Portable Document Format (PDF)":
                        this.exportComponent = new PdfExport();
                        break;
                    case "Rich Text Format (RTF)":
                        this.exportComponent = new RtfExport();
                        break;
                    case "Microsoft Excel WorkSheet (XLS)":
                        // Spreadsheet export starts with vertical-space removal and automatic row
                        // heights switched on; the user can still change both in the grid.
                        this.exportComponent = new XlsExport
                        {
                            RemoveVerticalSpace = true,
                            AutoRowHeight = true
                        };
                        break;
                    case "HTML":
                        this.exportComponent = new HtmlExport();
                        break;
                    case "Tagged Image Format (TIF)":
                        this.exportComponent = new TiffExport();
                        break;
                }
            }
            // The property grid edits exportComponent in place, so changes made there are the
            // settings used by btnOK_Click.
            this.pgOptions.SelectedObject = this.exportComponent;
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
        /// The six format names come from resource strings, and their order sets the indices that
        /// the constructor selects and removes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(frmExport));
            this.pBanner = new Panel();
            this.lblDescription = new Label();
            this.lblExport = new Label();
            this.cboExportFormat = new ComboBox();
            this.lblExportFormat = new Label();
            this.lblExportOptions = new Label();
            this.dlgSaveFile = new SaveFileDialog();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.chkExportBookmarks = new CheckBox();
            this.chkPDFShowBookmarks = new CheckBox();
            this.lstFonts = new CheckedListBox();
            this.cboPDFVersion = new ComboBox();
            this.lblPDFVersion = new Label();
            this.lblPDFFilename = new Label();
            this.btnPDFFileName = new Button();
            this.txtPDFFilename = new TextBox();
            this.chkHTMLRemoveVerticalSpace = new CheckBox();
            this.chkMultiPageOutput = new CheckBox();
            this.chkHTMLIncludePageMargins = new CheckBox();
            this.chkCreateFrames = new CheckBox();
            this.chkHTMLIncludeHtmlHeader = new CheckBox();
            this.cboHTMLBookMark = new ComboBox();
            this.lblHTMLBookMArk = new Label();
            this.cboHTMLCharSet = new ComboBox();
            this.lblHTMLCharset = new Label();
            this.txtHTMLTitle = new TextBox();
            this.lblHTMLTitle = new Label();
            this.btnHTMLFolder = new Button();
            this.lblHTMLFolder = new Label();
            this.txtHTMLFolder = new TextBox();
            this.pgOptions = new PropertyGrid();
            this.pBanner.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.pBanner, "pBanner");
            this.pBanner.BackColor = Color.White;
            this.pBanner.Controls.Add(this.lblDescription);
            this.pBanner.Controls.Add(this.lblExport);
            this.pBanner.Name = "pBanner";
            manager.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            manager.ApplyResources(this.lblExport, "lblExport");
            this.lblExport.Name = "lblExport";
            manager.ApplyResources(this.cboExportFormat, "cboExportFormat");
            this.cboExportFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExportFormat.Items.AddRange(new object[] { manager.GetString("cboExportFormat.Items"), manager.GetString("cboExportFormat.Items1"), manager.GetString("cboExportFormat.Items2"), manager.GetString("cboExportFormat.Items3"), manager.GetString("cboExportFormat.Items4"), manager.GetString("cboExportFormat.Items5") });
            this.cboExportFormat.Name = "cboExportFormat";
            this.cboExportFormat.SelectedIndexChanged += new EventHandler(this.cboExportFormat_SelectedIndexChanged);
            manager.ApplyResources(this.lblExportFormat, "lblExportFormat");
            this.lblExportFormat.Name = "lblExportFormat";
            manager.ApplyResources(this.lblExportOptions, "lblExportOptions");
            this.lblExportOptions.Name = "lblExportOptions";
            this.dlgSaveFile.FileName = "ReportExport";
            manager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            manager.ApplyResources(this.chkExportBookmarks, "chkExportBookmarks");
            this.chkExportBookmarks.Name = "chkExportBookmarks";
            manager.ApplyResources(this.chkPDFShowBookmarks, "chkPDFShowBookmarks");
            this.chkPDFShowBookmarks.Name = "chkPDFShowBookmarks";
            manager.ApplyResources(this.lstFonts, "lstFonts");
            this.lstFonts.Name = "lstFonts";
            manager.ApplyResources(this.cboPDFVersion, "cboPDFVersion");
            this.cboPDFVersion.Name = "cboPDFVersion";
            manager.ApplyResources(this.lblPDFVersion, "lblPDFVersion");
            this.lblPDFVersion.Name = "lblPDFVersion";
            manager.ApplyResources(this.lblPDFFilename, "lblPDFFilename");
            this.lblPDFFilename.Name = "lblPDFFilename";
            manager.ApplyResources(this.btnPDFFileName, "btnPDFFileName");
            this.btnPDFFileName.Name = "btnPDFFileName";
            manager.ApplyResources(this.txtPDFFilename, "txtPDFFilename");
            this.txtPDFFilename.Name = "txtPDFFilename";
            manager.ApplyResources(this.chkHTMLRemoveVerticalSpace, "chkHTMLRemoveVerticalSpace");
            this.chkHTMLRemoveVerticalSpace.Name = "chkHTMLRemoveVerticalSpace";
            manager.ApplyResources(this.chkMultiPageOutput, "chkMultiPageOutput");
            this.chkMultiPageOutput.Name = "chkMultiPageOutput";
            manager.ApplyResources(this.chkHTMLIncludePageMargins, "chkHTMLIncludePageMargins");
            this.chkHTMLIncludePageMargins.Name = "chkHTMLIncludePageMargins";
            manager.ApplyResources(this.chkCreateFrames, "chkCreateFrames");
            this.chkCreateFrames.Name = "chkCreateFrames";
            manager.ApplyResources(this.chkHTMLIncludeHtmlHeader, "chkHTMLIncludeHtmlHeader");
            this.chkHTMLIncludeHtmlHeader.Name = "chkHTMLIncludeHtmlHeader";
            manager.ApplyResources(this.cboHTMLBookMark, "cboHTMLBookMark");
            this.cboHTMLBookMark.Name = "cboHTMLBookMark";
            manager.ApplyResources(this.lblHTMLBookMArk, "lblHTMLBookMArk");
            this.lblHTMLBookMArk.Name = "lblHTMLBookMArk";
            manager.ApplyResources(this.cboHTMLCharSet, "cboHTMLCharSet");
            this.cboHTMLCharSet.Name = "cboHTMLCharSet";
            manager.ApplyResources(this.lblHTMLCharset, "lblHTMLCharset");
            this.lblHTMLCharset.Name = "lblHTMLCharset";
            manager.ApplyResources(this.txtHTMLTitle, "txtHTMLTitle");
            this.txtHTMLTitle.Name = "txtHTMLTitle";
            manager.ApplyResources(this.lblHTMLTitle, "lblHTMLTitle");
            this.lblHTMLTitle.Name = "lblHTMLTitle";
            manager.ApplyResources(this.btnHTMLFolder, "btnHTMLFolder");
            this.btnHTMLFolder.Name = "btnHTMLFolder";
            manager.ApplyResources(this.lblHTMLFolder, "lblHTMLFolder");
            this.lblHTMLFolder.Name = "lblHTMLFolder";
            manager.ApplyResources(this.txtHTMLFolder, "txtHTMLFolder");
            this.txtHTMLFolder.Name = "txtHTMLFolder";
            manager.ApplyResources(this.pgOptions, "pgOptions");
            this.pgOptions.LineColor = SystemColors.ScrollBar;
            this.pgOptions.Name = "pgOptions";
            base.AcceptButton = this.btnOK;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.pgOptions);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.lblExportOptions);
            base.Controls.Add(this.lblExportFormat);
            base.Controls.Add(this.cboExportFormat);
            base.Controls.Add(this.pBanner);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmExport";
            base.ShowInTaskbar = false;
            this.pBanner.ResumeLayout(false);
            this.pBanner.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Configures the shared save dialog for one format and returns the chosen path; a cancel
        /// is turned into an exception so that btnOK_Click needs no separate check for each format.
        /// </summary>
        private string PromptSaveFile(string caption, string fileExtension)
        {
            // For caption "HTML Files" and extension ".html" the filter becomes "HTML Files
            // (*.html)|*.html", a single entry.
            this.dlgSaveFile.Filter = string.Format(CultureInfo.CurrentCulture, "{0} (*{1})|*{1}", new object[] { caption, fileExtension });
            // The suggested name is the parent's file name plus the format's extension, e.g. a
            // base name "Plan" gives "Plan.pdf".
            this.dlgSaveFile.FileName = this.ParentFrm.getFileNameWithoutExtension() + fileExtension;
            this.dlgSaveFile.FilterIndex = 0;
            this.dlgSaveFile.RestoreDirectory = true;
            this.dlgSaveFile.DefaultExt = fileExtension;
            this.dlgSaveFile.InitialDirectory = this.ParentFrm.getBomDirectory();
            // Any result other than OK, including closing the dialog, counts as a cancel.
            if (this.dlgSaveFile.ShowDialog() != DialogResult.OK)
            {
                throw new UserCanceledDialogException();
            }
            return this.dlgSaveFile.FileName;
        }

        /// <summary>
        /// The parent is stored before the form appears, so ParentFrm is set before OK can be
        /// clicked; the form is shown modelessly.
        /// </summary>
        public void Show(frmViewerForm parent)
        {
            this._Parent = parent;
            base.Show();
        }

        public frmViewerForm ParentFrm
        {
            get
            {
                return this._Parent;
            }
            set
            {
                this._Parent = value;
            }
        }

        /// <summary>
        /// Used only to carry a cancelled save dialog out of PromptSaveFile to btnOK_Click.
        /// </summary>
        private class UserCanceledDialogException : ApplicationException
        {
            public UserCanceledDialogException()
            {
            }
        }
    }
}
