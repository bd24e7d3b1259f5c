// Stands in for the host geometry library's bounding box (minimum and maximum point).
namespace DSCGEOMCOMLib
{
    public class Extents
    {
        public Point3d MinPoint { get; } = new Point3d();
        public Point3d MaxPoint { get; } = new Point3d();
    }
}
