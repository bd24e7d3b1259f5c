/*
 * Works out the widths of the one or two stiffeners beside a gusset plate where a diagonal input
 * beam meets input object 0. It also provides a helper that averages positions built from
 * spacings. getStiffenerWidth picks a reference point on the diagonal from its profile reference
 * axes, then measures from the gusset plane out to the faces of input object 0 along the
 * diagonal's cross-section axis. Each geometric step first intersects a line with a beam's modeler
 * body; if that throws, it falls back to the profile outline projected into a plane. Both widths
 * are then trimmed for plate thickness, centring and which stiffeners the filler data asks for.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;
using AstSTEELAUTOMATIONLib;
using System.Drawing.Drawing2D;
using AstDocReport;
namespace EC3JointDesign
{
	///////////////////////////////////////////////////////////////////////////////
	// Module
	///////////////////////////////////////////////////////////////////////////////
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
	{
		/// <summary>
		/// nDiagIndex picks the diagonal (helpBeam): 1 takes input object 1, 2 takes the middle
		/// object (Count / 2), and any other value takes the last one. Input object 0 is beam1.
		/// Both outputs start at zero and stay zero on every early return: when nStiffener is 0,
		/// when an intersection gives no points, or when the gusset normal runs along the diagonal.
		/// </summary>
		void getStiffenerWidth ( JointFillerData fillerData , int nDiagIndex , out double dStiff1Width , out double dStiff2Width)
		{ICS3d ics1 = null , ics2 = null;
			eBeamEnd eEnd = default(eBeamEnd) , eBeam2End = default(eBeamEnd);
			dStiff1Width = 0.0;dStiff2Width = 0.0;
			
			// No stiffeners
			if(fillerData.nStiffener == 0)
				return;		
			IStraightBeam beam1 = (IStraightBeam) m_joint.InputObjects[0];
			IStraightBeam helpBeam;
			if(1 == nDiagIndex) helpBeam = (IStraightBeam) m_joint.InputObjects[1];
			else if(2 == nDiagIndex) helpBeam = (IStraightBeam) m_joint.InputObjects[(int) m_joint.InputObjects.Count / 2];
			else helpBeam = (IStraightBeam) m_joint.InputObjects[(int) m_joint.InputObjects.Count - 1];
			IPoint3d cutPlaneOrign = helpBeam.PhysicalCSMid.Origin;
			IVector3d cutPlaneNormal = helpBeam.PhysicalCSMid.XAxis;
			// The cut system at the diagonal's end facing beam1 supplies the gusset plate normal
			// (its Z axis) and a start point (its origin). eEnd reports which end of the diagonal
			// was cut.
			helpBeam.getCutOuterCS (true , (IBeam) beam1 , ref ics1 , ref ics2 ,ref eEnd , ref eBeam2End , true);
			IVector3d gussetPlateNormal = ics1.ZAxis;
			IPoint3d point = ics1.Origin;
			// When the start end is cut, the mid X axis is reversed, so the sign of the cut-plane
			// normal depends on which end meets beam1.
			if (eBeamEnd.BeamEnd_Start == eEnd) cutPlaneNormal.Multiply(-1);
			IPlane plane = (IPlane) new DSCGEOMCOMLib.planeClass();
			bool hmSectionAndWeakAxis;
			// For a rotated section on its weak axis, the diagonal's Y and Z axes swap roles.
			// Every later line built along beamYAxis or beamZAxis follows the swapped directions.
			Utils.isMainBeamRotated(helpBeam, beam1, out hmSectionAndWeakAxis, true);
			IVector3d beamZAxis , beamYAxis;
			if(hmSectionAndWeakAxis == false)
			{
				beamZAxis = helpBeam.PhysicalCSMid.ZAxis;
				beamYAxis = helpBeam.PhysicalCSMid.YAxis;
			}
			else
			{
				beamZAxis = helpBeam.PhysicalCSMid.YAxis;
				beamYAxis = helpBeam.PhysicalCSMid.ZAxis;
			}
			IPoint3d stiffPoint = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
			stiffPoint.setFrom(point);
			IPlane gussetPlane = (IPlane) new DSCGEOMCOMLib.planeClass();
			IPoint3d tempPoint = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
		
			gussetPlateNormal.Normalize();
			// For diagonal 1 or 2, a non-zero offset from the filler data scales the unit normal
			// by its negated value, so dDist2Diag1 = 20 moves stiffPoint 20 against the normal. An
			// offset within 1e-06 of zero adds the unit normal unchanged.
			if(1 == nDiagIndex && Math.Abs(fillerData.dDist2Diag1) > 1e-06)
				gussetPlateNormal.Multiply(-fillerData.dDist2Diag1);
			else if(2 == nDiagIndex && Math.Abs(fillerData.dDist2Diag2) > 1e-06)
				gussetPlateNormal.Multiply(-fillerData.dDist2Diag2);
			stiffPoint.Add(gussetPlateNormal);
			// Reversing the normal and normalizing it again drops the offset length, leaving a
			// unit normal for the planes below.
			gussetPlateNormal.Multiply(-1);	
			gussetPlateNormal.Normalize();
			// The four profile reference axes are first projected orthogonally into the diagonal's
			// mid cross section, so they are compared in one section.
			plane.CreateFromPointAndNormal(helpBeam.PhysicalCSMid.Origin , cutPlaneNormal);
			IPoint3d refPoint, refCoord7 , refCoord5, refCoord7Dou , refCoord5Dou ;
			IVector3d refVec;
			// The out variables are named out of order: refCoord7Dou receives Coord7 and refCoord7
			// receives Coord1. refVec is overwritten on each call and not read.
			helpBeam.getRefAxisWCS(eProfRefAxis.ProfRefAxis_Coord3, out refPoint, out refVec);
			helpBeam.getRefAxisWCS(eProfRefAxis.ProfRefAxis_Coord5, out refCoord5, out refVec);
			helpBeam.getRefAxisWCS(eProfRefAxis.ProfRefAxis_Coord7, out refCoord7Dou, out refVec);
			helpBeam.getRefAxisWCS(eProfRefAxis.ProfRefAxis_Coord1, out refCoord7, out refVec);
			
			refPoint.orthoProject(plane);
			refCoord5.orthoProject(plane);
			refCoord7.orthoProject(plane);
			refCoord7Dou.orthoProject(plane);
			// The plane is redefined as the shifted gusset plane. Copies of the four points are
			// projected onto it along the diagonal's axis.
			plane.CreateFromPointAndNormal(stiffPoint , gussetPlateNormal);
			IPoint3d tempRef = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
			IPoint3d tempRef5 = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
			IPoint3d tempRef7 = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
			IPoint3d tempRef7Dou = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
			tempRef.setFrom(refPoint);tempRef.Project(plane,cutPlaneNormal);
			tempRef5.setFrom(refCoord5);tempRef5.Project(plane, cutPlaneNormal);
			tempRef7.setFrom(refCoord7);tempRef7.Project(plane, cutPlaneNormal);
			tempRef7Dou.setFrom(refCoord7Dou);tempRef7Dou.Project(plane, cutPlaneNormal);
			// The reference point that moved least, meaning the one nearest the shifted gusset
			// plane, becomes stiffPoint. Because the comparison is strict, the earlier point wins
			// a tie: travel distances 12, 4, 4, 9 select the second.
			double minDist = double.MaxValue;
			double tempDist = refPoint.DistanceTo(tempRef);
			if (minDist > tempDist)
			{
				minDist = tempDist;
				stiffPoint = tempRef;
			}

			tempDist = refCoord5.DistanceTo(tempRef5);
			if (minDist > tempDist)
			{
				minDist = tempDist;
				stiffPoint = tempRef5;
			}

			tempDist = refCoord7.DistanceTo(tempRef7);
			if (minDist > tempDist)
			{
				minDist = tempDist;
				stiffPoint = tempRef7;
			}
			tempDist = refCoord7Dou.DistanceTo(tempRef7Dou);
			if (minDist > tempDist)
			{
				minDist = tempDist;
				stiffPoint = tempRef7Dou;
			}
			plane.CreateFromPointAndNormal(stiffPoint, cutPlaneNormal);
			ILine3d line3d = (ILine3d) new DSCGEOMCOMLib.Line3dClass();
			// A line through stiffPoint along the (possibly swapped) Z axis hits the web body, or
			// the connecting-end body if the web gives no points.
			line3d.CreateFromVectorAndPoint(stiffPoint , beamZAxis);
			IPoint3dArray points;
			try{
			 points = helpBeam.getAstModeler(eBodyContext.BodyContext_Web_1_Default).intersectWithLine(line3d);
			if((int)points.Count == 0)
				points = helpBeam.getAstModeler(eBodyContext.BodyContext_Connect_CoEnd).intersectWithLine(line3d);
			// Of the first and last hits, the one farther from stiffPoint becomes tempPoint. With
			// a single hit, both are the same point.
			if((int)points.Count > 0)
			{
				double dist1 = points[0].DistanceTo(stiffPoint);
				double dist2 =  points[(int)points.Count - 1].DistanceTo(stiffPoint);
				if(dist1 > dist2)
					tempPoint.setFrom(points[0]);
				else 
					tempPoint.setFrom(points[(int)points.Count - 1]);
			}
			else
				return;
			}catch(Exception e)
			{
				// Fallback when the modeler throws: the profile outline is placed in the cut end's
				// system, flattened into the cross section through stiffPoint, and cut by the same
				// line.
				IProfType profType = helpBeam.getProfType();
				IAugPolygon3d boundary = profType.getOuterAugPolygon (true, (double) 0.0001, false, false);
				boundary.TransformBy (helpBeam.getMatSysAsXY2Sys());
				if(eBeamEnd.BeamEnd_Start == eEnd)
					boundary.TransformBy (helpBeam.PhysicalCSStart.Matrix3d);
				else
					boundary.TransformBy (helpBeam.PhysicalCSEnd.Matrix3d);
				IPlane Intplane = (IPlane) new DSCGEOMCOMLib.planeClass();
				Intplane.CreateFromPointAndNormal(stiffPoint , helpBeam.PhysicalCSMid.XAxis);
				boundary.orthoProject(Intplane);
				IPoint3dArray intersectPoints = boundary.IntersectWithCurve((ICurve3d) line3d);
				if((int)intersectPoints.Count > 0)
				{
					double dist1 = intersectPoints[0].DistanceTo(stiffPoint);
					double dist2 =  intersectPoints[(int)intersectPoints.Count - 1].DistanceTo(stiffPoint);
					if(dist1 > dist2)
						tempPoint.setFrom(intersectPoints[0]);
					else 
						tempPoint.setFrom(intersectPoints[(int)intersectPoints.Count - 1]);

				}
				else
					return;
				// Only the direction from stiffPoint to the outline hit is kept. tempPoint is
				// rebuilt at stiffPoint plus weakProf along that direction. weakProf is
				// Distance1Max when the diagonal's Y axis is parallel to beam1's Y or Z axis, and
				// Width otherwise.
				IVector3d vector1 = tempPoint.Subtract(stiffPoint);
				IVector3d beamYdir = helpBeam.PhysicalCSMid.YAxis , beamZdir = helpBeam.PhysicalCSMid.ZAxis;
				IVector3d refBeamYdir = beam1.PhysicalCSMid.YAxis , refBeamZdir = beam1.PhysicalCSMid.ZAxis;
				bool areYdirParallel = beamYdir.IsParallelWith(refBeamYdir);
				bool areYdirParZdir = beamYdir.IsParallelWith(refBeamZdir);
				IProfType stiffProfile = helpBeam.getProfType();
				double weakProf;
				if(areYdirParallel || areYdirParZdir)
					weakProf = stiffProfile.getGeometricalData (eProfCommonData.ProfCommonData_Distance1Max) ;
				else
					weakProf = stiffProfile.getGeometricalData (eProfCommonData.ProfCommonData_Width);
				tempPoint.setFrom(stiffPoint);
				vector1.Normalize();
				vector1.Multiply(weakProf);
				tempPoint.Add(vector1);
			}
			gussetPlateNormal = ics1.ZAxis;
			// plane still holds the cross section through stiffPoint set above. The diagonal's mid
			// origin is moved onto it, and the width lines below start there.
			cutPlaneOrign.orthoProject(plane);
			IPlane stiffPlane = (IPlane) new DSCGEOMCOMLib.planeClass();
			IPlane stiffPlane1 = (IPlane) new DSCGEOMCOMLib.planeClass();
			stiffPlane.CreateFromPointAndNormal(point,gussetPlateNormal);
			IVector3d tempVec = tempPoint.Subtract(stiffPoint);
			stiffPlane1.CreateFromPointAndNormal(tempPoint , tempVec);
			ILine3d intersectLine = (ILine3d) new DSCGEOMCOMLib.Line3dClass();
			IPoint3dArray intersectPoints2 = (IPoint3dArray) new DSCGEOMCOMLib.Point3dArrayClass();
			if(fillerData.nStiffener == 0)return;
			helpBeam.getCutOuterCS (true , (IBeam) beam1 , ref ics1 , ref ics2 ,ref eEnd , ref eBeam2End , true);
			IVector3d gussetNormal = ics1.ZAxis;
			gussetNormal.Multiply(-1);
			gussetNormal.Normalize();
			IPoint3d Dou1 , Dou2;
			// Dou1 is the diagonal's cut end and Dou2 its far end, so vector2 runs from the joint
			// along the diagonal.
			if(eBeamEnd.BeamEnd_End == eEnd)
			{
				Dou1 = helpBeam.EndPoint;
				Dou2 = helpBeam.StartPoint;
			}
			else
			{
				Dou2 = helpBeam.EndPoint;
				Dou1 = helpBeam.StartPoint;
			}
			IVector3d vector2 = Dou2.Subtract(Dou1);
			vector2.Normalize();
			bool parallel = gussetNormal.IsParallelWith(vector2);
			// A gusset normal along the diagonal would make the cross product below zero, so the
			// method returns with both widths at zero.
			if(parallel) return;
			// With n = gussetNormal and v = vector2, (n×v)×v equals (n·v)v − n. After the reversal
			// further down, Z is therefore the unit part of n perpendicular to the diagonal, and
			// it sets the sort order of the hits.
			IVector3d yUp = gussetNormal.CrossProduct(vector2);
			yUp.Normalize();
			IVector3d X , Z;
			Z = yUp.CrossProduct( vector2);
			Z.Normalize();
			X = yUp.CrossProduct(gussetNormal);
			X.Normalize();
			try{
			intersectLine = (ILine3d) new DSCGEOMCOMLib.Line3dClass();
			// The line through the projected origin along beamYAxis hits the connecting-start
			// body, or the connecting-end body if that gives no points. Sorting along Z makes the
			// first and last entries the two outer faces.
			intersectLine.CreateFromVectorAndPoint(cutPlaneOrign , beamYAxis);
			intersectPoints2 =  helpBeam.getAstModeler(eBodyContext.BodyContext_Connect_CoStart)
				.intersectWithLine(intersectLine);
			if((int)intersectPoints2.Count == 0)
				intersectPoints2 = helpBeam.getAstModeler(eBodyContext.BodyContext_Connect_CoEnd)
					.intersectWithLine(intersectLine);

			Z.Multiply(-1);
			if((int)intersectPoints2.Count>0)
			{
				Utils.SortPoints ( ref intersectPoints2 , Z);
				point = intersectPoints2[0];
				tempPoint = intersectPoints2[(int)intersectPoints2.Count - 1];
				IPoint3d originalPoint3d = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
				// For a centred plate, point moves to the midpoint of the two faces: tempDir runs
				// from tempPoint to point and is scaled by minus half their distance. Faces at 0
				// and 80 along the line put point at 40.
				if(fillerData.nGussetPlCentered != 0)
				{
					IVector3d tempDir = point.Subtract(tempPoint);
					double dist = point.DistanceTo(tempPoint) / 2;
					tempDir.Normalize();tempDir.Multiply(-dist);point.Add(tempDir);
				}
				// The point is carried along the diagonal's axis onto the plane through beam1's
				// mid origin parallel to the gusset. That projected point is the reference both
				// widths are measured from.
				stiffPlane.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin , gussetPlateNormal);
				point.Project(stiffPlane, cutPlaneNormal);
				originalPoint3d.setFrom(point);	
				// A line along beamYAxis through the reference hits beam1's web. The two sorted
				// extremes give the raw widths as distances from the reference. With no hits, both
				// widths stay zero.
				IAstModeler beamModel = beam1.getAstModeler(eBodyContext.BodyContext_Web_1_Default);
				intersectLine.CreateFromVectorAndPoint (point , beamYAxis);
				intersectPoints2 = beamModel.intersectWithLine(intersectLine);
				if((int)intersectPoints2.Count > 0)
				{
					Utils.SortPoints(ref intersectPoints2 , Z);
					point = intersectPoints2[0];
					tempPoint = intersectPoints2[(int)intersectPoints2.Count - 1];
					dStiff1Width = point.DistanceTo(originalPoint3d);
					dStiff2Width = tempPoint.DistanceTo(originalPoint3d);
					// A centred plate loses half its thickness on both sides. nStiffener 1 keeps
					// only the first width and 2 keeps only the second. Raw widths 100 and 120
					// with a plate thickness of 10 and nStiffener 1 give 95 and 0.
					if(fillerData.nGussetPlCentered != 0)
					{
						dStiff1Width -= (fillerData.dPlateThickness / 2);
						dStiff2Width -= (fillerData.dPlateThickness / 2);					
						if(fillerData.nStiffener == 1)
							dStiff2Width = 0.0;
						else if(fillerData.nStiffener == 2)
							dStiff1Width = 0.0;
					}
					else
					{
						// An off-centre plate loses its full thickness from the first width only,
						// and the second width is kept as measured. For nStiffener other than 1 or
						// 2, such as 3, widths 100 and 120 with thickness 10 give 90 and 120.
						if(fillerData.nStiffener == 1)
						{
							dStiff2Width = 0.0;
							dStiff1Width -= (fillerData.dPlateThickness);
						}
						else if(fillerData.nStiffener == 2)
							dStiff1Width = 0.0;
						else
							dStiff1Width -= (fillerData.dPlateThickness);
					}
				}				

			}
			}
			catch(Exception e)
			{
				// Fallback when any modeler call above throws. The diagonal's profile outline is
				// flattened into the cross section through cutPlaneOrign and cut by the same line,
				// with hits sorted along yUp instead of Z.
				IProfType profType = helpBeam.getProfType();
				IAugPolygon3d boundary = profType.getOuterAugPolygon (true, (double) 0.0001, false, false);
				boundary.TransformBy (helpBeam.getMatSysAsXY2Sys());
				if(eBeamEnd.BeamEnd_Start == eEnd)
					boundary.TransformBy (helpBeam.PhysicalCSStart.Matrix3d);
				else
					boundary.TransformBy (helpBeam.PhysicalCSEnd.Matrix3d);
				IPlane Intplane = (IPlane) new DSCGEOMCOMLib.planeClass();
				Intplane.CreateFromPointAndNormal(cutPlaneOrign , cutPlaneNormal);
				intersectLine.CreateFromVectorAndPoint(cutPlaneOrign , beamYAxis);
				boundary.orthoProject(Intplane);
				intersectPoints2 = boundary.IntersectWithCurve((ICurve3d) intersectLine);
				if((int)intersectPoints2.Count > 0)
				{
					Utils.SortPoints(ref intersectPoints2 , yUp);
					point = intersectPoints2[0];
					tempPoint = intersectPoints2[(int)intersectPoints2.Count - 1];
					IPoint3d originalPoint3d = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
					if(fillerData.nGussetPlCentered != 0)
					{
						IVector3d tempDir = point.Subtract(tempPoint);
						double dist = point.DistanceTo(tempPoint) / 2;
						tempDir.Normalize();tempDir.Multiply(-dist);point.Add(tempDir);
					}
					stiffPlane.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin , gussetPlateNormal);
					point.Project(stiffPlane, cutPlaneNormal);
					originalPoint3d.setFrom(point);	
					IPoint3d helpPoint = beam1.PhysicalCSMid.Origin;
					IVector3d yDir = helpBeam.PhysicalCSMid.YAxis;
					IVector3d zDir = helpBeam.PhysicalCSMid.ZAxis;
					IVector3d beamYDir = beam1.PhysicalCSMid.YAxis;
					IVector3d beamZDir = beam1.PhysicalCSMid.ZAxis;
					// Here beam1 is not intersected. weakWidth is beam1's Distance1Max when its Y
					// axis is parallel to the diagonal's Y or Z axis, and its Width otherwise.
					bool isYParall = beamYDir.IsParallelWith(yDir);
					bool isZParall = beamYDir.IsParallelWith(zDir);
					IProfType profType1 = beam1.getProfType();
					double weakWidth;
					if(isYParall || isZParall)
						weakWidth = profType1.getGeometricalData(eProfCommonData.ProfCommonData_Distance1Max);
					else
						weakWidth = profType1.getGeometricalData(eProfCommonData.ProfCommonData_Width);
					IPoint3d pointc1 = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
					IPoint3d pointc2 = (IPoint3d) new DSCGEOMCOMLib.Point3dClass();
					IPlane profilPlane = (IPlane) new DSCGEOMCOMLib.planeClass();
					// beam1's mid origin is projected onto the cross section through the
					// reference. pointc1 and pointc2 are then placed weakWidth / 2 to each side
					// along beamYAxis, so a width of 200 puts them 100 either side.
					profilPlane.CreateFromPointAndNormal( point , beam1.PhysicalCSMid.XAxis);
					helpPoint.orthoProject(profilPlane);
					pointc1.setFrom(helpPoint) ;
					pointc2.setFrom(helpPoint);
					// beamYAxis is scaled in place. The two sign flips restore its sense, but its
					// length stays weakWidth / 2.
					beamYAxis.Normalize();
					beamYAxis.Multiply(weakWidth / 2);
					pointc1.Add(beamYAxis);
					beamYAxis.Multiply(-1);
					pointc2.Add(beamYAxis);
					IPoint3dArray pointArray = (IPoint3dArray) new DSCGEOMCOMLib.Point3dArrayClass();
					pointArray.Add(pointc2);pointArray.Add(pointc1);
					beamYAxis.Multiply(-1);
					point = pointArray[0];
					tempPoint = pointArray[1];
					// The sort along yUp decides which side counts as the first stiffener. The two
					// assignments just before it are overwritten.
					Utils.SortPoints(ref pointArray,yUp);
					point = pointArray[0];
					tempPoint = pointArray[1];
					dStiff1Width = point.DistanceTo(originalPoint3d) ;
					dStiff2Width = tempPoint.DistanceTo(originalPoint3d);
					// The same thickness and stiffener-count rules apply as in the modeler branch.
					if(fillerData.nGussetPlCentered != 0)
					{
						dStiff1Width -= (fillerData.dPlateThickness / 2);
						dStiff2Width -= (fillerData.dPlateThickness / 2);					
						if(fillerData.nStiffener == 1)
							dStiff2Width = 0.0;
						else if(fillerData.nStiffener == 2)
							dStiff1Width = 0.0;
					}
					else
					{
						if(fillerData.nStiffener == 1)
						{
							dStiff2Width = 0.0;
							dStiff1Width -= (fillerData.dPlateThickness);
						}
						else if(fillerData.nStiffener == 2)
							dStiff1Width = 0.0;
						else
							dStiff1Width -= (fillerData.dPlateThickness);
					}
				}
			}
		}
		/// <summary>
		/// Treats dist[1] to dist[Length-2] as successive gaps and builds the positions 0, dist[1],
		/// dist[1]+dist[2], and so on. It returns their mean over Length − 1 positions; dist[0] and
		/// the last element are never read. Arrays shorter than three return 0.
		/// </summary>
		private double getWeightCenterCoordinateOnOneDir(double[] dist)
		{
			double weightCoord = 0 ;
			double coordOne = 0;
			int length = dist.Length - 1;
			if(length > 1)
				coordOne = 0;
			else
				return 0;
			
			// coordOne is the running position and weightCoord the running sum of positions. For
			// {0, 50, 60, 0}, the positions are 0, 50 and 110, and the result is 160 / 3 ≈ 53.33.
			for(int i = 1 ; i < dist.Length - 1;i++)
			{
				coordOne += dist[i];
				weightCoord += coordOne;
			}
			return weightCoord / length;
		}
	}
}
