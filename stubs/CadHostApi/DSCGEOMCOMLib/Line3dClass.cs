// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Line3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>An unbounded line through a point along a direction.</summary>
    public class Line3dClass : Line3d
    {
        private Point3dClass m_origin = new Point3dClass();
        private Vector3dClass m_dir = new Vector3dClass(1, 0, 0);

        public Point3dClass Origin { get { return m_origin.Clone(); } }
        public Vector3dClass Direction { get { return m_dir.Clone(); } }

        public void CreateFromVectorAndPoint(IPoint3d point, IVector3d direction)
        {
            m_origin = new Point3dClass(point.x, point.y, point.z);
            m_dir = new Vector3dClass(direction.x, direction.y, direction.z).Normalize();
        }

        public void CreateFromPoints(IPoint3d p1, IPoint3d p2)
        {
            m_origin = new Point3dClass(p1.x, p1.y, p1.z);
            m_dir = new Vector3dClass(p2.x - p1.x, p2.y - p1.y, p2.z - p1.z).Normalize();
        }

        public Point3dArrayClass IntersectCurve(ICurve3d other)
        {
            var result = new Point3dArrayClass();
            if (other is Arc3dClass)
            {
                foreach (var p in ((Arc3dClass)other).IntersectLine(this)) result.Add(p);
            }
            else if (other is ILine3d)
            {
                Point3dClass p;
                if (IntersectLine((ILine3d)other, 1e-6, out p)) result.Add(p);
            }
            return result;
        }

        /// <summary>The meeting point of two lines (closest points closer than the tolerance).</summary>
        public bool IntersectLine(ILine3d other, double tol, out Point3dClass point)
        {
            point = null;
            var d1 = m_dir; var d2 = other.Direction;
            var w0 = m_origin.Subtract(other.Origin);
            double a = d1.DotProduct(d1), b = d1.DotProduct(d2), c = d2.DotProduct(d2), d = d1.DotProduct(w0), e = d2.DotProduct(w0);
            double den = a * c - b * b;
            if (Math.Abs(den) < 1e-12) return false;
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            var p1 = m_origin.Clone().Add(d1.Clone().Multiply(s));
            var p2 = other.Origin.Add(d2.Clone().Multiply(t));
            if (p1.DistanceTo(p2) > tol * Math.Max(1, Math.Abs(s) + Math.Abs(t))) return false;
            point = p1;
            return true;
        }
    }
}
