// Stand-in for DataDynamics.ActiveReports.PictureAlignment, an enumeration of the report engine.
namespace DataDynamics.ActiveReports
{
    public enum PictureAlignment { TopLeft, TopRight, Center, BottomLeft, BottomRight }
}
