/*
 * Registers the roof apex tie's joint properties, collects the purlins plus either existing strut
 * beams or two rafters from the user, and turns that input into two coordinate systems, two roof
 * slopes and four setting-out distances. Query stores its picks in ThisJoint.InputObjects in a
 * fixed order: Purlin1, Purlin2, then the existing items or Rafter1 and Rafter2. It also saves
 * NumberOfExistingItems, which CreateObjects needs to read those indexes back. CreateObjects then
 * runs GetPurlinData, SortingExistingItems when struts exist, and SetupSystem, and derives slopes
 * and setting outs from the systems they leave behind. Most properties are thin wrappers that
 * convert joint property values with the Visual Basic Conversions helpers.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
    public class RoofApexTieBase1 : ASRuleBase
    {
        /// <summary>
        /// Sized to four entries by the constructor, one per setting-out distance; the distances
        /// computed below are written through the SettingOut1 to SettingOut4 properties.
        /// </summary>
        protected double[] m_SettingOut;
        protected int m_NumberOfRows;
        protected long m_RowCount;
        /// <summary>
        /// Built in CreateObjects with its filler material and both dimension attributes set to 1.
        /// </summary>
        protected Role m_WeldRole;
        /// <summary>
        /// Filled by GetPurlinData from the accessory table row matched for Purlin1's section
        /// class, section name and manufacturer.
        /// </summary>
        private ColdRolledMember m_PurlinData;
        protected ColdRolledStrut m_StrutData;
        private AstObjectsArr m_ResultObjects;
        /// <summary>
        /// Rafter1 and Rafter2 are read from the input only when no existing items were picked;
        /// SetupSystem uses them then to measure the roof width and place the origin.
        /// </summary>
        private StraightBeam m_Rafter1;
        private StraightBeam m_Rafter2;
        /// <summary>
        /// CreateObjects may swap Purlin1 and Purlin2 so that Purlin1 is the purlin whose midpoint
        /// lies nearer the first sorted strut.
        /// </summary>
        private StraightBeam m_Purlin1;
        private StraightBeam m_Purlin2;
        /// <summary>
        /// SystemCS1 sits on Purlin1 and SystemCS2 on Purlin2 with the X axis reversed; both are
        /// rebuilt on every SetupSystem call.
        /// </summary>
        private CS3d m_SystemCS1;
        private CS3d m_SystemCS2;
        private Point3dArray m_ExistingReferencePoints;
        private AstObjectsArr m_ExistingItems;
        /// <summary>
        /// In this class only SetupSystem assigns this, and only when there are no existing items;
        /// otherwise it keeps whatever value it already held when CreateObjects computes setting
        /// outs.
        /// </summary>
        private double m_RoofWidth;
        private string m_ManufacturerName;
        private string m_ManufacturerPrefix;
        private string m_SpringFixItems;
        /// <summary>
        /// Section names that mark a strut as restrained; FindSection checks for an exact,
        /// case-sensitive match against each entry.
        /// </summary>
        public string[] m_RestrainedNames;
        /// <summary>
        /// True from the constructor, which makes CreateObjects set CladdingType from the first
        /// existing item; when false, Query does that classification right after selection instead.
        /// </summary>
        public bool m_CheckRestrainedNamesInLoop;

        // Common
        private const string APEX_SYSTEM_TYPE = "ApexSystemType";
        /// <summary>
        /// These constants are the keys into the joint property list; each wrapper property indexes
        /// the list by the same string its Add call used, so the two must match exactly.
        /// </summary>
        private const string SETTING_OUT_1 = "SettingOut1";
        private const string SETTING_OUT_2 = "SettingOut2";
        private const string SETTING_OUT_3 = "SettingOut3";
        private const string SETTING_OUT_4 = "SettingOut4";
        private const string CLADDING_TYPE = "RoofCladdingType";
        private const string MIRROR_APEX_TIE = "MirrorApexTie";
        private const string BOLT_TYPE = "BoltsType";
        private const string BOLT_GRADE = "BoltsGrade";
        private const string BOLT_ASSY = "BoltsAssembly";
        private const string BOLT_COAT = "BoltsCoating";
        private const string BOLT_ROLE = "BoltsModelRoleName";
        private const string ROOF_SLOPE1 = "RoofSlope1";
        private const string ROOF_SLOPE2 = "RoofSlope2";
        private const string UPPER_WELD_TYPE = "UpperWeldType";
        private const string UPPER_WELD_SHAPE = "UpperWeldSurfaceShape";
        private const string UPPER_WELD_PREP = "UpperWeldPreparation";
        private const string UPPER_WELD_SIZE = "UpperWeldSize";
        private const string LOWER_WELD_TYPE = "LowerWeldType";
        private const string LOWER_WELD_SHAPE = "LowerWeldSurfaceShape";
        private const string LOWER_WELD_PREP = "LowerWeldPreparation";
        private const string LOWER_WELD_SIZE = "LowerWeldSize";
        private const string LOWER_WELD_UPPER_DIST = "LowerWeldDistanceFromUpper";
        private const string WELD_LOCATION = "WeldLocation";
        private const string WELD_SINGLE_LEN = "WeldSingleLength";
        private const string WELD_CONTINUOUS = "WeldContinuous";
        private const string WELD_TEXT = "WeldText";

        /// <summary>
        /// Each Add gives the key, default, persistency, editor kind, validator and the visible and
        /// editable flags, in that order. Values marked kSaveWithJoint are kept with the joint; the
        /// bolt and weld values are marked kDontSave.
        /// </summary>
        protected override void SupplyProperties()
        {
            //	(1) internal identifier for the joint
            //  (2) default value of property
            //  (3) type of persistency
            //  (4) how property is presented to the end-user
            //  (5) input validation object
            //  (6) make property visible to the end-user
            //  (7) make property editable by the end-user
            //
            JointPropertyList joint_properties = JointProperties;

            joint_properties.Add(APEX_SYSTEM_TYPE, "Standard", ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, true, true);
            // With the default Standard apex type CreateObjects keeps SettingOut1 to SettingOut3
            // and computes SettingOut4 as what is left of the roof width, so a width of 6000 gives
            // 6000 - 1000 - 0 - 0 = 5000.
            joint_properties.Add(SETTING_OUT_1, 1000.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, true, true);
            joint_properties.Add(SETTING_OUT_2, 0.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, true, true);
            // SettingOut3 and SettingOut4 are hidden and read-only; CreateObjects and
            // SortingExistingItems fill them.
            joint_properties.Add(SETTING_OUT_3, 0.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            joint_properties.Add(SETTING_OUT_4, 0.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            // Shown but not editable; Query or CreateObjects overwrites it with Restrained or
            // NonRestrained whenever existing items were picked.
            joint_properties.Add(CLADDING_TYPE, "Restrained", ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, true, false);

            // From version 10 the mirror flag is a boolean; earlier joints store it as the integer
            // 1 or 0, and the MirrorApexTie property reads and writes whichever form matches
            // Version.
            if (this.Version >= 10)
            {
                joint_properties.Add(MIRROR_APEX_TIE, false, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            }
            else
            {
                joint_properties.Add(MIRROR_APEX_TIE, 1, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            }
            // The only property registered with an edit box rather than a combo.
            joint_properties.Add("LotOrPhase", "", ePersistency.kSaveWithJoint, PropertyType.kEditProperty, null, true, false);

            // Common
            joint_properties.Add(BOLT_TYPE, "SET", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            // Bolt and weld defaults; because they are not saved, each load starts again from
            // these values unless other code sets them.
            joint_properties.Add(BOLT_GRADE, "8.8", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(BOLT_ASSY, "Standard", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(BOLT_COAT, "BZP", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(BOLT_ROLE, "Bolt", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(UPPER_WELD_TYPE, 9, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(UPPER_WELD_SHAPE, 0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(UPPER_WELD_PREP, 0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(UPPER_WELD_SIZE, 6.0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(LOWER_WELD_TYPE, 9, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(LOWER_WELD_SHAPE, 0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(LOWER_WELD_PREP, 0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(LOWER_WELD_SIZE, 6.0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(LOWER_WELD_UPPER_DIST, 0.1, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(WELD_LOCATION, "Shop", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(WELD_SINGLE_LEN, 0.0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);    
            joint_properties.Add(WELD_CONTINUOUS, 0, ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            joint_properties.Add(WELD_TEXT, "", ePersistency.kDontSave, PropertyType.kComboProperty, null, true, false);
            
            // Common
            joint_properties.Add("NumberOfExistingItems", 0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            // Hidden slope values that CreateObjects overwrites in degrees, rounded to two
            // decimals.
            joint_properties.Add(ROOF_SLOPE1, 0.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            joint_properties.Add(ROOF_SLOPE2, 0.0, ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);

            // Common
            joint_properties.Add("RestraintType", "", ePersistency.kSaveWithJoint, PropertyType.kComboProperty, null, false, false);
            // Drops the local reference; the properties stay registered in JointProperties.
            joint_properties = null;
        }

        public string LotOrPhase
        {
            get
            {
                // Reads through base[...] and converts a null or numeric value to a string with
                // Conversions.ToString.
                return Conversions.ToString(base["LotOrPhase"].Value);
            }
            set
            {
                base["LotOrPhase"].Value = value;
            }
        }
        
        // Common
        public string RestraintType
        {
            get
            {
                // Wrapper over the RestraintType key registered in SupplyProperties.
                return Conversions.ToString(this["RestraintType"].Value);
            }
            set
            {
                this["RestraintType"].Value = value;
            }
        }

        // Common
        protected int UpperWeldType
        {
            // Like the other wrappers below, converts the stored object on each read; a stored
            // value that cannot be converted makes Conversions.ToInteger throw.
            get
            {
                return Conversions.ToInteger(this[UPPER_WELD_TYPE].Value);
            }
            set
            {
                this[UPPER_WELD_TYPE].Value = value;
            }
        }

        protected int UpperWeldShape
        {
            get
            {
                return Conversions.ToInteger(this[UPPER_WELD_SHAPE].Value);
            }
            set
            {
                this[UPPER_WELD_SHAPE].Value = value;
            }
        }

        protected int UpperWeldPreparation
        {
            get
            {
                return Conversions.ToInteger(this[UPPER_WELD_PREP].Value);
            }
            set
            {
                this[UPPER_WELD_PREP].Value = value;
            }
        }

        protected double UpperWeldSize
        {
            get
            {
                return Conversions.ToDouble(this[UPPER_WELD_SIZE].Value);
            }
            set
            {
                this[UPPER_WELD_SIZE].Value = value;
            }
        }

        protected int LowerWeldType
        {
            get
            {
                return Conversions.ToInteger(this[LOWER_WELD_TYPE].Value);
            }
            set
            {
                this[LOWER_WELD_TYPE].Value = value;
            }
        }

        protected int LowerWeldShape
        {
            get
            {
                return Conversions.ToInteger(this[LOWER_WELD_SHAPE].Value);
            }
            set
            {
                this[LOWER_WELD_SHAPE].Value = value;
            }
        }

        protected int LowerWeldPreparation
        {
            get
            {
                return Conversions.ToInteger(this[LOWER_WELD_PREP].Value);
            }
            set
            {
                this[LOWER_WELD_PREP].Value = value;
            }
        }

        protected double LowerWeldSize
        {
            get
            {
                return Conversions.ToDouble(this[LOWER_WELD_SIZE].Value);
            }
            set
            {
                this[LOWER_WELD_SIZE].Value = value;
            }
        }

        /// <summary>
        /// Defaults to 0.1 through SupplyProperties.
        /// </summary>
        protected double LowerWeldUpperDist
        {
            get
            {
                return Conversions.ToDouble(this[LOWER_WELD_UPPER_DIST].Value);
            }
            set
            {
                this[LOWER_WELD_UPPER_DIST].Value = value;
            }
        }

        protected string WeldLocation
        {
            get
            {
                return Conversions.ToString(this[WELD_LOCATION].Value);
            }
            set
            {
                this[WELD_LOCATION].Value = value;
            }
        }

        protected double WeldSingleLength
        {
            get
            {
                return Conversions.ToDouble(this[WELD_SINGLE_LEN].Value);
            }
            set
            {
                this[WELD_SINGLE_LEN].Value = value;
            }
        }

        protected int WeldContinuous
        {
            get
            {
                return Conversions.ToInteger(this[WELD_CONTINUOUS].Value);
            }
            set
            {
                this[WELD_CONTINUOUS].Value = value;   
            }
        }

        protected string WeldText
        {
            get
            {
                return Conversions.ToString(this[WELD_TEXT].Value);
            }
            set
            {
                this[WELD_TEXT].Value = value;
            }
        }

        // Common
        public double RoofSlope1
        {
            // Written by CreateObjects from the angle between SystemCS1's Z axis and the global
            // vertical.
            get
            {
                return Conversions.ToDouble(this[ROOF_SLOPE1].Value);
            }
            set
            {
                this[ROOF_SLOPE1].Value = value;
            }
        }

        public double RoofSlope2
        {
            // Written by CreateObjects from SystemCS2, so it is measured on the Purlin2 side.
            get
            {
                return Conversions.ToDouble(this[ROOF_SLOPE2].Value);
            }
            set
            {
                this[ROOF_SLOPE2].Value = value;
            }
        }

        // Common
        public int NumberOfExistingItems
        {
            // Set by Query and saved with the joint, because CreateObjects uses it to split
            // InputObjects into existing items and rafters.
            get
            {
                return Conversions.ToInteger(this["NumberOfExistingItems"].Value);
            }
            set
            {
                this["NumberOfExistingItems"].Value = value;
            }
        }

        public string ApexSystemType
        {
            get
            {
                // One of Standard, MidSpan, ThirdSpan, QuarterSpan or UserDefined selects a branch
                // in CreateObjects; the match is case-sensitive and any other text leaves the
                // setting outs untouched.
                return Conversions.ToString(this[APEX_SYSTEM_TYPE].Value);
            }
            set
            {
                this[APEX_SYSTEM_TYPE].Value = value;
            }
        }

        // Common
        public double SettingOut1
        {
            get
            {
                // First distance, measured from the Purlin1 start system; SortingExistingItems
                // sets it to the nearest strut's absolute X position.
                return Conversions.ToDouble(this[SETTING_OUT_1].Value);
            }
            set
            {
                this[SETTING_OUT_1].Value = value;
            }
        }

        public double SettingOut2
        {
            get
            {
                return Conversions.ToDouble(this[SETTING_OUT_2].Value);
            }
            set
            {
                this[SETTING_OUT_2].Value = value;
            }
        }

        public double SettingOut3
        {
            get
            {
                return Conversions.ToDouble(this[SETTING_OUT_3].Value);
            }
            set
            {
                this[SETTING_OUT_3].Value = value;
            }
        }

        public double SettingOut4
        {
            get
            {
                return Conversions.ToDouble(this[SETTING_OUT_4].Value);
            }
            set
            {
                this[SETTING_OUT_4].Value = value;
            }
        }


        public string CladdingType
        {
            get
            {
                // Stored as plain text, either Restrained or NonRestrained after existing items
                // are classified.
                return Conversions.ToString(this[CLADDING_TYPE].Value);
            }
            set
            {
                this[CLADDING_TYPE].Value = value;
            }
        }

        /// <summary>
        /// Reads and writes the mirror flag in whichever stored form SupplyProperties registered
        /// for the current Version.
        /// </summary>
        public bool MirrorApexTie
        {
            get
            {
                // Version 10 and later store a boolean, read directly.
                if (Version >= 10)
                {
                    return Conversions.ToBoolean(base[MIRROR_APEX_TIE].Value);
                }
                else
                {
                    // This might have been stored as integer
                    if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(base[MIRROR_APEX_TIE].Value, 1, false)))
                    {
                        // For older joints only a stored value equal to 1 counts as true; 0 or any
                        // other value gives false.
                        return true;
                    }
                    else
                        return false;
                }
            }
            set
            {
                if (Version >= 10)
                {
                    base[MIRROR_APEX_TIE].Value = value;
                }
                else
                {
                    // Older joints get the integer form back, 1 for true and 0 for false, so the
                    // getter above reads it correctly.
                    if (value)
                        base[MIRROR_APEX_TIE].Value = 1;
                    else
                        base[MIRROR_APEX_TIE].Value = 0;
                }
            }
        }

        // Common
        protected string BoltType
        {
            get
            {
                // Bolt wrappers convert with Conversions.ToString; their defaults come from
                // SupplyProperties and are not saved with the joint.
                return Conversions.ToString(this[BOLT_TYPE].Value);
            }
            set
            {
                this[BOLT_TYPE].Value = value;
            }
        }

        protected string BoltGrade
        {
            get
            {
                return Conversions.ToString(this[BOLT_GRADE].Value);
            }
            set
            {
                this[BOLT_GRADE].Value = value;
            }
        }

        protected string BoltAssembly
        {
            get
            {
                return Conversions.ToString(this[BOLT_ASSY].Value);
            }
            set
            {
                this[BOLT_ASSY].Value = value;
            }
        }

        protected string BoltCoating
        {
            get
            {
                return Conversions.ToString(this[BOLT_COAT].Value);
            }
            set
            {
                this[BOLT_COAT].Value = value;
            }
        }

        protected string BoltRoleName
        {
            get
            {
                return Conversions.ToString(this[BOLT_ROLE].Value);
            }
            set
            {
                this[BOLT_ROLE].Value = value;
            }
        }

        protected double RoofWidth
        {
            // Plain field wrappers follow; unlike the properties above they do not touch the joint
            // property list.
            get { return m_RoofWidth; }
            set { m_RoofWidth = value; }
        }

        protected string SpringFixItems
        {
            get { return m_SpringFixItems; }
            set { m_SpringFixItems = value; }
        }

        protected string ManufacturerPrefix
        {
            get { return m_ManufacturerPrefix; }
            set { m_ManufacturerPrefix = value; }
        }

        protected AstObjectsArr ExistingItems
        {
            get { return m_ExistingItems; }
            set { m_ExistingItems = value; }
        }

        protected Point3dArray ExistingReferencePoints
        {
            get { return m_ExistingReferencePoints; }
            set { m_ExistingReferencePoints = value; }
        }

        protected ColdRolledMember PurlinData
        {
            get { return m_PurlinData; }
            set { m_PurlinData = value; }
        }

        protected string ManufacturerName
        {
            get { return m_ManufacturerName; }
            set { m_ManufacturerName = value; }
        }

        protected AstObjectsArr ResultObjects
        {
            get { return m_ResultObjects; }
            set { m_ResultObjects = value; }
        }

        protected StraightBeam Rafter1
        {
            get { return m_Rafter1; }
            set { m_Rafter1 = value; }
        }

        protected StraightBeam Rafter2
        {
            get { return m_Rafter2; }
            set { m_Rafter2 = value; }
        }

        protected StraightBeam Purlin1
        {
            get { return m_Purlin1; }
            set { m_Purlin1 = value; }
        }

        protected StraightBeam Purlin2
        {
            get { return m_Purlin2; }
            set { m_Purlin2 = value; }
        }

        protected CS3d SystemCS1
        {
            get { return m_SystemCS1; }
            set { m_SystemCS1 = value; }
        }

        protected CS3d SystemCS2
        {
            get { return m_SystemCS2; }
            set { m_SystemCS2 = value; }
        }

        /// <summary>
        /// Only the setting-out array and the restrained-name check flag are initialised here;
        /// everything else stays at its default until Query or CreateObjects runs.
        /// </summary>
        public RoofApexTieBase1()
        {
            m_SettingOut = new double[4];
            m_CheckRestrainedNamesInLoop = true;
        }

        /// <summary>
        /// Asks for Purlin1, Purlin2, then optional existing strut beams, and falls back to two
        /// rafters when none are given. The input order it builds is fixed because CreateObjects
        /// reads objects back by index.
        /// </summary>
        public override void Query(AstUI pAstUI)
        {
            base.Query(pAstUI);

            // The User must select Purlin2 as Purlin1. Otherwise the Apex Tie is put to the next space.
            bool condition = false;
            // Reused for every selection call; each call returns its result through these ref
            // variables.
            eClassType pFilterType;
            IAstObject pFilterIAstObject;
            // common
            AstObjectsArr _ITJInputObjectsArr = (AstObjectsArr)ThisJoint.CreateObjectsArray();
            AstObjectsArr _ITJExistingItems;
            int i;

            // Repeats the Purlin1 pick until ColdRolledMemberValidation accepts it; a null pick
            // returns at once, leaving ThisJoint.InputObjects unassigned.
            while (!condition)
            {
                pFilterType = eClassType.kStraightBeamClass;
                pFilterIAstObject = (IAstObject)(Purlin1);
                // The current Purlin1 value goes in as the filter object and the picked object
                // comes back through the same ref argument.
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref pFilterType, ref pFilterIAstObject, 83033, true);
                Purlin1 = (StraightBeam)(pFilterIAstObject);

                if (Purlin1 == null)
                {
                    return;
                }
                // common
                condition = RoofAntiSagBase1.ColdRolledMemberValidation(Purlin1, 11, ManufacturerName);

                // Tells the user which section was rejected and loops back for another pick.
                if (!condition)
                {
                    Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin1.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                }
            } // while

            // Purlin1 becomes input index 0 and Purlin2 index 1, the indexes CreateObjects reads
            // them from.
            _ITJInputObjectsArr.Add((IAstObject)(Purlin1));

            // Reset so the Purlin2 loop runs at least once.
            condition = false;

            // Same validation loop for Purlin2, with the same early return on a null pick.
            while (!condition)
            {
                pFilterType = eClassType.kStraightBeamClass;
                pFilterIAstObject = (IAstObject)(Purlin2);
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref pFilterType, ref pFilterIAstObject, 83034, true);
                Purlin2 = (StraightBeam)(pFilterIAstObject);

                if (Purlin2 == null)
                {
                    return;
                }

                // common
                condition = RoofAntiSagBase1.ColdRolledMemberValidation(Purlin2, 11, ManufacturerName);

                if (!condition)
                {
                    Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin2.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                }
            } // while

            _ITJInputObjectsArr.Add((IAstObject)(Purlin2));


            // Separate array for the optional multi-selection of existing items.
            _ITJExistingItems = (AstObjectsArr)ThisJoint.CreateObjectsArray();

            i = 0;
            // Starts at zero so that a failed or empty selection falls through to the rafter
            // picks.
            NumberOfExistingItems = 0;

            // Input abort and selection cancel codes are rethrown so the whole query stops; any
            // other COM error is treated as an empty selection.
            try
            {
                pFilterType = eClassType.kStraightBeamClass;
                GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref pFilterType, ref _ITJExistingItems, 83035, true);

                // Count comes back as an object, hence the late-bound conversions here and in the
                // loop below.
                NumberOfExistingItems = Conversions.ToInteger(_ITJExistingItems.Count);

                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectGreater(_ITJExistingItems.Count, 0, false)))
                {
                    // Appends every existing item after the two purlins, giving input indexes 2 to
                    // N+1; with three items they land at 2, 3 and 4.
                    for (i = 0; i <= Conversions.ToInteger(Operators.SubtractObject(_ITJExistingItems.Count, 1)); ++i)
                    {
                        _ITJInputObjectsArr.Add((IAstObject)_ITJExistingItems[i]);
                    }
                }
                else
                    NumberOfExistingItems = 0;
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode == ASErrorCodes.InputAbortCode || ex.ErrorCode == ASErrorCodes.SelectionCancelCode)
                    throw ex;
                else
                    NumberOfExistingItems = 0;
            }

            // Pick Rafters if NumberOfExistingItems == 0
            if (NumberOfExistingItems == 0)
            {
                // Rafters are picked only when no existing items exist and take input indexes 2
                // and 3; the beam-class pick is then cast to StraightBeam.
                pFilterType = eClassType.kBeamClass;
                pFilterIAstObject = (IAstObject)(Rafter1);
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref pFilterType, ref pFilterIAstObject, 83526, true);
                Rafter1 = (StraightBeam)(pFilterIAstObject);
                _ITJInputObjectsArr.Add((IAstObject)(Rafter1));

                pFilterType = eClassType.kBeamClass;
                pFilterIAstObject = (IAstObject)(Rafter2);
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref pFilterType, ref pFilterIAstObject, 83527, true);
                Rafter2 = (StraightBeam)(pFilterIAstObject);
                _ITJInputObjectsArr.Add((IAstObject)(Rafter2));
            }
            else if (!m_CheckRestrainedNamesInLoop)
            {
                // With the in-loop check turned off, the cladding type is decided here from the
                // first selected item's section name, before any sorting.
                StraightBeam strutBeam = (StraightBeam)_ITJExistingItems[0];
                string sectionName = strutBeam.getProfType().getSectionName();

                if (FindSection(sectionName, m_RestrainedNames))
                {
                    CladdingType = "Restrained";
                }
                else
                    CladdingType = "NonRestrained";
            }

            // Finally assign the result of the selection. If something is not correct an exception will halt the rule as unexecuted
            ThisJoint.InputObjects = _ITJInputObjectsArr;
        }

        /// <summary>
        /// Scans from the array's lower to upper bound and stops at the first exact match; passing
        /// false to CompareString selects binary, case-sensitive comparison. An empty array returns
        /// false, and a null array throws on GetLowerBound.
        /// </summary>
        public static bool FindSection(string sectionName, string[] containText)
        {
            int ii;
            bool rtnValue = false;

            for (ii = containText.GetLowerBound(0); ii <= containText.GetUpperBound(0); ++ii)
            {
                if (Operators.CompareString(sectionName, containText[ii], false) == 0)
                {
                    rtnValue = true;
                    break;
                }
            }

            return rtnValue;
        }

        /// <summary>
        /// Rebuilds all geometry from the stored input. The order matters: inputs are validated,
        /// purlin data is loaded, struts are sorted and purlins possibly swapped before
        /// SetupSystem, and slopes and setting outs need the systems it builds.
        /// </summary>
        public override void CreateObjects()
        {
            int i;
            int k;
            double AngleBetweenZAxises;
            Vector3d VerticalAxis;
            Vector3d Zaxis1;
            StraightBeam pExistingSB;
            string ExisitingSectionName;
            CS3d HelperCS1;
            CS3d HelperCS2;
            CS3d HelperCS3;

            // Any COM or other exception in the block, including a CancelRuleException thrown
            // inside it, ends up as a new CancelRuleException from the catch clauses.
            try
            {
                // Creating Objects
                base.CreateObjects();

                // WELDROLE
                m_WeldRole = ConstructionHelpers.ConstructRole("Weld#17", eClassType.kWeldClass, false);
                // The weld role gets its filler material and both dimension attributes set to 1.
                m_WeldRole.set_Attribute(eAttributeCodes.kFillerMaterial, 1);
                m_WeldRole.set_Attribute(eAttributeCodes.kDimension1, 1);
                m_WeldRole.set_Attribute(eAttributeCodes.kDimension2, 1);

                // Get User Input, Setup System
                Purlin1 = (StraightBeam)(ThisJoint.InputObjects[0]);
                // Index 0 and 1 hold the purlins in Query's order; they are validated again here
                // because stored input is not re-checked anywhere else.
                Purlin2 = (StraightBeam)(ThisJoint.InputObjects[1]);

                if (!RoofAntiSagBase1.ColdRolledMemberValidation(Purlin1, 11, ManufacturerName))
                {
                    Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin2.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                    throw new CancelRuleException();
                }

                if (!RoofAntiSagBase1.ColdRolledMemberValidation(Purlin2, 11, ManufacturerName))
                {
                    Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin2.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                    throw new CancelRuleException();
                }

                // Compares the X axes of the two purlins' start systems; non-parallel purlins stop
                // the rule with a message.
                Vector3d purlin1XVec = new Vector3dClass();
                Vector3d purlin2XVec = new Vector3dClass();

                purlin1XVec.setFrom((Vector3d)Purlin1.getSysCSStart().XAxis);
                purlin2XVec.setFrom((Vector3d)Purlin2.getSysCSStart().XAxis);

                if (!purlin1XVec.IsParallelWith(purlin2XVec))
                {
                    Interaction.MsgBox("Selected Purlins are not parallel.", MsgBoxStyle.Exclamation, ApplicationTitle);
                    throw new CancelRuleException();
                }

                // common
                GetPurlinData();

                // GetPurlinData has filled m_PurlinData or thrown; existing items are now copied
                // from input indexes 2 to NumberOfExistingItems + 1. With zero items the loop
                // bound is 1, so nothing is copied.
                i = 0;
                ExistingItems = (AstObjectsArr)ThisJoint.CreateObjectsArray();
                i = 2;

                int loopTo = NumberOfExistingItems + 1;
                for (k = i; k <= loopTo; k++)
                {
                    ExistingItems.Add((IAstObject)(ThisJoint.InputObjects[k]));
                    i += 1;
                }

                // The reused vector pair now checks that the two rafters' X axes are parallel.
                if (NumberOfExistingItems == 0)
                {
                    Rafter1 = (StraightBeam)(ThisJoint.InputObjects[2]);
                    Rafter2 = (StraightBeam)(ThisJoint.InputObjects[3]);

                    // Check that Rafter1 and Rafter2 are parallel
                    purlin1XVec.setFrom((Vector3d)Rafter1.getSysCSStart().XAxis);
                    purlin2XVec.setFrom((Vector3d)Rafter2.getSysCSStart().XAxis);

                    if (!purlin1XVec.IsParallelWith(purlin2XVec))
                    {
                        Interaction.MsgBox("Selected Purlins are not parallel.", MsgBoxStyle.Exclamation, ApplicationTitle);
                        throw new CancelRuleException();
                    }
                }
                else
                {
                    // Classifies cladding from the first existing item before sorting, so the
                    // result depends on the order the items were selected in.
                    if (m_CheckRestrainedNamesInLoop)
                    {
                        pExistingSB = (StraightBeam)ExistingItems[0];

                        ExisitingSectionName = pExistingSB.getProfType().getSectionName();

                        if (FindSection(ExisitingSectionName, m_RestrainedNames))
                        {
                            CladdingType = "Restrained";
                        }
                        else
                            CladdingType = "NonRestrained";
                    }

                    // SortingExistingItems replaces its ref argument, so the sorted array is
                    // assigned back; it also writes SettingOut1 to SettingOut3 from the strut
                    // positions.
                    AstObjectsArr sortedItems = ExistingItems;
                    SortingExistingItems(ref sortedItems);
                    ExistingItems = sortedItems;

                    // Forces the UserDefined branch below, which keeps the strut-derived distances
                    // and only recomputes SettingOut4.
                    ApexSystemType = "UserDefined";
                }

                // After sorting, item 0 is the strut nearest the original Purlin1 start along its
                // axis; if Purlin2's midpoint lies closer to that strut's midpoint, the purlins
                // are swapped back from the input indexes.
                if (NumberOfExistingItems > 0)
                {
                    // Swap Purlin1 and Purlin2, if Purlin2 is closer to the struts
                    pExistingSB = (StraightBeam)ExistingItems[0]; // strut
                    HelperCS1 = new CS3dClass();
                    HelperCS2 = new CS3dClass();
                    HelperCS3 = new CS3dClass();
                    HelperCS1 = (CS3d)Purlin1.getSysCSMid();
                    HelperCS2 = (CS3d)Purlin2.getSysCSMid();
                    HelperCS3 = (CS3d)pExistingSB.getSysCSMid();

                    if (HelperCS3.Origin.DistanceTo((IPoint3d)HelperCS1.Origin) > HelperCS3.Origin.DistanceTo((IPoint3d)HelperCS2.Origin))
                    {
                        Purlin1 = (StraightBeam)(ThisJoint.InputObjects[1]);
                        Purlin2 = (StraightBeam)(ThisJoint.InputObjects[0]);
                    }
                }

                // Builds SystemCS1 and SystemCS2 from the now final Purlin1 and Purlin2 and, when
                // there are no existing items, sets m_RoofWidth from the rafters.
                SetupSystem();

                // The slope is the angle between the system Z axis and global vertical, measured
                // with the system X axis as reference; its absolute value is taken, any result
                // above pi is folded back, and it is converted to degrees. For example -0.1745 rad
                // becomes 0.1745 rad, then 9.998 degrees, stored as 10.00.
                VerticalAxis = new Vector3dClass();
                Zaxis1 = new Vector3dClass();

                Zaxis1.setFrom(SystemCS1.ZAxis);
                VerticalAxis.Create(0.0, 0.0, 1.0);

                AngleBetweenZAxises = Zaxis1.GetAngleWithReference(VerticalAxis, SystemCS1.XAxis);
                AngleBetweenZAxises = Math.Abs(AngleBetweenZAxises);

                if (AngleBetweenZAxises > Math.PI)
                {
                    AngleBetweenZAxises = (2 * Math.PI - AngleBetweenZAxises);
                }

                AngleBetweenZAxises = AngleBetweenZAxises * 180 / Math.PI;

                RoofSlope1 = Math.Round(AngleBetweenZAxises, 2);                
                // Same calculation for the Purlin2 side using SystemCS2.
                Zaxis1.setFrom(SystemCS2.ZAxis);
                VerticalAxis.Create(0.0, 0.0, 1.0);

                AngleBetweenZAxises = Zaxis1.GetAngleWithReference(VerticalAxis, SystemCS2.XAxis);
                AngleBetweenZAxises = Math.Abs(AngleBetweenZAxises);

                if (AngleBetweenZAxises > Math.PI)
                {
                    AngleBetweenZAxises = (2 * Math.PI - AngleBetweenZAxises);
                }

                AngleBetweenZAxises = AngleBetweenZAxises * 180 / Math.PI;

                RoofSlope2 = Math.Round(AngleBetweenZAxises, 2);

                // string.Compare with false is case-sensitive, so for example midspan matches no
                // branch and leaves the setting outs as they are.
                string apexType = ApexSystemType;

                // Set Settingouts for predefined apex systems
                if (string.Compare(apexType, ("Standard"), false) == 0) // Standard
                {
                    // Standard keeps the user's first three distances and gives the remainder to
                    // SettingOut4.
                    SettingOut4 = m_RoofWidth - SettingOut1 - SettingOut2 - SettingOut3;
                }
                else if (string.Compare(apexType, ("MidSpan"), false) == 0) // MidSpan
                {
                    // MidSpan splits the width in two: 6000 gives 3000, 3000, 0 and 0.
                    SettingOut1 = m_RoofWidth / 2;
                    SettingOut2 = m_RoofWidth / 2;
                    SettingOut3 = 0;
                    SettingOut4 = 0;
                }
                else if (string.Compare(apexType, ("ThirdSpan"), false) == 0) // ThirdSpan
                {
                    // ThirdSpan: 6000 gives 2000, 2000, 2000 and 0.
                    SettingOut1 = m_RoofWidth / 3;
                    SettingOut2 = m_RoofWidth / 3;
                    SettingOut3 = m_RoofWidth / 3;
                    SettingOut4 = 0;
                }
                else if (string.Compare(apexType, ("QuarterSpan"), false) == 0) // QuarterSpan
                {
                    // QuarterSpan: 6000 gives 1500 for each of the four distances.
                    SettingOut1 = m_RoofWidth / 4;
                    SettingOut2 = m_RoofWidth / 4;
                    SettingOut3 = m_RoofWidth / 4;
                    SettingOut4 = m_RoofWidth / 4;
                }
                else if (string.Compare(apexType, ("UserDefined"), false) == 0)
                {
                    // UserDefined keeps the first three distances, whether typed or set by
                    // SortingExistingItems, and gives SettingOut4 the remainder of whatever
                    // m_RoofWidth holds; with struts that value was not recomputed by SetupSystem.
                    SettingOut4 = m_RoofWidth - SettingOut1 - SettingOut2 - SettingOut3;
                }
            }
            catch (COMException ex)
            {
                throw new CancelRuleException();
            }
            catch (Exception ex)
            {
                throw new CancelRuleException();
            }
        }

        /// <summary>
        /// Looks up Purlin1's section in the accessory table by section class, section name,
        /// manufacturer and column 11, and copies the matched row's dimensions into a new
        /// m_PurlinData.
        /// </summary>
        private void GetPurlinData()
        {
            OdbcTable _ICROdbcTable = new OdbcTableClass();

            //  Search Master Table for item
            _ICROdbcTable.SetCurrent("UK_SPT_CR_Accessories");

            // getSectionClass fills three ref strings; only the section class is used as a search
            // criterion.
            IProfType alpProfType = Purlin1.getProfType();

            //  Find the value of the first section parameter

            object tableKey;
            string sectionClass = "";
            string tableName;

            string tableSectionType = "";
            string tableSectionRef = "";

            alpProfType.getSectionClass(ref tableSectionType, ref tableSectionRef, ref sectionClass);
            tableName = Purlin1.getProfType().getSectionName();

            // Criterion columns 1, 2 and 3 take the section class, the section name and
            // ManufacturerName.
            _ICROdbcTable.AddSearchCriteria(1, sectionClass);
            _ICROdbcTable.AddSearchCriteria(2, tableName);
            _ICROdbcTable.AddSearchCriteria(3, ManufacturerName);

            // Search for cold rolled purlin section type
            _ICROdbcTable.AddSearchCriteria(11, 1);

            // Search returns the row key as an object; a negative key means no row matched, which
            // throws here and is turned into CancelRuleException by CreateObjects.
            tableKey = _ICROdbcTable.Search();

            if (Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(tableKey, 0, false)))
                throw new Exception(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin1.getProfType().getSectionName()));

            // Selects the found row so the GetAt calls below read its columns.
            _ICROdbcTable.SetCurrentKey(tableKey);
            // A fresh instance on each call, so values from an earlier lookup never remain.
            m_PurlinData = new ColdRolledMember();

            // Columns 4 to 8 give height, thickness, gauge line count and the two gauge line
            // values; column 13 is kept as the row's key object.
            m_PurlinData.Height = Conversions.ToDouble(_ICROdbcTable.GetAt(4));
            m_PurlinData.Thickness = Conversions.ToDouble(_ICROdbcTable.GetAt(5));
            m_PurlinData.GaugeLines = Conversions.ToInteger(_ICROdbcTable.GetAt(6));
            m_PurlinData.GaugeLine1 = Conversions.ToDouble(_ICROdbcTable.GetAt(7));
            m_PurlinData.GaugeLine2 = Conversions.ToDouble(_ICROdbcTable.GetAt(8));
            m_PurlinData.StandardKEY = _ICROdbcTable.GetAt(13);
        }

        /// <summary>
        /// Builds SystemCS1 on Purlin1, oriented so Y points toward Purlin2 and Z points up, then
        /// derives SystemCS2 on Purlin2 with X reversed. When no existing items were picked it also
        /// measures the roof width between the rafters and moves the SystemCS1 origin level with
        /// the nearer rafter.
        /// </summary>
        private void SetupSystem()
        {
            SystemCS1 = new CS3dClass();
            SystemCS2 = new CS3dClass();

            // Setup Helper Vectors

            CS3d HelperCS = new CS3dClass();
            Point3d HelperPos = new Point3dClass();
            Vector3d HelperVec = new Vector3dClass();


            // Setup SystemCS1

            // Get System from Purlin1 Start Point

            HelperCS.setFrom((CS3d)Purlin1.getSysCSStart());

            // Flips the Y axis of the working system when Purlin1's cross-section is mirrored; the
            // existing note below gives the reason.
            if (Purlin1.CrossSectionMirrored)
            {
                // Set CrossSection of first Purlin correct.

                // Purlin has the same orientation at the StartPoint and Midpoint. If User not inverts the PArt explicit its CrossSection
                // differs from what he see in the View Window.
                HelperVec.setFrom(HelperCS.YAxis);
                HelperVec.Multiply(-1);
                HelperCS.YAxis = HelperVec;
            }

            // Set Origin ( in case of no existing item at the end, the CS lays at the end of purlin2, an CS1 remains unchanged

            bool noExisting = false;

            // Rafters are only read from the input when there are no existing items, so every
            // rafter step below is guarded by noExisting.
            if (NumberOfExistingItems > 0)
            {
                noExisting = false;
            }
            else
                noExisting = true;


            Point3d rafter1XPosition = new Point3dClass();
            Point3d rafter2XPosition = new Point3dClass();

            if (noExisting)
            {
                // Both rafter low-end cross-section centres are brought into Purlin1's start
                // system, and the width is the absolute difference of their x values along the
                // purlin axis; x values of 200 and 6200 give 6000.
                rafter1XPosition = GeometryHelpers.CrossSectionCentre(Rafter1, eBeamEnd.kLowEnd);
                HelperPos.setFrom(rafter1XPosition);
                HelperPos.TransformBy(HelperCS.Matrix3d.Inverse);
                double rafter1XPositionNumber = HelperPos.x;
                rafter2XPosition = GeometryHelpers.CrossSectionCentre(Rafter2, eBeamEnd.kLowEnd);
                HelperPos.setFrom(rafter2XPosition);
                HelperPos.TransformBy(HelperCS.Matrix3d.Inverse);
                double rafter2XPositionNumber = HelperPos.x;
                m_RoofWidth = Math.Abs(rafter2XPositionNumber - rafter1XPositionNumber);
            }

            // Purlin2's start point in the working system shows which side of Purlin1 it lies on.
            HelperPos = (Point3d)Purlin2.StartPoint;
            HelperPos.TransformBy(HelperCS.Matrix3d.Inverse);

            // Cover the case that User selects Purlin1 in wrong order
            if (HelperPos.y < 0)
            {
                // A negative y means Purlin2 lies on the -Y side; turning by pi about Z makes +Y
                // point toward Purlin2 and also reverses X.
                HelperCS.RotateCSAroundZ(Math.PI);
            }

            if (HelperCS.ZAxis.z < 0)
            {
                // A downward Z is turned by pi about Y so it points up; this reverses X again but
                // keeps Y toward Purlin2.
                HelperCS.RotateCSAroundY(Math.PI);
            }

            SystemCS1.setFrom(HelperCS);

            // Purlin1's midpoint is measured in the now oriented system to choose which end
            // becomes the origin.
            HelperPos.setFrom((Point3d)Purlin1.getSysCSMid().Origin);
            HelperPos.TransformBy(SystemCS1.Matrix3d.Inverse);

            // Origin
            if (HelperPos.x < 0)
            {
                // A negative x means the midpoint lies on the -X side of the start after the
                // rotations, so the high-end cross-section centre is used; otherwise the low-end
                // one.
                HelperPos = (Point3d)(GeometryHelpers.CrossSectionCentre(Purlin1, eBeamEnd.kHighEnd));
            }
            else
            {
                HelperPos = (Point3d)(GeometryHelpers.CrossSectionCentre(Purlin1, eBeamEnd.kLowEnd));
            }

            SystemCS1.Origin = HelperPos;

            // Project to Plane, if there is a Restrant, because then the rafter stay at default position

            plane HelperPlane = new planeClass();

            // The nearer rafter point is first projected onto the plane through the origin normal
            // to Z, then the origin is projected onto the plane through that point normal to X.
            // The origin keeps its Y and Z but takes the rafter's X station.
            if (noExisting)
            {
                HelperPlane.CreateFromPointAndNormal(HelperPos, SystemCS1.ZAxis);

                HelperPos.setFrom(rafter1XPosition);
                HelperPos.TransformBy(SystemCS1.Matrix3d.Inverse);
                double rafter1XPositionNumber = HelperPos.x;
                HelperPos.setFrom(rafter2XPosition);
                HelperPos.TransformBy(SystemCS1.Matrix3d.Inverse);
                double rafter2XPositionNumber = HelperPos.x;

                // The rafter with the smaller x in SystemCS1 is chosen; x values of 5800 and -200
                // select the second rafter.
                if (rafter2XPositionNumber > rafter1XPositionNumber)
                {
                    HelperPos.setFrom(rafter1XPosition);
                }
                else
                    HelperPos.setFrom(rafter2XPosition);

                HelperPos.orthoProject(HelperPlane);
                HelperPlane.CreateFromPointAndNormal(HelperPos, SystemCS1.XAxis);
                HelperPos.setFrom(SystemCS1.Origin);
                HelperPos.orthoProject(HelperPlane);
                SystemCS1.Origin = HelperPos;
            }



            // Purlin2 is inside plane1 but maybe not longitudinally It is possible to push SystemCS1 along X too far. Maybe the ZERO POINT IS NOT ON TOP
            // OF THE PURLIN?
            Point3d OriginCopy = new Point3dClass();
            // A point 500 units along SystemCS1's +Y is cast back along -Y onto Purlin1's body,
            // and the hit point returned in OriginCopy becomes the origin, so the origin lies on
            // the purlin surface.
            HelperPos.Create(0.0, 500.0, 0.0);
            HelperPos.TransformBy(SystemCS1.Matrix3d);
            HelperVec.setFrom(SystemCS1.YAxis);
            HelperVec.Multiply(-1);
            GeometryHelpers.IntersectionOfAxisAndBody(HelperPos, HelperVec, Purlin1, ref OriginCopy, eBodyContext.kPosSystem, true, false);
            SystemCS1.Origin = OriginCopy;


            // Setup SystemCS2

            Vector3d Xaxis = new Vector3dClass();
            Vector3d Yaxis = new Vector3dClass();
            Vector3d Zaxis = new Vector3dClass();

            // Xaxis is from SystemCS1 inverted Xaxis
            Xaxis.setFrom(SystemCS1.XAxis);
            // SystemCS2's X is SystemCS1's X reversed, so both systems measure along the purlins
            // from the same station toward each other's side.
            Xaxis.Multiply(-1);

            // Zaxis is projected from Purlin2 YAxis
            Zaxis.setFrom(SystemCS1.ZAxis);
            // SystemCS1's Z is projected into the plane normal to Purlin2's start Y axis, flipped
            // when Purlin2 is mirrored, and normalised to give SystemCS2's Z.
            HelperVec.setFrom((Vector3d)Purlin2.getSysCSStart().YAxis);

            if (Purlin2.CrossSectionMirrored)
            {
                HelperVec.Multiply(-1);
            }

            HelperPos.setFrom(SystemCS1.Origin);
            HelperPlane.CreateFromPointAndNormal(HelperPos, HelperVec);
            Zaxis.Project(HelperPlane);
            Zaxis.Normalize();

            // Yaxis is calculated as cross product of Zaxis and Xaxis
            Yaxis = Zaxis.CrossProduct(Xaxis);
            // Y is computed as Z crossed with X and normalised, so SystemCS2's Y follows from the
            // two axes set above.
            Yaxis.Normalize();

            SystemCS2.XAxis = Xaxis;
            SystemCS2.YAxis = Yaxis;
            SystemCS2.ZAxis = Zaxis;

            // Origin is on Purlin2 at YZ plane of SystemCS1
            HelperPos = (Point3d)GeometryHelpers.CrossSectionCentre(Purlin2, eBeamEnd.kMiddle);
            // Purlin2's middle cross-section centre is projected onto the plane through
            // SystemCS1's origin normal to its X axis, putting both origins at the same X station.
            HelperPlane.CreateFromPointAndNormal(SystemCS1.Origin, SystemCS1.XAxis);
            HelperPos.orthoProject(HelperPlane);
            SystemCS2.Origin = HelperPos;
            // Same ray cast as for SystemCS1, from 500 units along SystemCS2's +Y back onto
            // Purlin2's body.
            HelperPos.Create(0.0, 500.0, 0.0);
            HelperPos.TransformBy(SystemCS2.Matrix3d);
            HelperVec.setFrom(SystemCS2.YAxis);
            HelperVec.Multiply(-1);
            GeometryHelpers.IntersectionOfAxisAndBody(HelperPos, HelperVec, Purlin2, ref OriginCopy, eBodyContext.kPosSystem, true, false);
            SystemCS2.Origin = OriginCopy;
        }

        /// <summary>
        /// Orders the struts by the absolute x of their midpoints in Purlin1's start system,
        /// replaces the caller's array with the sorted one, and turns the first three positions
        /// into setting outs. Positions 700, 2500 and 1500 sort to 700, 1500 and 2500 and give
        /// SettingOut1 = 700, SettingOut2 = 800 and SettingOut3 = 1000.
        /// </summary>
        private void SortingExistingItems(ref AstObjectsArr struts)
        {
            StraightBeam[] sortedStruts;
            int i;
            StraightBeam pExistingItem;
            double[] positions;
            int m;
            int j;
            StraightBeam dummyBeam;
            DSCGEOMCOMLib.Point3d upperItemCrossSectionCentre = new DSCGEOMCOMLib.Point3dClass();
            CS3d HelperCS1 = new CS3dClass();

            // the purlin, where the bolts are installed
            HelperCS1 = (CS3d)Purlin1.getSysCSStart();

            // Both arrays are sized to the strut count; Count is an object, hence the late-bound
            // subtraction.
            sortedStruts = new StraightBeam[Conversions.ToInteger(Operators.SubtractObject(struts.Count, 1)) + 1];
            positions = new double[Conversions.ToInteger(Operators.SubtractObject(struts.Count, 1)) + 1];
            i = 0;

            // Each position is paired with its strut at the same index, so later swaps must move
            // both arrays together.
            foreach (IAstObject existingObject in struts)
            {
                pExistingItem = (StraightBeam)existingObject;
                sortedStruts[i] = pExistingItem;
                upperItemCrossSectionCentre.setFrom((Point3d)pExistingItem.getSysCSMid().Origin);
                // The point is transformed into the purlin start system by the inverse matrix. Its x,
                // taken as an absolute value, is the distance used for both ordering and setting
                // out.
                upperItemCrossSectionCentre.TransformBy(HelperCS1.Matrix3d.Inverse);
                positions[i] = Math.Abs(upperItemCrossSectionCentre.x);
                i += 1;
            }

            // Every later position is compared with slot i, and a smaller one is swapped in,
            // leaving the smallest remaining value at i after each outer pass; m starts at i, so
            // the first comparison is with itself and does nothing.
            for (i = 0; i <= Conversions.ToInteger(Operators.SubtractObject(struts.Count, 1)); i++)
            {
                int loopTo = Conversions.ToInteger(Operators.SubtractObject(struts.Count, 1));
                for (m = i; m <= loopTo; m++)
                {
                    if (positions[i] > positions[m])
                    {
                        // Swaps the two doubles without a temporary, using sum and difference; the
                        // strut swap right after keeps the pairing intact.
                        positions[i] = positions[i] + positions[m];
                        positions[m] = positions[i] - positions[m];
                        positions[i] = positions[i] - positions[m];
                        dummyBeam = sortedStruts[i];
                        sortedStruts[i] = sortedStruts[m];
                        sortedStruts[m] = dummyBeam;
                    }
                }
            }

            // A new joint object array is assigned to the ref parameter, so the caller gets the
            // sorted order in a fresh array.
            struts = (AstObjectsArr)ThisJoint.CreateObjectsArray();

            var loopTo1 = sortedStruts.Length - 1;
            for (i = 0; i <= loopTo1; i++)
            {
                struts.Add((IAstObject)sortedStruts[i]);
            }

            // Only up to three gaps become setting outs; a fourth or later strut changes the order
            // but not the distances.
            if (positions.Length > 0)
            {
                SettingOut1 = positions[0];
            }

            if (positions.Length > 1)
            {
                SettingOut2 = positions[1] - positions[0];
            }

            if (positions.Length > 2)
            {
                SettingOut3 = positions[2] - positions[1];
            }

            // Marks the setting outs as user defined so CreateObjects keeps these distances and
            // only computes SettingOut4.
            ApexSystemType = "UserDefined";
        }
    }
}
