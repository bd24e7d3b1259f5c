using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign
{
    /// <summary>
    /// The seven joint utilities that Utilsx64.cs imports from a native Windows DLL, written in managed code
    /// (the DLL takes COM pointers, so it cannot be called from here). Utilsx64 and Utilsx86 hand on to these.
    /// </summary>
    static class JointsUtilities
    {
        /// <summary>Orders the points along the vector, the highest first (the callers take [0] as the highest point).</summary>
        public static void SortPoints(ref IPoint3dArray points, IVector3d vector)
        {
            var list = new List<Point3dClass>();
            for (int i = 0; i < points.Count; i++) list.Add(points[i]);
            var v = new Vector3dClass(vector.x, vector.y, vector.z);
            list.Sort((a, b) => new Vector3dClass(b.x, b.y, b.z).DotProduct(v).CompareTo(new Vector3dClass(a.x, a.y, a.z).DotProduct(v)));
            var sorted = new Point3dArrayClass();
            foreach (var p in list) sorted.Add(p);
            points = sorted;
        }

        /// <summary>The gauge distance between the bolt lines of a flange (the profile's w1; the largest of w1..w3 when asked).</summary>
        public static void GetGaugeLinesDist(IBeam beam, out double gaugeDist, bool bLargestDist)
        {
            var dstv = beam.getProfType().getDSTVValues();
            gaugeDist = bLargestDist ? Math.Max(dstv.W1, Math.Max(dstv.W2, dstv.W3)) : dstv.W1;
        }

        private static double Top(IStraightBeam beam, IVector3d up)
        {
            Point3dClass o = beam.PhysicalCSMid.Origin;
            Vector3dClass z = beam.PhysicalCSMid.ZAxis;
            double h = beam.getProfType().getGeometricalData((eProfCommonData)0);
            return new Vector3dClass(o.x, o.y, o.z).DotProduct(up) + Math.Abs(z.DotProduct(up)) * h / 2;
        }

        /// <summary>How far the end plate of a secondary beam sits below the main beam's upper flange: the drop from
        /// the main beam's top to the secondary's top, plus the main flange thickness.</summary>
        public static void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint pCurSMJoint, IStraightBeam mainBeam, IStraightBeam secBeam, ref double dDistPlFromUpperFl)
        {
            Vector3dClass up = secBeam.PhysicalCSMid.ZAxis;
            double tf = mainBeam.getProfType().getGeometricalData((eProfCommonData)3);
            dDistPlFromUpperFl = Top(mainBeam, up) - Top(secBeam, up) + tf;
        }

        /// <summary>Whether the secondary beam must be coped at its top or bottom to clear the main beam's flanges.</summary>
        public static void checkIfAutocopeIsEnabled(ref int isTop, ref int isBottom, int nConnType, IBeam mainBeam, IBeam secBeam)
        {
            Vector3dClass up = secBeam.PhysicalCSMid.ZAxis;
            double tf = mainBeam.getProfType().getGeometricalData((eProfCommonData)3);
            double mainTop = Top((IStraightBeam)mainBeam, up), secTop = Top((IStraightBeam)secBeam, up);
            double mainH = mainBeam.getProfType().getGeometricalData((eProfCommonData)0), secH = secBeam.getProfType().getGeometricalData((eProfCommonData)0);
            isTop = secTop > mainTop - tf ? 1 : 0;
            isBottom = secTop - secH < mainTop - mainH + tf ? 1 : 0;
        }

        /// <summary>Where the system lines of the first two input beams meet (their closest point), or the UCS origin.</summary>
        public static void getIntersectionPoint(IAstObjectsArr inputObjects, out IPoint3d intersectionPoint, IPoint3d ucsOrigin)
        {
            intersectionPoint = ucsOrigin == null ? new Point3dClass() : new Point3dClass(ucsOrigin.x, ucsOrigin.y, ucsOrigin.z);
            if (inputObjects.Count < 2) return;
            IBeam a = inputObjects[0], b = inputObjects[1];
            var la = new Line3dClass(); la.CreateFromPoints(a.StartPoint, a.EndPoint);
            var lb = new Line3dClass(); lb.CreateFromPoints(b.StartPoint, b.EndPoint);
            Point3dClass p;
            if (la.IntersectLine(lb, 1e3, out p)) intersectionPoint = p;
        }

        /// <summary>The face of the main beam that the secondary beam meets, its normal towards the secondary: the web
        /// face when the secondary comes from the side of the web, else the outer face of the flange.</summary>
        public static void getBeamFacePlane(IStraightBeam mainBeam, IStraightBeam secBeam, out IPlane plFace)
        {
            CS3dClass cs = mainBeam.PhysicalCSMid;
            Point3dClass o = cs.Origin;
            Vector3dClass y = cs.YAxis, z = cs.ZAxis;
            var toSec = secBeam.getClosestPointToSystemline(o).Subtract(o);
            if (toSec.Length < 1e-9) toSec = secBeam.PhysicalCSMid.Origin.Subtract(o);
            double dy = toSec.DotProduct(y), dz = toSec.DotProduct(z);
            var prof = mainBeam.getProfType();
            Vector3dClass n; double off;
            if (Math.Abs(dy) >= Math.Abs(dz)) { n = y.Multiply(Math.Sign(dy) == 0 ? 1 : Math.Sign(dy)); off = prof.getGeometricalData((eProfCommonData)2) / 2; }
            else { n = z.Multiply(Math.Sign(dz)); off = prof.getGeometricalData((eProfCommonData)0) / 2; }
            var plane = new planeClass();
            plane.CreateFromPointAndNormal(o.Clone().Add(n.Clone().Multiply(off)), n);
            plFace = plane;
        }

        /// <summary>The beam's axis, pointing from the end nearer the point to the far end.</summary>
        public static void getAxisDirWithRefPoint(IPoint3d spPoint, IStraightBeam spBeam, out IVector3d vXAxis)
        {
            Point3dClass s = spBeam.StartPoint, e = spBeam.EndPoint;
            vXAxis = s.DistanceTo(spPoint) <= e.DistanceTo(spPoint) ? e.Subtract(s).Normalize() : s.Subtract(e).Normalize();
        }
    }

    /// <summary>The 64-bit entry points of the joint utilities (managed; see JointsUtilities).</summary>
    class Utilsx64
    {
        public static void SortPoints(ref IPoint3dArray points, IVector3d vector) { JointsUtilities.SortPoints(ref points, vector); }
        public static void GetGaugeLinesDist(IBeam beam, out double gaugeDist, bool bLargestDist) { JointsUtilities.GetGaugeLinesDist(beam, out gaugeDist, bLargestDist); }
        public static void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint pCurSMJoint, IStraightBeam mainBeam, IStraightBeam secBeam, ref double dDistPlFromUpperFl) { JointsUtilities.getDistPlFromUpperFl_SSEndPLate(pCurSMJoint, mainBeam, secBeam, ref dDistPlFromUpperFl); }
        public static void checkIfAutocopeIsEnabled(ref int isTop, ref int isBottom, int nConnType, IBeam mainBeam, IBeam secBeam) { JointsUtilities.checkIfAutocopeIsEnabled(ref isTop, ref isBottom, nConnType, mainBeam, secBeam); }
        public static void getIntersectionPoint(IAstObjectsArr inputObjects, out IPoint3d intersectionPoint, IPoint3d ucsOrigin) { JointsUtilities.getIntersectionPoint(inputObjects, out intersectionPoint, ucsOrigin); }
        public static void getBeamFacePlane(IStraightBeam mainBeam, IStraightBeam secBeam, out IPlane plFace) { JointsUtilities.getBeamFacePlane(mainBeam, secBeam, out plFace); }
        public static void getAxisDirWithRefPoint(IPoint3d spPoint, IStraightBeam spBeam, out IVector3d vXAxis) { JointsUtilities.getAxisDirWithRefPoint(spPoint, spBeam, out vXAxis); }
    }

    /// <summary>The 32-bit entry points of the joint utilities (managed; see JointsUtilities).</summary>
    class Utilsx86 : Utilsx64
    {
    }
}
