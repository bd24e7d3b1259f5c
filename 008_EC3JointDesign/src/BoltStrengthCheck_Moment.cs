/*
 * Checks the bolts of moment joints and base plates against a moment, an axial force and a shear.
 * It writes each formula and its values into a JointDesignReport and folds every inequality into
 * one CheckState. Check runs the bolt lookups first. Except for cut, plain and tube base plates,
 * it then runs a delegated BoltStrengthCheck and a per-bolt tension, punching and shear-tension
 * check. It then fills and checks single bolt rows, and then runs of consecutive rows. The fill
 * steps store demands, geometry and effective lengths in IndividualBoltRows and GroupOfBoltRows,
 * and push demands and value-only resistances into StiffenerInspector; the check steps read these
 * back, so fills must come first.
 */
using System;
using System.Collections;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
	/// <summary>
	/// One instance carries the joint inputs, set through the constructor and properties, plus
	/// arrays shared between the fill and check steps. Fill_IndividualBoltRowsData reallocates
	/// m_dBeffTrWc, m_dMinLeff_col, m_dMinLeff_plate, m_dFtrRd and m_dFtrEd on each Check.
	/// m_bContinueVerification is set to true but never back to false after construction, so a
	/// repeated Check on the same instance keeps it once set.
	/// </summary>
	class BoltStrengthCheck_Moment
	{
		/// <summary>
		/// Weld sizes read wherever a 0.8·√2·a term is subtracted (m, mx, stiffener and plate clear
		/// distances). The struct starts all zero, so unless the caller fills it those terms
		/// vanish.
		/// </summary>
		public BoltStrengthCheck_Moment.WeldData Welds;
		/// <summary>
		/// Per-row data for the single-row check. Check passes it by ref to
		/// Fill_IndividualBoltRowsData, which also writes some fields through this field name, so
		/// both names reach the same struct during that call.
		/// </summary>
		public IndividualBoltRowsData IndividualBoltRows;
		/// <summary>
		/// Data for the check of runs of consecutive rows; its ignore flags come from
		/// IndividualBoltRows.dFtrEd, so the individual fill has to run first.
		/// </summary>
		public GroupOfBoltRowsData GroupOfBoltRows;
		/// <summary>
		/// Stores the arrays by reference, since the as double[] casts on double[] arguments return
		/// the same arrays, so later changes by the caller are seen here. Vertical offset arrays
		/// get three slots, of which the code reads [1] and [2]; horizontal ones get one slot per
		/// thickness plus one. Thicknesses must hold at least three entries, because the prying and
		/// T-stub code reads index 2 and the delegated check reads index 1.
		/// </summary>
		public BoltStrengthCheck_Moment(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem,
			RectangularBoltPattern pattern, double[] Thicknesses, double[] TensileStrengths, double[] YieldingStrengths, ProfileData _MainBeamProfData, ProfileData _SecBeamProfData)
		{
			m_EC3Joint = _EC3Joint;
			m_Report = Report;
			m_BoltPattern = pattern;
			m_UM = UM;
			m_ConnObjThickness = Thicknesses as double[];
			m_ConnObjTensileStrength = TensileStrengths as double[];
			m_ConnObjYieldingStrength = YieldingStrengths as double[];
			m_UnitFormattableString = new UnitFormattableString(UM);
			m_nNumberOfConnObjs = Thicknesses.Length;
			// Starts at one; NumberOfIdenticalConnObjs can change it. It divides the axial and
			// shear shares in the per-bolt and per-row demands, so a value of zero would make
			// those shares infinite or NaN.
			m_nNumberOfIdenticalConnObjs = 1;
			m_BoltVerticalTopOffset = new double[3];
			m_BoltVerticalBottomOffset = new double[3];
			m_BoltHorizontalLeftOffset = new double[m_nNumberOfConnObjs + 1];
			m_BoltHorizontalRightOffset = new double[m_nNumberOfConnObjs + 1];
			m_NumberOfOuterBolts = new int[3];
			// One-element array until Fill_IndividualBoltRowsData replaces it with a copy of the
			// row demands.
			m_dFtrEd = new double[1];
			m_DesignSystem = _DesignSystem;
			// Default bolt standard and material strings. Check passes them to the strength,
			// stress-area and thickness lookups, so override them through BoltStandard and
			// BoltMaterial before calling Check.
			m_sBoltStandard = "6914";
			m_sBoltMaterial = "10.9";
			m_ThreadCondition = eBoltThreadCondition.Threaded;
			m_dSecBeamWidth = 0;
			m_dSecBeamFlange = 0;
			m_nSlottedHoles = 0;
			m_nSlotDirection = 0;
			m_nSlottedHolesOnMain = 0;
			m_nSlotDirectionOnMain = 0;
			m_dFub = 0;
			// Default web thickness used by ComputeDesignTensionResistance_BeamTension unless
			// BeamWebThickness sets another value.
			m_dBeamWebThickness = 10.0;
			m_dPlateClearance = 0;
			Welds = new BoltStrengthCheck_Moment.WeldData();
			IndividualBoltRows = new BoltStrengthCheck_Moment.IndividualBoltRowsData();
			GroupOfBoltRows = new BoltStrengthCheck_Moment.GroupOfBoltRowsData();
			m_bOutsideTopStiffener = false;
			m_bIsEndPlateWider = false;
			m_MainBeamProfData = _MainBeamProfData;
			m_SecBeamProfData = _SecBeamProfData;
			// Recomputed from e1, m and e in both fill methods. The group fill overwrites the
			// individual value before the group effective lengths are built.
			bColumnEndCase = false;
			m_bMoreThanTwoOutSideBolts = false;
            m_bContinueVerification = false;
			// Only the tube base plate branch of ComputeHorizontalDistances reads the load
			// direction.
			m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_StandardEN = eStandardEN.EN_10025;
		}

		/// <summary>
		/// Runs the sub-checks in a fixed order and ORs each returned CheckState into the result.
		/// The two fill calls must precede the two checks. The individual fill yields dFtrEd, which
		/// the group fill reads. Both fills store stiffener demands and value-only column
		/// resistances, which ComputeDesignTensionResistance_ColumnTension reads back when the
		/// checks call it. Cut, plain and tube base plates skip the delegated bolt check and the
		/// per-bolt verification.
		/// </summary>
		public CheckState Check(double dN, double dV, double dM)
		{
			CheckState checkState = CheckState.kOK;
			// These lookups set m_dFub and the washer, nut and head thicknesses. The tension
			// resistances, bolt length and prying tests read them later, so the lookups must run
			// before anything else.
			Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
            AstorBase.Instance.getBoltThicknesses(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter, out m_dWaserThicknes, out m_dNutThickness, out m_dBoltHeadThickness);
			if (m_EC3Joint != EC3Joints.BasePlateCut && m_EC3Joint != EC3Joints.BasePlate && (m_EC3Joint != EC3Joints.TubeBasePlate)) 
			{
				// A not-OK result from the delegated check sets kNotOK before the per-bolt
				// verification is ORed in.
				eJointStatus eJS = Call_BoltStrengthCheckOnMain(dN, dV, dM);
				if (eJS == eJointStatus.kNotOk)
                    checkState = CheckState.kNotOK;

				checkState |= BoltShearAndTensionVerification(dN, dV, dM);
			}

			// IndividualBoltRows is passed by ref, so the method's writes land in this public
			// field.
			Fill_IndividualBoltRowsData(dN, dM, ref IndividualBoltRows);
			// Takes the row demands just computed; rows with a negative demand are flagged as
			// ignored in the groups.
			Fill_GroupOfBoltRowsData(dN, dM, IndividualBoltRows.dFtrEd, ref GroupOfBoltRows);
			checkState |= IndividualBoltRowsCheck(dN, dM);
			checkState |= GroupOfBoltRowsCheck(dN, dM, IndividualBoltRows.dFtrEd);
			return checkState;
		}

		private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

		/// <summary>
		/// Builds a separate BoltStrengthCheck for the bolts on the main member, giving it only the
		/// first two thicknesses and tensile strengths. It copies offsets, slot settings, thread
		/// condition, standard, material and flange size onto it, and maps its CheckState to kOk
		/// only when the result is kOK.
		/// </summary>
		private eJointStatus Call_BoltStrengthCheckOnMain(double dN, double dV, double dM)
		{
			eJointStatus eJSResult;
			double[] lConnObjThickness = new double[2];
			double[] lConnObjTensileStrength = new double[2];

            lConnObjThickness[0] = m_ConnObjThickness[0];
			lConnObjThickness[1] = m_ConnObjThickness[1];
			lConnObjTensileStrength[0] = m_ConnObjTensileStrength[0];
			lConnObjTensileStrength[1] = m_ConnObjTensileStrength[1];

			BoltStrengthCheck BSC = new BoltStrengthCheck(m_EC3Joint, m_UM, m_Report, m_DesignSystem, m_BoltPattern, lConnObjThickness, lConnObjTensileStrength);
			// Index 0 of each offset array on the sub-check is zeroed and index 1 is copied; index
			// 2 of the bottom offset is forwarded only in the joint cases tested next.
			BSC.BoltVerticalTopOffset[0] = 0;
			BSC.BoltVerticalTopOffset[1] = m_BoltVerticalTopOffset[1];
			BSC.BoltVerticalBottomOffset[0] = 0;
			BSC.BoltVerticalBottomOffset[1] = m_BoltVerticalBottomOffset[1];
			// Bottom offset [2] is forwarded for moment end plates, cut base plates and flange
			// haunches; for other joints the sub-check keeps the value it starts with.
			if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut) 
			{
				BSC.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2];
			} 
			else if (m_EC3Joint == EC3Joints.FlangeHaunch) 
			{
				if (StiffenerInspector.Haunch.bBottomHaunch) 
				{
					// With a bottom haunch the forwarded bottom offset is reduced by the haunch
					// height; for example, an offset of 150 with a haunch of 100 gives 50.
					BSC.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2] - StiffenerInspector.Haunch.dBottomHaunchHeight;
				} 
				else 
				{
					BSC.BoltVerticalBottomOffset[2] = m_BoltVerticalBottomOffset[2];
				}
			}
			BSC.BoltHorizontalLeftOffset[0] = 0;
			BSC.BoltHorizontalLeftOffset[1] = m_BoltHorizontalLeftOffset[1];
			BSC.BoltHorizontalRightOffset[0] = 0;
			BSC.BoltHorizontalRightOffset[1] = m_BoltHorizontalRightOffset[1];
			BSC.ThreadCondition = m_ThreadCondition;
			BSC.BoltStandard = m_sBoltStandard;
			BSC.BoltMaterial = m_sBoltMaterial;
			BSC.NumberOfIdenticalConnObjs = 1;
			BSC.SlottedHoles = m_nSlottedHoles;
			BSC.SlottedDirection = m_nSlotDirection;
			BSC.SlottedHolesOnMain = m_nSlottedHolesOnMain;
			BSC.SlottedDirectionOnMain = m_nSlotDirectionOnMain;
			// Flags the sub-check as working on the main member in a column situation; the
			// handling of these flags lies inside BoltStrengthCheck.
			BSC.BoltCheckingOnMain = true;
			BSC.ColumnSituation = true;
			BSC.SecBeamFlange = m_dSecBeamFlange;

            BSC.StandardEN = m_StandardEN;

            // The arguments are 0, dN and dV in that order; dM is not passed to the sub-check.
            CheckState eResult = BSC.Check(0, dN, dV);
			if (eResult == CheckState.kOK)
				eJSResult = eJointStatus.kOk;
			else
				eJSResult = eJointStatus.kNotOk;

			return eJSResult;
		}

		// Verification of the tension forces at the bolts due to the tension flange (the axial force is auto-equilibrated)
		private CheckState BoltShearAndTensionVerification(double dN, double dV, double dM) 
		{
			// Checks the most loaded bolt row. It finds that row's lever arm ep1 and the sum of
			// squared lever arms ep2, both measured from a reference line b above the bottom edge.
			// It turns moment and axial force into one bolt tension dFtCd, then checks dFtCd
			// against the bolt tension resistance, the punching resistance and the shear-tension
			// interaction. It returns early, adding nothing to the report, when dFtCd is below
			// 1e-6.
			CheckState checkState = CheckState.kOK;
            // Partial factor fetched by name from the shared calculation instance; it divides all
            // three resistances below.
            double dGammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");
			// verticalDistances is the column-gap count minus one, and horizzontalDistances is the
			// row-gap count minus one. Their product is the bolt count used to share N and V; for
			// example, column gaps [50,100,50] and row gaps [40,80,80,60] give 2 × 3 = 6 bolts.
			int verticalDistances = m_BoltPattern.IntermedDistCols.Length - 1;
			int horizzontalDistances = m_BoltPattern.IntermedDistRows.Length - 1;
			double dAs = 0;
            double dalphaB = 0.9;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAs);
            // Tension resistance per bolt, 0.9·fub·As/γMb; for example, fub 1000, As 245 and γMb
            // 1.25 give 0.9·1000·245/1.25 = 176400.
            double dFtSdIB = dalphaB * m_dFub * dAs / dGammaMb;

            // Compute the alpha parameter
            double a = 0;
            double b = 0;
            int nNumberOfBolts = horizzontalDistances * verticalDistances;
            double ep1 = 0;
            double ep2 = 0;

            // Joints without any haunch, plus moment end plates, flange haunches and cut base
            // plates, measure from the bottom offset plus half the beam flange. Only haunched
            // joints of other kinds take the else branch, where the flange used depends on the
            // haunch side and on the sign of dM.
            if (m_EC3Joint == EC3Joints.MomentEndPlate || (!StiffenerInspector.Haunch.bTopHaunch && !StiffenerInspector.Haunch.bBottomHaunch) || 
                (m_EC3Joint == EC3Joints.FlangeHaunch || m_EC3Joint == EC3Joints.BasePlateCut) )
            {
                // A negative bottom offset leaves b at zero, so the lever arms are then measured
                // from the bottom edge itself.
                if (BoltVerticalBottomOffset[2] >= 0)
                    b = BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2;

				// Walks the rows upward from the bottom, with a holding the distance from the
				// bottom edge to row i; rows below b are skipped. For example, with gaps
				// [40,80,80,60] and b = 20, rows 3, 2 and 1 sit at 60, 140 and 220. That gives
				// lever arms 40, 120 and 200, ep2 = 1600 + 14400 + 40000 = 56000, and ep1 = 200,
				// the arm of row 1.
				for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
				{
                    a += m_BoltPattern.IntermedDistRows[i];
					if (a >= b)
					{
                        double dbo = a - b;
						ep2 += dbo * dbo;
                        if (i == 1)
                            ep1 = dbo;
					}
				}
            }
            else
            {
				// Moment on PlateHaunch
				if (StiffenerInspector.Haunch.bBottomHaunch)
				{
                    // Reference line for a bottom haunch. The half flange added depends on the
                    // sign of dM, so a moment of exactly zero takes the beam flange branch.
                    b = BoltVerticalBottomOffset[2];
					if (dM > 0)
						// Moment on PlateHaunch is opposite with respect to PlateHaunch itself (e.g. Positive moment)
                        b += StiffenerInspector.Haunch.dBottomHaunchFlange / 2;
					else
						// Moment on PlateHaunch is the same as PlateHaunch (e.g. Negative moment)
                        b += m_dSecBeamFlange / 2;
					
				}
				else
				{
                    // Reached when there is no bottom haunch; a positive dM adds half the top
                    // haunch flange instead.
                    b = BoltVerticalBottomOffset[2];
					if (dM > 0)
						// Moment on PlateHaunch is opposite with respect to PlateHaunch itself (e.g. Positive moment)
                        b += StiffenerInspector.Haunch.dTopHaunchFlange / 2;
					else
						// Moment on PlateHaunch is the same as PlateHaunch (e.g. Negative moment)
                        b += m_dSecBeamFlange / 2;
				}

				// Same accumulation as the loop above, now measured from the haunch-dependent b.
				for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
				{
					a += m_BoltPattern.IntermedDistRows[i];
					if (a >= b)
					{
                        double dbo = a - b;
						ep2 += dbo * dbo;
                        if (i == 1)
                            ep1 = dbo;
					}
				}

            }
            // The moment's sign has already chosen b, so from here on only its size matters. The
            // row with arm ep1 carries 1000·|M|·ep1/(nh·ep2); for example, M = 100, ep1 = 200, ep2
            // = 56000 and nh = 2 give 178.57.
            dM = Math.Abs(dM);
			// Verification of the strenght of the fasteners to tension agains the bending moment
			double dFtCdM = 1000.0 * dM * ep1 / (m_BoltPattern.nh * ep2);
			// Axial force shared evenly over all bolts of all identical objects; for example, |N|
			// = 60 over 6 bolts gives 10.
			double dFtCdN = Math.Abs(dN) / (m_nNumberOfIdenticalConnObjs * nNumberOfBolts);
			double dFtCd = 0;

			// Positive N adds to the moment tension, otherwise it is subtracted; for example,
			// 178.57 ± 10 gives 188.57 or 168.57.
			if (dN > 0) 
			{
				dFtCd = dFtCdM + dFtCdN;

				// A bolt tension under 1e-6 returns at once, so neither punching nor the
				// shear-tension interaction is reported or checked.
				if (dFtCd < 0.000001) 
					return checkState;

				m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);
				m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);
				m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_MomentPos"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_MomentPos_Vals"],
					dM, ep1, m_BoltPattern.nh, ep2, Math.Abs(dN), m_nNumberOfIdenticalConnObjs, nNumberOfBolts, dalphaB, m_dFub, dAs, dGammaMb), ParagraphStatus.kNormal);
				// The report's inequality compares the bolt tension with the per-bolt resistance
				// and returns a CheckState, which is ORed in.
				checkState |= m_Report.Inequality("Inequality_Force", dFtCd, dFtSdIB);
			} 
			else 
			{
				dFtCd = dFtCdM - dFtCdN;

				if (dFtCd < 0.000001) 
					return checkState;

				m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);
				m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);
				m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_MomentNeg"]);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_MomentNeg_Vals"],
					dM, ep1, m_BoltPattern.nh, ep2, Math.Abs(dN), m_nNumberOfIdenticalConnObjs, nNumberOfBolts, dalphaB, m_dFub, dAs, dGammaMb), ParagraphStatus.kNormal);
				checkState |= m_Report.Inequality("Inequality_Force", dFtCd, dFtSdIB);
			}

			// Punching verification
			m_Report.AddSection(Prompts.Instance["JCheckBolts_PunchingVerification"]); 
			double Dw = AstorBase.Instance.getNutHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
			double DwH = AstorBase.Instance.getBoltHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
			// Punching uses the smaller of the nut and head widths.
			double Dvt = Math.Min(Dw, DwH);
			// Picks the thinnest connected object, ignoring zero thicknesses, and keeps its index
			// so the matching tensile strength is used. For example, thicknesses [20, 0, 15] give
			// tc = 15 at index 2.
			double tc = m_ConnObjThickness[0];
			int index = 0;
			for (int i = 1; i < m_ConnObjThickness.Length; i++) 
			{
				if (tc > m_ConnObjThickness[i] && Math.Abs(m_ConnObjThickness[i]) > 0.000001)
				{
					index = i;
					tc = m_ConnObjThickness[i];
				}
			}
			double fub = m_ConnObjTensileStrength[index];

            // Punching resistance 0.6·π·Dvt·tc·fu/γMb; for example, Dvt 30, tc 15, fu 360 and γMb
            // 1.25 give about 244,290, checked against the same bolt tension.
            double Bp_Rd = (0.6 * Math.PI * Dvt * tc * fub) / (dGammaMb);
			m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended_Vals"],
				dFtCd, Math.PI, Dvt, tc, fub, dGammaMb), ParagraphStatus.kNormal);
			checkState |= m_Report.Inequality("Inequality_Force", dFtCd, Bp_Rd);

			m_Report.AddSection(Prompts.Instance["JCheckBolts_ShearTensionVerification"]); 

			// Shear per bolt is |V| over all bolts of all identical objects. It reads the
			// NumberOfIdenticalConnObjs property, which returns the same field used for the axial
			// share.
			double dVSdC = Math.Abs(dV) / (verticalDistances * horizzontalDistances * NumberOfIdenticalConnObjs);
			// αv depends on the thread condition and the bolt material.
			double dAlphaV = getAlphaV();
			double dAs_v = 0;
			// Threaded bolts use the tensile stress area and unthreaded ones the gross area
			// π·d²/4; for example, d = 20 gives 314.16.
			if (m_ThreadCondition == eBoltThreadCondition.Threaded)
				Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAs_v);
			else
				dAs_v = Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4.0;

            int nNf = 1;				// One shear plane assumed
            // Shear resistance αv·fub·A/γMb for the single shear plane.
            double dFvSd = nNf * dAlphaV * m_dFub * dAs_v / dGammaMb;
			
			m_Report.AddParagraph(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula"]);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula_Vals"],
				dVSdC, dFvSd, dFtCd, dFtSdIB), ParagraphStatus.kNormal);
			// Shear-tension interaction Fv/FvRd + Ft/(1.4·FtRd) ≤ 1; for example, 10/100 +
			// 188.57/(1.4·176400) gives about 0.1008.
			checkState |= m_Report.Inequality("Inequality", dVSdC / dFvSd + dFtCd / (1.4 * dFtSdIB), 1);

			return checkState;
		}

		/// <summary>
		/// Computes the tension demand of each bolt row from moment and axial force. It stores the
		/// demands of rows 1 and 2, and of the rows next to Morris and intermediate stiffeners, in
		/// StiffenerInspector. It builds the column and end-plate geometry and effective lengths,
		/// and runs the column web tension in value-only mode for those rows, so the stiffener
		/// values exist before the checks. Index 0 of every per-row array is unused; rows start at
		/// 1.
		/// </summary>
		private void Fill_IndividualBoltRowsData(double dN, double dM, ref IndividualBoltRowsData BoltRowsData)
		{
            double dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			BoltRowsData.bSkipCheck = false; 
			// Fills the lever arms dHr[i], their squared sum and the bolt count nNht; the length
			// of dHr sets the size of every per-row array below.
			ComputeHorizontalDistances(dM, out BoltRowsData.dHr, out BoltRowsData.dHr_sum, out BoltRowsData.nNht);
			// Tension demand due to the load at the bolts
			BoltRowsData.dFtrEd = new double[BoltRowsData.dHr.Length]; 
			
			// Per-row result arrays are rebuilt on each call. The column tension fills m_dBeffTrWc
			// (single-row labels only); IndividualBoltRowsCheck fills the others.
			m_dBeffTrWc = new double[BoltRowsData.dHr.Length];
			m_dMinLeff_col = new double[BoltRowsData.dHr.Length];
			m_dMinLeff_plate = new double[BoltRowsData.dHr.Length];
			m_dFtrRd = new double[BoltRowsData.dHr.Length];
			// count tallies the rows visited and counterIsZero those with a negative demand; if
			// the two are equal at the end, no row is in tension.
			int count = 0;
			int counterIsZero = 0;

            // Compute the Ftrd for the stiffeners and the web of the column
			for (int i = 1; i < BoltRowsData.dHr.Length; i++)
			{
				// Tension demand due to the load at the bolts
				double dFtr1Ed = 0;
				// Tube base plates divide the moment by dHr_sum alone, since their dHr holds one
				// entry per bolt; other joints also divide by nh. For example, M = 100, dHr[1] =
				// 200, dHr_sum = 56000 and nh = 2 give 178.57 per bolt.
				if (m_EC3Joint == EC3Joints.TubeBasePlate) 
					dFtr1Ed = 1000.0 * Math.Abs(dM) * BoltRowsData.dHr[i] / BoltRowsData.dHr_sum;
				else
					dFtr1Ed = 1000.0 * Math.Abs(dM) * BoltRowsData.dHr[i] / (m_BoltPattern.nh * BoltRowsData.dHr_sum);

				double dFtr2Ed = 0;
				// Axial share per bolt. Plain and cut base plates divide by nv·nh. Tube plates
				// divide by the identical-object count times the BoltsIndex sum. All other joints
				// divide by the identical-object count times nNht.
				switch (m_EC3Joint)
				{
					case (EC3Joints.BasePlateCut):
					case (EC3Joints.BasePlate):
						dFtr2Ed = Math.Abs(dN) / (m_BoltPattern.nv * m_BoltPattern.nh); 
						break;
					case (EC3Joints.TubeBasePlate):
						dFtr2Ed = Math.Abs(dN) / (m_nNumberOfIdenticalConnObjs * (m_nNumberOfBolts - 1));
						break;
					default:
						dFtr2Ed = Math.Abs(dN) / (m_nNumberOfIdenticalConnObjs * BoltRowsData.nNht); 
						break;
				}

				// Positive N adds its share, otherwise the share is subtracted, so a compressive
				// force can push a row's demand below zero.
				if (dN > 0)
					BoltRowsData.dFtrEd[i] = dFtr1Ed + dFtr2Ed;
				else
					BoltRowsData.dFtrEd[i] = dFtr1Ed - dFtr2Ed;

				// Except for tube and corner base plates, the per-bolt value is scaled back up to
				// a per-row value; for example, (178.57 + 10)·2 = 377.14.
				if (m_EC3Joint != EC3Joints.TubeBasePlate && m_EC3Joint != EC3Joints.CornerBasePlate) 
					BoltRowsData.dFtrEd[i] *= m_BoltPattern.nh;

				count++;
				// Rows with a negative demand count as compressed here and are later ignored in
				// the group runs.
				if (BoltRowsData.dFtrEd[i] < 0.0)
					counterIsZero++;

				// Only positive demands of rows 1 and 2 are handed to the stiffener check; a
				// non-positive demand leaves the value already held there unchanged.
				if (i == 1 && BoltRowsData.dFtrEd[1] > 0) 
					m_StiffenerInspector.Ft1Ed = BoltRowsData.dFtrEd[i];
				else if (i == 2 && BoltRowsData.dFtrEd[2] > 0)
					m_StiffenerInspector.Ft2Ed = BoltRowsData.dFtrEd[i];

				if (BoltRowsData.dFtrEd[i] > 0) 
				{
					// For a tension Morris stiffener, the demands of the row at its index and of
					// the row after it are stored separately.
					if (m_StiffenerInspector.Stiffeners.bMorrisStiffeners && m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener) 
					{
						if (i == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex)
							m_StiffenerInspector.Fti1Ed = BoltRowsData.dFtrEd[i];
						else if (i == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1)
							m_StiffenerInspector.Fti2Ed = BoltRowsData.dFtrEd[i];
					}
				}

				if (BoltRowsData.dFtrEd[i] > 0) 
				{
					// The intermediate stiffener gets the same pair of demands, for the row at its
					// index and the row after it.
					if (m_StiffenerInspector.Stiffeners.bIntermStiffener) 
					{
						if (i == m_StiffenerInspector.Stiffeners.nIntermStiffIndex)
							m_StiffenerInspector.Fti1Ed_interm = BoltRowsData.dFtrEd[i];
						else if (i == m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1)
							m_StiffenerInspector.Fti2Ed_interm = BoltRowsData.dFtrEd[i];
					}
				}
			}

			// Copy of the demands behind the FtrEd property, so later writes to
			// IndividualBoltRows.dFtrEd do not change it.
			m_dFtrEd = new double[BoltRowsData.dFtrEd.Length];
			for (int i = 0; i < BoltRowsData.dFtrEd.Length; i++)
				m_dFtrEd[i] = BoltRowsData.dFtrEd[i];

            double[] dP;
            // In individual mode the column call leaves dP as zeros; the end-plate call then
            // replaces dP, and that result is not kept.
            ComputeGeometricalParameters4Column(true, out BoltRowsData.m, out BoltRowsData.e, out BoltRowsData.emin, out BoltRowsData.n, out BoltRowsData.e1, out dP);
            ComputeGeometricalParameters4EndPlate(out BoltRowsData.m_pl, out BoltRowsData.e_pl, out BoltRowsData.emin_pl, out BoltRowsData.nx_pl, out BoltRowsData.ex_pl, out BoltRowsData.mx_pl, out BoltRowsData.w_pl, out BoltRowsData.emin_b_pl, out BoltRowsData.n_pl, out dP);

            // Column end case when e1 ≤ 2m + 0.625e, with a 1e-4 tolerance on equality. For
            // example, m = 30 and e = 40 give a limit of 85, so e1 = 80 selects the end case and
            // e1 = 90 does not.
            if ((BoltRowsData.e1 < 2 * BoltRowsData.m + 0.625 * BoltRowsData.e) || (Math.Abs(BoltRowsData.e1 - 2 * BoltRowsData.m - 0.625 * BoltRowsData.e) < 0.0001))
            {
                bColumnEndCase = true;
            }
            else
            {
                bColumnEndCase = false;
            }

            #region Simmetric tensile failure              

            // These arrays are written through the IndividualBoltRows field, the same struct as
            // BoltRowsData during Check. The out arguments below then replace dLeff1 and dLeff2,
            // and the end-plate call replaces the end-plate arrays and mArray.
            IndividualBoltRows.dLeff1 = new double[BoltRowsData.dHr.Length];
            IndividualBoltRows.dLeff2 = new double[BoltRowsData.dHr.Length];

            IndividualBoltRows.dLeff1_endPlate = new double[BoltRowsData.dHr.Length];
            IndividualBoltRows.dLeff2_endPlate = new double[BoltRowsData.dHr.Length];

            IndividualBoltRows.mArray = new double[3];

            // Table 6.6 - EN 1993-1-8: Equivalent lenght for an individual bolt row
            // Unstiffened case

            if ((m_EC3Joint == EC3Joints.MomentEndPlate && !m_StiffenerInspector.Stiffeners.bTopStiffeners && !m_StiffenerInspector.Stiffeners.bBottomStiffeners) ||
                    (m_EC3Joint == EC3Joints.FlangeHaunch &&m_StiffenerIndexesOnColumn.Count == 0) ||
                    (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate))
                ComputeEffectiveLengths_Unstiffened(BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.dHr.Length,
                    out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);          
            else
                ComputeEffectiveLengths_Stiffened(BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.dHr.Length, out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);            

            // End-plate effective lengths, plus the three m values reported for rectangular tube
            // plates.
            ComputeEffectiveLengths_EndPlate(BoltRowsData.m_pl, BoltRowsData.mx_pl, BoltRowsData.e_pl, BoltRowsData.ex_pl, BoltRowsData.w_pl,
                    BoltRowsData.dHr.Length, out BoltRowsData.dLeff1_endPlate, out BoltRowsData.dLeff2_endPlate, out BoltRowsData.mArray);           

            #endregion

            // This is for the column flange and web                        
            if (1 < BoltRowsData.dFtrEd.Length)
			{
				// Value-only column web tension for rows 1 and 2 when they are in tension. This
				// stores Ft1WcRd and Ft2WcRd, which the later checking calls compare with Ft1Ed
				// and Ft2Ed to decide whether stiffeners count.
				if (BoltRowsData.dFtrEd[1] > 0)
					ComputeDesignTensionResistance_ColumnTension(1, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, "1", true);
			}
			if (2 < BoltRowsData.dFtrEd.Length)
			{
				if (BoltRowsData.dFtrEd[2] > 0)
					ComputeDesignTensionResistance_ColumnTension(2, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, "2", true);
			}

            // Morris stiffeners
            if (m_StiffenerInspector.Stiffeners.bMorrisStiffeners && m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener &&
                m_StiffenerInspector.Stiffeners.nMorrisStiffIndex > 1)
            {
                // Only indices above 1 get here. Index 2 is skipped because row 2 was already
                // computed above; the row after the stiffener is handled next.
                if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex != 2)
                {
                    int lMorrisStiffIndex = m_StiffenerInspector.Stiffeners.nMorrisStiffIndex;
                    if (lMorrisStiffIndex < BoltRowsData.dFtrEd.Length)
                    {
                        if (BoltRowsData.dFtrEd[lMorrisStiffIndex] > 0)
                            ComputeDesignTensionResistance_ColumnTension(lMorrisStiffIndex, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, lMorrisStiffIndex.ToString(), true);
                    }
                }
                if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1 < BoltRowsData.dFtrEd.Length)
                {
                    int lMorrisStiffIndex = m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1;
                    if (BoltRowsData.dFtrEd[lMorrisStiffIndex] > 0)
                        ComputeDesignTensionResistance_ColumnTension(lMorrisStiffIndex, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, lMorrisStiffIndex.ToString(), true);
                }
            }

            // Intermediate stiffeners
            if (m_StiffenerInspector.Stiffeners.bIntermStiffener && m_StiffenerInspector.Stiffeners.nIntermStiffIndex > 1)
            {
                // Same value-only pass for the rows at and after the intermediate stiffener index.
                if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex != 2)
                {
                    int lIntermStiffIndex = m_StiffenerInspector.Stiffeners.nIntermStiffIndex;
                    if (lIntermStiffIndex < BoltRowsData.dFtrEd.Length)
                    {
                        if (BoltRowsData.dFtrEd[lIntermStiffIndex] > 0)
                            ComputeDesignTensionResistance_ColumnTension(lIntermStiffIndex, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, lIntermStiffIndex.ToString(), true);
                    }
                }
                if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1 < BoltRowsData.dFtrEd.Length)
                {
                    int lIntermStiffIndex = m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1;
                    if (BoltRowsData.dFtrEd[lIntermStiffIndex] > 0)
                        ComputeDesignTensionResistance_ColumnTension(lIntermStiffIndex, dgammaM0, BoltRowsData.dLeff1, BoltRowsData.dLeff2, lIntermStiffIndex.ToString(), true);
                }
            }
            
			// When every visited row is compressed, this flag makes IndividualBoltRowsCheck report
			// all rows anyway.
			if (count == counterIsZero)
				m_bContinueVerification = true;
		}

		/// <summary>
		/// Reports the geometry, then works through the rows in tension, or every row when
		/// m_bContinueVerification is set. A first pass computes the column web tension, column
		/// flange bending, end-plate bending and beam web tension resistances. A second pass takes
		/// the governing minimum for the joint kind into m_dFtrRd and checks the row demand against
		/// it.
		/// </summary>
		private CheckState IndividualBoltRowsCheck(double dN, double dM)
		{
			CheckState checkState = CheckState.kOK;
			double dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			// Per-row resistances: th is column web tension, cp column flange bending and tbp beam
			// web tension; m_dFtrEpRd keeps end-plate bending and is exposed through
			// DesignTensionResistance. Rows that are never computed stay at zero.
			double[] cp = new double[IndividualBoltRows.dHr.Length];
			double[] tbp = new double[IndividualBoltRows.dHr.Length];
			m_dFtrEpRd = new double[IndividualBoltRows.dHr.Length];
			double[] th = new double[IndividualBoltRows.dHr.Length];

			// The fill step clears bSkipCheck, so this returns only if a caller sets it on
			// IndividualBoltRows in between.
			if (IndividualBoltRows.bSkipCheck)
				return checkState;

            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate ||
                m_EC3Joint == EC3Joints.CornerBasePlate)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_IndividualTensionResistanceForAnchors"]);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheck_IndividualTensionResistance"]);
            }
			m_Report.AddParagraph(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula"]);

			// Here the base-plate group also covers ApexSingleHaunch but not CornerBasePlate; the
			// flag removes the column parameters and the column bending.
			bool bIsOnBasePlate = false;
			if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
				bIsOnBasePlate = true;

            if (!bIsOnBasePlate)
            {
                if (dN > 0)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General"]);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_General"]);
                }
            }
            else if (m_EC3Joint == EC3Joints.BasePlateCut)
            {
                if (dN > 0)
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General1"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_General1"]);
            }
            else if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                if (dN > 0)
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenApex"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_GenApex"]);
            }
            else
            {
				if (dN > 0)
					m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_BasePlate"]);
				else
					m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaNeg_BasePlate"]);
            }

            // Column geometry is listed only for joints outside that group. Its heading uses the
            // same unstiffened test that chose the unstiffened effective lengths.
            if (!bIsOnBasePlate)
            {
				if (((m_EC3Joint == EC3Joints.MomentEndPlate && m_StiffenerInspector.Stiffeners.bTopStiffeners == false && m_StiffenerInspector.Stiffeners.bBottomStiffeners == false)) || 
					(m_EC3Joint == EC3Joints.FlangeHaunch && StiffenerIndexesOnColumn.Count == 0))
                    m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam"]);
                else
                    m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_Stiff"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.n), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e1"], IndividualBoltRows.e1), ParagraphStatus.kNormal);
                m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);
            }
            else
            {
                m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);
            }

            #region Geom. params. for the end post or the anchor bolts
            // Circular tube plates list m, e, ex and mx; rectangular ones list the three mArray
            // values from ComputeEffectiveLengths_EndPlate in place of m.
            if (m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                if (m_bCircularPlate)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_mx"], IndividualBoltRows.mx_pl), ParagraphStatus.kNormal);
                }
                else
                {
                    for (int i = 0; i < IndividualBoltRows.mArray.Length; i++)
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_mArray"], i.ToString(), IndividualBoltRows.mArray[i]), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.kNormal);
                }
            }
            else
            {
                // Extension parameters are listed only when NumberOfOuterBolts[0] counts rows
                // above; the parameters for the rows in between follow in every non-tube case.
                if (NumberOfOuterBolts[0] != 0)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_ExtensionAbove"], ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.nx_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ex"], IndividualBoltRows.ex_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_mx"], IndividualBoltRows.mx_pl), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_w"], IndividualBoltRows.w_pl), ParagraphStatus.kNormal);
                }
                if (m_EC3Joint == EC3Joints.BasePlateCut)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_BetweenCol"], ParagraphStatus.kNormal);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Between"], ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], IndividualBoltRows.m_pl), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], IndividualBoltRows.e_pl), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_emin"], IndividualBoltRows.emin_b_pl), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_n"], IndividualBoltRows.n_pl), ParagraphStatus.kNormal);
            }
            #endregion 

            // Fills the prying and on-extension flags per row from the end-plate m, mx and Leff1.
            // The flags are exposed through IsDevelopedPryingEffect and IsOnExtension and are not
            // read by this method.
            ComputePryingArray(dM, dN, IndividualBoltRows.m_pl, IndividualBoltRows.mx_pl, IndividualBoltRows.dLeff1_endPlate);

            // Adds an explanatory message when the caller flagged more than two outside bolts.
            if (m_bMoreThanTwoOutSideBolts)
            {
                m_Report.AddParagraph("", ParagraphStatus.kNormal);
                String sMessage = Prompts.Instance["JDesignTensionResistanceMessage1"] + " " + Prompts.Instance["JDesignTensionResistanceMessage2"];
                m_Report.AddParagraph(sMessage, ParagraphStatus.kNormal);
            }

            // First pass: computes and reports the resistances of each active row; rows skipped
            // here keep zero in th, cp, tbp and m_dFtrEpRd.
            for (int i = 1; i < IndividualBoltRows.dHr.Length; i++)
			{
				if (IndividualBoltRows.dFtrEd[i] > 0 || m_bContinueVerification)
				{
					m_Report.AddParagraph("", ParagraphStatus.kNormal);
					if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
                    else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                        m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
                    else 
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

                    #region Effective lengths
					if (!bIsOnBasePlate)
                    {
						if ((m_EC3Joint == EC3Joints.MomentEndPlate && m_StiffenerInspector.Stiffeners.bTopStiffeners == false && m_StiffenerInspector.Stiffeners.bBottomStiffeners == false) || 
							(m_EC3Joint == EC3Joints.FlangeHaunch && StiffenerIndexesOnColumn.Count == 0))
                            m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen"], ParagraphStatus.kNormal);
                        else
                            m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_Stiff"], ParagraphStatus.kNormal);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], IndividualBoltRows.dLeff1[i]), ParagraphStatus.kNormal);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], IndividualBoltRows.dLeff2[i]), ParagraphStatus.kNormal);
                    }
                    m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_EndPlate"], ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], IndividualBoltRows.dLeff1_endPlate[i]), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], IndividualBoltRows.dLeff2_endPlate[i]), ParagraphStatus.kNormal); 
                    #endregion

					// Reporting mode (bOnlyComputeVals false), so stiffener resistances stored
					// during the fill are added where the stored demands allow. Apex joints and
					// plain and tube base plates get 1.0.
					th[i] = ComputeDesignTensionResistance_ColumnTension(i, dgammaM0, IndividualBoltRows.dLeff1, IndividualBoltRows.dLeff2, i.ToString(), false);

					if (!bIsOnBasePlate)
					{
						// Column flange bending is computed only outside the base-plate group;
						// elsewhere cp stays 0, which is why those joint kinds use other minimum
						// formulas below.
						cp[i] = ComputeDesignTensionResistance_ColumnBending(IndividualBoltRows.m, dM, dN, IndividualBoltRows.mx_pl, IndividualBoltRows.n,
								i, IndividualBoltRows.dLeff1, IndividualBoltRows.dLeff2, i.ToString());
					}

                    // Individual mode, so the row can be treated as on the extension depending on
                    // its depth from the top.
                    m_dFtrEpRd[i] = ComputeDesignTensionResistance_EndPlateBending(dM, dN, IndividualBoltRows.m_pl, IndividualBoltRows.mx_pl, IndividualBoltRows.n_pl,
                            IndividualBoltRows.nx_pl, i, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString(), true);

                    // Beam web tension applies to every row of an apex joint, and elsewhere only
                    // to rows below NumberOfOuterBolts[0]. Rows at or above that count get
                    // double.MaxValue, so they drop out of the minimum.
                    if (m_EC3Joint == EC3Joints.ApexSingleHaunch)                    
                        tbp[i] = ComputeDesignTensionResistance_BeamTension(i, dgammaM0, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString());
                    else
                    {
                        if (i > m_NumberOfOuterBolts[0])
                            tbp[i] = ComputeDesignTensionResistance_BeamTension(i, dgammaM0, IndividualBoltRows.dLeff1_endPlate, IndividualBoltRows.dLeff2_endPlate, i.ToString());
                        else
                            tbp[i] = double.MaxValue;
                    }
                    // Records the smaller end-plate length of an active row; inactive rows record
                    // 0.
                    m_dMinLeff_plate[i] = Math.Min(IndividualBoltRows.dLeff1_endPlate[i], IndividualBoltRows.dLeff2_endPlate[i]);

				}
				else
				{
					m_dMinLeff_plate[i] = 0;					
				}
				// The smaller column length is recorded for every row, whether active or not.
				m_dMinLeff_col[i] = Math.Min(IndividualBoltRows.dLeff1[i], IndividualBoltRows.dLeff2[i]);
			}

			m_Report.AddParagraph("", ParagraphStatus.kNormal);

			// Second pass: reports the demand formula and compares each active row's demand with
			// its governing resistance.
			for (int i = 1; i < IndividualBoltRows.dHr.Length; i++)
			{
				if (IndividualBoltRows.dFtrEd[i] > 0 || m_bContinueVerification)
				{
					if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
						m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
                    else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                        m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
					else
						m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula3"], i.ToString(), i.ToString()));
					// The sign only picks the text shown; the demand itself was fixed during the
					// fill.
					string sign = (dN > 0) ? "+" : "-";

					if (!bIsOnBasePlate)
					{
						// Rows below the outer rows show all four resistances; rows above use a
						// formula without beam web tension.
						if (!double.Equals(tbp[i], double.MaxValue))
						{
							string fullSentence = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"],
							i.ToString(), sign);
							fullSentence += GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula5"],
							i.ToString(), i.ToString(), i.ToString(), i.ToString());
							m_Report.AddParagraph(fullSentence);
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals2"],
								m_BoltPattern.nh, Math.Abs(dM), IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, sign, Math.Abs(dN),
								m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, th[i], cp[i], m_dFtrEpRd[i], tbp[i]), ParagraphStatus.kNormal);
							// Governing resistance: the least of column web tension, column
							// bending, end-plate bending and beam web tension.
							m_dFtrRd[i] = Math.Min(Math.Min(th[i], cp[i]), Math.Min(m_dFtrEpRd[i], tbp[i]));
						}
						else
						{
							string fullSentence = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"],
									i.ToString(), sign);
							fullSentence += GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula2"],
									i.ToString(), i.ToString(), i.ToString());
							m_Report.AddParagraph(fullSentence);
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals1"],
									m_BoltPattern.nh, Math.Abs(dM), IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, sign, Math.Abs(dN),
									m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, th[i], cp[i], m_dFtrEpRd[i]), ParagraphStatus.kNormal);

							// tbp is double.MaxValue here, so the minimum is in effect taken over
							// the other three.
							m_dFtrRd[i] = Math.Min(Math.Min(th[i], cp[i]), Math.Min(m_dFtrEpRd[i], tbp[i]));
						}
					}
                    else if (m_EC3Joint == EC3Joints.BasePlateCut)
                    {
                        string fullSentence = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), sign);
                        fullSentence += GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula6"],
                            i.ToString(), i.ToString());
                        m_Report.AddParagraph(fullSentence);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals4"],
                            m_BoltPattern.nh, Math.Abs(dM), IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, sign, Math.Abs(dN),
                            m_nNumberOfIdenticalConnObjs, m_BoltPattern.nv * m_BoltPattern.nh, m_dFtrEpRd[i], th[i]), ParagraphStatus.kNormal);

                        // Cut base plates are governed by end-plate bending or by the column web
                        // tension built from the special width in
                        // EffectiveWidthOfColumnWebInTension.
                        m_dFtrRd[i] = Math.Min(m_dFtrEpRd[i], th[i]);
                    }
                    else if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
                    {
                        string fullSentence = GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), sign);
                        fullSentence += GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula4"], i.ToString(),i.ToString());
                        m_Report.AddParagraph(fullSentence);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals4"],
                            m_BoltPattern.nh, Math.Abs(dM), IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, sign, Math.Abs(dN),
                            m_nNumberOfIdenticalConnObjs, IndividualBoltRows.nNht, m_dFtrEpRd[i], tbp[i]), ParagraphStatus.kNormal);
                        // Apex joints are governed by end-plate bending or beam web tension.
                        m_dFtrRd[i] = Math.Min(m_dFtrEpRd[i], tbp[i]);
                    }
                    else
                    {
                        string fullSentence =  GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula1"], i.ToString(), sign);
                        fullSentence += GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula3"], i.ToString());
                        m_Report.AddParagraph(fullSentence);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_Formula_Vals3"], 
                            m_BoltPattern.nh, Math.Abs(dM), IndividualBoltRows.dHr[i], m_BoltPattern.nh, IndividualBoltRows.dHr_sum, sign, Math.Abs(dN), 
                            m_nNumberOfIdenticalConnObjs, m_BoltPattern.nv * m_BoltPattern.nh, m_dFtrEpRd[i]), ParagraphStatus.kNormal);

                        // The remaining kinds, plain and tube base plates, are governed by
                        // end-plate bending alone.
                        m_dFtrRd[i] = m_dFtrEpRd[i];
                    }

					// Checked against the demand from the fill step, which can be negative when
					// m_bContinueVerification forced the row in.
					checkState |= m_Report.Inequality("Inequality_Force", IndividualBoltRows.dFtrEd[i], m_dFtrRd[i]);
				}
			}
			return checkState;
		}

		/// <summary>
		/// Prepares the group check. It flags compressed rows and builds every run of two or more
		/// consecutive rows from nStartIndex to nv − NumberOfOuterBolts[1]. It drops runs that hold
		/// both a column-side and an end-plate-side inner stiffener, then computes group geometry
		/// and effective lengths for each remaining run. It sets bSkipCheck and returns early
		/// whenever no usable run remains.
		/// </summary>
		private void Fill_GroupOfBoltRowsData(double dN, double dM, double[] dFtrEd, ref GroupOfBoltRowsData BoltRowsData)
		{
			BoltRowsData.bSkipCheck = false;
			// Tube and cut base plates are skipped before any grouping.
			if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
			{
				BoltRowsData.bSkipCheck = true;
				return;
			}

			double dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

			int counterIsZero = 0;
			// bIgnoredBoltRow[i] is true for rows with a negative demand; index 0 stays false and
			// unused.
			BoltRowsData.bIgnoredBoltRow = new bool[dFtrEd.Length];
			for (int i = 1; i < dFtrEd.Length; i++)
			{
				if (dFtrEd[i] < 0.0)
				{
					BoltRowsData.bIgnoredBoltRow[i] = true;
					counterIsZero++;
				}
				else
					BoltRowsData.bIgnoredBoltRow[i] = false;
			}

			// no rows
			if (dFtrEd.Length - 1 == counterIsZero)
			{
				// Every row is compressed, so there is nothing to group.
				BoltRowsData.bSkipCheck = true;
				return;
			}
			// only 1 row
			if (dFtrEd.Length - 1 - counterIsZero == 1)
			{
				// Exactly one row in tension; for example, four rows with three negative demands
				// give 5 − 1 − 3 = 1 and stop here.
				BoltRowsData.bSkipCheck = true;
				return;
			}

			// Rows are numbered from 1, and l removes NumberOfOuterBolts[1] rows from the bottom
			// of the range.
			BoltRowsData.nStartIndex = 1;
			int num = 2;
			int k = 0;
			int l = NumberOfOuterBolts[1];
			// Determination of the "combinations" number
			BoltRowsData.nArrayDimension = 1;
			// nArrayDimension becomes 1 + 2 + … + (U − 1), with U = nv − l − nStartIndex + 1; that
			// is the number of runs of length two or more among U rows. For example, nv = 4 and l
			// = 0 give U = 4 and 1 + 2 + 3 = 6.
			for (int i = 2; i < m_BoltPattern.nv - l - BoltRowsData.nStartIndex + 1; i++)
			{
				BoltRowsData.nArrayDimension = BoltRowsData.nArrayDimension + i;
			}

			BoltRowsData.nRowsIndexes = new int[BoltRowsData.nArrayDimension][];
			int firstbone = BoltRowsData.nStartIndex;
			// With fewer than two rows in range, no run can be built.
			if (num > m_BoltPattern.nv - l - BoltRowsData.nStartIndex + 1)
			{
				BoltRowsData.bSkipCheck = true;
				return;
			}
			// Generates the runs by length, then by start. With U = 4 it yields [1,2], [2,3],
			// [3,4], [1,2,3], [2,3,4] and [1,2,3,4], exactly nArrayDimension entries. The run
			// length grows once the next run would pass row nv − l.
			while (num <= m_BoltPattern.nv - l - BoltRowsData.nStartIndex + 1)
			{
				int counter2 = 0;
				BoltRowsData.nRowsIndexes[k] = new int[num];
				for (int i = firstbone; i < firstbone + num; i++)
					BoltRowsData.nRowsIndexes[k][counter2++] = i;
				k++;

				if (firstbone == m_BoltPattern.nv - l || firstbone + num > m_BoltPattern.nv - l)
				{
					firstbone = BoltRowsData.nStartIndex;
					num++;
				}
				else
					firstbone++;
			}

			// avoid combinations with upper and inner stiffener
			int[][] auxnRowsIndexes = new int[BoltRowsData.nRowsIndexes.Length][];
			int counter3 = 0;
			for (int i = 0; i < BoltRowsData.nRowsIndexes.Length; i++)
			{
				// A run is kept unless it has an inner stiffener on both the column side (0) and
				// the end-plate side (1). For cut, plain and apex joints side 0 always reports
				// true, so only the end-plate side decides.
				if (!ContainsAnInnerStiffener(BoltRowsData.nRowsIndexes[i], 0) || !ContainsAnInnerStiffener(BoltRowsData.nRowsIndexes[i], 1))
					auxnRowsIndexes[counter3++] = BoltRowsData.nRowsIndexes[i];
			}

			// The kept runs are copied into a right-sized array, and nArrayDimension is reset to
			// their count.
			BoltRowsData.nRowsIndexes = new int[counter3][];

			for (int i = 0; i < counter3; i++)
				BoltRowsData.nRowsIndexes[i] = auxnRowsIndexes[i];
			BoltRowsData.nArrayDimension = counter3;

			// No run is left after filtering, so the group check is skipped.
			if (counter3 == 0)
			{
				BoltRowsData.bSkipCheck = true;
				return;
			}

			// A single remaining run that contains a compressed row is skipped as well; with
			// several runs, the check skips the compressed ones one by one.
			if (BoltRowsData.nArrayDimension == 1 && ContainsIgnoredBolt(BoltRowsData.nRowsIndexes[0], BoltRowsData.bIgnoredBoltRow))
				BoltRowsData.bSkipCheck = true;

            // Group mode, so the column call also fills p_Col through computePDistances.
            ComputeGeometricalParameters4Column(false, out BoltRowsData.m, out BoltRowsData.e, out BoltRowsData.emin, out BoltRowsData.n, out BoltRowsData.e1, out BoltRowsData.p_Col);
            // Reads GroupOfBoltRows, which is the same struct as BoltRowsData when called from
            // Check, and resets bColumnEndCase for the group lengths that follow.
            if ((GroupOfBoltRows.e1 < 2 * GroupOfBoltRows.m + 0.625 * GroupOfBoltRows.e) || (Math.Abs(GroupOfBoltRows.e1 - 2 * GroupOfBoltRows.m - 0.625 * GroupOfBoltRows.e) < 0.0001))
            {
                bColumnEndCase = true;
            }
            else
            {
                bColumnEndCase = false;
            }
			// above for column
            // below for extension
            ComputeGeometricalParameters4EndPlate(out BoltRowsData.m_pl, out BoltRowsData.e_pl, out BoltRowsData.emin_pl, out BoltRowsData.nx_pl, out BoltRowsData.ex_pl, out BoltRowsData.mx_pl, out BoltRowsData.w_pl, out BoltRowsData.emin_b_pl, out BoltRowsData.n_pl, out BoltRowsData.p_Plt);

			// Determination of the effective lenghts for each combination
			BoltRowsData.dLeff1 = new double[BoltRowsData.nArrayDimension];
			BoltRowsData.dLeff2 = new double[BoltRowsData.nArrayDimension];
			BoltRowsData.dLeff1_endPlate = new double[BoltRowsData.nArrayDimension];
			BoltRowsData.dLeff2_endPlate = new double[BoltRowsData.nArrayDimension];

			// Each run gets summed column and end-plate effective lengths; the arrays allocated
			// just above are replaced by these out arguments.
			ComputeEffectiveLengths_Column_Group(BoltRowsData.p_Col, BoltRowsData.m, BoltRowsData.e, BoltRowsData.e1, BoltRowsData.nRowsIndexes,
					out BoltRowsData.dLeff1, out BoltRowsData.dLeff2);
			ComputeEffectiveLengths_EndPlate_Group(BoltRowsData.p_Plt, BoltRowsData.m_pl, BoltRowsData.e_pl, BoltRowsData.nRowsIndexes, 
					out BoltRowsData.dLeff1_endPlate, out BoltRowsData.dLeff2_endPlate);

			// This is for the column flange
			bool bIsOnStar_Ignored = ContainsIgnoredBolt(BoltRowsData.nRowsIndexes[0], BoltRowsData.bIgnoredBoltRow);

			// Value-only column web tension for the first run, labelled for example 1-2; that
			// label stores Ft12WcRd for the stiffener check. It is skipped when the first run
			// contains a compressed row.
			if (!bIsOnStar_Ignored)
			{
				string strSub = "";
				for (int i = 0; i < BoltRowsData.nRowsIndexes[0].Length; i++)
				{
					if (i != BoltRowsData.nRowsIndexes[0].Length - 1)
						strSub = strSub + BoltRowsData.nRowsIndexes[0][i].ToString() + "-";
					else
						strSub += BoltRowsData.nRowsIndexes[0][i].ToString();
				}
				ComputeDesignTensionResistance_ColumnTension(0, dgammaM0, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, strSub, true);
			}
		}

        /// <summary>
        /// Reports group geometry, then loops twice over the runs without compressed rows. The
        /// first loop computes the column web tension, column bending, end-plate bending and beam
        /// web tension allowed for the joint kind, using double.MaxValue where one does not apply.
        /// The second loop sums the run's row demands and checks the sum against the governing
        /// minimum.
        /// </summary>
        private CheckState GroupOfBoltRowsCheck(double dN, double dM, double[] dFtrEd)
        {
            CheckState checkState = CheckState.kOK;
            if (GroupOfBoltRows.bSkipCheck)
                return checkState;

			// Unlike the individual check, this set omits TubeBasePlate, which never reaches this
			// point because the fill marks it skipped.
			bool bIsOnBasePlate = false;
			if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
				bIsOnBasePlate = true;

			// nFirstBoltIndex counts the rows whose depth from the top edge is below top offset
			// [2]. For example, gaps [40,80,…] and an offset of 100 give 1, since 40 < 100 but 120
			// ≥ 100. Runs touching such a row skip the end-plate and beam web resistances.
			int nFirstBoltIndex = 0;
			double dTmpOffsetTop = 0;
			int j = 0;
			for (j = 0; j < m_BoltPattern.IntermedDistRows.Length; j++)
			{
				dTmpOffsetTop += m_BoltPattern.IntermedDistRows[j];
				if (dTmpOffsetTop >= m_BoltVerticalTopOffset[2])
					break;
				else
					nFirstBoltIndex++;
			}
            
            double dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate ||
                m_EC3Joint == EC3Joints.CornerBasePlate)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_GroupTensionResistanceForAnchors"]);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheck_GroupTensionResistance"]);
            }
			m_Report.AddParagraph(Prompts.Instance["JCheck_IndividualTensionResistance_GeneralFormula2"]);

            if (!bIsOnBasePlate)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General2"]);
            }
            else if (m_EC3Joint == EC3Joints.BasePlateCut)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_General3"]);                
            }
            else if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenApex1"]);
            }
            else
            {
				m_Report.AddParagraph(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos_GenBasePlate"]);
            }

			// If endplate is fairly extended, flange bending is calculated also for the column..
			int dim = GroupOfBoltRows.p_Col.Length;
			// Number of p values listed: the p_Col length, or for flange haunches the individual
			// dHr length.
			if (m_EC3Joint == EC3Joints.FlangeHaunch)
				dim = IndividualBoltRows.dHr.Length;

			if (!bIsOnBasePlate)
            {
				if ((m_EC3Joint == EC3Joints.MomentEndPlate && m_StiffenerInspector.Stiffeners.bTopStiffeners == false && m_StiffenerInspector.Stiffeners.bBottomStiffeners == false) || 
					(m_EC3Joint == EC3Joints.FlangeHaunch && StiffenerIndexesOnColumn.Count == 0))
                    m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam"]);
                else
                    m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_Stiff"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], GroupOfBoltRows.m), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], GroupOfBoltRows.e), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_emin"], GroupOfBoltRows.emin), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_n"], GroupOfBoltRows.n), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e1"], GroupOfBoltRows.e1), ParagraphStatus.kNormal);
				// Lists p_Col from nStartIndex onward, with each row number as its label.
				for (int counter = GroupOfBoltRows.nStartIndex; counter < dim; counter++)
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_p"], counter.ToString(), GroupOfBoltRows.p_Col[counter]), ParagraphStatus.kNormal);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_GeomParam_EndPlate"]);
            if (m_EC3Joint == EC3Joints.BasePlateCut)
                m_Report.AddParagraph(Prompts.Instance["JCheck_BetweenCol"], ParagraphStatus.kNormal);
            else
                m_Report.AddParagraph(Prompts.Instance["JCheck_Between"], ParagraphStatus.kNormal);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_m"], GroupOfBoltRows.m_pl), ParagraphStatus.kNormal);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_e"], GroupOfBoltRows.e_pl), ParagraphStatus.kNormal);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_emin"], GroupOfBoltRows.emin_b_pl), ParagraphStatus.kNormal);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_n"], GroupOfBoltRows.n_pl), ParagraphStatus.kNormal);
            for (int counter = GroupOfBoltRows.nStartIndex; counter < dim; counter++)
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_p"], counter.ToString(), GroupOfBoltRows.p_Plt[counter]), ParagraphStatus.kNormal);

            // Resistance arrays per run; runs skipped below keep 0.
            double[] Ft12Rd_c = new double[GroupOfBoltRows.nArrayDimension];
            double[] Ft12Rd_b_c = new double[GroupOfBoltRows.nArrayDimension];
            double[] Ft12Rd_bpl_c = new double[GroupOfBoltRows.nArrayDimension];
            double[] Ft12Rd_th_c = new double[GroupOfBoltRows.nArrayDimension];

			for (int counter = 0; counter < GroupOfBoltRows.nArrayDimension; counter++)
			{
				bool bIsOnStar_Ignored = false;
				// Runs with a compressed row are neither reported nor computed.
				bool bIsOnStar_Ignored2 = ContainsIgnoredBolt(GroupOfBoltRows.nRowsIndexes[counter], GroupOfBoltRows.bIgnoredBoltRow);
				if (!bIsOnStar_Ignored2)
				{
					m_Report.AddParagraph("", ParagraphStatus.kNormal);
					string nRowsIndexes = "";
					for (int counter2 = 0; counter2 < GroupOfBoltRows.nRowsIndexes[counter].Length; counter2++)
					{
						if (counter2 != GroupOfBoltRows.nRowsIndexes[counter].Length - 1)
							nRowsIndexes = nRowsIndexes + GroupOfBoltRows.nRowsIndexes[counter][counter2].ToString() + "-";
						else
							nRowsIndexes += GroupOfBoltRows.nRowsIndexes[counter][counter2].ToString();

						// Any row at or before nFirstBoltIndex marks the run as reaching above the
						// top offset.
						if (GroupOfBoltRows.nRowsIndexes[counter][counter2] <= nFirstBoltIndex)
							bIsOnStar_Ignored = true;
					}

					// Cut, plain and apex joints ignore that mark.
					if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
						bIsOnStar_Ignored = false;
					
					if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRows_n"], nRowsIndexes));
                    else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                        m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolts_n"], nRowsIndexes));
					else
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRows_n"], nRowsIndexes));

					// Column effective lengths are shown for moment end plates, and for flange
					// haunches when the run has no inner column stiffener.
					if (m_EC3Joint == EC3Joints.MomentEndPlate || 
						(m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 0)))
					{
                        if ((m_EC3Joint == EC3Joints.MomentEndPlate && m_StiffenerInspector.Stiffeners.bTopStiffeners == false && m_StiffenerInspector.Stiffeners.bBottomStiffeners == false) ||
                            (m_EC3Joint == EC3Joints.FlangeHaunch && StiffenerIndexesOnColumn.Count == 0) )
                            m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen"], ParagraphStatus.kNormal);
                        else
                            m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_Stiff"], ParagraphStatus.kNormal);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], GroupOfBoltRows.dLeff1[counter]), ParagraphStatus.kNormal);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], GroupOfBoltRows.dLeff2[counter]), ParagraphStatus.kNormal);
                    }

					// End-plate lengths are listed for moment end plates and cut base plates whose
					// run is not marked, for flange haunches without an end-plate inner stiffener,
					// for apex joints, and for plain base plates with no end-plate stiffener row
					// in the run.
					if (m_EC3Joint == EC3Joints.MomentEndPlate && !bIsOnStar_Ignored
						|| (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 1))
						|| (m_EC3Joint == EC3Joints.BasePlateCut && !bIsOnStar_Ignored)
						|| m_EC3Joint == EC3Joints.ApexSingleHaunch
						|| (m_EC3Joint == EC3Joints.BasePlate && !ContainesAColumnFlange(GroupOfBoltRows.nRowsIndexes[counter])))
					{
						
						m_Report.AddParagraph(Prompts.Instance["JCheck_EffLen_EndPlate"], ParagraphStatus.kNormal);
						// A run containing rows above the flange has double.MaxValue lengths from
						// ComputeEffectiveLengths_EndPlate_Group and is reported as not
						// calculated.
						if ((Math.Abs(GroupOfBoltRows.dLeff1_endPlate[counter] - double.MaxValue) > 0.01)
							&& (Math.Abs(GroupOfBoltRows.dLeff2_endPlate[counter] - double.MaxValue) > 0.01))
						{
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff1_Formula"], GroupOfBoltRows.dLeff1_endPlate[counter]), ParagraphStatus.kNormal);
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EffLenLeff2_Formula"], GroupOfBoltRows.dLeff2_endPlate[counter]), ParagraphStatus.kNormal);
						}
						else
						{
							m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
						}
					}

					// Column web tension for moment end plates, cut base plates, and flange
					// haunches without an inner column stiffener in the run; otherwise
					// double.MaxValue marks it as not applicable.
					if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut || 
						(m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 0)))
						Ft12Rd_th_c[counter] = ComputeDesignTensionResistance_ColumnTension(counter, dgammaM0, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, nRowsIndexes, false);
					else
						Ft12Rd_th_c[counter] = double.MaxValue;

					// Column flange bending uses the same test, without the cut base plate.
					if (m_EC3Joint == EC3Joints.MomentEndPlate ||
						(m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 0)))
					{
						Ft12Rd_c[counter] = ComputeDesignTensionResistance_ColumnBending(GroupOfBoltRows.m, dM, dN, GroupOfBoltRows.mx_pl, GroupOfBoltRows.n,
								counter, GroupOfBoltRows.dLeff1, GroupOfBoltRows.dLeff2, nRowsIndexes);
					}
					else
						Ft12Rd_c[counter] = double.MaxValue;

					// For runs reaching above the top offset, the end-plate and beam web values
					// stay at 0.
					if (!bIsOnStar_Ignored)
					{
						if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch
						|| (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 1))
						|| (m_EC3Joint == EC3Joints.BasePlate && !ContainesAColumnFlange(GroupOfBoltRows.nRowsIndexes[counter])))
						{
							// Group mode (last argument false), so no extension test is made; the
							// row count of the label sets how many rows of bolts the T-stub uses.
							Ft12Rd_b_c[counter] = ComputeDesignTensionResistance_EndPlateBending(dM, dN, GroupOfBoltRows.m_pl, GroupOfBoltRows.mx_pl, GroupOfBoltRows.n_pl,
									GroupOfBoltRows.nx_pl, counter, GroupOfBoltRows.dLeff1_endPlate, GroupOfBoltRows.dLeff2_endPlate, nRowsIndexes, false);
						}
						else
							Ft12Rd_b_c[counter] = double.MaxValue;

						// Beam web tension for moment end plates, apex joints, and flange haunches
						// without an end-plate inner stiffener.
						if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.ApexSingleHaunch
                            || (m_EC3Joint == EC3Joints.FlangeHaunch && !ContainsAnInnerStiffener(GroupOfBoltRows.nRowsIndexes[counter], 1)))
							Ft12Rd_bpl_c[counter] = ComputeDesignTensionResistance_BeamTension(counter, dgammaM0, GroupOfBoltRows.dLeff1_endPlate, GroupOfBoltRows.dLeff2_endPlate, nRowsIndexes);
						else
							Ft12Rd_bpl_c[counter] = double.MaxValue;
					}
				}
			}

			m_Report.AddParagraph("", ParagraphStatus.kNormal);
			// Second loop: rebuilds the run label and the top-offset mark, sums the run's row
			// demands and checks them.
			for (int counter = 0; counter < GroupOfBoltRows.nArrayDimension; counter++)
			{
				bool bIsOnStar_Ignored = false;
				bool bIsOnStar_Ignored2 = ContainsIgnoredBolt(GroupOfBoltRows.nRowsIndexes[counter], GroupOfBoltRows.bIgnoredBoltRow);
				if (!bIsOnStar_Ignored2)
				{
					// dFtr1Rd_c collects the summed demand of the run's rows; for example, run 2-3
					// adds dFtrEd[2] + dFtrEd[3].
					double dFtr1Rd_c = 0.0;
					string nRowsIndexes = "";
					for (int counter2 = 0; counter2 < GroupOfBoltRows.nRowsIndexes[counter].Length; counter2++)
					{
						if (counter2 != GroupOfBoltRows.nRowsIndexes[counter].Length - 1)
							nRowsIndexes = nRowsIndexes + GroupOfBoltRows.nRowsIndexes[counter][counter2].ToString() + "-";
						else
							nRowsIndexes += GroupOfBoltRows.nRowsIndexes[counter][counter2].ToString();

						if (GroupOfBoltRows.nRowsIndexes[counter][counter2] <= nFirstBoltIndex)
							bIsOnStar_Ignored = true;

						// dFtrEd element could not represent a bolt
						if (dFtrEd.Length > GroupOfBoltRows.nRowsIndexes[counter][counter2])
							dFtr1Rd_c += dFtrEd[GroupOfBoltRows.nRowsIndexes[counter][counter2]];
					}

					if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
						m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRows_n"], nRowsIndexes));
                    else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
                        m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_AnchorBolts_n"], nRowsIndexes));
					else
						m_Report.AddSubSection(GenericString.Format(Prompts.Instance["JCheck_BoltRows_n"], nRowsIndexes));

					// Cut plates take min(web tension, end-plate bending) and apex joints take
					// min(end-plate bending, beam web tension). Plain base plates take end-plate
					// bending alone, and only if it was computed.
					if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
					{
						if (m_EC3Joint == EC3Joints.BasePlateCut)
						{
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6"],
									nRowsIndexes, nRowsIndexes));
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"],
									dFtr1Rd_c, Ft12Rd_th_c[counter], Ft12Rd_b_c[counter]), ParagraphStatus.kNormal);						
							checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Math.Min(Ft12Rd_th_c[counter], Ft12Rd_b_c[counter]));
						}
						else if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
						{
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6Apex"],
								nRowsIndexes, nRowsIndexes));
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"],
								dFtr1Rd_c, Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter]), ParagraphStatus.kNormal);
							checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Math.Min(Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter]));
						}
						else
						{
                            if (Math.Abs(Ft12Rd_b_c[counter] - double.MaxValue) > 0.01)
                            {
                                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos6BasePlate"], nRowsIndexes));
                                checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Ft12Rd_b_c[counter]);
                            }
                            else
                            {
                                m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
                            }
						}
					}
					else
					{
						// For the other joints, when both end-plate-side values exist and the run
						// is not marked, all four resistances govern if the column ones apply;
						// otherwise only the two end-plate-side ones do.
						if (!bIsOnStar_Ignored && !double.Equals(Ft12Rd_b_c[counter], double.MaxValue) && !double.Equals(Ft12Rd_bpl_c[counter], double.MaxValue))
						{
							if (!double.Equals(Ft12Rd_th_c[counter], double.MaxValue) && !double.Equals(Ft12Rd_c[counter], double.MaxValue))
							{
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos4"],
									nRowsIndexes, nRowsIndexes, nRowsIndexes, nRowsIndexes));
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos4_Vals"],
									dFtr1Rd_c, Ft12Rd_th_c[counter], Ft12Rd_c[counter], Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter]), ParagraphStatus.kNormal);
								checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Math.Min(Math.Min(Ft12Rd_th_c[counter], Ft12Rd_c[counter]), Math.Min(Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter])));
							}
							else
							{
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos5"],
									nRowsIndexes, nRowsIndexes));
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"],
									dFtr1Rd_c, Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter]), ParagraphStatus.kNormal);
								checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Math.Min(Ft12Rd_b_c[counter], Ft12Rd_bpl_c[counter]));
							}
						}
						else if (bIsOnStar_Ignored || (double.Equals(Ft12Rd_b_c[counter], double.MaxValue) && double.Equals(Ft12Rd_bpl_c[counter], double.MaxValue)))
						{
							// Otherwise the column values alone govern, provided both apply.
							if (!double.Equals(Ft12Rd_th_c[counter], double.MaxValue) && !double.Equals(Ft12Rd_c[counter], double.MaxValue))
							{
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3"],
									nRowsIndexes, nRowsIndexes));
								m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckIndividualTensionResistance_FormulaPos3_Vals"],
									dFtr1Rd_c, Ft12Rd_th_c[counter], Ft12Rd_c[counter]), ParagraphStatus.kNormal);
								checkState |= m_Report.Inequality("Inequality_Force", dFtr1Rd_c, Math.Min(Ft12Rd_th_c[counter], Ft12Rd_c[counter]));
							}
							else
							{
								m_Report.AddParagraph(Prompts.Instance["VerificationRatio_NotCalculated"]);
							}
						}
					}

					// The demand of run 1-2 is passed to the stiffener check.
					if (nRowsIndexes == "1-2")
						StiffenerInspector.Ft12Ed = dFtr1Rd_c;
				}
			}

			return checkState;
		}

        /// <summary>
        /// Sums per-row column effective lengths over each run. The first and last rows of a run
        /// take end-row values, inner rows take 2p and p. dLeff1 adds the smaller of the circular
        /// and non-circular lengths per row, dLeff2 only the non-circular one. For example, run
        /// [1,2,3] with m 30, e 40, p [_,40,80,40] and no end case gives 105 + 80 + 105 = 290 for
        /// both.
        /// </summary>
        private void ComputeEffectiveLengths_Column_Group(double[] dP, double dM, double dE, double dE1, int[][] nRowsIndexes,
            out double[] dLeff1, out double[] dLeff2)
        {
            int dim = nRowsIndexes.Length;
            dLeff1 = new double[dim];
            dLeff2 = new double[dim];

            // Apex joints and plain base plates get all-zero lengths.
            if ((m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.BasePlate))
            {
                return;
            }

            // Same unstiffened test as in the individual fill, with cut base plates added.
            if ((m_EC3Joint == EC3Joints.MomentEndPlate && m_StiffenerInspector.Stiffeners.bTopStiffeners == false && m_StiffenerInspector.Stiffeners.bBottomStiffeners == false) || 
				(m_EC3Joint == EC3Joints.FlangeHaunch && this.StiffenerIndexesOnColumn.Count == 0) ||
                (m_EC3Joint == EC3Joints.BasePlateCut)) 
            {
                for (int i = 0; i < dim; i++)
                {
                    double tmpLeff0 = 0;
                    double tmpLeff1 = 0;
                    double Leff1 = 0;
                    double Leff2 = 0;

                    for (int j = 0; j < nRowsIndexes[i].Length; j++)
                    {
                        // Table 6.6 - EN 1993-1-8: Equivalent lenght for the individual bolt row
                        // Unstiffened case

                        if (nRowsIndexes[i][j] == 1 && j == 0)
                        {
                            // Row 1 at the head of a run uses the end-case limits through e1 when
                            // bColumnEndCase is set.
                            if (bColumnEndCase)
                            {
                                tmpLeff0 = Math.Min(Math.PI * dM + dP[1], 2 * dE1 + dP[1]);
                                tmpLeff1 = Math.Min(2 * dM + 0.625 * dE + 0.5 * dP[1], dE1 + 0.5 * dP[1]);
                            }
                            else
                            {
                                tmpLeff0 = Math.PI * dM + dP[1];
                                tmpLeff1 = (2 * dM + 0.625 * dE + 0.5 * dP[1]);
                            }
                        }
                        else if (j == 0 || j == nRowsIndexes[i].Length - 1)
                        {
                            tmpLeff0 = Math.PI * dM + dP[nRowsIndexes[i][j]];
                            tmpLeff1 = (2 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]]);
                        }
                        else
                        {
                            tmpLeff0 = 2 * dP[nRowsIndexes[i][j]];
                            tmpLeff1 = dP[nRowsIndexes[i][j]];
                        }
                        Leff1 += Math.Min(tmpLeff0, tmpLeff1);
                        Leff2 += tmpLeff1;
                    }
                    dLeff1[i] = Leff1;
                    dLeff2[i] = Leff2;
                }
            }
            else
            {
                // dAux sums the first NumberOfOuterBolts[0] gaps, and dAuxUpperPltTk adds one gap
                // more; with [0] = 1 and gaps [40,80,…] they are 40 and 120.
                double dAux = m_BoltPattern.IntermedDistRows[0];
                for (int aux = 1; aux < m_NumberOfOuterBolts[0]; aux++)
                {
                    dAux = dAux + m_BoltPattern.IntermedDistRows[aux];
                }
                double dAuxUpperPltTk = m_BoltPattern.IntermedDistRows[0];
                for (int i = 1; i <= m_NumberOfOuterBolts[0]; i++)
                {
                    dAuxUpperPltTk = dAuxUpperPltTk + m_BoltPattern.IntermedDistRows[i];
                }

                // dMd and dMdTk are the clear distances on either side of the top stiffener. Each
                // is reduced by the weld term, and dMdTk also by the top stiffener thickness. They
                // feed the α lookups below.
                double dMd = Math.Abs(m_BoltVerticalTopOffset[2] - dAux) - 0.8 * Math.Sqrt(2) * Welds.dStiffWeldThickness;
                double dMdTk = Math.Abs(dAuxUpperPltTk - m_BoltVerticalTopOffset[2]) - (m_StiffenerInspector.Stiffeners.dThicknessTop) - 0.8 * Math.Sqrt(2) * Welds.dStiffWeldThickness;

                if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut)
                {
                    for (int i = 0; i < dim; i++)
                    {
                        double tmpLeff0 = 0;
                        double tmpLeff1 = 0;
                        double Leff1 = 0;
                        double Leff2 = 0;

                        for (int j = 0; j < nRowsIndexes[i].Length; j++)
                        {
                            // The last run row equal to NumberOfOuterBolts[0], or a first row
                            // right after it, lies next to the stiffener and uses the α-based
                            // pattern.
                            if ((nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] && j == nRowsIndexes[i].Length - 1)  ||
                                (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] + 1 && j == 0))
                            {
                                double dAlpha = 0;
                                if (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0])
                                    dAlpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dMd / (dM + dE));
                                else if (nRowsIndexes[i][j] == m_NumberOfOuterBolts[0] + 1)
                                    dAlpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dMdTk / (dM + dE));
                                tmpLeff0 = Math.PI * dM + dP[nRowsIndexes[i][j]];
                                // Non-circular length for a row next to a stiffener: 0.5p + α·m −
                                // (2m + 0.625e).
                                tmpLeff1 = 0.5 * dP[nRowsIndexes[i][j]] + dAlpha * dM - (2 * dM + 0.625 * dE);
                            }
                            else if ((j == 0 && nRowsIndexes[i][j] != m_NumberOfOuterBolts[0] + 1) || (j == nRowsIndexes[i].Length - 1 && nRowsIndexes[i][j] != m_NumberOfOuterBolts[0]))
                            {
                                // Other end rows use the end-case limits through e1.
                                tmpLeff0 = Math.Min(Math.PI * dM + dP[nRowsIndexes[i][j]], 2 * dE1 + dP[nRowsIndexes[i][j]]);
                                tmpLeff1 = Math.Min(2 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]], dE1 + 0.5 * dP[nRowsIndexes[i][j]]);
                            }
                            else
                            {
                                tmpLeff0 = 2 * dP[nRowsIndexes[i][j]];
                                tmpLeff1 = dP[nRowsIndexes[i][j]];
                            }
                            Leff1 += Math.Min(tmpLeff0, tmpLeff1);
                            Leff2 += tmpLeff1;
                        }
                        dLeff1[i] = Leff1;
                        dLeff2[i] = Leff2;
                    }
                }
                else
                {
                    for (int i = 0; i < dim; i++)
                    {
                        double tmpLeff0 = 0;
                        double tmpLeff1 = 0;
                        double Leff1 = 0;
                        double Leff2 = 0;

                        for (int j = 0; j < nRowsIndexes[i].Length; j++)
                        {
                            int aux = nRowsIndexes[i][j];

                            if (j == 0 || j == nRowsIndexes[i].Length - 1)
                            {                               

                                // An end row lies next to a column stiffener when the stiffener
                                // list holds its index or the one before. With a top haunch the
                                // indices are mirrored as nv − aux and nv − aux + 1.
                                if (!StiffenerInspector.Haunch.bTopHaunch &&
                                    (StiffenerIndexesOnColumn.Contains(aux) || StiffenerIndexesOnColumn.Contains(aux - 1)) || StiffenerInspector.Haunch.bTopHaunch &&
                                     (StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - aux)) || StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - aux + 1))))
                                {
                                    // dBstn is the stiffener's stored distance, minus half its
                                    // stored thickness and minus the weld term. With stiffeners on
                                    // both sides the smaller one is kept, and a value below 1e-6
                                    // counts as absent.
                                    double dBstn = 0;

                                    if (!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(aux))
                                        dBstn = Math.Abs(StiffenerDistancesOnColumn[aux, 0]) - StiffenerDistancesOnColumn[aux, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[aux, 2];
                                    else if (StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - aux)))
                                        dBstn = Math.Abs(StiffenerDistancesOnColumn[m_BoltPattern.nv - aux, 0]) - StiffenerDistancesOnColumn[m_BoltPattern.nv - aux, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - aux, 2];

                                    if (!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(aux - 1))
                                    {
                                        double tmpBstn = Math.Abs(StiffenerDistancesOnColumn[aux - 1, 0]) - StiffenerDistancesOnColumn[aux - 1, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[aux - 1, 2];
                                        if (dBstn < 0.000001)
                                            dBstn = tmpBstn;
                                        else
                                            dBstn = Math.Min(dBstn, tmpBstn);
                                    }
                                    else if (StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - aux + 1)))
                                    {
                                        double tmpBstn = Math.Abs(StiffenerDistancesOnColumn[m_BoltPattern.nv - aux + 1, 0]) - StiffenerDistancesOnColumn[m_BoltPattern.nv - aux + 1, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - aux + 1, 2];
                                        if (dBstn < 0.000001)
                                            dBstn = tmpBstn;
                                        else
                                            dBstn = Math.Min(dBstn, tmpBstn);
                                    }

                                    // α is looked up from m/(m+e) and dBstn/(m+e).
                                    double dAlpha = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dBstn / (dM + dE));
                                    tmpLeff0 = Math.PI * dM + dP[aux];
                                    tmpLeff1 = 0.5 * dP[aux] + dAlpha * dM - (2 * dM + 0.625 * dE);
                                }
                                else
                                {
                                    tmpLeff0 = Math.Min(Math.PI * dM + dP[nRowsIndexes[i][j]], 2 * dE1 + dP[nRowsIndexes[i][j]]);
                                    tmpLeff1 = Math.Min(2 * dM + 0.625 * dE + 0.5 * dP[nRowsIndexes[i][j]], dE1 + 0.5 * dP[nRowsIndexes[i][j]]);
                                }
                            }
                            else
                            {
                                tmpLeff0 = 2 * dP[aux];
                                tmpLeff1 = dP[aux];
                            }
                            Leff1 += Math.Min(tmpLeff0, tmpLeff1);
                            Leff2 += tmpLeff1;
                        }
                        dLeff1[i] = Leff1;
                        dLeff2[i] = Leff2;
                    }
                }
            }
        }

        /// <summary>
        /// Sums end-plate effective lengths over each run. Any run containing a row at or above
        /// dim1 gets double.MaxValue for both lengths, which the check reports as not calculated. A
        /// run starting right below dim1 uses the α pattern for that row; other end rows use the
        /// standard pattern and inner rows use 2p and p.
        /// </summary>
        private void ComputeEffectiveLengths_EndPlate_Group(double[] dP, double dM, double dE, int[][] nRowsIndexes, out double[] dLeff1, out double[] dLeff2)
        {
            int dim = nRowsIndexes.Length;
            dLeff1 = new double[dim];
            dLeff2 = new double[dim];

            double dAuxUpperPltTk = 0;
            // dim1 starts as NumberOfOuterBolts[0]; with a top haunch it is recounted from the top
            // offset.
            int dim1 = m_NumberOfOuterBolts[0];

            // Computation of the alpha values only for Haunch may depend on the sign of the moment
            if (m_BoltPattern.IntermedDistRows.Length > 1)
            {
                // Cut and plain base plates with no rows above measure the clear distance below
                // the flange from the first gap; for example, gap 80, offset 20, flange 15 and
                // weld 0 give 45.
                if ((m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate) && dim1 == 0)
                {
                    dAuxUpperPltTk = m_BoltPattern.IntermedDistRows[0] - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                }
                else
                {
                    double dAux1 = m_BoltPattern.IntermedDistRows[0];
                    // With a top haunch, dim1 becomes the number of rows whose depth is below the
                    // top offset, counted the same way as nFirstBoltIndex.
                    if (StiffenerInspector.Haunch.bTopHaunch)
                    {
                        dim1 = 0;
                        double tmp = 0;
                        for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
                        {
                            tmp += m_BoltPattern.IntermedDistRows[i];
                            if (tmp >= BoltVerticalTopOffset[2])
                                break;
                            else
                                dim1++;
                        }
                    }

                    // Adds the next dim1 gaps to the first one, giving the depth of row dim1 + 1
                    // from the top edge.
                    for (int aux = 0; aux < dim1; aux++)
                    {
                        dAux1 = dAux1 + m_BoltPattern.IntermedDistRows[aux + 1];
                    }

                    // A negative top offset uses that depth as it is; otherwise the offset, the
                    // flange and the weld term are subtracted.
                    if (m_BoltVerticalTopOffset[2] < 0)
                        dAuxUpperPltTk = dAux1;
                    else
                        dAuxUpperPltTk = dAux1 - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;

                }
            }
            // One α serves the whole method, from m/(m+e) and the clear distance just computed.
            double dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dAuxUpperPltTk / (dM + dE));

            for (int i = 0; i < dim; i++)
            {
                double tmpLeff0 = 0;
                double tmpLeff1 = 0;
                double Leff1 = 0;
                double Leff2 = 0;

                for (int j = 0; j < nRowsIndexes[i].Length; j++)
                {
                    int aux = nRowsIndexes[i][j];
                    // For the listed joint kinds, a run reaching a row at or above dim1 gets
                    // double.MaxValue in both sums and stops at once.
                    if (m_EC3Joint == EC3Joints.MomentEndPlate && aux <= dim1 ||
                    (m_EC3Joint == EC3Joints.FlangeHaunch && aux <= dim1) ||
                    (m_EC3Joint == EC3Joints.BasePlateCut && aux <= dim1) ||
                    (m_EC3Joint == EC3Joints.BasePlate && aux <= dim1) ||
                    m_EC3Joint == EC3Joints.ApexSingleHaunch && aux <= dim1)
                    {
                        Leff1 = double.MaxValue;
                        Leff2 = double.MaxValue;
                        break;
                    }
                    else if (aux == dim1 + 1 && j == 0)
                    {
                        // A run starting at the row right below dim1 uses 0.5p + α·m − (2m +
                        // 0.625e) for that row.
                        tmpLeff0 = Math.PI * dM + dP[aux];
                        tmpLeff1 = 0.5 * dP[aux] + dAlpha_g * dM - (2 * dM + 0.625 * dE);
                    }
                    else if ((m_EC3Joint == EC3Joints.MomentEndPlate && ((j == 0 && aux != m_NumberOfOuterBolts[0] + 1) || (j == nRowsIndexes[i].Length - 1
                        && (aux != m_BoltPattern.nv - m_NumberOfOuterBolts[1] || (aux == m_BoltPattern.nv - m_NumberOfOuterBolts[1] && (m_EC3Joint == EC3Joints.MomentEndPlate || !m_StiffenerInspector.Stiffeners.bBottomStiffeners))) ))) ||
                        (m_EC3Joint == EC3Joints.FlangeHaunch && (j == 0 || j == nRowsIndexes[i].Length - 1)) ||
                        (m_EC3Joint == EC3Joints.BasePlateCut && (j == 0 || j == nRowsIndexes[i].Length - 1) ) ||
                        (m_EC3Joint == EC3Joints.BasePlate && (j == 0 || j == nRowsIndexes[i].Length - 1) ) ||
                        m_EC3Joint == EC3Joints.ApexSingleHaunch && (j == 0 || j == nRowsIndexes[i].Length - 1)) 
                    {
                        // End rows of the run use the standard non-circular pattern 2m + 0.625e +
                        // 0.5p.
                        tmpLeff0 = Math.PI * dM + dP[aux];
                        tmpLeff1 = 2 * dM + 0.625 * dE + 0.5 * dP[aux];
                    }
                    else
                    {
                        // Inner rows use 2p and p.
                        tmpLeff0 = 2 * dP[aux];
                        tmpLeff1 = dP[aux];
                    }
                    Leff1 += Math.Min(tmpLeff0, tmpLeff1);
                    Leff2 += tmpLeff1;
                }
                dLeff1[i] = Leff1;
                dLeff2[i] = Leff2;
            }
        }

		/// <summary>
		/// Decides for each row whether prying develops, by comparing the bolt length Lb with the
		/// limit 8.8·m³·As/(Leff1·t³). On base-plate extension rows mx replaces m. For base plates
		/// it also marks which rows lie above top offset [1].
		/// </summary>
		private void ComputePryingArray(double dMoment, double dAxialForce, double dM, double dMx, double[] dLeff1)
		{
			// t is the thickness of the first connected object.
			double tk = m_ConnObjThickness[0];
			m_nIsDevelopedPryingEffect = new int[dLeff1.Length];
			m_nIsOnExtension = new int[dLeff1.Length];
			for (int i = 1; i < dLeff1.Length; i++)
			{
				if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
				{
					double auxVal = 0;
					for (int d = 0; d < i; d++)
						auxVal += m_BoltPattern.IntermedDistRows[d];

					// Row i is on the extension when its depth from the top, the sum of the first
					// i gaps, is below top offset [1]; for example, an offset of 60 with a first
					// gap of 40 marks row 1.
					if (m_BoltVerticalTopOffset[1] - auxVal > 0) 
						m_nIsOnExtension[i] = 1;
				}

				double dAs = 0;
				Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAs);

				double Lb = 0;
				// Base-plate bolt length adds 8d to twice the first thickness; other joints add
				// the plate clearance and half the head instead.
				if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || (m_EC3Joint == EC3Joints.BasePlate))
					Lb = 8 * m_BoltPattern.BoltDiameter + 2 * m_ConnObjThickness[0] + (m_ConnObjThickness[1] + m_dWaserThicknes) + m_ConnObjThickness[2] + m_dNutThickness / 2.0;
				else
                    Lb = m_ConnObjThickness[0] + (m_ConnObjThickness[1] + m_dWaserThicknes) + m_ConnObjThickness[2] + m_dPlateClearance + m_dNutThickness / 2 + m_dBoltHeadThickness / 2;

				// Prying limit; for example, m = 30, As = 245, Leff1 = 170 and t = 20 give
				// 8.8·27000·245/(170·8000) ≈ 42.8, so a bolt length of 42.8 or less marks prying.
				double Leff = 8.8 * Math.Pow((m_nIsOnExtension[i] == 1 ? dMx : dM), 3) * dAs / (dLeff1[i] * Math.Pow(tk, 3));

				// SINGLE CAP SLOTTED PLATE - ONLY TENSION
				if (m_EC3Joint == EC3Joints.BasePlateCut || (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlate) && (dAxialForce > 0 && !Utils.Equals(dMoment, 0)))
				{
					// Because && binds tighter than ||, cut base plates are marked without prying
					// in every case, while tube and plain base plates are marked so only when N >
					// 0 and M ≠ 0.
					m_nIsDevelopedPryingEffect[i] = 0;   // 0 - no prying effect
				}
				else if (Lb < Leff || Math.Abs(Lb - Leff) < 0.000001)
				{
					m_nIsDevelopedPryingEffect[i] = 1;  // 1 means PRYING EFFECT
				}
				else
				{
					m_nIsDevelopedPryingEffect[i] = 0;	// 0 - no prying effect 
				}
			}
		}

		/// <summary>
		/// Computes T-stub resistances for one row or run, deciding prying as in
		/// ComputePryingArray. With prying it returns dFt1Rd (plate term only), dFt2Rd (plate plus
		/// bolts) and dFt3Rd (bolts only). Without prying it returns dFt12Rd and dFt3Rd. Outputs
		/// not computed stay 0, and extension rows swap in mx and nx.
		/// </summary>
		private void TStubCheck(bool bIsOnExtension, eVerification vCheck, double dMoment, double dAxialForce, double dM, double dMx,
			double dN, double dNx, double dSumLeff1, double dSumLeff2, double dTf, double dWyf, double dTbp,
			double dWyb, int nNumberOfConsideredBoltRows, out bool bDevelopedPryingEffect, out double dFt1Rd,
			out double dFt2Rd, out double dFt3Rd, out double dFt12Rd)
		{
			dFt1Rd = 0; dFt2Rd = 0; dFt3Rd = 0; dFt12Rd = 0;
			if (bIsOnExtension)
			{
				dM = dMx;
				dN = dNx;
			}

			double dAs = 0;
            double dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dgammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");
			Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAs);

			double tk = 0;
			// tk here holds the bolt length, built the same way as Lb in ComputePryingArray, not a
			// plate thickness.
			if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || (m_EC3Joint == EC3Joints.BasePlate))
				tk = 8 * m_BoltPattern.BoltDiameter + 2 * m_ConnObjThickness[0] + (m_ConnObjThickness[1] + m_dWaserThicknes) + m_ConnObjThickness[2] + m_dNutThickness / 2.0;
			else
				tk = m_ConnObjThickness[0] + (m_ConnObjThickness[1] + m_dWaserThicknes) + m_ConnObjThickness[2] + m_dPlateClearance + m_dNutThickness / 2 + m_dBoltHeadThickness / 2;
			// The limit uses dTf as the plate thickness and the run's ΣLeff1.
			double Leff = 8.8 * Math.Pow(dM, 3) * dAs / (dSumLeff1 * Math.Pow(dTf, 3));
			// SINGLE CAP SLOTTED PLATE
			if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlate)
			{

				if ((dAxialForce > 0 && !Utils.Equals(dMoment, 0)))
				{
					// For base plates with N > 0 and M ≠ 0, the bolt length is pushed above the
					// limit, which forces the no-prying branch.
					tk = Leff + 1.0;
				}
			}
			if (tk < Leff || Math.Abs(tk - Leff) < 0.000001)
			{
				bDevelopedPryingEffect = true;

				// VERTICAL SLOT
				// Symmetric yielding of bolt row. Plate or column works as continuous plate.
				if (Math.Abs(m_ConnObjThickness[2]) < 0.000001 || vCheck == eVerification.kEndPlateBending)
				{
					// 0.25·ΣLeff1·t²·fy/γM0 is the plastic moment, and the first output is 4Mpl/m.
					// For example, ΣLeff1 170, t 20, fy 355 and γM0 1 give Mpl = 6,035,000 and
					// 4·6,035,000/30 ≈ 804,667.
					double dFt1Rd1 = 0.25 * dSumLeff1 * dTf * dTf * dWyf / dgammaM0;
					dFt1Rd = 4 * dFt1Rd1 / dM;
				}
				else // Symmetric yielding of bolt row. Plate or column and base plate works as continuous plate.
				{
					double dFt1Rd11 = 0.25 * dSumLeff1 * dTf * dTf * dWyf / dgammaM0;
					// With a nonzero third thickness in a column check, the first output becomes
					// (4·Mpl + 2·Mpl,bp)/m, where Mpl,bp uses the third thickness and the base
					// yield strength.
					double dFt1Rd12 = 0.25 * dSumLeff1 * dTbp * dTbp * dWyb / dgammaM0;
					dFt1Rd = (4 * dFt1Rd11 + 2 * dFt1Rd12) / dM;  // Single cap slotted plate
				}

				// UNIVERSAL CAP SLOTTED PLATE
				if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
				{
					// Apex joints override with the single-plate form.
					double dFt1Rd11 = 0.25 * dSumLeff1 * dTf * dTf * dWyf / dgammaM0;
					dFt1Rd = 4 * dFt1Rd11 / dM;  // Universal cap slotted plate
				}

				// Ultimate strenght of the fastener
                double dalphaB = 0.9;
				// Per-bolt tension resistance 0.9·fub·As/γMb, the same value as in the per-bolt
				// check.
				double dFt3Rd_lambda = dalphaB * m_dFub * dAs / dgammaMb;

				// Symmetric yielding of fastener row. Plate or column and base plate works as continuous plate, and bolt row works in shear. (lambda=0)
				double dFt2Rd_lambda = dSumLeff2 * dTf * dTf * dWyf * 0.25 / dgammaM0;
				// (2·Mpl,2 + n·ΣFt)/(m + n), with ΣFt = nh × the run's row count × the per-bolt
				// value. For example, one row, nh 2, Ft 176400, Mpl,2 6,035,000, m 30 and n 37.5
				// give (12,070,000 + 37.5·352,800)/67.5 ≈ 374,815.
				dFt2Rd = (2 * dFt2Rd_lambda + dN * (m_BoltPattern.nh * nNumberOfConsideredBoltRows) * dFt3Rd_lambda) / (dM + dN);

				// Tube base plate (descending order)
				if (m_EC3Joint == EC3Joints.TubeBasePlate)
					dFt2Rd = (2 * dFt2Rd_lambda + dN * dFt3Rd_lambda) / (dM + dN);

				// Bolt  (descending order)
				dFt3Rd = m_BoltPattern.nh * nNumberOfConsideredBoltRows * dFt3Rd_lambda;

				// Tube base plates count a single bolt in both bolt-dependent outputs.
				if (m_EC3Joint == EC3Joints.TubeBasePlate)
					dFt3Rd = dFt3Rd_lambda;
			}
			else
			{
				// No prying: the flag is false, and the callers pick min(dFt12Rd, dFt3Rd).
				bDevelopedPryingEffect = false;
				double dalphaB = 0.9;
				// Symmetric yielding of bolt row. Plate or column works as continuous plate.

				// Individual bolt row - complete mechanism 
				double dFt12Rd1 = 0.25 * dSumLeff1 * dTf * dTf * dWyf / dgammaM0;
				// 2Mpl/m; for example, 2·6,035,000/30 ≈ 402,333.
				dFt12Rd = 2.0 * dFt12Rd1 / dM;

				// Ultimate strenght of the fastener elements
				double dFt3Rd_lambda = dalphaB * m_dFub * dAs / dgammaMb;

				// Bolt
				dFt3Rd = m_BoltPattern.nh * nNumberOfConsideredBoltRows * dFt3Rd_lambda;

				// Tube base plate
				if (m_EC3Joint == EC3Joints.TubeBasePlate)
					dFt3Rd = dFt3Rd_lambda;
			}
		}

        /// <summary>
        /// Column web in tension: ω·beff·twc·fy/γM0, with beff from
        /// EffectiveWidthOfColumnWebInTension. In value-only mode it stores the result in
        /// StiffenerInspector under rows 1, 2, 1-2 and the stiffener rows. In reporting mode it
        /// adds the stiffener resistances, each allowed only when the stored demand reaches the
        /// stored web resistance, and reports the total. It returns 0 when the index is out of
        /// range.
        /// </summary>
        private double ComputeDesignTensionResistance_ColumnTension(int nBoltRowIndex, double dGammaMO,
            double[] dLeff1, double[] dLeff2, string sBoltRowIndex, bool bOnlyComputeVals)
        {
			// Apex joints and plain and tube base plates return 1.0 with no report.
			if ((m_EC3Joint == EC3Joints.ApexSingleHaunch) || (m_EC3Joint == EC3Joints.BasePlate) || (m_EC3Joint == EC3Joints.TubeBasePlate))
            {
                return 1.0;
            }

            double dRetVal = 0;
            if (nBoltRowIndex < dLeff1.Length)
            {
                double dBeffTrWc = EffectiveWidthOfColumnWebInTension(dLeff1, dLeff2, nBoltRowIndex);
                // A label without '-' is a single row, and only then is its beff kept in
                // m_dBeffTrWc.
                string[] sChr = sBoltRowIndex.Split(new char[] { '-' });
                if (sChr.Length == 1)
                {
                    m_dBeffTrWc[nBoltRowIndex] = dBeffTrWc;
                }
                // Shear area of the main profile plus the web plates, each plate counted with the
                // smaller of its own thickness and the web thickness.
                double dAvc = m_MainBeamProfData.ShearArea + m_StiffenerInspector.Stiffeners.nNoWebPl * m_StiffenerInspector.Stiffeners.dLengthWebPl * Math.Min(m_StiffenerInspector.Stiffeners.dThicknessWebPl, m_MainBeamProfData.tw);
                // ω = 1/√(1 + 1.3·(beff·tw·k/Avc)²), where k is the web doubler factor; for
                // example, beff 170, tw 10, k 1 and Avc 2000 give (0.85)² = 0.7225 and ω ≈ 0.718.
                double dOmega = 1 / Math.Sqrt(1 + 1.3 * Math.Pow((dBeffTrWc * m_MainBeamProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence / dAvc), 2));
                // For example, 0.718·170·10·355/1 ≈ 433,400.
                dRetVal = dOmega * dBeffTrWc * m_MainBeamProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence * m_ConnObjYieldingStrength[1] / dGammaMO;

                if (bOnlyComputeVals)
                {
                    // The stiffeners resistance is not read here but saved for the check of the stiffeners
                    if (sBoltRowIndex == "1")
                        m_StiffenerInspector.Ft1WcRd = dRetVal;
                    else if (sBoltRowIndex == "2")
                        m_StiffenerInspector.Ft2WcRd = dRetVal;
                    else if (sBoltRowIndex == "1-2")
                        m_StiffenerInspector.Ft12WcRd = dRetVal;

                    if (m_StiffenerInspector.Stiffeners.bMorrisStiffeners && m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener)
                    {
                        if (sBoltRowIndex == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex.ToString())
                            m_StiffenerInspector.Fti1WcRd = dRetVal;
                        else if (sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1).ToString())
                            m_StiffenerInspector.Fti2WcRd = dRetVal;
                    }

                    if (m_StiffenerInspector.Stiffeners.bIntermStiffener)
                    {
                        if (sBoltRowIndex == m_StiffenerInspector.Stiffeners.nIntermStiffIndex.ToString())
                            m_StiffenerInspector.Fti1WcRd_interm = dRetVal;
                        else if (sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1).ToString())
                            m_StiffenerInspector.Fti2WcRd_interm = dRetVal;
                    }
                }
                else
                {
                    // During the group and individual bolt rows verification the stiffeners resistance is read and added
                    // to the tension resistance of the column.

                    double dFtStRd = 0, dFtDiagStRd = 0, dFtMStRd = 0, dFtIStRd = 0;

                    // Rows 1 and 2 can take the tension and diagonal stiffeners; run 1-2 takes
                    // only the diagonal one.
                    if (sBoltRowIndex == "1")
                    {
                        dFtStRd = m_StiffenerInspector.FtStRd;
                        dFtDiagStRd = m_StiffenerInspector.FtDiagStRd;
                    }
                    else if (sBoltRowIndex == "2")
                    {
                        dFtStRd = m_StiffenerInspector.FtStRd;
                        dFtDiagStRd = m_StiffenerInspector.FtDiagStRd;
                    }
                    else if (sBoltRowIndex == "1-2")
                    {
                        dFtDiagStRd = m_StiffenerInspector.FtDiagStRd;
                    }

                    if (m_StiffenerInspector.Stiffeners.bMorrisStiffeners && m_StiffenerInspector.Stiffeners.bTensionMorrisStiffener)
                    {
                        if (sBoltRowIndex == m_StiffenerInspector.Stiffeners.nMorrisStiffIndex.ToString() ||
                            sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex + 1).ToString())
                            dFtMStRd = m_StiffenerInspector.FtMorrisStRd;
                    }

                    if (m_StiffenerInspector.Stiffeners.bIntermStiffener)
                    {
                        if (sBoltRowIndex == m_StiffenerInspector.Stiffeners.nIntermStiffIndex.ToString() ||
                            sBoltRowIndex == (m_StiffenerInspector.Stiffeners.nIntermStiffIndex + 1).ToString())
                            dFtIStRd = m_StiffenerInspector.FtIntermStRd;
                    }

                    // The stiffener counts only if at least one of rows 1 and 2 has a stored
                    // demand at or above its stored web resistance from the fill pass; for
                    // example, Ft1Ed 300 against Ft1WcRd 250 keeps it.
                    if (Math.Abs(dFtStRd) > 0.000001)
                    {
                        // Tension stiffeners are not taken into account if there is a compressive row of bolts just over or below the row of bolts
                        if (Math.Max(2 * (m_StiffenerInspector.Ft1Ed - m_StiffenerInspector.Ft1WcRd), 2 * (m_StiffenerInspector.Ft2Ed - m_StiffenerInspector.Ft2WcRd)) < 0.0)
                            dFtStRd = 0;
                        else
                        {
                            // Tension stiffeners are not taken into account if they are below or above the rows of bolts
                            if (m_EC3Joint == EC3Joints.FlangeHaunch && sBoltRowIndex == "2" && m_BoltPattern.IntermedDistRows[0] > BoltVerticalTopOffset[2])
                                dFtStRd = 0;
                        }
                    }

                    // DIAGONAL TENSION STIFFENER
                    if (Math.Abs(dFtDiagStRd) > 0.000001)
                    {
                        //  Diagonal tension stiffeners are not taken into account if there is a compressive row of bolts just over or below the row of bolts
                        if (Math.Max(2 * (m_StiffenerInspector.Ft1Ed - m_StiffenerInspector.Ft1WcRd - dFtStRd / 2.0), 2 * (m_StiffenerInspector.Ft2Ed - m_StiffenerInspector.Ft2WcRd - dFtStRd / 2.0)) < 0.0)
                            dFtDiagStRd = 0;
                        // Diagonal tension stiffeners are not taken into account if the reagion of influence is below or above the rows of bolts
                        else
                        {
                            // For flange haunches, row 2 loses the diagonal stiffener when the
                            // first gap exceeds the top offset.
                            if (m_EC3Joint == EC3Joints.FlangeHaunch && sBoltRowIndex == "2" && m_BoltPattern.IntermedDistRows[0] > BoltVerticalTopOffset[2])
                                dFtDiagStRd = 0;
                        }
                    }


                    if (Math.Abs(dFtMStRd) > 0.000001)
                    {
                        // The Morris stiffener is dropped when both adjacent rows' demands fall
                        // below their web resistances, or, at index 0, when the demand of the row
                        // after it does.
                        if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex != 0 && Math.Max(2 * (m_StiffenerInspector.Fti1Ed - m_StiffenerInspector.Fti1WcRd),
                            2 * (m_StiffenerInspector.Fti2Ed - m_StiffenerInspector.Fti2WcRd)) < -0.000001)
                            dFtMStRd = 0;
                        else if (m_StiffenerInspector.Stiffeners.nMorrisStiffIndex == 0 && (m_StiffenerInspector.Fti2Ed - m_StiffenerInspector.Fti2WcRd) < -0.000001)
                            dFtMStRd = 0;
                    }

                    if (Math.Abs(dFtIStRd) > 0.000001)
                    {
                        if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex != 0 && Math.Max(2 * (m_StiffenerInspector.Fti1Ed_interm - m_StiffenerInspector.Fti1WcRd_interm),
                            2 * (m_StiffenerInspector.Fti2Ed_interm - m_StiffenerInspector.Fti2WcRd_interm)) < -0.000001)
                            dFtIStRd = 0;
                        else if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex == 0 && (m_StiffenerInspector.Fti2Ed_interm - m_StiffenerInspector.Fti2WcRd_interm) < -0.000001)
                            dFtIStRd = 0;
                    }

                    // REPORT of the calculations of the tension resistance including the stiffeners
                    m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistance_Title"], ParagraphStatus.kNormal);
                    // With no stiffener kept, the bare web formula is reported; otherwise each
                    // kept stiffener's term is appended to the formula and values.
                    if (dFtStRd < 0.000001 && dFtDiagStRd < 0.000001 && dFtMStRd < 0.000001 && dFtIStRd < 0.000001)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula1"], sBoltRowIndex, sBoltRowIndex, sBoltRowIndex), ParagraphStatus.kNormal);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values1"], sBoltRowIndex, dOmega, dBeffTrWc, m_MainBeamProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, m_ConnObjYieldingStrength[1], dGammaMO), ParagraphStatus.kNormal);
                    }
                    else
                    {
                        string str = GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula1"], sBoltRowIndex, sBoltRowIndex, sBoltRowIndex);
                        string str2 = GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values1"], sBoltRowIndex, dOmega, dBeffTrWc, m_MainBeamProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, m_ConnObjYieldingStrength[1], dGammaMO);
                        string sInfluence = "", sInfluence2 = "";

                        if (Math.Abs(dFtStRd) > 0.000001)
                        {
                            // A flange haunch whose first gap exceeds the top offset adds the
                            // whole tension stiffener; all other cases add half.
                            if (m_EC3Joint == EC3Joints.FlangeHaunch && m_BoltPattern.IntermedDistRows[0] > BoltVerticalTopOffset[2])
                            {
                                sInfluence = " " + Prompts.Instance["JCheck_TensionStiff_Influence_Formula2"];
                                sInfluence2 = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], dFtStRd);
                                dRetVal += dFtStRd;
                            }
                            else
                            {
                                sInfluence = " " + Prompts.Instance["JCheck_TensionStiff_Influence_Formula"];
                                sInfluence2 = " " + GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], dFtStRd);
                                dRetVal += 0.5 * dFtStRd;
                            }
                        }

                        if (Math.Abs(dFtDiagStRd) > 0.000001)
                        {
                            // Run 1-2 adds the full diagonal stiffener; single rows add half.
                            if (sBoltRowIndex == "1-2")
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_DiagonalTension_Influence_Formula"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], dFtDiagStRd);
                                dRetVal += dFtDiagStRd;
                            }
                            else
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_DiagonalTension_Influence_Formula2"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals2"], dFtDiagStRd);
                                dRetVal += 0.5 * dFtDiagStRd;
                            }
                        }

                        // Morris and intermediate stiffeners add only for flange haunches: in full
                        // at index 0 (the Morris one also needs the first-gap condition),
                        // otherwise half.
                        if (m_EC3Joint == EC3Joints.FlangeHaunch && Math.Abs(dFtMStRd) > 0.000001)
                        {
                            if (m_BoltPattern.IntermedDistRows[0] > BoltVerticalTopOffset[2] && m_StiffenerInspector.Stiffeners.nMorrisStiffIndex == 0)
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_MorrisStiff_Influence_Formula2"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], dFtMStRd);
                                dRetVal += dFtMStRd;
                            }
                            else
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_MorrisStiff_Influence_Formula"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], dFtMStRd);
                                dRetVal += 0.5 * dFtMStRd;
                            }

                        }

                        if (m_EC3Joint == EC3Joints.FlangeHaunch && Math.Abs(dFtIStRd) > 0.000001)
                        {
                            if (m_StiffenerInspector.Stiffeners.nIntermStiffIndex == 0)
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_IntermStiff_Influence_Formula2"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], dFtIStRd);
                                dRetVal += dFtIStRd;
                            }
                            else
                            {
                                sInfluence = sInfluence + " " + Prompts.Instance["JCheck_IntermStiff_Influence_Formula"];
                                sInfluence2 = sInfluence2 + " " + GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Influence_Formula_Vals"], dFtIStRd);
                                dRetVal += 0.5 * dFtIStRd;
                            }

                        }

                        m_Report.AddParagraph(str + sInfluence, ParagraphStatus.kNormal);
                        m_Report.AddParagraph(str2 + sInfluence2, ParagraphStatus.kNormal);
                    }

                    // The final reported value includes the stiffener additions, while value-only
                    // mode returns the bare web value.
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Values_Final"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
                }
            }
            return dRetVal;
        }     

        /// <summary>
        /// Column flange bending of a row or run through TStubCheck, using the profile flange
        /// thickness and the second object's yield strength; plain base plates return 1.0.
        /// </summary>
        private double ComputeDesignTensionResistance_ColumnBending(double dM, double dMoment, double dAxialForce, double dMx,
            double dN, int nBoltRowIndex, double[] dLeff1, double[] dLeff2, string sBoltRowIndex)
        {
            if (m_EC3Joint == EC3Joints.BasePlate)
            {
                return 1.0;
            }

            double dRetVal = 0, dA = 0, dB = 0, dC = 0, dD = 0; bool bIsOnExtension = false;

            // The row count is the number of '-'-separated parts of the label; for example, 2-3-4
            // counts 3, which multiplies the bolt resistance in the T-stub.
            int dim = 1;
            string[] sub = sBoltRowIndex.Split(new char[] { '-' });
            dim = sub.Length;

            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
            {
                double auxLk = 0;
                for (int aux = 0; aux < Convert.ToInt16(sBoltRowIndex); aux++)
                    auxLk += m_BoltPattern.IntermedDistRows[aux];

                if (m_BoltVerticalTopOffset[1] - auxLk > 0)
                    bIsOnExtension = true;
            }

            // dN is passed as both n and nx, so an extension only swaps m for mx. The out argument
            // reuses bIsOnExtension to receive the prying flag, so the branch below picks by
            // prying, not by position.
            TStubCheck(bIsOnExtension, eVerification.kColumnBending, dMoment, dAxialForce, dM, dMx, dN, dN,
                    dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex],
                    m_MainBeamProfData.tf, m_ConnObjYieldingStrength[1], m_ConnObjThickness[2], m_ConnObjYieldingStrength[0],
                    dim,
                    out bIsOnExtension, out dA, out dB, out dC, out dD);


            if (nBoltRowIndex < dLeff1.Length)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistance_Bending"], ParagraphStatus.kNormal);

                // With prying, the least of the three outputs governs; without it, the no-prying
                // value and the bolt value compete. For example, 804,667, 374,815 and 352,800 give
                // 352,800.
                if (bIsOnExtension)
                {
                    dRetVal = Math.Min(Math.Min(dA, dB), dC);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula2"], sBoltRowIndex), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula2_Vals"], sBoltRowIndex, dA, dB, dC), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
                }
                else
                {
                    dRetVal = Math.Min(dD, dC);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula3"], sBoltRowIndex), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula3_Vals"], sBoltRowIndex, dD, dC), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
                }
            }
            return dRetVal;
        }

        /// <summary>
        /// End-plate bending through TStubCheck, using the first object's thickness and yield
        /// strength. In the individual check a row is on the extension when its depth from the top
        /// is below top offset [1] (base plates) or [2] (apex, flange haunch, end plate). For
        /// example, gaps [40,80] with offset [2] = 100 put row 1 (40) on it but not row 2 (120).
        /// </summary>
        private double ComputeDesignTensionResistance_EndPlateBending(double dMoment, double dAxialForce, double dM, double dMx, double dN, double dNx,
            int nBoltRowIndex, double[] dLeff1, double[] dLeff2, string sBoltRowIndex, bool bIndividualCheck )
        {
            double dRetVal = 0, dA = 0, dB = 0, dC = 0, dD = 0;
            int dim = 1;
            string[] sub = sBoltRowIndex.Split(new char[] { '-' });
            dim = sub.Length;
            bool bIsOnExtension = false;

            // if End plate is considered to be symmetric, no need to verify if bolt row is on extension
            if (bIndividualCheck)
            {
                double auxLk = 0;
                for (int aux = 0; aux < nBoltRowIndex; aux++)
                    auxLk += m_BoltPattern.IntermedDistRows[aux];

                if (m_BoltVerticalTopOffset[1] - auxLk > 0)
                {
                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
                        bIsOnExtension = true;
                }
                if (m_BoltVerticalTopOffset[2] - auxLk > 0)
                {
                    // Verify bolt rows extending above flange 
                    if (m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.FlangeHaunch ||
                            m_EC3Joint == EC3Joints.MomentEndPlate)
                        bIsOnExtension = true;
                }
            }

            // As in the column call, the out argument overwrites bIsOnExtension with the prying
            // flag before the branch.
            TStubCheck(bIsOnExtension, eVerification.kEndPlateBending, dMoment, dAxialForce, dM, dMx, dN, dNx,
                    dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex],
                    m_ConnObjThickness[0], m_ConnObjYieldingStrength[0], m_ConnObjThickness[2], m_ConnObjYieldingStrength[0],
                    dim,
                    out bIsOnExtension, out dA, out dB, out dC, out dD);

            if (nBoltRowIndex < dLeff1.Length)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceEndPl_Bending"], ParagraphStatus.kNormal);
                if (bIsOnExtension)
                {
                    dRetVal = Math.Min(Math.Min(dA, dB), dC);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula4"], sBoltRowIndex), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula4_Vals"], sBoltRowIndex, dA, dB, dC), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final2"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
                }
                else
                {
                    dRetVal = Math.Min(dD, dC);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula5"], sBoltRowIndex), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Formula5_Vals"], sBoltRowIndex, dD, dC), ParagraphStatus.kNormal);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistance_Bending_Final2"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
                }
            }
            return dRetVal;
        }

        /// <summary>
        /// Beam web tension: min(Leff1, Leff2) × web thickness × the third object's yield strength
        /// / γM0. Plain, tube and cut base plates return 1.0, and an out-of-range index returns 0.
        /// </summary>
        private double ComputeDesignTensionResistance_BeamTension(int nBoltRowIndex, double dGammaMO, double[] dLeff1, double[] dLeff2, string sBoltRowIndex)
        {
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
            {
                return 1.0;
            }

            double dRetVal = 0;
            if (nBoltRowIndex < dLeff1.Length)
            {
                double dLeffMin = Math.Min(dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex]);
                // For example, Leff 170, web 10, fy 355 and γM0 1 give 603,500.
                dRetVal = dLeffMin * m_dBeamWebThickness * m_ConnObjYieldingStrength[2] / dGammaMO;

                m_Report.AddParagraph(Prompts.Instance["JCheck_TensionResistanceWeb_Title"], ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Formula1"], sBoltRowIndex, sBoltRowIndex), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values1"], sBoltRowIndex, dLeffMin, m_dBeamWebThickness, m_ConnObjYieldingStrength[1], dGammaMO), ParagraphStatus.kNormal);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionResistanceWeb_Values_Final"], sBoltRowIndex, dRetVal), ParagraphStatus.kNormal);
            }
            return dRetVal;
        }

		#region Control

        /// <summary>
        /// Unstiffened column lengths per row: 2πm and 4m + 1.25e, with row 1 also limited through
        /// e1 in the end case. Leff1 is the smaller of the two, Leff2 the non-circular one.
        /// </summary>
        private void ComputeEffectiveLengths_Unstiffened(double dM, double dE, double dE1, int nNumberOfBolts,
            out double[] dLeff1, out double[] dLeff2)
        {
            dLeff1 = new double[nNumberOfBolts]; dLeff2 = new double[nNumberOfBolts];

            // Table 6.6 - EN 1993-1-8: Equivalent lenght for the individual bolt row - Unstiffened case
            double tmpLeff1 = 2 * Math.PI * dM;
            double tmpLeff2 = 4 * dM + 1.25 * dE;
            // For example, m 30 and e 40 give 2π·30 ≈ 188.5 and 120 + 50 = 170, so Leff1 = Leff2 =
            // 170.
            double dLeff1_fColumn = Math.Min(tmpLeff1, tmpLeff2);
            double dLeff2_fColumn = tmpLeff2;

            double dLeff1_fColumn_col = 0, dLeff2_fColumn_col = 0;
            // corner case
            if (bColumnEndCase)
            {
                // The end case adds πm + 2e1 and 2m + 0.625e + e1; for example, e1 = 50 gives
                // min(188.5, 194.2) and min(170, 135), so both lengths end at 135.
                tmpLeff1 = Math.Min(2 * Math.PI * dM, (Math.PI * dM) + (2 * dE1));
                tmpLeff2 = Math.Min(4 * dM + 1.25 * dE, 2 * dM + 0.625 * dE + dE1);
                dLeff1_fColumn_col = Math.Min(tmpLeff1, tmpLeff2);
                dLeff2_fColumn_col = tmpLeff2;
            }
            else
            {
                dLeff1_fColumn_col = dLeff1_fColumn;
                dLeff2_fColumn_col = dLeff2_fColumn;
            }

            // Row 1 takes the end-case values and other rows the inner ones; index 0 stays 0.
            for (int i = 1; i < nNumberOfBolts; i++)
            {
                if (i == 1)
                {
                    dLeff1[i] = dLeff1_fColumn_col;
                    dLeff2[i] = dLeff2_fColumn_col;
                }
                else
                {
                    dLeff1[i] = dLeff1_fColumn;
                    dLeff2[i] = dLeff2_fColumn;
                }
            }
        }

        /// <summary>
        /// Stiffened column lengths per row: rows next to a stiffener use α·m in place of 4m +
        /// 1.25e. Apex joints get zero arrays.
        /// </summary>
        private void ComputeEffectiveLengths_Stiffened(double dM, double dE, double dE1, int nNumberOfBolts, 
            out double[] dLeff1, out double[] dLeff2)
        {
            dLeff1 = new double[nNumberOfBolts]; dLeff2 = new double[nNumberOfBolts];

			if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
			{
				return;
			}
			if ((m_EC3Joint == EC3Joints.MomentEndPlate) || (m_EC3Joint == EC3Joints.BasePlateCut))
            {
                int interDistRows = m_BoltPattern.IntermedDistRows.Length;
                double dMd = 0;
                double dMdTk = 0;

                // Depths on either side of the top stiffener, built as in the group method; dMdTk
                // is computed only when there is more than one gap.
                double dAux = m_BoltPattern.IntermedDistRows[0];
                for (int aux = 1; aux < m_NumberOfOuterBolts[0]; aux++)
                {
                    dAux = dAux + m_BoltPattern.IntermedDistRows[aux];
                }
                double dAuxUpperPltTk = m_BoltPattern.IntermedDistRows[0];
                for (int i = 1; i <= m_NumberOfOuterBolts[0]; i++)
                {
                    dAuxUpperPltTk = dAuxUpperPltTk + m_BoltPattern.IntermedDistRows[i];
                }

                dMd = Math.Abs(m_BoltVerticalTopOffset[2] - dAux) - 0.8 * Math.Sqrt(2) * Welds.dStiffWeldThickness;
                if (interDistRows > 1)
                    dMdTk = Math.Abs(dAuxUpperPltTk - m_BoltVerticalTopOffset[2]) - (m_StiffenerInspector.Stiffeners.dThicknessTop) - 0.8 * Math.Sqrt(2) * Welds.dStiffWeldThickness;

                for (int i = 1; i < nNumberOfBolts; i++)
                {
                    double dLeff1_gStiffen = 0, dLeff2_gStiffen = 0;

					// Row NumberOfOuterBolts[0] and the row after it lie beside the stiffener and
					// use α when a top or bottom stiffener exists.
					if (i == m_NumberOfOuterBolts[0] || i == m_NumberOfOuterBolts[0] + 1)
					{
						if (m_StiffenerInspector.Stiffeners.bTopStiffeners || m_StiffenerInspector.Stiffeners.bBottomStiffeners)
						{
							// Table 6.6 - EN 1993-1-8: Equivalent lenght for the individual bolt row
							// Stiffened case

							// Beta parameter computation
							double dAlpha_g = 0;
							if (i == m_NumberOfOuterBolts[0])
								dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dMd / (dM + dE));
							else if (i == m_NumberOfOuterBolts[0] + 1)
								dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dMdTk / (dM + dE));

							dLeff1_gStiffen = 2 * Math.PI * dM;
							// For example, α = 6 with m = 30 gives a non-circular length of 180.
							dLeff2_gStiffen = dAlpha_g * dM;
						}
						else
						{
							dLeff1_gStiffen = 2 * Math.PI * dM;
							dLeff2_gStiffen = 4 * dM + 1.25 * dE;
						}
					}
					else
					{
						dLeff1_gStiffen = 2 * Math.PI * dM;
						dLeff2_gStiffen = 4 * dM + 1.25 * dE;
					}

					dLeff1[i] = Math.Min(dLeff1_gStiffen, dLeff2_gStiffen);
					dLeff2[i] = dLeff2_gStiffen;
                }
            }
            else
            {
                // Flange haunches and the remaining joints take stiffener positions from
                // StiffenerIndexesOnColumn and StiffenerDistancesOnColumn, mirrored as nv − i with
                // a top haunch.
                for (int i = 1; i < nNumberOfBolts; i++)
                {
                    double dLeff1_gStiffen = 0, dLeff2_gStiffen = 0;

                    // Row 1 in the end case without a top haunch uses α from a stiffener at index
                    // 0 or 1 when one exists, and the end-case limits otherwise.
                    if (i == 1 && bColumnEndCase && !StiffenerInspector.Haunch.bTopHaunch)
                    {
                        if (StiffenerIndexesOnColumn.Contains(0) || StiffenerIndexesOnColumn.Contains(1))
                        {

                            double dBstn = 0;
                            if (StiffenerIndexesOnColumn.Contains(0))
                                dBstn = Math.Abs(StiffenerDistancesOnColumn[0, 0]) - StiffenerDistancesOnColumn[0, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[0, 2];
                            if (StiffenerIndexesOnColumn.Contains(1))
                            {
                                double tmpBstn = StiffenerDistancesOnColumn[1, 0] - StiffenerDistancesOnColumn[1, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[1, 2];
                                if (dBstn < 0.000001)
                                    dBstn = tmpBstn;
                                else
                                    dBstn = Math.Min(dBstn, tmpBstn);
                            }
                            double dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dBstn / (dM + dE));

                            dLeff1_gStiffen = Math.Min(2 * Math.PI * dM, Math.PI * dM + 2 * dE1);
                            // Row 1 beside a stiffener in the end case uses e1 + α·m − (2m +
                            // 0.625e).
                            dLeff2_gStiffen = dE1 + dAlpha_g * dM - (2 * dM + 0.625 * dE);
                        }
                        else
                        {
                            dLeff1_gStiffen = Math.Min(2 * Math.PI * dM, Math.PI * dM + 2 * dE1);
                            dLeff2_gStiffen = Math.Min(4 * dM + 1.25 * dE, 2 * dM + 0.625 * dE + dE1);
                        }
                    }
                    else if (!StiffenerInspector.Haunch.bTopHaunch &&
                        (StiffenerIndexesOnColumn.Contains(i) || StiffenerIndexesOnColumn.Contains(i - 1)) || StiffenerInspector.Haunch.bTopHaunch &&
                        (StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i) || StiffenerIndexesOnColumn.Contains(m_BoltPattern.nv - i + 1)))
                    {
                        // Evaluation of Bstn
                        double dBstn = 0;

                        if (!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains(i))
                            dBstn = StiffenerDistancesOnColumn[i, 0] - StiffenerDistancesOnColumn[i, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[i, 2];
                        else if (StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - i)))
                            dBstn = StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 0] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - i, 2];

                        if (!StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains((i - 1)))
                        {
                            // For a stiffener at index i − 1, the distance is the gap above row i
                            // minus the stored distance, half the thickness and the weld term.
                            double tmpBstn = m_BoltPattern.IntermedDistRows[i - 1] - StiffenerDistancesOnColumn[i - 1, 0] - StiffenerDistancesOnColumn[i - 1, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[i - 1, 2];
                            if (dBstn < 0.000001)
                                dBstn = tmpBstn;
                            else
                                dBstn = Math.Min(dBstn, tmpBstn);
                        }
                        else if (StiffenerInspector.Haunch.bTopHaunch && StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - i + 1)))
                        {
                            double tmpBstn = m_BoltPattern.IntermedDistRows[i] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 0] - StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 1] / 2.0 - 0.8 * Math.Sqrt(2) * StiffenerDistancesOnColumn[m_BoltPattern.nv - i + 1, 2];
                            if (dBstn < 0.000001)
                                dBstn = tmpBstn;
                            else
                                dBstn = Math.Min(dBstn, tmpBstn);
                        }

                        // α comes from m/(m+e) and the chosen clear distance; when picking the
                        // minimum, a value below 1e-6 counts as absent.
                        double dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dBstn / (dM + dE));

                        dLeff1_gStiffen = 2 * Math.PI * dM;
                        dLeff2_gStiffen = dAlpha_g * dM;

                    }
                    else
                    {
                        dLeff1_gStiffen = 2 * Math.PI * dM;
                        dLeff2_gStiffen = 4 * dM + 1.25 * dE;
                    }

                    dLeff1[i] = Math.Min(dLeff1_gStiffen, dLeff2_gStiffen);
                    dLeff2[i] = dLeff2_gStiffen;
                }
            }
        }

        /// <summary>
        /// End-plate lengths per row. Tube base plates use one value for every row, from circular
        /// or corner patterns. Other joints use mx and ex patterns for rows above the flange, α·m
        /// for the first row below it, and 2πm with 4m + 1.25e elsewhere.
        /// </summary>
        private void ComputeEffectiveLengths_EndPlate(double dM, double dMx, double dE, double dEx, double dW, int nNumberOfBolts,
            out double[] dLeff1, out double[] dLeff2, out double[] mArray)
        {
            dLeff1 = new double[nNumberOfBolts];
            dLeff2 = new double[nNumberOfBolts];
            mArray = new double[3];

            int interDistRows = m_BoltPattern.IntermedDistRows.Length;
            double dAuxUpperPltDist = 0;
            double Sum_Cols = 0;
            // Sum_Cols is the total of all column gaps and caps extension rows at 0.5·Sum_Cols.
            for (int i = 0; i < m_BoltPattern.IntermedDistCols.Length; i++)
            {
                Sum_Cols = Sum_Cols + m_BoltPattern.IntermedDistCols[i];
            }

            if (m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                if (m_bCircularPlate)
                {
                    // Circular plate: the least of π·mx, m·bottom offset/(2ex) and (top + bottom
                    // offsets + W of the main profile)/4.
                    double Leff_nc = Math.PI * dMx;
                    double Leff_cp0 = (dM * m_BoltVerticalBottomOffset[2]) / (2 * dEx);
                    double Leff_cp1 = (m_BoltVerticalTopOffset[2] + m_BoltVerticalBottomOffset[2] + (m_MainBeamProfData.W)) / 4.0;
                    // Circular final Effective lenght
                    for (int i = 1; i < nNumberOfBolts; i++)
                    {
                        dLeff1[i] = Math.Min(Math.Min(Leff_nc, Leff_cp0), Leff_cp1);
                        dLeff2[i] = dLeff1[i];
                    }
                }
                else
                {
                    // Rectangular plate: each w_off sums the [1] and [2] offsets on one side;
                    // mArray keeps the three m values reported later.
                    double w_offT = m_BoltVerticalTopOffset[1] + m_BoltVerticalTopOffset[2];
                    double w_offB = m_BoltVerticalBottomOffset[1] + m_BoltVerticalBottomOffset[2];
                    double w_offL = m_BoltHorizontalLeftOffset[1] + m_BoltHorizontalLeftOffset[2];
                    double w_offR = m_BoltHorizontalRightOffset[1] + m_BoltHorizontalRightOffset[2];

                    double mdpl_1 = (w_offT / 2) - dEx - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                    mArray[0] = mdpl_1;
                    double Leff_nc1 = Math.PI * mdpl_1;

                    double mdpl_2 = (w_offL / 2) - dE - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                    mArray[1] = mdpl_2;
                    double Leff_nc2 = Math.PI * mdpl_2;

                    double Leff_cp01 = (w_offT + w_offB + m_MainBeamProfData.W) / 4.0;
                    double Leff_cp02 = (w_offL + w_offR + m_MainBeamProfData.H) / 4.0;


                    // mdpl_1 is reused for the corner: half the diagonal of the offsets minus the
                    // diagonal of ex and e.
                    mdpl_1 = Math.Sqrt(Math.Pow(w_offT, 2) + Math.Pow(w_offL, 2)) / 2.0 - Math.Sqrt(Math.Pow(dEx, 2) + Math.Pow(dE, 2));
                    double Leff_cp2 = Math.Sqrt(Math.Pow(dEx, 2) + Math.Pow(dE, 2)) * mdpl_1 * Math.Sqrt(Math.Pow(w_offT, 2) + Math.Pow(w_offL, 2)) / (8.0 * dEx * dE);
                    mArray[2] = mdpl_1;

                    // Base board
                    for (int i = 1; i < nNumberOfBolts; i++)
                    {
                        // Every row gets the least of the five candidates.
                        dLeff1[i] = Math.Min(Math.Min(Math.Min(Leff_nc1, Leff_nc2), Math.Min(Leff_cp01, Leff_cp02)), Leff_cp2);
                        dLeff2[i] = dLeff1[i];
                    }
                }
                return;
            }

            // Rows above the flange are counted from NumberOfOuterBolts[0] and recounted with a
            // top haunch.
            int nNumberOfBolusAbove = m_NumberOfOuterBolts[0];
            if (interDistRows > 1)
            {
                // Same clear distance below the flange as in the group method.
                if ((m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate) && nNumberOfBolusAbove == 0)
                {
                    dAuxUpperPltDist = m_BoltPattern.IntermedDistRows[0] - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                }
                else
                {
                    double dAux1 = m_BoltPattern.IntermedDistRows[0];

                    // Haunch         
                    if (StiffenerInspector.Haunch.bTopHaunch)
                    {
                        nNumberOfBolusAbove = 0;
                        double countH = 0;
                        for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; i++)
                        {
                            countH += m_BoltPattern.IntermedDistRows[i];
                            if (countH >= BoltVerticalTopOffset[2])
                                break;
                            else
                                nNumberOfBolusAbove++;
                        }
                    }

                    for (int aux = 0; aux < nNumberOfBolusAbove; aux++)
                        dAux1 = dAux1 + m_BoltPattern.IntermedDistRows[aux + 1];

                    if (m_BoltVerticalTopOffset[2] < 0)
                        dAuxUpperPltDist = dAux1;
                    else
                        dAuxUpperPltDist = dAux1 - m_BoltVerticalTopOffset[2] - m_dSecBeamFlange - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                }
            }

            double dAlpha_g = AstorJointsCalculation.Instance.getAlpha(dM / (dM + dE), dAuxUpperPltDist / (dM + dE));

            for (int i = 1; i < nNumberOfBolts; i++)
            {
                double dLeff1_Plate = 0, dLeff2_Plate = 0;
                // For the listed joint kinds, rows at or above nNumberOfBolusAbove use the
                // extension patterns.
                if ((m_EC3Joint == EC3Joints.MomentEndPlate && i <= nNumberOfBolusAbove) || (m_EC3Joint == EC3Joints.FlangeHaunch && i <= nNumberOfBolusAbove) || (m_EC3Joint == EC3Joints.BasePlateCut && i <= nNumberOfBolusAbove) 
					|| (m_EC3Joint == EC3Joints.BasePlate && i <= nNumberOfBolusAbove) || (m_EC3Joint == EC3Joints.ApexSingleHaunch && i <= nNumberOfBolusAbove))
                {
                    // With the top stiffener outside, extension rows use corner formulas without
                    // w.
                    if (m_bOutsideTopStiffener)
                    {
                        dLeff1_Plate = Math.Min(2 * Math.PI * dMx, Math.PI * dMx + 2 * dE);
                        dLeff2_Plate = Math.Min(4 * dMx + 1.25 * dEx, dE + 2 * dMx + 0.625 * dEx);
                    }
                    else
                    {
                        if (m_EC3Joint == EC3Joints.BasePlate)
                        {
                            // Plain base plates choose the pattern by nh = 1, 2, 3 or larger, and
                            // each pattern's Leff2 is capped at 0.5·Sum_Cols.
                            if (1 == m_BoltPattern.nh)
                            {
                                dLeff1_Plate = Math.Min(Math.PI * dMx, Math.PI * dMx + dE);
                                dLeff2_Plate = Math.Min(2 * dMx + 0.625 * dEx, dMx + 0.3125 * dEx + 0.5 * dE);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * Sum_Cols);
                            }
                            else if (2 == m_BoltPattern.nh)
                            {
                                dLeff1_Plate = Math.Min(2 * Math.PI * dMx, Math.Min(Math.PI * dMx + dW, Math.PI * dMx + 2 * dE));
                                dLeff2_Plate = Math.Min(4 * dMx + 1.25 * dEx, dE + 2 * dMx + 0.625 * dEx);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * Sum_Cols);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * dW + 2 * dMx + 0.625 * dEx);
                            }
                            else if (3 == m_BoltPattern.nh)
                            {
                                dLeff1_Plate = Math.Min(3 * Math.PI * dMx, 2 * Math.PI * dMx + dW);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, 2 * Math.PI * dMx + 2 * dE);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, Math.PI * dMx + 2 * dW);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, 1.5 * Math.PI * dMx + dW + dE);
                                dLeff2_Plate = Math.Min(6 * dMx + 1.875 * dEx, 4 * dMx + 1.25 * dEx + 0.5 * dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 4 * dMx + 1.25 * dEx + dE);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 2 * dMx + 0.625 * dEx + dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 3 * dMx + 0.9375 * dEx + 0.5 * dE + 0.5 * dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * Sum_Cols);
                            }
                            else
                            {
                                dLeff1_Plate = Math.Min(4 * Math.PI * dMx, 2 * Math.PI * dMx + 2 * dW);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, 3 * Math.PI * dMx + dW);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, 2 * Math.PI * dMx + dW + 2 * dE);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, Math.PI * dMx + 2 * dW + 2 * dE);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, 3 * Math.PI * dMx + 2 * dE);
                                dLeff1_Plate = Math.Min(dLeff1_Plate, Math.PI * dMx + 3 * dW);
                                dLeff2_Plate = Math.Min(8 * dMx + 2.5 * dEx, 4 * dMx + 1.25 * dEx + dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 6 * dMx + 1.875 * dEx + 0.5 * dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 4 * dMx + 1.25 * dEx + dE + 0.5 * dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 2 * dMx + 0.625 * dEx + dE + dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 6 * dMx + 1.875 * dEx + dE);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 2 * dMx + 0.625 * dEx + 1.5 * dW);
                                dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * Sum_Cols);
                            }
                        }
                        else
                        {
                            // For example, mx 30, e 50, w 100, ex 40 and Sum_Cols 200 give a Leff1
                            // candidate of 188.5, and Leff2 = min(170, 135), capped to 100 by
                            // 0.5·200. After the final minimum both lengths are 100.
                            dLeff1_Plate = Math.Min(2 * Math.PI * dMx, Math.Min(Math.PI * dMx + dW, Math.PI * dMx + 2 * dE));
                            dLeff2_Plate = Math.Min(4 * dMx + 1.25 * dEx, dE + 2 * dMx + 0.625 * dEx);
                            dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * Sum_Cols);
                            dLeff2_Plate = Math.Min(dLeff2_Plate, 0.5 * dW + 2 * dMx + 0.625 * dEx);
                        }
                    }
                }
                else if ((m_EC3Joint == EC3Joints.MomentEndPlate && i == nNumberOfBolusAbove + 1) || (m_EC3Joint == EC3Joints.FlangeHaunch && i == nNumberOfBolusAbove + 1) || (m_EC3Joint == EC3Joints.BasePlateCut && i == nNumberOfBolusAbove + 1) 
					|| (m_EC3Joint == EC3Joints.BasePlate && i == nNumberOfBolusAbove + 1) || (m_EC3Joint == EC3Joints.ApexSingleHaunch && i == nNumberOfBolusAbove + 1))
                {
                    // The row right below the flange uses α·m as its non-circular length.
                    dLeff1_Plate = 2 * Math.PI * dM;
                    dLeff2_Plate = dAlpha_g * dM;
                }
                else
                {
                    // Inner rows use 2πm and 4m + 1.25e.
                    dLeff1_Plate = 2 * Math.PI * dM;
                    dLeff2_Plate = 4 * dM + 1.25 * dE;
                }
                // Leff1 is the smaller of the two, Leff2 the non-circular one.
                dLeff1[i] = Math.Min(dLeff1_Plate, dLeff2_Plate);
                dLeff2[i] = dLeff2_Plate;
            }
        }

        /// <summary>
        /// End-plate geometry. e comes from the outer column gaps, ex is the first row gap and mx
        /// comes from the top offset. w is a middle gap, and m is the column-gap leftover within
        /// the main profile's half-width less half the secondary web and the weld. n and nx are
        /// capped at 1.25m and 1.25mx, and p comes from computePDistances in end-plate mode.
        /// </summary>
        private void ComputeGeometricalParameters4EndPlate(out double dM, out double dE, out double dE_min, 
			out double dNx, out double dEx, out double dMx, out double dW, out double dE_min_b, out double dN, out double[] dP) 
        {
            int nNoColumns = m_BoltPattern.IntermedDistCols.Length;
            int nMean = m_BoltPattern.nh / 2;

            dM = 0;
            // For example, column gaps [50,100,50] give e = 50.
            dE = Math.Min(m_BoltPattern.IntermedDistCols[0], m_BoltPattern.IntermedDistCols[nNoColumns - 1]);
            dEx = m_BoltPattern.IntermedDistRows[0];

            // For these joint kinds, mx = top offset [2] − first gap − weld term; for example, 100
            // − 40 − 5.66 = 54.34 with a weld of 5.
            if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate) 
                dMx = m_BoltVerticalTopOffset[2] - m_BoltPattern.IntermedDistRows[0] - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            else
            {
                double e_x = m_BoltPattern.IntermedDistRows[0];
                for (int i = 1; i < NumberOfOuterBolts[0]; i++)
                    e_x += m_BoltPattern.IntermedDistRows[i];

                // Haunches use the depth of the last outer row, and a top haunch adds its height.
                if (StiffenerInspector.Haunch.bTopHaunch)
                    dMx = m_BoltVerticalTopOffset[2] + StiffenerInspector.Haunch.dTopHaunchHeight - e_x - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
                else
                    dMx = Math.Abs(m_BoltVerticalTopOffset[2] - e_x) - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness;
            }
			// w is taken from the middle column gap. Base plates use their own index to select the
			// gap between the two central columns.
			dW = m_BoltPattern.IntermedDistCols[nNoColumns / 2];
			// For example, with 4 gaps the middle index is 2, but plain base plates use 4 − 2 − 1
			// = 1; with 3 gaps both give 1.
			if (m_EC3Joint == EC3Joints.BasePlate) 
				dW = m_BoltPattern.IntermedDistCols[nNoColumns - nNoColumns / 2 - 1];

            // emin_b takes ex when there are rows above, and e otherwise.
            dE_min = dEx;
            if (m_NumberOfOuterBolts[0] != 0)
                dE_min_b = dEx;
            else
                dE_min_b = dE;

            // For example, W 200, secondary web 10 and weld 5 give 95 − 5.66 = 89.34.
            double length = (m_MainBeamProfData.W - m_SecBeamProfData.tw) / 2.0 - (Welds.dWebWeldThickness) * 0.8 * Math.Sqrt(2);
            double dAuxLeft = 0;
            double dAuxRight = 0;
            double leftDiff = length - m_BoltHorizontalLeftOffset[1];
            double rightDiff = length - m_BoltHorizontalRightOffset[1];

            // m is what remains of that length after the gaps up to the middle column. For
            // example, gaps [50,100,50] with nh 2 and offset 0: 50 < 89.34 gives 39.34 and 150
            // does not update, so m = 39.34 on both sides.
            for (int i = 0; i < nMean + 1; i++)
            {
                dAuxLeft = dAuxLeft + m_BoltPattern.IntermedDistCols[i];
                if (dAuxLeft < length - m_BoltHorizontalLeftOffset[1])
                    leftDiff = length - m_BoltHorizontalLeftOffset[1] - dAuxLeft;
            }

            for (int i = nNoColumns - 1; i > nMean; i--)
            {
                dAuxRight = dAuxRight + m_BoltPattern.IntermedDistCols[i];
                if (dAuxRight < length - m_BoltHorizontalRightOffset[1])
                    rightDiff = length - m_BoltHorizontalRightOffset[1] - dAuxRight;
            }
            dM = Math.Min(leftDiff, rightDiff);

            if (m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                double w_offT = m_BoltVerticalTopOffset[1] + m_BoltVerticalTopOffset[2];
                double w_offL = m_BoltHorizontalLeftOffset[1] + m_BoltHorizontalLeftOffset[2];

                if (bCircularPlate)
                {
                    // Circular tube plate: m = √2·(top offset [2] − ex).
                    dM = m_BoltVerticalTopOffset[2] * Math.Sqrt(2) - dEx * Math.Sqrt(2);
                }
                else
                {
                    dM = Math.Min((w_offT / 2) - dEx - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness,
                              (w_offL / 2) - dE - 0.8 * Math.Sqrt(2) * Welds.dFlangeWeldThickness);

                    double Leff_cp2 = Math.Sqrt(Math.Pow(w_offT, 2) + Math.Pow(w_offL, 2)) / 2.0 - Math.Sqrt(Math.Pow(dEx, 2) + Math.Pow(dE, 2));
                    double Leff_cc2 = Math.Sqrt(Math.Pow(dEx, 2) + Math.Pow(dE, 2)) * Leff_cp2 * Math.Sqrt(Math.Pow(w_offT, 2) + Math.Pow(w_offL, 2)) / (8.0 * dEx * dE);

                    // Rectangular tube plate: if π·m exceeds Leff_cc2, m is replaced by the corner
                    // distance Leff_cp2.
                    if (Math.PI * dM > Leff_cc2)
                        dM = Leff_cp2;
                }
            }

            // For example, ex 40 and mx 54.34 give nx = min(40, 67.9) = 40; with no outer rows, e
            // 50 and m 39.34, n = min(50, 49.2) = 49.2.
            dNx = Math.Min(dE_min, 1.25 * dMx);
            dN = Math.Min(dE_min_b, 1.25 * dM);
            computePDistances(out dP, true);
        }

        /// <summary>
        /// Column geometry: e comes from the outer gaps plus the horizontal offsets, e1 from the
        /// first gap plus top offset [1], and m from the column gaps against (W − tw)/2 − 0.8R; n
        /// is capped at 1.25m. p is filled only in group mode, and tube plates return zeros.
        /// </summary>
        private void ComputeGeometricalParameters4Column(bool bIndividualCheck, out double dM, out double dE, out double dE_min, 
			out double dN, out double dE1, out double[] dP)
        {
            dM = 0; dE = 0; dE_min = 0; dN = 0; dE1 = 0;
            if (m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                dP = new double[1];
                return;
            }

			// Sized like dHr; computePDistances replaces it in group mode, otherwise it stays
			// zero.
			dP = new double[m_BoltPattern.nv - NumberOfOuterBolts[1] + 1];
			int nMean = m_BoltPattern.nh / 2;
			int nNoColumns = m_BoltPattern.IntermedDistCols.Length;

            double dCurvelength = (m_MainBeamProfData.W - m_MainBeamProfData.tw) / 2.0 - m_MainBeamProfData.R * 0.8;
			dE = Math.Min(m_BoltPattern.IntermedDistCols[0] + m_BoltHorizontalLeftOffset[1], m_BoltPattern.IntermedDistCols[nNoColumns - 1] + m_BoltHorizontalRightOffset[1]);

            dE_min = Math.Min(dE, Math.Min(m_BoltPattern.IntermedDistCols[0], m_BoltPattern.IntermedDistCols[nNoColumns - 1]));
			// For example, a first gap of 40 and an offset of 30 give e1 = 70.
			dE1 = m_BoltPattern.IntermedDistRows[0] + m_BoltVerticalTopOffset[1];

			double auxM = 0;
			double mLeft = 0;
			double mRight = 0;
			// Same walk as for the end-plate m; a side where no cumulative gap fits leaves 0, and
			// m then becomes 0.
			for (int i = 0; i < nMean + 1; i++)
			{
				auxM = auxM + m_BoltPattern.IntermedDistCols[i];
				if (auxM < dCurvelength - m_BoltHorizontalLeftOffset[1])
					mLeft = dCurvelength - m_BoltHorizontalLeftOffset[1] - auxM;
			}

			auxM = 0;
			for (int i = nNoColumns - 1; i > nMean; i--)
			{
				auxM += m_BoltPattern.IntermedDistCols[i];
				if (auxM < dCurvelength - m_BoltHorizontalRightOffset[1])
					mRight = dCurvelength - m_BoltHorizontalRightOffset[1] - auxM;
			}
			dM = Math.Min(mLeft, mRight);

			dN = Math.Min(dE_min, 1.25 * dM);
			if (!bIndividualCheck)
				computePDistances(out dP, false);
		}

		/// <summary>
		/// True when any row of the run is flagged as ignored; rows beyond the length of the flag
		/// array are not tested.
		/// </summary>
		private bool ContainsIgnoredBolt(int[] nConsideredBoltRows, bool[] bIgnoredBoltRows)
		{
			for (int index = 0; index < nConsideredBoltRows.Length; index++)
				if (bIgnoredBoltRows.Length > nConsideredBoltRows[index] && bIgnoredBoltRows[nConsideredBoltRows[index]])
					return true;
			return false;
		}

		/// <summary>
		/// True when the end-plate stiffener list holds any run row except the last, mirrored as nv
		/// − row when SignOfMoment is false; an empty list gives false.
		/// </summary>
		private bool ContainesAColumnFlange(int[] nConsideredBoltRows)
		{
			if (StiffenerIndexesOnEndPlate.Count > 0)
			{
				if (m_bSignOfMoment)
				{
					for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
						if (StiffenerIndexesOnEndPlate.Contains(nConsideredBoltRows[counter]))
							return true;
				}
				else
				{
					for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
						if (StiffenerIndexesOnEndPlate.Contains((m_BoltPattern.nv - nConsideredBoltRows[counter])))
							return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Side 0 checks column stiffeners, side 1 end-plate ones and side 2 both. The run's last
        /// row is skipped, so an index matches only an earlier row; for example, [2,3,4] matches 3
        /// but not 4. With a top haunch the rows are mirrored as nv − row.
        /// </summary>
        private bool ContainsAnInnerStiffener(int[] nConsideredBoltRows, int nSide)
        {
            if (StiffenerIndexesOnColumn.Count > 0)
            {
                // if the current side is 0 (upper plate) or 2 (both the plates have an inner stiffener (most general case))
                if (nSide == 0 || nSide == 2) 
                {
                    if (StiffenerInspector.Haunch.bTopHaunch == false)
                    {
                        for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
                            if (StiffenerIndexesOnColumn.Contains(nConsideredBoltRows[counter]))
                                return true;
                    }
                    else
                    {
                        for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
                            if (StiffenerIndexesOnColumn.Contains((m_BoltPattern.nv - nConsideredBoltRows[counter])))
                                return true;
                    }

                }
            }
            if (StiffenerIndexesOnEndPlate.Count > 0)
            {
                // if the current side is 1 (bottom plate) or 2 (both the plates have an inner stiffener (most general case))
                if (nSide == 1 || nSide == 2) 
                {
                    if (StiffenerInspector.Haunch.bTopHaunch == false)
                    {
                        for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
                            if (StiffenerIndexesOnEndPlate.Contains(nConsideredBoltRows[counter]))
                                return true;
                    }
                    else
                    {
                        for (int counter = 0; counter < nConsideredBoltRows.Length - 1; counter++)
                            if (StiffenerIndexesOnEndPlate.Contains((m_BoltPattern.nv - nConsideredBoltRows[counter])))
                                return true;
                    }                    
                }
            }

			// Cut, plain and apex joints report side 0 as containing a stiffener in every case.
			if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                if (nSide == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Computes the lever arms of the rows from a reference line above the bottom edge, with
        /// dHr_sum the sum of their squares. nNht is the bolt count nv·nh, or for tube plates the
        /// BoltsIndex sum.
        /// </summary>
        private void ComputeHorizontalDistances(double dM, out double[] dHr, out double dHr_sum, out int nNht)
        {
            dHr_sum = 0;
            nNht = m_BoltPattern.nv * m_BoltPattern.nh;

            // Same reference choice as the per-bolt check, extended to flange haunches loaded
            // toward their haunch, apex joints and plain base plates.
            if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.BasePlateCut ||
                (m_StiffenerInspector.Haunch.bTopHaunch == false && m_StiffenerInspector.Haunch.bBottomHaunch == false) ||
                (m_EC3Joint == EC3Joints.FlangeHaunch && dM < 0 && m_StiffenerInspector.Haunch.bBottomHaunch) ||
                (m_EC3Joint == EC3Joints.FlangeHaunch && dM > 0 && m_StiffenerInspector.Haunch.bTopHaunch) ||
                m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.BasePlate)
            {
                if (m_EC3Joint == EC3Joints.TubeBasePlate)
                {
                    //TUBE BASE PLATE
                    dHr = new double[m_nNumberOfBolts - m_NumberOfOuterBolts[1]];

                    double dAux = 0;
                    // Load parallel to the flange: the reference is the bottom offset, plus half
                    // the flange unless the section type is I; otherwise it starts from the left
                    // offset.
                    if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                    {
                        if (object.Equals(m_MainBeamProfData.SectionType, "I"))
                            dAux = dAux + m_BoltVerticalBottomOffset[2];
                        else
                            dAux = dAux + m_BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2.0;
                    }
                    else
                    {
                        dAux = dAux + m_BoltHorizontalLeftOffset[2] + m_dSecBeamFlange / 2.0;
                    }

                    int count1 = 0;
                    double dAux1 = 0;
                    for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                    {
                        dAux1 = dAux1 + m_BoltPattern.IntermedDistRows[i];
                        if (dAux1 >= dAux)
                        {
                            dHr[i] = dAux1 - dAux;
                            dHr_sum = dHr_sum + dHr[i] * dHr[i];

                            // Each extra bolt of row i copies its arm into slots filled from the
                            // end. For example, BoltsIndex [0,2,2] gives 5 bolts, dHr [0, h1, h2,
                            // h1, h2] and a sum of 2h1² + 2h2².
                            for (int j = 0; j < m_nBoltsIndex[i] - 1; j++)
                            {
                                count1++;
                                dHr[m_nNumberOfBolts - m_NumberOfOuterBolts[1] - count1] = dHr[i];
                                dHr_sum = dHr_sum + dHr[i] * dHr[i];
                            }
                        }
                    }
                }
                else
                {
                    // One slot per row plus the unused index 0, less NumberOfOuterBolts[1].
                    dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];

                    double dAux = 0;
                    double dAux1 = 0;
                    // A negative bottom offset leaves the reference at the bottom edge.
                    if (m_BoltVerticalBottomOffset[2] >= 0)
                    {
                        dAux = dAux + m_BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2.0;
                    }
                    for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                    {
                        dAux1 = dAux1 + m_BoltPattern.IntermedDistRows[i];
                        if (dAux1 >= dAux)
                        {
                            dHr[i] = dAux1 - dAux;
                            dHr_sum = dHr_sum + dHr[i] * dHr[i];
                        }
                    }
                }
            }
            else
            {
                /** BOTTOM BOLT ROWS DEFINITION **/
                dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];

                double dAux = 0;
                double dAux1 = 0;
                // Haunch case: the reference is the bottom offset plus half the haunch flange for
                // M > 0, otherwise half the beam flange.
                if (m_StiffenerInspector.Haunch.bBottomHaunch)
                {
                    dAux = m_BoltVerticalBottomOffset[2];
                    if (dM > 0)
                        dAux += m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2.0;
                    else
                        dAux += m_dSecBeamFlange / 2.0;
                }
                else
                {
                    dAux = m_BoltVerticalBottomOffset[2];
                    if (dM > 0)
                        dAux += m_StiffenerInspector.Haunch.dTopHaunchFlange / 2.0;
                    else
                        dAux += m_dSecBeamFlange / 2.0;
                }

                // Rows with an index above myind, the last NumberOfOuterBolts[1] rows, get no
                // lever arm.
                int myind = m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1];
                for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
                {
                    dAux1 = dAux1 + m_BoltPattern.IntermedDistRows[i];
                    if (dAux1 >= dAux && i <= myind)
                    {
                        dHr[i] = dAux1 - dAux;
                        dHr_sum = dHr_sum + dHr[i] * dHr[i];
                    }
                }
            }

            // Tube plates take the bolt count from BoltsIndex.
            if (m_EC3Joint == EC3Joints.TubeBasePlate)
                nNht = m_nNumberOfBolts - 1;
        }

		/// <summary>
		/// Unthreaded bolts and the materials 4.6, 5.6 and 8.8 give 0.6; every other threaded
		/// material gives 0.5.
		/// </summary>
		private double getAlphaV()
		{
			if (m_ThreadCondition == eBoltThreadCondition.Unthreaded)
				return 0.6;
			else
			{
				if (m_sBoltMaterial == "4.6" || m_sBoltMaterial == "5.6" || m_sBoltMaterial == "8.8")
					return 0.6;
				else
					return 0.5;
			}
		}

		/// <summary>
		/// Half pitches p per row with the vertical slot length removed: row 1 takes half the gap
		/// below it, inner rows the mean of their two gaps, and the last row half the gap above it.
		/// </summary>
		private void computePDistances(out double[] dP, bool bCheckInEndPlate)
		{
			dP = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
			// End-plate mode, or a single hole size, uses VertLength[0], otherwise [1]; the slot
			// length is the hole length minus the bolt diameter and the tolerance.
			double dVerticalSlot = 0;
			// Check for slotted holes.
			if (bCheckInEndPlate || m_BoltPattern.Hole.VertLength.Length == 1)
				dVerticalSlot = m_BoltPattern.Hole.VertLength[0] - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance);
			else
				dVerticalSlot = m_BoltPattern.Hole.VertLength[1] - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance);

			// P(i) = 0.5 * (a_i - deltaV)
			if (dP.Length > 1)
				dP[1] = 0.5 * (m_BoltPattern.IntermedDistRows[1] - dVerticalSlot);
			// For example, gaps [40,80,80,60] with no slot and NumberOfOuterBolts[1] 0 give p =
			// [0, 40, 80, 40].
			for (int i = 2; i < m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1; i++)
			{
				if (i + 1 < m_BoltPattern.IntermedDistRows.Length - m_NumberOfOuterBolts[1])
					dP[i] = (m_BoltPattern.IntermedDistRows[i - 1] - dVerticalSlot + m_BoltPattern.IntermedDistRows[i] - dVerticalSlot) / 2;
				else
					dP[i] = 0.5 * (m_BoltPattern.IntermedDistRows[i - 1] - dVerticalSlot);
			}
		}

		/// <summary>
		/// beff of the column web: for cut base plates 2√2·a + 5(tf + R), with a = 0 when
		/// EndPlateFlangeConn is set; otherwise the smaller effective length of the row or run.
		/// </summary>
		private double EffectiveWidthOfColumnWebInTension(double[] dLeff1, double[] dLeff2, int nBoltRowIndex)
		{
            double dRetVal = 0;

            if (m_EC3Joint == EC3Joints.BasePlateCut)
            {
                double weldThickness = m_bEndPlateFlangeConn == true ? 0 : Welds.dFlangeWeldThickness;
                dRetVal = 2 * Math.Sqrt(2) * weldThickness + 5 * (m_MainBeamProfData.tf + m_MainBeamProfData.R);
            }
            else
                dRetVal = Math.Min(dLeff1[nBoltRowIndex], dLeff2[nBoltRowIndex]);

			return dRetVal;
		}

		#endregion

		#region Properties

        /// <summary>
        /// Divides the axial and shear shares; the default is one.
        /// </summary>
        public int NumberOfIdenticalConnObjs
		{
			get { return m_nNumberOfIdenticalConnObjs; }
			set { m_nNumberOfIdenticalConnObjs = value; }
		}

		public int SlottedHoles 
		{
			get { return m_nSlottedHoles; }
			set { m_nSlottedHoles = value; }
		}

		public int SlottedDirection 
		{
			get { return m_nSlotDirection; }
			set { m_nSlotDirection = value; }
		}

		public int SlottedHolesOnMain 
		{
			get { return m_nSlottedHolesOnMain; }
			set { m_nSlottedHolesOnMain = value; }
		}

		public int SlottedDirectionOnMain 
		{
			get { return m_nSlotDirectionOnMain; }
			set { m_nSlotDirectionOnMain = value; }
		}

		public string BoltStandard 
		{
			get { return m_sBoltStandard; }
			set { m_sBoltStandard = value; }
		}

		public string BoltMaterial 
		{
			get { return m_sBoltMaterial; }
			set { m_sBoltMaterial = value; }
		}

        /// <summary>
        /// The code reads [1] and [2]: [1] for base-plate extension rows and e1, [2] for the
        /// flange-side extension and mx.
        /// </summary>
        public double[] BoltVerticalTopOffset 
		{ 
			get { return m_BoltVerticalTopOffset; } 
			set { m_BoltVerticalTopOffset = value; } 
		}

        public double[] BoltVerticalBottomOffset 
		{ 
			get { return m_BoltVerticalBottomOffset; } 
			set { m_BoltVerticalBottomOffset = value; } 
		}

        /// <summary>
        /// Filled only for single-row labels by the column web tension.
        /// </summary>
        public double[] BeffTrWc 
		{ 
			get { return m_dBeffTrWc; } 
			set { m_dBeffTrWc = value; } 
		}

        public double[] MinLeff_col 
		{ 
			get { return m_dMinLeff_col; } 
			set { m_dMinLeff_col = value; } 
		}

        public double[] MinLeff_plate 
		{ 
			get { return m_dMinLeff_plate; } 
			set { m_dMinLeff_plate = value; } 
		}

        /// <summary>
        /// Governing resistance per row from IndividualBoltRowsCheck; index 0 is unused.
        /// </summary>
        public double[] FtrRd 
		{ 
			get { return m_dFtrRd; } 
			set { m_dFtrRd = value; } 
		}

        public double[] BoltHorizontalLeftOffset 
		{ 
			get { return m_BoltHorizontalLeftOffset; } 
			set { m_BoltHorizontalLeftOffset = value; } 
		}

        public double[] BoltHorizontalRightOffset 
		{ 
			get { return m_BoltHorizontalRightOffset; } 
			set { m_BoltHorizontalRightOffset = value; } 
		}

		/// <summary>
		/// Row indices of column stiffeners; Count and Contains are read for flange haunches and
		/// stiffened cases, so the list must be set there.
		/// </summary>
		public ArrayList StiffenerIndexesOnColumn 
		{ 
			get { return m_StiffenerIndexesOnColumn; } 
			set { m_StiffenerIndexesOnColumn = value; } 
		}

		public ArrayList StiffenerIndexesOnEndPlate 
		{ 
			get { return m_StiffenerIndexesOnEndPlate; } 
			set { m_StiffenerIndexesOnEndPlate = value; } 
		}

		/// <summary>
		/// For stiffener index k, [k,0] minus half of [k,1] minus 0.8·√2·[k,2] gives the clear
		/// distance fed to α.
		/// </summary>
		public double[,] StiffenerDistancesOnColumn 
		{ 
			get { return m_StiffenerDistancesOnColumn; } 
			set { m_StiffenerDistancesOnColumn = value; } 
		}

		public double BeamWebThickness 
		{ 
			get { return m_dBeamWebThickness; } 
			set { m_dBeamWebThickness = value; } 
		}

		/// <summary>
		/// Maps to m_dSecBeamFlange, which is added halved to the lever-arm references and
		/// subtracted whole in clear distances.
		/// </summary>
		public double BeamFlangeThickness 
		{ 
			get { return m_dSecBeamFlange; } 
			set { m_dSecBeamFlange = value; } 
		}

		public double BeamWidth 
		{ 
			get { return m_dSecBeamWidth; } 
			set { m_dSecBeamWidth = value; } 
		}

		public eBoltThreadCondition ThreadCondition 
		{ 
			get { return m_ThreadCondition; } 
			set { m_ThreadCondition = value; } 
		}

		/// <summary>
		/// [0] counts the rows treated as above the flange; [1] removes rows from the bottom of the
		/// row range.
		/// </summary>
		public int[] NumberOfOuterBolts 
		{ 
			get { return m_NumberOfOuterBolts; } 
			set { m_NumberOfOuterBolts = value; } 
		}

		public double PlateClearance 
		{ 
			get { return m_dPlateClearance; } 
			set { m_dPlateClearance = value; } 
		}

		public bool OutsideTopStiffener 
		{ 
			get { return m_bOutsideTopStiffener; } 
			set { m_bOutsideTopStiffener = value; } 
		}

		/// <summary>
		/// Receives demands and value-only resistances during the fills, and supplies stiffener
		/// resistances and haunch data; it must be set before Check.
		/// </summary>
		public StiffenersStrengthCheck StiffenerInspector 
		{ 
			get { return m_StiffenerInspector; } 
			set { m_StiffenerInspector = value; } 
		}

        /// <summary>
        /// Exposes the end-plate bending resistances per row.
        /// </summary>
        public double[] DesignTensionResistance
		{
            get { return m_dFtrEpRd; }
            set { m_dFtrEpRd = value; }
        }

		public bool EndPlateIsWider 
		{ 
			get { return m_bIsEndPlateWider; } 
			set { m_bIsEndPlateWider = value; } 
		}

		/// <summary>
		/// Read only by ContainesAColumnFlange, to mirror row indices.
		/// </summary>
		public bool SignOfMoment 
		{ 
			get { return m_bSignOfMoment; } 
			set { m_bSignOfMoment = value; } 
		}

        /// <summary>
        /// Copy of the row demands made by the individual fill.
        /// </summary>
        public double[] FtrEd
		{
			get { return m_dFtrEd; }
			set { m_dFtrEd = value; }
		}

		public int[] BoltsIndex 
		{ 
			get { return m_nBoltsIndex; } 
			// Setting the per-row bolt counts also sets m_nNumberOfBolts to one plus their sum;
			// for example, [0,2,2] gives 5.
			set 
			{
				m_nBoltsIndex = value;
				m_nNumberOfBolts = 1;
				for (int i = 0; i < m_nBoltsIndex.Length; i++)
				{
					m_nNumberOfBolts += m_nBoltsIndex[i];
				}
			} 
		}

		public bool bCircularPlate 
		{ 
			get { return m_bCircularPlate; } 
			set { m_bCircularPlate = value; } 
		}

		public int[] IsDevelopedPryingEffect 
		{ 
			get { return m_nIsDevelopedPryingEffect; } 
			set { m_nIsDevelopedPryingEffect = value; } 
		}

		public bool MoreThanTwoOutSideBolts 
		{ 
			get { return m_bMoreThanTwoOutSideBolts; } 
			set { m_bMoreThanTwoOutSideBolts = value; } 
		}

		public eLoadDirection LoadDirection 
		{ 
			get { return m_LoadDirection; } 
			set { m_LoadDirection = value; } 
		}

        /// <summary>
        /// Write-only; when set, the weld term drops out of the cut base plate web width.
        /// </summary>
        public bool EndPlateFlangeConn
        {
            set { m_bEndPlateFlangeConn = value; }
        }

        /// <summary>
        /// Filled by ComputePryingArray; only plain and cut base plates mark rows.
        /// </summary>
        public int[] IsOnExtension 
        { 
            get { return m_nIsOnExtension; } 
        }

        public eStandardEN StandardEN
        {
            get
            {
                return m_StandardEN;
            }
            set
            {
                m_StandardEN = value;
            }
        }

        #endregion

        private UnitFormattableString m_UnitFormattableString;
		private JointDesignReport m_Report;
		private RectangularBoltPattern m_BoltPattern;
		private DesignSystem m_DesignSystem;
		private eBoltThreadCondition m_ThreadCondition;
		private EC3Joints m_EC3Joint;
		private UnitsManager m_UM;
		private eLoadDirection m_LoadDirection;
		private eStandardEN m_StandardEN;
		private StiffenersStrengthCheck m_StiffenerInspector;
        private double[] m_ConnObjThickness;
		private double[] m_ConnObjTensileStrength;
		private double[] m_ConnObjYieldingStrength;
		/// <summary>
		/// Three slots; callers can replace the array through the property.
		/// </summary>
		private double[] m_BoltVerticalTopOffset;
		private double[] m_BoltVerticalBottomOffset;
		private double[] m_BoltHorizontalLeftOffset;
		private double[] m_BoltHorizontalRightOffset;
        private double[] m_dBeffTrWc;
        private double[] m_dMinLeff_col;
        private double[] m_dMinLeff_plate;
        private double[] m_dFtrRd;
        /// <summary>
        /// End-plate bending resistances, also exposed as DesignTensionResistance.
        /// </summary>
        private double[] m_dFtrEpRd;
        private double[] m_dFtrEd;
		private ArrayList m_StiffenerIndexesOnColumn;
		private ArrayList m_StiffenerIndexesOnEndPlate;
		private double[,] m_StiffenerDistancesOnColumn;
		/// <summary>
		/// Three slots; only [0] and [1] are read.
		/// </summary>
		private int[] m_NumberOfOuterBolts;
		/// <summary>
		/// Per-row bolt counts for tube plates, indexed by row.
		/// </summary>
		private int[] m_nBoltsIndex;
		private int[] m_nIsDevelopedPryingEffect;
		private int[] m_nIsOnExtension;
		private int m_nNumberOfConnObjs;
		private int m_nSlottedHoles;
		private int m_nSlotDirection;
		private int m_nSlottedHolesOnMain;
		private int m_nSlotDirectionOnMain;
		/// <summary>
		/// One plus the BoltsIndex sum; set only through BoltsIndex.
		/// </summary>
		private int m_nNumberOfBolts;
		private int m_nNumberOfIdenticalConnObjs;
        string m_sBoltStandard;
        string m_sBoltMaterial;

        private ProfileData m_MainBeamProfData;
        private ProfileData m_SecBeamProfData;

        double m_dSecBeamWidth;
        double m_dSecBeamFlange;
        double m_dBeamWebThickness;

        double m_dFub;
        double m_dWaserThicknes;    // Thickness of the waser
        double m_dNutThickness;     // Thickness of the nut
        double m_dBoltHeadThickness;// Thickness of the head of the bolt

        /// <summary>
        /// Set by each fill method before the effective lengths that read it.
        /// </summary>
        bool bColumnEndCase;
        double m_dPlateClearance;
        bool m_bOutsideTopStiffener;
        bool m_bIsEndPlateWider;
        bool m_bSignOfMoment;
        bool m_bCircularPlate;
        bool m_bMoreThanTwoOutSideBolts;
        bool m_bContinueVerification; // Verify all the rows when no row is in tension
        bool m_bEndPlateFlangeConn;

		/// <summary>
		/// Weld sizes by location; each use multiplies them by 0.8·√2, or by 2√2 in the cut base
		/// plate web width.
		/// </summary>
		public struct WeldData
		{
            public double dWebWeldThickness;
            public double dFlangeWeldThickness;
			public double dStiffWeldThickness;
		}
		
		/// <summary>
		/// Per-row arrays are indexed from 1. The plain scalars come from
		/// ComputeGeometricalParameters4Column and the _pl ones from
		/// ComputeGeometricalParameters4EndPlate.
		/// </summary>
		public struct IndividualBoltRowsData
		{
			public bool bSkipCheck;
			/// <summary>
			/// Lever arms per row; index 0 is unused, and the length sets every per-row array.
			/// </summary>
			public double[] dHr;
			public double dHr_sum;
			public int nNht;
			/// <summary>
			/// Row demands, negative for compressed rows.
			/// </summary>
			public double[] dFtrEd;   
			public double m;
			public double e;                 
			public double emin;
			public double n;	
			public double e1;
			public double m_pl;
			public double e_pl;
			public double emin_pl;
			public double nx_pl;
			public double ex_pl;
			public double mx_pl;
			public double w_pl;
			public double emin_b_pl;
			public double n_pl;
			public double[] dLeff1;
			public double[] dLeff2;
			public double[] dLeff1_endPlate;
			public double[] dLeff2_endPlate;
			public double[] mArray;
		}
		
		/// <summary>
		/// Per-run arrays are indexed by position in nRowsIndexes; p_Col and p_Plt are indexed by
		/// row.
		/// </summary>
		public struct GroupOfBoltRowsData
		{
			public bool bSkipCheck;
			/// <summary>
			/// True for rows whose demand is negative; runs containing one are skipped.
			/// </summary>
			public bool[] bIgnoredBoltRow;
			/// <summary>
			/// Count of runs kept after filtering.
			/// </summary>
			public int nArrayDimension;
			public int nStartIndex;
			/// <summary>
			/// Each entry lists the consecutive row numbers of one run.
			/// </summary>
			public int[][] nRowsIndexes;
			public double m;                    
			public double e;                    
			public double emin;
			public double n;
			public double e1;					
			public double[] p_Col;				
			public double[] p_Plt;				
			public double m_pl;
			public double e_pl;
			public double emin_pl;
			public double nx_pl;
			public double ex_pl;
			public double mx_pl;
			public double w_pl;
			public double emin_b_pl;
			public double n_pl;
			public double[] dLeff1;
			public double[] dLeff2;
			public double[] dLeff1_endPlate;
			public double[] dLeff2_endPlate;
		}
	}
}
