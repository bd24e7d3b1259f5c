/*
 * Checks a connection plate or angle against a shear force, either in the main direction (Check)
 * or in the other direction (CheckOnOtherDir), and writes every step into a shared
 * JointDesignReport. Each pass opens a heading and then runs up to three comparisons: plastic
 * shear on the gross area, ultimate shear on the area net of holes, and block tear around the bolt
 * group when the pattern has bolts in both directions. Each comparison goes through
 * JointDesignReport.Inequality, which prints the verdict and records the capacity, and the
 * CheckState results are OR-ed together. The constructor only sets defaults, so the count of
 * identical objects, slot data, sign of V and eccentricity must be set through the properties
 * before calling a check.
 */
using System;
using System.Windows.Forms;
using VBUtilities;
using DSCGeomCOMWrapper;
using DSCProfilesAccessCOMWrapper;
using ASTControlsCOMWrapper;
using Csi.AstorLibs;
using Csi.AstSteelAutomation;
using DotNetRoots.DatabaseAccess;
using AstDocReport;


namespace EC3JointDesign
{
    // ==============================================================
    /// <summary>
    /// This class provides support for implementing the functionality according to the design of
    /// plate connection with shear forces applied on bolts.
    /// </summary>
    class ShearVerification
    {
        // Private 'regular' member variables.
        private UnitFormattableString        m_UnitFormattableString;
        /// <summary>
        /// Shared report. Every heading, formula and verdict is appended to it in call order, so
        /// the check methods must run while the intended chapter is current.
        /// </summary>
        private JointDesignReport            m_Report;
        private DesignSystem                 m_DesignSystem;
        /// <summary>
        /// The joint kind picks the heading level (chapter, section or subsection) and decides
        /// which joints use the two-path or doubled tear areas.
        /// </summary>
        private EC3Joints                    m_EC3Joint;

        // The rest of regular member variables.
        private Material                        m_ObjectMaterial;
        /// <summary>
        /// This can be null. In that case no holes are deducted from the ultimate-shear area and
        /// the tear check is skipped.
        /// </summary>
        private RectangularBoltPattern          m_BoltPattern;
        private double                          m_dObjectHeight;
        private double                          m_dObjectThickness;
        /// <summary>
        /// Multiplier applied to every resistance below. For example, 2 doubles each capacity.
        /// </summary>
        private int                             m_nNumberOfIdenticalConnObjs;
        /// <summary>
        /// For gussets and clip angles, this picks the heading text. For clip angles, it also picks
        /// ehL instead of ehR as the tear edge distance.
        /// </summary>
        private bool                            m_bShearCheckingOnMain;

        // For slotted holes.
        private int                             m_nSlottedHoles;
        /// <summary>
        /// Only the value 1 triggers the slotted-hole deduction, and only for DoubleSideClipAngle
        /// with SlottedHoles non-zero.
        /// </summary>
        private int                             m_nSlotDirection;

        /// <summary>
        /// True uses the top edge distance evT for the shear-side tear area. False uses evB.
        /// </summary>
        private bool                            m_bPositiveSignOfV;

        // For eccentricity of the laoding, regarding tear.
        private bool    m_bIsEccentric;


        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ShearVerification(EC3Joints _EC3Joint, UnitsManager UM, JointDesignReport Report,
            DesignSystem _DesignSystem, RectangularBoltPattern pattern,
            double dObjectHeight, double dObjectThickness, Material ObjectMaterial)
        {
            m_EC3Joint              = _EC3Joint;
            m_Report                = Report;
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_DesignSystem          = _DesignSystem;
            m_dObjectHeight         = dObjectHeight;
            m_dObjectThickness      = dObjectThickness;
            // These defaults describe one object, round holes, positive V and concentric loading
            // until the properties change them.
            m_nNumberOfIdenticalConnObjs = 1;
            m_ObjectMaterial        = ObjectMaterial;
            m_BoltPattern           = pattern;
            m_bShearCheckingOnMain  = false;

            m_nSlottedHoles         =  0;
            m_nSlotDirection        =  0;

            m_bPositiveSignOfV      =  true;
            m_bIsEccentric          =  false;
        }

