// Stand-in for DataDynamics.ActiveReports.PageOrientation, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum PageOrientation { Default, Portrait, Landscape }
}
