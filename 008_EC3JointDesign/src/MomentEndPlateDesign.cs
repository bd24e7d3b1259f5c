/*
 * Runs the EC3 design check of a bolted moment end plate joint between two beams: the main beam or
 * column is InputObjects[0] and the secondary beam is InputObjects[1]. The host reaches it through
 * the module interfaces, and CheckJoint drives the work. setDefaultValues loads settings,
 * load-case forces, materials and the secondary beam's effective height and width. readFillerData
 * copies the joint parameters into a JointFillerData struct, and getBoltPattern turns them into
 * row and column distance arrays. For each load case, RecomputeBoltPattern and
 * computeJointSituation update shared offset and outer-bolt fields, then either the moment-flange
 * or the beam-beam chain of checks writes to one report. All check results are OR-ed into one
 * status, and the report is written as text plus RTF or HTML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AstorenumNamespace = AstSTEELAUTOMATIONLib; //Additional namespace : Basic elements, Steel automation
using AstorenumNamespace2 = DSCGEOMCOMLib; //Additional namespace : Ast Geometrical Interface
using AstROOTSNamespace = DotNetRoots.DatabaseAccess;
using AstNamespace = AstSTEELAUTOMATIONLib;
using AstNamespace2 = DSCGEOMCOMLib;
using AstTOLERANCESNamespace = AstSTEELAUTOMATIONLib;
using AstROOTSNamespace2 = DSCRootsCOMLib;
using AstorNamespace4 = DSCPROFILESACCESSCOMLib;
using AstorDocumentGeneration = AstDocReport;

namespace EC3JointDesign
{
    /// <summary>
    /// Principal class of the Bolted Moment End Plate NSA module
    /// </summary>
    [ComVisible(true), Guid("5B7459E0-5211-496b-B1FB-7DE9898C317D")]
    public class MomentEndPlateDesign : AstNamespace.INodeStressAppModule, AstNamespace.INodeStressAppModuleExtension
    {
        /// <summary>
        /// Set in CheckJoint just before the report body is built; GenericString returns this
        /// field, so any formatting through GenericString before that assignment would see null.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;//the formatter in the currently selected set of units

        /// <summary>
        /// Supplied by the host through Joint. Every method assumes InputObjects[0] is the main
        /// beam or column and InputObjects[1] is the secondary beam, casting both to beam
        /// interfaces without checking.
        /// </summary>
        private AstNamespace.StressModuleJoint m_joint;

        //////////////////////////////////////////////////////////////////////

        #region class data
        private DesignSystem m_DesignSystem;
        /// <summary>
        /// Dialog pages are created by GetUserPages, GetUserSettingsPages and GetUserTorsorsPage,
        /// and disposed and nulled by FreeUserPages and FreeUserTorsorsPage, so a later Get call
        /// builds a fresh page.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage = null;
        private SimpleTorsorsDlg m_SimpleTorsorsPage = null;
        private SettingsDlg m_SettingsPage = null;
        /// <summary>
        /// These report and design settings start with constructor defaults and are overwritten
        /// from the joint's module-specific data each time setDefaultValues runs.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private AstorDocumentGeneration.eDisplayOptions m_DisplayOptions;
        private int m_nRecalculateSimpleMaxTorsor = 0;
        /// <summary>
        /// Case names and the force arrays below are parallel: index i of each refers to the same
        /// loading case, and CheckJoint loops over m_sCaseName.Length.
        /// </summary>
        private string[] m_sCaseName;
        /// <summary>
        /// Replaced as a group by Utils.computeTheEfforts in setDefaultValues; the moment sign
        /// chosen per case decides which plate side is treated as the tension side in most checks.
        /// </summary>
        private double[] m_dfV, m_dfN, m_dfM;//forces obtained from all loading cases (normal, shear, moment)
        /// <summary>
        /// Resized to the case count in setDefaultValues and filled per case by
        /// Utils.getCombinedForcesDataAtMain from the matching N and V values.
        /// </summary>
        private double[] m_dfV_proj, m_dfN_proj;//forces projected onto plate
        /// <summary>
        /// Built from material names in setDefaultValues; when it is not called for checking, the
        /// stiffener material is the same object as the plate material.
        /// </summary>
        private Material m_MainBeamMaterial, m_SecBeamMaterial, m_PlateMaterial, m_StiffenerMaterial;

        /// <summary>
        /// The initial values are placeholders: getSecBeamHeightAtShortening overwrites the height
        /// and flange thickness, and getBolt pattern, offset and weld computations read the height.
        /// </summary>
        private double m_dSecBeamHeight = 100.0, m_dSecBeamFlangeThick = 10.0;
        /// <summary>
        /// Overwritten by getSecBeamWidthAtShortening; the width is what getHorizontalOffset
        /// centres the bolt columns against.
        /// </summary>
        private double m_dSecBeamWidth = 100.0, m_dSecBeamWebThick = 10.0;
        /// <summary>
        /// Counts of bolt rows lying outside the secondary beam at the top and bottom; written by
        /// computeJointSituation only on the moment-flange path, then read by the bolt and
        /// rotational stiffness checks.
        /// </summary>
        private int m_nNoTopBolts = 0, m_nNoBottomBolts = 0;
        /// <summary>
        /// Signed distances from the plate edges to the secondary beam faces, recomputed for every
        /// load case by RecomputeBoltPattern before the connection case is chosen.
        /// </summary>
        private double m_dTopSecOff = 0.0, m_dBottomSecOff = 0.0;//dist between plate and secondary beam
        /// <summary>
        /// Written only when RecomputeBoltPattern trims outer rows; checkBolts_MomentFlange turns
        /// MoreThanTwoOutSideBolts on when either value is non-zero.
        /// </summary>
        private double m_dCalculatedDistTop = 0.0, m_dCalculatedDistBottom = 0.0;

        /// <summary>
        /// Entries are added by checkWeldOnSecondaryBeam only for load case 0, and CheckJoint
        /// passes the list to the weld summary section of the report.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();
        #endregion
		 
        ///////////////////////////////////////////////////////////////////   

        #region constructor / destructor
        public MomentEndPlateDesign()
        {
            // Defaults make the object usable before the host sets the joint; setDefaultValues
            // replaces every one of these values before a check runs.
            m_DesignSystem = DesignSystem.Metric;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            m_StandardEN = eStandardEN.EN_10025;
            m_DisplayOptions = AstorDocumentGeneration.eDisplayOptions.ReferenceAndText;
            // One-element arrays keep index 0 valid for callers that read forces before any
            // loading cases are loaded.
            m_sCaseName = new string[1];
            m_dfV = new double[1];
            m_dfN = new double[1];
            m_dfM = new double[1];
            m_dfV_proj = new double[1];
            m_dfN_proj = new double[1];
        }
        ~MomentEndPlateDesign()
        {

        }
        #endregion
        
        #region Members of INodeStressAppModule interface
        /// <summary>
        /// Must be set before any other member runs, since nearly all of them dereference m_joint
        /// without a null check.
        /// </summary>
        public AstNamespace.StressModuleJoint Joint
        {
            set { m_joint = value; }
            get { return m_joint; }
        }

        public string ModuleName
        {
            get
            {
                return "EC3 Design";
            }
        }

        /// <summary>
        /// The setter ignores the assigned value, so reads always return the same fixed text.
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
        /// Export, import and presize report success without doing any work; GetProcessingModes
        /// marks only checking and load-case use as available.
        /// </summary>
        public AstNamespace.eJointStatus ExportJoint()
        {
            return AstNamespace.eJointStatus.eJointStatus_eSuccess;
        }

        /// <summary>
        /// Only the torsors and settings pages are released here; the simple torsors page has its
        /// own release method, FreeUserTorsorsPage.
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
        /// The feature name is always provided, so the method always returns true.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int reserved)
        {

        }

        //------- only NODE module functions ------
        public string GetExportName()
        {
            // Both export and import names are empty; this matches GetProcessingModes, which
            // reports neither mode as available.
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// The quick report is always the .txt file that CheckJoint writes. For the detailed
        /// report, the stored ReportFormat value is read with the settings default, and the
        /// detailed-format field is updated as a side effect. Value 0 gives the .rtf file; any
        /// other value gives .html.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            else
            {
                //the format of the detailed report
                int reportFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstROOTSNamespace.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                // Only 0 selects RTF; for example, a stored value of 1 or 2 both lead to the HTML
                // file name.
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
        }

        /// <summary>
        /// Checking and use of load cases are the only modes offered; presize, import and export
        /// are all reported as unavailable.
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
        /// Interface function to instatiate the dialog boxes of the module.
        /// </summary>
        /// <param name="pagesRet"></param>
        /// <param name="pPropSheetData"></param>
        public void GetUserPages(AstorenumNamespace.RulePageArray pagesRet, AstorenumNamespace.PropertySheetData pPropSheetData)
        {
            // setDefaultValues must run first: it sets the secondary beam height that
            // getBoltPattern uses, and the force arrays the torsors page reads through this
            // module.
            bool bShowLoadCaseName;
            setDefaultValues(true, out bShowLoadCaseName);

            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            RectangularBoltPattern BoltPattern;
            getBoltPattern(fillerData, out BoltPattern);

            //Create page instance
            m_pTorsorsPage = new TorsorsDlg(true);
            // The page is given this module object, so it can read the joint and the computed
            // forces back through it.
            m_pTorsorsPage.setJoint(this);

            // Create property page
            AstorenumNamespace.RulePage page = m_joint.CreateRulePage();

            page.title = 88136;
            // Reading Handle makes WinForms create the native window if it does not exist yet; the
            // host receives it as a 32-bit integer handle.
            page.hWnd = m_pTorsorsPage.Handle.ToInt32();

            pagesRet.Add(page);
        }


        /// <summary>
        /// Creates the settings page of the module.
        /// Called from NODE.
        /// </summary>
        /// <param name="pagesSettingsRet"></param>
        /// <param name="pPropSheetData"></param>
        public void GetUserSettingsPages(AstorenumNamespace.RulePageArray pagesSettingsRet, AstorenumNamespace.PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            //Create page instance
            m_SettingsPage = new SettingsDlg();
            // The settings page reads and writes module settings through this object, which later
            // setDefaultValues calls pick up.
            m_SettingsPage.setJoint(this);

            // Create property page
            AstorenumNamespace.RulePage page = m_joint.CreateRulePage();

            page.title = 88140;
            page.hWnd = m_SettingsPage.Handle.ToInt32();

            pagesSettingsRet.Add(page);
        }

        /// <summary>
        /// Interface function to instatiate the simple torsors page
        /// </summary>
        /// <param name="pageRet"></param>
        public void GetUserTorsorsPage(AstorenumNamespace.RulePage pageRet)
        {
            // Same preparation as GetUserPages, so the simple torsors page sees up-to-date forces
            // and secondary beam dimensions.
            bool bShowLoadCaseName;
            setDefaultValues(true, out bShowLoadCaseName);

            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            RectangularBoltPattern BoltPattern;
            getBoltPattern(fillerData, out BoltPattern);

            //Create page instance
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            // The page must stay alive until FreeUserTorsorsPage disposes it, because the host
            // keeps only its window handle.
            m_SimpleTorsorsPage.setJoint(this);

            // Create property page
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public AstorenumNamespace.eJointStatus ImportJoint()
        {
            return AstorenumNamespace.eJointStatus.eJointStatus_eSuccess;
        }

        public AstorenumNamespace.eJointStatus PresizeJoint()
        {
            return AstorenumNamespace.eJointStatus.eJointStatus_eSuccess;
        }

        /// <summary>
        /// Checks the joint for every loading case and writes the report files. Status starts at
        /// eOK and each check OR-s in eOK or eFixNeeded. OR never clears bits, so a failure in any
        /// case or check survives into the return value unless the error branch overwrites it.
        /// </summary>
        public AstorenumNamespace.eJointStatus CheckJoint()
        {
            AstorenumNamespace.eJointStatus enumStatus = AstorenumNamespace.eJointStatus.eJointStatus_eSuccess;

            // A joint without exactly two input objects returns eSuccess without building or
            // writing any report.
            if (m_joint.InputObjects.Count != 2)
                return enumStatus;

            // Switching from eSuccess to eOK marks that a real check took place; later results are
            // combined into this value with bitwise OR.
            enumStatus = AstorenumNamespace.eJointStatus.eJointStatus_eOK;

            // A fresh report per call means nothing from earlier checks leaks into this report
            // except the weld list kept in m_WeldsThickness.
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));

            Report.Name = Prompts.Instance["MomentEndPlate_ReportTitle"];

            bool bShowLoadCaseName;
            // Passing true makes setDefaultValues read the plate and stiffener materials from the
            // created objects instead of the default material setting.
            setDefaultValues(true, out bShowLoadCaseName);
            
            //set the formatter in the currently selected set of units
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["MomentEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
          
            //input beam section data
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstROOTSNamespace.AstCrtlDb.Instance.readUPS_PRP(130001), AstROOTSNamespace.AstCrtlDb.Instance.readUPS_PRP(96842) });
            //forces, moments and shear
            EC3Utils.addForcesAtEdges();
            // The force arrays and case names used here were just refreshed by setDefaultValues.
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            // Detail pictures follow the detailed report format chosen in setDefaultValues.
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3MomentEndPlate_NSAModule");

            JointFillerData fillerData = new JointFillerData();
            // readFillerData fills the struct through ref. The struct is later passed by value, so
            // changes made inside callees do not come back here.
            readFillerData(ref fillerData);

            RectangularBoltPattern BoltPattern;
            // One pattern object serves all load cases; rows that RecomputeBoltPattern removes for
            // one case are still removed when the next case starts.
            getBoltPattern(fillerData, out BoltPattern);

            // Each iteration adds a load-case heading and runs a full chain of checks with index i
            // into the force arrays.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // GenericString is non-null here because m_UnitFormattableString was set earlier
                // in this method.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                //update the bolt pattern of end plate
                RecomputeBoltPattern(fillerData, ref BoltPattern, i);

                // Receives the case from computeJointSituation: 1 for a moment connection on the
                // main member's flange, 2 for a beam-beam connection.
                int nLocalMainFlag = 0;
                int nConnectionCase = 1;
                // Besides choosing the case, this updates m_nNoTopBolts and m_nNoBottomBolts from
                // the offsets RecomputeBoltPattern just computed, but only when the case stays 1.
                computeJointSituation(BoltPattern, fillerData, m_dfM[i], nConnectionCase, out nLocalMainFlag);

                // A flange connection with a negligible moment is checked as beam-beam. For
                // example, case 1 with M = 0 skips the moment checks, while case 1 with M = -5
                // runs CheckJoint_MomentFlange with the sides swapped.
                if (nLocalMainFlag == 1 && Math.Abs(m_dfM[i]) > 1e-06)
                    enumStatus |= CheckJoint_MomentFlange(Report, fillerData, BoltPattern, i);
                else if (nLocalMainFlag == 2 || (nLocalMainFlag == 1 && Math.Abs(m_dfM[i]) < 1e-06))
                {
                    enumStatus |= CheckJoint_BeamBeam(Report, fillerData, BoltPattern, i);
                }
                else
                {//wrong configuration
                    // The error paragraph is written in upper case, and the status is set back to
                    // eSuccess, replacing whatever earlier cases accumulated.
                    Report.AddParagraph("");
                    Report.AddParagraph(Prompts.Instance["JCheck_ErrorMessage"].ToUpper(), AstorDocumentGeneration.ParagraphStatus.Error);
                    enumStatus = AstorenumNamespace.eJointStatus.eJointStatus_eSuccess;
                }
            }

            // Connection capacity parameters are stored on the joint after all cases have added
            // their sections to the report.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);
            // Weld thickness lines come from m_WeldsThickness, which holds entries only from load
            // case 0.
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            // The conclusion text depends on the combined status built over all load cases.
            EC3Utils.addConclusion(Report, enumStatus);
            //Set misc. options
            Report.SetDisplayFormula(m_DisplayOptions);
            // Formula display, MathML and Greek letter support are set before the Generate calls
            // below, so every output file uses them.
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            //write files with report information
            //text only
            if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            //RTF
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else//HTML
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            // The text file is the conclusion report only when ConclusionTxt is selected, and the
            // short report otherwise. The detailed file is RTF only for the RTF format and HTML
            // for anything else. All names match those GetLastReportFilename returns.
            return enumStatus;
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

        /// <summary>
        /// Reports the names of joint parameters this module relies on; the host receives the array
        /// through pUsedParams.
        /// </summary>
        public void GetUsedParameters(ref System.Array pUsedParams)
        {
            string[] pOutput = {"AllAround4EndPlate",
                                "BoltDiameter",
                                "BoltsDefinedByMainBeam",
                                "BoltsOnGaugeLine",
                                "BottomIntermedDist",
                                "BottomLines",
                                "BottomStartDistance",
                                "CenterDistance",
                                "CornerFinish",
                                "CornerFinishSize",
                                "CreateBottomStiffener",
                                "CreateTopStiffener",                            
                                "EndPlateAtFlangeBottom",
                                "EndPlateAtFlangeTop",
                                "EndPlateAtWeb",
                                "FromLastBoltBottom",
                                "FromLastBoltTop",
                                "Gr1IntermedDist",
                                "Gr1Lines",
                                "Gr1StartDistance",
                                "Gr2IntermedDist",
                                "Gr2Lines",
                                "Gr2StartDistance",
                                "HeightProj1",
                                "HeightProj2",
                                "HorizontalBottom",
                                "HorizontalTop",
                                "IntermediateDistance",
                                "LayoutDistance",
                                "LengthSloped",
                                "MainBoltLayout",
                                "NumberOfBoltsPerSide",
                                "OffsetFromCenter",
                                "OutsideBolts",
                                "PlateClearance",
                                "PlateHeight",
                                "PlateHeightLayout",
                                "PlateThickness",
                                "PlateWidthLayout",
                                "ReinforcingPlates1",
                                "ReinforcingPlates2",
                                "ReinforcingPlates3",
                                "ReinforcingPlates4",
                                "RPlateThickness",
                                "SlopedStiffenerWeld",
                                "SlotDirection",
                                "SlotLength",
                                "SlotOffset",
                                "SlottedPart",
                                "StiffenerAtFlange",
                                "StiffenerAtFlangeType",
                                "StiffenerAtWeb",
                                "StiffenerAtWebType",
                                "StiffenerBottom",
                                "StiffenerSloped",
                                "StiffenerTop",
                                "ThicknessBottom",
                                "ThicknessSloped",
                                "ThicknessTop",
                                "TopIntermedDist",
                                "TopLines",
                                "TopStartDistance",
                                "TotalStartDistance",
                                "ValueBottom",
                                "ValueSloped",
                                "ValueTop",
                                "WDHeight",
                                "WDHeightOffset1",
                                "WDHeightOffset2",
                                "WDHeightValue",
                                "WDLength",
                                "WDLengthOffset1",
                                "WDLengthOffset2",
                                "WDLengthValue",
                                "WDThickness1",
                                "WDThickness2",
                                "WebDoubler",
                                "WebDoublerWeld",
                                "Width",
                                "WidthProj1",
                                "WidthProj2"
                              };

            // A string array is assigned to the System.Array reference, replacing whatever the
            // caller passed in.
            pUsedParams = pOutput;
        }
        #endregion

        #region checkJoint for end plate
        /// <summary>
        /// Moment connection on the main member's flange. The stiffener inspector is configured
        /// first because the bolt and column checks are handed it. The bolt check must run before
        /// checkRotationalStiffness because its out values are that check's inputs.
        /// </summary>
        private AstorenumNamespace.eJointStatus CheckJoint_MomentFlange(JointDesignReport Report,
                                                                        JointFillerData fillerData,
                                                                        RectangularBoltPattern BoltPattern,
                                                                        int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus enumStatus = AstorenumNamespace.eJointStatus.eJointStatus_eOK;

            // This instance is replaced inside setValuesForStiffenersStrengthCheck through the ref
            // parameter, so only the configured object reaches the checks below.
            StiffenersStrengthCheck stiffenerInspector = new StiffenersStrengthCheck();
            setValuesForStiffenersStrengthCheck(Report, fillerData, ref stiffenerInspector, nTorsorsIndex);

            // Effective widths and lengths, m distances and bolt-row tension resistances come out
            // of the bolt check and go unchanged into the rotational stiffness check.
            double[] dBeffTrWc, dLeffMin_col, dLeffMin_plate, FtrRd;
            double dM_col, dM_plate, dMx_plate;
            enumStatus |= checkBolts_MomentFlange(Report,
                                                  BoltPattern,
                                                  ref fillerData,
                                                  stiffenerInspector,
                                                  out dBeffTrWc,
                                                  out dLeffMin_col,
                                                  out dLeffMin_plate,
                                                  out dM_col,
                                                  out dM_plate,
                                                  out dMx_plate,
                                                  out FtrRd,
                                                  nTorsorsIndex);

            // Plate shear is checked with the same routine on both connection paths.
            enumStatus |= checkPlate(Report, BoltPattern, fillerData, nTorsorsIndex);

            // The column check reads stiffener data from the same inspector, so it sees the
            // tension and compression sides as swapped for negative moments.
            enumStatus |= checkColumn_MomentFlange(Report, BoltPattern, fillerData, stiffenerInspector, nTorsorsIndex);

            enumStatus |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, true, nTorsorsIndex);

            // The stiffener check runs after the bolt and column checks that were handed the
            // inspector; a non-zero result counts as eFixNeeded.
            enumStatus |= stiffenerInspector.Check() == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            // Bolt-derived values are passed positionally, so the order here must match
            // checkRotationalStiffness's parameter list.
            enumStatus |= checkRotationalStiffness(Report, BoltPattern, fillerData, stiffenerInspector,
                                                      dBeffTrWc, dLeffMin_col, dLeffMin_plate,
                                                      dM_col, dM_plate, dMx_plate, FtrRd, nTorsorsIndex);
            return enumStatus;
        }
        #endregion

        #region checkJoint for beam-beam connection
        /// <summary>
        /// Beam-beam path: bolts, plate shear, secondary beam web shear and welds. No stiffener,
        /// column or rotational stiffness checks are made.
        /// </summary>
        private AstorenumNamespace.eJointStatus CheckJoint_BeamBeam(JointDesignReport Report,
                                                                    JointFillerData fillerData,
                                                                    RectangularBoltPattern BoltPattern,
                                                                    int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus enumStatus = AstorenumNamespace.eJointStatus.eJointStatus_eOK;
            // The bolt result replaces the initial eOK rather than being OR-ed with it; the later
            // checks are OR-ed in.
            enumStatus = checkBolts_BeamBeam(Report, BoltPattern, fillerData, nTorsorsIndex);

            enumStatus |= checkPlate(Report, BoltPattern, fillerData, nTorsorsIndex);

            enumStatus |= checkBeam(Report, BoltPattern, fillerData, nTorsorsIndex);

            enumStatus |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, false, nTorsorsIndex);
            return enumStatus;
        }
        #endregion

        #region connection case and number of outer bolts
        //*************************************************
        //computeJointSituation(BoltPattern)
        //computes:
        //nConnectionCase - 1 for a moment connection on the column flange, 2 for a beam-beam (rotated or vertical main beam) connection
        //m_nNoTopBolts, m_nNoBottomBolts - the number of bolt rows outside the secondary beam
        //*************************************************
        void computeJointSituation(RectangularBoltPattern BoltPattern,
                                         JointFillerData fillerData,
                                         double dM_Value,
                                         int nCheckCase,
                                         out int nConnectionCase)
        {
            // Case 1 is the default, and it is the only outcome that goes on to count outer bolts.
            nConnectionCase = 1;

            bool bRotated;
            // Rotation is tested in both directions, main-to-secondary and secondary-to-main;
            // either one selects case 2 and returns early, leaving the outer-bolt counts
            // untouched.
            Utils.isMainBeamRotated((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0], (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], out bRotated, true);

            bool bRotated2;
            Utils.isMainBeamRotated((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0], out bRotated2, true);

            if (bRotated == true || bRotated2 == true)
            {
                nConnectionCase = 2;
                return;
            }
            
            // A unit vector along global Z is used to test whether the main beam's own X axis is
            // horizontal.
            AstNamespace2.Vector3d zAxis = new AstNamespace2.Vector3dClass();
            zAxis.Create(0.0, 0.0, 1.0);
            
            // Angle between global Z and the main beam's mid X axis; for a column running along Z
            // this is about 0.
            double dfAngle = zAxis.GetAngle((AstNamespace2.Vector3d)((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis);
            
            // An angle within 0.0001 rad of pi/2 or 3pi/2 means the main beam axis is
            // perpendicular to global Z. Such a joint is treated as beam-beam, so a horizontal
            // main beam gives case 2.
            if (Math.Abs(dfAngle - Math.PI / 2.0) < 0.0001 || 
                Math.Abs(dfAngle - 3.0 * Math.PI / 2.0) < 0.0001)
            {
                nConnectionCase = 2;
                return;
            }
            
            //compute the number of outer bolts
            getNumberOfOuterBolts(BoltPattern, m_dTopSecOff, m_dBottomSecOff, out m_nNoTopBolts, out m_nNoBottomBolts);
        }
        #endregion

        #region check functions of bolts
        /// <summary>
        /// Builds the moment bolt check from the plate, main member and offsets. For negative
        /// moments, bolt rows and top/bottom inputs are mirrored so the check always sees the
        /// tension side as its top. Afterwards it returns the intermediate values that
        /// checkRotationalStiffness needs.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkBolts_MomentFlange(JointDesignReport Report,
                                                                        RectangularBoltPattern BoltPattern,
                                                                        ref JointFillerData fillerData,
                                                                        StiffenersStrengthCheck stiffenerInspector,
                                                                        out double[] dBeffTrWc,
                                                                        out double[] dLeffMin_col,
                                                                        out double[] dLeffMin_plate,
                                                                        out double dM_col,
                                                                        out double dM_plate,
                                                                        out double dMx_plate,
                                                                        out double[] dFtrRd,
                                                                        int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus returnValue;
            
            // Part arrays are indexed 0 for the end plate, 1 for the main member's flange or web,
            // and 2 for the reinforcing plate, which is 0 when there is none.
            double[] dThickPartsColum = new double[3];
            double[] dfFuMaterials = new double[3];
            double[] dfFyMaterials = new double[3];

            // Signed distances between the plate edges and the main member; the bolt check
            // receives them negated at index 1 of its vertical offsets.
            double dTopOff = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
            double dBottomOff = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
            
            double dhoriLeftOffPlate = 0.0;
            double dhoriRightOffPlate = 0.0;
            // Passing true makes getHorizontalOffset also add the measured shift between the main
            // and secondary beams.
            getHorizontalOffset(fillerData, BoltPattern, out dhoriLeftOffPlate, out dhoriRightOffPlate, true);
            
            dThickPartsColum[0] = fillerData.dPlateThickness;
            
            bool bRotated;
            Utils.isMainBeamRotated((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0], (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], out bRotated, true);
            // When the main beam counts as rotated, the bolts pass through its web instead of its
            // flange, so the web thickness is used.
            if (bRotated == true)
                dThickPartsColum[1] = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
            else
                dThickPartsColum[1] = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_Tf);

            // Reinforcing plates add a third clamped part only when any ReinforcingPlates
            // parameter was non-zero.
            if (fillerData.bReinfPlates == true)
                dThickPartsColum[2] = fillerData.dReinfThickness;
            else
                dThickPartsColum[2] = 0.0;

            // Indices 0 and 1 follow the thickness array: end plate, then main member.
            dfFuMaterials[0] = m_PlateMaterial.Fu;
            dfFuMaterials[1] = m_MainBeamMaterial.Fu;
            dfFuMaterials[2] = m_PlateMaterial.Fu;
            dfFyMaterials[0] = m_PlateMaterial.Fy;
            dfFyMaterials[1] = m_MainBeamMaterial.Fy;
            dfFyMaterials[2] = m_SecBeamMaterial.Fy;

            //field parametres for BoltStrengthCheck object
            ProfileData colProfData = new ProfileData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]);
            // Secondary beam profile data goes to the bolt check alongside the column profile.
            ProfileData beamProfData = new ProfileData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]);

            bool bFiliation = false;
            if (m_dfM[nTorsorsIndex] < 0.0)
            {
                bFiliation = true;
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            // Constructed after the possible reversal, so the check reads the row order matching
            // the moment sign.
            BoltStrengthCheck_Moment boltStrengthCheck = new BoltStrengthCheck_Moment(EC3Joints.MomentEndPlate,
                                                                                      new UnitsManager(m_joint.Units), Report,
                                                                                      m_DesignSystem,
                                                                                      BoltPattern,
                                                                                      dThickPartsColum,
                                                                                      dfFuMaterials,
                                                                                      dfFyMaterials,
                                                                                      colProfData,
                                                                                      beamProfData);
            // For positive moments, top offsets describe the top side. For negative moments, top
            // and bottom inputs are swapped, matching the reversed rows. Index 1 holds the negated
            // distance to the main member and index 2 the plate-to-secondary-beam offset.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalTopOffset[1] = -dTopOff;
                boltStrengthCheck.BoltVerticalTopOffset[2] = m_dTopSecOff;
                boltStrengthCheck.BoltVerticalBottomOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalBottomOffset[1] = -dBottomOff;
                boltStrengthCheck.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
                boltStrengthCheck.NumberOfOuterBolts[0] = m_nNoTopBolts;
                boltStrengthCheck.NumberOfOuterBolts[1] = m_nNoBottomBolts;
            }
            else
            {
                boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalTopOffset[1] = -dBottomOff;
                boltStrengthCheck.BoltVerticalTopOffset[2] = m_dBottomSecOff;
                boltStrengthCheck.BoltVerticalBottomOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalBottomOffset[1] = -dTopOff;
                boltStrengthCheck.BoltVerticalBottomOffset[2] = m_dTopSecOff;
                boltStrengthCheck.NumberOfOuterBolts[0] = m_nNoBottomBolts;
                boltStrengthCheck.NumberOfOuterBolts[1] = m_nNoTopBolts;
            }
            // Horizontal offsets have no plate-side term at index 0; index 1 carries the left and
            // right values from getHorizontalOffset.
            boltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
            boltStrengthCheck.BoltHorizontalLeftOffset[1] = dhoriLeftOffPlate;
            boltStrengthCheck.BoltHorizontalRightOffset[0] = 0.0;
            boltStrengthCheck.BoltHorizontalRightOffset[1] = dhoriRightOffPlate;
            
            // Plate clearance, thread condition and the bolt standard and grade come straight from
            // the joint parameters and module settings.
            boltStrengthCheck.PlateClearance = fillerData.dPlateClearance;
            boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            boltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
            boltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
            boltStrengthCheck.NumberOfIdenticalConnObjs = 1;

            // Maps the slotted part code onto the two sides. Code 2 gives SlottedHolesOnMain 1 and
            // SlottedHoles 0. Code 1 gives SlottedHoles 2 and SlottedHolesOnMain 0. Code 3 passes
            // 3 to both. Code 0 or any other value clears both, with direction 0.
            if (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
            {
                boltStrengthCheck.SlottedHolesOnMain = fillerData.nSlottedPart == 2 ? 1 : fillerData.nSlottedPart;
                boltStrengthCheck.SlottedDirectionOnMain = fillerData.nSlotDirection;
            }
            else
            {
                boltStrengthCheck.SlottedHolesOnMain = 0;
                boltStrengthCheck.SlottedDirectionOnMain = 0;
            }
            // Second half of the same mapping; the slot direction is passed only to sides that
            // have slots.
            if (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
            {
                boltStrengthCheck.SlottedHoles = fillerData.nSlottedPart == 1 ? 2 : fillerData.nSlottedPart;
                boltStrengthCheck.SlottedDirection = fillerData.nSlotDirection;
            }
            else
            {
                boltStrengthCheck.SlottedHoles = 0;
                boltStrengthCheck.SlottedDirection = 0;
            }
            //needed for computation of fillet welds lengths
            //the web thickness of the second beam
            boltStrengthCheck.BeamWebThickness = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
            //the flange thickness of the second beam
            boltStrengthCheck.BeamFlangeThickness = m_dSecBeamFlangeThick;
            //the width of the second beam
            boltStrengthCheck.BeamWidth = m_dSecBeamWidth;
            //the widths of the welds
            boltStrengthCheck.Welds.dWebWeldThickness = fillerData.dWeldThicknessOnWeb;
            // Web and stiffener weld thicknesses are fixed; the flange weld thickness is chosen
            // below from the moment sign.
            boltStrengthCheck.Welds.dStiffWeldThickness = fillerData.dWeldThickStiffFlange;

            // The EN material standard selected in the module settings is passed through
            // unchanged.
            boltStrengthCheck.StandardEN = m_StandardEN;
            
            //getting bolt rows on the second beam
            double dDist = m_dTopSecOff + Utils.getGeometricalData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], AstNamespace.eProfCommonData.eProfData_Height) / 2.0 - fillerData.dBeamStiffenerOffset;
            //create synthetic BoltStrengthCheck_Moment.StiffenerIndexesOn* lists
            //att: bolt rows are from bottom to top
            
            System.Collections.ArrayList bottomBolts = new System.Collections.ArrayList();
            // Builds the stiffener index list for the end plate. It starts with the outer row
            // count on the tension side, may add the index of the row where the running sum of
            // distances first exceeds dDist, ends with the index of the last inner row, and is
            // sorted. With rows [60, 80, 80, 80, 60], outer counts [1, 1] and dDist = 150, the
            // sums run 60, 140, 220, giving {1, 2, 3}.
            bottomBolts.Add(boltStrengthCheck.NumberOfOuterBolts[0]);
            // Member codes 0 and 2 put the beam stiffener into the end plate list; a side code of
            // 0 adds no stiffener index at all.
            if (fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 2)
            {
                if (fillerData.nStiffenerSide != 0)
                {
                    double dTmpDist = BoltPattern.IntermedDistRows[0];
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        if (dTmpDist > dDist)
                        {
                            bottomBolts.Add(i - 1);
                            break;
                        }
                        dTmpDist += BoltPattern.IntermedDistRows[i];
                    }
                }
            }
            // The distance array has one more entry than there are rows, so Length - 1 is the row
            // count, and subtracting the outer rows on the far side gives the last inner row
            // index.
            bottomBolts.Add(BoltPattern.IntermedDistRows.Length - 1
                            - boltStrengthCheck.NumberOfOuterBolts[1]);
            // Sorting keeps the indices ascending whatever order they were added in.
            bottomBolts.Sort();

            System.Collections.ArrayList rightBolts = new System.Collections.ArrayList();
            // Same construction for the column list; member codes 0 and 1 include the beam
            // stiffener here.
            rightBolts.Add(boltStrengthCheck.NumberOfOuterBolts[0]);
            if (fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 1)
            {
                if (fillerData.nStiffenerSide != 0)
                {
                    double dTmpDist = BoltPattern.IntermedDistRows[0];
                    for (int i = 1; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        if (dTmpDist > dDist)
                        {
                            rightBolts.Add(i-1);
                            break;
                        }
                        dTmpDist += BoltPattern.IntermedDistRows[i];
                    }
                }
            }
            rightBolts.Add(BoltPattern.IntermedDistRows.Length - 1
                            - boltStrengthCheck.NumberOfOuterBolts[1]);
            rightBolts.Sort();

            // The two lists are handed over separately: the column list from rightBolts and the
            // end plate list from bottomBolts.
            boltStrengthCheck.StiffenerIndexesOnColumn = rightBolts;
            boltStrengthCheck.StiffenerIndexesOnEndPlate = bottomBolts;
            // The tension-side flange drives two inputs: whether its outer stiffener exists, and
            // which flange weld thickness is used. When all-around welding is set (value 1), the
            // web weld thickness replaces the flange one.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                boltStrengthCheck.OutsideTopStiffener = fillerData.nStiffenerTop_Outer == 1 ? true : false;

                // For example, with all-around welding and a 6 web weld, the flange weld is taken
                // as 6 even when EndPlateAtFlangeTop is 8.
                if (fillerData.nAllAround4EndPlate == 1)//all around
                    boltStrengthCheck.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnWeb;
                else
                    boltStrengthCheck.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnFlangeTop;
            }
            else
            {
                boltStrengthCheck.OutsideTopStiffener = fillerData.nStiffenerBottom_Outer == 1 ? true : false;

                if (fillerData.nAllAround4EndPlate == 1)//all around
                    boltStrengthCheck.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnWeb;
                else
                    boltStrengthCheck.Welds.dFlangeWeldThickness = fillerData.dWeldThicknessOnFlangeBottom;
            }
            boltStrengthCheck.StiffenerInspector = stiffenerInspector;
            // True as soon as RecomputeBoltPattern has removed any outer rows on either side.
            boltStrengthCheck.MoreThanTwoOutSideBolts = (m_dCalculatedDistTop == 0.0 && m_dCalculatedDistBottom == 0.0) ? false : true;
            //ckeck
            returnValue = boltStrengthCheck.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            // Restores the row order reversed above, so later checks on this pattern see the
            // original top-to-bottom order.
            if (bFiliation == true)
                Array.Reverse(BoltPattern.IntermedDistRows);

            // Read after Check, because these arrays and m values are filled during it; they feed
            // checkRotationalStiffness.
            dBeffTrWc = boltStrengthCheck.BeffTrWc;
            dLeffMin_col = boltStrengthCheck.MinLeff_col;
            dLeffMin_plate = boltStrengthCheck.MinLeff_plate;
            dFtrRd = boltStrengthCheck.FtrRd;
            dM_col = boltStrengthCheck.IndividualBoltRows.m;
            dM_plate = boltStrengthCheck.IndividualBoltRows.m_pl;
            dMx_plate = boltStrengthCheck.IndividualBoltRows.mx_pl;

            return returnValue;
        }

        /// <summary>
        /// Bolt check for the beam-beam path. It first checks with N = 0, then repeats a combined
        /// shear and tension check only when the projected N is positive.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkBolts_BeamBeam(JointDesignReport Report,
                                                                    RectangularBoltPattern BoltPattern,
                                                                    JointFillerData fillerData,
                                                                    int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus returnValue = AstorenumNamespace.eJointStatus.eJointStatus_eOK;
            
            // Two clamped parts only: the end plate and the main member's flange or web.
            double[] thickPartsInterface = new double[2];
            double[] dfFuMaterials = new double[2];

            // Both vertical plate-to-main-member distances are computed here, as on the moment
            // path.
            double dTopOff = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, true);
            double dBottomOff = getVerticalDistBtwPlateAndMainBeam(fillerData, BoltPattern, false);
            
            double dhoriLeftOffPlate = 0.0;
            double dhoriRightOffPlate = 0.0;
            getHorizontalOffset(fillerData, BoltPattern, out dhoriLeftOffPlate, out dhoriRightOffPlate, true);
            
            thickPartsInterface[0] = fillerData.dPlateThickness;

            bool bRotated;
            Utils.isMainBeamRotated((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0], (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], out bRotated, true);
            // A rotated main beam is clamped through its web, otherwise through its flange.
            if (bRotated == true)
                thickPartsInterface[1] = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
            else
                thickPartsInterface[1] = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_Tf);
            // Ultimate strengths follow the same order as thickPartsInterface.
            dfFuMaterials[0] = m_PlateMaterial.Fu;
            dfFuMaterials[1] = m_MainBeamMaterial.Fu;

            BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(EC3Joints.MomentEndPlate,
                                                                        new UnitsManager(m_joint.Units), Report,
                                                                        m_DesignSystem,
                                                                        BoltPattern,
                                                                        thickPartsInterface,
                                                                        dfFuMaterials);

            // ColumnSituation is true unless the main beam counts as rotated.
            bool bFiliation = true;
            if (bRotated == true)
                bFiliation = false;

            boltStrengthCheck.ColumnSituation = bFiliation;

            // Unlike the moment path, the sides are never swapped here, because this path does not
            // depend on the moment sign.
            boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
            boltStrengthCheck.BoltVerticalTopOffset[1] = -dTopOff;
            boltStrengthCheck.BoltVerticalBottomOffset[0] = 0.0;
            boltStrengthCheck.BoltVerticalBottomOffset[1] = -dBottomOff;
            boltStrengthCheck.BoltVerticalBottomOffset[2] = m_dBottomSecOff;
            boltStrengthCheck.BoltHorizontalLeftOffset[0] = 0.0;
            boltStrengthCheck.BoltHorizontalLeftOffset[1] = dhoriLeftOffPlate;
            boltStrengthCheck.BoltHorizontalRightOffset[0] = 0.0;
            boltStrengthCheck.BoltHorizontalRightOffset[1] = dhoriRightOffPlate;
            boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            boltStrengthCheck.BoltStandard = fillerData.sBoltsStandard;
            boltStrengthCheck.BoltMaterial = fillerData.sBoltsMaterial;
            boltStrengthCheck.NumberOfIdenticalConnObjs = 1;
            // Slot codes are passed through unchanged here, without the side mapping used by the
            // moment path.
            boltStrengthCheck.SlottedHoles = fillerData.nSlottedPart;
            boltStrengthCheck.SlottedDirection = fillerData.nSlotDirection;
            // Bolts are checked on the main member side, and the secondary flange thickness is
            // supplied for that check.
            boltStrengthCheck.BoltCheckingOnMain = true;
            boltStrengthCheck.SecBeamFlange = m_dSecBeamFlangeThick;
            boltStrengthCheck.StandardEN = m_StandardEN;
            boltStrengthCheck.BeamWebThickness = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);

            //check with N=0.0
            returnValue = boltStrengthCheck.Check(0.0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            //check with N
            if (m_dfN_proj[nTorsorsIndex] > 0.0)
            {
                // Runs only for positive projected N, with |M| as an extra input. A zero or
                // compressive N is decided by the first check alone, and this result is OR-ed in.
                returnValue |= boltStrengthCheck.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;
            }

            return returnValue;
        }
        #endregion

        #region checkPlate
        /// <summary>
        /// Shear check of the end plate for the current case, using the absolute projected shear
        /// and a separate sign flag.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkPlate(JointDesignReport Report,
                                                           RectangularBoltPattern BoltPattern,
                                                           JointFillerData fillerData,
                                                           int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus returnValue;
            
            // Adds up every row distance, edge distances included; for example, [50, 100, 50]
            // gives 200.
            double dPlateWidth = 0.0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dPlateWidth += BoltPattern.IntermedDistRows[i];

            //field parametres for PlateStrengthCheck
            ShearVerification platesCheckPlates = new ShearVerification(EC3Joints.MomentEndPlate,
                                                                        new UnitsManager(m_joint.Units), Report,
                                                                        m_DesignSystem, 
                                                                        BoltPattern, 
                                                                        dPlateWidth,
                                                                        fillerData.dPlateThickness, 
                                                                        m_PlateMaterial);

            // A single identical connection, checked on the main member side.
            platesCheckPlates.NumberOfIdenticalConnObjs = 1;
            platesCheckPlates.ShearCheckingOnMain = true;

            // Check receives |V|, so the direction of the shear is passed separately through
            // PositiveSignOfV.
            platesCheckPlates.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0 ? true : false;

            // A non-zero result from Check becomes eFixNeeded.
            returnValue = platesCheckPlates.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;
            return returnValue;
        }
        #endregion

        #region checkBeam
        /// <summary>
        /// Shear check of the secondary beam web next to the plate on the beam-beam path, using the
        /// effective secondary height and offsets from RecomputeBoltPattern.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus returnValue;
            // Web thickness of the secondary beam straight from its profile data.
            double dThickness = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
            BeamStrengthCheck beamCheck = new BeamStrengthCheck(EC3Joints.MomentEndPlate, 
                                                    new UnitsManager(m_joint.Units), 
                                                    Report, m_DesignSystem, 
                                                    BoltPattern, m_dSecBeamHeight, dThickness,
                                            new ProfileData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]));
            // Top and bottom offsets are the current case's plate-to-secondary-beam distances; the
            // left offset is the negated plate clearance.
            beamCheck.TopOffset = m_dTopSecOff;
            beamCheck.BottomOffset = m_dBottomSecOff;
            beamCheck.LeftOffset = -fillerData.dPlateClearance;
            beamCheck.PositiveSignOfV = m_dfV_proj[nTorsorsIndex] > 0.0 ? true : false;


            // Uses the absolute projected shear, with the sign carried by PositiveSignOfV.
            returnValue = beamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            return returnValue;
        }
        #endregion

        #region checkWeldOnSecondaryBeam
        /// <summary>
        /// Checks the flange welds and then the web welds between the secondary beam and the plate,
        /// each only when its length from getWeldLengths is non-zero. The weld chapter heading is
        /// added once, by whichever group runs first.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkWeldOnSecondaryBeam(JointDesignReport Report,
                                                                         RectangularBoltPattern BoltPattern,
                                                                         JointFillerData fillerData,
                                                                         bool bMomentFlangeCase,
                                                                         int nTorsorsIndex)
        {
            // Stays eOK when neither weld group has any length.
            AstorenumNamespace.eJointStatus returnValue = AstorenumNamespace.eJointStatus.eJointStatus_eOK;

            //first get lengths
            double dWeldLengthOnWeb, dWeldLengthOnFlangeTop, dWeldLengthOnFlangeBottom;
            // Lengths come from the secondary beam's geometry and the current offsets, so they can
            // differ between load cases.
            getWeldLengths(BoltPattern, out dWeldLengthOnWeb, out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom);

            // Prevents a second weld chapter heading when both flange and web welds are present.
            bool bChapterAdded = false;
            //top flange welds 
            if (!Utils.Equals(dWeldLengthOnFlangeTop, 0.0) || !Utils.Equals(dWeldLengthOnFlangeBottom,0.0))
            {
                // Flange welds are checked when either the top or bottom flange weld length is
                // non-zero.
                bChapterAdded = true;
                Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);

                // With AllAround4EndPlate equal to 0, the tension flange's own weld thickness is
                // used: top for positive moments, bottom otherwise. Any other value keeps the web
                // weld thickness.
                double dThick = fillerData.dWeldThicknessOnWeb;
                if (fillerData.nAllAround4EndPlate == 0)//one-side welds
                {
                    if (m_dfM[nTorsorsIndex] > 0.0)
                        dThick = fillerData.dWeldThicknessOnFlangeTop;
                    else
                        dThick = fillerData.dWeldThicknessOnFlangeBottom;
                }
                // Flange weld described through the secondary beam itself with the flange
                // effective length mode, between the secondary beam and plate materials.
                WeldInfo secWeldInfo = new WeldInfo(1,
                                                    dThick,
                                                    (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1],
                                                    new Material[2] { m_SecBeamMaterial, m_PlateMaterial },
                                                    eBeamEffectiveLength.kFlange );

                // A separate checker per weld group writes its own section into the shared report.
                WeldStrengthCheckNew check = new WeldStrengthCheckNew(EC3Joints.MomentEndPlate,
                                                                      new UnitsManager(m_joint.Units), Report,
                                                                      m_DesignSystem,
                                                                      secWeldInfo);

                Report.AddSection(Prompts.Instance["JCheck_WeldVer_Flange"]);
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                returnValue |= check.CheckConditions();
                Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);

                // Profile height and flange thickness are read to form the lever arm for the
                // flange weld formula.
                ProfileData profData = new ProfileData((AstNamespace.IStraightBeam)(AstNamespace.IBeam)m_joint.InputObjects[1]);
                
                // Uses |M|, |N| and the lever arm H - tf; for H = 300 and tf = 10 the arm is 290.
                returnValue |= check.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), profData.H - profData.tf);

                // Recording only load case 0 lists each weld type once in the summary, whatever
                // the number of cases.
                if (nTorsorsIndex == 0)
                {
                    WeldInfo weldInfo = new WeldInfo();
                    weldInfo.Name = AstROOTSNamespace.AstorJointsCalculation.Instance.getWeldName(13);
                    weldInfo.Thickness = dThick;
                    m_WeldsThickness.Add(weldInfo);
                }
            }
            //welds between plate and beam web
            if (!Utils.Equals(dWeldLengthOnWeb,0.0))
            {
                // The chapter heading is added here only if the flange block did not add it.
                if (!bChapterAdded)
                    Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);

                //sohuld decrease the length of the weld
                dWeldLengthOnWeb -= 2.0 * fillerData.dWeldThicknessOnWeb;
                // The web weld length is reduced by two weld thicknesses before being stored; for
                // example, 250 with a 5 weld becomes 240.
                WeldInfo mainWeldInfo = new WeldInfo(2,
                                                     fillerData.dWeldThicknessOnWeb,
                                                     dWeldLengthOnWeb,
                                                     dWeldLengthOnWeb,
                                                     dWeldLengthOnWeb,
                                                     new Material[2] { m_SecBeamMaterial, m_PlateMaterial });

                // Same checker type as for the flanges, built from the length-based weld
                // description.
                WeldStrengthCheckNew check = new WeldStrengthCheckNew(EC3Joints.MomentEndPlate,
                                                                      new UnitsManager(m_joint.Units), Report, 
                                                                      m_DesignSystem,
                                                                      mainWeldInfo);

                Report.AddSection(Prompts.Instance["JCheck_WeldVer_Web"]);
                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                returnValue |= check.CheckConditions();
                Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);

                // The web weld is checked against the absolute shear V taken from the force array,
                // not the projected shear.
                returnValue |= check.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));

                // As with the flange weld, only load case 0 adds to the thickness summary.
                if (nTorsorsIndex == 0)
                {
                    WeldInfo weldInfo = new WeldInfo();
                    weldInfo.Name = AstROOTSNamespace.AstorJointsCalculation.Instance.getWeldName(14);
                    weldInfo.Thickness = fillerData.dWeldThicknessOnWeb;
                    m_WeldsThickness.Add(weldInfo);
                }
            }

            return returnValue;
        }
        #endregion

        #region Column
        /// <summary>
        /// Checks the main member on the moment path. The column gets the secondary beam sizes,
        /// weld thickness, plate size, the shared stiffener inspector and a buckling moment of
        /// inertia built from the web, doublers and stiffeners.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkColumn_MomentFlange(JointDesignReport Report,
                                                                         RectangularBoltPattern BoltPattern,
                                                                         JointFillerData fillerData,
                                                                         StiffenersStrengthCheck stiffenerInspector,
                                                                         int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus enumStatus;

            double dPlateWidth = 0.0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dPlateWidth += BoltPattern.IntermedDistRows[i];

            // Profile data of the main member provides the web height and thickness for the
            // buckling inertia.
            ProfileData profDataCol = new ProfileData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]);
            // Same weld thickness rule as checkWeldOnSecondaryBeam: one-sided welds use the
            // tension flange thickness.
            double dWeldThickness = fillerData.dWeldThicknessOnWeb;
            if (fillerData.nAllAround4EndPlate == 0)//one-side welds
            {
                if (m_dfM[nTorsorsIndex] > 0.0)
                    dWeldThickness = fillerData.dWeldThicknessOnFlangeTop;
                else
                    dWeldThickness = fillerData.dWeldThicknessOnFlangeBottom;
            }

            // Stiffeners on the inspector's bottom side, which is already swapped for negative
            // moments, add their thickness and an extra count of 2 to the buckling inertia.
            // Without them both stay zero.
            double dStiffenerThicknessOnWeb = 0.0;
            int nTopStiffenerAdditional = 0;
            if (stiffenerInspector.Stiffeners.bBottomStiffeners == true)//bottom
            {
                dStiffenerThicknessOnWeb = stiffenerInspector.Stiffeners.dThicknessBottom;
                nTopStiffenerAdditional = 2;
            }
            // The column check writes into the same report as the bolt check.
            ColumnStrengthCheck_Moment column = new ColumnStrengthCheck_Moment(EC3Joints.MomentEndPlate,
                                                                                new UnitsManager(m_joint.Units), 
                                                                                Report, m_DesignSystem, 
                                                                                profDataCol);
            // Secondary beam height and flange thickness are the effective values from
            // setDefaultValues.
            column.SecBeamFlangeThickness = m_dSecBeamFlangeThick;
            column.SecBeamHeight = m_dSecBeamHeight;
            column.FlangeWeldThickness = dWeldThickness;

            // Plate width and height come from the parameters, not from the summed bolt distances.
            PlateData plateData = new PlateData();
            plateData.Thick = fillerData.dPlateThickness;
            plateData.W = fillerData.dPlateWidth;
            plateData.L = fillerData.dPlateHeight;
            
            column.PlateData = plateData;
            column.StiffenerInspector = stiffenerInspector;

            // Web clear height is H - 2tf; for H = 300 and tf = 15 that is 270. The web doubler
            // thickness and count, stiffener width and thickness, and the stiffener Fy complete
            // the inputs.
            column.BucklingMomentOfInertia = Utils.getInertialMoment4Buckling(profDataCol.H - 2.0 * profDataCol.tf,
                                                                              profDataCol.tw,
                                                                              ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_Tf),
                                                                              stiffenerInspector.Stiffeners.dThicknessWebPl,
                                                                              stiffenerInspector.Stiffeners.nNoWebPl,
                                                                              stiffenerInspector.Stiffeners.dWidth,
                                                                              dStiffenerThicknessOnWeb,
                                                                              nTopStiffenerAdditional,
                                                                              m_StiffenerMaterial.Fy);

            // Check takes |M|, the projected N and the force-array V for this case.
            enumStatus = column.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN_proj[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            return enumStatus;
        }
        #endregion

        #region checkRotationalStiffness
        /// <summary>
        /// Works out the joint's rotational stiffness on the moment path from the bolt-check
        /// intermediate values, the bolt elongation length and the secondary beam properties.
        /// Stiffness diagrams are written next to the report files.
        /// </summary>
        private AstorenumNamespace.eJointStatus checkRotationalStiffness(JointDesignReport Report,
                                                                         RectangularBoltPattern BoltPattern,
                                                                         JointFillerData fillerData,
                                                                         StiffenersStrengthCheck stiffenerInspector,
                                                                         double[] dBeffTrWc,
                                                                         double[] dLeffMin_col,
                                                                         double[] dLeffMin_plate,
                                                                         double dM_col,
                                                                         double dM_plate,
                                                                         double dMx_plate,
                                                                         double[] dFtrRd,
                                                                         int nTorsorsIndex)
        {
            AstorenumNamespace.eJointStatus enumStatus;

            // The main member profile is passed to the stiffness check constructor.
            ProfileData profDataCol = new ProfileData((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]);
            // Same weld thickness rule as the column and weld checks.
            double dWeldThickness = fillerData.dWeldThicknessOnWeb;
            if (fillerData.nAllAround4EndPlate == 0)//one-side welds
            {
                if (m_dfM[nTorsorsIndex] > 0.0)
                    dWeldThickness = fillerData.dWeldThicknessOnFlangeTop;
                else
                    dWeldThickness = fillerData.dWeldThicknessOnFlangeBottom;
            }

            //length of the boltes
            double dd, dk, dm;
            // Bolt dimension values for the standard, grade and diameter feed the elongation
            // length below.
            AstROOTSNamespace.AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsStandard, fillerData.sBoltsMaterial, BoltPattern.BoltDiameter, out dd, out dk, out dm);
            double dfCptColThick = 0.0;

            bool bRotated;
            Utils.isMainBeamRotated((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0], (AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1], out bRotated, true);
            // The clamped main member thickness is its web when the main beam counts as rotated,
            // its flange otherwise.
            if (bRotated == true)
                dfCptColThick = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
            else
                dfCptColThick = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_Tf);

            // Elongation length is plate + main member part + clearance + dd + dk/2 + dm/2. For
            // example, 20 + 15 + 0 + 20 + 13/2 + 16/2 = 69.5, plus the reinforcing plate thickness
            // when present.
            double dPlateElongation = fillerData.dPlateThickness + dfCptColThick +
                                                fillerData.dPlateClearance + dd + dk / 2.0 + dm / 2.0;
            // Reinforcing plates lengthen the clamped stack by their thickness.
            if (fillerData.bReinfPlates == true)
                dPlateElongation += fillerData.dReinfThickness;

            // Same temporary row reversal as in checkBolts_MomentFlange, undone at the end of the
            // method.
            bool bFiliation = false;
            if (m_dfM[nTorsorsIndex] < 0.0)
            {
                bFiliation = true;
                Array.Reverse(BoltPattern.IntermedDistRows);
            }

            // This module is passed in so the stiffness check can reach the joint for its own
            // data.
            RotationalStiffnessCheck rotSCheck = new RotationalStiffnessCheck(this,
                                                                              EC3Joints.MomentEndPlate,
                                                                              new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                                                                              BoltPattern, profDataCol,
                                                                              m_PlateMaterial, m_SecBeamMaterial);
            // For a positive moment, BoltVerticalBottomOffset gets the bottom offset and
            // BoltVerticalOffsetPlateSecBeam gets the top one. For a negative moment each takes
            // the other side.
            rotSCheck.BoltVerticalBottomOffset = m_dfM[nTorsorsIndex] < 0.0 ? m_dTopSecOff : m_dBottomSecOff;
            rotSCheck.BeamFlangeThickness = m_dSecBeamFlangeThick;
            rotSCheck.BeamHeight = m_dSecBeamHeight;
            rotSCheck.FlangeWeldThickness = dWeldThickness;
            rotSCheck.PlateThickness = fillerData.dPlateThickness;
            // These arrays and m values were produced by the bolt check for the same load case and
            // row order.
            rotSCheck.BeffTrWc = dBeffTrWc;
            rotSCheck.MinLeff_col = dLeffMin_col;
            rotSCheck.MinLeff_plate = dLeffMin_plate;
            rotSCheck.M_col = dM_col;
            rotSCheck.M_plate = dM_plate;
            rotSCheck.Mx_plate = dMx_plate;
            rotSCheck.FtrRd = dFtrRd;

            // Bolt elongation length computed above.
            rotSCheck.BoltElongation = dPlateElongation;

            rotSCheck.BoltStandard = fillerData.sBoltsStandard;
            rotSCheck.BoltMaterial = fillerData.sBoltsMaterial;
            // Outer row counts are passed in top-then-bottom order whatever the moment sign.
            rotSCheck.NumberOfOuterBolts[0] = m_nNoTopBolts;
            rotSCheck.NumberOfOuterBolts[1] = m_nNoBottomBolts;
            rotSCheck.BoltVerticalOffsetPlateSecBeam = m_dfM[nTorsorsIndex] > 0.0 ? m_dTopSecOff : m_dBottomSecOff;
            rotSCheck.StiffenerInspector = stiffenerInspector;
            // Moment of inertia, system line length and area of the secondary beam describe the
            // connected member for the stiffness classification.
            rotSCheck.SecBeamMomentOfInertia = Utils.getMomentOfInertia(((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType());
            rotSCheck.SecBeamLength = ((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).SystemlineLength;
            // Diagram image paths share the module output base name with the report files.
            rotSCheck.DiagramOutputPath = m_joint.GetModuleOutputFileName(this) + ".jpg";
            rotSCheck.DiagramOutputPath_Stiffness = m_joint.GetModuleOutputFileName(this) + "Stiffness.jpg";

            // When the profile data gives a zero area, the area of the profile's outer polygon is
            // used instead.
            double dfArea = Utils.getSectionalArea(((AstNamespace.IStraightBeam)(AstNamespace.IBeam)m_joint.InputObjects[1]).getProfType());
            if (Utils.Equals(dfArea, 0.0))
                dfArea = ((AstNamespace.IAugPolygon3d)((AstNamespace.IBeam)(AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getOuterAugPolygon(true, 0.0, false, false)).Area;
            rotSCheck.BeamArea = dfArea;

            // A non-zero result becomes eFixNeeded; N and V are projected, M is absolute.
            enumStatus = rotSCheck.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == 0 ? AstorenumNamespace.eJointStatus.eJointStatus_eOK : AstorenumNamespace.eJointStatus.eJointStatus_eFixNeeded;

            // Restores the row order reversed at the start of this method.
            if (bFiliation == true)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return enumStatus;
        }
        #endregion

        #region getStiffenerData
        /// <summary>
        /// Fills a new stiffener inspector for one load case. For negative moments top and bottom
        /// data are swapped so that top always means the tension side. It also reads corner
        /// finishes, weld seams, the sloped stiffener angle and web doubler data.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, JointFillerData fillerData, ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            // Replacing the caller's instance through ref is why the parameter is declared ref.
            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.MomentEndPlate,
                                                             new UnitsManager(m_joint.Units), Report,
                                                             m_DesignSystem,
                                                             m_MainBeamMaterial);

            // Lengths default to 0 and the full-length flags to true when no stiffener parameters
            // exist.
            double dStiffLenTop = 0.0, dStiffLenBottom = 0.0, dStiffWidth = 0.0;
            bool bFullLengthTop = true, bFullLengthBottom = true;
            // With no top or bottom stiffener, only the width is derived: half of the flange minus
            // the web. For example, (300 - 11) / 2 = 144.5.
            if (fillerData.nStiffenerTop != 0 || fillerData.nStiffenerBottom != 0)
                getStiffenerData(fillerData, out dStiffLenTop, out dStiffLenBottom, out dStiffWidth, out bFullLengthTop, out bFullLengthBottom);
            else
            {
                //dStiffWidth
                AstorenumNamespace.IBeam profile1 = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
                // Width and web thickness of the main member profile.
                double dfWidth = profile1.getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_Width);
                double dfWebThick = profile1.getProfType().getGeometricalData(AstNamespace.eProfCommonData.eProfData_WebThickness);
                dStiffWidth = (dfWidth - dfWebThick) / 2.0;
            }

            // For positive moments the top and bottom data are copied straight across, and any
            // non-zero stiffener code counts as present.
            if (m_dfM[nTorsorsIndex] > 0.0)
            {
                stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nStiffenerTop == 0 ? false : true;
                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nStiffenerBottom == 0 ? false : true;

                stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dStiffenerTopThickness;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dStiffenerBottomThickness;

                stiffenerInspector.Stiffeners.dWidth = dStiffWidth;
                stiffenerInspector.Stiffeners.dLengthTop = dStiffLenTop;
                stiffenerInspector.Stiffeners.dLengthBottom = dStiffLenBottom;

                stiffenerInspector.Stiffeners.bFullTopStiffener = bFullLengthTop;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = bFullLengthBottom;
            }
            else
            {
                // Negative moments swap every top and bottom field, including thickness, length
                // and full-length flag, so the inspector's top is still the tension side.
                stiffenerInspector.Stiffeners.bTopStiffeners = fillerData.nStiffenerBottom == 1 ? true : false;
                stiffenerInspector.Stiffeners.bBottomStiffeners = fillerData.nStiffenerTop == 1 ? true : false;

                stiffenerInspector.Stiffeners.dThicknessTop = fillerData.dStiffenerBottomThickness;
                stiffenerInspector.Stiffeners.dThicknessBottom = fillerData.dStiffenerTopThickness;

                stiffenerInspector.Stiffeners.dWidth = dStiffWidth;
                stiffenerInspector.Stiffeners.dLengthTop = dStiffLenBottom;
                stiffenerInspector.Stiffeners.dLengthBottom = dStiffLenTop;

                stiffenerInspector.Stiffeners.bFullTopStiffener = bFullLengthBottom;
                stiffenerInspector.Stiffeners.bFullBottomStiffener = bFullLengthTop;
            }

            //Corner finishes
            if (fillerData.nCornerFinish != 3)
            {
                // Corner finish size applies to both the horizontal and diagonal stiffeners unless
                // the corner finish code is 3, which zeroes both.
                stiffenerInspector.Stiffeners.dCornerSize = fillerData.dCornerFinishSize;
                stiffenerInspector.Stiffeners.dCornerSizeDiag = fillerData.dCornerFinishSize;
            }
            else
            {
                stiffenerInspector.Stiffeners.dCornerSize = 0.0;
                stiffenerInspector.Stiffeners.dCornerSizeDiag = 0.0;
            }

            // The larger of the flange and web stiffener weld thicknesses stands for the stiffener
            // welds.
            stiffenerInspector.Stiffeners.dWeldThickness = Math.Max(fillerData.dWeldThickStiffFlange, fillerData.dWeldThickStiffWeb);

            // A weld type code above 1000 on either stiffener weld means two seams.
            // readFillerData's default code of 1011 therefore gives 2 seams unless the parameters
            // say otherwise.
            stiffenerInspector.Stiffeners.nNoSeams = 1;
            if (fillerData.nWeldTypeStiffFlange > 1000 || fillerData.nWeldTypeStiffWeb > 1000)
                stiffenerInspector.Stiffeners.nNoSeams = 2;

            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            // Diagonal stiffener data comes from the sloped stiffener parameters; a LengthSloped
            // value of 0 means full length.
            stiffenerInspector.Stiffeners.bDiagStiffeners = fillerData.nStiffenerSloped == 0 ? false : true;
            stiffenerInspector.Stiffeners.dWeldThicknessDiag = fillerData.dSlopedStiffenerWeld;
            stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dThicknessSloped;
            stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dValueSloped;
            stiffenerInspector.Stiffeners.bFullDiagStiffener = fillerData.nLengthSloped == 0 ? true : false;
            
            // The diagonal counts as a tension stiffener except for sloped code 2 with a positive
            // moment or code 1 with a negative moment.
            stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
            if (m_dfM[nTorsorsIndex] > 0.0 && fillerData.nStiffenerSloped == 2)
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;
            else if (m_dfM[nTorsorsIndex] < 0.0 && fillerData.nStiffenerSloped == 1)
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = false;

            // Diagonal stiffeners always get two seams; nNoSeams is then reused for the web
            // doubler.
            int nNoSeams = 2;
            int nNoCombWeld = -1;
            stiffenerInspector.Stiffeners.nNoSeamsDiag = nNoSeams;
            // The diagonal angle is computed from the geometry only when a sloped stiffener
            // exists, and is 0 otherwise.
            if (stiffenerInspector.Stiffeners.bDiagStiffeners == true)
            {
                double dAngle;
                getSlopedStiffData(out dAngle);
                stiffenerInspector.Stiffeners.dAlphaDiag = dAngle;
            }
            else
                stiffenerInspector.Stiffeners.dAlphaDiag = 0.0;

            // Web doubler data is gathered only when the WebDoubler code is non-zero.
            stiffenerInspector.Stiffeners.bWebPlates = fillerData.nWebDoubler == 0 ? false : true;
            if (fillerData.nWebDoubler != 0)
            {
                double dHeight, dLength, dThick;
                int nNoWebDbl;
                // Height, length, thickness and plate count come from the WD parameters via
                // getWebDblData.
                getWebDblData(fillerData, out dHeight, out dLength, out dThick, out nNoWebDbl);

                stiffenerInspector.Stiffeners.nNoWebPl = nNoWebDbl;
                stiffenerInspector.Stiffeners.dLengthWebPl = dLength;
                stiffenerInspector.Stiffeners.dWidthWebPl = dHeight;
                stiffenerInspector.Stiffeners.dThicknessWebPl = dThick;
                stiffenerInspector.Stiffeners.dWeldThicknessWebPl = fillerData.dWebDoublerWeldThick;

                // Bevel with one seam is assumed when no matching weld object is found.
                AstorenumNamespace.eWeldType eDblWeldType = AstorenumNamespace.eWeldType.eWeldType_eBevel;
                nNoSeams = 1;

                // Looks for the first created weld whose role name is Weld#22 to Weld#29. It reads
                // its combi flag and its left seam type, or the right seam type if the left seam
                // has none, then stops.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#22" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#23" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#24" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#25" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#26" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#27" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#28" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld#29")
                    {
                        // The combi flag stays -1 when no matching weld is found.
                        nNoCombWeld = ((AstNamespace.IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                        eDblWeldType = ((AstNamespace.IWeld)m_joint.CreatedObjects[i]).GetWeldType(AstNamespace.eWeldSeam.eWeldSeam_eLeft);
                        if (eDblWeldType != AstorenumNamespace.eWeldType.eWeldNone)
                            break;
                        eDblWeldType = ((AstNamespace.IWeld)m_joint.CreatedObjects[i]).GetWeldType(AstNamespace.eWeldSeam.eWeldSeam_eRight);
                        break;
                    }
                }

                // Any combi value other than -1 switches the web doubler weld to two seams.
                if (nNoCombWeld != -1)
                    nNoSeams = 2;

                stiffenerInspector.Stiffeners.nNoSeamsWebPl = nNoSeams;
                // Butt weld is assumed unless the type is bevel or has the integer value 1011.
                stiffenerInspector.Stiffeners.bButtWeldWebPl = (eDblWeldType == AstorenumNamespace.eWeldType.eWeldType_eBevel || (int)eDblWeldType == 1011) ? false : true;
            }
            
            // Middle and web stiffeners are always off in this module.
            stiffenerInspector.Stiffeners.bMiddleStiff = false;
            stiffenerInspector.Stiffeners.bWebStiff = false;
        }

        /// <summary>
        /// Derives the web doubler height, length, thickness and count from the WD joint
        /// parameters. Each dimension is either full, reduced by offsets or an explicit value.
        /// </summary>
        private void getWebDblData(JointFillerData fillerData, out double dHeight, out double dLength, out double dThick, out int nNoWebDbl)
        {
            dHeight = 0.0;
            dLength = 0.0;
            dThick = 0.0;
            nNoWebDbl = 1;
            //ckeck whether it is RHS or SHS
            AstorenumNamespace.IProfType secBeamProf = ((AstorenumNamespace.IBeam)m_joint.InputObjects[0]).getProfType();
            // The profile read here is InputObjects[0], the main member.
            double dfRadius = secBeamProf.getGeometricalData(AstNamespace.eProfCommonData.eProfData_Rt);
            double dfHeight = secBeamProf.getGeometricalData(AstNamespace.eProfCommonData.eProfData_Height);
            double dfFlangeThick = secBeamProf.getGeometricalData(AstNamespace.eProfCommonData.eProfData_Tf);
            // Largest doubler width is H - 2tf - 2r; for example, 300 - 30 - 54 = 216.
            double dfMaxWidth = dfHeight - 2.0 * dfFlangeThick - 2.0 * dfRadius;

            // Parameter defaults make a missing value mean full size with no offsets.
            int nWebDoubler = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0);
            int nDefinedOnWidth = (int)Utils.getJointParameter(m_joint, "WDLength", 0);
            double dHOffsetLeft = (double)Utils.getJointParameter(m_joint, "WDLengthOffset1", 0.0);
            double dHOffsetRight = (double)Utils.getJointParameter(m_joint, "WDLengthOffset2", 0.0);
            double dLengthValue = (double)Utils.getJointParameter(m_joint, "WDLengthValue", dfMaxWidth);
            
            // Maximum doubler height is the effective secondary height minus both stiffener
            // thicknesses; for example, 400 - 10 - 10 = 380.
            double dfDblMaxLength =  m_dSecBeamHeight - fillerData.dThicknessBottom - fillerData.dThicknessTop;
            int nDefinedOnDepth = (int)Utils.getJointParameter(m_joint, "WDHeight", 0);
            double dVOffsetTop = (double)Utils.getJointParameter(m_joint, "WDHeightOffset1", 0.0);
            double dVOffsetBottom = (double)Utils.getJointParameter(m_joint, "WDHeightOffset2", 0.0);
            double ddfHeightValue = (double)Utils.getJointParameter(m_joint, "WDHeightValue", dfDblMaxLength);
            
            // Both doubler thicknesses default to 8.0 when the parameter is missing.
            double dWDThick1 = (double)Utils.getJointParameter(m_joint, "WDThickness1", 8.0);
            double dWDThick2 = (double)Utils.getJointParameter(m_joint, "WDThickness2", 8.0);

            // Depth code 0 gives the full value, 1 subtracts the two offsets (380 - 20 - 30 =
            // 330), and any other code takes WDHeightValue.
            if (nDefinedOnDepth == 0)
                dHeight = dfDblMaxLength;
            else if (nDefinedOnDepth == 1)
                dHeight = dfDblMaxLength - dVOffsetTop - dVOffsetBottom;
            else
                dHeight = ddfHeightValue;

            // Same three-way rule for the length, based on the width computed above.
            if (nDefinedOnWidth == 0)
                dLength = dfMaxWidth;
            else if (nDefinedOnWidth == 1)
                dLength = dfMaxWidth - dHOffsetLeft - dHOffsetRight;
            else
                dLength = dLengthValue;

            // Code 1 uses thickness 1, code 2 thickness 2, and code 3 uses the thinner of both
            // with two plates. Other codes leave thickness 0 and one plate.
            switch (nWebDoubler)
            {
                case 1://web left
                    dThick = dWDThick1;
                    break;
                case 2://web right
                    dThick = dWDThick2;
                    break;
                case 3://both sides
                    dThick = Math.Min(dWDThick1, dWDThick2);
                    nNoWebDbl = 2;
                    break;
            }
        }
        /// <summary>
        /// Builds the four corner points of the sloped stiffener's region on the secondary beam's
        /// cut plane and passes them to getStiffenerAngle. The out angle stays 0 when fewer than
        /// two flange points are found.
        /// </summary>
        private void getSlopedStiffData(out double dAngle)
        {
            //first initialize
            dAngle = 0.0;
            
            // Both beams are read straight from the joint's input objects.
            AstorenumNamespace.IBeam mainBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IBeam secBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[1];

            AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
            AstorenumNamespace.eBeamEnd eBeamEndDir1 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
            // Direction along the secondary beam, reversed when the first cut lies at the beam's
            // end.
            AstorenumNamespace.IVector3d vDir = secBeam.PhysicalCSMid.XAxis;
            // The first cut CS gives the plane the points are projected onto and tells which beam
            // end is cut.
            secBeam.getCutOuterCS(true, mainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir1, ref eBeamEndDir2, true);

            if (eBeamEndDir1 == AstorenumNamespace.eBeamEnd.eBeamEnd_End)
                vDir.Multiply(-1.0);

            //max and min for end plate
            AstorenumNamespace.IVector3d vPlTopDir, vPlNorm, vPlSideDir;
            // Plate directions decide the sort order and the direction points are moved in.
            getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);
                        
            //picking point(s) for stiffeners - interseciton of beam with current plane
            AstorenumNamespace.IPlane pPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
            // The plane passes through the cut origin with the cut Z axis as its normal.
            pPlane.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);
            //get IPoint3dArray for beam
            AstorenumNamespace.IPoint3dArray pPoints3d = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
            // Intersecting a line through the flange region with the flange-mid body gives flange
            // points. If the modeler throws, two points at plus and minus half the profile height
            // along Z are used instead.
            try
            {
                // The line runs along the secondary beam's Z axis through a point moved half the
                // height along Y.
                AstorenumNamespace.ILine3d pLine3d = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
                AstorenumNamespace.IPoint3d pTemp1 = secBeam.PhysicalCSMid.Origin;
                double dfHeightMain = secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                Utils.movePoint(pTemp1, secBeam.PhysicalCSMid.YAxis, dfHeightMain / 2.0, out pTemp1);
                pLine3d.CreateFromVectorAndPoint(pTemp1, secBeam.PhysicalCSMid.ZAxis);
                AstorenumNamespace.IAstModeler pModeler = secBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_eFlangeMid);
                pPoints3d = pModeler.intersectWithLine(pLine3d);
            }
            catch (Exception e)
            {
                // Fallback points are the secondary beam centre moved by plus and minus H/2 along
                // its Z axis.
                pPoints3d = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
                double dfProfHeight = secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                AstorenumNamespace.IPoint3d pTmp3d;
                Utils.movePoint(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis, dfProfHeight / 2.0, out pTmp3d);
                pPoints3d.Add(pTmp3d);
                Utils.movePoint(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis, -dfProfHeight / 2.0, out pTmp3d);
                pPoints3d.Add(pTmp3d);
            }
            //for ibeams
            if (pPoints3d.Count > 1)
            {
                // Sorting along the plate's top direction makes index 0 and the last index the two
                // extreme points.
                Utils.SortPoints(ref pPoints3d, vPlTopDir);
                AstorenumNamespace.IPoint3d p1 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                AstorenumNamespace.IPoint3d p2 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                p1.setFrom(pPoints3d[0]);
                p2.setFrom(pPoints3d[pPoints3d.Count - 1]);

                // Both points are projected along the beam axis onto the cut plane.
                p1.Project(pPlane, secBeam.PhysicalCSMid.XAxis);
                p2.Project(pPlane, secBeam.PhysicalCSMid.XAxis);

                // The top thickness is the secondary flange thickness; the bottom and sloped
                // thickness parameters default to it.
                double dThickTop = ((AstorenumNamespace.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);
                double dThickBottom = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", dThickTop);
                double dThickSloped = (double)Utils.getJointParameter(m_joint, "ThicknessSloped", dThickTop);
                int nTopStff = (int)Utils.getJointParameter(m_joint, "HorizontalTop", 0);
                int nBotStff = (int)Utils.getJointParameter(m_joint, "HorizontalBottom", 0);
                // Sine of the angle between the plate's top direction and the beam direction;
                // below EPS_GEOM it is set to 1 so the divisions below stay finite.
                double dSinAngle = Math.Sin(vPlTopDir.GetAngle(vDir));
                
                if (Math.Abs(dSinAngle) < eConstants.EPS_GEOM)
                    dSinAngle = 1.0;

                // Non-horizontal stiffener thicknesses are scaled by 1/sin; for example, 10 at 60
                // degrees becomes about 11.55.
                if (nTopStff == 0)
                    dThickTop *= 1.0 / dSinAngle;
                if (nBotStff == 0)
                    dThickBottom *= 1.0 / dSinAngle;

                // The bottom point moves by the bottom thickness along the top direction, and the
                // top point moves back by the top thickness.
                Utils.movePoint(p2, vPlTopDir, dThickBottom, out p2);
                Utils.movePoint(p1, vPlTopDir, -dThickTop, out p1);

                // p3 and p4 start as copies of the adjusted p1 and p2, then are moved further
                // along the beam.
                AstorenumNamespace.IPoint3d p3 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                AstorenumNamespace.IPoint3d p4 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                p3.setFrom(p1);
                p4.setFrom(p2);

                // Main member height and flange thickness, with the settings gap, give the near
                // and far point distances.
                double dBeamFlangeWidth = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                double dBeamThick = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);
                double dBeamOffset = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFlangeGap");
                // Near distance is thickness plus gap and far distance is height minus both. For
                // example, with 300, 15 and 5 they are 20 and 280.
                double dBeamLength1 = dBeamThick + dBeamOffset;
                double dBeamLength2 = dBeamThick + dBeamOffset;
                double dBeamLength3 = dBeamFlangeWidth - dBeamThick - dBeamOffset;
                double dBeamLength4 = dBeamFlangeWidth - dBeamThick - dBeamOffset;
                // Non-horizontal sides scale these distances by 1/sin and move against the beam
                // direction; horizontal sides move along the secondary beam's Z axis without
                // scaling.
                if (nTopStff == 0)
                {
                    dBeamLength1 *= 1.0 / dSinAngle;
                    dBeamLength3 *= 1.0 / dSinAngle;
                    Utils.movePoint(p1, vDir, -dBeamLength1, out p1);
                    Utils.movePoint(p3, vDir, -dBeamLength3, out p3);
                }
                else
                {
                    // Horizontal top stiffeners keep the unscaled distances.
                    Utils.movePoint(p1, secBeam.PhysicalCSMid.ZAxis, dBeamLength1, out p1);
                    Utils.movePoint(p3, secBeam.PhysicalCSMid.ZAxis, dBeamLength3, out p3);
                }
                // Same choice for the bottom side, driven by HorizontalBottom.
                if (nBotStff == 0)
                {
                    dBeamLength2 *= 1.0 / dSinAngle;
                    dBeamLength4 *= 1.0 / dSinAngle;
                    Utils.movePoint(p2, vDir, -dBeamLength2, out p2);
                    Utils.movePoint(p4, vDir, -dBeamLength4, out p4);
                }
                else
                {
                    Utils.movePoint(p2, secBeam.PhysicalCSMid.ZAxis, dBeamLength2, out p2);
                    Utils.movePoint(p4, secBeam.PhysicalCSMid.ZAxis, dBeamLength4, out p4);
                }
                // Order p1, p2, p4, p3 makes getStiffenerAngle read A as p1 to p2, B as p2 to p4
                // and C as p4 to p3.
                System.Collections.Generic.List<AstorenumNamespace.IPoint3d> pASlopedStiffPoints = new System.Collections.Generic.List<AstorenumNamespace.IPoint3d>();
                pASlopedStiffPoints.Add(p1);
                pASlopedStiffPoints.Add(p2);
                pASlopedStiffPoints.Add(p4);
                pASlopedStiffPoints.Add(p3);

                // Each gamma is the angle between the plate's top direction and the direction that
                // side's points moved along.
                double gamma1 = 0.0, gamma2 = 0.0;
                if (nTopStff == 0)
                    gamma1 = vPlTopDir.GetAngle(vDir);
                else
                    gamma1 = vPlTopDir.GetAngle(secBeam.PhysicalCSMid.ZAxis);

                if (nBotStff == 0)
                    gamma2 = vPlTopDir.GetAngle(vDir);
                else
                    gamma2 = vPlTopDir.GetAngle(secBeam.PhysicalCSMid.ZAxis);

                // Sloped code 1 selects the second-side result in getStiffenerAngle; any other
                // code selects the first-side result.
                int nStiffenerSlope =(int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0);
                if (nStiffenerSlope == 1)//first side
                    getStiffenerAngle(pASlopedStiffPoints, gamma1, gamma2, true, true,dThickSloped, 1, out dAngle);
                else
                    getStiffenerAngle(pASlopedStiffPoints, gamma1, gamma2, true, true,dThickSloped, 0, out dAngle);
            }
        }

        //stiffeners data, ib0 - beam column, ib1 - beam secondary
        //width - clear edge distance between column and secondary beam
        //fullAngleTop - stiffener will be full length on top
        //fullAngleBottom - stiffener will be full length on bottom
        //stiffLenghtTop - stiffener is not full angle on top, it's length is given in stiffLenghtTop
        //stiffLenghtBottom - stiffener is not full angle on bottom, it's length is given in stiffLenghtBottom
        private void getStiffenerData(JointFillerData fillerData, out double dStiffLenTOP, out double dStiffLenBOTTOM, out double dStiffWidth, out bool bFullLengthTOP, out bool bFullLengthBOTTOM)
        {

            // Flags start false and become true only when a computed length matches a full-length
            // value.
            bFullLengthTOP = false;
            bFullLengthBOTTOM = false;

            // User lengths are used as given; only values below 0.00001 are derived from the main
            // member's depth.
            dStiffLenTOP = fillerData.dValueTop;
            dStiffLenBOTTOM = fillerData.dValueBottom;
            dStiffWidth = 0.0;

            AstorenumNamespace.IBeam mainBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IBeam secBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[1];

            // Stiffener width is half of the flange minus the web of the main member.
            double dfWidth = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
            double dfWebThick = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_WebThickness);
            dStiffWidth = (dfWidth - dfWebThick) / 2.0;

            // Gap between stiffener and flange, taken from the settings.
            double db = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0, "StiffenerFlangeGap");
            double h = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
            double tf = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);
            // Unscaled height and thickness are kept for horizontal stiffeners and for the second
            // full-length test.
            double h2 = h;
            double tf2 = tf;
            // gamma is the angle between the beam X axes; deltaBeam compares their Y axes.
            double gamma = mainBeam.PhysicalCSMid.XAxis.GetAngle(secBeam.PhysicalCSMid.XAxis);
            double deltaBeam = mainBeam.PhysicalCSMid.YAxis.GetAngle(secBeam.PhysicalCSMid.YAxis);

            // When the Y axes are parallel, gamma is folded to the smaller of |gamma| and |pi -
            // gamma|. Height and thickness are divided by sin(gamma); for example, 300 and 15 at
            // 60 degrees become about 346.4 and 17.32. A sine below 1e-06 is treated as 1.
            if (Math.Abs(deltaBeam) < 0.0001 || Math.Abs(eConstants.TWOPI - deltaBeam) < 0.0001)
            {
                gamma = Math.Min(Math.Abs(gamma), Math.Abs(Math.PI - gamma));
                double dSinGamma = Math.Sin(gamma);
                if (Math.Abs(dSinGamma) < 1e-06)
                    dSinGamma = 1.0;

                h *= 1.0 / dSinGamma;
                tf *= 1.0 / dSinGamma;
            }
            // Full-length references for the scaled and unscaled geometry. With a gap of 5: 346.4
            // - 34.64 - 10 = 301.8 and 300 - 30 - 10 = 260.
            double lenMax = h - 2.0 * tf - 2.0 * db;
            double lenMax1 = h2 - 2.0 * tf2 - 2.0 * db;

            // Derivation runs only when a length is missing and the two types are not both 4; a
            // side with type 4 is never derived.
            if (fillerData.dValueTop < 0.00001 || fillerData.dValueBottom < 0.00001)
            {
                // Type 1 is the full clear depth, 2 is half and 3 is three quarters; other types
                // keep the user value.
                if (fillerData.nStiffenerTop != 4 || fillerData.nStiffenerBottom != 4)
                {
                    if (fillerData.dValueTop < 0.00001 && fillerData.nStiffenerTop != 4)
                    {
                        // HorizontalTop 0 uses the scaled depth, any other value the unscaled
                        // depth.
                        if (fillerData.nHorizontalTop == 0)
                        {
                            switch (fillerData.nStiffenerTop)
                            {
                                case 1:
                                    dStiffLenTOP = h - 2.0 * tf;
                                    break;
                                case 2:
                                    dStiffLenTOP = (h - 2.0 * tf) / 2.0;
                                    break;
                                case 3:
                                    dStiffLenTOP = (h - 2.0 * tf) * 3.0 / 4.0;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Unscaled variant for horizontal top stiffeners.
                            switch (fillerData.nStiffenerTop)
                            {
                                case 1:
                                    dStiffLenTOP = h2 - 2.0 * tf2;
                                    break;
                                case 2:
                                    dStiffLenTOP = (h2 - 2.0 * tf2) / 2.0;
                                    break;
                                case 3:
                                    dStiffLenTOP = (h2 - 2.0 * tf2) * 3.0 / 4.0;
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Type 1 loses two gaps and types 2 and 3 lose one; for example, type 2
                        // gives (300 - 30) / 2 - 5 = 130.
                        if (fillerData.nStiffenerTop == 1)
                            dStiffLenTOP -= 2.0 * db;
                        else if (fillerData.nStiffenerTop != 4)
                            dStiffLenTOP -= db;
                    }
                    // The bottom side repeats the top rules with the bottom parameters.
                    if (fillerData.dValueBottom < 0.00001 && fillerData.nStiffenerBottom != 4)
                    {
                        if (fillerData.nHorizontalBottom == 0)
                        {
                            switch (fillerData.nStiffenerBottom)
                            {
                                case 1:
                                    dStiffLenBOTTOM = h - 2.0 * tf;
                                    break;
                                case 2:
                                    dStiffLenBOTTOM = (h - 2.0 * tf) / 2.0;
                                    break;
                                case 3:
                                    dStiffLenBOTTOM = (h - 2.0 * tf) * 3.0 / 4.0;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            switch (fillerData.nStiffenerBottom)
                            {
                                case 1:
                                    dStiffLenBOTTOM = h2 - 2.0 * tf2;
                                    break;
                                case 2:
                                    dStiffLenBOTTOM = (h2 - 2.0 * tf2) / 2.0;
                                    break;
                                case 3:
                                    dStiffLenBOTTOM = (h2 - 2.0 * tf2) * 3.0 / 4.0;
                                    break;
                                default:
                                    break;
                            }
                        }
                        if (fillerData.nStiffenerBottom == 1)
                            dStiffLenBOTTOM -= 2.0 * db;
                        else if (fillerData.nStiffenerBottom != 4)
                            dStiffLenBOTTOM -= db;
                    }
                }
            }

            // Types 2 and 3 are never full length. For other types, the flag keeps its initial
            // false value when the length does not match.
            if (fillerData.nStiffenerTop == 2 || fillerData.nStiffenerTop == 3)
                bFullLengthTOP = false;
            else if (Math.Abs(dStiffLenTOP - lenMax) < 1.0
                  || Math.Abs(dStiffLenTOP - lenMax1) < 1.0)
                bFullLengthTOP = true;

            // For example, a bottom length of 260.4 is within 1.0 of the unscaled full length 260,
            // so that side counts as full length.
            if (fillerData.nStiffenerBottom == 2 || fillerData.nStiffenerBottom == 3)
                bFullLengthBOTTOM = false;
            else if (Math.Abs(dStiffLenBOTTOM - lenMax) < 1.0
                  || Math.Abs(dStiffLenBOTTOM - lenMax1) < 1.0)
                bFullLengthBOTTOM = true;
        }
        #endregion

        #region getBoltPattern
        /// <summary>
        /// Builds the rectangular bolt pattern. Row distances run from the top plate edge through
        /// the outer top rows, the two inner groups and the outer bottom rows to the bottom edge.
        /// Column distances run from the left edge through both bolt sides to the right edge, and
        /// hole sizes follow the slot settings. fillerData is a struct copy, so changes to it here
        /// stay local.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            //ROW:vertical
            int nRows = fillerData.nGr1Lines + fillerData.nGr2Lines;//not wrong
            // Outer top rows count when OutsideBolts is 1 or 3, and bottom rows when it is 2 or 3.
            // For example, groups of 2 and 2 with code 3 and one line each side give 6 rows.
            if (fillerData.nOutsideBolts == 1 || fillerData.nOutsideBolts == 3)
                nRows += fillerData.nTopLines;
            if (fillerData.nOutsideBolts == 2 || fillerData.nOutsideBolts == 3)
                nRows += fillerData.nBottomLines;

            // Holds gaps between consecutive rows; with n rows only the first n - 1 slots are
            // filled, and the last slot stays unused.
            double[] distRow = new double[nRows];

            int j = 0;
            // Inner block span used to centre or offset the outer rows. For example, Gr1 with 2
            // lines at 75, a Gr2 start of 75 and Gr2 with 2 lines at 75 gives 75 + 75 + 75 = 225.
            double dHeightMainReduced = 0.0;
            
            if (fillerData.nGr1Lines != 0)
                dHeightMainReduced += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist + fillerData.dGr2StartDistance;//not wrong

            dHeightMainReduced += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;//not wrong

            int i;
            // Outer top rows contribute nTopLines - 1 gaps, then one gap down to the first inner
            // row if any inner rows exist.
            if (fillerData.nOutsideBolts == 1 || fillerData.nOutsideBolts == 3)
            {
                if (fillerData.nTopLines > 0)
                {
                    for (i = 1; i < fillerData.nTopLines; i++)
                        distRow[j++] = fillerData.dTopIntermedDist;//not wrong
                    
                    /////////////////////////////////////////////////////////////////////////////////////
                    if ((fillerData.nGr1Lines + fillerData.nGr2Lines) > 0)//if there are bolts inside
                    {
                        // FromLastBoltTop 1 measures from the last outer bolt. Otherwise the gap
                        // adds the first group's start distance, or with a centred layout
                        // (m_dSecBeamHeight - span) / 2 plus the top start; for example, (400 -
                        // 225) / 2 + 75 = 162.5.
                        if (fillerData.nFromLastBoltTop == 1)
                            distRow[j++] = fillerData.dTopStartDistance;//since bottom of the plate
                        else
                        {
                            // Layout 0 measures from the first group that has lines: Gr1,
                            // otherwise Gr2.
                            if (fillerData.nMainBoltLayout == 0)
                            {
                                if (fillerData.nGr1Lines > 0)
                                    distRow[j++] = fillerData.dTopStartDistance + fillerData.dGr1StartDistance;
                                else if (fillerData.nGr2Lines > 0)
                                    distRow[j++] = fillerData.dTopStartDistance + fillerData.dGr2StartDistance;
                            }
                            else
                                distRow[j++] = (m_dSecBeamHeight - dHeightMainReduced) / 2.0 + fillerData.dTopStartDistance;
                        }
                    }
                    /////////////////////////////////////////////////////////////////////////////////////
                }
            }
                
            // Inner gaps: Gr1 spacing, the Gr2 start distance as the gap between the groups when
            // both exist, then Gr2 spacing.
            if (fillerData.nGr1Lines + fillerData.nGr2Lines > 0)
            {
                for (i = 1; i < fillerData.nGr1Lines; i++)
                    distRow[j++] = fillerData.dGr1IntermedDist;//not wrong

                // The Gr2 start distance is used as a gap only when both groups have lines.
                if (fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
                    distRow[j++] = fillerData.dGr2StartDistance;

                for (i = 1; i < fillerData.nGr2Lines; i++)
                    distRow[j++] = fillerData.dGr2IntermedDist;//not wrong
            }
                      
            // Bottom outer rows add a gap from the last inner row, then nBottomLines - 1 further
            // gaps.
            if (fillerData.nOutsideBolts == 2 || fillerData.nOutsideBolts == 3)
            {
                if (fillerData.nBottomLines > 0)
                {
                    ////////////////////////////////////////////////////////////////
                    double dTmpStart = 0.0;
                    // Layout 0 places the inner block from the top of the secondary beam. For
                    // example, 400 - (225 + 75) = 100 is left below it, so the first bottom gap is
                    // 100 + 75 = 175 unless FromLastBoltBottom is 1.
                    if (fillerData.nMainBoltLayout == 0)
                    {
                        if (fillerData.nGr1Lines > 0)
                            dTmpStart = m_dSecBeamHeight - (dHeightMainReduced + fillerData.dGr1StartDistance);
                        else
                            dTmpStart = m_dSecBeamHeight - (dHeightMainReduced + fillerData.dGr2StartDistance);
                    }
                    else
                        dTmpStart = (m_dSecBeamHeight - dHeightMainReduced) / 2.0;
                    ////////////////////////////////////////////////////////////////

                    if (fillerData.nFromLastBoltBottom == 1)
                        distRow[j++] = fillerData.dBottomStartDistance;
                    else
                        distRow[j++] = dTmpStart + fillerData.dBottomStartDistance;//not wrong

                    // Remaining bottom gaps use the bottom intermediate distance.
                    for (i = 1; i < fillerData.nBottomLines; i++)
                        distRow[j++] = fillerData.dBottomIntermedDist;//not wrong
                }
            }

            // Edge distances from the plate top and bottom to the first and last rows; they are
            // stored at both ends of the row array.
            double distRowMinTop = 0.0;
            double distRowMinBot = 0.0;
            double dfSizeRowsWithin = 0.0;

            // Skips the unused last slot, so this is the span from the first row to the last.
            for (i = 0; i < distRow.Length - 1; i++)
                dfSizeRowsWithin += distRow[i];

            // Layout 0 derives the edges from plate height and layout distance, 1 takes the
            // projections as edge distances, and any other value builds the plate height from the
            // secondary beam height plus both projections.
            if (fillerData.nPlateHeightLayout == 0)//automatic   
            {
                // Edge mode takes the layout distance as the top edge and gives the bottom
                // whatever height remains. For example, 500 - 300 - 75 = 125.
                if (fillerData.nTotalStartDistance == 1)//from edges
                {
                    distRowMinTop = fillerData.dLayoutDistance;//not wrong
                    distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - fillerData.dLayoutDistance;//not wrong
                }
                else//from bolts
                {
                    // Bolt mode at bolt centre: the top edge is measured from the first inner bolt
                    // when there are no outer top rows, otherwise from the outer rows.
                    if (fillerData.nMainBoltLayout == 0)
                    {
                        // Without outer top rows, the first group's start distance is added to the
                        // layout distance.
                        if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)//no bolts on top
                        {
                            distRowMinTop = fillerData.dLayoutDistance;//not wrong
                            if (fillerData.nGr1Lines > 0)
                                distRowMinTop += fillerData.dGr1StartDistance;
                            else if (fillerData.nGr2Lines > 0)
                                distRowMinTop += fillerData.dGr2StartDistance;
                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;//not wrong
                        }
                        else
                        {
                            // With outer top rows, the outer block's length is subtracted from the
                            // layout distance; FromLastBoltTop 1 also adds back the first group
                            // start.
                            if (fillerData.nFromLastBoltTop == 0)//since the upper start of the pattern not from bolts
                            {
                                // For example, with layout 250, top start 75 and 2 top lines at
                                // 75, the top edge is 250 - (75 + 75) = 100.
                                distRowMinTop = fillerData.dLayoutDistance;
                                
                                //compute the part od pattern with outer points only
                                if (fillerData.nTopLines > 0)
                                    distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
                                
                                distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                            }
                            else//since the upper start of the pattern from bolts
                            {
                                // The subtracted term is top start minus group start plus the top
                                // line spacing, so the group start increases the edge.
                                distRowMinTop = fillerData.dLayoutDistance;
                                
                                if (fillerData.nTopLines > 0)
                                {
                                    //compute the part od pattern with outer points only
                                    if (fillerData.nGr1Lines > 0)
                                        distRowMinTop -= fillerData.dTopStartDistance - fillerData.dGr1StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
                                    else if (fillerData.nGr2Lines > 0)
                                        distRowMinTop -= fillerData.dTopStartDistance - fillerData.dGr2StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
                                }                                
                                distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                            }
                        }
                    }
                    else//at center
                    {
                        //compute the length of part od pattern with bolts only
                        double dLenghtBolts = 0.0;
                        
                        // Inner bolt span without edges; it centres the pattern on the secondary
                        // beam height.
                        if (fillerData.nGr1Lines > 0)
                            dLenghtBolts += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;
                        
                        if (fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
                            dLenghtBolts += fillerData.dGr2StartDistance;

                        if (fillerData.nGr2Lines > 0)
                            dLenghtBolts += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;

                        // Half the unused secondary height sits above the inner block; for
                        // example, (400 - 225) / 2 = 87.5.
                        double dTmpStart = (m_dSecBeamHeight - dLenghtBolts) / 2.0;
                        
                        // Centred layout without outer top rows puts the top edge at the centring
                        // offset plus the layout distance.
                        if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)//no bolts on top
                        {
                            distRowMinTop = dTmpStart + fillerData.dLayoutDistance;//not wrong
                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;//not wrong
                        }
                        else
                        {
                            // With outer top rows, FromLastBoltTop 0 ignores the centring offset;
                            // 1 includes it before subtracting the outer block.
                            if (fillerData.nFromLastBoltTop == 0)//since the upper start of the pattern not from bolts
                            {
                                distRowMinTop = fillerData.dLayoutDistance;//not wrong

                                //compute the part od pattern with outer points only
                                if (fillerData.nTopLines > 0)
                                    distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;

                                distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                            }
                            else//since the upper start of the pattern from bolts
                            {
                                // For example, 87.5 + 75 - (75 + 0) = 87.5 with one outer top row
                                // at a top start of 75.
                                distRowMinTop = dTmpStart + fillerData.dLayoutDistance;//not wrong

                                if (fillerData.nTopLines > 0)
                                {
                                    //compute the part od pattern with outer points only
                                    distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                                }
                                distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                            }
                        }
                    }
                }
            }
            else if (fillerData.nPlateHeightLayout == 1)//user-defined
            {
                // User-defined edges are taken directly from the two height projections.
                distRowMinTop = fillerData.dHeightProj1;//not wrong
                distRowMinBot = fillerData.dHeightProj2;//not wrong
            }
            else//projection
            {
                // The plate height is rebuilt as the secondary height plus both projections, for
                // example 400 + 50 + 50 = 500. fillerData is a copy, so the caller never sees this
                // value.
                fillerData.dPlateHeight = m_dSecBeamHeight + fillerData.dHeightProj1 + fillerData.dHeightProj2;//not wrong
                
                // The projection layout repeats the automatic bolt-mode rules, with HeightProj1 in
                // place of the layout distance.
                if (fillerData.nMainBoltLayout == 0)
                {
                    if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)//no bolts on top
                    {
                        distRowMinTop = fillerData.dHeightProj1;//not wrong
                        if (fillerData.nGr1Lines > 0)
                            distRowMinTop += fillerData.dGr1StartDistance;
                        else if (fillerData.nGr2Lines > 0)
                            distRowMinTop += fillerData.dGr2StartDistance;
                        distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                    }
                    else
                    {
                        if (fillerData.nFromLastBoltTop == 0)//since the upper start of the pattern not from bolts
                        {
                            distRowMinTop = fillerData.dHeightProj1;//not wrong

                            //compute the part od pattern with outer points only
                            if (fillerData.nTopLines > 0)
                                distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;

                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                        }
                        else//since the upper start of the pattern from bolts
                        {
                            distRowMinTop = fillerData.dHeightProj1;//not wrong

                            if (fillerData.nTopLines > 0)
                            {
                                //compute the part od pattern with outer points only
                                if (fillerData.nGr1Lines > 0)
                                    distRowMinTop -= fillerData.dTopStartDistance - fillerData.dGr1StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                                else if (fillerData.nGr2Lines > 0)
                                    distRowMinTop -= fillerData.dTopStartDistance - fillerData.dGr2StartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                            }
                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                        }
                    }
                }
                else//at center
                {
                    //compute the length of part od pattern with bolts only
                    double dLenghtBolts = 0.0;

                    if (fillerData.nGr1Lines > 0)
                        dLenghtBolts += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;//not wrong

                    if (fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
                        dLenghtBolts += fillerData.dGr2StartDistance;
                    
                    if (fillerData.nGr2Lines > 0)
                        dLenghtBolts += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;//not wrong

                    // Centring offset as in the automatic branch, added to HeightProj1 where the
                    // rule uses it.
                    double dTmpStart = (m_dSecBeamHeight - dLenghtBolts) / 2.0;
                    
                    if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2)//no bolts on top
                    {
                        distRowMinTop = fillerData.dHeightProj1 + dTmpStart;//not wrong
                        distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;//not wrong
                    }
                    else
                    {
                        if (fillerData.nFromLastBoltTop == 0)//since the upper start of the pattern not from bolts
                        {
                            distRowMinTop = fillerData.dHeightProj1;//not wrong

                            //compute the part od pattern with outer points only
                            if (fillerData.nTopLines > 0)
                                distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;

                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                        }
                        else//since the upper start of the pattern from bolts
                        {
                            distRowMinTop = fillerData.dHeightProj1 + dTmpStart;//not wrong

                            if (fillerData.nTopLines > 0)
                            {
                                //compute the part od pattern with outer points only
                                distRowMinTop -= fillerData.dTopStartDistance + (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
                            }
                            distRowMinBot = fillerData.dPlateHeight - dfSizeRowsWithin - distRowMinTop;
                        }
                    }
                }
            }
            
            //COLUMN:horizontal
            //making the object with provided data
            
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, 
                                                    nRows, 
                                                    2 * fillerData.nNumberOfBoltsPerSide, 
                                                    fillerData.dBoltsDiameter, 
                                                    2);

            // Row distances become top edge, inner gaps, then bottom edge, so the array holds one
            // more entry than there are rows.
            BoltPattern.IntermedDistRows[0] = distRowMinTop;
            // Copies only the filled gaps; the unused last slot of distRow is left out.
            for (i = 0; i < distRow.Length - 1; i++)
                BoltPattern.IntermedDistRows[i + 1] = distRow[i];
            // The bottom edge goes at index distRow.Length, which equals the row count.
            BoltPattern.IntermedDistRows[distRow.Length] = distRowMinBot;

            double distColMinLeft = 0.0;
            double distColMinRight = 0.0;

            // The gauge line option applies only when neither beam counts as rotated against the
            // other.
            bool bRotated, bRotated1;
            bool bSkipLength = true;
            Utils.isMainBeamRotated((AstNamespace.IStraightBeam)m_joint.InputObjects[0], (AstNamespace.IStraightBeam)m_joint.InputObjects[1], out bRotated, true);
            Utils.isMainBeamRotated((AstNamespace.IStraightBeam)m_joint.InputObjects[1], (AstNamespace.IStraightBeam)m_joint.InputObjects[0], out bRotated1, true);

            // With BoltsOnGaugeLine 1, the centre distance comes from the main beam's gauge lines,
            // and the later width adjustment is skipped.
            if (bRotated == false && bRotated1 == false)
            {
                // The gauge distance overwrites the parameter value in this local copy only.
                if (fillerData.nBoltsOnGaugeLine == 1)
                {
                    double dCenterDistTemp =0.0;
                    Utils.GetGaugeLinesDist((AstNamespace.IBeam)m_joint.InputObjects[0], out dCenterDistTemp, false);
                    fillerData.dCenterDistance = dCenterDistTemp;
                    bSkipLength = false;
                }
            }

            // Automatic width splits the leftover plate width equally and shifts it by the offset.
            // For example, width 200, centre 100 and one bolt per side give 50 each; an offset of
            // 10 gives left 40 and right 60.
            if (fillerData.nPlateWidthLayout == 0)//automatic
            {
                distColMinLeft = (
                                  fillerData.dPlateWidth - 
                                  (fillerData.dCenterDistance + 2.0 * (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance)
                                 ) / 2.0 - fillerData.dOffsetFromCenter;

                distColMinRight = (
                                    fillerData.dPlateWidth - 
                                    (fillerData.dCenterDistance + 2.0 * (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance)
                                  ) / 2.0 + fillerData.dOffsetFromCenter;
            }
            else if (fillerData.nPlateWidthLayout == 1)//user-defined
            {
                // User-defined width starts from the secondary beam width and places the bolts
                // from its centre.
                double dWidth = ((AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                // When bolts are defined by the main beam and no gauge distance was read, the
                // secondary width is added to the centre distance; for example, 90 + 150 = 240.
                if (fillerData.nBoltsDefinedByMainBeam == 1)
                {
                    if (bSkipLength == true) //if bolts orientation is along the profiles axes then distance must be recalculated
                        fillerData.dCenterDistance = fillerData.dCenterDistance + dWidth;
                }
                // Left edge = half width + projection - half centre distance - outer side spacing
                // - offset. For example, 75 + 25 - 45 - 0 - 0 = 55.
                distColMinLeft = dWidth / 2.0 +
                                 fillerData.dWidthProj1 -
                                 fillerData.dCenterDistance / 2.0 -
                                 (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance -
                                 fillerData.dOffsetFromCenter;

                distColMinRight = dWidth / 2.0 +
                                fillerData.dWidthProj2 -
                                fillerData.dCenterDistance / 2.0 -
                                (fillerData.nNumberOfBoltsPerSide - 1) * fillerData.dIntermediateDistance + fillerData.dOffsetFromCenter;
            }
            else//projection
            {
                // Projection width layout uses the projections directly as edge distances, after
                // the same centre distance adjustment.
                double dWidth = ((AstNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                
                if (fillerData.nBoltsDefinedByMainBeam == 1)
                {
                    if (bSkipLength == true) //if bolts orientation is along the profiles axes then distance must be recalculated
                        fillerData.dCenterDistance = fillerData.dCenterDistance + dWidth;
                }
                // Edges are the projections themselves, whatever the bolt spacing.
                distColMinLeft = fillerData.dWidthProj1;
                distColMinRight = fillerData.dWidthProj2;
            }

            //making the object with provided data
            j = 0;
            // Columns are the left edge, nNumberOfBoltsPerSide - 1 gaps, the centre distance, the
            // same gaps again and the right edge: 2n + 1 entries for 2n columns.
            BoltPattern.IntermedDistCols[j++] = distColMinLeft;
            for (int m = 0; m < fillerData.nNumberOfBoltsPerSide - 1; m++)
                BoltPattern.IntermedDistCols[j++] = fillerData.dIntermediateDistance;//not wrong
            
            // The centre distance separates the two bolt sides.
            BoltPattern.IntermedDistCols[j++] = fillerData.dCenterDistance;//not wrong
            
            for (int m = 0; m < fillerData.nNumberOfBoltsPerSide - 1; m++)
                BoltPattern.IntermedDistCols[j++] = fillerData.dIntermediateDistance;//not wrong
            
            // The right edge closes the column array.
            BoltPattern.IntermedDistCols[j++] = distColMinRight;

            //Holes
            for (i = 0; i < 2; i++)//0 - top, 1 - bottom
            {
                // Index 0 is slotted for slot codes 1 and 3 and index 1 for codes 2 and 3.
                // Direction 0 makes the horizontal size the slot length, any other direction the
                // vertical size. A standard hole is the diameter plus tolerance, for example 20 +
                // 2 = 22.
                if ((i == 0 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)) ||
                    (i == 1 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)))
                {
                    // The other size stays a standard hole and the offset applies along the slot.
                    if (fillerData.nSlotDirection == 0)//cross shape
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;//not wrong
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[i] = 0.0;
                    }
                    else//simple slot
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;//not wrong
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[i] = 0.0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
                    }
                }
                else//std holes
                {
                    // Round holes have no offset in either direction.
                    BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;//not wrong
                    BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;//not wrong
                    BoltPattern.Hole.HorizOffset[i] = 0.0;
                    BoltPattern.Hole.VertOffset[i] = 0.0;
                }
            }
        }

        /// <summary>
        /// Counts rows from each edge until a row lies further in than the given offset. For rows
        /// [50, 80, 100, 80, 50] and a top offset of 60: the first row at 50 counts, the next at
        /// 130 does not, so the result is 1.
        /// </summary>
        private void getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, double dTopOffset, double dBottomOffset, out int nNoTopBolts, out int nNoBottomBolts)
        {
            // A zero or negative offset gives a count of 0, because even the first row lies beyond
            // it.
            nNoTopBolts = 0;
            nNoBottomBolts = 0;
            // The running sum starts at the top edge distance, so each comparison is measured from
            // the plate's top edge.
            double dTmpDist = BoltPattern.IntermedDistRows[0];
            // Stopping before the last entry keeps the bottom edge distance out of the top count.
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
            {
                if (dTmpDist <= dTopOffset)
                {
                    ++nNoTopBolts;
                    dTmpDist += BoltPattern.IntermedDistRows[i];
                }
                else
                    break;
            }

            // The bottom count walks the same array backwards from the bottom edge distance.
            dTmpDist = BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
            // Stopping at index 1 keeps the top edge distance out of the bottom count.
            for (int i = BoltPattern.IntermedDistRows.Length - 2; i > 0; i--)
            {
                if (dTmpDist <= dBottomOffset)
                {
                    ++nNoBottomBolts;
                    dTmpDist += BoltPattern.IntermedDistRows[i];
                }
                else
                    break;
            }
        }
        #endregion

        #region getVerticalDistBtwPlateAndMainBeam
        //y1 - top
        //y2 - bottom
        private double getVerticalDistBtwPlateAndMainBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bTopDist)
        {
            // Starts from the plate-to-secondary-beam offset and subtracts a measured signed
            // distance between the main member and the secondary beam along the plate's top
            // direction.
            double dfOff = 0.0;
            if (bTopDist)
                dfOff = m_dTopSecOff;
            else
                dfOff = m_dBottomSecOff;

            // Both beams are read straight from the joint's input objects.
            AstorenumNamespace.IBeam mainBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IBeam secBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[1];

            AstorenumNamespace.IVector3d vPlTopDir, vPlNorm, vPlSideDir;
            // For the bottom distance the top direction is reversed, so the same code measures
            // toward the bottom edge.
            getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);
            // Negating the direction also flips which point sorts first.
            if (bTopDist == false)
                vPlTopDir.Multiply(-1.0);

            AstorenumNamespace.ILine3d pWebLine3d = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
            AstorenumNamespace.IPoint3dArray pPointsOnWeb = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
            // Intersecting a line along the plate's top direction with the main member's web-mid
            // body gives points on its web. If that throws, points are built from the profile
            // sizes or the beam end points.
            try
            {
                // The line passes through the main member's centre along the plate's top
                // direction.
                pWebLine3d.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vPlTopDir);
                AstorenumNamespace.IAstModeler pWebModeler = mainBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_WebMid);
                pPointsOnWeb = pWebModeler.intersectWithLine(pWebLine3d);
            }
            catch (Exception e)//i-beam perpendicular to the web
            {
                // The fallback rebuilds the point list from scratch.
                pPointsOnWeb = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
                
                //check if the beam is only rotated
                bool bRotated;
                Utils.isMainBeamRotated((AstorenumNamespace.IBeam)m_joint.InputObjects[0], (AstorenumNamespace.IBeam)m_joint.InputObjects[1], out bRotated, true);

                bool bRotated2;
                Utils.isMainBeamRotated((AstorenumNamespace.IBeam)m_joint.InputObjects[1], (AstorenumNamespace.IBeam)m_joint.InputObjects[0], out bRotated2, true);

                // If the secondary beam counts as rotated against the main one, two points lie
                // half a profile size either side of the centre. Height along Z is used when the
                // main beam also counts as rotated, web thickness along Y otherwise.
                if (bRotated2 == true)
                {
                    double dfDimension = 0.0;
                    AstorenumNamespace.IVector3d pDirVec = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
                    // The main beam rotation chooses which axis and dimension the points are
                    // offset by.
                    if (bRotated == true)
                    {
                        dfDimension = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                        pDirVec = mainBeam.PhysicalCSMid.ZAxis;
                    }
                    else
                    {
                        dfDimension = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_WebThickness);
                        pDirVec = mainBeam.PhysicalCSMid.YAxis;
                    }

                    AstorenumNamespace.IPoint3d tmppoint3d = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    tmppoint3d = mainBeam.PhysicalCSMid.Origin;
                    // Normalizing before each scaling makes the offset exactly half the chosen
                    // dimension.
                    pDirVec.Normalize();
                    pDirVec.Multiply(dfDimension / 2.0);
                    tmppoint3d.Add(pDirVec);
                    pPointsOnWeb.Add(tmppoint3d);

                    tmppoint3d = mainBeam.PhysicalCSMid.Origin;
                    pDirVec.Normalize();
                    pDirVec.Multiply(-dfDimension / 2.0);
                    tmppoint3d.Add(pDirVec);
                    pPointsOnWeb.Add(tmppoint3d);
                }
                else
                {
                    // Without rotation, the main beam's start and end points stand in for web
                    // points.
                    pPointsOnWeb.Add(mainBeam.StartPoint);
                    pPointsOnWeb.Add(mainBeam.EndPoint);
                }
            }
            // Stays 0 when no web points exist, so the result is then just the offset.
            double dfRes = 0.0;
            AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
            AstorenumNamespace.eBeamEnd eBeamEndDir1 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
            // Nothing is measured when the first intersection produced no points.
            if (pPointsOnWeb.Count > 0)
            {
                // After sorting along the top direction, index 0 is the reference point on the
                // main member.
                Utils.SortPoints(ref pPointsOnWeb, vPlTopDir);

                AstorenumNamespace.IPoint3d pFirstPointOnWeb = pPointsOnWeb[0];

                AstorenumNamespace.IPoint3d pEndPoint = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();

                // The cut end of the secondary beam tells which end point to use.
                secBeam.getCutOuterCS(true, mainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir1, ref eBeamEndDir2, true);

                // The secondary beam end at the cut is taken from its start or end CS.
                if (eBeamEndDir1 == AstorenumNamespace.eBeamEnd.eBeamEnd_Start)
                    pEndPoint = secBeam.PhysicalCSStart.Origin;
                else
                    pEndPoint = secBeam.PhysicalCSEnd.Origin;

                AstorenumNamespace.ILine3d pLine3d = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
                // A line from that end point along the secondary axis meets the main member's
                // flange-mid body. If that throws, the end point is projected onto the cut plane
                // instead.
                try
                {
                    pLine3d.CreateFromVectorAndPoint(pEndPoint, secBeam.PhysicalCSMid.XAxis);
                    AstorenumNamespace.IAstModeler pModeler1 = mainBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_eFlangeMid);
                    pPointsOnWeb = pModeler1.intersectWithLine(pLine3d);
                }
                catch (Exception e)
                {
                    // Fallback: a single point, the end point projected along the beam axis onto
                    // the cut plane.
                    pPointsOnWeb = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
                    AstorenumNamespace.IPlane pPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                    pPlane.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);
                    pEndPoint.Project(pPlane, secBeam.PhysicalCSMid.XAxis);
                    pPointsOnWeb.Add(pEndPoint);
                }

                // Sorting along the plate normal gives the point nearest the plate side first.
                Utils.SortPoints(ref pPointsOnWeb, vPlNorm);
                AstorenumNamespace.IPoint3d pPointOnSideTemp = pPointsOnWeb[0];

                // The point is moved by plate thickness plus clearance along the normal, onto the
                // plate's far face.
                AstorenumNamespace.IVector3d vSideDir = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
                vSideDir.setFrom(vPlNorm);
                vSideDir.Normalize();
                // For example, a 20 plate with 2 clearance moves the point by 22.
                vSideDir.Multiply(fillerData.dPlateThickness + fillerData.dPlateClearance);
                pPointOnSideTemp.Add(vSideDir);

                // A line along the top direction through that point meets the whole secondary beam
                // body. If that throws, the secondary's Z or Y axis, whichever lies closer to the
                // top direction, gives two points at plus and minus half its size.
                try
                {
                    pLine3d.CreateFromVectorAndPoint(pPointOnSideTemp, vPlTopDir);
                    AstorenumNamespace.IAstModeler pModeler2 = secBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_All);
                    pPointsOnWeb = pModeler2.intersectWithLine(pLine3d);
                }
                catch (Exception e)
                {
                    // The fallback plane passes through the moved point and uses the cut CS
                    // normal.
                    pPointsOnWeb = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
                    AstorenumNamespace.IPlane pPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();                    
                    pPlane.CreateFromPointAndNormal(pPointOnSideTemp, pCut1CS.ZAxis);
                    AstorenumNamespace.IVector3d vBeamWeb = secBeam.PhysicalCSMid.ZAxis;
                    AstorenumNamespace.IVector3d vBeamBase = secBeam.PhysicalCSMid.YAxis;
                    vBeamWeb.Project(pPlane);
                    vBeamBase.Project(pPlane);
                    double dfangle1 = vBeamWeb.GetAngle(vPlTopDir);
                    double dfangle2 = vBeamBase.GetAngle(vPlTopDir);
                    // Angles within EPS of pi are folded to near 0, so a reversed axis counts as
                    // aligned.
                    if (Math.Abs(3.1415926535898 - dfangle1) < eConstants.EPS)
                        dfangle1 = dfangle1 - 3.1415926535898;
                    if (Math.Abs(3.1415926535898 - dfangle2) < eConstants.EPS)
                        dfangle2 = dfangle2 - 3.1415926535898;
                    
                    AstorenumNamespace.IVector3d pDirVec;
                    double dfDimension = 0.0;
                    // The smaller angle picks height along Z or width along Y as the size to
                    // offset by.
                    if (dfangle1 < dfangle2)
                    {
                        pDirVec = secBeam.PhysicalCSMid.ZAxis;
                        dfDimension = secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                    }
                    else
                    {
                        pDirVec = secBeam.PhysicalCSMid.YAxis;
                        dfDimension = secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                    }
                    
                    AstorenumNamespace.IPoint3d tmppoint3d1 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    AstorenumNamespace.IPoint3d tmppoint3d2 = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    tmppoint3d1 = secBeam.PhysicalCSMid.Origin;
                    tmppoint3d2 = secBeam.PhysicalCSMid.Origin;
                    // Points are projected along the beam axis onto the plane after offsetting.
                    pDirVec.Normalize();
                    pDirVec.Multiply(dfDimension / 2.0);
                    tmppoint3d1.Add(pDirVec);
                    tmppoint3d1.Project(pPlane, secBeam.PhysicalCSMid.XAxis);
                    pDirVec.Normalize();
                    pDirVec.Multiply(-dfDimension / 2.0);
                    tmppoint3d2.Add(pDirVec);
                    tmppoint3d2.Project(pPlane, secBeam.PhysicalCSMid.XAxis);
                    pPointsOnWeb.Add(tmppoint3d1);
                    pPointsOnWeb.Add(tmppoint3d2);
                }
                // The nearest secondary point along the top direction is compared with the main
                // member reference point.
                if (pPointsOnWeb.Count > 0)
                {
                    Utils.SortPoints(ref pPointsOnWeb, vPlTopDir);
                    AstorenumNamespace.IPoint3d pLastPointOnWeb = (AstorenumNamespace.IPoint3d)pPointsOnWeb[0];

                    // Projecting onto planes through the reference point, first along the plate
                    // normal and then along the side direction, leaves only the offset along the
                    // top direction.
                    AstorenumNamespace.IPlane pPlane1 = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                    //project last point onto plate neutral axis oriented in normal direction
                    pPlane1.CreateFromPointAndNormal(pFirstPointOnWeb, vPlNorm);
                    // Removes the component along the plate normal.
                    pLastPointOnWeb.Project(pPlane1, vPlNorm);

                    //project last point onto plate neutral axis oriented in bolt layout direction (row)
                    pPlane1.CreateFromPointAndNormal(pFirstPointOnWeb, vPlSideDir);
                    // Removes the component along the plate side direction.
                    pLastPointOnWeb.Project(pPlane1, vPlSideDir);

                    // The distance is always positive at this point; the sign is applied next.
                    dfRes = pFirstPointOnWeb.DistanceTo(pLastPointOnWeb);

                    AstorenumNamespace.IPoint3d pHighLow;
                    // The distance turns negative when the secondary point is the higher of the
                    // two along the top direction.
                    Utils.getHighestPt(pFirstPointOnWeb, pLastPointOnWeb, vPlTopDir, out pHighLow);
                    if ((pHighLow.x == pLastPointOnWeb.x) &&
                        (pHighLow.y == pLastPointOnWeb.y) &&
                        (pHighLow.z == pLastPointOnWeb.z))
                        dfRes *= -1.0;
                }
            }
            // For example, an offset of 40 with a measured 25 gives 15, and with -25 gives 65.
            dfOff -= dfRes;
            return dfOff;
        }

        //Bolted Plate intersections for open profiles
        private void getPlateDirections(AstorenumNamespace.IBeam mainBeam, AstorenumNamespace.IBeam secBeam, out AstorenumNamespace.IVector3d vPlTopDir, out AstorenumNamespace.IVector3d vPlNorm, out AstorenumNamespace.IVector3d vPlSideDir)
        {
            // Builds the plate's top, normal and side unit directions from the main beam's axis
            // and the secondary beam's cut. The frame is turned a quarter turn when the secondary
            // beam counts as rotated against the main one.
            vPlTopDir = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
            vPlNorm = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
            vPlSideDir = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();

            // Global Z decides whether the main beam is sloped and provides the cross product for
            // horizontal beams.
            AstorenumNamespace2.Vector3d Z = new AstorenumNamespace2.Vector3dClass();
            Z.Create(0.0, 0.0, 1.0);

            //input data for BlovedPlate
            AstorenumNamespace.ICS3d pPlatBeingConnCS2 = (AstorenumNamespace.ICS3d)new AstorenumNamespace2.CS3dClass();

            AstorenumNamespace.IVector3d vPlSide;

            AstorenumNamespace.IVector3d vPlTopDir1 = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
            AstorenumNamespace.IVector3d vPlNorm1 = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();

            // The main beam's end points determine its direction.
            AstorenumNamespace.IPoint3d p1B = mainBeam.StartPoint;
            AstorenumNamespace.IPoint3d p2B = mainBeam.EndPoint;

            // If the end heights differ, the top direction points from the lower end to the higher
            // one and the normal is the negated cut Z axis.
            if (Utils.Equals((double)p1B.z, (double)p2B.z) == false)
            {
                //first
                AstorenumNamespace.IPoint3d pOut1;
                // Highest end along +Z, then along -Z, gives the upper and lower ends.
                Utils.getHighestPt(p1B, p2B, (AstorenumNamespace.IVector3d)Z, out pOut1);

                // Z is negated for the second lookup and restored straight after, so later uses
                // see +Z again.
                Z.Multiply(-1.0);

                //second
                AstorenumNamespace.IPoint3d pOut2;
                Utils.getHighestPt(p1B, p2B, (AstorenumNamespace.IVector3d)Z, out pOut2);

                Z.Multiply(-1.0);

                // The top direction runs from the lower end point to the higher one.
                vPlTopDir1 = pOut1.Subtract(pOut2);
                AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
                AstorenumNamespace.eBeamEnd eBeamEndDir11 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
                // The cut on the main member gives the plate normal.
                secBeam.getCutOuterCS(true, mainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir11, ref eBeamEndDir2, true);
                vPlNorm1 = pCut1CS.ZAxis;
                vPlNorm1.Multiply(-1.0);
            }
            else
            {
                // A horizontal main beam starts with start-to-end as its top direction.
                vPlTopDir1 = p2B.Subtract(p1B);
                bool bRotated1;
                // This rotation check's result is overwritten by the cut normal below, which
                // decides vPlNorm1.
                Utils.isMainBeamRotated(mainBeam, secBeam, out bRotated1, true);
                if (bRotated1 == true)
                    vPlNorm1 = mainBeam.PhysicalCSStart.YAxis;
                else
                    vPlNorm1 = mainBeam.PhysicalCSStart.ZAxis;

                AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
                AstorenumNamespace.eBeamEnd eBeamEndDir1 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
                secBeam.getCutOuterCS(true, mainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir1, ref eBeamEndDir2, true);

                // The negated cut Z axis is used as the plate normal.
                vPlNorm1 = pCut1CS.ZAxis;
                vPlNorm1.Multiply(-1.0);

                // When the normal is not parallel to Z, the top direction becomes Z cross normal,
                // then negated.
                bool bIsColinear = ((AstorenumNamespace.IVector3d)Z).IsParallelWith(vPlNorm1);

                if (bIsColinear == false)
                    vPlTopDir1 = ((AstorenumNamespace.IVector3d)Z).CrossProduct(vPlNorm1);
                // The negation also applies when the start-to-end direction was kept.
                vPlTopDir1.Multiply(-1.0);
            }

            // The side direction completes the frame as normal cross top.
            vPlSide = vPlNorm1.CrossProduct(vPlTopDir1);

            // The frame is stored in a CS so it can be rotated as a whole.
            pPlatBeingConnCS2.Origin = p1B;
            pPlatBeingConnCS2.XAxis = vPlTopDir1;
            pPlatBeingConnCS2.YAxis = vPlSide;
            pPlatBeingConnCS2.ZAxis = vPlNorm1;

            bool bRotated;
            // Rotation is tested with the secondary beam first.
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotated, true);
            
            // A quarter turn about the normal swaps the roles of the top and side directions.
            if (bRotated)
                pPlatBeingConnCS2.RotateCSAroundZ(-Math.PI / 2);

            // Results are copied into new vectors, so callers can scale or negate them freely.
            vPlTopDir.setFrom(pPlatBeingConnCS2.XAxis);
            vPlNorm.setFrom(pPlatBeingConnCS2.ZAxis);
            vPlSideDir.setFrom(pPlatBeingConnCS2.YAxis);
        }

        private double getVerticalDistBtwPlateAndSecBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bTopDist)
        {
            // Distance from the plate's top edge to the secondary beam's top face, derived from
            // the layout mode and bolt parameters. The bottom value is the total plate height
            // minus the secondary height minus the top value.
            double dfOff = 0.0;
            //compute length of indermediate part of bolt pattern
            double dLenPat = 0.0;
            double dfTotSize = 0.0;
            // Sum of the inner gaps only, with both edge distances left out.
            for (int i = 1; i < BoltPattern.IntermedDistRows.Length - 1; i++)
                dLenPat += BoltPattern.IntermedDistRows[i];

            // Total plate height; for example, 500 total, 400 secondary height and 40 at the top
            // give 60 at the bottom.
            dfTotSize = dLenPat + BoltPattern.IntermedDistRows[0] + BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];

            // Automatic layout, mode 0: the layout distance itself is the offset.
            if (fillerData.nPlateHeightLayout == 0)//automatic
            {
                if (fillerData.nTotalStartDistance == 0)//from c.o.g of bolts
                    dfOff = fillerData.dLayoutDistance;//not wrong
                else//from bolts
                {
                    // Bolt-centre layout with no outer top rows subtracts the first group's start
                    // distance; for example, 100 - 75 = 25.
                    if (fillerData.nMainBoltLayout == 0)//collumn at boltcenter
                    {
                        // Missing outer top rows are treated the same whether the code excludes
                        // them or nTopLines is 0.
                        if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
                        {
                            dfOff = fillerData.dLayoutDistance;//not wrong
                          
                            if (fillerData.nGr1Lines > 0)
                                dfOff -= fillerData.dGr1StartDistance;
                            else if (fillerData.nGr2Lines > 0)
                                dfOff -= fillerData.dGr2StartDistance;
                        }
                        else
                        {
                            // With outer top rows, the outer block's length is added;
                            // FromLastBoltTop 1 also subtracts the first group start.
                            if (fillerData.nFromLastBoltTop == 0)
                                dfOff = fillerData.dLayoutDistance + fillerData.dTopStartDistance +
                                        (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                            else
                            {
                                dfOff = fillerData.dLayoutDistance + fillerData.dTopStartDistance +
                                        (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong

                                if (fillerData.nGr1Lines > 0)
                                    dfOff -= fillerData.dGr1StartDistance;
                                else if (fillerData.nGr2Lines > 0)
                                    dfOff -= fillerData.dGr2StartDistance;
                            }
                        }
                    }
                    else//column at center
                    {
                        // Centred layout: half the inner span plus the layout distance minus half
                        // the secondary height. For example, 300 / 2 + 75 - 200 = 25.
                        if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
                            dfOff = dLenPat / 2.0 + fillerData.dLayoutDistance - m_dSecBeamHeight / 2.0;//not wrong
                        else
                        {
                            // With outer top rows and FromLastBoltTop 0, the centring is ignored
                            // and only the outer block is added.
                            if (fillerData.nFromLastBoltTop == 0)
                                dfOff = fillerData.dLayoutDistance + fillerData.dTopStartDistance +
                                        (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                            else
                            {
                                //part of pattern with bolts
                                double dLenghtNoBolts = 0.0;
                                // The inner bolt span without edges centres the pattern when
                                // FromLastBoltTop is 1.
                                if (fillerData.nGr1Lines > 0)
                                    dLenghtNoBolts += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;

                                if (fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
                                    dLenghtNoBolts += fillerData.dGr2StartDistance;

                                if (fillerData.nGr2Lines > 0)
                                    dLenghtNoBolts += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;

                                // Half the inner span, plus the layout and outer block, minus half
                                // the secondary height.
                                dfOff = dLenghtNoBolts / 2.0 + fillerData.dLayoutDistance +
                                        fillerData.dTopStartDistance +
                                        (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist - m_dSecBeamHeight / 2.0;//not wrong
                            }
                        }
                    }
                }
            }
            else if (fillerData.nPlateHeightLayout == 1)//user-defined
            {
                // The user-defined plate layout repeats the automatic rules with HeightProj1 in
                // place of the layout distance.
                if (fillerData.nMainBoltLayout == 0)//collumn at boltcenter
                {
                    if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
                    {
                        dfOff = fillerData.dHeightProj1;//not wrong

                        if (fillerData.nGr1Lines > 0)
                            dfOff -= fillerData.dGr1StartDistance;
                        else if (fillerData.nGr2Lines > 0)
                            dfOff -= fillerData.dGr2StartDistance;
                    }
                    else
                    {
                        if (fillerData.nFromLastBoltTop == 0 )
                            dfOff = fillerData.dHeightProj1 + fillerData.dTopStartDistance +
                                    (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong
                        else
                        {
                            dfOff = fillerData.dHeightProj1 + fillerData.dTopStartDistance +
                                    (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;//not wrong

                            if (fillerData.nGr1Lines > 0)
                                dfOff -= fillerData.dGr1StartDistance;
                            else if (fillerData.nGr2Lines > 0)
                                dfOff -= fillerData.dGr2StartDistance;
                        }
                    }
                }
                else//column at center
                {
                    // Centred variant; for example, (300 - 400) / 2 + 60 = 10.
                    if (fillerData.nOutsideBolts == 0 || fillerData.nOutsideBolts == 2 || fillerData.nTopLines == 0)
                        dfOff = (dLenPat - m_dSecBeamHeight) / 2.0 + fillerData.dHeightProj1;
                    else
                    {
                        if (fillerData.nFromLastBoltTop == 0)
                            dfOff = fillerData.dHeightProj1 + fillerData.dTopStartDistance +
                                        (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist;
                        else
                        {
                            //part of pattern with bolts
                            double dLenghtBolts = 0.0;
                            if (fillerData.nGr1Lines > 0)
                                dLenghtBolts += (fillerData.nGr1Lines - 1) * fillerData.dGr1IntermedDist;

                            if (fillerData.nGr1Lines > 0 && fillerData.nGr2Lines > 0)
                                dLenghtBolts += fillerData.dGr2StartDistance;

                            if (fillerData.nGr2Lines > 0)
                                dLenghtBolts += (fillerData.nGr2Lines - 1) * fillerData.dGr2IntermedDist;

                            // Same centring formula as the automatic branch, with HeightProj1.
                            dfOff = dLenghtBolts / 2.0 + fillerData.dHeightProj1 + fillerData.dTopStartDistance +
                                (fillerData.nTopLines - 1) * fillerData.dTopIntermedDist - m_dSecBeamHeight / 2.0;
                        }
                    }
                }
            }
            else//projection
                dfOff = fillerData.dHeightProj1;

            //check for top situation
            if (bTopDist == false)
                dfOff = dfTotSize - m_dSecBeamHeight - dfOff;
                        
            // For the bottom side the top value has already been converted, so both sides use one
            // sign convention.
            return dfOff;
        }

        //dLeftOffset, dRightOffset - horizontal offsets between plate and secondary beam
        //+ offset is for places where dist btw end of bolt and flange is sufficient for one bolt, otherwise -
        //(beam flange has to be cut and it is something that is not in the scope of this app)
        private void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, bool bOnMainBeam)
        {
            // Offsets of the outer bolt columns against the secondary beam's edges. A positive
            // value means the bolt lies inside the secondary width.
            dLeftOffset = 0.0;
            dRightOffset = 0.0;
            double dfTotSize1 = 0.0;
            double dfHeight = 0.0;
            int i;
            // Total plate width is the sum of all column distances.
            for (i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
                dfTotSize1 += BoltPattern.IntermedDistCols[i];

            // Span between the outer bolt columns, with both edge distances removed.
            double temp = dfTotSize1 - BoltPattern.IntermedDistCols[0] - BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1];

            // Left offset = half secondary width - (left edge + half span). For example, width 150
            // with columns [50, 100, 50] gives 75 - 100 = -25.
            dLeftOffset = m_dSecBeamWidth / 2.0 - (BoltPattern.IntermedDistCols[0] + temp / 2.0);
            dRightOffset = m_dSecBeamWidth / 2.0 - (BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1] + temp / 2.0);
            // The centre offset moves the pattern, reducing the left offset and increasing the
            // right one.
            dLeftOffset = dLeftOffset - fillerData.dOffsetFromCenter;
            dRightOffset = dRightOffset + fillerData.dOffsetFromCenter;
            // On the main member side, the lateral shift between the two beams, measured along the
            // plate side direction, is added.
            if (bOnMainBeam == true)
            {
                AstorenumNamespace.IBeam mainBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
                AstorenumNamespace.IBeam secBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[1];

                AstorenumNamespace.IVector3d vPlTopDir, vPlNorm, vPlSideDir;
                getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);

                AstorenumNamespace.ILine3d pWebLine3d = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
                AstorenumNamespace.IPoint3dArray pPointsOnWeb = (AstorenumNamespace.IPoint3dArray)new AstorenumNamespace2.Point3dArrayClass();
                try
                {
                    // Intersects a line along the side direction with the main member's web-mid
                    // body. If that throws, the main axis lying closest to the side direction
                    // selects the fallback points.
                    AstorenumNamespace.IAstModeler pWebModeler = mainBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_WebMid);
                    pWebLine3d.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vPlSideDir);
                    pPointsOnWeb = pWebModeler.intersectWithLine(pWebLine3d);
                }
                catch (Exception e)
                {
                    // The fallback compares the main beam's three axes after projecting them onto
                    // the plate plane.
                    AstorenumNamespace.IVector3d vBeamWeb = mainBeam.PhysicalCSMid.XAxis;
                    AstorenumNamespace.IVector3d vBeamBase = mainBeam.PhysicalCSMid.YAxis;
                    AstorenumNamespace.IVector3d vBeamDir = mainBeam.PhysicalCSMid.ZAxis;

                    AstorenumNamespace.IPlane pPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                    pPlane.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, vPlNorm);

                    vBeamWeb.Project(pPlane);                    
                    vBeamBase.Project(pPlane);
                    vBeamDir.Project(pPlane);

                    // Angles within 0.0001 of pi are folded, so direction sign does not matter.
                    double dfangle1 = vBeamWeb.GetAngle(vPlSideDir);
                    double dfangle2 = vBeamBase.GetAngle(vPlSideDir);
                    double dfangle3 = vBeamDir.GetAngle(vPlSideDir);
                    if (Math.Abs(dfangle1 - Math.PI) < 0.0001)
                        dfangle1 = dfangle1 - Math.PI;
                    if (Math.Abs(dfangle2 - Math.PI) < 0.0001)
                        dfangle2 = dfangle2 - Math.PI;
                    if (Math.Abs(dfangle3 - Math.PI) < 0.0001)
                        dfangle3 = dfangle3 - Math.PI;
                    // The smallest angle marks the axis most aligned with the side direction.
                    double dfMinAngle = Math.Min(dfangle1, Math.Min(dfangle2, dfangle3));

                    AstorenumNamespace.IVector3d pDirVec = (AstorenumNamespace.IVector3d)new AstorenumNamespace2.Vector3dClass();
                    double dfDimension = 0.0;
                    bool bProfilePoints = true;
                    // When the X axis is closest, the beam end points are used. When Z is closest,
                    // points sit at plus and minus half the height; otherwise at plus and minus
                    // half the width along Y.
                    if (Math.Abs(dfMinAngle - dfangle1) < 1e-06 && vBeamWeb.Length > 1e-06)
                    {
                        pPointsOnWeb.Add(mainBeam.StartPoint);
                        pPointsOnWeb.Add(mainBeam.EndPoint);
                        bProfilePoints = false;
                    }
                    else if (Math.Abs(dfMinAngle - dfangle3) < 1e-06 && vBeamDir.Length > 1e-06)
                    {
                        // Z alignment uses the profile height as the span.
                        pDirVec = mainBeam.PhysicalCSMid.ZAxis;
                        dfDimension = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                    }
                    else
                    {
                        pDirVec = mainBeam.PhysicalCSMid.YAxis;
                        dfDimension = mainBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                    }

                    // Points are built only when the beam end points were not used.
                    if (bProfilePoints == true)
                    {
                        AstorenumNamespace.IPoint3d tmppoint3d1 = mainBeam.PhysicalCSMid.Origin;
                        AstorenumNamespace.IPoint3d tmppoint3d2 = mainBeam.PhysicalCSMid.Origin;
                        pDirVec.Normalize();
                        pDirVec.Multiply(dfDimension / 2.0);
                        tmppoint3d1.Add(pDirVec);
                        pDirVec.Normalize();
                        pDirVec.Multiply(-dfDimension / 2.0);
                        tmppoint3d2.Add(pDirVec);
                        pPointsOnWeb.Add(tmppoint3d1);
                        pPointsOnWeb.Add(tmppoint3d2);
                    }
                }
                // Stays 0 when no main member points were found, leaving the offsets unshifted.
                double dfRes1 = 0.0;
                if (pPointsOnWeb.Count > 0)
                {
                    // After sorting along the side direction, index 0 is the reference point.
                    Utils.SortPoints(ref pPointsOnWeb, vPlSideDir);
                    AstorenumNamespace.IPoint3d pFirstPointOnWeb = pPointsOnWeb[0];
                    // The span between the extreme main member points is used as the plate height.
                    dfHeight = pFirstPointOnWeb.DistanceTo(pPointsOnWeb[pPointsOnWeb.Count - 1]); //use this as height of the plate


                    // The line object is reused for the secondary beam intersection.
                    AstorenumNamespace.ILine3d pLine3d = pWebLine3d;
                    try
                    {
                        // A line along the side direction through the secondary centre meets its
                        // web-mid body. If that throws, points at plus and minus half the
                        // secondary width along Y are used.
                        pLine3d.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, vPlSideDir);
                        AstorenumNamespace.IAstModeler pModeler1 = secBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_WebMid);
                        pPointsOnWeb = pModeler1.intersectWithLine(pLine3d);
                    }
                    catch (Exception e)
                    {
                        // The fallback clears the list and adds the two width points.
                        pPointsOnWeb.Clear();
                        AstorenumNamespace.IVector3d vBeamBase = secBeam.PhysicalCSMid.YAxis;
                        double dfDimension = secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                        AstorenumNamespace.IPoint3d tmppnt3d1 = secBeam.PhysicalCSMid.Origin;
                        AstorenumNamespace.IPoint3d tmppnt3d2 = secBeam.PhysicalCSMid.Origin;
                        vBeamBase.Normalize();
                        vBeamBase.Multiply(dfDimension / 2.0);
                        tmppnt3d1.Add(vBeamBase);
                        vBeamBase.Normalize();
                        vBeamBase.Multiply(-dfDimension / 2.0);
                        tmppnt3d2.Add(vBeamBase);
                        pPointsOnWeb.Add(tmppnt3d1);
                        pPointsOnWeb.Add(tmppnt3d2);
                    }

                    if (pPointsOnWeb.Count > 0)
                    {
                        // The first sorted secondary point is compared with the main member
                        // reference point.
                        Utils.SortPoints(ref pPointsOnWeb, vPlSideDir);

                        AstorenumNamespace.IPoint3d pLastPointOnWeb = pPointsOnWeb[0];

                        AstorenumNamespace.IPlane pPlane1 = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                        // Projection along the secondary axis onto the normal plane, then along
                        // the top direction, leaves only the side offset.
                        pPlane1.CreateFromPointAndNormal(pFirstPointOnWeb, vPlNorm);
                        pLastPointOnWeb.Project(pPlane1, secBeam.PhysicalCSMid.XAxis);
                        pPlane1.CreateFromPointAndNormal(pFirstPointOnWeb, vPlTopDir);
                        pLastPointOnWeb.Project(pPlane1, vPlTopDir);

                        // The distance is always positive here; the sign is applied next.
                        dfRes1 = pFirstPointOnWeb.DistanceTo(pLastPointOnWeb);
                        AstorenumNamespace.IPoint3d pHighLow1;
                        // The distance turns negative when the secondary point is the higher one
                        // along the side direction.
                        Utils.getHighestPt(pFirstPointOnWeb, pLastPointOnWeb, vPlSideDir, out pHighLow1);
                        if (Utils.Equals(pHighLow1.x, pLastPointOnWeb.x) &&
                            Utils.Equals(pHighLow1.y, pLastPointOnWeb.y) &&
                            Utils.Equals(pHighLow1.z, pLastPointOnWeb.z))
                            dfRes1 *= -1.0;
                    }
                }
                // The measured shift is added to the left offset.
                dLeftOffset += dfRes1;
                // The right side gets what is left of the span; for example, 300 - 150 - 60 = 90.
                double dfRes2 = dfHeight - m_dSecBeamWidth - dfRes1;
                dRightOffset += dfRes2;
            }
        }
        #endregion

        #region get welds length
        /// <summary>
        /// Lengths of the secondary-beam-to-plate welds on the web and on the top and bottom
        /// flanges. Open sections (type strings I, U, T, C, W) use profile sizes and the current
        /// offsets; any other profile uses the perimeter of its outer polygon on the cut plane as
        /// the web length.
        /// </summary>
        private void getWeldLengths(RectangularBoltPattern BoltPattern,
                                    out double dWeldLengthOnWeb,
                                    out double dWeldLengthOnFlangeTop,
                                    out double dWeldLengthOnFlangeBottom)
        {
            // Both beams are read straight from the joint's input objects.
            AstorenumNamespace.IBeam mainBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IBeam secBeam = (AstorenumNamespace.IBeam)m_joint.InputObjects[1];
            int i;

            // Plate height is the sum of all row distances, edges included.
            double dfEndPlateHeight = 0.0;
            for (i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dfEndPlateHeight += BoltPattern.IntermedDistRows[i];

            // All lengths start at zero, so a weld that is not reached in the code below has no
            // length.
            dWeldLengthOnWeb = 0.0;
            dWeldLengthOnFlangeTop = 0.0;
            dWeldLengthOnFlangeBottom = 0.0;

            //get profile type
            string beamType = Utils.getBeamType(secBeam);

            // The flange and web formulas apply only to these type strings; every other type falls
            // to the polygon branch.
            if (beamType == "I" || beamType == "U" || beamType == "T" || beamType == "C" || beamType == "W")
            {
                // Profile sizes of the secondary beam for the flange and web weld formulas.
                double secTw = (double)secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_WebThickness);
                double secTf = (double)secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);
                double secBeamH = (double)secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
                double secBeamW = (double)secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
                // The radius value reduces each flange weld next to the web.
                double secR1 = (double)secBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Rt);
                //the flange thickness is scaled to the height of the (possibly shortened) secondary beam
                secTf *= m_dSecBeamHeight / secBeamH;
                
                //check plates orientation
                AstorenumNamespace.IVector3d vPlTopDir, vPlNorm, vPlSideDir;
                // Plate directions are compared with the secondary web direction for T and W
                // shapes.
                getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);

                //check whether ae offset from secondary beams top flange
                AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
                AstorenumNamespace.eBeamEnd eBeamEndDir11 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
                // The first cut CS provides the plane the secondary web direction is projected
                // onto.
                secBeam.getCutOuterCS(false, mainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir11, ref eBeamEndDir2, true);

                AstorenumNamespace.IPlane pPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                // Plane of the cut.
                pPlane.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);
                AstorenumNamespace.IVector3d vBeamWeb = secBeam.PhysicalCSMid.ZAxis;
                vBeamWeb.Project(pPlane);
                // True when the plate's top direction matches the projected secondary web
                // direction within 0.01.
                bool bCheckInput = (bool)vPlTopDir.IsCodirectionalWithTol(vBeamWeb, 0.01);
                //top part
                if (m_dTopSecOff > 0.0 ||
                    Math.Abs(m_dTopSecOff) < secTf)
                {
                    // T and W shapes get a top flange weld only when bCheckInput is true. All
                    // other open shapes always do when the plate reaches the flange, with length
                    // 2W - 2r - tw; for example, 300 - 30 - 7 = 263.
                    if (beamType == "T" || beamType == "W")
                    {
                        if (bCheckInput == false)
                            dWeldLengthOnFlangeTop = 0.0;
                        else
                            dWeldLengthOnFlangeTop = 2.0 * secBeamW - 2.0 * secR1 - secTw;
                    }
                    else
                        dWeldLengthOnFlangeTop = 2.0 * secBeamW - 2.0 * secR1 - secTw;
                }

                //it makes sense to compute this length only if top weld needed
                if (dWeldLengthOnFlangeTop > 0.0)
                {
                    // The web weld ends where the plate ends below the top flange: plate height
                    // minus a positive offset minus tf, or minus the part of tf the plate covers.
                    double dStart = 0.0;
                    if (m_dTopSecOff > 0.0)
                        dStart = dfEndPlateHeight - m_dTopSecOff - secTf;
                    else
                        dStart = dfEndPlateHeight - (secTf - Math.Abs(m_dTopSecOff));

                    // If that reaches past the secondary web, the full clear web height is used,
                    // which loses one flange and radius for T and W and two of each for the other
                    // shapes.
                    if (dStart > (m_dSecBeamHeight - secTf))
                    {
                        // T and W shapes have a single flange, so only one tf and one radius are
                        // removed.
                        if (beamType == "T" || beamType == "W")
                            dWeldLengthOnWeb = m_dSecBeamHeight - secTf - secR1;
                        else
                            dWeldLengthOnWeb = m_dSecBeamHeight - 2.0 * secTf - 2.0 * secR1;
                    }
                    else
                        dWeldLengthOnWeb = dStart;
                }
                else
                {
                    // Without a top flange weld, the web weld runs from the top offset down,
                    // capped at the plate height.
                    double dEndLeftRightWeld = 0.0;
                    // For example, 400 - 30 - 10 = 360.
                    dEndLeftRightWeld = m_dSecBeamHeight - Math.Abs(m_dTopSecOff) - secTf;
                    // A length within EPS_GEOM of the plate height counts as reaching it.
                    if (dEndLeftRightWeld > dfEndPlateHeight || Math.Abs(dEndLeftRightWeld - dfEndPlateHeight) < eConstants.EPS_GEOM)
                        dWeldLengthOnWeb = dfEndPlateHeight;
                    else
                        dWeldLengthOnWeb = dEndLeftRightWeld;
                }

                //bottom flange welds
                if ((beamType == "T" || beamType == "W") && bCheckInput == true)
                    dWeldLengthOnFlangeBottom = 0.0;
                else
                {
                    // Bottom overhang = plate height - top offset - secondary height. For example,
                    // 500 - 50 - 400 = 50, which is positive, so the bottom flange is welded.
                    double dLastOff = dfEndPlateHeight - m_dTopSecOff - m_dSecBeamHeight;
                    // An overhang that is negative but smaller than tf still counts, because the
                    // plate then covers part of the flange.
                    if (dLastOff > 0.0 || (Math.Abs(dLastOff) < secTf))
                        dWeldLengthOnFlangeBottom = 2.0 * secBeamW - 2.0 * secR1 - secTw;
                }
            }
            else//other
            {
                // Other profiles use the whole outer outline, so both flange lengths stay 0.
                AstorenumNamespace.IProfType pProfileG = secBeam.getProfType();
                // The outer polygon of the profile, taken without applying the cut.
                AstorenumNamespace.IAugPolygon3d pAugPolGeomCutted = pProfileG.getOuterAugPolygon(false, 0.0001, false, false); //profile

                AstorenumNamespace.IMatrix3d xy2svsMat = secBeam.getMatSysAsXY2Sys();
                AstorenumNamespace.ICS3d endCS = secBeam.get_PhysicalCSAt(AstorenumNamespace.eBeamEnd.eBeamEnd_End);
                AstorenumNamespace.IMatrix3d endCSMat = endCS.Matrix3d;

                // Transforming into the system and then into the end CS places the outline at the
                // beam end.
                pAugPolGeomCutted.TransformBy(xy2svsMat);
                pAugPolGeomCutted.TransformBy(endCSMat);

                //computing unprojected intersected weld length (complex en vector geometry)

                AstorenumNamespace.ICS3d pCut1CS2 = null, pCut2CS2 = null;
                AstorenumNamespace.eBeamEnd eBeamEndDir11 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
                // The cut CS defines the plane the outline is projected onto.
                secBeam.getCutOuterCS(false, mainBeam, ref pCut1CS2, ref pCut2CS2, ref eBeamEndDir11, ref eBeamEndDir2, true);

                AstorenumNamespace.IPlane endPlPlane2 = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                endPlPlane2.CreateFromPointAndNormal(pCut1CS2.Origin, pCut1CS2.ZAxis);
                // Projection along the beam axis gives the outline as it meets the plate.
                pAugPolGeomCutted.Project(endPlPlane2, secBeam.PhysicalCSMid.XAxis);

                // The full perimeter is used as the web weld length.
                dWeldLengthOnWeb = Convert.ToDouble(pAugPolGeomCutted.Perimeter);
            }
        }
        #endregion

        #region set default values
        /// <summary>
        /// Refreshes the module settings, load case forces and their projections, materials and the
        /// effective secondary beam height and width. Every user page and CheckJoint runs this
        /// before using those fields.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // The case-name prompt is shown unless the only case is a simple maximum.
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.Metric;
            // Metric is the fallback if the joint supplies no design system.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each module setting has a stored value per joint, with a default from the
            // application settings where one is given.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);

            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", AstROOTSNamespace.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));

            // The same ReportFormat value GetLastReportFilename reads.
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstROOTSNamespace.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);

            m_DisplayOptions = (AstorDocumentGeneration.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstROOTSNamespace.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Replaces all force arrays and case names with new arrays for the joint's loading
            // cases, using detailed torsors when the joint asks for them.
            Utils.computeTheEfforts(m_joint, (AstorenumNamespace.IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            
            // The projected arrays are resized to match the new case count before they are filled.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            //if simplemax is computed then prompt should not be shown
            if (m_sCaseName.Length == 1)
                if (m_sCaseName[0].StartsWith("SimpleMax"))
                    bShowLoadCaseName = false;

            // Each case's N and V are projected onto the main member; the extra outputs of the
            // call are discarded.
            for (int j = 0; j < m_sCaseName.Length; j++)
            {
                double dThickBeamFactorTR, dTempMaxVN, dTempMaxVN1, dTempMaxM;
                // Null and the two zeros are passed as the remaining inputs of the projection
                // helper.
                Utils.getCombinedForcesDataAtMain((AstorenumNamespace.IBeam)m_joint.InputObjects[0],
                                                  (AstorenumNamespace.IBeam)m_joint.InputObjects[1],
                                                  null,
                                                  m_dfN[j],
                                                  m_dfV[j],
                                                  0.0,
                                                  0.0,
                                                  out m_dfN_proj[j],
                                                  out m_dfV_proj[j],
                                                  out dTempMaxM,
                                                  out dThickBeamFactorTR,
                                                  out dTempMaxVN1,
                                                  out dTempMaxVN);
            }

            // The default material name from the settings is used when no created part supplies
            // one.
            string sMaterial = AstROOTSNamespace.AstorSettings.Instance.GetDefaultString(300, "Material"); //values taken from dword registry

            // Main and secondary materials come from the beams' own material names.
            m_MainBeamMaterial = new Material(((AstorenumNamespace.IEqualPartObject)(AstorenumNamespace.IBeam)m_joint.InputObjects[0]).Material.ToString());
            m_SecBeamMaterial = new Material(((AstorenumNamespace.IEqualPartObject)(AstorenumNamespace.IBeam)m_joint.InputObjects[1]).Material.ToString());
            
            // In checking mode the plate material comes from the part with role Endplate. The
            // stiffener material comes from any role starting with Stiffener or named WebDoubler#1
            // or #2. If several match, the last one wins.
            if (bUsedForChecking == true)
            {
                string PlateMat = sMaterial;
                string StiffMat = sMaterial;//not wrong
                // All created objects are scanned, so a later matching role overrides an earlier
                // one.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Endplate")
                        PlateMat = ((AstorenumNamespace.IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    
                    // Web doublers share the stiffener material.
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Stiffener") ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "WebDoubler#1" ||
                        m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "WebDoubler#2")
                        StiffMat = ((AstorenumNamespace.IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                }

                // Material objects are built from the names found.
                m_PlateMaterial = new Material(PlateMat);
                m_StiffenerMaterial = new Material(StiffMat);
            }
            else
            {
                // Outside checking mode, plate and stiffeners share one material object built from
                // the default name.
                m_PlateMaterial = new Material(sMaterial);
                m_StiffenerMaterial = m_PlateMaterial;
            }

            // Also refreshes m_dSecBeamFlangeThick and m_dSecBeamWebThick as side effects, so it
            // must follow the profile-dependent code above.
            m_dSecBeamHeight = getSecBeamHeightAtShortening();//not wrong
            m_dSecBeamWidth = getSecBeamWidthAtShortening();//not wrong
        }

        /// <summary>
        /// Copies every joint parameter the checks use into the struct, applying a default where a
        /// parameter is absent. The ref parameter is what lets the caller's copy receive the
        /// values.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            //bolt data
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0);
            // Hole tolerance comes from the application settings, not from the joint.
            fillerData.dHoleTolerance = (double)AstROOTSNamespace.AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
            
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", AstROOTSNamespace.AstorSettings.Instance.GetDefaultString(401, "Material"));
            //bolt pattern
            //vertical
            fillerData.nPlateHeightLayout = (int)Utils.getJointParameter(m_joint, "PlateHeightLayout", 1);//user-defined
            fillerData.nTotalStartDistance = (int)Utils.getJointParameter(m_joint, "TotalStartDistance", 1);//edge
            fillerData.dLayoutDistance = (double)Utils.getJointParameter(m_joint, "LayoutDistance", 75.0);
            fillerData.dHeightProj1 = (double)Utils.getJointParameter(m_joint, "HeightProj1", 50.0);
            fillerData.dHeightProj2 = (double)Utils.getJointParameter(m_joint, "HeightProj2", 50.0);
            fillerData.dPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 10.0);
            //horizontal
            fillerData.nPlateWidthLayout = (int)Utils.getJointParameter(m_joint, "PlateWidthLayout", 2);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.nBoltsDefinedByMainBeam = (int)Utils.getJointParameter(m_joint, "BoltsDefinedByMainBeam", 0);
            fillerData.nNumberOfBoltsPerSide = (int)Utils.getJointParameter(m_joint, "NumberOfBoltsPerSide", 1);
            fillerData.dCenterDistance = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            fillerData.dPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 10.0);
            fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", 75.0);
            fillerData.dWidthProj1 = (double)Utils.getJointParameter(m_joint, "WidthProj1", 50.0);
            fillerData.dWidthProj2 = (double)Utils.getJointParameter(m_joint, "WidthProj2", 50.0);
            fillerData.dOffsetFromCenter = (double)Utils.getJointParameter(m_joint, "OffsetFromCenter", 0.0);
            
            //bolt pattern
            fillerData.nMainBoltLayout = (int)Utils.getJointParameter(m_joint, "MainBoltLayout", 0);//center of bolts
            // Both inner groups default to one line, so an unconfigured joint has two inner rows.
            fillerData.nGr1Lines = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1);
            fillerData.nGr2Lines = (int)Utils.getJointParameter(m_joint, "Gr2Lines", 1);
            fillerData.nOutsideBolts = (int)Utils.getJointParameter(m_joint, "OutsideBolts", 0);//grp
            
            fillerData.nFromLastBoltTop = (int)Utils.getJointParameter(m_joint, "FromLastBoltTop", 0);//edge
            fillerData.nFromLastBoltBottom = (int)Utils.getJointParameter(m_joint, "FromLastBoltBottom", 0);//edge
            
            fillerData.nTopLines = (int)Utils.getJointParameter(m_joint, "TopLines", 1);
            fillerData.nBottomLines = (int)Utils.getJointParameter(m_joint, "BottomLines", 1);
            fillerData.dGr1StartDistance = (double)Utils.getJointParameter(m_joint, "Gr1StartDistance", 75.0);
            fillerData.dGr2StartDistance = (double)Utils.getJointParameter(m_joint, "Gr2StartDistance", 75.0);
            fillerData.dGr1IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr1IntermedDist", 75.0);
            fillerData.dGr2IntermedDist = (double)Utils.getJointParameter(m_joint, "Gr2IntermedDist", 75.0);
            fillerData.dTopStartDistance = (double)Utils.getJointParameter(m_joint, "TopStartDistance", 75.0);
            fillerData.dBottomStartDistance = (double)Utils.getJointParameter(m_joint, "BottomStartDistance", 75.0);
            fillerData.dTopIntermedDist = (double)Utils.getJointParameter(m_joint, "TopIntermedDist", 75.0);
            fillerData.dBottomIntermedDist = (double)Utils.getJointParameter(m_joint, "BottomIntermedDist", 75.0);

            //holes
            fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);//none
            // Slot direction 0 makes getBoltPattern apply the slot length horizontally.
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);//cross
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            // Slot length defaults to twice the bolt diameter; for example, 16 gives 32.
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0));
            
            //plate data
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", (double)AstROOTSNamespace.AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            // Plate clearance defaults to 0.
            fillerData.dPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);

            // Reinforcing plates count as present when any of the four parameters is non-zero.
            if ((int)Utils.getJointParameter(m_joint, "ReinforcingPlates1", 0) + (int)Utils.getJointParameter(m_joint, "ReinforcingPlates2", 0) +
                (int)Utils.getJointParameter(m_joint, "ReinforcingPlates3", 0) + (int)Utils.getJointParameter(m_joint, "ReinforcingPlates4", 0) != 0)
                    fillerData.bReinfPlates = true;
            else
                fillerData.bReinfPlates = false;

            // Reinforcing thickness is read even when there are no reinforcing plates; it is used
            // only when bReinfPlates is true.
            fillerData.dReinfThickness = (double)Utils.getJointParameter(m_joint, "RPlateThickness", 10.0);

            //welds
            double dDefThickness = (double)AstROOTSNamespace.AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
            // Every weld thickness defaults to the weld thickness from the application settings.
            fillerData.dWeldThicknessOnWeb = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", dDefThickness);
            fillerData.dWeldThicknessOnFlangeTop = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", dDefThickness);
            fillerData.dWeldThicknessOnFlangeBottom = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", dDefThickness);
            // AllAround4EndPlate 0 makes the checks use the separate flange weld thicknesses.
            fillerData.nAllAround4EndPlate = (int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0);

            fillerData.dWeldThickStiffFlange = (double)Utils.getJointParameter(m_joint, "StiffenerAtFlange", dDefThickness);
            // Stiffener weld types default to 1011, which setValuesForStiffenersStrengthCheck
            // counts as two seams.
            fillerData.nWeldTypeStiffFlange = (int)Utils.getJointParameter(m_joint, "StiffenerAtFlangeType", 1011);
            fillerData.dWeldThickStiffWeb = (double)Utils.getJointParameter(m_joint, "StiffenerAtWeb", dDefThickness);
            fillerData.nWeldTypeStiffWeb = (int)Utils.getJointParameter(m_joint, "StiffenerAtWebType", 1011);
            fillerData.dSlopedStiffenerWeld = (double)Utils.getJointParameter(m_joint, "SlopedStiffenerWeld", dDefThickness);
            
            // Stiffener type codes 1, 2 and 3 give full, half and three-quarter lengths in
            // getStiffenerData; 0 means none.
            fillerData.nStiffenerTop = (int)Utils.getJointParameter(m_joint, "StiffenerTop", 0);
            fillerData.nStiffenerBottom = (int)Utils.getJointParameter(m_joint, "StiffenerBottom", 0);
            // Outer stiffener flags feed OutsideTopStiffener on the tension side.
            fillerData.nStiffenerTop_Outer = (int)Utils.getJointParameter(m_joint, "CreateTopStiffener", 0);
            fillerData.nStiffenerBottom_Outer = (int)Utils.getJointParameter(m_joint, "CreateBottomStiffener", 0);
            // The thickness pair here defaults to 8.0, while the dThickness pair below reads the
            // same parameters with the secondary flange thickness as default. The two differ only
            // when a parameter is absent.
            fillerData.dStiffenerTopThickness = (double)Utils.getJointParameter(m_joint, "ThicknessTop", 8.0);
            fillerData.dStiffenerBottomThickness = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", 8.0);
            //stiffener data
            AstorenumNamespace.IProfType SecBeamProf = ((AstorenumNamespace.IBeam)m_joint.InputObjects[1]).getProfType();
            double secBeamFlangeThickness = SecBeamProf.getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);
            // Used by getWebDblData to shorten the web doubler.
            fillerData.dThicknessTop = (double)Utils.getJointParameter(m_joint, "ThicknessTop", secBeamFlangeThickness);
            fillerData.dThicknessBottom = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", secBeamFlangeThickness);
            // Zero stiffener lengths make getStiffenerData derive the length from the stiffener
            // type.
            fillerData.dValueTop = (double)Utils.getJointParameter(m_joint, "ValueTop", 0.0);
            fillerData.dValueBottom = (double)Utils.getJointParameter(m_joint, "ValueBottom", 0.0);
            fillerData.nHorizontalTop = (int)Utils.getJointParameter(m_joint, "HorizontalTop", 0);
            fillerData.nHorizontalBottom = (int)Utils.getJointParameter(m_joint, "HorizontalBottom", 0);
            // Corner finish code 3 makes the stiffener check ignore the corner size.
            fillerData.nCornerFinish = (int)Utils.getJointParameter(m_joint, "CornerFinish", 0);
            fillerData.dCornerFinishSize = (double)Utils.getJointParameter(m_joint, "CornerFinishSize", 20.0);

            fillerData.dThicknessSloped = (double)Utils.getJointParameter(m_joint, "ThicknessSloped", secBeamFlangeThickness);
            fillerData.dValueSloped = (double)Utils.getJointParameter(m_joint, "ValueSloped", 0.0);
            fillerData.nStiffenerSloped = (int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0);
            fillerData.nLengthSloped = (int)Utils.getJointParameter(m_joint, "LengthSloped", 0);

            //webdoubler
            fillerData.nWebDoubler = (int)Utils.getJointParameter(m_joint, "WebDoubler", 0);
            // The web doubler weld thickness uses the same default as the other welds.
            fillerData.dWebDoublerWeldThick = (double)Utils.getJointParameter(m_joint, "WebDoublerWeld", dDefThickness);

            //beam stiffener
            fillerData.nStiffenerSide = (int)Utils.getJointParameter(m_joint, "StiffenerSide", 0);
            // Beam stiffener side and member decide which stiffener index lists get an extra row
            // in checkBolts_MomentFlange; the offset moves the reference depth used there.
            fillerData.nStiffenerMember = (int)Utils.getJointParameter(m_joint, "StiffenerMember", 0);
            fillerData.dBeamStiffenerThickness = (double)Utils.getJointParameter(m_joint, "BeamStiffenerThickness", 0.0);
            fillerData.dBeamStiffenerWidth = (double)Utils.getJointParameter(m_joint, "BeamStiffenerWidth", 0.0);
            fillerData.dBeamStiffenerHeight = (double)Utils.getJointParameter(m_joint, "BeamStiffenerHeight", 0.0);
            fillerData.nStiffenerPerpendicular = (int)Utils.getJointParameter(m_joint, "StiffenerPerpendicular", 0);
            fillerData.nStiffenerCornerFinish = (int)Utils.getJointParameter(m_joint, "StiffenerCornerFinish", 0);
            fillerData.dSizeOfCornerFinish = (double)Utils.getJointParameter(m_joint, "SizeOfCornerFinish", 0.0);
            fillerData.dBeamStiffenerChamferHeight = (double)Utils.getJointParameter(m_joint, "BeamStiffenerChamferHeight", 0.0);
            fillerData.dBeamStiffenerChamferWidth = (double)Utils.getJointParameter(m_joint, "BeamStiffenerChamferWidth", 0.0);
            // Beam stiffener offset defaults to 0.
            fillerData.dBeamStiffenerOffset = (double)Utils.getJointParameter(m_joint, "BeamStiffenerOffset", 0.0);
        }

        //this function returns the height of the SecBeam on which the moment will be calculated. This value might be shortened if 
        //both beams are connected at WebMid connection
        private double getSecBeamHeightAtShortening()
        {
            // Both beams are read as straight beams from the joint's input objects.
            AstorenumNamespace.IStraightBeam MainBeam = (AstorenumNamespace.IStraightBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IStraightBeam SecBeam = (AstorenumNamespace.IStraightBeam)m_joint.InputObjects[1];

            //this is the DEFAULT value that is used if the profiles are not shortened. for example in rotational case
            double dHeight = SecBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Height);
            // The profile flange thickness is the default, replaced below when the intersection
            // finds flange points.
            m_dSecBeamFlangeThick = SecBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Tf);

            AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
            AstorenumNamespace.eBeamEnd eBeamEndDir1 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
            // The cut CS gives the end plane the measured points are projected onto.
            SecBeam.getCutOuterCS(false, (AstorenumNamespace.IBeam)MainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir1, ref eBeamEndDir2, true);

            // A line along Z, set half the web thickness from the centre, meets the web-mid body.
            // The extreme points projected onto the end plane give the height, and the inner
            // points give the flange thickness.
            try
            {
                // Intersection with the web-mid body uses this modeler.
                AstorenumNamespace.IAstModeler modeler = SecBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_WebMid);
                
                AstorenumNamespace.IPlane endPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                endPlane.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);

                AstorenumNamespace.ILine3d lineAtPlate = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
                // The line origin is moved half the web thickness off the centre.
                AstorenumNamespace.IPoint3d pOriginToChangeV = SecBeam.PhysicalCSMid.Origin;
                double dWidth = SecBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_WebThickness);
                Utils.movePoint(pOriginToChangeV, SecBeam.PhysicalCSMid.YAxis, dWidth / 2.0, out pOriginToChangeV);
                lineAtPlate.CreateFromVectorAndPoint(pOriginToChangeV, SecBeam.PhysicalCSMid.ZAxis);
                // Points where the line meets the web-mid body.
                AstorenumNamespace.IPoint3dArray pPoints3d = modeler.intersectWithLine(lineAtPlate);
                // With fewer than two points the profile height is kept.
                if (pPoints3d.Count > 1)
                {
                    // Sorting along Z orders the points from one flange to the other.
                    Utils.SortPoints(ref pPoints3d, SecBeam.PhysicalCSMid.ZAxis); 
                    AstorenumNamespace.IPoint3d pFirstPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    AstorenumNamespace.IPoint3d pLastPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    pFirstPt.setFrom(pPoints3d[0]);
                    pLastPt.setFrom(pPoints3d[pPoints3d.Count-1]);

                    // Projection along the beam axis measures the height as it appears in the cut.
                    pFirstPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                    pLastPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);

                    // Height is the distance between the two extreme points.
                    dHeight = pFirstPt.DistanceTo(pLastPt);
                    // With three or more points, flange thickness is the smaller of
                    // first-to-second and third-to-last. For example, points at 0, 12, 388 and 400
                    // give height 400 and thickness 12.
                    if (pPoints3d.Count > 2)
                    {
                        AstorenumNamespace.IPoint3d pTopPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                        AstorenumNamespace.IPoint3d pBottomPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();

                        // MaxValue stands for a missing bottom point, so Math.Min then picks the
                        // top value.
                        double dTopHeight = Double.MaxValue;
                        double dBottomHeight = Double.MaxValue;
                        pTopPt.setFrom(pPoints3d[1]);
                        pTopPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                        dTopHeight = pFirstPt.DistanceTo(pTopPt);
                                
                        // The bottom flange is measured only when a fourth point exists.
                        if (pPoints3d.Count > 3)
                        {
                            pBottomPt.setFrom(pPoints3d[2]);
                            pBottomPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                            dBottomHeight = pBottomPt.DistanceTo(pLastPt);
                        }
                        
                        // The smaller flange value is kept.
                        m_dSecBeamFlangeThick = Math.Min(dTopHeight, dBottomHeight);                    
                    }
                }
            }
            catch (Exception e)
            {
                //beam are perpendicular
                AstorenumNamespace.IPlane pPlane1 = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                // If the intersection throws, the profile values are divided by the sine of the
                // angle between the beam axis and its projection on the cut plane.
                pPlane1.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);

                // The secondary beam's axis is projected onto the cut plane.
                AstorenumNamespace.IVector3d pMainWeb2 = SecBeam.PhysicalCSMid.XAxis;
                pMainWeb2.Project(pPlane1);

                // For example, a sine of 0.8 turns 300 into 375.
                double dfSinMain = Math.Sin(pMainWeb2.GetAngle(SecBeam.PhysicalCSMid.XAxis));
                // Sines at or below EPS leave the profile values unchanged.
                if (dfSinMain > eConstants.EPS)
                {
                    dHeight /= dfSinMain;
                    m_dSecBeamFlangeThick /= dfSinMain;
                }
            }
            return dHeight;
        }

        private double getSecBeamWidthAtShortening()
        {
            // Mirrors getSecBeamHeightAtShortening along Y: it yields the width and replaces
            // m_dSecBeamWebThick when enough points are found.
            AstorenumNamespace.IStraightBeam MainBeam = (AstorenumNamespace.IStraightBeam)m_joint.InputObjects[0];
            AstorenumNamespace.IStraightBeam SecBeam = (AstorenumNamespace.IStraightBeam)m_joint.InputObjects[1];

            //this is the DEFAULT value that is used if the profiles are not shortened. for example in rotational case
            double dHeight = SecBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_Width);
            // The profile web thickness is the default.
            m_dSecBeamWebThick = SecBeam.getProfType().getGeometricalData(AstorenumNamespace.eProfCommonData.eProfData_WebThickness);

            AstorenumNamespace.ICS3d pCut1CS = null, pCut2CS = null;
            AstorenumNamespace.eBeamEnd eBeamEndDir1 = default(AstorenumNamespace.eBeamEnd), eBeamEndDir2 = default(AstorenumNamespace.eBeamEnd);
            // The cut CS gives the end plane for projection.
            SecBeam.getCutOuterCS(false, (AstorenumNamespace.IBeam)MainBeam, ref pCut1CS, ref pCut2CS, ref eBeamEndDir1, ref eBeamEndDir2, true);

            try
            {
                AstorenumNamespace.IPlane endPlane = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                endPlane.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);
                
                // Here the whole body is intersected, not just the web.
                AstorenumNamespace.IAstModeler modeler = SecBeam.getAstModeler(AstorenumNamespace.eBodyContext.eBody_All);
                
                AstorenumNamespace.ILine3d lineAtBase = (AstorenumNamespace.ILine3d)new AstorenumNamespace2.Line3dClass();
                // The line runs through the centre along Y.
                lineAtBase.CreateFromVectorAndPoint(SecBeam.PhysicalCSMid.Origin, SecBeam.PhysicalCSMid.YAxis);
                    
                AstorenumNamespace.IPoint3dArray pPoints3d = modeler.intersectWithLine(lineAtBase);
                if (pPoints3d.Count > 1)
                {

                    // Sorting along Y orders the points from one edge to the other.
                    Utils.SortPoints(ref pPoints3d, SecBeam.PhysicalCSMid.YAxis);
                    AstorenumNamespace.IPoint3d pFirstPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    AstorenumNamespace.IPoint3d pLastPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                    pFirstPt.setFrom(pPoints3d[0]);
                    pLastPt.setFrom(pPoints3d[pPoints3d.Count-1]);

                    pFirstPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                    pLastPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);

                    // Width is the distance between the extreme projected points.
                    dHeight = pFirstPt.DistanceTo(pLastPt);
                    if (pPoints3d.Count > 2)
                    {
                        AstorenumNamespace.IPoint3d pTopPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();
                        AstorenumNamespace.IPoint3d pBottomPt = (AstorenumNamespace.IPoint3d)new AstorenumNamespace2.Point3dClass();

                        double dTopHeight = Double.MaxValue;
                        double dBottomHeight = Double.MaxValue;
                        pTopPt.setFrom(pPoints3d[1]);
                        pTopPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                        dTopHeight = pFirstPt.DistanceTo(pTopPt);
                                
                        if (pPoints3d.Count > 3)
                        {
                            pBottomPt.setFrom(pPoints3d[2]);
                            pBottomPt.Project(endPlane, SecBeam.PhysicalCSMid.XAxis);
                            dBottomHeight = pBottomPt.DistanceTo(pLastPt);
                        }
                        
                        // The smaller inner distance replaces the web thickness field.
                        m_dSecBeamWebThick = Math.Min(dTopHeight, dBottomHeight);                    
                    }
                }
            }
            catch (Exception e)
            {
                //beam are perpendicular
                AstorenumNamespace.IPlane pPlane1 = (AstorenumNamespace.IPlane)new AstorenumNamespace2.planeClass();
                pPlane1.CreateFromPointAndNormal(pCut1CS.Origin, pCut1CS.ZAxis);

                AstorenumNamespace.IVector3d pMainWeb2 = SecBeam.PhysicalCSMid.YAxis;
                pMainWeb2.Project(pPlane1);

                // The fallback scales width and web thickness by 1/sine of the projected Y axis
                // against the beam axis.
                double dfSinMain = Math.Sin(pMainWeb2.GetAngle(SecBeam.PhysicalCSMid.XAxis));
                if (dfSinMain > eConstants.EPS)
                {
                    dHeight /= dfSinMain;
                    m_dSecBeamWebThick /= dfSinMain;
                }
            }
            return dHeight;
        }

        //input geometry and section for module results
        private void setInputBeamData(JointDesignReport Report)
        {
            //set the formatter in the currently selected set of units
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
            
            // Adds the standard and description lines, then one subsection per beam with profile,
            // ID and material.
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["MomentEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            //data about main beam
            string secID;
            string beamProfile;
            // The main member's ID and profile run name fill the MainBeam prompt.
            secID = Utils.GetAstID(m_joint, (AstorenumNamespace.IBeam)(AstorenumNamespace.IStraightBeam)m_joint.InputObjects[0]);
            beamProfile = ((AstorenumNamespace.IBeam)(AstorenumNamespace.IStraightBeam)m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["MainBeam"], beamProfile, secID, m_MainBeamMaterial.MaterialRunName));
            //data about second beam
            secID = Utils.GetAstID(m_joint, (AstorenumNamespace.IBeam)(AstorenumNamespace.IStraightBeam)m_joint.InputObjects[1]);
            beamProfile = ((AstorenumNamespace.IBeam)(AstorenumNamespace.IStraightBeam)m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam"], beamProfile, secID, m_SecBeamMaterial.MaterialRunName));
        }
        #endregion

        #region getStiffenerAngle
        private void getStiffenerAngle(System.Collections.Generic.List<AstorenumNamespace.IPoint3d> spPoints, double dfGamma1, double dfGamma2,
                                       bool sloped1, bool sloped2, double dfStiffenerThick, int nStiffenerSlope, out double dfDelta)
        {
            // Solves for the sloped stiffener angle on each side from the corner distances A and
            // C, the gap B, both gammas and the stiffener thickness. Sloped sides use a quartic in
            // the half-angle tangent, others a quadratic. The first-side angle is returned unless
            // nStiffenerSlope is 1.
            double dfA = 0.0;//lenght along girder 1
            double dfC = 0.0;//lenght along girder 2
            double dfB = 0.0;//thickness of girder

            // A, C and B are the distances p0-p1, p2-p3 and p1-p2 between the corner points.
            dfA = spPoints[0].DistanceTo(spPoints[1]);
            dfC = spPoints[2].DistanceTo(spPoints[3]);
            dfB = spPoints[1].DistanceTo(spPoints[2]);

            double al, bl, cl, Dl;
            double E = 1.0;
            double F = 1.0, G = 1.0, H = 1.0, K = 1.0, L = 1.0, M = 1.0, N = 1.0, Q = 1.0, R = 1.0;
            double x;
            // Sloped side: the coefficients are normalised by F - K, then
            // Utils.solve4thDegrePolinom returns the tangent root R.
            if (sloped1 == true)
            {
                al = Math.Sin(dfGamma1);
                bl = Math.Cos(Math.PI - dfGamma1);
                cl = Math.Sin(dfGamma2);
                Dl = Math.Cos(Math.PI - dfGamma2);
                // E, F, G, H and K combine the sines and cosines of both gammas with thickness, A
                // and B.
                E = dfStiffenerThick * al * (bl * (bl * cl - al * Dl) - cl);
                F = dfStiffenerThick * al * al * (bl * Dl + al * cl);
                G = -dfStiffenerThick * (al * (2.0 * al * bl * cl + Dl * (bl * bl - al * al)) + bl * cl);
                H = cl * (dfA * al * bl + dfB * cl);
                K = -dfA * al * al * cl;
                
                // L, M, N and Q are the quartic coefficients after division by F - K.
                L = 2.0 * (H - G) / (F - K);
                M = 2.0 * (2.0 * E - F) / (F - K);
                N = 2.0 * (H + G) / (F - K);
                Q = (F + K) / (F - K);
                // R is the root chosen by the solver.
                Utils.solve4thDegrePolinom(L, M, N, Q, out R);
                // sin x = 2R / (1 + R^2) is the tangent half-angle identity; for example, R = 0.5
                // gives 0.8, so x is about 0.927 rad.
                x = Math.Asin(2.0 * R / (1.0 + R * R));
            }
            else
            {
                // Non-sloped side: a quadratic in the tangent, taking its + root.
                al = dfA * Math.Sin(dfGamma1);
                bl = -2.0 * (dfA * Math.Cos(Math.PI - dfGamma1) + dfB);
                cl = -dfStiffenerThick;
                N = bl / (cl - al);
                Q = (cl + al) / (cl - al);
                // The larger quadratic root is taken.
                R = 0.5 * (-N + Math.Sqrt(N * N - 4.0 * Q));
                x = Math.Asin(2.0 * R / (1.0 + R * R));
            }

            // The second side repeats the same steps with C and gamma2. Its cosines are not taken
            // of pi minus the angle, unlike the first side.
            if (sloped2 == true)
            {
                // Plain sines and cosines of both gammas for the second side.
                al = Math.Sin(dfGamma1);
                bl = Math.Cos(dfGamma1);
                cl = Math.Sin(dfGamma2);
                Dl = Math.Cos(dfGamma2);
                E = dfStiffenerThick * al * (bl * (bl * cl - al * Dl) - cl);
                F = dfStiffenerThick * al * al * (bl * Dl + al * cl);
                G = -dfStiffenerThick * (al * (2.0 * al * bl * cl + Dl * (bl * bl - al * al)) + bl * cl);
                H = cl * (dfC * al * bl + dfB * cl);
                K = -dfC * al * al * cl;
                
                L = 2.0 * (H - G) / (F - K);
                M = 2.0 * (2.0 * E - F) / (F - K);
                N = 2.0 * (H + G) / (F - K);
                Q = (F + K) / (F - K);
                Utils.solve4thDegrePolinom(L, M, N, Q, out R);
                dfDelta = Math.Asin(2.0 * R / (1.0 + R * R));
            }
            else
            {
                al = dfC * Math.Sin(dfGamma2);
                bl = -2.0 * (dfC * Math.Cos(dfGamma2) + dfB);
                cl = -dfStiffenerThick;
                N = bl / (cl - al);
                Q = (cl + al) / (cl - al);
                R = 0.5 * (-N + Math.Sqrt(N * N - 4.0 * Q));
                dfDelta = Math.Asin(2.0 * R / (1.0 + R * R));
            }
            // Any code other than 1 returns the first-side angle; code 1 keeps the second-side
            // result.
            if (nStiffenerSlope != 1)
                dfDelta = x;
        }
        #endregion

        #region bolt pattern for shortening of profiles

        private void RecomputeBoltPattern(JointFillerData fillerData, ref RectangularBoltPattern BoltPattern, int index)
        {
            //get m_dTopSecOff and dBottomSecOff centering offsets
            int[] nNoOuterBolts = new int[2];

            //new values for computeJointSituation
            m_dTopSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, BoltPattern, true);
            // Offsets for this case come from the bolt layout before trimming;
            // getNumberOfOuterBolts then counts the rows outside them.
            m_dBottomSecOff = getVerticalDistBtwPlateAndSecBeam(fillerData, BoltPattern, false);

            // Counts use the offsets just computed.
            getNumberOfOuterBolts(BoltPattern, m_dTopSecOff, m_dBottomSecOff, out nNoOuterBolts[0], out nNoOuterBolts[1]);
            // Only sides with more than one outer row are trimmed, down to a single outer row.
            if (nNoOuterBolts[0] > 1 || nNoOuterBolts[1] > 1)
            {
                int nBoltsToRemoveTop = 0;
                int nBoltsToRemoveBottom = 0;
                // Removal counts are outer rows minus one per side.
                if (nNoOuterBolts[0] > 1)
                    nBoltsToRemoveTop = nNoOuterBolts[0] - 1;
                if (nNoOuterBolts[1] > 1)
                    nBoltsToRemoveBottom = nNoOuterBolts[1] - 1;

                // The copy keeps the old distances while the pattern's array is replaced.
                double[] TempBoltPattern = new double[BoltPattern.IntermedDistRows.Length];
                BoltPattern.IntermedDistRows.CopyTo(TempBoltPattern, 0);

                int j = 0;

                // The new array is shorter by the rows removed; nv is set to its length minus 1.
                BoltPattern.IntermedDistRows = new double[TempBoltPattern.Length - nBoltsToRemoveTop - nBoltsToRemoveBottom];
                // nv must agree with the new array length.
                BoltPattern.nv = TempBoltPattern.Length - nBoltsToRemoveTop - nBoltsToRemoveBottom - 1;

                // Dropping leading entries makes the first kept gap the new top edge. For example,
                // [40, 70, 80, 200, 80, 40] with one top row removed becomes [70, 80, 200, 80,
                // 40].
                for (int i = nBoltsToRemoveTop; i < TempBoltPattern.Length - nBoltsToRemoveBottom; ++i)
                {
                    BoltPattern.IntermedDistRows[j] = TempBoltPattern[i];
                    ++j;
                }

                // The removed leading distances are summed into m_dCalculatedDistTop, which is
                // reset for each reduction. A non-zero value switches
                // MoreThanTwoOutSideBolts on in the bolt check.
                m_dCalculatedDistTop = 0.0;
                // The removed leading distances are summed; in that example, 40.
                for (int i = 0; i < nBoltsToRemoveTop; ++i)
                    m_dCalculatedDistTop += TempBoltPattern[i];

                // Reversing the copy lets the same loop sum the trailing distances.
                Array.Reverse(TempBoltPattern);

                m_dCalculatedDistBottom = 0.0;
                for (int i = 0; i < nBoltsToRemoveBottom; ++i)
                    m_dCalculatedDistBottom += TempBoltPattern[i];

                // The offsets shrink by the removed distances; for example, a top offset of 120
                // becomes 80.
                m_dTopSecOff -= m_dCalculatedDistTop;
                m_dBottomSecOff -= m_dCalculatedDistBottom;
            }
        }
        #endregion

        #region UnitFormattableString property
        /// <summary>
        /// Null until CheckJoint or setInputBeamData sets the formatter.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        #endregion

        #region JointFillerData struct
        /// <summary>
        /// Plain value type holding the raw joint parameters. Passing it without ref copies it, so
        /// changes made in getBoltPattern never reach the caller.
        /// </summary>
        private struct JointFillerData
        {
            public double dBoltsDiameter;    
            public double dHoleTolerance;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            /// <summary>
            /// 0 automatic, 1 user-defined, and any other value is treated as projection by
            /// getBoltPattern.
            /// </summary>
            public int nPlateHeightLayout;
            public int nTotalStartDistance;
            public double dLayoutDistance;
            public double dHeightProj1;
            public double dHeightProj2;
            public double dPlateHeight;
            public double dPlateThickness;
            public double dPlateClearance;
            public int nPlateWidthLayout;
            public int nBoltsOnGaugeLine;
            public int nBoltsDefinedByMainBeam;
            public int nNumberOfBoltsPerSide;
            public double dCenterDistance;
            public double dPlateWidth;
            public double dIntermediateDistance;
            public double dWidthProj1;
            public double dWidthProj2;
            public double dOffsetFromCenter;
            public int nMainBoltLayout;
            public int nGr1Lines;
            public int nGr2Lines;
            /// <summary>
            /// 1 adds outer top rows, 2 adds outer bottom rows, 3 adds both, and 0 adds none.
            /// </summary>
            public int nOutsideBolts;
            public int nFromLastBoltTop;
            public int nFromLastBoltBottom;
            public int nTopLines;
            public int nBottomLines;
            public double dGr1StartDistance;
            public double dGr2StartDistance;
            public double dGr1IntermedDist;
            public double dGr2IntermedDist;
            public double dTopStartDistance;
            public double dBottomStartDistance;
            public double dTopIntermedDist;
            public double dBottomIntermedDist;
            /// <summary>
            /// 1 slots hole index 0, 2 slots index 1, and 3 slots both; checkBolts_MomentFlange
            /// remaps these codes for the check.
            /// </summary>
            public int nSlottedPart;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
            public bool bReinfPlates;
            public double dReinfThickness;
            public double dWeldThicknessOnWeb;
            public double dWeldThicknessOnFlangeTop;
            public double dWeldThicknessOnFlangeBottom;
            public int nAllAround4EndPlate;
            public double dWeldThickStiffFlange;
            public int nWeldTypeStiffFlange;
            public double dWeldThickStiffWeb;
            public int nWeldTypeStiffWeb;
            public double dSlopedStiffenerWeld;

            /// <summary>
            /// Types 1 to 3 derive full, half and three-quarter lengths when no value is given;
            /// type 4 is never derived.
            /// </summary>
            public int nStiffenerTop;
            public int nStiffenerBottom;
            public int nStiffenerTop_Outer;
            public int nStiffenerBottom_Outer;
            public double dStiffenerTopThickness;
            public double dStiffenerBottomThickness;
            //stiffeners
            public double dThicknessTop;
            public double dThicknessBottom;
            public double dValueTop;
            public double dValueBottom;
            public int nHorizontalTop;
            public int nHorizontalBottom;
            public int nCornerFinish;
            public double dCornerFinishSize;

            public double dThicknessSloped;
            public double dValueSloped;
            public int nStiffenerSloped;
            public int nLengthSloped;

            public int nWebDoubler;
            public double dWebDoublerWeldThick;

            /// <summary>
            /// Side 0 adds no beam stiffener index; member 0 adds to both lists, 1 to the column
            /// list and 2 to the end plate list.
            /// </summary>
            public int nStiffenerSide;
            public int nStiffenerMember;
            public double dBeamStiffenerThickness;
            public double dBeamStiffenerWidth;
            public double dBeamStiffenerHeight;
            public int nStiffenerPerpendicular;
            public int nStiffenerCornerFinish;
            public double dSizeOfCornerFinish;
            public double dBeamStiffenerChamferHeight;
            public double dBeamStiffenerChamferWidth;
            public double dBeamStiffenerOffset;
        }
        #endregion
    }
}
