// Stands in for the host geometry library's plane class (DSCGEOMCOMLib.planeClass).
using System;

namespace DSCGEOMCOMLib
{
    public class planeClass : plane
    {
        private Vector3d m_normal = new Vector3dClass { z = 1 };
        private Point3d m_point = new Point3dClass();

        public Vector3d Normal { get { return m_normal; } }

        public Point3d PointOnPlane { get { return m_point; } }

        public void CreateFromPointAndNormal(Point3d point, Vector3d normal)
        {
            double length = Math.Sqrt(normal.x * normal.x + normal.y * normal.y + normal.z * normal.z);
            if (length == 0)
                throw new ArgumentException("The normal of a plane can't be a zero vector.");
            m_point = new Point3dClass { x = point.x, y = point.y, z = point.z };
            m_normal = new Vector3dClass { x = normal.x / length, y = normal.y / length, z = normal.z / length };
        }
    }
}
