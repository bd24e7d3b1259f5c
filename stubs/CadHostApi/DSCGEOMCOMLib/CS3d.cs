// Stands in for the host geometry library's coordinate system: live origin and axes, Matrix3d maps local to world.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class CS3d : ICS3d
    {
        private readonly Point3d m_Origin = new Point3d();
        private readonly Vector3d m_X = new Vector3d();
        private readonly Vector3d m_Y = new Vector3d();
        private readonly Vector3d m_Z = new Vector3d();

        public CS3d()
        {
            m_X.Create(1, 0, 0);
            m_Y.Create(0, 1, 0);
            m_Z.Create(0, 0, 1);
        }

        public Point3d Origin
        {
            get { return m_Origin; }
            set { m_Origin.setFrom(value); }
        }

        public Vector3d XAxis
        {
            get { return m_X; }
            set { m_X.setFrom(value); }
        }

        public Vector3d YAxis
        {
            get { return m_Y; }
            set { m_Y.setFrom(value); }
        }

        public Vector3d ZAxis
        {
            get { return m_Z; }
            set { m_Z.setFrom(value); }
        }

        public Matrix3d Matrix3d
        {
            get { return Matrix3d.FromAxes(m_Origin, m_X, m_Y, m_Z); }
            set
            {
                m_X.Create(value.m[0, 0], value.m[1, 0], value.m[2, 0]);
                m_Y.Create(value.m[0, 1], value.m[1, 1], value.m[2, 1]);
                m_Z.Create(value.m[0, 2], value.m[1, 2], value.m[2, 2]);
                m_Origin.Create(value.m[0, 3], value.m[1, 3], value.m[2, 3]);
            }
        }

        IPoint3d ICS3d.Origin { get { return Origin; } }
        IVector3d ICS3d.XAxis { get { return XAxis; } }
        IVector3d ICS3d.YAxis { get { return YAxis; } }
        IVector3d ICS3d.ZAxis { get { return ZAxis; } }
        IMatrix3d ICS3d.Matrix3d { get { return Matrix3d; } }

        public void setFrom(ICS3d Source)
        {
            m_Origin.setFrom(Source.Origin);
            m_X.setFrom(Source.XAxis);
            m_Y.setFrom(Source.YAxis);
            m_Z.setFrom(Source.ZAxis);
        }

        /// <summary>Moves the origin by Offset, given in this system's own axes.</summary>
        public void TranslateCS(IVector3d Offset)
        {
            m_Origin.x += Offset.x * m_X.x + Offset.y * m_Y.x + Offset.z * m_Z.x;
            m_Origin.y += Offset.x * m_X.y + Offset.y * m_Y.y + Offset.z * m_Z.y;
            m_Origin.z += Offset.x * m_X.z + Offset.y * m_Y.z + Offset.z * m_Z.z;
        }

        public void RotateCSAroundX(double Angle)
        {
            Turn(m_Y, m_Z, Angle);
        }

        public void RotateCSAroundY(double Angle)
        {
            Turn(m_Z, m_X, Angle);
        }

        public void RotateCSAroundZ(double Angle)
        {
            Turn(m_X, m_Y, Angle);
        }

        /// <summary>Makes the cross-section plane (Y, Z) the XY plane: X takes Y, Y takes Z, Z takes X.</summary>
        public void ChangeCS2XY()
        {
            var x = new Vector3d(); x.setFrom(m_X);
            m_X.setFrom(m_Y);
            m_Y.setFrom(m_Z);
            m_Z.setFrom(x);
        }

        // Turns the pair (a, b) by Angle in their own plane, a towards b.
        private static void Turn(Vector3d a, Vector3d b, double Angle)
        {
            double c = Math.Cos(Angle), s = Math.Sin(Angle);
            double ax = a.x, ay = a.y, az = a.z;
            a.Create(c * ax + s * b.x, c * ay + s * b.y, c * az + s * b.z);
            b.Create(-s * ax + c * b.x, -s * ay + c * b.y, -s * az + c * b.z);
        }

        public override string ToString()
        {
            return "O" + m_Origin + " X" + m_X + " Y" + m_Y + " Z" + m_Z;
        }
    }
}
