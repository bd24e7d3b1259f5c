/*
 * Checks a gusset joint between a column and two braces and writes the results to a text report
 * and a detailed report file. CheckJoint drives the run: setDefaultValues loads report options,
 * per-brace load cases and materials into fields, and readFillerData copies the joint parameters
 * into a JointFillerData value. From these it derives each brace's bolt pattern, the weld
 * geometry, the gusset length at the column and the column-side forces. Each load case then runs
 * through the brace, gusset and column-side checks, and their statuses are combined with bitwise
 * OR. The load-case arrays and the gusset length are shared fields, so the derivation steps must
 * finish before any check reads them.
 */
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstDocReport;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// Exposed to COM under a fixed Guid so the host can create it by that identity. One instance
    /// keeps the joint, the open property pages and the values of the latest CheckJoint run in its
    /// fields. Its methods therefore depend on the order in which they are called.
    /// </summary>
    [ComVisible(true)]
    [Guid("52B2ECB3-4341-432b-80FE-6294E5FD9FB7")]
    public class DoubleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Formatter behind the GenericString property. CheckJoint rebuilds it from the joint units
        /// at the start of each run, and setInputBeamData rebuilds it as well. A
        /// GenericString.Format call made before either assignment would dereference null.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// The host supplies this joint through the Joint property. Nearly every method reads its
        /// InputObjects, taking index 0 as the column, index 1 as brace 1 and the last index as
        /// brace 2. A joint with three inputs therefore uses input 1 for brace 1 and input 2 for
        /// brace 2.
        /// </summary>
        StressModuleJoint m_joint;
        /// <summary>
        /// The design system and report options below get defaults in the constructor.
        /// setDefaultValues overwrites them from the joint's module data at the start of every
        /// check.
        /// </summary>
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// These fields keep the property pages created by GetUserPages, GetUserSettingsPages and
        /// GetUserTorsorsPage. The matching Free method can then dispose each page and clear its
        /// field.
        /// </summary>
        private TorsorsDlg m_TorsorsPage1;
        private TorsorsDlg m_TorsorsPage2;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;
        eBoltThreadCondition m_BoltThreadCondition;
        eDetailedReportFormat m_DetailedReportFormat;
        eTextReportFormat m_ConclusionReportFormat;
        eStandardEN m_StandardEN;
        eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Backing store of RecalculateSimpleMaxTorsor. This class sets and reads it only through
        /// that property.
        /// </summary>
        int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// setDefaultValues builds the column material from input 0. It builds the two brace
        /// materials from input 1 and from the last input, in that order.
        /// </summary>
        Material m_ColumnMaterial;
        Material[] m_DiagonalMaterial;
        /// <summary>
        /// The plate and end plate materials come from created objects whose role names start with
        /// Gusset or EndPlate. If no such object exists they keep their previous value, which is
        /// null before the first run.
        /// </summary>
        Material m_PlateMaterial;
        Material m_EndPlateMaterial;
        /// <summary>
        /// Length of the gusset along the column. CheckJoint sets it from the distance between the
        /// two exterior gusset points minus Projection5 and Projection6. The column bolt rows, the
        /// end plate height layouts and the gusset-to-column weld all read it, so it must be
        /// computed before them.
        /// </summary>
        double m_dGussetLengthAtColumn;
        /// <summary>
        /// Brace depth at the gusset, measured in ComputeWeldData4Bracing as the distance between
        /// the two points found across the brace. checkWeldOnBracing passes it to the weld formula.
        /// </summary>
        double m_dDiag1HeightAtGusset, m_dDiag2HeightAtGusset;
        /// <summary>
        /// Per-brace load case names filled by Utils.computeTheEfforts. The shorter of the two
        /// arrays decides how many load cases are checked.
        /// </summary>
        private string[] m_sCaseName1, m_sCaseName2;
        /// <summary>
        /// Moment, axial and shear values per load case for brace 1 and brace 2. Index i of each
        /// array belongs to the same load case as case name i. Most checks read only the N arrays.
        /// </summary>
        private double[] m_dfM1, m_dfM2, m_dfN1, m_dfN2, m_dfV1, m_dfV2;
        /// <summary>
        /// Column-side moment, axial and shear per load case, resolved from the two brace axial
        /// forces. setDefaultValues sizes them to the smaller case count, and one of the three
        /// decomposition routines fills them before the checks read them.
        /// </summary>
        private double[] m_dfMc, m_dfNc, m_dfVc;
        /// <summary>
        /// Weld names and thicknesses listed in the report after all checks. Each weld check adds
        /// its entry only for load case 0, so every weld is listed once however many cases run.
        /// </summary>
        List<WeldInfo> m_WeldsThickness;    

        /// <summary>
        /// Gives every field a usable value before the host supplies a joint. setDefaultValues
        /// replaces most of these values when CheckJoint starts.
        /// </summary>
        public DoubleGussetDesign()
        {
            m_DesignSystem = DesignSystem.Metric;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            m_StandardEN = eStandardEN.EN_10025;
            m_DisplayOptions = eDisplayOptions.DisplayIntermediateFormulas;
            m_dGussetLengthAtColumn = 0;
            m_dDiag1HeightAtGusset = 0;
            m_dDiag2HeightAtGusset = 0;
            // One-element arrays keep the force fields non-null until setDefaultValues replaces
            // them with arrays sized to the real load case count.
            m_dfMc = new double[1];
            m_dfNc = new double[1];
            m_dfVc = new double[1];
            m_dfM1 = new double[1];
            m_dfM2 = new double[1];
            m_dfN1 = new double[1];
            m_dfN2 = new double[1];
            m_dfV1 = new double[1];
            m_dfV2 = new double[1];
            m_sCaseName1 = new string[1];
            m_sCaseName2 = new string[1];
            // Slot 0 holds the material of brace 1 and slot 1 that of brace 2. Callers index it
            // with the brace number minus one.
            m_DiagonalMaterial = new Material[2];
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~DoubleGussetDesign()
        {
        }

        //<summary>
        //Gets or sets the joint.
        //</summary>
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

        /// <summary>
        /// Fixed module name reported to the host.
        /// </summary>
        public string ModuleName
        {
            get { return "EC3 Design"; }
        }

        /// <summary>
        /// Returns a fixed label, and the setter discards any value it is given.
        /// </summary>
        public string Standard
        {
            get { return "Standard"; }
            set { }
        }

        /// <summary>
        /// Always reports that the check engine is available; nothing is tested.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is not offered. GetProcessingModes reports it as unavailable and this returns
        /// kJStatusNone.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kJStatusNone;
        }

        /// <summary>
        /// Disposes the settings page and both torsor pages if they exist, then clears each field,
        /// so a second call does nothing. The single torsor page from GetUserTorsorsPage is freed
        /// separately by FreeUserTorsorsPage.
        /// </summary>
        public void FreeUserPages()
        {
            if (m_SettingsPage != null)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
            if (m_TorsorsPage1 != null)
            {
                m_TorsorsPage1.Dispose();
                m_TorsorsPage1 = null;
            }
            if (m_TorsorsPage2 != null)
            {
                m_TorsorsPage2.Dispose();
                m_TorsorsPage2 = null;
            }
        }

        /// <summary>
        /// Counterpart of GetUserTorsorsPage. It does nothing when no page was created or the page
        /// was already freed.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            //
            //	Free all resources allocated for dialog box
            //
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Writes the fixed feature identifier into the ref argument and always reports success.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        /// <summary>
        /// The notification is accepted and ignored.
        /// </summary>
        public void InvalidFeature(int reserved)
        {
        }

        public string GetExportName()
        {
            //
            // If this joint candidate has no export capabilities this method must return an empty string
            //
            return "";
        }

        public string GetImportName()
        {
            //
            // If this joint candidate has no import capabilities this method must return an empty string
            //
            return "";
        }

        /// <summary>
        /// Builds a report file name from the joint's module output name. The quick report is
        /// always the .txt file. Otherwise the stored report format chooses between .rtf and .html,
        /// and as a side effect m_DetailedReportFormat is updated to match.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            // The module-specific ReportFormat value wins, and the global JointDesignReportFormat
            // setting is only the fallback. Any value other than the RTF enum value leads to the
            // HTML branch.
            int nDefaultFormat = (int) Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nDefaultFormat == (int)eDetailedReportFormat.RTF)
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
        /// Only checking and the use of load cases are offered. Presizing, import and export are
        /// reported unavailable, which matches PresizeJoint, ImportJoint and ExportJoint returning
        /// kJStatusNone.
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
        /// Creates two torsor pages, passing brace index 1 and then 2 to setJoint. Each page is
        /// wrapped in a host rule page and appended in brace order.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_TorsorsPage1 = new TorsorsDlg(false, false);
            m_TorsorsPage1.setJoint(this, 1);

            // The host creates the rule page. Only its title id and window handle are filled in
            // here.
            RulePage TorsorsPg = m_joint.CreateRulePage();
            TorsorsPg.title = 88160;
            // Reading Handle makes the dialog create its window handle so the host can embed the
            // page.
            TorsorsPg.hWnd = m_TorsorsPage1.Handle.ToInt32();
            pagesRet.Add(TorsorsPg);

            m_TorsorsPage2 = new TorsorsDlg(false, false);
            m_TorsorsPage2.setJoint(this, 2);

            RulePage TorsorsPg2 = m_joint.CreateRulePage();
            TorsorsPg2.title = 88161;
            TorsorsPg2.hWnd = m_TorsorsPage2.Handle.ToInt32();
            pagesRet.Add(TorsorsPg2);
        }

        /// <summary>
        /// Creates the settings page. The same prompt id serves as both the sheet prompt and the
        /// page title.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage SettingsPg = m_joint.CreateRulePage();
            SettingsPg.title = 88140;
            SettingsPg.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(SettingsPg);
        }

        /// <summary>
        /// The host supplies the rule page, and only its window handle is set here. The dialog is
        /// kept so that FreeUserTorsorsPage can dispose it.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        /// <summary>
        /// Import is not offered, so no joint is imported.
        /// </summary>
        public eJointStatus ImportJoint()
        {
            return eJointStatus.kJStatusNone;
        }

        /// <summary>
        /// Presizing is not offered, as GetProcessingModes also reports.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kJStatusNone;
        }

        //
        // The entry point for calculations
        //

        /// <summary>
        /// Calculation of the joint
        /// </summary>
        /// <returns>Result of the joint check</returns>
        public eJointStatus CheckJoint()
        {
            // kJStatusNone is what the host receives when the joint has too few inputs to be
            // checked.
            eJointStatus status = eJointStatus.kJStatusNone;

            // A joint with fewer than three input objects (column plus two braces) is not checked.
            // It returns no calculation, and no report is written.
            if (m_joint.InputObjects.Count < 3)
            {
                return status;
            }

            // From here on the result starts as jsCheck and each check's status is OR-ed into it.
            // A warning from any check in any load case therefore stays in the final value.
            status = eJointStatus.jsCheck;
            JointDesignReport Report = new JointDesignReport( new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["DoubleGusset_ReportTitle"];
            bool bShowLoadCaseName;
            // Must run before everything below. It fills the load-case arrays, sizes the column
            // force arrays and builds the materials that every later step reads.
            setDefaultValues(true, out bShowLoadCaseName);
            JointFillerData fillerData = new JointFillerData();
            // Fills the local JointFillerData through ref, so the struct passed to the helpers
            // below holds the joint parameters.
            readFillerData(ref fillerData);
            // Assigned here so that GenericString is set before its first use a few lines below.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["DoubleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);
            // The column and brace labels are given in input-object order, each brace label
            // carrying its number 1 or 2.
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(40102), AstCrtlDb.Instance.readUPS_PRP(81385) + " 1", AstCrtlDb.Instance.readUPS_PRP(81385) + " 2" });
            EC3Utils.addForcesAtEdges();
            // Load cases are listed for brace 1 and then for brace 2, each from its own arrays.
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1, m_sCaseName1);
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2, m_sCaseName2);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);

            // Joint pictures are added in the detailed report format read by setDefaultValues.
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3DoubleGusset_NSAModule");

            RectangularBoltPattern BoltPattern1;
            RectangularBoltPattern BoltPattern2;
            // Empty patterns with diameter 16 give both column patterns a value before the branch
            // below. The column pattern methods replace them through their out parameters when
            // that branch runs.
            RectangularBoltPattern BoltPatternOnColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
            RectangularBoltPattern BoltPatternOnColumn_EndPl = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
            // A brace with zero lines or zero columns gets an empty pattern. The loop below reads
            // such a pattern as unbolted through its nv and nh counts.
            getBoltPattern(fillerData, out BoltPattern1, 1);
            getBoltPattern(fillerData, out BoltPattern2, 2);

            IPoint3d ptExteriorGusset1, ptExteriorGusset2;
            double dWeldLengthTop1, dWeldLengthBottom1, dEdgeDistTop1, dEdgeDistBottom1, dDistBtwBeams1;
            // Besides the weld lengths and edge distances, this yields the exterior gusset point
            // of the brace. The gusset length and all column-side geometry are derived from the
            // two exterior points.
            ComputeWeldData4Bracing(fillerData, BoltPattern1, 1,
                out dWeldLengthTop1, out dWeldLengthBottom1,
                out dEdgeDistTop1, out dEdgeDistBottom1, out dDistBtwBeams1, out ptExteriorGusset1);
            double dWeldLengthTop2, dWeldLengthBottom2, dEdgeDistTop2, dEdgeDistBottom2, dDistBtwBeams2;
            ComputeWeldData4Bracing(fillerData, BoltPattern2, 2,
                out dWeldLengthTop2, out dWeldLengthBottom2,
                out dEdgeDistTop2, out dEdgeDistBottom2, out dDistBtwBeams2, out ptExteriorGusset2);

            // Calcul longueur de la fourrure gousset
            m_dGussetLengthAtColumn = ptExteriorGusset1.DistanceTo(ptExteriorGusset2)
                - fillerData.dProjection5 - fillerData.dProjection6;

            // These offsets stay zero unless a column bolt pattern is computed below.
            double dLeftOffset = 0.0, dRightOffset = 0.0;
            double dLeftOffset_EndPl = 0.0, dRightOffset_EndPl = 0.0;
            // Bolted column connections (types 2 and 3) and the bolted end plate (2) need column
            // bolt patterns, and the force decomposition happens inside those pattern methods.
            // Otherwise the forces are resolved for a welded gusset, with the gusset midpoint as
            // the lever-arm reference.
            if (fillerData.nBGConnectionType == 2 || fillerData.nBGConnectionType == 3 || fillerData.nCreateEndPlatePg9 == 2)
            {
                getBoltPatternOnColumn_BoltedConnection(fillerData, ptExteriorGusset1, ptExteriorGusset2,
                    out BoltPatternOnColumn, out dLeftOffset, out dRightOffset);
                // The end plate method runs after the bolted one and rewrites the column forces.
                // With an end plate, its decomposition, based on the end plate bolt rows, is the
                // one the checks see.
                if (fillerData.nCreateEndPlatePg9 != 0)
                    getBoltPatternOnColumn_EndPlateConnection(fillerData, ptExteriorGusset1,
                        ptExteriorGusset2, out BoltPatternOnColumn_EndPl,
                        out dLeftOffset_EndPl, out dRightOffset_EndPl);
            }
            else
            {
                // Fills m_dfMc, m_dfNc and m_dfVc for every paired load case without building a
                // bolt pattern.
                computeForcesForWeldedConnection(fillerData, ptExteriorGusset1, ptExteriorGusset2);
            }

            // Load cases are paired by index between the two braces, and the extra cases on the
            // longer list are skipped. For example, 3 cases for brace 1 and 2 for brace 2 give 2
            // passes.
            for (int nTorsorsIndex = 0; nTorsorsIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nTorsorsIndex++)
            {
                // The case heading joins the two brace case names with a plus sign.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[nTorsorsIndex] + " + " + m_sCaseName2[nTorsorsIndex]));

                // Brace 1 to gusset uses a bolt check when the weld location is 0 and the pattern
                // has both rows and columns. It uses a weld check whenever a weld location is set,
                // whatever the bolt counts.
                if (fillerData.nDiagGussetWeldLocation1 == 0
                    && BoltPattern1.nv != 0
                    && BoltPattern1.nh != 0)
                    status |= checkBolts(Report, BoltPattern1, fillerData, nTorsorsIndex, 1);
                else if (fillerData.nDiagGussetWeldLocation1 != 0)
                    status |= checkWeldOnBracing(Report, BoltPattern1, fillerData, dWeldLengthTop1, dWeldLengthBottom1, dEdgeDistTop1, dEdgeDistBottom1, nTorsorsIndex, 1);

                // With neither bolts nor weld, the chapter heading that checkWeldOnBracing would
                // add is written here. The bracing and gusset checks that follow then still sit
                // under a brace 1 heading.
                if (BoltPattern1.nv == 0
                    && BoltPattern1.nh == 0
                    && fillerData.nDiagGussetWeldLocation1 == 0)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 1));
                // The bracing and gusset checks run for every brace, whatever its connection type.
                status |= checkBracing(Report, BoltPattern1, fillerData, nTorsorsIndex, 1);
                status |= checkGusset(Report, BoltPattern1, fillerData, dWeldLengthTop1, dWeldLengthBottom1, dDistBtwBeams1, nTorsorsIndex, 1);

                // Brace 2 follows the same sequence with its own pattern and weld data.
                if (fillerData.nDiagGussetWeldLocation2 == 0
                    && BoltPattern2.nv != 0
                    && BoltPattern2.nh != 0)
                    status |= checkBolts(Report, BoltPattern2, fillerData, nTorsorsIndex, 2);
                else if (fillerData.nDiagGussetWeldLocation2 != 0)
                    status |= checkWeldOnBracing(Report, BoltPattern2, fillerData, dWeldLengthTop2, dWeldLengthBottom2, dEdgeDistTop2, dEdgeDistBottom2, nTorsorsIndex, 2);

                if (BoltPattern2.nv == 0
                    && BoltPattern2.nh == 0
                    && fillerData.nDiagGussetWeldLocation2 == 0)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 2));
                status |= checkBracing(Report, BoltPattern2, fillerData, nTorsorsIndex, 2);
                status |= checkGusset(Report, BoltPattern2, fillerData, dWeldLengthTop2, dWeldLengthBottom2, dDistBtwBeams2, nTorsorsIndex, 2);

                // Column side, with at most one branch per case. A bolted end plate (2) checks its
                // bolts and the plate in shear. A welded end plate (1) checks the plate-to-column
                // welds. With no end plate, any connection type above 1 checks the column bolts
                // and the gusset at the column.
                if (fillerData.nCreateEndPlatePg9 == 2)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
                    addColumnForcesValues(Report, nTorsorsIndex);
                    status |= checkBoltsOnEndPlate(Report, BoltPatternOnColumn_EndPl, fillerData, dLeftOffset_EndPl, dRightOffset_EndPl, nTorsorsIndex);
                    status |= checkEndPlate(Report, BoltPatternOnColumn_EndPl, fillerData, nTorsorsIndex);
                }
                else if (fillerData.nCreateEndPlatePg9 == 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
                    addColumnForcesValues(Report, nTorsorsIndex);
                    status |= checkWeldOnEndPlate(Report, fillerData, nTorsorsIndex);
                }
                else if (fillerData.nBGConnectionType > 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
                    addColumnForcesValues(Report, nTorsorsIndex);
                    status |= checkBoltsOnColumn(Report, BoltPatternOnColumn, fillerData,
                        dLeftOffset, dRightOffset, nTorsorsIndex);
                    status |= checkGussetAtColumn(Report, BoltPatternOnColumn, fillerData, nTorsorsIndex);
                }

                // Types 1 and 3 also weld the gusset to the column or end plate. Type 3 therefore
                // gets both the bolt checks above and this weld check.
                if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
                {
                    status |= checkWeldOnGusset(Report, fillerData, nTorsorsIndex);
                }
            }

            // Capacity parameters are written from the finished report before the weld list and
            // conclusion are appended.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);
            // Appended after all cases, so the weld list gathered on load case 0 appears once.
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            // The conclusion is built from the combined status of every check and load case.
            EC3Utils.addConclusion(Report, status);
            Report.SetDisplayFormula(m_DisplayOptions);
			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);

            // Generate report
            if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            // The detailed format read in setDefaultValues picks the RTF report, and any other
            // value produces HTML. This matches the extension chosen by GetLastReportFilename.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return status;
        }

        /// <summary>
        /// Host-facing value stored and returned without any check.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        /// <summary>
        /// Hands the host the names of the joint parameters this module lists as used. The array
        /// replaces whatever pUsedParams held.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] usedParams = { "PlateThickness","Dist2Diag1","Dist2Diag2","GussetPlCentered",
                "GDDiameter","GDNoLinesDiag1","GDNoColumnsDiag1","GDNoLinesDiag2","GDNoColumnsDiag2",
			"DistBoltDiag1","IntermedDistLines1","DistBoltGusset1","EdgeDist1","IntermedDistCols1",
			"DistBoltDiag2","IntermedDistLines2","DistBoltGusset2","EdgeDist2","IntermedDistCols2",
			"Projection1","Projection4",
			"Projection5","Projection6",
			"BeamGussetWeldTh","Diag1GussetWeldTh","Diag1GussetWeldLocation","Diag1WeldLength",
			"Diag2GussetWeldTh","Diag2GussetWeldLocation","Diag2WeldLength",
			"Thickness","Stiffener",						
			"CreateEndPlatePg9",
			"WidthLayoutPg9","WidthPg9","WidthOffset1Pg9","WidthOffset2Pg9",
			"HeightLayoutPg9","HeightPg9","HeightOffset1Pg9","HeightOffset2Pg9",
			"BoltLayout","BoltsOnGaugeLine","Gauge","EdgeDistance1","EdgeDistance2","Offset1",
			"NumberOfBolts","IntermediateDistance","EdgeDistance3","EdgeDistance4","Offset2",
			"BoltsDiameter","SlottedParts","SlotDirection","SlotOffset","SlotLength",							
			"BGConnectionType","BGDiameter",
			"BoltsInGroup1Along","Dist4Gr1","BoltsInGroup2Along","Dist4Gr2",
			"BoltsPositionAlong","DistBtwGroups","DistGussetBoltAlong",
			"CreateBoltsInside","Trusquinage","NoBoltsAcross","DistBtwBoltsAcross","DistGussetBoltAcross"};
            pUsedParams = usedParams;
        }

        /// <summary>
        /// Checks the end plate welds for one load case. Top and bottom welds across the plate
        /// width are checked against |Mc| and |Nc|, then side welds along the plate height against
        /// |Vc|.
        /// </summary>
        private eJointStatus checkWeldOnEndPlate(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;
            double dWidth = 0;
            double dHeight = 0;

            // Height layouts: 0 uses the gusset length at the column and 1 the entered height. Any
            // other value uses the gusset length plus both height offsets; for example, a gusset
            // of 400 with offsets 20 and 30 gives 450.
            if (fillerData.nHeightLayoutPg9 == 0)
                dHeight = m_dGussetLengthAtColumn;
            else if (fillerData.nHeightLayoutPg9 == 1)
                dHeight = fillerData.dHeightPg9;
            else
                dHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

            double dWb = 0;
            bool bWebRotated;
            // Whether the column is turned relative to brace 1 decides if the plate sits on the
            // column's kB or its kH dimension.
            Utils.isMainBeamRotated((IBeam)(m_joint.InputObjects[0]), (IBeam)(m_joint.InputObjects[1]), out bWebRotated, true);
            if (!bWebRotated)
                dWb = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kB);
            else
                dWb = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kH);

            // Width layouts mirror the height layouts: 0 uses the column dimension, 1 the entered
            // width, and otherwise the column dimension minus both width offsets.
            if (fillerData.nWidthLayoutPg9 == 0)
                dWidth = dWb;
            else if (fillerData.nWidthLayoutPg9 == 1)
                dWidth = fillerData.dWidthPg9;
            else
                dWidth = dWb - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;

            // Check top and bottom welds around the beam
            double dWeldLength = dWidth - 2 * fillerData.dBeamGussetWeldTh;
            // The weld length loses twice the weld thickness, and the same value is passed for all
            // three lengths. For example, a width of 200 with weld 6 gives 188.
            WeldInfo Weld = new WeldInfo(1, fillerData.dBeamGussetWeldTh,
                dWeldLength, dWeldLength, dWeldLength,
                new Material[] { m_ColumnMaterial, m_EndPlateMaterial });
            WeldStrengthCheckNew WeldCheck
                = new WeldStrengthCheckNew(EC3Joints.DoubleGusset,
                    new UnitsManager(m_joint.Units), Report, m_DesignSystem, Weld);
            // A plate no wider than twice the weld thickness leaves no top and bottom weld, so
            // that check and its weld list entry are skipped.
            if (dWeldLength > 1E-6)
            {
                Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                status |= WeldCheck.CheckConditions();
                Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
                double dWeldHeightH = dHeight;
                // Forces are passed as magnitudes, so the sign of the load case does not change
                // this check.
                status |= WeldCheck.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]),
                    Math.Abs(m_dfNc[nTorsorsIndex]), dWeldHeightH);
                // The top and bottom weld is recorded once, on the first load case only.
                if(nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(11), Thickness = fillerData.dBeamGussetWeldTh });
            }

            // Check side welds
            dWeldLength = dHeight - 2 * fillerData.dBeamGussetWeldTh;
            // Side welds use the plate height reduced the same way. They are checked even when the
            // top and bottom welds were skipped.
            Weld = new WeldInfo(2, fillerData.dBeamGussetWeldTh,
                dWeldLength, dWeldLength, dWeldLength,
                new Material[] { m_ColumnMaterial, m_EndPlateMaterial });
            WeldCheck = new WeldStrengthCheckNew(EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, Weld);
            Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);
            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= WeldCheck.CheckConditions();
            Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
            // The side welds take only the column shear magnitude.
            status |= WeldCheck.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));

            return status;
        }

        /// <summary>
        /// Checks the end plate in shear against |Vc| over the total height covered by its bolt
        /// rows. Any nonzero result from Check becomes jsWarning.
        /// </summary>
        private eJointStatus checkEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status;

            double dTotalHeight = 0;
            // The row spacings, end distances included, add up to the plate height the pattern was
            // built for.
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dTotalHeight = dTotalHeight + BoltPattern.IntermedDistRows[i];

            ShearVerification Verif = new ShearVerification(EC3Joints.DoubleGusset,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, dTotalHeight, fillerData.dThicknessPg9, m_EndPlateMaterial);
            // One connected object, with the shear check made on the main direction.
            Verif.NumberOfIdenticalConnObjs = 1;
            Verif.ShearCheckingOnMain = true;

            status = Verif.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == 0 ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Checks the bolts joining the end plate to the column for one load case. Ply 0 is the end
        /// plate and ply 1 the column, each with its thickness and ultimate strength.
        /// </summary>
        private eJointStatus checkBoltsOnEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;
            double[] pldThk = new double[2];
            double[] pldFu = new double[2];
            pldThk[0] = fillerData.dThicknessPg9;
            bool bWebRotated;
            Utils.isMainBeamRotated((IBeam)(m_joint.InputObjects[0]), (IBeam)(m_joint.InputObjects[1]), out bWebRotated, true);
            // A turned column presents its kS thickness to the bolts, otherwise its kA thickness.
            if(bWebRotated)
                pldThk[1] = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kS);
            else
                pldThk[1] = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kA);
            pldFu[0] = m_EndPlateMaterial.Fu;
            pldFu[1] = m_ColumnMaterial.Fu;

            BoltStrengthCheck Verif = new BoltStrengthCheck(EC3Joints.DoubleGusset,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, pldThk, pldFu);
            // Vertical offsets are set to zero. Ply 1's horizontal offsets carry the plate
            // overhang computed along with the end plate pattern.
            Verif.BoltVerticalTopOffset[0] = 0.0;
            Verif.BoltVerticalTopOffset[1] = 0.0;
            Verif.BoltVerticalBottomOffset[0] = 0.0;
            Verif.BoltVerticalBottomOffset[1] = 0.0;
            Verif.BoltVerticalBottomOffset[2] = 0.0;
            Verif.BoltHorizontalLeftOffset[0] = 0.0;
            Verif.BoltHorizontalLeftOffset[1] = dLeftOffset;
            Verif.BoltHorizontalRightOffset[0] = 0.0;
            Verif.BoltHorizontalRightOffset[1] = dRightOffset;

            Verif.ThreadCondition = m_BoltThreadCondition;
            Verif.BoltStandard = fillerData.sBoltsStandard;
            Verif.BoltMaterial = fillerData.sBoltsMaterial;
            Verif.NumberOfIdenticalConnObjs = 1;
            Verif.SlottedHoles = fillerData.nSlottedParts;
            Verif.SlottedDirection = fillerData.nSlotDirection;
            Verif.BoltCheckingOnMain = true;
            // These settings pass the end plate bolt options and the EN standard to the bolt
            // check.
            Verif.BoltPositionForGussetJoints = 2;
            Verif.StandardEN = m_StandardEN;
            // Brace 1 of beam type F supplies its kB as the web thickness, and every other type
            // its kS.
            if (Utils.getBeamType((IBeam)(m_joint.InputObjects[1])) == "F")
                Verif.BeamWebThickness = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kB);
            else
                Verif.BeamWebThickness = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.kS);

            // The combined check gets no moment, only |Nc| and |Vc|, and a nonzero result becomes
            // jsWarning.
            status = Verif.Check(0, Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]))
                == 0 ? eJointStatus.jsCheck : eJointStatus.jsWarning;
            // The interaction of tension and shear is checked only when Nc is positive, and it
            // uses the signed values.
            if (m_dfNc[nTorsorsIndex] > 0)
                status |= Verif.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex],
                    m_dfVc[nTorsorsIndex], 0) == 0 ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Checks the weld joining the gusset to the column, or to the end plate when one is
        /// created. It uses |Mc|, |Nc| and |Vc| together.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;
            // Ply 0 is the column, or the end plate when one exists; ply 1 is the gusset plate.
            Material[] mats = new Material[2];
            if (fillerData.nCreateEndPlatePg9 == 0)
                mats[0] = m_ColumnMaterial;
            else
                mats[0] = m_EndPlateMaterial;
            mats[1] = m_PlateMaterial;
            // Two welds run along the gusset length less twice the weld thickness. For example, a
            // gusset of 400 with weld 5 gives 390.
            double dWeldHeightH = m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh;
            WeldInfo Weld = new WeldInfo(2, fillerData.dBeamGussetWeldTh, dWeldHeightH,
                dWeldHeightH, dWeldHeightH, mats);
            WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, Weld);
            // The chapter title follows the same end-plate test as the material choice above.
            if (fillerData.nCreateEndPlatePg9 == 0)
                Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
            else 
                Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= WeldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            status |= WeldCheck.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]),
                Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]));
            // Recorded once, under the column or end plate weld name matching the material chosen
            // above.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() 
                {    Name = fillerData.nCreateEndPlatePg9 == 0
                        ? AstorJointsCalculation.Instance.getWeldName(9)
                        : AstorJointsCalculation.Instance.getWeldName(10), 
                    Thickness = fillerData.dBeamGussetWeldTh });            

            return status;
        }

        /// <summary>
        /// Checks the gusset at its bolted connection to the column. A shear check across the bolt
        /// columns uses |Nc|, then an eccentric shear check along the rows uses |Vc| and keeps the
        /// sign of Vc.
        /// </summary>
        private eJointStatus checkGussetAtColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus status;

            // The row and column spacings add up to the gusset height and width covered by the
            // pattern.
            double dTotalHeight = 0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dTotalHeight = dTotalHeight + BoltPattern.IntermedDistRows[i];
            double dTotalWidth = 0;
            for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
                dTotalWidth = dTotalWidth + BoltPattern.IntermedDistCols[i];

            // EN1993-1-8 §3.10.3(5) (NF P22-430 : ¤3.7.4 (5))
            // Ne pas faire intervenir {Ł, Ł1 et Ł2} pour le calcul de Ł3 puisque nous avons dŽj cumul l'effort
            // tranchant lors des vŽrifications des cornires ; car si on prend en compte ce paramtre Ł3 il y a
            // double comptabilisation de l'effort V
            ShearVerification VerifV = new ShearVerification(EC3Joints.SingleGusset,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, dTotalWidth, fillerData.dPlateThickness, m_PlateMaterial);
            // The SingleGusset joint type is passed here, with one connected object.
            VerifV.NumberOfIdenticalConnObjs = 1;
            VerifV.ShearCheckingOnMain = true;
            // The first check runs on the other direction, using the total width given to the
            // constructor.
            status = VerifV.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == 0
                ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            // La dcomposition de l'effort N en V et M.e peut tre incrimine dans les deux 
            // sens : Selon Axe principal `M' ou Selon Axe principal `N'
            // Il faut toujours veiller  vrifier la composante de l'effort V selon les deux axes 
            VerifV.ObjectHeight = dTotalHeight;
            VerifV.ShearCheckingOnMain = false;
            VerifV.IsEccentric = true;
            VerifV.PositiveSignOfV = m_dfVc[nTorsorsIndex] > 0;
            status |= VerifV.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == 0
                ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Checks the bolts joining the gusset directly to the column for one load case. Ply 0 is
        /// the gusset plate and ply 1 the column's kS thickness. Bolt standard and material come
        /// from the column-side bolt settings, which readFillerData reads only for connection types
        /// above 1.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;
            double[] pldThk = new double[2];
            double[] pldFu = new double[2];

            double dTotalHeight = 0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dTotalHeight = dTotalHeight + BoltPattern.IntermedDistRows[i];

            pldThk[0] = fillerData.dPlateThickness;
            pldThk[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kS);
            pldFu[0] = m_PlateMaterial.Fu;
            pldFu[1] = m_ColumnMaterial.Fu;

            BoltStrengthCheck CheckBoltOnColumn = new BoltStrengthCheck(EC3Joints.DoubleGusset,
                new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, pldThk, pldFu);
            // Only ply 1's left horizontal offset is set, from the value returned by the bolted
            // pattern method.
            CheckBoltOnColumn.BoltHorizontalLeftOffset[0] = 0.0;
            CheckBoltOnColumn.BoltHorizontalLeftOffset[1] = dLeftOffset;

            CheckBoltOnColumn.ThreadCondition = m_BoltThreadCondition;
            CheckBoltOnColumn.BoltStandard = fillerData.sBGBoltsStandard;
            CheckBoltOnColumn.BoltMaterial = fillerData.sBGBoltsMaterial;
            CheckBoltOnColumn.NumberOfIdenticalConnObjs = 1;
            // Position value 1 marks this pattern as the column-side one; the brace bolts use 0
            // and the end plate bolts 2.
            CheckBoltOnColumn.BoltPositionForGussetJoints = 1;
            CheckBoltOnColumn.StandardEN = m_StandardEN;

            // All three column forces go in as magnitudes.
            status = CheckBoltOnColumn.Check(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == 0
                ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Checks the gusset plate for one brace and load case. Buckling data is added when that
        /// brace's axial force is negative.
        /// </summary>
        private eJointStatus checkGusset(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dWeldLengthTop, double dWeldLengthBottom, double dDistBtwBeams, int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;
            // Brace 1 is input 1, and brace 2 is the last input.
            int nStiffObjectIndex = nDiagIndex == 1 ? nDiagIndex : ((IAstObjectsArr)m_joint.InputObjects).Count - 1;

            // The row order is reversed for GussetStrengthCheck and reversed back before
            // returning. The same pattern object is reused by later checks and load cases, so an
            // exception in between would leave it reversed.
            Array.Reverse(BoltPattern.IntermedDistRows);

            GussetStrengthCheck GussetCheck = new GussetStrengthCheck(
                EC3Joints.DoubleGusset, eCheckType.kOnGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, m_PlateMaterial, fillerData.dPlateThickness);
            // Two identical plates count only when GussetPlCentered is 2.
            GussetCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == 2) ? 2 : 1;
            GussetCheck.DistBtwMembers = dDistBtwBeams;
            // This branch runs when nh is zero. It sets the mean of the top and bottom weld
            // lengths (150 and 170 give 160) and the brace kH at the gusset, or kB when the brace
            // is turned.
            if (BoltPattern.nh == 0 || BoltPattern.nh == 0)
            {
                GussetCheck.WeldLength = (dWeldLengthTop + dWeldLengthBottom) / 2;
                bool bWebRotated;
                Utils.isMainBeamRotated((IBeam)(m_joint.InputObjects[nStiffObjectIndex]), (IBeam)(m_joint.InputObjects[0]), out bWebRotated, true);
                if (!bWebRotated)
                    GussetCheck.BracingHeightAtGusset = ((IBeam)(m_joint.InputObjects[nStiffObjectIndex])).getProfType().getGeometricalData(eProfCommonData.kH);
                else
                    GussetCheck.BracingHeightAtGusset = ((IBeam)(m_joint.InputObjects[nStiffObjectIndex])).getProfType().getGeometricalData(eProfCommonData.kB);
            }

            // An axial force below -1E-6 adds buckling data. Positive or near-zero forces skip it.
            if (((nDiagIndex == 1) && (m_dfN1[nTorsorsIndex] < -1E-6))
                || ((nDiagIndex == 2) && (m_dfN2[nTorsorsIndex] < -1E-6)))
            {
                double dLeftStiffenerWidth = 0;
                double dRightStiffenerWidth = 0;
                // Stiffener widths are zero when no stiffener is set.
                getStiffenerWidth(fillerData, nDiagIndex, out dLeftStiffenerWidth, out dRightStiffenerWidth);

                bool webIsRotated;
                Utils.isMainBeamRotated((IBeam)(m_joint.InputObjects[0]), (IBeam)(m_joint.InputObjects[1]), out webIsRotated, true);

                // With the column turned, its kA is subtracted from each stiffener width, floored
                // at zero. For example, a width of 60 with kA 12 gives 48, and a width of 8 gives
                // 0.
                if (webIsRotated)
                {
                    double dprojection = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kA);
                    dLeftStiffenerWidth = Math.Max(0, dLeftStiffenerWidth - dprojection);
                    dRightStiffenerWidth = Math.Max(0, dRightStiffenerWidth - dprojection);
                }
                double dbucklingA;
                // The buckling height from getBucklingHeight goes into
                // getGyrationRadiusAndBucklingArea with the plate and stiffener sizes. The
                // buckling area comes back through the out argument.
                GussetCheck.GyrationRadius = Utils.getGyrationRadiusAndBucklingArea(getBucklingHeight(fillerData, BoltPattern, GussetCheck.DistBtwMembers, GussetCheck.WeldLength, GussetCheck.BracingHeightAtGusset), fillerData.dPlateThickness, dLeftStiffenerWidth, dRightStiffenerWidth, fillerData.dStiffThickness, out dbucklingA);
                GussetCheck.BucklingArea = dbucklingA;
            }

            // The signed axial force of the brace is passed to the check.
            if (nDiagIndex == 1)
                status = GussetCheck.Check(m_dfN1[nTorsorsIndex]) == 0
                    ? eJointStatus.jsCheck : eJointStatus.jsWarning;
            else
                status = GussetCheck.Check(m_dfN2[nTorsorsIndex]) == 0
                    ? eJointStatus.jsCheck : eJointStatus.jsWarning;
            Array.Reverse(BoltPattern.IntermedDistRows);
            return status;
        }

        /// <summary>
        /// Checks the brace member at its connection for one load case, using that brace's signed
        /// axial force.
        /// </summary>
        private eJointStatus checkBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;

            IBeam BracingElement;
            if (nDiagIndex == 1)
                BracingElement = (IBeam)m_joint.InputObjects[1];
            else
                BracingElement = (IBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];
            bool iswebRotated;
            Utils.isMainBeamRotated(BracingElement, (IBeam)m_joint.InputObjects[0],
                out iswebRotated, true);
            ProfileData pldata = new ProfileData(BracingElement);
            BracingStrengthCheck StrengCheck = new BracingStrengthCheck(
                EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, pldata, m_DiagonalMaterial[nDiagIndex - 1]);
            // Identical connected objects are counted as (input count - 1) / 2 with integer
            // division. For example, 3 inputs give 1 and 5 inputs give 2.
            StrengCheck.NumberOfIdenticalConnObjs = (((IAstObjectsArr)m_joint.InputObjects).Count - 1) / 2;
            // A brace that is not turned presents its web thickness tw and depth H at the gusset.
            // A turned one presents its flange thickness tf and width W.
            if (!iswebRotated)
            {
                StrengCheck.BracingThicknessAtGusset = pldata.tw;
                StrengCheck.BracingHeightAtGusset = pldata.H;
            }
            else
            {
                StrengCheck.BracingThicknessAtGusset = pldata.tf;
                StrengCheck.BracingHeightAtGusset = pldata.W;
            }
            if (nDiagIndex == 1)
                status = StrengCheck.Check(m_dfN1[nTorsorsIndex]) == 0
                    ? eJointStatus.jsCheck : eJointStatus.jsWarning;
            else
                status = StrengCheck.Check(m_dfN2[nTorsorsIndex]) == 0
                    ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Checks the weld between one brace and the gusset for one load case, and records its
        /// thickness once.
        /// </summary>
        private eJointStatus checkWeldOnBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dWeldLengthTop, double dWeldLengthBottom, double dEdgeDistTop, double dEdgeDistBottom, int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;

            double dStiffenerThickness = 0;
            bool bSeparateWebAndFlange = true;

            ((IStraightBeam)m_joint.InputObjects[nDiagIndex]).getProfType();
            // Web and flange welds are combined only for beam type W or GussetPlCentered 1. In
            // that case the second weld entry below is filled.
            bSeparateWebAndFlange = (Utils.getBeamType((IBeam)(m_joint.InputObjects[nDiagIndex])) != "W") && !(fillerData.nGussetPlCentered == 1);

            if (nDiagIndex == 1)
                dStiffenerThickness = fillerData.dDiagGussetWeldTh1;
            else
                dStiffenerThickness = fillerData.dDiagGussetWeldTh2;
            // With GussetPlCentered 1 the weld lengths are doubled before the end reduction. For
            // example, 150 with thickness 5 becomes 300 - 10 = 290.
            if (fillerData.nGussetPlCentered == 1)
            {
                dWeldLengthTop *= 2;
                dWeldLengthBottom *= 2;
            }
                
            // Each weld loses twice its weld thickness.
            dWeldLengthTop -= 2 * dStiffenerThickness;
            dWeldLengthBottom -= 2 * dStiffenerThickness;

            int nCombiCase = 1;
            int nCombineValue = -1;
            // Scans the created objects for the first one whose role is Weld. If IsCombiWelding
            // returns anything but -1, the weld case becomes 2; with no such object it stays 1.
            for (int i = 0; i < ((IAstObjectsArr)m_joint.CreatedObjects).Count; i++)
            {
                if (((IRole)((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString() == "Weld")
                {
                    nCombineValue = ((IWeld)(((IAstObjectsArr)m_joint.CreatedObjects)[i])).IsCombiWelding();
                    break;
                }
            }

            if (nCombineValue != -1)
                nCombiCase = 2;

            // The shorter length is passed twice and the longer once, with the brace and plate
            // materials.
            WeldInfo Weld = new WeldInfo(nCombiCase, dStiffenerThickness,
                Math.Min(dWeldLengthTop, dWeldLengthBottom), 
                Math.Min(dWeldLengthTop, dWeldLengthBottom),
                Math.Max(dWeldLengthTop, dWeldLengthBottom),
                new Material[] { m_DiagonalMaterial[nDiagIndex - 1], m_PlateMaterial });
            WeldStrengthCheckNew WeldCheck
                = new WeldStrengthCheckNew(EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units),
                    Report, m_DesignSystem, Weld);
            // Any centered setting counts two identical welds.
            WeldCheck.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered >= 1) ? 2 : 1;

            Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], nDiagIndex));
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= WeldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Index 0 holds the top weld. Index 1 stays zero unless web and flange welds are
            // combined.
            double[] EdgeDistance = new double[2];
            double[] WeldLength = new double[2];
            double[] StiffThicknessArray = new double[2];
            EdgeDistance[0] = dEdgeDistTop;
            WeldLength[0] = dWeldLengthTop;
            StiffThicknessArray[0] = dStiffenerThickness;
            if (!bSeparateWebAndFlange)
            {
                EdgeDistance[1] = dEdgeDistBottom;
                WeldLength[1] = dWeldLengthBottom;
                StiffThicknessArray[1] = dStiffenerThickness;
            }

            // The brace force magnitude and the brace height measured at the gusset drive formula
            // 10.
            if (nDiagIndex == 1)
                status |= WeldCheck.CheckWeldFormula10(Math.Abs(m_dfN1[nTorsorsIndex]), StiffThicknessArray, WeldLength, EdgeDistance, new int[] { nCombiCase, nCombiCase }, m_dDiag1HeightAtGusset);
            else
                status |= WeldCheck.CheckWeldFormula10(Math.Abs(m_dfN2[nTorsorsIndex]), StiffThicknessArray, WeldLength, EdgeDistance, new int[] { nCombiCase, nCombiCase }, m_dDiag2HeightAtGusset);

            // The brace number is put into the weld name, so the two braces get separate entries.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = GenericString.Format(AstorJointsCalculation.Instance.getWeldName(8), nDiagIndex), Thickness = dStiffenerThickness });

            return status;
        }

        /// <summary>
        /// Checks the bolts joining one brace to the gusset, using only the magnitude of that
        /// brace's axial force, with no moment or shear.
        /// </summary>
        private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus status = eJointStatus.jsCheck;

            double[] pldThk = new double[2];
            double[] pldFu = new double[2];
            pldThk[0] = fillerData.dPlateThickness;
            // Brace 1 is input 1, and brace 2 is the last input.
            int nProfObjectIndex = 1;
            if (nDiagIndex == 2)
                nProfObjectIndex = ((IAstObjectsArr)m_joint.InputObjects).Count - 1;
            bool bWebRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nProfObjectIndex],
                (IBeam)m_joint.InputObjects[0], out bWebRotated, true);
            // Ply thickness of the brace: not turned, type F uses kB and other types kS; turned,
            // type F uses kH and other types kA.
            if (!bWebRotated)
            {
                if (Utils.getBeamType((IBeam)m_joint.InputObjects[nProfObjectIndex]) == "F")
                    pldThk[1] = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kB);
                else
                    pldThk[1] = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kS);
            }
            else
            {
                if (Utils.getBeamType((IBeam)m_joint.InputObjects[nProfObjectIndex]) == "F")
                    pldThk[1] = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kH);
                else
                    pldThk[1] = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kA);
            }
            pldFu[0] = m_PlateMaterial.Fu;
            pldFu[1] = m_DiagonalMaterial[nDiagIndex - 1].Fu;

            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, pldThk, pldFu);
            // Shear planes are the larger of (inputs - 1) / 2 and a plate count of 2 for
            // GussetPlCentered 2, else 1. For example, 3 inputs with centered 0 give 1, and 5
            // inputs give 2.
            BoltCheck.NumberOfShearPlanes = Math.Max((((IAstObjectsArr)m_joint.InputObjects).Count - 1) / 2,
                fillerData.nGussetPlCentered == 2 ? 2 : 1);
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sGDBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sGDBoltsMaterial;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.SlottedHoles = 0;
            BoltCheck.BoltCheckingOnMain = true;
            // Type F has no flange value and uses kB as web thickness; other types pass kA as
            // flange and kS as web.
            if (Utils.getBeamType((IBeam)m_joint.InputObjects[nProfObjectIndex]) == "F")
            {
                BoltCheck.SecBeamFlange = 0;
                BoltCheck.BeamWebThickness = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kB);
            }
            else
            {
                BoltCheck.SecBeamFlange = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kA);
                BoltCheck.BeamWebThickness = ((IBeam)m_joint.InputObjects[nProfObjectIndex]).getProfType().getGeometricalData(eProfCommonData.kS);
            }
            // The plate ply total doubles when two gusset plates are used.
            BoltCheck.TiSum_OnPlate = ((fillerData.nGussetPlCentered == 2) ? 2 : 1) * fillerData.dPlateThickness;
            string beamType = Utils.getBeamType((IBeam)m_joint.InputObjects[nProfObjectIndex]);
            // Beam types H and O count the brace ply twice.
            if (beamType == "H" || beamType == "O")
                BoltCheck.TiSum_OnBeam = 2 * pldThk[1];
            else
                BoltCheck.TiSum_OnBeam = pldThk[1];
            BoltCheck.BoltPositionForGussetJoints = 0;
            // The brace number is passed along; position 0 marks brace-side bolts.
            BoltCheck.BeamIndex = nDiagIndex;
            BoltCheck.StandardEN = m_StandardEN;

            if (nDiagIndex == 1)
                status = BoltCheck.Check(0, Math.Abs(m_dfN1[nTorsorsIndex]), 0)
                    == 0 ? eJointStatus.jsCheck : eJointStatus.jsWarning;
            else
                status = BoltCheck.Check(0, Math.Abs(m_dfN2[nTorsorsIndex]), 0)
                    == 0 ? eJointStatus.jsCheck : eJointStatus.jsWarning;

            return status;
        }

        /// <summary>
        /// Builds the bolt pattern between one brace and the gusset from that brace's parameters.
        /// Rows run along the brace, and columns span its depth or width.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nDiagIndex)
        {
            IBeam Column = (IBeam)m_joint.InputObjects[0];
            IBeam Brace;
            int nGDNoLines, nGDNoColumns;
            double dDistBoltDiag, dEdgeDist, dIntermedDistLines, dIntermedDistCols, dDistBoltGusset;
            if (nDiagIndex == 1)
            {
                Brace = (IBeam)m_joint.InputObjects[1];
                nGDNoLines = fillerData.nGDNoLinesDiag1;
                nGDNoColumns = fillerData.nGDNoColumnsDiag1;
                dDistBoltDiag = fillerData.dDistBoltDiag1;
                dEdgeDist = fillerData.dEdgeDist1;
                dIntermedDistLines = fillerData.dIntermedDistLines1;
                dIntermedDistCols = fillerData.dIntermedDistCols1;
                dDistBoltGusset = fillerData.dDistBoltGusset1;
            }
            else
            {
                Brace = (IBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];
                nGDNoLines = fillerData.nGDNoLinesDiag2;
                nGDNoColumns = fillerData.nGDNoColumnsDiag2;
                dDistBoltDiag = fillerData.dDistBoltDiag2;
                dEdgeDist = fillerData.dEdgeDist2;
                dIntermedDistLines = fillerData.dIntermedDistLines2;
                dIntermedDistCols = fillerData.dIntermedDistCols2;
                dDistBoltGusset = fillerData.dDistBoltGusset2;
            }

            // Zero lines or zero columns give a pattern with no spacings or holes set. Callers
            // read its nv and nh counts as unbolted.
            if (nGDNoLines != 0 && nGDNoColumns != 0)
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, nGDNoLines, nGDNoColumns, fillerData.dGDDiameter, 2);
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
                return;
            }

            // Row spacings are the end distance from the brace, then the line spacing, then the
            // distance to the gusset, so there is one more entry than lines. For example, 3 lines
            // with 40, 70 and 35 give 40, 70, 70, 35.
            BoltPattern.IntermedDistRows[0] = dDistBoltDiag;
            for (int i = 1; i < nGDNoLines; i++)
                BoltPattern.IntermedDistRows[i] = dIntermedDistLines;
            BoltPattern.IntermedDistRows[nGDNoLines] = dDistBoltGusset;

            bool bWebRotated;
            Utils.isMainBeamRotated(Brace, Column, out bWebRotated, true);
            double brw = 0;
            // A turned brace offers its kB to the columns, otherwise its kH.
            if (bWebRotated)
                brw = Brace.getProfType().getGeometricalData(eProfCommonData.kB);
            else
                brw = Brace.getProfType().getGeometricalData(eProfCommonData.kH);

            // The last column spacing is whatever is left of the brace size. For example, a size
            // of 100, edge 30 and 2 columns at 40 give 30, 40, 30.
            BoltPattern.IntermedDistCols[0] = dEdgeDist;
            for (int i = 1; i < nGDNoColumns; i++)
                BoltPattern.IntermedDistCols[i] = dIntermedDistCols;
            BoltPattern.IntermedDistCols[nGDNoColumns] = brw - dEdgeDist - (nGDNoColumns - 1) * dIntermedDistCols;

            // Holes on both lines are round, with the diameter plus the HoleTolerance setting in
            // each direction.
            double dHoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int nLineIndex = 0; nLineIndex < 2; nLineIndex++)
            {
                BoltPattern.Hole.HorizLength[nLineIndex] = fillerData.dGDDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[nLineIndex] = fillerData.dGDDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[nLineIndex] = 0;
                BoltPattern.Hole.VertOffset[nLineIndex] = 0;
            }
        }

        /// <summary>
        /// Returns the plate height used for gusset buckling. With a stiffener it is 30 √(235 /
        /// (1000 Fy)) plus the stiffener thickness; for example, Fy 0.355 gives about 24.4 plus
        /// that thickness.
        /// </summary>
        private double getBucklingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern, double dDistBtwBeams, double dWeldLength, double BracingHeightAtGusset)
        {
            // Without a stiffener, the height spreads from an edge distance at 30 degrees to both
            // sides: edge + 2 tan(30°) (distance / 2 + edge). For example, edge 40 and distance
            // 100 give 40 + 1.1547 × 90 ≈ 143.9.
            if (fillerData.nStiffener == 0)
            {
                // The second column spacing serves as the edge distance when there are more than
                // two spacings. The unbolted branch below uses the bracing height at the gusset
                // instead.
                double dEdgeDist = BoltPattern.IntermedDistCols.Length > 2 ? BoltPattern.IntermedDistCols[1] : 0;
                double dDistanceBetweenBolts = 0;
                if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
                {
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                        dDistanceBetweenBolts += BoltPattern.IntermedDistRows[i];
                }
                else
                {
                    dDistanceBetweenBolts = dWeldLength;
                    dEdgeDist = BracingHeightAtGusset;
                }
                return dEdgeDist + 2 * Math.Tan(Math.PI / 6) * (dDistBtwBeams / 2 + dEdgeDist);
            }
            else
                return 30 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) + fillerData.dStiffThickness;
        }

        /// <summary>
        /// Resolves the two brace axial forces into the column-side N, V and M for every paired
        /// load case of a welded gusset.
        /// </summary>
        private void computeForcesForWeldedConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2)
        {
            IPlane PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane PlaneM = (IPlane)new DSCGEOMCOMLib.planeClass();

            IStraightBeam Column = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam BracingFulljoint = (IStraightBeam)m_joint.InputObjects[1];
            IStraightBeam BracingFulljoint2 = (IStraightBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];

            ICS3d IntersectPoint = null, IntersectPoint2 = null;
            eBeamEnd WhichBeamEnd = default(eBeamEnd), WhichBeamEnd2 = default(eBeamEnd);
            // The outer cut system of brace 1 at the column gives the face normal (its Z axis) and
            // an origin on that face.
            BracingFulljoint.getCutOuterCS(true, (IBeam)Column, ref IntersectPoint, ref IntersectPoint2, ref WhichBeamEnd, ref WhichBeamEnd2, true);//The outer coordiante system
            IVector3d ProfileBaxis = IntersectPoint.ZAxis;
            IPoint3d ProfileBIntersectPoint = IntersectPoint.Origin;
            IVector3d ForceN = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptMidBracing1 = BracingFulljoint.PhysicalCSMid.Origin;
            IPoint3d ptMidBracing2 = BracingFulljoint2.PhysicalCSMid.Origin;

            PlaneN.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.ZAxis);
            ptMidBracing2.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptMidBracing2.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptMidBracing2.orthoProject(PlaneM);
            //the coordiante of the projected gusset bracing center on the Column(N) bracing cant be worked
            ptMidBracing1.Subtract(ptMidBracing2);

            // The lever-arm reference is the middle of the gusset, half its length from exterior
            // point 1 toward point 2.
            double dBeamToGussetLength = m_dGussetLengthAtColumn / 2;
            IPoint3d ptBracedPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IVector3d ExteriorGussetVector = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptBracedPoint.setFrom(ptExteriorGusset1);
            ExteriorGussetVector.Normalize();
            ExteriorGussetVector.Multiply(dBeamToGussetLength);
            ptBracedPoint.Add(ExteriorGussetVector);

            IPoint3d ptMidBracingCS1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracingCS2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracingCS1.setFrom(ptMidBracing1);
            ptMidBracingCS2.setFrom(ptMidBracing2);

            // Both brace midpoints are moved along their own axes onto the face plane, then
            // flattened onto the column planes with Z and Y normals. The lever arms are measured
            // between these flattened points.
            PlaneN.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.ZAxis);
            ptMidBracing1.Project(PlaneN, BracingFulljoint.PhysicalCSMid.XAxis);
            ptMidBracing2.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);
            double dBracingjoint1Length = ptBracedPoint.DistanceTo(ptMidBracing1);
            double dBracingjoint2Length = ptBracedPoint.DistanceTo(ptMidBracing2);

            // decompose the normal effort on the Column
            IPoint3d ptMidBracingCS1InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracingCS2InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracingCS1InWCS.setFrom(BracingFulljoint.PhysicalCSMid.Origin);
            ptMidBracingCS2InWCS.setFrom(BracingFulljoint2.PhysicalCSMid.Origin);
            ptMidBracingCS1InWCS.orthoProject(PlaneM);
            ptMidBracingCS2InWCS.orthoProject(PlaneM);
            // Angle between the column X axis and each brace's direction from the flattened
            // midpoint, used by Math.Sin and Math.Cos.
            double dBracingAngle1 = Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing1.Subtract(ptMidBracingCS1InWCS));
            double dBracingAngle2 = Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing2.Subtract(ptMidBracingCS2InWCS));
            // A brace at more than 90 degrees to the column axis contributes moment with the
            // opposite sign.
            int nSignB1 = dBracingAngle1 > Math.PI / 2 ? -1 : 1;
            int nSignB2 = dBracingAngle2 > Math.PI / 2 ? -1 : 1;
            // The decomposition runs over the same paired load cases as CheckJoint.
            for (int nTorsorsIndex = 0; nTorsorsIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nTorsorsIndex++)
            {
                m_dfNc[nTorsorsIndex] = m_dfN1[nTorsorsIndex]
                    * Math.Sin(dBracingAngle1) + m_dfN2[nTorsorsIndex]
                    * Math.Sin(dBracingAngle2);
                m_dfVc[nTorsorsIndex] = m_dfN1[nTorsorsIndex]
                    * Math.Cos(dBracingAngle1) + m_dfN2[nTorsorsIndex]
                    * Math.Cos(dBracingAngle2);
                // For example, N1 = 100 at 60°, N2 = -100 at 120° and both arms 200 give Nc = 86.6
                // - 86.6 = 0 and Vc = 50 + 50 = 100. The moment is Mc = 17.32 + 17.32 = 34.64,
                // with each arm divided by 1000.
                m_dfMc[nTorsorsIndex] = nSignB1 * m_dfN1[nTorsorsIndex]
                    * Math.Sin(dBracingAngle1) * dBracingjoint1Length / 1000
                    + nSignB2 * m_dfN2[nTorsorsIndex]
                    * Math.Sin(dBracingAngle2) * dBracingjoint2Length / 1000;
            }
        }

        /// <summary>
        /// Builds the end plate bolt pattern on the column with two columns of bolts. It then
        /// resolves the brace forces into the column fields, using the bolt rows' centroid as the
        /// lever-arm reference.
        /// </summary>
        private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2,
                fillerData.dBoltsDiameter, 2);
            // Zero bolts return the empty pattern with zero offsets and leave the column forces as
            // they were.
            if (fillerData.nNumberOfBolts == 0)
                return;

            double dHeight = 0;
            // Height layouts 0 to 2 match checkWeldOnEndPlate. Layout 3 builds the height from the
            // bolts: with edges 40 and 40 and 3 bolts at 80, it gives 240.
            if (fillerData.nHeightLayoutPg9 == 0)
                dHeight = m_dGussetLengthAtColumn;
            else if (fillerData.nHeightLayoutPg9 == 1)
                dHeight = fillerData.dHeightPg9;
            else if (fillerData.nHeightLayoutPg9 == 2)
                dHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
            else
                dHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;

            double rowsLength = 0;
            // Outside layout 3 the bolt group is centered, then moved by Offset2. For example, a
            // height of 300 with 3 bolts at 80 gives an end distance of 70, so offset 10 leaves
            // rows of 60, 80, 80 and a last row of 80.
            if (fillerData.nHeightLayoutPg9 != 3)
            {
                double dEG = (dHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2;
                rowsLength += (dEG - fillerData.dOffset2);
                BoltPattern.IntermedDistRows[0] = dEG - fillerData.dOffset2;

            }
            else
            {
                rowsLength += fillerData.dEdgeDistance3;
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
            }

            for (int nRowIndex = 1; nRowIndex < fillerData.nNumberOfBolts; nRowIndex++)
            {
                rowsLength += (double)fillerData.dIntermediateDistance;
                BoltPattern.IntermedDistRows[nRowIndex] = fillerData.dIntermediateDistance;
            }
            // The last spacing closes the rows to the full height.
            BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dHeight - rowsLength;

            bool bWebRotated = false;
            double dWb = 0;
            // A turned column offers its kH as the plate's support width, otherwise its kB.
            Utils.isMainBeamRotated((IBeam)(m_joint.InputObjects[0]), (IBeam)(m_joint.InputObjects[1]),
                out bWebRotated, true);
            if (!bWebRotated)
                dWb = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kB);
            else
                dWb = ((IBeam)(m_joint.InputObjects[0])).getProfType().getGeometricalData(eProfCommonData.kH);

            double dWidth = 0;
            double dEG2 = 0;
            // The gauge comes from the column's gauge lines when BoltsOnGaugeLine is 1, else from
            // the entered Gauge.
            if (fillerData.nBoltsOnGaugeLine == 1)
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dEG2, false);
            else
                dEG2 = fillerData.dGauge;
            // For layout 0, a column width of 200, gauge 100 and Offset1 10 give columns of 60,
            // 100, 40.
            if (fillerData.nWidthLayoutPg9 == 0)
            {
                dWidth = dWb;
                BoltPattern.IntermedDistCols[0] = (dWidth - dEG2) / 2 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dEG2;
                BoltPattern.IntermedDistCols[2] = (dWidth - dEG2) / 2 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 1)
            {
                // An entered width overhangs the column equally on both sides. For example, 250 on
                // a 200 column gives offsets of 25 and 25.
                dWidth = fillerData.dWidthPg9;
                dLeftOffset = (dWidth - dWb) / 2;
                dRightOffset = dLeftOffset;
                BoltPattern.IntermedDistCols[0] = (dWidth - dEG2) / 2 + fillerData.dOffset1;
                BoltPattern.IntermedDistCols[1] = dEG2;
                BoltPattern.IntermedDistCols[2] = (dWidth - dEG2) / 2 - fillerData.dOffset1;
            }
            else if (fillerData.nWidthLayoutPg9 == 2)
            {
                // Width offsets narrow the plate, so they enter as negative overhangs.
                dWidth = dWb - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
                dLeftOffset = -fillerData.dWidthOffset1Pg9;
                dRightOffset = -fillerData.dWidthOffset2Pg9;
                // BoltLayout 1 centers the gauge on the reduced width. Other layouts keep the
                // bolts centered on the full column width.
                if (fillerData.nBoltLayout == 1)
                {
                    BoltPattern.IntermedDistCols[0] = (dWidth - dEG2) / 2 + fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dEG2;
                    BoltPattern.IntermedDistCols[2] = (dWidth - dEG2) / 2 - fillerData.dOffset1;
                }
                else
                {
                    BoltPattern.IntermedDistCols[0]
                        = (dWb - dEG2) / 2 - fillerData.dWidthOffset1Pg9
                            - fillerData.dOffset1;
                    BoltPattern.IntermedDistCols[1] = dEG2;
                    BoltPattern.IntermedDistCols[2]
                        = (dWb - dEG2) / 2 - fillerData.dWidthOffset2Pg9
                            + fillerData.dOffset1;
                }
            }
            else
            {
                // The plate width is the gauge plus both edge distances. For example, edges of 40
                // with gauge 100 on a 200 column give width 180 and offsets of 40 - 50 = -10.
                dWidth = dEG2 + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
                dLeftOffset = (double)fillerData.dEdgeDistance1 - (dWb - dEG2) / 2;
                dRightOffset = (double)fillerData.dEdgeDistance2 - (dWb - dEG2) / 2;
                BoltPattern.IntermedDistCols[0] = (double)fillerData.dEdgeDistance1;
                BoltPattern.IntermedDistCols[1] = dEG2;
                BoltPattern.IntermedDistCols[2] = (double)fillerData.dEdgeDistance2;
            }

            double dHoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int nLineIndex = 0; nLineIndex < 2; nLineIndex++)
            {
                if (((nLineIndex == 0) && ((fillerData.nSlottedParts == 2) || (fillerData.nSlottedParts == 3))) ||
                   ((nLineIndex == 1) && ((fillerData.nSlottedParts == 1) || (fillerData.nSlottedParts == 3))))
                {
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[nLineIndex] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[nLineIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[nLineIndex] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[nLineIndex] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[nLineIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[nLineIndex] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[nLineIndex] = 0;
                        BoltPattern.Hole.VertOffset[nLineIndex] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    // Unslotted lines get round holes of diameter plus tolerance.
                    BoltPattern.Hole.HorizLength[nLineIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[nLineIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[nLineIndex] = 0;
                    BoltPattern.Hole.VertOffset[nLineIndex] = 0;
                }
            }

            // The force decomposition below matches computeForcesForWeldedConnection except for
            // the reference point.
            IPlane PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane PlaneM = (IPlane)new DSCGEOMCOMLib.planeClass();
            IStraightBeam Column = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam BracingFulljoint = (IStraightBeam)m_joint.InputObjects[1];
            IStraightBeam BracingFulljoint2 = (IStraightBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];

            ICS3d IntersectPoint = null, IntersectPoint2 = null;
            eBeamEnd WhichBeamEnd = default(eBeamEnd), WhichBeamEnd2 = default(eBeamEnd);
            BracingFulljoint.getCutOuterCS(true, (IBeam)Column, ref IntersectPoint, ref IntersectPoint2, ref WhichBeamEnd, ref WhichBeamEnd2, true);
            //The outer coordiante system
            IVector3d ProfileBaxis = IntersectPoint.ZAxis;
            IPoint3d ProfileBIntersectPoint = IntersectPoint.Origin;
            ILine3d LineN = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            LineN.CreateFromVectorAndPoint(ProfileBIntersectPoint, ProfileBaxis);
            IVector3d ForceN = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptMidBracing1 = BracingFulljoint.PhysicalCSMid.Origin;
            IPoint3d ptMidBracing2 = BracingFulljoint2.PhysicalCSMid.Origin;

            PlaneN.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.ZAxis);
            ptMidBracing2.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptMidBracing2.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptMidBracing2.orthoProject(PlaneM);

            //the coordiante of the projected gusset bracing center on the Column(N) bracing cant be worked
            ptMidBracing1.Subtract(ptMidBracing2);

            // The reference lies at the rows' centroid plus the first row distance from exterior
            // point 1. For example, rows 60, 80, 80, 80 give 80 + 60 = 140, the middle bolt.
            double dBeamToGussetLength = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            IPoint3d ptBracedPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IVector3d ExteriorGussetVector = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptBracedPoint.setFrom(ptExteriorGusset1);
            ExteriorGussetVector.Normalize();
            ExteriorGussetVector.Multiply(dBeamToGussetLength + BoltPattern.IntermedDistRows[0]);
            ptBracedPoint.Add(ExteriorGussetVector);

            IPoint3d ptMidBracingCS1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracingCS2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracingCS1.setFrom(ptMidBracing1);
            ptMidBracingCS2.setFrom(ptMidBracing2);
            PlaneN.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.ZAxis);
            ptMidBracing1.Project(PlaneN, BracingFulljoint.PhysicalCSMid.XAxis);
            ptMidBracing2.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ProfileBIntersectPoint, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);
            double dBracingjoint1Length = ptBracedPoint.DistanceTo(ptMidBracing1);
            double dBracingjoint2Length = ptBracedPoint.DistanceTo(ptMidBracing2);

            // decompose the normal effort on the Column
            IPoint3d ptMidBracingCS1InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracingCS2InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracingCS1InWCS.setFrom(BracingFulljoint.PhysicalCSMid.Origin);
            ptMidBracingCS2InWCS.setFrom(BracingFulljoint2.PhysicalCSMid.Origin);
            ptMidBracingCS1InWCS.orthoProject(PlaneM);
            ptMidBracingCS2InWCS.orthoProject(PlaneM);
            double dBracingAngle1 = (double)Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing1.Subtract(ptMidBracingCS1InWCS));
            double dBracingAngle2 = (double)Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing2.Subtract(ptMidBracingCS2InWCS));
            int nSignB1 = dBracingAngle1 > Math.PI / 2 ? -1 : 1;
            int nSignB2 = dBracingAngle2 > Math.PI / 2 ? -1 : 1;
            // Column N, V and M are computed with the same formulas as the welded case, only with
            // lever arms from the bolt centroid.
            for (int nTorsorsIndex = 0; nTorsorsIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nTorsorsIndex++)
            {
                m_dfNc[nTorsorsIndex] = m_dfN1[nTorsorsIndex]
                    * Math.Sin(dBracingAngle1) + m_dfN2[nTorsorsIndex]
                    * Math.Sin(dBracingAngle2);
                m_dfVc[nTorsorsIndex] = m_dfN1[nTorsorsIndex]
                    * Math.Cos(dBracingAngle1) + m_dfN2[nTorsorsIndex]
                    * Math.Cos(dBracingAngle2);
                m_dfMc[nTorsorsIndex] = nSignB1 * m_dfN1[nTorsorsIndex]
                    * Math.Sin(dBracingAngle1) * dBracingjoint1Length / 1000
                    + nSignB2 * m_dfN2[nTorsorsIndex] * Math.Sin(dBracingAngle2)
                    * dBracingjoint2Length / 1000;
            }
        }

        /// <summary>
        /// Builds the bolt pattern joining the gusset to the column and resolves the brace forces
        /// into the column fields.
        /// </summary>
        private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData, IPoint3d ptExteriorGusset1, IPoint3d ptExteriorGusset2, out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);

            // Types below 2 keep the placeholder and leave the forces as they were. Otherwise
            // there are group 1 plus group 2 rows and NoBoltsAcross columns, doubled when
            // CreateBoltsInside is 1.
            if (fillerData.nBGConnectionType < 2)
                return;

            // Bolt Pattern
            BoltPattern = new RectangularBoltPattern(m_DesignSystem,
                (int)fillerData.nBoltsInGroup1Along
                            + (int)fillerData.nBoltsInGroup2Along,
                fillerData.nCreateBoltsInside == 1 ? 2 * (int)fillerData.nNoBoltsAcross
                    : fillerData.nNoBoltsAcross,
                    fillerData.dBGDiameter, 2);

            IStraightBeam Column = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam BracingFulljoint = (IStraightBeam)m_joint.InputObjects[1];
            IStraightBeam BracingFulljoint2 = (IStraightBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];

            IVector3d vAxis1 = BracingFulljoint.PhysicalCSMid.XAxis;
            IVector3d vAxis2 = BracingFulljoint2.PhysicalCSMid.XAxis;
            ICS3d IntersectPoint = null, IntersectPoint2 = null;
            eBeamEnd WhichBeamEnd = default(eBeamEnd), WhichBeamEnd2 = default(eBeamEnd);
            BracingFulljoint.getCutOuterCS(true, (IBeam)Column, ref IntersectPoint, ref IntersectPoint2,
                ref WhichBeamEnd, ref WhichBeamEnd2, true);//The outer coordiante system
            IVector3d ProfileBaxis = IntersectPoint.ZAxis;
            IPoint3d ProfileBIntersectPoint = IntersectPoint.Origin;

            IPoint3d ptMidBracing1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracing2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracing1.setFrom(BracingFulljoint.PhysicalCSMid.Origin);
            ptMidBracing2.setFrom(BracingFulljoint2.PhysicalCSMid.Origin);

            IPlane PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane PlaneM = (IPlane)new DSCGEOMCOMLib.planeClass();
            // These planes pass through exterior point 1 rather than the cut origin.
            PlaneN.CreateFromPointAndNormal(ptExteriorGusset1, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ptExteriorGusset1, Column.PhysicalCSMid.ZAxis);
            ptMidBracing1.Project(PlaneN, BracingFulljoint.PhysicalCSMid.XAxis);
            ptMidBracing2.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ptExteriorGusset1, Column.PhysicalCSMid.YAxis);
            ptMidBracing1.orthoProject(PlaneM);
            ptMidBracing2.orthoProject(PlaneM);

            IPoint3d colProjectedWeb = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            // colRadius is the distance from exterior point 1 to the midpoint of the two flattened
            // brace centers, and it anchors the centered layout.
            Utils.getMiddlePoint(ptMidBracing1, ptMidBracing2, out colProjectedWeb);
            double colRadius = colProjectedWeb.DistanceTo(ptExteriorGusset1);
            double colWidth = colProjectedWeb.DistanceTo(ptExteriorGusset2);

            // Compute the Coordinate for both the bed and groups
            double dBeamToGussetLength, dEndBoltPosition;
            int nBoltIndex1, nBoltIndex2, nBoltIndex, nDistIndex;
            // Position 1 measures rows from the gusset end. For example, a gusset of 500 with end
            // distance 40, two bolts at 70, a gap of 100 and two bolts at 70 gives 40, 70, 100, 70
            // and then 220.
            if (fillerData.nBoltsPositionAlong == 1)
            {
                dBeamToGussetLength = (double)fillerData.dDistGussetBoltAlong;
                nBoltIndex = 0;
                BoltPattern.IntermedDistRows[0] = (double)fillerData.dDistGussetBoltAlong;
                for (nBoltIndex1 = 1; nBoltIndex1 < fillerData.nBoltsInGroup1Along; nBoltIndex1++)
                {
                    BoltPattern.IntermedDistRows[nBoltIndex1] = (double)fillerData.dDist4Gr1;
                    dBeamToGussetLength += (double)fillerData.dDist4Gr1;
                    nBoltIndex++;
                }
                // The gap row is written only when both groups have bolts.
                if (fillerData.nBoltsInGroup1Along > 0 && fillerData.nBoltsInGroup2Along > 0)
                {
                    BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = (double)fillerData.dDistBtwGroups;
                    dBeamToGussetLength += fillerData.dDistBtwGroups;
                    nBoltIndex++;
                }
                else if (fillerData.nBoltsInGroup1Along == 0)
                {
                    // With no group 1 bolts, the first row folds in the gap, less one group 1
                    // spacing, plus the end distance.
                    BoltPattern.IntermedDistRows[0] = (double)fillerData.dDistBtwGroups - fillerData.dDist4Gr1 + fillerData.dDistGussetBoltAlong;
                    dBeamToGussetLength = BoltPattern.IntermedDistRows[0];
                }
                for (nBoltIndex2 = 1; nBoltIndex2 < fillerData.nBoltsInGroup2Along; nBoltIndex2++)
                {
                    nBoltIndex++;
                    BoltPattern.IntermedDistRows[nBoltIndex] = fillerData.dDist4Gr2;
                    dBeamToGussetLength += (double)fillerData.dDist4Gr2;
                }
                // The last spacing closes the rows to the gusset length at the column.
                BoltPattern.IntermedDistRows[(nBoltIndex += 1)] = m_dGussetLengthAtColumn - dBeamToGussetLength;
            }
            else
            {
                nBoltIndex = 0;
                dBeamToGussetLength = 0;
                // Centered layout: group 1 starts half the gap plus its own length before
                // colRadius. For example, colRadius 250, gap 100 and two bolts at 70 give a first
                // row of 130, then 70, 100, 70 and 130.
                dEndBoltPosition = ((double)fillerData.dDistBtwGroups) / 2 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;
                if (fillerData.nBoltsInGroup1Along > 0)
                {
                    BoltPattern.IntermedDistRows[0] = (double)(colRadius - dEndBoltPosition);
                    dBeamToGussetLength = BoltPattern.IntermedDistRows[0];
                    for (nBoltIndex1 = 1; nBoltIndex1 < fillerData.nBoltsInGroup1Along; nBoltIndex1++)
                    {
                        BoltPattern.IntermedDistRows[nBoltIndex1] = fillerData.dDist4Gr1;
                        dBeamToGussetLength += (double)fillerData.dDist4Gr1;
                        nBoltIndex++;
                    }
                    if (fillerData.nBoltsInGroup2Along > 0)
                    {
                        BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
                        dBeamToGussetLength += (double)fillerData.dDistBtwGroups;
                        nBoltIndex++;
                        for (nBoltIndex2 = 1; nBoltIndex2 < fillerData.nBoltsInGroup2Along; nBoltIndex2++)
                        {
                            nBoltIndex++;
                            BoltPattern.IntermedDistRows[nBoltIndex] = fillerData.dDist4Gr2;
                            dBeamToGussetLength += (double)fillerData.dDist4Gr2;
                        }
                    }
                    BoltPattern.IntermedDistRows[(nBoltIndex += 1)] = m_dGussetLengthAtColumn - dBeamToGussetLength;
                }
                else
                {
                    // With no group 1 bolts, group 2 starts half the gap beyond colRadius.
                    BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups / 2 + colRadius;
                    dBeamToGussetLength = BoltPattern.IntermedDistRows[0];
                    for (nBoltIndex1 = 1; nBoltIndex1 < fillerData.nBoltsInGroup2Along; nBoltIndex1++)
                    {
                        nBoltIndex++;
                        BoltPattern.IntermedDistRows[nBoltIndex] = fillerData.dDist4Gr2;
                        dBeamToGussetLength += (double)fillerData.dDist4Gr2;
                    }
                    BoltPattern.IntermedDistRows[(nBoltIndex += 1)] = m_dGussetLengthAtColumn - dBeamToGussetLength;
                }
            }

            // Common settings for Bolts on the Gusset
            double dHoleTolerance = (double)AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Both hole lines use BoltsDiameter plus the tolerance, not the BGDiameter given to
            // the pattern.
            for (nDistIndex = 0; nDistIndex < 2; nDistIndex++)
            {
                BoltPattern.Hole.HorizLength[nDistIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.VertLength[nDistIndex] = fillerData.dBoltsDiameter + dHoleTolerance;
                BoltPattern.Hole.HorizOffset[nDistIndex] = 0;
                BoltPattern.Hole.VertOffset[nDistIndex] = 0;
            }

            // BoltPattern.IntermedDistCols Settings
            IVector3d yaxiscol = Column.PhysicalCSMid.YAxis;
            IVector3d zaxiscol = Column.PhysicalCSMid.ZAxis;
            IVector3d yaxisbr = BracingFulljoint.PhysicalCSMid.YAxis;
            IVector3d zaxisbr = BracingFulljoint.PhysicalCSMid.ZAxis;
            // When the column Y axis is parallel to either of brace 1's Y or Z axes, the column's
            // kH is used as its width, otherwise its kB.
            bool isparallel1 = yaxiscol.IsParallelWith(yaxisbr);
            bool isparallel2 = yaxiscol.IsParallelWith(zaxisbr);
            double wcol;

            if (isparallel1 || isparallel2)
                wcol = Column.getProfType().getGeometricalData(eProfCommonData.kH);
            else
                wcol = Column.getProfType().getGeometricalData(eProfCommonData.kB);

            double dTotalWidth, dLabel;
            // Inside bolts are placed symmetrically about the gauge. For example, a width of 300,
            // gauge 50 and 2 bolts at 40 give 60, 40, 100, 40, 60. DistGussetBoltAcross adds to
            // the first column and sets the left offset.
            if (fillerData.nCreateBoltsInside == 1)
            {
                dTotalWidth = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                dLabel = (wcol - dTotalWidth) / 2;
                dLeftOffset = -fillerData.dDistGussetBoltAcross;
                nDistIndex = 0;
                BoltPattern.IntermedDistCols[0] = dLabel + fillerData.dDistGussetBoltAcross;
                for (nBoltIndex = 1; nBoltIndex < fillerData.nNoBoltsAcross; nBoltIndex++)
                    BoltPattern.IntermedDistCols[++nDistIndex] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[++nDistIndex] = 2 * fillerData.dTrusquinage;
                for (nBoltIndex = 1; nBoltIndex < fillerData.nNoBoltsAcross; nBoltIndex++)
                    BoltPattern.IntermedDistCols[++nDistIndex] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[++nDistIndex] = dLabel;
            }
            else
            {
                // Without inside bolts, one side is laid out from the gauge, and the leftover
                // width is the last column.
                dTotalWidth = 2 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
                dLabel = (wcol - dTotalWidth) / 2;
                dLeftOffset = wcol / 2 - fillerData.dDistGussetBoltAcross;
                nDistIndex = 0;
                BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
                for (nBoltIndex = 1; nBoltIndex < fillerData.nNoBoltsAcross; nBoltIndex++)
                    BoltPattern.IntermedDistCols[++nDistIndex] = fillerData.dDistBtwBoltsAcross;
                BoltPattern.IntermedDistCols[++nDistIndex] = dLabel;
            }

            // decompose the normal effort on the Column
            IVector3d ptMid = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptMidBracing1Proj = BracingFulljoint.PhysicalCSMid.Origin;
            IPoint3d ptMidBracing2Proj = BracingFulljoint2.PhysicalCSMid.Origin;
            PlaneN.CreateFromPointAndNormal(ptMidBracing1Proj, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ptMidBracing1Proj, Column.PhysicalCSMid.ZAxis);
            ptMidBracing2Proj.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptMidBracing2Proj.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ptMidBracing1Proj, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptMidBracing2Proj.orthoProject(PlaneM);
            ptMidBracing1Proj.Subtract(ptMidBracing2Proj);

            // The bolt rows' centroid, plus the first row below, gives the lever-arm reference as
            // in the end plate case.
            double dBeamToGussetLength1 = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
            IPoint3d ptBracedPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IVector3d ExteriorGussetVector = ptExteriorGusset2.Subtract(ptExteriorGusset1);
            ptBracedPoint.setFrom(ptExteriorGusset1);
            ExteriorGussetVector.Normalize();
            ExteriorGussetVector.Multiply(dBeamToGussetLength1 + BoltPattern.IntermedDistRows[0]);
            ptBracedPoint.Add(ExteriorGussetVector);

            IPoint3d ptMidBracing1ProjCopy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracing2ProjCopy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracing1ProjCopy.setFrom(ptMidBracing1Proj);
            ptMidBracing2ProjCopy.setFrom(ptMidBracing2Proj);
            PlaneN.CreateFromPointAndNormal(ptExteriorGusset1, ProfileBaxis);
            PlaneM.CreateFromPointAndNormal(ptExteriorGusset1, Column.PhysicalCSMid.ZAxis);
            ptMidBracing1Proj.Project(PlaneN, BracingFulljoint.PhysicalCSMid.XAxis);
            ptMidBracing2Proj.Project(PlaneN, BracingFulljoint2.PhysicalCSMid.XAxis);
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1Proj.orthoProject(PlaneM);
            ptMidBracing2Proj.orthoProject(PlaneM);
            PlaneM.CreateFromPointAndNormal(ptExteriorGusset1, Column.PhysicalCSMid.YAxis);//the normal Y axis of the column profiles
            ptBracedPoint.orthoProject(PlaneM);
            ptMidBracing1Proj.orthoProject(PlaneM);
            ptMidBracing2Proj.orthoProject(PlaneM);
            double dBracingjoint1Length = ptBracedPoint.DistanceTo(ptMidBracing1Proj);
            double dBracingjoint2Length = ptBracedPoint.DistanceTo(ptMidBracing2Proj);

            IPoint3d ptMidBracingCS1InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d ptMidBracingCS2InWCS = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptMidBracingCS1InWCS.setFrom(BracingFulljoint.PhysicalCSMid.Origin);
            ptMidBracingCS2InWCS.setFrom(BracingFulljoint2.PhysicalCSMid.Origin);
            ptMidBracingCS1InWCS.orthoProject(PlaneM);
            ptMidBracingCS2InWCS.orthoProject(PlaneM);
            double dBracingAngle1 = Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing1Proj.Subtract(ptMidBracingCS1InWCS));
            double dBracingAngle2 = Column.PhysicalCSMid.XAxis.GetAngle(ptMidBracing2Proj.Subtract(ptMidBracingCS2InWCS));
            int nSignB1 = dBracingAngle1 > Math.PI / 2 ? -1 : 1;
            int nSignB2 = dBracingAngle2 > Math.PI / 2 ? -1 : 1;
            // Column N, V and M are computed with the same formulas as the other two
            // decompositions.
            for (int nTorsorsIndex = 0; nTorsorsIndex < Math.Min(m_sCaseName1.Length, m_sCaseName2.Length); nTorsorsIndex++)
            {
                m_dfNc[nTorsorsIndex] = m_dfN1[nTorsorsIndex] * Math.Sin(dBracingAngle1) + m_dfN2[nTorsorsIndex] * Math.Sin(dBracingAngle2);
                m_dfVc[nTorsorsIndex] = m_dfN1[nTorsorsIndex] * Math.Cos(dBracingAngle1) + m_dfN2[nTorsorsIndex] * Math.Cos(dBracingAngle2);
                m_dfMc[nTorsorsIndex] = nSignB1 * m_dfN1[nTorsorsIndex] * Math.Sin(dBracingAngle1) * dBracingjoint1Length / 1000
                                      + nSignB2 * m_dfN2[nTorsorsIndex] * Math.Sin(dBracingAngle2) * dBracingjoint2Length / 1000;
            }
        }

        /// <summary>
        /// Finds where one brace meets the gusset and derives the weld lengths, edge distances, the
        /// gap to the column face and the exterior gusset point.
        /// </summary>
        private void ComputeWeldData4Bracing(JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nDiagIndex, out double dWeldLengthTop, out double dWeldLengthBottom, out double dEdgeDistTop, out double dEdgeDistBottom, out double dDistBtwBeams, out IPoint3d ptExteriorGusset)
        {
            dWeldLengthTop = 0;
            dWeldLengthBottom = 0;
            dEdgeDistTop = 0;
            dEdgeDistBottom = 0;
            dDistBtwBeams = 0;
            // Outputs start at zero and a fresh point. The early returns below leave them this
            // way, which would give a gusset length derived from unplaced points.
            ptExteriorGusset = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IStraightBeam Column = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam Bracing;
            if (1 == nDiagIndex)
                Bracing = (IStraightBeam)m_joint.InputObjects[1];
            else
                Bracing = (IStraightBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];
            IPoint3d ptBracingCenter = Bracing.PhysicalCSMid.Origin;
            IVector3d ws1 = Bracing.PhysicalCSMid.XAxis;
            ICS3d IntersectPoint = null, IntersectPoint2 = null;
            eBeamEnd WhichBeamEnd = default(eBeamEnd), WhichBeamEnd2 = default(eBeamEnd);
            Bracing.getCutOuterCS(true, (IBeam)Column, ref IntersectPoint, ref IntersectPoint2, ref WhichBeamEnd, ref WhichBeamEnd2, true);//The outer coordiante system
            IVector3d ProfileBaxis = IntersectPoint.ZAxis;
            IPoint3d ProfileBIntersectPoint = IntersectPoint.Origin;
            // The brace direction is reversed when its start end is at the column, so it points
            // away from the joint.
            if (WhichBeamEnd == eBeamEnd.kBeamEnd_START)
                ws1.Multiply(-1);
            IPlane PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            bool bWebRotated;
            Utils.isMainBeamRotated(Bracing, Column, out bWebRotated, true);
            IVector3d webaxis;
            IVector3d flangeaxis;
            // The web and flange axes swap when the brace is turned relative to the column.
            if (!bWebRotated)
            {
                webaxis = Bracing.PhysicalCSMid.ZAxis;
                flangeaxis = Bracing.PhysicalCSMid.YAxis;
            }
            else
            {
                webaxis = Bracing.PhysicalCSMid.YAxis;
                flangeaxis = Bracing.PhysicalCSMid.ZAxis;
            }
            IPoint3d ptBracedPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptBracedPoint.setFrom(ProfileBIntersectPoint);
            IPlane PlaneN2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            //The normal of the face of the Column
            ProfileBaxis.Normalize();
            //dDist2Diag1 is the distance of the diagnoal 1 to the column
            if (1 == nDiagIndex && 1E-6 < Math.Abs(fillerData.dDist2Diag1))
                ProfileBaxis.Multiply(-fillerData.dDist2Diag1);
            else if (2 == nDiagIndex && 1E-6 < Math.Abs(fillerData.dDist2Diag2))
                ProfileBaxis.Multiply(-fillerData.dDist2Diag2);
            // The start point is moved off the face by Dist2Diag. The normal is then reversed and
            // made unit length again for the planes built later.
            ptBracedPoint.Add(ProfileBaxis);
            ProfileBaxis.Multiply(-1);
            ProfileBaxis.Normalize();
            PlaneN2.CreateFromPointAndNormal(Bracing.PhysicalCSMid.Origin, ws1);

            IPoint3d p1, p2, p3, p4;
            IVector3d vNormal;
            // Four edge midpoints of the brace profile are flattened onto the plane through the
            // brace center across its axis.
            Bracing.getRefAxisWCS(eProfRefAxis.kMID_LEFT, out p1, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kMID_RIGHT, out p2, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kTOP_MID, out p3, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kBOTTOM_MID, out p4, out vNormal);
            p1.orthoProject(PlaneN2);
            p2.orthoProject(PlaneN2);
            p3.orthoProject(PlaneN2);
            p4.orthoProject(PlaneN2);

            PlaneN2.CreateFromPointAndNormal(ptBracedPoint, ProfileBaxis);
            IPoint3d pt1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt3 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt4 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            pt1.setFrom(p1);
            pt1.Project(PlaneN2, ws1);
            pt2.setFrom(p2);
            pt2.Project(PlaneN2, ws1);
            pt3.setFrom(p3);
            pt3.Project(PlaneN2, ws1);
            pt4.setFrom(p4);
            pt4.Project(PlaneN2, ws1);

            // Keeps the edge point whose projection along the brace onto the shifted face plane is
            // shortest, the profile edge nearest the column. The strict comparison keeps the
            // earlier point on ties.
            double dMaxDist = double.MaxValue;
            double dTemp = p1.DistanceTo(pt1);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt1;
            }
            dTemp = p2.DistanceTo(pt2);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt2;
            }
            dTemp = p3.DistanceTo(pt3);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt3;
            }
            dTemp = p4.DistanceTo(pt4);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt4;
            }

            IPoint3d absz = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d absz1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            absz1.setFrom(ptBracedPoint);
            PlaneN.CreateFromPointAndNormal(ptBracedPoint, ws1);
            ILine3d Line2 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            // The line through that edge point along the web axis crosses the brace body.
            Line2.CreateFromVectorAndPoint(ptBracedPoint, webaxis);
            IPoint3dArray ptArray;
            try
            {
                // The whole body is tried first, then the full body. Of the first and last
                // intersections, the one farther from the edge point becomes the opposite side.
                ptArray = Bracing.getAstModeler(eBodyContext.kWholeBody).intersectWithLine(Line2);
                if (0 == ptArray.Count)
                    ptArray = Bracing.getAstModeler(eBodyContext.kFullBody).intersectWithLine(Line2);
                if (ptArray.Count > 0)
                {
                    double d = ptArray[0].DistanceTo(ptBracedPoint),
                        d2 = ptArray[(int)ptArray.Count - 1].DistanceTo(ptBracedPoint);
                    if (d > d2)
                        absz.setFrom(ptArray[0]);
                    else
                        absz.setFrom(ptArray[(int)ptArray.Count - 1]);
                }
                else
                    return;
            }
            catch (Exception)
            {
                // If the modeler throws, the profile outline placed at the brace end stands in for
                // the body. The opposite side is then set at the profile's kB or kH distance from
                // the edge point.
                IProfType tempProfileTypeTheta;
                IAugPolygon3d tempAugPolygon;
                IPlane CtplaneTheta;
                IPoint3dArray ptArrayTheta;

                tempProfileTypeTheta = Bracing.getProfType();
                tempAugPolygon = tempProfileTypeTheta.getOuterAugPolygon(true, 0.0001, false, false);
                tempAugPolygon.TransformBy(Bracing.getMatSysAsXY2Sys());
                if (WhichBeamEnd == eBeamEnd.kBeamEnd_START)
                    tempAugPolygon.TransformBy(Bracing.PhysicalCSStart.Matrix3d);
                else
                    tempAugPolygon.TransformBy(Bracing.PhysicalCSEnd.Matrix3d);
                CtplaneTheta = (IPlane)new DSCGEOMCOMLib.planeClass();

                CtplaneTheta.CreateFromPointAndNormal(absz1, Bracing.PhysicalCSMid.XAxis);

                tempAugPolygon.orthoProject(CtplaneTheta);
                ptArrayTheta = tempAugPolygon.IntersectWithCurve((ICurve3d)Line2);
                if (ptArrayTheta.Count > 0)
                {
                    double dTempSine = ptArrayTheta[0].DistanceTo(ptBracedPoint),
                        dTempCosine = ptArrayTheta[(int)ptArrayTheta.Count - 1].DistanceTo(ptBracedPoint);
                    if (dTempSine > dTempCosine)
                        absz.setFrom(ptArrayTheta[0]);
                    else
                        absz.setFrom(ptArrayTheta[(int)ptArrayTheta.Count - 1]);
                }
                else
                    return;
                IVector3d vAcross = absz.Subtract(absz1);
                IVector3d ws2;
                double dProfile2Radius;
                bool isparallel1, isparallel2;

                IProfType ProfileType2;

                ws2 = Bracing.PhysicalCSMid.YAxis;
                IVector3d ptb2 = Column.PhysicalCSMid.YAxis;
                IVector3d ptb3 = Column.PhysicalCSMid.ZAxis;
                isparallel1 = ws2.IsParallelWith(ptb2);
                isparallel2 = ws2.IsParallelWith(ptb3);

                ProfileType2 = Bracing.getProfType();

                if (isparallel1 || isparallel2)
                    dProfile2Radius = ProfileType2.getGeometricalData(eProfCommonData.kB);
                else
                    dProfile2Radius = ProfileType2.getGeometricalData(eProfCommonData.kH);//the H axis of the profile

                absz.setFrom(absz1);
                vAcross.Normalize();
                vAcross.Multiply(dProfile2Radius);
                absz.Add(vAcross);
            }

            ProfileBaxis = IntersectPoint.ZAxis;
            ptBracingCenter.orthoProject(PlaneN);//Project the center of ibeam profiles on the plane

            // Edge distances run from the flattened brace center to the near edge point (top) and
            // to the opposite point (bottom).
            dEdgeDistTop = ptBracingCenter.DistanceTo(absz1);
            dEdgeDistBottom = ptBracingCenter.DistanceTo(absz);
            IPlane c_toPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            c_toPlane.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            IPoint3d pt12;
            IPoint3d ptc = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            Utils.getMiddlePoint(absz, absz1, out pt12);
            ptc.setFrom(pt12);
            ptc.Project(c_toPlane, Bracing.PhysicalCSMid.XAxis);
            // Gap to the column is measured from the midpoint of the two edge points, along the
            // brace, to the face plane.
            dDistBtwBeams = pt12.DistanceTo(ptc);
            double dWeldLength = 0;
            // With bolts, the weld length is the sum of all row spacings. Without bolts it is the
            // entered Diag1 or Diag2 weld length.
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                    dWeldLength = dWeldLength + BoltPattern.IntermedDistRows[i];
            }
            else
            {
                dWeldLength = nDiagIndex == 1 ? fillerData.dWeldLength1 : fillerData.dWeldLength2;
            }
            // The brace depth at the gusset is stored for checkWeldOnBracing.
            if (nDiagIndex == 1)
                m_dDiag1HeightAtGusset = absz1.DistanceTo(absz);
            else
                m_dDiag2HeightAtGusset = absz1.DistanceTo(absz);
            dWeldLengthTop = dWeldLength;
            dWeldLengthBottom = dWeldLength;

            IPlane c_toPlane2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            c_toPlane2.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            IVector3d vBetweenPts = absz.Subtract(ptBracedPoint);
            IVector3d vBetweenPtsNeg = ptBracedPoint.Subtract(absz);
            c_toPlane.CreateFromPointAndNormal(absz, vBetweenPts);
            absz.setFrom(ptBracingCenter);
            absz.orthoProject(c_toPlane);
            absz.orthoProject(c_toPlane2);
            ws1.Normalize();
            // The exterior point is the near edge point moved away from the column by the weld
            // length. It then moves by Projection1 or Projection4 away from the opposite edge and
            // is flattened onto the face and column planes.
            ws1.Multiply(dWeldLength);
            absz1.Add(ws1);
            if (nDiagIndex == 1 && 1E-6 < Math.Abs(fillerData.dProjection1))
            {
                vBetweenPtsNeg.Normalize();
                vBetweenPtsNeg.Multiply(fillerData.dProjection1);
                absz1.Add(vBetweenPtsNeg);
            }
            else if (nDiagIndex == 2 && 1E-6 < Math.Abs(fillerData.dProjection4))
            {
                vBetweenPtsNeg.Normalize();
                vBetweenPtsNeg.Multiply(fillerData.dProjection4);
                absz1.Add(vBetweenPtsNeg);
            }

            absz1.orthoProject(c_toPlane2);
            IPoint3d BeamMidCenter = Bracing.PhysicalCSMid.Origin;
            BeamMidCenter.Project(c_toPlane2, Bracing.PhysicalCSMid.XAxis);
            IPlane PlaneN3 = (IPlane)new DSCGEOMCOMLib.planeClass();
            PlaneN3.CreateFromPointAndNormal(Column.PhysicalCSMid.Origin, Column.PhysicalCSMid.YAxis);
            //The normal Y axis of the column profiles
            absz.orthoProject(PlaneN3);
            absz1.orthoProject(PlaneN3);
            BeamMidCenter.orthoProject(PlaneN3);
            PlaneN3.CreateFromPointAndNormal(Column.PhysicalCSMid.Origin, Column.PhysicalCSMid.ZAxis);
            absz.orthoProject(PlaneN3);
            absz1.orthoProject(PlaneN3);
            BeamMidCenter.orthoProject(PlaneN3);
            ptExteriorGusset.setFrom(absz1);

        }

        /// <summary>
        /// Returns the mean bolt position measured from the first bolt, for a spacing array with
        /// one more entry than bolts. For example, {60, 80, 80, 80} gives (80 + 160) / 3 = 80. One
        /// bolt or fewer gives 0.
        /// </summary>
        private double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            double dSumOfCoordinates = 0;
            double dCoordinate = 0;
            int nBolts = dist.Length - 1;
            if (nBolts <= 1)
                return 0;
            for (int i = 1; i < dist.Length - 1; i++)
            {
                dCoordinate += dist[i];
                dSumOfCoordinates += dCoordinate;
            }
            return dSumOfCoordinates / nBolts;
        }

        /// <summary>
        /// Measures the stiffener widths on each side of the gusset for one brace. Both are zero
        /// when no stiffener is set or the geometry cannot be resolved.
        /// </summary>
        private void getStiffenerWidth(JointFillerData fillerData, int nDiagIndex, out double dStiff1Width, out double dStiff2Width)
        {
            ICS3d p1IntersectPoint = null, p2IntersectPoint = null;
            eBeamEnd WhichBeamEnd = default(eBeamEnd), WhichBeamEnd2 = default(eBeamEnd);

            dStiff1Width = 0;
            dStiff2Width = 0;
            if (fillerData.nStiffener == 0)
                return;

            // Brace 1 is input 1, and brace 2 is the last input.
            int nStiffObjectIndex = (nDiagIndex == 1) ? nDiagIndex : ((IAstObjectsArr)m_joint.InputObjects).Count - 1;

            IStraightBeam Column = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam Bracing = (IStraightBeam)m_joint.InputObjects[nStiffObjectIndex];
            IPoint3d ptBracingCenter = Bracing.PhysicalCSMid.Origin;
            IVector3d ws1 = Bracing.PhysicalCSMid.XAxis;
            Bracing.getCutOuterCS(true, (IBeam)Column, ref p1IntersectPoint,
                ref p2IntersectPoint, ref WhichBeamEnd, ref WhichBeamEnd2, true);
            IVector3d ProfileBaxis = p1IntersectPoint.ZAxis;//The outer coordiante system
            IPoint3d ProfileBIntersectPoint = p1IntersectPoint.Origin;
            if (WhichBeamEnd == eBeamEnd.kBeamEnd_START)
                ws1.Multiply(-1);
            IPlane PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            bool bWebRotated;
            Utils.isMainBeamRotated(Bracing, Column, out bWebRotated, true);
            IVector3d webaxis;
            IVector3d flangeaxis;
            if (!bWebRotated)
            {
                webaxis = Bracing.PhysicalCSMid.ZAxis;
                flangeaxis = Bracing.PhysicalCSMid.YAxis;
            }
            else
            {
                webaxis = Bracing.PhysicalCSMid.YAxis;
                flangeaxis = Bracing.PhysicalCSMid.ZAxis;
            }
            IPoint3d ptBracedPoint = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            ptBracedPoint.setFrom(ProfileBIntersectPoint);
            IPlane PlaneN2 = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPoint3d absz = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            //The normal of the face of the Column
            ProfileBaxis.Normalize();
            //dDist2Diag1 is the distance of the diagnoal 1 to the column
            if (1 == nDiagIndex && 1E-6 < Math.Abs(fillerData.dDist2Diag1))
                ProfileBaxis.Multiply(-fillerData.dDist2Diag1);
            else if (2 == nDiagIndex && 1E-6 < Math.Abs(fillerData.dDist2Diag2))
                ProfileBaxis.Multiply(-fillerData.dDist2Diag2);
            ptBracedPoint.Add(ProfileBaxis);
            ProfileBaxis.Multiply(-1);
            ProfileBaxis.Normalize();
            PlaneN2.CreateFromPointAndNormal(Bracing.PhysicalCSMid.Origin, ws1);

            IPoint3d p1, p2, p3, p4;
            IVector3d vNormal;
            Bracing.getRefAxisWCS(eProfRefAxis.kMID_LEFT, out p1, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kMID_RIGHT, out p2, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kTOP_MID, out p3, out vNormal);
            Bracing.getRefAxisWCS(eProfRefAxis.kBOTTOM_MID, out p4, out vNormal);
            p1.orthoProject(PlaneN2);
            p2.orthoProject(PlaneN2);
            p3.orthoProject(PlaneN2);
            p4.orthoProject(PlaneN2);

            PlaneN2.CreateFromPointAndNormal(ptBracedPoint, ProfileBaxis);
            IPoint3d pt1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt3 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d pt4 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            pt1.setFrom(p1);
            pt1.Project(PlaneN2, ws1);
            pt2.setFrom(p2);
            pt2.Project(PlaneN2, ws1);
            pt3.setFrom(p3);
            pt3.Project(PlaneN2, ws1);
            pt4.setFrom(p4);
            pt4.Project(PlaneN2, ws1);

            double dMaxDist = double.MaxValue;
            double dTemp = p1.DistanceTo(pt1);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt1;
            }
            dTemp = p2.DistanceTo(pt2);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt2;
            }
            dTemp = p3.DistanceTo(pt3);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt3;
            }
            dTemp = p4.DistanceTo(pt4);
            if (dMaxDist > dTemp)
            {
                dMaxDist = dTemp;
                ptBracedPoint = pt4;
            }

            // The steps up to here find the brace edge nearest the column in the same way as
            // ComputeWeldData4Bracing.
            PlaneN.CreateFromPointAndNormal(ptBracedPoint, ws1);
            ILine3d Line2 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            Line2.CreateFromVectorAndPoint(ptBracedPoint, webaxis);
            IPoint3dArray ptArray;
            try
            {
                ptArray = Bracing.getAstModeler(eBodyContext.kWholeBody).intersectWithLine(Line2);
                if (0 == ptArray.Count)
                    ptArray = Bracing.getAstModeler(eBodyContext.kFullBody).intersectWithLine(Line2);
                if (ptArray.Count > 0)
                {
                    double d = ptArray[0].DistanceTo(ptBracedPoint),
                        d2 = ptArray[(int)ptArray.Count - 1].DistanceTo(ptBracedPoint);
                    if (d > d2)
                        absz.setFrom(ptArray[0]);
                    else
                        absz.setFrom(ptArray[(int)ptArray.Count - 1]);
                }
                else
                    return;
            }
            catch (Exception)
            {
                IProfType tempProfileType = Bracing.getProfType();
                IAugPolygon3d tempAugPolygon = tempProfileType.getOuterAugPolygon(true, 0.0001, false, false);
                tempAugPolygon.TransformBy(Bracing.getMatSysAsXY2Sys());
                if (WhichBeamEnd == eBeamEnd.kBeamEnd_START)
                    tempAugPolygon.TransformBy(Bracing.PhysicalCSStart.Matrix3d);
                else
                    tempAugPolygon.TransformBy(Bracing.PhysicalCSEnd.Matrix3d);
                IPlane CtplaneTheta = (IPlane)new DSCGEOMCOMLib.planeClass();
                CtplaneTheta.CreateFromPointAndNormal(ptBracedPoint, Bracing.PhysicalCSMid.XAxis);
                tempAugPolygon.orthoProject(CtplaneTheta);
                IPoint3dArray ptArrayTheta = tempAugPolygon.IntersectWithCurve((ICurve3d)Line2);
                if (ptArrayTheta.Count > 0)
                {
                    double d = ptArrayTheta[0].DistanceTo(ptBracedPoint),
                        d2 = ptArrayTheta[(int)ptArrayTheta.Count - 1].DistanceTo(ptBracedPoint);
                    if (d > d2)
                        absz.setFrom(ptArrayTheta[0]);
                    else
                        absz.setFrom(ptArrayTheta[(int)ptArrayTheta.Count - 1]);
                }
                else
                    return;
                IVector3d vAcross = absz.Subtract(ptBracedPoint);
                IVector3d ws2 = Bracing.PhysicalCSMid.YAxis;
                IVector3d ptb2 = Column.PhysicalCSMid.YAxis;
                IVector3d ptb3 = Column.PhysicalCSMid.ZAxis;
                bool isparallel1 = ws2.IsParallelWith(ptb2);
                bool isparallel2 = ws2.IsParallelWith(ptb3);
                IProfType ProfileType2 = Bracing.getProfType();
                double dProfileWidth;
                if (isparallel1 || isparallel2)
                    dProfileWidth = ProfileType2.getGeometricalData(eProfCommonData.kB);
                else
                    dProfileWidth = ProfileType2.getGeometricalData(eProfCommonData.kH);
                absz.setFrom(ptBracedPoint);
                vAcross.Normalize();
                vAcross.Multiply(dProfileWidth);
                absz.Add(vAcross);
            }

            ProfileBaxis = p1IntersectPoint.ZAxis;
            ptBracingCenter.orthoProject(PlaneN);
            IPlane c_toPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane PlaneAtEnd = (IPlane)new DSCGEOMCOMLib.planeClass();
            c_toPlane.CreateFromPointAndNormal(ProfileBIntersectPoint, ProfileBaxis);
            IVector3d vAlongWeb = absz.Subtract(ptBracedPoint);
            PlaneAtEnd.CreateFromPointAndNormal(absz, vAlongWeb);

            //Capture the points on both ends on the bracing 3D model by annotation
            ILine3d Line3 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            IPoint3dArray ptArrayStiff = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            if (0 == fillerData.nStiffener)
                return;
            Bracing.getCutOuterCS(true, (IBeam)Column, ref p1IntersectPoint, ref p2IntersectPoint, ref WhichBeamEnd, ref WhichBeamEnd2, true);
            IVector3d vbw = p1IntersectPoint.ZAxis;
            vbw.Multiply(-1);
            vbw.Normalize();
            IVector3d ptv1, ptv2, ptv3, vY1, vZ1;
            IPoint3d ptvs, ptBracedPoint2;
            if (eBeamEnd.kBeamEnd_END == WhichBeamEnd)
            {
                ptvs = Bracing.EndPoint;
                ptBracedPoint2 = Bracing.StartPoint;
            }
            else
            {
                ptBracedPoint2 = Bracing.EndPoint;
                ptvs = Bracing.StartPoint;
            }
            ptv2 = ptBracedPoint2.Subtract(ptvs);
            ptv2.Normalize();
            bool bIsPara = vbw.IsParallelWith(ptv2);
            // A brace parallel to the face normal has no cross direction, so the widths stay zero.
            if (!bIsPara)
                ptv3 = vbw.CrossProduct(ptv2);
            else
                return;
            ptv3.Normalize();
            ptv1 = ptv3.CrossProduct(ptv2);
            ptv1.Normalize();
            vY1 = ptv3.CrossProduct(vbw);
            vY1.Normalize();
            vZ1 = vbw.CrossProduct(vY1);
            vZ1.Normalize();
            try
            {
                Line3 = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                Line3.CreateFromVectorAndPoint(ptBracingCenter, flangeaxis);
                ptArrayStiff = Bracing.getAstModeler(eBodyContext.kMaxDetailed)
                    .intersectWithLine(Line3);
                ptv1.Multiply(-1);
                if (0 == ptArrayStiff.Count)
                    ptArrayStiff = Bracing.getAstModeler(eBodyContext.kFullBody)
                        .intersectWithLine(Line3);
                if (ptArrayStiff.Count > 0)
                {
                    // The brace body is cut along the flange axis through its center, and the
                    // points are sorted along the reversed in-plane direction.
                    Utils.SortPoints(ref ptArrayStiff, ptv1);
                    IPoint3d ptLow = ptArrayStiff[0], ptHigh = ptArrayStiff[(int)ptArrayStiff.Count - 1];
                    IPoint3d ptLowerCenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                    // A centered gusset moves the low point to the middle of the brace.
                    if (0 != fillerData.nGussetPlCentered)
                    {
                        IVector3d vBetweenPts = ptLow.Subtract(ptHigh);
                        double dDistanceToCenter = ptLow.DistanceTo(ptHigh) / 2;
                        vBetweenPts.Normalize();
                        vBetweenPts.Multiply(-dDistanceToCenter);
                        ptLow.Add(vBetweenPts);
                    }
                    // That point is carried along the brace onto a plane through the column
                    // origin. The column body is then cut across the flange axis there.
                    PlaneN.CreateFromPointAndNormal(Column.PhysicalCSMid.Origin, ProfileBaxis);
                    ptLow.Project(PlaneN, ws1);
                    ptLowerCenter.setFrom(ptLow);

                    IAstModeler ColumnModeler = Column.getAstModeler(eBodyContext.kWholeBody);
                    Line3.CreateFromVectorAndPoint(ptLow, flangeaxis);
                    ptArrayStiff = ColumnModeler.intersectWithLine(Line3);
                    
                    if (ptArrayStiff.Count > 0)
                    {
                        ptLow = ptArrayStiff[0];
                        ptHigh = ptArrayStiff[(int)ptArrayStiff.Count - 1];
                        Utils.SortPoints(ref ptArrayStiff, ptv1);
                        ptLow = ptArrayStiff[0];
                        ptHigh = ptArrayStiff[(int)ptArrayStiff.Count - 1];
                        dStiff1Width = ptLow.DistanceTo(ptLowerCenter);
                        dStiff2Width = ptHigh.DistanceTo(ptLowerCenter);
                        // A centered plate takes half its thickness off each side. Stiffener 1
                        // keeps only side 1, and stiffener 2 keeps only side 2.
                        if (fillerData.nGussetPlCentered != 0)
                        {
                            dStiff1Width = dStiff1Width - (fillerData.dPlateThickness / 2);
                            dStiff2Width = dStiff2Width - (fillerData.dPlateThickness / 2);
                            if (fillerData.nStiffener == 1)
                                dStiff2Width = 0;
                            else if (fillerData.nStiffener == 2)
                                dStiff1Width = 0;
                        }
                        else
                        {
                            // An off-center plate takes its full thickness off side 1, except with
                            // Stiffener 2, where side 1 is zero.
                            if (fillerData.nStiffener == 1)
                            {
                                dStiff2Width = 0;
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                            }
                            else if (fillerData.nStiffener == 2)
                                dStiff1Width = 0;
                            else
                                dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If the modeler throws, the brace outline gives the center point. Half the
                // column's kB or kH on each side stands in for the column faces.
                IProfType ct;
                IAugPolygon3d Cp;
                ct = Bracing.getProfType();
                Cp = ct.getOuterAugPolygon(true, 0.0001, false, false);
                Cp.TransformBy(Bracing.getMatSysAsXY2Sys());
                if (WhichBeamEnd == eBeamEnd.kBeamEnd_START)
                    Cp.TransformBy(Bracing.PhysicalCSStart.Matrix3d);
                else
                    Cp.TransformBy(Bracing.PhysicalCSEnd.Matrix3d);
                IPlane Ctplane = (IPlane)new DSCGEOMCOMLib.planeClass();
                Ctplane.CreateFromPointAndNormal(ptBracingCenter, ws1);
                Line3.CreateFromVectorAndPoint(ptBracingCenter, flangeaxis);
                Cp.orthoProject(Ctplane);
                ptArrayStiff = Cp.IntersectWithCurve((ICurve3d)Line3);//get the intersections as points

                if (ptArrayStiff.Count > 0)
                {
                    Utils.SortPoints(ref ptArrayStiff, ptv3);
                    IPoint3d ptLow = ptArrayStiff[0];
                    IPoint3d ptHigh = ptArrayStiff[(int)ptArrayStiff.Count - 1];
                    IPoint3d ptLowerCenter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                    if (0 != fillerData.nGussetPlCentered)
                    {
                        IVector3d vBetweenPts = ptLow.Subtract(ptHigh);
                        double dHalfDist = ptLow.DistanceTo(ptHigh) / 2;
                        vBetweenPts.Normalize();
                        vBetweenPts.Multiply(-dHalfDist);
                        ptLow.Add(vBetweenPts);
                    }
                    PlaneN.CreateFromPointAndNormal(Column.PhysicalCSMid.Origin, ProfileBaxis);
                    ptLow.Project(PlaneN, ws1);
                    ptLowerCenter.setFrom(ptLow);
                    IPoint3d ptColumnCenter = Column.PhysicalCSMid.Origin;
                    IVector3d ws2 = Bracing.PhysicalCSMid.YAxis;
                    IVector3d sws = Bracing.PhysicalCSMid.ZAxis;
                    IVector3d ptb2 = Column.PhysicalCSMid.YAxis;
                    bool isparallel1 = ptb2.IsParallelWith(ws2);
                    bool isparallel2 = ptb2.IsParallelWith(sws);
                    IProfType ProfileType2 = Column.getProfType();
                    double dProfile2Radius;

                    if (isparallel1 || isparallel2)
                        dProfile2Radius = ProfileType2.getGeometricalData(eProfCommonData.kB);
                    else
                        dProfile2Radius = ProfileType2.getGeometricalData(eProfCommonData.kH);//the H axis of the profile
                    IPoint3d ptLow2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IPoint3d ptHigh2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IPlane PlaneAtLow = (IPlane)new DSCGEOMCOMLib.planeClass();
                    PlaneAtLow.CreateFromPointAndNormal(ptLow, Column.PhysicalCSMid.XAxis);
                    ptColumnCenter.orthoProject(PlaneAtLow);
                    ptLow2.setFrom(ptColumnCenter);
                    ptHigh2.setFrom(ptColumnCenter);
                    flangeaxis.Normalize();
                    flangeaxis.Multiply(dProfile2Radius / 2);
                    ptLow2.Add(flangeaxis);

                    flangeaxis.Multiply(-1);
                    ptHigh2.Add(flangeaxis);
                    IPoint3dArray ptArray1 = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
                    ptArray1.Add(ptHigh2);
                    ptArray1.Add(ptLow2);
                    flangeaxis.Multiply(-1);
                    ptLow = ptArray1[0];
                    ptHigh = ptArray1[1];
                    Utils.SortPoints(ref ptArray1, ptv3);
                    ptLow = ptArray1[0];
                    ptHigh = ptArray1[1];
                    dStiff1Width = ptLow.DistanceTo(ptLowerCenter);
                    dStiff2Width = ptHigh.DistanceTo(ptLowerCenter);
                    if (fillerData.nGussetPlCentered != 0)
                    {
                        dStiff1Width = dStiff1Width - (fillerData.dPlateThickness / 2);
                        dStiff2Width = dStiff2Width - (fillerData.dPlateThickness / 2);
                        if (fillerData.nStiffener == 1)
                            dStiff2Width = 0;
                        else if (fillerData.nStiffener == 2)
                            dStiff1Width = 0;
                    }
                    else
                    {
                        if (fillerData.nStiffener == 1)
                        {
                            dStiff2Width = 0;
                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                        }
                        else if (fillerData.nStiffener == 2)
                            dStiff1Width = 0;
                        else
                            dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
                    }
                }
            }
        }

        /// <summary>
        /// Copies every joint parameter into fillerData, using the supplied default when the joint
        /// lacks one. Fields not read here keep their zero or null values.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.dDist2Diag1 = (double)Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0);
            fillerData.dDist2Diag2 = (double)Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0);
            fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", 0.0);
            fillerData.nShape = (int)Utils.getJointParameter(m_joint, "Shape", 0);
            fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", 0);
            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter", AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));
            fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet", AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nGDNoLinesDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag1", 2);
            fillerData.nGDNoColumnsDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", 1);
            fillerData.nGDNoLinesDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag2", 2);
            fillerData.nGDNoColumnsDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", 1);
            double dMinIntermedDistanceHoles = AstorSettings.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
            double dDiameter = AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Diameter");
            double dMinEdgeDistanceHoles = AstorSettings.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");
            // Default distances are multiples of the pattern diameter passed through
            // Utils.roundValueUp with 5.
            fillerData.dDistBoltDiag1 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag1", Utils.roundValueUp(dMinEdgeDistanceHoles * dDiameter, 5));
            fillerData.dIntermedDistLines1 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines1", Utils.roundValueUp(dDiameter * dMinIntermedDistanceHoles, 5));
            fillerData.dDistBoltGusset1 = (double)Utils.getJointParameter(m_joint, "DistBoltGusset1", Utils.roundValueUp(dMinEdgeDistanceHoles * dDiameter, 5));
            // The default is an argument, so computeDistToGaugeLines4Angles runs and needs valid
            // brace geometry even when EdgeDist1 is set.
            fillerData.dEdgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", computeDistToGaugeLines4Angles(1));
            fillerData.dIntermedDistCols1 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols1", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5));
            fillerData.dDistBoltDiag2 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag2", Utils.roundValueUp(dMinEdgeDistanceHoles * dDiameter, 5));
            fillerData.dIntermedDistLines2 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines2", Utils.roundValueUp(dDiameter * dMinIntermedDistanceHoles, 5));
            fillerData.dDistBoltGusset2 = (double)Utils.getJointParameter(m_joint, "DistBoltGusset2", Utils.roundValueUp(dMinEdgeDistanceHoles * dDiameter, 5));
            fillerData.dEdgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", computeDistToGaugeLines4Angles(2));
            fillerData.dIntermedDistCols2 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols2", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5));
            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
            fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 0.0);
            fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);
            fillerData.nParallelGussetPlate = (int)Utils.getJointParameter(m_joint, "ParallelGussetPlate", 0);
            fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", 0.0);
            fillerData.dProjection5 = (double)Utils.getJointParameter(m_joint, "Projection5", 0.0);
            fillerData.dProjection6 = (double)Utils.getJointParameter(m_joint, "Projection6", 0.0);
            fillerData.dProjection7 = (double)Utils.getJointParameter(m_joint, "Projection7", 0.0);
            fillerData.dLength = (double)Utils.getJointParameter(m_joint, "Length", 0.0);
            double defaultWeldTh = AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", defaultWeldTh);
            fillerData.nBeamGussetWeldLocation = (int)Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", 2);
            fillerData.dDiagGussetWeldTh1 = (double)Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", defaultWeldTh);
            fillerData.nDiagGussetWeldLocation1 = (int)Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", 0);
            fillerData.dWeldLength1 = (double)Utils.getJointParameter(m_joint, "Diag1WeldLength", 100.0);
            fillerData.dDiagGussetWeldTh2 = (double)Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", defaultWeldTh);
            fillerData.nDiagGussetWeldLocation2 = (int)Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", 0);
            fillerData.dWeldLength2 = (double)Utils.getJointParameter(m_joint, "Diag2WeldLength", 100.0);
            fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
            fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
            fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
            fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
            fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
            fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
            fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
            fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
            fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
            fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);
            fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
            fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
            fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts", 2);
            fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Dx"));
            fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3", AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4", AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", 1);
            // Column-side bolt parameters are read only for connection types above 1. Otherwise
            // their strings stay null and their numbers zero.
            if (fillerData.nBGConnectionType > 1)
            {
                fillerData.dBGDiameter = (double)Utils.getJointParameter(m_joint, "BGDiameter", AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
                fillerData.sBGBoltsStandard = (string)Utils.getJointParameter(m_joint, "BGBoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
                fillerData.sBGBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BGBoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));
                fillerData.sBGBoltsSet = (string)Utils.getJointParameter(m_joint, "BGBoltsSet", AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
                fillerData.nBoltsInGroup1Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
                fillerData.dDist4Gr1 = (double)Utils.getJointParameter(m_joint, "Dist4Gr1", Utils.roundValueUp(dMinIntermedDistanceHoles * dDiameter, 5));
                fillerData.nBoltsInGroup2Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
                fillerData.dDist4Gr2 = (double)Utils.getJointParameter(m_joint, "Dist4Gr2", Utils.roundValueUp(dMinIntermedDistanceHoles * dDiameter, 5));
                fillerData.nBoltsPositionAlong = (int)Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0);
                fillerData.dDistBtwGroups = (double)Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0);
                fillerData.dDistGussetBoltAlong = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAlong", Utils.roundValueUp(dMinEdgeDistanceHoles * dDiameter, 5));
                fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);
                fillerData.nCreateBoltsInside = (int)Utils.getJointParameter(m_joint, "CreateBoltsInside", 1);
                double dGaugeDist = 0;
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dGaugeDist, false);
                // The gauge defaults to the column's gauge line distance when positive, otherwise
                // 30.
                fillerData.dTrusquinage = (double)Utils.getJointParameter(m_joint, "Trusquinage", (dGaugeDist > 0) ? dGaugeDist : 30.0);
                fillerData.nNoBoltsAcross = (int)Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
                fillerData.dDistBtwBoltsAcross = (double)Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0);
                fillerData.dDistGussetBoltAcross = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0);
            }
        }

        /// <summary>
        /// Loads the report options, load cases and materials for one check run. CheckJoint is the
        /// only caller shown, and it passes true.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            m_DesignSystem = DesignSystem.Metric;
            // Starts from Metric, then lets Utils.getDesignSystem replace it from the joint.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            // Loads the load cases for brace index 1 and then 2 into the per-brace arrays,
            // replacing their placeholders.
            Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);
            Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);
            // A single case named SimpleMax on either brace clears bShowLoadCaseName.
            if ((m_sCaseName1.Length == 1 && m_sCaseName1[0].StartsWith("SimpleMax"))
                || (m_sCaseName2.Length == 1 && m_sCaseName2[0].StartsWith("SimpleMax")))
                bShowLoadCaseName = false;

            // The column force arrays get one slot per paired case. For example, 4 cases and 3
            // cases give 3 slots.
            int nCasesCount = Math.Min(m_sCaseName1.Length, m_sCaseName2.Length);
            m_dfMc = new double[nCasesCount];
            m_dfNc = new double[nCasesCount];
            m_dfVc = new double[nCasesCount];

            m_ColumnMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            // The brace 2 material is read from the last input object, as the checks take brace 2
            // as the last input object.
            for (int nDiagIndex = 1; nDiagIndex <= 2; nDiagIndex++)
                m_DiagonalMaterial[nDiagIndex - 1] = new Material(((IEqualPartObject)m_joint.InputObjects[nDiagIndex == 1 ? 1 : ((IAstObjectsArr)m_joint.InputObjects).Count - 1]).Material.ToString());

            // When checking, the plate materials come from created objects with Gusset and
            // EndPlate roles, and the scan stops once both are found.
            if (bUsedForChecking)
            {
                bool bGussetFound = false;
                bool bEndPlateFound = false;
                for (int i = 0; i < ((IAstObjectsArr)m_joint.CreatedObjects).Count; i++)
                {
                    if (((IRole)((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString().StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)((IAstObjectsArr)m_joint.CreatedObjects)[i]).Material.ToString());
                        bGussetFound = true;
                    }
                    if (((IRole)((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString().StartsWith("EndPlate"))
                    {
                        m_EndPlateMaterial = new Material(((IEqualPartObject)((IAstObjectsArr)m_joint.CreatedObjects)[i]).Material.ToString());
                        bEndPlateFound = true;
                    }
                    if (bGussetFound && bEndPlateFound)
                        return;
                }
                return;
            }
            // Outside checking, both plates take the default plate material from the settings.
            m_PlateMaterial = new Material(AstorSettings.Instance.GetDefaultString(300, "Material"));
            m_EndPlateMaterial = new Material(AstorSettings.Instance.GetDefaultString(300, "Material"));
        }

        /// <summary>
        /// Value type holding one run's joint parameters. Helpers receive it by value, so each gets
        /// its own copy.
        /// </summary>
        private struct JointFillerData
        {
            public double dPlateThickness;
            public double dDist2Diag1;
            public double dDist2Diag2;
            public double dGap;
            public int nShape;
            public double dGDDiameter;
            public string sGDBoltsStandard;
            public string sGDBoltsMaterial;
            public string sGDBoltsSet;
            public int nGDNoLinesDiag1;
            public int nGDNoColumnsDiag1;
            public int nGDNoLinesDiag2;
            public int nGDNoColumnsDiag2;
            public double dDistBoltDiag1;
            public double dIntermedDistLines1;
            public double dDistBoltGusset1;
            public double dEdgeDist1;
            public double dIntermedDistCols1;
            public double dDistBoltDiag2;
            public double dIntermedDistLines2;
            public double dDistBoltGusset2;
            public double dEdgeDist2;
            public double dIntermedDistCols2;
            public double dProjection1;
            public double dProjection2;
            public double dProjection3;
            public double dProjection4;
            public int nParallelGussetPlate;
            public double dHeight;
            public double dProjection5;
            public double dProjection6;
            public double dProjection7;
            public double dLength;
            public double dBeamGussetWeldTh;
            public int nBeamGussetWeldLocation;
            public double dDiagGussetWeldTh1;
            public int nDiagGussetWeldLocation1;
            public double dWeldLength1;
            public double dDiagGussetWeldTh2;
            public int nDiagGussetWeldLocation2;
            public double dWeldLength2;
            public int nStiffener;
            public double dStiffThickness;
            /// <summary>
            /// Read as 0 for no end plate, 1 for a welded end plate and 2 for a bolted end plate.
            /// </summary>
            public int nCreateEndPlatePg9;
            public double dThicknessPg9;
            public int nWidthLayoutPg9;
            public double dWidthPg9;
            public double dWidthOffset1Pg9;
            public double dWidthOffset2Pg9;
            public int nHeightLayoutPg9;
            public double dHeightPg9;
            public double dHeightOffset1Pg9;
            public double dHeightOffset2Pg9;
            public int nBoltLayout;
            public int nBoltsOnGaugeLine;
            public double dGauge;
            public double dEdgeDistance1;
            public double dEdgeDistance2;
            public double dOffset1;
            public int nNumberOfBolts;
            public double dIntermediateDistance;
            public double dEdgeDistance3;
            public double dEdgeDistance4;
            public double dOffset2;
            public double dBoltsDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public string sBoltsSet;
            public int nSlottedParts;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
            /// <summary>
            /// Type 1 gets only the gusset weld, types above 1 get the column bolts, and type 3
            /// gets both.
            /// </summary>
            public int nBGConnectionType;
            public double dBGDiameter;
            public string sBGBoltsStandard;
            public string sBGBoltsMaterial;
            public string sBGBoltsSet;
            public int nBoltsInGroup1Along;
            public double dDist4Gr1;
            public int nBoltsInGroup2Along;
            public double dDist4Gr2;
            public int nBoltsPositionAlong;
            public double dDistBtwGroups;
            public double dDistGussetBoltAlong;
            public double dOffset;
            public int nCreateBoltsInside;
            /// <summary>
            /// Gauge used to place the column bolts across the column.
            /// </summary>
            public double dTrusquinage;
            public int nNoBoltsAcross;
            public double dDistBtwBoltsAcross;
            public double dDistGussetBoltAcross;
            /// <summary>
            /// 0 off-center. 1 centered, with doubled brace welds. 2 counts two plates.
            /// </summary>
            public int nGussetPlCentered;
        };

        #region private methods
        /// <summary>
        /// Derives the default edge distance of one brace's bolts. It returns either the gauge
        /// distance of an angle leg or half the leg between two profile corners.
        /// </summary>
        private double computeDistToGaugeLines4Angles(int nDiagIndex)
        {
            double distToGaugeLines = 0;

            IBeam Column = (IBeam)m_joint.InputObjects[0];
            IBeam Brace;
            if (1 == nDiagIndex)
                Brace = (IBeam)m_joint.InputObjects[1];
            else
                Brace = (IBeam)m_joint.InputObjects[((IAstObjectsArr)m_joint.InputObjects).Count - 1];
            ICS3d CurCS, ColCS;
            ICS3d CutCS = null, CutCS2 = null;
            IVector3d NcolVector, BrVectorXAxis, W1, ColVectorXAxis, ColVectorYAxis, ColVectorZAxis;
            eBeamEnd eWhichBeamEndCol = default(eBeamEnd), eWhichBeamEndBr = default(eBeamEnd);
            IPoint3d CurCSOrigin;
            IPlane PlaneN, PlaneNormGage;
            bool bLegVertical;
            IProfType BrProfType;
            IPoint3dArray arrBrPts, arrAngleLegPts;

            CurCS = Column.PhysicalCSStart;
            ColCS = Brace.PhysicalCSStart;
            NcolVector = CurCS.XAxis;
            BrVectorXAxis = ColCS.XAxis;
            W1 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            ColVectorXAxis = ColCS.XAxis;
            ColVectorYAxis = ColCS.YAxis;
            ColVectorZAxis = ColCS.ZAxis;
            // The cut system on the column gives the origin of the plane built below.
            Brace.getCutOuterCS(false, Column, ref CutCS, ref CutCS2,
                ref eWhichBeamEndCol, ref eWhichBeamEndBr, true);
            if (eBeamEnd.kBeamEnd_END == eWhichBeamEndCol)
                BrVectorXAxis.Multiply(-1);
            CurCSOrigin = CutCS.Origin;
            // The cross product of the two axes is normal to both; crossing again gives the
            // in-plane direction used as the plane normal.
            W1 = NcolVector.CrossProduct(BrVectorXAxis);
            BrVectorXAxis = NcolVector.CrossProduct(W1);
            PlaneN = (IPlane)new DSCGEOMCOMLib.planeClass();
            PlaneNormGage = (IPlane)new DSCGEOMCOMLib.planeClass();
            PlaneN.CreateFromPointAndNormal(CurCSOrigin, BrVectorXAxis);
            ColVectorYAxis.Project(PlaneN);
            // The brace Y axis, projected onto that plane, decides whether the leg is vertical,
            // and is restored on the next line.
            bLegVertical = ColVectorYAxis.IsParallelWith(W1);
            ColVectorYAxis = ColCS.YAxis;

            BrProfType = Brace.getProfType();
            arrBrPts = BrProfType.getDraftLines();
            arrAngleLegPts = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            // Each draft line point of the brace profile is transformed to world coordinates.
            for (int i = 0, iCount = (int)arrBrPts.Count; i < iCount; i++)
            {
                IPoint3d PointTemp = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                PointTemp = arrBrPts[i];
                var Matrix = Brace.getMatSysAsXY2Sys();
                PointTemp.TransformBy(Matrix);
                var MatSys = Brace.PhysicalCSMid.Matrix3d;
                PointTemp.TransformBy(MatSys);
            }

            IVector3d gageDirVector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptRefAxis = null;
            IPoint3d tmpPoint = null;
            IPlane PlaneAngleHeight = (IPlane)new DSCGEOMCOMLib.planeClass();
            IPlane PlaneGage = (IPlane)new DSCGEOMCOMLib.planeClass();

            Brace.getRefAxisWCS(eProfRefAxis.kBOTTOM_LEFT, ref ptRefAxis, ref gageDirVector);
            
            // A vertical leg measures from the bottom-left corner toward the bottom-right corner;
            // otherwise it measures toward the top-left corner.
            if (bLegVertical)
            {
                Brace.getRefAxisWCS(eProfRefAxis.kMID_MID, ref tmpPoint, ref gageDirVector);
                PlaneAngleHeight.CreateFromPointAndNormal(tmpPoint, ColVectorZAxis);
                Brace.getRefAxisWCS(eProfRefAxis.kBOTTOM_RIGHT, ref tmpPoint, ref gageDirVector);
                PlaneGage.CreateFromPointAndNormal(ptRefAxis, ColVectorYAxis);
            }
            else
            {
                Brace.getRefAxisWCS(eProfRefAxis.kMID_MID, ref tmpPoint, ref gageDirVector);
                PlaneAngleHeight.CreateFromPointAndNormal(tmpPoint, ColVectorYAxis);
                Brace.getRefAxisWCS(eProfRefAxis.kTOP_LEFT, ref tmpPoint, ref gageDirVector);
                PlaneGage.CreateFromPointAndNormal(ptRefAxis, ColVectorZAxis);
            }

            gageDirVector = tmpPoint.Subtract(ptRefAxis);

            // With draft lines, the highest point on the far side of the leg plane gives the gauge
            // vector from the reference corner.
            if (0 < arrBrPts.Count)
            {
                splitGaugePoints(arrBrPts, ptRefAxis, PlaneAngleHeight, out arrAngleLegPts);
                getHighestPt(arrAngleLegPts, gageDirVector, out tmpPoint);
                PlaneNormGage.CreateFromPointAndNormal(ptRefAxis, ColVectorXAxis);
                tmpPoint.Project(PlaneNormGage, ColVectorXAxis);
                gageDirVector = ptRefAxis.Subtract(tmpPoint);
            }
            gageDirVector.Project(PlaneGage);
            bool bGageParallel;
            if (!bLegVertical)
                bGageParallel = gageDirVector.IsParallelWith(ColVectorYAxis);
            else
                bGageParallel = gageDirVector.IsParallelWith(ColVectorZAxis);
            // A gauge vector parallel to the expected axis gives the gauge length directly.
            if (bGageParallel)
                distToGaugeLines = gageDirVector.Length;
            else
            {
                if (bLegVertical)
                    Brace.getRefAxisWCS(eProfRefAxis.kBOTTOM_RIGHT, ref tmpPoint, ref gageDirVector);
                else
                    Brace.getRefAxisWCS(eProfRefAxis.kTOP_LEFT, ref tmpPoint, ref gageDirVector);
                gageDirVector = tmpPoint.Subtract(ptRefAxis);
                distToGaugeLines = gageDirVector.Length;
                // Otherwise half the corner-to-corner length is used. For example, an 80 leg gives
                // 40.
                distToGaugeLines *= 0.5;
            }
            return distToGaugeLines;
        }

        /// <summary>
        /// Keeps the points for which pointsOnSameSideOfPlane reports a different side from
        /// ptKLowLeft.
        /// </summary>
        private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
        {
            ptsGaugeSplitted = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            for (int i = 0, iCount = (int)ptsGauge.Count; i < iCount; i++)
            {
                IPoint3d ptTest = ptsGauge[i];
                bool test;
                pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptTest, out test);
                if (!test)
                    ptsGaugeSplitted.Add(ptTest);
            }
        }

        /// <summary>
        /// Compares the offset directions of both points from their perpendicular projections onto
        /// the plane, with tolerance 0.001.
        /// </summary>
        private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
        {
            IVector3d vA = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vB = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d p1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d p2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            p1.setFrom(pt1);
            p2.setFrom(pt2);
            p1.orthoProject(plane);
            p2.orthoProject(plane);
            vA = pt1.Subtract(p1);
            vB = pt2.Subtract(p2);
            bool bSameSide = vA.IsCodirectionalWithTol(vB, 0.001);
            if (bSameSide)
                bPointsOnSameSide = true;
            else
                bPointsOnSameSide = false;
        }

        /// <summary>
        /// Sorts copies along the vector and returns the first, so the caller's array keeps its
        /// order.
        /// </summary>
        private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
        {
            ptHighest = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3dArray ptsCopy = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
            for (int i = 0; i < (int)points.Count; i++)
            {
                IPoint3d pt = points[i];
                IPoint3d ptCopy = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                ptCopy.setFrom(pt);
                ptsCopy.Add(ptCopy);
            }
            Utils.SortPoints(ref ptsCopy, vector);
            ptHighest = ptsCopy[0];
        }

        /// <summary>
        /// Writes the column M, N and V of one load case into the report.
        /// </summary>
        private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
        {
            Report.AddSection(Prompts.Instance["JColumnEfforts"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"], m_dfMc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"], m_dfNc[nTorsorsIndex]));
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"], m_dfVc[nTorsorsIndex]));
        }

        /// <summary>
        /// Writes the column and both brace profiles, their identifiers and materials as report
        /// subsections. The brace 2 entry uses the last input.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["DoubleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);
            string sProfileName = "";
            string sAstId = "";
            int nLastIndex = ((IAstObjectsArr)m_joint.InputObjects).Count - 1;
            sAstId = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            sProfileName = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], sProfileName, sAstId, m_ColumnMaterial.MaterialRunName));
            sAstId = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[1]);
            sProfileName = ((IBeam)m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal_n"], 1, sProfileName, sAstId, m_DiagonalMaterial[0].MaterialRunName));
            sAstId = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[nLastIndex]);
            sProfileName = ((IBeam)m_joint.InputObjects[nLastIndex]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal_n"], 2, sProfileName, sAstId, m_DiagonalMaterial[1].MaterialRunName));
        }

        /// <summary>
        /// Shorthand for the formatter built at the start of CheckJoint.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }
        #endregion

    }
}
