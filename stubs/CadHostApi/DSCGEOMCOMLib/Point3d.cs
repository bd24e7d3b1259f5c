// Stands in for the host geometry library's point interface (DSCGEOMCOMLib.Point3d).
namespace DSCGEOMCOMLib
{
    public interface Point3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
    }
}
