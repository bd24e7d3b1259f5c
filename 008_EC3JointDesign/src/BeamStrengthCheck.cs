/*
 * Checks whether a beam web can carry a design shear force, writing each formula, its substituted
 * values and a pass/fail inequality into a joint design report. Check opens a report chapter and
 * hands off to CheckBeam. CheckBeam always runs the plastic shear yield check. For joints other
 * than SingleSideEndPlate it also runs a net-section ultimate shear check, and when a bolt pattern
 * exists, a block tearing check. The offsets and the shear sign affect only the tearing check, so
 * they must be set through the properties before Check is called. The state from each step is
 * merged with bitwise OR.
 */
using System;
using AstSteelAutomationLib;
using AstraInterfaces.DBASE;
using AstorDotNetRoots;
using AstorDotNetRoots.UtilClasses;
using DotNetRoots.DatabaseAccess;
using AstDocReport;

namespace EC3JointDesign
{
    class BeamStrengthCheck
    {
        #region private members

        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;
        private EC3Joints m_EC3Joint;
        private ProfileData m_BeamProfile;
        private RectangularBoltPattern m_BoltPattern;
        private double m_dBeamHeight;
        private double m_dBeamThickness;
        /// <summary>
        /// Extra distances added to the bolt pattern's end distances in the tearing check; left at
        /// zero unless the properties set them.
        /// </summary>
        private double m_dTopOff;
        private double m_dBottomOff;
        private double m_dLeftOff;
        /// <summary>
        /// Selects the edge that bounds the sheared block in the tearing check: the bottom when
        /// true, the top when false.
        /// </summary>
        private bool m_bPositiveSignOfV;

        #endregion private members

        #region Constructors

          /// <summary>
          /// Beam strength check.
          /// </summary>
          /// <param name="UM">System intermediate units manager</param>
          /// <param name="Report">Terms and expressions for checking calculations</param>
          /// <param name="_DesignSystem">Current design system</param>
          /// <param name="pattern">Rectangular bolt pattern</param>
          /// <param name="_ProfileData">Beam profile data</param>
          public BeamStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM,
                                   JointDesignReport Report, DesignSystem _DesignSystem,
                                   RectangularBoltPattern pattern, double dBeamHeight, 
                                   double dBeamThickness, ProfileData _ProfileData)
          {
              m_EC3Joint = _EC3Joint;
              m_Report = Report;
              m_UnitFormattableString = new UnitFormattableString(UM);
              m_DesignSystem = _DesignSystem;
              m_dBeamHeight = dBeamHeight;
              m_dBeamThickness = dBeamThickness;
              m_BeamProfile = _ProfileData;
              m_BoltPattern = pattern;

              // Defaults mean no extra edge distance and a bottom-bounded tearing block until the
              // properties change them.
              m_dTopOff = 0.0;
              m_dBottomOff = 0.0;
              m_dLeftOff = 0.0;
              m_bPositiveSignOfV = true;
          }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Main check function.
        /// </summary>
        /// <returns>Status of checking</returns>
        public CheckState Check(double dV)
        {
            CheckState state = CheckState.kOK;
            m_Report.AddChapter(Prompts.Instance["JCheck_BeamShearChecking"]);

            // Starting from kOK and OR-ing in the result lets CheckBeam's worst outcome reach the
            // caller.
            state |= CheckBeam(dV);

            return state;
        }

        #endregion Methods

        #region private properties

        private UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        #endregion private properties

        #region private helper functions

        /// <summary>
        /// Checks the strength of the beam.
        /// </summary>
        /// <param name="dV">Design shear force.</param>
        /// <returns>Accept if satisfied, Reject if not, else Warning..</returns>
        private CheckState CheckBeam(double dV)
        {
            CheckState State = CheckState.kOK;

            // gammaM0 divides the yield-based resistances and gammaM2 the ultimate-based ones;
            // both come from the shared calculation settings.
            double dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);

