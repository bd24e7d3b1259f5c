/*
 * Checks the bolts of a two-legged base plate at the lower end of a single column and writes the
 * results as conclusion and detailed reports, as a module the host drives through
 * INodeStressAppModule. The host assigns Joint, asks for its property pages, then calls
 * CheckJoint. CheckJoint runs setDefaultValues to read the module settings and the efforts of each
 * load case into fields, and setInputBeamData to start the report and create the unit formatter.
 * It then reads the plate and bolt parameters into a JointFillerData, builds a coordinate system
 * at the column's lower end and derives one bolt pattern per leg from the plate outline. For each
 * load case it checks both legs and then a combined pattern in tension. The later steps read
 * fields filled by the earlier ones, so this call order must be kept.
 */
using System;
using System.Collections.Generic;

using EC3JointDesign.Properties;

using AstSTEELAUTOMATIONLib;
using Microsoft.Win32;

using DotNetRoots.DatabaseAccess;
using System.Runtime.InteropServices;



namespace EC3JointDesign
{
    /// <summary>
    /// The fixed Guid and ComVisible make the class reachable from COM under a stable class
    /// identity; changing the Guid changes the identity under which COM clients find it.
    /// </summary>
    [ComVisible(true), Guid("F0010A10-E352-4e3e-BAE2-1BC3AAD8A409")]
    public class CornerBasePlateDesign : INodeStressAppModule
    {
        /// <summary>
        /// Created in setInputBeamData and exposed through GenericString; it stays null until that
        /// method runs, so every formatting call in CheckJoint has to come after it.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        // Data needed for the checking
        private StressModuleJoint m_joint;

        // Environmental data
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Window-backed dialogs created on demand by the GetUser*Page methods and released by
        /// FreeUserPages or FreeUserTorsorsPage; each one holds a native handle until it is
        /// disposed.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;

        /// <summary>
        /// Report and bolt options below start with the constructor defaults and are overwritten
        /// from the joint's stored module data in setDefaultValues on every check.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;

        /// <summary>
        /// Only stored and returned through RecalculateSimpleMaxTorsor; nothing else in this class
        /// reads it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;

        /// <summary>
        /// Holds the concrete class name returned by Utils.getConcreteClass for the stored index;
        /// the constructor sets a default so the field is never null before a check.
        /// </summary>
        private string m_sConcreteClass;

        private eStandardEN m_StandardEN;
        private eLoadDirection m_LoadDirection;

        // Selected Load Combination
        private string[] m_sCaseName;
        /// <summary>
        /// Parallel arrays indexed by load case: m_sCaseName[i] names the case whose moment, shear
        /// and axial force sit at index i of m_dfM, m_dfV and m_dfN. Utils.computeTheEfforts
        /// replaces all four together.
        /// </summary>
        private double[] m_dfM;
        private double[] m_dfV;
        private double[] m_dfN;

        // Material of the baseplate
        private Material m_BeamMaterial;
        /// <summary>
        /// Starts from the default plate material and is replaced by the material of a created
        /// "Baseplate" object when one exists; its Fu feeds the bearing checks together with the
        /// column's Fu.
        /// </summary>
        private Material m_PlateMaterial;

       
        /// <summary>
        /// The single column input object and its profile data, cached by setDefaultValues for
        /// computeCS and getLegBoltPatterns.
        /// </summary>
        private IAstObject m_InputObject;
        private ProfileData m_ProfileData;

        /// <summary>
        /// Sets defaults so the object is usable before the first check; m_sCaseName gets one empty
        /// slot only until setDefaultValues replaces it with the real case list.
        /// </summary>
        public CornerBasePlateDesign()
        {
            m_DesignSystem = DesignSystem.Metric;

            m_nRecalculateSimpleMaxTorsor = 0;
            m_sCaseName = new string[1];
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            m_StandardEN = eStandardEN.EN_10025;
            m_sConcreteClass = "C30/37";
        }

        ~CornerBasePlateDesign()
        {

        }

    #region INodeStressAppModule Members

        /// <summary>
        /// The host sets this before any other member is used; nearly every method here
        /// dereferences m_joint without a null test.
        /// </summary>
        public StressModuleJoint Joint {
            get { return m_joint; }
            set { m_joint = value; }
        }

        public string ModuleName {
            get { return "EC3 Design"; }
        }

        public string Standard {
            get { return "Standard"; }
            set { }
        }

        /// <summary>
        /// Reports the design engine as present without any check.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return (true);
        }

