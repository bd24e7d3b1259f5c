/*
 * Checks a steel column base plate on concrete for axial force, bending moment and shear, and
 * writes each formula, value and inequality to the joint design report. The constructor stores the
 * column profile, plate and bolt pattern and sets defaults. Callers then supply the concrete
 * class, bolt count, per-bolt tension resistances and forces, column offsets and bolt shear
 * resistance through properties before calling CheckBeam. CheckBeam computes the concrete bearing
 * resistance and the eccentricity. When bolts exist, it runs computeDistBoltToColumnAxis to fill
 * m_ColumnCheck, then computeLeverArms to read it and pick case 1, 2, 31 or 32, then the side and
 * moment resistances for that case, and ends with the shear check. Results stay in fields exposed
 * as MjRd, E, CaseDesignResistance and the lever-arm arrays.
 */
using System;
using System.Collections;
using AstDocReport;


namespace EC3JointDesign
{
    class ColumnBasesDesignResistance
    {
        /// <summary>
        /// Per-side bolt data built by computeDistBoltToColumnAxis and read by computeLeverArms:
        /// bolts beyond the column axis go to the left arrays (lever arms in descending order), the
        /// others to the right arrays (ascending). The resistance and force arrays share the index
        /// of the lever-arm arrays of their side, and the counts equal those arrays' lengths.
        /// </summary>
        public struct ColumnCheckData
        {
            public int nNoOfRightTensionedBolts;
            public int nNoOfLeftTensionedBolts;
            public double[] dZi_Left;
            public double[] dZi_Right;
            public double[] dFtrRd_left;
            public double[] dFtrRd_right;
            public double[] dFtrEd_left;
            public double[] dFtrEd_right;
        };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_EC3Joint"></param>
        /// <param name="UM"></param>
        /// <param name="Report"></param>
        /// <param name="_ColumnProfData"></param>
        /// <param name="pattern"></param>
        /// <param name="_PlateData"></param>
        public ColumnBasesDesignResistance(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, ProfileData _ColumnProfData, RectangularBoltPattern pattern, PlateData _PlateData)
        {
            m_EC3Joint = _EC3Joint;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report = Report;
            m_ColumnProfData = _ColumnProfData;
            m_BoltPattern = pattern;
            m_PlateData = _PlateData;
            // Default weld thickness of 4; it enters the effective compressed web width in
            // CheckBeam.
            m_dFlangeWeldThickness = 4;
            // Index 1 holds the upper and index 0 the lower lever arm; computeLeverArms writes
            // both slots of each array.
            m_dLeverArmBothCompression = new double[2];
            m_dLeverArmBothTension = new double[2];
            m_dFtrEpRd = new double[2];
            // Two offsets: index 0 positions the column axis in computeDistBoltToColumnAxis and
            // limits the one-flange bearing width, and index 1 enters the tension lever arms.
            m_dColumnOffset = new double[2];
            m_dFtrEd = new double[2];
            // Default load direction; it picks H or W as the column depth in the lever-arm and
            // bolt-distance formulas.
            m_LoadDirection = eLoadDirection.kParallelWithWeb;
            m_ColumnCheck = new ColumnCheckData();
            // Default friction coefficient for the shear check; only the write-only
            // FrictionCoefficientGLayer property changes it.
            m_dFrictionCoeff_Cfd = 0.2;

            m_nBoltsIndex = new int[m_BoltPattern.IntermedDistRows.Length];
            // Replaces the fresh array with one holding 1 per bolt row, so each row counts as one
            // bolt in computeDistBoltToColumnAxis until BoltsIndex is set.
            m_nBoltsIndex = (int[])ArrayList.Repeat(1, m_BoltPattern.IntermedDistRows.Length).ToArray(typeof(int));
            // Partial safety factor gammaM0 read by name from the calculation database; it divides
            // every steel resistance in this class.
            m_dGammaMO = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // Created here so that ComputeAvc can add stiffener areas to the column shear area.
            m_StiffenerInspector = new StiffenersStrengthCheck(_EC3Joint, UM, Report, DesignSystem.Metric, m_ColumnProfData.Material);
            // Two flanges by default; with 1, CheckBeam switches to the one-flange bearing width
            // and web length formulas.
            m_nNumberOfFlanges = 2;
        }

        /// <summary>Check the beam, generate the reporting text</summary>
        public CheckState CheckBeam(double dM, double dN, double dV)
        {
            // Each Inequality result is merged into this value by bitwise OR.
            CheckState eCheckState = CheckState.kOK;
            bool bCircularSection = false;

            // Section type codes "O" and "D" are treated as circular, and that only changes the
            // formulas for the TubeBasePlate joint.
            if ("O" == m_ColumnProfData.SectionType || "D" == m_ColumnProfData.SectionType)
                bCircularSection = true;

            m_Report.AddChapter(Prompts.Instance["JCheck_ResistanceColumnBasePlate"]);

            // compute plastic module
            double dWpl_y = 0, dWel_net = 0;
            double dWpl_full = 0;
            dWpl_y = m_ColumnProfData.SectionPlasticModulus;
            // The area type is fixed to gross here, so the last branch runs: Mc_Rd =
            // Wpl,y·fy/gammaM0. For example, Wpl,y = 500000, fy = 235 and gammaM0 = 1.0 give
            // 117.5e6.
            eWorkingArea eUsedArea =  eWorkingArea.kGrossArea;
            double dMc_Rd = 1;
            if (eWorkingArea.kNetArea == eUsedArea || eWorkingArea.kNetArea2 == eUsedArea)
                dMc_Rd = dWpl_full * m_ColumnProfData.Material.Fy / m_dGammaMO;
            else if (eWorkingArea.kElasticNon == eUsedArea)
                dMc_Rd = dWel_net * m_ColumnProfData.Material.Fy / m_dGammaMO;
            else
                dMc_Rd = dWpl_y * m_ColumnProfData.Material.Fy / m_dGammaMO;


            // column flange and web resistance
            m_Report.AddSection(Prompts.Instance["JCheck_ColumnBasePlate"]);
            // Negative dN is the compressive case; the shear check takes friction only from dN <
            // 0. For zero or tensile dN the report gets an error-styled note, but the method does
            // not return, and all later checks still run.
            if (dN > 0 || Utils.Equals(dN, 0))
              {
                  m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"], ParagraphStatus.kError);
                  m_Report.AddParagraph("");
              }
            m_Report.AddParagraph(Prompts.Instance["JCheck_ColumnBasePlate_Formula"]);
            if (m_EC3Joint == EC3Joints.TubeBasePlate && (bCircularSection))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_ConcreteInCompressionFormula"]);
            }
            else
            {
                // The report shows the web count: 2 for a tube base plate and 1 otherwise, the
                // same count later used as iColNum.
                int nTemp = m_EC3Joint == EC3Joints.TubeBasePlate ? 2 : 1;
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlate_Formula_Extended"], nTemp));
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlate_Formula2_Extended"], nTemp));
            }


