/*
 * Runs the strength checks for a haunched rafter joint. For each haunch the caller enables, it
 * checks geometric conditions, then checks the haunch flange in tension or compression. It then
 * checks the rafter web against the transverse force the haunch passes on, writes each step into
 * the joint design report and returns the combined CheckState. Dimensions, angles, flags and the
 * stiffener inspector are set through properties after construction and before Check. Check calls
 * CheckHaunch, which uses ComputeHaunchDesignForces and stores the flange forces for reading
 * through properties. The web force of the last haunch checked then goes to CheckBeam, which also
 * writes design and resistance values into the stiffener inspector.
 */
namespace EC3JointDesign
{
    using System;
    using AstDocReport;
    using DotNetRoots.DatabaseAccess;

    /// <summary>
    /// Holds one joint's haunch and rafter geometry between property setup and a Check call; the
    /// forces computed during Check stay readable through the Ff* properties afterwards.
    /// </summary>
    internal class HaunchAndRafterStrengthCheck
    {

        /// <summary>
        /// Fills prompt templates with values through the units manager given to the constructor;
        /// reached through GenericString.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Receives every chapter, section, paragraph and inequality; each Inequality call returns
        /// a CheckState that is OR-ed into the running result.
        /// </summary>
        private JointDesignReport m_Report;
        private DesignSystem m_DesignSystem;

        private EC3Joints m_EC3Joint;

        //IMPORTANT! All distances are between physical lines of cut-off profiles - not the original section!

        //Attributes defining dimensions and additional attributes of column and beam 

        private ProfileData profData_SecBeam;
        
        /// <summary>
        /// Passed as the beam flange argument to Utils.getSectionPlasticModulus4Haunch in every
        /// haunch resistance formula.
        /// </summary>
        private double m_dSecBeamFlange;
        /// <summary>
        /// Added to the checked haunch's height and compared with 600 to choose between the two
        /// compression formulas in CheckHaunch.
        /// </summary>
        private double m_dSecBeamHeight;        //Section beam height (minus additional flange)

        /// <summary>
        /// Used only in the bottom haunch moment, where half of it over cos(m_dAlphaBottom)
        /// lengthens the lever of the shear force.
        /// </summary>
        private double m_dColumnHeight;       //Section & additional flange total height

        /// <summary>
        /// Its yield strength sets the haunch moment and flange resistances; the lower of it and
        /// the beam's Fy sets the shear resistance.
        /// </summary>
        private Material m_HaunchMaterial;
        /// <summary>
        /// Supplies Fy and E for the rafter web checks in CheckBeam.
        /// </summary>
        private Material m_SecBeamMaterial;

         //Haunch fields

        private bool m_bTopHaunch;
        /// <summary>
        /// These haunch dimensions stay 0 until set; the shear area in CheckHaunch adds both
        /// haunches' web height times web thickness, so an unset side adds nothing.
        /// </summary>
        private double m_dTopHaunchWeb;     
        private double m_dTopHaunchFlange;  
        private double m_dTopHaunchHeight;  
        private double m_dTopHaunchLength;  
        private double m_dTopHaunchWidth;
        private double m_dAlphaTop;         //Angle between raft and top haunch in radians
        private double m_dBetaTop;          //Direction of the force applied to top haunch-to-beam joint (angle from beam to force)

        /// <summary>
        /// False from the constructor; when true Check runs the bottom haunch chapter after the top
        /// one.
        /// </summary>
        private bool m_bBottomHaunch;
        private double m_dBottomHaunchWeb;  
        private double m_dBottomHaunchFlange;
        private double m_dBottomHaunchHeight;
        private double m_dBottomHaunchLength;
        private double m_dBottomHaunchWidth;
        private double m_dAlphaBottom;      //Angle between raft and bottom haunch in radians
        private double m_dBetaBottom;       //Direction of the force applied to bottom haunch-to-beam joint in radians (angle from beam to force)

        //"Other" attributes section

        private double m_dAdditionalPlateThickness;  //Thickness of the plate that might be welded to the flange of haunch to enhance resistance

        /// <summary>
        /// Starts at 4 from the constructor and enters the effective web width in CheckBeam as 2 *
        /// sqrt(2) times this value.
        /// </summary>
        private double m_dBeamWeldThickness;     //Thickness of the fillet weld between haunch and sec. beam

        //Attributes that will make it easier to access forces for report and calculations (general terms, not vertical or horizontal):
        private double m_dFfHEd_sloped_top;
        /// <summary>
        /// CheckHaunch results for each side, kept so callers can read them through the matching
        /// properties after Check.
        /// </summary>
        private double m_dFfHEd_top;
        private double m_dFfBEd_sloped_top;
        private double m_dFfHEd_sloped_bottom;
        private double m_dFfHEd_bottom;
        private double m_dFfBEd_sloped_bottom;

