using System;


using DotNetRoots.DatabaseAccess;
using DotNetRoots.DatabaseAccess.DataBases;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.Convertors;
using DotNetRoots.Convertors.Numbers;
using DotNetRoots.Convertors.Integers;
using DotNetRoots.ReportWriter;

namespace EC3JointDesign
{
	///<summary>
	///This class performs the check according to EC3 for the welding connecting two plates together
	///</summary>
	class WeldStrengthCheckNew
	{
		#region Member Variables
		private UnitFormattableString      m_UnitFormattableString;
		private JointDesignReport          m_Report;
		private DesignSystem               m_DesignSystem;
		private EC3Joints		           m_EC3Joint;
		private WeldInfo                   m_WeldInfo;
		private int                        m_nNumberOfIdenticalConnObjs;

		private double                     m_dFu;           //nominal ultimate strength of the weakest material connected
		private double                     m_dFvwD;
		private double                     m_dGammaMw;

		private double                     m_dBetaW;        //correlation factor
		#endregion

		#region Constructor
		public WeldStrengthCheckNew(EC3Joints _EC3Joint, UnitsManager _UM, JointDesignReport Report, DesignSystem _DesignSystem, WeldInfo _WeldInfo)
		{
			m_EC3Joint=_EC3Joint;
			m_Report = Report;
			m_UnitFormattableString = new UnitFormattableString(_UM);
			m_DesignSystem = _DesignSystem;
			m_WeldInfo = _WeldInfo;           
			
			// Multiplier for capacities in several formulas; callers change it through
			// NumberOfIdenticalConnObjs. Formulas 3, 4 and 12 leave it out of the capacity.
			m_nNumberOfIdenticalConnObjs = 1;
			
			int nFuMin_coef;
			// fu is the lowest ultimate strength among the connected materials, and βw must come
			// from that same material, so the index of the weakest one is returned with it.
			// ConnObjMaterial must hold at least one entry, otherwise index 0 below is out of
			// range.
			m_dFu = CalculateNominalUltimateStrength(out nFuMin_coef);
			m_dBetaW = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(m_WeldInfo.ConnObjMaterial[nFuMin_coef].MaterialName);

			m_dGammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");

			// Design shear strength of the weld, fvw,d = fu / (√3 · βw · γMw). For example, fu =
			// 360, βw = 0.8 and γMw = 1.25 give 360 / 1.732 ≈ 207.8.
			m_dFvwD = m_dFu/(Math.Sqrt(3)*m_dBetaW*m_dGammaMw);
		}

		/// <summary>
		/// Only the weld geometry is replaced here. fu, βw and fvw,d stay as the constructor
		/// computed them from the first WeldInfo's materials.
		/// </summary>
		public void SetWeldInfo(WeldInfo weldInfo)
		{
			m_WeldInfo = weldInfo;
		}
		#endregion
        
		#region CheckConditions

		///<summary>
		///Method to check the weld minimum dimensions
		///</summary>
		public eJointStatus CheckConditions()
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			// (1)
			m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldThick_Formula"]);
			// Every check ORs its state into checkState, so one failing inequality makes the whole
			// method return kError. The smaller required value is passed first: here 3 ≤ throat
			// thickness.
			checkState |= m_Report.Inequality("Inequality_Distance", 3, m_WeldInfo.Thickness);
						
