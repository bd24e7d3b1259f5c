// The part's dialog that picks the XSL transformation a template runs over the model extract, from the
// files in the XSL folder (AstRegistry.BOM_XSLTPath); the first entry means none.
using System;
using System.IO;
using System.Windows.Forms;

namespace TorviTo
{
    public class frmSelectXSLFile : PlainDialog
    {
        private const string NoFile = "(none)";
        private readonly ListBox lstFiles = new ListBox { Left = 10, Top = 30, Width = 300, Height = 180 };

        public frmSelectXSLFile(string xslFileName, bool editable) : base("XSL file", 320, 260)
        {
            AddLabel(DotNetRoots.AstRegistry.BOM_XSLTPath, 10, 6, 300);
            lstFiles.Items.Add(NoFile);
            try
            {
                foreach (string f in Directory.GetFiles(DotNetRoots.AstRegistry.BOM_XSLTPath, "*.xsl*"))
                    lstFiles.Items.Add(Path.GetFileName(f));
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            if (!string.IsNullOrEmpty(xslFileName) && !lstFiles.Items.Contains(xslFileName))
                lstFiles.Items.Add(xslFileName);
            lstFiles.SelectedItem = string.IsNullOrEmpty(xslFileName) ? NoFile : xslFileName;
            lstFiles.Enabled = editable;
            btnOK.Enabled = editable;
            Controls.Add(lstFiles);
        }

        public string XSLFileName
        {
            get
            {
                string s = lstFiles.SelectedItem as string;
                return s == null || s == NoFile ? "" : s;
            }
            set { lstFiles.SelectedItem = string.IsNullOrEmpty(value) ? NoFile : value; }
        }
    }
}
