/*
 * Computes the haunch geometry and strength check for an apex joint with a single haunch, as part
 * of ApexSingleHaunchDesign. getHaunchDirectionsForPlate builds the haunch start point and
 * direction from two end-plate points and two beam directions, using a straight or a bent-beam
 * construction. It stores weld lengths in m_dWeldLengthBeamWeb and m_dWeldLengthFlangeWeb, and the
 * overall haunch height in m_dHaunchHeight, which checkHaunchAndRafter reads and passes with the
 * filler data to HaunchAndRafterStrengthCheck. getHaunchDimensions finds haunch distances by a
 * halving search on a rotation angle, using getNormal to pick the rotation sense. Both geometry
 * methods normalize and rescale the vectors passed to them, so callers see those vectors changed.
 */
using System;

using AstSTEELAUTOMATIONLib;
using System.Resources;

using DSCPROFILESACCESSCOMLib;
using System.Windows.Forms;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        #region Members

        /// <summary>
        /// Places the haunch on the first input beam and returns its start point and a direction
        /// point 10 units along the haunch line through the out parameters. Side effects: vector1
        /// and vector2 are rescaled, spPlane is translated on bent beams, and three geometry fields
        /// are written. Every path returns eJntOk.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus getHaunchDirectionsForPlate(ApexSingleHaunchDesign.JointFillerData fillerData, AstSTEELAUTOMATIONLib.IPoint3d PointPlate4, AstSTEELAUTOMATIONLib.IPoint3d PointPlate1, AstSTEELAUTOMATIONLib.IVector3d vector1, AstSTEELAUTOMATIONLib.IVector3d vector2, AstSTEELAUTOMATIONLib.IPlane spPlane, out AstSTEELAUTOMATIONLib.IPoint3d m_HaunchStart, out AstSTEELAUTOMATIONLib.IPoint3d m_HaunchEnd)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;

            // Only the first input object decides between the straight and bent construction; the
            // other methods in this file use the second one.
            AstSTEELAUTOMATIONLib.IBeam Beam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[0];
            AstSTEELAUTOMATIONLib.IPoint3d firstpoint = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d secondpoint = new DSCGEOMCOMLib.Point3dClass();

            double teta1;
            double teta2;
            double alpha;

            double dist1 = 0;
            double dist4;
            double dist5;
            double haunchpltop = 0;
            double haunchplbot = 0;
            double chamfer1 = 0;
            double chamfer1A = 0;
            double distalongweb = 0;
            double distalongflange = 0;
            double dz1;

            double haunchlenght = 0;

            AstSTEELAUTOMATIONLib.IVector3d vectproj = new DSCGEOMCOMLib.Vector3dClass();

            // dz1 is the distance between the two plate points; height choices 0 and 1 subtract
            // all or half of it from the nominal haunch height.
            dz1 = PointPlate4.DistanceTo(PointPlate1);

            AstSTEELAUTOMATIONLib.IPoint3d vectP = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectP2 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectP3 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectP7 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectP8 = new DSCGEOMCOMLib.Point3dClass();

            double ddateansoskelo = 0;
            
            // Effective haunch length. Choice 0 uses dHaunchLength as given, while choices 1 and 2
            // subtract end plate thickness and construction gap, e.g. 600 - 20 - 10 = 570. Any
            // other choice leaves it at 0.
            switch (fillerData.nLengthHaunchChoice1)
            {
                case 0:
                    haunchlenght = fillerData.dHaunchLength;
                    break;
                case 1:
                    haunchlenght = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap;
                    break;
                case 2:
                    haunchlenght = fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap - ddateansoskelo / 2;
                    break;
            }

            // Height to the top of the haunch plate. With dHaunchHeight 400 and dz1 40, choice 0
            // gives 360, choice 1 gives 380, and choices 2 and 3 give 400. Any other value leaves
            // 0, and then neither branch below sets the chamfer distances.
            switch (fillerData.nHeightHaunchChoice)
            {
                case 0:
                    haunchpltop = fillerData.dHaunchHeight - dz1;
                    break;
                case 1:
                    haunchpltop = fillerData.dHaunchHeight - dz1 / 2;
                    break;
                case 2:
                    haunchpltop = fillerData.dHaunchHeight;
                    break;
                case 3:
                    haunchpltop = fillerData.dHaunchHeight;
                    break;
            }

            AstSTEELAUTOMATIONLib.IVector3d normalv1v2 = vector1.CrossProduct(vector2);
            dz1 = PointPlate4.DistanceTo(PointPlate1);
            // vectP is a copy of PointPlate4 and is the origin for every point built below.
            vectP.setFrom(PointPlate4);
            double t1 = fillerData.dFlangePlateThickness1;
            double c1 = fillerData.dHaunchChamfer1;
            double c2 = fillerData.dHaunchChamfer2;
            double c3 = fillerData.dHaunchChamfer3;

            bool allou = Beam.IsKindOf( AstSTEELAUTOMATIONLib.eClassType.eBentBeamType);
            if ( !allou )
            {
                // dist1 is the slant distance along vector1 whose component perpendicular to
                // vector2 equals the haunch length. Since sin(π-θ) = sin θ, both branches give the
                // same value; at exactly π/2 both run and agree. Example: length 570 and teta1 60°
                // give 570 / 0.866 ≈ 658.2.
                teta1 = vector2.GetAngle(vector1);
                if (teta1 <= Math.PI / 2)
                {
                    dist1 = (haunchlenght) / Math.Sin(teta1);
                }
                if (teta1 >= Math.PI / 2)
                {
                    teta2 = Math.PI - teta1;
                    dist1 = (haunchlenght) / Math.Sin(teta2);
                }
                if (fillerData.nHeightHaunchChoice == 0 || fillerData.nHeightHaunchChoice == 1 || fillerData.nHeightHaunchChoice == 2)
                {
                    double beta, dist6;
                    // Law of cosines: dist6 is the side between the point at dist1 along vector1
                    // and the point at haunchpltop along vector2, with included angle teta1.
                    // Math.Asin returns NaN when dist6 is shorter than the haunch length or t1,
                    // and that NaN spreads into every derived distance.
                    dist6 = Math.Sqrt(Math.Pow(dist1, 2) + Math.Pow( haunchpltop , 2) - 2 * dist1 * (haunchpltop) * Math.Cos(teta1));
                    dist5 = Math.Sqrt(Math.Pow(dist6, 2) - Math.Pow(t1, 2));
                    beta = Math.Asin(haunchlenght / dist6) + Math.Asin(t1 / dist6);
                    // beta is the angle at which the flange thickness t1 is cut, so chamfer1 = t1
                    // / sin(beta) is the flange-thickness offset measured along the web. The web
                    // distance is the plate top minus this offset.
                    chamfer1 = t1 / Math.Sin(beta);
                    chamfer1A = c3 * Math.Sin(beta);
                    haunchplbot = c1 * Math.Sin(teta1 - (Math.PI / 2 - (Math.Asin(haunchlenght / dist6) + Math.Asin(t1 / dist6))));
                    distalongweb = haunchpltop - chamfer1;
                    distalongflange = chamfer1;
                }
                else if (3 == fillerData.nHeightHaunchChoice)  //haunchdir2
                {
                    double tuch1, dist6;
                    // Height choice 3 subtracts the flange thickness first. alpha is the tilt of
                    // the haunch line, and dividing by cos(alpha) turns vertical distances into
                    // distances along it.
                    tuch1 = haunchpltop - t1;
                    dist6 = Math.Sqrt(Math.Pow(dist1, 2) - Math.Pow(tuch1, 2)); //To dist vgainei apo to trigwno me katheto to tuch1, to dist1 einai to co0os apo to OP sto flange 
                    alpha = teta1 - Math.Acos(tuch1 / dist1);
                    distalongweb = haunchpltop / Math.Cos(alpha) - t1 / Math.Cos(alpha);
                    chamfer1A = t1 / Math.Cos(alpha);
                    haunchplbot = Math.Sin(Math.Acos(tuch1 / dist1)) * c1;
                    distalongflange = chamfer1A;
                }

                vectP2.setFrom(vectP);   //shmeio synoesewn(akmonioy me Doko)
                // vector1 and vector2 are rescaled in place, so each reuse first normalizes them
                // again.
                vector2.Normalize();
                vector2.Multiply(distalongweb);
                vectP2.Add(vector2);

                vectP3.setFrom(vectP);   //shmeio OP
                vector1.Normalize();
                vector1.Multiply(dist1);
                vectP3.Add(vector1);

                // vectproj runs from the web point to the flange point and is the haunch plate
                // line direction. dist4 is its full length.
                vectproj = vectP3.Subtract(vectP2);
                dist4 = vectproj.Length;
                
                vector1.Normalize();
                // vectP7 lies c1 short of the far end along vector1 and vectP8 lies c2 from the
                // origin, giving the ends of the weld on the beam.
                vector1.Multiply(dist1 - c1);
                vectP7.setFrom(vectP);
                vectP7.Add(vector1);
                
                vectP8.setFrom(vectP);
                
                vector1.Normalize();
                vector1.Multiply(c2);
                vectP8.Add(vector1);
                
                vectproj.Normalize();
                // secondpoint is pulled back from the far end of the haunch line by haunchplbot,
                // the chamfer allowance at the bottom.
                vectproj.Multiply(dist4 - haunchplbot);
                secondpoint.setFrom(vectP2);
                secondpoint.Add(vectproj);
            }

            else  // for a bent profile, the calculation of projection vector is different
            {
                // For a bent beam the system-line arc is rebuilt as a circle in the plane of
                // vector1 and vector2. Its center is projected into that plane, and the radius is
                // measured from the plate point.
                AstSTEELAUTOMATIONLib.IArc3d arc = ((AstSTEELAUTOMATIONLib.IBentBeam)Beam).get_SystemlineArc3d(true);
                AstSTEELAUTOMATIONLib.IPoint3d center = arc.Center;
                AstSTEELAUTOMATIONLib.IVector3d arcnormal = arc.Normal;
                AstSTEELAUTOMATIONLib.IPlane projectionplane = new DSCGEOMCOMLib.planeClass();
                projectionplane.CreateFromPointAndNormal(vectP, normalv1v2);
                center.orthoProject(projectionplane);
                double radious = vectP.DistanceTo(center);
            
                AstSTEELAUTOMATIONLib.IArc3d arcantilogo = new DSCGEOMCOMLib.Arc3dClass();
                arcantilogo.CreateFromPointAndNormal(center, normalv1v2, radious);
                AstSTEELAUTOMATIONLib.IVector3d normalantilogo = new DSCGEOMCOMLib.Vector3dClass();
       
                normalantilogo = vector1.CrossProduct(vector2);

                // spPlane is moved by minus the haunch length and cut with the circle. Of the two
                // intersections, the one nearer the plate point becomes the far haunch point
                // firstpoint.
                spPlane.Translate(-haunchlenght);
                AstSTEELAUTOMATIONLib.IPoint3d point1 = new DSCGEOMCOMLib.Point3dClass();
                AstSTEELAUTOMATIONLib.IPoint3d point2 = new DSCGEOMCOMLib.Point3dClass();
                int outInt = 0;
                spPlane.intersectWithArc(arcantilogo, ref outInt, ref point1, ref point2);

                dist1 = vectP.DistanceTo(point1);
                dist5 = vectP.DistanceTo(point2);
                if (dist1 < dist5)
                {
                    firstpoint.setFrom(point1);
                }
                else
                {
                    firstpoint.setFrom(point2);
                }

                AstSTEELAUTOMATIONLib.IVector3d proveivector = new DSCGEOMCOMLib.Vector3dClass();

                double dist8 = vectP.DistanceTo(firstpoint);

                proveivector = firstpoint.Subtract(vectP);

                // teta1 here is measured against the chord to firstpoint rather than against
                // vector1, because the beam curves away from its start direction.
                teta1 = vector2.GetAngle(proveivector);

                if (fillerData.nHeightHaunchChoice == 0 || fillerData.nHeightHaunchChoice == 1 || fillerData.nHeightHaunchChoice == 2)
                {
                    // Same law-of-cosines and chamfer construction as the straight case, but with
                    // the chord length dist8. vectP3 is the arc point itself instead of a point on
                    // a straight line.
                    dist5 = Math.Sqrt(Math.Pow(dist8, 2) + Math.Pow(haunchpltop, 2) - 2 * dist8 * haunchpltop * Math.Cos(teta1));
                    chamfer1 = t1 / Math.Sin(Math.Asin(haunchlenght / dist5) + Math.Asin(t1 / dist5));
                    chamfer1A = c3 * Math.Cos(Math.Asin(haunchlenght / dist5) + Math.Asin(t1 / dist5));
                    vectP3.setFrom(firstpoint);
                    vector2.Normalize();
                    vector2.Multiply(haunchpltop - chamfer1);
                    vectP2.setFrom(vectP);   //shmeio synoesewn(akmonioy me Doko)
                    vectP2.Add(vector2);
                    vectproj = vectP3.Subtract(vectP2);
                    dist4 = vectproj.Length;
                }
                else if (3 == fillerData.nHeightHaunchChoice)
                {
                    // Choice 3 recomputes dist1 from the chord angle. haunchpltop is then
                    // overwritten with h3 / cos(alpha), which sets how far vectP2 sits along
                    // vector2.
                    if (teta1 <= Math.PI / 2)
                    {
                        dist1 = haunchlenght / Math.Sin(teta1);
                    }
                    else
                    {
                        dist1 = haunchlenght / Math.Sin(Math.PI - teta1);
                    }
                    double h3 = haunchpltop - t1;
                    dist5 = Math.Sqrt(Math.Pow(dist1, 2) - Math.Pow(h3, 2));
                    alpha = teta1 - Math.Acos(h3 / dist1);
                    haunchpltop = h3 / Math.Cos(alpha);
                    chamfer1 = t1 / Math.Cos(alpha);
                    chamfer1A = c3 * Math.Sin(alpha);
                    vectP3.setFrom(firstpoint);
                    vector2.Normalize();
                    vector2.Multiply(haunchpltop);
                    vectP2.setFrom(vectP);   //shmeio synoesewn(akmonioy me Doko)
                    vectP2.Add(vector2);
                    vectproj = vectP3.Subtract(vectP2);
                }

                AstSTEELAUTOMATIONLib.IVector3d dokosp3d = vectP.Subtract(center);
                AstSTEELAUTOMATIONLib.IVector3d SystemCenterToFirstP = vectP3.Subtract(center);
                
                // Chamfer lengths are turned into arc angles with angle = arc length / radius,
                // e.g. c1 = 20 on radius 2000 gives 0.01 rad.
                double diat0 = c1 / radious;
                double diat1 = c2 / radious;

                // The ray to the far point is turned by +diat0 and the ray to the plate point by
                // -diat1, so the weld ends on the arc lie inside both chamfers.
                SystemCenterToFirstP.RotateBy(arcnormal, diat0);

                dokosp3d.RotateBy(arcnormal, -diat1);
                AstSTEELAUTOMATIONLib.ILine3d line1 = new DSCGEOMCOMLib.Line3dClass();
                AstSTEELAUTOMATIONLib.ILine3d line2 = new DSCGEOMCOMLib.Line3dClass();

                line1.CreateFromVectorAndPoint(center, SystemCenterToFirstP);
                line2.CreateFromVectorAndPoint(center, dokosp3d);

                AstSTEELAUTOMATIONLib.IPoint3dArray b1 = new DSCGEOMCOMLib.Point3dArrayClass();
                AstSTEELAUTOMATIONLib.IPoint3dArray b2 = new DSCGEOMCOMLib.Point3dArrayClass();

                b1 = arcantilogo.IntersectCurve(line1);
                b2 = arcantilogo.IntersectCurve(line2);

                // Intersections are sorted along the ray direction and the first is taken. If a
                // line misses the circle, vectP7 or vectP8 keeps the value it was given earlier.
                if (0 != b1.Count)
                {
                    Utils.SortPoints(ref b1, SystemCenterToFirstP);
                    vectP7 = (b1[0]);
                }

                AstSTEELAUTOMATIONLib.IVector3d ntoergenikonormalantilogo = new DSCGEOMCOMLib.Vector3dClass();
                // The plane through vectP3 with normal normalantilogo × vectproj contains the
                // haunch line. Projecting vectP7 onto it gives the flange-side end point on that
                // line.
                ntoergenikonormalantilogo = normalantilogo.CrossProduct(vectproj);
                AstSTEELAUTOMATIONLib.IPlane saanmesodokosp8 = new DSCGEOMCOMLib.planeClass();
                saanmesodokosp8.CreateFromPointAndNormal(vectP3, ntoergenikonormalantilogo);
                
                secondpoint = new DSCGEOMCOMLib.Point3dClass();
                secondpoint.setFrom(vectP7);
                secondpoint.orthoProject(saanmesodokosp8);

                if (0 != b2.Count)
                {
                    Utils.SortPoints(ref b2, dokosp3d);
                    vectP8 = b2[0];
                }
                distalongflange = chamfer1;

            } //end of bent profile calculation

            // Common tail: the haunch starts distalongflange beyond vectP2 along vector2. The end
            // point only marks the direction and is a fixed 10 units along vectproj.
            m_HaunchStart = new DSCGEOMCOMLib.Point3dClass();
            vector2.Normalize();
            vector2.Multiply(distalongflange);
            m_HaunchStart.setFrom(vectP2);
            m_HaunchStart.Add(vector2);
            vectproj.Normalize();
            vectproj.Multiply(10);
            m_HaunchEnd = new DSCGEOMCOMLib.Point3dClass();
            m_HaunchEnd.setFrom(m_HaunchStart);
            m_HaunchEnd.Add(vectproj);

            AstSTEELAUTOMATIONLib.IPoint3d vectPX2 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectPX3 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d vectPX4 = new DSCGEOMCOMLib.Point3dClass();

            // vectPX2 is c2 up from the plate point, vectPX3 is c3 below the web point, and
            // vectPX4 is chamfer1A along the haunch line from the web point.
            vector2.Normalize();
            vector2.Multiply(c2);

            vectPX2.setFrom(vectP);
            vectPX2.Add(vector2);
            vector2.Normalize();

            vector2.Multiply(-c3);

            vectPX3.setFrom(vectP2);
            vectPX3.Add(vector2);
            vectproj.Normalize();
            vectproj.Multiply(chamfer1A);
            vectPX4.setFrom(vectP2);
            vectPX4.Add(vectproj);

            // Weld lengths are straight distances: the beam weld between the two arc or line
            // points, and the flange-to-web weld from vectPX4 to secondpoint.
            m_dWeldLengthBeamWeb = vectP7.DistanceTo(vectP8);
            m_dWeldLengthFlangeWeb = vectPX4.DistanceTo(secondpoint);

            // The stored height adds t1, c2 and c3 back to the span between the chamfer points,
            // e.g. span 300 with 15, 20 and 20 gives 355.
            m_dHaunchHeight = vectPX2.DistanceTo(vectPX3) + fillerData.dFlangePlateThickness1 + fillerData.dHaunchChamfer2 + fillerData.dHaunchChamfer3;

            return result;
        }

        /// <summary>
        /// Converts a chord half-length to an arc angle and arc length: angle = asin(d / R) and
        /// length = angle · R. With R 1000 and d 500 this gives π/6 ≈ 0.5236 and ≈ 523.6. If d
        /// exceeds R, Math.Asin returns NaN for both outputs.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus GetArcLength(AstSTEELAUTOMATIONLib.IArc3d beamArc, double dfDistance, out double dfArcLength, out double dfAngle)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;

            double dfRadius = beamArc.Radius;
            dfAngle = Math.Asin(dfDistance / dfRadius);
            dfArcLength = dfAngle * dfRadius;

            return result;
        }

        /// <summary>
        /// Finds where a circle of radius haunchlenght around spPoint cuts spArc, taking the first
        /// hit sorted along spVector. spPoint is first projected in place into the arc's plane.
        /// With no intersection, a copy of the arc center is returned.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus getCirclePoint(AstSTEELAUTOMATIONLib.IPlane spPlane, AstSTEELAUTOMATIONLib.IArc3d spArc, AstSTEELAUTOMATIONLib.IPoint3d spPoint, AstSTEELAUTOMATIONLib.IVector3d spVector, double haunchlenght, out AstSTEELAUTOMATIONLib.IPoint3d spCirclePoint)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;

            AstSTEELAUTOMATIONLib.IVector3d normal = spArc.Normal;
            AstSTEELAUTOMATIONLib.IPoint3d center = spArc.Center;

            AstSTEELAUTOMATIONLib.IPlane centerprojection = new DSCGEOMCOMLib.planeClass();
            
            centerprojection.CreateFromPointAndNormal(center, normal);
            spPoint.orthoProject(centerprojection);

            AstSTEELAUTOMATIONLib.IArc3d circle = new DSCGEOMCOMLib.Arc3dClass();
            circle.CreateFromPointAndNormal(spPoint, normal, haunchlenght);

            AstSTEELAUTOMATIONLib.IPoint3dArray points = new DSCGEOMCOMLib.Point3dArrayClass();
            points = circle.IntersectCurve(spArc);

            if (points.Count > 0)
            {
                Utils.SortPoints(ref points, spVector);
                spCirclePoint = points[0];
            }
            else
            {
                spCirclePoint = new DSCGEOMCOMLib.Point3dClass();
                spCirclePoint.setFrom(center);
            }

            return result;
        }

        /// <summary>
        /// Solves for the distance dist1 along vect1 and the segment dist5 so that the haunch line
        /// meets the chamfer. It first estimates the line geometrically and then corrects its angle
        /// iteratively against the second input beam.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus getHaunchDimensions(AstSTEELAUTOMATIONLib.IPlane spPlane, AstSTEELAUTOMATIONLib.IPoint3d startPoint, AstSTEELAUTOMATIONLib.IVector3d vect1, AstSTEELAUTOMATIONLib.IVector3d vect2, double haunchHeight, double haunchLength, double chamfer, out double dist1, out double dist5)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;
            AstSTEELAUTOMATIONLib.IBeam Beam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1];
            
            double error = 0;
            double eps = 0.01;
            double fi = 0;
            
            int k = 200;
            
            AstSTEELAUTOMATIONLib.IVector3d pnormal = spPlane.Normal;
            double alpha = vect2.GetAngle(vect1); //gc kathetos me horizontal angle
            // Larger root of the law-of-cosines quadratic d² - 2H·cos(α)·d + (H² - L²) = 0 for the
            // distance along vect1. Example: H 300, L 500 and α 90° give d = √640000 / 2 = 400,
            // the 3-4-5 triangle.
            double dist1_b_2 = 4 * Math.Pow(haunchHeight, 2) * Math.Pow(Math.Cos(alpha), 2);
            double dist1_b_3 = 4 * (Math.Pow(haunchHeight, 2) - Math.Pow(haunchLength, 2));
            double dist1_b_4 = (haunchHeight * 2 * Math.Cos(alpha) + Math.Sqrt(dist1_b_2 - dist1_b_3)) / 2; //apo ton algebrikomu
            AstSTEELAUTOMATIONLib.IPoint3d p3dProj = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d p3dStart = new DSCGEOMCOMLib.Point3dClass();
            
            p3dProj.setFrom(startPoint);
            p3dStart.setFrom(startPoint);
            
            vect1.Normalize();
            vect1.Multiply(dist1_b_4);
            p3dStart.Add(vect1);
            vect2.Normalize();
            vect2.Multiply(haunchHeight);
            p3dProj.Add(vect2);
            
            AstSTEELAUTOMATIONLib.IVector3d vDokos3D = p3dStart.Subtract(p3dProj);
            AstSTEELAUTOMATIONLib.IVector3d vRotationNormal;
            
            // getNormal fixes the rotation axis sign, so that a positive fi turns vDokos3D in a
            // known direction relative to vect2.
            this.getNormal(vect1, vect2, vDokos3D, out vRotationNormal);
            fi = vDokos3D.GetAngle(vect2);
            // The first step is half the angle between the haunch line and vect2. Each pass halves
            // the step again.
            fi = fi / 2;

            AstSTEELAUTOMATIONLib.IPoint3d p3d1 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d p3d2 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d p3dTemp = new DSCGEOMCOMLib.Point3dClass();
            p3d1.setFrom(p3dStart);
            
            AstSTEELAUTOMATIONLib.IPlane line1patchmidpoint = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane patchmidpoint2d = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IVector3d vPatchNormal3d;
            
            // Bisection-style search. vDokos3D is rotated cumulatively by fi, the gap between the
            // projected beam point and the haunch line is measured, and the step direction flips
            // when the gap overshoots the chamfer. It stops within 0.01 or after 200 passes,
            // whichever comes first.
            do
            {
                k--;
                p3d1.setFrom(p3dProj);
                vDokos3D.RotateBy(vRotationNormal, fi);
                p3d1.Add(vDokos3D);
                
                line1patchmidpoint.CreateFromPointAndNormal(p3d1, pnormal);
                vPatchNormal3d = vDokos3D.CrossProduct(vRotationNormal);
                patchmidpoint2d.CreateFromPointAndNormal(p3d1, vPatchNormal3d);
                
                p3dTemp.setFrom(startPoint);
                // p3dTemp is reset to startPoint each pass, because projectAlongBeam writes its
                // result into it by reference.
                Utils.projectAlongBeam(Beam, line1patchmidpoint, p3d1, ref p3dTemp);
                p3d2.setFrom(p3dTemp);
                p3d2.orthoProject(patchmidpoint2d);
                double disti = p3dTemp.DistanceTo(p3d2);
                error = Math.Abs(disti - chamfer);
                fi /= 2;
                if (disti > chamfer && fi > 0 || disti < chamfer && fi < 0)
                {
                    fi *= -1;
                }
            }
            while (error > eps && k > 0);

            AstSTEELAUTOMATIONLib.ILine3d line1x = new DSCGEOMCOMLib.Line3dClass();
            AstSTEELAUTOMATIONLib.ILine3d line2x = new DSCGEOMCOMLib.Line3dClass();
            AstSTEELAUTOMATIONLib.ILine3d line3x = new DSCGEOMCOMLib.Line3dClass();
            // Intersecting the vect1 line with a vect2-parallel line and with the found haunch
            // line gives the two points from which dist1 and dist5 are measured. Both arrays are
            // read at index 0 without a count check.
            AstSTEELAUTOMATIONLib.IVector3d vector2d = p3d1.Subtract(p3dProj);
            
            line1x.CreateFromVectorAndPoint(startPoint, vect1);
            line2x.CreateFromVectorAndPoint(p3d1, vect2);
            line3x.CreateFromVectorAndPoint(p3d1, vector2d);

            AstSTEELAUTOMATIONLib.IPoint3dArray PointArr1 = line1x.IntersectCurve(line2x);
            AstSTEELAUTOMATIONLib.IPoint3dArray PointArr2 = line1x.IntersectCurve(line3x);

            AstSTEELAUTOMATIONLib.IPoint3d spp1 = PointArr1[0];
            AstSTEELAUTOMATIONLib.IPoint3d spp2 = PointArr2[0];

            dist1 = spp1.DistanceTo(startPoint);
            dist5 = spp1.DistanceTo(spp2);

            return result;
        }

        /// <summary>
        /// Returns ±(vect1 × vect2) by trial: vToRotate is turned 0.1 rad each way. The sign is
        /// kept if the positive turn ends farther from -vect2, and flipped otherwise. Equal angles
        /// select the negated normal.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus getNormal(AstSTEELAUTOMATIONLib.IVector3d vect1, AstSTEELAUTOMATIONLib.IVector3d vect2, AstSTEELAUTOMATIONLib.IVector3d vToRotate, out AstSTEELAUTOMATIONLib.IVector3d normal)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;
            
            normal = new DSCGEOMCOMLib.Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d normalvector = vect1.CrossProduct(vect2);
            AstSTEELAUTOMATIONLib.IVector3d vToRotateD = new DSCGEOMCOMLib.Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vToRotateM = new DSCGEOMCOMLib.Vector3dClass();
            
            vToRotateD.setFrom(vToRotate);
            vToRotateM.setFrom(vToRotate);
            
            vToRotateD.RotateBy(normalvector, 0.1);
            vToRotateM.RotateBy(normalvector, -0.1);
            
            AstSTEELAUTOMATIONLib.IVector3d invect2 = new DSCGEOMCOMLib.Vector3dClass();
            
            invect2.setFrom(vect2);
            invect2.Multiply(-1);
            
            double rotatedplus = 0;
            double rotatedminus = 0;
            
            rotatedplus = vToRotateD.GetAngle(invect2);
            rotatedminus = vToRotateM.GetAngle(invect2);
            
            if (rotatedplus > rotatedminus)
            {
                normal.setFrom(normalvector);
            }
            else
            {
                normal.setFrom(normalvector); 
                normal.Multiply(-1);
            }

            return result;
        }

        /// <summary>
        /// Runs the haunch-and-rafter strength check for one load case, indexed by nTorsorsIndex
        /// into the M, N, V and projected N arrays. It returns eJntBad if the check fails, and puts
        /// the smaller of the top and bottom resistances into each out value.
        /// </summary>
        AstSTEELAUTOMATIONLib.eJointStatus checkHaunchAndRafter(JointDesignReport Report, JointFillerData fillerData, StiffenersStrengthCheck stiffenerInspector, out double dFfHEd_sloped, out double dFfHEd, out double dFfBEd_sloped, double dAlpha, double dBeta, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus result = AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;

            ProfileData saveProfileData = new ProfileData((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1]);
            
            // With nSide2 equal to 0 there is no haunch to check. All three resistances are 0 and
            // the result is eJntOk.
            if (0 == fillerData.nSide2)// if you do not have haunches
            {
                dFfHEd_sloped = 0;
                dFfHEd = 0;
                dFfBEd_sloped = 0;
                return AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;
            }

            AstSTEELAUTOMATIONLib.IBeam Beam = (AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1];
            
            // fAngle is the angle between the beam's mid X axis and the plate normal. Length
            // choice 1 divides by its cosine to measure the haunch along the beam, e.g. 570 /
            // cos(0.1) ≈ 572.9.
            double fAngle = Beam.PhysicalCSMid.XAxis.GetAngle(m_PlateNormal);
            double haunchlenght = 0;
            
            if (1 == fillerData.nLengthHaunchChoice1)
            {
                haunchlenght = (fillerData.dHaunchLength - fillerData.dEndPlateThickness - fillerData.dConstructionGap) / Math.Cos(fAngle);
            }
            else  // h arxikh f kathetos apostash ths akmhs apo to Doko
            {
                haunchlenght = fillerData.dHaunchLength;
            }

            double fHaunchWebThickness = 0;
            double fHaunchFlangeWidth = 0;

            // nSide2 equal to 1 takes web thickness and flange width from the chosen rolled
            // section. Any other nonzero value uses the welded-plate dimensions from the filler
            // data.
            if (1 == fillerData.nSide2)
            {
                AstSTEELAUTOMATIONLib.IProfType pProfType = ((AstSTEELAUTOMATIONLib.IBeam)((AstSTEELAUTOMATIONLib.IAstObjectsArr)m_joint.InputObjects)[1]).getProfType();
                pProfType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                fHaunchWebThickness = pProfType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eBPPCommonData_Tw);
                fHaunchFlangeWidth = pProfType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eBPPCommonData_Bf);
            }
            else
            {
                fHaunchWebThickness = fillerData.dWebPlateThickness1;
                fHaunchFlangeWidth = fillerData.dFlangePlateWidth1;
            }
            UnitsManager unitsManager = new UnitsManager(m_joint.Units);
            
            // the check for haunch plate and top beam begins
            
            HaunchAndRafterStrengthCheck haunchCheck = new HaunchAndRafterStrengthCheck(EC3Joints.ApexSingleHaunch, unitsManager, Report, m_DesignSystem, saveProfileData, m_HaunchMaterial, m_SecBeamMaterial);

            double dbeamFlangeThicknessAtShortening, dbeamHeightAtShortening;
            // Flange thickness and height of the second beam are taken where it is shortened at
            // the joint, not from its nominal section.
            getSecBeamHeightAtShortening(out dbeamFlangeThicknessAtShortening, out dbeamHeightAtShortening);

            // this section assigns the dimensions of the haunch plate to the variables to be send to the check machine
            
            haunchCheck.BeamWeldThickness = fillerData.dEndPlFlangeTopWeldSize;
            haunchCheck.SecBeamFlange = dbeamFlangeThicknessAtShortening;
            haunchCheck.SecBeamHeight = dbeamHeightAtShortening;
            // ColumnHeight is fed the end plate thickness plus half the construction gap.
            haunchCheck.ColumnHeight = fillerData.dEndPlateThickness + fillerData.dConstructionGap / 2;
            
            if (1 == fillerData.nAdditionalPlateUnderHaunch)
            {
                haunchCheck.AdditionalPlateThickness = fillerData.dAdditionalPlateThickness;
            }
        
            haunchCheck.BottomHaunch = true;
            haunchCheck.BottomHaunchFlange = m_dHaunchFlange;
            // m_dHaunchHeight is the value written by getHaunchDirectionsForPlate, so that
            // geometry must be computed for this joint before the check.
            haunchCheck.BottomHaunchHeight = m_dHaunchHeight;
            haunchCheck.BottomHaunchLength = haunchlenght;
            haunchCheck.BottomHaunchWeb = fHaunchWebThickness;    //thickness
            haunchCheck.BottomHaunchWidth = fHaunchFlangeWidth;   // width
            haunchCheck.AlphaBottom = dAlpha;
            haunchCheck.BetaBottom = dBeta;
            haunchCheck.StiffenerInspector = stiffenerInspector;
            haunchCheck.HaunchFlangeMissing = m_bFlangeHaunchMissing;

            // Results are OR'ed into result, which starts as eJntOk, so a failed check is kept as
            // eJntBad.
            if (CheckState.kNotOK == 
                                (haunchCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfN_proj[nTorsorsIndex])))
            {
                result |= AstSTEELAUTOMATIONLib.eJointStatus.eJntBad;
            }
            else
            {
                result |= AstSTEELAUTOMATIONLib.eJointStatus.eJntOk;
            }

            // The governing resistance is the smaller of the top and bottom values for each of the
            // three quantities.
            dFfHEd_sloped = System.Math.Min(haunchCheck.FfHEd_sloped_top, haunchCheck.FfHEd_sloped_bottom);
            dFfHEd = System.Math.Min(haunchCheck.FfHEd_top, haunchCheck.FfHEd_bottom);
            dFfBEd_sloped = System.Math.Min(haunchCheck.FfBEd_sloped_top, haunchCheck.FfBEd_sloped_bottom);

            return result;
        }

        #endregion
    }

}
