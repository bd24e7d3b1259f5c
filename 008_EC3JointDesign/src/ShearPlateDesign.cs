/*
 * Runs a Eurocode 3 style strength check of a shear plate joint between two input beams, with
 * InputObjects[0] as the main beam and InputObjects[1] as the secondary beam, and writes the
 * results as text and detailed reports. CheckJoint drives the process: it reads the joint
 * parameters into a JointFillerData, loads forces and materials through setDefaultValues, sets
 * cope sizes through computeCopeData, and builds a bolt pattern that is null when the joint has no
 * bolts. Then, for each load case, it runs the bolt or secondary weld, plate, beam, main weld and
 * coped beam checks and ORs their statuses together. Some results pass between the checks through
 * member fields: the cope sizes, the plate height at the main face, and the top offset that
 * checkBolts computes and checkBeam reads. Because of this, the call order inside the loop
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using CS3d = DSCGEOMCOMLib.CS3d;
using Point3d = DSCGEOMCOMLib.Point3d;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;
using AugPolygon3d = DSCGEOMCOMLib.AugPolygon3d;
using AugPolygon3dClass = DSCGEOMCOMLib.AugPolygon3dClass;
using planeClass = DSCGEOMCOMLib.planeClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using ILine3d = AstSTEELAUTOMATIONLib.ILine3d;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;
using IPoint3dArray = AstSTEELAUTOMATIONLib.IPoint3dArray;

namespace EC3JointDesign
{
    #region Filler data structure

    //ShearPlateFiller Field of Application => 
    //ML filler     : metric steel beam connected to another metric steel beam (subfiller)
    //IP filler     : AISC beam (IP or US) with axis Z is connected to another AISC beam(IP or US) with axis Z (subfiller)
    //subfillers    : PS, SF, RS

    //notes
    //database names for:
    //primary subfiller names:   //JointDesign_ShearPlate_eFiller
    //sec and main beams subfiller names:  //JointDesign_ShearPlate_eSubFiller
    //parameter names :  //JointDesign_ShearPlate_eParam
    [Guid("86D036B2-0397-4600-8F79-6772DCBD47BF")]
    [ComVisible(true)]
    public class ShearPlateDesign : INodeStressAppModule
    {
        //fillers' structures - MUST have the same variable names as in DB
        private struct JointFillerData
        {
            /// <summary>
            /// Read from the "CutBack" parameter. getBoltPattern then shifts it in place according
            /// to nCutBackLayout, and because fillerData is passed by ref, the plate, beam and weld
            /// checks all see the shifted value.
            /// </summary>
            public double dCutBack;

            /// <summary>
            /// Multiplied by nNoChamfers and subtracted from plate heights. readFillerData replaces
            /// it with the main beam flange corner radius when PlateCornerFinish is eCornerSlope.
            /// </summary>
            public double dCornerSize;
            /// <summary>
            /// Selects the plate geometry branch. The code's own labels are 0 user defined, 1 FS, 2
            /// RS, 3 DS and 4 RP. getBoltPattern sets no row offsets for 4, and CheckJoint treats 4
            /// specially only on the no-bolt path.
            /// </summary>
            public int nPlateType;
            /// <summary>
            /// Any value above 1 makes every check count two identical connected objects, and
            /// checkBolts also uses two shear planes; 0 and 1 both give one.
            /// </summary>
            public int nChangeSide;

            public double dPlateThickness;
            /// <summary>
            /// Read from "FullPlate". In getBoltPattern, 0 uses the user's start and end distances
            /// directly, and other values derive them from nVertLayout and the main beam depth.
            /// </summary>
            public int nFullPlate;

            //begin: RS and BNS
            public double dHoleTolerance;
            //end: RS and BNS

            public string sBoltsStandard;
            /// <summary>
            /// The bolt standard and material strings are passed unchanged to BoltStrengthCheck.
            /// </summary>
            public string sBoltsMaterial;

            //begin : RS
            public string sBoltsSet;
            //end : RS

            public double dBoltsDiameter;

            //begin : BNS
            public double dSlotOffset;
            /// <summary>
            /// Slot length and offset are used only for the holes that nSlottedPart selects. In the
            /// slot direction the hole length is dSlotLength, and across it the hole length is
            /// diameter plus tolerance.
            /// </summary>
            public double dSlotLength;
            /// <summary>
            /// Compared with eSlottedHoles values to decide which of the two hole entries in the
            /// bolt pattern get slots. It is also passed to the bolt check as SlottedHoles.
            /// </summary>
            public int nSlottedPart;
            /// <summary>
            /// 0 means a horizontal slot; any other value is treated as vertical.
            /// </summary>
            public int nSlotDirection;
            //end : BNS

            public double dPlateLength;
            /// <summary>
            /// When nHorizLayout is 1, getBoltPattern adds the shifted cut back to this value, so
            /// it becomes measured from the main face side.
            /// </summary>
            public double dHorizEdgeDistStart;
            public double dHorizIntermedDist;
            public double dHorizEdgeDistEnd;
            /// <summary>
            /// 0 measures the cut back to the main beam centre line and 2 to the web face; both are
            /// converted in getBoltPattern. 1 leaves the value unchanged.
            /// </summary>
            public int nCutBackLayout;
            /// <summary>
            /// 0 is symmetric. getWeldLengthsAtSecondary subtracts the cut back from the start edge
            /// distance only in that case.
            /// </summary>
            public int nHorizLayout;

            //begin: BOS
            public int nBoltsAlignment;
            //end : BOS

            public int nHorizNoBolts;
            /// <summary>
            /// Vertical set out distance. Its meaning depends on nVertLayout and nPlateType and is
            /// traced in getBoltPattern, computePlateHeightAtMainFace and
            /// getBoltRowsStartDistOffsetToSecBeam.
            /// </summary>
            public double dVertSetOutDist;
            /// <summary>
            /// Read from "PlateHeight" but overwritten before the checks: checkBolts sets it to the
            /// summed row distances, and the no-bolt path sets it to the weld length.
            /// </summary>
            public double dPlateHeight;
            /// <summary>
            /// Group 1 start distance and spacing, then group 2 start and spacing, define the
            /// vertical row positions. With 2 group 1 lines at 100 and one group 2 line at 50, the
            /// rows span 100 + 50 = 150.
            /// </summary>
            public double dGr1VertStartDist;
            public double dGr1VertIntermedDist;
            public double dGr2VertStartDist;
            public double dGr2VertIntermedDist;
            /// <summary>
            /// Read from the "VertEndDist" parameter. It is used as the bottom edge distance only
            /// by the plate types and layouts that do not derive it from the beam depth.
            /// </summary>
            public double dVertEdgeDistEnd;
            /// <summary>
            /// Compared with eVertLayout, where the code labels 0 bottom, 1 top and anything else
            /// centred. getBoltRowsStartDistOffsetToSecBeam treats 2 as centred.
            /// </summary>
            public int nVertLayout;
            /// <summary>
            /// The total of the two group line counts gives the number of bolt rows; a total of
            /// zero yields no bolt pattern.
            /// </summary>
            public int nGr2NoLines;
            public int nGr1NoLines;
            /// <summary>
            /// Throat size of the weld to the main beam. checkWeldOnMain subtracts twice this value
            /// from the plate height at the main face to get the effective length.
            /// </summary>
            public double dWeldThickMainWeb;
            /// <summary>
            /// Used as the weld length on the secondary side and as the plate height when there are
            /// no bolts.
            /// </summary>
            public double dWeldLengthIfNoBolts;
            /// <summary>
            /// Throat size of the weld on the secondary beam. It is used in the inertia polygon and
            /// also reduces the effective length by twice its value.
            /// </summary>
            public double dWeldThickAtSecBeam;

            /// <summary>
            /// Read from "WeldLocationToSecBeam". When it is nonzero, the secondary weld check
            /// runs, but only on the no-bolt path.
            /// </summary>
            public int nWeldTypeToSecBeam;

            /// <summary>
            /// Read from "WeldLocationMainWeb" with default 1, so the main weld check runs unless
            /// this is 0.
            /// </summary>
            public int nWeldTypeToMainBeam;

            /// <summary>
            /// Number of chamfered corners. Each one removes dCornerSize from the plate height at
            /// the main face.
            /// </summary>
            public int nNoChamfers;

            /// <summary>
            /// Compared with eCope values in computeCopeData. checkCopedBeamStrength also zeroes
            /// the cope when this is above 1.
            /// </summary>
            public int nTopCope;
            public int nBottomCope;

            /// <summary>
            /// User cope sizes. computeCopeData copies them into the m_df cope fields and adjusts
            /// them there; these fields are not changed.
            /// </summary>
            public double dTopCopeLength;
            public double dTopCopeDepth;
            public double dBottomCopeLength;
            public double dBottomCopeDepth;

            /// <summary>
            /// Setting that picks the reference for the cope length: 0 is the internal flange edge,
            /// 1 the centre line and 2 the web face.
            /// </summary>
            public int nTopCopeSetting4Length;
            /// <summary>
            /// Setting for the cope depth. 0 and 1 adjust the user depth, 3 replaces it with flange
            /// thickness plus corner radius, and other values keep it.
            /// </summary>
            public int nTopCopeSetting4Depth;
            public int nBottomCopeSetting4Length;
            public int nBottomCopeSetting4Depth;
        }
        //end of JointFillerData

        #endregion

        #region Members
        //Singleton used in formatted strings
        private UnitFormattableString m_UnitFormattableString;

        //	Joint being processed
        private StressModuleJoint m_joint;
        //design system
        private DesignSystem m_DesignSystem;
        // user's custom page
        private TorsorsDlg m_pTorsorsPage;
        /// <summary>
        /// Dialog pages created by the GetUser*Page methods. Their window handles are handed to the
        /// host, and the Free methods dispose of them.
        /// </summary>
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;

        /// <summary>
        /// Report and bolt options. The constructor sets defaults, setDefaultValues reloads them
        /// from module data, and GetLastReportFilename also updates the detailed format.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private AstDocReport.eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// Exposed through RecalculateSimpleMaxTorsor; nothing else in this class reads it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;
        //end of user's custom page

        //loads
        private string[] m_sCaseName;
        /// <summary>
        /// Per load case moment, axial force and shear. setDefaultValues fills all of them
        /// together, so every array has the length of m_sCaseName.
        /// </summary>
        private double[] m_dfM;
        private double[] m_dfN;
        private double[] m_dfV;
        /// <summary>
        /// Axial force and shear projected at the main beam by getCombinedForcesDataAtMain. The
        /// bolt check uses them when nBoltsAlignment is 0, and the plate, beam and coped checks use
        /// the shear.
        /// </summary>
        private double[] m_dfV_proj;
        private double[] m_dfN_proj;

        //material
        private Material m_MainBeamMaterial;
        /// <summary>
        /// Materials built in setDefaultValues from the input beams. The plate material comes from
        /// the created "LugPlate#1" object, or else from the default setting.
        /// </summary>
        private Material m_SecBeamMaterial;

        //filler
        private Material m_PlateMaterial;

        //cope data
        private double m_dfTopCopeLength;
        /// <summary>
        /// Effective cope sizes after computeCopeData, never negative. checkCopedBeamStrength may
        /// zero them, and that zeroing carries over to later load cases.
        /// </summary>
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;

        //plate height towards main beam face
        private double m_dfPlateHeightAtMainFace;

        /// <summary>
        /// Offset from the secondary beam top to the first bolt row. checkBolts sets it, and
        /// checkBeam reads it later in the same load case.
        /// </summary>
        private double m_dfTopOffsetBtwPlateAndBeam;

        /// <summary>
        /// Throat sizes collected for the report summary. The weld checks add an entry only for
        /// load case 0, so each weld is listed once per run.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;

        #endregion

        #region Constructor - Destructor

        /// <summary>
        /// Allocates one-element force arrays so the fields are not null before setDefaultValues
        /// replaces them with arrays sized to the load cases.
        /// </summary>
        public ShearPlateDesign()
        {
            // Metric is the starting design system; setDefaultValues resets it and then asks the
            // joint for the actual one.
            this.m_DesignSystem = DesignSystem.Metric;
            this.m_nRecalculateSimpleMaxTorsor = 0;

            this.m_sCaseName = new string[1];
            this.m_dfM = new double[1];
            this.m_dfN = new double[1];
            this.m_dfV = new double[1];
            this.m_dfV_proj = new double[1];
            this.m_dfN_proj = new double[1];

            this.m_dfTopCopeLength = 0.0;
            this.m_dfTopCopeDepth = 0.0;
            this.m_dfBottomCopeLength = 0.0;
            this.m_dfBottomCopeDepth = 0.0;

            this.m_dfPlateHeightAtMainFace = 0.0;

            this.m_dfTopOffsetBtwPlateAndBeam = 0.0;

            // user's custom page
            this.m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            this.m_DetailedReportFormat = eDetailedReportFormat.RTF;
            this.m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            this.m_StandardEN = eStandardEN.EN_10025;
            this.m_DisplayOptions = AstDocReport.eDisplayOptions.Fraction;
            // end of user's custom page

            this.m_WeldsThickness = new List<WeldInfo>();
        }

        ~ShearPlateDesign()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// The host sets the joint here. Every other method dereferences m_joint, so it must be set
        /// before any check, page or report call.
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
        /// The getter returns a fixed string, and the setter discards the value it is given.
        /// </summary>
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
        /// Gets/sets the new recalculate simple torsors value
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        #endregion

        #region INodeStressAppModule members

        /// <summary>
        /// Always reports the engine as available.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is not offered (see GetProcessingModes), so this returns done without doing any
        /// work.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.eJOINT_DONE;
        }

        /// <summary>
        /// Disposes of the torsors and settings pages and clears the references, so calling this
        /// twice is harmless. The simple torsors page is freed separately by FreeUserTorsorsPage.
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

        /// <summary>
        /// Counterpart of GetUserTorsorsPage; the null check makes a repeat call do nothing.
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
        /// Always succeeds and gives the host a fixed feature key.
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
        /// Gets the name of the last generated report file
        /// </summary>
        /// <param name="bQuickReportFilename">True for the short text report</param>
        /// <returns></returns>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The short text report always has the .txt extension and needs no format lookup.
            if (bQuickReportFilename)
            {
                return this.m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            // Reads the module's stored report format, falling back to the global default. 0 means
            // RTF and any other value means HTML, which matches the choice CheckJoint makes when
            // it writes the report.
            int nReportFormat = (int)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nReportFormat == 0)
            {
                // Keeps the field in step with the stored setting, so a later report generation
                // uses the same format this name refers to.
                m_DetailedReportFormat = eDetailedReportFormat.RTF;
                return this.m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            m_DetailedReportFormat = eDetailedReportFormat.HTML;
            return this.m_joint.GetModuleOutputFileName(this) + ".html";
        }

        /// <summary>
        /// Only checking and load case use are enabled. Presize, import and export are reported as
        /// unavailable.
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
        /// Creates the torsors dialog and embeds it in a new rule page through its window handle.
        /// The dialog is kept in a field so that FreeUserPages can dispose of it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            RulePage page = this.m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(page);
        }

        /// <summary>
        /// Builds the settings page in the same way; the sheet prompt and the page title use the
        /// same resource ID.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage page = this.m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// The host supplies the page object, and only its window handle is filled in here.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.eJOINT_DONE;
        }

        /// <summary>
        /// Checks the joint and generates the reports
        /// </summary>
        /// <returns></returns>
        public eJointStatus CheckJoint()
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;
            // The joint must have exactly two inputs, because later code casts InputObjects[0] and
            // [1] to beams. With any other count the method returns done and writes no report.
            if (this.m_joint.InputObjects.Count != 2)
            {
                return eJointStatus.eJOINT_DONE;
            }

            // The report shares the joint's units. All values formatted into it use the same units
            // manager.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(this.m_joint.Units));
            Report.Name = Prompts.Instance["ShearPlate_ReportTitle"];

            JointFillerData fillerData = new JointFillerData();
            // readFillerData only reads parameters. setDefaultValues then loads forces and
            // materials, and computeCopeData fills the cope fields that the bolt and beam checks
            // use.
            readFillerData(ref fillerData);
            bool bShowLoadCaseName;
            setDefaultValues(true, out bShowLoadCaseName);
            computeCopeData(fillerData);

            // Must be created before GenericString is used in the load case loop, because
            // GenericString simply returns this field.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(this.m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ShearPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
            // Lists the two connected elements with labels read from the database by ID.
            EC3Utils.addConnectedElements(Report, this.m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            EC3Utils.addForcesAtEdges();
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(Report, this.m_joint, this, m_DetailedReportFormat, "EC3ShearPlate_NSAModule");

            RectangularBoltPattern BoltPattern;
            // getBoltPattern changes dCutBack and possibly dHorizEdgeDistStart through the ref
            // parameter, and returns null when there are no bolt columns or rows.
            getBoltPattern(out BoltPattern, ref fillerData);

            // Each load case adds its own section to the report and runs all checks. The statuses
            // are ORed into one joint result, so a single failure in any case marks the joint.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                if (BoltPattern != null)
                {
                    // Seeds the plate height with the bolt pattern's vertical length. For plate
                    // types 1 and 2, computePlateHeightAtMainFace builds on this value instead of
                    // replacing it.
                    m_dfPlateHeightAtMainFace = BoltPattern.TotalVerticalLength;
                    computePlateHeightAtMainFace(fillerData);
                    // fillerData is passed by ref because checkBolts sets dPlateHeight to the
                    // summed row distances. checkPlate then uses that height.
                    nRetCode |= checkBolts(Report, BoltPattern, ref fillerData, i);
                }
                else
                {
                    // Without bolts the plate height is the weld length. Plate type 4 then widens
                    // it to the clear height between the main beam flanges that
                    // computePlateHeightAtMainFace gives.
                    fillerData.dPlateHeight = fillerData.dWeldLengthIfNoBolts;
                    m_dfPlateHeightAtMainFace = fillerData.dWeldLengthIfNoBolts;
                    computePlateHeightAtMainFace(fillerData);
                    if (fillerData.nPlateType == 4)
                    {
                        fillerData.dPlateHeight = m_dfPlateHeightAtMainFace;
                    }
                    // The secondary weld is checked only in the welded case, and only when a weld
                    // type is set.
                    if (fillerData.nWeldTypeToSecBeam != 0)
                    {
                        nRetCode |= checkWeldOnSecondary(Report, fillerData, i);
                    }
                }
                // BoltPattern may be null here; the plate and beam checks receive it unchanged in
                // both paths.
                nRetCode |= checkPlate(Report, BoltPattern, fillerData, i);
                nRetCode |= checkBeam(Report, BoltPattern, fillerData, i);
                if (fillerData.nWeldTypeToMainBeam != 0)
                {
                    nRetCode |= checkWeldOnMain(Report, fillerData, i);
                }
                // The coped section check runs when either cope length is nonzero after
                // computeCopeData, or after an earlier load case has zeroed it.
                if (!Utils.Equals(m_dfTopCopeLength, 0.0) || !Utils.Equals(m_dfBottomCopeLength, 0.0))
                {
                    nRetCode |= checkCopedBeamStrength(Report, fillerData, i);
                }
            }

            // After all load cases, stores the connection capacity in the joint and appends the
            // weld size summary and the overall conclusion.
            Utils.SetParametersConnectionCapacity(this.m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addConclusion(Report, nRetCode);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // The enum's zero value selects the conclusion text report, and any other value
            // selects the short report. Both are written to the same .txt name that
            // GetLastReportFilename returns.
            if (m_ConclusionReportFormat == default(eTextReportFormat))
            {
                Report.GenerateConclusionReport(this.m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(this.m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            // RTF or HTML is chosen by the format loaded in setDefaultValues, so the detailed file
            // matches the name GetLastReportFilename gives.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
            {
                Report.GenerateDetailedRTFReport(this.m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(this.m_joint.GetModuleOutputFileName(this) + ".html");
            }
            return nRetCode;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.eJOINT_DONE;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the formatter that CheckJoint or setInputBeamData creates. It is null before
        /// either one has run.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        /// <summary>
        /// Method that checks bolts
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="BoltPattern"></param>
        /// <param name="fillerData"></param>
        /// <param name="nTorsorsIndex">Indicates the torsors to be checked</param>
        /// <returns></returns>
        private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            // eJOINT_DONE is the neutral start value, and each check result is ORed into it.
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;
            // Index 0 holds the plate and index 1 the secondary beam web. These are the thickness
            // and ultimate strength pairs that the bolt check uses for bearing.
            double[] pfPlateThick = new double[2];
            double[] pfFu = new double[2];
            double dPlateHeightLocal = 0;
            // IntermedDistRows holds the top offset, the row spacings and the bottom edge
            // distance, so their sum is the full plate height. For example, rows of 50, 100 and 50
            // give 200.
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
            {
                dPlateHeightLocal += BoltPattern.IntermedDistRows[i];
            }
            double dBeam2HeightAtShortening = getSecBeamHeightAtShortening();
            // Stored in a member because checkBeam, which runs later for the same load case, reads
            // it as the beam's top offset.
            m_dfTopOffsetBtwPlateAndBeam = getBoltRowsStartDistOffsetToSecBeam(BoltPattern, fillerData);
            fillerData.dPlateHeight = dPlateHeightLocal;
            pfPlateThick[0] = fillerData.dPlateThickness;
            pfPlateThick[1] = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.WEB_THICKNESS);
            pfFu[0] = m_PlateMaterial.Fu;
            pfFu[1] = m_SecBeamMaterial.Fu;
            // Used both as the number of identical connected objects and as the number of shear
            // planes, so a double-sided joint doubles both.
            int nCountConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;
            //OutputTopLeftBolt of the pattern is the referencing point, meaning the lower corner 
            //of the secondary beam, but bolts use a real distance from that point
            BoltStrengthCheck acShearBolt1 = new BoltStrengthCheck(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem, BoltPattern, pfPlateThick, pfFu);
            // Edge limits for the secondary beam, index 1. The bottom limit is what remains of the
            // beam height after the plate, top offset and copes: height 400, plate 200, offset 30
            // and no copes leave 170.
            acShearBolt1.BoltVerticalTopOffset[1] = m_dfTopOffsetBtwPlateAndBeam;
            acShearBolt1.BoltVerticalBottomOffset[1] = dBeam2HeightAtShortening - dPlateHeightLocal - (m_dfTopOffsetBtwPlateAndBeam + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
            // Negative, so the left edge distance lies on the main face side of the reference
            // point.
            acShearBolt1.BoltHorizontalLeftOffset[1] = -getDistBtwSecBeamAndMainFace();
            // No limiting edge on the far side of the secondary beam.
            acShearBolt1.BoltHorizontalRightOffset[1] = double.MaxValue;
            acShearBolt1.ThreadCondition = m_BoltThreadCondition;
            acShearBolt1.BoltStandard = fillerData.sBoltsStandard;
            acShearBolt1.BoltMaterial = fillerData.sBoltsMaterial;
            acShearBolt1.NumberOfIdenticalConnObjs = nCountConnObjs;
            acShearBolt1.NumberOfShearPlanes = nCountConnObjs;
            acShearBolt1.SlottedHoles = fillerData.nSlottedPart;
            acShearBolt1.SlottedDirection = fillerData.nSlotDirection;
            acShearBolt1.StandardEN = this.m_StandardEN;
            // Alignment 0 checks the bolts with the projected forces, and any other value with the
            // raw joint forces. The axial force and shear order is the same in both calls.
            if (fillerData.nBoltsAlignment == 0)
            {
                // Check returns 0 when the bolts pass; this is mapped to OK and any other value to
                // FAIL.
                nRetCode |= acShearBolt1.Check(0, this.m_dfN_proj[nTorsorsIndex], this.m_dfV_proj[nTorsorsIndex]) == 0 ? eJointStatus.eJOINT_OK : eJointStatus.eJOINT_FAIL;
            }
            else
            {
                nRetCode |= acShearBolt1.Check(0, this.m_dfN[nTorsorsIndex], this.m_dfV[nTorsorsIndex]) == 0 ? eJointStatus.eJOINT_OK : eJointStatus.eJOINT_FAIL;
            }
            return nRetCode;
        }

        /// <summary>
        /// Method that checks plate
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="BoltPattern"></param>
        /// <param name="fillerData"></param>
        /// <param name="nTorsorsIndex">Indicates the torsors to be checked</param>
        /// <returns></returns>
        private eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;

            // The plate shear area comes from the plate height, which checkBolts or the no-bolt
            // path has already set, and from the plate thickness. The bolt pattern is null for
            // welded joints.
            ShearVerification acPlateShearStrength = new ShearVerification(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem,
                BoltPattern, fillerData.dPlateHeight, fillerData.dPlateThickness, m_PlateMaterial);
            acPlateShearStrength.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;

            //check if fv <= fy
            nRetCode |= acPlateShearStrength.Check(Math.Abs(this.m_dfV_proj[nTorsorsIndex])) == 0 ? eJointStatus.eJOINT_OK : eJointStatus.eJOINT_FAIL;
            return nRetCode;
        }

        /// <summary>
        /// Method that checks beam
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="BoltPattern"></param>
        /// <param name="fillerData"></param>
        /// <param name="nTorsorsIndex">Indicates the torsors to be checked</param>
        /// <returns></returns>
        private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;

            // The shear height at the shortened end is reduced by both cope depths to get the net
            // web height of the secondary beam.
            double dHeight = getSecBeamHeightAtShortening();
            dHeight -= m_dfTopCopeDepth + m_dfBottomCopeDepth;
            double dBeam2WebThickness = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.WEB_THICKNESS);

            BeamStrengthCheck acBeamStrength = new BeamStrengthCheck(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem, BoltPattern, dHeight, dBeam2WebThickness, new ProfileData((IBeam)this.m_joint.InputObjects[1]));
            // Positions the bolt holes in the beam web. The top offset comes from checkBolts for
            // this load case, and the left offset is the cut back measured away from the main
            // face.
            acBeamStrength.TopOffset = m_dfTopOffsetBtwPlateAndBeam;
            acBeamStrength.LeftOffset = -fillerData.dCutBack;
            // Passed to BeamStrengthCheck as the sign convention for shear.
            acBeamStrength.PositiveSignOfV = false;

            //check if fv <= fy
            nRetCode |= acBeamStrength.Check(Math.Abs(this.m_dfV_proj[nTorsorsIndex])) == 0 ? eJointStatus.eJOINT_OK : eJointStatus.eJOINT_FAIL;
            return nRetCode;
        }
        /// <summary>
        /// Method that checks the weld matched to the main beam
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="fillerData"></param>
        /// <param name="nTorsorsIndex"></param>
        /// <returns></returns>
        private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;
            // A single plate weld is assumed unless one of the listed weld roles is among the
            // created objects.
            int nWeldType = (int)eWeldType.eWeldSurroundsOnePlate;
            int nCombiWeld = -1;
            // Stops at the first created object whose role is one of the three weld names. If none
            // matches, nCombiWeld stays -1 and the default weld type is kept.
            for (int i = 0; i < this.m_joint.CreatedObjects.Count; i++)
            {
                if (this.m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#10" ||
                    this.m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#12" ||
                    this.m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#13")
                {
                    nCombiWeld = ((IWeld)this.m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }
            if (nCombiWeld!=-1)
            {
                nWeldType = (int)eWeldType.eWeldSurroundsTwoAsymetricalPlate;
            }
            // Effective weld length is the plate height at the main face minus two throats. For
            // example, 200 - 2 × 5 = 190 is used for all three length inputs.
            double dTemp = m_dfPlateHeightAtMainFace - (2 * fillerData.dWeldThickMainWeb);
            WeldInfo wi = new WeldInfo(nWeldType, fillerData.dWeldThickMainWeb, dTemp, dTemp, dTemp, new Material[] { m_MainBeamMaterial, m_PlateMaterial });
            WeldStrengthCheckNew weldStrengthCheck = new WeldStrengthCheckNew(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem, wi);
            weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;

            Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // check resistance of weld according to EN, section 4.5.1
            nRetCode |= weldStrengthCheck.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Uses the raw joint forces, not the projected ones, as absolute values.
            nRetCode |= weldStrengthCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            // Recorded only for the first load case, so the report summary lists this weld once.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(15), Thickness = fillerData.dWeldThickMainWeb });
            }
            return nRetCode;
        }
        /// <summary>
        /// Method that checks the weld matched to the secondary beam
        /// </summary>
        /// <param name="Report"></param>
        /// <param name="fillerData"></param>
        /// <param name="nTorsorsIndex"></param>
        /// <returns></returns>
        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;
            double dWeldLenTop, dWeldLenBottom, dWeldLenRight;
            double dIx, dIy;
            double dEccentricityOffset;
            // The three weld legs around the plate end and the eccentricity from the main face
            // come from the plate type and the main beam profile.
            getWeldLengthsAtSecondary(fillerData, out dWeldLenTop, out dWeldLenBottom, out dWeldLenRight, out dEccentricityOffset);
            computeInertiaMomentsForWeldAtSecondary(dWeldLenTop, dWeldLenBottom, dWeldLenRight, fillerData.dWeldThickAtSecBeam, out dIx, out dIy);
            double dCx, dCy;
            WeldInfo.ComponentOfRadialDistance(dWeldLenTop, dWeldLenBottom, dWeldLenRight, fillerData.dWeldThickAtSecBeam, out dCx, out dCy);
            // Total weld length minus two throats. For example, legs of 60, 60 and 100 with a
            // throat of 5 give 210.
            double dTemp = dWeldLenTop + dWeldLenBottom + dWeldLenRight - 2 * fillerData.dWeldThickAtSecBeam;
            WeldInfo wi = new WeldInfo(1, fillerData.dWeldThickAtSecBeam, dTemp, dTemp, dTemp, new Material[] { m_SecBeamMaterial, m_PlateMaterial });
            // Centroid distances, inertias and eccentricity are set on the weld so the check can
            // handle the moment caused by the eccentric shear.
            wi.Cx = dCx;
            wi.Cy = dCy;
            wi.Ix = dIx;
            wi.Iy = dIy;
            wi.EccentricityOffset = dEccentricityOffset;
            WeldStrengthCheckNew weldStrengthCheck = new WeldStrengthCheckNew(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem, wi);
            weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nChangeSide > 1 ? 2 : 1;
            Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // check resistance of weld according to EN, section 4.5.1
            nRetCode |= weldStrengthCheck.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // The secondary weld uses the second formula, with the same absolute raw forces as the
            // main weld check.
            nRetCode |= weldStrengthCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            // Only the first load case adds this weld to the thickness summary.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(14), Thickness = fillerData.dWeldThickAtSecBeam });
            }

            return nRetCode;
        }

        private eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus nRetCode = eJointStatus.eJOINT_DONE;

            // Cope settings above 1 discard the cope here. Because the members themselves are
            // cleared, later load cases also see no cope.
            if (fillerData.nTopCope > 1)
            {
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }

            if (fillerData.nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }

            // && binds tighter than ||, so the check runs when either the top or the bottom cope
            // has a setting of at most 1 and both its depth and length are strictly positive.
            if (fillerData.nTopCope <= 1 && (m_dfTopCopeDepth >= 0 && !Utils.Equals(m_dfTopCopeDepth, 0)) && (m_dfTopCopeLength >= 0 && !Utils.Equals(m_dfTopCopeLength, 0)) ||
            fillerData.nBottomCope <= 1 && (m_dfBottomCopeDepth >= 0 && !Utils.Equals(m_dfBottomCopeDepth, 0)) && (m_dfBottomCopeLength >= 0 && !Utils.Equals(m_dfBottomCopeLength, 0)))
            {
                ProfileData profileData = new ProfileData((IBeam)this.m_joint.InputObjects[1]);
                CopedBeamStrengthCheck acCopedBeamStrength = new CopedBeamStrengthCheck(EC3Joints.ShearPlate, new UnitsManager(this.m_joint.Units), Report, m_DesignSystem, profileData, m_SecBeamMaterial,
                    m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dCutBack);
                // The plastic modulus of the secondary section is reduced by the two cope depths
                // before the check.
                acCopedBeamStrength.PlasticSectionModulus = Utils.getSectionPlasticModulus((IBeam)this.m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth);
                nRetCode |= acCopedBeamStrength.Check(Math.Abs(this.m_dfV_proj[nTorsorsIndex])) == 0 ? eJointStatus.eJOINT_OK : eJointStatus.eJOINT_FAIL;
            }
            else
            {
                // With no real cope left, the check is skipped and counted as passed.
                return eJointStatus.eJOINT_OK;
            }

            return nRetCode;
        }

        /// <summary>
        /// Computes the second moments of area of a C-shaped weld outline. The inner edge runs
        /// along the top, vertical and bottom legs, and the outer edge lies one throat outside
        /// them.
        /// </summary>
        private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
        {
            dIx = 0;
            dIy = 0;
            double dTemp;

            //coordinates of the polygon generated by the fillet
            Point3d pt1 = new Point3dClass();
            Point3d pt2 = new Point3dClass();
            Point3d pt3 = new Point3dClass();
            Point3d pt4 = new Point3dClass();
            Point3d pt5 = new Point3dClass();
            Point3d pt6 = new Point3dClass();
            Point3d pt7 = new Point3dClass();
            Point3d pt8 = new Point3dClass();

            // Points 1 to 4 trace the inner faces, with the top leg at y = dWeldLenRight, the
            // vertical leg at x = 0 and the bottom leg at y = 0. Points 5 to 8 return along the
            // outer faces, offset by dWeldThick.
            pt1.Create(dWeldLenTop, dWeldLenRight, 0);
            pt2.Create(0, dWeldLenRight, 0);
            pt3.Create(0, 0, 0);
            pt4.Create(dWeldLenBottom, 0, 0);
            pt5.Create(dWeldLenBottom, -dWeldThick, 0);
            pt6.Create(-dWeldThick, -dWeldThick, 0);
            pt7.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0);
            pt8.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0);

            AugPolygon3d acWeldPolygon = new AugPolygon3dClass();
            acWeldPolygon.AppendVertex(pt1);
            acWeldPolygon.AppendVertex(pt2);
            acWeldPolygon.AppendVertex(pt3);
            acWeldPolygon.AppendVertex(pt4);
            acWeldPolygon.AppendVertex(pt5);
            acWeldPolygon.AppendVertex(pt6);
            acWeldPolygon.AppendVertex(pt7);
            acWeldPolygon.AppendVertex(pt8);
            // Only the two inertias are kept; the third output and the returned point are
            // discarded.
            acWeldPolygon.GetMomentsOfInertia(out dIx, out dIy, out dTemp, out pt1);
        }

        private void getWeldLengthsAtSecondary(JointFillerData fillerData, out double dLenTop, out double dLenBottom, out double dLenRight, out double dEccentricityOffset)
        {
            dLenTop = 0.0;
            dLenBottom = 0.0;
            dLenRight = 0.0;
            // The default eccentricity is the cut back. It is replaced only for plate types 1 and
            // 3 that are not full double-sided plates.
            dEccentricityOffset = fillerData.dCutBack;
            // This profile is read from InputObjects[0], the main beam; its flange and web sizes
            // limit the weld legs.
            ProfileData beam2 = new ProfileData((IBeam)this.m_joint.InputObjects[0]);
            // Read straight from the joint rather than from fillerData. It decides whether a type
            // 3 plate spans the full clear height.
            int nPlateDims = (int)Utils.getJointParameter(this.m_joint, "FullPlate", 0);
            dLenRight = fillerData.dWeldLengthIfNoBolts;
            // In the symmetric layout the edge distance is measured past the cut back, so the cut
            // back is removed from the top and bottom legs.
            if (fillerData.nHorizLayout == 0)//Symmetric
            {
                dLenTop = fillerData.dHorizEdgeDistStart - fillerData.dCutBack;
                dLenBottom = fillerData.dHorizEdgeDistStart - fillerData.dCutBack;
            }
            else
            {
                dLenTop = fillerData.dHorizEdgeDistStart;
                dLenBottom = fillerData.dHorizEdgeDistStart;
            }
            // A full double-sided plate welds along the clear web height. With H 300 and tf 10
            // that is 280; W and T sections add one flange, giving 290.
            if (fillerData.nPlateType == 3 && nPlateDims == 1)
            {
                dLenRight = beam2.H - 2 * beam2.tf;
                if (beam2.SectionType == "W" || beam2.SectionType == "T")
                {
                    dLenRight = dLenRight + beam2.tf;
                }
            }
            else
            {
                // Otherwise the flange outstand minus the cut back is the part of each horizontal
                // leg inside the flange. For example, W 200, tw 10 and cut back 15 give 190 / 2 -
                // 15 = 80; W sections use the full 190 - 15 = 175.
                double dLenTemp = (beam2.W - beam2.tw) / 2 - fillerData.dCutBack;
                if (beam2.SectionType == "W")
                {
                    dLenTemp = (beam2.W - beam2.tw) - fillerData.dCutBack;
                }
                // Type 1 and 3 shorten the top leg and type 2 and 3 shorten the bottom leg, so
                // each leg shrinks only on the side the plate type covers.
                if (fillerData.nPlateType == 1 || fillerData.nPlateType == 3)
                {
                    dLenTop -= dLenTemp;
                }
                if (fillerData.nPlateType == 2 || fillerData.nPlateType == 3)
                {
                    dLenBottom -= dLenTemp;
                }
                // For types 1 and 3 the eccentricity is the same outstand distance that was
                // removed from the legs.
                if (fillerData.nPlateType == 3 || fillerData.nPlateType == 1)
                {
                    dEccentricityOffset = (beam2.W - beam2.tw) / 2 - fillerData.dCutBack;
                    if (beam2.SectionType == "W")
                    {
                        dEccentricityOffset = (beam2.W - beam2.tw) - fillerData.dCutBack;
                    }
                }
            }
        }
        /// <summary>
        /// Method that calculates the bolt pattern
        /// </summary>
        /// <param name="BoltPattern"></param>
        /// <param name="fillerData"></param>
        private void getBoltPattern(out RectangularBoltPattern BoltPattern, ref JointFillerData fillerData)
        {
            // The main beam profile drives the cut back conversion and the plate depth limits.
            ProfileData acMainBeam = new ProfileData((IBeam)this.m_joint.InputObjects[0]);

            //Re-calculation according to the layout of the cutback
            switch (fillerData.nCutBackLayout)
            {
                // Layout 0 is measured to the centre line, so half the web is removed. Layout 2
                // adds the flange outstand: with W 200, tw 10 and cut back 10 the result is 10 +
                // 95 = 105.
                case 0://distance to the center line
                    fillerData.dCutBack -= acMainBeam.tw / 2;
                    break;
                case 2://distance to the web face
                    fillerData.dCutBack += (acMainBeam.W - acMainBeam.tw) / 2;
                    break;
            }
            //Re-calculation according to the layout of the horizontal edges
            if (1 == fillerData.nHorizLayout)
            {
                fillerData.dHorizEdgeDistStart += fillerData.dCutBack;
            }
            // No columns or no rows means no bolts. The null pattern sends CheckJoint to the
            // welded path.
            if (fillerData.nHorizNoBolts == 0 || (fillerData.nGr1NoLines + fillerData.nGr2NoLines) == 0)
            {
                BoltPattern = null;
                return;
            }
            else
            {
                // The number of rows is both groups together and the number of columns is
                // nHorizNoBolts. Both distance arrays below are filled with one more entry than
                // these counts.
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, (fillerData.nGr1NoLines + fillerData.nGr2NoLines), fillerData.nHorizNoBolts, fillerData.dBoltsDiameter, (int)eEdgeStiffComboType.eNoStiffener);
            }
            //sum-up bolt grp 1 and bolt grp 2
            double dBGDistance = 0;
            for (int i = 1; i < fillerData.nGr1NoLines; i++)
            {
                dBGDistance += fillerData.dGr1VertIntermedDist;
            }
            if (fillerData.nGr2NoLines > 0)
            {
                dBGDistance += fillerData.dGr2VertStartDist;
                for (int i = 1; i < fillerData.nGr2NoLines; i++)
                {
                    dBGDistance += fillerData.dGr2VertIntermedDist;
                }
            }
            bool bIsBeamRotated;
            // Whether the main beam is rotated relative to the secondary decides if the
            // secondary's height or width is used as the depth for centring.
            Utils.isMainBeamRotated((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], out bIsBeamRotated, true);
            double dHeight4MainBeam = 0;
            if (bIsBeamRotated)
            {
                dHeight4MainBeam = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            }
            else
            {
                dHeight4MainBeam = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH);
            }
            //Re-calculation according to the layout of the vertical edges
            double dOffset = 0;
            double dEdgeDistEnd = 0;
            // Works out the top offset of the first row and the bottom edge distance for each
            // plate type. Type 4 and unknown types match no case, so both stay 0.
            switch (fillerData.nPlateType)
            {
                case 0://user defined
                    dOffset = fillerData.dGr1VertStartDist;
                    dEdgeDistEnd = fillerData.dVertEdgeDistEnd;
                    break;
                case 1://FS = Flexible Shear connection (Single-Sided) -- right
                    if (fillerData.nFullPlate == 0)//half plate
                    {
                        dOffset = fillerData.dGr1VertStartDist;
                    }
                    else//full plate
                    {
                        switch (fillerData.nVertLayout)
                        {
                            case 0://bottom
                                dOffset = fillerData.dGr1VertStartDist;
                                break;
                            case 1://top
                                dOffset = fillerData.dVertSetOutDist - acMainBeam.tf;
                                break;
                            default://centered
                                // Centring puts the bolt group at mid depth: half the depth minus
                                // half the bolt extent, shifted by the offset between the beam
                                // tops and reduced by the flange thickness.
                                dOffset = dHeight4MainBeam / 2 - dBGDistance / 2 + Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], fillerData.dCutBack) - acMainBeam.tf;
                                break;
                        }
                    }
                    // For the FS plate the bottom edge distance always comes from the user value,
                    // whatever the layout.
                    dEdgeDistEnd = fillerData.dVertEdgeDistEnd;
                    break;
                case 2://RS = Rigid Connection (Single-Sided) -- left
                    if (fillerData.nFullPlate == 0)
                    {
                        dOffset = fillerData.dGr1VertStartDist;
                        dEdgeDistEnd = fillerData.dVertEdgeDistEnd;
                    }
                    else
                    {
                        switch (fillerData.nVertLayout)
                        {
                            case 0://bottom
                                dOffset = fillerData.dGr1VertStartDist;
                                // A full RS plate takes the bottom edge as whatever the main beam
                                // depth leaves below the bolts after the set out, start distance,
                                // bolt extent and one flange.
                                dEdgeDistEnd = acMainBeam.H - fillerData.dVertSetOutDist - fillerData.dGr1VertStartDist - dBGDistance - acMainBeam.tf;
                                break;
                            case 1://top
                                dOffset = fillerData.dGr1VertStartDist;
                                dEdgeDistEnd = acMainBeam.H - fillerData.dVertSetOutDist - dBGDistance - acMainBeam.tf;
                                break;
                            default://centered
                                dOffset = fillerData.dGr1VertStartDist;
                                // The centred RS case first finds the centred top distance and
                                // then subtracts it, with the start distance, bolt extent and a
                                // flange, from the depth.
                                double dEdgeDistLocal = acMainBeam.H / 2 - dBGDistance / 2 - fillerData.dGr1VertStartDist + Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], fillerData.dCutBack);
                                dEdgeDistEnd = acMainBeam.H - dEdgeDistLocal - fillerData.dGr1VertStartDist - dBGDistance - acMainBeam.tf;
                                break;
                        }

                    }
                    break;
                case 3://DS = Double sided connection
                    if (fillerData.nFullPlate == 0)
                    {
                        dOffset = fillerData.dGr1VertStartDist;
                        dEdgeDistEnd = fillerData.dVertEdgeDistEnd;
                    }
                    else
                    {
                        switch (fillerData.nVertLayout)
                        {
                            case 0://bottom
                                dOffset = fillerData.dGr1VertStartDist;
                                // A full DS plate spans between the flanges, so the bottom edge is
                                // the clear height minus the offset and bolt extent. For example,
                                // 400 - 30 - 50 - 150 = 170.
                                dEdgeDistEnd = acMainBeam.H - 2 * acMainBeam.tf - dOffset - dBGDistance;
                                break;
                            case 1://top
                                dOffset = fillerData.dVertSetOutDist - acMainBeam.tf;
                                dEdgeDistEnd = acMainBeam.H - 2 * acMainBeam.tf - dOffset - dBGDistance;
                                break;
                            default://centered
                                dOffset = dHeight4MainBeam / 2 - dBGDistance / 2 + Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], fillerData.dCutBack) - acMainBeam.tf;
                                dEdgeDistEnd = acMainBeam.H - 2 * acMainBeam.tf - dOffset - dBGDistance;
                                break;
                        }

                    }
                    break;
            }
            int nCounter = 0;
            // Row distances in order are the top offset, the group 1 spacings, the group 2 start,
            // the group 2 spacings and the bottom edge. That gives n1 + n2 + 1 entries, so the
            // pattern array must be at least that long.
            BoltPattern.IntermedDistRows[nCounter++] = dOffset;
            for (int i = 1; i < fillerData.nGr1NoLines; i++)
            {
                BoltPattern.IntermedDistRows[nCounter++] = fillerData.dGr1VertIntermedDist;
            }
            if (fillerData.nGr2NoLines > 0)
            {
                BoltPattern.IntermedDistRows[nCounter++] = fillerData.dGr2VertStartDist;
            }
            for (int i = 1; i < fillerData.nGr2NoLines; i++)
            {
                BoltPattern.IntermedDistRows[nCounter++] = fillerData.dGr2VertIntermedDist;
            }
            BoltPattern.IntermedDistRows[nCounter++] = dEdgeDistEnd;
            nCounter = 0;
            // Column distances are the start edge, nHorizNoBolts - 1 spacings and the end edge.
            // The last write does not advance the counter because it is the final entry.
            BoltPattern.IntermedDistCols[nCounter++] = fillerData.dHorizEdgeDistStart;
            for (int i = 1; i < fillerData.nHorizNoBolts; i++)
            {
                BoltPattern.IntermedDistCols[nCounter++] = fillerData.dHorizIntermedDist;
            }
            BoltPattern.IntermedDistCols[nCounter] = fillerData.dHorizEdgeDistEnd;

            // Hole entry 0 is slotted when nSlottedPart is eMainBeam or eBothBeams, and entry 1
            // when it is eSecondaryBeam or eBothBeams. Other entries get round holes of diameter
            // plus tolerance.
            for (int i = 0; i < 2; i++)
            {
                if (i == 0 && (fillerData.nSlottedPart == (int)eSlottedHoles.eMainBeam || fillerData.nSlottedPart == (int)eSlottedHoles.eBothBeams) ||
                    i == 1 && (fillerData.nSlottedPart == (int)eSlottedHoles.eSecondaryBeam || fillerData.nSlottedPart == (int)eSlottedHoles.eBothBeams))
                {
                    // A horizontal slot has length dSlotLength across and diameter plus tolerance
                    // vertically, for example 20 + 2 = 22. The offset is applied only along the
                    // slot.
                    if (fillerData.nSlotDirection == 0)//horizontal
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else//vertical
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }
        }
        /// <summary>
        /// Method that calculates the cope data
        /// </summary>
        /// <param name="fillerData"></param>
        private void computeCopeData(JointFillerData fillerData)
        {
            // Input 0 is the main beam and input 1 the secondary, as in the rest of the class; the
            // knuckle names refer to these same two beams.
            IBeam knuckleBeam = (IBeam)this.m_joint.InputObjects[0];
            IBeam sec_knuckleBeam = (IBeam)this.m_joint.InputObjects[1];

            double knuckleBeamDepth = knuckleBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            double knuckleBeamWidth = knuckleBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH);
            double knuckleBeamWebThickness = knuckleBeam.getProfType().getGeometricalData(eProfCommonData.WEB_THICKNESS);
            double knuckleBeamFlangeThickness = knuckleBeam.getProfType().getGeometricalData(eProfCommonData.FLANGE_THICKNESS);

            // Distance from the secondary beam end to the main face, worked out from the joint's
            // own CutBack parameter rather than from fillerData.
            double dist = getDistBtwSecBeamAndMainFace();

            double xBeam2BeamDepth = sec_knuckleBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            double xBeam2FlangeThickness = sec_knuckleBeam.getProfType().getGeometricalData(eProfCommonData.FLANGE_THICKNESS);
            double xBeam2FlangeCornerRadius = sec_knuckleBeam.getProfType().getGeometricalData(eProfCommonData.FLANGE_CORNER_RADIUS);

            // Starts from the user's cope sizes; the steps below convert the length reference and
            // adjust or clear the depths.
            m_dfTopCopeLength = fillerData.dTopCopeLength;
            m_dfTopCopeDepth = fillerData.dTopCopeDepth;
            m_dfBottomCopeLength = fillerData.dBottomCopeLength;
            m_dfBottomCopeDepth = fillerData.dBottomCopeDepth;

            bool bRotated;
            Utils.isMainBeamRotated(knuckleBeam, sec_knuckleBeam, out bRotated, true);
            bool bSecBeamRotated;
            Utils.isMainBeamRotated(sec_knuckleBeam, knuckleBeam, out bSecBeamRotated, true);

            #region Distance to Edges
            // Setting 1 adds the flange outstand minus the gap. For example, width 200, web 10,
            // gap 5 and length 50 give 50 + 95 - 5 = 140. Setting 2 subtracts half the web plus
            // the gap, and 0 keeps the value.
            switch (fillerData.nTopCopeSetting4Length)
            {
                case 1://centre line
                    m_dfTopCopeLength += (knuckleBeamWidth - knuckleBeamWebThickness) / 2 - dist;
                    break;
                case 2://web face
                    m_dfTopCopeLength -= knuckleBeamWebThickness / 2 + dist;
                    break;
                case 0://internal flange edge
                    break;
            }

            switch (fillerData.nBottomCopeSetting4Length)
            {
                case 1://centre line
                    m_dfBottomCopeLength += (knuckleBeamWidth - knuckleBeamWebThickness) / 2 - dist;
                    break;
                case 2://web face
                    m_dfBottomCopeLength -= knuckleBeamWebThickness / 2 + dist;
                    break;
                case 0://internal flange edge
                    break;
            }
            #endregion

            #region New Coped Depth computation
            IVector3d vDir, vDownUp, D;
            double dOffsetBetweenSecAndMainTop;
            // vDir is the direction used to decide whether a top cope is needed; it is negated
            // later for the bottom cope.
            Utils.getAngleDirections(knuckleBeam, sec_knuckleBeam, out vDir, out vDownUp, out D);
            dOffsetBetweenSecAndMainTop = Utils.getVerticalMiddleOffset(knuckleBeam, sec_knuckleBeam, vDir);
            // When autoCopeDoSomething reports that no top cope is needed, the top cope is
            // cleared. Otherwise the depth is adjusted only when the main beam is rotated.
            bool bDoSomething = Utils.autoCopeDoSomething((IStraightBeam)knuckleBeam, (IStraightBeam)sec_knuckleBeam, vDir, fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth);

            if (!bDoSomething)
            {
                m_dfTopCopeDepth = 0;
                m_dfTopCopeLength = 0;
            }
            else if (bRotated)
            {
                // Inside this branch bRotated is true, so the condition reduces to the secondary
                // beam also being rotated.
                if (!bRotated || (bRotated && bSecBeamRotated))
                {
                    switch (fillerData.nTopCopeSetting4Depth)
                    {
                        case 0:
                            // Depth settings 0 and 1 move the user depth by half the depth
                            // difference and the vertical offset between the beams; setting 1 also
                            // adds the main flange. Setting 3 sets the depth to the secondary
                            // flange plus its root radius.
                            m_dfTopCopeDepth += -(knuckleBeamDepth - xBeam2BeamDepth) / 2 - dOffsetBetweenSecAndMainTop;
                            break;
                        case 1:
                            m_dfTopCopeDepth += -(knuckleBeamDepth - xBeam2BeamDepth) / 2 + knuckleBeamFlangeThickness - dOffsetBetweenSecAndMainTop;
                            break;
                        case 3:
                            m_dfTopCopeDepth = xBeam2FlangeThickness + xBeam2FlangeCornerRadius;
                            break;
                    }
                }
            }
            // Reverses the direction so the same test is applied to the bottom side; vDir is not
            // used after the bottom cope.
            vDir.Multiply(-1);
            bDoSomething = Utils.autoCopeDoSomething((IStraightBeam)knuckleBeam, (IStraightBeam)sec_knuckleBeam, vDir, fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth);
            if (!bDoSomething)
            {
                m_dfBottomCopeDepth = 0;
                m_dfBottomCopeLength = 0;
            }
            else if (bRotated)
            {
                if (!bRotated || (bRotated && bSecBeamRotated))
                {
                    switch (fillerData.nBottomCopeSetting4Depth)
                    {
                        case 0:
                            // Mirror of the top case: the vertical offset between the beams enters
                            // with the opposite sign.
                            m_dfBottomCopeDepth += -(knuckleBeamDepth - xBeam2BeamDepth) / 2 + dOffsetBetweenSecAndMainTop;
                            break;
                        case 1:
                            m_dfBottomCopeDepth += -(knuckleBeamDepth - xBeam2BeamDepth) / 2 + knuckleBeamFlangeThickness + dOffsetBetweenSecAndMainTop;
                            break;
                        case 3:
                            m_dfBottomCopeDepth = xBeam2FlangeThickness + xBeam2FlangeCornerRadius;
                            break;
                    }
                }
            }
            #endregion

            // Unless both beams are rotated, a NoCope setting clears that cope. When both are
            // rotated, NoCope keeps the adjusted values.
            if (!bRotated || (bRotated && !bSecBeamRotated))
            {
                if (fillerData.nTopCope == (int)eCope.NoCope)
                {
                    m_dfTopCopeLength = 0;
                    m_dfTopCopeDepth = 0;
                }
                if (fillerData.nBottomCope == (int)eCope.NoCope)
                {
                    m_dfBottomCopeLength = 0;
                    m_dfBottomCopeDepth = 0;
                }
            }

            // Any setting other than NoCope and IP1Cope always clears the cope, whatever the
            // rotation.
            if (fillerData.nTopCope != (int)eCope.NoCope && fillerData.nTopCope != (int)eCope.IP1Cope)
            {
                m_dfTopCopeLength = 0;
                m_dfTopCopeDepth = 0;
            }

            if (fillerData.nBottomCope != (int)eCope.NoCope && fillerData.nBottomCope != (int)eCope.IP1Cope)
            {
                m_dfBottomCopeLength = 0;
                m_dfBottomCopeDepth = 0;
            }

            //avoid having negative results
            if (m_dfTopCopeLength < 0)
            {
                m_dfTopCopeLength = 0;
            }
            if (m_dfTopCopeDepth < 0)
            {
                m_dfTopCopeDepth = 0;
            }
            if (m_dfBottomCopeLength < 0)
            {
                m_dfBottomCopeLength = 0;
            }
            if (m_dfBottomCopeDepth < 0)
            {
                m_dfBottomCopeDepth = 0;
            }
        }
        /// <summary>
        /// Method that calculates the plate height towards the main beam face
        /// </summary>
        /// <param name="fillerData"></param>
        private void computePlateHeightAtMainFace(JointFillerData fillerData)
        {
            // Heights are taken from the main beam, because the plate height is limited by the
            // main face between its flanges.
            double dH = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            double dTF = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.FLANGE_THICKNESS);
            switch (fillerData.nPlateType)
            {
                case 0://user defined
                    // A user-defined plate uses its own height minus the chamfers and ignores the
                    // value seeded by the caller.
                    m_dfPlateHeightAtMainFace = fillerData.dPlateHeight - fillerData.nNoChamfers * fillerData.dCornerSize;
                    break;
                // For FS plates the result builds on the seeded value (bolt pattern length or weld
                // length), adjusted by the set out, first start distance, main flange and
                // chamfers.
                case 1:
                    //FS = Flexible Shear connection(Single - Sided)
                    switch (fillerData.nVertLayout)
                    {
                        case (int)eVertLayout.eBottom:
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace + fillerData.dVertSetOutDist - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;

                        case (int)eVertLayout.eTop:
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace - fillerData.dGr1VertStartDist + fillerData.dVertSetOutDist - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;
                        case (int)eVertLayout.eCenter:
                            // Centred: half the seeded length plus half the main depth, minus a
                            // flange and the chamfers. A layout value matching no case leaves the
                            // seeded value unchanged.
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2 + dH / 2 - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;
                    }
                    break;
                case 2:
                    switch (fillerData.nVertLayout)
                    {
                        case (int)eVertLayout.eBottom:
                            // For type 2 the bottom and top layouts are measured from the full
                            // main depth and ignore the seeded value; the centred layout matches
                            // type 1.
                            m_dfPlateHeightAtMainFace = -fillerData.dVertSetOutDist + dH - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;

                        case (int)eVertLayout.eTop:
                            m_dfPlateHeightAtMainFace = fillerData.dGr1VertStartDist - fillerData.dVertSetOutDist + dH - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;
                        case (int)eVertLayout.eCenter:
                            m_dfPlateHeightAtMainFace = m_dfPlateHeightAtMainFace / 2 + dH / 2 - (dTF + fillerData.nNoChamfers * fillerData.dCornerSize);
                            break;
                    }
                    break;
                case 3:  //DS = Double sided connection
                    // Double-sided and rigid plates span the clear height between the flanges. For
                    // example, H 400, tf 15 and 2 chamfers of 20 give 400 - 30 - 40 = 330.
                    m_dfPlateHeightAtMainFace = dH - 2 * dTF - fillerData.nNoChamfers * fillerData.dCornerSize;
                    break;
                case 4: //RP = Rigid connection(Single - Sided)
                    m_dfPlateHeightAtMainFace = dH - 2 * dTF - fillerData.nNoChamfers * fillerData.dCornerSize;
                    break;
            }
        }

        private double getBoltRowsStartDistOffsetToSecBeam(RectangularBoltPattern BoltPattern, JointFillerData fillerData)
        {
            double dOffsetResult = 0;
            // Read straight from the joint. 0 is the only value that allows the geometric
            // refinement below.
            int nPlateDims = (int)Utils.getJointParameter(this.m_joint, "PlateDimensions", 0);
            switch ((eVertLayout)fillerData.nVertLayout)
            {
                case eVertLayout.eBottom:
                    // In the bottom layout the first row lies at the set out distance, measured
                    // below the top cope.
                    dOffsetResult = fillerData.dVertSetOutDist - m_dfTopCopeDepth;
                    break;
                case eVertLayout.eTop:
                    // In the top layout the pattern's top edge distance evT is also removed.
                    dOffsetResult = fillerData.dVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth;
                    break;
                case eVertLayout.eCenter:
                    // Centred: half the secondary width minus half the group 1 extent and evT,
                    // less the top cope depth.
                    dOffsetResult = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH) / 2 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2 - BoltPattern.evT - m_dfTopCopeDepth;
                    break;
            }
            //Improved precision, left centered plates need to add an offset
            if (fillerData.nBoltsAlignment == 1 && nPlateDims == 0)
            {
                // The angle is measured between the secondary X axis and the main Y axis when the
                // main beam is rotated, or the main Z axis when it is not.
                double dAngle = 1;
                IBeam mainBeam = (IBeam)this.m_joint.InputObjects[0];
                IBeam sndBeam = (IBeam)this.m_joint.InputObjects[1];
                bool bIsBeamRotated;
                Utils.isMainBeamRotated(mainBeam, sndBeam, out bIsBeamRotated, true);
                IVector3d v1 = sndBeam.PhysicalCSMid.XAxis;
                if (bIsBeamRotated)
                    dAngle = mainBeam.PhysicalCSMid.YAxis.GetAngle(v1);
                else
                    dAngle = mainBeam.PhysicalCSMid.ZAxis.GetAngle(v1);
                double dLocalDist = getDistBtwSecBeamAndMainFace();
                double dTan = Math.Abs(Math.Tan(dAngle));
                double dCos = Math.Abs(Math.Cos(dAngle));
                dLocalDist += this.m_dfTopCopeLength;
                // Keeps the later division finite when the beams are close to perpendicular in
                // this measure.
                if (dCos < 0.000001)
                    dCos = 1;
                double dHalfLen = 0;
                double dAddOn = this.m_dfTopCopeDepth;
                // Layout 0 projects the gap plus top cope length through tan and the set out
                // through cos. At an angle of 0 this is just the set out distance.
                if (fillerData.nVertLayout == 0)
                    dHalfLen = dLocalDist * dTan + (fillerData.dVertSetOutDist) / dCos;
                else
                    dHalfLen = dLocalDist * dTan + (fillerData.dVertSetOutDist - fillerData.dGr1VertStartDist) / dCos;
                ICS3d localCS = null;
                ICS3d localCSSec = null;
                eBeamEnd cutEnd = default(eBeamEnd);
                eBeamEnd cutEndSec = default(eBeamEnd);
                sndBeam.getCutOuterCS(true, mainBeam, ref localCS, ref localCSSec, ref cutEnd, ref cutEndSec, true);

                //intersecting with the plate instead with the beam, in this way we will have no differences, due
                //to the beam gap and it is necessary because it is assumed that the design shear plate is projected with the plate vector
                //If this is not done, we have a miss alignment of 2 mm it would require a more complicated projection if based only on the beam
                IPlane localPlane = (IPlane)new planeClass();
                IPlane plane = (IPlane)new planeClass();
                IPoint3d spotIP = mainBeam.PhysicalCSMid.Origin;
                IVector3d localVec = localCS.ZAxis;
                IVector3d localVec2 = mainBeam.PhysicalCSMid.YAxis;
                if (localVec2.IsCodirectionalWithTol(localVec, 1E-1))
                {
                    localVec2.Multiply(-1);
                }
                localVec2.Normalize();
                localVec2.Multiply(dLocalDist + (mainBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH) * 0.5));
                spotIP.Add(localVec2);
                localPlane.CreateFromPointAndNormal(spotIP, localVec2);
                ILine3d localLine = (ILine3d)new Line3dClass();
                IVector3d lVec = mainBeam.PhysicalCSMid.ZAxis;
                IVector3d myVec;
                // lVec is flipped when it is more than 45 degrees from the projected top
                // direction, so it points toward the top side.
                getDirection4Top(mainBeam, sndBeam, out myVec);
                if (lVec.GetAngle(myVec) > (Math.PI / 4))
                    lVec.Multiply(-1);
                IPoint3dArray testIntLocal = (IPoint3dArray)new Point3dArrayClass();
                try
                {
                    // Intersects the main beam outline with a line along lVec through its origin.
                    // If that throws, two points at plus and minus half the main BEAM_WIDTH along
                    // Z are used instead.
                    IAstModeler modelerBeam = mainBeam.getAstModeler((eBodyContext)(eBodyContext.eBODY_CONTEXT_BEAM_OUTERLINE));
                    localLine.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, lVec);
                    testIntLocal = modelerBeam.intersectWithLine(localLine);
                }
                catch (Exception e1)//For rolled or in general for thick sections, the web thickness could not be found and above function crashes
                {
                    double webThick = mainBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH);
                    IPoint3d testInt1 = mainBeam.PhysicalCSMid.Origin;
                    IPoint3d testInt2 = mainBeam.PhysicalCSMid.Origin;
                    lVec = mainBeam.PhysicalCSMid.ZAxis;
                    lVec.Normalize();
                    lVec.Multiply(webThick / 2);
                    testInt1.Add(lVec);
                    lVec.Normalize();
                    lVec.Multiply(-webThick / 2);
                    testInt2.Add(lVec);
                    testIntLocal.Add(testInt1);
                    testIntLocal.Add(testInt2);
                    lVec = mainBeam.PhysicalCSMid.ZAxis;
                }

                // SortPoints is called with lVec, and its first point is then taken as the origin
                // of the reference plane.
                Utils.SortPoints(ref testIntLocal, lVec);

                if (testIntLocal.Count > 0)
                {
                    plane.CreateFromPointAndNormal(testIntLocal[0], lVec);

                    // Puts the secondary origin on the local plane and intersects the secondary
                    // outline along lVec from there, so both beams are sampled at the same plane.
                    IPoint3d toProj = sndBeam.PhysicalCSMid.Origin;
                    toProj.orthoProject(localPlane);
                    try
                    {
                        IAstModeler modelerBeamSec = sndBeam.getAstModeler((eBodyContext)(eBodyContext.eBODY_CONTEXT_BEAM_OUTERLINE));
                        localLine.CreateFromVectorAndPoint(toProj, lVec);
                        testIntLocal = modelerBeamSec.intersectWithLine(localLine);
                    }
                    catch (Exception e2)//For rolled or in general for thick sections, the web thickness could not be found and above function crashes
                    {
                        // Fallback for the secondary beam: half its BEAM_WIDTH, divided by the
                        // sine of the angle between its X axis and that axis projected onto the
                        // cut plane, is placed on each side along lVec.
                        testIntLocal.Clear();
                        double webThick = sndBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH);
                        IPlane tempPlane = (IPlane)new planeClass();
                        tempPlane.CreateFromPointAndNormal(localCS.Origin, localCS.ZAxis);
                        IVector3d myVecLocal = sndBeam.PhysicalCSMid.XAxis;
                        myVecLocal.Project(tempPlane);
                        double sinAngle = Math.Sin(myVecLocal.GetAngle(sndBeam.PhysicalCSMid.XAxis));
                        if (sinAngle > 0.000001)
                            webThick = webThick / sinAngle;
                        IPoint3d testInt1 = sndBeam.PhysicalCSMid.Origin;
                        IPoint3d testInt2 = sndBeam.PhysicalCSMid.Origin;
                        testInt1.orthoProject(localPlane);
                        testInt2.orthoProject(localPlane);
                        lVec.Normalize();
                        lVec.Multiply(webThick / 2);
                        testInt1.Add(lVec);
                        lVec.Normalize();
                        lVec.Multiply(-webThick / 2);
                        testInt2.Add(lVec);
                        testIntLocal.Add(testInt1);
                        testIntLocal.Add(testInt2);
                        lVec = mainBeam.PhysicalCSMid.ZAxis;
                    }
                    Utils.SortPoints(ref testIntLocal, lVec);

                    if (testIntLocal.Count > 0)
                    {

                        //Do projection
                        IPoint3d p1 = (IPoint3d)new Point3dClass();
                        // p2 is p1 projected along lVec onto the plane through the main beam's
                        // first point. Their distance is the vertical mismatch between the two
                        // beams.
                        p1.setFrom(testIntLocal[0]);
                        IPoint3d p2 = (IPoint3d)new Point3dClass();
                        p2.setFrom(testIntLocal[0]);
                        p2.Project(plane, lVec);
                        IVector3d myVecProj = p2.Subtract(p1);
                        double angleTest = myVecProj.GetAngle(lVec);
                        double offSet = 0;
                        // The mismatch is negative when the projection points along lVec and
                        // positive otherwise. It is added to the top cope depth already held in
                        // dAddOn.
                        if (angleTest < (Math.PI / 4))
                            offSet = -p1.DistanceTo(p2);
                        else
                            offSet = p1.DistanceTo(p2);
                        dAddOn += offSet;
                    }
                }
                // For the bottom and top layouts the offset is the projected length minus the cope
                // and the mismatch.
                if (fillerData.nVertLayout != 2)//Vertical Location: Bottom/Top
                    dOffsetResult = dHalfLen - dAddOn;
                else
                {
                    // Half the bolt group extent plus the first start distance. For example, 3
                    // lines at 80 give 160 / 2 + 50 = 130.
                    double dBoltPattHalfHeight = fillerData.dGr1VertIntermedDist * (fillerData.nGr1NoLines - 1);
                    if (fillerData.nGr2NoLines != 0)
                        dBoltPattHalfHeight += fillerData.dGr2VertStartDist + fillerData.dGr2VertIntermedDist * (fillerData.nGr2NoLines - 1);
                    dBoltPattHalfHeight = dBoltPattHalfHeight / 2;
                    dBoltPattHalfHeight += fillerData.dGr1VertStartDist;

                    if (Math.Sin(dAngle) > 0)
                        dBoltPattHalfHeight = dBoltPattHalfHeight * (1 / Math.Sin((Math.PI / 2) - dAngle));
                    double dHalfPlateHeight4MainBeam = mainBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH) / 2; //Height...Not the H
                    if (Math.Sin(dAngle) > 0)
                        dHalfPlateHeight4MainBeam = dHalfPlateHeight4MainBeam * Math.Abs(Math.Sin((Math.PI / 2) - dAngle));
                    // Twice the top cope length times |tan| is added to the projected half width
                    // of the main beam before the bolt half height and dAddOn are subtracted.
                    double addWeb = Math.Abs(this.m_dfTopCopeLength * Math.Tan(Math.PI - dAngle));
                    dHalfPlateHeight4MainBeam += 2 * addWeb;
                    dOffsetResult = Math.Abs(dHalfPlateHeight4MainBeam) - dAddOn - Math.Abs(dBoltPattHalfHeight);
                }
            }
            return dOffsetResult;
        }

        private double getDistBtwSecBeamAndMainFace()
        {
            double dCutBack = 0;
            // The metric or imperial default is used when the joint has no CutBack parameter.
            dCutBack = (double)Utils.getJointParameter(this.m_joint, "CutBack", Utils.getUnitDependentValue(this.m_joint, 10, 12.7));
            //Re-calculation according to the layout of the cutback
            IBeam mainBeam = (IBeam)this.m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)this.m_joint.InputObjects[1];
            // These dBeam2 values are read from InputObjects[0], the main beam.
            double dBeam2Height = mainBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            double dBeam2Width = mainBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_WIDTH);
            double dBeam2WebThickness = mainBeam.getProfType().getGeometricalData(eProfCommonData.WEB_THICKNESS);
            // Layout 1 is the default when the parameter is missing. Layouts other than the two
            // named ones convert a centre line measurement to the face.
            int nAdd = (int)Utils.getJointParameter(this.m_joint, "CutBackLayout", 1);//layout is with respect to the plate (secondary beam) 
            bool bIsBeamRotated;
            Utils.isMainBeamRotated(mainBeam, secBeam, out bIsBeamRotated, true);
            switch (nAdd)
            {
                case (int)eLayoutOfWeb.eMainFromMainBeamFace:
                    if (bIsBeamRotated)
                    {
                        // Measured from the main beam face: only a rotated main beam adds its
                        // flange outstand.
                        dCutBack += (dBeam2Width - dBeam2WebThickness) / 2;
                    }
                    break;
                case (int)eLayoutOfWeb.eMainFromBracingBeamFace:
                    break;
                default:
                    // Default layout: a rotated main beam loses half its web and an unrotated one
                    // loses half its height.
                    if (bIsBeamRotated)
                    {
                        dCutBack -= dBeam2WebThickness / 2;
                    }
                    else
                    {
                        dCutBack -= dBeam2Height / 2;
                    }
                    break;
            }
            return dCutBack;
        }

        /// <summary>
        /// Takes the Z axis of the top of secondary coordinate system and projects it onto the
        /// plane through the secondary end that is normal to the secondary Y axis there. The result
        /// lies in the beam's vertical plane.
        /// </summary>
        private void getDirection4Top(IBeam mainBeam, IBeam secBeam, out IVector3d vDownUp)
        {
            CS3d knuckleCS;
            Utils.getCoordSystemForTopOfSecondary(mainBeam, secBeam, out knuckleCS);
            IPoint3d tmpPoint;
            getIntersectionPoint(mainBeam, secBeam, out tmpPoint);
            vDownUp = (IVector3d)knuckleCS.ZAxis;
            IVector3d vectBetweenBeams = secBeam.getCSAtPoint(tmpPoint).YAxis;
            IPlane plane = (IPlane)new planeClass();
            plane.CreateFromPointAndNormal(tmpPoint, vectBetweenBeams);
            vDownUp.Project(plane);
        }

        private void getIntersectionPoint(IBeam mainBeam, IBeam secBeam, out IPoint3d ptIntersection)
        {
            ICS3d outerCS4Beam1 = null;
            ICS3d outerCS4Beam2 = null;
            eBeamEnd eCutEnd1 = default(eBeamEnd);
            eBeamEnd eCutEnd2 = default(eBeamEnd);
            // The cut information tells which end of the secondary beam meets the main beam; that
            // end point is returned.
            secBeam.getCutOuterCS(true, mainBeam, ref outerCS4Beam1, ref outerCS4Beam2, ref eCutEnd1, ref eCutEnd2, true);
            if (eCutEnd1 == eBeamEnd.eBE_Start)
            {
                ptIntersection = secBeam.StartPoint;
            }
            else
            {
                ptIntersection = secBeam.EndPoint;
            }
        }

        private double getSecBeamHeightAtShortening()
        {
            IStraightBeam mainBeam = (IStraightBeam)this.m_joint.InputObjects[0];
            IStraightBeam secBeam = (IStraightBeam)this.m_joint.InputObjects[1];
            // The profile height is the fallback; it is returned unchanged when the modeler finds
            // fewer than two intersection points.
            double dHeight = secBeam.getProfType().getGeometricalData(eProfCommonData.BEAM_HEIGHT);
            double dFlangeThickness = secBeam.getProfType().getGeometricalData(eProfCommonData.FLANGE_THICKNESS);
            ICS3d csMain = null;
            ICS3d csSec = null;
            eBeamEnd eMainEnd = default(eBeamEnd);
            eBeamEnd eSecEnd = default(eBeamEnd);
            // The cut coordinate system at the main beam defines the plane where the height is
            // measured.
            secBeam.getCutOuterCS(false, (IBeam)mainBeam, ref csMain, ref csSec, ref eMainEnd, ref eSecEnd, true);
            try
            {
                IAstModeler mod = secBeam.getAstModeler((eBodyContext)(eBodyContext.eBODY_CONTEXT_BEAM_PURECUT));
                IPlane pl = (IPlane)new planeClass();
                pl.CreateFromPointAndNormal(csMain.Origin, csMain.ZAxis);
                ILine3d tmpLine = (ILine3d)new Line3dClass();
                // A line through the secondary origin along its Z axis crosses the pure-cut body.
                // The first and last sorted points are projected along X onto the cut plane, and
                // their distance is the height there.
                tmpLine.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis);
                IPoint3dArray arrayOfIntPoints = mod.intersectWithLine(tmpLine);
                if (arrayOfIntPoints.Count > 1)
                {
                    Utils.SortPoints(ref arrayOfIntPoints, secBeam.PhysicalCSMid.ZAxis);
                    IPoint3d ptSt = (IPoint3d)new Point3dClass();
                    IPoint3d ptEnd = (IPoint3d)new Point3dClass();
                    ptSt.setFrom(arrayOfIntPoints[0]);
                    ptEnd.setFrom(arrayOfIntPoints[arrayOfIntPoints.Count - 1]);
                    ptSt.Project(pl, secBeam.PhysicalCSMid.XAxis);
                    ptEnd.Project(pl, secBeam.PhysicalCSMid.XAxis);
                    dHeight = ptSt.DistanceTo(ptEnd);
                    // With three or more points, the inner points give the flange thickness at the
                    // cut as the smaller distance to an outer point.
                    if (arrayOfIntPoints.Count > 2)
                    {
                        IPoint3d ptSt1 = (IPoint3d)new Point3dClass();
                        IPoint3d ptEnd1 = (IPoint3d)new Point3dClass();
                        double dDist1 = double.MaxValue;
                        double dDist2 = double.MaxValue;
                        ptSt1.setFrom(arrayOfIntPoints[1]);
                        ptSt1.Project(pl, secBeam.PhysicalCSMid.XAxis);
                        dDist1 = ptSt.DistanceTo(ptSt1);
                        if (arrayOfIntPoints.Count > 3)
                        {
                            ptEnd1.setFrom(arrayOfIntPoints[2]);
                            ptEnd1.Project(pl, secBeam.PhysicalCSMid.XAxis);
                            dDist2 = ptEnd1.DistanceTo(ptEnd);
                        }
                        dFlangeThickness = Math.Min(dDist1, dDist2);//Between the 2 have to take the closer- Usually this is the case of I cope up, this is the reason to take the distance instead of the flange thickness
                    }
                }
            }
            catch (Exception exception001)
            {
                // If the modeler throws, the height is divided by the sine of the angle between
                // the secondary X axis and its projection on the cut plane, skipping near-zero
                // values. For example, a sine of 0.5 turns 400 into 800.
                IPlane plA = (IPlane)new planeClass();
                plA.CreateFromPointAndNormal(csMain.Origin, csMain.ZAxis);
                IVector3d mVec = secBeam.PhysicalCSMid.XAxis;
                mVec.Project(plA);
                double mAngle = Math.Sin(mVec.GetAngle(secBeam.PhysicalCSMid.XAxis));
                if (mAngle > 0.000001)
                {
                    dHeight /= mAngle;
                    dFlangeThickness /= mAngle;
                }
            }
            return dHeight;
        }

        /// <summary>
        /// Every field is read by parameter name with a default. Several defaults come as metric
        /// and imperial pairs chosen by the joint's units, and others come from the global
        /// settings.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            double nDefaultBoltDiameter = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "Diameter");
            fillerData.dCutBack = (double)Utils.getJointParameter(this.m_joint, "CutBack", Utils.getUnitDependentValue(this.m_joint, 10, 12.7));
            fillerData.nTopCope = (int)Utils.getJointParameter(this.m_joint, "TopCope", 0);
            fillerData.nBottomCope = (int)Utils.getJointParameter(this.m_joint, "BottomCope", 0);
            fillerData.dTopCopeLength = (double)Utils.getJointParameter(this.m_joint, "TopCopeLength", 5.0);
            fillerData.dTopCopeDepth = (double)Utils.getJointParameter(this.m_joint, "TopCopeDepth", 10.0);
            fillerData.dBottomCopeLength = (double)Utils.getJointParameter(this.m_joint, "BottomCopeLength", 5.0);
            fillerData.dBottomCopeDepth = (double)Utils.getJointParameter(this.m_joint, "BottomCopeDepth", 10.0);
            fillerData.nTopCopeSetting4Length = (int)Utils.getJointParameter(this.m_joint, "TopCopeSetting4Length", 1);
            fillerData.nTopCopeSetting4Depth = (int)Utils.getJointParameter(this.m_joint, "TopCopeSetting4Depth", 1);
            fillerData.nBottomCopeSetting4Length = (int)Utils.getJointParameter(this.m_joint, "BottomCopeSetting4Length", 1);
            fillerData.nBottomCopeSetting4Depth = (int)Utils.getJointParameter(this.m_joint, "BottomCopeSetting4Depth", 1);
            fillerData.dCornerSize = (double)Utils.getJointParameter(this.m_joint, "CornerSize", Utils.getUnitDependentValue(this.m_joint, 20.0, 25.4));
            fillerData.nNoChamfers = (int)Utils.getJointParameter(this.m_joint, "NoChamfers", 0);
            // A sloped corner finish replaces the corner size with the main beam flange root
            // radius.
            if ((int)Utils.getJointParameter(this.m_joint, "PlateCornerFinish", 3) == (int)eCornerFinish.eCornerSlope)
            {
                fillerData.dCornerSize = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.FLANGE_CORNER_RADIUS);
            }
            fillerData.nChangeSide = (int)Utils.getJointParameter(this.m_joint, "ChangeSide", 0);
            fillerData.nPlateType = (int)Utils.getJointParameter(this.m_joint, "PlateType", 0);
            fillerData.dPlateThickness = (double)Utils.getJointParameter(this.m_joint, "PlateThickness", (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nFullPlate = (int)Utils.getJointParameter(this.m_joint, "FullPlate", 0);
            fillerData.dHoleTolerance = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(this.m_joint, "BoltsStandard", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(this.m_joint, "BoltsMaterial", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsSet = (string)Utils.getJointParameter(this.m_joint, "BoltsSet", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(this.m_joint, "BoltsDiameter", nDefaultBoltDiameter);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(this.m_joint, "SlotOffset", 0.0);
            fillerData.dSlotLength = (double)Utils.getJointParameter(this.m_joint, "SlotLength", Utils.getUnitDependentValue(this.m_joint, 50, 50.8));
            fillerData.nSlottedPart = (int)Utils.getJointParameter(this.m_joint, "SlottedPart", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(this.m_joint, "SlotDirection", 0);
            fillerData.dPlateLength = (double)Utils.getJointParameter(this.m_joint, "PlateLength", 0.0);
            // Default edge distances are 1.5 times the diameter plus two hole tolerances, so
            // diameter 20 and tolerance 2 give 36. The default spacing is 4.5 × 20 = 90.
            fillerData.dHorizEdgeDistStart = (double)Utils.getJointParameter(this.m_joint, "HorizEdgeDistStart", (1.5 * (nDefaultBoltDiameter + 2 * fillerData.dHoleTolerance)));
            fillerData.dHorizIntermedDist = (double)Utils.getJointParameter(this.m_joint, "HorizIntermedDist", (4.5 * nDefaultBoltDiameter));
            fillerData.dHorizEdgeDistEnd = (double)Utils.getJointParameter(this.m_joint, "HorizEdgeDistEnd", (1.5 * (nDefaultBoltDiameter + 2 * fillerData.dHoleTolerance)));
            fillerData.nCutBackLayout = (int)Utils.getJointParameter(this.m_joint, "CutBackLayout", 1);
            fillerData.nHorizLayout = (int)Utils.getJointParameter(this.m_joint, "HorizLayout", 0);
            fillerData.nBoltsAlignment = (int)Utils.getJointParameter(this.m_joint, "BoltsAlignment", 0);
            fillerData.nHorizNoBolts = (int)Utils.getJointParameter(this.m_joint, "HorizNoBolts", 2);
            fillerData.dVertSetOutDist = (double)Utils.getJointParameter(this.m_joint, "VertSetOutDist", Utils.getUnitDependentValue(this.m_joint, 30, 25.4));
            fillerData.dPlateHeight = (double)Utils.getJointParameter(this.m_joint, "PlateHeight", 0.0);
            fillerData.dGr1VertStartDist = (double)Utils.getJointParameter(this.m_joint, "Gr1VertStartDist", 50.0);
            fillerData.dGr1VertIntermedDist = (double)Utils.getJointParameter(this.m_joint, "Gr1VertIntermedDist", 100.0);
            fillerData.dGr2VertStartDist = (double)Utils.getJointParameter(this.m_joint, "Gr2VertStartDist", 50.0);
            fillerData.dGr2VertIntermedDist = (double)Utils.getJointParameter(this.m_joint, "Gr2VertIntermedDist", 100.0);
            // Stored under "VertEndDist" in the joint, not under the field name.
            fillerData.dVertEdgeDistEnd = (double)Utils.getJointParameter(this.m_joint, "VertEndDist", 50.0);
            fillerData.nVertLayout = (int)Utils.getJointParameter(this.m_joint, "VertLayout", 0);
            fillerData.nGr2NoLines = (int)Utils.getJointParameter(this.m_joint, "Gr2NoLines", 0);
            fillerData.nGr1NoLines = (int)Utils.getJointParameter(this.m_joint, "Gr1NoLines", 2);
            fillerData.dWeldThickMainWeb = (double)Utils.getJointParameter(this.m_joint, "WeldThickMainWeb", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldLengthIfNoBolts = (double)Utils.getJointParameter(this.m_joint, "WeldLengthIfNoBolts", 100.0);
            fillerData.dWeldThickAtSecBeam = (double)Utils.getJointParameter(this.m_joint, "WeldThickAtSecBeam", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
            // The two weld parameters have different names from their fields. The secondary weld
            // defaults to 0 (off) and the main weld to 1 (on).
            fillerData.nWeldTypeToSecBeam = (int)Utils.getJointParameter(this.m_joint, "WeldLocationToSecBeam", 0);

            fillerData.nWeldTypeToMainBeam = (int)Utils.getJointParameter(this.m_joint, "WeldLocationMainWeb", 1);
        }

        /// <summary>
        /// Sets the default values
        /// </summary>
        /// <param name="bUsedForChecking">Used in checking process (true) or used in 'Get...' methods (false)</param>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Defaults to showing load case names; only the single SimpleMax case below turns this
            // off.
            bShowLoadCaseName = true;
            // set up default values
            m_DesignSystem = DesignSystem.Metric;
            // Starts as metric, and then the joint may replace the value with its own design
            // system.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // user's custom page
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "ConclusionReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "StandardEN", (int)(eStandardEN.EN_10025));
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(this.m_joint, this, "DisplayOptions", (DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions")));

            // end of user's custom page

            IJointLoadingCases lcs = (IJointLoadingCases)this.m_joint.GetJointNSAModuleLoadingCases((INodeStressAppModule)this);
            // get forces at the barycenter and decompose them in local CS of the joint
            Utils.computeTheEfforts(this.m_joint, lcs, this.m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);

            // Sized to match, because getCombinedForcesDataAtMain writes one projected value per
            // case into them.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                double dAlpha2Stiff;
                double dV;
                double dN;
                double dM;
                // Projects each case's axial force and shear at the main beam. The other outputs
                // of this call are not kept.
                Utils.getCombinedForcesDataAtMain((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], null, m_dfN[i], m_dfV[i], 0, 0, out m_dfN_proj[i], out m_dfV_proj[i], out dV, out dN, out dM, out dAlpha2Stiff);
            }
            // The default material string from the settings is the fallback plate material.
            string sMainBeamMaterial = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material");
            m_MainBeamMaterial = new Material(((IEqualPartObject)this.m_joint.InputObjects[0]).Material.ToString());
            m_SecBeamMaterial = new Material(((IEqualPartObject)this.m_joint.InputObjects[1]).Material.ToString());

            // For checking, the plate material comes from the first created object with the
            // "LugPlate#1" role, or the default if none is found. Outside checking the default is
            // always used.
            if (bUsedForChecking)
            {
                string material = sMainBeamMaterial;
                for (int i = 0; i < this.m_joint.CreatedObjects.Count; i++)
                {
                    if (this.m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "LugPlate#1")
                    {
                        material = ((IEqualPartObject)this.m_joint.CreatedObjects[i]).Material.ToString();
                        break;
                    }
                }
                m_PlateMaterial = new Material(material);
            }
            else
            {
                m_PlateMaterial = new Material(sMainBeamMaterial);
            }
        }
        /// <summary>
        /// Sets the input beam data
        /// </summary>
        /// <param name="Report"></param>
        private void setInputBeamData(JointDesignReport Report)
        {
            // Creates the formatter and writes the title and one subsection per beam. The beam
            // materials must already be loaded by setDefaultValues.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(this.m_joint.Units));
            // add main, secondary beams to report
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ShearPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
            string runName = "";
            string designation = "";
            // Each beam is listed with its profile run name, its ID within the joint and its
            // material run name.
            designation = Utils.GetAstID(this.m_joint, (IBeam)this.m_joint.InputObjects[0]);
            runName = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["MainBeam"], runName, designation, m_MainBeamMaterial.MaterialRunName));
            designation = Utils.GetAstID(this.m_joint, (IBeam)this.m_joint.InputObjects[1]);
            runName = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam"], runName, designation, m_SecBeamMaterial.MaterialRunName));
        }

        #endregion
    }
    // end of ShearPlate class
}
