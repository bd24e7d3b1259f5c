/*
 * Recomputes the tension and compression resistances of the top, intermediate, bottom, diagonal,
 * rafter and Morris stiffeners from the shared Stiffeners input and m_dGammaM0. Each getter stores
 * its result in its m_ field as a side effect. Tension resistances are the yield force of a
 * two-sided area 2·(width − corner)·thickness; compression resistances reduce that by a factor rho
 * taken from a plate slenderness value. The getters ignore the applied forces, so they return a
 * nonzero value whenever the stiffener exists, even where the matching Check method stored zero
 * because no excess force was found.
 */
using System;
using DotNetRoots.DatabaseAccess;
using AstDocReport;
using DotNetRoots.Utilities;


namespace EC3JointDesign
{
    internal partial class StiffenersStrengthCheck
    {
        #region Stiffeners strength check : Tension
        #region PublicMethods
        /// <summary>
        /// Example: dWidth 100, dCornerSize 20, dThicknessTop 10, Fy 235 and gammaM0 1.0 give
        /// 2·80·10·235 = 376,000. The field written here is the one CheckDiagonalStiffeners
        /// subtracts from the row tension.
        /// </summary>
        public double FtStRd
        {
            get
            {
                if (Stiffeners.bTopStiffeners == false)
                    return m_dFtStRd = 0.0;
                m_dFtStRd = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessTop * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFtStRd;
            }
        }
        /// <summary>
        /// The same two-sided area as the top stiffener, with dWeldThicknessInterm as the thickness
        /// term.
        /// </summary>
        public double FtIntermStRd
        {
            get
            {
                if (Stiffeners.bIntermStiffener == false)
                    return m_dFtIntermStRd = 0.0;
                m_dFtIntermStRd = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dWeldThicknessInterm * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFtIntermStRd;
            }
        }
        /// <summary>
        /// When bottom stiffeners exist, this always returns the rho-reduced value, even where
        /// CheckTopAndBottomStiffeners found no compression excess and stored zero.
        /// </summary>
        public double FcStRd
        {
            get
            {
                if (Stiffeners.bBottomStiffeners == false)
                    return m_dFcStRd = 0.0;
                //類題：CodeCzec.xls-Sheet6_Stiff.pdfの4.3.Stiffenersの仕様に応じて示している。
                //Stiffenersの計算方法は別で示している。
                //この引張りStiffenersの計算方法は中心軸に対して示している。
                // this tension check calc is for stiffener in its centric axis direction.
                double Aeff = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSize) * Stiffeners.dThicknessBottom;
                //部材細長性
                double dLambdaP = 0.0;
                // A full bottom stiffener deducts the corner crop at both ends of its length;
                // otherwise it is deducted once.
                if (Stiffeners.bFullBottomStiffener == true)
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSize) * (Stiffeners.dLengthBottom - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
                }
                else
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSize) * (Stiffeners.dLengthBottom - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Stiffeners.dThicknessBottom * Stiffeners.dThicknessBottom));
                }
                // rho stays 1 up to a slenderness of 0.72 and falls after that. Example: lambda
                // 1.0 gives (1.0 − 0.2)/1.0 = 0.8. At 0.72 the formula gives 0.52/0.5184 ≈ 1.003,
                // so the two pieces nearly meet.
                double dRho = 1.0;
                if (dLambdaP > 0.72)
                {
                    dRho = (dLambdaP - 0.2) / (dLambdaP * dLambdaP);
                }
                m_dFcStRd = dRho * Aeff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFcStRd;
            }
        }
        /// <summary>
        /// Returns zero for a compression diagonal, and FcDiagStRd returns zero for a tension
        /// diagonal, so at most one of the two is nonzero.
        /// </summary>
        public double FtDiagStRd
        {
            get
            {
                if (Stiffeners.bDiagStiffeners == false || Stiffeners.bTensionDiagStiffener == false)
                    return m_dFtDiagStRd = 0.0;
                m_dFtDiagStRd = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFtDiagStRd;
            }
        }
        /// <summary>
        /// FcRaftStRd and FtRaftStRd are both nonzero whenever bRaftStiff is set. Neither reads
        /// bTensionRaftStiff, the direction that CheckRafterStiffeners decides.
        /// </summary>
        public double FcRaftStRd
        {
            get
            {
                if (Stiffeners.bRaftStiff == false)
                    return m_dFcRaftStRd = 0.0;
                //類題：CodeCzec.xls-Sheet6_Stiff.pdfの4.3.Stiffenersの仕様に応じて示している。
                //Stiffenersの計算方法は別（Sheet7_Beam-BeamSplice.pdfの6.3.Stiffeners）で示している。
                //この引張りStiffenersの計算方法は中心軸に対して示している。
                // this tension check calc is for stiffener in its centric axis direction.
                double Aeff = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff;
                //部材細長性
                double dLambdaP = 0.0;
                // The full rafter stiffener deducts dCornerSize twice from dLengthRafterStiff, the
                // partial one once; the width always loses one crop.
                if (Stiffeners.bFullRaftStiff == true)
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * (Stiffeners.dLengthRafterStiff - 2 * Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
                }
                else
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * (Stiffeners.dLengthRafterStiff - Stiffeners.dCornerSize) * Stiffeners.mMaterial.Fy) / (Stiffeners.mMaterial.E * Stiffeners.dThicknessRaftStiff * Stiffeners.dThicknessRaftStiff));
                }
                double dRho = 1.0;
                if (dLambdaP > 0.72)
                {
                    dRho = (dLambdaP - 0.2) / (dLambdaP * dLambdaP);
                }
                m_dFcRaftStRd = dRho * Aeff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFcRaftStRd;
            }
        }
        public double FtRaftStRd
        {
            get
            {
                if (Stiffeners.bRaftStiff == false)
                    return m_dFtRaftStRd = 0.0;
                m_dFtRaftStRd = 2 * (Stiffeners.dWidthRaftStiff - Stiffeners.dCornerSize) * Stiffeners.dThicknessRaftStiff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFtRaftStRd;
            }
        }
        /// <summary>
        /// Zero unless Morris stiffeners exist and are marked as tension ones. The area is built
        /// from dWidth with the Morris corner size and thickness.
        /// </summary>
        public double FtMorrisStRd
        {
            get
            {
                if (Stiffeners.bMorrisStiffeners == false || Stiffeners.bTensionMorrisStiffener == false)
                    return m_dFtMorrisStRd = 0.0;
                m_dFtMorrisStRd = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeMorris) * Stiffeners.dThicknessMorris * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFtMorrisStRd;
            }
        }
        public double FcDiagStRd
        {
            get
            {

                // Zero for a tension diagonal, which matches CheckDiagonalStiffeners: its
                // compression part runs only when bTensionDiagStiffener is false.
                if (Stiffeners.bDiagStiffeners == false || Stiffeners.bTensionDiagStiffener == true)
                    return m_dFcDiagStRd = 0.0;
                //類題：CodeCzec.xls-Sheet6_Stiff.pdfの4.3.Stiffenersの仕様に応じて示している。
                //Stiffenersの計算方法は別で示している。
                //この引張りStiffenersの計算方法は中心軸に対して示している。
                // this tension check calc is for stiffener in its centric axis direction.
                double Aeff = 2 * (Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * Stiffeners.dThicknessDiag;
                //部材細長性
                double dLambdaP = 0.0;
                // Aeff above and the slenderness here both use dCornerSizeDiag, as in
                // CheckDiagonalStiffeners.
                if (Stiffeners.bFullDiagStiffener == true)
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - 2 * Stiffeners.dCornerSizeDiag) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
                }
                else
                {
                    dLambdaP = 0.932 * Math.Sqrt(((Stiffeners.dWidth - Stiffeners.dCornerSizeDiag) * (Stiffeners.dLengthDiag - Stiffeners.dCornerSizeDiag) * Stiffeners.mMaterial.Fy) /
                        (Stiffeners.mMaterial.E * Math.Pow(Stiffeners.dThicknessDiag, 2)));
                }
                // Same rho rule as the bottom stiffener, written with Math.Pow. Example: lambda
                // 1.5 gives 1.3/2.25 ≈ 0.578.
                double dRho = 1.0;
                if (dLambdaP > 0.72)
                {
                    dRho = (dLambdaP - 0.2) / (Math.Pow(dLambdaP, 2));
                }
                m_dFcDiagStRd = dRho * Aeff * Stiffeners.mMaterial.Fy / m_dGammaM0;
                return m_dFcDiagStRd;
            }
        }
        #endregion
        #endregion
    }
}
