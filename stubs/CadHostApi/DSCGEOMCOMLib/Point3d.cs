// Stands in for the host geometry library's 3D point (a live, mutable point).
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Point3d : IPoint3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public void Create(double X, double Y, double Z)
        {
            x = X; y = Y; z = Z;
        }

        public void setFrom(IPoint3d Source)
        {
            x = Source.x; y = Source.y; z = Source.z;
        }

        public void Add(IVector3d Offset)
        {
            x += Offset.x; y += Offset.y; z += Offset.z;
        }

        /// <summary>The vector from Other to this point.</summary>
        public Vector3d Subtract(IPoint3d Other)
        {
            var v = new Vector3d();
            v.Create(x - Other.x, y - Other.y, z - Other.z);
            return v;
        }

        public void TransformBy(IMatrix3d Matrix)
        {
            var m = (Matrix3d)Matrix;
            double[] r = m.Apply(x, y, z, 1);
            x = r[0]; y = r[1]; z = r[2];
        }

        /// <summary>Moves the point perpendicularly onto the plane.</summary>
        public void orthoProject(plane Plane)
        {
            Project(Plane, Plane.Normal);
        }

        /// <summary>Moves the point along Direction onto the plane.</summary>
        public void Project(plane Plane, IVector3d Direction)
        {
            var n = Plane.Normal;
            double denom = n.x * Direction.x + n.y * Direction.y + n.z * Direction.z;
            if (Math.Abs(denom) < 1e-12)
                throw new ArgumentException("The direction is parallel to the plane.");
            double t = Plane.SignedDistance(this) / denom;
            x -= t * Direction.x; y -= t * Direction.y; z -= t * Direction.z;
        }

        public double DistanceTo(IPoint3d Other)
        {
            double dx = x - Other.x, dy = y - Other.y, dz = z - Other.z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
        }
    }
}
