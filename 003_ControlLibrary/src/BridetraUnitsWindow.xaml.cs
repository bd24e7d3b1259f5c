using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ControlLibrary
{
    /// <summary>
    /// Represents a custom user control in WPF derived from <see cref="System.Windows.Controls.UserControl"/>.
    /// </summary>
    public partial class BridetraUnitsWindow : UserControl
    {
        /// <summary>
        /// Static, so all popups share the tables most recently passed to InitializeControl.
        /// </summary>
        private static DataTable tableUnitsDistance = null;
        private static DataTable tableUnitsType = null;
        private static DataTable tableUnitsPrecision = null;

        private static readonly string KEY = "Key";
        private static readonly string RUN_NAME = "RunName";
        private static readonly string BASIS_UNIT = "BasisUnit";
        private static readonly string BASIS_UNIT_KEY = "BasisUnitKey";
        private static readonly string UNITS_TYPE_KEY = "UnitsTypeKey";

        private List<string> selectedValues = new List<string>();
        private string IDS_USE_UNITS = "IDS_USE_UNITS";
        private string IDS_ACCEPT = "IDS_ACCEPT";
        private bool canceled = false;

        public bool IsCanceled
        {
            get { return canceled; }
        }

        public string UnitValues
        {
            // Produces "[d,t,p]", the format SetUnits in BridetraUnitsControl parses back into three
            // keys.
            get { return "[" + selectedValues[0] + "," + selectedValues[1] + "," + selectedValues[2] + "]"; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BridetraUnitsWindow()
        {
            InitializeComponent();
            InitializePrompts();
        }
        
        /// <summary>
        /// Init the control.
        /// </summary>
        /// <param name="distanceTable">The database table containing distances.</param>
        /// <param name="typeTable">The database table containing types.</param>
        /// <param name="precisionTable">The database tablr containing precisions.</param>
        /// <param name="values">Current units selected values.</param>
        /// <param name="enabled">Indicates if controls is enabled or not.</param>
        public void InitializeControl(DataTable distanceTable, DataTable typeTable, DataTable precisionTable, List<string> values, Boolean enabled)
        {
            tableUnitsDistance = distanceTable;
            tableUnitsType = typeTable;
            tableUnitsPrecision = precisionTable;
            // Reset on every open so a previous Escape does not cancel the next Accept.
            canceled = false;
            selectedValues.Clear();
            // Copied so edits in the popup do not change the caller's list until Accept.
            selectedValues.AddRange(values.ToArray());

            // Items are cleared and added again each time the popup opens.
            CbUnitDistance.Items.Clear();
            foreach (DataRow row in tableUnitsDistance.Rows)
                CbUnitDistance.Items.Add(row[RUN_NAME] as string);

            CkUseUnits.IsChecked = enabled;
            if (!enabled)
                CbUnitDistance.IsEnabled = CbUnitsPrecision.IsEnabled = CbUnitsType.IsEnabled = false;
            UpdateUI();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        private void Close()
        {
            Popup popup = this.Parent as Popup;
            if (popup.IsOpen)
                popup.IsOpen = false;
        }

        /// <summary>
        /// Me be sure the UI reflect the value.
        /// </summary>
        private void UpdateUI()
        {
            // A distance key not in the table falls back to the first entry.
            DataRow[] searchResult = tableUnitsDistance.Select(KEY + " = " + selectedValues[0]);
            if (searchResult.Length == 0)
                CbUnitDistance.SelectedIndex = 0;
            else
                CbUnitDistance.SelectedItem = searchResult[0][RUN_NAME];
            // Setting the distance selection first fires UnitDistanceChanged, which fills the type
            // list this line selects from.
            CbUnitsType.SelectedItem = tableUnitsType.Select(KEY + " = " + selectedValues[1])[0][RUN_NAME];
            // Unlike the distance, these two lookups require the key to exist; an empty result
            // throws.
            CbUnitsPrecision.SelectedItem = tableUnitsPrecision.Select(KEY + " = " + selectedValues[2])[0][RUN_NAME];
        }

        private void BridetraUnitsWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The flag is set before Close, because the owner reads IsCanceled when the
                // toggle unchecks, which happens inside Close.
                canceled = true;
                Close();
            }
        }

        private void UseUnitsChecked(object sender, RoutedEventArgs e)
        {
            CbUnitDistance.IsEnabled = CbUnitsPrecision.IsEnabled = CbUnitsType.IsEnabled = true;
        }

        private void UseUnitsUnchecked(object sender, RoutedEventArgs e)
        {
            CbUnitDistance.IsEnabled = CbUnitsPrecision.IsEnabled = CbUnitsType.IsEnabled = false;
        }

        private void UnitDistanceChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CbUnitDistance.SelectedItem == null)
                return;
            // What has been selected ?
            DataRow[] searchResult = tableUnitsDistance.Select(RUN_NAME + " = '" + CbUnitDistance.SelectedItem.ToString().Replace("'", "''") + "'");
            selectedValues[0] = searchResult[0][KEY].ToString();

            // Select matching types.
            CbUnitsType.Items.Clear();
            // Types are tied to a distance through the distance row's BasisUnit and the type row's
            // BasisUnitKey.
            DataRow[] searchTypeResult = tableUnitsType.Select(BASIS_UNIT_KEY + " = " + searchResult[0][BASIS_UNIT]);
            foreach (DataRow resultRow in searchTypeResult)
                CbUnitsType.Items.Add(resultRow[RUN_NAME].ToString());

            // Find the best matching item, we don't want 0 as some may not start with this value.
            DataRow[] correspondingWithPrecision = tableUnitsType.Select(KEY + " = " + selectedValues[1]);
            if (correspondingWithPrecision.Length == 0)
                CbUnitsType.SelectedIndex = 0;
            else
                if (!CbUnitsType.Items.Contains(correspondingWithPrecision[0][RUN_NAME]))
                    CbUnitsType.SelectedIndex = 0;
                else
                    CbUnitsType.SelectedItem = correspondingWithPrecision[0][RUN_NAME];
        }

        private void UnitTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the list fires this handler with no selection; the guard stops it there.
            if (CbUnitsType.Items.Count == 0)
                return;

            // What has been selected ?
            DataRow[] searchResult = tableUnitsType.Select(RUN_NAME + " = '" + CbUnitsType.SelectedItem.ToString().Replace("'", "''") + "'");
            selectedValues[1] = searchResult[0][KEY].ToString();

            // Select matching presision.
            CbUnitsPrecision.Items.Clear();
            // Unlike the other filters, this key is quoted, so the column is compared as text.
            DataRow[] searchPrecisionResult = tableUnitsPrecision.Select(UNITS_TYPE_KEY + " = '" + selectedValues[1] + "'");
            foreach (DataRow resultRow in searchPrecisionResult)
                CbUnitsPrecision.Items.Add(resultRow[RUN_NAME].ToString());

            // Find the best matching item, we don't want 0 as some may not start with this value.
            DataRow[] correspondingWithType = tableUnitsPrecision.Select(KEY + " = " + selectedValues[2]);
            if (correspondingWithType.Length == 0)
                CbUnitsPrecision.SelectedIndex = 0;
            else
                if (!CbUnitsPrecision.Items.Contains(correspondingWithType[0][RUN_NAME]))
                    CbUnitsPrecision.SelectedIndex = 0;
                else
                    CbUnitsPrecision.SelectedItem = correspondingWithType[0][RUN_NAME];
        }

        private void UnitPrecisionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same guard as for types: clearing the precision list raises a change with nothing
            // selected.
            if (CbUnitsPrecision.Items.Count == 0)
                return;
            String precisionName = CbUnitsPrecision.SelectedItem.ToString();
            if(precisionName.Contains("'"))
                precisionName = precisionName.Replace("'", "''");
            DataRow[] searchResult = tableUnitsPrecision.Select(RUN_NAME + " = '" + precisionName + "'");
            selectedValues[2] = searchResult[0][KEY].ToString(); 
        }

        private void AcceptClick(object sender, RoutedEventArgs e)
        {
            if (CkUseUnits.IsChecked == false)
                selectedValues[0] = selectedValues[1] = selectedValues[2] = "0";
            Close();
        }

        /// <summary>
        /// Part of the language initialization.
        /// </summary>
        private void InitializePrompts()
        {
            CkUseUnits.Content = OleDbReader.ReadPrompt(IDS_USE_UNITS, OleDbReader.PromptClass.BridetraAcadControls);
            BnAccept.Content = OleDbReader.ReadPrompt(IDS_ACCEPT, OleDbReader.PromptClass.BridetraApplications);
        }
    }
}
