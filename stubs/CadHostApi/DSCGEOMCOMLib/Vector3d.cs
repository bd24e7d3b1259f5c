// Stands in for the host geometry library's 3D vector (a live, mutable vector).
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Vector3d : IVector3d
    {
        private const double Tolerance = 1e-6;

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public void Create(double X, double Y, double Z)
        {
            x = X; y = Y; z = Z;
        }

        public void setFrom(IVector3d Source)
        {
            x = Source.x; y = Source.y; z = Source.z;
        }

        public void setFromPoint(IPoint3d Source)
        {
            x = Source.x; y = Source.y; z = Source.z;
        }

        public void Multiply(double Factor)
        {
            x *= Factor; y *= Factor; z *= Factor;
        }

        public double Length
        {
            get { return Math.Sqrt(x * x + y * y + z * z); }
        }

        public void Normalize()
        {
            double l = Length;
            if (l > 0)
                Multiply(1 / l);
        }

        public double DotProduct(IVector3d Other)
        {
            return x * Other.x + y * Other.y + z * Other.z;
        }

        public Vector3d CrossProduct(IVector3d Other)
        {
            var v = new Vector3d();
            v.Create(y * Other.z - z * Other.y, z * Other.x - x * Other.z, x * Other.y - y * Other.x);
            return v;
        }

        /// <summary>
        /// The angle from this vector to Other, turning counter-clockwise about Reference, in 0..2pi.
        /// </summary>
        public double GetAngleWithReference(IVector3d Other, IVector3d Reference)
        {
            var a = Unit(this);
            var b = Unit(Other);
            var r = Unit(Reference);
            var c = a.CrossProduct(b);
            double angle = Math.Atan2(c.DotProduct(r), a.DotProduct(b));
            if (angle < 0)
                angle += 2 * Math.PI;
            return angle;
        }

        public bool IsParallelWith(IVector3d Other)
        {
            return Unit(this).CrossProduct(Unit(Other)).Length < Tolerance;
        }

        public bool IsCodirectionalWith(IVector3d Other)
        {
            return IsParallelWith(Other) && DotProduct(Other) > 0;
        }

        /// <summary>Drops the component along the plane's normal.</summary>
        public void Project(plane Plane)
        {
            var n = Unit(Plane.Normal);
            double d = DotProduct(n);
            x -= d * n.x; y -= d * n.y; z -= d * n.z;
        }

        /// <summary>Turns the vector by the matrix, without its translation.</summary>
        public void TransformBy(IMatrix3d Matrix)
        {
            double[] r = ((Matrix3d)Matrix).Apply(x, y, z, 0);
            x = r[0]; y = r[1]; z = r[2];
        }

        internal static Vector3d Unit(IVector3d Source)
        {
            var v = new Vector3d();
            v.setFrom(Source);
            v.Normalize();
            return v;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"[{x:0.###}, {y:0.###}, {z:0.###}]");
        }
    }
}
