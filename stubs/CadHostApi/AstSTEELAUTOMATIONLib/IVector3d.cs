// Stands in for the host API's vector interface (components of a DSCGEOMCOMLib.Vector3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface IVector3d
    {
        double x { get; set; }
        double y { get; set; }
        double z { get; set; }
    }
}
