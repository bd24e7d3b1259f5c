// Stand-in for the viewer's toolbar of DataDynamics.ActiveReports.Viewer.Viewer: its font and its tools by id.
using System.Drawing;

namespace DataDynamics.ActiveReports.Viewer
{
    public class Toolbar
    {
        public Font Font { get; set; }
        public ToolsCollection Tools { get; } = new ToolsCollection();
    }
}
