/*
 * Builds the plate geometry of an apex joint between the joint's two input beams and derives sizes
 * that depend on it. GetPlateDirections does most of the work. It finds the joint end of each beam
 * and builds four cut planes and a mid-plane. It places two intersection points, tilts the plate
 * normals by the filler angle and passes them to EndPlate2Angles for the corner points. It leaves
 * m_PlateDir, m_PlateNormal and intersectionPoint1/2 in fields, which
 * computeHaunchDimensions4Check and computeColumnStiffenerLengths read, so it must run before
 * them; getVerticalDistBtwPlateAndSecBeam reads the m_dHaunchHeight set by
 * computeHaunchDimensions4Check.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using AxASTCONTROLSLib;
using DSCGEOMCOMLib;


namespace EC3JointDesign

{
	/// <summary>
	/// ApexSingleHaunchDesign COM class.
	/// </summary>
    public partial class ApexSingleHaunchDesign : INodeStressAppModule
	{
        /// <summary>
        /// Returns the main two beams cs.
        /// </summary>
        private void GetMainBeamDirection(out ICS3d mainCS)
        {
            // The first two input objects are cast to IBeam with no type check; beam 0 supplies
            // the X axis and origin, beam 1 is cut against it.
            IBeam pBeam0 = (IBeam)m_joint.InputObjects[0];
            IBeam pBeam1 = (IBeam)m_joint.InputObjects[1];

            // Gets main beam direction
            ICS3d stCS = new CS3dClass();
            ICS3d endCS = new CS3dClass();

            // Computing point position
            eBeamEnd conj1 = eBeamEnd.BEAM_END_EndJoint;
            eBeamEnd conj2 = eBeamEnd.BEAM_END_EndJoint;

            // The two calls differ only in the leading flag; the origin of stCS after each call is
            // kept as position1 and position2, and their difference becomes the Y axis.
            pBeam1.getCutOuterCS(true, pBeam0, ref stCS, ref endCS, ref conj1, ref conj2, true);
            IPoint3d position1 = stCS.Origin;

            pBeam1.getCutOuterCS(false, pBeam0, ref stCS, ref endCS, ref conj1, ref conj2, true);
            IPoint3d position2 = stCS.Origin;

            // X comes from beam 0's mid system and Y runs from position2 to position1; Z is Y × X,
            // so Z is square to both.
            IVector3d mainBeamXAx = pBeam0.PhysicalCSMid.XAxis;
            IVector3d mainBeamYAx = position1.Subtract(position2);
            IVector3d mainBeamZAx = mainBeamYAx.CrossProduct(mainBeamXAx);

            mainCS = new CS3dClass();
            // The system is placed at beam 0's mid-system origin, not at the cut points.
            mainCS.Origin = pBeam0.PhysicalCSMid.Origin;
            mainCS.XAxis = mainBeamXAx;
            mainCS.YAxis = mainBeamYAx;
            mainCS.ZAxis = mainBeamZAx;
        }


        /// <summary>
        /// Returns vect1 along beam 0 away from its joint end, the plate normal normal1, coordY1 as
        /// MainBeamZAxis × normal1, the first mitre plane csMit1 and corner points 1 and 4. It also
        /// stores intersectionPoint1/2, m_PlateDir and m_PlateNormal in fields; the status returned
        /// is JS_OK on every path.
        /// </summary>
        private eJointStatus GetPlateDirections(ApexSingleHaunchDesign.JointFillerData fillerData, out IVector3d vect1, out IVector3d coordY1, out IVector3d normal1, out IPoint3d PointPlate4, out IPoint3d PointPlate1, out IPlane csMit1)
		{
			eJointStatus result = eJointStatus.JS_OK;

            IBeam pBeam0 = (IBeam)m_joint.InputObjects[0];
            IBeam pBeam1 = (IBeam)m_joint.InputObjects[1];

            // Gets main beam direction
            IVector3d vectorX0 = pBeam0.PhysicalCSMid.XAxis;
            // Gets secondary beam direction
            IVector3d vectorX1 = pBeam1.PhysicalCSMid.XAxis;

            bool bParallel = (vectorX0.IsParallelWith(vectorX1));


            // bIsSymmetricalSecondary tests beam 0 and bIsSymmetricalMainbeam tests beam 1; the
            // code below uses them as they stand.
            bool   bIsSymmetricalSecondary = pBeam0.IsKindOf(eClassType.CLASS_TYPE_SYM_BEAM_WO_HAUNCH);
            bool   bIsSymmetricalMainbeam = pBeam1.IsKindOf(eClassType.CLASS_TYPE_SYM_BEAM_WO_HAUNCH);

            IPoint3d pt0Start = pBeam0.PhysicalCSStart.Origin;
            IPoint3d pt0End = pBeam0.PhysicalCSEnd.Origin;
            IPoint3d pt1Start = pBeam1.PhysicalCSStart.Origin;
            IPoint3d pt1End = pBeam1.PhysicalCSEnd.Origin;
        
            IVector3d MainBeamYAxis = pBeam0.PhysicalCSMid.YAxis;
            IVector3d MainBeamZAxis = pBeam0.PhysicalCSMid.ZAxis;

            eBeamEnd bmPlateConj = eBeamEnd.BEAM_END_EndJoint;
            eBeamEnd pt1PlateConj = eBeamEnd.BEAM_END_EndJoint;
            eBeamEnd bmPlateConj2 = eBeamEnd.BEAM_END_EndJoint;
            eBeamEnd pt1PlateConj2 = eBeamEnd.BEAM_END_EndJoint;

            bool bSymSameDir = false;

            IPoint3d PointPlateA1 = new Point3dClass();
            IPoint3d PointPlateA2 = new Point3dClass();
            IPoint3d PointPlateB1 = new Point3dClass();
            IPoint3d PointPlateB2 = new Point3dClass();

            IPlane PlanePlateA1 = new planeClass();
            IPlane PlanePlateA2 = new planeClass();
            IPlane PlanePlateB1 = new planeClass();
            IPlane PlanePlateB2 = new planeClass();

            // The fields are reset here. The collinear branch fills them directly, and the other
            // branch replaces them later by plane intersections.
            intersectionPoint1 =new Point3dClass();
            intersectionPoint2 =new Point3dClass();

            IVector3d secondaryVect;
            IVector3d stiffNormal;

            //1.Computing intersection point "IP" between main beam axis Line and 
            // secondary beam axis Plane
            // sorted points on secondary beam contour
            // IP that we search is middle point between the two containing the web points
            //
            // 2.We compute the 'Profile Plate' which passes the middle of the segment
            //  'p1Secnd--IP' of the secondary beam and is perpendicular with the secondary beam.
            //
            // 3.A second plane, which is the 'Mitre Plane' is
            //  created. It passes through the 'IP' and has the normal given by the bisectig 
            // line of the angle formed by the storey line and the secondary beam.
            //
            // 4.The intersection line between the Profile Plane and the mitre plane will
            // give the intersection point IP1 situated near the inside flange of the
            // secondary beam.
            //
            // 5.Construct a local cs with origin IP1, normal on the mitre plane(HuaStmpNrml)
            // and a z axe normal on that one.

            if (bIsSymmetricalSecondary)
            {
                // When beam 0 is of the symmetric kind, the four end points are sorted along beam
                // 0's axis. If the two inner points are exactly equal, the beams meet end to end
                // at one point, and bSymSameDir sends them to the collinear branch even when the
                // axes are not parallel.
                IPoint3dArray ptArray0 = new Point3dArrayClass();

                ptArray0.Add(pt0Start);
                ptArray0.Add(pt0End);
                ptArray0.Add(pt1Start);
                ptArray0.Add(pt1End);
                Utils.SortPoints(ref ptArray0,vectorX0);
                // ptArray0[0] and ptArray0[3] not in convenable order for the moment
                IPoint3d middlePt = ptArray0[1];
                IPoint3d middlePt1 = ptArray0[2];

                if (middlePt.x == middlePt1.x && middlePt.y == middlePt1.y && middlePt.z == middlePt1.z)
                {
                    bSymSameDir = true;
                }
            }
            
            // Collinear or end-to-end beams have no usable cut systems against each other. Here
            // the joint ends, offsets and planes are built from the end points and profile sizes
            // instead.
            if (bParallel || bSymSameDir)
            {
                IPoint3dArray ptParArray = new Point3dArrayClass();
                IVector3d vecParTemp;

                ptParArray.Add(pt0Start);
                ptParArray.Add(pt0End);
                ptParArray.Add(pt1Start);
                ptParArray.Add(pt1End);
                Utils.SortPoints(ref ptParArray, vectorX0);

                // Point1Par1 becomes the midpoint of the two inner sorted points. For example,
                // beam 0 from x=0 to 1000 and beam 1 from 1000 to 2000 give inner points 1000 and
                // 1000 and a midpoint at 1000. The plane through it, normal to beam 0's axis,
                // separates the joint ends from the far ends.
                IPoint3d Point1Par0 = ptParArray[1];
                IPoint3d Point1Par1 = ptParArray[2];

                vecParTemp = Point1Par0.Subtract(Point1Par1);
                vecParTemp.Multiply(0.5);
                Point1Par1.Add(vecParTemp);

                IPlane ptParPlane = new planeClass();
                ptParPlane.CreateFromPointAndNormal(Point1Par1, vectorX0);

                double dPlaneDist0 = ptParPlane.get_DistanceTo(pt0Start);
                double dPlaneDist1 = ptParPlane.get_DistanceTo(pt0End);
                double dPlaneDist2 = ptParPlane.get_DistanceTo(pt1Start);
                double dPlaneDist3 = ptParPlane.get_DistanceTo(pt1End);

                IPoint3d ptParB0 = new Point3dClass(); ;
                IPoint3d ptParB1 = new Point3dClass(); ;

                // Each beam's end nearer the plane is its joint end. In the example, pt0End lies
                // at 0 and pt0Start at 1000, so beam 0 joins at its end, vect1 runs from the
                // midpoint to pt0Start and ptParB0 is pt0End; the same test sets beam 1's end and
                // secondaryVect.
                if (dPlaneDist0 < dPlaneDist1)
                {
                    bmPlateConj = eBeamEnd.BEAM_END_StartJoint;
                    vect1 = pt0End.Subtract(Point1Par1);
                    ptParB0.setFrom(pt0Start);
                }
                else
                {
                    bmPlateConj = eBeamEnd.BEAM_END_EndJoint;
                    vect1 = pt0Start.Subtract(Point1Par1);
                    ptParB0.setFrom(pt0End);
                }

                if (dPlaneDist2 < dPlaneDist3)
                {
                    pt1PlateConj = eBeamEnd.BEAM_END_StartJoint;
                    secondaryVect = pt1End.Subtract(Point1Par1);
                    ptParB1.setFrom(pt1Start);
                }
                else
                {
                    pt1PlateConj = eBeamEnd.BEAM_END_EndJoint;
                    secondaryVect = pt1Start.Subtract(Point1Par1);
                    ptParB1.setFrom(pt1End);
                }

                // normal1 is beam 0's Z axis at the joint point, and the COM_RH values of both
                // profiles set the offsets across it; dSize takes beam 0's value when the two
                // differ.
                normal1 = pBeam0.getCSAtPoint(Point1Par1).ZAxis;
                double dFlange0 = pBeam0.getProfType().getGeometricalData(eProfCommonData.COM_RH);
                double dFlange1 = pBeam1.getProfType().getGeometricalData(eProfCommonData.COM_RH);
                double dSize;
                if (!Utils.Equals(dFlange0, dFlange1))
                {
                    dSize = dFlange0;
                }
                else
                {
                    dSize = dFlange1;
                }

                // For beams meeting end to end the normal is reversed, so the two intersection
                // points swap sides.
                if (bSymSameDir)
                {
                    normal1.Multiply(-1);
                }

                // intersectionPoint2 lies dSize/2 along the normal and intersectionPoint1 dSize/2
                // against it, so dSize 300 puts them 150 each side of the midpoint. The final
                // Multiply(-1) turns normal1 back toward intersectionPoint2.
                normal1.Normalize();
                normal1.Multiply(dSize / 2);

                intersectionPoint2.setFrom(Point1Par1);
                intersectionPoint2.Add(normal1);
                normal1.Normalize();
                normal1.Multiply(-dSize / 2);
                intersectionPoint1.setFrom(Point1Par1);
                intersectionPoint1.Add(normal1);
                normal1.Multiply(-1);

                // The four plate points sit on the beams' joint ends, offset by half of each
                // beam's own COM_RH: A1 and A2 on beam 1, B1 and B2 on beam 0. Suffix 2 lies on
                // intersectionPoint2's side and suffix 1 on intersectionPoint1's side; each
                // Normalize resets the length before the next offset, and the multiplier's sign
                // picks the side.
                IVector3d intPntTempVect = intersectionPoint2.Subtract(intersectionPoint1);
                intPntTempVect.Normalize();
                intPntTempVect.Multiply(dFlange1 / 2);

                PointPlateA2.setFrom(ptParB1);
                PointPlateA2.Add(intPntTempVect);

                intPntTempVect.Normalize();
                intPntTempVect.Multiply(dFlange0 / 2);
                PointPlateB2.setFrom(ptParB0);
                PointPlateB2.Add(intPntTempVect);

                intPntTempVect.Normalize();
                intPntTempVect.Multiply(-dFlange1 / 2);
                PointPlateA1.setFrom(ptParB1);
                PointPlateA1.Add(intPntTempVect);

                intPntTempVect.Normalize();
                intPntTempVect.Multiply(dFlange0 / 2);
                PointPlateB1.setFrom(ptParB0);
                PointPlateB1.Add(intPntTempVect);

                // All four planes share normal1, so they are parallel offsets across the joint.
                PlanePlateA1.CreateFromPointAndNormal(PointPlateA1, normal1);
                PlanePlateB1.CreateFromPointAndNormal(PointPlateB1, normal1);
                PlanePlateA2.CreateFromPointAndNormal(PointPlateA2, normal1);
                PlanePlateB2.CreateFromPointAndNormal(PointPlateB2, normal1);


                // stiffNormal is taken across vect1: from both beam vectors for end-to-end beams,
                // otherwise from the offset direction. MainBeamYAxis and MainBeamZAxis are then
                // rebuilt from it, so the later rotations use this joint's frame instead of beam
                // 0's own axes.
                if (bSymSameDir)
                {
                    stiffNormal = vect1.CrossProduct(secondaryVect);
                }
                else
                {
                    stiffNormal = intPntTempVect.CrossProduct(vect1);
                }

                MainBeamYAxis = intPntTempVect.CrossProduct(stiffNormal);
                MainBeamZAxis = vect1.CrossProduct(intPntTempVect);

            }
		    else
		    {
                // Each beam is cut against the other, the two calls per beam differing only in the
                // leading flag. Each cut system's origin and Z axis define one plate plane: A1 and
                // A2 on beam 0, B1 and B2 on beam 1. The end flags passed by ref are read below to
                // orient vect1 and secondaryVect.
                ICS3d planarCS = null;
                ICS3d planarCS2 = null;
                ICS3d planarCS3 = null;
                ICS3d planarCS4 = null;

                pBeam0.getCutOuterCS(true, pBeam1, ref planarCS, ref planarCS2, ref bmPlateConj, ref bmPlateConj2, true);
                PointPlateA1 = planarCS.Origin;
                PlanePlateA1.CreateFromPointAndNormal(PointPlateA1, planarCS.ZAxis);

                pBeam0.getCutOuterCS(false, pBeam1, ref planarCS, ref planarCS2, ref bmPlateConj, ref bmPlateConj2, true);
                PointPlateA2 = planarCS.Origin;
                PlanePlateA2.CreateFromPointAndNormal(PointPlateA2, planarCS.ZAxis);

                pBeam1.getCutOuterCS(true, pBeam0, ref planarCS3, ref planarCS4, ref pt1PlateConj, ref pt1PlateConj2, true);
                PointPlateB1 = planarCS3.Origin;
                PlanePlateB1.CreateFromPointAndNormal(PointPlateB1, planarCS3.ZAxis);

                pBeam1.getCutOuterCS(false, pBeam0, ref planarCS3, ref planarCS4, ref pt1PlateConj, ref pt1PlateConj2, true);
                PointPlateB2 = planarCS3.Origin;
                PlanePlateB2.CreateFromPointAndNormal(PointPlateB2, planarCS3.ZAxis);

                // vector that gives profile primary bm direction/order	
                if (bmPlateConj == eBeamEnd.BEAM_END_StartJoint)
                {
                    // vect1 points along beam 0 away from its joint end, so joining at the start
                    // gives end − start.
                    vect1 = pt0End.Subtract(pt0Start);
                }
                else
                {
                    vect1 = pt0Start.Subtract(pt0End);
                }
                if (pt1PlateConj == eBeamEnd.BEAM_END_StartJoint)
                {
                    secondaryVect = PointPlateB2.Subtract(PointPlateB1);
                }
                else
                {
                    secondaryVect = PointPlateB1.Subtract(PointPlateB2); 
                }

                // stiffNormal = vect1 × secondaryVect is normal to the plane that holds both beam
                // directions.
                stiffNormal = vect1.CrossProduct(secondaryVect);

                // The mitre cut system of beam 0 against beam 1 supplies the frame: its Z axis
                // becomes MainBeamYAxis and its X axis becomes the rotation axis MainBeamZAxis.
                pBeam0.getCutMiterCS(-1, pBeam1, ref planarCS, ref planarCS2, ref bmPlateConj, ref bmPlateConj2);
                MainBeamYAxis = planarCS.ZAxis;
                MainBeamZAxis = planarCS.XAxis;
            }

            // Searching Limit conitours for the point construction line
			IAugPolygon3d jointStucture = new AugPolygon3dClass();
			// Beam 0's contour points are sorted along stiffNormal, so the first and last are its
			// extremes across the beams' plane. PointST1 is their midpoint: extremes at 0 and 200
			// along stiffNormal put it at 100. With an empty contour, StrMin and StrMax stay the
			// freshly created points.
			Utils.ComputeContourForBeam( pBeam0, 3, out jointStucture );

			IPoint3dArray strArray = new Point3dArrayClass();
			strArray = jointStucture.Vertices;

			IPoint3d StrMin = new Point3dClass();
			IPoint3d StrMax = new Point3dClass();
			IPoint3d PointST1 = new Point3dClass();
	
			if ( (int)strArray.Count != 0 )
			{
				Utils.SortPoints(ref strArray, stiffNormal);
				StrMin = strArray[0];
				StrMax = strArray[(int)strArray.Count-1];
			}

			double dMaxHgt = StrMin.DistanceTo(StrMax);
		
			IVector3d stiff1Vect = StrMin.Subtract(StrMax);
			stiff1Vect.Normalize();
			stiff1Vect.Multiply(dMaxHgt/2);

			PointST1.setFrom(StrMax);
			PointST1.Add(stiff1Vect);

			IPlane stiff1Planar = new planeClass();
			// stiff1Planar is normal to stiffNormal and passes through that midpoint; every plate
			// corner point, here and in EndPlate2Angles, is found in this plane.
			stiff1Planar.CreateFromPointAndNormal(PointST1,stiffNormal);

            // Outside the collinear cases, each intersection point is where the mid-plane meets
            // one cut plane of each beam: A1 with B1, and A2 with B2.
            if (!bParallel && !bSymSameDir)
            {
                stiff1Planar.intersectWithPlanes(PlanePlateA1, PlanePlateB1, out intersectionPoint1);
                stiff1Planar.intersectWithPlanes(PlanePlateA2, PlanePlateB2, out intersectionPoint2);
            }

			stiff1Vect = intersectionPoint2.Subtract(intersectionPoint1);
			// coordZ lies in the mid-plane, square to the line between the intersection points; it
			// is the start direction of the plate normals for the bisecting option.
			IVector3d coordZ = stiff1Vect.CrossProduct(stiffNormal);
			bool bIsParallelTemp = vect1.IsParallelWith(secondaryVect);

            IVector3d vecpar;
            if(bIsParallelTemp)
            {
                vecpar = intersectionPoint2.Subtract(intersectionPoint1);
                coordY1 = vecpar .CrossProduct(vect1);
            }
            else
            {
                coordY1 = vect1.CrossProduct(secondaryVect);
            }

			double coordAngle =0;

			// Unless either beam is of the symmetric kind, both intersection points shift along
			// the line between them by (t + gap/2) / tan of the angle between vect1 and that line.
			// For example, a 20 mm plate, a 4 mm gap and 60° give 22 / 1.732 ≈ 12.7 mm.
			IVector3d coordYGivenAngles = intersectionPoint2.Subtract(intersectionPoint1);
			if ( !bIsSymmetricalSecondary && !bIsSymmetricalMainbeam)
            {
                double dAngle = vect1.GetAngle(coordYGivenAngles);
                coordAngle = (fillerData.dEndPlateThickness + fillerData.dConstructionGap / 2) / Math.Tan(dAngle);
                coordYGivenAngles.Normalize();
                coordYGivenAngles.Multiply(coordAngle);
                intersectionPoint1.Add(coordYGivenAngles);
                intersectionPoint2.Add(coordYGivenAngles);
            }

			// dPi is π and fillerData.dAngle is in degrees, so 10° gives 0.1745 rad, half of which
			// goes to each plate face.
			double dPi = Math.Acos(-1);

			//StandardPlateDirection
			double dPlateAngle = fillerData.dAngle*dPi/180;
			// Side 1 starts from intersectionPoint1 and side 2 from intersectionPoint2.
			// nBisectingLine 0 starts both normals from coordZ, any other value from
			// MainBeamYAxis. normal1 turns by +half the angle and Vector2 by −half about
			// MainBeamZAxis, so the two faces open by the full angle.
			normal1=new Vector3dClass();
			IVector3d Vector2 =new Vector3dClass();
			IPoint3d PointPlate2,PointPlate3;
			IPlane csMit2;

			//******** Side 1 = Beam0 *********
			if( fillerData.nSide1 == 0 )
			{
			  // Bisecting Line
			  if( fillerData.nBisectingLine == 0 )
			  {
				normal1.setFrom(coordZ);
				Vector2.setFrom(coordZ);
				normal1.RotateBy( MainBeamZAxis,  dPlateAngle/2 );
				Vector2.RotateBy( MainBeamZAxis,  -dPlateAngle/2 );

				EndPlate2Angles(fillerData,normal1,Vector2, 
					intersectionPoint1, PlanePlateA1, PlanePlateA2, PlanePlateB1, PlanePlateB2, stiff1Planar, 
					out PointPlate1,out PointPlate2,out PointPlate3,out PointPlate4,out csMit1,out csMit2);
			  }
			  // to Web z
			  else
			  {
				normal1.setFrom(MainBeamYAxis);
				Vector2.setFrom(MainBeamYAxis);
				normal1.RotateBy( MainBeamZAxis,  dPlateAngle/2 );
				Vector2.RotateBy( MainBeamZAxis,  -dPlateAngle/2 );

				EndPlate2Angles(fillerData,normal1,Vector2, 
					intersectionPoint1, PlanePlateA1, PlanePlateA2, PlanePlateB1, PlanePlateB2, stiff1Planar, 
					out PointPlate1,out PointPlate2,out PointPlate3,out PointPlate4,out csMit1,out csMit2);
			  }
			}
			//********* Side 2 = Beam1 *********
			else
			{
			  // Bisecting Line
			  if( fillerData.nBisectingLine == 0 )
			  {
				normal1.setFrom(coordZ); 
				Vector2.setFrom(coordZ);
				// Side 2 reverses the rotation axis, which mirrors the rotation sense; the
				// reversal also carries into coordY1 at the end.
				MainBeamZAxis.Multiply(-1);
				normal1.RotateBy( MainBeamZAxis,  dPlateAngle/2 );
				Vector2.RotateBy( MainBeamZAxis,  -dPlateAngle/2 );

				EndPlate2Angles(fillerData,normal1,Vector2, 
					intersectionPoint2, PlanePlateA1, PlanePlateA2, PlanePlateB1, PlanePlateB2, stiff1Planar,
					out PointPlate1,out PointPlate2,out PointPlate3,out PointPlate4,out csMit1,out csMit2);
			  }
			  // to Web z
			  else
			  {
				MainBeamZAxis.Multiply(-1);
				normal1.setFrom(MainBeamYAxis); 
				Vector2.setFrom(MainBeamYAxis);
				normal1.RotateBy( MainBeamZAxis,  dPlateAngle/2 );
				Vector2.RotateBy( MainBeamZAxis,  -dPlateAngle/2 );

				EndPlate2Angles(fillerData,normal1,Vector2, 
					intersectionPoint2, PlanePlateA1, PlanePlateA2, PlanePlateB1, PlanePlateB2, stiff1Planar,
					out PointPlate1,out PointPlate2,out PointPlate3,out PointPlate4,out csMit1,out csMit2);
			  }
			}

			// m_PlateDir = normal1 × stiffNormal runs in the mid-plane along the plate face;
			// together with m_PlateNormal it is read by the haunch and stiffener computations.
			m_PlateDir=normal1.CrossProduct(stiffNormal);

			// Vector of the normal z axe
			m_PlateNormal=new Vector3dClass();
			m_PlateNormal.setFrom(normal1);

			coordY1 = MainBeamZAxis.CrossProduct( normal1 );


			return result;
		}

        /// <summary>
        /// Moves one point t + gap/2 against normal1 and another the same distance along normal2,
        /// so a 20 mm plate and a 4 mm gap give 22 mm each way; a mitre plane goes through each.
        /// The corner points are triple intersections with planePtr: csMit1 pairs with csplane3 and
        /// csplane4, csMit2 with csplane1 and csplane2. GetPlateDirections passes A1, A2, B1, B2 in
        /// that order, and JS_OK is returned.
        /// </summary>
        private eJointStatus EndPlate2Angles(ApexSingleHaunchDesign.JointFillerData fillerData, IVector3d normal1, IVector3d normal2, IPoint3d intersectionPoint, IPlane csplane1, IPlane csplane2, IPlane csplane3, IPlane csplane4, IPlane planePtr, out IPoint3d PointPlate1, out IPoint3d PointPlate2, out IPoint3d PointPlate3, out  IPoint3d PointPlate4, out IPlane csMit1, out IPlane csMit2)
		{
			eJointStatus result = eJointStatus.JS_OK;

            IBeam pBeam0 = (IBeam)m_joint.InputObjects[0];
            IBeam pBeam1 = (IBeam)m_joint.InputObjects[1];

            double dEPThick1 = fillerData.dEndPlateThickness;
            double dCstrGap = fillerData.dConstructionGap;


            PointPlate1=new Point3dClass();
            PointPlate2=new Point3dClass();
            csMit1=new planeClass();
            csMit2=new planeClass();

            IVector3d normal = new Vector3dClass();
            normal.setFrom(normal1);
            IVector3d normal5 = new Vector3dClass();
            normal5.setFrom(normal2);

            PointPlate1.setFrom(intersectionPoint);

            normal.Normalize();
            normal.Multiply(-(dEPThick1 + dCstrGap/2));
            PointPlate1.Add(normal);
            // csMit1's normal is normal1 scaled and reversed, so it points away from normal1's
            // side.
            csMit1.CreateFromPointAndNormal(PointPlate1,normal);


            PointPlate2.setFrom(intersectionPoint);
            normal5.Normalize();
            normal5.Multiply(dEPThick1 + dCstrGap / 2);
            PointPlate2.Add(normal5);
            csMit2.CreateFromPointAndNormal(PointPlate2,normal5);


			// The offset points only fix the mitre planes. PointPlate1 and PointPlate2 are
			// replaced by the intersections, and points 3 and 4 come out the same way.
			planePtr.intersectWithPlanes(csplane4, csMit1,out PointPlate1); 
			planePtr.intersectWithPlanes(csplane2, csMit2, out PointPlate2);

			planePtr.intersectWithPlanes(csplane1, csMit2,out PointPlate3);
			planePtr.intersectWithPlanes(csplane3, csMit1, out PointPlate4); 


			return result;
		}



		/// <summary>
		/// Sets m_dHaunchHeight, m_dHaunchLength and m_dHaunchFlange from the filler data and the
		/// haunch end points. It reads m_PlateDir and m_PlateNormal, so GetPlateDirections must run
		/// first. Each angle is folded into 0..π/2, so the direction of the vectors does not change
		/// the result.
		/// </summary>
		private void computeHaunchDimensions4Check(ApexSingleHaunchDesign.JointFillerData fillerData, IPoint3d m_HaunchStart, IPoint3d m_HaunchEnd)
		{
            IBeam pBeam0 = (IBeam)m_joint.InputObjects[0];
            IBeam pBeam1 = (IBeam)m_joint.InputObjects[1];
		
			double dFlang, dBes;
			getSecBeamHeightAtShortening(out dFlang, out dBes); 

            IVector3d haunchVec;
            double     angle;
            double     sinAngle;

			// Choices 0 and 1 subtract all or half of dBes from getSecBeamHeightAtShortening.
			// Choice 3 divides by the sine of the haunch's angle to the plate, so 200 at 60° gives
			// 200 / 0.866 ≈ 230.9. Choice 2 and any unknown value keep the given height.
			if (fillerData.nHeightHaunchChoice == 0)
			{
				// Given
				m_dHaunchHeight = fillerData.dHaunchHeight - dBes;
			}
			else if (1==fillerData.nHeightHaunchChoice)
			{
				// Web middle
				m_dHaunchHeight = fillerData.dHaunchHeight - dBes/2;
			}
			else if (2== fillerData.nHeightHaunchChoice)
			{
				// End Haunch
				m_dHaunchHeight = fillerData.dHaunchHeight;
			}
			else if (3 == fillerData.nHeightHaunchChoice)
			{
				// At Angle
				haunchVec = m_HaunchStart.Subtract(m_HaunchEnd);

				//angle between 2 beams
				angle = haunchVec.GetAngle(m_PlateDir);

				if (angle > Math.PI/2)
				{
					angle = Math.PI - angle; 
				}

				sinAngle=Math.Sin(angle);
				m_dHaunchHeight = fillerData.dHaunchHeight / sinAngle;
			}
			else
			{
				m_dHaunchHeight = fillerData.dHaunchHeight;
			}

            double haunchAngle;
            IVector3d vectorMBSB;
            double cosAngle;

			// Choice 1 keeps the given length. Any other value divides by the cosine of the
			// haunch's angle to the plate normal, so 500 at 10° gives 500 / 0.985 ≈ 507.7; choice
			// 2 then subtracts the end plate thickness over the sine of the angle to m_PlateDir.
			if ( fillerData.nLengthHaunchChoice1 == 1)
			{
				// Given
				m_dHaunchLength = fillerData.dHaunchLength;
			}
			else
			{
				// Frt Plate
				vectorMBSB = m_HaunchEnd.Subtract(m_HaunchStart);

				haunchAngle = m_PlateNormal.GetAngle(vectorMBSB);
				if (haunchAngle > Math.PI/2)
				{
					haunchAngle = Math.PI - haunchAngle; 
				}
				cosAngle = Math.Cos(haunchAngle);
				m_dHaunchLength = fillerData.dHaunchLength / cosAngle;


				// End Haunch
				if (fillerData.nLengthHaunchChoice1 == 2)
				{
					double haunchAngle1 = m_PlateDir.GetAngle(vectorMBSB);
					if (haunchAngle1 > Math.PI/2)
					{
						haunchAngle1 = Math.PI - haunchAngle1;
					}
					m_dHaunchLength = m_dHaunchLength -  (fillerData.dEndPlateThickness/ Math.Sin(haunchAngle1));

				}
			}
           

            IVector3d HaunchVec=m_HaunchEnd.Subtract(m_HaunchStart);
			double	dAngle = m_PlateDir.GetAngle(HaunchVec);
 			if (dAngle > Math.PI/2)
			{
				 dAngle = Math.PI - dAngle;
			}
	
			// With nSide2 equal to 1, the flange thickness is read from the profile named by
			// sHaunchClass1 and sHaunchSection1, built on beam 1's profile type object; otherwise
			// the flange plate thickness is used.
			if ( 1== fillerData.nSide2 )
			{
				IProfType pFlgProf = pBeam1.getProfType();
				pFlgProf.createProfType(fillerData.sHaunchClass1,fillerData.sHaunchSection1);
				m_dHaunchFlange = pFlgProf.getGeometricalData(eProfCommonData.FLANGE_THICKNESS);
			}
			else
			{
				m_dHaunchFlange = fillerData.dFlangePlateThickness1;
			}	
		
			// The thickness is measured across the sloped cut, so it is divided by the sine of the
			// haunch's angle to the plate: 14 mm at 80° gives 14 / 0.985 ≈ 14.2 mm.
			m_dHaunchFlange = m_dHaunchFlange * (1/Math.Sin(dAngle));
		}

	
        /// <summary>
        /// Compute the distance between end plate (top and  bottom side ) and  secondary beam
        /// </summary>
        /// <param name="bTopDist">True for computing distance between Top End Plate and Secondary Beam</param>
        /// <param name="bIgnoreHaunch">True=returns the distance between the end 
        /// plate and the profile  without any haunch</param>
        /// <returns>distance between end plate and Secondary beam</returns>
        private double getVerticalDistBtwPlateAndSecBeam(ApexSingleHaunchDesign.JointFillerData fillerData, bool bTopDist, bool bIgnoreHaunch)
		{
            // EndPlate field values
            if(bTopDist)
            {
                return fillerData.dEndPlateProjTop;
            }
            else
            {
                if (!bIgnoreHaunch)
                {
                    return fillerData.dEndPlateProjBottom;
                }
                else
                {
                    // With bIgnoreHaunch the bottom distance adds m_dHaunchHeight, so it reflects
                    // the last computeHaunchDimensions4Check call; the top distance does not read
                    // bIgnoreHaunch.
                    return fillerData.dEndPlateProjBottom + m_dHaunchHeight;
                }
            }
		}
	
		/// <summary>
		/// With bUsedForChecking the lengths stored in the filler data come back unchanged.
		/// Otherwise each stiffener whose type is neither None nor Doubler gets a length from beam
		/// 0's section.
		/// </summary>
		private void computeColumnStiffenerLengths(ApexSingleHaunchDesign.JointFillerData fillerData, bool bUsedForChecking, out double  dStiff1Length,out double dStiff2Length)
		{
			dStiff1Length = fillerData.dLengthStiffener1;
			dStiff2Length = fillerData.dLengthStiffener2;
			if (!bUsedForChecking)
			{
				IBeam pBeam0 = (IBeam)m_joint.InputObjects[0];
				IBeam pBeam1 = (IBeam)m_joint.InputObjects[1];


				double dSize = pBeam0.getProfType().getGeometricalData(eProfCommonData.COM_RH);
                double dFlang = pBeam0.getProfType().getGeometricalData(eProfCommonData.FLANGE_THICKNESS);
				// Both stiffeners use beam 0's COM_RH minus its flange thickness and the
				// StiffenerFlangeGap setting at each flange, for example 300 − 2 · (14 + 5) = 262.
				// A half stiffener then takes 131 and a three-quarter one 196.5; other types keep
				// the full value.
				double dUsableGap = (double) DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0,"StiffenerFlangeGap");
				double dAngle = (pBeam0.PhysicalCSMid.XAxis).GetAngle(m_PlateDir);
				if (dAngle > Math.PI/2)
				{
					dAngle = Math.PI - dAngle;
				}
				// A sloped stiffener is lengthened by 1 / sin of the acute angle between the beam
				// axis and m_PlateDir, so 131 at 60° gives ≈ 151.3. A sine at or below 1e-6
				// divides by 1, which keeps the length finite. Stiffener 2 takes its angle from
				// beam 1's axis.
				double dSin = Math.Sin(dAngle);
				

				//Check the stiffener 0 Type
				if (fillerData.nStiffenerType1 != (int)eStiffType.Stiffener_None && fillerData.nStiffenerType1 != (int)eStiffType.Doubler)
				{
					dStiff1Length = dSize - 2 * (dFlang + dUsableGap);
				
					switch(fillerData.nStiffenerType1)
					{
						case (int)eStiffType.Stiffener_Half:
							dStiff1Length = dStiff1Length / 2;
							break;

						case (int)eStiffType.Stiffener_ThreeQuarter:
							dStiff1Length = dStiff1Length * 0.75;
							break;
					}

					// sloped
					if (1 == fillerData.nSloped1)
					{
						dStiff1Length = dStiff1Length / (dSin>1e-6? dSin:1);
					}
				}

				// Computations Sect2 in page Limit VB
				dAngle = (pBeam1.PhysicalCSMid.XAxis).GetAngle(m_PlateDir);
				if (dAngle > Math.PI/2)
				{
					dAngle = Math.PI - dAngle;
				}
				dSin = Math.Sin(dAngle);
	
				// Check the stiffener 0 Type
				if (fillerData.nStiffenerType2 != (int)eStiffType.Stiffener_None && fillerData.nStiffenerType2 != (int)eStiffType.Doubler)
				{
					dStiff2Length = dSize - 2 * (dFlang + dUsableGap);

					switch(fillerData.nStiffenerType2)
					{
						case (int)eStiffType.Stiffener_Half:
							dStiff2Length = dStiff2Length / 2;
							break;

						case (int)eStiffType.Stiffener_ThreeQuarter:
							dStiff2Length = dStiff2Length * 0.75;  
							break;
					}

					// sloped

					if (1 == fillerData.nSloped2)
					{
						dStiff2Length = dStiff2Length / (dSin > 1e-6 ? dSin : 1);
					}
				}
			}
		}
  
    }

}
