// Stands in for the host geometry library's plane interface (DSCGEOMCOMLib.plane).
namespace DSCGEOMCOMLib
{
    public interface plane
    {
        /// <summary>The plane's unit normal.</summary>
        Vector3d Normal { get; }

        void CreateFromPointAndNormal(Point3d point, Vector3d normal);
    }
}
