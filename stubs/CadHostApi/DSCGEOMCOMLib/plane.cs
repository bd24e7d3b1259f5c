// Stands in for the host geometry library's plane type (creatable; its coclass is planeClass).
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [ComImport, Guid("4d1c3a10-0009-4000-8000-000000000007"), CoClass(typeof(planeClass))]
    public interface plane : IPlane
    {
        bool PointIsOnPlaneTol(IPoint3d point, double tolerance);
    }
}
