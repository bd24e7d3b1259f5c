/*
 * Runs a strength check of a skewed clip-angle joint between a main member (input object 0) and a
 * secondary member (input object 1), and writes text and detailed reports. The host calls
 * CheckJoint. It loads forces, materials and joint parameters, derives the cope sizes, the angle
 * length and a bolt pattern for each side, and then runs the bolt or weld, angle, beam and
 * coped-beam checks for every load case. These steps share state through the m_ fields, so
 * setDefaultValues must run before the geometry helpers, and the geometry helpers before the
 * per-case checks. The other interface members answer the host with fixed values, or create and
 * dispose dialog pages that are handed over as window handles.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EC3JointDesign
{
	/// <summary>
	/// The host sets Joint before it calls any member that reads m_joint. The fields below carry
	/// results from setDefaultValues, computeCopeData and computeAngleLength into the per-load-case
	/// checks.
	/// </summary>
	[Guid("370D267F-739F-4b96-A1C1-61C3F3139F33")]
	[ComVisible(true)]
	public class ClipAngleSkewedDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
	{
		/// <summary>
		/// Formatter returned by GenericString for report lines. It stays null until CheckJoint or
		/// setInputBeamData creates it, so GenericString.Format cannot be used before then.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;
		private AstSTEELAUTOMATIONLib.StressModuleJoint m_joint;
		private DesignSystem m_DesignSystem;
		/// <summary>
		/// Dialog pages created by GetUserPages, GetUserSettingsPages and GetUserTorsorsPage. Each
		/// one is kept in a field so the window handle given to the host stays backed by a live
		/// dialog. FreeUserPages or FreeUserTorsorsPage disposes it and sets the field to null.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;
		private SettingsDlg m_SettingsPage;
		private eBoltThreadCondition m_BoltThreadCondition;
		private eDetailedReportFormat m_DetailedReportFormat;
		private eTextReportFormat m_ConclusionReportFormat;
		private eStandardEN m_StandardEN;
		private AstDocReport.eDisplayOptions m_DisplayOptions;
		private int m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// Per-load-case arrays that all share one load-case index: names, moment, axial force and
		/// shear force. Utils.computeTheEfforts in setDefaultValues replaces the one-element arrays
		/// made by the constructor.
		/// </summary>
		private string[] m_sCaseName;
		private double[] m_dfM;
		private double[] m_dfN;
		private double[] m_dfV;
		/// <summary>
		/// Forces projected by Utils.getCombinedForcesDataAtMain. V_proj drives the angle, beam and
		/// coped-beam checks.
		/// </summary>
		private double[] m_dfV_proj;
		private double[] m_dfN_proj;
		/// <summary>
		/// Forces projected onto the axes from computeAxis and then adjusted for main-member
		/// rotation; only the bolt check on the main member reads them. The constructor does not
		/// allocate these two, so they exist only after setDefaultValues.
		/// </summary>
		private double[] m_dfN_projOnMain;
		private double[] m_dfV_projOnMain;
		/// <summary>
		/// Materials of the main member, the secondary member and the angle. setDefaultValues sets
		/// them; they supply the fu values for the bolt checks and the material pairs for the
		/// welds.
		/// </summary>
		private Material m_MainBeamMaterial;
		private Material m_SecBeamMaterial;
		private Material m_AngleMaterial;
		/// <summary>
		/// Cope sizes of the secondary member, written by computeCopeData and possibly zeroed again
		/// by checkCopedBeamStrength. A zero length or depth means that edge has no cope.
		/// </summary>
		private double m_dfTopCopeLength;
		private double m_dfTopCopeDepth;
		private double m_dfBottomCopeLength;
		private double m_dfBottomCopeDepth;
		/// <summary>
		/// getAngleData sets the thickness and leg lengths; computeAngleLength sets the angle
		/// length. Both must run before the weld, angle and beam checks read them.
		/// </summary>
		private double m_dfAngleThickness;
		private double m_dfAngleLength;
		private double m_dfLegLengthOnMain;
		private double m_dfLegLengthOnSec;
		/// <summary>
		/// Weld names and sizes listed at the end of the report. The weld checks add to it during
		/// the first load case only.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;

		/// <summary>
		/// Sets starting values. setDefaultValues later overwrites the design system, the report
		/// settings and the force arrays from the joint's stored data.
		/// </summary>
		public ClipAngleSkewedDesign()
		{
			m_DesignSystem = DesignSystem.Metric;

			m_nRecalculateSimpleMaxTorsor = 0;

			m_sCaseName = new string[1];
			m_dfM = new double[1];
			m_dfN = new double[1];
			m_dfV = new double[1];
			m_dfV_proj = new double[1];
			m_dfN_proj = new double[1];

			m_dfTopCopeLength = 0;
			m_dfTopCopeDepth = 0;
			m_dfBottomCopeLength = 0;
			m_dfBottomCopeDepth = 0;

			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = eDetailedReportFormat.RTF;
			m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
			m_StandardEN = eStandardEN.EN_10025;
			// This display option is replaced by the stored DisplayOptions setting when
			// setDefaultValues runs.
			m_DisplayOptions = (AstDocReport.eDisplayOptions)4;

			m_dfAngleThickness = 0;
			m_dfAngleLength = 0;
			m_dfLegLengthOnMain = 0;
			m_dfLegLengthOnSec = 0;

			m_WeldsThickness = new List<WeldInfo>();
		}

		~ClipAngleSkewedDesign()
		{
		}

		/// <summary>
		/// The joint this module works on. The host must set it before CheckJoint, the page methods
		/// or GetLastReportFilename, because those dereference m_joint with no null test.
		/// </summary>
		public AstSTEELAUTOMATIONLib.StressModuleJoint Joint
		{
			get
			{
				return m_joint;
			}
			set
			{
				m_joint = value;
			}
		}

		public string ModuleName
		{
			get
			{
				return "EC3 Design";
			}
		}

		public string Standard
		{
			get
			{
				return "Standard";
			}
			set
			{
			}
		}

		/// <summary>
		/// Always tells the host that the design engine is available.
		/// </summary>
		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Export is not supported: the method returns STOP without touching the joint, as
		/// ImportJoint and PresizeJoint do.
		/// </summary>
		public AstSTEELAUTOMATIONLib.eJointStatus ExportJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.STOP;
		}

		/// <summary>
		/// Disposes the pages from GetUserPages and GetUserSettingsPages and nulls their fields, so
		/// a second call does nothing. The simple torsors page is freed separately by
		/// FreeUserTorsorsPage.
		/// </summary>
		public void FreeUserPages()
		{
			if (null != m_pTorsorsPage)
			{
				m_pTorsorsPage.Dispose();
				m_pTorsorsPage = null;
			}

			if (null != m_SettingsPage)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}

		public void FreeUserTorsorsPage()
		{
			if (null != m_SimpleTorsorsPage)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

		/// <summary>
		/// Gives the feature name under which this module is identified and always returns true.
		/// </summary>
		public bool GetFeatureName(ref string FeatureName)
		{
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}

		public void InvalidFeature(int reserved)
		{
		}

		public string GetExportName()
		{
			return "";
		}

		public string GetImportName()
		{
			return "";
		}

		/// <summary>
		/// Builds the report file name from the joint's module output name. A quick report always
		/// ends in .txt. Otherwise the stored ReportFormat picks .rtf for 0 and .html for any other
		/// value, and m_DetailedReportFormat is updated to match as a side effect.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt";

			int ReportFormatPrm = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if (ReportFormatPrm == 0)
			{
				m_DetailedReportFormat = eDetailedReportFormat.RTF;
				return m_joint.GetModuleOutputFileName(this) + ".rtf";
			}
			else
			{
				m_DetailedReportFormat = eDetailedReportFormat.HTML;
				return m_joint.GetModuleOutputFileName(this) + ".html";
			}
		}

		/// <summary>
		/// Only checking and the use of load cases are offered. Presize, import and export are
		/// switched off, which matches the STOP answers of those methods.
		/// </summary>
		public void GetProcessingModes(out bool bCheckAvailable,
									   out bool bPresizeAvailable,
									   out bool bImportAvailable,
									   out bool bExportAvailable,
									   out bool bUseLoadCasesAvailable)
		{
			bCheckAvailable = true;
			bPresizeAvailable = false;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = true;
		}

		/// <summary>
		/// Creates the torsors dialog, binds it to this module and gives its window handle to the
		/// host inside a new rule page. The dialog must stay in its field until FreeUserPages
		/// disposes it.
		/// </summary>
		public void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			m_pTorsorsPage = new TorsorsDlg(false);
			m_pTorsorsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage rulePage = m_joint.CreateRulePage();
			rulePage.title = 88136;
			rulePage.hWnd = (Int32)m_pTorsorsPage.Handle;
			pagesRet.Add(rulePage);
		}

		/// <summary>
		/// Same pattern for the settings dialog; the sheet prompt and the page title use the same
		/// resource id.
		/// </summary>
		public void GetUserSettingsPages(AstSTEELAUTOMATIONLib.RulePageArray pagesSettingsRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140; //IDS_SHEET_PROMPT

			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);

			AstSTEELAUTOMATIONLib.RulePage rulePage = m_joint.CreateRulePage();
			rulePage.title = 88140;
			rulePage.hWnd = (Int32)m_SettingsPage.Handle;
			pagesSettingsRet.Add(rulePage);
		}

		/// <summary>
		/// Fills the host's page with the handle of a new simple torsors dialog, which
		/// FreeUserTorsorsPage later disposes.
		/// </summary>
		public void GetUserTorsorsPage(AstSTEELAUTOMATIONLib.RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = (Int32)m_SimpleTorsorsPage.Handle;
		}

		public AstSTEELAUTOMATIONLib.eJointStatus ImportJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.STOP;
		}

		/// <summary>
		/// Runs the whole check and writes the reports. If the joint does not have exactly two
		/// input objects, it returns STOP and writes no report.
		/// </summary>
		public AstSTEELAUTOMATIONLib.eJointStatus CheckJoint()
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STOP;

			if (2 != m_joint.InputObjects.Count)
				return eStatus;

			// OK
			eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;

			// From here on, every check result is combined with bitwise OR, so the flag bits of a
			// failing check stay in the value returned at the end.
			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["ClipAngleSkewed_ReportTitle"];

			bool bShowLoadCaseName;
			// Must come before the report sections and the geometry steps, because it loads the
			// forces, materials and angle data that all of them read.
			setDefaultValues(true, out bShowLoadCaseName);

			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["ClipAngleSkewed_ReportTitle"] + " " + Prompts.Instance["Description"]);

			List<string> localProperties = new List<string>();
			// Extra property labels read from the control database are passed to
			// addConnectedElements together with the connected members.
			localProperties.Add(DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(130001));//filler cleat's length
			localProperties.Add(DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP(96842));//filler cleat's thickness
			EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, localProperties);
			EC3Utils.addForcesAtEdges();
			EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
			EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3ClipAngleSkewed_NSAModule");

			// Order matters. The parameters are read first. Cope data comes next, because the bolt
			// and beam offsets subtract the cope depths. The angle length follows; the weld and
			// beam checks read it.
			JointFillerData tmpConnPrms = new JointFillerData();
			readFillerData(ref tmpConnPrms);
			computeCopeData(tmpConnPrms);
			computeAngleLength(tmpConnPrms);

			// Each bolt pattern is built once and reused for every load case. Either one may be
			// null when that side is welded or has no bolts.
			RectangularBoltPattern tmpMainBoltPattern;
			getBoltPatternOnMainBeam(out tmpMainBoltPattern, tmpConnPrms);
			RectangularBoltPattern tmpSecBoltPattern;
			getBoltPatternOnSecBeam(out tmpSecBoltPattern, tmpConnPrms);

			// For each load case, the main side is checked first, then the secondary side, then
			// the secondary member, and each check writes its own report section.
			for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

				// nWeldedAt 0 means bolts on both sides, 1 a weld on the main side, 2 a weld on
				// the secondary side and 3 welds on both. The bolt pattern of a welded side is
				// null.
				if (tmpConnPrms.nWeldedAt == 0 || tmpConnPrms.nWeldedAt == 2)//bolts on
					eStatus |= checkBoltsOnMain(Report, tmpMainBoltPattern, ref tmpConnPrms, nTorsorsIndex);
				else
					eStatus |= checkWeldOnMain(Report, tmpConnPrms, nTorsorsIndex);

				eStatus |= checkAngleOnMain(Report, tmpMainBoltPattern, tmpConnPrms, nTorsorsIndex);

				if (tmpConnPrms.nWeldedAt == 0 || tmpConnPrms.nWeldedAt == 1)//bolts on
					eStatus |= checkBoltsOnSecondary(Report, tmpSecBoltPattern, ref tmpConnPrms, nTorsorsIndex);
				else
					eStatus |= checkWeldOnSecondary(Report, tmpConnPrms, nTorsorsIndex);

				eStatus |= checkAngleOnSecondary(Report, tmpSecBoltPattern, tmpConnPrms, nTorsorsIndex);

				// The beam check runs for every case. The coped-beam check below runs only when a
				// top or bottom cope length is still non-zero after computeCopeData.
				eStatus |= checkBeam(Report, tmpSecBoltPattern, tmpConnPrms, nTorsorsIndex);

				//////////////////////////////////////////////////////////////////////////

				if (!Utils.Equals(m_dfTopCopeLength, 0) || !Utils.Equals(m_dfBottomCopeLength, 0))
					eStatus |= checkCopedBeamStrength(Report, tmpConnPrms, nTorsorsIndex);
			}

			Utils.SetParametersConnectionCapacity(m_joint, this, Report);

			//show weld info
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

			EC3Utils.addConclusion(Report, eStatus);

			Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);

			// The .txt file holds either the conclusion report or the short report, depending on
			// the stored ConclusionReportFormat; only one of the two is written per run.
			if (eTextReportFormat.ShortTxt == m_ConclusionReportFormat)
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			else
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

			// This should not be replaced since it is the first parsed report, which determines the kind of report to be 
			// Displayed in Design Engine
			if (eDetailedReportFormat.RTF == m_DetailedReportFormat)
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			else
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

			return eStatus;
		}

		public AstSTEELAUTOMATIONLib.eJointStatus PresizeJoint()
		{
			return AstSTEELAUTOMATIONLib.eJointStatus.STOP;
		}

		public int RecalculateSimpleMaxTorsor
		{
			get
			{
				return m_nRecalculateSimpleMaxTorsor;
			}
			set
			{
				m_nRecalculateSimpleMaxTorsor = value;
			}
		}

		/// <summary>
		/// Shortcut used in Format calls. It returns null until CheckJoint or setInputBeamData
		/// creates the formatter.
		/// </summary>
		private UnitFormattableString GenericString
		{
			get
			{
				return m_UnitFormattableString;
			}
		}

		/// <summary>
		/// Checks the bolts between the angle and the main member for one load case, using the
		/// forces projected onto the main member. Index 0 of the thickness and fu arrays is the
		/// angle and index 1 is the main member. The result is STATUS_OK only when the bolt check
		/// returns 0; under tension a combined shear and tension check is added.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;

			////////////////////////////////////////////////////////
			// input data
			double[] dmaterialThickness = new double[2];
			double[] fu = new double[2];
			//	material thickness
			dmaterialThickness[0] = m_dfAngleThickness;
			bool bMainBeamRotated;
			// When Utils.isMainBeamRotated reports true, the main member's web thickness is used;
			// otherwise its flange thickness is used.
			Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bMainBeamRotated, true);
			if (bMainBeamRotated)
				dmaterialThickness[1] = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);
			else
				dmaterialThickness[1] = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Flange_thick);
			//	material strength
			fu[0] = m_AngleMaterial.Fu;
			fu[1] = m_MainBeamMaterial.Fu;

			////////////////////////////////////////////////////////
			// calculation
			double dLeftOff, dTopOff, dBottomOff;
			bool bColumnSituation;
			// getEdgeDistancesOnMain reads the pattern's spacing arrays, so BoltPattern must not
			// be null here.
			getEdgeDistancesOnMain(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);

			BoltStrengthCheck boltcheck = new BoltStrengthCheck(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dmaterialThickness, fu);

			// Vertical edge distances on the main member come from getEdgeDistancesOnMain. The
			// horizontal ones are set to double.MaxValue, so the horizontal edges count as
			// infinitely far away.
			boltcheck.BoltVerticalTopOffset[1] = dTopOff;
			boltcheck.BoltVerticalBottomOffset[1] = dBottomOff;
			boltcheck.BoltHorizontalLeftOffset[1] = double.MaxValue;
			boltcheck.BoltHorizontalRightOffset[1] = double.MaxValue;

			boltcheck.ThreadCondition = m_BoltThreadCondition;
			boltcheck.BoltStandard = fillerData.sBoltsStandard;
			boltcheck.BoltMaterial = fillerData.sBoltsMaterial;

			// nNoAngles 0 gives two identical connection objects and two shear planes; any other
			// value gives one of each.
			boltcheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;
			boltcheck.NumberOfShearPlanes = (fillerData.nNoAngles == 0) ? 2 : 1;

			// Slotted-part values 2 or 3 set the SlottedHoles flags and values 1 or 3 set the
			// flags marked as on main, so 3 slots both. The slot direction is copied only where
			// slots are set.
			if (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
			{
				boltcheck.SlottedHoles = fillerData.nSlottedPart;
				boltcheck.SlottedDirection = fillerData.nSlotDirection;
			}
			else
			{
				boltcheck.SlottedHoles = 0;
				boltcheck.SlottedDirection = 0;
			}

			if (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
			{
				boltcheck.SlottedHolesOnMain = fillerData.nSlottedPart;
				boltcheck.SlottedDirectionOnMain = fillerData.nSlotDirection;
			}
			else
			{
				boltcheck.SlottedHolesOnMain = 0;
				boltcheck.SlottedDirectionOnMain = 0;
			}

			boltcheck.BoltCheckingOnMain = true;
			boltcheck.ColumnSituation = bColumnSituation;
			boltcheck.BeamWebThickness = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);

			boltcheck.StandardEN = m_StandardEN;
			// Check receives zero moment and the projected N and V. Any non-zero return becomes
			// STATUS_BAD.
			eStatus = (0 == ((int)boltcheck.Check(0, m_dfN_projOnMain[nTorsorsIndex], m_dfV_projOnMain[nTorsorsIndex]))) ? AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK : AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			// A positive projected N counts as tension. Only then is the shear and tension
			// interaction checked, and its result is OR-ed in.
			if (m_dfN_projOnMain[nTorsorsIndex] > 0)//tensile
				eStatus |= (0 == ((int)boltcheck.BoltShearAndTensionVerification(m_dfN_projOnMain[nTorsorsIndex], m_dfV_projOnMain[nTorsorsIndex], 0))) ? AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK : AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// Checks the bolts between the angle and the secondary web for one load case, using the
		/// unprojected N and V. Edge distances are measured in the secondary member: the top one
		/// from the set-out below the top cope, the bottom one from the remaining height, and the
		/// left one at minus the cut-back.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBoltsOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;

			////////////////////////////////////////////////////////
			// input data
			double[] materialThickness = new double[2];
			double[] fu = new double[2];
			//	sum of horizontal distances
			double dSum = 0;
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; ++i)
				dSum += BoltPattern.IntermedDistRows[i];
			// Uses the section height measured at the end cut against the main member, not the
			// profile web height.
			double dBeamHeightAtShortening = getSecBeamHeightAtShortening();
			double dVerticalEdgeDist = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);
			//	material thickness
			materialThickness[0] = m_dfAngleThickness;
			materialThickness[1] = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);
			//	material strength
			fu[0] = m_AngleMaterial.Fu;
			fu[1] = m_SecBeamMaterial.Fu;

			////////////////////////////////////////////////////////
			// calculation
			BoltStrengthCheck boltcheck = new BoltStrengthCheck(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, materialThickness, fu);

			boltcheck.BoltVerticalTopOffset[1] = dVerticalEdgeDist;
			// The bottom distance is the height left after removing the bolt group with both end
			// distances, the top distance with the top cope, and the bottom cope. For example,
			// height 400, VertLength 150, evT 50, evB 50, top distance 60, top cope 30 and no
			// bottom cope give 400 − 250 − 90 = 60.
			boltcheck.BoltVerticalBottomOffset[1] = dBeamHeightAtShortening - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB) - (dVerticalEdgeDist + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
			// The left offset is the cut-back with a minus sign, the same value checkBeam uses.
			boltcheck.BoltHorizontalLeftOffset[1] = -fillerData.dCutBack;
			boltcheck.BoltHorizontalRightOffset[1] = double.MaxValue;

			boltcheck.ThreadCondition = m_BoltThreadCondition;
			boltcheck.BoltStandard = fillerData.sBoltsStandard;
			boltcheck.BoltMaterial = fillerData.sBoltsMaterial;

			boltcheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;
			boltcheck.NumberOfShearPlanes = (fillerData.nNoAngles == 0) ? 2 : 1;

			// Slotted-hole flags follow the same 1/2/3 rule as on the main side, but come from the
			// secondary slot parameters.
			if (fillerData.nSecSlottedPart == 2 || fillerData.nSecSlottedPart == 3)
			{
				boltcheck.SlottedHoles = fillerData.nSecSlottedPart;
				boltcheck.SlottedDirection = fillerData.nSecSlotDirection;
			}
			else
			{
				boltcheck.SlottedHoles = 0;
				boltcheck.SlottedDirection = 0;
			}

			if (fillerData.nSecSlottedPart == 1 || fillerData.nSecSlottedPart == 3)
			{
				boltcheck.SlottedHolesOnMain = fillerData.nSecSlottedPart;
				boltcheck.SlottedDirectionOnMain = fillerData.nSecSlotDirection;
			}
			else
			{
				boltcheck.SlottedHolesOnMain = 0;
				boltcheck.SlottedDirectionOnMain = 0;
			}

			boltcheck.StandardEN = m_StandardEN;
			// The raw result is cast to the status enum and then normalised: 0 becomes STATUS_OK
			// and anything else becomes STATUS_BAD.
			eStatus = (AstSTEELAUTOMATIONLib.eJointStatus)boltcheck.Check(0, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]);
			eStatus = (0 == ((int)eStatus)) ? AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK : AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// Checks the weld between the angle and the main member for one load case. The weld is
		/// made of the angle length plus one main leg length on each side, all at the main weld
		/// size, between the main member and angle materials. The method adds its own report
		/// chapter and records the weld size for the summary.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;

			////////////////////////////////////////////////////////
			// input data
			double dWeldLength1 = m_dfLegLengthOnMain;
			double dWeldLength2 = m_dfAngleLength;
			double dWeldLength3 = m_dfLegLengthOnMain;
			double dWeldThick = fillerData.dWeldThicknessMain;

			////////////////////////////////////////////////////////
			// calculation
			List<double> WeldLengthsForCalculation = new List<double>();
			WeldLengthsForCalculation.Add(dWeldLength1);
			WeldLengthsForCalculation.Add(dWeldLength2);
			WeldLengthsForCalculation.Add(dWeldLength3);

			WeldInfo weldInfo = new WeldInfo(1, dWeldThick, WeldInfo.getEfectiveWeldLength(WeldLengthsForCalculation, dWeldThick), WeldInfo.getMinimumWeldLength(WeldLengthsForCalculation, dWeldThick), WeldInfo.getMinimumWeldLength(WeldLengthsForCalculation, dWeldThick), new Material[] { m_MainBeamMaterial, m_AngleMaterial });
			WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

			weldCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;

			Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);

			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			eStatus |= weldCheck.CheckConditions();

			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			// Absolute values of the unprojected N and V are used, so the sign of the forces does
			// not change this check.
			eStatus |= weldCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

			// Recorded only for the first load case, so the weld appears once in the summary
			// however many cases run.
			if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(new WeldInfo() { Name = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(6), Thickness = fillerData.dWeldThicknessMain });

			return eStatus;
		}

		/// <summary>
		/// Checks the weld between the angle and the secondary web. Its segments are the angle
		/// length and two legs shortened by the cut-back; for example, a 75 leg with a 10 cut-back
		/// gives 65 per leg. The inertia moments and radial-distance components of this outline are
		/// stored on the WeldInfo, with the cut-back as the eccentricity offset.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;

			////////////////////////////////////////////////////////
			// input data
			double dWeldLength1 = m_dfAngleLength;
			double dWeldLength2 = m_dfLegLengthOnSec - fillerData.dCutBack;
			double dWeldLength3 = m_dfLegLengthOnSec - fillerData.dCutBack;
			double dCutBack = fillerData.dCutBack;
			double dWeldThick = fillerData.dWeldThicknessSec;

			////////////////////////////////////////////////////////
			// calculation
			double dIx = 0, dIy = 0, dCx = 0, dCy = 0;

			// Argument order matters: the two shortened legs go in as the top and bottom lengths
			// and the angle length as the right side of the outline.
			computeInertiaMomentsForWeldAtSecondary(dWeldLength3, dWeldLength2, dWeldLength1, dWeldThick, out dIx, out dIy);
			WeldInfo.ComponentOfRadialDistance(dWeldLength3, dWeldLength2, dWeldLength1, dWeldThick, out dCx, out dCy);
			List<double> WeldLengthsForCalculation = new List<double>();
			WeldLengthsForCalculation.Add(dWeldLength2);
			WeldLengthsForCalculation.Add(dWeldLength1);
			WeldLengthsForCalculation.Add(dWeldLength3);

			WeldInfo weldInfo = new WeldInfo(2, dWeldThick, WeldInfo.getEfectiveWeldLength(WeldLengthsForCalculation, dWeldThick), WeldInfo.getMinimumWeldLength(WeldLengthsForCalculation, dWeldThick), WeldInfo.getMinimumWeldLength(WeldLengthsForCalculation, dWeldThick), new Material[] { m_SecBeamMaterial, m_AngleMaterial });
			weldInfo.Ix = dIx;
			weldInfo.Iy = dIy;
			weldInfo.Cx = dCx;
			weldInfo.Cy = dCy;
			weldInfo.EccentricityOffset = dCutBack;
			WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

			weldCheck.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;

			Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);

			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			eStatus |= weldCheck.CheckConditions();

			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			// Two angles (nNoAngles 0) use CheckWeldFormula1 and a single angle uses
			// CheckWeldFormula2. The inertia and eccentricity values set above travel with
			// weldInfo.
			if (fillerData.nNoAngles == 0)
				eStatus |= weldCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
			else
				eStatus |= weldCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

			if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(new WeldInfo() { Name = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getWeldName(7), Thickness = fillerData.dWeldThicknessSec });

			return eStatus;
		}

		/// <summary>
		/// Shear check of the angle on the main side, treated as eccentric. The sign of the
		/// projected shear is passed separately and its magnitude goes to Check. Returns STATUS_OK
		/// only when Check returns 0.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkAngleOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;
			ShearVerification ResShearAngleMain = new ShearVerification(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial); //BOLTS
			ResShearAngleMain.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;
			ResShearAngleMain.ShearCheckingOnMain = true;
			ResShearAngleMain.IsEccentric = true;
			ResShearAngleMain.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0;
			if (0 == ResShearAngleMain.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])))
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;
			else
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// The same shear check for the secondary side, without the ShearCheckingOnMain flag. Both
		/// sides use the same angle length, thickness and projected shear.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkAngleOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;
			ShearVerification ResShearAngleSec = new ShearVerification(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial); //BOLTS
			ResShearAngleSec.NumberOfIdenticalConnObjs = (fillerData.nNoAngles == 0) ? 2 : 1;
			ResShearAngleSec.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0;
			ResShearAngleSec.IsEccentric = true;
			if (0 == ResShearAngleSec.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])))
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;
			else
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// Checks the secondary web at the connection for one load case, against the projected
		/// shear.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;

			// 1. get the web thickness
			double dWebThickness = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);

			// 2. compute the length on which to check the beam
			double dBoltArea = 0;
			// With no bolts on the secondary side, the checked length is the angle length;
			// otherwise it is the pattern's total vertical length.
			if (null == BoltPattern)
				dBoltArea = m_dfAngleLength;
			else
				dBoltArea = BoltPattern.TotalVerticalLength;

			BeamStrengthCheck ResBeam = new BeamStrengthCheck(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dBoltArea, dWebThickness, new ProfileData((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])));
			double dTopOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);
			ResBeam.TopOffset = dTopOffset;
			// The bottom offset follows the secondary bolt check but uses the checked length in
			// place of the bolt group height. For example, height 400, length 250, top 60, top
			// cope 30 and no bottom cope give 60.
			ResBeam.BottomOffset = getSecBeamHeightAtShortening() - dBoltArea - (dTopOffset + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
			ResBeam.LeftOffset = -fillerData.dCutBack;
			ResBeam.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0;
			if (0 == ResBeam.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])))
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;
			else
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// Checks the coped secondary member for one load case, using the cope fields from
		/// computeCopeData and the projected shear.
		/// </summary>
		private AstSTEELAUTOMATIONLib.eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// if d>max no cope, then it's like no cope at all
			if (fillerData.nTopCope > 1)
			{
				m_dfTopCopeDepth = 0;
				m_dfTopCopeLength = 0;
			}
			if (fillerData.nBottomCope > 1)
			{
				m_dfBottomCopeDepth = 0;
				m_dfBottomCopeLength = 0;
			}

			// no cope at all
			if ((fillerData.nTopCope > 1 || m_dfTopCopeDepth < 0 || Utils.Equals(m_dfTopCopeDepth, 0) ||
											  m_dfTopCopeLength < 0 || Utils.Equals(m_dfTopCopeLength, 0)) &&
				(fillerData.nBottomCope > 1 || m_dfBottomCopeDepth < 0 || Utils.Equals(m_dfBottomCopeDepth, 0) ||
												 m_dfBottomCopeLength < 0 || Utils.Equals(m_dfBottomCopeLength, 0)))
				return AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;

			// Reached only when at least one cope has a positive length and depth.
			AstSTEELAUTOMATIONLib.eJointStatus eStatus;

			ProfileData data = new ProfileData((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1]));
			CopedBeamStrengthCheck ResCopedBeam = new CopedBeamStrengthCheck(EC3Joints.ClipAngleSkewed, new UnitsManager(m_joint.Units), Report, m_DesignSystem, data, m_SecBeamMaterial, m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dCutBack);
			// The plastic modulus is computed for the section with the top and bottom cope depths
			// removed.
			ResCopedBeam.PlasticSectionModulus = Utils.getSectionPlasticModulus((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth);

			if (0 == ResCopedBeam.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])))
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_OK;
			else
				eStatus = AstSTEELAUTOMATIONLib.eJointStatus.STATUS_BAD;

			return eStatus;
		}

		/// <summary>
		/// Builds the bolt pattern on the secondary side from the joint parameters, the leg length
		/// and the skew, or sets it to null when that side is welded or has no bolts. fillerData is
		/// a struct passed by value, so the stagger decrement below changes only this method's
		/// copy.
		/// </summary>
		private void getBoltPatternOnSecBeam(out RectangularBoltPattern BoltPattern, JointFillerData fillerData)
		{
			AstSTEELAUTOMATIONLib.IVector3d mainVector = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[0])).PhysicalCSMid.XAxis;
			AstSTEELAUTOMATIONLib.IVector3d secVector = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])).PhysicalCSMid.XAxis;
			// The angle between the member axes is taken as the skew from square, 0..π/2 (0 when
			// the members are perpendicular). The skew offset of half the web thickness times
			// tan(skew) is then taken from both the back mark and the end distance. For example,
			// at 30° with a 10 mm web the offset is about 2.9 mm.
			double dAngle = mainVector.GetAngle(secVector);
			dAngle = Math.Abs(dAngle - Math.PI / 2);
			double dWebThickness = Utils.getGeometricalData((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);
			double dSkewOffset = Math.Tan(dAngle) * dWebThickness / 2;
			double dBackMark = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65, 63.5));
			// With HorizSetOutSec 1 the cut-back is added to the back mark; for example, 65 + 10 =
			// 75.
			if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", (int)0))
				dBackMark += fillerData.dCutBack;

			// 2.1.Horizontally - number of bolt-rows are stagger
			if (4 == fillerData.nBoltStagger)
				fillerData.nGr1NoLines--;

			// The edge distance is the leg length left after the back mark and the column
			// spacings; then both values lose the skew offset. For example, leg 75, back mark 65,
			// one column and a 2.9 skew offset give an edge of 7.1 and a back mark of 62.1.
			double dEdgeDist = m_dfLegLengthOnSec - dBackMark - fillerData.dHorizIntermedDistSec * (fillerData.nHorizNoBoltsSec - 1);
			dEdgeDist -= dSkewOffset;
			dBackMark -= dSkewOffset;

			// 2.2. Distance from bolt lines to free part edge; coping is considered as free part edge
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, (fillerData.nGr1NoLines + fillerData.nGr2NoLines),
													 fillerData.nHorizNoBoltsSec, fillerData.dBoltDiameter, 2);

			// 2.3. Vertical coordinates for each row of bolts
			BoltPattern.evT = fillerData.dGr1VertStartDist;
			// After evT, IntermedDistRows holds the group 1 spacings at indexes 1 to nGr1−1, the
			// group 2 start distance at nGr1, the group 2 spacings after that, and the end
			// distance at the last index. For example, 3 rows at 75 with a 50 end give 75, 75, 50
			// at indexes 1 to 3.
			for (int i = 1; i < fillerData.nGr1NoLines; ++i)
				BoltPattern.IntermedDistRows[i] = fillerData.dGr1VertIntermedDist;
			if (fillerData.nGr2NoLines > 0)
			{
				BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
				for (int i = 1; i < fillerData.nGr2NoLines; ++i)
					BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + i] = fillerData.dGr2VertIntermedDist;
			}
			BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;

			// 2.4. Horizontal coordinates for each column of bolts
			BoltPattern.ehL = dBackMark;
			for (int i = 1; i < fillerData.nHorizNoBoltsSec; ++i)
				BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDistSec;
			BoltPattern.IntermedDistCols[fillerData.nHorizNoBoltsSec] = dEdgeDist;
			// sloted hole
			for (int i = 0; i < 2; i++)
			{
				// Hole index 0 is slotted for slotted-part values 2 or 3, and index 1 for 1 or 3.
				// Direction 0 makes the slot horizontal and any other value vertical. Round holes
				// are diameter plus tolerance both ways; for example, 20 + 2 = 22.
				if (
					(i == 0 && (fillerData.nSecSlottedPart == 2 || fillerData.nSecSlottedPart == 3)) ||
					(i == 1 && (fillerData.nSecSlottedPart == 1 || fillerData.nSecSlottedPart == 3))
					)
				{
					if (fillerData.nSecSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSecSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSecSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSecSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSecSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0;
					BoltPattern.Hole.VertOffset[i] = 0;
				}
			}

			// The pattern is filled first and then set to null when the secondary side is welded
			// (2 or 3) or has no rows or columns.
			if (fillerData.nWeldedAt == 2 || fillerData.nWeldedAt == 3 || fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBoltsSec == 0)
				BoltPattern = null;
		}

		/// <summary>
		/// Builds the bolt pattern on the main side from the joint parameters, the leg length and
		/// the skew angle from getAngles, or sets it to null when that side is welded or has no
		/// bolts. The stagger change affects only this copy of fillerData.
		/// </summary>
		private void getBoltPatternOnMainBeam(out RectangularBoltPattern BoltPattern, JointFillerData fillerData)
		{
			double dLeftAngle, dRightAngle;
			double dSkewAngle = getAngles(out dLeftAngle, out dRightAngle);
			double dBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
			// With HorizSetOutMain 1, the back mark is reduced by the secondary web measured along
			// the main member, web / sin(skew), and then halved. For example, 100 with a 10 web
			// gives 45 at 90° and about 44.2 at 60°.
			if (1 == fillerData.nHorizSetOutMain)
				dBackMark = (dBackMark - ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick) * (1 / Math.Sin(dSkewAngle))) * 0.5;
			// A secondary clearance is also measured along the main member, so it is divided by
			// sin(skew); for example, 5 at 30° removes 10.
			if (!Utils.Equals(fillerData.dSecClearance, 0))
				dBackMark -= fillerData.dSecClearance / Math.Sin(dSkewAngle);

			// Stagger 3 drops one group 1 row from the main pattern, as stagger 4 does for the
			// secondary pattern.
			if (3 == fillerData.nBoltStagger) //Staggered
				fillerData.nGr1NoLines--;

			// The edge distance is what remains of the leg after the back mark and spacings; for
			// example, leg 75, back mark 45 and one column give 30. Here ehL is the edge distance
			// and the last column entry is the back mark.
			double dEdgeDist = m_dfLegLengthOnMain - dBackMark - fillerData.dHorizIntermedDist * (fillerData.nHorizNoBolts - 1);

			BoltPattern = new RectangularBoltPattern(m_DesignSystem, (fillerData.nGr1NoLines + fillerData.nGr2NoLines), fillerData.nHorizNoBolts, fillerData.dBoltDiameter, 2);
			//Vertical coordinates for each row of bolts
			BoltPattern.evT = fillerData.dGr1VertStartDist;
			for (int i = 1; i < fillerData.nGr1NoLines; ++i)
				BoltPattern.IntermedDistRows[i] = fillerData.dGr1VertIntermedDist;
			if (fillerData.nGr2NoLines > 0)
			{
				BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
				for (int i = 1; i < fillerData.nGr2NoLines; ++i)
					BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + i] = fillerData.dGr2VertIntermedDist;
			}
			BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;
			// Horizontal coordinates for each column of bolts
			BoltPattern.ehL = dEdgeDist;
			for (int i = 1; i < fillerData.nHorizNoBolts; ++i)
				BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDist;
			BoltPattern.IntermedDistCols[fillerData.nHorizNoBolts] = dBackMark;
			// sloted hole
			for (int i = 0; i < 2; i++)
			{
				if (
					(i == 0 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)) ||
					(i == 1 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3))
					)
				{
					if (fillerData.nSlotDirection == 0)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0;
					BoltPattern.Hole.VertOffset[i] = 0;
				}
			}
			// Set to null when the main side is welded (1 or 3) or the pattern has no rows or
			// columns.
			if (fillerData.nWeldedAt == 1 || fillerData.nWeldedAt == 3 || fillerData.nGr1NoLines + fillerData.nGr2NoLines == 0 || fillerData.nHorizNoBolts == 0)
				BoltPattern = null;
		}

		/// <summary>
		/// Works out the edge distances of the bolt group on the main member. For a rotated main
		/// member, the top distance comes from getBoltRowsStartDistOffsetToBeam and the bottom one
		/// is the web height less the summed row distances and the top distance. Otherwise the top
		/// is 0, the group is centred on the web height to give the left distance, and
		/// bColumnSituation is set; for example, height 300 and a column sum of 75 give 112.5.
		/// </summary>
		private void getEdgeDistancesOnMain(RectangularBoltPattern BoltPattern, JointFillerData fillerData,
											out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			dLeftOff = 0;
			dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true);
			dBottomOff = 0;
			bColumnSituation = false;

			double dSum1 = 0;
			double dSum2 = 0;
			for (int i = 0; i < BoltPattern.IntermedDistCols.Length; ++i)
				dSum2 += BoltPattern.IntermedDistCols[i];
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; ++i)
				dSum1 += BoltPattern.IntermedDistRows[i];
			AstSTEELAUTOMATIONLib.IBeam MainBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.IBeam SecBeam = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
			bool bMainBeamRotated;
			Utils.isMainBeamRotated(MainBeam, SecBeam, out bMainBeamRotated, true);
			if (bMainBeamRotated)
				dBottomOff = MainBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) - dSum1 - dTopOff;
			else
			{
				dTopOff = 0;
				dLeftOff = (MainBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) - dSum2)/2.0;
				bColumnSituation = true;
			}
		}

		/// <summary>
		/// Returns the distance to the first bolt row: on the main member when bMainBeam is true,
		/// otherwise on the secondary member. nVertLayout 0 uses the set-out distance, 1 subtracts
		/// the top end distance, and 2 centres the group on the web height. Other values leave 0
		/// before any main-side offset is added.
		/// </summary>
		private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bMainBeam)
		{
			double dDist = 0;
			if (bMainBeam)
			{
				switch (fillerData.nVertLayout)
				{
				case 0:
					dDist = fillerData.dVertSetOutDist;
					break;
				case 1:
					dDist = fillerData.dVertSetOutDist - BoltPattern.evT;
					break;
				case 2: // Centred on web
					// Centred on the main member: half the web height, less half of sv times
					// (group 1 rows − 1), less evT. For example, height 400, sv 75, 3 rows and evT
					// 50 give 200 − 75 − 50 = 75.
					if (null != BoltPattern)
						dDist = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) / 2
							- BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2 - BoltPattern.evT;
					else
						dDist = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) / 2;
					break;
				}
				dDist += Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], fillerData.dCutBack);
			}
			else
			{
				switch (fillerData.nVertLayout)
				{
				case 0:
					// On the secondary side, layouts 0 and 1 subtract the top cope depth; for
					// example, set-out 75 and a 30 cope give 45.
					dDist = fillerData.dVertSetOutDist - m_dfTopCopeDepth;
					break;
				case 1:
					// Without a pattern, the group 1 start distance is used instead of evT.
					dDist = fillerData.dVertSetOutDist - (null != BoltPattern ? BoltPattern.evT : fillerData.dGr1VertStartDist) - m_dfTopCopeDepth;
					break;
				case 2: // Centred on web
					if (null != BoltPattern)
						dDist = (((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB)) / 2;
					else
						dDist = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height) / 2;
					break;
				}
			}
			return dDist;
		}

		/// <summary>
		/// Returns the skew angle between the member axes in radians, along with the left and right
		/// angles. By default it returns the smaller of the angle and its supplement; for example,
		/// 120° between the axes gives left 120°, right 60° and a result of 60°. NoAngles 1 or 2
		/// keeps one side only and returns that side's angle, which may be obtuse.
		/// </summary>
		private double getAngles(out double dAngleLeft, out double dAngleRight)
		{
			double dAngle = 0;
			dAngleLeft = 0;
			dAngleRight = 0;
			AstSTEELAUTOMATIONLib.IBeam masterMemb = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.IBeam slaveMemb = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
			AstSTEELAUTOMATIONLib.IVector3d YAxis = slaveMemb.PhysicalCSMid.YAxis;
			AstSTEELAUTOMATIONLib.IVector3d mainVector = masterMemb.PhysicalCSMid.XAxis;
			AstSTEELAUTOMATIONLib.IVector3d secVector = slaveMemb.PhysicalCSMid.XAxis;
			dAngleLeft = mainVector.GetAngle(secVector);
			dAngleRight = Math.PI - dAngleLeft;
			dAngle = Math.Min(dAngleLeft, dAngleRight);
			int nNoAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);
			if (1 == nNoAngles) // Only at right
			{
				dAngleRight = 0;
				dAngle = dAngleLeft;
			}
			else if (2 == nNoAngles) // Only at left
			{
				dAngleLeft = 0;
				dAngle = dAngleRight;
			}
			return dAngle;
		}

		/// <summary>
		/// Chooses two directions of the main member onto which the forces are projected. The
		/// angles between the secondary member's direction (taken from the main face plane) and the
		/// main X and Y axes are reduced by π/2 when they exceed π/2. If the Y angle is the larger
		/// one, Y and Z are returned; otherwise X and Y.
		/// </summary>
		void computeAxis(AstSTEELAUTOMATIONLib.IStraightBeam mainBeam, AstSTEELAUTOMATIONLib.IStraightBeam secBeam,
						 out AstSTEELAUTOMATIONLib.IVector3d vDir1, out AstSTEELAUTOMATIONLib.IVector3d vDir2)
		{
			AstSTEELAUTOMATIONLib.IPlane mainPln;
			Utils.getBeamFacePlane(mainBeam, secBeam, out mainPln);
			AstSTEELAUTOMATIONLib.IVector3d vectorOrto;
			Utils.getAxisDirWithRefPoint(mainPln.PointOnPlane, secBeam, out vectorOrto);

			AstSTEELAUTOMATIONLib.IVector3d vecMain;
			AstSTEELAUTOMATIONLib.IVector3d vecMainY;
			AstSTEELAUTOMATIONLib.IVector3d vecMainZ;
			vecMain = mainBeam.PhysicalCSMid.XAxis;
			vecMainY = mainBeam.PhysicalCSMid.YAxis;
			vecMainZ = mainBeam.PhysicalCSMid.ZAxis;

			double tmpAngleMainY = vecMainY.GetAngle(vectorOrto);
			if (tmpAngleMainY > Math.PI / 2)
				tmpAngleMainY -= Math.PI / 2;

			double tmpAngleMain = vecMain.GetAngle(vectorOrto);
			if (tmpAngleMain > Math.PI / 2)
				tmpAngleMain -= Math.PI / 2;

			double dMaxAngleDev = Math.Max(tmpAngleMainY, tmpAngleMain);

			// New vector objects are filled with setFrom instead of handing back the member's own
			// axis objects.
			vDir1 = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			vDir2 = (AstSTEELAUTOMATIONLib.IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			if (dMaxAngleDev > tmpAngleMain)
			{
				vDir1.setFrom(vecMainY);
				vDir2.setFrom(vecMainZ);
			}
			else
			{
				vDir1.setFrom(vecMain);
				vDir2.setFrom(vecMainY);
			}
		}

		/// <summary>
		/// Loads everything a check needs from the joint: design system, report and bolt settings,
		/// forces per load case with their projections, and the three materials, ending with
		/// getAngleData. bShowLoadCaseName is false only for a single case whose name starts with
		/// SimpleMax.
		/// </summary>
		void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			bShowLoadCaseName = true;

			m_DesignSystem = DesignSystem.Metric;
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);

			m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);// 0-> default

			m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

			// Standard selected
			m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);

			// DisplayOptions selected
			m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

			// Replaces the force and name arrays. The projection arrays are then sized to the same
			// case count, so every per-case index is valid.
			Utils.computeTheEfforts(m_joint, (AstSTEELAUTOMATIONLib.IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
			m_dfN_proj = new double[m_sCaseName.Length];
			m_dfV_proj = new double[m_sCaseName.Length];
			m_dfN_projOnMain = new double[m_sCaseName.Length];
			m_dfV_projOnMain = new double[m_sCaseName.Length];

			if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
				bShowLoadCaseName = false;

			AstSTEELAUTOMATIONLib.IStraightBeam mainBeam = (AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[0];
			AstSTEELAUTOMATIONLib.IStraightBeam secBeam = (AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[1];
			AstSTEELAUTOMATIONLib.IVector3d vDir1, vDir2;
			double N_proj1, N_resul1, V_proj2, V_resul2;
			computeAxis(mainBeam, secBeam, out vDir1, out vDir2);
			bool bMainBeamRotated;
			// Here isMainBeamRotated receives the secondary member first, the reverse of the order
			// used in the check methods.
			Utils.isMainBeamRotated(secBeam, mainBeam, out bMainBeamRotated, true);
			for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; ++nTorsorsIndex)
			{
				// Projects the forces onto vDir1 and vDir2 for the main-side bolts. When the test
				// above is true the projected N is set to 0; otherwise the projected V is replaced
				// by the raw V.
				Utils.getCombinedForcesDataAtMainWithRef((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], null, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], 0, 0, vDir1, vDir2, out m_dfN_projOnMain[nTorsorsIndex], out m_dfV_projOnMain[nTorsorsIndex], out N_proj1, out N_resul1, out V_proj2, out V_resul2);
				if (bMainBeamRotated)
					m_dfN_projOnMain[nTorsorsIndex] = 0;
				else
					m_dfV_projOnMain[nTorsorsIndex] = m_dfV[nTorsorsIndex];
				// A second projection, without reference axes, gives the values used by the angle,
				// beam and coped-beam checks.
				Utils.getCombinedForcesDataAtMain((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], null, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], 0, 0, out m_dfN_proj[nTorsorsIndex], out m_dfV_proj[nTorsorsIndex], out N_proj1, out N_resul1, out V_proj2, out V_resul2);
			}

			// Get Material
			string nMaterial = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material");
			m_MainBeamMaterial = new Material(((AstSTEELAUTOMATIONLib.IEqualPartObject)(m_joint.InputObjects[0])).Material.ToString());
			m_SecBeamMaterial = new Material(((AstSTEELAUTOMATIONLib.IEqualPartObject)(m_joint.InputObjects[1])).Material.ToString());
			// Angle material - to be read from the angle...
			if (bUsedForChecking)
			{
				// During a check, the angle material is taken from the first created object whose
				// role is FoldedCleat#1 or FoldedCleat#2. Otherwise the Material setting read
				// above is kept.
				for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
				{
					if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "FoldedCleat#1" ||
						m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "FoldedCleat#2")
					{
						nMaterial = ((AstSTEELAUTOMATIONLib.IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString();
						break;
					}
				}
				m_AngleMaterial = new Material(nMaterial);
			}
			else
				m_AngleMaterial = new Material(nMaterial);
			// Must run before the bolt patterns are built, because they read the leg lengths.
			getAngleData();
		}

		// get thickness and leg length
		private void getAngleData()
		{
			m_dfLegLengthOnMain = (double)Utils.getJointParameter(m_joint, "MainLegLength", Utils.getUnitDependentValue(m_joint, 75, 76.2));
			m_dfLegLengthOnSec = (double)Utils.getJointParameter(m_joint, "SecLegLength", Utils.getUnitDependentValue(m_joint, 75, 76.2));
			m_dfAngleThickness = (double)Utils.getJointParameter(m_joint, "AngleThickness", Utils.getUnitDependentValue(m_joint, 10, 12.7));
		}

		/// <summary>
		/// Sets m_dfAngleLength. A stored AngleLength is kept only when it is positive and WeldedAt
		/// is 3. Otherwise the length is rebuilt from the bolt rows: the end distance, plus each
		/// non-empty group's start distance and spacings, plus half a spacing per group for stagger
		/// 1 or 2. With the defaults (end 50, 3 rows at 75, start 50) that is 250, or 287.5 when
		/// staggered.
		/// </summary>
		private void computeAngleLength(JointFillerData fillerData)
		{
			m_dfAngleLength = fillerData.dAngleLength;
			// WeldedAt is read again from the joint here, not from fillerData.
			int welded = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);

			// auto-calculation of angle's length
			if (m_dfAngleLength < 1e-6 || welded != 3)
			{
				// end_dist + [n-1]*gr1step + ([staggered]1/2*step) + start_dist [+ n-1]*gr2step + ([staggered]1/2*step) + start_dist
				m_dfAngleLength = fillerData.dVertEdgeDistEnd;
				if (fillerData.nGr1NoLines > 0)
				{
					m_dfAngleLength += (fillerData.nGr1NoLines - 1) * fillerData.dGr1VertIntermedDist +
									   fillerData.dGr1VertStartDist;
				}
				if (fillerData.nGr2NoLines > 0)
				{
					m_dfAngleLength += (fillerData.nGr2NoLines - 1) * fillerData.dGr2VertIntermedDist +
										fillerData.dGr2VertStartDist;
				}
				// staggered
				if (1 == fillerData.nBoltStagger || 2 == fillerData.nBoltStagger)
				{
					if (fillerData.nGr1NoLines > 0)
						m_dfAngleLength += fillerData.dGr1VertIntermedDist / 2;
					if (fillerData.nGr2NoLines > 0)
						m_dfAngleLength += fillerData.dGr2VertIntermedDist / 2;
				}
			}
		}

		/// <summary>
		/// Derives the top and bottom cope sizes of the secondary member from the cope parameters
		/// and both profiles. Length settings adjust the stored length, and
		/// Utils.autoCopeDoSomething decides whether each cope applies. Depth settings adjust the
		/// depth when both rotation tests pass. Cope types other than 0 or 1 are reset, and the
		/// results are clamped at zero.
		/// </summary>
		private void computeCopeData(JointFillerData fillerData)
		{
			// angMemb is the main member and webMemb the secondary one; dAng is the main web
			// thickness and dWebD the secondary flange thickness.
			AstSTEELAUTOMATIONLib.IBeam angMemb = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]);
			AstSTEELAUTOMATIONLib.IBeam webMemb = ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]);
			double dH = angMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height);
			double dFlangeWidth = angMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.BEAM_WIDTH);
			double dAng = angMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_thick);
			double dFlangeThick = angMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Flange_thick);
			double dWebH = webMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height);
			double dWebD = webMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Flange_thick);
			double dWebRadi = webMemb.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Root_radi);

			// read main parameters
			m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5d);
			m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10d);
			m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5d);
			m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10d);

			// correct cope length
			bool bMain1;
			Utils.isMainBeamRotated(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IBeam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IBeam, out bMain1, true);
			bool bMain2;
			Utils.isMainBeamRotated(m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IBeam, m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IBeam, out bMain2, true);
			switch (fillerData.nTopCopeSetting4Length)
			{
			case 0: // length given
				break;
			case 1: // for making the flange fully coped off half the web depth
				// Length option 1 extends the cope by half the difference between the main-beam
				// flange width and the web, less the cut-back. Option 2 shortens it by half
				// the main web plus the cut-back.
				m_dfTopCopeLength += (dFlangeWidth - dAng) / 2 - fillerData.dCutBack;
				break;
			case 2: // web 2mm short of connection to flange
				// For example, setting 2 with length 5, main web 10 and cut-back 10 gives 5 − 15 =
				// −10, which is clamped to 0 below. Setting 1 with a 200 flange gives 5 + 95 − 10
				// = 90.
				m_dfTopCopeLength -= dAng / 2 + fillerData.dCutBack;
				break;
			default: // no cope	#deprecated
				break;
			}
			switch (fillerData.nBottomCopeSetting4Length)
			{
			case 0: // length given
				break;
			case 1: // for making the flange fully coped off half the web depth
				m_dfBottomCopeLength += (dFlangeWidth - dAng) / 2 - fillerData.dCutBack;
				break;
			case 2: // web 2mm short of connection to flange
				m_dfBottomCopeLength -= dAng / 2 + fillerData.dCutBack;
				break;
			default: // no cope	#deprecated
				break;
			}

			AstSTEELAUTOMATIONLib.IVector3d vDir;
			AstSTEELAUTOMATIONLib.IVector3d vDir1;
			AstSTEELAUTOMATIONLib.IVector3d vDir2;
			// vDir is the direction used to test the top cope. It is negated for the bottom cope
			// and negated again at the end.
			Utils.getAngleDirections(angMemb, webMemb, out vDir, out vDir1, out vDir2);
			double dVertBack = Utils.getVerticalMiddleOffset(angMemb, webMemb, vDir);

			if (!Utils.autoCopeDoSomething(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IStraightBeam,
										   m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IStraightBeam,
										   vDir,
										   fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth))
			{
				m_dfTopCopeDepth = 0;
				m_dfTopCopeLength = 0;
			}
			else
			{
				// Depth corrections apply only when both rotation tests are true. Setting 0
				// removes half the web height difference and the vertical offset, setting 1 also
				// adds the main flange thickness, and setting 3 replaces the depth with the
				// secondary root radius plus flange thickness. For example, depth 10, heights 400
				// and 300, flange 15 and offset 0 give 10 − 50 + 15 = −25, which is clamped to 0.
				if (bMain1 && bMain2)
				{
					switch (fillerData.nTopCopeSetting4Depth)
					{
					case 0:
						m_dfTopCopeDepth += -(dH - dWebH) / 2 - dVertBack;
						break;
					case 1:
						m_dfTopCopeDepth += -(dH - dWebH) / 2 + dFlangeThick - dVertBack;
						break;
					case 3:
						m_dfTopCopeDepth = dWebRadi + dWebD;
						break;
					default:
						break;
					}
				}
			}
			vDir.Multiply(-1);
			if (!Utils.autoCopeDoSomething(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IStraightBeam,
										   m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IStraightBeam,
										   vDir,
										   fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth))
			{
				m_dfBottomCopeDepth = 0;
				m_dfBottomCopeLength = 0;
			}
			else
			{
				// The bottom cope follows the same rules, but the vertical offset is added instead
				// of subtracted.
				if (bMain1 && bMain2)
				{
					switch (fillerData.nBottomCopeSetting4Depth)
					{
					case 0:
						m_dfBottomCopeDepth += -(dH - dWebH) / 2 + dVertBack;
						break;
					case 1:
						m_dfBottomCopeDepth += -(dH - dWebH) / 2 + dFlangeThick + dVertBack;
						break;
					case 3:
						m_dfBottomCopeDepth = dWebRadi + dWebD;
						break;
					default:
						break;
					}
				}
			}

			// When the two rotation tests do not both pass, cope type 0 switches that cope off.
			if (!bMain1 || (bMain1 && !bMain2))
			{
				if (0 == fillerData.nTopCope)
				{
					m_dfTopCopeLength = 0;
					m_dfTopCopeDepth = 0;
				}
				if (0 == fillerData.nBottomCope)
				{
					m_dfBottomCopeLength = 0;
					m_dfBottomCopeDepth = 0;
				}
			}
			// ignore other settings on top cope
			if (0 != fillerData.nTopCope && 1 != fillerData.nTopCope)
			{
				m_dfTopCopeLength = 0;
				m_dfTopCopeDepth = 0;
			}
			// ignore other settings on bottom cope
			if (0 != fillerData.nBottomCope && 1 != fillerData.nBottomCope)
			{
				m_dfBottomCopeLength = 0;
				m_dfBottomCopeDepth = 0;
			}

			// Negative results of the corrections are clamped to 0, which the checks treat as no
			// cope.
			if (m_dfTopCopeLength < 0)
				m_dfTopCopeLength = 0;
			if (m_dfTopCopeDepth < 0)
				m_dfTopCopeDepth = 0;
			if (m_dfBottomCopeLength < 0)
				m_dfBottomCopeLength = 0;
			if (m_dfBottomCopeDepth < 0)
				m_dfBottomCopeDepth = 0;

			// Gives vDir back the sign it had before the bottom-cope test.
			vDir.Multiply(-1);
		}

		/// <summary>
		/// Returns the height of the secondary member measured on its end cut against the main
		/// member. It intersects the member body with a line through the mid origin along the
		/// member's Z axis, projects the outermost hits onto the cut plane along the member axis,
		/// and takes their distance. With fewer than two hits, the profile web height is returned.
		/// </summary>
		private double getSecBeamHeightAtShortening()
		{
			//just get the length of the line going through the middle of the member where the centre lines meet (inside cope if any)
			AstSTEELAUTOMATIONLib.IStraightBeam mainMTO = (AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[0];

			AstSTEELAUTOMATIONLib.IStraightBeam beamSec = (AstSTEELAUTOMATIONLib.IStraightBeam)m_joint.InputObjects[1];

			double beamHeight = beamSec.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Web_height);
			double beamWeb = beamSec.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.PRF_Flange_thick);

			AstSTEELAUTOMATIONLib.ICS3d secHeightCS = null;
			AstSTEELAUTOMATIONLib.ICS3d someCS = null;

			AstSTEELAUTOMATIONLib.eBeamEnd beamEnd = default(AstSTEELAUTOMATIONLib.eBeamEnd);
			AstSTEELAUTOMATIONLib.eBeamEnd ss = default(AstSTEELAUTOMATIONLib.eBeamEnd);

			beamSec.getCutOuterCS(false, (AstSTEELAUTOMATIONLib.IBeam)mainMTO, ref secHeightCS, ref someCS, ref beamEnd, ref ss, true);
			try
			{
				AstSTEELAUTOMATIONLib.IAstModeler astModelerBeam2 = beamSec.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.PHYSICAL);

				AstSTEELAUTOMATIONLib.IPlane planeScal = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
				planeScal.CreateFromPointAndNormal(secHeightCS.Origin, secHeightCS.ZAxis);

				AstSTEELAUTOMATIONLib.ILine3d lineGet = (AstSTEELAUTOMATIONLib.ILine3d)new DSCGEOMCOMLib.Line3dClass();
				lineGet.CreateFromVectorAndPoint(beamSec.PhysicalCSMid.Origin, beamSec.PhysicalCSMid.ZAxis);

				AstSTEELAUTOMATIONLib.IPoint3dArray points2 = astModelerBeam2.intersectWithLine(lineGet);

				if (points2.Count > 1)
				{
					// Sorting along Z makes the first and last points the outer faces.
					Utils.SortPoints(ref points2, beamSec.PhysicalCSMid.ZAxis);
					AstSTEELAUTOMATIONLib.IPoint3d vertex1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
					AstSTEELAUTOMATIONLib.IPoint3d vertex2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

					vertex1.setFrom(points2[0]);
					vertex2.setFrom(points2[points2.Count - 1]);
					vertex1.Project(planeScal, beamSec.PhysicalCSMid.XAxis);
					vertex2.Project(planeScal, beamSec.PhysicalCSMid.XAxis);
					beamHeight = vertex1.DistanceTo(vertex2);

					if (points2.Count > 2)
					{
						AstSTEELAUTOMATIONLib.IPoint3d tmp1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
						AstSTEELAUTOMATIONLib.IPoint3d tmp2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
						double dBeamDim1 = double.MaxValue;
						double dBeamDim2 = double.MaxValue;

						tmp1.setFrom(points2[1]);
						tmp1.Project(planeScal, beamSec.PhysicalCSMid.XAxis);
						dBeamDim1 = vertex1.DistanceTo(tmp1);
						if (points2.Count > 3)
						{
							tmp2.setFrom(points2[2]);
							tmp2.Project(planeScal, beamSec.PhysicalCSMid.XAxis);
							dBeamDim2 = tmp2.DistanceTo(vertex2);
						}
						beamWeb = Math.Min(dBeamDim1, dBeamDim2);
					}
				}
			}
			catch (Exception)
			{
				// If the geometric query throws, the profile height is scaled instead. The member
				// axis is projected onto a plane across the main member and then onto the cut
				// plane, and the height is divided by the sine of that projection's angle to the
				// axis; for example, 300 / 0.866 ≈ 346.4. A sine below 1e-6 leaves the height
				// unchanged.
				AstSTEELAUTOMATIONLib.IPlane planeScal = (AstSTEELAUTOMATIONLib.IPlane)new DSCGEOMCOMLib.planeClass();
				AstSTEELAUTOMATIONLib.IVector3d VCont = beamSec.PhysicalCSMid.XAxis;
				bool bMainBeamRotated;
				Utils.isMainBeamRotated(m_joint.InputObjects[0] as AstSTEELAUTOMATIONLib.IBeam, m_joint.InputObjects[1] as AstSTEELAUTOMATIONLib.IBeam, out bMainBeamRotated, true);
				if (bMainBeamRotated)
					planeScal.CreateFromPointAndNormal(secHeightCS.Origin, ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis);
				else
					planeScal.CreateFromPointAndNormal(secHeightCS.Origin, ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).PhysicalCSMid.YAxis);
				VCont.Project(planeScal);
				planeScal.CreateFromPointAndNormal(secHeightCS.Origin, secHeightCS.ZAxis);
				VCont.Project(planeScal);
				double dSin = Math.Sin(VCont.GetAngle(beamSec.PhysicalCSMid.XAxis));
				if (dSin > 1e-6)
				{
					beamHeight /= dSin;
					beamWeb /= dSin;
				}
			}
			return beamHeight;
		}

		/// <summary>
		/// Computes the moments of inertia of the weld outline as a polygon. The eight vertices
		/// trace a C-shaped band dWeldThick wide: a top strip above y = dWeldLenRight, a bottom
		/// strip below y = 0, and a side strip left of x = 0 joining them. For example, legs 50,
		/// side 200 and width 5 give an area of 275 + 275 + 1000 = 1550. Only Ix and Iy are
		/// returned.
		/// </summary>
		private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight,
															 double dWeldThick, out double dIx, out double dIy)
		{
			dIx = 0;
			dIy = 0;
			double dArea;
			DSCGEOMCOMLib.Point3d ptMassCenter;
			DSCGEOMCOMLib.Point3d ptVertex1 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex2 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex3 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex4 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex5 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex6 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex7 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d ptVertex8 = new DSCGEOMCOMLib.Point3dClass();

			ptVertex1.Create(dWeldLenTop, dWeldLenRight, 0);
			ptVertex2.Create(0, dWeldLenRight, 0);
			ptVertex3.Create(0, 0, 0);
			ptVertex4.Create(dWeldLenBottom, 0, 0);
			ptVertex5.Create(dWeldLenBottom, -dWeldThick, 0);
			ptVertex6.Create(-dWeldThick, -dWeldThick, 0);
			ptVertex7.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0);
			ptVertex8.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0);

			DSCGEOMCOMLib.AugPolygon3d ResPolygon = new DSCGEOMCOMLib.AugPolygon3dClass();
			ResPolygon.AppendVertex(ptVertex1);
			ResPolygon.AppendVertex(ptVertex2);
			ResPolygon.AppendVertex(ptVertex3);
			ResPolygon.AppendVertex(ptVertex4);
			ResPolygon.AppendVertex(ptVertex5);
			ResPolygon.AppendVertex(ptVertex6);
			ResPolygon.AppendVertex(ptVertex7);
			ResPolygon.AppendVertex(ptVertex8);
			ResPolygon.GetMomentsOfInertia(out dIx, out dIy, out dArea, out ptMassCenter);
		}

		/// <summary>
		/// Reads the joint parameters used by the checks into the struct, with unit-dependent or
		/// program-setting defaults. The struct is passed by ref so that the caller's copy is
		/// filled.
		/// </summary>
		private void readFillerData(ref JointFillerData fillerData)
		{
			fillerData.dAngleLength = (double)Utils.getJointParameter(m_joint, "AngleLength", 0d);

			fillerData.dHoleTolerance = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");

			// Bolts
			fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter",
													DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
			fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard",
									DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Norm"));
			fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial",
									DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Material"));

			// Add bolts
			fillerData.dMainClearance = (double)Utils.getJointParameter(m_joint, "MainClearance", 0);
			fillerData.dCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10, 12.7));

			fillerData.dGr1VertStartDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
			fillerData.dGr2VertStartDist = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 75, 76.2));

			fillerData.nGr1NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
			fillerData.dGr1VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75, 76.2));
			fillerData.nGr2NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
			fillerData.dGr2VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75, 76.2));
			fillerData.nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltsStagger", 0);
			fillerData.dVertEdgeDistEnd = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));

			fillerData.nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
			fillerData.dHorizIntermedDist = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 50, 50.8));
			fillerData.dSecClearance = (double)Utils.getJointParameter(m_joint, "SecClearance", 0d);
			fillerData.nHorizSetOutMain = (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1);

			fillerData.dHorizEdgeDistStartSec = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65, 63.5));
			// The secondary back mark gets the cut-back added under the same HorizSetOutSec rule
			// that getBoltPatternOnSecBeam applies to its own value.
			if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", (int)0))
				fillerData.dHorizEdgeDistStartSec += fillerData.dCutBack;
			fillerData.nHorizNoBoltsSec = (int)Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);
			fillerData.dHorizIntermedDistSec = (double)Utils.getJointParameter(m_joint, "SecHorizSpacing", Utils.getUnitDependentValue(m_joint, 75, 76.2));

			fillerData.nVertLayout = (int)Utils.getJointParameter(m_joint, "VertSetOut", 0);
			fillerData.dVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 75, 76.2));
			fillerData.nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "AlignToSlope", 0);

			fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "MainSlottedParts", 0);

			fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
			fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "MainSlotOffset", 0d);
			fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "MainSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));

			fillerData.nSecSlottedPart = (int)Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
			fillerData.nSecSlotDirection = (int)Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
			fillerData.dSecSlotOffset = (double)Utils.getJointParameter(m_joint, "SecSlotOffset", 0d);
			fillerData.dSecSlotLength = (double)Utils.getJointParameter(m_joint, "SecSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));

			// Coping
			fillerData.nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
			fillerData.nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);

			// for auto-cope calculation
			fillerData.nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
			fillerData.nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
			fillerData.nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
			fillerData.nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);

			// Angles // Cleats
			fillerData.nNoAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);
			fillerData.nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
			fillerData.dWeldThicknessMain = (double)Utils.getJointParameter(m_joint, "WeldSizeMain",
													DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
			fillerData.dWeldThicknessSec = (double)Utils.getJointParameter(m_joint, "WeldSizeSec",
													DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
		}

		/// <summary>
		/// Adds the report subtitle and description, then one subsection each for the main and
		/// secondary member with profile, id and material name. The materials must already be set
		/// by setDefaultValues, and this method replaces the formatter that GenericString returns.
		/// </summary>
		void setInputBeamData(JointDesignReport Report)
		{
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["ClipAngleSkewed_ReportTitle"] + " " + Prompts.Instance["Description"]);

			string sProfileRunname = "";
			string ID = "";

			ID = Utils.GetAstID(m_joint, (AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[0]));
			sProfileRunname = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[0])).getProfType().getRunname();
			Report.AddSubSection(GenericString.Format(Prompts.Instance["MainBeam"], sProfileRunname, ID, m_MainBeamMaterial.MaterialRunName));

			ID = Utils.GetAstID(m_joint, (AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1]));
			sProfileRunname = ((AstSTEELAUTOMATIONLib.IBeam)(m_joint.InputObjects[1])).getProfType().getRunname();
			Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam"], sProfileRunname, ID, m_SecBeamMaterial.MaterialRunName));
		}

		/// <summary>
		/// Gives the host a fixed, alphabetically ordered array of joint parameter names, replacing
		/// pUsedParams.
		/// </summary>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			string[] saUsedParams = new string[] {
				"AlignToSlope",
				"AngleLength",
				"AngleThickness",
				"BoltsDiameter",
				"BoltsStagger",
				"BottomCope",
				"BottomCopeDepth",
				"BottomCopeLength",
				"BottomCopeSetting4Depth",
				"BottomCopeSetting4Length",
				"CutBack",
				"HorizSetOutMain",
				"HorizSetOutSec",
				"MainHorizBackMark",
				"MainHorizSpacing",
				"MainLegLength",
				"MainSlotDirection",
				"MainSlotLength",
				"MainSlotOffset",
				"MainSlottedParts",
				"NoAngles",
				"NoBoltsMainHoriz",
				"NoBoltsSecHoriz",
				"SecClearance",
				"SecHorizBackMark",
				"SecHorizSpacing",
				"SecLegLength",
				"SecSlotDirection",
				"SecSlotLength",
				"SecSlotOffset",
				"SecSlottedParts",
				"TopCope",
				"TopCopeDepth",
				"TopCopeLength",
				"TopCopeSetting4Depth",
				"TopCopeSetting4Length",
				"VertDistToFirstGr",
				"VertEdgeDist",
				"VertEndDist",
				"VertNoBoltsGr1",
				"VertNoBoltsGr2",
				"VertSetOut",
				"VertSetOutDist",
				"VertSpacingGr1",
				"VertSpacingGr2",
				"WeldedAt",
				"WeldSizeMain",
				"WeldSizeSec"
			};
			pUsedParams = saUsedParams;
		}

		/// <summary>
		/// Joint parameters for one check run, filled by readFillerData. As a struct it is copied
		/// when passed by value, so changes made by the bolt-pattern builders stay local to them.
		/// </summary>
		struct JointFillerData
		{
			public double dAngleLength;

			public double dHoleTolerance;

			// Bolts
			public double dBoltDiameter;
			public string sBoltsStandard;
			public string sBoltsMaterial;

			public double dCutBack;
			public double dMainClearance;
			public double dGr1VertStartDist;
			public double dGr2VertStartDist;
			public int nGr1NoLines;
			public double dGr1VertIntermedDist;
			public int nGr2NoLines;
			public double dGr2VertIntermedDist;
			public double dVertEdgeDistEnd; // end_dist
			/// <summary>
			/// 1 or 2 lengthens the angle by half a spacing per group; 3 drops a row from the main
			/// pattern and 4 drops one from the secondary pattern.
			/// </summary>
			public int nBoltStagger;

			public int nHorizNoBolts;
			public int nHorizSetOutMain;
			public double dHorizIntermedDist;

			public double dSecClearance;
			public double dHorizEdgeDistStartSec; // Backmark sec beam(initial distance)
			public int nHorizNoBoltsSec;
			public double dHorizIntermedDistSec;

			/// <summary>
			/// 0 uses the set-out distance, 1 the set-out less evT, 2 centres on the web; see
			/// getBoltRowsStartDistOffsetToBeam.
			/// </summary>
			public int nVertLayout;
			public double dVertSetOutDist;
			public int nBoltsAlignment;

			public int nSlottedPart; // slotted holes on which side

			public int nSlotDirection;
			public double dSlotOffset;
			public double dSlotLength;

			public int nSecSlottedPart; // slotted holes on which side
			public int nSecSlotDirection;
			public double dSecSlotOffset;
			public double dSecSlotLength;

			// coping
			public int nTopCope;
			public int nBottomCope;
			public int nTopCopeSetting4Length;
			public int nTopCopeSetting4Depth;
			public int nBottomCopeSetting4Length;
			public int nBottomCopeSetting4Depth;

			// welds
			public int nWeldedAt;
			/// <summary>
			/// 0 gives two angles; 1 or 2 keeps one side, as getAngles shows.
			/// </summary>
			public int nNoAngles;

			public double dWeldThicknessMain;
			public double dWeldThicknessSec;
		}
	}
}
