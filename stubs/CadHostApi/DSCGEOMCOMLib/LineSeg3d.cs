// Stands in for the host geometry library's line segment.
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class LineSeg3d
    {
        public Point3d StartPoint { get; } = new Point3d();
        public Point3d EndPoint { get; } = new Point3d();

        public void CreateFromPoints_2(IPoint3d Start, IPoint3d End)
        {
            StartPoint.setFrom(Start);
            EndPoint.setFrom(End);
        }
    }
}
