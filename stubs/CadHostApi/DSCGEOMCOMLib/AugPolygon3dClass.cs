// Stand-in for the CAD host geometry type DSCGEOMCOMLib.AugPolygon3dClass: a plane polygon (arcs between
// vertices are kept as their vertex info; area, centroid and inertia use the straight edges).
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    public class AugPolygon3dClass : AugPolygon3d
    {
        internal readonly List<Point3dClass> Points = new List<Point3dClass>();
        internal readonly List<vertexInfoClass> Infos = new List<vertexInfoClass>();

        public Point3dArrayClass Vertices
        {
            get
            {
                var a = new Point3dArrayClass();
                foreach (var p in Points) a.Add(p);
                return a;
            }
        }

        public VertexInfoArrayClass VertexInfos
        {
            get
            {
                var a = new VertexInfoArrayClass();
                foreach (var v in Infos) a.Add(v);
                return a;
            }
        }

        public ExtentsClass Extents
        {
            get
            {
                var e = new ExtentsClass();
                e.ExtendByPoints(Vertices);
                return e;
            }
        }

        public double Area { get { double a; Point3dClass c; Moments(out a, out c, out _, out _, out _); return Math.Abs(a); } }

        public double Perimeter
        {
            get
            {
                double s = 0;
                for (int i = 0; i < Points.Count; i++) s += Points[i].DistanceTo(Points[(i + 1) % Points.Count]);
                return s;
            }
        }

        AstSTEELAUTOMATIONLib.ePolyValidity IAugPolygon3d.Validity
        {
            get { return Points.Count >= 3 ? AstSTEELAUTOMATIONLib.ePolyValidity.eOk : (AstSTEELAUTOMATIONLib.ePolyValidity)1; }
        }

        public DSCGEOMCOMLib.ePolyValidity Validity
        {
            get { return Points.Count >= 3 ? DSCGEOMCOMLib.ePolyValidity.eOk : DSCGEOMCOMLib.ePolyValidity.kVPVertexAbove; }
        }

        public void AppendVertex(IPoint3d p) { AppendNewVertex(p, null, false); }

        public void AppendNewVertex(IPoint3d p, IVertexInfo info, bool last)
        {
            Points.Add(new Point3dClass(p.x, p.y, p.z));
            var vi = new vertexInfoClass();
            if (info != null) vi.setFrom(info);
            Infos.Add(vi);
        }

        /// <summary>Brings the polygon's own data up to date after its vertices were set: a last vertex repeating the
        /// first is dropped (area, centroid and inertia are computed from the vertices when asked).</summary>
        public void Reinitialize(bool keepNormal)
        {
            while (Points.Count > 1 && Points[Points.Count - 1].DistanceTo(Points[0]) < 1e-9)
            {
                Points.RemoveAt(Points.Count - 1);
                Infos.RemoveAt(Infos.Count - 1);
            }
        }
        public void Clear() { Points.Clear(); Infos.Clear(); }

        public void setFrom(IAugPolygon3d other)
        {
            Clear();
            var o = (AugPolygon3dClass)other;
            for (int i = 0; i < o.Points.Count; i++) AppendNewVertex(o.Points[i], o.Infos[i], false);
        }

        public void TransformBy(IMatrix3d m)
        {
            foreach (var p in Points) p.TransformBy(m);
            foreach (var v in Infos)
                if (v.Type == eVertexInfoType.eVirtArc)
                    v.CreateFromCenterAndNormal(v.Radius, v.Center.TransformBy(m), v.Normal.TransformBy(m));
        }

        public void orthoProject(IPlane plane) { foreach (var p in Points) p.orthoProject(plane); }
        public void Project(IPlane plane, IVector3d dir) { foreach (var p in Points) p.Project(plane, dir); }

        /// <summary>Unit normal by Newell's method (counter-clockwise vertices give +normal).</summary>
        public Vector3dClass Normal()
        {
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                var a = Points[i]; var b = Points[(i + 1) % Points.Count];
                nx += (a.y - b.y) * (a.z + b.z);
                ny += (a.z - b.z) * (a.x + b.x);
                nz += (a.x - b.x) * (a.y + b.y);
            }
            var n = new Vector3dClass(nx, ny, nz);
            if (n.Length < 1e-15) n = new Vector3dClass(0, 0, 1);
            return n.Normalize();
        }

        public Point3dClass GetGravityCenter(ref double area)
        {
            double a; Point3dClass c;
            Moments(out a, out c, out _, out _, out _);
            area = Math.Abs(a);
            return c;
        }

        public void GetMomentsOfInertia(out double ixx, out double iyy, out double ixy, out Point3d center)
        {
            double a; Point3dClass c;
            Moments(out a, out c, out ixx, out iyy, out ixy);
            center = c;
        }

        void IAugPolygon3d.GetMomentsOfInertia(ref double ixx, ref double iyy, ref double ixy, ref IPoint3d center)
        {
            Point3d c;
            GetMomentsOfInertia(out ixx, out iyy, out ixy, out c);
            center = c;
        }

        /// <summary>A frame in the polygon's plane: world X/Y when the polygon lies in a plane normal to Z.</summary>
        private void Frame(out Vector3dClass u, out Vector3dClass v, out Vector3dClass n)
        {
            n = Normal();
            if (Math.Abs(Math.Abs(n.z) - 1) < 1e-9) { u = new Vector3dClass(1, 0, 0); v = new Vector3dClass(0, 1, 0); return; }
            u = new Vector3dClass(0, 0, 1).CrossProduct(n);
            if (u.Length < 1e-9) u = new Vector3dClass(1, 0, 0).CrossProduct(n);
            u.Normalize();
            v = n.CrossProduct(u).Normalize();
        }

        /// <summary>Area, centroid, and second moments about the centroid in the plane frame (Green's theorem).</summary>
        private void Moments(out double area, out Point3dClass center, out double ixx, out double iyy, out double ixy)
        {
            area = 0; ixx = iyy = ixy = 0;
            center = new Point3dClass();
            if (Points.Count < 3)
            {
                if (Points.Count > 0) center.setFrom(Points[0]);
                return;
            }
            Vector3dClass u, v, n;
            Frame(out u, out v, out n);
            var o = Points[0];
            int cnt = Points.Count;
            var xs = new double[cnt]; var ys = new double[cnt];
            for (int i = 0; i < cnt; i++) { var d = Points[i].Subtract(o); xs[i] = d.DotProduct(u); ys[i] = d.DotProduct(v); }
            double a = 0, cx = 0, cy = 0, sxx = 0, syy = 0, sxy = 0;
            for (int i = 0; i < cnt; i++)
            {
                int j = (i + 1) % cnt;
                double cr = xs[i] * ys[j] - xs[j] * ys[i];
                a += cr; cx += (xs[i] + xs[j]) * cr; cy += (ys[i] + ys[j]) * cr;
                syy += (xs[i] * xs[i] + xs[i] * xs[j] + xs[j] * xs[j]) * cr;
                sxx += (ys[i] * ys[i] + ys[i] * ys[j] + ys[j] * ys[j]) * cr;
                sxy += (xs[i] * ys[j] + 2 * xs[i] * ys[i] + 2 * xs[j] * ys[j] + xs[j] * ys[i]) * cr;
            }
            a /= 2;
            if (Math.Abs(a) < 1e-15) { center.setFrom(o); return; }
            cx /= 6 * a; cy /= 6 * a;
            double sign = Math.Sign(a);
            ixx = sign * sxx / 12 - Math.Abs(a) * cy * cy;
            iyy = sign * syy / 12 - Math.Abs(a) * cx * cx;
            ixy = sign * sxy / 24 - Math.Abs(a) * cx * cy;
            area = a;
            center = o.Clone().Add(u.Clone().Multiply(cx)).Add(v.Clone().Multiply(cy));
        }

        /// <summary>Where the curve (a line, taken in the polygon's plane) crosses the edges.</summary>
        public Point3dArrayClass IntersectWithCurve(ICurve3d curve)
        {
            var res = new Point3dArrayClass();
            var line = curve as Line3dClass;
            if (line == null || Points.Count < 2) return res;
            for (int i = 0; i < Points.Count; i++)
            {
                var a = Points[i]; var b = Points[(i + 1) % Points.Count];
                var edge = new Line3dClass();
                edge.CreateFromPoints(a, b);
                Point3dClass p;
                if (!line.IntersectLine(edge, 1e-6, out p)) continue;
                double len = a.DistanceTo(b);
                if (Math.Abs(a.DistanceTo(p) + p.DistanceTo(b) - len) > 1e-6 * Math.Max(1, len)) continue;
                bool dup = false;
                for (int k = 0; k < res.Count; k++) if (res[k].DistanceTo(p) < 1e-6) dup = true;
                if (!dup) res.Add(p);
            }
            return res;
        }

        public bool IsPointInside(IPoint3d point, bool onBorderIsInside, double tolerance)
        {
            if (Points.Count < 3) return false;
            Vector3dClass u, v, n;
            Frame(out u, out v, out n);
            var o = Points[0];
            var pd = new Point3dClass(point.x, point.y, point.z).Subtract(o);
            double px = pd.DotProduct(u), py = pd.DotProduct(v);
            bool inside = false;
            for (int i = 0, j = Points.Count - 1; i < Points.Count; j = i++)
            {
                var di = Points[i].Subtract(o); var dj = Points[j].Subtract(o);
                double xi = di.DotProduct(u), yi = di.DotProduct(v), xj = dj.DotProduct(u), yj = dj.DotProduct(v);
                double ex = xj - xi, ey = yj - yi, len = Math.Sqrt(ex * ex + ey * ey);
                if (len > 0)
                {
                    double t = ((px - xi) * ex + (py - yi) * ey) / (len * len);
                    double dist = Math.Abs((px - xi) * ey - (py - yi) * ex) / len;
                    if (t >= 0 && t <= 1 && dist <= tolerance) return onBorderIsInside;
                }
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi) inside = !inside;
            }
            return inside;
        }

        /// <summary>Cuts the polygon along the line through the polyline's first and last points.</summary>
        public AugPolygonsArrayClass SeparateByPolyline(IAugPolyline3d polyline, int flags)
        {
            var res = new AugPolygonsArrayClass();
            var pl = (AugPolyline3dClass)polyline;
            if (pl.Points.Count < 2 || Points.Count < 3) { res.Add(this); return res; }
            var a = pl.Points[0]; var b = pl.Points[pl.Points.Count - 1];
            var cutNormal = b.Subtract(a).CrossProduct(Normal()).Normalize();
            var cut = new planeClass();
            cut.CreateFromPointAndNormal(a, cutNormal);
            foreach (double side in new[] { 1.0, -1.0 })
            {
                var part = Clip(cut, side);
                if (part.Points.Count >= 3 && part.Area > 1e-9) res.Add(part);
            }
            return res;
        }

        /// <summary>The part of the polygon on one side of the plane (Sutherland-Hodgman).</summary>
        internal AugPolygon3dClass Clip(IPlane plane, double side)
        {
            var r = new AugPolygon3dClass();
            for (int i = 0; i < Points.Count; i++)
            {
                var p = Points[i]; var q = Points[(i + 1) % Points.Count];
                double dp = side * plane.get_DistanceTo(p), dq = side * plane.get_DistanceTo(q);
                if (dp >= 0) r.AppendVertex(p);
                if ((dp >= 0) != (dq >= 0))
                {
                    double t = dp / (dp - dq);
                    r.AppendVertex(p.Clone().Add(q.Subtract(p).Multiply(t)));
                }
            }
            return r;
        }

        /// <summary>This polygon less the other (convex) one, as pieces: for each edge of the other polygon the part
        /// of what is left that lies outside that edge. This polygon is not changed.</summary>
        public AugPolygonsArrayClass Subtract(IAugPolygon3d other, int flags)
        {
            var res = new AugPolygonsArrayClass();
            var o = (AugPolygon3dClass)other;
            if (o.Points.Count < 3) { var copy = new AugPolygon3dClass(); copy.setFrom(this); res.Add(copy); return res; }
            var n = o.Normal();
            var remaining = new AugPolygon3dClass();
            remaining.setFrom(this);
            for (int i = 0; i < o.Points.Count && remaining.Points.Count >= 3; i++)
            {
                var a = o.Points[i]; var b = o.Points[(i + 1) % o.Points.Count];
                var plane = new planeClass();
                plane.CreateFromPointAndNormal(a, b.Subtract(a).CrossProduct(n).Normalize());
                var outside = remaining.Clip(plane, 1);
                if (outside.Points.Count >= 3 && outside.Area > 1e-9) res.Add(outside);
                remaining = remaining.Clip(plane, -1);
            }
            return res;
        }
    }
}
