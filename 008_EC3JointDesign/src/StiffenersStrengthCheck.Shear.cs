/*
 * Recomputes the shear resistance of the diagonal stiffeners, the Morris stiffeners and the web
 * doubler plates from the shared Stiffeners input and m_dGammaM0. It also gives a factor that
 * depends on steel grade and weld type for doubler plates. Each getter writes its result into the
 * matching m_ field as well as returning it. Reading a property after Check therefore replaces the
 * value Check left there, including the zero Check stores when a check was not needed.
 */
using System;
using DotNetRoots.DatabaseAccess;
using AstDocReport;
using DotNetRoots.Utilities;

namespace EC3JointDesign
{
    internal partial class StiffenersStrengthCheck
    {
        #region Stiffeners strength check : Shear
        #region PublicMethods
        /// <summary>
        /// The stiffener shear area counts twice and is scaled by the cosine of dAlphaDiag, which
        /// Math.Cos takes in radians. Example: Avs = (300 − 20)·10 = 2800, Fy 235, angle 0 and
        /// gammaM0 1.0 give 2·2800·235/√3 ≈ 759,800.
        /// </summary>
        public double VwpDiagStRd
        {
            get
            {
                if (Stiffeners.bDiagStiffeners == false)
                    return m_dVwpDiagStRd = 0.0;
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = 0.0;
                // A full stiffener loses a corner crop at both ends of its length; otherwise the
                // crop is deducted only once.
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
                return m_dVwpDiagStRd;

            }
        }
        /// <summary>
        /// Same formula as the diagonal, but one corner of dLengthMorris is always deducted and
        /// there is no full or partial case.
        /// </summary>
        public double VwpMorrisStRd
        {
            get
            {
                if (Stiffeners.bMorrisStiffeners == false)
                    return m_dVwpMorrisStRd = 0.0;
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = (Stiffeners.dLengthMorris - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris;
                double dAlpha = Math.Cos(Stiffeners.dAlphaMorris);
                m_dVwpMorrisStRd = 2 * Avs * Stiffeners.mMaterial.Fy * dAlpha / (Math.Sqrt(3) * m_dGammaM0);
                return m_dVwpMorrisStRd;
            }
        }
        /// <summary>
        /// Returns 1.4 for plates that are not butt welded when the material name starts with S235,
        /// S275 or S355, and 1.3 for S420 or S460. Butt-welded plates give 1.5 for exactly one
        /// plate and 2.0 for any other count. No plates, or a non-butt-welded grade with any other
        /// prefix, falls through to the final 1.0.
        /// </summary>
        public double twc_WebDoublerInfluence
        {
            get
            {
                if (Stiffeners.bWebPlates == false)
                    return 1.0;
                else
                {
                    if (Stiffeners.bButtWeldWebPl == false) // t=12mmを仮定
                    {
                        string sMaterialName = Stiffeners.mMaterial.MaterialName;
                        if (sMaterialName.StartsWith("S235") || sMaterialName.StartsWith("S275") || sMaterialName.StartsWith("S355"))
                            return 1.4;
                        else if (sMaterialName.StartsWith("S420") || sMaterialName.StartsWith("S460"))
                            return 1.3;
                    }
                    else
                    {
                        if (Stiffeners.nNoWebPl == 1)
                            return 1.5;
                        else
                            return 2.0;
                    }
                }
                return 1.0;
            }
        }
        /// <summary>
        /// Each of nNoWebPl plates adds width times thickness in shear. Example: 2 plates of 200 by
        /// 10, Fy 235 and gammaM0 1.0 give 2·235·2000/√3 ≈ 542,700.
        /// </summary>
        public double VwbPlRd
        {
            get
            {
                // The field is cleared first, so with no plates both the field and the result are
                // zero.
                m_dVwbPlRd = 0;
                if (Stiffeners.bWebPlates == false)
                    return m_dVwbPlRd;
                // EC3-1-1 sec 6.2.6(6)式（6.18）
                double Avs = Stiffeners.dWidthWebPl * Stiffeners.dThicknessWebPl;
                m_dVwbPlRd = Stiffeners.nNoWebPl * Stiffeners.mMaterial.Fy * Avs / (Math.Sqrt(3) * m_dGammaM0);
                return m_dVwbPlRd;
            }
        }
        #endregion
        #endregion
    }
}
