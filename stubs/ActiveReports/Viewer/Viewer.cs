// Stand-in for DataDynamics.ActiveReports.Viewer.Viewer: a plain control showing the pages of a report document,
// one below the other, scaled to the control's width.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
    /// <summary>
    /// The ReportViewer, TableOfContents, TabTitleLength and Toolbar settings are only stored:
    /// unlike the real viewer, this stub draws no toolbar or contents pane and always stacks every
    /// page at control width, whatever ViewType or CurrentPage say.
    /// </summary>
    public class Viewer : UserControl
    {
        private DataDynamics.ActiveReports.Document.Document m_document = new DataDynamics.ActiveReports.Document.Document();
        private readonly Panel m_pages = new DoubleBufferedPanel();

        public Viewer()
        {
            AutoScroll = true;
            m_pages.Location = new Point(0, 0);
            m_pages.Paint += PaintPages;
            Controls.Add(m_pages);
            Resize += (s, e) => Relayout();
        }

        public DataDynamics.ActiveReports.Document.Document Document
        {
            get { return m_document; }
            set { m_document = value ?? new DataDynamics.ActiveReports.Document.Document(); Relayout(); }
        }

        public ReportViewerSettings ReportViewer { get; } = new ReportViewerSettings();
        public TableOfContents TableOfContents { get; } = new TableOfContents();
        public int TabTitleLength { get; set; }
        public Toolbar Toolbar { get; } = new Toolbar();

        private float Scale
        {
            get
            {
                float w = m_document.Pages.Count > 0 ? m_document.Pages[0].Width : 8.5f;
                return Math.Max(20f, (ClientSize.Width - 30) / Math.Max(1f, w));
            }
        }

        private void Relayout()
        {
            float h = 10;
            foreach (var p in m_document.Pages) h += p.Height * Scale + 10;
            m_pages.Size = new Size(Math.Max(1, ClientSize.Width - 20), (int)h);
            m_pages.Invalidate();
        }

        public override void Refresh()
        {
            Relayout();
            base.Refresh();
        }

        private void PaintPages(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.ControlDark);
            float y = 10;
            foreach (var p in m_document.Pages)
            {
                var r = new RectangleF(10, y, p.Width * Scale, p.Height * Scale);
                p.Draw(e.Graphics, r);
                y += r.Height + 10;
            }
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel() { DoubleBuffered = true; }
        }
    }
}