        /// <summary>
        /// This method is the iterface of the functionality that will be used from external classes
        /// or internal methods of this class.
        /// </summary>
        public CheckState Check(double dV)
        {
            CheckState cRes = CheckState.kOK;
            // End-plate and haunch joints open a chapter. Gussets open a section. Every other
            // joint kind falls to the clip-angle branch and opens a chapter.
            if (m_EC3Joint == EC3Joints.HaunchEndPlate || m_EC3Joint == EC3Joints.MomentEndPlate
               || m_EC3Joint == EC3Joints.SingleSideEndPlate || m_EC3Joint == EC3Joints.FlangeHaunch || m_EC3Joint == EC3Joints.ApexSingleHaunch)
                m_Report.AddChapter(Prompts.Instance["JCheck_PlateShearChecking"]);
            else if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
            {
                // For gussets, ShearCheckingOnMain chooses between the plain plate-shear heading
                // and the "OnY" heading.
                if (m_bShearCheckingOnMain)
                    m_Report.AddSection(Prompts.Instance["JCheck_PlateShearChecking"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_PlateShearCheckingOnY"]);
            }
            // Clip angle.
            else
            {
                // This branch catches every joint kind not listed above, not only clip angles.
                if (m_bShearCheckingOnMain)
                    m_Report.AddChapter(Prompts.Instance["JCheck_AngleShearCheckingOnMain"]);
                else
                    m_Report.AddChapter(Prompts.Instance["JCheck_AngleShearCheckingOnSec"]);
              }

            cRes |= CheckObject(dV);
            return (cRes);
        }

        /// <summary>
        /// Unlike Check, this adds only a section heading, never a chapter. It hands dN to
        /// CheckObjectOnOtherDir, which swaps the vertical bolt data for the horizontal data.
        /// </summary>
        public CheckState CheckOnOtherDir(double dN)
        {
            CheckState cRes = CheckState.kOK;

            m_Report.AddSection(Prompts.Instance["JCheck_PlateShearCheckingOnX"]);

            cRes |= CheckObjectOnOtherDir(dN);

            return (cRes);
        }
        /// <summary>
        /// Get functions.
        /// </summary>
        private UnitFormattableString GenericString { get { return (m_UnitFormattableString); } }

        /// <summary>
        /// This function validates plate height and thickness due to shear action on bolts.
        /// </summary>
        private CheckState CheckObject(double dV)
        {
            // 1. EN 1993-1-1, 6.2.6.

            //EN-1993-1-1:2005.  6.2.6: Shear.
            //(3) "The shear resistance of the cross section is determined using"
            //    V.Ed <= V.c.Rd

            //EN-1993-1-1:2005.  6.2.6: Shear.
            //(5) "Where (for hot rolled I and H profiles), the shear load is parallel to the web, the plastic shear area Av may be calculated as follows..."
            //    b                -> Av
            //    A - 2 * b * tf   -> A

            CheckState cRes = CheckState.kOK;

            // The partial factors are looked up by name on each call. gammaM0 divides the yield
            // terms, and gammaM2 divides the ultimate terms.
            double dbM0 = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dbM2 = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            // 1.a. EN 1993-1-1, 6.2.6 (3) plastic resistance to shear.
            if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);

            // This is the gross-section plastic shear resistance n·Fy·h·t/(γM0·√3). With n=1,
            // Fy=235, h=200, t=10 and γM0=1.0, it gives 470000/1.732 ≈ 271355.
            double dbCheck = NumberOfIdenticalConnObjs * m_ObjectMaterial.Fy * (m_dObjectHeight * m_dObjectThickness) / (dbM0 * System.Math.Sqrt(3.0));

            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            // The arguments fill the placeholders of the prompt by position, so their order must
            // match the prompt text.
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"],
                                                         dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fy,
                                                         m_dObjectHeight * m_dObjectThickness, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);

            // This passes when dV is below dbCheck or equal within Utils.Equals. Because the key
            // is "Inequality_Force", the report also prints the ratio 100·|dV/dbCheck| and records
            // the capacity under the current chapter and section names.
            cRes |= m_Report.Inequality("Inequality_Force", dV, dbCheck);

            // 1.b. EN 1993-1-1, 6.2.6 (3) ultimate resistance to shear on Av.
            if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);

