// Stands in for the host API's point interface (coordinates of a DSCGEOMCOMLib.Point3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
    }
}
