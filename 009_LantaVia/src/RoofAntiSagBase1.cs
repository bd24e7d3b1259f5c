/*
 * Base rule for a cold-rolled roof anti-sag joint. It registers the joint properties and splits
 * the joint's input objects into rafters, eaves beams, purlins, ridge eaves beams and two groups
 * of cleats. It then checks their sections against the accessories database, builds a roof
 * coordinate system and works out the slope, bay span and setting-out distances. CreateObjects
 * drives the flow: it reads the objects in a fixed order using the stored counts, then calls
 * PurlinsValidation, which calls SetupCS to fill SystemCS, may reorder Rafters and fills
 * PurlinData. After that CreateObjects sorts the cleats, runs CantileverValidations when flagged,
 * applies the roof system type and loads eaves table data. These steps share state through the
 * joint property list (read by key in the typed properties) and the private fields, so
 * PurlinsValidation must run before anything reads SystemCS. Static helpers load brace and strut
 * data from the accessory tables and switch on role attributes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using LantaVia.Helpers.UKSPT;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
    public class RoofAntiSagBase1 : ASRuleBase
    {
        /// <summary>
        /// Section names accepted for eaves brace cleats; ValidateEavesCleats looks up each cleat's
        /// section name in this list through RoofApexTieBase1.FindSection.
        /// </summary>
        public string[] m_EavesBraceCleats;

        // A9 """""""""""""""""""" Helping Variables """""""""""""""""""""
        bool m_IsEbCleatsRowsApplyToRoof = true;
        
        // A9 """""""""""""""""""" Variable declarations """""""""""""""""""""
        protected double[] m_SettingOut = new double[4];
        protected long m_PurlinCount;
        protected long m_RowCount;
        protected int m_NumberOfRows;
        protected bool[,] m_IsDiagonalBrace;

        // A9 """""""""""""""""""" Private Variables """""""""""""""""""""
        private AstObjectsArr m_ResultObjects;
        /// <summary>
        /// First and second rafter, set in CreateObjects from Rafters[0] and Rafters[1]; with a
        /// single rafter both fields refer to the same object.
        /// </summary>
        private IBeam m_Rafter1, m_Rafter2;
        /// <summary>
        /// Purlins taken from the joint input objects; SetupCS is fed the first two entries, and a
        /// single purlin is accepted only when an eaves beam is present.
        /// </summary>
        private AstObjectsArr m_Purlins;
        /// <summary>
        /// The last eaves beam read from the input objects; PurlinsValidation tests it for null
        /// before looking it up, so it may be absent.
        /// </summary>
        private StraightBeam m_EavesBeam;
        /// <summary>
        /// The last ridge eaves beam read from the input objects; like EavesBeam it is tested for
        /// null in PurlinsValidation.
        /// </summary>
        private StraightBeam m_RidgeEavesBeam;
        /// <summary>
        /// First group of eaves brace cleats in input order, replaced by SortingEavesCleats with an
        /// array ordered by distance along SystemCS X.
        /// </summary>
        private AstObjectsArr m_LowerEavesBraceCleats;
        /// <summary>
        /// Second group of eaves brace cleats; it is sorted after the first group, so its gaps are
        /// the ones left in SettingOut1 to SettingOut3 when both groups exist.
        /// </summary>
        private AstObjectsArr m_UpperEavesBraceCleats;

        // A9 """""""""""""""""""" Private Variables """""""""""""""""""""
        private string m_ManufacturerName;
        /// <summary>
        /// Table data of the reference purlin, filled by PurlinsValidation: height, thickness,
        /// gauge lines and standard key, with the gauge data possibly replaced by a member whose
        /// key starts with ReferenceProfileHint.
        /// </summary>
        private ColdRolledMember m_PurlinData;
        /// <summary>
        /// Frame built by SetupCS inside PurlinsValidation. Its Z axis gives RoofSlope, its X axis
        /// orders the eaves cleats, and a left cantilever restraint shifts it.
        /// </summary>
        private CS3d m_SystemCS;

        //Roles
        protected Role m_StrutRole, m_SagBarRole;
        protected Role m_EavesBraceRole, m_EavesBraceCleatRole, m_EavesBraceBW1Role, m_EavesStiffenerCleatRole, m_FBCleatRole;
        protected Role m_StrutEndCleatRole, m_DiagonalBraceStadardRole, m_DiagonalBraceHeavyRole;

        //Roles for bolts
        protected Role m_StrutBoltsRole, m_EavesBraceBolts1Role, m_EavesBraceBolts2Role, m_EavesBoltsRole, m_EavesStiffBoltsRole, m_DiagonalBraceBoltsRole;

        //weld role
        protected Role m_WeldRole;

        // stub pin points properties
        protected Bolt[,] m_StrutFixingBolts;

        // Struts data
        protected ColdRolledStrut m_StrutData;
        protected ColdRolledStrut m_DBStrutData;
        protected ColdRolledStrut m_AdjDbStrutData;

        //Eaves beam data
        protected EavesBrace m_EavesBrace;
        /// <summary>
        /// Table data for the ridge eaves beam, filled the same way as the eaves brace data; its
        /// KEY is replaced with a hot-rolled key when either eaves member is hot-rolled.
        /// </summary>
        protected EavesBrace m_RidgeEaves;

        //Diagonal brace data
        protected DiagonalBrace m_DiagonalBrace;

        private bool m_IsLowerEavesStiffenerSelectionRequired = false;
        private bool m_IsUpperEavesStiffenerSelectionRequired = false;

        /// <summary>
        /// When true, CantileverValidations also writes Cantilever into RoofCondition; the
        /// protected property lets a derived class clear it so the stored condition stays.
        /// </summary>
        private bool m_IsCantileverRoofConditionTobeChange = true;

        /// <summary>
        /// Passed to PurlinsValidation as IsMixingProfiles; when false every purlin must share the
        /// first purlin's section class or validation throws.
        /// </summary>
        private bool m_AllowSelectingMixedSections = false;
        /// <summary>
        /// Prefix compared with each purlin's table key (column 13) in PurlinsValidation; a
        /// matching member's gauge data is copied into PurlinData.
        /// </summary>
        private string m_ReferenceProfileHint;

        /// <summary>
        /// Rafters read from the input objects; SetupCS may hand back a new array with the two
        /// rafters swapped, which PurlinsValidation stores here.
        /// </summary>
        private AstObjectsArr m_Rafters;

        private bool m_IsCurvedRoof;

        /// <summary>
        /// When false, the UserDefined roof system type leaves SettingOut4 as stored instead of
        /// filling it with the rest of the bay span.
        /// </summary>
        protected bool m_UserDefinedControlInBase = true;

        /// <summary>
        /// When true, an eaves beam missing from the cold-rolled table is accepted as hot-rolled
        /// instead of cancelling the rule.
        /// </summary>
        protected bool m_LowerHotRolledEavesIsValid = false;

        #region Protected properties
        protected bool LowerHotRolledEavesIsValid
        {
            get { return m_LowerHotRolledEavesIsValid; }
            set { m_LowerHotRolledEavesIsValid = value; }
        }

        protected bool UserDefinedControlInBase
        {
            get { return m_UserDefinedControlInBase; }
            set { m_UserDefinedControlInBase = value; }
        }
        //A9 """""""""""""""""""" Properties to help Dim ControlDimVisib() """""""""""""""""""""
        protected bool IsEbCleatsRowsApplyToRoof
        {
            // When false, SortingEavesCleats only reorders the cleats and leaves the setting-out
            // values and RoofSystemType alone.
            get { return m_IsEbCleatsRowsApplyToRoof; }
            set { m_IsEbCleatsRowsApplyToRoof = value; }
        }
        #endregion

        public bool IsCurvedRoof
        {
            get { return m_IsCurvedRoof; }
            set { m_IsCurvedRoof = value; }
        }

        public AstObjectsArr Rafters
        {
            get { return m_Rafters; }
            set { m_Rafters = value; }
        }

        
        public string ReferenceProfileHint
        {
            get { return m_ReferenceProfileHint; }
            set { m_ReferenceProfileHint = value; }
        }

        public bool AllowSelectingMixedSections
        {
            get { return m_AllowSelectingMixedSections; }
            set { m_AllowSelectingMixedSections = value; }
        }
        
        protected bool IsCantileverRoofConditionTobeChange
        {
            get { return m_IsCantileverRoofConditionTobeChange; }
            set { m_IsCantileverRoofConditionTobeChange = value; }
        }
        protected AstObjectsArr LowerEavesBraceCleats
        {
            get { return m_LowerEavesBraceCleats; }
            set { m_LowerEavesBraceCleats = value; }
        }

        protected AstObjectsArr UpperEavesBraceCleats
        {
            get { return m_UpperEavesBraceCleats; }
            set { m_UpperEavesBraceCleats = value; }
        }

        protected bool IsLowerEavesStiffenerSelectionRequired
        {
            get { return m_IsLowerEavesStiffenerSelectionRequired; }
            set { m_IsLowerEavesStiffenerSelectionRequired = value; }
        }
        protected bool IsUpperEavesStiffenerSelectionRequired
        {
            get { return m_IsUpperEavesStiffenerSelectionRequired; }
            set { m_IsUpperEavesStiffenerSelectionRequired = value; }
        }


        /// <summary>
        /// Read-only; CreateObjects creates a new array for it on each run.
        /// </summary>
        protected AstObjectsArr ResultObjects
        {
            get { return m_ResultObjects; }
        }

        protected CS3d SystemCS
        {
            get { return m_SystemCS; }
            set { m_SystemCS = value; }
        }

        protected ColdRolledMember PurlinData
        {
            get { return m_PurlinData; }
            set { m_PurlinData = value; }
        }

        protected StraightBeam RidgeEavesBeam
        {
            get { return m_RidgeEavesBeam; }
            set { m_RidgeEavesBeam = value; }
        }

        protected StraightBeam EavesBeam
        {
            get { return m_EavesBeam; }
            set { m_EavesBeam = value; }
        }

        protected AstObjectsArr Purlins
        {
            get { return m_Purlins; }
            set { m_Purlins = value; }
        }

        protected string ManufacturerName
        {
            get { return m_ManufacturerName; }
            set { m_ManufacturerName = value; }
        }

        // A9 """""""""""""""""""" Model dependent properties """""""""""""""""""""
        protected IBeam Rafter1
        {
            get { return m_Rafter1; }
            set { m_Rafter1 = value; }
        }

        protected IBeam Rafter2
        {
            get { return m_Rafter2; }
            set { m_Rafter2 = value; }
        }

        /// <summary>
        /// Each typed property below reads or writes the joint property of the given key, so the
        /// key string must match one registered in SupplyProperties.
        /// </summary>
        public string RoofSystemType
        {
            get { return Conversions.ToString(this["RoofSystemType"].Value); }
            set { this["RoofSystemType"].Value = value; }
        }

        //A9 """""""""""""""""""" Input parameters of joint and it's setting out properties """""""""""""""""""""
        public double SettingOut1
        {
            // SettingOut1 to SettingOut4 may be overwritten by SortingEavesCleats,
            // CantileverValidations and the roof system type switch in CreateObjects, in that
            // order.
            get { return Conversions.ToDouble(this["SettingOut1"].Value); }
            set { this["SettingOut1"].Value = value; }

        }

        public double SettingOut2
        {
            get { return Conversions.ToDouble(this["SettingOut2"].Value); }
            set { this["SettingOut2"].Value = value; }
        }

        public double SettingOut3
        {
            get { return Conversions.ToDouble(this["SettingOut3"].Value); }
            set { this["SettingOut3"].Value = value; }
        }

        public double SettingOut4
        {
            get { return Conversions.ToDouble(this["SettingOut4"].Value); }
            set { this["SettingOut4"].Value = value; }
        }

        public string RoofCondition
        {
            get { return Conversions.ToString(this["RoofCondition"].Value); }
            set { this["RoofCondition"].Value = value; }
        }

        public string CantileverPosition
        {
            // Stored under CantileverPurlinRestraintPosition; CreateObjects and
            // CantileverValidations compare it with Left, and any other value is treated as the
            // right side.
            get { return Conversions.ToString(this["CantileverPurlinRestraintPosition"].Value); }
            set { this["CantileverPurlinRestraintPosition"].Value = value; }
        }

        public double CantileverOffset
        {
            // Stored under CantileverPurlinRestraintOffset with a default of 150.
            // CantileverValidations adds it to the rafter height to test each side, and subtracts
            // it from the nearest stub distance.
            get { return Conversions.ToDouble(this["CantileverPurlinRestraintOffset"].Value); }
            set { this["CantileverPurlinRestraintOffset"].Value = value; }
        }

        public string FirstRafterName
        {
            // Written in CreateObjects from the first rafter's profile key rather than its section
            // name.
            get { return Conversions.ToString(this["FirstRafter"].Value); }
            set { this["FirstRafter"].Value = value; }
        }

        public string SecondRafterName
        {
            get { return Conversions.ToString(this["SecondRafter"].Value); }
            set { this["SecondRafter"].Value = value; }
        }

        public string PurlinName
        {
            get { return Conversions.ToString(this["Purlin"].Value); }
            set { this["Purlin"].Value = value; }
        }

        public string TypeName
        {
            get { return Conversions.ToString(this["Type"].Value); }
            set { this["Type"].Value = value; }
        }

        // A9 """""""""""""""""""" Secondary non field columns variables """""""""""""""""""""
        public int NumberOfLowerEbCleats
        {
            // Count of first-group cleats among the input objects; CreateObjects reads that many
            // objects right after the ridge eaves beams.
            get { return Conversions.ToInteger(this["NumberOfLowerEbCleats"].Value); }
            set { this["NumberOfLowerEbCleats"].Value = value; }
        }

        public int NumberOfUpperEbCleats
        {
            get { return Conversions.ToInteger(this["NumberOfUpperEbCleats"].Value); }
            set { this["NumberOfUpperEbCleats"].Value = value; }
        }

        public int NumberOfRows
        {
            // Registered with a default of 1; it is not read or written elsewhere in this class.
            get { return Conversions.ToInteger(this["NumberOfRows"].Value); }
            set { this["NumberOfRows"].Value = value; }
        }

        public int NumberOfPurlins
        {
            // Overwritten in CreateObjects with the real size of the purlin array after the input
            // objects are split.
            get { return Conversions.ToInteger(this["NumberOfPurlins"].Value); }
            set { this["NumberOfPurlins"].Value = value; }
        }

        // A9 """""""""""""""""""" Uneditable variables """""""""""""""""""""
        public bool IsEavesBeam
        {
            // Stored as 1 or 0; any stored value other than 1 reads as false.
            get
            {
                if (Operators.ConditionalCompareObjectEqual(this["IsEavesBeam"].Value, 1, false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsEavesBeam"].Value = 1;
                }
                else
                {
                    this["IsEavesBeam"].Value = 0;
                }
            }
        }

        public bool IsRidgeEavesBeam
        {
            get
            {
                // Same 1 or 0 storage; CreateObjects sets it when at least one ridge eaves beam is
                // read.
                if (Operators.ConditionalCompareObjectEqual(this["IsRidgeEavesBeam"].Value, 1, false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsRidgeEavesBeam"].Value = 1;
                }
                else
                {
                    this["IsRidgeEavesBeam"].Value = 0;
                }
            }
        }

        public bool IsRidgeHotRolled
        {
            get
            {
                // Set in CreateObjects from ColdRolledMemberValidation: true when the ridge eaves
                // beam is absent from the cold-rolled table.
                if (Operators.ConditionalCompareObjectEqual(this["IsRidgeHotRolled"].Value, 1, false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsRidgeHotRolled"].Value = 1;
                }
                else
                {
                    this["IsRidgeHotRolled"].Value = 0;
                }
            }
        }

        public bool IsBottomEavesHotRolled
        {
            // Unlike the other flags this one stores a Boolean directly. It is saved with the
            // joint, so CreateObjects can see a value left from an earlier run.
            get { return Conversions.ToBoolean(this["IsBottomEavesHotRolled"].Value); }
            set { this["IsBottomEavesHotRolled"].Value = value; }
        }

        public bool IsCantilever
        {
            get
            {
                // Read by CreateObjects to decide whether CantileverValidations runs; only a
                // stored 1 reads as true.
                if (Operators.ConditionalCompareObjectEqual(this["IsCantilever"].Value, 1, false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsCantilever"].Value = 1;
                }
                else
                {
                    this["IsCantilever"].Value = 0;
                }
            }
        }

        public double RoofBaySpan
        {
            // Set by SetupCS to the gap between the two rafters, or by CantileverValidations to
            // SettingOut1 plus SettingOut2. The span-based roof system types divide it.
            get { return Conversions.ToDouble(this["RoofBaySpan"].Value); }
            set { this["RoofBaySpan"].Value = value; }
        }

        //Added to help rafter selection as there is possibility that an element can be check as rafter and purlin
        public int NumberOfRafters
        {
            // Number of leading input objects that are rafters; CreateObjects reads exactly this
            // many before the eaves beams.
            get { return Conversions.ToInteger(this["NumberOfRafters"].Value); }
            set { this["NumberOfRafters"].Value = value; }
        }

        public int NumberOfEaveBeams
        {
            // The key is NumberOfEavesBeams, spelled differently from the property name.
            get { return Conversions.ToInteger(this["NumberOfEavesBeams"].Value); }
            set { this["NumberOfEavesBeams"].Value = value; }
        }

        public int NumberOfRidgeEavesBeams
        {
            get { return Conversions.ToInteger(this["NumberOfRidgeEavesBeams"].Value); }
            set { this["NumberOfRidgeEavesBeams"].Value = value; }
        }
        //stores roof slope
        public double RoofSlope
        {
            // Degrees between SystemCS Z and global Z, written by CreateObjects.
            get { return Conversions.ToDouble(this["RoofSlope"].Value); }
            set { this["RoofSlope"].Value = value; }
        }
        public bool IsCantileverLeftStub
        {
            get
            {
                // Written by CantileverValidations: true when the nearest stub start lies far
                // enough on the negative X side of the rafter frame.
                if (Operators.ConditionalCompareObjectEqual(this["IsCantiLeverLeftStub"].Value, 1, false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsCantiLeverLeftStub"].Value = 1;
                }
                else
                {
                    this["IsCantiLeverLeftStub"].Value = 0;
                }
            }
        }

        public bool IsCantileverRightStub
        {
            get
            {
                // This getter converts with ToBoolean, so any non-zero stored value reads true,
                // not only 1 as in the left-stub getter.
                if (Conversions.ToBoolean(this["IsCantiLeverRightStub"].Value))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value)
                {
                    this["IsCantiLeverRightStub"].Value = 1;
                }
                else
                {
                    this["IsCantiLeverRightStub"].Value = 0;
                }
            }
        }

        public string BoltType
        {
            // Stored under BoltsType; like all bolt and weld values below it is registered as not
            // saved with the joint.
            get { return Conversions.ToString(this["BoltsType"].Value); }
            set { this["BoltsType"].Value = value; }
        }

        public string BoltGrade
        {
            get { return Conversions.ToString(this["BoltsGrade"].Value); }
            set { this["BoltsGrade"].Value = value; }
        }

        public string BoltAssembly
        {
            get { return Conversions.ToString(this["BoltsAssembly"].Value); }
            set { this["BoltsAssembly"].Value = value; }
        }

        public string BoltCoating
        {
            get { return Conversions.ToString(this["BoltsCoating"].Value); }
            set { this["BoltsCoating"].Value = value; }
        }

        public string BoltRoleName
        {
            // Role name prefix; CreateObjects appends #11 to #16 to it to name the six bolt roles.
            get { return Conversions.ToString(this["BoltsModelRoleName"].Value); }
            set { this["BoltsModelRoleName"].Value = value; }
        }

        public int UpperWeldType
        {
            get { return Conversions.ToInteger(this["UpperWeldType"].Value); }
            set { this["UpperWeldType"].Value = value; }
        }

        public int UpperWeldShape
        {
            // Stored under UpperWeldSurfaceShape.
            get { return Conversions.ToInteger(this["UpperWeldSurfaceShape"].Value); }
            set { this["UpperWeldSurfaceShape"].Value = value; }
        }

        public int UpperWeldPreparation
        {
            get { return Conversions.ToInteger(this["UpperWeldPreparation"].Value); }
            set { this["UpperWeldPreparation"].Value = value; }
        }

        public double UpperWeldSize
        {
            get { return Conversions.ToDouble(this["UpperWeldSize"].Value); }
            set { this["UpperWeldSize"].Value = value; }
        }

        public int LowerWeldType
        {
            get { return Conversions.ToInteger(this["LowerWeldType"].Value); }
            set { this["LowerWeldType"].Value = value; }
        }

        public int LowerWeldShape
        {
            // Stored under LowerWeldSurfaceShape.
            get { return Conversions.ToInteger(this["LowerWeldSurfaceShape"].Value); }
            set { this["LowerWeldSurfaceShape"].Value = value; }
        }

        public int LowerWeldPreparation
        {
            get { return Conversions.ToInteger(this["LowerWeldPreparation"].Value); }
            set { this["LowerWeldPreparation"].Value = value; }
        }

        public double LowerWeldSize
        {
            get { return Conversions.ToDouble(this["LowerWeldSize"].Value); }
            set { this["LowerWeldSize"].Value = value; }
        }

        public double LowerWeldUpperDist
        {
            // Stored under LowerWeldDistanceFromUpper.
            get { return Conversions.ToDouble(this["LowerWeldDistanceFromUpper"].Value); }
            set { this["LowerWeldDistanceFromUpper"].Value = value; }
        }

        public string WeldLocation
        {
            get { return Conversions.ToString(this["WeldLocation"].Value); }
            set { this["WeldLocation"].Value = value; }
        }

        public double WeldSingleLength
        {
            get { return Conversions.ToDouble(this["WeldSingleLength"].Value); }
            set { this["WeldSingleLength"].Value = value; }
        }

        public int WeldContinuous
        {
            get { return Conversions.ToInteger(this["WeldContinuous"].Value); }
            set { this["WeldContinuous"].Value = value; }
        }

        public string WeldText
        {
            get { return Conversions.ToString(this["WeldText"].Value); }
            set { this["WeldText"].Value = value; }
        }

        /// <summary>
        /// Sets the flags to the same values their field initialisers give and creates the
        /// four-slot setting-out array again.
        /// </summary>
        public RoofAntiSagBase1()
        {
            m_SettingOut = new double[4];
            m_IsLowerEavesStiffenerSelectionRequired = false;
            m_IsUpperEavesStiffenerSelectionRequired = false;
            m_IsCantileverRoofConditionTobeChange = true;
            m_IsEbCleatsRowsApplyToRoof = true;
            m_UserDefinedControlInBase = true;
            m_LowerHotRolledEavesIsValid = false;
        }

        /// <summary>
        /// Registers every joint property with its default and persistence. The typed properties
        /// read these by key, so each key here needs a matching accessor. Saved values come back on
        /// reload, which is why CreateObjects can see flags from an earlier run. The bolt and weld
        /// values are registered as not saved.
        /// </summary>
        protected override void SupplyProperties()
        {
            // The local is reused: SettingOut1 gets 1000, then after the reassignment SettingOut2
            // to SettingOut4 get 0.
            double defaultSettingOut = 1000;
            JointPropertyList JD = JointProperties;
            JD.Add("RoofSystemType", "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            JD.Add("SettingOut1", defaultSettingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            defaultSettingOut = 0;
            JD.Add("SettingOut2", defaultSettingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            JD.Add("SettingOut3", defaultSettingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            JD.Add("SettingOut4", defaultSettingOut, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("RoofCondition", "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            JD.Add("CantileverPurlinRestraintPosition", "Left", ePersistency.kSaveWithJoint, 1, null, false, false);
            // This offset is the only property here given a validator, which rejects negative
            // values.
            JD.Add("CantileverPurlinRestraintOffset", 150.0, ePersistency.kSaveWithJoint, 1, new NonNegativeValidation(), true, true);
            // The two rafter keys are registered for primary template matching and the purlin key
            // for secondary matching.
            JD.Add("FirstRafter", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            JD.Add("SecondRafter", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            JD.Add("Purlin", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kSecondaryMatch);
            JD.Add("Type", "", ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("NumberOfLowerEbCleats", 0, ePersistency.kSaveWithJoint, 2, null, false, false);
            JD.Add("NumberOfUpperEbCleats", 0, ePersistency.kSaveWithJoint, 2, null, false, false);
            JD.Add("NumberOfRows", 1, ePersistency.kSaveWithJoint, 5, null, false, false);
            JD.Add("NumberOfPurlins", 1, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsRidgeEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsRidgeHotRolled", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsBottomEavesHotRolled", false, ePersistency.kSaveWithJoint, 7, null, false, false);
            JD.Add("IsCantilever", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("RoofBaySpan", 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("NumberOfRafters", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("NumberOfEavesBeams", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("NumberOfRidgeEavesBeams", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("RoofSlope", 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsCantiLeverLeftStub", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            JD.Add("IsCantiLeverRightStub", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            // Modell Related
            // These parameters should not be saved as they will be gathered from the model.
            JD.Add("BoltsType", "SET", ePersistency.kDontSave, 1, null, true, false);
            // Default bolt grade; with the other bolt values it is written to the joint but not
            // saved.
            JD.Add("BoltsGrade", "8.8", ePersistency.kDontSave, 1, null, true, false);
            JD.Add("BoltsAssembly", "Standard", ePersistency.kDontSave, 1, null, true, false);
            JD.Add("BoltsCoating", "BZP", ePersistency.kDontSave, 1, null, true, false);
            JD.Add("BoltsModelRoleName", "Bolt", ePersistency.kDontSave, 1, null, true, false);
            // Weld defaults for the upper and lower welds; the numeric codes are passed through as
            // given.
            JD.Add("UpperWeldType", 9, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("UpperWeldSurfaceShape", 0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("UpperWeldPreparation", 0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("UpperWeldSize", 6.0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("LowerWeldType", 9, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("LowerWeldSurfaceShape", 0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("LowerWeldPreparation", 0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("LowerWeldSize", 6.0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("LowerWeldDistanceFromUpper", 0.1, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("WeldLocation", "Shop", ePersistency.kDontSave, 1, null, true, false);
            JD.Add("WeldSingleLength", 0.0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("WeldContinuous", 0, ePersistency.kDontSave, 1, null, true, false);
            JD.Add("WeldText", "", ePersistency.kDontSave, 1, null, true, false);
            JD = null;
        }

        #region private/protected subroutines
        /// <summary>
        /// Stops at the first cleat whose section name FindSection does not find in
        /// m_EavesBraceCleats and returns false, leaving that name in sectName for the caller.
        /// Returns true for an empty array, in which case sectName keeps its input.
        /// </summary>
        private bool ValidateEavesCleats(AstObjectsArr cleats, ref string sectName)
        {
            foreach (StraightBeam cleat in cleats)
            {
                sectName = cleat.getProfType().getSectionName();
                if (RoofApexTieBase1.FindSection(sectName, m_EavesBraceCleats) == false)
                {
                    return false;
                }
            }
            return true;
        }

        private void createRole()
        {
        }
        #endregion



        /// <summary>
        /// Creates the bolt and weld roles and splits the input objects into member groups using
        /// the stored counts. It then validates the sections, builds SystemCS, works out the slope
        /// and setting-out values and loads eaves data. Missing table rows surface as a
        /// COMException with code 999999 and a GUI message. CancelRuleException covers an eaves
        /// beam that is neither cold-rolled nor allowed as hot-rolled, and a single purlin without
        /// an eaves beam.
        /// </summary>
        public override void CreateObjects() {
            try {
                base.CreateObjects();
                int Counter;
                Vector3d VectorReference, VectorReferenceYaxis;
                double Angle;
                string tempString;
                string errorMessage;
                OdbcTable purlinsTable;
                object purlinsData;
                string EavesSectionName;
                AstObjectsArr sortedCleats;

                // New result array on every run, exposed read-only through ResultObjects.
                m_ResultObjects = ThisJoint.CreateObjectsArray();

                //CreateBoltsRole
                m_StrutBoltsRole = ConstructionHelpers.ConstructRole(BoltRoleName + "#11", eClassType.kBolt, false);
                // Each of the six bolt roles gets its own suffix, and EnableBoltAttributes
                // switches on the same attribute set for each.
                EnableBoltAttributes(ref m_StrutBoltsRole);

                m_EavesBraceBolts1Role = ConstructionHelpers.ConstructRole(BoltRoleName + "#12", eClassType.kBolt, false);
                EnableBoltAttributes(ref m_EavesBraceBolts1Role);

                m_EavesBraceBolts2Role = ConstructionHelpers.ConstructRole(BoltRoleName + "#13", eClassType.kBolt, false);
                EnableBoltAttributes(ref m_EavesBraceBolts2Role);

                m_EavesBoltsRole = ConstructionHelpers.ConstructRole(BoltRoleName + "#14", eClassType.kBolt, false);
                EnableBoltAttributes(ref m_EavesBoltsRole);

                m_EavesStiffBoltsRole = ConstructionHelpers.ConstructRole(BoltRoleName + "#15", eClassType.kBolt, false);
                EnableBoltAttributes(ref m_EavesStiffBoltsRole);

                m_DiagonalBraceBoltsRole = ConstructionHelpers.ConstructRole(BoltRoleName + "#16", eClassType.kBolt, false);
                EnableBoltAttributes(ref m_DiagonalBraceBoltsRole);

                // The weld role is named without the bolt prefix and switches on size, length and
                // throat.
                m_WeldRole = ConstructionHelpers.ConstructRole("Weld#17", eClassType.kWeld, false);
                m_WeldRole.set_Attribute(eAttributeCodes.kWeldAttribute_Size, 1);
                m_WeldRole.set_Attribute(eAttributeCodes.kWeldAttribute_Length, 1);
                m_WeldRole.set_Attribute(eAttributeCodes.kWeldAttribute_Throat, 1);

                // Both arrays are replaced on each run, so no members from an earlier
                // CreateObjects call remain.
                Rafters = ThisJoint.CreateObjectsArray();
                Purlins = ThisJoint.CreateObjectsArray();

                // Counter is the index of the next unread input object. The order is fixed:
                // rafters, eaves beams, purlins, ridge eaves beams, first cleat group, second
                // cleat group. Example: 2 rafters, 1 eaves beam and 3 purlins put the rafters at
                // 0–1, the eaves beam at 2 and the purlins at 3–5.
                Counter = 0;
                // With a count of zero the last index falls below Counter and the loop body does
                // not run.
                int LastRafterIndex = Counter + NumberOfRafters - 1;
                for (int i = Counter; i <= LastRafterIndex; i++) {
                    Rafters.Add(ThisJoint.InputObjects[i]);
                    Counter += 1;
                }
                // Each eaves beam read overwrites EavesBeam, so with several only the last is
                // kept; IsEavesBeam is set to true for each one read.
                int LastEavesIndex = Counter + NumberOfEaveBeams - 1;
                for (int i = Counter; i <= LastEavesIndex; i++) {
                    EavesBeam = (StraightBeam)ThisJoint.InputObjects[i];
                    IsEavesBeam = true;
                    Counter += 1;
                }

                int LastPurlinIndex = Counter + NumberOfPurlins - 1;
                for (int i = Counter; i <= LastPurlinIndex; i++) {
                    Purlins.Add(ThisJoint.InputObjects[i]);
                    Counter += 1;
                }

                // Ridge eaves beams follow the purlins; as with eaves beams only the last one read
                // is kept.
                int LastRidgeIndex = Counter + NumberOfRidgeEavesBeams - 1;
                for (int i = Counter; i <= LastRidgeIndex; i++) {
                    RidgeEavesBeam = (StraightBeam)ThisJoint.InputObjects[i];
                    IsRidgeEavesBeam = true;
                    Counter++;
                }

                // Cleat arrays are created even when the counts are zero, so later code can read
                // them without a null check.
                LowerEavesBraceCleats = ThisJoint.CreateObjectsArray();
                int LastCleatIndex = Counter + NumberOfLowerEbCleats - 1;
                for (int i = Counter; i <= LastCleatIndex; i++) {
                    LowerEavesBraceCleats.Add(ThisJoint.InputObjects[i]);
                    Counter += 1;
                }
                //Last
                UpperEavesBraceCleats = ThisJoint.CreateObjectsArray();
                // The second cleat group takes the objects left after the first group.
                LastCleatIndex = Counter + NumberOfUpperEbCleats - 1;
                for (int i = Counter; i <= LastCleatIndex; i++) {
                    UpperEavesBraceCleats.Add(ThisJoint.InputObjects[i]);
                    Counter += 1;
                }

                // An eaves beam absent from the cold-rolled table (existence column 12) is flagged
                // hot-rolled if LowerHotRolledEavesIsValid allows it. Otherwise the section is
                // reported in a message box and the rule is cancelled.
                if ((IsEavesBeam && !ColdRolledMemberValidation(EavesBeam, 12, ManufacturerName))) {
                    if (LowerHotRolledEavesIsValid) {
                        IsBottomEavesHotRolled = true;
                    } else {
                        Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), EavesBeam.getProfType().getSectionName()), MsgBoxStyle.Exclamation, ApplicationTitle);
                        throw new CancelRuleException();
                    }
                }

                // Taken before PurlinsValidation, which may swap the entries of Rafters; with one
                // rafter both fields hold it.
                Rafter1 = (IBeam)Rafters[0];
                if (Operators.ConditionalCompareObjectGreater(Rafters.Count, 1, false))
                    Rafter2 = (IBeam)Rafters[1];
                else
                    Rafter2 = (IBeam)Rafters[0];

                // Only the first purlin supplies PurlinName; the count property is refreshed from
                // the real array size.
                StraightBeam Purlin = (StraightBeam)Purlins[0];
                NumberOfPurlins = Conversions.ToInteger(Purlins.Count);

                // Three rows and one column per purlin: for 4 purlins the array is 3 × 4.
                m_StrutFixingBolts = new Bolt[3, Conversions.ToInteger(Conversions.ToInteger(Operators.SubtractObject(Purlins.Count, 1)) + 1)];

                //A9 """""""""""""""""""" Retrieve data (SectionNames) for later use """""""""""""""""""""
                FirstRafterName = Rafter1.getProfType().getKey();
                SecondRafterName = Rafter2.getProfType().getKey();
                PurlinName = Purlin.getProfType().getKey();
                TypeName = "Type";

                //Create db instance to retrieve data
                purlinsTable = new OdbcTable();
                // One accessories table object serves the purlin validation and both eaves lookups
                // below.
                purlinsTable.SetCurrent("UK_SPT_CR_Accessories");
                // Must run before anything reads SystemCS or relies on the rafter order. It builds
                // SystemCS through SetupCS, fills PurlinData and throws on any section or geometry
                // mismatch. Columns 11 and 12 are the existence columns used for purlins and for
                // the eaves beam.
                PurlinsValidation(Purlins, ref purlinsTable, 11, 12, AllowSelectingMixedSections, ReferenceProfileHint);

                VectorReferenceYaxis = new Vector3d();
                VectorReference = new Vector3d();

                // The slope is the angle from SystemCS Z to global Z, measured with SystemCS X as
                // the reference axis.
                VectorReference.setFrom(SystemCS.ZAxis);
                VectorReferenceYaxis.Create(0, 0, 1);
                Angle = VectorReference.GetAngleWithReference(VectorReferenceYaxis, SystemCS.XAxis);
                Angle = Math.Abs(Angle);
                // A reference angle above π is folded back to the smaller angle. Example: 5.9 rad
                // becomes 2π − 5.9 ≈ 0.383 rad, which the next step turns into about 22°.
                if (Angle > Math.PI) {
                    Angle = Math.PI * 2 - Angle;
                }
                Angle = Angle * 180 / Math.PI;

                RoofSlope = Angle;

                // Sorting needs SystemCS, so it comes after PurlinsValidation. When
                // IsEbCleatsRowsApplyToRoof is true it also rewrites SettingOut1 to SettingOut3
                // and sets RoofSystemType to UserDefined.
                if (NumberOfLowerEbCleats > 0) {
                    sortedCleats = LowerEavesBraceCleats;
                    SortingEavesCleats(SystemCS, ref sortedCleats);
                    LowerEavesBraceCleats = sortedCleats;
                }
                if (NumberOfUpperEbCleats > 0) {
                    sortedCleats = UpperEavesBraceCleats;
                    SortingEavesCleats(SystemCS, ref sortedCleats);
                    UpperEavesBraceCleats = sortedCleats;
                }

                // Runs after cleat sorting, so its SettingOut values and the None roof system type
                // replace any set from the cleats.
                if (IsCantilever) {
                    CantileverValidations(Rafter1, Purlins, false);

                    // For a left restraint the system frame moves by (−RoofBaySpan, 0, 0), using
                    // the RoofBaySpan that CantileverValidations has just set.
                    if (Operators.CompareString(CantileverPosition, "Left", false) == 0) {
                        SystemCS.TranslateCS(ConstructionHelpers.ConstructVector3d((RoofBaySpan * -1), 0, 0));
                    }
                }

                // The local copy shadows the property. It may already have been changed to
                // UserDefined or None above, and None matches no branch, so the setting-out values
                // stay.
                string RoofSystemType = this.RoofSystemType;
                // Standard keeps the stored setting-out values unchanged.
                if (Operators.CompareString(RoofSystemType, "Standard", false) == 0) {
                } else if (Operators.CompareString(RoofSystemType, "MidSpan", false) == 0) {
                    // Example for RoofBaySpan 6000: MidSpan gives 3000, 3000, 0, 0.
                    SettingOut1 = RoofBaySpan / 2;
                    SettingOut2 = RoofBaySpan / 2;
                    SettingOut3 = 0;
                    SettingOut4 = 0;
                } else if (Operators.CompareString(RoofSystemType, "ThirdSpan", false) == 0) {
                    // For a span of 6000, ThirdSpan gives 2000, 2000, 2000, 0.
                    SettingOut1 = RoofBaySpan / 3;
                    SettingOut2 = RoofBaySpan / 3;
                    SettingOut3 = RoofBaySpan / 3;
                    SettingOut4 = 0;
                } else if (Operators.CompareString(RoofSystemType, "QuarterSpan", false) == 0) {
                    // For a span of 6000, QuarterSpan gives 1500 in all four values.
                    SettingOut1 = RoofBaySpan / 4;
                    SettingOut2 = RoofBaySpan / 4;
                    SettingOut3 = RoofBaySpan / 4;
                    SettingOut4 = RoofBaySpan / 4;
                } else if (Operators.CompareString(RoofSystemType, "UserDefined", false) == 0 && m_UserDefinedControlInBase) {
                    SettingOut4 = RoofBaySpan - SettingOut1 - SettingOut2 - SettingOut3;
                }

                // errorMessage keeps the first lookup failure; it is checked after both eaves
                // steps so that one exception carries it.
                errorMessage = "";
                m_EavesBrace = new EavesBrace();
                m_RidgeEaves = new EavesBrace();
                tempString = "";
                EavesSectionName = "";

                // IsBottomEavesHotRolled is saved with the joint, so a true left from an earlier
                // run is cleared here when the eaves beam now validates as cold-rolled.
                if (IsBottomEavesHotRolled && m_LowerHotRolledEavesIsValid && ColdRolledMemberValidation(EavesBeam, 12, ManufacturerName)) {
                    IsEavesBeam = true;
                    IsBottomEavesHotRolled = false;
                }

                // Table dimensions are loaded only for a cold-rolled eaves beam; an accepted
                // hot-rolled eaves beam skips this lookup.
                if (IsEavesBeam && !(IsBottomEavesHotRolled && m_LowerHotRolledEavesIsValid)) {
                    IProfType tempProfType = EavesBeam.getProfType();
                    string EavesSectClass = "", EavesSectSource = "";

                    // Only the third output of getSectionClass is used, as the class search value.
                    tempProfType.getSectionClass(ref EavesSectClass, ref EavesSectSource, ref EavesSectionName);
                    tempString = EavesBeam.getProfType().getSectionName();

                    //Initialize the DB
                    purlinsTable.AddSearchCriteria(1, EavesSectionName);
                    // Criteria: class in column 1, section name in column 2, manufacturer in
                    // column 3 and 1 in column 12.
                    purlinsTable.AddSearchCriteria(2, tempString);
                    purlinsTable.AddSearchCriteria(3, ManufacturerName);
                    purlinsTable.AddSearchCriteria(12, 1);
                    purlinsData = purlinsTable.Search();
                    // A negative search result means no matching row; the message names the eaves
                    // section and the ridge step below is skipped.
                    if (Operators.ConditionalCompareObjectLess(purlinsData, 0, false)) {
                        errorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), EavesBeam.getProfType().getSectionName());
                    } else {
                        // Columns 4 to 9 give height, thickness, gauge line count and three gauge
                        // lines. Column 13 gives the key that GetEavesBraceData searches with.
                        m_EavesBrace.EavesBeamHeight = Conversions.ToDouble(purlinsTable.GetAt(4));
                        m_EavesBrace.EavesBeamThickness = Conversions.ToDouble(purlinsTable.GetAt(5));
                        m_EavesBrace.EavesBeamGaugeLines = Conversions.ToDouble(purlinsTable.GetAt(6));
                        m_EavesBrace.EavesBeamGaugeLine1 = Conversions.ToDouble(purlinsTable.GetAt(7));
                        m_EavesBrace.EavesBeamGaugeLine2 = Conversions.ToDouble(purlinsTable.GetAt(8));
                        m_EavesBrace.EavesBeamGaugeLine3 = Conversions.ToDouble(purlinsTable.GetAt(9));
                        m_EavesBrace.KEY = Conversions.ToString(purlinsTable.GetAt(13));
                    }
                }

                if (errorMessage.Length == 0) {
                    if (IsRidgeEavesBeam) {
                        // A ridge eaves beam missing from the cold-rolled table is not rejected
                        // here; it is marked hot-rolled and its lookup is skipped.
                        if (ColdRolledMemberValidation(RidgeEavesBeam, 12, ManufacturerName)) {
                            IsRidgeHotRolled = false;
                        } else {
                            IsRidgeHotRolled = true;
                        }
                    }

                    if (IsRidgeEavesBeam && !IsRidgeHotRolled) {
                        IProfType tempProfType = RidgeEavesBeam.getProfType();
                        string EavesSectClass = "", EavesSectSource = "";

                        tempProfType.getSectionClass(ref EavesSectClass, ref EavesSectSource, ref EavesSectionName);
                        tempString = RidgeEavesBeam.getProfType().getSectionName();

                        //Initialize the DB
                        purlinsTable.AddSearchCriteria(1, EavesSectionName);
                        purlinsTable.AddSearchCriteria(2, tempString);
                        purlinsTable.AddSearchCriteria(3, ManufacturerName);
                        purlinsTable.AddSearchCriteria(12, 1);

                        // Same lookup as for the eaves beam, filling the ridge eaves data instead.
                        purlinsData = purlinsTable.Search();
                        if (Operators.ConditionalCompareObjectLess(purlinsData, 0, false)) {
                            errorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), RidgeEavesBeam.getProfType().getSectionName());
                        } else {
                            m_RidgeEaves.EavesBeamHeight = Conversions.ToDouble(purlinsTable.GetAt(4));
                            m_RidgeEaves.EavesBeamThickness = Conversions.ToDouble(purlinsTable.GetAt(5));
                            m_RidgeEaves.EavesBeamGaugeLines = Conversions.ToDouble(purlinsTable.GetAt(6));
                            m_RidgeEaves.EavesBeamGaugeLine1 = Conversions.ToDouble(purlinsTable.GetAt(7));
                            m_RidgeEaves.EavesBeamGaugeLine2 = Conversions.ToDouble(purlinsTable.GetAt(8));
                            m_RidgeEaves.EavesBeamGaugeLine3 = Conversions.ToDouble(purlinsTable.GetAt(9));
                            m_RidgeEaves.KEY = Conversions.ToString(purlinsTable.GetAt(13));
                        }
                    }

                    // When either eaves member is hot-rolled, the ridge key becomes
                    // ManufacturerName plus "_EB_HOT", even if the ridge itself was found as
                    // cold-rolled.
                    if (errorMessage.Length == 0 && (IsRidgeHotRolled || IsBottomEavesHotRolled)) {
                        m_RidgeEaves.KEY = ManufacturerName + "_EB_HOT";
                    }
                }

                // Thrown in the same COMException form, with code 999999, that the validation
                // routines use.
                if (errorMessage.Length > 0) {
                    throw new System.Runtime.InteropServices.COMException(errorMessage, 999999);
                }
            }
            catch (Exception ex) {
                // Records the error with the Visual Basic runtime, then throws the same exception
                // object on.
                ProjectData.SetProjectError(ex);
                var err = ex;
                throw err;
            }
        }

        /// <summary>
        /// Decides which side of the rafter has a purlin stub reaching far enough for a cantilever
        /// restraint, and picks CantileverPosition. It then sets SettingOut1, SettingOut2,
        /// RoofBaySpan and RoofSystemType None, plus RoofCondition when allowed. Distances are x
        /// values in a frame based at the rafter start. Stubs needs at least one member, since
        /// entry 0 of the point arrays is read.
        /// </summary>
        private void CantileverValidations(IBeam Rafter, AstObjectsArr Stubs, bool IsSetDefault)
        {
            double restraintDistance;
            int index;
            double nearestStartDistance, nearestStartX;
            double nearestEndDistance, nearestEndX;
            CS3d RafterCS = new CS3d();
            // The rafter frame is turned so its Z and X axes point upward in global z, then
            // rotated a quarter turn about Z. Stub positions are read as x in this frame.
            RafterCS = (CS3d)Rafter.getSysCSStart();
            GeometryHelpers.SetMirrCS(Rafter, ref RafterCS);
            if (RafterCS.ZAxis.z < 0)
            {
                RafterCS.RotateCSAroundX(Math.PI);
            }
            if (RafterCS.XAxis.z < 0)
            {
                RafterCS.RotateCSAroundZ(Math.PI);
            }
            RafterCS.RotateCSAroundZ(-Math.PI / 2);

            int stubCount = Conversions.ToInteger(Stubs.Count);
            Point3d[] StartPoints = new Point3d[stubCount + 1];
            Point3d[] EndPoints = new Point3d[stubCount + 1];
            index = 0;
            Point3d EndPoint = new Point3d();
            Point3d StartPoint = new Point3d();
            Vector3d OffsetVector = new Vector3d();
            // Each stub's end points are extended by its length offsets along its own X axis and
            // moved into the rafter frame. They are then stored with the smaller x first.
            foreach (StraightBeam Stub in Stubs)
            {
                StartPoint.setFrom((Point3d)Stub.StartPoint);
                OffsetVector.setFrom((Vector3d)Stub.cs.XAxis);
                OffsetVector.Normalize();
                // The start is pushed back by StartLengthOffset and the end, below, pushed forward
                // by EndLengthOffset, so the points cover the full detailed length.
                OffsetVector.Multiply(-Stub.StartLengthOffset);
                StartPoint.Add(OffsetVector);
                StartPoint.TransformBy(RafterCS.Matrix3d.Inverse);

                EndPoint.setFrom((Point3d)Stub.EndPoint);
                OffsetVector.setFrom((Vector3d)Stub.cs.XAxis);
                OffsetVector.Normalize();
                OffsetVector.Multiply(Stub.EndLengthOffset);
                EndPoint.Add(OffsetVector);
                EndPoint.TransformBy(RafterCS.Matrix3d.Inverse);

                StartPoints[index] = new Point3d();
                EndPoints[index] = new Point3d();
                // Ordering by x puts the negative-x end of each stub in StartPoints and the
                // positive-x end in EndPoints, whichever way the stub was drawn.
                if (StartPoint.x < EndPoint.x)
                {
                    StartPoints[index].setFrom(StartPoint);
                    EndPoints[index].setFrom(EndPoint);
                }
                else
                {
                    StartPoints[index].setFrom(EndPoint);
                    EndPoints[index].setFrom(StartPoint);
                }
                index++;
            }

            // The nearest start and nearest end are found separately by absolute x, keeping the
            // signed x for the side checks below.
            nearestStartDistance = Math.Abs(StartPoints[0].x);
            nearestEndDistance = Math.Abs(EndPoints[0].x);
            nearestStartX = StartPoints[0].x;
            nearestEndX = EndPoints[0].x;
            // Starts at 1 because entry 0 seeded both minima.
            for (index = 1; index <= stubCount - 1; index++)
            {
                if (nearestStartDistance > Math.Abs(StartPoints[index].x))
                {
                    nearestStartDistance = Math.Abs(StartPoints[index].x);
                    nearestStartX = StartPoints[index].x;
                }
                if (nearestEndDistance > Math.Abs(EndPoints[index].x))
                {
                    nearestEndDistance = Math.Abs(EndPoints[index].x);
                    nearestEndX = EndPoints[index].x;
                }
            }

            // A left stub counts only if the nearest start lies at x ≤ 0 and at least
            // CantileverOffset plus the rafter height H away. Example: offset 150 and H 400 need
            // |x| ≥ 550, so a start at −2000 qualifies and one at −500 does not.
            if (nearestStartDistance < CantileverOffset + Rafter.getProfType().getGeometricalData(eProfCommonData.kProfGeom_H) || nearestStartX > 0)
            {
                IsCantileverLeftStub = false;
            }
            else
            {
                IsCantileverLeftStub = true;
            }

            // The right side mirrors this using the nearest end, which must lie at x ≥ 0.
            if (nearestEndDistance < CantileverOffset + Rafter.getProfType().getGeometricalData(eProfCommonData.kProfGeom_H) || nearestEndX < 0)
            {
                IsCantileverRightStub = false;
            }
            else
            {
                IsCantileverRightStub = true;
            }

            // The nearer side becomes the default only when IsSetDefault is set and both sides
            // qualify. CreateObjects passes false, so the stored position is kept in that case.
            if (IsSetDefault && IsCantileverLeftStub && IsCantileverRightStub)
            {
                if (nearestStartDistance < nearestEndDistance)
                {
                    CantileverPosition = "Left";
                }
                else
                {
                    CantileverPosition = "Right";
                }
            }

            // A side that fails forces the other. When neither qualifies both statements run, and
            // Left, set last, remains.
            if (!IsCantileverLeftStub)
            {
                CantileverPosition = "Right";
            }
            if (!IsCantileverRightStub)
            {
                CantileverPosition = "Left";
            }

            if (Operators.CompareString(CantileverPosition, "Left", false) == 0)
            {
                // Example, Left with nearest start 2000 and offset 150: the restraint distance is
                // 1850, SettingOut1 99999 and SettingOut2 1850.
                restraintDistance = nearestStartDistance - CantileverOffset;
                SettingOut1 = 99999;
                SettingOut2 = restraintDistance;
            }
            else
            {
                // Right mirrors this using the nearest end: SettingOut1 carries the restraint
                // distance and SettingOut2 the fixed 99999.
                restraintDistance = nearestEndDistance - CantileverOffset;
                SettingOut1 = restraintDistance;
                SettingOut2 = 99999;
            }
            // With the Left example above, RoofBaySpan becomes 101849; CreateObjects uses it to
            // shift SystemCS for a left restraint.
            RoofBaySpan = SettingOut1 + SettingOut2;
            // None makes CreateObjects skip every span-based branch, so the values set here
            // survive.
            RoofSystemType = "None";
            if (IsCantileverRoofConditionTobeChange)
            {
                RoofCondition = "Cantilever";
            }
        }

        /// <summary>
        /// Reads nothing beyond what the base class reads.
        /// </summary>
        public override void InField(IFiler pFiler)
        {
            base.InField(pFiler);
        }

        /// <summary>
        /// Writes nothing beyond what the base class writes.
        /// </summary>
        public override void OutField(IFiler pFiler)
        {
            base.OutField(pFiler);
        }

        /// <summary>
        /// Builds the roof frame from the first purlin and a second member (a second purlin or the
        /// eaves beam). Z follows the purlin's Z, turned away from the first rafter; Y follows the
        /// direction between the two members; X is their cross product. The origin comes from the
        /// first purlin's end section centre projected onto the first rafter's plane. When not
        /// cantilevered it also sets RoofBaySpan and may swap the rafters in the returned array.
        /// </summary>
        protected virtual CS3d SetupCS(StraightBeam FirstPurlin, StraightBeam SecondPurlin, bool IsCantilever, ref AstObjectsArr Rafters)
        {
            CS3d result = new CS3d();
            Point3d RafterCrossSectCentrePoint;
            IBeam Rafter1 = (IBeam)Rafters[0];
            IBeam Rafter2;
            if (Operators.ConditionalCompareObjectGreater(Rafters.Count, 1, false))
                Rafter2 = (IBeam)Rafters[1];
            else
                Rafter2 = (IBeam)Rafters[0];

            Vector3d CrossproductYAxis = new Vector3d();
            CS3d PurlinCS = new CS3d();
            // Physical start frame of the first purlin, mirrored as needed, then moved back by
            // StartLengthOffset along X to the start before the offset.
            PurlinCS.setFrom((CS3d)FirstPurlin.PhysicalCSStart);
            GeometryHelpers.SetMirrCS(FirstPurlin, ref PurlinCS);
            Vector3d TranVector = new Vector3d();
            TranVector.setFrom(PurlinCS.XAxis);
            TranVector.Normalize();
            TranVector.Multiply(-FirstPurlin.StartLengthOffset);
            PurlinCS.Origin.Add(TranVector);
            CrossproductYAxis.setFrom(PurlinCS.ZAxis);
            CrossproductYAxis.Normalize();

            Point3d RafterCrossSectCentrePoint1 = new Point3d();
            // The first rafter's end section centre, expressed in the purlin frame, decides the
            // sign of the Z axis.
            RafterCrossSectCentrePoint = GeometryHelpers.CrossSectionCentre(Rafter1, eBeamEnd.kEnd);
            RafterCrossSectCentrePoint1.setFrom(RafterCrossSectCentrePoint);
            RafterCrossSectCentrePoint1.TransformBy(PurlinCS.Matrix3d.Inverse);

            // If that centre is on the positive Z side, Z is flipped so it points away from the
            // first rafter.
            if (RafterCrossSectCentrePoint1.z > 0)
            {
                CrossproductYAxis.Multiply(-1);
            }

            CrossproductYAxis.Normalize();
            // The second member's frame is prepared the same way, mirrored and shifted by its own
            // start offset, to give the direction between the members.
            CS3d ReferenceCS2 = new CS3d();
            ReferenceCS2.setFrom((CS3d)SecondPurlin.PhysicalCSStart);
            GeometryHelpers.SetMirrCS(SecondPurlin, ref ReferenceCS2);
            TranVector.setFrom(ReferenceCS2.XAxis);
            TranVector.Normalize();
            TranVector.Multiply(-SecondPurlin.StartLengthOffset);
            PurlinCS.Origin.Add(TranVector);
            Point3d PurlinCS1Origin = new Point3d();
            PurlinCS1Origin.setFrom(PurlinCS.Origin);
            Point3d ReferenceCS2Origin = new Point3d();
            ReferenceCS2Origin.setFrom(ReferenceCS2.Origin);
            // The vector between the two origins is flattened onto the plane normal to purlin X
            // and then onto the plane normal to purlin Z. That leaves only its component along the
            // purlin's Y axis, which becomes the frame's Y.
            TranVector = ReferenceCS2Origin.Subtract(PurlinCS1Origin);
            plane myPlane = new plane();
            myPlane.CreateFromPointAndNormal(PurlinCS.Origin, PurlinCS.XAxis);
            TranVector.Project(myPlane);
            TranVector.Normalize();

            myPlane.CreateFromPointAndNormal(PurlinCS.Origin, PurlinCS.ZAxis);
            TranVector.Project(myPlane);
            TranVector.Normalize();
            Vector3d TempVect = new Vector3d();
            TempVect.setFrom(TranVector);

            Vector3d cross = new Vector3d();
            cross.setFrom(TempVect.CrossProduct(CrossproductYAxis));
            cross.Normalize();

            // X is Y × Z of two unit vectors, so the three axes are perpendicular.
            result.XAxis = cross;
            result.YAxis = TempVect;
            result.ZAxis = CrossproductYAxis;

            // If Y points downward the frame turns half a turn about Z, reversing X and Y so that
            // Y's global z is not negative.
            if (TempVect.z < 0)
            {
                result.RotateCSAroundZ(Math.PI);
            }

            Point3d tempOrigin = new Point3d();
            Point3d FirstPurlinCrossSectCentrePoint;
            // The first purlin's end centre is projected onto the plane through the first rafter's
            // end centre with normal X, placing the origin in that rafter's plane.
            FirstPurlinCrossSectCentrePoint = GeometryHelpers.CrossSectionCentre(FirstPurlin, eBeamEnd.kEnd);
            myPlane = new plane();
            myPlane.CreateFromPointAndNormal(RafterCrossSectCentrePoint, cross);
            FirstPurlinCrossSectCentrePoint.orthoProject(myPlane);
            tempOrigin.setFrom(FirstPurlinCrossSectCentrePoint);
            result.Origin = tempOrigin;
            Point3d SecondRafterCrossSectCentrePoint = new Point3d();
            // For a cantilever the span and rafter order are not derived here;
            // CantileverValidations sets the span instead.
            if (!IsCantilever)
            {
                SecondRafterCrossSectCentrePoint = GeometryHelpers.CrossSectionCentre(Rafter2, eBeamEnd.kEnd);
                RafterCrossSectCentrePoint1.setFrom(SecondRafterCrossSectCentrePoint);
                RafterCrossSectCentrePoint1.TransformBy(result.Matrix3d.Inverse);
                // A second rafter at negative x moves the origin into the second rafter's plane
                // and reverses the rafter order in the returned array.
                if (RafterCrossSectCentrePoint1.x < 0)
                {
                    myPlane.CreateFromPointAndNormal(SecondRafterCrossSectCentrePoint, cross);
                    FirstPurlinCrossSectCentrePoint.orthoProject(myPlane);
                    tempOrigin.setFrom(FirstPurlinCrossSectCentrePoint);
                    result.Origin = tempOrigin;

                    // A new array is built instead of editing the caller's; the caller receives it
                    // through the ref parameter.
                    Rafters = ThisJoint.CreateObjectsArray();
                    Rafters.Add((IAstObject)Rafter2);
                    Rafters.Add((IAstObject)Rafter1);
                }

                myPlane.CreateFromPointAndNormal(RafterCrossSectCentrePoint, cross);
                Point3d ProjectedPoint = new Point3d();
                ProjectedPoint.setFrom(SecondRafterCrossSectCentrePoint);
                ProjectedPoint.orthoProject(myPlane);
                // The span is the distance from the second rafter's centre to its projection on
                // the first rafter's plane, that is, the gap along X. Example: rafters 6000 apart
                // along X give 6000, however far apart they are along Y.
                RoofBaySpan = ProjectedPoint.DistanceTo(SecondRafterCrossSectCentrePoint);
            }

            //Move the origin half the purlin size along the Z axis
            Vector3d TranslateAlongVector = new Vector3d();
            // The origin moves along −Z by half the first purlin's W dimension.
            TranslateAlongVector.setFrom(result.ZAxis);
            TranslateAlongVector.Multiply(FirstPurlin.getProfType().getGeometricalData(eProfCommonData.kProfGeom_W) * -0.5);
            tempOrigin.Add(TranslateAlongVector);
            result.Origin = tempOrigin;
            return result;
        }


        /// <summary>
        /// Projects a copy of the point onto the plane and accepts it when each coordinate moved by
        /// less than 0.5. Example: a point 0.3 above a horizontal plane passes and one 0.6 above
        /// fails. The caller's point is not moved.
        /// </summary>
        private static bool IsPointOnPlane(Point3d ReferencePoint, plane SourcePlane)
        {
            bool result = false;
            float Tolerance;
            plane WorkPlane = new plane();
            Point3d TempPoint = new Point3d();
            TempPoint.setFrom(ReferencePoint);
            WorkPlane = new plane();
            WorkPlane = SourcePlane;
            TempPoint.orthoProject(WorkPlane);
            Tolerance = 0.5f;
            if (Math.Abs(TempPoint.x - ReferencePoint.x) < Tolerance & Math.Abs(TempPoint.y - ReferencePoint.y) < Tolerance & Math.Abs(TempPoint.z - ReferencePoint.z) < Tolerance)
            {
                return true;
            }
            return result;
        }

        /// <summary>
        /// Looks up the first member as the reference, sets PurlinData and builds SystemCS. It then
        /// checks every member against the reference: same class unless mixing is allowed, same
        /// height, parallel X, codirectional Z, and the top lying on one plane. Missing sections
        /// (other than an eaves beam flagged hot-rolled) throw at once. Geometry mismatches are
        /// each reported once and thrown together at the end.
        /// </summary>
        protected virtual void PurlinsValidation(AstObjectsArr Members, ref OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
        {
            string SectionClass = "", SectionClass2 = "", SectionClass3 = "";
            string ReferenceSectionClass = "";
            string SectionName, ReferenceSectionName;
            string ErrorMessage = "";
            // Header placed before the collected geometry messages when they are thrown together
            // at the end.
            string ErrorHeader = GeneralHelpers.DatabaseUtilities.GetGUIString(83566);
            object SearchResult;
            double ReferenceHeight, MemberHeight;
            // Each geometry check adds its message at most once, however many members fail it.
            bool IsHeightReported = false, IsOrientationReported = false, IsDirectionReported = false, IsPlaneReported = false;
            StraightBeam NObj;
            AstObjectsArr TempRafters;

            // The first member is the reference for class, height and orientation, so Members must
            // not be empty.
            StraightBeam FirstMember = (StraightBeam)Members[0];
            IProfType FirstMemberProfType = FirstMember.getProfType();
            FirstMemberProfType.getSectionClass(ref SectionClass2, ref SectionClass3, ref ReferenceSectionClass);
            ReferenceSectionName = FirstMember.getProfType().getSectionName();
            //Initialize the db
            MembersTable.AddSearchCriteria(1, ReferenceSectionClass);
            // Criteria: class in column 1, section name in column 2, manufacturer in column 3 and
            // 1 in the existence column given by the caller.
            MembersTable.AddSearchCriteria(2, ReferenceSectionName);
            MembersTable.AddSearchCriteria(3, ManufacturerName);
            MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
            SearchResult = MembersTable.Search();
            if (Operators.ConditionalCompareObjectLess(SearchResult, 0, false))
            {
                ErrorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), ReferenceSectionName);
                throw new System.Runtime.InteropServices.COMException(ErrorMessage, 999999);
            }

            // ReferenceHeight is read before SetCurrentKey selects the found row by the search
            // result; the rest of PurlinData is read after it.
            ReferenceHeight = Conversions.ToDouble(MembersTable.GetAt(4));
            MembersTable.SetCurrentKey(SearchResult);
            // PurlinData is replaced on each call, so gauge data from an earlier run does not
            // remain.
            PurlinData = new ColdRolledMember();
            PurlinData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
            PurlinData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
            PurlinData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
            PurlinData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
            PurlinData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
            PurlinData.StandardKEY = MembersTable.GetAt(13);

            m_SystemCS = new CS3d();
            // The frame is built from the Purlins field, not Members. Two purlins give the frame
            // directly, one purlin needs the eaves beam, and otherwise the rule is cancelled
            // without a message.
            if (Operators.ConditionalCompareObjectGreater(Purlins.Count, 1, false))
            {
                // SetupCS takes the rafters by reference so it can hand back a swapped array,
                // which is stored back in Rafters.
                TempRafters = Rafters;
                CS3d PurlinsCS = SetupCS((StraightBeam)Purlins[0], (StraightBeam)Purlins[1], IsCantilever, ref TempRafters);
                Rafters = TempRafters;
                m_SystemCS = PurlinsCS;
            }
            else if (IsEavesBeam)
            {
                TempRafters = Rafters;
                CS3d PurlinsCS = SetupCS((StraightBeam)Purlins[0], EavesBeam, IsCantilever, ref TempRafters);
                Rafters = TempRafters;
                m_SystemCS = PurlinsCS;
            }
            else
            {
                throw new CancelRuleException();
            }

            // Reference frame: origin at the first member's end section centre, axes from its
            // mirrored start system frame.
            CS3d ReferenceCS = new CS3d();
            ReferenceCS.Origin = GeometryHelpers.CrossSectionCentre(FirstMember, eBeamEnd.kEnd);
            CS3d MemberCS = new CS3d();
            MemberCS = (CS3d)FirstMember.getSysCSStart();
            GeometryHelpers.SetMirrCS(FirstMember, ref MemberCS);
            ReferenceCS.Matrix3d = MemberCS.Matrix3d;

            Point3d PlanePoint = new Point3d();
            Vector3d myVect1 = new Vector3d();
            plane myPlane1 = new plane();
            // The top plane lies ReferenceHeight along SystemCS Z from the system origin, with
            // that scaled Z vector as its normal.
            PlanePoint.setFrom(SystemCS.Origin);
            myVect1.setFrom(SystemCS.ZAxis);
            myVect1.Normalize();
            myVect1.Multiply(ReferenceHeight);
            PlanePoint.Add(myVect1);
            myPlane1.CreateFromPointAndNormal(PlanePoint, myVect1);

            CS3d TempCS = new CS3d();
            Point3d XYPoint = new Point3d();

            // Each member, the reference included, is looked up again by its own section.
            foreach (StraightBeam tempAstVariant in Members) {
                NObj = tempAstVariant;
                IProfType NObjtempProfType = NObj.getProfType();
                // Cleared before getSectionClass fills them, so values from the previous member do
                // not carry over.
                SectionClass2 = "";
                SectionClass3 = "";
                NObjtempProfType.getSectionClass(ref SectionClass2, ref SectionClass3, ref SectionClass);
                SectionName = NObj.getProfType().getSectionName();
                //Initialize the db
                MembersTable.AddSearchCriteria(1, SectionClass);
                MembersTable.AddSearchCriteria(2, SectionName);
                MembersTable.AddSearchCriteria(3, ManufacturerName);
                MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
                SearchResult = MembersTable.Search();
                if (Operators.ConditionalCompareObjectLess(SearchResult, 0, false))
                {
                    ErrorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
                    throw new System.Runtime.InteropServices.COMException(ErrorMessage, 999999);
                }

                MemberHeight = Conversions.ToDouble(MembersTable.GetAt(4));

                // With a hint, the member's key from column 13 is cut to the hint's length and
                // compared. Example: hint AB matches key ABC1, while a key shorter than the hint
                // differs in length and cannot match.
                if (!string.IsNullOrEmpty(ProfileHint))
                {
                    string MemberKey = Conversions.ToString(MembersTable.GetAt(13));
                    if (MemberKey.Length >= ProfileHint.Length)
                    {
                        MemberKey = MemberKey.Substring(0, ProfileHint.Length);
                    }
                    // A match overwrites PurlinData's gauge data and key; with several matches the
                    // last member in the loop wins.
                    if (Operators.CompareString(ProfileHint, MemberKey, false) == 0)
                    {
                        PurlinData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                        PurlinData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                        PurlinData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                        PurlinData.StandardKEY = MembersTable.GetAt(13);
                    }
                }

                // The class check comes after the hint step, so a matching member's gauge data may
                // already be in PurlinData when a class mismatch throws.
                if (!IsMixingProfiles && Operators.CompareString(ReferenceSectionClass, SectionClass, false) != 0)
                {
                    ErrorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
                    throw new System.Runtime.InteropServices.COMException(ErrorMessage, 999999);
                }

                // Heights from the table are compared exactly; any difference adds one message.
                if (ReferenceHeight != MemberHeight)
                {
                    if (!IsHeightReported)
                    {
                        IsHeightReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83551);
                    }
                }

                MemberCS = (CS3d)NObj.getSysCSStart();
                GeometryHelpers.SetMirrCS(NObj, ref MemberCS);
                TempCS.Matrix3d = MemberCS.Matrix3d;
                // X axes may point either way but must be parallel; the Z check below also
                // requires the same direction.
                if (!ReferenceCS.XAxis.IsParallelWith(TempCS.XAxis))
                {
                    if (!IsOrientationReported)
                    {
                        IsOrientationReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
                    }
                }
                if (!ReferenceCS.ZAxis.IsCodirectionalWith(TempCS.ZAxis))
                {
                    if (!IsDirectionReported)
                    {
                        IsDirectionReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83552);
                    }
                }

                // The start section centre, raised by half the member's own height along SystemCS
                // Z, must lie on the top plane within IsPointOnPlane's tolerance.
                XYPoint = GeometryHelpers.CrossSectionCentre(NObj, eBeamEnd.kStart);
                myVect1.setFrom(SystemCS.ZAxis);
                myVect1.Normalize();
                myVect1.Multiply(MemberHeight / 2);
                XYPoint.Add(myVect1);
               
                if (!IsPointOnPlane(XYPoint, myPlane1))
                {
                    if (!IsPlaneReported)
                    {
                        IsPlaneReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83554);
                    }
                }
            }

            // The eaves beam is checked for existence in its own column and for a parallel X axis
            // only; height, Z direction and plane are not compared.
            if ((EavesBeam != null))
            {
                NObj = EavesBeam;
                IProfType NObjtempProfType = NObj.getProfType();
                SectionClass2 = "";
                SectionClass3 = "";
                NObjtempProfType.getSectionClass(ref SectionClass2, ref SectionClass3, ref SectionClass);
                SectionName = NObj.getProfType().getSectionName();
                //Initialize the db
                MembersTable.AddSearchCriteria(1, SectionClass);
                MembersTable.AddSearchCriteria(2, SectionName);
                MembersTable.AddSearchCriteria(3, ManufacturerName);
                MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);
                SearchResult = MembersTable.Search();
                // An eaves beam flagged hot-rolled, which the rule allows, is not in the table.
                if (Operators.ConditionalCompareObjectLess(SearchResult, 0, false) && !(IsBottomEavesHotRolled && m_LowerHotRolledEavesIsValid))
                {
                    // Not reached for an eaves beam flagged hot-rolled while
                    // LowerHotRolledEavesIsValid is true, even when it has no table row.
                    ErrorMessage = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), SectionName);
                    throw new System.Runtime.InteropServices.COMException(ErrorMessage, 999999);
                }

                MemberCS = (CS3d)NObj.getSysCSStart();
                GeometryHelpers.SetMirrCS(NObj, ref MemberCS);
                TempCS.Matrix3d = MemberCS.Matrix3d;
                if (!ReferenceCS.XAxis.IsParallelWith(TempCS.XAxis))
                {
                    if (!IsOrientationReported)
                    {
                        IsOrientationReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
                    }
                }
            }

            // The ridge eaves beam is not looked up in the table; only its X axis is checked.
            if ((RidgeEavesBeam != null))
            {
                NObj = RidgeEavesBeam;
                MemberCS = (CS3d)NObj.getSysCSStart();
                GeometryHelpers.SetMirrCS(NObj, ref MemberCS);
                TempCS.Matrix3d = MemberCS.Matrix3d;
                if (!ReferenceCS.XAxis.IsParallelWith(TempCS.XAxis))
                {
                    if (!IsOrientationReported)
                    {
                        IsOrientationReported = true;
                        ErrorMessage = ErrorMessage + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83553);
                    }
                }
            }

            // All collected geometry messages go out in one COMException, after the header.
            if (ErrorMessage.Length > 0)
            {
                ErrorMessage = ErrorHeader + ErrorMessage;
                throw new System.Runtime.InteropServices.COMException(ErrorMessage, 999999);
            }
        }




        /// <summary>
        /// Opens its own accessories table and returns whether any row matches the member's class,
        /// section name, owner and 1 in ExistColumn; no other column of the row is read.
        /// </summary>
        internal static bool ColdRolledMemberValidation(StraightBeam ColdRolledMember, int ExistColumn, string OwnerName)
        {
            string d;
            string SectionClass2 = "", SectionClass3 = "", cls = "";
            IProfType NObjtempProfType = ColdRolledMember.getProfType();
            NObjtempProfType.getSectionClass(ref SectionClass2, ref SectionClass3, ref cls);
            d = ColdRolledMember.getProfType().getSectionName();
            //Initialize the db
            OdbcTable MembersTable = new OdbcTable();
            MembersTable.SetCurrent("UK_SPT_CR_Accessories");
            MembersTable.AddSearchCriteria(1, cls);
            MembersTable.AddSearchCriteria(2, d);
            MembersTable.AddSearchCriteria(3, OwnerName);
            MembersTable.AddSearchCriteria(ExistColumn, 1);

            // Search returns a negative value when no row matches.
            if (Operators.ConditionalCompareObjectLess(MembersTable.Search(), 0, false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Orders the cleats by the absolute x of their mid-point in thisCS and rebuilds the array
        /// in that order. When IsEbCleatsRowsApplyToRoof is true, it also turns the sorted
        /// distances into SettingOut1 to SettingOut3 and marks the roof UserDefined. Example:
        /// distances 3000, 1000, 2000 sort to 1000, 2000, 3000 and give 1000, 1000, 1000.
        /// </summary>
        private void SortingEavesCleats(CS3d thisCS, 
            ref AstObjectsArr Cleats)
        {
            int cleatCount = Conversions.ToInteger(Cleats.Count);
            var Members = new StraightBeam[cleatCount];
            double[] Position = new double[cleatCount];
            Point3d tmppt;

            int ctr = 0;
            StraightBeam NObj;
            // Members and Position are filled in step so each index pairs a cleat with its
            // distance.
            var en = Cleats.GetEnumerator();
            while (en.MoveNext())
            {
                NObj = (StraightBeam)en.Current;
                Members[ctr] = NObj;
                tmppt = new Point3d();

                tmppt.setFrom((Point3d)NObj.getSysCSMid().Origin);
                tmppt.TransformBy(thisCS.Matrix3d.Inverse);
                // Only x counts and its sign is dropped, so cleats on either side of the origin
                // are ordered together by distance.
                Position[ctr] = Math.Abs(tmppt.x);
                ctr++;
            }

            int I, j;
            for (I = 0; I <= cleatCount - 1; I++)
            {
                for (j = I; j <= cleatCount - 1; j++)
                {
                    if (Position[I] > Position[j])
                    {
                        // The two distances are swapped by addition and subtraction, then the
                        // members with a temporary, keeping the pairs together.
                        Position[I] = Position[I] + Position[j];
                        Position[j] = Position[I] - Position[j];
                        Position[I] = Position[I] - Position[j];
                        NObj = Members[I];
                        Members[I] = Members[j];
                        Members[j] = NObj;
                    }
                }
            }

            // The caller's array is replaced, not edited; CreateObjects stores the new one back in
            // the cleat property.
            Cleats = ThisJoint.CreateObjectsArray();
            foreach (var M in Members)
            {
                Cleats.Add((IAstObject)M);
            }
            
            // When disabled, only the order changes and the setting-out values stay as they were.
            if (!IsEbCleatsRowsApplyToRoof)
            {
                return;
            }

            // With fewer than three cleats fewer values are set. For UserDefined, CreateObjects
            // later fills SettingOut4 with the rest of the span.
            if (Position.Length > 0)
            {
                SettingOut1 = Position[0];
            }

            if (Position.Length > 1)
            {
                SettingOut2 = Position[1] - Position[0];
            }

            if (Position.Length > 2)
            {
                SettingOut3 = Position[2] - Position[1];
            }
            // Set even for a single cleat, so the roof system switch in CreateObjects then treats
            // the values as user-defined.
            RoofSystemType = "UserDefined";
        }


        /// <summary>
        /// Orders members by the absolute y of their mid-point in the mid system frame of the
        /// member whose start section centre is lowest in global z, then rebuilds the array in that
        /// order.
        /// </summary>
        private void SortingPurlins(ref AstObjectsArr Members)
        {
            StraightBeam Extremity = default;

            int memberCount = Conversions.ToInteger(Members.Count);
            var Model = new StraightBeam[memberCount];
            var Position = new double[memberCount];
            Matrix3d Matrix = new Matrix3d();
            StraightBeam MemberToFind = default;
            // Despite its name this tracks the smallest z; a member replaces it only when at least
            // 1e-6 lower, so ties keep the earlier member.
            double heighestValue = double.MaxValue;
            Point3d tmppt = new Point3d();
            foreach (StraightBeam NObj in Members)
            {
                tmppt = GeometryHelpers.CrossSectionCentre(NObj, eBeamEnd.kStart);
                double tol = 1e-6;
                if (heighestValue - tmppt.z > tol)
                {
                    heighestValue = tmppt.z;
                    MemberToFind = NObj;
                }
            }

            Extremity = MemberToFind;
            CS3d ThisCS = new CS3d();
            ThisCS.Origin = GeometryHelpers.CrossSectionCentre(Extremity, eBeamEnd.kStart);
            // Only this member's mid-frame matrix is used to measure the others; ThisCS is not
            // read again.
            Matrix = (Matrix3d)Extremity.getSysCSMid().Matrix3d;
            tmppt = new Point3d();
            int ctr = 0;
            foreach (StraightBeam Member in Members)
            {
                tmppt = (Point3d)Member.getSysCSMid().Origin;
                tmppt.TransformBy(Matrix.Inverse);
                Position[ctr] = Math.Abs(tmppt.y);
                Model[ctr] = Member;
                ctr++;
            }


            int I;
            int j;
            // Exchange sort over pairs I < j in ascending distance, swapping distance and member
            // together.
            for (I = 0; I <= memberCount - 2; I++)
            {
                for (j = I + 1; j <= memberCount - 1; j++)
                {
                    if (Position[I] > Position[j])
                    {
                        Position[I] = Position[I] + Position[j];
                        Position[j] = Position[I] - Position[j];
                        Position[I] = Position[I] - Position[j];
                        MemberToFind = Model[I];
                        Model[I] = Model[j];
                        Model[j] = MemberToFind;
                    }
                }
            }

            // The caller sees the reordered members through the ref parameter as a new array.
            Members = ThisJoint.CreateObjectsArray();
            foreach (StraightBeam M in Model) 
            {
                Members.Add((IAstObject)M);
            }
        }

        /// <summary>
        /// Switches on the listed beam attributes of a beam role by setting each to 1; a role of
        /// any other class type is returned unchanged.
        /// </summary>
        public static void EnableBeamAttributes(ref Role BeamRole)
        {
            if ((BeamRole.ClassType != eClassType.kBeam))
            {
                return;
            }
            //InPlaneRotation =18
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_InPlaneRotation, 1);
            //BF_ApexOffset =2
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_ApexOffset, 1);
            //BF_MeasureOffset =0
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_MeasureOffset, 1);
            //BF_UnCodedOffset =20
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_UnCodedOffset, 1);
            //BF_RefSide =22
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_RefSide, 1);
            //BF_SequenceOffset =4
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_SequenceOffset, 1);
            //BF_StreetUnCodedOffset =7
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_StreetUnCodedOffset, 1);
            //SagRodsWrtMomentAxis =1
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_SagRodsWrtMomentAxis, 1);
            //BF_SequenceNumber =31
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_SequenceNumber, 1);
            //BF_ConstructionType =32
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_ConstructionType, 1);
            //BF_ProductNumber =29
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_ProductNumber, 1);
            //BF_To_BF_Connection =30
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_To_BF_Connection, 1);
            //StartLengthOffsetWrtGeometry =19
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_StartLengthOffsetWrtGeometry, 1);
            //EndLengthOffsetWrtGeometry =21
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_EndLengthOffsetWrtGeometry, 1);
            //Supports =3
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_Supports, 1);
            //SagRodsOnChord =6
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_SagRodsOnChord, 1);
            //BF_PlateConnection_Start =27
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_PlateConnection_Start, 1);
            //BF_PlateConnection_End =28
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_BF_PlateConnection_End, 1);
            //Lacing =25
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_Lacing, 1);
            //Defaultkneebrace =26
            BeamRole.set_Attribute(eAttributeCodes.kBeamAttribute_Defaultkneebrace, 1);
        }

        /// <summary>
        /// Switches on the listed bolt attributes by setting each to 1; unlike EnableBeamAttributes
        /// it does not check the role's class type.
        /// </summary>
        public static void EnableBoltAttributes(ref Role BoltRole)
        {
            //BF_BoltAssembly =201
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_BF_BoltAssembly, 1);
            //Length =197
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_Length, 1);
            //CleatAngle =199
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_CleatAngle, 1);
            //UpperPlateGradeIndex =194
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_UpperPlateGradeIndex, 1);
            //BF_UserDefinedFlag =202
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_BF_UserDefinedFlag, 1);
            //Standard =196
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_Standard, 1);
            //CleatIndex =200
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_CleatIndex, 1);
            //PunchThroughHoleFlag =205
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_PunchThroughHoleFlag, 1);
            //SubAssembly =193
            BoltRole.set_Attribute(eAttributeCodes.kBoltAttribute_SubAssembly, 1);
        }



        /// <summary>
        /// Looks up the brace row by eBrace.KEY and EavesTieType and copies columns 3 to 31 into
        /// eBrace. It then turns each stored section key into a section name and class name through
        /// the sections table. When no row matches it returns with eBrace unchanged.
        /// </summary>
        public static void GetEavesBraceData(ref EavesBrace eBrace, string EavesTieType)
        {
            OdbcTable RailGenStool;
            OdbcTable tableLookup;

            tableLookup = new OdbcTable();
            tableLookup.SetCurrent("UK_SPT_CR_Accessories_EavesBrace");
            tableLookup.AddSearchCriteria(1, eBrace.KEY);
            tableLookup.AddSearchCriteria(2, EavesTieType); 
            if (Operators.ConditionalCompareObjectLess(tableLookup.Search(), 0, false)) { return; }

            // Columns 3 to 6 and 27 hold section keys, which are replaced with section names
            // further down.
            eBrace.StiffenerSectionName = Conversions.ToString(tableLookup.GetAt(3));
            eBrace.TieSectionName = Conversions.ToString(tableLookup.GetAt(4));
            eBrace.BottomCleatSectionName = Conversions.ToString(tableLookup.GetAt(5));
            eBrace.TopCleatSectoinName = Conversions.ToString(tableLookup.GetAt(6));
            eBrace.StiffenerWeight = Conversions.ToDouble(tableLookup.GetAt(7));
            eBrace.NumberOfEBholes = Conversions.ToInteger(tableLookup.GetAt(8));
            eBrace.WebBendDistance = Conversions.ToDouble(tableLookup.GetAt(9));
            eBrace.StiffenerBottomGap = Conversions.ToDouble(tableLookup.GetAt(10));
            eBrace.BottomCleatThickness = Conversions.ToDouble(tableLookup.GetAt(11));
            eBrace.TopCleatThickness = Conversions.ToDouble(tableLookup.GetAt(12));
            eBrace.BottomPointOffset = Conversions.ToDouble(tableLookup.GetAt(13));
            eBrace.TopPointOffset = Conversions.ToDouble(tableLookup.GetAt(14));
            eBrace.SetoutDistance = Conversions.ToDouble(tableLookup.GetAt(15));
            eBrace.BottomEndDistance = Conversions.ToDouble(tableLookup.GetAt(16));
            eBrace.TopEndDistance = Conversions.ToDouble(tableLookup.GetAt(17));
            eBrace.BottomHolesPitch = Conversions.ToDouble(tableLookup.GetAt(18));
            eBrace.WebBoltsDiameter = Conversions.ToDouble(tableLookup.GetAt(19));
            eBrace.FlangeBoltsDiameter = Conversions.ToDouble(tableLookup.GetAt(20));
            eBrace.BottomBoltsDiameter = Conversions.ToDouble(tableLookup.GetAt(21));
            eBrace.TopBoltsDiameter = Conversions.ToDouble(tableLookup.GetAt(22));
            eBrace.StiffenerLength = Conversions.ToDouble(tableLookup.GetAt(23));
            eBrace.BottomCleatLength = Conversions.ToDouble(tableLookup.GetAt(24));
            eBrace.TopCleatLength = Conversions.ToDouble(tableLookup.GetAt(25));
            eBrace.TieOffset = Conversions.ToDouble(tableLookup.GetAt(26));
            eBrace.PpSectionName = Conversions.ToString(tableLookup.GetAt(27));
            eBrace.FlangeHoleDist = Conversions.ToDouble(tableLookup.GetAt(28));
            eBrace.FlangeHolePitch = Conversions.ToDouble(tableLookup.GetAt(29));
            eBrace.PackingPlateEndDist = Conversions.ToDouble(tableLookup.GetAt(30));
            eBrace.PackingPlateHoleDia = Conversions.ToDouble(tableLookup.GetAt(31));
            
            // For each key, SetCurrentKey selects the sections row, and columns 1 and 2 give the
            // section name and class. The name field is read as the key before it is overwritten,
            // so each pair of lines must keep this order.
            RailGenStool = new OdbcTable();
            RailGenStool.SetCurrent("UK_SPT_CR_Accessories_Sections");
            RailGenStool.SetCurrentKey(eBrace.StiffenerSectionName);
            eBrace.StiffenerSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            eBrace.StiffenerClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(eBrace.TieSectionName);
            eBrace.TieSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            eBrace.TieClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(eBrace.BottomCleatSectionName);
            eBrace.BottomCleatSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            eBrace.BottomCleatClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(eBrace.TopCleatSectoinName);
            eBrace.TopCleatSectoinName = Conversions.ToString(RailGenStool.GetAt(1));
            eBrace.TopCleatClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(eBrace.PpSectionName);
            eBrace.PpSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            eBrace.PpClassName = Conversions.ToString(RailGenStool.GetAt(2));
        }

        /// <summary>
        /// Reads the strut row for strutKEY into StrutData and its Cleat. It then turns the strut,
        /// cleat, ridge cleat and dropped cleat section keys into section names and class names.
        /// </summary>
        public static void GetStrutData(string strutKEY, ref ColdRolledStrut StrutData)
        {
            OdbcTable RailGenStool;
            OdbcTable tableLookup;

            tableLookup = new OdbcTable();
            tableLookup.SetCurrent("UK_SPT_CR_Accessories_Struts");
            // The row is selected directly by key, not through a search.
            tableLookup.SetCurrentKey(strutKEY);
            StrutData.SectionName = Conversions.ToString(tableLookup.GetAt(1));
            StrutData.Cleat.SectionName = Conversions.ToString(tableLookup.GetAt(2));
            StrutData.CSRotation = Conversions.ToDouble(tableLookup.GetAt(3));
            StrutData.EndGap = Conversions.ToDouble(tableLookup.GetAt(4));
            StrutData.Offset = Conversions.ToDouble(tableLookup.GetAt(5));
            StrutData.HoleType = Conversions.ToString(tableLookup.GetAt(6));
            StrutData.HolesIn_X = Conversions.ToInteger(tableLookup.GetAt(7));
            StrutData.HolesIn_Y = Conversions.ToInteger(tableLookup.GetAt(8));
            StrutData.HolesPitch_X = Conversions.ToDouble(tableLookup.GetAt(9));
            StrutData.Cleat.Lenght = Conversions.ToDouble(tableLookup.GetAt(10));
            StrutData.Cleat.Rotation = Conversions.ToDouble(tableLookup.GetAt(11));
            StrutData.Cleat.RefAxis = Conversions.ToInteger(tableLookup.GetAt(12));
            StrutData.Cleat.CSRotation = Conversions.ToDouble(tableLookup.GetAt(13));
            StrutData.PointRefFactor = Conversions.ToDouble(tableLookup.GetAt(14));
            StrutData.Cleat.Offset = Conversions.ToDouble(tableLookup.GetAt(15));
            StrutData.BoltCSRotation = Conversions.ToDouble(tableLookup.GetAt(16));
            StrutData.NumberOfBolts_X = Conversions.ToDouble(tableLookup.GetAt(17));
            StrutData.NumberOfBolts_Y = Conversions.ToDouble(tableLookup.GetAt(18));
            StrutData.SagBarPositionFac = Conversions.ToDouble(tableLookup.GetAt(19));
            StrutData.BoltDiameter = Conversions.ToDouble(tableLookup.GetAt(20));
            StrutData.RidgeCleatSectionName = Conversions.ToString(tableLookup.GetAt(21));
            StrutData.DroppedCleatSectionName = Conversions.ToString(tableLookup.GetAt(22));


            RailGenStool = new OdbcTable();
            RailGenStool.SetCurrent("UK_SPT_CR_Accessories_Sections");
            // Same key-to-name step as in GetEavesBraceData: columns 1 and 2 of the selected
            // sections row overwrite the key and fill the class.
            RailGenStool.SetCurrentKey(StrutData.SectionName);
            StrutData.SectionName = Conversions.ToString(RailGenStool.GetAt(1));
            StrutData.ClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(StrutData.Cleat.SectionName);
            StrutData.Cleat.SectionName = Conversions.ToString(RailGenStool.GetAt(1));
            StrutData.Cleat.ClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(StrutData.RidgeCleatSectionName);
            StrutData.RidgeCleatSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            StrutData.RidgeCleatClassName = Conversions.ToString(RailGenStool.GetAt(2));

            RailGenStool.SetCurrentKey(StrutData.DroppedCleatSectionName);
            StrutData.DroppedCleatSectionName = Conversions.ToString(RailGenStool.GetAt(1));
            StrutData.DroppedCleatClassName = Conversions.ToString(RailGenStool.GetAt(2));
        }
    }
}
