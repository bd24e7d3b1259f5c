/*
 * A modal dialog for editing a work plane's name, altitude and attachment method in the active
 * structure. The constructor reads the structure's level tree to collect names that are already
 * taken, builds the labels and link-method list, then loads the given values and sets which fields
 * can be edited. Change handlers copy the altitude and link choice into fields, and the caller
 * reads those through the public properties after a true dialog result. The name handler enables
 * OK only for a non-empty name not already in the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;

using GCSNetLib;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;
using System.Windows.Interop;

namespace Welvidex.ProjectExplorer
{
    public partial class FormWorkPlaneProperties : Window
    {
        #region Variables
        /// <summary>
        /// Name of the active structure, taken once when the dialog is built and used to query its
        /// level tree.
        /// </summary>
        private string CurrentBSOName;

        /// <summary>
        /// Last altitude read from the box; WorkPlaneAltitude returns this copy, not the control's
        /// value.
        /// </summary>
        private double CurrentAltitude;
        /// <summary>
        /// Changes only through ControlLinkMethodValue_Select, so it reflects the list selection
        /// the last time that ran.
        /// </summary>
        private LinkMethod CurrentLinkMethod;

        /// <summary>
        /// Names the OK button rejects; unlike the folder dialog, there is no exception for the
        /// work plane's starting name.
        /// </summary>
        private List<string> AllTreeItems = new List<string>();
        #endregion

        #region Constructor
        public FormWorkPlaneProperties(string name, double altitude, bool readOnly, bool readOnlyAltitude, LinkMethod linkMethod)
        {
            // Queried before InitializeComponent so AllTreeItems is filled before any name check
            // can run.
            CurrentBSOName = ProjectExplorerInquirer.GetActiveStructureName();
            AllTreeItems = ProjectExplorerInquirer.GetAllItems(CurrentBSOName, TreeViewType.kLevel);
            InitializeComponent();
            this.Icon = Utils.GetImageFromResource("AdvanceSteel", this);
            InitializeGUI();

            ImageLevelProperties.Source = Utils.GetImageFromResource("WorkPlanesPropertiesForm", this);
            ControlNameValue.Text = name;
            List<string> WorkPlaneNames = new List<string>();

            BuildingStructureTreeObjectData beginItem = ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel);
            ProjectExplorerInquirer.GetSubItems(beginItem, false, true, ref WorkPlaneNames);
            List<string> userNames = ProjectExplorerInquirer.GetUserWorkPlanesNames(ProjectExplorerInquirer.GetActiveStructureName());

            // Only names in the structure's user work plane list can be renamed; other names stay
            // read-only.
            if (!userNames.Contains(name))
            {
                ControlNameValue.IsEnabled = false;
            }
            
            // The altitude is assigned and read back before its handler is attached, so
            // CurrentAltitude starts from the value the box actually holds.
            ControlTopAltitudeValue.DoubleValue = altitude;
            CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            ControlTopAltitudeValue.TextChanged += new TextChangedEventHandler(ControlTopAltitudeValue_TextChanged);
            // The name handler is attached after the initial name is set, so OK keeps its starting
            // state until the user edits the name.
            ControlNameValue.TextChanged += new TextChangedEventHandler(ControlNameValue_TextChanged);

            if (readOnly)
            {
                ControlNameValue.IsEnabled = false;
                ControlTopAltitudeValue.IsEnabled = false;
            }
            // The two known methods map to list positions 0 and 1; any other value leaves -1,
            // which means no selection.
            int linkIdx = -1;
            switch (linkMethod)
            {
                case LinkMethod.kByWcsZAxis:
                    linkIdx = 0;
                    break;
                case LinkMethod.kByWcsXOYPlane:
                    linkIdx = 1;
                    break;
            }
            ControlLinkMethodValue.SelectedIndex = linkIdx;
            
            if (readOnly)
            {
                ControlLinkMethodValue.IsEnabled = false;
            }

            // Altitude can be locked on its own while name and link method remain editable.
            if (readOnlyAltitude)
            {
                ControlTopAltitudeValue.IsEnabled = false;
            }
        }
        #endregion

        #region Private methods

        private void InitializeGUI()
        {
            try
            {
                this.Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringWorkPlaneProperties, "Work plane properties"));

                ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");
                ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringWorkPlaneNameTooltip, "The name of work plane");

                ControlAltitudeText.Text = Utils.ReadPrompt(Strings.StringWorkPlaneAltitude, "Altitude");
                ControlAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringWorkPlaneAltitudeTooltip, "Work plane altitude");

                ControlLinkMethodText.Text = Utils.ReadPrompt(Strings.StringLinkMethod, "Attachment method");
                ControlLinkMethodText.ToolTip = Utils.ReadPrompt(Strings.StringLinkMethodTooltip, "The way in which the objects are attached to this working plane");
                List<string> linkMethods;
                // The order of these entries must match the indexes used in the constructor and in
                // ControlLinkMethodValue_Select.
                Utils.GetWorkingPlaneLinkMethods(out linkMethods);
                foreach (string name in linkMethods)
                {
                    ControlLinkMethodValue.Items.Add(name);
                }
                this.buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                this.buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                this.buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion

        #region Public interface

        public string WorkPlaneName
        {
            get
            {
                return ControlNameValue.Text.Trim();
            }
        }

        public double WorkPlaneAltitude
        {
            get
            {
                return CurrentAltitude;
            }
        }

        public LinkMethod WorkPlaneLinkMethod
        {
            get
            {
                return CurrentLinkMethod;
            }
        }
        #endregion

        #region Event handlers
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
                this.Close();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
                this.Close();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void buttonHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DotNetRoots.AstHelp.showHelp(null, "AstM11CommCreateProjectExplorer");
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// OK is enabled only when the trimmed name is non-empty and not in AllTreeItems; "  L1 "
        /// is checked as "L1".
        /// </summary>
        private void ControlNameValue_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                if (null != ControlNameValue)
                {
                    if (!string.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        string name = ControlNameValue.Text.Trim();
                        if (!string.IsNullOrEmpty(name) && !AllTreeItems.Contains(name))
                        {
                            buttonOK.IsEnabled = true;
                        }
                        else
                        {
                            buttonOK.IsEnabled = false;
                        }
                    }
                    else
                    {
                        buttonOK.IsEnabled = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Both the value event and the text event call the same update, so CurrentAltitude follows
        /// either kind of edit.
        /// </summary>
        private void ControlTopAltitudeValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ControlTopAltitudeValue_Changed();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void ControlTopAltitudeValue_Changed()
        {
            // Guards against an event that arrives before the altitude box exists.
            if (null == ControlTopAltitudeValue)
                return;
            CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
        }

        private void ControlTopAltitudeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlTopAltitudeValue_Changed();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The method is reset to kByWcsZAxis first, so no selection (-1) or any index other than 0
        /// or 1 returns with kByWcsZAxis. Index 1 gives kByWcsXOYPlane.
        /// </summary>
        private void ControlLinkMethodValue_Select()
        {
            int selectedLinkMethod = ControlLinkMethodValue.SelectedIndex;
            CurrentLinkMethod = LinkMethod.kByWcsZAxis;
            switch (selectedLinkMethod)
            {
                default:
                    return;
                case 0:
                    CurrentLinkMethod = LinkMethod.kByWcsZAxis;
                    break;
                case 1:
                    CurrentLinkMethod = LinkMethod.kByWcsXOYPlane;
                    break;
            }
        }


        private void ControlLinkMethodValue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                ControlLinkMethodValue_Select();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }
        #endregion
    }
}
