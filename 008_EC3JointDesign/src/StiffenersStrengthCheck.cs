/*
 * Checks the extra stiffening of a joint (top and bottom, diagonal, Morris, intermediate and
 * rafter stiffeners, and web doubler plates) and writes every step into a JointDesignReport. The
 * caller builds the object with the report, units, design system and column material, fills
 * Stiffeners and the force properties, then calls Check. Check runs each enabled kind in a fixed
 * order. Each part takes the force left over after the column's own resistance, compares it with
 * the stiffener resistance, stores that resistance in an m_ field and then calls
 * CheckWeld4Stiffeners for the welds. The CheckState of every comparison is ORed into the returned
 * value.
 */
using System;
using DotNetRoots.DatabaseAccess;
using AstDocReport;
using DotNetRoots.Utilities;


namespace EC3JointDesign
{
    internal partial class StiffenersStrengthCheck
    {
        /// <summary>
        /// Haunch input structure
        /// </summary>
        public struct HaunchData
        {
            public bool bTopHaunch;
            public bool bBottomHaunch;
            public double dBottomHaunchHeight;
            public double dBottomHaunchLength;
            public double dBottomHaunchFlange;
            public double dTopHaunchHeight;
            public double dTopHaunchLength;
            public double dTopHaunchFlange;
        }
        /// <summary>
        /// Stiffeners input structure
        /// </summary>
        public struct StiffenersData
        {
            /// <summary>
            /// Enables the top stiffener part; CheckTopAndBottomStiffeners also runs when only
            /// bBottomStiffeners is set.
            /// </summary>
            public bool bTopStiffeners;
            /// <summary>
            /// A full top stiffener deducts dCornerSize at both ends when the weld length is
            /// computed; otherwise once.
            /// </summary>
            public bool bFullTopStiffener;
            public double dLengthTop;
            public double dThicknessTop;
            public bool bBottomStiffeners;
            public bool bFullBottomStiffener;
            public double dLengthBottom;
            public double dThicknessBottom;
            /// <summary>
            /// Weld thickness for top and bottom stiffeners. The weld check requires at least 3.0
            /// and uses max(30, this) as the minimum weld length.
            /// </summary>
            public double dWeldThickness;
            /// <summary>
            /// Doubled in the weld resistance, 2·nNoSeams·strength·thickness·length.
            /// </summary>
            public int nNoSeams;                                // Number of stiffener weld seams from top and bottom stiffeners

            /// <summary>
            /// Runs CheckIntermediateStiffeners, which uses the _interm row forces rather than the
            /// row 1 and 2 forces.
            /// </summary>
            public bool bIntermStiffener;
            public double dLengthInterm;
            public double dThicknessInterm;
            /// <summary>
            /// 0 uses only the second row for the intermediate stiffener. Any other value selects
            /// the two-row max formula.
            /// </summary>
            public int nIntermStiffIndex;                       // Index of bolt rawthat intermediate stiffener bellow
            /// <summary>
            /// Checked against 3.0 and multiplied into the intermediate weld resistance.
            /// </summary>
            public double dWeldThicknessInterm;
            public int nNoSeamsInterm;                          // Number of stiffener weld seams from intermediate stiffener

            public bool bDiagStiffeners;
            public bool bFullDiagStiffener;
            /// <summary>
            /// Chooses whether the diagonal runs its tension part or its compression part; exactly
            /// one of them runs, then the shear check.
            /// </summary>
            public bool bTensionDiagStiffener;
            public double dThicknessDiag;
            public double dLengthDiag;
            public double dWeldThicknessDiag;

            /// <summary>
            /// Corner crop deducted in the diagonal's area, slenderness and shear length. The
            /// diagonal weld length instead deducts the general dCornerSize.
            /// </summary>
            public double dCornerSizeDiag;
            public int nNoSeamsDiag;                            // Number of stiffener weld seams from diagonal stiffener
            /// <summary>
            /// Passed to Math.Cos, so it is an angle in radians. Its cosine scales the diagonal's
            /// shear resistance.
            /// </summary>
            public double dAlphaDiag;

            public bool bMorrisStiffeners;
            /// <summary>
            /// When false, CheckMorrisStiffeners skips its tension part and passes zero tension to
            /// the weld check.
            /// </summary>
            public bool bTensionMorrisStiffener;
            public double dThicknessMorris;
            public double dLengthMorris;
            public double dWeldThicknessMorris;
            public double dCornerSizeMorris;
            /// <summary>
            /// Used in the Morris tension area and, less one crop, in the Morris weld length.
            /// </summary>
            public double dWidthMorris;
            public int nNoSeamsMorris;                          // Number of stiffener weld seams from Morris stiffener
            public double dAlphaMorris;
            /// <summary>
            /// Here 0 is the single-row case, the same as for nIntermStiffIndex.
            /// </summary>
            public int nMorrisStiffIndex;

            public bool bRaftStiff;
            public bool bFullRaftStiff;
            /// <summary>
            /// Written by CheckRafterStiffeners with the direction it found, not read as input. It
            /// only selects tension or compression wording in the rafter weld check.
            /// </summary>
            public bool bTensionRaftStiff;
            public double dThicknessRaftStiff;
            public double dWidthRaftStiff;
            /// <summary>
            /// Full rafter stiffeners deduct dCornerSize twice from this length in the slenderness
            /// and weld length; partial ones deduct it once.
            /// </summary>
            public double dLengthRafterStiff;
            public double dWeldThicknessRaftStiff;
            public int nNoSeamsRaftStiff;                       // Number of stiffener weld seams from raft stiffener
            
            public bool bWebPlates;
            /// <summary>
            /// Read only by twc_WebDoublerInfluence, where it switches from grade-based to
            /// count-based factors.
            /// </summary>
            public bool bButtWeldWebPl;
            public int nNoSeamsWebPl;                           // Number of stiffener weld seams from web stiffener
            /// <summary>
            /// Multiplies both the plates' shear resistance and their weld resistance, where it
            /// replaces the factor 2 the other kinds use.
            /// </summary>
            public int nNoWebPl;
            public double dWeldThicknessWebPl;
            public double dLengthWebPl;
            public double dWidthWebPl;
            public double dThicknessWebPl;

            public bool bMiddleStiff;                           // middle stiff
            public int nNoMiddleStiff;                          // number of middle stiffeners
            public double dThickMiddleStiff;                    // thickness
            public double dWidthMiddleStiff;                    // width

