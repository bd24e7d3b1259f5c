/*
 * Wraps a report viewer in a user control that can be hosted as an ActiveX control through COM.
 * The registration hooks add ActiveX keys under the class's CLSID key and remove that whole key on
 * unregistration. Once built, the control hides one toolbar tool. Special key-press characters
 * sent to it either reload the viewer document from a file path or refresh the viewer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DataDynamics.ActiveReports.Viewer;
using DataDynamics.ActiveReports.Document;
using DotNetRoots;
using System.IO;

namespace ReportViewerAccessor
{
    /// <summary>
    /// ReportViewerAccessorControl.
    /// </summary>
    [Guid("E6C84034-DF5C-49F1-8965-CEEB6233DE71")]
    [ComVisible(true)]
    public class ReportViewerAccessorControl : System.Windows.Forms.UserControl, IReportViewerAccessor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Created in InitializeComponent, so it is null until the constructor has called that
        /// method.
        /// </summary>
        public DataDynamics.ActiveReports.Viewer.Viewer reportViewer;

        /// <summary>
        /// Called during COM registration; ctrlKey is opened writable and used without a null
        /// check, so the CLSID key must already be present when this runs.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction()]
        private static void ComRegister(System.Type t)
        {
            // Register the control for COM Interop
            string ctrlKeyName = @"CLSID\" + t.GUID.ToString("B");

            Microsoft.Win32.RegistryKey ctrlKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ctrlKeyName, true);

            try
            {
                // Mark the class as an ActiveX control
                ctrlKey.CreateSubKey("Control").Close();
                // Create "MiscStatus" key
                Microsoft.Win32.RegistryKey key = ctrlKey.CreateSubKey("MiscStatus");
                try
                {
                    key.SetValue("", "131457");
                }
                finally
                {
                    // Close "MiscStatus" key
                    key.Close();
                }

                // Create "TypeLib" key
                key = ctrlKey.CreateSubKey("TypeLib");
                try
                {
                    // TypeLib points at the type library GUID derived from this assembly.
                    Guid libId = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(t.Assembly);

                    key.SetValue("", libId.ToString("B"));
                }
                finally
                {
                    // Close "TypeLib" key
                    key.Close();
                }

                // Create "Version" key
                key = ctrlKey.CreateSubKey("Version");
                try
                {
                    System.Version v = t.Assembly.GetName().Version;
                    string version = string.Format("{0}.{1}", v.Major, v.Minor);
                    if (version == "0.0")
                    {
                        version = "1.0";
                    }
                    key.SetValue("", version);
                }
                finally
                {
                    // Close "Version" key
                    key.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Close control key
                ctrlKey.Close();
            }
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        private static void ComUnregister(System.Type t)
        {
            // Unregister the control from COM Interop.
            String ctrlKeyName = @"CLSID\" + t.GUID.ToString("B");
            // Removes the whole CLSID key with all the subkeys written by ComRegister;
            // DeleteSubKeyTree throws if the key does not exist.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(ctrlKeyName);
        }
        public ReportViewerAccessorControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Must follow InitializeComponent, which creates the viewer and its toolbar; hides the
            // tool with id 6.
            this.reportViewer.Toolbar.Tools.ToolById(6).Visible = false;
        }

        public void LoadReport(string strFullPathReportName)
        {

        }

        public void ShowReport()
        {
            // Only makes the viewer visible; it does not load a document.
            this.reportViewer.Show();
        }

        /// <summary>
        /// Reloads the viewer file into the document or refreshes the viewer.
        /// </summary>
        /// <param name="sender">
        ///     The source that raised the event.
        /// </param>
        /// <param name="e">
        ///     A <see cref="System.Windows.Forms.KeyPressEventArgs"/> that contains the data for this event.
        /// </param>
        private void ReportViewerAccessorControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            string filename = AstRegistry.BOM_RdfViewerFileName;
            // Character 0xFF loads the document from the viewer file name, but only for a rooted
            // path to an existing file; anything else leaves the current document in place.
            if (e.KeyChar == (char)0xFF)//0xFF, 'ÿ'
            {
                if (Path.IsPathRooted(filename) && File.Exists(filename))
                {
                    reportViewer.Document.Load(filename);
                }
            }
            else if (e.KeyChar == (char)0x100)
            {
                // Character 0x100 only redraws the viewer; any other character is ignored.
                reportViewer.Refresh();
            }

        } //ReportViewerAccessorControl_KeyPress

        /// <summary>
        /// Disposes the designer container here; base.Dispose disposes the child controls,
        /// including reportViewer.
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer = new DataDynamics.ActiveReports.Viewer.Viewer();
            this.SuspendLayout();
            // 
            // reportViewer
            // 
            this.reportViewer.BackColor = System.Drawing.SystemColors.Control;
            this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer.Document = new DataDynamics.ActiveReports.Document.Document("ARNet Document");
            this.reportViewer.Location = new System.Drawing.Point(0, 0);
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.ReportViewer.BackColor = System.Drawing.SystemColors.Control;
            this.reportViewer.ReportViewer.CurrentPage = 0;
            this.reportViewer.ReportViewer.MultiplePageCols = 3;
            this.reportViewer.ReportViewer.MultiplePageRows = 2;
            this.reportViewer.ReportViewer.ViewType = DataDynamics.ActiveReports.Viewer.ViewType.Normal;
            this.reportViewer.Size = new System.Drawing.Size(686, 674);
            this.reportViewer.TabIndex = 2;
            this.reportViewer.TableOfContents.Text = "Table Of Contents";
            this.reportViewer.TableOfContents.Width = 200;
            this.reportViewer.TabTitleLength = 35;
            this.reportViewer.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            // 
            // ReportViewerAccessorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reportViewer);
            this.Name = "ReportViewerAccessorControl";
            this.Size = new System.Drawing.Size(686, 674);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ReportViewerAccessorControl_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion


    }

}
