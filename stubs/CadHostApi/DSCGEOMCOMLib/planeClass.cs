// Stand-in for the CAD host geometry type DSCGEOMCOMLib.planeClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class planeClass : IPlane, plane
    {
        private Point3dClass m_point = new Point3dClass();
        private Vector3dClass m_normal = new Vector3dClass(0, 0, 1);

        public Point3dClass PointOnPlane { get { return m_point.Clone(); } }
        Vector3d plane.Normal { get { return Normal; } }
        void plane.CreateFromPointAndNormal(Point3d point, Vector3d normal) { CreateFromPointAndNormal(point, normal); }
        public Vector3dClass Normal { get { return m_normal.Clone(); } }

        public void CreateFromPointAndNormal(IPoint3d point, IVector3d normal)
        {
            m_point = new Point3dClass(point.x, point.y, point.z);
            m_normal = new Vector3dClass(normal.x, normal.y, normal.z).Normalize();
        }

        /// <summary>Signed distance, positive on the side the normal points to.</summary>
        public double get_DistanceTo(IPoint3d p)
        {
            return (p.x - m_point.x) * m_normal.x + (p.y - m_point.y) * m_normal.y + (p.z - m_point.z) * m_normal.z;
        }

        public bool PointIsOnPlaneTol(IPoint3d p, double tolerance) { return Math.Abs(get_DistanceTo(p)) <= tolerance; }

        public void Translate(double distance) { m_point.Add(m_normal.Clone().Multiply(distance)); }

        public bool intersectWithLine(ILine3d line, ref IPoint3d point)
        {
            var d = line.Direction;
            double dn = d.DotProduct(m_normal);
            if (Math.Abs(dn) < 1e-12) return false;
            point = line.Origin.Project(this, d);
            return true;
        }

        public bool intersectWithPlanes(IPlane p1, IPlane p2, out IPoint3d point)
        {
            point = null;
            Vector3dClass n1 = m_normal, n2 = p1.Normal, n3 = p2.Normal;
            double det = n1.DotProduct(n2.CrossProduct(n3));
            if (Math.Abs(det) < 1e-12) return false;
            double d1 = n1.DotProduct(new Vector3dClass(m_point.x, m_point.y, m_point.z));
            var q2 = p1.PointOnPlane; var q3 = p2.PointOnPlane;
            double d2 = n2.DotProduct(new Vector3dClass(q2.x, q2.y, q2.z));
            double d3 = n3.DotProduct(new Vector3dClass(q3.x, q3.y, q3.z));
            var r = n2.CrossProduct(n3).Multiply(d1).Add(n3.CrossProduct(n1).Multiply(d2)).Add(n1.CrossProduct(n2).Multiply(d3)).Multiply(1 / det);
            point = new Point3dClass(r.x, r.y, r.z);
            return true;
        }

        public bool intersectWithArc(IArc3d arc, ref int count, ref IPoint3d point1, ref IPoint3d point2)
        {
            var pts = ((Arc3dClass)arc).IntersectPlane(this);
            count = pts.Count;
            if (pts.Count > 0) point1 = pts[0];
            if (pts.Count > 1) point2 = pts[1];
            return pts.Count > 0;
        }
    }
}