            // Gross-area plastic shear resistance Fy·h·t/(γM0·√3). For example, Fy=235, h=300, t=6
            // and γM0=1.0 give 235·1800/1.732 ≈ 244,200 in the units passed in.
            double dVpl = (1.0 * m_BeamProfile.Material.Fy * m_dBeamHeight * m_dBeamThickness) / (dGammaM0 * Math.Sqrt(3.0));

            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            // The argument order follows the extended formula text. The literal 1 matches the 1.0
            // factor used above.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"],
                                                       dV, 1,
                                                       m_BeamProfile.Material.Fy, (m_dBeamHeight * m_dBeamThickness),
                                                       dGammaM0, Math.Sqrt(3.0)), ParagraphStatus.kJustify);
            // Compares the design shear against the resistance, records the result in the report
            // and merges the returned state.
            State |= m_Report.Inequality("Inequality_Force", dV, dVpl);

            // Single-sided end plate joints stop after the yield check, so no ultimate or tearing
            // sections appear in their report.
            if (m_EC3Joint == EC3Joints.SingleSideEndPlate)
                return State;

            m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);

            double Anet = 0.0;
            // Net area removes nv hole heights (VertLength[1]) from the web depth. For example,
            // h=300, nv=3, hole 22, t=6 give (300−66)·6 = 1404. Without a pattern the gross area
            // is used.
            if (m_BoltPattern != null)
            {
                Anet = (m_dBeamHeight - m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[1]) *
                       m_dBeamThickness;
            }
            else
            {
                Anet = m_dBeamHeight * m_dBeamThickness;
            }

            // Net-section ultimate resistance 0.9·Fu·Anet/(γM2·√3). For example, Fu=360, Anet=1404
            // and γM2=1.25 give 454,896/2.165 ≈ 210,100.
            double dVpln = (0.9 * m_BeamProfile.Material.Fu * Anet) / (dGammaM2 * Math.Sqrt(3.0));

            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"],
                                                       dV, 1,
                                                       m_BeamProfile.Material.Fu, Anet,
                                                       dGammaM2,Math.Sqrt(3.0)), ParagraphStatus.kJustify);
            State |= m_Report.Inequality("Inequality_Force", dV, dVpln);

            if (m_BoltPattern != null)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]);

                // Net tension area along the horizontal leg: end distance plus LeftOffset plus
                // (nh−1) spacings, less (nh−0.5) hole widths. For example, ehL=40, sh=60, nh=2,
                // hole 22, t=6 give (40+60−33)·6 = 402.
                double dAnt1 = (m_BoltPattern.ehL + LeftOffset
                                + (m_BoltPattern.nh - 1) * m_BoltPattern.sh
                                - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[1])
                               * m_dBeamThickness;
                // The shear leg starts at the bottom end distance. When the shear sign is negative
                // it starts at the top end distance and top offset instead.
                double dsv = m_BoltPattern.evB + m_dBottomOff;
                if (!m_bPositiveSignOfV)
                    dsv = m_BoltPattern.evT + m_dTopOff;
                // Net shear area along the vertical leg, deducting (nv−0.5) hole heights in the
                // same way as the tension leg.
                double dAnt2 = (dsv + (m_BoltPattern.nv - 1) * m_BoltPattern.sv -
                                (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[1]) *
                               m_dBeamThickness;

                // Block tearing resistance is half the ultimate tension capacity of Ant1 plus the
                // yield shear capacity of Ant2.
                double dVt3 = 0.5 * m_BeamProfile.Material.Fu * dAnt1 / dGammaM2 +
                              m_BeamProfile.Material.Fy * dAnt2 / (dGammaM0 * Math.Sqrt(3.0));

                m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"],
                                                           dV, 1, m_BeamProfile.Material.Fu,
                                                           dAnt1, dGammaM2, m_BeamProfile.Material.Fy,
                                                           dAnt2, dGammaM0, Math.Sqrt(3.0)), ParagraphStatus.kJustify);
                State |= m_Report.Inequality("Inequality_Force", dV, dVt3);
            }

            return State;
        }
        /// <summary>
        /// Stored without validation and read only during CheckBeam, so the value must be in place
        /// before Check runs.
        /// </summary>
        public double TopOffset
        {
            get
            {
                return m_dTopOff;
            }
            set
            {
                m_dTopOff = value;
            }
        }
        public double BottomOffset
        {
            get
            {
                return m_dBottomOff;
            }
            set
            {
                m_dBottomOff = value;
            }
        }
        public double LeftOffset
        {
            get
            {
                return m_dLeftOff;
            }
            set
            {
                m_dLeftOff = value;
            }
        }
        /// <summary>
        /// Read only by the tearing check, where it selects the top or bottom end distance as the
        /// shear leg's start.
        /// </summary>
        public bool PositiveSignOfV
        {
            get
            {
                return m_bPositiveSignOfV;
            }
            set { m_bPositiveSignOfV = value; }
        }


        #endregion private helper functions
        
    }
}
