using System;
using AstDocReport;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// The check of a beam end coped at its top and/or bottom flange (EN 1993-1-1, 6.2.6 and 6.2.5 on the reduced
    /// section): the web left at the cope carries the shear, and the bending V·e at the end of the cope (e = cope
    /// length plus the gap to the support) must stay below the plastic moment of the reduced section. The plastic
    /// modulus of the reduced section is set by the caller.
    /// </summary>
    class CopedBeamStrengthCheck
    {
        private readonly UnitFormattableString m_UnitFormattableString;
        private readonly JointDesignReport m_Report;
        private readonly ProfileData m_Profile;
        private readonly Material m_Material;
        private readonly double m_dTopCopeLength, m_dTopCopeDepth, m_dBottomCopeLength, m_dBottomCopeDepth, m_dCutBack;

        public CopedBeamStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem,
            ProfileData profile, Material material, double dTopCopeLength, double dTopCopeDepth, double dBottomCopeLength,
            double dBottomCopeDepth, double dCutBack)
        {
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report = Report;
            m_Profile = profile;
            m_Material = material;
            m_dTopCopeLength = Math.Max(0, dTopCopeLength);
            m_dTopCopeDepth = Math.Max(0, dTopCopeDepth);
            m_dBottomCopeLength = Math.Max(0, dBottomCopeLength);
            m_dBottomCopeDepth = Math.Max(0, dBottomCopeDepth);
            m_dCutBack = Math.Max(0, dCutBack);
        }

        /// <summary>Plastic section modulus of the section reduced by the copes.</summary>
        public double PlasticSectionModulus { get; set; }

        public CheckState Check(double dV)
        {
            CheckState cRes = CheckState.kOK;
            double dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            if (dGammaM0 <= 0) dGammaM0 = 1.0;

            // Shear on the web left between the copes (each cope removes its flange and that depth of the web).
            m_Report.AddSection(Prompts.Instance["JCheck_CopedBeamShear"]);
            double dWebHeight = Math.Max(0, m_Profile.H - m_dTopCopeDepth - m_dBottomCopeDepth);
            double dAv = dWebHeight * m_Profile.tw;
            double dVplRd = dAv * m_Material.Fy / (Math.Sqrt(3.0) * dGammaM0);
            m_Report.AddParagraph(Prompts.Instance["JCheckCopedBeamShear_Formula"]);
            m_Report.AddParagraph(m_UnitFormattableString.Format(Prompts.Instance["JCheckCopedBeamShear_Formula_Vals"],
                dWebHeight, m_Profile.tw, m_Material.Fy, dGammaM0, dVplRd), ParagraphStatus.kFormulaOrSimpleText);
            cRes |= m_Report.Inequality("Inequality_Force", dV, dVplRd);

            // Bending at the end of the longer cope.
            m_Report.AddSection(Prompts.Instance["JCheck_CopedBeamBending"]);
            double dEccentricity = Math.Max(m_dTopCopeLength, m_dBottomCopeLength) + m_dCutBack;
            double dMEd = dV * dEccentricity;
            double dMcRd = PlasticSectionModulus * m_Material.Fy / dGammaM0;
            m_Report.AddParagraph(Prompts.Instance["JCheckCopedBeamBending_Formula"]);
            m_Report.AddParagraph(m_UnitFormattableString.Format(Prompts.Instance["JCheckCopedBeamBending_Formula_Vals"],
                dV, dEccentricity, dMEd, PlasticSectionModulus, m_Material.Fy, dGammaM0, dMcRd), ParagraphStatus.kFormulaOrSimpleText);
            cRes |= m_Report.Inequality("Inequality_Moment", dMEd, dMcRd);

            return cRes;
        }
    }
}
