/*
 * Checks a two-beam splice joint with flange and web cover plates, bolted or welded, against a set
 * of load cases, and writes the results as text and detailed reports. The host assigns Joint, then
 * calls CheckJoint. CheckJoint reads every joint parameter into one JointFillerData snapshot and
 * builds six rectangular bolt patterns from it. For each load case it then runs the flange and web
 * checks that the splice type and connection types select, OR-ing each result into one
 * eJointStatus. All checks share the joint, the material fields, the per-case force arrays m_dfM,
 * m_dfN and m_dfV, and the weld list that feeds the report summary.
 */
namespace EC3JointDesign
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	using AstSTEELAUTOMATIONLib;

	using DotNetRoots;
	using DotNetRoots.DatabaseAccess;
	using DatabaseAccess = DotNetRoots.DatabaseAccess;

	[ComVisible(true), Guid("E6A99AAB-99C2-441d-8588-F379DFC0934D")]
	public partial class SpliceJointDesign: INodeStressAppModule, INodeStressAppModuleExtension
	{
		/// <summary>
		/// Sets the defaults that apply until settings are loaded. The hole tolerance starts at 0,
		/// so every hole built by the bolt-pattern methods is exactly the bolt diameter. The
		/// friction coefficient starts at 0.5. The weld list is created here because the weld
		/// checks add to it without testing it for null.
		/// </summary>
		public SpliceJointDesign()
		{
			m_DesignSystem = DesignSystem.Metric;
			m_nRecalculateSimpleMaxTorsor = 0;
			m_BoltThreadCondition = eBoltThreadCondition.Threaded;

			m_DetailedReportFormat = eDetailedReportFormat.RTF;
			m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
			m_StandardEN = eStandardEN.EN_10025;

			m_BoltsOption = eBoltsOption.Normal;

			m_DisplayOptions = AstDocReport.eDisplayOptions.MATHML;

			m_dFrictionCoefficient = 0.5;

			// The bolt-pattern builders add this to the bolt diameter for each hole size. With 0
			// and a 20 bolt, the holes are 20 × 20.
			m_dfHoleTolerance = 0;

			// Filled by the weld checks, one entry per weld and only on load case 0, then printed
			// once by addWeldsThickness at the end of CheckJoint.
			m_WeldsThickness = new List<WeldInfo>();
		}

		/// <summary>
		/// The finalizer has an empty body, so it releases nothing. Dialog pages are released only
		/// through FreeUserPages and FreeUserTorsorsPage.
		/// </summary>
		~SpliceJointDesign()
		{
		}

		#region INodeStressAppModule
		/// <summary>
		/// Holds the host joint. Every check reads input objects, units, parameters and output file
		/// names through it, so it must be set before CheckJoint, GetLastReportFilename or any of
		/// the page methods are called.
		/// </summary>
		public StressModuleJoint Joint
		{
			get { return m_joint; }
			set { m_joint = value; }
		}

		public string ModuleName
		{
			get { return "EC3 Design"; }
		}

		/// <summary>
		/// The setter discards its value, and the getter returns the same constant string whatever
		/// was assigned.
		/// </summary>
		public string Standard
		{
			set { }
			get { return "Standard"; }
		}

		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Export is not supported. The method reports invalid data, which matches
		/// GetProcessingModes returning false for export.
		/// </summary>
		public eJointStatus ExportJoint()
		{
			return eJointStatus.kJointDataInvalid;
		}

		/// <summary>
		/// Disposes the pages created by GetUserPages and GetUserSettingsPages. Each field is
		/// nulled after disposal, so a second call does nothing. The simple torsors page is freed
		/// separately by FreeUserTorsorsPage.
		/// </summary>
		public void FreeUserPages()
		{
			if (m_pTorsorsPage != null) {
				m_pTorsorsPage.Dispose();
				m_pTorsorsPage = null;
			}

			if (m_SettingsPage != null) {
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}

		/// <summary>
		/// Counterpart of GetUserTorsorsPage. It disposes that page only if it exists and clears
		/// the reference.
		/// </summary>
		public void FreeUserTorsorsPage()
		{
			if (m_SimpleTorsorsPage != null) {
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

		/// <summary>
		/// Always succeeds. It writes the fixed feature name into the ref argument.
		/// </summary>
		public bool GetFeatureName(ref string FeatureName)
		{
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}

		public void InvalidFeature(int reserved)
		{
		}

		/// <summary>
		/// Empty export and import names go with the import and export modes that
		/// GetProcessingModes reports as unavailable.
		/// </summary>
		public string GetExportName()
		{
			return "";
		}

		public string GetImportName()
		{
			return "";
		}

		/// <summary>
		/// Builds the path of the report that the last check wrote. The quick report is the .txt
		/// file. For the detailed report it reads the joint's ReportFormat value, falling back to
		/// the JointDesignReportFormat setting and then to 0. The same value is also stored in
		/// m_DetailedReportFormat, so calling this method changes the format that the next
		/// CheckJoint writes.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename) {
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			} else {
				// Value 0 means RTF and any other value means HTML. For example, 1 or 2 both give
				// a path ending in ".html".
				int detailedReportFormat = (int)(int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
				if (detailedReportFormat == 0) {
					m_DetailedReportFormat = eDetailedReportFormat.RTF;
					return m_joint.GetModuleOutputFileName(this) + ".rtf";
				} else {
					m_DetailedReportFormat = eDetailedReportFormat.HTML;
					return m_joint.GetModuleOutputFileName(this) + ".html";
				}
			}
		}

		/// <summary>
		/// Only checking and load-case use are offered. Presizing, import and export are reported
		/// unavailable, matching the stub methods that return kJointDataInvalid.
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
		/// Creates the torsors dialog, binds it to this module, and hands its window handle to the
		/// host as a rule page with the numeric title 88136. The dialog object is kept in
		/// m_pTorsorsPage so FreeUserPages can dispose it later.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			m_pTorsorsPage = new TorsorsDlg(true);
			m_pTorsorsPage.setJoint(this);

			RulePage pKTorsorsPage = m_joint.CreateRulePage();
			pKTorsorsPage.title = 88136;
			// The host page stores the handle as an int, so the IntPtr is converted with ToInt32.
			pKTorsorsPage.hWnd = m_pTorsorsPage.Handle.ToInt32();
			pagesRet.Add(pKTorsorsPage);
		}

		/// <summary>
		/// Works like GetUserPages, but for the settings sheet. The same number, 88140, is used for
		/// both the sheet prompt and the page title.
		/// </summary>
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140;

			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);

			RulePage pKGeneralPage = m_joint.CreateRulePage();
			pKGeneralPage.title = 88140;
			pKGeneralPage.hWnd = m_SettingsPage.Handle.ToInt32();
			pagesSettingsRet.Add(pKGeneralPage);
		}

		/// <summary>
		/// Unlike the other page methods, this one fills the page object the host supplies instead
		/// of adding a new page to an array.
		/// </summary>
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
		}

		public eJointStatus ImportJoint()
		{
			return eJointStatus.kJointDataInvalid;
		}

		/// <summary>
		/// Runs the full design check. It requires exactly two input objects: index 0 is the first
		/// (left) beam and index 1 the second (right) beam. It then builds the report header, reads
		/// parameters, and loops over the load cases. Each element check returns an eJointStatus
		/// that is OR-ed into jStatus, so a failure in any case stays set for the final conclusion.
		/// The reports are written to the module's output file name with .txt and either .rtf or
		/// .html extensions.
		/// </summary>
		public eJointStatus CheckJoint()
		{
			// With any other number of input objects the joint is rejected before any report or
			// file is produced.
			eJointStatus jStatus = eJointStatus.kJointDataInvalid;
			if ((int)m_joint.InputObjects.Count != 2)
				return jStatus;

			// Starts at kAlreadyChecked. Because the results are merged with |=, a kCheckFailed
			// merged in from any check cannot be cleared by a later pass.
			jStatus = eJointStatus.kAlreadyChecked;

			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["SpliceJoint_ReportTitle"];

		    bool dataFound;
		    // Settings are loaded here, before any check reads the materials, options or per-case
		    // force arrays. The dataFound result is not used afterwards.
		    setDefaultValues(true, out dataFound);

			// GenericString returns this field. Every formatted report line in the checks depends
			// on this assignment happening before the case loop.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["SpliceJoint_ReportTitle"] + " " + Prompts.Instance["Description"]);

			// Lists the connected beams in the report, using two labels read from the database by
			// number.
			EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
			EC3Utils.addForcesAtEdges();
			EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
			EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3SpliceJoint_NSAModule");

			// The struct is filled in place by readFillerData. It is then passed by ref into every
			// check, so all elements of one run see the same parameter snapshot.
			JointFillerData fillerData = new JointFillerData();
			readFillerData(ref fillerData);

			// These zero-sized patterns are replaced straight away: each builder below assigns its
			// out parameter with a newly built pattern.
			RectangularBoltPattern BoltPatternWebRight = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			RectangularBoltPattern BoltPatternWebLeft = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			RectangularBoltPattern BoltPatternFlangeRightTop = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			RectangularBoltPattern BoltPatternFlangeLeftTop = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			RectangularBoltPattern BoltPatternFlangeRightBottom = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			RectangularBoltPattern BoltPatternFlangeLeftBottom = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0, 0);
			// Right means the second beam (input 1) and left means the first beam (input 0). Each
			// flange side gets its own pattern because the number of bolts along the beam and the
			// pitch can differ per beam.
			getBoltPatternOnRightTopFlange(fillerData, out BoltPatternFlangeRightTop);
			getBoltPatternOnLeftTopFlange(fillerData, out BoltPatternFlangeLeftTop);
			getBoltPatternOnRightBottomFlange(fillerData, out BoltPatternFlangeRightBottom);
			getBoltPatternOnLeftBottomFlange(fillerData, out BoltPatternFlangeLeftBottom);
			getBoltPatternOnWebRight(fillerData, out BoltPatternWebRight);
			getBoltPatternOnWebLeft(fillerData, out BoltPatternWebLeft);

			// One pass per load case. The nCase index is used for m_dfM, m_dfN and m_dfV, so those
			// arrays must be at least as long as m_sCaseName.
			for (int nCase = 0; nCase < m_sCaseName.Length; nCase++) {
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nCase]));

				// Splice type decides which parts are checked. Types 1, 3 and 4 check the top
				// flange. Types 1, 3 and 5 check the bottom flange. Every type except 3 checks the
				// web. With the default 0, only the web is checked.
				if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 4) {

					// Flange connection type per side: 1 or 3 welds the right plate and 2 or 3
					// welds the left plate; otherwise that side is bolted. So 0 bolts both sides,
					// 1 welds right only, 2 welds left only, and 3 welds both.
					if (fillerData.nFlangePlateConnectionTypeTop == 1 || fillerData.nFlangePlateConnectionTypeTop == 3) {
						jStatus |= checkWeldsOnFlange(Report, BoltPatternFlangeRightTop, ref fillerData, nCase, true, true);
					} else {
						jStatus |= checkBoltsOnFlange(Report, BoltPatternFlangeRightTop, ref fillerData, nCase, true, true);
					}

					if (fillerData.nFlangePlateConnectionTypeTop == 2 || fillerData.nFlangePlateConnectionTypeTop == 3) {
						jStatus |= checkWeldsOnFlange(Report, BoltPatternFlangeLeftTop, ref fillerData, nCase, true, false);
					} else {
						jStatus |= checkBoltsOnFlange(Report, BoltPatternFlangeLeftTop, ref fillerData, nCase, true, false);
					}
				}

				// The bottom flange uses its own connection type, with the same coding as the top:
				// 1 or 3 welds right, 2 or 3 welds left.
				if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 5) {
					if (fillerData.nFlangePlateConnectionTypeBottom == 1 || fillerData.nFlangePlateConnectionTypeBottom == 3) {
						jStatus |= checkWeldsOnFlange(Report, BoltPatternFlangeRightBottom, ref fillerData, nCase, false, true);
					} else {
						jStatus |= checkBoltsOnFlange(Report, BoltPatternFlangeRightBottom, ref fillerData, nCase, false, true);
					}

					if (fillerData.nFlangePlateConnectionTypeBottom == 2 || fillerData.nFlangePlateConnectionTypeBottom == 3) {
						jStatus |= checkWeldsOnFlange(Report, BoltPatternFlangeLeftBottom, ref fillerData, nCase, false, false);
					} else {
						jStatus |= checkBoltsOnFlange(Report, BoltPatternFlangeLeftBottom, ref fillerData, nCase, false, false);
					}
				}

				// Web connection type: 0 bolts both sides, 1 welds the right and bolts the left, 2
				// bolts the right and welds the left, and 3 or any higher value welds both.
				if (fillerData.nTypeOfSplice != 3) {
					if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 2) {
						jStatus |= checkBoltsOnWeb(Report, BoltPatternWebRight, ref fillerData, nCase, true);
					} else {
						jStatus |= checkWeldsOnWeb(Report, BoltPatternWebRight, ref fillerData, nCase, true);
					}

					if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 1) {
						jStatus |= checkBoltsOnWeb(Report, BoltPatternWebLeft, ref fillerData, nCase, false);
					} else {
						jStatus |= checkWeldsOnWeb(Report, BoltPatternWebLeft, ref fillerData, nCase, false);
					}
				}
			}

			// The capacity summary, weld sizes and conclusion come after the loop, so they reflect
			// every load case. The conclusion receives the OR-ed status.
			Utils.SetParametersConnectionCapacity(m_joint, this, Report);
			// Each weld check added its entry only for load case 0, so the list holds each weld
			// once however many cases ran.
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addConclusion(Report, jStatus);

			// Display the formlulae in the report
			Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);

			// The enum's zero value gives the conclusion report and any other value gives the
			// short report. Both are written to the same .txt path that GetLastReportFilename
			// returns for the quick report.
			if (m_ConclusionReportFormat == 0) {
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			} else {
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}

			// The format here is whatever m_DetailedReportFormat holds at this point. The
			// constructor sets RTF, and GetLastReportFilename may have changed it.
			if (m_DetailedReportFormat == eDetailedReportFormat.RTF) {
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			} else {
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
			}

			return jStatus;
		}

		public eJointStatus PresizeJoint()
		{
			return eJointStatus.kJointDataInvalid;
		}
		#endregion

		#region INodeStressAppModuleExtension
		/// <summary>
		/// Stored and returned unchanged. The constructor starts it at 0, and nothing in the checks
		/// reads it.
		/// </summary>
		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}
		#endregion

		#region Private methods

		private UnitFormattableString m_UnitFormattableString;
		/// <summary>
		/// Short name used in the report calls for the unit-aware formatter that CheckJoint
		/// creates.
		/// </summary>
		private UnitFormattableString GenericString
		{
			get { return m_UnitFormattableString; }
		}

		/// <summary>
		/// Flat snapshot of every joint parameter the checks need, filled by readFillerData.
		/// "1stBeam" fields belong to the left side (input object 0) and "2ndBeam" fields to the
		/// right side (input object 1). "Top" and "Bottom" fields belong to the upper and lower
		/// flange plates.
		/// </summary>
		private struct JointFillerData {
			/// <summary>
			/// Selects the checked parts in CheckJoint: 1 checks both flanges and the web, 3 both
			/// flanges only, 4 the top flange and web, 5 the bottom flange and web, and other
			/// values the web only.
			/// </summary>
			public int nTypeOfSplice;

			//Web
			public double dDistWebPlateFromTop;

			public double dLengthWebPlate1stBeam;
			public double dLengthWebPlate2ndBeam;
			public double dWidthWebPlate;
			public double dThicknessWebPlate;

			/// <summary>
			/// 0 bolts both sides of the web plate. 1 welds the right side, 2 welds the left side,
			/// and 3 welds both.
			/// </summary>
			public int nWebPlateConnectionType;

			//Beams
			public int nWebPlateSide;
			/// <summary>
			/// Values 2 and 3 take dDistWebPlateFromTop as measured from the top. Other values
			/// centre the bolt group on the section height and add the distance as an offset.
			/// </summary>
			public int nWebPlateAlignment;
			/// <summary>
			/// 1 means dDistWebPlateFromTop locates the top bolt axis. Any other value means it
			/// locates the plate edge, and the bolt edge distance is added.
			/// </summary>
			public int nDistanceRelation;

			//Bolts
			public double dWebBoltsEdgeDist1stBeam;
			public double dWebBoltsIntermDist1stBeam;
			public double dWebBoltsPlaneDist1stBeam;
			public double dWebBoltsEdgeDistFromEdges;
			public double dWebBoltsIntermDist;
			public double dWebBoltsEdgeDist2ndBeam;
			public double dWebBoltsIntermDist2ndBeam;
			public double dWebBoltsPlaneDist2ndBeam;
			public double dWebBoltsDiameter;
			public string sWebBoltsStandard;
			public string sWebBoltsMaterial;
			public string sWebBoltsSet;
			public int nWebBoltsNoCols1stBeam;
			public int nWebBoltsNoRows;
			public int nWebBoltsNoCols2ndBeam;

			public double dFlangeBoltsEdgeDist1stBeamTop;
			public double dFlangeBoltsIntermDist1stBeamTop;
			public double dFlangeBoltsPlaneDist1stBeamTop;
			public double dFlangeBoltsEdgeDistFromEdgesTop;
			public double dFlangeBoltsIntermDistTop;
			public double dFlangeBoltsGaugeDistTop;
			public double dFlangeBoltsEdgeDist2ndBeamTop;
			public double dFlangeBoltsIntermDist2ndBeamTop;
			public double dFlangeBoltsPlaneDist2ndBeamTop;
			public double dFlangeBoltsDiameterTop;
			public string sFlangeBoltsStandardTop;
			public string sFlangeBoltsMaterialTop;
			public string sFlangeBoltsSetTop;
			public int nFlangeBoltsNoCols1stBeamTop;
			public int nFlangeBoltsNoCols2ndBeamTop;
			public int nFlangeBoltsNoRowsTop;

			public double dFlangeBoltsEdgeDist1stBeamBottom;
			public double dFlangeBoltsIntermDist1stBeamBottom;
			public double dFlangeBoltsPlaneDist1stBeamBottom;
			public double dFlangeBoltsEdgeDistFromEdgesBottom;
			public double dFlangeBoltsIntermDistBottom;
			public double dFlangeBoltsGaugeDistBottom;
			public double dFlangeBoltsEdgeDist2ndBeamBottom;
			public double dFlangeBoltsIntermDist2ndBeamBottom;
			public double dFlangeBoltsPlaneDist2ndBeamBottom;
			public double dFlangeBoltsDiameterBottom;
			public string sFlangeBoltsStandardBottom;
			public string sFlangeBoltsMaterialBottom;
			public string sFlangeBoltsSetBottom;
			public int nFlangeBoltsNoCols1stBeamBottom;
			public int nFlangeBoltsNoCols2ndBeamBottom;
			public int nFlangeBoltsNoRowsBottom;

			//Plates
			public double dFlangePlateThicknessTop;
			public double dFlangePlateThicknessBottom;
			public double dFlangePlateWidthTop;
			public double dFlangePlateWidthBottom;
			public double dFlangePlateDistFromEdgeTop;
			public double dFlangePlateDistFromEdgeBottom;
			/// <summary>
			/// When 1, Calculate_dFvRd may apply the reinforcement-plate factor.
			/// </summary>
			public int nWebReinforcedPlate;
			/// <summary>
			/// When 1, the flange bolts get two shear and friction planes, and the inner plates'
			/// areas, thicknesses and materials enter the net-area, block-tearing and weld
			/// calculations.
			/// </summary>
			public int nCreateInnerPlates;
			public double dInnerPlatesThicknessTop;
			public double dInnerPlatesThicknessBottom;
			public double dInnerPlatesWidthTop;
			public double dInnerPlatesWidthBottom;
			public double dInnerPlatesDistFromEdgeTop;
			public double dInnerPlatesDistFromEdgeBottom;
			public double dInnerPlatesDistFromEdge1stBeamTop;
			public double dInnerPlatesDistFromEdge2ndBeamTop;
			public double dInnerPlatesDistFromEdge1stBeamBottom;
			public double dInnerPlatesDistFromEdge2ndBeamBottom;
			/// <summary>
			/// Coding of the flange connection types is described in CheckJoint: 1 welds right, 2
			/// welds left, 3 welds both, 0 bolts both.
			/// </summary>
			public int nFlangePlateConnectionTypeTop;
			public int nFlangePlateConnectionTypeBottom;
			public double dWeldsWebPlate1stBeam;
			public double dWeldsWebPlate2ndBeam;
			public double dWeldsTopFlangePlate1stBeam;
			public double dWeldsTopFlangePlate2ndBeam;
			public double dWeldsBottomFlangePlate1stBeam;
			public double dWeldsBottomFlangePlate2ndBeam;
			public double dFlangePlateLength1stBeamTop;
			public double dFlangePlateLength2ndBeamTop;
			public double dFlangePlateLength1stBeamBottom;
			public double dFlangePlateLength2ndBeamBottom;
			public double dInnerPlatesLengthTop;
			public double dInnerPlatesLengthBottom;

			//Plates - Miscellaneous
			public double dGapTo1stBeam;
			public double dGapTo2ndBeam;

			/// <summary>
			/// Stagger settings per beam and element. On flanges, values 1 and 2 remove nh/2 bolts
			/// from the count. On webs, CalculateBoltsNumber applies its own rule.
			/// </summary>
			public int nZigZagWebBeam1;
			public int nZigZagWebBeam2;
			public int nZigZagFlangeTopBeam1;
			public int nZigZagFlangeTopBeam2;
			public int nZigZagFlangeDownBeam1;
			public int nZigZagFlangeDownBeam2;
		};

		/// <summary>
		/// Reads each parameter from the joint with a fallback default. Bolt standard, material and
		/// set come from settings group 401, and web plate thickness from group 300. Several
		/// defaults are derived from values read earlier in this method, so the order of the reads
		/// matters.
		/// </summary>
		void readFillerData(ref JointFillerData fillerData)
		{
			fillerData.sWebBoltsStandard = (string)Utils.getJointParameter(m_joint, "WebBoltsStandard", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Norm"));
			fillerData.sWebBoltsMaterial = (string)Utils.getJointParameter(m_joint, "WebBoltsMaterial", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Material"));
			fillerData.sWebBoltsSet = (string)Utils.getJointParameter(m_joint, "WebBoltsSet", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
			fillerData.dWebBoltsDiameter = (double)Utils.getJointParameter(m_joint, "WebBoltsDiameter", DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
			// The spacing defaults scale with the diameter read just above. For a 20 mm bolt, edge
			// and plane distances default to 40 and intermediate spacings to 60.
			fillerData.dWebBoltsEdgeDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsIntermDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist1stBeam", 3 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsPlaneDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsPlaneDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsEdgeDistFromEdges = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDistFromEdges", 2 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsIntermDist = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist", 3 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsEdgeDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsIntermDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist2ndBeam", 3 * fillerData.dWebBoltsDiameter);
			fillerData.dWebBoltsPlaneDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsPlaneDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
			// Web bolts default to a 2 × 2 group on each beam.
			fillerData.nWebBoltsNoCols1stBeam = (int)Utils.getJointParameter(m_joint, "WebBoltsNoCols1stBeam", 2);
			fillerData.nWebBoltsNoRows = (int)Utils.getJointParameter(m_joint, "WebBoltsNoRows", 2);
			fillerData.nWebBoltsNoCols2ndBeam = (int)Utils.getJointParameter(m_joint, "WebBoltsNoCols2ndBeam", 2);
			fillerData.dDistWebPlateFromTop = (double)Utils.getJointParameter(m_joint, "DistWebPlateFromTop", 0);
			fillerData.dLengthWebPlate1stBeam = (double)Utils.getJointParameter(m_joint, "LengthWebPlate1stBeam", 0);
			fillerData.dLengthWebPlate2ndBeam = (double)Utils.getJointParameter(m_joint, "LengthWebPlate2ndBeam", 0);
			fillerData.dWidthWebPlate = (double)Utils.getJointParameter(m_joint, "WidthWebPlate", 0);
			// Must be read before the flange plate lines below, because flange plate thickness and
			// width fall back to this value.
			fillerData.dThicknessWebPlate = (double)Utils.getJointParameter(m_joint, "ThicknessWebPlate", DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
			fillerData.nWebPlateConnectionType = (int)Utils.getJointParameter(m_joint, "WebPlateConnectionType", 0);
			fillerData.nWebPlateSide = (int)Utils.getJointParameter(m_joint, "WebPlateSide", 0);
			fillerData.nWebPlateAlignment = (int)Utils.getJointParameter(m_joint, "WebPlateAlignment", 0);
			fillerData.nDistanceRelation = (int)Utils.getJointParameter(m_joint, "DistanceRelation", 0);
			fillerData.sFlangeBoltsStandardTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsStandardTop", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Norm"));
			fillerData.sFlangeBoltsMaterialTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsMaterialTop", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Material"));
			fillerData.sFlangeBoltsSetTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsSetTop", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
			fillerData.dFlangeBoltsDiameterTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsDiameterTop", DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
			fillerData.nFlangeBoltsNoCols1stBeamTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamTop", 2);
			fillerData.nFlangeBoltsNoCols2ndBeamTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamTop", 2);
			// Flange bolts default to one row on each side of the web, which the pattern builders
			// mirror into two bolts across.
			fillerData.nFlangeBoltsNoRowsTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsTop", 1);
			fillerData.dFlangeBoltsEdgeDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsIntermDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist1stBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsPlaneDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsEdgeDistFromEdgesTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDistFromEdgesTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsIntermDistTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDistTop", 3 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsGaugeDistTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsGaugeDistTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsEdgeDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsIntermDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist2ndBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.dFlangeBoltsPlaneDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
			fillerData.sFlangeBoltsStandardBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsStandardBottom", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Norm"));
			fillerData.sFlangeBoltsMaterialBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsMaterialBottom", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Material"));
			fillerData.sFlangeBoltsSetBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsSetBottom", DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
			fillerData.dFlangeBoltsDiameterBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsDiameterBottom", DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
			fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamBottom", 2);
			fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamBottom", 2);
			fillerData.nFlangeBoltsNoRowsBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsBottom", 1);
			fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamBottom", 2);
			fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamBottom", 2);
			fillerData.nFlangeBoltsNoRowsBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsBottom", 1);
			fillerData.dFlangeBoltsEdgeDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsIntermDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist1stBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsPlaneDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsEdgeDistFromEdgesBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDistFromEdgesBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsIntermDistBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDistBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsGaugeDistBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsGaugeDistBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsEdgeDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsIntermDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist2ndBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
			fillerData.dFlangeBoltsPlaneDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
			// Defaults to the web plate thickness read earlier. Flange plate width uses the same
			// fallback.
			fillerData.dFlangePlateThicknessTop = (double)Utils.getJointParameter(m_joint, "FlangePlateThicknessTop", fillerData.dThicknessWebPlate);
			fillerData.dFlangePlateThicknessBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateThicknessBottom", fillerData.dThicknessWebPlate);
			fillerData.dFlangePlateWidthTop = (double)Utils.getJointParameter(m_joint, "FlangePlateWidthTop", fillerData.dThicknessWebPlate);
			fillerData.dFlangePlateWidthBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateWidthBottom", fillerData.dThicknessWebPlate);
			fillerData.nWebReinforcedPlate = (int)Utils.getJointParameter(m_joint, "WebReinforcedPlate", 0);
			fillerData.nCreateInnerPlates = (int)Utils.getJointParameter(m_joint, "CreateInnerPlates", 0);
			fillerData.dInnerPlatesThicknessTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesThicknessTop", 0);
			fillerData.dInnerPlatesThicknessBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesThicknessBottom", 0);
			fillerData.dInnerPlatesWidthTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesWidthTop", 0);
			fillerData.dInnerPlatesWidthBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesWidthBottom", 0);
			fillerData.dInnerPlatesDistFromEdgeTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdgeTop", 0);
			fillerData.dInnerPlatesDistFromEdgeBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdgeBottom", 0);
			fillerData.dInnerPlatesDistFromEdge1stBeamTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge1stBeamTop", 0);
			fillerData.dInnerPlatesDistFromEdge2ndBeamTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge2ndBeamTop", 0);
			fillerData.dInnerPlatesDistFromEdge1stBeamBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge1stBeamBottom", 0);
			fillerData.dInnerPlatesDistFromEdge2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge2ndBeamBottom", 0);
			fillerData.nWebPlateConnectionType = (int)Utils.getJointParameter(m_joint, "WebPlateConnectionType", 0);
			fillerData.nFlangePlateConnectionTypeTop = (int)Utils.getJointParameter(m_joint, "FlangePlateConnectionTypeTop", 0);
			fillerData.nFlangePlateConnectionTypeBottom = (int)Utils.getJointParameter(m_joint, "FlangePlateConnectionTypeBottom", 0);
			fillerData.dWeldsWebPlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsWebPlate1stBeam", 0);
			fillerData.dWeldsWebPlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsWebPlate2ndBeam", 0);
			fillerData.dWeldsTopFlangePlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsTopFlangePlate1stBeam", 0);
			fillerData.dWeldsTopFlangePlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsTopFlangePlate2ndBeam", 0);
			fillerData.dWeldsBottomFlangePlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsBottomFlangePlate1stBeam", 0);
			fillerData.dWeldsBottomFlangePlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsBottomFlangePlate2ndBeam", 0);
			fillerData.dFlangePlateDistFromEdgeTop = (double)Utils.getJointParameter(m_joint, "FlangePlateDistFromEdgeTop", 0);
			fillerData.dFlangePlateDistFromEdgeBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateDistFromEdgeBottom", 0);
			fillerData.dFlangePlateLength1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangePlateLength1stBeamTop", 0);
			fillerData.dFlangePlateLength2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangePlateLength2ndBeamTop", 0);
			fillerData.dFlangePlateLength1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateLength1stBeamBottom", 0);
			fillerData.dFlangePlateLength2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateLength2ndBeamBottom", 0);
			fillerData.dInnerPlatesLengthTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesLengthTop", 0);
			fillerData.dInnerPlatesLengthBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesLengthBottom", 0);
			fillerData.dGapTo1stBeam = (double)Utils.getJointParameter(m_joint, "GapTo1stBeam", 0);
			fillerData.dGapTo2ndBeam = (double)Utils.getJointParameter(m_joint, "GapTo2ndBeam", 0);
			fillerData.nZigZagWebBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagWebBeam1", 0);
			fillerData.nZigZagWebBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagWebBeam2", 0);
			fillerData.nZigZagFlangeTopBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeTopBeam1", 0);
			fillerData.nZigZagFlangeTopBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeTopBeam2", 0);
			fillerData.nZigZagFlangeDownBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeDownBeam1", 0);
			fillerData.nZigZagFlangeDownBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeDownBeam2", 0);
			// Read last. The default 0 makes CheckJoint check only the web.
			fillerData.nTypeOfSplice = (int)Utils.getJointParameter(m_joint, "TypeOfSplice", 0);
		}

		/// <summary>
		/// Builds the right (second beam) top-flange pattern. Bolts across the flange are laid out
		/// as two mirrored groups of nFlangeBoltsNoRowsTop rows, separated by the gauge distance.
		/// The number of bolts along the beam comes from the second-beam column count.
		/// </summary>
		void getBoltPatternOnRightTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			// The second count is doubled because the rows on one side of the web are mirrored on
			// the other side. The final argument, 2, matches the two hole entries filled at the
			// end of this method.
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2, fillerData.dFlangeBoltsDiameterTop, 2);
			// Along the beam, both ends use the second-beam edge distance. Across the flange, both
			// outer edges use the edge-from-edges distance.
			BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
			BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
			BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
			BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
			// IntermedDistCols holds the spacing across the flange. Slots 1 to rows−1 get the
			// pitch, slot rows gets the gauge, and slots rows+1 to 2·rows−1 get the pitch again.
			// With 2 rows, the entries are [1] = pitch, [2] = gauge and [3] = pitch. With 1 row,
			// only [1] = gauge.
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsTop; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow] = fillerData.dFlangeBoltsIntermDistTop;
			BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsTop; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
			// IntermedDistRows holds the spacing along the beam, one entry per gap between
			// consecutive bolts.
			for (int IntermCol = 1; IntermCol < fillerData.nFlangeBoltsNoCols2ndBeamTop; IntermCol++)
				BoltPattern.IntermedDistRows[IntermCol] = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
			// Both hole entries are set to diameter plus tolerance in each direction, with no
			// offset. A round hole is modelled as a square of that size.
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Same layout as the right top pattern, but uses the first beam's column count, edge
		/// distance and pitch along the beam.
		/// </summary>
		void getBoltPatternOnLeftTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2, fillerData.dFlangeBoltsDiameterTop, 2);
			BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
			BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
			BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
			BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsTop; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow] = fillerData.dFlangeBoltsIntermDistTop;
			BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsTop; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
			for (int IntermCol = 1; IntermCol < fillerData.nFlangeBoltsNoCols1stBeamTop; IntermCol++)
				BoltPattern.IntermedDistRows[IntermCol] = fillerData.dFlangeBoltsIntermDist1stBeamTop;
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Bottom-flange counterpart of the right top pattern. It uses the bottom rows, gauge and
		/// pitches, and the second-beam count and edge distance along the beam.
		/// </summary>
		void getBoltPatternOnRightBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			BoltPattern = new RectangularBoltPattern(
				m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2,
				fillerData.dFlangeBoltsDiameterBottom, 2);
			BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
			BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
			BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
			BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsBottom; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow] = fillerData.dFlangeBoltsIntermDistBottom;
			BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsBottom; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
			for (int IntermCol = 1; IntermCol < fillerData.nFlangeBoltsNoCols2ndBeamBottom; IntermCol++)
				BoltPattern.IntermedDistRows[IntermCol] = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Bottom-flange pattern for the first beam, built the same way as the other flange
		/// patterns.
		/// </summary>
		void getBoltPatternOnLeftBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			BoltPattern = new RectangularBoltPattern(
				m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2,
				fillerData.dFlangeBoltsDiameterBottom, 2);
			BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
			BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
			BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
			BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsBottom; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow] = fillerData.dFlangeBoltsIntermDistBottom;
			BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
			for (int IntermRow = 1; IntermRow < fillerData.nFlangeBoltsNoRowsBottom; IntermRow++)
				BoltPattern.IntermedDistCols[IntermRow + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
			for (int IntermCol = 1; IntermCol < fillerData.nFlangeBoltsNoCols1stBeamBottom; IntermCol++)
				BoltPattern.IntermedDistRows[IntermCol] = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Builds the right web pattern. The mapping here is the reverse of the flange patterns:
		/// IntermedDistRows holds the vertical spacing and IntermedDistCols holds the spacing along
		/// the beam. ComputeShearForcesSpliceJoint reads both arrays as coordinates.
		/// </summary>
		void getBoltPatternOnWebRight(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			BoltPattern = new RectangularBoltPattern(m_DesignSystem,
				fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols2ndBeam, fillerData.dWebBoltsDiameter, 2);
			// Vertical edges use the distance from the plate edges, and horizontal edges use the
			// second-beam edge distance on both sides.
			BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
			BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
			BoltPattern.ehL = fillerData.dWebBoltsEdgeDist2ndBeam;
			BoltPattern.ehR = fillerData.dWebBoltsEdgeDist2ndBeam;
			for (int IntermRow = 1; IntermRow < fillerData.nWebBoltsNoRows; IntermRow++)
				BoltPattern.IntermedDistRows[IntermRow] = fillerData.dWebBoltsIntermDist;
			for (int IntermCol = 1; IntermCol < fillerData.nWebBoltsNoCols2ndBeam; IntermCol++)
				BoltPattern.IntermedDistCols[IntermCol] = fillerData.dWebBoltsIntermDist2ndBeam;
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Left web pattern. It is identical to the right one except that it uses the first beam's
		/// column count, pitch and edge distance.
		/// </summary>
		void getBoltPatternOnWebLeft(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			BoltPattern = new RectangularBoltPattern(m_DesignSystem,
				fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols1stBeam, fillerData.dWebBoltsDiameter, 2);
			BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
			BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
			BoltPattern.ehL = fillerData.dWebBoltsEdgeDist1stBeam;
			BoltPattern.ehR = fillerData.dWebBoltsEdgeDist1stBeam;
			for (int IntermRow = 1; IntermRow < fillerData.nWebBoltsNoRows; IntermRow++)
				BoltPattern.IntermedDistRows[IntermRow] = fillerData.dWebBoltsIntermDist;
			for (int IntermCol = 1; IntermCol < fillerData.nWebBoltsNoCols1stBeam; IntermCol++)
				BoltPattern.IntermedDistCols[IntermCol] = fillerData.dWebBoltsIntermDist1stBeam;
			for (int i = 0; i < 2; i++) {
				BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		// Bolt verifs
		eJointStatus checkBoltsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right)
		{
			// Checks one bolted flange cover plate. It picks the beam, materials and edge geometry
			// for the side, configures a BoltStrengthCheck, and then runs the bolt check, the
			// splice-plate check and the beam-flange check. For preloaded bolts at ultimate slip
			// resistance it also runs the category C net-section check.
			eJointStatus jStatus = eJointStatus.kAlreadyChecked;

			int nt = 0;
			int nn = 0;

			bool bColumnSituation;
			double dRightOff, dTopOff, dBottomOff;

			// Despite the names, dTiSum_onBeams carries thicknesses and dTiSum_onPlates carries
			// ultimate strengths Fu. Index 0 is the cover plate and index 1 is the connected beam.
			double[] dTiSum_onPlates = new double[2];
			double[] dTiSum_onBeams = new double[2];

			IBeam beam_Sec;
			// The right side means the second beam (input 1) with the secondary beam material. The
			// left side means input 0 with the main beam material.
			if (right) {
				dTiSum_onPlates[1] = m_SecBeamMaterial.Fu;
				beam_Sec = (IBeam)m_joint.InputObjects[1];
			}
			else {
				dTiSum_onPlates[1] = m_MainBeamMaterial.Fu;
				beam_Sec = (IBeam)m_joint.InputObjects[0];
			}

			// If the main beam is rotated, the beam-side thickness is the web thickness instead of
			// the flange thickness.
			bool bIsMainRotated = false;
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainRotated, true);
			if (bIsMainRotated) {
				dTiSum_onBeams[1] = beam_Sec.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				dTiSum_onBeams[1] = beam_Sec.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			}

			// For the chosen flange and side, this selects the plate thickness and strength, the
			// edge distances, and the stagger setting. The effective bolt count nn is taken from
			// CalculateBoltsNumber in flange mode.
			if (top) {
				dTiSum_onBeams[0] = fillerData.dFlangePlateThicknessTop;

				if (right) {
					dTiSum_onPlates[0] = m_RightTopFlangePlateMaterial.Fu;
					getEdgeDistancesRightTopFlangePlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
					nn = CalculateBoltsNumber(fillerData.nZigZagFlangeTopBeam2, true, BoltPattern);
					nt = fillerData.nZigZagFlangeTopBeam2;
				} else {
					dTiSum_onPlates[0] = m_LeftTopFlangePlateMaterial.Fu;
					getEdgeDistancesLeftTopFlangePlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
					nn = CalculateBoltsNumber(fillerData.nZigZagFlangeTopBeam1, true, BoltPattern);
					nt = fillerData.nZigZagFlangeTopBeam1;
				}

			} else {
				dTiSum_onBeams[0] = fillerData.dFlangePlateThicknessBottom;

				if (right) {
					dTiSum_onPlates[0] = m_RightBottomFlangePlateMaterial.Fu;
					getEdgeDistancesRightBottomFlangePlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
					nn = CalculateBoltsNumber(fillerData.nZigZagFlangeDownBeam2, true, BoltPattern);
					nt = fillerData.nZigZagFlangeDownBeam2;
				} else {
					dTiSum_onPlates[0] = m_LeftBottomFlangePlateMaterial.Fu;
					getEdgeDistancesLeftBottomFlangePlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
					nn = CalculateBoltsNumber(fillerData.nZigZagFlangeDownBeam1, true, BoltPattern);
					nt = fillerData.nZigZagFlangeDownBeam1;
				}
			}

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint,
				new UnitsManager(
				m_joint.Units),
				Report,
				m_DesignSystem, BoltPattern, dTiSum_onBeams, dTiSum_onPlates);
			// Only the vertical edge offsets from the helper are given to the inspector. Both
			// horizontal offsets are set to double.MaxValue.
			BoltInspector.BoltVerticalTopOffset[1] = dTopOff;
			BoltInspector.BoltVerticalBottomOffset[1] = dBottomOff;
			BoltInspector.BoltHorizontalLeftOffset[1] = double.MaxValue;
			BoltInspector.BoltHorizontalRightOffset[1] = double.MaxValue;
			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = top ? fillerData.sFlangeBoltsStandardTop : fillerData.sFlangeBoltsStandardBottom;
			BoltInspector.BoltMaterial = top ? fillerData.sFlangeBoltsMaterialTop : fillerData.sFlangeBoltsMaterialBottom;
			// Inner plates put the bolt in double shear: two shear planes and two friction planes
			// instead of one.
			BoltInspector.NumberOfShearPlanes = (fillerData.nCreateInnerPlates == 1) ? 2 : 1;
			BoltInspector.NumberOfFrictionPlanes = (fillerData.nCreateInnerPlates == 1) ? 2 : 1;
			BoltInspector.BoltCheckingOnMain = true;
			BoltInspector.ColumnSituation = bColumnSituation;
			BoltInspector.BoltCheckingOnUpperFlange = top;
			BoltInspector.BoltCheckingOnFlange = true;

			BoltInspector.SlipResistant = m_SlipResistant;
			BoltInspector.BoltsOption = m_BoltsOption;
			BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
			BoltInspector.StandardEN = m_StandardEN;
			BoltInspector.Steel = m_Steel;

			// The whole effective bolt count is passed as a single row of nn columns, with the
			// stagger type alongside.
			BoltInspector.NoOfColumns = nn;
			BoltInspector.NoOfRows = 1;
			BoltInspector.StaggerType = nt;

			// Plate-side thickness is the outer plate thickness times the identical-object count,
			// plus the inner plate thickness when inner plates exist. For example, with 1 object,
			// a 15 outer plate and a 10 inner plate, it is 25.
			if (fillerData.nCreateInnerPlates == 1) {
				if (top)
					BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * dTiSum_onBeams[0] + fillerData.dInnerPlatesThicknessTop;
				else
					BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * dTiSum_onBeams[0] + fillerData.dInnerPlatesThicknessBottom;
			} else
				BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * dTiSum_onBeams[0];
			BoltInspector.TiSum_OnBeam = dTiSum_onBeams[1];
			// Ev is the plane distance plus half the bolt group's length along the beam. dPitch is
			// that full length. For example, a plane distance of 40, 3 columns and a 70 pitch give
			// Ev = 40 + 140/2 = 110 and dPitch = 140.
			double dPitch = 0;
			if (top) {
				if (right) {
					BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist2ndBeamTop + ((fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop) / 2;
					dPitch = (fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop;
				} else {
					BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist1stBeamTop + ((fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop) / 2;
					dPitch = (fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop;
				}
			} else {
				if (right) {
					BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom + ((fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom) / 2;
					dPitch = (fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
				} else {
					BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist1stBeamBottom + ((fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom) / 2;
					dPitch = (fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom;
				}
			}
			// dPitch is passed as the joint length, so the long-joint reduction in Calculate_dFvRd
			// can apply. The flag is passed as true, which selects the right reinforcement plate
			// thickness.
			BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, dPitch, dThicknessRightReinforcementPlate,
				dThicknessLeftReinforcementPlate, true, fillerData.nWebReinforcedPlate);

			// "W" and "C" sections use H − tf/2 as the moment arm and count one flange. Other
			// sections use H − tf and count two. For example, H = 300 and tf = 10 give 295 and
			// 290.
			ProfileData beamdata = new ProfileData(beam_Sec);
			BoltInspector.BeamWebThickness = beamdata.tw;
			if (beamdata.SectionType == "W" || beamdata.SectionType == "C") {
				BoltInspector.MomentArm = beamdata.H - beamdata.tf / 2;
				BoltInspector.NumberOfFlanges = 1;
			} else {
				BoltInspector.MomentArm = beamdata.H - beamdata.tf;
				BoltInspector.NumberOfFlanges = 2;
			}

			// The chapter heading is added first so every check below writes under it.
			DisplayChapterName(ref Report, true, top, right, false);
			// A Check result of 0 counts as a pass. Any other value merges kCheckFailed into the
			// status.
			jStatus |= (BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			jStatus |= (SplicePlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector, true) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			jStatus |= (FlangeVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector, true) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			// The category C net-section check runs only for preloaded bolts at
			// ultimate-limit-state slip resistance.
			if (BoltInspector.BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState) {
				jStatus |= TensionVerificationsOfCategoryC(Report, BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector) == CheckState.kOK ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			}

			return jStatus;
		}
		/// <summary>
		/// Checks one welded flange cover plate. It derives effective plate thickness, weld width
		/// and minimum strength, including inner plates when present. It then checks the weld under
		/// combined flange force and moment, and finally runs the plate and beam-flange
		/// verifications with forBolts false, which skips block tearing.
		/// </summary>
		eJointStatus checkWeldsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right)
		{
			eJointStatus jStatus = eJointStatus.kAlreadyChecked;

			double Ix, Iy, Cx, Cy;

			double dInnerPlateThickness = 0;
			double dInnerPlateWidth = 0;
			double dInnerPlateLength = 0;

			double dColBeamFuk = 0;
			double dPlateFuk;
			double dFukMin;
			double dFvw_d, dFvw_d_sqrt2;

			double PlateThickness;
			double PlateWidth;
			double PlateLength;
			double PlateDist;

			double plateThickness;
			double plateWidth;
			double beamWidth;

			Material PlateMaterial = m_MainBeamMaterial;
			Material BeamMaterial;
			IBeam Beam;
			if (right) {
				Beam = (IBeam)m_joint.InputObjects[1];
				BeamMaterial = m_SecBeamMaterial;
			} else {
				Beam = (IBeam)m_joint.InputObjects[0];
				BeamMaterial = m_MainBeamMaterial;
			}
			// Profile width, flange thickness and height of the side's beam. They feed the
			// effective sizes and the moment arm below.
			double bW = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double bTf = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			double bH = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfH);

			ProfileData beamProfileData = new ProfileData(Beam);
			string sectionType = beamProfileData.SectionType;

			double dfFv;
			Material PlateBeamMaterial;
			Material InnerPlateMaterial = m_MainBeamMaterial;

			// Within each branch, BeamMaterial is reassigned, and the plate material, weld size,
			// plate length and lever dfFv are chosen for the side. dfFv uses the same plane
			// distance plus half-group formula as Ev in the bolted check.
			if (top) {
				PlateWidth = fillerData.dFlangePlateWidthTop;
				PlateThickness = fillerData.dFlangePlateThicknessTop;
				PlateDist = fillerData.dFlangePlateDistFromEdgeTop;
				if (right) {
					dFvw_d = fillerData.dWeldsTopFlangePlate2ndBeam;
					PlateLength = fillerData.dFlangePlateLength2ndBeamTop;
					PlateMaterial = m_RightTopFlangePlateMaterial;
					BeamMaterial = m_MainBeamMaterial;
					dfFv = fillerData.dFlangeBoltsPlaneDist2ndBeamTop + ((fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop) / 2;
					dPlateFuk = m_RightTopFlangePlateMaterial.Fu;
					PlateBeamMaterial = m_RightTopFlangePlateMaterial;
				} else {
					dFvw_d = fillerData.dWeldsTopFlangePlate1stBeam;
					PlateLength = fillerData.dFlangePlateLength1stBeamTop;
					PlateMaterial = m_LeftTopFlangePlateMaterial;
					BeamMaterial = m_SecBeamMaterial;
					dfFv = fillerData.dFlangeBoltsPlaneDist1stBeamTop + ((fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop) / 2;
					dPlateFuk = m_LeftTopFlangePlateMaterial.Fu;
					PlateBeamMaterial = m_LeftTopFlangePlateMaterial;
				}
				// Inner plate values stay at 0 and keep the main beam material unless inner plates
				// are enabled.
				if (fillerData.nCreateInnerPlates == 1) {
					dInnerPlateThickness = fillerData.dInnerPlatesThicknessTop;
					dInnerPlateWidth = fillerData.dInnerPlatesWidthTop;
					dInnerPlateLength = fillerData.dInnerPlatesLengthTop;
					dColBeamFuk = m_TopInnerPlateMaterial.Fu;
					InnerPlateMaterial = m_TopInnerPlateMaterial;
				}
			} else {
				PlateWidth = fillerData.dFlangePlateWidthBottom;
				PlateThickness = fillerData.dFlangePlateThicknessBottom;
				PlateDist = fillerData.dFlangePlateDistFromEdgeBottom;
				if (right) {
					dFvw_d = fillerData.dWeldsBottomFlangePlate2ndBeam;
					PlateLength = fillerData.dFlangePlateLength2ndBeamBottom;
					PlateMaterial = m_RightBottomFlangePlateMaterial;
					BeamMaterial = m_MainBeamMaterial;
					dfFv = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom + ((fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom) / 2;
					dPlateFuk = m_RightBottomFlangePlateMaterial.Fu;
					PlateBeamMaterial = m_RightBottomFlangePlateMaterial;
				} else {
					dFvw_d = fillerData.dWeldsBottomFlangePlate1stBeam;
					PlateLength = fillerData.dFlangePlateLength1stBeamBottom;
					BeamMaterial = m_SecBeamMaterial;
					PlateMaterial = m_LeftBottomFlangePlateMaterial;
					dfFv = fillerData.dFlangeBoltsPlaneDist1stBeamBottom + ((fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom) / 2;
					dPlateFuk = m_LeftBottomFlangePlateMaterial.Fu;
					PlateBeamMaterial = m_LeftBottomFlangePlateMaterial;
				}
				if (fillerData.nCreateInnerPlates == 1) {
					dInnerPlateThickness = fillerData.dInnerPlatesThicknessBottom;
					dInnerPlateWidth = fillerData.dInnerPlatesWidthBottom;
					dInnerPlateLength = fillerData.dInnerPlatesLengthBottom;
					dColBeamFuk = m_BottomInnerPlateMaterial.Fu;
					InnerPlateMaterial = m_BottomInnerPlateMaterial;
				}
			}
			dFvw_d_sqrt2 = dFvw_d * Math.Sqrt(2);
			// With inner plates, each effective size is the smallest among outer plate, inner
			// plate and beam. For example, a 200 × 180 plate with a 5 weld gives an outer
			// effective width of min(190, 170) = 170.
			if (fillerData.nCreateInnerPlates == 1) {
				double plateMin = Math.Min(PlateThickness, dInnerPlateThickness);
				plateThickness = Math.Min(plateMin, bTf);

				double outerPlateWidth = Math.Min(PlateLength - 2.0 * dFvw_d, PlateWidth - 2.0 * dFvw_d);
				double innerPlateWidth = Math.Min(dInnerPlateLength - 2.0 * dFvw_d, dInnerPlateWidth - 2.0 * dFvw_d);
				plateWidth = Math.Min(outerPlateWidth, innerPlateWidth);
				double beamMin = Math.Min(PlateWidth, bW);
				beamWidth = Math.Min(beamMin, dInnerPlateWidth);
				double fuMin = Math.Min(dPlateFuk, dColBeamFuk);
				dFukMin = Math.Min(fuMin, BeamMaterial.Fu);
			} else {
				// Without inner plates, only the outer plate and the beam flange are compared.
				plateThickness = Math.Min(PlateThickness, bTf);
				plateWidth = Math.Min(PlateLength - 2.0 * dFvw_d, PlateWidth - 2.0 * dFvw_d);
				beamWidth = Math.Min(PlateWidth, bW);
				dFukMin = Math.Min(dPlateFuk, BeamMaterial.Fu);
			}
			//Calculate mommnent of inertia of the weld cover with plates for bolting connection to flanges.
			getWeldMommentOfInertia(PlateDist, dFvw_d, PlateLength, PlateWidth, out Ix, out Iy, out Cx, out Cy);

			//WeldInfo and WeldCheck for flange check.
			WeldInfo weldInfo = new WeldInfo(WeldConfig.kWT, dFvw_d, plateWidth, plateWidth, plateWidth, new Material[] { BeamMaterial, PlateMaterial });
			// The weld group's inertia and centroid distances come from getWeldMommentOfInertia,
			// called just above with the plate's distance from the beam edge, weld size, length
			// and width.
			weldInfo.Ix = Ix;
			weldInfo.Iy = Iy;
			weldInfo.Cx = Cx;
			weldInfo.Cy = Cy;

			WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SpliceJoint,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				weldInfo);
			// A welded flange plate is treated as a single connected object.
			WeldInspector.NumberOfIdenticalConnObjs = 1;

			// Heading per position. On load case 0 only, the weld size is added to the summary
			// list, so repeated cases do not duplicate entries.
			if (top) {
				if (right) {
					Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightUpperFlange"]);
					if (nTorsorsIndex == 0) {
						m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(20), Thickness = fillerData.dWeldsTopFlangePlate2ndBeam });
					}
				} else {
					Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftUpperFlange"]);
					if (nTorsorsIndex == 0) {
						m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(19), Thickness = fillerData.dWeldsTopFlangePlate1stBeam });
					}
				}
			} else {
				if (right) {
					Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightLowerFlange"]);
					if (nTorsorsIndex == 0) {
						m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(22), Thickness = fillerData.dWeldsBottomFlangePlate2ndBeam });
					}
				} else {
					Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftLowerFlange"]);
					if (nTorsorsIndex == 0) {
						m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(21), Thickness = fillerData.dWeldsBottomFlangePlate1stBeam });
					}
				}
			}

			Report.AddSection(Prompts.Instance["JCheckWelds_Conditions"]);
			// Geometric weld conditions are checked against the smallest plate thickness and the
			// effective beam width found above.
			jStatus |= WeldInspector.CheckConditions2(plateThickness, beamWidth);

			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

			double MomentArm;
			double NumberOfFlanges;
			if (sectionType == "W" || sectionType == "C") {
				MomentArm = bH - bTf / 2;
				NumberOfFlanges = 1;
			} else {
				MomentArm = bH - bTf;
				NumberOfFlanges = 2;
			}

			// The flange force from the moment: M scaled by 1000.0, minus V times the lever,
			// divided by the moment arm. For example, M = 50, V = 20, dfFv = 110 and arm 290 give
			// (50000 − 2200)/290 ≈ 164.8.
			double fnVertical = (1000.0 * m_dfM[nTorsorsIndex] - m_dfV[nTorsorsIndex] * dfFv) / MomentArm;

			double gammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");

			Material WeldMaterial;
			// The material used for βw is the one whose Fu equals the minimum. On ties the beam
			// material wins first, then the flange plate material.
			if (dFukMin == BeamMaterial.Fu) {
				WeldMaterial = BeamMaterial;
			} else if (dFukMin == dPlateFuk) {
				WeldMaterial = PlateBeamMaterial;
			} else {
				WeldMaterial = InnerPlateMaterial;
			}

			double bw = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(WeldMaterial.MaterialName);
			// Design shear strength of the weld: Fu/(√3·βw·γMw). For example, Fu 360, βw 0.8 and
			// γMw 1.25 give about 207.8.
			double fbW_bw_gammaMw = dFukMin / (Math.Sqrt(3.0) * bw * gammaMw);

			jStatus |= WeldInspector.CheckWeldFormula13(m_dfN[nTorsorsIndex], NumberOfFlanges, fnVertical, fbW_bw_gammaMw, dFvw_d_sqrt2, plateWidth, top);

			// A BoltStrengthCheck is built here only so the plate and flange verifications can
			// read its moment arm and flange count. The arrays follow the same layout as in
			// checkBoltsOnFlange: thicknesses in one, Fu in the other.
			double[] dTiSum_onPlates = new double[2];
			double[] dTiSum_onBeams = new double[2];

			if (top)
				dTiSum_onBeams[0] = fillerData.dFlangePlateThicknessTop;
			else
				dTiSum_onBeams[0] = fillerData.dFlangePlateThicknessBottom;

			bool bIsMainRotated = false;
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainRotated, true);
			if (bIsMainRotated) {
				dTiSum_onBeams[1] = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				dTiSum_onBeams[1] = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			}

			if (top) {
				if (right) {
					dTiSum_onPlates[0] = m_RightTopFlangePlateMaterial.Fu;
				} else {
					dTiSum_onPlates[0] = m_LeftTopFlangePlateMaterial.Fu;
				}
			} else {
				if (right) {
					dTiSum_onPlates[0] = m_RightBottomFlangePlateMaterial.Fu;
				} else {
					dTiSum_onPlates[0] = m_LeftBottomFlangePlateMaterial.Fu;
				}
			}
			if (right) {
				dTiSum_onPlates[1] = m_SecBeamMaterial.Fu;
			} else {
				dTiSum_onPlates[1] = m_MainBeamMaterial.Fu;
			}

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint,
				new UnitsManager(
				m_joint.Units),
				Report,
				m_DesignSystem, BoltPattern, dTiSum_onBeams, dTiSum_onPlates);
			BoltInspector.NumberOfFlanges = NumberOfFlanges;
			BoltInspector.MomentArm = MomentArm;

			// forBolts is false, so both verifications skip block tearing, which applies only to
			// bolt holes.
			jStatus |= (SplicePlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector, false) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			jStatus |= (FlangeVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector, false) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;

			return jStatus;
		}
		/// <summary>
		/// Checks one bolted web splice side. It sets up a BoltStrengthCheck with the web plate and
		/// beam data, edge offsets, effective bolt count and eccentricities. It then runs the bolt
		/// check, the web plate check and the beam web check, plus the category C check for
		/// preloaded bolts at ultimate slip resistance.
		/// </summary>
		eJointStatus checkBoltsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool right)
		{
			eJointStatus jStatus = eJointStatus.kAlreadyChecked;

			bool bColumnSituation;
			double dRightOff, dTopOff, dBottomOff;

			double[] dTiSum_onPlates = new double[2];
			double[] dTiSum_onBeams = new double[2];

			IBeam beam;
			if (right) {
				beam = (IBeam)m_joint.InputObjects[1];
			} else {
				beam = (IBeam)m_joint.InputObjects[0];
			}

			// Same rule as for flanges: a rotated main beam supplies its web thickness for the
			// beam side, otherwise its flange thickness.
			bool bIsMainRotated = false;
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainRotated, true);

			dTiSum_onBeams[0] = fillerData.dThicknessWebPlate;

			if (bIsMainRotated) {
				dTiSum_onBeams[1] = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				dTiSum_onBeams[1] = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			}

			// Index 0 holds the web plate's Fu and index 1 the Fu of the side's beam.
			dTiSum_onPlates[0] = m_WebPlateMaterial.Fu;
			dTiSum_onPlates[1] = (right) ? m_SecBeamMaterial.Fu : m_MainBeamMaterial.Fu;

			if (right) {
				getEdgeDistancesRightWebPlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
			} else {
				getEdgeDistancesLeftWebPlate(BoltPattern, fillerData, out dRightOff, out dTopOff, out dBottomOff, out bColumnSituation);
			}

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem, BoltPattern, dTiSum_onBeams, dTiSum_onPlates);
			BoltInspector.BoltVerticalTopOffset[1] = dTopOff;
			BoltInspector.BoltVerticalBottomOffset[1] = dBottomOff;
			// On the web, the helper's horizontal offset (the plane distance) is used as the left
			// offset. The right offset gets double.MaxValue.
			BoltInspector.BoltHorizontalLeftOffset[1] = dRightOff;
			BoltInspector.BoltHorizontalRightOffset[1] = double.MaxValue;
			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sWebBoltsStandard;
			BoltInspector.BoltMaterial = fillerData.sWebBoltsMaterial;
			// Web bolts are set to one shear plane and one friction plane. WebPlateSide 2 doubles
			// the count of identical plates instead.
			BoltInspector.NumberOfShearPlanes = 1;
			BoltInspector.NumberOfFrictionPlanes = 1;
			BoltInspector.NumberOfIdenticalConnObjs = (fillerData.nWebPlateSide == 2) ? 2 : 1;
			BoltInspector.BoltCheckingOnMain = true;
			BoltInspector.ColumnSituation = bColumnSituation;
			BoltInspector.BoltCheckingOnFlange = false;

			BoltInspector.SlipResistant = m_SlipResistant;
			BoltInspector.BoltsOption = m_BoltsOption;
			BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
			BoltInspector.StandardEN = m_StandardEN;
			BoltInspector.Steel = m_Steel;

			BoltInspector.TiSum_OnBeam = dTiSum_onBeams[1];
			// Plate-side thickness scales with the plate count. For example, two 10 plates give
			// 20.
			BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * dTiSum_onBeams[0];

			// The joint length is passed as 0.0, so only the reinforcement term of Calculate_dFvRd
			// can apply. The false flag selects the left reinforcement thickness.
			BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, 0.0, dThicknessRightReinforcementPlate,
				dThicknessLeftReinforcementPlate, false, fillerData.nWebReinforcedPlate);

			ProfileData beamdata;

			if (right) {
				beamdata = new ProfileData((IBeam)m_joint.InputObjects[1]);
			} else {
				beamdata = new ProfileData((IBeam)m_joint.InputObjects[0]);
			}
			BoltInspector.BeamWebThickness = beamdata.tw;
			// Same moment-arm rule as the flange check. No flange count is set for the web.
			if (beamdata.SectionType == "W" || beamdata.SectionType == "C") {
				BoltInspector.MomentArm = beamdata.H - beamdata.tf / 2;
			} else {
				BoltInspector.MomentArm = beamdata.H - beamdata.tf;
			}
			// As on the flanges, the effective bolt count goes in as one row of columns, here
			// taken from the web rule in CalculateBoltsNumber.
			BoltInspector.NoOfRows = 1;
			if (right) {
				BoltInspector.NoOfColumns = CalculateBoltsNumber(fillerData.nZigZagWebBeam2, false, BoltPattern);
				BoltInspector.StaggerType = fillerData.nZigZagWebBeam2;
			} else {
				BoltInspector.NoOfColumns = CalculateBoltsNumber(fillerData.nZigZagWebBeam1, false, BoltPattern);
				BoltInspector.StaggerType = fillerData.nZigZagWebBeam1;
			}

			double dEccentricity;
			// Eccentricity of N is measured to the bolt group's vertical mid-height, half of the
			// pattern's vertical length.
			GetNEccentricity(fillerData, BoltPattern, out dEccentricity, BoltPattern.VertLength / 2, right, true);

			// Ev is half the group's horizontal length plus the plane distance to the splice.
			BoltInspector.Ev = (BoltPattern.HorizLength / 2) + dRightOff;
			BoltInspector.En = dEccentricity;

			DisplayChapterName(ref Report, false, false, false, right);
			// As on the flanges, a Check result of 0 passes, and the later verifications add their
			// own states.
			jStatus |= (BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			jStatus |= (WebPlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, right, BoltInspector, true) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			jStatus |= (WebMemberVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, right, BoltInspector, true) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			if (BoltInspector.BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState) {
				jStatus |= TensionVerificationsOfCategoryCOnWeb(Report, BoltPattern, ref fillerData, nTorsorsIndex, right, BoltInspector) == CheckState.kOK ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;
			}

			return jStatus;
		}
		/// <summary>
		/// Checks one welded web plate. It models the weld as a three-sided group, adds direct
		/// shares of N and V to the torsion share from the eccentric moment, and compares the
		/// resultant with the weld design strength. It then checks web plate shear and beam web
		/// shear.
		/// </summary>
		eJointStatus checkWeldsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool right)
		{
			eJointStatus jStatus = eJointStatus.kAlreadyChecked;

			double Ix, Iy, Cx, Cy;

			double dFvw_d;

			double dPlateDist;
			double dPlateStartDist;
			double dPlateLength;

			// The weld joins the web plate to the side's beam: the second beam with the secondary
			// material on the right, or the first beam with the main material on the left.
			Material PlateMaterial = m_WebPlateMaterial;
			Material BeamMaterial;
			IBeam Beam;

			if (right) {
				BeamMaterial = m_SecBeamMaterial;
				Beam = (IBeam)m_joint.InputObjects[1];
			} else {
				BeamMaterial = m_MainBeamMaterial;
				Beam = (IBeam)m_joint.InputObjects[0];
			}

			dPlateDist = fillerData.dDistWebPlateFromTop;
			ProfileData beamProfileData;

			if (right) {
				beamProfileData = new ProfileData((IBeam)m_joint.InputObjects[1]);
			} else {
				beamProfileData = new ProfileData((IBeam)m_joint.InputObjects[0]);
			}
			double beamTf = beamProfileData.tf;
			string sectionType = beamProfileData.SectionType;
			double bH = beamProfileData.H;
			double bw = beamProfileData.tw;

			if (right) {
				dFvw_d = fillerData.dWeldsWebPlate2ndBeam;
				dPlateLength = fillerData.dLengthWebPlate2ndBeam;
				dPlateStartDist = fillerData.dGapTo2ndBeam;
			} else {
				dFvw_d = fillerData.dWeldsWebPlate1stBeam;
				dPlateLength = fillerData.dLengthWebPlate1stBeam;
				dPlateStartDist = fillerData.dGapTo1stBeam;
			}

			// Effective sizes after trimming the weld size at each end. For example, a 200 wide
			// plate, 120 long, with a 5 weld gives plateWidth min(110, 190) = 110, plateLength 190
			// and tPerp 110.
			double PlateThickness = Math.Min(bw, fillerData.dThicknessWebPlate);
			double plateWidth = Math.Min(dPlateLength - 2.0 * dFvw_d, fillerData.dWidthWebPlate - 2.0 * dFvw_d);
			double plateLength = fillerData.dWidthWebPlate - 2.0 * dFvw_d;
			double tPerp = dPlateLength - 2.0 * dFvw_d;

			//Calculate mommnent of inertia of the weld cover with plates for bolting connection to the web.
			getWeldMommentOfInertia(dPlateDist, dFvw_d, dPlateLength, fillerData.dWidthWebPlate, out Ix, out Iy, out Cx, out Cy);

			// WeldInfo and WeldCheck for web check.
			WeldInfo weldInfo = new WeldInfo(WeldConfig.kWT, dFvw_d, plateWidth, plateWidth, plateWidth, new Material[] { BeamMaterial, PlateMaterial });
			// The inertias and centroid distances come from getWeldMommentOfInertia, called just
			// above with the web plate's offset from the top and its length and width.
			weldInfo.Ix = Ix;
			weldInfo.Iy = Iy;
			weldInfo.Cx = Cx;
			weldInfo.Cy = Cy;

			WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfo);

			// Heading per side. The weld size is added to the summary only on load case 0.
			if (right) {
				Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightWeb"]);
				if (nTorsorsIndex == 0) {
					m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVerificationRightWeb"], Thickness = fillerData.dWeldsWebPlate2ndBeam });
				}
			} else {
				Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftWeb"]);
				if (nTorsorsIndex == 0) {
					m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldVerificationLeftWeb"], Thickness = fillerData.dWeldsWebPlate1stBeam });
				}
			}

			Report.AddSection(Prompts.Instance["JCheckWelds_Conditions"]);
			jStatus |= WeldInspector.CheckConditions2(PlateThickness, plateLength);

			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

			// Direct stresses share N and V over the weld length plateLength + 2·tPerp. With the
			// example sizes that is 190 + 220 = 410, so N = 100 with a 5 weld and one object gives
			// 100/(5·410) ≈ 0.049.
			double fnHorizontal = (m_dfN[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dFvw_d * (plateLength + 2.0 * tPerp)));
			double fvVertical = (m_dfV[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dFvw_d * (plateLength + 2.0 * tPerp)));

			double addfnHorizontal, addfvVertical;
			double eccentricity;
			// Eccentricity of N is measured to the weld group's centroid height Cy − a. The lever
			// for V is the horizontal centroid distance less two weld sizes, plus the gap to the
			// beam.
			GetNEccentricity(fillerData, BoltPattern, out eccentricity, Cy - dFvw_d, right, true);
			double eccentrictyMoment = (Cx - 2.0 * dFvw_d) + dPlateStartDist;

			// Both branches subtract N times the absolute value of the eccentricity from the
			// moment term. The combined moment is spread by Cy horizontally and Cx vertically over
			// the polar inertia Ix + Iy.
			if (eccentricity > 0) {
				addfnHorizontal = ((m_dfV[nTorsorsIndex] * eccentrictyMoment - 1000.0 * m_dfM[nTorsorsIndex] - m_dfN[nTorsorsIndex] * eccentricity) * Cy) / (WeldInspector.NumberOfIdenticalConnObjs * (Ix + Iy));
				addfvVertical = ((m_dfV[nTorsorsIndex] * eccentrictyMoment - 1000.0 * m_dfM[nTorsorsIndex] - m_dfN[nTorsorsIndex] * eccentricity) * Cx) / (WeldInspector.NumberOfIdenticalConnObjs * (Ix + Iy));
			}
			else {
				addfnHorizontal = ((m_dfV[nTorsorsIndex] * eccentrictyMoment - 1000.0 * m_dfM[nTorsorsIndex] + m_dfN[nTorsorsIndex] * eccentricity) * Cy) / (WeldInspector.NumberOfIdenticalConnObjs * (Ix + Iy));
				addfvVertical = ((m_dfV[nTorsorsIndex] * eccentrictyMoment - 1000.0 * m_dfM[nTorsorsIndex] + m_dfN[nTorsorsIndex] * eccentricity) * Cx) / (WeldInspector.NumberOfIdenticalConnObjs * (Ix + Iy));
			}

			double dSigmaPer = fnHorizontal + addfnHorizontal;
			double dTaoPar = fvVertical + addfvVertical;

			// The weaker of plate and beam Fu sets the weld strength. On a tie, the web plate's
			// material name is used for βw.
			double fuMin = Math.Min(m_WebPlateMaterial.Fu, BeamMaterial.Fu);
			string weldMaterialName;
			if (fuMin == m_WebPlateMaterial.Fu) {
				weldMaterialName = m_WebPlateMaterial.MaterialName;
			} else {
				weldMaterialName = BeamMaterial.MaterialName;
			}
			double bw_value = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(weldMaterialName);
			double gammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");
			double fbW_bw_gammaMw = fuMin / (Math.Sqrt(3.0) * bw_value * gammaMw);

			// Resultant weld stress from the perpendicular and parallel components, compared
			// against Fu/(√3·βw·γMw).
			double Aeq = Math.Sqrt(Math.Pow(dSigmaPer, 2) + Math.Pow(dTaoPar, 2));
			Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
			Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);
			Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"], fnHorizontal, addfnHorizontal, fvVertical, addfvVertical, fuMin, Math.Sqrt(3.0), bw_value, gammaMw));
			Report.Inequality("Inequality_Stress", Aeq, fbW_bw_gammaMw);

			// Bolt-inspector data used only so WebPlateVerifications can read the moment arm and
			// identical-object count. forBolts is false, so no block tearing runs.
			double[] TiSum_onPlates = new double[2];
			double[] TiSum_onBeams = new double[2];

			TiSum_onBeams[0] = fillerData.dThicknessWebPlate;
			bool bIsMainRotated;
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainRotated, true);
			if (bIsMainRotated) {
				TiSum_onBeams[1] = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				TiSum_onBeams[1] = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			}
			TiSum_onPlates[0] = m_WebPlateMaterial.Fu;
			TiSum_onPlates[1] = BeamMaterial.Fu;

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, TiSum_onBeams, TiSum_onPlates);

			if (sectionType == "W" || sectionType == "C") {
				BoltInspector.MomentArm = bH - beamTf / 2;
			} else {
				BoltInspector.MomentArm = bH - beamTf;
			}
			BoltInspector.BeamWebThickness = bw;
			BoltInspector.StandardEN = m_StandardEN;

			jStatus |= (WebPlateVerifications(Report, BoltPattern, ref fillerData, nTorsorsIndex, right, BoltInspector, false) == CheckState.kOK) ? eJointStatus.kAlreadyChecked : eJointStatus.kCheckFailed;

			// Beam web shear yield over the web plate's width times the beam web thickness. For
			// example, Fy 235, width 200 and tw 8 give an area of 1600 and a resistance of about
			// 217,000 with one object and γM0 = 1.
			Report.AddSection(Prompts.Instance["JCheck_WebMemberVerifications"]);
			double dVcRd;

			double dFyWeb = BeamMaterial.Fy;

			double dBeamWeb = Beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);

			double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

			double bfw = fillerData.dWidthWebPlate * dBeamWeb;

			dVcRd = (BoltInspector.NumberOfIdenticalConnObjs * dFyWeb * bfw) / (gammaM0 * Math.Sqrt(3.0));

			Report.AddSubSection(Prompts.Instance["JCheck_WebMemberInShear"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
			AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFyWeb, bfw, gammaM0, Math.Sqrt(3.0)));
			Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVcRd); //V,Rd

			return jStatus;
		}

		/// <summary>
		/// Edge offsets for the right top flange bolts. dSectionHeight here is the profile width.
		/// dHeight is the distance from the flange centreline to the outer bolt row on one side.
		/// For example, width 200, edge 40, 1 row and gauge 100 give dHeight 50 and top and bottom
		/// offsets of 100 − 40 − 50 = 10. The group is symmetric, so top and bottom are equal.
		/// </summary>
		void getEdgeDistancesRightTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ss_beam = (IBeam)m_joint.InputObjects[1];

			double dSectionHeight = ss_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double dHeight = (((fillerData.nFlangeBoltsNoRowsTop - 1) * fillerData.dFlangeBoltsIntermDistTop) + (fillerData.dFlangeBoltsGaugeDistTop / 2));

			dTopOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dHeight;
			// The horizontal offset is the plane distance of the second beam's flange bolts.
			dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamTop;
			dBottomOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dHeight;
			bColumnSituation = true;
		}

		/// <summary>
		/// Same calculation on the first beam, using its width and plane distance.
		/// </summary>
		void getEdgeDistancesLeftTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ms_beam = (IBeam)m_joint.InputObjects[0];

			double dSectionHeight = ms_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double dHeight = (((fillerData.nFlangeBoltsNoRowsTop - 1) * fillerData.dFlangeBoltsIntermDistTop) + (fillerData.dFlangeBoltsGaugeDistTop / 2));

			dTopOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dHeight;
			dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamTop;
			dBottomOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - dHeight;
			bColumnSituation = true;
		}

		/// <summary>
		/// Bottom-flange version for the second beam, using the bottom rows, pitch, gauge and edge
		/// distance.
		/// </summary>
		void getEdgeDistancesRightBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ss_beam = (IBeam)m_joint.InputObjects[1];

			double dSectionHeight = ss_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double dHeight = (((fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom) + (fillerData.dFlangeBoltsGaugeDistBottom / 2));

			dTopOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dHeight;
			dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom;
			dBottomOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dHeight;
			bColumnSituation = true;
		}

		/// <summary>
		/// Bottom-flange version for the first beam.
		/// </summary>
		void getEdgeDistancesLeftBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ms_beam = (IBeam)m_joint.InputObjects[0];

			double dSectionHeight = ms_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double dHeight = (((fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom) + (fillerData.dFlangeBoltsGaugeDistBottom / 2));

			dTopOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dHeight;
			dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamBottom;
			dBottomOff = (dSectionHeight / 2) - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - dHeight;
			bColumnSituation = true;
		}

		/// <summary>
		/// Vertical offsets of the right web bolt group from the beam's top and bottom. dHeight is
		/// the height of the bolt group. Bottom is what remains of the section height. For example,
		/// H = 300 with 3 rows at 70, centred, with bolt-axis relation and zero distance, gives top
		/// 150 − 70 = 80 and bottom 300 − 80 − 140 = 80.
		/// </summary>
		void getEdgeDistancesRightWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ss_beam = (IBeam)m_joint.InputObjects[1];

			double dSectionHeight = ss_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfH);
			double dHeight;
			dHeight = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
			// With relation 1 the distance already locates the top bolt. For a plate-edge
			// relation, the bolt edge distance is added in the else branch.
			if (fillerData.nDistanceRelation == 1) // BOLT_AXIS
			    {
				if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) //LOWER HEIGHT - MIDDLE HEIGHT
					dTopOff = fillerData.dDistWebPlateFromTop;
				else
					dTopOff = dSectionHeight / 2 - dHeight / 2 + fillerData.dDistWebPlateFromTop;
				dBottomOff = dSectionHeight - dTopOff - dHeight;
			} else {
				// PLATE_EDGE
			    if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) //LOWER HEIGHT - MIDDLE HEIGHT
					dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
				else
					dTopOff = dSectionHeight / 2 - dHeight / 2 + fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
				dBottomOff = dSectionHeight - dTopOff - dHeight;
			}

			// The horizontal offset is the plane distance of the second beam's web bolts.
			dLeftOff = fillerData.dWebBoltsPlaneDist2ndBeam;
			bColumnSituation = true;
		}

		/// <summary>
		/// Left-web version of the same offsets. It uses the first beam's height and plane
		/// distance.
		/// </summary>
		void getEdgeDistancesLeftWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			IBeam ms_beam = (IBeam)m_joint.InputObjects[0];

			double dSectionHeight = ms_beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfH);
			double dHeight;
			dHeight = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
			if (fillerData.nDistanceRelation == 1) // BOLT_AXIS
			{
				if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) //LOWER HEIGHT - MIDDLE HEIGHT
					dTopOff = fillerData.dDistWebPlateFromTop;
				else
					dTopOff = dSectionHeight / 2 - dHeight / 2 + fillerData.dDistWebPlateFromTop;
				dBottomOff = dSectionHeight - dTopOff - dHeight;
			} else {
				// PLATE_EDGE
				if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) //LOWER HEIGHT - MIDDLE HEIGHT
					dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
				else
					dTopOff = dSectionHeight / 2 - dHeight / 2 + fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
				dBottomOff = dSectionHeight - dTopOff - dHeight;
			}

			dLeftOff = fillerData.dWebBoltsPlaneDist1stBeam;
			bColumnSituation = true;
		}

		// Bolt and Plate verifs
		CheckState SplicePlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
		{
			// Splice plate net-section and block-tearing checks for one flange plate set. The
			// axial share per flange plus the moment couple gives N_flange, tension for the top
			// flange and less for the bottom. If it is tension, the plate is checked for yielding,
			// ultimate net section and, with bolts, block tearing. If it is compression, only
			// yielding is checked.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_SplicePlateVerifications"]);
			// With inner plates, the couple acts over the arm less both inner plate thicknesses.
			// Otherwise the full arm from the inspector is used.
			double MomentArm = BoltInspector.MomentArm - fillerData.dInnerPlatesThicknessTop - fillerData.dInnerPlatesThicknessBottom;
			double M_N, N_flange;
			if (fillerData.nCreateInnerPlates == 1) {
				M_N = 1000.0 * m_dfM[nTorsorsIndex] / MomentArm;
			} else {
				M_N = 1000.0 * m_dfM[nTorsorsIndex] / BoltInspector.MomentArm;
			}
			// For example, N = 100 over 2 flanges with M = 50 and arm 290: M_N ≈ 172.4, so the top
			// gets 222.4 (tension) and the bottom −122.4 (compression branch).
			if (top) {
				N_flange = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + M_N;
			} else {
				N_flange = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - M_N;
			}

			double plateTensionResistance, plateUltimateTensionResistance, blockTear_ShearFactor, blockTear_TensionFactor;
			// These starting values are replaced by the configured partial factors on the next
			// lines.
			double gammaM0 = 1.0;
			double gammaM2 = 1.25;

			gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			gammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

			// Areas and strengths combine outer and inner plates. The strengths are the minima
			// over the flange plate and the inner plate material of that flange.
			double dAg = CalculateA(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);
			double dAnet = CalculateAnet(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);
			double dFuMin = CalculateFu(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);
			double dFyMin = CalculateFy(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);
			double dAnt = CalculateAnt(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);
			double dAnv = CalculateAnv(BoltPattern, ref fillerData, nTorsorsIndex, top, right, BoltInspector);

			// Gross yield, 0.9 net ultimate, concentric block tearing (full Ant term) and
			// eccentric block tearing (half Ant term). The compression resistance uses the same
			// gross yield expression.
			plateTensionResistance = (dAg * dFyMin) / gammaM0;
			plateUltimateTensionResistance = (0.9 * dAnet * dFuMin) / gammaM2;
			blockTear_ShearFactor = dFuMin * dAnt / gammaM2 + dFyMin * dAnv / (gammaM0 * Math.Sqrt(3.0));
			blockTear_TensionFactor = 0.5 * dFuMin * dAnt / gammaM2 + dFyMin * dAnv / (gammaM0 * Math.Sqrt(3.0));
			double plateCompressionResistance = (dAg * dFyMin) / gammaM0;

			// Zero force takes the tension branch.
			if (N_flange >= 0) {
				Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingVerification"]);
				AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula"]);
				if (top) {
					AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend2"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals2"],
						m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, M_N, dAg, dFyMin, gammaM0));
				} else {
					AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals"],
						m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, M_N, dAg, dFyMin, gammaM0));
				}

				// The first result replaces kOK and later results are OR-ed in, so one failure
				// marks the whole plate.
				returnState = Report.Inequality("Inequality_Force", N_flange, plateTensionResistance);

				Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
				AddReportLine(Report, Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula1_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula1_Vals"],
					N_flange, dAnet, dFuMin, gammaM2));

				returnState |= Report.Inequality("Inequality_Force", N_flange, plateUltimateTensionResistance);

				if (forBolts) {
					Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);

					//Verify the block shear
					double colocalL;
					GetNEccentricity(fillerData, BoltPattern, out colocalL, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
					// The concentric block-tearing formula is used only when the eccentricity is
					// exactly zero. Any non-zero value selects the half-tension formula.
					if (colocalL == 0) {
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula"], 1));
						AddReportLine(Report, Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Extend1"]);
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals1"],
							N_flange, dFuMin, dAnt, gammaM2, dFyMin, dAnv, gammaM0, Math.Sqrt(3.0)));
						returnState |= Report.Inequality("Inequality_Force", N_flange, blockTear_ShearFactor);
					} else {
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula"], 2));
						AddReportLine(Report, Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Extend2"]);
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals2"],
							N_flange, dFuMin, dAnt, gammaM2, dFyMin, dAnv, gammaM0, Math.Sqrt(3.0)));
						returnState |= Report.Inequality("Inequality_Force", N_flange, blockTear_TensionFactor);
					}
				}
			} else {
				Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
				AddReportLine(Report, Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula_Extended_Vals"],
					N_flange, dAg, dFyMin, gammaM0));
				returnState = Report.Inequality("Inequality_Force", N_flange, plateCompressionResistance);
			}

			return returnState;
		}
		CheckState WebPlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
		{
			// Web plate shear checks: gross yield and net ultimate, then block tearing when bolts
			// are used. Resistances are multiplied by the number of identical plates from the
			// inspector.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_WebPlateVerifications"]);
			double dVc_sqrt3rd;
			double dFyPlate = m_WebPlateMaterial.Fy;
			double dAv;
			double dFuPlate = m_WebPlateMaterial.Fu;
			double dBeamWeb;
			if (right) {
				dBeamWeb = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				dBeamWeb = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			}
			double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			double gammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

			// Gross shear area is plate thickness times plate width. The net area removes one hole
			// per vertical bolt row.
			dAv = fillerData.dThicknessWebPlate * fillerData.dWidthWebPlate;
			dVc_sqrt3rd = (BoltInspector.NumberOfIdenticalConnObjs * dFyPlate * dAv) / (gammaM0 * Math.Sqrt(3.0));

			Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
			AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFyPlate, fillerData.dWidthWebPlate * fillerData.dThicknessWebPlate, gammaM0, Math.Sqrt(3.0)));
			returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVc_sqrt3rd); //V,Rd

			Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
			double dAvNet = 0;
			double dVu_sqrt3rd;

			dAvNet = (fillerData.dWidthWebPlate - BoltPattern.nv * fillerData.dWebBoltsDiameter) * fillerData.dThicknessWebPlate;
			dVu_sqrt3rd = BoltInspector.NumberOfIdenticalConnObjs * 0.9 * dFuPlate * dAvNet / (gammaM2 * Math.Sqrt(3.0));

			AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
			AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFuPlate, dAvNet, gammaM2, Math.Sqrt(3.0)));
			returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVu_sqrt3rd); //V,Rd

			if (forBolts) {
				Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);

				//Verify the block shear
				double dAnt = Math.Min((BoltPattern.ehL + (BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 0.5) * fillerData.dWebBoltsDiameter) * dBeamWeb,
					((BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 1) * fillerData.dWebBoltsDiameter) * dBeamWeb);
				// Net tension area for block tearing. It takes the smaller of the two hole-path
				// candidates and the edge strip, using the beam web thickness as the thickness.
				double dAnt_1 = Math.Min(dAnt, (BoltPattern.ehL - 0.5 * fillerData.dWebBoltsDiameter) * dBeamWeb);
				double dAnv_2;

				// Positive V measures the shear path from the top edge distance, otherwise from
				// the bottom. min(x, 2x) gives x when x is positive, and 2x when x is negative.
				// For example, x = 100 gives 100 and x = −10 gives −20.
				if (m_dfV[nTorsorsIndex] > 0) {
					dAnv_2 = Math.Min((BoltInspector.MomentArm - BoltPattern.evT - ((BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter)) * dBeamWeb, (2 * (BoltInspector.MomentArm - BoltPattern.evT - ((BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter))) * dBeamWeb);
				} else {
					dAnv_2 = Math.Min((BoltInspector.MomentArm - BoltPattern.evB - ((BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter)) * dBeamWeb, (2 * (BoltInspector.MomentArm - BoltPattern.evB - ((BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter))) * dBeamWeb);
				}

				double fvw_d;

				if (right)
					fvw_d = fillerData.dGapTo2ndBeam;
				else
					fvw_d = fillerData.dGapTo1stBeam;

				// The horizontal lever is half the group length plus the gap to the beam plus the
				// left edge offset.
				double loadTypeL = BoltPattern.HorizLength / 2 + fvw_d + BoltInspector.BoltHorizontalLeftOffset[1];
				double colocalL;
				GetNEccentricity(fillerData, BoltPattern, out colocalL, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);

				// The full-tension formula is used only when both the horizontal lever and the N
				// eccentricity are exactly zero. Otherwise the half-tension formula applies.
				if (loadTypeL == 0 && colocalL == 0) {
					double dVu_sqrt3rd_1 = BoltInspector.NumberOfIdenticalConnObjs * ((dFuPlate * dAnt_1) / gammaM2 + (dFyPlate * dAnv_2) / (gammaM0 * Math.Sqrt(3.0)));
					AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula2"]);
					AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFuPlate, dAnt_1, gammaM2, dFyPlate, dAnv_2, gammaM0, Math.Sqrt(3.0)));
					returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVu_sqrt3rd_1);
				} else {
					double dVu_sqrt3rd_2 = BoltInspector.NumberOfIdenticalConnObjs * (0.5 * (dFuPlate * dAnt_1) / gammaM2 + (dFyPlate * dAnv_2) / (gammaM0 * Math.Sqrt(3.0)));
					AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula"]);
					AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFuPlate, dAnt_1, gammaM2, dFyPlate, dAnv_2, gammaM0, Math.Sqrt(3.0)));
					returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVu_sqrt3rd_2);
				}
			}

			return returnState;
		}
		CheckState FlangeVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
		{
			// Beam flange checks at the splice. They use the beam's own width and flange thickness
			// with the side's flange plate strengths, net of the bolt holes across the flange. The
			// same tension, compression and block-tearing split as the splice plate check applies,
			// with the full moment arm.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_FlangeVerifications"]);
			double plateTensionResistance, plateUltimateTensionResistance, plateCompressionResistance, blockTear_ShearFactor, blockTear_TensionFactor;
			double N_flange, M_N;
			double gammaM0, gammaM2;
			double colocalL;
			double ex, ey;
			double pitch, diameter, Anet, Av;
			double Fuk, Fyk;

			gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			gammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

			IBeam beam;
			if (right) {
				beam = (IBeam)m_joint.InputObjects[1];
			} else {
				beam = (IBeam)m_joint.InputObjects[0];
			}

			// Profile data
			double profW = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			// The beam's flange dimensions define both gross and net areas here.
			double profTf = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);

			// ey starts as the bolt pitch along the beam. It is overwritten further down with the
			// block-tearing shear area.
			if (top) {
				diameter = fillerData.dFlangeBoltsDiameterTop;
				pitch = fillerData.dFlangeBoltsIntermDistTop;
				if (right) {
					Fyk = m_RightTopFlangePlateMaterial.Fy;
					Fuk = m_RightTopFlangePlateMaterial.Fu;
					ey = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
				} else {
					Fyk = m_LeftTopFlangePlateMaterial.Fy;
					Fuk = m_LeftTopFlangePlateMaterial.Fu;
					ey = fillerData.dFlangeBoltsIntermDist1stBeamTop;
				}
			} else {
				diameter = fillerData.dFlangeBoltsDiameterBottom;
				pitch = fillerData.dFlangeBoltsIntermDistBottom;
				if (right) {
					Fyk = m_RightBottomFlangePlateMaterial.Fy;
					Fuk = m_RightBottomFlangePlateMaterial.Fu;
					ey = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
				} else {
					Fyk = m_LeftBottomFlangePlateMaterial.Fy;
					Fuk = m_LeftBottomFlangePlateMaterial.Fu;
					ey = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
				}
			}

			// Unlike the splice plate check, inner plates do not reduce the arm here.
			M_N = 1000.0 * m_dfM[nTorsorsIndex] / BoltInspector.MomentArm;
			if (top)
				N_flange = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + M_N;
			else
				N_flange = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - M_N;
			Av = profW * profTf;
			plateTensionResistance = Av * Fyk / gammaM0;
			// One hole per bolt across the flange is removed. With nh = 4, width 200 and 20 bolts,
			// that leaves (200 − 80)·tf.
			Anet = (profW - ((double)BoltPattern.nh * diameter)) * profTf;
			plateUltimateTensionResistance = 0.9 * Anet * Fuk / gammaM2;
			plateCompressionResistance = Av * Fyk / gammaM0;
			// nh/2 is integer division: the number of bolts on one side of the web.
			double blocktear1_tmp1 = 2 * (((BoltPattern.nh / 2 - 1) * pitch - (BoltPattern.nh / 2 - 1) * diameter) * profTf);
			double blocktear1_tmp2 = ((BoltPattern.ehL - 0.5 * diameter) + (BoltPattern.ehR - 0.5 * diameter)) * profTf;
			// With one bolt per side, the tension path is the two edge strips and the shear path
			// is doubled. For example, nv = 3, pitch 70, evT 40, d 20 and tf 10 give 2·(140 + 40 −
			// 50)·10 = 2600.
			if (BoltPattern.nh / 2 == 1) {
				ex = blocktear1_tmp2;
				ey = 2 * ((BoltPattern.nv - 1) * ey + BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * profTf;
			} else {
				// With several bolts per side, the smaller tension path wins. If the inner path
				// between bolts governs, the shear area is multiplied by 4; otherwise by 2.
				ex = Math.Min(blocktear1_tmp1, blocktear1_tmp2);
				if (ex == blocktear1_tmp1)
					ey = 4 * ((BoltPattern.nv - 1) * ey + BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * profTf;
				else
					ey = 2 * ((BoltPattern.nv - 1) * ey + BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * profTf;
			}

			// Concentric and eccentric block-tearing resistances. They differ only in the 0.5
			// factor on the tension term.
			blockTear_ShearFactor = Fuk * ex / gammaM2 + Fyk * ey / (gammaM0 * Math.Sqrt(3.0));
			blockTear_TensionFactor = 0.5 * Fuk * ex / gammaM2 + Fyk * ey / (gammaM0 * Math.Sqrt(3.0));

			if (N_flange >= 0) {
				Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingVerification"]);

				AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula"]);
				if (top) {
					AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals"],
						m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, M_N, Av, Fyk, gammaM0));
				} else {
					AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended2"]);
					AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals2"],
						m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, M_N, Av, Fyk, gammaM0));
				}

				returnState = Report.Inequality("Inequality_Force", N_flange, plateTensionResistance);

				Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
				AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula_Extended_Vals"],
					N_flange, Anet, Fuk, gammaM2));

				returnState |= Report.Inequality("Inequality_Force", N_flange, plateUltimateTensionResistance);

				if (forBolts) {
					Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
					//Verify the block shear
					GetNEccentricity(fillerData, BoltPattern, out colocalL, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
					// As in the splice plate check, a non-zero eccentricity selects the
					// half-tension formula.
					if (colocalL == 0) {
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula"], 1));
						AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula_Extended1"]);
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals1"],
							N_flange, Fuk, ex, gammaM2, Fyk, ey, gammaM0, Math.Sqrt(3.0)));
						returnState |= Report.Inequality("Inequality_Force", N_flange, blockTear_ShearFactor);
					} else {
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula"], 2));
						AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula_Extended2"]);
						AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals2"],
							N_flange, Fuk, ex, gammaM2, Fyk, ey, gammaM0, Math.Sqrt(3.0)));
						returnState |= Report.Inequality("Inequality_Force", N_flange, blockTear_TensionFactor);
					}
				}
			} else {
				Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
				AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_CompressionYielding_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_CompressionYielding_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding__Formula_Extended_Vals"],
					N_flange, Av, Fyk, gammaM0));
				returnState = Report.Inequality("Inequality_Force", N_flange, plateCompressionResistance);
			}

			return returnState;
		}
		CheckState WebMemberVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
		{
			// Beam web shear at the splice. It uses the side's beam material over the web plate's
			// width times the beam web thickness, then checks block tearing with the same area
			// rules as WebPlateVerifications.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_WebMemberVerifications"]);
			double dVc_sqrt3rd;
			double dFyPlate, dFuPlate;
			double dAv;
			double dBeamWeb;

			Material BeamMaterial;
			if (right) {
				BeamMaterial = m_SecBeamMaterial;
				dBeamWeb = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				BeamMaterial = m_MainBeamMaterial;
				dBeamWeb = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			}
			dFyPlate = BeamMaterial.Fy;
			dFuPlate = BeamMaterial.Fu;

			double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			double gammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

			// Gross shear area of the web: web plate width times the beam's web thickness,
			// multiplied by the identical-object count in the resistance.
			dAv = fillerData.dWidthWebPlate * dBeamWeb;
			dVc_sqrt3rd = BoltInspector.NumberOfIdenticalConnObjs * dFyPlate * dAv / (gammaM0 * Math.Sqrt(3.0));

			Report.AddSubSection(Prompts.Instance["JCheck_WebMemberInShear"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
			AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
			AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFyPlate, fillerData.dWidthWebPlate * dBeamWeb, gammaM0, Math.Sqrt(3.0)));
			returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVc_sqrt3rd); //V,Rd

			Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);

			//Verify the block shear
			double dAnt = Math.Min((BoltPattern.ehL + ((BoltPattern.nh - 1) * BoltPattern.sh) - (((double)BoltPattern.nh - 0.5) * fillerData.dWebBoltsDiameter)) * dBeamWeb,
				((BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 1.0) * fillerData.dWebBoltsDiameter) * dBeamWeb);
			// Block-tearing areas follow the same rules as the web plate check, including min(x,
			// 2x) for the shear path.
			double dAnt_1 = Math.Min(dAnt, (BoltPattern.ehL - 0.5 * fillerData.dWebBoltsDiameter) * dBeamWeb);
			double dAnv_2;
			if (m_dfV[nTorsorsIndex] > 0) {
				dAnv_2 = Math.Min((BoltInspector.MomentArm - BoltPattern.evT - ((double)(BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter)) * dBeamWeb,
					(2 * (BoltInspector.MomentArm - BoltPattern.evT - ((double)(BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter))) * dBeamWeb);
			} else {
				dAnv_2 = Math.Min((BoltInspector.MomentArm - BoltPattern.evB - ((double)(BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter)) * dBeamWeb,
					(2 * (BoltInspector.MomentArm - BoltPattern.evB - ((double)(BoltPattern.nv - 0.5) * fillerData.dWebBoltsDiameter))) * dBeamWeb);
			}

			double fvw_d;

			if (right)
				fvw_d = fillerData.dGapTo2ndBeam;
			else
				fvw_d = fillerData.dGapTo1stBeam;

			// Same lever test as for the web plate: the concentric formula is used only when the
			// lever and the eccentricity are both exactly zero.
			double loadTypeL = BoltPattern.HorizLength / 2 + fvw_d + BoltInspector.BoltHorizontalLeftOffset[1];
			double colocalL;
			GetNEccentricity(fillerData, BoltPattern, out colocalL, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);

			if (loadTypeL == 0 && colocalL == 0) {
				double dVu_sqrt3rd_1 = BoltInspector.NumberOfIdenticalConnObjs * ((dFuPlate * dAnt_1) / gammaM2 + (dFyPlate * dAnv_2) / (gammaM0 * Math.Sqrt(3.0)));
				AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula2"]);
				AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFuPlate, dAnt_1, gammaM2, dFyPlate, dAnv_2, gammaM0, Math.Sqrt(3.0)));
				returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVu_sqrt3rd_1);
			} else {
				double dVu_sqrt3rd_2 = BoltInspector.NumberOfIdenticalConnObjs * ((0.5 * dFuPlate * dAnt_1) / gammaM2 + (dFyPlate * dAnv_2) / (gammaM0 * Math.Sqrt(3.0)));
				AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, dFuPlate, dAnt_1, gammaM2, dFyPlate, dAnv_2, gammaM0, Math.Sqrt(3.0)));
				returnState |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVu_sqrt3rd_2);
			}

			return returnState;
		}

		// Helper functions
		void AddReportLine(JointDesignReport Report, string Line)
		{
			Report.AddParagraph(Line);
		}
		int CalculateNvInner(double InnerPlateDistFromEdge, double InnerPlateWidth, int NoOfRows, double SplicePlateIntermediateDistance, double SplicePlateEdgeDistance, double SplicePlateGaugeDistance)
		{
			// Counts how many bolt rows across the flange fall within the inner plate's reach.
			// Starting after the edge distance, it walks across the rows, subtracting the pitch,
			// or the gauge at the midpoint row, while length remains. For example, reach 210, edge
			// 40, 4 rows, pitch 60 and gauge 100 give 170 → 110 → 10, for a count of 3.
			int nvInner = 0;
			double Length = InnerPlateDistFromEdge + InnerPlateWidth;
			int ProvisionalNoOfRows = NoOfRows;

			// A reach shorter than the edge distance yields 0 bolts.
			Length -= SplicePlateEdgeDistance;
			if (Length < 0)
				return 0;

			// The first row is counted as soon as the reach passes the edge distance.
			if (NoOfRows != 0) {
				nvInner++;
				ProvisionalNoOfRows--;
			}

			// A row is counted only while the remaining length stays positive. Rows are
			// decremented each time one is counted, so the loop ends when either runs out.
			while ((Length > 0) && (ProvisionalNoOfRows != 0)) {
				// When the rows still to count equal half the total, the next step crosses the
				// central gap, so the gauge is used instead of the pitch.
				if (ProvisionalNoOfRows != (NoOfRows / 2)) {
					Length -= SplicePlateIntermediateDistance;
					if (Length > 0) {
						ProvisionalNoOfRows--;
						nvInner++;
					}
				} else {
					Length -= SplicePlateGaugeDistance;
					if (Length > 0) {
						ProvisionalNoOfRows--;
						nvInner++;
					}
				}
			}

			return nvInner;
		}
		double CalculateA(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Gross area of the flange splice plates. For example, a 200 × 15 plate plus two 80 ×
			// 10 inner plates gives 3000 + 1600 = 4600.
			double dAg;

			if (top) {
				dAg = fillerData.dFlangePlateWidthTop * fillerData.dFlangePlateThicknessTop;
				if (fillerData.nCreateInnerPlates == 1) {
					dAg = dAg + (2 * (fillerData.dInnerPlatesThicknessTop * fillerData.dInnerPlatesWidthTop));
				}
			} else {
				dAg = fillerData.dFlangePlateWidthBottom * fillerData.dFlangePlateThicknessBottom;
				if (fillerData.nCreateInnerPlates == 1) {
					dAg = dAg + (2 * (fillerData.dInnerPlatesThicknessBottom * fillerData.dInnerPlatesWidthBottom));
				}
			}

			return dAg;
		}
		double CalculateAnet(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Net area: one hole per bolt across the outer plate. Each of the two inner plates
			// loses only the holes that CalculateNvInner finds within its reach.
			double dAnet;
			double dnv;

			if (top) {
				dAnet = (fillerData.dFlangePlateWidthTop - ((double)BoltPattern.nh * fillerData.dFlangeBoltsDiameterTop)) * fillerData.dFlangePlateThicknessTop;
				if (fillerData.nCreateInnerPlates == 1) {
					dnv = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
					dAnet = dAnet + (2 * (fillerData.dInnerPlatesWidthTop - dnv * fillerData.dFlangeBoltsDiameterTop) * fillerData.dInnerPlatesThicknessTop);
				}
			} else {
				dAnet = (fillerData.dFlangePlateWidthBottom - ((double)BoltPattern.nh * fillerData.dFlangeBoltsDiameterBottom)) * fillerData.dFlangePlateThicknessBottom;
				if (fillerData.nCreateInnerPlates == 1) {
					dnv = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
					dAnet = dAnet + (2 * (fillerData.dInnerPlatesWidthBottom - dnv * fillerData.dFlangeBoltsDiameterBottom) * fillerData.dInnerPlatesThicknessBottom);
				}
			}

			return dAnet;
		}
		double CalculateAnt(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Net tension area for block tearing in the flange splice plates. It takes the smaller
			// of the path between the bolt groups and the two outer edge strips. With several
			// bolts per side it adds twice the inner plates' smaller path.
			double dAnt;
			double diameter;
			double pitch;
			double gauge;
			double ColTension;
			double dPlateThickness;
			double dInnerPlateThickness;
			double dEval1, dEval2;
			double dEval11, dEval22;
			double index, indexInner;
			double pitchCalc, gaugeCalc;

			if (top) {
				pitch = fillerData.dFlangeBoltsIntermDistTop;
				gauge = fillerData.dFlangeBoltsGaugeDistTop;
				diameter = fillerData.dFlangeBoltsDiameterTop;
				dPlateThickness = fillerData.dFlangePlateThicknessTop;
				ColTension = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
				dInnerPlateThickness = fillerData.dInnerPlatesThicknessTop;
				// Edge distances to the inner plates are the outer ones plus the inner plate's
				// distance from the edge.
				pitchCalc = BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeTop;
				gaugeCalc = BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeTop;
			} else {
				pitch = fillerData.dFlangeBoltsIntermDistBottom;
				gauge = fillerData.dFlangeBoltsGaugeDistBottom;
				diameter = fillerData.dFlangeBoltsDiameterBottom;
				dPlateThickness = fillerData.dFlangePlateThicknessBottom;
				ColTension = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
				dInnerPlateThickness = fillerData.dInnerPlatesThicknessBottom;
				pitchCalc = BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeBottom;
				gaugeCalc = BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeBottom;
			}

			// With one bolt per side, only the outer plate counts. For example, nh = 2, gauge 100,
			// d 20 and t 15 give (100 − 20)·15 = 1200 against edges (30 + 30)·15 = 900, so 900.
			if (BoltPattern.nh / 2 == 1) {
				dEval1 = (gauge - ((double)BoltPattern.nh - 1.0) * diameter) * dPlateThickness;
				dEval2 = (BoltPattern.ehL - 0.5 * diameter + (BoltPattern.ehR - 0.5 * diameter)) * dPlateThickness;
				index = Math.Min(dEval1, dEval2);
				dAnt = index;
			} else {
				dEval1 = (((double)BoltPattern.nh - 2.0) * pitch + gauge - ((double)(BoltPattern.nh - 1.0)) * diameter) * dPlateThickness;
				dEval2 = ((BoltPattern.ehL - 0.5 * diameter) + (BoltPattern.ehR - 0.5 * diameter)) * dPlateThickness;
				index = Math.Min(dEval1, dEval2);

				// The inner plate path uses the number of bolts inside the inner plate found by
				// CalculateNvInner.
				dEval11 = ((ColTension - 1.0) * pitch - (ColTension - 1.0) * diameter) * dInnerPlateThickness;
				dEval22 = ((pitchCalc - 0.5 * diameter) + (gaugeCalc - 0.5 * diameter)) * dInnerPlateThickness;
				indexInner = Math.Min(dEval11, dEval22);
				double factorSides;
				// The inner plate term is counted twice, once for each inner plate, and not at all
				// without inner plates.
				if (fillerData.nCreateInnerPlates == 1)
					factorSides = 2.0;
				else
					factorSides = 0;

				dAnt = index + indexInner * factorSides;
			}

			return dAnt;
		}
		double CalculateAnv(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Net shear area for block tearing along the beam. It counts the outer plate's two
			// shear paths plus, with inner plates, twice the inner plate path. For example, nv =
			// 3, pitch 70, evT 40, d 20 and t 15 give 2·(140 + 40 − 50)·15 = 3900.
			double dAnv;
			double pitch;
			double dEval1;
			double dEval2;
			double diameter;
			double dPlateThickness, dInnerPlateThickness;

			double EvTopInner;
			// Pitch and the inner plates' end distance come from the beam on the checked side.
			// Diameter and thicknesses depend only on top or bottom.
			if (top) {
				if (right) {
					pitch = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
					EvTopInner = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamTop;
				} else {
					pitch = fillerData.dFlangeBoltsIntermDist1stBeamTop;
					EvTopInner = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamTop;
				}
				diameter = fillerData.dFlangeBoltsDiameterTop;
				dPlateThickness = fillerData.dFlangePlateThicknessTop;
				dInnerPlateThickness = fillerData.dInnerPlatesThicknessTop;
			} else {
				if (right) {
					pitch = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
					EvTopInner = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamBottom;
				} else {
					pitch = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
					EvTopInner = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamBottom;
				}
				diameter = fillerData.dFlangeBoltsDiameterBottom;
				dPlateThickness = fillerData.dFlangePlateThicknessBottom;
				dInnerPlateThickness = fillerData.dInnerPlatesThicknessBottom;
			}

			if (BoltPattern.nh / 2 == 1) {
				dEval1 = (2.0 * ((double)(BoltPattern.nv - 1.0) * pitch + (BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter)) * dPlateThickness);
				dEval2 = (((double)BoltPattern.nv - 1.0) * pitch + EvTopInner - (BoltPattern.nv - 0.5) * diameter) * dInnerPlateThickness;
			} else {
				dEval1 = (2 * (((double)BoltPattern.nv - 1.0) * pitch + BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * dPlateThickness);
				dEval2 = (((double)BoltPattern.nv - 1.0) * pitch + EvTopInner - (BoltPattern.nv - 0.5) * diameter) * dInnerPlateThickness;
			}

			// Inner plates add two copies of their shear path. Without them, only the outer plate
			// counts.
			double factorSides;
			if (fillerData.nCreateInnerPlates == 1)
				factorSides = 2.0;
			else
				factorSides = 0.0;
			dAnv = dEval1 + factorSides * dEval2;

			return dAnv;
		}
		double CalculateFu(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Ultimate strength used for the splice plates: the smaller of the side's flange plate
			// Fu and the inner plate material Fu for that flange. The inner plate material enters
			// the minimum whether or not inner plates are created.
			double dFuk;
			double FukCol;

			if (top) {
				FukCol = m_TopInnerPlateMaterial.Fu;
				if (right) {
					dFuk = m_RightTopFlangePlateMaterial.Fu;
				} else {
					dFuk = m_LeftTopFlangePlateMaterial.Fu;
				}
				if (FukCol < dFuk) {
					dFuk = FukCol;
				}
			} else {
				FukCol = m_BottomInnerPlateMaterial.Fu;
				if (right) {
					dFuk = m_RightBottomFlangePlateMaterial.Fu;
				} else {
					dFuk = m_LeftBottomFlangePlateMaterial.Fu;
				}
				if (FukCol < dFuk) {
					dFuk = FukCol;
				}
			}
			return dFuk;
		}
		double CalculateFy(RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Yield strength counterpart of CalculateFu. It takes the minimum of flange plate and
			// inner plate Fy for the chosen flange.
			double dFyk, Fyk_Inner;

			if (top) {
				Fyk_Inner = m_TopInnerPlateMaterial.Fy;
				if (right) {
					dFyk = m_RightTopFlangePlateMaterial.Fy;
				} else {
					dFyk = m_LeftTopFlangePlateMaterial.Fy;
				}
				if (Fyk_Inner < dFyk) {
					dFyk = Fyk_Inner;
				}
			} else {
				Fyk_Inner = m_BottomInnerPlateMaterial.Fy;
				if (right) {
					dFyk = m_RightBottomFlangePlateMaterial.Fy;
				} else {
					dFyk = m_LeftBottomFlangePlateMaterial.Fy;
				}
				if (Fyk_Inner < dFyk) {
					dFyk = Fyk_Inner;
				}
			}

			return dFyk;
		}
		CheckState TensionVerificationsOfCategoryC(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
		{
			// Category C net-section check for a bolted flange. It computes the tension per bolt
			// from the axial share and the moment couple, reduced by V times Ev. It checks the
			// force on one row of nh bolts against the net section's yield resistance. A
			// compressive result skips the check and returns kOK.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_TensionVerificationOfCategoryC"]);
			double Resistance;
			double NtSLSk;
			double Anet;
			double dMin;
			double Fy1_Plate = 0;

			double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			double Fy2_Plate, Fy3_Plate;
			// Staggered layouts (types 1 and 2) drop nh/2 bolts. For example, 3 × 2 bolts with
			// stagger 1 gives 6 − 1 = 5.
			int numberOfBolts = BoltPattern.nv * BoltPattern.nh;
			double M_N, M_V;

			if (BoltInspector.StaggerType == 1 || BoltInspector.StaggerType == 2)
				numberOfBolts -= BoltPattern.nh / 2;

			// The moment is reduced by V times the lever Ev set on the inspector in
			// checkBoltsOnFlange, then turned into a flange force over the moment arm.
			M_V = 1000.0 * m_dfM[nTorsorsIndex] - m_dfV[nTorsorsIndex] * BoltInspector.Ev;
			M_N = M_V / BoltInspector.MomentArm;

			if (top) {
				NtSLSk = (m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + M_N) / numberOfBolts;
			} else {
				NtSLSk = (m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - M_N) / numberOfBolts;
			}

			double colDim;
			double diameter;
			double plateThickness;
			double Fe;
			double innerInDist = 0;
			double innerPlateThickness = 0;
			int nv_inner;
			Material BeamMaterial;

			IBeam beam;
			if (right) {
				beam = (IBeam)m_joint.InputObjects[1];
				BeamMaterial = m_SecBeamMaterial;
			} else {
				beam = (IBeam)m_joint.InputObjects[0];
				BeamMaterial = m_MainBeamMaterial;
			}

			double beamWidth = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfW);
			double beamTf = beam.getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTf);
			Fy3_Plate = BeamMaterial.Fy;
			Fe = 0.0;
			if (top) {
				colDim = fillerData.dFlangePlateWidthTop;
				plateThickness = fillerData.dFlangePlateThicknessTop;
				if (right) {
					Fy2_Plate = m_RightTopFlangePlateMaterial.Fy;
				} else {
					Fy2_Plate = m_LeftTopFlangePlateMaterial.Fy;
				}
				// With inner plates, Fe = 2 counts both inner plates. innerInDist holds the inner
				// plate width used in their net area.
				if (fillerData.nCreateInnerPlates == 1) {
					innerInDist = fillerData.dInnerPlatesWidthTop;
					innerPlateThickness = fillerData.dInnerPlatesThicknessTop;
					Fe = 2.0;
					Fy1_Plate = m_TopInnerPlateMaterial.Fy;
				}
				diameter = fillerData.dFlangeBoltsDiameterTop;
				nv_inner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
			} else {
				colDim = fillerData.dFlangePlateWidthBottom;
				plateThickness = fillerData.dFlangePlateThicknessBottom;
				if (right) {
					Fy2_Plate = m_RightBottomFlangePlateMaterial.Fy;
				} else {
					Fy2_Plate = m_LeftBottomFlangePlateMaterial.Fy;
				}
				if (fillerData.nCreateInnerPlates == 1) {
					innerInDist = fillerData.dInnerPlatesWidthBottom;
					innerPlateThickness = fillerData.dInnerPlatesThicknessBottom;
					Fe = 2.0;
					Fy1_Plate = m_BottomInnerPlateMaterial.Fy;
				}
				diameter = fillerData.dFlangeBoltsDiameterBottom;
				nv_inner = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
			}

			// The net section is limited by the thinner and narrower of the splice plate and the
			// beam flange.
			double minThickness = Math.Min(plateThickness, beamTf);
			double minWidth = Math.Min(colDim, beamWidth);

			if (fillerData.nCreateInnerPlates == 0) {
				Anet = (minWidth - (BoltPattern.nh * diameter)) * minThickness;
				dMin = Math.Min(Fy2_Plate, Fy3_Plate);
			} else {
				double EAnet_1 = Fe * (innerInDist - nv_inner * diameter) * innerPlateThickness;
				double EAnet_2 = (minWidth - BoltPattern.nh * diameter) * minThickness;
				Anet = Math.Min(EAnet_1, EAnet_2);
				if (Anet == EAnet_1) {
					dMin = Fy1_Plate;
				} else {
					dMin = Math.Min(Fy2_Plate, Fy3_Plate);
				}
			}

			Resistance = (Anet * dMin) / gammaM0;

			//Verify resistance
			if (NtSLSk >= 0) {
				AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended_Vals"], NtSLSk, BoltPattern.nh, Anet, dMin, gammaM0));
				// The force compared is the per-bolt tension times nh, the bolts in one row across
				// the flange.
				returnState = Report.Inequality("Inequality_Force", (NtSLSk * (BoltPattern.nh)), Resistance);
			}


			return returnState;
		}
		CheckState TensionVerificationsOfCategoryCOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector)
		{
			// Category C net-section check for the web. It takes the largest resultant bolt force
			// from ComputeShearForcesSpliceJoint, multiplies it by the number of vertical bolts,
			// and compares the product with the web's net-section yield resistance.
			CheckState returnState = CheckState.kOK;

			Report.AddSection(Prompts.Instance["JCheck_TensionVerificationOfCategoryC"]);
			double Resistance;
			double NtSLSk;
			double dshearComponentWeb;
			double dcoeffStaggered;
			double dMin_temp;

			double[] dvShaking_section;
			double[] dhShaking_section;
			double dShakingF;
			int k_max;

			double dBeamWeb;

			if (right) {
				dBeamWeb = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			} else {
				dBeamWeb = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData((eProfCommonData)eProfGeneralData.kProfTw);
			}

			// Only the largest resultant bolt force is used afterwards. The other outputs are the
			// direct shares, the moment shares per bolt and the governing bolt index.
			ComputeShearForcesSpliceJoint(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex], out dShakingF, out dshearComponentWeb, out dcoeffStaggered, out dvShaking_section, out dhShaking_section, out k_max, BoltPattern, BoltInspector, right, ref fillerData);

			double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			// The yield strength is the lesser of the web plate and the main beam, on either side.
			dMin_temp = Math.Min(m_WebPlateMaterial.Fy, m_MainBeamMaterial.Fy);
			// The web net area subtracts one hole per vertical bolt row from the lever arm, times
			// the beam's web thickness.
			double tPerp = (BoltInspector.MomentArm - BoltPattern.nv * fillerData.dWebBoltsDiameter) * dBeamWeb;
			Resistance = (tPerp * dMin_temp) / gammaM0;
			// The reported value is the single-bolt force. The compared value is that force times
			// nv.
			NtSLSk = dShakingF;
			dShakingF = (dShakingF * BoltPattern.nv);

			// A negative single-bolt force skips the check and keeps kOK.
			if (NtSLSk >= 0) {
				AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula"]);
				AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended"]);
				AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended_Vals"], NtSLSk, BoltPattern.nv, tPerp, dMin_temp, gammaM0));
				returnState = Report.Inequality("Inequality_Force", dShakingF, Resistance);
			}

			return returnState;
		}
		void ComputeShearForcesSpliceJoint(double dN, double dV, double dM, out double dFvEd, out double dFvEdNx, out double dFvEdVy, out double[] dFvEdMx, out double[] dFvEdMy, out int k_max, RectangularBoltPattern BoltPattern, BoltStrengthCheck BoltInspector, bool right, ref JointFillerData fillerData)
		{
			// Elastic bolt-group analysis. N and V are shared equally over the effective bolts.
			// The eccentric moment is distributed in proportion to each bolt's distance from the
			// group centroid over the sum of squared distances. The largest vector sum is returned
			// along with its index.
			int numberOfBolts = BoltPattern.nv * BoltPattern.nh;

			// Staggered types 1 and 2 remove nh/2 bolts from the count that divides N and V.
			if (BoltInspector.StaggerType == 1 || BoltInspector.StaggerType == 2)
				numberOfBolts -= BoltPattern.nh / 2;

			dFvEdNx = dN / numberOfBolts;
			dFvEdVy = dV / numberOfBolts;

			double dFvw_d;

			if (right)
				dFvw_d = fillerData.dGapTo2ndBeam;
			else
				dFvw_d = fillerData.dGapTo1stBeam;

			// The lever for V is half the group's horizontal length plus the gap to the beam plus
			// the left edge offset.
			double loadTypeL = (BoltPattern.HorizLength / 2) + dFvw_d + BoltInspector.BoltHorizontalLeftOffset[1];

			double colocalL;
			// The eccentricity of N comes from GetNEccentricity, measured to the group's vertical
			// mid-height.
			GetNEccentricity(fillerData, BoltPattern, out colocalL, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
			double XG, YG;
			double[,] Cij_x = new double[10, 10];
			double[,] Cij_y = new double[10, 10];

			// The centroid coordinates come from cumulative spacings. Columns give x and rows give
			// y, with the first bolt at 0.
			XG = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistCols);
			YG = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);

			double sum = 0.0;

			// First pass: collects each bolt's centroid distances and sums cx² + cy², the polar
			// term that divides the moment.
			for (int i = 1; i <= BoltPattern.IntermedDistCols.Length - 1; i++) {
				for (int j = 1; j <= BoltPattern.IntermedDistRows.Length - 1; j++) {
					getRadialDist(i, j, XG, YG, ref Cij_x[i, j], ref Cij_y[i, j], BoltPattern);
					sum = sum + Math.Pow(Cij_x[i, j], 2) + Math.Pow(Cij_y[i, j], 2);
				}
			}

			int n = BoltPattern.nv * BoltPattern.nh;

			dFvEdMx = new double[n];
			dFvEdMy = new double[n];
			// The maximum starts at 0, so a group with all-zero forces reports bolt 0.
			dFvEd = 0;
			k_max = 0;
			int ct = 0;

			for (int i = 1; i <= BoltPattern.IntermedDistCols.Length - 1; i++) {
				for (int j = 1; j <= BoltPattern.IntermedDistRows.Length - 1; j++) {
					// The moment share perpendicular to the radius: the x component uses cy and
					// the y component uses cx.
					dFvEdMx[ct] = (dV * loadTypeL - 1000.0 * dM - dN * colocalL) * Cij_y[i, j] / sum;
					dFvEdMy[ct] = (dV * loadTypeL - 1000.0 * dM - dN * colocalL) * Cij_x[i, j] / sum;
					// Each bolt's resultant adds the direct shares to its moment components and
					// keeps the largest magnitude.
					double dFvEdGeometric = Math.Sqrt(Math.Pow(dFvEdNx + dFvEdMx[ct], 2) + Math.Pow(dFvEdVy + dFvEdMy[ct], 2));
					if (dFvEdGeometric > dFvEd) {
						k_max = ct;
						dFvEd = dFvEdGeometric;
					}
					ct++;
				}
			}
		}
		/// <summary>
		/// Mean position of Length − 1 points along one direction. Point 1 sits at 0 and each later
		/// point is the running sum of dist[1..]. For example, with dist entries 60 and 80 and
		/// Length 4, the points are 0, 60 and 140, and the mean is 200/3 ≈ 66.7.
		/// </summary>
		double getWeightCenterCoordinateOnOneDir(double[] dist)
		{
			double xGcoord = 0.0;
			double tempDist = 0.0;

			// With one point or fewer the centroid is 0.
			int divider = dist.Length - 1;
			if (divider <= 1)
				return 0;

			for (int i = 1; i < (dist.Length - 1); i++) {
				tempDist = tempDist + (double)dist[i];
				xGcoord = xGcoord + (double)tempDist;
			}

			return xGcoord / divider;
		}
		/// <summary>
		/// Position of bolt (i, j) relative to the centroid. Its coordinates are the sums of
		/// spacings before index i in columns and before index j in rows, minus XG and YG.
		/// </summary>
		void getRadialDist(Int32 i, Int32 j, double XG, double YG, ref double CijX, ref double CijY, RectangularBoltPattern BoltPattern)
		{
			double Xgoal, Ygoal;
			int ColIter, RowIter;
			Ygoal = 0;
			Xgoal = 0;
			for (ColIter = 1; ColIter < i; ++ColIter)
				Xgoal = Xgoal + BoltPattern.IntermedDistCols[ColIter];
			for (RowIter = 1; RowIter < j; ++RowIter)
				Ygoal = Ygoal + BoltPattern.IntermedDistRows[RowIter];

			CijX = Xgoal - XG;
			CijY = Ygoal - YG;
		}
		/// <summary>
		/// Effective bolt count used by the bolt checks. On a flange, stagger 1 or 2 removes nh/2
		/// bolts. On the web, stagger 1 removes nv/2 bolts and one more when nv is odd. For
		/// example, nh = 2 and nv = 3 with stagger 1 give 6 − 1 − 1 = 4.
		/// </summary>
		int CalculateBoltsNumber(Int32 nStaggerType, bool bCheckOnFlange, RectangularBoltPattern boltPattern)
		{
			Int32 nBoltsNum = boltPattern.nh * boltPattern.nv;
			if (bCheckOnFlange == true) {
				if (nStaggerType == 1 || nStaggerType == 2)
					nBoltsNum = nBoltsNum - boltPattern.nh / 2;
			} else //Web
			{
				if (nStaggerType == 1) {
					nBoltsNum = nBoltsNum - boltPattern.nv / 2;
					if (boltPattern.nv % 2 != 0)
						nBoltsNum = nBoltsNum - 1;
				} else
					nBoltsNum = nBoltsNum - boltPattern.nv / 2;
			}
			return nBoltsNum;
		}

		/// <summary>
		/// Builds a C-shaped weld outline: an outer rectangle of plate length plus two weld sizes
		/// by plate width plus twice the edge distance, minus the plate area, open at x = 0. Its
		/// moments of inertia and centroid come from the geometry library. Cx is the distance from
		/// the outline's midpoint to the centroid, and Cy is half the diagonal minus one weld size.
		/// </summary>
		void getWeldMommentOfInertia(double dDistanceFromBeamEdge, double aS, double dPlateLength, double dPlateWidth, out double dIx, out double dIy, out double dCx, out double dCy)
		{
			DSCGEOMCOMLib.AugPolygon3d weldCover = new DSCGEOMCOMLib.AugPolygon3dClass();
			DSCGEOMCOMLib.Point3d point1 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point2 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point3 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point4 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point5 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point6 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point7 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point8 = new DSCGEOMCOMLib.Point3dClass();

			// A negative distance from the beam edge is mirrored, so only its magnitude shapes the
			// outline.
			if (dDistanceFromBeamEdge < 0)
				dDistanceFromBeamEdge = -dDistanceFromBeamEdge;

			double LxWC;

			// Traced in order, the eight points go round the outer boundary from the origin and
			// then back along the inner plate edge, closing at point 8.
			point1.Create(0.0, 0.0, 0.0);
			point2.Create(0.0, -dDistanceFromBeamEdge, 0.0);
			point3.Create(-dPlateLength - 2 * aS, -dDistanceFromBeamEdge, 0.0);
			point4.Create(-dPlateLength - 2 * aS, dPlateWidth + dDistanceFromBeamEdge, 0.0);
			point5.Create(0.0, dPlateWidth + dDistanceFromBeamEdge, 0.0);
			point6.Create(0.0, dPlateWidth + aS, 0.0);
			point7.Create(-dPlateLength - aS, dPlateWidth + aS, 0.0);
			point8.Create(-dPlateLength - aS, 0.0, 0.0);
			DSCGEOMCOMLib.vertexInfo vertInfo = new DSCGEOMCOMLib.vertexInfoClass();
			weldCover.AppendNewVertex(point1, vertInfo, false);
			weldCover.AppendNewVertex(point2, vertInfo, false);
			weldCover.AppendNewVertex(point3, vertInfo, false);
			weldCover.AppendNewVertex(point4, vertInfo, false);
			weldCover.AppendNewVertex(point5, vertInfo, false);
			weldCover.AppendNewVertex(point6, vertInfo, false);
			weldCover.AppendNewVertex(point7, vertInfo, false);
			weldCover.AppendNewVertex(point8, vertInfo, true); //close the loop
			DSCGEOMCOMLib.Point3d weightCenter;
			weldCover.GetMomentsOfInertia(out dIx, out dIy, out LxWC, out weightCenter);
			AstSTEELAUTOMATIONLib.IPoint3d midPoint;
			// The midpoint of point 1 and point 4 is the centre of the outer rectangle. For
			// example, L = 100, a = 5, d = 5 and W = 150 put point 4 at (−110, 155) and the
			// midpoint at (−55, 77.5), about 95.0 from the origin, so Cy ≈ 90.0.
			Utils.getRelaPoint((AstSTEELAUTOMATIONLib.IPoint3d)point1, (AstSTEELAUTOMATIONLib.IPoint3d)point4, 0.5, out midPoint);
			dCx = midPoint.DistanceTo((AstSTEELAUTOMATIONLib.IPoint3d)weightCenter);
			dCy = midPoint.DistanceTo((AstSTEELAUTOMATIONLib.IPoint3d)point1) - aS;
		}
		/// <summary>
		/// Eccentricity of N for one side. For the web, it is the distance from a point offset by
		/// half the section depth from the beam's start axis to the bolt or weld centre. For
		/// flanges, it is the negated beam X offset.
		/// </summary>
		void GetNEccentricity(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dNEccentricity, double DistY, bool right, bool web)
		{
			dNEccentricity = 0;

			IVector3d vx, vy, vz;

			Utils.getAngleDirections((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out vx, out vy, out vz);
			bool bIsMainRotated = false;
			// A rotated main beam measures depth with the profile height, otherwise with the
			// profile width.
			Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainRotated, true);
			IBeam beam;
			if (right) {
				beam = (IBeam)m_joint.InputObjects[1];
			} else {
				beam = (IBeam)m_joint.InputObjects[0];
			}

			double h = 0;
			if (bIsMainRotated) {
				h = Utils.getGeometricalData(beam, (eProfCommonData)eProfGeneralData.kProfH);
			} else {
				h = Utils.getGeometricalData(beam, (eProfCommonData)eProfGeneralData.kProfW);
			}

			IPoint3d C;
			// C is the beam's physical coordinate origin moved half the depth along vx. d is its
			// distance from the beam's start point.
			Utils.movePoint(beam.PhysicalCSStart.Origin, vx, h / 2, out C);
			double d = C.DistanceTo(beam.StartPoint);

			if (web) {
				double distWebPlateFromTop;
				// The web plate's top position follows the same alignment and relation rules as
				// the web edge-distance helpers. A centred plate starts at h/2 minus half its
				// width, plus the edge distance and the offset.
				if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3) {
					if (fillerData.nDistanceRelation == 1)   // BOLT_AXIS
				        distWebPlateFromTop = fillerData.dDistWebPlateFromTop;
					else  // PLATE_EDGE
				        distWebPlateFromTop = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
				} else {
					distWebPlateFromTop = h / 2 - (fillerData.dWidthWebPlate / 2) + fillerData.dWebBoltsEdgeDistFromEdges + fillerData.dDistWebPlateFromTop;
				}

				// The result subtracts the group's half-height and the plate position from d.
				dNEccentricity = d - DistY - distWebPlateFromTop; //ex
			} else {
				dNEccentricity = -beam.BeamOffsetX; //ex
			}
		}

		/// <summary>
		/// Additional reduction factor for bolt shear. A reinforced web with a plate of at least
		/// d/3 gives 9d/(8d + 3tp). A joint length over 15d then replaces it with 1 − (Lj −
		/// 15d)/(200d). When neither applies, 0.0 is returned.
		/// </summary>
		double Calculate_dFvRd(RectangularBoltPattern boltPattern, double dLj, double dThicknessRightReinforcementPlate,
			double dThicknessLeftReinforcementPlate, bool bBoltCheckingOnRightFlange, int nWebReinforcedPlate)
		{
			double returnValue = 0.0;
			double dVariable;

			if (nWebReinforcedPlate == 1) {
				if (bBoltCheckingOnRightFlange) {
					// For example, d = 20 and tp = 10 (≥ 6.67) give 180/(160 + 30) ≈ 0.947.
					if (dThicknessRightReinforcementPlate >= boltPattern.BoltDiameter / 3) {
						dVariable = 9 * boltPattern.BoltDiameter / (8 * boltPattern.BoltDiameter + 3 * dThicknessRightReinforcementPlate);
						returnValue = dVariable;
					}
				} else {
					if (dThicknessLeftReinforcementPlate >= boltPattern.BoltDiameter / 3) {
						dVariable = 9 * boltPattern.BoltDiameter / (8 * boltPattern.BoltDiameter + 3 * dThicknessLeftReinforcementPlate);
						returnValue = dVariable;
					}
				}
			}

			// For example, d = 20 and Lj = 400 exceed 300 and give 1 − 100/4000 = 0.975,
			// overwriting any reinforcement factor.
			if (dLj > 15 * boltPattern.BoltDiameter) {
				dVariable = 1 - ((dLj - 15 * boltPattern.BoltDiameter) / (200 * boltPattern.BoltDiameter));
				returnValue = dVariable;
			}

			return returnValue;
		}

		/// <summary>
		/// Picks the chapter heading for a bolt check. The flange flags decide upper or lower and
		/// left or right. For the web, only the right-web flag matters.
		/// </summary>
		void DisplayChapterName(ref JointDesignReport Report, bool bBoltCheckingOnFlange, bool bBoltCheckingOnUpperFlange, bool bBoltCheckingOnRightFlange, bool bBoltCheckingOnRightWeb)
		{
			if (bBoltCheckingOnFlange) {
				if (bBoltCheckingOnUpperFlange) {
					if (bBoltCheckingOnRightFlange) {
						Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightUpperFlange"]);
					} else {
						Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftUpperFlange"]);
					}
				} else {
					if (bBoltCheckingOnRightFlange) {
						Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightLowerFlange"]);
					} else {
						Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftLowerFlange"]);
					}
				}
			} else {
				if (bBoltCheckingOnRightWeb) {
					Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightWeb"]);
				} else {
					Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftWeb"]);
				}
			}
		}

		/// <summary>
		/// Reports no used parameters: the ref argument receives an empty string array.
		/// </summary>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			string[] foo = new string[0];
			pUsedParams = foo;
		}

		#endregion

		#region Private member variables
		/// <summary>
		/// Set by the host through the Joint property and read by every check.
		/// </summary>
		private StressModuleJoint m_joint;
		private DesignSystem m_DesignSystem;
		/// <summary>
		/// Dialog pages kept alive while the host shows them. They are disposed and cleared by
		/// FreeUserPages and FreeUserTorsorsPage.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;
		private SettingsDlg m_SettingsPage;

		/// <summary>
		/// Options copied into each BoltStrengthCheck. Slip resistance and bolt option together
		/// decide whether the category C checks run.
		/// </summary>
		private eBoltThreadCondition m_BoltThreadCondition;
		private eSlipResistant m_SlipResistant;
		private eDetailedReportFormat m_DetailedReportFormat;
		private eTextReportFormat m_ConclusionReportFormat;
		private eStandardEN m_StandardEN;
		private eSteel m_Steel;
		private eBoltsOption m_BoltsOption;

		private AstDocReport.eDisplayOptions m_DisplayOptions;

		private double m_dFrictionCoefficient;

		/// <summary>
		/// Exposed through RecalculateSimpleMaxTorsor. It starts at 0.
		/// </summary>
		private int m_nRecalculateSimpleMaxTorsor;

		/// <summary>
		/// Per-load-case data. Case names drive the loop in CheckJoint, and M, N and V are indexed
		/// by the same case number in every check.
		/// </summary>
		private string[] m_sCaseName;
		private double[] m_dfM;
		private double[] m_dfN;
		private double[] m_dfV;

		/// <summary>
		/// Beam materials: the main one goes with input 0 and the secondary one with input 1 in
		/// most checks.
		/// </summary>
		private Material m_MainBeamMaterial, m_SecBeamMaterial;

		/// <summary>
		/// Plate materials per position. The inner plate materials feed the strength minima even
		/// when no inner plates are created.
		/// </summary>
		private Material m_RightTopFlangePlateMaterial, m_LeftTopFlangePlateMaterial,
			m_RightBottomFlangePlateMaterial, m_LeftBottomFlangePlateMaterial,
			m_TopInnerPlateMaterial, m_BottomInnerPlateMaterial, m_WebPlateMaterial;

		/// <summary>
		/// Added to each bolt diameter to size the pattern holes.
		/// </summary>
		private double m_dfHoleTolerance;

		/// <summary>
		/// Reinforcement plate thicknesses compared with d/3 in Calculate_dFvRd. The right one is
		/// used for flange bolts and the left one for web bolts.
		/// </summary>
		private double dThicknessRightReinforcementPlate;
		private double dThicknessLeftReinforcementPlate;

		/// <summary>
		/// Weld sizes collected for the report summary. Entries are added only while load case 0 is
		/// checked.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;

		#endregion


	}
}
