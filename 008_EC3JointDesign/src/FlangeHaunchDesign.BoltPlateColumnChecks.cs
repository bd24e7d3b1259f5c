/*
 * Sets up and runs the strength checks for a flange-haunch joint between a main beam (input object
 * 0) and a rafter (input object 1): stiffeners, bolts, end plate shear and column.
 * setValuesForStiffenersStrengthCheck fills a StiffenersStrengthCheck from the filler data, the
 * haunch geometry and the bending moment of one load case. That object is then handed to
 * checkBolts and checkColumn, so it has to be built first, for the same torsor index. Every check
 * reads the shared force arrays (m_dfM, m_dfN_proj, m_dfV_proj, m_dfV) at nTorsorsIndex. When the
 * end plate's Z axis is not along world Z, setValuesForStiffenersStrengthCheck and checkBolts flip
 * the sign of the moment for their own run and flip it back before returning.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace EC3JointDesign
{
	public partial class FlangeHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
	{
        /// <summary>
        /// Fills stiffenerInspector with the haunch, column stiffener, diagonal, web doubler,
        /// Morris, intermediate and rafter stiffener data for load case nTorsorsIndex. Stiffener 1
        /// and stiffener 3 are assigned to the top or bottom slot according to the sign of the
        /// moment, so the result depends on the load case. The moment in m_dfM is negated part way
        /// through and restored at the end. Both negations test the same flag, which nothing in
        /// between changes, so they always cancel.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, 
			JointFillerData fillerData, 
			RectangularBoltPattern BoltPattern,
			int nMorrisStiffIndex,
			int nIntermStiffIndex,
			ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
		{
            // The Vector3dClass assigned here is replaced by the end plate Z axis below; only that
            // axis is used.
            AstSTEELAUTOMATIONLib.IVector3d VecMainColumnFrontBack = new DSCGEOMCOMLib.Vector3dClass();
            AstSTEELAUTOMATIONLib.IVector3d vecZWCS = new DSCGEOMCOMLib.Vector3dClass();


            vecZWCS.Create(0, 0, 1);
            AstSTEELAUTOMATIONLib.ICS3d endPlateCS;
            getPlateDirections(fillerData,
                   (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0],
                   (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1],
                   out endPlateCS);
            VecMainColumnFrontBack = endPlateCS.ZAxis;
            // The 0.01 tolerance treats small deviations from world +Z as codirectional. The flag
            // is only ever cleared, never set back to true, so a false left by an earlier call
            // stays in force.
            if (!VecMainColumnFrontBack.IsCodirectionalWithTol(vecZWCS, 0.01))
                m_bHaunchDirSameAsZWCS = false;  

			stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.FlangeHaunch, 
				new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_MainBeamMaterial);

            // Haunch part of StiffenersStrengthCheck
            if (fillerData.nHaunchType == FlangeHaunchData.nHaunchNone)
			{
				stiffenerInspector.Haunch.bTopHaunch = false;
				stiffenerInspector.Haunch.bBottomHaunch = false;
			}
			else if (m_bHaunchDirSameAsZWCS)
			{	
					// With the plate axis along world Z, a negative moment marks the haunch as the
					// top one and a zero or positive moment marks it as the bottom one. The else
					// branch below uses the opposite sign, because the axis there is reversed.
					if (m_dfM[nTorsorsIndex] < 0)
					{
						stiffenerInspector.Haunch.bTopHaunch = true;
						stiffenerInspector.Haunch.bBottomHaunch = false;
					}
					else
					{
						stiffenerInspector.Haunch.bTopHaunch = false;
						stiffenerInspector.Haunch.bBottomHaunch = true;
					}
			}
            else
            {
                if (m_dfM[nTorsorsIndex] > 0)
                {
                    stiffenerInspector.Haunch.bTopHaunch = true;
                    stiffenerInspector.Haunch.bBottomHaunch = false;
                }
                else
                {
                    stiffenerInspector.Haunch.bTopHaunch = false;
                    stiffenerInspector.Haunch.bBottomHaunch = true;
                }
            }
			
			// The shared haunch dimensions go to whichever side was flagged above. With no haunch,
			// both flags are false and neither group of fields is set.
			if (stiffenerInspector.Haunch.bBottomHaunch)
			{
				stiffenerInspector.Haunch.dBottomHaunchLength = m_dHaunchLength;
				stiffenerInspector.Haunch.dBottomHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dBottomHaunchFlange = m_dHaunchFlange;
			}
			else if (stiffenerInspector.Haunch.bTopHaunch)
			{
				stiffenerInspector.Haunch.dTopHaunchLength = m_dHaunchLength;
				stiffenerInspector.Haunch.dTopHaunchHeight = m_dHaunchHeight;
                stiffenerInspector.Haunch.dTopHaunchFlange = m_dHaunchFlange;
			}

            // end Haunch

			if ( !m_bHaunchDirSameAsZWCS ) m_dfM[nTorsorsIndex] *= -1;

			AstSTEELAUTOMATIONLib.IBeam mainBeam = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]);
			// PROFILE_B minus PROFILE_Tw, halved, gives the outstand on one side of the web. For
			// example, B = 300 and Tw = 11 give (300 - 11) / 2 = 144.5 as the stiffener width.
			double secHInsideFlanges = mainBeam.getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_B);
			double secBWeb = mainBeam.getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tw);
			double secWidthColumn = (secHInsideFlanges - secBWeb)/2;

			int topWeldingSeam = 1;
			double dLengthTop;
			double dLengthBottom;
			// Lengths are returned for the stiffener 1 and stiffener 3 positions. Below, they are
			// put into the top or bottom slot to match the moment sign.
			computeColumnStiffenerLengths (fillerData, true, out dLengthTop, out dLengthBottom);

			if (fillerData.nColumnStiffChamferType != FlangeHaunchData.nNone)
				stiffenerInspector.Stiffeners.dCornerSize = fillerData.dColumnStiffChamferSize;

			// The larger of the two stiffener weld sizes is used, so a 5 mm flange weld and a 6 mm
			// web weld give 6.
			stiffenerInspector.Stiffeners.dWeldThickness = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
			stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
			stiffenerInspector.Stiffeners.nNoSeams = 1;

			// Only the first created object whose role is named "Weld" is read. If none exists,
			// combiWeld stays 0, which differs from -1, so two seams are assumed.
			int combiWeld = 0;
			// Search for combining welding (for two seams only)
			for (int i=0; i<m_joint.CreatedObjects.Count; i++)  
			{
				if (m_joint.CreatedObjects[i].RoleObject.Name=="Weld")
				{
                    combiWeld = ((AstSTEELAUTOMATIONLib.IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
					break;
				}
			}
			// A result of -1 from IsCombiWelding keeps a single seam. Any other value sets two
			// seams, and topWeldingSeam carries that count to the diagonal, Morris, intermediate
			// and rafter stiffeners below.
			if ( combiWeld != -1 )
			{
				topWeldingSeam = 2;
				stiffenerInspector.Stiffeners.nNoSeams = 2;
			}
			
			// -1e-6 is the tolerance, so a moment of exactly zero or a tiny negative value such as
			// -1e-7 is handled as positive. Stiffener 1 then goes to the top slot and stiffener 3
			// to the bottom slot.
			if (m_dfM[nTorsorsIndex] > -1e-6)
			{
				stiffenerInspector.Stiffeners.dWidth = secWidthColumn;
				
				stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nColumnStiff1Type != FlangeHaunchData.nStiff1Type_none;
				stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dColumnStiff1Thickness;
				stiffenerInspector.Stiffeners.dLengthTop = dLengthTop;
				// Type value 3 marks a full-depth stiffener, for both stiffener 1 and stiffener 3.
				stiffenerInspector.Stiffeners.bFullTopStiffener = fillerData.nColumnStiff1Type == 3;
				
				stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nColumnStiff3Type != FlangeHaunchData.nStiff3Type_none;
				stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dColumnStiff3Thickness;
				stiffenerInspector.Stiffeners.dLengthBottom = dLengthBottom;
				stiffenerInspector.Stiffeners.bFullBottomStiffener = fillerData.nColumnStiff3Type == 3;
				
				// The outer-bolt test looks at the side given by the moment sign: the first flag
				// is true here and false in the other branch.
				stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(BoltPattern, true, false) > 0;
			}
			else
			{
				// For a clearly negative moment, the slots swap: stiffener 1 data goes to the
				// bottom fields and stiffener 3 data to the top fields, along with their computed
				// lengths.
				stiffenerInspector.Stiffeners.dWidth = secWidthColumn;
				
				stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nColumnStiff1Type != FlangeHaunchData.nStiff1Type_none;
				stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dColumnStiff1Thickness;
				stiffenerInspector.Stiffeners.dLengthBottom = dLengthTop;
				stiffenerInspector.Stiffeners.bFullBottomStiffener = fillerData.nColumnStiff1Type == 3;
				
				stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nColumnStiff3Type != FlangeHaunchData.nStiff3Type_none;
				stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dColumnStiff3Thickness;
				stiffenerInspector.Stiffeners.dLengthTop = dLengthBottom;
				stiffenerInspector.Stiffeners.bFullTopStiffener = fillerData.nColumnStiff3Type == 3;
				
				stiffenerInspector.Stiffeners.bTopOuterBolts = getNumberOfOuterBolts(BoltPattern, false, false) > 0;
			}
			
			// Stiffening type 3 means sloped (diagonal) stiffeners; the diagonal fields are only
			// filled in that case.
			stiffenerInspector.Stiffeners.bDiagStiffeners = fillerData.nColumnStiffeningType == 3;
			if (fillerData.nColumnStiffeningType == 3) 
			{
				stiffenerInspector.Stiffeners.dWeldThicknessDiag = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
				stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dSlopedStiffThickness;
				stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dSlopedStiffLengthValue;
				// Length type 0 marks a full-length diagonal stiffener.
				stiffenerInspector.Stiffeners.bFullDiagStiffener = fillerData.nSlopedStiffLengthType == 0;
				
				stiffenerInspector.Stiffeners.dCornerSizeDiag = (fillerData.nSlopedStiffCornerFinishType != FlangeHaunchData.nNone) 
					? fillerData.dSlopedStiffCornerFinishSize : 0;
				
				stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
				// The diagonal starts as a tension member and is switched to compression when the
				// moment sign and nSlopedStiffDirection disagree: a negative moment with direction
				// 0, or a moment of -1e-6 or more with direction 1. A moment between -1e-6 and 0
				// meets one of the two tests for either direction.
				if ((m_dfM[nTorsorsIndex] < 0.0 && fillerData.nSlopedStiffDirection == 0) 
					|| (m_dfM[nTorsorsIndex] > -1e-6 && fillerData.nSlopedStiffDirection == 1)) 
					stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
				
				stiffenerInspector.Stiffeners.nNoSeamsDiag = topWeldingSeam;
				
				double dAlpha;
				getSlopedStiffData (fillerData, out dAlpha);	
				stiffenerInspector.Stiffeners.dAlphaDiag = dAlpha;
			}

			// Stiffening type 2 with a doubler side selected means web doubler plates. The same
			// condition guards the block below.
			stiffenerInspector.Stiffeners.bWebPlates = fillerData.nColumnStiffeningType == 2 &&
				fillerData.nWebDoublerSide != FlangeHaunchData.nWebDoublerSide_none;

			if (fillerData.nColumnStiffeningType == 2 &&
				fillerData.nWebDoublerSide != FlangeHaunchData.nWebDoublerSide_none)
			{
				double dLengthWebPl, dWidthWebPl;
				computeWebDoublerDimensions (fillerData, true, out dLengthWebPl, out dWidthWebPl);
				
				// Side value 3 gives two doubler plates, one on each side of the web; any other
				// selected side gives one.
				stiffenerInspector.Stiffeners.nNoWebPl = 
					(fillerData.nWebDoublerSide == 3)? 2 : 1;
				stiffenerInspector.Stiffeners.dLengthWebPl = dLengthWebPl;
				stiffenerInspector.Stiffeners.dWidthWebPl = dWidthWebPl;
				stiffenerInspector.Stiffeners.dThicknessWebPl = fillerData.dWebDoublerThickness;
				stiffenerInspector.Stiffeners.dWeldThicknessWebPl = fillerData.dWeldStiffFlange;
				
				// Search for combining welding
				int noOfSeams = 1;
				// BY_AREAS is the starting weld type. If no "Weld#1" object exists, it stays
				// BY_AREAS and combiWeld keeps the value found in the earlier "Weld" search.
				AstSTEELAUTOMATIONLib.eWeldType weldType = AstSTEELAUTOMATIONLib.eWeldType.CFW_WELDTYPE_METHOD_BY_AREAS;
				for (int i=0; i<m_joint.CreatedObjects.Count; i++)
				{
					if (m_joint.CreatedObjects[i].RoleObject.Name=="Weld#1")
					{
                        combiWeld = ((AstSTEELAUTOMATIONLib.IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
						weldType = ((AstSTEELAUTOMATIONLib.IWeld)m_joint.CreatedObjects[i]).GetWeldType(AstSTEELAUTOMATIONLib.eWeldSeam.CFW_WELD_SEAM_CURRENT);
						// When the current seam's type is BY_TWSTESS, the type of the first seam
						// is used instead. Either way, the loop stops at the first "Weld#1".
						if (weldType != AstSTEELAUTOMATIONLib.eWeldType.CFW_WELDTYPE_METHOD_BY_TWSTESS) break;
						else
							weldType = ((AstSTEELAUTOMATIONLib.IWeld)m_joint.CreatedObjects[i]).GetWeldType(AstSTEELAUTOMATIONLib.eWeldSeam.CFW_WELD_SEAM_FIRST);
						break;
					}
				}
				// Search for combining welding
				if ( combiWeld != -1 ) noOfSeams = 2;
				
				stiffenerInspector.Stiffeners.nNoSeamsWebPl = noOfSeams;
				// A butt weld is recorded only when the weld type is neither BY_AREAS nor BUTT, as
				// written.
				stiffenerInspector.Stiffeners.bButtWeldWebPl = weldType != AstSTEELAUTOMATIONLib.eWeldType.CFW_WELDTYPE_METHOD_BY_AREAS && 
					weldType != AstSTEELAUTOMATIONLib.eWeldType.CFW_WELDTYPE_BUTT;
			}
			
			// Morris stiffeners count only for stiffening type 1 with a non-zero thickness; a
			// thickness of 0 switches the whole block off.
			stiffenerInspector.Stiffeners.bMorrisStiffeners = fillerData.nColumnStiffeningType == 1 
				&& !Utils.Equals(fillerData.dMorrisThickness, 0.0);
			if (fillerData.nColumnStiffeningType == 1 
				&& !Utils.Equals(fillerData.dMorrisThickness, 0.0))
			{
				double dAlpha, dLengthMorris;
				
				getMorrisStiffData (fillerData, BoltPattern, out dAlpha, out dLengthMorris);
				stiffenerInspector.Stiffeners.dAlphaMorris = dAlpha;
				stiffenerInspector.Stiffeners.dLengthMorris = dLengthMorris;
				// Tension uses the same -1e-6 threshold as the stiffener slot choice above, so a
				// zero moment counts as tension.
				stiffenerInspector.Stiffeners.bTensionMorrisStiffener = m_dfM[nTorsorsIndex] > -1e-6;
				stiffenerInspector.Stiffeners.dWidthMorris = fillerData.dMorrisWidth;
				stiffenerInspector.Stiffeners.dThicknessMorris = fillerData.dMorrisThickness;
				stiffenerInspector.Stiffeners.dCornerSizeMorris = fillerData.dMorrisChamfer;
				stiffenerInspector.Stiffeners.dWeldThicknessMorris = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
				stiffenerInspector.Stiffeners.nNoSeamsMorris = topWeldingSeam;
				stiffenerInspector.Stiffeners.nMorrisStiffIndex = nMorrisStiffIndex;
			}

			// The intermediate stiffener is checked when S2 is present and nS2Side is anything
			// other than 1.
			stiffenerInspector.Stiffeners.bIntermStiffener = fillerData.nS2Present == FlangeHaunchData.bS2_present 
				&& fillerData.nS2Side != 1;
			if (fillerData.nS2Present == FlangeHaunchData.bS2_present && fillerData.nS2Side != 1)
			{
				stiffenerInspector.Stiffeners.dLengthInterm = fillerData.dS2RafterLength;
				stiffenerInspector.Stiffeners.dThicknessInterm = fillerData.dS2Thickness;
				stiffenerInspector.Stiffeners.nNoSeamsInterm = topWeldingSeam;
				stiffenerInspector.Stiffeners.dWeldThicknessInterm = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
				stiffenerInspector.Stiffeners.nIntermStiffIndex = nIntermStiffIndex;
			}

			// A rafter stiffener is only considered when a haunch exists. Its width comes from the
			// rafter profile (input object 1), and the variables that held the main beam values
			// are reused for it.
			stiffenerInspector.Stiffeners.bRaftStiff = fillerData.nColumnStiff4Type != FlangeHaunchData.nStiff4Type_none && fillerData.nHaunchType != FlangeHaunchData.nHaunchNone;
			if (fillerData.nColumnStiff4Type != FlangeHaunchData.nStiff4Type_none && fillerData.nHaunchType != FlangeHaunchData.nHaunchNone) 
			{
				AstSTEELAUTOMATIONLib.IBeam RafterBeam = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]);
				secHInsideFlanges = RafterBeam.getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_B);
				secBWeb = RafterBeam.getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tw);
				double dRaftStiffLength;
				getRafterStiffLength (fillerData, out dRaftStiffLength);
				
				stiffenerInspector.Stiffeners.bFullRaftStiff = fillerData.nColumnStiff4Type == 3;
				stiffenerInspector.Stiffeners.dThicknessRaftStiff = fillerData.dColumnStiff4Thickness;
				stiffenerInspector.Stiffeners.dWidthRaftStiff = (secHInsideFlanges - secBWeb)/2;
				stiffenerInspector.Stiffeners.dLengthRafterStiff = dRaftStiffLength;
				stiffenerInspector.Stiffeners.dWeldThicknessRaftStiff = Math.Max(fillerData.dWeldStiffFlange, fillerData.dWeldStiffWeb);
				stiffenerInspector.Stiffeners.nNoSeamsRaftStiff = topWeldingSeam;
			}
        
			// unused
			stiffenerInspector.Stiffeners.bMiddleStiff = false;
			// Both flags are always false, so the middle and web stiffener checks are never
			// enabled from here.
			stiffenerInspector.Stiffeners.bWebStiff = false;
        
			// Restores the moment sign negated above, leaving m_dfM unchanged for the other
			// checks.
			if ( !m_bHaunchDirSameAsZWCS ) m_dfM[nTorsorsIndex] *= -1;
		}

        /// <summary>
        /// Runs the bolt row check for load case nTorsorsIndex and returns Checked or Failed. On
        /// the way out it passes back the effective widths, effective lengths, row resistances and
        /// the m distances that the bolt checker computed. It relies on stiffenerInspector from
        /// setValuesForStiffenersStrengthCheck. It temporarily reverses
        /// BoltPattern.IntermedDistRows in place and negates the moment, and undoes both before
        /// returning.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, 
			ref JointFillerData fillerData,
			StiffenersStrengthCheck stiffenerInspector,
			ArrayList StiffIndexColumn,
			ArrayList StiffIndexEndPlate,
			double[ , ] StiffDataColumn,
			out double[] dBeffTrWc, 
			out double[] dLeffMin_col, out double[] dLeffMin_plate,
			out double dM_col, out double dM_plate, out double dMx_plate,
			out double[] dFtrRd, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eJointStatus =  AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Checked;

			// Index 0 is the end plate, index 1 is the main beam zone and index 2 is the
			// reinforcement plate (0 when none is used). The strength arrays use the same index
			// order.
			double[] plateThicknesses = new double[3];
			double[] rowMaterialUltimateStrength = new double[3];
			double[] rowMaterialYieldStrength = new double[3];

			// true asks for the lower side shift and false for the upper side shift. Which one
			// counts as the top offset is decided later from the moment sign.
			double dVerticalLowerSideBoltsShift = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
			double dVerticalUpperSideBoltsShift = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
			double dHorizontalLeftSideBoltsShift = 0;
			double dHorizontalRightSideBoltsShift = 0;
			getHorizontalOffset (fillerData, BoltPattern, out dHorizontalLeftSideBoltsShift, out dHorizontalRightSideBoltsShift, true);

			// Evaluate the plate thicknesses for the different zones
			plateThicknesses[0] = fillerData.dEndPlateThickness;
			
			// Evaluate the thickness of the plate zone involving the centreline of the main beam
			// This thickness depends on the orientation of the main beam.
			bool bMainBeamRotational;
			Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bMainBeamRotational, true);
			// For a rotated main beam, the bolts pass through its web, so the web thickness is
			// taken; otherwise they pass through the flange.
			if (bMainBeamRotational)
			{
				plateThicknesses[1] = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tw);
			}
			else
			{
				plateThicknesses[1] = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tf);
			}
			
			// Evaluate plate thickness (of the second bolt row)
			if ((fillerData.nBoltsGroup1Reinforcement == FlangeHaunchData.nBoltReinf_ON && fillerData.nBoltsGroup1LinesNumber > 0) ||
				(fillerData.nBoltsGroup2Reinforcement == FlangeHaunchData.nBoltReinf_ON && fillerData.nBoltsGroup2LinesNumber > 0) ||
				(fillerData.nBoltsGroup3Reinforcement == FlangeHaunchData.nBoltReinf_ON && fillerData.nBoltsGroup3LinesNumber > 0) ||
				(fillerData.nBoltsGroup4Reinforcement == FlangeHaunchData.nBoltReinf_ON && fillerData.nBoltsGroup4LinesNumber > 0))
			{
				// One reinforced group that has at least one bolt line is enough to use the
				// reinforcement plate thickness for zone 2.
				plateThicknesses[2] = fillerData.dBoltsReinforcementPlateThickness;
			}	
			else
			{
				plateThicknesses[2] = 0;
			}
			
			// Evaluate the various material yield and ultimate strengths for each
			// zone of the plate (first row) , for the main beam (second row) and 
			// the second beam (of the connection correspoding to third row)
			rowMaterialUltimateStrength[0] = m_PlateMaterial.Fu;
			rowMaterialUltimateStrength[1] = m_MainBeamMaterial.Fu;
			// For zone 2, the ultimate strength comes from the plate material while the yield
			// strength below comes from the secondary beam material.
			rowMaterialUltimateStrength[2] = m_PlateMaterial.Fu;
			
			rowMaterialYieldStrength[0] = m_PlateMaterial.Fy;
			rowMaterialYieldStrength[1] = m_MainBeamMaterial.Fy;
			rowMaterialYieldStrength[2] = m_SecBeamMaterial.Fy;

			ProfileData ColumnData = new ProfileData((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]);
			ProfileData SecData = new ProfileData((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]);
			BoltStrengthCheck_Moment BoltInspector = new BoltStrengthCheck_Moment(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, 
				plateThicknesses, rowMaterialUltimateStrength, rowMaterialYieldStrength, ColumnData, SecData);

      // Repeats the end plate direction test from setValuesForStiffenersStrengthCheck, so this
      // method can also clear m_bHaunchDirSameAsZWCS.
      AstSTEELAUTOMATIONLib.IVector3d VecMainColumnFrontBack = new DSCGEOMCOMLib.Vector3dClass();
      AstSTEELAUTOMATIONLib.IVector3d vecZWCS = new DSCGEOMCOMLib.Vector3dClass();

      vecZWCS.Create(0, 0, 1);
      AstSTEELAUTOMATIONLib.ICS3d endPlateCS;
      getPlateDirections(fillerData,
             (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0],
             (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1],
             out endPlateCS);
      VecMainColumnFrontBack = endPlateCS.ZAxis;
      if (!VecMainColumnFrontBack.IsCodirectionalWithTol(vecZWCS, 0.01))
          m_bHaunchDirSameAsZWCS = false;

			bool bTopPosition = false;

			BoltInspector.StiffenerIndexesOnColumn = StiffIndexColumn;
			BoltInspector.StiffenerDistancesOnColumn = StiffDataColumn;
			BoltInspector.StiffenerIndexesOnEndPlate = StiffIndexEndPlate;

			// Negates the moment for the plate axis direction; it is negated again at the end of
			// the method.
			if (!m_bHaunchDirSameAsZWCS) m_dfM[nTorsorsIndex] *= -1;
			
			// Taken together, the four cases mean: any negative moment, or a positive moment with
			// a top haunch. For example, M = -50 always lands here, while M = +50 with a bottom
			// haunch goes to the else branch. A moment of exactly 0 also goes to the else branch.
			if ((m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bBottomHaunch) 
				|| (m_dfM[nTorsorsIndex] < 0 && !stiffenerInspector.Haunch.bBottomHaunch && !stiffenerInspector.Haunch.bTopHaunch) 
				|| (m_dfM[nTorsorsIndex] < 0 && stiffenerInspector.Haunch.bTopHaunch)
				|| (m_dfM[nTorsorsIndex] > 0 && stiffenerInspector.Haunch.bTopHaunch))
			{
				// In the top position the upper side shift and m_dBottomSecOff are used as the top
				// offsets. The else branch swaps them.
				BoltInspector.BoltVerticalTopOffset[0] = 0;
				BoltInspector.BoltVerticalTopOffset[1] = dVerticalUpperSideBoltsShift;
                BoltInspector.BoltVerticalTopOffset[2] = m_dBottomSecOff;

				BoltInspector.BoltVerticalBottomOffset[0] = 0;
				BoltInspector.BoltVerticalBottomOffset[1] = dVerticalLowerSideBoltsShift;
				BoltInspector.BoltVerticalBottomOffset[2] = m_dTopSecOff;

				BoltInspector.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, false);
				BoltInspector.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
				BoltInspector.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);

				bTopPosition = true;
				// Reverses the row spacing array of the caller's BoltPattern in place so rows are
				// counted from the other side. It must be reversed back after Check (see below),
				// or later users of the pattern would see the rows in the wrong order.
				Array.Reverse(BoltPattern.IntermedDistRows);
			}
			else
			{
				// Bottom position: the lower side shift and m_dTopSecOff become the top offsets,
				// and the outer bolt counts of index 0 and index 1 swap sides compared with the
				// top branch.
				BoltInspector.BoltVerticalTopOffset[0] = 0;
				BoltInspector.BoltVerticalTopOffset[1] = dVerticalLowerSideBoltsShift;
				BoltInspector.BoltVerticalTopOffset[2] = m_dTopSecOff;

				BoltInspector.BoltVerticalBottomOffset[0] = 0;
				BoltInspector.BoltVerticalBottomOffset[1] = dVerticalUpperSideBoltsShift;
				BoltInspector.BoltVerticalBottomOffset[2] = m_dBottomSecOff;

         BoltInspector.NumberOfOuterBolts[0] =
         BoltInspector.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
				BoltInspector.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
				BoltInspector.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
			}

			BoltInspector.BoltHorizontalLeftOffset[0] = 0;
			BoltInspector.BoltHorizontalLeftOffset[1] = dHorizontalLeftSideBoltsShift;

			BoltInspector.BoltHorizontalRightOffset[0] = 0;
			BoltInspector.BoltHorizontalRightOffset[1] = dHorizontalRightSideBoltsShift;
			
			BoltInspector.PlateClearance = fillerData.dConstructionGap;
			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sBoltsType;
			BoltInspector.BoltMaterial = fillerData.sBoltsGrade;
			// Each check covers a single connection object.
			BoltInspector.NumberOfIdenticalConnObjs = 1;
			
			// Beam additional properties
			BoltInspector.SlottedHoles = 0;
			BoltInspector.SlottedDirection = 0;
			BoltInspector.BeamWebThickness = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tw);
			BoltInspector.BeamFlangeThickness = m_dSecBeamFlangeThick;
			BoltInspector.BeamWidth = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_B);
			
			BoltInspector.Welds.dWebWeldThickness = fillerData.dWeldRafterWeb;
			BoltInspector.Welds.dStiffWeldThickness = fillerData.dWeldStiffFlange;
			BoltInspector.Welds.dFlangeWeldThickness = fillerData.dWeldRafterFlange;
			
			BoltInspector.OutsideTopStiffener = fillerData.nOutsideStiffener_Rafter == FlangeHaunchData.bOutsideStiffenerPresent;
			BoltInspector.StiffenerInspector = stiffenerInspector;
			// Set when either computed outer distance is non-zero; when both are 0, the flag is
			// false.
			BoltInspector.MoreThanTwoOutSideBolts = (m_dCalculatedDistTop==0 && m_dCalculatedDistBottom==0) ? false : true;

			BoltInspector.StandardEN = m_StandardEN;

            // Check returns 0 on success. The result is combined with the starting Checked status
            // by bitwise OR, so the status stays Checked only when the check passes.
            eJointStatus = eJointStatus | (BoltInspector.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex]) == 0 ? AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Checked
													: AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Failed);

			// Undoes the Array.Reverse above, so the caller's pattern is back in its original row
			// order.
			if (bTopPosition==true) Array.Reverse(BoltPattern.IntermedDistRows);	
			
			dBeffTrWc = BoltInspector.BeffTrWc;
			dLeffMin_col = BoltInspector.MinLeff_col;
			dLeffMin_plate = BoltInspector.MinLeff_plate;
			dFtrRd = BoltInspector.FtrRd;
			dM_col = BoltInspector.IndividualBoltRows.m;
			dM_plate = BoltInspector.IndividualBoltRows.m_pl;
			dMx_plate = BoltInspector.IndividualBoltRows.mx_pl;

            // Restores the moment sign that was changed before the check.
            if (!m_bHaunchDirSameAsZWCS) m_dfM[nTorsorsIndex] *= -1;
            
            return eJointStatus;
		}

		/// <summary>
		/// Runs the shear check of the end plate against the projected shear force of load case
		/// nTorsorsIndex and returns Checked or Failed.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkPlate(
			JointDesignReport Report, 
			RectangularBoltPattern BoltPattern, 
			JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eJointStatus;

			// The sum of all intermediate row distances gives the total height spanned by the bolt
			// rows; distances 70, 80 and 90 give 240. An empty array gives 0.
			double boltRowsPitch = 0;
			int i;
			for (i=0; i<BoltPattern.IntermedDistRows.Length; i++)
			{
				boltRowsPitch += BoltPattern.IntermedDistRows[i];
			}

			// Shear verification class
			ShearVerification ShearInspector = new ShearVerification(EC3Joints.FlangeHaunch, new UnitsManager(m_joint.Units), Report,
				m_DesignSystem, BoltPattern, boltRowsPitch, fillerData.dEndPlateThickness, m_PlateMaterial);

			ShearInspector.NumberOfIdenticalConnObjs = 1;
			ShearInspector.ShearCheckingOnMain = true;
			// The force goes to Check as an absolute value, so only this flag keeps its sign. A
			// shear of exactly 0 counts as not positive.
			ShearInspector.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0 ? true : false;

			eJointStatus = ShearInspector.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0 ? AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Checked
				: AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Failed;

			return eJointStatus;
		}

		/// <summary>
		/// Runs the column strength check for load case nTorsorsIndex, using stiffenerInspector for
		/// the stiffener and web plate data and for the haunch flange, and returns Checked or
		/// Failed.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkColumn(JointDesignReport Report, 
			JointFillerData fillerData,
			StiffenersStrengthCheck stiffenerInspector,int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eJointStatus;

			// ColumnStrengthCheck class.
			ProfileData ColumnData = new ProfileData((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]);
			// Without bottom stiffeners, the buckling inertia is computed with a stiffener
			// thickness of 0 and side 0. With them, side 2 and their thickness are used.
			double dBottomStiffThickness = 0;
			int sideForBucklingSlendern = 0;
			if (stiffenerInspector.Stiffeners.bBottomStiffeners )
			{
				dBottomStiffThickness = stiffenerInspector.Stiffeners.dThicknessBottom;
				sideForBucklingSlendern = 2;
			}

			ColumnStrengthCheck_Moment ColumnInspector = new ColumnStrengthCheck_Moment(EC3Joints.FlangeHaunch,
				new UnitsManager(m_joint.Units), Report, m_DesignSystem, ColumnData);

			ColumnInspector.SecBeamFlangeThickness = m_dSecBeamFlangeThick;
			ColumnInspector.SecBeamHeight = m_dSecBeamHeight;
			ColumnInspector.FlangeWeldThickness = fillerData.dWeldRafterFlange;

			PlateData EP = new PlateData();
			EP.Thick = fillerData.dEndPlateThickness;

			ColumnInspector.PlateData = EP;

			ColumnInspector.StiffenerInspector = stiffenerInspector;
			ColumnInspector.HaunchHeight = m_dHaunchHeight;

			// The rafter flange thickness is the default. A non-zero haunch flange overrides it,
			// with the top haunch taking precedence over the bottom one.
			double secBF = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData (AstSTEELAUTOMATIONLib.eProfCommonData.PROFILE_Tf);
			if (stiffenerInspector.Haunch.dTopHaunchFlange != 0)
				secBF = stiffenerInspector.Haunch.dTopHaunchFlange;
			else if (stiffenerInspector.Haunch.dBottomHaunchFlange != 0)
				secBF = stiffenerInspector.Haunch.dBottomHaunchFlange;
				
			// The web's clear height is the profile height minus both flanges. For example, H =
			// 300 and tf = 19 give 300 - 2*19 = 262.
			ColumnInspector.BucklingMomentOfInertia = Utils.getInertialMoment4Buckling(
				ColumnData.H - 2*ColumnData.tf, ColumnData.tw, secBF,
				stiffenerInspector.Stiffeners.dThicknessWebPl, stiffenerInspector.Stiffeners.nNoWebPl,
				stiffenerInspector.Stiffeners.dWidth, dBottomStiffThickness,
				sideForBucklingSlendern, m_StiffenerMaterial.Fy);

			// The moment is passed as an absolute value, so its sign, and any sign flip done
			// elsewhere, does not matter here. The shear passed is m_dfV, not the projected
			// m_dfV_proj used by the bolt and plate checks.
			eJointStatus = ColumnInspector.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0 ? 
				AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Checked
				: AstSTEELAUTOMATIONLib.eJointStatus.JointStatus_Failed;
			return eJointStatus;
		}
    }
}
