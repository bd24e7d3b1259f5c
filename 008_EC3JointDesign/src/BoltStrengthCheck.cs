/*
 * Checks the bolts of one steel joint against formulas that the inline comments tie to EN
 * 1993-1-8, and writes every step to a JointDesignReport. The constructor takes the bolt pattern,
 * the connected plate thicknesses and their tensile strengths, and sets default options. Callers
 * adjust options through the properties, then call Check or one of the public checks. Check looks
 * up the bolt ultimate strength, fills the thickness sums, writes the chapter title and spacing
 * conditions, and then runs the shear checks and the bearing check. Every check returns a
 * CheckState, and the results are OR-ed together. Shared fields such as m_dFub and m_dMinFvbRd
 * link the checks, so the order of calls matters.
 */
using System;
using System.Collections.Generic;
using AstDocReport;

using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// Holds the state for checking one bolt group. The properties hold the inputs, and fields such
    /// as m_dFub, m_dMinFvbRd and the slot settings are rewritten while the checks run. A new
    /// instance should be set up for each bolt group, because the checks read values that earlier
    /// calls left behind.
    /// </summary>
    class BoltStrengthCheck
    {
        /// <summary>
        /// Unit conversions for formatted strings in chapters and sections
        /// </summary>
        UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Report for listing calculation steps
        /// </summary>
        JointDesignReport m_Report;
        /// <summary>
        /// Rectangular bolt pattern for checking
        /// </summary>
        RectangularBoltPattern m_BoltPattern;
        /// <summary>
        /// Reference to design system
        /// </summary>
        DesignSystem m_DesignSystem;
        /// <summary>
        /// Thread condition for the bolts.
        /// </summary>
        eBoltThreadCondition m_ThreadCondition;
        /// <summary>
        /// EC3 Joint the verification is about
        /// </summary>
        EC3Joints m_EC3Joint;
        /// <summary>
        /// EN standard
        /// </summary>
        eStandardEN m_StandardEN;
        /// <summary>
        /// Bolts type option
        /// </summary>
        eBoltsOption m_BoltsOption;
        /// <summary>
        /// Slip resistant option
        /// </summary>
        eSlipResistant m_SlipResistant;
        /// <summary>
        /// Steel type option
        /// </summary>
        eSteel m_Steel;
        /// <summary>
        /// Bolt standard
        /// </summary>
        string m_sBoltStandard;
        /// <summary>
        /// Bolt type (material)
        /// </summary>
        string m_sBoltMaterial;
        /// <summary>
        /// Secondary beam width
        /// </summary>
        double m_dSecBeamWidth;
        /// <summary>
        /// Beam's web thickness
        /// </summary>
        double m_dBeamWebThickness;
        /// <summary>
        /// Secondary beam flange
        /// </summary>
        double m_dSecBeamFlange;
        /// <summary>
        /// Nominal ultimate tensile bolt strength
        /// </summary>
        double m_dFub;
        /// <summary>
        /// Sum of Ti (thickness of the plate/assembly)
        /// </summary>
        double m_dTiSum_OnPlate;
        /// <summary>
        /// Sum of Ti (thickness of the plate/assembly)
        /// </summary>
        double m_dTiSum_OnBeam;
        /// <summary>
        /// Bolt's Fv,Rd
        /// </summary>
        double m_dMinFvbRd;
        /// <summary>
        /// mu
        /// </summary>
        double m_dFrictionCoefficient;
        /// <summary>
        /// Partial safety factor gamma (Mb)
        /// </summary>
        double m_dGammaMb;
        /// <summary>
        /// Sum of yi (distance between bolts)
        /// </summary>
        double m_dSum_yi;
        /// <summary>
        /// y (the farthest from the center)
        /// </summary>
        double m_dYmax;
        /// <summary>
        /// e(V) - the distance the load V is applied to
        /// </summary>
        double m_deV;
        /// <summary>
        /// e(N) - the distance the load N is applied to
        /// </summary>
        double m_deN;
        /// <summary>
        /// Partial safety factor gamma (M0)
        /// </summary>
        double m_dGammaM0;
        /// <summary>
        /// Nominal yield strength
        /// </summary>
        double m_dNominalYieldStrength;
        /// <summary>
        /// Distance between column flange and shortest moment arm in beam
        /// </summary>
        double m_dMomentArm;
        /// <summary>
        /// Number of flanges
        /// </summary>
        double m_nNumberOfFlanges;
        /// <summary>
        /// Modification coefficient for shear verification (additional)
        /// </summary>
        double m_dFvRdAdditional;
        /// <summary>
        /// Thicknesses of the plates (for bearing verification, web, flange)
        /// </summary>
        double[] m_ConnObjThickness;
        /// <summary>
        /// Tensile and thickness of the plates (for bearing verification, web, flange)
        /// </summary>
        double[] m_ConnObjTensileStrength;
        /// <summary>
        /// Vertical top offset
        /// </summary>
        double[] m_BoltVerticalTopOffset;
        /// <summary>
        /// Vertical bottom offset
        /// </summary>
        double[] m_BoltVerticalBottomOffset;
        /// <summary>
        /// Horizontal left offset
        /// </summary>
        double[] m_BoltHorizontalLeftOffset;
        /// <summary>
        /// Horizontal right offset
        /// </summary>
        double[] m_BoltHorizontalRightOffset;
        /// <summary>
        /// Number of identical connection objects (if all applied loads are doubled for example)
        /// </summary>
        int m_nNumberOfIdenticalConnObjs;
        /// <summary>
        /// Number of shear planes
        /// </summary>
        int m_nNumberOfShearPlanes;
        /// <summary>
        /// Number of objects to be connected
        /// </summary>
        int m_nNumberOfConnObjs;
        /// <summary>
        /// Slotted holes
        /// </summary>
        int m_nSlottedHoles;
        /// <summary>
        /// Slotted direction
        /// </summary>
        int m_nSlotDirection;
        /// <summary>
        /// Slotted holes on the secondary beam (m_nSlottedHoles is used for the steel plate)
        /// </summary>
        int m_nSlottedHolesOnMain;
        /// <summary>
        /// Slotted direction on main
        /// </summary>
        int m_nSlotDirectionOnMain;
        /// <summary>
        /// Bolt position for gusset joints
        /// </summary>
        int m_nBoltPositionForGussetJoints;
        /// <summary>
        /// Beam index for gusset joints (first, second or third)
        /// </summary>
        int m_nBeamIndex;
        /// <summary>
        /// Number of friction planes;
        /// </summary>
        int m_nNumberOfFrictionPlanes;
        /// <summary>
        /// Number of columns of the bolts
        /// </summary>
        int m_nNoOfColumns;
        /// <summary>
        /// Number of rows of the bolts
        /// </summary>
        int m_nNoOfRows;
        /// <summary>
        /// Stagger type
        /// </summary>
        int m_nStaggerType;
        /// <summary>
        /// Index of the bolt 
        /// </summary>
        int[] m_nBoltsIndex;
        /// <summary>
        /// Two counts of outer bolt rows. Index 0 counts from the start of the row spacings and
        /// index 1 from the end. getEdgeDistances leaves out the gaps at these positions when it
        /// takes the smallest pitch p1. GetHrData uses index 1 to size its lever-arm array. Both
        /// counts default to zero.
        /// </summary>
        int[] m_NumberOfOuterBolts;
        /// <summary>
        /// Checking on main
        /// </summary>
        bool m_bBoltCheckingOnMain;
        /// <summary>
        /// When true, and the bearing check is on the beam side with checking on main,
        /// GetCoefficients takes alpha-d from the pitch term p1/(3·d0) − 0.25 alone and ignores the
        /// end distance.
        /// </summary>
        bool m_bColumnSituation;
        /// <summary>
        /// Marks a circular tube base plate. VerifyConditions then skips the e1 checks and the
        /// extra base-plate maximum checks, and getEdgeDistances reports the pitch as p1 and copies
        /// it into p2.
        /// </summary>
        bool m_bCircularPlate;
        /// <summary>
        /// When true, ComputeShearForces flips the sign of the N·eN moment term. This applies only
        /// to double-side clip angles and splice joints.
        /// </summary>
        bool m_bAxialLoadIsAbove;
        /// <summary>
        /// In splice flange checks this picks the sign of the moment share. The upper flange adds
        /// NEd/arm per bolt and the lower flange subtracts it.
        /// </summary>
        bool m_bBoltCheckingOnUpperFlange;
        /// <summary>
        /// For splice joints this picks flange bolts (axial plus moment couple through MomentArm)
        /// or web bolts (eccentric group). It also picks the bearing subsection titles.
        /// </summary>
        bool m_bBoltCheckingOnFlange;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_EC3Joint"></param>
        /// <param name="_UM"></param>
        /// <param name="_Report"></param>
        /// <param name="_DesignSystem"></param>
        /// <param name="_Pattern"></param>
        /// <param name="_Thicknesses"></param>
        /// <param name="_TensileStrengths"></param>
        public BoltStrengthCheck(EC3Joints _EC3Joint, UnitsManager _UM, JointDesignReport _Report, DesignSystem _DesignSystem
                               , RectangularBoltPattern _Pattern, double[] _Thicknesses, double[] _TensileStrengths)
        {
            // Only references are kept. The pattern and the thickness and strength arrays are
            // stored as given, so later changes by the caller show up in the checks.
            m_EC3Joint = _EC3Joint;
            m_UnitFormattableString = new UnitFormattableString(_UM);
            m_Report = _Report;
            m_DesignSystem = _DesignSystem;

            m_BoltPattern = _Pattern;
            m_ConnObjThickness = _Thicknesses;
            m_ConnObjTensileStrength = _TensileStrengths;
            // The number of connected objects is the length of the thickness array. Index 0 is the
            // plate side and index 1 the beam or main side throughout the class, so most checks
            // need at least two entries.
            m_nNumberOfConnObjs = _Thicknesses.Length;

            //set default options
            m_ThreadCondition = eBoltThreadCondition.Threaded;
            m_StandardEN = eStandardEN.EN_10025;
            m_BoltsOption = eBoltsOption.Normal;
            m_SlipResistant = eSlipResistant.ServiceabilityLimitState;
            m_Steel = eSteel.kExposed;

            // The offset arrays get one slot more than the object count. getEdgeDistances reads
            // index 1 on the beam side, and GetHrData reads BoltVerticalBottomOffset[2], which
            // exists only when two or more thicknesses were passed or the arrays are replaced
            // through the properties.
            m_BoltVerticalTopOffset = new double[m_nNumberOfConnObjs+1]; //offsets
            m_BoltVerticalBottomOffset = new double[m_nNumberOfConnObjs + 1];
            m_BoltHorizontalLeftOffset = new double[m_nNumberOfConnObjs + 1];
            m_BoltHorizontalRightOffset = new double[m_nNumberOfConnObjs + 1];
            // The two outer-row counts start at zero. getEdgeDistances then compares against gap
            // index 0 and the last index, which lie outside its loop, so no spacing gap is left
            // out.
            m_NumberOfOuterBolts = new int[2];

            // One identical object and one shear plane are the neutral defaults. Both multiply the
            // thickness sum or the resistance, or divide the load, in later formulas.
            m_nNumberOfIdenticalConnObjs = 1;
            m_nNumberOfShearPlanes = 1;
    
            //default values...
            m_sBoltStandard = "6914";
            // The bolt grade string is compared exactly, for example "8.8" or "10.9", in
            // GetAlphaV, conditionIsVerify and the preloaded checks. It is also a lookup key
            // together with the standard.
            m_sBoltMaterial = "10.9";
            m_dSecBeamWidth = 0;
            m_nSlottedHoles = 0;
            m_nSlotDirection = 0;
            m_nSlottedHolesOnMain = 0;
            m_nSlotDirectionOnMain = 0;
            m_dFub = 0;
            m_bBoltCheckingOnMain = false;
            m_bColumnSituation = false;
            m_dBeamWebThickness = 0;
            m_dSecBeamFlange = 0;
            m_dTiSum_OnPlate = 0;
            m_dTiSum_OnBeam = 0;

            m_nBoltPositionForGussetJoints = 0;
            m_nBeamIndex = 0;
            // 1.0 stays the value only until BoltPunchingShearResistance computes the real minimum
            // for base plates. BoltShearAndTensionVerification uses it as FvRd for base plates,
            // after running the punching check in the same call.
            m_dMinFvbRd = 1.0;

            m_dSum_yi = 0;
            m_dYmax = 0;
            m_deV = 0;
            m_deN = 0;

            m_dMomentArm = 0;
            m_nStaggerType = 0;

            // A friction coefficient of 1 and one friction plane make the slip formulas neutral
            // until the caller sets real values through FrictionCoefficient and
            // NumberOfFrictionPlanes.
            m_dFrictionCoefficient = 1;
            m_nNumberOfFrictionPlanes = 1;
            m_bCircularPlate = false;
            m_bAxialLoadIsAbove = false;

            // The partial factors are read once here from the shared calculation instance. A later
            // change of those factors does not reach this object, except in
            // TensionVerificationUltimateLimitState, which reads gammaM0 again.
            m_dGammaMb = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMb");
            m_dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");

            // The spacing arrays hold an edge distance at index 0 and at the last index, with bolt
            // gaps in between, so the bolt count is the array length minus one. For example, a
            // column array of length 4 means 3 columns. Double-side clip angles are always treated
            // as one row.
            m_nNoOfColumns = m_BoltPattern.IntermedDistCols.Length - 1;
            m_nNoOfRows = (m_EC3Joint == EC3Joints.DoubleSideClipAngle) ? 1 : m_BoltPattern.IntermedDistRows.Length - 1;
        }
        /// <summary>
        /// Performs checking for all checkings required by all EC3 Joints (except for Base Plate Connection)
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <returns></returns>
        public CheckState Check(double dM, double dN, double dV)
        {
            // Starts at kOK. Each check below ORs its state in, so a failing state from any step
            // stays in the final result.
            CheckState result = CheckState.kOK;
            // Every check that follows reads m_dFub, so the lookup from the standard and material
            // strings has to come first.
            Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
            // For most joints, and for gusset bolts at a position other than zero, the thickness
            // sums are rebuilt: the plate side is the identical count times thickness[0], for
            // example 2 × 10 = 20, and the beam side is thickness[1]. Base plates, gusset position
            // 0, double-side clip angles and splices keep the values set through TiSum_OnPlate and
            // TiSum_OnBeam.
            if ((m_EC3Joint != EC3Joints.BasePlate && m_EC3Joint != EC3Joints.BasePlateCut && m_EC3Joint != EC3Joints.TubeBasePlate &&
                m_EC3Joint != EC3Joints.SingleGusset && m_EC3Joint != EC3Joints.DoubleGusset && m_EC3Joint != EC3Joints.DoubleSideClipAngle
                && m_EC3Joint != EC3Joints.TripleGusset && m_EC3Joint != EC3Joints.SpliceJoint) || m_nBoltPositionForGussetJoints != 0)
            {
                m_dTiSum_OnPlate = m_nNumberOfIdenticalConnObjs * m_ConnObjThickness[0];
                m_dTiSum_OnBeam = m_ConnObjThickness[1];
            }

            // The chapter title goes first so that the spacing conditions and all later sections
            // appear under it in the report.
            DisplayChapterName();
            result |= VerifyConditions();

            // Base plates of all four kinds get only the chapter and the spacing conditions here.
            // Their anchor-bolt checks are reached through BoltShearAndTensionVerification and
            // BoltPunchingShearResistance.
            switch (m_EC3Joint)
            {
                case EC3Joints.BasePlateCut:
                case EC3Joints.BasePlate:
                case EC3Joints.TubeBasePlate:
                case EC3Joints.CornerBasePlate:
                    break;
                default:
                    {
                        // Although named for tension, this holds the design shear per bolt that
                        // each shear check returns. BoltBearingVerification then uses it.
                        double dFtEd = 0;
                        // On the plate or secondary side, normal bolts get the eccentric group
                        // shear check. Preloaded bolts get the slip check, and with the
                        // serviceability option also a plain shear check of the same bolt force.
                        if (m_bBoltCheckingOnMain == false)
                        {
                            if (m_BoltsOption == eBoltsOption.Normal)
                            {
                                result |= BoltVerification(dM, dN, dV, out dFtEd);
                            }
                            else
                            {
                                result |= BoltPreloadedVerification(dM, dN, dV, out dFtEd);
                                if (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.ServiceabilityLimitState)
                                {
                                    result |= BoltShearVerification(dFtEd);
                                }
                            }
                        }
                        else
                        {
                            // On the main side, normal bolts, and preloaded bolts at
                            // serviceability, get the shear check first. Preloaded bolts then also
                            // get the slip check, whose output overwrites dFtEd before bearing.
                            if (m_BoltsOption == eBoltsOption.Normal || (m_BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.ServiceabilityLimitState))
                            {
                                result |= BoltVerificationOnMain(dM, dN, dV, ref dFtEd);
                            }
                            if (m_BoltsOption == eBoltsOption.Preloaded)
                            {
                                // Splice joints need the moment overload, because their flange
                                // bolts carry a couple M/arm. Other joints use the axial and shear
                                // overload.
                                if (m_EC3Joint == EC3Joints.SpliceJoint)
                                {
                                    result |= BoltPreloadedVerificationOnMain(dM, dN, dV, out dFtEd);
                                }
                                else
                                {
                                    result |= BoltPreloadedVerificationOnMain(dN, dV, out dFtEd);
                                }
                            }
                        }
                        // Bearing always gets the absolute loads and the last bolt force computed
                        // above. It checks the plate side and then, except for apex haunches, the
                        // beam side.
                        result |= BoltBearingVerification(Math.Abs(dN), Math.Abs(dV),dFtEd);
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// Determines the shear force for the joint
        /// </summary>
        /// <returns></returns>
        public double ComputeShearForce()
        {
            // Reloads m_dFub so this method gives a right value even before Check has run. It
            // writes nothing to the report.
            Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
            double Alfa, k1, Alfad, d0;
            GetCoefficients(out k1, out Alfad, out Alfa, out d0,true);
            // Bearing here includes the hole-shape factor, as in BoltBearingVerification.
            double FRdb = Alfa * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;
            FRdb *= Epsilon(0);
            double BoltNetArea = 0;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltNetArea);
            double BoltYieldStrength = AstorJointsCalculation.Instance.getBoltsYieldStrength(m_sBoltMaterial, m_sBoltStandard);
            // alpha-v falls linearly with the bolt yield strength. For example, 640 gives 0.44 −
            // 0.192 = 0.248.
            double AlfaV = 0.44 - 0.0003 * BoltYieldStrength;
            double FvbRd1 = AlfaV * m_dFub * BoltNetArea / m_dGammaMb;
            // The returned resistance per bolt is the smaller of bearing and the reduced shear.
            // This is the same minimum that BoltPunchingShearResistance stores for base plates.
            double FvbRd = Math.Min(FRdb, FvbRd1);
            return FvbRd;
        }
        /// <summary>
        /// Bolt shear and tension verification (this function calculates Fv,Ed and uses it to call the second function)
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dM"></param>
        /// <returns></returns>
        public CheckState BoltShearAndTensionVerification(double dN, double dV, double dM)
        {
            // Uses m_dFub without reloading it, so Check, ComputeShearForce or another method that
            // looks it up must have run first on this instance.
            CheckState result = CheckState.kOK;
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate ||
                m_EC3Joint == EC3Joints.CornerBasePlate)
            {
                m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_TensionVerification"]);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheckBolts_TensionVerification"]);
            }
            // The total bolt count is columns times rows. It and the identical-object count divide
            // the axial force evenly into the direct tension per bolt.
            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            double dFtEd = dN / (m_nNumberOfIdenticalConnObjs * nNumberOfBolts); //formula (3.20)
            double BoltNetArea = 0;
            double AlfaB = 0.9;
            Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltNetArea);
            // Tension resistance per bolt, 0.9·fub·As/gammaMb. For example, 0.9·1000·245/1.25 =
            // 176400.
            double FtRd = AlfaB * m_dFub * BoltNetArea / m_dGammaMb; //formula (3.6)
            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula"]);

            // Double-side clip angles add the moment share M·10³·ymax/Σyi. Ymax and Sum_Yi have no
            // default other than zero, so they must be set before this call.
            if (m_EC3Joint==EC3Joints.DoubleSideClipAngle )
            {
                dFtEd += dM * Math.Pow(10, 3) * m_dYmax / m_dSum_yi;
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended3"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals3"],
                    dN, m_nNumberOfIdenticalConnObjs, nNumberOfBolts, dM, m_dYmax, m_dSum_yi, AlfaB, m_dFub, BoltNetArea, m_dGammaMb), ParagraphStatus.kPSValues);

            }
            else
            {
                // A moment below 1E-6 counts as none, and only the axial share is reported.
                if (Math.Abs(dM) < 1E-6)
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals"],
                        dN, m_nNumberOfIdenticalConnObjs, nNumberOfBolts, AlfaB, m_dFub, BoltNetArea, m_dGammaMb), ParagraphStatus.kPSValues);
                }
                else
                {
                    double dH1 = 0, dHr_sum = 0;
                    // dH1 is the lever arm of the farthest row and dHr_sum the sum of squared
                    // lever arms from GetHrData, measured from the reference depth below the rows.
                    GetHrData(out dH1, out dHr_sum);
                    int RowsForEpsilonM = 0;
                    // Picks how many bolts share each row's moment tension: the horizontal count
                    // nh for end plates, gussets and the plain base plates, the vertical count nv
                    // for the rest. Tube base plates use 1 because GetHrData already weights each
                    // row by its bolt count.
                    switch (m_EC3Joint)
                    {
                        case EC3Joints.MomentEndPlate:
                        case EC3Joints.SingleGusset:
                        case EC3Joints.DoubleGusset:
                        case EC3Joints.TripleGusset:
                        case EC3Joints.BasePlateCut:
                        case EC3Joints.BasePlate:
                            RowsForEpsilonM = m_BoltPattern.nh;
                            break;
                        case EC3Joints.TubeBasePlate:
                            RowsForEpsilonM = 1;   // for tube base plate the value Math.Pow(10,3)*dM*dH1/dHr_sum should be zero
                            break;
                        default:
                            RowsForEpsilonM = m_BoltPattern.nv;
                            break;
                    }
                    // If no row lies above the reference depth, the sum stays zero and the moment
                    // term is left out rather than divided by zero.
                    if (dHr_sum > 1E-6)
                    {
                        dFtEd += dM * Math.Pow(10, 3) * dH1 / (RowsForEpsilonM * dHr_sum);
                    }

                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended2"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_TensionVerification_Formula_Extended_Vals2"],
                        dM,dH1,RowsForEpsilonM,dHr_sum,dN, m_nNumberOfIdenticalConnObjs, nNumberOfBolts, AlfaB, m_dFub, BoltNetArea, m_dGammaMb), ParagraphStatus.kPSValues);
                }
            }
            // The tension inequality is recorded first. The punching check that follows reuses the
            // same tension force and, for base plates, also sets m_dMinFvbRd.
            result |= m_Report.Inequality("Inequality_Force", dFtEd, FtRd);
            result |= BoltPunchingShearResistance(dN, dV,dFtEd);
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate ||
                m_EC3Joint == EC3Joints.CornerBasePlate)
            {
                m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_ShearTensionVerification"]);
            }
            else
            {
                m_Report.AddSection(Prompts.Instance["JCheckBolts_ShearTensionVerification"]);
            }

            // The interaction check is skipped when the bolts are not in tension or carry no
            // shear. The early return keeps the tension and punching results.
            if ((dFtEd < 0) || Utils.Equals(dFtEd,0) ||   Utils.Equals(dV,0))
            {
                m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"],  ParagraphStatus.kPSInfo);
                m_Report.AddParagraph("");
                return result;
            }
            // The shear per bolt uses the absolute shear, so the sign of V does not matter here,
            // while the tension keeps its sign up to this point.
            double dFvEd = Math.Abs(dV) / (nNumberOfBolts * m_nNumberOfIdenticalConnObjs); //formula (3.18)
            double AlfaV = GetAlphaV();
            double BoltArea = GetBoltArea();
            int nNi = 1;//formula (3.19)
            // nNi is the number of shear planes, fixed at one here. This differs from the other
            // shear checks, which use NumberOfShearPlanes.
            double FvRd = nNi * AlfaV * m_dFub * BoltArea / m_dGammaMb; //formula (3.6)
            // For base plates the shear resistance is replaced by the minimum of bearing and
            // reduced shear that the punching check stored just above. The corner base plate keeps
            // the standard formula.
            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate)
            {
                FvRd = m_dMinFvbRd;
            }

            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_ShearTensionVerification_Formula_Vals"],
                dFvEd, FvRd, Math.Abs( dFtEd), FtRd), ParagraphStatus.kPSValues);
            // Interaction Fv/FvRd + Ft/(1.4·FtRd) ≤ 1. For example, Fv = 50, FvRd = 100, Ft = 70
            // and FtRd = 100 give 0.5 + 0.5 = 1.0, which just reaches the limit.
            result |= m_Report.Inequality("Inequality", dFvEd / FvRd + Math.Abs(dFtEd) / (1.4 * FtRd), 1.0);
            return result;
        }
        /// <summary>
        /// Bolt punching shear resistance (formula (3.8))
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFtEd"></param>
        /// <returns></returns>
        public CheckState BoltPunchingShearResistance(double dN, double dV,double dFtEd)
        {
            CheckState result = CheckState.kOK;

            if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.TubeBasePlate ||
               m_EC3Joint == EC3Joints.CornerBasePlate)
            {
                 m_Report.AddSection(Prompts.Instance["JCheckAnchorBolt_PunchingVerification"]);
            }
            else
            {
                 m_Report.AddSection(Prompts.Instance["JCheckBolts_PunchingVerification"]);
            }
            // Base plates get a shear check against the smaller of bearing and reduced bolt shear.
            // All other joints get a punching check of the tension through the thinner plate.
            if (m_EC3Joint == EC3Joints.BasePlateCut || m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
            { //formula (3.22)
                Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
                double Alfa, k1, Alfad, d0;
                GetCoefficients(out k1, out Alfad, out Alfa, out d0, true);
                double FRdb = Alfa * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;
                FRdb *= Epsilon(0);
                // The shear per anchor is the absolute shear divided by the identical count and
                // the bolt count. With zero shear the method returns before m_dMinFvbRd is
                // updated, so it keeps its previous value, which is 1.0 on a fresh instance.
                double FvEd = Math.Abs(dV) / (m_nNumberOfIdenticalConnObjs * (m_nNoOfColumns * m_nNoOfRows));
                if ((FvEd < 0) || Utils.Equals(FvEd,0))
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"],  ParagraphStatus.kPSInfo);
                    m_Report.AddParagraph("");
                    return result;
                }
                double BoltYieldStrength = AstorJointsCalculation.Instance.getBoltsYieldStrength(m_sBoltMaterial, m_sBoltStandard);
                double AlfaV = 0.44 - 0.0003 * BoltYieldStrength;
                double BoltNetArea = 0;
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltNetArea);
                double FvbRd1 = AlfaV * m_dFub * BoltNetArea / m_dGammaMb;
                // Stored in the field so that BoltShearAndTensionVerification and the MinFvbRd
                // property can reuse this per-bolt minimum.
                m_dMinFvbRd = Math.Min(FRdb, FvbRd1); //(3.8)
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification1_Formula_Extended_Vals"],
                    Math.Abs(dV),m_nNumberOfIdenticalConnObjs,m_nNoOfColumns * m_nNoOfRows,
                        Alfa,k1,m_ConnObjTensileStrength[0],m_BoltPattern.BoltDiameter,m_dTiSum_OnPlate,m_dGammaMb, AlfaV,m_dFub,BoltNetArea,m_dGammaMb)
                , ParagraphStatus.kPSValues);
                result |= m_Report.Inequality("Inequality_Force", FvEd, m_dMinFvbRd);

            }
            else
            {
                // Punching is checked only for positive tension. Compression or zero tension is
                // reported as not necessary.
                if ((dFtEd < 0) || Utils.Equals(dFtEd,0))
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"],  ParagraphStatus.kPSInfo);
                    m_Report.AddParagraph("");
                    return result;
                }
                double BoltHeadWidth = AstorBase.Instance.getNutHeadWidth(m_sBoltStandard, m_sBoltMaterial, m_BoltPattern.BoltDiameter);
                double BoltNutWidth = AstorBase.Instance.getBoltHeadWidth(m_sBoltStandard,m_sBoltMaterial, m_BoltPattern.BoltDiameter);
                // The smaller of the two looked-up widths is used, so the punched perimeter is the
                // smaller one.
                double BoltWidth = Math.Min(BoltHeadWidth, BoltNutWidth);
                // The punched plate is the thinner of the first two objects, and its own tensile
                // strength is taken. For example, thicknesses 10 and 8 select index 1.
                double ConnWidth = m_ConnObjThickness[0];
                int minIndex = 0;
                if (m_ConnObjThickness.Length > 1)
                {
                    if (ConnWidth > m_ConnObjThickness[1])
                    {
                        minIndex = 1;
                        ConnWidth = m_ConnObjThickness[1];
                    }
                }
                // The resistance grows linearly with the bolt width, the plate thickness and the
                // plate tensile strength, divided by gammaMb.
                double BoltConnFtRd = 1.8849555921538759 * BoltWidth * ConnWidth * m_ConnObjTensileStrength[minIndex] / m_dGammaMb;
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_PunchingVerification_Formula_Extended_Vals"],
                    dFtEd,Math.PI,BoltWidth,ConnWidth,m_ConnObjTensileStrength[minIndex],m_dGammaMb),ParagraphStatus.kPSValues);
                result |= m_Report.Inequality("Inequality_Force", dFtEd, BoltConnFtRd);

            }
            return result;
        }

        /// <summary>
        /// Combined tension and shear check (8.8 or 10.9)
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dM"></param>
        /// <returns></returns>
        public CheckState CombinedTensionAndShearVerification(double dN, double dV,double dM)
        {
            CheckState result = CheckState.kOK;
            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;

            // Double-side clip angles divide the loads by the column count only, whatever NoOfRows
            // holds.
            if (m_EC3Joint == EC3Joints.DoubleSideClipAngle)
            {
                nNumberOfBolts = m_nNoOfColumns;
            }
            // Only grades 8.8 and 10.9 are checked. For any other grade the method returns kOK and
            // writes no section.
            if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
            {
                m_Report.AddSection(GenericString.Format(Prompts.Instance["JCheckCombinedTension"]));
                // The shear share keeps its sign. The inequality below compares its absolute
                // value.
                double FvEd = dV / (nNumberOfBolts * m_nNumberOfIdenticalConnObjs);
                double BoltNetArea = 0;
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltNetArea);
                double AlfaV = 0.7;
                // This is the preload force 0.7·fub·As, with no partial factor. It is later
                // reduced by 0.8·FtEd inside the slip formula.
                double FvRd = AlfaV * m_dFub * BoltNetArea;//(3.23) formula
                // The axial share is added to the moment term, and only the moment term is
                // multiplied by 10³.
                double FtEd = dN / (m_nNumberOfIdenticalConnObjs * nNumberOfBolts);//(3.24) formula
                // Adds the moment tension M·10³·ymax/Σyi, so Sum_Yi and Ymax must be set before
                // the call.
                FtEd += dM * Math.Pow(10, 3) * m_dYmax / m_dSum_yi;
                if ((FtEd < 0) || Utils.Equals(FtEd,0))
                {
                    m_Report.AddParagraph(Prompts.Instance["JCheck_VerificationNotNecessary"],  ParagraphStatus.kPSInfo);
                    m_Report.AddParagraph("");
                }
                else
                {
                    // Both arrays are indexed by the integer value of m_SlipResistant.
                    // ServiceabilityLimitState must map to 0 and the other option to 1 for the
                    // factor and the title to match.
                    double[] FricConst = new double[2];
                    FricConst[0] = 1.1;
                    FricConst[1] = 1.25;

                    string[] sStrings = new string[2];
                    sStrings[0] = "JCheckSlipResistantServiceability";
                    sStrings[1] = "JCheckSlipResistantUltimate";

                    double HsCoeff = GetHoleSizeCoefficient();//formula (3.25)
                    // Slip resistance n·ks·μ·(Fp − 0.8·Ft)/gamma. For example, n = 1, ks = 1, μ =
                    // 0.5, Fp = 171500 and Ft = 20000 at the ultimate factor 1.25 give
                    // 0.5·155500/1.25 = 62200.
                    double Fs = m_nNumberOfFrictionPlanes * HsCoeff * m_dFrictionCoefficient * (FvRd - 0.8 * FtEd) / FricConst[(int)m_SlipResistant];

                    m_Report.AddSubSection(Prompts.Instance[sStrings[(int)m_SlipResistant]]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended2"]));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals4"],
                                Math.Abs(dV),m_nNumberOfIdenticalConnObjs,nNumberOfBolts,m_nNumberOfFrictionPlanes,
                                HsCoeff,m_dFrictionCoefficient,AlfaV,m_dFub,
		                        BoltNetArea,0.8,FtEd,FricConst[(int)m_SlipResistant]), ParagraphStatus.kPSValues);
                    result |= m_Report.Inequality("Inequality_Force", Math.Abs( FvEd), Fs);
                }
                // Punching runs whatever the sign of FtEd. For joints other than base plates it
                // reports itself as not necessary when the tension is not positive.
                result |= BoltPunchingShearResistance(dN, dV, FtEd);
            }
            return result;
        }

        /// <summary>
        /// Checks the bearing capacity of the main beam's web
        /// <param name="dV1"></param>
        /// <param name="dV2"></param>
        /// <param name="numberOfBolts"></param>
        /// </summary>
        public CheckState BearingCapacityOfMainBeamWeb(double dV1, double dV2, int[] numberOfBolts) //formula (3.25)
        {
            CheckState result = CheckState.kOK;
            m_Report.AddSection(GenericString.Format(Prompts.Instance["JCheckBearingCapacityOfMainBeamWeb"]));
            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            // Adds the per-bolt shares of two loads carried by two bolt groups on the same web.
            // Both counts in numberOfBolts must be nonzero.
            double FvEd = dV1 / numberOfBolts[0] + dV2 / numberOfBolts[1];
            Utils.getBoltNominalUltimateTensileStrength(m_sBoltStandard, m_sBoltMaterial, out m_dFub);
            double Alfa, k1, Alfad, d0;
            // Coefficients are taken on the beam side (bOnPlate false), so the beam offsets, the
            // main tensile strength at index 1 and the beam thickness sum apply.
            GetCoefficients(out k1, out Alfad, out Alfa, out d0,false);
            double FRdb = Alfa * k1 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_dTiSum_OnBeam / m_dGammaMb;
            // The hole-shape reduction is taken from hole index 0, not from the beam-side index
            // used in BoltBearingVerification.
            FRdb *= Epsilon(0);
            m_Report.AddParagraph(Prompts.Instance["JCheckBearingCapacity_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBearingCapacity_Formula_Vals"],
                Math.Abs(dV1),numberOfBolts[0],dV2,numberOfBolts[1],Alfa,Alfad,m_ConnObjTensileStrength[1],Alfa,m_dTiSum_OnBeam,m_dGammaMb)
                , ParagraphStatus.kPSValues);
            result |= m_Report.Inequality("Inequality_Force", Math.Abs( FvEd), FRdb);
            return result;
        }

        /// <summary>
        /// Verifies the tension in Ultimate Limit State (for column plates)
        /// </summary>
        /// <param name="dN"></param>
        /// <returns></returns>
        public CheckState TensionVerificationUltimateLimitState(double dN)
        {
            CheckState result = CheckState.kOK;
            // Returns early only when N is not positive and the pattern has no columns or no rows.
            // Otherwise the check runs on |N| even under compression.
            if (Utils.Equals(dN, 0) || dN < 0)
            {
                if (m_BoltPattern.nh == 0 || m_BoltPattern.nv == 0)
                {
                    return result;
                }
            }
            m_Report.AddSection(Prompts.Instance["JCheckPlate_TensonUltimateLimitState"]);
            m_Report.AddParagraph(Prompts.Instance["JCheckPlate_TensonUltim_Formula"]);
            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            // Divides the absolute load evenly over all bolts, which is the same per-bolt share as
            // in the other tension checks.
            double FtEd = Math.Abs( dN) / nNumberOfBolts;
            double BoltNetArea = 0;
            double HoleDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
            // Picks the net width. If both vertical edge distances exceed (nv − 1)·p1·tan30°, the
            // width is (nh − 1)·p2 + 2·(nv − 1)·p1·tan30° − nh·d0. Otherwise the edge distances
            // themselves replace the spread: (nh − 1)·p2 + evT + evB − nh·d0. Only the first gap
            // of each spacing array is used as p1 and p2.
            if (m_BoltPattern.evT > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30 * Math.PI / 180) 
                && m_BoltPattern.evB > (m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30 * Math.PI / 180))
            {
                // Example: nh = 2, nv = 3, p2 = 60, p1 = 70 and d0 = 22 give 60 + 2·2·70·0.577 −
                // 44 ≈ 177.7.
                BoltNetArea = (m_BoltPattern.nh - 1)*m_BoltPattern.IntermedDistCols[1] + 2*(m_BoltPattern.nv - 1) * m_BoltPattern.IntermedDistRows[1] * Math.Tan(30 * Math.PI / 180) - m_BoltPattern.nh * HoleDiameter;
            }
            else
            {                
                BoltNetArea += (m_BoltPattern.nh - 1) * m_BoltPattern.IntermedDistCols[1] + (m_BoltPattern.evT + m_BoltPattern.evB)
                    - m_BoltPattern.nh * HoleDiameter;
            }
            double GammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double Ntsd = BoltNetArea * m_dNominalYieldStrength / GammaM0; //formula (3.12)
            m_Report.AddParagraph(Prompts.Instance["JCheckPlate_TensonUltim_Formula2"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckPlate_TensonUltim_Formula2_Vals"],
                Math.Abs(dN),nNumberOfBolts,BoltNetArea,m_dNominalYieldStrength,m_dGammaM0), ParagraphStatus.kPSValues);
            // Assigns instead of OR-ing, which gives the same result because result is still kOK
            // at this point.
            result = m_Report.Inequality("Inequality_Force", FtEd, Ntsd);
            return result;
        }

        /// <summary>
        /// GenericString
        /// </summary>
        UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Gets the maximum edge distances
        /// </summary>
        /// <param name="e1Max"></param>
        /// <param name="e2Max"></param>
        /// <param name="p1Max"></param>
        /// <param name="p2Max"></param>
        CheckState getMaxEdgeDistances(out double e1Max, out double e2Max, out double p1Max, out double p2Max)
        {
            CheckState result = CheckState.kOK;

            //EN 1993-1-8:2005 sect 3.3.1 Table 3.3 note 2
            //max spacing, end and edge distances for tension and compression members
            e1Max = Math.Max(m_BoltPattern.evT, m_BoltPattern.evB);
            e2Max = Math.Max(m_BoltPattern.ehL, m_BoltPattern.ehR);

            // Starts at negative infinity and takes the largest inner gap. With only one row or
            // column the loop is empty and the value stays negative infinity, which still differs
            // from the MaxValue sentinel tested by the caller.
            p1Max = double.NegativeInfinity;
            for (int i = 1, len = m_BoltPattern.IntermedDistRows.Length - 1; i < len; i++)
            {
                p1Max = Math.Max(p1Max, m_BoltPattern.IntermedDistRows[i]);
            }

            p2Max = double.NegativeInfinity;
            for (int i = 1, len = m_BoltPattern.IntermedDistCols.Length - 1; i < len; i++)
            {
                p2Max = Math.Max(p2Max, m_BoltPattern.IntermedDistCols[i]);
            }
            return result;
        }
        /// <summary>
        /// Verifies the conditions for the connection
        /// </summary>
        /// <returns></returns>
        CheckState VerifyConditions()
        {
            CheckState result = CheckState.kOK;

            m_Report.AddSection(Prompts.Instance["JCheckBolts_Conditions"]);
 
            // The hole diameter for the conditions uses HoleTolerance, while GetCoefficients uses
            // SafetyTolerance for d0.
            double HoleDiameter = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance;

            double e1 = 0, e2 = 0, p1 = 0, p2 = 0;
            // Plate-side distances, with slot handling for conditions checking: long slots use
            // hole dimension index 1, and slot direction 1 swaps e1 and e2.
            getEdgeDistances(true, true, out e1, out e2, out p1, out p2);

            double e1Max, e2Max, p1Max, p2Max;
            e1Max = e2Max = p1Max = p2Max = 0;
            // Maximum distances are only gathered for base plates and rectangular tube base
            // plates. For other joints they stay zero and are never checked.
            if (m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate))
            {
                getMaxEdgeDistances(out e1Max, out e2Max, out p1Max, out p2Max);
            }

            // The least end and edge distance is 1.2·d0 for round holes and 1.5·d0 for slotted
            // ones. For example, d0 = 22 gives 26.4 or 33.
            double minE1AndE2 = (m_nSlottedHoles == 0) ? 1.2 * HoleDiameter : 1.5 * HoleDiameter;
            double minP1 = 2.2 * HoleDiameter;
            double minP2 = 2.4 * HoleDiameter;
            // The thinnest of all connected objects sets the thickness-based upper limits below.
            double minT = Utils.MinDoubleValue(m_ConnObjThickness);
            double e1MinC, e1MaxC, p1MinC, p1MaxC;

            // Picks the constants for the upper limits. The multipliers go with the thickness (4
            // or 8 for edges, 14 for pitch), and the others are fixed millimetre-sized terms (40
            // or 125, 200 or 175).
            if (m_StandardEN == eStandardEN.EN_10025)
            {
                e1MinC = 4;
                e1MaxC = 40; //e1Max
                p1MinC = 14;
                p1MaxC = 200;//p1Max
            }
            else
            {//EN 1993-1-3:2005 6.2.1
                e1MinC = 8;
                e1MaxC = 125;
                p1MinC = 14;
                p1MaxC = 175;
            }
            if (m_nSlottedHoles == 0)
            {//no slotted holes
                if (m_bCircularPlate == false)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions1"]);
                    // EN_10025_5 steel limits e1 to max(8·t, 125). For example, t = 10 gives 125,
                    // and the lower bound stays minE1AndE2.
                    if (m_StandardEN == eStandardEN.EN_10025_5)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                             1.2, "d", 0, "e", 1, "max", e1MinC, e1MaxC));
                        result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e1, Math.Max(e1MinC * minT, e1MaxC));

                    }
                    else
                    {
                        // For other steel the exposed case limits e1 to 4·t + 40, for example 80
                        // when t = 10. The unexposed case has only the lower bound.
                        if (m_Steel == eSteel.kExposed)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula1"],
                                1.2, "d", 0, "e", 1, e1MinC, e1MaxC));
                            result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e1, e1MinC * minT + e1MaxC);
                        }
                        else
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions1_Formula"]);
                            result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e1);
                        }
                    }
                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        // The subtraction test is false only for the Double.MaxValue sentinel. The
                        // extra check runs only when the largest edge distance is real and differs
                        // from the smallest one already checked.
                        if (Math.Abs(e1Max - Double.MaxValue) > 10 && !Utils.Equals(e1, e1Max))
                        {
                            result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e1Max, Math.Max(e1MinC * minT, e1MaxC));
                        }
                    }
                }
                // The edge distance e2 is checked for both rectangular and circular plates, with
                // the same limits as e1.
                m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions2"]);
                if (m_StandardEN == eStandardEN.EN_10025_5)
                {
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                         1.2, "d", 0, "e", 2, "max", e1MinC, e1MaxC));
                    result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e2, Math.Max(e1MinC * minT, e1MaxC));

                }
                else
                {
                    if (m_Steel == eSteel.kExposed)
                    {
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula1"],
                            1.2, "d", 0, "e", 2, e1MinC, e1MaxC));
                        result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e2, e1MinC * minT + e1MaxC);
                    }
                    else
                    {
                        m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions2_Formula"]);
                        result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e2);
                    }
                }
                if ((m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate)) && (Math.Abs(e2Max - Double.MaxValue) > 10 && !Utils.Equals(e2, e2Max)))
                {
                    result |= m_Report.Inequality("Inequality_Distance2", minE1AndE2, e2Max, Math.Max(e1MinC * minT, e1MaxC));
                }
            }
            else
            {
                // With slotted holes only the lower bound is checked, and the distances already
                // account for the slot length.
                if (m_bCircularPlate == false)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions1_Slotted"]);
                    m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions1_Slot_Formula"]);
                    result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e1);
                    if (m_EC3Joint == EC3Joints.BasePlate || m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        if (Math.Abs(e1Max - Double.MaxValue) > 10 && !Utils.Equals(e1, e1Max))
                        {
                            result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e1Max);
                        }
                    }
                }
                m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions2_Slotted"]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBolts_Conditions2_Slot_Formula"]);
                result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e2);
                if (m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate))
                {
                    if (Math.Abs(e2Max - Double.MaxValue) > 10 && !Utils.Equals(e2, e2Max))
                    {
                        result |= m_Report.Inequality("Inequality_Distance", minE1AndE2, e2Max);
                    }
                }
            }
            // Pitch p1 is checked only with more than one row and when getEdgeDistances found a
            // real gap. The upper bound is min(14·t, 200) for EN_10025, for example 140 when t =
            // 10.
            if (m_BoltPattern.nv > 1 && Math.Abs(p1 - Double.MaxValue) > 10)
            {
                m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions3"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                     2.2, "d", 0, "p", 1, "min",p1MinC,p1MaxC));
                result |= m_Report.Inequality("Inequality_Distance2", minP1, p1, Math.Min(p1MinC * minT, p1MaxC));
                if (m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate))
                {
                    if (Math.Abs(p1Max - Double.MaxValue) > 10 && !Utils.Equals(p1, p1Max))
                    {
                        result |= m_Report.Inequality("Inequality_Distance2", minP1, p1Max, Math.Min(p1MinC * minT, p1MaxC));
                    }
                }
            }
            if (m_BoltPattern.nh > 1 && Math.Abs(p2 - Double.MaxValue) > 10)
            {
                // With staggered bolts p2 needs only 1.2·d0. The diagonal between staggered bolts,
                // sqrt(p2² + (p1/2)²), needs 2.4·d0. For example, p2 = 30 and p1 = 80 give 50.
                if (m_nStaggerType != 0)
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions4"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                         1.2, "d", 0, "p", 2, "min", p1MinC, p1MaxC));
                    result |= m_Report.Inequality("Inequality_Distance2", 1.2 * HoleDiameter, p2, Math.Min(p1MinC * minT, p1MaxC));
                    double distance = Math.Sqrt(Math.Pow(p2, 2) + Math.Pow(p1 / 2, 2));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                         2.4, "d", 0, "L", "", "min", p1MinC, p1MaxC));
                    result |= m_Report.Inequality("Inequality_Distance2", 2.4 * HoleDiameter, distance, Math.Min(p1MinC * minT, p1MaxC));
                }
                else
                {
                    m_Report.AddSubSection(Prompts.Instance["JCheckBolts_Conditions4"]);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBolts_Conditions_Formula"],
                         2.4, "d", 0, "p", 2, "min", p1MinC, p1MaxC));
                    // For a regular grid p2 must be at least 2.4·d0, with the same thickness-based
                    // upper bound as p1.
                    result |= m_Report.Inequality("Inequality_Distance2", minP2, p2, Math.Min(p1MinC * minT, p1MaxC));
                    if (m_EC3Joint == EC3Joints.BasePlate || (m_EC3Joint == EC3Joints.TubeBasePlate && !m_bCircularPlate))
                    {
                        if (Math.Abs(p2Max - Double.MaxValue) > 10 && !Utils.Equals(p2, p2Max))
                        {
                            result |= m_Report.Inequality("Inequality_Distance2", minP2, p2Max, Math.Min(p1MinC * minT, p1MaxC));
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Bolt verification (normal bolts)
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltVerification(double dM, double dN, double dV, out double dFvEd)
        {
            CheckState result = CheckState.kOK;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]);

            // The eccentricity of the shear is the left edge distance plus half the pattern width,
            // measured to the pattern centre.
            double dY = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2d;
            double FvEdNx, FvEdVy; 
            double[] FvEdMx, FvEdMy;
            int maxIndex;
            // The output dFvEd is the largest resultant bolt force in the group, and maxIndex is
            // the bolt it belongs to. Check passes it on to the bearing check.
            ComputeShearForces(dN, dV, dM, dY, out dFvEd, out FvEdNx, out FvEdVy, out FvEdMx, out FvEdMy, out maxIndex);

            double AlfaV = GetAlphaV();
            double BoltArea = GetBoltArea();
            // Shear resistance n·αv·fub·A/gammaMb. For example, 1·0.5·1000·245/1.25 = 98000.
            double FvRd = m_nNumberOfShearPlanes * AlfaV * m_dFub * BoltArea / m_dGammaMb; //formula (3.6)
            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula"]);
            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
            }
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"],
                FvEdNx,FvEdMx[maxIndex],FvEdVy,FvEdMy[maxIndex], 
                m_nNumberOfShearPlanes,AlfaV,m_dFub,BoltArea,m_dGammaMb), ParagraphStatus.kPSValues);
            
            result |= m_Report.Inequality("Inequality_Force", dFvEd, FvRd);

            return result;
        }
        /// <summary>
        /// Bolt preloaded verification
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltPreloadedVerification(double dM, double dN, double dV,out double dFvEd)
        {
            CheckState result = CheckState.kOK;

            double FvEdNx, FvEdVy;
            double[] FvEdMx, FvEdMy;
            int maxIndex;
            double dY = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2d;
            // Bolt forces are computed before the grade test, so dFvEd is valid for the bearing
            // check even when no slip check follows.
            ComputeShearForces(dN,dV,dM,dY,out dFvEd,out FvEdNx,out FvEdVy,out FvEdMx,out FvEdMy, out maxIndex);

            // Only 8.8 and 10.9 bolts get the slip check. For other grades the method returns kOK
            // with no section of its own.
            if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
            {
                m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                double BoltTensileStressArea = 0;
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltTensileStressArea);
                double AlfaV = 0.7;
                double FvRd = AlfaV * m_dFub * BoltTensileStressArea; //formula (3.23)

                double[] FricConst = new double[2];
                FricConst[0] = 1.1;
                FricConst[1] = 1.25;

                string[] sStrings = new string[2];
                sStrings[0] = "JCheckSlipResistantServiceability";
                sStrings[1] = "JCheckSlipResistantUltimate";

                double HsCoeff = GetHoleSizeCoefficient();
                // Slip resistance ks·n·μ·Fp/gamma. For example, 1·1·0.5·171500/1.1 ≈ 77955 at the
                // serviceability factor.
                double Fs = HsCoeff * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient *
                    FvRd / FricConst[(int)m_SlipResistant];//formula (3.24)

                m_Report.AddSubSection(Prompts.Instance[sStrings[(int)m_SlipResistant]]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended3"]));
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals5"],
                    FvEdNx, FvEdMx[maxIndex], FvEdVy, FvEdMy[maxIndex],
                     m_nNumberOfFrictionPlanes, HsCoeff, m_dFrictionCoefficient, m_dFub, BoltTensileStressArea, FricConst[(int)m_SlipResistant]), ParagraphStatus.kPSValues);

                result |= m_Report.Inequality("Inequality_Force", Math.Abs(  dFvEd), Fs);
            }


            return result;
        }
        /// <summary>
        /// Bolt verification (normal bolts)
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltVerificationOnMain(double dM, double dN, double dV, ref double dFvEd)
        {
            CheckState result = CheckState.kOK;

            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]);
            // This bolt count is used by the branches that share a load evenly. The eccentric
            // branches use the column and row counts inside ComputeShearForces instead.
            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;

            double AlfaV = GetAlphaV();
            double BoltArea = GetBoltArea();

            double FvRd = m_nNumberOfShearPlanes * AlfaV * m_dFub * BoltArea / m_dGammaMb; //formula (3.6)

            // A 0.85 reduction applies only to 12 or 14 mm bolts of the listed grades, and only
            // for double-side clip angles, HSS bracing and splices.
            if (conditionIsVerify())
            {
                if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.HSSBracingComplex || m_EC3Joint == EC3Joints.SpliceJoint)
                {
                    FvRd = 0.85 * FvRd;
                }
            }

            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula"]);
            switch (m_EC3Joint)
            {
                case EC3Joints.ClipAngle:
                case EC3Joints.MomentEndPlate:
                case EC3Joints.SingleSideEndPlate:
                case EC3Joints.FlangeHaunch:
                case EC3Joints.ApexSingleHaunch:
                case EC3Joints.DoubleSideClipAngle:
                    {
                        // A single clip angle checked on the main side is treated as an eccentric
                        // group. Its lever is half the pattern width, plus half the web thickness,
                        // plus the last column entry.
                        if (m_nNumberOfIdenticalConnObjs == 1 && m_bBoltCheckingOnMain && m_EC3Joint == EC3Joints.ClipAngle)
                        {
                            double dY1 = m_BoltPattern.HorizLength / 2d + m_dBeamWebThickness / 2d + m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1];
                            double Vxi, Vyi;
                            double[] Vxmi, Vymj;
                            int maxIndex;
                            ComputeShearForces(dN, dV, dM, dY1, out dFvEd, out Vxi, out Vyi, out Vxmi, out Vymj, out maxIndex);

                            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                            {
                                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
                            }
                            else
                            {
                                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
                            }
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"],
                            Vxi,Vxmi[maxIndex],Vyi,Vymj[maxIndex],m_nNumberOfShearPlanes,AlfaV,m_dFub,BoltArea,m_dGammaMb),ParagraphStatus.kPSValues);
                            result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), FvRd);

                        }
                        else
                        {
                            // Every other joint in this group shares the shear evenly, dividing by
                            // the bolt count and the identical count. The ref argument is
                            // overwritten in every branch.
                            dFvEd = dV / (nNumberOfBolts * m_nNumberOfIdenticalConnObjs); //formula (3.16);
                            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                            {
                                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th2"]);
                            }
                            else
                            {
                                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh2"]);
                            }
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"],
                                Math.Abs( dV), m_nNumberOfIdenticalConnObjs,nNumberOfBolts,m_nNumberOfShearPlanes,
                                AlfaV,m_dFub,BoltArea,m_dGammaMb), ParagraphStatus.kPSValues);

                            result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), FvRd);

                        }
                        return result;
                    }
                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                case EC3Joints.HSSBracingComplex:
                    // Gusset bolts off the bracing (position not zero) carry the shear V. Bolts on
                    // the bracing (position 0) carry the axial force N. Both are shared evenly.
                    if (m_nBoltPositionForGussetJoints != 0)
                    {
                        dFvEd = dV / (nNumberOfBolts * m_nNumberOfIdenticalConnObjs); //formula (3.16);
                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th2"]);
                        }
                        else
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh2"]);
                        }
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"],
                            dV, m_nNumberOfIdenticalConnObjs, nNumberOfBolts, m_nNumberOfShearPlanes,
                            AlfaV, m_dFub, BoltArea, m_dGammaMb), ParagraphStatus.kPSValues);
                    }
                    else
                    {
                        dFvEd = dN / (nNumberOfBolts * m_nNumberOfIdenticalConnObjs); //formula (3.16);
                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th3"]);
                        }
                        else
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh3"]);
                        }
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals2"],
                             dN, m_nNumberOfIdenticalConnObjs, nNumberOfBolts, m_nNumberOfShearPlanes,
                             AlfaV, m_dFub, BoltArea, m_dGammaMb), ParagraphStatus.kPSValues);
                    }
                    result |= m_Report.Inequality("Inequality_Force", dFvEd, FvRd);
                    return result;
                case EC3Joints.SpliceJoint: 
                    if (m_bBoltCheckingOnFlange)
                    {
                        double FvEd = 0;
                        double NEd = 0;
                        // The flange couple is NEd = 1000·M − V·eV, and it is turned into a flange
                        // force by dividing by MomentArm, which must be nonzero.
                        NEd = 1000.0 * dM - (dV * m_deV);
                        FvEd = NEd / m_dMomentArm;
                        int nSign = 1;
                        if (m_bBoltCheckingOnUpperFlange == false)
                        {
                            nSign = nSign * (-1);
                        }

                        // Per bolt: N/(n·flanges) ± couple/n. For example, N = 800, n = 4, 2
                        // flanges and a couple of 100 give 100 + 25 = 125 on the upper flange and
                        // 75 on the lower.
                        dFvEd = dN / (nNumberOfBolts * m_nNumberOfFlanges) + (nSign) * FvEd / (nNumberOfBolts);
                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th4"],(nSign > 0)?"+":"-"));
                        }
                        else
                        {
                            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh4"], (nSign > 0) ? "+" : "-"));
                        }
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals7"],
                             dN, nNumberOfBolts,m_nNumberOfFlanges, (nSign > 0) ? "+" : "-", FvEd, nNumberOfBolts, m_nNumberOfShearPlanes,
                             AlfaV, m_dFub, BoltArea, m_dGammaMb), ParagraphStatus.kPSValues);
                        // FvRdAdditional scales the resistance only when it is nonzero, so its
                        // default of zero means no change.
                        if (Utils.Equals(m_dFvRdAdditional, 0) == false)
                        {
                            FvRd = FvRd * m_dFvRdAdditional;
                        }
                        result |= m_Report.Inequality("Inequality_Force", dFvEd, FvRd);
                    }
                    else
                    {
                        // Splice web bolts form an eccentric group with the same lever as the
                        // single clip angle on main.
                        double dY1 = m_BoltPattern.HorizLength / 2d + m_dBeamWebThickness / 2d + m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1];
                        double Vxi, Vyi;
                        double[] Vxmi, Vymj;
                        int maxIndex;
                        ComputeShearForces(dN, dV, dM, dY1, out dFvEd, out Vxi, out Vyi, out Vxmi, out Vymj, out maxIndex);

                        if (m_ThreadCondition == eBoltThreadCondition.Threaded)
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
                        }
                        else
                        {
                            m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
                        }
                        m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"],
                        Vxi, Vxmi[maxIndex], Vyi, Vymj[maxIndex], m_nNumberOfShearPlanes, AlfaV, m_dFub, BoltArea, m_dGammaMb), ParagraphStatus.kPSValues);
                        result |= m_Report.Inequality("Inequality_Force", dFvEd, FvRd);
                    }
                    return result;
            }
            // Joints not listed above, such as shear plates and skewed clip angles, use the
            // eccentric group with this lever.
            double dYY = m_BoltPattern.HorizLength / 2d + m_dBeamWebThickness / 2d + m_BoltPattern.IntermedDistCols[m_BoltPattern.IntermedDistCols.Length - 1];
            double Vxi1, Vyi1;
            double[] Vxmi1, Vymj1;
            int maxIndex1;
            ComputeShearForces(dN, dV, dM, dYY, out dFvEd, out Vxi1, out Vyi1, out Vxmi1, out Vymj1, out maxIndex1);

            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
            }
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals"],
                Vxi1, Vxmi1[maxIndex1], Vyi1, Vymj1[maxIndex1], m_nNumberOfShearPlanes, AlfaV, m_dFub, BoltArea, m_dGammaMb), ParagraphStatus.kPSValues);
            result |= m_Report.Inequality("Inequality_Force", dFvEd, FvRd);

            return result;
        }
        /// <summary>
        /// Bolt preloaded verification
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltPreloadedVerificationOnMain(double dN,double dV, out double dFvEd)
        {
            CheckState result = CheckState.kOK;
            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            // The even shear share is assigned before the grade test, so the caller gets a bolt
            // force for bearing even when no slip check runs.
            dFvEd = dV / ( nNumberOfBolts * m_nNumberOfIdenticalConnObjs);

            if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
            {
                m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                double BoltTensileStressArea = 0;
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltTensileStressArea);
                double AlfaV = 0.7;
                double FvRd = AlfaV * m_dFub * BoltTensileStressArea; //formula (3.23)

                double[] FricConst = new double[2];
                FricConst[0] = 1.1; FricConst[1] = 1.25;

                string[] sStrings = new string[2];
                sStrings[0] = "JCheckSlipResistantServiceability";
                sStrings[1] = "JCheckSlipResistantUltimate";

                double HsCoeff = GetHoleSizeCoefficient();
                // Same slip resistance as BoltPreloadedVerification, with the factor and title
                // chosen by the integer value of the slip option.
                double Fs = HsCoeff * m_nNumberOfFrictionPlanes* m_dFrictionCoefficient*
                    FvRd / FricConst[(int)m_SlipResistant];//formula (3.24)

                m_Report.AddSubSection(Prompts.Instance[sStrings[(int)m_SlipResistant]]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended"]));
                m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals3"],
                    Math.Abs(  dV), m_nNumberOfIdenticalConnObjs,nNumberOfBolts,HsCoeff,
                    m_nNumberOfFrictionPlanes,m_dFrictionCoefficient,AlfaV,m_dFub,BoltTensileStressArea,FricConst[(int)m_SlipResistant]), ParagraphStatus.kPSValues);
                result |= m_Report.Inequality("Inequality_Force", Math.Abs(  dFvEd), Fs);
            }


            return result;
        }

        /// <summary>
        /// Bolt preloaded verification
        /// </summary>
        /// <param name="dM"></param>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltPreloadedVerificationOnMain(double dM, double dN, double dV, out double dFvEd)
        {
            CheckState result = CheckState.kOK;

            int nNumberOfBolts = m_nNoOfColumns * m_nNoOfRows;
            double NEd = 0;
            double FvEd = 0;
            NEd = 1000.0 * dM - dV * m_deV;
            FvEd = NEd / m_dMomentArm;
            // Starts at zero. For grades other than 8.8 and 10.9 it is returned as zero, and the
            // bearing check then runs with no load.
            dFvEd = 0;
            if (m_sBoltMaterial == "8.8" || m_sBoltMaterial == "10.9")
            {
                m_Report.AddSection(Prompts.Instance["JCheckHighStrengthBolts"]);

                double BoltTensileStressArea = 0;
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltTensileStressArea);
                double AlfaV = 0.7;
                double FvRd = AlfaV * m_dFub * BoltTensileStressArea; //formula (3.23)

                double[] FricConst = new double[2];
                FricConst[0] = 1.1;
                FricConst[1] = 1.25;

                string[] sStrings = new string[2];
                sStrings[0] = "JCheckSlipResistantServiceability";
                sStrings[1] = "JCheckSlipResistantUltimate";

                double HsCoeff = GetHoleSizeCoefficient();
                double Fs = HsCoeff * m_nNumberOfFrictionPlanes * m_dFrictionCoefficient *
                    FvRd / FricConst[(int)m_SlipResistant];//formula (3.24)

                m_Report.AddSubSection(Prompts.Instance[sStrings[(int)m_SlipResistant]]);
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula2"]);
                // Splice flange bolts combine the axial share with the signed couple share, as in
                // BoltVerificationOnMain. Web bolts use the eccentric group about the pattern
                // centre.
                if (m_bBoltCheckingOnFlange)
                {
                    int nSigh = 1;
                    if (m_bBoltCheckingOnUpperFlange == false)
                    {
                        nSigh = nSigh * (-1);
                    }

                    // The couple FvEd is divided only by the bolt count, while N is divided by
                    // bolts times flanges.
                    dFvEd = dN / (nNumberOfBolts * m_nNumberOfFlanges) + (nSigh) * FvEd / (nNumberOfBolts);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended4"] , (nSigh > 0)?"+":"-"));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals9"],
                        dN,nNumberOfBolts,m_nNumberOfFlanges,(nSigh > 0) ? "+" : "-" , FvEd,nNumberOfBolts,
                           HsCoeff, m_nNumberOfFrictionPlanes, m_dFrictionCoefficient, AlfaV, m_dFub, BoltTensileStressArea, FricConst[(int)m_SlipResistant]), ParagraphStatus.kPSValues);
                }
                else
                {
                    double dY = m_BoltPattern.ehL + m_BoltPattern.HorizLength / 2d;
                    double FvEdNx, FvEdVy;
                    double[] FvEdMx, FvEdMy;
                    int maxIndex;
                    ComputeShearForces(dN, dV, dM, dY, out dFvEd, out FvEdNx, out FvEdVy, out FvEdMx, out FvEdMy, out maxIndex);
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended6"]));
                    m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals11"],
                    FvEdNx, FvEdMx[maxIndex], FvEdVy, FvEdMy[maxIndex],HsCoeff, m_nNumberOfFrictionPlanes, m_dFrictionCoefficient, AlfaV, m_dFub, BoltTensileStressArea, FricConst[(int)m_SlipResistant]), ParagraphStatus.kPSValues);

                }
                result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd), Fs);
            }
            return result;
        }

        /// <summary>
        /// Bolt bearing verification
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dFvEd"></param>
        /// <returns></returns>
        CheckState BoltBearingVerification(double dN, double dV, double dFvEd)
        {
            CheckState result = CheckState.kOK;
            m_Report.AddSection(Prompts.Instance["JCheck_BoltBearing"]) ;

            double Alfa, k1, Alfad, d0;
            // Plate-side coefficients: plate offsets ignored, tensile strength index 0, hole
            // dimension index 0 for slots.
            GetCoefficients(out k1, out Alfad, out Alfa, out d0,true);
            // Bearing resistance αb·k1·fu·d·t/gammaMb. For example, 0.8·2.5·360·20·10/1.25 =
            // 115200.
            double FRdb = Alfa * k1 * m_ConnObjTensileStrength[0] * m_BoltPattern.BoltDiameter * m_dTiSum_OnPlate / m_dGammaMb;//formula (3.13)
            // The hole-shape factor lowers the resistance by 0.6 for horizontally long holes and
            // by 0.8 for oversized ones.
            FRdb *= Epsilon(0);

            // This switch only chooses the subsection title, except for splices, where the
            // resistance is also capped.
            switch (m_EC3Joint)
            {
                case EC3Joints.ShearPlate:
                case EC3Joints.MomentEndPlate:
                case EC3Joints.SingleSideEndPlate:
                case EC3Joints.FlangeHaunch:
                case EC3Joints.BasePlateCut:
                case EC3Joints.ApexSingleHaunch:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnPlate"]);
                    break;
                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    if (m_nBoltPositionForGussetJoints > 1)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnPlate"]);
                    }
                    else if (m_nBoltPositionForGussetJoints == 0 || m_nBoltPositionForGussetJoints == 1)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnGussetPlate"]);
                    }
                    break;
                case EC3Joints.ClipAngle:
                case EC3Joints.ClipAngleSkewed:
                case EC3Joints.DoubleSideClipAngle:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnAngle"]);
                    break;
                case EC3Joints.HSSBracingComplex:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnGusset"]);
                    break;
                case EC3Joints.SpliceJoint:
                    if (m_bBoltCheckingOnFlange)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSplicePlate"]);
                    }
                    else
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnWebPlate"]);
                    }
                    {
                        // Splice bearing is capped at 1.5·fu·d·t/1.25, using the index 1 strength
                        // and the index 0 thickness. For example, 1.5·360·20·10/1.25 = 86400.
                        double dKF25d1s = 1.5 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_ConnObjThickness[0] / 1.25;
                        if (FRdb > dKF25d1s )
                        {
                            FRdb = dKF25d1s;
                        }
                    }
                    break;                
            }
            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps"],Epsilon(0)));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps_Vals"],
                Math.Abs( dFvEd),  Epsilon(0), Alfa,k1,m_ConnObjTensileStrength[0],m_BoltPattern.BoltDiameter,
                    m_dTiSum_OnPlate,m_dGammaMb), ParagraphStatus.kPSValues);
            result |= m_Report.Inequality("Inequality_Force", Math.Abs(dFvEd) , FRdb); // (dF[bear,Rd])

            // Apex single haunches stop after the plate-side check, before the slot fields are
            // swapped, so nothing needs restoring.
            if (m_EC3Joint == EC3Joints.ApexSingleHaunch)
            {
                return result;
            }
            // The plate slot settings are saved and the main-side ones put in their place, because
            // getEdgeDistances and GetCoefficients read only m_nSlottedHoles and m_nSlotDirection.
            // They are put back before returning. A return between these points would leave the
            // main values in place.
            int SlottedHoles = m_nSlottedHoles;
            int SlotDirection = m_nSlotDirection;
            m_nSlottedHoles = m_nSlottedHolesOnMain;
            m_nSlotDirection = m_nSlotDirectionOnMain;
            GetCoefficients(out k1, out Alfad, out Alfa, out d0,false);
            // The beam side uses tensile strength index 1, the beam thickness sum, the beam
            // offsets and hole dimension index 1.
            FRdb = Alfa * k1 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_dTiSum_OnBeam / m_dGammaMb;
            // The hole-shape factor for the beam side uses hole index 1, and it falls back to 1
            // when the hole arrays have only one entry.
            FRdb *= Epsilon(1);


            switch (m_EC3Joint)
            {
                case EC3Joints.SingleGusset:
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    if (m_nBoltPositionForGussetJoints == 0)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnBracing"]);
                    }
                    else
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnColumn"]);
                    }
                    break;
                case EC3Joints.HSSBracingComplex:
                    m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSandwich"]);
                    break;
                case EC3Joints.SpliceJoint:
                    if (m_bBoltCheckingOnFlange)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnMemberFlange"]);
                    }
                    else
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnWebMember"]);
                    }

                    {
                        double d25d1s = 1.5 * m_ConnObjTensileStrength[1] * m_BoltPattern.BoltDiameter * m_ConnObjThickness[0] / 1.25;
                        if (FRdb > d25d1s)
                        {
                            FRdb = d25d1s;
                        }
                    }
                    break;
                default:
                    // For all remaining joints the title names the secondary or the main beam,
                    // depending on which side is being checked.
                    if (m_bBoltCheckingOnMain == false)
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnSecBeam"]);
                    }
                    else
                    {
                        m_Report.AddSubSection(Prompts.Instance["JCheck_BoltBearing_OnMainBeam"]);
                    }
                    break;
            }
            m_Report.AddParagraph(Prompts.Instance["JCheck_BoltBearing_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps"],Epsilon(1)));
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheck_BoltBearing_Formula_ExtendedEps_Vals"],
                Math.Abs( dFvEd),  Epsilon(1),Alfa,k1,m_ConnObjTensileStrength[1],m_BoltPattern.BoltDiameter,
                    m_dTiSum_OnBeam,m_dGammaMb), ParagraphStatus.kPSValues);
            result |= m_Report.Inequality("Inequality_Force", Math.Abs( dFvEd) , FRdb); // (dF[bear,Rd])

            m_nSlottedHoles = SlottedHoles;
            m_nSlotDirection = SlotDirection;
            return result;
        }

        /// <summary>
        /// A plain bolt shear check of a given bolt force. Check uses it after the slip check for
        /// preloaded bolts at serviceability, with the same 0.85 reduction rule as
        /// BoltVerificationOnMain.
        /// </summary>
        CheckState BoltShearVerification(double dFvEd)
        {
            CheckState result = CheckState.kOK;
            m_Report.AddSection(Prompts.Instance["JCheck_BoltShearChecking"]) ;
            double AlfaV = GetAlphaV();
            double BoltArea = GetBoltArea();
            double FvRd = m_nNumberOfShearPlanes * AlfaV * m_dFub * BoltArea / m_dGammaMb; //formula (3.15)

            if (conditionIsVerify())
            {
                if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.HSSBracingComplex || m_EC3Joint == EC3Joints.SpliceJoint)
                {
                    FvRd = 0.85 * FvRd;
                }
            }

            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Th"]);
            }
            else
            {
                m_Report.AddParagraph(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_UnTh"]);
            }
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBoltsStrength_Formula_Extended_Vals6"],
                dFvEd,m_nNumberOfShearPlanes,AlfaV,m_dFub,BoltArea,m_dGammaMb), ParagraphStatus.kPSValues);
                
            result |= m_Report.Inequality("Inequality_Force",dFvEd, FvRd);
            return result;
        }

        /// <summary>
        /// Gets the AlphaV coefficient
        /// </summary>
        /// <returns></returns>
        double GetAlphaV()
        {
            List<string> lStrings = new List<string>();
            lStrings.Add("4.6");
            lStrings.Add("5.6");
            lStrings.Add("8.8");

            // αv is 0.6 for unthreaded shear planes or grades 4.6, 5.6 and 8.8, and 0.5 otherwise,
            // for example 10.9 with threads in the shear plane.
            if (m_ThreadCondition == eBoltThreadCondition.Unthreaded || lStrings.Contains(m_sBoltMaterial))
            {
                return 0.6;
            }
            return 0.5;
        }

        /// <summary>
        /// Gets the hole size coefficient
        /// </summary>
        /// <returns></returns>
        double GetHoleSizeCoefficient()
        {
            // Multiplies reduction factors together, starting from 1. The slot factors apply when
            // either side has slotted holes, and only hole dimension index 0 is read.
            double dKf = 1;
            if ((m_nSlottedHoles != 0) || (m_nSlottedHolesOnMain != 0))
            {
                // A vertical half-slot longer than d plus the tolerance gives 0.63, and a
                // horizontal one gives 0.7. When both hold and the hole is not oversized, ks =
                // 0.63·0.7 = 0.441.
                if ((m_BoltPattern.Hole.VertLength[0] / 2) > (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance))
                {
                    dKf *= 0.63;
                }
            }
            if ((m_nSlottedHoles != 0) || (m_nSlottedHolesOnMain != 0))
            {
                if ((m_BoltPattern.Hole.HorizLength[0] / 2) > (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance))
                {
                    dKf *= 0.7;
                }
            }
            if ((m_nSlottedHoles != 0) || (m_nSlottedHolesOnMain != 0))
            {
                if ((m_BoltPattern.Hole.VertLength[0] / 2) < (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance))
                {
                    dKf *= 0.76;
                }
            }
            // Oversized holes multiply by 0.85 whether or not the holes are slotted.
            if (OversizedHoles() == true)
            {
                dKf *= 0.85;
            }
            if ((m_nSlottedHoles != 0) || (m_nSlottedHolesOnMain != 0))
            {
                if ((m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance) > (m_BoltPattern.Hole.HorizLength[0] / 2))
                {
                    dKf *= 0.85;
                }
            }
            return dKf;
        }

        /// <summary>
        /// Gets the bolt area coefficient
        /// </summary>
        /// <returns></returns>
        double GetBoltArea()
        {
            double BoltArea = 0;
            // Threaded shear planes use the tabulated tensile stress area. Unthreaded ones use the
            // gross area π·d²/4, for example 314.16 for d = 20.
            if (m_ThreadCondition == eBoltThreadCondition.Threaded)
            {
                Utils.getBoltTensileStressArea(m_sBoltStandard, m_BoltPattern.BoltDiameter, out BoltArea);
            }
            else
            {
                BoltArea = Math.PI * Math.Pow(m_BoltPattern.BoltDiameter, 2) / 4;
            }
            return BoltArea;
        }
        /// <summary>
        /// Gets the distances between bolts (X and Y direction)
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="XG"></param>
        /// <param name="YG"></param>
        /// <param name="CijX"></param>
        /// <param name="CijY"></param>
        void getRadialDist(int i, int j,double XG, double YG, ref double CijX, ref double CijY)
        {
            // The bolt's coordinates are the sums of the gaps before it, with the first bolt at 0,
            // then moved so that they are measured from the centroid XG, YG.
            double x = 0;
            double y = 0;
            for (int p = 1; p < i; p++)
            {
                x += m_BoltPattern.IntermedDistCols[p];
            }
            for (int q = 1; q < j; q++)
            {
                y += m_BoltPattern.IntermedDistRows[q];
            }
            // Example: column gaps 60 and 60 put the centroid at 60, so columns 1, 2 and 3 get
            // −60, 0 and 60.
            CijX = x-XG;
            CijY = y-YG;
        }

        /// <summary>
        /// Gets the edge distances
        /// </summary>
        /// <param name="bOnPlate"></param>
        /// <param name="bUsedForConditionsChecking"></param>
        /// <param name="e1"></param>
        /// <param name="e2"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        void getEdgeDistances(bool bOnPlate, bool bUsedForConditionsChecking, out double e1, out double e2, out double p1, out double p2)
        {
            e1 = 0; e2 = 0; p1 = 0; p2 = 0;
            // Despite its name, this holds the hole diameter d plus HoleTolerance.
            double HoleTolerance = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance;
            double VerticalTopOffset = 0;
            double VerticalBottomOffset = 0;
            double HorizontalLeftOffset = 0;
            double HorizontalRightOffset = 0;

            // Plate-side distances use the pattern alone. Beam-side distances add the offsets
            // stored at index 1.
            if (bOnPlate == false)
            {
                VerticalTopOffset = m_BoltVerticalTopOffset[1];
                VerticalBottomOffset = m_BoltVerticalBottomOffset[1];
                HorizontalLeftOffset = m_BoltHorizontalLeftOffset[1];
                HorizontalRightOffset = m_BoltHorizontalRightOffset[1];
            }

            if (m_nSlottedHoles == 0)
            {
                // With round holes, e1 is the smaller vertical edge and e2 the smaller horizontal
                // edge.
                e1 = Math.Min((m_BoltPattern.evT + VerticalTopOffset),
                    (m_BoltPattern.evB + VerticalBottomOffset));
                e2 = Math.Min(m_BoltPattern.ehL + HorizontalLeftOffset, m_BoltPattern.ehR + HorizontalRightOffset);
                // Clip angles use one horizontal edge only: the left one when checking on main,
                // the right one otherwise.
                switch (m_EC3Joint)
                {
                    case EC3Joints.ClipAngle:
                    case EC3Joints.ClipAngleSkewed:
                
                    case EC3Joints.DoubleSideClipAngle:
                        {
                            if (m_bBoltCheckingOnMain)
                            {
                                e2 = m_BoltPattern.ehL + HorizontalLeftOffset;
                            }
                            else
                            {
                                e2 = m_BoltPattern.ehR + HorizontalRightOffset;
                            }
                            break;
                        }
                }

                switch (m_EC3Joint)
                {
                    case EC3Joints.MomentEndPlate:
                    case EC3Joints.SingleSideEndPlate:
                    case EC3Joints.FlangeHaunch:
                    case EC3Joints.SingleGusset:
                    case EC3Joints.DoubleGusset:
                    case EC3Joints.TripleGusset:
                    case EC3Joints.ApexSingleHaunch:
                        {
                            // The block runs only when there are enough gaps for the outer counts.
                            // Otherwise p1 and p2 stay 0.
                            if (m_BoltPattern.IntermedDistRows.Length - 2 >= m_NumberOfOuterBolts[0])
                            {
                                p1 = Double.MaxValue;
                                for (int i = 1; i < (m_BoltPattern.IntermedDistRows.Length - 1); i++)
                                {
                                    // Takes the least pitch over inner gaps, leaving out the gap
                                    // after the leading outer rows and the gap before the trailing
                                    // ones. For example, 5 rows with outer counts 1 and 1 use gaps
                                    // 2 and 3 only.
                                    if ((i != NumberOfOuterBolts[0]) && (i != (m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1])))
                                    {
                                        p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i]);
                                    }
                                }
                                p2 = Double.MaxValue;
                                // The middle gap is left out of the column pitch. With two columns
                                // that is the only gap, so p2 stays at the sentinel unless the
                                // gusset rule below sets it.
                                int nIndexOfMiddleCol = (m_BoltPattern.IntermedDistCols.Length - 1) / 2;

                                if (3 == m_BoltPattern.IntermedDistCols.Length)
                                {
                                    if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                                    {
                                        p2 = m_BoltPattern.IntermedDistCols[1];
                                    }

                                }
                                for (int i = 1; i < (m_BoltPattern.IntermedDistCols.Length - 1); i++)
                                {
                                    if (i != nIndexOfMiddleCol)
                                    {
                                        p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i]);
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            p1 = Double.MaxValue;
                            for (int i = 1; i < (m_BoltPattern.IntermedDistRows.Length - 1); i++)
                            {
                                p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i]);
                            }
                            p2 = Double.MaxValue;
                            for (int i = 1; i < (m_BoltPattern.IntermedDistCols.Length - 1); i++)
                            {
                                p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i]);
                            }
                            // Circular tube base plates report the pitch as p1 and the sentinel as
                            // p2. The end of the method copies p1 back into p2.
                            if (m_EC3Joint == EC3Joints.TubeBasePlate && m_bCircularPlate == true)
                            {
                                p1 = p2;
                                p2 = Double.MaxValue;
                            }
                            break;
                        }
                }
            }
            else
            {
                int dimIndex = 0;//To verify or not the slotted dimensions of the base plate
                // Hole dimension index 1 is used for long slots during conditions checking and
                // always on the beam side. Index 0 is used otherwise.
                if ((m_nSlottedHoles == 1 && bUsedForConditionsChecking == true) || bOnPlate == false)
                {
                    dimIndex = 1;
                }
                // The slot's net extra length beyond the hole diameter. Half of it is taken off
                // each horizontal edge distance.
                double rAlphadNet = m_BoltPattern.Hole.HorizLength[dimIndex] - HoleTolerance;
                // The vertical edge is measured to the end of the slot, shifted by the vertical
                // offset. For example, evT = 40, slot length 30, hole 22 and offset 0 give 40 − 15
                // + 11 = 36.
                e1 = Math.Min((m_BoltPattern.evT - m_BoltPattern.Hole.VertLength[dimIndex] / 2 + HoleTolerance / 2
                    - m_BoltPattern.Hole.VertOffset[dimIndex] + VerticalTopOffset),
                   (m_BoltPattern.evB - m_BoltPattern.Hole.VertLength[dimIndex] / 2 + HoleTolerance / 2
                    + m_BoltPattern.Hole.VertOffset[dimIndex] + VerticalBottomOffset));
                e2 = Math.Min((m_BoltPattern.ehL + HorizontalLeftOffset - rAlphadNet / 2 + m_BoltPattern.Hole.HorizOffset[dimIndex]),
                    (m_BoltPattern.ehR + HorizontalRightOffset - rAlphadNet / 2 - m_BoltPattern.Hole.HorizOffset[dimIndex]));
                switch (m_EC3Joint)
                {
                    case EC3Joints.ClipAngle:
                        case EC3Joints.ClipAngleSkewed:
                        case EC3Joints.DoubleSideClipAngle:
                        {
                            if (m_bBoltCheckingOnMain)
                            {
                                e2 = m_BoltPattern.ehL + HorizontalLeftOffset - rAlphadNet / 2 + m_BoltPattern.Hole.HorizOffset[dimIndex];
                            }
                            else
                            {
                                e2 = m_BoltPattern.ehR + HorizontalRightOffset - rAlphadNet / 2 - m_BoltPattern.Hole.HorizOffset[dimIndex];
                            }
                            break;
                         }
                }


                switch (m_EC3Joint)
                {
                    case EC3Joints.MomentEndPlate:
                    case EC3Joints.SingleSideEndPlate:
                    case EC3Joints.FlangeHaunch:
                    case EC3Joints.SingleGusset:
                    case EC3Joints.DoubleGusset:
                    case EC3Joints.TripleGusset:
                    case EC3Joints.BasePlateCut:
                    case EC3Joints.ApexSingleHaunch:
                    case EC3Joints.HSSBracingComplex:
                        {
                            if (m_BoltPattern.IntermedDistRows.Length - 2 >= m_NumberOfOuterBolts[0])
                            {
                                p1 = Double.MaxValue;
                                for (int i = 1; i < (m_BoltPattern.IntermedDistRows.Length - 1); i++)
                                {
                                    if ((i != m_NumberOfOuterBolts[0]) && (i != (m_BoltPattern.IntermedDistRows.Length - 1 - m_NumberOfOuterBolts[1])))
                                    {
                                        // Each pitch loses the slot length minus one hole
                                        // diameter, which leaves the clear material between slot
                                        // ends plus one hole.
                                        p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i] - m_BoltPattern.Hole.VertLength[dimIndex] +
                                            HoleTolerance);
                                    }
                                }
                                p2 = Double.MaxValue;
                                if (3 == m_BoltPattern.IntermedDistCols.Length)
                                {
                                    if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                                    {
                                        p2 = m_BoltPattern.IntermedDistCols[1];
                                    }
                                }
                                // Here only the first column gap counts for p2, reduced by the
                                // slot's horizontal excess.
                                if (m_BoltPattern.IntermedDistCols.Length > 2)
                                {
                                    p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[1] - m_BoltPattern.Hole.HorizLength[dimIndex] +
                                        HoleTolerance);
                                }
                             }
                            break;
                        }
                    default:
                        {
                            p1 = Double.MaxValue;
                            for (int i = 1; i < (m_BoltPattern.IntermedDistRows.Length - 1); i++)
                            {
                                p1 = Math.Min(p1, m_BoltPattern.IntermedDistRows[i] - m_BoltPattern.Hole.VertLength[dimIndex] +
                                    HoleTolerance);
                            }
                            p2 = Double.MaxValue;
                            for (int i = 1; i < (m_BoltPattern.IntermedDistCols.Length - 1); i++)
                            {
                                p2 = Math.Min(p2, m_BoltPattern.IntermedDistCols[i] - m_BoltPattern.Hole.HorizLength[dimIndex] +
                                    HoleTolerance);
                            }
                            break;
                        }
                }
                // Slot direction 1 swaps e1 and e2, but only for conditions checking, not for the
                // bearing coefficients.
                if (m_nSlotDirection == 1)
                {
                    if (bUsedForConditionsChecking)
                    {
                        double temp = e1;
                        e1 = e2;
                        e2 = temp;
                    }
                }
            }

            // A single column or row has no pitch. The sentinel makes VerifyConditions skip that
            // check and GetCoefficients drop that term.
            if (m_BoltPattern.nh == 1)
            {
                p2 = Double.MaxValue;
            }
            if (m_BoltPattern.nv == 1)
            {
                p1 = Double.MaxValue;
            }

            if ((m_EC3Joint == EC3Joints.SingleGusset && (m_nBoltPositionForGussetJoints == 0)) ||
                (m_EC3Joint == EC3Joints.DoubleGusset && (m_nBoltPositionForGussetJoints == 0)) ||
                (m_EC3Joint == EC3Joints.TripleGusset && (m_nBoltPositionForGussetJoints == 0)))
            {
                // Gusset bolts on the bracing, when checked for bearing on the plate side, take
                // the last row entry as the end distance and have no edge limit.
                if (bOnPlate && (bUsedForConditionsChecking == false))
                {
                    e1 = m_BoltPattern.IntermedDistRows[m_BoltPattern.IntermedDistRows.Length - 1];
                    e2 = Double.MaxValue;
                }
            }
            if ((m_EC3Joint == EC3Joints.SingleGusset && (m_nBoltPositionForGussetJoints == 0)) ||
                (m_EC3Joint == EC3Joints.DoubleGusset && (m_nBoltPositionForGussetJoints == 0)) ||
                (m_EC3Joint == EC3Joints.TripleGusset && (m_nBoltPositionForGussetJoints == 0)))
            {
                if ((bOnPlate == false) && (bUsedForConditionsChecking == false))
                {
                    // On the beam side the same gusset bolts take the first row entry as the end
                    // distance.
                    e1 = m_BoltPattern.IntermedDistRows[0];
                }
            }
            if ((m_EC3Joint == EC3Joints.TubeBasePlate && (m_bCircularPlate == true)))
            {
                p2 = p1;
            }
        }

        /// <summary>
        /// Gets the coefficients k!, alfad, alfab
        /// </summary>
        void GetCoefficients(out double dK1, out double dAlphaD, out double dAlphaB,out double d0,bool bOnPlate)
        {
            // d0 here uses SafetyTolerance, while the spacing conditions use HoleTolerance.
            d0 = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
            //get edge distances
            double e1 = 0, e2 = 0, p1 = 0, p2 = 0;
            getEdgeDistances(bOnPlate, false, out e1,out e2,out p1,out p2);

            // k1 = min(2.8·e2/d0 − 1.7, 1.4·p2/d0 − 1.7, 2.5). A negative term is replaced by
            // MaxValue so that it drops out, and if both are negative k1 becomes 2.5. For example,
            // e2 = 30 and d0 = 22 with no p2 give about 2.12.
            dK1 = 2.8 * (e2 / d0) - 1.7;
            double K2 = 1.4 * p2 / d0 - 1.7;
            if (dK1 < 0)
            {
                dK1 = Double.MaxValue;
            }
            if (K2 < 0)
            {
                K2 = Double.MaxValue;
            }
            dK1 = Math.Min(Math.Min(dK1, K2), 2.5);

            // αd = min(e1/(3·d0), p1/(3·d0) − 0.25). For example, e1 = 35, p1 = 70 and d0 = 22
            // give min(0.53, 0.81) = 0.53. A sentinel p1 leaves only the e1 term.
            dAlphaD = Math.Min(e1 / (3 * d0), p1 / (3 * d0) - 0.25);
            if (bOnPlate == false && m_bBoltCheckingOnMain == true && m_bColumnSituation == true)
            {
                dAlphaD = p1 / (3 * d0) - 0.25;
            }
            
            // αb is capped by fub/fu of the checked side and by 1. With fub = 1000 and fu = 360
            // the ratio is 2.78, so αd decides.
            dAlphaB = Math.Min(Math.Min(dAlphaD, m_dFub / m_ConnObjTensileStrength[(bOnPlate == true) ? 0 : 1]), 1.0);
        }

        /// <summary>
        /// Compute shear forces
        /// </summary>
        /// <param name="dN"></param>
        /// <param name="dV"></param>
        /// <param name="dM"></param>
        /// <param name="dEccentricity"></param>
        /// <param name="dFvEd"></param>
        /// <param name="dFvEdNx"></param>
        /// <param name="dFvEdVy"></param>
        /// <param name="dFvEdMx"></param>
        /// <param name="dFvEdMy"></param>
        /// <param name="k_max"></param>
        void ComputeShearForces(double dN, double dV, double dM,double dEccentricity,out double dFvEd,out double dFvEdNx,out double dFvEdVy,out double[] dFvEdMx, out double[] dFvEdMy,out int k_max)
        {
            // The direct shares of N and V are spread evenly over every bolt of the group.
            dFvEdNx = dN / (m_nNoOfColumns * m_nNoOfRows);
            dFvEdVy = dV / (m_nNoOfColumns * m_nNoOfRows);
            double XG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistCols);
            double YG = getWeightCenterCoordinateOnOneDir(m_BoltPattern.IntermedDistRows);
            // The arrays are one-based in both directions, to match the column and row loop
            // counters.
            double[,] CijX = new double[m_nNoOfColumns + 1, m_nNoOfRows + 1];
            double[,] CijY = new double[m_nNoOfColumns + 1, m_nNoOfRows + 1];
            double Cij_max = 0;
            for (int i = 1; i <= m_nNoOfColumns; i++)
            {
                for (int j = 1; j <= m_nNoOfRows; j++)
                {
                    getRadialDist(i,j,XG,YG,ref CijX[i,j],ref CijY[i,j]);
                    // Preloaded bolts sum (x + y)² over the group. Normal bolts sum x² + y², the
                    // polar sum. For a 2×2 group with offsets ±40 and ±30 the polar sum is 4·(1600
                    // + 900) = 10000.
                    if (m_BoltsOption == eBoltsOption.Preloaded)
                    {
                        Cij_max += Math.Pow((CijX[i, j] + CijY[i, j]), 2);
                    }
                    else
                    {
                        Cij_max += Math.Pow(CijX[i, j], 2) + Math.Pow(CijY[i, j], 2);
                    }
                }
            }

            // The moment components are stored per bolt in loop order, column by column, starting
            // at index 0. k_max is the index into these arrays.
            dFvEdMx = new double[m_nNoOfColumns * m_nNoOfRows + 1];
            dFvEdMy = new double[m_nNoOfColumns * m_nNoOfRows + 1];
            dFvEd = 0;
            double dSign = 1.0;
            if (m_bAxialLoadIsAbove)
            {
                dSign = -1.0;
            }

            k_max = 0;
            int k = 0;
            for (int i = 1; i <= m_nNoOfColumns; i++)
            {
                for (int j = 1; j <= m_nNoOfRows; j++)
                {
                    if (m_EC3Joint == EC3Joints.SingleGusset || m_EC3Joint == EC3Joints.DoubleGusset || m_EC3Joint == EC3Joints.TripleGusset)
                    {
                        // Gusset groups take the moment alone, scaled by 10³.
                        dFvEdMx[k] = dM * Math.Pow(10, 3) * CijY[i, j] / Cij_max;
                        dFvEdMy[k] = dM * Math.Pow(10, 3) * CijX[i, j] / Cij_max;
                    }
                    else if (m_EC3Joint == EC3Joints.DoubleSideClipAngle || m_EC3Joint == EC3Joints.SpliceJoint)
                    {
                        // Double-side clip angles and splices take the net moment V·eV − M·10³ ±
                        // N·eN, where the sign of the N term comes from AxialLoadIsAbove.
                        dFvEdMx[k] = (dV * m_deV - dM * Math.Pow(10, 3) + dSign * dN * m_deN) * CijY[i, j] / Cij_max;
                        dFvEdMy[k] = (dV * m_deV - dM * Math.Pow(10, 3) + dSign * dN * m_deN) * CijX[i, j] / Cij_max;
                    }
                    else
                    {
                        // All other joints take only the shear acting at the given eccentricity.
                        // For example, V = 10000 and e = 100 on the 2×2 group give moment
                        // components of 300 and 400 at a corner.
                        dFvEdMx[k] = dV * dEccentricity * CijY[i, j] / Cij_max;
                        dFvEdMy[k] = dV * dEccentricity * CijX[i, j] / Cij_max;
                    }
                    // The resultant adds the direct and moment components per direction. The
                    // largest one wins. In the example the corner with both components positive
                    // gets sqrt(300² + 2900²) ≈ 2916.
                    double FvEdcheck = Math.Sqrt(Math.Pow(dFvEdNx + dFvEdMx[k], 2) + Math.Pow(dFvEdVy + dFvEdMy[k], 2));
                    if (FvEdcheck > dFvEd)
                    {
                        k_max = k;
                        dFvEd = FvEdcheck;
                    }
                    k++;
                }
            }
        }
        /// <summary>
        /// Gets Hr data for calculations
        /// </summary>
        /// <param name="dH1"></param>
        /// <param name="dHr_sum"></param>
        void GetHrData(out double dH1, out double dHr_sum)
        {
            // One lever-arm slot per row gap index, sized from nv less the trailing outer rows.
            // Reading index 1 later needs at least one slot past index 0.
            double[] Hr = new double[m_BoltPattern.nv - m_NumberOfOuterBolts[1] + 1];
            dHr_sum = 0;
            dH1 = 0;
            // The reference depth is BoltVerticalBottomOffset[2] plus half the flange. Base plates
            // with a cut and a negative offset use zero instead.
            double SecondFlateSectionDepth = m_BoltVerticalBottomOffset[2] + m_dSecBeamFlange / 2;
            if (m_EC3Joint == EC3Joints.BasePlateCut && m_BoltVerticalBottomOffset[2] < 0)
            {
                SecondFlateSectionDepth = 0;
            }

            double dl = 0;
            // Distances build up from the bottom edge entry upward. Each row at or above the
            // reference gets its distance from it, and the squares are summed.
            for (int i = m_BoltPattern.IntermedDistRows.Length - 1; i > 0; i--)
            {
                dl += m_BoltPattern.IntermedDistRows[i];
                if (dl >= SecondFlateSectionDepth)
                {
                    Hr[i] = dl - SecondFlateSectionDepth;
                    dHr_sum = dHr_sum + Hr[i] * Hr[i];
                    if (m_EC3Joint == EC3Joints.TubeBasePlate)
                    {
                        // Tube base plates add BoltsIndex[i] − 1 more copies of each square, so
                        // every row counts once per bolt in it.
                        dHr_sum = dHr_sum + (m_nBoltsIndex[i] - 1) * Hr[i] * Hr[i];
                    }
                }
            }
            // Hr[1] is the last row reached and so the farthest from the reference. For example,
            // rows [40, 70, 70, 40] with a reference of 30 give Hr = 150, 80, 10, a sum of 29000
            // and dH1 = 150.
            dH1 = Hr[1];
        }

        /// <summary>
        /// Condition verification function
        /// </summary>
        /// <returns></returns>
        bool conditionIsVerify()
        {
            List<string> lStrg = new List<string>();
            lStrg.Add("4.8");
            lStrg.Add("5.8");
            lStrg.Add("6.8");
            lStrg.Add("8.8");
            lStrg.Add("10.9");

            List<double> lD = new List<double>();
            lD.Add(12);
            lD.Add(14);
            
            // True only for 12 or 14 mm diameters of the listed grades. The diameter is compared
            // exactly as a double.
            if (lD.Contains(m_BoltPattern.BoltDiameter))
            {
                return lStrg.Contains(m_sBoltMaterial);
            }
            return false;
        }

        /// <summary>
        /// Determines if std hole diameters are used
        /// </summary>
        /// <returns></returns>
        bool OversizedHoles()
        {
            // A hole counts as oversized when d plus HoleTolerance reaches OversizedHoleDiameter,
            // with equality tested through Utils.Equals.
            if (m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance > m_BoltPattern.Hole.OversizedHoleDiameter ||
                Utils.Equals(m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.HoleTolerance,m_BoltPattern.Hole.OversizedHoleDiameter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the epsilon coefficient
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        double Epsilon(int nIndex)
        {
            double dEps = 1;
            // An index beyond the hole arrays gives no reduction. This lets the beam-side call
            // with index 1 work when only one hole shape is defined.
            if (nIndex >= m_BoltPattern.Hole.HorizLength.Length)
            {
                return dEps;
            }
            // A horizontal hole length greater than the vertical gives 0.6, and oversized holes
            // give 0.8. When both apply the factor is 0.48.
            if (m_BoltPattern.Hole.HorizLength[nIndex] > m_BoltPattern.Hole.VertLength[nIndex])
            {
                dEps *= 0.6;
            }
            if (OversizedHoles())
            {
                dEps *= 0.8;
            }
            return dEps;
        }

        /// <summary>
        /// Display corresponding chapter name
        /// </summary>
        void DisplayChapterName()
        {
            // Corner base plates, HSS bracing and splices add no chapter here. Gusset chapters
            // appear only for bolts on the bracing, and the double and triple gussets include the
            // beam index.
            switch (m_EC3Joint)
            {
                case EC3Joints.ClipAngle:
                case EC3Joints.ClipAngleSkewed:
                case EC3Joints.DoubleSideClipAngle:
                    {
                        if (m_bBoltCheckingOnMain == true)
                        {
                            m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationMain"]);
                        }
                        else
                        {
                            m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationSecondary"]);
                        }
                        break;
                    }
                case EC3Joints.SingleGusset:
                    {
                        if (m_nBoltPositionForGussetJoints == 0)
                        {
                            m_Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);
                        }
                        break;
                    }
                case EC3Joints.DoubleGusset:
                case EC3Joints.TripleGusset:
                    {
                        if (m_nBoltPositionForGussetJoints == 0)
                        {
                            m_Report.AddChapter(GenericString.Format(Prompts.Instance["JCheck_BracingGussetConnection_n"], m_nBeamIndex));
                        }
                        break;
                    }
                case EC3Joints.BasePlateCut:
                case EC3Joints.BasePlate:
                case EC3Joints.TubeBasePlate:
                    {
                        m_Report.AddChapter(Prompts.Instance["JCheck_AnchorBoltVerification"]);
                        break;
                    }
                case EC3Joints.CornerBasePlate:
                case EC3Joints.HSSBracingComplex:
                case EC3Joints.SpliceJoint:
                    break;
                default:
                    m_Report.AddChapter(Prompts.Instance["JCheck_BoltVerification"]);
                    break;
            }
        }
        double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            double MomentWatCenter = 0;
            double DistFromLeft = 0;
            // nDist is the bolt count. One bolt or none gives a centroid of 0.
            int nDist = dist.Length - 1;
            if (nDist <= 1)
            {
                return 0;
            }
            // Adds up the bolt positions from the first bolt and averages them. For example, gaps
            // 60 and 60 give (0 + 60 + 120)/3 = 60.
            for (int i = 1; i < dist.Length - 1; i++)
            {
                DistFromLeft += dist[i];
                MomentWatCenter += DistFromLeft;
            }
            return MomentWatCenter / (double)nDist;
        }

//membervariables
        public double TiSum_OnPlate
        {
            get
            {
                return m_dTiSum_OnPlate;
            }
            set
            {
                m_dTiSum_OnPlate = value;
            }
        }
        public double TiSum_OnBeam
        {
            get
            {
                return m_dTiSum_OnBeam;
            }
            set
            {
                m_dTiSum_OnBeam = value;
            }
        }
        /// <summary>
        /// Zero means round holes. Any other value enables the slot formulas, and 1 also selects
        /// hole dimension index 1 for conditions checking.
        /// </summary>
        public int SlottedHoles
        {
            get
            {
                return m_nSlottedHoles;
            }
            set
            {
                m_nSlottedHoles = value;
            }
        }
        /// <summary>
        /// A value of 1 swaps e1 and e2 in the spacing conditions for slotted plate holes.
        /// </summary>
        public int SlottedDirection
        {
            get
            {
                return m_nSlotDirection;
            }
            set
            {
                m_nSlotDirection = value;
            }
        }
        /// <summary>
        /// Used in place of the plate setting only during the beam-side bearing check. It also
        /// switches on the slot factors in GetHoleSizeCoefficient.
        /// </summary>
        public int SlottedHolesOnMain
        {
            get
            {
                return m_nSlottedHolesOnMain;
            }
            set
            {
                m_nSlottedHolesOnMain = value;
            }
        }
        public int SlottedDirectionOnMain
        {
            get
            {
                return m_nSlotDirectionOnMain;
            }
            set
            {
                m_nSlotDirectionOnMain = value;
            }
        }
        /// <summary>
        /// Multiplies the plate thickness sum in Check and divides every evenly shared load.
        /// </summary>
        public int NumberOfIdenticalConnObjs
        {
            get
            {
                return m_nNumberOfIdenticalConnObjs;
            }
            set
            {
                m_nNumberOfIdenticalConnObjs = value;
            }
        }
        /// <summary>
        /// Multiplies the shear resistance in the normal shear checks, but not in the interaction
        /// check of BoltShearAndTensionVerification.
        /// </summary>
        public int NumberOfShearPlanes
        {
            get
            {
                return m_nNumberOfShearPlanes;
            }
            set
            {
                m_nNumberOfShearPlanes = value;
            }
        }
        public double SecBeamWidth
        {
            get
            {
                return m_dSecBeamWidth;
            }
            set
            {
                m_dSecBeamWidth = value;
            }
        }

        /// <summary>
        /// Key, together with the material and diameter, for the strength, area and width lookups.
        /// Changing it takes effect at the next Fub lookup.
        /// </summary>
        public string BoltStandard
        {
            get
            {
                return m_sBoltStandard;
            }
            set
            {
                m_sBoltStandard=value;
            }
        }
        public string BoltMaterial
        {
            get
            {
                return m_sBoltMaterial;
            }
            set
            {
                m_sBoltMaterial=value;
            }
        }
        /// <summary>
        /// Index 1 is added to the beam-side edge distances. Index 2 of the bottom offsets sets the
        /// reference depth in GetHrData.
        /// </summary>
        public double[] BoltVerticalTopOffset
        {
            get
            {
                return m_BoltVerticalTopOffset;
            }
            set
            {
                m_BoltVerticalTopOffset = value;
            }
        }
        public double[] BoltVerticalBottomOffset
        {
            get
            {
                return m_BoltVerticalBottomOffset;
            }
            set
            {
                m_BoltVerticalBottomOffset = value;
            }
        }
        public double[] BoltHorizontalLeftOffset
        {
            get
            {
                return m_BoltHorizontalLeftOffset;
            }
            set
            {
                m_BoltHorizontalLeftOffset = value;
            }
        }
        public double[] BoltHorizontalRightOffset
        {
            get
            {
                return m_BoltHorizontalRightOffset;
            }
            set
            {
                m_BoltHorizontalRightOffset = value;
            }
        }

        /// <summary>
        /// Picks the main-side branch in Check, the chapter title, the clip-angle edge used and the
        /// bearing title.
        /// </summary>
        public bool BoltCheckingOnMain
        {
            get
            {
                return m_bBoltCheckingOnMain;
            }
            set
            {
                m_bBoltCheckingOnMain = value;
            }
        }
        public bool ColumnSituation
        {
            get
            {
                return m_bColumnSituation;
            }
            set
            {
                m_bColumnSituation = value;
            }
        }
        public bool BoltCheckingOnUpperFlange
        {
            get
            {
                return m_bBoltCheckingOnUpperFlange;
            }
            set
            {
                m_bBoltCheckingOnUpperFlange = value;
            }
        }
        public bool BoltCheckingOnFlange
        {
            get
            {
                return m_bBoltCheckingOnFlange;
            }
            set
            {
                m_bBoltCheckingOnFlange = value;
            }
        }
        public double BeamWebThickness
        {
            get
            {
                return m_dBeamWebThickness;
            }
            set
            {
                m_dBeamWebThickness = value;
            }
        }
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
        /// <summary>
        /// Replacing the array must keep at least two entries, because both indices are read.
        /// </summary>
        public int[] NumberOfOuterBolts
        {
            get
            {
                return m_NumberOfOuterBolts;
            }
            set
            {
                m_NumberOfOuterBolts = value;
            }
        }
        public eBoltThreadCondition ThreadCondition
        {
            get
            {
                return m_ThreadCondition;
            }
            set
            {
                m_ThreadCondition = value;
            }
        }
        /// <summary>
        /// Position 0 means bolts on the bracing. It changes the loads, distances, titles and
        /// whether Check rebuilds the thickness sums.
        /// </summary>
        public int BoltPositionForGussetJoints
        {
            get
            {
                return m_nBoltPositionForGussetJoints;
            }
            set
            {
                m_nBoltPositionForGussetJoints = value;
            }
        }
        public int BeamIndex
        {
            get
            {
                return m_nBeamIndex;
            }
            set
            {
                m_nBeamIndex = value;
            }
        }
        /// <summary>
        /// Read-only. The base-plate branch of BoltPunchingShearResistance sets it, and it is 1.0
        /// before that.
        /// </summary>
        public double MinFvbRd
        {
            get
            {
                return m_dMinFvbRd;
            }
        }
        public eStandardEN StandardEN
        {
            get
            {
                return m_StandardEN;
            }
            set
            {
                m_StandardEN = value;
            }
        }
        public eBoltsOption BoltsOption
        {
            get
            {
                return m_BoltsOption;
            }
            set
            {
                m_BoltsOption = value;
            }
        }
        /// <summary>
        /// Its integer value indexes the friction factor (1.1 or 1.25) and the title arrays in the
        /// slip checks.
        /// </summary>
        public eSlipResistant SlipResistant
        {
            get
            {
                return m_SlipResistant;
            }
            set
            {
                m_SlipResistant = value;
            }
        }
        public eSteel Steel
        {
            get
            {
                return m_Steel;
            }
            set
            {
                m_Steel = value;
            }
        }
        /// <summary>
        /// Mu friction coefficient
        /// </summary>
        public double FrictionCoefficient
        {
            get
            {
                return m_dFrictionCoefficient;
            }
            set
            {
                m_dFrictionCoefficient = value;
            }
        }
        public int NumberOfFrictionPlanes
        {
            get
            {
                return m_nNumberOfFrictionPlanes;
            }
            set
            {
                m_nNumberOfFrictionPlanes = value;
            }
        }
        /// <summary>
        /// Bolt count per row gap index, read only for tube base plates in GetHrData. It must cover
        /// every index of the row spacing array.
        /// </summary>
        public int [] BoltsIndex
        {
            get
            {
                return m_nBoltsIndex;
            }
            set
            {
                m_nBoltsIndex = value;
            }
        }
        public bool CircularPlate
        {
            get
            {
                return m_bCircularPlate;
            }
            set
            {
                m_bCircularPlate = value;
            }
        }

        /// <summary>
        /// Overrides the counts the constructor took from the pattern. Every per-bolt share and the
        /// group geometry use these values.
        /// </summary>
        public int NoOfColumns
        {
            get
            {
                return m_nNoOfColumns;
            }
            set
            {
                m_nNoOfColumns = value;
            }
        }
        public int NoOfRows
        {
            get
            {
                return m_nNoOfRows;
            }
            set
            {
                m_nNoOfRows = value;
            }
        }
        /// <summary>
        /// Sum of Yi (used in equations)
        /// </summary>
        public double Sum_Yi
        {
            // Write-only. It is the divisor of the moment share in the clip-angle tension checks,
            // so it must be nonzero when those run.
            set
            {
                m_dSum_yi = value;
            }
        }
        /// <summary>
        /// Ymax (used in equations)
        /// </summary>
        public double Ymax
        {
            set
            {
                m_dYmax = value;
            }
        }
        /// <summary>
        /// e(V) - the distance the load V is applied to
        /// </summary>
        public double Ev
        {
            get
            {
                return m_deV;
            }
            set
            {
                m_deV = value;
            }
        }
        /// <summary>
        /// e(N) - the distance the load N is applied to
        /// </summary>
        public double En
        {
            get
            {
                return m_deN;
            }
            set
            {
                m_deN = value;
            }
        }

        public  bool AxialLoadIsAbove 
        { 
            set 
            {
                m_bAxialLoadIsAbove = value;
            } 
        }

        public double NominalYieldStrength
        {
            get
            {
                return m_dNominalYieldStrength;
            }
            set
            {
                m_dNominalYieldStrength = value;
            }
        }
        /// <summary>
        /// Distance between column flange and shortest moment arm in beam
        /// </summary>
        public double MomentArm
        {
            get
            {
                return m_dMomentArm;
            }
            set
            {
                m_dMomentArm = value;
            }
        }
        /// <summary>
        /// Stored as a double and used as a divisor in the splice flange formulas. It must be
        /// nonzero for those checks.
        /// </summary>
        public double NumberOfFlanges
        {
            get
            {
                return m_nNumberOfFlanges;
            }
            set
            {
                m_nNumberOfFlanges = value;
            }
        }

        /// <summary>
        /// Write-only. Zero, the default, leaves the splice flange shear resistance unchanged.
        /// </summary>
        public double FvRdAdditional
        {
            set
            {
                m_dFvRdAdditional = value;
            }
        }

        /// <summary>
        /// Any nonzero value switches the p2 check to the staggered form with the diagonal
        /// distance.
        /// </summary>
        public int StaggerType
        {
            get
            {
                return m_nStaggerType;
            }
            set
            {
                m_nStaggerType = value;
            }
        }

    }
}
