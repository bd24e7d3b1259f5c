/*
 * Sizes the end plate of a haunched beam-to-beam joint, trims the outer bolt rows of a bolt
 * pattern, checks the haunch welds and computes a flange distance hf, all as parts of
 * FlangeHaunchDesign. calculateEndPlateDimensions works only from joint parameters and the
 * geometry of the joint's first two input beams, and returns its results through out parameters.
 * recomputeBoltPattern, CheckHaunchWelds and getHf read and write class fields such as m_dfM, the
 * section offsets, the weld thickness list and the haunch sizes, so their results depend on what
 * earlier design steps left there. CheckHaunchWelds writes its checks into the design report in a
 * fixed order and records weld thicknesses only for the first torsor index.
 */
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using ASTCONTROLSLib;
using DotNetRoots.SQLQueries;
using DotNetRoots.DatabaseServices;
using eProfCommonData = AstSTEELAUTOMATIONLib.eProfCommonData;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        #region Data structs
        /// <summary>
        /// Value-type bundle of the joint's settings, grouped as end plate, bolts, haunch, cap
        /// plate, column stiffeners, extra plates and welds. The methods below take it by value, so
        /// any change made to it inside them is not seen by the caller. In this file only the
        /// haunch type, class, section and flange plate thickness are read.
        /// </summary>
        struct JointFillerData
        {


            /// <summary>
            /// End plate sizes and the integer length and width choices;
            /// calculateEndPlateDimensions reads the same quantities straight from the joint
            /// parameters, not from this struct.
            /// </summary>
            public double dEndPlateThickness;
            public double dConstructionGap;
            public int nEndPlateLengthChoice;
            public double dEndPlateLength;
            public double dEndPlateProjTop;
            public double dEndPlateProjBottom;
            public int nEndPlateWidthChoice;
            public double dEndPlateWidth;
            public double dEndPlateProjLeft;
            public double dEndPlateProjRight;

            /// <summary>
            /// Bolt layout, with up to four groups that each carry a distance, a line spacing and a
            /// line count.
            /// </summary>
            public double dBoltsDiameter;
            public double dHoleTolerance;
            public String sBoltsType;
            public String sBoltsGrade;
            public int nBoltsOnGaugeLine;
            public double dBoltsHorDistance;
            public int nBoltsNumberPerSide;
            public double dBoltsIntermDistance;
            public int nBoltsDistanceToPreviousBolt;
            public double dBoltsGroup1Distance;
            public double dBoltsGroup1LinesDist;
            public int nBoltsGroup1LinesNumber;
            public double dBoltsGroup2Distance;
            public double dBoltsGroup2LinesDist;
            public int nBoltsGroup2LinesNumber;
            public double dBoltsGroup3Distance;
            public double dBoltsGroup3LinesDist;
            public int nBoltsGroup3LinesNumber;
            public double dBoltsGroup4Distance;
            public double dBoltsGroup4LinesDist;
            public int nBoltsGroup4LinesNumber;

            public int nBoltsGroup1Reinforcement;
            public int nBoltsGroup2Reinforcement;
            public int nBoltsGroup3Reinforcement;
            public int nBoltsGroup4Reinforcement;
            public double dBoltsReinforcementPlateThickness;

            /// <summary>
            /// nHaunchType is compared against eHaunchType in recomputeBoltPattern and getHf.
            /// sHaunchClass and sHaunchSection name the profile used for an RHS/SHS/CHS haunch, and
            /// dHaunchFlangePlateThickness is used for the other haunch types.
            /// </summary>
            public int nHaunchType;
            public int nHaunchPosition;
            public int nHaunchLengthSettings;
            public int nHaunchHeightSettings;
            public double dHaunchLength;
            public double dHaunchHeight;
            public String sHaunchClass;
            public String sHaunchSection;
            public double dHaunchWebPlateThickness;
            public double dHaunchFlangePlateThickness;
            public double dHaunchFlangePlateWidth;
            public double dChamfer1;
            public double dChamfer2;
            public double dChamfer3;

            public int nAdditionalPlateUnderHaunch;
            public double dAdditionalPlateThickness;

            public int nCapPlateType;
            public int nCapPlateHorizontal;
            public double dCapPlateThickness;

            /// <summary>
            /// Column stiffener settings are kept per position, with one field of each kind for
            /// positions 1 to 4.
            /// </summary>
            public int nContinuousColumn;
            public double dColumnExtension;
            public int nOutsideStiffener_Rafter;
            public int nColumnStiffeningType;
            public int nColumnStiff1Type;
            public int nColumnStiff2Type;
            public int nColumnStiff3Type;
            public int nColumnStiff4Type;
            public double dColumnStiff1Thickness;
            public double dColumnStiff2Thickness;
            public double dColumnStiff3Thickness;
            public double dColumnStiff4Thickness;
            public double dColumnStiff1Length;
            public double dColumnStiff2Length;
            public double dColumnStiff3Length;
            public double dColumnStiff4Length;
            public int nColumnStiff1Sloped;
            public int nColumnStiff2Sloped;
            public int nColumnStiff3Sloped;
            public int nColumnStiff4Sloped;
            public int nJustification1;
            public int nJustification2;
            public int nJustification3;
            public int nJustification4;

            public int nS2Present;
            public int nS2Side;
            public double dS2TopDistance;
            public double dS2Thickness;
            public double dS2RafterLength;

            public int nMorrisStartFrom;
            public double dMorrisClearance;
            public double dMorrisWidth;
            public double dMorrisChamfer;
            public double dMorrisThickness;

            public double dRibThickness;
            public int nCreateRib;
            public int nRibStartFrom;
            public int nRibNumber;

            public int nWebDoublerSide;
            public int nWebDoublerWidthSetting;
            public double dWebDoublerWidth;
            public int nWebDoublerHeightSetting;
            public double dWebDoublerHeight;
            public double dWebDoublerThickness;

            public int nSlopedStiffDirection;
            public double dSlopedStiffThickness;
            public int nSlopedStiffLengthType;
            public double dSlopedStiffLengthValue;
            public int nSlopedStiffCornerFinishType;
            public double dSlopedStiffCornerFinishSize;

            // weld size
            public double dWeldStiffFlange;
            /// <summary>
            /// Weld sizes for each connection, with the column stiffener chamfer settings placed
            /// among them.
            /// </summary>
            public double dWeldStiffWeb;
            public double dWeldCapPlateFlange;
            public int nColumnStiffChamferType;
            public double dColumnStiffChamferSize;
            public double dWeldRafterFlange;
            public double dWeldRafterWeb;
            public double dWeldHaunchWeb;
            public double dWeldHaunchFlange;
            public double dWeldHaunchRafter;

        }
        #endregion

        #region End Plate Dimensions calculation

        /// <summary>
        /// Returns the end plate length and width and the top and bottom projections beyond the
        /// haunched depth. It rebuilds cut coordinate systems for the two input beams and measures
        /// the angle between the second beam's cut normal and its axis. That angle stretches the
        /// second beam's section height, and the length and width settings are then applied. All
        /// four outputs start at zero, so a length setting other than automatic, continue-above or
        /// continue-below returns the user length with zero projections.
        /// </summary>
        private void calculateEndPlateDimensions(out double length, out double width,
                                                  out double topProj, out double bottomProj)
        {
            length = 0;
            width = 0;
            topProj = 0;
            bottomProj = 0;

            ICS3d cutCSBeam1 = new CS3dClass();
            ICS3d cutCSBeam2 = new CS3dClass();
            ICS3d outerCSBeam1 = new CS3dClass();

            eBeamEnd endPart, endPart1, endPart2;
            endPart = endPart1 = endPart2 = eBeamEnd.eBA;
            IVector3d xAxis, yAxis, zAxis, zAxisBeam1, zAxisBeam2;
            IPoint3d orig1, orig2;
            IPlane botplane1 = new planeClass();
            IPlane botplane2 = new planeClass();

            // Zero and non-zero HaunchPosition select which side of the first beam the cut system
            // is taken from.
            int nFlangeChoice = (int)Utils.getJointParameter(m_joint, "HaunchPosition", 0);

            IBeam beam1 = (m_joint.InputObjects as AstSTEELAUTOMATIONLib.IAstObjectsArr)[0] as IBeam;
            IBeam beam2 = (m_joint.InputObjects as AstSTEELAUTOMATIONLib.IAstObjectsArr)[1] as IBeam;
            if (nFlangeChoice == 0)
            {
                // With HaunchPosition zero, the cut system is requested with the first flag
                // cleared and is used as returned.
                beam1.getCutOuterCS(false, beam2, ref cutCSBeam1, ref outerCSBeam1, ref endPart, ref endPart2, true);
            }
            else
            {
                // For a non-zero position, the cut system is requested with the first flag set.
                // The reported beam end and the system's Z and Y axes are then reversed; flipping
                // two axes keeps the system right-handed while turning its normal around.
                beam1.getCutOuterCS(true, beam2, ref cutCSBeam1, ref outerCSBeam1, ref endPart, ref endPart2, true);
                if (eBeamEnd.eBA == endPart)
                    endPart = eBeamEnd.eLG;
                else
                    endPart = eBeamEnd.eBA;

                zAxisBeam1 = cutCSBeam1.ZAxis;
                yAxis = cutCSBeam1.YAxis;
                zAxisBeam1.Multiply(-1);
                yAxis.Multiply(-1);
                cutCSBeam1.ZAxis = zAxisBeam1;
                cutCSBeam1.YAxis = yAxis;
            }


            beam2.getCutOuterCS(true, beam1, ref cutCSBeam2, ref outerCSBeam1, ref endPart1, ref endPart2, true);


            orig1 = cutCSBeam1.Origin;
            orig2 = cutCSBeam2.Origin;
            zAxisBeam1 = cutCSBeam1.ZAxis;
            zAxisBeam2 = cutCSBeam2.ZAxis;
            // The second beam's cut normal is reversed before it is used as a plane normal and in
            // the cross products, so xAxis, yAxis, zAxis and vTemp3 all depend on this sign.
            zAxisBeam2.Multiply(-1);
            botplane2.CreateFromPointAndNormal(orig2, zAxisBeam2);
            botplane1.CreateFromPointAndNormal(orig1, zAxisBeam1);
            xAxis = zAxisBeam1.CrossProduct(zAxisBeam2);
            yAxis = zAxisBeam1.CrossProduct(zAxisBeam2);
            zAxis = zAxisBeam2.CrossProduct(yAxis);
            // vTemp3 lies in the first beam's cut plane and is perpendicular to xAxis, the
            // direction common to both cut planes.
            IVector3d vTemp3 = xAxis.CrossProduct(zAxisBeam1);

            // The second origin is first moved within the second cut plane along vTemp3. It is
            // then moved along zAxis, which is perpendicular to the second normal and so keeps it
            // in that plane, onto the first cut plane. The result is a point on both cut planes.
            orig2.Project(botplane2, vTemp3);
            orig2.Project(botplane1, zAxis);
            zAxisBeam2.Normalize();
            yAxis.Normalize();
            zAxis.Normalize();
            vTemp3.Normalize();
            xAxis.Normalize();
            zAxisBeam1.Normalize();
            // cutCSBeam1 is rebuilt with its X axis along the reversed second-beam normal, and the
            // plate-thickness offset below is measured along this X.
            cutCSBeam1.Origin = orig2;
            cutCSBeam1.XAxis = zAxisBeam2;
            cutCSBeam1.YAxis = yAxis;
            cutCSBeam1.ZAxis = zAxis;



            ICS3d beam2CS = new CS3dClass();
            beam2CS.Origin = orig2;
            IPlane planeBeam1 = new planeClass();
            IPoint3d newPoint = cutCSBeam2.Origin;
            IVector3d beam1Axis = cutCSBeam1.XAxis;
            beam1Axis.Normalize();
            // The offset plane sits plate thickness plus construction gap from the second beam's
            // cut origin; with the defaults of 10 and 0 it lies 10 units along the rebuilt X axis.
            beam1Axis.Multiply((double)Utils.getJointParameter(m_joint, "EndPlateThickness", 10.0) +
                               (double)Utils.getJointParameter(m_joint, "ConstructionGap", 0.0));
            newPoint.Add(beam1Axis);
            // The scaled vector served only for the offset, so a fresh unit direction is taken for
            // the plane normal.
            beam1Axis = cutCSBeam1.XAxis;
            beam1Axis.Normalize();
            planeBeam1.CreateFromPointAndNormal(newPoint, beam1Axis);

            // The second beam's mid-system origin is carried along the beam onto the offset plane.
            // The beam's coordinate system at that point supplies the local axes v1, v2 and v3
            // where the plate meets the beam.
            ICS3d beam2OuterCS = beam2.getSysCSMid();
            IPoint3d beam2Orig = beam2OuterCS.Origin;
            IPoint3d newPoint1 = planeBeam1.PointOnPlane;
            Utils.projectAlongBeam(beam2, planeBeam1, newPoint1, ref beam2Orig);
            ICS3d beam2OuterCSAtOrigin = new CS3dClass();
            Utils.getBeamCSAtPoint(beam2, beam2Orig, ref beam2OuterCSAtOrigin);
            IVector3d v1 = beam2OuterCSAtOrigin.XAxis;
            IVector3d v2 = beam2OuterCSAtOrigin.YAxis;
            IVector3d v3 = beam2OuterCSAtOrigin.ZAxis;

            IPlane bot1 = new planeClass();
            IPlane bot2 = new planeClass();
            IPlane bot3 = new planeClass();
            bot1.CreateFromPointAndNormal(beam2Orig, v1);
            bot2.CreateFromPointAndNormal(beam2Orig, v2);
            bot3.CreateFromPointAndNormal(beam2Orig, v3);

            // Projecting onto the planes normal to local Y and then local Z removes both
            // components, leaving vTemp3 along the second beam's local X at that point.
            vTemp3.Project(bot2);

            vTemp3.Project(bot3);
            vTemp3.Normalize();

            // Removing the local X component keeps zAxisBeam1 in the second beam's cross-section
            // plane.
            zAxisBeam1.Project(bot1);
            zAxisBeam1.Normalize();






            cutCSBeam2.Origin = orig2;
            cutCSBeam2.XAxis = vTemp3;
            cutCSBeam2.YAxis = xAxis;
            cutCSBeam2.ZAxis = zAxisBeam1;






            double angle = 0.0;
            // This angle between the reversed cut normal of the second beam and its local axis
            // measures how far the cut is skewed against the beam.
            angle = zAxisBeam2.GetAngle(vTemp3);

            double sectionHeight;
            double flangeWidth;

            IProfType beamType = new ProfTypeClass();
            beamType = beam2.getProfType();
            sectionHeight = beamType.getGeometricalData(eProfCommonData.PROF_HEIGHT);
            flangeWidth = beamType.getGeometricalData(eProfCommonData.PROF_FLANGE_WIDTH);

            // h is the second beam's section height measured across the skewed cut; a height of
            // 300 at 0.2 rad gives 300 / 0.980, about 306.1.
            double h = sectionHeight / System.Math.Cos(angle);
            double dHaunchHeight;
            double dEndPlateProjTop;
            double dEndPlateProjBottom;
            double dEndPlateProjLeft;
            double dEndPlateProjRight;
            double dEndPlateLength;
            double dEndPlateWidth;
            int nEndPlateLength;
            int nEndPlateWidth;
            dHaunchHeight = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchHeight", 150.0);
            nEndPlateLength = (int)Utils.getJointParameter(m_joint, "EndPlateLengthChoice", 0);
            nEndPlateWidth = (int)Utils.getJointParameter(m_joint, "EndPlateWidthChoice", 0);
            dEndPlateProjTop = (double)Utils.getJointParameter(m_joint, "EndPlateProjTop", 0.0);
            dEndPlateProjBottom = (double)Utils.getJointParameter(m_joint, "EndPlateProjBottom", 0.0);
            dEndPlateProjLeft = (double)Utils.getJointParameter(m_joint, "EndPlateProjLeft", 0.0);
            dEndPlateProjRight = (double)Utils.getJointParameter(m_joint, "EndPlateProjRight", 0.0);
            dEndPlateLength = (double)Utils.getJointParameter(m_joint, "EndPlateLength", 200.0);
            dEndPlateWidth = (double)Utils.getJointParameter(m_joint, "EndPlateWidth", 100.0);
            // Automatic length covers the skewed height, the haunch height and both projections;
            // 306.1 + 150 + 20 + 10 gives 486.1.
            if (nEndPlateLength == (int)ePlateLengthSetting.PLATE_LENGTH_AUTOMATIC)
            {
                length = h + dHaunchHeight + dEndPlateProjTop + dEndPlateProjBottom;
                topProj = dEndPlateProjTop;
                bottomProj = dEndPlateProjBottom;
            }
            else
            {
                length = dEndPlateLength;
                // A fixed length with continue-above keeps the top projection and gives the rest
                // to the bottom. Length 500, h plus haunch 456.1 and a top of 20 leave 23.9 at the
                // bottom. A length shorter than h plus haunch plus the fixed projection yields a
                // negative remainder.
                if ((int)ePlateLengthSetting.PLATE_LENGTH_CONTINUE_ABOVE == nEndPlateLength)
                {
                    topProj = dEndPlateProjTop;
                    bottomProj = length - (h + dHaunchHeight) - topProj;
                }
                // Continue-below mirrors this by fixing the bottom projection and deriving the top
                // one.
                if ((int)ePlateLengthSetting.PLATE_LENGTH_CONTINUE_BELOW == nEndPlateLength)
                {
                    bottomProj = dEndPlateProjBottom;
                    topProj = length - (h + dHaunchHeight) - bottomProj;
                }

            }


            // Automatic width is the second beam's flange width plus the left and right
            // projections; otherwise the user width is returned unchanged.
            if (nEndPlateWidth == (int)ePlateWidthSetting.PLATE_WIDTH_AUTOMATIC)
            {
                width = flangeWidth + dEndPlateProjLeft + dEndPlateProjRight;

            }
            else
            {
                width = dEndPlateWidth;
            }
        }
        #endregion

        #region Calculation related methods

        /// <summary>
        /// Cuts each side of the bolt pattern down to one outer row when more are found. Which side
        /// counts as top is chosen from the sign of the bending moment at nTorsorsIndex and the
        /// plate orientation. The removed row spacings are added to m_dCalculatedDistTop and
        /// m_dCalculatedDistBottom, and the section offsets are reduced by those totals.
        /// BoltPattern is changed in place.
        /// </summary>
        private void recomputeBoltPattern(JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            bool bIsMaxPosition;
            bool bIsMinPosition;
            bool bFlangeChoiceCriteria = true;
            IVector3d vFlangeChoiceOrientaion = new Vector3dClass();
            IVector3d vZderivitive = new Vector3dClass();
            vZderivitive.Create(0, 0, 1);
            ICS3d plateDirections;

            getPlateDirections(fillerData, (m_joint.InputObjects as IAstObjectsArr)[0] as IBeam,
                                (m_joint.InputObjects as IAstObjectsArr)[1] as IBeam, out plateDirections);
            vFlangeChoiceOrientaion = plateDirections.ZAxis;



            // The plate counts as upright when its Z axis is codirectional with global +Z within a
            // tolerance of 0.01; otherwise the moment is read with reversed sign.
            if (!vFlangeChoiceOrientaion.IsCodirectionalWithTol(vZderivitive, 0.01))
                bFlangeChoiceCriteria = false;


            // Without a haunch neither position flag is set. With one, a negative moment on an
            // upright plate, or a positive one on a reversed plate, marks the maximum position,
            // and any other sign marks the minimum position.
            if (fillerData.nHaunchType == (int)eHaunchType.HAUNCH_TYPE_NONE)
            {
                bIsMinPosition = bIsMaxPosition = false;
            }
            else
            {
                if (bFlangeChoiceCriteria)
                {
                    if (m_dfM[nTorsorsIndex] < 0)
                    {
                        bIsMaxPosition = true;
                        bIsMinPosition = false;
                    }
                    else
                    {
                        bIsMaxPosition = false;
                        bIsMinPosition = true;
                    }
                }
                else
                {
                    if (m_dfM[nTorsorsIndex] > 0)
                    {
                        bIsMaxPosition = true;
                        bIsMinPosition = false;
                    }
                    else
                    {
                        bIsMaxPosition = false;
                        bIsMinPosition = true;
                    }
                }
            }


            // m_dfM is shared state, so the sign flip for a reversed plate is undone right after
            // the ordering is chosen. Leaving the block between the two flips would leave the
            // stored moment negated.
            if (!bFlangeChoiceCriteria)
                m_dfM[nTorsorsIndex] *= -1;

            int[] nBoltRows = new int[2];
            // Any negative moment, or a positive one at the maximum position, takes the first
            // ordering; zero, or positive with the minimum flag or with neither flag, swaps it.
            // Example: an upright plate with a haunch and M = -50 sets the maximum flag and takes
            // the first ordering, while M = +50 sets the minimum flag and swaps.
            if (((m_dfM[nTorsorsIndex] < 0) && (bIsMinPosition == true)) ||
                 ((m_dfM[nTorsorsIndex] < 0) && (bIsMinPosition == false) && (bIsMaxPosition == false)) ||
                 ((m_dfM[nTorsorsIndex] < 0) && (bIsMaxPosition == true)) ||
                 ((m_dfM[nTorsorsIndex] > 0) && (bIsMaxPosition == true)))
            {
                // Index 0 is trimmed as the top side and index 1 as the bottom side below.
                nBoltRows[0] = getNumberOfOuterBolts(BoltPattern, false, false);
                nBoltRows[1] = getNumberOfOuterBolts(BoltPattern, true, false);
            }
            else
            {
                nBoltRows[0] = getNumberOfOuterBolts(BoltPattern, true, false);
                nBoltRows[1] = getNumberOfOuterBolts(BoltPattern, false, false);
            }

            if (!bFlangeChoiceCriteria)
                m_dfM[nTorsorsIndex] *= -1;


            // Only counts above one trim anything. Example: spacings [a,b,c,d,e] with counts {3,2}
            // give nTop 2 and nBottom 1, so the pattern keeps [c,d], nv becomes 1, the top total
            // gains a+b and the bottom total gains e.
            if ((nBoltRows[0] > 1) || (nBoltRows[1] > 1))
            {
                int nTop = 0;
                int nBottom = 0;

                if (nBoltRows[0] > 1)
                    nTop = nBoltRows[0] - 1;
                if (nBoltRows[1] > 1)
                    nBottom = nBoltRows[1] - 1;

                double[] IntermedDistRows1 = new double[BoltPattern.IntermedDistRows.Length];
                BoltPattern.IntermedDistRows.CopyTo(IntermedDistRows1, 0);

                int k = 0;
                // nTop plus nBottom must not exceed the spacing count, or the new array size is
                // negative and its creation throws.
                BoltPattern.IntermedDistRows = new double[IntermedDistRows1.Length - nTop - nBottom];
                BoltPattern.nv = IntermedDistRows1.Length - nTop - nBottom - 1;
                for (int i = nTop; i < IntermedDistRows1.Length - nBottom; i++)
                {
                    BoltPattern.IntermedDistRows[k] = IntermedDistRows1[i];
                    k++;
                }
                // The totals are added to rather than reset here, and the offsets below are
                // reduced by the whole running totals.
                for (int j = 0; j < nTop; j++)
                {
                    m_dCalculatedDistTop += IntermedDistRows1[j];
                }

                // Reversing the copy puts the bottom-most spacings first, so the same forward loop
                // sums the bottom side.
                Array.Reverse(IntermedDistRows1);
                for (int j = 0; j < nBottom; j++)
                {
                    m_dCalculatedDistBottom += IntermedDistRows1[j];
                }

                m_dTopSecOff -= m_dCalculatedDistTop;
                m_dBottomSecOff -= m_dCalculatedDistBottom;




            }
        }


        /// <summary>
        /// Checks the welds of one haunch, top or bottom, against the forces held in HaunchWelds.
        /// Each check goes into the report as its own section with a conditions subsection. One
        /// WeldInfo and one checker are reused, and each weld overwrites the previous weld's data
        /// before its check. Statuses from every check are combined with bitwise OR onto the
        /// satisfactory start value.
        /// </summary>
        private eJointStatus CheckHaunchWelds(double dM, double dN, double dV, bool bTopHaunch,
                                              JointDesignReport Report, HaunchData HaunchWelds, int nTorsorsIndex)
        {
            eJointStatus uStatus = eJointStatus.JOINT_STATUS_SATISFACTORY;

            // The material order is secondary beam, plate, haunch, and the same array serves every
            // weld check.
            Material[] basicMaterials = new Material[] { m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial };
            //  - SEC BEAM - PLATE - HAUNCH TOP - ( Web, Flange ) 
            // - WEB HAUNCH - PLATE - HAUNCH TOP - (Flange) 




            double l_eff = HaunchWelds.dWeldLength_WebSecBeam - 2 * HaunchWelds.dWeldThickness_WebSecBeam;
            // Effective length is the weld length less twice its thickness and is also used as the
            // minimum and maximum; a weld of 200 with thickness 5 gives 190.
            WeldInfo theWeld = new WeldInfo(HaunchWelds.nNoSeams_WebSecBeam, HaunchWelds.dWeldThickness_WebSecBeam,
                                            l_eff, l_eff, l_eff, basicMaterials);


            WeldStrengthCheckNew weldStrength =
                new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, theWeld);
            if (bTopHaunch)
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Top"]);
            }
            else
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Bottom"]);
            }
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            uStatus |= weldStrength.CheckConditions();
            uStatus |= weldStrength.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfBEd_sloped));
            // Weld thicknesses are recorded only for torsor index 0, so calling once per index
            // lists each weld once; each top and bottom weld gets its own name.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(26) : DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(27),
                    Thickness = HaunchWelds.dWeldThickness_WebSecBeam
                });

            }
            l_eff = HaunchWelds.dWeldLength_WebPlate - 2 * HaunchWelds.dWeldThickness_WebPlate;

            theWeld.NoSeams = HaunchWelds.nNoSeams_WebPlate;
            theWeld.Thickness = HaunchWelds.dWeldThickness_WebPlate;
            theWeld.EffectiveLength = l_eff;
            theWeld.MinimumLength = l_eff;
            theWeld.MaximumLength = l_eff;
            weldStrength.SetWeldInfo(theWeld);
            if (bTopHaunch)
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Top"]);
            }
            else
            {
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Bottom"]);
            }
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            uStatus |= weldStrength.CheckConditions();
            // The web-to-plate weld is checked for the sloped haunch force times sin(dBeta); 100
            // at 0.5 rad gives about 47.9.
            uStatus |= weldStrength.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped * Math.Sin(HaunchWelds.dBeta)));
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(28) : DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(29),
                    Thickness = HaunchWelds.dWeldThickness_WebPlate
                });

            }
            // The flange-plate and web-to-flange welds are checked only when
            // m_bFlangeHaunchMissing is false. The flange plate uses a single seam and the
            // WeldInfo helpers for its lengths, not the length-less-twice-thickness rule.
            if (!m_bFlangeHaunchMissing)
            {
                theWeld.NoSeams = 1;
                theWeld.Thickness = HaunchWelds.dWeldThickness_FlangePlate;
                theWeld.EffectiveLength =
                    WeldInfo.getEfectiveWeldLength(HaunchWelds.dWeldLength_FlangePlate,
                                                   HaunchWelds.dWeldThickness_FlangePlate);
                theWeld.MinimumLength =
                    WeldInfo.getMinimumWeldLength(HaunchWelds.dWeldLength_FlangePlate,
                                                  HaunchWelds.dWeldThickness_FlangePlate);
                theWeld.MaximumLength =
                    WeldInfo.getMaximumWeldLength(HaunchWelds.dWeldLength_FlangePlate,
                                                  HaunchWelds.dWeldThickness_FlangePlate);
                weldStrength.SetWeldInfo(theWeld);
                if (bTopHaunch)
                {
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Top"]);
                }
                else
                {
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Bottom"]);
                }
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                uStatus |= weldStrength.CheckConditions();
                uStatus |= weldStrength.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd));
                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo()
                    {
                        Name = bTopHaunch ? DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(30) : DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(31),
                        Thickness = HaunchWelds.dWeldThickness_FlangePlate
                    });

                }
                // A web-to-flange weld length of 1e-6 or less counts as absent, and its check and
                // report section are skipped.
                if (HaunchWelds.dWeldLength_WebFlange > 0.000001)
                {
                    l_eff = HaunchWelds.dWeldLength_WebFlange - 2 * HaunchWelds.dWeldThickness_WebFlange;
                    theWeld.NoSeams = HaunchWelds.nNoSeams_WebFlange;
                    theWeld.Thickness = HaunchWelds.dWeldThickness_WebFlange;
                    theWeld.EffectiveLength = l_eff;
                    theWeld.MinimumLength = l_eff;
                    theWeld.MaximumLength = l_eff;
                    weldStrength.SetWeldInfo(theWeld);
                    if (bTopHaunch)
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Top"]);
                    else
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Bottom"]);
                    Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                    uStatus |= weldStrength.CheckConditions();
                    uStatus |= weldStrength.CheckWeldFormula12(Math.Abs(HaunchWelds.dFfHEd_sloped));
                    if (nTorsorsIndex == 0)
                    {
                        m_WeldsThickness.Add(new WeldInfo()
                        {
                            Name = bTopHaunch ? DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(32) : DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(33),
                            Thickness = HaunchWelds.dWeldThickness_WebFlange
                        });

                    }
                }
            }
            return uStatus;
        }

        /// <summary>
        /// Returns hf. Without a haunch it is the section height less one flange thickness, so 300
        /// and 10.7 give 289.3. With a haunch it is the height plus m_dHaunchHeight, less half the
        /// beam flange thickness and half the vertical depth of the haunch flange.
        /// </summary>
        private double getHf(JointFillerData fillerData)
        {
            double hf = m_dSecBeamHeight - m_dSecBeamFlangeThick;

            if (fillerData.nHaunchType != (int)eHaunchType.HAUNCH_TYPE_NONE)
            {
                IBeam firstBeam = (m_joint.InputObjects as AstSTEELAUTOMATIONLib.IAstObjectsArr)[0] as IBeam;
                IBeam secondBeam = (m_joint.InputObjects as AstSTEELAUTOMATIONLib.IAstObjectsArr)[1] as IBeam;

                IVector3d zAxis = new Vector3dClass();
                IVector3d xAxis = new Vector3dClass();
                ICS3d plateDirections;
                // The plate directions give the origin and axes. orig2 is placed m_dHaunchLength
                // along the plate X axis, and both points are projected along the plate Z axis
                // onto a plane through the origin normal to the second beam's Z axis.
                getPlateDirections(fillerData, firstBeam, secondBeam, out plateDirections);
                zAxis = plateDirections.ZAxis;
                xAxis = plateDirections.XAxis;

                IPoint3d orig1 = plateDirections.Origin;
                IPoint3d orig2 = plateDirections.Origin;
                xAxis.Normalize();
                // Haunch length and height come from the class fields m_dHaunchLength and
                // m_dHaunchHeight, not from fillerData.
                xAxis.Multiply(m_dHaunchLength);
                orig2.Add(xAxis);

                IPlane plane = new planeClass();
                plane.CreateFromPointAndNormal(plateDirections.Origin, secondBeam.PhysicalCSMid.ZAxis);

                orig1.Project(plane, zAxis);
                orig2.Project(plane, zAxis);
                zAxis.Normalize();
                // orig1 is then moved by m_dHaunchHeight against the plate Z axis, so the vector
                // from orig2 to orig1 spans both the haunch length and the haunch height.
                zAxis.Multiply(-m_dHaunchHeight);
                orig1.Add(zAxis);

                IVector3d dfTemp2 = orig1.Subtract(orig2);
                dfTemp2.Normalize();


                // For raw angles from 0 to 2π, the angle to the second beam's X axis is folded
                // into 0 to π/2. Above π it becomes 2π minus it, otherwise π minus it, and above
                // π/2 it loses π/2; for example, 2.9 rad becomes about 0.242.
                double angle = dfTemp2.GetAngle(secondBeam.PhysicalCSMid.XAxis);
                if (angle > Math.PI)
                {
                    angle = 2 * Math.PI - angle;
                }
                else
                {
                    angle = Math.PI - angle;
                }
                if (angle > Math.PI / 2.0)
                {
                    angle = angle - Math.PI / 2.0;
                }

                double h = 0.0;
                // For an RHS/SHS/CHS haunch, the flange thickness comes from the profile named by
                // sHaunchClass and sHaunchSection, created through the second beam's profile type
                // object. Other haunch types use the flange plate thickness.
                if (fillerData.nHaunchType == (int)eHaunchType.HAUNCH_TYPE_RHS_SHS_CHS)
                {
                    IProfType beamType = ((m_joint.InputObjects as AstSTEELAUTOMATIONLib.IAstObjectsArr)[1] as IBeam).getProfType();
                    IProfType pProfileHelper = beamType;
                    pProfileHelper.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                    double tf = pProfileHelper.getGeometricalData(eProfCommonData.PROF_FLANGE_THICK);
                    h = tf / Math.Cos(angle);
                }
                else
                {
                    h = fillerData.dHaunchFlangePlateThickness / Math.Cos(angle);
                }

                // h is the flange thickness measured vertically across the slope, so 12 at 0.242
                // rad gives about 12.36. With height 300, flange thickness 10.7 and haunch height
                // 150, hf is 300 − 5.35 + 150 − 6.18, about 438.5.
                hf = m_dSecBeamHeight - m_dSecBeamFlangeThick / 2.0 + m_dHaunchHeight - h / 2.0;
            }
            return hf;
        }
        #endregion
    }
}
