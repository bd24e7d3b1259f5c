// Stands in for the host API's polygon interface (a DSCGEOMCOMLib.AugPolygon3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface IAugPolygon3d
    {
    }
}
