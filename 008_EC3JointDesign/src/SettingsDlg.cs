/*
 * Builds a settings panel of drop-down lists for joint design and keeps each list in step with an
 * integer stored on the joint under a string key. The constructor fills the lists and hides the
 * rows that only some joints use. setJoint must be called before anything else. It stores the
 * module, shows and arranges rows by joint name, selects each list from its stored index (writing
 * a default when a read fails), and then takes a snapshot of all twelve values. From then on, each
 * SelectedIndexChanged handler writes its list's index straight back to the joint. A window
 * message that the code calls ESCAPE_MESSAGE writes the snapshot back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DotNetRoots.DrawLib;
using DotNetRoots.GeomLib2D;
using DotNetRoots.ProfilesAccess;
using DotNetRoots.Utilities;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    /// <summary>
    /// The panel starts hidden because the constructor sets Visible to false, and nothing in this
    /// class shows it again.
    /// </summary>
    public class SettingsDlg : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Keys under which each setting is stored in the joint's module-specific data. setJoint
        /// pairs these strings with combos by list position, the handlers write under them, and
        /// WndProc restores under them.
        /// </summary>
        public const string ReportFormat = "ReportFormat";
        public const string ConclusionReportFormat = "ConclusionReportFormat";
        public const string BoltThreadCondition = "BoltThreadCondition";
        public const string ConcreteClass = "ConcreteClass";
        public const string StandardEN = "StandardEN";
        public const string BoltsOption = "BoltsOption";
        public const string FrictionClass = "FrictionClass";
        public const string LoadDirection = "LoadDirection";
        public const string SlipResistant = "SlipResistant";
        public const string GroutLayerType = "GroutLayerType";
        public const string Exposed = "Exposed";
        public const string DisplayOptions = "DisplayOptions";

        /// <summary>
        /// The module whose joint holds the settings. It is assigned only in setJoint and
        /// dereferenced by every selection handler, so setJoint has to run before any selection
        /// change reaches a handler.
        /// </summary>
        private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;

        /// <summary>
        /// Snapshot of each stored value, taken at the end of setJoint. WndProc writes these back,
        /// so they must cover the same twelve keys as the handlers.
        /// </summary>
        private int m_nInitial_ReportFormat;
        private int m_nInitial_BoltThreadCondition;
        private int m_nInitial_ConclusionReportFormat;
        private int m_nInitial_ConcreteClass;
        private int m_nInitial_StandardEN;
        private int m_nInitial_BoltsOption;
        private int m_nInitial_FrictionClass;
        private int m_nInitial_LoadDir;
        private int m_nInitial_SlipResistant;
        private int m_nInitial_GroutLayer;
        private int m_nInitial_Exposed;
        private int m_nInitial_DisplayOptions;

        /// <summary>
        /// Runs InitializeComponent first, then replaces or fills the item lists that the stored
        /// indexes refer to. The joint-specific rows stay hidden until setJoint decides which ones
        /// apply.
        /// </summary>
        public SettingsDlg()
        {
            InitializeComponent();

            this.Visible = false;

            // Clears the two items that InitializeComponent loaded from resources, so the list
            // holds exactly the two texts looked up next.
            cbBoltThreadCond.Items.Clear();

            cbBoltThreadCond.Items.Add(AstCrtlDb.Instance.readUPS_PRP(41203));
            cbBoltThreadCond.Items.Add(AstCrtlDb.Instance.readUPS_PRP(41204));
            cbReportFormat.Items.Clear();
            // The stored ReportFormat value is the list index, so 0 means RTF and 1 means HTML;
            // reordering these lines changes the meaning of saved values.
            cbReportFormat.Items.Add("RTF");
            cbReportFormat.Items.Add("HTML");

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDDisplayOptions", ref cbTxtDisplayOptions);

            cbConcreteClass.Items.Clear();
            // The stored ConcreteClass value is an index from 0 to 8 into this array, so C12/15 is
            // 0 and C50/60 is 8. Inserting a class anywhere but the end shifts every saved value
            // after it.
            string[] strConcreteClass = new string[] { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" };
            for (int i = 0; i < strConcreteClass.Length; i++)
                cbConcreteClass.Items.Add(strConcreteClass[i]);

            // Hidden by default; only the base plate cases in setJoint make this row visible
            // again.
            lblConcreteClass.Visible = false;
            cbConcreteClass.Visible = false;

            cbStandard.Items.Clear();
            // cbStandard_SelectedIndexChanged treats index 0 (EN 10025) differently from any other
            // index when the joint is a splice joint.
            cbStandard.Items.Add("EN 10025");
            cbStandard.Items.Add("EN 10025-5");

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDFormatRaport", ref cbTxtReportFormat);

            // Each optional row is filled from its rule table now and then hidden; setJoint turns
            // on only the rows that match the joint name.
            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDBoltsOption", ref cbBoltsOption);
            cbBoltsOption.Visible = false;
            lbBoltsOption.Visible = false;

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDFrictionClass", ref cbFrictionClass);
            cbFrictionClass.Visible = false;
            lbFrictionClass.Visible = false;

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDLoadDirection", ref cbLoadDir);
            cbLoadDir.Visible = false;
            lblLoadDir.Visible = false;

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JSlipResistant", ref cbSlipResistant);
            cbSlipResistant.Visible = false;
            lbSlipResistant.Visible = false;

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDGroutLayer", ref cbGroutLayer);
            cbGroutLayer.Visible = false;
            lbGroutLayer.Visible = false;

            AstorRules.Instance.fillComboWithItemsFromTable("RULE_JDExposedOption", ref cbExposed);
            cbExposed.Visible = false;
            lbExposed.Visible = false;
        }

        /// <summary>
        /// Binds the panel to a joint in four steps: layout by joint name, selection from stored
        /// data, caption text, and the undo snapshot. The snapshot has to come last so that it
        /// includes any defaults written during selection.
        /// </summary>
        public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule  pVal)
        {
            m_pCurSMRule = pVal;

                // The name is lowered before matching, so matching ignores case. A name that is
                // not listed falls to default and shows only the always-visible rows (thread
                // condition, standard and the report group).
                switch (m_pCurSMRule.Joint.JointName.ToLower())  
            {
                case "doublesideclipangle":
                    lbBoltsOption.Visible = true;
                    cbBoltsOption.Visible = true;
                    lbFrictionClass.Visible = true;
                    cbFrictionClass.Visible = true;
                    lbSlipResistant.Visible = true;
                    cbSlipResistant.Visible = true;
                    // The concrete class row stays hidden for this joint, so the bolts option row
                    // takes its vertical place. The moveControl calls must stay in this order
                    // because each moved control is the reference for the next call.
                    lbBoltsOption.Top = lblConcreteClass.Top;
                    cbBoltsOption.Top = cbConcreteClass.Top;
                    EC3Utils.moveControl(lbBoltsOption, ref lbFrictionClass);
                    EC3Utils.moveControl(cbBoltsOption, ref cbFrictionClass);
                    EC3Utils.moveControl(lbFrictionClass, ref lbSlipResistant);
                    EC3Utils.moveControl(cbFrictionClass, ref cbSlipResistant);
                    break;
                case "baseplatecut":
                    lblConcreteClass.Visible = true;
                    cbConcreteClass.Visible = true;
                    cbGroutLayer.Visible = true;
                    lbGroutLayer.Visible = true;
                    lbExposed.Visible = true;
                    cbExposed.Visible = true;
                    // Here the concrete class row is visible in its designer position and serves
                    // as the first reference. Grout layer follows it, then the exposed row follows
                    // grout.
                    EC3Utils.moveControl(cbConcreteClass, ref cbGroutLayer);
                    EC3Utils.moveControl(lblConcreteClass, ref lbGroutLayer);
                    EC3Utils.moveControl(lbGroutLayer, ref lbExposed);
                    EC3Utils.moveControl(cbGroutLayer, ref cbExposed);
                    break;
                case "baseplate":
                    lblConcreteClass.Visible = true;
                    cbConcreteClass.Visible = true;

                    cbLoadDir.Visible = true;
                    lblLoadDir.Visible = true;
                    cbGroutLayer.Visible = true;
                    lbGroutLayer.Visible = true;
                    lbExposed.Visible = true;
                    cbExposed.Visible = true;
                    // The bolts option row is hidden for this joint, so the load direction row
                    // takes its Top. The grout and exposed rows are then chained from it.
                    cbLoadDir.Top = cbBoltsOption.Top;
                    lblLoadDir.Top = lbBoltsOption.Top; ;
                    EC3Utils.moveControl(cbLoadDir, ref cbGroutLayer);
                    EC3Utils.moveControl(lblLoadDir, ref lbGroutLayer);
                    EC3Utils.moveControl(lbGroutLayer, ref lbExposed);
                    EC3Utils.moveControl(cbGroutLayer, ref cbExposed);
                    break;
                case "tubebaseplate":
                    lblConcreteClass.Visible = true;
                    cbConcreteClass.Visible = true;
                    cbLoadDir.Visible = true;
                    lblLoadDir.Visible = true;
                    cbGroutLayer.Visible = true;
                    lbGroutLayer.Visible = true;
                    // Same placement as the base plate case, but this joint has no exposed row, so
                    // the chain stops at grout layer.
                    cbLoadDir.Top = cbBoltsOption.Top;
                    lblLoadDir.Top = lbBoltsOption.Top; ;
                    EC3Utils.moveControl(cbLoadDir, ref cbGroutLayer);
                    EC3Utils.moveControl(lblLoadDir, ref lbGroutLayer);
                    break;
                case "cornerbaseplate":
                    lblConcreteClass.Visible = true;
                    cbConcreteClass.Visible = true;

                    cbLoadDir.Visible = true;
                    lblLoadDir.Visible = true;
                    // Replaces the rule-table items with two fixed entries. For this joint a
                    // stored LoadDirection of 0 selects Z and 1 selects Y.
                    cbLoadDir.Items.Clear();
                    cbLoadDir.Items.Add("Z");
                    cbLoadDir.Items.Add("Y");

                    // The load direction row is chained under the visible concrete class row
                    // instead of taking the bolts option slot.
                    EC3Utils.moveControl(lblConcreteClass, ref lblLoadDir);
                    EC3Utils.moveControl(cbConcreteClass, ref cbLoadDir);
                    break;
                case "hssbracingcomplex":
                    lbBoltsOption.Visible = true;
                    cbBoltsOption.Visible = true;
                    lbFrictionClass.Visible = true;
                    cbFrictionClass.Visible = true;
                    cbSlipResistant.Visible = true;
                    lbSlipResistant.Visible = true;
                    // Same layout as the double-sided clip angle case: bolts, then friction class,
                    // then slip resistant.
                    lbBoltsOption.Top = lblConcreteClass.Top;
                    cbBoltsOption.Top = cbConcreteClass.Top;
                    EC3Utils.moveControl(lbBoltsOption, ref lbFrictionClass);
                    EC3Utils.moveControl(cbBoltsOption, ref cbFrictionClass);
                    EC3Utils.moveControl(lbFrictionClass, ref lbSlipResistant);
                    EC3Utils.moveControl(cbFrictionClass, ref cbSlipResistant);
                    break;
                case "splicejoint":
                    lbBoltsOption.Visible = true;
                    cbBoltsOption.Visible = true;
                    lbExposed.Visible = true;
                    cbExposed.Visible = true;
                    lbSlipResistant.Visible = true;
                    cbSlipResistant.Visible = true;
                    lbFrictionClass.Visible = true;
                    cbFrictionClass.Visible = true;

                    // This joint uses a different row order from the other bolted cases: bolts,
                    // slip resistant, friction class, then exposed.
                    lbBoltsOption.Top = lblConcreteClass.Top;
                    cbBoltsOption.Top = cbConcreteClass.Top;
                    EC3Utils.moveControl(lbBoltsOption, ref lbSlipResistant);
                    EC3Utils.moveControl(cbBoltsOption, ref cbSlipResistant);
                    EC3Utils.moveControl(lbSlipResistant, ref lbFrictionClass);
                    EC3Utils.moveControl(cbSlipResistant, ref cbFrictionClass);
                    EC3Utils.moveControl(lbFrictionClass, ref lbExposed);
                    EC3Utils.moveControl(cbFrictionClass, ref cbExposed);
                    break;
                default:
                    break;
            }

            
                // _cbObjects and _stReadKeys are parallel lists, and index i pairs a combo with
                // its key. A new setting must be added to both lists at the same position.
                List<ComboBox> _cbObjects = new List<ComboBox>();
            List<string> _stReadKeys = new List<string>();

            _cbObjects.Add(cbReportFormat);
            _cbObjects.Add(cbTxtReportFormat);
            _cbObjects.Add(cbBoltThreadCond);
            _cbObjects.Add(cbConcreteClass);
            _cbObjects.Add(cbStandard);
            _cbObjects.Add(cbBoltsOption);
            _cbObjects.Add(cbFrictionClass);
            _cbObjects.Add(cbLoadDir);
            _cbObjects.Add(cbSlipResistant);
            _cbObjects.Add(cbGroutLayer);
            _cbObjects.Add(cbExposed);
            _cbObjects.Add(cbTxtDisplayOptions);

            _stReadKeys.Add(ReportFormat);
            _stReadKeys.Add(ConclusionReportFormat);
            _stReadKeys.Add(BoltThreadCondition);
            _stReadKeys.Add(ConcreteClass);
            _stReadKeys.Add(StandardEN);
            _stReadKeys.Add(BoltsOption);
            _stReadKeys.Add(FrictionClass);
            _stReadKeys.Add(LoadDirection);
            _stReadKeys.Add(SlipResistant);
            _stReadKeys.Add(GroutLayerType);
            _stReadKeys.Add(Exposed);
            _stReadKeys.Add(DisplayOptions);

            // Only indexes 0, 1 and 11 get defaults from the program settings; every other slot
            // stays 0. These positions are hard-coded, so inserting a pair earlier in the lists
            // moves the wrong default into place.
            int[] arrInitalValue = new int[_cbObjects.Count];

            arrInitalValue[0] = AstorSettings.Instance.GetDefaultInt((int)AstorSettings.SettingsTypes.NSA, "JointDesignReportFormat");
            arrInitalValue[1] = AstorSettings.Instance.GetDefaultInt((int)AstorSettings.SettingsTypes.NSA, "JointDesignConclusionReportFormat");
            arrInitalValue[11] = AstorSettings.Instance.GetDefaultInt((int)AstorSettings.SettingsTypes.NSA, "JointDesignDisplayOptions");

            for (int i = 0; i < _cbObjects.Count; i++)
            {
                int nValue;

                nValue = -1;
                try
                {
                    // A failed read, for example on a joint that has never stored this key, is
                    // handled in the catch below.
                    nValue = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, _stReadKeys[i]);
                }
                catch (Exception)
                {
                    // Stores the default on the joint first and then uses it, so the later
                    // snapshot reads in this method find a value for the key.
                    m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, arrInitalValue[i], _stReadKeys[i]);
                    nValue = arrInitalValue[i];
                }

                // A value is applied only when it is a valid index. For example, a stored 1 on a
                // two-item list selects the second item. A stored 5 or -1 leaves the current
                // selection unchanged.
                if ((nValue > -1) && (_cbObjects[i].Items.Count > nValue))
                    _cbObjects[i].SelectedIndex = nValue;
            }

            // Captions come from the text lookup by number and overwrite any text applied from
            // resources.
            gbReport.Text = AstCrtlDb.Instance.readUPS_PRP(88148);
            lbReportFormat.Text = AstCrtlDb.Instance.readUPS_PRP(88150);
            lblBoltThreadCondition.Text = AstCrtlDb.Instance.readUPS_PRP(41172);
            lblTxtReportFormat.Text = AstCrtlDb.Instance.readUPS_PRP(96824);
            lblConcreteClass.Text = AstCrtlDb.Instance.readUPS_PRP(96723);
            lbStandard.Text = AstCrtlDb.Instance.readUPS_PRP(71332);
            lbBoltsOption.Text = AstCrtlDb.Instance.readUPS_PRP(81009);
            lbFrictionClass.Text = AstCrtlDb.Instance.readUPS_PRP(95224);
            lblLoadDir.Text = AstCrtlDb.Instance.readUPS_PRP(96829);
            lbSlipResistant.Text = AstCrtlDb.Instance.readUPS_PRP(96830);
            lbGroutLayer.Text = AstCrtlDb.Instance.readUPS_PRP(96831);
            lbDisplayOptions.Text = AstCrtlDb.Instance.readUPS_PRP(96832);

            // initial values
            m_nInitial_ReportFormat = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, ReportFormat);
            // These reads run after the loop, so any key whose read threw there has already had
            // its default written back.
            m_nInitial_BoltThreadCondition = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, BoltThreadCondition);
            m_nInitial_ConclusionReportFormat = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, ConclusionReportFormat);
            m_nInitial_ConcreteClass = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, ConcreteClass);
            m_nInitial_StandardEN = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, StandardEN);
            m_nInitial_BoltsOption = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, BoltsOption);
            m_nInitial_FrictionClass = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, FrictionClass);
            m_nInitial_LoadDir = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, LoadDirection);
            m_nInitial_SlipResistant = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, SlipResistant);
            m_nInitial_GroutLayer = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, GroutLayerType);
            m_nInitial_Exposed = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, Exposed);
            m_nInitial_DisplayOptions = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, DisplayOptions);

        }

        /// <summary>
        /// Each selection handler writes the combo's current index straight to the joint under its
        /// key. Changes take effect immediately, and only WndProc's snapshot restore undoes them.
        /// </summary>
        private void cbBoltThreadCond_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbBoltThreadCond.SelectedIndex, BoltThreadCondition);
        }

        private void cbReportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbReportFormat.SelectedIndex, ReportFormat);        
        }

        private void cbConcreteClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbConcreteClass.SelectedIndex, ConcreteClass);          
        }

        private void cbStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbStandard.SelectedIndex, StandardEN);
            // For a splice joint, the exposed list is usable only while the first standard (index
            // 0) is selected.
            if (m_pCurSMRule.Joint.JointName.ToLower() == "splicejoint")
            {
                if (cbStandard.SelectedIndex != 0)
                    cbExposed.Enabled = false;
                else
                    cbExposed.Enabled = true;
            }
        }

        private void cbTxtReportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbTxtReportFormat.SelectedIndex, ConclusionReportFormat);
        }

        private void cbBoltsOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbBoltsOption.SelectedIndex, BoltsOption);
            // Friction class and slip resistance can be edited only when bolts option index 1 is
            // selected; any other index, including -1, disables both lists.
            cbSlipResistant.Enabled = cbBoltsOption.SelectedIndex == 1 ? true : false;
            cbFrictionClass.Enabled = cbBoltsOption.SelectedIndex == 1 ? true : false;
        }

        private void cbFrictionClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbFrictionClass.SelectedIndex, FrictionClass);
        }

        private void cbLoadDir_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbLoadDir.SelectedIndex, LoadDirection);
        }

        private void cbSlipResistant_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbSlipResistant.SelectedIndex, SlipResistant);
        }

        private void cbGroutLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbGroutLayer.SelectedIndex, GroutLayerType);
        }

        /// <summary>
        /// Intercepts one custom message number to undo all edits made since setJoint. Every other
        /// message goes to the normal control handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int ESCAPE_MESSAGE = 0x0801;

            // Only the joint data is reset; the combo selections on screen keep whatever they
            // currently show.
            if (m.Msg == ESCAPE_MESSAGE)
            {
                // reset original value
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_ReportFormat, ReportFormat);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_BoltThreadCondition, BoltThreadCondition);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_ConclusionReportFormat, ConclusionReportFormat);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_ConcreteClass, ConcreteClass);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_StandardEN, StandardEN);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_BoltsOption, BoltsOption);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_FrictionClass, FrictionClass);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_LoadDir, LoadDirection);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_SlipResistant, SlipResistant);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_GroutLayer, GroutLayerType);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_Exposed, Exposed);
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, m_nInitial_DisplayOptions, DisplayOptions);
                // Returns without calling base.WndProc, so the base control never sees this
                // message.
                return;
            }

            base.WndProc(ref m);
        }

        private void cbExposed_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbExposed.SelectedIndex, Exposed);
        }

        private void cbTxtDisplayOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, cbTxtDisplayOptions.SelectedIndex, DisplayOptions);
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose. Child controls are released
        /// through the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies layout and default items from the resource file, and wires
        /// each combo's SelectedIndexChanged to its handler. The constructor then overrides several
        /// of these item lists.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDlg));
            this.cbBoltThreadCond = new System.Windows.Forms.ComboBox();
            this.lblBoltThreadCondition = new System.Windows.Forms.Label();
            this.gbReport = new System.Windows.Forms.GroupBox();
            this.lbDisplayOptions = new System.Windows.Forms.Label();
            this.cbTxtDisplayOptions = new System.Windows.Forms.ComboBox();
            this.lblTxtReportFormat = new System.Windows.Forms.Label();
            this.cbTxtReportFormat = new System.Windows.Forms.ComboBox();
            this.lbReportFormat = new System.Windows.Forms.Label();
            this.cbReportFormat = new System.Windows.Forms.ComboBox();
            this.cbConcreteClass = new System.Windows.Forms.ComboBox();
            this.lblConcreteClass = new System.Windows.Forms.Label();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.lbStandard = new System.Windows.Forms.Label();
            this.lbBoltsOption = new System.Windows.Forms.Label();
            this.cbBoltsOption = new System.Windows.Forms.ComboBox();
            this.lbFrictionClass = new System.Windows.Forms.Label();
            this.cbFrictionClass = new System.Windows.Forms.ComboBox();
            this.cbLoadDir = new System.Windows.Forms.ComboBox();
            this.lblLoadDir = new System.Windows.Forms.Label();
            this.lbSlipResistant = new System.Windows.Forms.Label();
            this.cbSlipResistant = new System.Windows.Forms.ComboBox();
            this.cbGroutLayer = new System.Windows.Forms.ComboBox();
            this.lbGroutLayer = new System.Windows.Forms.Label();
            this.cbExposed = new System.Windows.Forms.ComboBox();
            this.lbExposed = new System.Windows.Forms.Label();
            this.gbReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbBoltThreadCond
            // 
            this.cbBoltThreadCond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoltThreadCond.FormattingEnabled = true;
            this.cbBoltThreadCond.Items.AddRange(new Object[] {
            resources.GetString("cbBoltThreadCond.Items"),
            resources.GetString("cbBoltThreadCond.Items1")});
            resources.ApplyResources(this.cbBoltThreadCond, "cbBoltThreadCond");
            this.cbBoltThreadCond.Name = "cbBoltThreadCond";
            this.cbBoltThreadCond.SelectedIndexChanged += new System.EventHandler(this.cbBoltThreadCond_SelectedIndexChanged);
            // 
            // lblBoltThreadCondition
            // 
            resources.ApplyResources(this.lblBoltThreadCondition, "lblBoltThreadCondition");
            this.lblBoltThreadCondition.Name = "lblBoltThreadCondition";
            // 
            // gbReport
            // 
            this.gbReport.Controls.Add(this.lbDisplayOptions);
            this.gbReport.Controls.Add(this.cbTxtDisplayOptions);
            this.gbReport.Controls.Add(this.lblTxtReportFormat);
            this.gbReport.Controls.Add(this.cbTxtReportFormat);
            this.gbReport.Controls.Add(this.lbReportFormat);
            this.gbReport.Controls.Add(this.cbReportFormat);
            resources.ApplyResources(this.gbReport, "gbReport");
            this.gbReport.Name = "gbReport";
            this.gbReport.TabStop = false;
            // 
            // lbDisplayOptions
            // 
            resources.ApplyResources(this.lbDisplayOptions, "lbDisplayOptions");
            this.lbDisplayOptions.Name = "lbDisplayOptions";
            // 
            // cbTxtDisplayOptions
            // 
            this.cbTxtDisplayOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTxtDisplayOptions.DropDownWidth = 150;
            this.cbTxtDisplayOptions.FormattingEnabled = true;
            this.cbTxtDisplayOptions.Items.AddRange(new Object[] {
            resources.GetString("cbTxtDisplayOptions.Items"),
            resources.GetString("cbTxtDisplayOptions.Items1")});
            resources.ApplyResources(this.cbTxtDisplayOptions, "cbTxtDisplayOptions");
            this.cbTxtDisplayOptions.Name = "cbTxtDisplayOptions";
            this.cbTxtDisplayOptions.SelectedIndexChanged += new System.EventHandler(this.cbTxtDisplayOptions_SelectedIndexChanged);
            // 
            // lblTxtReportFormat
            // 
            resources.ApplyResources(this.lblTxtReportFormat, "lblTxtReportFormat");
            this.lblTxtReportFormat.Name = "lblTxtReportFormat";
            // 
            // cbTxtReportFormat
            // 
            this.cbTxtReportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTxtReportFormat.FormattingEnabled = true;
            this.cbTxtReportFormat.Items.AddRange(new Object[] {
            resources.GetString("cbTxtReportFormat.Items"),
            resources.GetString("cbTxtReportFormat.Items1")});
            resources.ApplyResources(this.cbTxtReportFormat, "cbTxtReportFormat");
            this.cbTxtReportFormat.Name = "cbTxtReportFormat";
            this.cbTxtReportFormat.SelectedIndexChanged += new System.EventHandler(this.cbTxtReportFormat_SelectedIndexChanged);
            // 
            // lbReportFormat
            // 
            resources.ApplyResources(this.lbReportFormat, "lbReportFormat");
            this.lbReportFormat.Name = "lbReportFormat";
            // 
            // cbReportFormat
            // 
            this.cbReportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReportFormat.FormattingEnabled = true;
            this.cbReportFormat.Items.AddRange(new Object[] {
            resources.GetString("cbReportFormat.Items"),
            resources.GetString("cbReportFormat.Items1")});
            resources.ApplyResources(this.cbReportFormat, "cbReportFormat");
            this.cbReportFormat.Name = "cbReportFormat";
            this.cbReportFormat.SelectedIndexChanged += new System.EventHandler(this.cbReportFormat_SelectedIndexChanged);
            // 
            // cbConcreteClass
            // 
            this.cbConcreteClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConcreteClass.FormattingEnabled = true;
            this.cbConcreteClass.Items.AddRange(new Object[] {
            resources.GetString("cbConcreteClass.Items"),
            resources.GetString("cbConcreteClass.Items1")});
            resources.ApplyResources(this.cbConcreteClass, "cbConcreteClass");
            this.cbConcreteClass.Name = "cbConcreteClass";
            this.cbConcreteClass.SelectedIndexChanged += new System.EventHandler(this.cbConcreteClass_SelectedIndexChanged);
            // 
            // lblConcreteClass
            // 
            resources.ApplyResources(this.lblConcreteClass, "lblConcreteClass");
            this.lblConcreteClass.Name = "lblConcreteClass";
            // 
            // cbStandard
            // 
            this.cbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStandard.FormattingEnabled = true;
            resources.ApplyResources(this.cbStandard, "cbStandard");
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.SelectedIndexChanged += new System.EventHandler(this.cbStandard_SelectedIndexChanged);
            // 
            // lbStandard
            // 
            resources.ApplyResources(this.lbStandard, "lbStandard");
            this.lbStandard.Name = "lbStandard";
            // 
            // lbBoltsOption
            // 
            resources.ApplyResources(this.lbBoltsOption, "lbBoltsOption");
            this.lbBoltsOption.Name = "lbBoltsOption";
            // 
            // cbBoltsOption
            // 
            this.cbBoltsOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoltsOption.FormattingEnabled = true;
            resources.ApplyResources(this.cbBoltsOption, "cbBoltsOption");
            this.cbBoltsOption.Name = "cbBoltsOption";
            this.cbBoltsOption.SelectedIndexChanged += new System.EventHandler(this.cbBoltsOption_SelectedIndexChanged);
            // 
            // lbFrictionClass
            // 
            resources.ApplyResources(this.lbFrictionClass, "lbFrictionClass");
            this.lbFrictionClass.Name = "lbFrictionClass";
            // 
            // cbFrictionClass
            // 
            this.cbFrictionClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrictionClass.FormattingEnabled = true;
            resources.ApplyResources(this.cbFrictionClass, "cbFrictionClass");
            this.cbFrictionClass.Name = "cbFrictionClass";
            this.cbFrictionClass.SelectedIndexChanged += new System.EventHandler(this.cbFrictionClass_SelectedIndexChanged);
            // 
            // cbLoadDir
            // 
            this.cbLoadDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoadDir.FormattingEnabled = true;
            resources.ApplyResources(this.cbLoadDir, "cbLoadDir");
            this.cbLoadDir.Name = "cbLoadDir";
            this.cbLoadDir.SelectedIndexChanged += new System.EventHandler(this.cbLoadDir_SelectedIndexChanged);
            // 
            // lblLoadDir
            // 
            resources.ApplyResources(this.lblLoadDir, "lblLoadDir");
            this.lblLoadDir.Name = "lblLoadDir";
            // 
            // lbSlipResistant
            // 
            resources.ApplyResources(this.lbSlipResistant, "lbSlipResistant");
            this.lbSlipResistant.Name = "lbSlipResistant";
            // 
            // cbSlipResistant
            // 
            this.cbSlipResistant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSlipResistant.FormattingEnabled = true;
            resources.ApplyResources(this.cbSlipResistant, "cbSlipResistant");
            this.cbSlipResistant.Name = "cbSlipResistant";
            this.cbSlipResistant.SelectedIndexChanged += new System.EventHandler(this.cbSlipResistant_SelectedIndexChanged);
            // 
            // cbGroutLayer
            // 
            this.cbGroutLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroutLayer.FormattingEnabled = true;
            resources.ApplyResources(this.cbGroutLayer, "cbGroutLayer");
            this.cbGroutLayer.Name = "cbGroutLayer";
            this.cbGroutLayer.SelectedIndexChanged += new System.EventHandler(this.cbGroutLayer_SelectedIndexChanged);
            // 
            // lbGroutLayer
            // 
            resources.ApplyResources(this.lbGroutLayer, "lbGroutLayer");
            this.lbGroutLayer.Name = "lbGroutLayer";
            // 
            // cbExposed
            // 
            this.cbExposed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExposed.FormattingEnabled = true;
            resources.ApplyResources(this.cbExposed, "cbExposed");
            this.cbExposed.Name = "cbExposed";
            this.cbExposed.SelectedIndexChanged += new System.EventHandler(this.cbExposed_SelectedIndexChanged);
            // 
            // lbExposed
            // 
            resources.ApplyResources(this.lbExposed, "lbExposed");
            this.lbExposed.Name = "lbExposed";
            // 
            // SettingsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lbExposed);
            this.Controls.Add(this.cbExposed);
            this.Controls.Add(this.cbGroutLayer);
            this.Controls.Add(this.lbGroutLayer);
            this.Controls.Add(this.cbSlipResistant);
            this.Controls.Add(this.lbSlipResistant);
            this.Controls.Add(this.lblLoadDir);
            this.Controls.Add(this.cbLoadDir);
            this.Controls.Add(this.lbFrictionClass);
            this.Controls.Add(this.cbFrictionClass);
            this.Controls.Add(this.lbBoltsOption);
            this.Controls.Add(this.cbBoltsOption);
            this.Controls.Add(this.lbStandard);
            this.Controls.Add(this.cbStandard);
            this.Controls.Add(this.lblConcreteClass);
            this.Controls.Add(this.cbConcreteClass);
            this.Controls.Add(this.gbReport);
            this.Controls.Add(this.lblBoltThreadCondition);
            this.Controls.Add(this.cbBoltThreadCond);
            this.Name = "SettingsDlg";
            this.gbReport.ResumeLayout(false);
            this.gbReport.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Stays null unless designer components are added, which is why Dispose checks it before
        /// use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cbBoltThreadCond;
        private System.Windows.Forms.Label lblBoltThreadCondition;
        private System.Windows.Forms.GroupBox gbReport;
        private System.Windows.Forms.Label lbReportFormat;
        private System.Windows.Forms.ComboBox cbReportFormat;
        private System.Windows.Forms.ComboBox cbConcreteClass;
        private System.Windows.Forms.Label lblConcreteClass;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.Label lbStandard;
        private System.Windows.Forms.Label lblTxtReportFormat;
        private System.Windows.Forms.ComboBox cbTxtReportFormat;
        private System.Windows.Forms.Label lbBoltsOption;
        private System.Windows.Forms.ComboBox cbBoltsOption;
        private System.Windows.Forms.Label lbFrictionClass;
        private System.Windows.Forms.ComboBox cbFrictionClass;
        private System.Windows.Forms.ComboBox cbLoadDir;
        private System.Windows.Forms.Label lblLoadDir;
        private System.Windows.Forms.Label lbSlipResistant;
        private System.Windows.Forms.ComboBox cbSlipResistant;
        private System.Windows.Forms.ComboBox cbGroutLayer;
        private System.Windows.Forms.Label lbGroutLayer;
        private System.Windows.Forms.ComboBox cbExposed;
        private System.Windows.Forms.Label lbExposed;
        private System.Windows.Forms.ComboBox cbTxtDisplayOptions;
        private System.Windows.Forms.Label lbDisplayOptions;
    }
}
