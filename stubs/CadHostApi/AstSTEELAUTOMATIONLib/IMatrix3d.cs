// Stands in for the host API's matrix interface (a DSCGEOMCOMLib.Matrix3d).
namespace AstSTEELAUTOMATIONLib
{
    public interface IMatrix3d
    {
    }
}
