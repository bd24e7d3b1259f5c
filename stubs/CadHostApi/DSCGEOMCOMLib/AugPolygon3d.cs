// Stands in for the host geometry library's polygon (a list of vertices).
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class AugPolygon3d : IAugPolygon3d
    {
        public List<Point3d> Vertices { get; } = new List<Point3d>();

        public void AppendVertex(IPoint3d Vertex)
        {
            var p = new Point3d();
            p.setFrom(Vertex);
            Vertices.Add(p);
        }

        public void TransformBy(IMatrix3d Matrix)
        {
            foreach (Point3d p in Vertices)
                p.TransformBy(Matrix);
        }
    }
}
