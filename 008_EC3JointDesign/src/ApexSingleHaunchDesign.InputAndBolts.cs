/*
 * Prepares and runs the bolt check for a single-haunch apex joint between two input beams.
 * setDefaultValues reads the design settings, the projected forces for each load case and the part
 * materials into fields. setInputBeamData starts the report and sets the formatter that
 * GenericString returns. getBoltPattern turns the filler data into a rectangular pattern of column
 * and row gaps. CheckBolts feeds that pattern, the materials, the offsets from getHorizontalOffset
 * and getSecBeamHeightAtShortening, and the outer-bolt counts into a BoltStrengthCheck_Moment for
 * one load case, then returns its status and results.
 */
using System;
using System.Collections;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.Log;
using AstDocReport;
using DotNetRoots.Convertors.Units;
namespace EC3JointDesign {
	public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        /// <summary>
        /// Fills the design fields that CheckBolts later reads, so it has to run first.
        /// bShowLoadCaseName comes back false only when the single load case found is a "SimpleMax"
        /// one. When bUsedForChecking is true, the plate, haunch and stiffener materials are taken
        /// from the parts the joint has already created, not from the defaults.
        /// </summary>
        void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            m_DesignSystem = DesignSystem.Metric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            // Each option is read from data stored on the joint for this module, with the given
            // fallback. The fallback is 0 or an application setting when nothing is stored.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // m_dfM, m_dfN, m_dfV and m_sCaseName come back as parallel per-case arrays. Every
            // later per-case array uses the same index, which CheckBolts receives as
            // nTorsorsIndex.
            Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            // The projected axial and shear arrays are sized to the case count so the loop below
            // can fill one slot for each case.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            IVector3d vXFlange = null, vXFlangeProj;
            // The flange vector and its projection, computed once here, are the reference
            // directions used for every case in the loop.
            ComputeVectorsAnAngleAlpha(out vXFlange, out vXFlangeProj, out m_dAlphaAngle);
            double dTx, dTy, dMy, dMz;
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // Only the projected N and V are kept. The torsion and moment outputs are
                // overwritten on each pass, and m_dfM stays unprojected.
                Utils.getCombinedForcesDataAtMainWithRef((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                                                        null, m_dfN[i], m_dfV[i], 0.0, 0.0, vXFlange, vXFlangeProj,
                                                        out m_dfN_proj[i], out m_dfV_proj[i], out dTx, out dTy, out dMy, out dMz);
            }

