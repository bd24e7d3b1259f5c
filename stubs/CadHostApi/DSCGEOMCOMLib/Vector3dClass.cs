// Stands in for the host geometry library's creatable vector class.
namespace DSCGEOMCOMLib
{
    public class Vector3dClass : Vector3d
    {
    }
}
