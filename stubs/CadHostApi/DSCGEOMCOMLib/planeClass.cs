// Stands in for the host geometry library's creatable plane class.
namespace DSCGEOMCOMLib
{
    public class planeClass : plane
    {
    }
}