			// (2)
			m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldLength_Formula"]);
			// Minimum length is the larger of 30 and 6a. For example, a = 4 gives max(30, 24) =
			// 30, and a = 6 gives 36.
			checkState |= m_Report.Inequality("Inequality_Distance", Math.Max(30, 6 * m_WeldInfo.Thickness), m_WeldInfo.MinimumLength);
			
			
			// (3)
			switch (m_EC3Joint)
			{
				// Base plate joints fall through to the same maximum length check. Joint types not
				// listed here get no maximum length check at all.
				case EC3Joints.BasePlate:
				case EC3Joints.TubeBasePlate:
					// (3)
					m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MaxWeldLength"]);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula4"], 150.0));
					// Maximum weld length must not exceed 150a; for example, a = 5 allows up to
					// 750.
					checkState |= m_Report.Inequality("Inequality_Distance", m_WeldInfo.MaximumLength, 150 * (m_WeldInfo.Thickness));
					break;
                case EC3Joints.HSSBracingComplex:
					// (3)
					m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MaxWeldLength"]);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula4"], 150.0));
                    checkState |= m_Report.Inequality("Inequality_Distance", m_WeldInfo.MaximumLength, 150 * (m_WeldInfo.Thickness));
					break;
			}
			
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}
		
		public eJointStatus CheckConditions2(double dMinThickness, double dWidthOfTheShortestPart)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;
			// (1)
			m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldThick_Formula2"], 3.0, 0.7));
			// Three-term check: 3 ≤ a ≤ 0.7 · thinnest part. For example, dMinThickness = 10 caps
			// the throat at 7.
			checkState |= m_Report.Inequality("Inequality_Distance2", 3, m_WeldInfo.Thickness, 0.7*dMinThickness);
			
			// (2)
			m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula2"], 30.0, 6));
			checkState |= m_Report.Inequality("Inequality_Distance", Math.Max(30, 6 * m_WeldInfo.Thickness), m_WeldInfo.MinimumLength);
			// (3)
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula3"], 15.0));
			// The minimum length must also reach the smaller of 15a and the width of the shortest
			// part. For example, a = 5 and width 60 give min(75, 60) = 60.
			checkState |= m_Report.Inequality("Inequality_Distance", Math.Min(15 * m_WeldInfo.Thickness, dWidthOfTheShortestPart), m_WeldInfo.MinimumLength);
			
			// (3)
			m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MaxWeldLength"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeld_MinWeldLength_Formula4"], 150.0));
			checkState |= m_Report.Inequality("Inequality_Distance", m_WeldInfo.MaximumLength, 150 * (m_WeldInfo.Thickness));	
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}
		#endregion

		#region Perform Check (formulas for each type of joints)
		
		/// <summary>
		///Formula No.1, BaseApex.CalculationClasses.WeldStrengthCheck/6.2.2.3/(344)
		/// </summary>
		public eJointStatus CheckWeldFormula1(double dN, double dV)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;
			//calculate influence of tensile force & shear force 
			double dRes = Math.Sqrt(Math.Pow(dN, 2) + Math.Pow(dV, 2));	
			double dResWeldCapacity = 0;

			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);		
			// Force capacity = identical objects · seams · fvw,d · a · Leff. Demand is the vector
			// sum of N and V.
			dResWeldCapacity = m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], dRes, m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, m_WeldInfo.Thickness, m_WeldInfo.EffectiveLength));
			checkState |= m_Report.Inequality("Inequality_Force", dRes, dResWeldCapacity);
			
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.2 in Verification against relevant limit
		/// </summary>
		public eJointStatus CheckWeldFormula2(double dN, double dV)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;
			//calculate influence of tensile force & shear force 		
			double tn = dN / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);
			double tv = dV / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);
			// Eccentricity of V about the weld group centroid. Only its magnitude is used, so the
			// torsion terms always add to the direct stresses.
			double e = (m_WeldInfo.Cx - m_WeldInfo.EccentricityOffset);
			// Torsional stress components use the polar moment Ix + Iy. The Cy lever gives the
			// part added to the axial stress, and the Cx lever the part added to the shear.
			double tm1 = (dV * Math.Abs(e) * m_WeldInfo.Cy) / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));
			double tm2 = (dV * Math.Abs(e) * m_WeldInfo.Cx) / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));
			double dRes = Math.Sqrt(Math.Pow(tn + tm1, 2) + Math.Pow(tv + tm2, 2));

			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"], tn, tm1, tv, tm2, m_dFu, Math.Sqrt(3), m_dBetaW, m_dGammaMw));
			// Compared as a stress against fvw,d, so NoSeams does not enter this formula.
			checkState |= m_Report.Inequality("Inequality_Stress", dRes, m_dFvwD);
			
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		
		/// <summary>
		/// Formula No.3 in Verification against relevant limit
		/// </summary>
		public eJointStatus CheckWeldFormula3(double dM, double dN, double dHf)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			// The long-joint reduction is applied here only for BasePlate joints.
			double dResWeldCapacity = m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
			if (m_EC3Joint == EC3Joints.BasePlate && ReduceFactorBeta != 1)
				dResWeldCapacity *= ReduceFactorBeta;
			// Flange force = moment / lever arm + half the axial force. For example, dM = 50, dHf
			// = 400 and dN = 20 give 50 · 1000 / 400 + 10 = 135.
			double dRes = dM * 1000 / dHf + dN / 2;
			
			// For haunched joints the flange facing the larger force governs. For example, dN =
			// -20 gives 115 and 135, so 135 is used.
			if (m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.FlangeHaunch)		// taking into account not uniform flange thickness
				dRes = Math.Max(Math.Abs(dM * 1000 / dHf + dN / 2), Math.Abs(dM * 1000 / dHf - dN / 2));

			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended_OnFlange"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals_OnFlange"], dM, dHf, dN, 1, m_WeldInfo.NoSeams, m_dFvwD, m_WeldInfo.Thickness, m_WeldInfo.EffectiveLength));
			// Absolute values make the check independent of the sign of the moment.
			checkState |= m_Report.Inequality("Inequality_Force", Math.Abs(dRes), Math.Abs(dResWeldCapacity));
			
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.4 in Verification against relevant limit
		/// </summary>
		public eJointStatus CheckWeldFormula4(double dV)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			double dResWeldCapacity = m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
			double dRes = dV;
			
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula_Extended_OnWeb"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], Math.Abs(dV), m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, m_WeldInfo.Thickness, m_WeldInfo.EffectiveLength));
			checkState |= m_Report.Inequality("Inequality_Force", Math.Abs(dRes), Math.Abs(dResWeldCapacity));			

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}



		/// <summary>
		/// Formula No.5, in Verification against relevant limit against vertical and longitudinal welds
		/// </summary>
		public eJointStatus CheckWeldFormula5(double dLeffFront, double dLeffLongitudinal, double[] dWeldingAssemblyModulus, int nw, double dM, double dN, double dV)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;
			
			// nw is the number of weld groups sharing the forces. With nw = 0 the double division
			// yields infinite stresses rather than an exception.
			double tn = dN / nw;
			double tv = dV / nw;
			// The axial force acting at offset + Cx adds to the moment. The factor 1000 is applied
			// to the moment input only.
			double tm = dM / nw;
			tm = tm * 1000 + (dN * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx)) / nw;
			
			// Two weld lines of throat a along the front length form the resisting area.
			double dResWeldCapacityFront = 2 * m_WeldInfo.Thickness * dLeffFront;
			// dWeldingAssemblyModulus must hold at least two entries: [0] for the front weld and
			// [1] for the longitudinal welds.
			double dRes = tn / dResWeldCapacityFront + tm / dWeldingAssemblyModulus[0];
			double dResPerp = tv / dResWeldCapacityFront;
			double dResPara = 0;
			
			m_Report.AddSubSection(Prompts.Instance["JFrontWeld"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPerp, dResPara, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			// Directional method, √(σ⊥² + 3(τ⊥² + τ∥²)) ≤ fu · βred / (βw · γMw). The long-joint
			// factor reduces fu.
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dRes * dRes + 3 * (Math.Pow(dResPerp, 2) + Math.Pow(dResPara, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));

			// *********** Longitudinal welds ***********
			dResWeldCapacityFront = 2 * m_WeldInfo.Thickness * dLeffLongitudinal;
			dResPara = tv / dResWeldCapacityFront;

			double dResFinal = tn / dResWeldCapacityFront + tm / dWeldingAssemblyModulus[1];

			// The normal stress on the longitudinal welds is split equally between σ⊥ and τ⊥ on
			// the 45° throat. For example, a resultant of 100 gives 70.7 each.
			dRes = dResFinal / Math.Sqrt(2);
			dResPerp = dResFinal / Math.Sqrt(2);
			

			m_Report.AddSubSection(Prompts.Instance["JLongitudinal_Welds"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPerp, dResPara, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dRes * dRes + 3 * (Math.Pow(dResPerp, 2) + Math.Pow(dResPara, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));


			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}


		/// <summary>
		/// Formula No.6, in Verification against circular beam weld (for column)
		/// </summary>
		public eJointStatus CheckWeldFormula6(double dM, double dN, double dV, double dColumnHeight)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			double tN = dN;
			double tV = dV;
			double tM = dM * 1000 + dN * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx);

			// Ring weld around diameter dColumnHeight: area a·π·d and section modulus a·π·d²/4.
			// For example, d = 200 and a = 5 give 3141.6 and 157080.
			double dResWeldCapacity = m_WeldInfo.Thickness * Math.PI * dColumnHeight;
			double dWeldCapacity = m_WeldInfo.Thickness * Math.PI * dColumnHeight * dColumnHeight / 4;

			double dResFinal = tN / dResWeldCapacity + tM / dWeldCapacity;

			double dRes = dResFinal / Math.Sqrt(2);
			double dResPerp = tV / dResWeldCapacity;
			double dResPara = dResFinal / Math.Sqrt(2);


			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPara, dResPerp, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dRes * dRes + 3 * (Math.Pow(dResPara, 2) + Math.Pow(dResPerp, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));
			
			m_Report.AddParagraph("");
			m_Report.AddParagraph(Prompts.Instance["JCheck_WeldVerificationCircularBeamFormula"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WeldVerificationCircularBeamFormulaVals"], dRes, m_dFu, m_dGammaMw));
			// Second condition on the same weld: σ⊥ alone must not exceed fu / γMw, without the
			// long-joint factor.
			checkState |= m_Report.Inequality("Inequality_Stress", dRes, m_dFu / m_dGammaMw);

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}


		/// <summary>
		/// Formula No.7, in Verification against relevant limit against longitudinal and front welds (columns base plates)
		/// </summary>
		public eJointStatus CheckWeldFormula7(double dM, double dN, double dV, double dLongitudinalLength, double dColumnHeight)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			double tn = dN / m_nNumberOfIdenticalConnObjs;
			double tv = dV / m_nNumberOfIdenticalConnObjs;
			// Here the shear force, not the axial force, supplies the eccentric moment.
			double tm = dM / m_nNumberOfIdenticalConnObjs + tv * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx);
			
			// *********** Longitudinal welds ***********
			double dResWeldCapacityFront = 2 * m_WeldInfo.Thickness * dLongitudinalLength;
			// Two longitudinal welds act as a couple with lever arm dColumnHeight, giving a
			// resisting modulus of a · L · h.
			double dResWeldCapacity = m_WeldInfo.Thickness * dLongitudinalLength * dColumnHeight;

			double dRes = tn / dResWeldCapacityFront + tm / dResWeldCapacity;
			double dResPerp = tv / dResWeldCapacityFront;
			double dResPara = 0;
			
			m_Report.AddSubSection(Prompts.Instance["JLongitudinal_Welds"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPerp, dResPara, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dRes * dRes + 3 * (Math.Pow(dResPerp, 2) + Math.Pow(dResPara, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));


			// *********** Front weld ***********
			dResWeldCapacityFront = m_WeldInfo.Thickness * dColumnHeight;
			// Elastic modulus of the front weld as a rectangle, a·h²/6. For example, h = 300 and a
			// = 5 give 75000.
			dResWeldCapacity = m_WeldInfo.Thickness * Math.Pow(dColumnHeight, 2) / 6;

			dResPara = tv / dResWeldCapacityFront;
			double dResFinal = tn / dResWeldCapacityFront + tm / dResWeldCapacity;
			dRes = dResFinal  / Math.Sqrt(2);
			dResPerp = dResFinal / Math.Sqrt(2);
			
			m_Report.AddSubSection(Prompts.Instance["JFrontWeld"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPerp, dResPara, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(Math.Pow(dRes, 2) + 3 * (Math.Pow(dResPerp, 2) + Math.Pow(dResPara, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));

			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.8, in Verification against relevant limit (crane columns)
		/// </summary>
		public eJointStatus CheckWeldFormula8(double dM, double dN, double dV, double dTopLength, double dColumnHeight)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			// The weld group consists of the column height plus two top lengths.
			double dRes = dN / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * (dColumnHeight + 2 * dTopLength));
			double Slot1 = (dM + dV * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx)) * m_WeldInfo.Cy / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));
			double dResPerp = dRes + Slot1;

			double dResPara = dV / (m_nNumberOfIdenticalConnObjs * m_WeldInfo.Thickness * (dColumnHeight + 2 * dTopLength));
			double Slot2 = (dM + dV * (m_WeldInfo.EccentricityOffset + m_WeldInfo.Cx)) * m_WeldInfo.Cx / (m_nNumberOfIdenticalConnObjs * (m_WeldInfo.Ix + m_WeldInfo.Iy));
			double dResFinal = dResPara + Slot2;

			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"], dRes, Slot1, dResPara, Slot2, m_dFu * ReduceFactorBeta, Math.Sqrt(3), m_dBetaW, m_dGammaMw));
			// Vector sum of both directions against fvw,d with fu reduced by the long-joint
			// factor.
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(Math.Pow(dResFinal, 2) + Math.Pow(dResPerp, 2)), m_dFu * ReduceFactorBeta / (Math.Sqrt(3) * m_dBetaW * m_dGammaMw));

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.9, in Verification against relevant limit (truss welded joints)
		/// </summary>
		public eJointStatus CheckWeldFormula9(double dN, double dV, double dLeff, double dLeff1, double dLeff2, 
			double dWebWeldThickness, double dTopWeldThickness, double dBottomWeldThickness)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			double dRes = Math.Sqrt(dN * dN + dV * dV);
			double dResWeldCapacity = 0;
			// The web segment is taken with the smallest of the three throat thicknesses. The top
			// and bottom segments keep their own thickness.
			double dThickness = Math.Min(Math.Min(dWebWeldThickness, dTopWeldThickness), dBottomWeldThickness);



			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
			// A zero top or bottom length adds nothing to the capacity.
			dResWeldCapacity = m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * (dThickness * dLeff + dTopWeldThickness * dLeff1 + dBottomWeldThickness * dLeff2);   //add weld capacity of top and bottom if necessary
			string sFormulaExtPart1 = Prompts.Instance["JCheckWeldVer_Formula_Extended_Part1"];
			string sFormulaExtPart2 = Prompts.Instance["JCheckWeldVer_Formula_Extended_Part2"];
			m_Report.AddParagraph(sFormulaExtPart1 + sFormulaExtPart2);
			// The 1e-6 tests only pick which report template lists the values. The capacity above
			// already includes every segment.
			if (dLeff1 > 1e-6 && dLeff2 > 1e-6)
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals2"], dRes, m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, dThickness, dLeff , dTopWeldThickness, dLeff1, dBottomWeldThickness, dLeff2));
			else if (dLeff1 > 1e-6)
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals3"], dRes, m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, dThickness, dLeff ,dTopWeldThickness, dLeff1));
			else if (dLeff2 > 1e-6)
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals3"], dRes, m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, dThickness, dLeff , dBottomWeldThickness, dLeff2));
			else
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], dRes, NumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, dThickness, dLeff ));
			checkState |= m_Report.Inequality("Inequality_Force", dRes, dResWeldCapacity);

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.10, in Verification against relevant limit (CHS braced truss welded joints)
		/// </summary>
		public eJointStatus CheckWeldFormula10(double dN, double[] weldThickness, double[] dLeff, double[] BracingEdgeDist, int[] NoSeams, double dWidth)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			// An empty last effective length marks overlapping braces. Then the first weld alone
			// carries the full force.
			if (dLeff[dLeff.Length - 1] < 1e-6)     //overlap detected - complicated bracing force distribution
	        {
				m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);		
				m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2_Extended"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], dN, m_nNumberOfIdenticalConnObjs, NoSeams[0], m_dFvwD, weldThickness[0], dLeff[0]));
                checkState |= m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * NoSeams[0] * m_dFvwD * weldThickness[0] * dLeff[0]);
	        }
			else
	        {
	            // Uses indices 0 and 1, so BracingEdgeDist, weldThickness, NoSeams and dLeff need
	            // at least two entries here.
	            for (int i = 1; i < 3; i++)		// only the first two weld lines (assume that the filling weld line is checked)
		        {
    				m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_WeldSeam"], i));
	    			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3"], i, i));
	    			// i % 2 + 1 names the other seam in the report, mapping 1 to 2 and 2 to 1.
	    			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3_Extended"], i % 2 + 1, i));
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula3_Extended_Vals"], dN, BracingEdgeDist[i - 1], dWidth, m_nNumberOfIdenticalConnObjs, NoSeams[i - 1], m_dFvwD, weldThickness[i - 1],  dLeff[i - 1]));
    				
    				// Each seam takes the share N · edge distance / width. For example, N = 100,
    				// distance 30 and width 100 give 30.
    				checkState |= m_Report.Inequality("Inequality_Force", dN * BracingEdgeDist[i - 1] / dWidth, m_nNumberOfIdenticalConnObjs * NoSeams[i - 1] * m_dFvwD * weldThickness[i - 1] * dLeff[i - 1]);
		        }
	        }

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}


		/// <summary>
		/// Formula No.11 in Verification against relevant limit
		/// </summary>
		public eJointStatus CheckWeldFormula11(double dM, double dN, double dV)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			
			// Single weld line bent about its mid-length: lever c = L/2, Iw = aL³/12, A = aL. For
			// example, L = 200 and a = 5 give Iw ≈ 3.33·10⁶.
			double c	= m_WeldInfo.EffectiveLength / 2;
			double Iw	= m_WeldInfo.Thickness * Math.Pow(m_WeldInfo.EffectiveLength, 3) / 12;
			double A	= m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;

			double tn	= dM * 1000 * c /(m_WeldInfo.NoSeams * Iw) + dN / (m_WeldInfo.NoSeams * A);
			double tv	= dV / (m_WeldInfo.NoSeams * A);

			// The normal throat stress splits into σ⊥ and τ⊥ by √2/2 each. No long-joint reduction
			// is applied in this formula.
			double dRes	 = tn * Math.Sqrt(2) / 2;
			double dResPerp =  tn * Math.Sqrt(2) / 2;
			double dResPara =  tv;

			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dRes, dResPerp, dResPara, m_dFu, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dRes * dRes + 3*(dResPerp * dResPerp + dResPara * dResPara)), m_dFu / (m_dBetaW * m_dGammaMw));
			
			
			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.12, in Verification against relevant limit
		/// </summary>
		public eJointStatus CheckWeldFormula12(double dFwEdRes)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			m_Report.AddSubSection(Prompts.Instance["JCheck_WeldVer"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_HaunchWeld_Formula"]);
			// 1 is printed for the identical-object count because the capacity below leaves it
			// out.
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], dFwEdRes, 1, m_WeldInfo.NoSeams, m_dFvwD, m_WeldInfo.Thickness, m_WeldInfo.EffectiveLength));
            checkState = m_Report.Inequality("Inequality_Force", dFwEdRes, m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength);

			// Analyse and raise warning message, if there is any
			if(checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.13, in Verification against relevant limit (wind girders) 
		/// </summary>
		public eJointStatus CheckWeldFormula13(double NEd, double nf, double NfEd, double fwvd, double a, double summLeff, bool bCheckingOnUpperFlange)
		{
			CheckState checkState = CheckState.kOK;

			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);

			if (bCheckingOnUpperFlange)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula5_Extended"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula5_Extended_Vals"], NEd,	nf, NfEd,	fwvd, a, summLeff));
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula6_Extended"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula6_Extended_Vals"],	NEd, nf, NfEd, fwvd, a, summLeff));
			}
			
			// Operator precedence makes the demand (NEd / nf) + NfEd. The capacity uses the fwvd
			// passed in, not m_dFvwD.
			checkState |= m_Report.Inequality("Inequality_Force", NEd / nf+NfEd, fwvd * a * summLeff);
			
			
			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.14, in Verification against relevant limit (filled welds) 
		/// </summary>
		public eJointStatus CheckWeldFormula14(double dN)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			double dResWeldCapacity = m_nNumberOfIdenticalConnObjs * m_WeldInfo.NoSeams * m_dFvwD * m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
			// Always applied, and equal to 1 while Leff < 150a.
			dResWeldCapacity *= ReduceFactorBeta;
			
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2"]);		// Verification against relevant limit
			m_Report.AddParagraph(Prompts.Instance["JCheckWeldVer_Formula2_Extended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer_Formula_Extended_Vals"], dN, m_nNumberOfIdenticalConnObjs, m_WeldInfo.NoSeams, m_dFvwD, m_WeldInfo.Thickness, m_WeldInfo.EffectiveLength));
			checkState |= m_Report.Inequality("Inequality_Force", dN, dResWeldCapacity);

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		/// <summary>
		/// Formula No.15, in Verification against relevant limit (filled welds) 
		/// </summary>
		public eJointStatus CheckWeldFormula15(double dN, double dWeldingAssemblySectionModulus)
		{
			//Method CheckState is an enumeration of position values denoting whether Warnings and/or Errors have occured
			//Initialisation Ok (no errors or warnings)
			CheckState checkState = CheckState.kOK;

			// The force is shared by two welds. The moment from the eccentricity offset splits
			// into τ∥ and τ⊥ by √2.
			double tn = dN / 2;
			double tm = dN / 2 * m_WeldInfo.EccentricityOffset;

			double dResWeldCapacity = m_WeldInfo.Thickness * m_WeldInfo.EffectiveLength;
			double dWeldCapacity = dWeldingAssemblySectionModulus;

			double dResPara = tm / dWeldCapacity / Math.Sqrt(2);
			double dResPerp = tm / dWeldCapacity / Math.Sqrt(2);
			double dRes = tn / dResWeldCapacity;

			m_Report.AddParagraph(Prompts.Instance["JCheckGussetWeld_FormulaExtended"]);
			// Here the √2 parts come first and the direct stress last, so the direct stress sits
			// in the τ∥ position of the formula.
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckGussetWeld_FormulaVals"], dResPara, dResPerp, dRes, m_dFu * ReduceFactorBeta, m_dBetaW, m_dGammaMw));
			checkState |= m_Report.Inequality("Inequality_Stress", Math.Sqrt(dResPara * dResPara + 3 * (Math.Pow(dResPerp, 2) + Math.Pow(dRes, 2))), m_dFu * ReduceFactorBeta / (m_dBetaW * m_dGammaMw));

			// Analyse and raise warning message, if there is any
			if (checkState != CheckState.kOK)
				return eJointStatus.kError;
			else
				return eJointStatus.kSuccess;
		}

		#endregion Perform Check (formulas for each type of joints)

		#region Disaply Warning messages

		public static CheckState DisplayWarningMessage(JointDesignReport Report, double d_as, double[] ConnectedObjThickness)
		{
			CheckState checkState = CheckState.kOK;

			Report.AddParagraph(Prompts.Instance["JWarningFormula_Welds"]);
			// Sorts the caller's array in place, ascending, so [0] is the thinnest part
			// afterwards. The array must not be empty.
			Array.Sort(ConnectedObjThickness, new DoubleComparer(eSortType.kAscending));

            // Throat must not exceed 0.7 · thinnest part; for example, 8 gives 5.6.
            checkState |= Report.Inequality("Inequality_Distance", d_as, 0.7 * ConnectedObjThickness[0]);

			return checkState;
		}
		#endregion

		#region Member Functions
		/// <summary>
		/// Method to calculate Nominal Ultimate Strength for connected elements
		/// </summary>
		/// <returns>m_dNominalUltimateStrength = Nominal ultimate strength for connected elements</returns> 
		private double CalculateNominalUltimateStrength(out int nFuMin_coef)
		{
			// With an empty array, Double.MaxValue and index 0 are returned.
			double dTmp = Double.MaxValue;
			nFuMin_coef = 0;

			for (int i=0; i<m_WeldInfo.ConnObjMaterial.Length; i++)
			{
				// Strict comparison keeps the first material when several share the lowest fu.
				if (m_WeldInfo.ConnObjMaterial[i].Fu < dTmp)
				{
					nFuMin_coef=i;
					dTmp = m_WeldInfo.ConnObjMaterial[i].Fu;
				}
			}

			return dTmp;
		}

		#endregion Member Functions

		#region Properties
		/// <summary>
		/// Gets a unit formatter object
		/// </summary>
		private UnitFormattableString GenericString
		{
			get {return m_UnitFormattableString;}
		}

		/// <summary>
		/// Coefficient for reducing the fillet weld
		/// </summary>
		private double ReduceFactorBeta
		{
			get
			{
				double beta = 1;
				// Long-joint reduction from L ≥ 150a. It equals 1 at exactly 150a, so there is no
				// jump. For example, a = 4 and L = 900 give 1.2 − 0.2 · 1.5 = 0.9.
				if (m_WeldInfo.EffectiveLength >= 150 * m_WeldInfo.Thickness)
					beta = 1.2 - 0.2 * m_WeldInfo.EffectiveLength / (150 * m_WeldInfo.Thickness);
				return beta;
			}
		}


		public int NumberOfIdenticalConnObjs
		{
			get {return m_nNumberOfIdenticalConnObjs;}
			set {m_nNumberOfIdenticalConnObjs = value;}
		}

		#endregion
	}
}