        /// <summary>
        /// When true, VerifyConditions skips the flange thickness condition and CheckHaunch returns
        /// after storing the forces, before any flange strength section.
        /// </summary>
        private bool m_bHaunchFlangeMissing;

        /// <summary>
        /// Must be assigned before Check: CheckBeam writes design and resistance values into it and
        /// reads its stiffener data on each call.
        /// </summary>
        private StiffenersStrengthCheck m_StiffenerInspector;

        /// <summary>
        /// Both haunch flags start false, so until TopHaunch or BottomHaunch is set, Check writes
        /// only the beam chapter.
        /// </summary>
        public HaunchAndRafterStrengthCheck(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report, DesignSystem _DesignSystem, ProfileData _profData_SecBeam, Material _HaunchMaterial, Material _SecBeamMaterial)
        {
            m_EC3Joint = _EC3Joint;
            m_Report = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            profData_SecBeam = _profData_SecBeam;

            m_DesignSystem = _DesignSystem;

            m_bTopHaunch = false;
            m_bBottomHaunch = false;

            m_HaunchMaterial = _HaunchMaterial;
            m_SecBeamMaterial = _SecBeamMaterial;

            m_dBeamWeldThickness = 4;

            // double.MaxValue marks a side whose forces have not been computed; only the side
            // CheckHaunch runs on is overwritten.
            m_dFfHEd_sloped_top = double.MaxValue;
            m_dFfHEd_top = double.MaxValue;
            m_dFfBEd_sloped_top = double.MaxValue;
            m_dFfHEd_sloped_bottom = double.MaxValue;
            m_dFfHEd_bottom = double.MaxValue;
            m_dFfBEd_sloped_bottom = double.MaxValue;

            m_bHaunchFlangeMissing = false;
        }

        /// <summary>
        /// Runs the top haunch, then the bottom one, then the beam. dFWbEdTemp is overwritten by
        /// each CheckHaunch call, so CheckBeam gets the bottom haunch's web force when both exist,
        /// the top's when only it exists, and 0 when neither does.
        /// </summary>
        public CheckState Check(double dM, double dN, double dV, double dN_proj)
        {
            // Results are OR-ed, so a flag raised by any sub-check remains in the returned state.
            CheckState result = CheckState.kOK;

            double dFWbEdTemp = 0d;

            if (m_bTopHaunch)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_Haunch_Top"]);
                // Beam web and flange thicknesses come from the profile, the haunch ones from the
                // top haunch fields; the bottom call below mirrors this.
                result |= VerifyConditions(m_dAlphaTop, m_dBetaTop, profData_SecBeam.tw, m_dTopHaunchWeb, profData_SecBeam.tf, m_dTopHaunchFlange);
                result |= CheckHaunch(dM, dN, dV, dN_proj, true, out dFWbEdTemp);
			}

            if (m_bBottomHaunch)
            {
                m_Report.AddChapter(Prompts.Instance["JCheck_Haunch_Bottom"]);
                result |= VerifyConditions(m_dAlphaBottom, m_dBetaBottom, profData_SecBeam.tw, m_dBottomHaunchWeb, profData_SecBeam.tf, m_dBottomHaunchFlange);
                result |= CheckHaunch(dM, dN, dV, dN_proj, false, out dFWbEdTemp);
            }
            
            m_Report.AddChapter(Prompts.Instance["JCheck_Beam"]);
            result |= CheckBeam(dM, dN, dV, dN_proj, dFWbEdTemp);

            return result;
        }

        private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
        
