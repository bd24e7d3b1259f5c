/*
 * Checks a steel column at a moment joint against Eurocode 3 joint rules and writes every step,
 * formula and numeric result to a joint design report. Check runs the column web shear and
 * compression checks first. That step also produces hf, the lever arm between the beam flange
 * centroids, which the web buckling check then uses. Geometry, plate and stiffener data come from
 * properties that must be set before Check, above all StiffenerInspector, which both checks read.
 * The shear and compression step writes its own demands and base resistances back into that
 * inspector. CalculateNST and CalculateDS supply the web-stiffener terms for base plate joints.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DotNetRoots;
using DotNetRoots.DatabaseAccess;
using AstDocReport;

namespace EC3JointDesign
{
/// <summary>
/// Provide methods to check the column strength.
/// </summary>
  class ColumnStrengthCheck_Moment
  {
    #region Atributes
    /// <summary>
    /// Generic string.
    /// </summary>
    UnitFormattableString m_UnitFormattableString;
    /// <summary>
    /// Report object to add check results to.
    /// </summary>
    JointDesignReport m_Report;
    /// <summary>
    /// Steel design code interface to use.
    /// </summary>
    DesignSystem m_DesignSystem;
    /// <summary>
    /// Type of Eurocode Joint
    /// </summary>
    EC3Joints m_EC3Joint;
    /// <summary>
    /// Units manager necessary to write the report
    /// </summary>
    UnitsManager m_UM;
    /// <summary>
    /// Holds the colum profile
    /// </summary>
    ProfileData m_ColumnProfData;
    /// <summary>
    /// Holds the header plate data
    /// </summary>
    PlateData m_PlateData;
    /// <summary>
    /// Beam flange thickness (in millimeters)
    /// </summary>
    private double m_dSecBeamFlangeThickness;
    /// <summary>
    /// Beam height (in millimeters)
    /// </summary>
    private double m_dSecBeamHeight;
    /// <summary>
    /// Keeps the value of the buckling moment of inertia. Only used in column buckling check.
    /// </summary>
    private double m_dBucklingMomentOfInertia;
    /// <summary>
    /// Weld thickness of the flange
    /// </summary>
    private double m_dFlangeWeldThickness;
    /// <summary>
    /// Haunch Height (in millimeters)
    /// </summary>
    private double m_dHaunchHeight;
    /// <summary>
    /// Class in charge of inspecting the stiffeners. 
    /// </summary>
    private StiffenersStrengthCheck m_StiffenerInspector;
    /// <summary>
    /// Load direction
    /// </summary>
    private eLoadDirection m_LoadDirection;
    /// <summary>
    /// Half of the full width (flanges and hollow) of Morris stiffener
    /// </summary>
    private double m_dHalfOfStiffWidth;
    /// <summary>
    /// Height of the main custum sheared (in case of a joint base plate and a cut profile)
    /// </summary>
    private double m_dMainCustumHeight;
    /// <summary>
    /// Distance between the centerlines of danside stiffeners 
    /// </summary>
    private double m_dCenterlinesStiffenersDist;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Report">Where inspection results go.</param>
    /// <param name="UM">Units manager necessary to write the report.</param>
    /// <param name="_DesignSystem">Steel design code interface to use.</param>
    /// <param name="_ColumnProfData">Column section profile</param>
    /// <param name="_EC3Joint">Identifies the Eurocode joint type</param>
    public ColumnStrengthCheck_Moment(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report,
                                                                  DesignSystem _DesignSystem, ProfileData _ColumnProfData)
    {
      // The formatter wraps the units manager and is reached through GenericString for every
      // paragraph that prints numbers.
      m_UnitFormattableString = new UnitFormattableString(UM);            

      m_Report = Report;
      m_DesignSystem = _DesignSystem;
      m_EC3Joint = _EC3Joint;
      m_UM = UM;
      m_ColumnProfData = _ColumnProfData;

      // Starts with default values that are used until the properties overwrite them: a 10 mm beam
      // flange, a 100 mm beam, a 4 mm weld, and zero for the haunch, the cut height and the
      // stiffener centreline distance. m_dHalfOfStiffWidth keeps the C# field default of 0.
      m_PlateData = new PlateData();
      // The default 10 mm flange and 100 mm beam give hf = 90 mm in CheckColumn if the caller
      // never sets them.
      m_dSecBeamFlangeThickness = 10;
      m_dSecBeamHeight = 100;
      m_dFlangeWeldThickness = 4;
      // The buckling check divides by this value (through the radius of gyration), so callers set
      // BucklingMomentOfInertia before Check for joints that are not base plates.
      m_dBucklingMomentOfInertia = 0.0;
      m_dHaunchHeight = 0.0;
      m_LoadDirection = eLoadDirection.kParallelWithWeb;
      m_dMainCustumHeight = 0.0;
      m_dCenterlinesStiffenersDist = 0.0;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Makes the check and adds result to the report file.
    /// </summary>
    /// <param name="dM">Bending moment (in kN.m).</param>
    /// <param name="dN">Axial force (in kN). Positive for tension and negative for compression.</param>
    /// <param name="dV">Shear force (in kN). Positive for tension and negative for compression.</param>
    /// <returns>Check result.</returns>
    public CheckState Check(double dM, double dN, double dV)
    {
      // States are combined with bitwise OR, so a non-OK flag from either check is kept in the
      // returned value.
      CheckState state = CheckState.kOK;

      //Declaration of variables
      double dHf;

      // Must run before the buckling check: it assigns hf through the out parameter, and
      // CheckColumnBuckling needs that value.
      state |= CheckColumn(dM, dN, dV, out dHf);
      state |= CheckColumnBuckling(dM, dN, dHf);

      return state;
    }

    #region Generic string
    /// <summary>
    /// Simple way to access the object.
    /// </summary>
    private UnitFormattableString GenericString
    {
      // Shorthand for the shared formatter so that the report lines stay short.
      get { return m_UnitFormattableString; }
    }
    #endregion

    #region Methods - Check Column Buckling
    /// <summary>
    /// Makes the check
    /// </summary>
    /// <param name="dM">Bending moment (in kN.m)</param>
    /// <param name="dN">Axial force (in kN). Positive for tension and negative for compression.</param>
    /// <param name="dHf">Mutual distance between the centroids of the flanges (in mm)</param>
    /// <returns>Check result</returns>
    private CheckState CheckColumnBuckling(double dM, double dN, double dHf)
    {
      //Declaration of variables
      CheckState state = CheckState.kOK;

      //For top and bottom plates and top plates, the check isn't necessary. For baseplates, no beam flanges, so not verification is necessary.
      if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) || (m_EC3Joint == EC3Joints.BasePlate))
      {
        // The base plate joint types return kOK without adding anything to the report.
        return state;
      }

      //Calculate forces.
      double dForce = 1000.0 * Math.Abs(dM) / dHf - dN / 2.0;
      // Total weld thickness added by web plates: the weld per plate times the number of plates.
      // It widens the web strip in the effective area.
      double dWeldThicWeb = m_StiffenerInspector.Stiffeners.dWeldThicknessWebPl * m_StiffenerInspector.Stiffeners.nNoWebPl;

      // dForce is the flange force 1000·|M|/hf (kN·m converted with hf in mm) minus N/2, so
      // tension lowers it and compression raises it. For example, M = 100 kN·m, hf = 400 mm and N
      // = −50 kN give 250 + 25 = 275 kN. The check is reported only when this value is positive.
      if (dForce > 0)
      {
        //Declaration and initialisation of variables
        double dGammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");

        //Column buckling title
        m_Report.AddSection(Prompts.Instance["JCheck_ColumnBuckling"]);

        //Text that explains the used formula
        m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBuckling_Formula"]);
        // The template is written with '+' for compression. For tension (N > 0) every '+'
        // character is turned into '-', to match the sign used in dForce.
        string FormulaSummarized = Prompts.Instance["JCheck_ColumnBuckling_FormulaExt"];
        if (dN>0)
          FormulaSummarized = FormulaSummarized.Replace('+', '-');
        m_Report.AddParagraph(FormulaSummarized);
        
        //Calculation of the effective area and the buckling reduction factor
        double dAlpha = AstorJointsCalculation.Instance.getImperfectionFactorAlpha("c");
        // Without stiffeners the effective area is the clear web depth plus the beam flange
        // thickness, times the web and weld thickness. For example, H = 300, tf = 15, tfb = 10, tw
        // = 10 and no welds give 280 × 10 = 2800 mm².
        double dArea = (m_ColumnProfData.H - 2 * m_ColumnProfData.tf + m_dSecBeamFlangeThickness) * (m_ColumnProfData.tw + dWeldThicWeb);
        // Stiffeners replace the area above rather than add to it. When both top and bottom
        // stiffeners exist, the top stiffener's thickness is used.
        if ((m_StiffenerInspector.Stiffeners.bTopStiffeners) || (m_StiffenerInspector.Stiffeners.bBottomStiffeners))
        {
          // Fy is in kN/mm² here, so 1000·Fy is in N/mm². For example, Fy = 0.355 gives ε =
          // √(235/355) ≈ 0.814.
          double dEpsilon = Math.Sqrt(235 / (1000 * m_ColumnProfData.Material.Fy));
          double dToptBottomThickness;          
          if (m_StiffenerInspector.Stiffeners.bTopStiffeners)
          {
            // The web strip is the stiffener thickness plus 30·ε·tw. The area is this strip times
            // the web and weld thickness, plus both stiffener legs (2 × thickness × width).
            dToptBottomThickness = m_StiffenerInspector.Stiffeners.dThicknessTop + 30 * dEpsilon * m_ColumnProfData.tw;
            dArea = dToptBottomThickness * (m_ColumnProfData.tw + dWeldThicWeb);
            dArea += 2 * m_StiffenerInspector.Stiffeners.dThicknessTop * m_StiffenerInspector.Stiffeners.dWidth;
          }
          else
          {
            dToptBottomThickness = m_StiffenerInspector.Stiffeners.dThicknessBottom + 30 * dEpsilon * m_ColumnProfData.tw;
            dArea = dToptBottomThickness * (m_ColumnProfData.tw + dWeldThicWeb);
            dArea += 2 * m_StiffenerInspector.Stiffeners.dThicknessBottom * m_StiffenerInspector.Stiffeners.dWidth;
          }
        }
        // Buckling length is 0.75 of the clear web depth between the root radii. For example, H =
        // 300, tf = 15 and R = 27 give 0.75 × 216 = 162 mm.
        double dL = 0.75 * (m_ColumnProfData.H - 2 * (m_ColumnProfData.tf + m_ColumnProfData.R));
        // This is π·√(E/Fy), the reference slenderness. With E = 210 and Fy = 0.235 (both kN/mm²)
        // it is about 93.9.
        double dXm = Math.PI * Math.Sqrt(m_ColumnProfData.Material.E / m_ColumnProfData.Material.Fy);
        // Non-dimensional slenderness: buckling length divided by the radius of gyration √(I/A)
        // and by the reference slenderness.
        double dLambda = dL / (Math.Sqrt(m_dBucklingMomentOfInertia / dArea) * dXm);
        // Uses the buckling curve whose imperfection factor is fetched under the name "c".
        double dPhi = 0.5 * (1 + dAlpha * (dLambda - 0.2) + Math.Pow(dLambda, 2));
        // The reduction factor is capped at 1. For example, λ = 0.2 gives Φ = 0.52 and √(0.2704 −
        // 0.04) = 0.48, so χ = 1/1.0 = 1.
        double dXi = Math.Min(1 / ((dPhi + Math.Sqrt(dPhi * dPhi - dLambda * dLambda))), 1);

        //Calculation of check force
        double dCapacityForce = dXi * dArea * m_ColumnProfData.Material.Fy / dGammaM1;

        //Summary with result of the check.
        string strOut = GenericString.Format(Prompts.Instance["JCheck_ColumnBuckling_FormulaVals"],
                                             Math.Abs(dM), dHf, Math.Abs(dN), dXi, dArea, m_ColumnProfData.Material.Fy,
                                             dGammaM1);
        // The same tension sign swap as for the formula text, applied to the line that shows the
        // numbers.
        if (dN > 0)
          strOut = strOut.Replace('+', '-');
        m_Report.AddParagraph(strOut, ParagraphStatus.kOkWithPoints);

        //Inequality
        state |= m_Report.Inequality("Inequality_Force", dForce, dCapacityForce);
      }
      
      // Returns kOK when dForce ≤ 0, because the section is then skipped entirely.
      return state;
    }
    #endregion

    #region Methods - Check Column
    /// <summary>
    /// Makes the check
    /// </summary>
    /// <param name="dM">Bending moment (in kN.m)</param>
    /// <param name="dN">Axial force (in kN). Positive for tension and negative for compression.</param>
    /// <param name="dV">Shear force (in kN). Positive for tension and negative for compression.</param>
    /// <param name="dHf">Distance between the centroids of the flanges (in mm)</param>
    /// <returns>Check result</returns>
    private CheckState CheckColumn(double dM, double dN, double dV, out double dHf)
    {
      //Declaration of varaibles
      CheckState state = CheckState.kOK;
      // Partial factors are looked up by name. γM0 is used for the shear and plain compression
      // resistances, γM1 for the reduced compression resistance.
      double dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
      double dGammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");

      //Section Check title (Eurocode 3-1-8: clause 6.2.6.1)
      m_Report.AddChapter(Prompts.Instance["JCheck_Column"]); 
      
      //Shear (Eurocode 3-1-8: clause 6.2.6.1)
      m_Report.AddSection(Prompts.Instance["JCheck_ColumnShear"]);

      //Shear conditions (Eurocode 3-1-8: clause 6.2.6.1)
      m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions"]);
      m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnConditions_Formula"]);
      // Holds the profile's WebSlenderness when the load is parallel to the web and
      // FlangeSlenderness otherwise. It is divided by tw in the applicability inequality below.
      double dNecessWebThickness;
      //hw/tw <= 72e/y or beta*c/tw <= 69e, so the check is necessary, otherwise not.
      //It's possible that the flange weren't included in the check. In that case, we have to check with the flange specifications
      if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
        dNecessWebThickness = m_ColumnProfData.WebSlenderness;
      else
        dNecessWebThickness = m_ColumnProfData.FlangeSlenderness;

      //Check the height of the sheared baseplate in joint base plate
      if ((m_EC3Joint == EC3Joints.BasePlateCut) && (m_ColumnProfData.H > m_dMainCustumHeight))
      {
        // For BasePlateCut, a column taller than the main cut height uses that height instead.
        // MainCustumHeight stays 0 unless it is set, so any positive H then selects 0.
        dNecessWebThickness = m_dMainCustumHeight;
      }

      // This is ε with Fy in kN/mm². For example, Fy = 0.355 gives about 0.814, and the limit 69·ε
      // is then about 56.2.
      double dFlangeWeigth = Math.Sqrt(0.235 / m_ColumnProfData.Material.Fy);
      double dCheck = 69;
      m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnConditions_Formula_Vals"],
                                                    dNecessWebThickness, m_ColumnProfData.tw, dCheck, dFlangeWeigth),
                                                    ParagraphStatus.kOkWithPoints);
      // The applicability inequality is ORed into the state, but the shear check below runs
      // whatever its outcome.
      state |= m_Report.Inequality("Inequality", (dNecessWebThickness / m_ColumnProfData.tw), (dCheck * dFlangeWeigth));

      //Calculation of hw (for shear calculations)
      dHf = m_dSecBeamHeight - m_dSecBeamFlangeThickness;
      // hf starts as beam height minus beam flange thickness, for example 400 − 15 = 385 mm. A
      // nonzero plate length shorter than that replaces it, for example 300 mm.
      if (!Utils.Equals(m_PlateData.L, 0.0) && (m_PlateData.L < dHf))
        dHf = m_PlateData.L;

      //In case of Flange haunch, hf must be the one that contains the haunch height
      if (m_EC3Joint == EC3Joints.FlangeHaunch)
      {
        // For a flange haunch with at least one haunch present, hf is rebuilt from the beam height
        // minus half its flange, and each haunch adds its height minus half its flange. For
        // example, 400 − 8 plus a top haunch of 200 with a 12 mm flange gives 392 + 194 = 586 mm.
        // The plate-length override is then discarded.
        if ((m_StiffenerInspector.Haunch.bTopHaunch) || (m_StiffenerInspector.Haunch.bBottomHaunch))
        {
          dHf = m_dSecBeamHeight - m_dSecBeamFlangeThickness / 2;
          if (m_StiffenerInspector.Haunch.bTopHaunch)
            dHf += m_StiffenerInspector.Haunch.dTopHaunchHeight - m_StiffenerInspector.Haunch.dTopHaunchFlange / 2;
          if (m_StiffenerInspector.Haunch.bBottomHaunch) 
            dHf += m_StiffenerInspector.Haunch.dBottomHaunchHeight - m_StiffenerInspector.Haunch.dBottomHaunchFlange / 2;
        }
      }

      //Calculation of shear force & shear resistance
      double dVol = m_ColumnProfData.ShearArea + (m_StiffenerInspector.Stiffeners.dLengthWebPl *
                                     Math.Min(m_StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw));
      // Web panel shear demand is 1000·M/hf plus |N|/2. M keeps its sign here, so a negative
      // moment lowers the demand. For example, M = 100, hf = 400 and N = −50 give 275 kN.
      double dShearForce = 1000.0 * dM / dHf + Math.Abs(dN) / 2.0;
      if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) ||
                                                                          (m_EC3Joint == EC3Joints.BasePlate))
      {
        // Base plate joints use the applied shear force directly in place of the moment-derived
        // demand.
        dShearForce = dV;
      }
      // Base web panel resistance is 0.9·Fy·Av/(√3·γM0). For example, Fy = 0.355, Av = 3000 mm²
      // and γM0 = 1.0 give about 553 kN.
      double dShearStrength = 0.9 * m_ColumnProfData.Material.Fy * dVol /
                                            (Math.Sqrt(3) * dGammaM0);
      // The inspector receives the demand and only the base resistance. Stiffener contributions
      // added below change the local value only.
      m_StiffenerInspector.VWpEd = dShearForce;
      m_StiffenerInspector.VWpRd = dShearStrength;
      
      //Check if the profile is circular
      bool bCircularProfiles = (m_ColumnProfData.SectionType == "O") || (m_ColumnProfData.SectionType == "D");

      //Compression verification
      m_Report.AddSubSection(Prompts.Instance["JCheck_ColumnShear2"]);
      // Chooses the extended report, with stiffener contributions, when any of these holds: both
      // top and bottom stiffeners exist, a diagonal resistance exists, web plates or Morris
      // stiffeners exist and the demand exceeds the base resistance, or web stiffeners exist.
      // Resistances at or below 1e-6 count as absent.
      if ((m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners) ||
          (m_StiffenerInspector.VwpDiagStRd > 1e-6) ||
          ((m_StiffenerInspector.VwbPlRd > 1e-6) && ((dShearForce - dShearStrength)>0)) ||
          ((m_StiffenerInspector.VwpMorrisStRd > 1e-6) && ((dShearForce - dShearStrength) > 0)) ||
          (m_StiffenerInspector.Stiffeners.bWebStiff))
      {
        //Title and explanation text
        string strInfluence = "";
        // Builds the short formula suffix in the same order as the conditions above. The
        // web-stiffener line assigns rather than appends, so with web stiffeners only that term
        // remains.
        if (m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners)
          strInfluence = " " + Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula"];
        if (m_StiffenerInspector.VwpDiagStRd > 1e-6)
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula"];
        if ((m_StiffenerInspector.VwbPlRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_WebPlates_Shear_Influrnce"];
        if ((m_StiffenerInspector.VwpMorrisStRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_MorrisStiffShear_Influence_Formula"];
        if (m_StiffenerInspector.Stiffeners.bWebStiff)
          strInfluence = " " + Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula"];

        string strFormula = Prompts.Instance["JCheck_ColumnShear_Formula"] + strInfluence;
        m_Report.AddParagraph(strFormula);
        
        // Rebuilds the suffix for the extended formula using the same conditions. Web stiffeners
        // again replace anything collected before them.
        strInfluence = "";
        if (m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners)
          strInfluence = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Extended"];
        if (m_StiffenerInspector.VwpDiagStRd > 1e-6)
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended"];
        if ((m_StiffenerInspector.VwbPlRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_WebPlates_Shear_Influrnce_Extended"];
        if ((m_StiffenerInspector.VwpMorrisStRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_MorrisStiffShear_Influence_Formula_Extended"];
        if (m_StiffenerInspector.Stiffeners.bWebStiff)
        {
          // A tube base plate with an "O" or "D" section uses the circular variant. Otherwise the
          // variant follows the load direction.
          if ((m_EC3Joint == EC3Joints.TubeBasePlate) && (bCircularProfiles!=false))
            strInfluence = Prompts.Instance["JCheck_TensionCompressionStiffCircular_Influence_Formula_Extended"];
          else if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
            strInfluence = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_ExtendedBasePlate"];
          else
            strInfluence = Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_ExtendedBasePlate1"];
        }          
        // Base plate joints get a header that starts from the given shear force. Other joints get
        // the header that starts from M/hf and N.
        if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) ||
                                                                          (m_EC3Joint == EC3Joints.BasePlate))
          strFormula = Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals2"] + strInfluence;
        else
          strFormula = Prompts.Instance["JCheck_ColumnShear_Formula_Extended"] + strInfluence;

        m_Report.AddParagraph(strFormula);

        //Initialization
        string strCalc = "";

        //Calculation of contribution of diagonal stiffeners
        double dLengthDiagStiffeners;
        // The effective diagonal section subtracts the corner snip at both ends for a full
        // diagonal and at one end otherwise. This value, the Morris value and the web plate value
        // below feed only the report text. The resistances added come from the inspector.
        if (m_StiffenerInspector.Stiffeners.bFullDiagStiffener)
          dLengthDiagStiffeners = (m_StiffenerInspector.Stiffeners.dLengthDiag - 2 * m_StiffenerInspector.Stiffeners.dCornerSizeDiag) *
                                         m_StiffenerInspector.Stiffeners.dThicknessDiag;
        else
          dLengthDiagStiffeners = (m_StiffenerInspector.Stiffeners.dLengthDiag - m_StiffenerInspector.Stiffeners.dCornerSizeDiag) *
                                           m_StiffenerInspector.Stiffeners.dThicknessDiag;

        //Morris stiffeners
        double dLengthMorrisStiffeners = (m_StiffenerInspector.Stiffeners.dLengthMorris - m_StiffenerInspector.Stiffeners.dCornerSizeMorris) *
                                         m_StiffenerInspector.Stiffeners.dThicknessMorris;

        //Contribution of web plates
        double dLengthWebPlStiffeners = m_StiffenerInspector.Stiffeners.dWidthWebPl * m_StiffenerInspector.Stiffeners.dThicknessWebPl;

        //Contribution of compression and tension stiffeners (EC 3-1-8: clause 6.2.6.1(2) b IV)
        if (m_StiffenerInspector.Stiffeners.bTopStiffeners && m_StiffenerInspector.Stiffeners.bBottomStiffeners)
        {
          // d_s is the lever arm between the stiffeners: beam height plus haunch height, minus
          // half of each stiffener thickness. For example, 400 + 0 − 6 − 6 = 388 mm.
          double dForceInfluenceD = m_dSecBeamHeight + m_dHaunchHeight - m_StiffenerInspector.Stiffeners.dThicknessTop / 2 - m_StiffenerInspector.Stiffeners.dThicknessBottom / 2;
          // Plastic moment of the column flange, W·tf²/4·Fy/γM0, in kN·mm. For example, W = 300,
          // tf = 15 and Fy = 0.355 give about 5991 kN·mm. The stiffener term below uses the
          // thinner of the top and bottom stiffeners.
          double dNdFrc1 = (m_ColumnProfData.W * Math.Pow(m_ColumnProfData.tf, 2) / 4) * m_ColumnProfData.Material.Fy / dGammaM0;
          double dNdFrc2 = (m_StiffenerInspector.Stiffeners.dWidth * Math.Pow(Math.Min(m_StiffenerInspector.Stiffeners.dThicknessTop, m_StiffenerInspector.Stiffeners.dThicknessBottom), 2) / 4) * m_StiffenerInspector.Stiffeners.mMaterial.Fy / dGammaM0;

          // Converted to kN·m for the report only. The resistance formula multiplies by 1000
          // again.
          dNdFrc1 = dNdFrc1 / 1000;
          dNdFrc2 = dNdFrc2 / 1000;

          // Adds the smaller of 4·Mfc/d_s and (2·Mfc + 2·Mst)/d_s. For example, Mfc = 5991 kN·mm,
          // Mst = 2000 kN·mm and d_s = 388 mm give min(61.8, 41.2), so 41.2 kN is added.
          dShearStrength = dShearStrength + Math.Min((4 * dNdFrc1 * 1000) / dForceInfluenceD,
                     ((2 * dNdFrc1 * 1000) + (2 * dNdFrc2 * 1000)) / dForceInfluenceD);
          // This is the first contribution, so strCalc is assigned rather than appended.
          strCalc = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals"], dNdFrc1, dForceInfluenceD,
                                                      dNdFrc1, dNdFrc2, dForceInfluenceD);
        }
       
        //Diagonal stiffeners checks (EC 3-1-8: clause 6.2.6.1(2) b III)
        if (m_StiffenerInspector.VwpDiagStRd > 1e-6)
        {
          // The diagonal resistance computed by the inspector is added as it stands.
          dShearStrength = dShearStrength + m_StiffenerInspector.VwpDiagStRd;
          strCalc = strCalc + " " + GenericString.Format(Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended_Vals"], 2, m_StiffenerInspector.Stiffeners.mMaterial.Fy,
                                      dLengthDiagStiffeners, Math.Cos(m_StiffenerInspector.Stiffeners.dAlphaDiag), Math.Sqrt(3), dGammaM0);
        }

        //Contribution of web plates (EC 3-1-8: clause 6.2.6.1(2) c)
        if ((m_StiffenerInspector.VwbPlRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
        {
          // This test runs against the already increased resistance, so web plates count only if
          // the stiffener and diagonal contributions still fall short.
          dShearStrength = dShearStrength + m_StiffenerInspector.VwbPlRd;
          strCalc = strCalc + " " + GenericString.Format(Prompts.Instance["JCheck_WebPlates_Shear_Influrnce_Extended_Vals"], m_StiffenerInspector.Stiffeners.nNoWebPl,
                                   m_StiffenerInspector.Stiffeners.mMaterial.Fy, dLengthWebPlStiffeners, Math.Sqrt(3), dGammaM0);
        }

        //Morris diagonal stiffeners (EC 3-1-8: clause 6.2.6.1(2) d)
        if ((m_StiffenerInspector.VwpMorrisStRd > 1e-6) && ((dShearForce - dShearStrength) > 0))
        {
          // Morris stiffeners count only if the demand still exceeds everything added so far. The
          // report line reuses the diagonal template with the Morris length and angle.
          dShearStrength = dShearStrength + m_StiffenerInspector.VwpMorrisStRd;
          strCalc = strCalc + " " + GenericString.Format(Prompts.Instance["JCheck_DiagStiffShear_Influence_Formula_Extended_Vals"], 2, m_StiffenerInspector.Stiffeners.mMaterial.Fy,
                                      dLengthMorrisStiffeners, Math.Cos(m_StiffenerInspector.Stiffeners.dAlphaMorris), Math.Sqrt(3), dGammaM0);
        }

        // Contribution of web stiffeners (EC 3-1-8: clause 6.2.6.1(2) a)          
        if (m_StiffenerInspector.Stiffeners.bWebStiff)
        {
          // Web stiffeners on tube base plates use the cosine-weighted count from CalculateNST and
          // the lever arm from CalculateDS. The strCalc lines in this block assign rather than
          // append, replacing earlier contribution text.
          if (m_EC3Joint == EC3Joints.TubeBasePlate)
          {
            if (bCircularProfiles)
            {
              // For a circular section both candidate resistances share the same cosine factor, so
              // the added term is ΣcosβI times the smaller of the section moment and the stiffener
              // moment b²·t·Fy/(4·γM0), divided by d_s.
              double dTSt = CalculateNST(m_StiffenerInspector.Stiffeners.nNoWebStiff, true);
              double dDs = CalculateDS();
              double dNotRdI = m_ColumnProfData.SectionPlasticModulus * m_ColumnProfData.Material.Fy / dGammaM0;
              double dNotRdII = m_StiffenerInspector.Stiffeners.dWidthWebStiff * m_StiffenerInspector.Stiffeners.dWidthWebStiff *
                       m_StiffenerInspector.Stiffeners.dThickWebStiff * m_StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);

              dNotRdI = dNotRdI / 1000;
              dNotRdII = dNotRdII / 1000;

              dShearStrength = dShearStrength + Math.Min(dTSt * dNotRdI * 1000 / dDs, dTSt * dNotRdII * 1000 / dDs);
              strCalc = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiffCircular_Influence_Formula_Vals"], dTSt,
                                                                dNotRdI, dDs, dTSt, dNotRdII, dDs);
            }
            else
            {
              // For a non-circular tube the two walls always count in full (the 2 in 2 + ΣcosβI)
              // beside the cosine-weighted stiffeners.
              double dTSt = CalculateNST(m_StiffenerInspector.Stiffeners.nNoWebStiff, false);
              double dDs = CalculateDS();
              double dNotRdI;
              // The flange width term uses W − 2·tf when the load is parallel to the web and H
              // otherwise.
              if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
                dNotRdI = ((m_ColumnProfData.W - 2 * m_ColumnProfData.tf) * m_ColumnProfData.tf * m_ColumnProfData.tf / 4) * m_ColumnProfData.Material.Fy / dGammaM0;
              else
                dNotRdI = (m_ColumnProfData.H * m_ColumnProfData.tf * m_ColumnProfData.tf / 4) * m_ColumnProfData.Material.Fy / dGammaM0;

              double dNotRdII = m_StiffenerInspector.Stiffeners.dWidthWebStiff * m_StiffenerInspector.Stiffeners.dWidthWebStiff *
                     m_StiffenerInspector.Stiffeners.dThickWebStiff * m_StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);

              dNotRdI = dNotRdI / 1000;
              dNotRdII = dNotRdII / 1000;

              dShearStrength = dShearStrength + Math.Min((2 + dTSt) * dNotRdI * 1000 / dDs, 2 * dNotRdI * 1000 / dDs + dTSt * dNotRdII * 1000 / dDs);

              strCalc = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals_BasePlate"], 2 + dTSt, dNotRdI, dDs,
                                      2, dNotRdI, dTSt, dNotRdII, dDs);
            }
          }
          else
          {
            //Initialization
            int nNst = m_StiffenerInspector.Stiffeners.nNoWebStiff;
            // For other joints, n1 (2 when parallel to the web, else 1) and dt (tf when parallel,
            // else tw) select how many column plates resist and their thickness.
            int n1 = 0;
            if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
              n1 = 2;
            else
              n1 = 1;
            double dt = 0;
            if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
              dt = m_ColumnProfData.tf;
            else
              dt = m_ColumnProfData.tw;
            
            // The lever arm comes from the stiffener outline for BasePlate and from
            // CenterlinesStiffenersDist for BasePlateCut. Otherwise it is H plus twice
            // HalfOfStiffWidth, for example 300 + 2 × 50 = 400 mm. Unset properties give 0 and H
            // respectively.
            double dDs = 0;
            if (m_EC3Joint == EC3Joints.BasePlate)
              dDs = CalculateDS();
            else if (m_EC3Joint == EC3Joints.BasePlateCut)
              dDs = m_dCenterlinesStiffenersDist;
            else
              dDs = m_ColumnProfData.H + 2 * m_dHalfOfStiffWidth;
            
            double dNotRdI = (m_ColumnProfData.W * Math.Pow(dt, 2) / 4) * m_ColumnProfData.Material.Fy / dGammaM0;
            double dNotRdII = m_StiffenerInspector.Stiffeners.dWidthWebStiff * m_StiffenerInspector.Stiffeners.dWidthWebStiff *
                     m_StiffenerInspector.Stiffeners.dThickWebStiff * m_StiffenerInspector.Stiffeners.mMaterial.Fy / (4 * dGammaM0);

            dNotRdI = dNotRdI / 1000;
            dNotRdII = dNotRdII / 1000;

            // Adds min((n1 + nNst)·NI, n1·NI + nNst·NII)/d_s. For example, n1 = 2, nNst = 2, NI =
            // 6000, NII = 3000 and d_s = 400 give min(60, 45), so 45 kN is added.
            dShearStrength = dShearStrength + Math.Min((n1 + nNst) * dNotRdI * 1000 / dDs, (n1 * dNotRdI * 1000 + nNst * dNotRdII * 1000) / dDs);

            strCalc = " " + GenericString.Format(Prompts.Instance["JCheck_TensionCompressionStiff_Influence_Formula_Vals_BasePlate"], (n1 + nNst), dNotRdI, dDs,
                                                n1, dNotRdI, nNst, dNotRdII, dDs);
          }
        }

        //Check shear resistance of the column web taking into account the contributions of diagonal stiffeners, web plates and web stiffeners
        string strFormula2 = "";
        // The final line shows the base formula values followed by whatever contribution text was
        // collected.
        if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) ||
                                                                           (m_EC3Joint == EC3Joints.BasePlate))
          strFormula2 = GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals3"],
                                            Math.Abs(dShearForce), 0.9, m_ColumnProfData.Material.Fy, dVol, Math.Sqrt(3), dGammaM0) + strCalc;
        else
          strFormula2 = GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals"],
                                            dM, dHf, Math.Abs(dN), 0.9, m_ColumnProfData.Material.Fy, dVol, Math.Sqrt(3), dGammaM0) + strCalc;
        m_Report.AddParagraph(strFormula2, ParagraphStatus.kOkWithPoints);

        //inequality
        state |= m_Report.Inequality("Inequality_Force", Math.Abs(dShearForce), dShearStrength);
      }
      else
      {
        // The plain branch reports the base resistance only. dShearStrength is not changed here.
        m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnShear_Formula"]);
        if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) ||
                                                                           (m_EC3Joint == EC3Joints.BasePlate))
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_CircularColumnShear_Formula_Extended"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_CircularColumnShear_Formula_Extended_Vals"],
                                             Math.Abs(dShearForce), 0.9, m_ColumnProfData.Material.Fy, dVol, Math.Sqrt(3), dGammaM0), ParagraphStatus.kOkWithPoints);                           
        }
        else
        {
          m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnShear_Formula_Extended"]);
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnShear_Formula_Extended_Vals"],
                                        dM, dHf, Math.Abs(dN), 0.9, m_ColumnProfData.Material.Fy, dVol, Math.Sqrt(3), dGammaM0), ParagraphStatus.kOkWithPoints);
        }
        state |= m_Report.Inequality("Inequality_Force", Math.Abs(dShearForce), dShearStrength);
      }
      #endregion

      #region Methods - Check Column Compression
      //Section Check title (Eurocode 3-1-8: clause 6.2.6.2)
      if (((m_EC3Joint == EC3Joints.TubeBasePlate) || (m_EC3Joint == EC3Joints.BasePlateCut)) ||
                                                                         (m_EC3Joint == EC3Joints.BasePlate))
        return state;
      
      //Column web in compression
      /*Elastic buckling resistance*/
      dVol = m_ColumnProfData.ShearArea + (m_StiffenerInspector.Stiffeners.dLengthWebPl *
                                     Math.Min(m_StiffenerInspector.Stiffeners.dThicknessWebPl, m_ColumnProfData.tw));
      // After the shear check, base plate joints have already returned. What follows is the web
      // compression check. Its effective web thickness is tw scaled by the inspector's web-doubler
      // factor.
      double dBetha = m_ColumnProfData.tw * m_StiffenerInspector.twc_WebDoublerInfluence;
      // Effective compressed web width: beam flange thickness + 2√2·weld + 5·(tf + R) + plate
      // thickness. For example, 15 + 11.3 + 5 × 42 + 20 ≈ 256 mm.
      double dBetc = m_dSecBeamFlangeThickness + 2 * Math.Sqrt(2) * m_dFlangeWeldThickness + 5 * (m_ColumnProfData.tf + m_ColumnProfData.R) +
                            m_PlateData.Thick;
      // This is the shear-interaction factor ω = 1/√(1 + 1.3·(b·t/Av)²). For example, b·t/Av =
      // 0.854 gives ω ≈ 0.716.
      double dOmega = 1 / Math.Sqrt(1 + 1.3 * Math.Pow((dBetc * dBetha) / dVol, 2));
      // κ is fixed at 1.0 in this check.
      double dKappa = 1.0;
      // Plate slenderness uses the clear web depth between the root radii and the effective web
      // thickness squared.
      double dLambdaP = 0.932 * Math.Sqrt(dBetc * (m_ColumnProfData.H - 2 * (m_ColumnProfData.tf + m_ColumnProfData.R)) * m_ColumnProfData.Material.Fy /
                                               (m_ColumnProfData.Material.E * Math.Pow(dBetha, 2)));
      double dRho = 1.0;
      // ρ stays 1 up to λp = 0.72 and is (λp − 0.2)/λp² above it. For example, λp = 1.0 gives ρ =
      // 0.8.
      if (dLambdaP > 0.72)      
        dRho = (dLambdaP - 0.2) / Math.Pow(dLambdaP,2);

      /*Compresion resistance*/
      double dFcWcEd = 0.0;
      // Compression demand is M/hf reduced by half of a tensile N and increased by half of a
      // compressive N. For example, M = 100, hf = 400 and N = +40 give 250 − 20 = 230 kN.
      if (dN > 0)
        dFcWcEd = (1000 * dM / dHf) - (Math.Abs(dN) / 2);
      else
        dFcWcEd = (1000 * dM / dHf) + (Math.Abs(dN) / 2);

      // The resistance without ρ uses γM0 and the one with ρ uses γM1. The smaller governs.
      double dFcWcRdWithoutTension = dOmega * dKappa * dBetc * dBetha * m_ColumnProfData.Material.Fy / dGammaM0;
      double dFcWcRdWithTension = dOmega * dKappa * dRho * dBetc * dBetha * m_ColumnProfData.Material.Fy / dGammaM1;
      double dFcWc = Math.Min(dFcWcRdWithoutTension, dFcWcRdWithTension);
      // The inspector gets the compression demand and the web-only resistance before any stiffener
      // contribution.
      m_StiffenerInspector.FcWcEd = dFcWcEd;
      m_StiffenerInspector.FcWcRd = dFcWc;

      //Compression verification
      m_Report.AddSection(Prompts.Instance["JCheck_ColumnCompression"]);
      
      //If there is no traction, the check is avoided.
      double dFcStRd = m_StiffenerInspector.FcStRd;
      // The stiffener's compression contribution is dropped when the web alone already resists the
      // demand.
      if ((dFcStRd > 1e-6) && ((dFcWcEd - Math.Min(dFcWcRdWithoutTension, dFcWcRdWithTension)) < 0))
        dFcStRd = 0;

      // A negative demand (net tension) adds a warning and an empty paragraph, but the inequality
      // is still written below.
      if (dFcWcEd < 0)
      {
        m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.kWarning);
        m_Report.AddParagraph("");
      }
      
      // Takes the extended route when a stiffener contribution remains, or when a diagonal
      // resistance exists and the demand exceeds web plus stiffener.
      if ((dFcStRd > 1e-6) || ((m_StiffenerInspector.FcDiagStRd > 1e-6) && ((m_StiffenerInspector.FcWcEd - m_StiffenerInspector.FcWcRd - dFcStRd)) > 0))
      {
        string strInfluence = "";
        string strExtInfluence = "";
        if (dFcStRd > 1e-6)
        {
          strInfluence = " " + Prompts.Instance["JCheck_CompressionStiff_Influence_Formula"];
          // The value printed and added is the inspector's FcStRd, which equals the local value
          // here because it was not zeroed.
          strExtInfluence = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], m_StiffenerInspector.FcStRd);
          dFcWc = dFcWc + m_StiffenerInspector.FcStRd;
        }
        // The diagonal term is added when a diagonal resistance exists or the demand still exceeds
        // web plus stiffener.
        if ((m_StiffenerInspector.FcDiagStRd > 1e-6) || ((m_StiffenerInspector.FcWcEd - m_StiffenerInspector.FcWcRd - dFcStRd) > 0))
        {
          strInfluence = strInfluence + " " + Prompts.Instance["JCheck_DiagonalCompression_Influence_Formula"];
          strExtInfluence = strExtInfluence + " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], m_StiffenerInspector.FcDiagStRd);
          dFcWc = dFcWc + m_StiffenerInspector.FcDiagStRd;
        }

        string strFormula3 = Prompts.Instance["JCheck_ColumnCompression_Formula"] + strInfluence;
        m_Report.AddParagraph(strFormula3);
        strFormula3 = Prompts.Instance["JCheck_ColumnCompression_Formula_Extended"] + Prompts.Instance["JCheck_ColumnCompression_Formula_Extended2"];
        // Tension turns every '+' in the formula text into '-', matching the demand sign.
        if (dN > 0)
          strFormula3 = strFormula3.Replace("+", "-");
        strFormula3 = strFormula3 + strInfluence;

        m_Report.AddParagraph(strFormula3);
        string strFormula4 = "";

        // Only compression keeps the '+' template for the values line. N = 0 and tension use the
        // '-' variant.
        if (dN < 0)
          strFormula4 = GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"],
                                               dM, dHf, Math.Abs(dN), dOmega, dKappa, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM0,
                                               dOmega, dKappa, dRho, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM1) + strExtInfluence;
        else
          strFormula4 = GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"].Replace("+", "-"),
                                                     dM, dHf, Math.Abs(dN), dOmega, dKappa, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM0,
                                                     dOmega, dKappa, dRho, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM1) + strExtInfluence;
        m_Report.AddParagraph(strFormula4, ParagraphStatus.kOkWithPoints);

        state |= m_Report.Inequality("Inequality_Force", dFcWcEd, dFcWc);
      }
      else
      {
        // Without contributions the web-only resistance is compared with the demand, using the
        // same text and sign handling.
        m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnCompression_Formula"]);

        string strFormula = Prompts.Instance["JCheck_ColumnCompression_Formula_Extended"] + Prompts.Instance["JCheck_ColumnCompression_Formula_Extended2"];
        if (dN < 0)
          m_Report.AddParagraph(strFormula);
        else
          m_Report.AddParagraph(strFormula.Replace("+", "-"));
        if (dN < 0)
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"],
                                  dM, dHf, Math.Abs(dN), dOmega, dKappa, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM0,
                                  dOmega, dKappa, dRho, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM1), ParagraphStatus.kOkWithPoints);
        else
          m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnCompression_Formula_Extended_Vals"].Replace("+", "-"),
                        dM, dHf, Math.Abs(dN), dOmega, dKappa, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM0,
                        dOmega, dKappa, dRho, dBetc, dBetha, m_ColumnProfData.Material.Fy, dGammaM1), ParagraphStatus.kOkWithPoints);

        state |= m_Report.Inequality("Inequality_Force", dFcWcEd, dFcWc);
      }
      return state;
    }
    #endregion

    #region Calculate the effect on stiffeners to top and bottom plate (compression and tension stiffeners)    
    /// <summary>
    /// Returns the sum of cos β over the web stiffeners, with β in degrees measured from the load
    /// direction. A circular plate needs at least one stiffener, because element 0 is always
    /// written.
    /// </summary>
    private double CalculateNST(int numberOfStiffeners, bool bCircularPlate)
    {
      double dAlphaT = 0;

      double[] dBetaA = new double[numberOfStiffeners];

      if (bCircularPlate)
      {
        // Circular plates have evenly spaced stiffeners. The first angle depends on whether the
        // count is odd or even and on the load direction.
        dAlphaT = 360.0 / numberOfStiffeners;
        if ((numberOfStiffeners % 2) != 0)
        {
          if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
            dBetaA[0] = 0;
          else
            dBetaA[0] = Math.Abs(90 - dAlphaT);
        }
        else
        {
          if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
            dBetaA[0] = dAlphaT / 2;
          else
            dBetaA[0] = Math.Abs(90 - dAlphaT / 2);
        }

        double dCalc = dBetaA[0];
        // Each step adds the spacing, folds values above 180 back by 180 and mirrors 90–180 into
        // 0–90. For example, 4 stiffeners parallel to the web give 45, 45, 45, 45, so the sum is
        // 4·cos45 ≈ 2.83.
        for (int i = 1; i < numberOfStiffeners; i++)
        {
          dCalc = dCalc + dAlphaT;
          if (dCalc > 180)
            dCalc = dCalc - 180;
          if ((dCalc >= 90) && (dCalc <= 180))
            dBetaA[i] = 180 - dCalc;
          else
            dBetaA[i] = dCalc;
        }
      }
      else
      {
        // For non-circular plates only a count of 4 sets angles: every stiffener gets atan of the
        // half-width ratio. Any other count leaves the angles at 0, so each stiffener contributes
        // 1.
        if (numberOfStiffeners == 4)
        {
          if (m_LoadDirection == eLoadDirection.kParallelWithWeb)
            dAlphaT = Math.Atan((m_ColumnProfData.W / 2) / (m_ColumnProfData.H / 2));
          else
            dAlphaT = Math.Atan((m_ColumnProfData.H / 2) / (m_ColumnProfData.W / 2));
          // Math.Atan returns radians, so the angle is converted to degrees to match the later
          // conversion.
          dAlphaT = dAlphaT * (180/Math.PI);
          for (int i = 0; i < numberOfStiffeners; i++)
            dBetaA[i] = dAlphaT;
        }
      }

      //Sumatory
      double dSumatory = 0;
      // An empty array (no stiffeners) yields 0.
      for (int j=0;j<dBetaA.Length;j++)
        dSumatory = dSumatory + Math.Cos(dBetaA[j] * (Math.PI / 180));

      return dSumatory;
    }
    #endregion

    #region Calculate the distance between Nst and web stiffeners
    /// <summary>
    /// Builds the web stiffener outline in the XY plane from its height, widths, bottom crop and
    /// corner finish. It returns the distance from the outline's centroid to the plane through the
    /// bottom outer corner pP3 with normal Y, which is the line y = −height. For a plain rectangle
    /// this is half its height.
    /// </summary>
    private double CalculateDS()
    {
      //Only applicable with web stiffeners
      if (m_StiffenerInspector.Stiffeners.bWebStiff == false)
        return 0;

      // Unit X and Y axes. The outline is traced from the origin at the top inner corner toward
      // negative X and Y.
      IVector3d nAxisX= (IVector3d)new Vector3dClass();
      nAxisX.Create(1, 0, 0);
      IVector3d nAxisY= (IVector3d)new Vector3dClass();
      nAxisY.Create(0, 1, 0);

      IPoint3d ptWS = (IPoint3d)new Point3dClass();
      IAugPolygon3d pPolygon= (IAugPolygon3d)new AugPolygon3dClass();
      IVertexInfo nNoBulge= (IVertexInfo)new vertexInfoClass();
      IPoint3d pP1, pP3;
      // pP1 is the bottom inner corner, straight down by the height. pP3 is the bottom outer
      // corner, left by the full width.
      Utils.movePoint(ptWS,nAxisY,                                     -m_StiffenerInspector.Stiffeners.dHeightWebStiff, out pP1);
      Utils.movePoint(pP1,nAxisX, -m_StiffenerInspector.Stiffeners.dWidthWebStiff, out pP3);

      pPolygon.AppendNewVertex(ptWS, nNoBulge, false);
      pPolygon.AppendNewVertex(pP1, nNoBulge, false);

      IPoint3d pP2, pP4, pP5, pP5a, pP6;
      IVertexInfo nDiagBulge;
      IVector3d nVectorA;
      IVertexInfo nDiagBulge1;
      IVector3d nVectorB;
      
      // The corner finish code selects straight corner vertices (0), an arc with normal X×Y (1),
      // an arc with normal Y×X (2), or no corner vertices (3).
      switch (m_StiffenerInspector.Stiffeners.nCornerFinishWebStiff)
    	{
        case 0:
          Utils.movePoint(pP1,nAxisY, m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP1);
          pPolygon.AppendNewVertex(pP1, nNoBulge, false);

          Utils.movePoint(pP1,nAxisY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP5);
          Utils.movePoint(pP5,nAxisX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP5);
          pPolygon.AppendNewVertex(pP5, nNoBulge, false);
          break;
        case 1:
          Utils.movePoint(pP1,nAxisY,  m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP1);
          nDiagBulge = (IVertexInfo)(new vertexInfoClass());
          nVectorA = nAxisX.CrossProduct(nAxisY);
          nDiagBulge.CreateFromCenterAndNormal(m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, pP3, nVectorA);
          pPolygon.AppendNewVertex(pP1, nDiagBulge, false);

          Utils.movePoint(pP1,nAxisY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP5a);
          Utils.movePoint(pP5a,nAxisX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP5a);
          pPolygon.AppendNewVertex(pP5a, nNoBulge, false);
          break;
        case 2:
          Utils.movePoint(pP1,nAxisY,  m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP1);
          nDiagBulge1 = (IVertexInfo)(new vertexInfoClass());
          nVectorB = nAxisY.CrossProduct(nAxisX);
          nDiagBulge1.CreateFromCenterAndNormal(m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, pP3, nVectorB);
          pPolygon.AppendNewVertex(pP1, nDiagBulge1, false);

          Utils.movePoint(pP1,nAxisY, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP6);
          Utils.movePoint(pP6,nAxisX, -m_StiffenerInspector.Stiffeners.dCornerSizeWebStiff, out pP6);
          pPolygon.AppendNewVertex(pP6, nNoBulge, false);
          break;
        case 3: break;
    	}
      // pP2 rises from the outer bottom corner by the crop length. pP4 lies on the top edge at the
      // top width, which closes the outline back toward the origin.
      Utils.movePoint(pP3,nAxisY, m_StiffenerInspector.Stiffeners.dBottomCropWebStiff, out pP2);
      Utils.movePoint(ptWS,nAxisX, -m_StiffenerInspector.Stiffeners.dWidthAtTopWebStiff, out pP4);
      pPolygon.AppendNewVertex(pP3, nNoBulge, false);
      pPolygon.AppendNewVertex(pP2, nNoBulge, false);
      pPolygon.AppendNewVertex(pP4, nNoBulge, false);
      pPolygon.Reinitialize(true);
      // Passed by ref because GetGravityCenter writes the area into it. Only the centroid is used.
      double dArea = 0.0f;
      IPoint3d centroid = pPolygon.GetGravityCenter(ref dArea);
      IPlane nPlane = (IPlane)new planeClass();
      nPlane.CreateFromPointAndNormal(pP3, nAxisY);

      return nPlane.get_DistanceTo(centroid);
    }
    #endregion
    #endregion
    
    #region Properties
    /// <summary>
    /// Beam flange thickness (in millimeters)
    /// </summary>
    public double SecBeamFlangeThickness
    {
      get { return m_dSecBeamFlangeThickness; }
      set { m_dSecBeamFlangeThickness = value; }
    }
    
    /// <summary>
    /// Beam height (in millimeters)
    /// </summary>
    public double SecBeamHeight
    {
      get { return m_dSecBeamHeight; }
      set { m_dSecBeamHeight = value; }
    }
    
    /// <summary>
    /// Flange weld thickness (in millimeters)
    /// </summary>
    public double FlangeWeldThickness
    {
      get { return m_dFlangeWeldThickness; }
      set { m_dFlangeWeldThickness = value; }
    }
       
    /// <summary>
    /// Class in charge of verifying stiffeners appliedin the joint.
    /// </summary>
    public StiffenersStrengthCheck StiffenerInspector
    {
      // Must be assigned before Check, because both checks read its stiffener and haunch data
      // without testing for null.
      get { return m_StiffenerInspector; }
      set { m_StiffenerInspector = value; }
    }

    /// <summary>
    /// Gets and sets the buckling moment of inertia. Only used for column buckling check.
    /// </summary>
    public double BucklingMomentOfInertia
    {
      // Used in the radius of gyration √(I/A) of the buckling check.
      get { return m_dBucklingMomentOfInertia; }
      set { m_dBucklingMomentOfInertia = value; }
    }

    /// <summary>
    /// Gets and sets the haunch height (only used in flange haunch)
    /// </summary>
    public double HaunchHeight
    {
      // Added to the beam height in the lever arm between top and bottom stiffeners. hf reads
      // haunch heights from the inspector instead.
      get { return m_dHaunchHeight; }
      set { m_dHaunchHeight = value; }
    }

    /// <summary>
    /// Load direction
    /// </summary>
    public eLoadDirection LoadDirection
    {
      // Selects web or flange slenderness, the stiffener angles in CalculateNST, and n1 and dt for
      // web stiffeners.
      set { m_LoadDirection = value; }
      get { return m_LoadDirection; }
    }

    /// <summary>
    /// Half of the full width of Morris stiffeners at bottom plate, only in major axis.
    /// </summary>
    public double HalfOfStiffWidth
    {
      // Used as H + 2·value for the web stiffener lever arm in joints that are not base plates.
      set { m_dHalfOfStiffWidth = value; }
      get { return m_dHalfOfStiffWidth; }
    }

    /// <summary>
    /// Get and set the header plate data
    /// </summary>
    public PlateData PlateData
    {
      // A nonzero L can shorten hf, and Thick is added to the effective compressed web width.
      get { return m_PlateData; }
      set { m_PlateData = value; }
    }
    
    /// <summary>
    /// Makes the main custum sheared height higher in order to allow the distance 
    /// between the edges of the baseplate and the custum well sheared.
    /// </summary>
    public double MainCustumHeight
    {
      // Write-only. It is read only for BasePlateCut, to cap the slenderness value in the shear
      // applicability check.
      set { m_dMainCustumHeight = value; }
    }

    /// <summary>
    /// Distance between centerlines of diagonal stiffeners on major axis 
    /// </summary>
    public double CenterlinesStiffenersDist
    {
      // Write-only. It is used as the web stiffener lever arm for BasePlateCut.
      set { m_dCenterlinesStiffenersDist = value; }
    }
    #endregion
  }
}
