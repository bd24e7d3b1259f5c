// Stand-in for the CAD host geometry type DSCGEOMCOMLib.Matrix3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>An affine 4x4 matrix (rotation and translation) acting on points and vectors.</summary>
    public class Matrix3dClass : Matrix3d, IMatrix4x4
    {
        public readonly double[,] M = new double[4, 4];

        public Matrix3dClass()
        {
            for (int i = 0; i < 4; i++) M[i, i] = 1;
        }

        /// <summary>The matrix taking local coordinates of the system (origin, axes) to world coordinates.</summary>
        public static Matrix3dClass FromCS(IPoint3d o, IVector3d xa, IVector3d ya, IVector3d za)
        {
            var m = new Matrix3dClass();
            m.M[0, 0] = xa.x; m.M[1, 0] = xa.y; m.M[2, 0] = xa.z;
            m.M[0, 1] = ya.x; m.M[1, 1] = ya.y; m.M[2, 1] = ya.z;
            m.M[0, 2] = za.x; m.M[1, 2] = za.y; m.M[2, 2] = za.z;
            m.M[0, 3] = o.x; m.M[1, 3] = o.y; m.M[2, 3] = o.z;
            return m;
        }

        public double[] Apply(double x, double y, double z, double w)
        {
            var r = new double[3];
            for (int i = 0; i < 3; i++) r[i] = M[i, 0] * x + M[i, 1] * y + M[i, 2] * z + M[i, 3] * w;
            return r;
        }

        public Matrix3dClass Multiply(Matrix3dClass b)
        {
            var r = new Matrix3dClass();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += M[i, k] * b.M[k, j];
                    r.M[i, j] = s;
                }
            return r;
        }

        /// <summary>The inverse of the affine map (any invertible 3x3 part, then the translation).</summary>
        public Matrix3dClass Inverse
        {
            get
            {
                double a = M[0, 0], b = M[0, 1], c = M[0, 2], d = M[1, 0], e = M[1, 1], f = M[1, 2], g = M[2, 0], h = M[2, 1], k = M[2, 2];
                double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
                var r = new Matrix3dClass();
                r.M[0, 0] = (e * k - f * h) / det; r.M[0, 1] = (c * h - b * k) / det; r.M[0, 2] = (b * f - c * e) / det;
                r.M[1, 0] = (f * g - d * k) / det; r.M[1, 1] = (a * k - c * g) / det; r.M[1, 2] = (c * d - a * f) / det;
                r.M[2, 0] = (d * h - e * g) / det; r.M[2, 1] = (b * g - a * h) / det; r.M[2, 2] = (a * e - b * d) / det;
                for (int i = 0; i < 3; i++)
                    r.M[i, 3] = -(r.M[i, 0] * M[0, 3] + r.M[i, 1] * M[1, 3] + r.M[i, 2] * M[2, 3]);
                return r;
            }
        }

        /// <summary>The inverse of a rigid motion (orthonormal rotation part).</summary>
        public Matrix3dClass InvertRigid()
        {
            var r = new Matrix3dClass();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++) r.M[i, j] = M[j, i];
            for (int i = 0; i < 3; i++)
                r.M[i, 3] = -(r.M[i, 0] * M[0, 3] + r.M[i, 1] * M[1, 3] + r.M[i, 2] * M[2, 3]);
            return r;
        }
    }
}
