/*
 * Runs an Eurocode 3 style check of an apex joint between two beams, where the joint can have a
 * haunch, bolts, an end plate, stiffeners and welds. It then writes a text report and a detailed
 * report to the joint's module output file name. The host talks to it through
 * INodeStressAppModule. Most interface members return fixed values, and the page getters build
 * dialogs whose window handles are passed back to the host. CheckJoint does the real work. It
 * reads the joint parameters into a JointFillerData value and works out the bolt pattern and the
 * plate and haunch geometry once. It then runs the bolt, plate, haunch, weld and rotational
 * stiffness checks for each load case, OR-ing each check's status into one result. The report
 * format fields set in the constructor, or by GetLastReportFilename, decide which report files
 * CheckJoint writes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using AstSTEELAUTOMATIONLib;
using DSCRootsCOMLib;
using AxASTCONTROLSLib;
using AstDocReport;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using DotNetRoots.DatabaseAccess;
using eProfCommonData = AstSTEELAUTOMATIONLib.eProfCommonData;



namespace EC3JointDesign
{
	[ Guid("D3937832-73A9-49be-879D-8FC843B9E5B0"),
	  ComVisible(true) ]
	public partial class ApexSingleHaunchDesign : INodeStressAppModule
	{
        #region Internal Variables

        /// <summary>
        /// Rebuilt from the joint's units at each CheckJoint and used to format values in the
        /// report; it is null until the first check runs.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString = null;
        /// <summary>
        /// Set through the Joint property. GetLastReportFilename, the page getters and CheckJoint
        /// use it without a null check, so it must be assigned before any of them is called.
        /// </summary>
        private StressModuleJoint m_joint;
        private DesignSystem m_DesignSystem;
        // Torsos Page
        private TorsorsDlg m_pTorsorsPage;
        // SimpleTorsosPage
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        // Settings Page
        private SettingsDlg m_SettingsPage;
        
        /// <summary>
        /// Report and standard settings, with defaults set in the constructor.
        /// m_DetailedReportFormat is also overwritten by the non-quick path of
        /// GetLastReportFilename, and that choice then decides the detailed report file CheckJoint
        /// writes.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;

        private eStandardEN m_StandardEN;
        private eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Only stored and returned through RecalculateSimpleMaxTorsor; nothing in this class reads
        /// it for a calculation.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;  
        
        /// <summary>
        /// Parallel arrays of load-case data. CheckJoint loops over m_sCaseName.Length and indexes
        /// the others with the same i, so each force array must be at least as long as the
        /// case-name array.
        /// </summary>
        private string[] m_sCaseName = null;
        private double[] m_dfV = null;
        private double[] m_dfN = null;
        private double[] m_dfM = null;
        private double[] m_dfN_proj = null;
        private double[] m_dfV_proj = null;


        private Material m_MainBeamMaterial;
        private Material m_SecBeamMaterial;
        private Material m_HaunchMaterial;
        private Material m_StiffenerMaterial;
        private Material m_PlateMaterial;

        private double m_dHaunchHeight;
        private double m_dHaunchLength;
        private double m_dHaunchFlange;
        private double m_dWeldLengthBeamWeb;
        private double m_dWeldLengthFlangeWeb;
        /// <summary>
        /// Recomputed at every CheckJoint before the load-case loop. The second argument of
        /// getVerticalDistBtwPlateAndSecBeam selects the top (true) or the bottom (false) offset.
        /// </summary>
        private double m_dTopSecOff;
        private double m_dBottomSecOff;

        private IVector3d m_PlateDir;
        private IVector3d m_PlateNormal;
        private IPoint3d intersectionPoint1;
        private IPoint3d intersectionPoint2;

        private double m_dAlphaAngle;
        private double m_dSupplimentaryBendingMoment;

        /// <summary>
        /// Created once in the constructor; CheckJoint passes its contents to the report only after
        /// all load cases have been checked.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;

        /// <summary>
        /// True only when the haunch is a plate (nSide2 == 2) whose flange plate width or thickness
        /// equals zero; CheckJoint resets it before deciding.
        /// </summary>
        private bool m_bFlangeHaunchMissing;
        #endregion Internal Variables

        #region Construction

        /// <summary>
        /// Defaults are metric units, threaded bolts, an RTF detailed report, a short text
        /// conclusion, EN 10025 and no units shown in formulas. Each case array starts with one
        /// element, so the case loop in CheckJoint runs once until other data replaces the arrays.
        /// </summary>
        public ApexSingleHaunchDesign()
		{
            m_DesignSystem = DesignSystem.Metric;
            m_nRecalculateSimpleMaxTorsor = 0;

            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;

            m_StandardEN = eStandardEN.EN_10025;
            m_DisplayOptions = eDisplayOptions.NotDisplayUnit;

            m_sCaseName = new string[1];
            m_dfV = new double[1];
            m_dfN = new double[1];
            m_dfM = new double[1];
            m_dfN_proj = new double[1];
            m_dfV_proj = new double[1];

            m_dHaunchHeight = 0;
            m_dHaunchLength = 0;
            m_dHaunchFlange = 0;

            m_dAlphaAngle = 0;
            m_dSupplimentaryBendingMoment = 0;
            m_WeldsThickness = new List<WeldInfo>();
            m_bFlangeHaunchMissing = false;
        }

        ~ApexSingleHaunchDesign()
		{

		}

        /// <summary>
        /// Host-assigned joint that supplies input objects, parameters, units, rule pages and
        /// output file names to every other member.
        /// </summary>
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }


        #endregion Construction

        #region Interface Implementation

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
        /// Together with GetProcessingModes, this reports that only checking and load-case use are
        /// offered. Import, export and presize return eJointStatus_Uptodate without doing any work.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }
        
		public eJointStatus ExportJoint()
		{
            return eJointStatus.eJointStatus_Uptodate;
		}

		/// <summary>
		/// Disposes the full torsor page and the settings page and clears the references, so the
		/// next GetUserPages or GetUserSettingsPages call builds new dialogs. The simple torsor
		/// page is released separately by FreeUserTorsorsPage.
		/// </summary>
		public void FreeUserPages()
		{
			if(m_pTorsorsPage != null)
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
        /// Always succeeds and hands back the fixed feature key through the ref argument.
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
        /// The quick report is always the .txt file. Otherwise the format is read from the joint's
        /// "ReportFormat" data, falling back to the global "JointDesignReportFormat" default. For
        /// example, a stored value equal to eDetailedReportFormat.RTF gives ".rtf", and any other
        /// value gives ".html". The choice is also saved in m_DetailedReportFormat, so the next
        /// CheckJoint writes a file with the same extension.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                int Format = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                if (Format == (int)eDetailedReportFormat.RTF)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.RTF;
                    return (m_joint.GetModuleOutputFileName(this) + ".rtf");
                }
                else
                {
                    m_DetailedReportFormat = eDetailedReportFormat.HTML;
                    return (m_joint.GetModuleOutputFileName(this) + ".html");
                }
            }
        }

        /// <summary>
        /// Only checking and load cases are enabled; presize, import and export are off, matching
        /// the stub methods that return at once.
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
        /// Each call builds a new torsor dialog bound to this module and gives the host its window
        /// handle cast to int. The title is a numeric prompt id, not text.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            //get torsor page
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);
            RulePage page;
            page = m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(page);
        }

        /// <summary>
        /// The sheet prompt and the page title use the same numeric prompt id. As with the torsor
        /// page, a new dialog is created on every call and released by FreeUserPages.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage page;
            page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// Only the handle of the caller's page is filled in; the page itself comes from the host,
        /// not from m_joint.CreateRulePage.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg( true);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJointStatus_Uptodate;
        }

        public eJointStatus PresizeJoint()
		{
            return eJointStatus.eJointStatus_Uptodate;
        }
        

		/// <summary>
		/// Returns eJointStatus_Uptodate without writing any report unless the joint has exactly
		/// two input objects. Otherwise it returns eJointStatus_Checked combined by bitwise OR with
		/// the status of every check in every load case.
		/// </summary>
		public eJointStatus CheckJoint()
		{
            eJointStatus ret = eJointStatus.eJointStatus_Uptodate;

			//check input data
			if (m_joint.InputObjects.Count != 2)
			{
				return (ret);
			}
			ret = eJointStatus.eJointStatus_Checked;

            // The report and the unit formatter below are both built from the joint's current
            // units, so values and labels use the same unit system.
            JointDesignReport ecReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            ecReport.Name = Prompts.Instance["ApexSingleHaunch_ReportTitle"];
            bool want_finnish;

            // Runs before the report sections that read m_dfM, m_dfN, m_dfV and m_sCaseName, so
            // the loading-case table and the case loop see the values it sets.
            setDefaultValues(true, out want_finnish);

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            //----------------- Report initialization ---------------------
            ecReport.SubTitle = Prompts.Instance["Standard"];
            ecReport.AddDescription(Prompts.Instance["ApexSingleHaunch_ReportTitle"] + " " + (Prompts.Instance["Description"]));
            // The two connected elements are labelled with the same user prompt followed by " 1"
            // and " 2".
            EC3Utils.addConnectedElements(ecReport, m_joint, m_UnitFormattableString, new List<string> { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
            EC3Utils.addForcesAtEdges();
            EC3Utils.addLoadingCases(ecReport, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(ecReport, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(ecReport, m_joint, this, m_DetailedReportFormat, "EC3ApexSingleHaunch_NSAModule");
            

            // Filled once from the joint parameters and shared, unchanged in type, by all geometry
            // and check calls of this run.
            ApexSingleHaunchDesign.JointFillerData fillerData = new ApexSingleHaunchDesign.JointFillerData();
            readFillerData(ref fillerData);

            // The bolt pattern is derived once from the filler data and reused for every load
            // case.
            RectangularBoltPattern boltPattern;
            getBoltPattern(fillerData, out boltPattern);

            IPoint3d haunchCorner1, haunchCorner2, faceEndPlate1, faceEndPlate2;
            IVector3d mainBeamWebDir, mainBeamFlangeDir, plateDir;
            IPlane beamWebPlane;

            double dCompHaunchCornerFlange = 0;
            double dCompHaunchCornerWeb = 0.0;

            // The web and flange directions, plate direction, end plate face points and beam web
            // plane found here feed both haunch branches below.
            GetPlateDirections(fillerData, out mainBeamWebDir, out mainBeamFlangeDir, out plateDir, out faceEndPlate1, out faceEndPlate2, out beamWebPlane);

            // nSide2 selects how the haunch corners are found: 1 uses the plate direction, and 2
            // treats the haunch as a plate. For any other value, such as 0, both haunch corner
            // compression values stay 0 and are passed that way to checkHaunchAndRafter and
            // checkWelds.
            if (1 == fillerData.nSide2)
            {
                getHaunchDirections(fillerData, mainBeamWebDir, mainBeamFlangeDir, plateDir, faceEndPlate1, faceEndPlate2, beamWebPlane, out haunchCorner1, out haunchCorner2);
                getHaunchStrengthCheckData(fillerData, out dCompHaunchCornerWeb, out dCompHaunchCornerFlange, haunchCorner1, haunchCorner2);
                computeHaunchDimensions4Check(fillerData, haunchCorner1, haunchCorner2);
            }
            else if (2 == fillerData.nSide2)
            {
                getHaunchDirectionsForPlate(fillerData, faceEndPlate1, faceEndPlate2, mainBeamWebDir, mainBeamFlangeDir, beamWebPlane, out haunchCorner1, out haunchCorner2);
                getHaunchStrengthCheckData(fillerData, out dCompHaunchCornerWeb, out dCompHaunchCornerFlange, haunchCorner1, haunchCorner2);
                computeHaunchDimensions4Check(fillerData, haunchCorner1, haunchCorner2);
            }

            // Offsets between the plate and the secondary beam at the top and at the bottom, taken
            // once before the loop.
            m_dTopSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, true, false);
            m_dBottomSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, false, false);

            // With a plate haunch, a zero flange plate width or thickness is taken to mean there
            // is no haunch flange. The flag is cleared here first, so each call decides it afresh.
            m_bFlangeHaunchMissing = false;
            if (fillerData.nSide2 == 2)
            {
                //Haunch used as plate
                if (Utils.Equals(fillerData.dFlangePlateWidth1, 0) || Utils.Equals(fillerData.dFlangePlateThickness1, 0))
                {
                    m_bFlangeHaunchMissing = true;
                }
            }

            // Each pass checks one load case i against the same geometry and appends that case's
            // sections to the report in order.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                ArrayList stiffenerHolesIndexes, stiffenerHeights;
                int bottomHolesNumber;
                double[,] actionsOnBolts = null;

                // Stiffener hole indexes, stiffener heights, the bottom hole count and the bolt
                // action table depend on case i and are passed on to CheckBolts.
                getStiffenerIndexes(fillerData, boltPattern, out stiffenerHolesIndexes, out actionsOnBolts, out stiffenerHeights, out bottomHolesNumber, i);

                // Add loading case
                ecReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                // Calculate supplimentary bending moment          
                AddSupplimentaryBendingMoment(fillerData, boltPattern, faceEndPlate1.DistanceTo(faceEndPlate2), i);

                //Stiffeners design
                StiffenersStrengthCheck stiffenersStrengthCheck = new StiffenersStrengthCheck();
                // A new StiffenersStrengthCheck is made for each case and filled here before the
                // bolt, haunch and stiffness checks read it.
                setValuesForStiffenersStrengthCheck(ecReport, boltPattern, ref stiffenersStrengthCheck, i, fillerData);

                //Bolts design
                double[] diagonalBoltActions = null;
                
                double[] diagonalBoltsForces, topBoltsForces, bottomBoltsForces;
                double dMinRotationalStiffness4S235, dMinRotationalStiffness4S275, dMinRotationalStiffness4S355;

                // Besides its status, CheckBolts outputs the diagonal, top and bottom bolt forces,
                // the minimum rotational stiffness for S235, S275 and S355, and the diagonal bolt
                // actions. checkRotationalStiffness uses all of them later in the same pass, so it
                // must stay after this call.
                ret|= CheckBolts(ecReport, boltPattern, fillerData, stiffenersStrengthCheck, stiffenerHolesIndexes, stiffenerHeights, actionsOnBolts, out diagonalBoltsForces, out topBoltsForces, out bottomBoltsForces, out dMinRotationalStiffness4S235, out dMinRotationalStiffness4S275, out dMinRotationalStiffness4S355, out diagonalBoltActions, i);

                //Endplate checks
                ret |= checkPlate(ecReport, boltPattern, fillerData, i);

                //Haunch and rafter checks
                double dHaunchSigmaWeb = 0, dHaunchTauWeb = 0, dSigmaSmallHaunch = 0;
                // The web normal and shear stresses and the small-haunch stress produced here are
                // inputs of checkWelds, so the haunch check has to run before the weld check.
                ret |= checkHaunchAndRafter(ecReport, fillerData, stiffenersStrengthCheck, out dHaunchSigmaWeb, out dHaunchTauWeb, out dSigmaSmallHaunch, dCompHaunchCornerWeb, dCompHaunchCornerFlange, i);

                //Welds checks
                ret |= checkWelds(ecReport, fillerData, dHaunchSigmaWeb, dHaunchTauWeb, dSigmaSmallHaunch, dCompHaunchCornerFlange, i);

                ret |= checkRotationalStiffness(ecReport, boltPattern, fillerData, stiffenersStrengthCheck, diagonalBoltsForces, topBoltsForces, bottomBoltsForces, dMinRotationalStiffness4S235, dMinRotationalStiffness4S275, dMinRotationalStiffness4S355, diagonalBoltActions, i);
 
            }
 
            // After all cases, capacity parameters go back to the joint. The collected weld
            // thicknesses and the conclusion built from the combined status are added next.
            Utils.SetParametersConnectionCapacity(m_joint, this, ecReport);
            EC3Utils.addWeldsThickness(ecReport, m_UnitFormattableString, m_WeldsThickness);
            //Conclusion
            EC3Utils.addConclusion(ecReport, ret);

            // These display options are set before any report is generated so that every output
            // file uses them.
            ecReport.SetSupportMathMl(true);
            ecReport.SetSupportGreekLetters(true);
            ecReport.SetDisplayFormula(m_DisplayOptions);

            // Both text variants go to the same .txt name that GetLastReportFilename returns for a
            // quick report.
            if (m_ConclusionReportFormat == eTextReportFormat.DetailedTxt)
            {
                ecReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                ecReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }

            // The extension follows m_DetailedReportFormat, which may have been changed by an
            // earlier GetLastReportFilename call.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
            {
                ecReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                ecReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            return (ret);
        }

        #endregion Interface Implementation

        #region Public Properties

        /// <summary>
        /// Plain stored value for the torsor dialogs; setting it triggers nothing in this class.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        #endregion Public Properties       

        #region Intenal Methods

        /// <summary>
        /// Each field is read from a named joint parameter and falls back to the given default when
        /// that parameter is absent. The result is cast to the field's type. Several defaults come
        /// from global settings groups rather than constants.
        /// </summary>
        private void readFillerData(ref ApexSingleHaunchDesign.JointFillerData fillerData)
        {
            fillerData.dEndPlateThickness = (double)Utils.getJointParameter(m_joint, "Thickness", 10.0);
            fillerData.dConstructionGap = (double)Utils.getJointParameter(m_joint, "Gap", 0.0);
            fillerData.dEndPlateLength = (double)Utils.getJointParameter(m_joint, "EndPlateLength", 300.0);
            fillerData.nEndPlateWidthChoice = (int)Utils.getJointParameter(m_joint, "EndPlateWidthChoice", 0);
            // By default the end plate is as wide as the section of the first input beam.
            fillerData.dEndPlateWidth = (double)Utils.getJointParameter(m_joint, "EndPlateWidth", ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.eProfCommonData_SectionWidth));
            fillerData.dEndPlateProjLeft = (double)Utils.getJointParameter(m_joint, "EndPlateProjLeft", 0.0);
            fillerData.dEndPlateProjRight = (double)Utils.getJointParameter(m_joint, "EndPlateProjRight", 0.0);
            fillerData.dAngle = (double)Utils.getJointParameter(m_joint, "Angle", 0.0);
            fillerData.nBisectingLine = (int)Utils.getJointParameter(m_joint, "BisectingLine", 1);
            fillerData.dEndPlateProjTop = (double)Utils.getJointParameter(m_joint, "EndPlateProjTop", 0.0);
            fillerData.dEndPlateProjBottom = (double)Utils.getJointParameter(m_joint, "EndPlateProjBottom", 0.0);

            fillerData.nSide1 = (int)Utils.getJointParameter(m_joint, "Side1", 0);
            fillerData.nSide2 = (int)Utils.getJointParameter(m_joint, "Side2", 0);
            fillerData.nHeightHaunchChoice = (int)Utils.getJointParameter(m_joint, "HeightHaunchChoice", (int)HaunchHeightChoice.THICKNESSRAFTER);
            fillerData.dHaunchHeight = (double)Utils.getJointParameter(m_joint, "HeightRafter", 160.0);
            fillerData.dHaunchLength = (double)Utils.getJointParameter(m_joint, "LengthInnerPlateFace1", 450.0);
            fillerData.nLengthHaunchChoice1 = (int)Utils.getJointParameter(m_joint, "LengthHaunchChoice1", (int)HaunchLengthChoice.LENGTHWITHCHAMFERS);
            fillerData.dHaunchChamfer1 = (double)Utils.getJointParameter(m_joint, "Chamfer1", 30.0);
            fillerData.dHaunchChamfer2 = (double)Utils.getJointParameter(m_joint, "Chamfer2", 30.0);
            fillerData.dHaunchChamfer3 = (double)Utils.getJointParameter(m_joint, "Chamfer3", 30.0);
            // When SameAsRafter1 is YES, the haunch class and section are split from the first
            // input beam's profile key. Otherwise they come from the joint, with defaults split
            // from the global "HyperSectionI" setting.
            fillerData.nSameAsRafter1 = (int)Utils.getJointParameter(m_joint, "SameAsRafter1", (int)BHInterface.YES);

            string sClass;
            if (fillerData.nSameAsRafter1 == (int)BHInterface.YES)
            {
                var sProfile = ((IBeam)m_joint.InputObjects[0]).getProfType().getKey();
                Utils.splitBeamsInternalName(sProfile, out fillerData.sHaunchClass1, out fillerData.sHaunchSection1);
            }
            else
            {
                string sDefClass = AstorSettings.Instance.GetDefaultString(0, "HyperSectionI");
                string sDefSec;
                Utils.splitBeamsInternalName(sDefClass, out sClass, out sDefSec);
                fillerData.sHaunchClass1 = (string)Utils.getJointParameter(m_joint, "HaunchClass1", sClass);
                fillerData.sHaunchSection1 = (string)Utils.getJointParameter(m_joint, "HaunchSection1", sDefSec);
            }
            fillerData.dFlangePlateWidth1 = (double)Utils.getJointParameter(m_joint, "FlangePlateWidth1", 100.0);
            fillerData.dFlangePlateThickness1 = (double)Utils.getJointParameter(m_joint, "FlangePlateThickness1", 10.0);
            fillerData.dWebPlateThickness1 = (double)Utils.getJointParameter(m_joint, "WebPlateThickness1", 10.0);
            fillerData.dAdditionalPlateThickness = (double)Utils.getJointParameter(m_joint, "ThicknessPlate1", 10.0);
            fillerData.nAdditionalPlateUnderHaunch = (int)Utils.getJointParameter(m_joint, "AdditionalplateunderHaunch", (int)PlateUnderHaunchEnum.NONE);

            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", (double)AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
            // Read only from the global bolt settings, so unlike the diameter it has no per-joint
            // value.
            fillerData.dHoleTolerance = (double)AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");//gap at bolt holes in mm

            fillerData.sBoltsType = (string)Utils.getJointParameter(m_joint, "BoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsGrade = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));

            fillerData.dBoltsHorDistance = (double)Utils.getJointParameter(m_joint, "HorizontalDistance", 60.0);
            fillerData.nBoltsNumberPerSide = (int)Utils.getJointParameter(m_joint, "NumberPerSide", 1);
            fillerData.dBoltsIntermDistance = (double)Utils.getJointParameter(m_joint, "IntermedDistance", 40.0);  //parameters of intermediate bolts
            fillerData.nBoltsDistanceToPreviousBolt = (int)Utils.getJointParameter(m_joint, "DistanceBolts", (int)ReferenceBoltsDistanceEnum.TOP);

            // Four bolt groups, each with a start distance, a line spacing and a line count.
            // Groups 3 and 4 default to zero lines.
            fillerData.dBoltsGroup1Distance = (double)Utils.getJointParameter(m_joint, "StartDistance1", 50.0);
            fillerData.dBoltsGroup1LinesDist = (double)Utils.getJointParameter(m_joint, "InterDist1", 100.0);
            fillerData.nBoltsGroup1LinesNumber = (int)Utils.getJointParameter(m_joint, "NumberPerXAxis1", 2);

            fillerData.dBoltsGroup2Distance = (double)Utils.getJointParameter(m_joint, "StartDistance2", 90.0);
            fillerData.dBoltsGroup2LinesDist = (double)Utils.getJointParameter(m_joint, "InterDist2", 100.0);
            fillerData.nBoltsGroup2LinesNumber = (int)Utils.getJointParameter(m_joint, "NumberPerXAxis2", 2);

            fillerData.dBoltsGroup3Distance = (double)Utils.getJointParameter(m_joint, "StartDistance3", 90.0);
            fillerData.dBoltsGroup3LinesDist = (double)Utils.getJointParameter(m_joint, "InterDist3", 100.0);
            fillerData.nBoltsGroup3LinesNumber = (int)Utils.getJointParameter(m_joint, "NumberPerXAxis3", 0);

            fillerData.dBoltsGroup4Distance = (double)Utils.getJointParameter(m_joint, "StartDistance4", 90.0);
            fillerData.dBoltsGroup4LinesDist = (double)Utils.getJointParameter(m_joint, "InterDist4", 100.0);
            fillerData.nBoltsGroup4LinesNumber = (int)Utils.getJointParameter(m_joint, "NumberPerXAxis4", 0);

            // Each bolt group has its own reinforcement choice, but all of them share one
            // reinforcing plate thickness.
            fillerData.nBoltsGroup1Reinforcement = (int)Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup1", (int)BoltGroupReinforcementEnum.NONE);
            fillerData.nBoltsGroup2Reinforcement = (int)Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup2", (int)BoltGroupReinforcementEnum.NONE);
            fillerData.nBoltsGroup3Reinforcement = (int)Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup3", (int)BoltGroupReinforcementEnum.NONE);
            fillerData.nBoltsGroup4Reinforcement = (int)Utils.getJointParameter(m_joint, "ReinforcingPlatesGroup4", (int)BoltGroupReinforcementEnum.NONE);
            fillerData.dBoltsReinforcementPlateThickness = (double)Utils.getJointParameter(m_joint, "ThicknessReinforcingPlate", 5.0);

            // One global default thickness serves as the fallback for all five weld sizes read
            // below.
            double dDefault = (double)AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dEndPlWebWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSize1", dDefault);
            fillerData.dEndPlFlangeTopWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSize2", dDefault);
            fillerData.dHaunchWebEndPlWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSize4", dDefault);
            // Each haunch weld type defaults to the throat size option of
            // Emerret_PartialPenetrationBevelWeldType.
            fillerData.nHaunchWebEndPlWeldType = (int)Utils.getJointParameter(m_joint, "WeldType4", (int)Emerret_PartialPenetrationBevelWeldType.ThroatSize);
            fillerData.dHaunchFlangeBottomEndPlSize = (double)Utils.getJointParameter(m_joint, "WeldSize5", dDefault);
            fillerData.nHaunchFlangeBottomEndPlType = (int)Utils.getJointParameter(m_joint, "WeldType5", (int)Emerret_PartialPenetrationBevelWeldType.ThroatSize);
            fillerData.dHaunchWebMemberWeldSize = (double)Utils.getJointParameter(m_joint, "WeldSize6", dDefault);
            fillerData.nHaunchWebMemberWeldType = (int)Utils.getJointParameter(m_joint, "WeldType6", (int)Emerret_PartialPenetrationBevelWeldType.ThroatSize);
            fillerData.dThicknessStiffener1 = (double)Utils.getJointParameter(m_joint, "ThicknessStiffener1", 10.0);
            fillerData.dThicknessStiffener2 = (double)Utils.getJointParameter(m_joint, "ThicknessStiffener2", 10.0);
            fillerData.nJustification1 = (int)Utils.getJointParameter(m_joint, "Justification1", (int)StiffenerJustification.RIGHTTOUPPERBOLTSLINE);
            fillerData.nStiffenerType1 = (int)Utils.getJointParameter(m_joint, "StiffenerType1", (int)StiffenerType.NORMAL);
            fillerData.nStiffenerType2 = (int)Utils.getJointParameter(m_joint, "StiffenerType2", (int)StiffenerType.NORMAL);
            fillerData.nCornerFinish = (int)Utils.getJointParameter(m_joint, "CornerFinishStiff", (int)CornerTypeEnum.NO);
            fillerData.dChamferSize = (double)Utils.getJointParameter(m_joint, "ChamferSize", 20.0);
            fillerData.dLengthStiffener1 = (double)Utils.getJointParameter(m_joint, "LengthStiffener1", 50.0);
            fillerData.dLengthStiffener2 = (double)Utils.getJointParameter(m_joint, "LengthStiffener2", 50.0);
            fillerData.nSloped1 = (int)Utils.getJointParameter(m_joint, "Sloped1", (int)BHInterface.NO);
            fillerData.nSloped2 = (int)Utils.getJointParameter(m_joint, "Sloped2", (int)BHInterface.NO);
            fillerData.nStiffenerSide = (int)Utils.getJointParameter(m_joint, "StiffenerSide", (int)BeamStiffenerSideEnum.LEFT);
            fillerData.nStiffenerMember = (int)Utils.getJointParameter(m_joint, "StiffenerMember", (int)ColumnBeamNotPosEnum.COLUMN);
            // The beam stiffener thickness defaults to the general default plate thickness, while
            // the other stiffener thicknesses default to 10.
            fillerData.dBeamStiffenerThickness = (double)Utils.getJointParameter(m_joint, "BeamStiffenerThickness", Utils.getDefaultPlateThickness());
            fillerData.dBeamStiffenerOffset = (double)Utils.getJointParameter(m_joint, "BeamStiffenerOffset", 0.0);
        }

        #endregion Intenal Methods
    }
}
