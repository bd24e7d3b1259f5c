/*
 * Reads a side-rail anti-sag joint's input members, checks them against a cold-rolled accessories
 * table, and works out the rail system's coordinate frame and bay span. CreateObjects splits the
 * joint's input objects into two supports, the side rails and an optional last eaves beam, then
 * calls SideRailsValidation. SideRailsValidation compares every member's section, thickness, axis
 * directions and plane position with the first rail, and calls SetupCS to build SystemCS and write
 * BaySpan. Only after that does CreateObjects derive the four setting-out distances from BaySpan
 * and the system type, then load eaves-beam brace data. Persistent values live in the joint
 * property list registered by SupplyProperties. Failed lookups and geometry mismatches in these
 * two methods end in a COMException with code 999999.
 */
using System;
using DSCODBCCOMLib;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LantaVia
{
    public class SideAntiSagBase2 : ASRuleBase
    {
        #region Local Variables

        protected double[] m_SettingOut = new double[4];
        protected long m_RailCount;
        protected long m_RowCount;
        protected int m_NumberOfRows;
        protected bool[,] m_IsDiagonalBrace;

        private AstObjectsArr m_ResultObjects;
        private string m_ManufacturerName;
        private ColdRolledMember m_RailData;
        private CS3d m_SystemCS;
        private StraightBeam m_Support1;
        private StraightBeam m_Support2;
        private AstObjectsArr m_SideRails;
        private AstObjectsArr m_RailSupports;
        private StraightBeam m_EavesBeam;
        private EavesBrace m_EavesBraceData;
        protected Bolt[,] m_StrutFixingBolts;
        private bool m_AllowSelectingMixedSections;
        private string m_ReferenceProfileHint;
        /// <summary>
        /// When greater than zero before CreateObjects runs, this count replaces the stored
        /// NumberOfRails property. It then decides how many input objects after the two supports
        /// are read as rails.
        /// </summary>
        public int m_NumberOfRails;
        /// <summary>
        /// Read only in CreateObjects, and only when m_NumberOfRails is above zero; there it can
        /// turn the stored eaves flag on but never off.
        /// </summary>
        private bool m_IsEavesBeam;

        #endregion

        #region Public Properties
        /// <summary>
        /// Passed to SideRailsValidation as ProfileHint; when not empty, rails whose table key
        /// starts with it supply RailData's gauge values.
        /// </summary>
        public string ReferenceProfileHint
        {
            get { return m_ReferenceProfileHint; }
            set { m_ReferenceProfileHint = value; }
        }
        /// <summary>
        /// When false, SideRailsValidation throws for any member whose section prefix differs from
        /// the first member's.
        /// </summary>
        public bool AllowSelectingMixedSections
        {
            get { return m_AllowSelectingMixedSections; }
            set { m_AllowSelectingMixedSections = value; }
        }
        public EavesBrace EavesBraceData
        {
            get { return m_EavesBraceData; }
            set { m_EavesBraceData = value; }
        }
        /// <summary>
        /// Set in CreateObjects to the last input object when IsEavesBeam is true;
        /// SideRailsValidation checks it whenever it is not null.
        /// </summary>
        public StraightBeam EavesBeam
        {
            get { return m_EavesBeam; }
            set { m_EavesBeam = value; }
        }
        /// <summary>
        /// Filled with Support1 then Support2 in CreateObjects, but SetupCS may rebuild it in
        /// reverse order, so index 0 is not always Support1 afterwards.
        /// </summary>
        public AstObjectsArr RailSupports
        {
            get { return m_RailSupports; }
            set { m_RailSupports = value; }
        }
        public AstObjectsArr SideRails
        {
            get { return m_SideRails; }
            set { m_SideRails = value; }
        }
        public StraightBeam Support1
        {
            get { return m_Support1; }
            set { m_Support1 = value; }
        }
        public StraightBeam Support2
        {
            get { return m_Support2; }
            set { m_Support2 = value; }
        }
        public AstObjectsArr ResultObjects
        {
            get { return m_ResultObjects; }
            set { m_ResultObjects = value; }
        }
        /// <summary>
        /// Built by SetupCS during SideRailsValidation, with X along the first rail and the origin
        /// moved onto a support.
        /// </summary>
        public CS3d SystemCS
        {
            get { return m_SystemCS; }
            set { m_SystemCS = value; }
        }
        public string ManufacturerName
        {
            get { return m_ManufacturerName; }
            set { m_ManufacturerName = value; }
        }
        public ColdRolledMember RailData
        {
            get { return m_RailData; }
            set { m_RailData = value; }
        }
        /// <summary>
        /// This and the following properties read and write the joint property list by key, so
        /// their values persist with the joint; getters convert the stored object with the VB
        /// Conversions helpers.
        /// </summary>
        public int NumberOfRows
        {
            get { return Conversions.ToInteger(this["NumberOfRows"].Value); }
            set {  this["NumberOfRows"].Value = value; }
        }
        /// <summary>
        /// Written by SetupCS as the distance between the two supports' projected centres, then
        /// read by CreateObjects to split the span.
        /// </summary>
        public double BaySpan
        {
            get { return Conversions.ToDouble(this["SideBaySpan"].Value); }
            set { this["SideBaySpan"].Value = value; }
        }
        public int NumberOfRails
        {
            get { return Conversions.ToInteger(this["NumberOfRails"].Value); }
            set { this["NumberOfRails"].Value = value; }
        }
        /// <summary>
        /// Stored as the integer 1 or 0; any stored value above zero reads as true.
        /// </summary>
        public bool IsEavesBeam
        {
            get
            {
                if (Operators.ConditionalCompareObjectGreater(this["IsEavesBeam"].Value, 0, false))
                    return true;
                else
                    return false;
            }
            set
            {
                if (value == true)
                    this["IsEavesBeam"].Value = 1;
                else
                    this["IsEavesBeam"].Value = 0;
            }
        }
        public string FirstColumnName
        {
            get { return Conversions.ToString(this["FirstRailSupport"].Value); }
            set { this["FirstRailSupport"].Value = value; }
        }
        public string SecondColumnName
        {
            get { return Conversions.ToString(this["SecondRailSupport"].Value); }
            set { this["SecondRailSupport"].Value = value; }
        }
        public string SideRailName
        {
            get { return Conversions.ToString(this["SideRail"].Value); }
            set { this["SideRail"].Value = value; }
        }
        public string TemplateType
        {
            get { return Conversions.ToString(this["Type"].Value); }
            set { this["Type"].Value = value; }
        }
        public string SideRailSystemType
        {
            get { return Conversions.ToString(this["SideRailSystemType"].Value); }
            set { this["SideRailSystemType"].Value = value; }
        }


        /// <summary>
        /// CreateObjects overwrites all four setting-outs for MidSpan, ThirdSpan and QuarterSpan,
        /// only the fourth for UserDefined, and leaves them as stored for Standard or any other
        /// text.
        /// </summary>
        public double SettingOut1
        {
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
        #endregion

        #region Protected Methods
        /// <summary>
        /// Registers every key the indexer-backed properties use, with its default, so their
        /// lookups find an entry. SettingOut1 starts at 1000 and the other setting-outs at zero.
        /// Both support names use primary template matching and the rail name secondary matching.
        /// </summary>
        protected override void SupplyProperties()
        {
            base.SupplyProperties();

            JointPropertyList o_JointPL;

            o_JointPL = this.JointProperties;

            o_JointPL.Add("SideRailSystemType", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            o_JointPL.Add("SettingOut1", 1000d, ePersistency.kSaveWithJoint, 1, null, true, true);
            o_JointPL.Add("SettingOut2", 0.0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            o_JointPL.Add("SettingOut3", 0.0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            o_JointPL.Add("SettingOut4", 0d, ePersistency.kSaveWithJoint, 1, null, false, false);

            o_JointPL.Add("FirstRailSupport", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            o_JointPL.Add("SecondRailSupport", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            o_JointPL.Add("SideRail", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kSecondaryMatch);
            o_JointPL.Add("Type", "", ePersistency.kSaveWithJoint);


            o_JointPL.Add("SideBaySpan", 0d, ePersistency.kSaveWithJoint);
            o_JointPL.Add("NumberOfRails", 0, ePersistency.kSaveWithJoint);
            o_JointPL.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint);
            o_JointPL.Add("NumberOfRows", 0, ePersistency.kSaveWithJoint);


        }
        #endregion

        #region Common To All Member Types
        /// <summary>
        /// Expects input objects in a fixed order: supports at indexes 0 and 1, NumberOfRails rails
        /// from index 2, and the eaves beam last when the eaves flag is set. For example, three
        /// rails plus an eaves beam means rails at indexes 2 to 4 and the eaves beam at index 5.
        /// </summary>
        public override void CreateObjects()
        {
            try
            {
                int I = 0;
                int K = 0;

                base.CreateObjects();

                // A rail count given before this call overrides the stored one. The stored eaves
                // flag is kept unless the local flag is set.
                if (m_NumberOfRails > 0)
                {
                    NumberOfRails = m_NumberOfRails;
                    IsEavesBeam = m_IsEavesBeam || IsEavesBeam;
                }


                // Fresh arrays are made on each call, so members from an earlier run never carry
                // over.
                ResultObjects = ThisJoint.CreateObjectsArray();
                SideRails = ThisJoint.CreateObjectsArray();
                RailSupports = ThisJoint.CreateObjectsArray();

                // Both supports are cast to StraightBeam; an input of another member type fails
                // the cast.
                Support1 = (StraightBeam)ThisJoint.InputObjects[0];
                Support2 = (StraightBeam)ThisJoint.InputObjects[1];
                RailSupports.Add(Support1);
                RailSupports.Add(Support2);

                // Rails start at index 2, hence the upper bound NumberOfRails + 1. A count of zero
                // reads no rails, yet SideRails[0] is read below, so at least one rail is needed.
                for (I = 2; I <= NumberOfRails + 1; I += 1)
                    SideRails.Add(ThisJoint.InputObjects[I]);

                if (IsEavesBeam == true)
                    EavesBeam = (StraightBeam)ThisJoint.InputObjects[Operators.SubtractObject(ThisJoint.InputObjects.Count, 1)];

                // Count - 1 + 1 equals the rail count, so the bolt array has three rows and one
                // column per rail; four rails give a 3 by 4 array.
                m_StrutFixingBolts = new Bolt[3, Conversions.ToInteger(Operators.SubtractObject(SideRails.Count, 1)) + 1];

                StraightBeam P_Rail;
                P_Rail = (StraightBeam)SideRails[0];
                // The profile keys of both supports and the first rail go into the properties
                // marked for template matching.
                FirstColumnName = Support1.getProfType().getKey();
                SecondColumnName = Support2.getProfType().getKey();
                SideRailName = P_Rail.getProfType().getKey();

                TemplateType = "Type";
                OdbcTable o_TableObj;
                o_TableObj = new OdbcTable();
                // Searches below match column 1 on section prefix, 2 on section name and 3 on
                // manufacturer. Columns 10 and 12 are matched against 1 for rails and eaves
                // members respectively.
                o_TableObj.SetCurrent("UK_SPT_CR_Accessories");

                // Must run before the switch, because its call to SetupCS computes and stores
                // BaySpan. It also checks the eaves beam assigned above, and throws on any
                // failure, so the code after it runs only with validated members.
                SideRailsValidation(SideRails, ref o_TableObj, 10, 12, AllowSelectingMixedSections, ReferenceProfileHint);

                // Example with BaySpan 6000: MidSpan gives 3000, 3000, 0, 0; ThirdSpan gives 2000
                // three times and 0; QuarterSpan gives 1500 four times. For UserDefined with 1500,
                // 2000 and 1000 stored, SettingOut4 becomes 6000 - 4500 = 1500; a negative
                // remainder is stored as it is.
                switch (SideRailSystemType)
                {
                    case "Standard":
                        break;
                    case "MidSpan":
                        SettingOut1 = BaySpan / 2d;
                        SettingOut2 = BaySpan / 2d;
                        SettingOut3 = 0.0d;
                        SettingOut4 = 0.0d;
                        break;
                    case "ThirdSpan":
                        SettingOut1 = BaySpan / 3d;
                        SettingOut2 = BaySpan / 3d;
                        SettingOut3 = BaySpan / 3d;
                        SettingOut4 = 0.0d;
                        break;
                    case "QuarterSpan":
                        SettingOut1 = BaySpan / 4d;
                        SettingOut2 = BaySpan / 4d;
                        SettingOut3 = BaySpan / 4d;
                        SettingOut4 = BaySpan / 4d;
                        break;
                    case "UserDefined":
                        SettingOut4 = BaySpan - SettingOut1 - SettingOut2 - SettingOut3;
                        break;
                }

                string ErrStr = new string(char.MinValue, 0);
                string eaveBeamSectionName = new string(char.MinValue, 0);
                string ProfilePrefix = new string(char.MinValue, 0);

                if (IsEavesBeam == true)
                {
                    m_EavesBraceData = new EavesBrace();
                    IProfType E_ProfileType = EavesBeam.getProfType();
                    string S_Name = new string(char.MinValue, 0);
                    string S_Code = new string(char.MinValue, 0);
                    // Only the third value returned by getSectionClass, the prefix, takes part in
                    // the search.
                    E_ProfileType.getSectionClass(ref S_Name, ref S_Code, ref ProfilePrefix);
                    eaveBeamSectionName = EavesBeam.getProfType().getSectionName();
                    o_TableObj.AddSearchCriteria(1, ProfilePrefix);
                    o_TableObj.AddSearchCriteria(2, eaveBeamSectionName);
                    o_TableObj.AddSearchCriteria(3, ManufacturerName);
                    // Column 12 must hold 1, so the eaves beam's section has to be flagged as an
                    // eaves member. A found row fills EavesBraceData from columns 4 to 9 and its
                    // key from column 13.
                    o_TableObj.AddSearchCriteria(12, 1);
                    object o_Key = o_TableObj.Search();
                    if (Operators.ConditionalCompareObjectLess(o_Key, 0, false))
                        ErrStr = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), EavesBeam.getProfType().getSectionName());
                    else
                    {
                        m_EavesBraceData.EavesBeamHeight = Conversions.ToDouble(o_TableObj.GetAt(4));
                        m_EavesBraceData.EavesBeamThickness = Conversions.ToDouble(o_TableObj.GetAt(5));
                        m_EavesBraceData.EavesBeamGaugeLines = Conversions.ToDouble(o_TableObj.GetAt(6));
                        m_EavesBraceData.EavesBeamGaugeLine1 = Conversions.ToDouble(o_TableObj.GetAt(7));
                        m_EavesBraceData.EavesBeamGaugeLine2 = Conversions.ToDouble(o_TableObj.GetAt(8));
                        m_EavesBraceData.EavesBeamGaugeLine3 = Conversions.ToDouble(o_TableObj.GetAt(9));
                        m_EavesBraceData.KEY = Conversions.ToString(o_TableObj.GetAt(13));
                    }
                }
                // The error is raised after the eaves branch, so a missing eaves section leaves
                // EavesBraceData created but unfilled when the exception leaves.
                if (ErrStr.Length > 0)
                    throw new System.Runtime.InteropServices.COMException(ErrStr, 999999);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Orders Members ascending by the z coordinate of each member's mid coordinate-system
        /// origin, taken in the frame of o_Matrix. It hands back a new array through the ref
        /// parameter.
        /// </summary>
        internal static void SortingRails(ref AstObjectsArr Members, string ManufacturerName, Joint ThisJoint)
        {
            StraightBeam[] ColumnsArray = new StraightBeam[Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1)) + 1];
            double[] dOverlapDistance = new double[Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1)) + 1];
            Matrix3d o_Matrix = new Matrix3dClass();
            // The loop stops at the first member that passes ColdRolledMemberValidation with
            // column 10 and the manufacturer, and takes o_Matrix from its mirrored mid system.
            foreach (StraightBeam P_Rail in Members)
            {
                if (RoofAntiSagBase1.ColdRolledMemberValidation(P_Rail, 10, ManufacturerName) == true)
                {
                    CS3d o_ClientCS = new CS3dClass();
                    o_ClientCS = (CS3d)P_Rail.getSysCSMid();
                    GeometryHelpers.SetMirrCS(P_Rail, ref o_ClientCS);
                    o_Matrix = o_ClientCS.Matrix3d;
                    break;
                }
            }
            CS3d SupporterSystemCS = new CS3dClass();
            // The transform used for sorting comes from this newly created coordinate system,
            // replacing the one chosen in the loop above.
            o_Matrix = SupporterSystemCS.Matrix3d;
            Point3d o_Point = new Point3dClass();
            for (int I = 0; I <= Conversions.ToInteger(Members.Count) - 1; I += 1)
            {
                o_Point = ((CS3d)((StraightBeam)Members[I]).getSysCSMid()).Origin;
                o_Point.TransformBy(o_Matrix.Inverse);
                dOverlapDistance[I] = o_Point.z;
                ColumnsArray[I] = (StraightBeam)Members[I];
            }
            // Exchange sort: every pair I < K is compared and swapped when the earlier key is
            // larger, which leaves the keys in ascending order.
            for (int I = 0; I <= Conversions.ToInteger(Members.Count) - 2; I += 1)
            {
                for (int K = I + 1; K <= Conversions.ToInteger(Members.Count) - 1; K += 1)
                {
                    if (dOverlapDistance[I] > dOverlapDistance[K])
                    {
                        dOverlapDistance[I] += dOverlapDistance[K];
                        dOverlapDistance[K] = dOverlapDistance[I] - dOverlapDistance[K];
                        dOverlapDistance[I] -= dOverlapDistance[K];
                        StraightBeam o_Temp = ColumnsArray[I];
                        ColumnsArray[I] = ColumnsArray[K];
                        ColumnsArray[K] = o_Temp;
                    }
                }
            }
            // Members is replaced rather than emptied, so the caller's variable ends up pointing
            // at the new sorted array.
            Members = ThisJoint.CreateObjectsArray();
            for (long I = 0L; I <= Information.UBound(ColumnsArray); I += 1L)
                Members.Add(ColumnsArray[I]);
        }
        /// <summary>
        /// Members[0] is the reference: its section sets the expected prefix and thickness, its
        /// axes the expected directions, and its table row fills RailData. Every member, the
        /// reference included, is then checked. A failed lookup or forbidden prefix throws at once,
        /// while thickness, axis and plane mismatches are collected, each message once, and thrown
        /// together at the end. SetupCS is fed from the SideRails property and RailSupports, so
        /// both must be set before this runs.
        /// </summary>
        protected virtual void SideRailsValidation(AstObjectsArr Members, ref OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
        {
            string ProfilePrefix = null, P_Code = null, ErrorLines = null;
            CS3d o_ClientCS;
            double MemberThickness;
            string P_Prefix;
            string RL_ErrStr = new string('\0', 0);
            string ErrStr = Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83566));
            int v_LN;
            bool PF_ThicknessRepeat;
            Point3d o_RefPoint;
            object o_Key;
            string RefSectionName;
            bool IsZAxisError, IsXAxisError;
            CS3d o_LocalCS;
            StraightBeam Support = (StraightBeam)Members[0];
            IProfType P_ProfileType = Support.getProfType();
            CS3d o_SupportCS;
            double RailThickness;
            plane o_NormalPlane;
            bool IsPointOffPlane;
            Point3d o_Point;
            Vector3d o_Vector;
            string S_KEY;
            Vector3d o_MirrorZAxis;
            string S_Name = new string('\0', 0);
            string S_ClassName = new string('\0', 0);
            P_ProfileType.getSectionClass(ref S_Name, ref S_ClassName, ref P_Code);
            RefSectionName = Support.getProfType().getSectionName();
            MembersTable.AddSearchCriteria(1, P_Code);
            MembersTable.AddSearchCriteria(2, RefSectionName);
            MembersTable.AddSearchCriteria(3, ManufacturerName);
            MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
            o_Key = MembersTable.Search();
            // A missing reference section skips all checks, and only this message is thrown by the
            // final throw, without the heading.
            if (Operators.ConditionalCompareObjectLess(o_Key, 0, false))
                RL_ErrStr = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), RefSectionName);
            else
            {
                // RailThickness takes column 4, the same column stored as RailData.Height. It sets
                // the plane offset and is compared with each member's column 4.
                RailThickness = Conversions.ToDouble(MembersTable.GetAt(4));
                MembersTable.SetCurrentKey(o_Key);
                RailData = new ColdRolledMember();
                RailData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
                RailData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
                RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                RailData.StandardKEY = MembersTable.GetAt(13);
                SystemCS = new CS3dClass();
                // Two or more rails span the frame between the first two; a single rail uses
                // SetupCS's single-rail branch.
                if (Operators.ConditionalCompareObjectGreater(SideRails.Count, 1, false))
                    SystemCS = SetupCS((StraightBeam)SideRails[0], (StraightBeam)SideRails[1], false);
                else
                    SystemCS = SetupCS((StraightBeam)SideRails[0], null, true);
                // o_SupportCS takes its origin from the reference member's end cross-section
                // centre and its axes from its mirrored start system; every member's axes are
                // compared with it.
                o_SupportCS = new CS3dClass();
                o_SupportCS.Origin = GeometryHelpers.CrossSectionCentre(Support, eBeamEnd.kEnd);
                o_LocalCS = new CS3dClass();
                o_LocalCS = (CS3d)Support.getSysCSStart();
                GeometryHelpers.SetMirrCS(Support, ref o_LocalCS);
                o_SupportCS.Matrix3d = o_LocalCS.Matrix3d;
                o_Point = new Point3dClass();
                o_Vector = new Vector3dClass();
                o_NormalPlane = new planeClass();
                // The reference plane passes through SystemCS's origin moved RailThickness along
                // SystemCS's Z axis, with that direction as normal; RailThickness 200 puts it 200
                // from the origin.
                o_Point.setFrom(SystemCS.Origin);
                o_Vector.setFrom(SystemCS.ZAxis);
                o_Vector.Normalize();
                o_Vector.Multiply(RailThickness);
                o_Point.Add(o_Vector);
                o_NormalPlane.CreateFromPointAndNormal(o_Point, o_Vector);
                o_ClientCS = new CS3dClass();
                PF_ThicknessRepeat = false;
                IsXAxisError = false;
                IsPointOffPlane = false;
                IsZAxisError = false;
                // v_LN is the 1-based position of the current member, appended to ErrorLines for
                // each failed check.
                v_LN = 1;
                o_RefPoint = new Point3dClass();
                foreach (StraightBeam Member in Members)
                {
                    IProfType R_ProfileType = Member.getProfType();
                    S_ClassName = new string('\0', 0);
                    S_Name = new string('\0', 0);
                    R_ProfileType.getSectionClass(ref S_ClassName, ref S_Name, ref ProfilePrefix);
                    P_Prefix = Member.getProfType().getSectionName();
                    MembersTable.AddSearchCriteria(1, ProfilePrefix);
                    MembersTable.AddSearchCriteria(2, P_Prefix);
                    MembersTable.AddSearchCriteria(3, ManufacturerName);
                    MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
                    o_Key = MembersTable.Search();
                    // A member whose section is missing, or not flagged in
                    // MemberExistColumnNumber, throws at once, dropping any messages collected so
                    // far.
                    if (Operators.ConditionalCompareObjectLess(o_Key, 0, false))
                    {
                        RL_ErrStr = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), P_Prefix);
                        throw new System.Runtime.InteropServices.COMException(RL_ErrStr, 999999);
                    }
                    MemberThickness = Conversions.ToDouble(MembersTable.GetAt(4));
                    // The first ProfileHint.Length characters of the member's key are compared
                    // with the hint. On a match, RailData's gauge data is replaced from this
                    // member's row, so the last matching member wins. A key shorter than the hint
                    // makes Substring throw.
                    if (!string.IsNullOrEmpty(ProfileHint))
                    {
                        S_KEY = Conversions.ToString(MembersTable.GetAt(13));
                        S_KEY = S_KEY.Substring(0, ProfileHint.Length);
                        if (Operators.CompareString(ProfileHint, S_KEY, false) == 0)
                        {
                            RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                            RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                            RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                            RailData.StandardKEY = MembersTable.GetAt(13);
                        }
                    }
                    // The prefix comparison is case-sensitive, and a mismatch is fatal unless
                    // mixing is allowed.
                    if (IsMixingProfiles == false && Operators.CompareString(P_Code, ProfilePrefix, false) != 0)
                    {
                        RL_ErrStr = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), P_Prefix);
                        throw new System.Runtime.InteropServices.COMException(RL_ErrStr, 999999);
                    }
                    // Doubles read from the table must be exactly equal. The message is added once
                    // per call, but every failing member's number is added.
                    if (RailThickness != MemberThickness)
                    {
                        if (PF_ThicknessRepeat == false)
                        {
                            PF_ThicknessRepeat = true;
                            RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83551));
                        }
                        ErrorLines = ErrorLines + v_LN + ",";
                    }
                    o_LocalCS = (CS3d)Member.getSysCSStart();
                    GeometryHelpers.SetMirrCS(Member, ref o_LocalCS);
                    o_ClientCS.Matrix3d = o_LocalCS.Matrix3d;
                    // X axes only need to be parallel; for Z, either the same or the reversed
                    // direction passes.
                    if (!o_SupportCS.XAxis.IsParallelWith(o_ClientCS.XAxis))
                    {
                        if (!IsXAxisError)
                        {
                            IsXAxisError = true;
                            RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83553));
                        }
                        ErrorLines = ErrorLines + v_LN + ",";
                    }
                    if (!o_SupportCS.ZAxis.IsCodirectionalWith(o_ClientCS.ZAxis))
                    {
                        o_MirrorZAxis = new Vector3dClass();
                        o_MirrorZAxis.setFrom(o_ClientCS.ZAxis);
                        o_MirrorZAxis.Multiply(-1.0d);
                        if (!o_SupportCS.ZAxis.IsCodirectionalWith(o_MirrorZAxis))
                        {
                            if (!IsZAxisError)
                            {
                                IsZAxisError = true;
                                RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83552));
                            }
                            ErrorLines = ErrorLines + v_LN + ",";
                        }
                    }
                    // The test point is the member's start cross-section centre moved half its
                    // column 4 value along SystemCS's Z axis; it must lie within 0.5 of the
                    // reference plane.
                    o_RefPoint = GeometryHelpers.CrossSectionCentre(Member, eBeamEnd.kStart);
                    o_Vector.setFrom(SystemCS.ZAxis);
                    o_Vector.Normalize();
                    o_Vector.Multiply(MemberThickness / 2.0d);
                    o_RefPoint.Add(o_Vector);
                    if (!IsPointOnPlane(o_RefPoint, o_NormalPlane))
                    {
                        if (IsPointOffPlane == false)
                        {
                            IsPointOffPlane = true;
                            RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83554));
                        }
                        ErrorLines = ErrorLines + v_LN + ",";
                    }
                    v_LN += 1;
                }
                // The eaves beam is looked up against the eaves flag column, and its plane test
                // uses its kSec_X_Pos reference axis point. v_LN is not advanced for it, so with
                // three rails it is reported as number 4.
                if (EavesBeam != null)
                {
                    StraightBeam Member = EavesBeam;
                    IProfType E_ProfileType = Member.getProfType();
                    S_ClassName = new string('\0', 0);
                    S_Name = new string('\0', 0);
                    E_ProfileType.getSectionClass(ref S_ClassName, ref S_Name, ref ProfilePrefix);
                    P_Prefix = Member.getProfType().getSectionName();
                    MembersTable.AddSearchCriteria(1, ProfilePrefix);
                    MembersTable.AddSearchCriteria(2, P_Prefix);
                    MembersTable.AddSearchCriteria(3, ManufacturerName);
                    MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);
                    o_Key = MembersTable.Search();
                    if (Operators.ConditionalCompareObjectLess(o_Key, 0, false))
                    {
                        RL_ErrStr = string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), P_Prefix);
                        throw new System.Runtime.InteropServices.COMException(RL_ErrStr, 999999);
                    }
                    o_LocalCS = (CS3d)Member.getSysCSStart();
                    GeometryHelpers.SetMirrCS(Member, ref o_LocalCS);
                    o_ClientCS.Matrix3d = o_LocalCS.Matrix3d;
                    if (!o_SupportCS.XAxis.IsParallelWith(o_ClientCS.XAxis))
                    {
                        if (!IsXAxisError)
                        {
                            IsXAxisError = true;
                            RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83553));
                        }
                        ErrorLines = ErrorLines + v_LN + ",";
                    }
                    {
                        // o_Point and o_Vector are reused as out values for getRefAxisWCS, which
                        // takes the AstSTEELAUTOMATIONLib interface types, and are cast back
                        // afterwards.
                        AstSTEELAUTOMATIONLib.IPoint3d o_AxisPoint = (AstSTEELAUTOMATIONLib.IPoint3d)o_Point;
                        AstSTEELAUTOMATIONLib.IVector3d o_AxisVector = (AstSTEELAUTOMATIONLib.IVector3d)o_Vector;
                        Member.getRefAxisWCS(eProfRefAxis.kSec_X_Pos, ref o_AxisPoint, ref o_AxisVector);
                        o_Vector = (Vector3d)o_AxisVector;
                        o_Point = (Point3d)o_AxisPoint;
                    }

                    if (!IsPointOnPlane(o_Point, o_NormalPlane))
                    {
                        if (IsPointOffPlane == false)
                        {
                            IsPointOffPlane = true;
                            RL_ErrStr = RL_ErrStr + "\r\n" + Conversions.ToString(GeneralHelpers.DatabaseUtilities.GetGUIString(83554));
                        }
                        ErrorLines = ErrorLines + v_LN + ",";
                    }
                }
                // No collected message means every check passed, and the method returns normally.
                if (RL_ErrStr.Length <= 0)
                    return;
                if (ErrorLines.Length > 0)
                    ErrorLines = ErrorLines.Substring(0, ErrorLines.Length - 1);
                // The heading text from resource 83566 is put before the collected messages.
                RL_ErrStr = ErrStr + RL_ErrStr;
            }
            throw new System.Runtime.InteropServices.COMException(RL_ErrStr, 999999);
        }
        /// <summary>
        /// Returns true when the point lies less than 0.5 from its orthogonal projection onto the
        /// plane: a gap of 0.3 returns true, while 0.5 returns false. The projection moves a
        /// separate point set from ReferencePoint.
        /// </summary>
        internal static bool IsPointOnPlane(Point3d ReferencePoint, plane SourcePlane)
        {
            bool IsPointOffPlane;
            float IsPointOnPlaneMin;
            plane o_Plane;
            Point3d o_managedPoint = new Point3dClass();
            o_managedPoint.setFrom(ReferencePoint);
            o_Plane = new planeClass();
            o_Plane = SourcePlane;
            o_managedPoint.orthoProject(o_Plane);
            IsPointOnPlaneMin = 0.5f;
            Vector3d o_Vector = new Vector3dClass();
            o_Vector = o_managedPoint.Subtract(ReferencePoint);
            if (o_Vector.Length < IsPointOnPlaneMin)
                IsPointOffPlane = true;
            else
                IsPointOffPlane = false;
            return IsPointOffPlane;
        }
        /// <summary>
        /// Builds the rail system frame: X along the first rail, Y from the first rail toward the
        /// second, Z their cross product. The origin is then moved onto a support and offset by
        /// half the first rail's kProfCommonBTF value. It also writes BaySpan and may reverse
        /// RailSupports, so it has effects beyond its return value.
        /// </summary>
        protected virtual CS3d SetupCS(StraightBeam FirstRail, StraightBeam SecondRail, bool IsEavesBeam = false)
        {
            CS3d o_ResultCS = new CS3dClass();
            Point3d o_SecondPoint;
            StraightBeam Support1, Support2;
            Point3d o_PointToThroughPlane = new Point3dClass();
            Point3d o_RefPoint2;
            Support1 = (StraightBeam)RailSupports[0];
            // With one support both references point at it, so the span computed below is zero.
            if (Operators.ConditionalCompareObjectGreater(RailSupports.Count, 1, false))
                Support2 = (StraightBeam)RailSupports[1];
            else
                Support2 = (StraightBeam)RailSupports[0];

            //Step 1: Orientate Z Axis
            Vector3d o_RailAxis, o_ZAxis, o_XAxis;
            Vector3d o_YAxis = new Vector3dClass();
            o_ZAxis = new Vector3dClass();
            o_RailAxis = new Vector3dClass();
            Axis o_Axis;
            plane o_Plane;
            Point3d o_RefPoint1 = new Point3dClass();
            Vector3d o_ClientVector = new Vector3dClass();
            Vector3d conj_ClientVector = new Vector3dClass();

            // The first support's start X axis gives the direction used to step from one rail to
            // the next.
            o_ClientVector.setFrom((Vector3d)Support1.getSysCSStart().XAxis);
            o_ClientVector.Normalize();

            Point3d o_RefPointLocal;
            o_RefPointLocal = new Point3dClass();
            o_SecondPoint = new Point3dClass();
            o_RefPointLocal = GeometryHelpers.CrossSectionCentre(FirstRail);
            o_Axis = new Axis(o_ClientVector, o_RefPointLocal);

            o_Plane = new planeClass();
            // Single-rail case: the first rail's centre is projected onto a plane normal to the
            // support axis through a point 999 above it in world Z. The second point therefore
            // lies along the support axis from the rail, exactly 999 above for a vertical support.
            if (IsEavesBeam == true)
            {
                o_SecondPoint.setFrom(o_RefPointLocal);
                o_RefPoint1.setFrom(o_RefPointLocal);
                conj_ClientVector.Create(0.0d, 0.0d, 999.0d);
                o_RefPoint1.Add(conj_ClientVector);
                o_Plane.CreateFromPointAndNormal(o_RefPoint1, o_ClientVector);
                o_SecondPoint.orthoProject(o_Plane);

            }
            else
                o_Axis.IntersectWithBeam(SecondRail, ref o_SecondPoint);
            // A line back through the second point is intersected with the first rail, giving the
            // origin on that rail and the direction between the rails.
            o_Axis = new Axis(o_ClientVector, o_SecondPoint);
            o_Axis.IntersectWithBeam(FirstRail, ref o_RefPointLocal);
            o_ZAxis = o_SecondPoint.Subtract(o_RefPointLocal);
            o_ZAxis.Normalize();

            //Step 2: Orientate XAXis
            o_RailAxis = (Vector3d)FirstRail.getSysCSStart().XAxis;
            o_RailAxis.Normalize();
            o_XAxis = o_RailAxis.CrossProduct(o_ZAxis);
            o_XAxis.Normalize();

            // The result's Y holds the between-rails direction and its Z holds the rail axis
            // crossed with it.
            o_ResultCS.XAxis = o_RailAxis;
            o_ResultCS.YAxis = o_ZAxis;
            o_ResultCS.ZAxis = o_XAxis;
            o_ResultCS.Origin = o_RefPointLocal;
            //Step 3: Orientate YAXIS
            o_RefPointLocal = new Point3dClass();
            o_RefPointLocal = GeometryHelpers.CrossSectionCentre(Support1);
            o_RefPoint1.setFrom(o_RefPointLocal);
            o_RefPoint1.TransformBy(o_ResultCS.Matrix3d.Inverse);

            // A half turn about Y puts Support1 on the non-positive Z side of the frame.
            if (o_RefPoint1.z > 0)
                o_ResultCS.RotateCSAroundY(Math.PI);
            Point3d RefP = new Point3dClass();
            RefP = GeometryHelpers.CrossSectionCentre(Support2);
            // Projecting both support centres onto the frame's Z plane and then its Y plane leaves
            // them on the X line through the origin, so only their x coordinates differ.
            o_Plane.CreateFromPointAndNormal(o_ResultCS.Origin, o_ResultCS.ZAxis);
            o_RefPointLocal.orthoProject(o_Plane);
            RefP.orthoProject(o_Plane);
            o_Plane.CreateFromPointAndNormal(o_ResultCS.Origin, o_ResultCS.YAxis);
            o_RefPointLocal.orthoProject(o_Plane);
            RefP.orthoProject(o_Plane);
            o_RefPoint1.setFrom(o_RefPointLocal);
            o_RefPoint1.TransformBy(o_ResultCS.Matrix3d.Inverse);
            o_RefPoint2 = new Point3dClass();
            o_RefPoint2.setFrom(RefP);
            o_RefPoint2.TransformBy(o_ResultCS.Matrix3d.Inverse);
            // The origin goes to whichever support lies on the negative X side, Support1 first.
            // When only Support2 does, RailSupports is rebuilt with Support2 first so index 0
            // matches the origin; if neither is negative, Support1 is used.
            if (o_RefPoint1.x < 0)
                o_ResultCS.Origin = o_RefPointLocal;
            else if (o_RefPoint2.x < 0)
            {
                o_ResultCS.Origin = RefP;
                RailSupports = ThisJoint.CreateObjectsArray();
                RailSupports.Add(Support2);
                RailSupports.Add(Support1);
            }
            else
                o_ResultCS.Origin = o_RefPointLocal;
            // The origin moves by -0.5 times kProfCommonBTF along Z, so a value of 60 shifts it 30
            // against Z.
            o_ClientVector.setFrom(o_ResultCS.ZAxis);
            o_ClientVector.Normalize();
            o_ClientVector.Multiply(FirstRail.getProfType().getGeometricalData(eProfCommonData.kProfCommonBTF) * -0.5d);
            o_PointToThroughPlane.setFrom(o_ResultCS.Origin);
            o_PointToThroughPlane.Add(o_ClientVector);
            o_ResultCS.Origin = o_PointToThroughPlane;
            // Supports whose projected centres are 6000 apart along the rail give a BaySpan of
            // 6000.
            BaySpan = RefP.DistanceTo(o_RefPointLocal);
            return o_ResultCS;
        }
        /// <summary>
        /// Looks up the rail's section by prefix, name and manufacturer only, with no flag column,
        /// in its own table object. It returns column 5 of the found row, or 0.0 when no row is
        /// found, rather than throwing.
        /// </summary>
        public static double GetRailThickness(StraightBeam rail, string sManufacturerName)
        {
            IProfType o_ProfileType = rail.getProfType();
            OdbcTable o_OdbcTable;
            string sSectionName;
            object o_Key;
            string S_Code = null;

            var argS_Name = new string(char.MinValue, 0);
            var argS_Name1 = new string(char.MinValue, 0);
            o_ProfileType.getSectionClass(ref argS_Name, ref argS_Name1, ref S_Code);
            sSectionName = rail.getProfType().getSectionName();
            o_OdbcTable = new OdbcTable();
            o_OdbcTable.SetCurrent("UK_SPT_CR_Accessories");
            o_OdbcTable.AddSearchCriteria(1, S_Code);
            o_OdbcTable.AddSearchCriteria(2, sSectionName);
            o_OdbcTable.AddSearchCriteria(3, sManufacturerName);
            o_Key = o_OdbcTable.Search();
            if (Operators.ConditionalCompareObjectLess(o_Key, 0, false))
            {
                return 0.0d;
            }
            else
            {
                o_OdbcTable.SetCurrentKey(o_Key);
                return Conversions.ToDouble(o_OdbcTable.GetAt(5));
            }
        }
        #endregion
    }
}
