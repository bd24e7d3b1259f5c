/*
 * Runs a Eurocode 3 check of a column base plate joint as a COM-visible INodeStressAppModule.
 * CheckJoint reads the module settings and joint parameters, builds the anchor pattern and the
 * plate side offsets, then checks anchors, welds and the column for every load case and writes a
 * text report plus an RTF or HTML report. Joint parameters are copied into a JointFillerData
 * value. Derived geometry and per-case results, such as the bolt shear force and tension
 * resistances, sit in fields that the check helpers share, so the order of the calls matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using AstDocReport;

using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
	/// <summary>
	/// ComVisible with a fixed Guid exposes the class to COM clients under a stable class identity;
	/// changing the Guid turns it into a different COM class.
	/// </summary>
	[ComVisible(true)]
	[Guid("0DF4A2B4-4E78-49f1-90EF-7E0DFDD3D38E")]
	public class BasePlateCutDesign : INodeStressAppModule
    {
        /// <summary>
        /// Sets fallback values only; setDefaultValues overwrites most of them from the joint at
        /// the start of every CheckJoint. m_sCaseName starts as a one-element array holding null,
        /// and dF_vEd starts at 1.0, which is the shear value checkColumn receives on a fresh
        /// instance if checkBolts has not run.
        /// </summary>
        public BasePlateCutDesign()
        {
            m_DesignSystem = DesignSystem.Metric;

            m_nRecalculateSimpleMaxTorsor = 0;

            m_sCaseName = new string[1];

            m_BoltThreadCondition = eBoltThreadCondition.Threaded;

            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;

            m_StandardEN = eStandardEN.EN_10025;
            m_DisplayOptions = eDisplayOptions.kDispOptionsAll;

            dF_vEd = 1.0;
            m_sConcreteClass = "C30/37";
            m_dGroutLayerValue = 0.0;

            m_WeldsThickness = new List<WeldInfo>();
        }

        ~BasePlateCutDesign()
        {
        }

        /// <summary>
        /// Created from the joint's units in CheckJoint and setInputBeamData. GenericString returns
        /// this field, so formatting through GenericString before either of them runs finds null.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// The joint being checked. InputObjects[0] is cast to IBeam and read as the column
        /// everywhere, CreatedObjects supply plate materials and the weld setting, and the joint
        /// names the report files. It must be set before any page or check method is called.
        /// </summary>
        StressModuleJoint m_joint;
        public StressModuleJoint Joint
        {
            get { return m_joint; }
            set { m_joint = value; }
        }

        /// <summary>
        /// Fixed display name of the module; no setter.
        /// </summary>
        public string ModuleName
        {
            get { return "EC3 Design"; }
        }

        /// <summary>
        /// The getter returns fixed text and the setter discards the value it receives.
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

        private DesignSystem m_DesignSystem;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;

        private eBoltThreadCondition m_BoltThreadCondition;

        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;

        private eStandardEN m_StandardEN;

        private eSteel m_Steel;

        private eDisplayOptions m_DisplayOptions;

        private int m_nRecalculateSimpleMaxTorsor;

        /// <summary>
        /// Parallel per-load-case arrays filled by Utils.computeTheEfforts in setDefaultValues:
        /// index i of m_sCaseName, m_dfM, m_dfV and m_dfN describes the same case. CheckJoint loops
        /// up to m_sCaseName.Length and indexes the other arrays with that value. The sign of m_dfM
        /// decides which plate side the checks treat as compressed.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM;
        private double[] m_dfV;
        private double[] m_dfN;

        /// <summary>
        /// The beam material comes from the column. Plate and stiffener materials default to the
        /// settings material and are replaced by the first matching created object when checking.
        /// Shim and leveling materials stay null until such an object is found, and checkColumn
        /// tests for null before comparing Fy.
        /// </summary>
        private Material m_BeamMaterial;
        private Material m_PlateMaterial;
        private Material m_StiffenerMaterial;
        private Material m_ShimPlateMaterial;
        private Material m_LevelingPlateMaterial;

        /// <summary>
        /// Result of BoltStrengthCheck.ComputeShearForce in checkBolts. checkColumn passes it on as
        /// ColumnBasesDesignResistance.ShearForce within the same load case.
        /// </summary>
        private double dF_vEd;
        /// <summary>
        /// DesignTensionResistance from checkBolts_BasePlateCut. checkColumn replaces it with a
        /// two-element zero array when either anchor count is zero.
        /// </summary>
        private double[] dF_tEpRd;
        /// <summary>
        /// FtrEd array from checkBolts_BasePlateCut; checkColumn hands it on unchanged.
        /// </summary>
        private double[] m_dFtrEd;

        /// <summary>
        /// How far the base plate reaches past the column section on each side, set by
        /// getPlateOffsets from the layout. getNumberOfOuterBolts compares accumulated row
        /// distances with the top and bottom values. The check helpers pick the compressed or
        /// tensioned side from the sign of the moment.
        /// </summary>
        private double m_dSecBottomOffset;
        private double m_dSecTopOffset;
        private double m_dSecLeftOffset;
        private double m_dSecRightOffset;

        /// <summary>
        /// Set by computeVectors: the column axis direction at the joint end, the base plate normal
        /// oriented to agree with it, and the plate plane through the section point.
        /// </summary>
        private IVector3d m_spBeamNormal;
        private IPlane m_spBasePlane;
        private IVector3d m_spBaseNormal;

        /// <summary>
        /// The concrete class text from Utils.getConcreteClass, and the grout layer coefficient
        /// taken from a two-entry table in setDefaultValues; both are passed to
        /// ColumnBasesDesignResistance.
        /// </summary>
        string m_sConcreteClass;
        double m_dGroutLayerValue;

        //for welds thickness
        List<WeldInfo> m_WeldsThickness;

        #region INodeStressAppModule - Members
        public bool DesignEngineAvailable()
        {
            return true;
        }

        public eJointStatus ExportJoint()
        {
            return eJointStatus.kStatusUnknown;
        }

        /// <summary>
        /// Disposes the dialogs created by GetUserPages and GetUserSettingsPages and clears their
        /// fields, so a second call does nothing. The simple torsors page is released separately by
        /// FreeUserTorsorsPage.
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
        /// Returns the fixed feature name through the ref argument and always reports success.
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
        /// The quick report is always the .txt file. The detailed name follows the stored
        /// ReportFormat, so the host gets the same file CheckJoint last wrote under the same
        /// setting.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            if (bQuickReportFilename == true)
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            else
            {
                // Reads the stored ReportFormat, falling back to the global default. As a side
                // effect it updates m_DetailedReportFormat; setDefaultValues reads the setting
                // again at the next CheckJoint.
                int n = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
                // Any stored value other than RTF, unknown values included, gives the .html name.
                if (n == (int)eDetailedReportFormat.RTF)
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
        /// Only checking and the use of load cases are offered. This matches PresizeJoint,
        /// ImportJoint and ExportJoint, which do no work and return kStatusUnknown.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable,
            out bool bPresizeAvailable, out bool bImportAvailable,
            out bool bExportAvailable, out bool bUseLoadCasesAvailable)
        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Creates the torsors dialog bound to this module and gives the host its window handle, as
        /// an int, inside a new rule page. The dialog stays alive in m_pTorsorsPage until
        /// FreeUserPages disposes it; the numeric title is passed to the host as is.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet,
            PropertySheetData pPropSheetData)
        {
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);

            RulePage rulePage = m_joint.CreateRulePage();
            rulePage.title = 88136;
            rulePage.hWnd = m_pTorsorsPage.Handle.ToInt32();

            pagesRet.Add(rulePage);
        }

        /// <summary>
        /// Same pattern as GetUserPages for the settings dialog. It also sets the sheet prompt, and
        /// the dialog lives in m_SettingsPage until FreeUserPages.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage rulePage = m_joint.CreateRulePage();
            rulePage.title = 88140;
            rulePage.hWnd = m_SettingsPage.Handle.ToInt32();

            pagesSettingsRet.Add(rulePage);
        }

        /// <summary>
        /// Fills only the window handle of the page the caller supplies; the dialog lives until
        /// FreeUserTorsorsPage.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);

            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.kStatusUnknown;
        }

        /// <summary>
        /// Order matters here. setDefaultValues fills the load-case arrays and materials, and the
        /// unit formatter must exist before GenericString is used. readFillerData,
        /// getBoltPatternOnBeam and getPlateOffsets must run before the per-case checks, which read
        /// the pattern and the m_dSec offsets.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus checkStatus = eJointStatus.kStatusUnknown;

            // Only a joint with exactly one input object, the column, is checked; otherwise
            // kStatusUnknown is returned and no report file is written.
            if (m_joint.InputObjects.Count != 1)
                return checkStatus;

            // Every check ORs its flag into this value, so a NotValid bit set by any check in any
            // load case stays set in the returned status.
            checkStatus = eJointStatus.kStatusValid;

            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report.Name = Prompts.Instance["BasePlateCut_ReportTitle"];

            bool bShowLoadCaseName;
            // Passing true also looks up plate, stiffener, shim and leveling plate materials among
            // the joint's created objects.
            setDefaultValues(true, out bShowLoadCaseName);

            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["BasePlateCut_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // Report front matter, written before any per-case chapter: connected elements, edge
            // forces, every load case with its M, N and V, the joint description and the detail
            // pictures.
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(40102) });
            EC3Utils.addForcesAtEdges();
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3BasePlateCut_NSAModule");

            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);

            RectangularBoltPattern BoltPattern;
            // With zero anchors in either direction the pattern is created empty, and the anchor
            // checks in the loop are skipped.
            getBoltPatternOnBeam(fillerData, out BoltPattern);

            getPlateOffsets(fillerData);

            IVector3d spBase2Right, spBase2Top;
            // Stores m_spBaseNormal and m_spBasePlane as a side effect.
            computeVectors(fillerData, out spBase2Right, out spBase2Top);

            for (int nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; ++nTorsorsIndex)
            {
                // One pass per load case. Each pass adds a load-case heading and then that case's
                // chapters, using nTorsorsIndex to index the parallel force arrays.
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[nTorsorsIndex]));

                // A fresh inspector per case. setValuesForStiffenersStrengthCheck replaces it
                // through ref with one bound to the report, and that same object goes to the
                // moment bolt check and to checkColumn.
                StiffenersStrengthCheck stiffenerInspector = new StiffenersStrengthCheck();
                setValuesForStiffenersStrengthCheck(Report, fillerData, BoltPattern, ref stiffenerInspector, nTorsorsIndex);

                // The anchor checks need at least one anchor in each direction. They must run
                // before checkColumn: checkBolts sets dF_vEd, and checkBolts_BasePlateCut sets
                // dF_tEpRd and m_dFtrEd.
                if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0)
                {
                    checkStatus |= checkBolts(Report, fillerData, BoltPattern, nTorsorsIndex);
                    checkStatus |= checkBolts_BasePlateCut(Report, fillerData, BoltPattern, stiffenerInspector, nTorsorsIndex);
                }

                // Welds and the column are checked for every case, with or without anchors.
                checkStatus |= checkWelds(Report, fillerData, nTorsorsIndex);
                checkStatus |= checkColumn(Report, fillerData, BoltPattern, stiffenerInspector, nTorsorsIndex);
                // checkBolts_BasePlateCut leaves the rows reversed for checkColumn under a negative
                // moment; they are put back for the next load case.
                if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0 && m_dfM[nTorsorsIndex] < 0.0)
                    Array.Reverse(BoltPattern.IntermedDistRows);
            }

            Utils.SetParametersConnectionCapacity(m_joint, this, Report);

            // Weld sizes were recorded only during the first load case, so each weld appears once
            // in this list for the pass.
            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            EC3Utils.addConclusion(Report, checkStatus);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);

            // ConclusionTxt writes the conclusion-only text, and any other setting writes the
            // short report. Both use the .txt name that GetLastReportFilename(true) returns.
            if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // The detailed report goes to .rtf or .html by the same RTF-or-else rule that
            // GetLastReportFilename applies.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return checkStatus;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kStatusUnknown;
        }

        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        #endregion

        /// <summary>
        /// Loads the module settings stored on the joint, each with a fallback, then the load cases
        /// and the materials. When bUsedForChecking is true it also scans the created objects for
        /// plate materials.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.Metric;
            // Starts as Metric, and Utils.getDesignSystem may overwrite it through ref from the
            // joint.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);

            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            // The stored value is an index that Utils.getConcreteClass turns into a class string
            // such as the constructor's C30/37 default.
            int n = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", 0);
            m_sConcreteClass = Utils.getConcreteClass(n);

            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);

            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            m_Steel = (eSteel)Utils.getJointNSAModuleSpecificData(m_joint, this, "Exposed", (int)eSteel.Embedded);

            // The stored GroutLayerType is used as an index into this table: 0 gives 0.2, 1 gives
            // 0.3, and any other value throws IndexOutOfRangeException.
            double[] values = { 0.2, 0.3 };
            int k = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "GroutLayerType", (int)eGroutLayerType.Aggregate_Cem_Mortar);
            m_dGroutLayerValue = values[k];

            // Fills the four parallel arrays from the load cases chosen for this module, detailed
            // or simple torsors depending on the joint.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                                    out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);

            // A single case whose name starts with SimpleMax clears the out flag, so the caller
            // can hide the case name.
            if ((1 == m_sCaseName.Length) && (m_sCaseName[0].StartsWith("SimpleMax")))
                bShowLoadCaseName = false;


            // Plate and stiffener materials start from the settings material, so they are non-null
            // even without created objects. The column material comes from the first input object.
            string sMat = AstorSettings.Instance.GetDefaultString(300, "Material");
            m_BeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_PlateMaterial = new Material(sMat);
            m_StiffenerMaterial = new Material(sMat);

            if (bUsedForChecking)
            {
                string sMat2 = AstorSettings.Instance.GetDefaultString(300, "Material");

                bool m_PlateMatfound = false;
                bool m_StiffenerMatfound = false;
                bool m_ShimPlateMatfound = false;
                bool m_LevelingPlateMatfound = false;

                // For each role prefix, the first created object whose role name starts with it
                // supplies the material and later matches are ignored; the loop stops once all
                // four are found. Role names starting with LandingPlate feed
                // m_LevelingPlateMaterial.
                for (int index = 0; index < m_joint.CreatedObjects.Count; ++index)
                {
                    if (m_joint.CreatedObjects[index].RoleObject.Name.ToString().StartsWith("Baseplate"))
                    {
                        if (!m_PlateMatfound)
                        {
                            m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[index]).Material.ToString());
                            m_PlateMatfound = true;
                        }
                    }
                    if (m_joint.CreatedObjects[index].RoleObject.Name.ToString().StartsWith("Stiffener"))
                    {
                        if (!m_StiffenerMatfound)
                        {
                            m_StiffenerMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[index]).Material.ToString());
                            m_StiffenerMatfound = true;
                        }
                    }
                    if (m_joint.CreatedObjects[index].RoleObject.Name.ToString().StartsWith("ShimPlate"))
                    {
                        if (!m_ShimPlateMatfound)
                        {
                            m_ShimPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[index]).Material.ToString());
                            m_ShimPlateMatfound = true;
                        }
                    }
                    if (m_joint.CreatedObjects[index].RoleObject.Name.ToString().StartsWith("LandingPlate"))
                    {
                        if (!m_LevelingPlateMatfound)
                        {
                            m_LevelingPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[index]).Material.ToString());
                            m_LevelingPlateMatfound = true;
                        }
                    }

                    if (m_PlateMatfound && m_StiffenerMatfound && m_ShimPlateMatfound && m_LevelingPlateMatfound)
                        break;
                }

                if (m_StiffenerMaterial == null)
                    m_StiffenerMaterial = new Material(sMat2);
            }
        }

        /// <summary>
        /// Writes the report header and a subsection naming the column's profile run name, its id
        /// and its material. It recreates the unit formatter first because GenericString formats
        /// the line.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["BasePlateCut_ReportTitle"] + " " + Prompts.Instance["Description"]);

            string sProfileIsMirrored = "";
            string sAstId = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            // Despite its name, this variable holds the profile's run name, which becomes the
            // first argument of the Column prompt.
            sProfileIsMirrored = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();

            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"],
                                 sProfileIsMirrored, sAstId, m_BeamMaterial.MaterialRunName));
        }


        /// <summary>
        /// Returns the formatter created from the joint's units; it is null until CheckJoint or
        /// setInputBeamData has run.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Works out the base plate orientation at the column end next to the joint origin and
        /// returns unit vectors to the right and to the top that lie in the plate. As a side effect
        /// it stores the beam normal, the base normal and the base plane.
        /// </summary>
        private CheckState computeVectors(JointFillerData fillerData,
                                          out IVector3d m_spBase2Right, out IVector3d m_spBase2Top)
        {
            CheckState checkState = CheckState.kOK;

            IBeam spBeam = (IBeam)m_joint.InputObjects[0];

            IPoint3d spPoint = new DSCGEOMCOMLib.Point3dClass();
            spPoint.Create(fillerData.dOrigX, fillerData.dOrigY, fillerData.dOrigZ);

            eBeamEnd eEnd = eBeamEnd.kBeamStart;
            // The stored origin point decides which beam end, and therefore which coordinate
            // system, is used.
            eEnd = spBeam.get_EndAt(spPoint);

            ICS3d spBeamCS = spBeam.getSysCSAt(eEnd);
            IPoint3d spBeamPlBase3dPt = spBeamCS.Origin;

            // The system X axis, reversed at the beam end, so the normal's sense depends on which
            // end carries the plate.
            m_spBeamNormal = spBeamCS.XAxis;
            if (eBeamEnd.kBeamEnd == eEnd)
                m_spBeamNormal.Multiply(-1.0);

            m_spBaseNormal = new DSCGEOMCOMLib.Vector3dClass();

            // nDirection 0 takes the beam normal, 1 takes the stored normal normalized, and 2
            // takes the stored normal and projects it on a plane built from it. Any other value
            // leaves m_spBaseNormal as created.
            if (0 == fillerData.nDirection)
            {
                m_spBaseNormal.setFrom(m_spBeamNormal);
            }

            if (1 == fillerData.nDirection)
            {
                IVector3d spBasePLNor = new DSCGEOMCOMLib.Vector3dClass();
                spBasePLNor.Create(fillerData.dNormX, fillerData.dNormY, fillerData.dNormZ);
                spBasePLNor.Normalize();

                m_spBaseNormal.setFrom(spBasePLNor);
            }

            if (2 == fillerData.nDirection)
            {
                IVector3d spNormTent = new DSCGEOMCOMLib.Vector3dClass();
                spNormTent.Create(fillerData.dNormX, fillerData.dNormY, fillerData.dNormZ);
                spNormTent.Normalize();

                m_spBaseNormal.setFrom(spNormTent);

                IPlane spPlane = new DSCGEOMCOMLib.planeClass();
                spPlane.CreateFromPointAndNormal(spBeamPlBase3dPt, spNormTent);
                m_spBaseNormal.Project(spPlane);
                m_spBaseNormal.Normalize();
            }

            // Intersecting the column with a plane through the section point, normal to the chosen
            // base normal, gives the section coordinate system where the plate sits.
            IPlane spCheckPlane = new DSCGEOMCOMLib.planeClass();
            spCheckPlane.CreateFromPointAndNormal(spBeamPlBase3dPt, m_spBaseNormal);

            ICS3d spCSIntersection;
            Utils.getBeamCSAtPlane(spBeam, spCheckPlane, out spCSIntersection);

            spBeamPlBase3dPt = spCSIntersection.Origin;
            IVector3d spNormalToTest = spCSIntersection.YAxis;
            IVector3d spJointPlaneNormal = spCSIntersection.ZAxis;

            IPlane spPlaneOnYAxis = new DSCGEOMCOMLib.planeClass();
            IPlane spPlaneOnZAxis = new DSCGEOMCOMLib.planeClass();

            spPlaneOnYAxis.CreateFromPointAndNormal(spBeamPlBase3dPt, spNormalToTest);
            spPlaneOnZAxis.CreateFromPointAndNormal(spBeamPlBase3dPt, spJointPlaneNormal);

            // Projecting a copy onto the planes normal to the section Y and Z axes leaves only its
            // component along the section X axis. If that is not codirectional with m_spBeamNormal
            // the base normal is flipped, so the plate normal ends up on the same side as the beam
            // normal.
            IVector3d spNewNormal = new DSCGEOMCOMLib.Vector3dClass();
            spNewNormal.setFrom(m_spBaseNormal);
            spNewNormal.Project(spPlaneOnYAxis);
            spNewNormal.Project(spPlaneOnZAxis);
            spNewNormal.Normalize();

            bool check = spNewNormal.IsCodirectionalWith(m_spBeamNormal);
            if (!check)
            {
                m_spBaseNormal.Multiply(-1.0);
            }

            // The base plane passes through the intersection origin, not the original system
            // origin.
            m_spBasePlane = new DSCGEOMCOMLib.planeClass();
            m_spBasePlane.CreateFromPointAndNormal(spBeamPlBase3dPt, m_spBaseNormal);

            // do projections

            ICS3d spCSBeam;
            spCSBeam = spBeam.get_PhysicalCSAt(eEnd);

            IVector3d spBeamPhysicalBottomFlangeBottomOutterOrientation = spCSBeam.ZAxis;
            spBeamPhysicalBottomFlangeBottomOutterOrientation.Normalize();

            // Horizontal direction across the section: the physical Z axis crossed with the beam
            // normal.
            IVector3d spHorizontalDir = spBeamPhysicalBottomFlangeBottomOutterOrientation.CrossProduct(m_spBeamNormal);
            spHorizontalDir.Normalize();

            IPoint3d spBasePoint = new DSCGEOMCOMLib.Point3dClass();

            IPoint3d spBeamPointAthEnd = spCSBeam.Origin;
            spBasePoint.setFrom(spBeamPointAthEnd);

            // A second point 100 units along that direction. Both points are projected along the
            // beam onto the base plane, and their normalized difference is the right vector lying
            // in the plate.
            m_spBase2Right = new DSCGEOMCOMLib.Vector3dClass();
            m_spBase2Right.setFrom(spHorizontalDir);
            m_spBase2Right.Multiply(100.0);

            spBasePoint.Add(m_spBase2Right);

            IPoint3d spPlBasePoint = m_spBasePlane.PointOnPlane;

            Utils.projectAlongBeam(spBeam, m_spBasePlane, spPlBasePoint, ref spBeamPointAthEnd);
            Utils.projectAlongBeam(spBeam, m_spBasePlane, spPlBasePoint, ref spBasePoint);

            m_spBase2Right = spBasePoint.Subtract(spBeamPointAthEnd);
            m_spBase2Right.Normalize();

            // Top completes the in-plate frame as normal × right, normalized.
            m_spBase2Top = m_spBaseNormal.CrossProduct(m_spBase2Right);
            m_spBase2Top.Normalize();

            return checkState;
        }

        /// <summary>
        /// Sets the four m_dSec offsets from the layout. Layout 0 centres the given plate and
        /// shifts it by the parallel offsets, 1 uses the four projections, 2 fixes the bottom
        /// projection and derives the top from the plate length, and 3 does the reverse. Other
        /// layout values leave the fields as they were.
        /// </summary>
        private CheckState getPlateOffsets(JointFillerData fillerData)
        {
            CheckState checkState = CheckState.kOK;

            // Column depth and top width read from the profile, used to turn plate sizes into side
            // offsets.
            double dbeamheight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            double dbeamwidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.b_top);

            double dBaseLength = 0.0;
            double dBaseWidth = 0.0;
            if (fillerData.nBaseLayout == 0)
            {
                dBaseLength = fillerData.dBaseLength;
                dBaseWidth = fillerData.dBaseWidth;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                dBaseLength = dbeamheight + fillerData.dBaseProj1 + fillerData.dBaseProj2;
                dBaseWidth = dbeamwidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            else
            {
                dBaseLength = fillerData.dBaseLength;
                dBaseWidth = dbeamwidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }

            // Layout 0 example: a plate 400 long on a column 300 deep with OffsetParallelWeb 20
            // gives bottom (400-300)/2-20 = 30 and top 50+20 = 70. The flange offset raises the
            // left offset and lowers the right one in the same way.
            if (fillerData.nBaseLayout == 0)
            {
                m_dSecBottomOffset = (dBaseLength - dbeamheight) / 2.0;
                m_dSecTopOffset = (dBaseLength - dbeamheight) / 2.0;
                m_dSecLeftOffset = (dBaseWidth - dbeamwidth) / 2.0;
                m_dSecRightOffset = (dBaseWidth - dbeamwidth) / 2.0;

                m_dSecBottomOffset -= fillerData.dOffsetParallelWeb;
                m_dSecTopOffset += fillerData.dOffsetParallelWeb;
                m_dSecLeftOffset += fillerData.dOffsetParallelFlange;
                m_dSecRightOffset -= fillerData.dOffsetParallelFlange;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                m_dSecBottomOffset = fillerData.dBaseProj2;
                m_dSecTopOffset = fillerData.dBaseProj1;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
            }
            else if (2 == fillerData.nBaseLayout)
            {
                // Layout 2 example: plate 450, column 300, BaseProj2 40 gives bottom 40 and top
                // 450-300-40 = 110.
                m_dSecBottomOffset = fillerData.dBaseProj2;
                m_dSecTopOffset = dBaseLength - dbeamheight - fillerData.dBaseProj2;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
            }
            else if (3 == fillerData.nBaseLayout)
            {
                // Layout 3 mirrors layout 2: the top comes from BaseProj1 and the bottom takes the
                // rest of the plate length.
                m_dSecBottomOffset = dBaseLength - dbeamheight - fillerData.dBaseProj1;
                m_dSecTopOffset = fillerData.dBaseProj1;
                m_dSecLeftOffset = fillerData.dBaseProj3;
                m_dSecRightOffset = fillerData.dBaseProj4;
            }

            return checkState;
        }


        /// <summary>
        /// Counts the anchor rows that lie within the plate overhang on one side. It walks
        /// IntermedDistRows from the top edge (bTop) or from the bottom edge, adding distances, and
        /// stops at the first row whose distance from the edge reaches the offset. Example: rows
        /// [40,100,100,40] with a top offset of 60 give 40 &lt; 60, count 1, then 140 ≥ 60, stop,
        /// result 1.
        /// </summary>
        private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop)
        {
            int nn = 0;

            double dDistance = 0.0;

            if (bTop)
            {
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; ++i)
                {
                    dDistance += BoltPattern.IntermedDistRows[i];
                    if (dDistance >= m_dSecTopOffset)
                        break;

                    ++nn;
                }
            }
            else
            {
                for (int i = (BoltPattern.IntermedDistRows.Length - 1); i >= 0; --i)
                {
                    dDistance += BoltPattern.IntermedDistRows[i];
                    if (dDistance >= m_dSecBottomOffset)
                        break;

                    ++nn;
                }
            }

            return nn;
        }

        /// <summary>
        /// Builds the anchor pattern as edge-to-row and row-to-row distances. IntermedDistRows
        /// entries 0 to nAnchorNumber2 run from the top edge, the side getPlateOffsets calls top,
        /// to the bottom edge; IntermedDistCols does the same across the width for nAnchorNumber
        /// anchors. The group is centred on the column axis and then moved by the anchor offsets.
        /// </summary>
        private void getBoltPatternOnBeam(JointFillerData fillerData, out RectangularBoltPattern BoltPatternOnBeam)
        {
            double dBaseLength = fillerData.dBaseLength;
            double dBaseWidth = fillerData.dBaseWidth;

            double dHeight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            double dWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.b_top);

            if (fillerData.nAnchorNumber != 0 && fillerData.nAnchorNumber2 != 0)
            {
                // Anchors
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem,
                                                               fillerData.nAnchorNumber2, fillerData.nAnchorNumber, fillerData.dAnchorDiameter, 2);
            }
            else
            {
                BoltPatternOnBeam = new RectangularBoltPattern(m_DesignSystem,
                                                               0, 0, fillerData.dAnchorDiameter, 2);
                return;
            }

            // Distances from the top and bottom plate edges to the plate middle for layout 0; the
            // other layouts replace them with distances to the column centre built from the
            // projections.
            double dAnchGab2Begin = dBaseLength / 2;
            double dAnchGab2End = dBaseLength / 2;

            if (1 == fillerData.nBaseLayout)
            {
                // Layout 1: the column centre lies half the depth plus the top projection from the
                // top edge.
                dAnchGab2Begin = dHeight / 2 + fillerData.dBaseProj1;
                dAnchGab2End = dHeight / 2 + fillerData.dBaseProj2;
            }
            else if (2 == fillerData.nBaseLayout)
            {
                // h is the top overhang left once the column and BaseProj2 are subtracted,
                // matching the top offset in getPlateOffsets.
                double h = dBaseLength - dHeight - fillerData.dBaseProj2;

                dAnchGab2Begin = dHeight / 2 + h;
                dAnchGab2End = dHeight / 2 + fillerData.dBaseProj2;
            }
            else if (3 == fillerData.nBaseLayout)
            {
                double h = dBaseLength - dHeight - fillerData.dBaseProj1;

                dAnchGab2Begin = dHeight / 2 + fillerData.dBaseProj1;
                dAnchGab2End = dHeight / 2 + h;
            }

            // horizontal intermediate distances
            BoltPatternOnBeam.IntermedDistRows[0] = dAnchGab2Begin -
                                                    (fillerData.nAnchorNumber2 - 1) * fillerData.dAnchorInterDist2 / 2.0 - fillerData.dAnchorOffset2 +
                                                    (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelWeb : 0.0);

            for (int i = 1; i < fillerData.nAnchorNumber2; ++i)
            {
                BoltPatternOnBeam.IntermedDistRows[i] = fillerData.dAnchorInterDist2;
            }

            BoltPatternOnBeam.IntermedDistRows[fillerData.nAnchorNumber2] = dAnchGab2End -
                                                                            (fillerData.nAnchorNumber2 - 1) * fillerData.dAnchorInterDist2 / 2.0 + fillerData.dAnchorOffset2 -
                                                                            (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelWeb : 0.0);

            // vertical intermediate distances
            double dAnchGab1BeginValue = dBaseWidth / 2.0;
            double dAnchGab1EndValue = dBaseWidth / 2.0;

            // Layouts other than 0 take the width from the column width and BaseProj3 and
            // BaseProj4 instead of dBaseWidth.
            if (fillerData.nBaseLayout != 0)
            {
                // Add the projections
                dAnchGab1BeginValue = dWidth / 2.0 + fillerData.dBaseProj3;
                dAnchGab1EndValue = dWidth / 2.0 + fillerData.dBaseProj4;
            }

            BoltPatternOnBeam.IntermedDistCols[0] = dAnchGab1BeginValue -
                                                    (fillerData.nAnchorNumber - 1) * fillerData.dAnchorInterDist / 2.0 -
                                                    fillerData.dAnchorOffset + (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelFlange : 0.0);

            for (int i = 1; i < fillerData.nAnchorNumber; ++i)
            {
                BoltPatternOnBeam.IntermedDistCols[i] = fillerData.dAnchorInterDist;
            }

            BoltPatternOnBeam.IntermedDistCols[fillerData.nAnchorNumber] = dAnchGab1EndValue -
                                                                           (fillerData.nAnchorNumber - 1) * fillerData.dAnchorInterDist / 2.0 +
                                                                           fillerData.dAnchorOffset - (fillerData.nBaseLayout == 0 ? fillerData.dOffsetParallelFlange : 0.0);

            // Hole Tolerance definition -symmetrical!
            BoltPatternOnBeam.Hole.HoleTolerance = fillerData.dToleranceValue;
            // Both tolerances take the one stored value, whatever nHoleToleranceDefinition holds.
            BoltPatternOnBeam.Hole.SafetyTolerance = fillerData.dToleranceValue;
        }


        /// <summary>
        /// Checks the anchors as a bolt group under M, N and V for one load case and stores the
        /// resulting shear force in dF_vEd for checkColumn. For a negative moment the row distances
        /// are reversed before the checker is built and restored before returning, so the caller's
        /// pattern comes back unchanged.
        /// </summary>
        private eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData,
                                        RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus checkStatus = eJointStatus.kStatusValid;

            // only the whole bolt assemblies is checked. Prying forces are not calculated.

            bool bBottomShearForce = false;
            if (m_dfM[nTorsorsIndex] < 0.0)
                bBottomShearForce = true;

            // Grip lengths by part: the base plate thickness, and double.MaxValue for the second
            // part.
            double[] dGripLength = new double[2];
            dGripLength[0] = fillerData.dBaseThickness;
            dGripLength[1] = double.MaxValue;

            // Despite its name, this array carries the Fu values of the plate and column
            // materials.
            double[] dInnerWebPlateSectionThicknessArray = new double[2];
            dInnerWebPlateSectionThicknessArray[0] = m_PlateMaterial.Fu;
            dInnerWebPlateSectionThicknessArray[1] = m_BeamMaterial.Fu;

            int nOuterBoltNo = 0;
            // The outer-row count is taken before any reversal: bottom rows for a positive moment,
            // top rows otherwise.
            if (m_dfM[nTorsorsIndex] > 0)//the pressure is at the bottom
                nOuterBoltNo = getNumberOfOuterBolts(BoltPattern, false);//compression
            else
                nOuterBoltNo = getNumberOfOuterBolts(BoltPattern, true);//tension

            // in case the bottom is compressed the gap should be at the  top
            if (bBottomShearForce)
                Array.Reverse(BoltPattern.IntermedDistRows);


            BoltStrengthCheck cChecker = new BoltStrengthCheck(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, dGripLength, dInnerWebPlateSectionThicknessArray);

            cChecker.BoltMaterial = fillerData.strAnchorGrade;
            cChecker.BoltStandard = fillerData.strAnchorType;
            cChecker.ThreadCondition = m_BoltThreadCondition;

            cChecker.NumberOfIdenticalConnObjs = 1;
            cChecker.NumberOfShearPlanes = 1;
            cChecker.SlottedHoles = 0;
            cChecker.BoltCheckingOnMain = true;

            // The plate-side thickness includes the leveling plate only when one is created; the
            // column side uses the profile's t_fw entry.
            cChecker.TiSum_OnPlate = fillerData.dBaseThickness + (fillerData.nCreateLevelingPlate == 1 ? fillerData.dLevelingThickness : 0.0);
            cChecker.TiSum_OnBeam = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_fw);

            cChecker.SecBeamFlange = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_f);

            //how many outer bolt rows available
            cChecker.NumberOfOuterBolts[0] = nOuterBoltNo;
            cChecker.NumberOfOuterBolts[1] = nOuterBoltNo;

            // The bottom entry takes the overhang on the compressed side for the sign of the
            // moment.
            cChecker.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            cChecker.BoltVerticalTopOffset[2] = m_dSecTopOffset;
            cChecker.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
            cChecker.BoltHorizontalRightOffset[2] = m_dSecRightOffset;

            cChecker.StandardEN = m_StandardEN;
            cChecker.Steel = m_Steel;

            // Check takes M, N, V in that order, while BoltShearAndTensionVerification takes N, V
            // and |M|; the argument orders differ and must be kept.
            checkStatus |= (cChecker.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK) ?
                eJointStatus.kStatusValid : eJointStatus.kStatusNotValid;

            checkStatus |= cChecker.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == CheckState.kOK ?
                eJointStatus.kStatusValid : eJointStatus.kStatusNotValid;

            // Read after both checks so the value belongs to this load case.
            dF_vEd = cChecker.ComputeShearForce();

            if (bBottomShearForce)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return checkStatus;
        }

        /// <summary>
        /// Moment check of the anchors against the column section, including the stiffener
        /// inspector, for one load case. Its tension results in dF_tEpRd and m_dFtrEd feed
        /// checkColumn. Grip parts are the base plate with any leveling plate, the column web, and
        /// the spacer stack.
        /// </summary>
        private eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData,
                                        RectangularBoltPattern BoltPattern, StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            eJointStatus checkStatus = eJointStatus.kStatusValid;

            // only the whole bolt assemblies is checked. Prying forces are not calculated.
            double[] dGripLength = new double[3];
            double[] dInnerWebPlateSectionThicknessArray = new double[3];
            double[] dInnerFlangePlateSectionThicknessArray1 = new double[3];

            // The spacer stack is the leveling plate plus each shim set as count × thickness. For
            // example, leveling 10 and two shims of 3 in set 1 give 16.
            double dSpacerThickness = 0.0;
            if (1 == fillerData.nCreateLevelingPlate)
                dSpacerThickness += fillerData.dLevelingThickness;
            dSpacerThickness = dSpacerThickness + fillerData.nShimNumber1 * fillerData.dShimThick1 + fillerData.nShimNumber2 * fillerData.dShimThick2 +
                                fillerData.nShimNumber3 * fillerData.dShimThick3 + fillerData.nShimNumber4 * fillerData.dShimThick4;

            dGripLength[0] = fillerData.dBaseThickness + (1 == fillerData.nCreateLevelingPlate ? fillerData.dLevelingThickness : 0.0);
            dGripLength[1] = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_fw);
            dGripLength[2] = dSpacerThickness;

            // Fu values go to the first array and Fy values to the second, for plate, column and
            // spacer in that order.
            dInnerWebPlateSectionThicknessArray[0] = m_PlateMaterial.Fu;
            dInnerWebPlateSectionThicknessArray[1] = m_BeamMaterial.Fu;
            dInnerWebPlateSectionThicknessArray[2] = m_BeamMaterial.Fu;

            dInnerFlangePlateSectionThicknessArray1[0] = m_PlateMaterial.Fy;
            dInnerFlangePlateSectionThicknessArray1[1] = m_BeamMaterial.Fy;
            dInnerFlangePlateSectionThicknessArray1[2] = m_BeamMaterial.Fy;

            // Both counts are taken before the rows are reversed, so top and bottom refer to the
            // stored orientation.
            int nBottomOuterBoltNo = getNumberOfOuterBolts(BoltPattern, false);//compression
            int nTopOuterBoltNo = getNumberOfOuterBolts(BoltPattern, true);//tension

            ProfileData BeamProfileData = new ProfileData((IBeam)m_joint.InputObjects[0]);

            double dBeamHeight;
            // Applies any column cut to BeamProfileData, reducing its shear area and plastic
            // modulus, before the checker receives it.
            ChangeProfileProperties(fillerData, ref BeamProfileData, out dBeamHeight);

            bool bBottomShearForce = false;
            if (m_dfM[nTorsorsIndex] < 0.0)
                bBottomShearForce = true;

            // in case the bottom is compressed the gap should be at the  top
            if (bBottomShearForce)
                Array.Reverse(BoltPattern.IntermedDistRows);

            // Single-entry lists: column stiffener index 0, and on the end plate the outer-row
            // count on the tension side.
            ArrayList tensileStiffenerIndexesOnColumn = new ArrayList();
            tensileStiffenerIndexesOnColumn.Add(0);
            ArrayList tensileStiffenerNumberOnEndPlate = new ArrayList();
            tensileStiffenerNumberOnEndPlate.Add(m_dfM[nTorsorsIndex] > 0 ? nTopOuterBoltNo : nBottomOuterBoltNo);

            // The joint shows its message whenever either side has more than one outer row; the
            // number is passed unchanged.
            if ((nBottomOuterBoltNo > 1) || (nTopOuterBoltNo > 1))
                m_joint.DisplayMessage(100934, true);

            BoltStrengthCheck_Moment cChecker = new BoltStrengthCheck_Moment(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern,
                                                                   dGripLength, dInnerWebPlateSectionThicknessArray, dInnerFlangePlateSectionThicknessArray1,
                                                                   BeamProfileData, BeamProfileData);

            cChecker.BoltMaterial = fillerData.strAnchorGrade;
            cChecker.BoltStandard = fillerData.strAnchorType;
            cChecker.ThreadCondition = m_BoltThreadCondition;
            cChecker.SlottedHoles = 0;
            cChecker.StiffenerInspector = stiffenerInspector;
            cChecker.StiffenerIndexesOnColumn = tensileStiffenerIndexesOnColumn;
            cChecker.StiffenerIndexesOnEndPlate = tensileStiffenerNumberOnEndPlate;
            cChecker.BeamFlangeThickness = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_f);

            // The first entry is the tension side: top rows for a positive moment, bottom rows
            // otherwise.
            cChecker.NumberOfOuterBolts[0] = m_dfM[nTorsorsIndex] > 0 ? nTopOuterBoltNo : nBottomOuterBoltNo;//how many outer bolt rows available
            cChecker.NumberOfOuterBolts[1] = m_dfM[nTorsorsIndex] > 0 ? nBottomOuterBoltNo : nTopOuterBoltNo;

            cChecker.Welds.dWebWeldThickness = fillerData.dWeldWebValue;
            cChecker.Welds.dFlangeWeldThickness = fillerData.dWeldFlangeTopValue;

            // Three offset slots: entry 0 is zero, entry 1 holds the column-side overhangs with
            // left and right negated, and entry 2 the overhangs as in checkBolts.
            cChecker.BoltVerticalBottomOffset[0] = 0.0;
            cChecker.BoltVerticalBottomOffset[1] = m_dSecBottomOffset;
            cChecker.BoltVerticalBottomOffset[2] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;

            cChecker.BoltVerticalTopOffset[0] = 0.0;
            cChecker.BoltVerticalTopOffset[1] = m_dSecTopOffset;
            cChecker.BoltVerticalTopOffset[2] = m_dSecTopOffset;

            cChecker.BoltHorizontalLeftOffset[0] = 0.0;
            cChecker.BoltHorizontalLeftOffset[1] = -m_dSecLeftOffset;
            cChecker.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;

            cChecker.BoltHorizontalRightOffset[0] = 0.0;
            cChecker.BoltHorizontalRightOffset[1] = -m_dSecRightOffset;
            cChecker.BoltHorizontalRightOffset[2] = m_dSecRightOffset;

            //End plate with stiffener
            PlateData EndPlateProfileData = getPlateData(fillerData);

            // Layouts 2 and 3 flag a flange connection when their fixed projection is negative;
            // the other layouts flag it when the plate is shorter than the column depth.
            if (fillerData.nBaseLayout == 2)
                cChecker.EndPlateFlangeConn = (fillerData.dBaseProj2 < 0.0);
            else if (fillerData.nBaseLayout == 3)
                cChecker.EndPlateFlangeConn = (fillerData.dBaseProj1 < 0.0);
            else
                cChecker.EndPlateFlangeConn = (EndPlateProfileData.L < BeamProfileData.H);
            //End plate with stiffener

            checkStatus |= (cChecker.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.kOK) ? eJointStatus.kStatusValid : eJointStatus.kStatusNotValid;
            dF_tEpRd = cChecker.DesignTensionResistance;
            m_dFtrEd = cChecker.FtrEd;

            return checkStatus;
        }

        /// <summary>
        /// Checks the column-to-plate welds for one load case. A flange weld is checked when the
        /// plate covers the full depth, or for layout 2 or 3 when the matching projection is
        /// positive. The web weld is always checked. Flange welds use |M| and |N| with a shared
        /// effective length, and the web weld uses |V|.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
        {
            eJointStatus checkStatus = eJointStatus.kStatusValid;

            // get the beam data
            double hBeam = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            double tf_beam = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_f);
            double tw_beam = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_fw);

            // get base plate data
            PlateData endPlateProfData = getPlateData(fillerData);

            // The flange weld length defaults to depth minus flange thickness. For layouts 2 and 3
            // it is plate length minus the fixed projection minus half the flange thickness, e.g.
            // 450-40-8 = 402 with a 16 flange.
            double efflength = hBeam - tf_beam;
            if (fillerData.nBaseLayout == 2)
            {
                efflength = (endPlateProfData.L - fillerData.dBaseProj2 - tf_beam / 2.0);
            }
            else if (fillerData.nBaseLayout == 3)
            {
                efflength = (endPlateProfData.L - fillerData.dBaseProj1 - tf_beam / 2.0);
            }

            // flange welds

            if (endPlateProfData.L > hBeam || Utils.Equals(endPlateProfData.L, hBeam) ||
                (fillerData.nBaseLayout == 2 && (fillerData.dBaseProj2 > 0.0 || Utils.Equals(endPlateProfData.L, hBeam))))
            {
                // left flange
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationFlangeLeft_Plate"]);

                // The left flange weld uses the top flange weld size with column and plate
                // materials. It is admitted when L ≥ hBeam, or for layout 2 with a positive
                // BaseProj2.
                WeldInfo weldInfoTmp = new WeldInfo(1, fillerData.dWeldFlangeTopValue, ((IBeam)m_joint.InputObjects[0]),
                                                    new Material[] { m_BeamMaterial, m_PlateMaterial }, eBeamEffectiveLength.kFlange);

                WeldStrengthCheckNew cChecker = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoTmp);

                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldFlangeTopValue, new double[] { fillerData.dBaseThickness, tf_beam });

                checkStatus |= cChecker.CheckConditions();

                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                checkStatus |= cChecker.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), efflength);

                //for welds thickness
                if (nTorsorsIndex == 0)
                {
                    // Weld sizes are recorded only in the first load case so each weld is listed
                    // once.
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(3), Thickness = fillerData.dWeldFlangeTopValue });
                }
            }

            // right flange
            if (endPlateProfData.L > hBeam || Utils.Equals(endPlateProfData.L, hBeam) ||
                (fillerData.nBaseLayout == 3 && (fillerData.dBaseProj1 > 0.0 || Utils.Equals(endPlateProfData.L, hBeam))))
            {
                // right flange
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationFlangeRight_Plate"]);

                // The right flange weld uses the bottom flange weld size, with layout 3 and a
                // positive BaseProj1 as its extra admitting case.
                WeldInfo weldInfoTmp = new WeldInfo(1, fillerData.dWeldFlangeBottomValue, ((IBeam)m_joint.InputObjects[0]),
                                                        new Material[] { m_BeamMaterial, m_PlateMaterial }, eBeamEffectiveLength.kFlange);

                WeldStrengthCheckNew cChecker = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoTmp);

                Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
                WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldFlangeBottomValue, new double[] { fillerData.dBaseThickness, tf_beam });

                checkStatus |= cChecker.CheckConditions();

                Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
                checkStatus |= cChecker.CheckWeldFormula3(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), efflength);

                //for welds thickness
                if (nTorsorsIndex == 0)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(2), Thickness = fillerData.dWeldFlangeBottomValue });
                }
            }

            // web welds

            Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationWeb_Plate"]);

            // The web weld is always checked; layouts 2 and 3 replace its lengths below.
            WeldInfo weldInfoWeb = new WeldInfo(2, fillerData.dWeldWebValue, ((IBeam)m_joint.InputObjects[0]),
                                                new Material[] { m_BeamMaterial, m_PlateMaterial }, eBeamEffectiveLength.kWeb);

            if (fillerData.nBaseLayout == 2)
            {
                // Example: L 450, BaseProj2 40, flange 16, weld 5 gives 450-40-16-10 = 384.
                weldInfoWeb.EffectiveLength = (endPlateProfData.L - fillerData.dBaseProj2 - tf_beam - 2 * fillerData.dWeldWebValue);
                weldInfoWeb.MinimumLength = (endPlateProfData.L - fillerData.dBaseProj2 - tf_beam - 2 * fillerData.dWeldWebValue);
                weldInfoWeb.MinimumLength = (endPlateProfData.L - fillerData.dBaseProj2 - tf_beam - 2 * fillerData.dWeldWebValue);
            }

            if (fillerData.nBaseLayout == 3)
            {
                weldInfoWeb.EffectiveLength = (endPlateProfData.L - fillerData.dBaseProj1 - tf_beam - 2 * fillerData.dWeldWebValue);
                weldInfoWeb.MinimumLength = (endPlateProfData.L - fillerData.dBaseProj1 - tf_beam - 2 * fillerData.dWeldWebValue);
                weldInfoWeb.MinimumLength = (endPlateProfData.L - fillerData.dBaseProj1 - tf_beam - 2 * fillerData.dWeldWebValue);
            }

            WeldStrengthCheckNew cChecker1 = new WeldStrengthCheckNew(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weldInfoWeb);

            Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
            WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldWebValue, new double[] { fillerData.dBaseThickness, tw_beam });

            checkStatus |= cChecker1.CheckConditions();

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            // Only the shear force is used for the web weld.
            checkStatus |= cChecker1.CheckWeldFormula4(Math.Abs(m_dfV[nTorsorsIndex]));

            //for welds thickness
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(1), Thickness = fillerData.dWeldWebValue });
            }

            return checkStatus;
        }


        /// <summary>
        /// Column base checks for one load case. ColumnBasesDesignResistance checks the base first,
        /// then ColumnStrengthCheck_Moment checks the column section. It uses the profile reduced
        /// by any column cut, a plate whose thickness includes leveling and shim plates, and the
        /// shear and tension results the bolt checks left in fields.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData,
                                         RectangularBoltPattern m_BoltPattern, StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            eJointStatus checkStatus = eJointStatus.kStatusUnknown;

            // EN 1993 1-8 §6.2.6.12
            // Flange Tension Resistance: bolts cell stressed in tension

            if (fillerData.nAnchorNumber == 0 || fillerData.nAnchorNumber2 == 0)
            {
                // Without anchors the tension resistance becomes a two-element array of zeros for
                // this and later cases.
                dF_tEpRd = new double[2];
            }

            // EN 1993-1-8 §6.2.7. Check stiffness
            // read the column physical data
            ProfileData ColumnData = new ProfileData((IBeam)m_joint.InputObjects[0]);

            double dCustumHeight;
            // Applies any column cut to ColumnData and returns the remaining height, which is
            // compared with the plate length further down.
            ChangeProfileProperties(fillerData, ref ColumnData, out dCustumHeight);

            // read base plate overlapping beam flanges
            PlateData PlateProfileData = getPlateData(fillerData);

            // add spacer thickness
            if (fillerData.nCreateLevelingPlate == 1)
                PlateProfileData.Thick += fillerData.dLevelingThickness;

            // The effective plate thickness stacks the base plate, the leveling plate and all
            // shims, e.g. 20 + 10 + 2×3 = 36.
            PlateProfileData.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
            PlateProfileData.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
            PlateProfileData.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
            PlateProfileData.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;

            // The stack is given the lowest Fy among base plate, leveling plate and shim plate; a
            // null material is skipped.
            Material BoltGroupMaterial = m_PlateMaterial;
            if (m_LevelingPlateMaterial != null)
                if (BoltGroupMaterial.Fy > m_LevelingPlateMaterial.Fy)
                    BoltGroupMaterial = m_LevelingPlateMaterial;

            if (m_ShimPlateMaterial != null)
                if (BoltGroupMaterial.Fy > m_ShimPlateMaterial.Fy)
                    BoltGroupMaterial = m_ShimPlateMaterial;

            PlateProfileData.Material = BoltGroupMaterial;

            ColumnBasesDesignResistance cColumn = new ColumnBasesDesignResistance(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, ColumnData, m_BoltPattern, PlateProfileData);
            // The anchor count is the product of both directions, and zero when either is zero.
            cColumn.NumberOfBolts = fillerData.nAnchorNumber * fillerData.nAnchorNumber2;
            cColumn.ShearForce = dF_vEd;
            // The flange weld counts only when the plate is at least as long as the column depth.
            cColumn.FlangeWeldThickness = PlateProfileData.L < ColumnData.H ? 0.0 : fillerData.dWeldFlangeTopValue;
            cColumn.DesignTensionResistance = dF_tEpRd;
            cColumn.ConcreteClass = m_sConcreteClass;
            // The tension-side overhang comes first, using the same sign convention as the bolt
            // checks: a positive moment compresses the bottom.
            cColumn.ColumnOffset[0] = m_dfM[nTorsorsIndex] > 0 ? m_dSecTopOffset : m_dSecBottomOffset;
            cColumn.ColumnOffset[1] = m_dfM[nTorsorsIndex] > 0 ? m_dSecBottomOffset : m_dSecTopOffset;
            cColumn.FtrEd = m_dFtrEd;
            cColumn.FrictionCoefficientGLayer = m_dGroutLayerValue;

            // For layouts 2 and 3 a plate shorter than the reduced column height is treated as
            // engaging one flange.
            if (fillerData.nBaseLayout >= 2)
                if (PlateProfileData.L < dCustumHeight)
                    cColumn.NumberOfFlanges = 1;

            // A zero plastic modulus adds an error paragraph, but the checks below still run.
            if (Utils.Equals(ColumnData.SectionPlasticModulus, 0.0))
            {
                Report.AddParagraph("");
                Report.AddParagraph("");
                Report.AddParagraph(Prompts.Instance["BasePlateCut_ErrorMessage"].ToUpper(), ParagraphStatus.kStatusError);
            }

            checkStatus |= (cColumn.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK) ?
                eJointStatus.kStatusValid : eJointStatus.kStatusNotValid;

            // read column data
            ColumnStrengthCheck_Moment cCheckerM = new ColumnStrengthCheck_Moment(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, ColumnData);
            cCheckerM.StiffenerInspector = stiffenerInspector;
            cCheckerM.PlateData = PlateProfileData;
            cCheckerM.MainCustumHeight = dCustumHeight;

            // Distance between stiffener centrelines. Example with sloped stiffeners: height 300,
            // angle 60, thickness 10, no offset, horizontal thickness 10 gives 300 + sin(30°)·10 +
            // 0 + 5 = 310.
            double centerlinesdist = 0.0;
            if (fillerData.nCreateSlopedStiff != 0 && fillerData.nCreateHorizStiff != 0)
            {
                centerlinesdist = fillerData.dSlopedStiffHeight +
                    Math.Sin((fillerData.dSlopedStiffAngle * Math.PI / 180.0) / 2.0) * fillerData.dSlopedStiffThick +
                    fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2.0;
            }
            else if (fillerData.nCutColumnBeam != 0 && fillerData.nCreateHorizStiff != 0)
            {
                centerlinesdist = fillerData.dCutHeight + fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2.0;
            }
            cCheckerM.CenterlinesStiffenersDist = centerlinesdist;

            // When the column is cut and a horizontal stiffener exists, the cut-height formula
            // wins even if sloped stiffeners were also set above.
            if (fillerData.nCutColumnBeam != 0 && fillerData.nCreateHorizStiff != 0)
            {
                cCheckerM.CenterlinesStiffenersDist = fillerData.dCutHeight + fillerData.dHorizOffsetFromSlope + fillerData.dHorizStiffThick / 2.0;
            }

            // Here the moment goes in as |M|, whereas CheckBeam above received the signed value.
            checkStatus |= (cCheckerM.Check(Math.Abs(m_dfM[nTorsorsIndex]), m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK) ?
                eJointStatus.kStatusValid : eJointStatus.kStatusNotValid;

            return checkStatus;
        }

        /// <summary>
        /// Builds the stiffener inspector for one load case, replacing the caller's object through
        /// ref. It sets the stiffener material, the number of weld seams, any diagonal stiffeners,
        /// and a horizontal stiffener when the column is cut or sloped stiffeners exist.
        /// </summary>
        private void setValuesForStiffenersStrengthCheck(JointDesignReport Report, JointFillerData fillerData,
                                                         RectangularBoltPattern BoltPattern, ref StiffenersStrengthCheck stiffenerInspector, int nTorsorsIndex)
        {
            // Stiffeners strength checks

            stiffenerInspector = new StiffenersStrengthCheck(EC3Joints.BasePlateCut, new UnitsManager(m_joint.Units), Report, m_DesignSystem, m_BeamMaterial);

            stiffenerInspector.Haunch.bTopHaunch = false;
            stiffenerInspector.Haunch.bBottomHaunch = false;

            double dBeamHeight, dBeamWidth, dBeamTfW;

            dBeamWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.b_top);
            dBeamHeight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            dBeamTfW = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.t_fw);

            // stiffeners square
            double dDistToEndPlate = (dBeamWidth - dBeamTfW) / 2.0;
            // The stiffener width starts as half of flange width minus web thickness, e.g.
            // (200-10)/2 = 95, and Utils.RecalculateStiffenerWidth then adjusts it in place.
            Utils.RecalculateStiffenerWidth(ref dDistToEndPlate);

            int nNoStiffenerSeams = 1;
            stiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            stiffenerInspector.Stiffeners.nNoSeams = nNoStiffenerSeams;

            // combi welding?
            int nCombiWeld = 0;
            // Only the first created object whose role name is exactly Weld is asked about combi
            // welding.
            for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
                if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld")
                {
                    nCombiWeld = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }

            // Any value other than -1, including the 0 left when no Weld object exists, selects
            // two seams.
            if (nCombiWeld != -1)
            {
                nNoStiffenerSeams = 2;
                stiffenerInspector.Stiffeners.nNoSeams = 2;
            }

            // diag stiffeners?

            stiffenerInspector.Stiffeners.bDiagStiffeners = (1 == fillerData.nCreateSlopedStiff);
            // Diagonal stiffener data, with the seam count chosen above.
            if (1 == fillerData.nCreateSlopedStiff)
            {
                stiffenerInspector.Stiffeners.dWeldThicknessDiag = fillerData.dSlopedStiffWeldValue;
                stiffenerInspector.Stiffeners.dThicknessDiag = fillerData.dSlopedStiffThick;
                stiffenerInspector.Stiffeners.dLengthDiag = fillerData.dSlopedStiffLength;
                stiffenerInspector.Stiffeners.bTensionDiagStiffener = true;
                stiffenerInspector.Stiffeners.nNoSeamsDiag = nNoStiffenerSeams;
                stiffenerInspector.Stiffeners.dAlphaDiag = fillerData.dSlopedStiffAngle;
            }

            if (fillerData.nCreateHorizStiff != 0) // horizontal stiffener added
            {
                // A horizontal stiffener enters the check only together with a column cut or
                // sloped stiffeners.
                if (fillerData.nCutColumnBeam != 0 || fillerData.nCreateSlopedStiff != 0)
                {
                    // horizontal stiffener complete column width
                    stiffenerInspector.Stiffeners.bWebStiff = true;
                    // HorizStiff value 3 means two web stiffeners; any other non-zero value means
                    // one.
                    stiffenerInspector.Stiffeners.nNoWebStiff = (fillerData.nCreateHorizStiff == 3) ? 2 : 1;
                    stiffenerInspector.Stiffeners.dThickWebStiff = fillerData.dHorizStiffThick;
                    stiffenerInspector.Stiffeners.dWidthWebStiff = dDistToEndPlate - fillerData.dHorizStiffWebGap;
                    stiffenerInspector.Stiffeners.dWidthAtTopWebStiff = stiffenerInspector.Stiffeners.dWidthWebStiff;
                    stiffenerInspector.Stiffeners.nCornerFinishWebStiff = 3;

                    // Layout 0 spans the column depth less both flange gaps, while other layouts
                    // use the stored length.
                    if (0 == fillerData.nHorizStiffLayout)
                        stiffenerInspector.Stiffeners.dHeightWebStiff = dBeamHeight - 2 * fillerData.dHorizStiffFlangeGap;
                    else
                        stiffenerInspector.Stiffeners.dHeightWebStiff = fillerData.dHorizStiffLength;
                }
            }
        }


        /// <summary>
        /// Copies each joint parameter the checks use into the struct, each with a default for when
        /// the joint lacks it. Some defaults come from global setting groups keyed by number,
        /// others from the column profile.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // Base plate
            fillerData.dBaseThickness = (double)Utils.getJointParameter(m_joint, "BaseThickness",
                                                                        AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nDirection = (int)Utils.getJointParameter(m_joint, "Direction", 0);
            fillerData.nBaseLayout = (int)Utils.getJointParameter(m_joint, "BaseLayout", 0);
            fillerData.nBaseProjEqual = (int)Utils.getJointParameter(m_joint, "BaseProjEqual", 1);

            fillerData.dBaseProj1 = (double)Utils.getJointParameter(m_joint, "BaseProj1", 0.0);
            fillerData.dBaseProj2 = (double)Utils.getJointParameter(m_joint, "BaseProj2", 0.0);
            fillerData.dBaseProj3 = (double)Utils.getJointParameter(m_joint, "BaseProj3", 0.0);
            fillerData.dBaseProj4 = (double)Utils.getJointParameter(m_joint, "BaseProj4", 0.0);

            double dProfHeight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            double dProfWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.b_top);

            // The default length is column depth + 20, capped at 300: a 250 deep column gives 270,
            // a 290 one gives 300.
            fillerData.dBaseLength = (double)Utils.getJointParameter(m_joint, "BaseLength", (double)(dProfHeight + 20 > 300 ? 300 : dProfHeight + 20));
            fillerData.dBaseWidth = (double)Utils.getJointParameter(m_joint, "BaseWidth", dProfWidth);

            fillerData.dOffsetParallelWeb = (double)Utils.getJointParameter(m_joint, "OffsetParallelWeb", 0.0);
            fillerData.dOffsetParallelFlange = (double)Utils.getJointParameter(m_joint, "OffsetParallelFlange", 0.0);

            // advanced bolt parameters
            fillerData.dAnchorDiameter = (double)Utils.getJointParameter(m_joint, "AnchorDiameter",
                                            AstorSettings.Instance.GetDefaultDouble(402, "Diameter"));

            fillerData.strAnchorType = (string)Utils.getJointParameter(m_joint, "AnchorType",
                                            AstorSettings.Instance.GetDefaultString(402, "Standard"));

            fillerData.strAnchorGrade = (string)Utils.getJointParameter(m_joint, "AnchorGrade",
                                            AstorSettings.Instance.GetDefaultString(402, "Material"));

            fillerData.strAnchorAssembly = (string)Utils.getJointParameter(m_joint, "AnchorAssembly",
                                            AstorSettings.Instance.GetDefaultString(402, "Set"));

            fillerData.nHoleToleranceDefinition = (int)Utils.getJointParameter(m_joint, "HoleToleranceDefinition", 0);

            fillerData.dToleranceValue = (double)Utils.getJointParameter(m_joint, "ToleranceValue",
                                            AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance"));

            fillerData.nCreateWasherPlate = (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherThickness = (double)Utils.getJointParameter(m_joint, "WasherThickness",
                                                                          AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            // Anchors
            fillerData.nAnchorNumber = (int)Utils.getJointParameter(m_joint, "Number", 2);
            fillerData.dAnchorInterDist = (double)Utils.getJointParameter(m_joint, "InterDist", 100.0);
            fillerData.dAnchorOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);

            // Defaults give a 2 by 2 anchor group spaced 100 both ways; nAnchorNumber lies across
            // the width and nAnchorNumber2 along the length.
            fillerData.nAnchorNumber2 = (int)Utils.getJointParameter(m_joint, "Number2", 2);
            fillerData.dAnchorInterDist2 = (double)Utils.getJointParameter(m_joint, "InterDist2", 100.0);
            fillerData.dAnchorOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);

            // Weld
            fillerData.dWeldWebValue = (double)Utils.getJointParameter(m_joint, "WeldWebValue",
                                                                       AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.dWeldFlangeTopValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeTopValue",
                                                AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.dWeldFlangeBottomValue = (double)Utils.getJointParameter(m_joint, "WeldFlangeBottomValue",
                                                AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));

            // added plates
            fillerData.nCreateLevelingPlate = (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
            fillerData.dLevelingThickness = (double)Utils.getJointParameter(m_joint, "LevelingThickness",
                                                                             AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nShimNumber1 = (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
            fillerData.dShimThick1 = (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);

            fillerData.nShimNumber2 = (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
            fillerData.dShimThick2 = (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);

            fillerData.nShimNumber3 = (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
            fillerData.dShimThick3 = (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);

            fillerData.nShimNumber4 = (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
            fillerData.dShimThick4 = (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);


            // stiffeners
            fillerData.nCreateSlopedStiff = (int)Utils.getJointParameter(m_joint, "SlopeStiffener", 0);
            fillerData.dSlopedStiffThick = (double)Utils.getJointParameter(m_joint, "SlopedStiffThickness",
                                                                           AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.dSlopedStiffAngle = (double)Utils.getJointParameter(m_joint, "SlopedStiffAngle", 60.0);

            fillerData.dSlopedStiffHeight = (double)Utils.getJointParameter(m_joint, "SlopedStiffHeight", 300.0);
            fillerData.dSlopedStiffLength = (double)Utils.getJointParameter(m_joint, "SlopedStiffLength", 350.0);

            fillerData.dSlopedStiffWeldValue = (double)Utils.getJointParameter(m_joint, "SlopedStiffenerWeld",
                                                                               AstorSettings.Instance.GetDefaultDouble(800, "Thickness"));

            fillerData.nCreateHorizStiff = (int)Utils.getJointParameter(m_joint, "HorizStiff", 0);
            fillerData.dHorizStiffThick = (double)Utils.getJointParameter(m_joint, "HorizStiffThick",
                                                                          AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.nHorizStiffLayout = (int)Utils.getJointParameter(m_joint, "HorizStiffLayout", 0);

            fillerData.dHorizStiffLength = (double)Utils.getJointParameter(m_joint, "HorizStiffLength", 0.0);
            fillerData.dHorizStiffWebGap = (double)Utils.getJointParameter(m_joint, "HorizStiffWebGap", 0);
            fillerData.dHorizStiffFlangeGap = (double)Utils.getJointParameter(m_joint, "HorizStiffFlangeGap", 0);
            fillerData.dHorizOffsetFromSlope = (double)Utils.getJointParameter(m_joint, "HorizStiffOffset", 0);

            fillerData.nCreateVertStiff = (int)Utils.getJointParameter(m_joint, "VertStiff", 0);
            fillerData.dVertStiffThick = (double)Utils.getJointParameter(m_joint, "VertStiffThick",
                                                                         AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));

            fillerData.dVertStiffHeight = (double)Utils.getJointParameter(m_joint, "VertStiffHeight", dProfHeight / 2.0);
            fillerData.dVertStiffWidth = (double)Utils.getJointParameter(m_joint, "VertStiffWidth", dProfWidth / 2.0 - 20.0);

            // shortcutting column
            fillerData.nCutColumnBeam = (int)Utils.getJointParameter(m_joint, "ColumnCut", 2);
            // ColumnCut defaults to 2. Without a stored value the column counts as cut, but
            // ChangeProfileProperties uses its cap plate branch only for value 1.
            fillerData.nCutColumnWidthLayout = (int)Utils.getJointParameter(m_joint, "CutLayout", 1);

            fillerData.dCutWidth = (double)Utils.getJointParameter(m_joint, "ColumnCutWidth", 10);
            // Utils.getUnitDependentValue picks one of the two given defaults according to the
            // joint.
            fillerData.dCutHeight = (double)Utils.getJointParameter(m_joint, "CutHeight", Utils.getUnitDependentValue(m_joint, 300.0, 12 * 25.4));
            fillerData.dCutProjection = (double)Utils.getJointParameter(m_joint, "ColumnCutProj", 10);

            fillerData.nCreateCapPlate = (int)Utils.getJointParameter(m_joint, "CapPlate", 1);
            fillerData.dCapPlateThickness = (double)Utils.getJointParameter(m_joint, "CapPlateThickness", 10);
            fillerData.dCapPlateWidth = (double)Utils.getJointParameter(m_joint, "CapPlateWid", dProfWidth);

            // coordinate system
            fillerData.dOrigX = (double)Utils.getJointParameter(m_joint, "OrigX", 0.0);
            fillerData.dOrigY = (double)Utils.getJointParameter(m_joint, "OrigY", 0.0);
            fillerData.dOrigZ = (double)Utils.getJointParameter(m_joint, "OrigZ", 0.0);

            // With no stored normal the default is (0, 0, 1), used by computeVectors for
            // nDirection 1 and 2.
            fillerData.dNormX = (double)Utils.getJointParameter(m_joint, "NormX", 0.0);
            fillerData.dNormY = (double)Utils.getJointParameter(m_joint, "NormY", 0.0);
            fillerData.dNormZ = (double)Utils.getJointParameter(m_joint, "NormZ", 1.0);
        }

        /// <summary>
        /// Plate length and width follow the same layout rules as getPlateOffsets. Thickness is the
        /// base plate alone, and callers add spacers themselves.
        /// </summary>
        private PlateData getPlateData(JointFillerData fillerData)
        {
            PlateData BasePlateData = new PlateData();

            double dHeight = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.hgt_Web);
            double dWidth = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.b_top);

            double dBaseLength = 0.0;
            double dBaseWidth = 0.0;

            if (fillerData.nBaseLayout == 0)
            {
                dBaseLength = fillerData.dBaseLength;
                dBaseWidth = fillerData.dBaseWidth;
            }
            else if (1 == fillerData.nBaseLayout)
            {
                dBaseLength = dHeight + fillerData.dBaseProj1 + fillerData.dBaseProj2;
                dBaseWidth = dWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }
            else
            {
                dBaseLength = fillerData.dBaseLength;
                dBaseWidth = dWidth + fillerData.dBaseProj3 + fillerData.dBaseProj4;
            }

            BasePlateData.W = dBaseWidth;
            BasePlateData.L = dBaseLength;
            BasePlateData.Thick = fillerData.dBaseThickness;

            return BasePlateData;
        }

        /// <summary>
        /// Applies a column cut to the profile data: it reduces the shear area and the returned
        /// height to the part left between the cuts and sets the plastic modulus for the cut, cap
        /// plate or uncut case. dBeamHeight is the full depth when nothing is cut.
        /// </summary>
        private void ChangeProfileProperties(JointFillerData fillerData, ref ProfileData profData, out double dBeamHeight)
        {
            // read base plate overlapping beam flanges
            PlateData PlateProfileData = getPlateData(fillerData);

            // check cut width
            // custom tensile area width

            double dCustomTensileMemberWidth = 0;

            if (fillerData.nCutColumnBeam != 0)
            {
                // is the cut width computed or predefined?
                if (fillerData.nCutColumnWidthLayout == 1)
                {
                    // With a computed width, the cut on each side is whatever the plate plus both
                    // projections leaves. Example: depth 500, plate 300, projection 10 gives
                    // (500-320)/2 = 90 per side and a remaining height of 320.
                    double tempwidth = PlateProfileData.L + 2.0 * fillerData.dCutProjection;
                    if (tempwidth < profData.H)
                        dCustomTensileMemberWidth = (profData.H - tempwidth) / 2.0;
                    else
                        dCustomTensileMemberWidth = 0.0;
                }
                else
                    dCustomTensileMemberWidth = fillerData.dCutWidth;
            }

            dBeamHeight = profData.H;

            if (fillerData.nCutColumnBeam != 0)
            {
                if (fillerData.nCutColumnWidthLayout == 1)
                {
                    double tempwidth = PlateProfileData.L + 2.0 * fillerData.dCutProjection;
                    if (tempwidth < profData.H)
                    {
                        profData.ShearArea = tempwidth * profData.tw;
                        dBeamHeight = tempwidth;
                    }
                }
                else
                {
                    // A predefined width is cut from both ends, so the remaining height is H -
                    // 2·dCutWidth.
                    profData.ShearArea = (profData.H - 2.0 * fillerData.dCutWidth) * profData.tw;
                    dBeamHeight = profData.H - 2.0 * fillerData.dCutWidth;
                }
            }

            // A positive cut with a cap plate and ColumnCut 1 uses the haunch modulus formula; any
            // other positive cut uses the reduced-section modulus, and no cut uses the full
            // profile modulus.
            if (dCustomTensileMemberWidth > 0.0)
            {
                if (fillerData.nCreateCapPlate != 0 && fillerData.nCutColumnBeam == 1)
                {
                    double tanangle = Math.Tan(dCustomTensileMemberWidth / fillerData.dCutHeight);

                    double actualCutWidthProjection = 0.0;

                    actualCutWidthProjection = fillerData.dCapPlateThickness / Math.Cos(tanangle);
                    double dCapPlateHeight = actualCutWidthProjection;

                    // When the cut is shallower than the flange, the remaining flange thickness is
                    // added to the cap plate height.
                    if (dCustomTensileMemberWidth < profData.tf)
                    {
                        dCapPlateHeight += (profData.tf - dCustomTensileMemberWidth);

                        profData.SectionPlasticModulus = Utils.getSectionPlasticModulus4Haunch(dCapPlateHeight, profData.tw, profData.H - 2.0 * profData.tf + 2.0 * dCapPlateHeight,
                                                                                               fillerData.dCapPlateWidth, 0.0, 0.0, 0.0, 0.0);
                    }
                    else
                    {
                        profData.SectionPlasticModulus = Utils.getSectionPlasticModulus4Haunch(dCapPlateHeight, profData.tw, dBeamHeight + 2.0 * dCapPlateHeight,
                                                                                               fillerData.dCapPlateWidth, 0.0, 0.0, 0.0, 0.0);
                    }
                }
                else
                {
                    // compute plastic section modulus
                    profData.SectionPlasticModulus = Utils.getSectionPlasticModulus((IBeam)m_joint.InputObjects[0], dCustomTensileMemberWidth, dCustomTensileMemberWidth);
                }
            }
            else
            {
                profData.SectionPlasticModulus = Utils.getPlasticCrossSectModulus(((IBeam)m_joint.InputObjects[0]).getProfType(), false);
            }
        }

        /// <summary>
        /// Value type holding the joint parameters read by readFillerData. Only readFillerData
        /// takes it by ref; the other helpers receive copies, so changes they made would not reach
        /// CheckJoint.
        /// </summary>
        private struct JointFillerData
        {
            // Base plate
            public double dBaseThickness;

            /// <summary>
            /// nDirection selects the normal mode in computeVectors (0 to 2), and nBaseLayout the
            /// plate sizing rule (0 to 3) used by the offset, pattern and plate helpers.
            /// </summary>
            public int nDirection;
            public int nBaseLayout;
            public int nBaseProjEqual;

            public double dBaseProj1;
            public double dBaseProj2;
            public double dBaseProj3;
            public double dBaseProj4;

            public double dBaseLength;
            public double dBaseWidth;

            public double dOffsetParallelWeb;
            public double dOffsetParallelFlange;

            //advanced Bolt parameters
            public double dAnchorDiameter;
            public string strAnchorType;
            public string strAnchorGrade;
            public string strAnchorAssembly;
            public int nHoleToleranceDefinition;
            public double dToleranceValue;
            public int nCreateWasherPlate;
            public double dWasherThickness;

            // Anchors set 1
            public int nAnchorNumber;
            public double dAnchorInterDist;
            public double dAnchorOffset;

            // Anchors set 2
            public int nAnchorNumber2;
            public double dAnchorInterDist2;
            public double dAnchorOffset2;

            // Welds
            public double dWeldWebValue;
            public double dWeldFlangeTopValue;
            public double dWeldFlangeBottomValue;

            // Extra plates
            public int nCreateLevelingPlate;
            public double dLevelingThickness;

            public int nShimNumber1;
            public double dShimThick1;

            public int nShimNumber2;
            public double dShimThick2;

            public int nShimNumber3;
            public double dShimThick3;

            public int nShimNumber4;
            public double dShimThick4;

            // stiffeners
            public int nCreateSlopedStiff;
            public double dSlopedStiffThick;
            public double dSlopedStiffAngle;

            public double dSlopedStiffHeight;
            public double dSlopedStiffLength;
            public double dSlopedStiffWeldValue;

            public int nCreateHorizStiff;
            public double dHorizStiffThick;
            public int nHorizStiffLayout;
            public double dHorizStiffLength;
            public double dHorizStiffWebGap;
            public double dHorizStiffFlangeGap;
            public double dHorizOffsetFromSlope;

            public int nCreateVertStiff;
            public double dVertStiffThick;
            public double dVertStiffHeight;
            public double dVertStiffWidth;

            // shortcutting column
            public int nCutColumnBeam;
            /// <summary>
            /// A non-zero nCutColumnBeam marks the column as cut, and layout 1 computes the cut
            /// width from the plate instead of using dCutWidth.
            /// </summary>
            public int nCutColumnWidthLayout;
            public double dCutWidth;
            public double dCutHeight;
            public double dCutProjection;

            public int nCreateCapPlate;
            public double dCapPlateThickness;
            public double dCapPlateWidth;

            // coordinate system
            public double dOrigX;
            public double dOrigY;
            public double dOrigZ;

            public double dNormX;
            public double dNormY;
            public double dNormZ;
        }
    }
}
