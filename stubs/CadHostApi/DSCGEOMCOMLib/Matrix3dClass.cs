// Stands in for the host geometry library's creatable matrix class.
namespace DSCGEOMCOMLib
{
    public class Matrix3dClass : Matrix3d
    {
    }
}
