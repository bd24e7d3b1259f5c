// Stand-in for DataDynamics.ActiveReports.Design.Toolbox.Toolbox: the list of control kinds the designer can add.
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design.Toolbox
{
    public class Toolbox : UserControl, ISupportInitialize
    {
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill };

        public Toolbox()
        {
            // Only three kinds are listed here; the ActiveReports toolbox offers more, such as
            // lines and subreports.
            m_list.Items.AddRange(new object[] { "Label", "TextBox", "Picture" });
            Controls.Add(m_list);
        }

        public string SelectedCategory { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
