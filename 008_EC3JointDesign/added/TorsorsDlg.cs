/*
 * Builds a hidden user control with a check box and a read-only grid. setJoint binds it to a
 * stress module and an input-object index, copies the joint's UseDetailedTorsors flag into the
 * check box, and fills the grid with the node's effort sets for that object. Toggling the check
 * box afterwards writes the flag back to the joint and enables or disables the grid. The M and V
 * columns are hidden when the joint takes no moments or no shear force, but they are still filled.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// The detailed torsors page: whether the check uses the detailed efforts of the analysis at the joint's node
    /// (written back to the joint as UseDetailedTorsors), and the efforts found there for the connected beam
    /// (for the bracing joints the indexed brace, for the double-sided clip angle the selected secondary beam).
    /// </summary>
    public class TorsorsDlg : UserControl
    {
        private readonly bool m_bJointSupportsMoments;
        private readonly bool m_bJointSupportsShearForce;
        private readonly CheckBox m_useDetailed = new CheckBox();
        private readonly DataGridView m_efforts = new DataGridView();
        /// <summary>
        /// Stays null until setJoint, so the check box handler writes nothing to a joint before one
        /// is bound.
        /// </summary>
        private INodeStressAppModule m_module;
        /// <summary>
        /// A position in the joint's InputObjects; FillEfforts clamps it to the last one.
        /// </summary>
        private int m_nBeamIndex;

        /// <summary>
        /// Joints built with this overload show the shear column.
        /// </summary>
        public TorsorsDlg(bool bJointSupportsMoments) : this(bJointSupportsMoments, true) { }

        public TorsorsDlg(bool bJointSupportsMoments, bool bJointSupportsShearForce)
        {
            m_bJointSupportsMoments = bJointSupportsMoments;
            m_bJointSupportsShearForce = bJointSupportsShearForce;
            Visible = false;
            Width = 420; Height = 260;
            m_useDetailed.Text = Text(88137, "Use the detailed efforts of the analysis");
            m_useDetailed.Dock = DockStyle.Top;
            m_useDetailed.Name = "UseDetailedTorsors";
            // setJoint assigns Checked after m_module is set, so this handler may run then and
            // write back the same flag it just read.
            m_useDetailed.CheckedChanged += (s, e) =>
            {
                if (m_module != null) m_module.Joint.UseDetailedTorsors = m_useDetailed.Checked;
                m_efforts.Enabled = m_useDetailed.Checked;
            };
            m_efforts.Dock = DockStyle.Fill;
            m_efforts.ReadOnly = true;
            m_efforts.AllowUserToAddRows = false;
            m_efforts.RowHeadersVisible = false;
            m_efforts.Columns.Add("Case", Text(88138, "Load case"));
            m_efforts.Columns.Add("N", "N");
            m_efforts.Columns.Add("V", "V");
            m_efforts.Columns.Add("M", "M");
            m_efforts.Columns["M"].Visible = m_bJointSupportsMoments;
            m_efforts.Columns["V"].Visible = m_bJointSupportsShearForce;
            // The grid is added before the check box, which docks the check box first along the
            // top; the grid then fills what remains.
            Controls.Add(m_efforts);
            Controls.Add(m_useDetailed);
        }

        private static string Text(int id, string fallback)
        {
            string s = AstCrtlDb.Instance.readGUI_PRP(id);
            // ReadPrompt gives an empty string for a missing or unreadable prompt, so the English
            // fallback is shown instead.
            return string.IsNullOrEmpty(s) ? fallback : s;
        }

        public void setJoint(INodeStressAppModule module) { setJoint(module, 1); }

        public void setJoint(INodeStressAppModule module, SELECTED_BEAM beam)
        {
            // Only FirstSecondaryBeam maps to 1; any other value maps to 2.
            setJoint(module, beam == SELECTED_BEAM.FirstSecondaryBeam ? 1 : 2);
        }

        /// <summary>Binds the page to the module's joint, showing the efforts on the input object of the index.</summary>
        public void setJoint(INodeStressAppModule module, int nBeamIndex)
        {
            m_module = module;
            m_nBeamIndex = nBeamIndex;
            m_useDetailed.Checked = module.Joint.UseDetailedTorsors;
            m_efforts.Enabled = m_useDetailed.Checked;
            FillEfforts();
        }

        private void FillEfforts()
        {
            m_efforts.Rows.Clear();
            StressModuleJoint joint = m_module.Joint;
            // With no input objects the grid is left empty.
            if (joint.InputObjects.Count == 0) return;
            // A two-object joint asked for index 2 shows object 1.
            int index = Math.Min(m_nBeamIndex, joint.InputObjects.Count - 1);
            string ids = "", names = "";
            // A zero return leaves the grid empty.
            if (joint.GetNodeInputObjectIds((IAstObject)joint.InputObjects[index], ref ids, ref names) == 0) return;
            var units = new UnitsManager(joint.Units);
            long count = joint.GetNodeEffortSetsLengthAtId(ids);
            for (int i = 0; i < count; i++)
            {
                EffortSet set = joint.GetNodeEffortSetAtId(ids, i);
                // Each row shows the case, then Fx as N, Fz as V and My as M, formatted through
                // the joint's units.
                m_efforts.Rows.Add(set.LoadingCase, units.GetDisplayString(UnitType.kForce, set.Fx),
                    units.GetDisplayString(UnitType.kForce, set.Fz), units.GetDisplayString(UnitType.kMoment, set.My));
            }
        }
    }
}
