// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Arc3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>A full circle in the plane through its centre normal to its normal.</summary>
    public class Arc3dClass : IArc3d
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
