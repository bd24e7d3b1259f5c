/*
 * Runs the Eurocode 3 strength checks for the end plate and the diagonals of a triple-gusset
 * joint, and writes each result to the design report. Each method reads the same joint inputs:
 * input 0 is the main member, and the diagonals sit at input 1, input Count/2 and the last input.
 * For one load case, chosen by nTorsorsIndex, each method builds a dedicated checker object (weld,
 * shear, bolt, gusset or bracing) from the filler data, then runs it and ORs its outcome into an
 * eJointStatus. Weld thicknesses are added to m_WeldsThickness only for load case 0. checkGusset
 * reverses the shared bolt pattern's row distances and then puts them back.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using AstSTEELAUTOMATIONLib;

using DotNetRoots.DatabaseAccess;
using DotNetRoots.Log;
using DotNetRoots.ResultObjects;
using DotNetRoots.Utilities;
using DotNetRoots.Utilities.vb;

namespace EC3JointDesign
{
	public partial class TripleGussetDesign:INodeStressAppModule, INodeStressAppModuleExtension
	{
		/// <summary>
		/// Checks two fillet welds. Weld 1, along the width, takes the moment and axial force. Weld
		/// 2, along the height, takes the shear. Both welds use the same throat thickness and the
		/// column/end-plate material pair.
		/// </summary>
		private eJointStatus checkWeldOnEndPlate(JointDesignReport Report, JointFillerData fillerData,int nTorsorsIndex)
		{
			// Each result is ORed into status, so a flag set by any check stays set in the value
			// returned.
			eJointStatus status = eJointStatus.kGood;

			// Layout 0 takes the gusset length at the column, 1 takes an explicit value, and any
			// other value adds both offsets. Example: 300 + 20 + 10 = 330.
			double dWidth = 0;
			double dHeight = 0;

			//get the height
			if (fillerData.nHeightLayoutPg9 == 0)
				dHeight = m_dGussetLengthAtColumn;
			else if (fillerData.nHeightLayoutPg9 == 1)
				dHeight = fillerData.dHeightPg9;
			else
				dHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9+fillerData.dHeightOffset2Pg9;

			// The rotation flag picks which profile dimension the width layouts treat as the base
			// width: kW when not rotated, kH when rotated.
			double dWebThickness = 0;
			//get the width
			bool rotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam,m_joint.InputObjects[1] as IBeam,	out rotated ,
				   true); //Cat 9.2 routines are based on the msc. Whether the msc has been set as rotated, not physically.
			if (!rotated)
				dWebThickness = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kW);
			else
				dWebThickness = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kH);

			// Layout 0 takes the profile dimension found above and 1 takes an explicit width. Any
			// other layout subtracts both offsets, so 200 - 15 - 15 gives 170.
			if (fillerData.nWidthLayoutPg9 == 0)
                dWidth = dWebThickness;
			else if (fillerData.nWidthLayoutPg9 == 1)
				dWidth = fillerData.dWidthPg9;
			else
				dWidth = dWebThickness - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;

			//fake algorithm for overriding ShowAllBeamsInFilletWelding
			double dWeldLength1 = dWidth - 2 * fillerData.dBeamGussetWeldTh;
			// The effective length takes off one throat thickness at each end, so a width of 200
			// with a 5 mm throat gives 190. The same length fills all three length slots.
			WeldInfo WeldInfo1 = new WeldInfo(
				1,
				fillerData.dBeamGussetWeldTh,
				dWeldLength1,
				dWeldLength1,
				dWeldLength1,
				new []{m_ColumnMaterial,m_EndPlateMaterial}
				);
			WeldStrengthCheckNew weldInfoObject = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, WeldInfo1);

			//Weld 1 on the Column
			if (dWeldLength1 > 1e-6)
			{
				Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);
				//conditions
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
				status = status|weldInfoObject.CheckConditions();
				//the weld
				Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
				double halfHeight = dHeight;

				// Absolute values are passed, so the check does not depend on the sign of the
				// forces.
				status = status|weldInfoObject.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), halfHeight);
				// Recording only on the first load case keeps m_WeldsThickness from getting one
				// entry per load case.
				if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(
					new WeldInfo {Name = AstorJointsCalculation.Instance.getWeldName(11), Thickness = fillerData.dBeamGussetWeldTh}
					);
			}
			
			//Weld 2 on Endplate
			double dWeldLength2 = dHeight - 2 * fillerData.dBeamGussetWeldTh;
			WeldInfo WeldInfo2 = new WeldInfo(
				2,
				fillerData.dBeamGussetWeldTh,
				dWeldLength2,
				dWeldLength2,
				dWeldLength2,
				new []{m_ColumnMaterial,m_EndPlateMaterial}
				);
			weldInfoObject = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, WeldInfo2);
			
			Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);
			//conditions
			Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
			status = status|weldInfoObject.CheckConditions();
			//the weld
			Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
			status = status|weldInfoObject.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));

			return status;
		}
		
		/// <summary>
		/// Sums the intermediate row distances, for example {60, 70} gives 130. It then runs a
		/// plate shear check on the main side with the absolute column shear. A checker result of 0
		/// maps to kGood, and anything else maps to kBad.
		/// </summary>
		private eJointStatus checkEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData,int nTorsorsIndex)
		{
			//get sum intermediates
			double dSumIntermedDist=0;
			for (int intermedIdx=0; intermedIdx<BoltPattern.IntermedDistRows.Length; intermedIdx++)
				dSumIntermedDist+=BoltPattern.IntermedDistRows[intermedIdx];
			
			ShearVerification shearVerif=new ShearVerification(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report,m_DesignSystem,BoltPattern,dSumIntermedDist,fillerData.dPlateThickness,m_PlateMaterial);
			shearVerif.NumberOfIdenticalConnObjs=1;
			shearVerif.ShearCheckingOnMain=true;
			return shearVerif.Check(Math.Abs(m_dfVc[nTorsorsIndex]))==0 ? eJointStatus.kGood : eJointStatus.kBad;
		}
		
		/// <summary>
		/// Checks the bolts joining the end plate to the main member, with the plate as ply 0 and
		/// the main member as ply 1.
		/// </summary>
		private eJointStatus checkBoltsOnEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dLeftOffset, double dRightOffset,int nTorsorsIndex)
		{
			eJointStatus status = eJointStatus.kGood;
			// Index 0 holds the plate thickness. Index 1 holds the main member's web thickness
			// when rotated, otherwise its flange thickness.
			double[] dThicknesses = new double[] { 0, 0 }; //top then bottom
			double[] dMaterialFu = new double[] { 0, 0 }; //top then bottom
			
			dThicknesses[0] = fillerData.dPlateThickness;
			bool rotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam,m_joint.InputObjects[1] as IBeam,	out rotated ,
				   true); //Cat 9.2 routines are based on the msc. Whether the msc has been set as rotated, not physically.
			if (rotated)
				dThicknesses[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kTw);
			else
				dThicknesses[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kTf);
			
			dMaterialFu[0] = m_PlateMaterial.Fu;
			dMaterialFu[1] = m_ColumnMaterial.Fu;
			BoltStrengthCheck boltStrenghtCheckObject = new BoltStrengthCheck(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dThicknesses, dMaterialFu);

			// All vertical offsets are zeroed. Only the second horizontal offsets carry the
			// caller's left and right values.
			boltStrenghtCheckObject.BoltVerticalTopOffset[0]=0;
			boltStrenghtCheckObject.BoltVerticalTopOffset[1]=0;
			boltStrenghtCheckObject.BoltVerticalBottomOffset[0]=0;
			boltStrenghtCheckObject.BoltVerticalBottomOffset[1]=0;
			boltStrenghtCheckObject.BoltVerticalBottomOffset[2]=0;
			boltStrenghtCheckObject.BoltHorizontalLeftOffset[0]=0;
			boltStrenghtCheckObject.BoltHorizontalLeftOffset[1]=dLeftOffset;
			boltStrenghtCheckObject.BoltHorizontalRightOffset[0]=0;
			boltStrenghtCheckObject.BoltHorizontalRightOffset[1]=dRightOffset;

			boltStrenghtCheckObject.ThreadCondition = m_BoltThreadCondition;
			boltStrenghtCheckObject.BoltStandard=fillerData.sBoltsStandard;
			boltStrenghtCheckObject.BoltMaterial=fillerData.sBoltsMaterial;
			boltStrenghtCheckObject.NumberOfIdenticalConnObjs=1;
			boltStrenghtCheckObject.SlottedHoles=fillerData.nSlottedParts;
			boltStrenghtCheckObject.SlottedDirection=fillerData.nSlotDirection;
			boltStrenghtCheckObject.BoltCheckingOnMain=true;
			boltStrenghtCheckObject.BoltPositionForGussetJoints=2;
			boltStrenghtCheckObject.StandardEN = m_StandardEN;

			// For a beam type of "F", the kW dimension of input 1 is used instead of its web
			// thickness.
			if (Utils.getBeamType(((IBeam)m_joint.InputObjects[1]))=="F")
			{
				boltStrenghtCheckObject.BeamWebThickness =
					((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kW);
			}
			else
			{
				boltStrenghtCheckObject.BeamWebThickness =
					((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kTw);
			}

			// The combined check gets absolute axial and shear forces. The extra shear-and-tension
			// interaction runs only when the signed axial force is positive, and it receives the
			// signed values.
			status = status | ((boltStrenghtCheckObject.Check(0, Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == 0) ? eJointStatus.kGood : eJointStatus.kBad);

			if (m_dfNc[nTorsorsIndex] > 0)
				status = status | ((boltStrenghtCheckObject.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex], m_dfVc[nTorsorsIndex], 0) == 0) ? eJointStatus.kGood : eJointStatus.kBad);

			return status;
		}
		
		/// <summary>
		/// Checks the gusset plate for one diagonal (nDiagIndex 1, 2 or 3). A buckling section and
		/// radius of gyration are added only when that diagonal's force is below -1e-6.
		/// </summary>
		private eJointStatus checkGusset(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dWeldLengthTop, double dWeldLengthBottom, double dDistBtwBeams, int nTorsorsIndex, int nDiagIndex)
		{
			eJointStatus status = eJointStatus.kGood;
			// For nDiagIndex 2 the beam at Count/2 is used, and for any other index the last input
			// is used. With 7 inputs that is 3 or 6.
			int nDiagBeamIdx = 1;
			if (nDiagIndex == 2)
				nDiagBeamIdx = m_joint.InputObjects.Count / 2;
			else
				nDiagBeamIdx = m_joint.InputObjects.Count - 1;

			//invert the arrays so that the beam width at gusset is correctly assigned in the Gusset check.
			Array.Reverse(BoltPattern.IntermedDistRows);

			GussetStrengthCheck GussetCheckObject = new GussetStrengthCheck(EC3Joints.TripleGusset, eCheckType.kOnGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_PlateMaterial, fillerData.dPlateThickness);

			// A nGussetPlCentered value of 2 counts two identical gusset plates.
			GussetCheckObject.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
			GussetCheckObject.DistBtwMembers = dDistBtwBeams;
			//Weld length is the Average of the top and bottom welds.
			//Bkprof is set only if not bolt checking. Also not necessary to pass this value if end bolt checking there is code existing in gusset strength check class.
			if ((BoltPattern.nh == 0) || (BoltPattern.nh == 0))
			{
				// The average of the top and bottom weld lengths, for example (180 + 140) / 2 =
				// 160.
				GussetCheckObject.WeldLength = (dWeldLengthTop + dWeldLengthBottom) / 2;

				bool rotated;
				Utils.isMainBeamRotated(m_joint.InputObjects[nDiagBeamIdx] as IBeam,m_joint.InputObjects[0] as IBeam,	out rotated ,true); //Cat 9.2 routines are based on the msc. Whether the msc has been set as rotated, not physically.
				if (rotated)
					GussetCheckObject.BracingHeightAtGusset = ((IBeam)m_joint.InputObjects[nDiagBeamIdx]).getProfType().getGeometricalData(eProfCommonData.kW);
				else
					GussetCheckObject.BracingHeightAtGusset = ((IBeam)m_joint.InputObjects[nDiagBeamIdx]).getProfType().getGeometricalData(eProfCommonData.kH);
			}
			//In this application Smallest gusset length is always m_dGussetLen1,m_dGussetLen2, or m_dGussetLen3, whichever is smaller.
			//smallest is always passed as LeftGussetWidth in the gusset joint, from module calling routines.
			//So for Gusset check, m_dGussetLengthAtColumn is sent as dSmallestGussetLengthAtColumn and in most cases, m_dGussetLengthAtColumn sent as dLargestGussetLengthAtColumn too.
			//Except m_dDiag2HeightAtGusset, dLargestGussetLengthAtColumn = (m_dGussetLen1 + m_dGussetLen3)/2;

			if ((nDiagIndex == 1) && (m_dfN1[nTorsorsIndex] < -1e-6) ||
				(nDiagIndex == 2) && (m_dfN2[nTorsorsIndex] < -1e-6) ||
				(nDiagIndex == 3) && (m_dfN3[nTorsorsIndex] < -1e-6))
			{

				double dLeftStiffenerWidth = 0;
				double dRightStiffenerWidth = 0;
				getStiffenerWidth(fillerData, 1, out dLeftStiffenerWidth, out dRightStiffenerWidth);

				bool rotated;
				Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam,m_joint.InputObjects[1] as IBeam,	out rotated ,
					  true); //Cat 9.2 routines are based on the msc. Whether the msc has been set as rotated, not physically.
				
				
				// When rotated, the main member's flange thickness is taken off each stiffener
				// width, clamped at zero: 80 - 12 gives 68, while 8 - 12 gives 0.
				if (rotated)
				{
					double dTf;
					dTf = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kTf);
					dLeftStiffenerWidth = Math.Max(0,dLeftStiffenerWidth - dTf);
					dRightStiffenerWidth = Math.Max(0,dRightStiffenerWidth - dTf);
				}

				double dBucklingArea = 0;
				// The buckling height depends on DistBtwMembers, WeldLength and
				// BracingHeightAtGusset, so those must be set before this call. The buckling area
				// is returned through the out parameter.
				GussetCheckObject.GyrationRadius = Utils.getGyrationRadiusAndBucklingArea(getBucklingHeight(fillerData, BoltPattern, GussetCheckObject.DistBtwMembers, GussetCheckObject.WeldLength, GussetCheckObject.BracingHeightAtGusset), fillerData.dPlateThickness, dLeftStiffenerWidth, dRightStiffenerWidth, fillerData.dStiffThickness, out dBucklingArea);
				GussetCheckObject.BucklingArea = dBucklingArea;
			}

			// The signed force of the selected diagonal is passed, so the checker sees tension and
			// compression separately.
			if (nDiagIndex == 1)
				status = status | ((GussetCheckObject.Check(m_dfN1[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);
			else if (nDiagIndex == 2)
				status = status | ((GussetCheckObject.Check(m_dfN2[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);
			else
				status = status | ((GussetCheckObject.Check(m_dfN3[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);

			//Reset the order back to normal
			//Reset back the state after the checking.
			Array.Reverse(BoltPattern.IntermedDistRows);

			return status;
		}
		
		/// <summary>
		/// Checks the diagonal member itself, using its profile and its own material (index
		/// nDiagIndex - 1).
		/// </summary>
		private eJointStatus checkBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nDiagIndex)
		{
			eJointStatus status = eJointStatus.kGood;

			IBeam iBeamObj;
			if (nDiagIndex == 1)
				iBeamObj = (IBeam)m_joint.InputObjects[1];
			else if (nDiagIndex == 2)
				iBeamObj = (IBeam)m_joint.InputObjects[m_joint.InputObjects.Count / 2];
			else
				iBeamObj = (IBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1];

			bool rotated;
			Utils.isMainBeamRotated(iBeamObj,m_joint.InputObjects[0] as IBeam,
				  out rotated , true);

			ProfileData profileData = new ProfileData(iBeamObj);
			BracingStrengthCheck BracingCheckObject = new BracingStrengthCheck(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, profileData, m_DiagonalMaterial[nDiagIndex - 1]);
			// Integer division. 4 inputs give 1 and 7 inputs give 2.
			BracingCheckObject.NumberOfIdenticalConnObjs = (m_joint.InputObjects.Count - 1) / 3;
			// When rotated, the flange thickness and width act at the gusset. Otherwise the web
			// thickness and height do.
			if (rotated)
			{
				BracingCheckObject.BracingThicknessAtGusset = profileData.tf;
				BracingCheckObject.BracingHeightAtGusset = profileData.W;
			}
			else
			{
				BracingCheckObject.BracingThicknessAtGusset = profileData.tw;
				BracingCheckObject.BracingHeightAtGusset = profileData.H;
			}

			if (nDiagIndex == 1)
				status = status | ((BracingCheckObject.Check(m_dfN1[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);
			else if (nDiagIndex == 2)
				status = status | ((BracingCheckObject.Check(m_dfN2[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);
			else
				status = status | ((BracingCheckObject.Check(m_dfN3[nTorsorsIndex]) == 0) ? eJointStatus.kGood : eJointStatus.kBad);

			return status;
		}
		
		/// <summary>
		/// Checks the fillet welds joining one diagonal to the gusset, against the absolute axial
		/// force of that diagonal.
		/// </summary>
		private eJointStatus checkWeldOnBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dWeldLengthTop, double dWeldLengthBottom, double dEdgeDistTop, double dEdgeDistBottom, int nTorsorsIndex, int nDiagIndex)
		{
			eJointStatus status = eJointStatus.kGood;
			
			double dDiag1Thickness = 0;
			bool single = true;
			
			int nDiagBeamIdx = (nDiagIndex == 1) ? 1 : (nDiagIndex == 2) ? m_joint.InputObjects.Count / 2 : m_joint.InputObjects.Count - 1;
			((IStraightBeam)m_joint.InputObjects[nDiagBeamIdx]).getProfType();
			// A bottom weld is included only for "W" type beams or a centered-gusset value of 1.
			// Otherwise index 1 of the weld arrays stays at zero.
			single = (Utils.getBeamType(((IBeam)m_joint.InputObjects[nDiagBeamIdx])) != "W") && (fillerData.nGussetPlCentered != 1);
			

			if (nDiagIndex == 1)
				dDiag1Thickness = fillerData.dDiagGussetWeldTh1;
			else if (nDiagIndex == 2)
				dDiag1Thickness = fillerData.dDiagGussetWeldTh2;
			else
				dDiag1Thickness = fillerData.dDiagGussetWeldTh3;

			//at the time of the weld checking the length is the actual - 4 x thickness(2*2)
			if (fillerData.nGussetPlCentered == 1)
			{
				dWeldLengthTop *= 2;
				dWeldLengthBottom *= 2;
			}

			dWeldLengthTop = dWeldLengthTop - 2 * dDiag1Thickness;
			dWeldLengthBottom = dWeldLengthBottom - 2 * dDiag1Thickness;
			
			// Takes the combi flag from the first created object whose role is "Weld". If no weld
			// exists, or the call returns -1, orientation 1 stays. Any other value selects 2.
			int weldOrientation = 1;
			int orientation=-1;
			for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
			{
				if (m_joint.CreatedObjects[i].RoleObject.Name.ToString()=="Weld")
				{
					orientation = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
					break;
				}
			}
			
			if (orientation != -1)
			    weldOrientation = 2;//combi

			//fake algorithm for overriding ShowAllBeamsInFilletWelding
			WeldInfo WeldInfo1 = new WeldInfo(
				weldOrientation,
				dDiag1Thickness,
				Math.Min(dWeldLengthTop, dWeldLengthBottom),
				Math.Min(dWeldLengthTop, dWeldLengthBottom),
				Math.Max(dWeldLengthTop, dWeldLengthBottom),
				new []{ m_DiagonalMaterial[nDiagIndex - 1], m_PlateMaterial }
				);

			WeldStrengthCheckNew weldInfoObject = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, WeldInfo1);
			// Any centered-gusset value of 1 or more doubles the identical connection count.
			weldInfoObject.NumberOfIdenticalConnObjs = ((fillerData.nGussetPlCentered >= 1)) ? 2 : 1;
			
			Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], new object[] { nDiagIndex }));
			//conditions
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			status = status | weldInfoObject.CheckConditions();
			
			//the weld
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			double[] EdgeDistances=new double[2];
			double[] WeldLengths=new double[2];
			double[] WeldThicknesses=new double[2];
			
			EdgeDistances[0]=dEdgeDistTop;
			WeldLengths[0]=dWeldLengthTop;
			WeldThicknesses[0]=dDiag1Thickness;
			
			//single means is that 
			//1. Single I Beam  
			//2. IMRF  
			//3. "Symetrikon Tetrastilon"
			
			//then the bottom weld is NOT exits
			if (!single)
			{
				EdgeDistances[1]=dEdgeDistBottom;
				WeldLengths[1]=dWeldLengthBottom;
				WeldThicknesses[1]=dDiag1Thickness;
			}
			
			
			if (nDiagIndex == 1)
				status = status | weldInfoObject.CheckWeldFormula10(Math.Abs(m_dfN1[nTorsorsIndex]), WeldThicknesses, WeldLengths, EdgeDistances, new int[]{weldOrientation,weldOrientation} , m_dDiag1HeightAtGusset);
			else if (nDiagIndex == 2)
				status = status | weldInfoObject.CheckWeldFormula10(Math.Abs(m_dfN2[nTorsorsIndex]), WeldThicknesses, WeldLengths, EdgeDistances, new int[]{weldOrientation,weldOrientation}, m_dDiag2HeightAtGusset);
			else
				status = status | weldInfoObject.CheckWeldFormula10(Math.Abs(m_dfN3[nTorsorsIndex]), WeldThicknesses, WeldLengths, EdgeDistances, new int[]{weldOrientation,weldOrientation}, m_dDiag3HeightAtGusset);
			
			// Records the weld thickness on the first load case only, naming it with the diagonal
			// number.
			if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(
					new WeldInfo {Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName(8), new object[] { nDiagIndex }), Thickness = dDiag1Thickness}
					);
			return status;
		}
	}
}