            public bool bWebStiff;                              // web stiff (on top of them)
            public int nNoWebStiff;                             // number of web stiffeners
            public double dThickWebStiff;                       // thickness
            public double dWidthWebStiff;                       // width
            public double dWidthAtTopWebStiff;                  // width at the top of web stiffeners
            public double dHeightWebStiff;                      // height measured from the inner side of beam flange
            public double dBottomCropWebStiff;                  // height of crop from below
            public int nCornerFinishWebStiff;                   // 0 - unfinished, 1 - semicircular, 2 - rectangular
            public double dCornerSizeWebStiff;                  // size of the corner crop at the bottom

            
            public int nLayout;                                 // Layout type of stiffeners : 0 - Cranked, 1 - 3corners
            /// <summary>
            /// The constructor sets this to true. When false, only bolt row 1 loads the top
            /// stiffener, with no doubling, and the diagonal tension subtracts the full m_dFtStRd
            /// per row instead of half of it inside a doubled excess.
            /// </summary>
            public bool bTopOuterBolts;
            /// <summary>
            /// Corner crop subtracted from widths and lengths of the top, bottom, intermediate and
            /// rafter stiffeners, and from the diagonal weld length.
            /// </summary>
            public double dCornerSize;
            /// <summary>
            /// Stiffener width used by the top, bottom, intermediate and diagonal areas.
            /// </summary>
            public double dWidth;

            /// <summary>
            /// Steel of every stiffener. It gives Fy and E for the resistances, and Fu and the name
            /// for the weld strength. The constructor sets S235.
            /// </summary>
            public Material mMaterial;
        }
        // Input data
        public HaunchData Haunch;
        /// <summary>
        /// Public struct field. Callers must assign members through the field itself, such as
        /// Stiffeners.dWidth = ..., because members set on a copy never reach the checks.
        /// CheckRafterStiffeners also writes bTensionRaftStiff back into it.
        /// </summary>
        public StiffenersData Stiffeners;

        // definitions of Local general routines data
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Receives all chapters, paragraphs and inequalities. It is assigned only by the
        /// five-argument constructor, so Check needs that constructor.
        /// </summary>
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;

        private EC3Joints m_EC3Joint;

        private UnitsManager m_UM;
        /// <summary>
        /// The weld strength uses the lower Fu of this material and the stiffener material.
        /// </summary>
        private Material m_ColumnMaterial;

        // Local parameters 
        private const double TOLERANCE = 1e-06;
        /// <summary>
        /// Partial factor for every plate resistance here. It is fetched once in the constructor,
        /// so later changes to the shared factors are not seen.
        /// </summary>
        private double m_dGammaM0;
        /// <summary>
        /// Partial factor in the fillet weld strength Fu/(√3·beta·gammaMw).
        /// </summary>
        private double m_dGammaMw;
        // True only while CheckIntermediateStiffeners runs its weld check.
        private bool m_bIntermWeldCheck;

        // Strength check results
        private double m_dFt1Ed;
        /// <summary>
        /// Each Ed and WcRd pair is used as Ed − WcRd, the part of a bolt row's force the stiffener
        /// must carry. Rows 1 and 2 feed the top stiffener and the diagonal tension, the Fti values
        /// feed the Morris stiffener, and the _interm values feed the intermediate stiffener. All
        /// are set by the caller before Check.
        /// </summary>
        private double m_dFt2Ed;
        private double m_dFti1Ed;
        private double m_dFti2Ed;
        private double m_dFti1Ed_interm;
        private double m_dFti2Ed_interm;
        private double m_dFt12Ed;

        private double m_dFt1WcRd;
        private double m_dFt2WcRd;
        private double m_dFti1WcRd;
        private double m_dFti2WcRd;
        private double m_dFti1WcRd_interm;
        private double m_dFti2WcRd_interm;
        private double m_dFt12WcRd;

        // Compression check of web
        private double m_dFcWcEd;
        /// <summary>
        /// FcWcEd − FcWcRd is the compression left for the bottom stiffener. After m_dFcStRd is
        /// also subtracted, the rest goes to a compression diagonal.
        /// </summary>
        private double m_dFcWcRd;
        /// <summary>
        /// VWpEd − VWpRd is the panel shear excess used by the diagonal, Morris and web plate
        /// checks. CheckWeld4Stiffeners recomputes it for the diagonal and Morris weld force.
        /// </summary>
        private double m_dVWpEd;
        private double m_dVWpRd;

        /// <summary>
        /// Rafter inputs: the tension pair is tried first, and the compression pair only when
        /// tension does not govern.
        /// </summary>
        private double m_dFtWbEd;
        private double m_dFtWbRd;
        private double m_dFcWbEd;
        private double m_dFcWbRd;

        // Stiffeners strength check results
        private double m_dFtStRd;
        /// <summary>
        /// m_dFtStRd and m_dFcStRd are set by CheckTopAndBottomStiffeners, with m_dFcStRd zeroed
        /// when its bottom part finds no compression excess. CheckDiagonalStiffeners subtracts
        /// them, which is why Check runs the top and bottom part first.
        /// </summary>
        private double m_dFcStRd;
        private double m_dFtDiagStRd;
        private double m_dFcDiagStRd;
        private double m_dVwpDiagStRd;
        private double m_dFtMorrisStRd;
        private double m_dFtIntermStRd;
        private double m_dVwpMorrisStRd;
        private double m_dVwbPlRd;
        private double m_dFtRaftStRd;
        private double m_dFcRaftStRd;

        #region Constructor
        public StiffenersStrengthCheck()
        {
        }
        /// <summary>
        /// Sets the defaults the checks rely on: S235 stiffener material, bTopOuterBolts true, and
        /// both partial factors from the shared calculation instance. Stiffeners and Haunch are
        /// replaced with fresh structs, so input values must be assigned after construction.
        /// </summary>
        public StiffenersStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, Material _ColumnMaterial)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_UM = UM;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_DesignSystem = _DesignSystem;

            Stiffeners = new StiffenersData();
            Stiffeners.mMaterial = new Material("S235");
            
            m_ColumnMaterial = _ColumnMaterial;

            Stiffeners.bTopOuterBolts = true;

            Haunch = new HaunchData();

            m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            m_dGammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");

