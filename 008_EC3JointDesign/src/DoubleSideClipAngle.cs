/*
 * Checks a joint of a main member (input object 0) and two secondary beams (inputs 1 and 2), each
 * tied to it by angle cleats that may be bolted or welded at either end, as a COM module driven by
 * the host. The host assigns Joint, may request dialog pages, and calls CheckJoint. CheckJoint
 * runs setDefaultValues to load options, per-beam forces and materials into fields, reads the
 * joint parameters into a JointFillerData value, builds bolt patterns and cope sizes per side,
 * then runs bolt or weld, angle, beam and coped-beam checks for each paired load case. The
 * statuses are OR-ed together and the report is written as text plus RTF or HTML.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using DSCRootsCOMLib;
using ProfType = DSCPROFILESACCESSCOMLib.ProfType;
using ProfTypeClass = DSCPROFILESACCESSCOMLib.ProfTypeClass;

namespace EC3JointDesign
{
	/// <summary>
	/// Exposed to COM under a fixed GUID so the host can create the module by that identity;
	/// changing the GUID makes it a different COM class to every caller.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("E995E0CE-6E2E-4ef9-9576-53C411C559C1")]
	public class DoubleSideClipAngle : INodeStressAppModule, INodeStressAppModuleExtension
	{
        /// <summary>
        /// Formats unit-aware report text through GenericString. It stays null until CheckJoint or
        /// setInputBeamData builds it from the joint's units, so every Format call in the check
        /// methods relies on one of those having run first.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Joint under design, set by the host through Joint. Nearly every method reads its
        /// InputObjects, parameters or units, so it must be assigned before pages are requested or
        /// CheckJoint runs.
        /// </summary>
        private StressModuleJoint m_joint;

        /// <summary>
        /// Unit system passed to every bolt pattern and check object; the constructor and
        /// setDefaultValues both start from Metric before Utils.getDesignSystem may replace it with
        /// the joint's value.
        /// </summary>
        private DesignSystem m_DesignSystem;

        /// <summary>
        /// Force input dialogs for the first and second secondary beam. GetUserPages creates them
        /// and hands their window handles to the host, and FreeUserPages disposes them.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage1;
		private TorsorsDlg m_pTorsorsPage2;
		/// <summary>
		/// Single dialog used when the host asks for one simple torsor page; it is released by its
		/// own method, FreeUserTorsorsPage, not by FreeUserPages.
		/// </summary>
		private SimpleTorsorsDlg m_SimpleTorsorsPage;

        /// <summary>
        /// Settings dialog built by GetUserSettingsPages and released by FreeUserPages together
        /// with the two torsor pages.
        /// </summary>
        private SettingsDlg m_SettingsPage;

        /// <summary>
        /// The design options below start with constructor defaults and are overwritten by
        /// setDefaultValues from the module's stored data, each read falling back to a default when
        /// nothing is stored; the bolt checks copy them onto every BoltStrengthCheck they create.
        /// </summary>
        private eBoltThreadCondition        m_BoltThreadCondition;
        private eDetailedReportFormat       m_DetailedReportFormat;
        private eTextReportFormat           m_ConclusionReportFormat;
        /// <summary>
        /// Only stored and returned through RecalculateSimpleMaxTorsor; no calculation in this
        /// class reads it.
        /// </summary>
        private int                         m_nRecalculateSimpleMaxTorsor;
        private eStandardEN                 m_StandardEN;
        private eBoltsOption                m_BoltsOption;
        private eSlipResistant              m_SlipResistant;
        private eDisplayOptions				m_DisplayOptions;
        /// <summary>
        /// Friction coefficient for slip checks, derived in setDefaultValues from the stored
        /// friction class through Utils.getFrictionCoefficient.
        /// </summary>
        private double                      m_dFrictionCoefficient;

        /// <summary>
        /// Load case names and forces per secondary beam: suffix 1 belongs to input object 1,
        /// reported as the left side, and suffix 2 to input object 2, the right side. Element i of
        /// each array is one load case, and CheckJoint pairs case i of beam 1 with case i of beam 2
        /// up to the shorter list.
        /// </summary>
        private string[]                    m_sCaseName1;
        private string[]                    m_sCaseName2;
        /// <summary>
        /// Axial force (N), bending moment (M) and shear (V) per load case as produced by
        /// Utils.computeTheEfforts; the check methods pass absolute values where only magnitude
        /// matters and read the signs separately.
        /// </summary>
        private double[]                    m_dfN1;
        private double[]                    m_dfN2;
        private double[]                    m_dfM1;
        private double[]                    m_dfM2;
        private double[]                    m_dfV1;
        private double[]                    m_dfV2;
        /// <summary>
        /// Shear and axial forces of each beam projected against the main member by
        /// Utils.getCombinedForcesDataAtMain. They feed the horizontally aligned secondary bolt
        /// check, the sign of V in the angle checks and the coped-beam check, so they need an
        /// element for every paired case index.
        /// </summary>
        private double[]                    m_dfV1_Proj;
        private double[]                    m_dfN1_Proj;
        private double[]                    m_dfV2_Proj;
        private double[]                    m_dfN2_Proj;
        
        /// <summary>
        /// Material of each input object by index, filled in setDefaultValues: index 0 is the main
        /// member, 1 and 2 the secondary beams.
        /// </summary>
        private Material[]                  m_InputObjectsMaterial;
        /// <summary>
        /// Cleat material per side: a configured default, replaced during checking by the material
        /// of the first created angle with a matching role name.
        /// </summary>
        private Material                    m_AngleFromLeftSideMaterial;
        private Material                    m_AngleFromRightSideMaterial;
        /// <summary>
        /// Weld sizes gathered by the weld checks for the report's weld table; each weld check
        /// appends only on the first load case.
        /// </summary>
        private List<WeldInfo>              m_WeldsThickness;

        /// <summary>
        /// Gives every field a usable value before setDefaultValues runs: each force array gets one
        /// zero element so index 0 is valid, and the material array one empty slot.
        /// </summary>
        public DoubleSideClipAngle()
		{
            m_DesignSystem = DesignSystem.Metric;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;

            m_StandardEN = eStandardEN.EN_10025;
            m_BoltsOption = eBoltsOption.Normal;

            // Raw enum value; setDefaultValues replaces it with the stored display option or the
            // configured default.
            m_DisplayOptions = (eDisplayOptions)4;
            // Starting coefficient; setDefaultValues replaces it with the value for the stored
            // friction class.
            m_dFrictionCoefficient = 0.5d;

            // Case name arrays start with one null entry; setDefaultValues replaces them through
            // computeTheEfforts before any name is read.
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];
            m_dfN1 = new double[1] { 0d };
            m_dfN2 = new double[1] { 0d };
            m_dfM1 = new double[1] { 0d };
            m_dfM2 = new double[1] { 0d };
            m_dfV1 = new double[1] { 0d };
            m_dfV2 = new double[1] { 0d };
            m_dfV1_Proj = new double[1] { 0d };
            m_dfN1_Proj = new double[1] { 0d };
            m_dfV2_Proj = new double[1] { 0d };
            m_dfN2_Proj = new double[1] { 0d };
            m_InputObjectsMaterial = new Material[1];
            m_WeldsThickness = new List<WeldInfo>();
		}

		~DoubleSideClipAngle()
		{
		}

		/// <summary>
		/// Host-assigned joint; the getter returns the same object every check reads.
		/// </summary>
		public StressModuleJoint Joint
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

		/// <summary>
		/// The getter returns fixed text and the setter discards its value, so assigning Standard
		/// changes nothing.
		/// </summary>
		public string Standard
		{
			get
			{
				return "Standard";
			} set {}
		}

		/// <summary>
		/// Reports the design engine as present on every call; no condition is tested.
		/// </summary>
		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Export does no work and reports done; GetProcessingModes also tells the host that export
		/// is not offered.
		/// </summary>
		public eJointStatus ExportJoint()
		{
			return eJointStatus.JS_DONE;
		}

		/// <summary>
		/// Disposes the two torsor dialogs and the settings dialog and clears each field, so a
		/// second call does nothing and GetUserPages can build fresh pages afterwards. The simple
		/// torsor page is left to FreeUserTorsorsPage.
		/// </summary>
		public void FreeUserPages()
		{
			if (m_pTorsorsPage1 != null)
			{
				m_pTorsorsPage1.Dispose();
				m_pTorsorsPage1 = null;
			}

			if (m_pTorsorsPage2 != null)
			{
				m_pTorsorsPage2.Dispose();
				m_pTorsorsPage2 = null;
			}

            if (m_SettingsPage != null)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}
		}

		/// <summary>
		/// Disposes the simple torsor dialog and clears the field so a later GetUserTorsorsPage
		/// creates a new one.
		/// </summary>
		public void FreeUserTorsorsPage()
		{
			if (m_SimpleTorsorsPage != null)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

		/// <summary>
		/// Fills the feature name the host uses for this module and reports success.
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
		/// Empty names mean the module has no export or import file; ExportJoint and ImportJoint
		/// match by doing no work.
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
		/// Returns the report file name matching what CheckJoint writes. The quick report ends in
		/// .txt. Otherwise it rereads the stored report format, defaulting to the
		/// JointDesignReportFormat setting: 0 gives .rtf and any other value .html, and
		/// m_DetailedReportFormat is updated to match. Example: a stored format of 1 returns the
		/// output name plus .html and sets the field to HTML.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
			{
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			}
            else
			{
                int format = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", 
                    AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
				if (format == 0)
				{
					m_DetailedReportFormat = eDetailedReportFormat.RTF;
					return m_joint.GetModuleOutputFileName(this) + ".rtf";
				}
                
                m_DetailedReportFormat = eDetailedReportFormat.HTML;
				return m_joint.GetModuleOutputFileName(this) + ".html";
			}
		}

		/// <summary>
		/// Tells the host which operations exist: checking and load-case use are on; presizing,
		/// import and export are off, matching the methods that only return JS_DONE.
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
		/// Builds one torsor dialog per secondary beam and registers each as a host page. setJoint
		/// gives each dialog this module and the beam it edits, and the host embeds it through its
		/// window handle cast to int. The numeric titles are prompt identifiers passed through
		/// unchanged. Calling this again without FreeUserPages replaces the fields with new
		/// dialogs.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
            m_pTorsorsPage1 = new TorsorsDlg(true);
            m_pTorsorsPage1.setJoint(this, SELECTED_BEAM.FirstSecondaryBeam);

            RulePage pTrsPage1 = m_joint.CreateRulePage();
			pTrsPage1.title = 88160;
			pTrsPage1.hWnd = (int)m_pTorsorsPage1.Handle;
            pagesRet.Add(pTrsPage1);

            m_pTorsorsPage2 = new TorsorsDlg(true);
            m_pTorsorsPage2.setJoint(this, SELECTED_BEAM.SecondSecondaryBeam);

            RulePage pTrsPage2 = m_joint.CreateRulePage();
			pTrsPage2.title = 88161;
			pTrsPage2.hWnd = (int)m_pTorsorsPage2.Handle;
            pagesRet.Add(pTrsPage2);
        }

        /// <summary>
        /// Creates the settings dialog, binds it to this module and adds it as the only settings
        /// page; one prompt identifier titles both the sheet and the page.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = 88140;
            pPage.hWnd = (int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(pPage);
        }

		/// <summary>
		/// Creates the simple torsor dialog and fills the page passed in with its window handle,
		/// instead of creating a new page through the joint.
		/// </summary>
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
		}

		public eJointStatus ImportJoint()
		{
			return eJointStatus.JS_DONE;
		}

		/// <summary>
		/// Runs the full check and writes the reports. Status starts as done, becomes OK once three
		/// input objects are present, and every check result is OR-ed in, so a problem flag from
		/// any check on any side or load case survives to the return value.
		/// </summary>
		public eJointStatus CheckJoint()
		{
			eJointStatus nStatus = eJointStatus.JS_DONE;

            // The joint must hold exactly the main member and two secondary beams; with any other
            // count the method returns JS_DONE and writes no report.
            if (m_joint.InputObjects.Count != 3)
                return nStatus;

            nStatus = eJointStatus.JS_OK;

            // The report gets its own units manager from the joint, so its values use the same
            // units as the check objects created later.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["DoubleSideClipAngle_ReportTitle"];

            bool useSimpleTrs;
            // Must run before anything below: it fills the force arrays, design options and
            // materials that the report helpers and checks read. Passing true makes it take the
            // cleat materials from the created angle objects.
            setDefaultValues(true, out useSimpleTrs);

            // Built after setDefaultValues and before the first GenericString use in the report
            // helpers and load-case titles.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["DoubleSideClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Report labels for the three connected elements come from prompt identifiers in the
            // host database; the second and third get the suffixes 1 and 2.
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(40102),
                AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });

            EC3Utils.addForcesAtEdges();

            //add load cases
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1, m_sCaseName1);
            // Load cases are listed per secondary beam, each with that beam's own moment, axial,
            // shear and name arrays.
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2, m_sCaseName2);

            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);

            // Detail pictures use the detailed report format just loaded, so they match the file
            // written at the end.
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3DoubleSideClipAngle_NSAModule");

            JointFillerData fillerData = new JointFillerData();
            // Allocates every per-side array and reads all joint parameters; fillerData is then
            // passed by ref, so the cope sizes that computeCopeData writes are the ones the later
            // checks read.
            readFillerData(ref fillerData);

            // When nAnglesSide is 0, side 2 takes side 1's angle type, size and long-leg setting,
            // so both sides are designed with the side 1 angle whatever was stored for side 2.
            if (fillerData.nAnglesSide == 0)
            {
                fillerData.sAngleTypeSide[1] = fillerData.sAngleTypeSide[0];
                fillerData.sAngleSizeSide[1] = fillerData.sAngleSizeSide[0];
                fillerData.nLongLegSideSide[1] = fillerData.nLongLegSideSide[0];
            }
            // When nHorizSame is 1, side 2's horizontal set-out, bolt count, back mark and spacing
            // on the secondary beam are copied from side 1 before any pattern is built.
            if (fillerData.nHorizSame == 1)
            {
                fillerData.nHorizSetOutSec[1] = fillerData.nHorizSetOutSec[0];
                fillerData.nHorizNoBoltsSec[1] = fillerData.nHorizNoBoltsSec[0];
                fillerData.dHorizBackMarkSec[1] = fillerData.dHorizBackMarkSec[0];
                fillerData.dHorizSpacingSec[1] = fillerData.dHorizSpacingSec[0];
            }

            // Per-side results, index 0 for side 1 and 1 for side 2. The removal counts record how
            // many bolt rows the stagger took off the start and end of each main-member pattern;
            // GetEccentricityOnMain and GetSumYi need both sides' counts.
            int[]                       nElemRemStart = new int[2];
            int[]                       nElemRemEnd = new int[2];
            RectangularBoltPattern[]    mainBeamBoltPattern = new RectangularBoltPattern[2];
            RectangularBoltPattern[]    secBeamBoltPettern = new RectangularBoltPattern[2];
            // For each side the main pattern, the secondary pattern and then the cope data are
            // built. computeCopeData changes cope lengths and depths in place, so it must stay
            // after readFillerData and before checkCopedBeamStrength and GetBeamOffsets read them.
            for (int i = 0; i < 2; i++)
            {
                getBoltPatternOnMainBeam(ref fillerData, out mainBeamBoltPattern[i], i + 1, out nElemRemStart[i], out nElemRemEnd[i]);
                getBoltPatternOnSecBeam(ref fillerData, out secBeamBoltPettern[i], i + 1);
                computeCopeData(ref fillerData, i + 1);
            }

            int[] numberOfBolts;
            // Main-member bolt counts for both sides are computed once, before the load loop,
            // because the shear-plane choice and the eccentricity helper compare the two sides.
            getNumberOfBolts(fillerData, mainBeamBoltPattern[0], mainBeamBoltPattern[1], out numberOfBolts);
            // Pairs case i of beam 1 with case i of beam 2; when one beam has more cases, the
            // extra ones are not checked. Each pair gets one load-case heading and a left and a
            // right chapter.
            for (int nLoadIndex = 0; nLoadIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); ++nLoadIndex)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[nLoadIndex] + " + " + m_sCaseName2[nLoadIndex]));

             //*************************************
             //          left side
             //*************************************
                Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_VerificationOnLeftSide"]));

                // Reset for each side; it stays false when the main connection is welded, so the
                // angle check then treats the main-side leg as not eccentric.
                bool bIsMainEccetric = false;
                // nWeldAtMain 0 means bolts on the main member: the eccentricity and the row sum
                // of squares are computed first because checkBoltsOnMain needs them; any other
                // value runs the weld check instead.
                if (fillerData.nWeldAtMain == 0)
                {
                    //compute sum_yi for torosor 1
                    bIsMainEccetric = GetEccentricityOnMain(fillerData, numberOfBolts, nElemRemStart,
                        nElemRemEnd, mainBeamBoltPattern, 1);
                    double sum_yi;
                    double y_max;

                    // GetSumYi takes this side's moment for the current case; its sign decides
                    // from which end the rows are summed.
                    GetSumYi(fillerData, m_dfM1[nLoadIndex], numberOfBolts, nElemRemStart, nElemRemEnd, mainBeamBoltPattern, 1, out sum_yi, out y_max);
                    nStatus |= checkBoltsOnMain(Report, mainBeamBoltPattern[0], fillerData, numberOfBolts, nLoadIndex, 1, sum_yi, y_max);
                }
                else
                {
                    nStatus |= checkWeldOnMain(Report, fillerData, mainBeamBoltPattern[0], nLoadIndex, 1);
                }

                // The cleat leg on the main member is checked for either connection type, with the
                // eccentricity flag found above.
                nStatus |= checkAnglesOnMain(Report, mainBeamBoltPattern[0], fillerData, nLoadIndex, 1, bIsMainEccetric);

                // Each side has its own secondary connection type, 0 meaning bolted.
                // checkBoltsOnSecondary receives both patterns and picks its own by side index,
                // unlike the weld and angle checks, which get only this side's pattern.
                if (fillerData.nWeldAtSec[0] == 0)
                {
                    nStatus |= checkBoltsOnSecondary(Report, secBeamBoltPettern, fillerData, nLoadIndex, 1);
                }
                else
                {
                    nStatus |= checkWeldOnSecondary(Report, fillerData, secBeamBoltPettern[0], nLoadIndex, 1);
                }

                nStatus |= checkAnglesOnSec(Report, secBeamBoltPettern[0], fillerData, nLoadIndex, 1);

                // Beam and coped-beam checks run on every side. checkCopedBeamStrength may zero
                // this side's cope values in the shared arrays, and later load cases then see the
                // zeroed values.
                nStatus |= checkSecondaryBeam(Report, secBeamBoltPettern, fillerData, nLoadIndex, 1);
                nStatus |= checkCopedBeamStrength(Report, ref fillerData, nLoadIndex, 1);

                //*************************************
                //          right side
                //*************************************
                Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_VerificationOnRightSide"]));
                // Reset so a welded main connection on the right does not inherit the left side's
                // eccentricity result.
                bIsMainEccetric = false;

                if (fillerData.nWeldAtMain == 0)
                {
                    //compute sum_yi for torosor 2
                    bIsMainEccetric = GetEccentricityOnMain(fillerData, numberOfBolts, nElemRemStart,
                        nElemRemEnd, mainBeamBoltPattern, 2);
                    double sum_yi;
                    double y_max;
                    GetSumYi(fillerData, m_dfM2[nLoadIndex], numberOfBolts, nElemRemStart, nElemRemEnd, mainBeamBoltPattern, 2, out sum_yi, out y_max);
                    nStatus |= checkBoltsOnMain(Report, mainBeamBoltPattern[1], fillerData, numberOfBolts, nLoadIndex, 2, sum_yi, y_max);
                }
                else
                {
                    nStatus |= checkWeldOnMain(Report, fillerData, mainBeamBoltPattern[1], nLoadIndex, 2);
                }

                nStatus |= checkAnglesOnMain(Report, mainBeamBoltPattern[1], fillerData, nLoadIndex, 2, bIsMainEccetric);

                // The right side uses index 1 of every per-side array and torsor set 2 throughout.
                if (fillerData.nWeldAtSec[1] == 0)
                {
                    nStatus |= checkBoltsOnSecondary(Report, secBeamBoltPettern, fillerData, nLoadIndex, 2);
                }
                else
                {
                    nStatus |= checkWeldOnSecondary(Report, fillerData, secBeamBoltPettern[1], nLoadIndex, 2);
                }

                nStatus |= checkAnglesOnSec(Report, secBeamBoltPettern[1], fillerData, nLoadIndex, 2);

                nStatus |= checkSecondaryBeam(Report, secBeamBoltPettern, fillerData, nLoadIndex, 2);
                nStatus |= checkCopedBeamStrength(Report, ref fillerData, nLoadIndex, 2);
            }

            // After all cases the connection capacity parameters are stored on the joint, then the
            // weld size table and the overall conclusion are added from the accumulated status.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addConclusion(Report, nStatus);

            // Display settings are set before any Generate call so every output file shows
            // formulas the same way.
            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Text report: conclusion-only when that format was stored, otherwise the short
            // report; both go to the output name plus .txt, the name GetLastReportFilename returns
            // for the quick report.
            if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }

            // The detailed report goes to .rtf for RTF and to .html for every other stored format,
            // matching GetLastReportFilename.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            return nStatus;
		}

		public eJointStatus PresizeJoint()
		{
			return eJointStatus.JS_DONE;
		}

        /// <summary>
        /// Plain stored value for the host; reading or writing it changes no calculation here.
        /// </summary>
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
        /// Shorthand for the unit-aware formatter; returns whatever CheckJoint or setInputBeamData
        /// last created.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Loads design options from the module's stored data, each with a fixed or settings
        /// default, then the per-beam forces, their projections and all materials.
        /// bShowLoadCaseName comes back false when either beam has a single case whose name starts
        /// with SimpleMax, otherwise true; bUsedForChecking decides whether cleat materials are
        /// read from the created objects.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            m_DesignSystem = DesignSystem.Metric;
            // Starts from Metric so the joint's value, if Utils.getDesignSystem gives one,
            // replaces a known default rather than a value left by an earlier call.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", 
                AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", 
                AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);
            m_BoltsOption = (eBoltsOption)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.Normal);
            m_SlipResistant = (eSlipResistant)Utils.getJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.ServiceabilityLimitState);
            
            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", 
                AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            // The stored friction class is turned into the numeric coefficient here; without a
            // stored class FC_0_5 is used.
            int nFrictionClass = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "FrictionClass", (int)eFrictionClass.FC_0_5);
            m_dFrictionCoefficient = Utils.getFrictionCoefficient(nFrictionClass);

            //torosor 1
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);

            //torosor 2
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);

            // Example: if beam 2 yields the single name SimpleMax..., the result is false even
            // when beam 1 has several named cases.
            bShowLoadCaseName = (m_sCaseName1.Length == 1 && m_sCaseName1[0].StartsWith("SimpleMax")) 
                || (m_sCaseName2.Length == 1 && m_sCaseName2[0].StartsWith("SimpleMax")) ? false : true;

            // Projection arrays are resized only when named cases are shown. When the flag is
            // false one name array has a single entry, so the projection loop below runs at most
            // once.
            if (bShowLoadCaseName)
            {
                m_dfN1_Proj = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
                m_dfV1_Proj = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
                m_dfV2_Proj = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
                m_dfN2_Proj = new double[Math.Min(m_sCaseName1.Length, m_sCaseName2.Length)];
            }

            // For each paired case, each beam's N and V are projected against the main member;
            // only the projected N and V are kept, the remaining outputs land in scratch locals
            // that the next call overwrites.
            for (int i = 0; i < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); i++)
            {
                double dfM0;
                double dfNx0 = 0, dfVy0 = 0, dfVz0 = 0;
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfN1[i], m_dfV1[i], 0d, 0d, out m_dfN1_Proj[i], out m_dfV1_Proj[i], out dfM0, out dfVz0, out dfVy0, out dfNx0);
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2], null, m_dfN2[i], m_dfV2[i], 0d, 0d, out m_dfN2_Proj[i], out m_dfV2_Proj[i], out dfM0, out dfVz0, out dfVy0, out dfNx0);
            }

            // One material per input object, built from each object's Material name; the array is
            // sized to the actual input count.
            m_InputObjectsMaterial = new Material[m_joint.InputObjects.Count];
            for (int i = 0; i < m_joint.InputObjects.Count; i++)
            {
                m_InputObjectsMaterial[i] = new Material(((IEqualPartObject)m_joint.InputObjects[i]).Material.ToString());
            }
            // Both cleat materials start from the configured default material.
            m_AngleFromLeftSideMaterial = new Material(Utils.getDefaultString(300, "Material"));
            m_AngleFromRightSideMaterial = new Material(Utils.getDefaultString(300, "Material"));
            // Only when checking: the first created object whose role is Angle_Cleat#1 or #2 gives
            // the left cleat material, and the first with #3 or #4 the right one. break stops at
            // the first match, and a side without a match keeps the default.
            if (bUsedForChecking)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Angle_Cleat#1" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Angle_Cleat#2")
                    {
                        m_AngleFromLeftSideMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
                }

                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Angle_Cleat#3" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Angle_Cleat#4")
                    {
                        m_AngleFromRightSideMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a subtitle, description and one subsection per input beam naming its profile,
        /// piece mark and material. It indexes input objects 0 to 2 and m_InputObjectsMaterial, so
        /// three inputs and a prior setDefaultValues are required.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["DoubleSideClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);

			string strProfName = "";
			string strPieceMark = "";


            strPieceMark = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            strProfName = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], strProfName, strPieceMark, 
                m_InputObjectsMaterial[0].MaterialRunName));

            strPieceMark = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[1]);
            strProfName = ((IBeam)m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam_n"], 1, strProfName, strPieceMark, 
                m_InputObjectsMaterial[1].MaterialRunName));

            strPieceMark = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[2]);
            strProfName = ((IBeam)m_joint.InputObjects[2]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam_n"], 2, strProfName, strPieceMark, 
                m_InputObjectsMaterial[2].MaterialRunName));
        }

        /// <summary>
        /// Fills fillerData from the joint parameters by name, each with a default used when the
        /// parameter is missing. Per-side values use two-element arrays, index 0 for names ending
        /// in 1 and index 1 for names ending in 2. The names read here are the ones to keep in step
        /// with GetUsedParameters.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.nTopCopeSec = new int[2];
            fillerData.nTopCopeSetting4LengthSec = new int[2];
            fillerData.nTopCopeSetting4DepthSec = new int[2];
            fillerData.dTopCopeLengthSec = new double[2];
            fillerData.dTopCopeDepthSec = new double[2];

            // The flange fit distances from the defaults are the fallback cope length and depth
            // for both copes on both sides.
            double fitDistFlangeOuter = Utils.getDefaultDouble(203, "FitDistFlangeOuter");
            double fitDistFlangeSide = Utils.getDefaultDouble(203, "FitDistFlangeSide");

            // Cope type 0, the end-line length reference and the root-line depth reference are
            // side 1's defaults; side 2 below uses the same ones.
            fillerData.nTopCopeSec[0] = (int)Utils.getJointParameter(m_joint, "TopCopeSec1", 0);
            fillerData.nTopCopeSetting4LengthSec[0] = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4LengthSec1", (int)eTopCopeSetting4Length.EndLine);
            fillerData.nTopCopeSetting4DepthSec[0] = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4DepthSec1", (int)eTopCopeSetting4Depth.RootLine);
            fillerData.dTopCopeLengthSec[0] = (double)Utils.getJointParameter(m_joint, "TopCopeLengthSec1", fitDistFlangeOuter);
            fillerData.dTopCopeDepthSec[0] = (double)Utils.getJointParameter(m_joint, "TopCopeDepthSec1", fitDistFlangeSide);
            
            fillerData.nTopCopeSec[1] = (int)Utils.getJointParameter(m_joint, "TopCopeSec2", 0);
            fillerData.nTopCopeSetting4LengthSec[1] = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4LengthSec2", (int)eTopCopeSetting4Length.EndLine);
            fillerData.nTopCopeSetting4DepthSec[1] = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4DepthSec2", (int)eTopCopeSetting4Depth.RootLine);
            fillerData.dTopCopeLengthSec[1] = (double)Utils.getJointParameter(m_joint, "TopCopeLengthSec2", fitDistFlangeOuter);
            fillerData.dTopCopeDepthSec[1] = (double)Utils.getJointParameter(m_joint, "TopCopeDepthSec2", fitDistFlangeSide);

            fillerData.nBottomCopeSec = new int[2];
            fillerData.nBottomCopeSetting4LengthSec = new int[2];
            fillerData.nBottomCopeSetting4DepthSec = new int[2];
            fillerData.dBottomCopeLengthSec = new double[2];
            fillerData.dBottomCopeDepthSec = new double[2];

            fillerData.nBottomCopeSec[0] = (int)Utils.getJointParameter(m_joint, "BottomCopeSec1", 0);
            fillerData.nBottomCopeSetting4LengthSec[0] = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4LengthSec1", (int)eBottomCopeSetting4Length.EndLine);
            fillerData.nBottomCopeSetting4DepthSec[0] = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4DepthSec1", (int)eBottomCopeSetting4Depth.RootLine);
            fillerData.dBottomCopeLengthSec[0] = (double)Utils.getJointParameter(m_joint, "BottomCopeLengthSec1", fitDistFlangeOuter);
            fillerData.dBottomCopeDepthSec[0] = (double)Utils.getJointParameter(m_joint, "BottomCopeDepthSec1", fitDistFlangeSide);
            
            fillerData.nBottomCopeSec[1] = (int)Utils.getJointParameter(m_joint, "BottomCopeSec2", 0);
            fillerData.nBottomCopeSetting4LengthSec[1] = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4LengthSec2", (int)eBottomCopeSetting4Length.EndLine);
            fillerData.nBottomCopeSetting4DepthSec[1] = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4DepthSec2", (int)eBottomCopeSetting4Depth.RootLine);
            fillerData.dBottomCopeLengthSec[1] = (double)Utils.getJointParameter(m_joint, "BottomCopeLengthSec2", fitDistFlangeOuter);
            fillerData.dBottomCopeDepthSec[1] = (double)Utils.getJointParameter(m_joint, "BottomCopeDepthSec2", fitDistFlangeSide);

            fillerData.sAngleTypeSide = new string[2];
            fillerData.sAngleSizeSide = new string[2];
            fillerData.dMainClearanceSide = new double[2];
            fillerData.dSecClearanceSide = new double[2];
            fillerData.dCutBackSide = new double[2];
            fillerData.nLongLegSideSide = new int[2];
            
            string sAngleTypeSide;
            string sAngleSizeSide;
            // The default angle profile supplies type and size when a side's parameters are
            // missing; it is fetched again for side 2 with the same arguments.
            Utils.getDefaultProfile(0, "HyperSectionW", out sAngleTypeSide, out sAngleSizeSide);
            fillerData.sAngleTypeSide[0] = (string)Utils.getJointParameter(m_joint, "AngleTypeSide1", sAngleTypeSide);
            fillerData.sAngleSizeSide[0] = (string)Utils.getJointParameter(m_joint, "AngleSizeSide1", sAngleSizeSide); 

            // Cut-back defaults to a unit-dependent value chosen by Utils.getUnitDependentValue
            // from the joint's units.
            fillerData.dCutBackSide[0] = (double)Utils.getJointParameter(m_joint, "CutBackSide1", Utils.getUnitDependentValue(m_joint, 10, 12.7));
            fillerData.nLongLegSideSide[0] = (int)Utils.getJointParameter(m_joint, "LongLegSideSide1", (int)eLongLegSideSide.ShortLeg);

            // nAnglesSide and nAngle are joint-wide settings read once, not per side; nAngle later
            // picks the cleat slot entry, the shear planes and the identical-object counts.
            fillerData.nAnglesSide = (int)Utils.getJointParameter(m_joint, "AnglesSide1", 0);
            fillerData.nAngle = (int)Utils.getJointParameter(m_joint, "Angle", 0);

            fillerData.dMainClearanceSide[0] = (double)Utils.getJointParameter(m_joint, "MainClearanceSide1", 0);
            fillerData.dSecClearanceSide[0] = (double)Utils.getJointParameter(m_joint, "SecClearanceSide1", 0);

            Utils.getDefaultProfile(0, "HyperSectionW", out sAngleTypeSide, out sAngleSizeSide);
			fillerData.sAngleTypeSide[1] = (string)Utils.getJointParameter(m_joint, "AngleTypeSide2", sAngleTypeSide);
			fillerData.sAngleSizeSide[1] = (string)Utils.getJointParameter(m_joint, "AngleSizeSide2", sAngleSizeSide);
			
			fillerData.dCutBackSide[1] = (double)Utils.getJointParameter(m_joint, "CutBackSide2", Utils.getUnitDependentValue(m_joint, 10, 12.7));
            fillerData.nLongLegSideSide[1] = (int)Utils.getJointParameter(m_joint, "LongLegSideSide2", (int)eLongLegSideSide.ShortLeg);

            fillerData.dMainClearanceSide[1] = (double)Utils.getJointParameter(m_joint, "MainClearanceSide2", 0);
            fillerData.dSecClearanceSide[1] = (double)Utils.getJointParameter(m_joint, "SecClearanceSide2", 0);

            // The default thickness is the fallback size for the main weld and both secondary
            // welds.
            double thickness = Utils.getDefaultDouble(800, "Thickness");
            // Connection type at the main member and at each secondary beam; CheckJoint treats 0
            // as bolted and any other value as welded.
            fillerData.nWeldAtMain = (int)Utils.getJointParameter(m_joint, "WeldAtMain", (int)eWeldAt.BoltedAngle);
            fillerData.dWeldSizeMain = (double)Utils.getJointParameter(m_joint, "WeldSizeMain", thickness);

            fillerData.nWeldAtSec = new int[2];
            fillerData.dWeldSizeSec = new double[2];
            fillerData.nWeldAtSec[0] = (int)Utils.getJointParameter(m_joint, "WeldAtSec1", (int)eWeldAtSec.BoltedAngle);
            fillerData.nWeldAtSec[1] = (int)Utils.getJointParameter(m_joint, "WeldAtSec2", (int)eWeldAtSec.BoltedAngle);
            fillerData.dWeldSizeSec[0] = (double)Utils.getJointParameter(m_joint, "WeldSizeSec1", thickness);
            fillerData.dWeldSizeSec[1] = (double)Utils.getJointParameter(m_joint, "WeldSizeSec2", thickness);

            fillerData.nAlignToSlopeSec = new int[2];

            string sBoltsStandard, sBoltsMaterial;
            // Bolt diameter, standard and material first come from the bolt defaults, then each is
            // replaced by its joint parameter when present; the diameter must be final before the
            // edge and spacing defaults below use it.
            Utils.getBoltProperties(401, out fillerData.dBoltsDiameter, out sBoltsStandard, out sBoltsMaterial);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", fillerData.dBoltsDiameter);
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", sBoltsStandard);
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", sBoltsMaterial);

            fillerData.nAlignToSlopeSec[0] = (int)Utils.getJointParameter(m_joint, "AlignToSlopeSec1", 0);
            fillerData.nAlignToSlopeSec[1] = (int)Utils.getJointParameter(m_joint, "AlignToSlopeSec2", 0);

            // Horizontal bolts on the main member have one set-out, count, back mark and spacing
            // shared by both sides, unlike the secondary values, which are per side.
            fillerData.nHorizSetOutMain = (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", (int)eHorizSetOutOnMain.Centre);
            fillerData.nNoBoltsMainHoriz = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
            fillerData.dMainHorizBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            fillerData.dMainHorizSpacing = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 500, 50.8));

            fillerData.nHorizSetOutSec = new int[2];
            fillerData.nHorizNoBoltsSec = new int[2];
            fillerData.dHorizBackMarkSec = new double[2];
            fillerData.dHorizSpacingSec = new double[2];
            
            fillerData.nHorizSetOutSec[0] = (int)Utils.getJointParameter(m_joint, "HorizSetOutSec1", (int)eHorizSetOutOnSecondary.Centre);
            fillerData.nHorizNoBoltsSec[0] = (int)Utils.getJointParameter(m_joint, "HorizNoBoltsSec1", 1);
            fillerData.dHorizBackMarkSec[0] = (double)Utils.getJointParameter(m_joint, "HorizBackMarkSec1", Utils.getUnitDependentValue(m_joint, 65, 63.5));
            fillerData.dHorizSpacingSec[0] = (double)Utils.getJointParameter(m_joint, "HorizSpacingSec1", Utils.getUnitDependentValue(m_joint, 50, 50.8));

            // nHorizSame is read here but applied later in CheckJoint, which copies side 1 over
            // side 2 when it is 1.
            fillerData.nHorizSame = (int)Utils.getJointParameter(m_joint, "HorizSame", (int)eHorizSame.Same);
            fillerData.nHorizSetOutSec[1] = (int)Utils.getJointParameter(m_joint, "HorizSetOutSec2", (int)eHorizSetOutOnSecondary.Centre);
            fillerData.nHorizNoBoltsSec[1] = (int)Utils.getJointParameter(m_joint, "HorizNoBoltsSec2", 1);
            fillerData.dHorizBackMarkSec[1] = (double)Utils.getJointParameter(m_joint, "HorizBackMarkSec2", Utils.getUnitDependentValue(m_joint, 65, 63.5));
            fillerData.dHorizSpacingSec[1] = (double)Utils.getJointParameter(m_joint, "HorizSpacingSec2", Utils.getUnitDependentValue(m_joint, 50, 50.8));

            fillerData.nStaggerAtSecondary = new int[2];
            // Stagger settings decide how computeBoltPaternDistRows shortens or shifts each side's
            // bolt rows; the per-side secondary stagger is held in nStaggerAtSecondary.
            fillerData.nStaggerReferenceAt = (int)Utils.getJointParameter(m_joint, "StaggerReferenceAt", (int)eStaggerReferenceAt.LeftBeam);
            fillerData.nStaggerSetOut = (int)Utils.getJointParameter(m_joint, "StaggerSetOut", (int)eStaggerSetOut.EdgeOfConnectingBeam);
            fillerData.dStaggerSetOutDist = (double)Utils.getJointParameter(m_joint, "StaggerSetOutDist", Utils.getUnitDependentValue(m_joint, 80, 76.19999999999999));
            fillerData.nStaggerAngle = (int)Utils.getJointParameter(m_joint, "StaggerAngle", (int)eStaggerAngle.DoNotStagger);
            fillerData.nStaggerReduceBoltsBy = (int)Utils.getJointParameter(m_joint, "StaggerReduceBoltsBy", (int)eStaggerReduceBoltsBy.One);
            fillerData.nStaggerShortening = (int)Utils.getJointParameter(m_joint, "StaggerShortening", (int)eStaggerShortening.MiddleOfLeftBeam);
            fillerData.dStaggerStartDist = (double)Utils.getJointParameter(m_joint, "StaggerStartDist", Utils.getUnitDependentValue(m_joint, 40, 38.099999999999994));
            fillerData.nStaggerDifferentDist = (int)Utils.getJointParameter(m_joint, "StaggerDifferentDist", (int)eStaggerDifferentDist.Same);
            fillerData.dStaggerEndDist = (double)Utils.getJointParameter(m_joint, "StaggerEndDist", Utils.getUnitDependentValue(m_joint, 80, 76.19999999999999));
            fillerData.nStaggerAtSecondary[0] = (int)Utils.getJointParameter(m_joint, "StaggerSec1", (int)eStaggerSec.StaggerCurrold);
            fillerData.nStaggerAtSecondary[1] = (int)Utils.getJointParameter(m_joint, "StaggerSec2", (int)eStaggerSec.StaggerCurrold);

            // Default edge distance and spacing are a minimum-distance factor from the defaults
            // times the bolt diameter, passed through Utils.roundValueUp with 5. Example: a factor
            // of 1.2 and a diameter of 20 give 24 before rounding.
            double defaultEdgeDist = Utils.roundValueUp(Utils.getDefaultDouble(0, "MinEdgeDistanceHoles") * fillerData.dBoltsDiameter, 5);
            double defaultSpacing = Utils.roundValueUp(Utils.getDefaultDouble(0, "MinIntermedDistanceHoles") * fillerData.dBoltsDiameter, 5);

            // Group 1 defaults to 3 bolts and groups 2 and 3 to none, so by default the rows are a
            // first edge, two spacings and the end distance.
            fillerData.nNoBoltsGroup1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGroup1", 3);
            fillerData.dEdgeDistGroup1 = (double)Utils.getJointParameter(m_joint, "EdgeDistGroup1", defaultEdgeDist);
            fillerData.dSpacingGroup1 = (double)Utils.getJointParameter(m_joint, "SpacingGroup1", defaultSpacing);

            fillerData.nNoBoltsGroup2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGroup2", 0);
            fillerData.dDistanceGroup2 = (double)Utils.getJointParameter(m_joint, "DistanceGroup2", defaultSpacing);
            fillerData.dSpacingGroup2 = (double)Utils.getJointParameter(m_joint, "SpacingGroup2", defaultSpacing);
            
            fillerData.nNoBoltsGroup3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGroup3", 0);
            fillerData.dDistanceGroup3 = (double)Utils.getJointParameter(m_joint, "DistanceGroup3", defaultSpacing);
            fillerData.dSpacingGroup3 = (double)Utils.getJointParameter(m_joint, "SpacingGroup3", defaultSpacing);
            fillerData.dBoltsEndDist = (double)Utils.getJointParameter(m_joint, "BoltsEndDist", defaultEdgeDist);
            
            // Hole tolerance comes from defaults only, not from joint parameters; it sizes every
            // plain hole as diameter plus tolerance.
            fillerData.dMainHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
            // Default slot length is twice the hole size. Example: diameter 20 with tolerance 2
            // gives 2 × 22 = 44.
            double dSlotLengthBoltsDiameter = 2 * (fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance);
            // Slot settings: one set for the main member, then per-side sets for cleats and for
            // secondary beams; direction defaults to horizontal and offset to 0.
            fillerData.nSlottedPartsMain = (int)Utils.getJointParameter(m_joint, "SlottedPartsMain", (int)eSlottedParts.None);
            fillerData.nSlotDirectionMain = (int)Utils.getJointParameter(m_joint, "SlotDirectionMain", (int)eSlotDirection.Horizontal);
            fillerData.dSlotOffsetMain = (double)Utils.getJointParameter(m_joint, "SlotOffsetMain", 0);
            fillerData.dSlotLengthMain = (double)Utils.getJointParameter(m_joint, "SlotLengthMain", dSlotLengthBoltsDiameter);
            
            fillerData.nSlottedPartsCleat = new int[2];
            fillerData.nSlotDirectionCleat = new int[2];
            fillerData.dSlotOffsetCleat = new double[2];
            fillerData.dSlotLengthCleat = new double[2];
            
            fillerData.nSlottedPartsCleat[0] = (int)Utils.getJointParameter(m_joint, "SlottedPartsCleat1", (int)eSlottedParts.None);
            fillerData.nSlotDirectionCleat[0] = (int)Utils.getJointParameter(m_joint, "SlotDirectionCleat1", (int)eSlotDirection.Horizontal);
            fillerData.dSlotOffsetCleat[0] = (double)Utils.getJointParameter(m_joint, "SlotOffsetCleat1", 0);
            fillerData.dSlotLengthCleat[0] = (double)Utils.getJointParameter(m_joint, "SlotLengthCleat1", dSlotLengthBoltsDiameter);
            
            fillerData.nSlottedPartsCleat[1] = (int)Utils.getJointParameter(m_joint, "SlottedPartsCleat2", (int)eSlottedParts.None);
            fillerData.nSlotDirectionCleat[1] = (int)Utils.getJointParameter(m_joint, "SlotDirectionCleat2", (int)eSlotDirection.Horizontal);
            fillerData.dSlotOffsetCleat[1] = (double)Utils.getJointParameter(m_joint, "SlotOffsetCleat2", 0);
            fillerData.dSlotLengthCleat[1] = (double)Utils.getJointParameter(m_joint, "SlotLengthCleat2", dSlotLengthBoltsDiameter);
            
            fillerData.nSlottedPartsSec = new int[2];
            fillerData.nSlotDirectionSec = new int[2];
            fillerData.dSlotOffsetSec = new double[2];
            fillerData.dSlotLengthSec = new double[2];
            
            fillerData.nSlottedPartsSec[0] = (int)Utils.getJointParameter(m_joint, "SlottedPartsSec1", (int)eSlottedParts.None);
            fillerData.nSlotDirectionSec[0] = (int)Utils.getJointParameter(m_joint, "SlotDirectionSec1", (int)eSlotDirection.Horizontal);
            fillerData.dSlotOffsetSec[0] = (double)Utils.getJointParameter(m_joint, "SlotOffsetSec1", 0);
            fillerData.dSlotLengthSec[0] = (double)Utils.getJointParameter(m_joint, "SlotLengthSec1", dSlotLengthBoltsDiameter);
            
            fillerData.nSlottedPartsSec[1] = (int)Utils.getJointParameter(m_joint, "SlottedPartsSec2", (int)eSlottedParts.None);
            fillerData.nSlotDirectionSec[1] = (int)Utils.getJointParameter(m_joint, "SlotDirectionSec2", (int)eSlotDirection.Horizontal);
            fillerData.dSlotOffsetSec[1] = (double)Utils.getJointParameter(m_joint, "SlotOffsetSec2", 0);
            fillerData.dSlotLengthSec[1] = (double)Utils.getJointParameter(m_joint, "SlotLengthSec2", dSlotLengthBoltsDiameter);
        }

        /// <summary>
        /// Builds the bolt pattern on the main member for one side, nSecBeamIndex 1 or 2. Rows come
        /// from computeBoltPaternDistRows with the main-member flag, which also reports how many
        /// rows the stagger removed at each end; columns come from computeBoltPaternDistCols. Hole
        /// index 0 is the cleat and index 1 the main member.
        /// </summary>
        private void getBoltPatternOnMainBeam(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nSecBeamIndex, out int nElemRemStart, out int nElemRemEnd)
        {
            List<double> boltPaternDistRows;
            computeBoltPaternDistRows(ref fillerData, out boltPaternDistRows, true, nSecBeamIndex, out nElemRemStart, out nElemRemEnd);

            double[] boltPaternDistCols;
            computeBoltPaternDistCols(fillerData, out boltPaternDistCols, nSecBeamIndex);

            // Both distance lists hold the leading edge, the inner spacings and the trailing edge,
            // so Count - 1 is the number of bolt rows or columns. Example: [40, 60, 60, 40] gives
            // 3 rows.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, boltPaternDistRows.Count - 1, boltPaternDistCols.Length - 1,
                fillerData.dBoltsDiameter, 2);

            for (int i = 0; i < boltPaternDistRows.Count; i++)
            {
                BoltPattern.IntermedDistRows[i] = boltPaternDistRows[i];
            }
            BoltPattern.IntermedDistCols = boltPaternDistCols;

            // Sets hole sizes for index 0 (cleat) and index 1 (main member). A slot replaces the
            // size in its direction with the slot length and carries the slot offset on that axis;
            // every other hole is diameter plus tolerance both ways with no offset.
            for (int i = 0; i < 2; i++)
            {
                //
                // slotting cleat
                //
                if (i == 0 && fillerData.nSlottedPartsCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2] == (int)eSlottedParts.Cleat1)
                {
                    // The cleat slot entry is chosen by side when nAngle is 0, otherwise by nAngle
                    // % 2. Example: nAngle 1 reads entry 1 and nAngle 2 reads entry 0, whichever
                    // side is being built.
                    if (fillerData.nSlotDirectionCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2] == (int)eSlotDirection.Horizontal)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;

                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];

                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];
                    }
                    // continue keeps the slot sizes from being overwritten by the plain hole sizes
                    // at the end of the loop body.
                    continue;
                }

                //
                // slotting main beam
                //
                if (i == 1 && fillerData.nSlottedPartsMain == (int)eSlottedParts.Beam)
                {
                    // Main-member slots apply only to hole index 1 and only when the stored
                    // slotted part is Beam.
                    if (fillerData.nSlotDirectionMain == (int)eSlotDirection.Horizontal)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthMain;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;

                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetMain;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthMain;

                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetMain;
                    }
                    continue;
                }

                // Plain hole: diameter plus tolerance in both directions, with no offset.
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }

            // An empty row list makes the result null, after the hole sizes were already set on
            // the discarded pattern.
            if (boltPaternDistRows.Count == 0)
                BoltPattern = null;
        }

        /// <summary>
        /// Builds the bolt pattern on the secondary beam for one side. Rows use the secondary flag,
        /// so the secondary stagger options shift or resize the groups, and the removal counts are
        /// discarded. Columns come from computeBoltPaternDistCols2. Hole index 0 is slotted for
        /// Bottom or Both and index 1 for Top or Both, the same mapping checkBoltsOnSecondary uses
        /// for its slot settings.
        /// </summary>
        private void getBoltPatternOnSecBeam(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nSecBeamIndex) 
        {
            List<double> boltPaternDistRows;
            double[] boltPaternDistCols;
            int nElemRemStart;
            int nElemRemEnd;

            computeBoltPaternDistRows(ref fillerData, out boltPaternDistRows, false, nSecBeamIndex, out nElemRemStart, out nElemRemEnd);
            computeBoltPaternDistCols2(fillerData, out boltPaternDistCols, nSecBeamIndex);

            BoltPattern = new RectangularBoltPattern(m_DesignSystem, boltPaternDistRows.Count - 1, boltPaternDistCols.Length - 1,
                fillerData.dBoltsDiameter, 2);

           // Copies the row distances entry by entry into the pattern's own row array, while the
           // column array is assigned as a whole below.
           for (int i = 0; i < boltPaternDistRows.Count; i++)
            {
                BoltPattern.IntermedDistRows[i] = boltPaternDistRows[i];
            }
            BoltPattern.IntermedDistCols = boltPaternDistCols;

            for (int i = 0; i < 2; i++)
            {
                if ((i == 0 && (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Bottom ||
                        fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Both)) ||
                    (i == 1 && (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Top
                        || fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Both)))
                {
                    if (fillerData.nSlotDirectionSec[nSecBeamIndex - 1] == (int)eSlotDirection.Horizontal)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthSec[nSecBeamIndex - 1];
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;

                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetSec[nSecBeamIndex - 1];
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthSec[nSecBeamIndex - 1];

                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetSec[nSecBeamIndex - 1];
                    }
                    continue;
                }

                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dMainHoleTolerance;
                
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }

            if (boltPaternDistRows.Count == 0)
                BoltPattern = null;
        }
        
        /// <summary>
        /// Produces the vertical distance list for one side and the number of rows removed at each
        /// end by the joint-wide stagger. A transposed or actual stagger shortens the side it names
        /// using the chosen shortening rule; a different stagger trims one row from the end or the
        /// start; otherwise the list from getListWithBoltsVerticalDistances is kept. Removal
        /// happens only when the counts leave at least one entry.
        /// </summary>
        private void computeBoltPaternDistRows(ref JointFillerData fillerData, out List<double> boltPaternDistRows,
			bool boltsOnMain, int nSecBeamIndex, out int nElemRemStart, out int nElemRemEnd)
		{
            boltPaternDistRows = getListWithBoltsVerticalDistances(fillerData, boltsOnMain, nSecBeamIndex);

            int reduceBoltsAtStart = 0;
            int reduceBoltsAtEnd = 0;

            // Shortening applies to side 1 for the transposed staggers and to side 2 for the
            // actual ones; back staggers remove one row, front staggers nStaggerReduceBoltsBy
            // rows.
            if (((nSecBeamIndex == 1 && (int)eStaggerAngle.BackTransposed == fillerData.nStaggerAngle) ||
                 (nSecBeamIndex == 1 && (int)eStaggerAngle.FrontTransposed == fillerData.nStaggerAngle) ||
                 (nSecBeamIndex == 2 && (int)eStaggerAngle.BackActual == fillerData.nStaggerAngle) ||
                 (nSecBeamIndex == 2 && (int)eStaggerAngle.FrontActual == fillerData.nStaggerAngle)))
			{
                int reduceAmountBolts = 1;
                if ((int)eStaggerAngle.FrontTransposed == fillerData.nStaggerAngle || (int)eStaggerAngle.FrontActual == fillerData.nStaggerAngle)
                    reduceAmountBolts = fillerData.nStaggerReduceBoltsBy;

                double distStart = 0;
                double distEnd = 0;
                switch (fillerData.nStaggerShortening)
                {
                    // Middle of left beam: both ends move to the stagger distances, the end equal
                    // to the start unless Different is set. Front staggers remove rows only at the
                    // end and back staggers only at the start. The list is reversed so
                    // getEdgeDistance can walk it from the end, then restored.
                    case (int)eStaggerShortening.MiddleOfLeftBeam:
                        {
                            distStart = fillerData.dStaggerStartDist;

                            if (fillerData.nStaggerDifferentDist == (int)eStaggerDifferentDist.Different)
                                distEnd = fillerData.dStaggerEndDist;
                            else
                                distEnd = fillerData.dStaggerStartDist;

                            getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex, ref distStart, ref distEnd);
                            if ((int)eStaggerAngle.FrontTransposed == fillerData.nStaggerAngle
                                || (int)eStaggerAngle.FrontActual == fillerData.nStaggerAngle)
                            {
                                getEdgeDistance(ref distStart, boltPaternDistRows, 0, out reduceBoltsAtStart);
                            }
                            else
                            {
                                getEdgeDistance(ref distStart, boltPaternDistRows, reduceAmountBolts, out reduceBoltsAtStart);
                            }
                            boltPaternDistRows.Reverse();
                            if ((int)eStaggerAngle.FrontTransposed == fillerData.nStaggerAngle
                                || (int)eStaggerAngle.FrontActual == fillerData.nStaggerAngle)
                            {
                                getEdgeDistance(ref distEnd, boltPaternDistRows, reduceAmountBolts, out reduceBoltsAtEnd);
                            }
                            else
                            {
                                getEdgeDistance(ref distEnd, boltPaternDistRows, 0, out reduceBoltsAtEnd);
                            }
                            boltPaternDistRows.Reverse();
                            break;
                        }
                    // End of connecting beam: the start uses the stagger start distance and the
                    // end the bolt end distance; only the start is trimmed.
                    case (int)eStaggerShortening.EndOfConnectingBeam:
                        {
                            distStart = fillerData.dStaggerStartDist;
                            distEnd = fillerData.dBoltsEndDist;

                            getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex, ref distStart, ref distEnd);
                            getEdgeDistance(ref distStart, boltPaternDistRows, reduceAmountBolts, out reduceBoltsAtStart);
                            break;
                        }
                    // Start of connecting beam: the start keeps the original first edge and the
                    // end uses the stagger start distance; rows are trimmed from the end by
                    // reversing, trimming and reversing back.
                    case (int)eStaggerShortening.StartOfConnectingBeam:
                        {
                            distStart = boltPaternDistRows[0];
                            distEnd = fillerData.dStaggerStartDist;
                            
                            //compute the geometry from back of the beam
                            boltPaternDistRows.Reverse();

                            getStaggerDistance(fillerData, boltsOnMain, nSecBeamIndex, ref distStart, ref distEnd);
                            getEdgeDistance(ref distEnd, boltPaternDistRows, reduceAmountBolts, out reduceBoltsAtEnd);
                            boltPaternDistRows.Reverse();
                            break;
                        }
                }

                // The trimmed edge distances replace the first and last entries; the inner
                // spacings stay until the removal step below.
                boltPaternDistRows[0] = distStart;
                boltPaternDistRows[boltPaternDistRows.Count - 1] = distEnd;
            }
            else if ((nSecBeamIndex == 1 && (int)eStaggerAngle.BackDifferent == fillerData.nStaggerAngle) ||
                       (nSecBeamIndex == 2 && (int)eStaggerAngle.FrontDifferent == fillerData.nStaggerAngle))
            {
                // Different stagger trimming the end (side 1 with back, side 2 with front). A
                // first edge longer than the first spacing is reduced by it. The last entry
                // becomes the total minus the group spacing minus all entries but the last two.
                // Example: [40, 60, 60, 40]: 200 - 60 = 140, minus 40 + 60 gives a last entry of
                // 40, and removing the second-last entry later leaves [40, 60, 40].
                if (boltPaternDistRows[0] > boltPaternDistRows[1])
                    boltPaternDistRows[0] -= boltPaternDistRows[1];
                
                //compute the remainder distance between the first bolt and the groups
                double dRemainderDist = 0;

                for (int i = 0; i < boltPaternDistRows.Count; i++)
                {
                    dRemainderDist += boltPaternDistRows[i];
                }

                // The group tests run 3, 2, 1, so the last assignment wins: group 1's spacing
                // whenever group 1 has bolts.
                double spacingDist = 0;
                if (fillerData.nNoBoltsGroup3 > 0)
                    spacingDist = fillerData.dSpacingGroup3;
                if (fillerData.nNoBoltsGroup2 > 0)
                    spacingDist = fillerData.dSpacingGroup2;
                if (fillerData.nNoBoltsGroup1 > 0)
                    spacingDist = fillerData.dSpacingGroup1;

                dRemainderDist -= spacingDist;

                double usedDist = 0;

                for (int i = 0; i < boltPaternDistRows.Count - 2; i++)
                {
                    usedDist += boltPaternDistRows[i];
                }

                boltPaternDistRows[boltPaternDistRows.Count - 1] = dRemainderDist - usedDist;
                reduceBoltsAtEnd = 1;
            }
            else if ((nSecBeamIndex == 2 && (int)eStaggerAngle.BackDifferent == fillerData.nStaggerAngle) ||
                        (nSecBeamIndex == 1 && (int)eStaggerAngle.FrontDifferent == fillerData.nStaggerAngle))
            {
                //compute the remainder distance between the last bolths and the groups
                double dRemainderDist = 0;

                // Different stagger trimming the start (side 2 with back, side 1 with front): the
                // last entry becomes old entry 1 plus old last minus the group spacing, and one
                // row is later removed after the first edge. Example: [40, 60, 60, 40] gives a
                // last entry of 40, and removing entry 1 leaves [40, 60, 40].
                for (int i = 0; i < boltPaternDistRows.Count; i++)
                {
                    dRemainderDist += boltPaternDistRows[i];
                }

                double spacingDist = 0;
                if (fillerData.nNoBoltsGroup3 > 0)
                    spacingDist = fillerData.dSpacingGroup3;
                if (fillerData.nNoBoltsGroup2 > 0)
                    spacingDist = fillerData.dSpacingGroup2;
                if (fillerData.nNoBoltsGroup1 > 0)
                    spacingDist = fillerData.dSpacingGroup1;

                dRemainderDist -= spacingDist;

                double usedDist = 0;

                for (int i = 0; i < boltPaternDistRows.Count; i++)
                {
                    if (i != 1 && i != boltPaternDistRows.Count - 1)
                        usedDist += boltPaternDistRows[i];
                }

                boltPaternDistRows[boltPaternDistRows.Count - 1] = dRemainderDist - usedDist;
                reduceBoltsAtStart = 1;
            }

            //reduce bolts
            if (reduceBoltsAtStart + reduceBoltsAtEnd < boltPaternDistRows.Count)
            {
                // Start removals delete entries after the first edge; end removals repeatedly
                // delete the entry just before the last, so both edge distances stay. Example: one
                // end removal on [40, 60, 60, 40] leaves [40, 60, 40].
                for (int i = 0; i < reduceBoltsAtStart; i++)
                {
                    boltPaternDistRows.RemoveAt(i + 1);
                }
                for (int i = 0; i < reduceBoltsAtEnd; i++)
                {
                    boltPaternDistRows.RemoveAt(boltPaternDistRows.Count - 2);
                }
            }

            // The counts are returned even when the guard above skipped the removal.
            nElemRemStart = reduceBoltsAtStart;
            nElemRemEnd = reduceBoltsAtEnd;
		}

        /// <summary>
        /// Column distances on the main member for one side: the cleat leg on the main member plus
        /// the secondary clearance is the room, and bolts that would fall beyond it are dropped.
        /// The result is [start, spacings, back mark]. Example: leg 90, clearance 10, back mark 50,
        /// spacing 60, 2 bolts: 100 &lt; 50 + 60 at i = 1, so one bolt stays and the result is [50,
        /// 50]; with leg 150 both fit and it is [50, 60, 50].
        /// </summary>
        private void computeBoltPaternDistCols(JointFillerData fillerData, out double[] boltPaternDistCols, int nSecBeamIndex)
		{
			double dBoltHorizDist = fillerData.dMainHorizBackMark;
            double dStartDist = 0;

            if (fillerData.nHorizSetOutMain == (int)eHorizSetOutOnMain.FromLeftFlange || fillerData.nHorizSetOutMain == (int)eHorizSetOutOnMain.FromLeftWeb)
            {
                // For set-outs from the left flange or web, the back mark is reduced by this
                // side's secondary web thickness and halved. Example: 100 and a 10 web give 45.
                dBoltHorizDist = (dBoltHorizDist - ((IBeam)m_joint.InputObjects[nSecBeamIndex]).getProfType().getGeometricalData(eProfCommonData.PD_TW)) * 0.5;
            }

            double dSecLongLeg;
            double dSecShortLeg;
            getAngleData(fillerData, nSecBeamIndex, out dSecLongLeg, out dSecShortLeg);

            //compute the length between the bolts
            int nHorizNoBoltsSec = fillerData.nNoBoltsMainHoriz;
            double dCountDist = fillerData.dMainHorizSpacing * (fillerData.nNoBoltsMainHoriz - 1);
            for (int i = 0; i < fillerData.nNoBoltsMainHoriz; i++)
            {
                // The first bolt whose position passes the room sets the count to its index; if
                // even the first one does not fit, the count becomes 0 and the single entry is set
                // to the back mark.
                if (dSecLongLeg + fillerData.dSecClearanceSide[nSecBeamIndex - 1] < dBoltHorizDist + fillerData.dMainHorizSpacing * i)
				{
                    dCountDist = fillerData.dMainHorizSpacing * (i - 1);
                    nHorizNoBoltsSec = i;
                    break;
                }
            }

            dStartDist = dSecLongLeg + fillerData.dSecClearanceSide[nSecBeamIndex - 1] - dBoltHorizDist - dCountDist;

            boltPaternDistCols = new double[nHorizNoBoltsSec + 1];
            boltPaternDistCols[0] = dStartDist;
            int i3 = 1;
            for (i3 = 1; i3 < nHorizNoBoltsSec; i3++)
            {
                boltPaternDistCols[i3] = fillerData.dMainHorizSpacing;
            }

            if (nHorizNoBoltsSec > 0)
                boltPaternDistCols[i3] = dBoltHorizDist;
            else
                boltPaternDistCols[0] = dBoltHorizDist;
		}

        /// <summary>
        /// Column distances on the secondary beam for one side, using the cleat leg on the
        /// secondary beam, without clearance, as the room. A from-cope set-out adds the cut-back to
        /// the back mark. The list is built like the main one and then reversed, so it starts with
        /// the back mark. Example: leg 90, back mark 40, spacing 60, 1 bolt gives [50, 40],
        /// reversed to [40, 50].
        /// </summary>
        private void computeBoltPaternDistCols2(JointFillerData fillerData, out double[] boltPaternDistCols, int nSecBeamIndex)
		{
            double dBoltHorizDist = fillerData.dHorizBackMarkSec[nSecBeamIndex - 1];
            double dStartDist = 0;
			
            if (fillerData.nHorizSetOutSec[nSecBeamIndex - 1] == (int)eHorizSetOutOnSecondary.FromCope)
			{
                dBoltHorizDist = fillerData.dHorizBackMarkSec[nSecBeamIndex - 1] + fillerData.dCutBackSide[nSecBeamIndex - 1];
            }

            double dSecLongLeg;
            double dSecShortLeg;
            getAngleData(fillerData, nSecBeamIndex, out dSecLongLeg, out dSecShortLeg);

            //compute the length between the bolts
            int nHorizNoBoltsSec = fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1];
            double dCountDist = fillerData.dHorizSpacingSec[nSecBeamIndex - 1] * (fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1] - 1);
            for (int i = 0; i < fillerData.nHorizNoBoltsSec[nSecBeamIndex - 1]; i++)
            {
                if (dSecShortLeg < dBoltHorizDist + fillerData.dHorizSpacingSec[nSecBeamIndex - 1] * i)
                {
                    dCountDist = fillerData.dHorizSpacingSec[nSecBeamIndex - 1] * (i - 1);
                    nHorizNoBoltsSec = i;
                    break;
                }
            }

            dStartDist = dSecShortLeg - dBoltHorizDist - dCountDist;

            boltPaternDistCols = new double[nHorizNoBoltsSec + 1];
            boltPaternDistCols[0] = dStartDist;
            int i3 = 1;
            for (i3 = 1; i3 < nHorizNoBoltsSec; i3++)
            {
                boltPaternDistCols[i3] = fillerData.dHorizSpacingSec[nSecBeamIndex - 1];
            }

            if (nHorizNoBoltsSec > 0)
                boltPaternDistCols[i3] = dBoltHorizDist;
            else
                boltPaternDistCols[0] = dBoltHorizDist;

            Array.Reverse(boltPaternDistCols);
		}

        /// <summary>
        /// Builds the vertical list: first edge, group 1 spacings, gap to group 2, group 2
        /// spacings, gap to group 3, group 3 spacings, end distance; groups 2 and 3 appear only
        /// with bolts. Secondary stagger options adjust counts, gaps and both ends. Example: 3
        /// bolts, edge 40, spacing 60, end 40 give [40, 60, 60, 40]; with AlignWithLower on the
        /// secondary it becomes 2 bolts and [70, 60, 70].
        /// </summary>
        private List<double> getListWithBoltsVerticalDistances(JointFillerData fillerData, bool boltsOnMain, int nSecBeamIndex)
        {
            List<double> verticalDistances = new List<double>();

            //add the first group
            boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup1);

            // fillerData is a by-value copy here, so the count changes made through ref by
            // boltStaggerPlusOrMinnusOne stay in this copy and the next side starts again from the
            // stored counts.
            double firstEndDist = fillerData.dEdgeDistGroup1;
            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.AlignWithLower)
                firstEndDist = fillerData.dEdgeDistGroup1 + fillerData.dSpacingGroup1 / 2;

            verticalDistances.Add(firstEndDist);
            for (int i = 0; i < fillerData.nNoBoltsGroup1 - 1; i++)
            {
                verticalDistances.Add(fillerData.dSpacingGroup1);
            }

            //add the second group
            if (fillerData.nNoBoltsGroup2 > 0)
            {
                boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup2);
                // The gap to group 2 is measured with group 1's and group 2's spacings; group 3
                // below uses group 2's and group 3's.
                verticalDistances.Add(boltStaggerDistToNextGroup(fillerData, fillerData.dDistanceGroup2, fillerData.dSpacingGroup1, fillerData.dSpacingGroup2, boltsOnMain, nSecBeamIndex));

                for (int i = 0; i < fillerData.nNoBoltsGroup2 - 1; i++)
                {
                    verticalDistances.Add(fillerData.dSpacingGroup2);
                }
            }

            //add the third group
            if (fillerData.nNoBoltsGroup3 > 0)
            {
                boltStaggerPlusOrMinnusOne(fillerData, boltsOnMain, nSecBeamIndex, ref fillerData.nNoBoltsGroup3);
                verticalDistances.Add(boltStaggerDistToNextGroup(fillerData, fillerData.dDistanceGroup3, fillerData.dSpacingGroup2, fillerData.dSpacingGroup3, boltsOnMain, nSecBeamIndex));

                for (int i = 0; i < fillerData.nNoBoltsGroup3 - 1; i++)
                {
                    verticalDistances.Add(fillerData.dSpacingGroup3);
                }
            }

            // With AlignWithLower the end distance grows by half the spacing of the last group
            // that has bolts, mirroring the half spacing added to the first edge.
            double lastEndDist = fillerData.dBoltsEndDist;
            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.AlignWithLower)
                lastEndDist = fillerData.dBoltsEndDist + (fillerData.nNoBoltsGroup3 > 0 ? fillerData.dSpacingGroup3 : (fillerData.nNoBoltsGroup2 > 0 ? fillerData.dSpacingGroup2 : fillerData.dSpacingGroup1)) / 2;

            verticalDistances.Add(lastEndDist);

            return verticalDistances;
        }

        /// <summary>
        /// Consumes row distances from index reduceAmountBolts down to 1 into the edge distance:
        /// each one the edge exceeds is subtracted and one fewer row is removed. A negative edge
        /// then adds rows to remove until the running sum passes the overshoot. Example: edge 100
        /// on [40, 60, 60, 40] with 1 to remove: 100 &gt; 60, so the edge becomes 40 and no row is
        /// removed.
        /// </summary>
        private void getEdgeDistance(ref double dVertEdgeDistStart, List<double> verticalDistances, int reduceAmountBolts, out int reduceBoltsAtStart)
        {
            reduceBoltsAtStart = reduceAmountBolts;

            for (int i = reduceAmountBolts; i > 0; i--)
            {
                if (dVertEdgeDistStart > verticalDistances[i])
                {
                    dVertEdgeDistStart = dVertEdgeDistStart - verticalDistances[i];
                    reduceBoltsAtStart = reduceBoltsAtStart - 1;
                }
            }
            if (dVertEdgeDistStart < 0)
            {
                double sum = 0;

                for (int i = reduceAmountBolts; i < verticalDistances.Count; i++)
                {
                    sum += verticalDistances[i];
                    if (verticalDistances[reduceAmountBolts] + Math.Abs(dVertEdgeDistStart) < sum)
                    {
                        dVertEdgeDistStart = sum - (verticalDistances[reduceAmountBolts] + Math.Abs(dVertEdgeDistStart));
                        break;
                    }

                    reduceBoltsAtStart += 1;
                }
            }
        }

        /// <summary>
        /// Applies the secondary stagger offset to one edge: OffsetBack adds half of group 1's
        /// spacing to the start, OffsetForwards to the end; on the main member nothing changes.
        /// Example: spacing 60 adds 30.
        /// </summary>
        private void getStaggerDistance(JointFillerData fillerData, bool boltsOnMain, int nSecBeamIndex, ref double dVertEdgeDistStart, ref double dVertEdgeDistEnd)
        {
            if (!boltsOnMain)
            {
                switch (fillerData.nStaggerAtSecondary[nSecBeamIndex - 1])
                {
                    case (int)eStaggerSec.OffsetBack:
                        dVertEdgeDistStart = dVertEdgeDistStart + fillerData.dSpacingGroup1 / 2;
                        break;
                    case (int)eStaggerSec.OffsetForwards:
                        dVertEdgeDistEnd = dVertEdgeDistEnd + fillerData.dSpacingGroup1 / 2;
                        break;
                }
            }
        }

        /// <summary>
        /// On the secondary beam MoreAlongSecondaryBeam adds a bolt to the group and AlignWithLower
        /// removes one; main-member groups keep their count.
        /// </summary>
        private void boltStaggerPlusOrMinnusOne(JointFillerData fillerData, bool boltsOnMain, int nSecBeamIndex, ref int numberOfBolts)
        {
            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.MoreAlongSecondaryBeam)
            {
                numberOfBolts = numberOfBolts + 1;
            }

            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.AlignWithLower)
            {
                numberOfBolts = numberOfBolts - 1;
            }
        }

        /// <summary>
        /// Gap between groups, shifted on the secondary by half of both group spacings: minus for
        /// MoreAlongSecondaryBeam, plus for AlignWithLower. Example: gap 100 with spacings 60 and
        /// 80 becomes 30 or 170.
        /// </summary>
        private double boltStaggerDistToNextGroup(JointFillerData fillerData, double secGroupDist, double firstGroupSpacingDist, double secGroupSpacingDist, bool boltsOnMain, int nSecBeamIndex)
        {
            double dist = secGroupDist;
            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.MoreAlongSecondaryBeam)
            {
                dist = secGroupDist - firstGroupSpacingDist / 2 - secGroupSpacingDist / 2;
            }

            if (!boltsOnMain && fillerData.nStaggerAtSecondary[nSecBeamIndex - 1] == (int)eStaggerSec.AlignWithLower)
            {
                dist = secGroupDist + firstGroupSpacingDist / 2 + secGroupSpacingDist / 2;
            }

            return dist;
        }

        /// <summary>
        /// Bolt check on the main member for one side and load case. It builds thicknesses and
        /// ultimate strengths for the cleat (index 0) and the main member (index 1), edge offsets,
        /// shear planes and slot settings, passes the stagger-based dSum_yi and dYmax, then runs
        /// Check plus the shear-and-tension check for Normal bolts or the combined and web bearing
        /// checks otherwise. Any nonzero check result gives JS_PROBLEMS.
        /// </summary>
        private eJointStatus checkBoltsOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int[] numberOfBolts, 
            int nTorsorsIndex, int nSecBeamIndex, double dSum_yi, double dYmax)
        {
            eJointStatus nStatus;

            double[] dfBoltsShearSurfaceArea = new double[2];
            double[] dfUltimateStrengthOfTensileForce = new double[2];
            
            ProfType Prof = new ProfTypeClass();
            double[] dfAngleLegLength = new double[2];
            // PD_T of each side's angle profile; these values feed the cleat thickness inputs
            // below.
            for (int i = 0; i < fillerData.sAngleSizeSide.Length; i++)
            {
                Prof.createProfType(fillerData.sAngleTypeSide[i], fillerData.sAngleSizeSide[i]);
                dfAngleLegLength[i] = Prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T);
            }

            // Cleat value: the average of both angles when nAngle is 0; otherwise the other side's
            // angle when nAnglesSide and nAngle are both 1 (nSecBeamIndex % 2 is 1 for side 1 and
            // 0 for side 2), else this side's own angle.
            if (fillerData.nAngle == 0)
            {
                dfBoltsShearSurfaceArea[0] = (dfAngleLegLength[0] + dfAngleLegLength[1]) / 2;
            }
            else
            {
                if (fillerData.nAnglesSide == 1 && fillerData.nAngle == 1)
                    dfBoltsShearSurfaceArea[0] = dfAngleLegLength[nSecBeamIndex % 2];
                else
                    dfBoltsShearSurfaceArea[0] = dfAngleLegLength[nSecBeamIndex - 1];
            }

            bool bRotateBeam;
            // The main member value is its web thickness when it is rotated relative to this
            // secondary beam, otherwise its PD_T.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[nSecBeamIndex], out bRotateBeam, true);
            dfBoltsShearSurfaceArea[1] = Utils.getGeometricalData((IBeam)m_joint.InputObjects[0], bRotateBeam ? eProfCommonData.PD_TW : eProfCommonData.PD_T);

            dfUltimateStrengthOfTensileForce[0] = nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial.Fu : m_AngleFromRightSideMaterial.Fu;
            dfUltimateStrengthOfTensileForce[1] = m_InputObjectsMaterial[0].Fu;

			double dLeftOff = 0;
			double dTopOff = 0;
			double dBottomOff = 0;
			bool bColummSituation = false;

			getEdgeDistancesOnMain(BoltPattern, fillerData, nSecBeamIndex, out dLeftOff, out dTopOff, out dBottomOff, out bColummSituation);

            BoltStrengthCheck BoltStrength = new BoltStrengthCheck(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, dfBoltsShearSurfaceArea, dfUltimateStrengthOfTensileForce);

            BoltStrength.BoltVerticalTopOffset[1] = dTopOff;
            BoltStrength.BoltVerticalBottomOffset[1] = dBottomOff;
            // Horizontal offsets on the main member are double.MaxValue, so no horizontal edge
            // distance limits this check.
            BoltStrength.BoltHorizontalLeftOffset[1] = double.MaxValue;
            BoltStrength.BoltHorizontalRightOffset[1] = double.MaxValue;
            
            BoltStrength.ThreadCondition = m_BoltThreadCondition;
            BoltStrength.BoltStandard = fillerData.sBoltsStandard;
            BoltStrength.BoltMaterial = fillerData.sBoltsMaterial;

            // Back and different staggers use one shear plane. Otherwise equal bolt counts give
            // two, and with unequal counts the side with fewer bolts gets two and the other one.
            // Example: counts 4 and 6 give two planes on side 1 and one on side 2.
            int nShearPlanes = 0;
            if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackTransposed
            || fillerData.nStaggerAngle == (int)eStaggerAngle.BackActual
            || fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent
            || fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent)
            {
                nShearPlanes = 1;
            }
            else if (numberOfBolts[0] == numberOfBolts[1])
            {
                nShearPlanes = 2;
            }
            else
            {
                if (nSecBeamIndex == 1)
                    nShearPlanes = numberOfBolts[0] < numberOfBolts[1] ? 2 : 1;
                else
                    nShearPlanes = numberOfBolts[0] < numberOfBolts[1] ? 1 : 2;
            }

            // The main-member check counts one connection object; the shear and friction plane
            // counts carry the two-cleat case instead.
            BoltStrength.NumberOfIdenticalConnObjs = 1;
            BoltStrength.NumberOfShearPlanes = nShearPlanes;

            // Cleat slotting uses the same side-or-nAngle selection as the hole sizes; only a
            // slotted cleat sets SlottedHoles, while the direction is copied in every case.
            if (fillerData.nSlottedPartsCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2] != (int)eSlottedParts.None)
            {
                BoltStrength.SlottedHoles = (int)eBoltSlotted.OnOuterPart;
            }
            BoltStrength.SlottedDirection = fillerData.nSlotDirectionCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];

            BoltStrength.SlottedHolesOnMain = fillerData.nSlottedPartsMain;
            BoltStrength.SlottedDirectionOnMain = fillerData.nSlotDirectionMain;
            BoltStrength.BoltCheckingOnMain = true;
            BoltStrength.ColumnSituation = bColummSituation;
            BoltStrength.BeamWebThickness = Utils.getGeometricalData((IBeam)(m_joint.InputObjects)[nSecBeamIndex], eProfCommonData.PD_TW);
            BoltStrength.StandardEN = m_StandardEN;
            BoltStrength.BoltsOption = m_BoltsOption;
            BoltStrength.NumberOfFrictionPlanes = nShearPlanes;
            BoltStrength.FrictionCoefficient = m_dFrictionCoefficient;
            BoltStrength.SlipResistant = m_SlipResistant;
            // NoOfColumns takes this side's count from getNumberOfBolts, and the plate thickness
            // sum is both angles for two planes or the single cleat value otherwise.
            BoltStrength.NoOfColumns = numberOfBolts[nSecBeamIndex - 1];
            BoltStrength.Sum_Yi = dSum_yi;
            BoltStrength.Ymax = dYmax;
            BoltStrength.TiSum_OnBeam = dfBoltsShearSurfaceArea[1];
            BoltStrength.TiSum_OnPlate = nShearPlanes == 2 ? dfAngleLegLength[0] + dfAngleLegLength[1] : dfBoltsShearSurfaceArea[0];
            
            // Side 1 reads torsor set 1 and side 2 set 2 at the same load-case index; the web
            // bearing check receives both sides' shears in either branch.
            if (nSecBeamIndex == 1)
            {
                //used with check
                nStatus = BoltStrength.Check(m_dfM1[nTorsorsIndex], m_dfN1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) != 0 ? 
                    eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;

                //using the combined effect
                if (m_BoltsOption == eBoltsOption.Normal)
                {
                    // The combined checks get the absolute moment, while Check above receives the
                    // signed one.
                    nStatus |= BoltStrength.BoltShearAndTensionVerification(m_dfN1[nTorsorsIndex], m_dfV1[nTorsorsIndex], Math.Abs(m_dfM1[nTorsorsIndex])) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
                else
                {
                    nStatus |= BoltStrength.CombinedTensionAndShearVerification(m_dfN1[nTorsorsIndex], m_dfV1[nTorsorsIndex], Math.Abs(m_dfM1[nTorsorsIndex])) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                    nStatus |= BoltStrength.BearingCapacityOfMainBeamWeb(m_dfV1[nTorsorsIndex], m_dfV2[nTorsorsIndex], numberOfBolts) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
            }
            else
            {
                //used with check
                nStatus = BoltStrength.Check(m_dfM2[nTorsorsIndex], m_dfN2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) != 0 ?
                    eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;

                //using the combined effect
                if (m_BoltsOption == eBoltsOption.Normal)
                {
                    nStatus |= BoltStrength.BoltShearAndTensionVerification(m_dfN2[nTorsorsIndex], m_dfV2[nTorsorsIndex], Math.Abs(m_dfM2[nTorsorsIndex])) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
                else
                {
                    nStatus |= BoltStrength.CombinedTensionAndShearVerification(m_dfN2[nTorsorsIndex], m_dfV2[nTorsorsIndex], Math.Abs(m_dfM2[nTorsorsIndex])) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                    nStatus |= BoltStrength.BearingCapacityOfMainBeamWeb(m_dfV1[nTorsorsIndex], m_dfV2[nTorsorsIndex], numberOfBolts) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
            }
             
            return nStatus;
        }

        /// <summary>
        /// Bolt check on the secondary beam for one side. Index 0 of the thickness and strength
        /// arrays is the cleat and index 1 the secondary web. It sets eccentricities from
        /// GetEccentricityOnSecondary, edge offsets from GetBeamOffsets and the cut-back, shear
        /// planes and slot settings, then runs Check and, for preloaded bolts at the ultimate limit
        /// state, a tension check.
        /// </summary>
        private eJointStatus checkBoltsOnSecondary(JointDesignReport Report, RectangularBoltPattern[] BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nSecBeamIndex)
        {
            eJointStatus nStatus;

            double[] fArea = new double[2];
            double[] fAdml = new double[2];
            
            ProfType Prof = new ProfTypeClass();
            double[] dfAngleLegLength = new double[2];
            for (int i = 0; i < fillerData.sAngleSizeSide.Length; i++)
            {
                Prof.createProfType(fillerData.sAngleTypeSide[i], fillerData.sAngleSizeSide[i]);
                dfAngleLegLength[i] = Prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T);
            }

            // The averaged cleat thickness is used only when nAnglesSide is 2 and nAngle is 0;
            // otherwise this side's own angle.
            if (fillerData.nAnglesSide == 2 && fillerData.nAngle == 0)
            {
                fArea[0] = (dfAngleLegLength[0] + dfAngleLegLength[1]) / 2;
            }
            else
            {
                fArea[0] = dfAngleLegLength[nSecBeamIndex - 1];
            }

            fArea[1] = ((IBeam)m_joint.InputObjects[nSecBeamIndex]).getProfType().getGeometricalData(eProfCommonData.PD_TW);

            fAdml[0] = nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial.Fu : m_AngleFromRightSideMaterial.Fu;
            fAdml[1] = m_InputObjectsMaterial[nSecBeamIndex].Fu;

            BoltStrengthCheck BoltStrength = new BoltStrengthCheck(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                                                   BoltPattern[nSecBeamIndex - 1], fArea, fAdml);

			double dEccentricity;
            bool bIsEccentric;
            bool bAxialLoadIsAbove;
            GetEccentricityOnSecondary(fillerData, BoltPattern[nSecBeamIndex - 1], nSecBeamIndex, out dEccentricity, out bIsEccentric, out bAxialLoadIsAbove);

            // Ev adds the left edge, half the column span and half the main member web. Example:
            // 40 + 60 / 2 + 10 / 2 = 75.
            BoltStrength.Ev = BoltPattern[nSecBeamIndex - 1].ehL + BoltPattern[nSecBeamIndex - 1].HorizLength / 2 + Utils.getGeometricalData((IBeam)m_joint.InputObjects[0], eProfCommonData.PD_TW) / 2;
            BoltStrength.En = dEccentricity;
            BoltStrength.AxialLoadIsAbove = bAxialLoadIsAbove;

            double dTopOff;
            double dBottomOff;
            GetBeamOffsets(fillerData, nSecBeamIndex, BoltPattern, out dTopOff, out dBottomOff);

            BoltStrength.BoltVerticalTopOffset[1] = dTopOff;
            BoltStrength.BoltVerticalBottomOffset[1] = dBottomOff;
            // The left offset is the negative cut-back; the right side has no limit.
            BoltStrength.BoltHorizontalLeftOffset[1] = -fillerData.dCutBackSide[nSecBeamIndex - 1];
            BoltStrength.BoltHorizontalRightOffset[1] = double.MaxValue;
            
            BoltStrength.ThreadCondition = m_BoltThreadCondition;
            BoltStrength.BoltStandard = fillerData.sBoltsStandard;
            BoltStrength.BoltMaterial = fillerData.sBoltsMaterial;

            //define shear planes
            int nShearPlanes = 0;
            // One shear plane for back or different staggers or any nonzero nAngle, otherwise two;
            // the same count is used for identical connection objects and friction planes.
            if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackTransposed
            || fillerData.nStaggerAngle == (int)eStaggerAngle.BackActual 
            || fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent
            || fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent
            || fillerData.nAngle != 0)
                nShearPlanes = 1;
            else
                nShearPlanes = 2;

            BoltStrength.NumberOfShearPlanes = nShearPlanes;
            BoltStrength.NumberOfIdenticalConnObjs = nShearPlanes;
            BoltStrength.NumberOfFrictionPlanes = nShearPlanes;

            //slotting
            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Bottom 
                || fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Both)
            {
                // Bottom or Both slots go to SlottedHoles and Top or Both to SlottedHolesOnMain,
                // matching hole indices 0 and 1 of the secondary pattern; unslotted parts reset to
                // None and horizontal.
                BoltStrength.SlottedHoles = fillerData.nSlottedPartsSec[nSecBeamIndex - 1];
                BoltStrength.SlottedDirection = fillerData.nSlotDirectionSec[nSecBeamIndex - 1];
            }
            else
            {
                BoltStrength.SlottedHoles = (int)eSlottedParts.None;
                BoltStrength.SlottedDirection = (int)eSlotDirection.Horizontal;
            }

            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Top
                || fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Both)
            {
                BoltStrength.SlottedHolesOnMain = fillerData.nSlottedPartsSec[nSecBeamIndex - 1];
                BoltStrength.SlottedDirectionOnMain = fillerData.nSlotDirectionSec[nSecBeamIndex - 1];
            }
            else
            {
                BoltStrength.SlottedHolesOnMain = (int)eSlottedParts.None;
                BoltStrength.SlottedDirectionOnMain = (int)eSlotDirection.Horizontal;
            }
            
            BoltStrength.StandardEN = m_StandardEN;
            BoltStrength.BoltsOption = m_BoltsOption;

            BoltStrength.FrictionCoefficient = m_dFrictionCoefficient;
            BoltStrength.SlipResistant = m_SlipResistant;
            // Yield strength of this side's cleat material.
            BoltStrength.NominalYieldStrength = (nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial : m_AngleFromRightSideMaterial).Fy;
            BoltStrength.TiSum_OnPlate = nShearPlanes == 2 ? dfAngleLegLength[0] + dfAngleLegLength[1] : fArea[0];
            BoltStrength.TiSum_OnBeam = fArea[1];
            if (nSecBeamIndex == 1)
            {
                // With horizontal alignment to slope the projected N and V are checked, otherwise
                // the raw forces; the ultimate-limit tension check below always takes the raw N.
                if (fillerData.nAlignToSlopeSec[nSecBeamIndex - 1] == (int)eAlignToSlope.Horizontal)
                    nStatus = BoltStrength.Check(m_dfM1[nTorsorsIndex], m_dfN1_Proj[nTorsorsIndex], m_dfV1_Proj[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                else
                    nStatus = BoltStrength.Check(m_dfM1[nTorsorsIndex], m_dfN1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;

                if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                {
                    nStatus |= BoltStrength.TensionVerificationUltimateLimitState(m_dfN1[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
            }
            else
            {
                if (fillerData.nAlignToSlopeSec[nSecBeamIndex - 1] == (int)eAlignToSlope.Horizontal)
                    nStatus = BoltStrength.Check(m_dfM2[nTorsorsIndex], m_dfN2_Proj[nTorsorsIndex], m_dfV2_Proj[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                else
                    nStatus = BoltStrength.Check(m_dfM2[nTorsorsIndex], m_dfN2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;

                if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                {
                    nStatus |= BoltStrength.TensionVerificationUltimateLimitState(m_dfN2[nTorsorsIndex]) != 0 ?
                        eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
                }
            }

            return nStatus;
        }

		/// <summary>
		/// Edge offsets of the bolt group on the main member. The top offset starts as the row
		/// start from getBoltRowsStartDistOffsetToBeam. When the main member is rotated relative to
		/// this beam, the bottom offset is its height minus the row total minus the top; otherwise
		/// the top is cleared, the group is centred across the height for the left offset and the
		/// column case is flagged. Example: height 300 and column total 100 give a left offset of
		/// 100.
		/// </summary>
		private void getEdgeDistancesOnMain(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nSecBeamIndex, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
		{
			dLeftOff = 0.0;
            dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true, nSecBeamIndex);
			dBottomOff = 0.0;
			bColumnSituation = false;

			//special condition for column
			double ehTotalDist = 0;
			double evTotalDist = 0;
			for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
			{
                ehTotalDist += BoltPattern.IntermedDistCols[i];
			}
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
			{
                evTotalDist += BoltPattern.IntermedDistRows[i];
			}

            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[nSecBeamIndex];

			bool bRotateBeam;
			Utils.isMainBeamRotated(mainBeam, secBeam, out bRotateBeam, true);
            if (bRotateBeam)
            {
                dBottomOff = mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_H) - evTotalDist - dTopOff;
            }
            else
            {
                dTopOff = 0;
                dLeftOff = (mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_H) - ehTotalDist) / 2;
                bColumnSituation = true;
            }
		}

		/// <summary>
		/// Offset of the bolt pattern for the stagger set-out: BB uses the stored distance, edge
		/// set-out subtracts the top edge distance, and centre set-out centres the group in the
		/// height of the reference secondary beam, selected as nStaggerReferenceAt + 1. On the main
		/// member the height offset between the reference beam top and the main member top is
		/// added. Example for centre: height 400 and a group total of 200 give 100.
		/// </summary>
		private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bMainBeam, int nSecBeamIndex)
		{
			eStaggerSetOut nSetOut = (eStaggerSetOut)fillerData.nStaggerSetOut;
            eStaggerReferenceAt nReferenceAt = (eStaggerReferenceAt)fillerData.nStaggerReferenceAt;

			double dOffset = 0;

			if (bMainBeam)
			{
				switch (nSetOut)
				{
				case eStaggerSetOut.BBOfConnectingBeam:
					dOffset = fillerData.dStaggerSetOutDist;
					break;
				case eStaggerSetOut.EdgeOfConnectingBeam:
					dOffset = fillerData.dStaggerSetOutDist - BoltPattern.evT;
					break;
				case eStaggerSetOut.Centre:
					if (BoltPattern != null)
						dOffset = (((IBeam)m_joint.InputObjects[(int)(nReferenceAt + 1)]).getProfType().getGeometricalData(eProfCommonData.PD_H) - (BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB)) / 2;
					else
						dOffset = ((IBeam)m_joint.InputObjects[(int)(nReferenceAt + 1)]).getProfType().getGeometricalData(eProfCommonData.PD_H) / 2;
					break;
				}

                dOffset = dOffset + Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0],
                    (IBeam)m_joint.InputObjects[nReferenceAt == eStaggerReferenceAt.LeftBeam ? 1 : 2], fillerData.dCutBackSide[nSecBeamIndex - 1]);
			}
			else
			{
				switch (nSetOut)
				{
				case eStaggerSetOut.BBOfConnectingBeam:
					dOffset = fillerData.dStaggerSetOutDist;
					break;
				case eStaggerSetOut.EdgeOfConnectingBeam:
					dOffset = fillerData.dStaggerSetOutDist - BoltPattern.evT;
					break;
				case eStaggerSetOut.Centre:
					if (BoltPattern != null)
						dOffset = (Utils.getGeometricalData((IBeam)m_joint.InputObjects[(int)(nReferenceAt + 1)], eProfCommonData.PD_H) - BoltPattern.TotalVerticalLength) / 2d;
					else
						dOffset = Utils.getGeometricalData((IBeam)m_joint.InputObjects[nSecBeamIndex], eProfCommonData.PD_H) / 2d;
					break;
				}
			}

			return dOffset;
		}

		/// <summary>
		/// Leg lengths of this side's angle: with nLongLegSideSide 1 the PD_H leg sits on the main
		/// member and PD_D on the secondary, otherwise the other way round.
		/// </summary>
		private void getAngleData(JointFillerData fillerData, int nSecbeamIndex, out double dfLegLengthOnMain, out double dfLegLengthOnSec)
		{
			ProfType prof = new ProfTypeClass();
            prof.createProfType(fillerData.sAngleTypeSide[nSecbeamIndex - 1], fillerData.sAngleSizeSide[nSecbeamIndex - 1]);
			
			if (fillerData.nLongLegSideSide[nSecbeamIndex - 1] == 1)
			{
				dfLegLengthOnMain = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_H);
				dfLegLengthOnSec = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_D);
			}
			else
			{
				dfLegLengthOnSec = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_H);
				dfLegLengthOnMain = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_D);
			}
		}

		/// <summary>
		/// Shear check of the cleat leg on the main member for one side: the length is the bolt
		/// span plus both edge distances, the thickness is the angle PD_T and the material is this
		/// side's cleat. Two identical angles are counted when nAngle is 0. The sign comes from the
		/// projected shear while the magnitude checked is the raw shear.
		/// </summary>
		private eJointStatus checkAnglesOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, 
			JointFillerData fillerData, int nTorsorsIndex, int nSecBeamIndex, bool bIsEccentric)
		{
            eJointStatus nStatus;

            ProfType prof = new ProfTypeClass();
            prof.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1], fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
            double dfAngleLen = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T);

            ShearVerification ShearCheck = new ShearVerification(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, 
                BoltPattern, BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB, 
                dfAngleLen, nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial : m_AngleFromRightSideMaterial);

            ShearCheck.ShearCheckingOnMain = true;
            ShearCheck.IsEccentric = bIsEccentric;
            ShearCheck.PositiveSignOfV = (nSecBeamIndex == 1 ? m_dfV1_Proj[nTorsorsIndex] : m_dfV2_Proj[nTorsorsIndex]) > 0;
            ShearCheck.NumberOfIdenticalConnObjs = fillerData.nAngle == 0 ? 2 : 1;

            ShearCheck.SlottedHoles = fillerData.nSlottedPartsCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];
            ShearCheck.SlotedDirection = fillerData.nSlotDirectionCleat[fillerData.nAngle == 0 ? nSecBeamIndex - 1 : fillerData.nAngle % 2];

            nStatus = ShearCheck.Check(System.Math.Abs(nSecBeamIndex == 1 ? m_dfV1[nTorsorsIndex] : m_dfV2[nTorsorsIndex])) != 0 ? eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
            return nStatus;
		}

		/// <summary>
		/// Same shear check for the leg on the secondary beam, with eccentricity from
		/// GetEccentricityOnSecondary; Bottom or Both slots on the secondary set both slot values
		/// to 1, anything else to 0.
		/// </summary>
		private eJointStatus checkAnglesOnSec(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nSecBeamIndex)
		{
            eJointStatus nStatus;

            ProfType prof = new ProfTypeClass();
            prof.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1], fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
            double dfAngleLen = prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T);

			double eccentricityOffset;
			bool bIsEccentric;
			bool bAxialLoadIsAbove;
			GetEccentricityOnSecondary(fillerData, BoltPattern, nSecBeamIndex, out eccentricityOffset, out bIsEccentric, out bAxialLoadIsAbove);

            ShearVerification ShearCheck = new ShearVerification(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                                                                 BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB, dfAngleLen, nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial : m_AngleFromRightSideMaterial);

            ShearCheck.IsEccentric = bIsEccentric;
            ShearCheck.NumberOfIdenticalConnObjs = fillerData.nAngle == 0 ? 2 : 1; 
            ShearCheck.PositiveSignOfV = (nSecBeamIndex == 1 ? m_dfV1_Proj[nTorsorsIndex] : m_dfV2_Proj[nTorsorsIndex]) > 0;

            if (fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Bottom || 
                fillerData.nSlottedPartsSec[nSecBeamIndex - 1] == (int)eSlottedParts.Both)
            {
                ShearCheck.SlottedHoles = 1;
                ShearCheck.SlotedDirection = 1;
            }
            else
            {
                ShearCheck.SlottedHoles = 0;
                ShearCheck.SlotedDirection = 0;
            }

            nStatus = ShearCheck.Check(System.Math.Abs(nSecBeamIndex == 1 ? m_dfV1[nTorsorsIndex] : m_dfV2[nTorsorsIndex])) != 0 ? eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
            return nStatus;
		}

		/// <summary>
		/// Checks the secondary beam web at the bolts with the bolt span, web thickness and profile
		/// data. Offsets come from GetBeamOffsets, so cope depths reduce them; the left offset is
		/// minus the cut-back less the main clearance. Example: cut-back 10 and clearance 3 give
		/// -7.
		/// </summary>
		private eJointStatus checkSecondaryBeam(JointDesignReport Report, RectangularBoltPattern[] BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nSecBeamIndex)
		{
            eJointStatus nStatus;

            ProfileData profData = new ProfileData((IBeam)m_joint.InputObjects[nSecBeamIndex]);
            double dHead = ((IBeam)m_joint.InputObjects[nSecBeamIndex]).getProfType().getGeometricalData(eProfCommonData.PD_TW);

            BeamStrengthCheck BeamCheck = new BeamStrengthCheck(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units), 
																Report, m_DesignSystem, 
                                                                BoltPattern[nSecBeamIndex - 1], 
                                                                BoltPattern[nSecBeamIndex - 1].TotalVerticalLength, 
                                                                dHead, profData);

		    double dTopOffset;
			double dBottomOffset;
			GetBeamOffsets(fillerData, nSecBeamIndex, BoltPattern, out dTopOffset, out dBottomOffset);

		    BeamCheck.TopOffset = dTopOffset;
			BeamCheck.BottomOffset = dBottomOffset;
			BeamCheck.LeftOffset = -(fillerData.dCutBackSide[nSecBeamIndex - 1] - fillerData.dMainClearanceSide[nSecBeamIndex - 1]);
            BeamCheck.PositiveSignOfV = (nSecBeamIndex == 1 ? m_dfV1[nTorsorsIndex] : m_dfV2[nTorsorsIndex]) > 0;
            nStatus = BeamCheck.Check(System.Math.Abs(nSecBeamIndex == 1 ? m_dfV1[nTorsorsIndex] : m_dfV2[nTorsorsIndex])) != 0 ? eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
            return nStatus;
		}

		/// <summary>
		/// Coped-beam check for one side, run only when a top or bottom cope length is nonzero.
		/// Cope types above 1 first zero that cope's depth and length in the shared arrays. The
		/// check then runs when either cope has type at most 1 with positive depth and length,
		/// using the cope sizes, cut-back, this beam's material and a plastic modulus reduced for
		/// the cope depths, against the absolute projected shear.
		/// </summary>
		private eJointStatus checkCopedBeamStrength(JointDesignReport Report, ref JointFillerData fillerData, 
			int nTorsorsIndex, int nSecBeamIndex)
		{
            eJointStatus nStatus = eJointStatus.JS_OK;

			if (!Utils.Equals(fillerData.dTopCopeLengthSec[nSecBeamIndex - 1], 0) ||
				!Utils.Equals(fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1], 0))
			{
                if (fillerData.nTopCopeSec[nSecBeamIndex - 1] > 1)
                {
                    fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0;
                    fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0;
                }
                if (fillerData.nBottomCopeSec[nSecBeamIndex - 1] > 1)
                {
                    fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0;
                    fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0;
                }

                if (fillerData.nTopCopeSec[nSecBeamIndex - 1] <= 1 && (fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] >= 0 && !Utils.Equals(fillerData.dTopCopeDepthSec[nSecBeamIndex - 1], 0) &&
                    fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] >= 0 && !Utils.Equals(fillerData.dTopCopeLengthSec[nSecBeamIndex - 1], 0)) ||
                    fillerData.nBottomCopeSec[nSecBeamIndex - 1] <= 1 && (fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] >= 0 && !Utils.Equals(fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1], 0) &&
                    fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] >= 0 && !Utils.Equals(fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1], 0)))
				{
                    ProfileData profData = new ProfileData((IBeam)m_joint.InputObjects[nSecBeamIndex]);

                    CopedBeamStrengthCheck CopedBeamStrength = new CopedBeamStrengthCheck(EC3Joints.DoubleSideClipAngle, 
                        new UnitsManager(m_joint.Units), Report, m_DesignSystem, profData, m_InputObjectsMaterial[nSecBeamIndex],
                        fillerData.dTopCopeLengthSec[nSecBeamIndex - 1], fillerData.dTopCopeDepthSec[nSecBeamIndex - 1], 
                        fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1], fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1],
                        fillerData.dCutBackSide[nSecBeamIndex - 1]);

                    CopedBeamStrength.PlasticSectionModulus = Utils.getSectionPlasticModulus((IBeam)m_joint.InputObjects[nSecBeamIndex], fillerData.dTopCopeDepthSec[nSecBeamIndex - 1], fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1]);
                    
                    nStatus = CopedBeamStrength.Check(System.Math.Abs(nSecBeamIndex == 1 ? m_dfV1_Proj[nTorsorsIndex] : m_dfV2_Proj[nTorsorsIndex])) != 0 ? eJointStatus.JS_PROBLEMS : eJointStatus.JS_OK;
				}
			}
			return nStatus;
		}

		/// <summary>
		/// Turns stored cope settings into actual cope length and depth for one side, writing into
		/// fillerData. Lengths move to the chosen reference on the main member and lose the
		/// cut-back; depths survive only when Utils.autoCopeDoSomething reports a cope and are
		/// adjusted for the height difference when both members are rotated to each other. Types
		/// other than Control and CantCope are zeroed and negatives are clamped to 0.
		/// </summary>
		private void computeCopeData(ref JointFillerData fillerData, int nSecBeamIndex)
		{
			IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
			IBeam secBeam = (IBeam)m_joint.InputObjects[nSecBeamIndex];

            double dMainHeight = mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_H);
            double dMainDepth = mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_D);
            double dMainTw = mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_TW);
            double dMainTf = mainBeam.getProfType().getGeometricalData(eProfCommonData.PD_T);
			
			double dSecHeight = secBeam.getProfType().getGeometricalData(eProfCommonData.PD_H);
            double dSecTf = secBeam.getProfType().getGeometricalData(eProfCommonData.PD_T);
            double dSecRadius = secBeam.getProfType().getGeometricalData(eProfCommonData.PD_R);

			// Rotation is tested in both directions; the depth adjustments need both true, and the
			// CantCope clearing below applies when they are not both true.
			bool bIsMainBeamRotated;
			Utils.isMainBeamRotated(mainBeam, secBeam, out bIsMainBeamRotated, true);
			
			bool bIsSecBeamRotated;
			Utils.isMainBeamRotated(secBeam, mainBeam, out bIsSecBeamRotated, true);
			
			// EndLine adds half of main depth minus web and subtracts the cut-back; FilletRoot
			// subtracts half the web and the cut-back. Example EndLine: 20 + (200 - 10) / 2 - 10 =
			// 105.
			switch (fillerData.nTopCopeSetting4LengthSec[nSecBeamIndex - 1])
			{
                case (int)eTopCopeSetting4Length.EndLine:
					{
						fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] 
											+ (dMainDepth - dMainTw) / 2 - fillerData.dCutBackSide[nSecBeamIndex - 1];
						break;
					}
                case (int)eTopCopeSetting4Length.FilletRoot:
					{
						fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] 
											- dMainTw / 2 - fillerData.dCutBackSide[nSecBeamIndex - 1];
						break;
					}
			}
			 
			switch (fillerData.nBottomCopeSetting4LengthSec[nSecBeamIndex - 1])
			{
                case (int)eBottomCopeSetting4Length.EndLine:
					{
						fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] 
											+ (dMainDepth - dMainTw) / 2 - fillerData.dCutBackSide[nSecBeamIndex - 1];
						break;
					}
                case (int)eBottomCopeSetting4Length.FilletRoot:
					{
						fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] 
											- dMainTw / 2 - fillerData.dCutBackSide[nSecBeamIndex - 1];
						break;
					}
			}
            IVector3d outDir;
            IVector3d upDir;
            IVector3d ridgelineDir;
            Utils.getAngleDirections(mainBeam, secBeam, out outDir, out upDir, out ridgelineDir);
			// Vertical offset between the member middles along outDir; it is subtracted for the
			// top cope depth and added for the bottom one.
			double dVerticalMiddleOffset = Utils.getVerticalMiddleOffset(mainBeam, secBeam, outDir);

            // A false result means no top cope here, so its depth and length are cleared.
            if (!Utils.autoCopeDoSomething((IStraightBeam)mainBeam, (IStraightBeam)secBeam, outDir,
					(int)fillerData.nTopCopeSec[nSecBeamIndex - 1], 
					(int)fillerData.nTopCopeSetting4DepthSec[nSecBeamIndex - 1],
					fillerData.dTopCopeDepthSec[nSecBeamIndex - 1]))
			{
				fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0;
				fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0;
			}
			else
			{
				if (bIsMainBeamRotated && bIsSecBeamRotated)
				{
                    switch ((int)fillerData.nTopCopeSetting4DepthSec[nSecBeamIndex - 1])
					{
                        case (int)eTopCopeSetting4Depth.HeelLine:
							{
								// Heel line changes the depth by minus half the height difference
								// and the middle offset. Example: heights 400 and 300 with no
								// offset subtract 50. Root line also adds the main flange
								// thickness, and radius replaces the depth with secondary flange
								// plus root radius.
								fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] += -(dMainHeight - dSecHeight) / 2 
															- dVerticalMiddleOffset;
								break;
							}
                        case (int)eTopCopeSetting4Depth.RootLine:
							{
								fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] += -(dMainHeight - dSecHeight) / 2 
															+ dMainTf - dVerticalMiddleOffset;
								break;
							}
                        case (int)eTopCopeSetting4Depth.radius:
							{
								fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = dSecTf + dSecRadius;
								break;
							}
					}
				}
			}

            //***
            //bottom cope
            //***
            outDir.Multiply(-1);
            // outDir was reversed in place just above, so the same helper now tests the bottom
            // side.
            if (!Utils.autoCopeDoSomething((IStraightBeam)mainBeam, (IStraightBeam)secBeam, outDir,
				(int)fillerData.nBottomCopeSec[nSecBeamIndex - 1], 
				(int)fillerData.nBottomCopeSetting4DepthSec[nSecBeamIndex - 1],
				fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1]))
			{
				fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0;
				fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0;
			}
			else
			{
				if (bIsMainBeamRotated && bIsSecBeamRotated)
				{
					switch (fillerData.nBottomCopeSetting4DepthSec[nSecBeamIndex - 1])
					{
                        case (int)eBottomCopeSetting4Depth.HeelLine:
							{
								fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] += -(dMainHeight - dSecHeight) / 2 
															+ dVerticalMiddleOffset;
								break;
							}
                        case (int)eBottomCopeSetting4Depth.RootLine:
							{
								fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] += -(dMainHeight - dSecHeight) / 2 
															+ dMainTf + dVerticalMiddleOffset;
								break;
							}
                        case (int)eBottomCopeSetting4Depth.radius:
							{
								fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = dSecTf + dSecRadius;
								break;
							}
					}
				}
			}

			// Equivalent to the two members not both being rotated to each other; CantCope copes
			// are cleared in that case.
			if (!bIsMainBeamRotated || bIsMainBeamRotated && !bIsSecBeamRotated)
			{
				if (fillerData.nTopCopeSec[nSecBeamIndex - 1] == (int)eTopCope.CantCope)
				{
					fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0;
					fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0;
				}
				if (fillerData.nBottomCopeSec[nSecBeamIndex - 1] == (int)eBottomCope.CantCope)
				{
					fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0;
					fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0;
				}
			}

			//
			// reset depth and length
			//
			if (fillerData.nTopCopeSec[nSecBeamIndex - 1] != (int)eTopCope.Control && fillerData.nTopCopeSec[nSecBeamIndex - 1] != (int)eTopCope.CantCope)
			{
				// Only Control and CantCope keep their sizes; every other cope type ends with zero
				// length and depth.
				fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0;
				fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0;
			}
            if (fillerData.nBottomCopeSec[nSecBeamIndex - 1] != (int)eBottomCope.Control && fillerData.nBottomCopeSec[nSecBeamIndex - 1] != (int)eBottomCope.CantCope)
			{
				fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0;
				fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0;
			}

			// Negative results from the reference shifts are clamped to 0, so later checks see no
			// cope rather than a negative one.
			if (fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] < 0)
				fillerData.dTopCopeLengthSec[nSecBeamIndex - 1] = 0;
			if (fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] < 0)
				fillerData.dTopCopeDepthSec[nSecBeamIndex - 1] = 0;

			if (fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] < 0)
				fillerData.dBottomCopeLengthSec[nSecBeamIndex - 1] = 0;
			if (fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] < 0)
				fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1] = 0;
		}

		/// <summary>
		/// Weld check for the cleat on the main member, one side. Section properties come from
		/// getWeldMommentOfInertia, and the eccentricity adds the secondary clearance, the weld
		/// size and the secondary beam's section offset. Conditions use the thinner of main web and
		/// angle, then formula 7 checks absolute forces.
		/// </summary>
		private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nSecBeamIndex)
		{
			eJointStatus nStatus = eJointStatus.JS_OK;

			ProfType prof = new ProfTypeClass();
            prof.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1], fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
			double dfAngleLegLength, dfAngleShortLeg;
			getAngleData(fillerData, nSecBeamIndex, out dfAngleLegLength, out dfAngleShortLeg);

			// Example: span 200, leg 90 and weld 6 give 200 + 180 - 12 = 368; all three WeldInfo
			// lengths get this value.
			double dWeldLength = BoltPattern.TotalVerticalLength + 2 * dfAngleLegLength - 2 * fillerData.dWeldSizeMain;

			//calculate mommentOfInertia, modules of section and the distances from original point to Neutral Axis
			double Ix, Iy, Cx, Cy;
			getWeldMommentOfInertia(dfAngleLegLength, BoltPattern.TotalVerticalLength, fillerData.dWeldSizeMain,
				out Ix, out Iy, out Cx, out Cy);

			double eccentricityOffset = getEccentricityOffset(fillerData, (IStraightBeam)m_joint.InputObjects[nSecBeamIndex], true, nSecBeamIndex);
			WeldInfo weldInfo = new WeldInfo((int)eWeldType.Fillet, fillerData.dWeldSizeMain, dWeldLength, dWeldLength, dWeldLength,
				new Material[] {m_InputObjectsMaterial[0], (nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial : m_AngleFromRightSideMaterial)});
			weldInfo.EccentricityOffset = fillerData.dSecClearanceSide[nSecBeamIndex - 1] + fillerData.dWeldSizeMain + eccentricityOffset;
			weldInfo.Ix = Ix;
			weldInfo.Iy = Iy;
			weldInfo.Cx = Cx;
			weldInfo.Cy = Cy;

			WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units),
																	  Report, m_DesignSystem, weldInfo);

			// Two identical welded cleats are counted when nAngle is 0, otherwise one.
			WeldCheck.NumberOfIdenticalConnObjs = fillerData.nAngle == 0 ? 2 : 1;
			
			Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);

			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);

			double[] minThickness = new double[2] 
				{((IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.PD_TW), 
				prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T)};
			nStatus |= WeldCheck.CheckConditions2(Math.Min(minThickness[0], minThickness[1]), dfAngleLegLength);
			
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			if (nSecBeamIndex == 1)
				nStatus |= WeldCheck.CheckWeldFormula7(Math.Abs(m_dfM1[nTorsorsIndex]), Math.Abs(m_dfN1[nTorsorsIndex]), Math.Abs(m_dfV1[nTorsorsIndex]),
					dfAngleLegLength - fillerData.dWeldSizeMain, BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB);
			else
				nStatus |= WeldCheck.CheckWeldFormula7(Math.Abs(m_dfM2[nTorsorsIndex]), Math.Abs(m_dfN2[nTorsorsIndex]), Math.Abs(m_dfV2[nTorsorsIndex]),
					dfAngleLegLength - fillerData.dWeldSizeMain, BoltPattern.VertLength + BoltPattern.evT + BoltPattern.evB);
			
			// The main weld size is recorded once, for the first load case on side 1.
			if (nTorsorsIndex == 0 && nSecBeamIndex == 1)
			{
				m_WeldsThickness.Add(
					new WeldInfo
					{
						Name = AstorJointsCalculation.Instance.getWeldName((int)eWeldName.WN_WELD_ON_COLUMN_SIDE),
						Thickness = fillerData.dWeldSizeMain
					});
			}

			return nStatus;
		}

		/// <summary>
		/// Weld check for the cleat on the secondary beam, one side: weld length is the bolt span
		/// plus two legs on the secondary, the eccentricity adds the main clearance, the weld size
		/// and the main member's section offset, and formula 8 checks absolute forces. Materials
		/// are this secondary beam and the side's cleat.
		/// </summary>
		private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nSecBeamIndex)
		{
			eJointStatus nStatus = eJointStatus.JS_OK;

			ProfType prof = new ProfTypeClass();
            prof.createProfType(fillerData.sAngleTypeSide[nSecBeamIndex - 1], fillerData.sAngleSizeSide[nSecBeamIndex - 1]);
			double dfAngleLegLength, dfAngleShortLeg;
			getAngleData(fillerData, nSecBeamIndex, out dfAngleLegLength, out dfAngleShortLeg);

			double dWeldLength = BoltPattern.TotalVerticalLength + 2 * dfAngleShortLeg;

			//calculate mommentOfInertia, modules of section and the distances from original point to Neutral Axis
			double Ix, Iy, Cx, Cy;
			getWeldMommentOfInertia(dfAngleShortLeg, BoltPattern.TotalVerticalLength, fillerData.dWeldSizeSec[nSecBeamIndex - 1],
				out Ix, out Iy, out Cx, out Cy);

			double eccentricityOffset = getEccentricityOffset(fillerData, (IStraightBeam)m_joint.InputObjects[0], false, nSecBeamIndex);

            WeldInfo weldInfo = new WeldInfo((int)eWeldType.Fillet, fillerData.dWeldSizeSec[nSecBeamIndex - 1], 
				dWeldLength, dWeldLength, dWeldLength,
                new Material[] { m_InputObjectsMaterial[nSecBeamIndex], (nSecBeamIndex == 1 ? m_AngleFromLeftSideMaterial : m_AngleFromRightSideMaterial) });

            weldInfo.EccentricityOffset = fillerData.dMainClearanceSide[nSecBeamIndex - 1] + fillerData.dWeldSizeSec[nSecBeamIndex - 1]
                + eccentricityOffset;
            weldInfo.Ix = Ix;
            weldInfo.Iy = Iy;
            weldInfo.Cx = Cx;
            weldInfo.Cy = Cy;

			WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.DoubleSideClipAngle, new UnitsManager(m_joint.Units),
																	  Report, m_DesignSystem, weldInfo);

			WeldCheck.NumberOfIdenticalConnObjs = fillerData.nAngle == 0 ? 2 : 1;
			
			Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
			
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);

			double[] minThickness = new double[2] 
				{((IStraightBeam)m_joint.InputObjects[nSecBeamIndex]).getProfType().getGeometricalData(eProfCommonData.PD_TW), 
				prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_T)};

			nStatus |= WeldCheck.CheckConditions2(Math.Min(minThickness[0], minThickness[1]), dfAngleLegLength);
			
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			
			if (nSecBeamIndex == 1)
				nStatus |= WeldCheck.CheckWeldFormula8(Math.Abs(m_dfM1[nTorsorsIndex]), Math.Abs(m_dfN1[nTorsorsIndex]), Math.Abs(m_dfV1[nTorsorsIndex]),
					dfAngleShortLeg - fillerData.dWeldSizeSec[nSecBeamIndex - 1], BoltPattern.TotalVerticalLength);
			else
				nStatus |= WeldCheck.CheckWeldFormula8(Math.Abs(m_dfM2[nTorsorsIndex]), Math.Abs(m_dfN2[nTorsorsIndex]), Math.Abs(m_dfV2[nTorsorsIndex]),
					dfAngleShortLeg - fillerData.dWeldSizeSec[nSecBeamIndex - 1], BoltPattern.TotalVerticalLength);
			
			// Recorded once per side, on the first load case, with the side number formatted into
			// the name.
			if (nTorsorsIndex == 0)
			{
				m_WeldsThickness.Add(
					new WeldInfo
					{
                        Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName((int)eWeldName.WN_WELD_ON_SEC_BEAM), nSecBeamIndex),
						Thickness = fillerData.dWeldSizeSec[nSecBeamIndex - 1]
					});
			}

			return nStatus;
		}

		/// <summary>
		/// Weld outline as a closed eight-point polygon: a C shape of thickness t with two
		/// horizontal runs of the leg length and a vertical run of angle length plus two t, open
		/// toward x = 0. Moments and gravity centre come from the polygon; Cx is the distance from
		/// the midpoint of the x = 0 edge to the gravity centre and cy is half the outer height
		/// minus t. Example: length 200, t 6: cy = 106 - 6 = 100.
		/// </summary>
		public void getWeldMommentOfInertia(double dfLegLengthOnMain, double dfAngleLength, double dWeldThickness, 
			out double dIx, out double dIy, out double dCx, out double dcy)
		{
			DSCGEOMCOMLib.AugPolygon3d poly = new DSCGEOMCOMLib.AugPolygon3dClass();
			DSCGEOMCOMLib.Point3d point1 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point2 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point3 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point4 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point5 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point6 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point7 = new DSCGEOMCOMLib.Point3dClass();
			DSCGEOMCOMLib.Point3d point8 = new DSCGEOMCOMLib.Point3dClass();
			point1.Create(0, 0, 0);
			point2.Create(-dfLegLengthOnMain, 0, 0);
			point3.Create(-dfLegLengthOnMain, -dfAngleLength - 2 * dWeldThickness, 0);
			point4.Create(0, -dfAngleLength - 2 * dWeldThickness, 0);
			point5.Create(0, -dfAngleLength - dWeldThickness, 0);
			point6.Create(-dfLegLengthOnMain + dWeldThickness, -dfAngleLength - dWeldThickness, 0);
			point7.Create(-dfLegLengthOnMain + dWeldThickness, -dWeldThickness, 0);
			point8.Create(0, -dWeldThickness, 0);
			DSCGEOMCOMLib.vertexInfo vtxInfo = new DSCGEOMCOMLib.vertexInfoClass();
			poly.AppendNewVertex(point1, vtxInfo, false);
			poly.AppendNewVertex(point2, vtxInfo, false);
			poly.AppendNewVertex(point3, vtxInfo, false);
			poly.AppendNewVertex(point4, vtxInfo, false);
			poly.AppendNewVertex(point5, vtxInfo, false);
			poly.AppendNewVertex(point6, vtxInfo, false);
			poly.AppendNewVertex(point7, vtxInfo, false);
			poly.AppendNewVertex(point8, vtxInfo, true);
			double Rx;
			DSCGEOMCOMLib.Point3d gCenter;
			poly.GetMomentsOfInertia(out dIx, out dIy, out Rx, out gCenter);
			IPoint3d tempPt;
			Utils.getRelaPoint((IPoint3d)point1, (IPoint3d)point4, 0.5, out tempPt);
			dCx = tempPt.DistanceTo((IPoint3d)gCenter);
            dcy = tempPt.DistanceTo((IPoint3d)point1) - dWeldThickness;
		}

        private double getEccentricityOffset(JointFillerData fillerData, IStraightBeam inputBeam, bool bMainBeam, int nSecBeamIndex)
        {
            double dEccentricityOffset = 0;

            string mark;
            string role;
            string subrole;
            inputBeam.getProfType().getSectionClass(out mark, out role, out subrole);
            if (mark.Equals("C") || mark.Equals("U"))
            {
                ICS3d PCS = inputBeam.PhysicalCSMid;
                IAugPolygon3d augPoly = Utils.getBeamContourAtPoint(inputBeam, PCS.Origin);
                double dArea = augPoly.Area;
                IPoint3d cgCenter = augPoly.GetGravityCenter(ref dArea);

                //get right edge plane
                IPlane rightEdgePlate = (IPlane)(object)new DSCGEOMCOMLib.planeClass();
                IPlane leftEdgePlate = (IPlane)(object)new DSCGEOMCOMLib.planeClass();
                rightEdgePlate.CreateFromPointAndNormal(augPoly.Extents.MinPoint, PCS.YAxis);
                leftEdgePlate.CreateFromPointAndNormal(augPoly.Extents.MaxPoint, PCS.YAxis);

                ICS3d transformCS = (ICS3d)(object)new DSCGEOMCOMLib.CS3dClass();
                IMatrix3d convertToPCS = inputBeam.getMatSysAsXY2Sys();

                ICS3d outerCS = null;
                ICS3d innerCS = null;
                eBeamEnd outerEnd = default(eBeamEnd);
                eBeamEnd iuterEnd = default(eBeamEnd);
                
                // The cut CS comes from input 0 against input 1 for the main member, and input 1
                // against input 0 otherwise; only outerCS is used afterwards.
                if (bMainBeam)
                {
                    ((IStraightBeam)m_joint.InputObjects[0]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[1],
                                                          ref outerCS, ref innerCS, ref iuterEnd,
                                                          ref outerEnd, true);
                }
                else
                {
                    ((IStraightBeam)m_joint.InputObjects[1]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0],
                                                          ref outerCS, ref innerCS, ref iuterEnd,
                                                          ref outerEnd, true);
                }

                // PCS and outerCS get the same two transforms so their axes can be compared.
                PCS.TransformBy(convertToPCS);
                PCS.TransformBy(transformCS.Matrix3d);
                outerCS.TransformBy(convertToPCS);
                outerCS.TransformBy(transformCS.Matrix3d);

                if (bMainBeam)
                {
                    if (outerCS.ZAxis.IsCodirectionalWith(PCS.YAxis) && (fillerData.nAngle == 1 || fillerData.nAngle == 2))
                    {
                        dEccentricityOffset = -leftEdgePlate.get_DistanceTo(cgCenter) + inputBeam.getProfType().getGeometricalData(eProfCommonData.PD_TW);
                    }
                    else
                    {
                        dEccentricityOffset = rightEdgePlate.get_DistanceTo(cgCenter);
                    }
                }
                else
                {
                    if (outerCS.ZAxis.IsCodirectionalWith(PCS.YAxis) && nSecBeamIndex == 1)
                    {
                        dEccentricityOffset = -leftEdgePlate.get_DistanceTo(cgCenter) + inputBeam.getProfType().getGeometricalData(eProfCommonData.PD_TW);
                    }
                    else
                    {
                        dEccentricityOffset = rightEdgePlate.get_DistanceTo(cgCenter);
                    }
                }
            }
            else if (mark.Equals("I"))
            {
                dEccentricityOffset = inputBeam.getProfType().getGeometricalData(eProfCommonData.PD_TW) / 2;
            }

            return dEccentricityOffset;
        }

        /// <summary>
        /// Bolts per side on the main member. With two angles, front staggers double each side's
        /// own count; otherwise the other side's count is added to each entry.
        /// </summary>
        private void getNumberOfBolts(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnMainBeamLeftSide, RectangularBoltPattern BoltPatternOnMainBeamRightSide,
            out int[] numberOfBolts)
        {
            numberOfBolts = new int[2];
            numberOfBolts[0] = BoltPatternOnMainBeamLeftSide.nv * BoltPatternOnMainBeamLeftSide.nh;
            numberOfBolts[1] = BoltPatternOnMainBeamRightSide.nv * BoltPatternOnMainBeamRightSide.nh;

            // Example: left 3 × 1 and right 2 × 1 give [5, 5] without a front stagger and [6, 4]
            // with one; when nAngle is not 0 they stay [3, 2].
            if (fillerData.nAngle == 0)
            {
                if (fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed
                    || fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual)
                {
                    numberOfBolts[0] = numberOfBolts[0] * 2;
                }
                else
                {
                    numberOfBolts[0] = numberOfBolts[0] + BoltPatternOnMainBeamRightSide.nv * BoltPatternOnMainBeamRightSide.nh;
                }

                if (fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed
                    || fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual)
                {
                    numberOfBolts[1] = numberOfBolts[1] * 2;
                }
                else
                {
                    numberOfBolts[1] = numberOfBolts[1] + BoltPatternOnMainBeamLeftSide.nv * BoltPatternOnMainBeamLeftSide.nh;
                }
            }
        }

        /// <summary>
        /// Decides whether the bolt group on the main member is eccentric to the main member axis.
        /// The side with more bolts gives the pattern. Rows removed by stagger at start and end
        /// become single-width strips, and the middle strip is wider when nAngle is 0, covering
        /// both cleats. The neutral axis from Utils.DistanceFromDatumLineToNeutralAxis, shifted by
        /// edge, bolt radius and row start, is compared with the main member's middle along outDir.
        /// </summary>
        private bool GetEccentricityOnMain(JointFillerData fillerData, int[] numberOfBolts, int[] nElemRemStart, int[] nElemRemEnd, 
                                        RectangularBoltPattern[] mainBoltPattern, int nSecBeamIndex)
        {
            // Index of the side with more bolts; a tie picks side 1.
            int colIndex = numberOfBolts[0] < numberOfBolts[1] ? 1 : 0;

            double dfOffsetNotInFlanges = 0, dfOffsetNotInFlanges2 = 0;
            // Sums of the row distances taken off at the start and end, using the larger removal
            // count of the two sides.
            for (int i = 0; i < Math.Max(nElemRemStart[0], nElemRemStart[1]); i++)
            {
                dfOffsetNotInFlanges += mainBoltPattern[colIndex].IntermedDistRows[i + 1];
            }
            for (int i = 0; i < Math.Max(nElemRemEnd[0], nElemRemEnd[1]); i++)
            {
                dfOffsetNotInFlanges2 += mainBoltPattern[colIndex].IntermedDistRows[mainBoltPattern[colIndex].IntermedDistRows.Length - 2 - i];
            }

            // These front staggers clear both sums, so the shape reduces to one full-height strip.
            if ((nSecBeamIndex == 2 && fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed)
                || (nSecBeamIndex == 1 && fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual))
            {
                dfOffsetNotInFlanges = 0;
                dfOffsetNotInFlanges2 = 0;
            }

            double dSecWebThickness = Utils.getGeometricalData((IBeam)m_joint.InputObjects[nSecBeamIndex], eProfCommonData.PD_TW) / 2;

            List<PolygonData> info = new List<PolygonData>();
            PolygonData polyInfo = new PolygonData();

            if (dfOffsetNotInFlanges > 0)
            {
                polyInfo.dHeight = dfOffsetNotInFlanges + mainBoltPattern[colIndex].BoltDiameter / 2;
                polyInfo.dWidth = mainBoltPattern[colIndex].BoltDiameter / 2 + mainBoltPattern[colIndex].HorizLength + mainBoltPattern[colIndex].ehR + fillerData.dSecClearanceSide[0] / 2 + dSecWebThickness;
                info.Add(polyInfo);
            }

            polyInfo = new PolygonData();
            if (dfOffsetNotInFlanges2 > 0)
            {
                polyInfo.dHeight = mainBoltPattern[colIndex].VertLength - dfOffsetNotInFlanges - dfOffsetNotInFlanges2 + mainBoltPattern[colIndex].BoltDiameter / 2;
            }
            else
            {
                double dfTemp = 0;
                if (dfOffsetNotInFlanges > 0)
                {
                    dfTemp = mainBoltPattern[colIndex].BoltDiameter / 2;
                }
                else
                {
                    dfTemp = mainBoltPattern[colIndex].BoltDiameter;
                }
                polyInfo.dHeight = mainBoltPattern[colIndex].VertLength - dfOffsetNotInFlanges - dfOffsetNotInFlanges2 + dfTemp;
            }
            if (fillerData.nAngle == 0)
            {
                polyInfo.dWidth = mainBoltPattern[colIndex].BoltDiameter + mainBoltPattern[colIndex].HorizLength + mainBoltPattern[colIndex].ehR + fillerData.dSecClearanceSide[0] +
                                mainBoltPattern[colIndex == 1 ? 0 : 1].HorizLength + mainBoltPattern[colIndex == 1 ? 0 : 1].ehR + 2 * dSecWebThickness;
            }
            else
            {
                polyInfo.dWidth = mainBoltPattern[colIndex].BoltDiameter / 2 + mainBoltPattern[colIndex].HorizLength + mainBoltPattern[colIndex].ehR + fillerData.dSecClearanceSide[0] / 2 + dSecWebThickness;
            }
            info.Add(polyInfo);

            if (dfOffsetNotInFlanges2 > 0)
            {
                polyInfo = new PolygonData();
                polyInfo.dHeight = mainBoltPattern[colIndex].VertLength - dfOffsetNotInFlanges - (mainBoltPattern[colIndex].VertLength - dfOffsetNotInFlanges - dfOffsetNotInFlanges2) + mainBoltPattern[colIndex].BoltDiameter / 2;
                polyInfo.dWidth = mainBoltPattern[colIndex].BoltDiameter / 2 + mainBoltPattern[colIndex].HorizLength + mainBoltPattern[colIndex].ehR + fillerData.dSecClearanceSide[0] / 2 + dSecWebThickness;
                info.Add(polyInfo);
            }

            double Ysoft, Ycol;
            Utils.DistanceFromDatumLineToNeutralAxis(info, out Ysoft, out Ycol);
            if (fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed ||
                fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual)
            {
                Ycol += mainBoltPattern[nSecBeamIndex - 1].evT;
            }
            else
            {
                Ycol += mainBoltPattern[colIndex].evT;
            }

            Ycol -= mainBoltPattern[colIndex].BoltDiameter / 2;
            Ycol += getBoltRowsStartDistOffsetToBeam(fillerData, mainBoltPattern[colIndex], true, nSecBeamIndex);

            IVector3d outDir;
            IVector3d upDir;
            IVector3d ridgelineDir;
            Utils.getAngleDirections((IBeam)m_joint.InputObjects[nSecBeamIndex], (IBeam)m_joint.InputObjects[0], out outDir, out upDir, out ridgelineDir);

            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nSecBeamIndex], (IBeam)m_joint.InputObjects[0],
                                    out bMainBeamIsRotated, true);

            double sweepingLength = 0;
            if (bMainBeamIsRotated)
            {
                sweepingLength = Utils.getGeometricalData((IBeam)m_joint.InputObjects[0], eProfCommonData.PD_H);
            }
            else
            {
                sweepingLength = Utils.getGeometricalData((IBeam)m_joint.InputObjects[0], eProfCommonData.PD_D);
            }

            IPoint3d movedBeamStart;
            Utils.movePoint(((IBeam)m_joint.InputObjects[0]).PhysicalCSStart.Origin, outDir, sweepingLength / 2, out movedBeamStart);
            double dfAxisDist = movedBeamStart.DistanceTo(((IBeam)m_joint.InputObjects[0]).StartPoint);

            // Utils.Equals compares the two distances; any difference marks the group as
            // eccentric.
            if (!Utils.Equals(Ycol, dfAxisDist))
                return true;
            return false;
        }

        /// <summary>
        /// Sum of squared lever arms and the largest arm for the bolt group on the main member.
        /// Pattern and removal counts follow the stagger; a positive or zero moment accumulates
        /// spacings from the top, a negative one from the bottom. With nAngle 0 rows not removed
        /// count again for the other cleat. Example: spacings 60, 60, nv 3, nh 1, nAngle 1: yMax
        /// 120 and sum 3600 + 14400 = 18000; with nAngle 0 and no removals the sum is 36000.
        /// </summary>
        private void GetSumYi(JointFillerData fillerData, double designBendingMoment, int[] numberOfBolts, int[] nElemRemStart, int[] nElemRemEnd, 
                                            RectangularBoltPattern[] mainBoltPattern, int nSecBeamIndex, out double dSum_yi, out double dYmax)
        {
            dSum_yi = 0;
            dYmax = 0;

            double angleYi = 0;
            //stagger
            int rowIndex = nSecBeamIndex - 1;
            // Back staggers use the pattern with more row entries, side 2 on a tie; front staggers
            // use this side's; BackDifferent with a negative moment or FrontDifferent with a
            // positive one uses side 2, and every other case side 1.
            if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackTransposed ||
                fillerData.nStaggerAngle == (int)eStaggerAngle.BackActual)
            {
                rowIndex = mainBoltPattern[0].IntermedDistRows.Length > mainBoltPattern[1].IntermedDistRows.Length ? 0 : 1;
            }
            else if (fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed ||
                fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual)
            {
                rowIndex = nSecBeamIndex - 1;
            }
            else if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent && designBendingMoment < 0 ||
                     fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent && designBendingMoment > 0)
            {
                rowIndex = 1;
            }
            else
            {
                rowIndex = 0;
            }

            int nTotalElemRemEnd = Math.Max(nElemRemEnd[0], nElemRemEnd[1]);
            int nTotalElemRemStart = Math.Max(nElemRemStart[0], nElemRemStart[1]);

            // Front and different staggers ignore the removal counts, so every row is counted.
            if (fillerData.nStaggerAngle == (int)eStaggerAngle.FrontTransposed ||
                fillerData.nStaggerAngle == (int)eStaggerAngle.FrontActual ||
				fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent ||
				fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent)
            {
                nTotalElemRemEnd = 0;
                nTotalElemRemStart = 0;
            }

            if (designBendingMoment > 0 || designBendingMoment == 0)
            {
                int index = mainBoltPattern[rowIndex].nv - 1;
                for (int i = 1; i < mainBoltPattern[rowIndex].nv; i++)
                {
                    //only for the two angles
                    if (i >= nTotalElemRemStart && index > nTotalElemRemEnd && fillerData.nAngle == 0)
                    {
                        angleYi += mainBoltPattern[rowIndex].IntermedDistRows[i];
                        dSum_yi = dSum_yi + Math.Pow(angleYi, 2);
                    }

                    index -= 1;

                    dYmax = dYmax + mainBoltPattern[rowIndex].IntermedDistRows[i];
                    dSum_yi = dSum_yi + Math.Pow(dYmax, 2);
                }

                // Different staggers add one more arm from the other side's pattern, its
                // second-last entry for positive moments and entry 1 for negative ones, when that
                // pattern has more than two entries.
                if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent ||
					fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent)
                {
                    if (mainBoltPattern[rowIndex == 1 ? 0 : 1].IntermedDistRows.Length > 2)
                    {
                        dYmax = dYmax + mainBoltPattern[rowIndex == 1 ? 0 : 1].IntermedDistRows[mainBoltPattern[rowIndex == 1 ? 0 : 1].IntermedDistRows.Length - 2];
                        dSum_yi = dSum_yi + Math.Pow(dYmax, 2);
                    }
                }
            }
            else //designBendingMoment < 0
            {
                int index = 1;
                for (int i = mainBoltPattern[rowIndex].nv - 1; i > 0; i--)
                {
					//only for the two angles
                    if (index >= nTotalElemRemEnd && i > nTotalElemRemStart && fillerData.nAngle == 0)
                    {
                        angleYi += mainBoltPattern[rowIndex].IntermedDistRows[i];
                        dSum_yi = dSum_yi + Math.Pow(angleYi, 2);
                    }

                    index += 1;

                    dYmax = dYmax + mainBoltPattern[rowIndex].IntermedDistRows[i];
                    dSum_yi = dSum_yi + Math.Pow(dYmax, 2);
                }

                if (fillerData.nStaggerAngle == (int)eStaggerAngle.BackDifferent ||
                    fillerData.nStaggerAngle == (int)eStaggerAngle.FrontDifferent)
                {
                    if (mainBoltPattern[rowIndex == 1 ? 0 : 1].IntermedDistRows.Length > 2)
                    {
                        dYmax = dYmax + mainBoltPattern[rowIndex == 1 ? 0 : 1].IntermedDistRows[1];
                        dSum_yi = dSum_yi + Math.Pow(dYmax, 2);
                    }
                }
            }
            // The row sum is multiplied by the column count, since each row holds nh bolts.
            dSum_yi = dSum_yi * mainBoltPattern[rowIndex].nh;
        }

        /// <summary>
        /// Eccentricity of the secondary bolt group: its centre (row start plus top edge plus half
        /// the row span) is compared with the beam's middle, found by moving the start origin half
        /// the section size along outDir and measuring back to the start point. Example: centre 160
        /// and middle 150 give eccentricity 10 with the load above.
        /// </summary>
        private void GetEccentricityOnSecondary(JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nSecBeamIndex,
                                                out double dEccentricity, out bool bIsEccentric, out bool bAxialLoadIsAbove)
        {
            double dOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false, nSecBeamIndex);
            dOffset = dOffset + BoltPattern.VertLength / 2 + BoltPattern.evT;

            IVector3d outDir;
            IVector3d upDir;
            IVector3d ridgelineDir;
            Utils.getAngleDirections((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[nSecBeamIndex],
                                    out outDir, out upDir, out ridgelineDir);

            bool bMainBeamIsRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[nSecBeamIndex],
                                    out bMainBeamIsRotated, true);

            double sweepingLength = 0;
            if (bMainBeamIsRotated)
            {
                sweepingLength = Utils.getGeometricalData((IBeam)m_joint.InputObjects[nSecBeamIndex], eProfCommonData.PD_H);
            }
            else
            {
                sweepingLength = Utils.getGeometricalData((IBeam)m_joint.InputObjects[nSecBeamIndex], eProfCommonData.PD_D);
            }

            IPoint3d movedBeamStart;
            Utils.movePoint(((IBeam)m_joint.InputObjects[nSecBeamIndex]).PhysicalCSStart.Origin, outDir, 
                            sweepingLength / 2, out movedBeamStart);
            double dAxisDist = (movedBeamStart.DistanceTo(((IBeam)m_joint.InputObjects[nSecBeamIndex]).StartPoint));

            if (!Utils.Equals(dOffset, dAxisDist))
                bIsEccentric = true;
            else
                bIsEccentric = false;
            dEccentricity = Math.Abs(dOffset - dAxisDist);
            
            if (dOffset > dAxisDist)
                bAxialLoadIsAbove = true;
            else
                bAxialLoadIsAbove = false;
        }

        /// <summary>
        /// Top and bottom offsets of the secondary bolt group within the beam height at the
        /// shortening. The row start uses side 2's pattern for FrontTransposed, otherwise side 1's.
        /// On the side that is not the stagger reference, the difference of the two beams' top
        /// offsets to the main member is subtracted. Cope depths reduce both offsets. Example:
        /// height 300, offset 60, span 180: bottom 60; a top cope of 20 gives top 40.
        /// </summary>
        private void GetBeamOffsets(JointFillerData fillerData, int nSecBeamIndex, RectangularBoltPattern[] BoltPattern,
                                    out double dTopOffset, out double dBottomOffset)
        {
            double connBeamHeight = Utils.getSecBeamHeightAtShortening((IStraightBeam)m_joint.InputObjects[0], (IStraightBeam)m_joint.InputObjects[nSecBeamIndex]);
            double dOffset = 0;

            //get the bolt rows start distance
            if (fillerData.nStaggerAngle ==  (int)eStaggerAngle.FrontTransposed)
            {
                dOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern[1], false, nSecBeamIndex);
            }
            else
            {
                dOffset = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern[0], false, nSecBeamIndex);
            }

            //get actual main beam depth
            double dStartMainBeam = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0], 
                (IBeam)m_joint.InputObjects[(int)fillerData.nStaggerReferenceAt + 1], 0);
            double dStopMainBeam = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)m_joint.InputObjects[0],
                (IBeam)m_joint.InputObjects[(int)fillerData.nStaggerReferenceAt == 0 ? 2 : 1], 0);

            if ((fillerData.nStaggerReferenceAt == (int)eStaggerReferenceAt.LeftBeam && nSecBeamIndex == 2)
                || fillerData.nStaggerReferenceAt == (int)eStaggerReferenceAt.RightBeam && nSecBeamIndex == 1)
            {
                dOffset = dOffset - (dStopMainBeam - dStartMainBeam);
            }

            double dOffsetToMainBeamBottom = connBeamHeight - dOffset - BoltPattern[nSecBeamIndex - 1].TotalVerticalLength;

            dTopOffset = dOffset - fillerData.dTopCopeDepthSec[nSecBeamIndex - 1];
            dBottomOffset = dOffsetToMainBeamBottom - fillerData.dBottomCopeDepthSec[nSecBeamIndex - 1];
        }

        /// <summary>
        /// Hands the host the names of the joint parameters this module reads, as a string array in
        /// the Array passed by ref.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
		{
            string[] sName = new string[] 
            {
                "TopCopeSec1",
                "TopCopeSetting4LengthSec1",
                "TopCopeSetting4DepthSec1",
                "TopCopeLengthSec1",
                "TopCopeDepthSec1",
                "TopCopeSec2",
                "TopCopeSetting4LengthSec2",
                "TopCopeSetting4DepthSec2",
                "TopCopeLengthSec2",
                "TopCopeDepthSec2",
                "BottomCopeSec1",
                "BottomCopeSetting4LengthSec1",
                "BottomCopeSetting4DepthSec1",
                "BottomCopeLengthSec1",
                "BottomCopeDepthSec1",
                "BottomCopeSec2",
                "BottomCopeSetting4LengthSec2",
                "BottomCopeSetting4DepthSec2",
                "BottomCopeLengthSec2",
                "BottomCopeDepthSec2",
                "AngleTypeSide1",
                "CutBackSide1",
                "LongLegSideSide1",
                "AnglesSide1",
                "Angle",
                "MainClearanceSide1",
                "SecClearanceSide1",
                "AngleTypeSide2",
                "CutBackSide2",
                "LongLegSideSide2",
                "MainClearanceSide2",
                "SecClearanceSide2",
                "WeldAtMain",
                "WeldSizeMain",
                "WeldAtSec1",
                "WeldAtSec2",
                "WeldSizeSec1",
                "WeldSizeSec2",
                "BoltsDiameter",
                "AlignToSlopeSec1",
                "AlignToSlopeSec2",
                "HorizSetOutMain",
                "NoBoltsMainHoriz",
                "MainHorizBackMark",
                "MainHorizSpacing",
                "HorizSetOutSec1",
                "HorizNoBoltsSec1",
                "HorizBackMarkSec1",
                "HorizSpacingSec1",
                "HorizSame",
                "HorizSetOutSec2",
                "HorizNoBoltsSec2",
                "HorizBackMarkSec2",
                "HorizSpacingSec2",
                "StaggerReferenceAt",
                "StaggerSetOut",
                "StaggerSetOutDist",
                "StaggerAngle",
                "StaggerReduceBoltsBy",
                "StaggerShortening",
                "StaggerStartDist",
                "StaggerDifferentDist",
                "StaggerEndDist",
                "StaggerSec1",
                "StaggerSec2",
                "NoBoltsGroup1",
                "EdgeDistGroup1",
                "SpacingGroup1",
                "NoBoltsGroup2",
                "DistanceGroup2",
                "SpacingGroup2",
                "NoBoltsGroup3",
                "DistanceGroup3",
                "SpacingGroup3",
                "BoltsEndDist",
                "SlottedPartsMain",
                "SlotDirectionMain",
                "SlotOffsetMain",
                "SlotLengthMain",
                "SlottedPartsCleat1",
                "SlotDirectionCleat1",
                "SlotOffsetCleat1",
                "SlotLengthCleat1",
                "SlottedPartsCleat2",
                "SlotDirectionCleat2",
                "SlotOffsetCleat2",
                "SlotLengthCleat2",
                "SlottedPartsSec1",
                "SlotDirectionSec1",
                "SlotOffsetSec1",
                "SlotLengthSec1",
                "SlottedPartsSec2",
                "SlotDirectionSec2",
                "SlotOffsetSec2",
                "SlotLengthSec2"
            };
			pUsedParams = sName;  
		}

        /// <summary>
        /// Working copy of all joint parameters for one check. As a struct, copies share its arrays
        /// but not its scalar fields: getListWithBoltsVerticalDistances changes counts only in its
        /// own copy, while values written into arrays are seen by every copy. Per-side arrays use
        /// index 0 for side 1 and 1 for side 2.
        /// </summary>
        private struct JointFillerData
        {
            public string[] sAngleTypeSide;
            public string[] sAngleSizeSide;
            public int[] nLongLegSideSide;
            public double[] dCutBackSide;
            
            /// <summary>
            /// Joint-wide angle settings: nAnglesSide 0 makes side 2 copy side 1's angle, and
            /// nAngle selects shear planes, identical-object counts and the cleat slot entry.
            /// </summary>
            public int nAnglesSide;
            public int nAngle;
            public double[] dMainClearanceSide;
            public double[] dSecClearanceSide;

            /// <summary>
            /// Cope values per side; the length and depth entries are rewritten by computeCopeData
            /// and checkCopedBeamStrength, so after pattern building they hold actual sizes rather
            /// than stored settings.
            /// </summary>
            public int[] nTopCopeSec;
            public int[] nTopCopeSetting4LengthSec;
            public int[] nTopCopeSetting4DepthSec;
            public double[] dTopCopeLengthSec;
            public double[] dTopCopeDepthSec;

            public int[] nBottomCopeSec;
            public int[] nBottomCopeSetting4LengthSec;
            public int[] nBottomCopeSetting4DepthSec;
            public double[] dBottomCopeLengthSec;
            public double[] dBottomCopeDepthSec;

            /// <summary>
            /// 0 in nWeldAtMain or an nWeldAtSec entry selects bolts; any other value selects the
            /// weld checks.
            /// </summary>
            public int nWeldAtMain;
            public double dWeldSizeMain;
            public int[] nWeldAtSec;
            public double[] dWeldSizeSec;

            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public int[] nAlignToSlopeSec;

            /// <summary>
            /// Horizontal bolt layout on the main member, shared by both sides.
            /// </summary>
            public int nHorizSetOutMain;
            public int nNoBoltsMainHoriz;
            public double dMainHorizBackMark;
            public double dMainHorizSpacing;

            public int[] nHorizSetOutSec;
            public int[] nHorizNoBoltsSec;
            public double[] dHorizBackMarkSec;
            public double[] dHorizSpacingSec;

            public int nHorizSame;
            /// <summary>
            /// Joint-wide stagger settings read by the row builder, the offset helpers and the
            /// shear-plane choices.
            /// </summary>
            public int nStaggerReferenceAt;
            public int nStaggerSetOut;
            public double dStaggerSetOutDist;
            public int nStaggerAngle;
            public int nStaggerReduceBoltsBy;
            public int nStaggerShortening;
            public double dStaggerStartDist;
            public int nStaggerDifferentDist;
            public double dStaggerEndDist;
            public int[] nStaggerAtSecondary;
            
            /// <summary>
            /// Vertical bolt groups shared by both sides and both members; the secondary stagger
            /// options adjust copies of these counts.
            /// </summary>
            public int nNoBoltsGroup1;
            public double dEdgeDistGroup1;
            public double dSpacingGroup1;

            public int nNoBoltsGroup2;
            public double dDistanceGroup2;
            public double dSpacingGroup2;
            
            public int nNoBoltsGroup3;
            public double dDistanceGroup3;
            public double dSpacingGroup3;
            public double dBoltsEndDist;
            
            public int nSlottedPartsMain;
            public int nSlotDirectionMain;
            public double dSlotOffsetMain;
            public double dSlotLengthMain;
            
            public int[] nSlottedPartsCleat;
            public int[] nSlotDirectionCleat;
            public double[] dSlotOffsetCleat;
            public double[] dSlotLengthCleat;
            
            public int[] nSlottedPartsSec;
            public int[] nSlotDirectionSec;
            public double[] dSlotOffsetSec;
            public double[] dSlotLengthSec;

            /// <summary>
            /// Hole tolerance added to the bolt diameter for every plain hole on both members and
            /// used in the default slot length.
            /// </summary>
            public double dMainHoleTolerance;
        }
	}
}
