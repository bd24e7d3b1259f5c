// Stand-in for DataDynamics.ActiveReports.Viewer.ViewType: how the viewer lays pages out.
namespace DataDynamics.ActiveReports.Viewer
{
    public enum ViewType { Normal, Continuous, MultiPage }
}
