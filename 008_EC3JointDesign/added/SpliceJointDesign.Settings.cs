/*
 * Fills the splice joint's design fields before a check or report. These include the design
 * system, the module options stored on the joint, the efforts per load case, and the materials of
 * both input beams and every cover plate. All plates first get the default plate material. Only
 * when bUsedForChecking is true are the joint's created plates scanned by role name to replace it.
 * The out flag tells the caller whether load case names should be shown.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>The splice joint's reading of its settings, load cases and materials (the one module whose
    /// setDefaultValues was missing), in the way the other modules read theirs.</summary>
    public partial class SpliceJointDesign
    {
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Stays true unless the efforts come from a single case whose name starts with
            // "SimpleMax".
            bShowLoadCaseName = true;

            m_DesignSystem = DesignSystem.Metric;
            // A ref argument must be initialised; Metric remains if the call does not overwrite
            // it.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each option is read from the joint's module data under its key, with the enum
            // default passed as an int, and the result is cast back to the enum.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                                            AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            m_Steel = (eSteel)Utils.getJointNSAModuleSpecificData(m_joint, this, "Exposed", (int)eSteel.Embedded);
            m_BoltsOption = (eBoltsOption)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.Normal);
            // The stored friction class is turned into a coefficient value.
            m_dFrictionCoefficient = Utils.getFrictionCoefficient((int)Utils.getJointNSAModuleSpecificData(m_joint, this, "FrictionClass", (int)eFrictionCoefficient.FC_A_ShotBlast));
            m_SlipResistant = (eSlipResistant)Utils.getJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.UltimateLimitState);
            // The hole tolerance comes from the bolt default settings (401), not from the joint.
            m_dfHoleTolerance = AstorSettings.Instance.GetDefaultDouble((int)AstorDB.BoltType.asBolt, "HoleTolerance");

            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors,
                                    out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            // A single "SimpleMax" case name is hidden from the report.
            if ((1 == m_sCaseName.Length) && (m_sCaseName[0].StartsWith("SimpleMax")))
                bShowLoadCaseName = false;

            // The first input object is the main beam and the second the secondary beam.
            m_MainBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_SecBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[1]).Material.ToString());

            // The cover plates take the default plate material unless the joint made a plate of that role.
            string sPlateMaterial = AstorSettings.Instance.GetDefaultString(300, "Material");
            // One Material instance is shared by all seven fields, and a later match replaces a
            // field's reference rather than changing that instance.
            m_RightTopFlangePlateMaterial = m_LeftTopFlangePlateMaterial = m_RightBottomFlangePlateMaterial = m_LeftBottomFlangePlateMaterial =
                m_TopInnerPlateMaterial = m_BottomInnerPlateMaterial = m_WebPlateMaterial = new Material(sPlateMaterial);
            if (!bUsedForChecking)
                return;
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                string role = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                // Objects that are not IEqualPartObject carry no material and are skipped.
                if (!(m_joint.CreatedObjects[i] is IEqualPartObject))
                    continue;
                Material material = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                // Roles are matched by prefix in this order. A flange plate role sets both the
                // left and the right field, a later object with the same prefix overrides an
                // earlier one, and unmatched roles are ignored.
                if (role.StartsWith("WebPlate")) m_WebPlateMaterial = material;
                else if (role.StartsWith("TopInnerPlate")) m_TopInnerPlateMaterial = material;
                else if (role.StartsWith("BottomInnerPlate")) m_BottomInnerPlateMaterial = material;
                else if (role.StartsWith("TopFlangePlate")) m_RightTopFlangePlateMaterial = m_LeftTopFlangePlateMaterial = material;
                else if (role.StartsWith("BottomFlangePlate")) m_RightBottomFlangePlateMaterial = m_LeftBottomFlangePlateMaterial = material;
            }
        }
    }
}
