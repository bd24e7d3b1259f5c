/*
 * Checks a two-member end-plate joint for the host's joint-design framework and writes the result
 * as reports. CheckJoint drives everything in order: setDefaultValues reads module settings,
 * loading-case forces and materials; readFillerData copies joint parameters into a JointFillerData
 * struct; computeCopeData derives the cope sizes; getBoltPattern builds the rectangular bolt
 * layout and the plate size. It then runs the bolt, plate, beam, weld and coped-beam checks once
 * per loading case. These steps share state through instance fields (forces, cope sizes, plate
 * height, vertical offsets, materials), so each one relies on the earlier steps having already
 * filled those fields. The dialog methods create host property pages that the matching Free
 * methods dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DotNetRoots.DatabaseAccess ;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using DotNetRoots.Convertor;


namespace EC3JointDesign
{
    #region COM Registration
    /// <summary>
    /// Exposed to COM under a fixed GUID so the host can create the class and talk to it through
    /// INodeStressAppModule. A different GUID would no longer match the registered class
    /// identifier.
    /// </summary>
    [Guid("BA49A0B5-9E45-4da3-A70D-DED177CD2F58")]
    [ComVisible(true)]
    public class SingleSideEndPlateDesign : INodeStressAppModule
    {
        /// <summary>
        /// Unit-aware formatter reached through GenericString. It stays null until CheckJoint
        /// creates it, so GenericString.Format must not be used before that point.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString ;
        /// <summary>
        /// Joint supplied by the host. Every calculation casts InputObjects[0] to the main
        /// (supporting) beam and InputObjects[1] to the secondary beam, so the joint must be set
        /// before any check or page method runs.
        /// </summary>
        private StressModuleJoint m_joint;

        #region INodeStressAppModule Members

        public StressModuleJoint Joint
        {
            set
            {
                m_joint = value;
            }

            get
            {
                return m_joint;
            }
        }
        /// <summary>
        /// Fixed display name that the host shows for this module.
        /// </summary>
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
        /// Always reports that the design engine can run. No condition is tested.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is reported as unavailable by GetProcessingModes, so this only returns the
        /// not-checked status.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.jntNotChecked;
        }
        /// <summary>
        /// Releases the two dialogs created by GetUserPages and GetUserSettingsPages. Each field is
        /// nulled after Dispose, so a second call does nothing instead of disposing the same dialog
        /// twice.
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
        /// Counterpart of GetUserTorsorsPage. Disposes the simple torsors dialog and clears the
        /// field, so calling it again is harmless.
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
        /// Writes the licensing feature name into the ref argument and always reports success.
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
        /// Builds the report path from the host's module output file name. For the quick report it
        /// returns the same ".txt" path that CheckJoint writes. Otherwise it reads the stored
        /// ReportFormat again, falling back to the global default, and also updates
        /// m_DetailedReportFormat. A stored RTF value gives ".rtf"; any other value gives ".html".
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }
            else
            {
                // The module-specific value comes back as an object and is cast to int. The global
                // JointDesignReportFormat default is used when the joint has no stored value.
                int reportFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                if (reportFormat == (int)eDetailedReportFormat.RTF)
                {
                    m_DetailedReportFormat = eDetailedReportFormat.RTF;
                    return m_joint.GetModuleOutputFileName(this) + ".rtf";
                }
                m_DetailedReportFormat = eDetailedReportFormat.HTML;
                return m_joint.GetModuleOutputFileName(this) + ".html";
            }
        }

        /// <summary>
        /// Only checking and loading-case use are offered. This matches PresizeJoint, ImportJoint
        /// and ExportJoint, which all just return the not-checked status.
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
        /// Creates the torsors dialog and hands the host a rule page that points at the dialog's
        /// window handle. The dialog is kept in a field, not a local, because the host uses the
        /// window until FreeUserPages disposes it.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // Fill the first dialog with torsors table 
            // The dialg is always created even when only default settings are required
            m_pTorsorsPage = new TorsorsDlg(false);
            m_pTorsorsPage.setJoint(this);
            // Add it also to the pages to be show
            RulePage pPage = m_joint.CreateRulePage();
            pPage.title = 88136;
            // The host embeds the page by window handle, so reading Handle here also forces the
            // dialog's window to be created.
            pPage.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(pPage);
        }

        /// <summary>
        /// Builds the settings property page the same way as GetUserPages. The same resource number
        /// is used for the sheet prompt and the page title. FreeUserPages disposes the dialog.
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
        /// Unlike the other page methods, this fills the host's existing page object instead of
        /// adding a new one. Only the window handle is set.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.jntNotChecked;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.jntNotChecked;
        }

        /// <summary>
        /// Main check routine. It fills the report with connection data, forces, description and
        /// pictures, prepares the shared geometry, then runs every check for each loading case. It
        /// combines their statuses, adds capacities, weld sizes and the conclusion, and writes a
        /// text report plus an RTF or HTML detailed report. The result is jntNotChecked unless the
        /// joint has exactly two input objects.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus eStatus = eJointStatus.jntNotChecked;

            // Everything below indexes InputObjects[0] and InputObjects[1] and treats them as two
            // beams, so any other count skips the design.
            if (m_joint.InputObjects.Count != 2)
            {
                // No design here
                return eStatus;
            }
            // The status starts at jntOK and each check result is combined with a bitwise OR, so a
            // problem flag set by any check in any loading case stays set in the final status.
            eStatus = eJointStatus.jntOK;
            // First create the base class report
            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["SingleSideEndPlate_ReportTitle"];
            bool bShowCaseName;
            // Must run before anything that reads forces, case names, materials, the design
            // system, or the secondary beam height and width. It also sets m_DetailedReportFormat,
            // which decides the picture format below and the detailed report type at the end.
            setDefaultValues(true, out bShowCaseName);
            // Created here because GenericString.Format inside the loading-case loop reads this
            // formatter.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units)) ;
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["SingleSideEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Add the generic connection data
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString,
                new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });
            // Add torsors values at edges
            EC3Utils.addForcesAtEdges();
            // Add forces results
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);

            // Add joint description
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);

            // Add joint detail pictures
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3SingleSideEndPlate_NSAModule");

            #region Prepare data
            // JointFillerData is a struct, so readFillerData takes it by ref to fill the caller's
            // copy. The check methods later get their own copies by value.
            JointFillerData fillerData = new JointFillerData();
            // Read filler data
            readFillerData(ref fillerData);

            // Compute the cope data
            computeCopeData(fillerData);

            // getBoltPattern also sets m_dfPlateHeight, m_dfPlateWidth, m_dTopSecOff and
            // m_dBottomSecOff. The weld, plate and bolt checks read these values.
            RectangularBoltPattern BoltPattern;
            getBoltPattern(fillerData, out BoltPattern);
            // The vertical offsets are increased by the cope depths after the pattern is built.
            // For example, a top offset of 30 with a 40 top cope becomes 70 for checkBolts and
            // checkBeam. computeCopeData must therefore run first so the depths are final.
            m_dTopSecOff += m_dfTopCopeDepth;
            m_dBottomSecOff += m_dfBottomCopeDepth;
            #endregion

            // One pass per loading case. i indexes the parallel force arrays (m_dfN, m_dfV and
            // their projections) that setDefaultValues sized from m_sCaseName.
            for (int i = 0; i < m_sCaseName.Length; ++i)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                // The bolt check is skipped when the pattern has no rows or no columns. The plate,
                // beam, weld and cope checks still run in that case.
                if (BoltPattern.nh > 0 && BoltPattern.nv > 0)
                {
                    eStatus |= checkBolts(Report, BoltPattern, fillerData, i);
                }
                eStatus |= checkPlate(Report, BoltPattern, fillerData, i);
                eStatus |= checkBeam(Report, BoltPattern, fillerData, i);
                eStatus |= checkWeldOnSecondaryBeam(Report, BoltPattern, fillerData, i);
                eStatus |= checkCopedBeamStrength(Report, fillerData, i);
            }

            // Write parameters from Report that are to be considered 
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);

            // Add the welds description and create the weld schematics
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            // Add Conclusions
            EC3Utils.addConclusion(Report, eStatus);

            // Create the complete report
            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            #region Prepare for writing the report

            // Both text variants go to the same ".txt" file, which is the path
            // GetLastReportFilename returns for the quick report.
            if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
            {
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            else
            {
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            }
            // Add the detailed report
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
            {
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            }
            else
            {
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            }
            #endregion

            return eStatus;
        }

        #endregion
        private int m_nRecalculateSimpleMaxTorsor;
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
        #region Private data members
        /// <summary>
        /// Adds the report subsections naming the main beam and the secondary beam, each with
        /// profile run name, identifier and material. The materials come from setDefaultValues, so
        /// that method must have run first.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units)); 
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["SingleSideEndPlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
            String ProfName = "";
            String ID = "";
            // Calculate joint design Name
            ID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            ProfName = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname(); 
            Report.AddSubSection(GenericString.Format(Prompts.Instance["MainBeam"], ProfName, ID,  m_MainBeamMaterial.MaterialRunName));
            ID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[1]);
            ProfName = ((IBeam)m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["SecondaryBeam"], ProfName, ID, m_SecBeamMaterial.MaterialRunName));
        }
        /// <summary>
        /// Secondary beam height and width measured at the cut end by the shortening helpers. They
        /// can differ from the nominal profile values when the beam is rotated or sloped.
        /// </summary>
        private double m_dSecBeamHeight;
        private double m_dSecBeamWidth;
        private double m_dSecBeamFlangeThick;
        private double m_dSecBeamWebThick;
        /// <summary>
        /// The plate material comes from the created Endplate object when checking, otherwise from
        /// the default plate material. The two beam materials come from the input objects. All
        /// three are set in setDefaultValues.
        /// </summary>
        private Material m_PlateMaterial;
        private Material m_MainBeamMaterial;
        private Material m_SecBeamMaterial;

        /// <summary>
        /// These defaults are overwritten in setDefaultValues from the joint's stored module data
        /// before any check reads them.
        /// </summary>
        private DesignSystem m_DesignSystem = DesignSystem.Metric;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;
        private eBoltThreadCondition m_BoltThreadCondition = eBoltThreadCondition.Threaded;
        private eDetailedReportFormat m_DetailedReportFormat = eDetailedReportFormat.RTF;
        private eTextReportFormat m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
        private eStandardEN m_StandardEN = eStandardEN.EN_10025;
        private eDisplayOptions m_DisplayOptions = eDisplayOptions.DisplayAll ;

        /// <summary>
        /// Weld sizes listed in the report's weld table. Entries are added only during the first
        /// loading case so that each weld appears once.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness = new List<WeldInfo>();

        /// <summary>
        /// Single-element placeholders. setDefaultValues replaces them with arrays of one entry per
        /// loading case: moment, axial force and shear, plus case names.
        /// </summary>
        private double[] m_dfV = new double[1];
        private double[] m_dfN = new double[1];
        private double[] m_dfM = new double[1];
        private string[] m_sCaseName = new string[1];
        /// <summary>
        /// Axial and shear forces projected at the main beam by getCombinedForcesDataAtMain. The
        /// bolt, plate, beam and cope checks use these, while the weld check uses the unprojected
        /// m_dfN and m_dfV.
        /// </summary>
        private double[] m_dfV_proj = new double[1];
        private double[] m_dfN_proj = new double[1];
        /// <summary>
        /// Zeroes the geometry fields. CheckJoint sets their real values for each run.
        /// </summary>
        public SingleSideEndPlateDesign()
        {
            m_dSecBeamHeight = 0;
            m_dSecBeamWidth = 0;
            m_dfTopCopeLength = 0;
            m_dfTopCopeDepth = 0;
            m_dfBottomCopeLength = 0;
            m_dfBottomCopeDepth = 0;
            m_dfPlateHeight = 0;
            m_dfPlateWidth = 0;
            m_dSecBeamFlangeThick = 0;
            m_dSecBeamWebThick = 0;
            m_dTopSecOff = 0;
        }

        ~SingleSideEndPlateDesign()
        {
        }

        /// <summary>
        /// Checks the weld between the secondary beam and the plate. If any flange weld lengths
        /// exist, the web weld conditions are checked first. One flange weld description, the
        /// thinner one when both flanges are welded, is then checked for conditions and for formula
        /// 9 using web, top and bottom effective lengths. Otherwise only the web weld is checked
        /// with formula 1. Forces are used as magnitudes.
        /// </summary>
        eJointStatus checkWeldOnSecondaryBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            /************************************CHAPTER - STRENGTH OF THE WELD ON THE SECONDARY BEAM************************************/
            eJointStatus eStatus = eJointStatus.jntOK;

            List<double> dWeldLengthOnFlangeTop;
            List<double> dWeldLengthOnFlangeBottom;
            List<double> dWeldLengthOnWeb;

            // getWeldLengths depends on m_dfPlateHeight and the cope fields, so getBoltPattern and
            // computeCopeData must already have run.
            getWeldLengths(out dWeldLengthOnFlangeTop, out dWeldLengthOnFlangeBottom, out dWeldLengthOnWeb);

            Report.AddChapter(Prompts.Instance["JCheck_WeldVer"]);


            //Different thickness of welds on different components connected
            if (dWeldLengthOnFlangeTop.Count > 0 || dWeldLengthOnFlangeBottom.Count > 0)
            {
                // Weld on web
                double dMinimum_Weld_Length = WeldInfo.getMinimumWeldLength(dWeldLengthOnWeb, fillerData.dWeldThicknessWeb);
                // The web weld uses the web's minimum weld length for all three length arguments.
                WeldInfo weldInfoWeb = new WeldInfo(2, fillerData.dWeldThicknessWeb, dMinimum_Weld_Length, dMinimum_Weld_Length, dMinimum_Weld_Length,
                    m_SecBeamMaterial, m_PlateMaterial);

                WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoWeb);
                Report.AddSection(Prompts.Instance["JCheckWeld_ConditionsWeb"]);
                // Assigned rather than OR-ed because this is the first status of this chapter.
                // Later checks in the branch OR into it.
                eStatus = WeldCheck.CheckConditions();

                // Recorded only for the first loading case, so the weld thickness table has no
                // repeats across cases.
                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(14), Thickness = fillerData.dWeldThicknessWeb });
                }
                // Weld on flange bottom
                WeldInfo weldInfoFlangeBottom = new WeldInfo(1, fillerData.dWeldThicknessFlangeBottom,
                    WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeBottom, fillerData.dWeldThicknessFlangeBottom),
                    WeldInfo.getMinimumWeldLength(dWeldLengthOnFlangeBottom, fillerData.dWeldThicknessFlangeBottom),
                    WeldInfo.getMaximumWeldLength(dWeldLengthOnFlangeBottom, fillerData.dWeldThicknessFlangeBottom),
                    m_SecBeamMaterial, m_PlateMaterial);

                // Weld on flange top
                WeldInfo weldInfoFlangeTop = new WeldInfo(1, fillerData.dWeldThicknessFlangeTop,
                    WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeTop, fillerData.dWeldThicknessFlangeTop),
                    WeldInfo.getMinimumWeldLength(dWeldLengthOnFlangeTop, fillerData.dWeldThicknessFlangeTop),
                    WeldInfo.getMaximumWeldLength(dWeldLengthOnFlangeTop, fillerData.dWeldThicknessFlangeTop),
                    m_SecBeamMaterial, m_PlateMaterial);

                // When both flanges are welded, the description with the smaller thickness is
                // checked. For example, top 4 and bottom 5 checks the top weld. Equal thicknesses
                // check the bottom weld.
                if (dWeldLengthOnFlangeTop.Count > 0 && dWeldLengthOnFlangeBottom.Count > 0)
                {
                    if (weldInfoFlangeBottom.Thickness > weldInfoFlangeTop.Thickness)
                    {
                        WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoFlangeTop);
                    }
                    else
                    {
                        WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoFlangeBottom);
                    }
                }
                else
                    if (dWeldLengthOnFlangeTop.Count > 0 && dWeldLengthOnFlangeBottom.Count == 0)
                    {
                        WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoFlangeTop);
                    }
                    else
                    {
                        WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoFlangeBottom);
                    }

                Report.AddSection(Prompts.Instance["JCheckWeld_ConditionsFlange"]);
                eStatus |= WeldCheck.CheckConditions();

                //Check that the strength of each weld is enough, using the simplified method
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                // Formula 9 combines the axial and shear magnitudes with the effective lengths and
                // thicknesses of the web weld and both flange welds. A flange that has no weld
                // passes the effective length computed from its empty list.
                eStatus |= WeldCheck.CheckWeldFormula9(Math.Abs(m_dfN[nTorsorsIndex]),
                    Math.Abs(m_dfV[nTorsorsIndex]),
                    WeldInfo.getEfectiveWeldLength(dWeldLengthOnWeb, fillerData.dWeldThicknessWeb),
                    WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeTop, fillerData.dWeldThicknessFlangeTop),
                    WeldInfo.getEfectiveWeldLength(dWeldLengthOnFlangeBottom, fillerData.dWeldThicknessFlangeBottom),
                    fillerData.dWeldThicknessWeb, fillerData.dWeldThicknessFlangeTop, fillerData.dWeldThicknessFlangeBottom);
                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(18), Thickness = fillerData.dWeldThicknessFlangeBottom });
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(17), Thickness = fillerData.dWeldThicknessFlangeTop });
                }
            }
            else
            {
                // Weld on web
                double dMinimum_Weld_Length = WeldInfo.getMinimumWeldLength(dWeldLengthOnWeb, fillerData.dWeldThicknessWeb);
                // No flange weld lengths: only the web welds carry the load, so only the web
                // description is built and checked.
                WeldInfo weldInfoWeb = new WeldInfo(2, fillerData.dWeldThicknessWeb, dMinimum_Weld_Length, dMinimum_Weld_Length, dMinimum_Weld_Length,
                    m_SecBeamMaterial, m_PlateMaterial);
                WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoWeb);
                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                eStatus = WeldCheck.CheckConditions();

                //Check that the strength of the web weld is enough, using the simplified method
                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                // Formula 1 takes only the axial and shear magnitudes. The web weld geometry comes
                // from weldInfoWeb given to the constructor.
                eStatus |= WeldCheck.CheckWeldFormula1(Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(14), Thickness = fillerData.dWeldThicknessWeb });
                }
            }
            return eStatus;
        }

        /// <summary>
        /// Checks the bolts through two plies: the end plate (its thickness and plate material Fu)
        /// and the main beam part (web or flange thickness and main beam Fu). Vertical and
        /// horizontal edge offsets and slot settings are set first. The shear check always runs;
        /// the shear-and-tension interaction runs only for positive projected axial force.
        /// </summary>
        eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            /************************************CHAPTER - STRENGTH OF THE BOLTS************************************/
            eJointStatus eStatus = eJointStatus.jntOK;

            double[] dfPlateTck = new double[2];
            double[] dfPlateFu = new double[2];

            //The column situation will be used when using the Faella method
            bool bColumnsituation;

            double dDistPlFromUpperFl = 0;
            double dDistPlFromLowerFl = 0;

            #region Columns situation check
            IBeam mainBeam = ((IBeam)((IBeam)this.m_joint.InputObjects[0]));
            IBeam secondaryBeam = ((IBeam)((IBeam)this.m_joint.InputObjects[1]));

            bool mainBeamRot;
            // isMainBeamRotated is called once in each direction to get the rotation state of both
            // beams. These flags pick the column situation, the ply thickness and the beam
            // dimension used as height.
            Utils.isMainBeamRotated(mainBeam, secondaryBeam, out mainBeamRot, true);
            bool secondaryBeamRot;
            Utils.isMainBeamRotated(secondaryBeam, mainBeam, out secondaryBeamRot, true);

            // The column situation is the opposite of the main beam rotation flag.
            if (mainBeamRot == true)
            {
                bColumnsituation = false;
            }
            else
            {
                bColumnsituation = true;
            }

            // Height of the main beam across the plate. This is H, but B when the secondary beam
            // is not rotated relative to the main beam.
            double beamHeight = (double)mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdH);

            if (secondaryBeamRot == false)
            {
                beamHeight = (double)mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdB);
            }

            //Calculate the distance of the first bolts from the upper flange of the main beam
            Utils.getDistPlFromUpperFl_SSEndPLate(this.m_joint, (IStraightBeam)mainBeam, (IStraightBeam)secondaryBeam, ref dDistPlFromUpperFl);

            // The top-to-top offset between the beams is added, so the distance is measured from
            // the main beam's upper edge.
            double dOffsetDistBtwSecBeamTopAndMainBeamTop = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop(mainBeam, secondaryBeam, 10);
            dDistPlFromUpperFl += dOffsetDistBtwSecBeamTopAndMainBeamTop;

            // Remaining main beam depth below the plate. For example, a height of 300, an upper
            // distance of 50 and a plate height of 150 leave 100. This relies on m_dfPlateHeight
            // from getBoltPattern.
            dDistPlFromLowerFl = beamHeight - dDistPlFromUpperFl - m_dfPlateHeight;

            #endregion

            double dLeftOffset;
            double dRightOffset;
            // Passing true also applies the main-beam twist and intersection correction inside
            // getHorizontalOffset.
            getHorizontalOffset(fillerData, BoltPattern, out dLeftOffset, out dRightOffset, true);


            dfPlateTck[0] = fillerData.dPlateThickness;

            // The second ply is the main beam web when the main beam is rotated and its flange
            // otherwise.
            if (mainBeamRot == true)
            {
                dfPlateTck[1] = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            }
            else
            {
                dfPlateTck[1] = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.epcdFlangeThickness);
            }
            dfPlateFu[0] = m_PlateMaterial.Fu;
            dfPlateFu[1] = m_MainBeamMaterial.Fu;

            #region Bolt strength check
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dfPlateTck, dfPlateFu);
            BoltCheck.ColumnSituation = bColumnsituation;

            // Index 0 of each offset array is set to 0. Index 1 holds the main beam side and index
            // 2 holds the secondary beam side offsets, which already include the cope depths added
            // in CheckJoint.
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            BoltCheck.BoltVerticalTopOffset[1] = dDistPlFromUpperFl;
            BoltCheck.BoltVerticalTopOffset[2] = m_dTopSecOff;

            BoltCheck.BoltVerticalBottomOffset[0] = 0;
            BoltCheck.BoltVerticalBottomOffset[1] = dDistPlFromLowerFl;
            BoltCheck.BoltVerticalBottomOffset[2] = m_dBottomSecOff;

            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = dLeftOffset;

            BoltCheck.BoltHorizontalRightOffset[0] = 0;
            BoltCheck.BoltHorizontalRightOffset[1] = dRightOffset;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;

            BoltCheck.NumberOfIdenticalConnObjs = 1;

            // nSlottedPart 1 or 3 marks the non-main holes as slotted, and 2 or 3 marks the main
            // beam holes, so 3 sets both. getBoltPattern uses the same mapping for hole indices 0
            // and 1.
            if (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)
            {
                BoltCheck.SlottedHoles = 2;
                BoltCheck.SlottedDirection = fillerData.nSlotDirection;
            }
            else
            {
                BoltCheck.SlottedHoles = 0;
                BoltCheck.SlottedDirection = 0;
            }

            if (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)
            {
                BoltCheck.SlottedHolesOnMain = 1;
                BoltCheck.SlottedDirectionOnMain = fillerData.nSlotDirection;
            }
            else
            {
                BoltCheck.SlottedHolesOnMain = 0;
                BoltCheck.SlottedDirectionOnMain = 0;
            }
            BoltCheck.BoltCheckingOnMain = true;

            BoltCheck.SecBeamFlange = m_dSecBeamFlangeThick;
            BoltCheck.BeamWebThickness = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            BoltCheck.StandardEN = m_StandardEN;

            // Check returns 0 on success. Any other value becomes jntProblem.
            eStatus = (BoltCheck.Check(0, m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == 0) ? eJointStatus.jntOK : eJointStatus.jntProblem;

            // The combined shear-and-tension check runs only for positive projected axial force.
            // Zero or negative values skip it.
            if (m_dfN_proj[nTorsorsIndex] > 0)
            {
                eStatus |= (BoltCheck.BoltShearAndTensionVerification(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], 0) == 0) ? eJointStatus.jntOK : eJointStatus.jntProblem;
            }
            #endregion

            return eStatus;
        }

        /// <summary>
        /// Checks the end plate in shear over the full plate height from getBoltPattern and the
        /// plate thickness, using the projected shear magnitude for this loading case.
        /// </summary>
        eJointStatus checkPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            /************************************CHAPTER - STRENGTH OF THE PLATE************************************/
            eJointStatus eStatus;

            ShearVerification ShearCheck = new ShearVerification(EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_dfPlateHeight, fillerData.dPlateThickness, m_PlateMaterial);
            ShearCheck.NumberOfIdenticalConnObjs = 1;
            ShearCheck.ShearCheckingOnMain = true;

            eStatus = (ShearCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0) ? eJointStatus.jntOK : eJointStatus.jntProblem;

            return eStatus;

        }

        /// <summary>
        /// Checks the secondary beam's web near the plate using its web thickness, the cut-end
        /// height from the shortening helper, and profile data. TopOffset already includes the top
        /// cope depth. The left offset is the negative plate clearance.
        /// </summary>
        eJointStatus checkBeam(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
        {
            /************************************CHAPTER - STRENGTH OF THE BEAM************************************/
            eJointStatus eStatus;
            double dbeamWebThickness = ((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            BeamStrengthCheck BeamCheck = new BeamStrengthCheck(
                EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                m_dSecBeamHeight, dbeamWebThickness, new ProfileData(((IBeam)this.m_joint.InputObjects[1])));
            BeamCheck.TopOffset = m_dTopSecOff;
            BeamCheck.LeftOffset = -fillerData.dPlateClearance;
            BeamCheck.PositiveSignOfV = false;

            eStatus = (BeamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0) ? eJointStatus.jntOK : eJointStatus.jntProblem;

            return eStatus;
        }

        /// <summary>
        /// Checks the secondary beam where it is coped. Cope types above 1 zero their sizes first.
        /// The check runs only when at least one cope has positive depth and length (non-zero
        /// within Utils.Equals). Otherwise it returns jntOK and adds nothing to the report.
        /// </summary>
        eJointStatus checkCopedBeamStrength(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            /************************************CHAPTER - COPED BEAM STRENGTH************************************/
            eJointStatus eStatus;

            if (fillerData.nTopCope > 1)
            {
                m_dfTopCopeDepth = 0;
                m_dfTopCopeLength = 0;
            }

            if (fillerData.nBottomCope > 1)
            {
                m_dfBottomCopeDepth = 0;
                m_dfBottomCopeLength = 0;
            }

            if ((fillerData.nTopCope <= 1 && m_dfTopCopeDepth >= 0 && !Utils.Equals(m_dfTopCopeDepth, 0) && m_dfTopCopeLength >= 0 && !Utils.Equals(m_dfTopCopeLength, 0))
                || (fillerData.nBottomCope <= 1 && m_dfBottomCopeDepth >= 0 && !Utils.Equals(m_dfBottomCopeDepth, 0) && m_dfBottomCopeLength >= 0 && !Utils.Equals(m_dfBottomCopeLength, 0)))
            {
                // Built from InputObjects[1], which is the secondary beam, even though the
                // variable name suggests the main beam.
                ProfileData mainBeamProfileData = new ProfileData(((IBeam)this.m_joint.InputObjects[1]));
                // The last argument is the plate setback, clearance plus plate thickness, the same
                // value computeCopeData uses.
                CopedBeamStrengthCheck CopedBeamCheck = new CopedBeamStrengthCheck(
                    EC3Joints.SingleSideEndPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, mainBeamProfileData, m_SecBeamMaterial,
                    m_dfTopCopeLength, m_dfTopCopeDepth, m_dfBottomCopeLength, m_dfBottomCopeDepth, fillerData.dPlateClearance + fillerData.dPlateThickness);
                // The plastic section modulus of the secondary beam is reduced by both cope
                // depths. A cope that has been zeroed contributes no reduction.
                CopedBeamCheck.PlasticSectionModulus = Utils.getSectionPlasticModulus((IBeam)this.m_joint.InputObjects[1], m_dfTopCopeDepth, m_dfBottomCopeDepth);

                eStatus = (CopedBeamCheck.Check(Math.Abs(m_dfV_proj[nTorsorsIndex])) == 0) ? eJointStatus.jntOK : eJointStatus.jntProblem;
            }
            else
            {
                // No cope provided
                return eJointStatus.jntOK;
            }

            return eStatus;

        }

        /// <summary>
        /// Shared geometry. computeCopeData writes the cope sizes and getBoltPattern writes the
        /// plate size and vertical offsets. CheckJoint then adds the cope depths to the offsets,
        /// and checkCopedBeamStrength may zero the cope sizes again.
        /// </summary>
        double m_dfTopCopeLength;
        double m_dfTopCopeDepth;
        double m_dfBottomCopeLength;
        double m_dfBottomCopeDepth;
        double m_dfPlateHeight;
        double m_dfPlateWidth;
        double m_dTopSecOff;
        double m_dBottomSecOff;

        /// <summary>
        /// Computes how far the bolt group sits from each side of the secondary beam. It starts
        /// from the column distances, shifts by the user's offset from center, and for the main
        /// beam corrects for twist using intersections of the plate side direction with the two
        /// beam solids. If the solid intersection fails, points built from the profile are used
        /// instead.
        /// </summary>
        void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, bool bOnMainBeam)
        {
            dLeftOffset = 0;
            dRightOffset = 0;

            #region calculate offset between CS2Y and W Plate edge
            //calculate the distances between the column boccels and the middle of the investigated beam
            double dWidthBetwEdges = 0;
            double dWidthBetwIntersections = 0;
            for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
            {
                dWidthBetwEdges += BoltPattern.IntermedDistCols[i];
            }

            // The sum minus the first and last entries leaves the span between the outer bolt
            // columns. For example, columns [40, 100, 40] give a sum of 180 and a span of 100.
            // With a secondary beam width of 200, both offsets are 100 - (40 + 50) = 10.
            double dTotalPlateWidth = dWidthBetwEdges - BoltPattern.IntermedDistCols[0] - BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1];
            dLeftOffset = m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[0] + dTotalPlateWidth / 2);
            dRightOffset = m_dSecBeamWidth / 2 - (BoltPattern.IntermedDistCols[BoltPattern.IntermedDistCols.Length - 1] + dTotalPlateWidth / 2);
            #endregion

            #region check for offesets from center
            // A positive center offset moves the group toward the right side: the left offset
            // shrinks and the right offset grows by the same amount.
            dLeftOffset -= fillerData.dOffsetFromCenter;
            dRightOffset += fillerData.dOffsetFromCenter;
            #endregion
            #region check if there exists a main beam twist and update the distances between the bolts and the middle of the beam
            if (bOnMainBeam)
            {
                IBeam mainBeam = ((IBeam)this.m_joint.InputObjects[0]);
                IBeam secBeam = ((IBeam)this.m_joint.InputObjects[1]);

                IVector3d vPlTopDir, vPlSide, vPlNorm;
                getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSide);

                #region calculate the offset if the main beam is twisted
                // The line along the plate side direction through the main beam middle is used to
                // measure the main beam's extent across the plate.
                ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                IPoint3dArray intersectionPts = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
                try
                {
                    IAstModeler mainBeamModeler = mainBeam.getAstModeler(eBodyContext.ebcSolid);

                    ln.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vPlSide);
                    intersectionPts = mainBeamModeler.intersectWithLine(ln);
                }
                catch (Exception)
                {
                    // Fallback when the solid intersection throws. It projects the three main beam
                    // axes onto the plate plane, picks the axis closest in angle to the side
                    // direction, and builds two points half the matching profile dimension either
                    // side of the middle. If the X axis is chosen, the start and end points are
                    // used instead.
                    IVector3d vMainbeamXDir = ((IBeam)this.m_joint.InputObjects[0]).PhysicalCSMid.XAxis;
                    IVector3d vMainbeamYDir = ((IBeam)this.m_joint.InputObjects[0]).PhysicalCSMid.YAxis;
                    IVector3d vMainbeamZDir = ((IBeam)this.m_joint.InputObjects[0]).PhysicalCSMid.ZAxis;
                    IPlane platePlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                    platePlane.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, vPlNorm);

                    vMainbeamXDir.Project(platePlane);
                    vMainbeamYDir.Project(platePlane);
                    vMainbeamZDir.Project(platePlane);

                    double dAngleX = vMainbeamXDir.GetAngle(vPlSide);
                    double dAngleY = vMainbeamYDir.GetAngle(vPlSide);
                    double dAngleZ = vMainbeamZDir.GetAngle(vPlSide);

                    // An angle of about π means the axis is antiparallel to the side direction.
                    // Subtracting π makes it count as aligned, for example 3.14159 becomes almost
                    // 0.
                    if (Math.Abs(dAngleX - Math.PI) < 0.0001)
                    {
                        dAngleX -= Math.PI;
                    }

                    if (Math.Abs(dAngleY - Math.PI) < 0.0001)
                    {
                        dAngleY -= Math.PI;
                    }

                    if (Math.Abs(dAngleZ - Math.PI) < 0.0001)
                    {
                        dAngleZ -= Math.PI;
                    }

                    double dMinAngle = Math.Min(dAngleX, Math.Min(dAngleY, dAngleZ));

                    IVector3d offsetVector = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                    double dOffsetHeight = 0;
                    bool bProfileIsHollow = true;

                    //Make sure that there is a difference between the x axis
                    if (Math.Abs(dMinAngle - dAngleX) < 1e-6 && vMainbeamXDir.Length > 1e-6)
                    {
                        // The beam axis itself lies across the plate, so its end points give the
                        // extent and no half-profile offset is needed.
                        intersectionPts.Add(mainBeam.StartPoint);
                        intersectionPts.Add(mainBeam.EndPoint);
                        bProfileIsHollow = false;
                    }
                    else if (Math.Abs(dMinAngle - dAngleZ) < 1e-6 && vMainbeamZDir.Length > 1e-6)
                    {
                        offsetVector = mainBeam.PhysicalCSMid.ZAxis;
                        dOffsetHeight = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdH);
                    }
                    else
                    {
                        offsetVector = mainBeam.PhysicalCSMid.YAxis;
                        dOffsetHeight = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdB);
                    }

                    // Each point is half the chosen dimension from the middle. The vector is
                    // normalized again before the negative scaling so both sides get the same
                    // length, for example +150 and -150 for a depth of 300.
                    if (bProfileIsHollow)
                    {
                        //Calculate the offset in the beam
                        IPoint3d offsetTopPoint = mainBeam.PhysicalCSMid.Origin;
                        IPoint3d offsetBottomPoint = mainBeam.PhysicalCSMid.Origin;
                        offsetVector.Normalize();
                        offsetVector.Multiply(dOffsetHeight / 2);

                        offsetTopPoint.Add(offsetVector);
                        offsetVector.Normalize();
                        offsetVector.Multiply(-dOffsetHeight / 2);

                        offsetBottomPoint.Add(offsetVector);

                        intersectionPts.Add(offsetTopPoint);
                        intersectionPts.Add(offsetBottomPoint);

                    }
                }

                // Signed position of the secondary beam's first point along the side direction,
                // measured from the first main beam point. It stays 0 if nothing intersects.
                double dCoordInsideSecBeam = 0;

                // If there is an intersection between the main beam and the plate than
                // sort the arrays to determine his x, y and z coordinates

                if (intersectionPts.Count > 0)
                {
                    // After sorting along the side direction, the first and last points bound the
                    // main beam, and their distance is its width across the plate.
                    Utils.SortPoints(ref intersectionPts, vPlSide);
                    IPoint3d firstMainBeamPt = intersectionPts[0];
                    dWidthBetwIntersections = firstMainBeamPt.DistanceTo(intersectionPts[intersectionPts.Count - 1]);
                    #region intersect with the ln the second beam too. The point between the 2 intersection selects
                    //the offset relativ to the fist beam

                    try
                    {
                        //Project all the points from the beam to the first beam web for future reference
                        ln.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, vPlSide);
                        IAstModeler secondBeamModeler = secBeam.getAstModeler(eBodyContext.ebcSolid);
                        intersectionPts = secondBeamModeler.intersectWithLine(ln);
                    }
                    catch (Exception)
                    {
                        //There is no intersection between the plate vector and the secondary beam
                        intersectionPts.Clear();

                        // Fallback for the secondary beam. It uses points half the profile's B
                        // dimension either side of its middle along its Y axis.
                        IVector3d axisDir = secBeam.PhysicalCSMid.YAxis;
                        double dOffsetHeight = secBeam.getProfType().getGeometricalData(eProfCommonData.epcdB);

                        //Calculate the offset in the beam
                        IPoint3d offsetTopPoint = secBeam.PhysicalCSMid.Origin;
                        IPoint3d offsetBottomPoint = secBeam.PhysicalCSMid.Origin;
                        axisDir.Normalize();
                        axisDir.Multiply(dOffsetHeight / 2);

                        offsetTopPoint.Add(axisDir);
                        axisDir.Normalize();
                        axisDir.Multiply(-dOffsetHeight / 2);

                        offsetBottomPoint.Add(axisDir);

                        intersectionPts.Add(offsetTopPoint);
                        intersectionPts.Add(offsetBottomPoint);
                    }

                    // The first secondary point is projected onto a plane through the first main
                    // beam point, first along the secondary beam axis and then along the plate top
                    // direction. What remains is its distance along the side direction.
                    if (intersectionPts.Count > 0)
                    {
                        Utils.SortPoints(ref intersectionPts, vPlSide);

                        IPoint3d tempPoint = intersectionPts[0];

                        IPlane projectPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                        projectPlane.CreateFromPointAndNormal(firstMainBeamPt, vPlNorm);
                        tempPoint.Project(projectPlane, ((IBeam)this.m_joint.InputObjects[1]).PhysicalCSMid.XAxis);
                        projectPlane.CreateFromPointAndNormal(firstMainBeamPt, vPlTopDir);
                        tempPoint.Project(projectPlane, vPlTopDir);

                        dCoordInsideSecBeam = firstMainBeamPt.DistanceTo(tempPoint);
                        // If the secondary point is the higher of the two along the side
                        // direction, the coordinate is negated, so the sign shows which side of
                        // the main beam edge it lies on.
                        Utils.getHighestPt(firstMainBeamPt, tempPoint, vPlSide, out IPoint3d firstIntPt);

                        if (Utils.Equals(firstIntPt.x, tempPoint.x) && Utils.Equals(firstIntPt.y, tempPoint.y) && Utils.Equals(firstIntPt.z, tempPoint.z))
                        {
                            dCoordInsideSecBeam *= -1;
                        }
                    }
                    #endregion
                }
                #endregion

                #region Calculate the offsets of the bolts and the entire group

                // For example, a main width of 300, a secondary width of 200 and a coordinate of
                // 40 add 40 to the left offset and 300 - 200 - 40 = 60 to the right offset.
                dLeftOffset += dCoordInsideSecBeam;

                double dTempValue = dWidthBetwIntersections - m_dSecBeamWidth - dCoordInsideSecBeam;
                dRightOffset += dTempValue;
                #endregion
            }
            #endregion        
        }

        /// <summary>
        /// Derives the final cope length and depth from the user values. Lengths are adjusted by
        /// their setting relative to the main beam width, web and plate setback. Depths are
        /// adjusted relative to the beam heights, but only when both beams are rotated. Unused
        /// copes are zeroed and negative results are clamped to zero. The results are written to
        /// the shared cope fields.
        /// </summary>
        void computeCopeData(JointFillerData fillerData)
        {
            IBeam mainBeam = (IBeam)this.m_joint.InputObjects[0];
            IBeam secondaryBeam = (IBeam)this.m_joint.InputObjects[1];

            //Make sure if H or W is the load direction
            double dMainBeamH = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdH);
            double dMainBeamW = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdB);
            double dMainBeamWebThickness = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            double dMainBeamFlangeThickness = mainBeam.getProfType().getGeometricalData(eProfCommonData.epcdFlangeThickness);

            double dSecondaryBeamH = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdH);
            double dSecondaryBeamFlangeThickness = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdFlangeThickness);
            double dSecondaryBeamR = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdR1);

            // Setback from the main beam: plate clearance plus plate thickness.
            double dPlateSetBack = fillerData.dPlateClearance + fillerData.dPlateThickness;

            m_dfTopCopeLength = fillerData.dTopCopeLength;
            m_dfTopCopeDepth = fillerData.dTopCopeDepth;
            m_dfBottomCopeLength = fillerData.dBottomCopeLength;
            m_dfBottomCopeDepth = fillerData.dBottomCopeDepth;

            #region Check if H or W is height and beam axes

            bool bMainBeamRotated;
            Utils.isMainBeamRotated(mainBeam, secondaryBeam, out bMainBeamRotated, true);
            bool bSecBeamRotated;
            Utils.isMainBeamRotated(secondaryBeam, mainBeam, out bSecBeamRotated, true);

            #endregion

            //Calculate the cope length for all 4 possibilities
            switch (fillerData.nTopCopeSetting4Length)
            {
                case 0:
                    //Nothing to do. The value is already set yet!
                    break;

                // Setting 1 adds the main beam's flange outstand minus the setback. For example, W
                // 200, web 10 and setback 15 add (200 - 10) / 2 - 15 = 80. Setting 0 keeps the
                // user value. Settings not listed leave it unchanged.
                case 1:
                    m_dfTopCopeLength += (dMainBeamW - dMainBeamWebThickness) / 2 - dPlateSetBack;
                    break;

                // Setting 2 removes half the main beam web plus the setback. With web 10 and
                // setback 15 that is 20.
                case 2:
                    m_dfTopCopeLength -= dMainBeamWebThickness / 2 + dPlateSetBack;
                    break;
            }
            //Calculate the cope length for all 4 possibilities
            switch (fillerData.nBottomCopeSetting4Length)
            {
                case 0:
                    //Nothing to do. The value is already set yet!
                    break;

                case 1:
                    m_dfBottomCopeLength += (dMainBeamW - dMainBeamWebThickness) / 2 - dPlateSetBack;
                    break;

                case 2:
                    m_dfBottomCopeLength -= dMainBeamWebThickness / 2 + dPlateSetBack;
                    break;
            }
            //end of calculate the cope length for all 4 possibilities

            #region Calculate the offset in y axis bottom of the main beam (section beam) is different than the bottom of the primary beam
            IVector3d vPlNorm, vPlSide, vPlTopDir;

            getPlateDirections(mainBeam, secondaryBeam, out vPlTopDir, out vPlNorm, out vPlSide);
            // Vertical offset between the two beams' middles along the plate top direction. It is
            // subtracted for the top depth and added for the bottom depth.
            double dVerticalDist = Utils.getVerticalMiddleOffset(mainBeam, secondaryBeam, vPlTopDir);
            #endregion

            // Depth settings apply only when both beams are rotated. Setting 0 adds -(Hmain -
            // Hsec) / 2 - offset, for example -(400 - 300) / 2 = -50 with no offset. Setting 1
            // also adds the main flange thickness, giving -35 with a 15 flange. Setting 3 replaces
            // the depth with the secondary flange plus root radius.
            if (bMainBeamRotated && bSecBeamRotated)
            {
                switch (fillerData.nTopCopeSetting4Depth)
                {
                    case 0:
                        m_dfTopCopeDepth += ((-(dMainBeamH - dSecondaryBeamH) / 2) - dVerticalDist);
                        break;

                    case 1:
                        m_dfTopCopeDepth += ((-(dMainBeamH - dSecondaryBeamH) / 2) + dMainBeamFlangeThickness - dVerticalDist);
                        break;

                    case 2:
                        break;

                    case 3:
                        m_dfTopCopeDepth = dSecondaryBeamFlangeThickness + dSecondaryBeamR;
                        break;
                }
            }
            // The same rules apply to the bottom cope, except the vertical middle offset is added
            // instead of subtracted.
            if (bMainBeamRotated && bSecBeamRotated)
            {
                switch (fillerData.nBottomCopeSetting4Depth)
                {
                    case 0:
                        m_dfBottomCopeDepth += (-(dMainBeamH - dSecondaryBeamH) / 2) + dVerticalDist;
                        break;

                    case 1:
                        m_dfBottomCopeDepth += ((-(dMainBeamH - dSecondaryBeamH) / 2) + dMainBeamFlangeThickness + dVerticalDist);
                        break;

                    case 2:
                        break;

                    case 3:
                        m_dfBottomCopeDepth = dSecondaryBeamFlangeThickness + dSecondaryBeamR;
                        break;
                }
            }
            //end of calculate the depth for all 4 possibilities

            if (!bMainBeamRotated || (bMainBeamRotated && !bSecBeamRotated))
            {
                //If there is no cope than reset the variables to avoid future errors
                if (fillerData.nTopCope == 0)
                {
                    // When the beams are not both rotated, a cope flag of 0 clears that cope
                    // entirely.
                    m_dfTopCopeLength = 0;
                    m_dfTopCopeDepth = 0;
                }
                if (fillerData.nBottomCope == 0)
                {
                    m_dfBottomCopeLength = 0;
                    m_dfBottomCopeDepth = 0;
                }
            }
            //Reset the cope information
            if (fillerData.nTopCope != 0 && fillerData.nTopCope != 1)
            {
                // Any cope flag other than 0 or 1 always clears that cope, whatever the rotation
                // state.
                m_dfTopCopeLength = 0;
                m_dfTopCopeDepth = 0;
            }
            if (fillerData.nBottomCope != 0 && fillerData.nBottomCope != 1)
            {
                m_dfBottomCopeLength = 0;
                m_dfBottomCopeDepth = 0;
            }

            // Clamping to zero makes a negative derived size count as no cope in the weld and
            // coped-beam checks, which test for positive values.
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
            //end of check cope restrictions
        }

        /// <summary>
        /// Returns the weld lengths along the secondary beam's web and flanges where it meets the
        /// plate. For I, U, T and C shapes, the web length depends on where the plate starts
        /// relative to the secondary flange, the plate height, the copes and root radii. Flange
        /// lists get two inner pieces and the full width. Other shapes use half the outer perimeter
        /// as the web length.
        /// </summary>
        void getWeldLengths(out List<double> dWeldLengthOnFlangeTop, out List<double> dWeldLengthOnFlangeBottom, out List<double> dWeldLengthOnWeb)
        {
            /// <summary>
            /// Return the length of welds on plate between secondary beam and main beam - the welds on web side 
            /// <param name="dFlangeLength">Return the length of welds on plate between main beam and flanges </param>
            /// </summary>

            dWeldLengthOnFlangeTop = new List<double>();
            dWeldLengthOnFlangeBottom = new List<double>();
            dWeldLengthOnWeb = new List<double>();

            double dLength = 0;
            double dOffsetFromMainBeamWeb = 0;
            IBeam mainBeam = ((IBeam)this.m_joint.InputObjects[0]);
            IBeam secondaryBeam = ((IBeam)this.m_joint.InputObjects[1]);

            bool mainBeamRot;
            Utils.isMainBeamRotated(mainBeam, secondaryBeam, out mainBeamRot, true);
            bool secondaryBeamRot;
            Utils.isMainBeamRotated(secondaryBeam, mainBeam, out secondaryBeamRot, true);

            //Calculate the distance of the primary beam edge of the beam from the weld on plate edge
            if (mainBeamRot == true &&
                secondaryBeamRot == true)
            {
                // The plate's offset below the beam edge is computed only when both beams are
                // rotated. Otherwise it stays 0.
                Utils.getDistPlFromUpperFl_SSEndPLate(m_joint, (IStraightBeam)mainBeam, (IStraightBeam)secondaryBeam, ref dOffsetFromMainBeamWeb);
            }

            //Check if there is a welding surface inside the beam
            double flangeThick = (double)((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdFlangeThickness);
            double webThick = (double)((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            double beamH = (double)((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdH);
            double beamW = (double)((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdB);
            double beamR = (double)((IBeam)this.m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.epcdR1);

            string beamType = Utils.getBeamType((IBeam)this.m_joint.InputObjects[1]);
            bool bWeldOnWebOutside = true;

            // For a T shape, decides whether the web-side weld surface lies outside. The line
            // along the beam's Z axis is intersected with the solid and the points are sorted both
            // by global Z and by the beam's Z. If both sorts start at the same point, the surface
            // is not outside. In the fallback, a beam Z axis more than 90° from global Z gives the
            // same result.
            if (beamType == "T")
            {
                DSCGEOMCOMLib.Vector3d vecZAxis = new DSCGEOMCOMLib.Vector3dClass();
                vecZAxis.Create(0, 0, 1);
                IVector3d SecZAxis = ((IBeam)this.m_joint.InputObjects[1]).PhysicalCSMid.ZAxis;
                try
                {
                    //Test if the Z axis of the beam intersects the beam edge
                    IAstModeler secondaryBeamModeler = ((IBeam)this.m_joint.InputObjects[1]).getAstModeler(eBodyContext.ebcSolid);
                    IPoint3d SecOrigin = ((IBeam)this.m_joint.InputObjects[1]).PhysicalCSMid.Origin;

                    ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    ln.CreateFromVectorAndPoint(SecOrigin, SecZAxis);

                    IPoint3dArray Pts2Sort1 = secondaryBeamModeler.intersectWithLine(ln);
                    Utils.SortPoints(ref Pts2Sort1, (IVector3d)vecZAxis);
                    if (Pts2Sort1.Count != 0)
                    {
                        IPoint3d firstPt1 = Pts2Sort1[0];

                        //Sort the points on the opposite direction
                        Utils.SortPoints(ref Pts2Sort1, SecZAxis);
                        IPoint3d firstPt2 = Pts2Sort1[0];
                        if (firstPt1.DistanceTo(firstPt2) < 1e-6)
                        {
                            bWeldOnWebOutside = false;
                        }
                    }

                }
                catch (Exception)
                {
                    if (SecZAxis.GetAngle((IVector3d)vecZAxis) > Math.PI / 2)
                    {
                        bWeldOnWebOutside = false;
                    }
                }
            }


            if (beamType == "I" || beamType == "U" || beamType == "T" || beamType == "C")
            {
                // In effect, this branch is taken when the plate starts above the secondary
                // flange's inner face: the offset is negative, about zero, or smaller than the
                // flange thickness.
                if (dOffsetFromMainBeamWeb < 0 || (dOffsetFromMainBeamWeb >= 0 && dOffsetFromMainBeamWeb < 1e-6) || (dOffsetFromMainBeamWeb > 0 && dOffsetFromMainBeamWeb < flangeThick))
                {
                    // The plate covers the whole web depth. The length is the beam height minus,
                    // at each end, either the cope depth or the flange (plus root radius when
                    // outside and not a T). For example, 300 - 25 - 25 = 250 with flange 10 and
                    // radius 15, and both flanges get weld pieces.
                    if (m_dfPlateHeight > beamH - flangeThick + Math.Abs(dOffsetFromMainBeamWeb))
                    {
                        dLength = beamH;
                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0)
                        {
                            dLength -= m_dfTopCopeDepth;
                        }
                        else
                        {
                            if (bWeldOnWebOutside != false && beamType != "T")
                            {
                                dLength -= flangeThick + beamR;
                            }
                            else
                            {
                                dLength -= flangeThick;
                            }
                        }

                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            dLength -= m_dfBottomCopeDepth;
                        }
                        else
                        {
                            if (bWeldOnWebOutside != false && beamType != "T")
                            {
                                dLength -= flangeThick + beamR;
                            }
                            else
                            {
                                dLength -= flangeThick;
                            }
                        }

                        // Plate on flanges inside - both sides
                        dWeldLengthOnFlangeTop.Add((beamW / 2) - (webThick / 2) - beamR);
                        dWeldLengthOnFlangeTop.Add((beamW / 2) - (webThick / 2) - beamR);
                        dWeldLengthOnFlangeTop.Add(beamW);

                        dWeldLengthOnFlangeBottom.Add((beamW / 2) - (webThick / 2) - beamR);
                        dWeldLengthOnFlangeBottom.Add((beamW / 2) - (webThick / 2) - beamR);
                        dWeldLengthOnFlangeBottom.Add(beamW);
                    }
                    else
                    {
                        // The plate ends inside the web depth. The length runs from the plate top
                        // to its bottom, less the flange if it sits inside the plate. For example,
                        // plate 150, offset 5 and flange 10 give 145.
                        if (beamType != "T" || (beamType == "T" && bWeldOnWebOutside != false))
                        {
                            dLength = m_dfPlateHeight + dOffsetFromMainBeamWeb - flangeThick;
                        }
                        else
                        {
                            dLength = m_dfPlateHeight + dOffsetFromMainBeamWeb;
                        }

                        // Check for top cope
                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0)
                        {
                            //Check if the cope depth is correcto to the flange thickness
                            if (beamType != "T" || (beamType == "T" && bWeldOnWebOutside != false))
                            {
                                // A top cope removes only its depth beyond the flange already
                                // deducted. For example, a cope of 40 with a flange of 10 removes
                                // 30.
                                dLength -= m_dfTopCopeDepth - flangeThick;
                            }
                            else
                            {
                                dLength -= m_dfTopCopeDepth;
                            }
                        }
                        else
                        {
                            //Check if the welding surface is on the outside of the beam

                            if (beamType != "T" || (beamType == "T" && bWeldOnWebOutside))
                            {
                                // Plate on flanges outside
                                dWeldLengthOnFlangeTop.Add((beamW / 2) - (webThick / 2) - beamR);
                                dWeldLengthOnFlangeTop.Add((beamW / 2) - (webThick / 2) - beamR);
                                dWeldLengthOnFlangeTop.Add(beamW);
                            }
                        }

                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            // With a bottom cope, the web length is capped at the beam height
                            // minus both cope depths.
                            double dCheckLength = beamH - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (dLength > dCheckLength)
                            {
                                dLength = dCheckLength;
                            }
                        }
                    }
                }
                else
                {
                    // Check for top cope
                    double dAvailableLength = 0;
                    // The plate starts below the flange. The available web depth runs from the
                    // plate top down to the bottom flange, or to the profile end for an inside T.
                    if (beamType != "T" || (beamType == "T" && bWeldOnWebOutside != false))
                    {
                        dAvailableLength += beamH - dOffsetFromMainBeamWeb - flangeThick;
                    }
                    else
                    {
                        dAvailableLength += beamH - dOffsetFromMainBeamWeb;
                    }

                    // The plate fits within the available depth, so it sets the length. Only the
                    // part of a top cope that reaches below the plate top is deducted.
                    if (m_dfPlateHeight <= dAvailableLength)
                    {
                        //Remaining plate height only
                        dLength = m_dfPlateHeight;
                        // Check for top cope
                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0 && m_dfTopCopeDepth > dOffsetFromMainBeamWeb)
                        {
                            //Reduce the weld length by the extra depth 
                            dLength -= (m_dfTopCopeDepth - dOffsetFromMainBeamWeb);
                        }
                        // Check for bottom cope
                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            // Because of the weld plate radius the plate will end when the bottom cope will end - close to the inner radius
                            double dCheckLength = beamH - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (dLength > dCheckLength)
                            {
                                dLength = dCheckLength;
                            }
                        }

                    }
                    else
                    {
                        //Remaining distance and also edge of the middle plate to the middle beam hole
                        dLength += dAvailableLength;
                        // Check for top cope
                        if (m_dfTopCopeDepth > 0 && m_dfTopCopeLength > 0 && m_dfTopCopeDepth > dOffsetFromMainBeamWeb)
                        {
                            dLength -= (m_dfTopCopeDepth - dOffsetFromMainBeamWeb);
                        }
                        // Check for bottom cope
                        if (m_dfBottomCopeDepth > 0 && m_dfBottomCopeLength > 0)
                        {
                            // Because of the weld plate radius the plate will end when the bottom cope will end 
                            // close to the inner radius and to the rest

                            double dCheckLength = beamH - m_dfTopCopeDepth - m_dfBottomCopeDepth;
                            if (dLength > dCheckLength)
                            {
                                dLength = dCheckLength;
                            }

                        }
                        else
                        {
                            // Plate on flanges outside
                            if (beamType != "T" || (beamType == "T" && bWeldOnWebOutside != false))
                            {
                                dWeldLengthOnFlangeBottom.Add((beamW / 2) - (webThick / 2) - beamR);
                                dWeldLengthOnFlangeBottom.Add((beamW / 2) - (webThick / 2) - beamR);
                                dWeldLengthOnFlangeBottom.Add(beamW);
                            }
                        }
                    }
                }
            }
            else
            {
                // For other profiles the weld length shall be the whole profile 
                IProfType profile = ((IBeam)this.m_joint.InputObjects[1]).getProfType();
                // Other profile shapes have no web/flange split. The outer profile polygon is
                // moved into model coordinates at the beam start and half its perimeter is used as
                // the web weld length.
                IAugPolygon3d profPolygon = profile.getOuterAugPolygon(false, 0.0001, false, false);

                IMatrix3d matSysAsXY2Sys = ((IBeam)this.m_joint.InputObjects[1]).getMatSysAsXY2Sys();
                ICS3d beamCoordSys = ((IBeam)this.m_joint.InputObjects[1]).get_PhysicalCSAt(eBeamEnd.ebeStart);
                IMatrix3d matrixCoordSys = beamCoordSys.Matrix3d;

                profPolygon.TransformBy(matSysAsXY2Sys);
                profPolygon.TransformBy(matrixCoordSys);

                dLength = (double)profPolygon.Perimeter / 2;
            }

            // The welding surface is the web of the secondary beam 
            dWeldLengthOnWeb.Add(dLength);
            dWeldLengthOnWeb.Add(dLength);
        }

        /// <summary>
        /// Builds the bolt pattern from the filler data. Rows come from three groups plus start and
        /// end distances; columns are mirrored about the center distance. Vertical offsets follow
        /// the layout and plate-height mode, and hole sizes follow the slot settings. The resulting
        /// total lengths become m_dfPlateHeight and m_dfPlateWidth.
        /// </summary>
        void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            ProfileData beam = new ProfileData(((IBeam)this.m_joint.InputObjects[1]));
            // The row count is the sum of the three groups and the column count is nNoCols. Row
            // distances run top to bottom: one entry before the first row, one between each pair
            // of rows, and one after the last row.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNoBoltsGr1 + fillerData.nNoBoltsGr2 + fillerData.nNoBoltsGr3, fillerData.nNoCols, fillerData.dBoltDiameter, 2);
            int nIntermPos = 0;

            #region parse_array
            // The first row distance is the layout distance for center layout and group 1's start
            // distance otherwise. Some cases below overwrite it again.
            if (fillerData.nVertLayout == 1)        // CENTER
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dLayoutDist;                    // First distance needs to be overwritten
            }
            else
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dStartDistGr1;
            }

            // For example, group 1 with 3 bolts and no other groups gives [start, s1, s1, end]:
            // one more entry than rows.
            for (int i = 1; i < fillerData.nNoBoltsGr1; i++)
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dIntermDistGr1;
            }

            // The gap before group 2 is written only when group 1 has bolts. Otherwise group 2
            // follows the first entry directly.
            if (fillerData.nNoBoltsGr2 != 0 && fillerData.nNoBoltsGr1 != 0)
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dStartDistGr2;                  // First distance if it is use needs to be overwritten
            }
            for (int i = 1; i < fillerData.nNoBoltsGr2; i++)
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dIntermDistGr2;
            }

            // The gap before group 3 is written only when an earlier group has bolts.
            if (fillerData.nNoBoltsGr3 != 0)
            {
                if (fillerData.nNoBoltsGr1 != 0 || fillerData.nNoBoltsGr2 != 0)
                {
                    BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dStartDistGr3;              // First distance if it is use needs to be overwritten
                }
            }
            for (int i = 1; i < fillerData.nNoBoltsGr3; i++)
            {
                BoltPattern.IntermedDistRows[nIntermPos++] = fillerData.dIntermDistGr3;
            }
            // The final entry is the end distance below the last row.
            BoltPattern.IntermedDistRows[nIntermPos] = fillerData.dEndDist;
            #endregion

            #region Plate height type
            // nVertLayout picks top, center, edge or offset placement, as the case comments label.
            // nPlateHeightBy 0 to 3 use the chosen placement: 2 and 3 use dPlateHeight, 0 and 1
            // use dPlateHeightGrayed, and 1 and 3 mirror the offsets and reverse the rows. Mode 4
            // centers the plate on the beam with equal offsets of (plate - H) / 2.
            switch (fillerData.nVertLayout)
            {
                case 0:
                    // TOP
                    switch (fillerData.nPlateHeightBy)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            // For example, layout distance -30, beam H 300 and grayed height 250
                            // give a top offset of -30 and a bottom offset of 250 + 30 - 300 =
                            // -20.
                            m_dTopSecOff = fillerData.dLayoutDist;
                            //If the element is to be set from the bottom up than the bottom distances need to be considered 
                            if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                            {
                                m_dBottomSecOff = fillerData.dPlateHeight - fillerData.dLayoutDist - beam.H;
                            }
                            else
                            {
                                m_dBottomSecOff = fillerData.dPlateHeightGrayed - fillerData.dLayoutDist - beam.H;
                            }
                            //If the bolts are to be mirrored than the bolt pattern need to be mirrored too
                            if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                            {
                                // Mirroring swaps the two offsets and reverses the row distances,
                                // so the end distance becomes the first entry.
                                double dTemp = m_dTopSecOff;

                                m_dTopSecOff = m_dBottomSecOff;
                                m_dBottomSecOff = dTemp;
                                Array.Reverse(BoltPattern.IntermedDistRows);
                            }
                            break;

                        case 4:
                            m_dTopSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            m_dBottomSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            break;
                    }
                    break;

                //end of distances -> plate height with: center edge top
                case 1:
                    //CENTER
                    switch (fillerData.nPlateHeightBy)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            //If the element is to be set from the bottom up than the bottom distances need to be considered 
                            m_dTopSecOff = ((fillerData.nNoBoltsGr1 - 1) * fillerData.dIntermDistGr1 - beam.H) / 2 + fillerData.dLayoutDist;
                            if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                            {
                                m_dBottomSecOff = fillerData.dPlateHeight - m_dTopSecOff - beam.H;
                            }
                            else
                            {
                                m_dBottomSecOff = fillerData.dPlateHeightGrayed - m_dTopSecOff - beam.H;
                            }
                            //If the bolts are to be mirrored than the bolt pattern need to be mirrored too
                            if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                            {
                                double dTemp = m_dTopSecOff;

                                m_dTopSecOff = m_dBottomSecOff;
                                m_dBottomSecOff = dTemp;
                                Array.Reverse(BoltPattern.IntermedDistRows);
                            }
                            break;

                        case 4:
                            m_dTopSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            // For a centered plate, the first row distance splits what is left of
                            // the plate height after group 1's span equally.
                            BoltPattern.IntermedDistRows[0] = (fillerData.dPlateHeight - (fillerData.nNoBoltsGr1 - 1) * fillerData.dIntermDistGr1) / 2;
                            m_dBottomSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            break;
                    }

                    break;

                //end of distances -> plate height with: center edge center
                case 2:
                    //EDGE
                    switch (fillerData.nPlateHeightBy)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            // Edge layout measures the top offset as group 1's start distance
                            // minus the layout distance.
                            m_dTopSecOff = fillerData.dStartDistGr1 - fillerData.dLayoutDist;
                            if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3)
                            {
                                m_dBottomSecOff = fillerData.dPlateHeight - (beam.H + m_dTopSecOff);
                            }
                            else
                            {
                                m_dBottomSecOff = fillerData.dPlateHeightGrayed - (beam.H + m_dTopSecOff);
                            }
                            if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                            {
                                double dTemp = m_dTopSecOff;

                                m_dTopSecOff = m_dBottomSecOff;
                                m_dBottomSecOff = dTemp;
                                Array.Reverse(BoltPattern.IntermedDistRows);
                            }
                            break;

                        case 4:
                            m_dTopSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            BoltPattern.IntermedDistRows[0] = m_dTopSecOff + fillerData.dStartDistGr1;
                            m_dBottomSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            break;
                    }

                    break;

                //end of distances -> plate height with: center edge edge

                case 3:
                    //OFFSET FB
                    switch (fillerData.nPlateHeightBy)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            //Get the distance from the middle of the element (used in rotated situation) to the bottom element
                            m_dTopSecOff = Utils.getOffsetDistBtwSecBeamTopAndMainBeamTop((IBeam)this.m_joint.InputObjects[0], (IBeam)this.m_joint.InputObjects[1], 10);
                            double dOffsetDist = 0.0;

                            Utils.getDistPlFromUpperFl_SSEndPLate(this.m_joint, (IStraightBeam)this.m_joint.InputObjects[0], (IStraightBeam)this.m_joint.InputObjects[1], ref dOffsetDist);
                            m_dTopSecOff -= dOffsetDist;

                            //If the element is to be set from the bottom up
                            if (fillerData.nPlateHeightBy == 2 || fillerData.nPlateHeightBy == 3 || fillerData.nPlateHeightBy == 4)
                            {
                                m_dBottomSecOff = fillerData.dPlateHeight - m_dTopSecOff - beam.H;
                            }
                            else
                            {
                                m_dBottomSecOff = fillerData.dPlateHeightGrayed - m_dTopSecOff - beam.H;
                            }
                            //If the bolts are to be mirrored
                            if (fillerData.nPlateHeightBy == 1 || fillerData.nPlateHeightBy == 3)
                            {
                                double dTemp = m_dTopSecOff;

                                m_dTopSecOff = m_dBottomSecOff;
                                m_dBottomSecOff = dTemp;
                                Array.Reverse(BoltPattern.IntermedDistRows);
                            }
                            break;

                        case 4:
                            double dOffsetFromUpperFl = 0.0;

                            Utils.getDistPlFromUpperFl_SSEndPLate(this.m_joint, (IStraightBeam)this.m_joint.InputObjects[0], (IStraightBeam)this.m_joint.InputObjects[1], ref dOffsetFromUpperFl);

                            m_dTopSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            // The first row is placed relative to the main beam's upper flange.
                            // The last row distance becomes dPlateHeight minus
                            // TotalVerticalLength, which is read after that entry is set to zero.
                            BoltPattern.IntermedDistRows[0] = dOffsetFromUpperFl + m_dTopSecOff;

                            BoltPattern.IntermedDistRows[nIntermPos] = 0;
                            BoltPattern.IntermedDistRows[nIntermPos] = fillerData.dPlateHeight - BoltPattern.TotalVerticalLength;
                            m_dBottomSecOff = fillerData.dPlateHeight / 2 - beam.H / 2;
                            break;
                    }

                    break;
            }
            #endregion

            //end of distances -> plate height with: center edge offset
            int posH = 1;
            #region parse_columns

            // Columns are filled from the left: entry 0 is reserved for the left edge, then
            // half-side spacings, the center distance, and the mirrored spacings. For example, 2
            // bolts per side (nNoCols 4) give [edge, hr, center, hr, edge].
            for (int i = 1; i < fillerData.nNoCols / 2; i++)
            {
                BoltPattern.IntermedDistCols[posH++] = fillerData.dHrIntermDist;
            }
            BoltPattern.IntermedDistCols[posH++] = fillerData.dBoltsCenterDist;
            for (int i = 1; i < fillerData.nNoCols / 2; i++)
            {
                BoltPattern.IntermedDistCols[posH++] = fillerData.dHrIntermDist;
            }
            #endregion

            // Read after the spacings are written but before the two edge entries are set below.
            double dHorizLen = BoltPattern.HorizLength;

            #region check_horizLayout
            if (fillerData.nHorizLayout == 0)        //center
            {
                // Center layout splits the spare plate width between the edges and shifts by the
                // center offset. For example, width 200, span 100 and offset 10 give left 60 and
                // right 40.
                BoltPattern.IntermedDistCols[posH++] = (fillerData.dPlateWidth - dHorizLen) / 2 - fillerData.dOffsetFromCenter;
                BoltPattern.IntermedDistCols[0] = (fillerData.dPlateWidth - dHorizLen) / 2 + fillerData.dOffsetFromCenter;
            }
            else if (1 == fillerData.nHorizLayout)
            {
                // Layout 1 measures the edges from the secondary beam's half width instead of from
                // the plate width.
                BoltPattern.IntermedDistCols[posH++] = m_dSecBeamWidth / 2 + fillerData.dHrEdgeDist1 - dHorizLen / 2 - fillerData.dOffsetFromCenter;
                BoltPattern.IntermedDistCols[0] = m_dSecBeamWidth / 2 + fillerData.dHrEdgeDist2 - dHorizLen / 2 + fillerData.dOffsetFromCenter;
            }
            else
            {
                // Any other layout value takes the edge distances directly: EdgeDist1 goes to the
                // left (index 0) and EdgeDist2 to the last entry.
                BoltPattern.IntermedDistCols[posH++] = fillerData.dHrEdgeDist2;
                BoltPattern.IntermedDistCols[0] = fillerData.dHrEdgeDist1;
            }
            #endregion

            // Index 0 describes the non-main holes and index 1 the main beam holes, using the same
            // nSlottedPart mapping as checkBolts. Slot direction 0 lengthens the hole
            // horizontally; other values lengthen it vertically. Round holes are the diameter plus
            // tolerance both ways.
            for (int j = 0; j < 2; j++)
            {
                if ((j == 0 && (fillerData.nSlottedPart == 1 || fillerData.nSlottedPart == 3)) ||
                        (j == 1 && (fillerData.nSlottedPart == 2 || fillerData.nSlottedPart == 3)))
                {
                    if (fillerData.nSlotDirection == 0)
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dSlotLength;
                        BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[j] = fillerData.dSlotOffset;
                        BoltPattern.Hole.VertOffset[j] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                        BoltPattern.Hole.VertLength[j] = fillerData.dSlotLength;
                        BoltPattern.Hole.HorizOffset[j] = 0;
                        BoltPattern.Hole.VertOffset[j] = fillerData.dSlotOffset;
                    }
                }
                else
                {
                    BoltPattern.Hole.HorizLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.VertLength[j] = fillerData.dBoltDiameter + fillerData.dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[j] = 0;
                    BoltPattern.Hole.VertOffset[j] = 0;
                }
            }

            // The plate size is taken from the pattern totals, not from dPlateHeight or
            // dPlateWidth. The bolt, plate and weld checks use these values.
            m_dfPlateHeight = BoltPattern.TotalVerticalLength;
            m_dfPlateWidth = BoltPattern.TotalHorizontalLength;
        }

        /// <summary>
        /// Finds the plate's top, normal and side directions. The normal is the negated Z axis of
        /// the secondary beam's cut at the main beam. The side direction runs along the main beam:
        /// high end to low end if it slopes, otherwise global Z crossed with the normal and then
        /// negated. A frame is built, turned by -90° if the secondary beam is rotated, and its X, Z
        /// and Y axes are returned as top, normal and side.
        /// </summary>
        private void getPlateDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vPlTopDir, out IVector3d vPlNorm, out IVector3d vPlSideDir)
        {
            /// <summary>
            /// Get the Vertical direction, Perpendicular direction and Side direction of the plate from 
            /// <param name="vPlTopDir"> Returns the vertical direction </param>
            /// <param name="vPlNorm"> Returns the normal direction </param>
            /// <param name="vPlSideDir"> Returns the side direction </param>
            /// the given input beams
            /// </summary>
            vPlTopDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vPlNorm = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vPlSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            // Despite its name, this vector is global Z and serves as the up direction.
            DSCGEOMCOMLib.Vector3d YAxis = new DSCGEOMCOMLib.Vector3dClass();
            YAxis.Create(0, 0, 1);

            ICS3d tempSecCut = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            IVector3d vPlSide;
            IVector3d vPlNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d p1 = mainBeam.StartPoint;
            IPoint3d p2 = mainBeam.EndPoint;

            ICS3d csStartCut = default(ICS3d);
            ICS3d csEndCut = default(ICS3d);
            eBeamEnd eStart = default(eBeamEnd);
            eBeamEnd eEnd = default(eBeamEnd);

            if (!Utils.Equals(p1.z, p2.z))
            {
                Utils.getHighestPt(p1, p2, (IVector3d)YAxis, out IPoint3d tempPt1);

                // The direction is flipped to find the lowest end point and then flipped back so
                // later code gets global Z again.
                YAxis.Multiply(-1);

                Utils.getHighestPt(p1, p2, (IVector3d)YAxis, out IPoint3d tempPt2);

                YAxis.Multiply(-1);

                vPlSide = tempPt1.Subtract(tempPt2);

                secBeam.getCutOuterCS(true, mainBeam, ref csStartCut, ref csEndCut, ref eStart, ref eEnd, true);
                vPlNormal = csStartCut.ZAxis;
                vPlNormal.Multiply(-1);
            }
            else
            {
                vPlSide = p2.Subtract(p1);
                Utils.isMainBeamRotated(mainBeam, secBeam, out bool mainBeamIsRotated, true);
                if (mainBeamIsRotated == true)
                {
                    vPlNormal = mainBeam.PhysicalCSStart.YAxis;
                }
                else
                {
                    vPlNormal = mainBeam.PhysicalCSStart.ZAxis;
                }

                secBeam.getCutOuterCS(true, mainBeam, ref csStartCut, ref csEndCut, ref eStart, ref eEnd, true);
                vPlNormal = csStartCut.ZAxis;
                vPlNormal.Multiply(-1);

                // Global Z crossed with the normal is used only when the two are not parallel.
                // Otherwise the main beam's own direction is kept before negation.
                bool bIsParallel = ((IVector3d)YAxis).IsParallelWith(vPlNormal);
                if (bIsParallel == false)
                {
                    vPlSide = ((IVector3d)YAxis).CrossProduct(vPlNormal);
                }
                vPlSide.Multiply(-1);
            }
            IVector3d vPlTop = vPlNormal.CrossProduct(vPlSide);

            tempSecCut.Origin = csStartCut.Origin;
            tempSecCut.XAxis = vPlSide;
            tempSecCut.YAxis = vPlTop;
            tempSecCut.ZAxis = vPlNormal;

            bool bRotated = false;
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotated, true);

            // The frame is turned about its normal when the secondary beam is rotated, so the
            // returned axes follow the secondary beam's orientation.
            if (bRotated == true)
            {
                tempSecCut.RotateCSAroundZ(-Math.PI / 2);
            }

            vPlTopDir.setFrom(tempSecCut.XAxis);
            vPlNorm.setFrom(tempSecCut.ZAxis);
            vPlSideDir.setFrom(tempSecCut.YAxis);

        }

        /// <summary>
        /// Copies every joint parameter into the struct. Values the joint lacks fall back to the
        /// defaults given here or in the global settings. Default edge and intermediate distances
        /// scale with the default bolt diameter and are rounded with Utils.roundValueUp to 5.
        /// </summary>
        void readFillerData(ref JointFillerData fillerData)
        {
            // Bolt
            // In mm
            double DefDiameter = AstorSettings.Instance.GetDefaultDouble(401, "Diameter");
            double DefMinEdgeDist = Utils.roundValueUp(AstorSettings.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles") * DefDiameter, 5);
            double DefMinIntermDist = Utils.roundValueUp(AstorSettings.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles") * DefDiameter, 5);
            fillerData.dHoleTolerance = (double)AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");

            fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", DefDiameter);
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", AstorSettings.Instance.GetDefaultString(401, "Material"));

            fillerData.nBoltsOnGaugeLines = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLines", 1);
            fillerData.nOfGaugeLines = (int)Utils.getJointParameter(m_joint, "NoGaugeLine", 0);
            fillerData.dBoltsCenterDist = (double)Utils.getJointParameter(m_joint, "CenterDistance", 75.0);
            // With bolts on gauge lines and no explicit gauge line count, the center distance is
            // replaced by the main beam's gauge distance.
            if (fillerData.nBoltsOnGaugeLines == 1 && fillerData.nOfGaugeLines == 0)
            {
                //Bolts are on gauge lines
                //Take the bolt pitch gauge lines into consideration
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out fillerData.dBoltsCenterDist, false);
            }

            // Columns - left and right
            fillerData.nNoCols = 2 * (int)Utils.getJointParameter(m_joint, "NoBoltsPerSide", 1);
            fillerData.dHrIntermDist = (double)Utils.getJointParameter(m_joint, "IntermedDist", DefMinIntermDist);
            fillerData.dHrEdgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", DefMinEdgeDist);         // Default left
            fillerData.dHrEdgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", DefMinEdgeDist);         // Default right
            fillerData.dOffsetFromCenter = (double)Utils.getJointParameter(m_joint, "OffsetFromCenter", 0.0);
            fillerData.nHorizLayout = (int)Utils.getJointParameter(m_joint, "HorizLayout", 2);              // Default edge left

            fillerData.dPlateWidth = (double)Utils.getJointParameter(m_joint, "Width", 100.0);                  // In mm
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));  // In mm
            fillerData.dPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);

            // Plate height
            fillerData.nVertLayout = (int)Utils.getJointParameter(m_joint, "VertLayout", 0);               // Default height left top
            fillerData.dLayoutDist = (double)Utils.getJointParameter(m_joint, "LayoutDist", -30.0);
            fillerData.nPlateHeightBy = (int)Utils.getJointParameter(m_joint, "PlateHeightBy", 0);          // Plate height by default left
            fillerData.dPlateHeight = (double)Utils.getJointParameter(m_joint, "PlateHeight", 100.0);           // In mm
            fillerData.dPlateHeightGrayed = (double)Utils.getJointParameter(m_joint, "PlateHeightGrayed", 100.0);      // In mm

            // Parse the arrays
            fillerData.nNoBoltsGr1 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr1", 2);
            fillerData.nNoBoltsGr2 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr2", 0);
            fillerData.nNoBoltsGr3 = (int)Utils.getJointParameter(m_joint, "NoBoltsGr3", 0);
            fillerData.dStartDistGr1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance", DefMinEdgeDist);  // In mm
            fillerData.dStartDistGr2 = (double)Utils.getJointParameter(m_joint, "Dist2FirstGr", 30.0);        // In mm
            fillerData.dStartDistGr3 = (double)Utils.getJointParameter(m_joint, "Dist2SecGr", 30.0);        // In mm
            fillerData.dIntermDistGr1 = (double)Utils.getJointParameter(m_joint, "SpacingGr1", 2 * DefMinIntermDist); // In mm
            fillerData.dIntermDistGr2 = (double)Utils.getJointParameter(m_joint, "SpacingGr2", DefMinIntermDist); // In mm
            fillerData.dIntermDistGr3 = (double)Utils.getJointParameter(m_joint, "SpacingGr3", DefMinIntermDist); // In mm
            fillerData.dEndDist = (double)Utils.getJointParameter(m_joint, "EndDistance", DefMinEdgeDist);// In mm

            // Slotted holes
            fillerData.nSlottedPart = (int)Utils.getJointParameter(m_joint, "SlottedPart", 0);              // Normal holes
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", 0);              // HORIZONTAL
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);              // In mm
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2 * DefDiameter); // In mm

            // Weld data
            // Thickness of the welds are in mm
            double dDfltWeldThickness = (double)AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dWeldThicknessWeb = (double)Utils.getJointParameter(m_joint, "Sec1Web", dDfltWeldThickness);
            fillerData.dWeldThicknessFlangeTop = (double)Utils.getJointParameter(m_joint, "Sec1FlTop", dDfltWeldThickness);
            fillerData.dWeldThicknessFlangeBottom = (double)Utils.getJointParameter(m_joint, "Sec1FlBottom", dDfltWeldThickness);

            // Coping data
            fillerData.nTopCope = (int)Utils.getJointParameter(m_joint, "TopCope1", 0);
            fillerData.nBottomCope = (int)Utils.getJointParameter(m_joint, "BottomCope1", 0);
            fillerData.dTopCopeLength = (double)Utils.getJointParameter(m_joint, "TopCopeLength1", 5.0);
            fillerData.dTopCopeDepth = (double)Utils.getJointParameter(m_joint, "TopCopeDepth1", 10.0);
            fillerData.dBottomCopeLength = (double)Utils.getJointParameter(m_joint, "BottomCopeLength1", 5.0);
            fillerData.dBottomCopeDepth = (double)Utils.getJointParameter(m_joint, "BottomCopeDepth1", 10.0);
            fillerData.nTopCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "TopCopeSettingHoriz1", 1);
            fillerData.nTopCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "TopCopeSettingVert1", 1);
            fillerData.nBottomCopeSetting4Length = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingHoriz1", 1);
            fillerData.nBottomCopeSetting4Depth = (int)Utils.getJointParameter(m_joint, "BottomCopeSettingVert1", 1);
        }

        /// <summary>
        /// Loads the design system and report options from the module's stored data. It then
        /// computes the efforts for each loading case and projects axial and shear forces at the
        /// main beam. It builds the three materials and measures the secondary beam's height and
        /// width at the cut. The output flag is false only for a single case whose name starts with
        /// "SimpleMax".
        /// </summary>
        void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            {
                m_DesignSystem = DesignSystem.Metric;
                Utils.getDesignSystem(m_joint, ref m_DesignSystem);
                m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
                m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
                m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
                m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            }
            // AXIAL FORCES TEST, NORMAL FORCES MANAGEMENT
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);

            // The projection arrays are sized to the case count so they stay parallel with m_dfN,
            // m_dfV and m_sCaseName.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            {
                bShowLoadCaseName = false;
            }
            for (int i = 0; i < m_sCaseName.Length; ++i)
            {
                // Only the projected axial and shear forces are kept. The section and vector
                // outputs are discarded.
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], null, m_dfN[i], m_dfV[i], 0, 0, out m_dfN_proj[i], out m_dfV_proj[i], out double iSectY, out double vecA, out double vecD, out double vecB);
            }

            string strParameter = AstorSettings.Instance.GetDefaultString(300, "Material");
            m_MainBeamMaterial = new Material(((EqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_SecBeamMaterial = new Material(((EqualPartObject)m_joint.InputObjects[1]).Material.ToString());

            if (bUsedForChecking)
            {
                string sDefaultMaterial = strParameter;
                // If several created objects have the Endplate role, the last one's material wins.
                // If none exist, the default plate material is used.
                for (int j = 0; j < m_joint.CreatedObjects.Count; ++j)
                {
                    if (m_joint.CreatedObjects[j].RoleObject.Name.ToString() == "Endplate") {
                        sDefaultMaterial = ((EqualPartObject)m_joint.CreatedObjects[j]).Material.ToString();
                    }
                }
                m_PlateMaterial = new Material(sDefaultMaterial);
            }
            else
            {
                m_PlateMaterial = new Material(strParameter);
            }

            // For shortening mode
            m_dSecBeamHeight = getSecBeamHeightAtShortening();
            m_dSecBeamWidth = getSecBeamWidthAtShortening();
        }

        //	Get the beam height at the level of the bolts (for shortening feature)
        double getSecBeamHeightAtShortening()
        {
            // Starts from the nominal H and flange thickness. It intersects a line along the
            // secondary beam's Z axis with its axis-line body, projects the outermost points onto
            // the end-cut plane, and takes their distance as the height. The gaps to the inner
            // points give the flange thickness. If the intersection throws, the nominal values are
            // divided by the sine of the angle between X and its projection.
            IStraightBeam mainBeam = (IStraightBeam)this.m_joint.InputObjects[0];
            IStraightBeam secondaryBeam = (IStraightBeam)this.m_joint.InputObjects[1];
            double secBeamHeight = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdH);
            m_dSecBeamFlangeThick = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdFlangeThickness);
            ICS3d csSecStart = default(ICS3d), csSecEnd = default(ICS3d);
            eBeamEnd bSecEnd = default(eBeamEnd), bSecStart = default(eBeamEnd);
            secondaryBeam.getCutOuterCS(false, (IBeam)mainBeam, ref csSecStart, ref csSecEnd, ref bSecEnd, ref bSecStart, true);

            try
            {
                IAstModeler secModeler = secondaryBeam.getAstModeler(eBodyContext.ebcAxisLine);

                //Project the 2 vectors on the XZ plane
                IPlane projectPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectPlane.CreateFromPointAndNormal(csSecStart.Origin, csSecStart.ZAxis);

                ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                ln.CreateFromVectorAndPoint(secondaryBeam.PhysicalCSMid.Origin, secondaryBeam.PhysicalCSMid.ZAxis);

                IPoint3dArray IntPoints = secModeler.intersectWithLine(ln);
                if (IntPoints.Count > 1)
                {
                    Utils.SortPoints(ref IntPoints, secondaryBeam.PhysicalCSMid.ZAxis);

                    IPoint3d IP2Pos = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IPoint3d IPPos = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IP2Pos.setFrom(IntPoints[0]);
                    IPPos.setFrom(IntPoints[IntPoints.Count - 1]);

                    IP2Pos.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                    IPPos.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                    secBeamHeight = IP2Pos.DistanceTo(IPPos);

                    //Try to determine secondary beam half flange thickness
                    if (IntPoints.Count > 2)
                    {
                        IPoint3d IP2Val1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        IPoint3d IP2Val2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                        // MaxValue makes Math.Min fall back to the other value, so exactly three
                        // intersection points give the first gap as the flange thickness.
                        double dVert1 = double.MaxValue;
                        double dVert2 = double.MaxValue;

                        IP2Val1.setFrom(IntPoints[1]);
                        IP2Val1.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                        dVert1 = IP2Pos.DistanceTo(IP2Val1);

                        if (IntPoints.Count > 3)
                        {
                            IP2Val2.setFrom(IntPoints[2]);
                            IP2Val2.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                            dVert2 = IP2Val2.DistanceTo(IPPos);
                        }
                        m_dSecBeamFlangeThick = Math.Min(dVert1, dVert2);
                    }
                }
            }
            catch (Exception)
            {
                //Try to determine the height based on the web X axis and invert the calculation
                IPlane projectPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectPlane.CreateFromPointAndNormal(csSecStart.Origin, csSecStart.ZAxis);

                IVector3d webOrientationDir = secondaryBeam.PhysicalCSMid.XAxis;
                webOrientationDir.Project(projectPlane);

                // For example, an angle of 60° gives a sine of 0.866, and a height of 300 becomes
                // about 346.4. Angles with a sine of 1e-6 or less keep the nominal values.
                double dAngle = Math.Sin(webOrientationDir.GetAngle(secondaryBeam.PhysicalCSMid.XAxis));
                if (dAngle > 1e-6)
                {
                    secBeamHeight /= dAngle;
                    m_dSecBeamFlangeThick /= dAngle;
                }
            }
            return secBeamHeight;
        }

        //	Get the beam width at the level of the bolts (for shortening feature)
        double getSecBeamWidthAtShortening()
        {
            // Same method as the height helper, applied to width. It uses the beam's Y axis and
            // axis-area body, and sets the web thickness from the gaps between the outermost and
            // inner points.
            IStraightBeam mainBeam = (IStraightBeam)this.m_joint.InputObjects[0];
            IStraightBeam secondaryBeam = (IStraightBeam)this.m_joint.InputObjects[1];
            double secBeamWidth = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdB);
            m_dSecBeamWebThick = secondaryBeam.getProfType().getGeometricalData(eProfCommonData.epcdWebThickness);
            ICS3d csSecStart = default(ICS3d), csSecEnd = default(ICS3d);
            eBeamEnd bSecEnd = default(eBeamEnd), bSecStart = default(eBeamEnd);
            secondaryBeam.getCutOuterCS(false, (IBeam)mainBeam, ref csSecStart, ref csSecEnd, ref bSecEnd, ref bSecStart, true);

            try
            {
                //Project the 2 vectors on the XZ plane
                IPlane projectPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectPlane.CreateFromPointAndNormal(csSecStart.Origin, csSecStart.ZAxis);

                IAstModeler secModeler = secondaryBeam.getAstModeler(eBodyContext.ebcAxisArea);

                ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                ln.CreateFromVectorAndPoint(secondaryBeam.PhysicalCSMid.Origin, secondaryBeam.PhysicalCSMid.YAxis);

                IPoint3dArray IntPoints = secModeler.intersectWithLine(ln);
                if (IntPoints.Count > 1)
                {
                    Utils.SortPoints(ref IntPoints, secondaryBeam.PhysicalCSMid.YAxis);

                    IPoint3d IP2Pos = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IPoint3d IPPos = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    IP2Pos.setFrom(IntPoints[0]);
                    IPPos.setFrom(IntPoints[IntPoints.Count - 1]);

                    IP2Pos.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                    IPPos.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                    secBeamWidth = IP2Pos.DistanceTo(IPPos);

                    //Try to determine secondary beam half web thickness
                    if (IntPoints.Count > 2)
                    {
                        IPoint3d IP2Val1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                        IPoint3d IP2Val2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

                        double dVert1 = double.MaxValue;
                        double dVert2 = double.MaxValue;

                        IP2Val1.setFrom(IntPoints[1]);
                        IP2Val1.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                        dVert1 = IP2Pos.DistanceTo(IP2Val1);

                        if (IntPoints.Count > 3)
                        {
                            IP2Val2.setFrom(IntPoints[2]);
                            IP2Val2.Project(projectPlane, secondaryBeam.PhysicalCSMid.XAxis);
                            dVert2 = IP2Val2.DistanceTo(IPPos);
                        }
                        m_dSecBeamWebThick = Math.Min(dVert1, dVert2);
                    }
                }
            }
            catch (Exception)
            {
                //Try to determine the width based on the web X axis and invert the calculation
                IPlane projectPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
                projectPlane.CreateFromPointAndNormal(csSecStart.Origin, csSecStart.ZAxis);

                IVector3d webOrientationDir = secondaryBeam.PhysicalCSMid.YAxis;
                webOrientationDir.Project(projectPlane);

                // The fallback angle is between the projected Y axis and the beam's X axis, and
                // dividing only happens when its sine exceeds 1e-6.
                double dAngle = Math.Sin(webOrientationDir.GetAngle(secondaryBeam.PhysicalCSMid.XAxis));
                if (dAngle > 1e-6)
                {
                    secBeamWidth /= dAngle;
                    m_dSecBeamWebThick /= dAngle;
                }
            }
            return secBeamWidth;
        }
        /// <summary>
        /// Returns the formatter created in CheckJoint. It is null before then.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Raw joint parameters for one check run, filled by readFillerData. Lengths are in mm, as
        /// its comments state. The integer fields are option codes that getBoltPattern,
        /// computeCopeData and checkBolts interpret.
        /// </summary>
        private struct JointFillerData
        {
            public double dHoleTolerance;
            public double dBoltDiameter;
            public string sBoltsStandard;
            public string sBoltsMaterial;
            public int nBoltsOnGaugeLines;
            public int nOfGaugeLines;
            public double dBoltsCenterDist;
            public int nNoCols;
            public double dHrIntermDist;
            public double dHrEdgeDist1;
            public double dHrEdgeDist2;
            public int nHorizLayout;
            public double dOffsetFromCenter;
            public double dPlateWidth;
            public double dPlateThickness;
            public double dPlateClearance;
            public int nVertLayout;
            public double dLayoutDist;
            public int nPlateHeightBy;
            public double dPlateHeight;
            public double dPlateHeightGrayed;
            public int nNoBoltsGr1;
            public int nNoBoltsGr2;
            public int nNoBoltsGr3;
            public double dStartDistGr1;
            public double dStartDistGr2;
            public double dStartDistGr3;
            public double dIntermDistGr1;
            public double dIntermDistGr2;
            public double dIntermDistGr3;
            public double dEndDist;
            /// <summary>
            /// 0 means normal holes; 1 and 3 slot the non-main holes, and 2 and 3 slot the main
            /// beam holes.
            /// </summary>
            public int nSlottedPart;
            public int nSlotDirection;
            public double dSlotOffset;
            public double dSlotLength;
            public double dWeldThicknessWeb;
            public double dWeldThicknessFlangeTop;
            public double dWeldThicknessFlangeBottom;
            /// <summary>
            /// 0 or 1 keep the cope; any other value clears it in computeCopeData and
            /// checkCopedBeamStrength.
            /// </summary>
            public int nTopCope;
            public int nBottomCope;
            public double dTopCopeLength;
            public double dTopCopeDepth;
            public double dBottomCopeLength;
            public double dBottomCopeDepth;
            public int nTopCopeSetting4Length;
            public int nTopCopeSetting4Depth;
            public int nBottomCopeSetting4Length;
            public int nBottomCopeSetting4Depth;
        }
        #endregion
    }
    #endregion
}
