/*
 * Checks a tube column base plate joint against Eurocode 3 and writes a short text report and a
 * detailed report for it, working as a joint design module behind INodeStressAppModule. CheckJoint
 * drives the work: setDefaultValues loads settings, materials and per-case forces into fields,
 * readFillerData copies the joint's geometry parameters into a JointFillerData struct, and
 * getPlateOffsets derives the four section-to-plate-edge offsets. For each load case it builds a
 * bolt grid, merged from upper and side patterns for rectangular plates or laid on a circle for
 * round ones. It then runs the bolt, plate bending, weld, column base and rotational stiffness
 * checks in that order. These checks hand results to one another through private fields, so the
 * order of calls in the loop matters.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using DotNetRoots;
using DSCGEOMCOMLib;
using DotNetRoots.DatabaseAccess;
using AstDocReport;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IPoint3dArray = AstSTEELAUTOMATIONLib.IPoint3dArray;
using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
namespace EC3JointDesign
{

    /// <summary>
    /// Exposed to COM under a fixed identifier so the host can create it through
    /// INodeStressAppModule. One instance keeps its settings, per-case forces and intermediate
    /// check results in fields between calls, and CheckJoint overwrites most of them on each run.
    /// </summary>
    [ComVisible(true)]
    [Guid("A395E654-F666-43fb-9BD1-EA3BCE00889F")]
    public class TubeBasePlateDesign : INodeStressAppModule
    {
        /// <summary>
        /// Seeds defaults so the dialogs can read values before any check has run. When CheckJoint
        /// runs, setDefaultValues replaces nearly all of them with values from the joint's stored
        /// module data. m_WeldsThickness is created only here, so it lives as long as the instance
        /// and is never emptied by a check.
        /// </summary>
        public TubeBasePlateDesign()
        {      
            m_DesignSystem = DesignSystem.Metric;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_sCaseName = new string[1];
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
            m_sConcreteClass = "C30/37";
            m_StandardEN = eStandardEN.EN_10025;
            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_DisplayOptions = eDisplayOptions.kWhenNecessary;
            m_dGroutLayerValue = 0.0;
            m_WeldsThickness = new List<WeldInfo>();
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~TubeBasePlateDesign()
        {
        }
        #region Properties
        /// <summary>
        /// Joint
        /// </summary>
        public StressModuleJoint Joint
        {
            get
            {
                // Most methods dereference this joint without a null test, so the host must set it
                // before calling CheckJoint, GetLastReportFilename or any page method.
                return m_joint;
            }
            set
            {
                m_joint = value;
            }
        }
        /// <summary>
        /// ModuleName
        /// </summary>
        public string ModuleName
        {
            get
            {
                // A fixed display name that does not change with the chosen EN standard or the
                // design system.
                return "EC3 Design";
            }
        }
        /// <summary>
        /// Standard
        /// </summary>
        public string Standard
        {
            get
            {
                return "Standard";
            }
            // The setter discards its value and the getter returns a fixed literal, so nothing
            // stored here reaches the checks. The steel standard used in the design comes from
            // m_StandardEN instead.
            set
            {
            }
        }
        #endregion
        #region Private members
        /// <summary>
        /// Private members
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        private StressModuleJoint m_joint;          // stress joint
        private DesignSystem m_DesignSystem;                // Design system
        /// <summary>
        /// The Get...Page methods create these dialog objects on demand, and the matching Free
        /// method disposes and clears them. A null value means no page of that kind is alive.
        /// </summary>
        private TorsorsDlg m_pTorsorsPage = null;                     // torsor page		
        private SimpleTorsorsDlg m_SimpleTorsorsPage = null;		// Simple torsor page	
        private SettingsDlg m_SettingsPage = null;                    // Settings page
        private eBoltThreadCondition m_BoltThreadCondition;			// Bolt thread condition		
		private eDetailedReportFormat m_DetailedReportFormat;		// Detailed report format	
	    private eTextReportFormat m_ConclusionReportFormat;			// The format of the conclusion report
        /// <summary>
        /// Exposed through RecalculateSimpleMaxTorsor for the dialogs. Nothing in the check path of
        /// this class reads it.
        /// </summary>
        private int m_nRecalculateSimpleMaxTorsor;			// Recalculate simple max torsor
	    private string m_sConcreteClass;							// Concrete class
        private eStandardEN m_StandardEN;							// The standard for Eurocode3 design
        private eDisplayOptions m_DisplayOptions;					// Display options for the formulas report
        /// <summary>
        /// Indexed in step with m_dfM, m_dfN and m_dfV: entry i names the load case whose moment,
        /// axial force and shear force sit at index i. Utils.computeTheEfforts replaces the
        /// one-element array allocated here.
        /// </summary>
        private string[] m_sCaseName = new string[1];				// The names of the cases
        private double[] m_dfM;									// The bending moments
        /// <summary>
        /// checkBolts sets this from the smallest bolt shear resistance, and checkColumn passes it
        /// on as the shear force of the base. checkBolts must therefore run before checkColumn for
        /// each case.
        /// </summary>
        private double dF_vEd;								// Shear force;
        /// <summary>
        /// Per-row tension resistances that checkBolts_BasePlateCut publishes and checkColumn hands
        /// to the column base resistance check.
        /// </summary>
        private double[] dF_tEpRd;							// Design tension resistance of the base plate;
        private double[] m_dFtrEd;							// Required tendon design force;
        /// <summary>
        /// checkColumn fills the lever arms for each case, and checkRotationalStiffness reads them
        /// for that same case.
        /// </summary>
        private double[] m_dZCompression;		//The lever-arm of compression (used in checking rotational stiffness)
        private double[] m_dZTension;			//The lever-arm of tension (used in checking rotational stiffness)
        private double[] m_dHr;					//The Hr distances for each case (used in checking rotational stiffness)
        /// <summary>
        /// Prying and extension flags per row, taken from the plate bending check in
        /// checkBolts_BasePlateCut and passed unchanged to the rotational stiffness check together
        /// with m_dHr.
        /// </summary>
        private int[] m_nIsDevelopedPryingEffect;
        private int[] m_nIsOnExtension;
        private double[] m_dfN;									// The axial forces
        private double[] m_dfV;									// The shear forces
        private Material m_BeamMaterial;						// The beam material
        /// <summary>
        /// Starts as the steel named in the global settings. When checking, it is replaced by the
        /// material of the first created part whose role name starts with Baseplate.
        /// </summary>
        private Material m_PlateMaterial;						// The base plate material
        private Material m_StiffenerMaterial;					// The stiffener material
        /// <summary>
        /// These stay null unless a created part has a ShimPlate or LandingPlate role name.
        /// checkColumn skips a null material when it picks the weakest plate.
        /// </summary>
        private Material m_ShimPlateMaterial;						// The shim material
        private Material m_LevelingPlateMaterial;						// The leveling plate material
        /// <summary>
        /// Distances from the section faces to the plate edges, set by getPlateOffsets and read by
        /// every bolt layout builder and every check. Top and bottom run across the section width,
        /// and left and right run along its depth.
        /// </summary>
        private double m_dSecBottomOffset;
        private double m_dSecTopOffset;
        private double m_dSecLeftOffset;
        private double m_dSecRightOffset;
        private eLoadDirection m_LoadDirection;							// Direction of the load
        /// <summary>
        /// setDefaultValues sets this to 0.2 or 0.3 from the GroutLayerType index. checkColumn
        /// passes it on as the friction coefficient of the grout layer.
        /// </summary>
        private double m_dGroutLayerValue;					// Friction coefficient of the grout layer value
        private double m_dBeffFlange;							// The Beff value under flange in compression case
        private double m_dLeffFlange;		
							                    // The Leff value under flange in compression case
        private int m_nCaseDesignResistance;				// The case from where the design value of the resistance was taken
        private double m_dE;
        private double m_dMjRd;									// The bending resistance at end of beam axis
        /// <summary>
        /// Outer bolt and outer row counts for each side. getNumberOfOuterBoltsSpecificCases
        /// recomputes them for every load case. Upper and lower follow the sign of the moment, not
        /// fixed plate sides.
        /// </summary>
        private int m_nNumberOfUpperOuterBolts;
        private int m_nNumberOfLowerOuterBolts;
        private int m_nNumberOfUppOuterRowsBolts;
        private int m_nNumberOfLowOuterRowsBolts;
        /// <summary>
        /// The weld sizes listed near the end of the report. checkWelds appends one entry on the
        /// first load case of each check.
        /// </summary>
        private List<WeldInfo> m_WeldsThickness;
                            // The weld thickness - used for re-checking in column base
        #endregion
        #region INodeStressAppModule members
        /// <summary>
        /// DesignEngineAvailable
        /// </summary>
        public bool DesignEngineAvailable()
        {
            // Always reports that a design engine is present, so the host may offer the check.
            return true;
        }
        //!
        // Returns the status of the joint.
        //! HRESULT ExportJoint (JointStatus *jntStatus);
        /// <summary>
        /// ExportJoint
        /// </summary>
        public eJointStatus ExportJoint()
        {
            // No export takes place, so the status is always unchecked, which matches
            // GetProcessingModes reporting export as unavailable.
            eJointStatus bExportSucceeded = eJointStatus.jsUnchecked;
            return bExportSucceeded;
        }
        //!
        // This method should free any GDI objects in the loaded UserPages.
        // This will be called externally whenever the page receives a
        // WM_SETFONT message.
        //! HRESULT FreeUserPages ();
        /// <summary>
        /// FreeUserPages
        /// </summary>
        public void FreeUserPages()
        {
            // Disposes the torsors page and the settings page, then clears their fields. A second
            // call finds null and does nothing. FreeUserTorsorsPage releases the simple torsors
            // page separately.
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
        //!
        // This method should free any GDI objects in the loaded UserTorsorsPage.
        // This will be called externally whenever the page receives a
        // WM_SETFONT message.
        //! HRESULT FreeUserTorsorsPage ();
        /// <summary>
        /// FreeUserTorsorsPage
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            // Disposes only the simple torsors page created by GetUserTorsorsPage, then clears its
            // field.
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }        
        //!
        // Sends the Feature name to the Main Application.
        //! HRESULT GetFeatureName(BSTR *bstrFeatureName);
        // \ingroup INTERFACE_METHODS
        /// <summary>
        /// GetFeatureName
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
			// A fixed key that identifies this module to the host. It is always set and the method
			// always returns true.
			FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }
        //!
        // Reset any cached information related to the 'despatcher' that has become 
        // invalid as a result of a change in the solution environment.
        //! HRESULT InvalidFeature(long reserved);
        /// <summary>
        /// InvalidFeature
        /// </summary>
        public void InvalidFeature(Int32 reserved)
        {
        }
        //!
        // [deprecated in AutoCAD 2009]
        // Filename of the optional export what should be activated in 
        // the CreateJointReport function
        //! HRESULT GetExportName (BSTR* bstrExportName);
        /// <summary>
        /// GetExportName
        /// </summary>
        public string GetExportName()
        {
	        	// Always empty, because the module offers no export file.
	        	return "";
        }
        //!
        // [deprecated in AutoCAD 2009] 
        // Filename of the optional import what should be activated in 
        // the PresizeJoint function
        //! HRESULT GetImportName (BSTR* bstrImportName);
        /// <summary>
        /// GetImportName
        /// </summary>
        public string GetImportName()
        {
	        	// Always empty, because the module offers no import file.
	        	return "";
        }
        //!
        // Essential for presentation of the report in AstorEXE
        //Get fileName of the last report.
        // If parameter is true you should receive the report that you have
        // generated in quick report mode, otherwise you should receive
        // the report what you have generated in professional report mode.
        // Renamed (INoDeXmlNodeJointApp->)IStressModuleJoint->IModuleApp->GetLastReportFilename: 
        // \brief <h3><b>Renamed</b> (INoDeXmlNodeJointApp->)IStressModuleJoint->IModuleApp->GetLastReportFilename</h3>
        // The function is based on older INoDeXmlNodeJointApp where the input argument bStandard was in brackets
        // and it had parameter iReportType (0 = normal, 1 = detailed).
        // \remarks The programmer should use GetModuleOutputFileName which now replaces the parametric dependency
        // with specific functions GetModuleOutputQuickReportFileName() and GetModuleOutputProfessionalReportFileName().
        //BSTR GetLastReportFilename(BOOL bQuickReportFilename);
        /// <summary>
        /// GetLastReportFilename
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report is always the text file that CheckJoint writes, so its name ends in
            // .txt whatever the detailed format is.
            if (bQuickReportFilename == true)
            {
                return m_joint.GetModuleOutputFileName(this) + ".txt";
            }

            // Reads the stored ReportFormat, falling back to the global default when the joint has
            // none. As a side effect it records the choice in m_DetailedReportFormat.
            int nNSAReportFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(DotNetConstants.eDatabases.JointDesign, "JointDesignReportFormat"));

            if (nNSAReportFormat == (int)eDetailedReportFormat.RTF)
            {
                m_DetailedReportFormat = eDetailedReportFormat.RTF;
                return m_joint.GetModuleOutputFileName(this) + ".rtf";
            }
            // Any stored value other than RTF, including numbers that match no format, yields the
            // .html name.
            m_DetailedReportFormat = eDetailedReportFormat.HTML;
            return m_joint.GetModuleOutputFileName(this) + ".html";
        }
        //!
        // Essential for module despatching in AstorEXE
        // If any of the processing modes is available, the relevant variable should be set to TRUE.
        //! void GetProcessingModes(BOOL* bCheckAvailable, BOOL* bPresizeAvailable, BOOL* bImportAvailable, BOOL* bExportAvailable, BOOL* bUseLoadCasesAvailable);
        /// <summary>
        /// GetProcessingModes
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
		out bool bImportAvailable, out bool bExportAvailable,
		out bool bUseLoadCasesAvailable)
        {
	        // Only checking and load-case use are offered. Presize, import and export stay off, in
	        // line with PresizeJoint, ImportJoint and ExportJoint, which each return an unchecked
	        // status.
	        bCheckAvailable = true;             // Check                           
	        bPresizeAvailable = false;          // Presize
	        bImportAvailable = false;           // Import
	        bExportAvailable = false;           // Export
	        bUseLoadCasesAvailable = true;      // Use load cases
        }
        //!
        // Allows user to add User pages into the tree view.
        // All pages must be INTEGRAL_SIZE.
        //! void GetUserPages (RulePageArray *pagesRet, PropertySheetData *pPropSheetData);
        /// <summary>
        /// GetUserPages
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            // Creates the torsors dialog and gives it a reference back to this module through
            // setJoint. The host receives only the window handle, wrapped in a rule page, and
            // FreeUserPages disposes the dialog later.
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);
            RulePage page = m_joint.CreateRulePage();
            page.title = 88136;
            page.hWnd = (int)m_pTorsorsPage.Handle;
            pagesRet.Add(page);
        }
        //!
        // Allows user to add SettingsPages
        // Carefull! Settings will be applied for all joints calculated in the 
        // same user session.
        //! void GetUserSettingsPages (RulePageArray *pagesSettingsRet, PropertySheetData *pPropSheetData);
        /// <summary>
        /// GetUserSettingsPages
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            // Use this to change the title (standard title is "Module specific settings...").
            pPropSheetData.SheetPrompt = 88140;

            // Creates the settings dialog the same way as the torsors page. The host receives only
            // its handle, and FreeUserPages disposes it.
            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage page = m_joint.CreateRulePage();
            page.title = 88140;
            page.hWnd = (int)m_SettingsPage.Handle;
            pagesSettingsRet.Add(page);
        }
        //!
        // Once the user has pressed the Check button, this method is called to 
        // retrieve the required simple torsors from joint user-page.
        // The page itself remains opened
        //! void GetUserTorsorsPage (RulePage *pageRet);
        /// <summary>
        /// GetUserTorsorsPage
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            // Creates the simple torsors dialog and places its handle in the page the host
            // supplies. FreeUserTorsorsPage disposes it.
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);
            pageRet.hWnd = (int)m_SimpleTorsorsPage.Handle;
        }        
        //!
        // Imports joint definition from the *.jnt file.
        // All forces created are FORCE_ESTIMATED.
        //! HRESULT ImportJoint (JointStatus *jntStatus);
        /// <summary>
        /// ImportJoint
        /// </summary>
        public eJointStatus ImportJoint()
        {
            // No import takes place, so the status stays unchecked.
            eJointStatus bStatusFlag = eJointStatus.jsUnchecked;
            return bStatusFlag;
        }
        /// <summary>
        /// CheckJoint
        /// </summary>
        public eJointStatus CheckJoint()
        {
            // The status starts as unchecked and is returned unchanged when the joint lacks
            // exactly one input object, the tube column. In that case no report is built and no
            // file is written.
            eJointStatus bCheckSucceeded = eJointStatus.jsUnchecked;
            if (m_joint.InputObjects.Count != 1) return bCheckSucceeded;
            // From here the status starts as OK. Each check result is merged in with bitwise OR,
            // so any bit set by any check in any load case stays set in the returned status.
            bCheckSucceeded = eJointStatus.jsOK;

            JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));            
            Report.Name = Prompts.Instance["TubeBasePlate_ReportTitle"];
            // Joint settings and warnings
            bool bShowLoadCaseName;
            // Must run before anything below. It fills the forces, case names, materials and
            // settings fields that the report sections and every check read.
            setDefaultValues(true, out bShowLoadCaseName);
            // Created after setDefaultValues and before the first GenericString.Format call,
            // because GenericString only returns this field.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));            
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["TubeBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);

            List<string> sBuiltinCodes = new List<string>();
            // The list of built-in codes passed to addConnectedElements holds one entry, read from
            // the control database.
            sBuiltinCodes.Add(AstCrtlDb.Instance.readUPS_PRP(40102));
            EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, sBuiltinCodes);
            EC3Utils.addForcesAtEdges();
            // Lists the moment, axial force and shear force of each case, taken from the arrays
            // that setDefaultValues filled.
            EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
            EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3TubeBasePlate_NSAModule");

            // Free forms data
            JointFillerData fillerData = new JointFillerData();
            // readFillerData takes the struct by ref and fills it in place. Every later helper
            // receives a copy, so any change a helper makes to the struct does not reach the next
            // helper.
            this.readFillerData(ref fillerData);
            // Must run before the per-case loop, because the bolt pattern builders and all the
            // checks read the four m_dSec...Offset fields it sets.
            CheckState nOffsetsResult = this.getPlateOffsets(fillerData);

            // Loop Cases
            double dM_plate;
            double dMx_plate;
            int nTorsorsIndex;
            int[] nBoltsIndex;
            double[] dLeffMin_plate;
            int nBoltsLength;
            RectangularBoltPattern TopBoltPattern;
            RectangularBoltPattern SideBoltPattern;
            RectangularBoltPattern TransfBoltPattern;
            // One pass per load case, named in the report. The bolt patterns are rebuilt on every
            // pass, and the outer bolt counts are taken again from the sign of this case's moment.
            for (nTorsorsIndex = 0; nTorsorsIndex < m_sCaseName.Length; nTorsorsIndex++)
            {
                Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], new object[] { m_sCaseName[nTorsorsIndex] }));
                // Shape 0 takes the rectangular path; any other stored value is treated as a round
                // plate.
                if (fillerData.nPlateShape == 0)
                {
                    this.getBoltPatternUpper(fillerData, out TopBoltPattern);
                    this.getBoltPatternSide(fillerData, out SideBoltPattern);
                    // Merges the upper and side patterns into one grid. It also returns a bolt
                    // count per grid position, which the later checks receive as nBoltsIndex.
                    this.ComputeBoltPatternRectangularPlate(SideBoltPattern, TopBoltPattern, out TransfBoltPattern, out nBoltsIndex);

                    // Must come before checkBolts and checkBolts_BasePlateCut, which read the
                    // outer bolt and outer row counts it stores.
                    this.getNumberOfOuterBoltsSpecificCases(false, null, SideBoltPattern, TopBoltPattern, nTorsorsIndex);
                    // The check calls form a chain. checkBolts sets dF_vEd;
                    // checkBolts_BasePlateCut sets the plate moments, tension resistances and row
                    // flags; checkColumn sets the lever arms, MjRd and E; checkRotationalStiffness
                    // then uses them.
                    bCheckSucceeded |= this.checkBolts(Report, fillerData, TransfBoltPattern, nBoltsIndex, nTorsorsIndex, false);
                    bCheckSucceeded |= this.checkBolts_BasePlateCut(Report, fillerData, TransfBoltPattern, out dM_plate, out dMx_plate, out dLeffMin_plate, nBoltsIndex, false, nTorsorsIndex);
                    bCheckSucceeded |= this.checkWelds(Report, fillerData, false, nTorsorsIndex);
                    // On this path the bolt length argument is the constant 2. The round path
                    // passes the count that getBoltPatternRound returns.
                    bCheckSucceeded |= this.checkColumn(Report, fillerData, TransfBoltPattern, 2, nBoltsIndex, false, nTorsorsIndex);
                    bCheckSucceeded |= this.checkRotationalStiffness(Report, TransfBoltPattern, fillerData, dM_plate, dMx_plate, dLeffMin_plate, nBoltsIndex, false, nTorsorsIndex);
                }
                else // m_nPlateShape == 1
                {
                    // Builds the circular layout. nBoltsLength is the number of bolt positions on
                    // a quarter arc, and the single grid takes the place of both rectangular
                    // patterns.
                    this.getBoltPatternRound(fillerData, out TransfBoltPattern, out nBoltsLength, out nBoltsIndex);

                    // On the round path the grid is the first pattern and the second is null,
                    // because getNumberOfOuterBoltsCircularBeam reads only one.
                    this.getNumberOfOuterBoltsSpecificCases(true, nBoltsIndex, TransfBoltPattern, null, nTorsorsIndex);
                    bCheckSucceeded |= this.checkBolts(Report, fillerData, TransfBoltPattern, nBoltsIndex, nTorsorsIndex, true);
                    bCheckSucceeded |= this.checkBolts_BasePlateCut(Report, fillerData, TransfBoltPattern, out dM_plate, out dMx_plate, out dLeffMin_plate, nBoltsIndex, true, nTorsorsIndex);
                    bCheckSucceeded |= this.checkWelds(Report, fillerData, true, nTorsorsIndex);
                    bCheckSucceeded |= this.checkColumn(Report, fillerData, TransfBoltPattern, nBoltsLength, nBoltsIndex, true, nTorsorsIndex);
                    bCheckSucceeded |= this.checkRotationalStiffness(Report, TransfBoltPattern, fillerData, dM_plate, dMx_plate, dLeffMin_plate, nBoltsIndex, true, nTorsorsIndex);
                }
            }
            // Runs once, after every load case has been checked and before the weld sizes and the
            // conclusion are added to the report.
            Utils.SetParametersConnectionCapacity(m_joint, this, Report);

            EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
            // The conclusion is based on the status combined over every check of every load case.
            EC3Utils.addConclusion(Report, bCheckSucceeded);

            Report.SetDisplayFormula(m_DisplayOptions);
            Report.SetSupportMathMl(true);
            Report.SetSupportGreekLetters(true);
            // Both branches write the same .txt name; only the generator differs. ShortTxt
            // produces the conclusion text, and any other format produces the short report.
            if (m_ConclusionReportFormat == eTextReportFormat.ShortTxt)
                Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            // The detailed file is RTF or HTML. Its extension matches what GetLastReportFilename
            // returns for the same stored format.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
            return bCheckSucceeded;
        }
        //!
        // This function does nothing for this module.
        // However, it needs to be defined because of the AstorEXE joint processing logic.
        //! bool PresizeJoint ();
        /// <summary>
        /// PresizeJoint
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            // Presizing is not offered, so the status is always unchecked.
            eJointStatus bPresizeSucceeded = eJointStatus.jsUnchecked;
            return bPresizeSucceeded;
        }
        //!
        // This function returns whether the user wants to recalculate the 
        // maximum nadelta torsor based on the new specified hinges.
        //! int GetRecalculateSimpleMaxTorsor() const;
        /// <summary>
        /// RecalculateSimpleMaxTorsor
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
        #endregion
        /// <summary>
        /// Loads the check settings from the joint's module data, using global defaults where none
        /// are stored, then computes the per-case efforts and resolves the materials.
        /// bShowLoadCaseName turns false only when there is a single case whose name starts with
        /// SimpleMax. With bUsedForChecking set, the created parts may override the default plate
        /// and stiffener materials.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;    
            // Reset to metric before Utils.getDesignSystem receives it by ref, so a call that
            // leaves it unchanged still yields metric.
            m_DesignSystem = DesignSystem.Metric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", AstorSettings.Instance.GetDefaultInt(DotNetConstants.eDatabases.JointDesign, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(DotNetConstants.eDatabases.JointDesign, "JointDesignReportFormat"));
            // The concrete class is stored as an index, and Utils.getConcreteClass turns it into
            // the class name that checkColumn and the stiffness check receive.
            int nIndex_Concrete = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConcreteClass", 0);
            m_sConcreteClass = Utils.getConcreteClass(nIndex_Concrete);
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
            m_LoadDirection = (eLoadDirection)Utils.getJointNSAModuleSpecificData(m_joint, this, "LoadDirection", 0);
            m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstorSettings.Instance.GetDefaultInt(DotNetConstants.eDatabases.JointDesign, "JointDesignDisplayOptions"));
            // GroutLayerType 0 selects 0.2 and 1 selects 0.3. Any other stored index throws
            // IndexOutOfRangeException here, before any effort is computed.
            Double[] vGroutLayerValueSelections = new Double[2] { 0.2, 0.3 };
            int nGroutvIndex = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "GroutLayerType", 0);
            m_dGroutLayerValue = vGroutLayerValueSelections[nGroutvIndex];            
            // The four output arrays are indexed by load case. CheckJoint's loop runs over
            // m_sCaseName.Length entries and reads the force arrays at the same index.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 0);

            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            {
                bShowLoadCaseName = false;
            }
            string sStandard;            
            sStandard = AstorSettings.Instance.GetDefaultString(DotNetConstants.eDatabases.SteelNames, "Material");
            // The beam material comes from the only input object; CheckJoint has already made sure
            // there is exactly one.
            m_BeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            {
                // Plate and stiffener first receive the default steel. The shim and leveling plate
                // materials are not reset, so they keep whatever an earlier call on this instance
                // assigned.
                m_PlateMaterial = new Material(sStandard);
                m_StiffenerMaterial = new Material(sStandard);
            }
            if (bUsedForChecking)
            {
                sStandard = AstorSettings.Instance.GetDefaultString(DotNetConstants.eDatabases.SteelNames, "Material");
                
                Boolean bCheckPlateMaterial = false;
                Boolean bCheckStiffenerMaterial = false;
                Boolean bCheckShimPlateMaterial = false;
                Boolean bCheckLandingPlateMaterial = false;
                // Scans the created parts by role name prefix. Only the first match for each role
                // is used, and the loop stops early once all four roles have been found.
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Baseplate") && bCheckPlateMaterial == false)
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bCheckPlateMaterial = true;
                    }
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Stiffener") && bCheckStiffenerMaterial == false)
                    {
                        m_StiffenerMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bCheckStiffenerMaterial = true;
                    }
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("ShimPlate") && bCheckShimPlateMaterial == false)
                    {
                        m_ShimPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bCheckShimPlateMaterial = true;
                    }
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("LandingPlate") && bCheckLandingPlateMaterial == false)
                    {
                        m_LevelingPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        bCheckLandingPlateMaterial = true;
                    }
                    if (bCheckPlateMaterial)
                        if (bCheckStiffenerMaterial)
                            if (bCheckShimPlateMaterial)
                                if (bCheckLandingPlateMaterial)
                                    break;
                }
                if (m_StiffenerMaterial == null)
                {
                    m_StiffenerMaterial = new Material(sStandard);
                }
            }
        }
        /// <summary>
        /// Adds the column line to the report: the input beam's profile name, its identifier and
        /// the beam material name. m_BeamMaterial must already be set by setDefaultValues. The
        /// method also recreates the unit formatter it uses.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));            
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["TubeBasePlate_ReportTitle"] + " " + Prompts.Instance["Description"]);
            string sProfileRunname = "", sBeamAstID = "";
            sBeamAstID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            sProfileRunname = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], new object[] { sProfileRunname, sBeamAstID, m_BeamMaterial.MaterialRunName }));
        }
        //when GenericString appears this is Actual Value
        private UnitFormattableString GenericString
        {
            // Lets format calls read as GenericString.Format. It is null until CheckJoint or
            // setInputBeamData creates the formatter.
            get
            {
                return m_UnitFormattableString;
            }
        }
        /// <summary>
        /// Builds the grid for the bolts beside the section. The row distances describe two bolt
        /// lines across the section depth, and the column distances describe nh bolts along its
        /// width. Each list runs from plate edge to plate edge, so it has one more entry than the
        /// bolts it spaces. With no side bolts the method returns an empty 0×0 pattern and sets no
        /// distances.
        /// </summary>
        private void getBoltPatternSide(JointFillerData fillerData, out RectangularBoltPattern boltPattern)
        {
            int nv = 2;
            int nh = fillerData.nSideNumberOfBoltsSide1;
            if (nh > 0)
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                        nv, nh, fillerData.dfAnchorDiameter, 1);
            }
            else
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                        0, 0, fillerData.dfAnchorDiameter, 1);
                return;
            }

            double dSectionH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section depth
            // Layout 1 places each bolt line dSideHorizDistance outside a section face; any other
            // layout centres the two lines on the section, dSideHorizDistance apart. Example for
            // layout 1 with left and right offsets of 100, a distance of 40 and a depth of 200:
            // rows 60, 280, 60, which sum to the plate length of 400.
            if (1 == fillerData.nSideHorizLayout)
            {
                boltPattern.IntermedDistRows[0] = m_dSecLeftOffset - fillerData.dSideHorizDistance;
                boltPattern.IntermedDistRows[1] = (fillerData.dSideHorizDistance * 2) + dSectionH;
                boltPattern.IntermedDistRows[2] = m_dSecRightOffset - fillerData.dSideHorizDistance;
            }
            else
            {
                // Centred case with the same numbers: 100 + 100 − 20 = 180, then 40, then 180,
                // which again sum to 400.
                boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + (dSectionH / 2) - (fillerData.dSideHorizDistance / 2);
                boltPattern.IntermedDistRows[1] = fillerData.dSideHorizDistance;
                boltPattern.IntermedDistRows[2] = m_dSecRightOffset + (dSectionH / 2) - (fillerData.dSideHorizDistance / 2);
            }

            int i = 1;
            if (nh > 1)
            {
                // Layout 1 uses the two stored edge distances with equal spacing between the
                // bolts; otherwise the bolt group is centred on the section width.
                if (1 == fillerData.nSideLayout)
                {
                    boltPattern.IntermedDistCols[0] = fillerData.dSideEdgeDistance1;
                    for (i = 1; i < nh; i++)
                    {
                        boltPattern.IntermedDistCols[i] = fillerData.dSideDistance;
                    }
                    // When the loop ends, i equals nh, so the far edge distance goes into the last
                    // slot.
                    boltPattern.IntermedDistCols[i] = fillerData.dSideEdgeDistance2;
                }
                else
                {
                    double dSectionB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
                    {
                        // Example with nh 3, top and bottom offsets of 100, a width of 200 and a
                        // spacing of 80: 100 + 100 − 80 = 120, then 80, 80, 120, which sum to 400.
                        boltPattern.IntermedDistCols[0] = m_dSecTopOffset + (dSectionB / 2) - (((nh - 1) * fillerData.dSideDistance) / 2);
                        for (i = 1; i < nh; i++)
                        {
                            boltPattern.IntermedDistCols[i] = fillerData.dSideDistance;
                        }
                        boltPattern.IntermedDistCols[i] = m_dSecBottomOffset + (dSectionB / 2) - (((nh - 1) * fillerData.dSideDistance) / 2);
                    }
                }
            }
            else
            {
                // A single bolt has only two distances, one to each plate edge.
                if (1 == fillerData.nSideLayout)
                {
                    boltPattern.IntermedDistCols[0] = fillerData.dSideEdgeDistance1;
                    boltPattern.IntermedDistCols[1] = fillerData.dSideEdgeDistance2;
                }

                else
                {
                    double dSectionB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
                    boltPattern.IntermedDistCols[0] = m_dSecTopOffset + (dSectionB / 2);
                    boltPattern.IntermedDistCols[1] = m_dSecBottomOffset + (dSectionB / 2);
                }
            }

            //revert piked required
            if (eLoadDirection.kParallelWithWeb == m_LoadDirection)
            {
                // For loads parallel with the web, the grid is rebuilt with nh and nv swapped and
                // the row and column distance arrays exchanged, which turns the pattern a quarter
                // turn to match the load axis.
                double[] IntermedDistRows_vec = new double[boltPattern.IntermedDistRows.Length];
                double[] IntermedDistCols_vec = new double[boltPattern.IntermedDistCols.Length];
                IntermedDistRows_vec = boltPattern.IntermedDistRows;
                IntermedDistCols_vec = boltPattern.IntermedDistCols;

                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                                nh, nv, fillerData.dfAnchorDiameter, 1);
                boltPattern.IntermedDistCols = IntermedDistRows_vec;
                boltPattern.IntermedDistRows = IntermedDistCols_vec;
            }
        }
        /// <summary>
        /// The counterpart of getBoltPatternSide for the bolts beyond the top and bottom faces. nh
        /// bolts are spread along the section depth (row distances, nh + 1 entries), and two bolt
        /// lines sit across the width (column distances, three entries). With no upper bolts it
        /// returns an empty 0×0 pattern.
        /// </summary>
        private void getBoltPatternUpper(JointFillerData fillerData, out RectangularBoltPattern boltPattern)
        {
            int nh = fillerData.nUpperNumberOfBoltsSide1;
            int nv = 2;
            if (nh > 0)
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                        nh, nv, fillerData.dfAnchorDiameter, 1);
            }
            else
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                        0, 0, fillerData.dfAnchorDiameter, 1);
                return;
            }

            double dSectionB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
            int i = 1;
            if (nh > 1)
            {
                // Layout 1 uses the two stored edge distances with equal spacing; otherwise the
                // group is centred on the section depth. Example with nh 3, left and right offsets
                // of 100, a depth of 200 and a spacing of 80: 120, 80, 80, 120.
                if (1 == fillerData.nUpperHorizLayout)
                {
                    boltPattern.IntermedDistRows[0] = fillerData.dUpperHorizEdgeDistance1;
                    for (i = 1; i < nh; i++)
                    {
                        boltPattern.IntermedDistRows[i] = fillerData.dUpperHorizDistance;
                    }
                    boltPattern.IntermedDistRows[i] = fillerData.dUpperHorizEdgeDistance2;
                }
                else
                {
                    double dSectionH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section depth
                    {
                        boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + (dSectionH / 2) - (((nh - 1) * fillerData.dUpperHorizDistance) / 2);
                        for (i = 1; i < nh; i++)
                        {
                            boltPattern.IntermedDistRows[i] = fillerData.dUpperHorizDistance;
                        }
                        boltPattern.IntermedDistRows[i] = m_dSecRightOffset + (dSectionH / 2) - (((nh - 1) * fillerData.dUpperHorizDistance) / 2);
                    }
                }
            }
            else // nh is equal with 1
            {
                // A single bolt has two distances: either the stored edges, or half the depth
                // added to each side offset.
                double dSectionH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section depth
                if (1 == fillerData.nUpperHorizLayout)
                {
                    boltPattern.IntermedDistRows[0] = fillerData.dUpperHorizEdgeDistance1;
                    boltPattern.IntermedDistRows[1] = fillerData.dUpperHorizEdgeDistance2;
                }
                else
                {
                    boltPattern.IntermedDistRows[0] = m_dSecLeftOffset + (dSectionH / 2);
                    boltPattern.IntermedDistRows[1] = m_dSecRightOffset + (dSectionH / 2);
                }
            }
            // Layout 1 places the two lines dUpperVertDistance outside the section faces;
            // otherwise they sit dUpperVertDistance apart, centred on the width. With top and
            // bottom offsets of 100, a width of 200 and a distance of 50, layout 1 gives 50, 300,
            // 50.
            if (1 == fillerData.nUpperVertLayout)
            {
                boltPattern.IntermedDistCols[0] = m_dSecTopOffset - fillerData.dUpperVertDistance;
                boltPattern.IntermedDistCols[1] = (fillerData.dUpperVertDistance * 2) + dSectionB;
                boltPattern.IntermedDistCols[2] = m_dSecBottomOffset - fillerData.dUpperVertDistance;
            }
            else
            {
                boltPattern.IntermedDistCols[0] = m_dSecTopOffset + (dSectionB / 2) - (fillerData.dUpperVertDistance / 2);
                boltPattern.IntermedDistCols[1] = fillerData.dUpperVertDistance;
                boltPattern.IntermedDistCols[2] = m_dSecBottomOffset + (dSectionB / 2) - (fillerData.dUpperVertDistance / 2);
            }


            //revert piked required
            if (eLoadDirection.kParallelWithWeb == m_LoadDirection)
            {
                // The same quarter turn as in getBoltPatternSide: for loads parallel with the web,
                // the counts and the distance arrays are swapped.
                double[] IntermedDistRows_vec = new double[boltPattern.IntermedDistRows.Length];
                double[] IntermedDistCols_vec = new double[boltPattern.IntermedDistCols.Length];
                IntermedDistRows_vec = boltPattern.IntermedDistRows;
                IntermedDistCols_vec = boltPattern.IntermedDistCols;

                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                                nv, nh, fillerData.dfAnchorDiameter, 1);
                boltPattern.IntermedDistCols = IntermedDistRows_vec;
                boltPattern.IntermedDistRows = IntermedDistCols_vec;
            }
        }
        /// <summary>
        /// Merges the upper and side patterns into one grid. Each pattern's distances are
        /// accumulated into positions from 0 along a single axis. A position that both patterns
        /// share is stored once, and a dictionary keyed by position, compared with
        /// IPoint3dComparer, sums the bolts lying there. The gaps between sorted neighbours become
        /// the merged distances, and the counts along the column axis become nBoltIndex.
        /// </summary>
        private void ComputeBoltPatternRectangularPlate(RectangularBoltPattern boltPatternSide, RectangularBoltPattern boltPatternUpper,
                                                    out RectangularBoltPattern boltPattern, out int[] nBoltIndex)
        {

            IPoint3dArray vPoints = (IPoint3dArray)new Point3dArrayClass(); // used for moving bolts - U coordonates
            IPoint3d startPoint = (IPoint3d)new Point3dClass();
            startPoint.Create(0, 0, 0);
            IVector3d vecV = (IVector3d)new Vector3dClass();
            IVector3d vecV_reverse = (IVector3d)new Vector3dClass();
            vecV.Create(0, 1, 0);
            vecV_reverse.Create(0, -1, 0);

            IPoint3dComparer pointComparer = new IPoint3dComparer();
            Dictionary<IPoint3d, int> dictionary = new Dictionary<IPoint3d, int>(pointComparer);//used for determining the number of columns corresponding to 
                                                                                               //wishful row, dictionary with both points and number of bolts in each row
            dictionary.Add(startPoint, 0);
            vPoints.Add(startPoint);

            // The upper row distances are accumulated in full, so the last position is the far
            // plate edge. Each position receives the upper pattern's IntermedDistCols.Length − 1
            // as its count. Dictionary.Add throws on a repeated key, so the upper distances must
            // not place two positions at the same spot.
            if (boltPatternUpper.IntermedDistRows.Length > 1)
            {
                for (int i = 0; i < boltPatternUpper.IntermedDistRows.Length; i++)
                {
                    Utils.movePoint(startPoint, vecV, boltPatternUpper.IntermedDistRows[i], out startPoint);
                    vPoints.Add(startPoint);
                    dictionary.Add(startPoint, boltPatternUpper.IntermedDistCols.Length - 1);
                }
            }

            startPoint = (IPoint3d)new Point3dClass();
            startPoint.Create(0, 0, 0);
            // The side pattern's last distance is skipped, so its far edge is not added a second
            // time. A position that already exists gets the side count added to its entry instead
            // of a new entry.
            if (boltPatternSide.IntermedDistRows.Length > 1)
            {
                for (int i = 0; i < boltPatternSide.IntermedDistRows.Length - 1; i++)
                {
                    Utils.movePoint(startPoint, vecV, boltPatternSide.IntermedDistRows[i], out startPoint);

                    if (false == Utils.Contains(vPoints, startPoint))
                    {
                        vPoints.Add(startPoint);
                        dictionary.Add(startPoint, boltPatternSide.IntermedDistCols.Length - 1);
                    }
                    else
                    {
                        int nNumberOfColumns;
                        dictionary.TryGetValue(startPoint, out nNumberOfColumns);
                        dictionary.Remove(startPoint);
                        dictionary.Add(startPoint, nNumberOfColumns + boltPatternSide.IntermedDistCols.Length - 1);
                    }
                }
            }
            // The gaps below are taken between neighbours in the order that SortPoints leaves.
            Utils.SortPoints(ref vPoints, vecV_reverse);

            //here build points array on plate other side v coordonates
            IPoint3dArray finalPoints = (IPoint3dArray)new Point3dArrayClass(); // used for moving bolts - U coordonates
            startPoint = (IPoint3d)new Point3dClass();
            startPoint.Create(0, 0, 0);

            IPoint3dComparer pointComparer1 = new IPoint3dComparer();
            // The second pass repeats the first along the other axis, using the column distances.
            // Its counts become the bolt index returned to the caller.
            Dictionary<IPoint3d, int> dictionary_U = new Dictionary<IPoint3d, int>(pointComparer1);//used for determining the number of rows corresponding to 
            //wishful columns, dictionary with both points and number of bolts in each column

            dictionary_U.Add(startPoint, 0);
            finalPoints.Add(startPoint);

            if (boltPatternUpper.IntermedDistCols.Length > 1)
            {
                for (int i = 0; i < boltPatternUpper.IntermedDistCols.Length; i++)
                {
                    Utils.movePoint(startPoint, vecV, boltPatternUpper.IntermedDistCols[i], out startPoint);

                    finalPoints.Add(startPoint);
                    dictionary_U.Add(startPoint, boltPatternUpper.IntermedDistRows.Length - 1);
                }
            }

            startPoint = (IPoint3d)new Point3dClass();
            startPoint.Create(0, 0, 0);
            if (boltPatternSide.IntermedDistCols.Length > 1)
            {
                for (int i = 0; i < boltPatternSide.IntermedDistCols.Length - 1; i++)
                {
                    Utils.movePoint(startPoint, vecV, boltPatternSide.IntermedDistCols[i], out startPoint);

                    if (false == Utils.Contains(finalPoints, startPoint))
                    {
                        finalPoints.Add(startPoint);
                        dictionary_U.Add(startPoint, boltPatternSide.IntermedDistRows.Length - 1);
                    }
                    else
                    {
                        int nNumberOfRows;
                        dictionary_U.TryGetValue(startPoint, out nNumberOfRows);
                        dictionary_U.Remove(startPoint);
                        dictionary_U.Add(startPoint, nNumberOfRows + boltPatternSide.IntermedDistRows.Length - 1);
                    }
                }
            }

            Utils.SortPoints(ref finalPoints, vecV_reverse);

            // Sizes the grid from the distinct positions. Each list includes both plate edges, so
            // a count minus two gives the number of bolt lines. Example: upper rows 120, 80, 80,
            // 120 and side rows 60, 280, 60 give positions 0, 60, 120, 200, 280, 340, 400. That is
            // seven positions and five lines, with gaps 60, 60, 80, 80, 60, 60.
            boltPattern = new RectangularBoltPattern(m_DesignSystem, finalPoints.Count - 2, vPoints.Count - 2,
                boltPatternUpper.BoltDiameter, 1);

            double dDistance = 0.0;
            int[] nBoltsIndex_vec = new int[finalPoints.Count - 1];

            int ii;
            for (ii = 0; ii < finalPoints.Count - 1; ii++)
            {
                dDistance = finalPoints[ii].DistanceTo(finalPoints[ii + 1]);
                boltPattern.IntermedDistRows[ii] = dDistance;
                // Finds the bolt count for this position by matching the y coordinate, since every
                // position lies on the Y axis. The first matching key wins.
                foreach (KeyValuePair<IPoint3d, int> pair in dictionary_U)
                {
                    IPoint3d point = (IPoint3d)new Point3dClass();
                    point = pair.Key;
                    if (true == Utils.Equals(point.y, finalPoints[ii].y))
                    {
                        nBoltsIndex_vec[ii] = pair.Value;
                        break;
                    }
                }
            }


            // The gaps along the other axis become the column distances of the merged grid.
            for (ii = 0; ii < vPoints.Count - 1; ii++)
            {
                dDistance = vPoints[ii].DistanceTo(vPoints[ii + 1]);
                boltPattern.IntermedDistCols[ii] = dDistance;
            }

            nBoltIndex = new int[nBoltsIndex_vec.Length];
            nBoltIndex = nBoltsIndex_vec;
        }
        /// <summary>
        /// Places the anchors of a round plate evenly on a circle and expresses them as a
        /// rectangular grid. Column distances step by the chord between neighbouring bolts. Row
        /// distances separate the distinct bolt projections onto the other axis, and nBoltsIndex
        /// records how many bolts share each projection. nLength returns the number of positions on
        /// a quarter arc.
        /// </summary>
        private void getBoltPatternRound(JointFillerData fillerData, out RectangularBoltPattern boltPattern, out int nLength, out int[] nBoltsIndex)
        {
            nLength = 0;
            // The section depth is used as the tube diameter.
            double secB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section diameter
            double plateWidth = fillerData.dPlateWidth;//m_PlateData.W
            // Layout 0 derives the plate width from the diameter and projection 1. Example: a
            // diameter of 200 and a projection of 100 give 400.
            if (fillerData.nPlateLayout == 0)
            {
                plateWidth = secB + 2 * fillerData.dPlateProj1;
            }

            double distanceHorizontal;
            // distanceHorizontal is the gap from the plate edge to the outermost bolt. With
            // nUpperVertLayout 0 the bolts lie on a circle dUpperVertDistance across; otherwise
            // they sit dUpperVertDistance outside the tube wall. Example for layout 0: a diameter
            // of 200, a plate of 400 and a distance of 300 give (200 − 300)/2 + 100 = 50.
            if (fillerData.nUpperVertLayout == 0)
            {
                distanceHorizontal = (secB - fillerData.dUpperVertDistance) / 2 + (plateWidth - secB) / 2;
            }
            else
            {
                distanceHorizontal = (plateWidth - secB) / 2 - fillerData.dUpperVertDistance;
            }


            // Half the plate width minus the edge gap, which is the bolt circle radius: 200 − 50 =
            // 150 in the example.
            double diameter = plateWidth / 2 - distanceHorizontal;
            // distance0 is the chord between neighbouring bolts and distance1 the arc between
            // them. For 6 bolts on a radius of 150 these are 150 and about 157.1.
            double distance0 = 2.0 * diameter * Math.Sin(Math.PI / fillerData.nUpperNumberOfBoltsSide1);
            double distance1 = 2.0 * diameter * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
            double remainingLength = diameter * Math.PI / 2;
            // With an even bolt count a bolt lies on the axis and counting starts at 0; with an
            // odd count it starts half an arc in. For 6 bolts, the positions 0 and 157.1 fall
            // below the quarter arc of about 235.6, so nLength is 2.
            double medium = (fillerData.nUpperNumberOfBoltsSide1 % 2 == 0) ? 0 : distance1 / 2;
            while (medium < remainingLength)
            {
                nLength = nLength + 1;
                medium += distance1;
            }

            // pozX holds the distance of each distinct projection from the centre line, in n/2 + 1
            // slots. The first nLength slots come from the first quarter, and the rest are filled
            // from the far end backwards. For 6 bolts on a radius of 150: pozX = 150, 75, 75, 150.
            int dimension = fillerData.nUpperNumberOfBoltsSide1 / 2 + 1;
            double angle;
            double[] pozX = new double[dimension];
            int ii, start;
            if (0 == fillerData.nUpperNumberOfBoltsSide1 % 2)
            {
                for (ii = 0; ii < nLength; ii++)
                {
                    angle = ii * 2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
                    pozX[ii] = Math.Abs(diameter * Math.Cos(angle));
                }
                start = 0;
                for (ii = dimension - 1; ii >= nLength; ii--)
                {
                    angle = start * 2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
                    start = start + 1;
                    pozX[ii] = Math.Abs(diameter * Math.Cos(angle));
                }
            }
            else
            {
                // For an odd count, the angles are taken at half steps so the bolts sit
                // symmetrically about the axis with none on it.
                for (ii = 0; ii < nLength; ii++)
                {
                    angle = (2 * ii + 1) * 2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
                    pozX[ii] = Math.Abs(diameter * Math.Cos(angle / 2));
                }
                start = 0;
                for (ii = dimension - 1; ii >= nLength; ii--)
                {
                    angle = (2 * start) * 2 * Math.PI / fillerData.nUpperNumberOfBoltsSide1;
                    start = start + 1;
                    pozX[ii] = Math.Abs(diameter * Math.Cos(angle / 2));
                }
            }

            // Counts arc positions over half the circle, with <= so that a position exactly at the
            // end still counts. The result sizes nBoltsIndex, whose entries from index 1 on start
            // at 2: two bolts sharing one projection.
            int nLength_vec = 0;
            double dRemainingLength = diameter * Math.PI;
            double medium_vec = (0 == fillerData.nUpperNumberOfBoltsSide1 % 2) ? 0 : distance1 / 2;
            while (medium_vec <= dRemainingLength)
            {
                nLength_vec = nLength_vec + 1;
                medium_vec += distance1;
            }

            nBoltsIndex = new int[nLength_vec + 1];
            int jj;
            for (jj = 1; jj < nBoltsIndex.Length; jj++)
            {
                nBoltsIndex[jj] = 2;
            }


            // When the bolts split unevenly between the two halves, end entries drop to 1. A
            // difference of one marks only the last entry; a difference of two marks both the
            // first and the last.
            int nUpperNrOfBolts_vec = fillerData.nUpperNumberOfBoltsSide1 - nLength_vec;
            if (1 == Math.Abs(nLength_vec - nUpperNrOfBolts_vec))
            {
                nBoltsIndex[nLength_vec] = 1;
            }
            if (2 == Math.Abs(nLength_vec - nUpperNrOfBolts_vec))
            {
                nBoltsIndex[1] = 1;
                nBoltsIndex[nLength_vec] = 1;
            }


            // The grid has nh = (n − 2)/2 + 2 and nv1 = n + 1, so 6 bolts give nh 4 and nv1 7. A
            // single bolt gives nh 1. No bolts give an empty 0×0 pattern and no distances.
            int nh;
            int nv1;
            if (fillerData.nUpperNumberOfBoltsSide1 > 0)
            {
                if (fillerData.nUpperNumberOfBoltsSide1 > 1)
                {
                    nh = (fillerData.nUpperNumberOfBoltsSide1 - 2) / 2 + 2;
                    nv1 = fillerData.nUpperNumberOfBoltsSide1 + 1;
                }
                else
                {
                    nh = fillerData.nUpperNumberOfBoltsSide1;
                    nv1 = fillerData.nUpperNumberOfBoltsSide1 + 1;
                }
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                       nh, nv1, fillerData.dfAnchorDiameter, 1);
            }
            else
            {
                boltPattern = new RectangularBoltPattern(m_DesignSystem,
                                        0, 0, fillerData.dfAnchorDiameter, 1);
                return;
            }

            // Column distances are the edge gap, then the chord for each step, then the edge gap
            // again. For 6 bolts: 50, six times 150, then 50.
            boltPattern.IntermedDistCols[0] = distanceHorizontal;
            for (ii = 1; ii < nv1; ii++)
            {
                boltPattern.IntermedDistCols[ii] = distance0;
            }
            boltPattern.IntermedDistCols[ii] = distanceHorizontal;

            // A single bolt has two row distances, which together span the plate width.
            if (1 == fillerData.nUpperNumberOfBoltsSide1)
            {
                boltPattern.IntermedDistRows[0] = plateWidth - distanceHorizontal;
                boltPattern.IntermedDistRows[1] = distanceHorizontal;
            }
            else
            {

                // Rows hold the gaps between consecutive projections. Within the first quarter the
                // differences shrink toward the axis, the step across the centre adds both sides,
                // and later differences grow back out. The first and last entries close the width
                // to the plate edges. For 6 bolts the rows are 50, 75, 150, 75, 50, which sum to
                // 400.
                double sum = 0;
                for (ii = 0; ii < nLength - 1; ii++)
                {
                    boltPattern.IntermedDistRows[ii + 1] = pozX[ii] - pozX[ii + 1];
                }
                boltPattern.IntermedDistRows[ii + 1] = pozX[ii] + pozX[ii + 1];
                for (ii = nLength + 1; ii < dimension; ii++)
                {
                    boltPattern.IntermedDistRows[ii] = pozX[ii] - pozX[ii - 1];
                }

                for (ii = 1; ii < dimension; ii++)
                {
                    sum += boltPattern.IntermedDistRows[ii];
                }
                boltPattern.IntermedDistRows[0] = plateWidth - sum - distanceHorizontal;
                boltPattern.IntermedDistRows[dimension] = distanceHorizontal;

            }
        }
        /// <summary>
        /// Computes the distance from each section face to the plate edge. Layout 1 centres the
        /// section on the stored plate size; any other layout takes the four projections as they
        /// are. Example for layout 1: a plate width of 400 and a section width of 200 give 100 at
        /// top and at bottom. The method always returns OK.
        /// </summary>
        private CheckState getPlateOffsets(JointFillerData fillerData)
        {
            CheckState nResult = CheckState.kOK;

            double secB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
            double secH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section height

            if (1 == fillerData.nPlateLayout)
            {
                m_dSecTopOffset = (fillerData.dPlateWidth - secB) / 2;
                m_dSecBottomOffset = (fillerData.dPlateWidth - secB) / 2;
            }
            else
            {
                m_dSecTopOffset = fillerData.dPlateProj3;
                m_dSecBottomOffset = fillerData.dPlateProj4;
            }
            if (1 == fillerData.nPlateLayout)
            {
                m_dSecLeftOffset = (fillerData.dPlateLength - secH) / 2;
                m_dSecRightOffset = (fillerData.dPlateLength - secH) / 2;
            }
            else
            {
                m_dSecLeftOffset = fillerData.dPlateProj1;
                m_dSecRightOffset = fillerData.dPlateProj2;
            }
            return nResult;
        }
        /// <summary>
        /// Counts the bolts and rows outside the section on one side of a round-plate grid. It
        /// walks the row distances from the top or from the bottom and stops at the first
        /// cumulative distance that reaches that side's offset. Each counted row adds one bolt, or
        /// two when its nBoltsIndex entry is not 1. An empty pattern gives zero. Example: rows 50,
        /// 75 against a top offset of 100 count one row, because 125 stops the walk.
        /// </summary>
        private int getNumberOfOuterBoltsCircularBeam(RectangularBoltPattern BoltPattern, int[] nBoltsIndex, bool bTop, out int nNumberOfOuterRows)
        {
            int nResult = 0;
            nNumberOfOuterRows = 0;
            double nSumBoltDistances=0.0;
            bool bCondition;
            int ii;
            if (0 == BoltPattern.nv || 0 == BoltPattern.nh) return nResult;
            if (bTop)
            {
                for (ii = 0; ii < BoltPattern.IntermedDistRows.Length; ii++)
                {
                    nSumBoltDistances += BoltPattern.IntermedDistRows[ii];
                    bCondition = nSumBoltDistances < m_dSecTopOffset; // while condition  ( < or  <= )
                    if (false == bCondition)
                        break;
                    nNumberOfOuterRows++;
                    nResult++;
                    // The top walk reads nBoltsIndex[ii + 1] and the bottom walk nBoltsIndex[ii],
                    // so the index array must reach one slot past the last row distance that the
                    // walk visits.
                    if (1 != nBoltsIndex[ii + 1])
                        nResult++;
                }
            }
            else //Bottom
            {
                for (ii = BoltPattern.IntermedDistRows.Length - 1; ii >= 0; ii--)
                {

                    nSumBoltDistances += BoltPattern.IntermedDistRows[ii];
                    bCondition = nSumBoltDistances < m_dSecBottomOffset; // while condition  ( < or  <= )
                    if (false == bCondition)
                        break;
                    nNumberOfOuterRows++;
                    nResult++;
                    if (1 != nBoltsIndex[ii])
                        nResult++;
                }
            }
            return nResult;
        }
        /// <summary>
        /// Counts the bolt lines outside the section along the column distances, from the top or
        /// the bottom, with the same stop rule as the circular version. For loads parallel with the
        /// flange the offset compared is top or bottom; otherwise it is left or right. Example:
        /// columns 60, 280, 60 against an offset of 100 give one outer line.
        /// </summary>
        private int getNumberOfOuterBoltsRectangBeam(RectangularBoltPattern BoltPattern, bool bTop, bool bSide, out int nNumberOfOuterRows)
        {
            int nResult = 0;
            nNumberOfOuterRows = 0;
            double nSumBoltDistances  = 0.0;
            bool bCondition;
            int ii;
            if (0 == BoltPattern.nv || 0 == BoltPattern.nh) return nResult;
            if (bTop)
            {
                for (ii = 0; ii < BoltPattern.IntermedDistCols.Length; ii++)
                {
                    nSumBoltDistances += BoltPattern.IntermedDistCols[ii];
                    bCondition = nSumBoltDistances < ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecLeftOffset);
                    if (false == bCondition)
                        break;
                    nNumberOfOuterRows++;
                }
            }
            else //Bottom
            {
                for (ii = BoltPattern.IntermedDistCols.Length - 1; ii >= 0; ii--)
                {
                    nSumBoltDistances += BoltPattern.IntermedDistCols[ii];
                    bCondition = nSumBoltDistances < ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecRightOffset);
                    if (false == bCondition)
                        break;
                    nNumberOfOuterRows++;
                }
            }
            // The bolt total is the number of outer lines times the bolts per line, which is
            // IntermedDistRows.Length − 1.
            if (bSide)
            {
                nResult = nNumberOfOuterRows * (BoltPattern.IntermedDistRows.Length - 1);
            }
            else
            {
                nResult = nNumberOfOuterRows * (BoltPattern.IntermedDistRows.Length - 1);
            }

            return nResult;
        }
        /// <summary>
        /// Sets the four outer bolt fields for one load case. A positive moment counts the top side
        /// as upper; a zero or negative moment swaps top and bottom. For rectangular plates the
        /// side and upper patterns are counted separately and their bolt totals added.
        /// </summary>
        private void getNumberOfOuterBoltsSpecificCases(bool bCircularBeam, int[] nBoltsIndex,
                                        RectangularBoltPattern BoltPattern1, RectangularBoltPattern BoltPattern2,
                                        int nTorsorsIndex)
        {
            
            if (bCircularBeam)
            {
                if (m_dfM[nTorsorsIndex] > 0)
                {
                    m_nNumberOfUpperOuterBolts = this.getNumberOfOuterBoltsCircularBeam(BoltPattern1, nBoltsIndex, true, out m_nNumberOfUppOuterRowsBolts);
                    m_nNumberOfLowerOuterBolts = this.getNumberOfOuterBoltsCircularBeam(BoltPattern1, nBoltsIndex, false, out m_nNumberOfLowOuterRowsBolts);
                }
                else
                {
                    m_nNumberOfUpperOuterBolts = this.getNumberOfOuterBoltsCircularBeam(BoltPattern1, nBoltsIndex, false, out m_nNumberOfUppOuterRowsBolts);
                    m_nNumberOfLowerOuterBolts = this.getNumberOfOuterBoltsCircularBeam(BoltPattern1, nBoltsIndex, true, out m_nNumberOfLowOuterRowsBolts);
                }
            }
            else
            {
                if (m_dfM[nTorsorsIndex] > 0)
                {
                    m_nNumberOfUpperOuterBolts = this.getNumberOfOuterBoltsRectangBeam(BoltPattern1, true, true, out m_nNumberOfUppOuterRowsBolts) +
                        this.getNumberOfOuterBoltsRectangBeam(BoltPattern2, true, false, out m_nNumberOfUppOuterRowsBolts);

                    m_nNumberOfLowerOuterBolts = this.getNumberOfOuterBoltsRectangBeam(BoltPattern1, false, true, out m_nNumberOfLowOuterRowsBolts) +
                        this.getNumberOfOuterBoltsRectangBeam(BoltPattern2, false, false, out m_nNumberOfLowOuterRowsBolts);
                }
                else
                {
                    m_nNumberOfUpperOuterBolts = this.getNumberOfOuterBoltsRectangBeam(BoltPattern1, false, true, out m_nNumberOfUppOuterRowsBolts) +
                        this.getNumberOfOuterBoltsRectangBeam(BoltPattern2, false, false, out m_nNumberOfUppOuterRowsBolts);

                    m_nNumberOfLowerOuterBolts = this.getNumberOfOuterBoltsRectangBeam(BoltPattern1, true, true, out m_nNumberOfLowOuterRowsBolts) +
                        this.getNumberOfOuterBoltsRectangBeam(BoltPattern2, true, false, out m_nNumberOfLowOuterRowsBolts);
                }
            }
        }
        /// <summary>
        /// Runs the anchor bolt strength check and the combined shear and tension verification for
        /// one load case. Both methods return 0 for a pass. It then stores the smallest bolt shear
        /// resistance in dF_vEd for checkColumn.
        /// </summary>
        private eJointStatus checkBolts(JointDesignReport Report, JointFillerData fillerData,
                                          RectangularBoltPattern BoltPattern, int[] nBoltsIndex,
                                          int nTorsorsIndex, bool bCircularBeam)
        {
            
            //there are a few additional steps required in this verification because of the 
            //influence of the m_LevelingThickness on the Bolt checking on bolts

            eJointStatus bCheckSucceeded = eJointStatus.jsOK;

            // The second ply thickness. With a leveling plate it is the smaller of the plate's
            // thickness and the thinnest shim whose count and thickness are both nonzero; without
            // one it stays double.MaxValue. Example: a leveling plate of 20 with shims of 3 and 5
            // gives 3.
            double dLevelingPlateThickness = double.MaxValue;
            if (1 == fillerData.nCreateLevelingPlate)
            {
                dLevelingPlateThickness = Math.Min(dLevelingPlateThickness, fillerData.dLevelingThickness);

                List<double> tempHelpVector;
                tempHelpVector = new List<double>();
                if (fillerData.nShimNumber1 != 0 && !Utils.Equals(fillerData.dShimThick1, 0.0))
                    tempHelpVector.Add(fillerData.dShimThick1);
                if (fillerData.nShimNumber2 != 0 && !Utils.Equals(fillerData.dShimThick2, 0.0))
                    tempHelpVector.Add(fillerData.dShimThick2);
                if (fillerData.nShimNumber3 != 0 && !Utils.Equals(fillerData.dShimThick3, 0.0))
                    tempHelpVector.Add(fillerData.dShimThick3);
                if (fillerData.nShimNumber4 != 0 && !Utils.Equals(fillerData.dShimThick4, 0.0))
                    tempHelpVector.Add(fillerData.dShimThick4);
                tempHelpVector.Sort(new DoubleComparer(eSortType.kAscending));
                if (tempHelpVector.Count > 0)
                    dLevelingPlateThickness = Math.Min(dLevelingPlateThickness, tempHelpVector[0]);
            }
            // The two plies are the base plate and the packing thickness, paired with the plate
            // and beam ultimate strengths.
            double[] thicknessPlate = new double[2] {  
                fillerData.dThicknessPlate1,       
                dLevelingPlateThickness };
            double[] dPinFuValues = new double[2] {m_PlateMaterial.Fu, m_BeamMaterial.Fu};

            // When the moment is negative, the row distances are reversed before the check and
            // reversed back after it with the same test.
            bool bBoltVerticalReverse = false;
            if (m_dfM[nTorsorsIndex] < 0)
                bBoltVerticalReverse = true;
            if (bBoltVerticalReverse)
                Array.Reverse(BoltPattern.IntermedDistRows);
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units),
                                            Report, m_DesignSystem,
                                            BoltPattern, thicknessPlate, dPinFuValues);
            BoltCheck.BoltMaterial = fillerData.strAnchorGrade;
            BoltCheck.BoltStandard = fillerData.strAnchorType;
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.SlottedHoles = 0;
            BoltCheck.BoltCheckingOnMain = true; // when checking from the Main menu this member should be set to false to interfere ONLY with Contact plates distances, otherwise should be current value
            BoltCheck.TiSum_OnPlate = fillerData.dThicknessPlate1;
            // On the beam side, the ply is the wall thickness read as the web thickness, and the
            // flange thickness is passed separately.
            BoltCheck.TiSum_OnBeam = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataTw);
            BoltCheck.SecBeamFlange = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataTf);
            // The outer row counts come from getNumberOfOuterBoltsSpecificCases, which must
            // already have run for this case.
            BoltCheck.NumberOfOuterBolts[0] = m_nNumberOfUppOuterRowsBolts;
            BoltCheck.NumberOfOuterBolts[1] = m_nNumberOfLowOuterRowsBolts;
            // Slot 2 takes the bottom and top offsets in an order chosen by the sign of the
            // moment.
            BoltCheck.BoltVerticalBottomOffset[2] = ((m_dfM[nTorsorsIndex] > 0) ? m_dSecBottomOffset : m_dSecTopOffset);
            BoltCheck.BoltVerticalTopOffset[2] = ((m_dfM[nTorsorsIndex] > 0) ? m_dSecTopOffset : m_dSecBottomOffset);
            BoltCheck.BoltHorizontalLeftOffset[2] = m_dSecLeftOffset;
            BoltCheck.BoltHorizontalRightOffset[2] = m_dSecRightOffset;
            BoltCheck.BoltsIndex = nBoltsIndex;
            BoltCheck.StandardEN = m_StandardEN;
            BoltCheck.CircularPlate = bCircularBeam;
            // Round plates put every bolt on one row, with the column distances minus the two edge
            // gaps as the column count; 6 bolts give 8 − 2 = 6. Rectangular plates add the upper
            // and side counts over two rows.
            if (bCircularBeam)
            {
                BoltCheck.NoOfColumns = BoltPattern.IntermedDistCols.Length - 2;
                BoltCheck.NoOfRows = 1;
            }
            else
            {
                BoltCheck.NoOfColumns = fillerData.nUpperNumberOfBoltsSide1 + fillerData.nSideNumberOfBoltsSide1;
                BoltCheck.NoOfRows = 2;
            }
            // A zero return from either check means a pass, and each result is merged into the
            // status with bitwise OR.
            bCheckSucceeded |= (BoltCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.jsOK : eJointStatus.jsNotOK;
            bCheckSucceeded |= (BoltCheck.BoltShearAndTensionVerification(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], Math.Abs(m_dfM[nTorsorsIndex])) == 0) ? eJointStatus.jsOK : eJointStatus.jsNotOK;

            // checkColumn reads this later as the shear force on the base.
            dF_vEd = BoltCheck.MinFvbRd;
            if (bBoltVerticalReverse)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return bCheckSucceeded;
        }
        /// <summary>
        /// Checks the base plate in bending at the bolt rows and the bolts in tension for one load
        /// case. It then publishes results for later steps: tension resistances and FtrEd for
        /// checkColumn; prying flags, extension flags and Hr distances for
        /// checkRotationalStiffness; and plate moments and minimum effective lengths through the
        /// out parameters.
        /// </summary>
        private eJointStatus checkBolts_BasePlateCut(JointDesignReport Report, JointFillerData fillerData,
                                                     RectangularBoltPattern BoltPattern, out double dM_plate, out double dMx_plate,
                                                     out double[] dLeffMin_plate, int[] nBoltsIndex, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus bCheckSucceeded = eJointStatus.jsOK;
            StiffenersStrengthCheck StiffenerInspector = new StiffenersStrengthCheck(EC3Joints.TubeBasePlate, 
                                                            new UnitsManager(m_joint.Units),
                                                            Report, m_DesignSystem, m_BeamMaterial);
            StiffenerInspector.Haunch.bTopHaunch = false;
            StiffenerInspector.Haunch.bBottomHaunch = false;
            StiffenerInspector.Stiffeners.mMaterial = m_StiffenerMaterial;
            StiffenerInspector.Stiffeners.nNoSeams = 1;

            // Three thickness limits: base plate, washer and packing stack. The stack is the
            // leveling plate plus each shim set as count × thickness; example: 20 plus two shims
            // of 3 gives 26.
            double[] dLimitThicknessValues = new double[3] {fillerData.dThicknessPlate1,
                                                            fillerData.dWasherThickness,
                                                            0.0};
            if (1 == fillerData.nCreateLevelingPlate)
            {
                dLimitThicknessValues[2] +=
                fillerData.dLevelingThickness;
                dLimitThicknessValues[2] += fillerData.nShimNumber1 * fillerData.dShimThick1;
                dLimitThicknessValues[2] += fillerData.nShimNumber2 * fillerData.dShimThick2;
                dLimitThicknessValues[2] += fillerData.nShimNumber3 * fillerData.dShimThick3;
                dLimitThicknessValues[2] += fillerData.nShimNumber4 * fillerData.dShimThick4;
            }

            // The plate values come first, then the beam values twice, one entry for each
            // thickness limit.
            double[] dPinFuValues = new double[3] {
                m_PlateMaterial.Fu,
                m_BeamMaterial.Fu,
                m_BeamMaterial.Fu,
            };

            double[] dPinFyValues = new double[3] {
                m_PlateMaterial.Fy,
                m_BeamMaterial.Fy,
                m_BeamMaterial.Fy,
            };

            bool bBoltVerticalReverse = false;
            if (m_dfM[nTorsorsIndex] < 0)
                bBoltVerticalReverse = true;
            // For a negative moment, both the row distances and nBoltsIndex from index 1 on are
            // reversed; entry 0 stays in place.
            if (bBoltVerticalReverse)
            {
                Array.Reverse(BoltPattern.IntermedDistRows);
                Array.Reverse(nBoltsIndex, 1, nBoltsIndex.Length - 1);
            }
            //plate moment capacity verification
            ProfileData col = new ProfileData(((IBeam)m_joint.InputObjects[0]));
            // One stiffener index, 0, on the column side and one at m_nNumberOfUpperOuterBolts on
            // the end plate side.
            ArrayList StiffenerIndexesOnTF = new ArrayList();
            StiffenerIndexesOnTF.Add(0);
            ArrayList StiffenerIndexesOnEP = new ArrayList();
            StiffenerIndexesOnEP.Add(m_nNumberOfUpperOuterBolts);

            BoltStrengthCheck_Moment BoltCheckMoment = new BoltStrengthCheck_Moment(
                EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units),
                Report, m_DesignSystem,
                BoltPattern, dLimitThicknessValues, dPinFuValues, dPinFyValues,
                col, col
                );
            BoltCheckMoment.BoltMaterial = fillerData.strAnchorGrade;
            BoltCheckMoment.BoltStandard = fillerData.strAnchorType;
            BoltCheckMoment.ThreadCondition = m_BoltThreadCondition;
            BoltCheckMoment.SlottedHoles = 0;
            BoltCheckMoment.StiffenerInspector = StiffenerInspector;
            BoltCheckMoment.StiffenerIndexesOnColumn = StiffenerIndexesOnTF;
            BoltCheckMoment.StiffenerIndexesOnEndPlate = StiffenerIndexesOnEP;
            BoltCheckMoment.BeamFlangeThickness = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataTf);
            BoltCheckMoment.NumberOfOuterBolts[0] = m_nNumberOfUpperOuterBolts;
            BoltCheckMoment.NumberOfOuterBolts[1] = m_nNumberOfLowerOuterBolts;
            BoltCheckMoment.Welds.dWebWeldThickness = fillerData.dWeldEndplateTubeValue;
            BoltCheckMoment.Welds.dFlangeWeldThickness = fillerData.dWeldEndplateTubeValue;
            BoltCheckMoment.BoltsIndex = nBoltsIndex;

            // Offsets depend on the moment sign and the load direction. For loads parallel with
            // the flange, a positive moment uses bottom and top, and any other moment swaps them.
            // For other directions, right and left are used whatever the sign.
            if (m_dfM[nTorsorsIndex] > 0)
            {
                BoltCheckMoment.BoltVerticalBottomOffset[0] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalBottomOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalBottomOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalTopOffset[0] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecLeftOffset);
                BoltCheckMoment.BoltVerticalTopOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecLeftOffset);
                BoltCheckMoment.BoltVerticalTopOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecLeftOffset);
            }
            else
            {
                BoltCheckMoment.BoltVerticalBottomOffset[0] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalBottomOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalBottomOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecTopOffset : m_dSecRightOffset);
                BoltCheckMoment.BoltVerticalTopOffset[0] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecLeftOffset);
                BoltCheckMoment.BoltVerticalTopOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecLeftOffset);
                BoltCheckMoment.BoltVerticalTopOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecBottomOffset : m_dSecLeftOffset);
            }
            // Slot 0 of the horizontal offsets is zero. Slots 1 and 2 use left and right for loads
            // parallel with the flange, and top and bottom otherwise.
            BoltCheckMoment.BoltHorizontalLeftOffset[0] = 0;
            BoltCheckMoment.BoltHorizontalLeftOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecLeftOffset : m_dSecTopOffset);
            BoltCheckMoment.BoltHorizontalLeftOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecLeftOffset : m_dSecTopOffset);
            BoltCheckMoment.BoltHorizontalRightOffset[0] = 0;
            BoltCheckMoment.BoltHorizontalRightOffset[1] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecRightOffset : m_dSecBottomOffset);
            BoltCheckMoment.BoltHorizontalRightOffset[2] = ((m_LoadDirection == eLoadDirection.kParallelWithFlange) ? m_dSecRightOffset : m_dSecBottomOffset);
            
            // True only for a strictly positive moment, so zero counts the same as negative.
            BoltCheckMoment.SignOfMoment = (m_dfM[nTorsorsIndex] > 0) ? true : false;
            BoltCheckMoment.bCircularPlate = bCircularPlate;
            BoltCheckMoment.LoadDirection = m_LoadDirection;
            
            bCheckSucceeded |= (BoltCheckMoment.Check(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == 0) ? eJointStatus.jsOK : eJointStatus.jsNotOK;
            // These results feed checkColumn and checkRotationalStiffness for the same case, and
            // the next load case overwrites them.
            dF_tEpRd = BoltCheckMoment.DesignTensionResistance;

            m_dFtrEd = BoltCheckMoment.FtrEd;
            dM_plate = BoltCheckMoment.IndividualBoltRows.m_pl;       //for trial reports
            dMx_plate = BoltCheckMoment.IndividualBoltRows.mx_pl;     //for trial reports
            dLeffMin_plate = BoltCheckMoment.MinLeff_plate;            //for trial reports
            m_nIsDevelopedPryingEffect = BoltCheckMoment.IsDevelopedPryingEffect;
            m_nIsOnExtension = BoltCheckMoment.IsOnExtension;
            m_dHr = BoltCheckMoment.IndividualBoltRows.dHr;
            return bCheckSucceeded;
        }
        /// <summary>
        /// Checks the fillet weld between tube and base plate for one load case. Round sections of
        /// type O or D are treated as one weld around the circumference; other sections as two
        /// pairs of straight welds whose lengths follow the load direction. Only the first case
        /// records the weld size for the summary.
        /// </summary>
        private eJointStatus checkWelds(JointDesignReport Report, JointFillerData fillerData, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus bCheckSucceeded = eJointStatus.jsOK;

            double secH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section height
            double dFlangeThick = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataTf);
            double secB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
            string sBeamType = Utils.getBeamType((IBeam)m_joint.InputObjects[0]);

            IVector3d vecDirectionOne;
            IVector3d vecDirectionTwo;
            vecDirectionOne = (IVector3d)new Vector3dClass();
            vecDirectionTwo = (IVector3d)new Vector3dClass();

            double dL=0;
            double dL1=0;

            if (sBeamType == "O" || sBeamType == "D")
            {
                // The circumference at half the width plus the weld size. Example: a width of 200
                // and a weld of 5 give 2π·105, about 659.7.
                dL = 2 * Math.PI * (secB / 2 + fillerData.dWeldEndplateTubeValue);
                dL1 = 2 * Math.PI * (secB / 2 + fillerData.dWeldEndplateTubeValue);
            }
            else
            {
                // For loads parallel with the flange, the depth is the first length and the width
                // the second, with direction vectors to match; for other directions they swap.
                if (eLoadDirection.kParallelWithFlange == m_LoadDirection)
                {
                    dL = secH;
                    dL1 = secB;
                    vecDirectionTwo.Create(1, 0, 0);
                    vecDirectionOne.Create(0, 1, 0);
                }
                else
                {
                    dL = secB;
                    dL1 = secH;
                    vecDirectionTwo.Create(0, 1, 0);
                    vecDirectionOne.Create(1, 0, 0);
                }
            }

            // Each straight run is shortened by twice the weld size. Example: a depth of 200 with
            // a weld of 5 gives 190.
            double dWebLength = dL - 2 * fillerData.dWeldEndplateTubeValue;
            double dFlangeLength = dL1 - 2 * fillerData.dWeldEndplateTubeValue;
            WeldInfo weldPlateColumnFlangeWeb = new WeldInfo();

            // The lengths go in as longer, shorter, longer, whichever direction produced them.
            // Both materials are passed: beam and plate.
            weldPlateColumnFlangeWeb = new WeldInfo(1, fillerData.dWeldEndplateTubeValue,
                                                     Math.Max(dWebLength, dFlangeLength), Math.Min(dWebLength, dFlangeLength), Math.Max(dWebLength, dFlangeLength),
                                                     new Material[] { m_BeamMaterial, m_PlateMaterial });
            WeldStrengthCheckNew WeldCheckPlateColumnFlangeWeb = new WeldStrengthCheckNew(EC3Joints.TubeBasePlate,
                new UnitsManager(m_joint.Units),
                Report, m_DesignSystem, weldPlateColumnFlangeWeb);

            // The report receives a weld chapter with a conditions section followed by a
            // verification section, in that order.
            Report.AddChapter(Prompts.Instance[eMessages.JCheck_WeldVer.ToString()]);

            Report.AddSection(Prompts.Instance[eMessages.JCheckWeld_Conditions.ToString()]);

            WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldEndplateTubeValue, new double[] { fillerData.dThicknessPlate1, dFlangeThick });

            bCheckSucceeded |= WeldCheckPlateColumnFlangeWeb.CheckConditions();

            Report.AddSection(Prompts.Instance[eMessages.JCheck_WeldVer.ToString()]);
            // Straight welds use formula 5 with a section modulus for each weld pair; round welds
            // use formula 6 with the section depth. The forces are passed as magnitudes, so the
            // sign of the moment does not change the weld result.
            if (!((sBeamType == "O") || (sBeamType == "D")))
            {
                double[] dModulusVector = new double[2];
                // vertical welds
                dModulusVector[0] = WeldInfo.GetWeldingAssemblySectionModulus(vecDirectionTwo, vecDirectionOne, dWebLength, dL1, fillerData.dWeldEndplateTubeValue, true, m_LoadDirection);
                // horizontal welds
                dModulusVector[1] = WeldInfo.GetWeldingAssemblySectionModulus(vecDirectionOne, vecDirectionTwo, dFlangeLength, dL, fillerData.dWeldEndplateTubeValue, false, m_LoadDirection);
                bCheckSucceeded |= WeldCheckPlateColumnFlangeWeb.CheckWeldFormula5(dWebLength, dFlangeLength, dModulusVector, 2,
                                                        Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]), Math.Abs(m_dfV[nTorsorsIndex]));
            }
            else
            {
                bCheckSucceeded |= WeldCheckPlateColumnFlangeWeb.CheckWeldFormula6(Math.Abs(m_dfM[nTorsorsIndex]), Math.Abs(m_dfN[nTorsorsIndex]),
                                                                            Math.Abs(m_dfV[nTorsorsIndex]), secH);
            }
            // Only the first load case adds the weld size, so a single check lists it once.
            if (nTorsorsIndex == 0)
            {

                m_WeldsThickness.Add(new WeldInfo() { Name = AstorJointsCalculation.Instance.getWeldName(23), Thickness = fillerData.dWeldEndplateTubeValue });
            }
            return bCheckSucceeded;
        }
        /// <summary>
        /// Checks the column base for one load case. It builds the plate size, total thickness and
        /// weakest material, counts the web stiffeners, then runs the design resistance check and
        /// the column moment check. It reads dF_vEd, dF_tEpRd and m_dFtrEd from the bolt checks and
        /// stores Beff, Leff, lever arms, resistance case, MjRd and E for checkRotationalStiffness.
        /// </summary>
        private eJointStatus checkColumn(JointDesignReport Report, JointFillerData fillerData,
                                         RectangularBoltPattern m_BoltPattern,
                                         int nBoltsLength, int[] nBoltsIndex, bool bCircularPlate, int nTorsorsIndex)
        {
            eJointStatus bCheckSucceeded = eJointStatus.jsOK;
            
            ProfileData col = new ProfileData(((IBeam)m_joint.InputObjects[0]));

            double WidthPlate = fillerData.dPlateWidth;
            double HeightPlate = fillerData.dPlateLength;
            // Equal projections or a round plate copy projection 1 to the other three. The struct
            // is a copy, so the change stays inside this method.
            if (1 == fillerData.nProjEqual || bCircularPlate)
            {
                fillerData.dPlateProj2 = fillerData.dPlateProj1;
                fillerData.dPlateProj3 = fillerData.dPlateProj1;
                fillerData.dPlateProj4 = fillerData.dPlateProj1;
            }
            // Layout 0 builds the plate size from the section and the projections. Example: a
            // width of 200 with projections of 100 and 100 gives 400.
            if (fillerData.nPlateLayout == 0)
            {
                WidthPlate = col.W + fillerData.dPlateProj3 + fillerData.dPlateProj4;
                HeightPlate = col.H + fillerData.dPlateProj1 + fillerData.dPlateProj2;
            }
            PlateData m_PlateData = new PlateData();
            m_PlateData.W = WidthPlate;
            m_PlateData.L = HeightPlate;
            m_PlateData.Thick = fillerData.dThicknessPlate1;
            // The thickness adds the leveling plate when it is created, and each shim set as count
            // × thickness; zero counts add nothing.
            if (fillerData.nCreateLevelingPlate == 1)
            {
                m_PlateData.Thick += fillerData.dLevelingThickness;
            }
            m_PlateData.Thick += fillerData.nShimNumber1 * fillerData.dShimThick1;
            m_PlateData.Thick += fillerData.nShimNumber2 * fillerData.dShimThick2;
            m_PlateData.Thick += fillerData.nShimNumber3 * fillerData.dShimThick3;
            m_PlateData.Thick += fillerData.nShimNumber4 * fillerData.dShimThick4;

            // Picks the material with the lowest yield strength among the base, leveling and shim
            // plates, skipping any that are null.
            Material BasePlateMaterial = m_PlateMaterial;
            if (m_LevelingPlateMaterial != null &&
                BasePlateMaterial.Fy > m_LevelingPlateMaterial.Fy)
            {
                BasePlateMaterial = m_LevelingPlateMaterial;
            }
            if (m_ShimPlateMaterial != null &&
                BasePlateMaterial.Fy > m_ShimPlateMaterial.Fy)
            {
                BasePlateMaterial = m_ShimPlateMaterial;
            }

            m_PlateData.Material = BasePlateMaterial;

            StiffenersStrengthCheck StiffenerCheck = new StiffenersStrengthCheck();
            // Web stiffener count by layout. Layouts 0 and 1 give 2 or 0 depending on the load
            // direction. Layout 2 gives one per bolt on a round plate and 4 otherwise. Other
            // layout values leave nNoWebStiff as created, and bWebStiff is set from whether the
            // count is nonzero.
            if (fillerData.nCreateStiff1 != 0)
            {
                switch (fillerData.nStiffLayout1)
                {
                    case 0://upper + lower right
                        {
                            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                            {
                                StiffenerCheck.Stiffeners.nNoWebStiff = 2;
                            }
                            else
                            {
                                StiffenerCheck.Stiffeners.nNoWebStiff = 0;
                            }
                            break;
                        }
                    case 1://upper + lower left
                        {
                            if (m_LoadDirection == eLoadDirection.kParallelWithFlange)
                            {
                                StiffenerCheck.Stiffeners.nNoWebStiff = 0;
                            }
                            else
                            {
                                StiffenerCheck.Stiffeners.nNoWebStiff = 2;
                            }
                            break;
                        }
                    case 2://all
                        if (bCircularPlate)
                        {
                            StiffenerCheck.Stiffeners.nNoWebStiff = fillerData.nUpperNumberOfBoltsSide1;
                        }
                        else
                        {
                            StiffenerCheck.Stiffeners.nNoWebStiff = 4;
                        }
                        break;
                }
                if (StiffenerCheck.Stiffeners.nNoWebStiff != 0)
                {
                    StiffenerCheck.Stiffeners.bWebStiff = true;
                }
                else
                {
                    StiffenerCheck.Stiffeners.bWebStiff = false;
                }
            }
            // Dimensions and material are set even when no stiffeners are created.
            StiffenerCheck.Stiffeners.dWidthWebStiff = fillerData.dStiffWidthBottom1;
            StiffenerCheck.Stiffeners.dWidthAtTopWebStiff = fillerData.dStiffWidthTop;
            StiffenerCheck.Stiffeners.dHeightWebStiff = fillerData.dStiffHeight;
            StiffenerCheck.Stiffeners.dBottomCropWebStiff = fillerData.dStiffBottomCrop;
            StiffenerCheck.Stiffeners.nCornerFinishWebStiff = fillerData.nStiffCornerFinish;
            StiffenerCheck.Stiffeners.dCornerSizeWebStiff = fillerData.dStiffCornerSize;
            StiffenerCheck.Stiffeners.dThickWebStiff = fillerData.dStiffThickness1;
            StiffenerCheck.Stiffeners.nLayout = fillerData.nStiffLayout1;
            StiffenerCheck.Stiffeners.mMaterial = m_StiffenerMaterial;

            ColumnBasesDesignResistance DesignResistanceCaseBasePlate = new ColumnBasesDesignResistance(EC3Joints.TubeBasePlate, 
                new UnitsManager(m_joint.Units), Report, col, m_BoltPattern, m_PlateData);
            // Bolt count: round plates use the column distances minus the two edge gaps;
            // rectangular plates double the upper and side counts, so 2 and 2 give 8.
            if (bCircularPlate)
            {
                DesignResistanceCaseBasePlate.NumberOfBolts = m_BoltPattern.IntermedDistCols.Length - 2;
            }
            else
            {
                DesignResistanceCaseBasePlate.NumberOfBolts = 2 * (fillerData.nUpperNumberOfBoltsSide1 + fillerData.nSideNumberOfBoltsSide1);
            }
            DesignResistanceCaseBasePlate.ShearForce = dF_vEd;
            DesignResistanceCaseBasePlate.FlangeWeldThickness = fillerData.dWeldEndplateTubeValue;
            DesignResistanceCaseBasePlate.DesignTensionResistance = dF_tEpRd;
            DesignResistanceCaseBasePlate.ConcreteClass = m_sConcreteClass;
            // ColumnOffset[0] and [1] follow the moment sign. For a positive moment they are
            // bottom then top, or right then left; any other moment swaps them.
            if (eLoadDirection.kParallelWithFlange == m_LoadDirection)
            {
                DesignResistanceCaseBasePlate.ColumnOffset[0] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecBottomOffset : m_dSecTopOffset;
                DesignResistanceCaseBasePlate.ColumnOffset[1] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecTopOffset : m_dSecBottomOffset;
            }
            else
            {
                DesignResistanceCaseBasePlate.ColumnOffset[0] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecRightOffset : m_dSecLeftOffset;
                DesignResistanceCaseBasePlate.ColumnOffset[1] = (m_dfM[nTorsorsIndex] > 0) ? m_dSecLeftOffset : m_dSecRightOffset;
            }
            DesignResistanceCaseBasePlate.LoadDirection = m_LoadDirection;
            DesignResistanceCaseBasePlate.StiffenerInspector = StiffenerCheck;
            DesignResistanceCaseBasePlate.FtrEd = m_dFtrEd;
            DesignResistanceCaseBasePlate.BoltsLength = nBoltsLength;
            DesignResistanceCaseBasePlate.BoltsIndex = nBoltsIndex;
            DesignResistanceCaseBasePlate.FrictionCoefficientGLayer = this.m_dGroutLayerValue;
            // A zero plastic section modulus adds an emphasised warning, but the check still runs.
            if (true == Utils.Equals(col.SectionPlasticModulus, 0.0))
            {
                Report.AddParagraph("");
                Report.AddParagraph("");
                Report.AddParagraph(Prompts.Instance["BasePlateCut_ErrorMessage"].ToUpper(), ParagraphStatus.kOverwarning);

            }
            bCheckSucceeded |= (DesignResistanceCaseBasePlate.CheckBeam(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ?
                        eJointStatus.jsOK : eJointStatus.jsNotOK;

            m_dBeffFlange = DesignResistanceCaseBasePlate.BeffFlange;
            m_dLeffFlange = DesignResistanceCaseBasePlate.LeffFlange;
            
            m_dZCompression = DesignResistanceCaseBasePlate.LeverArmBothCompression;
            m_dZTension = DesignResistanceCaseBasePlate.LeverArmBothTension;
            m_nCaseDesignResistance = DesignResistanceCaseBasePlate.CaseDesignResistance;
            m_dMjRd = DesignResistanceCaseBasePlate.MjRd;
            m_dE = DesignResistanceCaseBasePlate.E;
            
            ColumnStrengthCheck_Moment ColumnCheckMoment = new ColumnStrengthCheck_Moment(EC3Joints.TubeBasePlate, 
                                                                new UnitsManager(m_joint.Units),
                                                                Report, m_DesignSystem, col);
            ColumnCheckMoment.StiffenerInspector = StiffenerCheck;
            ColumnCheckMoment.LoadDirection = m_LoadDirection;
            ColumnCheckMoment.PlateData = m_PlateData;
            // The moment check takes the magnitude of M, while N and V keep their signs.
            bCheckSucceeded |= (ColumnCheckMoment.Check(Math.Abs(m_dfM[nTorsorsIndex]),
                    m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0) ? eJointStatus.jsOK : eJointStatus.jsNotOK;
            return bCheckSucceeded;
        }
        /// <summary>
        /// Runs the rotational stiffness check of the base plate for one load case from the results
        /// the earlier checks left in fields. It must follow checkBolts_BasePlateCut and
        /// checkColumn for the same case.
        /// </summary>
        private eJointStatus checkRotationalStiffness(JointDesignReport Report,
                                                            RectangularBoltPattern BoltPattern, JointFillerData fillerData,
                                                            double dM_plate, double dMx_plate, double[] dLeffMin_plate,
                                                            int[] nBoltsIndex, bool bCircularBeam, int nTorsorIndex)
        {
            eJointStatus bCheckSucceeded = eJointStatus.jsOK;
            ProfileData col = new ProfileData(((IBeam)m_joint.InputObjects[0]));

            double P, Q, S;
            // P and Q are looked up for the anchor type, grade and diameter, and a washer plate,
            // when created, adds to P. Elongation length = 8·d + 2·plate thickness + P + 0.5·Q;
            // example: d 20, plate 25, P 10 and Q 16 give 228.
            DotNetRoots.DatabaseAccess.AstorBase.Instance.getBoltThicknesses(fillerData.strAnchorType, fillerData.strAnchorGrade, BoltPattern.BoltDiameter, out P, out Q, out S);
            if (fillerData.nCreateWasherPlate != 0)
            {
                P += fillerData.dWasherThickness;
            }
            double BoltElongation = 8 * BoltPattern.BoltDiameter + 2 * fillerData.dThicknessPlate1 +
                                                        P + 0.5 * Q;
            PlateData m_PlateData = new PlateData();
            {
                // Width and length swap with the load direction, the same way the weld lengths do.
                m_PlateData.W = ((eLoadDirection.kParallelWithFlange == m_LoadDirection) ? fillerData.dPlateWidth : fillerData.dPlateLength);
                m_PlateData.L = ((eLoadDirection.kParallelWithFlange == m_LoadDirection) ? fillerData.dPlateLength : fillerData.dPlateWidth);
            }
            m_PlateData.Thick = fillerData.dThicknessPlate1;
            m_PlateData.Material = m_PlateMaterial;

            // For a negative moment, the row distances are reversed in place before the stiffness
            // check.
            if (m_dfM[nTorsorIndex] < 0)
                Array.Reverse(BoltPattern.IntermedDistRows);
            RotationalStiffnessCheck RotationalstiffCheckInspector = new RotationalStiffnessCheck(this,
                EC3Joints.TubeBasePlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem,
                BoltPattern, col, m_PlateMaterial, m_BeamMaterial);
            RotationalstiffCheckInspector.BeffFlange = m_dBeffFlange;
            RotationalstiffCheckInspector.LeffFlange = m_dLeffFlange;
            RotationalstiffCheckInspector.BoltElongation = BoltElongation;
            RotationalstiffCheckInspector.M_plate = dM_plate;
            RotationalstiffCheckInspector.Mx_plate = dMx_plate;
            RotationalstiffCheckInspector.PlateThickness = fillerData.dThicknessPlate1;
            RotationalstiffCheckInspector.MinLeff_plate = dLeffMin_plate;
            RotationalstiffCheckInspector.BoltVerticalBottomOffset = (m_dfM[nTorsorIndex] > 0) ? m_dSecTopOffset : m_dSecBottomOffset;// it will be used only in Case 2 from rotational stiffness verification
            RotationalstiffCheckInspector.ConcreteClass = m_sConcreteClass;

            
            RotationalstiffCheckInspector.CaseDesignResistance = m_nCaseDesignResistance;
            RotationalstiffCheckInspector.MjRd = m_dMjRd;
            RotationalstiffCheckInspector.LeverArmBothCompression = m_dZCompression;
            RotationalstiffCheckInspector.LeverArmBothTension = m_dZTension;
            RotationalstiffCheckInspector.FlangeWeldThickness = fillerData.dWeldEndplateTubeValue;
            
            RotationalstiffCheckInspector.PlateInfo = m_PlateData;
            
            RotationalstiffCheckInspector.IsDevelopedPryingEffect = m_nIsDevelopedPryingEffect;
            RotationalstiffCheckInspector.IsOnExtension = m_nIsOnExtension;
            RotationalstiffCheckInspector.HrDistances = m_dHr;
            
            // Passes the signed M and N, with E taken from checkColumn.
            bCheckSucceeded |= (RotationalstiffCheckInspector.Check_BasePlateDesign(
                m_dfM[nTorsorIndex], m_dfN[nTorsorIndex], m_dE) == 0) ? eJointStatus.jsOK : eJointStatus.jsNotOK;
            return bCheckSucceeded;
        }
        /// <summary>
        /// Copies the joint's stored parameters into the struct, each with a default when the
        /// parameter is absent. Several defaults scale with the section, such as a plate length of
        /// 3 × depth and a plate width of 3 × width. Each value is unboxed with a cast, so a stored
        /// value of another type throws InvalidCastException.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            double secH = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataH); //Section height
            double secB = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataB); //Section width
            double beamFlangesThick = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.kDataTf);
            fillerData.nPlateShape = (int)Utils.getJointParameter(m_joint, "PlateShape", 0);
            fillerData.dThicknessPlate1 = (double)Utils.getJointParameter(m_joint, "PlateThick1", AstorSettings.Instance.GetDefaultDouble(DotNetConstants.eDatabases.SteelNames, "Thickness"));

            // UseRealAnchor 1 takes the anchor defaults from the record chosen by
            // AnchorDefaultKey; any other value takes them from the anchor diameter settings.
            int nUseRealAnchor = (int)Utils.getJointParameter(m_joint, "UseRealAnchor", 0);
            if (1 == nUseRealAnchor)
            {
                int nAnchorDefaultKey = AstorSettings.Instance.GetDefaultInt(DotNetConstants.eDatabases.AnchorDefaults, "AnchorDefaultKey");
                string sSet, sStandard, sMaterial;
                double dDiameter, dDistance;
                AstorSettings.Instance.GetAnchorDefaults(nAnchorDefaultKey, out sStandard, out sSet, out sMaterial, out dDiameter, out dDistance);
                fillerData.dfAnchorDiameter =
               (double)Utils.getJointParameter(m_joint, "AnchorDiameter", dDiameter);
                fillerData.strAnchorType =
               (string)Utils.getJointParameter(m_joint, "AnchorType", sStandard);
                fillerData.strAnchorGrade =
               (string)Utils.getJointParameter(m_joint, "AnchorGrade", sMaterial);
                fillerData.strAnchorAssembly =
               (string)Utils.getJointParameter(m_joint, "AnchorAssembly", sSet);
            }
            else
            {
                fillerData.dfAnchorDiameter =
               (double)Utils.getJointParameter(m_joint, "AnchorDiameter", AstorSettings.Instance.GetDefaultDouble(DotNetConstants.eDatabases.AnchorDiameters, "Diameter"));
                fillerData.strAnchorType =
               (string)Utils.getJointParameter(m_joint, "AnchorType", AstorSettings.Instance.GetDefaultString(DotNetConstants.eDatabases.AnchorDiameters, "Standard"));
                fillerData.strAnchorGrade =
               (string)Utils.getJointParameter(m_joint, "AnchorGrade",
                AstorSettings.Instance.GetDefaultString(DotNetConstants.eDatabases.AnchorDiameters, "Material"));
                fillerData.strAnchorAssembly =
               (string)Utils.getJointParameter(m_joint, "AnchorAssembly",
                AstorSettings.Instance.GetDefaultString(DotNetConstants.eDatabases.AnchorDiameters, "Set"));
            }

            // PlateLayout defaults to 1, which getPlateOffsets treats as centring the section on
            // the plate.
            fillerData.nPlateLayout =
                 (int)Utils.getJointParameter(m_joint, "PlateLayout", 1);
            fillerData.nProjEqual =
               (int)Utils.getJointParameter(m_joint, "EqualProj", 0);
            fillerData.dPlateProj1 =
               (double)Utils.getJointParameter(m_joint, "Projection1", 100.0);
            fillerData.dPlateProj2 =
               (double)Utils.getJointParameter(m_joint, "Projection2", 100.0);
            fillerData.dPlateProj3 =
               (double)Utils.getJointParameter(m_joint, "Projection3", 100.0);
            fillerData.dPlateProj4 =
               (double)Utils.getJointParameter(m_joint, "Projection4", 100.0);
            fillerData.dPlateLength =
               (double)Utils.getJointParameter(m_joint, "PlateLength", 3 * secH);
            fillerData.dPlateWidth =
               (double)Utils.getJointParameter(m_joint, "PlateWidth", 3 * secB);

            fillerData.nUpperVertLayout =
               (int)Utils.getJointParameter(m_joint, "BoltLayoutVert", 1);
            fillerData.dUpperVertDistance =
               (double)Utils.getJointParameter(m_joint, "VerticalDistance", 0.5 * secB);
            fillerData.dUpperVertEdgeDistance =
               (double)Utils.getJointParameter(m_joint, "VerticalEdge", 0.5 * secB);
            // BoltsHoriz is the upper bolt count. On round plates it is also the number of bolts
            // around the circle.
            fillerData.nUpperNumberOfBoltsSide1 =
                          (int)Utils.getJointParameter(m_joint, "BoltsHoriz", 2);
            fillerData.nUpperHorizLayout =
               (int)Utils.getJointParameter(m_joint, "HorizLayout", 0);
            fillerData.dUpperHorizDistance =
               (double)Utils.getJointParameter(m_joint, "BoltsHorDistance", secB);
            fillerData.dUpperHorizEdgeDistance1 =
               (double)Utils.getJointParameter(m_joint, "Edge1Hor", secH);
            fillerData.dUpperHorizEdgeDistance2 =
               (double)Utils.getJointParameter(m_joint, "Edge2Hor", secH);

            fillerData.nSideHorizLayout =
               (int)Utils.getJointParameter(m_joint, "SideHorizLayout", 1);
            fillerData.dSideHorizDistance =
               (double)Utils.getJointParameter(m_joint, "SideHorizDistance", 0.5 * secH);
            fillerData.dSideHorizEdgeDistance =
               (double)Utils.getJointParameter(m_joint, "SideHorizEdge", 0.5 * secH);
            // BoltNoAlongS1 is the side bolt count; zero makes getBoltPatternSide return an empty
            // pattern.
            fillerData.nSideNumberOfBoltsSide1 =
                      (int)Utils.getJointParameter(m_joint, "BoltNoAlongS1", 2);
            fillerData.nSideLayout =
               (int)Utils.getJointParameter(m_joint, "Layout", 0);
            fillerData.dSideDistance =
               (double)Utils.getJointParameter(m_joint, "BoltDistAlongS1", secB);
            fillerData.dSideEdgeDistance1 =
               (double)Utils.getJointParameter(m_joint, "BoltEdgeDist1", 0.5 * secB);
            fillerData.dSideEdgeDistance2 =
               (double)Utils.getJointParameter(m_joint, "BoltEdgeDist2", 0.5 * secB);

            fillerData.nCreateWasherPlate =
                       (int)Utils.getJointParameter(m_joint, "CreateWasherPlate", 0);
            fillerData.dWasherThickness =
                       (double)Utils.getJointParameter(m_joint, "WasherThickness", AstorSettings.Instance.GetDefaultDouble(DotNetConstants.eDatabases.SteelNames, "Thickness"));
            fillerData.dWeldEndplateTubeValue =
               (double)Utils.getJointParameter(m_joint, "WeldThick1", AstorSettings.Instance.GetDefaultDouble(DotNetConstants.eDatabases.FilletWelds, "Thickness"));

            fillerData.nCreateStiff1 =
               (int)Utils.getJointParameter(m_joint, "CreateStiff1", 0);
            // StiffLayout1 defaults to 2, which checkColumn treats as stiffeners on all sides.
            fillerData.nStiffLayout1 =
               (int)Utils.getJointParameter(m_joint, "StiffLayout1", 2);
            fillerData.dStiffThickness1 =
               (double)Utils.getJointParameter(m_joint, "stiffenerThickness", beamFlangesThick);
            fillerData.dStiffWidthBottom1 =
               (double)Utils.getJointParameter(m_joint, "StiffWidthBottom1", secH);
            fillerData.dStiffWidthTop =
               (double)Utils.getJointParameter(m_joint, "StiffWidthTop1", 25.4);
            fillerData.dStiffHeight =
               (double)Utils.getJointParameter(m_joint, "StiffHeight", secH);
            fillerData.dStiffBottomCrop =
               (double)Utils.getJointParameter(m_joint, "StiffBottomCrop1", 25.4);
            fillerData.nStiffCornerFinish =
               (int)Utils.getJointParameter(m_joint, "CornerFinish1", 0);
            fillerData.dStiffCornerSize =
               (double)Utils.getJointParameter(m_joint, "CornerFinishSize", 25.4);



            // The leveling plate counts toward the thicknesses in checkBolts,
            // checkBolts_BasePlateCut and checkColumn only when CreateLevelingPlate is 1.
            fillerData.nCreateLevelingPlate =
               (int)Utils.getJointParameter(m_joint, "CreateLevelingPlate", 0);
            fillerData.dLevelingThickness =
               (double)Utils.getJointParameter(m_joint, "LevelingThickness", AstorSettings.Instance.GetDefaultDouble(DotNetConstants.eDatabases.SteelNames, "Thickness"));

            // Four shim sets, each a count and a thickness; the checks multiply them to get the
            // stack height.
            fillerData.nShimNumber1 =
               (int)Utils.getJointParameter(m_joint, "ShimNumber1", 0);
            fillerData.dShimThick1 =
               (double)Utils.getJointParameter(m_joint, "ShimThick1", 3.0);

            fillerData.nShimNumber2 =
               (int)Utils.getJointParameter(m_joint, "ShimNumber2", 0);
            fillerData.dShimThick2 =
               (double)Utils.getJointParameter(m_joint, "ShimThick2", 3.0);

            fillerData.nShimNumber3 =
               (int)Utils.getJointParameter(m_joint, "ShimNumber3", 0);
            fillerData.dShimThick3 =
               (double)Utils.getJointParameter(m_joint, "ShimThick3", 3.0);

            fillerData.nShimNumber4 =
               (int)Utils.getJointParameter(m_joint, "ShimNumber4", 0);
            fillerData.dShimThick4 =
               (double)Utils.getJointParameter(m_joint, "ShimThick4", 3.0);
        }
        /// <summary>
        /// A value type: readFillerData fills it by ref, and every other method receives its own
        /// copy.
        /// </summary>
        private struct JointFillerData
        {
            /// <summary>
            /// 0 selects the rectangular path in CheckJoint; any other value selects the round one.
            /// </summary>
            public int nPlateShape;
            public double dThicknessPlate1;
            /// <summary>
            /// Anchor diameter, type, grade and assembly, read from the joint or from the anchor
            /// defaults.
            /// </summary>
            public double dfAnchorDiameter;
            public string strAnchorType;
            public string strAnchorGrade;
            public string strAnchorAssembly;
            public int nPlateLayout;         	// The layout of the base plate
            public int nProjEqual;		    	// Projection is the same in all directions
            public double dPlateProj1;							// For Mode = 100 the layout is defined by the dimensions of the plate
            public double dPlateProj2;							// and the location of the beam on the base plate.
            public double dPlateProj3;							// For Mode = 200 the layout is defined by the dimensions of the
            public double dPlateProj4;							// base plate and the projections
            public double dPlateLength;							// The dimensions of the base plate
            public double dPlateWidth;
            public int nUpperVertLayout;			// The layout of the bolts
            public double dUpperVertDistance;						// For Mode layout = 1 the layout is defined by 3 distances
            public double dUpperVertEdgeDistance;					// For Mode layout = 2 the layout is defined by number of bolts,
            public int nUpperNumberOfBoltsSide1;		// and the edge distance
            public int nUpperHorizLayout;			// The layout of the bolts
            public double dUpperHorizDistance;						// For Mode layout = 1 the layout is defined by 3 distances
            public double dUpperHorizEdgeDistance1;					// For Mode layout = 2 the layout is defined by number of bolts,
            public double dUpperHorizEdgeDistance2;                    // and the edge distance
            public int nSideHorizLayout;			// The layout of the bolts
            public double dSideHorizDistance;						// For Mode layout = 1 the layout is defined by 3 distances
            public double dSideHorizEdgeDistance;					// For Mode layout = 2 the layout is defined by number of bolts,
            public int nSideNumberOfBoltsSide1;		// and the edge distance
            public int nSideLayout;			// The layout of the bolts
            public double dSideDistance;						// For Mode layout = 1 the layout is defined by 3 distances
            public double dSideEdgeDistance1;					// For Mode layout = 2 the layout is defined by number of bolts,
            public double dSideEdgeDistance2;
            public int nCreateWasherPlate; //Sketcher data!!! belongs to labeh plate data
            public double dWasherThickness; //Sketcher data!!! belongs to labeh plate data
            /// <summary>
            /// The weld size between tube and plate. The weld, plate bending, column base and
            /// stiffness checks all use it.
            /// </summary>
            public double dWeldEndplateTubeValue;
            public int nCreateStiff1;
            /// <summary>
            /// Stiffener layout: 0 and 1 for paired stiffeners, 2 for all sides, as read by
            /// checkColumn.
            /// </summary>
            public int nStiffLayout1;
            public double dStiffThickness1;
            public double dStiffWidthBottom1;
            public double dStiffWidthTop;
            public double dStiffHeight;
            public double dStiffBottomCrop;
            public int nStiffCornerFinish;//Sketcher data!!!
            public double dStiffCornerSize;//Sketcher data!!!
            public int nCreateLevelingPlate; //Sketcher data!!! belongs to labeh plate data
            public double dLevelingThickness; //Sketcher data!!! belongs to labeh plate data

            public int nShimNumber1; //Sketcher data!!! belongs to labeh plate data
            public double dShimThick1; //Sketcher data!!! belongs to labeh plate data

            public int nShimNumber2; //Sketcher data!!! belongs to labeh plate data
            public double dShimThick2; //Sketcher data!!! belongs to labeh plate data

            public int nShimNumber3; //Sketcher data!!! belongs to labeh plate data
            public double dShimThick3; //Sketcher data!!! belongs to labeh plate data

            public double nShimNumber4; //Sketcher data!!! belongs to labeh plate data
            public double dShimThick4; //Sketcher data!!! belongs to labeh plate data
        }
    }
}
