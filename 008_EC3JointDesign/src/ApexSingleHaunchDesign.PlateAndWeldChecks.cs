/*
 * Prepares and runs the stiffener, end plate shear and weld strength checks for a single-haunch
 * apex joint, and works out the haunch angles. The sign of the bending moment at the given torsor
 * index, m_dfM[nTorsorsIndex], decides which side is treated as haunched and which stiffener
 * settings apply. checkPlate and checkWelds start from an OK status and OR in the status of each
 * sub-check, so one failure stays in the result. Weld sizes go into m_WeldsThickness only when
 * nTorsorsIndex is 0, which keeps one entry per weld however many load cases are checked. The
 * angle helper folds its angles into the 0 to π/2 range and sets beta to zero when there is no
 * haunch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        /// <summary>
        /// Replaces whatever stiffenerInspector held with a new instance through the ref parameter,
        /// then fills its haunch and stiffener data from fillerData, the beam profile, the created
        /// welds and the moment sign.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report,
            RectangularBoltPattern boltPattern, ref StiffenersStrengthCheck stiffenerInspector,
            int nTorsorsIndex, JointFillerData fillerData)
        {
            // Initialize
            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.ApexSingleHaunch,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_MainBeamMaterial);
            // nSide2 of 0 means no haunch, so neither flag is set. Otherwise a negative moment
            // selects the top haunch and a zero or positive one selects the bottom. For example, M
            // = -50 gives bTopHaunch.
            if (fillerData.nSide2 == 0)
            {
                stiffenerInspector.Haunch.bBottomHaunch = false;
                stiffenerInspector.Haunch.bTopHaunch = false;
            }
            else if(m_dfM[nTorsorsIndex]<0){
                stiffenerInspector.Haunch.bBottomHaunch = false;
                stiffenerInspector.Haunch.bTopHaunch = true;
            }
            else{
                stiffenerInspector.Haunch.bBottomHaunch = true;
                stiffenerInspector.Haunch.bTopHaunch = false;
            }
            // Only the selected side receives the shared haunch length, height and flange values.
            // With no haunch, neither set is written.
            if (stiffenerInspector.Haunch.bBottomHaunch)
            {
                stiffenerInspector.Haunch.dBottomHaunchLength = m_dHaunchLength;
                stiffenerInspector.Haunch.dBottomHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dBottomHaunchFlange = m_dHaunchFlange;
            }
            else if(stiffenerInspector.Haunch.bTopHaunch)
            {
                stiffenerInspector.Haunch.dTopHaunchLength = m_dHaunchLength;
                stiffenerInspector.Haunch.dTopHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dTopHaunchFlange = m_dHaunchFlange;
            }

            AstSTEELAUTOMATIONLib.IBeam pSecBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            double dB_mcs = pSecBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_FLG_WDTH);
            double dt_wmcs = pSecBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_WEB_THCKNS);
            // This is the flange outstand on one side of the web. For example, a flange width of
            // 200 and a web of 10 give (200 - 10) / 2 = 95.
            double dWebWidth = (dB_mcs - dt_wmcs) / 2d;
            int nNumberOfSeams = 1;

            double dLengthBottom, dLengthDiag;
            // The bottom and diagonal stiffener lengths come from this helper and are used below
            // only if those stiffeners are present.
            computeColumnStiffenerLengths(fillerData, true,
                out dLengthBottom, out dLengthDiag);

            // The corner size is written only when the corners are mitered. Otherwise it keeps
            // whatever value the inspector's constructor left.
            if (fillerData.nCornerFinish != eCornerFinish.eNoMitering)
                stiffenerInspector.Stiffeners.dCornerSize = fillerData.dChamferSize;
            // The stiffener weld thickness is fixed at 9 here, not read from fillerData. The
            // diagonal weld below uses the same value.
            stiffenerInspector.Stiffeners.dWeldThickness = 9;
            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenerInspector.Stiffeners.nNoSeams = 1;
            int NoOfCombiWelds = 0;
            // Check Seam Check of stiffener welds
            for (int nCreatedObjCntr = 0; nCreatedObjCntr < m_joint.CreatedObjects.Count; nCreatedObjCntr++)
            {
                // The loop stops at the first created object whose role is named "Weld", so only
                // that weld's combi-welding result is read.
                if (((AstSTEELAUTOMATIONLib.IRole)m_joint.CreatedObjects[nCreatedObjCntr].RoleObject).Name.ToString() == "Weld")
                {
                    NoOfCombiWelds = ((AstSTEELAUTOMATIONLib.IWeld)m_joint.CreatedObjects[nCreatedObjCntr]).IsCombiWelding();
                    break;
                }
            }
            // A result of -1 keeps a single seam. Any other value gives two seams for the bottom
            // and diagonal stiffeners. That includes the initial 0 left when no weld role is
            // found.
            if (NoOfCombiWelds != -1)
            {
                nNumberOfSeams = 2;
                stiffenerInspector.Stiffeners.nNoSeams = 2;
            }
            // The -1e-6 tolerance sends a moment such as -1e-7 into this non-negative branch.
            if (m_dfM[nTorsorsIndex] > -1e-6)
            {
                stiffenerInspector.Stiffeners.dWidth = dWebWidth;
                stiffenerInspector.Stiffeners.bTopStiffeners = false;
                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nStiffenerType1 != 0;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dThicknessStiffener1;
                stiffenerInspector.Stiffeners.dLengthBottom = dLengthBottom;
                // In this branch a full bottom stiffener means stiffener type 1. The
                // negative-moment branch uses type 3 instead, and passes false as the first
                // argument of the outer-bolt query.
                stiffenerInspector.Stiffeners.bFullBottomStiffener = fillerData.nStiffenerType1 == 1;
                stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(boltPattern, true, false) > 0;

            }
            else
            {
                stiffenerInspector.Stiffeners.dWidth = dWebWidth;
                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nStiffenerType1 != 0;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dThicknessStiffener1;
                stiffenerInspector.Stiffeners.dLengthBottom = dLengthBottom;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = fillerData.nStiffenerType1 == 3;
                stiffenerInspector.Stiffeners.bTopStiffeners = false;
                stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(boltPattern, false, false) > 0;
            }

            // The diagonal stiffener data are filled only when stiffener type 2 is nonzero.
            // Otherwise only the false flag is set.
            stiffenerInspector.Stiffeners.bDiagStiffeners = fillerData.nStiffenerType2 != 0;
            if (fillerData.nStiffenerType2 != 0)
            {
                stiffenerInspector.Stiffeners.dWeldThicknessDiag = 9;
                stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dThicknessStiffener2;
                stiffenerInspector.Stiffeners.dLengthDiag = dLengthDiag;
                stiffenerInspector.Stiffeners.bFullDiagStiffener = fillerData.nStiffenerType2 == 1;
                stiffenerInspector.Stiffeners.dCornerSizeDiag = fillerData.nCornerFinish == eCornerFinish.eNoMitering ? 0.0 : fillerData.dChamferSize;
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
                // The diagonal is marked as not in tension when the moment is negative and the
                // diagonal is not sloped, or when the moment is non-negative and it is sloped. For
                // example, M = 30 with nSloped2 = 1 gives false.
                if ((m_dfM[nTorsorsIndex] < 0 && fillerData.nSloped2 == 0) || (m_dfM[nTorsorsIndex] > -1E-6 && fillerData.nSloped2 == 1))
                    stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
                stiffenerInspector.Stiffeners.nNoSeamsDiag = nNumberOfSeams;
            }

            // Every other stiffener kind is switched off, so only bottom and diagonal stiffeners
            // take part in the check.
            stiffenerInspector.Stiffeners.bWebPlates = false;
            stiffenerInspector.Stiffeners.bMorrisStiffeners = false;
            stiffenerInspector.Stiffeners.bIntermStiffener = false;
            stiffenerInspector.Stiffeners.bRaftStiff = false;
        }

        /// <summary>
        /// Checks only end plate shear. The bolt pattern's total vertical length serves as the weld
        /// length, and the absolute projected shear of the given torsor is the load.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkPlate(JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            JointFillerData fillerData, int nTorsorsIndex)
        {

            AstSTEELAUTOMATIONLib.eJointStatus Result = AstSTEELAUTOMATIONLib.eJointStatus.eJntSt_OK;
            // EndPlate Calculation

            double VerticalWeldsLength = BoltPattern.TotalVerticalLength;

            ShearVerification ShearInspector = new ShearVerification(EC3Joints.ApexSingleHaunch,
                new UnitsManager(m_joint.Units), Report,
                m_DesignSystem, BoltPattern,
                VerticalWeldsLength, fillerData.dEndPlateThickness, m_PlateMaterial);
            ShearInspector.NumberOfIdenticalConnObjs = 1;
            ShearInspector.ShearCheckingOnMain = true;
            // Check returning 0 is read as a pass. Any other value marks the joint as failed.
            Result |=(ShearInspector.Check(Math.Abs(m_dfV_proj[nTorsorsIndex]))==0)?
                AstSTEELAUTOMATIONLib.eJointStatus.eJntSt_OK:AstSTEELAUTOMATIONLib.eJointStatus.eJntSt_Failed;
            return Result;
        }

        /// <summary>
        /// Checks the beam flange weld (number 24) and the beam web weld (number 25) against
        /// projected forces. When a haunch exists, it also assembles HaunchData for the haunch weld
        /// check.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkWelds(JointDesignReport Report,
            JointFillerData fillerData,
            double dFfHEd_sloped, double dFfHEd, double dFfBEd_sloped,
            double dBeta,int nTorsorsIndex)
        {

            AstSTEELAUTOMATIONLib.eJointStatus Result = AstSTEELAUTOMATIONLib.eJointStatus.eJntSt_OK;
            // Weld Calculation
            AstSTEELAUTOMATIONLib.IBeam pMainBeam = null;

            // Main beam profiles Height

            if (((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType()
                .getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_HEIGHT) <
                ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().
                getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_HEIGHT))

                pMainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            else pMainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
            double dSecBeamHeight, dSecBeamHeight_shortening;
            getSecBeamHeightAtShortening(out dSecBeamHeight_shortening, out dSecBeamHeight);
            // The root radius comes from whichever input profile is shallower. On equal heights,
            // InputObjects[1] is used.
            double dSecBeamRadius = pMainBeam.getProfType().getGeometricalData(
                    AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_RADIUS);
            
            // check sec beam flange top weld Flange = 24 - WeldFormula3
            // design resistance of a fillet weld should be determined by `all-around' method
            WeldInfo weldInfo1 = new WeldInfo(1, fillerData.dEndPlFlangeTopWeldSize,
                       pMainBeam, new Material[] {m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial},
                       eBeamEffectiveLength.kFlange);
            // This inspector is rebuilt further down for the web weld, so each check runs on its
            // own WeldInfo.
            WeldStrengthCheckNew ColWeldInspector = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch,
            new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo1);
            // Check Conditions
            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);
            // The report headings are added before each check so that the check output appears
            // under them.
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_BeamFlange"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            Result |= ColWeldInspector.CheckConditions();
            // Check Weld Formula
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The flange weld takes the absolute moment and absolute projected axial force, plus a
            // lever value from getHf built from the beam height and its shortening.
            Result |= ColWeldInspector.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]),
                Math.Abs(m_dfN_proj[nTorsorsIndex]), getHf(fillerData, dSecBeamHeight, dSecBeamHeight_shortening));
            // Recording only for the first torsor keeps a single entry per weld across load cases.
            if (nTorsorsIndex == 0)
                this.m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(24),
                    Thickness = fillerData.dEndPlFlangeTopWeldSize
                });

            // The effective web length removes two shortenings, two root radii and two weld sizes
            // from the beam height. For example, 400 - 2*10 - 2*15 - 2*5 = 340.
            double dBeamEffWebLength = dSecBeamHeight - 2d * dSecBeamHeight_shortening -
                2d * dSecBeamRadius - 2 * fillerData.dEndPlWebWeldSize;

            //check sec Web - PW = 25 - WeldFormula4
            WeldInfo weldInfo0 = new WeldInfo(2, fillerData.dEndPlWebWeldSize,
                dBeamEffWebLength, dBeamEffWebLength, dBeamEffWebLength,
                new Material[] {m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial});
            ColWeldInspector = new WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch,
            new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo0);
            Report.AddSection(Prompts.Instance["JCheck_WeldVer_BeamWeb"]);
            // Check Conditions
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            Result |= ColWeldInspector.CheckConditions();
            // Check Weld Formula
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);

            // The web weld is checked against the absolute projected shear only.
            Result |= ColWeldInspector.CheckWeldFormula4(Math.Abs(m_dfV_proj[nTorsorsIndex]));
            if (nTorsorsIndex == 0)
                this.m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = AstorJointsCalculation.Instance.getWeldName(25),
                    Thickness = fillerData.dEndPlWebWeldSize
                });
            if (fillerData.nSide2 != 0)
            {
                //check the haunchs (beams and plates)
                HaunchData rHaunch = new HaunchData();
                rHaunch.dWeldLength_FlangePlate = new List<double>();
                rHaunch.dWeldThickness_WebSecBeam = fillerData.dHaunchWebMemberWeldSize;
                rHaunch.dWeldLength_WebSecBeam = m_dWeldLengthBeamWeb;
                // Weld type codes 9 and 1011 are treated as two-seam welds. Every other code
                // counts as one seam, and the same rule is repeated for the other haunch welds.
                if (fillerData.nHaunchWebMemberWeldType == 9 ||
                    fillerData.nHaunchWebMemberWeldType == 1011)
                {
                    rHaunch.nNoSeams_WebSecBeam = 2;
                }
                else
                {
                    rHaunch.nNoSeams_WebSecBeam = 1;
                }

                rHaunch.dWeldThickness_WebPlate = fillerData.dHaunchWebEndPlWeldSize;
                // The haunch web-to-end-plate weld length is the haunch height less both chamfers
                // and the flange plate thickness measured along the angle beta. For example, 300 -
                // 20 - 20 - 10/cos(0) = 250.
                rHaunch.dWeldLength_WebPlate = fillerData.dHaunchHeight -
                    fillerData.dHaunchChamfer1 - fillerData.dHaunchChamfer3 -
                    fillerData.dFlangePlateThickness1 / Math.Cos(dBeta);
                if (fillerData.nHaunchWebEndPlWeldType == 9 ||
                    fillerData.nHaunchWebEndPlWeldType == 1011)
                {
                    rHaunch.nNoSeams_WebPlate = 2;
                }
                else
                {
                    rHaunch.nNoSeams_WebPlate = 1;
                }

                rHaunch.dWeldThickness_FlangePlate = fillerData.dHaunchFlangeBottomEndPlSize;
                double dFlangeWidth = 0;
                // nSide2 of 2 takes the flange width from the flange plate data. When both
                // chamfers exceed the web plate thickness, two full-width runs are listed.
                // Otherwise the list holds two outstands and one full width, for example 95, 95
                // and 200 for a width of 200 and a web of 10.
                if (fillerData.nSide2 == 2)
                {
                    dFlangeWidth = fillerData.dFlangePlateWidth1;
                    if (Math.Min(fillerData.dHaunchChamfer1, fillerData.dHaunchChamfer3) > fillerData.dWebPlateThickness1)
                    {
                        rHaunch.dWeldLength_FlangePlate.Add(dFlangeWidth);
                        rHaunch.dWeldLength_FlangePlate.Add(dFlangeWidth);
                    }
                    else
                    {
                        rHaunch.dWeldLength_FlangePlate.Add((dFlangeWidth - fillerData.dWebPlateThickness1) / 2);
                        rHaunch.dWeldLength_FlangePlate.Add((dFlangeWidth - fillerData.dWebPlateThickness1) / 2);
                        rHaunch.dWeldLength_FlangePlate.Add(dFlangeWidth);
                    }
                }
                else
                {
                    // Other haunch sides read the flange width, web thickness and root radius from
                    // a profile type created from the haunch class and section in fillerData. The
                    // outstand runs lose the radius, for example (200 - 10) / 2 - 12 = 83.
                    AstSTEELAUTOMATIONLib.IProfType pHaunchProfType = (((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType());
                    pHaunchProfType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
                    dFlangeWidth = pHaunchProfType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_FLG_WDTH);
                    double dWeb = pHaunchProfType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_WEB_THCKNS);
                    double dRadius = pHaunchProfType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.V_IPE_RADIUS);
                    rHaunch.dWeldLength_FlangePlate.Add((dFlangeWidth - dWeb) / 2 - dRadius);
                    rHaunch.dWeldLength_FlangePlate.Add((dFlangeWidth - dWeb) / 2 - dRadius);
                    rHaunch.dWeldLength_FlangePlate.Add(dFlangeWidth);

                }
                if (fillerData.nHaunchFlangeBottomEndPlType == 9 ||
                    fillerData.nHaunchFlangeBottomEndPlType == 1011)
                {
                    rHaunch.nNoSeams_FlangePlate = 2;
                }
                else
                {
                    rHaunch.nNoSeams_FlangePlate = 1;
                }
                //For both sided haunch
                if (fillerData.nSide2 == 2)
                {
                    // The web-to-flange weld data are filled only for nSide2 of 2. Its seam count
                    // follows the web-to-end-plate weld type.
                    rHaunch.dWeldThickness_WebFlange = fillerData.dHaunchWebEndPlWeldSize;
                    rHaunch.dWeldLength_WebFlange = m_dWeldLengthFlangeWeb;
                    if (fillerData.nHaunchWebEndPlWeldType == 9 ||
                        fillerData.nHaunchWebEndPlWeldType == 1011)
                    {
                        rHaunch.nNoSeams_WebFlange = 2;
                    }
                    else
                    {
                        rHaunch.nNoSeams_WebFlange = 1;
                    }
                }
                rHaunch.dFfHEd_sloped = dFfHEd_sloped;
                rHaunch.dFfHEd = dFfHEd;
                rHaunch.dFfBEd_sloped = dFfBEd_sloped;
                rHaunch.dBeta = dBeta;
                // Unlike the flange and web welds above, the haunch welds receive the unprojected
                // absolute moment, axial force and shear of the torsor.
                Result |= CheckHaunchWelds(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]),
                    Math.Abs(m_dfV[nTorsorsIndex]), false, Report,
                    rHaunch, nTorsorsIndex);

            }
            return Result;
        }

        // Utilities

        private void getHaunchStrengthCheckData(
            JointFillerData fillerData,
            out double dAlpha, out double dBeta,
            AstSTEELAUTOMATIONLib.IPoint3d pHaunchSart,
            AstSTEELAUTOMATIONLib.IPoint3d pHaunchEnd)
        {

            // Both outputs start at zero, so each has a value even though they are recomputed
            // below.
            dAlpha = 0;
            dBeta = 0;
            AstSTEELAUTOMATIONLib.IBeam pSecBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam pHaunchBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];

            // The plate normal is copied into a new vector, and both angles are then measured from
            // that copy.
            AstSTEELAUTOMATIONLib.IVector3d pTempNormVector = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            pTempNormVector.setFrom(m_PlateNormal);
            dAlpha = pTempNormVector.GetAngle(pSecBeam.PhysicalCSMid.XAxis);
            // An obtuse angle is folded to its acute counterpart. For example, 2.1 rad becomes π -
            // 2.1 ≈ 1.04, so the direction of the beam axis does not matter.
            if (dAlpha > Math.PI / 2)
                dAlpha = Math.PI - dAlpha;

            // Beta is the angle between the plate normal and the line from the haunch end to its
            // start. Folding it the same way makes the order of the two points irrelevant.
            AstSTEELAUTOMATIONLib.IVector3d pBetaVector = pHaunchSart.Subtract(pHaunchEnd);
            dBeta = pTempNormVector.GetAngle(pBetaVector);
            if (dBeta > Math.PI / 2)
                dBeta = Math.PI - dBeta;

            // With no haunch, beta is forced to 0, so cos(dBeta) is 1 wherever this angle is used.
            if (fillerData.nSide2 == 0)
            {
                dBeta = 0;
            }
        }
    }

}
