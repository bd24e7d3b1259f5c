// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Vector3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Vector3dClass : Vector3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public Vector3dClass() { }
        public Vector3dClass(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public double Length { get { return Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3dClass Create(double x, double y, double z) { this.x = x; this.y = y; this.z = z; return this; }
        public Vector3dClass setFrom(IVector3d o) { x = o.x; y = o.y; z = o.z; return this; }
        public Vector3dClass setFromPoint(IPoint3d p) { x = p.x; y = p.y; z = p.z; return this; }
        public Vector3dClass Multiply(double f) { x *= f; y *= f; z *= f; return this; }
        public Vector3dClass Add(IVector3d o) { x += o.x; y += o.y; z += o.z; return this; }

        public Vector3dClass Normalize()
        {
            double l = Length;
            if (l > 1e-15) { x /= l; y /= l; z /= l; }
            return this;
        }

        public Vector3dClass CrossProduct(IVector3d o) { return new Vector3dClass(y * o.z - z * o.y, z * o.x - x * o.z, x * o.y - y * o.x); }
        public double DotProduct(IVector3d o) { return x * o.x + y * o.y + z * o.z; }

        public double GetAngle(IVector3d o)
        {
            double l = Length * o.Length;
            if (l < 1e-15) return 0;
            double c = Math.Max(-1, Math.Min(1, DotProduct(o) / l));
            return Math.Acos(c);
        }

        /// <summary>The angle from this vector to the other, turning about the reference, in [0, 2 pi).</summary>
        public double GetAngleWithReference(IVector3d o, IVector3d reference)
        {
            double a = GetAngle(o);
            if (CrossProduct(o).DotProduct(reference) < 0) a = 2 * Math.PI - a;
            return a;
        }

        public Vector3dClass Project(IPlane plane)
        {
            var n = plane.Normal;
            double d = DotProduct(n);
            x -= d * n.x; y -= d * n.y; z -= d * n.z;
            return this;
        }

        public Vector3dClass ProjectByDir(IPlane plane, IVector3d dir)
        {
            var n = plane.Normal;
            double dn = dir.x * n.x + dir.y * n.y + dir.z * n.z;
            if (Math.Abs(dn) < 1e-12) return this;
            double t = -DotProduct(n) / dn;
            x += t * dir.x; y += t * dir.y; z += t * dir.z;
            return this;
        }

        /// <summary>Rotates about the axis by the angle (Rodrigues).</summary>
        public Vector3dClass RotateBy(IVector3d axis, double angle)
        {
            var k = new Vector3dClass(axis.x, axis.y, axis.z).Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            var kxv = k.CrossProduct(this);
            double kv = k.DotProduct(this);
            double nx = x * c + kxv.x * s + k.x * kv * (1 - c);
            double ny = y * c + kxv.y * s + k.y * kv * (1 - c);
            double nz = z * c + kxv.z * s + k.z * kv * (1 - c);
            x = nx; y = ny; z = nz;
            return this;
        }

        public Vector3dClass TransformBy(IMatrix3d matrix)
        {
            double[] r = ((Matrix3dClass)matrix).Apply(x, y, z, 0);
            x = r[0]; y = r[1]; z = r[2];
            return this;
        }

        public bool IsParallelWith(IVector3d o) { return IsParallelTo(o, 1e-6); }
        /// <summary>Whether the vectors lie along one line; a vector of zero length (within 1e-9) has no direction, so
        /// it is neither parallel nor codirectional to any other.</summary>
        public bool IsParallelTo(IVector3d o, double tol) { if (Length < 1e-9 || o.Length < 1e-9) return false; double a = GetAngle(o); return a < tol || Math.PI - a < tol; }
        public bool IsCodirectionalWith(IVector3d o) { return IsCodirectionalWithTol(o, 1e-6); }
        public bool IsCodirectionalWithTol(IVector3d o, double tol) { return Length >= 1e-9 && o.Length >= 1e-9 && GetAngle(o) < tol; }
        public bool IsPerpendicularTo(IVector3d o) { return IsPerpendicularToTol(o, 1e-6); }
        public bool IsPerpendicularToTol(IVector3d o, double tol) { return Math.Abs(GetAngle(o) - Math.PI / 2) < tol; }

        public Vector3dClass Clone() { return new Vector3dClass(x, y, z); }
        public override string ToString() { return string.Format("[{0:0.###}, {1:0.###}, {2:0.###}]", x, y, z); }
    }
}