            m_dFtStRd = 0.0;
        }
        #endregion
        /// <summary>
        /// Runs the enabled parts in this order; the diagonal must follow the top and bottom part,
        /// whose stored resistances it subtracts. Each part's state is ORed into rv, so flags set
        /// by any part remain set.
        /// </summary>
        public CheckState Check()
        {
            CheckState rv = CheckState.kOK;
            if (Stiffeners.bTopStiffeners == true || Stiffeners.bBottomStiffeners == true)
                rv |= CheckTopAndBottomStiffeners();
            if (Stiffeners.bDiagStiffeners == true)
                rv |= CheckDiagonalStiffeners();
            if (Stiffeners.bWebPlates == true)
                rv |= CheckWebPlates();
            if (Stiffeners.bMorrisStiffeners == true)
                rv |= CheckMorrisStiffeners();
            if (Stiffeners.bIntermStiffener == true)
                rv |= CheckIntermediateStiffeners();
            if (Stiffeners.bRaftStiff == true)
                rv |= CheckRafterStiffeners();
            return rv;
        }
        /// <summary>
        /// Formatter built from the units manager in the constructor, used for every paragraph that
        /// shows numbers.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }
        private CheckState CheckTopAndBottomStiffeners()
        {
            CheckState rv = CheckState.kOK;
            if (Stiffeners.bTopStiffeners == true)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_TensionStiff"]);
                m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

                // Example: Ft1Ed 300, Ft1WcRd 200, Ft2Ed 250 and Ft2WcRd 220 give max(200, 60) =
                // 200. Without outer bolts only row 1 counts, undoubled, which gives 100.
                double dF_TensionStEd = Math.Max(2 * (m_dFt1Ed - m_dFt1WcRd), 2 * (m_dFt2Ed - m_dFt2WcRd));
                if (Stiffeners.bTopOuterBolts == false)
                    dF_TensionStEd = m_dFt1Ed - m_dFt1WcRd;
                // m_dFtStRd is kept even when the demand is not positive, unlike the bottom
                // resistance, and the diagonal tension part subtracts it either way.
                double dA_ef = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessTop;
                m_dFtStRd = dA_ef * Stiffeners.mMaterial.Fy / m_dGammaM0;
                m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula"]);
                if (Stiffeners.bTopOuterBolts == true)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
                        m_dFt1Ed, m_dFt1WcRd, m_dFt2Ed, m_dFt2WcRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula_Extended2"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
                        m_dFt1Ed, m_dFt1WcRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                }
                // A demand that is not positive prints the values without a verdict and marks the
                // check not necessary, adding no state.
                if (dF_TensionStEd > 0.0)
                    rv |= m_Report.Inequality("Inequality_Force", dF_TensionStEd, m_dFtStRd);
                else
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dF_TensionStEd, m_dFtStRd), ParagraphStatus.kMath);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula0"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.kSatisfactory);
                    m_Report.AddParagraph("");
                }
                // bSkipCondition true makes the weld section appear even for a demand that is not
                // positive; a negative demand is then again shown as not necessary.
                rv |= CheckWeld4Stiffeners(true, false, false, false, true, dF_TensionStEd, 0.0);
            }
            else
                m_dFtStRd = 0.0;

            if (Stiffeners.bBottomStiffeners == true)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_CompressionStiff"]);
                m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);
                // Same effective area and rho rule as the FcStRd property. Example: rho 0.8, area
                // 2·80·12 = 1920, Fy 235 and gammaM0 1.0 give 0.8·1920·235 = 360,960.
                double dAeff = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessBottom;

                // EC3-1-5に準拠して、shear lag效果を考慮する
                double dLamda_P = 0.0;
                if (Stiffeners.bFullBottomStiffener == true)
                {
                    dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSize) * (Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
                }
                else
                {
                    dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSize) * (Stiffeners.dLengthBottom - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
                }

                // rho stays 1 unless the slenderness exceeds 0.72; a slenderness of 1.0 gives 0.8.
                double dRho = 1.0;
                if (dLamda_P > 0.72)
                {
                    dRho = (dLamda_P - 0.2) / (dLamda_P * dLamda_P);
                }

                m_dFcStRd = dRho * dAeff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                // The compression the column web cannot take. When this is not positive, m_dFcStRd
                // is set to zero, so a later compression diagonal takes the whole web excess.
                double dF_CompressionStEd = m_dFcWcEd - m_dFcWcRd;
                if (dF_CompressionStEd > 0.0)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Formula_Vals"],
                        m_dFcWcEd, m_dFcWcRd, dRho, dAeff, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dF_CompressionStEd, m_dFcStRd);
                }
                else
                {
                    m_dFcStRd = 0.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }
                // All flags are false and m_bIntermWeldCheck is false at this point, which routes
                // the call to the compression (bottom) branch of the weld check. A demand that is
                // not positive prints only not necessary there.
                rv |= CheckWeld4Stiffeners(false, false, false, false, false, dF_CompressionStEd, 0.0);
            }
            else
                m_dFcStRd = 0.0;
            return rv;
        }
        private CheckState CheckRafterStiffeners()
        {

            // Rafter stiffeners are checked in tension when that governs, otherwise in
            // compression. The direction found is stored in Stiffeners.bTensionRaftStiff for the
            // weld wording.
            CheckState rv = CheckState.kOK;
            m_Report.AddChapter(Prompts.Instance["JCheck_RaftStiff"]);
            m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);
            double dF_RaftStEd = 0.0;
            bool bRaftStiffTension = true;
            // Tension governs when the web tension excess exceeds TOLERANCE and at least one of
            // the two forces is above it.
            if (m_dFtWbEd - m_dFtWbRd > TOLERANCE)
            {
                if (m_dFtWbEd > TOLERANCE || m_dFtWbRd > TOLERANCE)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_FormulaExtended"]);
                    double Aeff_raft = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RaftStiff_Tension_FormulaExtended_Vals"],
                        m_dFtWbEd, m_dFtWbRd, Aeff_raft, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    m_dFtRaftStRd = Aeff_raft * Stiffeners.mMaterial.Fy / m_dGammaM0;
                    // The excess tension becomes the force passed to the weld check.
                    dF_RaftStEd = m_dFtWbEd - m_dFtWbRd;
                    rv |= m_Report.Inequality("Inequality_Force", dF_RaftStEd, m_dFtRaftStRd);
                }
                else
                {
                    bRaftStiffTension = false;
                }
            }
            else
            {
                if (m_dFtWbEd > TOLERANCE || m_dFtWbRd > TOLERANCE)
                {
                    bRaftStiffTension = false;
                    m_dFtRaftStRd = 0.0;
                    m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }
                else
                {
                    bRaftStiffTension = false;
                }
            }
            // Compression is examined only when tension did not govern. If neither governs,
            // dF_RaftStEd stays zero and the weld check prints only not necessary.
            if (bRaftStiffTension == false)
            {
                #region Compression part											
                if (m_dFcWbEd - m_dFcWbRd > TOLERANCE)
                {
                    if (m_dFcWbEd > TOLERANCE || m_dFcWbRd > TOLERANCE)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Formula"]);
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_FormulaExtended"]);

                        double Aeff_raft = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;
                        double dLamda_P = 0.0;
                        if (Stiffeners.bFullRaftStiff == true)
                        {
                            // Same slenderness form as the bottom stiffener, using the rafter
                            // width, thickness and length.
                            dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * (Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
                        }
                        else
                        {
                            dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * (Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
                        }

                        double dRho = 1.0;
                        if (dLamda_P > 0.72)
                        {
                            dRho = (dLamda_P - 0.2) / (dLamda_P * dLamda_P);
                        }
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RaftStiff_Compression_FormulaExtended_Vals"],
                            m_dFcWbEd, m_dFcWbRd, dRho, Aeff_raft, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);

                        m_dFcRaftStRd = dRho * Aeff_raft * Stiffeners.mMaterial.Fy / m_dGammaM0;
                        // The excess compression becomes the force passed to the weld check.
                        dF_RaftStEd = m_dFcWbEd - m_dFcWbRd;

                        rv |= m_Report.Inequality("Inequality_Force", dF_RaftStEd, m_dFcRaftStRd);
                    }
                    else
                    {
                        m_dFtRaftStRd = 0.0;

                        m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
                        m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                    }
                }
                else
                {
                    m_dFtRaftStRd = 0.0;
                    m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }
                #endregion
            }
            // Must be written before the weld call, which reads it to choose tension or
            // compression wording.
            Stiffeners.bTensionRaftStiff = bRaftStiffTension;
            rv |= CheckWeld4Stiffeners(false, false, false, true, false, dF_RaftStEd, 0.0);
            return rv;
        }
        private CheckState CheckIntermediateStiffeners()
        {
            CheckState rv = CheckState.kOK;
            if (Stiffeners.bIntermStiffener == true)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_IntermStiff"]);
                m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

                // Example with a nonzero index: Fti1Ed_interm 180, Fti1WcRd_interm 120,
                // Fti2Ed_interm 150 and Fti2WcRd_interm 140 give max(120, 20) = 120. With index 0
                // the demand is 150 − 140 = 10.
                double dF_TensionStEd = 0.0;
                // Any non-zero index takes the doubled maximum over both intermediate rows. Index 0
                // uses the second row alone, undoubled.
                if (Stiffeners.nIntermStiffIndex != 0)
                    dF_TensionStEd = Math.Max(2 * (m_dFti1Ed_interm - m_dFti1WcRd_interm), 2 * (m_dFti2Ed_interm - m_dFti2WcRd_interm));
                else
                    dF_TensionStEd = m_dFti2Ed_interm - m_dFti2WcRd_interm;
                // The resistance uses dThicknessInterm and the general dWidth and dCornerSize, and
                // is set to zero below when there is no demand.
                double dA_ef = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessInterm;
                m_dFtIntermStRd = dA_ef * Stiffeners.mMaterial.Fy / m_dGammaM0;//checked;
                if (dF_TensionStEd > 0.0)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiffVer_Formula"]);
                    if (Stiffeners.nIntermStiffIndex != 0)
                    {
                        // The report labels the rows nIntermStiffIndex and nIntermStiffIndex + 1,
                        // so index 2 prints rows 2 and 3, while index 0 prints row 1 only.
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IntermStiffVer_Formula_Extended1"],
                            (Stiffeners.nIntermStiffIndex), Stiffeners.nIntermStiffIndex, (Stiffeners.nIntermStiffIndex + 1), (Stiffeners.nIntermStiffIndex + 1)), ParagraphStatus.kMath);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
                            m_dFti1Ed_interm, m_dFti1WcRd_interm, m_dFti2Ed_interm, m_dFti2WcRd_interm, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    }
                    else
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_IntermStiffVer_Formula_Extended2"],
                            (Stiffeners.nIntermStiffIndex + 1), (Stiffeners.nIntermStiffIndex + 1)), ParagraphStatus.kMath);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
                            m_dFti2Ed_interm, m_dFti2WcRd_interm, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    }
                    rv |= m_Report.Inequality("Inequality_Force", dF_TensionStEd, m_dFtIntermStRd);
                }
                else
                {
                    m_dFtIntermStRd = 0.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }

                // Only this call raises the flag, so CheckWeld4Stiffeners treats it as the
                // intermediate case. The flag is cleared straight after, so the bottom and rafter
                // calls, which also pass false for the tension, diagonal and web flags, are not
                // taken for it.
                m_bIntermWeldCheck = true;
                rv |= CheckWeld4Stiffeners(false, false, false, false, false, dF_TensionStEd, 0.0);
                m_bIntermWeldCheck = false;

            }
            else
                m_dFtIntermStRd = 0.0;
            return rv;
        }
        /// <summary>
        /// The tension diagonal takes only what the top stiffener leaves over. The compression
        /// diagonal takes what the column web and bottom stiffener leave over. Shear is always
        /// checked afterwards. The weld check's result flag is included here.
        /// </summary>
        private CheckState CheckDiagonalStiffeners()
        {
            // The tension part uses m_dFtStRd and the compression part uses m_dFcStRd, both left
            // by CheckTopAndBottomStiffeners, so this must run after it.
            CheckState rv = CheckState.kOK;
            m_Report.AddChapter(Prompts.Instance["JCheck_DiagStiff"]);
            m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

            double dF_TensionStEd = 0.0;
            double dF_CompressionStEd = 0.0;
            if (Stiffeners.bTensionDiagStiffener == true)
            {
                #region Tension part
                m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
                // Uses dCornerSizeDiag with the general dWidth, matching FtDiagStRd.
                double dA_ef = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
                m_dFtDiagStRd = dA_ef * Stiffeners.mMaterial.Fy / m_dGammaM0;
                double dNullCheckTopStiffeners = 0.0;
                double dNullCheckTopStiffeners2 = 0.0;
                if (Stiffeners.bTopOuterBolts == true)
                {
                    // With outer bolts each row gives 2·(Ft − FtWcRd − FtStRd/2) = 2·(Ft − FtWcRd)
                    // − FtStRd; for 300, 200 and 150 that is 50. Without outer bolts the full
                    // FtStRd is subtracted per row: 300 − 200 − 150 = −50, which needs no check.
                    dNullCheckTopStiffeners = 2 * (m_dFt1Ed - m_dFt1WcRd - m_dFtStRd / 2);
                    dNullCheckTopStiffeners2 = 2 * (m_dFt2Ed - m_dFt2WcRd - m_dFtStRd / 2);
                }
                else
                {
                    dNullCheckTopStiffeners = (m_dFt1Ed - m_dFt1WcRd - m_dFtStRd);
                    dNullCheckTopStiffeners2 = (m_dFt2Ed - m_dFt2WcRd - m_dFtStRd);
                }
                dF_TensionStEd = Math.Max(dNullCheckTopStiffeners, dNullCheckTopStiffeners2);
                if (Math.Max(dNullCheckTopStiffeners, dNullCheckTopStiffeners2) > 0.0) //checked
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Tension_Formula"]);
                    if (Stiffeners.bTopOuterBolts == true)
                    {
                        string sTemp = Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension"]
                                     + Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension2"];
                        m_Report.AddParagraph(sTemp);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Tension_Formula_Vals"],
                            m_dFt1Ed, m_dFt1WcRd, m_dFtStRd, m_dFt2Ed, m_dFt2WcRd, m_dFtStRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    }
                    else
                    {

                        string sTemp = Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension3"]
                                     + Prompts.Instance["JCheck_DiagStiff_Tension_Formula_ExtendedTension2"];
                        m_Report.AddParagraph(sTemp);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Tension_Formula_Vals2"],
                            m_dFt1Ed, m_dFt1WcRd, m_dFtStRd, m_dFt2Ed, m_dFt2WcRd, m_dFtStRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);

                    }

                    rv |= m_Report.Inequality("Inequality_Force", Math.Max(dNullCheckTopStiffeners, dNullCheckTopStiffeners2), m_dFtDiagStRd);
                }
                else
                {
                    // Both the demand passed to the weld check and the stored resistance are
                    // cleared, so the weld check can only be entered through the shear excess.
                    dF_TensionStEd = 0.0;
                    m_dFtDiagStRd = 0.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }
                #endregion
            }
            else
            {
                #region Compression part
                m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Compression"]);
                // Example: FcWcEd 500, FcWcRd 300 and m_dFcStRd 150 leave 50 for the diagonal.
                dF_CompressionStEd = m_dFcWcEd - m_dFcWcRd - m_dFcStRd;
                m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_FormulaExtended"]);
                // The area and the slenderness below both use dCornerSizeDiag, matching
                // FcDiagStRd.
                double Aeff = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
                // EC3-1-5に準拠して、shear lag效果を考慮する
                double dLamda_P = 0.0;
                if (Stiffeners.bFullDiagStiffener == true)
                {
                    dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
                }
                else
                {
                    dLamda_P = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
                }

                double dRho = 1.0;
                if (dLamda_P > 0.72)
                {
                    dRho = (dLamda_P - 0.2) / (Math.Pow(dLamda_P, 2));
                }
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Compression_FormulaExtended_Vals"],
                    m_dFcWcEd, m_dFcWcRd, m_dFcStRd, dRho, Aeff, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);

                // Stored even when the demand is not positive, the same value FcDiagStRd gives.
                m_dFcDiagStRd = dRho * Aeff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                if (dF_CompressionStEd > 0.0)
                    rv |= m_Report.Inequality("Inequality_Force", dF_CompressionStEd, m_dFcDiagStRd);
                else
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dF_CompressionStEd, m_dFcDiagStRd), ParagraphStatus.kMath);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Compression_Formula0"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.kSatisfactory);
                    m_Report.AddParagraph("");
                }
                #endregion
            }
            #region Shear Check
            // Runs for tension and compression diagonals alike, with the same panel shear excess
            // as the Morris and web plate checks.
            double dF_ShearEd = (m_dVWpEd - m_dVWpRd);
            m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);
            if (dF_ShearEd > 0.0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Shear_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended"]);
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = 0.0;
                if (Stiffeners.bFullDiagStiffener == true)
                {
                    Avs = (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
                }
                else
                {
                    Avs = (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
                }
                double dAlpha = Math.Cos(Stiffeners.dAlphaDiag);
                m_dVwpDiagStRd = 2 * Avs * Stiffeners.mMaterial.Fy * dAlpha / (Math.Sqrt(3) * m_dGammaM0);
                // The literal 2 is passed so the report shows the factor used in m_dVwpDiagStRd.
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended_Vals"], m_dVWpEd, m_dVWpRd, 2, Avs, Stiffeners.mMaterial.Fy, dAlpha, Math.Sqrt(3), m_dGammaM0), ParagraphStatus.kMath);
                rv |= m_Report.Inequality("Inequality_Force", dF_ShearEd, m_dVwpDiagStRd);
            }
            else
            {
                m_dVwpDiagStRd = 0.0;
                m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
            }
            #endregion

            // Strength check of welds an connecting Stiffeners
            rv |= CheckWeld4Stiffeners(false, true, false, false, false, dF_TensionStEd, dF_CompressionStEd);

            return rv;
        }
        /// <summary>
        /// When bTensionMorrisStiffener is false there is no tension part at all, but the shear
        /// check still runs. The weld check's flag is included.
        /// </summary>
        private CheckState CheckMorrisStiffeners()
        {
            // The tension excess uses the Fti row forces, not the _interm ones, and the shear
            // check always follows.
            CheckState rv = CheckState.kOK;
            m_Report.AddChapter(Prompts.Instance["JCheck_MorrisStiff"]);
            m_Report.AddSection(Prompts.Instance["JCheck_StiffVer"]);

            double dF_TensionStEd = 0.0;
            if (Stiffeners.bTensionMorrisStiffener == true)
            {
                #region Tension part
                m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Tension"]);
                // Non-zero Morris indices use the doubled max over both rows. Index 0 uses row 2
                // alone, undoubled; this is the same as the intermediate stiffener rule.
                dF_TensionStEd = Math.Max(2 * (m_dFti1Ed - m_dFti1WcRd), 2 * (m_dFti2Ed - m_dFti2WcRd));
                // With index 0, the result for row 2 alone replaces the doubled maximum computed
                // just above.
                if (Stiffeners.nMorrisStiffIndex == 0)
                    dF_TensionStEd = m_dFti2Ed - m_dFti2WcRd;

                // This area uses dWidthMorris, while the MorrisStiffeners tension property uses
                // dWidth.
                double dA_ef = 2 * (Stiffeners.dWidthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
                m_dFtMorrisStRd = dA_ef * Stiffeners.mMaterial.Fy / m_dGammaM0;//checked;
                // The threshold here is TOLERANCE rather than zero, so a tiny positive excess
                // counts as none.
                if (dF_TensionStEd > TOLERANCE)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiffVer_Formula"]);
                    if (Stiffeners.nMorrisStiffIndex != 0)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_MorrisStiffVer_Formula_Extended"],
                            (Stiffeners.nMorrisStiffIndex), Stiffeners.nMorrisStiffIndex, (Stiffeners.nMorrisStiffIndex + 1), (Stiffeners.nMorrisStiffIndex + 1)), ParagraphStatus.kMath);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals"],
                            m_dFti1Ed, m_dFti1WcRd, m_dFti2Ed, m_dFti2WcRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    }
                    else
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_MorrisStiffVer_Formula_Extended2"],
                            (Stiffeners.nMorrisStiffIndex + 1), (Stiffeners.nMorrisStiffIndex + 1)), ParagraphStatus.kMath);
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiffVer_Formula_Vals2"],
                            m_dFti2Ed, m_dFti2WcRd, dA_ef, Stiffeners.mMaterial.Fy, m_dGammaM0), ParagraphStatus.kMath);
                    }
                    rv |= m_Report.Inequality("Inequality_Force", dF_TensionStEd, m_dFtMorrisStRd);
                }
                else
                {
                    m_dFtMorrisStRd = 0.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
                }
                #endregion
            }

            #region Shear Check
            // Example: VWpEd 900 and VWpRd 700 leave 200 of shear for the two Morris stiffeners.
            double dF_ShearEd = (m_dVWpEd - m_dVWpRd);
            m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);
            if (dF_ShearEd > 0.0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Shear_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Shear_Formula_Extended"]);//checked
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = (Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
                // Unlike the diagonal, dLengthMorris always loses exactly one corner crop.
                double dAlpha = Math.Cos(Stiffeners.dAlphaMorris);
                m_dVwpMorrisStRd = 2 * Avs * Stiffeners.mMaterial.Fy * dAlpha / (Math.Sqrt(3) * m_dGammaM0);//checked
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DiagStiff_Shear_Formula_Extended_Vals"], m_dVWpEd, m_dVWpRd, 2, Avs, Stiffeners.mMaterial.Fy, dAlpha, Math.Sqrt(3), m_dGammaM0), ParagraphStatus.kMath);
                rv |= m_Report.Inequality("Inequality_Force", dF_ShearEd, m_dVwpMorrisStRd);
            }
            else
            {
                m_dVwpMorrisStRd = 0.0;
                m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
            }
            #endregion

            // Strength check of welds an connecting Stiffeners
            rv |= CheckWeld4Stiffeners(false, true, false, false, false, dF_TensionStEd, 0.0);

            return rv;
        }
        /// <summary>
        /// Doubler plates carry the panel shear beyond VWpRd. The excess is also passed on as the
        /// weld force. The weld flag is included.
        /// </summary>
        private CheckState CheckWebPlates()
        {
            // Unlike the stiffeners, doubler plates get only a shear check; the section titles
            // differ so the weld section can say web plates.
            CheckState rv = CheckState.kOK;
            m_Report.AddChapter(Prompts.Instance["JCheck_WebPlates"]);
            m_Report.AddSection(Prompts.Instance["JCheck_WebPlates_Verification"]);
            m_Report.AddSubSection(Prompts.Instance["JCheck_DiagStiff_Shear"]);

            // The whole panel shear excess goes to the plates. The weld check also takes it as its
            // force, with bWebPlates selecting the plate branch.
            double dF_ShearEd = m_dVWpEd - m_dVWpRd;

            if (dF_ShearEd > 0.0)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Shear"]);
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = Stiffeners.dWidthWebPl * Stiffeners.dThicknessWebPl;
                // Example: 2 plates of 200 by 10, Fy 235 and gammaM0 1.0 give about 542,700, the
                // same as the VwbPlRd property.
                m_dVwbPlRd = Stiffeners.nNoWebPl * Stiffeners.mMaterial.Fy * Avs / (Math.Sqrt(3) * m_dGammaM0);

                m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Shear_Formula"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_WebPlates_Shear_Formula_Vals"], m_dVWpEd, m_dVWpRd, Stiffeners.nNoWebPl,
                    Stiffeners.mMaterial.Fy, Avs, m_dGammaM0, Math.Sqrt(3)), ParagraphStatus.kMath);
                rv |= m_Report.Inequality("Inequality_Force", dF_ShearEd, m_dVwbPlRd);
            }
            else
            {
                m_dVwbPlRd = 0.0;
                m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);
            }

            // Strength check of welds an connecting Stiffeners
            rv |= CheckWeld4Stiffeners(false, false, true, false, false, dF_ShearEd, 0.0);

            return rv;
        }
        /// <summary>
        /// Prints the minimum weld size, minimum length and strength for one stiffener kind and ORs
        /// the failures. Flag priority: diagonal (split on bMorrisStiffeners), then intermediate,
        /// web plate, rafter, top/tension, and finally bottom. The intermediate case is inferred
        /// only when the caller passes no tension, diagonal or web flag and the call comes from
        /// CheckIntermediateStiffeners. The bottom and rafter calls are therefore never routed to
        /// the intermediate branch.
        /// </summary>
        private CheckState CheckWeld4Stiffeners(bool bTensionStiffeners, bool bDiagonalStiffeners, bool bWebPlates, bool bRafterStiffeners, bool bSkipCondition, double dF_StEd, double dF_StEd2)
        {
            // Every numbered value below comes from the branch chosen by the flags, so the
            // thickness, length, seam count and force must stay consistent across the four
            // if-chains.
            CheckState rv = CheckState.kOK;

            bool bIntermediateStiffeners = false;
            // The intermediate case has no parameter of its own; the caller flag set by
            // CheckIntermediateStiffeners stands in for it.
            if (bTensionStiffeners == false && bDiagonalStiffeners == false && bWebPlates == false && m_bIntermWeldCheck == true)
                bIntermediateStiffeners = true;
            if (bWebPlates == false)
                m_Report.AddSection(Prompts.Instance["JCheck_Stiffeners_Weld"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_WebPlates_Weld"]);
            // Panel shear excess, recomputed here so the diagonal and Morris branches can fall
            // back to it as the weld force.
            double dF_ShearEd = m_dVWpEd - m_dVWpRd;
            // The weld is checked when the passed demand is positive, when a diagonal or Morris
            // call has tension, compression or shear excess above TOLERANCE, or always when
            // bSkipCondition is set by the top stiffener call.
            if (dF_StEd > 0.0 || (bDiagonalStiffeners == true && Math.Max(Math.Max(dF_StEd, dF_StEd2), dF_ShearEd) > TOLERANCE) || bSkipCondition == true)
            {
                m_Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                // minimum thickness of welding 図7.7, t_w_strength in "0. Context code check part 1.xls"
                m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldThick"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldThick_Formula"]);
                // Weld thickness must be at least 3.0. The branch order (diagonal, Morris,
                // intermediate, web plate, rafter, others) decides which value is checked.
                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThicknessDiag);   // changed dCornerSize ro k=3, EC3-1-1-3 sec 4.2(3)
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThicknessMorris); // changed dCornerSize ro k=3, EC3-1-1-3 sec 4.2(3)
                else if (bIntermediateStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThicknessInterm); // changed dCornerSize ro k=3, EC3-1-1-3 sec 4.2(3)
                else if (bWebPlates == true)
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThicknessWebPl);
                else if (bRafterStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThicknessRaftStiff);
                else
                    rv |= m_Report.Inequality("Inequality_Distance", 3.0, Stiffeners.dWeldThickness);

                // minimum length of welding 図7.7, t_w_strength in "0. Context code check part 1.xls"
                m_Report.AddSubSection(Prompts.Instance["JCheckWeld_MinWeldLength"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckWeld_MinWeldLength_Formula"]);
                // The order of the branches matches the thickness chain above, except that the top
                // stiffener is told apart from the bottom one here by bTensionStiffeners.
                double dLength = 0.0;
                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                {
                    if (Stiffeners.bFullDiagStiffener == true)
                    {
                        // Example: dLengthDiag 400, dCornerSize 20 and a weld of 5 give 400 − 40 −
                        // 10 = 350; the partial stiffener deducts one corner and gives 370.
                        dLength = Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThicknessDiag;
                    }
                    else
                    {
                        dLength = Stiffeners.dLengthDiag - Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThicknessDiag;
                    }
                }
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                {
                    // Morris and intermediate welds run along both length and width, each less one
                    // corner crop.
                    dLength = (Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris) + (Stiffeners.dWidthMorris - Stiffeners.dCornerSizeMorris);
                }
                else if (bIntermediateStiffeners == true)
                {
                    dLength = (Stiffeners.dLengthInterm - Stiffeners.dCornerSize) + (Stiffeners.dWidth - Stiffeners.dCornerSize);
                }
                else if (bWebPlates == true)
                {
                    // Perimeter of one plate, 2·(length + width). The plate count enters later, in
                    // dareaWeld.
                    dLength = 2 * (Stiffeners.dLengthWebPl + Stiffeners.dWidthWebPl);
                }
                else if (bRafterStiffeners == true)
                {
                    if (Stiffeners.bFullRaftStiff == true)
                    {
                        // Full rafter stiffener: the length less two crops plus twice the width
                        // less a crop.
                        dLength = (Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize) + 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize);
                    }
                    else
                    {
                        dLength = (Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize) + (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize);
                    }
                }
                else if (bTensionStiffeners)
                {
                    if (Stiffeners.bFullTopStiffener == true)
                    {
                        // Top stiffener length less the crops and two weld thicknesses at the
                        // ends, with the same example numbers as the diagonal.
                        dLength = Stiffeners.dLengthTop - 2 * Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
                    }
                    else
                    {
                        dLength = Stiffeners.dLengthTop - Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
                    }
                }
                else if (Stiffeners.bFullBottomStiffener == true)
                {
                    dLength = Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
                }
                else // bFullBottomStiffener == false
                {
                    dLength = Stiffeners.dLengthBottom - Stiffeners.dCornerSize - 2 * Stiffeners.dWeldThickness;
                }


                // The minimum length is the larger of 30 and the weld thickness, compared with the
                // dLength just computed.
                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThicknessDiag), dLength);
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThicknessMorris), dLength);
                else if (bIntermediateStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThicknessInterm), dLength);
                else if (bWebPlates == true)
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThicknessWebPl), dLength);
                else if (bRafterStiffeners == true)
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThicknessRaftStiff), dLength);
                else
                    rv |= m_Report.Inequality("Inequality_Distance", Math.Max(30.0, Stiffeners.dWeldThickness), dLength);




                m_Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_Formula"]);
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Weld_Formula"]);
                else if (bIntermediateStiffeners == true)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiff_Weld"]);
                else if (bWebPlates == true)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Weld_Formula"]);
                else if (bRafterStiffeners == true)
                    if (Stiffeners.bTensionRaftStiff == true)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Weld"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Weld"]);
                else if (bTensionStiffeners)
                    m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiff_Weld"]);
                else
                    m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Weld"]);

                // ペーストをするためにで、付合うプレートの中で評定可能強さを高いのを選定して、載荷面積とweldingサイズを計算する
                // 許容応力度設計法基準同計算方法。
                double dOmega = Stiffeners.mMaterial.Fu;
                // Example: a stiffener Fu of 510 and a column Fu of 360 set dOmega to 360 and take
                // beta from the column material. When the stiffener Fu is not higher, both come
                // from the stiffener.
                double dCorrelationFactorBeta = 0.0;
                if (dOmega > m_ColumnMaterial.Fu)
                {
                    dOmega = m_ColumnMaterial.Fu;
                    dCorrelationFactorBeta = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(m_ColumnMaterial.MaterialName);
                }
                else
                    dCorrelationFactorBeta = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(Stiffeners.mMaterial.MaterialName);


                // Example: Fu 360, beta 0.8 and gammaMw 1.25 give 360/(√3·1.0) ≈ 207.8 per unit of
                // weld area.
                double dStiffenersStrength = dOmega / (Math.Sqrt(3) * dCorrelationFactorBeta * m_dGammaMw);
                // Resistance is 2·seams·strength·thickness·length, except for web plates, which
                // use nNoWebPl in place of 2. Example: 2·2·207.8·5·200 ≈ 831,200.
                double dareaWeld = 0.0;
                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                    dareaWeld = 2 * Stiffeners.nNoSeamsDiag * dStiffenersStrength * (Stiffeners.dWeldThicknessDiag) * dLength;
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                    dareaWeld = 2 * Stiffeners.nNoSeamsMorris * dStiffenersStrength * (Stiffeners.dWeldThicknessMorris) * dLength;
                else if (bIntermediateStiffeners == true)
                    dareaWeld = 2 * Stiffeners.nNoSeamsInterm * dStiffenersStrength * (Stiffeners.dWeldThicknessInterm) * dLength;
                else if (bWebPlates == true)
                    dareaWeld = Stiffeners.nNoWebPl * Stiffeners.nNoSeamsWebPl * dStiffenersStrength * Stiffeners.dWeldThicknessWebPl * dLength;
                else if (bRafterStiffeners == true)
                    dareaWeld = 2 * Stiffeners.nNoSeamsRaftStiff * dStiffenersStrength * (Stiffeners.dWeldThicknessRaftStiff) * dLength;
                else
                    dareaWeld = 2 * Stiffeners.nNoSeams * dStiffenersStrength * (Stiffeners.dWeldThickness) * dLength;

                if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == false)
                {
                    if (Stiffeners.bTensionDiagStiffener == false)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_FormulaCompression"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_DiagStiff_Weld_FormulaTension"]);

                    // Example: tension 50, compression 0 and shear excess 30 give min(50, 30) =
                    // 30. With no axial excess the shear excess of 30 is used. With shear at or
                    // below TOLERANCE, the axial value stays.
                    double dFlocal = Math.Max(dF_StEd, dF_StEd2);
                    if (dFlocal < TOLERANCE)
                        dFlocal = dF_ShearEd;
                    if (dF_ShearEd > TOLERANCE)
                        dFlocal = Math.Min(dFlocal, dF_ShearEd);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dFlocal, 2, Stiffeners.nNoSeamsDiag, dStiffenersStrength, Stiffeners.dWeldThicknessDiag, dLength), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dFlocal, dareaWeld);
                }
                else if (bDiagonalStiffeners == true && Stiffeners.bMorrisStiffeners == true)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_MorrisStiff_Weld_FormulaTension"]);

                    // Same choice as for the diagonal, but from the tension alone, since the
                    // Morris call passes no compression.
                    double dFlocal = dF_StEd;
                    if (dF_StEd < TOLERANCE)
                        dFlocal = dF_ShearEd;
                    if (dF_ShearEd > TOLERANCE)
                        dFlocal = Math.Min(dFlocal, dF_ShearEd);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dF_StEd, 2, Stiffeners.nNoSeamsMorris, dStiffenersStrength, Stiffeners.dWeldThicknessMorris, dLength), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dFlocal, dareaWeld);
                }
                else if (bWebPlates == true)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_WebPlates_Weld_Formula_Extended"]);
                    // The plate count is printed where the other branches print 2, matching the
                    // dareaWeld formula.
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dF_StEd, Stiffeners.nNoWebPl, Stiffeners.nNoSeamsWebPl, dStiffenersStrength, Stiffeners.dWeldThicknessWebPl, dLength), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dF_StEd, dareaWeld);
                }
                else if (bIntermediateStiffeners == true)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_IntermStiff_Weld_Formula"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dF_StEd, 2, Stiffeners.nNoSeamsInterm, dStiffenersStrength, Stiffeners.dWeldThicknessInterm, dLength), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dF_StEd, dareaWeld);
                }
                else if (bRafterStiffeners == true)
                {
                    if (Stiffeners.bTensionRaftStiff == true)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Tension_Weld_Formula"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_RaftStiff_Compression_Weld_Formula"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dF_StEd, 2, Stiffeners.nNoSeamsRaftStiff, dStiffenersStrength, Stiffeners.dWeldThicknessRaftStiff, dLength), ParagraphStatus.kMath);
                    rv |= m_Report.Inequality("Inequality_Force", dF_StEd, dareaWeld);
                }
                else
                {
                    if (bTensionStiffeners == true)
                        m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiff_Weld_Formula"]);
                    else
                        m_Report.AddParagraph(Prompts.Instance["JCheck_CompressionStiff_Weld_Formula"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_TensionStiff_Weld_Vals"],
                        dF_StEd, 2, Stiffeners.nNoSeams, dStiffenersStrength, Stiffeners.dWeldThickness, dLength), ParagraphStatus.kMath);
                    // Only the top stiffener call sets bSkipCondition, and its negative demand is
                    // shown without a verdict. A demand of exactly zero still goes through
                    // Inequality.
                    if (bSkipCondition == true && dF_StEd < 0.0)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["Inequality_Force"], dF_StEd, dareaWeld), ParagraphStatus.kMath);
                        m_Report.AddParagraph(Prompts.Instance["JCheck_TensionStiffVer_Formula0"]);
                        m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.kSatisfactory);
                        m_Report.AddParagraph("");
                    }
                    else
                        rv |= m_Report.Inequality("Inequality_Force", dF_StEd, dareaWeld);
                }
            }
            else
                m_Report.AddParagraph(Prompts.Instance["JCheck_NotNecessary"]);

            return rv;
        }

        #region Properties
        /// <summary>
        /// Force inputs for Check. The checks read only these fields, which start at zero, so each
        /// one used must be assigned before Check runs.
        /// </summary>
        public double Ft1Ed
        {
            get { return m_dFt1Ed; }
            set { m_dFt1Ed = value; }
        }
        public double Ft2Ed
        {
            get { return m_dFt2Ed; }
            set { m_dFt2Ed = value; }
        }
        public double Fti1Ed
        {
            get { return m_dFti1Ed; }
            set { m_dFti1Ed = value; }
        }
        public double Fti2Ed
        {
            get { return m_dFti2Ed; }
            set { m_dFti2Ed = value; }
        }
        public double Fti1Ed_interm
        {
            get { return m_dFti1Ed_interm; }
            set { m_dFti1Ed_interm = value; }
        }
        public double Fti2Ed_interm
        {
            get { return m_dFti2Ed_interm; }
            set { m_dFti2Ed_interm = value; }
        }
        public double Ft12Ed
        {
            get { return m_dFt12Ed; }
            set { m_dFt12Ed = value; }
        }
        /// <summary>
        /// Row resistances paired with Ft1Ed and Ft2Ed. Subtracting them gives the row force left
        /// for the top stiffener and diagonal.
        /// </summary>
        public double Ft1WcRd
        {
            get { return m_dFt1WcRd; }
            set { m_dFt1WcRd = value; }
        }
        public double Ft2WcRd
        {
            get { return m_dFt2WcRd; }
            set { m_dFt2WcRd = value; }
        }
        public double Fti1WcRd
        {
            get { return m_dFti1WcRd; }
            set { m_dFti1WcRd = value; }
        }
        public double Fti2WcRd
        {
            get { return m_dFti2WcRd; }
            set { m_dFti2WcRd = value; }
        }
        public double Fti1WcRd_interm
        {
            get { return m_dFti1WcRd_interm; }
            set { m_dFti1WcRd_interm = value; }
        }
        public double Fti2WcRd_interm
        {
            get { return m_dFti2WcRd_interm; }
            set { m_dFti2WcRd_interm = value; }
        }
        public double Ft12WcRd
        {
            get { return m_dFt12WcRd; }
            set { m_dFt12WcRd = value; }
        }
        /// <summary>
        /// FcWcEd and FcWcRd give the compression excess for the bottom stiffener and, less
        /// m_dFcStRd, for a compression diagonal.
        /// </summary>
        public double FcWcEd
        {
            get { return m_dFcWcEd; }
            set { m_dFcWcEd = value; }
        }
        public double FcWcRd
        {
            get { return m_dFcWcRd; }
            set { m_dFcWcRd = value; }
        }
        /// <summary>
        /// VWpEd and VWpRd give the panel shear excess shared by the diagonal, Morris and web plate
        /// checks and their welds.
        /// </summary>
        public double VWpEd
        {
            get { return m_dVWpEd; }
            set { m_dVWpEd = value; }
        }
        public double VWpRd
        {
            get { return m_dVWpRd; }
            set { m_dVWpRd = value; }
        }
        /// <summary>
        /// The four Wb values are read only by CheckRafterStiffeners, tension pair first.
        /// </summary>
        public double FtWbEd
        {
            get { return m_dFtWbEd; }
            set { m_dFtWbEd = value; }
        }
        public double FtWbRd
        {
            get { return m_dFtWbRd; }
            set { m_dFtWbRd = value; }
        }
        public double FcWbEd
        {
            get { return m_dFcWbEd; }
            set { m_dFcWbEd = value; }
        }
        public double FcWbRd
        {
            get { return m_dFcWbRd; }
            set { m_dFcWbRd = value; }
        }
        #endregion
    }
}
