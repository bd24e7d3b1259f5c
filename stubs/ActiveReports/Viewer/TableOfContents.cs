// Stand-in for the viewer's table-of-contents pane settings of DataDynamics.ActiveReports.Viewer.Viewer.
namespace DataDynamics.ActiveReports.Viewer
{
    public class TableOfContents
    {
        public string Text { get; set; }
        public int Width { get; set; }
    }
}
