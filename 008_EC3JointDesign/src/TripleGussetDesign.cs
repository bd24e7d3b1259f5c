/*
 * Checks, against EC3 rules, a gusset joint where three bracing members meet a column, and writes
 * short and detailed reports of the results. The host assigns Joint, asks for the property pages
 * (one torsor dialog per bracing, a simple torsor page and a settings page), frees them later, and
 * calls CheckJoint. CheckJoint reads the joint parameters and builds a bolt pattern for each
 * bracing. It computes the weld geometry of bracings 1 and 3 before the middle bracing, which
 * depends on their points. Then, for each loading case, it OR-s together the bolt or weld,
 * bracing, gusset and column-connection checks. The per-bracing and column force arrays are fields
 * that the private check helpers read by loading-case index.
 */
using System;
using System.Windows.Forms;
using DSCRootsCOMLib;
using DSCGEOMCOMLib;
using AstSTEELAUTOMATIONLib;
using ResourcesDll;
using HelpSample;
using AstDocReport;
using ASTCONTROLSLib;
using DotNetRoots.DatabaseAccess;
using DSCPROFILESACCESSCOMLib;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using eProfCommonData = AstSTEELAUTOMATIONLib.eProfCommonData;

namespace EC3JointDesign
{
    [ComVisible(true)]
    [Guid("44BFA191-7AFC-41c6-8DC6-70BC13027813")]
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Created again on each CheckJoint run from the joint's units, and passed to the EC3Utils
        /// report helpers so that values are formatted in those units.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Host joint set through Joint. The page builders, GetLastReportFilename, CheckJoint and
        /// the check helpers all dereference it without a null test, so it must be assigned before
        /// any of them runs.
        /// </summary>
        private StressModuleJoint m_joint = null;

        // custom user user settings page
        private SettingsDlg m_SettingsPage = null;

        // custom user torsors page
        private SimpleTorsorsDlg m_SimpleTorsorsPage = null;

        // custom user tabbed torsors page
        private TorsorsDlg m_TorsorsPage1 = null;
        /// <summary>
        /// The three torsor dialogs are built in GetUserPages with bracing indexes 1, 2 and 3
        /// passed to setJoint. FreeUserPages disposes them.
        /// </summary>
        private TorsorsDlg m_TorsorsPage2 = null;
        private TorsorsDlg m_TorsorsPage3 = null;

        /// <summary>
        /// Passed to every bolt pattern and check object built in CheckJoint and the helpers.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.Metric;
        /// <summary>
        /// Backing field for RecalculateSimpleMaxTorsor. It is only stored and returned by the code
        /// here.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor = 0;

        /// <summary>
        /// Copied into each BoltStrengthCheck as its ThreadCondition.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;

        /// <summary>
        /// Chooses between the RTF and HTML detailed report in CheckJoint. GetLastReportFilename
        /// overwrites it from the joint's stored ReportFormat, so calling that method changes the
        /// format the next check writes.
        /// </summary>
        private eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.RTF;
        /// <summary>
        /// When this is TxtFileReport, CheckJoint writes the conclusion report to the .txt file.
        /// Any other value writes the short report to the same file.
        /// </summary>
        private eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.ShortTxt;

        /// <summary>
        /// Given to the column bolt check as its StandardEN.
        /// </summary>
        private eStandardEN m_StandardEN = eStandardEN.EN_10025;

        /// <summary>
        /// Passed to Report.SetDisplayFormula before the reports are generated.
        /// </summary>
        private eDisplayOptions m_DisplayOptions = eDisplayOptions.UseBothFormats;

        /// <summary>
        /// Column material. Its Fu is the second ply strength in the column bolt check, and it is
        /// the base metal of the gusset weld when there is no end plate.
        /// </summary>
        private Material m_ColumnMaterial;
        /// <summary>
        /// One material slot per bracing, indexed 0 to 2.
        /// </summary>
        private Material[] m_DiagonalMaterial = new Material[3];
        /// <summary>
        /// Gusset plate material: the first ply in the column bolt check, the material of both
        /// shear checks, and the second material of the gusset weld.
        /// </summary>
        private Material m_PlateMaterial;
        /// <summary>
        /// Used as the first weld material in checkWeldOnGusset whenever nCreateEndPlatePg9 is
        /// non-zero.
        /// </summary>
        private Material m_EndPlateMaterial;

