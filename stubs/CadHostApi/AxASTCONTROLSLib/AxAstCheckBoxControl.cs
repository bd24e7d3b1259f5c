// Stand-in for the CAD host's ActiveX check box (AxASTCONTROLSLib.AxAstCheckBoxControl) as a plain check box.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstCheckBoxControl : UserControl, ISupportInitialize
    {
        private readonly CheckBox m_box = new CheckBox();

        public AxAstCheckBoxControl()
        {
            m_box.Dock = DockStyle.Fill;
            m_box.CheckedChanged += (s, e) => OnClick(e);
            Controls.Add(m_box);
        }

        /// <summary>
        /// Only stored here and never read, whereas an AxHost wrapper restores the ActiveX
        /// control's saved state from it.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public bool Value
        {
            get { return m_box.Checked; }
            set { m_box.Checked = value; }
        }

        public override string Text
        {
            get { return m_box.Text; }
            set { m_box.Text = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
