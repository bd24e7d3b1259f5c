/*
 * Lays out the bolt grid that joins the gusset to the main member and turns the axial forces of
 * three secondary beams into one normal force, shear and moment per load case, measured at a
 * reference point on the gusset edge. The bolted method fills the row and column spacings of a
 * RectangularBoltPattern, sizes its holes and then resolves the forces. The welded method skips
 * the bolts, puts the reference point at half the gusset length and resolves the forces the same
 * way. Both read m_joint input beams, m_dGussetLengthAtColumn and the m_dfN1..m_dfN3 arrays, and
 * write m_dfNc, m_dfVc, m_dfMc and possibly m_bIsEccentric. getBucklingHeight then reads a
 * finished pattern to give an effective height, either from a 30 degree spread or from a fixed
 * formula when there is a stiffener.
 */
using System;
using System.Windows.Forms;

// Interop des ActiveX
using DSCROOTSLib;
using ASTCONTROLSLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign
{
    public partial class TripleGussetDesign : @AstSTEELAUTOMATIONLib.INodeStressAppModule, @AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        //=========================================================
        private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData,
            @AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
            @AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2,
            out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            // Both offsets start at zero; dRightOffset is not changed again in this method, so
            // callers always get zero for it.
            dLeftOffset = 0;
            dRightOffset = 0;

            // Welded connection types (nBGConnectionType 0 or 1) return this empty 0 by 0 pattern
            // with zero offsets and leave the force arrays untouched.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
            if (fillerData.nBGConnectionType < 2)//(weld)
                return;

            // Rows along the gusset hold both bolt groups; columns are doubled when bolts are also
            // created on the inner side, e.g. 2 across with inside bolts gives 4 columns.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along,
                fillerData.nCreateBoltsInside==1?2* fillerData.nNoBoltsAcross: fillerData.nNoBoltsAcross,
                fillerData.dBGDiameter, 2);

            // Input objects are read by position: index 0 is the main beam, 1 the first secondary,
            // Count/2 the middle one and Count-1 the last; with 4 inputs that is indices 1, 2 and
            // 3.
            @AstSTEELAUTOMATIONLib.IStraightBeam beamMain2 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[0];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond1 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[1];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond2 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond3 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1];

            @AstSTEELAUTOMATIONLib.IVector3d vTemp = beamSecond1.PhysicalCSMid.XAxis;
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam2 = beamSecond2.PhysicalCSMid.XAxis;
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam3 = beamSecond3.PhysicalCSMid.XAxis;

            @AstSTEELAUTOMATIONLib.ICS3d TempCS = null, TempCS2 = null;
            @AstSTEELAUTOMATIONLib.eBeamEnd TempEnd = 0, TempEnd2 = 0;
            // The Z axis of the first cut coordinate system of beamSecond1 against the main beam
            // serves as the normal of every projection plane below.
            beamSecond1.getCutOuterCS(true, beamMain2, ref TempCS, ref TempCS2, ref TempEnd, ref TempEnd2, true);
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam1 = TempCS.ZAxis;
            @AstSTEELAUTOMATIONLib.IPoint3d origin = TempCS.Origin;

            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamSecond1End = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamSecond3End = new Point3dClass();
            ptBeamSecond1End.setFrom(beamSecond1.PhysicalCSMid.Origin);
            ptBeamSecond3End.setFrom(beamSecond3.PhysicalCSMid.Origin);

            // normalFromu is perpendicular to both the first secondary axis and the main beam
            // axis, so plane2 built on it contains both axes' directions.
            @AstSTEELAUTOMATIONLib.IVector3d normalFromu = vTemp.CrossProduct(beamMain2.PhysicalCSMid.XAxis);
            @AstSTEELAUTOMATIONLib.IPlane plane = new planeClass();
            @AstSTEELAUTOMATIONLib.IPlane plane2 = new planeClass();
            plane.CreateFromPointAndNormal(beamMain2.PhysicalCSMid.Origin, normalFromBeam1);
            plane2.CreateFromPointAndNormal(ptExteriorGusset1, normalFromu);

            // Each beam mid origin is slid along its own axis onto the cut plane through the main
            // beam origin, then dropped orthogonally onto plane2, giving where the beam axis meets
            // that plane.
            ptBeamSecond1End.Project(plane, beamSecond1.PhysicalCSMid.XAxis);
            ptBeamSecond3End.Project(plane, beamSecond3.PhysicalCSMid.XAxis);

            ptBeamSecond1End.orthoProject(plane2);
            ptBeamSecond3End.orthoProject(plane2);


            // plane2 is rebuilt through the first gusset end with the cut normal, so the two
            // points end up on the gusset edge line before their midpoint is taken.
            plane2.CreateFromPointAndNormal(ptExteriorGusset1, normalFromBeam1);
            ptBeamSecond1End.orthoProject(plane2);
            ptBeamSecond3End.orthoProject(plane2);

            @AstSTEELAUTOMATIONLib.IPoint3d ptConcour = new Point3dClass();
            // ptConcour is the midpoint between the projected ends of the first and last secondary
            // beams; its distances to both gusset ends drive the centred layout below.
            Utils.getMiddlePoint(ptBeamSecond1End, ptBeamSecond3End, out ptConcour);
            double nDist1End = ptConcour.DistanceTo(ptExteriorGusset1);
            double nDist2End = ptConcour.DistanceTo(ptExteriorGusset2);

            double dSum = 0, dTemp, dTemp2;
            // IntermedDistRows holds the edge distance to the first row, then the gaps between
            // rows, then the remainder to the far edge. Example: 2 and 2 bolts, edge 40, pitches
            // 70, group gap 100, gusset length 400 gives 40, 70, 100, 70, 120, which sums to 400.
            if (fillerData.nBoltsPositionAlong == 1)//first bolt on gusset edge
            {//auto draw
                dSum = fillerData.dDistGussetBoltAlong;
                int n = 0;
                BoltPattern.IntermedDistRows[0] = fillerData.dDistGussetBoltAlong;
                for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                {
                    BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
                    dSum += fillerData.dDist4Gr1;
                    n++;
                }

                // The gap between groups is only inserted when both groups have bolts; with an
                // empty second group, n already points at the last group 1 gap.
                if (fillerData.nBoltsInGroup1Along > 0 && fillerData.nBoltsInGroup2Along > 0)
                {
                    BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
                    dSum += fillerData.dDistBtwGroups;
                    n++;
                }
                else if (fillerData.nBoltsInGroup1Along == 0)
                {
                    // With no group 1 bolts, the first gap is the group gap, less one group 1
                    // pitch, plus the edge distance.
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups - fillerData.dDist4Gr1 + fillerData.dDistGussetBoltAlong;
                    dSum = BoltPattern.IntermedDistRows[0];
                }

                // dTemp is a double used as a plain loop counter; it runs nBoltsInGroup2Along - 1
                // times and n keeps the array index.
                for (dTemp = 1; dTemp < fillerData.nBoltsInGroup2Along; dTemp++)
                {
                    n++;
                    BoltPattern.IntermedDistRows[n] = fillerData.dDist4Gr2;
                    dSum += fillerData.dDist4Gr2;
                }

                // The last entry takes whatever length is left so that all entries add up to
                // m_dGussetLengthAtColumn.
                n++;
                BoltPattern.IntermedDistRows[n] = m_dGussetLengthAtColumn - dSum;
            }
            else//gap in between bolt groups is positioned in the middle
            {
                int n = 0;
                // dTemp and dTemp2 are the distances from the centre of the group gap to the
                // outermost bolt of each group, e.g. gap 100, 2 bolts at 70 gives 50 + 70 = 120.
                dTemp = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
                dTemp2 = fillerData.dDistBtwGroups / 2 + (fillerData.nBoltsInGroup2Along - 1) * fillerData.dDist4Gr2;
                if (fillerData.nBoltsInGroup1Along > 0)
                {
                    // Places the gap centre on ptConcour: with nDist1End 200 and dTemp 120, the
                    // first row sits 80 from the first gusset end.
                    BoltPattern.IntermedDistRows[0] = nDist1End - dTemp;
                    for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
                    {
                        BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
                        n++;
                    }

                    if (fillerData.nBoltsInGroup2Along > 0)
                    {
                        BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
                        n++;
                        for (dSum = 1; dSum < fillerData.nBoltsInGroup2Along; dSum++)
                        {
                            n++;
                            BoltPattern.IntermedDistRows[n] = fillerData.dDist4Gr2;
                        }
                    }

                    n++;
                    // The closing edge distance mirrors the first one, measured from ptConcour to
                    // the second gusset end.
                    BoltPattern.IntermedDistRows[n] = nDist2End - dTemp2;
                }
                else
                {
                    // Without group 1 bolts, the first distance is half the gap added to
                    // nDist1End, and dTemp becomes a running sum of the entries.
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups / 2 + nDist1End;
                    dTemp = BoltPattern.IntermedDistRows[0];
                    for (dSum = 1; dSum < fillerData.nBoltsInGroup2Along; dSum++)
                    {
                        n++;
                        BoltPattern.IntermedDistRows[n] = fillerData.dDist4Gr2;
                        dTemp += fillerData.dDist4Gr2;
                    }
                    n++;
                    // As in the edge layout, the last entry is the gusset length minus everything
                    // placed before it.
                    BoltPattern.IntermedDistRows[n] = m_dGussetLengthAtColumn - dTemp;
                }
            }

            //for bolts across the forces at the end - 
            double dBeamHeight;
            // When the main beam Y axis is parallel to either cross axis of the first secondary
            // beam, one profile dimension is used as the height; otherwise the other is.
            @AstSTEELAUTOMATIONLib.IVector3d TempV = beamMain2.PhysicalCSMid.YAxis;
            @AstSTEELAUTOMATIONLib.IVector3d beam1_YAxis = beamSecond1.PhysicalCSMid.YAxis;
            @AstSTEELAUTOMATIONLib.IVector3d beam1_ZAxis = beamSecond1.PhysicalCSMid.ZAxis;
            bool bParallel1 = TempV.IsParallelWith(beam1_YAxis), bParallel2 = TempV.IsParallelWith(beam1_ZAxis);
            if (bParallel1 || bParallel2)
                dBeamHeight = beamMain2.getProfType().getGeometricalData((@AstSTEELAUTOMATIONLib.eProfCommonData.stlChf));
            else
                dBeamHeight = beamMain2.getProfType().getGeometricalData((@AstSTEELAUTOMATIONLib.eProfCommonData.stlLh));

            if (fillerData.nCreateBoltsInside==1)//bolts on inside are created also
            {
                // dSum spans both bolt lines across and dTemp is the equal margin left on each
                // side. Example: height 300, dTrusquinage 60, 2 bolts across at 50 gives dSum 220
                // and dTemp 40.
                dSum = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                dTemp = (dBeamHeight - dSum) / 2;
                // With inside bolts the grid is shifted back by the gusset bolt distance, which is
                // also added to the first column distance so the bolts keep their place.
                dLeftOffset = -fillerData.dDistGussetBoltAcross;

                int n = 0;
                // Columns are margin plus shift, pitches of the outer line, a centre gap of twice
                // dTrusquinage, pitches of the inner line and the margin again; with the example
                // above that is 40 + d, 50, 120, 50, 40.
                BoltPattern.IntermedDistCols[0] = dTemp + fillerData.dDistGussetBoltAcross;
                for (dTemp2 = 1; dTemp2 < fillerData.nNoBoltsAcross; dTemp2++)
                    BoltPattern.IntermedDistCols[++n] = fillerData.dDistBtwBoltsAcross;

                BoltPattern.IntermedDistCols[++n] = 2 * fillerData.dTrusquinage;

                for (dTemp2 = 1; dTemp2 < fillerData.nNoBoltsAcross; dTemp2++)
                    BoltPattern.IntermedDistCols[++n] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[++n] = dTemp;
            }
            else//bolts in one line only
            {
                dSum = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                dTemp = (dBeamHeight - dSum) / 2;
                // A single line of bolts is offset by half the height less the gusset bolt
                // distance, and its first column sits dTrusquinage plus that distance in.
                dLeftOffset = dBeamHeight / 2 - fillerData.dDistGussetBoltAcross;

                int n = 0;
                // Only one line of pitches is written here; the last entry reuses the margin dTemp
                // computed for two lines.
                BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
                for (dTemp2 = 1; dTemp2 < fillerData.nNoBoltsAcross; dTemp2++)
                    BoltPattern.IntermedDistCols[++n] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[++n] = dTemp;
            }

            // The hole tolerance comes from the tolerance defaults section of the settings and is
            // reused through dSum.
            dSum = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(
                        (int)eORDefaultSection.eORTolerancesDefaults, @"HoleTolerance");

            // Both hole entries get a round hole of bolt diameter plus tolerance with no offset,
            // e.g. 20 plus 2 gives 22 in each direction.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dSum;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dSum;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }

            @AstSTEELAUTOMATIONLib.IVector3d normalFromCS = new Vector3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamMain2Start = beamSecond1.PhysicalCSMid.Origin;
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamMain2End = beamSecond3.PhysicalCSMid.Origin;

            plane.CreateFromPointAndNormal(ptBeamMain2Start, normalFromBeam1);
            plane2.CreateFromPointAndNormal(ptBeamMain2Start, normalFromu);
            ptBeamMain2End.Project(plane, beamSecond3.PhysicalCSMid.XAxis);
            ptBeamMain2End.orthoProject(plane2);
            ptBeamMain2Start.Subtract(ptBeamMain2End);

            double dLength = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);

            @AstSTEELAUTOMATIONLib.IPoint3d ptProjStart = new Point3dClass();
            // The reference point lies on the line from the first to the second gusset end,
            // dLength plus the first row distance away from the first end.
            normalFromCS = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptProjStart.setFrom(ptExteriorGusset1);
            normalFromCS.Normalize();
            normalFromCS.Multiply(dLength + BoltPattern.IntermedDistRows[0]);
            ptProjStart.Add(normalFromCS);

            @AstSTEELAUTOMATIONLib.IPoint3d ptProj1End = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptProj2End = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptProj3End = new Point3dClass();

            ptProj1End.setFrom(beamSecond1.PhysicalCSMid.Origin);
            ptProj2End.setFrom(beamSecond2.PhysicalCSMid.Origin);
            ptProj3End.setFrom(beamSecond3.PhysicalCSMid.Origin);

            bool bReverseDirection;
            // The cut plane passes through the first gusset end or the main beam origin depending
            // on whether isMainBeamRotated reports a reversed direction.
            Utils.isMainBeamRotated(beamMain2, beamSecond1, out bReverseDirection, true);
            if (!bReverseDirection)
                plane.CreateFromPointAndNormal(ptExteriorGusset1, normalFromBeam1);
            else
                plane.CreateFromPointAndNormal(beamMain2.PhysicalCSMid.Origin, normalFromBeam1);
            plane2.CreateFromPointAndNormal(beamMain2.PhysicalCSMid.Origin, normalFromu);
            ptProj1End.Project(plane, beamSecond1.PhysicalCSMid.XAxis);
            ptProj2End.Project(plane, beamSecond2.PhysicalCSMid.XAxis);
            ptProj3End.Project(plane, beamSecond3.PhysicalCSMid.XAxis);


            // The reference point is dropped onto both planes, so it and the three projected beam
            // ends share the same two constraints before distances are measured.
            ptProjStart.orthoProject(plane);
            ptProjStart.orthoProject(plane2);

            ptProj1End.orthoProject(plane2);
            ptProj2End.orthoProject(plane2);
            ptProj3End.orthoProject(plane2);

            // dx, dx2 and dx3 are the lever arms from the reference point to where each secondary
            // beam axis meets the planes.
            double dx = ptProjStart.DistanceTo(ptProj1End);
            double dx2 = ptProjStart.DistanceTo(ptProj2End);
            double dx3 = ptProjStart.DistanceTo(ptProj3End);



            @AstSTEELAUTOMATIONLib.IPoint3d pt11 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d pt22 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d pt33 = new Point3dClass();

            pt11.setFrom(beamSecond1.PhysicalCSMid.Origin); pt22.setFrom(beamSecond2.PhysicalCSMid.Origin); pt33.setFrom(beamSecond3.PhysicalCSMid.Origin);

            pt11.orthoProject(plane2);
            pt22.orthoProject(plane2);
            pt33.orthoProject(plane2);

            // Each angle is between the main beam axis and the direction from a beam's mid origin,
            // projected on plane2, to its projected end, so it follows the beam's slope in that
            // plane.
            double dAngleTemp1 = beamMain2.PhysicalCSMid.XAxis.GetAngle(ptProj1End.Subtract(pt11));
            double dAngleTemp2 = beamMain2.PhysicalCSMid.XAxis.GetAngle(ptProj2End.Subtract(pt22));
            double dAngleTemp3 = beamMain2.PhysicalCSMid.XAxis.GetAngle(ptProj3End.Subtract(pt33));

            // An obtuse angle flips the sign of that beam's moment contribution, so beams on
            // opposite sides can counteract each other.
            int m0 = dAngleTemp1 > Math.PI / 2 ? -1 : 1;
            int m1 = dAngleTemp2 > Math.PI / 2 ? -1 : 1;
            int m2 = dAngleTemp3 > Math.PI / 2 ? -1 : 1;

            // Only load cases present in all three case name arrays are combined.
            int nMax = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int i = 0; i < nMax; i++)
            {
                // Each beam force splits into a normal part by sine and a shear part by cosine.
                // Example: N1 100 at 90 degrees adds 100 to Nc, about 0 to Vc and 100 * dx / 1000
                // to Mc.
                m_dfNc[i] = m_dfN1[i] * Math.Sin(dAngleTemp1) + m_dfN2[i] * Math.Sin(dAngleTemp2) + m_dfN3[i] * Math.Sin(dAngleTemp3);
                m_dfVc[i] = m_dfN1[i] * Math.Cos(dAngleTemp1) + m_dfN2[i] * Math.Cos(dAngleTemp2) + m_dfN3[i] * Math.Cos(dAngleTemp3);
                m_dfMc[i] = m0 * m_dfN1[i] * Math.Sin(dAngleTemp1) * dx / 1000
                    + m1 * m_dfN2[i] * Math.Sin(dAngleTemp2) * dx2 / 1000
                    + m2 * m_dfN3[i] * Math.Sin(dAngleTemp3) * dx3 / 1000;
            }

            // Any zero lever arm clears the eccentric flag; it is never set true in this method.
            if (Utils.Equals(dx, 0) || Utils.Equals(dx2, 0) || Utils.Equals(dx3, 0))
                m_bIsEccentric = false;
        }

        /// <summary>
        /// Does the same force resolution as the bolted method but with no bolt grid, taking the
        /// reference point at half the gusset length from the first gusset end.
        /// </summary>
        private void computeForcesForWeldedConnection(JointFillerData fillerData,
@AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset1,
@AstSTEELAUTOMATIONLib.IPoint3d ptExteriorGusset2)
        {
            @AstSTEELAUTOMATIONLib.IPlane plane = new planeClass();
            @AstSTEELAUTOMATIONLib.IPlane plane2 = new planeClass();
            //===================================
            @AstSTEELAUTOMATIONLib.IStraightBeam beamMain2 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[0];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond1 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[1];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond2 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
            @AstSTEELAUTOMATIONLib.IStraightBeam beamSecond3 = (@AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1];

            @AstSTEELAUTOMATIONLib.IVector3d vTemp = beamSecond1.PhysicalCSMid.XAxis;
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam2 = beamSecond2.PhysicalCSMid.XAxis;
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam3 = beamSecond3.PhysicalCSMid.XAxis;

            @AstSTEELAUTOMATIONLib.ICS3d TempCS = null, TempCS2 = null;
            @AstSTEELAUTOMATIONLib.eBeamEnd TempEnd = 0, TempEnd2 = 0;
            // The cut coordinate system again gives the plane normal used for all projections in
            // this method.
            beamSecond1.getCutOuterCS(true, beamMain2, ref TempCS, ref TempCS2, ref TempEnd, ref TempEnd2, true);
            @AstSTEELAUTOMATIONLib.IVector3d normalFromBeam1 = TempCS.ZAxis;
            @AstSTEELAUTOMATIONLib.IPoint3d origin = TempCS.Origin;

            @AstSTEELAUTOMATIONLib.IVector3d normalFromu = vTemp.CrossProduct(beamMain2.PhysicalCSMid.XAxis);


            @AstSTEELAUTOMATIONLib.IVector3d normalFromCS = new Vector3dClass();


            //on cree le plan de base sur lequel on va projeter les extremites pour calculer les excentricites
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamMain2Start = beamSecond1.PhysicalCSMid.Origin;
            // ptBeamMain2End and ptBeamMain3End get projected here, but the lever arms below are
            // taken from pt11, pt22 and pt33 instead.
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamMain2End = beamSecond2.PhysicalCSMid.Origin;
            @AstSTEELAUTOMATIONLib.IPoint3d ptBeamMain3End = beamSecond3.PhysicalCSMid.Origin;

            plane.CreateFromPointAndNormal(ptBeamMain2Start, normalFromBeam1);
            plane2.CreateFromPointAndNormal(ptBeamMain2Start, normalFromu);

            //on projete les extremites des poutres
            ptBeamMain2End.Project(plane, beamSecond2.PhysicalCSMid.XAxis);
            ptBeamMain3End.Project(plane, beamSecond3.PhysicalCSMid.XAxis);

            ptBeamMain2End.orthoProject(plane2);
            ptBeamMain3End.orthoProject(plane2);

            //for beam3
            plane2.CreateFromPointAndNormal(origin, beamMain2.PhysicalCSMid.YAxis);
            // plane2 is rebuilt through the cut origin with the main beam Y axis as normal before
            // the second projection.
            ptBeamMain2End.orthoProject(plane2);
            ptBeamMain3End.orthoProject(plane2);
            //now compute the distances of the project of the main beam axis on beam 1 and beam 3
            ptBeamMain2Start.Subtract(ptBeamMain3End);

            // For a weld the reference point is the middle of the gusset edge, e.g. gusset length
            // 400 puts it 200 from the first end.
            double dLength = m_dGussetLengthAtColumn / 2;
            @AstSTEELAUTOMATIONLib.IPoint3d ptProjStart = new Point3dClass();
            normalFromCS = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptProjStart.setFrom(ptExteriorGusset1);
            normalFromCS.Normalize();
            normalFromCS.Multiply(dLength);
            ptProjStart.Add(normalFromCS);

            @AstSTEELAUTOMATIONLib.IPoint3d pt11 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d pt22 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d pt33 = new Point3dClass();
            pt11.setFrom(beamSecond1.PhysicalCSMid.Origin);
            pt22.setFrom(beamSecond2.PhysicalCSMid.Origin);
            pt33.setFrom(beamSecond3.PhysicalCSMid.Origin);

            bool bReverseDirection;
            Utils.isMainBeamRotated(beamMain2, beamSecond1, out bReverseDirection, true);
            if (!bReverseDirection)
                plane.CreateFromPointAndNormal(ptExteriorGusset1, normalFromBeam1);
            else
                plane.CreateFromPointAndNormal(beamMain2.PhysicalCSMid.Origin, normalFromBeam1);
            plane2.CreateFromPointAndNormal(beamMain2.PhysicalCSMid.Origin, normalFromu);
            pt11.Project(plane, beamSecond1.PhysicalCSMid.XAxis);
            pt22.Project(plane, beamSecond2.PhysicalCSMid.XAxis);
            pt33.Project(plane, beamSecond3.PhysicalCSMid.XAxis);

            ptProjStart.orthoProject(plane);
            ptProjStart.orthoProject(plane2);

            pt11.orthoProject(plane2);
            pt22.orthoProject(plane2);
            pt33.orthoProject(plane2);

            // Lever arms from the mid-gusset reference point to each projected beam end point.
            double dx = ptProjStart.DistanceTo(pt11);
            double dx2 = ptProjStart.DistanceTo(pt22);
            double dx3 = ptProjStart.DistanceTo(pt33);



            @AstSTEELAUTOMATIONLib.IPoint3d ptSnBeam1 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptSnBeam2 = new Point3dClass();
            @AstSTEELAUTOMATIONLib.IPoint3d ptSnBeam3 = new Point3dClass();

            ptSnBeam1.setFrom(beamSecond1.PhysicalCSMid.Origin); ptSnBeam2.setFrom(beamSecond2.PhysicalCSMid.Origin); ptSnBeam3.setFrom(beamSecond3.PhysicalCSMid.Origin);

            ptSnBeam1.orthoProject(plane2);
            ptSnBeam2.orthoProject(plane2);
            ptSnBeam3.orthoProject(plane2);

            // Angles are measured from the main beam axis to the vector from each beam's plane2
            // projection to its projected end, as in the bolted method.
            double dAngleTemp1 = beamMain2.PhysicalCSMid.XAxis.GetAngle(pt11.Subtract(ptSnBeam1));
            double dAngleTemp2 = beamMain2.PhysicalCSMid.XAxis.GetAngle(pt22.Subtract(ptSnBeam2));
            double dAngleTemp3 = beamMain2.PhysicalCSMid.XAxis.GetAngle(pt33.Subtract(ptSnBeam3));

            int m0 = dAngleTemp1 > Math.PI / 2 ? -1 : 1;
            int m1 = dAngleTemp2 > Math.PI / 2 ? -1 : 1;
            int m2 = dAngleTemp3 > Math.PI / 2 ? -1 : 1;

            int nMax = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int i = 0; i < nMax; i++)
            {
                // Same combination as the bolted case: sine parts to Nc, cosine parts to Vc, and
                // signed sine parts times lever arm over 1000 to Mc.
                m_dfNc[i] = m_dfN1[i] * Math.Sin(dAngleTemp1) + m_dfN2[i] * Math.Sin(dAngleTemp2) + m_dfN3[i] * Math.Sin(dAngleTemp3);
                m_dfVc[i] = m_dfN1[i] * Math.Cos(dAngleTemp1) + m_dfN2[i] * Math.Cos(dAngleTemp2) + m_dfN3[i] * Math.Cos(dAngleTemp3);
                m_dfMc[i] = m0 * m_dfN1[i] * Math.Sin(dAngleTemp1) * dx / 1000
                    + m1 * m_dfN2[i] * Math.Sin(dAngleTemp2) * dx2 / 1000
                    + m2 * m_dfN3[i] * Math.Sin(dAngleTemp3) * dx3 / 1000;
            }
            // A zero lever arm on any beam clears the eccentric flag.
            if (Utils.Equals(dx, 0) || Utils.Equals(dx2, 0) || Utils.Equals(dx3, 0))
                m_bIsEccentric = false;
        }

        /// <summary>
        /// Returns an effective height: a 30 degree spread over the bolted or welded length without
        /// a stiffener, or a fixed material-scaled value plus stiffener thickness with one.
        /// </summary>
        private double getBucklingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern,
            double dDistBtwBeams, double dWeldLength, double BracingHeightAtGusset)
        {
            // Without a stiffener, x0 is the second column distance when the pattern has more than
            // two columns, else 0.
            if (fillerData.nStiffener == 0)
            {//no stiffener - buckling under a 30degree angle
                //the buckling height is given by eq 6.43
                double x0 = BoltPattern.IntermedDistCols.Length > 2 ? BoltPattern.IntermedDistCols[1] : 0;
                // x1 sums the row distances without the first and last, i.e. the span from first
                // to last bolt row.
                double x1 = 0;
                if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
                {
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                    {
                        x1 += BoltPattern.IntermedDistRows[i];
                    }
                }
                else
                {
                    // With an empty pattern, as returned for welded types, the weld length and
                    // bracing height replace the bolt spans.
                    x1 = dWeldLength;
                    x0 = BracingHeightAtGusset;
                }
                // tan(30 degrees) is about 0.577. Example: x0 50, dDistBtwBeams 100, x1 240 gives
                // 50 + 1.155 * 290, about 385. With a stiffener, Fy of 0.235 would give 30 plus
                // the stiffener thickness.
                return x0 + 2 * Math.Tan(Math.PI / 6) *
                    (dDistBtwBeams / 2 + x1);
            }
            else
                return 30 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) + fillerData.dStiffThickness;
        }
    }
}
