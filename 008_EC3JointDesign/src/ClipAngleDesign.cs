/*
 * Runs strength checks on a clip-angle joint between a main beam (input object 0) and a secondary
 * beam (input object 1), and writes the results to text and detailed reports. The host reaches it
 * as a COM module: it asks for property pages, processing modes and report file names, then calls
 * CheckJoint. CheckJoint runs in a fixed order. setDefaultValues loads forces per load case,
 * materials and angle leg lengths. readFillerData, which needs the main leg length, fills a
 * JointFillerData struct. computeCopeData and computeAngleLength set member fields, the two bolt
 * patterns are built, and then bolt or weld, angle, web and cope checks run for each load case.
 * Per-case forces, cope sizes and angle dimensions are shared through member fields, while the
 * struct goes by value to most helpers, so their changes to it stay local.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DotNetRoots;
using DotNetRoots.DatabaseAccess;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using eProfCommonData = AstSTEELAUTOMATIONLib.eProfCommonData;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using ILine3d = AstSTEELAUTOMATIONLib.ILine3d;
using IPoint3dArray = AstSTEELAUTOMATIONLib.IPoint3dArray;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;
using Point3d = DSCGEOMCOMLib.Point3d;
using ProfType = DSCPROFILESACCESSCOMLib.ProfType;

namespace EC3JointDesign
{
    /// <summary>
    /// COM-registered joint module. Joint must be set before any other member is used, because
    /// nearly every method dereferences m_joint and expects exactly two beams in its InputObjects.
    /// </summary>
    [Guid("7EABA52E-56B2-4298-BDFD-805446DB4926")]
    [ComVisible(true)]
    public class ClipAngleDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Built from the joint units inside CheckJoint and setInputBeamData. It stays null until
        /// one of them runs, so GenericString.Format can only be used after that.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        private StressModuleJoint m_joint;
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        /// <summary>
        /// Starts as Metric. setDefaultValues overwrites it from the joint, and it is passed into
        /// every bolt pattern and check object.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.Metric;
        /// <summary>
        /// Dialog instances live from GetUserPages, GetUserSettingsPages or GetUserTorsorsPage
        /// until the matching Free method disposes them and clears the field.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;
        /// <summary>
        /// Report and check options. The constructor gives them defaults, and setDefaultValues
        /// reloads them from the module data stored on the joint.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private eDisplayOptions m_DisplayOptions;

        /// <summary>
        /// The per-case arrays start with one element each, so they are non-null before
        /// setDefaultValues replaces them with arrays sized to the real load-case count.
        /// </summary>
        public ClipAngleDesign()
        {
            m_nRecalculateSimpleMaxTorsor = 0;
            m_sCaseName = new string[1];
            m_dfM = new double[1];
            m_dfN = new double[1];
            m_dfV = new double[1];
            m_dfV_proj = new double[1];
            m_dfN_proj = new double[1];
            m_dfTopCopeLength = 0.0;
            m_dfTopCopeDepth = 0.0;
            m_dfBottomCopeLength = 0.0;
            m_dfBottomCopeDepth = 0.0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            m_StandardEN = eStandardEN.EN_10025;
            m_DisplayOptions = eDisplayOptions.FormulaAndResults;
            m_WeldsThickness = new List<WeldInfo>();
        }

        ~ClipAngleDesign()
        {
        }

        public String ModuleName { get { return "EC3 Design"; } }
        /// <summary>
        /// The setter ignores the assigned value, so reading Standard gives the same text every
        /// time.
        /// </summary>
        public String Standard { get { return "Standard"; } set { } }
        public bool DesignEngineAvailable() { return true; }
        /// <summary>
        /// Export, import and presize are not implemented and return JS_Undefined.
        /// GetProcessingModes reports them as unavailable to match.
        /// </summary>
        public eJointStatus ExportJoint() { return eJointStatus.JS_Undefined; }

        /// <summary>
        /// Disposes the torsors and settings pages and nulls the fields, so a second call does
        /// nothing. The simple torsors page is released separately by FreeUserTorsorsPage.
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

        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }
        public void InvalidFeature(int reserved) { }
        public string GetExportName() { return ""; }
        public string GetImportName() { return ""; }
        /// <summary>
        /// For the quick report the name always ends in .txt. Otherwise the stored ReportFormat
        /// picks the extension: 0 gives .rtf and any other value, such as 1, gives .html.
        /// m_DetailedReportFormat is updated to match as a side effect.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            int nUserSelection = (int)Utils.getJointNSAModuleSpecificData(m_joint,
                this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            if (nUserSelection == 0)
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
        /// Only checking and load-case use are offered; presize, import and export are all reported
        /// false.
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
        /// Creates a torsors dialog bound to this module and hands its window handle to the host as
        /// a rule page. The dialog is kept in m_pTorsorsPage until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(page);
        }

        /// <summary>
        /// The sheet prompt and the page title use the same resource number.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// Unlike the other page methods, this one fills a page the caller already owns instead of
        /// appending a new one to an array.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }
        public eJointStatus ImportJoint() { return eJointStatus.JS_Undefined; }
        /// <summary>
        /// Returns JS_Undefined with no report unless the joint has exactly two input objects.
        /// Otherwise it ORs every check's status for every load case into one result and writes the
        /// conclusion and detailed report files.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus eStatus = eJointStatus.JS_Undefined;
            if (m_joint.InputObjects.Count != 2)
                return eStatus;

            // Starts from JS_Verified and combines each later check result into it with bitwise
            // OR.
            eStatus = eJointStatus.JS_Verified;

            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));

            Report.Name = Prompts.Instance["ClipAngle_ReportTitle"];
            bool bShowLoadCaseName = false;
            // Must run before readFillerData. It fills the force arrays, resolves the three
            // materials and calls getAngleData, which sets m_dfLegLengthOnMain, and readFillerData
            // uses that value for the horizontal end distance.
            setDefaultValues(true, out bShowLoadCaseName);
            // Created here so GenericString is available for the load-case titles in the loop
            // below.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>(){{AstCrtlDb.Instance.readUPS_PRP(130001)},
                {AstCrtlDb.Instance.readUPS_PRP(96842)}});
            EC3Utils.addForcesAtEdges();
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3ClipAngle_NSAModule");
            JointFillerData fillerData;
            fillerData = new JointFillerData();
            // readFillerData fills the struct by reference. The helpers after it receive copies,
            // so cope and angle-length results come back only through member fields such as
            // m_dfTopCopeDepth and m_dfAngleLength.
            readFillerData(ref fillerData);

            // Prepare some computations
            computeCopeData(fillerData);
            computeAngleLength(fillerData);
            // Zero-row placeholders. The out parameters below replace them, and either may come
            // back null when that side is welded or has no bolts.
            RectangularBoltPattern BoltPatternMain = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternSec = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            // Because fillerData is passed by value, the stagger row reduction inside each builder
            // stays local. Both patterns start from the same nGr1NoLines read from the parameters.
            getBoltPatternOnMainBeam(fillerData, out BoltPatternMain);
            getBoltPatternOnSecBeam(fillerData, out BoltPatternSec);

            // Do the checking
            for (int nCase = 0; nCase < m_sCaseName.Length; ++nCase)
            {
                // Each load case opens its own report section. Every check below reads the force
                // arrays at index nCase.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nCase]));

                // Bolt(s) / Weld(s) over main beam
                if (0 == fillerData.nWeldedAt || 2 == fillerData.nWeldedAt)
                {
                    // nWeldedAt 0 or 2 means bolts on the main side, and 1 or 3 means a weld.
                    // Together with the secondary branch this makes 0 bolted on both sides, 1
                    // welded on main, 2 welded on secondary and 3 welded on both.
                    eStatus |= checkBoltsOnMain(Report, BoltPatternMain, ref fillerData, nCase);
                }
                else
                {
                    eStatus |= checkWeldOnMain(Report, fillerData, nCase);
                }

                // Angle leg strength
                eStatus |= checkAngleOnMain(Report, BoltPatternMain, fillerData, nCase);

                // Bolt(s) / Weld(s) over second beam
                if (0 == fillerData.nWeldedAt || 1 == fillerData.nWeldedAt)
                {
                    // The mirror of the main-side choice: nWeldedAt 0 or 1 keeps bolts on the
                    // secondary beam, and 2 or 3 sends the check to the secondary weld.
                    eStatus |= checkBoltsOnSecondary(Report, BoltPatternSec, ref fillerData, nCase);
                }
                else
                {
                    eStatus |= checkWeldOnSecondary(Report, fillerData, nCase);
                }

                // Angle leg strength
                eStatus |= checkAngleOnSecondary(Report, BoltPatternSec, fillerData, nCase);

                // Shear strength over secondary beam web net area
                eStatus |= checkBeam(Report, BoltPatternSec, fillerData, nCase);

                // Check beam coping if exists
                if (!Utils.Equals(m_dfTopCopeLength, 0.0) || !Utils.Equals(m_dfBottomCopeLength, 0.0))
                    eStatus |= checkCopedBeamStrength(Report, fillerData, nCase);
            }

            // Runs once after all cases. The weld summary holds the entries collected during case
            // 0 of the weld checks.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addConclusion(Report, eStatus);
            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // ShortTxt produces the conclusion report and any other format produces the short
            // report. Both go to the same .txt file name returned by GetLastReportFilename.
            if (eTextReportFormat.ShortTxt == m_ConclusionReportFormat)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            // The extension matches the detailed-report branch of GetLastReportFilename: RTF goes
            // to .rtf and anything else to .html.
            if (eDetailedReportFormat.RTF == m_DetailedReportFormat)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            return eStatus;
        }
        public eJointStatus PresizeJoint() { return eJointStatus.JS_Undefined; }

        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        private int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Per-load-case data filled by setDefaultValues. All arrays share the index nCase, and
        /// m_dfN_proj and m_dfV_proj are resized to m_sCaseName.Length.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM;
        private double[] m_dfN;
        private double[] m_dfV;
        /// <summary>
        /// Axial and shear forces projected at the main beam by Utils.getCombinedForcesDataAtMain,
        /// one entry per load case.
        /// </summary>
        private double[] m_dfV_proj;
        private double[] m_dfN_proj;
        /// <summary>
        /// Built in setDefaultValues: main and secondary from the input beams, and the angle from
        /// the created cleat or the default material setting.
        /// </summary>
        private Material m_MainBeamMaterial;
        private Material m_SecBeamMaterial;
        private Material m_AngleMaterial;
        /// <summary>
        /// Cope dimensions set by computeCopeData and clamped there to be non-negative.
        /// checkCopedBeamStrength may zero them, and since they are fields, that zeroing stays in
        /// force for later load cases.
        /// </summary>
        private double m_dfTopCopeLength;
        private double m_dfTopCopeDepth;
        private double m_dfBottomCopeLength;
        private double m_dfBottomCopeDepth;
        /// <summary>
        /// Angle section thickness and leg lengths come from getAngleData. m_dfAngleLength comes
        /// from computeAngleLength and is used as the check length wherever no bolt pattern exists.
        /// </summary>
        private double m_dfAngleThickness;
        private double m_dfAngleLength;
        private double m_dfLegLengthOnMain;
        private double m_dfLegLengthOnSec;
        /// <summary>
        /// Weld names and throat sizes collected for the report summary. The weld checks add an
        /// entry only while checking load case 0.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;

        private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }

        /// <summary>
        /// Checks the bolts through the angle leg and the main beam using projected forces, and
        /// adds a shear-and-tension interaction check when the projected axial force pulls.
        /// </summary>
        private eJointStatus checkBoltsOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            double[] dfT = new double[2];
            double[] fFy = new double[2];

            // Set beam(s) and bolt(s) material(s) (necessary for bolt shear check)
            dfT[0] = m_dfAngleThickness;
            bool bIsMainBeamRotated;
            // The second ply thickness depends on orientation: the main beam web thickness when it
            // is rotated, the flange thickness otherwise.
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotated, true);
            dfT[1] = bIsMainBeamRotated ? (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tweb) : (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tfl);
            // Despite the array name, each entry takes the material's Fu value, paired by index
            // with the thicknesses in dfT: index 0 is the angle, index 1 the main beam.
            fFy[0] = m_AngleMaterial.Fu;
            fFy[1] = m_MainBeamMaterial.Fu;

            // Get edge distances
            double dLeftOffset, dTopOffset, dBottomOffset;
            // bColSit comes back true when the main beam is not rotated. In that case the top
            // offset is zero and the left offset centres the bolt columns.
            bool bColSit;
            getEdgeDistancesOnMain(BoltPattern, fillerData, out dLeftOffset, out dTopOffset, out dBottomOffset, out bColSit);

            // Check the bolts
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dfT, fFy);
            // Only ply 1, the beam, gets edge offsets. Setting both horizontal offsets to
            // double.MaxValue keeps horizontal edge distances from governing on the main side.
            BoltCheck.BoltVerticalTopOffset[1] = dTopOffset;
            BoltCheck.BoltVerticalBottomOffset[1] = dBottomOffset;
            BoltCheck.BoltHorizontalLeftOffset[1] = double.MaxValue;
            BoltCheck.BoltHorizontalRightOffset[1] = double.MaxValue;
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
            BoltCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1; // Checking a single part (the angle) but results must refer to the joint
            // The main side uses one shear plane. The secondary side uses two when two angles
            // clamp the web.
            BoltCheck.NumberOfShearPlanes = 1;
            BoltCheck.SlottedHoles = fillerData.nSlottedPart;
            BoltCheck.SlottedDirection = fillerData.nSlotDirection;
            BoltCheck.BoltCheckingOnMain = true;
            BoltCheck.ColumnSituation = bColSit;
            BoltCheck.BeamWebThickness = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tweb);
            BoltCheck.StandardEN = m_StandardEN;
            // Check returns 0 when everything passes. Its first argument (zero here) is followed
            // by this case's projected axial force and shear.
            eStatus = 0 == BoltCheck.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;
            // The interaction check runs only for positive projected axial force. For example,
            // N_proj = 12 runs it, while 0 or -5 skip it.
            if (m_dfN_proj[nTorsorsIndex] > 0.0)
                eStatus |= 0 == BoltCheck.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], 0.0) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Checks the bolts through the angle leg and the secondary web. The vertical edge offsets
        /// are measured against the secondary height at the cut, less any copes.
        /// </summary>
        private eJointStatus checkBoltsOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, ref JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            double[] dfT = new double[2];
            double[] fFy = new double[2];
            double dBeamHeight = BoltPattern.TotalVerticalLength;
            // The height is measured where the secondary beam is cut, so a skewed or sloped beam
            // gives its real depth in the joint plane.
            double dBeamHeightAtShortening = getSecBeamHeightAtShortening();
            double dBoltRowsStartDistOffsetToBeam = 0d;
            // Distance from the top of the secondary, below any top cope, to the first bolt row.
            dBoltRowsStartDistOffsetToBeam = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);

            // Set beam(s) and bolt(s) material(s) (necessary for bolt shear check)
            dfT[0] = m_dfAngleThickness;
            dfT[1] = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tweb);
            fFy[0] = m_AngleMaterial.Fu;
            fFy[1] = m_SecBeamMaterial.Fu;

            // Check the bolts
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dfT, fFy);
            BoltCheck.BoltVerticalTopOffset[1] = dBoltRowsStartDistOffsetToBeam;
            // Remaining edge below the last row. For example, height 400, VertLength 150, evT 50,
            // evB 50, start offset 45 and top cope 30 give 400-150-50-50-75-0 = 75.
            BoltCheck.BoltVerticalBottomOffset[1] = dBeamHeightAtShortening - BoltPattern.VertLength - BoltPattern.evT - BoltPattern.evB - (dBoltRowsStartDistOffsetToBeam + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
            BoltCheck.BoltHorizontalLeftOffset[1] = -fillerData.dCutBack; // Fictitious but to suit computations
            BoltCheck.BoltHorizontalRightOffset[1] = double.MaxValue;
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
            BoltCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1; // Checking a single part (the angle) but results must refer to the joint
            // With two angles (nNoAngles 0) the bolts through the web shear on two planes; with
            // one angle, on one.
            BoltCheck.NumberOfShearPlanes = 0 == fillerData.nNoAngles ? 2 : 1;
            BoltCheck.SlottedHoles = fillerData.nSecSlottedPart;
            BoltCheck.SlottedDirection = fillerData.nSecSlotDirection;
            BoltCheck.StandardEN = m_StandardEN;
            // Alignment 0 uses the projected N and V; any other value uses the raw per-case N and
            // V arrays.
            if (0 == fillerData.nBoltsAlignment) // If aligned are used, calculations depend on geometrical offsets, otherwise on loads
                eStatus = 0 == BoltCheck.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;
            else
                eStatus = 0 == BoltCheck.Check(0.0, m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Checks the angle leg on the main beam in shear. It marks the check eccentric when the
        /// bolt group centre is not at the main beam's mid-depth.
        /// </summary>
        private eJointStatus checkAngleOnMain(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            // With no bolt pattern, as on a welded side, the angle length stands in for the bolted
            // length.
            ShearVerification ShearCheck = new ShearVerification(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, (null != BoltPattern) ? BoltPattern.TotalVerticalLength : m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial);
            ShearCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1;
            ShearCheck.ShearCheckingOnMain = true;

            //check joint eccentricity
            double dBoltGrpCentroidVertDist = 0.0;
            double dMainBeamMiddlecut = 0.0;

            if (BoltPattern != null)
            {
                // Bolt group centroid measured from the top. For example, a start offset of 100
                // and a total vertical length of 200 put it at 200.
                dBoltGrpCentroidVertDist = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true) + BoltPattern.TotalVerticalLength / 2;

                IVector3d pMainBeamAxis, oBeamWidthAxis, pHeightAxis;
                Utils.getAngleDirections(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out pMainBeamAxis, out oBeamWidthAxis, out pHeightAxis);
                bool bIsMainBeamRotated;
                Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotated, true);
                double dMainBeamHeight = 0.0;
                // Depth along the main axis: profile h when the main beam is rotated, profile b
                // otherwise.
                if (bIsMainBeamRotated)
                {
                    dMainBeamHeight = Utils.getGeometricalData(m_joint.InputObjects[0] as IBeam, eProfCommonData.PD_h);
                }
                else
                {
                    dMainBeamHeight = Utils.getGeometricalData(m_joint.InputObjects[0] as IBeam, eProfCommonData.PD_b);
                }
                IPoint3d MiddleCutPoint;
                // Moves from the physical start origin by half the depth along the main axis. The
                // distance from that point to StartPoint is compared with the centroid within
                // Utils.Equals tolerance.
                Utils.movePoint((m_joint.InputObjects[0] as IBeam).PhysicalCSStart.Origin, pMainBeamAxis, dMainBeamHeight / 2, out MiddleCutPoint);

                dMainBeamMiddlecut = MiddleCutPoint.DistanceTo((m_joint.InputObjects[0] as IBeam).StartPoint);

                if (!Utils.Equals(dBoltGrpCentroidVertDist, dMainBeamMiddlecut))
                    ShearCheck.IsEccentric = true;
            }

            // The sign of V is passed separately, so Check works on its magnitude.
            ShearCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
            eStatus = 0 == ShearCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Same shear check for the secondary leg. Axes and rotation are evaluated with the beams
        /// swapped, so the secondary beam takes the main role.
        /// </summary>
        private eJointStatus checkAngleOnSecondary(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            ShearVerification ShearCheck = new ShearVerification(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, (null != BoltPattern) ? BoltPattern.TotalVerticalLength : m_dfAngleLength, m_dfAngleThickness, m_AngleMaterial);

            double dBoltGrpCentroidVertDist = 0.0;
            double dSecBeamMiddlecut = 0.0;

            if (BoltPattern != null)
            {
                // The centroid is measured below the top cope, because the secondary variant of
                // getBoltRowsStartDistOffsetToBeam subtracts the top cope depth.
                dBoltGrpCentroidVertDist = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false)
                    + BoltPattern.TotalVerticalLength / 2;

                IVector3d pAxis1, pAxis2, pAxis3;
                Utils.getAngleDirections(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, out pAxis1, out pAxis2, out pAxis3);
                bool bIsMainBeamRotated;
                Utils.isMainBeamRotated(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[0] as IBeam, out bIsMainBeamRotated, true);
                double dSecBeamHeight = 0.0;
                if (bIsMainBeamRotated)
                {
                    dSecBeamHeight = Utils.getGeometricalData(m_joint.InputObjects[1] as IBeam, eProfCommonData.PD_h);
                }
                else
                {
                    dSecBeamHeight = Utils.getGeometricalData(m_joint.InputObjects[1] as IBeam, eProfCommonData.PD_b);
                }

                IPoint3d MiddleCutPoint;
                Utils.movePoint((m_joint.InputObjects[1] as IBeam).PhysicalCSStart.Origin, pAxis1, dSecBeamHeight / 2, out MiddleCutPoint);

                 dSecBeamMiddlecut = MiddleCutPoint.DistanceTo((m_joint.InputObjects[1] as IBeam).StartPoint);

                if (!Utils.Equals(dBoltGrpCentroidVertDist, dSecBeamMiddlecut))
                    ShearCheck.IsEccentric = true;
            }

            ShearCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1; // Checking a single part (the angle) but results must refer to the joint
            ShearCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
            eStatus = 0 == ShearCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Checks shear of the secondary web, with web thickness tw, over the bolted length, or
        /// over the angle length when the secondary side is welded.
        /// </summary>
        private eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            double dThickness = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tweb);
            BeamStrengthCheck BeamCheck = new BeamStrengthCheck(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                (null != BoltPattern) ? BoltPattern.TotalVerticalLength : m_dfAngleLength, dThickness, new ProfileData(m_joint.InputObjects[1] as IBeam));
            // Top and bottom offsets are set only for a bolted secondary side. On a welded side
            // only the left offset and the force are supplied.
            if (null != BoltPattern)
            {
                double dBoltRowsStartDistOffsetToBeam = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, false);
                BeamCheck.TopOffset = dBoltRowsStartDistOffsetToBeam;
                // Same bottom-edge formula as in checkBoltsOnSecondary, so both checks see the
                // same net web edge.
                BeamCheck.BottomOffset = getSecBeamHeightAtShortening() - BoltPattern.VertLength - BoltPattern.evT - BoltPattern.evB - (dBoltRowsStartDistOffsetToBeam + m_dfTopCopeDepth) - m_dfBottomCopeDepth;
            }
            BeamCheck.LeftOffset = -fillerData.dCutBack; // Fictitious but to suit computations
            BeamCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0;
            eStatus = 0 == BeamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Checks the coped secondary section. It returns JS_Verified without a report section when
        /// neither cope really exists.
        /// </summary>
        private eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // Hide not actually existing ones
            if (fillerData.nTopCope > 1)
            {
                // Cope flags above 1 zero the member fields themselves, so the cope stays hidden
                // for later load cases and checks as well.
                m_dfTopCopeDepth = 0;
                m_dfTopCopeLength = 0;
            }
            if (fillerData.nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0;
                m_dfBottomCopeLength = 0;
            }

            // Returns only when both copes are absent, where absent means a flag above 1, or a
            // depth or length that is zero or negative. For example, a top cope of 0 x 0 and a
            // bottom cope 20 deep but 0 long returns here.
            if (fillerData.nTopCope > 1 || 0 > m_dfTopCopeDepth || Utils.Equals(m_dfTopCopeDepth, 0.0) ||
                0 > m_dfTopCopeLength || Utils.Equals(m_dfTopCopeLength, 0.0))
                if (fillerData.nBottomCope > 1 || 0 > m_dfBottomCopeDepth || Utils.Equals(m_dfBottomCopeDepth, 0.0) ||
                    0 > m_dfBottomCopeLength || Utils.Equals(m_dfBottomCopeLength, 0.0))
                    return eJointStatus.JS_Verified; // When no copes or negative copes; nothing to do

            eJointStatus eStatus;
            ProfileData pSecBeamProfData = new ProfileData(m_joint.InputObjects[1] as IBeam);
            CopedBeamStrengthCheck BeamCheck = new CopedBeamStrengthCheck(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, pSecBeamProfData, m_SecBeamMaterial,
                m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dCutBack);
            // Plastic modulus of the secondary profile reduced by both cope depths.
            BeamCheck.PlasticSectionModulus = Utils.getSectionPlasticModulus(m_joint.InputObjects[1] as IBeam, m_dfTopCopeDepth, m_dfBottomCopeDepth);
            eStatus = 0 == BeamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) ? eJointStatus.JS_Verified : eJointStatus.JS_UnVerified;

            return eStatus;
        }

        /// <summary>
        /// Checks the fillet weld of the angle leg to the main beam as a three-sided outline: the
        /// angle length plus two runs of the main leg length. The result is reported per joint
        /// through NumberOfIdenticalConnObjs.
        /// </summary>
        private eJointStatus checkWeldOnMain(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus;
            double dWeldLenBottom = m_dfAngleLength;
            double dWeldLenTop = m_dfLegLengthOnMain;
            double dWeldLenRight = m_dfLegLengthOnMain;

            // Moments of inertia for welds
            double dIx = 0.0, dIy = 0.0;
            // Arguments go as right, top, bottom, while the method's parameters are named top,
            // bottom, right. Inside, the angle length therefore lands in dWeldLenRight and sets
            // the vertical run of the outline.
            computeInertiaMomentsForWeldAtSecondary(dWeldLenRight, dWeldLenTop, dWeldLenBottom,
                fillerData.dWeldThicknessMain, out dIx, out dIy);

            double dCx = 0.0, dCy = 0.0;
            WeldInfo.ComponentOfRadialDistance(dWeldLenRight + fillerData.dWeldThicknessMain, dWeldLenTop + fillerData.dWeldThicknessMain, dWeldLenBottom, fillerData.dWeldThicknessMain, out dCx, out dCy);

            // Total run less six throat sizes. For example, 100 + 100 + 250 - 6 x 6 = 414.
            double dWeldPerimeter = dWeldLenRight + dWeldLenTop + dWeldLenBottom - 6.0 * fillerData.dWeldThicknessMain;

            WeldInfo pWeldInfo = new WeldInfo(1, fillerData.dWeldThicknessMain, dWeldPerimeter, WeldInfo.getMinimumWeldLength(new List<double>() { dWeldLenRight, dWeldLenTop, dWeldLenBottom }, fillerData.dWeldThicknessMain),
                dWeldPerimeter, new Material[2] { m_MainBeamMaterial, m_AngleMaterial });
            pWeldInfo.Cx = dCx;
            pWeldInfo.Cy = dCy;
            pWeldInfo.Ix = dIx;
            pWeldInfo.Iy = dIy;

            var WeldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, pWeldInfo);
            WeldCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1;
            Report.AddChapter(Prompts.Instance["JCheck_WeldMain"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            eStatus = WeldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Two angles (nNoAngles 0) use formula 1 and a single angle uses formula 2. Both take
            // the magnitudes of the unprojected N and V.
            if (0 == fillerData.nNoAngles)
                eStatus |= WeldCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
            else
                eStatus |= WeldCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            // Adding the entry only for load case 0 lists each weld once, however many load cases
            // there are.
            if (0 == nTorsorsIndex)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(6), Thickness = fillerData.dWeldThicknessMain });
            }
            return eStatus;
        }

        /// <summary>
        /// Same weld check on the secondary side. Both legs are shortened by the cut-back, which
        /// also becomes the eccentricity offset, and formula 2 is used for any number of angles.
        /// </summary>
        private eJointStatus checkWeldOnSecondary(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus eStatus = eJointStatus.JS_UnVerified;
            double dWeldLenBottom = m_dfAngleLength;
            // For example, a secondary leg of 100 with a cut-back of 10 leaves 90 per leg, so with
            // a 250 length and a 6 throat the perimeter is 90+90+250-36 = 394.
            double dWeldLenTop = m_dfLegLengthOnSec - fillerData.dCutBack;
            double dWeldLenRight = m_dfLegLengthOnSec - fillerData.dCutBack;
            double dEccentricityOffset = fillerData.dCutBack;

            // Welds on the secondary beam notch...
            double dIx = 0.0, dIy = 0.0;
            computeInertiaMomentsForWeldAtSecondary(dWeldLenRight, dWeldLenTop, dWeldLenBottom,
                fillerData.dWeldThicknessSec, out dIx, out dIy);

            double dCx = 0.0, dCy = 0.0;
            WeldInfo.ComponentOfRadialDistance(dWeldLenRight + fillerData.dWeldThicknessSec, dWeldLenTop + fillerData.dWeldThicknessSec, dWeldLenBottom, fillerData.dWeldThicknessSec, out dCx, out dCy);

            double dWeldPerimeter = dWeldLenRight + dWeldLenTop + dWeldLenBottom - 6.0 * fillerData.dWeldThicknessSec;

            WeldInfo pWeldInfo = new WeldInfo(1, fillerData.dWeldThicknessSec, dWeldPerimeter, WeldInfo.getMinimumWeldLength(new List<double>() { dWeldLenRight, dWeldLenTop, dWeldLenBottom }, fillerData.dWeldThicknessSec),
                dWeldPerimeter, new Material[2] { m_SecBeamMaterial, m_AngleMaterial });
            pWeldInfo.Cx = dCx;
            pWeldInfo.Cy = dCy;
            pWeldInfo.Ix = dIx;
            pWeldInfo.Iy = dIy;
            pWeldInfo.EccentricityOffset = dEccentricityOffset;

            var WeldCheck = new WeldStrengthCheckNew(EC3Joints.ClipAngle, new UnitsManager(m_joint.Units), Report, m_DesignSystem, pWeldInfo);
            WeldCheck.NumberOfIdenticalConnObjs = 0 == fillerData.nNoAngles ? 2 : 1;
            Report.AddChapter(Prompts.Instance["JCheck_WeldSec"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            eStatus = WeldCheck.CheckConditions();
            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            eStatus |= WeldCheck.CheckWeldFormula2(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));

            if (0 == nTorsorsIndex)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(7), Thickness = fillerData.dWeldThicknessSec });
            }
            return eStatus;
        }

        /// <summary>
        /// Derives the edge distances of the bolt group on the main beam. Rotated main beams get
        /// top and bottom offsets; otherwise it is treated as a column, with a centred left offset.
        /// </summary>
        private void getEdgeDistancesOnMain(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            dLeftOff = 0.0;
            // Top offset uses the main-beam variant, which adds the level difference between the
            // two beam tops.
            dTopOff = getBoltRowsStartDistOffsetToBeam(fillerData, BoltPattern, true);
            dBottomOff = 0.0;
            bColumnSituation = false;

            double dV = 0, dH = 0;
            int i;
            // Sums every column and row gap entry of the pattern to get the overall horizontal
            // span dH and vertical span dV.
            for (i = 0; i < BoltPattern.IntermedDistCols.Length; ++i)
                dH += BoltPattern.IntermedDistCols[i];
            for (i = 0; i < BoltPattern.IntermedDistRows.Length; ++i)
                dV += BoltPattern.IntermedDistRows[i];
            IBeam pMain = m_joint.InputObjects[0] as IBeam,
                pSec = m_joint.InputObjects[1] as IBeam;
            bool bRot;
            Utils.isMainBeamRotated(pMain, pSec, out bRot, true);
            if (bRot)
            {
                // Ignore Left and Right nominal eh values (as designer may put it otherwise)
                // This is better as no inconsistency
                dBottomOff = (double)pMain.getProfType().getGeometricalData(eProfCommonData.PD_h) - dV - dTopOff;
                return;
            }
            // Column situation
            dTopOff = 0;
            // Centres the bolt columns across the main profile depth. For example, h = 300 and dH
            // = 100 give a left offset of 100.
            dLeftOff = ((double)pMain.getProfType().getGeometricalData(eProfCommonData.PD_h) - dH) / 2;
            bColumnSituation = true;
        }

        /// <summary>
        /// Total angle length comes from the vertical bolt layout, unless the joint is welded on
        /// both sides, where the AngleLength parameter is used directly.
        /// </summary>
        private void computeAngleLength(JointFillerData fillerData)
        {
            int nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            // WeldedAt is read again from the joint here instead of from fillerData.nWeldedAt.
            // Both read the same parameter with the same default.
            if (3 != nWeldedAt)
            {
                // End distance plus each group's start distance and row spacings. For example, 50
                // + (3-1) x 75 + 50 = 250 with no second group.
                m_dfAngleLength = fillerData.dVertEdgeDistEnd;
                if (fillerData.nGr1NoLines > 0)
                    m_dfAngleLength += (fillerData.nGr1NoLines - 1) * fillerData.dGr1VertIntermedDist + fillerData.dGr1VertStartDist;
                if (fillerData.nGr2NoLines > 0)
                    m_dfAngleLength += (fillerData.nGr2NoLines - 1) * fillerData.dGr2VertIntermedDist + fillerData.dGr2VertStartDist;
                // Stagger modes 1 and 2 add half a spacing for each group present. For example,
                // 250 + 75/2 = 287.5.
                if (1 == fillerData.nBoltStagger || 2 == fillerData.nBoltStagger)
                {
                    if (fillerData.nGr1NoLines > 0)
                        m_dfAngleLength += fillerData.dGr1VertIntermedDist / 2.0;
                    if (fillerData.nGr2NoLines > 0)
                        m_dfAngleLength += fillerData.dGr2VertIntermedDist / 2.0;
                }
            }
            else
                m_dfAngleLength = (double)Utils.getJointParameter(m_joint, "AngleLength", 0.0);
        }

        /// <summary>
        /// Builds the main-side bolt pattern: row gaps from both vertical groups, column gaps from
        /// the main horizontal settings, and hole sizes per ply. It yields null when that side is
        /// welded or has no bolts.
        /// </summary>
        private void getBoltPatternOnMainBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Stagger mode 3 drops one row on the main side. fillerData is a local copy, so
            // CheckJoint and the secondary pattern keep the original row count.
            if (3 == fillerData.nBoltStagger)
                --fillerData.nGr1NoLines;
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGr1NoLines + fillerData.nGr2NoLines, fillerData.nHorizNoBolts, fillerData.dBoltDiameter, 2);
            BoltPattern.evT = fillerData.dGr1VertStartDist;
            // Row gaps fill indices 1 to nGr1NoLines-1, and evT holds the top edge. For example,
            // three group-1 rows at 75 and an end distance of 50 give [1] = 75, [2] = 75, [3] =
            // 50.
            for (int i = 1; i < fillerData.nGr1NoLines; ++i)
                BoltPattern.IntermedDistRows[i] = fillerData.dGr1VertIntermedDist;
            if (fillerData.nGr2NoLines > 0)
            {
                // The first gap of group 2 is its start distance, placed just after the last
                // group-1 slot.
                BoltPattern.IntermedDistRows[fillerData.nGr1NoLines] = fillerData.dGr2VertStartDist;
                for (int i = 1; i < fillerData.nGr2NoLines; ++i)
                    BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + i] = fillerData.dGr2VertIntermedDist;
            }
            // The last slot holds the end distance below the final row.
            BoltPattern.IntermedDistRows[fillerData.nGr1NoLines + fillerData.nGr2NoLines] = fillerData.dVertEdgeDistEnd;
            // Columns run from ehL, the derived end distance, through the spacings to the start
            // distance in the last slot. For example, two columns at 50 with a start of 45 give
            // [1] = 50, [2] = 45.
            BoltPattern.ehL = fillerData.dHorizEdgeDistEnd;
            for (int i = 1; i < fillerData.nHorizNoBolts; ++i)
                BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDist;
            BoltPattern.IntermedDistCols[fillerData.nHorizNoBolts] = fillerData.dHorizEdgeDistStart;
            // j picks one of the two plies. A slotted-part code of 1 slots ply 1 only, 2 slots ply
            // 0 only, 3 slots both, and other values leave round holes.
            for (int j = 0; j < 2; ++j)
            {
                if ((0 == j && (2 == fillerData.nSlottedPart || 3 == fillerData.nSlottedPart))
                    || (1 == j && (1 == fillerData.nSlottedPart || 3 == fillerData.nSlottedPart)))
                {
                    // Direction 0 puts the slot length and offset horizontally; any other value
                    // puts them vertically. The other dimension stays diameter plus tolerance.
                    if (0 == fillerData.nSlotDirection) // parallel to bolt rows
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[j] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[j] = 0.0;
                    }
                    else // parallel to bolt columns
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[j] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[j] = 0.0;
                        BoltPattern.Hole.VertOffset[j] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    // Round hole: diameter plus tolerance both ways, with no offset.
                    BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[j] = 0.0;
                    BoltPattern.Hole.VertOffset[j] = 0.0;
                }
            }

            // nWeldedAt 1 or 3, no rows, or no columns discard the pattern, so the checks fall
            // back to the angle length.
            if (1 == fillerData.nWeldedAt || 3 == fillerData.nWeldedAt || 0 == fillerData.nGr1NoLines + fillerData.nGr2NoLines || 0 == fillerData.nHorizNoBolts)
                BoltPattern = null;
        }

        /// <summary>
        /// Builds the secondary-side pattern like the main one. The columns are set out from the
        /// secondary back mark, and the far-edge distance is derived from the secondary leg length.
        /// </summary>
        private void getBoltPatternOnSecBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // When HorizSetOutSec is 1 the cut-back is added, measuring the back mark from the
            // uncut beam end.
            double dSecBeamHorizBackmark = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65, 63.5));
            if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0))
                dSecBeamHorizBackmark += fillerData.dCutBack;
            // Stagger mode 4 drops a row on the secondary side only, again on a local copy of the
            // struct.
            if (4 == fillerData.nBoltStagger)
                --fillerData.nGr1NoLines;
            // Leg length less the back mark and the column spans. For example, 100 - 65 - 0 = 35
            // for one column, or 25 when a 10 cut-back is added to the back mark.
            double dHorizEndDist = m_dfLegLengthOnSec - dSecBeamHorizBackmark - fillerData.dHorizIntermedDistSec * (fillerData.nHorizNoBoltsSec - 1);
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGr1NoLines + fillerData.nGr2NoLines, fillerData.nHorizNoBoltsSec, fillerData.dBoltDiameter, 2);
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
            BoltPattern.ehL = dSecBeamHorizBackmark; // Distance between web and bolt(s)
            for (int i = 1; i < fillerData.nHorizNoBoltsSec; ++i)
                BoltPattern.IntermedDistCols[i] = fillerData.dHorizIntermedDistSec;
            // The derived far-edge distance sits in the last column slot.
            BoltPattern.IntermedDistCols[fillerData.nHorizNoBoltsSec] = dHorizEndDist;
            for (int j = 0; j < 2; ++j)
            {
                if ((0 == j && (2 == fillerData.nSecSlottedPart || 3 == fillerData.nSecSlottedPart))
                    || (1 == j && (1 == fillerData.nSecSlottedPart || 3 == fillerData.nSecSlottedPart)))
                {
                    if (0 == fillerData.nSecSlotDirection) // parallel to bolt rows
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dSecSlotLength;
                        BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[j] = fillerData.dSecSlotOffset;
                        BoltPattern.Hole.VertOffset[j] = 0.0;
                    }
                    else // parallel to bolt columns
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[j] = fillerData.dSecSlotLength;
                        BoltPattern.Hole.HorizOffset[j] = 0.0;
                        BoltPattern.Hole.VertOffset[j] = fillerData.dSecSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[j] = 0.0;
                    BoltPattern.Hole.VertOffset[j] = 0.0;
                }
            }

            // nWeldedAt 2 or 3, no rows, or no secondary columns discard the pattern.
            if (2 == fillerData.nWeldedAt || 3 == fillerData.nWeldedAt || 0 == fillerData.nGr1NoLines + fillerData.nGr2NoLines || 0 == fillerData.nHorizNoBoltsSec)
                BoltPattern = null;
        }

        /// <summary>
        /// Returns the vertical distance from the beam top to the first bolt row. The main-side
        /// result is shifted by the level difference between the beam tops, and the secondary-side
        /// result is measured below the top cope.
        /// </summary>
        private double getBoltRowsStartDistOffsetToBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bMainBeam)
        {
            double dRes = 0.0;
            if (bMainBeam)
            {
                // Layout 1 reads BoltPattern.evT, so it needs a non-null pattern. Any layout value
                // other than 0, 1 or 2 leaves the result at 0 before the level shift.
                switch (fillerData.nVertLayout)
                {
                    // Vertical distance given by user
                    case 0: dRes = fillerData.dVertSetOutDist; break;

                    // Vertical distance to edge row given by user
                    case 1: dRes = fillerData.dVertSetOutDist - BoltPattern.evT; break;

                    // Vertical distance to row group center given by user
                    case 2:
                        // Centres group 1 about the secondary mid-depth. For example, h = 300, sv
                        // = 75, three rows and evT = 50 give 150 - 75 - 50 = 25.
                        if (null != BoltPattern)
                            dRes = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_h) / 2.0 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2.0 - BoltPattern.evT;
                        else
                            dRes = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_h) / 2.0;
                        break;
                }
                // Adds the distance between the secondary and main beam tops, which depends on the
                // cut-back, so the result is measured from the main beam top.
                dRes += Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam,
                    fillerData.dCutBack);
            }
            else
            {
                switch (fillerData.nVertLayout)
                {
                    // Same layouts as the main side, each reduced by the top cope depth. For
                    // example, a set-out of 75 with a 30 cope gives 45.
                    case 0: dRes = fillerData.dVertSetOutDist - m_dfTopCopeDepth; break;
                    case 1: dRes = fillerData.dVertSetOutDist - BoltPattern.evT - m_dfTopCopeDepth; break;
                    case 2:
                        if (null != BoltPattern)
                            dRes = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_h) / 2.0 - BoltPattern.sv * (fillerData.nGr1NoLines - 1) / 2.0 - BoltPattern.evT - m_dfTopCopeDepth;
                        else
                            dRes = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_h) / 2.0 - m_dfTopCopeDepth;
                        break;
                }
            }
            return dRes;
        }

        /// <summary>
        /// Measures the secondary beam's depth in the cut plane at the joint, falling back to the
        /// profile height. Only this depth is returned.
        /// </summary>
        private double getSecBeamHeightAtShortening()
        {
            IStraightBeam pBeam1 = m_joint.InputObjects[0] as IStraightBeam;
            IStraightBeam pBeam2 = m_joint.InputObjects[1] as IStraightBeam;
            // Profile h and Tfl are the starting values. They are kept if the intersection below
            // finds fewer than two points.
            double dHeight = pBeam2.getProfType().getGeometricalData(eProfCommonData.PD_h);
            double dHeightAtShorten = pBeam2.getProfType().getGeometricalData(eProfCommonData.PD_Tfl);
            ICS3d pSecCSAtInt, pOtherCSAtInt;
            eBeamEnd eBeam1End, eBeam2End;
            // The cut coordinate system at the main beam supplies the joint plane origin and
            // normal used below.
            pBeam2.getCutOuterCS(false, pBeam1, out pSecCSAtInt, out pOtherCSAtInt, out eBeam1End, out eBeam2End);

            // When Beam2 is perpendicular to the joint representative plane
            // and intersects it at a corner the offset is not null
            // Try to evaluate the dHeightAtShorten value as rigorously as possible,
            //  relying on the geometry of intersection

            // Get the end element which is the closest (dHeightAtShorten is considered as Tfl which is infinitely small perhaps)
            try
            {
                IAstModeler pBeam2Modeler = pBeam2.getAstModeler(eBodyContext.eOriginal);
                IPlane pJointPlane = (IPlane)(object)new planeClass();
                pJointPlane.CreateFromPointAndNormal(pSecCSAtInt.Origin, pSecCSAtInt.ZAxis);
                ILine3d pOrthoAboveMidLine = (ILine3d)(object)new Line3dClass();
                pOrthoAboveMidLine.CreateFromVectorAndPoint(pBeam2.PhysicalCSMid.Origin, pBeam2.PhysicalCSMid.ZAxis);
                // Intersects the modelled body with a line through the mid-section origin along
                // the profile Z axis. The hits mark the outer and inner faces.
                IPoint3dArray oIntPoints = pBeam2Modeler.intersectWithLine(pOrthoAboveMidLine);
                if (oIntPoints.Count > 1)
                {
                    // Sorts the hits along Z, projects the extreme ones onto the joint plane along
                    // the beam X axis, and takes their distance as the height.
                    Utils.SortPoints(ref oIntPoints, pBeam2.PhysicalCSMid.ZAxis);
                    IPoint3d oSupStartPoint = (IPoint3d)(object)new Point3dClass();
                    IPoint3d oSupEndPoint = (IPoint3d)(object)new Point3dClass();
                    oSupStartPoint.setFrom(oIntPoints[0]);
                    oSupEndPoint.setFrom(oIntPoints[oIntPoints.Count - 1]);
                    oSupStartPoint.Project(pJointPlane, pBeam2.PhysicalCSMid.XAxis);
                    oSupEndPoint.Project(pJointPlane, pBeam2.PhysicalCSMid.XAxis);
                    dHeight = oSupStartPoint.DistanceTo(oSupEndPoint);
                    // With three or more hits, dHeightAtShorten becomes the smaller of the
                    // first-to-second and third-to-last gaps. The method still returns dHeight.
                    if (oIntPoints.Count > 2)
                    {
                        IPoint3d oInfStartPoint = (IPoint3d)(object)new Point3dClass();
                        IPoint3d oInfEndPoint = (IPoint3d)(object)new Point3dClass();
                        double dInfLength = double.MaxValue, dSupLength = double.MaxValue;
                        oInfStartPoint.setFrom(oIntPoints[1]);
                        oInfStartPoint.Project(pJointPlane, pBeam2.PhysicalCSMid.XAxis);
                        dInfLength = oSupStartPoint.DistanceTo(oInfStartPoint);
                        if (oIntPoints.Count > 3)
                        {
                            oInfEndPoint.setFrom(oIntPoints[2]);
                            oInfEndPoint.Project(pJointPlane, pBeam2.PhysicalCSMid.XAxis);
                            dSupLength = oInfEndPoint.DistanceTo(oSupEndPoint);
                        }
                        dHeightAtShorten = Math.Min(dInfLength, dSupLength);
                    }
                }
            }
            catch (Exception)
            {
                // If the modeller calls throw, both values are divided by the sine of the angle
                // between the beam X axis and its projection on the joint plane.
                IPlane pJointPlane = (IPlane)(object)new planeClass();
                pJointPlane.CreateFromPointAndNormal(pSecCSAtInt.Origin, pSecCSAtInt.ZAxis);
                IVector3d oHeightAxis = pBeam2.PhysicalCSMid.XAxis;
                oHeightAxis.Project(pJointPlane);
                // The division is skipped when the sine is 1e-6 or less. For example, at 30
                // degrees a height of 300 becomes 600.
                double dSinAlpha = Math.Sin(oHeightAxis.GetAngle(pBeam2.PhysicalCSMid.XAxis));
                if (dSinAlpha > 1e-6)
                {
                    dHeight /= dSinAlpha;
                    dHeightAtShorten /= dSinAlpha;
                }
            }

            return dHeight;
        }

        /// <summary>
        /// Builds the three-sided weld band as a closed eight-vertex polygon and returns its Ix and
        /// Iy from the geometry library. Iz and the centroid are discarded.
        /// </summary>
        private void computeInertiaMomentsForWeldAtSecondary(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
        {
            dIx = 0.0;
            dIy = 0.0;
            double dIz;
            Point3d oCentroid;
            Point3d oTopRight = new Point3dClass(), oTopLeft = new Point3dClass(), oIntBtmLeft = new Point3dClass(), oIntBtmRight = new Point3dClass(),
                oExtBtmRight = new Point3dClass(), oExtBtmLeft = new Point3dClass(), oExtTopLeft = new Point3dClass(), oExtTopRight = new Point3dClass();

            // Inner corners are (0,0), (bottom,0), (top,right) and (0,right). Outer corners are
            // offset by the throat to the left, below and above, giving a band that opens to +x.
            oTopRight.Create(dWeldLenTop, dWeldLenRight, 0.0);
            oTopLeft.Create(0.0, dWeldLenRight, 0.0);
            oIntBtmLeft.Create(0.0, 0.0, 0.0);
            oIntBtmRight.Create(dWeldLenBottom, 0.0, 0.0);
            oExtBtmRight.Create(dWeldLenBottom, -dWeldThick, 0.0);
            oExtBtmLeft.Create(-dWeldThick, -dWeldThick, 0.0);
            oExtTopLeft.Create(-dWeldThick, dWeldLenRight + dWeldThick, 0.0);
            oExtTopRight.Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0.0);

            // Vertices are appended in order around the band, inner edge first and then outer
            // edge, so the polygon does not cross itself.
            AugPolygon3d pAugPolygon = new AugPolygon3dClass();
            vertexInfo _vertexInfo = new vertexInfoClass();
            pAugPolygon.AppendNewVertex(oTopRight, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oTopLeft, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oIntBtmLeft, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oIntBtmRight, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oExtBtmRight, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oExtBtmLeft, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oExtTopLeft, _vertexInfo, false);
            pAugPolygon.AppendNewVertex(oExtTopRight, _vertexInfo, false);
            pAugPolygon.Reinitialize(true);
            pAugPolygon.GetMomentsOfInertia(out dIx, out dIy, out dIz, out oCentroid);
        }

        /// <summary>
        /// Loads design settings, per-case forces and their projections, the three materials and
        /// the angle section. In checking mode the angle material comes from the created cleat
        /// instead of the default.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            // Design system
            m_DesignSystem = DesignSystem.Metric;
            // Starts from Metric so the field has a defined value if getDesignSystem leaves it
            // unchanged.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // User settings
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint,
                this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded); // Included in all classes
            // Each option falls back to a host default setting when the joint has no
            // module-specific value stored.
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this,
                "ConclusionReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint,
                this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint,
                this, "StandardEN", (int)eStandardEN.EN_10025); // Included in all classes
            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions")); //Included in all classes

            // Data
            Utils.computeTheEfforts(m_joint,
                m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            // The projected arrays are resized to match the case count that computeTheEfforts
            // returned.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];
            // A single case whose name starts with SimpleMax clears bShowLoadCaseName.
            if (1 == m_sCaseName.Length && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;
            double dMaxSigma_Ed, dMaxTau_f_Ed, dMaxSigmaPerp_Ed, dMaxSigmaEq_Ed;
            // Projects N and V of each case onto the main beam. The stress maxima it also returns
            // are not used.
            for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; ++nTorsorsIndex)
                Utils.getCombinedForcesDataAtMain(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, null,
                    m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], 0.0, 0.0, out m_dfN_proj[nTorsorsIndex], out m_dfV_proj[nTorsorsIndex], out dMaxSigma_Ed, out dMaxTau_f_Ed, out dMaxSigmaPerp_Ed, out dMaxSigmaEq_Ed);
            // Beam(s) and bolt(s) material(s)
            string sDefAngleMaterial = AstorSettings.Instance.GetDefaultString(300, "Material");
            m_MainBeamMaterial = new Material((m_joint.InputObjects[0] as IEqualPartObject).Material.ToString());
            m_SecBeamMaterial = new Material((m_joint.InputObjects[1] as IEqualPartObject).Material.ToString());
            m_AngleMaterial = new Material(sDefAngleMaterial);
            // Takes the material of the first created object whose role is either cleat. Without
            // one, the default angle material set just above remains.
            if (bUsedForChecking)
            {
                string sProf = sDefAngleMaterial;
                for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
                    if ("Angle_Cleat#1" == m_joint.CreatedObjects[i].RoleObject.Name.ToString() || "Angle_Cleat#2" == m_joint.CreatedObjects[i].RoleObject.Name.ToString())
                    {
                        sProf = (m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString();
                        break;
                    }
                m_AngleMaterial = new Material(sProf);
            }

            // Angle section
            getAngleData();
        }

        /// <summary>
        /// Fills the struct from joint parameters, with unit-dependent defaults. It derives the
        /// horizontal edge distances on both sides and needs m_dfLegLengthOnMain, which
        /// getAngleData set earlier.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            int nHorizSetOutMainOption = (int)Utils.getJointParameter(m_joint, "HorizSetOutMain", 1); // Horizontal start distance given to bolt(s) flange axis (0) or true edge (1)
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));
            fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", AstorSettings.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.dCutBack = (double)Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 10, 12.7));
            fillerData.dHoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.nBoltStagger = (int)Utils.getJointParameter(m_joint, "BoltsStagger", 0);
            fillerData.dHorizEdgeDistStart = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));
            // Any non-zero set-out option turns the back mark into a half span clear of the
            // secondary web. For example, (100 - 10) / 2 = 45.
            if (0 != nHorizSetOutMainOption)
                fillerData.dHorizEdgeDistStart = (fillerData.dHorizEdgeDistStart - (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.PD_Tweb)) / 2.0;
            fillerData.nHorizNoBolts = (int)Utils.getJointParameter(m_joint, "NoBoltsMainHoriz", 1);
            fillerData.dGr1VertStartDist = (double)Utils.getJointParameter(m_joint, "VertEdgeDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            fillerData.dGr2VertStartDist = (double)Utils.getJointParameter(m_joint, "VertDistToFirstGr", Utils.getUnitDependentValue(m_joint, 75, 76.19999999999999));
            fillerData.dHorizIntermedDist = (double)Utils.getJointParameter(m_joint, "MainHorizSpacing", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            fillerData.nGr1NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr1", 3);
            fillerData.dHorizEdgeDistStartSec = (double)Utils.getJointParameter(m_joint, "SecHorizBackMark", Utils.getUnitDependentValue(m_joint, 65, 63.5));
            if (1 == (int)Utils.getJointParameter(m_joint, "HorizSetOutSec", 0))
                fillerData.dHorizEdgeDistStartSec += fillerData.dCutBack; // Referred to original beam supposing it has not been cut during modelling
            fillerData.nHorizNoBoltsSec = (int)Utils.getJointParameter(m_joint, "NoBoltsSecHoriz", 1);
            fillerData.dHorizIntermedDistSec = (double)Utils.getJointParameter(m_joint, "SecHorizSpacing", Utils.getUnitDependentValue(m_joint, 75, 76.19999999999999));
            fillerData.dGr1VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr1", Utils.getUnitDependentValue(m_joint, 75, 76.19999999999999));
            fillerData.nGr2NoLines = (int)Utils.getJointParameter(m_joint, "VertNoBoltsGr2", 0);
            fillerData.dGr2VertIntermedDist = (double)Utils.getJointParameter(m_joint, "VertSpacingGr2", Utils.getUnitDependentValue(m_joint, 75, 76.19999999999999));
            fillerData.dVertEdgeDistEnd = (double)Utils.getJointParameter(m_joint, "VertEndDist", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            // A negative stored clearance is clamped to 0.
            double dClearance = Math.Max((double)Utils.getJointParameter(m_joint, "SecClearance", 0.0), 0.0);
            // Set-out option 2 replaces the stored clearance with the computed gap between the
            // cleat and the main web.
            if (2 == nHorizSetOutMainOption) // Overridden by actual value if it has to comply with beams dimensions
                dClearance = Math.Max(computeDistCleat2Sec(), 0.0);
            // Leg length plus clearance, less the start distance and the column spans. For
            // example, 100 + 0 - 45 - 0 = 55 for one column.
            fillerData.dHorizEdgeDistEnd = m_dfLegLengthOnMain + dClearance - fillerData.dHorizEdgeDistStart - fillerData.dHorizIntermedDist * (fillerData.nHorizNoBolts - 1);
            fillerData.nVertLayout = (int)Utils.getJointParameter(m_joint, "VertSetOut", 0);
            fillerData.dVertSetOutDist = (double)Utils.getJointParameter(m_joint, "VertSetOutDist", Utils.getUnitDependentValue(m_joint, 75, 76.19999999999999));
            fillerData.nBoltsAlignment = (int)Utils.getJointParameter(m_joint, "AlignToSlope", 0);
            fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "MainSlottedParts", 0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "MainSlotDirection", 0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "MainSlotOffset", 0.0);
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "MainSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            fillerData.nSecSlottedPart = (int)Utils.getJointParameter(m_joint, "SecSlottedParts", 0);
            fillerData.nSecSlotDirection = (int)Utils.getJointParameter(m_joint, "SecSlotDirection", 0);
            fillerData.dSecSlotOffset = (double)Utils.getJointParameter(m_joint, "SecSlotOffset", 0.0);
            fillerData.dSecSlotLength = (double)Utils.getJointParameter(m_joint, "SecSlotLength", Utils.getUnitDependentValue(m_joint, 50, 50.8));
            fillerData.nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope", 0);
            fillerData.nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope", 0);
            fillerData.nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Length", 1);
            fillerData.nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSetting4Depth", 1);
            fillerData.nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Length", 1);
            fillerData.nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSetting4Depth", 1);
            // The checks read this to choose bolts or a weld on each side; see CheckJoint.
            fillerData.nWeldedAt = (int)Utils.getJointParameter(m_joint, "WeldedAt", 0);
            // 0 means two angles, so the identical-object count is 2 and the secondary side has
            // two shear planes; any other value means one angle.
            fillerData.nNoAngles = (int)Utils.getJointParameter(m_joint, "NoAngles", 0);
            fillerData.dWeldThicknessMain = (double)Utils.getJointParameter(m_joint, "WeldSizeMain", AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
            fillerData.dWeldThicknessSec = (double)Utils.getJointParameter(m_joint, "WeldSizeSec", AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));
        }

        /// <summary>
        /// Computes the clear gap between the angle and the main beam web from the back mark, the
        /// angle's DSTV gauge and the web thickness. It returns 0 when the profile has no DSTV
        /// values.
        /// </summary>
        private double computeDistCleat2Sec()
        {
            IBeam pMainBeam = m_joint.InputObjects[0] as IBeam;

            // Get angle parameters (modelled on main beam web)
            ProfType pProram = new ProfTypeClass();
            string sType, sSize;
            // The angle profile comes from the default section setting, unless AngleType or
            // AngleSize is stored on the joint.
            string sInternalName = AstorSettings.Instance.GetDefaultString(0, "HyperSectionW").ToString();
            Utils.splitBeamsInternalName(sInternalName, out sType, out sSize);
            sType = (string)Utils.getJointParameter(m_joint, "AngleType", sType);
            sSize = (string)Utils.getJointParameter(m_joint, "AngleSize", sSize);
            pProram.createProfType(sType, sSize);

            double dAngleHyperHeight = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_h);
            double dAngleWidth = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_b);
            DSCPROFILESACCESSCOMLib.IProfTypeDSTVValues dstvValues = pProram.getDSTVValues();
            double dSecLookAwayFromBeam = 0.0;

            if (dstvValues == null)
                return 0.0;

            // LongLegSide 0 together with legs differing by more than 10 selects gauge W3;
            // otherwise W1 is used.
            if (0 == (int)Utils.getJointParameter(m_joint, "LongLegSide", 0) && Math.Abs(dAngleHyperHeight - dAngleWidth) > 10.0) // vertical leg is aligned on the web
                dSecLookAwayFromBeam = dstvValues.W3; // Web side
            else
                dSecLookAwayFromBeam = dstvValues.W1;

            double dSecWebThickness = pMainBeam.getProfType().getGeometricalData(eProfCommonData.PD_Tweb);
            double dSecHorizBackMark = (double)Utils.getJointParameter(m_joint, "MainHorizBackMark", Utils.getUnitDependentValue(m_joint, 100, 101.6));

            // For example, a back mark of 100, a gauge of 25 and a web of 10 give (100 - 50 - 10)
            // / 2 = 20.
            return (dSecHorizBackMark - 2.0 * dSecLookAwayFromBeam - dSecWebThickness) / 2.0;
        }

        /// <summary>
        /// Resolves the final top and bottom cope length and depth into the member fields from user
        /// values, length and depth modes, beam orientation and cope flags. Negative results are
        /// clamped to 0.
        /// </summary>
        private void computeCopeData(JointFillerData fillerData)
        {
            // Data from sections
            IBeam pMainBeam = m_joint.InputObjects[0] as IBeam,
                pSecBeam = m_joint.InputObjects[1] as IBeam;
            double dMainBeamHeight = pMainBeam.getProfType().getGeometricalData(eProfCommonData.PD_h);
            double dMainBeamWidth = pMainBeam.getProfType().getGeometricalData(eProfCommonData.PD_b);
            double dMainBeamWebThickness = pMainBeam.getProfType().getGeometricalData(eProfCommonData.PD_Tweb);
            double dMainBeamFlangeThickness = pMainBeam.getProfType().getGeometricalData(eProfCommonData.PD_Tfl);
            double dSecBeamHeight = pSecBeam.getProfType().getGeometricalData(eProfCommonData.PD_h);
            double dSecBeamFlangeThickness = pSecBeam.getProfType().getGeometricalData(eProfCommonData.PD_Tfl);
            double dSecBeamRootRadius = pSecBeam.getProfType().getGeometricalData(eProfCommonData.PD_RootRadius);

            // From user interface
            m_dfTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength", 5.0);
            // Stored values are offsets that the setting modes below adjust. Defaults are 5 for
            // lengths and 10 for depths.
            m_dfTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth", 10.0);
            m_dfBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength", 5.0);
            m_dfBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth", 10.0);

            bool bIsMainBeamRotated;
            Utils.isMainBeamRotated(pMainBeam, pSecBeam, out bIsMainBeamRotated, true);
            bool bIsSecBeamRotated;
            Utils.isMainBeamRotated(pSecBeam, pMainBeam, out bIsSecBeamRotated, true);
            // Cope length computation
            IVector3d axisz1, axisz2, axisz3;
            double dVertMid;
            // Mode 1 adds the half flange outstand less the cut-back, and mode 2 subtracts half
            // the web and the cut-back. For example, with b = 200, tw = 10 and cut-back 10, mode 1
            // turns 5 into 90, while mode 2 gives -10, later clamped to 0.
            switch (fillerData.nTopCopeSetting4Length)
            {
                case 1: m_dfTopCopeLength += (dMainBeamWidth - dMainBeamWebThickness) / 2.0 - fillerData.dCutBack; break;
                case 2: m_dfTopCopeLength -= dMainBeamWebThickness / 2.0 + fillerData.dCutBack; break;
            }
            switch (fillerData.nBottomCopeSetting4Length)
            {
                case 1: m_dfBottomCopeLength += (dMainBeamWidth - dMainBeamWebThickness) / 2.0 - fillerData.dCutBack; break;
                case 2: m_dfBottomCopeLength -= dMainBeamWebThickness / 2.0 + fillerData.dCutBack; break;
            }
            // Cope depth computation
            Utils.getAngleDirections(pMainBeam, pSecBeam, out axisz1, out axisz2, out axisz3);
            // Vertical offset between the beams along axisz1. It is subtracted for the top depth
            // and added for the bottom depth.
            dVertMid = Utils.getVerticalMiddleOffset(pMainBeam, pSecBeam, axisz1);

            // Top
            if (!Utils.autoCopeDoSomething(pMainBeam as IStraightBeam, pSecBeam as IStraightBeam, axisz1, fillerData.nTopCope, fillerData.nTopCopeSetting4Depth, m_dfTopCopeDepth))
            {
                // When autoCopeDoSomething reports nothing to cut on this side, the top cope is
                // removed entirely.
                m_dfTopCopeDepth = 0.0;
                m_dfTopCopeLength = 0.0;
            }
            else if (bIsMainBeamRotated)
            {
                // Inside this branch the condition reduces to the secondary beam also being
                // rotated, so depth modes apply only when both beams are rotated.
                if (!(bIsMainBeamRotated && !bIsSecBeamRotated))
                {
                    switch (fillerData.nTopCopeSetting4Depth)
                    {
                        // For example, main h 400, secondary h 300, dVertMid -60 and depth 10 give
                        // 10 - 50 + 60 = 20. Mode 3 replaces the depth with the secondary flange
                        // plus root radius.
                        case 0: m_dfTopCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 - dVertMid; break;
                        case 1: m_dfTopCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dMainBeamFlangeThickness - dVertMid; break;
                        case 3: m_dfTopCopeDepth = dSecBeamFlangeThickness + dSecBeamRootRadius; break;
                    }
                }
            }
            // Bottom
            axisz1.Multiply(-1.0);
            // axisz1 was negated just above so the same test looks at the bottom side.
            if (!Utils.autoCopeDoSomething(pMainBeam as IStraightBeam, pSecBeam as IStraightBeam, axisz1, fillerData.nBottomCope, fillerData.nBottomCopeSetting4Depth, m_dfBottomCopeDepth))
            {
                m_dfBottomCopeDepth = 0.0;
                m_dfBottomCopeLength = 0.0;
            }
            else if (bIsMainBeamRotated)
            {
                if (!(bIsMainBeamRotated && !bIsSecBeamRotated))
                {
                    switch (fillerData.nBottomCopeSetting4Depth)
                    {
                        case 0: m_dfBottomCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dVertMid; break;
                        case 1: m_dfBottomCopeDepth += -(dMainBeamHeight - dSecBeamHeight) / 2.0 + dMainBeamFlangeThickness + dVertMid; break;
                        case 3: m_dfBottomCopeDepth = dSecBeamFlangeThickness + dSecBeamRootRadius; break;
                    }
                }
            }
            // When the main beam is not rotated, or only the main beam is rotated, a cope flag of
            // 0 removes that cope.
            if (!bIsMainBeamRotated || (bIsMainBeamRotated && !bIsSecBeamRotated))
            {
                if (0 == fillerData.nTopCope)
                {
                    m_dfTopCopeLength = 0.0;
                    m_dfTopCopeDepth = 0.0;
                }
                if (0 == fillerData.nBottomCope)
                {
                    m_dfBottomCopeLength = 0.0;
                    m_dfBottomCopeDepth = 0.0;
                }
            }
            // No paremeters settings available currently, never cope twice
            if (0 != fillerData.nTopCope && 1 != fillerData.nTopCope)
            {
                // Only flags 0 and 1 keep a cope, and any other value zeroes it.
                m_dfTopCopeLength = 0.0;
                m_dfTopCopeDepth = 0.0;
            }
            if (0 != fillerData.nBottomCope && 1 != fillerData.nBottomCope)
            {
                m_dfBottomCopeLength = 0.0;
                m_dfBottomCopeDepth = 0.0;
            }
            // Clamping here means later code never sees negative cope sizes.
            // checkCopedBeamStrength still tests for them.
            if (0 > m_dfTopCopeLength)
                m_dfTopCopeLength = 0.0;
            if (0 > m_dfTopCopeDepth)
                m_dfTopCopeDepth = 0.0;
            if (0 > m_dfBottomCopeLength)
                m_dfBottomCopeLength = 0.0;
            if (0 > m_dfBottomCopeDepth)
                m_dfBottomCopeDepth = 0.0;

            // Restores axisz1 to its original direction after the bottom-side flip.
            axisz1.Multiply(-1.0);
        }

        /// <summary>
        /// Reads the angle section from the joint or default settings. It sets the thickness from
        /// Tfl, and assigns the long and short legs to main and secondary according to LongLegSide.
        /// </summary>
        private void getAngleData()
        {
            // Angle geometry
            string sType, sSize, sInternalName = AstorSettings.Instance.GetDefaultString(0, "HyperSectionW").ToString();
            Utils.splitBeamsInternalName(sInternalName, out sType, out sSize);
            sType = (string)Utils.getJointParameter(m_joint, "AngleType", sType);
            sSize = (string)Utils.getJointParameter(m_joint, "AngleSize", sSize);
            ProfType pProram = new ProfTypeClass();
            pProram.createProfType(sType, sSize);
            m_dfAngleThickness = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_Tfl);
            // LongLegSide 1 puts profile h on the main beam and b on the secondary; other values
            // swap them.
            if (1 == (int)Utils.getJointParameter(m_joint, "LongLegSide", 0))
            {
                m_dfLegLengthOnMain = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_h);
                m_dfLegLengthOnSec = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_b);
            }
            else
            {
                m_dfLegLengthOnSec = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_h);
                m_dfLegLengthOnMain = pProram.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.PD_b);
            }
        }

        /// <summary>
        /// Writes the report subtitle and description, then one subsection for each beam naming its
        /// profile, identifier and material. It resets m_UnitFormattableString first so
        /// GenericString has the current units.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["ClipAngle_ReportTitle"] + " " + Prompts.Instance["Description"]);

            string sAstId = "", sProfName = "";
            sAstId = Utils.GetAstID(m_joint, m_joint.InputObjects[0] as IBeam);
            sProfName = (m_joint.InputObjects[0] as IBeam).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["MainBeam"], sProfName, sAstId, m_MainBeamMaterial.MaterialRunName));
            sAstId = Utils.GetAstID(m_joint, m_joint.InputObjects[1] as IBeam);
            sProfName = (m_joint.InputObjects[1] as IBeam).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam"], sProfName, sAstId, m_SecBeamMaterial.MaterialRunName));
        }

        /// <summary>
        /// Returns the names of joint parameters this module reads, in alphabetical order.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] vParameters = {
                "AlignToSlope",
                "AngleLength",
                "AngleSize",
                "AngleType",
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
                "LongLegSide",
                "MainHorizBackMark",
                "MainHorizSpacing",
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
            pUsedParams = vParameters;
        }
        
        /// <summary>
        /// Value type holding the joint settings for one CheckJoint run. readFillerData fills it
        /// through ref; the other helpers get copies, so changes they make, such as the stagger row
        /// drop, do not reach the caller.
        /// </summary>
        private struct JointFillerData
        {
            public double dHoleTolerance;
            public double dBoltDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public double dCutBack;
            /// <summary>
            /// Horizontal start distance on the main side. It may already be the halved value
            /// computed in readFillerData.
            /// </summary>
            public double dHorizEdgeDistStart;
            public int nHorizNoBolts;
            public double dHorizIntermedDist;
            public double dHorizEdgeDistStartSec;
            public int nHorizNoBoltsSec;
            public double dHorizIntermedDistSec;
            public double dGr1VertStartDist;
            public double dGr2VertStartDist;
            public int nGr1NoLines;
            /// <summary>
            /// Stagger mode: 1 and 2 lengthen the angle, 3 drops a row on the main side and 4 drops
            /// a row on the secondary side.
            /// </summary>
            public int nBoltStagger;
            public double dGr1VertIntermedDist;
            public int nGr2NoLines;
            public double dGr2VertIntermedDist;
            public double dVertEdgeDistEnd;
            /// <summary>
            /// Derived far-edge distance on the main side. It is used as ehL in the main bolt
            /// pattern.
            /// </summary>
            public double dHorizEdgeDistEnd;
            public int nVertLayout;
            public double dVertSetOutDist;
            public int nBoltsAlignment;
            /// <summary>
            /// Slotted-part code per side: 1 slots ply 1, 2 slots ply 0, 3 slots both, and other
            /// values give round holes.
            /// </summary>
            public int nSlottedPart;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
            public int nSecSlottedPart;
            public int nSecSlotDirection;
            public double dSecSlotOffset;
            public double dSecSlotLength;
            public int nTopCope;
            public int nBottomCope;
            public int nTopCopeSetting4Length;
            public int nTopCopeSetting4Depth;
            public int nBottomCopeSetting4Length;
            public int nBottomCopeSetting4Depth;
            /// <summary>
            /// 0 bolted on both sides, 1 welded on main, 2 welded on secondary, 3 welded on both,
            /// as the check branches and pattern nulling use it.
            /// </summary>
            public int nWeldedAt;
            public int nNoAngles;
            public double dWeldThicknessMain;
            public double dWeldThicknessSec;
        }
    }
}
