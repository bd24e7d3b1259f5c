/*
 * Checks a braced joint in which a diagonal hollow-section brace meets a column and a second
 * object (a beam or a plate) through a gusset, sandwich plates and a butt strap, and writes design
 * reports on the result. The host sets Joint and then calls CheckJoint. CheckJoint reads the three
 * input objects, the module settings and the per-load-case forces, collects the geometry
 * parameters into a JointFillerData struct, and builds three rectangular bolt patterns. It then
 * derives a joint coordinate system and the gusset planes, and runs bolt, plate, weld and brace
 * checks for each load case, OR-ing every status together. The GetUser* methods create dialog
 * pages that hold this instance, and the FreeUser* methods dispose them. Most members dereference
 * m_joint, so the Joint property must be set before any of them is called.
 */
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using AstorSteel;

namespace EC3JointDesign
{
    /// <summary>
    /// ComVisible together with a fixed Guid lets the host create this module through COM under a
    /// stable class identity, so changing the Guid changes how the host finds the class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("6A6C0881-A311-4c7b-AB0A-50C72881AD0A")]
    public class HSSBracingComplexDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
      /// <summary>
      /// Formatter built in CheckJoint from the joint's units and read through GenericString; it
      /// stays null until CheckJoint has run that far.
      /// </summary>
      private UnitFormattableString m_UnitFormattableString;

      /// <summary>
      /// The host assigns the joint here before calling any check, report-name or page method,
      /// because all of those read m_joint without a null test.
      /// </summary>
      public StressModuleJoint Joint
      { 
        get { return m_joint; }
        set { m_joint = value; } 
      }

      /// <summary>
      /// Backing field for Joint; the source of input objects, created objects, parameters, units,
      /// load cases and report file names.
      /// </summary>
      private StressModuleJoint m_joint; // Joint reference
      /// <summary>
      /// Metric in the constructor, then refreshed from the joint by setDefaultValues; it is passed
      /// to every bolt pattern and strength check.
      /// </summary>
      private DesignSystem m_DesignSystem;
      /// <summary>
      /// The torsors dialog from GetUserPages, which FreeUserPages disposes and clears.
      /// </summary>
      private TorsorsDlg m_pTorsorsPage;
      /// <summary>
      /// The simple torsors dialog from GetUserTorsorsPage, which only FreeUserTorsorsPage
      /// disposes.
      /// </summary>
      private SimpleTorsorsDlg m_SimpleTorsorsPage;
      /// <summary>
      /// The settings dialog from GetUserSettingsPages, which FreeUserPages disposes and clears.
      /// </summary>
      private SettingsDlg m_SettingsPage;
      /// <summary>
      /// Zero from the constructor and otherwise written and read only through
      /// RecalculateSimpleMaxTorsor in the code here.
      /// </summary>
      private int m_nRecalculateSimpleMaxTorsor;
      /// <summary>
      /// Thread condition read from the joint's module data; it is handed to both bolt checks.
      /// </summary>
      private eBoltThreadCondition m_BoltThreadCondition;
      /// <summary>
      /// Chooses the RTF or HTML detailed report; both CheckJoint (through setDefaultValues) and
      /// GetLastReportFilename update it.
      /// </summary>
      private eDetailedReportFormat m_DetailedReportFormat;
      /// <summary>
      /// When this equals ConclusionTxt, CheckJoint writes a conclusion text report, otherwise a
      /// short text report.
      /// </summary>
      private eTextReportFormat m_ConclusionReportFormat;
      private eStandardEN m_StandardEN;
      private eBoltsOption m_BoltsOption;
      private eSlipResistant m_SlipResistant;
      private AstDocReport.eDisplayOptions m_DisplayOptions;
      /// <summary>
      /// Load case names, parallel to m_dfM, m_dfN and m_dfV: CheckJoint loops over this array's
      /// length and uses the same index into the three force arrays.
      /// </summary>
      private string[] m_sCaseName;
      private double[] m_dfM;
      /// <summary>
      /// The values in these arrays are passed in turn as the M, N and V arguments of the bolt
      /// checks, and N alone drives the plate and brace checks, where a value below -1.0E-6 is
      /// treated as compression.
      /// </summary>
      private double[] m_dfV;
      private double[] m_dfN;
      /// <summary>
      /// Derived from the stored friction class by Utils.getFrictionCoefficient and passed to both
      /// bolt checks.
      /// </summary>
      private double m_dFrictionCoefficient;
      /// <summary>
      /// Column and diagonal materials come from the beams themselves; the plate materials start
      /// from the default material and are replaced by the material of a matching created object
      /// when one is found.
      /// </summary>
      private Material m_ColumnMaterial;
      private Material m_DiagonalMaterial;
      private Material m_SandwichMaterial;
      private Material m_GussetMaterial;
      private Material m_ButtStrapMaterial;
      private Material m_EndPlateMaterial;
      private Material m_AngleMaterial;
      /// <summary>
      /// Handed to EC3Utils.addWeldsThickness when the report is finished.
      /// </summary>
      private List<WeldInfo> m_WeldsThickness;
      /// <summary>
      /// Origin, X, Y and Z are set by computeCSAndPlanes, then read by getAdditionalPlane and
      /// gussetBucklingLengths, so those two must run after the axes are assigned.
      /// </summary>
      private ICS3d m_CSJoint; //Coordinate system of the joint
      /// <summary>
      /// Index names for m_Planes; kFace is the column face the brace meets, and kDown and kUp
      /// bound the gusset height across the brace.
      /// </summary>
      public enum ePlanePoz { kFace, kDown, kUp };
      /// <summary>
      /// Three slots indexed by ePlanePoz, filled only by computeCSAndPlanes.
      /// </summary>
      private IPlane[] m_Planes;
      /// <summary>
      /// Input objects 0 and 2 of the joint, cast to straight beams by getInputObjects.
      /// </summary>
      private IStraightBeam m_Column;
      private IStraightBeam m_Diagonal;
      /// <summary>
      /// Input object 1, which may be a straight beam or a plate; getAdditionalPlane and the report
      /// label branch on its kind.
      /// </summary>
      private IAstObject m_AdditionalObject;

      /// <summary>
      /// Defaults so that the fields have values before the first check; setDefaultValues replaces
      /// almost all of them at check time.
      /// </summary>
      public HSSBracingComplexDesign()
      {
        m_DesignSystem = DesignSystem.Metric;
        m_nRecalculateSimpleMaxTorsor = 0;
        // One-element arrays keep index 0 valid until Utils.computeTheEfforts replaces them with
        // arrays sized to the load cases.
        m_sCaseName = new string[1];
        m_BoltThreadCondition = eBoltThreadCondition.Threaded;
        m_DetailedReportFormat = eDetailedReportFormat.RTF;
        m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
        m_StandardEN = eStandardEN.EN_10025;
        m_DisplayOptions = AstDocReport.eDisplayOptions.eFormulaAttachTurnOff;
        m_sCaseName = new string[1];
        m_dfV = new double[1];
        m_dfN = new double[1];
        m_dfM = new double[1];

        // The coordinate system and the later planes, points and vectors are COM geometry objects
        // created from their concrete classes and used through their interfaces.
        m_CSJoint = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
        // The three plane slots stay null until computeCSAndPlanes assigns them.
        m_Planes = new IPlane[3];

        // The list starts empty, so the weld thickness section is built from an empty list unless
        // entries are added.
        m_WeldsThickness = new List<WeldInfo>();
      }

      /// <summary>
      /// An empty finalizer; it releases nothing.
      /// </summary>
      ~HSSBracingComplexDesign()
      {
      }

      /// <summary>
      /// Identification string for this module.
      /// </summary>
      public string ModuleName
      {
        // The constant display name the host shows for this design engine.
        get
        {
          return "EC3 Design";
        }
      }

      /// <summary>
      /// The getter returns a fixed text and the setter discards the value it is given.
      /// </summary>
      public string Standard
      {
        get { return "Standard"; }
        set {}
      }

      /// <summary>
      /// Called to ask if this is in fact a design engine for a joint.  Shouldn't be
      /// needed, but is a sanity check.
      /// </summary>
      public bool DesignEngineAvailable()
      {
        // Always answers true, so the host treats every joint using this module as checkable.
        return true;
      }

      /// <summary>
      /// Use this method for display of the graphical information.
      /// joint: the joint that this function is called for.
      /// </summary>
      public eJointStatus ExportJoint()
      {
        // Joint export is not offered (GetProcessingModes reports it as unavailable), so this
        // returns the default status without doing anything.
        eJointStatus Status = default(eJointStatus);

        return Status;
      }

      /// <summary>
      /// Frees all the data allocated in the user page/s providede by this module.
      /// </summary>
      public void FreeUserPages()
      {
        // Disposes the torsors and settings pages and nulls the fields, so a second call does
        // nothing; the simple torsors page is left for FreeUserTorsorsPage.
        if(m_pTorsorsPage != null)
        {
          m_pTorsorsPage.Dispose();
          m_pTorsorsPage = null;
        }

        if(m_SettingsPage != null)
        {
          m_SettingsPage.Dispose();
          m_SettingsPage = null;
        }
      }

      /// <summary>
      /// Frees all the data allocated in the user simple torsors page provided by this module.
      /// </summary>
      public void FreeUserTorsorsPage()
      {
        // Same dispose-and-null pattern for the page created by GetUserTorsorsPage.
        if(m_SimpleTorsorsPage != null)
        {
          m_SimpleTorsorsPage.Dispose();
          m_SimpleTorsorsPage = null;
        }
      }

      /// <summary>
      /// This is the exact name that must be used to identify the features set that the 
      /// joint offers.  This is called for each joint, to make status checks simplier.
      /// FeatureName : String containing the feature name.  Feature names are defined in
      /// the documentation.
      /// </summary>
      public bool GetFeatureName(ref String FeatureName)
      {
        // Writes a fixed feature name into the ref argument and reports success.
        FeatureName = "JOINT_DESIGN_EC3";
        return true;
      }

      /// <summary>
      /// This method is called when the selected object has been changed.
      /// reserved: This parameter is reserved for future use.
      /// </summary>
      public void InvalidFeature(Int32 reserved)
      {
      }

      /// <summary>
      ///  Retrieves the name of the module to link for joint export. If the
      ///  module does not offer joint export then must return an empty string.
      /// </summary>
      public String GetExportName()
      {
        // An empty string here tells the host there is no export module to link.
        return "";
      }

      /// <summary>
      ///  Retrieves the name of the module to link for joint import. If the
      ///  module does not offer joint import then must return an empty string.
      /// </summary>
      public String GetImportName()
      {
        // An empty string here tells the host there is no import module to link.
        return "";
      }

      /// <summary>
      /// Retrieves the complete file name of the report associated with this joint. 
      /// </summary>
      public String GetLastReportFilename(bool bQuickReportFilename)
      {
        // The quick report is always the .txt file; the detailed report extension depends on the
        // stored report format.
        if (bQuickReportFilename)
          return m_joint.GetModuleOutputFileName(this) + ".txt";
        else
        {
          // Reads the module's ReportFormat and falls back to the global JointDesignReportFormat
          // default; as a side effect the method also updates m_DetailedReportFormat.
          int Format = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
          // Only the RTF value selects .rtf; any other stored value, including values outside the
          // enum, falls through to HTML.
          if (Format == (int)eDetailedReportFormat.RTF)
          {
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            return m_joint.GetModuleOutputFileName(this) + ".rtf";
          }
          
          m_DetailedReportFormat = eDetailedReportFormat.HTML;
          return m_joint.GetModuleOutputFileName(this) + ".html";
        }
      }

