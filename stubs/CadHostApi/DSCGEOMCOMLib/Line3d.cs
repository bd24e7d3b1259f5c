// Stands in for the host geometry library's infinite line (origin and direction).
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Line3d : ILine3d
    {
        public Point3d Origin { get; } = new Point3d();
        public Vector3d Direction { get; } = new Vector3d();

        IPoint3d ILine3d.Origin { get { return Origin; } }
        IVector3d ILine3d.Direction { get { return Direction; } }

        public void CreateFromPoints(IPoint3d Start, IPoint3d End)
        {
            Origin.setFrom(Start);
            Direction.Create(End.x - Start.x, End.y - Start.y, End.z - Start.z);
        }

        public void CreateFromVectorAndPoint(IPoint3d Point, IVector3d Vector)
        {
            Origin.setFrom(Point);
            Direction.setFrom(Vector);
        }
    }
}
