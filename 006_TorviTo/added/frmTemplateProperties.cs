// The part's dialog of a template's properties: offered in the quick document manager, its example picture
// and its help text.
using System.Windows.Forms;

namespace TorviTo
{
    /// <summary>
    /// Dialog for editing a template's properties; the caller fills the three properties, shows the
    /// dialog, then reads them back.
    /// </summary>
    public class frmTemplateProperties : PlainDialog
    {
        private readonly CheckBox chkQuickDocMan = new CheckBox { Text = "Available in the quick document manager", Left = 10, Top = 10, Width = 360 };
        private readonly TextBox txtExample = new TextBox { Left = 130, Top = 40, Width = 240 };
        private readonly TextBox txtHelp = new TextBox { Left = 10, Top = 95, Width = 360, Height = 100, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public frmTemplateProperties() : base("Template properties", 380, 245)
        {
            Controls.Add(chkQuickDocMan);
            // Each label is placed level with its control: "Example picture:" at the example box's
            // Top of 40, and "Help text:" at 72, just above the help box at 95.
            AddLabel("Example picture:", 10, 40);
            Controls.Add(txtExample);
            AddLabel("Help text:", 10, 72);
            Controls.Add(txtHelp);
        }

        public bool AvailableInQuickDocMan
        {
            // The properties have no fields of their own and read and write the controls directly,
            // so they always give the current state of the dialog.
            get { return chkQuickDocMan.Checked; }
            set { chkQuickDocMan.Checked = value; }
        }

        public string ReportExample
        {
            get { return txtExample.Text; }
            // A null value is stored as an empty string, so the getter returns "" after null is
            // set.
            set { txtExample.Text = value ?? ""; }
        }

        public string HelpText
        {
            get { return txtHelp.Text; }
            set { txtHelp.Text = value ?? ""; }
        }
    }
}
