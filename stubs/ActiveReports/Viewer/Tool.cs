// Stand-in for the viewer toolbar's Tool of DataDynamics.ActiveReports.Viewer.Viewer.
namespace DataDynamics.ActiveReports.Viewer
{
    public class Tool
    {
        public int Id { get; set; }
        public bool Visible { get; set; }
    }
}