        /// <summary>
        /// Writes up to three condition subsections: web thicknesses, flange thicknesses unless the
        /// haunch has no flange, and the angle between force direction and haunch; each outcome
        /// comes from m_Report.Inequality.
        /// </summary>
        private CheckState VerifyConditions(double dAlpha, double dBeta, double dTwb, double dTwh, double dTfb, double dTfh)
        {
            CheckState result = CheckState.kOK;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_Conditions"]);

            m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions1"]);
            m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Conditions1_Formula"]);
            result |= m_Report.Inequality("Inequality_Distance", dTwb, dTwh);

            if(!m_bHaunchFlangeMissing)
            {
                m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions2"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Conditions2_Formula"]);
                result |= m_Report.Inequality("Inequality_Distance", dTfb, dTfh);
            }

            m_Report.AddSubSection(Prompts.Instance["JCheck_Haunch_Conditions3"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Conditions3_Formula"], 45d));
            // Angles arrive in radians and are turned into degrees both for the text and for the
            // 45 degree limit.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Conditions3_Formula_Extended"], dBeta * 180 / Math.PI, dAlpha * 180 / Math.PI, 45d), AstDocReport.ParagraphStatus.kInequality);
            // Example: beta 0.5 rad and alpha 0.2 rad give 0.3 * 180 / pi, about 17.2, compared
            // with 45; Math.Abs makes the order of the two angles irrelevant.
            result |= m_Report.Inequality("Inequality_Angle", Math.Abs(dBeta - dAlpha) * 180 / Math.PI, 45);  

            return result;
        }
      
        /// <summary>
        /// Computes the forces for one side, stores them, then checks the haunch flange force
        /// against the smaller of a moment-based and a flange-yield resistance. The out web force
        /// is set even when the flange checks are skipped.
        /// </summary>
        private CheckState CheckHaunch(double dM, double dN, double dV, double dN_proj, bool bOnTop, out double dFWbEd)
        {
            CheckState result = CheckState.kOK;
            // gammaM0 divides both the shear resistance and the shear reduction factor below.
            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            double dFfHEd;
            double dFfBEd;
            double dFfBEd_sloped; 
            double dMEdHaunch;
            double dFfHEd_sloped;

            ComputeHaunchDesignForces(dM, dN, dV, dN_proj, bOnTop, out dFfBEd, out dFfBEd_sloped, out dMEdHaunch, out dFfHEd, out dFfHEd_sloped, out dFWbEd);

            // Stored before the early return below, so the forces can be read even for a haunch
            // without flange.
            if (bOnTop)
            {
                this.m_dFfHEd_sloped_top = dFfHEd_sloped;
                m_dFfHEd_top = dFfHEd;
                m_dFfBEd_sloped_top = dFfBEd_sloped;
            }
            else
            {
                this.m_dFfHEd_sloped_bottom = dFfHEd_sloped;
                m_dFfHEd_bottom = dFfHEd;
                m_dFfBEd_sloped_bottom = dFfBEd_sloped;
            }

            // With no flange this method adds no check and returns kOK, so only the web and angle
            // conditions count for this haunch.
            if (m_bHaunchFlangeMissing)
            {
                return result;
            }

            // As in the rafter web check, a positive force compresses a bottom haunch's flange
            // and stretches a top haunch's; a zero force takes the tension branch. The sign is
            // then dropped so the inequality compares magnitudes.
            if ((bOnTop ? dFfHEd > 0 : dFfHEd < 0) || Math.Abs(dFfHEd) < 1e-06)
            {

                dFfHEd = Math.Abs(dFfHEd);

                m_Report.AddSection(Prompts.Instance["JCheck_Haunch_Tension"]);

                double dh = 0.0; //distance between flange axis of the haunch and flange axis of the beam (divided between flanges if needed)
                // Three lever arms. With both haunches, the arm spans from one haunch flange
                // centre to the other, across the rafter depth over cos(m_dAlphaBottom) for either
                // side. With one haunch, it runs from the rafter's opposite flange centre to that
                // haunch's flange centre. ComputeHaunchDesignForces uses the same cases, and both
                // must stay in step.
                if ((bOnTop == false && m_bTopHaunch) || (bOnTop == true && m_bBottomHaunch))
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) + (m_dBottomHaunchHeight - m_dBottomHaunchFlange/2) + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2); 
                }
                else if (bOnTop == false)
                {
                    // Example: H 300, alpha 0.1 rad, tf 10, haunch height 200 and flange 12 give
                    // 300 / 0.995 - 5 + 194, about 490.5.
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) - profData_SecBeam.tf/2 + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2);
                }
				else
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaTop) - profData_SecBeam.tf/2 + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }
                
                // Both haunches' web areas are added whichever side is checked; the resistance
                // below takes the weaker of the two materials.
                double dArea = profData_SecBeam.ShearArea + m_dTopHaunchHeight * m_dTopHaunchWeb + m_dBottomHaunchHeight * m_dBottomHaunchWeb;
                // Plastic shear resistance Fy * A / (gammaM0 * sqrt(3)); dV is compared with half
                // of it to decide whether moment resistance is reduced.
                double dV_plRd = Math.Min(m_HaunchMaterial.Fy, m_SecBeamMaterial.Fy) * dArea / (gammaM0  * Math.Sqrt(3));
               
                // Example: dV at 0.75 of dV_plRd gives 2 * 0.75 - 1 = 0.5, so 1 - 0.25 = 0.75,
                // then divided by gammaM0; the value is replaced by 1 when dV is at most half of
                // dV_plRd.
                double redFactor = Math.Abs((1 - Math.Pow(2 * dV / dV_plRd - 1, 2)) / gammaM0);

                //No influence of reduction factor:
                if (dV < 0.5 * dV_plRd || Utils.Equals(dV, 0.5*dV_plRd))
                {
                    // Shear up to half the resistance leaves the moment resistance unreduced; the
                    // report shows the matching variant formula and a blank line.
                    redFactor = 1.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant1_Formula"]);
                    m_Report.AddParagraph("");
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant2_Formula"]);
                    m_Report.AddParagraph("");
                }
                    
                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Tension_Formula"]);

                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Tension_Formula_Extended"]);

                double dMcRd_gammaM0;
                double dFfHEdRestraints;
                if (bOnTop == false)
                {
                    // Moment resistance of the combined rafter and bottom haunch section, scaled
                    // by the shear reduction factor.
                    dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy  * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                        m_dBottomHaunchFlange,  m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);

                    // Smaller of the moment over (dh minus haunch flange thickness) and the yield
                    // force of flange plus any added plate across the haunch width.
                    dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dBottomHaunchFlange), (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy );

                    // The tension section uses the compression values template; dMcRd_gammaM0 is
                    // divided by 1000, undoing the dM * 1000 scaling used for the forces.
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                        m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness, m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                }
                else
                {
                    dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy  * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                        m_dTopHaunchFlange,  m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);

                    dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dTopHaunchFlange), (m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy );

                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                        m_dTopHaunchFlange, m_dTopHaunchFlange, m_dAdditionalPlateThickness, m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                }


				// The force magnitude and the chosen resistance go to the report's inequality,
				// whose state joins the result.
				result |= m_Report.Inequality("Inequality_Force", dFfHEd, dFfHEdRestraints);

            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheck_Haunch_Compression"]);

                // kbFlK1 stays true while haunch height plus rafter height is at most 600; above
                // that the flange yield term is divided by 0.8.
                bool kbFlK1 = true;
                if ((!bOnTop && m_dBottomHaunchHeight + m_dSecBeamHeight > 600) || (bOnTop && m_dTopHaunchHeight + m_dSecBeamHeight > 600))
                    kbFlK1 = false;

                double dh = 0.0; //distance between flange axis of the haunch and flange axis of the beam (divided between flanges if needed)
                if ((bOnTop == false && m_bTopHaunch) || (bOnTop == true && m_bBottomHaunch))
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2) + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }
                else if (bOnTop == false)
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) - profData_SecBeam.tf / 2 + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2);
                }
                else
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaTop) - profData_SecBeam.tf / 2 + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }
                
                // Same shear area and plastic shear resistance as in the tension branch.
                double dArea = profData_SecBeam.ShearArea + m_dTopHaunchHeight * m_dTopHaunchWeb + m_dBottomHaunchHeight * m_dBottomHaunchWeb;
                double dV_plRd = Math.Min(m_HaunchMaterial.Fy, m_SecBeamMaterial.Fy) * dArea / (gammaM0 * Math.Sqrt(3));
                // Same reduction formula as the tension branch but without Math.Abs; it is reset
                // to 1 when dV is at most half of dV_plRd.
                double redFactor = (1 - Math.Pow(2 * dV / dV_plRd - 1, 2)) / gammaM0;

                //No influence of reduction factor:
                if (dV < 0.5 * dV_plRd || Utils.Equals(dV, 0.5 * dV_plRd))
                {
                    redFactor = 1.0;
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant1_Formula"]);
                    m_Report.AddParagraph("");
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckCope_Variant2_Formula"]);
                    m_Report.AddParagraph("");
                }
                m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_Formula"]); 
                double dFfHEdRestraints;
                // Both variants take the same moment term; they differ only in the flange term and
                // the report template.
                if (kbFlK1 == true)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1"]);
                    if (bOnTop == false)
                    {
                        double dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                            m_dBottomHaunchFlange, m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);

                        // Same two-way minimum as in tension: moment over (dh - flange) against
                        // flange-plus-plate yield force.
                        dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dBottomHaunchFlange),
                                                                                                (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                                m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness, m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                    }
                    else
                    {
                        double dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                            m_dTopHaunchFlange, m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);

                        dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dTopHaunchFlange),
                        												(m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended1_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                                m_dTopHaunchFlange, m_dTopHaunchFlange, m_dAdditionalPlateThickness, m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                    }
                }
                else
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2"]);
                    if (bOnTop == false)
                    {
                        double dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                            m_dBottomHaunchFlange, m_dBottomHaunchWeb, m_dBottomHaunchHeight, m_dBottomHaunchWidth);
                        // Example: flange 12, no plate, width 200 and Fy 355 give 12 * 200 * 355 =
                        // 852000, divided by 0.8 gives 1065000 as the flange term.
                        dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dBottomHaunchFlange),
                        (m_dBottomHaunchFlange + m_dAdditionalPlateThickness) * m_dBottomHaunchWidth * m_HaunchMaterial.Fy / 0.8);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                                m_dBottomHaunchFlange, m_dBottomHaunchFlange, m_dAdditionalPlateThickness, m_dBottomHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                    }
                    else
                    {
                        double dMcRd_gammaM0 = redFactor * m_HaunchMaterial.Fy * Utils.getSectionPlasticModulus4Haunch(m_dSecBeamFlange, profData_SecBeam.tw, m_dSecBeamHeight, profData_SecBeam.W,
                                                                            m_dTopHaunchFlange, m_dTopHaunchWeb, m_dTopHaunchHeight, m_dTopHaunchWidth);

                        dFfHEdRestraints = Math.Min(dMcRd_gammaM0 / (dh - m_dTopHaunchFlange),
                             (m_dTopHaunchFlange + m_dAdditionalPlateThickness) * m_dTopHaunchWidth * m_HaunchMaterial.Fy / 0.8);

                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Haunch_Compression_FormulaExtended2_Vals"], dFfHEd, dMcRd_gammaM0 / 1000, dh,
                                                                                m_dTopHaunchFlange, m_dTopHaunchFlange, m_dAdditionalPlateThickness, m_dTopHaunchWidth, m_HaunchMaterial.Fy), AstDocReport.ParagraphStatus.kInequality);
                    }
                }

				// Each compression variant ends in the same force inequality against the
				// resistance it chose.
				result |= m_Report.Inequality("Inequality_Force", dFfHEd, dFfHEdRestraints);
            }

            return result;
        }

        /// <summary>
        /// Checks the rafter web against the transverse haunch force dFWbEd, as compression or
        /// tension depending on its sign and which haunch exists. It adds a rafter stiffener's
        /// resistance only when the web alone is exceeded, and records the values in
        /// StiffenerInspector.
        /// </summary>
        private CheckState CheckBeam(double dM, double dN, double dV, double dN_proj, double dFWbEd)
        {
            CheckState result = CheckState.kOK;

            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double gammaM1 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM1");

            double effHaunchWidth;
            // With both haunches the top haunch flange sets the width. Example: flange 12, weld 4,
            // tf 10, R 15 give 12 + 11.3 + 125, about 148.3.
            if (m_bTopHaunch)
                effHaunchWidth = m_dTopHaunchFlange + 2 * Math.Sqrt(2) * m_dBeamWeldThickness + 5 * (profData_SecBeam.tf + profData_SecBeam.R);
            else
                effHaunchWidth = m_dBottomHaunchFlange + 2 * Math.Sqrt(2) * m_dBeamWeldThickness + 5 * (profData_SecBeam.tf + profData_SecBeam.R);

            //New reduction coefficient - instead of a plates these are reduction for profiled beam
            double A_c = profData_SecBeam.H * profData_SecBeam.tw;
            // A_c is H * tw, so the ratio is effHaunchWidth / H; with 148.3 and 300 it is 0.494,
            // and om = 1 / sqrt(1 + 1.3 * 0.244), about 0.871.
            double om = 1 / Math.Sqrt(1 + 1.3 * Math.Pow((effHaunchWidth * profData_SecBeam.tw / A_c),2));
            // Web depth between root radii: H minus twice (tf + R), e.g. 300 - 50 = 250.
            double lambda_p = profData_SecBeam.H - 2 * (profData_SecBeam.tf + profData_SecBeam.R);
            // Web slenderness from effective width, web depth and Fy, over E times tw squared.
            double lambda_w = 0.932 * Math.Sqrt(effHaunchWidth * lambda_p * m_SecBeamMaterial.Fy / (m_SecBeamMaterial.E * Math.Pow(profData_SecBeam.tw, 2)));
            double rho = 1.0;
            // Above 0.72, rho = (lambda_w - 0.2) / lambda_w squared; at 1.0 it is 0.8 and at 0.72
            // about 1.003, so rho stays near 1 at the switch.
            if (lambda_w > 0.72)
            {
                rho = (lambda_w - 0.2) / Math.Pow(lambda_w, 2);
            }

            // && binds tighter than ||: compression when a positive force meets a bottom haunch or
            // a negative one meets a top haunch; zero force, or no haunch, goes to the tension
            // branch.
            if (dFWbEd > 0 && m_bBottomHaunch == true || dFWbEd < 0 && m_bTopHaunch == true)
            {
                 dFWbEd = Math.Abs(dFWbEd);
                
                 // Smaller of the crushing resistance with gammaM0 and the buckling one with rho
                 // and gammaM1; with rho 1 and equal factors the two coincide.
                 double dFWbRdbend = Math.Min(om* 1.0 * effHaunchWidth * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM0,
                                    om * rho * 1.0 * effHaunchWidth * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM1);

                 // Stored before any stiffener resistance is added, so the inspector holds the
                 // unstiffened web resistance.
                 StiffenerInspector.FcWbEd = dFWbEd;
                 StiffenerInspector.FcWbRd = dFWbRdbend;

                m_Report.AddSection(Prompts.Instance["JCheck_Beam_Compression"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Compression_Formula"]);
                // Stiffener resistance is added only when the web alone is exceeded, the rafter
                // stiffener exists and its resistance is at least 1e-06; otherwise the plain
                // formula is reported.
                if (dFWbEd < dFWbRdbend || dFWbEd == dFWbRdbend || StiffenerInspector.Stiffeners.bRaftStiff == false 
                    || StiffenerInspector.FcRaftStRd < 1e-06)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Compression_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Beam_Compression_Formula_Vals"],
                        Math.Abs(dFWbEd), om, 1, effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0, om, 1, rho, effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM1), AstDocReport.ParagraphStatus.kInequality);
                }
                else
                {
                    String formula = Prompts.Instance["JCheck_Beam_Compression_Formula_Extended"];
                    String formulaValues = GenericString.Format(Prompts.Instance["JCheck_Beam_Compression_Formula_Vals"],
                        Math.Abs(dFWbEd), om, 1, effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0, om, 1, rho, effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM1);

                    // The leading space joins the influence text onto the formula paragraph.
                    String influence = " " + Prompts.Instance["JCheck_RaftStiff_Compression_Influence"];

                    String influenceValues = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], StiffenerInspector.FcRaftStRd);

                    formula += influence;
                    formulaValues += influenceValues;

                    m_Report.AddParagraph(formula);
                    m_Report.AddParagraph(formulaValues, AstDocReport.ParagraphStatus.kInequality);
                    // The inequality then compares the force with web plus stiffener resistance.
                    dFWbRdbend += StiffenerInspector.FcRaftStRd;
                }


                result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFWbEd), dFWbRdbend);
            }
            else
            {
                dFWbEd = Math.Abs(dFWbEd);
                // Tension resistance has no om or rho reduction: effective width times tw times Fy
                // over gammaM0.
                double dFWbRdbend = effHaunchWidth * profData_SecBeam.tw * m_SecBeamMaterial.Fy / gammaM0;
                // As in the compression branch, the magnitude of the force is passed on here.
                StiffenerInspector.FtWbEd = dFWbEd;
                StiffenerInspector.FtWbRd = dFWbRdbend;
                m_Report.AddSection(Prompts.Instance["JCheck_Beam_Tension"]);
                m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Tension_Formula"]);
                // Same stiffener rule as the compression branch, using FtRaftStRd instead.
                if (dFWbEd < dFWbRdbend || dFWbEd == dFWbRdbend || StiffenerInspector.Stiffeners.bRaftStiff == false || StiffenerInspector.FtRaftStRd < 1e-06)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_Beam_Tension_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_Beam_Tension_Formula_Vals"],
                        Math.Abs(dFWbEd), effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0), AstDocReport.ParagraphStatus.kInequality);
                }
                else
                {
                    String formula = Prompts.Instance["JCheck_Beam_Tension_Formula_Extended"];
                    String formulaValues = GenericString.Format(Prompts.Instance["JCheck_Beam_Tension_Formula_Vals"],
                        Math.Abs(dFWbEd), effHaunchWidth, profData_SecBeam.tw, m_SecBeamMaterial.Fy, gammaM0);

                    String influence = " " + Prompts.Instance["JCheck_RaftStiff_Tension_Influence"];

                    // The tension influence values use the compression template, filled with
                    // FtRaftStRd.
                    String influenceValues = " " + GenericString.Format(Prompts.Instance["JCheck_CompressionStiff_Influence_Formula_Vals"], StiffenerInspector.FtRaftStRd);

                    formula += influence;
                    formulaValues += influenceValues;

                    m_Report.AddParagraph(formula);
                    m_Report.AddParagraph(formulaValues, AstDocReport.ParagraphStatus.kInequality);
                    dFWbRdbend += StiffenerInspector.FtRaftStRd;
                }

				result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFWbEd), dFWbRdbend);
            }
            return result;
        }

        /// <summary>
        /// For one side, derives the haunch moment, the beam and haunch flange forces, their
        /// components along the force direction and the web force. dM is multiplied by 1000 before
        /// meeting lengths, and dh repeats CheckHaunch's lever arm cases.
        /// </summary>
        private void ComputeHaunchDesignForces(double dM, double dN, double dV, double dN_proj, bool bOnTop,
            out double dFfBEd, out double dFfBEd_sloped, out double dMEdHaunch, out double dFfHEd, out double dFfHEd_sloped, out double dFWbEd)
        {

            double dh;

            if (bOnTop == false)
            {
                // Bottom side: shear times the haunch length plus half the column height over
                // cos(m_dAlphaBottom) is taken off the moment.
                dMEdHaunch = dM * 1000 - dV * (m_dBottomHaunchLength + m_dColumnHeight/ (2 * Math.Cos(m_dAlphaBottom)));
                // Beam flange force is the moment over H, minus half the axial force here and plus
                // half on the top side.
                dFfBEd = dMEdHaunch / profData_SecBeam.H - dN / 2;


                dh = 0.0;
                if (m_bTopHaunch == false)
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) - profData_SecBeam.tf/2 + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2);
                }
                else
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2) + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }


                // Example: dM 100, dh 500 and dN_proj 20 give 100000 / 500 - 10 = 190; the top
                // side adds instead, giving 210.
                dFfHEd = dM * 1000/dh - dN_proj/2;
                // Force along the haunch force direction: with beta 0.3 rad, 190 / 0.955 is about
                // 198.9.
                dFfHEd_sloped = dFfHEd / Math.Cos(m_dBetaBottom);
                // Component across the rafter: with alpha 0.1, 198.9 * sin(0.2) is about 39.5; for
                // angle differences below pi it keeps the sign of dFfHEd_sloped.
                dFWbEd = dFfHEd_sloped * Math.Sin(Math.Abs(m_dBetaBottom - m_dAlphaBottom));
                // Beam flange force left after taking off the sloped haunch force's component
                // along the rafter.
                dFfBEd_sloped = dFfBEd - dFfHEd_sloped * Math.Cos(m_dBetaBottom - m_dAlphaBottom);

            }
            else
            {
                // Top side: only the top haunch length levers the shear.
                dMEdHaunch = dM * 1000 - dV * (m_dTopHaunchLength);
                dFfBEd = dMEdHaunch / profData_SecBeam.H + dN / 2;


                dh = 0.0;
                if (m_bBottomHaunch == false)
                {
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaTop) - profData_SecBeam.tf/2 + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }
                else
                {
                    // With both haunches the top side uses the same lever arm as the bottom,
                    // including cos(m_dAlphaBottom).
                    dh = profData_SecBeam.H / Math.Cos(m_dAlphaBottom) + (m_dBottomHaunchHeight - m_dBottomHaunchFlange / 2) + (m_dTopHaunchHeight - m_dTopHaunchFlange / 2);
                }

                dFfHEd = dM *1000 /dh +dN_proj/2;
                dFfHEd_sloped = dFfHEd / Math.Cos(m_dBetaTop);
                dFWbEd = dFfHEd_sloped * Math.Sin(Math.Abs(m_dBetaTop - m_dAlphaTop));
                dFfBEd_sloped = dFfBEd - dFfHEd_sloped * Math.Cos(m_dBetaTop - m_dAlphaTop);
            }
        }

        /// <summary>
        /// Plain accessors for the fields above; the setters store without checks, so values must
        /// be in the units and radians the formulas expect.
        /// </summary>
        public double SecBeamFlange
        {
            get
            {
                return m_dSecBeamFlange;
            }
            set
            {
                m_dSecBeamFlange = value;
            }
        }

        public double SecBeamHeight
        {
            get
            {
                return m_dSecBeamHeight;
            }
            set
            {
                m_dSecBeamHeight = value;
            }
        }

        public double ColumnHeight
        {
            get
            {
                return m_dColumnHeight;
            }
            set
            {
                m_dColumnHeight = value;
            }
        }

        /// <summary>
        /// Enables the top haunch chapter in Check and makes the top flange set the effective width
        /// in CheckBeam.
        /// </summary>
        public bool TopHaunch
        {
            get
            {
                return m_bTopHaunch;
            }
            set
            {
                m_bTopHaunch = value;
            }
        }

        public double TopHaunchWeb
        {
            get
            {
                return m_dTopHaunchWeb;
            }
            set
            {
                m_dTopHaunchWeb = value;
            }

        }

        public double TopHaunchFlange
        {
            get
            {
                return m_dTopHaunchFlange;
            }
            set
            {
                m_dTopHaunchFlange = value;
            }
        }

        public double TopHaunchHeight
        {
            get
            {
                return m_dTopHaunchHeight;
            }
            set
            {
                m_dTopHaunchHeight = value;
            }
        }

        public double TopHaunchLength
        {
            get
            {
                return m_dTopHaunchLength;
            }
            set
            {
                m_dTopHaunchLength = value;
            }
        }

        public double TopHaunchWidth
        {
            get
            {
                return m_dTopHaunchWidth;
            }
            set
            {
                m_dTopHaunchWidth = value;
            }
        }

        /// <summary>
        /// Radians; used in the angle condition and the top web force.
        /// </summary>
        public double AlphaTop
        {
            get
            {
                return m_dAlphaTop;
            }
            set
            {
                m_dAlphaTop = value;
            }
        }

        public double BetaTop
        {
            get
            {
                return m_dBetaTop;
            }
            set
            {
                m_dBetaTop = value;
            }
        }

        public bool BottomHaunch
        {
            get
            {
                return m_bBottomHaunch;
            }
            set
            {
                m_bBottomHaunch = value;
            }
        }

        public double BottomHaunchWeb
        {
            get
            {
                return m_dBottomHaunchWeb;
            }
            set
            {
                m_dBottomHaunchWeb = value;
            }
        }

        public double BottomHaunchFlange
        {
            get
            {
                return m_dBottomHaunchFlange;
            }
            set
            {
                m_dBottomHaunchFlange = value;
            }
        }

        public double BottomHaunchHeight
        {
            get
            {
                return m_dBottomHaunchHeight;
            }
            set
            {
                m_dBottomHaunchHeight = value;
            }
        }

        public double BottomHaunchLength
        {
            get
            {
                return m_dBottomHaunchLength;
            }
            set
            {
                m_dBottomHaunchLength = value;
            }
        }

        public double BottomHaunchWidth
        {
            get
            {
                return m_dBottomHaunchWidth;
            }
            set
            {
                m_dBottomHaunchWidth = value;
            }
        }
        /// <summary>
        /// Radians; also divides H in the lever arm spanning both haunches, for the top side too.
        /// </summary>
        public double AlphaBottom
        {
            get
            {
                return m_dAlphaBottom;
            }
            set
            {
                m_dAlphaBottom = value;
            }

        }
        public double BetaBottom
        {
            get
            {
                return m_dBetaBottom;
            }
            set
            {
                m_dBetaBottom = value;
            }
        }

        /// <summary>
        /// Added to the flange thickness in the flange yield resistance; stays 0 unless set.
        /// </summary>
        public double AdditionalPlateThickness
        {
            get
            {
                return m_dAdditionalPlateThickness;
            }
            set
            {
                m_dAdditionalPlateThickness = value;
            }
        }

        /// <summary>
        /// Replaces the default of 4 set by the constructor.
        /// </summary>
        public double BeamWeldThickness
        {
            get
            {
                return m_dBeamWeldThickness;
            }
            set
            {
                m_dBeamWeldThickness = value;
            }
        }

        /// <summary>
        /// These six hold double.MaxValue until CheckHaunch runs for their side; the setters allow
        /// overwriting, and a later Check replaces the values for the sides it runs.
        /// </summary>
        public double FfHEd_sloped_top
        {
            get
            {
                return m_dFfHEd_sloped_top;
            }
            set
            {
                m_dFfHEd_sloped_top = value;
            }
        }

        public double FfHEd_top
        {
            get
            {
                return m_dFfHEd_top;
            }
            set
            {
                m_dFfHEd_top = value;
            }
        }

        public double FfBEd_sloped_top
        {
            get
            {
                return m_dFfBEd_sloped_top;
            }
            set
            {
                m_dFfBEd_sloped_top = value;
            }
        }

        public double FfHEd_sloped_bottom
        {
            get
            {
                return m_dFfHEd_sloped_bottom;
            }
            set
            {
                m_dFfHEd_sloped_bottom = value;
            }
        }

        public double FfHEd_bottom
        {
            get
            {
                return m_dFfHEd_bottom;
            }
            set
            {
                m_dFfHEd_bottom = value;
            }
        }

        public double FfBEd_sloped_bottom
        {
            get
            {
                return m_dFfBEd_sloped_bottom;
            }
            set
            {
                m_dFfBEd_sloped_bottom = value;
            }
        }

        /// <summary>
        /// Read on every CheckBeam call, so a null value there throws a NullReferenceException.
        /// </summary>
        public StiffenersStrengthCheck StiffenerInspector
        {
            get
            {
                return m_StiffenerInspector;
            }
            set
            {
                m_StiffenerInspector = value;
            }
        }

        /// <summary>
        /// Write-only; set before Check for a haunch without flange.
        /// </summary>
        public bool HaunchFlangeMissing
        {
            set
            {
                m_bHaunchFlangeMissing = value;
            }
        }

    }
}
