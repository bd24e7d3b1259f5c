// Stand-in for the CAD host geometry type DSCGEOMCOMLib.CS3dClass.
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class CS3dClass : CS3d
    {
        private Point3dClass m_origin = new Point3dClass();
        private Vector3dClass m_x = new Vector3dClass(1, 0, 0), m_y = new Vector3dClass(0, 1, 0), m_z = new Vector3dClass(0, 0, 1);

        public CS3dClass() { }

        public CS3dClass(IPoint3d origin, IVector3d xAxis, IVector3d yAxis, IVector3d zAxis)
        {
            m_origin = new Point3dClass(origin.x, origin.y, origin.z);
            m_x = new Vector3dClass(xAxis.x, xAxis.y, xAxis.z);
            m_y = new Vector3dClass(yAxis.x, yAxis.y, yAxis.z);
            m_z = new Vector3dClass(zAxis.x, zAxis.y, zAxis.z);
        }

        // The host hands out copies: changing a returned axis does not change the system.
        public dynamic Origin { get { return m_origin.Clone(); } set { m_origin = new Point3dClass(value.x, value.y, value.z); } }
        public dynamic XAxis { get { return m_x.Clone(); } set { m_x = new Vector3dClass(value.x, value.y, value.z); } }
        public dynamic YAxis { get { return m_y.Clone(); } set { m_y = new Vector3dClass(value.x, value.y, value.z); } }
        public dynamic ZAxis { get { return m_z.Clone(); } set { m_z = new Vector3dClass(value.x, value.y, value.z); } }

        /// <summary>Local to world; setting it sets the origin and axes from its columns.</summary>
        public Matrix3dClass Matrix3d
        {
            get { return Matrix3dClass.FromCS(m_origin, m_x, m_y, m_z); }
            set
            {
                m_x = new Vector3dClass(value.M[0, 0], value.M[1, 0], value.M[2, 0]);
                m_y = new Vector3dClass(value.M[0, 1], value.M[1, 1], value.M[2, 1]);
                m_z = new Vector3dClass(value.M[0, 2], value.M[1, 2], value.M[2, 2]);
                m_origin = new Point3dClass(value.M[0, 3], value.M[1, 3], value.M[2, 3]);
            }
        }

        public void RotateCSAroundY(double angle) { m_z.RotateBy(m_y, angle); m_x.RotateBy(m_y, angle); }

        /// <summary>Moves the origin by the offset, given in this system's own axes.</summary>
        public void TranslateCS(IVector3d offset)
        {
            m_origin.Add(m_x.Clone().Multiply(offset.x)).Add(m_y.Clone().Multiply(offset.y)).Add(m_z.Clone().Multiply(offset.z));
        }

        /// <summary>Makes the cross-section plane (Y, Z) the XY plane: X takes Y, Y takes Z, Z takes X.</summary>
        public void ChangeCS2XY()
        {
            var x = m_x;
            m_x = m_y; m_y = m_z; m_z = x;
        }

        public CS3dClass setFrom(ICS3d o)
        {
            Origin = o.Origin; XAxis = o.XAxis; YAxis = o.YAxis; ZAxis = o.ZAxis;
            return this;
        }

        public void RotateCSAroundX(double angle) { m_y.RotateBy(m_x, angle); m_z.RotateBy(m_x, angle); }
        public void RotateCSAroundZ(double angle) { m_x.RotateBy(m_z, angle); m_y.RotateBy(m_z, angle); }

        public void TransformBy(IMatrix3d matrix)
        {
            m_origin.TransformBy(matrix); m_x.TransformBy(matrix); m_y.TransformBy(matrix); m_z.TransformBy(matrix);
        }

        /// <summary>The matrix that moves this system onto the other one.</summary>
        public Matrix3dClass SetToAlignCS(ICS3d other)
        {
            return ((CS3dClass)other).Matrix3d.Multiply(Matrix3d.InvertRigid());
        }
    }
}
