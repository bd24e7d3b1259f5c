// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.StraightBeamClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A straight prismatic beam from a start point to an end point: its X axis runs along it, its Z
    /// axis is the height of the profile (rotated about X by Rotation), Y the width.</summary>
    public class StraightBeamClass : StraightBeam, EqualPartObject
    {
        public StraightBeamClass(string profile, string material, IPoint3d start, IPoint3d end, double rotation = 0, string role = "Beam")
        {
            Profile = new DSCPROFILESACCESSCOMLib.ProfTypeClass(profile);
            Material = material;
            m_start = new Point3dClass(start.x, start.y, start.z);
            m_end = new Point3dClass(end.x, end.y, end.z);
            Rotation = rotation;
            RoleObject = new RoleClass(role);
            Id = Guid.NewGuid().ToString();
        }

        private readonly Point3dClass m_start, m_end;
        public DSCPROFILESACCESSCOMLib.ProfTypeClass Profile { get; private set; }
        public string Material { get; set; }
        public double Rotation { get; set; }

        public object Id { get; private set; }
        public IRole RoleObject { get; set; }
        public Point3dClass StartPoint { get { return m_start.Clone(); } }
        public Point3dClass EndPoint { get { return m_end.Clone(); } }
        public double SystemlineLength { get { return m_start.DistanceTo(m_end); } }
        public double BeamOffsetX { get; set; }

        public eClassType Type { get { return eClassType.eClassBeam; } }

        public bool IsKindOf(eClassType type)
        {
            return type == eClassType.kStraightBeam || type == eClassType.kIStraightBeamObject || type == eClassType.eClassBeam;
        }

        private CS3dClass At(double t)
        {
            var x = m_end.Subtract(m_start).Normalize();
            var up = Math.Abs(x.z) > 0.999 ? new Vector3dClass(1, 0, 0) : new Vector3dClass(0, 0, 1);
            var y = up.CrossProduct(x).Normalize();
            var z = x.CrossProduct(y).Normalize();
            y.RotateBy(x, Rotation); z.RotateBy(x, Rotation);
            var o = m_start.Clone().Add(m_end.Subtract(m_start).Multiply(t));
            return new CS3dClass(o, x, y, z);
        }

        /// <summary>The cut's system at a beam system c: Z along the beam (outward sign), Y its Z, X = Y × Z.</summary>
        private static CS3dClass Cut(CS3dClass c, double outward)
        {
            var z = ((Vector3dClass)c.XAxis).Multiply(outward);
            var y = (Vector3dClass)c.ZAxis;
            return new CS3dClass(c.Origin, y.CrossProduct(z), y, z);
        }

        public CS3dClass cs { get { return At(0); } }
        public CS3dClass PhysicalCSStart { get { return At(0); } }
        public CS3dClass PhysicalCSEnd { get { return At(1); } }
        public CS3dClass PhysicalCSMid { get { return At(0.5); } }
        public CS3dClass getSysCSMid() { return At(0.5); }
        public CS3dClass getSysCSStart() { return At(0); }
        public CS3dClass getSysCSEnd() { return At(1); }
        public double StartLengthOffset { get; set; }
        public double EndLengthOffset { get; set; }
        public bool CrossSectionMirrored { get; set; }

        public void getPhysMinMaxPointOnSystemline(ref IPoint3d minPoint, ref IPoint3d maxPoint, ref IPoint3d midPoint)
        {
            minPoint = At(0).Origin; maxPoint = At(1).Origin; midPoint = At(0.5).Origin;
        }
        public CS3dClass get_PhysicalCSAt(eBeamEnd end) { return (int)end == 0 ? At(0) : At(1); }
        public CS3dClass getSysCSAt(eBeamEnd end) { return get_PhysicalCSAt(end); }

        /// <summary>A new profile object describing the beam's section: redefining it (createProfType) leaves the
        /// beam's own section as it is.</summary>
        public DSCPROFILESACCESSCOMLib.ProfTypeClass getProfType()
        {
            string user, english, cls;
            Profile.getSectionClass(out user, out english, out cls);
            var copy = new DSCPROFILESACCESSCOMLib.ProfTypeClass();
            copy.createProfType(cls, Profile.getSectionName());
            return copy;
        }

        private double Param(IPoint3d p)
        {
            double l = SystemlineLength;
            return l < 1e-12 ? 0 : new Point3dClass(p.x, p.y, p.z).Subtract(m_start).DotProduct(m_end.Subtract(m_start)) / (l * l);
        }

        public eBeamEnd get_EndAt(IPoint3d p) { return (eBeamEnd)(Param(p) < 0.5 ? 0 : 1); }
        public CS3dClass getCSAtPoint(IPoint3d p) { return At(Param(p)); }
        public Point3dClass getClosestPointToSystemline(IPoint3d p) { return At(Param(p)).Origin; }
        public Vector3dClass GetCurrentSys2Phys3dOffset() { return new Vector3dClass(); }

        /// <summary>Profile XY (x across the width, y along the height) to the beam's own system (X along the beam,
        /// Y across, Z up); the beam's coordinate systems then take it to the model.</summary>
        public Matrix3dClass getMatSysAsXY2Sys()
        {
            return Matrix3dClass.FromCS(new Point3dClass(), new Vector3dClass(0, 1, 0), new Vector3dClass(0, 0, 1), new Vector3dClass(1, 0, 0));
        }

        /// <summary>A point of the profile outline at the start (row 0 top .. 2 bottom, column 0 left .. 2 right) and the beam axis.
        /// The left top of the flange is the flange's upper face at the left: the profile's top left corner, but on an
        /// angle, whose flange is the leg along the bottom, the top of that leg at the heel.</summary>
        public void getRefAxisWCS(eProfRefAxis axis, out IPoint3d point, out IVector3d direction)
        {
            var c = At(0);
            int v = (int)axis == (int)eProfRefAxis.kProfRefAxisLeftTopFlange ? 0 : (int)axis, row = v / 10, col = v % 10;
            double h = Profile.getGeometricalData((eProfCommonData)0), b = Profile.getGeometricalData((eProfCommonData)1);
            string kind, english, cls;
            Profile.getSectionClass(out kind, out english, out cls);
            double up = axis == eProfRefAxis.kProfRefAxisLeftTopFlange && kind == "W" ? Profile.getGeometricalData((eProfCommonData)3) - h / 2 : (1 - row) * h / 2;
            Point3dClass p = c.Origin;
            p.Add(((Vector3dClass)c.ZAxis).Multiply(up)).Add(((Vector3dClass)c.YAxis).Multiply((col - 1) * b / 2));
            point = p;
            direction = (Vector3dClass)c.XAxis;
        }

        /// <summary>The systems of the cuts at the beam's ends, the first at its start (or at its end when atStart is
        /// false) and the second at the other end: Z the cut's normal pointing out of the beam, Y the profile's
        /// height, X across it; and which end is joined to the other beam (the end nearer to its system line) and
        /// which is free.</summary>
        public void getCutOuterCS(bool atStart, IBeam other, ref ICS3d cs1, ref ICS3d cs2, ref eBeamEnd conj1, ref eBeamEnd conj2, bool flag = false)
        {
            var start = Cut(At(0), -1); var end = Cut(At(1), 1);
            cs1 = atStart ? start : end;
            cs2 = atStart ? end : start;
            bool startJoined = true;
            if (other != null)
            {
                Point3dClass a = other.getClosestPointToSystemline(m_start), b = other.getClosestPointToSystemline(m_end);
                startJoined = m_start.DistanceTo(a) <= m_end.DistanceTo(b);
            }
            conj1 = (eBeamEnd)(startJoined ? 0 : 1);
            conj2 = (eBeamEnd)(startJoined ? 1 : 0);
        }

        public void getCutMiterCS(int end, IBeam other, ref ICS3d cs1, ref ICS3d cs2, ref eBeamEnd type1, ref eBeamEnd type2)
        {
            getCutOuterCS(end <= 0, other, ref cs1, ref cs2, ref type1, ref type2, false);
        }

        /// <summary>The beam's solid in the given context: the body the joints are fitted against (with its end
        /// fillets), the web-mid body and the whole body fill the profile's outer envelope, so that a line across
        /// the profile meets its outer edges (a moment end plate measures the flange widths of the column and the
        /// beam across them through their mid points); the other contexts are the profile's own outline.</summary>
        public IAstModeler getAstModeler(eBodyContext context)
        {
            return new BeamModeler(this, context == eBodyContext.JOINTER_BODY_WITH_END_FILLETS || context == eBodyContext.eBody_WebMid
                || context == eBodyContext.eBody_All);
        }

        internal AugPolygon3dClass Section() { return Profile.getOuterAugPolygon(false, 1e-4, false, false); }

        /// <summary>The profile's outer envelope: the rectangle round its outline.</summary>
        internal AugPolygon3dClass Envelope()
        {
            var e = Section().Extents;
            var p = new AugPolygon3dClass();
            p.AppendVertex(new Point3dClass(e.MinPoint.x, e.MinPoint.y, 0)); p.AppendVertex(new Point3dClass(e.MaxPoint.x, e.MinPoint.y, 0));
            p.AppendVertex(new Point3dClass(e.MaxPoint.x, e.MaxPoint.y, 0)); p.AppendVertex(new Point3dClass(e.MinPoint.x, e.MaxPoint.y, 0));
            return p;
        }
    }
}
