// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Point3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Point3dClass : Point3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public Point3dClass() { }
        public Point3dClass(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public Point3dClass Create(double x, double y, double z) { this.x = x; this.y = y; this.z = z; return this; }
        public Point3dClass setFrom(IPoint3d o) { x = o.x; y = o.y; z = o.z; return this; }
        public double DistanceTo(IPoint3d o) { return Math.Sqrt((x - o.x) * (x - o.x) + (y - o.y) * (y - o.y) + (z - o.z) * (z - o.z)); }
        public Vector3dClass Subtract(IPoint3d o) { return new Vector3dClass(x - o.x, y - o.y, z - o.z); }
        public Point3dClass Add(IVector3d v) { x += v.x; y += v.y; z += v.z; return this; }

        public Point3dClass orthoProject(IPlane plane) { return Project(plane, plane.Normal); }

        public Point3dClass Project(IPlane plane, IVector3d dir)
        {
            var n = plane.Normal;
            double dn = dir.x * n.x + dir.y * n.y + dir.z * n.z;
            if (Math.Abs(dn) < 1e-12) return this;
            double t = -plane.get_DistanceTo(this) / dn;
            x += t * dir.x; y += t * dir.y; z += t * dir.z;
            return this;
        }

        public Point3dClass TransformBy(IMatrix3d matrix)
        {
            var m = (Matrix3dClass)matrix;
            double[] r = m.Apply(x, y, z, 1);
            x = r[0]; y = r[1]; z = r[2];
            return this;
        }

        public Point3dClass Clone() { return new Point3dClass(x, y, z); }
        public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
    }
}
