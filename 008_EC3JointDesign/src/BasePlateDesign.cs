/*
 * Checks a column base plate joint for each load case, covering the anchor bolts, the plate cut,
 * the welds, the column with its stiffeners and the rotational stiffness, and writes a text report
 * and a detailed RTF or HTML report. CheckJoint drives the run. setDefaultValues loads module
 * options, materials and the per-case M, N and V arrays. readFillerData copies joint parameters
 * into a JointFillerData value. getBoltPatternOnBeam, getPlateOffsets and ModifyBoltPattern turn
 * that value into a row/column spacing pattern and four plate-edge offsets. For each case the five
 * checks then run in a fixed order, because each stores results in fields that later ones read:
 * checkBolts sets the shear force, the cut check sets tension resistances, prying flags and row
 * distances, and checkColumn sets effective sizes, lever arms and moment resistance for the
 * stiffness check. The other interface members return the module name and capabilities and create
 * dialog pages that hold a reference to this instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using AstSTEELAUTOMATIONLib;
using DotNetRoots.Convertor;
using DotNetRoots.DatabaseAccess;
using AstDocReport;

namespace EC3JointDesign
{
	/// <summary>
	/// COM clients find the class by this GUID, so changing it changes the identity they look up.
	/// </summary>
	[ComVisible(true)]
	[Guid("1EFE922E-21C4-47e3-BE8B-4082185587F6")]
	public class BasePlateDesign:INodeStressAppModule
	{
		/// <summary>
		/// Flat copy of the joint's saved parameters, filled once per check by readFillerData and
		/// passed by value to the geometry and check methods; most n-prefixed fields are option
		/// codes or counts, but the leveling and shim counts are declared double and receive int
		/// values.
		/// </summary>
		private struct JointFillerData
		{
			public double dBaseThickness;

			/// <summary>
			/// readFillerData stores this, but computeBasePlaneAndNormals reads the same Direction
			/// parameter again straight from the joint.
			/// </summary>
			public int nDirection;				// 0: Beam height
												// 1: Projection on Normal
												// 2: Projection along Beam
			public int nBaseLayout;
											
			public int nBaseProjEqual;
			/// <summary>
			/// In layout 0 these four are used directly as the distances from the profile faces to
			/// the plate edges; in layout 2 they are measured from the column axis; in layout 3
			/// they are the edge distances to the outermost bolt lines.
			/// </summary>
			public double dBaseProj1;       // TopOffset
			public double dBaseProj2;       // BottomOffset
			public double dBaseProj3;       // LeftOffset
			public double dBaseProj4;       // RightOffset
			/// <summary>
			/// Plate size along the profile height; getPlateOffsets pairs it with the profile
			/// height H, while dBaseWidth pairs with the flange width B.
			/// </summary>
			public double dBaseLength;				
			public double dBaseWidth;
			/// <summary>
			/// In layouts 1 and 2 this shift is added to the top offset and subtracted from the
			/// bottom one, so the plate length is unchanged; dOffsetParallelFlange does the same
			/// for left and right.
			/// </summary>
			public double dOffsetParallelWeb;
			public double dOffsetParallelFlange;
			public double dAnchorDiameter;
			public string strAnchorType;
			public string strAnchorGrade;
			public string strAnchorAssembly;
			/// <summary>
			/// A value of 1 makes dToleranceValue replace the default hole tolerance from settings
			/// when getBoltPatternOnBeam sizes the holes.
			/// </summary>
			public int nHoleToleranceDefinition;
			public double dToleranceValue;
			public int nCreateWasherPlate;
			public double dWasherThickness;
			/// <summary>
			/// First column group; the second group of nColumn2Number bolts, with gap dColumn2Dist
			/// and spacing dColumn2InterDist, is placed by nColumnGroup2: 0 none, 1 on the right, 2
			/// on the left, 3 on both sides.
			/// </summary>
			public int nColumnNumber;
			public double dColumnInterDist;
			public double dColumnOffset;
			public int nColumnGroup2;
			public int nColumn2Number;
			public double dColumn2Dist;
			public double dColumn2InterDist;
			/// <summary>
			/// First row group; nRowGroup2 places the second group of rows: 0 none, 1 above, 2
			/// below, 3 both, matching how getBoltPatternOnBeam and getPlateOffsets add its span.
			/// </summary>
			public int nRowNumber;
			public double dRowInterDist;
			public double dRowOffset;
			public int nRowGroup2;
			public int nRow2Number;
			public double dRow2Dist;
			public double dRow2InterDist;
			/// <summary>
			/// When nAllAround is non-zero, checkWelds also uses dWeldWebValue for the flange weld;
			/// otherwise the smaller of the two flange values applies.
			/// </summary>
			public double dWeldWebValue;
			public int nAllAround;
			public double dWeldFlangeTopValue;
			public double dWeldFlangeBottomValue;
			/// <summary>
			/// Declared double yet compared with 1; when set, the cut and column checks add the
			/// leveling thickness plus each shim count times its thickness, while checkBolts uses
			/// only the thinnest of these layers.
			/// </summary>
			public double nCreateLevelingPlate;
			public double dLevelingThickness;
			public double nShimNumber1;
			public double dShimThick1;
			public double nShimNumber2;
			public double dShimThick2;
			public double nShimNumber3;
			public double dShimThick3;
			public double nShimNumber4;
			public double dShimThick4;
			/// <summary>
			/// Any non-zero value enables web stiffeners in checkColumn; 3 counts two per location
			/// instead of one.
			/// </summary>
			public int nCreateWebStiffener;
			public int nWebStiffLocation;		// 0: Web
												// 1: Both sides of the web
			public double dfWebStiffThick;
			public double dfWebStiffWidth;
			public double dfWebStiffHeight;
			/// <summary>
			/// Read by getCenterOfWebStiffener: 3 treats the stiffener as a full rectangle, 1 and 2
			/// round the inner corner with an arc of radius dfWebStiffSizeInside, any other value
			/// keeps a straight cut of that size.
			/// </summary>
			public int nWebStiffCornerFinishInside;
			public double dfWebStiffSizeInside;
			/// <summary>
			/// The outer chamfer is drawn only when both legs are non-zero; checkColumn subtracts
			/// them from height and width to get the bottom crop and top width.
			/// </summary>
			public double dfWebStiffOutsideChHeight;
			public double dfWebStiffOutsideChWidth;
			/// <summary>
			/// checkColumn counts outside and web stiffeners only when the load acts parallel with
			/// the web, and middle and flange stiffeners only in the other direction.
			/// </summary>
			public int nCreateOutsideStiffener;
			public double dfOutsideStiffThick;
			public double dfOutsideStiffLength;
			public double dfOutsideStiffHeight;
			public int nCreateFlangeStiffener;
			public double dfFlangeStiffThick;
			public double dfFlangeStiffWidth;
			public double dfFlangeStiffHeight;
			public int nFlangeStiffCornerFinishInside;
			public double dfFlangeStiffSizeInside;
			public double dfFlangeStiffOutsideChHeight;
			public double dfFlangeStiffOutsideChWidth;
			public int nCreateMiddleStiffener;
			public double dfMiddleStiffThick;
			public double dfMiddleStiffWidth;
			public double dfMiddleStiffHeight;
			public int nMiddleStiffCornerFinishInside;
			public double dfMiddleStiffSizeInside;
			public double dfMiddleStiffOutsideChHeight;
			public double dfMiddleStiffOutsideChWidth;
			/// <summary>
			/// Joint origin and base normal as saved; NormZ defaults to 1 here, so a joint with no
			/// saved normal yields (0, 0, 1).
			/// </summary>
			public double dOrigX;
			public double dOrigY;
			public double dOrigZ;
			public double dNormX;
			public double dNormY;
			public double dNormZ;
		}

		/// <summary>
		/// Unit-aware formatter behind GenericString; CheckJoint assigns it before the per-case
		/// loop formats the load case names.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;
		
		/// <summary>
		/// Host joint; nearly every member dereferences it without a null test, so it must be set
		/// before the host calls CheckJoint or a page method.
		/// </summary>
		private StressModuleJoint m_joint = null;
		private DesignSystem	m_DesignSystem;
		/// <summary>
		/// Dialog pages created on demand for the host and released by FreeUserPages or
		/// FreeUserTorsorsPage, which also reset them to null.
		/// </summary>
		private TorsorsDlg		m_pTorsorsPage;
		private SimpleTorsorsDlg	m_SimpleTorsorsPage;
		private SettingsDlg		m_SettingsPage;
		private	eBoltThreadCondition	m_BoltThreadCondition;
		private eDetailedReportFormat m_DetailedReportFormat;
		private eTextReportFormat	m_ConclusionReportFormat;
		/// <summary>
		/// Stored and exposed through RecalculateSimpleMaxTorsor; this class only initializes it.
		/// </summary>
		private int				m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// Concrete class text from setDefaultValues, passed to the column and rotational stiffness
		/// checks.
		/// </summary>
		private string			m_sConcreteClass;
		private eStandardEN		m_StandardEN;
		private eSteel			m_Steel;
		private eDisplayOptions	m_DisplayOptions;

		/// <summary>
		/// Parallel arrays filled by Utils.computeTheEfforts: load case i has name m_sCaseName[i],
		/// moment m_dfM[i], shear m_dfV[i] and axial force m_dfN[i]; the sign of m_dfM decides
		/// which plate side the checks treat as tensioned.
		/// </summary>
		private string[] m_sCaseName;
		private double[] m_dfM;
		private double[] m_dfV;
		private double[] m_dfN;
		/// <summary>
		/// setDefaultValues fills these; the shim and leveling materials stay null when no created
		/// object with that role is found, and checkColumn tests them for null.
		/// </summary>
		private Material m_BeamMaterial;
		private Material m_PlateMaterial;
		private Material m_StiffenerMaterial;
		private Material m_ShimPlateMaterial;
		private Material m_LevelingPlateMaterial;
		/// <summary>
		/// Shear force from checkBolts, read by checkColumn later in the same load case.
		/// </summary>
		private double dF_vEd;
		/// <summary>
		/// Per-row results of checkBolts_BasePlateCut that checkColumn consumes.
		/// </summary>
		private double[] dF_tEpRd;
		private double[] m_dFtrEd;
		/// <summary>
		/// Lever arms set by checkColumn and read by checkRotationalStiffness.
		/// </summary>
		private double[] m_dZCompression;
		private double[] m_dZTension;
		/// <summary>
		/// Prying and extension flags per row from the cut check, handed on to the rotational
		/// stiffness check.
		/// </summary>
		private int[] m_nIsDevelopedPryingEffect;
		private int[] m_nIsOnExtension;
		/// <summary>
		/// Distances from the column profile faces to the plate edges, set by getPlateOffsets:
		/// top/bottom along the profile height, left/right along the flange width; when the load
		/// acts across the web, several checks use right/left where they would otherwise use
		/// top/bottom.
		/// </summary>
		private double m_dSecBottomOffset;
		private double m_dSecTopOffset;
		private double m_dSecLeftOffset;
		private double m_dSecRightOffset;
		/// <summary>
		/// Chosen per joint in setDefaultValues; it picks the plastic modulus flag, the plate
		/// orientation, the offsets and the stiffener set in every check.
		/// </summary>
		private eLoadDirection m_LoadDirection;
		/// <summary>
		/// Picked from a two-entry table in setDefaultValues and passed to checkColumn as the grout
		/// layer friction coefficient.
		/// </summary>
		private double m_dGroutLayerValue;
		/// <summary>
		/// Results of checkColumn that checkRotationalStiffness needs; they are overwritten for
		/// each load case.
		/// </summary>
		private double m_dBeffFlange;
		private double m_dLeffFlange;
		private int m_nCaseDesignResistance;
		private double m_dMjRd;
		private double m_dE;
		private double[] m_dHr;
		/// <summary>
		/// Weld summary rows added by checkWelds for load case 0 only and printed once after the
		/// loop.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;

		/// <summary>
		/// Fallback values; setDefaultValues overwrites most of them from the joint's saved module
		/// data at the start of each check.
		/// </summary>
		public BasePlateDesign()
		{
			m_DesignSystem = DesignSystem.Metric;
			 
			m_nRecalculateSimpleMaxTorsor = 0;
			// Holds one null name until setDefaultValues replaces the array with the joint's load
			// cases.
			m_sCaseName = new string[1];

			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = eDetailedReportFormat.RTF;
			m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
			m_sConcreteClass = "C30/37";
			m_StandardEN = eStandardEN.EN_10025;
			m_DisplayOptions = (eDisplayOptions)4;
			m_LoadDirection = eLoadDirection.kParallelWithWeb;
			m_WeldsThickness = new List<WeldInfo>();
		}

		/// <summary>
		/// Empty finalizer; the dialogs are released only through FreeUserPages and
		/// FreeUserTorsorsPage.
		/// </summary>
		~BasePlateDesign()
		{ }

		public StressModuleJoint Joint
		{
			get { return m_joint; }
			set { m_joint = value; }
		}

		#region INodeStressAppModule Members

		public string ModuleName
		{
			get { return "EC3 Design"; }	
		}

		/// <summary>
		/// The setter discards its value, so the getter always returns the same text.
		/// </summary>
		public string Standard
		{
			get { return "Standard"; }
			set { }
		}

		/// <summary>
		/// Always reports the engine as present; only checking is enabled, as GetProcessingModes
		/// states.
		/// </summary>
		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Export is switched off in GetProcessingModes, so this only reports kJStatusNone.
		/// </summary>
		public eJointStatus ExportJoint()
		{
			return eJointStatus.kJStatusNone;
		}

		/// <summary>
		/// Disposes the torsors and settings pages; the simple torsors page has its own
		/// FreeUserTorsorsPage. A second call does nothing because both fields are set to null.
		/// </summary>
		public void FreeUserPages()
		{
			if (m_pTorsorsPage != null)
			{
				m_pTorsorsPage.Dispose();
				m_pTorsorsPage = null;
			}

			if (m_SettingsPage != null)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}

		public void FreeUserTorsorsPage()
		{
			if (m_SimpleTorsorsPage != null)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

		/// <summary>
		/// Hands back the fixed feature key and always succeeds.
		/// </summary>
		public bool GetFeatureName(ref string FeatureName)
		{
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}

		public void InvalidFeature(int reserved)
		{ }

		public string GetExportName()
		{
			return "";
		}

		public string GetImportName()
		{
			return "";
		}

		/// <summary>
		/// The quick report is always .txt; otherwise the saved ReportFormat (0 for RTF, any other
		/// value for HTML) chooses the extension and also updates m_DetailedReportFormat, matching
		/// the detailed file CheckJoint writes.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt";

			int reportFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
					AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if (reportFormat == 0)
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
		/// Only checking and load case use are offered; presizing, import and export are off, and
		/// their methods return kJStatusNone.
		/// </summary>
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			bCheckAvailable = true;
			bPresizeAvailable = false;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = true;
		}

		/// <summary>
		/// Each call creates a new TorsorsDlg and replaces any earlier one held in m_pTorsorsPage;
		/// FreeUserPages disposes only the current one. The host receives the window handle through
		/// the rule page.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);
			RulePage pPage = m_joint.CreateRulePage();
			pPage.title = 88136;
			pPage.hWnd = (Int32)m_pTorsorsPage.Handle;
			pagesRet.Add(pPage);
		}

		/// <summary>
		/// Same pattern as GetUserPages for the settings dialog; the sheet prompt and the page
		/// title use the same resource id.
		/// </summary>
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140;
			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);
			RulePage pPage = m_joint.CreateRulePage();
			pPage.title = 88140;
			pPage.hWnd = (Int32)m_SettingsPage.Handle;
			pagesSettingsRet.Add(pPage);
		}

		/// <summary>
		/// Fills only the window handle of the page the host supplies; FreeUserTorsorsPage later
		/// disposes the dialog.
		/// </summary>
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = (Int32)m_SimpleTorsorsPage.Handle;
		}

		public eJointStatus ImportJoint()
		{
			return eJointStatus.kJStatusNone;
		}

		/// <summary>
		/// Returns kJStatusNone and writes no report unless the joint has exactly one input object,
		/// the column. Otherwise the status starts at kJStatusCalculated and each check result is
		/// OR-ed in, so a kJStatusNotVerified bit from any case stays in the return value.
		/// </summary>
		public eJointStatus CheckJoint()
		{
			eJointStatus status = eJointStatus.kJStatusNone;
			if (m_joint.InputObjects.Count != 1)
				return status;

			status = eJointStatus.kJStatusCalculated;

			// Create the report 
			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["BasePlate_ReportTitle"];
			// Fill default data
			bool bShowLoadCaseName;
			// Must run before the report lines below, because it loads the load case arrays and
			// materials they print.
			setDefaultValues(true, out bShowLoadCaseName);
			// Assigned here because GenericString, used when each load case name is formatted in
			// the loop, returns this field.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			// Set the first line of the report
			Report.SubTitle = Prompts.Instance["Standard"];
			// Introductive notes
			Report.AddDescription(Prompts.Instance["BasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

			// Add profiles and bolts at the beginning of the report
			EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<String>() {AstCrtlDb.Instance.readUPS_PRP(40102)});

			// Add forces at edges
			EC3Utils.addForcesAtEdges();
			// Prints the M, N and V arrays that setDefaultValues just filled.
			EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
			// Add design detail pictures
			EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3BasePlate_NSAModule");

			JointFillerData fillerData = new JointFillerData();
			// Every later geometric step reads this one snapshot of the joint parameters.
			readFillerData(ref fillerData);
			RectangularBoltPattern BoltPatternOnBeam;
			// Builds the full pattern; getPlateOffsets then fills the four m_dSec offsets that
			// getNumberOfOuterBolts and all checks rely on, so it must come before
			// ModifyBoltPattern.
			getBoltPatternOnBeam(fillerData, out BoltPatternOnBeam);

			// Find base plate offsets
			getPlateOffsets(fillerData, BoltPatternOnBeam);
			
			// Find ultimate bolt pattern
			RectangularBoltPattern BoltPattern;
			// The two 1 arguments are replaced inside the method by counts measured from the
			// pattern; the result is the same object as BoltPatternOnBeam unless more than one row
			// lies outside the profile on one side.
			ModifyBoltPattern(BoltPatternOnBeam, 1, 1, out BoltPattern);
			
			// Bolts, base plate
			for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
			{
				// Add loading case
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], new object[] { m_sCaseName[nTorsorsIndex] }));
				// The order of the five checks matters: checkBolts sets dF_vEd, the cut check sets
				// tension results and row data, and checkColumn sets lever arms, MjRd and E, which
				// later checks in the same case read.
				status |= checkBolts(Report, fillerData, BoltPattern, nTorsorsIndex);
				double dM_plate;
				double dMx_plate;
				double[] dLeffMin_plate;
				// For negative M this check reverses BoltPattern.IntermedDistRows and leaves it
				// reversed, so checkWelds and checkColumn see the reversed order.
				status |= checkBolts_BasePlateCut(Report, fillerData, BoltPattern, out dM_plate, out dMx_plate, out dLeffMin_plate, nTorsorsIndex);
				
				status |= checkWelds(Report, fillerData, nTorsorsIndex);
				status |= checkColumn(Report, fillerData, BoltPattern, nTorsorsIndex);
				// For negative M this check reverses the rows a second time, returning the pattern
				// to its original order before the next load case.
				status |= checkRotationalStiffness(Report, BoltPattern, fillerData, dM_plate, dMx_plate, dLeffMin_plate, nTorsorsIndex);
			}
			// Runs once after all cases, so only the last case's field values are in place at this
			// point.
			Utils.SetParametersConnectionCapacity(m_joint, this, Report);
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addConclusion(Report, status);

			Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);
			// Both text report variants go to the same .txt name that GetLastReportFilename
			// returns for the quick report.
			if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			else
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

			// The detailed report extension follows m_DetailedReportFormat, which setDefaultValues
			// read from the same ReportFormat setting that GetLastReportFilename uses.
			if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			else
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

			return status;
		}

		public eJointStatus PresizeJoint()
		{
			return eJointStatus.kJStatusNone;
		}
		#endregion
	
		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}

		// Default parameters
		private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			// Reads each module option from the joint's module-specific data, falling back to host
			// settings or 0, then loads the load cases and materials. bShowLoadCaseName turns
			// false only for a single case whose name starts with SimpleMax.
			bShowLoadCaseName = true;

			m_DesignSystem = DesignSystem.Metric;
			// Starts from Metric, so the joint's own design system, when present, overrides it.
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);
			m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
			m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", 
				AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", 
				AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			// The concrete class is saved as an index and converted to its text label through
			// Utils.getConcreteClass.
			int nConcreteClass = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", 0);
			m_sConcreteClass = Utils.getConcreteClass(nConcreteClass);
			m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);

			m_LoadDirection = (eLoadDirection)Utils.getJointNSAModuleSpecificData(m_joint, this, "LoadDirection", 0);
			m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
				AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
			m_Steel = (eSteel)Utils.getJointNSAModuleSpecificData(m_joint, this, "Exposed", 0);
			// The saved GroutLayerType indexes this two-entry table, so only 0 and 1 are valid;
			// any other value throws IndexOutOfRangeException.
			double[] dfGroutValue = new double[] { 0.2, 0.3 };
			int nGroutValue = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "GroutLayerType", 0);
			m_dGroutLayerValue = dfGroutValue[nGroutValue];

			// Fills m_dfM, m_dfN, m_dfV and m_sCaseName as arrays of equal length, one entry per
			// load case; detailed or simple torsors follow the joint's UseDetailedTorsors flag.
			Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this),
									m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);

			if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
				bShowLoadCaseName = false;

			// Plate and stiffener materials start as the default plate material; when checking,
			// the created objects below may replace them.
			string strDefaultPlateMaterial = AstorSettings.Instance.GetDefaultString(300, "Material");
			m_BeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
			m_PlateMaterial = new Material(strDefaultPlateMaterial);
			m_StiffenerMaterial = new Material(strDefaultPlateMaterial);
			// Takes the material of the first created object whose role name starts with each
			// prefix, and stops scanning once all four roles are found. Roles that are never found
			// keep the default material, or stay null for shim and leveling plates.
			if (bUsedForChecking)
			{
				string strPlateMaterial = AstorSettings.Instance.GetDefaultString(300, "Material");
				bool bPlateMatOnPlate = false;
				bool bPlateMatOnStiffener = false;
				bool bPlateMatOnShimPlate = false;
				bool bPlateMatOnLandingPlate = false;
				for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
				{
					if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Baseplate") && !bPlateMatOnPlate)
					{
						m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bPlateMatOnPlate = true;
					}
					if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Stiffener") && !bPlateMatOnStiffener)
					{
						m_StiffenerMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bPlateMatOnStiffener = true;
					}
					if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("ShimPlate") && !bPlateMatOnShimPlate)
					{
						m_ShimPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bPlateMatOnShimPlate = true;
					}
					if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("LandingPlate") && !bPlateMatOnLandingPlate)
					{
						m_LevelingPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bPlateMatOnLandingPlate = true;
					}
					if (bPlateMatOnPlate && bPlateMatOnStiffener && bPlateMatOnShimPlate && bPlateMatOnLandingPlate)
						break;
				}
				if (m_StiffenerMaterial == null)
					m_StiffenerMaterial = new Material(strPlateMaterial);
			}
		}

		// Set the column description in the report
		private void setInputBeamData(JointDesignReport Report)
		{
			// Writes the report heading plus a subsection naming the column profile, its ID and
			// material; it reads m_BeamMaterial, so setDefaultValues must run first.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["BasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

			string strSecPrName = "";
			string sBeamId = "";
			sBeamId = Utils.GetAstID(m_joint, m_joint.InputObjects[0] as IBeam);
			strSecPrName = (m_joint.InputObjects[0] as IBeam).getProfType().getRunname();
			Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], new object[] { strSecPrName, sBeamId, m_BeamMaterial.MaterialRunName }));
		}

		private UnitFormattableString GenericString
		{
			get { return m_UnitFormattableString; }
		}

		// Calculation of base plane, Z axe of base plate and X axe of base plate 
		private eJointStatus computeVectors(out ICS3d csPlate)
		{
			// Builds the plate coordinate system from the base plane: Z is the base normal and X
			// is an in-plane axis obtained by projecting a short segment along the beam onto the
			// base plane, optionally rotated by the Rotation parameter.
			eJointStatus status = eJointStatus.kJStatusCalculated;
			IVector3d spBaseNormal;
			IVector3d spBeamNormal;
			IPlane spBasePlane;
			// Only the normal and the plane are used here; the beam normal is discarded.
			computeBasePlaneAndNormals(out spBeamNormal, out spBaseNormal, out spBasePlane);

			double dfAngle = (double)Utils.getJointParameter(m_joint, "Rotation", 0.0);
			int nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
			double dfOrigX = (double)Utils.getJointParameter(m_joint, "OrigX", 0.0);
			double dfOrigY = (double)Utils.getJointParameter(m_joint, "OrigY", 0.0);
			double dfOrigZ = (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);
			IPoint3d spPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			spPoint.Create(dfOrigX, dfOrigY, dfOrigZ);
			// The saved origin decides which beam end the base sits on, and the beam's physical
			// frame is taken at that end.
			eBeamEnd nEndAt = (m_joint.InputObjects[0] as IBeam).get_EndAt(spPoint);
			ICS3d spCsBeam = (m_joint.InputObjects[0] as IBeam).get_PhysicalCSAt(nEndAt);

			// The beam Z axis plus the base normal, crossed with the base normal, gives a
			// direction lying in the base plane; 100 units along it marks the second point.
			IVector3d spPlateLinear = spCsBeam.ZAxis;
			spPlateLinear.Normalize();
			spPlateLinear.Add(spBaseNormal);
			IVector3d spPlateRotOneStep = spPlateLinear.CrossProduct(spBaseNormal);
			spPlateRotOneStep.Normalize();
			IPoint3d spPlateDestPoint1 = spCsBeam.Origin;
			IPoint3d spPlateDestPoint2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			spPlateDestPoint2.setFrom(spPlateDestPoint1);
			IVector3d spPlateDestVector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			spPlateDestVector.setFrom(spPlateRotOneStep);
			spPlateDestVector.Multiply(100);
			spPlateDestPoint2.Add(spPlateDestVector);
			IPoint3d spBasePoint = spBasePlane.PointOnPlane;			
			// Both points are projected along the beam onto the base plane, so their difference is
			// a vector in that plane even when the plane is inclined to the beam.
			Utils.projectAlongBeam(m_joint.InputObjects[0] as IBeam, spBasePlane, spBasePoint, ref spPlateDestPoint1);
			Utils.projectAlongBeam(m_joint.InputObjects[0] as IBeam, spBasePlane, spBasePoint, ref spPlateDestPoint2);
			IVector3d spRotAxe = spPlateDestPoint2.Subtract(spPlateDestPoint1);
			spRotAxe.Normalize();
			// Rotation applies only when the layout is not 0 and the angle is non-zero; the saved
			// angle is in degrees, so 90 becomes π/2 before rotating about the base normal.
			if (nBaseLayout != 0 && !Utils.Equals(dfAngle, 0))
			{
				double dfRotationAngle = dfAngle * Math.PI / 180;
				spRotAxe.RotateBy(spBaseNormal, dfRotationAngle);
				spRotAxe.Normalize();
			}
			IVector3d spOtherVector = spBaseNormal.CrossProduct(spRotAxe);
			spOtherVector.Normalize();
			csPlate = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
			csPlate.XAxis = spRotAxe;
			csPlate.YAxis = spPlateLinear;
			csPlate.ZAxis = spBaseNormal;
			return status;
		}
		
		// Calculation of base plate normal towards the exterior and position of base planes
		private eJointStatus computeBasePlaneAndNormals(out IVector3d m_spBeamNormal, out IVector3d m_spBaseNormal, out IPlane m_spBasePlane)
		{
			// Returns the outward base normal and the base plane at the column end nearest the
			// saved origin; Direction selects the normal: 0 the beam axis, 1 the saved normal, 2
			// the beam axis projected onto the plane whose normal is the saved orientation.
			eJointStatus status = eJointStatus.kJStatusCalculated;
			double dfOrigX = (double)Utils.getJointParameter(m_joint, "OrigX", 0.0);
			double dfOrigY = (double)Utils.getJointParameter(m_joint, "OrigY", 0.0);
			double dfOrigZ = (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);
			double dfNormX = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
			double dfNormY = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
			double dfNormZ = (double)Utils.getJointParameter(m_joint, "NormZ", 0.0);
			IPoint3d spPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
			spPoint.Create(dfOrigX, dfOrigY, dfOrigZ);
			eBeamEnd nEndAt = (m_joint.InputObjects[0] as IBeam).get_EndAt(spPoint);
			
			double dfBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", 10.0);
			int nColumnShortening = (int)Utils.getJointParameter(m_joint, "ColumnShortening", 0);
			double dfExtensionValue = (double)Utils.getJointParameter(m_joint, "ExtensionValue", 0.0);
			int nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);
			ICS3d spCS = (m_joint.InputObjects[0] as IBeam).getSysCSAt(nEndAt);
			IPoint3d spBeamPoint = spCS.Origin;
			m_spBeamNormal = spCS.XAxis;
			m_spBeamNormal.Normalize();
			// The beam X axis is reversed at the plus end, so the beam normal at either end points
			// the same way relative to that end.
			if (nEndAt == eBeamEnd.kBeamEndPlus)
				m_spBeamNormal.Multiply(-1);
			m_spBaseNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			if (nDirection == 0)
				m_spBaseNormal.setFrom(m_spBeamNormal);
			if (1 == nDirection)
			{
				IVector3d spNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
				spNormal.Create(dfNormX, dfNormY, dfNormZ);
				spNormal.Normalize();
				m_spBaseNormal.setFrom(spNormal);
			}
			if (2 == nDirection)
			{
				IVector3d spOrientation = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
				spOrientation.Create(dfNormX, dfNormY, dfNormZ);
				spOrientation.Normalize();
				m_spBaseNormal.setFrom(m_spBeamNormal);
				IPlane spPlaneProject = (IPlane)new DSCGEOMCOMLib.planeClass();
				spPlaneProject.CreateFromPointAndNormal(spBeamPoint, spOrientation);
				m_spBaseNormal.Project(spPlaneProject);
				m_spBaseNormal.Normalize();
			}

			// The beam frame is taken where the trial plane cuts the beam, and the plane origin
			// moves to that section point.
			IPlane spPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			spPlane.CreateFromPointAndNormal(spBeamPoint, m_spBaseNormal);
			ICS3d spBeamCS;
			Utils.getBeamCSAtPlane(m_joint.InputObjects[0] as IBeam, spPlane, out spBeamCS);
			spBeamPoint = spBeamCS.Origin;
			IVector3d spBeamY = spBeamCS.YAxis;
			IVector3d spBeamZ = spBeamCS.ZAxis;
			IPlane spBeamYPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			IPlane spBeamZPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			spBeamYPlane.CreateFromPointAndNormal(spBeamPoint, spBeamY);
			spBeamZPlane.CreateFromPointAndNormal(spBeamPoint, spBeamZ);
			// Projecting onto the beam's Y and Z planes leaves only the component along the beam
			// axis; if that component points against the beam normal, the base normal is flipped,
			// so the base normal always keeps the beam normal's sense along the axis.
			IVector3d spCompareVector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
			spCompareVector.setFrom(m_spBaseNormal);
			spCompareVector.Project(spBeamYPlane);
			spCompareVector.Project(spBeamZPlane);
			spCompareVector.Normalize();

			bool bSame = spCompareVector.IsCodirectionalWith(m_spBeamNormal);
			if (!bSame)
				m_spBaseNormal.Multiply(-1);
			m_spBasePlane = (IPlane)new DSCGEOMCOMLib.planeClass();
			m_spBasePlane.CreateFromPointAndNormal(spBeamPoint, m_spBaseNormal);
			// ColumnShortening 1 moves the plane by the absolute plate thickness and 2 by the
			// extension value, each only when that value is non-zero; any other value leaves the
			// plane at the section point.
			if (1 == nColumnShortening && !Utils.Equals(dfBaseThickness, 0))
				m_spBasePlane.Translate(Math.Abs(dfBaseThickness));
			if (2 == nColumnShortening && !Utils.Equals(dfExtensionValue, 0))
				m_spBasePlane.Translate(dfExtensionValue);
			return status;
		}

		// Plate offsets in case of symmetrical layout
		private CheckState getPlateOffsets(JointFillerData fillerData, RectangularBoltPattern boltPattern)
		{
			// Always returns kOK; its real output is the four m_dSec offset fields that later
			// steps read.
			CheckState status = CheckState.kOK;
			double dfWidthOfColumn = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfH);
			double dfFlangeWidth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfB);
			double dfBaseLength = fillerData.dBaseLength;
			double dfBaseWidth = fillerData.dBaseWidth;

			// Layout 0: the saved projections are the offsets.
			if (fillerData.nBaseLayout == 0)
			{
				m_dSecTopOffset =		fillerData.dBaseProj1;
				m_dSecBottomOffset =	fillerData.dBaseProj2;
				m_dSecLeftOffset =		fillerData.dBaseProj3;
				m_dSecRightOffset =		fillerData.dBaseProj4;
			}
			else if (1 == fillerData.nBaseLayout) // symmetric
			{
				// Symmetric layout: each side gets half the overhang, then the parallel shift
				// moves it. Example: length 500 and H 300 give 100 each; an OffsetParallelWeb of
				// 20 yields top 120 and bottom 80.
				m_dSecTopOffset =		(dfBaseLength - dfWidthOfColumn) / 2;
				m_dSecBottomOffset =	(dfBaseLength - dfWidthOfColumn) / 2;
				m_dSecLeftOffset =		(dfBaseWidth - dfFlangeWidth) / 2;
				m_dSecRightOffset =		(dfBaseWidth - dfFlangeWidth) / 2;
				m_dSecTopOffset +=		fillerData.dOffsetParallelWeb;
				m_dSecBottomOffset -=	fillerData.dOffsetParallelWeb;
				m_dSecLeftOffset +=		fillerData.dOffsetParallelFlange;
				m_dSecRightOffset -=	fillerData.dOffsetParallelFlange;
			}
			else if (2 == fillerData.nBaseLayout) // alignment
			{
				// Alignment layout: the projections are measured from the column axis, so half the
				// profile size is removed. Example: proj1 250 and H 300 give a top offset of 100
				// before the shift.
				m_dSecTopOffset =		fillerData.dBaseProj1 - dfWidthOfColumn / 2 + fillerData.dOffsetParallelWeb;
				m_dSecBottomOffset =	fillerData.dBaseProj2 - dfWidthOfColumn / 2 - fillerData.dOffsetParallelWeb;
				m_dSecLeftOffset =		fillerData.dBaseProj3 - dfFlangeWidth / 2 + fillerData.dOffsetParallelFlange;
				m_dSecRightOffset =		fillerData.dBaseProj4 - dfFlangeWidth / 2 - fillerData.dOffsetParallelFlange;
			}
			else if (3 == fillerData.nBaseLayout)
			{
				// Free layout: the offsets are rebuilt from the bolt groups. For each side: edge
				// distance, plus half the first group span, plus the row or column offset, minus
				// half the profile size; then the second group's full span is added on the side or
				// sides where nRowGroup2 or nColumnGroup2 places it.
				double  dfLineGroup1 = 0;
				double  dfColumnGroup1 = 0;
				for (int i = 0; i < fillerData.nRowNumber - 1; i++)
					dfLineGroup1 += fillerData.dRowInterDist;
				for (int i = 0; i < fillerData.nColumnNumber - 1; i++)
					dfColumnGroup1 += fillerData.dColumnInterDist;
				double dfLineGroup2 = fillerData.dRow2Dist;
				double dfColumnGroup2 = fillerData.dColumn2Dist;
				for (int i = 0; i < fillerData.nRow2Number - 1; i++)
					dfLineGroup2 += fillerData.dRow2InterDist;
				for (int i = 0; i < fillerData.nColumn2Number - 1; i++)
					dfColumnGroup2 += fillerData.dColumn2InterDist;
				m_dSecTopOffset =	-(dfWidthOfColumn / 2 - dfLineGroup1 / 2 - fillerData.dBaseProj1 - fillerData.dRowOffset);
				m_dSecBottomOffset = -(dfWidthOfColumn / 2 - dfLineGroup1 / 2 - fillerData.dBaseProj2 + fillerData.dRowOffset);
				m_dSecLeftOffset =	-(dfFlangeWidth / 2 - dfColumnGroup1 / 2 - fillerData.dBaseProj3 - fillerData.dColumnOffset);
				m_dSecRightOffset = -(dfFlangeWidth / 2 - dfColumnGroup1 / 2 - fillerData.dBaseProj4 + fillerData.dColumnOffset);
				m_dSecTopOffset += (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2) ? dfLineGroup2 : 0;
				m_dSecBottomOffset += (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2) ? dfLineGroup2 : 0;
				m_dSecLeftOffset += (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2) ? dfColumnGroup2 : 0;
				m_dSecRightOffset += (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2) ? dfColumnGroup2 : 0;
			}
			return status;
		}

		private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop)
		{
			// Walks IntermedDistRows from the top (or from the bottom) and counts rows reached
			// before the running distance meets the plate-to-profile offset on that side, which is
			// the number of rows outside the profile. Example: distances 30, 60, 200, 60, 30 with
			// a top offset of 100 give 30 and then 90, both under 100, then 290, so 2.
			int noOfBolts = 0;
			if (bTop)
			{
				double sectionTmp = 0;
				for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				{
					sectionTmp += BoltPattern.IntermedDistRows[i];
					// When the load acts across the web, the right offset plays the role of the
					// top one and the left that of the bottom one.
					if (sectionTmp >= (m_LoadDirection == eLoadDirection.kParallelWithWeb ? m_dSecTopOffset : m_dSecRightOffset))
						break;
					noOfBolts++;
				}
			}
			else
			{
				double sectionTmp = 0;
				for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
				{
					sectionTmp += BoltPattern.IntermedDistRows[i];
					if (sectionTmp >= (m_LoadDirection == eLoadDirection.kParallelWithWeb ? m_dSecBottomOffset : m_dSecLeftOffset))
						break;
					noOfBolts++;
				}
			}
			return noOfBolts;
		}

		// to set BoltPattern data from saved settings
		private void getBoltPatternOnBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPatternOnBeam)
		{
			// Builds the pattern from the saved groups. IntermedDistRows and IntermedDistCols hold
			// the plate-edge distance at index 0, the spacings between bolt lines, and the
			// opposite edge distance at the last index (the row or column count).
			double dBaseLength = fillerData.dBaseLength;
			double dBaseWidth = fillerData.dBaseWidth;

			double dfWidthOfColumn = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfH);
			double dfFlangeWidth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfB);
			
			// Column count: a second group on one side adds nColumn2Number, and on both sides adds
			// it twice; rows follow the same rule.
			int nColumnbolts = fillerData.nColumnNumber;
			if (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2)
				nColumnbolts += fillerData.nColumn2Number;
			if (3 == fillerData.nColumnGroup2)
				nColumnbolts += 2 * fillerData.nColumn2Number;
			int nRowbolts = fillerData.nRowNumber;
			if (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2)
				nRowbolts += fillerData.nRow2Number;
			if (3 == fillerData.nRowGroup2)
				nRowbolts += 2 * fillerData.nRow2Number;
			// With no columns or no rows the pattern is created empty and returned at once, before
			// any array index is written.
			if (nColumnbolts != 0 && nRowbolts != 0)
				BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, nRowbolts, nColumnbolts, fillerData.dAnchorDiameter, 1);
			else
			{
				BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dAnchorDiameter, 1);
				return;
			}

			double dfExtremeLeftCol = 0;
			double dfExtremeRightCol = 0;
			int i;
			// Filling starts at slot 1 because slot 0 receives the left edge distance later; a
			// left-side second group is written first, then the first group, then a right-side
			// second group.
			int nSignIndicate = 1;
			if (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
			{
				if (fillerData.nColumn2Number != 0)
				{
					for (i = 1; i < fillerData.nColumn2Number; i++)
						BoltPatternOnBeam.IntermedDistCols[nSignIndicate++] = fillerData.dColumn2InterDist;
					BoltPatternOnBeam.IntermedDistCols[nSignIndicate++] = fillerData.dColumn2Dist;
				}
			}
			for (i = 1; i < fillerData.nColumnNumber; i++)
				BoltPatternOnBeam.IntermedDistCols[nSignIndicate++] = fillerData.dColumnInterDist;
			if (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
			{
				if (fillerData.nColumn2Number != 0)
				{
					BoltPatternOnBeam.IntermedDistCols[nSignIndicate++] = fillerData.dColumn2Dist;
					for (i = 1; i < fillerData.nColumn2Number; i++)
						BoltPatternOnBeam.IntermedDistCols[nSignIndicate++] = fillerData.dColumn2InterDist;
				}
			}
			// Sums the array, whose two edge slots are assigned only further down. For a second
			// group on one side only, its span is added once more, so half of dValue centres the
			// first group on the profile while the second group extends to one side.
			double dValue = 0;
			for (i = 0; i < BoltPatternOnBeam.IntermedDistCols.Length; i++)
				dValue += BoltPatternOnBeam.IntermedDistCols[i];
			double RightPartCol = 0;
			if (1 == fillerData.nColumnGroup2 || 2 == fillerData.nColumnGroup2)
			{
				if (fillerData.nColumn2Number != 0)
				{
					for (i = 0; i < fillerData.nColumn2Number - 1; i++)
						RightPartCol += fillerData.dColumn2InterDist;
					RightPartCol += fillerData.dColumn2Dist;
					dValue += RightPartCol;
				}
			}
			double sideXOffsets = 0, sideXOffsets1 = 0;
			if (1 == fillerData.nBaseLayout)
			{
				sideXOffsets = dBaseWidth / 2;
				sideXOffsets1 = dBaseWidth / 2;
			}
			else if (fillerData.nBaseLayout == 0)
			{
				sideXOffsets = dfFlangeWidth / 2 + fillerData.dBaseProj3;
				sideXOffsets1 = dfFlangeWidth / 2 + fillerData.dBaseProj4;
			}
			else if (2 == fillerData.nBaseLayout)
			{
				sideXOffsets = fillerData.dBaseProj3;
				sideXOffsets1 = fillerData.dBaseProj4;
			}
			// Outside the free layout, the side carrying a one-sided second group takes sideX
			// minus dValue/2, and the other edge is whatever closes the plate width. Example:
			// width 400, symmetric, two columns 150 apart, one extra column 75 to the right:
			// dValue 300, right edge 200 − 150 = 50, left edge 400 − (225 + 50) = 125, and 125 +
			// 150 + 75 + 50 = 400.
			if (3 != fillerData.nBaseLayout) // no free option
			{
				if (fillerData.nColumnGroup2 != 1)
					dfExtremeLeftCol = sideXOffsets - dValue / 2;
				if (fillerData.nColumnGroup2 != 2)
					dfExtremeRightCol = sideXOffsets1 - dValue / 2;
				if (1 == fillerData.nColumnGroup2)
					dfExtremeLeftCol = dBaseWidth - (dValue - RightPartCol + dfExtremeRightCol);
				if (2 == fillerData.nColumnGroup2)
					dfExtremeRightCol = dBaseWidth - (dValue - RightPartCol + dfExtremeLeftCol);
				// ColumnOffset shifts the whole group: the left edge shrinks by the same amount
				// the right one grows, so the total still matches the plate width.
				dfExtremeLeftCol -= fillerData.dColumnOffset;
				dfExtremeRightCol += fillerData.dColumnOffset;
				if (1 == fillerData.nBaseLayout || 2 == fillerData.nBaseLayout)
				{
					dfExtremeLeftCol += fillerData.dOffsetParallelFlange;
					dfExtremeRightCol -= fillerData.dOffsetParallelFlange;
				}
				BoltPatternOnBeam.IntermedDistCols[0] = dfExtremeLeftCol;
				BoltPatternOnBeam.IntermedDistCols[nColumnbolts] = dfExtremeRightCol;
			}
			else // free option
			{
				// Free layout: the saved projections are used directly as the edge distances.
				BoltPatternOnBeam.IntermedDistCols[0] = fillerData.dBaseProj3;
				BoltPatternOnBeam.IntermedDistCols[nColumnbolts] = fillerData.dBaseProj4;
			}
			// Row distances here
			// Second group of row bolts in case of two row configuration
			int nCount = 0;
			// Rows repeat the column procedure, with the second group written above the first
			// group for codes 1 and 3 and below it for codes 2 and 3.
			nSignIndicate = 1;
			double sideYOffsets = 0, sideYOffsets1 = 0;
			double dfExtremeUpperRow = 0;
			double dfExtremeLowerRow = 0;
			if (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
			{
				if (fillerData.nRow2Number != 0)
				{
					for (nCount = 1; nCount < fillerData.nRow2Number; nCount++)
						BoltPatternOnBeam.IntermedDistRows[nSignIndicate++] = fillerData.dRow2InterDist;
					BoltPatternOnBeam.IntermedDistRows[nSignIndicate++] = fillerData.dRow2Dist;
				}
			}
			// First group of row bolts
			for (nCount = 1; nCount < fillerData.nRowNumber; nCount++)
				BoltPatternOnBeam.IntermedDistRows[nSignIndicate++] = fillerData.dRowInterDist;

			// Second group of row bolts in case of two row configuration
			if (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
			{
				if (fillerData.nRow2Number != 0)
				{
					BoltPatternOnBeam.IntermedDistRows[nSignIndicate++] = fillerData.dRow2Dist;
					for (nCount = 1; nCount < fillerData.nRow2Number; nCount++)
						BoltPatternOnBeam.IntermedDistRows[nSignIndicate++] = fillerData.dRow2InterDist;
				}
			}
			dValue = 0;
			for (nCount = 0; nCount < BoltPatternOnBeam.IntermedDistRows.Length; nCount++)
				dValue += BoltPatternOnBeam.IntermedDistRows[nCount];
			double lowerPartRow = 0;
			if (1 == fillerData.nRowGroup2 || 2 == fillerData.nRowGroup2)
			{
				if (fillerData.nRow2Number != 0)
				{
					for (nCount = 0; nCount < fillerData.nRow2Number - 1; nCount++)
						lowerPartRow += fillerData.dRow2InterDist;
					lowerPartRow += fillerData.dRow2Dist;
					dValue += lowerPartRow;
				}
			}

			// Half the plate length in the symmetric layout, H/2 plus the projection in layout 0,
			// and the bare projection in layout 2 are the distances from plate edge to column axis
			// used to centre the row groups.
			if (1 == fillerData.nBaseLayout)
			{
				sideYOffsets = dBaseLength / 2;
				sideYOffsets1 = dBaseLength / 2;
			}
			else if (fillerData.nBaseLayout == 0)
			{
				sideYOffsets = dfWidthOfColumn / 2 + fillerData.dBaseProj1;
				sideYOffsets1 = dfWidthOfColumn / 2 + fillerData.dBaseProj2;
			}
			else if (2 == fillerData.nBaseLayout)
			{
				sideYOffsets = fillerData.dBaseProj1;
				sideYOffsets1 = fillerData.dBaseProj2;
			}
			if (3 == fillerData.nBaseLayout) // free option
			{
				BoltPatternOnBeam.IntermedDistRows[0] = fillerData.dBaseProj1;
				BoltPatternOnBeam.IntermedDistRows[nRowbolts] = fillerData.dBaseProj2;
			}
			else // no free option
			{
				// Same closing rule as for columns: the side without the one-sided group is
				// centred and the other edge is set so that the edges plus spacings equal
				// dBaseLength.
				if (fillerData.nRowGroup2 != 2)
					dfExtremeUpperRow = sideYOffsets - dValue / 2;
				if (fillerData.nRowGroup2 != 1)
					dfExtremeLowerRow = sideYOffsets1 - dValue / 2;
				if (2 == fillerData.nRowGroup2)
					dfExtremeUpperRow = dBaseLength - (dValue - lowerPartRow + dfExtremeLowerRow);
				if (1 == fillerData.nRowGroup2)
					dfExtremeLowerRow = dBaseLength - (dValue - lowerPartRow + dfExtremeUpperRow);
				dfExtremeUpperRow -= fillerData.dRowOffset;
				dfExtremeLowerRow += fillerData.dRowOffset;
				if (1 == fillerData.nBaseLayout || 2 == fillerData.nBaseLayout)
				{
					dfExtremeUpperRow += fillerData.dOffsetParallelWeb;
					dfExtremeLowerRow -= fillerData.dOffsetParallelWeb;
				}
				BoltPatternOnBeam.IntermedDistRows[0] = dfExtremeUpperRow;
				BoltPatternOnBeam.IntermedDistRows[nRowbolts] = dfExtremeLowerRow;
			}
			// Bolt diameter, tolerance ...
			double dDefaultTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
			// Hole size equals the anchor diameter plus the tolerance, with no offset; only the
			// first hole entry is set.
			if (1 == fillerData.nHoleToleranceDefinition)
				dDefaultTolerance = fillerData.dToleranceValue;
			BoltPatternOnBeam.Hole.HorizLength[0] = fillerData.dAnchorDiameter + dDefaultTolerance;
			BoltPatternOnBeam.Hole.VertLength[0] = fillerData.dAnchorDiameter + dDefaultTolerance;
			BoltPatternOnBeam.Hole.HorizOffset[0] = 0;
			BoltPatternOnBeam.Hole.VertOffset[0] = 0;

			// If no column group pairs with a row group, the bolt counts are set to zero but the
			// spacing arrays are kept.
			bool bBolts = areBolts(fillerData);
			if (!bBolts)
			{
				BoltPatternOnBeam.nv = 0;
				BoltPatternOnBeam.nh = 0;
			}
		}

		// bolts check for compression
		private eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
			// Bolt check under tension and shear: configures a BoltStrengthCheck with plate and
			// beam data, runs the check and the combined shear-tension verification, and keeps the
			// shear force for checkColumn.
			eJointStatus status = eJointStatus.kJStatusCalculated;
			double[] dThickness = new double[2];
			// Without a leveling plate this stays double.MaxValue; with one, it becomes the
			// smallest of the leveling thickness and the non-zero shim thicknesses, and the
			// ascending sort puts that minimum at index 0.
			double dMinBaseThickness = double.MaxValue;
			if (1 == fillerData.nCreateLevelingPlate)	
			{
				dMinBaseThickness = Math.Min(dMinBaseThickness, fillerData.dLevelingThickness);
				List<double> dShimThicknesses = new List<double>();
				if (fillerData.nShimNumber1 != 0 && !Utils.Equals(fillerData.dShimThick1, 0))
					dShimThicknesses.Add(fillerData.dShimThick1);
				if (fillerData.nShimNumber2 != 0 && !Utils.Equals(fillerData.dShimThick2, 0))
					dShimThicknesses.Add(fillerData.dShimThick2);
				if (fillerData.nShimNumber3 != 0 && !Utils.Equals(fillerData.dShimThick3, 0))
					dShimThicknesses.Add(fillerData.dShimThick3);
				if (fillerData.nShimNumber4 != 0 && !Utils.Equals(fillerData.dShimThick4, 0))
					dShimThicknesses.Add(fillerData.dShimThick4);
				dShimThicknesses.Sort(new DoubleComparer(eSortType.kAscending));
				if (dShimThicknesses.Count > 0)
					dMinBaseThickness = Math.Min(dMinBaseThickness, dShimThicknesses[0]);
			}
			dThickness[0] = fillerData.dBaseThickness;
			dThickness[1] = dMinBaseThickness;

			double[] dFu = new double[2];
			dFu[0] = m_PlateMaterial.Fu;
			dFu[1] = m_BeamMaterial.Fu;
			int nBoltsOnBackSide = 0, nBoltsOnBoltedSide = 0;

			// For positive M the top outer rows are counted as the back side and the bottom ones
			// as the bolted side; negative M swaps them.
			if (m_dfM[nTorsorsIndex] > 0)
			{
				nBoltsOnBackSide = getNumberOfOuterBolts(BoltPattern, true);
				nBoltsOnBoltedSide = getNumberOfOuterBolts(BoltPattern, false);
			}
			else
			{
				nBoltsOnBackSide = getNumberOfOuterBolts(BoltPattern, false);
				nBoltsOnBoltedSide = getNumberOfOuterBolts(BoltPattern, true);
			}
			// More than one row outside the profile on either side adds the two warning sections
			// to the report but does not stop the check.
			if (nBoltsOnBoltedSide > 1 || nBoltsOnBackSide > 1)
			{
				Report.AddSection(Prompts.Instance["WarningMessageBasePlate1"]);
				Report.AddSection(Prompts.Instance["WarningMessageBasePlate2"]);
			}
			bool	 bSigneM = false;
			if (m_dfM[nTorsorsIndex] < 0)
				bSigneM = true;
			// For negative M the rows are reversed so the check always sees the tensioned side
			// first; the reversal is undone before returning so that the caller's pattern is
			// unchanged.
			if (bSigneM)
				Array.Reverse(BoltPattern.IntermedDistRows);

			// in this case that sign of M is negative we reverse bolts on the web , meaning that we reverse intermed dists rows
			BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
													BoltPattern, dThickness, dFu);

			BoltsCheck.BoltMaterial = fillerData.strAnchorGrade;
			BoltsCheck.BoltStandard = fillerData.strAnchorType;
			BoltsCheck.ThreadCondition = m_BoltThreadCondition;
			BoltsCheck.NumberOfIdenticalConnObjs = 1;
			BoltsCheck.SlottedHoles = 0;
			BoltsCheck.BoltCheckingOnMain = true;
			BoltsCheck.TiSum_OnPlate = fillerData.dBaseThickness;
			BoltsCheck.TiSum_OnBeam = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTw);
			BoltsCheck.SecBeamFlange = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTf);
			BoltsCheck.NumberOfOuterBolts[0] = nBoltsOnBoltedSide;
			BoltsCheck.NumberOfOuterBolts[1] = nBoltsOnBackSide;
			BoltsCheck.BoltVerticalBottomOffset[0] = 0;
			BoltsCheck.BoltVerticalBottomOffset[1] = 0;
			// Only slot 2 of each offset array is filled; top and bottom swap with the sign of M,
			// while left and right do not.
			BoltsCheck.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
			BoltsCheck.BoltVerticalTopOffset[0] = 0;
			BoltsCheck.BoltVerticalTopOffset[1] = 0;
			BoltsCheck.BoltVerticalTopOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
			BoltsCheck.BoltHorizontalLeftOffset[0] = 0;
			BoltsCheck.BoltHorizontalLeftOffset[1] = 0;
			BoltsCheck.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
			BoltsCheck.BoltHorizontalRightOffset[0] = 0;
			BoltsCheck.BoltHorizontalRightOffset[1] = 0;
			BoltsCheck.BoltHorizontalRightOffset[2] = m_dSecRightOffset;

			// British and French annex
			BoltsCheck.StandardEN = m_StandardEN;
			BoltsCheck.Steel = m_Steel;

			// Bolt tension shear 
			status |= BoltsCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;
			status |= BoltsCheck.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;
			// Kept in a field because checkColumn reads this shear force for the same load case.
			dF_vEd = BoltsCheck.ComputeShearForce();

			if (bSigneM)
				Array.Reverse(BoltPattern.IntermedDistRows);
			return status;
		}

		// to modify BoltPattern data from Bolt dialog
		// This method is mandatory for base plate cut check and rotational stiffness check
		private eJointStatus ModifyBoltPattern(RectangularBoltPattern boltPatternInitial, int nNoOfOuterUpperBolts, int nNoOfOuterLowerBolts, out RectangularBoltPattern boltPatternFinal)
		{
			// Collapses the outer rows on each side into a single row when more than one lies
			// outside the profile. The two count arguments are overwritten with counts measured
			// from the pattern, so their passed values have no effect.
			eJointStatus status = eJointStatus.kJStatusCalculated;
			
			// in case of modifying the values of number of outer bolts on tension and on the compression
			// we should modify bolt distribution along beam height
			// modification of distribution
			nNoOfOuterUpperBolts = getNumberOfOuterBolts(boltPatternInitial, true);
			nNoOfOuterLowerBolts = getNumberOfOuterBolts(boltPatternInitial, false);
			// New row count: with 6 distances (5 rows), 2 outer rows on top and 2 at the bottom,
			// the count is 6 + 1 − 2 − 2 = 3.
			int total_noIntermedDistRows = boltPatternInitial.IntermedDistRows.Length + 1 - nNoOfOuterLowerBolts - nNoOfOuterUpperBolts;
			if (nNoOfOuterUpperBolts == 1)
				total_noIntermedDistRows = boltPatternInitial.IntermedDistRows.Length - nNoOfOuterLowerBolts;
			if (nNoOfOuterLowerBolts == 1)
				total_noIntermedDistRows = boltPatternInitial.IntermedDistRows.Length - nNoOfOuterUpperBolts;

			// When no side has more than one outer row, the same pattern object is returned rather
			// than a copy.
			if (nNoOfOuterLowerBolts > 1 || nNoOfOuterUpperBolts > 1)
			{
				boltPatternFinal = new RectangularBoltPattern(m_DesignSystem, total_noIntermedDistRows,
							boltPatternInitial.IntermedDistCols.Length - 1,
							boltPatternInitial.BoltDiameter,
							1);

				// Continuing the example: the new first distance is d0 + d1, the middle ones copy
				// d2 and d3, and the last is d4 + d5, so the total length is kept and each merged
				// row sits where the innermost outer row was.
				double dfSumOfOuterBoltsOnTension = 0;
				double dfSumOfOuterBoltsOnCompression = 0;
				for (int i = 0; i < nNoOfOuterUpperBolts; i++)
					dfSumOfOuterBoltsOnTension += boltPatternInitial.IntermedDistRows[i];
				// Sum of outer inner bolts on the compression
				for (int i = 0; i < nNoOfOuterLowerBolts; i++)
					dfSumOfOuterBoltsOnCompression += boltPatternInitial.IntermedDistRows[boltPatternInitial.IntermedDistRows.Length - 1 - i];

				// Modifying bolt distribution
				boltPatternFinal.IntermedDistRows[0] = dfSumOfOuterBoltsOnTension;
				for (int i = 1; i < boltPatternFinal.IntermedDistRows.Length - 1; i++)
					boltPatternFinal.IntermedDistRows[i] = boltPatternInitial.IntermedDistRows[i + nNoOfOuterUpperBolts - 1];
				boltPatternFinal.IntermedDistRows[boltPatternFinal.IntermedDistRows.Length - 1] =
						dfSumOfOuterBoltsOnCompression;
			}
			else
				boltPatternFinal = boltPatternInitial;

			return status;
		}

		// to modify BasePlateCut check
		private eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern,
				out double dM_plate, out double dMx_plate, out double[] dLeffMin_plate, int nTorsorsIndex)
		{
			// Checks the plate cut with bolt rows under moment through BoltStrengthCheck_Moment,
			// and returns plate moment values and minimum effective lengths for the stiffness
			// check while storing tension and row data in fields.
			eJointStatus	status = eJointStatus.kJStatusCalculated;

			// Initializing StiffenersStrengthCheck
			StiffenersStrengthCheck stiffInspector = new StiffenersStrengthCheck(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamMaterial);
			stiffInspector.Haunch.bTopHaunch = false;
			stiffInspector.Haunch.bBottomHaunch = false;
			stiffInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
			stiffInspector.Stiffeners.nNoSeams = 1;

			// Initializing of arrays
			double[] dThickness = new double[3];
			double[] dFu = new double[3];
			double[] dFy = new double[3];

			// Layer 2 is the whole leveling package: leveling thickness plus each shim count times
			// its thickness; it stays 0 without a leveling plate.
			double dSumOfThk = 0;
			if (1 == fillerData.nCreateLevelingPlate)	// exists with leveling plate
			{
				dSumOfThk += fillerData.dLevelingThickness;
				dSumOfThk = dSumOfThk + fillerData.nShimNumber1 * fillerData.dShimThick1 + fillerData.nShimNumber2 * fillerData.dShimThick2 +
									fillerData.nShimNumber3 * fillerData.dShimThick3 + fillerData.nShimNumber4 * fillerData.dShimThick4;
			}
			// Thickness
			dThickness[0] = fillerData.dBaseThickness;
			// Layer 1 is the washer plate when one is created, otherwise 0; layers 1 and 2 use the
			// beam's Fu and Fy, layer 0 the plate's.
			dThickness[1] = fillerData.nCreateWasherPlate != 0 ? fillerData.dWasherThickness : 0;
			dThickness[2] = dSumOfThk;
			// Fu
			dFu[0] = m_PlateMaterial.Fu;
			dFu[1] = m_BeamMaterial.Fu;
			dFu[2] = m_BeamMaterial.Fu;
			// Fy
			dFy[0] = m_PlateMaterial.Fy;
			dFy[1] = m_BeamMaterial.Fy;
			dFy[2] = m_BeamMaterial.Fy;
			int nBoltsOnBackSide = 0, nBoltsOnBoltedSide = 0;
			// defining number of outer bolts depend on sign of m
			if (m_dfM[nTorsorsIndex] > 0)
			{
				nBoltsOnBackSide = getNumberOfOuterBolts(BoltPattern, true);
				nBoltsOnBoltedSide = getNumberOfOuterBolts(BoltPattern, false);
			}
			else
			{
				nBoltsOnBackSide = getNumberOfOuterBolts(BoltPattern, false);
				nBoltsOnBoltedSide = getNumberOfOuterBolts(BoltPattern, true);
			}
			// in this case that sign of M is negative we reverse bolts on the web , meaning that we reverse intermed dists rows
			bool bSigneM = false;
			if (m_dfM[nTorsorsIndex] < 0)
				bSigneM = true;
			// For negative M the rows are reversed here and not restored; checkRotationalStiffness
			// reverses them back later in the same load case.
			if (bSigneM)
				Array.Reverse(BoltPattern.IntermedDistRows);
			// Assembling ProfileData structure
			ProfileData cBeamProfileData = new ProfileData((IBeam)m_joint.InputObjects[0]);
			// The plastic modulus flag follows the load direction: false when parallel with the
			// web, true across it; checkColumn and checkRotationalStiffness use the same rule.
			if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus(
																			(m_joint.InputObjects[0] as IBeam).getProfType(), false);
			else
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus(
																			(m_joint.InputObjects[0] as IBeam).getProfType(), true);

			// More than one outer row on either side shows a host message as well, but the check
			// still runs.
			if (nBoltsOnBoltedSide > 1 || nBoltsOnBackSide > 1)
				m_joint.DisplayMessage(100934, true);
			// Stiffener index 0 on the column and the back-side outer count on the end plate are
			// the only entries passed.
			ArrayList arStiffIndex = new ArrayList();
			arStiffIndex.Add(0);
			ArrayList arEndPlateIndex = new ArrayList();
			arEndPlateIndex.Add(nBoltsOnBackSide);
			BoltStrengthCheck_Moment BoltCheck = new BoltStrengthCheck_Moment(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report,
						m_DesignSystem, BoltPattern, dThickness, dFu, dFy, cBeamProfileData, cBeamProfileData);
			BoltCheck.BoltMaterial = fillerData.strAnchorGrade;
			BoltCheck.BoltStandard = fillerData.strAnchorType;
			BoltCheck.ThreadCondition = m_BoltThreadCondition;
			BoltCheck.SlottedHoles = 0;
			// Assembling class members
			BoltCheck.StiffenerInspector = stiffInspector;
			BoltCheck.StiffenerIndexesOnColumn = arStiffIndex;
			BoltCheck.StiffenerIndexesOnEndPlate = arEndPlateIndex;
			BoltCheck.BeamFlangeThickness = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTf);
			// Index order is reversed from checkBolts: here slot 0 is the back side and slot 1 the
			// bolted side.
			BoltCheck.NumberOfOuterBolts[0] = nBoltsOnBackSide;
			BoltCheck.NumberOfOuterBolts[1] = nBoltsOnBoltedSide;
			BoltCheck.Welds.dWebWeldThickness = fillerData.dWeldWebValue;
			BoltCheck.Welds.dFlangeWeldThickness = fillerData.dWeldFlangeTopValue;
			// All three vertical slots get the same value: positive M maps bottom to bottom and
			// top to top, negative M swaps them, and across the web right and left replace bottom
			// and top.
			if (m_dfM[nTorsorsIndex] > 0)
			{
				BoltCheck.BoltVerticalBottomOffset[0] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
				BoltCheck.BoltVerticalBottomOffset[1] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
				BoltCheck.BoltVerticalBottomOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
				BoltCheck.BoltVerticalTopOffset[0] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
				BoltCheck.BoltVerticalTopOffset[1] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
				BoltCheck.BoltVerticalTopOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
			}
			else
			{
				BoltCheck.BoltVerticalBottomOffset[0] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
				BoltCheck.BoltVerticalBottomOffset[1] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
				BoltCheck.BoltVerticalBottomOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecTopOffset : m_dSecLeftOffset;
				BoltCheck.BoltVerticalTopOffset[0] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
				BoltCheck.BoltVerticalTopOffset[1] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
				BoltCheck.BoltVerticalTopOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecBottomOffset : m_dSecRightOffset;
			}
			BoltCheck.BoltHorizontalLeftOffset[0] = 0;
			// Slot 1 carries the side offsets negated and slot 2 the plain values, with top and
			// bottom standing in for left and right when the load acts across the web.
			BoltCheck.BoltHorizontalLeftOffset[1] = -((m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecLeftOffset : m_dSecTopOffset);
			BoltCheck.BoltHorizontalLeftOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecLeftOffset : m_dSecTopOffset;
			BoltCheck.BoltHorizontalRightOffset[0] = 0;
			BoltCheck.BoltHorizontalRightOffset[1] = -((m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecRightOffset : m_dSecBottomOffset);
			BoltCheck.BoltHorizontalRightOffset[2] = (m_LoadDirection == eLoadDirection.kParallelWithWeb) ? m_dSecRightOffset : m_dSecBottomOffset;
			BoltCheck.SignOfMoment = m_dfM[nTorsorsIndex] > 0 ? true : false;
			BoltCheck.LoadDirection = m_LoadDirection;

			// Bolt tension shear 
			status |= BoltCheck.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;

			// These outputs become inputs of checkColumn and checkRotationalStiffness for the same
			// load case.
			dF_tEpRd = BoltCheck.DesignTensionResistance;
			m_dFtrEd = BoltCheck.FtrEd;
			dM_plate = BoltCheck.IndividualBoltRows.m_pl;
			dMx_plate = BoltCheck.IndividualBoltRows.mx_pl;
			dLeffMin_plate = BoltCheck.MinLeff_plate;
			m_nIsDevelopedPryingEffect = BoltCheck.IsDevelopedPryingEffect;
			m_nIsOnExtension = BoltCheck.IsOnExtension;
			m_dHr = BoltCheck.IndividualBoltRows.dHr;
			return status;
		}

		// Welds
		private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			// Checks the flange weld against |M| and |N| and the web weld against |V|, each with
			// its own WeldStrengthCheckNew, and records both weld sizes for the summary on the
			// first load case.
			eJointStatus	status = eJointStatus.kJStatusCalculated;
			double dfWidthOfColumn = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfH);
			double dfFlangeThickness = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTf);
			double dfWebThickness = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTw);

			// The flange weld size is the smaller of top and bottom when not all-around;
			// all-around uses the web value for the flange too.
			double dWeldLValue1 = fillerData.nAllAround == 0 ? Math.Min(fillerData.dWeldFlangeTopValue, fillerData.dWeldFlangeBottomValue) : fillerData.dWeldWebValue;
			// Column flange
			Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);	// Weld verifications
			Report.AddSection(Prompts.Instance["JCheck_WeldVer_ColumnFlange"]);		// Column Flange
			WeldInfo Info = new WeldInfo(1, dWeldLValue1, m_joint.InputObjects[0] as IBeam, new Material[] { m_BeamMaterial, m_PlateMaterial }, eBeamEffectiveLength.kFlange);
			WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, Info);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			WeldStrengthCheckNew.DisplayWarningMessage(Report, dWeldLValue1, new double[] { fillerData.dBaseThickness, dfFlangeThickness });
			status |= WeldCheck.CheckConditions();
			Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
			// b is the profile height minus one flange thickness, for example 300 − 15 = 285, the
			// lever arm passed with the absolute moment and axial force.
			double b = dfWidthOfColumn - dfFlangeThickness;
			status |= WeldCheck.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), b);
			// Only load case 0 adds summary rows, so each weld appears once in the final list
			// however many cases there are.
			if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(4), Thickness = dWeldLValue1 });

			// Column web
			Report.AddSection(Prompts.Instance["JCheck_WeldVer_ColumnWeb"]);	// Column Web
			Info = new WeldInfo(2, fillerData.dWeldWebValue, m_joint.InputObjects[0] as IBeam, new Material[] { m_BeamMaterial, m_PlateMaterial }, eBeamEffectiveLength.kWeb);
			WeldStrengthCheckNew WeldCheck1 = new WeldStrengthCheckNew(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, Info);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldWebValue, new double[] { fillerData.dBaseThickness, dfWebThickness });
			status |= WeldCheck1.CheckConditions();
			Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
			status |= WeldCheck1.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));
			if (nTorsorsIndex == 0)
				m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(5), Thickness = fillerData.dWeldWebValue });

			return status;
		}

		// Position of center of rib, all the column profiles
		private eJointStatus getCenterOfWebStiffener(JointFillerData fillerData, out double dLength1)
		{
			// Returns in dLength1 the distance from the stiffener's far edge to the centroid of
			// its outline, built in local coordinates with X along the height and Y along the
			// width; checkColumn passes it on as HalfOfStiffWidth.
			eJointStatus status = eJointStatus.kJStatusCalculated;

			double dWidth = fillerData.dfWebStiffWidth;
			double dHeight = fillerData.dfWebStiffHeight;
			// Corner finish 3 means a full rectangle, so the centroid lies at half the width
			// without building any polygon.
			if (3 == fillerData.nWebStiffCornerFinishInside)
			{
				dLength1 = dWidth / 2;
				return status;
			}
			// This part identifies centre of reinforcement in relation to axis
			DSCGEOMCOMLib.AugPolygon3d spAugPolyg = new DSCGEOMCOMLib.AugPolygon3dClass();
			// VECTORS
			DSCGEOMCOMLib.Vector3d spVectorX = new DSCGEOMCOMLib.Vector3dClass();
			DSCGEOMCOMLib.Vector3d spVectorY = new DSCGEOMCOMLib.Vector3dClass();
			spVectorX.Create(1, 0, 0);
			spVectorY.Create(0, 1, 0);
			// POINTS
			DSCGEOMCOMLib.Point3d spBasePointOne = new DSCGEOMCOMLib.Point3dClass();
			spBasePointOne.Create(0, 0, 0);
			DSCGEOMCOMLib.Point3d spPointTwo = new DSCGEOMCOMLib.Point3dClass();
			spPointTwo.setFrom(spBasePointOne);
			// Each reuse of spVectorX and spVectorY normalizes first because the previous Multiply
			// left the vector scaled. The points are (0,0), (H,0), (H,W−s), (0,W), (H−s,W), with s
			// the inner corner size.
			spVectorX.Normalize();
			spVectorX.Multiply(dHeight);
			spPointTwo.Add(spVectorX);
			DSCGEOMCOMLib.Point3d spPointThree = new DSCGEOMCOMLib.Point3dClass();
			spPointThree.setFrom(spPointTwo);
			spVectorY.Normalize();
			spVectorY.Multiply(dWidth - fillerData.dfWebStiffSizeInside);
			spPointThree.Add(spVectorY);
			DSCGEOMCOMLib.Point3d spPointFour = new DSCGEOMCOMLib.Point3dClass();
			spPointFour.setFrom(spBasePointOne);
			spVectorY.Normalize();
			spVectorY.Multiply(dWidth);
			spPointFour.Add(spVectorY);
			DSCGEOMCOMLib.Point3d spPointFive = new DSCGEOMCOMLib.Point3dClass();
			spPointFive.setFrom(spPointFour);
			spVectorX.Normalize();
			spVectorX.Multiply(dHeight - fillerData.dfWebStiffSizeInside);
			spPointFive.Add(spVectorX);
			DSCGEOMCOMLib.Point3d spPointSix = new DSCGEOMCOMLib.Point3dClass();
			spPointSix.setFrom(spBasePointOne);
			// The outer chamfer points move off the origin only when their leg is non-zero; the
			// polygon uses them only when both legs are non-zero, and otherwise starts at the
			// origin.
			if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0))
			{
				spVectorX.Normalize();
				spVectorX.Multiply(fillerData.dfWebStiffOutsideChHeight);
				spPointSix.Add(spVectorX);
			}
			DSCGEOMCOMLib.Point3d spPointSeven = new DSCGEOMCOMLib.Point3dClass();
			spPointSeven.setFrom(spBasePointOne);
			if (!Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0))
			{
				spVectorY.Normalize();
				spVectorY.Multiply(fillerData.dfWebStiffOutsideChWidth);
				spPointSeven.Add(spVectorY);
			}
			DSCGEOMCOMLib.Point3d spPointEight = new DSCGEOMCOMLib.Point3dClass();
			spPointEight.setFrom(spPointThree);
			spVectorX.Normalize();
			spVectorX.Multiply(-fillerData.dfWebStiffSizeInside);
			spPointEight.Add(spVectorX);
			DSCGEOMCOMLib.Point3d spPointNine = new DSCGEOMCOMLib.Point3dClass();
			spPointNine.setFrom(spPointThree);
			spVectorY.Normalize();
			spVectorY.Multiply(fillerData.dfWebStiffSizeInside);
			spPointNine.Add(spVectorY);
			if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0) && !Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0))
			{
				spAugPolyg.AppendNewVertex(spPointSeven, null, false);
				spAugPolyg.AppendNewVertex(spPointSix, null, false);
			}
			else
				spAugPolyg.AppendNewVertex(spBasePointOne, null, false);
			spAugPolyg.AppendNewVertex(spPointTwo, null, false);
			spAugPolyg.AppendNewVertex(spPointThree, null, false);
			spAugPolyg.AppendNewVertex(spPointFive, null, false);
			spAugPolyg.AppendNewVertex(spPointFour, null, false);
			spAugPolyg.Reinitialize(true);
			DSCGEOMCOMLib.Vector3d spVectorNormalLCS = spAugPolyg.Normal();
			DSCGEOMCOMLib.vertexInfo vertInfo = new DSCGEOMCOMLib.vertexInfoClass();
			// Finish 2 puts the arc centre at (H,W) with the normal reversed, and finish 1 at
			// (H−s, W−s); in both cases the polygon is rebuilt with that arc on the inner corner
			// vertex.
			if (2 == fillerData.nWebStiffCornerFinishInside)
			{
				spVectorNormalLCS.Multiply(-1);
				vertInfo.CreateFromCenterAndNormal(fillerData.dfWebStiffSizeInside, spPointNine, spVectorNormalLCS);
			}
			if (1 == fillerData.nWebStiffCornerFinishInside)
			{
				vertInfo.CreateFromCenterAndNormal(fillerData.dfWebStiffSizeInside, spPointEight, spVectorNormalLCS);
			}
			if (1 == fillerData.nWebStiffCornerFinishInside || 2 == fillerData.nWebStiffCornerFinishInside)
			{
				spAugPolyg.Clear();
				if (!Utils.Equals(fillerData.dfWebStiffOutsideChHeight, 0) && !Utils.Equals(fillerData.dfWebStiffOutsideChWidth, 0))
				{
					spAugPolyg.AppendNewVertex(spPointSeven, null, false);
					spAugPolyg.AppendNewVertex(spPointSix, null, false);
				}
				else
					spAugPolyg.AppendNewVertex(spBasePointOne, null, false);
				spAugPolyg.AppendNewVertex(spPointTwo, null, false);
				spAugPolyg.AppendNewVertex(spPointThree, vertInfo, false);
				spAugPolyg.AppendNewVertex(spPointFive, null, false);
				spAugPolyg.AppendNewVertex(spPointFour, null, false);
				spAugPolyg.Reinitialize(true);
			}

			// The centroid is read only when the polygon reports kVPVertexAbove; dLength1 is then
			// the width minus the centroid's Y. Example: a 50 × 100 rectangle has its centroid at
			// Y 25, so dLength1 is 25.
			DSCGEOMCOMLib.Point3d spGravityCenter3d = new DSCGEOMCOMLib.Point3dClass();
			if (spAugPolyg.Validity == DSCGEOMCOMLib.ePolyValidity.kVPVertexAbove)
			{
				double dfPolygonXX, dfPolygonYY, dfPolygonXY;
				spAugPolyg.GetMomentsOfInertia(out dfPolygonXX, out dfPolygonYY, out dfPolygonXY, out spGravityCenter3d);
				double dfSurfacePolygon = spAugPolyg.Area;
				spAugPolyg.GetGravityCenter(ref dfSurfacePolygon);
			}
			// Position of center of plate rib in relation to the axis plate beam flange
			dLength1 = dWidth - spGravityCenter3d.y;

			return status;
		}

		private eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
		{
			// Checks the column base: bearing and anchor resistance through
			// ColumnBasesDesignResistance, then the column section under moment, and keeps several
			// results for the stiffness check.
			eJointStatus		status = eJointStatus.kJStatusCalculated;
			double			dLength1 = 0;
			// The stiffener centroid distance is computed once and used only by the moment check
			// at the end.
			getCenterOfWebStiffener(fillerData, out dLength1);

			ProfileData cBeamProfileData = new ProfileData(m_joint.InputObjects[0] as IBeam);
			if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus((m_joint.InputObjects[0] as IBeam).getProfType(), false);
			else
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus((m_joint.InputObjects[0] as IBeam).getProfType(), true);

			PlateData PlateInformation = new PlateData();
			// Plate width and length swap with the load direction, so L always runs along the
			// bending direction.
			PlateInformation.W = m_LoadDirection == eLoadDirection.kParallelWithWeb ? fillerData.dBaseWidth : fillerData.dBaseLength;
			PlateInformation.L = m_LoadDirection == eLoadDirection.kParallelWithWeb ? fillerData.dBaseLength : fillerData.dBaseWidth;
			PlateInformation.Thick = fillerData.dBaseThickness;
			// Shim types are added here only when a leveling plate exists, as in
			// checkBolts_BasePlateCut.
			if (fillerData.nCreateLevelingPlate == 1)
			{
				PlateInformation.Thick += fillerData.dLevelingThickness;
				PlateInformation.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
				PlateInformation.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
				PlateInformation.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
				PlateInformation.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;
			}
			
			// find minimum grade material
			Material material = m_PlateMaterial;
			// Uses the weakest material by Fy among plate, leveling plate and shim plate, skipping
			// the ones that are null.
			if (m_LevelingPlateMaterial != null && material.Fy > m_LevelingPlateMaterial.Fy)
				material = m_LevelingPlateMaterial;
			if (m_ShimPlateMaterial != null && material.Fy > m_ShimPlateMaterial.Fy)
				material = m_ShimPlateMaterial;
			PlateInformation.Material = material;
			StiffenersStrengthCheck stiffInspector = new StiffenersStrengthCheck();
			// Assembling Stiffeners Structure		
			if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
			{
				// Parallel with the web: outside stiffeners count as a pair. Web stiffeners add 1
				// each, or 2 for code 3, and 2 more when on both sides; the narrower stiffener's
				// dimensions are kept.
				if (fillerData.nCreateOutsideStiffener != 0)
				{
					stiffInspector.Stiffeners.bWebStiff = true;
					stiffInspector.Stiffeners.nNoWebStiff = 2;
					stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfOutsideStiffThick;
					stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfOutsideStiffLength;
					stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfOutsideStiffHeight;
				}
				if (fillerData.nCreateWebStiffener != 0)
				{
					if (stiffInspector.Stiffeners.bWebStiff)
					{
						stiffInspector.Stiffeners.nNoWebStiff += (fillerData.nCreateWebStiffener == 3) ? 2 : 1;
						if (fillerData.nWebStiffLocation == 1) // both sides of the web
							stiffInspector.Stiffeners.nNoWebStiff += 2;
						// The web stiffener's geometry replaces the outside one only when it is
						// narrower, for example width 50 against an outside length of 80.
						if (fillerData.dfWebStiffWidth < fillerData.dfOutsideStiffLength)
						{
							stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfWebStiffThick;
							stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfWebStiffWidth;
							stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfWebStiffHeight;
							stiffInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nWebStiffCornerFinishInside;
							stiffInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfWebStiffSizeInside;
							stiffInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfWebStiffHeight - fillerData.dfWebStiffOutsideChHeight;
							stiffInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfWebStiffWidth - fillerData.dfWebStiffOutsideChWidth;
						}
					}
					else
					{
						stiffInspector.Stiffeners.bWebStiff = true;
						// Web stiffeners alone: 1 or 2 per location, doubled when both sides of
						// the web are stiffened, so code 3 on both sides gives 4.
						stiffInspector.Stiffeners.nNoWebStiff = (fillerData.nCreateWebStiffener == 3) ? 2 : 1;
						if (fillerData.nWebStiffLocation == 1) // both sides of the web
							stiffInspector.Stiffeners.nNoWebStiff *= 2;
						stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfWebStiffThick;
						stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfWebStiffWidth;
						stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfWebStiffHeight;
						stiffInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nWebStiffCornerFinishInside;
						stiffInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfWebStiffSizeInside;
						stiffInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfWebStiffHeight - fillerData.dfWebStiffOutsideChHeight;
						stiffInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfWebStiffWidth - fillerData.dfWebStiffOutsideChWidth;
					}
				}
			}
			else
			{
				// Across the web: middle stiffeners count 1, or 2 for code 3; flange stiffeners
				// add 2, or 4 for code 3, and their geometry is used when narrower than the middle
				// one.
				if (fillerData.nCreateMiddleStiffener != 0)
				{
					stiffInspector.Stiffeners.bWebStiff = true;
					stiffInspector.Stiffeners.nNoWebStiff = (fillerData.nCreateMiddleStiffener == 3) ? 2 : 1;
					stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfMiddleStiffThick;
					stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfMiddleStiffWidth;
					stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfMiddleStiffHeight;
					stiffInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nMiddleStiffCornerFinishInside;
					stiffInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfMiddleStiffSizeInside;
					stiffInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfMiddleStiffHeight - fillerData.dfMiddleStiffOutsideChHeight;
					stiffInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfMiddleStiffWidth - fillerData.dfMiddleStiffOutsideChWidth;
				}
				if (fillerData.nCreateFlangeStiffener != 0)
				{
					if (stiffInspector.Stiffeners.bWebStiff)
					{
						stiffInspector.Stiffeners.nNoWebStiff += (fillerData.nCreateFlangeStiffener == 3) ? 4 : 2;
						if (fillerData.dfFlangeStiffWidth < fillerData.dfMiddleStiffWidth)
						{
							stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfFlangeStiffThick;
							stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfFlangeStiffWidth;
							stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfFlangeStiffHeight;
							stiffInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nFlangeStiffCornerFinishInside;
							stiffInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfFlangeStiffSizeInside;
							stiffInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfFlangeStiffHeight - fillerData.dfFlangeStiffOutsideChHeight;
							stiffInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfFlangeStiffWidth - fillerData.dfFlangeStiffOutsideChWidth;
						}
					}
					else
					{
						stiffInspector.Stiffeners.bWebStiff = true;
						stiffInspector.Stiffeners.nNoWebStiff = (fillerData.nCreateFlangeStiffener == 3) ? 4 : 2;
						stiffInspector.Stiffeners.dThickWebStiff = fillerData.dfFlangeStiffThick;
						stiffInspector.Stiffeners.dWidthWebStiff = fillerData.dfFlangeStiffWidth;
						stiffInspector.Stiffeners.dHeightWebStiff = fillerData.dfFlangeStiffHeight;
						stiffInspector.Stiffeners.nCornerFinishWebStiff = fillerData.nFlangeStiffCornerFinishInside;
						stiffInspector.Stiffeners.dCornerSizeWebStiff = fillerData.dfFlangeStiffSizeInside;
						stiffInspector.Stiffeners.dBottomCropWebStiff = fillerData.dfFlangeStiffHeight - fillerData.dfFlangeStiffOutsideChHeight;
						stiffInspector.Stiffeners.dWidthAtTopWebStiff = fillerData.dfFlangeStiffWidth - fillerData.dfFlangeStiffOutsideChWidth;
					}
				}
			}
			// The inspector's own middle-stiffener slots are cleared in every direction, so the
			// stiffeners picked above go only through the web-stiffener fields.
			stiffInspector.Stiffeners.nNoMiddleStiff = 0;
			stiffInspector.Stiffeners.dThickMiddleStiff = 0;
			stiffInspector.Stiffeners.dWidthMiddleStiff = 0;
			stiffInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
			ColumnBasesDesignResistance ColumnCheck = new ColumnBasesDesignResistance(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, cBeamProfileData, BoltPattern, PlateInformation);
			// Total bolts equals rows times columns, since both arrays hold one more entry than
			// bolt lines: 5 row and 3 column distances give 4 × 2 = 8.
			ColumnCheck.NumberOfBolts = (BoltPattern.IntermedDistCols.Length - 1) * (BoltPattern.IntermedDistRows.Length - 1);
			ColumnCheck.ShearForce = dF_vEd;
			ColumnCheck.FlangeWeldThickness = fillerData.dWeldFlangeTopValue;
			ColumnCheck.DesignTensionResistance = dF_tEpRd;
			ColumnCheck.ConcreteClass = m_sConcreteClass;
			if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
			{
				// Slot 0 is the compression-side offset for the sign of M: bottom (or right) for
				// positive moments, top (or left) for negative ones.
				ColumnCheck.ColumnOffset[0] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecBottomOffset : m_dSecTopOffset;
				ColumnCheck.ColumnOffset[1] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecTopOffset : m_dSecBottomOffset;
			}
			else
			{
				ColumnCheck.ColumnOffset[0] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecRightOffset : m_dSecLeftOffset;
				ColumnCheck.ColumnOffset[1] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecLeftOffset : m_dSecRightOffset;
			}
			ColumnCheck.LoadDirection = m_LoadDirection;
			ColumnCheck.StiffenerInspector = stiffInspector;
			// Tensioned rows are the row count minus the outer rows at the bottom of the pattern
			// as it stands now, reversed for negative M by the cut check.
			ColumnCheck.NoOfTensionedBolts = BoltPattern.IntermedDistRows.Length - 1 - getNumberOfOuterBolts(BoltPattern, false);
			ColumnCheck.FtrEd = m_dFtrEd;
			ColumnCheck.FrictionCoefficientGLayer = m_dGroutLayerValue;
			// A zero plastic modulus only adds a failure paragraph to the report; the resistance
			// check still runs afterwards.
			if (Utils.Equals(cBeamProfileData.SectionPlasticModulus, 0))
			{
				Report.AddParagraph("");
				Report.AddParagraph("");
				Report.AddParagraph((Prompts.Instance["BasePlateCut_ErrorMessage"]).ToUpper(), ParagraphStatus.kStatusFailed);
			}
			status |= ColumnCheck.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;
			// These results feed checkRotationalStiffness in the same load case.
			m_dBeffFlange = ColumnCheck.BeffFlange;
			m_dLeffFlange = ColumnCheck.LeffFlange;
			m_dZCompression = ColumnCheck.LeverArmBothCompression;
			m_dZTension = ColumnCheck.LeverArmBothTension;
			m_nCaseDesignResistance = ColumnCheck.CaseDesignResistance;
			m_dMjRd = ColumnCheck.MjRd;
			m_dE = ColumnCheck.E;

			// The section moment check uses |M| with the signed N and V and the stiffener setup
			// built above.
			ColumnStrengthCheck_Moment MomentCheck = new ColumnStrengthCheck_Moment(EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, cBeamProfileData);
			MomentCheck.StiffenerInspector = stiffInspector;
			MomentCheck.LoadDirection = m_LoadDirection;
			MomentCheck.HalfOfStiffWidth = dLength1;
			status |= MomentCheck.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;

			return status;
		}

		private eJointStatus checkRotationalStiffness(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dM_plate, double dMx_plate, double[] dLeffMin_plate, int nTorsorIndex)
		{
			// Computes the rotational stiffness of the base through RotationalStiffnessCheck,
			// using the plate values from the cut check and the lever arms, MjRd and E from
			// checkColumn.
			eJointStatus		status = eJointStatus.kJStatusCalculated;

			ProfileData cBeamProfileData = new ProfileData((IBeam)m_joint.InputObjects[0]);
			if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus((m_joint.InputObjects[0] as IBeam).getProfType(), false);
			else
				cBeamProfileData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus((m_joint.InputObjects[0] as IBeam).getProfType(), true);

			double dfPlateBoltsThickness, dfNutThickness, dfWasherThickness;
			AstorBase.Instance.getBoltThicknesses(fillerData.strAnchorType, fillerData.strAnchorGrade, BoltPattern.BoltDiameter,
				out dfPlateBoltsThickness, out dfNutThickness, out dfWasherThickness);
			if (fillerData.nCreateWasherPlate != 0)
				dfPlateBoltsThickness += fillerData.dWasherThickness;
			// Anchor elongation length: 8d + 2 × plate thickness + plate and washer thickness +
			// half the nut. Example: d 20, plate 25, 4 from getBoltThicknesses, nut 16 gives 160 +
			// 50 + 4 + 8 = 222.
			double dBoltElongation = 8 * BoltPattern.BoltDiameter + 2 * fillerData.dBaseThickness + dfPlateBoltsThickness + 0.5 * dfNutThickness;
			// in this case that sign of M is negative we reverse bolts on the web , meaning that we reverse intermed dists rows
			if (m_dfM[nTorsorIndex] < 0)
				Array.Reverse(BoltPattern.IntermedDistRows);

			// For negative M the reversal just above undoes the one the cut check left, so this
			// check and the next load case see the original order.
			RotationalStiffnessCheck RotationStif = new RotationalStiffnessCheck(this, EC3Joints.BasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
				BoltPattern, cBeamProfileData, m_PlateMaterial, m_BeamMaterial);
			RotationStif.BeffFlange = m_dBeffFlange;
			RotationStif.LeffFlange = m_dLeffFlange;
			RotationStif.BoltElongation = dBoltElongation;
			RotationStif.M_plate = dM_plate;
			RotationStif.Mx_plate = dMx_plate;
			RotationStif.PlateThickness = fillerData.dBaseThickness;
			RotationStif.MinLeff_plate = dLeffMin_plate;
			// Slot 1 counts the outer rows on the compression side for the sign of M; the bottom
			// offset takes the top one for positive M and the bottom one otherwise.
			RotationStif.NumberOfOuterBolts[1] = (m_dfM[nTorsorIndex] > 0) ? getNumberOfOuterBolts(BoltPattern, false) : getNumberOfOuterBolts(BoltPattern, true);
			RotationStif.BoltVerticalBottomOffset = (m_dfM[nTorsorIndex] > 0) ? m_dSecTopOffset : m_dSecBottomOffset;
			RotationStif.ConcreteClass = m_sConcreteClass;
			RotationStif.CaseDesignResistance = m_nCaseDesignResistance;
			RotationStif.MjRd = m_dMjRd;
			RotationStif.LeverArmBothCompression = m_dZCompression;
			RotationStif.LeverArmBothTension = m_dZTension;
			RotationStif.IsDevelopedPryingEffect = m_nIsDevelopedPryingEffect;
			RotationStif.IsOnExtension = m_nIsOnExtension;
			RotationStif.HrDistances = m_dHr;

			status |= RotationStif.Check_BasePlateDesign(m_dfM[nTorsorIndex], m_dfN[nTorsorIndex], m_dE) == CheckState.kOK ? eJointStatus.kJStatusCalculated : eJointStatus.kJStatusNotVerified;

			return status;
		}

		// to read parameters from saved settings
		private void readFillerData(ref JointFillerData fillerData)
		{
			// base plate
			fillerData.dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
			// Every parameter falls back to a literal or a host default when the joint has no
			// saved value, so missing parameters never leave a field unset.
			fillerData.nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);
			fillerData.nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
			fillerData.nBaseProjEqual= (int)Utils.getJointParameter(m_joint,"BaseProjEqual",1);

			fillerData.dBaseProj1 = (double)Utils.getJointParameter(m_joint, "BaseProj1", 0.0);
			fillerData.dBaseProj2 = (double)Utils.getJointParameter(m_joint, "BaseProj2", 0.0);
			fillerData.dBaseProj3 = (double)Utils.getJointParameter(m_joint, "BaseProj3", 0.0);
			fillerData.dBaseProj4 = (double)Utils.getJointParameter(m_joint, "BaseProj4", 0.0);

			fillerData.dBaseLength = (double)Utils.getJointParameter(m_joint, "BaseLength", 100.0);
			fillerData.dBaseWidth = (double)Utils.getJointParameter(m_joint, "BaseWidth", 100.0);
			fillerData.dOffsetParallelWeb = (double)Utils.getJointParameter(m_joint, "OffsetParallelWeb", 0.0);
			fillerData.dOffsetParallelFlange = (double)Utils.getJointParameter(m_joint, "OffsetParallelFlange", 0.0);

			// With UseRealAnchor set to 1, the anchor defaults come from the anchor catalogue
			// entry named by AnchorDefaultKey; otherwise they come from the bolt settings group.
			int nUseRealAnchor = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);
			if (nUseRealAnchor == 1)
			{
				int nDefaultKey = AstorSettings.Instance.GetDefaultInt(407, "AnchorDefaultKey");
				string strType, strAssembly, strGrade;
				double dDia, dSecondValue;
				AstorSettings.Instance.GetAnchorDefaults(nDefaultKey, out strType, out strAssembly, out strGrade, out dDia, out dSecondValue);
				fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", dDia);
				fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", strType);
				fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", strGrade);
				fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", strAssembly);
			}
			else	// default values
			{
				fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter", AstorSettings.Instance.GetDefaultDouble(402, "Diameter"));
				fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType", AstorSettings.Instance.GetDefaultString(402, "Standard"));
				fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade", AstorSettings.Instance.GetDefaultString(402, "Material"));
				fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly", AstorSettings.Instance.GetDefaultString(402, "Set"));
			}
			fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);
			fillerData.dToleranceValue = (double)Utils.getJointParameter(m_joint, "ToleranceValue", AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance"));
			fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
			fillerData.dWasherThickness = (double)Utils.getJointParameter(m_joint, "WasherThickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.nColumnNumber = (int)Utils.getJointParameter(m_joint, "ColumnNumber", 2);
			double columnFlangeWidth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfB);
			// The default column spacing comes from the flange width through Utils.roundValueDown
			// with step 50, and the default row spacing from half the profile height through
			// Utils.roundValueUp with step 20.
			double columnFlangeDistanceBetweenFillets = Utils.roundValueDown(columnFlangeWidth, 50.0);
			fillerData.dColumnInterDist = (double)Utils.getJointParameter(m_joint, "ColumnInterDist", columnFlangeDistanceBetweenFillets);
			fillerData.dColumnOffset = (double)Utils.getJointParameter(m_joint, "ColumnOffset", 0.0);
			fillerData.nColumnGroup2 = (int)Utils.getJointParameter(m_joint, "ColumnGroup2", 0);
			fillerData.nColumn2Number = (int)Utils.getJointParameter(m_joint, "Column2Number", 0);
			fillerData.dColumn2Dist = (double)Utils.getJointParameter(m_joint, "Column2Dist", 75.0);
			fillerData.dColumn2InterDist = (double)Utils.getJointParameter(m_joint, "Column2InterDist", 75.0);
			fillerData.nRowNumber = (int)Utils.getJointParameter(m_joint, "RowNumber", 2);
			double columnWebDepth = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfH);
			double rowsDefaultOffsetFromFlange = Utils.roundValueUp(columnWebDepth / 2, 20.0);
			fillerData.dRowInterDist = (double)Utils.getJointParameter(m_joint, "RowInterDist", rowsDefaultOffsetFromFlange);
			fillerData.dRowOffset = (double)Utils.getJointParameter(m_joint, "RowOffset", 0.0);
			fillerData.nRowGroup2 = (int)Utils.getJointParameter(m_joint, "RowGroup2", 0);
			fillerData.nRow2Number = (int)Utils.getJointParameter(m_joint, "Row2Number", 0);
			fillerData.dRow2Dist = (double)Utils.getJointParameter(m_joint, "Row2Dist", 100.0);
			fillerData.dRow2InterDist = (double)Utils.getJointParameter(m_joint, "Row2InterDist", 75.0);
			fillerData.dWeldWebValue = (double)Utils.getJointParameter(m_joint, "WeldWebValue", 4.0);
			fillerData.nAllAround = (int)Utils.getJointParameter(m_joint, "AllAround", 0);
			fillerData.dWeldFlangeTopValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeTopValue", 4.0);
			fillerData.dWeldFlangeBottomValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeBottomValue", 4.0);
			fillerData.nCreateLevelingPlate = (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
			fillerData.dLevelingThickness = (double)Utils.getJointParameter(m_joint, "LevelingThickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.nShimNumber1 = (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
			fillerData.dShimThick1 = (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);
			fillerData.nShimNumber2 = (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
			fillerData.dShimThick2 = (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);
			fillerData.nShimNumber3 = (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
			fillerData.dShimThick3 = (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);
			fillerData.nShimNumber4 = (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
			fillerData.dShimThick4 = (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);
			// Stiffeners
			// Checking if fillet or chamfer by default
			double dfChamferSize;
			// The default inner corner size of the web stiffener follows the chamfer settings for
			// this profile; the other stiffener sizes default to fixed values.
			getDefaultChamferSize(out dfChamferSize, false);
			double dfThickOfWeb = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfTw);
			fillerData.nCreateWebStiffener = (int)Utils.getJointParameter(m_joint, "CreateWebStiffener", 0);
			fillerData.nWebStiffLocation = (int)Utils.getJointParameter(m_joint, "WebStiffLocation", 0);
			fillerData.dfWebStiffThick = (double)Utils.getJointParameter(m_joint, "WebStiffThick", dfThickOfWeb);
			fillerData.dfWebStiffWidth = (double)Utils.getJointParameter(m_joint, "WebStiffWidth", 50.0);
			fillerData.dfWebStiffHeight = (double)Utils.getJointParameter(m_joint, "WebStiffHeight", 100.0);
			fillerData.nWebStiffCornerFinishInside = (int)Utils.getJointParameter(m_joint, "WebStiffCornerFinishInside", 0);
			fillerData.dfWebStiffSizeInside = (double)Utils.getJointParameter(m_joint, "WebStiffSizeInside", dfChamferSize);
			fillerData.dfWebStiffOutsideChHeight = (double)Utils.getJointParameter(m_joint, "WebStiffOutsideChHeight", 0.0);
			fillerData.dfWebStiffOutsideChWidth = (double)Utils.getJointParameter(m_joint, "WebStiffOutsideChWidth", 0.0);
			fillerData.nCreateMiddleStiffener = (int)Utils.getJointParameter(m_joint, "CreateMiddleStiffener", 0);
			fillerData.dfMiddleStiffThick = (double)Utils.getJointParameter(m_joint, "MiddleStiffThick", dfThickOfWeb);
			fillerData.dfMiddleStiffWidth = (double)Utils.getJointParameter(m_joint, "MiddleStiffWidth", 50.0);
			fillerData.dfMiddleStiffHeight = (double)Utils.getJointParameter(m_joint, "MiddleStiffHeight", 0.0);
			fillerData.nMiddleStiffCornerFinishInside = (int)Utils.getJointParameter(m_joint, "MiddleStiffCornerFinishInside", 0);
			fillerData.dfMiddleStiffSizeInside = (double)Utils.getJointParameter(m_joint, "MiddleStiffSizeInside", 0.0);
			fillerData.dfMiddleStiffOutsideChHeight = (double)Utils.getJointParameter(m_joint, "MiddleStiffOutsideChHeight", 0.0);
			fillerData.dfMiddleStiffOutsideChWidth = (double)Utils.getJointParameter(m_joint, "MiddleStiffOutsideChWidth", 0.0);
			fillerData.nCreateOutsideStiffener = (int)Utils.getJointParameter(m_joint, "CreateOutsideStiffener", 0);
			fillerData.dfOutsideStiffThick = (double)Utils.getJointParameter(m_joint, "OutsideStiffThick", 0.0);
			fillerData.dfOutsideStiffLength = (double)Utils.getJointParameter(m_joint, "OutsideStiffLength", 0.0);
			fillerData.dfOutsideStiffHeight = (double)Utils.getJointParameter(m_joint, "OutsideStiffHeight", 0.0);
			fillerData.nCreateFlangeStiffener = (int)Utils.getJointParameter(m_joint, "CreateFlangeStiffener", 0);
			fillerData.dfFlangeStiffThick = (double)Utils.getJointParameter(m_joint, "FlangeStiffThick", 0.0);
			fillerData.dfFlangeStiffWidth = (double)Utils.getJointParameter(m_joint, "FlangeStiffWidth", 0.0);
			fillerData.dfFlangeStiffHeight = (double)Utils.getJointParameter(m_joint, "FlangeStiffHeight", 0.0);
			fillerData.nFlangeStiffCornerFinishInside = (int)Utils.getJointParameter(m_joint, "FlangeStiffCornerFinishInside", 0);
			fillerData.dfFlangeStiffSizeInside = (double)Utils.getJointParameter(m_joint, "FlangeStiffSizeInside", 0.0);
			fillerData.dfFlangeStiffOutsideChHeight = (double)Utils.getJointParameter(m_joint, "FlangeStiffOutsideChHeight", 0.0);
			fillerData.dfFlangeStiffOutsideChWidth = (double)Utils.getJointParameter(m_joint, "FlangeStiffOutsideChWidth", 0.0);
			fillerData.dOrigX = (double)Utils.getJointParameter(m_joint, "OrigX", 0.0);
			fillerData.dOrigY = (double)Utils.getJointParameter(m_joint, "OrigY", 0.0);
			fillerData.dOrigZ = (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);
			fillerData.dNormX = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
			fillerData.dNormY = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
			// NormZ defaults to 1, unlike the other normal components, which default to 0.
			fillerData.dNormZ = (double)Utils.getJointParameter(m_joint, "NormZ", 1.0);
		}

		// to get indexes of rows which represent the extent of the column flange
		private void getColumnFlangeIndexes(RectangularBoltPattern BoltPattern, out ArrayList ColumnFlangeList)
		{
			// Returns two row indices around the part of the pattern that falls within the profile
			// height below the top offset. Example: distances 30, 60, 240, 60, 30 with top offset
			// 60 and height 300 give nStart 1 and nEnd 1, so the list is [1, 3].
			ColumnFlangeList = new ArrayList();
			double dSection = 0;
			int nStart = 0, nEnd = 0;
			double dfSizeTfc = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kdfH);
			// Determining rows in the portion of web (start)
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
				dSection += BoltPattern.IntermedDistRows[i];
				if (dSection >= m_dSecTopOffset)
					break;
				nStart++;
			}
			// Determining rows in the portion of web (end)
			dSection = 0;
			// The last edge distance is left out, and every running position beyond top offset
			// plus height adds one to nEnd.
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length - 1; i++)
			{
				dSection += BoltPattern.IntermedDistRows[i];
				if (dSection > m_dSecTopOffset + dfSizeTfc)
					nEnd++;
			}
			ColumnFlangeList.Add(nStart);
			ColumnFlangeList.Add(BoltPattern.IntermedDistRows.Length - 1 - nEnd);
		}

		private bool areBolts(JointFillerData fillerData)
		{
			// True when at least one column group and at least one row group are both non-empty;
			// the nine flags below cover every pairing of the first group and the two second-group
			// sides. Example: no first-group columns, one second-group column on both sides and
			// two rows gives true.
			bool bBolts = false;
			bool bUpMiddleGroup1Up = false;
			bool bUpMiddleGroup2Up = false, bUpMiddleGroup2Down = false;
			bool bMiddleLeftGroup2Up = false, bMiddleLeftGroup2Down = false;
			bool bMiddleRightGroup1Up = false, bMiddleRightGroup1Down = false;
			bool bMiddleRightGroup2Up = false, bMiddleRightGroup2Down = false;
			bool bColumnGroup2Yes = false, bColumnGroup2No = false;
			bool bRowGroup2Yes = false, bRowGroup2No = false;
			if (1 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
			{
				if (fillerData.nColumn2Number != 0)
					bColumnGroup2Yes = true;
			}
			if (2 == fillerData.nColumnGroup2 || 3 == fillerData.nColumnGroup2)
			{
				if (fillerData.nColumn2Number != 0)
					bColumnGroup2No = true;
			}
			if (1 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
			{
				if (fillerData.nRow2Number != 0)
					bRowGroup2Yes = true;
			}
			if (2 == fillerData.nRowGroup2 || 3 == fillerData.nRowGroup2)
			{
				if (fillerData.nRow2Number != 0)
					bRowGroup2No = true;
			}
			if (fillerData.nColumnNumber != 0 && fillerData.nRowNumber != 0)
				bUpMiddleGroup1Up = true;
			if (bColumnGroup2Yes && fillerData.nRowNumber != 0)
				bUpMiddleGroup2Up = true;
			if (bColumnGroup2No && fillerData.nRowNumber != 0)
				bUpMiddleGroup2Down = true;
			if (fillerData.nColumnNumber != 0)
			{
				if (bRowGroup2Yes)
					bMiddleLeftGroup2Up = true;
			}
			if (fillerData.nColumnNumber != 0)
			{
				if (bRowGroup2No)
					bMiddleLeftGroup2Down = true;
			}
			if (bColumnGroup2Yes)
			{
				if (bRowGroup2Yes)
					bMiddleRightGroup2Up = true;
			}
			if (bColumnGroup2No)
			{
				if (bRowGroup2Yes)
					bMiddleRightGroup1Up = true;
			}
			if (bColumnGroup2Yes)
			{
				if (bRowGroup2No)
					bMiddleRightGroup2Down = true;
			}
			if (bColumnGroup2No)
			{
				if (bRowGroup2No)
					bMiddleRightGroup1Down = true;
			}
			// Any single pairing is enough to make the pattern count as having bolts.
			if (bUpMiddleGroup1Up || bUpMiddleGroup2Up || bUpMiddleGroup2Down || bMiddleLeftGroup2Up || bMiddleLeftGroup2Down ||
				bMiddleRightGroup2Up || bMiddleRightGroup1Up || bMiddleRightGroup2Down || bMiddleRightGroup1Down)
				bBolts = true;
			return bBolts;
		}

		// Default chamfer size
		private void getDefaultChamferSize(out double dfChamferSize, bool bCornerFinish)
		{
			// Returns the default corner size from settings, with separate keys for U sections and
			// other profiles and for chamfer or fillet; the calculation mode may replace it with
			// the root radius or a multiple of the increment.
			IProfType cProfileType = (m_joint.InputObjects[0] as IBeam).getProfType();
			double dRadius = cProfileType.getGeometricalData(eProfCommonData.kdfR);
			string strSectClass, strGeom, strShape;
			cProfileType.getSectionClass(out strSectClass, out strGeom, out strShape);
			
			int nDefaultChamfer = 0;
			double dDefaultChamferIncr = 0;
			if (strSectClass == "U")
			{
				if (!bCornerFinish)
				{
					nDefaultChamfer = AstorSettings.Instance.GetDefaultInt(0, "StiffenerChamferCalcU");
					dfChamferSize = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerChamferValueU");
					dDefaultChamferIncr = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerChamferIncrU");
				}
				else
				{
					nDefaultChamfer = AstorSettings.Instance.GetDefaultInt(0, "StiffenerFilletCalcU");
					dfChamferSize = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFilletValueU");
					dDefaultChamferIncr = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFilletIncrU");
				}
			}
			else // in case of web corner
			{
				if (!bCornerFinish)
				{
					nDefaultChamfer = AstorSettings.Instance.GetDefaultInt(0, "StiffenerChamferCalcI");
					dfChamferSize = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerChamferValueI");
					dDefaultChamferIncr = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerChamferIncrI");
				}
				else
				{
					nDefaultChamfer = AstorSettings.Instance.GetDefaultInt(0, "StiffenerFilletCalcI");
					dfChamferSize = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFilletValueI");
					dDefaultChamferIncr = AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFilletIncrI");
				}
			}
			int nIncrementalChamferSize;
			// Mode 0 keeps the settings value; mode 1 uses the root radius when it is positive.
			switch (nDefaultChamfer)
			{
				case 0:	// NO
					break;
				case 1:	// Root radius of the profile
					if (dRadius > 0)
						dfChamferSize = dRadius;
					break;
				case 2:	// Incremental size
					if (dRadius <= 0)
						break;
					if (Math.Abs(dDefaultChamferIncr) < 1e-6)
						return;
					// Mode 2 rounds up to the next multiple of the increment. Radius 12 with step
					// 5 gives floor(17/5) = 3, so 15; radius 10 with step 5 is an exact multiple
					// and keeps the settings value. A zero step or a non-positive radius also
					// keeps it.
					nIncrementalChamferSize = (int)Math.Floor((dRadius + dDefaultChamferIncr) / dDefaultChamferIncr);
					if (Math.Abs((nIncrementalChamferSize - 1) * dDefaultChamferIncr - dRadius) < 1e-6)
						break;
					dfChamferSize = nIncrementalChamferSize * dDefaultChamferIncr;
					break;
			}
		}
	}
}
