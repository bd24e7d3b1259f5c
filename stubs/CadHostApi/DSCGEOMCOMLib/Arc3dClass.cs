// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Arc3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>A full circle in the plane through its centre normal to its normal.</summary>
    public class Arc3dClass : Arc3d
    {
        private Point3dClass m_center = new Point3dClass();
        private Vector3dClass m_normal = new Vector3dClass(0, 0, 1);

        public Point3dClass Center { get { return m_center.Clone(); } }
        public Vector3dClass Normal { get { return m_normal.Clone(); } }
        public double Radius { get; private set; }

        public void CreateFromPointAndNormal(IPoint3d center, IVector3d normal, double radius)
        {
            m_center = new Point3dClass(center.x, center.y, center.z);
            m_normal = new Vector3dClass(normal.x, normal.y, normal.z).Normalize();
            Radius = radius;
        }

        /// <summary>The circle through three points.</summary>
        public void CreateFromPoints(IPoint3d start, IPoint3d mid, IPoint3d end)
        {
            var a = new Point3dClass(start.x, start.y, start.z);
            var ab = new Point3dClass(mid.x, mid.y, mid.z).Subtract(a);
            var ac = new Point3dClass(end.x, end.y, end.z).Subtract(a);
            var n = ab.CrossProduct(ac);
            double nn = n.DotProduct(n);
            if (nn < 1e-12) throw new ArgumentException("The three points are in line.");
            var toCentre = n.CrossProduct(ab).Multiply(ac.DotProduct(ac)).Add(ac.CrossProduct(n).Multiply(ab.DotProduct(ab))).Multiply(1 / (2 * nn));
            CreateFromPointAndNormal(a.Clone().Add(toCentre), n, toCentre.Length);
        }

        public Point3dArrayClass IntersectCurve(ICurve3d other)
        {
            var r = new Point3dArrayClass();
            if (other is Line3dClass) foreach (var p in IntersectLine((Line3dClass)other)) r.Add(p);
            return r;
        }

        internal List<Point3dClass> IntersectLine(Line3dClass line)
        {
            var res = new List<Point3dClass>();
            var plane = new planeClass();
            plane.CreateFromPointAndNormal(m_center, m_normal);
            var o = line.Origin.Project(plane, m_normal);
            var d = line.Direction.Project(plane);
            if (d.Length < 1e-12) return res;
            d.Normalize();
            var f = o.Subtract(m_center);
            double b = f.DotProduct(d), c = f.DotProduct(f) - Radius * Radius, disc = b * b - c;
            if (disc < 0) return res;
            foreach (double t in new[] { -b - Math.Sqrt(disc), -b + Math.Sqrt(disc) })
                res.Add(o.Clone().Add(d.Clone().Multiply(t)));
            return res;
        }

        internal List<Point3dClass> IntersectPlane(IPlane plane)
        {
            var res = new List<Point3dClass>();
            var dir = m_normal.CrossProduct(plane.Normal);
            if (dir.Length < 1e-12) return res;
            var arcPlane = new planeClass();
            arcPlane.CreateFromPointAndNormal(m_center, m_normal);
            IPoint3d p;
            var third = new planeClass();
            third.CreateFromPointAndNormal(m_center, dir);
            if (!arcPlane.intersectWithPlanes(plane, third, out p)) return res;
            var line = new Line3dClass();
            line.CreateFromVectorAndPoint(p, dir);
            return IntersectLine(line);
        }
    }
}