        /// <summary>
        /// Set by CheckJoint to the distance between the two column-side weld points, minus
        /// projections 5 and 6. checkWeldOnGusset derives the weld's effective length from it.
        /// </summary>
        private double m_dGussetLengthAtColumn = 0;
        private double m_dDiag1HeightAtGusset = 0;
        private double m_dDiag2HeightAtGusset = 0;
        private double m_dDiag3HeightAtGusset = 0;

        /// <summary>
        /// Loading-case names, one array per bracing. Each starts with length 1. CheckJoint runs
        /// only as many cases as the shortest of the three arrays, so index i of each array belongs
        /// to the same combined case.
        /// </summary>
        private string[] m_sCaseName1 = new string[1];
        private string[] m_sCaseName2 = new string[1];
        private string[] m_sCaseName3 = new string[1];
        /// <summary>
        /// Moment, axial and shear values per bracing, indexed by loading case in step with the
        /// matching case-name array. These are the arrays passed to the report's loading-case
        /// tables.
        /// </summary>
        private double[] m_dfM1 = new double[1];
        private double[] m_dfM2 = new double[1];
        private double[] m_dfM3 = new double[1];
        private double[] m_dfN1 = new double[1];
        private double[] m_dfN2 = new double[1];
        private double[] m_dfN3 = new double[1];
        private double[] m_dfV1 = new double[1];
        private double[] m_dfV2 = new double[1];
        private double[] m_dfV3 = new double[1];

        /// <summary>
        /// Column-side moment, axial and shear per loading case. The column checks use their
        /// absolute values, and only the sign of Vc is kept, as PositiveSignOfV.
        /// </summary>
        private double[] m_dfMc = new double[1];
        private double[] m_dfNc = new double[1];
        private double[] m_dfVc = new double[1];

        /// <summary>
        /// Eccentricity flag for the second, along-the-height shear check in checkGussetAtColumn.
        /// </summary>
        private bool m_bIsEccentric = true;

        /// <summary>
        /// Weld names and thicknesses collected during checks. CheckJoint adds them to the report
        /// as a table after all loading cases.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

        /// <summary>
        /// Nothing to set up; all state comes from the field initialisers and from the Joint
        /// setter.
        /// </summary>
        public TripleGussetDesign()
        {
        }

        ~TripleGussetDesign()
        {
        }

