/*
 * Computes the rotational stiffness of a steel joint from component stiffness coefficients and
 * writes each step, formula and value into a JointDesignReport as it goes. The caller builds the
 * object and then pushes geometry, per-row arrays and resistances through the setters; every
 * per-row array leaves index 0 unused and holds bolt rows from index 1. Check runs the
 * beam-to-column path: component coefficients (or the apex variant), horizontal distances, level
 * arm, equivalent coefficient, Sj_ini, classification, elastic and plastic rotations, then two
 * diagrams. Check_BasePlateDesign is a separate base-plate path that builds k13, k15 and k16, uses
 * lever arms and distances supplied from outside, and picks one of four stiffness combinations by
 * CaseDesignResistance. Both paths read m_dMjRd through getStiffenessRatio, and
 * RotationElasticLimit adds onto that field, so the order of calls changes the results.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AstCore;
using AstroSTEELDatabase;
using DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstroCalc;
using AstroConst;

namespace EC3JointDesign
{
	/// <summary>
	/// The constructor leaves m_StiffenerInspector null and sizes most per-row arrays at one
	/// element, so StiffenerInspector and the row arrays must be set before Check; with one-element
	/// arrays every row loop runs zero times.
	/// </summary>
	internal class RotationalStiffnessCheck
	{
		/// <summary>
		/// Unit-aware formatter built from the UnitsManager; every formatted report value goes
		/// through it via GenericString.
		/// </summary>
		UnitFormattableString	m_UnitFormattableString;
		JointDesignReport m_Report;
		RectangularBoltPattern m_BoltPattern;
		DesignSystem m_DesignSystem;
		EC3Joints m_EC3Joint;
		UnitsManager m_UM;
		ProfileData m_ColumnProfData;
		double m_dBeamFlangeThickness, m_dBeamHeight;
		double m_dPlateThickness, m_dFlangeWeldThickness;
		/// <summary>
		/// Per-row inputs, index 0 unused. The length of m_dBeffTrWc sets how many rows Check
		/// processes, so the other arrays must be at least as long.
		/// </summary>
		double[] m_dBeffTrWc, m_dMinLeff_col, m_dMinLeff_plate, m_dFtrRd;
		/// <summary>
		/// Distance cubed in the k4 denominator, so it must be nonzero whenever a row is processed.
		/// </summary>
		double m_dM_col;
		/// <summary>
		/// m_dM_plate and m_dMx_plate are the two alternative distances cubed in the k5 and k15
		/// denominators; a flag per row decides which one that row uses.
		/// </summary>
		double m_dM_plate, m_dMx_plate;
		double m_dBoltElongation, m_dBoltVerticalBottomOffset;
		double m_dSecBeamMomentOfInertia, m_dSecBeamLength;
		string m_sBoltStandard, m_sBoltMaterial;
		/// <summary>
		/// Only index 1 is read: it shortens the horizontal-distance array and limits which rows
		/// get a distance.
		/// </summary>
		int[] m_NumberOfOuterBolts;
		Material m_BeamMaterial;
		AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;
		string m_sOutputPath, m_sOutputPath_Stiffness;
		StiffenersStrengthCheck m_StiffenerInspector;
		double m_dBoltVerticalOffsetPlateSecBeam;
		double m_dbeffFlange, m_dleffFlange;
		/// <summary>
		/// Index 0 holds the plate-side value and index 1 the column-side value; only
		/// Check_BasePlateDesign reads them, so both arrays need at least two entries before that
		/// call.
		/// </summary>
		double[] m_dLeverArmBothCompression, m_dLeverArmBothTension;
		string m_sConcreteClass;
		/// <summary>
		/// Starts as the value given to the MjRd setter; RotationElasticLimit adds the row
		/// contributions to it and rescales it, and getStiffenessRatio compares the moment against
		/// whatever it holds at that moment.
		/// </summary>
		double m_dMjRd;
		/// <summary>
		/// Selects the stiffness combination in Check_BasePlateDesign: 1, 2, 31 or 32. Value 1 also
		/// skips the k15/k16 row loop.
		/// </summary>
		int m_nCaseDesignResistance;
		PlateData m_PlateData;
		/// <summary>
		/// Per-row flags compared with 1; any other value means the flag is off.
		/// </summary>
		int[] m_nIsDevelopedPryingEffect, m_nIsOnExtension;
		double m_dBeamArea;
		/// <summary>
		/// Row distances used only by Check_BasePlateDesign; Check computes its own distances in
		/// ComputeHorizontalDistances.
		/// </summary>
		double[] m_dHr;

		/// <summary>
		/// The plate material goes into a new PlateData and the secondary beam material becomes
		/// m_BeamMaterial, whose E is used for classification and the base-plate formulas.
		/// </summary>
		public RotationalStiffnessCheck(AstSTEELAUTOMATIONLib.INodeStressAppModule _pCurSMRule, EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, 
																		RectangularBoltPattern pattern, ProfileData _ColumnProfData, Material _plateMat, Material _secBeamMat)
		{
			m_EC3Joint = _EC3Joint;
			m_Report = Report;
			m_DesignSystem = _DesignSystem;
			m_BoltPattern = pattern;

			// One-element arrays contain only the unused index 0, so nothing is computed per row
			// until the setters supply real arrays.
			m_dBeffTrWc			= new double[1];
			m_dMinLeff_col		= new double[1];
			m_dMinLeff_plate	= new double[1];
			m_dFtrRd			= new double[1];
			m_NumberOfOuterBolts= new int[3];
			m_dLeverArmBothCompression = new double[1];
			m_dLeverArmBothTension = new double[1];

			m_dM_col = 0.0;
			m_dM_plate = 0.0;
			m_dMx_plate = 0.0;

			m_UM = UM;
			m_UnitFormattableString = new UnitFormattableString(UM);

			m_PlateData = new PlateData();
			m_PlateData.Material = _plateMat;
			m_BeamMaterial = _secBeamMat;

			// Geometric defaults that stay in use until the matching setters override them.
			m_dBeamFlangeThickness = 10;
			m_dBeamHeight = 100;
			m_dPlateThickness = 10;
			m_dFlangeWeldThickness = 4;
			m_ColumnProfData = _ColumnProfData;
			m_dBoltVerticalBottomOffset = 0.0;
			m_dSecBeamLength = 100;

			m_sBoltStandard = "6914";
			m_sBoltMaterial = "10.9";

			m_pCurSMRule = _pCurSMRule;

			m_sOutputPath = "";
			m_sOutputPath_Stiffness = "";

			m_dBoltVerticalOffsetPlateSecBeam = m_dBoltVerticalBottomOffset;		// operacion por defecto, si el usuario especifica otra cosa el usuario debe introducir un nuevo valor
		}

		/// <summary>
		/// Writes the base-plate stiffness chapter. dM feeds the stiffness ratio, dfE enters the Sj
		/// formula, and the result appears only in the report, because the method returns kOK on
		/// every path.
		/// </summary>
		public CheckState Check_BasePlateDesign(double dM, double dN, double dfE)
		{
			CheckState eCheckState = CheckState.kOK;
			m_Report.AddChapter(Prompts.Instance["JCheck_RotationalStiffness"]);
			m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);

			double dAst=0.0;
			// Tensile stress area looked up from the bolt standard and diameter; k16 reuses it for
			// each row.
			Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAst);

			bool bCircularBeam = false;
			// Section types "O" and "D" count as circular; this matters only together with
			// TubeBasePlate.
			if ("O" == m_ColumnProfData.SectionType || "D" == m_ColumnProfData.SectionType) bCircularBeam = true;

			// k13
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k13"], ParagraphStatus.kNormal);
			double dE = m_BeamMaterial.E;
			double dPartialSFMJ0;
			// The concrete's strength comes back in MPa together with its modulus E_cm (MPa),
			// which is divided by 1000 below (kN/mm2) before it goes into k13.
			double dSigmaC = AstorJointsCalculation.Instance.getDesignBearingStrength(m_sConcreteClass, out dPartialSFMJ0);// [MPa]
			dPartialSFMJ0 /= 1000;
			double dk13;
			// Circular tube on a base plate: the compressed area comes from a strip of width dC
			// around the tube wall instead of from beff·leff.
			if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularBeam != false)
			{
				double dfJ = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
				// dfjd = dSigmaC/1.5 and dFtrdash = 2·dfjd/3; dC = tp·√(1000·fy/(3·dFtrdash·γM0))
				// grows with plate thickness and steel strength.
				double dfjd = dSigmaC / 1.5;
				double dFtrdash = 2.0 * dfjd / 3.0;
				double dC = m_dPlateThickness * Math.Pow(1000.0 * m_PlateData.Material.Fy / (3.0 * dFtrdash * dfJ), 0.5);
				// dC is capped at the plate overhang (L − H)/2 so the strip never reaches past the
				// plate edge.
				if (dC > (m_PlateData.L - m_ColumnProfData.H) / 2.0)	dC = (m_PlateData.L - m_ColumnProfData.H) / 2.0;
				double dzjeff = 0.0;
				// When dC is smaller than the inner radius W/2 − tf, the area is a ring between
				// radii W/2 + dC and W/2 − tf − dC; otherwise the inner hole vanishes and the
				// whole disc of radius W/2 + dC counts.
				if (dC < (m_ColumnProfData.W / 2.0 - m_ColumnProfData.tf))
					dzjeff = Math.PI * (Math.Pow(m_ColumnProfData.W / 2.0 + dC, 2.0) - Math.Pow(m_ColumnProfData.W / 2.0 - m_ColumnProfData.tf - dC, 2.0));
				else
					dzjeff = Math.PI * Math.Pow(m_ColumnProfData.W / 2.0 + dC, 2.0);

				// k13 = E_c·√A / (1.275·E); the concrete modulus has already been divided by 1000.
				dk13 = dPartialSFMJ0 * Math.Sqrt(dzjeff) / (1.275 * dE);
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiffCircularBeam_k13_Formula"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiffCircularBeam_k13_Formula_Values"], dPartialSFMJ0, dzjeff, 1.275, dE), ParagraphStatus.kNormal);
			}
			else
			{
				// Rectangular case: √(beff·leff) from the BeffFlange and LeffFlange setters
				// replaces the circular area.
				dk13 = dPartialSFMJ0 * Math.Sqrt(m_dbeffFlange * m_dleffFlange) / (1.275 * dE);
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k13_Formula"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k13_Formula_Values"], dPartialSFMJ0, m_dbeffFlange, m_dleffFlange, dE), ParagraphStatus.kNormal);
			}
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], 13, dk13), ParagraphStatus.kNormal);

			// k16
			List<double> hk15 = new List<double>() { 0.0 };
			// Both lists start with a 0.0 at position 0 so that list position 1 holds the first
			// kept row, in line with the index-1 convention of the other arrays.
			List<double> hk16 = new List<double>() { 0.0 };
			double dksum = 0.0;
			// Case 1 skips the row loop, the keff, the level arm and the equivalent coefficient;
			// dksum then stays 0.
			if (m_nCaseDesignResistance != 1)
			{
				for (int i = 1; i < m_dMinLeff_plate.Length; ++i)
				{
					// Rows with non-positive leff are skipped entirely, so list positions count
					// only kept rows and not bolt row numbers. The keff loop and m_dHr are indexed
					// by that position.
					if (m_dMinLeff_plate[i] > 0.0)
					{
						// k15
						m_Report.AddParagraph("", ParagraphStatus.kNormal);
						if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
							m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
						else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
							m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
						else
							m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));
						m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k15"], ParagraphStatus.kNormal);
						// A row flagged as on the extension takes m_dMx_plate; every other row
						// takes m_dM_plate.
						double dMomentSelected = m_nIsOnExtension[i] == 1 ? m_dMx_plate : m_dM_plate;
						// A prying flag of 1 gives k15 the factor 0.85 and k16 the factor 1.6;
						// otherwise 0.425 and 2.0 are used.
						if (1 == m_nIsDevelopedPryingEffect[i])
						{
							hk15.Add(0.85 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3.0) / Math.Pow(dMomentSelected, 3.0));
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula"], i, 0.85), ParagraphStatus.kNormal);
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula_Values"], i, 0.85, m_dMinLeff_plate[i], m_dPlateThickness, dMomentSelected), ParagraphStatus.kNormal);
						}
						else
						{
							hk15.Add(0.425 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3.0) / Math.Pow(dMomentSelected, 3.0));
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula"], i, 0.425), ParagraphStatus.kNormal);
							m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k15_Formula_Values"], i, 0.425, m_dMinLeff_plate[i], m_dPlateThickness, dMomentSelected), ParagraphStatus.kNormal);
						}
						m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 15, i, hk15[hk15.Count - 1]), ParagraphStatus.kNormal);

						// k16
						hk16.Add((1 == m_nIsDevelopedPryingEffect[i] ? 1.6 : 2.0) * dAst / m_dBoltElongation);
						m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k16"], ParagraphStatus.kNormal);
						m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k16_Formula"], i, 1 == m_nIsDevelopedPryingEffect[i] ? 1.6 : 2.0), ParagraphStatus.kNormal);
						m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k16_Formula_Values"], i, 1 == m_nIsDevelopedPryingEffect[i] ? 1.6 : 2.0, dAst, m_dBoltElongation), ParagraphStatus.kNormal);
						m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 16, i, hk16[hk16.Count - 1]), ParagraphStatus.kNormal);
					}
				}

				// Equivalent stiffness coefficient - Keff
				double[] dkeff = new double[hk15.Count];
				double dStiffenersInfluence = 0.0;
				for (int i = 1; i < dkeff.Length; ++i)
				{
					if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
					else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
					else
						m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], i, i), ParagraphStatus.kNormal);
					dStiffenersInfluence = 0.0;
					// Springs in series: the reciprocals of the non-negligible k15 and k16 are
					// summed and inverted. Example: k15 = 4 and k16 = 4 give 0.25 + 0.25 = 0.5, so
					// keff = 2. An entry below 1E-6 is left out rather than divided by.
					if(Math.Abs(hk15[i]) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(hk15[i]);
					if (Math.Abs(hk16[i]) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(hk16[i]);
					dkeff[i] = 1.0 / dStiffenersInfluence;
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], i, dkeff[i]), ParagraphStatus.kNormal);
					if(i < m_dBeffTrWc.Length - 1) m_Report.AddParagraph("", ParagraphStatus.kNormal);
				}

				// Level arm - z
				m_Report.AddSubSection(Prompts.Instance["JCheck_LevelArm"]);
				m_Report.AddParagraph(Prompts.Instance["JCheck_LevelArm_Formula"], ParagraphStatus.kNormal);

				double dTopTerm = 0.0;
				double dBottomTerm = 0.0;
				// Only positions present in both m_dHr and dkeff count. Example: keff = 2 and 1, h
				// = 300 and 200 give top = 2·90000 + 40000 = 220000 and bottom = 600 + 200 = 800.
				for (int i = 1; i < Math.Min(m_dHr.Length, dkeff.Length); ++i)
				{
					dTopTerm += dkeff[i] * m_dHr[i] * m_dHr[i];
					dBottomTerm += dkeff[i] * m_dHr[i];
				}
				// Level arm z = Σk·h² / Σk·h; with the numbers above z = 220000/800 = 275.
				double dLevelArm = dTopTerm / dBottomTerm;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LevelArm_Vals"], dLevelArm), ParagraphStatus.kNormal);

				// z_eq
				m_Report.AddSubSection(Prompts.Instance["JCheck_EquivStiffCoef"]);
				m_Report.AddParagraph(Prompts.Instance["JCheck_EquivStiffCoef_Formula"], ParagraphStatus.kNormal);
				// Equivalent coefficient Σk·h / z; for the example 800/275 ≈ 2.91.
				dksum = dBottomTerm / dLevelArm;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EquivStiffCoef_Vals"], dksum), ParagraphStatus.kNormal);
			}

			// rotationalstiffeners - Sj_ini

			m_Report.AddSubSection(Prompts.Instance["JCheck_RotStiff"]);

			// Index 1 is the column side and index 0 the plate side, for both the compression and
			// the tension lever arms.
			double dLeverArmSum_col = m_dLeverArmBothCompression[1];
			double dLeverArmSum_plate = m_dLeverArmBothCompression[0];
			double dLeverArmSum_pt_col = m_dLeverArmBothTension[1];
			double dLeverArmSum_pt_plate = m_dLeverArmBothTension[0];
			double dStiffenersInfluence_col = dk13;
			double dStiffenersInfluence_pt_col = dk13;
			double dCompresionInfluence_plate = 0.0;
			// A single bolt in both directions leaves the plate compression term at zero and combines
			// the last k15 and k16 pair in series as the tension-side influence. With several bolts the
			// equivalent coefficient dksum is used.
			if (m_BoltPattern.nv > 1 || m_BoltPattern.nh > 1)
				dCompresionInfluence_plate = dksum;
			else
				dStiffenersInfluence_pt_col = 1.0 / (1.0 / hk15[hk15.Count - 1] + 1.0 / hk16[hk16.Count - 1]);
			// The tension-side plate influence uses the same value as the compression-side one.
			double dCompresionInfluence_pt_plate = dCompresionInfluence_plate;

			double dEk = 0.0;
			double dRotationalStiffness_enlarged = 0.0;
			double dStiffnessRatio = 1.0;
			double dMom = 0.0;

			// On this path m_dMjRd is still the setter value, because RotationElasticLimit is not
			// called here.
			dStiffnessRatio = getStiffenessRatio(dM);

			// Each case pairs two lever arms with two stiffnesses. dEk is the difference of lever
			// arm times the opposite stiffness, divided by the sum of the two stiffnesses. Sj =
			// E·z²·dfE / ((1/k_a + 1/k_b)·(dfE + dEk)·μ). Any other case value leaves the
			// stiffness at 0.
			switch (m_nCaseDesignResistance)
			{
				case 1:
					// Case 1: column and plate compression lever arms, with dk13 on the column
					// side and the tension-side influence on the plate side.
					dMom = dLeverArmSum_col + dLeverArmSum_plate;

					dEk = (dLeverArmSum_plate * dStiffenersInfluence_col - dLeverArmSum_col * dStiffenersInfluence_pt_col) / (dStiffenersInfluence_col + dStiffenersInfluence_pt_col);
					dRotationalStiffness_enlarged = dE * Math.Pow(dMom, 2.0) * dfE / ((1.0 / dStiffenersInfluence_pt_col + 1.0 / dStiffenersInfluence_col) * (dfE + dEk) * dStiffnessRatio);

					m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended1"], ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"]
																, dE, dMom, dMom, dStiffnessRatio, dStiffenersInfluence_pt_col, dStiffenersInfluence_col, dfE, dfE, dEk), ParagraphStatus.kNormal);
					break;

				case 2:
					// Case 2: both tension lever arms and the equivalent coefficient dksum on both
					// sides.
					dMom = dLeverArmSum_pt_col + dLeverArmSum_pt_plate;
					dEk = (dLeverArmSum_pt_plate * dCompresionInfluence_pt_plate - dLeverArmSum_pt_col * dCompresionInfluence_plate) / (dCompresionInfluence_pt_plate + dCompresionInfluence_plate);
					dRotationalStiffness_enlarged = dE * Math.Pow(dMom, 2.0) * dfE / ((1.0 / dCompresionInfluence_plate + 1.0 / dCompresionInfluence_pt_plate) * (dfE + dEk) * dStiffnessRatio);

					m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended2"], ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"]
																, dE, dMom, dMom, dStiffnessRatio, dCompresionInfluence_plate, dCompresionInfluence_pt_plate, dfE, dfE, dEk), ParagraphStatus.kNormal);
					break;

				case 31:
					// Case 31: column tension lever arm plus plate compression lever arm, mixing
					// dksum with dk13.
					dMom = dLeverArmSum_pt_col + dLeverArmSum_plate;
					dEk = (dLeverArmSum_plate * dStiffenersInfluence_col - dLeverArmSum_pt_col * dCompresionInfluence_plate) / (dStiffenersInfluence_col + dCompresionInfluence_plate);
					dRotationalStiffness_enlarged = dE * Math.Pow(dMom, 2.0) * dfE / ((1.0 / dCompresionInfluence_plate + 1.0 / dStiffenersInfluence_col) * (dfE + dEk) * dStiffnessRatio);

					m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended3"], ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"]
																, dE, dMom, dMom, dStiffnessRatio, dCompresionInfluence_plate, dStiffenersInfluence_col, dfE, dfE, dEk), ParagraphStatus.kNormal);
					break;

				case 32:
					// Case 32: column compression lever arm plus plate tension lever arm, mixing
					// the tension-side influence with dksum.
					dMom = dLeverArmSum_col + dLeverArmSum_pt_plate;
					dEk = (dLeverArmSum_pt_plate * dCompresionInfluence_pt_plate - dLeverArmSum_col * dStiffenersInfluence_pt_col) / (dStiffenersInfluence_pt_col + dCompresionInfluence_pt_plate);
					dRotationalStiffness_enlarged = dE * Math.Pow(dMom, 2.0) * dfE / ((1.0 / dStiffenersInfluence_pt_col + 1.0 / dCompresionInfluence_pt_plate) * (dfE + dEk) * dStiffnessRatio);

					m_Report.AddParagraph(Prompts.Instance["JCheck_RotStiff_Formula_Extended4"], ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiff_Formula_ExtendedVals1"]
																, dE, dMom, dMom, dStiffnessRatio, dStiffenersInfluence_pt_col, dCompresionInfluence_pt_plate, dfE, dfE, dEk), ParagraphStatus.kNormal);
					break;
			}

			// The value is divided by 1000 for display only; the rigidity check below uses the
			// unscaled value.
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotStiffFormula"], dRotationalStiffness_enlarged / (1000.0)), ParagraphStatus.kNormal);

			m_Report.AddSubSection(Prompts.Instance["JCheck_RotStiffClassification"]);

			// comprobacion de que la junta sea rigida
			if (dRotationalStiffness_enlarged >= 30.0 * dE * m_ColumnProfData.MomentOfInertia / m_ColumnProfData.Length)
				m_Report.AddParagraph(Prompts.Instance["JCheck_ConclusionBasePlate1"], ParagraphStatus.kNormal);
			else
				m_Report.AddParagraph(Prompts.Instance["JCheck_ConclusionBasePlate2"], ParagraphStatus.kNormal);

			// No branch changes this state, so callers cannot detect the stiffness outcome from
			// the return value.
			return eCheckState;
		}

		/// <summary>
		/// Beam-to-column path. dN feeds the axial-force condition and dM feeds the distances and
		/// stiffness ratios; the state returned is always kOK.
		/// </summary>
		public CheckState Check(double dN, double dV, double dM)
		{
			m_Report.AddChapter(Prompts.Instance["JCheck_RotationalStiffness"]);

			// Stage 1: Compute stiffness coeficients - keff,i
			double dK1 = 0.0, dK2 = 0.0;
			double[] dKeff;
			// For the apex joint K1 and K2 are set to double.MaxValue, which later branches treat
			// as infinite stiffness and leave out of Sj_ini.
			if(m_EC3Joint ==  EC3Joints.ApexSingleHaunch)
			{
				dK1 = double.MaxValue;
				dK2 = double.MaxValue;
				ComputeStiffnessCoeficients_Apex(out dKeff);
			}
			else
				ComputeStiffnessCoeficients(out dK1, out dK2, out dKeff);
			
			// Stage 2: Compute horizontal distances - wi
			// Stage 3: Compute levelarm of the equivalent component - z
			// Stage 4: Compute the system with a linear component - zeq
			// Stage 5: Compute initial stiffness of the connection - Sj_ini
			double[] dHr;
			double dSj_ini = 0.0;
			// Also produces the row distances dHr, which RotationElasticLimit needs next.
			ComputeEquivalentStiffnessCoeficients(dN, dM, dKeff, dK1, dK2, out dHr, out dSj_ini);

			// Stage 7: Classification of joints depending on their stiffness
			JointClasificationByStiffness(dSj_ini);

			// Stage 8: Compute rotation at elastic limit of joint - phi_j_el
			double dPhiJEl = 0.0;
			// Must run before RotationalStiffness, because it adds the row resistances into
			// m_dMjRd and rescales it, and the later stiffness ratio and plastic rotation read
			// that updated field.
			RotationElasticLimit(dHr, dSj_ini, out dPhiJEl);

			// Stage 9: Compute rotational stiffness of joint - Sj
			double dPhiJPl = 0.0, dSj = 0.0;
			RotationalStiffness(dSj_ini, dPhiJEl, dM, out dPhiJPl, out dSj);

			// Stage 10: Graphically...
			// 10.1 Moment-rotation diagram
			MomentRotationDiagram MRDiagram = new MomentRotationDiagram(
										m_pCurSMRule, m_UM, m_sOutputPath, 
										m_dMjRd, dPhiJEl, dPhiJPl, dSj,  dSj_ini,  
										dM, dM);
			MRDiagram.DrawDiagram();
			m_Report.AddSection(Prompts.Instance["JCheck_MomentRotationDiagram"]);
			String strPictureFileName1 = "";
			// The report picture name is the part after the last backslash of the output path; it
			// is added only when that name ends in ".jpg", so an empty path adds no picture.
			String[] strNamePic1 = m_sOutputPath.Split('\\');
			if (strNamePic1.Length - 1 > -1)
				strPictureFileName1 = strNamePic1[strNamePic1.Length - 1];
			if(null != strPictureFileName1 && strPictureFileName1.EndsWith(".jpg"))
				m_Report.AddPicture(strPictureFileName1);

			// 10.2 Stiffness-rotation diagram
			StiffnessRotationDiagram StiffnessRotDiag = new StiffnessRotationDiagram(m_pCurSMRule, m_UM, m_sOutputPath_Stiffness,
														m_dMjRd, dPhiJEl, dPhiJPl, dSj_ini, dSj, dK1, dK2);
			StiffnessRotDiag.DrawDiagram();
			m_Report.AddSection(Prompts.Instance["JCheck_StiffnessRotationDiagram"]);
			String strPictureFileName2 = "";
			String[] strNamePic2 = m_sOutputPath_Stiffness.Split('\\');
			if (strNamePic2.Length - 1 > -1)
				strPictureFileName2 = strNamePic2[strNamePic2.Length - 1];
			if (null != strPictureFileName2 && strPictureFileName2.EndsWith(".jpg"))
				m_Report.AddPicture(strPictureFileName2);

			return CheckState.kOK;
		}
		/// <summary>
		/// Shorthand that keeps the many Format calls short; it always returns the formatter made
		/// in the constructor.
		/// </summary>
		private UnitFormattableString GenericString
		{
			get
			{
				return m_UnitFormattableString;
			}
		}

		/// <summary>
		/// Builds the stiffness coefficients of the column-side components and the end plate,
		/// reports them per row, and combines them into one keff per row. K1 and K2 come back as
		/// double.MaxValue when stiffeners make them infinite.
		/// </summary>
		private void ComputeStiffnessCoeficients(out double dK1, out double dK2, out double[] dKeff)
		{
			dK1 = 0.0;
			dK2 = 0.0;

			double dAst=0.0;
			Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAst);
			// k10 = 1.6·As/Lb does not depend on the row, so every row reports and uses the same
			// value.
			double dK10 =  1.6 * dAst / m_dBoltElongation;

			// Column web depth between the root radii: H − 2·(tf + R).
			double dHc = m_ColumnProfData.H - 2 * (m_ColumnProfData.tf + m_ColumnProfData.R);

			m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);
			
			// k1
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k1"], ParagraphStatus.kNormal);
			// Only top and bottom stiffeners together make k1 infinite; with either one missing
			// the formula is used.
			if (m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners)
			{
				dK1 = double.MaxValue;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_inf"], 1), ParagraphStatus.kNormal);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k1_Formula"], ParagraphStatus.kNormal);
				// Shear area plus the web plate's contribution, where the thinner of plate and
				// column web counts.
				double dAwc = m_ColumnProfData.ShearArea + m_StiffenerInspector.Stiffeners.dLengthWebPl * Math.Min(m_StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw);
				double dBoltOffset = 0.0;
				if (m_dBoltVerticalBottomOffset > 0.0)
					dBoltOffset = m_dBoltVerticalBottomOffset + m_dBeamFlangeThickness / 2.0;
				// Lever distance for k1: total vertical bolt length plus the spacing at index nv,
				// reduced by the bottom offset plus half the beam flange when that offset is
				// positive.
				double dz1_k1 = m_BoltPattern.VertLength + m_BoltPattern.IntermedDistRows[m_BoltPattern.nv] - dBoltOffset;

				// When there are more than two spacings, a positive bottom offset and at least one
				// outer bolt, half of the first spacing is also subtracted.
				if (m_BoltPattern.IntermedDistRows.Length > 2 && m_dBoltVerticalBottomOffset > 0.0 && m_NumberOfOuterBolts[1] > 0) // distances between the first two bolt rows up to the outer row of bolts distance
					dz1_k1 -= m_BoltPattern.IntermedDistRows[1] / 2.0;
				// k1 = 0.38·Awc / z.
				dK1 = (0.38 * dAwc) / (1.0 * (dz1_k1));
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k1_Formula_Values"], dAwc, 1, dz1_k1), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], 1, dK1), ParagraphStatus.kNormal);
			}

			// k2
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k2"], ParagraphStatus.kNormal);
			// A bottom stiffener alone is enough to make k2 infinite.
			if (m_StiffenerInspector.Stiffeners.bBottomStiffeners)
			{
				dK2 = double.MaxValue;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_inf"], 2), ParagraphStatus.kNormal);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k2_Formula"], ParagraphStatus.kNormal);
				// Effective width for k2: beam flange + 2√2·weld throat + 5·(tf + R) + plate
				// thickness.
				double dz2_k2 = m_dBeamFlangeThickness + 2.0 * Math.Sqrt(2.0) * m_dFlangeWeldThickness + 5 * (m_ColumnProfData.tf + m_ColumnProfData.R) + m_dPlateThickness;
				// k2 = 0.7·beff·tw_eff / dHc, where tw_eff is the column web thickness scaled by
				// the web-doubler factor from the inspector.
				dK2 = (0.7 * dz2_k2 * m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence) / (dHc);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k2_Formula_Values"], dz2_k2, m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, dHc), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_ki_Value"], 2, dK2), ParagraphStatus.kNormal);
			}

			// uk3
			double[] dk3 = new double[m_dBeffTrWc.Length];
			// uk4
			double[] dk4 = new double[m_dBeffTrWc.Length];
			// uk5
			double[] dk5 = new double[m_dBeffTrWc.Length];
			// uk10
			dKeff = new double[m_dBeffTrWc.Length];
			// A 1.0 marks rows that lie within m_dBoltVerticalOffsetPlateSecBeam; their k5 uses
			// m_dMx_plate.
			double[] aBoltsTypeCoveragePlates = new double[m_dBeffTrWc.Length];

			double dDistancesSum = 0.0;
			// Spacings are added from the top. Example: offset 120 and spacings 50, 60, 70 give
			// sums 50 and 110, which flag rows 1 and 2, then 180, which stops the loop. The loop
			// also stops as soon as a sum reaches the offset exactly, so with the default offset
			// of 0 no row is flagged.
			for (int i = 1; i < m_dBeffTrWc.Length; ++i)
			{
				dDistancesSum += m_BoltPattern.IntermedDistRows[i - 1];
				if (0.0 >= m_dBoltVerticalOffsetPlateSecBeam - dDistancesSum)
					break;// i index indicates where to stop
				aBoltsTypeCoveragePlates[i] = 1.0;
			}

			for (int i = 1; i < m_dBeffTrWc.Length; ++i)
			{
				m_Report.AddParagraph("", ParagraphStatus.kNormal);
				if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
				else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
				else
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

				// k3
				if (Math.Abs(m_dBeffTrWc[i]) > 1E-6)
				{
					m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k3"], ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k3_Formula"], i, i), ParagraphStatus.kNormal);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k3_Formula_Values"], i, m_dBeffTrWc[i], m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence, dHc), ParagraphStatus.kNormal);
					// k3 = 0.7·beff·tw_eff / dHc. A row with beff near zero gets double.MaxValue
					// instead, whose reciprocal adds practically nothing to the series sum.
					dk3[i] = (0.7 * m_dBeffTrWc[i] * m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence) / (dHc);
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 3, i, dk3[i]), ParagraphStatus.kNormal);
				}
				else
					dk3[i] = double.MaxValue;

				// k4
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k4"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k4_Formula"], i), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k4_Formula_Values"], i, m_dMinLeff_col[i], m_ColumnProfData.tf, m_dM_col), ParagraphStatus.kNormal);
				// k4 = 0.9·leff_col·tf³ / m_col³; it grows with the cube of the flange thickness
				// and falls with the cube of m_col.
				dk4[i] = (0.9 * m_dMinLeff_col[i] * Math.Pow(m_ColumnProfData.tf, 3.0)) / Math.Pow(m_dM_col, 3.0);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 4, i, dk4[i]), ParagraphStatus.kNormal);

				// k5
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k5"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula"], i), ParagraphStatus.kNormal);
				// Flagged rows use m_dMx_plate and the rest use m_dM_plate in k5 =
				// 0.9·leff_plate·tp³/m³.
				if (aBoltsTypeCoveragePlates[i] == 1.0)
				{
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], i, m_dMinLeff_plate[i], m_dPlateThickness, m_dMx_plate), ParagraphStatus.kNormal);
					dk5[i] = (0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3.0)) / Math.Pow(m_dMx_plate, 3.0);
				}
				else
				{
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], i, m_dMinLeff_plate[i], m_dPlateThickness, m_dM_plate), ParagraphStatus.kNormal);
					dk5[i] = (0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3.0)) / Math.Pow(m_dM_plate, 3.0);
				}
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 5, i, dk5[i]), ParagraphStatus.kNormal);

				// k10
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k10"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula"], i), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula_Values"], i, dAst, m_dBoltElongation), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 10, i, dK10), ParagraphStatus.kNormal);
			}

			// Equivalent stiffness coefficient - Keff
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Coefficient"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula"], ParagraphStatus.kNormal);
			double dStiffenersInfluence = 0.0;
			// The part of the series sum shared by all rows: 1/k1 unless both stiffeners exist,
			// 1/k2 unless a bottom stiffener exists, and 1/k10; any value below 1E-6 is skipped.
			if (!m_StiffenerInspector.Stiffeners.bTopStiffeners || !m_StiffenerInspector.Stiffeners.bBottomStiffeners)
			{
				if (Math.Abs(dK1) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(dK1);
			}
			if (!m_StiffenerInspector.Stiffeners.bBottomStiffeners && Math.Abs(dK2) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(dK2);
			if(Math.Abs(dK10) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(dK10);
			m_Report.AddParagraph("", ParagraphStatus.kNormal);
			for (int i = 1; i < m_dBeffTrWc.Length; ++i)
			{
				// Each row starts from the shared sum, so the row terms of one row never carry
				// over into the next.
				double dInnerStiffenersInfluence = dStiffenersInfluence;
				if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut)
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBoltRow_n"], i.ToString()));
				else if (m_EC3Joint == EC3Joints.TubeBasePlate || m_EC3Joint == EC3Joints.CornerBasePlate)
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_AnchorBolt_n"], i.ToString()));
				else
					m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], i, i), ParagraphStatus.kNormal);
				if (Math.Abs(dk3[i]) > 1E-6) dInnerStiffenersInfluence += 1.0 / Math.Abs(dk3[i]);
				if (Math.Abs(dk4[i]) > 1E-6) dInnerStiffenersInfluence += 1.0 / Math.Abs(dk4[i]);
				if (Math.Abs(dk5[i]) > 1E-6) dInnerStiffenersInfluence += 1.0 / Math.Abs(dk5[i]);
				// keff,i = 1 / (shared reciprocals + 1/k3 + 1/k4 + 1/k5). Example: shared sum 0.3
				// and row terms 0.2 give keff = 2.
				dKeff[i] = 1.0 / dInnerStiffenersInfluence;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], i, dKeff[i]), ParagraphStatus.kNormal);
				if (i < m_dBeffTrWc.Length - 1) m_Report.AddParagraph("", ParagraphStatus.kNormal);
			}
		}

		/// <summary>
		/// Apex variant with only two components, k5 from m_dM_plate for every row and k10 shared
		/// by all rows; the column components and the cover-plate flagging are not used.
		/// </summary>
		private void ComputeStiffnessCoeficients_Apex(out double[] dKeff)
		{
			double dAst= 0.0;
			Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out dAst);
			double dK10 = 1.6 * dAst / m_dBoltElongation;

			m_Report.AddSection(Prompts.Instance["JCheck_RotationalStiff_Initial"]);
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Basic"]);

			// uk5
			double[] dk5 = new double[m_dBeffTrWc.Length];
			// uk10
			dKeff = new double[m_dBeffTrWc.Length];
			for (int i = 1; i < m_dBeffTrWc.Length; ++i)
			{
				m_Report.AddParagraph("", ParagraphStatus.kNormal);
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

				// k5
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k5"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula"], i), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k5_Formula_Values"], i, m_dMinLeff_plate[i], m_dPlateThickness, m_dM_plate), ParagraphStatus.kNormal);
				// Unlike the general method, no row switches to m_dMx_plate here.
				dk5[i] = (0.9 * m_dMinLeff_plate[i] * Math.Pow(m_dPlateThickness, 3.0)) / Math.Pow(m_dM_plate, 3.0);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 5, i, dk5[i]), ParagraphStatus.kNormal);

				// k10
				m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_k10"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula"], i), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_k10_Formula_Values"], i, dAst, m_dBoltElongation), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_kij_Value"], 10, i, dK10), ParagraphStatus.kNormal);
			}

			// Equivalent stiffness coefficient - Keff
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationalStiff_Coefficient"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula"], ParagraphStatus.kNormal);
			double dStiffenersInfluence = 0.0;
			if (Math.Abs(dK10) > 1E-6) dStiffenersInfluence += 1.0 / Math.Abs(dK10);

			m_Report.AddParagraph("", ParagraphStatus.kNormal);
			for (int i = 1; i < m_dBeffTrWc.Length; ++i)
			{
				double dInnerStiffenersInfluence = dStiffenersInfluence;

				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_BoltRow_n"], i.ToString()));

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2"], i, i), ParagraphStatus.kNormal);
				if (Math.Abs(dk5[i]) > 1E-6) dInnerStiffenersInfluence += 1.0 / Math.Abs(dk5[i]);
				// keff,i = 1/(1/k10 + 1/k5,i), again skipping terms below 1E-6.
				dKeff[i] = 1.0 / dInnerStiffenersInfluence;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationalStiff_Coefficient_Formula2_Values"], i, dKeff[i]), ParagraphStatus.kNormal);
				if (i < m_dBeffTrWc.Length - 1) m_Report.AddParagraph("", ParagraphStatus.kNormal);
			}
		}

		/// <summary>
		/// Level arm z and equivalent coefficient come from keff and the row distances; Sj_ini is
		/// then the series of k1, k2 and z_eq, leaving out the ones marked infinite.
		/// </summary>
		private void ComputeEquivalentStiffnessCoeficients(double dN, double dM, double[] dKeff, double dK1, double dK2, out double[] dHr, out double dSj_ini)
		{
			// Stage 2: Compute horizontal distances - wi
			ComputeHorizontalDistances(dM, out dHr);

			// Stage 3: Compute levelarm of the equivalent component - z
			m_Report.AddSubSection(Prompts.Instance["JCheck_LevelArm"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_LevelArm_Formula"], ParagraphStatus.kNormal);
			double dTopTerm = 0.0;
			double dBottomTerm = 0.0;
			// Only rows with both a keff and a distance count; a row with distance 0 adds nothing
			// to either sum.
			for(int i = 1; i < Math.Min(dHr.Length, dKeff.Length); ++i)
			{
				dTopTerm += dKeff[i] * dHr[i] * dHr[i];
				dBottomTerm += dKeff[i] * dHr[i];
			}
			double dLevelArm = dTopTerm / dBottomTerm;
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LevelArm_Vals"], dLevelArm), ParagraphStatus.kNormal);

			// Stage 4: Compute the system with a linear component - zeq
			m_Report.AddSubSection(Prompts.Instance["JCheck_EquivStiffCoef"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_EquivStiffCoef_Formula"], ParagraphStatus.kNormal);
			// Example: Σk·h = 800 and z = 275 give z_eq ≈ 2.91.
			double dZ_eq = dBottomTerm / dLevelArm;
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_EquivStiffCoef_Vals"], dZ_eq), ParagraphStatus.kNormal);

			// Stage 5: Compute initial stiffness of the connection - Sj_ini
			m_Report.AddSubSection(Prompts.Instance["JCheck_InitRotStiff"]);
			// The axial-force limit is reported only for moment end plates and apex joints; its
			// result goes to the report and does not change Sj_ini or the returned state.
			if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.ApexSingleHaunch)
			{
				// Check condition: Nsd,Rd < 5% beam section resistance
				m_Report.AddParagraphBold(Prompts.Instance["JCheckBolts_Conditions"]);
				m_Report.AddParagraph(Prompts.Instance["JCheck_InitialRotationalStiffeners_Formula"], ParagraphStatus.kNormal);
				// We don't use the partial safety factors from beam, but the rotational ones, acording to recomendations (Annex in EC3)
				double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
				// 5% of the beam's axial resistance Fy·A/γM0.
				double dNbeamRd = 0.05 * (m_BeamMaterial.Fy * m_dBeamArea / gammaM0);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitialRotationalStiffeners_Formula_Vals"],
					Math.Abs(dN), m_BeamMaterial.Fy, m_dBeamArea, gammaM0), ParagraphStatus.kNormal);
				m_Report.Inequality("Inequality_Force", Math.Abs(dN), dNbeamRd);
			}
			// k1 and k2 equal to double.MaxValue mean infinite stiffness, so each branch leaves
			// the matching reciprocal out.
			if (Math.Abs(dK1 - double.MaxValue) > 1E-6 && Math.Abs(dK2 - double.MaxValue) > 1E-6)
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_InitRotStiff_Formula"], ParagraphStatus.kNormal);
				// Sj_ini = 10⁻³·E·z² / Σ(1/k). The same 10⁻³ scale appears in the classification
				// limits, so those comparisons work in the same units.
				dSj_ini = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dLevelArm * dLevelArm / (1.0 / dK1 + 1.0 / dK2 + 1.0 / dZ_eq);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals"], m_PlateData.Material.E, dLevelArm * dLevelArm, 1, dK1, dK2, dZ_eq), ParagraphStatus.kNormal);
			}
			else if (Math.Abs(dK1 - double.MaxValue) > 1E-6)
			{
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula2"], 1), ParagraphStatus.kNormal);
				dSj_ini = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dLevelArm * dLevelArm / (1.0 / dK1 + 1.0 / dZ_eq);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals3"], m_PlateData.Material.E, dLevelArm * dLevelArm, 1, dK1, dZ_eq), ParagraphStatus.kNormal);
			}
			else if (Math.Abs(dK2 - double.MaxValue) > 1E-6)
			{
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula2"], 2), ParagraphStatus.kNormal);
				dSj_ini = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dLevelArm * dLevelArm / (1.0 / dK2 + 1.0 / dZ_eq);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals3"], m_PlateData.Material.E, dLevelArm * dLevelArm, 1, dK2, dZ_eq), ParagraphStatus.kNormal);
			}
			else
			{
				m_Report.AddParagraph(Prompts.Instance["JCheck_InitRotStiff_Formula3"], ParagraphStatus.kNormal);
				dSj_ini = Math.Pow(10.0, -3.0) * m_PlateData.Material.E * dLevelArm * dLevelArm / (1.0 / dZ_eq);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals4"], m_PlateData.Material.E, dLevelArm * dLevelArm, 1, dZ_eq), ParagraphStatus.kNormal);
			}
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_InitRotStiff_Formula_Vals2"], dSj_ini), ParagraphStatus.kNormal);
		}

		/// <summary>
		/// φ_el = (2/3)·MjRd / Sj_ini, where MjRd is built up here from the row distances and
		/// tension resistances.
		/// </summary>
		private void RotationElasticLimit(double[] dHr, double dSj_ini, out double dPhiJEl)
		{
			m_Report.AddSubSection(Prompts.Instance["JCheck_RotationElastic"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotationElastic_Formula"], ParagraphStatus.kNormal);
			// Each row with a non-negligible tension resistance adds h·F; the sum goes on top of
			// the value m_dMjRd already holds.
			for (int i = 1; i < Math.Min(dHr.Length, m_dFtrRd.Length); ++i)
				if (Math.Abs(m_dFtrRd[i]) > 1E-6)
					m_dMjRd += dHr[i] * m_dFtrRd[i];
			// The 10⁻³ scale applies to the whole field, including the starting value from the
			// setter.
			m_dMjRd *= Math.Pow(10.0, -3.0);
			dPhiJEl = (2.0 / 3.0) * m_dMjRd / dSj_ini;
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals"], m_dMjRd, dSj_ini), ParagraphStatus.kNormal);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotationElastic_Formula_Vals2"], dPhiJEl), ParagraphStatus.kNormal);
		}

		/// <summary>
		/// Secant stiffness Sj = Sj_ini/μ at moment dM, the plastic rotation MjRd/Sj, and the
		/// stiffness between the elastic and plastic points.
		/// </summary>
		private void RotationalStiffness(double dSj_ini, double dPhiJEl, double dM, out double dPhiJPl, out double dSj)
		{
			m_Report.AddSection(Prompts.Instance["JCheck_UltimatePlRotStiff"]);
			m_Report.AddSubSection(Prompts.Instance["JCheck_UltimatePlRotStiff2"]);
			// Uses the m_dMjRd left by RotationElasticLimit.
			double dKm = getStiffenessRatio(dM);
			dSj = dSj_ini / dKm;
			m_Report.AddParagraph(Prompts.Instance["JCheck_UltimatePlRotStiff_Formula"], ParagraphStatus.kNormal);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimatePlRotStiff_FormulaVals"], dSj_ini, dKm), ParagraphStatus.kNormal);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_UltimatePlRotStiff_FormulaVals2"], dSj), ParagraphStatus.kNormal);

			m_Report.AddSubSection(Prompts.Instance["JCheck_RotAtPlLimit"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_RotAtPlLimit_Formula"], ParagraphStatus.kNormal);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals"], m_dMjRd, dSj), ParagraphStatus.kNormal);
			// Example: MjRd = 300 and Sj = 60000 give φ_pl = 0.005.
			dPhiJPl = m_dMjRd / dSj;
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RotAtPlLimit_Formula_Vals2"], dPhiJPl), ParagraphStatus.kNormal);

			m_Report.AddSection(Prompts.Instance["JCheck_ElPlRotStiff"]);
			m_Report.AddParagraph(Prompts.Instance["JCheck_ElPlRotStiff_Formula"], ParagraphStatus.kNormal);
			// (MjRd − 2/3·MjRd)/(φ_pl − φ_el) is written to the report only; nothing returns it.
			double dSjPl = (m_dMjRd - 2.0 / 3.0 * m_dMjRd) / (dPhiJPl - dPhiJEl);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals"], m_dMjRd, m_dMjRd, dPhiJPl, dPhiJEl), ParagraphStatus.kNormal);
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ElPlRotStiff_Formula_Vals2"], dSjPl), ParagraphStatus.kNormal);
		}

		/// <summary>
		/// Classifies Sj_ini into zone 1, 2 or 3 twice, first with the braced limits (8 and 0.5
		/// times 10⁻³·E·I/L of the secondary beam) and then with the unbraced limits (25 and 0.5).
		/// </summary>
		private void JointClasificationByStiffness(double dSj_ini)
		{
			m_Report.AddSubSection(Prompts.Instance["JCheck_StiffClasification"]);

			// first, proceed with the assumption that frame is braced
			m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_Braced"], ParagraphStatus.kNormal);

			// Zone 1 includes equality within 1E-6. Example: E = 210000, I = 1E8, L = 6000 give
			// 10⁻³·E·I/L = 3.5E6, so the limits are 2.8E7 and 1.75E6; Sj_ini = 3E7 falls in zone 1
			// here.
			if (dSj_ini > 8.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength || Math.Abs(dSj_ini - 8.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength) < 1E-6)
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 1));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values"], 8.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], 8.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini), ParagraphStatus.kNormal);
			}
			else if (0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength < dSj_ini && dSj_ini < 8.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength)
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 2));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values"], 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini, 8.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values2"], 0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini ,8.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength), ParagraphStatus.kNormal);
			}
			else
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 3));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z3_Values"], dSj_ini, 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], dSj_ini, 0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength), ParagraphStatus.kNormal);
			}

			// then, proceed with the assumption that frame is sway (unbraced)
			m_Report.AddParagraph("", ParagraphStatus.kNormal);
			m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_UnBraced"], ParagraphStatus.kNormal);
			// With the numbers above the unbraced upper limit is 8.75E7, so the same Sj_ini = 3E7
			// lands in zone 2.
			if (dSj_ini > 25.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength || Math.Abs(dSj_ini - 25.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength) < 1E-6)
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 1));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z1"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values"], 25.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], 25.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini), ParagraphStatus.kNormal);
			}
			else if (0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength < dSj_ini && dSj_ini < 25.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength)
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 2));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z2"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values"], 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength, dSj_ini, 25.0, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z2_Values2"], 0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength, dSj_ini, 25.0 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength), ParagraphStatus.kNormal);
			}
			else
			{
				m_Report.AddParagraphBold(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_zi"], 3));
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3_Comment"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(Prompts.Instance["JCheck_StiffClasification_z3"], ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z3_Values"], dSj_ini, 0.5, m_BeamMaterial.E, m_dSecBeamMomentOfInertia, m_dSecBeamLength), ParagraphStatus.kNormal);
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_StiffClasification_z1_Values2"], dSj_ini, 0.5 * Math.Pow(10.0, -3.0) * m_BeamMaterial.E * m_dSecBeamMomentOfInertia / m_dSecBeamLength), ParagraphStatus.kNormal);
			}
		}

		/// <summary>
		/// Computes the distance of each bolt row from a reference height at the bottom, summing
		/// the row spacings from the last index upward. Index 0 and the outer rows are left at 0.
		/// </summary>
		private void ComputeHorizontalDistances(double dM, out double[] dHr)
		{
			// Horizontal distances - uhr
			double dPlateYOffset;
			double dSecAux;
			// The first branch covers end plates, apex joints, joints without a haunch, and
			// flange-haunch joints whose moment sign matches the haunch side. A FlangeHaunch joint
			// with dM = 0 that has a haunch goes to the second branch.
			if (m_EC3Joint == EC3Joints.MomentEndPlate || 
				(!m_StiffenerInspector.Haunch.bTopHaunch && !m_StiffenerInspector.Haunch.bBottomHaunch) ||
				(m_EC3Joint == EC3Joints.FlangeHaunch && dM < 0.0 && m_StiffenerInspector.Haunch.bBottomHaunch) ||
				(m_EC3Joint == EC3Joints.FlangeHaunch && dM > 0.0 && m_StiffenerInspector.Haunch.bTopHaunch) || 
				m_EC3Joint == EC3Joints.ApexSingleHaunch)
			{
				// One slot per inner row plus the unused index 0; outer bolts counted in index 1
				// are left out.
				dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
				dPlateYOffset = 0.0;
				// The reference height is the bottom bolt offset plus half the beam flange. With a
				// negative offset it stays at 0.
				if (m_dBoltVerticalBottomOffset >= 0.0)
					dPlateYOffset = m_dBoltVerticalBottomOffset + m_dBeamFlangeThickness / 2.0;
				dSecAux = 0.0;
				// Example: spacings 50, 100, 100, 60 and reference 45 give sums 60, 160 and 260
				// going upward, so the rows get 15, 115 and 215. A row is filled only when its sum
				// has reached the reference and its index fits in dHr.
				for (int iIndexBoltRows = m_BoltPattern.IntermedDistRows.Length - 1; iIndexBoltRows > 0; --iIndexBoltRows)
				{
					dSecAux += m_BoltPattern.IntermedDistRows[iIndexBoltRows];
					if (dSecAux >= dPlateYOffset && dHr.Length > iIndexBoltRows)
						// remember we don't take into account first and last rows on a base plate or corner
						// und as well the outer bolt on a moment end plate connection
						dHr[iIndexBoltRows] = dSecAux - dPlateYOffset;
				}
			}
			else
			{
				// Haunch on the top or bottom part of the beam
				dHr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
				// The reference starts at the bottom offset alone; half of a flange thickness is
				// added just below.
				dPlateYOffset = 0.0;
				if (m_dBoltVerticalBottomOffset >= 0.0)
					dPlateYOffset = m_dBoltVerticalBottomOffset;
				dSecAux = 0.0;
				// With a positive moment, half of the haunch flange on the haunched side is added;
				// otherwise half of the beam flange is added.
				if (m_StiffenerInspector.Haunch.bBottomHaunch)
				{
					// bottom haunch
					if (dM > 0.0) dPlateYOffset += m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2.0;
					else dPlateYOffset += m_dBeamFlangeThickness / 2.0;
				}
				else
				{
					// top haunch
					if (dM > 0.0) dPlateYOffset += m_StiffenerInspector.Haunch.dTopHaunchFlange / 2.0;
					else dPlateYOffset += m_dBeamFlangeThickness / 2.0;
				}
				// Rows past this index are outer rows and get no distance.
				int iBottomIndexLimit = m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1];
				for (int iIndexBoltRows = m_BoltPattern.IntermedDistRows.Length - 1; iIndexBoltRows > 0; --iIndexBoltRows)
				{
					dSecAux += m_BoltPattern.IntermedDistRows[iIndexBoltRows];
					if (dSecAux >= dPlateYOffset && iIndexBoltRows <= iBottomIndexLimit)
						dHr[iIndexBoltRows] = dSecAux - dPlateYOffset;
				}
			}
		}

		/// <summary>
		/// Stiffness ratio μ from the moment level. |M| at or below 2/3·MjRd gives 1.0. Between
		/// 2/3·MjRd and MjRd it is (1.5·|M|/MjRd)^2.7; for MjRd = 300 and M = 250 that is 1.25^2.7
		/// ≈ 1.83. Above MjRd it is 1.5^2.7 ≈ 2.99.
		/// </summary>
		private double getStiffenessRatio(double dM)
		{
			if (Math.Abs(dM) > m_dMjRd)
				return Math.Pow(1.5, 2.7);
			else if (2.0 / 3.0 * m_dMjRd < Math.Abs(dM) && Math.Abs(dM) < m_dMjRd)
				return Math.Pow(1.5 * Math.Abs(dM) / Math.Abs(m_dMjRd), 2.7);
			else
				return 1.0;
		}

		public double BeamFlangeThickness
		{
			set { m_dBeamFlangeThickness = value; }
		}

		public double BeamHeight
		{
			set { m_dBeamHeight = value; }
		}

		public double PlateThickness
		{
			set { m_dPlateThickness = value; }
		}

		public double FlangeWeldThickness
		{
			set { m_dFlangeWeldThickness = value; }
		}

		/// <summary>
		/// The length of this array sets how many rows Check processes; index 0 is ignored.
		/// </summary>
		public double[] BeffTrWc
		{
			set { m_dBeffTrWc = value; }
		}

		public double[] MinLeff_col
		{
			set { m_dMinLeff_col = value; }
		}

		public double[] MinLeff_plate
		{
			set { m_dMinLeff_plate = value; }
		}

		/// <summary>
		/// Only entries whose magnitude exceeds 1E-6 add to MjRd.
		/// </summary>
		public double[] FtrRd
		{
			set { m_dFtrRd = value; }
		}

		public double M_col
		{
			set { m_dM_col = value; }
		}

		public double M_plate
		{
			get { return m_dM_plate; }
			set { m_dM_plate = value; }
		}

		public double Mx_plate
		{
			set { m_dMx_plate = value; }
		}

		/// <summary>
		/// Divisor of k10 and k16, so it must be nonzero before either check runs.
		/// </summary>
		public double BoltElongation
		{
			set { m_dBoltElongation = value; }
		}

		/// <summary>
		/// Changing this after construction does not update BoltVerticalOffsetPlateSecBeam, which
		/// copied the value at construction time.
		/// </summary>
		public double BoltVerticalBottomOffset
		{
			set { m_dBoltVerticalBottomOffset = value; }
		}

		public string BoltStandard
		{
			set { m_sBoltStandard = value; }
		}
		
		public string BoltMaterial
		{
			set { m_sBoltMaterial = value; }
		}
		
		/// <summary>
		/// Only index 1 is read; the array needs at least two entries.
		/// </summary>
		public int[] NumberOfOuterBolts
		{
			get { return m_NumberOfOuterBolts; }
			set { m_NumberOfOuterBolts = value; }
		}

		public double SecBeamMomentOfInertia
		{
			set { m_dSecBeamMomentOfInertia = value; }
		}

		public double SecBeamLength
		{
			set { m_dSecBeamLength = value; }
		}

		/// <summary>
		/// The diagram is drawn to this path, and the part after the last backslash becomes the
		/// report picture name.
		/// </summary>
		public string DiagramOutputPath
		{
			get { return m_sOutputPath; }
			set { m_sOutputPath = value; }
		}

		public string DiagramOutputPath_Stiffness
		{
			get { return m_sOutputPath_Stiffness; }
			set { m_sOutputPath_Stiffness = value; }
		}

		public StiffenersStrengthCheck StiffenerInspector
		{
			set { m_StiffenerInspector = value; }
		}

		/// <summary>
		/// Rows whose cumulative spacing stays below this value use Mx_plate for k5 in Check.
		/// </summary>
		public double BoltVerticalOffsetPlateSecBeam
		{
			set { m_dBoltVerticalOffsetPlateSecBeam = value; }
		}


		// Moment resistance equations
		public double BeffFlange
		{
			set { m_dbeffFlange = value; }
		}

		public double LeffFlange
		{
			set { m_dleffFlange = value; }
		}

		/// <summary>
		/// Index 0 is the plate side and index 1 the column side, as Check_BasePlateDesign reads
		/// them.
		/// </summary>
		public double[] LeverArmBothCompression
		{
			set { m_dLeverArmBothCompression = value; }
		}

		public double[] LeverArmBothTension
		{
			set { m_dLeverArmBothTension = value; }
		}

		public string ConcreteClass
		{
			set { m_sConcreteClass = value; }
		}

		/// <summary>
		/// Starting value that RotationElasticLimit adds to; in Check_BasePlateDesign it is used
		/// directly by the stiffness ratio.
		/// </summary>
		public double MjRd
		{
			set { m_dMjRd = value; }
		}

		/// <summary>
		/// 1, 2, 31 or 32; 1 also skips the k15/k16 rows.
		/// </summary>
		public int CaseDesignResistance
		{
			set { m_nCaseDesignResistance = value; }
		}

		/// <summary>
		/// Replaces the PlateData built in the constructor, including the plate material passed
		/// there, so the new object must carry its own Material.
		/// </summary>
		public PlateData PlateInfo
		{
			set { m_PlateData = value; }
		}
		/// <summary>
		/// Per-row flags, 1 meaning prying develops; read at the same row index as MinLeff_plate.
		/// </summary>
		public int[] IsDevelopedPryingEffect
		{
			set { m_nIsDevelopedPryingEffect = value; }
		}

		/// <summary>
		/// Per-row flags; 1 selects Mx_plate for k15 in the base-plate path.
		/// </summary>
		public int[] IsOnExtension
		{
			set { m_nIsOnExtension = value; }
		}

		public double BeamArea
		{
			set { m_dBeamArea = value; }
		}

		/// <summary>
		/// Indexed by the position of kept rows in Check_BasePlateDesign, not by the original bolt
		/// row number.
		/// </summary>
		public double[] HrDistances
		{
			set { m_dHr = value; }
		}

	}
}
