// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.BeamModeler.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>The solid of a straight beam: its profile outline extruded along the beam.</summary>
    public class BeamModeler : IAstModeler
    {
        private readonly StraightBeamClass m_beam;

        public BeamModeler(StraightBeamClass beam) { m_beam = beam; }

        /// <summary>Where the line enters and leaves the solid, ordered along the line.</summary>
        public Point3dArrayClass intersectWithLine(ILine3d line)
        {
            var res = new List<KeyValuePair<double, Point3dClass>>();
            var c = m_beam.PhysicalCSStart;
            Vector3dClass ex = c.XAxis, ey = c.YAxis, ez = c.ZAxis;
            Point3dClass o = c.Origin;
            double len = m_beam.SystemlineLength;
            var lo = line.Origin; var ld = line.Direction;
            // the line in beam coordinates (a along X, u along Y, v along Z)
            var d0 = lo.Subtract(o);
            double a0 = d0.DotProduct(ex), u0 = d0.DotProduct(ey), v0 = d0.DotProduct(ez);
            double da = ld.DotProduct(ex), du = ld.DotProduct(ey), dv = ld.DotProduct(ez);
            var sec = m_beam.Section();
            int n = sec.Points.Count;
            Action<double> add = t =>
            {
                var p = lo.Clone().Add(ld.Clone().Multiply(t));
                foreach (var kv in res) if (kv.Value.DistanceTo(p) < 1e-6) return;
                res.Add(new KeyValuePair<double, Point3dClass>(t, p));
            };
            for (int i = 0; i < n; i++)
            {
                var p = sec.Points[i]; var q = sec.Points[(i + 1) % n];
                double ex2 = q.x - p.x, ey2 = q.y - p.y;
                double den = du * ey2 - dv * ex2;
                if (Math.Abs(den) < 1e-12) continue;
                double t = ((p.x - u0) * ey2 - (p.y - v0) * ex2) / den;
                double s = Math.Abs(ex2) > Math.Abs(ey2) ? (u0 + t * du - p.x) / ex2 : (v0 + t * dv - p.y) / ey2;
                double a = a0 + t * da;
                if (s >= -1e-9 && s <= 1 + 1e-9 && a >= -1e-9 && a <= len + 1e-9) add(t);
            }
            if (Math.Abs(da) > 1e-12)
                foreach (double cap in new[] { 0.0, len })
                {
                    double t = (cap - a0) / da;
                    var inSec = new Point3dClass(u0 + t * du, v0 + t * dv, 0);
                    if (sec.IsPointInside(inSec, true, 1e-9)) add(t);
                }
            res.Sort((x, y) => x.Key.CompareTo(y.Key));
            var arr = new Point3dArrayClass();
            foreach (var kv in res) arr.Add(kv.Value);
            return arr;
        }
    }
}