            // The material from the application settings is the fallback for the plate and
            // stiffener, and for the haunch when checking finds no haunch part.
            string sDefaultMaterial = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material");
			m_MainBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[(object)0]).Material.ToString());
			m_SecBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[(object)1]).Material.ToString());
            // With no haunch part found, the haunch is assumed to share the rafter's (second
            // input's) material.
            m_HaunchMaterial = m_SecBeamMaterial;
            m_StiffenerMaterial = new Material(sDefaultMaterial);
            m_PlateMaterial = new Material(sDefaultMaterial);

            if (bUsedForChecking)
            {
                string sPlateMaterial = sDefaultMaterial;
                string sHaunchMaterial = sDefaultMaterial;
                string sStiffenerMaterial = sDefaultMaterial;
                // Parts are matched by the start of their role name. If several parts match the
                // same prefix, the last one in CreatedObjects decides the material.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("EndPlate"))
                    {
                        sPlateMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        m_PlateMaterial = new Material(sPlateMaterial);
                    }
                    else if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Haunch"))
                    {
                        sHaunchMaterial = ((IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString();
                        m_HaunchMaterial = new Material(sHaunchMaterial);
                    }
                    else if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Stiffener"))
                    {
                        sStiffenerMaterial = ((IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString();
                        m_StiffenerMaterial = new Material(sStiffenerMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the report header and one subsection for each input beam: input 0 as the column
        /// and input 1 as the rafter. Each subsection shows profile, ID and material. It needs the
        /// materials from setDefaultValues.
        /// </summary>
        void setInputBeamData(JointDesignReport Report)
        {
            // The formatter is built from the joint's units before GenericString is first used,
            // just below. Until this runs, GenericString returns whatever the field held before.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ApexSingleHaunch_ReportTitle"] + " " + Prompts.Instance["Description"]);

            string sVal = "", sValID = "";

            sValID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[(object)0]);
            sVal = ((IBeam)m_joint.InputObjects[(object)0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], new object[] { sVal, sValID, m_MainBeamMaterial.MaterialRunName }));

            sValID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[(object)1]);
            sVal = ((IBeam)m_joint.InputObjects[(object)1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Rafter"], new object[] { sVal, sValID, m_SecBeamMaterial.MaterialRunName }));         
        }

        /// <summary>
        /// Returns the formatter that setInputBeamData stores. It does not build one itself.
        /// </summary>
        UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Builds the end-plate bolt layout as gaps rather than coordinates. Columns run edge,
        /// bolts, gauge, bolts, edge. Rows run from the top edge through every bolt line to the
        /// bottom edge. Both arrays therefore hold one more entry than there are bolt columns or
        /// rows.
        /// </summary>
        void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // The row count is the sum of the line counts of the four groups. A group with zero
            // lines adds no row.
            int nTotalNumberOfBolts = fillerData.nBoltsGroup1LinesNumber +
                                      fillerData.nBoltsGroup2LinesNumber +
                                      fillerData.nBoltsGroup3LinesNumber +
                                      fillerData.nBoltsGroup4LinesNumber;

            // The pattern is given 2 * nBoltsNumberPerSide columns, one half on each side of the
            // web.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, nTotalNumberOfBolts, 2 * fillerData.nBoltsNumberPerSide,
                                                     fillerData.dBoltsDiameter, 2);

            double dSecBeamWidth = ((IBeam)m_joint.InputObjects[(object)1]).getProfType().getGeometricalData(eProfCommonData.c_Width);
            // dTemp is the span from the outermost left bolt to the outermost right bolt. Example:
            // 2 bolts per side, spacing 60, gauge 100 gives 2*1*60+100 = 220.
            double dTemp = 2 * (fillerData.nBoltsNumberPerSide - 1) * fillerData.dBoltsIntermDistance + fillerData.dBoltsHorDistance;

            double dDistanceToPreviousBoltLeft = 0.0, dDistanceToPreviousBoltRight = 0.0;
            // Choice 1 centres the bolts on an explicit plate width; a 300 plate with the 220 span
            // above gives 40 at each edge. Any other choice sizes the plate from the rafter width
            // plus the left and right projections.
            if (fillerData.nEndPlateWidthChoice == 1)
            {
                dDistanceToPreviousBoltLeft = (fillerData.dEndPlateWidth - dTemp) / 2;
                dDistanceToPreviousBoltRight = dDistanceToPreviousBoltLeft;
            }
            else
            {
                dDistanceToPreviousBoltLeft = fillerData.dEndPlateProjLeft + (dSecBeamWidth - dTemp) / 2;
                dDistanceToPreviousBoltRight = fillerData.dEndPlateProjRight + (dSecBeamWidth - dTemp) / 2;
            }
            // fill the columns distances array
            int nTempIndex = 0;

            // Writes 2n+1 column gaps. The example gives 40, 60, 100, 60, 40, whose sum equals the
            // plate width.
            BoltPattern.IntermedDistCols[nTempIndex++] = dDistanceToPreviousBoltLeft;
            for (int i = 0; i < fillerData.nBoltsNumberPerSide - 1; i++)
                BoltPattern.IntermedDistCols[nTempIndex++] = fillerData.dBoltsIntermDistance;
            BoltPattern.IntermedDistCols[nTempIndex++] = fillerData.dBoltsHorDistance;
            for (int i = 0; i < fillerData.nBoltsNumberPerSide - 1; i++)
                BoltPattern.IntermedDistCols[nTempIndex++] = fillerData.dBoltsIntermDistance;
            BoltPattern.IntermedDistCols[nTempIndex++] = dDistanceToPreviousBoltRight;


            // fill the lines distance
            if (fillerData.nBoltsDistanceToPreviousBolt == 1)
            {
                nTempIndex = 0;
                double dTemp2 = 0.0d;
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup1Distance;
                    dTemp2 += fillerData.dBoltsGroup1Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup1LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup1LinesDist;
                        dTemp2 += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup2Distance;
                    dTemp2 += fillerData.dBoltsGroup2Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup2LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup2LinesDist;
                        dTemp2 += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup3Distance;
                    dTemp2 += fillerData.dBoltsGroup3Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup3LinesNumber - 1; i++)
                    {
                        BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup3LinesDist;
                        dTemp2 += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup4Distance;
                    dTemp2 += fillerData.dBoltsGroup4Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup4LinesNumber - 1; i++)
                    {
                        dTemp2 += fillerData.dBoltsGroup4LinesDist;
                        BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dBoltsGroup4LinesDist;
                    }
                }
                // The closing gap runs from the last row to the bottom edge. With a plate length
                // of 400 in the example this is 400-250 = 150.
                BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dEndPlateLength - dTemp2;
            }
            else
            {
                // In the other mode each group's distance is an absolute position from the top
                // edge. Positions are collected, sorted, then turned into gaps, so groups may be
                // given in any order and may interleave.
                nTempIndex = 0;
                // The array holds exactly one slot for each row. With zero lines in every group it
                // is empty and the read of factoredDist[0] below throws.
                double[] factoredDist = new double[nTotalNumberOfBolts];

                double dTemp2 = 0.0d;
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    dTemp2 = fillerData.dBoltsGroup1Distance;
                    factoredDist[nTempIndex++] = fillerData.dBoltsGroup1Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup1LinesNumber - 1; i++)
                    {
                        factoredDist[nTempIndex++] = fillerData.dBoltsGroup1LinesDist + dTemp2;
                        dTemp2 += fillerData.dBoltsGroup1LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    dTemp2 = fillerData.dBoltsGroup2Distance;
                    factoredDist[nTempIndex++] = fillerData.dBoltsGroup2Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup2LinesNumber - 1; i++)
                    {
                        factoredDist[nTempIndex++] = fillerData.dBoltsGroup2LinesDist + dTemp2;
                        dTemp2 += fillerData.dBoltsGroup2LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    dTemp2 = fillerData.dBoltsGroup3Distance;
                    factoredDist[nTempIndex++] = fillerData.dBoltsGroup3Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup3LinesNumber - 1; i++)
                    {
                        factoredDist[nTempIndex++] = fillerData.dBoltsGroup3LinesDist + dTemp2;
                        dTemp2 += fillerData.dBoltsGroup3LinesDist;
                    }
                }
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    dTemp2 = fillerData.dBoltsGroup4Distance;
                    factoredDist[nTempIndex++] = fillerData.dBoltsGroup4Distance;
                    for (int i = 0; i < fillerData.nBoltsGroup4LinesNumber - 1; i++)
                    {
                        factoredDist[nTempIndex++] = fillerData.dBoltsGroup4LinesDist + dTemp2;
                        dTemp2 += fillerData.dBoltsGroup4LinesDist;
                    }
                }
                Array.Sort(factoredDist);
                dTemp2 = factoredDist[0];
                nTempIndex = 0;
                BoltPattern.IntermedDistRows[nTempIndex++] = factoredDist[0];
                // The gaps telescope, so dTemp2 ends at the last row's position, 300 in the
                // example. The closing gap is then plate length minus 300.
                for (int i = 1; i < factoredDist.Length; i++)
                {
                    BoltPattern.IntermedDistRows[nTempIndex++] = factoredDist[i] - factoredDist[i - 1];
                    dTemp2 += factoredDist[i] - factoredDist[i - 1];
                }
                BoltPattern.IntermedDistRows[nTempIndex++] = fillerData.dEndPlateLength - dTemp2;
            }


            // fill bolt hole data
            for (int i = 0; i < 2; i++)
            {
                // Both hole entries get a round hole of bolt diameter plus tolerance in each
                // direction, with no offset.
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Runs the moment-connection bolt check for load case nTorsorsIndex. It uses the fields
        /// from setDefaultValues, the offsets m_dTopSecOff, m_dBottomSecOff and m_dHaunchHeight,
        /// and the caller's stiffener data. Any nonzero result from Check gives JS_STRENGTH_KO.
        /// BoltPattern is handed back with its row order as given, and the out arrays are the
        /// checker's own results.
        /// </summary>
        eJointStatus CheckBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData,
                                StiffenersStrengthCheck stiffenerInspector, ArrayList StiffIndexColumn, ArrayList StiffIndexEndPlate,
                                double[,] StiffDataColumn, out double[] dBeffTrWc, out double[] dLeffMin_col, out double[] dLeffMin_plate,
                                out double dM_col, out double dM_plate, out double dMx_plate, out double[] dFtrRd, int nTorsorsIndex)
    
        {
            eJointStatus eReturnValue = eJointStatus.JS_STRENGTH_OK;

            // Index 0 and 1 both use the end plate thickness. Index 2 is the reinforcement plate,
            // counted only if some group that has lines is flagged as reinforced; otherwise it is
            // 0.
            double[] dPlThickness = new double[3];
            dPlThickness[0] = fillerData.dEndPlateThickness;
            dPlThickness[1] = fillerData.dEndPlateThickness;
            if (((fillerData.nBoltsGroup1Reinforcement == 1) && (fillerData.nBoltsGroup1LinesNumber > 0)) ||
                ((fillerData.nBoltsGroup2Reinforcement == 1) && (fillerData.nBoltsGroup2LinesNumber > 0)) ||
                ((fillerData.nBoltsGroup3Reinforcement == 1) && (fillerData.nBoltsGroup3LinesNumber > 0)) ||
                ((fillerData.nBoltsGroup4Reinforcement == 1) && (fillerData.nBoltsGroup4LinesNumber > 0)))
            {
                dPlThickness[2] = fillerData.dBoltsReinforcementPlateThickness;
            }
            else
            {
                dPlThickness[2] = 0.0;
            }

            // The material arrays share one index order: 0 end plate, 1 column (input 0), 2 rafter
            // (input 1).
            double[] dFu = new double[3];
            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_MainBeamMaterial.Fu;
            dFu[2] = m_SecBeamMaterial.Fu;

            double[] dFy = new double[3];
            dFy[0] = m_PlateMaterial.Fy;
            dFy[1] = m_MainBeamMaterial.Fy;
            dFy[2] = m_SecBeamMaterial.Fy;

            ProfileData ProfMainBeam = new ProfileData((IBeam)m_joint.InputObjects[(object)0]);
            ProfileData ProfSecBeam = new ProfileData((IBeam)m_joint.InputObjects[(object)1]);

            BoltStrengthCheck_Moment BCheck = new BoltStrengthCheck_Moment(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units),
                                                              Report, m_DesignSystem, BoltPattern, dPlThickness, dFu, dFy,
                                                              ProfMainBeam, ProfSecBeam);
            BCheck.ThreadCondition = m_BoltThreadCondition;
            BCheck.BoltMaterial = fillerData.sBoltsGrade;
            BCheck.BoltStandard = fillerData.sBoltsType;
            BCheck.NumberOfIdenticalConnObjs = 1;
            BCheck.SlottedHoles = 0;
            BCheck.SlottedDirection = 0;
            
            // Index 0 of each horizontal offset is zero. Index 1 takes the beam-edge-to-plate
            // offsets worked out by getHorizontalOffset.
            BCheck.BoltHorizontalLeftOffset[0] = 0.0;
            double dHorizontalOffsetLeft, dHorizontalOffsetRight;
            getHorizontalOffset(fillerData, BoltPattern, out dHorizontalOffsetLeft, out dHorizontalOffsetRight);
            BCheck.BoltHorizontalLeftOffset[1] = dHorizontalOffsetLeft;
            BCheck.BoltHorizontalRightOffset[0] = 0.0;
            BCheck.BoltHorizontalRightOffset[1] = dHorizontalOffsetRight;
           
            BCheck.PlateClearance = fillerData.dConstructionGap;
            BCheck.BeamWebThickness = ((IBeam)m_joint.InputObjects[(object)1]).getProfType().getGeometricalData(eProfCommonData.c_WebThickness);

            double dSecBeamFlangeThick, dSecHeight;
            // Only the flange thickness at the smaller beam depth, scaled for the plate angle, is
            // passed on.
            getSecBeamHeightAtShortening(out dSecBeamFlangeThick, out dSecHeight);

            BCheck.BeamFlangeThickness = dSecBeamFlangeThick;
            bool bIsReverted = false;
            BCheck.StiffenerIndexesOnColumn = StiffIndexColumn;
            BCheck.StiffenerDistancesOnColumn = StiffDataColumn;
            BCheck.StiffenerIndexesOnEndPlate = StiffIndexEndPlate;
            // The sign of the moment decides which end of the plate is in tension. For a positive
            // moment the top offset leads; otherwise top and bottom are swapped and the rows are
            // reversed, so the checker always meets the tension side first.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                BCheck.BoltVerticalTopOffset[0] = 0.0;
                BCheck.BoltVerticalTopOffset[1] = m_dTopSecOff;
                BCheck.BoltVerticalTopOffset[2] = m_dTopSecOff;
                BCheck.BoltVerticalBottomOffset[0] = 0.0;
                BCheck.BoltVerticalBottomOffset[1] = m_dBottomSecOff;
                BCheck.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
                // The counts are taken on rows that have not yet been reversed. For a negative
                // moment the bottom count goes into slot 0 and the top count into slot 1. Slot 2
                // is always the count within the haunch.
                BCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
                BCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
                BCheck.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
            }
            else
            {
                BCheck.BoltVerticalTopOffset[0] = 0.0;
                BCheck.BoltVerticalTopOffset[1] = m_dBottomSecOff;
                BCheck.BoltVerticalTopOffset[2] = m_dBottomSecOff;
                BCheck.BoltVerticalBottomOffset[0] = 0.0;
                BCheck.BoltVerticalBottomOffset[1] = m_dTopSecOff;
                BCheck.BoltVerticalBottomOffset[2] = m_dTopSecOff;
                BCheck.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false);
                BCheck.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                BCheck.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
                bIsReverted = true;
                // This reverses BoltPattern itself, which the caller also holds, so it is undone
                // right after Check.
                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            
            BCheck.StiffenerIndexesOnEndPlate = StiffIndexEndPlate;					
            
            BCheck.Welds.dWebWeldThickness = fillerData.dEndPlWebWeldSize;
            BCheck.Welds.dFlangeWeldThickness = fillerData.dEndPlFlangeTopWeldSize;
            BCheck.OutsideTopStiffener = false;
            BCheck.StiffenerInspector = stiffenerInspector;
            BCheck.StandardEN = m_StandardEN;
            // The moment passed in adds m_dSupplimentaryBendingMoment to the case moment. The
            // axial and shear forces are the projected values from setDefaultValues.
            eReturnValue |= BCheck.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex] + m_dSupplimentaryBendingMoment) == 0 ? eJointStatus.JS_STRENGTH_OK : eJointStatus.JS_STRENGTH_KO;
            // Restores the caller's row order so the next load case, and getNumberOfOuterBolts,
            // see top-to-bottom gaps again.
            if (bIsReverted)
                Array.Reverse(BoltPattern.IntermedDistRows);

            // The results are read after Check, so they belong to this load case.
            dBeffTrWc = BCheck.BeffTrWc;
            dLeffMin_col = BCheck.MinLeff_col;
            dLeffMin_plate = BCheck.MinLeff_plate;
            dFtrRd = BCheck.FtrRd;

            dM_col = BCheck.IndividualBoltRows.m;
            dM_plate = BCheck.IndividualBoltRows.m_pl;
            dMx_plate = BCheck.IndividualBoltRows.mx_pl;

            return eReturnValue;            
        }

        /// <summary>
        /// Takes the smaller of the two profile heights together with that same profile's flange
        /// thickness. Both are then divided by the sine of the angle between that beam's X axis and
        /// m_PlateDir. This gives their length as cut along the plate.
        /// </summary>
        void getSecBeamHeightAtShortening(out double dSecBeamFlangeThick, out double dSecHeight)
{	
            IStraightBeam MainBeam = (IStraightBeam)m_joint.InputObjects[(object)0];
            IStraightBeam SecBeam = (IStraightBeam)m_joint.InputObjects[(object)1];

            double dSecHBeamHeight = MainBeam.getProfType().getGeometricalData(eProfCommonData.c_Height);
            double dSecBeamFlangeThickMain = MainBeam.getProfType().getGeometricalData(eProfCommonData.c_FlangeThickness);
            double dSecMainAxis = Math.Sin(MainBeam.PhysicalCSMid.XAxis.GetAngle(m_PlateDir));

            double dSecBHeightHaunch = SecBeam.getProfType().getGeometricalData(eProfCommonData.c_Height);
            double dSecBeamFlangeThickSec = SecBeam.getProfType().getGeometricalData(eProfCommonData.c_FlangeThickness);
            double dSecSecondaryAxis = Math.Sin(SecBeam.PhysicalCSMid.XAxis.GetAngle(m_PlateDir));

            double dSecAxis;
            // On equal heights the second input's values are used.
            if (dSecHBeamHeight < dSecBHeightHaunch)
            {
                dSecHeight = dSecHBeamHeight;
                dSecBeamFlangeThick = dSecBeamFlangeThickMain;
                dSecAxis = dSecMainAxis;
            }
            else
            {
                dSecHeight = dSecBHeightHaunch;
                dSecBeamFlangeThick = dSecBeamFlangeThickSec;
                dSecAxis = dSecSecondaryAxis;
            }

            // When the sine is 1e-6 or less the values are left unscaled, which avoids dividing by
            // almost zero. Example: height 400 at 80 degrees gives sin 0.985, so about 406.
            const double dEpsilon = 1.0e-6;
            if (dSecAxis > dEpsilon)
            {
                dSecHeight /= dSecAxis;
                dSecBeamFlangeThick /= dSecAxis;
            }
}		
		/// <summary>
		/// Counts bolt rows by summing the row gaps, which gives each row's distance from the edge.
		/// With bTop it counts rows from the top that lie above m_dTopSecOff. Otherwise it counts
		/// rows from the bottom that lie below m_dBottomSecOff. With bOnHaunch it counts rows lying
		/// strictly between m_dBottomSecOff and m_dBottomSecOff + m_dHaunchHeight, measured from
		/// the bottom.
		/// </summary>
		int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop, bool bOnHaunch)
{
   int nTemp = 0;
   double dTemp = 0.0;
   if (!bOnHaunch)
   {
       if (bTop)
       {
           // Example: gaps 50, 80, 170, 150 and top offset 100. The sums are 50, which counts,
           // then 130, which stops the loop, so the result is 1. A row exactly at the offset is
           // not counted.
           for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
           {
               dTemp += BoltPattern.IntermedDistRows[i];
               if (dTemp >= m_dTopSecOff)
                   break;
               else
                   nTemp++;
           }
       }
       else
       {
           // The last gap runs from the bottom edge to the lowest row, so summing from the end
           // measures distances from the bottom. With the gaps above and a bottom offset of 100,
           // the first sum of 150 already stops the loop and the count is 0.
           for (int i = (BoltPattern.IntermedDistRows.Length - 1); i >= 0; i--)
           {
               dTemp += BoltPattern.IntermedDistRows[i];
               if (dTemp >= m_dBottomSecOff)
                   break;
               else
                   nTemp++;
           }
       }
       return nTemp;
   }

   // This loop has no break; it tests every sum against both bounds. With bottom offset 100 and
   // haunch height 200, x = 300, and the sums 150, 320, 400, 450 give a count of 1.
   double x = m_dBottomSecOff + m_dHaunchHeight;
   int RowNum = BoltPattern.IntermedDistRows.Length;
   for (int i = (RowNum - 1); i >= 0; i--)
   {
       dTemp += BoltPattern.IntermedDistRows[i];
       if (dTemp < x && dTemp > m_dBottomSecOff)
           nTemp++;
   }
   return nTemp;
}

        /// <summary>
        /// Returns, for each side, the distance from the column's edge to the rafter's edge, less
        /// the plate's projection beyond the rafter on that side. The widths and the edge offset
        /// are measured along the third axis of the main-beam frame, by intersecting each beam body
        /// with a line. When that geometry throws, points at half the profile widths are used
        /// instead.
        /// </summary>
        void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
{
    dLeftOffset = 0.0;
    dRightOffset = 0.0;

    // Choice 0 takes the entered projections. Any other value projects the plate equally on both
    // sides, by half the difference between plate width and rafter width.
    if (fillerData.nEndPlateWidthChoice == 0)
    {
        dLeftOffset = fillerData.dEndPlateProjLeft;
        dRightOffset = fillerData.dEndPlateProjRight;
    }
    else
    {
        double dBeamWidth = ((IBeam)m_joint.InputObjects[(object)1]).getProfType().getGeometricalData(eProfCommonData.c_Width);
        dLeftOffset = (fillerData.dEndPlateWidth - dBeamWidth) / 2.0;
        dRightOffset = dLeftOffset;
    }

    IBeam MainBeam = (IBeam)m_joint.InputObjects[(object)0];
    IBeam SecBeam = (IBeam)m_joint.InputObjects[(object)1];
    double dMainWidth = MainBeam.getProfType().getGeometricalData(eProfCommonData.c_Width);
    double dSecWidth = SecBeam.getProfType().getGeometricalData(eProfCommonData.c_Width);
    IVector3d vecMainY = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
    IVector3d vecMainZ = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
    IVector3d vecSecY = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
    ICS3d MainCS;
    // The frame's X, Y and Z axes are used as the main Y, main Z and width direction respectively.
    GetMainBeamDirection(out MainCS);
    vecMainY = MainCS.XAxis;
    vecMainZ = MainCS.YAxis;
    vecSecY = MainCS.ZAxis;
    double dRightOffsetSecBeam = 0.0;

    try
    {

        IAstModeler ModelerMain = MainBeam.getAstModeler(eBodyContext.BC_INSERTBODY);
        IAstModeler MSecBeam = SecBeam.getAstModeler(eBodyContext.BC_INSERTBODY);
        ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
        Line.CreateFromVectorAndPoint(MainBeam.PhysicalCSMid.Origin, vecSecY);
        // The line through the beam's mid origin crosses its body at the width faces. After
        // sorting along the width direction, the first and last points give the measured width,
        // which replaces the profile value.
        IPoint3dArray ParaPoints = ModelerMain.intersectWithLine(Line);
        if (ParaPoints.Count > 0)
        {
            Utils.SortPoints(ref ParaPoints, vecSecY);
            IPoint3d ptMainFirst = ParaPoints[0];
            dMainWidth = ptMainFirst.DistanceTo(ParaPoints[ParaPoints.Count - 1]);
            Line.CreateFromVectorAndPoint(SecBeam.PhysicalCSMid.Origin, vecSecY);
            ParaPoints = MSecBeam.intersectWithLine(Line);
            if (ParaPoints.Count > 0)
            {
                Utils.SortPoints(ref ParaPoints, vecSecY);
                IPoint3d ptSecFirst = ParaPoints[0];
                dSecWidth = ptSecFirst.DistanceTo(ParaPoints[ParaPoints.Count - 1]);

                IPlane Plane = (IPlane)new DSCGEOMCOMLib.planeClass();

                // The rafter's edge point is first moved along its own axis onto the column plane
                // normal to vecMainZ. It is then projected along vecMainY onto the plane normal to
                // vecMainY, so that only the width-direction gap to the column edge remains.
                Plane.CreateFromPointAndNormal(ptMainFirst, vecMainZ);
                ptSecFirst.Project(Plane, SecBeam.PhysicalCSMid.XAxis);

                Plane.CreateFromPointAndNormal(ptMainFirst, vecMainY);
                ptSecFirst.Project(Plane, vecMainY);

                dRightOffsetSecBeam = ptMainFirst.DistanceTo(ptSecFirst);
                IPoint3d ptO;
                Utils.getHighestPt(ptMainFirst, ptSecFirst, vecSecY, out ptO);
                // The edge gap is made negative when getHighestPt returns the rafter point rather
                // than the column point.
                if (Utils.Equals(ptO.x, ptSecFirst.x) && Utils.Equals(ptO.y, ptSecFirst.y) && Utils.Equals(ptO.z, ptSecFirst.z))
                {
                    dRightOffsetSecBeam *= -1.0;
                }
            }
        }
    }
    catch (Exception)
    {		
        // Fallback when the modeler calls throw: each edge point is the beam's mid origin moved
        // half its profile width along the width direction. The same two-plane projection then
        // follows, using orthogonal projection for the second plane.
        IPoint3d ptSecFirst, ptMainFirst = MainBeam.PhysicalCSMid.Origin;
        IVector3d vec;
        vec = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
        vec.setFrom(vecSecY);
        vec.Normalize();
        vec.Multiply(dMainWidth / 2.0);
        ptMainFirst.Add(vec);  
        ptSecFirst = SecBeam.PhysicalCSMid.Origin;
        vec.Normalize();
        vec.Multiply(dSecWidth / 2.0);
        ptSecFirst.Add(vec);           
        IPlane Plane = (IPlane)new DSCGEOMCOMLib.planeClass();
        
        Plane.CreateFromPointAndNormal(ptMainFirst, MainBeam.PhysicalCSMid.ZAxis);
        ptSecFirst.Project(Plane, SecBeam.PhysicalCSMid.XAxis);

        Plane.CreateFromPointAndNormal(ptMainFirst, MainBeam.PhysicalCSMid.XAxis);
        ptSecFirst.orthoProject(Plane);

        dRightOffsetSecBeam = ptMainFirst.DistanceTo(ptSecFirst);
        IPoint3d ptO;
        Utils.getHighestPt(ptMainFirst, ptSecFirst, vecSecY, out ptO);
        if (Utils.Equals(ptO.x, ptSecFirst.x) && Utils.Equals(ptO.y, ptSecFirst.y) && Utils.Equals(ptO.z, ptSecFirst.z))
        {
            dRightOffsetSecBeam *= -1.0;
        }
    }
    
    // The other side's edge gap is whatever width is left over. Example: column 300, rafter 200,
    // edge gap 40 gives 300-40-200 = 60.
    double dLeftOffsetSecBeam = dMainWidth - dRightOffsetSecBeam - dSecWidth;
    // Each result crosses sides: the left value uses the right-hand edge gap, and the right value
    // uses the left-hand one. With plate projections of 20, the example gives 40-20 = 20 on the
    // left and 60-20 = 40 on the right.
    dLeftOffset = dRightOffsetSecBeam - dLeftOffset;
    dRightOffset = dLeftOffsetSecBeam - dRightOffset;
}
	}
}
