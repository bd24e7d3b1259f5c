// Stands in for the host geometry library's circular arc through three points.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Arc3d
    {
        public Point3d StartPoint { get; } = new Point3d();
        public Point3d EndPoint { get; } = new Point3d();
        public Point3d Center { get; } = new Point3d();
        public double Radius { get; private set; }

        public void CreateFromPoints(IPoint3d Start, IPoint3d Mid, IPoint3d End)
        {
            StartPoint.setFrom(Start);
            EndPoint.setFrom(End);
            var a = new Point3d(); a.setFrom(Start);
            var u = new Point3d(); u.setFrom(Mid);
            Vector3d ab = u.Subtract(a);
            var c = new Point3d(); c.setFrom(End);
            Vector3d ac = c.Subtract(a);
            Vector3d n = ab.CrossProduct(ac);
            double nn = n.DotProduct(n);
            if (nn < 1e-12)
                throw new ArgumentException("The three points are in line.");
            Vector3d t1 = n.CrossProduct(ab); t1.Multiply(ac.DotProduct(ac));
            Vector3d t2 = ac.CrossProduct(n); t2.Multiply(ab.DotProduct(ab));
            var centre = new Vector3d();
            centre.Create((t1.x + t2.x) / (2 * nn), (t1.y + t2.y) / (2 * nn), (t1.z + t2.z) / (2 * nn));
            Center.setFrom(a);
            Center.Add(centre);
            Radius = centre.Length;
        }
    }
}
