/*
 * Runs an EC3 check of a flange haunch joint as a COM-visible module. The host calls this class
 * through the module interfaces it implements. The host sets Joint first, and most members read
 * m_joint. CheckJoint reads the dialog settings into a filler record and derives the haunch, bolt
 * and offset geometry. It then runs one chain of checks per load case, combining their statuses,
 * and writes a text report and a detailed report. The dialog pages it creates get a reference back
 * to this object through setJoint, and the FreeUser methods dispose them.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DotNetRoots.DatabaseAccess;
using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using EC3JointDesign;

namespace EC3JointDesign
{
	/// <summary>
	/// Implementation of an Ast module.
	/// </summary>
	[Guid("791281A5-BE49-43dc-A570-7C203902A42B")]
	[ComVisible(true)]
	public partial class FlangeHaunchDesign :
		INodeStressAppModule,
		INodeStressAppModuleExtension
	{
		/// <summary>
		/// A specific string that also supports units, for string input/output.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;

		/// <summary>
		/// Common information passed to every NSA module during design/check.
		/// </summary>
		private StressModuleJoint m_joint;

		/// <summary>
		/// The class that represents the Torsors dialog box.
		/// </summary>
		private TorsorsDlg m_pTorsorsPage = null;

		/// <summary>
		/// The class that represents the Simple Torsors dialog box.
		/// </summary>
		private SimpleTorsorsDlg m_SimpleTorsorsPage = null;

		/// <summary>
		/// The class that represents the Settings dialog box.
		/// </summary>
		private SettingsDlg m_SettingsPage = null;

		#region Loadings, steel grades and thicknesses

		/// <summary>
		/// Forces and moments.
		/// </summary>
		private string[] m_sCaseName = new string[1];
		/// <summary>
		/// These arrays and m_sCaseName hold one entry per load case at the same index; CheckJoint
		/// loops over m_sCaseName and hands these arrays to addLoadingCases.
		/// </summary>
		double[] m_dfV = new double[1];
		double[] m_dfN = new double[1];
		double[] m_dfM = new double[1];
		double[] m_dfV_proj = new double[1];
		double[] m_dfN_proj = new double[1];

		#endregion

		#region Structural elements: QuadPlate, Channel, ...

		Material m_MainBeamMaterial;
		Material m_SecBeamMaterial;
		Material m_PlateMaterial;
		Material m_HaunchMaterial;
		Material m_StiffenerMaterial;
		double m_dSecBeamFlangeThick = 10.0;
		double m_dSecBeamHeight = 100.0;
		double m_dHaunchHeight = 300.0; // Height along the main beam.
		double m_dHaunchLength = 0.0;
		double m_dHaunchFlange = 0.0;
		/// <summary>
		/// CheckJoint sets the top and bottom offsets from getVerticalDistBtwPlateAndSecBeam,
		/// called with true for the top and false for the bottom.
		/// </summary>
		double m_dTopSecOff = 0.0;
		double m_dBottomSecOff = 0.0;
		double m_dDistFromPlTopToMorrisStiff = 0.0;
		bool m_bHaunchDirSameAsZWCS = true;
		double m_dCalculatedDistTop = 0;
		double m_dCalculatedDistBottom = 0;

		#endregion

		#region User modifications

		DesignSystem m_DesignSystem = DesignSystem.Metric;
		int m_nRecalculateSimpleMaxTorsor = 0;
		eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;
		/// <summary>
		/// GetLastReportFilename overwrites this from the stored report format, and CheckJoint
		/// reads it to choose an RTF or HTML detailed report.
		/// </summary>
		eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.RTF;
		/// <summary>
		/// LongTxt produces the conclusion report, and any other value produces the short report;
		/// both are written to the same .txt name.
		/// </summary>
		eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
		eStandardEN m_StandardEN = eStandardEN.EN_10025;

		/// <summary>
		/// Passed to report.SetDisplayFormula just before the reports are generated.
		/// </summary>
		AstDocReport.eDisplayOptions m_DisplayOptions = AstDocReport.eDisplayOptions.ShowSampleValues;
		#endregion

		#region Loads/resistance-capacity variables
		/// <summary>
		/// Read after the load-case loop in CheckJoint, where addWeldsThickness adds it to the
		/// report.
		/// </summary>
		List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

		/// <summary>
		/// CheckJoint resets this on each run and sets it only for haunch type 2.
		/// </summary>
		bool m_bFlangeHaunchMissing = false;
		#endregion

		/// <summary>
		/// Standard constructor, invoked by COM.
		/// </summary>
		public FlangeHaunchDesign()
		{
			
		}

		~FlangeHaunchDesign()
		{
		}

		#region Design Extensions

		/// <summary>
		/// The joint handled by this Ast module.
		/// </summary>
		public StressModuleJoint Joint
		{
			// GetLastReportFilename, the page methods and CheckJoint all dereference m_joint, so
			// they need this setter to have been called first.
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
				// The getter returns a fixed string, and the setter discards the value it is
				// given.
				return "Standard";
			}
			set
			{
			}
		}

		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Returns JS_Uninit, which agrees with GetProcessingModes reporting export as unavailable.
		/// </summary>
		public eJointStatus ExportJoint()
		{
			return eJointStatus.JS_Uninit;
		}

		/// <summary>
		/// Quit dealing with user pages *before* they are destroyed.
		/// </summary>
		public void FreeUserPages()
		{
			// Setting each field to null after Dispose means a second call skips the page instead
			// of disposing it again. The simple torsors page is handled separately by
			// FreeUserTorsorsPage.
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

		public bool GetFeatureName(ref string FeatureName)
		{
			// Sets a fixed feature name and returns true.
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}

		public void InvalidFeature(int reserved)
		{
		}

		/// <summary>
		/// Returns an empty name, which agrees with import and export being reported as
		/// unavailable.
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
		/// Return the filename (full path) of the last report produced by this module.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			// The quick report is the .txt file that CheckJoint writes under the same module
			// output name.
			if (bQuickReportFilename)
				return m_joint.GetModuleOutputFileName(this) + ".txt";

			// Looks up the per-joint "ReportFormat" value and falls back to the global
			// "JointDesignReportFormat" default, which itself defaults to 0. For example, 0 gives
			// RTF and ".rtf", while 1 or any other value gives HTML and ".html".
			int nDetailedReportFormat =
				(int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
					AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

			if (0 == nDetailedReportFormat)
			{
				m_DetailedReportFormat = eDetailedReportFormat.RTF;
				return m_joint.GetModuleOutputFileName(this) + ".rtf";
			}
			m_DetailedReportFormat = eDetailedReportFormat.HTML;
			return m_joint.GetModuleOutputFileName(this) + ".html";
		}

		/// <summary>
		/// Report which processing modes are available.
		/// </summary>
		public void GetProcessingModes(
			out bool bCheckAvailable,
			out bool bPresizeAvailable,
			out bool bImportAvailable,
			out bool bExportAvailable,
			out bool bUseLoadCasesAvailable)
		{
			// Only checking and the use of load cases are offered; presize, import and export
			// return JS_Uninit elsewhere in this class.
			bCheckAvailable = true;
			bPresizeAvailable = false;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = true;
		}

		/// <summary>
		/// Return the standard property page for this module.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			// Create user page
			m_pTorsorsPage = new TorsorsDlg(true);
			// The dialog receives this module before its window handle is taken. The handle is
			// narrowed to Int32 for the page's hWnd.
			m_pTorsorsPage.setJoint(this);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88136;
			page.hWnd = m_pTorsorsPage.Handle.ToInt32();
			pagesRet.Add(page);
		}

		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			// The sheet prompt and the page title use the same numeric id.
			pPropSheetData.SheetPrompt = 88140;
			// Create user page
			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);
			RulePage page = m_joint.CreateRulePage();
			page.title = 88140;
			page.hWnd = m_SettingsPage.Handle.ToInt32();
			pagesSettingsRet.Add(page);
		}

		public void GetUserTorsorsPage(RulePage pageRet)
		{
			// Create user page
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);
			// Only hWnd is set here; the caller supplies the page object itself.
			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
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

		public eJointStatus ImportJoint()
		{
			return eJointStatus.JS_Uninit;
		}

		public eJointStatus PresizeJoint()
		{
			return eJointStatus.JS_Uninit;
		}

		public eJointStatus CheckJoint()
		{
			// A joint that does not have exactly two input objects returns JS_Uninit before any
			// report is built.
			eJointStatus retStatus = eJointStatus.JS_Uninit;

			if (m_joint.InputObjects.Count != 2)
				return retStatus;

			// Each check's status is OR-ed into this value, so a bit set by any check in any load
			// case stays in the final result.
			retStatus = eJointStatus.JS_Ok;
			JointDesignReport report = new JointDesignReport(new UnitsManager(m_joint.Units));

			#region Report Headers and First Page
			report.Name = Prompts.Instance["FlangeHaunch_ReportTitle"];
			bool bFillerCreated;
			// Runs before the loading cases are added to the report and before readFillerData
			// fills the filler record.
			setDefaultValues(true, out bFillerCreated);
			// This formatter is shared by the report helpers in the rest of this method.
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			report.SubTitle = Prompts.Instance["Standard"];
			report.AddDescription(Prompts.Instance["FlangeHaunch_ReportTitle"] + " " + Prompts.Instance["Description"]);
			EC3Utils.addConnectedElements(report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(40102), AstCrtlDb.Instance.readUPS_PRP(87279) });
			EC3Utils.addForcesAtEdges();
			EC3Utils.addLoadingCases(report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			EC3Utils.addJointDescription(report, this, m_UnitFormattableString);
			EC3Utils.addJointDetailPictures(report, m_joint, this, m_DetailedReportFormat, "EC3FlangeHaunch_NSAModule");
			#endregion

			#region Main Calculations
			// Filler is passed by ref to readFillerData and checkBolts. Changes they make are
			// therefore seen by the later checks in the same case and in later cases.
			FlangeHaunchDesign.JointFillerData Filler = new JointFillerData();

			// Place in Filler all settings from the user interface
			readFillerData(ref Filler);
			
			// Calculate initial placement of the haunch and bolts
			computeHaunchDimensions4Check(Filler);
			// The order here is haunch dimensions first, then the bolt pattern, then the top and
			// bottom plate-to-beam offsets.
			RectangularBoltPattern BoltPattern;
			getBoltPattern(Filler, out BoltPattern);
			m_dTopSecOff = getVerticalDistBtwPlateAndSecBeam(Filler, true, false);
			m_dBottomSecOff = getVerticalDistBtwPlateAndSecBeam(Filler, false, false);

			ArrayList Stiffs, WebsPresent;
			double[,] StiffnessPairs;
			int FlangeHaunchMissingCase = -1;
			// Both values start at -1 and are then set by getStiffenerIndexes.
			int SecBeamMissingCase = -1;

			// For haunch type 2, a flange plate with zero width or zero thickness counts as a
			// missing haunch flange. The flag is cleared here first, so each check decides it afresh.
			m_bFlangeHaunchMissing = false;
			if (Filler.nHaunchType == 2)
			{
				if (Utils.Equals(Filler.dHaunchFlangePlateWidth, 0.0) || Utils.Equals(Filler.dHaunchFlangePlateThickness, 0.0))
				{
					m_bFlangeHaunchMissing = true;
				}
			}
			// The bolt pattern is recomputed with argument 0 before the stiffener indexes,
			// stiffness pairs and web flags are derived from it.
			recomputeBoltPattern(Filler, BoltPattern, 0);
			getStiffenerIndexes(Filler, BoltPattern, out Stiffs, out StiffnessPairs, out WebsPresent, out FlangeHaunchMissingCase, out SecBeamMissingCase);

			// Runs once for each case name; with the initial one-element array, that is a single
			// pass.
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

				// A new stiffener check is made for each case. It is configured for case i and
				// shared by the bolt, column, haunch and rotational stiffness checks.
				StiffenersStrengthCheck SWCheck = new StiffenersStrengthCheck();
				setValuesForStiffenersStrengthCheck(report, Filler, BoltPattern, FlangeHaunchMissingCase, SecBeamMissingCase, ref SWCheck, i);

				eJointStatus lTempStatus = eJointStatus.JS_Uninit;
				double[] dTopForcePointY, dTopForcePointZ, dBottomForcePointY, dBottomForcePointZ;
				double dWincliForMaxTop, dStifnessModulus, dResistfactor;

				// The force points, inclination, stiffness modulus and resistance factor returned
				// here are used later by checkRotationalStiffness, so checkBolts must run first.
				lTempStatus = checkBolts(report, BoltPattern, ref Filler, SWCheck, Stiffs, WebsPresent, StiffnessPairs, out dTopForcePointY, out dTopForcePointZ, out dBottomForcePointY, out dWincliForMaxTop, out dStifnessModulus, out dResistfactor, out dBottomForcePointZ, i);
				retStatus = retStatus | lTempStatus;
				lTempStatus = checkPlate(report, BoltPattern, Filler, i);
				retStatus = retStatus | lTempStatus;

				lTempStatus = checkColumn(report, Filler, SWCheck, i);
				retStatus = retStatus | lTempStatus;

				double Mj_Rd, FcomRd, FtRd, RdMSIni;
				// Mj_Rd, FcomRd, FtRd and RdMSIni from this check are inputs to checkWelds, so the
				// weld check has to follow it.
				lTempStatus = checkHaunchAndRafter(report, Filler, SWCheck, out Mj_Rd, out FcomRd, out FtRd, out RdMSIni, i);
				retStatus = retStatus | lTempStatus;

				lTempStatus = checkWelds(report, BoltPattern, Filler, Mj_Rd, FcomRd, FtRd, RdMSIni, i);
				retStatus = retStatus | lTempStatus;

				// Column Web Shear - Column Web Transverse Compression Resistance
				retStatus = retStatus | (SWCheck.Check() == SWCheckResult.Success ? eJointStatus.JS_Ok : eJointStatus.JS_Ko);

				// Rotational Stiffness inspection.
				lTempStatus = checkRotationalStiffness(report, BoltPattern, Filler, SWCheck, dTopForcePointY,
					dTopForcePointZ, dBottomForcePointY, dWincliForMaxTop, dStifnessModulus, dResistfactor,
					dBottomForcePointZ, i);
				// The stiffener check's own result is mapped to JS_Ok when it returns Success and
				// to JS_Ko otherwise, and it is combined the same way as the other checks.
				retStatus = retStatus | lTempStatus;
			}

			// Runs once after all load cases and writes capacity parameters to the joint from the
			// completed report.
			Utils.SetParametersConnectionCapacity(m_joint, this, report);
			#endregion

			#region Report Middle Pages: Torsors and Local Coordinate Systems, Welds
			EC3Utils.addWeldsThickness(report, m_UnitFormattableString, m_WeldsThickness);
			#endregion

			#region Report Last Pages: Conclusion

			// The conclusion is built from the status combined over every check and every case.
			EC3Utils.addConclusion(report, retStatus);
			#endregion

			#region Generate reports
			report.SetDisplayFormula(m_DisplayOptions);
			report.SetSupportMathMl(true);
			report.SetSupportGreekLetters(true);

			// Both report files share the module output name and differ only in extension.
			if (m_ConclusionReportFormat == eTextReportFormat.LongTxt)
			{
				report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}
			else
			{
				report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}
			if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
			{
				report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			}
			else
			{
				report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
			}
			#endregion

			return retStatus;
		}

		/// <summary>
		/// Specify a list of parameters used by this module.
		/// </summary>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			// These names are the joint parameters this module declares to the host.
			string[] UsedParams =
			{
				"EndPlateThickness", "ConstructionGap",
				"EndPlateLengthChoice", "EndPlateLength", "EndPlateProjTop", "EndPlateProjBottom",	// Length.
				"EndPlateWidthChoice", "EndPlateWidth", "EndPlateProjLeft", "EndPlateProjRight",	// Width.
				"CapPlateType", "CapPlateHorizontal", "CapPlateThickness",
				"ContinuousColumn", "ColumnExtension",
				"HaunchType", "HaunchPosition",
				"HaunchLengthSettings", "HaunchHeightSettings",
				"HaunchLength", "HaunchHeight",
				"Chamfer1", "Chamfer2", "Chamfer3",
				"HaunchClass", "HaunchWebPlateThickness",
				"HaunchFlangePlateThickness", "HaunchFlangePlateWidth",
				"AdditionalPlateUnderHaunch", "AdditionalPlateThickness",
				"ColumnStiffeningType", "ColumnStiff1Type", "ColumnStiff2Type",
				"ColumnStiff3Type", "RafterStiff4Type",
				"MorrisThickness", "MorrisWidth", "MorrisStartFrom", "MorrisClearance", "MorrisChamfer",	// with Morris settings.
				"CreateRib", "RibStartFrom", "RibNumber", "RibThickness",							// with Rib settings.
				"WebDoublerSide", "WebDoublerWidthSetting", "WebDoublerWidth",
				"WebDoublerHeightSetting", "WebDoublerHeight", "WebDoublerThickness",
				"S2Present", "S2RafterLength", "S2TopDistance", "S2Side", "S2Thickness",
				"S2CornerFinish", "S2CornerFinishSizeAtColumn",
				"BoltsDiameter",
				"BoltsOnGaugeLine", "BoltsHorDistance",
				"BoltsNumberPerSide", "BoltsIntermDistance", "BoltsDistanceToPreviousBolt",
				"BoltsGroup1LinesNumber", "BoltsGroup1Reinforcement", "BoltsGroup2LinesNumber", "BoltsGroup2Reinforcement",
				"BoltsGroup3LinesNumber", "BoltsGroup3Reinforcement", "BoltsGroup4LinesNumber", "BoltsGroup4Reinforcement",
				"BoltsReinforcementPlateThickness",
				"OutsideStiffOnRafter",
				"WeldStiffFlange", "WeldStiffWeb", "WeldHaunchFlange", "WeldHaunchWeb",
				"WeldCapPlateFlange", "WeldRafterFlange", "WeldRafterWeb", "WeldHaunchRafter",
				"Justification1", "Justification2", "Justification3", "Justification4",
				"SlopedStiffDirection", "SlopedStiffThickness", "SlopedStiffLengthType", "SlopedStiffLengthValue", "SlopedStiffCornerFinishType", "SlopedStiffCornerFinishSize"
			};
			// The string array is returned to the caller through the System.Array reference.
			pUsedParams = UsedParams;
		}

		#endregion
	}
}
