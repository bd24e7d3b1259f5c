// Stand-in for the viewer's ReportViewer settings object of DataDynamics.ActiveReports.Viewer.Viewer.
using System.Drawing;

namespace DataDynamics.ActiveReports.Viewer
{
    public class ReportViewerSettings
    {
        public Color BackColor { get; set; }
        public int CurrentPage { get; set; }
        public int MultiplePageCols { get; set; }
        public int MultiplePageRows { get; set; }
        public ViewType ViewType { get; set; }
    }
}
