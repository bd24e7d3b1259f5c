// Stands in for the host API's coordinate-system interface (a DSCGEOMCOMLib.CS3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface ICS3d
    {
        IPoint3d Origin { get; }
        IVector3d XAxis { get; }
        IVector3d YAxis { get; }
        IVector3d ZAxis { get; }
        IMatrix3d Matrix3d { get; }
    }
}