        /// <summary>
        /// Export, import and presize all return kJointError, which matches GetProcessingModes
        /// reporting only checking and load-case use as available.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kJointError;
        }

        /// <summary>
        /// Disposes the torsors and settings pages and clears the fields so a second call does
        /// nothing; the simple torsors page has its own release method, FreeUserTorsorsPage.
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
        /// Releases only the page created by GetUserTorsorsPage; safe to call repeatedly because
        /// the field is set to null after disposal.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null) {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Always succeeds and fills in the feature name the host uses for this module.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";

            return (true);
        }

        public void InvalidFeature(int reserved)
        {
        }

        public string GetExportName()
        {
            return ("");
        }

        public string GetImportName()
        {
            return ("");
        }

        /// <summary>
        /// Builds the report path from the module output file name. As a side effect it refreshes
        /// m_DetailedReportFormat from the stored "ReportFormat" value, so the field matches the
        /// file it names even before CheckJoint runs.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename) {
               return( m_joint.GetModuleOutputFileName( this ) + ".txt" );
            }

            // The stored module value wins; when the joint has none, the host default
            // "JointDesignReportFormat" is used, and when that is missing too, 0.
            int nReportFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", 
                                                                         AstorSettings.Instance.GetDefaultInt(0, 
                                                                         "JointDesignReportFormat"));

            // Only a value equal to the RTF enum gives .rtf; any other stored number, including
            // unknown ones, falls through to HTML.
            if (nReportFormat == (int)eDetailedReportFormat.RTF)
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
        
        /// <summary>
        /// Only checking and load-case selection are offered; presize, import and export are
        /// reported unavailable and their methods return kJointError.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable,
                                       out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Creates a new torsors dialog on every call and overwrites m_pTorsorsPage without
        /// disposing an earlier one; the host receives the window handle through the rule page.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
  
            m_pTorsorsPage = new TorsorsDlg( true );
            m_pTorsorsPage.setJoint( this );

            RulePage pRulePageOut = m_joint.CreateRulePage();
            pRulePageOut.title = 88136;
            // The handle is passed to the host as a 32-bit integer, so this relies on the handle
            // value fitting in Int32.
            pRulePageOut.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(pRulePageOut);
        }

        /// <summary>
        /// Same pattern as GetUserPages for the settings dialog; the prompt and the page title use
        /// the same resource number.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            
            RulePage pRulePageOut = m_joint.CreateRulePage();
            pRulePageOut.title = 88140;
            pRulePageOut.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(pRulePageOut);
        }

        /// <summary>
        /// Fills the page supplied by the caller instead of adding to an array, and only sets its
        /// window handle.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg( true );
            m_SimpleTorsorsPage.setJoint( this );

            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            return (eJointStatus.kJointError);
        }

        /// <summary>
        /// Runs the whole check and writes the reports. Returns kJointError without a report when
        /// the joint does not have exactly one input object, since later steps read InputObjects[0]
        /// as the column.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            if (m_joint.InputObjects.Count != 1)
            { return AstSTEELAUTOMATIONLib.eJointStatus.kJointError; }

            // Starts as solved; each check below folds its status into this value with a bitwise
            // OR, so the final value depends on the enum's bit values.
            eJointStatus eJointStatus = AstSTEELAUTOMATIONLib.eJointStatus.kJointSolved;

            // The report gets its own UnitsManager built from the joint units, separate from the
            // one inside m_UnitFormattableString.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["CornerBasePlate_ReportTitle"];

            // setDefaultValues must run first: it fills the efforts, materials, input object and
            // profile data that everything below reads.
            bool bShowLoadCaseName;
            setDefaultValues(true, out bShowLoadCaseName);
            
            // Creates m_UnitFormattableString, which the EC3Utils calls and GenericString below
            // need.
            setInputBeamData(Report);

            EC3Utils.addJointLocalization(Report, m_joint, m_UnitFormattableString);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);

            // Pictures are optional: any exception while adding them is swallowed so that a
            // missing picture does not stop the check.
            try
            {
                EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3CornerBasePlate_NSAModule");
            }
            catch (System.Exception) { }

            // A fresh struct is filled from the joint parameters on every check, so changes made
            // in the model between checks are picked up.
            JointFillerData JointData = new JointFillerData();
            readFillerData(ref JointData);

            // Compute the coordinates Origin Point and XAxis of the baseplate placement
            ICS3d cs;
            // The coordinate system is built once and shared by both legs; getLegBoltPatterns
            // rotates it in place.
            computeCS(JointData, out cs);

            List<RectangularBoltPattern> BoltPatterns;
            // The list always holds two patterns, index 0 for the first leg and 1 for the second,
            // which is why the loop can index [0] and [1] directly.
            getLegBoltPatterns(JointData, cs, out BoltPatterns);

            // One pass per load case; index picks the matching entries of m_dfM, m_dfN and m_dfV
            // inside the checks.
            for (int index = 0; index < m_sCaseName.Length; index++){
                // The load case holds the chapters below, as in the other joints.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[index]));

                Report.AddChapter(Prompts.Instance["JCheck_BoltLeg1Checking"]);
                // Each leg is checked on its own pattern, with that leg's spacings and edge
                // distances, against the same load case efforts.
                eJointStatus |= VerifyBoltConditions(Report, BoltPatterns[0], JointData, index);

                Report.AddChapter(Prompts.Instance["JCheck_BoltLeg2Checking"]);
                eJointStatus |= VerifyBoltConditions(Report, BoltPatterns[1], JointData, index);

                RectangularBoltPattern BoltPattern;
                int NumberOfAllBolts;
                // Builds a single-row pattern across both legs for this load case; it depends on
                // the case index because the sign of the moment decides the order of the
                // distances.
                computeBoltPattern(BoltPatterns, out BoltPattern, out NumberOfAllBolts, index);

                // The tension check uses the combined pattern and the total bolt count of both
                // legs.
                eJointStatus |= checkBoltsTension(JointData, Report, BoltPattern, NumberOfAllBolts, index);
            }

            // Capacity parameters are written back to the joint before the conclusion, after all
            // cases have been checked.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addConclusion(Report, eJointStatus);

            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // The text report always goes to the .txt file; ShortTxt selects the conclusion report
            // and any other format the short report.
            if (m_ConclusionReportFormat == eTextReportFormat.ShortTxt)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }

            // The detailed report extension follows m_DetailedReportFormat, which
            // GetLastReportFilename also derives from the same stored value, so both agree on the
            // file name.
            if (m_DetailedReportFormat == eDetailedReportFormat.HTML)
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            else
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }

            // Returns the OR of all per-leg and tension results over every load case.
            return eJointStatus;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJointError;
        }

        /// <summary>
        /// A plain stored integer the host can set and read; nothing in this class acts on it.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        #endregion
        
        // Sets up the default values for the fillers and the module
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Starts true and is cleared only when the efforts reduce to a single case whose name
            // starts with "SimpleMax".
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.Metric;
            // Metric is set first so that it remains in place if Utils.getDesignSystem leaves the
            // reference unchanged.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Stored 0 means threaded; any other value, not just 1, selects unthreaded.
            int nT = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);

            if (nT == 0)
                m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            else
                m_BoltThreadCondition = eBoltThreadCondition.Unthreaded;

            // Each report option is read from module data first, then from the host default, then
            // 0; values other than the ShortTxt code give LongTxt.
            int nCRT = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                                                AstorSettings.Instance.GetDefaultInt(0,
                                                                "JointDesignConclusionReportFormat"));

            if (nCRT == (int)eTextReportFormat.ShortTxt)
                m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            else
                m_ConclusionReportFormat = eTextReportFormat.LongTxt;

            int nRT = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                                AstorSettings.Instance.GetDefaultInt(0,
                                                                "JointDesignReportFormat"));
            // Mirrors the logic of GetLastReportFilename so the detailed report written by
            // CheckJoint matches the file name the host asks for.
            if (nRT == (int)eDetailedReportFormat.RTF)
                m_DetailedReportFormat = eDetailedReportFormat.RTF;
            else
                m_DetailedReportFormat = eDetailedReportFormat.HTML;

            // The stored value is an index, which Utils.getConcreteClass turns into the class
            // name; without stored data index 0 is used.
            int nConcreteClassIndex = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", 0);
            m_sConcreteClass = Utils.getConcreteClass(nConcreteClassIndex);

            int nStandardEN = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0); // EN_10025 - EN 10025-2004
            // 0 selects EN_10025; any other stored value selects EN_10025_1.
            m_StandardEN = (nStandardEN == 0) ? eStandardEN.EN_10025 : eStandardEN.EN_10025_1;

            int nLoadDir = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "LoadDirection", 0);
            // 0 selects double bending; any other value selects loading parallel with the flange.
            // This choice later decides which leg axis counts as columns or rows and which leg's
            // edge distance leads the combined pattern.
            m_LoadDirection = (nLoadDir == 0) ? eLoadDirection.kDoubleBendingMoment : eLoadDirection.kParallelWithFlange;
            

            // Load the efforts on the beam of the joint
            // set up the default values for all the fillers
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                                    m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, 
                                    out m_sCaseName, 0);

            // The efforts call above replaces m_dfM, m_dfN, m_dfV and m_sCaseName with arrays
            // built from the module's loading cases and the joint's detailed-torsors flag. This
            // test reads m_sCaseName[0], so it relies on that call returning at least one case
            // name.
            if ((m_sCaseName.Length == 1) && (m_sCaseName[0].StartsWith("SimpleMax")))
            {
                bShowLoadCaseName = false;
            }

            // The default plate material is used unless a created object is found below.
            string sMaterial = Utils.getDefaultString(300, "Material");

            // The column material comes from the first input object, which must implement
            // IEqualPartObject for this cast.
            m_BeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_PlateMaterial = new Material(sMaterial);

            // Only for checking: created objects whose role name starts with "Baseplate" supply
            // the plate material; if several match, the last one in the list wins.
            if (bUsedForChecking)
            {
                // Get the returned object from the checker
                string sPlateMaterial = Utils.getDefaultString(300, "Material");

                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Baseplate"))
                    {
                        sPlateMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        m_PlateMaterial = new Material(sPlateMaterial);
                    }
                }
            }

            // Cached here because computeCS and getLegBoltPatterns read the input object and its
            // profile from fields rather than from the joint.
            m_InputObject = m_joint.InputObjects[0];

            // Requires the input to be a straight beam; the cast fails for any other object.
            m_ProfileData = new ProfileData((IStraightBeam)m_InputObject);
        }

        /// <summary>
        /// Starts the report header with the column's profile name, id and material; it reads
        /// m_BeamMaterial, so setDefaultValues must already have run.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            // Creating the formatter here is what makes GenericString usable; any formatting call
            // placed before this method would get null.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["CornerBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            string sPlateShapeType = "";
            string sPlateAstId = "";

            // The first input object is the column; its id and profile run name go into the column
            // subsection.
            sPlateAstId = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);

            sPlateShapeType = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();

            // The format string from the prompts takes three arguments, in the order profile name,
            // id and material run name.
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], sPlateShapeType, sPlateAstId, 
                                            m_BeamMaterial.MaterialRunName));
        }

        /// <summary>
        /// Short alias used in CheckJoint for formatting load case titles; valid only after
        /// setInputBeamData.
        /// </summary>
        private UnitFormattableString GenericString {
            get { return m_UnitFormattableString; }
        }


    #region Func
        /// <summary>
        /// Plate, bolt, washer, weld and landing parameters read once per check by readFillerData.
        /// Arrays of length two hold one value per leg, index 0 for the first leg and 1 for the
        /// second.
        /// </summary>
        private struct JointFillerData
        {
            // Base Plate fillers data
            public int nHorizontalAlignment;
            /// <summary>
            /// Stored in degrees; getRotAngle converts it to radians before use.
            /// </summary>
            public double dPlateRotation; // Angular degrees
            public double dBasePlateThickness;
            /// <summary>
            /// Stored in degrees, default 90; getPlateLegAngle turns it into half its deviation
            /// from a right angle.
            /// </summary>
            public double dPlateLegAngle;
            /// <summary>
            /// dLegWidth and dLegLength are indexed by leg, but readFillerData takes dLegLength[0]
            /// from the "LegLength2" parameter and dLegLength[1] from "LegLength1".
            /// </summary>
            public double[] dLegWidth;
            public double[] dLegLength;
            public double[] dProjectionsLeg1;
            public double[] dProjectionsLeg2;
            public double dBoltDiameter;
            public string sBoltType;
            public string sBoltGrade;
            // Anchor length data
            public int nAnchorLengthDefinition;
            public double dAnchorLengthValue;
            // Hole tolerance data
            public int nHoleToleranceDefinition;
            public double dHoleToleranceValue;
            // Washers data
            public int nCreateWasherPlate;
            public double dWasherPlateThickness;
            public double dWasherSize;
            public double dWasherHoleDiameter;
            // Bolts data
            public int[] nCreateBolts;
            /// <summary>
            /// Selects how the first bolt is placed in computeBoltOrigin: 0 centred on the leg, 1
            /// from the plate edges, 2 from the column axis.
            /// </summary>
            public int[] nSetOut;
            public int[] nNumberOfColumns;
            public int[] nNumberOfRows;
            public double[] dDistanceOfColumns;
            public double[] dDistanceOfRows;
            public double[] dEccentricityBoltColumns;
            public double[] dEccentricityBoltRows;
            // Setout type 1 data
            public double[] dLegEdgeDistColumns;
            public double[] dLegEdgeDistRows;
            // Setout type 3 data
            public double[] dLegColDistColumns;
            public double[] dLegColDistRows;
            // Weld around plate data
            public int nNumberOfWelds;
            public double dWeldThickness;
            // Landing plate data
            public int nCreateLanding;
            public double dLandingThickness;
        }

        /// <summary>
        /// Fills every field of the struct from joint parameters, each with a default for when the
        /// parameter is absent. The defaults depend on each other, so the order of reads matters:
        /// the bolt spacings default to half the leg length or width read earlier.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // Read values from Saved variables on model or with default values.
            //get values
            fillerData.nHorizontalAlignment = (int)Utils.getJointParameter(m_joint, "HorizontalAlignment", 1);
            // Load baseplate thickness used for anchors calculations
            fillerData.dPlateRotation = (double)Utils.getJointParameter(m_joint, "PlateRotation", 0);
            // The plate thickness is read before the bolt branch because the plain bolt branch
            // uses it as the default anchor length.
            fillerData.dBasePlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness",
                                                                    Utils.getDefaultPlateThickness());
            fillerData.dPlateLegAngle = (double)Utils.getJointParameter(m_joint, "PlateLegAngle", 90);

            fillerData.dLegWidth = new double[2];
            fillerData.dLegLength = new double[2];
            fillerData.dProjectionsLeg1 = new double[2];
            fillerData.dProjectionsLeg2 = new double[2];

            // dProfileH takes the kW value and dProfileB the kH value; each leg width defaults to
            // its value plus 100.
            double dProfileH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kW);
            double dProfileB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kH);
            
            // Worked default: with a kW value of 300 the first leg width is 400, and later the
            // first leg's row spacing defaults to 400 / 2 = 200.
            fillerData.dLegWidth[0] = (double)Utils.getJointParameter(m_joint, "LegWidth1", (dProfileH + 100));
            fillerData.dLegWidth[1] = (double)Utils.getJointParameter(m_joint, "LegWidth2", (dProfileB + 100));
            // Both leg lengths default to 100, which gives a default column spacing of 50 per leg.
            fillerData.dLegLength[0] = (double)Utils.getJointParameter(m_joint, "LegLength2", 100);
            fillerData.dLegLength[1] = (double)Utils.getJointParameter(m_joint, "LegLength1", 100);
            fillerData.dProjectionsLeg1[0] = (double)Utils.getJointParameter(m_joint, "Projection1", 50);
            fillerData.dProjectionsLeg1[1] = (double)Utils.getJointParameter(m_joint, "Projection2", 100);

            fillerData.dProjectionsLeg2[0] = (double)Utils.getJointParameter(m_joint, "Projection3", 50);
            fillerData.dProjectionsLeg2[1] = (double)Utils.getJointParameter(m_joint, "Projection4", 100);

            // Load diameter and bolt type
            int nUseRealAnchors = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);

            // Only the value 1 selects real anchors; any other value uses plain bolt defaults.
            if (1 == nUseRealAnchors)
            { //real anchor
                // The real anchor defaults come from the host settings entry selected by this key;
                // the joint's stored values still override diameter, standard, grade and length.
                int nRealAnchorKey = AstorSettings.Instance.GetDefaultInt(407, "AnchorDefaultKey");

                string sStandard = "", sType = "", sMaterialGrade = "";
                double dDiameter = 0, dLength = 0;

                AstorSettings.Instance.GetAnchorDefaults(nRealAnchorKey, out sStandard, out sType, out sMaterialGrade, out dDiameter, out dLength);

                fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter",dDiameter); 
                fillerData.sBoltType = (string)Utils.getJointParameter(m_joint, "BoltsStandard", sStandard);

                fillerData.sBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", sMaterialGrade);
                
                // Get anchor length data
                fillerData.dAnchorLengthValue = (double)Utils.getJointParameter(m_joint, "BoltLength", dLength);
            }
            else
            { // not a real anchor 
                // The plain bolt branch starts from the bolt defaults for this group and then lets
                // the joint parameters override each value.
                Utils.getBoltProperties(402, out fillerData.dBoltDiameter,
                                        out fillerData.sBoltType, out fillerData.sBoltGrade);

                fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter",
                                                                           fillerData.dBoltDiameter);
                fillerData.sBoltType = (string)Utils.getJointParameter(m_joint, "BoltsStandard", fillerData.sBoltType);
                
                fillerData.sBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", fillerData.sBoltGrade);
                // Get anchor length data
                fillerData.dAnchorLengthValue = (double)Utils.getJointParameter(m_joint, "BoltLength",
                                                                                fillerData.dBasePlateThickness);
            }

            // The anchor length definition is read after both branches and does not depend on
            // which branch ran.
            fillerData.nAnchorLengthDefinition = (int)Utils.getJointParameter(m_joint, "BoltLengthDefinition", 0);

            // Get hole tolerance data
            fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);
            fillerData.dHoleToleranceValue = (double)Utils.getJointParameter(m_joint, "HoleTolerance",
                                                            Utils.getDefaultDouble(401, "HoleTolerance"));

            // Get washers data
            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherPlateThickness = (double)Utils.getJointParameter(m_joint, "ThicknessWasherPlate",
                                                                         Utils.getDefaultPlateThickness());
            // The washer size default is the default plate thickness times three, passed through
            // Utils.roundValueUp with the step and fallback values shown.
            fillerData.dWasherSize = (double)Utils.getJointParameter(m_joint, "SizeWasherPlate", Utils.roundValueUp(
                                                    m_joint, 3 * Utils.getDefaultDouble(300, "Thickness"), 10.0, 6.35)
                                                                                        ); //wsize
            // Without a stored "HoleDiameter3" the washer hole diameter takes the hole tolerance
            // value read above.
            fillerData.dWasherHoleDiameter = (double)Utils.getJointParameter(m_joint, "HoleDiameter3",
                                                                             fillerData.dHoleToleranceValue);

            fillerData.nCreateBolts = new int[2];
            fillerData.nSetOut = new int[2];
            fillerData.nNumberOfColumns = new int[2];
            fillerData.nNumberOfRows = new int[2];
            fillerData.dDistanceOfColumns = new double[2];
            fillerData.dDistanceOfRows = new double[2];
            fillerData.dEccentricityBoltColumns = new double[2];
            fillerData.dEccentricityBoltRows = new double[2];
            fillerData.dLegEdgeDistColumns = new double[2];
            fillerData.dLegEdgeDistRows = new double[2];
            fillerData.dLegColDistColumns = new double[2];
            fillerData.dLegColDistRows = new double[2];
            
            // Get bolts data
            fillerData.nCreateBolts[0] = (int)Utils.getJointParameter(m_joint, "Leg1CreateBolts", 1);
            fillerData.nCreateBolts[1] = (int)Utils.getJointParameter(m_joint, "Leg2CreateBolts", 1);
            fillerData.nSetOut[0] = (int)Utils.getJointParameter(m_joint, "Leg1SetOutBolts", 0);
            fillerData.nSetOut[1] = (int)Utils.getJointParameter(m_joint, "Leg2SetOutBolts", 0);
            fillerData.nNumberOfColumns[0] = (int)Utils.getJointParameter(m_joint, "Leg1NoCols", 1);
            fillerData.nNumberOfColumns[1] = (int)Utils.getJointParameter(m_joint, "Leg2NoCols", 1);
            fillerData.nNumberOfRows[0] = (int)Utils.getJointParameter(m_joint, "Leg1NoRows", 2);
            fillerData.nNumberOfRows[1] = (int)Utils.getJointParameter(m_joint, "Leg2NoRows", 2);
            // Default spacings are half the leg length for columns and half the leg width for
            // rows, so the leg arrays must be filled before this point.
            fillerData.dDistanceOfColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1DistCols",
                                                                    fillerData.dLegLength[0] / 2);
            fillerData.dDistanceOfColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2DistCols",
                                                                    fillerData.dLegLength[1] / 2);
            fillerData.dDistanceOfRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1DistRows",
                                                                    fillerData.dLegWidth[0] / 2);
            fillerData.dDistanceOfRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2DistRows",
                                                                    fillerData.dLegWidth[1] / 2);
            fillerData.dEccentricityBoltColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1EccentricityCols", 0);
            fillerData.dEccentricityBoltColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2EccentricityCols", 0);
            fillerData.dEccentricityBoltRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1EccentricityRows", 0);
            fillerData.dEccentricityBoltRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2EccentricityRows", 0);
            // Load setout type 1 data
            fillerData.dLegEdgeDistColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1EdgeDistCols", 30);
            // Edge distances default to 30 and are used only by setout 1; the column distances
            // below are used only by setout 2.
            fillerData.dLegEdgeDistColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2EdgeDistCols", 30);
            fillerData.dLegEdgeDistRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1EdgeDistRows", 30);
            fillerData.dLegEdgeDistRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2EdgeDistRows", 30);

            // Load setout type 3 data
            fillerData.dLegColDistColumns[0] = (double)Utils.getJointParameter(m_joint, "Leg1ColDistCols", 0);
            fillerData.dLegColDistColumns[1] = (double)Utils.getJointParameter(m_joint, "Leg2ColDistCols", 0);
            fillerData.dLegColDistRows[0] = (double)Utils.getJointParameter(m_joint, "Leg1ColDistRows", 0);
            fillerData.dLegColDistRows[1] = (double)Utils.getJointParameter(m_joint, "Leg2ColDistRows", 0);

            // Load welds data
            fillerData.nNumberOfWelds = (int)Utils.getJointParameter(m_joint, "NoWelds", 0);
            // Weld and landing values only feed the checks: the landing thickness goes into the
            // thinner-plate value of the bearing checks and its flag into the connected-object
            // count.
            fillerData.dWeldThickness = (double)Utils.getJointParameter(m_joint, "WeldSize",
                                                                    Utils.getDefaultDouble(800, "Thickness"));
            // Load landing plate data
            fillerData.nCreateLanding = (int)Utils.getJointParameter(m_joint, "CreateLanding", 0);
            fillerData.dLandingThickness = (double)Utils.getJointParameter(m_joint, "LandingThickness",
                                                                    Utils.getDefaultPlateThickness());
        }

        /// <summary>
        /// Builds the plate placement frame at the column end with the lower z. For any object that
        /// is not a straight beam the method returns cs as freshly created.
        /// </summary>
        private void computeCS(JointFillerData fillerData, out ICS3d cs)
        {
            // Created before the type test so the out parameter is always assigned.
            cs = (ICS3d)new DSCGEOMCOMLib.CS3dClass();

            // The axes and both end origins are read from the beam's physical start and end
            // coordinate systems.
            if (m_InputObject.IsKindOf(eClassType.kIStraightBeamObject))
            {
                IVector3d jointLocaleXAxis = ((IStraightBeam)m_InputObject).PhysicalCSStart.XAxis;
                IVector3d jointLocaleYAxis = ((IStraightBeam)m_InputObject).PhysicalCSStart.YAxis;
                IVector3d jointLocaleZAxis = ((IStraightBeam)m_InputObject).PhysicalCSStart.ZAxis;
                IPoint3d jointLocaleZPoint = ((IStraightBeam)m_InputObject).PhysicalCSStart.Origin;
                IPoint3d outPointJointLocaleZPoint = ((IStraightBeam)m_InputObject).PhysicalCSEnd.Origin;

                IPoint3d ZPoint;
                // The end with the smaller z becomes the origin; when both are equal the physical
                // end is chosen.
                if (jointLocaleZPoint.z < outPointJointLocaleZPoint.z)
                {
                    ZPoint = ((IStraightBeam)m_InputObject).PhysicalCSStart.Origin;
                }
                else
                {
                    ZPoint = ((IStraightBeam)m_InputObject).PhysicalCSEnd.Origin;
                }

                // Alignment 0 keeps the beam's own axes; 1 and 2 re-align them to the global
                // vertical. Other values behave like 0.
                switch (fillerData.nHorizontalAlignment)
                {
                    case 0: // Free
                        
                        break;
                    case 1: // Set Z Normal to plane

                        IPlane planeHAVFreeX = (IPlane)new DSCGEOMCOMLib.planeClass();
                        
                        // The local X axis is replaced by global vertical (0,0,1), and Y and Z are
                        // projected along it onto the horizontal plane through the origin point.
                        jointLocaleXAxis.Create(0, 0, 1);
                        planeHAVFreeX.CreateFromPointAndNormal(ZPoint, jointLocaleXAxis);
                        jointLocaleYAxis.ProjectByDir(planeHAVFreeX, jointLocaleXAxis);
                        jointLocaleZAxis.ProjectByDir(planeHAVFreeX, jointLocaleXAxis);
                        break;
                    // X is first flattened onto the horizontal plane, then Y and Z are projected
                    // onto the plane normal to that flattened X.
                    case 2: // Set Normal to Z Plane

                        IVector3d vectorHAOFreeXVector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass(); // New Vector3d
                        vectorHAOFreeXVector.Create(0, 0, 1);
                        
                        IPlane planeHAOFreeXVector = (IPlane)new DSCGEOMCOMLib.planeClass();
                        planeHAOFreeXVector.CreateFromPointAndNormal(ZPoint, vectorHAOFreeXVector);
                        jointLocaleXAxis.ProjectByDir(planeHAOFreeXVector, vectorHAOFreeXVector);

                        IPlane planeHAOVertAxis = (IPlane)new DSCGEOMCOMLib.planeClass();
                        planeHAOVertAxis.CreateFromPointAndNormal(ZPoint, jointLocaleXAxis);
                        jointLocaleYAxis.ProjectByDir(planeHAOVertAxis, jointLocaleXAxis);
                        jointLocaleZAxis.ProjectByDir(planeHAOVertAxis, jointLocaleXAxis);

                        break;
                }

                // Set properties of the cs 
                // Cross section
                cs.Origin = ZPoint;
                // The origin and axes are assigned after the alignment, so the frame reflects
                // whichever projection was applied.
                cs.XAxis = jointLocaleXAxis;
                cs.YAxis = jointLocaleYAxis;
                cs.ZAxis = jointLocaleZAxis;
            }
        }

        /// <summary>
        /// Degrees to radians, for example 30 degrees gives about 0.5236.
        /// </summary>
        private double getRotAngle( double dPlateRotation )
        {
            return dPlateRotation * Math.PI / 180;
        }

        /// <summary>
        /// Half of the leg angle's deviation from 90 degrees, in radians. For 90 degrees the result
        /// is 0; for 120 degrees it is (2.0944 - 1.5708) / 2 = 0.2618, that is 15 degrees. Each leg
        /// direction is later turned by this amount in opposite senses.
        /// </summary>
        private double getPlateLegAngle( double dPlateLegAngle )
        {
            return (dPlateLegAngle * Math.PI / 180 - Math.PI / 2) / 2;
        }


        /// <summary>
        /// Builds the six-vertex plate outline in the rotated frame, places each leg's bolts, and
        /// creates one pattern per leg with edge distances measured against that outline. It
        /// rotates the frame passed in, so the caller's cs is changed.
        /// </summary>
        private void getLegBoltPatterns(JointFillerData fillerData, ICS3d cs, out List<RectangularBoltPattern> boltPatterns)
        {
            double dRotAngle = getRotAngle(fillerData.dPlateRotation);
            double dPlateLegAngle = getPlateLegAngle(fillerData.dPlateLegAngle);
            
            // Bounding size of the rotated profile: with W 200, H 300 and no rotation the
            // horizontal offset is 300 and the vertical offset 200.
            double dHoriOffset = m_ProfileData.W * Math.Sin(dRotAngle) + m_ProfileData.H * Math.Cos(dRotAngle);
            double dVertOffset = m_ProfileData.W * Math.Cos(dRotAngle) + m_ProfileData.H * Math.Sin(dRotAngle);
            
            IVector3d vNormalDirection = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vPrimaryCoordDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            
            // These two directions are copied before the rotation below, so the edge distances are
            // measured along the unrotated frame axes; the load direction decides which axis is
            // the primary one.
            if (m_LoadDirection == eLoadDirection.kDoubleBendingMoment) {
                vNormalDirection.setFrom( cs.YAxis );
                vPrimaryCoordDir.setFrom( cs.ZAxis );
            }
            else {
                vNormalDirection.setFrom( cs.ZAxis );
                vPrimaryCoordDir.setFrom( cs.YAxis );
            }

            // Turns the frame about its X axis by the plate rotation; every later axis and point
            // is in this rotated frame.
            cs.RotateCSAroundX(dRotAngle);

            IPoint3d ptBegin;
            // Moving back by half of each offset puts ptBegin at a corner of the profile's
            // bounding box, for example 100 along -Y and 150 along -Z in the case above.
            Utils.movePoint( cs.Origin, cs.YAxis, -dVertOffset / 2, out ptBegin );
            Utils.movePoint( ptBegin, cs.ZAxis, -dHoriOffset / 2, out ptBegin );

            IVector3d vLeg1Vertical = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vLeg1Primary = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();            
            IVector3d vLeg2Vertical = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vLeg2Primary = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            vLeg1Vertical.setFrom( cs.YAxis );
            vLeg1Primary.setFrom( cs.ZAxis );
            vLeg2Vertical.setFrom( cs.ZAxis );
            vLeg2Primary.setFrom( cs.YAxis );

            // Each pair of leg directions is turned in opposite senses by the half angle, so the
            // legs open by twice that amount beyond a right angle.
            vLeg1Vertical.RotateBy(cs.XAxis, dPlateLegAngle);
            vLeg1Primary.RotateBy(cs.XAxis, -dPlateLegAngle);
            vLeg2Vertical.RotateBy(cs.XAxis, dPlateLegAngle);
            vLeg2Primary.RotateBy(cs.XAxis, -dPlateLegAngle);

            IPoint3d ptBeginProj2;
            // Dividing by cos of the full deviation keeps the projection perpendicular to the
            // rotated leg: 50 at 120 degrees gives 50 / 0.866 = 57.7. At 270 degrees the cosine is
            // zero and the divide gives an infinite value.
            Utils.movePoint( ptBegin, vLeg1Vertical, -fillerData.dProjectionsLeg2[0] / System.Math.Cos(2 * dPlateLegAngle), out ptBeginProj2 );

            IPoint3d ptBeginProj1;
            Utils.movePoint( ptBegin, vLeg1Primary, -fillerData.dProjectionsLeg1[0] / System.Math.Cos(2 * dPlateLegAngle), out ptBeginProj1);

            ILine3d primaryLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            ILine3d normalLine = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            
            // The outer plate corner is where the line through one projected point along the first
            // leg's primary direction meets the line through the other along its vertical
            // direction.
            primaryLine.CreateFromVectorAndPoint( ptBeginProj2, vLeg1Primary );
            normalLine.CreateFromVectorAndPoint( ptBeginProj1, vLeg1Vertical );
            
            IPoint3dArray ptsIntersection = primaryLine.IntersectCurve( (ICurve3d)normalLine );

            // Takes the first intersection point; this step relies on the two lines crossing.
            ptBegin.setFrom( ptsIntersection[0] ); 

            IPoint3d ptEndVer, ptEndVer1, ptEndHoriz, ptEndVerHoriz;
            // The outline is walked from the outer corner along each leg by its length and then
            // across by its width; the inner corner ptEnd is found again as the crossing of two
            // lines.
            Utils.movePoint( ptBegin, vLeg1Vertical, fillerData.dLegLength[1], out ptEndVer );
            Utils.movePoint( ptEndVer, vLeg2Vertical, fillerData.dLegWidth[0], out ptEndVer1 );

            Utils.movePoint( ptBegin, vLeg1Primary, fillerData.dLegLength[0], out ptEndHoriz );
            Utils.movePoint( ptEndHoriz, vLeg2Primary, fillerData.dLegWidth[1], out ptEndVerHoriz );

            primaryLine.CreateFromVectorAndPoint( ptEndVer1, vLeg1Vertical );
            normalLine.CreateFromVectorAndPoint( ptEndVerHoriz, vLeg1Primary );
            
            ptsIntersection = primaryLine.IntersectCurve( (ICurve3d)normalLine );

            IPoint3d ptEnd = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptEnd.setFrom( ptsIntersection[0] );

            // Vertex order is outer corner, end of the first leg, its far side, inner corner, far
            // side of the second leg, end of the second leg, giving the L-shaped outline used for
            // the edge distances.
            IAugPolygon3d polygon = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();
            polygon.AppendVertex( ptBegin );
            polygon.AppendVertex( ptEndVer );
            polygon.AppendVertex( ptEndVer1 );
            polygon.AppendVertex( ptEnd );
            polygon.AppendVertex( ptEndVerHoriz );
            polygon.AppendVertex( ptEndHoriz );

            boltPatterns = new List<RectangularBoltPattern>();

            // Exactly two passes, one per leg, so the returned list always has two patterns.
            for( int nLoopIndex1 = 0; nLoopIndex1 < 2; ++nLoopIndex1 )
            {
                List<IPoint3d> ptsBoltOrigin = new List<IPoint3d>();
                double dDistanceCols = 0.0;
                double dDistanceRows = 0.0;

                if (nLoopIndex1 == 0)
                {
                    // For the first leg the bolts run along the first leg's vertical direction
                    // from its end, with the inside length measured from that leg's far corner to
                    // the inner corner.
                    computeBoltOrigin( fillerData, vLeg2Vertical, vLeg1Vertical, cs, ptEndVer,
                                           ptEndVer1.DistanceTo( ptEnd ), nLoopIndex1, ref ptsBoltOrigin );
                }
                else
                {
                    computeBoltOrigin( fillerData, vLeg2Primary, vLeg1Primary, cs, ptEndHoriz,
                                       ptEndVerHoriz.DistanceTo( ptEnd ), nLoopIndex1, ref ptsBoltOrigin );
                }

                // Column and row spacings swap with the load direction, and each is scaled by the
                // cosine of the combined angles; with no rotation and a 90 degree leg angle both
                // cosines are 1 and the spacings stay as stored.
                if( m_LoadDirection == eLoadDirection.kDoubleBendingMoment && nLoopIndex1 == 0
                   || m_LoadDirection == eLoadDirection.kParallelWithFlange && nLoopIndex1 != 0 )
                {
                    dDistanceCols = fillerData.dDistanceOfColumns[nLoopIndex1] 
                                    * System.Math.Cos(dRotAngle + dPlateLegAngle);
                    dDistanceRows = fillerData.dDistanceOfRows[nLoopIndex1] 
                                    * System.Math.Cos(dPlateLegAngle - dRotAngle);
                }
                else
                {
                    dDistanceCols = fillerData.dDistanceOfRows[nLoopIndex1] 
                                   * System.Math.Cos(dPlateLegAngle - dRotAngle);
                    dDistanceRows = fillerData.dDistanceOfColumns[nLoopIndex1] 
                                  * System.Math.Cos(dRotAngle + dPlateLegAngle);
                }
                // Counts the plates the bolt passes through: the base plate always, plus landing
                // and washer plates when they are created, so the count is between 1 and 3.
                int iAdditionalConnectedObjects = 1;
                if (fillerData.nCreateLanding != (int)eAnswer.kNo)
                    ++iAdditionalConnectedObjects;

                if (fillerData.nCreateWasherPlate != (int)eAnswer.kNo)
                    ++iAdditionalConnectedObjects;
                int nv, nh;
                // The same load direction rule picks which filler count is nv: for double bending
                // the first leg with 1 column and 2 rows gets nv 2 and nh 1.
                if( m_LoadDirection == eLoadDirection.kParallelWithFlange && nLoopIndex1 == 0
                   || m_LoadDirection == eLoadDirection.kDoubleBendingMoment && nLoopIndex1 != 0 )
                {
                    nv = fillerData.nNumberOfColumns[nLoopIndex1];
                    nh = fillerData.nNumberOfRows[nLoopIndex1];
                }
                else
                {
                    nv = fillerData.nNumberOfRows[nLoopIndex1];
                    nh = fillerData.nNumberOfColumns[nLoopIndex1];
                }
                // The pattern uses the bolt diameter from the fillers; its Hole object is later
                // read by computeBoltPattern for the connected object count.
                RectangularBoltPattern bp = new RectangularBoltPattern(
                                m_DesignSystem,
                                nv,
                                nh,
                                fillerData.dBoltDiameter,
                                iAdditionalConnectedObjects);
                double dStartEdge, dEndEdge;
                // Along the primary direction, the first row entry holds the smallest start edge
                // distance of all bolts and the last entry the smallest end edge distance.
                getDistances(ptsBoltOrigin, vPrimaryCoordDir, polygon, out dStartEdge, out dEndEdge);

                // Entries between the two edges all get the same scaled spacing; with a one-entry
                // array the end edge overwrites the start edge.
                bp.IntermedDistRows[0] = dStartEdge;
                for (int loop = 1; loop < bp.IntermedDistRows.Length - 1; ++loop)
                    bp.IntermedDistRows[loop] = dDistanceRows;
                bp.IntermedDistRows[bp.IntermedDistRows.Length - 1] = dEndEdge;

                // The same scheme is repeated across the normal direction for the column entries.
                getDistances(ptsBoltOrigin, vNormalDirection, polygon, out dStartEdge, out dEndEdge);

                bp.IntermedDistCols[0] = dStartEdge;
                for (int loop = 1; loop < bp.IntermedDistCols.Length - 1; ++loop)
                    bp.IntermedDistCols[loop] = dDistanceCols;
                bp.IntermedDistCols[bp.IntermedDistCols.Length - 1] = dEndEdge;

                // The first leg's pattern is added first, so index 0 in the list is always the
                // first leg.
                boltPatterns.Add( bp );
            }
        }
        
        /// <summary>
        /// Appends the bolt points of one leg to ptsBoltOrigin, column by column and row by row.
        /// Nothing is added when bolts are switched off for the leg, leaving the list empty.
        /// </summary>
        private void computeBoltOrigin(JointFillerData fillerData, IVector3d vPerp, IVector3d vDir, 
                                        ICS3d cs, IPoint3d ptStart, double dLengthInside, int nIndex, 
                                        ref List<IPoint3d> ptsBoltOrigin)
        {
            // Bolt placement runs only when the leg's create flag differs from kNo.
            if (fillerData.nCreateBolts[nIndex] != (int)eAnswer.kNo)
            {//Only if the user wants bolts
                IPoint3d ptBolt = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                // The setout picks the first bolt position; values other than 0, 1 and 2 match no
                // case and leave ptBolt as created.
                switch (fillerData.nSetOut[nIndex])
                {
                    case 0:
                        // Case bolts are centered respect to leg dimensions

                        double dDistCols2 = (dLengthInside / 2) 
                                   - (((fillerData.nNumberOfColumns[nIndex] - 1) * fillerData.dDistanceOfColumns[nIndex]) / 2)
                                   - fillerData.dEccentricityBoltColumns[nIndex];
                        double dDistRows2 = ((fillerData.dLegWidth[nIndex]) 
                                    - ((fillerData.nNumberOfRows[nIndex] - 1) * fillerData.dDistanceOfRows[nIndex])) / 2
                                    + fillerData.dEccentricityBoltRows[nIndex];

                        // Centred case worked through: an inside length of 200 with 2 columns 50
                        // apart gives 100 - 25 = 75 back along vDir; a width of 400 with 2 rows
                        // 200 apart gives (400 - 200) / 2 = 100 along vPerp. Eccentricities shift
                        // these values.
                        Utils.movePoint(ptStart, vPerp, dDistRows2, out ptBolt);

                        Utils.movePoint(ptBolt, vDir, -dDistCols2, out ptBolt);
                        break;

                    // Edge setout: the first bolt sits at the stored edge distances from the leg
                    // start, default 30 in each direction.
                    case 1:
                        // Case ptBolt move to comparison point setting rows and cols away tf plate limit and bf plate limit
                        Utils.movePoint(ptStart, vPerp, fillerData.dLegEdgeDistRows[nIndex], out ptBolt);
                        Utils.movePoint(ptBolt, vDir, -fillerData.dLegEdgeDistColumns[nIndex], out ptBolt);

                        break;

                    case 2:
                        // Case Move to col cff to qtf to comparison point setting the distence of cols and rows 
                        // to tf plate limit and cf distance to flange limit

                        IPlane plTf = (IPlane)new DSCGEOMCOMLib.planeClass();
                        double dcof;

                        // The distance from the leg start to the plane through the frame origin
                        // normal to vDir is the base for placing the columns relative to the
                        // column axis.
                        plTf.CreateFromPointAndNormal(cs.Origin, vDir);
                        dcof = plTf.get_DistanceTo(ptStart);

                        double dAux = dcof - fillerData.dLegColDistColumns[nIndex] - (((fillerData.nNumberOfColumns[nIndex] - 1)
                                               * fillerData.dDistanceOfColumns[nIndex]));
                        double dqtf1;
                        // The plane is reused, now through the leg start and normal to vPerp, to
                        // measure the row base distance back to the frame origin.
                        plTf.CreateFromPointAndNormal(ptStart, vPerp);
                        dqtf1 = plTf.get_DistanceTo(cs.Origin);
                        double dAux2 = dqtf1 - (((fillerData.nNumberOfRows[nIndex] - 1) * fillerData.dDistanceOfRows[nIndex]) / 2)
                            + fillerData.dLegColDistRows[nIndex];

                        Utils.movePoint(ptStart, vPerp, dAux2, out ptBolt);
                        Utils.movePoint(ptBolt, vDir, -dAux, out ptBolt);
                        break;
                }

                // Columns step back along vDir and rows forward along vPerp from the first bolt,
                // so the list holds columns times rows points in column order.
                for (int i = 0; i < fillerData.nNumberOfColumns[nIndex]; ++i)
                {
                    IPoint3d pom;
                    Utils.movePoint(ptBolt, vDir, -fillerData.dDistanceOfColumns[nIndex] * i, out pom);

                    for (int j = 0; j < fillerData.nNumberOfRows[nIndex]; ++j)
                    {
                        IPoint3d pt2;
                        Utils.movePoint(pom, vPerp, fillerData.dDistanceOfRows[nIndex] * j, out pt2);
                        ptsBoltOrigin.Add(pt2);
                    }
                }
            }
        }

       /// <summary>
       /// For each bolt, intersects a line along vDir with the plate outline and returns the
       /// smallest start and end edge distances over all bolts. Distances are negative for bolts
       /// outside the outline, so such bolts come first after sorting.
       /// </summary>
       private void getDistances(List<IPoint3d> ptsArray, IVector3d vDir, IAugPolygon3d polygon, 
                                 out double dStartEdge, out double dEndEdge)
       {
           List<double> arrStartDist = new List<double>();
           List<double> arrEndDist = new List<double>();

           // Worked case: a bolt 40 from one crossing and 60 from the other gives 40 and 60; with
           // a second bolt at 35 and 65, the results are 35 and 60.
           for (int i = 0; i < ptsArray.Count; ++i)
           {
               ILine3d line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
               line.CreateFromVectorAndPoint(ptsArray[i], vDir);
               IPoint3dArray ptsIntersection = polygon.IntersectWithCurve((ICurve3d)line);

               // When the line meets the plate outline fewer than two times, the edge distance
               // becomes -Infinity. When bolts are disabled on a leg the list is empty, and both
               // edges are reported as -Infinity below.
               if (ptsIntersection.Count >= 2)
               {
                   // Sorting along vDir makes the first crossing the start edge and the second the
                   // end edge; further crossings of the L-shaped outline are ignored.
                   Utils.SortPoints(ref ptsIntersection, vDir);

                   double dStart = ptsIntersection[0].DistanceTo(ptsArray[i]);
                   double dEnd = ptsIntersection[1].DistanceTo(ptsArray[i]);

                   // The point test uses a tolerance of 1e-06 and its boolean option, so a bolt
                   // lying on the outline counts as inside.
                   if (!polygon.IsPointInside(ptsArray[i], true, 1e-06))
                   {
                       dStart = -dStart;
                       dEnd = -dEnd;
                   }

                   arrStartDist.Add(dStart);
                   arrEndDist.Add(dEnd);
               }
               else
               {
                    arrStartDist.Add(Double.NegativeInfinity);
                    arrEndDist.Add(Double.NegativeInfinity);
               }
           }

           // Ascending sort, so element 0 is the minimum, which is the governing edge distance.
           arrStartDist.Sort();
           arrEndDist.Sort();

           dStartEdge = arrStartDist.Count > 0 ? arrStartDist[0] : Double.NegativeInfinity;
           dEndEdge = arrEndDist.Count > 0 ? arrEndDist[0] : Double.NegativeInfinity;
       }

        /// <summary>
        /// Merges the two legs' row layouts into one row of gaps along a single axis and counts the
        /// bolts of both legs. The moment sign of the load case sets the order of the gaps.
        /// </summary>
        private void computeBoltPattern(List<RectangularBoltPattern> boltPatterns, out RectangularBoltPattern BoltPattern, 
                                         out int NumberOfAllBolts, int nIndex)
        {
            // Both walks begin at a freshly created point, so the two legs' coordinates are
            // measured from a common start; only the gaps between points are used afterwards.
            IPoint3d ptLine = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            IVector3d boltsNormalDirection = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            boltsNormalDirection.Create(1, 0, 0);

            IPoint3dArray arrPointsCoord = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

            arrPointsCoord.Add(ptLine);

            // Walks the first leg's row entries from the last down to index 1, so the start edge
            // entry is left out and the points mark the end edge and the spacings.
            for (int j = boltPatterns[0].IntermedDistRows.Length - 1; j > 0; --j)
            {
                Utils.movePoint(ptLine, boltsNormalDirection, boltPatterns[0].IntermedDistRows[j], out ptLine);
                arrPointsCoord.Add(ptLine);
            }

            // The second leg restarts from a new point and its points are added to the same array,
            // interleaving both legs along the axis once sorted.
            ptLine = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            for (int j = boltPatterns[1].IntermedDistRows.Length - 1; j > 0; --j)
            {
                Utils.movePoint(ptLine, boltsNormalDirection, boltPatterns[1].IntermedDistRows[j], out ptLine);
                arrPointsCoord.Add(ptLine);
            }

            // Example: first leg entries [40, 80, 60] give 0, 60, 140; second leg [35, 100, 45]
            // gives 45, 145. Sorted, the gaps are 45, 15, 80 and 5.
            Utils.SortPoints(ref arrPointsCoord, boltsNormalDirection);

            List<double> distances = new List<double>();

            // The leading entry is a start edge: the first leg's for loading parallel with the
            // flange, else the second leg's. In the example for double bending the list becomes
            // [35, 45, 15, 80, 5].
            if( m_LoadDirection == eLoadDirection.kParallelWithFlange )
                distances.Add( boltPatterns[0].IntermedDistRows[0] );
            else
                distances.Add( boltPatterns[1].IntermedDistRows[0] );

            // Gaps equal to zero under Utils.Equals are dropped, so coinciding coordinates from
            // the two legs do not create empty rows.
            for( int i = 0; i < arrPointsCoord.Count - 1; ++i )
            {
                double dist = arrPointsCoord[i].DistanceTo( arrPointsCoord[i + 1] );
                if( !Utils.Equals( dist, 0.0 ) )
                    distances.Add( dist );
            }

            // A negative moment reverses the list, so the edge entry ends up last and the gaps run
            // the other way.
            if( m_dfM[nIndex] < 0 )
                distances.Reverse();

            // Each gap between distances is one bolt row, so there are Count - 1 rows. The pattern
            // takes the bolt diameter, as the legs' patterns do; its hole adds the tolerance.
            BoltPattern = new RectangularBoltPattern(
                m_DesignSystem,
                distances.Count - 1,
                0,
                boltPatterns[0].BoltDiameter,
                boltPatterns[0].Hole.NoConnObjs
            );
            // IntermedDistRows must have at least distances.Count entries, or List.CopyTo throws.
            distances.CopyTo(BoltPattern.IntermedDistRows);

            // Total bolts as the sum of rows times columns for each leg, for example 2 x 1 + 2 x 1
            // = 4.
            NumberOfAllBolts = boltPatterns[0].nv * boltPatterns[0].nh + boltPatterns[1].nv * boltPatterns[1].nh;
        }

        /// <summary>
        /// Runs the bolt strength check for one leg and one load case, returning solved when the
        /// checker reports 0 and solved-not-OK for any other result.
        /// </summary>
        private eJointStatus VerifyBoltConditions(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                                  JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eRetVal;
            
            double[] adPlatesThickness = new double[2];
            double[] adMaterialFu = new double[2];

            // The outer plate thickness is the thinner of the landing and washer plates, read
            // whether or not those plates are created; the base plate is the second thickness.
            double dMinThickness = System.Math.Min(fillerData.dLandingThickness, fillerData.dWasherPlateThickness);

            adPlatesThickness[0] = dMinThickness;
            adPlatesThickness[1] = fillerData.dBasePlateThickness;

            adMaterialFu[0] = m_PlateMaterial.Fu; 
            adMaterialFu[1] = m_BeamMaterial.Fu;
            
            // Plate order in the arrays must match: index 0 pairs the thinner plate with the plate
            // material's Fu, index 1 the base plate with the column material's Fu.
            BoltStrengthCheck check = new BoltStrengthCheck(
                                       EC3Joints.CornerBasePlate,
                                       new UnitsManager(m_joint.Units), 
                                       Report, 
                                       m_DesignSystem,
                                       BoltPattern,
                                       adPlatesThickness,
                                       adMaterialFu);

            check.ThreadCondition = m_BoltThreadCondition;
            check.BoltStandard = fillerData.sBoltType;
            check.BoltMaterial = fillerData.sBoltGrade;            
            check.StandardEN = m_StandardEN;
            
            // Efforts are passed in the order moment, axial force and shear, each taken at the
            // given load case index.
            int nCheckResult = (int)check.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]);

            if (nCheckResult != 0)
            {
                eRetVal = eJointStatus.kJointSolvedNotOK;
            }
            else
            {
                eRetVal = eJointStatus.kJointSolved;
            }
            
            return eRetVal;
        }

        /// <summary>
        /// Checks the combined pattern for shear and tension together for one load case. The bolts
        /// are modelled as one row of NumberOfAllBolts columns.
        /// </summary>
        private eJointStatus checkBoltsTension(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                              int NumberOfAllBolts, int nTorsorsIndex)
        {
            eJointStatus eRetVal;

            //Bolt centroid in tension calculation
            BoltStrengthCheck Checker = new BoltStrengthCheck(EC3Joints.CornerBasePlate, new UnitsManager(m_joint.Units),
                                                              Report, m_DesignSystem, BoltPattern, new double[] { System.Math.Min(fillerData.dLandingThickness, fillerData.dWasherPlateThickness), fillerData.dBasePlateThickness }, new double[] { m_PlateMaterial.Fu, m_BeamMaterial.Fu });
            
            // The same bolt settings as in VerifyBoltConditions, except that StandardEN is not
            // assigned here.
            Checker.ThreadCondition = m_BoltThreadCondition;
            Checker.BoltStandard = fillerData.sBoltType;
            Checker.BoltMaterial = fillerData.sBoltGrade;
            // Setting the counts after construction replaces the grid given by the pattern with a
            // single row holding all bolts of both legs.
            Checker.NoOfColumns = NumberOfAllBolts;
            Checker.NoOfRows = 1;
            
            // The spacings were checked leg by leg; this reads the bolts' f_ub for the tension check.
            Checker.ComputeShearForce();
            // The moment is passed as an absolute value because its sign has already been applied
            // by reversing the distances in computeBoltPattern; only kOK maps to solved.
            eRetVal = Checker.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], System.Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.kOK ? eJointStatus.kJointSolved : eJointStatus.kJointSolvedNotOK;
            return eRetVal;
        }
    #endregion
    }
}