            double dbArea = 0.0;
            // Without a pattern, or with nv equal to 0, the gross area is used. Otherwise the
            // height loses nv full vertical hole lengths. For example, h=200, nv=3, VertLength=22
            // and t=10 give (200−66)·10=1340.
            if (m_BoltPattern != null && m_BoltPattern.nv != 0)
            {
                // Slotted holes parallel to the load are deducted only for double-sided clip
                // angles, and every hole is treated as slotted.
                if (m_EC3Joint == EC3Joints.DoubleSideClipAngle && m_nSlottedHoles != 0 && m_nSlotDirection == 1)
                {
                    // If there are slotted holes and are parallel to the load, the area  should be subtracted
                    //with the half of the slot's length: the analysis is done with consdering the worst case scenario, that is all holes are slotted:

                    double dbInitialEdgeDist = System.Math.Min(m_BoltPattern.evT - ((0.5 * m_BoltPattern.Hole.VertLength[0]) - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) * 0.5),
                                                                m_BoltPattern.evB - ((0.5 * m_BoltPattern.Hole.VertLength[0]) - (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) * 0.5));
                    // The spacing shrinks on both sides by the slot's extra half-length beyond a
                    // round hole. With sv=70, VertLength=30, d=20 and tolerance 2, the extra is
                    // 15−11=4, so the spacing becomes 62.
                    double dbHorizSpacing = m_BoltPattern.sv - 2.000 * ((m_BoltPattern.Hole.VertLength[0] * 0.5) - ((m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance) * 0.5));
                    // Continuing with h=200, nv=2 and evT=evB=40, the reduced edge is 36. The last
                    // term is 200−72−62=66, so the area is (200−60−66)·t=74·t.
                    dbArea = (m_dObjectHeight - (m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[0])
                        - (m_dObjectHeight - 2.000 * dbInitialEdgeDist - (m_BoltPattern.nv - 1) * dbHorizSpacing))
                        * m_dObjectThickness;
                }
                else
                    dbArea = (m_dObjectHeight - (m_BoltPattern.nv * m_BoltPattern.Hole.VertLength[0])) * m_dObjectThickness;
            }
            else
                dbArea = m_dObjectHeight * m_dObjectThickness;