      /// <summary>
      /// Returns different processing modes, where the module has different capabilities
      /// regards value checking, pre-dimensioning,  importing or exporting, using loading cases.
      /// Must return true if the module provides that functionality.
      /// </summary>
      public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable,
        out bool bImportAvailable, out bool bExportAvailable, out bool bUseLoadCasesAvailable)
      {
        // Only checking and load-case use are reported, which matches CheckJoint doing the work
        // while PresizeJoint, ImportJoint and ExportJoint return defaults.
        bCheckAvailable = true;
        bPresizeAvailable = false;
        bImportAvailable = false;
        bExportAvailable = false;
        bUseLoadCasesAvailable = true;
      }

      /// <summary>
      /// This method gets custom pages defined in the module.
      /// </summary>
      public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
      {
        // Each call creates a new dialog and stores it in m_pTorsorsPage in place of any earlier
        // one; FreeUserPages disposes the one held at that time.
        m_pTorsorsPage = new TorsorsDlg(true);
        // The dialog receives this module, so it can read and write the module's data through it.
        m_pTorsorsPage.setJoint(this);
        // The rule page comes from the joint, and its title is a resource id rather than text.
        RulePage Page = m_joint.CreateRulePage();
        Page.title = (int)eRs.kuTorsorsPageCaption; //"Torsors";
        // The dialog's window handle goes to the host as a 32-bit integer; the host then embeds
        // that window as the page.
        Page.hWnd = m_pTorsorsPage.Handle.ToInt32();
        pagesRet.Add(Page);
      }

      /// <summary>
      /// This method gets custom settings pages defined in the module.
      /// </summary>
      
      public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
      {
        // The sheet prompt and the page title use the same resource id, so the sheet and its
        // single page carry the same caption.
        pPropSheetData.SheetPrompt = (int)eRs.kuSettingsPageCaption;
        m_SettingsPage = new SettingsDlg();
        m_SettingsPage.setJoint(this);
        RulePage Page = m_joint.CreateRulePage();
        Page.title = (int)eRs.kuSettingsPageCaption; //"Settings";
        Page.hWnd = m_SettingsPage.Handle.ToInt32();
        pagesSettingsRet.Add(Page);
      }

      public void GetUserTorsorsPage(RulePage pageRet)
      {
        // Unlike the other page methods, this fills the RulePage supplied by the caller and adds
        // nothing to an array.
        m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
        m_SimpleTorsorsPage.setJoint(this);
        pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
      }

      /// <summary>
      /// This method imports from an existing module newer values for this joint.
      /// </summary>
      public eJointStatus ImportJoint()
      {
        // Import is not offered, so the default status is returned.
        return default(eJointStatus);
      }

      /// <summary>
      /// This method returns the check result for the provided joint using the corresponding
      /// standard.
      /// </summary>
      public eJointStatus CheckJoint()
      {
        // Starts from the enum's default value, which is what the caller gets when the input check
        // below fails.
        eJointStatus Status = default(eJointStatus);

        // The joint must have exactly three input objects (column, second contacted object,
        // diagonal); otherwise no report is written and the default status comes back.
        if ((int)m_joint.InputObjects.Count != 3)
          return Status;

        // From here the status only gains flags through |=, so once any check ORs in kJointNotOk
        // the joint stays not OK.
        Status = eJointStatus.kJointOk;

        // Each check builds its own UnitsManager from m_joint.Units, so all of them format values
        // in the joint's units.
        JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
        Report.Name = Prompts.Instance["HSSBracingComplex_ReportTitle"];
        
        // Must run before setDefaultValues, which reads the materials of m_Column and m_Diagonal.
        getInputObjects(out m_Column, out m_Diagonal, out m_AdditionalObject);

        // Design Output
        bool bShowLoadCaseName;
        // Loads the settings, the forces for each load case and the materials; true lets it look
        // through the joint's created objects for plate materials.
        setDefaultValues(true, out bShowLoadCaseName);

        // Created before the report sections below, which format values through it and through
        // GenericString.
        m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

        Report.SubTitle = Prompts.Instance["Standard"];
        Report.AddDescription(Prompts.Instance["HSSBracingComplex_ReportTitle"] + " " + Prompts.Instance["Description"]);
        // The label for the second input object defaults to a contacted-object text and switches
        // to the gusset plate title when that object is a plate.
        String sSecondContactObj = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP((int)eRs.kuSecondContactedObjWithBraceBeam);
        if (m_AdditionalObject.IsKindOf(eClassType.kPlate))
          sSecondContactObj = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP((int)eRs.kuGussetPlatePageTitle);
        // The three labels follow the input order read by getInputObjects: index 0 column, 1
        // second object, 2 diagonal.
        EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP((int)eRs.kuColumnBeam), sSecondContactObj, DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readUPS_PRP((int)eRs.kuTheDiagonalBeam) });
        // Lists the forces of each load case; it uses the arrays that setDefaultValues just
        // replaced.
        EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
        EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
        // The picture format follows the detailed report format so the images match the report
        // type.
        EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3HSSBracingComplex_NSAModule");

        // Read Data
        JointFillerData fillerData = new JointFillerData();
        // A fresh struct has zero numbers and null strings and arrays; readFillerData fills it in
        // place through ref.
        readFillerData(ref fillerData);

        // Compute the size of the tab plate wrapping the brace beam
        readButStrapInfo(ref fillerData);

        // per gusset, each sandwich and each butt strap
        RectangularBoltPattern BoltPatternOnGusset, BoltPatternOnSandWich, BoltPatternOnButtStrap;
        // These three helpers take the struct by value, so any change they make to it, such as the
        // width recomputed in getBoltPatternOnButStrap, stays inside the helper.
        getBoltPatternOnGusset(fillerData, out BoltPatternOnGusset);
        getBoltPatternOnSandwich(fillerData, out BoltPatternOnSandWich);
        getBoltPatternOnButStrap(fillerData, out BoltPatternOnButtStrap);

        //Calculation of Coordinate System and Planes needed
        computeCSAndPlanes(fillerData, BoltPatternOnGusset);

        // One pass per load case; index i selects the same case in m_dfM, m_dfN and m_dfV inside
        // every check.
        for (int i = 0; i < m_sCaseName.Length; i++)
        {
          // Each load case opens a new section titled with its name before its checks add
          // chapters.
          Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

          // Bolt connection for gusset, sandwich and main

          Status |= checkBoltsOnGussetAndSandwich(Report, fillerData, BoltPatternOnGusset, i);

          // Gusset Plate Checking
          Status |= checkGussetAndSandwichPlates(Report, BoltPatternOnGusset, fillerData, i);

          // check Sandwich Plate - Brace beam
          Status |= checkSandwichPlateAndBracing(Report, fillerData, i);

          // for tab plate connection
          Status |= checkButStrapPlateAndBracing(Report, fillerData, i);

          //Bolt connection for Butt Strap Plate - 2 sandwich plates
          Status |= checkBoltsOnButStrapAndSandwich(Report, fillerData, BoltPatternOnSandWich, BoltPatternOnButtStrap, i);
        }

        // Runs after all load cases, so the capacity parameters are set from the completed report.
        Utils.SetParametersConnectionCapacity(m_joint, this , Report);

        // The weld list and the conclusion are added once, after the load case loop, and the
        // conclusion uses the combined status.
        EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
        EC3Utils.addConclusion(Report, Status);

        // The display options were read from module data in setDefaultValues.
        Report.SetDisplayFormula(m_DisplayOptions);
        Report.SetSupportMathMl(true);
        Report.SetSupportGreekLetters(true);
        
        // Both text variants go to the same .txt name that GetLastReportFilename returns for the
        // quick report.
        if (m_ConclusionReportFormat == eTextReportFormat.ConclusionTxt)
          Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
        else
          Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
        // The detailed file gets the extension that GetLastReportFilename derives from the same
        // setting.
        if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
          Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
        else
          Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

        // The OR of every check over every load case.
        return Status ;
      }

      /// <summary>
      /// Use this method for joint presizing.
      /// </summary>
      public eJointStatus PresizeJoint()
      {
        // Presizing is reported as unavailable, so this only returns the default status.
        eJointStatus Status = default(eJointStatus);

        return Status;
      }

      /// <summary>
      /// This method returns list with all the parameters that are used by the modules.
      /// </summary>
      public void GetUsedParameters(ref System.Array pUsedParams)
      {
        // Returns a one-element string array through the ref parameter.
        String[] UsedParameters = new String[1] { "Gogu" };

        pUsedParams = UsedParameters;
      }

      /// <summary>
      /// Types of recalculation for simple max torsor
      /// -1 - none
      ///  0 - normal
      ///  n - steps
      /// </summary>
      public int RecalculateSimpleMaxTorsor
      { 
        // The doc comment gives the meaning of the stored values: -1 none, 0 normal, n steps.
        set { m_nRecalculateSimpleMaxTorsor = value; }
        get { return m_nRecalculateSimpleMaxTorsor; }
      }

      /// <summary>
      /// It is used to set the default values from the DB and reads from the
      /// joint values
      /// </summary>
      /// <param name="bUsedForChecking"></param>
      /// <param name="bShowLoadCaseName"></param>
      private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
      {
        //-----------------------General Tab-----------------------
        bShowLoadCaseName = true;
        // Resets to metric first, so a joint that supplies no design system is checked as metric.
        m_DesignSystem = DesignSystem.Metric;
        Utils.getDesignSystem(m_joint, ref m_DesignSystem);
        // Each setting reads this module's data stored on the joint and takes the given default
        // when nothing is stored.
        m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this,
            "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);
        m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
        m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
        m_StandardEN = (eStandardEN)(int)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);
        m_BoltsOption = (eBoltsOption)(int)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.NonPreloaded);
        m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

        // The stored value is a friction class code, not a coefficient;
        // Utils.getFrictionCoefficient turns it into the number the bolt checks use.
        int Data = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "FrictionClass", (int)eFrictionCoefficient.FC_A_ShotBlast);
        m_dFrictionCoefficient = Utils.getFrictionCoefficient(Data);
        // Together with BoltsOption, this decides whether the bolt checks also run the ultimate
        // limit state tension verification.
        m_SlipResistant = (eSlipResistant)Utils.getJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.UltimateLimitState);
        //-----------------------------------------------------

        //-----------------------Loads Tab-----------------------
        // import from the joint or calculate the max torsor values, for checking or pre-dimensioning
        Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
        // A single case named with the SimpleMax prefix means the forces are a computed envelope
        // rather than named cases, so the case name flag turns false.
        if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
          bShowLoadCaseName = false;
        //-------------------------------------------------------

        //-----------------------Material Tab----------------------
        m_ColumnMaterial = new Material((m_Column as IEqualPartObject).Material.ToString());
        m_DiagonalMaterial = new Material((m_Diagonal as IEqualPartObject).Material.ToString());
        // Plate materials start from the default material of setting group 300 and are kept when
        // no matching created object is found.
        m_GussetMaterial = new Material(Utils.getDefaultString(300, "Material"));
        m_ButtStrapMaterial = new Material(Utils.getDefaultString(300, "Material"));
        m_SandwichMaterial = new Material(Utils.getDefaultString(300, "Material"));
        m_EndPlateMaterial = new Material(Utils.getDefaultString(300, "Material"));
        m_AngleMaterial = new Material(DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material"));

        bool bGotGusset = false;
        bool bGotSandwich = false;
        bool bGotButStrap = false;
        bool bGotEndPlate = false;
        bool bGotAngle = false;

        // Only checking looks at the created objects; in each group the first object whose role
        // name starts with the given prefix sets the material, and later matches are ignored.
        if (bUsedForChecking)
        {
          for (int i = 0; i < (int)m_joint.CreatedObjects.Count; i++)
          {
            if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Gusset") && !bGotGusset)
            {
              m_GussetMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
              bGotGusset = true;
            }
            if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("SandwichPlate") && !bGotSandwich)
            {
              m_SandwichMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
              bGotSandwich = true;
            }
            // The butt strap material comes from the role named Cover1, the first-cover role
            // prefix.
            if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Cover1") && !bGotButStrap)
            {
              m_ButtStrapMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
              bGotButStrap = true;
            }
            if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("EndPlate") && !bGotEndPlate)
            {
              m_EndPlateMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
              bGotEndPlate = true;
            }
            if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Angle_Cleat") && !bGotAngle)
            {
              m_AngleMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
              bGotAngle = true;
            }

            // Stops the scan early once all five role materials have been found.
            if (bGotGusset && bGotSandwich && bGotButStrap && bGotEndPlate && bGotAngle)
              break;
          }
        }
        //---------------------------------------------------------
      }

      //properties
      private UnitFormattableString GenericString
      {
        // Null until CheckJoint creates the formatter; load case titles are formatted through it.
        get { return m_UnitFormattableString; }
      }

      /// <summary>
      /// For reading the filler data from the m_joint
      /// </summary>
      /// <param name="fillerData"></param>
      private void readFillerData(ref JointFillerData fillerData)
      {
        // Every parameter is read from the joint by name, with the second argument as the fallback
        // when the joint does not hold it.
        fillerData.nShapeAtColumn = (int)Utils.getJointParameter(m_joint, "ShapeAtColumn", 0);
        fillerData.nShapeAtPlate = (int)Utils.getJointParameter(m_joint, "ShapeAtPlate", 0);

        fillerData.nDistanceLayout = (int)Utils.getJointParameter(m_joint, "DistanceLayout", 1);
        fillerData.nAligned2BasePlate = (int)Utils.getJointParameter(m_joint, "Aligned2BasePlate", 0);
        fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0);
        fillerData.dThickness = (double)Utils.getJointParameter(m_joint, "Thickness", Utils.getDefaultPlateThickness());

        fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0);
        fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0);
        // Utils.getUnitDependentValue picks between two defaults according to the joint's units,
        // here 7 × 25 = 175 or 7 × 25.4 = 177.8.
        fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", Utils.getUnitDependentValue(m_joint, 7.0 * 25.0, 7.0 * 25.4));
        fillerData.dGussetHeight = (double)Utils.getJointParameter(m_joint, "Height", Utils.getUnitDependentValue(m_joint, 9.0 * 25.0, 9.0 * 25.4));
        // Same unit-dependent default pattern, giving 225 or 9 × 25.4 = 228.6.
        fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", Utils.getUnitDependentValue(m_joint, 225d, 9.0 * 25.4));

        fillerData.dOffsetFromPlate = (double)Utils.getJointParameter(m_joint, "OffsetFromPlate", 0);
        fillerData.dProjection = (double)Utils.getJointParameter(m_joint, "Projection", 0);

        // Diameter, standard and material first come from bolt defaults group 401; then values
        // stored on the joint override each one.
        Utils.getBoltProperties(401, out fillerData.dBoltsDiameter, out fillerData.sBoltsStandard, out fillerData.sBoltsMaterial);
        fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", fillerData.dBoltsDiameter);
        fillerData.sBoltsStandard = (String)Utils.getJointParameter(m_joint, "BoltsStandard", fillerData.sBoltsStandard);
        fillerData.sBoltsMaterial = (String)Utils.getJointParameter(m_joint, "BoltsMaterial", fillerData.sBoltsMaterial);
        // The bolt set falls back to the struct's current value, which is null in a fresh struct
        // because the group 401 defaults do not set it.
        fillerData.sBoltsSet = (String)Utils.getJointParameter(m_joint, "BoltsSet", fillerData.sBoltsSet);

        // The three weld thicknesses share the thickness default of group 800.
        fillerData.dWeldColumnGusset = (double)Utils.getJointParameter(m_joint, "WeldColumnGusset", Utils.getDefaultDouble(800, "Thickness"));
        fillerData.dWeldBaseGusset = (double)Utils.getJointParameter(m_joint, "WeldBaseGusset", Utils.getDefaultDouble(800, "Thickness"));
        fillerData.dWeldButDiag = (double)Utils.getJointParameter(m_joint, "WeldButDiag", Utils.getDefaultDouble(800, "Thickness"));

        // The minimum edge and pitch values are factors of the bolt diameter, so scaling by the
        // diameter turns them into lengths; for example, a factor of 1.5 with a 20 mm bolt gives
        // 30.
        double dEDF = Utils.getDefaultDouble(0, "MinEdgeDistanceHoles");
        double dD = Utils.getDefaultDouble(0, "MinIntermedDistanceHoles");
        dEDF *= fillerData.dBoltsDiameter;
        dD *= fillerData.dBoltsDiameter;
        Utils.roundValueUp(dEDF, 5.0);
        Utils.roundValueUp(dD, 5.0);

        // Cut-back layout 0 derives the gusset distance in computeCSAndPlanes; layout 1 uses
        // dBolt1CutBack directly as that distance.
        fillerData.nBolt1CutBackLayout = (int)Utils.getJointParameter(m_joint, "Bolt1CutBackLayout", 0);
        fillerData.dBolt1CutBack = (double)Utils.getJointParameter(m_joint, "Bolt1CutBack", Utils.getUnitDependentValue(m_joint, 1 * 25.0, 1 * 25.4));
        // Edge, pitch and gauge defaults below reuse the scaled dEDF and dD, so they follow the
        // bolt diameter read above.
        fillerData.dBolt1EdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistSandwich", dEDF);
        // Bolts along the brace (pattern rows) and across it (pattern columns) both default to
        // two.
        fillerData.nBolt1NoBoltsAlong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsAlong", 2);
        fillerData.dBolt1IntermedDistAlong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistAlong", dD);
        fillerData.dBolt1EdgeDistGusset = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDistGusset", dEDF);
        fillerData.dBolt1EdgeDist = (double)Utils.getJointParameter(m_joint, "Bolt1EdgeDist", dEDF);
        fillerData.nBolt1NoBoltsOblong = (int)Utils.getJointParameter(m_joint, "Bolt1NoBoltsOblong", 2);
        fillerData.dBolt1IntermedDistOblong = (double)Utils.getJointParameter(m_joint, "Bolt1IntermedDistOblong", dD);

        // 0 means no bolts on the sandwich plate and 1 means bolts; this picks which of the
        // sandwich and tab plate brace checks run.
        fillerData.nNoBoltsOnSandwichPlate = (int)Utils.getJointParameter(m_joint, "NoBoltsOnSandwichPl", 0);

        fillerData.nCenterSandwichPlate = (int)Utils.getJointParameter(m_joint, "CenterSandwichPlate", 0);
        // Two sandwich plates doubles the ply thickness and the shear and friction planes in the
        // bolt checks; a value of 3 skips checkSandwichPlateAndBracing.
        fillerData.nNoOfSandwichPlates = (int)Utils.getJointParameter(m_joint, "Sw1NoPlates", 2);
        fillerData.dSandwichThickness = (double)Utils.getJointParameter(m_joint, "Sw1Thick", Utils.getDefaultPlateThickness());
        fillerData.dSandwichDistGussetBut = (double)Utils.getJointParameter(m_joint, "Sw1DistGussetBut", Utils.getUnitDependentValue(m_joint, 1 * 25.0, 1 * 25.4));
        fillerData.dSandwichEdgeDistBut = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistBut", dEDF);
        fillerData.dSandwichIntermDist = (double)Utils.getJointParameter(m_joint, "Sw1IntermDist", dD);
        fillerData.dSandwichEdgeDistSandwich = (double)Utils.getJointParameter(m_joint, "Sw1EdgeDistSandwich", dEDF);
        fillerData.dSandwichLength = (double)Utils.getJointParameter(m_joint, "Sw1Length", 100);
        fillerData.dSandwichGap = (double)Utils.getJointParameter(m_joint, "Sw1Gap", 0.0);

        // The butt strap defaults to created, type 0, with the length layout 1 (specified).
        fillerData.nCreateButtStrap = (int)Utils.getJointParameter(m_joint, "CreateButstrapPlate", 1);
        fillerData.nButtStrapType = (int)Utils.getJointParameter(m_joint, "Bs1Type", 0);
        fillerData.dButtStrapThick = (double)Utils.getJointParameter(m_joint, "Bs1Thick", Utils.getDefaultPlateThickness());
        fillerData.dButtStrapGap = (double)Utils.getJointParameter(m_joint, "Bs1Gap", 0);
        fillerData.nButtStrapCutBackLayout = (int)Utils.getJointParameter(m_joint, "Bs1CutBackLayout", 0);
        fillerData.dButtStrapCutBackValue = (double)Utils.getJointParameter(m_joint, "Bs1CutBackValue", Utils.getUnitDependentValue(m_joint, 2 * 25.0, 2 * 25.4));
        fillerData.nButtStrapLengthLayout = (int)Utils.getJointParameter(m_joint, "Bs1LengthLayout", 1);
        fillerData.dButtStrapSlotLength = (double)Utils.getJointParameter(m_joint, "Bs1SlotLength", Utils.getUnitDependentValue(m_joint, 4.0 * 25.0, 4.0 * 25.4));
        fillerData.dButtStrapTotalLength = (double)Utils.getJointParameter(m_joint, "Bs1TotalLength", 100);
        fillerData.nButtStrapWidthLayout = (int)Utils.getJointParameter(m_joint, "Bs1WidthLayout", 0);
        fillerData.dButtStrapWidth = (double)Utils.getJointParameter(m_joint, "Bs1Width", 100);

        // The stiffener code adds widths: 1 reads width 1, 2 reads width 2, 3 reads both; any
        // other code leaves both at zero.
        fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", 0);
        fillerData.dStiffenerThickness = (double)Utils.getJointParameter(m_joint, "ThicknessStiffnerPlates", Utils.getDefaultPlateThickness());
        if (fillerData.nStiffener == 1 || fillerData.nStiffener == 3)
          fillerData.dStiffener1Width = (double)Utils.getJointParameter(m_joint, "Stiffener1Width", 0);
        else
          fillerData.dStiffener1Width = 0;
        if (fillerData.nStiffener == 2 || fillerData.nStiffener == 3)
          fillerData.dStiffener2Width = (double)Utils.getJointParameter(m_joint, "Stiffener2Width", 0);
        else
          fillerData.dStiffener2Width = 0;

        //Reinforcement plate
        fillerData.nReinforcementPlate = (int)Utils.getJointParameter(m_joint, "ReinforcementPlate", 0);
        // The reinforcement plate values feed the area added to the brace in the brace checks.
        fillerData.dfRPlateThickness = (double)Utils.getJointParameter(m_joint, "RPlateThickness", 8);
        fillerData.dfRPlateLength = (double)Utils.getJointParameter(m_joint, "RPlateLength", 250);
        fillerData.dfRPlateWidth = (double)Utils.getJointParameter(m_joint, "RPlateWidth", 10);
        fillerData.dfRPlateWeldThickness = (double)Utils.getJointParameter(m_joint, "RPlateWeldThickness", 4);

        // Each connection-at-member array has two entries, one per member, read from keys that
        // carry the member number 1 or 2.
        fillerData.nConnectionAtMember = new int[2];
        fillerData.nConnectionAtMember[0] = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember1", 0);
        fillerData.nConnectionAtMember[1] = (int)Utils.getJointParameter(m_joint, "ConnectionAtMember2", 0);
        // Bolts for the member connections take their own defaults from group 401, and joint
        // values then override them just as for the main bolts.
        Utils.getBoltProperties(401, out fillerData.dBoltsDiameterMembersConnection, 
                                out fillerData.sBoltsStandardMembersConnection, out fillerData.sBoltsMaterialMembersConnection);
        fillerData.dBoltsDiameterMembersConnection = 
          (double)Utils.getJointParameter(m_joint, "BoltsDiameterMembersConnection", fillerData.dBoltsDiameterMembersConnection);
        fillerData.sBoltsStandardMembersConnection = 
          (String)Utils.getJointParameter(m_joint, "BoltsStandardMembersConnection", fillerData.sBoltsStandardMembersConnection);
        fillerData.sBoltsSetMembersConnection = 
          (String)Utils.getJointParameter(m_joint, "BoltsSetMembersConnection", fillerData.sBoltsSetMembersConnection);
        fillerData.sBoltsMaterialMembersConnection =
          (String)Utils.getJointParameter(m_joint, "BoltsMaterialMembersConnection", fillerData.sBoltsMaterialMembersConnection);
        // Every per-member array is allocated at size two before the loop that fills it, so later
        // code can index 0 and 1.
        fillerData.dEndPlateThickness = new double[2];
        fillerData.nEndPlateWidthLayout = new int[2];
        fillerData.dEndPlateWidth = new double[2];
        fillerData.dEndPlateWidthOffset1 = new double[2];
        fillerData.dEndPlateWidthOffset2 = new double[2];
        fillerData.nEndPlateHeightLayout = new int[2];
        fillerData.dEndPlateHeight = new double[2];
        fillerData.dEndPlateHeightOffset1 = new double[2];
        fillerData.dEndPlateHeightOffset2 = new double[2];
        // i + 1 is passed to Utils.Format with each key name, so i = 0 and 1 belong to members 1
        // and 2.
        for (int i = 0; i < 2; i++)
        {
          fillerData.dEndPlateThickness[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("ThicknessPWBM", i + 1), Utils.getDefaultPlateThickness());
          fillerData.nEndPlateWidthLayout[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("WidthLayoutPWBM%d", i + 1), 0);
          fillerData.dEndPlateWidth[i] =
            (double)Utils.getJointParameter(m_joint, Utils.Format("WidthPWBM", i + 1), 0);
          fillerData.dEndPlateWidthOffset1[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("WidthOffset1PWBM", i + 1), 0);
          fillerData.dEndPlateWidthOffset2[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("WidthOffset2PWBM", i + 1), 0);
          fillerData.nEndPlateHeightLayout[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("HeightLayoutPWBM", i + 1), 0);
          fillerData.dEndPlateHeight[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("HeightPWBM", i + 1), 0);
          fillerData.dEndPlateHeightOffset1[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("HeightOffset1PWBM", i + 1), 0);
          fillerData.dEndPlateHeightOffset2[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("HeightOffset2PWBM", i + 1), 0);
        }

        // Clip angle arrays, again one entry per member.
        fillerData.nClipAngleNumberOfAngles = new int[2];
        fillerData.sClipAngleSectionType = new String[2];
        fillerData.sClipAngleSectionSize = new String[2];
        fillerData.nClipAngleLongLegSide = new int[2];
        fillerData.nClipAngleSetOutAtMain = new int[2];
        fillerData.dClipAngleBackMark1 = new double[2];
        fillerData.dClipAngleClearanceToMain = new double[2];
        fillerData.nClipAngleSetOutAtGusset = new int[2];
        fillerData.dClipAngleBackMark2 = new double[2];
        fillerData.dClipAngleClearanceToGusset = new double[2];
        for (int i = 0; i < 2; i++)
        {
          // A default angle section type and size are fetched first and then used as the fallbacks
          // for the joint values.
          Utils.getDefaultProfile(0, "HyperSectionW", out fillerData.sClipAngleSectionType[i], out fillerData.sClipAngleSectionSize[i]);
          fillerData.nClipAngleNumberOfAngles[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfAnglesC_BB_BW_WB_M", i + 1), 0);
          fillerData.sClipAngleSectionType[i] = 
            (String)Utils.getJointParameter(m_joint, Utils.Format("SectionTypeC_BB_BW_WB_M", i + 1), fillerData.sClipAngleSectionType[i]);
          fillerData.sClipAngleSectionSize[i] = 
            (String)Utils.getJointParameter(m_joint, Utils.Format("SectionSizeC_BB_BW_WB_M", i + 1), fillerData.sClipAngleSectionSize[i]);
          fillerData.nClipAngleLongLegSide[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("LongLegSideC_BB_BW_WB_M", i + 1), 0);
          fillerData.nClipAngleSetOutAtMain[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutAtMainC_BB_BW_WB_M", i + 1), 1);
          fillerData.dClipAngleBackMark1[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("BackMark1C_BB_BW_WB_M", i + 1), 50);
          fillerData.dClipAngleClearanceToMain[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("ClipClearanceToMainC_BB_BW_WB_M", i + 1), 0);
          fillerData.nClipAngleSetOutAtGusset[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutAtGussetC_BB_BW_WB_M", i + 1), 0);
          fillerData.dClipAngleBackMark2[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("BackMark2C_BB_BW_WB_M", i + 1), 50);
          fillerData.dClipAngleClearanceToGusset[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("ClipClearanceToGussetC_BB_BW_WB_M", i + 1), 0);
        }

        // Bolt pattern data on the main member, two entries each.
        fillerData.nBoltLayoutPBM = new int[2];
        fillerData.nBoltsOnGaugeLinePBM = new int[2];
        fillerData.dGaugePBM = new double[2];
        fillerData.dEdgeDistance1PBM = new double[2];
        fillerData.dEdgeDistance2PBM = new double[2];
        fillerData.dOffset1PBM = new double[2];
        fillerData.nNumberOfBoltsPBM = new int[2];
        fillerData.dIntermediateDistancePBM = new double[2];
        fillerData.dEdgeDistance3PBM = new double[2];
        fillerData.dEdgeDistance4PBM = new double[2];
        fillerData.dOffset2PBM = new double[2];
        for (int i = 0; i < 2; i++)
        {
          fillerData.nBoltLayoutPBM[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("BoltLayoutPBM", i + 1), 0);
          fillerData.nBoltsOnGaugeLinePBM[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("BoltsOnGaugeLinePBM", i + 1), 1);
          fillerData.dGaugePBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("GaugePBM", i + 1), 0);
          // Edge distances default to 25 and the pitch to 50, with two bolts per line.
          fillerData.dEdgeDistance1PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance1PBM", i + 1), 25);
          fillerData.dEdgeDistance2PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance2PBM", i + 1), 25);
          fillerData.dOffset1PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("Offset1PBM", i + 1), 0);
          fillerData.nNumberOfBoltsPBM[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfBoltsPBM", i + 1), 2);
          fillerData.dIntermediateDistancePBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("IntermediateDistancePBM", i + 1), 50);
          fillerData.dEdgeDistance3PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance3PBM", i + 1), 25);
          fillerData.dEdgeDistance4PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance4PBM", i + 1), 25);
          fillerData.dOffset2PBM[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("Offset2PBM", i + 1), 0);
        }

        // Clip angle bolt pattern data; spacing and edge defaults come from the default pattern
        // values of group 0.
        fillerData.nClipAnggleSetOut = new int[2];
        fillerData.dClipAngleSetOutDistance = new double[2];
        fillerData.nClipAngleNumberOfBolts = new int[2];
        fillerData.dClipAngleEdgeDistance1 = new double[2];
        fillerData.dClipAngleSpacing = new double[2];
        fillerData.dClipAngleEdgeDistance2 = new double[2];
        fillerData.nClipAngleBoltStagger = new int[2];
        fillerData.dClipAngleLength = new double[2];
        for (int i = 0; i < 2; i++)
        {
          fillerData.nClipAnggleSetOut[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SetOutC_BB_BW_WB_M", i + 1), 0);
          fillerData.dClipAngleSetOutDistance[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SetOutDistanceC_BB_BW_WB_M", i + 1), 50);
          fillerData.nClipAngleNumberOfBolts[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("NumberOfBoltsC_BB_BW_WB_M", i + 1), 3);
          fillerData.dClipAngleEdgeDistance1[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance1C_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(0, "Pattern_Wx"));
          fillerData.dClipAngleSpacing[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SpacingC_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(0, "Pattern_Dx"));
          fillerData.dClipAngleEdgeDistance2[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("EdgeDistance2C_BB_BW_WB_M", i + 1), Utils.getDefaultDouble(0, "Pattern_Wx"));
          fillerData.nClipAngleBoltStagger[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("BoltStaggerC_BB_BW_WB_M", i + 1), 0);
          fillerData.dClipAngleLength[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("ClipAngleLengthC_BB_BW_WB_M", i + 1), 0);          
        }

        // Slot data for the main member and the gusset, two entries each.
        fillerData.nSlottedPartsMain = new int[2];
        fillerData.nSlotDirectionMain = new int[2];
        fillerData.dSlotOffsetMain = new double[2];
        fillerData.dSlotLengthMain = new double[2];
        fillerData.nSlottedPartsGusset = new int[2];
        fillerData.nSlotDirectionGusset = new int[2];
        fillerData.dSlotOffsetGusset = new double[2];
        fillerData.dSlotLengthGusset = new double[2];
        for (int i = 0; i < 2; i++)
        {
          fillerData.nSlottedPartsMain[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SlottedPartsMainC_M", i + 1), 0);
          fillerData.nSlotDirectionMain[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SlotDirectionMainC_M", i + 1), 0);
          fillerData.dSlotOffsetMain[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SlotOffsetMainC_M", i + 1), 0);
          // The default slot length is twice the member connection bolt diameter, for example 2 ×
          // 20 = 40.
          fillerData.dSlotLengthMain[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SlotLengthMainC_M", i + 1), 2.0 * fillerData.dBoltsDiameterMembersConnection);
          fillerData.nSlottedPartsGusset[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SlottedPartsGussetC_M", i + 1), 0);
          fillerData.nSlotDirectionGusset[i] = 
            (int)Utils.getJointParameter(m_joint, Utils.Format("SlotDirectionGussetC_M", i + 1), 0);
          fillerData.dSlotOffsetGusset[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SlotOffsetGussetC_M", i + 1), 0);
          fillerData.dSlotLengthGusset[i] = 
            (double)Utils.getJointParameter(m_joint, Utils.Format("SlotLengthGussetC_M", i + 1), 2.0 * fillerData.dBoltsDiameterMembersConnection);
        }
      }

      /// <summary>
      /// Read the location and size of the tab plate wrapping the brace
      /// </summary>
      /// <param name="fillerData"></param>
      private void readButStrapInfo(ref JointFillerData fillerData)
      {
        // Rotation picks which profile dimension lies across the strap; the last argument, true
        // here, is also passed in the brace checks, while computeCSAndPlanes passes false.
        bool bMainBeamRotated;
        Utils.isMainBeamRotated(m_Diagonal, m_Column, out bMainBeamRotated, true);
        // For a symmetric strap (type 2) the width is the chosen profile dimension minus two
        // corner radii, for example 200 − 2 × 10 = 180.
        if (fillerData.nButtStrapType == 2)      // symmetric
          fillerData.dButtStrapWidth = Utils.getGeometricalData(m_Diagonal, bMainBeamRotated ? eProfCommonData.kProfCommonD : eProfCommonData.kProfCommonB) -
                                    2.0 * Utils.getGeometricalData(m_Diagonal, eProfCommonData.kProfCommonR);
        // The edge distance and the calculated slot length are set only when a strap is created.
        if (fillerData.nCreateButtStrap != 0)
        {
          // Symmetric edge distance is (width + (n − 1) × pitch) / 2, for example (180 + 1 × 60) /
          // 2 = 120 with two bolts across.
          if (fillerData.nButtStrapType == 2)    // symmetric
            fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;
          else if (fillerData.nButtStrapWidthLayout == 0)
            fillerData.dButtStrapEdgeDistance = fillerData.dBolt1EdgeDist;
          else
            fillerData.dButtStrapEdgeDistance = (fillerData.dButtStrapWidth - (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;

          // The specified slot length holds unless length layout 0 recomputes it below.
          fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapSlotLength;
          if (fillerData.nNoBoltsOnSandwichPlate != 0)
          {
            if (fillerData.nButtStrapLengthLayout == 0)
            {
              // With bolts on the sandwich and layout 0: total length − (cut-back − sandwich gap
              // distance), for example 300 − (50 − 25) = 275.
              fillerData.dButtStrapSlotLengthCalculated = fillerData.dButtStrapTotalLength - (fillerData.dButtStrapCutBackValue - fillerData.dSandwichDistGussetBut);
            }
          }
          else
          {
            if (fillerData.nButtStrapLengthLayout == 0)
            {
              //to install bolts or weld 

              double dX1 = fillerData.dSandwichDistGussetBut + fillerData.dButtStrapTotalLength;
              // Without sandwich bolts: dX1 is 25 + 300 = 325; with two bolts at 60 pitch, dX2 is
              // 25 + 60 = 85.
              double dX2 = fillerData.dSandwichDistGussetBut + (fillerData.nBolt1NoBoltsAlong - 1) * fillerData.dSandwichIntermDist;

              // With cut-back layout 1 the sandwich edge distance is subtracted too: 325 − (85 +
              // 30) − 50 = 160; otherwise 325 − 85 − 50 = 190.
              if (fillerData.nButtStrapCutBackLayout == 1)
                fillerData.dButtStrapSlotLengthCalculated = (dX1 - (dX2 + fillerData.dSandwichEdgeDistBut)) - fillerData.dButtStrapCutBackValue;
              else
                fillerData.dButtStrapSlotLengthCalculated = (dX1 - dX2) - fillerData.dButtStrapCutBackValue;
            }
          }
          // Width layout 0 rebuilds the width from the bolts, for example 2 × 30 + 1 × 60 = 120;
          // this runs after the edge distance above, which used the earlier width.
          if (fillerData.nButtStrapType != 2 && fillerData.nButtStrapWidthLayout == 0)
            fillerData.dButtStrapWidth = 2.0 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;
        }
      }

      /// <summary>
      /// To get the input objects
      /// </summary>
      /// <param name="column"></param>
      /// <param name="diagonal"></param>
      private void getInputObjects(out IStraightBeam column, out IStraightBeam diagonal, out IAstObject additionalObject)
      {
        // The fixed input order is column, second contacted object, diagonal; the as-casts give
        // null for objects 0 and 2 if they are not straight beams.
        column = (m_joint.InputObjects[0] as IStraightBeam);
        additionalObject = (m_joint.InputObjects[1]);
        diagonal = (m_joint.InputObjects[2] as IStraightBeam);
      }

      /// <summary>
      /// Get the bolt patterns for bolt on gusset
      /// </summary>
      /// <param name="fillerData"></param>
      /// <param name="BoltPattern"></param>
      private void getBoltPatternOnGusset(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
        // Rows are bolts along the brace and columns are bolts across it; the last argument is 3
        // with two sandwich plates and 2 otherwise, and the hole loop below fills that many
        // entries.
        BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong, fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 3 : 2);

        // IntermedDistRows has n + 1 entries: sandwich edge, n − 1 pitches, gusset edge; three
        // bolts along give [edge sandwich, pitch, pitch, edge gusset].
        BoltPattern.IntermedDistRows[0] = fillerData.dBolt1EdgeDistSandwich;
        for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
          BoltPattern.IntermedDistRows[i] = fillerData.dBolt1IntermedDistAlong;
        BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dBolt1EdgeDistGusset;

        // The columns follow the same layout, with the same edge distance on both sides.
        BoltPattern.IntermedDistCols[0] = fillerData.dBolt1EdgeDist;
        for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
          BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
        BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dBolt1EdgeDist;

        // Holes are round: diameter plus tolerance in both directions with no offset, for example
        // 20 + 2 = 22.
        double dHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
        for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 3 : 2); i++)
        {
          BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.HorizOffset[i] = 0.0;
          BoltPattern.Hole.VertOffset[i] = 0.0;
        }
      }

      /// <summary>
      /// Get the bolt patterns for bolt on sandwich
      /// </summary>
      /// <param name="fillerData"></param>
      /// <param name="BoltPattern"></param>
      private void getBoltPatternOnSandwich(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
        // The sandwich-side pattern uses 2 entries with two sandwich plates and 1 otherwise, and
        // rows based on the sandwich distances.
        BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong, fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);

        // Row ends use the sandwich edge distances toward the butt strap and toward the sandwich,
        // with the sandwich pitch between.
        BoltPattern.IntermedDistRows[0] = fillerData.dSandwichEdgeDistBut;
        for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
          BoltPattern.IntermedDistRows[i] = fillerData.dSandwichIntermDist;
        BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = fillerData.dSandwichEdgeDistSandwich;

        BoltPattern.IntermedDistCols[0] = fillerData.dBolt1EdgeDist;
        for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
          BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
        BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = fillerData.dBolt1EdgeDist;

        // The same round-hole sizing as on the gusset.
        double dHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
        for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1); i++)
        {
          BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.HorizOffset[i] = 0.0;
          BoltPattern.Hole.VertOffset[i] = 0.0;
        }
      }


      /// <summary>
      /// Get the bolt patterns for bolt on butt strap
      /// </summary>
      /// <param name="fillerData"></param>
      /// <param name="BoltPattern"></param>
      private void getBoltPatternOnButStrap(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
      {
        // The butt strap pattern has the same bolt counts and entry count as the gusset pattern.
        BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBolt1NoBoltsAlong, fillerData.nBolt1NoBoltsOblong, fillerData.dBoltsDiameter, fillerData.nNoOfSandwichPlates == 2 ? 3 : 2);

        BoltPattern.IntermedDistRows[0] = fillerData.dSandwichEdgeDistBut;
        for (int i = 1; i < fillerData.nBolt1NoBoltsAlong; i++)
          BoltPattern.IntermedDistRows[i] = fillerData.dSandwichIntermDist;
        // The far end row distance is double.MaxValue, so no finite end distance applies on that
        // side of the strap.
        BoltPattern.IntermedDistRows[fillerData.nBolt1NoBoltsAlong] = double.MaxValue;

        // This width update changes only the local copy of the struct, not the caller's
        // fillerData.
        if (fillerData.nButtStrapWidthLayout == 0)
          fillerData.dButtStrapWidth = 2.0 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;

        // The columns centre the bolts on the strap width: (150 − 60) / 2 = 45 on each side for
        // two bolts at 60 pitch.
        BoltPattern.IntermedDistCols[0] = (fillerData.dButtStrapWidth - (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;
        for (int i = 1; i < fillerData.nBolt1NoBoltsOblong; i++)
          BoltPattern.IntermedDistCols[i] = fillerData.dBolt1IntermedDistOblong;
        BoltPattern.IntermedDistCols[fillerData.nBolt1NoBoltsOblong] = (fillerData.dButtStrapWidth - (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong) / 2.0;

        // Holes on the strap are sized like the others.
        double dHoleTolerance = Utils.getDefaultDouble(401, "HoleTolerance");
        for (int i = 0; i < (fillerData.nNoOfSandwichPlates == 2 ? 3 : 2); i++)
        {
          BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dHoleTolerance;
          BoltPattern.Hole.HorizOffset[i] = 0.0;
          BoltPattern.Hole.VertOffset[i] = 0.0;
        }
      }

      /// <summary>
      /// Calculate the coordinates system and the 3 planes building for the
      /// gusset plate
      /// </summary>
      /// <param name="fillerData"></param>
      /// <param name="BoltPatternOnGusset"></param>
      private void computeCSAndPlanes(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnGusset)
      {
        //Calculate the origin of the coordinate system
        Utils.getBeamFacePlane(m_Column, m_Diagonal, out m_Planes[(int)ePlanePoz.kFace]);
        // The brace direction is taken with the column face point as reference.
        IVector3d TempBraceDir;
        Utils.getAxisDirWithRefPoint(m_Planes[(int)ePlanePoz.kFace].PointOnPlane, m_Diagonal, out TempBraceDir);
        // A column contour with a null point is hulled in the column's Y/Z plane and projected
        // onto a plane through the face point, so it can be cut by a line along the face normal.
        IAugPolygon3d TempContour = Utils.getBeamContourAtPoint(m_Column, null);

        //Orthoproject
        Utils.getHullPoly(ref TempContour, m_Column.PhysicalCSMid.YAxis, m_Column.PhysicalCSMid.ZAxis);
        IPlane TempPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
        TempPlane.CreateFromPointAndNormal(m_Planes[(int)ePlanePoz.kFace].PointOnPlane, TempContour.Normal());
        TempContour.orthoProject(TempPlane);

        // Line from the face point along the face normal; the nearest intersection with the
        // contour gives dOffsetFromPlaneFace, which stays 0 when there is none.
        ILine3d Line = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
        Line.CreateFromVectorAndPoint(m_Planes[(int)ePlanePoz.kFace].PointOnPlane, m_Planes[(int)ePlanePoz.kFace].Normal);
        IPoint3dArray TempIntersections = TempContour.IntersectWithCurve(Line as ICurve3d);
        double dOffsetFromPlaneFace = 0.0;
        if ((int)TempIntersections.Count > 0)
        {
          // Points are sorted along the face normal so that index 0 is the first one met from the
          // face.
          Utils.SortPoints(ref TempIntersections, m_Planes[(int)ePlanePoz.kFace].Normal);
          IPoint3d FirstFromFace = TempIntersections[0];
          dOffsetFromPlaneFace = FirstFromFace.DistanceTo(m_Planes[(int)ePlanePoz.kFace].PointOnPlane);
        }


        // Alpha is the angle between the face normal and the brace, and beta is its complement.
        double dAlpha = m_Planes[(int)ePlanePoz.kFace].Normal.GetAngle(TempBraceDir);
        double dBeta = Constants.HALF_PI - dAlpha;

        double dForJointOrigin = 0.0;

        // Layout 0 places the origin at (cut-back + face offset) / sin β + H / (2 tan β) along the
        // brace; at β = 90° this is cut-back + offset, and at 45° it is (cut-back + offset) ×
        // 1.414 + H / 2.
        if (fillerData.nBolt1CutBackLayout == 0)
          dForJointOrigin = (fillerData.dBolt1CutBack + dOffsetFromPlaneFace) / System.Math.Sin(dBeta) + BoltPatternOnGusset.TotalVerticalLength / (2.0 * System.Math.Tan(dBeta));
        else
          dForJointOrigin = fillerData.dBolt1CutBack;

        // The diagonal's Z axis is taken when the helper reports rotation, its Y axis otherwise;
        // this picks the across-brace direction for the pattern height.
        IVector3d TempVec = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
        bool bWithRef;
        Utils.isMainBeamRotated(m_Diagonal, m_Column, out bWithRef, false);
        if (bWithRef)
          TempVec = m_Diagonal.PhysicalCSMid.ZAxis;
        else
          TempVec = m_Diagonal.PhysicalCSMid.YAxis;

        IPoint3d TempPt1, TempPt2, JOrigin;
        // The origin is moved along the brace; two points half the pattern height on each side are
        // then compared by their distance to the face.
        Utils.movePoint(m_Planes[(int)ePlanePoz.kFace].PointOnPlane, TempBraceDir, dForJointOrigin, out JOrigin);
        Utils.movePoint(JOrigin, TempVec, BoltPatternOnGusset.TotalVerticalLength / 2.0, out TempPt1);
        Utils.movePoint(JOrigin, TempVec, -BoltPatternOnGusset.TotalVerticalLength / 2.0, out TempPt2);
        double dDistance1 = 0.0, dDistance2 = 0.0;
        dDistance1 = m_Planes[(int)ePlanePoz.kFace].get_DistanceTo(TempPt1);
        dDistance2 = m_Planes[(int)ePlanePoz.kFace].get_DistanceTo(TempPt2);

        // The Y axis points from the point nearer the face toward the farther one, so it points
        // away from the face.
        if (dDistance1 < dDistance2)
          TempVec = TempPt2.Subtract(TempPt1);
        else
          TempVec = TempPt1.Subtract(TempPt2);

        // Z is Y × X (brace direction), and YVec, the face normal × Z, is the normal used for the
        // down and up planes.
        IVector3d ZVec = TempVec.CrossProduct(TempBraceDir);
        IVector3d YVec = m_Planes[(int)ePlanePoz.kFace].Normal.CrossProduct(ZVec);

        //Set the coordinates system
        m_CSJoint.Origin = JOrigin;
        // X is the brace direction, Y the across-brace vector chosen above, Z their cross product.
        m_CSJoint.XAxis = TempBraceDir;
        m_CSJoint.YAxis = TempVec;
        m_CSJoint.ZAxis = ZVec;

        //planes 1, 2, 3
        IPoint3d TempPt3, TempPt4;
        // The call moves TempPt4 (passed by ref) to the edge set by the second object plus
        // dOffsetFromPlate; kDown is then rebuilt from that point after it is projected onto the
        // face.
        Utils.movePoint(JOrigin, TempVec, BoltPatternOnGusset.TotalVerticalLength / 2.0, out TempPt4);
        getAdditionalPlane(m_AdditionalObject, ref TempPt4, fillerData.dOffsetFromPlate, out m_Planes[(int)ePlanePoz.kDown]);
        TempPt4.orthoProject(m_Planes[(int)ePlanePoz.kFace]);

        m_Planes[(int)ePlanePoz.kDown] = (IPlane)new DSCGEOMCOMLib.planeClass();
        m_Planes[(int)ePlanePoz.kDown].CreateFromPointAndNormal(TempPt4, YVec);

        // The up plane is parallel to the down plane, one gusset height away along −YVec.
        Utils.movePoint(TempPt4, YVec, -fillerData.dGussetHeight, out TempPt3);
        m_Planes[(int)ePlanePoz.kUp] = (IPlane)new DSCGEOMCOMLib.planeClass();
        m_Planes[(int)ePlanePoz.kUp].CreateFromPointAndNormal(TempPt3, YVec);
      }

      /// <summary>
      /// Get the additional plane.
      /// </summary>
      /// <param name="additionalObject"></param>
      /// <param name="ptInput"></param>
      /// <param name="dOffsetFromPlate"></param>
      /// <param name="additionalPlane"></param>
      private void getAdditionalPlane(IAstObject additionalObject, ref IPoint3d ptInput, double dOffsetFromPlate, out IPlane additionalPlane)
      {
        // Plane1 passes through the joint origin with the joint Z axis as its normal, so it is the
        // plane that holds the brace axis and the joint Y axis.
        additionalPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
        IPlane Plane1 = (IPlane)new DSCGEOMCOMLib.planeClass();
        Plane1.CreateFromPointAndNormal(m_CSJoint.Origin, m_CSJoint.ZAxis);

        // Beam branch: finds the face of the second beam toward the column and moves the input
        // point onto it in the joint plane.
        if (additionalObject.IsKindOf(eClassType.kStraightBeam))
        {
          IPlane _Plane2;
          // VecToSet is that beam's axis direction from its face, flattened into Plane1.
          Utils.getBeamFacePlane(m_Column, additionalObject as IStraightBeam, out _Plane2);
          IVector3d VecToSet; Utils.getAxisDirWithRefPoint(_Plane2.PointOnPlane, additionalObject as IStraightBeam, out VecToSet);
          VecToSet.Project(Plane1);

          IPoint3d pt1 = _Plane2.PointOnPlane;
          ptInput.orthoProject(_Plane2);
          ptInput.Project(Plane1, m_CSJoint.ZAxis);
          pt1.Project(Plane1, m_CSJoint.ZAxis);

          // The vector from the face point to the input point, projected along the beam axis,
          // gives the direction across the beam used to sort the contour.
          IVector3d Vec3 = ptInput.Subtract(pt1);

          IPlane Plane5 = (IPlane)new DSCGEOMCOMLib.planeClass();
          Plane5.CreateFromPointAndNormal(pt1, VecToSet);
          IVector3d VectorToProject = Vec3.ProjectByDir(Plane5, VecToSet);

          // After sorting, contour vertex 0 is the extreme point along that direction; the input
          // point starts there and is moved out by dOffsetFromPlate.
          IAugPolygon3d Cont = Utils.getBeamContourAtPoint(additionalObject as IStraightBeam, _Plane2.PointOnPlane);
          IPoint3dArray Points1 = Cont.Vertices;
          Utils.SortPoints(ref Points1, VectorToProject);

          ptInput.setFrom(Cont.Vertices[0]);
          ptInput.Project(Plane1, m_CSJoint.ZAxis);
          Utils.movePoint(ptInput, VectorToProject, dOffsetFromPlate, out ptInput);
          // Projecting onto the beam face along its axis and then back into Plane1 keeps the point
          // both on the face and in the joint plane.
          ptInput.Project(_Plane2, VecToSet);
          ptInput.Project(Plane1, m_CSJoint.ZAxis);

          // The plane goes through the moved point with the across-beam direction as its normal.
          additionalPlane.CreateFromPointAndNormal(ptInput, VectorToProject);
        }
        else
        {
          // Plate branch: requires the second object to be an IPlate and projects the input point
          // onto its upper and lower faces along the plate normal flattened into Plane1.
          IPlane PlaneU, PlaneL;
          (additionalObject as IPlate).getUpperAndLowerPlane(out PlaneU, out PlaneL);

          IPoint3d pt1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
          IPoint3d pt2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
          pt1.setFrom(ptInput); pt2.setFrom(ptInput);

          IVector3d Vec = (additionalObject as IPlate).getDefinitionPlaneCS().ZAxis;
          Vec.Project(Plane1);
          pt1.Project(PlaneU, Vec);
          pt2.Project(PlaneL, Vec);

          // The face point closer to the input is kept; if that is the upper-face point the lower
          // plane's normal is used, otherwise the upper plane's normal.
          IPoint3d ptRes; Utils.getClosestPointTo(ptInput, pt1, pt2, out ptRes);
          IVector3d Normal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
          if (Utils.pointsAreEqual(ptRes, pt1, 1.0E-4))
            Normal.setFrom(PlaneL.Normal);
          else
            Normal.setFrom(PlaneU.Normal);

          // Dir runs across the plate normal within the joint plane and is used to slide the
          // offset point back onto the column face plane.
          IVector3d Dir = Vec.CrossProduct(m_CSJoint.ZAxis);

          //calculate the upper edge of the gusset plate
          Utils.movePoint(ptRes, Normal, dOffsetFromPlate, out ptInput);
          ptInput.Project(m_Planes[(int)ePlanePoz.kFace], Dir);
          ptInput.Project(Plane1, m_CSJoint.ZAxis);

          additionalPlane.CreateFromPointAndNormal(ptRes, Normal);
        }
      }

      /// <summary>
      /// To calculate the buckling lengths in the gusset plate
      /// </summary>
      /// <param name="fillerData"></param>
      /// <param name="BoltPatternOnGusset"></param>
      /// <param name="dL"></param>
      /// <param name="dH"></param>
      private void gussetBucklingLengths(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnGusset, out double dL, out double dH)
      {
        // dL is the distance along the brace from the column face point to the plane through the
        // joint origin.
        IPlane PlaneToPerpendicular = (IPlane)new DSCGEOMCOMLib.planeClass();
        PlaneToPerpendicular.CreateFromPointAndNormal(m_CSJoint.Origin, m_CSJoint.XAxis);

        dL = PlaneToPerpendicular.get_DistanceTo(m_Planes[(int)ePlanePoz.kFace].PointOnPlane);

        // dH = 2 × ((nv − 1) sv + dL / 2) tan 30° + (nh − 1) sh; for nv = 2, sv = 60, dL = 100, nh
        // = 2, sh = 80 this is 2 × 110 × 0.577 + 80 ≈ 207.
        dH = 2.0 * (((BoltPatternOnGusset.nv - 1) * BoltPatternOnGusset.sv +
                    dL / 2.0) * System.Math.Tan(30.0 * Constants.RADIAN)) +
                    (BoltPatternOnGusset.nh - 1) * BoltPatternOnGusset.sh;
      }

      /// <summary>
      /// It does the bolts check for: Column - Gusset - Sandwich plates connection
      /// </summary>
      /// <param name="Report"></param>
      /// <param name="fillerData"></param>
      /// <param name="BoltPattern"></param>
      /// <param name="nTorsorsIndex"></param>
      /// <returns></returns>
      private eJointStatus checkBoltsOnGussetAndSandwich(JointDesignReport Report, JointFillerData fillerData,
                                 RectangularBoltPattern BoltPattern, int nTorsorsIndex)
      {
        // Chapter for the bolts through the gusset and the sandwich plates.
        eJointStatus Status = eJointStatus.kJointOk;

        double[] adInitThicks = new double[2];
        double[] adFu = new double[2];

        Report.AddChapter(Prompts.Instance["JCheck_GussetSandwichPlateConnection"]);

        // Two plies: the gusset, and the sandwich plates summed, for example 2 × 10 = 20 with two
        // plates.
        adInitThicks[0] = fillerData.dThickness;
        adInitThicks[1] = fillerData.dSandwichThickness * (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        adFu[0] = m_GussetMaterial.Fu;
        adFu[1] = m_SandwichMaterial.Fu;

        // The check receives the gusset bolt pattern and the ply thickness and ultimate strength
        // arrays in the same order.
        BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, adInitThicks, adFu);
        BoltCheck.NumberOfIdenticalConnObjs = 1;
        BoltCheck.ThreadCondition = m_BoltThreadCondition;
        BoltCheck.BoltStandard = fillerData.sBoltsStandard;
        BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
        // Two sandwich plates give two shear planes and two friction planes; otherwise one of
        // each.
        BoltCheck.NumberOfShearPlanes = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        BoltCheck.NumberOfFrictionPlanes = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        BoltCheck.FrictionCoefficient = m_dFrictionCoefficient;
        BoltCheck.StandardEN = m_StandardEN;
        BoltCheck.BoltsOption = m_BoltsOption;
        BoltCheck.StandardEN = m_StandardEN;
        BoltCheck.SlipResistant = m_SlipResistant;
        BoltCheck.BoltCheckingOnMain = true;

        // A Check result of 0 counts as pass; anything else ORs kJointNotOk into the status.
        Status |= (BoltCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0 
                  ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        //valid only if bolts are preloaded, and slip resistant was required 
        if ((m_BoltsOption == eBoltsOption.Preloaded) && (m_SlipResistant == eSlipResistant.UltimateLimitState))
        {
          // The extra tension verification runs only for preloaded bolts with the ultimate limit
          // state slip option.
          Status |= (BoltCheck.TensionVerificationUltimateLimitState(m_dfN[nTorsorsIndex]) == 0
                    ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);
        }

        return Status;
      }

      /// <summary>
      /// To do the check for the gusset and sandwich plate
      /// </summary>
      /// <param name="Report"></param>
      /// <param name="BoltPattern"></param>
      /// <param name="fillerData"></param>
      /// <param name="nTorsorsIndex"></param>
      /// <returns></returns>
      private eJointStatus checkGussetAndSandwichPlates(JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                   JointFillerData fillerData, int nTorsorsIndex)
      {
        eJointStatus Status = eJointStatus.kJointOk;

        //Gusset
        double dLBuck, dHBuck;
        // The buckling lengths need m_CSJoint and the face plane, so this must follow
        // computeCSAndPlanes.
        gussetBucklingLengths(fillerData, BoltPattern, out dLBuck, out dHBuck);
     
        GussetStrengthCheck Check = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_GussetMaterial, fillerData.dThickness);
        Check.DistBtwMembers = dLBuck;

        // N below −1.0E-6 is compression; only then are the gyration radius and buckling area set
        // on the check.
        if (m_dfN[nTorsorsIndex] < -1.0E-6) //only if compression
        {
          double dGyrationRadius, dBuckingArea;
          // The stiffener widths enter the section, and they are 0 when the stiffener code did not
          // read them.
          dGyrationRadius = Utils.getGyrationRadiusAndBucklingArea(dHBuck, fillerData.dThickness,
                                  fillerData.dStiffener1Width, fillerData.dStiffener2Width,
                                  fillerData.dStiffenerThickness, out dBuckingArea);
          Check.GyrationRadius = dGyrationRadius;
          Check.BucklingArea = dBuckingArea;
        }

        Status |= (Check.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        //Sandwich plate
        GussetStrengthCheck Check2 = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnSandwich, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, m_SandwichMaterial, fillerData.dSandwichThickness);
        // The sandwich check uses the lower yield strength of gusset and sandwich, for example
        // min(235, 355) = 235.
        Check2.NominalYieldStrength = Math.Min(m_GussetMaterial.Fy, m_SandwichMaterial.Fy);
        // With two sandwich plates the check counts two identical connected plates.
        Check2.NumberOfIdenticalConnObjs = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);

        Status |= (Check2.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        return Status;
      }


      /// <summary>
      /// Check the sandwich plate - (only if there are bolts mounted on sand.The bolts are on brace only)
      /// </summary>
      /// <param name="Report"></param>
      /// <param name="fillerData"></param>
      /// <param name="nTorsorsIndex"></param>
      /// <returns></returns>
      private eJointStatus checkSandwichPlateAndBracing(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
      {
        eJointStatus Status = eJointStatus.kJointOk;

        // Runs only with bolts on the sandwich and not three sandwich plates; otherwise it returns
        // OK without writing a chapter.
        if (fillerData.nNoOfSandwichPlates == 3 || fillerData.nNoBoltsOnSandwichPlate == 0)
          return Status;

        Report.AddChapter(Prompts.Instance["JCheckSandwichPlateBracingConnection"]);

        bool bMainBeamRotated;
        Utils.isMainBeamRotated(m_Diagonal, m_Column, out bMainBeamRotated, true);

        // The brace height is the profile width when the beam is reported as rotated, and its
        // height otherwise.
        ProfileData BraceProfileData = new ProfileData(m_Diagonal);
        double dBraceHeight = (bMainBeamRotated ? BraceProfileData.W : BraceProfileData.H);

        PlateData Plate = new PlateData();
        // The plate width is always rebuilt from the bolts here, for example 2 × 30 + 60 = 120;
        // the assignment to the struct changes only this method's copy.
        Plate.W = fillerData.dButtStrapWidth = 2.0 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;

        // Layout 0 length: total + sandwich distance − cut-back, for example 300 + 25 − 50 = 275.
        if (fillerData.nButtStrapLengthLayout == 0)
          Plate.L = fillerData.dButtStrapTotalLength + fillerData.dSandwichDistGussetBut - fillerData.dButtStrapCutBackValue;
        else
          Plate.L = fillerData.dButtStrapSlotLength;

        // A staggered strap narrower than the brace gets zero length, which leads to the
        // incorrect-design alert below.
        if (fillerData.nButtStrapType == 1 && dBraceHeight > Plate.W)  //if staggered
          Plate.L = 0.0;

        Plate.Thick = fillerData.dSandwichThickness;

        Material[] BracingAndSandwich = new Material[2] { m_DiagonalMaterial, m_SandwichMaterial };

        // Create weld info
        if (Utils.Equals(Plate.L, 0.0))
        {
          // With zero weld length no weld can be checked, so an alert paragraph is written and the
          // joint is marked not OK.
          Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
          Report.AddParagraph(Prompts.Instance["JIncorrectJointDesign"], ParagraphStatus.kAlert);
          Status |= eJointStatus.kJointNotOk;
        }
        else
        {
          // Weld length per side is the plate length minus two weld thicknesses, for example 275 −
          // 2 × 5 = 265, and twice that is the total.
          double dMinLengthOfWeldPerSide = Plate.L - 2.0 * fillerData.dWeldButDiag;
          // The first argument is 1 for a symmetric strap and 2 otherwise.
          WeldInfo WeldInf = new WeldInfo((fillerData.nButtStrapType == 2) ? 1 : 2,
                                          fillerData.dWeldButDiag, 
                                          2.0 * dMinLengthOfWeldPerSide, dMinLengthOfWeldPerSide, dMinLengthOfWeldPerSide, 
                                          BracingAndSandwich);

          WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units),
                                                       Report, m_DesignSystem, WeldInf);
          Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
          // The thicknesses for the weld warning are the sandwich plate and the brace wall; when
          // tw or tf is zero the brace height is used in place of the wall.
          WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldButDiag, new double[] { fillerData.dSandwichThickness, 
                                                        (Utils.Equals(BraceProfileData.tw, 0.0) 
                                                         || Utils.Equals(BraceProfileData.tf, 0.0)) ? dBraceHeight : BraceProfileData.tw });
          Status |= WeldCheck.CheckConditions();

          // A centred sandwich plate with no butt strap uses the axial-only formula; every other
          // case checks eccentric assemblies with a section modulus.
          if ((fillerData.nCenterSandwichPlate == 1) && (fillerData.nCreateButtStrap == 0))
            Status |= WeldCheck.CheckWeldFormula14(Math.Abs(m_dfN[nTorsorsIndex]));
          else
          {
            IVector3d Vec1 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d Vec2 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            // Unit X and Y vectors give the orientation that the section modulus helper uses.
            Vec1.Create(1, 0, 0);
            Vec2.Create(0, 1, 0);

            double dHeight = dBraceHeight;

            // A symmetric strap uses the inner height, for example 200 − 2 × 8 = 184.
            if (fillerData.nButtStrapType == 2) //if symmetric type
              dHeight = dBraceHeight - 2.0 * BraceProfileData.tf;
            double LocalSectionModulus = WeldInfo.GetWeldingAssemblySectionModulus(Vec1, Vec2, WeldInf.MinimumLength,
                                                                                   dHeight,
                                                                                   WeldInf.Thickness, true, eLoadDirection.kParallelWithWeb);
            if (fillerData.nButtStrapType == 2) //if symmetric type
            {
              // Symmetric: one assembly with eccentricity of half the gusset thickness.
              WeldInf.EccentricityOffset = (fillerData.dThickness) / 2.0;
              Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 1, 2));
              Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.kNone);
              Status |= WeldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), LocalSectionModulus);
            }
            else
            {
              // Other types check two assemblies: gap + t/2, then gap + t/2 + plate/2, for example
              // 2 + 5 = 7 and 7 + 4 = 11.
              WeldInf.EccentricityOffset = fillerData.dSandwichGap + (fillerData.dThickness) / 2.0;
              Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 1, 2));
              Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.kNone);
              Status |= WeldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), LocalSectionModulus);

              WeldInf.EccentricityOffset = fillerData.dSandwichGap + (fillerData.dThickness) / 2.0 + Plate.Thick / 2.0;
              Report.AddSection(GenericString.Format(Prompts.Instance["JCheck_WeldVer_Assembly"], 3, 4));
              Report.AddParagraph(Prompts.Instance["JCheck_WeldVer_EccentricConn"], ParagraphStatus.kNone);
              Status |= WeldCheck.CheckWeldFormula15(Math.Abs(m_dfN[nTorsorsIndex]), LocalSectionModulus);
            }            
          }
        }

        //Check the sandwich plate
        GussetStrengthCheck Check = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnSandwich, new UnitsManager(m_joint.Units), Report, m_DesignSystem, null, m_SandwichMaterial, Plate.Thick);
        // The same lower-yield rule as for the gusset-side sandwich check.
        Check.NominalYieldStrength = Math.Min(m_GussetMaterial.Fy, m_SandwichMaterial.Fy);

        Check.BracingHeightAtGusset = dBraceHeight;
        Check.WeldLength = Plate.L;
        // Edge distances are half the difference between plate width and brace height, taken as
        // absolute values, for example |120 − 200| / 2 = 40.
        Check.TopEdgeDistances = Math.Abs((Plate.W - dBraceHeight) / 2.0);
        Check.BottomEdgeDistances = Math.Abs((Plate.W - dBraceHeight) / 2.0);
        if (fillerData.nButtStrapType == 2) //if symmetric type
        {
          // A symmetric strap sits between the flanges, so it uses the inner height and zero edge
          // distances.
          Check.BracingHeightAtGusset = dBraceHeight - 2.0 * BraceProfileData.tf;
          Check.TopEdgeDistances = 0.0;
          Check.BottomEdgeDistances = 0.0;
        }

        Status |= (Check.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        //Brace
        double dAdded = 0.0, dANet = 0.0;
        // With reinforcement, tension or zero force adds length × thickness per plate, and two
        // plates for code 3, for example 2 × 250 × 8 = 4000; compression adds width × thickness,
        // for example 10 × 8 = 80, and leaves the net area at 0.
        if (fillerData.nReinforcementPlate != 0)
        {
          if ((m_dfN[nTorsorsIndex] > 0.0) || Utils.Equals(m_dfN[nTorsorsIndex], 0.0))
          {
            dAdded = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * fillerData.dfRPlateLength * fillerData.dfRPlateThickness;

            // The plies removed from the brace are the sandwich plates plus the butt strap when it
            // is created.
            double dSumStrapThk = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1) * Plate.Thick +
                                  (fillerData.nCreateButtStrap == 1 ? 1 : 0) * fillerData.dButtStrapThick;

            if ((fillerData.nReinforcementPlate != 0) && ((fillerData.nButtStrapType == 0) || (fillerData.nButtStrapType == 2)))
            {
              // Net area = A − 2 × sum × tf + added, for example 5000 − 2 × 26 × 8 + 4000 = 8584.
              dANet = BraceProfileData.SectionalArea - 2.0 * dSumStrapThk * BraceProfileData.tf + dAdded;
            }
            else if ((fillerData.nReinforcementPlate != 0) && (fillerData.nButtStrapType == 1))
            {
              // A staggered strap takes no deduction, so only the reinforcement is added.
              dANet = BraceProfileData.SectionalArea + dAdded;
            }
          }
          else
          {
            dAdded = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * fillerData.dfRPlateWidth * fillerData.dfRPlateThickness;
          }
        }
        else
        {
          double dSumStrapThk = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1) * (Plate.Thick) +
                                (fillerData.nCreateButtStrap == 1 ? 1 : 0) * (fillerData.dButtStrapThick);
          // Without reinforcement the deduction is always applied, for example 5000 − 416 = 4584,
          // whatever the strap type.
          dANet = BraceProfileData.SectionalArea - 2.0 * dSumStrapThk * BraceProfileData.tf;
        }

        // The brace check receives the added area and the net tension area worked out above.
        BracingStrengthCheck BracingCheck = new BracingStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, null, BraceProfileData, m_DiagonalMaterial);
        BracingCheck.AdditionalArea = dAdded;
        BracingCheck.BracingNetTensionedArea = dANet;

        Status |= (BracingCheck.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        return Status;
      }


      /// <summary>
      /// Strap and braces check
      /// </summary>
      /// <param name="Report"></param>
      /// <param name="fillerData"></param>
      /// <param name="nTorsorsIndex"></param>
      /// <returns></returns>
      private eJointStatus checkButStrapPlateAndBracing(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
      {
        eJointStatus Status = eJointStatus.kJointOk;

        // Runs when there are no bolts on the sandwich, or when there are bolts and a butt strap
        // is created; every other case returns OK with no chapter.
        if (fillerData.nNoBoltsOnSandwichPlate != 0 && fillerData.nNoBoltsOnSandwichPlate != 1)
          return Status;
        if (fillerData.nNoBoltsOnSandwichPlate == 1 && fillerData.nCreateButtStrap != 1)
          return Status;

        Report.AddChapter(Prompts.Instance["JCheckTabPlateBracingConnection"]);

        bool bMainBeamRotated;
        Utils.isMainBeamRotated(m_Diagonal, m_Column, out bMainBeamRotated, true);

        ProfileData BraceProfileData = new ProfileData(m_Diagonal);
        double dBraceHeight = (bMainBeamRotated ? BraceProfileData.W : BraceProfileData.H);

        PlateData Plate = new PlateData();

        // Width layout 0 rebuilds the width from the bolts; otherwise the specified strap width is
        // used.
        if (fillerData.nButtStrapWidthLayout == 0)
          Plate.W = fillerData.dButtStrapWidth = 2.0 * fillerData.dBolt1EdgeDist + (fillerData.nBolt1NoBoltsOblong - 1) * fillerData.dBolt1IntermedDistOblong;
        else
          Plate.W = fillerData.dButtStrapWidth;
        if (fillerData.nButtStrapLengthLayout == 0)
          Plate.L = fillerData.dButtStrapTotalLength + fillerData.dSandwichDistGussetBut - fillerData.dButtStrapCutBackValue;
        else
          Plate.L = fillerData.dButtStrapSlotLength;

        // The same staggered zero-length rule as for the sandwich plate.
        if (fillerData.nButtStrapType == 1 && dBraceHeight > Plate.W)  //if staggered
          Plate.L = 0.0;

        // Here the plate is the butt strap, so its thickness goes into the welds, plate checks and
        // brace deduction.
        Plate.Thick = fillerData.dButtStrapThick;

        Material[] BracingAndStrap = new Material[2] { m_DiagonalMaterial, m_ButtStrapMaterial };

        // Create weld info
        if (Utils.Equals(Plate.L, 0.0))
        {
          Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
          Report.AddParagraph(Prompts.Instance["JIncorrectJointDesign"], ParagraphStatus.kAlert);
          Status |= eJointStatus.kJointNotOk;
        }
        else
        {
          // Weld lengths are derived as in the sandwich check.
          double dMinLengthOfWeldPerSide = Plate.L - 2.0 * fillerData.dWeldButDiag;
          WeldInfo WeldInf = new WeldInfo((fillerData.nButtStrapType == 2) ? 1 : 2,
                                          fillerData.dWeldButDiag,
                                          2.0 * dMinLengthOfWeldPerSide, dMinLengthOfWeldPerSide, dMinLengthOfWeldPerSide,
                                          BracingAndStrap);

          WeldStrengthCheckNew WeldCheck = new WeldStrengthCheckNew(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units),
                                                       Report, m_DesignSystem, WeldInf);
          Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
          WeldStrengthCheckNew.DisplayWarningMessage(Report, fillerData.dWeldButDiag, new double[] { fillerData.dButtStrapThick,
                                                        (Utils.Equals(BraceProfileData.tw, 0.0) || Utils.Equals(BraceProfileData.tf, 0.0)) ? dBraceHeight : BraceProfileData.tw });
          Status |= WeldCheck.CheckConditions();

          // The tab plate connection always uses the axial-only weld formula.
          Status |= WeldCheck.CheckWeldFormula14(Math.Abs(m_dfN[nTorsorsIndex]));
        }

        //Check the strap plate
        GussetStrengthCheck Check = new GussetStrengthCheck(EC3Joints.HSSBracingComplex, eCheckType.kOnTabPlate, new UnitsManager(m_joint.Units), Report, m_DesignSystem, null, m_ButtStrapMaterial, Plate.Thick);
        // Only the strap's own yield strength is used, not the minimum of two materials.
        Check.NominalYieldStrength = m_ButtStrapMaterial.Fy;
        Check.WeldLength = Plate.L;
        Check.TopEdgeDistances = Math.Abs((Plate.W - dBraceHeight) / 2.0);
        Check.BottomEdgeDistances = Math.Abs((Plate.W - dBraceHeight) / 2.0);
        if (fillerData.nButtStrapType == 2) //if symmetric type
        {
          Check.BracingHeightAtGusset = dBraceHeight - 2.0 * BraceProfileData.tf;
          Check.TopEdgeDistances = 0.0;
          Check.BottomEdgeDistances = 0.0;
        }
        else
        {
          // Normal type uses the full brace height; a staggered strap leaves BracingHeightAtGusset
          // unset here.
          if (fillerData.nButtStrapType == 0) //if normal
          {
            Check.BracingHeightAtGusset = dBraceHeight;
          }
        }

        Status |= (Check.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        //Brace
        double dAdded = 0.0, dANet = 0.0;
        // The reinforcement area follows the same tension and compression split as in the sandwich
        // check.
        if (fillerData.nReinforcementPlate != 0)
        {
          if ((m_dfN[nTorsorsIndex] > 0.0) || Utils.Equals(m_dfN[nTorsorsIndex], 0.0))
          {
            dAdded = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * fillerData.dfRPlateLength * fillerData.dfRPlateThickness;

            if ((fillerData.nReinforcementPlate != 0) && ((fillerData.nButtStrapType == 0) || (fillerData.nButtStrapType == 2)))
            {
              // The deduction counts only the strap thickness, for example 5000 − 2 × 10 × 8 =
              // 4840 before the added area.
              dANet = BraceProfileData.SectionalArea - 2.0 * Plate.Thick * BraceProfileData.tf + dAdded;
            }
            else if ((fillerData.nReinforcementPlate != 0) && (fillerData.nButtStrapType == 1))
            {
              dANet = BraceProfileData.SectionalArea + dAdded;
            }
          }
          else
          {
            dAdded = (fillerData.nReinforcementPlate == 3 ? 2 : 1) * fillerData.dfRPlateWidth * fillerData.dfRPlateThickness;
          }
        }
        else
        {
          dANet = BraceProfileData.SectionalArea - 2.0 * Plate.Thick * BraceProfileData.tf;
        }

        BracingStrengthCheck BracingCheck = new BracingStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, null, BraceProfileData, m_DiagonalMaterial);

        BracingCheck.AdditionalArea = dAdded;
        BracingCheck.BracingNetTensionedArea = dANet;
        // The brace result is ORed in last, after the weld and strap plate checks.
        Status |= (BracingCheck.Check(m_dfN[nTorsorsIndex]) == 0 ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        return Status;
      }


      /// <summary>
      /// Checks bolt connection on: Butt strap - Sandwich plate
      /// </summary>
      /// <param name="Report"></param>
      /// <param name="fillerData"></param>
      /// <param name="BoltPatternOnSandwich"></param>
      /// <param name="BoltPatternOnButStrap"></param>
      /// <param name="nTorsorsIndex"></param>
      /// <returns></returns>
      private eJointStatus checkBoltsOnButStrapAndSandwich(JointDesignReport Report, JointFillerData fillerData,
                                 RectangularBoltPattern BoltPatternOnSandwich, RectangularBoltPattern BoltPatternOnButStrap, int nTorsorsIndex)
      {
        // Checks the bolts through the sandwich plates and the butt strap.
        eJointStatus Status = eJointStatus.kJointOk;

        double[] adInitThicks = new double[2];
        double[] adFu = new double[2];
        Report.AddChapter(Prompts.Instance["JCheck_TabPlateSandwichPlateConnection"]);

        // The plies are the summed sandwich plates and the butt strap, with their ultimate
        // strengths in the same order.
        adInitThicks[0] = fillerData.dSandwichThickness * (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        adInitThicks[1] = fillerData.dButtStrapThick;
        adFu[0] = m_SandwichMaterial.Fu;
        adFu[1] = m_ButtStrapMaterial.Fu;

        // The bolt check receives the butt strap pattern.
        BoltStrengthCheck BoltCheck = new BoltStrengthCheck(EC3Joints.HSSBracingComplex, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPatternOnButStrap, adInitThicks, adFu);
        // A first right offset of double.MaxValue gives an unbounded distance on that side.
        BoltCheck.BoltHorizontalRightOffset[0] = double.MaxValue;
        BoltCheck.NumberOfIdenticalConnObjs = 1;
        BoltCheck.ThreadCondition = m_BoltThreadCondition;
        BoltCheck.BoltStandard = fillerData.sBoltsStandard;
        BoltCheck.BoltMaterial = fillerData.sBoltsMaterial;
        // The shear planes and friction planes follow the sandwich plate count, as on the gusset
        // side.
        BoltCheck.NumberOfShearPlanes = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        BoltCheck.NumberOfFrictionPlanes = (fillerData.nNoOfSandwichPlates == 2 ? 2 : 1);
        BoltCheck.FrictionCoefficient = m_dFrictionCoefficient;
        BoltCheck.StandardEN = m_StandardEN;
        BoltCheck.BoltsOption = m_BoltsOption;
        BoltCheck.StandardEN = m_StandardEN;
        BoltCheck.SlipResistant = m_SlipResistant;
        BoltCheck.BoltCheckingOnMain = true;

        Status |= (BoltCheck.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == 0 
                  ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);

        //valid only if bolts are preloaded, and slip resistant was required 
        if ((m_BoltsOption == eBoltsOption.Preloaded) && (m_SlipResistant == eSlipResistant.UltimateLimitState))
        {
          // The same preloaded-with-ultimate-slip condition adds the tension verification.
          Status |= (BoltCheck.TensionVerificationUltimateLimitState(m_dfN[nTorsorsIndex]) == 0
                    ? eJointStatus.kJointOk : eJointStatus.kJointNotOk);
        }

        return Status;
      }

      #region JointFillerData struct
      /// <summary>
      /// A value type: it is copied when passed by value, so only readFillerData and
      /// readButStrapInfo, which take it by ref, change the struct that CheckJoint holds.
      /// </summary>
      private struct JointFillerData
      {
        //data for joint features and constraints

        public int nShapeAtColumn; //0 - Same as Column, 1 - Normal
        public int nShapeAtPlate; //0 - Same as Plate, 1 - Normal
        public int nDistanceLayout; //0 - Layout 1, 1 - Layout 2
        public int nAligned2BasePlate; //0 - Not Aligned to Base Plate, 1 - Aligned to Base Plate
        public double dOffset; //Offset of gusset from top of column: Used for Layout 2

        public double dThickness; //thickness of the gusset plate
        /// <summary>
        /// The projections and the widths below are read from the joint and stored here.
        /// </summary>
        public double dProjection1;
        public double dProjection2;
        public double dUpperWidth; //upper width of brace edge on gusset plate
        public double dGussetHeight; //height of gusset plate which is perpendicular on brace centre axis
        public double dLowerWidth; //lower width of brace edge on gusset plate
        public double dOffsetFromPlate; //offset of joint origin from surface of gusset plate

        public double dProjection;

        //data for the bolt group
        public int nBolt1CutBackLayout; //0 - From Gusset Height, 1 - Specify
        /// <summary>
        /// Used directly as the distance along the brace from the face to the joint origin when
        /// nBolt1CutBackLayout is 1.
        /// </summary>
        public double dBolt1CutBack; //Gusset height of pattern if cut back is specified. Angle of brace axis vs vertical
        public double dBolt1EdgeDistSandwich; //Spacing of bolts on Sandwich
        /// <summary>
        /// Bolts along the brace: the row count of all three patterns.
        /// </summary>
        public int nBolt1NoBoltsAlong;
        public double dBolt1IntermedDistAlong;
        public double dBolt1EdgeDistGusset; //Edge distance on Gusset
        public double dBolt1EdgeDist; //Edge distance
        /// <summary>
        /// Bolts across the brace: the column count of all three patterns.
        /// </summary>
        public int nBolt1NoBoltsOblong;
        public double dBolt1IntermedDistOblong;

        /// <summary>
        /// checkButStrapPlateAndBracing returns early for any value other than 0 or 1.
        /// </summary>
        public int nNoBoltsOnSandwichPlate; // 0 - No bolts on sandwich / 1 - bolts on sandwich 

        //data for the Sandwich plate
        public int nCenterSandwichPlate; // 0 - no, 1 - yes
        /// <summary>
        /// 2 doubles the sandwich ply and the shear planes; 3 skips checkSandwichPlateAndBracing.
        /// </summary>
        public int nNoOfSandwichPlates;
        //Here are stored the data for the start plate (or the only one if only one is used)
        public double dSandwichThickness;
        public double dSandwichDistGussetBut;
        public double dSandwichEdgeDistBut;
        public double dSandwichIntermDist;
        public double dSandwichEdgeDistSandwich;
        public double dSandwichLength;
        public double dSandwichGap;

        //data for the Butt strap plate
        public int nCreateButtStrap; // 0- No, 1 = Yes
        public int nButtStrapType; // 0 - normal, 1 - staggered, 2 - symmetric
        public double dButtStrapThick;
        public double dButtStrapGap;
        public int nButtStrapCutBackLayout;//0 - From Sandwich, 1 - Specify
        /// <summary>
        /// Subtracted from the strap length in the slot and plate length formulas.
        /// </summary>
        public double dButtStrapCutBackValue;
        public int nButtStrapLengthLayout;//0 - From Sandwich, 1 - Specify
        public double dButtStrapSlotLength;
        public double dButtStrapTotalLength;
        public int nButtStrapWidthLayout;//0 - From Sandwich, 1 - Specify
        /// <summary>
        /// Specified or derived from the bolts; readButStrapInfo and the check methods may replace
        /// it depending on layout and type.
        /// </summary>
        public double dButtStrapWidth;
        /// <summary>
        /// Set by readButStrapInfo only when a strap is created.
        /// </summary>
        public double dButtStrapEdgeDistance;//when construct
        public double dButtStrapSlotLengthCalculated; //when construct

        public double dBoltsDiameter;
        public string sBoltsStandard;
        public string sBoltsMaterial;
        public string sBoltsSet;

        //data for welds
        public double dWeldColumnGusset;
        public double dWeldBaseGusset;
        /// <summary>
        /// Weld thickness between butt strap and diagonal; it sets the weld size and shortens each
        /// weld side by twice its value.
        /// </summary>
        public double dWeldButDiag;

        //data for stiffener plates
        public int nStiffener;//0 - NoStiffener, 1 - von left, 2 - von rechtz, 3 - Stiffener links und rechts    
        /// <summary>
        /// Used with the stiffener widths for the gusset gyration radius under compression.
        /// </summary>
        public double dStiffenerThickness;
        public double dStiffener1Width;
        public double dStiffener2Width;

        //data for reinforcement plates
        public int nReinforcementPlate; //0 - no, 1 - flat bar, 2 - angle
        public double dfRPlateThickness; // thickness of the reinforcement plate
        public double dfRPlateLength; // length of the reinforcement plate
        public double dfRPlateWidth; // width of the reinforcement plate
        public double dfRPlateWeldThickness; // weld thickness to be reinforcement plate       

         //Connection at members
        public int[] nConnectionAtMember;
        public double dBoltsDiameterMembersConnection;
        public string sBoltsStandardMembersConnection;
        public string sBoltsMaterialMembersConnection;
        public string sBoltsSetMembersConnection;
        //EndPlate
        public double[] dEndPlateThickness;
        public int[] nEndPlateWidthLayout;//0 - Column Width, 1 - Normal, 2 - Distances
        public double[] dEndPlateWidth;
        public double[] dEndPlateWidthOffset1;
        public double[] dEndPlateWidthOffset2;
        public int[] nEndPlateHeightLayout;//0 - MemberHeight, 1 - Normal, 2 - Distances
        public double[] dEndPlateHeight;
        public double[] dEndPlateHeightOffset1;
        public double[] dEndPlateHeightOffset2;
        //Clip Angle
        public int[] nClipAngleNumberOfAngles;
        public String[] sClipAngleSectionType;
        public String[] sClipAngleSectionSize;
        public int[] nClipAngleLongLegSide;
        public int[] nClipAngleSetOutAtMain;
        public double[] dClipAngleBackMark1;
        public double[] dClipAngleClearanceToMain;
        public int[] nClipAngleSetOutAtGusset;
        public double[] dClipAngleBackMark2;
        public double[] dClipAngleClearanceToGusset;
        //Bolt pattern on Main
        public int[] nBoltLayoutPBM;
        public int[] nBoltsOnGaugeLinePBM;
        public double[] dGaugePBM;
        public double[] dEdgeDistance1PBM;
        public double[] dEdgeDistance2PBM;
        public double[] dOffset1PBM;
        public int[] nNumberOfBoltsPBM;
        public double[] dIntermediateDistancePBM;
        public double[] dEdgeDistance3PBM;
        public double[] dEdgeDistance4PBM;
        public double[] dOffset2PBM;
        //Bolt pattern on Clip Angle
        public int[] nClipAnggleSetOut;
        public double[] dClipAngleSetOutDistance;
        public int[] nClipAngleNumberOfBolts;
        public double[] dClipAngleEdgeDistance1;
        public double[] dClipAngleSpacing;
        public double[] dClipAngleEdgeDistance2;
        public int[] nClipAngleBoltStagger;
        public double[] dClipAngleLength;
        //SlottedParts
        public int[] nSlottedPartsMain;
        public int[] nSlotDirectionMain;
        public double[] dSlotOffsetMain;
        public double[] dSlotLengthMain;
        public int[] nSlottedPartsGusset;
        public int[] nSlotDirectionGusset;
        public double[] dSlotOffsetGusset;
        public double[] dSlotLengthGusset;
      };
      #endregion
    }
}
