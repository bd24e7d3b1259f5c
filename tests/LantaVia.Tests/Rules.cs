/*
 * Gives each rule base what a concrete rule sets: a version, a defaults table, a manufacturer and
 * any base-specific counts or names. Each constructor calls SupplyProperties so the joint
 * properties exist before a test runs the rule. TestRoofAntiSag also adds its own members to the
 * joint in Query, and some classes expose the rule's protected frame or rail data for assertions.
 * TestPlainRule replaces SupplyProperties with a fixed set of properties.
 */
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace LantaVia.Tests
{
    // The library's callers: one small rule per base, as a concrete rule sets each base up.

    internal class TestRoofAntiSag : RoofAntiSagBase1
    {
        /// <summary>
        /// These members are kept for Query, which adds them to the joint instead of asking for
        /// picks.
        /// </summary>
        private readonly AstObjectsArr m_Rafters;
        private readonly List<IAstObject> m_Purlins;
        private readonly IAstObject m_HotRolledEaves;

        /// <summary>With a hot-rolled eaves beam, the rule allows one (LowerHotRolledEavesIsValid).</summary>
        public TestRoofAntiSag(AstObjectsArr rafters, List<IAstObject> purlins, IAstObject hotRolledEaves = null)
        {
            m_Rafters = rafters;
            m_Purlins = purlins;
            m_HotRolledEaves = hotRolledEaves;
            Version = 7;
            DefaultsTableName = "EX_RoofAntiSag_Defaults";
            ManufacturerName = "Northrail";
            LowerHotRolledEavesIsValid = hotRolledEaves != null;
            // SupplyProperties runs after the settings above are assigned.
            SupplyProperties();
        }

        public CS3d Frame => SystemCS;

        public override void Query(AstUI pAstUI)
        {
            // The base query runs first; the members are then added as rafters, the optional eaves
            // beam, then purlins, and each count is set to match.
            base.Query(pAstUI);
            AstObjectsArr input = ThisJoint.CreateObjectsArray();
            foreach (IAstObject o in m_Rafters) input.Add(o);
            if (m_HotRolledEaves != null) input.Add(m_HotRolledEaves);
            foreach (IAstObject o in m_Purlins) input.Add(o);
            NumberOfRafters = m_Rafters.Count;
            NumberOfEaveBeams = m_HotRolledEaves == null ? 0 : 1;
            NumberOfPurlins = m_Purlins.Count;
            // The array comes from ThisJoint and is assigned back to it as the joint's input.
            ThisJoint.InputObjects = input;
        }
    }

    internal class TestApexTie : RoofApexTieBase1
    {
        public TestApexTie()
        {
            Version = 10;
            DefaultsTableName = "EX_RoofApexTie_Defaults";
            ManufacturerName = "Northrail";
            // This is the strut section the rule accepts, the same one QueueApex uses for its
            // struts.
            m_RestrainedNames = new[] { "CHS 60.3x3.2" };
            SupplyProperties();
        }
    }

    internal class TestSideAntiSag : SideAntiSagBase2
    {
        public TestSideAntiSag(int rails)
        {
            Version = 2;
            DefaultsTableName = "EX_SideAntiSag_Defaults";
            ManufacturerName = "Northrail";
            // The number of rails the rule looks for among the joint's input objects; the tests
            // pass 4 and 3 to match their walls.
            m_NumberOfRails = rails;
            SupplyProperties();
        }
    }

    internal class TestVcr : VCRAtColumnBase1
    {
        public TestVcr(int left, int right)
        {
            Version = 1;
            DefaultsTableName = "EX_VCRAtColumn_Defaults";
            m_ManufacturerName = "Northrail";
            SupplyProperties();
            // Unlike the other test rules, the rail counts are assigned after SupplyProperties.
            NumberOfLeftRails = left;
            NumberOfRightRails = right;
        }

        public CS3d Frame => m_SystemCS;
        public ColdRolledMember Rail => m_RailData;
    }

    /// <summary>A rule with only the base's behaviour and a few properties of each kind the filer handles.</summary>
    internal class TestPlainRule : ASRuleBase
    {
        public TestPlainRule(int version, string defaultsTable = "EX_SideAntiSag_Defaults")
        {
            Version = version;
            DefaultsTableName = defaultsTable;
            SupplyProperties();
        }

        /// <summary>
        /// new hides the base member, so tests can read the status through TestPlainRule.
        /// </summary>
        public new RuleStatus Status => base.Status;

        protected override void SupplyProperties()
        {
            // Each Add takes a name, a default value, a persistency, a number, an optional
            // validation and two flags; SettingOut1 alone is kDontSave and carries a
            // GreaterThanZeroValidation.
            JointProperties.Add("SideRailSystemType", "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            JointProperties.Add("SettingOut1", 1000.0, ePersistency.kDontSave, 1, new GreaterThanZeroValidation(), true, false);
            JointProperties.Add("SettingOut2", 0.0, ePersistency.kSaveWithJoint, 2, null, true, true);
            JointProperties.Add("Mirrored", false, ePersistency.kSaveWithJoint, 1);
            JointProperties.Add("Anchor", new Point3dClass(100, 200, 300), ePersistency.kSaveWithJoint, 2);
            JointProperties.Add("Count", 3, ePersistency.kSaveWithJoint, 1);
        }
    }
}
