// Stands in for the host API's line interface (a DSCGEOMCOMLib.Line3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface ILine3d
    {
        IPoint3d Origin { get; }
        IVector3d Direction { get; }
    }
}