            // This is the net-section ultimate shear resistance n·0.9·Fu·A/(γM2·√3), which uses Fu
            // where the previous check used Fy.
            dbCheck = NumberOfIdenticalConnObjs * 0.9 * m_ObjectMaterial.Fu * dbArea / (dbM2 * System.Math.Sqrt(3.0));

            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"],
                                                         dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu,
                                                         dbArea, dbM2, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);

            // This result is OR-ed in, so a failure here counts even if the yield check passed.
            cRes |= m_Report.Inequality("Inequality_Force", dV, dbCheck);

            // 2. EN 1993-1-8, Table 3.4: Shear bolt tear on there is one bolt per row.
            if (m_BoltPattern != null && m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]);

                // The tension-side edge distance defaults to the right edge. Only clip-angle
                // joints checked on the main member switch it to the left edge.
                double dSpacing = m_BoltPattern.ehR;
                if (m_EC3Joint == EC3Joints.ClipAngle || m_EC3Joint == EC3Joints.ClipAngleSkewed || m_EC3Joint == EC3Joints.DoubleSideClipAngle)
                    if (m_bShearCheckingOnMain)
                        dSpacing = m_BoltPattern.ehL;

                // This is the tension-side net area along a row: edge + (nh−1)·sh −
                // (nh−0.5)·HorizLength. With ehR=40, nh=2, sh=60, HorizLength=22 and t=10, it
                // gives (40+60−33)·10=670.
                double dbArea1 = (dSpacing + (m_BoltPattern.nh - 1) * m_BoltPattern.sh - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness;
                // For these joints the tension area is the smaller of two paths: one across both
                // outer edges, and one across the inner width. Both paths use ehR and ehL,
                // whatever dSpacing holds.
                if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.SingleSideEndPlate || m_EC3Joint == EC3Joints.FlangeHaunch
                    || m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset || m_EC3Joint == EC3Joints.ApexSingleHaunch)
                {
                    // The inner width is the sum of the pattern's intermediate column distances.
                    double dbBeamWidth = 0;
                    for (int i = 0; i < m_BoltPattern.IntermedDistCols.Length; ++i)
                        dbBeamWidth = dbBeamWidth + m_BoltPattern.IntermedDistCols[i];
                    dbArea1 = System.Math.Min((m_BoltPattern.ehR + m_BoltPattern.ehL + (m_BoltPattern.nh - 2) * m_BoltPattern.sh
                                                - (m_BoltPattern.nh - 1) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness,
                                              (dbBeamWidth - m_BoltPattern.ehR - m_BoltPattern.ehL - (m_BoltPattern.nh - 1) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness);
                }

                // The loaded edge follows the sign of V. Positive V measures from the top edge,
                // and negative V measures from the bottom edge.
                double dEdgeDistance = m_BoltPattern.evT;
                if (!m_bPositiveSignOfV) 
                    dEdgeDistance = m_BoltPattern.evB;

                // This is the shear-side net area down the bolt column: h − edge −
                // (nv−0.5)·VertLength. With h=200, evT=40, nv=3 and VertLength=22, it gives 105·t.
                double dbArea2 = (m_dObjectHeight - dEdgeDistance - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness;
                // For these joint kinds the shear-side area is doubled before it enters the tear
                // resistance.
                if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.SingleSideEndPlate || m_EC3Joint == EC3Joints.FlangeHaunch
                    || m_EC3Joint == EC3Joints.ApexSingleHaunch || m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    dbArea2 *= 2;

                // Eccentric loading halves the tension term of the tear resistance. It also
                // selects the prompts without the "2" suffix.
                if (m_bIsEccentric)
                {
                    // As an example, take Fu=360, A1=670, γM2=1.25, Fy=235, A2=1050 and γM0=1.0.
                    // The result is 0.5·360·670/1.25 + 235·1050/1.732 ≈ 96480 + 142465 ≈ 238945.
                    double dbCheck2 = NumberOfIdenticalConnObjs * (0.5 * m_ObjectMaterial.Fu * dbArea1 / dbM2 +
                                                                        m_ObjectMaterial.Fy * dbArea2 / (dbM0 * System.Math.Sqrt(3.0)));

                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"],
                                                                 dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, dbArea1,
                                                                 dbM2, m_ObjectMaterial.Fy, dbArea2, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);
                    cRes |= m_Report.Inequality("Inequality_Force", dV, dbCheck2);
                }
                else
                {
                    // Concentric loading uses the full tension term Fu·A1/γM2 and the "2"-suffixed
                    // prompts.
                    double dbCheck2 = NumberOfIdenticalConnObjs * (m_ObjectMaterial.Fu * dbArea1 / dbM2 +
                        m_ObjectMaterial.Fy * dbArea2 / (dbM0 * System.Math.Sqrt(3.0)));

                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula2"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"],
                                                                 dV, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, dbArea1,
                                                                 dbM2, m_ObjectMaterial.Fy, dbArea2, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);
                    cRes |= m_Report.Inequality("Inequality_Force", dV, dbCheck2);
                }
            }

            // The combined state is returned, and each verdict has already been written to the
            // report.
            return (cRes);
        }


        /// <summary>
        /// This function validates plate height and thickness due to shear action on bolts.
        /// </summary>
        private CheckState CheckObjectOnOtherDir(double dN)
        {
            // 1. EN 1993-1-1, 6.2.6.

            //EN-1993-1-1:2005.  6.2.6: Shear.
            //(3) "The shear resistance of the cross section is determined using"
            //    V.Ed <= V.c.Rd

            //EN-1993-1-1:2005.  6.2.6: Shear.
            //(5) "Where (for hot rolled I and H profiles), the shear load is parallel to the web, the plastic shear area Av may be calculated as follows..."
            //    b                -> Av
            //    A - 2 * b * tf   -> A

            CheckState cRes = CheckState.kOK;

            // This mirrors CheckObject for the force in the other direction. It uses the same
            // partial factors and the same gross area h·t.
            double dbM0 = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double dbM2 = DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            // 1.a. EN 1993-1-1, 6.2.6 (3) plastic resistance to shear.
            if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearYield"]);

            // The plastic resistance formula matches the main direction. Only the acting force dN
            // and the prompt keys differ.
            double dbCheck = NumberOfIdenticalConnObjs * m_ObjectMaterial.Fy * (m_dObjectHeight * m_dObjectThickness) / (dbM0 * System.Math.Sqrt(3.0));


            // These are the "OtherDir" prompt variants for the formula text. The numeric line
            // reuses the main-direction values prompt.
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_FormulaOtherDir"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearYield_Formula_ExtendedOtherDir"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"],
                                                         dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fy,
                                                         m_dObjectHeight * m_dObjectThickness, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);
            cRes |= m_Report.Inequality("Inequality_Force", dN, dbCheck);

            // 1.b. EN 1993-1-1, 6.2.6 (3) ultimate resistance to shear on Av.
            if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                m_Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);
            else
                m_Report.AddSection(Prompts.Instance["JCheck_ShearUltimate"]);

            double dbArea = 0.0;
            // Holes are deducted using the horizontal count nh and HorizLength, still taken from
            // ObjectHeight. For example, h=200, nh=2 and HorizLength=22 give 156·t.
            if (m_BoltPattern != null && m_BoltPattern.nh != 0)
                dbArea = (m_dObjectHeight - (m_BoltPattern.nh * m_BoltPattern.Hole.HorizLength[0])) * m_dObjectThickness;
            else
                dbArea = m_dObjectHeight * m_dObjectThickness;

            // This is the same 0.9·Fu net-section ultimate formula as the main direction.
            dbCheck = NumberOfIdenticalConnObjs * 0.9 * m_ObjectMaterial.Fu * dbArea / (dbM2 * System.Math.Sqrt(3.0));

            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_FormulaOtherDir"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckShearUltimate_Formula_ExtendedOtherDir"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"],
                                                         dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu,
                                                         dbArea, dbM2, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);

            // This verdict is also recorded under the current chapter and section names through
            // Inequality.
            cRes |= m_Report.Inequality("Inequality_Force", dN, dbCheck);


            // 2. EN 1993-1-8, Table 3.4: Shear bolt tear on there is one bolt per row.
            if (m_BoltPattern != null && m_BoltPattern.nv != 0 && m_BoltPattern.nh != 0)
            {
                if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                else
                    m_Report.AddSection(Prompts.Instance["JCheck_ShearTear"]);

                // Here the tension-side tear area runs along the vertical direction, using evT,
                // sv, nv and VertLength in place of the horizontal data.
                double dbArea1 = (m_BoltPattern.evT + (m_BoltPattern.nv - 1) * m_BoltPattern.sv - (m_BoltPattern.nv - 0.5) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness;
                // This joint list omits ApexSingleHaunch, so that joint keeps the single-path
                // tension area in this direction.
                if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.SingleSideEndPlate || m_EC3Joint == EC3Joints.FlangeHaunch
                    || m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                {
                    // The inner height is the sum of the pattern's intermediate row distances,
                    // used as the second tension path.
                    double dbBeamHeight = 0;
                    for (int i = 0; i < m_BoltPattern.IntermedDistRows.Length; ++i)
                        dbBeamHeight = dbBeamHeight + m_BoltPattern.IntermedDistRows[i];
                    dbArea1 = System.Math.Min((m_BoltPattern.evT + m_BoltPattern.evB + (m_BoltPattern.nv - 2) * m_BoltPattern.sv
                                                - (m_BoltPattern.nv - 1) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness,
                                               (dbBeamHeight - m_BoltPattern.evT - m_BoltPattern.evB - (m_BoltPattern.nv - 1) * m_BoltPattern.Hole.VertLength[0]) * m_dObjectThickness);
                }

                // The shear-side area always starts from ehR. No sign setting changes the edge in
                // this direction.
                double dbArea2 = (m_dObjectHeight - m_BoltPattern.ehR - (m_BoltPattern.nh - 0.5) * m_BoltPattern.Hole.HorizLength[0]) * m_dObjectThickness;
                if (m_EC3Joint == EC3Joints.MomentEndPlate || m_EC3Joint == EC3Joints.SingleSideEndPlate || m_EC3Joint == EC3Joints.FlangeHaunch
                    || m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    dbArea2 *= 2;

                // In this direction the halved tension term applies only to eccentric TripleGusset
                // joints. Every other joint uses the full term.
                if (m_bIsEccentric && m_EC3Joint == EC3Joints.TripleGusset)
                {
                    double dbCheck2 = NumberOfIdenticalConnObjs * (0.5 * m_ObjectMaterial.Fu * dbArea1 / dbM2 +
                                                                        m_ObjectMaterial.Fy * dbArea2 / (dbM0 * System.Math.Sqrt(3.0)));

                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"],
                                                                 dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, dbArea1,
                                                                 dbM2, m_ObjectMaterial.Fy, dbArea2, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);
                    cRes |= m_Report.Inequality("Inequality_Force", dN, dbCheck2);
                }
                else
                {
                    double dbCheck2 = NumberOfIdenticalConnObjs * (m_ObjectMaterial.Fu * dbArea1 / dbM2 +
                                                                        m_ObjectMaterial.Fy * dbArea2 / (dbM0 * System.Math.Sqrt(3.0)));

                    // The "2OtherDir" prompts describe the full-tension-term formula, and the
                    // values line reuses the main-direction prompt.
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula2OtherDir"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckShearTear_Formula_Extended2OtherDir"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"],
                                                                 dN, NumberOfIdenticalConnObjs, m_ObjectMaterial.Fu, dbArea1,
                                                                 dbM2, m_ObjectMaterial.Fy, dbArea2, dbM0, System.Math.Sqrt(3.0)), ParagraphStatus.HL_ITALIC);
                    cRes |= m_Report.Inequality("Inequality_Force", dN, dbCheck2);
                }
            }

            // The OR-ed state of the two or three checks that ran is returned.
            return (cRes);
        }

        /// <summary>
        /// Properties.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            // This is read by every resistance formula, so it must be set before Check or
            // CheckOnOtherDir.
            set { m_nNumberOfIdenticalConnObjs = value; }
            get { return (m_nNumberOfIdenticalConnObjs); }
        }

        /// <summary>
        /// Set this before Check, because it changes both the heading text and, for clip angles,
        /// the tear edge distance.
        /// </summary>
        public bool ShearCheckingOnMain
        {
            set { m_bShearCheckingOnMain = value; }
            get { return (m_bShearCheckingOnMain); }
        }

        /// <summary>
        /// The setter lets the same object be checked again with another height between calls.
        /// </summary>
        public double ObjectHeight
        {
            set { m_dObjectHeight = value; }
            get { return (m_dObjectHeight); }
        }
        /// <summary>
        /// Any non-zero value marks the holes as slotted for the clip-angle deduction.
        /// </summary>
        public int SlottedHoles
        {
            get { return m_nSlottedHoles; }
            set { m_nSlottedHoles = value; }
        }
        /// <summary>
        /// Only the value 1 enables the slotted-hole area deduction in CheckObject.
        /// </summary>
        public int SlotedDirection
        {
            get { return m_nSlotDirection; }
            set { m_nSlotDirection = value; }
        }

        /// <summary>
        /// Set this to false when V acts the other way, so that the bottom edge distance evB is
        /// used in the tear check.
        /// </summary>
        public bool PositiveSignOfV
        {
            set { m_bPositiveSignOfV = value; }
            get { return m_bPositiveSignOfV; }
        }

        /// <summary>
        /// This is write-only and defaults to false. Set it to true to halve the tension term in
        /// the tear resistance.
        /// </summary>
        public bool IsEccentric
        {
            set { m_bIsEccentric = value; }
        }
    }
    // ==============================================================
}
