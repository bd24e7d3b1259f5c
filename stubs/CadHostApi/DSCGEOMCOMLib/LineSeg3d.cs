// Stands in for the host geometry library's line-segment type (creatable; its coclass is LineSeg3dClass).
using System.Runtime.InteropServices;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("4d1c3a10-0009-4000-8000-000000000009"), CoClass(typeof(LineSeg3dClass))]
    public interface LineSeg3d
    {
        Point3dClass StartPoint { get; }
        Point3dClass EndPoint { get; }
    }
}
