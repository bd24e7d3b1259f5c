// Stands in for the host geometry library's 4x4 affine matrix (local to world for a coordinate system).
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class Matrix3d : IMatrix3d
    {
        internal readonly double[,] m = new double[4, 4];

        public Matrix3d()
        {
            for (int i = 0; i < 4; i++)
                m[i, i] = 1;
        }

        internal static Matrix3d FromAxes(IPoint3d o, IVector3d X, IVector3d Y, IVector3d Z)
        {
            var r = new Matrix3d();
            r.m[0, 0] = X.x; r.m[1, 0] = X.y; r.m[2, 0] = X.z;
            r.m[0, 1] = Y.x; r.m[1, 1] = Y.y; r.m[2, 1] = Y.z;
            r.m[0, 2] = Z.x; r.m[1, 2] = Z.y; r.m[2, 2] = Z.z;
            r.m[0, 3] = o.x; r.m[1, 3] = o.y; r.m[2, 3] = o.z;
            return r;
        }

        internal double[] Apply(double x, double y, double z, double w)
        {
            var r = new double[3];
            for (int i = 0; i < 3; i++)
                r[i] = m[i, 0] * x + m[i, 1] * y + m[i, 2] * z + m[i, 3] * w;
            return r;
        }

        /// <summary>The inverse of the affine map (general 3x3 inverse, then the translation).</summary>
        public Matrix3d Inverse
        {
            get
            {
                double a = m[0, 0], b = m[0, 1], c = m[0, 2], d = m[1, 0], e = m[1, 1], f = m[1, 2], g = m[2, 0], h = m[2, 1], k = m[2, 2];
                double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
                var r = new Matrix3d();
                r.m[0, 0] = (e * k - f * h) / det; r.m[0, 1] = (c * h - b * k) / det; r.m[0, 2] = (b * f - c * e) / det;
                r.m[1, 0] = (f * g - d * k) / det; r.m[1, 1] = (a * k - c * g) / det; r.m[1, 2] = (c * d - a * f) / det;
                r.m[2, 0] = (d * h - e * g) / det; r.m[2, 1] = (b * g - a * h) / det; r.m[2, 2] = (a * e - b * d) / det;
                for (int i = 0; i < 3; i++)
                    r.m[i, 3] = -(r.m[i, 0] * m[0, 3] + r.m[i, 1] * m[1, 3] + r.m[i, 2] * m[2, 3]);
                return r;
            }
        }
    }
}
