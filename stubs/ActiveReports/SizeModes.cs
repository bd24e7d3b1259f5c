// Stand-in for DataDynamics.ActiveReports.SizeModes, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum SizeModes { Clip, Stretch, Zoom }
}
