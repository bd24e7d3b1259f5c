// Stands in for the host geometry library's creatable point class.
namespace DSCGEOMCOMLib
{
    public class Point3dClass : Point3d
    {
    }
}
