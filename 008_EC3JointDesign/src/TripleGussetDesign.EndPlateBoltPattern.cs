/*
 * Works out the end-plate bolt layout on the column for a triple-gusset joint, then resolves the
 * axial forces of three diagonal members into a normal force, a shear and a moment at that bolt
 * group. Row gaps come from the filler data's height layout mode and column gaps from its width
 * layout mode. The side offsets returned describe the plate's overhang relative to the main beam
 * flange, and hole sizes are set per part from the slot settings. The geometry step places the
 * bolt-group centre between the two exterior gusset points and projects the diagonals' origins
 * onto two working planes. It then measures distances and angles against the main beam axis, and
 * for each load case overwrites m_dfNc, m_dfVc and m_dfMc from m_dfN1, m_dfN2 and m_dfN3.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.DatabaseAccess;
namespace EC3JointDesign
{
    //------------------------Frame to Frame Involving Web Plates ----------------------------------
    //------------------------TRIPLE GUSSETS DESIGN -------------------------------------------------
    public partial class TripleGussetDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        //it manipulates the exterior force so that it matches thos in the code's figures
        private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            // Both offsets stay zero for width layout 0 and on the early return below, meaning the
            // plate edges line up with the flange.
            dLeftOffset = 0.0;
            dRightOffset = 0.0;
            // Gaps are indexed per row and per column: nNumberOfBolts rows use nNumberOfBolts + 1
            // row gaps, and the 2 columns use 3 column gaps, each gap measured from an edge or
            // from the previous bolt line.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);//the bolt patterns on the grid

            // With no bolts the empty pattern is returned and the force arrays are left unchanged.
            if (fillerData.nNumberOfBolts == 0)
            {
                return;
            }
            //you would want to lay the bolt in the filler's height so first estimate the filler's height
            double dTotalHeight = 0;
            // Height layout modes: 0 uses the gusset length at the column, 1 an explicit height, 2
            // the gusset length grown by two offsets, and any other value builds the height from
            // the two edge distances plus the bolt spacings.
            if (fillerData.nHeightLayoutPg9 == 0)
                dTotalHeight = m_dGussetLengthAtColumn;
            else if (fillerData.nHeightLayoutPg9 == 1)
                dTotalHeight = fillerData.dHeightPg9;
            else if (fillerData.nHeightLayoutPg9 == 2)
                dTotalHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            else
                dTotalHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;

            double dTempSum = 0.0;
            if (fillerData.nHeightLayoutPg9 != 3)
            {
                // The group is centred in the height and shifted by dOffset2. For example, height
                // 300, 3 bolts, spacing 80 and dOffset2 10 give (300 - 160) / 2 - 10 = 60.
                double dFirstDist = (dTotalHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
                dTempSum += dFirstDist - fillerData.dOffset2;
                BoltPattern.IntermedDistRows[0] = dFirstDist - fillerData.dOffset2;
            }
            else
            {
                dTempSum += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }
            // Each inner gap is the uniform spacing, and dTempSum keeps the running distance from
            // the top edge to the last bolt.
            for (int nCount = 1; nCount < fillerData.nNumberOfBolts; nCount++)
            {
                dTempSum += fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[nCount] = fillerData.dIntermediateDistance;
            }
            // The last gap takes whatever height is left, so the row gaps always add up to
            // dTotalHeight; in the example above that is 300 - 220 = 80.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dTotalHeight - dTempSum;
            bool bIsMainBeamRotated = false;
            // Which flange width is used depends on whether the main beam is rotated relative to
            // the first connected member.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainBeamRotated, true);
            double dFlangeWidth = 0;
            if (!bIsMainBeamRotated)
            {
                dFlangeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.INFO_WIDTH1);
            }
            else
            {
                dFlangeWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.INFO_WIDTH2);
            }

            double dTotalWidth = 0.0;
            //get the number of gauge lines presented in the plate
            double _dGauge = 0;
            // When bolts sit on the gauge lines, the gauge comes from the main beam's profile;
            // otherwise the value typed in the filler data is used.
            if (fillerData.nBoltsOnGaugeLine == 1)
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out _dGauge, false);
            else
                _dGauge = fillerData.dGauge;

            if (fillerData.nWidthLayoutPg9 == 0)
            {
                dTotalWidth = dFlangeWidth;

                // Plate width equals the flange width, and the gauge is centred and shifted by
                // dOffset1. For example, width 200, gauge 100 and dOffset1 10 give gaps 60, 100
                // and 40.
                BoltPattern.IntermedDistCols[0] = ((dTotalWidth - _dGauge) / 2.0) + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = _dGauge;
                BoltPattern.IntermedDistCols[2] = ((dTotalWidth - _dGauge) / 2.0) - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 1)
            {
                dTotalWidth = fillerData.dWidthPg9;
                // An explicit plate width overhangs the flange equally on both sides, so a width
                // of 240 on a 200 flange gives offsets of 20 each.
                dLeftOffset = (dTotalWidth - dFlangeWidth) / 2.0;
                dRightOffset = dLeftOffset;

                BoltPattern.IntermedDistCols[0] = ((dTotalWidth - _dGauge) / 2.0) + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = _dGauge;
                BoltPattern.IntermedDistCols[2] = ((dTotalWidth - _dGauge) / 2.0) - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 2)
            {
                // The plate is narrower than the flange by the two width offsets, and the side
                // offsets are negative to show the inset. For example, flange 200 with offsets 10
                // and 20 gives width 170 and offsets -10 and -20.
                dTotalWidth = dFlangeWidth - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                dLeftOffset = -fillerData.dWidthOffset1Pg9;
                dRightOffset = -fillerData.dWidthOffset2Pg9;
                if (fillerData.nBoltLayout == 1)
                {
                    BoltPattern.IntermedDistCols[0] = ((dTotalWidth - _dGauge) / 2.0) + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = _dGauge;
                    BoltPattern.IntermedDistCols[2] = ((dTotalWidth - _dGauge) / 2.0) - fillerData.dOffset1;
                }
                else
                {
                    // When nBoltLayout is not 1, the gauge stays centred on the flange rather than
                    // on the narrowed plate. With the numbers above, gauge 100 and dOffset1 0, the
                    // gaps are 40, 100 and 30, which still add up to 170.
                    BoltPattern.IntermedDistCols[0] = (dFlangeWidth - _dGauge) / 2.0 - fillerData.dWidthOffset1Pg9 - fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = _dGauge;
                    BoltPattern.IntermedDistCols[2] = (dFlangeWidth - _dGauge) / 2.0 - fillerData.dWidthOffset2Pg9 + fillerData.dOffset1;
                }
            }
            else
            {
                // The width is built from the edge distances around the gauge, and each side
                // offset is how far that edge distance reaches past the flange edge. For example,
                // flange 200, gauge 100 and dEdgeDistance1 60 give a left offset of 10.
                dTotalWidth = _dGauge + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = fillerData.dEdgeDistance1 - (dFlangeWidth - _dGauge) / 2.0;
                dRightOffset = fillerData.dEdgeDistance2 - (dFlangeWidth - _dGauge) / 2.0;

                BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
                BoltPattern.IntermedDistCols[1] = _dGauge;
                BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
            }
            // Hole clearance is read from the application's default settings and added to the bolt
            // diameter for every hole dimension that is not a slot.
            double HoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is slotted when nSlottedParts is 2 or 3, and index 1 when it is 1 or 3,
                // so 3 slots both parts and other values slot neither.
                if (((i == 0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3))
                    || (i == 1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3))))
                {
                    if (fillerData.nSlotDirection == 0) //parallel to y-axis
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + HoleTolerance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else//parallel to x-axis
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + HoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    // Parts without slots get round holes of diameter plus tolerance, with no
                    // offset.
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + HoleTolerance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + HoleTolerance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }

            IPlane tempPln1 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane tempPln2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            // The main beam is the first input object, and three diagonals are taken from the
            // second, middle and last input positions.
            IStraightBeam _Mb = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam _django1 = ((IStraightBeam)m_joint.InputObjects[1]);
            IStraightBeam _django2 = ((IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2]);
            IStraightBeam _django3 = ((IStraightBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1]);
            IVector3d _Ldjango1 = _django1.PhysicalCSMid.XAxis;
            IVector3d _Ldjango2 = _django2.PhysicalCSMid.XAxis;
            _ = _django3.PhysicalCSMid.XAxis;
            ICS3d _PhysCS1 = null;
            ICS3d _PhysCS2 = null;
            eBeamEnd eTemp1 = default(eBeamEnd), eTemp2 = default(eBeamEnd);
            // The first diagonal's cut coordinate system at the main beam supplies the normal of
            // the first working plane through its Z axis.
            _django1.getCutOuterCS(true, (IBeam)_Mb, ref _PhysCS1, ref _PhysCS2, ref eTemp1, ref eTemp2, true);
            IVector3d _1stNormal = _PhysCS1.ZAxis;
            _ = _PhysCS1.Origin;
            // The second normal is perpendicular to both the first diagonal's axis and the main
            // beam's axis.
            IVector3d _2ndNormal = _Ldjango1.CrossProduct(_Mb.PhysicalCSMid.XAxis);
            _ = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d _0PointOfBot = _django1.PhysicalCSMid.Origin;
            IPoint3d _0PointOfTop = _django3.PhysicalCSMid.Origin;
            tempPln1.CreateFromPointAndNormal(_0PointOfBot, _1stNormal);
            tempPln2.CreateFromPointAndNormal(_0PointOfBot, _2ndNormal);
            _0PointOfTop.Project(tempPln1, _django3.PhysicalCSMid.XAxis);
            _0PointOfTop.orthoProject(tempPln2);
            _0PointOfBot.Subtract(_0PointOfTop);


            // The bolt-group centre is found by walking from ptExteriorGusset1 toward
            // ptExteriorGusset2 by the value returned here plus the first row gap.
            double dCenterToTop = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            IPoint3d _ptBoltCenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass(); //Ponto no centro
            IVector3d _vtTempDir = ptExteriorGusset2.Subtract(ptExteriorGusset1); //Vetores soma         
            _ptBoltCenter.setFrom(ptExteriorGusset1);
            _vtTempDir.Normalize(); //normaliza
            _vtTempDir.Multiply(dCenterToTop + BoltPattern.IntermedDistRows[0]);
            _ptBoltCenter.Add(_vtTempDir);

            IPoint3d _ptbot = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d _ptmid = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d _pttop = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            _ptbot.setFrom(_django1.PhysicalCSMid.Origin);
            _ptmid.setFrom(_django2.PhysicalCSMid.Origin);
            _pttop.setFrom(_django3.PhysicalCSMid.Origin);
            bool _isMainRotated;

            #region  fsdff

            // The first plane passes through the gusset point, or through the main beam origin
            // when the main beam is rotated. The second plane passes through the main beam origin.
            Utils.isMainBeamRotated(_Mb, _django1, out _isMainRotated, true);
            if (!_isMainRotated)
            {
                tempPln1.CreateFromPointAndNormal(ptExteriorGusset1, _1stNormal);
            }
            else
            {
                tempPln1.CreateFromPointAndNormal(_Mb.PhysicalCSMid.Origin, _1stNormal);
            }


            tempPln2.CreateFromPointAndNormal(_Mb.PhysicalCSMid.Origin, _2ndNormal);

            // Each diagonal origin is moved along its own axis onto the first plane, which finds
            // where that axis meets the plane, and is then flattened onto the second plane.
            _ptbot.Project(tempPln1, _django1.PhysicalCSMid.XAxis);
            _ptmid.Project(tempPln1, _django2.PhysicalCSMid.XAxis);
            _pttop.Project(tempPln1, _django3.PhysicalCSMid.XAxis);

            _ptBoltCenter.orthoProject(tempPln1);
            _ptBoltCenter.orthoProject(tempPln2);
            _ptbot.orthoProject(tempPln2);
            _ptmid.orthoProject(tempPln2);
            _pttop.orthoProject(tempPln2);

            // These lever arms, measured from the bolt-group centre to each diagonal's
            // intersection point, feed the moment below.
            double dDistToBot = _ptBoltCenter.DistanceTo(_ptbot);
            double dDistToMid = _ptBoltCenter.DistanceTo(_ptmid);
            double dDistToTop = _ptBoltCenter.DistanceTo(_pttop);



            // Copies of the diagonal origins are projected only onto the second plane. Subtracting
            // each copy from its intersected point gives the diagonal's in-plane direction toward
            // the first plane.
            IPoint3d _ptBOTDup = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d _ptMIDDup = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d _ptTOPDup = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            _ptBOTDup.setFrom(_django1.PhysicalCSMid.Origin);
            _ptMIDDup.setFrom(_django2.PhysicalCSMid.Origin);
            _ptTOPDup.setFrom(_django3.PhysicalCSMid.Origin);
            _ptBOTDup.orthoProject(tempPln2);
            _ptMIDDup.orthoProject(tempPln2);
            _ptTOPDup.orthoProject(tempPln2);
            // Each angle is measured between the main beam axis and a diagonal direction, with the
            // bottom and middle names crossed as they stand. An angle above 90 degrees flips the
            // moment sign of that diagonal.
            double dDietaMid = _Mb.PhysicalCSMid.XAxis.GetAngle(_ptbot.Subtract(_ptBOTDup));
            double dDietaBot = _Mb.PhysicalCSMid.XAxis.GetAngle(_ptmid.Subtract(_ptMIDDup));
            double dDietaTop = _Mb.PhysicalCSMid.XAxis.GetAngle(_pttop.Subtract(_ptTOPDup));
            int nMulMid, nMulBot, nMulTop;
            if (dDietaMid > Math.PI / 2)
                nMulBot = -1;
            else
                nMulBot = 1;
            if (dDietaBot > Math.PI / 2)
                nMulMid = -1;
            else
                nMulMid = 1;
            if (dDietaTop > Math.PI / 2)
                nMulTop = -1;
            else
                nMulTop = 1;
            // Loop bounds come from the shortest of the three case-name arrays, so each force
            // array must have at least that many entries.
            int sizeOfArrays = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int i = 0; i < sizeOfArrays; i++)
            {
                // For example, N1 = 100 at 90 degrees with a lever arm of 50 adds 100 to the
                // normal force, 0 to the shear and ±100 × 50 / 1000 = ±5 to the moment.
                m_dfNc[i] = m_dfN1[i] * Math.Sin(dDietaMid) + m_dfN2[i] * Math.Sin(dDietaBot) + m_dfN3[i] * Math.Sin(dDietaTop);
                // manipulated shear
                m_dfVc[i] = m_dfN1[i] * Math.Cos(dDietaMid) + m_dfN2[i] * Math.Cos(dDietaBot) + m_dfN3[i] * Math.Cos(dDietaTop);
                // manipulated moment
                m_dfMc[i] = nMulBot * m_dfN1[i] * Math.Sin(dDietaMid) * dDistToBot / 1000 + nMulMid * m_dfN2[i] * Math.Sin(dDietaBot) * dDistToMid / 1000 + nMulTop * m_dfN3[i] * Math.Sin(dDietaTop) * dDistToTop / 1000;

            }
            // A zero lever arm to any diagonal clears the eccentric flag. This method never sets
            // the flag to true.
            if (Utils.Equals(dDistToBot, 0) || Utils.Equals(dDistToMid, 0) || Utils.Equals(dDistToTop, 0))
                m_bIsEccentric = false;
            #endregion
        }

    }
}
