// Stands in for the host's straight beam: a system line from StartPoint to EndPoint, a profile, and a
// roll angle. Its CS has X along the beam, Z the profile's depth direction (world Z turned about X by
// the roll, or world X for a vertical beam), Y = Z x X. The section box is centred on the system line.
using System;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class StraightBeamClass : StraightBeam
    {
        private readonly Point3d m_Start = new Point3d();
        private readonly Point3d m_End = new Point3d();

        public StraightBeamClass(string Name, IPoint3d Start, IPoint3d End, ProfTypeClass Profile, double RollDegrees = 0, bool Mirrored = false)
        {
            this.Name = Name;
            m_Start.setFrom(Start);
            m_End.setFrom(End);
            this.Profile = Profile;
            this.RollDegrees = RollDegrees;
            CrossSectionMirrored = Mirrored;
        }

        public string Name { get; }
        public ProfTypeClass Profile { get; }
        public double RollDegrees { get; }
        public bool CrossSectionMirrored { get; }
        public double StartLengthOffset { get; set; }
        public double EndLengthOffset { get; set; }

        public eClassType Type
        {
            get { return eClassType.eClass_BEAM; }
        }

        public bool IsKindOf(eClassType ClassType)
        {
            return ClassType == eClassType.kBeam || ClassType == eClassType.kBeamClass || ClassType == eClassType.kStraightBeamClass || ClassType == eClassType.eClass_BEAM;
        }

        public IProfType getProfType()
        {
            return Profile;
        }

        public IPoint3d StartPoint
        {
            get { return Copy(m_Start); }
        }

        public IPoint3d EndPoint
        {
            get { return Copy(m_End); }
        }

        public ICS3d cs
        {
            get { return SystemCS(0); }
        }

        public ICS3d getSysCSStart()
        {
            return SystemCS(0);
        }

        public ICS3d getSysCSMid()
        {
            return SystemCS(0.5);
        }

        public ICS3d getSysCSEnd()
        {
            return SystemCS(1);
        }

        /// <summary>The physical ends include the length offsets.</summary>
        public ICS3d PhysicalCSStart
        {
            get { return Physical(-StartLengthOffset, 0); }
        }

        public ICS3d PhysicalCSMid
        {
            get { return Physical((EndLengthOffset - StartLengthOffset) / 2, 0.5); }
        }

        public ICS3d PhysicalCSEnd
        {
            get { return Physical(EndLengthOffset, 1); }
        }

        public double Length
        {
            get { return m_Start.DistanceTo(m_End); }
        }

        /// <summary>A reference line along the beam, given by its start point and the beam axis: kBeamSystemlinOrigin the
        /// system line, kSec_X_Pos the +Y face line, kCenterAxisMinus / kCenterAxisPlus the -Z / +Z face lines.</summary>
        public void getRefAxisWCS(eProfRefAxis RefAxis, ref IPoint3d Point, ref IVector3d Direction)
        {
            CS3d c = SystemCS(0);
            var p = new Point3d();
            p.setFrom(c.Origin);
            var d = new Vector3d();
            d.setFrom(c.XAxis);
            var offset = new Vector3d();
            switch (RefAxis)
            {
                case eProfRefAxis.kSec_X_Pos:
                    offset.setFrom(c.YAxis); offset.Multiply(Profile.Width / 2);
                    break;
                case eProfRefAxis.kCenterAxisMinus:
                    offset.setFrom(c.ZAxis); offset.Multiply(-Profile.Height / 2);
                    break;
                case eProfRefAxis.kCenterAxisPlus:
                    offset.setFrom(c.ZAxis); offset.Multiply(Profile.Height / 2);
                    break;
            }
            p.Add(offset);
            Point = p;
            Direction = d;
        }

        public void getPhysMinMaxPointOnSystemline(ref IPoint3d MinPoint, ref IPoint3d MaxPoint, ref IPoint3d MidPoint)
        {
            MinPoint = Copy(((CS3d)PhysicalCSStart).Origin);
            MaxPoint = Copy(((CS3d)PhysicalCSEnd).Origin);
            MidPoint = Copy(((CS3d)PhysicalCSMid).Origin);
        }

        /// <summary>The beam's solid: its section box swept over the physical length.</summary>
        public IAstModeler getAstModeler(eBodyContext Context)
        {
            return new BoxModeler(SystemCS(0), -StartLengthOffset, Length + EndLengthOffset, Profile.Width, Profile.Height);
        }

        private CS3d Physical(double Shift, double Fraction)
        {
            CS3d c = SystemCS(Fraction);
            c.TranslateCS(ConstructVector(Shift, 0, 0));
            return c;
        }

        private CS3d SystemCS(double Fraction)
        {
            var x = m_End.Subtract(m_Start);
            x.Normalize();
            var up = new Vector3d();
            if (Math.Abs(x.z) > 0.999)
                up.Create(1, 0, 0);
            else
                up.Create(0, 0, 1);
            var y = up.CrossProduct(x);
            y.Normalize();
            var z = x.CrossProduct(y);
            z.Normalize();
            var c = new CS3dClass();
            c.XAxis = x;
            c.YAxis = y;
            c.ZAxis = z;
            c.RotateCSAroundX(RollDegrees * Math.PI / 180);
            var o = new Point3d();
            o.setFrom(m_Start);
            var along = m_End.Subtract(m_Start);
            along.Multiply(Fraction);
            o.Add(along);
            c.Origin = o;
            return c;
        }

        private static Vector3d ConstructVector(double X, double Y, double Z)
        {
            var v = new Vector3d();
            v.Create(X, Y, Z);
            return v;
        }

        private static Point3d Copy(IPoint3d p)
        {
            var r = new Point3dClass();
            r.setFrom(p);
            return r;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
