/*
 * Computes the top start and end points of an apex haunch, and the two weld lengths for it, from
 * the filler settings, two direction vectors and two plate corner points. It first derives a
 * haunch length dLen and a height dReqLenBeam2 from the length and height choices. For a straight
 * rafter it then solves triangles using the angle between vCoord1 and vCoord2. For a bent rafter
 * it works on a circle through PointPlate4 and finds points by plane, line and arc intersections
 * or by bisecting rotation angles. Both paths fill m_HaunchStart, m_HaunchEnd and a local
 * outpoint, which the tail combines with the fields m_PlateNormal and m_PlateDir to set
 * m_dWeldLengthBeamWeb and m_dWeldLengthFlangeWeb. vCoord1, vCoord2 and spPlane may be changed in
 * place along the way.
 */
using System;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        /// <summary>
        /// Reads the first input object of m_joint as the rafter, and writes the two weld-length
        /// fields as well as the out points. vCoord1 runs along the rafter from PointPlate4 and
        /// vCoord2 runs along the haunch height: start points are offset along vCoord2 and end
        /// points along vCoord1.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus getHaunchDirections(JointFillerData fillerData, AstSTEELAUTOMATIONLib.IVector3d vCoord1, AstSTEELAUTOMATIONLib.IVector3d vCoord2
                                                                , AstSTEELAUTOMATIONLib.IVector3d normal1, AstSTEELAUTOMATIONLib.IPoint3d PointPlate4, AstSTEELAUTOMATIONLib.IPoint3d PointPlate1
                                                                , AstSTEELAUTOMATIONLib.IPlane spPlane
                                                                , out AstSTEELAUTOMATIONLib.IPoint3d m_HaunchStart, out AstSTEELAUTOMATIONLib.IPoint3d m_HaunchEnd
            )
        {
            // The status is initialised here and returned as is at the end.
            AstSTEELAUTOMATIONLib.eJointStatus jointStatus = AstSTEELAUTOMATIONLib.eJointStatus.eJOINT_INACTIVE;
            AstSTEELAUTOMATIONLib.IBeam cbeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            cbeam.IsKindOf(AstSTEELAUTOMATIONLib.eClassType.BENT_BEAM);

            // dHaunchHeight feeds every height choice below; the height branches may overwrite it
            // with the solved height.
            double dHaunchHeight = fillerData.dHaunchHeight;
            double dReqHeight;
            // Depth of the rafter profile, read again from the input object; dHeight is reused
            // later in the bent-beam branch as a plain distance.
            double dHeight = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PMDepth);
            // With nSameAsRafter1 equal to 1 the requested height is the profile depth, otherwise
            // the filler haunch height, e.g. depth 400 and haunch height 300 gives 400 when the
            // flag is 1 and 300 when it is not. Only height choice 4 reads dReqHeight.
            if (1 == fillerData.nSameAsRafter1)
                dReqHeight = dHeight;
            else dReqHeight = dHaunchHeight;

            double dLen = 0, dCopeDist = 0;
            // Turns the filler haunch length into the working length dLen. Case 2 subtracts the
            // end plate and the construction gap, e.g. 600 - 20 - 5 = 575. Case 3 also subtracts
            // half of dCopeDist. Any other choice leaves dLen at 0.
            switch (fillerData.nLengthHaunchChoice1)
            {
                case 0:
                    dLen = fillerData.dHaunchLength;
                    break;
                case 1:
                    dLen = fillerData.dHaunchLength;
                    break;
                case 2:
                    dLen = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap;
                    break;
                case 3:
                    dLen = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap - (dCopeDist / 2);
                    break;
            }
            double dReqLenBeam2 = 0;

            //distance between plate corners
            double dDist = PointPlate4.DistanceTo(PointPlate1);
            // Height along vCoord2 used by the solvers. Case 0 subtracts the full corner distance,
            // e.g. 300 - 20 = 280. Case 1 subtracts half of it, giving 290. Cases 2 to 4 use the
            // filler height unchanged, and any other choice leaves 0.
            switch (fillerData.nHeightHaunchChoice)
            {
                case 0: //flange follow
                    dReqLenBeam2 = dHaunchHeight - dDist;
                    break;

                case 1: //sideface follow
                    dReqLenBeam2 = dHaunchHeight - (dDist / 2);
                    break;

                case 2: //haunch depth sameas rafter depth
                    dReqLenBeam2 = dHaunchHeight;
                    break;
                case 3: //fixed height, flange follow
                    dReqLenBeam2 = dHaunchHeight;
                    break;
                case 4: //haunch depth as input to UI, sideface follow
                    dReqLenBeam2 = dHaunchHeight;
                    break;
            }

            // The rafter type picks the geometry path: triangles for a straight rafter, circle
            // work for a bent one.
            bool IsarBeam = cbeam.IsKindOf(AstSTEELAUTOMATIONLib.eClassType.BENT_BEAM);

            // All constructions start from a copy of PointPlate4, so moving the working point
            // never changes the caller's corner point.
            AstSTEELAUTOMATIONLib.IPoint3d startpointonbeam = new DSCGEOMCOMLib.Point3dClass();
            startpointonbeam.setFrom(PointPlate4);
            double dHeight1 = 0;
            double dCopeAngleTop = 0;
            int plateside = 1;
            AstSTEELAUTOMATIONLib.IPoint3d outpoint1 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d outpoint2 = new DSCGEOMCOMLib.Point3dClass();
            double dDist2, dDist3 = 0;
            AstSTEELAUTOMATIONLib.IPoint3d outpoint = new DSCGEOMCOMLib.Point3dClass();
            m_HaunchStart = new DSCGEOMCOMLib.Point3dClass();
            m_HaunchEnd = new DSCGEOMCOMLib.Point3dClass();
            // Several of these locals are reused for unrelated quantities, for example dAngle5
            // holds an angle in one line and a length in the next, so read each one by its latest
            // assignment.
            double dLen1 = 0, dAngle, dAngle1, dAngle2, dGamma, dLen2 = 0, dAngle3, dAngle4, dAngle5, dAngleGamma;
            if (!IsarBeam)
            {
                // Angle between the rafter and height directions, used as the triangle angle in
                // every straight-rafter formula below.
                dAngle = vCoord2.GetAngle(vCoord1);

                //haunch length as normal
                if (fillerData.nLengthHaunchChoice1 == 1)
                {
                    // dLen1 holds the length recomputed by the iterative solvers; starting it at 0
                    // makes the loop conditions true on the first pass.
                    dLen1 = 0;
                    //height depends on end face
                    if (fillerData.nHeightHaunchChoice == 0 || 1 == fillerData.nHeightHaunchChoice ||
                        2 == fillerData.nHeightHaunchChoice)
                    {
                        dHeight1 = dReqLenBeam2;
                        // The helper receives the height, length and chamfer, and returns the run
                        // dLen2 along vCoord1 and the extra length dCopeAngleTop past it.
                        getHaunchDimensions(spPlane, startpointonbeam, vCoord1, vCoord2, dReqLenBeam2, dLen, fillerData.dHaunchChamfer1
                                            , out dLen2, out dCopeAngleTop);
                    }
                    //height aligned at w web center line

                    else if (3 == fillerData.nHeightHaunchChoice) // flage follow and fixed height
                    {
                        //if there is a chamfer for end plate
                        if (fillerData.dHaunchChamfer1 != 0)
                        {
                            dAngle3 = 0;
                            dAngle4 = 0;
                            // Iterative solve: the offset dAngle4 grows by 0.001 each pass, so
                            // dLen2 shrinks until the recomputed length dLen1 matches the
                            // requested dLen within the tolerance of Utils.Equals, or until the
                            // offset reaches dLen.
                            while (!Utils.Equals(dLen, dLen1) && dAngle4 < dLen)
                            {
                                // The slant run for the reduced length. With dAngle at 90 degrees
                                // this equals dLen - dAngle4, so the first pass uses exactly dLen.
                                dLen2 = (dLen - dAngle4) / Math.Sin(dAngle);
                                dGamma = dReqLenBeam2 - fillerData.dHaunchChamfer1;
                                // Pythagoras on the run and the height less the chamfer. Math.Sqrt
                                // gives NaN once dGamma exceeds dLen2.
                                dDist2 = Math.Sqrt(Math.Pow(dLen2, 2) - Math.Pow(dGamma, 2));
                                dAngle3 = Math.Asin(dDist2 / dLen2); //angle aphla
                                dDist3 = dReqLenBeam2 / Math.Cos(dAngle - dAngle3);
                                // Law of cosines: third side of the triangle formed by the run
                                // dLen2 and the intersection height dDist3, with dAngle between
                                // them.
                                dAngle5 = Math.Sqrt(Math.Pow(dDist3, 2) + Math.Pow(dLen2, 2) - (2 * dLen2 * dDist3 * (Math.Cos(dAngle))));
                                dAngle2 = Math.Asin(dReqLenBeam2 / dDist3); //angle beta
                                // Length along the cut edge after removing the chamfer. This is
                                // the value compared with dLen at the top of the loop. The offset
                                // stops at dLen, so dLen 500 allows at most about 500000 passes.
                                dLen1 = Math.Sqrt(Math.Pow(dAngle5, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - (fillerData.dHaunchChamfer1 / Math.Tan(dAngle2));
                                dAngle4 = dAngle4 + 0.001;
                            }
                            // Extra length beyond dLen2 that the chamfer adds along vCoord1, from
                            // the last alpha angle found by the loop.
                            dCopeAngleTop = fillerData.dHaunchChamfer1 / Math.Cos(dAngle3); //cope angle
                            dHeight1 = dDist3; //target height as point of intersection
                        }
                        else if (fillerData.dHaunchChamfer1 == 0)
                        {
                            // Closed-form solution when there is no chamfer. Trace with dAngle 90
                            // degrees, dLen 500 and height 200: a = 250000, b = 4e10, sqrt(a*a -
                            // b) = 150000, dLen2 = sqrt(400000 / 2) = 447.2, dHeight1 =
                            // 200*500/447.2 = 223.6. If a*a < b, for example at 90 degrees when
                            // dLen < 2*height, the inner Math.Sqrt yields NaN.
                            double a, b;
                            a = (2 * dReqLenBeam2 * dLen * Math.Sin(dAngle) * Math.Cos(dAngle)) + (Math.Pow(dLen, 2) * Math.Pow(Math.Sin(dAngle), 2));
                            b = 4 * Math.Pow(Math.Sin(dAngle), 2) * Math.Pow(dReqLenBeam2, 2) * Math.Pow(dLen, 2);
                            dLen2 = Math.Sqrt((a + Math.Sqrt(Math.Pow(a, 2) - b)) / (2 * Math.Pow(Math.Sin(dAngle), 2)));
                            dHeight1 = (dReqLenBeam2 * dLen) / (dLen2 * Math.Sin(dAngle));
                        }
                    }

                    else if (fillerData.nHeightHaunchChoice == 4)  // haunch as input in UI and height flange followed
                    {
                        dAngle3 = 0;
                        // Same stepping search as the chamfered choice 3, but the target height is
                        // dReqHeight less two chamfers, and dAngle3 serves as the step offset.
                        while (!Utils.Equals(dLen, dLen1) && dAngle3 < dLen)
                        {
                            // using sine rule
                            dLen2 = (dLen - dAngle3) / Math.Sin(dAngle);
                            dGamma = dReqHeight - 2 * fillerData.dHaunchChamfer1;
                            // At this point dAngle5 is an angle, acos of the clear height over the
                            // run. Two lines later it is replaced by a triangle side.
                            dAngle5 = Math.Acos(dGamma / dLen2);
                            dCopeAngleTop = fillerData.dHaunchChamfer1 / Math.Cos(dAngle5);
                            dDist3 = dReqHeight - (fillerData.dHaunchChamfer1 / Math.Cos(dAngle - dAngle5));
                            dAngle5 = Math.Sqrt(Math.Pow(dLen2, 2) + Math.Pow(dDist3, 2) - (2 * dLen2 * dDist3 * (Math.Cos(dAngle))));
                            // Angle at the cut end: the sine-rule angle opposite dLen2, plus the
                            // angle the chamfer takes off.
                            dAngleGamma = Math.Asin((dLen2 * Math.Sin(dAngle) / dAngle5)) + Math.Asin(fillerData.dHaunchChamfer1 / dAngle5);
                            dLen1 = Math.Sqrt(Math.Pow(dAngle5, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - (fillerData.dHaunchChamfer1 / Math.Tan(dAngleGamma));
                            dAngle3 = dAngle3 + 0.001;
                        }
                        // The solved intersection height becomes the start-point offset.
                        dHeight1 = dDist3;
                        dHaunchHeight = dHeight1;
                    }
                }
                else
                {
                    // Run along vCoord1 for a fixed length. For dLen 500 at 60 degrees, 500 /
                    // 0.866 = 577.4. At 120 degrees the supplement of 60 degrees is used, giving
                    // the same 577.4 because the sines of supplementary angles are equal.
                    if (dAngle <= Math.PI / 2)
                        dLen2 = dLen / Math.Sin(dAngle);
                    else if (dAngle > Math.PI / 2)
                    {
                        dAngle1 = Math.PI - dAngle;
                        dLen2 = dLen / Math.Sin(dAngle1);
                    }

                    if (fillerData.nHeightHaunchChoice == 0 || fillerData.nHeightHaunchChoice == 1 || fillerData.nHeightHaunchChoice == 2)
                    {
                        // Law of cosines for the diagonal between the height tip and the run end.
                        // dAngle2 is then the angle at the height tip plus the chamfer angle; with
                        // a zero chamfer dCopeAngleTop becomes 0.
                        dAngle5 = Math.Sqrt(Math.Pow(dLen2, 2) + Math.Pow(dReqLenBeam2, 2) - 2 * dLen2 * dReqLenBeam2 * Math.Cos(dAngle));
                        dAngle2 = Math.Acos((Math.Pow(dReqLenBeam2, 2) + Math.Pow(dAngle5, 2) - Math.Pow(dLen2, 2)) / (2 * dReqLenBeam2 * dAngle5)) + Math.Asin(fillerData.dHaunchChamfer1 / dAngle5);
                        dCopeAngleTop = (fillerData.dHaunchChamfer1) / Math.Cos(dAngle - (Math.PI / 2) + dAngle2);
                        dHeight1 = dReqLenBeam2;
                    }
                    else if (fillerData.nHeightHaunchChoice == 3)
                    {
                        // Fixed height with flange follow. Example with chamfer 0, run 500, height
                        // 300 and dAngle 90 degrees: dAngle5 = 400, dAngle2 = asin(0.8) = 53.13
                        // degrees, dDist3 = 300 / cos(36.87 degrees) = 375.
                        dDist2 = dReqLenBeam2 - fillerData.dHaunchChamfer1;
                        dAngle5 = Math.Sqrt(Math.Pow(dLen2, 2) - Math.Pow(dDist2, 2));
                        dAngle2 = Math.Asin(dAngle5 / dLen2);
                        dDist3 = dReqLenBeam2 / Math.Cos(dAngle - dAngle2);
                        dCopeAngleTop = fillerData.dHaunchChamfer1 / Math.Cos(dAngle2);
                        dHeight1 = dDist3;
                    }
                    else if (fillerData.nHeightHaunchChoice == 4)
                    {
                        // Here dAngle5 is the clear height. Example with height 400, chamfer 10,
                        // run 500 and dAngle 90 degrees: acos(380 / 500) = 40.54 degrees, cope =
                        // 10 / 0.76 = 13.2, dDist3 = 400 - 10 / 0.65 = 384.6.
                        dAngle5 = dReqHeight - (2 * fillerData.dHaunchChamfer1);
                        dAngle2 = Math.Acos(dAngle5 / dLen2);
                        dCopeAngleTop = fillerData.dHaunchChamfer1 / Math.Cos(dAngle2);
                        dDist3 = dReqHeight - (fillerData.dHaunchChamfer1 / Math.Cos(dAngle - dAngle2));
                        dHeight1 = dDist3;
                        dHaunchHeight = dHeight1;
                    }

                }


                //calculate top start point and end point
                m_HaunchStart.setFrom(startpointonbeam);
                // Start is PointPlate4 plus dHeight1 along vCoord2. End is PointPlate4 plus dLen2
                // + dCopeAngleTop along vCoord1. outpoint is PointPlate4 plus dLen2 along vCoord1.
                m_HaunchEnd.setFrom(startpointonbeam);
                outpoint.setFrom(startpointonbeam);
                // Normalize must come before Multiply because the vectors are scaled in place.
                // After this block vCoord2 has length dHeight1 and vCoord1 has length dLen2.
                vCoord2.Normalize();
                vCoord2.Multiply(dHeight1);
                m_HaunchStart.Add(vCoord2);
                vCoord1.Normalize();
                vCoord1.Multiply(dLen2 + dCopeAngleTop);
                m_HaunchEnd.Add(vCoord1);
                // Normalize again because vCoord1 still carries the dLen2 + dCopeAngleTop scale
                // from the line above.
                vCoord1.Normalize();
                vCoord1.Multiply(dLen2);
                outpoint.Add(vCoord1);
            }
            else
            {
                // Bent rafter: the haunch edge must meet a circular rafter, so points are found on
                // a circle instead of along a straight vCoord1.
                AstSTEELAUTOMATIONLib.IBentBeam barBeam = (AstSTEELAUTOMATIONLib.IBentBeam)cbeam;

                //get centerline of ribeam
                AstSTEELAUTOMATIONLib.IArc3d ArcCenterLine = barBeam.get_SystemlineArc3d(true);
                AstSTEELAUTOMATIONLib.IPoint3d cent = ArcCenterLine.Center;

                //project center on plate surface
                AstSTEELAUTOMATIONLib.IVector3d arcNormal = ArcCenterLine.Normal;
                // The arc centre is projected onto a plane through PointPlate4 with the arc
                // normal. The distance from the projected centre to the corner becomes the radius,
                // so barArc passes through PointPlate4.
                AstSTEELAUTOMATIONLib.IPlane projectionPlane = new DSCGEOMCOMLib.planeClass();
                projectionPlane.CreateFromPointAndNormal(PointPlate4, arcNormal);
                cent.orthoProject(projectionPlane);
                double dArcRadius = cent.DistanceTo(startpointonbeam);

                AstSTEELAUTOMATIONLib.IArc3d barArc = new DSCGEOMCOMLib.Arc3dClass();
                barArc.CreateFromPointAndNormal(cent, arcNormal, dArcRadius);

                AstSTEELAUTOMATIONLib.IPoint3d point1 = new DSCGEOMCOMLib.Point3dClass();
                AstSTEELAUTOMATIONLib.IPoint3d point2 = new DSCGEOMCOMLib.Point3dClass();
                // Tips at 200 along each unit direction. Their difference is 200 times (unit
                // vCoord1 - unit vCoord2), so any positive length gives the same direction for
                // vCoordBeam.
                point1.setFrom(startpointonbeam);
                vCoord2.Normalize();
                vCoord2.Multiply(200);
                point1.Add(vCoord2);
                point2.setFrom(startpointonbeam);
                vCoord1.Normalize();
                vCoord1.Multiply(200);
                point2.Add(vCoord1);
                AstSTEELAUTOMATIONLib.IVector3d vCoordBeam = point2.Subtract(point1);

                AstSTEELAUTOMATIONLib.IVector3d outNormal;
                // outNormal is the rotation axis for every RotateBy call in this branch.
                getNormal(vCoord1, vCoord2, vCoordBeam, out outNormal);

                //Haunch length follow normal
                if (1 == fillerData.nLengthHaunchChoice1)
                {
                    //for bar beam
                    double cope = 0, dAngleTolerance = 0.01, angle1 = 0;
                    AstSTEELAUTOMATIONLib.IVector3d norm = spPlane.Normal;
                    // Upper bound on bisection passes. The counter is shared by whichever height
                    // branch runs, so each has at most 200 passes.
                    int dupLoopcount = 200;

                    //height follow bracket output side
                    if (fillerData.nHeightHaunchChoice == 0 || 1 == fillerData.nHeightHaunchChoice ||
                     2 == fillerData.nHeightHaunchChoice)
                    {
                        // The start point is fixed first at the required height along vCoord2; the
                        // loop then only searches the direction of the cope from that point.
                        dHeight1 = dReqLenBeam2;
                        m_HaunchStart.setFrom(startpointonbeam);
                        vCoord2.Normalize();
                        vCoord2.Multiply(dHeight1);
                        m_HaunchStart.Add(vCoord2);
                        //get the point on barbeam for given haunch  
                        getCirclePoint(spPlane, barArc, m_HaunchStart, vCoord1, dLen, out outpoint1);
                        // Initial cut direction from the start point to the circle point found for
                        // dLen. The first rotation step is half its angle to vCoord2.
                        AstSTEELAUTOMATIONLib.IVector3d vCircleArc = outpoint1.Subtract(m_HaunchStart);
                        angle1 = vCircleArc.GetAngle(vCoord2);
                        angle1 = angle1 / 2;

                        AstSTEELAUTOMATIONLib.IPoint3d customPoint = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPoint3d point1InPlate = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPoint3d point2InPlate = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPlane plane = new DSCGEOMCOMLib.planeClass();
                        AstSTEELAUTOMATIONLib.IPlane plane2 = new DSCGEOMCOMLib.planeClass();

                        do
                        {
                            dupLoopcount--;
                            customPoint.setFrom(m_HaunchStart);
                            // vCircleArc is rotated cumulatively and never reset. Steps go angle1,
                            // angle1/2, angle1/4 and so on, with sign flips, which bisects toward
                            // the cope that equals the chamfer.
                            vCircleArc.RotateBy(outNormal, angle1);
                            customPoint.Add(vCircleArc);

                            //point on barbeam
                            //point after projection on plate
                            plane.CreateFromPointAndNormal(customPoint, norm);

                            //a vector orthoProject to roateplane and vCoord1 below, can become a plane to project 
                            //inside beam join-side point to plate to get a point on plate
                            AstSTEELAUTOMATIONLib.IVector3d projectvector = vCircleArc.CrossProduct(outNormal);
                            // plane2 holds the candidate cut direction and the rotation axis. The
                            // distance from the projected beam point to plane2 is the cope
                            // measured against dHaunchChamfer1.
                            plane2.CreateFromPointAndNormal(customPoint, projectvector);
                            point1InPlate.setFrom(startpointonbeam);
                            Utils.projectAlongBeam(cbeam, plane, customPoint, ref point1InPlate);
                            point2InPlate.setFrom(point1InPlate);
                            point2InPlate.orthoProject(plane2);
                            cope = point1InPlate.DistanceTo(point2InPlate);
                            angle1 = angle1 / 2;
                            // After halving, the sign is set so the next step turns back when the
                            // cope overshoots the chamfer and keeps going when it falls short. The
                            // loop ends once the error is within 0.01 or after 200 passes.
                            if (((cope > fillerData.dHaunchChamfer1) && angle1 > 0) || (cope < fillerData.dHaunchChamfer1 && angle1 < 0))
                                angle1 = angle1 * -1;
                        } while ((Math.Abs(fillerData.dHaunchChamfer1 - cope)) > dAngleTolerance && dupLoopcount > 0);


                        AstSTEELAUTOMATIONLib.ILine3d newLine = new DSCGEOMCOMLib.Line3dClass();
                        newLine.CreateFromVectorAndPoint(customPoint, vCoord2);
                        // A line through the converged point along vCoord2 meets the circle twice;
                        // the hit nearer PointPlate4 is taken as outpoint. With fewer than two
                        // hits outpoint keeps its previous value.
                        AstSTEELAUTOMATIONLib.IPoint3dArray intArray = newLine.IntersectCurve((AstSTEELAUTOMATIONLib.ICurve3d)barArc);
                        if (intArray.Count > 1)
                        {
                            point1 = intArray[0];
                            point2 = intArray[1];
                            double point1Dist = PointPlate4.DistanceTo(point1);
                            double point2Dist = PointPlate4.DistanceTo(point2);
                            if (point1Dist < point2Dist)
                                outpoint.setFrom(point1);
                            else
                                outpoint.setFrom(point2);
                        }

                        // The end point lies where the line from the start through the converged
                        // point meets the circle, again taking the hit nearer PointPlate4.
                        AstSTEELAUTOMATIONLib.IVector3d copeVector = customPoint.Subtract(m_HaunchStart);

                        AstSTEELAUTOMATIONLib.ILine3d NewCopeLine = new DSCGEOMCOMLib.Line3dClass();
                        NewCopeLine.CreateFromVectorAndPoint(m_HaunchStart, copeVector);

                        intArray = NewCopeLine.IntersectCurve((AstSTEELAUTOMATIONLib.ICurve3d)barArc);
                        if (intArray.Count > 1)
                        {
                            point1 = intArray[0];
                            point2 = intArray[1];
                            double point1Dist = PointPlate4.DistanceTo(point1);
                            double point2Dist = PointPlate4.DistanceTo(point2);
                            if (point1Dist < point2Dist)
                                m_HaunchEnd.setFrom(point1);
                            else
                                m_HaunchEnd.setFrom(point2);
                        }
                    }
                    else if (3 == fillerData.nHeightHaunchChoice) // flange follow
                    {
                        //given height at flange follow
                        getCirclePoint(spPlane, barArc, startpointonbeam, vCoord1, dHaunchHeight, out outpoint2);

                        //assume that haunch edge is perpendicular to rafter axis
                        AstSTEELAUTOMATIONLib.IVector3d origincoordx = new DSCGEOMCOMLib.Vector3dClass();
                        origincoordx = outpoint2.Subtract(startpointonbeam);
                        origincoordx.Normalize();
                        AstSTEELAUTOMATIONLib.IVector3d chamferCoord = new DSCGEOMCOMLib.Vector3dClass();
                        chamferCoord.setFrom(vCoord2);
                        chamferCoord.Multiply(-1);
                        chamferCoord.Normalize();
                        // chamferCoord points along vCoord2 with length dHaunchHeight -
                        // dHaunchChamfer1, after the reverse and the negative scale cancel.
                        chamferCoord.Multiply(-dHaunchHeight + fillerData.dHaunchChamfer1);

                        //expected Since we want cope to be done along vCoord2, rotate chamferCoord along vCoord2 by dAngle
                        angle1 = origincoordx.GetAngle(chamferCoord);
                        // Math.Acos(-1.0) is pi, so a start angle over 90 degrees is clamped to 45
                        // degrees and a smaller one is halved, e.g. 100 degrees becomes 45 and 60
                        // becomes 30.
                        if (angle1 > Math.Acos(-1.0) / 2)
                            angle1 = Math.Acos(-1.0) / 4;
                        else
                            angle1 = angle1 * 0.5;

                        AstSTEELAUTOMATIONLib.IPoint3d customPoint = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPoint3d point1InPlate = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPoint3d point2InPlate = new DSCGEOMCOMLib.Point3dClass();
                        AstSTEELAUTOMATIONLib.IPlane plane = new DSCGEOMCOMLib.planeClass();

                        //cope calculated as normal
                        AstSTEELAUTOMATIONLib.ICS3d frameCs = cbeam.cs;


                        AstSTEELAUTOMATIONLib.IVector3d ZAxis = frameCs.ZAxis;
                        AstSTEELAUTOMATIONLib.IVector3d reverseCoord2 = new DSCGEOMCOMLib.Vector3dClass();
                        reverseCoord2.setFrom(vCoord2);
                        reverseCoord2.Multiply(-1);
                        // The sign test runs only when chamferCoord is not parallel to the frame Z
                        // axis; otherwise the first rotation keeps the positive sign.
                        bool paraCheck = chamferCoord.IsParallelWith(ZAxis);

                        if (paraCheck == false)
                        {

                            customPoint.setFrom(startpointonbeam);
                            customPoint.Add(chamferCoord);
                            plane.CreateFromPointAndNormal(customPoint, chamferCoord);
                            point1InPlate.setFrom(startpointonbeam);
                            point2InPlate.setFrom(startpointonbeam);

                            point1InPlate.Project(plane, vCoord2);
                            Utils.projectAlongBeam(cbeam, plane, customPoint, ref point2InPlate);
                            double dDistanceInPlate = point1InPlate.DistanceTo(point2InPlate);

                            AstSTEELAUTOMATIONLib.IPlane plane2 = new DSCGEOMCOMLib.planeClass();
                            plane2.CreateFromPointAndNormal(point1InPlate, reverseCoord2);
                            point2InPlate.orthoProject(plane2);
                            AstSTEELAUTOMATIONLib.IVector3d pointvectorCoord2 = new DSCGEOMCOMLib.Vector3dClass();
                            pointvectorCoord2 = point2InPlate.Subtract(point1InPlate);
                            pointvectorCoord2.Normalize();
                            bool coord2Check = pointvectorCoord2.IsCodirectionalWith(norm);

                            // If the in-plate offset points along the spPlane normal and is still
                            // shorter than dLen, the first rotation goes the other way.
                            if ((coord2Check == true) && (dDistanceInPlate < dLen))
                                angle1 = angle1 * -1;
                        }

                        //cope calculated
                        AstSTEELAUTOMATIONLib.IVector3d rotateVector = vCoord1.CrossProduct(vCoord2);


                        do
                        {
                            dupLoopcount--;
                            customPoint.setFrom(startpointonbeam);
                            // chamferCoord is rotated in place each pass. Together with the
                            // halving below, this bisects the angle at which the distance measured
                            // in the plate equals dLen.
                            chamferCoord.RotateBy(rotateVector, -(angle1));
                            customPoint.Add(chamferCoord);
                            plane.CreateFromPointAndNormal(customPoint, chamferCoord);

                            point1InPlate.setFrom(startpointonbeam);
                            point2InPlate.setFrom(startpointonbeam);
                            point1InPlate.Project(plane, vCoord2);
                            Utils.projectAlongBeam(cbeam, plane, customPoint, ref point2InPlate);
                            // dDist is reused here for the in-plate length; its earlier value as
                            // the corner distance has already been used. cope now holds the error
                            // against dLen, not a chamfer.
                            dDist = point1InPlate.DistanceTo(point2InPlate);
                            cope = Math.Abs(dDist - dLen);
                            angle1 = angle1 / 2;
                            if (((dDist > dLen) && (angle1 < 0)) || ((dDist < dLen) && (angle1 > 0)))
                            {
                                angle1 = angle1 * -1;
                            }
                        } while (cope > dAngleTolerance && dupLoopcount > 0);
                        // outpoint is the converged beam point. Shifting the plane by the chamfer
                        // and projecting both points again gives the start and end of the
                        // chamfered edge.
                        outpoint.setFrom(point2InPlate);
                        plane.Translate(fillerData.dHaunchChamfer1);
                        point1InPlate.Project(plane, vCoord2);
                        point2InPlate.orthoProject(plane);
                        m_HaunchStart.setFrom(point1InPlate);
                        m_HaunchEnd.setFrom(point2InPlate);
                        // The height is measured back from the corner to the final start point.
                        dHeight1 = startpointonbeam.DistanceTo(m_HaunchStart);

                    }
                    else if (4 == fillerData.nHeightHaunchChoice)
                    {
                        // dHeight1 is the step offset of the search until the loop ends, when it
                        // is overwritten with the solved height.
                        dHeight1 = 0;
                        int intersectCount = 0;
                        while (!Utils.Equals(dLen, dLen1) && dHeight1 < dLen)
                        {
                            if (1 == plateside)
                            {
                                // Translate moves the shared spPlane; it is moved back after the
                                // intersection, so each pass shifts it from its original
                                // position.
                                spPlane.Translate(-dLen + dHeight1);
                            }
                            else { spPlane.Translate(dLen - dHeight1); }

                            spPlane.intersectWithArc(barArc, ref intersectCount,
                                        ref point1, ref point2);

                            if (1 == plateside)
                            {
                                spPlane.Translate(dLen - dHeight1);
                            }
                            else { spPlane.Translate(-dLen + dHeight1); }

                            // Of the two circle hits, the one nearer the corner is kept. The angle
                            // between vCoord2 and the chord to it replaces the straight-rafter
                            // angle in the same sine-rule formulas used for choice 4 above.
                            dDist2 = startpointonbeam.DistanceTo(point1);
                            dDist = startpointonbeam.DistanceTo(point2);
                            if (dDist2 < dDist)
                            {
                                outpoint.setFrom(point1);
                            }
                            else
                            {
                                outpoint.setFrom(point2);
                            }

                            AstSTEELAUTOMATIONLib.IVector3d VecCoord3 = outpoint.Subtract(startpointonbeam);
                            dAngle = vCoord2.GetAngle(VecCoord3);
                            // using sine rule
                            dLen2 = (dLen - dHeight1) / Math.Sin(dAngle);
                            dGamma = dReqHeight - 2 * fillerData.dHaunchChamfer1;
                            dAngle5 = Math.Acos(dGamma / dLen2);
                            dCopeAngleTop = fillerData.dHaunchChamfer1 / Math.Cos(dAngle5);
                            dDist3 = dReqHeight - (fillerData.dHaunchChamfer1 / Math.Cos(dAngle - dAngle5));
                            dAngle5 = Math.Sqrt(Math.Pow(dLen2, 2) + Math.Pow(dDist3, 2) - (2 * dLen2 * dDist3 * (Math.Cos(dAngle))));
                            dAngleGamma = Math.Asin((dLen2 * Math.Sin(dAngle) / dAngle5)) + Math.Asin(fillerData.dHaunchChamfer1 / dAngle5);
                            dLen1 = Math.Sqrt(Math.Pow(dAngle5, 2) - Math.Pow(fillerData.dHaunchChamfer1, 2)) - (fillerData.dHaunchChamfer1 / Math.Tan(dAngleGamma));
                            dHeight1 = dHeight1 + 0.001;
                        }
                        dHeight1 = dDist3;
                        vCoord2.Normalize();
                        vCoord2.Multiply(dHeight1);
                        m_HaunchStart.setFrom(startpointonbeam);

                        m_HaunchStart.Add(vCoord2);

                        // Arc angles for the end length dLen2 + dCopeAngleTop and for the run
                        // dLen2. Rotating the centre-to-corner vector by each angle gives the
                        // radial lines that locate the end point and outpoint on the circle.
                        GetArcLength(barArc, dLen2 + dCopeAngleTop, out dLen1, out dAngle);
                        GetArcLength(barArc, dLen2, out dLen1, out dAngle4);


                        AstSTEELAUTOMATIONLib.IVector3d vecOuterPoint = startpointonbeam.Subtract(cent);
                        AstSTEELAUTOMATIONLib.IVector3d vecInterPoint = startpointonbeam.Subtract(cent);

                        vecOuterPoint.RotateBy(outNormal, dAngle);
                        vecInterPoint.RotateBy(outNormal, dAngle4);

                        AstSTEELAUTOMATIONLib.ILine3d outerLine = new DSCGEOMCOMLib.Line3dClass();
                        AstSTEELAUTOMATIONLib.ILine3d interLine = new DSCGEOMCOMLib.Line3dClass();
                        outerLine.CreateFromVectorAndPoint(cent, vecOuterPoint);
                        interLine.CreateFromVectorAndPoint(cent, vecInterPoint);
                        AstSTEELAUTOMATIONLib.IPoint3dArray endPoints = new DSCGEOMCOMLib.Point3dArrayClass();
                        AstSTEELAUTOMATIONLib.IPoint3dArray intPoints = new DSCGEOMCOMLib.Point3dArrayClass();
                        endPoints = outerLine.IntersectCurve((AstSTEELAUTOMATIONLib.ICurve3d)barArc);
                        intPoints = interLine.IntersectCurve((AstSTEELAUTOMATIONLib.ICurve3d)barArc);

                        // Points are set only when both radial lines meet the circle twice. In
                        // each case the hit nearer the corner is chosen, because a line through
                        // the centre crosses the circle on both sides.
                        if (intPoints.Count > 1 && endPoints.Count > 1)
                        {
                            point1 = endPoints[0];
                            point2 = endPoints[1];
                            double point1Dist = startpointonbeam.DistanceTo(point1);
                            double point2Dist = startpointonbeam.DistanceTo(point2);
                            if (point1Dist < point2Dist)
                                m_HaunchEnd.setFrom(point1);
                            else
                                m_HaunchEnd.setFrom(point2);

                            point1 = intPoints[0];
                            point2 = intPoints[1];
                            point1Dist = startpointonbeam.DistanceTo(point1);
                            point2Dist = startpointonbeam.DistanceTo(point2);
                            if (point1Dist < point2Dist)
                                outpoint.setFrom(point1);
                            else
                                outpoint.setFrom(point2);

                        }
                        dHaunchHeight = dHeight1;
                    }
                }

                //haunch length input on UI
                else
                {
                    if (1 == plateside)
                    {
                        // The plane is moved by dLen and, unlike in the loop above, is not moved
                        // back, so spPlane stays translated after this branch.
                        spPlane.Translate(-dLen);
                    }
                    else { spPlane.Translate(dLen); }
                    int count = 0;
                    spPlane.intersectWithArc(barArc, ref count, ref point1, ref point2);

                    // dHeight is reused as a distance here; the nearer of the two plane-circle
                    // hits becomes outpoint.
                    dHeight = startpointonbeam.DistanceTo(point1);
                    dDist = startpointonbeam.DistanceTo(point2);
                    if (dHeight < dDist)
                    {
                        outpoint.setFrom(point1);
                    }
                    else
                    {
                        outpoint.setFrom(point2);
                    }

                    if (fillerData.nHeightHaunchChoice == 0 || 1 == fillerData.nHeightHaunchChoice
                      || 2 == fillerData.nHeightHaunchChoice)
                    {
                        dHeight1 = dReqLenBeam2;
                    }
                    else if (3 == fillerData.nHeightHaunchChoice)
                    {
                        AstSTEELAUTOMATIONLib.IVector3d VecCoord3 = new DSCGEOMCOMLib.Vector3dClass();
                        // In this branch dCopeAngleTop holds the chord length from the corner to
                        // outpoint, not a cope.
                        dCopeAngleTop = startpointonbeam.DistanceTo(outpoint);

                        VecCoord3 = outpoint.Subtract(startpointonbeam);
                        dAngle = vCoord2.GetAngle(VecCoord3);
                        // Example with height 300, chamfer 0, chord 500 and a chord angle of 90
                        // degrees: acos(0.6) = 53.13 degrees, dAngle5 = 36.87 degrees, dHeight1 =
                        // 300 / 0.8 = 375.
                        dAngle5 = dAngle - Math.Acos((dReqLenBeam2 - fillerData.dHaunchChamfer1) / dCopeAngleTop);
                        dHeight1 = dReqLenBeam2 / Math.Cos(dAngle5);
                    }
                    else if (4 == fillerData.nHeightHaunchChoice)
                    {
                        AstSTEELAUTOMATIONLib.IVector3d VecCoord3 = new DSCGEOMCOMLib.Vector3dClass();
                        dCopeAngleTop = startpointonbeam.DistanceTo(outpoint);

                        VecCoord3 = outpoint.Subtract(startpointonbeam);
                        dAngle = vCoord2.GetAngle(VecCoord3);
                        // Example with dReqHeight 400, chamfer 0, chord 500 and a chord angle of
                        // 90 degrees: asin(0.8) = 53.13 degrees, dAngle5 = 36.87 degrees, dHeight1
                        // = 400 / cos(53.13 degrees) = 666.7.
                        dAngle5 = (Math.PI / 2) - Math.Asin((dReqHeight - (2 * fillerData.dHaunchChamfer1)) / dCopeAngleTop);
                        dHeight1 = (dReqHeight - fillerData.dHaunchChamfer1) / Math.Cos(dAngle - dAngle5);
                        dHaunchHeight = dHeight1;
                    }

                    vCoord2.Normalize();
                    vCoord2.Multiply(dHeight1);
                    m_HaunchStart.setFrom(startpointonbeam);
                    m_HaunchStart.Add(vCoord2);


                    dDist = m_HaunchStart.DistanceTo(outpoint);
                    // The direction from outpoint to the start is turned by the angle whose sine
                    // is chamfer over distance, e.g. 20 / 400 gives about 2.87 degrees. The turned
                    // line through the start meets the circle at the end point, taking the hit
                    // nearer PointPlate4.
                    dAngle = Math.Asin(fillerData.dHaunchChamfer1 / dDist);
                    AstSTEELAUTOMATIONLib.IVector3d rotateVector = new DSCGEOMCOMLib.Vector3dClass();
                    rotateVector = m_HaunchStart.Subtract(outpoint);

                    rotateVector.RotateBy(outNormal, dAngle);

                    AstSTEELAUTOMATIONLib.ILine3d rotateLine = new DSCGEOMCOMLib.Line3dClass();
                    rotateLine.CreateFromVectorAndPoint(m_HaunchStart, rotateVector);
                    AstSTEELAUTOMATIONLib.IPoint3dArray intPointArray = new DSCGEOMCOMLib.Point3dArrayClass();
                    intPointArray = barArc.IntersectCurve((AstSTEELAUTOMATIONLib.ICurve3d)rotateLine);
                    if (intPointArray.Count > 1)
                    {
                        point1 = intPointArray[0];
                        point2 = intPointArray[1];
                        double point1Dist = PointPlate4.DistanceTo(point1);
                        double point2Dist = PointPlate4.DistanceTo(point2);
                        if (point1Dist < point2Dist)
                            m_HaunchEnd.setFrom(point1);
                        else
                            m_HaunchEnd.setFrom(point2);
                    }
                }
            }

            //get point on plate from intersecting point
            AstSTEELAUTOMATIONLib.IPlane plate = new DSCGEOMCOMLib.planeClass();
            // The plane through the start with normal m_PlateNormal; the end point is projected
            // onto it along the rafter mid X axis to get an end point on the plate.
            plate.CreateFromPointAndNormal(m_HaunchStart, m_PlateNormal);
            AstSTEELAUTOMATIONLib.IPoint3d endPointOnplate = new DSCGEOMCOMLib.Point3dClass();
            endPointOnplate.setFrom(m_HaunchEnd);
            endPointOnplate.Project(plate, ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis);

            //Set the output weld length to second haunch
            m_dWeldLengthBeamWeb = endPointOnplate.DistanceTo(outpoint) - fillerData.dHaunchChamfer1;

            //weld length to first haunch
            double dDistEnd = outpoint.DistanceTo(m_HaunchEnd);
            // The angle between plate direction and rafter axis is folded to at most 90 degrees,
            // e.g. 150 degrees becomes 30.
            dAngle = m_PlateDir.GetAngle(cbeam.PhysicalCSMid.XAxis);
            if (dAngle > Math.PI / 2)
                dAngle = Math.PI - dAngle;
            double dSquare = Math.Pow(fillerData.dHaunchChamfer1, 2);
            double dSquareEnd = Math.Pow(dDistEnd, 2);
            // Law of cosines on the chamfer and the outpoint-to-end distance, e.g. 20 and 30 at 90
            // degrees gives sqrt(400 + 900) = 36.06. The flange-web weld is the start-to-end
            // length less this value.
            double dR = Math.Sqrt(dSquare + dSquareEnd - (2 * fillerData.dHaunchChamfer1 * dDistEnd * Math.Cos(dAngle)));
            m_dWeldLengthFlangeWeb = m_HaunchEnd.DistanceTo(m_HaunchStart) - dR;

            return jointStatus;
        }
    }
}