            double PIunit = 1;
            double PIc = 1.5; // partial factor for concrete, depend on the loading situation: 1.5 ( for per- and fundamental situations) or 1.2 (exceptional)
            double dfck = 0;
            double dFj = 0;
            // The design bearing strength comes from the database for m_sConcreteClass and is
            // divided by the concrete factor PIc; PIunit is 1 and changes nothing.
            dFj = PIunit * DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getDesignBearingStrength(m_sConcreteClass, out dfck) / PIc;
            double dFj2;
            // Applies the 2/3 joint factor; BasePlateCut multiplies by 1.5 and so returns to fj.
            // For example, fj = 20 gives 13.33, or 20 again for a cut plate.
            dFj2 = 2 * dFj / 3;
            if (EC3Joints.BasePlateCut == m_EC3Joint)
                dFj2 = dFj2 * 1.5;
            double dN1 = dFj2 * m_dBeffFlange * m_dLeffFlange;

            double m_OneFlangeArea = m_ColumnProfData.SectionalArea;
            if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularSection)
            {
                // Extra bearing width c around the steel, of the form
                // t·sqrt(1000·fy/(3·fjd·gammaM0)); a thicker or stronger plate spreads the load
                // further.
                double tp_c = m_PlateData.Thick * Math.Pow(1000 * m_PlateData.Material.Fy / (3 * dFj2 * m_dGammaMO), 0.5);
                // c may not reach past the plate edge, so it is capped at half the difference
                // between plate length and column depth.
                if (tp_c > (m_PlateData.L - m_ColumnProfData.H) / 2)
                    tp_c = (m_PlateData.L - m_ColumnProfData.H) / 2;
                // When c is smaller than the inner radius W/2 − tf, the bearing area is a ring.
                // For example, W = 200, tf = 10 and c = 30 give radii 130 and 60 and an area of
                // π(16900 − 3600) ≈ 41783. Otherwise the ring closes into a full disc.
                if (tp_c < m_ColumnProfData.W/ 2 - m_ColumnProfData.tf)
                    m_OneFlangeArea = Math.PI * (Math.Pow((m_ColumnProfData.W / 2) + tp_c, 2) - Math.Pow((m_ColumnProfData.W / 2) - m_ColumnProfData.tf - tp_c, 2));
                else
                    m_OneFlangeArea = Math.PI * Math.Pow((m_ColumnProfData.W / 2) + tp_c, 2);

                // The circular resistance is already divided by 1000 here, so dFj is compared with
                // |dN| without further scaling.
                dN1 = dFj2 * m_OneFlangeArea / 1000;
                dFj = dN1;
                // This condition holds for any dN that Utils.Equals does not treat as zero.
                if (dN < 0 || !Utils.Equals(dN, 0))
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ConcreteInCompressionFormulaVals"], Math.Abs(dN), (dFj2 / 1000), m_OneFlangeArea), ParagraphStatus.kText);
                    eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dN), dFj);
                }
            }
            else
            {
                // Same spread width c as the circular branch, now applied to a flange strip and a
                // web strip.
                double tp = m_PlateData.Thick * Math.Pow(1000 * m_PlateData.Material.Fy / (3 * dFj2 * m_dGammaMO), 0.5);
                // When c passes the plate edge, the width takes the real overhang. With two
                // flanges it uses the overhang (L − H)/2; with one it uses offset[0], capped at c.
                // For example, c = 60, overhang 50 and tf = 10 give 50 + 60 + 10 = 120; with c =
                // 40 the width is 2·40 + 10 = 90.
                if (tp > (m_PlateData.L - m_ColumnProfData.H) / 2)
                {
                    if (2 != m_nNumberOfFlanges)
                    {
                        if (m_dColumnOffset[0] > tp)
                            m_dBeffFlange = 2 * tp + m_ColumnProfData.tf;
                        else
                            m_dBeffFlange = m_dColumnOffset[0] + tp + m_ColumnProfData.tf;
                    }
                    else
                        m_dBeffFlange = (m_PlateData.L - m_ColumnProfData.H) / 2 + tp + m_ColumnProfData.tf;
                }
                else
                    m_dBeffFlange = 2 * tp + m_ColumnProfData.tf;
                // 2·(Wp − Wc)/2 + Wc reduces to the plate width Wp, so a wide spread is cut at the
                // plate. For example, Wp = 300, Wc = 200: c = 40 gives 280, and c = 60 gives 300.
                if (tp > (m_PlateData.W - m_ColumnProfData.W) / 2)
                    m_dLeffFlange = 2 * (m_PlateData.W - m_ColumnProfData.W) / 2 + m_ColumnProfData.W;
                else
                    m_dLeffFlange = 2 * tp + m_ColumnProfData.W;

                // Bearing force under one flange strip; dN1, scaled by 1000, is reused as the
                // compression cap for each side below.
                double d_g = dFj2 * m_dBeffFlange * m_dLeffFlange;
                dN1 = d_g / 1000;
                
                // Column web
                double c = tp;
                // Web strip width 2c + tw. Its length runs from the flange strip to the plate end
                // for one flange, or between the two flange strips (H − 2tf − 2c) for two flanges.
                double d_w = 2 * c + m_ColumnProfData.tw;
                double lww = 0;
                if(1 == m_nNumberOfFlanges)
                    lww = m_PlateData.L - m_dColumnOffset[0] - m_ColumnProfData.tf - c; // at the left of the web
                else
                    lww = m_ColumnProfData.H - 2 * m_ColumnProfData.tf - 2 * c;

                // Same value as dFj2, kept separate so the report lists the web bearing strength
                // on its own.
                double dFj3 = 2 * dFj / 3;
                if (EC3Joints.BasePlateCut == m_EC3Joint)
                    dFj3 = dFj3 * 1.5;
                double dN2 = dFj3 * d_w * lww;

                int iColNum = 0;
                if (m_EC3Joint == EC3Joints.TubeBasePlate)
                    iColNum = 2;
                else
                    iColNum = 1;

                // Total resistance is the flange strips times the flange count plus the web strips
                // times the web count. For example, with two flanges, one web, d_g = 400000 and
                // dN2 = 200000, dFj = 1000000, reported as 1000.
                dFj = m_nNumberOfFlanges * d_g + iColNum * dN2;

                if (dN < 0 || !Utils.Equals(dN, 0))
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ColumnBasePlateConditions_Formula_Vals"], Math.Abs(dN), m_nNumberOfFlanges, (dFj2 / 1000), m_dBeffFlange, m_dLeffFlange, iColNum, (dFj3 / 1000), d_w, lww), ParagraphStatus.kText);
                    eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dN), dFj / 1000);
                }
            }
            // Eccentricity e = M·1000/N keeps the sign of M/N. With dN zero and dM non-zero it
            // becomes infinite; only 0/0 gives NaN, which is replaced by dFj/dMc_Rd.
            m_dE = dM * 1000 / dN;
            if (double.IsNaN(m_dE))
                m_dE = dFj / dMc_Rd;

            // Without bolts the method stops after the compression check, so MjRd and the shear
            // check are not updated.
            if (0 == m_nNumberOfBolts)
                return eCheckState;

            // Order matters: the first call fills m_ColumnCheck and shrinks the tension arrays,
            // the second reads m_ColumnCheck and m_dE to choose the case, and the message reports
            // that case.
            computeDistBoltToColumnAxis(dN);
            int nCaseCompress = computeLeverArms(dM, dN, dV);
            AddCaseMessage(nCaseCompress);

            // Names for the lever arms: compression upper/lower from index 1/0, tension
            // upper/lower from index 1/0.
            double dZcfuc = m_dLeverArmBothCompression[1];
            double dZcfdc = m_dLeverArmBothCompression[0];
            double dZcftc = m_dLeverArmBothTension[1];
            double dZcfdt = m_dLeverArmBothTension[0];

            double dLeff_fc;
            // Effective compressed web width 2√2·a + 5(tf + r). For example, a = 4, tf = 10 and r
            // = 15 give 11.31 + 125 ≈ 136.3.
            dLeff_fc = 2 * Math.Sqrt(2) * m_dFlangeWeldThickness + 5 * (m_ColumnProfData.tf + m_ColumnProfData.R);
            
            double dAvc;
            dAvc = ComputeAvc();
            double tw = m_ColumnProfData.tw;
            double omega_wc = 0;
            // Reduction for shear interaction in the web, 1/sqrt(1 + 1.3(beff·tw/Avc)²); it tends
            // to 1 as the shear area Avc grows.
            omega_wc = 1 / (Math.Sqrt(1 + 1.3 * Math.Pow(dLeff_fc * tw / dAvc, 2)));
            
            double dFcwc_Rdf = 0;
            dFcwc_Rdf = omega_wc * dLeff_fc * tw * m_ColumnProfData.Material.Fy / m_dGammaMO;

            double dF_min_c1 = 0, dF_min_c3 = 0;
            // Summed after computeDistBoltToColumnAxis has dropped the smallest entry of
            // m_dFtrEpRd, so that entry is not counted.
            double dFTrEpRd_sum = 0;
            int i;
            for (i = 0; i < m_dFtrEpRd.Length; i++)
            {
                dFTrEpRd_sum += m_dFtrEpRd[i];
            }
            // Left side of the column
            if (2 == nCaseCompress || 31 == nCaseCompress)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_DesignResistanceLeftSide"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula_Extended"]);
                    
                    // For a circular tube the whole Avc is used at fy/gammaM0, without the omega
                    // reduction or effective width.
                    double m_Ac = dAvc;
                    double dFc_Rdw = m_Ac * m_ColumnProfData.Material.Fy / m_dGammaMO;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSideCircularBeam_Formula_Extended_Vals"], m_Ac, m_ColumnProfData.Material.Fy, m_dGammaMO, dFTrEpRd_sum), ParagraphStatus.kText);
                    dF_min_c1 = Math.Min(dFc_Rdw, dFTrEpRd_sum);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals2"], dFc_Rdw, dFTrEpRd_sum), ParagraphStatus.kText);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals3"], dF_min_c1), ParagraphStatus.kText);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals"], omega_wc, dLeff_fc, tw, m_ColumnProfData.Material.Fy, m_dGammaMO, dFTrEpRd_sum), ParagraphStatus.kText);
                    dF_min_c1 = Math.Min(dFcwc_Rdf, dFTrEpRd_sum);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals2"], dFcwc_Rdf, dFTrEpRd_sum), ParagraphStatus.kText);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceLeftSide_Formula_Extended_Vals3"], dF_min_c1), ParagraphStatus.kText);
                }
            }
            // Right side of the column
            if (2 == nCaseCompress || 32 == nCaseCompress)
            {
                m_Report.AddSection(Prompts.Instance["JCheck_DesignResistanceRightSide"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula_Extended"]);

                    double m_Ac = dAvc;
                    double dFc_Rdw = m_Ac * m_ColumnProfData.Material.Fy / m_dGammaMO;
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSideCircularBeam_Formula_Extended_Vals"], m_Ac, m_ColumnProfData.Material.Fy, m_dGammaMO, dFTrEpRd_sum), ParagraphStatus.kText);
                    dF_min_c3 = Math.Min(dFc_Rdw, dFTrEpRd_sum);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals2"], dFc_Rdw, dFTrEpRd_sum), ParagraphStatus.kText);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals3"], dF_min_c3), ParagraphStatus.kText);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals"], omega_wc, dLeff_fc, tw, m_ColumnProfData.Material.Fy, m_dGammaMO, dFTrEpRd_sum), ParagraphStatus.kText);
                    dF_min_c3 = Math.Min(dFcwc_Rdf, dFTrEpRd_sum);

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals2"], dFcwc_Rdf, dFTrEpRd_sum), ParagraphStatus.kText);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignResistanceRightSide_Formula_Extended_Vals3"], dF_min_c3), ParagraphStatus.kText);
                }
            }
            double NcRd_left = 0;
            double NcRd_right = 0;

            // Left side of the column
            if (1 == nCaseCompress || 32 == nCaseCompress)
            {
                double H = m_ColumnProfData.H;
                bool bSwitched = false;
                // A plate shorter than the column depth sets the arm to the plate length, and the
                // flange thickness is then not subtracted.
                if (m_PlateData.L < H)
                {
                    H = m_PlateData.L;
                    bSwitched = true;
                }
                double dMcRdLeft;
                // Turns the section moment resistance into a flange force. For example,
                // 117.5e6/(300 − 10) ≈ 405172.
                dMcRdLeft = dMc_Rd / (H - (bSwitched ? 0 : m_ColumnProfData.tf));

                m_Report.AddSection(Prompts.Instance["JCheck_LeftCompressiveResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistanceCircularBeam_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistanceCircularBeam_Formula_Extended_Vals"], (dFj2 / 1000), m_OneFlangeArea, dMc_Rd / 1000, H - (bSwitched ? 0 : m_ColumnProfData.tf)), ParagraphStatus.kText);
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals"], (dFj2 / 1000), m_dBeffFlange, m_dLeffFlange, dMc_Rd / 1000, H, bSwitched ? 0 : m_ColumnProfData.tf), ParagraphStatus.kText);
                }
                
                // Compression on a side is capped by both the concrete strip (dN1) and the column
                // flange force.
                double dMcRdLeft1 = Math.Min(dN1, dMcRdLeft);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals3"], dN1, dMcRdLeft), ParagraphStatus.kText);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_LeftCompressiveResistance_Formula_Extended_Vals2"], dMcRdLeft1), ParagraphStatus.kText);
                NcRd_left = dMcRdLeft1;
            }
            // Right side of the column
            if (1 == nCaseCompress || 31 == nCaseCompress)
            {
                double H = m_ColumnProfData.H;
                bool bSwitched = false;
                if (m_PlateData.L < H)
                {
                    H = m_PlateData.L;
                    bSwitched = true;
                }
                double dMcRdRight;
                dMcRdRight = dMc_Rd / (H - (bSwitched ? 0 : m_ColumnProfData.tf));
                m_Report.AddSection(Prompts.Instance["JCheck_RightCompressiveResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistance_Formula"]);
                if (m_EC3Joint == EC3Joints.TubeBasePlate && bCircularSection)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistanceCircularBeam_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistanceCircularBeam_Formula_Extended_Vals"], (dFj2 / 1000), m_OneFlangeArea, dMc_Rd / 1000, H - (bSwitched ? 0 : m_ColumnProfData.tf)), ParagraphStatus.kText);
                }
                else
                {

                    m_Report.AddParagraph(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals"], (dFj2 / 1000), m_dBeffFlange, m_dLeffFlange, dMc_Rd / 1000, H, bSwitched ? 0 : m_ColumnProfData.tf), ParagraphStatus.kText);
                }
                double dMcRdRight1 = Math.Min(dN1, dMcRdRight);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals3"], dN1, dMcRdRight), ParagraphStatus.kText);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_RightCompressiveResistance_Formula_Extended_Vals2"], dMcRdRight1), ParagraphStatus.kText);
                NcRd_right = dMcRdRight1;
            }
            double dF_column_min = 0;
            // Both sides in compression: each side gives M = −Nc·z/(±1 + z'/e), and the smaller
            // absolute value, divided by 1000, governs. For example, Nc = 1000 per side, z = 150
            // each side and e = 500 give |−300000/1.3| ≈ 230769 and |−300000/−0.7| ≈ 428571, so
            // 230.8.
            if (1 == nCaseCompress)
            {
                double Zsum1 = dZcfdc + dZcfuc;
                double d_1 = -NcRd_left * Zsum1 / (1 + dZcfdc / m_dE);
                double d_2 = -NcRd_right * Zsum1 / (-1 + dZcfuc / m_dE);
                dF_column_min = Math.Min(Math.Abs(d_1), Math.Abs(d_2)) / 1000;

                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase1_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase1_Formula_Extended_Vals"], Math.Abs(dM), NcRd_left, Zsum1, dZcfdc, m_dE, NcRd_right, Zsum1, dZcfuc, m_dE), ParagraphStatus.kText);

                eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dF_column_min);
            }
            // Both sides in tension, so the tension lever arms and the tension side resistances
            // enter the same two-term formula.
            if (2 == nCaseCompress)
            {
                double Zsum2 = dZcfdt + dZcftc;
                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase2_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase2_Formula_Extended_Vals"], Math.Abs(dM), dF_min_c1, Zsum2, dZcfdt, m_dE, dF_min_c3, Zsum2, dZcftc, m_dE), ParagraphStatus.kText);

                double d_1 = dF_min_c1 * Zsum2 / (1 + dZcfdt / m_dE);
                double d_2 = -dF_min_c3 * Zsum2 / (-1 + dZcftc / m_dE);
                dF_column_min = Math.Min(Math.Abs(d_1), Math.Abs(d_2)) / 1000;

                eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dF_column_min);
            }
            // Left side in tension and right side in compression; each term mixes the lever arm of
            // its own side.
            if (31 == nCaseCompress)
            {
                double Zsum1 = dZcftc + dZcfdc;
                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase31_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase31_Formula_Extended_Vals"], Math.Abs(dM), dF_min_c1, Zsum1, dZcfdc, m_dE, NcRd_right, Zsum1, dZcftc, m_dE), ParagraphStatus.kText);

                double d_1 = dF_min_c1 * Zsum1 / (1 + dZcfdc / m_dE);
                double d_2 = -NcRd_right * Zsum1 / (-1 + dZcftc / m_dE);
                dF_column_min = Math.Min(Math.Abs(d_1), Math.Abs(d_2)) / 1000;

                eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dF_column_min);
            }
            // Left side in compression and right side in tension, the mirror of case 31.
            if (32 == nCaseCompress)
            {
                double Zsum2 = dZcfuc + dZcfdt;
                m_Report.AddSection(Prompts.Instance["JCheck_DesignMomentResistance"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistance_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_DesignMomentResistanceCase32_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_DesignMomentResistanceCase32_Formula_Extended_Vals"], Math.Abs(dM), NcRd_left, Zsum2, dZcfdt, m_dE, dF_min_c3, Zsum2, dZcfuc, m_dE), ParagraphStatus.kText);
                double d_1 = -NcRd_left * Zsum2 / (1 + dZcfdt / m_dE);
                double d_2 = dF_min_c3 * Zsum2 / (-1 + dZcfuc / m_dE);
                dF_column_min = Math.Min(Math.Abs(d_1), Math.Abs(d_2)) / 1000;
                eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dM), dF_column_min);
            }

            // Holds the governing resistance of the chosen case; with bolts present, nCase is
            // always 1, 2, 31 or 32, so one branch sets it.
            m_dMjRd = dF_column_min;

            // Column base plate - Shear
            eCheckState |= ComputeColumnBasePlateInShear(dN, dV);
            return eCheckState;
        }
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Compute column base plate in shear
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <returns></returns>
        private CheckState ComputeColumnBasePlateInShear(double dN, double dV)
        {
            CheckState eCheckState = CheckState.kOK;
            m_Report.AddSection(Prompts.Instance["JCheck_ShearColumnBasePlate"]);

            // Friction resistance uses only compressive axial force; tensile or zero dN adds no
            // friction.
            double dFv_Ed = dV;
            double dVc_Ed = 0;
            if (dN < 0)
                dVc_Ed = Math.Abs(dN);

            m_Report.AddParagraph(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula"]);
            double dVj_Rd;
            // Shear resistance is friction plus all bolts at the per-bolt resistance dF_vbRd. For
            // example, Cfd 0.2, dN −500, 4 bolts and 50 per bolt give 100 + 200 = 300.
            dVj_Rd = m_dFrictionCoeff_Cfd * dVc_Ed + m_nNumberOfBolts * dF_vbRd;
            m_Report.AddParagraph(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_ShearColumnBasePlate_Formula_Extended_Vals"], Math.Abs(dFv_Ed), m_dFrictionCoeff_Cfd, dVc_Ed, m_nNumberOfBolts, dF_vbRd), ParagraphStatus.kText);

            eCheckState |= m_Report.Inequality("Inequality_Force", Math.Abs(dFv_Ed), (dVj_Rd));
            return eCheckState;
        }

        private void computeDistBoltToColumnAxis(double dN)
        {
            int i;
            System.Collections.ArrayList zi_Left = new System.Collections.ArrayList();
            System.Collections.ArrayList zi_Right = new System.Collections.ArrayList();

            // Position of the column axis from the plate edge: half the column depth in the load
            // direction plus offset[0].
            double Loc = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) + m_dColumnOffset[0];
            double distance = 0;

            // Walks the row spacings from the last index down to 1, adding them to get each row's
            // position; index 0 is never added. For example, rows [40, 100, 100] with Loc = 150
            // give 100 (right, arm 50) and then 200 (left, arm 50).
            for (i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
            {
                distance += m_BoltPattern.IntermedDistRows[i];
                // A row beyond the axis goes left, one on or before it goes right; each row is
                // repeated by its bolt count from m_nBoltsIndex.
                if (distance > Loc)
                    zi_Left.AddRange(ArrayList.Repeat(distance - Loc, m_nBoltsIndex[i]));
                else
                    zi_Right.AddRange(ArrayList.Repeat(Loc - distance, m_nBoltsIndex[i]));
            }

            // Left arms descend and right arms ascend, so index 0 on each side is the bolt
            // farthest from and nearest to the axis respectively.
            zi_Left.Sort(); zi_Left.Reverse();
            zi_Right.Sort();
            m_ColumnCheck.dZi_Left = new double[zi_Left.Count];
            m_ColumnCheck.dZi_Left = (double[])zi_Left.ToArray(typeof(double));
            m_ColumnCheck.dZi_Right = new double[zi_Right.Count];
            m_ColumnCheck.dZi_Right = (double[])zi_Right.ToArray(typeof(double));

            m_ColumnCheck.dFtrEd_left = new double[zi_Left.Count];
            m_ColumnCheck.dFtrEd_right = new double[zi_Right.Count];

            // The forces are sorted descending and the smallest is dropped. This changes the field
            // itself, so each call shortens the array again, and an empty array cannot be resized
            // to −1.
            Array.Sort<double>(m_dFtrEd, new DoubleComparer(eSortType.kDescending));
            Array.Resize(ref m_dFtrEd, m_dFtrEd.Length - 1);
            ArrayList tempFtrEpd = new ArrayList();
            tempFtrEpd.AddRange(m_dFtrEd);
            // Pads with |dN|/bolt count until the list holds exactly one value per bolt. For
            // example, 3 forces with 2 left and 3 right bolts add 2 values. The first left-count
            // values go left and the rest go right.
            if (tempFtrEpd.Count < (zi_Left.Count + zi_Right.Count))
                tempFtrEpd.AddRange(ArrayList.Repeat(Math.Abs(dN) / m_nNumberOfBolts, zi_Right.Count - (tempFtrEpd.Count - zi_Left.Count)));


            Array.Copy(tempFtrEpd.ToArray(), 0, m_ColumnCheck.dFtrEd_left, 0, zi_Left.Count);
            Array.Copy(tempFtrEpd.ToArray(), zi_Left.Count, m_ColumnCheck.dFtrEd_right, 0, zi_Right.Count);

            m_ColumnCheck.dFtrRd_left = new double[zi_Left.Count];
            m_ColumnCheck.dFtrRd_right = new double[zi_Right.Count];

            // Same sort-and-drop on the tension resistances, again shortening the stored field on
            // every call.
            Array.Sort<double>(m_dFtrEpRd, new DoubleComparer(eSortType.kDescending));
            Array.Resize(ref m_dFtrEpRd, m_dFtrEpRd.Length - 1);


            tempFtrEpd.Clear();
            tempFtrEpd.AddRange(m_dFtrEpRd);
            // Missing resistances are padded with zero, so padded bolts add nothing to the
            // resistance-weighted centroid in computeLeverArms.
            if (tempFtrEpd.Count < (zi_Left.Count + zi_Right.Count))
                tempFtrEpd.AddRange(ArrayList.Repeat(0.0, zi_Right.Count - (tempFtrEpd.Count - zi_Left.Count)));
            Array.Copy(tempFtrEpd.ToArray(), 0, m_ColumnCheck.dFtrRd_left, 0, zi_Left.Count);
            Array.Copy(tempFtrEpd.ToArray(), zi_Left.Count, m_ColumnCheck.dFtrRd_right, 0, zi_Right.Count);
            m_ColumnCheck.nNoOfLeftTensionedBolts = zi_Left.Count;
            m_ColumnCheck.nNoOfRightTensionedBolts = zi_Right.Count;
        }

        /// <summary>
        /// Compute lever arms
        /// </summary>
        /// <returns></returns>
        private int computeLeverArms(double m_dfM, double m_dfN, double m_dfV)
        {
            int nCase = 1;
            double m_dFlangeToolDistToAxisTOP = 0;
            double m_dFlangeToolDistToAxisBOTTOM = 0;
            double m_dFlangeToolDistToAxisTOPT = 0;
            double m_dFlangeToolDistToAxisBOTTOMT = 0;
            double tempCompUp = 0;
            double tempCompDn = 0;
            int i;
            // Sums of the design bolt forces per side; a positive sum marks that side as carrying
            // tension in the case tests below.
            for (i = 0; i < m_ColumnCheck.dFtrEd_left.Length; i++)
                tempCompUp += m_ColumnCheck.dFtrEd_left[i];
            for (i = 0; i < m_ColumnCheck.dFtrEd_right.Length; i++)
                tempCompDn += m_ColumnCheck.dFtrEd_right[i];

            double tempTESum = 0;
            double tempTEU = 0;
            // Resistance-weighted mean lever arm of the left bolts, Σ(F·z)/ΣF. For example, F
            // [100, 50] and z [200, 100] give 25000/150 ≈ 166.7. A zero sum gives NaN, later set
            // to 0.
            for (i = 0; i < m_ColumnCheck.dFtrRd_left.Length; i++)
            {
                tempTEU += m_ColumnCheck.dFtrRd_left[i] * m_ColumnCheck.dZi_Left[i];
            }
            for (i = 0; i < m_ColumnCheck.dFtrRd_left.Length; i++)
            {
                tempTESum += m_ColumnCheck.dFtrRd_left[i];
            }

            double tempTESum_T = 0;
            double tempTEU_T = 0;

            for (i = 0; i < m_ColumnCheck.dFtrRd_right.Length; i++)
            {
                tempTEU_T += m_ColumnCheck.dFtrRd_right[i] * m_ColumnCheck.dZi_Right[i];
            }
            for (i = 0; i < m_ColumnCheck.dFtrRd_right.Length; i++)
            {
                tempTESum_T += m_ColumnCheck.dFtrRd_right[i];
            }

            // Compression arm from the axis to the flange centre, (depth/2 − tf/2), or W/2 for an
            // I-section loaded parallel with the flange.
            double m_ColGapD2 = 0;

            if (object.Equals(m_ColumnProfData.SectionType, "I") && m_LoadDirection == eLoadDirection.kParallelWithFlange)
                m_ColGapD2 = m_ColumnProfData.W / 2;
            else
                m_ColGapD2 = (m_LoadDirection == eLoadDirection.kParallelWithWeb ? m_ColumnProfData.H / 2 : m_ColumnProfData.W / 2) - m_ColumnProfData.tf / 2;

            // A plate shorter than the column in the load direction limits the compression arm to
            // half the plate size.
            if(m_PlateData.L < m_ColumnProfData.H && (eLoadDirection.kParallelWithWeb == m_LoadDirection))
                m_ColGapD2 = m_PlateData.L / 2;
            else if(m_PlateData.W < m_ColumnProfData.W && eLoadDirection.kParallelWithFlange == m_LoadDirection)
                m_ColGapD2 = m_PlateData.W / 2;

            // For pure compression each side takes N/2; both branches set the two compression arms
            // to m_ColGapD2, and case 1 stays the default.
            if (Utils.Equals(m_dfM, 0) && m_dfN < 0)
            {
                tempCompUp = m_dfN / 2;
                tempCompDn = m_dfN / 2;
                m_dFlangeToolDistToAxisTOP = m_ColGapD2;
                m_dFlangeToolDistToAxisBOTTOM = m_ColGapD2;
                //Check if the the center of compression are correct
                if (tempCompUp <= 0 && 0 < m_dE && m_dE < m_dFlangeToolDistToAxisTOP)
                    nCase = 1;
                if (tempCompDn <= 0 && m_dE <= 0 && m_dE > -m_dFlangeToolDistToAxisBOTTOM)
                    nCase = 1;
            }
            else
            {
                //Check if the the center of compression are correct
                {
                    m_dFlangeToolDistToAxisTOP = m_ColGapD2;
                    m_dFlangeToolDistToAxisBOTTOM = m_ColGapD2;
                    if (tempCompUp <= 0 && 0 < m_dE && m_dE < m_dFlangeToolDistToAxisTOP)
                        nCase = 1;
                    if (tempCompDn <= 0 && m_dE <= 0 && m_dE > -m_dFlangeToolDistToAxisBOTTOM)
                        nCase = 1;
                }
            }


            // For pure tension the tension arms come from the outer bolt positions relative to the
            // column edge; a tube uses row spacings and offset[1], other joints use column
            // spacings.
            if (Utils.Equals(m_dfM, 0) && m_dfN > 0)
            {
                if (m_EC3Joint == EC3Joints.TubeBasePlate)
                {
                    m_dFlangeToolDistToAxisTOPT = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) - (m_BoltPattern.IntermedDistRows[0] - m_dColumnOffset[1]);
                    m_dFlangeToolDistToAxisBOTTOMT = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) + (m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1] - m_dColumnOffset[1]);
                }
                else
                {
                    m_dFlangeToolDistToAxisTOPT = m_ColumnProfData.H / 2 - (m_BoltPattern.IntermedDistCols[0] - m_dColumnOffset[0]);
                    m_dFlangeToolDistToAxisBOTTOMT = m_ColumnProfData.H / 2 + (m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1] - m_dColumnOffset[1]);
                }
                // Each side gets N/2 > 0, so with M = 0 (e = 0) the second test chooses case 2
                // whenever the lower tension arm is positive.
                tempCompUp = m_dfN / 2;
                tempCompDn = m_dfN / 2;

                if (tempCompUp > 0 && m_dE < m_dFlangeToolDistToAxisTOPT && 0 < m_dE)
                    nCase = 2;
                if (tempCompDn > 0 && m_dE > -m_dFlangeToolDistToAxisBOTTOMT && m_dE <= 0)
                    nCase = 2;
            }
            else
            {
                // When there is bending, the upper tension arm is the left-bolt centroid and the
                // lower one is measured from the first row spacing.
                m_dFlangeToolDistToAxisTOPT = tempTEU / tempTESum;
                m_dFlangeToolDistToAxisBOTTOMT = (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W / 2 : m_ColumnProfData.H / 2) + m_dColumnOffset[1] - m_BoltPattern.IntermedDistRows[0];
                //Check if the the center of tension are correct
                {
                    if (tempCompUp > 0 && m_dE < m_dFlangeToolDistToAxisTOPT && 0 < m_dE)
                        nCase = 2;
                    if (tempCompDn > 0 && m_dE > -m_dFlangeToolDistToAxisBOTTOMT && m_dE <= 0)
                        nCase = 2;
                }
            }


            // Overwritten for every load, so the geometric arm from the pure-tension branch serves
            // only the case-2 test above.
            m_dFlangeToolDistToAxisTOPT = tempTEU / tempTESum;
            m_dFlangeToolDistToAxisBOTTOM = m_ColGapD2;
            //Check if the the center of compression are correct
            if (tempCompUp > 0 && m_dE > m_dFlangeToolDistToAxisTOPT)
                nCase = 31;
            if (tempCompDn <= 0 && m_dE <= -m_dFlangeToolDistToAxisBOTTOM)
                nCase = 31;

            // Case 32 can override case 2 but not 31; it applies when e falls outside the
            // compression arm above or the tension arm below.
            if (31 != nCase)
            {
                m_dFlangeToolDistToAxisTOP = m_ColGapD2;
                // The left side's sums stand for the bottom tension arm too: the right side's
                // resistances are padded with zeros in computeDistBoltToColumnAxis.
                m_dFlangeToolDistToAxisBOTTOMT = tempTEU / tempTESum;

                bool bBottomNotChecked = false;
                bool bTopNotChecked = false;

                if (m_dE <= -m_dFlangeToolDistToAxisBOTTOMT)
                    bBottomNotChecked = true;
                if (m_dE > m_dFlangeToolDistToAxisTOP)
                    bTopNotChecked = true;

                if (bTopNotChecked || bBottomNotChecked)
                    nCase = 32;
            }

            // Zero sums in the centroid division give NaN or infinity; these become 0 so the
            // moment formulas in CheckBeam get finite arms.
            if (double.IsNaN(m_dFlangeToolDistToAxisTOP) || double.IsInfinity(m_dFlangeToolDistToAxisTOP))
                m_dFlangeToolDistToAxisTOP = 0;

            if (double.IsNaN(m_dFlangeToolDistToAxisBOTTOM) || double.IsInfinity(m_dFlangeToolDistToAxisBOTTOM))
                m_dFlangeToolDistToAxisBOTTOM = 0;

            if (double.IsNaN(m_dFlangeToolDistToAxisTOPT) || double.IsInfinity(m_dFlangeToolDistToAxisTOPT))
                m_dFlangeToolDistToAxisTOPT = 0;

            if (double.IsNaN(m_dFlangeToolDistToAxisBOTTOMT) || double.IsInfinity(m_dFlangeToolDistToAxisBOTTOMT))
                m_dFlangeToolDistToAxisBOTTOMT = 0;

            // Results are written back so CheckBeam and the LeverArm properties see the same arms
            // as the case decision.
            m_dLeverArmBothCompression[1] = m_dFlangeToolDistToAxisTOP;
            m_dLeverArmBothCompression[0] = m_dFlangeToolDistToAxisBOTTOM;
            m_dLeverArmBothTension[1] = m_dFlangeToolDistToAxisTOPT;
            m_dLeverArmBothTension[0] = m_dFlangeToolDistToAxisBOTTOMT;
            m_nCaseDesignResistance = nCase;
            return nCase;
        }

        /// <summary>
        /// 6.2.6.(4), page 76
        /// </summary>
        /// <returns></returns>
        private double ComputeAvc()
        {
            // Column shear area plus each stiffener group's count × thickness × width, used as Avc
            // in the omega reduction and the circular-tube side resistance.
            double Avc = m_ColumnProfData.ShearArea;
            if (m_StiffenerInspector.Stiffeners.bWebStiff)
                Avc = Avc + m_StiffenerInspector.Stiffeners.nNoWebStiff * m_StiffenerInspector.Stiffeners.dThickWebStiff * m_StiffenerInspector.Stiffeners.dWidthWebStiff;
            if (m_StiffenerInspector.Stiffeners.bMiddleStiff)
                Avc = Avc + (m_StiffenerInspector.Stiffeners.nNoMiddleStiff * m_StiffenerInspector.Stiffeners.dThickMiddleStiff * m_StiffenerInspector.Stiffeners.dWidthMiddleStiff);
            return Avc;
        }

        private double getStartLevelDist()
        {
            // Distance from the plate edge: half the flange thickness (zero for an I-section
            // loaded parallel with the flange), plus offset[0], plus the full column depth in the
            // load direction.
            double Dist = m_ColumnProfData.tf / 2;

            if (object.Equals(m_ColumnProfData.SectionType, "I") && m_LoadDirection == eLoadDirection.kParallelWithFlange)
                Dist = 0;

            Dist += m_dColumnOffset[0] + (m_LoadDirection == eLoadDirection.kParallelWithFlange ? m_ColumnProfData.W : m_ColumnProfData.H);

            return Dist;
        }

        /// <summary>
        /// Insert the message
        /// </summary>
        /// <param name="nCase"></param>
        private void AddCaseMessage(int nCase)
        {
            // Case 1 reports dominant compression, case 2 dominant tension, and cases 31 and 32
            // dominant bending.
            switch (nCase)
            {
                case 1:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantCompresiveAxialForce"]);
                    break;
                case 2:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantTensileForce"]);
                    break;
                default:
                    m_Report.AddParagraphBold(Prompts.Instance["JDominantBendingMoment"]);
                    break;
            }
        }

        #region Properties
        /// <summary>
        /// Filled by computeLeverArms: index 1 is the upper and index 0 the lower compression arm.
        /// </summary>
        public double[] LeverArmBothCompression
        {
            get { return m_dLeverArmBothCompression; }
            set { m_dLeverArmBothCompression = value; }
        }

        public double[] LeverArmBothTension
        {
            get { return m_dLeverArmBothTension; }
            set { m_dLeverArmBothTension = value; }
        }

        /// <summary>
        /// Feeds dF_vbRd, the per-bolt shear resistance that the shear check multiplies by the bolt
        /// count.
        /// </summary>
        public double ShearForce
        {
            get { return dF_vbRd; }
            set { dF_vbRd = value; }
        }

        /// <summary>
        /// Per-bolt tension resistances; CheckBeam with bolts sorts this array descending and
        /// removes its last entry, and the change persists.
        /// </summary>
        public double[] DesignTensionResistance
        {
            get { return m_dFtrEpRd; }
            set { m_dFtrEpRd = value; }
        }

        /// <summary>
        /// Zero makes CheckBeam skip the bolt, moment and shear checks; the count also divides |dN|
        /// when padding bolt forces.
        /// </summary>
        public int NumberOfBolts
        {
            get { return m_nNumberOfBolts; }
            set { m_nNumberOfBolts = value; }
        }

        /// <summary>
        /// Passed to the database lookup of the design bearing strength in CheckBeam.
        /// </summary>
        public string ConcreteClass
        {
            get { return m_sConcreteClass; }
            set { m_sConcreteClass = value; }
        }

        public double FlangeWeldThickness
        {
            get { return m_dFlangeWeldThickness; }
            set { m_dFlangeWeldThickness = value; }
        }

        /// <summary>
        /// Two entries are read: index 0 and index 1.
        /// </summary>
        public double[] ColumnOffset
        {
            get { return m_dColumnOffset; }
            set { m_dColumnOffset = value; }
        }

        public eLoadDirection LoadDirection
        {
            get { return m_LoadDirection; }
            set { m_LoadDirection = value; }
        }

        public StiffenersStrengthCheck StiffenerInspector
        {
            get { return m_StiffenerInspector; }
            set { m_StiffenerInspector = value; }
        }

        public int NoOfTensionedBolts
        {
            get { return m_nNoOfTensionedBolts; }
            set { m_nNoOfTensionedBolts = value; }
        }

        /// <summary>
        /// Per-bolt design forces; CheckBeam with bolts sorts the array descending and drops its
        /// last entry, like DesignTensionResistance.
        /// </summary>
        public double[] FtrEd
        {
            get { return m_dFtrEd; }
            set { m_dFtrEd = value; }
        }

        /// <summary>
        /// Overwritten by CheckBeam for rectangular sections; the circular tube branch leaves it as
        /// set.
        /// </summary>
        public double BeffFlange
        {
            get { return m_dBeffFlange; }
            set { m_dBeffFlange = value; }
        }

        public double LeffFlange
        {
            get { return m_dLeffFlange; }
            set { m_dLeffFlange = value; }
        }

        /// <summary>
        /// Governing moment resistance from the last CheckBeam that reached the case formulas.
        /// </summary>
        public double MjRd
        {
            get { return m_dMjRd; }
            set { m_dMjRd = value; }
        }

        public int CaseDesignResistance
        {
            get { return m_nCaseDesignResistance; }
            set { m_nCaseDesignResistance = value; }
        }

        public int BoltsLength
        {
            get { return m_nBoltsLength; }
            set { m_nBoltsLength = value; }
        }

        /// <summary>
        /// CheckBeam treats any value other than 2 as a single flange for the bearing width, and
        /// only 1 as a single flange for the web length.
        /// </summary>
        public int NumberOfFlanges
        {
            get { return m_nNumberOfFlanges; }
            set { m_nNumberOfFlanges = value; }
        }

        /// <summary>
        /// Bolt count for each row, indexed like IntermedDistRows; each row's lever arm is repeated
        /// this many times.
        /// </summary>
        public int[] BoltsIndex
        {
            get { return m_nBoltsIndex; }
            set { m_nBoltsIndex = value; }
        }

        /// <summary>
        /// Write-only; replaces the default friction coefficient 0.2 in the shear check.
        /// </summary>
        public double FrictionCoefficientGLayer
        {
            set { m_dFrictionCoeff_Cfd = value; }
        }

        /// <summary>
        /// Eccentricity M·1000/N set by CheckBeam, or dFj/Mc_Rd when M and N are both zero.
        /// </summary>
        public double E
        {
            get { return m_dE; }
        }
        #endregion
        #region Members
        /// <summary>
        /// Public and filled on each CheckBeam with bolts; computeLeverArms reads it in the same
        /// call.
        /// </summary>
        public ColumnCheckData m_ColumnCheck;
        private EC3Joints m_EC3Joint;
        private UnitFormattableString m_UnitFormattableString;
        private JointDesignReport m_Report;
        private ProfileData m_ColumnProfData;
        private RectangularBoltPattern m_BoltPattern;
        private PlateData m_PlateData;
        private eLoadDirection m_LoadDirection;
        private StiffenersStrengthCheck m_StiffenerInspector;
        private int m_nNumberOfBolts;
        private int m_nNoOfTensionedBolts;
        private int m_nBoltsLength;
        private int m_nNumberOfFlanges;
        private int m_nCaseDesignResistance;
        private double m_dFrictionCoeff_Cfd;
        private double m_dGammaMO;
        private double dF_vbRd;
        private double m_dFlangeWeldThickness;
        private double m_dBeffFlange;
        private double m_dLeffFlange;
        private double m_dMjRd;
        /// <summary>
        /// Eccentricity shared by CheckBeam and computeLeverArms; it must be set before the lever
        /// arms are computed.
        /// </summary>
        private double m_dE;
        private double[] m_dFtrEpRd;
        private double[] m_dFtrEd;
        private double[] m_dLeverArmBothTension;
        private double[] m_dLeverArmBothCompression;
        private double[] m_dColumnOffset;
        private string m_sConcreteClass;
        private int[] m_nBoltsIndex;
        #endregion

    }
}
