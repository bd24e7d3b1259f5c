// The part's question asked when an imported template's name exists already: skip it (Ignore), overwrite the
// existing one (Yes), import it under the suggested new name (OK), or stop the import (Cancel).
using System.Windows.Forms;

namespace TorviTo
{
    public class frmQuestion1 : PlainDialog
    {
        private readonly TextBox txtName = new TextBox { Left = 10, Top = 55, Width = 400 };
        private readonly Button btnSkip = new Button { Text = "Skip", DialogResult = DialogResult.Ignore, Width = 80 };
        private readonly Button btnOverwrite = new Button { Text = "Overwrite", DialogResult = DialogResult.Yes, Width = 80 };

        public frmQuestion1(string existingName, string suggestedName) : base("Import templates", 420, 120)
        {
            AddLabel("A template named \"" + existingName + "\" exists already. Import it under this name:", 10, 10, 400).Height = 36;
            txtName.Text = suggestedName ?? "";
            Controls.Add(txtName);
            btnOK.Text = "New name";
            pnlButtons.Controls.Add(btnOverwrite);
            pnlButtons.Controls.Add(btnSkip);
            ExitResult = DialogResult.Cancel;
            FormClosed += (s, e) => ExitResult = DialogResult;
        }

        /// <summary>How the dialog was left: Cancel, Ignore (skip), Yes (overwrite) or OK (new name).</summary>
        public DialogResult ExitResult { get; private set; }

        public string SuggestedName
        {
            get { return txtName.Text.Trim(); }
        }
    }
}
