/*
 * Geometry helpers built on the AstSTEELAUTOMATIONLib and DSCGEOMCOMLib COM types. They derive an
 * arc from a curved beam, turn a spacing into an angle, interpolate points and intersect axes with
 * bodies or planes. They also place a beam's cross-section centre or corners in world space and
 * flip a mirrored section's X axis. COM out-values are passed through interface-typed ref locals
 * and cast back to the concrete point and vector classes after each call. Both cross-section
 * methods build the same beam CS, whose origin is the reference-axis origin projected onto a plane
 * through the chosen end.
 */
using System;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace LantaVia
{
    public class GeometryHelpers
    {
        /// <summary>
        /// Builds the arc through the start, middle and end physical points of the beam's system
        /// line. The three points start as null, are filled by the COM call through the ref locals,
        /// and are passed to CreateFromPoints in start, mid, end order.
        /// </summary>
        public static Arc3d GetArcFromCurvedBeam(IBentBeam Beam)
        {
            IBentBeam CurvedBeam = Beam;
            Arc3d FormingArc;
            Point3d BridPosPoint = null;
            Point3d BridMidPoint = null;
            Point3d BridEndPoint = null;
            AstSTEELAUTOMATIONLib.IPoint3d RefPosPoint = (AstSTEELAUTOMATIONLib.IPoint3d)BridPosPoint;
            AstSTEELAUTOMATIONLib.IPoint3d RefEndPoint = (AstSTEELAUTOMATIONLib.IPoint3d)BridEndPoint;
            AstSTEELAUTOMATIONLib.IPoint3d RefMidPoint = (AstSTEELAUTOMATIONLib.IPoint3d)BridMidPoint;

            CurvedBeam.getPhysMinMaxPointOnSystemline(ref RefPosPoint, ref RefEndPoint, ref RefMidPoint);
            BridMidPoint = (Point3d)RefMidPoint;
            BridEndPoint = (Point3d)RefEndPoint;
            BridPosPoint = (Point3d)RefPosPoint;
            FormingArc = new Arc3d();
            FormingArc.CreateFromPoints(BridPosPoint, BridMidPoint, BridEndPoint);
            return FormingArc;
        }

        /// <summary>
        /// Returns the angle in radians that an arc length of Spacing subtends on a circle of
        /// Radius, which works out to Spacing / Radius. For example, Radius 1000 and Spacing 100
        /// give a circumference of 6283.19, which divided by 100 is 62.83, and 2π / 62.83 = 0.1.
        /// </summary>
        public static double GetAngleFromSpacingAndRadius(double Spacing, double Radius)
        {
            double circle = 2 * Math.PI * Radius;
            double CurvedSpacing = circle / Spacing;
            return (2 * Math.PI) / CurvedSpacing;
        }

        /// <summary>
        /// Linear interpolation from FirstPoint towards SecondPoint: a multiplier of 0 gives
        /// FirstPoint, 0.5 the midpoint and 1 SecondPoint, while values outside 0..1 extrapolate
        /// along the same line.
        /// </summary>
        public static Point3d RelativePoint(Point3d FirstPoint, Point3d SecondPoint, double LengthMultiplier)
        {
            Point3d ReturnValue;
            Vector3d PointDifference = SecondPoint.Subtract(FirstPoint);
            PointDifference.Multiply(LengthMultiplier);
            ReturnValue = new Point3d();
            ReturnValue.setFrom(FirstPoint);
            ReturnValue.Add(PointDifference);
            return ReturnValue;
        }

        /// <summary>
        /// Intersects the axis with the body's modeler for IntersectType and writes the hit into
        /// ResultPoint. When that finds nothing, it retries with the kInwardLine modeler. Any
        /// exception on either path is rethrown as "Not a valid body" with the original as inner
        /// exception.
        /// </summary>
        public static bool IntersectionOfAxisAndBody(Point3d BasePoint, Vector3d Direction, AstSTEELAUTOMATIONLib.IAstObject TargetBody, ref Point3d ResultPoint, eBodyContext IntersectType = eBodyContext.kClosest, bool Extended = true, bool InThisDirection = false)
        {
            try
            {
                // Late binding lets getAstModeler and PhysicalCSMid be called on a body whose
                // declared type is IAstObject.
                dynamic ComObject;
                ComObject = TargetBody;
                IAstModeler Modeller;
                bool ReturnValue;
                Modeller = ComObject.getAstModeler(IntersectType);
                ReturnValue = IntersectionOfAxisAndModeller(Direction, BasePoint, Modeller, ref ResultPoint, Extended, InThisDirection);

                if (!ReturnValue)
                {
                    Modeller = ComObject.getAstModeler(eBodyContext.kInwardLine);
                    Vector3d translationVector = new Vector3d();
                    Point3d midPoint = new Point3d();
                    midPoint.setFrom(BasePoint);
                    // For beams, the search origin is moved along the mid CS X axis by minus the
                    // point's local x coordinate. A local x of 250 shifts it by -250 along X, onto
                    // the mid CS's YZ plane, before intersecting with the inward-line modeler.
                    if (TargetBody.IsKindOf(eClassType.kBeam))
                    {
                        var curCS = new CS3d();
                        curCS = (CS3d)ComObject.PhysicalCSMid;
                        Point3d midpoint = new Point3d();
                        midpoint.setFrom(BasePoint);
                        midpoint.TransformBy(curCS.Matrix3d.Inverse);
                        translationVector.setFrom(curCS.XAxis);
                        translationVector.Multiply(midpoint.x);
                        translationVector.Multiply(-1d);
                        midPoint.Add(translationVector);
                    }
                    ReturnValue = IntersectionOfAxisAndModeller(Direction, midPoint, Modeller, ref ResultPoint, Extended, InThisDirection);
                    // The shift is reversed onto the result so the hit lines up with the original
                    // BasePoint position. For non-beams the translation vector is never set.
                    translationVector.Multiply(-1);
                    ResultPoint.Add(translationVector);
                }

                return ReturnValue;
            }
            catch (Exception ex)
            {
                throw new Exception("Not a valid body", ex);
            }
        }

        /// <summary>
        /// ReturnedPoint must already exist, because it is reset to Origin first. That is the value
        /// left when nothing is hit, and it is returned with false. Direction is scaled by 1e7 into
        /// a long line through Origin and intersected with the modeler. Unless InThisDirection is
        /// set, hits along the reversed line are added too, and the hit nearest Origin is kept.
        /// </summary>
        private static bool IntersectionOfAxisAndModeller(Vector3d Direction, Point3d Origin, IAstModeler Modeller, ref Point3d ReturnedPoint, bool Extended = true, bool InThisDirection = false)
        {
            Vector3d TestVector;
            bool ReturnValue = false;
            ReturnedPoint.setFrom(Origin);
            TestVector = new Vector3d();
            TestVector.setFrom(Direction);
            TestVector.Multiply(1.0e7d);
            Point3dArray Foundpts;
            Line3d Ln = new Line3d();
            Ln.CreateFromVectorAndPoint(Origin, TestVector);
            Foundpts = new Point3dArray();
            Foundpts = (Point3dArray)Modeller.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)Ln);

            if (!InThisDirection)
            {
                TestVector.Multiply(-1.0d);
                Point3dArray Foundpts2;
                Foundpts2 = new Point3dArray();
                Ln.CreateFromVectorAndPoint(Origin, TestVector);
                Foundpts2 = (Point3dArray)Modeller.intersectWithLine((AstSTEELAUTOMATIONLib.ILine3d)Ln);
                foreach (Point3d TestPoint in Foundpts2)
                    Foundpts.Add(TestPoint);
            }

            double shortestDistance = Double.MaxValue;
            foreach (Point3d TestPoint in Foundpts)
            {
                // The strict comparison keeps the first hit found among hits at equal distance.
                if ((shortestDistance > TestPoint.DistanceTo(Origin)))
                {
                    shortestDistance = TestPoint.DistanceTo(Origin);
                    ReturnedPoint.setFrom(TestPoint);
                    ReturnValue = true;
                }
            }

            // With Extended false, Direction's length is the maximum reach: with a length of 500,
            // a hit 800 away returns false, although ReturnedPoint already holds that hit.
            if (!Extended && Origin.DistanceTo(ReturnedPoint) > Direction.Length)
                return false;
            // Rejects a hit that lies behind Origin relative to Direction, again leaving
            // ReturnedPoint on that hit.
            if (InThisDirection && !Direction.IsCodirectionalWith(ReturnedPoint.Subtract(Origin)))
                return false;
            return ReturnValue;
        }

        public static Point3d IntersectionOfAxisAndPlane(Point3d Origin, Vector3d Direction, plane TargetPlane)
        {
            var TargetLine = new Axis(Direction, Origin);
            return TargetLine.IntersectWithPlane(TargetPlane);
        }

        public static Point3d CrossSectionCentre(IBeam FromBeam, eBeamEnd BeamEnd = eBeamEnd.kStart)
        {
            CS3d BeamCS;
            Point3d ReturnValue;
            // Creates CS of the beam, and sets the origin to the end of the beam.
            var FromBeamProfExtents = (Extents)FromBeam.getProfType().getGeomExtents();
            // The centre of the profile's extents box in profile coordinates: min (-50,-100) and
            // max (50,100) give (0,0).
            ReturnValue = RelativePoint(FromBeamProfExtents.MinPoint, FromBeamProfExtents.MaxPoint, 0.5);
            BeamCS = new CS3d();
            if (BeamEnd == eBeamEnd.kStart)
            {
                BeamCS = (CS3d)FromBeam.PhysicalCSStart;
                Vector3d OffsetVector = new Vector3d();
                OffsetVector.setFrom(BeamCS.XAxis);
                OffsetVector.Normalize();
                // The start origin is shifted back along X by the start length offset. The end
                // branch uses EndLengthOffset, applied forward.
                OffsetVector.Multiply(-FromBeam.StartLengthOffset);
                BeamCS.Origin.Add(OffsetVector);
            }
            else if (BeamEnd == eBeamEnd.kMid)
            {
                // The mid CS gets no length offset.
                BeamCS = (CS3d)FromBeam.PhysicalCSMid;
            }
            else
            {
                BeamCS = (CS3d)FromBeam.PhysicalCSEnd;
                Vector3d OffsetVector = new Vector3d();
                OffsetVector.setFrom(BeamCS.XAxis);
                OffsetVector.Normalize();
                OffsetVector.Multiply(FromBeam.EndLengthOffset);
                BeamCS.Origin.Add(OffsetVector);
            }

            // Gets the axis normal to the web and centres it.
            Point3d SysOrigin = new Point3d();
            var SysNormal = new Vector3d();
            AstSTEELAUTOMATIONLib.IPoint3d RefPoint = (AstSTEELAUTOMATIONLib.IPoint3d)SysOrigin;
            AstSTEELAUTOMATIONLib.IVector3d RefVector = (AstSTEELAUTOMATIONLib.IVector3d)SysNormal;
            // Projecting the reference-axis origin onto a plane through the chosen end origin,
            // with the reference vector as normal, puts the CS origin on that axis at the end's
            // cross section.
            FromBeam.getRefAxisWCS(eProfRefAxis.kBeamSystemlinOrigin, ref RefPoint, ref RefVector);
            SysNormal = (Vector3d)RefVector;
            SysOrigin = (Point3d)RefPoint;
            plane WebPlane = new planeClass();
            WebPlane.CreateFromPointAndNormal(BeamCS.Origin, SysNormal);
            SysOrigin.orthoProject(WebPlane);
            BeamCS.Origin = SysOrigin;
            BeamCS.ChangeCS2XY();

            // Transforms the origin into the new CS.
            ReturnValue.TransformBy(BeamCS.Matrix3d);

            return ReturnValue;
        }

        /// <summary>
        /// Returns four corners of the profile's extents box in this order: (minX,minY),
        /// (maxX,minY), (maxX,maxY), (minX,maxY). Extents min (-50,-100) and max (50,100) therefore
        /// go round the box. Unlike CrossSectionCentre, it uses the system CS with no length
        /// offsets, and any BeamEnd other than kStart selects the end CS.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.IPoint3dArray CrossSectionCorners(IBeam FromBeam, eBeamEnd BeamEnd)
        {
            Point3dArray ReturnValue;
            CS3d BeamCS;
            // Creates CS of the beam, and sets the origin to the end of the beam.
            var FromBeamProfExtents = (Extents)FromBeam.getProfType().getGeomExtents();
            BeamCS = new CS3d();
            if (BeamEnd == eBeamEnd.kStart)
            {
                BeamCS = (CS3d)FromBeam.getSysCSStart();
            }
            else
            {
                BeamCS = (CS3d)FromBeam.getSysCSEnd();
            }

            // Gets the axis normal to the web and centres it.
            Point3d SysOrigin = new Point3d();
            var SysNormal = new Vector3d();
            AstSTEELAUTOMATIONLib.IPoint3d RefPoint = (AstSTEELAUTOMATIONLib.IPoint3d)SysOrigin;
            AstSTEELAUTOMATIONLib.IVector3d RefVector = (AstSTEELAUTOMATIONLib.IVector3d)SysNormal;
            FromBeam.getRefAxisWCS(eProfRefAxis.kBeamSystemlinOrigin, ref RefPoint, ref RefVector);
            SysNormal = (Vector3d)RefVector;
            SysOrigin = (Point3d)RefPoint;
            plane WebPlane = new planeClass();
            WebPlane.CreateFromPointAndNormal(BeamCS.Origin, SysNormal);
            SysOrigin.orthoProject(WebPlane);
            BeamCS.Origin = SysOrigin;
            BeamCS.ChangeCS2XY();
            Point3d ReturnPoint;
            var PointOffset = new Vector3d();

            // Transforms the offset through the CS, so no matter what rotation this is okay.
            ReturnValue = new Point3dArray();

            ReturnPoint = BeamCS.Origin;
            // Each corner offset is built in profile coordinates, mapped through the CS matrix and
            // added to the CS origin. The z of the two mixed corners is set to zero.
            PointOffset.setFromPoint(FromBeamProfExtents.MinPoint);
            PointOffset.TransformBy(BeamCS.Matrix3d);
            ReturnPoint.Add(PointOffset);
            ReturnValue.Add(ReturnPoint);

            ReturnPoint = BeamCS.Origin;
            PointOffset.Create(FromBeamProfExtents.MaxPoint.x, FromBeamProfExtents.MinPoint.y, 0d);
            PointOffset.TransformBy(BeamCS.Matrix3d);
            ReturnPoint.Add(PointOffset);
            ReturnValue.Add(ReturnPoint);

            PointOffset.setFromPoint(FromBeamProfExtents.MaxPoint);
            PointOffset.TransformBy(BeamCS.Matrix3d);
            ReturnPoint = BeamCS.Origin;
            ReturnPoint.Add(PointOffset);
            ReturnValue.Add(ReturnPoint);

            ReturnPoint = BeamCS.Origin;
            PointOffset.Create(FromBeamProfExtents.MinPoint.x, FromBeamProfExtents.MaxPoint.y, 0d);
            PointOffset.TransformBy(BeamCS.Matrix3d);
            ReturnPoint.Add(PointOffset);
            ReturnValue.Add(ReturnPoint);


            return ReturnValue;
        }
        // Parameters: BeamCS - Old CS to be changed, FromBeam - The beam that the CS is derived from.
        // Returns : The BeamCS with the Xaxis changed
        public static bool SetMirrCS(IBeam FromBeam, ref CS3d BeamCS)
        {

            if (FromBeam.CrossSectionMirrored)
            {
                var XAxis = new Vector3d();
                var TrueXAxis = new Vector3d();
                XAxis = BeamCS.XAxis;
                XAxis.Normalize();
                TrueXAxis = BeamCS.YAxis.CrossProduct(BeamCS.ZAxis);
                TrueXAxis.Normalize();
                if (!TrueXAxis.IsCodirectionalWith(XAxis))
                {
                    XAxis.Multiply(-1d);
                    BeamCS.XAxis = XAxis;
                    return true;
                }
            }

            return false;
        }
    }
}
