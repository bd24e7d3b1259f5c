// Stands in for the host geometry library's plane interface (DSCGEOMCOMLib.plane).
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("4d1c3a10-0009-4000-8000-000000000007"), System.Runtime.InteropServices.CoClass(typeof(planeClass))]
    public interface plane : IPlane
    {
        bool PointIsOnPlaneTol(IPoint3d point, double tolerance);

        /// <summary>The plane's unit normal.</summary>
        Vector3d Normal { get; }

        void CreateFromPointAndNormal(Point3d point, Vector3d normal);
    }
}
