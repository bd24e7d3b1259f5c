/*
 * Computes, for one diagonal of a three-diagonal gusset joint, the bolt layout and the geometry
 * that the bracing welds and fillers are sized from. getBoltPattern turns the filler data for a
 * diagonal into a RectangularBoltPattern. ComputeWeldData4Bracing takes that pattern and sums its
 * row spacings as the weld length. It locates where the diagonal's cut face meets the main beam,
 * offsets a gusset centerline and finds the diagonal's far edge across its section. It then
 * returns edge distances, the distance between the beams and four weld end points flattened onto a
 * main-beam plane, and stores the diagonal's height at the gusset in the matching
 * m_dDiagNHeightAtGusset field.
 */
using System;
using System.Windows.Forms;

using AstSTEELAUTOMATIONLib;
using DSCPROFILESACCESSCOMLib;
using DSCGEOMCOMLib;
using eProfCommonData = AstSTEELAUTOMATIONLib.eProfCommonData;

namespace EC3JointDesign
{
	public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension 
	{	
		/// <summary>
		/// Outputs are by ref: two edge distances and a beam-to-beam distance, plus long and short
		/// exterior/interior points. Diagonal 1 is input object [1], diagonal 2 the middle input
		/// and any other index the last input, so with 7 inputs index 2 reads [3] and index 3 reads
		/// [6].
		/// </summary>
		private void ComputeWeldData4Bracing(JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nDiagIndex,
											 ref double dEdgeDistTop  , ref double dEdgeDistBottom , ref double dDistBtwBeams,
											 ref IPoint3d ptExteriorGusset , ref IPoint3d ptInteriorGusset,
											 ref IPoint3d ptExteriorGussetShort, ref IPoint3d ptInteriorGussetShort)
		{
			// The outputs are reset first, so either early return below leaves zero distances and
			// fresh points while the stored diagonal height keeps its previous value.
			dEdgeDistTop		= 0.0;
			dEdgeDistBottom		= 0.0;
			dDistBtwBeams		= 0.0;
			ptExteriorGusset	= (IPoint3d)new Point3dClass();
			ptInteriorGusset	= (IPoint3d)new Point3dClass();
			ptExteriorGussetShort = (IPoint3d)new Point3dClass();
			ptInteriorGussetShort = (IPoint3d)new Point3dClass();

			ICS3d				brace1IntersectionCS = null;
			ICS3d				brace1OutoffsetCS = null;
			eBeamEnd			brace1CutEnd = default(eBeamEnd);  // eBeamEnd.exBeamStart or eBeamEnd.exBeamEnd
			eBeamEnd			brace1ConnectedEnd = default(eBeamEnd);  // eBeamEnd.exBeamStart or eBeamEnd.exBeamEnd

			// Main and secondary beams
			IStraightBeam		mainBeam			= (IStraightBeam)((IAstObjectsArr)m_joint.InputObjects)[0];
			IStraightBeam		secondaryBeam;
			if (nDiagIndex == 1)
				secondaryBeam	= (IStraightBeam)((IAstObjectsArr)m_joint.InputObjects)[1];			// Returns the first diagonal beam of the joint.
			else if (nDiagIndex == 2)																// Returns the second diagonal beam of the joint.
				secondaryBeam	= (IStraightBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count / 2];
			else																					// Returns the last diagonal beam of the joint. Third one.
				secondaryBeam	= (IStraightBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1];

			IPoint3d projecPoint	= secondaryBeam.PhysicalCSMid.Origin;		// The center for the plane to calculate the gusset condition
			// For symetric cross sections the 45 angle is not relevant
			IVector3d XAxis			= secondaryBeam.PhysicalCSMid.XAxis;  // Vector to offset the gusset from centerline of beam
			// Fills the diagonal's cut coordinate system at the main beam and reports which end is
			// cut; its origin and Z axis seed the gusset construction below.
			secondaryBeam.getCutOuterCS(true, mainBeam, ref brace1IntersectionCS, ref brace1OutoffsetCS, ref brace1CutEnd, ref brace1ConnectedEnd, true);

			if (brace1CutEnd == eBeamEnd.exBeamEnd)
				XAxis.Multiply(-1); // If the beam's first point is not near the main beam, the extension vector is inverted.

			// Project the origins on beam
			IVector3d brace1IntersectionCS_ZAxis = brace1IntersectionCS.ZAxis;
			IPoint3d  brace1IntersectionCS_Originalpoint = brace1IntersectionCS.Origin;

			ILine3d lineAux				= (ILine3d)new DSCGEOMCOMLib.Line3dClass();
			// A line through the cut origin along the diagonal's axis is intersected with the main
			// beam's cut body; the first hit after sorting along XAxis replaces the origin, and
			// any exception keeps the original origin.
			lineAux.CreateFromVectorAndPoint(brace1IntersectionCS_Originalpoint, XAxis);
			IPoint3dArray intersectionPoints;
			
			try
			{
				intersectionPoints		= mainBeam.getAstModeler(eBodyContext.exPhysicalWithAllContSSCutOrig).intersectWithLine((ILine3d)lineAux);
				if ((int)intersectionPoints.Count > 0)
				{
					Utils.SortPoints(ref intersectionPoints, XAxis);
					brace1IntersectionCS_Originalpoint.setFrom(intersectionPoints[0]);
				}
			
			} catch (Exception ex) { }		// Do nothing.

			IPlane						projectionPlane		= (IPlane)new DSCGEOMCOMLib.planeClass(); 
			bool						isMainBeamRotated;
			IVector3d					lineParallelAxis;
			// The rotation test picks the axis of the line drawn across the diagonal's section:
			// mid Z normally, mid Y when rotated.
			Utils.isMainBeamRotated(secondaryBeam, mainBeam, out isMainBeamRotated, true);

			if (isMainBeamRotated == false)
			{
				lineParallelAxis		= secondaryBeam.PhysicalCSMid.ZAxis;
			}
			else
			{
				lineParallelAxis		= secondaryBeam.PhysicalCSMid.YAxis;
			}
			IPoint3d gussetCenter	= (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			gussetCenter.setFrom(brace1IntersectionCS_Originalpoint);
			IPlane						aux					= (IPlane)new DSCGEOMCOMLib.planeClass();


			// The normalized Z axis is scaled by the negated gusset offset for this diagonal,
			// added to the center, then flipped and re-normalized so it can serve as a plane
			// normal.
			brace1IntersectionCS_ZAxis.Normalize();
			// Computes the centerline of gusset displaced from the intersection point
			if (nDiagIndex == 1 && Math.Abs(fillerData.dDist2Diag1) > 1e-06)
				brace1IntersectionCS_ZAxis.Multiply(-fillerData.dDist2Diag1);
			else if (nDiagIndex == 2 && Math.Abs(fillerData.dDist2Diag2) > 1e-06)
				brace1IntersectionCS_ZAxis.Multiply(-fillerData.dDist2Diag2);
			else if (nDiagIndex == 3 && Math.Abs(fillerData.dDist2Diag3) > 1e-06)
				brace1IntersectionCS_ZAxis.Multiply(-fillerData.dDist2Diag3);
			
			gussetCenter.Add(brace1IntersectionCS_ZAxis);
			brace1IntersectionCS_ZAxis.Multiply(-1);
			brace1IntersectionCS_ZAxis.Normalize();

			// The four profile reference axis points are flattened onto a cross-section plane
			// through the diagonal's middle, giving the section's outer extremes.
			aux.CreateFromPointAndNormal( secondaryBeam.PhysicalCSMid.Origin, XAxis);
			IPoint3d p1, p2, p3, p4;
			IVector3d refes;
			secondaryBeam.getRefAxisWCS(eProfRefAxis.exYRefAxisPos, out p1, out refes);  // for a WF beam top beam flange
			secondaryBeam.getRefAxisWCS(eProfRefAxis.exYRefAxisNeg, out p2, out refes);  // for a WF beam bottom beam flange
			secondaryBeam.getRefAxisWCS(eProfRefAxis.exZRefAxisPos, out p3, out refes);  // for a WF beam left beam flange
			secondaryBeam.getRefAxisWCS(eProfRefAxis.exZRefAxisNeg, out p4, out refes);  // for a WF beam right beam flange

			p1.orthoProject(aux);
			p2.orthoProject(aux);
			p3.orthoProject(aux);
			p4.orthoProject(aux);

			// Each extreme is then slid along the diagonal's axis onto the plane through the
			// offset gusset center.
			aux.CreateFromPointAndNormal(gussetCenter, brace1IntersectionCS_ZAxis);

			IPoint3d ptOrig1 = (IPoint3d)new Point3dClass();
			IPoint3d ptOrig2 = (IPoint3d)new Point3dClass();
			IPoint3d ptOrig3 = (IPoint3d)new Point3dClass();
			IPoint3d ptOrig4 = (IPoint3d)new Point3dClass();
			ptOrig1.setFrom(p1);
			ptOrig1.Project(aux, XAxis);
			ptOrig2.setFrom(p2);
			ptOrig2.Project(aux, XAxis);
			ptOrig3.setFrom(p3);
			ptOrig3.Project(aux, XAxis);
			ptOrig4.setFrom(p4);
			ptOrig4.Project(aux, XAxis);

			// The extreme that travels the least becomes gussetCenter, so the gusset edge sits on
			// the section face nearest the offset plane.
			double distMin = double.MaxValue;
			double dist = System.Math.Abs(p1.DistanceTo(ptOrig1));
			if (distMin > dist){ distMin = dist; gussetCenter = ptOrig1; }        
			dist = System.Math.Abs(p2.DistanceTo(ptOrig2));
			if (distMin > dist){ distMin = dist; gussetCenter = ptOrig2; }        
			dist = System.Math.Abs(p3.DistanceTo(ptOrig3));
			if (distMin > dist){ distMin = dist; gussetCenter = ptOrig3; }        
			dist = System.Math.Abs(p4.DistanceTo(ptOrig4));
			if (distMin > dist){ distMin = dist; gussetCenter = ptOrig4; }        

			IPoint3d pnt = (IPoint3d)new Point3dClass();
			// Kept before later moves so dEdgeDistTop is measured from this position.
			IPoint3d gussetCenter_BeforeProjection = (IPoint3d)new Point3dClass();
			gussetCenter_BeforeProjection.setFrom(gussetCenter);
			projectionPlane.CreateFromPointAndNormal(gussetCenter, XAxis);

			ILine3d line = (ILine3d)new Line3dClass();
			// This line crosses the diagonal's section through gussetCenter, and its far hit gives
			// the opposite edge point pnt.
			line.CreateFromVectorAndPoint(gussetCenter, lineParallelAxis);

			IPoint3dArray pntArr;
			double dist1, dist2;
			try
			{
				// The cut body is tried first and the uncut body when that yields no hits; the
				// first or last hit, whichever is farther from gussetCenter, is kept.
				pntArr = secondaryBeam.getAstModeler(eBodyContext.exPhysicalWithAllContCutOrig).intersectWithLine(line);
				if((int)pntArr.Count == 0 )
					pntArr = secondaryBeam.getAstModeler(eBodyContext.exPhysicalWithAllCont).intersectWithLine(line);
				if ((int)pntArr.Count > 0)
				{
					 dist1 = pntArr[0].DistanceTo(gussetCenter);
					 dist2 = pntArr[(int)pntArr.Count - 1].DistanceTo(gussetCenter);
					 if (dist1 > dist2)
						pnt.setFrom(pntArr[0]);
					 else
						pnt.setFrom(pntArr[(int)pntArr.Count-1]);
				}
				else
				{
					// Add a handler when the gusset does not intersect the intermediate beam.
					return;
				}
			} 
			catch (Exception ex) 
			{
				// If the body intersection throws, the profile's outer contour is placed in model
				// space and flattened onto a plane through gussetCenter, then intersected with the
				// same line.
				IProfType profType = secondaryBeam.getProfType();
				IAugPolygon3d augPol = profType.getOuterAugPolygon(true, 0.0001, false, false);
				augPol.TransformBy(secondaryBeam.getMatSysAsXY2Sys());

				if (brace1CutEnd == eBeamEnd.exBeamEnd)
				{
					augPol.TransformBy(secondaryBeam.PhysicalCSStart.Matrix3d);
				}
				else
				{
					augPol.TransformBy(secondaryBeam.PhysicalCSEnd.Matrix3d);
				}
				IPlane						aux2		= (IPlane)new DSCGEOMCOMLib.planeClass();
				aux2.CreateFromPointAndNormal( gussetCenter, secondaryBeam.PhysicalCSMid.XAxis);
				augPol.orthoProject(aux2);

				IPoint3dArray pntArr1 = augPol.IntersectWithCurve((ICurve3d)line);

				if((int)pntArr1.Count > 0)
				{
					double dist3 = pntArr1[0].DistanceTo(gussetCenter);
					double dist4 = pntArr1[(int)pntArr1.Count-1].DistanceTo(gussetCenter);
					if(dist3 > dist4)
						pnt.setFrom(pntArr1[0]);
					else
						pnt.setFrom(pntArr1[(int)pntArr1.Count-1]);
				}
				else
				{
					return;
				}
				// Only the direction to the farthest contour hit is kept: pnt becomes gussetCenter
				// plus that direction scaled to the flange width, or half of it when the
				// diagonal's Y axis is parallel to the main beam's Y or Z. A 200 flange therefore
				// gives 100 in the parallel case.
				IVector3d vec = pnt.Subtract(gussetCenter);

				IVector3d msB_ZAxis = secondaryBeam.PhysicalCSMid.YAxis;
				IVector3d msB_YAxis = secondaryBeam.PhysicalCSMid.ZAxis;
				IVector3d iB_ZAxis = mainBeam.PhysicalCSMid.YAxis;
				IVector3d iB_YAxis = mainBeam.PhysicalCSMid.ZAxis;
				bool parallel = msB_ZAxis.IsParallelWith(iB_ZAxis);
				bool parallel1 = msB_ZAxis.IsParallelWith(iB_YAxis);
				IProfType eProfType1 = secondaryBeam.getProfType();

				double dx;
				if (parallel || parallel1)
				{
					dx = eProfType1.getGeometricalData(eProfCommonData.exHalfTopFlangeWidth);
				}
				else
				{
					dx = eProfType1.getGeometricalData(eProfCommonData.exTopFlangeWidth);
				}
				pnt.setFrom(gussetCenter);
				vec.Normalize();
				vec.Multiply(dx);
				pnt.Add(vec);
			}

			brace1IntersectionCS_ZAxis = brace1IntersectionCS.ZAxis;
			projecPoint.orthoProject(projectionPlane);

			// Both distances are measured from the diagonal's mid origin after it is projected
			// onto the plane through gussetCenter normal to XAxis.
			dEdgeDistTop = projecPoint.DistanceTo(gussetCenter_BeforeProjection);
			dEdgeDistBottom = projecPoint.DistanceTo(pnt);     

			IPlane cutPlaneObj = (IPlane)new planeClass();
			// The midpoint between the two edge points is slid along the diagonal's axis onto the
			// cut face plane; that travel is the distance between the beams.
			cutPlaneObj.CreateFromPointAndNormal(brace1IntersectionCS_Originalpoint, brace1IntersectionCS_ZAxis);  
			IPoint3d ptmid1, ptmid3 = (IPoint3d)new Point3dClass();
			Utils.getMiddlePoint(pnt, gussetCenter, out ptmid1);
			ptmid3.setFrom(ptmid1);
			ptmid3.Project(cutPlaneObj, secondaryBeam.PhysicalCSMid.XAxis);
			dDistBtwBeams = ptmid1 .DistanceTo(ptmid3);
		
			// Weld length and fillers.
			double distanceBetweenRows = 0;
			int i;
			// With a non-empty pattern the weld length is the sum of all row spacings. If
			// IntermedDistRows holds the three entries getBoltPattern writes for two lines, 40, 70
			// and 40, the sum is 150. Otherwise the filler weld length is used, and any index
			// outside 1 to 3 leaves it at 0.
			if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
			{
				for (i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				{
					distanceBetweenRows += BoltPattern.IntermedDistRows[i];
				}
			}
			else
			{
				if (nDiagIndex == 1)
				{
					distanceBetweenRows	= fillerData.dWeldLength1;
				}
				else if (nDiagIndex == 2)
				{
					distanceBetweenRows = fillerData.dWeldLength2;
				}
				else if (nDiagIndex == 3)
				{
					distanceBetweenRows = fillerData.dWeldLength3;
				}
			}

			//Save the diag height at gusset to show in the report.
			if (nDiagIndex == 1)
			{
				// The height is the gusset edge to far edge distance; any index other than 1 or 2
				// writes the third field.
				m_dDiag1HeightAtGusset = gussetCenter.DistanceTo(pnt);
			}
			else if (nDiagIndex == 2)
			{
				m_dDiag2HeightAtGusset = gussetCenter.DistanceTo(pnt);
			}
			else
			{
				m_dDiag3HeightAtGusset = gussetCenter.DistanceTo(pnt);
			}

			IPlane	plane = (IPlane)new planeClass();
			plane.CreateFromPointAndNormal(brace1IntersectionCS_Originalpoint, brace1IntersectionCS_ZAxis);

			// The interior short point is the projected mid origin dropped onto the plane through
			// pnt normal to the section direction, so both short points lie on the diagonal's
			// cross line.
			IVector3d direction = pnt.Subtract(gussetCenter);
			IVector3d normal = gussetCenter.Subtract(pnt);

			cutPlaneObj.CreateFromPointAndNormal(pnt, direction);
			pnt.setFrom(projecPoint);
			pnt.orthoProject(cutPlaneObj);

			// The short points are captured before the weld length shift below.
			ptExteriorGussetShort.setFrom(gussetCenter);
			ptInteriorGussetShort.setFrom(pnt);

			// Both long points move along the diagonal's axis by the weld length, for example 150
			// in the case above.
			XAxis.Normalize();
			XAxis.Multiply(distanceBetweenRows);

			gussetCenter.Add(XAxis);
			pnt.Add(XAxis);

			// The projections lengthen the segment outward at both ends. For diagonal 1,
			// dProjection1 moves gussetCenter away from pnt and dProjection2 moves pnt away from
			// gussetCenter. Diagonal 3 uses dProjection4 and dProjection3 the same way, and
			// diagonal 2 gets no projection.
			if (nDiagIndex == 1)
			{
				if (Math.Abs(fillerData.dProjection1) > 1e-06)
				{
					normal.Normalize();
					normal.Multiply(fillerData.dProjection1);
					gussetCenter.Add(normal);
					normal.Multiply(fillerData.dProjection1);
				}

				if (Math.Abs(fillerData.dProjection2) > 1e-06)
				{
					normal.Normalize();
					normal.Multiply(-fillerData.dProjection2);
					pnt.Add(normal);
					normal.Multiply(-fillerData.dProjection2);
				}
			}
			else if(nDiagIndex == 3)
			{
				if (Math.Abs(fillerData.dProjection4) > 1e-06)
				{
					normal.Normalize();
					normal.Multiply(fillerData.dProjection4);
					gussetCenter.Add(normal);
					normal.Multiply(fillerData.dProjection4);
				}

				if (Math.Abs(fillerData.dProjection3) > 1e-06)
				{
					normal.Normalize();
					normal.Multiply(-fillerData.dProjection3);
					pnt.Add(normal);
					normal.Multiply(-fillerData.dProjection3);
				}
			}
				
			IPoint3d gussetCenter2 = secondaryBeam.PhysicalCSMid.Origin;
			gussetCenter2.Project(plane, secondaryBeam.PhysicalCSMid.XAxis);

			bool flagMainRotated = false;
			// Rotation of the main beam against input [1] picks the main beam's Z or Y axis as the
			// normal of the plane that all points are flattened onto.
			Utils.isMainBeamRotated(mainBeam, (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1], out flagMainRotated, true);

			if (flagMainRotated)
			{
				projectionPlane.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, mainBeam.PhysicalCSMid.ZAxis);
			}
			else
			{
				projectionPlane.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, mainBeam.PhysicalCSMid.YAxis);						
			}
			// Every output point is flattened onto the main-beam plane; the long points are copied
			// only after the shift and projections.
			pnt.orthoProject(projectionPlane);
			gussetCenter.orthoProject(projectionPlane);
			gussetCenter2.orthoProject(projectionPlane);
			ptExteriorGussetShort.orthoProject(projectionPlane);
			ptInteriorGussetShort.orthoProject(projectionPlane);
			ptExteriorGusset.setFrom(gussetCenter);
			ptInteriorGusset.setFrom(pnt);
		}

		/// <summary>
		/// Reads the spacing, count and edge data of the chosen diagonal from fillerData, using the
		/// same input-object selection as ComputeWeldData4Bracing.
		/// </summary>
		private void getBoltPattern(TripleGussetDesign.JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nDiagIndex)
		{
			IBeam mainBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0];
			// Secondary beam
			IBeam secondaryBeam;

			int nGDNoLinesDiag;
			int nGDNoColumnsDiag;
			double dDistBoltDiag;
			double dEdgeDist;
			double dIntermedDistLines;
			double dIntermedDistCols;
			double dDistBoltGusset;

			if (nDiagIndex == 1)
			{
				secondaryBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1];
				nGDNoLinesDiag		= fillerData.nGDNoLinesDiag1;
				nGDNoColumnsDiag	= fillerData.nGDNoColumnsDiag1;

				dDistBoltDiag			= fillerData.dDistBoltDiag1;
				dEdgeDist				= fillerData.dEdgeDist1;
				dIntermedDistLines		= fillerData.dIntermedDistLines1;
				dIntermedDistCols		= fillerData.dIntermedDistCols1;
				dDistBoltGusset			= fillerData.dDistBoltGusset1;		
			}
			else if (nDiagIndex == 2)
			{
				secondaryBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count / 2];
				nGDNoLinesDiag		= fillerData.nGDNoLinesDiag2;
				nGDNoColumnsDiag	= fillerData.nGDNoColumnsDiag2;
				dDistBoltDiag			= fillerData.dDistBoltDiag2;
				dEdgeDist				= fillerData.dEdgeDist2;
				dIntermedDistLines		= fillerData.dIntermedDistLines2;
				dIntermedDistCols		= fillerData.dIntermedDistCols2;
				dDistBoltGusset			= fillerData.dDistBoltGusset2;		
			}
			else  // if nDiagIndex == 3
			{
				secondaryBeam = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1];
				nGDNoLinesDiag		= fillerData.nGDNoLinesDiag3;
				nGDNoColumnsDiag	= fillerData.nGDNoColumnsDiag3;

				dDistBoltDiag			= fillerData.dDistBoltDiag3;
				dEdgeDist				= fillerData.dEdgeDist3;
				dIntermedDistLines		= fillerData.dIntermedDistLines3;
				dIntermedDistCols		= fillerData.dIntermedDistCols3;
				dDistBoltGusset			= fillerData.dDistBoltGusset3;	
			}
			// A zero line or column count yields an empty pattern, and the method returns without
			// spacings or hole sizes.
			if (nGDNoLinesDiag != 0 && nGDNoColumnsDiag != 0)
				BoltPattern = new RectangularBoltPattern(m_DesignSystem, nGDNoLinesDiag, nGDNoColumnsDiag, fillerData.dGDDiameter, 2);
			else
			{
				BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
				return;		// No holes computation.
			}


			// Rows are written as the first spacing, then one intermediate spacing per extra line,
			// then the spacing to the gusset, so n lines fill n + 1 entries.
			BoltPattern.IntermedDistRows[0] = dDistBoltDiag;
			for (int i = 1; i < nGDNoLinesDiag; i++)
			{
				BoltPattern.IntermedDistRows[i] = dIntermedDistLines;
			}
			BoltPattern.IntermedDistRows[nGDNoLinesDiag] = dDistBoltGusset;
				
			bool mainBeamRotated = false;
			Utils.isMainBeamRotated(secondaryBeam, mainBeam, out mainBeamRotated, true);
				
			double dx = 0;
			// The column layout spans the flange width, or half of it when the rotation test is
			// true.
			if (mainBeamRotated)
			{
				dx = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.exHalfTopFlangeWidth);
			}
			else
			{
				dx = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.exTopFlangeWidth);
			}

			// The hole tolerance is a stored default setting that is added to the bolt diameter.
			double dTol = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
			BoltPattern.IntermedDistCols[0] = dEdgeDist;
			for (int i = 1; i < nGDNoColumnsDiag; i++)
			{
				BoltPattern.IntermedDistCols[i] = dIntermedDistCols;
			}
			// The last column spacing closes the span: width 200, edge 40 and 3 columns at 60
			// leave 200 - 40 - 120 = 40.
			BoltPattern.IntermedDistCols[nGDNoColumnsDiag] = dx - dEdgeDist - (nGDNoColumnsDiag - 1 ) * dIntermedDistCols;
				
			// Both hole types get a round hole of diameter plus tolerance, for example 20 + 2 =
			// 22, with no offsets.
			for (int indxHoleType = 0;
					 indxHoleType < 2; 
					 indxHoleType++)
			{
				BoltPattern.Hole.HorizLength[indxHoleType] = fillerData.dGDDiameter + dTol;
				BoltPattern.Hole.VertLength[indxHoleType] = fillerData.dGDDiameter + dTol;
				BoltPattern.Hole.HorizOffset[indxHoleType] = 0;
				BoltPattern.Hole.VertOffset[indxHoleType] = 0;
			}
		}


	}
}
