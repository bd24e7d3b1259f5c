/*
 * Computes, for a joint with two reference beams and two diagonal braces, the edge distances, the
 * beam-to-beam offset and the top and bottom weld lengths of the three gusset plates. The single
 * partial-class method reads the four beams from the joint's input objects and first finds two
 * edge points on the second reference beam, one near the gusset plane and one across its web. It
 * then measures weld lengths for a triangular or rectangular filler, in each case with a
 * body-intersection path and a plane-intersection path for when the first throws. It finally
 * places two bolt positions to derive the end edge distance, writes m_dDiag2HeightAtGusset and
 * projects the two exterior gusset points onto the gusset reference plane.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;

namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule,
                                                INodeStressAppModuleExtension
    {
        /// <summary>
        /// Every scalar output is reset to zero first, so an early return leaves them at zero; the
        /// weld arrays are not reset, so entries that no branch writes keep the caller's values.
        /// Indices 0, 1 and 2 of both arrays are written, for the first diagonal, the second
        /// reference beam and the second diagonal, so each array must hold at least three entries.
        /// The interior and exterior gusset points may be projected in place, and the two exterior
        /// ones are also ref outputs.
        /// </summary>
        private void ComputeWeldData4MidBracing(JointFillerData fillerData,
                                                IPoint3d ptInteriorGusset1,
                                                IPoint3d ptInteriorGusset3,
                                                ref IPoint3d ptExteriorGusset1,
                                                ref IPoint3d ptExteriorGusset3,
                                                IPoint3d ptInteriorGussetShort1,
                                                IPoint3d ptInteriorGussetShort3,
                                                IPoint3d ptExteriorGussetShort1,
                                                IPoint3d ptExteriorGussetShort3,
                                                ref double dEndEdgeDistance,
                                                ref double dEdgeDistTop,
                                                ref double dEdgeDistBottom,
                                                ref double dDistBtwBeams,
                                                ref double[] dWeldLengthTop,
                                                ref double[] dWeldLengthBottom)
        {
            dEndEdgeDistance = 0;
            dEdgeDistTop = 0;
            dEdgeDistBottom = 0;
            dDistBtwBeams = 0;
            // Beams are picked by position in the joint's input list: index 0, index 1, the middle
            // index and the last index. With six inputs that is 0, 1, 3 and 5; with four it is 0,
            // 1, 2 and 3, so at least two inputs are needed for the indices to differ.
            IStraightBeam beamRef1 = ((IStressModuleJoint)m_joint).InputObjects[0] as IStraightBeam;
            IStraightBeam beamDiag1 = ((IStressModuleJoint)m_joint).InputObjects[1] as IStraightBeam;
            IStraightBeam beamRef2 = ((IStressModuleJoint)m_joint).InputObjects[((IStressModuleJoint)m_joint).InputObjects.Count / 2] as IStraightBeam;
            IStraightBeam beamDiag2 = ((IStressModuleJoint)m_joint).InputObjects[((IStressModuleJoint)m_joint).InputObjects.Count - 1] as IStraightBeam;
            IPoint3d ptMainBeamMid = beamRef2.PhysicalCSMid.Origin;
            IVector3d vMainBeamDir = beamRef2.PhysicalCSMid.XAxis;
            ICS3d cs1 = null;
            ICS3d cs2 = null;
            eBeamEnd nBEend1 = new eBeamEnd();
            eBeamEnd nBEend11 = new eBeamEnd();
            // getCutOuterCS fills cs1 and nBEend1 for beamRef2 cut against beamRef1; cs1's Z axis
            // and origin become the gusset reference direction and point used throughout, and
            // nBEend1 tells which end of beamRef2 is at the joint.
            beamRef2.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
            IVector3d xAxis = cs1.ZAxis;
            IPoint3d p = cs1.Origin;
            ILine3d lBeamPos = (ILine3d)new Line3dClass();
            lBeamPos.CreateFromVectorAndPoint(p, xAxis);
            // When the joint sits at end 1 of beamRef2, the main-beam direction is reversed, so
            // vMainBeamDir and the beam's own X axis can point opposite ways; later projections
            // along vMainBeamDir depend on this choice.
            if (nBEend1 == eBeamEnd.eBeamEnd1)
            {
                vMainBeamDir.Multiply(-1);
            }
            // The rotation test decides which axis of beamRef2's mid coordinate system counts as
            // web direction and which as flange direction; unrotated means Z for web and Y for
            // flange, rotated swaps them. vBraceWebDir drives the cross-web intersection line
            // below and vBraceFlaDir fixes the planes used to project gusset points.
            bool bRotated;
            Utils.isMainBeamRotated(beamRef2, beamRef1, out bRotated, true);
            IVector3d vBraceWebDir;
            IVector3d vBraceFlaDir;
            if (!bRotated)
            {
                vBraceWebDir = beamRef2.PhysicalCSMid.ZAxis;
                vBraceFlaDir = beamRef2.PhysicalCSMid.YAxis;
            }
            else
            {
                vBraceWebDir = beamRef2.PhysicalCSMid.YAxis;
                vBraceFlaDir = beamRef2.PhysicalCSMid.ZAxis;
            }
            // ptRef starts as a copy of the cut origin p so that moving it does not disturb p,
            // which is needed again for plane22 and plane2.
            IPoint3d ptRef = (IPoint3d)new Point3dClass();
            ptRef.setFrom(p);
            xAxis.Normalize();
            // With dDist2Diag2 = 50 and a unit Z axis, ptRef moves to p minus 50 Z, and after the
            // reversal and renormalising xAxis ends up along +Z. In general xAxis points along
            // cs1's Z axis times the sign of dDist2Diag2, and against it when that distance is
            // within 1e-06 of zero, in which case ptRef is moved by one unit length.
            if (Math.Abs(fillerData.dDist2Diag2) > 1e-06)
                xAxis.Multiply(-fillerData.dDist2Diag2);
            ptRef.Add(xAxis);
            xAxis.Multiply(-1);
            xAxis.Normalize();
            IPlane plane = (IPlane)new planeClass();
            // This first plane passes through beamRef2's mid origin normal to the main-beam
            // direction; the four profile reference points are flattened onto it before being
            // carried to the gusset plane.
            plane.CreateFromPointAndNormal(beamRef2.PhysicalCSMid.Origin, vMainBeamDir);
            IPoint3d ptWebStart;
            IPoint3d ptWebEnd;
            IPoint3d ptFlaTop;
            IPoint3d ptFlaBottom;
            IVector3d vTmp;
            // Four profile reference axes of beamRef2 give candidate edge points: web top left,
            // web bottom left, flange top left and flange bottom right. Only the returned points
            // are kept; vTmp is overwritten each time.
            beamRef2.getRefAxisWCS(eProfRefAxis.eProfRefAxisWebTopLeft, out ptWebStart, out vTmp);
            beamRef2.getRefAxisWCS(eProfRefAxis.eProfRefAxisWebBottomLeft, out ptWebEnd, out vTmp);
            beamRef2.getRefAxisWCS(eProfRefAxis.eProfRefAxisFlangeTopLeft, out ptFlaTop, out vTmp);
            beamRef2.getRefAxisWCS(eProfRefAxis.eProfRefAxisFlangeBottomRight, out ptFlaBottom, out vTmp);
            ptWebStart.orthoProject(plane);
            ptWebEnd.orthoProject(plane);
            ptFlaTop.orthoProject(plane);
            ptFlaBottom.orthoProject(plane);
            // The plane object is reused: it now passes through the shifted ptRef with normal
            // xAxis, and each candidate is slid along vMainBeamDir until it meets it.
            plane.CreateFromPointAndNormal(ptRef, xAxis);
            IPoint3d ptWebStartIntersWithPlane = (IPoint3d)new Point3dClass();
            IPoint3d ptWebEndIntersWithPlane = (IPoint3d)new Point3dClass();
            IPoint3d ptFlaTopIntersWithPlane = (IPoint3d)new Point3dClass();
            IPoint3d ptFlaBottomIntersWithPlane = (IPoint3d)new Point3dClass();
            ptWebStartIntersWithPlane.setFrom(ptWebStart);
            ptWebStartIntersWithPlane.Project(plane, vMainBeamDir);
            ptWebEndIntersWithPlane.setFrom(ptWebEnd);
            ptWebEndIntersWithPlane.Project(plane, vMainBeamDir);
            ptFlaTopIntersWithPlane.setFrom(ptFlaTop);
            ptFlaTopIntersWithPlane.Project(plane, vMainBeamDir);
            ptFlaBottomIntersWithPlane.setFrom(ptFlaBottom);
            ptFlaBottomIntersWithPlane.Project(plane, vMainBeamDir);
            // Keeps the candidate whose slide along the main-beam direction is shortest, so ptRef
            // becomes the profile edge point nearest to the gusset plane. The comparison is
            // strict, so on a tie the earlier candidate in the order web start, web end, flange
            // top, flange bottom wins. ptRef now refers to that intersection object rather than to
            // the shifted copy made above.
            double dMinDist = double.MaxValue;
            double dDist = ptWebStart.DistanceTo(ptWebStartIntersWithPlane);
            if (dMinDist > dDist)
            {
                dMinDist = dDist;
                ptRef = ptWebStartIntersWithPlane;
            }
            dDist = ptWebEnd.DistanceTo(ptWebEndIntersWithPlane);
            if (dMinDist > dDist)
            {
                dMinDist = dDist;
                ptRef = ptWebEndIntersWithPlane;
            }
            dDist = ptFlaTop.DistanceTo(ptFlaTopIntersWithPlane);
            if (dMinDist > dDist)
            {
                dMinDist = dDist;
                ptRef = ptFlaTopIntersWithPlane;
            }
            dDist = ptFlaBottom.DistanceTo(ptFlaBottomIntersWithPlane);
            if (dMinDist > dDist)
            {
                dMinDist = dDist;
                ptRef = ptFlaBottomIntersWithPlane;
            }
            // second point intersection line - beam ref axis
            IPoint3d ptRef1 = (IPoint3d)new Point3dClass();
            // ptRefFlaBottom keeps a separate copy of the chosen near edge point; it becomes the
            // top edge reference for the edge distances, the middle weld and the bolt positions.
            IPoint3d ptRefFlaBottom = (IPoint3d)new Point3dClass();
            ptRefFlaBottom.setFrom(ptRef);
            IPlane plane1 = (IPlane)new planeClass();
            // plane1 is normal to the main-beam direction through the near edge point; the mid
            // origin is projected onto it later so the edge distances are measured across the
            // section only.
            plane1.CreateFromPointAndNormal(ptRef, vMainBeamDir);
            IPoint3dArray p3ArrayInter;
            ILine3d lineBraceWeb = (ILine3d)new Line3dClass();
            // The line through the near edge point along the web direction crosses beamRef2's
            // section; its far crossing becomes the opposite edge point ptRef1.
            lineBraceWeb.CreateFromVectorAndPoint(ptRef, vBraceWebDir);
            try
            {
                // The web body with stiffeners is tried first and the whole profile body only when
                // that gives no crossings. Of the first and last crossings, the one farther from
                // ptRef is taken, so ptRef1 lies on the far side of the section. Without any
                // crossing the method returns with all scalar outputs still zero.
                p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextWebWithStiffeners).intersectWithLine(lineBraceWeb);
                if (p3ArrayInter.Count == 0)
                    p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                if (p3ArrayInter.Count > 0)
                {
                    double dDistStart = p3ArrayInter[0].DistanceTo(ptRef);
                    double dEnd = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptRef);
                    if (dDistStart > dEnd)
                        ptRef1.setFrom(p3ArrayInter[0]);
                    else
                        ptRef1.setFrom(p3ArrayInter[p3ArrayInter.Count - 1]);
                }
                else
                {
                    return;
                }
            }
            catch (Exception)  // BG profile with bolts
            {
                // When the body intersection throws, the profile's outer polygon is built in
                // section coordinates, moved onto the joint-side end of beamRef2 (start or end
                // chosen by nBEend1), flattened onto a plane through ptRef normal to the beam's X
                // axis and intersected with the same web-direction line.
                IProfType bgProfType = beamRef2.getProfType();
                IAugPolygon3d augPolygon = bgProfType.getOuterAugPolygon(true, 0.0001, false, false);
                IMatrix4x4 sectionMatrixAsXY2Sys = beamRef2.getMatSysAsXY2Sys();
                augPolygon.TransformBy(sectionMatrixAsXY2Sys);
                if (nBEend1 == eBeamEnd.eBeamEnd1)
                    augPolygon.TransformBy(beamRef2.PhysicalCSStart.Matrix3d);
                else
                    augPolygon.TransformBy(beamRef2.PhysicalCSEnd.Matrix3d);
                IPlane planeBGWeb = (IPlane)new planeClass();
                planeBGWeb.CreateFromPointAndNormal(ptRef, beamRef2.PhysicalCSMid.XAxis);
                augPolygon.orthoProject(planeBGWeb);
                IPoint3dArray p3ArrayIntersBG = augPolygon.IntersectWithCurve((ICurve3d)lineBraceWeb);
                if (p3ArrayIntersBG.Count > 0)
                {
                    double dDistStart = p3ArrayIntersBG[0].DistanceTo(ptRef);
                    double dEnd = p3ArrayIntersBG[p3ArrayIntersBG.Count - 1].DistanceTo(ptRef);
                    if (dDistStart > dEnd)
                        ptRef1.setFrom(p3ArrayIntersBG[0]);
                    else
                        ptRef1.setFrom(p3ArrayIntersBG[p3ArrayIntersBG.Count - 1]);
                }
                else
                {
                    return;
                }
                // The crossing found here is used only for its direction: vTmpWeb is taken before
                // ptRef1 is reset, so this order must be kept. ptRef1 then becomes ptRef moved by
                // one plate thickness toward that crossing, so the bottom edge sits a thickness
                // away from the top one.
                IVector3d vTmpWeb = ptRef1.Subtract(ptRef);
                IVector3d vRefWeb = beamRef2.PhysicalCSMid.YAxis;
                IVector3d vRefFla = beamRef2.PhysicalCSMid.ZAxis;
                IVector3d vBdWeb = beamRef1.PhysicalCSMid.YAxis;
                IVector3d vBdFla = beamRef1.PhysicalCSMid.ZAxis;
                // When the reference beams' axes are parallel in either tested pair, the flange
                // thickness is used as the offset, otherwise the web thickness.
                bool bIsParallelWeb = vRefWeb.IsParallelWith(vBdWeb);
                bool bIsParallelFla = vRefWeb.IsParallelWith(vBdFla);
                IProfType profType1 = beamRef2.getProfType();
                double dBGFlangeThickness;
                if (bIsParallelWeb || bIsParallelFla)
                    dBGFlangeThickness = profType1.getGeometricalData(eProfCommonData.eProfFlangeTk); // BG profile flange thickness
                else
                    dBGFlangeThickness = profType1.getGeometricalData(eProfCommonData.eProfWebTk); // BG profile web thickness
                ptRef1.setFrom(ptRef);
                vTmpWeb.Normalize();
                vTmpWeb.Multiply(dBGFlangeThickness);
                ptRef1.Add(vTmpWeb);
            }
            // Both edge distances are measured from the mid origin after it is flattened onto
            // plane1, so only the in-section offset counts: dEdgeDistTop to the near edge point,
            // dEdgeDistBottom to the far one.
            ptMainBeamMid.orthoProject(plane1);
            dEdgeDistTop = ptMainBeamMid.DistanceTo(ptRefFlaBottom);
            dEdgeDistBottom = ptMainBeamMid.DistanceTo(ptRef1);
            IPlane plane22 = (IPlane)new planeClass();
            plane22.CreateFromPointAndNormal(p, xAxis);
            IPoint3d ptMiddle;
            IPoint3d ptRef2 = (IPoint3d)new Point3dClass();
            // The midpoint between the two edge points is slid along beamRef2's X axis onto the
            // plane through p normal to xAxis; the length of that slide is dDistBtwBeams.
            Utils.getMiddlePoint(ptRef1, ptRefFlaBottom, out ptMiddle);
            ptRef2.setFrom(ptMiddle);
            ptRef2.Project(plane22, beamRef2.PhysicalCSMid.XAxis);
            dDistBtwBeams = ptMiddle.DistanceTo(ptRef2);
            // The section height between the two edge points is stored in the shared field
            // m_dDiag2HeightAtGusset, which is updated only when the method gets past both early
            // returns.
            m_dDiag2HeightAtGusset = ptRefFlaBottom.DistanceTo(ptRef1);
            // Weld lengths of gusset exteriors
            IPlane plane2 = (IPlane)new planeClass();
            // plane2 matches plane22 and is used only at the end to place the exterior gusset
            // points on the gusset reference plane.
            plane2.CreateFromPointAndNormal(p, xAxis);
            IPlane plane11 = (IPlane)new planeClass();
            IPoint3d ptProj11 = (IPoint3d)new Point3dClass();
            IPoint3d ptProj12 = (IPoint3d)new Point3dClass();

            // nShape equal to 1 selects the triangular filler layout; any other value takes the
            // rectangular branch below.
            if (fillerData.nShape == 1) // triangle
            {
                try
                {
                    // For parallel gusset plates both interior points are flattened onto one plane
                    // normal to xAxis. If the vector from gusset 1 to gusset 3 makes more than 90
                    // degrees with xAxis, gusset 3 lies behind along xAxis and is the reference;
                    // otherwise gusset 1. With xAxis along +X, gusset 1 at x = 10 and gusset 3 at
                    // x = 4, the angle exceeds 90 degrees and both points move to x = 4.
                    if (fillerData.nParallelGussetPlate == 1/*yes*/)
                    { // move point int_gs1 to plane of int_gs3
                        IPoint3d ptRef11 = (IPoint3d)new Point3dClass();
                        IVector3d vGusset13 = (IVector3d)new Vector3dClass();
                        vGusset13 = ptInteriorGusset3.Subtract(ptInteriorGusset1);
                        double angleGusset13 = vGusset13.GetAngle(xAxis);
                        if (Math.Abs(angleGusset13) > Math.PI / 2)
                            ptRef11.setFrom(ptInteriorGusset3);
                        else
                            ptRef11.setFrom(ptInteriorGusset1);
                        IPlane planeParGusset = (IPlane)new planeClass();
                        planeParGusset.CreateFromPointAndNormal(ptRef11, xAxis);
                        ptInteriorGusset1.orthoProject(planeParGusset);
                        ptInteriorGusset3.orthoProject(planeParGusset);
                    }
                    // The first diagonal's weld line runs from exterior to interior gusset 1; both
                    // ends are flattened onto a plane through beamDiag1's mid origin with the
                    // flange direction as normal, so the line passes through the brace body.
                    IVector3d vGussetToMiddle1 = ptInteriorGusset1.Subtract(ptExteriorGusset1);
                    plane11.CreateFromPointAndNormal(beamDiag1.PhysicalCSMid.Origin, vBraceFlaDir);
                    ptProj11.setFrom(ptExteriorGusset1);
                    ptProj12.setFrom(ptInteriorGusset1);
                    ptProj11.orthoProject(plane11);
                    ptProj12.orthoProject(plane11);
                    lineBraceWeb.CreateFromPoints(ptProj11, ptProj12);
                    // Crossings with the web and top flange body are tried first and the whole
                    // profile body as a fallback. After sorting along the exterior-to-interior
                    // direction, the last crossing is paired with the exterior short point for the
                    // top weld and the first with the interior short point for the bottom weld. No
                    // crossing leaves index 0 unchanged.
                    p3ArrayInter = beamDiag1.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamDiag1.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vGussetToMiddle1);
                    if (p3ArrayInter.Count > 0)
                    {
                        dWeldLengthTop[0] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptExteriorGussetShort1);
                        dWeldLengthBottom[0] = p3ArrayInter[0].DistanceTo(ptInteriorGussetShort1);
                    }
                    // The middle weld uses the line from interior gusset 3 to interior gusset 1,
                    // flattened onto a plane through beamRef2's mid origin, and crosses the second
                    // reference beam.
                    vGussetToMiddle1 = ptInteriorGusset1.Subtract(ptInteriorGusset3);
                    plane11.CreateFromPointAndNormal(beamRef2.PhysicalCSMid.Origin, vBraceFlaDir);
                    ptProj11.setFrom(ptInteriorGusset3);
                    ptProj12.setFrom(ptInteriorGusset1);
                    ptProj11.orthoProject(plane11);
                    ptProj12.orthoProject(plane11);
                    lineBraceWeb.CreateFromPoints(ptProj11, ptProj12);
                    p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vGussetToMiddle1);
                    if (p3ArrayInter.Count > 0)
                    {
                        // Each weld length here is the distance from a crossing to ptRef slid
                        // along the gusset direction onto a plane through that crossing, so only
                        // the offset across the gusset line counts, not the offset along it. The
                        // first projection of p5 onto plane11 is overwritten before use.
                        IPoint3d p5 = (IPoint3d)new Point3dClass();
                        p5.setFrom(ptRef);
                        p5.Project(plane11, vGussetToMiddle1);
                        plane11.CreateFromPointAndNormal(p3ArrayInter[p3ArrayInter.Count - 1], vGussetToMiddle1);
                        p5.setFrom(ptRef);
                        p5.Project(plane11, vGussetToMiddle1);
                        dWeldLengthTop[1] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(p5);
                        plane11.CreateFromPointAndNormal(p3ArrayInter[0], vGussetToMiddle1);
                        p5.setFrom(ptRef);
                        p5.Project(plane11, vGussetToMiddle1);
                        dWeldLengthBottom[1] = p3ArrayInter[0].DistanceTo(p5);
                    }
                    // The second diagonal repeats the first diagonal's steps with gusset 3,
                    // beamDiag2 and the short points of gusset 3, and writes index 2.
                    vGussetToMiddle1 = ptInteriorGusset3.Subtract(ptExteriorGusset3);
                    plane11.CreateFromPointAndNormal(beamDiag2.PhysicalCSMid.Origin, vBraceFlaDir);
                    ptProj11.setFrom(ptExteriorGusset3);
                    ptProj12.setFrom(ptInteriorGusset3);
                    ptProj11.orthoProject(plane11);
                    ptProj12.orthoProject(plane11);
                    lineBraceWeb.CreateFromPoints(ptProj11, ptProj12);
                    p3ArrayInter = beamDiag2.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamDiag2.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vGussetToMiddle1);
                    if (p3ArrayInter.Count > 0)
                    {
                        dWeldLengthTop[2] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptExteriorGussetShort3);
                        dWeldLengthBottom[2] = p3ArrayInter[0].DistanceTo(ptInteriorGussetShort3);
                    }
                }
                catch (Exception)
                {
                    // BG profile with bolts
                    IPlane planeDist1 = (IPlane)new planeClass();
                    IPlane planeDist2 = (IPlane)new planeClass();
                    ILine3d lineGusset13 = (ILine3d)new Line3dClass();
                    lineGusset13.CreateFromPoints(ptExteriorGusset1, ptInteriorGusset1);
                    IVector3d vGussetToMiddle11;
                    IVector3d vd1 = beamDiag1.PhysicalCSMid.YAxis;   // BeamDiag
                    IVector3d vd2 = beamRef1.PhysicalCSMid.YAxis;   // BeamRef
                    IVector3d vd3 = beamRef1.PhysicalCSMid.ZAxis;   // BeamRef
                    bool bParallelD1D2 = vd1.IsParallelWith(vd2);
                    bool bParallelD1D3 = vd1.IsParallelWith(vd3);
                    // If the diagonal's Y axis is parallel with either cross axis of beamRef1, its
                    // Z axis is the plane normal, otherwise its Y axis.
                    if (bParallelD1D2 || bParallelD1D3)
                        vGussetToMiddle11 = beamDiag1.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamDiag1.PhysicalCSMid.YAxis;
                    planeDist1.CreateFromPointAndNormal(ptExteriorGussetShort1, vGussetToMiddle11);
                    planeDist2.CreateFromPointAndNormal(ptInteriorGussetShort1, vGussetToMiddle11);
                    IPoint3d ptIntersection = null;
                    IPoint3d ptIntersection1 = null;
                    bool bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    bool bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    // getCutOuterCS is called again only to refresh nBEend1 for beamDiag1.
                    // vDirection then points from the diagonal's far end toward its joint end:
                    // start minus end when the joint is at end 1.
                    beamDiag1.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart = beamDiag1.PhysicalCSStart.Origin;
                    IPoint3d ptEnd = beamDiag1.PhysicalCSEnd.Origin;
                    IVector3d vDirection;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart.Subtract(ptEnd);
                    else
                        vDirection = ptEnd.Subtract(ptStart);
                    IVector3d vDiff1 = ptExteriorGussetShort1.Subtract(ptIntersection);
                    IVector3d vDiff2 = ptInteriorGussetShort1.Subtract(ptIntersection1);
                    bool bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bool bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    // A length is written only when the plane crosses the gusset line and the
                    // vector from the crossing to the short point points the same way as
                    // vDirection, so a short point lying behind the crossing leaves that entry as
                    // it was.
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[0] = ptIntersection.DistanceTo(ptExteriorGussetShort1);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[0] = ptIntersection1.DistanceTo(ptInteriorGussetShort1);
                        }
                    }
                    // The same test runs for the second diagonal with the line from interior to
                    // exterior gusset 3; nBEend1 is overwritten again, so each getCutOuterCS call
                    // must come before the vDirection it feeds.
                    lineGusset13.CreateFromPoints(ptInteriorGusset3, ptExteriorGusset3);
                    IVector3d vd11 = beamDiag2.PhysicalCSMid.YAxis;   // BeamDiag
                    IVector3d vd21 = beamRef1.PhysicalCSMid.YAxis;   // BeamRef
                    IVector3d vd31 = beamRef1.PhysicalCSMid.ZAxis;   // BeamRef
                    bool bParallelD11D21 = vd11.IsParallelWith(vd21);
                    bool bParallelD11D31 = vd11.IsParallelWith(vd31);
                    if (bParallelD11D21 || bParallelD11D31)
                        vGussetToMiddle11 = beamDiag2.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamDiag2.PhysicalCSMid.YAxis;
                    planeDist1.CreateFromPointAndNormal(ptExteriorGussetShort3, vGussetToMiddle11);
                    planeDist2.CreateFromPointAndNormal(ptInteriorGussetShort3, vGussetToMiddle11);
                    bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    vDiff1 = ptExteriorGussetShort3.Subtract(ptIntersection);
                    vDiff2 = ptInteriorGussetShort3.Subtract(ptIntersection1);
                    beamDiag2.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart2 = beamDiag2.PhysicalCSStart.Origin;
                    IPoint3d ptEnd2 = beamDiag2.PhysicalCSEnd.Origin;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart2.Subtract(ptEnd2);
                    else
                        vDirection = ptEnd2.Subtract(ptStart2);
                    bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[2] = ptIntersection.DistanceTo(ptExteriorGussetShort3);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[2] = ptIntersection1.DistanceTo(ptInteriorGussetShort3);
                        }
                    }
                    // The middle weld uses beamRef2's axes for the plane normal, the same parallel
                    // test against beamRef1, and beamRef2's joint end for vDirection.
                    IVector3d vd11Ref1 = beamRef2.PhysicalCSMid.YAxis;
                    IVector3d vd21Ref1 = beamRef1.PhysicalCSMid.YAxis;
                    IVector3d vd31Ref1 = beamRef1.PhysicalCSMid.ZAxis;
                    bool bParallelD11D21Ref1 = vd11Ref1.IsParallelWith(vd21Ref1);
                    bool bParallelD11D31Ref1 = vd11Ref1.IsParallelWith(vd31Ref1);
                    IProfType profType1 = beamRef2.getProfType();
                    if (bParallelD11D21Ref1 || bParallelD11D31Ref1)
                        vGussetToMiddle11 = beamRef2.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamRef2.PhysicalCSMid.YAxis;
                    beamRef2.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart3 = beamRef2.PhysicalCSStart.Origin;
                    IPoint3d ptEnd3 = beamRef2.PhysicalCSEnd.Origin;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart3.Subtract(ptEnd3);
                    else
                        vDirection = ptEnd3.Subtract(ptStart3);
                    // The parallel-plate flattening is repeated here because the interior points
                    // feed the middle weld line below; points already moved by the try block lie
                    // on a common plane normal to xAxis and stay there.
                    if (fillerData.nParallelGussetPlate == 1/*yes*/)
                    { // move point int_gs1 to plane of int_gs3
                        IPoint3d ptRef11 = (IPoint3d)new Point3dClass();
                        IVector3d vGusset13 = (IVector3d)new Vector3dClass();
                        vGusset13 = ptInteriorGusset3.Subtract(ptInteriorGusset1);
                        double angleGusset13 = vGusset13.GetAngle(xAxis);
                        if (Math.Abs(angleGusset13) > Math.PI / 2)
                            ptRef11.setFrom(ptInteriorGusset3);
                        else
                            ptRef11.setFrom(ptInteriorGusset1);
                        IPlane planeParGusset = (IPlane)new planeClass();
                        planeParGusset.CreateFromPointAndNormal(ptRef11, xAxis);
                        ptInteriorGusset1.orthoProject(planeParGusset);
                        ptInteriorGusset3.orthoProject(planeParGusset);
                    }
                    // The middle weld ends are where the interior gusset line meets planes through
                    // the two edge points of beamRef2, ptRefFlaBottom for the top weld and ptRef1
                    // for the bottom one.
                    lineGusset13.CreateFromPoints(ptInteriorGusset1, ptInteriorGusset3);
                    planeDist1.CreateFromPointAndNormal(ptRefFlaBottom, vGussetToMiddle11);
                    bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    planeDist2.CreateFromPointAndNormal(ptRef1, vGussetToMiddle11);
                    bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    vDiff1 = ptRefFlaBottom.Subtract(ptIntersection);
                    vDiff2 = ptRef1.Subtract(ptIntersection1);
                    bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[1] = ptIntersection.DistanceTo(ptRefFlaBottom);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[1] = ptIntersection1.DistanceTo(ptRef1);
                        }
                    }
                }
            }
            else// rectangle
            {
                // In the rectangular layout one line through both exterior gusset points crosses
                // all three members, so the same line and the same sort direction serve every
                // weld.
                try
                {
                    // For parallel plates the two exterior points are flattened onto one plane
                    // normal to xAxis, choosing the one lying behind along xAxis as reference, as
                    // for the interior points in the triangular branch.
                    if (fillerData.nParallelGussetPlate == 1/*yes*/)
                    { // move point ext_gs1 to plane of ext_gs3
                        IPoint3d ptRef11 = (IPoint3d)new Point3dClass();
                        IVector3d vGusset13 = (IVector3d)new Vector3dClass();
                        vGusset13 = ptExteriorGusset3.Subtract(ptExteriorGusset1);
                        double angleGusset13 = vGusset13.GetAngle(xAxis);
                        if (Math.Abs(angleGusset13) > Math.PI / 2)
                            ptRef11.setFrom(ptExteriorGusset3);
                        else
                            ptRef11.setFrom(ptExteriorGusset1);
                        IPlane planeParGusset = (IPlane)new planeClass();
                        planeParGusset.CreateFromPointAndNormal(ptRef11, xAxis);
                        ptExteriorGusset1.orthoProject(planeParGusset);
                        ptExteriorGusset3.orthoProject(planeParGusset);
                    }
                    // Crossings are sorted along the direction from exterior gusset 3 to exterior
                    // gusset 1. For the first diagonal the first crossing pairs with the exterior
                    // short point and the last with the interior short point, the reverse of the
                    // pairing used for the other two members.
                    IVector3d vDiff = ptExteriorGusset1.Subtract(ptExteriorGusset3);
                    lineBraceWeb.CreateFromPoints(ptExteriorGusset1, ptExteriorGusset3);
                    p3ArrayInter = beamDiag1.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamDiag1.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vDiff);
                    if (p3ArrayInter.Count > 0)
                    {
                        dWeldLengthTop[0] = p3ArrayInter[0].DistanceTo(ptExteriorGussetShort1);
                        dWeldLengthBottom[0] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptInteriorGussetShort1);
                    }
                    // For the second reference beam the last crossing gives the top weld to
                    // ptRefFlaBottom and the first the bottom weld to ptRef1.
                    p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamRef2.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vDiff);
                    if (p3ArrayInter.Count > 0)
                    {
                        dWeldLengthTop[1] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptRefFlaBottom);
                        dWeldLengthBottom[1] = p3ArrayInter[0].DistanceTo(ptRef1);
                    }
                    // For the second diagonal the last crossing gives the top weld to exterior
                    // short point 3 and the first the bottom weld to interior short point 3.
                    p3ArrayInter = beamDiag2.getAstModeler(eBodyContext.eBodyContextWebTopFlangeTop).intersectWithLine(lineBraceWeb);
                    if (p3ArrayInter.Count == 0)
                        p3ArrayInter = beamDiag2.getAstModeler(eBodyContext.eBodyContextProfile).intersectWithLine(lineBraceWeb);
                    Utils.SortPoints(ref p3ArrayInter, vDiff);
                    if (p3ArrayInter.Count > 0)
                    {
                        dWeldLengthTop[2] = p3ArrayInter[p3ArrayInter.Count - 1].DistanceTo(ptExteriorGussetShort3);
                        dWeldLengthBottom[2] = p3ArrayInter[0].DistanceTo(ptInteriorGussetShort3);
                    }
                }
                catch (Exception)
                {
                    // The fallback flattens the exterior points again, so the line used for the
                    // plane intersections matches the one the try block used.
                    if (fillerData.nParallelGussetPlate == 1/*yes*/)
                    { // move point ext_gs1 to plane of ext_gs3
                        IPoint3d ptRef11 = (IPoint3d)new Point3dClass();
                        IVector3d vGusset13 = (IVector3d)new Vector3dClass();
                        vGusset13 = ptExteriorGusset3.Subtract(ptExteriorGusset1);
                        double angleGusset13 = vGusset13.GetAngle(xAxis);
                        if (Math.Abs(angleGusset13) > Math.PI / 2)
                            ptRef11.setFrom(ptExteriorGusset3);
                        else
                            ptRef11.setFrom(ptExteriorGusset1);
                        IPlane planeParGusset = (IPlane)new planeClass();
                        planeParGusset.CreateFromPointAndNormal(ptRef11, xAxis);
                        ptExteriorGusset1.orthoProject(planeParGusset);
                        ptExteriorGusset3.orthoProject(planeParGusset);
                    }
                    // The plane-intersection test runs for the first diagonal, the second
                    // reference beam and the second diagonal in that order, each with its own
                    // normal choice, joint end and short or edge points, writing indices 0, 1 and
                    // 2.
                    ILine3d lineGusset13 = (ILine3d)new Line3dClass();
                    lineGusset13.CreateFromPoints(ptExteriorGusset1, ptExteriorGusset3);
                    IPlane planeDist1 = (IPlane)new planeClass();
                    IPlane planeDist2 = (IPlane)new planeClass();
                    IVector3d vGussetToMiddle11;
                    IVector3d vd1 = beamDiag1.PhysicalCSMid.YAxis;   // BeamDiag
                    IVector3d vd2 = beamRef1.PhysicalCSMid.YAxis;   // BeamRef
                    IVector3d vd3 = beamRef1.PhysicalCSMid.ZAxis;   // BeamRef
                    bool bParallelD1D2 = vd1.IsParallelWith(vd2);
                    bool bParallelD1D3 = vd1.IsParallelWith(vd3);
                    if (bParallelD1D2 || bParallelD1D3)
                        vGussetToMiddle11 = beamDiag1.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamDiag1.PhysicalCSMid.YAxis;
                    planeDist1.CreateFromPointAndNormal(ptExteriorGussetShort1, vGussetToMiddle11);
                    planeDist2.CreateFromPointAndNormal(ptInteriorGussetShort1, vGussetToMiddle11);
                    IPoint3d ptIntersection = null;
                    IPoint3d ptIntersection1 = null;
                    bool bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    bool bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    beamDiag1.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart = beamDiag1.PhysicalCSStart.Origin;
                    IPoint3d ptEnd = beamDiag1.PhysicalCSEnd.Origin;
                    IVector3d vDirection;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart.Subtract(ptEnd);
                    else
                        vDirection = ptEnd.Subtract(ptStart);
                    IVector3d vDiff1 = ptExteriorGussetShort1.Subtract(ptIntersection);
                    IVector3d vDiff2 = ptInteriorGussetShort1.Subtract(ptIntersection1);
                    bool bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bool bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[0] = ptIntersection.DistanceTo(ptExteriorGussetShort1);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[0] = ptIntersection1.DistanceTo(ptInteriorGussetShort1);
                        }
                    }
                    // The middle beam's planes pass through the two edge points of beamRef2, and
                    // its joint end comes from a fresh getCutOuterCS call.
                    IVector3d vd11 = beamRef2.PhysicalCSMid.YAxis;   // BeamRef
                    IVector3d vd21 = beamRef1.PhysicalCSMid.YAxis;   // BeamRef
                    IVector3d vd31 = beamRef1.PhysicalCSMid.ZAxis;   // BeamRef
                    bool bParallelD11D21 = vd11.IsParallelWith(vd21);
                    bool bParallelD11D31 = vd11.IsParallelWith(vd31);
                    if (bParallelD11D21 || bParallelD11D31)
                        vGussetToMiddle11 = beamRef2.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamRef2.PhysicalCSMid.YAxis;
                    planeDist1.CreateFromPointAndNormal(ptRefFlaBottom, vGussetToMiddle11);
                    planeDist2.CreateFromPointAndNormal(ptRef1, vGussetToMiddle11);
                    bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    beamRef2.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart2 = beamRef2.PhysicalCSStart.Origin;
                    IPoint3d ptEnd2 = beamRef2.PhysicalCSEnd.Origin;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart2.Subtract(ptEnd2);
                    else
                        vDirection = ptEnd2.Subtract(ptStart2);
                    vDiff1 = ptRefFlaBottom.Subtract(ptIntersection);
                    vDiff2 = ptRef1.Subtract(ptIntersection1);
                    bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[1] = ptIntersection.DistanceTo(ptRefFlaBottom);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[1] = ptIntersection1.DistanceTo(ptRef1);
                        }
                    }
                    // The second diagonal uses its own axes for the normal and its own joint end
                    // before its short points are tested.
                    IVector3d vd11Ref1 = beamDiag2.PhysicalCSMid.YAxis;
                    IVector3d vd21Ref1 = beamRef1.PhysicalCSMid.YAxis;
                    IVector3d vd31Ref1 = beamRef1.PhysicalCSMid.ZAxis;
                    bool bParallelD11D21Ref1 = vd11Ref1.IsParallelWith(vd21Ref1);
                    bool bParallelD11D31Ref1 = vd11Ref1.IsParallelWith(vd31Ref1);
                    if (bParallelD11D21Ref1 || bParallelD11D31Ref1)
                        vGussetToMiddle11 = beamDiag2.PhysicalCSMid.ZAxis;
                    else
                        vGussetToMiddle11 = beamDiag2.PhysicalCSMid.YAxis;
                    beamDiag2.getCutOuterCS(true, (IBeam)beamRef1, ref cs1, ref cs2, ref nBEend1, ref nBEend11, true);
                    IPoint3d ptStart3 = beamDiag2.PhysicalCSStart.Origin;
                    IPoint3d ptEnd3 = beamDiag2.PhysicalCSEnd.Origin;
                    if (eBeamEnd.eBeamEnd1 == nBEend1)
                        vDirection = ptStart3.Subtract(ptEnd3);
                    else
                        vDirection = ptEnd3.Subtract(ptStart3);
                    planeDist1.CreateFromPointAndNormal(ptExteriorGussetShort3, vGussetToMiddle11);
                    planeDist2.CreateFromPointAndNormal(ptInteriorGussetShort3, vGussetToMiddle11);
                    bExistIntersection = planeDist1.intersectWithLine(lineGusset13, ref ptIntersection);
                    bExistIntersection1 = planeDist2.intersectWithLine(lineGusset13, ref ptIntersection1);
                    vDiff1 = ptExteriorGussetShort3.Subtract(ptIntersection);
                    vDiff2 = ptInteriorGussetShort3.Subtract(ptIntersection1);
                    bwCodirWithInter1 = vDirection.IsCodirectionalWith(vDiff1);
                    bwCodirWithInter2 = vDirection.IsCodirectionalWith(vDiff2);
                    if (bExistIntersection)
                    {
                        if (bwCodirWithInter1)
                        {
                            dWeldLengthTop[2] = ptIntersection.DistanceTo(ptExteriorGussetShort3);
                        }
                    }
                    if (bExistIntersection1)
                    {
                        if (bwCodirWithInter2)
                        {
                            dWeldLengthBottom[2] = ptIntersection1.DistanceTo(ptInteriorGussetShort3);
                        }
                    }
                }
            }
            // The bolt group's far offset along the main beam is the first bolt distance plus the
            // spacing of the remaining lines: with 40, three lines and a line spacing of 70 it is
            // 40 + 2 × 70 = 180. The pitch span is the column spacing times the columns minus one,
            // zero for a single column.
            double dDist2Bolt2 = fillerData.dDistBoltDiag2 + (fillerData.nGDNoLinesDiag2 - 1) * fillerData.dIntermedDistLines2;
            double dPitchDist = (fillerData.nGDNoColumnsDiag2 - 1) * fillerData.dIntermedDistCols2;
            // planeGussetInt contains interior gusset 1, the flange direction and the line between
            // the interior gussets; its normal is their cross product.
            IVector3d vLongitudeDistTmp = ptInteriorGusset1.Subtract(ptInteriorGusset3);
            IVector3d vCross = vBraceFlaDir.CrossProduct(vLongitudeDistTmp);
            IPlane planeGussetInt = (IPlane)new planeClass();
            planeGussetInt.CreateFromPointAndNormal(ptInteriorGusset1, vCross);
            IVector3d vDist2 = ptRef1.Subtract(ptRefFlaBottom);
            IPoint3d ptBolt2;    // bolt2 first pos
            // The first bolt position starts at the top edge point and moves along the main-beam
            // direction by the bolt offset, then toward the far edge point by dEdgeDist2; the
            // second moves on from it in the same direction by the pitch span.
            Utils.movePoint(ptRefFlaBottom, vMainBeamDir, dDist2Bolt2, out ptBolt2);
            Utils.movePoint(ptBolt2, vDist2, fillerData.dEdgeDist2, out ptBolt2);
            IPoint3d ptBolt21;    // bolt2 second pos
            Utils.movePoint(ptBolt2, vDist2, dPitchDist, out ptBolt21);
            // The end edge distance is the smaller of the two bolt positions' distances to the
            // interior gusset plane.
            dEndEdgeDistance = Math.Min(planeGussetInt.get_DistanceTo(ptBolt2), planeGussetInt.get_DistanceTo(ptBolt21));
            // Projecting the exterior gusset points onto plane2 last changes the ref outputs only
            // after every weld length above has used their earlier positions.
            ptExteriorGusset1.orthoProject(plane2);
            ptExteriorGusset3.orthoProject(plane2);
        }


    }
}