        /// <summary>
        /// The host must set this before asking for pages or running a check, since those paths use
        /// the joint without a null test.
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
        /// The setter discards the value, so the getter always returns the same fixed text.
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

        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is a no-op that reports a pass. GetProcessingModes tells the host it is
        /// unavailable.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.J_PASS;
        }

        /// <summary>
        /// Disposes the settings page and the three torsor dialogs, then nulls each field. A
        /// repeated call, or a call before the pages exist, does nothing. The simple torsor page is
        /// freed separately by FreeUserTorsorsPage.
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
            if (m_TorsorsPage3 != null)
            {
                m_TorsorsPage3.Dispose();
                m_TorsorsPage3 = null;
            }
        }

        /// <summary>
        /// Releases only the page built by GetUserTorsorsPage; the null check makes a second call
        /// harmless.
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
        /// Always writes the same feature name and reports success.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(Int32 reserved)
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
        /// A quick request always gets the .txt name. Otherwise the stored ReportFormat is read,
        /// with the JointDesignReportFormat setting as the default. RTF gives the .rtf name, and
        /// any other value, including an out-of-range number cast to the enum, gives the .html
        /// name. As a side effect, the chosen format is stored for CheckJoint.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
                return m_joint.GetModuleOutputFileName(this) + ".txt";

            eDetailedReportFormat reportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                    AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            if (reportFormat == eDetailedReportFormat.RTF)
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
        /// Only checking and load cases are offered. Presize, import and export are switched off,
        /// matching their methods, which just return J_PASS.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
                                       out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Runs convertOldMaxTorsorsInternalNames before any dialog is created. Then, for bracings
        /// 1, 2 and 3 in that order, it builds a TorsorsDlg, binds it to this module with its
        /// index, and wraps its window handle in a host rule page with its own title prompt.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            convertOldMaxTorsorsInternalNames();

            // Main torsor page
            m_TorsorsPage1 = new TorsorsDlg(false, false);
            m_TorsorsPage1.setJoint(this, 1);

            RulePage TorsorRulePage1 = m_joint.CreateRulePage();
            TorsorRulePage1.title = (int)eJointPromptID.JP_88160;
            TorsorRulePage1.hWnd = m_TorsorsPage1.Handle.ToInt32();
            pagesRet.Add(TorsorRulePage1);

            // Main torsor page
            m_TorsorsPage2 = new TorsorsDlg(false, false);
            m_TorsorsPage2.setJoint(this, 2);

            RulePage TorsorRulePage2 = m_joint.CreateRulePage();
            TorsorRulePage2.title = (int)eJointPromptID.JP_88161;
            TorsorRulePage2.hWnd = m_TorsorsPage2.Handle.ToInt32();
            pagesRet.Add(TorsorRulePage2);

            // Main torsor page
            m_TorsorsPage3 = new TorsorsDlg(false, false);
            m_TorsorsPage3.setJoint(this, 3);

            RulePage TorsorRulePage3 = m_joint.CreateRulePage();
            TorsorRulePage3.title = (int)eJointPromptID.JP_88162;
            TorsorRulePage3.hWnd = m_TorsorsPage3.Handle.ToInt32();
            pagesRet.Add(TorsorRulePage3);
        }

        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            // The sheet prompt and the page title use the same prompt ID.
            pPropSheetData.SheetPrompt = (int)eJointPromptID.JP_88140;

            // personal user settings page 
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage SettingRulePage = m_joint.CreateRulePage();
            SettingRulePage.title = (int)eJointPromptID.JP_88140;
            SettingRulePage.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(SettingRulePage);
        }

        /// <summary>
        /// Unlike GetUserPages, this fills a rule page supplied by the host and sets only its
        /// window handle. It also runs the name conversion first.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            convertOldMaxTorsorsInternalNames();

            // personal user torsors page
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.J_PASS;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.J_PASS;
        }

        /// <summary>
        /// Returns J_PASS without a report when the joint has fewer than four input objects.
        /// Otherwise it builds a report, derives bolt and weld geometry once, and then runs every
        /// check for each loading case. Each check's status is OR-ed in, so any flag set by any
        /// case stays in the result. Both the text and the detailed report files are written before
        /// returning.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus joint_status = eJointStatus.J_PASS;
            // Four objects are the column plus three bracings, matching the four element labels
            // added to the report below.
            if (m_joint.InputObjects.Count < 4)
                return joint_status;

            // From here the status starts at OK and can only gain flags through the OR-ed check
            // results.
            joint_status = eJointStatus.J_OK;
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));

            Report.Name = Prompts.Instance["TripleGusset_ReportTitle"];

            bool bMainCompressed;
            setDefaultValues(true, out bMainCompressed);

            JointFillerData xFillerRetData = new JointFillerData();
            // The filler data read here drives every branch below: connection types, weld
            // locations, the end-plate mode, projections and bolt settings.
            readFillerData(ref xFillerRetData);

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["TripleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // One label per connected element: the first from its own resource entry, the other
            // three from a shared entry numbered 1 to 3.
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString,
            new List<string>() { AstCrtlDb.Instance.readUPS_PRP(0x9CA6), AstCrtlDb.Instance.readUPS_PRP(0x13DE9) + " 1", AstCrtlDb.Instance.readUPS_PRP(0x13DE9) + " 2", AstCrtlDb.Instance.readUPS_PRP(0x13DE9) + " 3" });
            EC3Utils.addForcesAtEdges();
            // One loading-case table per bracing, in bracing order.
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM1, m_dfN1, m_dfV1, m_sCaseName1);
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM2, m_dfN2, m_dfV2, m_sCaseName2);
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM3, m_dfN3, m_dfV3, m_sCaseName3);

            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3TripleGusset_NSAModule");

            RectangularBoltPattern GussetBoltPatternBracing1, GussetBoltPatternBracing2, GussetBoltPatternBracing3;
            // The column and end-plate patterns start with placeholder values so they are never
            // null. They are replaced only on the bolted or end-plate path.
            RectangularBoltPattern GussetBoltPatternColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
            RectangularBoltPattern EndPlateBoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);

            getBoltPattern(xFillerRetData, out GussetBoltPatternBracing1, 1);
            getBoltPattern(xFillerRetData, out GussetBoltPatternBracing2, 2);
            getBoltPattern(xFillerRetData, out GussetBoltPatternBracing3, 3);

            // Eight points are created as geometry COM objects and filled by reference by the weld
            // computations below.
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint1Plate1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint2Plate1 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint1Plate2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint2Plate2 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint1Plate3 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint2Plate3 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint1Plate4 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d WeldPoint2Plate4 = (AstSTEELAUTOMATIONLib.IPoint3d)new DSCGEOMCOMLib.Point3dClass();

            double dPositionOfLastBolt = 0.0;

            double[] dDiagonalPrjctnOnBeam = new double[3];
            double[] dDiagonalPrjctnTrsvrs = new double[3];
            double[] dWeldThickness2Diag = new double[3];
            double[] dWeldLength2Diag = new double[3];
            double[] dWeldLength2Column = new double[3];

            // Bracings 1 and 3 are computed first because the middle-bracing computation takes
            // their points as input. Bracing 1 fills slots 0 and bracing 3 fills slots 2 of the
            // weld arrays.
            ComputeWeldData4Bracing(xFillerRetData, GussetBoltPatternBracing1, 1, ref dWeldThickness2Diag[0], ref dWeldLength2Diag[0], ref dWeldLength2Column[0], ref WeldPoint1Plate1, ref WeldPoint1Plate3, ref WeldPoint2Plate1, ref WeldPoint2Plate3);
            ComputeWeldData4Bracing(xFillerRetData, GussetBoltPatternBracing3, 3, ref dWeldThickness2Diag[2], ref dWeldLength2Diag[2], ref dWeldLength2Column[2], ref WeldPoint1Plate2, ref WeldPoint1Plate4, ref WeldPoint2Plate2, ref WeldPoint2Plate4);

            // Uses the outer bracings' points and may update the two Plate1 and Plate2 points it
            // receives by reference. It fills slot 1 of the weld arrays, the projection arrays for
            // all three bracings, and the position of bracing 2's last bolt.
            ComputeWeldData4MidBracing(xFillerRetData, WeldPoint1Plate3, WeldPoint1Plate4, ref WeldPoint1Plate1, ref WeldPoint1Plate2, WeldPoint2Plate3, WeldPoint2Plate4, WeldPoint2Plate1, WeldPoint2Plate2,
                                            ref dPositionOfLastBolt, ref dWeldThickness2Diag[1], ref dWeldLength2Diag[1], ref dWeldLength2Column[1], ref dDiagonalPrjctnOnBeam, ref dDiagonalPrjctnTrsvrs);

            // only effective length for the gusset height (not including welded length 2Column)
            m_dGussetLengthAtColumn = WeldPoint1Plate1.DistanceTo(WeldPoint1Plate2) - xFillerRetData.dProjection5 - xFillerRetData.dProjection6;
            // The last intermediate row distance of bracing 2 is replaced with the computed
            // last-bolt position. An empty row array would make this index -1 and throw.
            GussetBoltPatternBracing2.IntermedDistRows[GussetBoltPatternBracing2.IntermedDistRows.Length - 1] = dPositionOfLastBolt;

            double dLeftOffset = 0.0;
            double dRightOffset = 0.0;
            double dOffset1 = 0.0;
            double dOffset2 = 0.0;

            // The column side is bolted for connection type 2 or 3, or for end-plate mode 2. An
            // end-plate pattern is also built when an end plate exists. Every other case is
            // treated as welded, and the welded-connection forces are computed from the two
            // column-side weld points.
            if (xFillerRetData.nBGConnectionType == 2 ||
                xFillerRetData.nBGConnectionType == 3 || xFillerRetData.nCreateEndPlatePg9 == 2)
            {
                getBoltPatternOnColumn_BoltedConnection(xFillerRetData, WeldPoint1Plate1, WeldPoint1Plate2, out GussetBoltPatternColumn, out dLeftOffset, out dRightOffset);
                if (xFillerRetData.nCreateEndPlatePg9 != 0)
                {
                    getBoltPatternOnColumn_EndPlateConnection(xFillerRetData, WeldPoint1Plate1, WeldPoint1Plate2, out EndPlateBoltPattern, out dOffset1, out dOffset2);
                }
            }
            else
            {
                computeForcesForWeldedConnection(xFillerRetData, WeldPoint1Plate1, WeldPoint1Plate2);
            }

            // For example, with 3, 2 and 3 case names, only cases 0 and 1 are checked; the third
            // case of bracings 1 and 3 is ignored.
            int nLoadingCasesCount = Math.Min(Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);
            for (int iLoadingCase = 0; iLoadingCase < nLoadingCasesCount; iLoadingCase++)
            {
                // The case heading joins the three bracings' case names with " + ".
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName1[iLoadingCase] + " + " + m_sCaseName2[iLoadingCase] + " + " + m_sCaseName3[iLoadingCase]));

                // With weld location 0, bolts are checked only when both nv and nh are non-zero. A
                // non-zero weld location checks the weld instead. With no bolts and no weld, only
                // the chapter heading is added. If exactly one of nv and nh is zero, neither a
                // check nor the heading is produced.
                if (xFillerRetData.nDiagGussetWeldLocation1 == 0 && GussetBoltPatternBracing1.nv != 0 && GussetBoltPatternBracing1.nh != 0)
                    joint_status |= checkBolts(Report, GussetBoltPatternBracing1, xFillerRetData, iLoadingCase, 1);
                else if (xFillerRetData.nDiagGussetWeldLocation1 != 0)
                    joint_status |= checkWeldOnBracing(Report, GussetBoltPatternBracing1, xFillerRetData, dDiagonalPrjctnOnBeam[0], dDiagonalPrjctnTrsvrs[0], dWeldThickness2Diag[0], dWeldLength2Diag[0], iLoadingCase, 1);

                if (GussetBoltPatternBracing1.nv == 0 && GussetBoltPatternBracing1.nh == 0 && xFillerRetData.nDiagGussetWeldLocation1 == 0)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 1));

                // The bracing member and the gusset are checked for every case, whatever connector
                // type was selected above.
                joint_status |= checkBracing(Report, GussetBoltPatternBracing1, xFillerRetData, iLoadingCase, 1);
                joint_status |= checkGusset(Report, GussetBoltPatternBracing1, xFillerRetData, dDiagonalPrjctnOnBeam[0], dDiagonalPrjctnTrsvrs[0], dWeldLength2Column[0], iLoadingCase, 1);

                // Same selection as for bracing 1, using slot 1 of the projection and weld arrays.
                if (xFillerRetData.nDiagGussetWeldLocation2 == 0 && GussetBoltPatternBracing2.nv != 0 && GussetBoltPatternBracing2.nh != 0)
                    joint_status |= checkBolts(Report, GussetBoltPatternBracing2, xFillerRetData, iLoadingCase, 2);
                else if (xFillerRetData.nDiagGussetWeldLocation2 != 0)
                    joint_status |= checkWeldOnBracing(Report, GussetBoltPatternBracing2, xFillerRetData, dDiagonalPrjctnOnBeam[1], dDiagonalPrjctnTrsvrs[1], dWeldThickness2Diag[1], dWeldLength2Diag[1], iLoadingCase, 2);

                if (GussetBoltPatternBracing2.nv == 0 && GussetBoltPatternBracing2.nh == 0 && xFillerRetData.nDiagGussetWeldLocation2 == 0)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 2));

                joint_status |= checkBracing(Report, GussetBoltPatternBracing2, xFillerRetData, iLoadingCase, 2);
                joint_status |= checkGusset(Report, GussetBoltPatternBracing2, xFillerRetData, dDiagonalPrjctnOnBeam[1], dDiagonalPrjctnTrsvrs[1], dWeldLength2Column[1], iLoadingCase, 2);

                // Same selection again for bracing 3, with slot 2 of the arrays.
                if (xFillerRetData.nDiagGussetWeldLocation3 == 0 && GussetBoltPatternBracing3.nv != 0 && GussetBoltPatternBracing3.nh != 0)
                    joint_status |= checkBolts(Report, GussetBoltPatternBracing3, xFillerRetData, iLoadingCase, 3);
                else if (xFillerRetData.nDiagGussetWeldLocation3 != 0)
                    joint_status |= checkWeldOnBracing(Report, GussetBoltPatternBracing3, xFillerRetData, dDiagonalPrjctnOnBeam[2], dDiagonalPrjctnTrsvrs[2], dWeldThickness2Diag[2], dWeldLength2Diag[2], iLoadingCase, 3);

                if (GussetBoltPatternBracing3.nv == 0 && GussetBoltPatternBracing3.nh == 0 && xFillerRetData.nDiagGussetWeldLocation3 == 0)
                    Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], 3));

                joint_status |= checkBracing(Report, GussetBoltPatternBracing3, xFillerRetData, iLoadingCase, 3);
                joint_status |= checkGusset(Report, GussetBoltPatternBracing3, xFillerRetData, dDiagonalPrjctnOnBeam[2], dDiagonalPrjctnTrsvrs[2], dWeldLength2Column[2], iLoadingCase, 3);

                // Column-side checks in priority order: end-plate mode 2 checks the end-plate
                // bolts and the plate; mode 1 checks the end-plate weld. Without an end plate, a
                // connection type above 1 checks the column bolts and gusset shear.
                if (xFillerRetData.nCreateEndPlatePg9 == 2)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
                    addColumnForcesValues(Report, iLoadingCase);
                    // EndPlate to column bolts check
                    joint_status |= checkBoltsOnEndPlate(Report, EndPlateBoltPattern, xFillerRetData, dOffset1, dOffset2, iLoadingCase);
                    joint_status |= checkEndPlate(Report, EndPlateBoltPattern, xFillerRetData, iLoadingCase);
                }
                else if (xFillerRetData.nCreateEndPlatePg9 == 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
                    addColumnForcesValues(Report, iLoadingCase);
                    joint_status |= checkWeldOnEndPlate(Report, xFillerRetData, iLoadingCase);
                }
                else if (xFillerRetData.nBGConnectionType > 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
                    addColumnForcesValues(Report, iLoadingCase);
                    // Bolts on beam flange check
                    joint_status |= checkBoltsOnColumn(Report, GussetBoltPatternColumn, xFillerRetData, dLeftOffset, dRightOffset, iLoadingCase);
                    // Gusset on column check
                    joint_status |= checkGussetAtColumn(Report, GussetBoltPatternColumn, xFillerRetData, iLoadingCase);
                }

                // This test is independent of the chain above, so connection type 3 with a
                // non-zero weld location gets both the bolt checks and this weld check.
                if (xFillerRetData.nBGConnectionType == 1 || xFillerRetData.nBGConnectionType == 3)
                {
                    if (xFillerRetData.nBeamGussetWeldLocation != 0)
                        joint_status |= checkWeldOnGusset(Report, xFillerRetData, iLoadingCase);
                }
            }

            // Runs once, after every loading case has added its chapters.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);

            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

            EC3Utils.addConclusion(Report, joint_status);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // Both report files share the module's output name and differ only in extension.
            if (m_ConclusionReportFormat == eTextReportFormat.TxtFileReport)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return joint_status;
        }

        /// <summary>
        /// Only stored and returned here; the host reads and writes it.
        /// </summary>
        public Int32 RecalculateSimpleMaxTorsor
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
        /// Replaces the caller's array with the fixed list of parameter names, returned exactly as
        /// spelled.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] UsedParams = {"PlateThickness", "Dist2Diag1", "Dist2Diag2", "Dist2Diag3", "Shape", "GussetPlCentered", "GDDiameter", "GDNoLinesDiag1", "GDNoColumnsDiag1",
                                   "GDNoLinesDiag2", "GDNoColumnsDiag2", "GDNoLinesDiag3", "GDNoColumnsDiag3", "DistBoltDiag1", "IntermedDistLines1", "DistBoltGusset1",
                                   "EdgeDist1", "IntermedDistCols1", "DistBoltDiag2", "IntermedDistLines2", "DistBoltGusse2", "EdgeDist2", "IntermedDistCols2", "DistBoltDiag3",
                                   "IntermedDistLines3", "DistBoltGusse3", "EdgeDist3", "IntermedDistCols3", "Projection1", "Projection2", "Projection3", "Projection4",
                                   "ParallelGussetPlate", "Projection5", "Projection6", "BeamGussetWeldTh", "Diag2GussetWeldTh", "Diag1GussetWeldTh", "Diag1GussetWeldLocation",
                                   "Diag1WeldLength", "Diag3WeldLength", "BGConnectionType", "BGDiameter", "BoltsInGroup1Along", "Dist4Gr1", "BoltsInGroup2Along", "Dist4Gr2", "BoltsPositionAlong",
                                   "DistBtwGroups", "DistGussetBoltAlong", "CreateBoltsInside", "Trusquinage", "NoBoltsAcross", "DistBtwBoltsAcross", "DistGussetBoltAcross",
                                   "CreateEndPlatePg9", "WidthLayoutPg9", "WidthPg9", "WidthOffset1Pg9", "WidthOffset2Pg9", "HeightLayoutPg9", "HeightPg9", "HeightOffset1Pg9",
                                   "HeightOffset2Pg9", "BoltLayout", "BoltsOnGaugeLine", "Gauge", "EdgeDistance1", "EdgeDistance2", "Offset1", "NumberOfBolts", "IntermediateDistance",
                                   "EdgeDistance3", "EdgeDistance4", "Offset2", "BoltsDiameter", "SlottedParts", "SlotDirection", "SlotOffset", "SlotLength", "Thickness", "Stiffener"};

            pUsedParams = UsedParams;
        }

        /// <summary>
        /// Checks the bolts joining the gusset to the column for one loading case. Ply 0 is the
        /// gusset plate and ply 1 is the column, for both thickness and Fu. Only ply 1 gets the
        /// horizontal left offset. The column forces are used as absolute values.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
        {
            eJointStatus boltsStatus = eJointStatus.J_OK;

            double[] dThickness = new double[2];
            double[] dFu = new double[2];

            IBeam beam1 = (IBeam)m_joint.InputObjects[0];
            double dLengthToTestHoleEdges = 0;
            for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
            {
                dLengthToTestHoleEdges += BoltPattern.IntermedDistRows[j];
            }
            dThickness[0] = fillerData.dPlateThickness;

            bool mainRotated;
            // If the first input is not rotated, the column ply is its flange thickness; if it is
            // rotated, the web thickness is used.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out mainRotated, true);
            if (!mainRotated)
                dThickness[1] = beam1.getProfType().getGeometricalData(eProfCommonData.PROF_TF);
            else
                dThickness[1] = beam1.getProfType().getGeometricalData(eProfCommonData.PROF_TW);


            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_ColumnMaterial.Fu;

            BoltStrengthCheck boltsCheck = new BoltStrengthCheck(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                dThickness, dFu);
            boltsCheck.BoltHorizontalLeftOffset[0] = 0.0;
            boltsCheck.BoltHorizontalLeftOffset[1] = dLeftOffset;
            boltsCheck.ThreadCondition = m_BoltThreadCondition;
            boltsCheck.BoltStandard = fillerData.sBGBoltsStandard;
            boltsCheck.BoltMaterial = fillerData.sBGBoltsMaterial;
            boltsCheck.NumberOfIdenticalConnObjs = 1;
            boltsCheck.BoltPositionForGussetJoints = 1;
            boltsCheck.StandardEN = m_StandardEN;

            // Any non-zero result from Check is reported as a warning, never as a failure.
            boltsStatus |= boltsCheck.Check(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex])) == 0 ? eJointStatus.J_OK : eJointStatus.J_WARN;

            return boltsStatus;
        }

        /// <summary>
        /// Runs two shear checks on the gusset plate for one loading case. The first, on the main
        /// direction, uses Nc and is non-eccentric only when nCreateBoltsInside is 1. The second,
        /// along the gusset, uses Vc, the field's eccentricity, and a height equal to the sum of
        /// the row distances. For example, rows of 60 and 80 give a height of 140.
        /// </summary>
        private eJointStatus checkGussetAtColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus shearOnGussetStatus;

            double dLengthToTestHoleEdges = 0;
            for (int j = 0; j < BoltPattern.IntermedDistRows.Length; j++)
            {
                dLengthToTestHoleEdges += BoltPattern.IntermedDistRows[j];
            }
            double dDistanceToCenter = 0;
            for (int j = 0; j < BoltPattern.IntermedDistCols.Length; j++)
            {
                dDistanceToCenter += BoltPattern.IntermedDistCols[j];
            }

            // The sum of the pattern's column distances is passed in as the distance to the
            // centre.
            ShearVerification shearCheck = new ShearVerification(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                dDistanceToCenter, fillerData.dPlateThickness, m_PlateMaterial);
            shearCheck.NumberOfIdenticalConnObjs = 1;

            // shear on compression column
            shearCheck.ShearCheckingOnMain = true;
            shearCheck.IsEccentric = fillerData.nCreateBoltsInside == 1 ? false : true;
            // The first result sets the status and the second is OR-ed into it, so either check
            // can raise a warning.
            shearOnGussetStatus = shearCheck.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == 0 ? eJointStatus.J_OK : eJointStatus.J_WARN;

            shearCheck.ObjectHeight = dLengthToTestHoleEdges;
            shearCheck.ShearCheckingOnMain = false;
            shearCheck.IsEccentric = m_bIsEccentric; // based by default on the coordinate of the middle of the gusset
            shearCheck.PositiveSignOfV = m_dfVc[nTorsorsIndex] > 0 ? true : false;
            shearOnGussetStatus |= shearCheck.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == 0 ? eJointStatus.J_OK : eJointStatus.J_WARN;

            return shearOnGussetStatus;
        }

        /// <summary>
        /// Checks the weld of the gusset to the column, or to the end plate when one exists, for
        /// one loading case. The chapter title and the first base material follow that same choice.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            // The status starts at OK, as in the other checks, and the weld checks' results are
            // OR-ed in.
            eJointStatus weldStatus = eJointStatus.J_OK;

            Material[] Material = new Material[2];
            if (fillerData.nCreateEndPlatePg9 == 0)
                Material[0] = m_ColumnMaterial;
            else
                Material[0] = m_EndPlateMaterial;
            Material[1] = m_PlateMaterial;

            // The effective length is the gusset length at the column less twice the weld
            // thickness. For example, 400 - 2 × 5 = 390, and that value fills all three length
            // arguments.
            double weldEffectiveLength = m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh;
            WeldInfo weldsInfo = new WeldInfo(2, fillerData.dBeamGussetWeldTh,
                        weldEffectiveLength,
                        weldEffectiveLength, weldEffectiveLength,
                        Material);

            WeldStrengthCheckNew weldCheck = new WeldStrengthCheckNew(EC3Joints.TripleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldsInfo);

            if (fillerData.nCreateEndPlatePg9 == 0)
                Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);
            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // The weld conditions and the strength formula are each reported in their own section,
            // and both results are OR-ed in.
            weldStatus |= weldCheck.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            weldStatus |= weldCheck.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]));

            // The weld thickness is recorded only for loading case 0, so one entry per run reaches
            // the weld table. The weld name depends on whether there is an end plate.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo() { Name = fillerData.nCreateEndPlatePg9 == 0 ? AstorJointsCalculation.Instance.getWeldName(9) : AstorJointsCalculation.Instance.getWeldName(10), Thickness = fillerData.dBeamGussetWeldTh });
            return weldStatus;
        }
    }
}
