// Stands in for the host's body modeler of a straight beam: a box in the beam's CS (x from X0 to X1,
// y within half the width, z within half the height). Intersections with a line are found by slabs.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class BoxModeler : IAstModeler
    {
        private readonly CS3d m_CS;
        private readonly double[] m_Min;
        private readonly double[] m_Max;

        public BoxModeler(CS3d BeamCS, double X0, double X1, double Width, double Height)
        {
            m_CS = BeamCS;
            m_Min = new[] { X0, -Width / 2, -Height / 2 };
            m_Max = new[] { X1, Width / 2, Height / 2 };
        }

        /// <summary>The points where the line enters and leaves the box (the line's Direction sets its length from Origin).</summary>
        public object intersectWithLine(ILine3d Line)
        {
            var result = new Point3dArray();
            var inverse = m_CS.Matrix3d.Inverse;
            var o = new Point3d(); o.setFrom(Line.Origin); o.TransformBy(inverse);
            var d = new Vector3d(); d.setFrom(Line.Direction); d.TransformBy(inverse);
            double[] po = { o.x, o.y, o.z }, pd = { d.x, d.y, d.z };
            double t0 = 0, t1 = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(pd[i]) < 1e-12)
                {
                    if (po[i] < m_Min[i] || po[i] > m_Max[i])
                        return result;
                    continue;
                }
                double a = (m_Min[i] - po[i]) / pd[i], b = (m_Max[i] - po[i]) / pd[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            if (t0 > t1)
                return result;
            foreach (double t in new[] { t0, t1 })
            {
                var p = new Point3d();
                p.setFrom(Line.Origin);
                var step = new Vector3d(); step.setFrom(Line.Direction); step.Multiply(t);
                p.Add(step);
                result.Add(p);
            }
            return result;
        }
    }
}
