/*
 * Runs the haunch-and-rafter strength check, the weld checks and the rotational stiffness check
 * for a flange-haunch joint, and works out the weld lengths those checks use. checkHaunchAndRafter
 * returns the sloped and horizontal haunch flange forces and beta, and the caller passes them into
 * checkWelds, which forwards them to the haunch weld check. checkWelds takes the rafter weld
 * lengths from getWeldLengths and, when a haunch exists, the haunch weld lengths from
 * getWeldLengths4Haunch. Every check reads the shared torsor arrays (m_dfM, m_dfN, m_dfV,
 * m_dfN_proj, m_dfV_proj) at one index, and results are merged into an eJointStatus.
 * checkRotationalStiffness temporarily negates the moment in the shared array and reverses the
 * bolt pattern's row distances, and undoes both before it returns.
 */
using System;
using System.Collections.Generic;

using AstSTEELAUTOMATIONLib;
using DotNetRoots.AstorPluggins;
using DotNetRoots.Convertors;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.IntegrateWithAPDL;
using DotNetRoots.JointsCommon;
using DotNetRoots.Reporter;
using DotNetRoots.Section3D.BeamCalculations;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Builds the haunch geometry, either from a selected profile (type 1) or from plate data,
        /// and loads it into the top or bottom haunch slot of a HaunchAndRafterStrengthCheck. It
        /// then checks the torsor at nTorsorsIndex and outputs the smaller of the top and bottom
        /// values of each haunch flange force. With no haunch (type 0) it passes at once and sets
        /// every output to zero.
        /// </summary>
        private eJointStatus checkHaunchAndRafter(JointDesignReport Report, JointFillerData fillerData,
            StiffenersStrengthCheck stiffenerInspector, out double dFfHEd_sloped, out double dFfHEd, out double dFfBEd_sloped, out double dBeta, int nTorsorsIndex)
        {
            eJointStatus nReturnStatus = eJointStatus.kPassed;

            // The check takes input object 1 as its main beam, the same beam that getWeldLengths
            // treats as the rafter.
            ProfileData MainBeam = new ProfileData((IBeam)m_joint.InputObjects[(object)1]);

            // Type 0 means no haunch, so nothing is checked. The out parameters still have to be
            // assigned before the early return.
            if (fillerData.nHaunchType == 0)
            {
                dFfHEd_sloped = 0;
                dFfHEd = 0;
                dFfBEd_sloped = 0;
                dBeta = 0;
                return eJointStatus.kPassed;
            }

            // The haunch angle, beta and haunch length come from getHaunchStrengthCheckData, and
            // beta is also handed back to the caller for the haunch weld check.
            getHaunchStrengthCheckData(fillerData, out double dAlpha, out dBeta, out double dLh);
            double dWHTop = 0;
            double dTHFTop = 0;
            double dBFTop = 0;


            #region This code defines variables dWHTop;dTHFTop;dBFTop depending if haunch type is supplied Plate or selected profile
            IProfType resPipe;
            // For a selected profile the haunch class and section are set on the profile type
            // object obtained from input beam 1. Web, top flange and width are then read from that
            // object rather than from the plate fields.
            if (fillerData.nHaunchType == 1)
            {
                resPipe = ((IBeam)m_joint.InputObjects[(object)1]).getProfType();
                resPipe.createProfType(
                    fillerData.sHaunchClass,
                    fillerData.sHaunchSection);

                dWHTop = resPipe.getGeometricalData(eProfCommonData.kGDWeb);
                dTHFTop = resPipe.getGeometricalData(eProfCommonData.kGDTOF);
                dBFTop = resPipe.getGeometricalData(eProfCommonData.kGDWidth);
            }
            else
            {
                // For a plate haunch the web thickness, flange thickness and flange width come
                // straight from the filler data.
                dWHTop = fillerData.dHaunchWebPlateThickness;
                dTHFTop = fillerData.dHaunchFlangePlateThickness;
                dBFTop = fillerData.dHaunchFlangePlateWidth;
            }


            #endregion

            HaunchAndRafterStrengthCheck chkHaunchRafter = new HaunchAndRafterStrengthCheck(
                EC3Joints.FlangeHaunch,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem, MainBeam, m_HaunchMaterial, m_SecBeamMaterial);

            #region Set Haunch and Rafter solution parameters

            chkHaunchRafter.BeamWeldThickness = fillerData.dWeldHaunchRafter;
            chkHaunchRafter.SecBeamFlange = m_dSecBeamFlangeThick;
            chkHaunchRafter.SecBeamHeight = m_dSecBeamHeight;
            // The column height comes from input object 0, unlike the main beam above, which is
            // object 1.
            chkHaunchRafter.ColumnHeight = ((IBeam)m_joint.InputObjects[(object)0]).getProfType().getGeometricalData(eProfCommonData.kGDHeight);

            // The additional plate thickness is set only when the flag equals exactly 1; otherwise
            // the checker keeps whatever default it has.
            if (fillerData.nAdditionalPlateUnderHaunch == 1)
            {
                chkHaunchRafter.AdditionalPlateThickness = fillerData.dAdditionalPlateThickness;
            }

            // Only one haunch side is filled on each call. When the haunch direction differs from
            // the Z axis of the world coordinate system the haunch is treated as a top haunch,
            // otherwise as a bottom haunch.
            if (!m_bHaunchDirSameAsZWCS)
            {
                chkHaunchRafter.TopHaunch = true;
                chkHaunchRafter.TopHaunchFlange = dTHFTop;
                chkHaunchRafter.TopHaunchHeight = m_dHaunchHeight;
                chkHaunchRafter.TopHaunchLength = dLh;
                chkHaunchRafter.TopHaunchWeb = dWHTop;
                chkHaunchRafter.TopHaunchWidth = dBFTop;
                chkHaunchRafter.AlphaTop = dAlpha;
                chkHaunchRafter.BetaTop = dBeta;
            }
            else
            {
                chkHaunchRafter.BottomHaunch = true;
                chkHaunchRafter.BottomHaunchFlange = dTHFTop;
                chkHaunchRafter.BottomHaunchHeight = m_dHaunchHeight;
                chkHaunchRafter.BottomHaunchLength = dLh;
                chkHaunchRafter.BottomHaunchWeb = dWHTop;
                chkHaunchRafter.BottomHaunchWidth = dBFTop;
                chkHaunchRafter.AlphaBottom = dAlpha;
                chkHaunchRafter.BetaBottom = dBeta;
            }
            chkHaunchRafter.StiffenerInspector = stiffenerInspector;

            chkHaunchRafter.HaunchFlangeMissing = m_bFlangeHaunchMissing;

            #endregion
            // The torsor at nTorsorsIndex (M, N, V and projected N) is checked. Any result other
            // than kPassed turns the returned joint status into kFailed.
            eCheckStatus resStatus = (eCheckStatus)chkHaunchRafter.Check(
                m_dfM[nTorsorsIndex],
                m_dfN[nTorsorsIndex],
                m_dfV[nTorsorsIndex],
                m_dfN_proj[nTorsorsIndex]);

            if (resStatus != eCheckStatus.kPassed)
            {
                nReturnStatus = eJointStatus.kFailed;
            }

            // Each output is the minimum of the top and bottom values the checker exposes, so the
            // caller gets a single value whichever slot was filled.
            dFfHEd_sloped = System.Math.Min(chkHaunchRafter.FfHEd_sloped_top, chkHaunchRafter.FfHEd_sloped_bottom);
            dFfHEd = System.Math.Min(chkHaunchRafter.FfHEd_top, chkHaunchRafter.FfHEd_bottom);
            dFfBEd_sloped = System.Math.Min(chkHaunchRafter.FfBEd_sloped_top, chkHaunchRafter.FfBEd_sloped_bottom);

            return nReturnStatus;
        }


        /// <summary>
        /// Checks the rafter flange weld, then the rafter web weld, then the haunch welds when a
        /// haunch exists. Each status is merged into the result with |=, so flags set by an earlier
        /// check are kept.
        /// </summary>
        private eJointStatus checkWelds(
            JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            JointFillerData fillerData,
            double dFfHEd_sloped,
            double dFfHEd,
            double dFfBEd_sloped,
            double dBeta,
            int nTorsorsIndex)
        {
            eJointStatus nReturnStatus = eJointStatus.kPassed;

            double dWeldLengthOnWeb = 0;
            double dWeldLengthOnFlangeTop = 0;
            double dWeldLengthOnFlangeBottom = 0;
            // Only the web length is used below. It arrives doubled for two seams, which is why it
            // is halved again.
            getWeldLengths(fillerData, BoltPattern, out dWeldLengthOnWeb, out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom);

            WeldInfo vertWeld = null, horizWeld = null;

            ///////////checking weld for flange
            vertWeld = new WeldInfo(1, fillerData.dWeldRafterFlange, (IBeam)(IStraightBeam)m_joint.InputObjects[(object)1], 
                new Material[] { m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial }, eBeamEffectiveLength.kFlange);

            // The flange weld check is type 1 with its effective length taken from the beam
            // flange. It uses absolute values of M and projected N plus the haunch height from
            // getHf, so the sign of the torsor does not matter.
            WeldStrengthCheckNew check = new WeldStrengthCheckNew(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, vertWeld);
            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_Flange"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nReturnStatus |= check.CheckConditions();

            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);

            nReturnStatus |= check.CheckWeldFormula3(System.Math.Abs(m_dfM[nTorsorsIndex]),
                System.Math.Abs(m_dfN_proj[nTorsorsIndex]),
                getHf(fillerData));


            // Weld thicknesses are recorded only for the first torsor, so running several load
            // cases adds each weld name only once.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(13),
                    Thickness = fillerData.dWeldRafterFlange
                });
            }

            ///////////checking weld for web

            double dLength;
            // The weld length per web side is half the doubled length, less two root radii and two
            // weld throats. For example, 400 total gives 200, and with root radius 15 and weld 5
            // that becomes 200 - 30 - 10 = 160.
            dLength = dWeldLengthOnWeb / 2;
            dLength = dLength - 2 * ((IStraightBeam)m_joint.InputObjects[(object)1]).getProfType().getGeometricalData(eProfCommonData.kGDRootRadius) - 2 * fillerData.dWeldRafterWeb;

            // The web weld is type 2 and receives the same reduced length for all three of its
            // length arguments.
            horizWeld = new WeldInfo(2, fillerData.dWeldRafterWeb, dLength,
                                             dLength, dLength, new Material[] { m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial });

            check = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, horizWeld);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_Web"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            nReturnStatus |= check.CheckConditions();

            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The web weld is checked against the absolute projected shear only.
            nReturnStatus |= check.CheckWeldFormula4(System.Math.Abs(m_dfV_proj[nTorsorsIndex]));

            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(14),
                    Thickness = fillerData.dWeldRafterWeb
                });
            }

            HaunchData HaunchWelds;
            // Haunch welds are checked only when a haunch is present, which matches the early exit
            // in checkHaunchAndRafter for type 0.
            if (fillerData.nHaunchType != 0)
            {
                getWeldLengths4Haunch(fillerData, out HaunchWelds);

                // Both branches fill HaunchWelds identically. Every seam group gets 2 seams, and
                // the web-to-flange seam uses the haunch web weld thickness. The only difference
                // is the top-haunch flag passed to CheckHaunchWelds, which is true when the haunch
                // direction differs from the world Z axis.
                if (!m_bHaunchDirSameAsZWCS)
                {
                    HaunchWelds.dWeldThickness_WebSecBeam = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebSecBeam = 2;
                    HaunchWelds.dWeldThickness_WebPlate = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebPlate = 2;
                    HaunchWelds.dWeldThickness_FlangePlate = fillerData.dWeldHaunchFlange;
                    HaunchWelds.nNoSeams_FlangePlate = 2;
                    HaunchWelds.dWeldThickness_WebFlange = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebFlange = 2;

                    HaunchWelds.dFfHEd_sloped = dFfHEd_sloped;
                    HaunchWelds.dFfHEd = dFfHEd;
                    HaunchWelds.dFfBEd_sloped = dFfBEd_sloped;
                    HaunchWelds.dBeta = dBeta;

                    nReturnStatus |= CheckHaunchWelds(System.Math.Abs(m_dfM[nTorsorsIndex]), System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]), true, Report, HaunchWelds, nTorsorsIndex);
                }
                else
                {
                    HaunchWelds.dWeldThickness_WebSecBeam = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebSecBeam = 2;
                    HaunchWelds.dWeldThickness_WebPlate = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebPlate = 2;
                    HaunchWelds.dWeldThickness_FlangePlate = fillerData.dWeldHaunchFlange;
                    HaunchWelds.nNoSeams_FlangePlate = 2;
                    HaunchWelds.dWeldThickness_WebFlange = fillerData.dWeldHaunchWeb;
                    HaunchWelds.nNoSeams_WebFlange = 2;

                    HaunchWelds.dFfHEd_sloped = dFfHEd_sloped;
                    HaunchWelds.dFfHEd = dFfHEd;
                    HaunchWelds.dFfBEd_sloped = dFfBEd_sloped;
                    HaunchWelds.dBeta = dBeta;

                    nReturnStatus |= CheckHaunchWelds(System.Math.Abs(m_dfM[nTorsorsIndex]), System.Math.Abs(m_dfN[nTorsorsIndex]), System.Math.Abs(m_dfV[nTorsorsIndex]), false, Report, HaunchWelds, nTorsorsIndex);
                }
            }
            return nReturnStatus;
        }


        /// <summary>
        /// Works out the bolt elongation length p, picks the bolt offset from the moment sign and
        /// haunch position, and configures a RotationalStiffnessCheck. It then flips the moment
        /// sign in the shared array and may reverse the bolt rows for the check. Both changes are
        /// undone afterwards because m_dfM and BoltPattern are shared with the other checks and
        /// with later torsor indices.
        /// </summary>
        private eJointStatus checkRotationalStiffness(
            JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            JointFillerData fillerData,
            StiffenersStrengthCheck stiffenerInspector,
            double[] dBeffTrWc,
            double[] dLeffMin_col, double[] dLeffMin_plate,
            double dM_col, double dM_plate, double dMx_plate,
            double[] dFtrRd,
            int nTorsorsIndex)
        {
            eJointStatus nReturnStatus = eJointStatus.kPassed;

            #region Calculating Load Application Point from Haunch Face
            // The profile used here is built from input object 0, which getWeldLengths treats as
            // the column.
            ProfileData rafter = new ProfileData((IBeam)m_joint.InputObjects[(object)0]);
            //bottom flange weld
            double dFlangeWeldThick = fillerData.dWeldRafterFlange;

            //calculating load application point
            double bolt_head_dim, bolt_nut_dim, t_washer;
            // Bolt head, nut and washer thicknesses are looked up from bolt type, grade and
            // diameter, and feed the elongation length p below.
            AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsType, 
                fillerData.sBoltsGrade, BoltPattern.BoltDiameter, 
                out bolt_head_dim, out bolt_nut_dim, out t_washer);

            //top / bootom flanges dimesnion, depends on section orientation
            double dFlangeThick_col = 0;
            bool bRotated = false;
            // When the main beam is rotated relative to the second beam, the web thickness of
            // object 0 stands in for its flange thickness.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[(object)0], (IBeam)m_joint.InputObjects[(object)1], out bRotated, true);
            if (bRotated)
            {
                dFlangeThick_col = ((IBeam)m_joint.InputObjects[(object)0]).getProfType().getGeometricalData(eProfCommonData.kGDWeb);
            }
            else
            {
                dFlangeThick_col = ((IBeam)m_joint.InputObjects[(object)0]).getProfType().getGeometricalData(eProfCommonData.kGDTOF);
            }

            //Calculating load application point dimension
            double p = fillerData.dEndPlateThickness + dFlangeThick_col + fillerData.dConstructionGap + bolt_head_dim / 2 + bolt_nut_dim / 2 + t_washer;

            //Adding dimension from bolts seggestion in case they are existing
            if ((fillerData.nBoltsGroup1Reinforcement == 1 && fillerData.nBoltsGroup1LinesNumber > 0) ||
                (fillerData.nBoltsGroup2Reinforcement == 1 && fillerData.nBoltsGroup2LinesNumber > 0) ||
                (fillerData.nBoltsGroup3Reinforcement == 1 && fillerData.nBoltsGroup3LinesNumber > 0) ||
                (fillerData.nBoltsGroup4Reinforcement == 1 && fillerData.nBoltsGroup4LinesNumber > 0))
            {
                // The reinforcement plate is added once if any of the four bolt groups has
                // reinforcement on and at least one line. For example, end plate 20, flange 12,
                // gap 0, head 13, nut 16 and washer 4 give p = 20 + 12 + 0 + 6.5 + 8 + 4 = 50.5,
                // and a 10 plate makes it 60.5.
                p += fillerData.dBoltsReinforcementPlateThickness;
            }
            #endregion

            //setting the offset of the bolt pattern relative to the top beam
            double dBoltVerticalBottomOffset;

            // The top offset is used when the moment is negative with haunch position 0, or
            // positive with any other position; all other cases use the bottom offset. The moment
            // sign is read here before the flip further down.
            if ((m_dfM[nTorsorsIndex] < 0 && fillerData.nHaunchPosition == 0) ||
                (m_dfM[nTorsorsIndex] > 0 && fillerData.nHaunchPosition != 0))
            {
                dBoltVerticalBottomOffset = m_dTopSecOff;
            }
            else
            {
                dBoltVerticalBottomOffset = m_dBottomSecOff;
            }

            RotationalStiffnessCheck check = new RotationalStiffnessCheck(
                this,
                EC3Joints.FlangeHaunch,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, rafter, m_PlateMaterial, m_SecBeamMaterial);
            check.BoltVerticalBottomOffset = dBoltVerticalBottomOffset;
            //selected haunch
            if (fillerData.nHaunchType == 1)
            {
                // A selected-profile haunch uses the second beam's flange thickness, while plate
                // haunches use the haunch flange plate thickness.
                check.BeamFlangeThickness = m_dSecBeamFlangeThick;
            }
            else
            {
                check.BeamFlangeThickness = fillerData.dHaunchFlangePlateThickness;
            }

            check.BeamHeight = m_dSecBeamHeight;
            check.FlangeWeldThickness = dFlangeWeldThick;
            check.PlateThickness = fillerData.dEndPlateThickness;
            check.BeffTrWc = dBeffTrWc;
            check.MinLeff_col = dLeffMin_col;
            check.MinLeff_plate = dLeffMin_plate;
            check.M_col = dM_col;
            check.M_plate = dM_plate;
            check.Mx_plate = dMx_plate;
            check.FtrRd = dFtrRd;
            check.BoltElongation = p;
            check.BoltStandard = fillerData.sBoltsType;
            check.BoltMaterial = fillerData.sBoltsGrade;

            check.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
            check.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
            // This offset is chosen from the moment sign before the flip, so M = 0 gives the
            // bottom offset.
            check.BoltVerticalOffsetPlateSecBeam = (m_dfM[nTorsorsIndex] > 0) ? m_dTopSecOff : m_dBottomSecOff;

            bool bBoltPatternReverse = false;

            // The moment is negated in the shared array, not in a copy, so anything that reads
            // m_dfM during the check sees the flipped sign until it is restored below.
            if (!m_bHaunchDirSameAsZWCS)
            {
                m_dfM[nTorsorsIndex] *= -1;
            }

            // Taken case by case, every negative moment meets one of the first three clauses
            // (bottom haunch, no haunch, top haunch). A positive moment qualifies only with a top
            // haunch, and a zero moment always goes to the else branch.
            if ((m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bBottomHaunch) ||
                (m_dfM[nTorsorsIndex] < 0 && !stiffenerInspector.Haunch.bBottomHaunch && !stiffenerInspector.Haunch.bTopHaunch) ||
                (m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bTopHaunch) ||
                (m_dfM[nTorsorsIndex] > 0 && stiffenerInspector.Haunch.bTopHaunch))
            {
                // In the reversed layout the first slot holds both kinds of outer bolts, the
                // second holds the other kind and the third is zero. The caller's row distance
                // array is reversed in place.
                check.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false) + getNumberOfOuterBolts(BoltPattern, false, true);
                check.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                check.NumberOfOuterBolts[2] = 0;
                bBoltPatternReverse = true;
                Array.Reverse(BoltPattern.IntermedDistRows);
            }
            else
            {
                // In the normal layout the first slot is empty and the outer bolts go to the
                // second and third slots.
                check.NumberOfOuterBolts[0] = 0;
                check.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
                check.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
            }

            check.StiffenerInspector = stiffenerInspector;

            // The second beam's moment of inertia and system line length are passed to the
            // stiffness calculation.
            check.SecBeamMomentOfInertia = Utils.getMomentOfInertia(((IBeam)m_joint.InputObjects[(object)1]).getProfType());
            check.SecBeamLength = ((IBeam)m_joint.InputObjects[(object)1]).SystemlineLength;

            // The diagram paths are derived from the module output file name, with separate
            // suffixes for the main diagram and the stiffness diagram.
            check.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + ".jpg";
            check.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + "Stiffness.jpg";

            // The check runs with projected N, projected V and the possibly negated moment. Any
            // result other than kPassed fails the joint.
            eCheckStatus resStatus = (eCheckStatus)check.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex]);

            if (resStatus != eCheckStatus.kPassed)
            {
                nReturnStatus = eJointStatus.kFailed;
            }

            // This restores the moment sign so that later torsor checks and other methods see the
            // original value.
            if (!m_bHaunchDirSameAsZWCS)
            {
                m_dfM[nTorsorsIndex] *= -1;
            }

            // The reversal is undone only when it was applied, so the caller's bolt pattern
            // returns to its original row order.
            if (bBoltPatternReverse)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            return nReturnStatus;
        }


        /// <summary>
        /// Computes the haunch weld lengths from the haunch angle alpha = atan(m_dHaunchHeight /
        /// m_dHaunchLength) and the three chamfers. Which lengths are filled, and how, depends on
        /// whether the haunch is a selected profile (1) or plate type 2.
        /// </summary>
        private void getWeldLengths4Haunch(JointFillerData fillerData, out HaunchData HaunchWelds)
        {
            HaunchWelds = new HaunchData();


            HaunchWelds.dWeldLength_FlangePlate = new List<double>();

            double dAlpha = System.Math.Atan(m_dHaunchHeight / m_dHaunchLength);

            #region //dWeldLength_WebFlange
            double dH = 0;

            if (fillerData.nHaunchType == 1)
            {
                // The sloped length is the haunch length divided by cos(alpha), less the chamfer3
                // projection, since cos(pi/2 - alpha) equals sin(alpha). For example, with alpha =
                // atan(300/400), cos 0.8 and sin 0.6, length 400 and chamfer3 20 give 500 - 12 =
                // 488. Non-profile types also subtract 0.8 times chamfer1.
                dH = fillerData.dHaunchLength / System.Math.Cos(dAlpha) - System.Math.Cos(System.Math.PI / 2 - dAlpha) * fillerData.dChamfer3;
            }
            else
            {
                dH = fillerData.dHaunchLength / System.Math.Cos(dAlpha) - System.Math.Cos(dAlpha) * fillerData.dChamfer1 - System.Math.Cos(System.Math.PI / 2 - dAlpha) * fillerData.dChamfer3;
            }
            #endregion 
            //dWeldLength_WebPlate;
            double flangeWidth = 0;

            if (fillerData.nHaunchType == 1)
            {
                IProfType resRafter = ((IBeam)m_joint.InputObjects[(object)1]).getProfType();

                resRafter.createProfType(
                    fillerData.sHaunchClass,
                    fillerData.sHaunchSection);

                flangeWidth = resRafter.getGeometricalData(eProfCommonData.kGDWidth);
            }
            else
            {
                flangeWidth = fillerData.dHaunchFlangePlateWidth;
            }

            // The web-to-plate weld is the haunch height less the haunch flange and chamfer2, and
            // type 2 also loses chamfer3. For example, 300 - 12 - 20 - 20 gives 248.
            HaunchWelds.dWeldLength_WebPlate = m_dHaunchHeight - m_dHaunchFlange - fillerData.dChamfer2;
            if (fillerData.nHaunchType == 2)
            {
                HaunchWelds.dWeldLength_WebPlate = HaunchWelds.dWeldLength_WebPlate - fillerData.dChamfer3;
            }

            //dWeldLength_WebSecBeam

            if (fillerData.nHaunchType == 1)
            {
                // A profile haunch loses only chamfer2 along the second beam. Other types also
                // lose the horizontal projection of chamfer1.
                HaunchWelds.dWeldLength_WebSecBeam = fillerData.dHaunchLength - fillerData.dChamfer2;
            }
            else
            {
                HaunchWelds.dWeldLength_WebSecBeam = fillerData.dHaunchLength - System.Math.Cos(dAlpha) * fillerData.dChamfer1 - fillerData.dChamfer2;
            }

            //dWeldLength_FlangePlate
            if (2 == fillerData.nHaunchType)
            {
                // For a type 2 plate, if both chamfer1 and chamfer3 exceed the web plate
                // thickness, there are two full-width flange seams. Otherwise there are two
                // half-width seams net of the web plus one full seam; for example, width 200 and
                // web 10 give 95, 95 and 200.
                flangeWidth = fillerData.dHaunchFlangePlateWidth;

                if (System.Math.Min(fillerData.dChamfer1, fillerData.dChamfer3) > fillerData.dHaunchWebPlateThickness)
                {
                    HaunchWelds.dWeldLength_FlangePlate.Add(flangeWidth);
                    HaunchWelds.dWeldLength_FlangePlate.Add(flangeWidth);
                }
                else
                {
                    HaunchWelds.dWeldLength_FlangePlate.Add((flangeWidth - fillerData.dHaunchWebPlateThickness) / 2);
                    HaunchWelds.dWeldLength_FlangePlate.Add((flangeWidth - fillerData.dHaunchWebPlateThickness) / 2);
                    HaunchWelds.dWeldLength_FlangePlate.Add(flangeWidth);
                }
            }
            else
            {
                // For a profile haunch the flange seams on each side stop at the root radius. For
                // example, width 180, web 8.6 and radius 18 give 67.7, 67.7 and 180.
                IProfType resRafter = ((IBeam)m_joint.InputObjects[(object)1]).getProfType();

                resRafter.createProfType(
                    fillerData.sHaunchClass,
                    fillerData.sHaunchSection);

                flangeWidth = resRafter.getGeometricalData(eProfCommonData.kGDWidth);

                double Twrebro = resRafter.getGeometricalData(eProfCommonData.kGDWeb);
                double R = resRafter.getGeometricalData(eProfCommonData.kGDRootRadius);

                HaunchWelds.dWeldLength_FlangePlate.Add((flangeWidth - Twrebro) / 2 - R);
                HaunchWelds.dWeldLength_FlangePlate.Add((flangeWidth - Twrebro) / 2 - R);
                HaunchWelds.dWeldLength_FlangePlate.Add(flangeWidth);
            }


            //dWeldLength_WebFlange,
            if (fillerData.nHaunchType == 2)
            {
                // The web-to-flange weld length is set only for type 2 plates; other types leave
                // the default of HaunchData.
                HaunchWelds.dWeldLength_WebFlange = dH;
            }
        }

        /// <summary>
        /// Sums the bolt row distances and uses the top section offset to decide whether the
        /// rafter's top and bottom flanges fall inside the bolted zone. Each flange inside that
        /// zone gets a flange weld length, and the web weld length is limited by the zone and by
        /// the clear web. The web length is returned doubled for the two web seams.
        /// </summary>
        private void getWeldLengths(JointFillerData fillerData, RectangularBoltPattern BoltPattern,
                                     out double dWeldLengthOnWeb, out double dWeldLengthOnFlangeTop, out double dWeldLengthOnFlangeBottom)
        {
            IBeam BeamColumn = (IBeam)m_joint.InputObjects[(object)0];
            IBeam BeamRafter = (IBeam)m_joint.InputObjects[(object)1];

            double dTopSecOff = m_dTopSecOff;

            double dSumDistRows = 0;

            // The sum of the intermediate row distances gives the vertical extent of the bolted
            // zone used in every comparison below.
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dSumDistRows += BoltPattern.IntermedDistRows[i];
            }

            dWeldLengthOnWeb = 0;
            dWeldLengthOnFlangeTop = 0;
            dWeldLengthOnFlangeBottom = 0;

            double dSelfTW = BeamRafter.getProfType().getGeometricalData(eProfCommonData.kGDWeb);
            double dSelfTF = BeamRafter.getProfType().getGeometricalData(eProfCommonData.kGDTOF);

            double dSelfHeight = BeamRafter.getProfType().getGeometricalData(eProfCommonData.kGDHeight);
            double dSelfFlangeWidth = BeamRafter.getProfType().getGeometricalData(eProfCommonData.kGDWidth);
            double dSelfR1 = BeamRafter.getProfType().getGeometricalData(eProfCommonData.kGDRootRadius);

            //////
            dSelfTF *= m_dSecBeamHeight / dSelfHeight;
            // The flange thickness has already been scaled by the ratio of m_dSecBeamHeight to the
            // catalogue height, and the height itself is now replaced. For example, catalogue
            // height 300 and actual height 450 turn tf 10.7 into 16.05.
            dSelfHeight = m_dSecBeamHeight;
            //////

            IVector3d perpWeldFromColumn = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d XAxis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d YAxis = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            ////getting joint local axis
            ICS3d localAxes;
            // The local axes come from getPlateDirections, and their Z axis is treated as the
            // direction perpendicular to the weld from the column.
            getPlateDirections(fillerData, BeamColumn, BeamRafter, out localAxes);

            perpWeldFromColumn = localAxes.ZAxis;
            XAxis = localAxes.XAxis;
            YAxis = localAxes.YAxis;
            ////

            //defining the closest section end to the column

            ICS3d localCS = null;
            ICS3d localCS1 = null;

            eBeamEnd nSectionEnd = new eBeamEnd();
            eBeamEnd nNoSectionEnd = new eBeamEnd();

            // This gets the coordinate system at the rafter end cut against the column, whose
            // origin and Z axis define the projection plane below.
            BeamRafter.getCutOuterCS(false, BeamColumn, ref localCS, ref localCS1, ref nSectionEnd, ref nNoSectionEnd, true);

            //getting rafter axis direction at section end closest to the column projected on the joint local vertical axes XY
            IPlane prjectlocalXYPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            prjectlocalXYPlane.CreateFromPointAndNormal(localCS.Origin, localCS.ZAxis);

            IVector3d rafterXAxis = BeamRafter.PhysicalCSMid.ZAxis;

            // The rafter's mid-length Z axis is projected onto the plane through the cut origin
            // normal to the local Z axis.
            rafterXAxis.Project(prjectlocalXYPlane);

            //checking if web weld is the same direction as the axis
            bool bVertWeldParallWeb = perpWeldFromColumn.IsCodirectionalWithTol(rafterXAxis, 0.01);

            ////////////////////////////

            ///////////Flange Top Weld

            if (dTopSecOff > 0 || System.Math.Abs(dTopSecOff) < dSelfTF)
            {
                // The top flange is welded when the offset is positive, or negative by less than
                // the flange thickness, which means the zone still overlaps the flange. Its length
                // is the effective flange length given by WeldInfo.
                WeldInfo weldInfo = new WeldInfo(1, fillerData.dWeldRafterFlange, BeamRafter, null, eBeamEffectiveLength.kFlange);
                dWeldLengthOnFlangeTop = weldInfo.EffectiveLength;
            }
            double dWebTempWeldLength;


            if (dWeldLengthOnFlangeTop > 0)
            {
                dWebTempWeldLength = 0;

                if (dTopSecOff > 0)
                {
                    // With the top flange welded and a positive offset, the web length is the zone
                    // minus the offset and the flange. For example, 300 - 20 - 10 gives 270, which
                    // is then capped at the clear web h - 2tf.
                    dWebTempWeldLength = dSumDistRows - dTopSecOff - dSelfTF;
                }
                else
                {
                    // For a negative offset that is smaller than tf, only the part of the flange
                    // outside the zone is subtracted from the zone length.
                    dWebTempWeldLength = dSumDistRows - (dSelfTF - System.Math.Abs(dTopSecOff));
                }

                if (dWebTempWeldLength > dSelfHeight - 2 * dSelfTF)
                {
                    dWeldLengthOnWeb = dSelfHeight - 2 * dSelfTF;
                }
                else
                {
                    dWeldLengthOnWeb = dWebTempWeldLength;
                }
            }
            else
            {
                double dWebLengthEntireFlange = 0;
                // Without a top flange weld, the web length is the smaller of the zone length and
                // the web remaining below the offset. A difference under 1e-6 counts as equal.
                dWebLengthEntireFlange = dSelfHeight - System.Math.Abs(dTopSecOff) - dSelfTF;

                if ((dWebLengthEntireFlange > dSumDistRows) || (System.Math.Abs(dWebLengthEntireFlange - dSumDistRows) < 0.000001))
                {
                    dWeldLengthOnWeb = dSumDistRows;
                }
                else
                {
                    dWeldLengthOnWeb = dWebLengthEntireFlange;
                }
            }



            ///////////Flange Bottom Weld

            double dFlangeLength = 0;
            // The bottom flange is welded when the zone runs past the section bottom, or stops
            // within one flange thickness of it. For example, zone 300, offset 20 and h 300 give
            // -20, and with tf 10 there is no bottom weld.
            dFlangeLength = (dSumDistRows - dTopSecOff - dSelfHeight);

            if ((dFlangeLength > 0) || (System.Math.Abs(dFlangeLength) < dSelfTF))
            {
                WeldInfo weldInfo = new WeldInfo(1, fillerData.dWeldRafterFlange, BeamRafter, null, eBeamEffectiveLength.kFlange);

                dWeldLengthOnFlangeBottom = weldInfo.EffectiveLength;
            }

            // The web length is doubled for the two seams on either side of the web, and
            // checkWelds halves it back.
            dWeldLengthOnWeb = 2 * dWeldLengthOnWeb;
        }
    }
}
