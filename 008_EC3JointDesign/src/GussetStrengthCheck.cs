/*
 * Runs the strength checks on a plate of a bracing joint (gusset, sandwich or tab plate) and
 * writes each step, formula, value and inequality to a joint design report. The constructor
 * captures the bolt pattern, material, thickness and the three partial safety factors. The
 * geometry properties must be set before calling Check, because they all start at zero. Check adds
 * one report section for the check type, then runs the yielding check, and in tension the ultimate
 * and block tearing checks. In compression on a gusset it runs the buckling check instead. Every
 * sub-check's state is OR-combined into the returned CheckState.
 */
using System;
using AstDocReport;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// Represents strength checks for any member in DMs (gusets, sandwich plates and SW tab plates)
    /// </summary>
    class GussetStrengthCheck
    {
        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report; // The report
        private RectangularBoltPattern m_BoltPattern; // The bolt pattern
        private DesignSystem m_DesignSystem;  // The design data
        private EC3Joints m_EC3Joint;   // To read some additional info from the user
        private eCheckType m_CheckType;  // What type of check shall be done
        private Material m_GussetMaterial; // The material of the gusets
        /// <summary>
        /// Multiplies the resistance in the yielding, ultimate and block tearing checks but not in
        /// buckling. The constructor sets it to 1, so a caller that wants another value must assign
        /// it through NumberOfIdenticalConnObjs.
        /// </summary>
        private int m_nNumberOfIdenticalConnObjs; // For elemental cases, the number of identical bracings that you need to consider in your checks; for non-elemental cases (such as vertical bracing cant cleat), this value should be zero
        private double m_dGussetThickness; // The gusset thickness
        private double m_dDistBtwMembers; // For compression buckling, the distance between member center lines
        private double m_dGyrationRadius; // For compression buckling, the gyration radius
        private double m_dBucklingArea; // For comrpession buckling, the cross-sectional area of the gusset  
        private double m_dWeldLength; // The weld length that is used to support the gusset
        /// <summary>
        /// Used as the plate width base in the welded (no-bolt) branches of the yielding and
        /// ultimate checks.
        /// </summary>
        private double m_dBracingHeightAtGusset; // The height of the bracing at the gusset (measured from the gusset side to the edge of the load introduction, i.e. the edge of the chord-to-gusset weld
        private double m_dGammaM0; // For tension and compression yielding
        private double m_dGammaM1; // For compression buckling
        private double m_dGammaM2; // For tension and block tearing
        private double m_dNominalYieldStrength;
        /// <summary>
        /// Top and bottom edge distances are only read in the welded sandwich/tab-plate branches.
        /// There they limit the 30-degree spread of the weld length.
        /// </summary>
        private double m_dTopEdgeDistances;
        private double m_dBottomEdgeDistances;
        /// <summary>
        /// When true, m_dBucklingHeight replaces the computed width in both the yielding and
        /// ultimate checks.
        /// </summary>
        private bool m_bUseCalculatedHeight;
        private double m_dBucklingHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_EC3Joint">EC3 joint object</param>
        /// <param name="_CheckType">The check type</param>
        /// <param name="_UM">Units manager</param>
        /// <param name="_Report">The report</param>
        /// <param name="_DesignSystem">The design data</param>
        /// <param name="_Pattern">The bolt pattern</param>
        /// <param name="_GussetMaterial">The material of the gusets</param>
        /// <param name="_dGussetThickness">The gusset thickness</param>
        public GussetStrengthCheck(EC3Joints _EC3Joint, eCheckType _CheckType, UnitsManager _UM, JointDesignReport _Report, DesignSystem _DesignSystem, RectangularBoltPattern _Pattern, Material _GussetMaterial, double _dGussetThickness)
        {
            m_EC3Joint = _EC3Joint;
            m_CheckType = _CheckType;
            m_Report = _Report;
            m_BoltPattern = _Pattern;
            // A default pattern is substituted so every later read of nh, nv and the spacing
            // arrays has an object to work on.
            if (m_BoltPattern == null)
            {
                m_BoltPattern = new RectangularBoltPattern(_DesignSystem, 0, 0, 0, 2);
            }
            m_UnitFormattableString = new UnitFormattableString(_UM);
            m_DesignSystem = _DesignSystem;
            m_GussetMaterial = _GussetMaterial;
            m_dGussetThickness = _dGussetThickness;
            // The geometry inputs below start at zero, so they must be set through the properties
            // before Check if the matching branch is used.
            m_nNumberOfIdenticalConnObjs = 1;
            m_dDistBtwMembers = 0;
            m_dGyrationRadius = 0;
            m_dBucklingArea = 0;
            m_dWeldLength = 0;
            m_dBracingHeightAtGusset = 0;
            m_dTopEdgeDistances = 0;
            m_dBottomEdgeDistances = 0;

            // The factors are copied into doubles here, so each instance keeps the values the
            // calculation singleton returned at construction time.
            m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            m_dGammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");
            m_dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
        }

        /// <summary>
        /// Runs the strength checks for the plate
        /// </summary>
        /// <param name="dN">Force in the gusset</param>
        public CheckState Check(double dN)
        {
            CheckState cs = CheckState.kOK;

            // Add the section
            switch (m_CheckType)
            {
                case eCheckType.kOnGusset:
                    m_Report.AddSection(Prompts.Instance["JCheckGusset"]);
                    break;
                case eCheckType.kOnSandwich:
                    m_Report.AddSection(Prompts.Instance["JCheckSandwich"]);
                    break;
                case eCheckType.kOnTabPlate:
                    m_Report.AddSection(Prompts.Instance["JCheckTabPlate"]);
                    break;
            }

            // Check yielding/compr yielding
            cs |= TensionCompressionYieldingCheck(dN);

            // Check ultimate resistance (only in tension)
            if (dN > 1e-06)
            {
                cs |= TensionUltimateCheck(dN);
                
                // Now the block tearing checks
                if (m_BoltPattern.nh > 0 && m_BoltPattern.nv > 0)
                {
                    cs |= BlockTearingCheck(dN);
                }
            }
            else
            {
                // Buckling is only checked on gussets and only when the force is not zero under
                // Utils.Equals. Sandwich and tab plates in compression get just the yielding
                // check.
                if (m_CheckType == eCheckType.kOnGusset && !Utils.Equals(dN, 0))
                {
                    cs |= CompressionBucklingCheck(dN);
                }
            }

            return cs;
        }

        /// <summary>
        /// Wraps the units-aware formatter so report values are printed with the units manager
        /// passed to the constructor.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Checks compression buckling for the gusset
        /// </summary>
        /// <param name="dN">The force in the gusset</param>
        private CheckState CompressionBucklingCheck(double dN)
        {
            CheckState cs = CheckState.kOK;
            // Check calls this only for negative forces, so the absolute value turns the
            // compression into a positive load for the inequality.
            dN = System.Math.Abs(dN); // Be sure it is a positive value
            m_Report.AddSubSection(Prompts.Instance["JCheck_ComprBuck"]);

            m_Report.AddParagraph(Prompts.Instance["JCheck_ComprBuck_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_ComprBuck_Formula_Extended"]);

            // Calculate non-dimensional slenderness of gusset
            double dConstant = Math.PI * Math.Sqrt(m_GussetMaterial.E / m_GussetMaterial.Fy);
            // Effective length is 0.75 times the member centre-line distance. With that length
            // 300, a radius of gyration of 2.89 and the constant 76.4, lambda = 225 / 220.8 ≈
            // 1.02. A zero gyration radius gives a non-finite slenderness.
            double lambda = 0.75 * m_dDistBtwMembers / (m_dGyrationRadius * dConstant);

            // Find reduction factor in accordance with 6.3.1.2 [1]
            double alpha = AstorJointsCalculation.Instance.getImperfectionFactorAlpha("c");
            double phi = 0.5 * (1 + alpha * (lambda - 0.2) + lambda * lambda);
            // chi = 1/(phi + sqrt(phi² − lambda²)) is capped at 1.0, so a stocky plate never gets
            // more than its full squash resistance.
            double chi = System.Math.Min(1.0, 1.0 / (phi + System.Math.Sqrt(phi * phi - lambda * lambda)));

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ComprBuck_Formula_Vals"],
                dN, chi, m_dBucklingArea, m_GussetMaterial.Fy, m_dGammaM1), ParagraphStatus.kValue);

            // The resistance is chi * A * fy / gammaM1 with the buckling area set by the caller.
            // It is not multiplied by the number of identical connection objects.
            cs = m_Report.Inequality("Inequality_Force", dN, chi * m_dBucklingArea * m_GussetMaterial.Fy / m_dGammaM1);

            return cs;
        }

        private CheckState BlockTearingCheck(double dN)
        {
            CheckState cs = CheckState.kOK;
            // Repeats the guard in Check so the method is also safe to call on its own for a
            // pattern without bolts.
            if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
            {
                return cs;
            }
            m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
            // Hole diameter is the bolt diameter plus the hole tolerance and is deducted for each
            // hole on a tear line.
            double dDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"], 1));
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Extended"]);

            // The net tension area runs across the (nh − 1) column spacings minus (nh − 1) holes,
            // i.e. two half holes at the ends and full holes between. Example: nh = 2, column
            // spacing 60, d0 = 22 and t = 10 give (60 − 22) * 10 = 380.
            double dAnt = ((m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] - (m_BoltPattern.nh - 1) * dDiameter) * m_dGussetThickness;
            double dAnv = 0;

            // The shear path covers the end distance in IntermedDistRows[0] plus (nv − 1) row
            // pitches, minus (nv − 0.5) holes. With nv = 3, end 40, pitch 70 and d0 = 22 that is
            // (40 + 140 − 55) * 10 = 1250.
            if (m_BoltPattern.nv > 1)
            {
                dAnv = (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] - (m_BoltPattern.nv - 0.5) * dDiameter) * m_dGussetThickness;
            }
            else
            {
                // A single row only has the end distance, with half a hole deducted.
                dAnv = (m_BoltPattern.IntermedDistRows[0] - ((m_BoltPattern.nv - 0.5) * dDiameter)) * m_dGussetThickness;
            }

            // Two or more columns give a shear plane on each side of the block, so the shear area
            // is doubled; the example above becomes 2500.
            if (m_BoltPattern.nh > 1)
            {
                dAnv *= 2.0;
            }

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Vals"],
                dN, m_nNumberOfIdenticalConnObjs, m_GussetMaterial.Fu, dAnt, m_dGammaM2, m_GussetMaterial.Fy, dAnv, m_dGammaM0, System.Math.Sqrt(3.0)),
                ParagraphStatus.kValue);

            // The resistance is n * (fu * Ant / gammaM2 + fy * Anv / (gammaM0 * sqrt 3)), the
            // tension rupture plus shear yield of the torn block.
            cs = m_Report.Inequality("Inequality_Force", dN, m_nNumberOfIdenticalConnObjs * (m_GussetMaterial.Fu * dAnt / m_dGammaM2 + m_GussetMaterial.Fy * dAnv / (m_dGammaM0 * System.Math.Sqrt(3.0))));

            return cs;
        }

        private CheckState TensionUltimateCheck(double dN)
        {
            CheckState cs = CheckState.kOK;
            // A single bolt (one row and one column) skips this check, as the yielding check does.
            if (m_BoltPattern.nh == 1 && m_BoltPattern.nv == 1)
            {
                return cs;
            }
            m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);

            double dDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
            // With no bolt grid the plate is welded, so no holes are deducted.
            if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
            {
                dDiameter = 0;
            }

            double dNt = 0;
            switch (m_CheckType)
            {
                case eCheckType.kOnGusset:
                    if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
                    {
                        // Effective gusset width is the span of the columns plus a 30-degree
                        // spread on both sides over the rows' length, minus nh holes. Example: nh
                        // = 2, nv = 3, column spacing 60, row pitch 70 and d0 = 22 give 60 + 2 *
                        // 140 * 0.577 − 44 ≈ 177.7.
                        dNt = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6) - m_BoltPattern.nh * dDiameter;
                    }
                    else
                    {
                        // For a welded connection, the bracing height is widened by the 30-degree
                        // spread along the weld on each side.
                        dNt = m_dBracingHeightAtGusset + 2 * m_dWeldLength * Math.Tan(Math.PI / 6);
                    }
                    break;
                case eCheckType.kOnSandwich:
                case eCheckType.kOnTabPlate:
                    if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
                    {
                        // The full spread is used only when both the top and bottom edge distances
                        // are larger than the spread on their side. Otherwise the plate edge
                        // limits the width.
                        if (m_BoltPattern.evT > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6)
                             && m_BoltPattern.evB > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6))
                        {
                            dNt = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6) - m_BoltPattern.nh * dDiameter;
                        }
                        else
                        {
                            // When an edge cuts into the spread, the width is the column span plus
                            // both edge distances, still minus the holes.
                            dNt += (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + (m_BoltPattern.evT + m_BoltPattern.evB) - m_BoltPattern.nh * dDiameter;

                        }
                    }
                    else
                    {
                        if (m_dTopEdgeDistances > m_dWeldLength * System.Math.Tan(Math.PI / 6)
                             && m_dBottomEdgeDistances > m_dWeldLength * System.Math.Tan(Math.PI / 6))
                        {
                            dNt = m_dBracingHeightAtGusset + 2 * m_dWeldLength * Math.Tan(Math.PI / 6);
                        }
                        else
                        {
                            // In the welded case the bracing height plus both edge distances is
                            // used when either edge is too close for the full spread.
                            dNt = m_dBracingHeightAtGusset + m_dTopEdgeDistances + m_dBottomEdgeDistances;
                        }
                    }
                    break;
            }

            // The caller-supplied height replaces the net width computed above, so no hole
            // deduction is applied to it.
            if (m_bUseCalculatedHeight)
            {
                dNt = m_dBucklingHeight;
            }

            // Converts the width into a net area by multiplying by the plate thickness;
            // m_dBucklingHeight is scaled the same way.
            dNt *= m_dGussetThickness;

            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"], dN,
                m_nNumberOfIdenticalConnObjs, dNt, m_GussetMaterial.Fu, m_dGammaM2), ParagraphStatus.kValue);

            // The net-section resistance uses the 0.9 reduction on fu: 0.9 * n * Anet * fu /
            // gammaM2.
            cs = m_Report.Inequality("Inequality_Force", dN, 0.9 * m_nNumberOfIdenticalConnObjs * dNt * m_GussetMaterial.Fu / m_dGammaM2);
            return cs;
        }

        private CheckState TensionCompressionYieldingCheck(double dN)
        {
            CheckState cs = CheckState.kOK;
            // With a single bolt no yielding check is reported at all, and Check adds this kOK to
            // the result.
            if (m_BoltPattern.nh == 1 && m_BoltPattern.nv == 1)
            {
                return cs; // Do no check
            }
            // Only the subsection title depends on the sign; the formula and area are the same for
            // tension and compression.
            if (dN > 1e-06)
            {
                m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonYield"]);
            }
            else
            {
                m_Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
            }
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula_Extended"]);

            double dArea = 0;
            switch (m_CheckType)
            {
                case eCheckType.kOnGusset:
                    // Same effective width as the ultimate check, but gross: no holes are
                    // deducted. With the example pattern the width is 60 + 161.7 ≈ 221.7, or 2217
                    // for t = 10.
                    if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
                    {
                        dArea = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6);
                    }
                    else
                    {
                        dArea = m_dBracingHeightAtGusset + 2 * m_dWeldLength * System.Math.Tan(Math.PI / 6);
                    }
                    break;
                case eCheckType.kOnSandwich:
                case eCheckType.kOnTabPlate:
                    if (m_BoltPattern.nh != 0 && m_BoltPattern.nv != 0)
                    {
                        if (m_BoltPattern.evT > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6)
                             && m_BoltPattern.evB > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6))
                        {
                            dArea = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + 2 * (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * System.Math.Tan(Math.PI / 6);
                        }
                        else
                        {
                            // The edge-limited width is the column span plus top and bottom edge
                            // distances.
                            dArea = (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + (m_BoltPattern.evT + m_BoltPattern.evB);
                        }
                    }
                    else
                    {
                        if (m_dTopEdgeDistances > m_dWeldLength * System.Math.Tan(Math.PI / 6)
                            && m_dBottomEdgeDistances > m_dWeldLength * System.Math.Tan(Math.PI / 6))
                        {
                            dArea = m_dBracingHeightAtGusset + 2 * m_dWeldLength * System.Math.Tan(Math.PI / 6);
                        }
                        else
                        {
                            dArea = m_dBracingHeightAtGusset + m_dTopEdgeDistances + m_dBottomEdgeDistances;
                        }
                    }
                    break;
            }

            // The override is applied before the thickness factor, so BucklingHeight is expected
            // as a length, not an area.
            if (m_bUseCalculatedHeight)
            {
                dArea = m_dBucklingHeight;
            }

            dArea *= m_dGussetThickness;

            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonYield_Formula_Vals"],
                Math.Abs(dN), m_nNumberOfIdenticalConnObjs, dArea, m_GussetMaterial.Fy, m_dGammaM0), ParagraphStatus.kValue);

            // The resistance is n * A * fy / gammaM0, compared with |dN| so both tension and
            // compression use the same inequality.
            cs = m_Report.Inequality("Inequality_Force", System.Math.Abs(dN), m_nNumberOfIdenticalConnObjs * dArea * m_GussetMaterial.Fy / m_dGammaM0);

            return cs;
        }

        /// <summary>
        /// The number of identicall connection objetcs. Usually this means the number of bracings, such as 2 in the case of X-bracings
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get { return m_nNumberOfIdenticalConnObjs; }
            // Setting this changes the resistance multiplier of every check except buckling on the
            // next call to Check.
            set { m_nNumberOfIdenticalConnObjs = value; }
        }

        /// <summary>
        /// The distance between the member center lines
        /// </summary>
        public double DistBtwMembers
        {
            get { return m_dDistBtwMembers; }
            // Only read by the buckling check, as the unbraced length before the 0.75 factor.
            set { m_dDistBtwMembers = value; }
        }

        /// <summary>
        /// The gyration radius
        /// </summary>
        public double GyrationRadius
        {
            get { return m_dGyrationRadius; }
            // Divides the effective length in the slenderness; it must be non-zero before a
            // compression Check on a gusset.
            set { m_dGyrationRadius = value; }
        }

        /// <summary>
        /// The buckling area
        /// </summary>
        public double BucklingArea
        {
            get { return m_dBucklingArea; }
            // The area used in the buckling resistance, independent of the yielding area computed
            // from the bolt pattern.
            set { m_dBucklingArea = value; }
        }

        /// <summary>
        /// The weld length, used to check yielding (must be measured from the gusset-chord weld to the gusset-bracing connection)
        /// </summary>
        public double WeldLength
        {
            get { return m_dWeldLength; }
            // Read only in the no-bolt branches, where it sets the 30-degree spread width and the
            // edge-distance tests.
            set { m_dWeldLength = value; }
        }

        /// <summary>
        /// The bracing height at the gusset (measured from the gusset-chord weld to the gusset-bracing connection)
        /// </summary>
        public double BracingHeightAtGusset
        {
            get { return m_dBracingHeightAtGusset; }
            set { m_dBracingHeightAtGusset = value; }
        }

        /// <summary>
        /// Stored only; none of the checks here read it.
        /// </summary>
        public double NominalYieldStrength
        {
            get { return m_dNominalYieldStrength; }
            set { m_dNominalYieldStrength = value; }
        }

        public double TopEdgeDistances
        {
            get { return m_dTopEdgeDistances; }
            set { m_dTopEdgeDistances = value; }
        }

        public double BottomEdgeDistances
        {
            get { return m_dBottomEdgeDistances; }
            set { m_dBottomEdgeDistances = value; }
        }

        public double BucklingHeight
        {
            get { return m_dBucklingHeight; }
            set { m_dBucklingHeight = value; }
        }

        public bool UseCalculatedHeight
        {
            get { return m_bUseCalculatedHeight; }
            set { m_bUseCalculatedHeight = value; }
        }
    }
}
