// Stands in for the host geometry library's creatable coordinate-system class.
namespace DSCGEOMCOMLib
{
    public class CS3dClass : CS3d
    {
    }
}
