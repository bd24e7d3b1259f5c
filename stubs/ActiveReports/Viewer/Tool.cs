// Stand-in for the viewer toolbar's Tool (shown or hidden) of DataDynamics.ActiveReports.Viewer.Viewer.
namespace DataDynamics.ActiveReports.Viewer
{
    public class Tool
    {
        public bool Visible { get; set; }
    }
}
