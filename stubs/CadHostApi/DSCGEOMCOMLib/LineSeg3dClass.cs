// Stands in for the host geometry library's line segment between two points.
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class LineSeg3dClass : LineSeg3d
    {
        public Point3dClass StartPoint { get; private set; } = new Point3dClass();
        public Point3dClass EndPoint { get; private set; } = new Point3dClass();

        public void CreateFromPoints_2(IPoint3d start, IPoint3d end)
        {
            StartPoint = new Point3dClass(start.x, start.y, start.z);
            EndPoint = new Point3dClass(end.x, end.y, end.z);
        }
    }
}
