using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ControlLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;

namespace ControlLibrary
{
    /// <summary>
    /// Represents a custom user control in WPF derived from <see cref="System.Windows.Controls.UserControl"/>.
    /// </summary>
    public partial class BridetraUnitsControl : UserControl
    {
        private static readonly string UNITS_OF_DISTANCE = "UnitsOfDistance";
        private static readonly string UNITS_TYPE = "UnitsType";
        private static readonly string UNITS_PRECISION = "UnitsPrecision";
        private static readonly string KEY = "Key";
        private static readonly string RUN_NAME = "RunName";

        /// <summary>
        /// Shared by every instance, so the three tables are read from the database once per
        /// process and then reused.
        /// </summary>
        private static DataTable tableUnitsDistance = null;
        private static DataTable tableUnitsType = null;
        private static DataTable tableUnitsPrecision = null;

        // IDS-PROMPT: text used to show values that are not in the database.
        private string IDS_UNITS_UNUSED = "IDS_UNITS_UNUSED";

        private List<string> unitList = new List<string>();
        private bool enabled = true;
        private String selectedUnits = String.Empty;

        #region PROPERTIES

        /// <summary>
        /// Fires when the user has changed its value.
        /// </summary>
        public event EventHandler UnitsChanged;

        /// <summary>
        /// The currently selected units
        /// </summary>
        public String SelectedUnits
        {
            get { return selectedUnits; }
            set { SetUnits(value); }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BridetraUnitsControl()
        {
            InitializeComponent();
            FillUnitsCache();
        }

        /// <summary>
        /// Part of the language initialization.
        /// </summary>
        private void InitializePrompts()
        {
            IDS_UNITS_UNUSED = OleDbReader.ReadPrompt(IDS_UNITS_UNUSED, OleDbReader.PromptClass.BridetraAcadControls);
        }

        /// <summary>
        /// Fills chache tables with information about units.
        /// </summary>
        private void FillUnitsCache()
        {
            // Reloads all three tables if any one is missing, so they always come from the same
            // read.
            if (tableUnitsDistance == null || tableUnitsPrecision == null || tableUnitsType == null)
            {
                tableUnitsDistance = DotNetRoots.DatabaseAccess.AstorBase.Instance.ReadTable(UNITS_OF_DISTANCE);
                tableUnitsType = DotNetRoots.DatabaseAccess.AstorBase.Instance.ReadTable(UNITS_TYPE);
                tableUnitsPrecision = DotNetRoots.DatabaseAccess.AstorBase.Instance.ReadTable(UNITS_PRECISION);
            }
        }

        /// <summary>
        /// Called when value has changed, it fires units changed event to allow some user to read new value.
        /// </summary>
        /// <param name="value">The new value set to the contntrol.</param>
        private void SetUnits(String value)
        {
            selectedUnits = value;
            // Takes every run of digits in the value, e.g. "[2,1,4]" gives "2", "1" and "4" as
            // distance, type and precision keys.
            Regex regEx = new Regex("(?:[\\d])+");
            MatchCollection regExMatch = regEx.Matches(selectedUnits);

            // Needs at least three digit groups; with fewer, the indexer throws.
            String unitDistance = regExMatch[0].Value;
            String unitType = regExMatch[1].Value;
            String unitPrecision = regExMatch[2].Value;

            // unitList keeps the same distance, type, precision order that the popup reads back as
            // its selected values.
            unitList.Clear();
            unitList.Add(unitDistance);
            unitList.Add(unitType);
            unitList.Add(unitPrecision);

            BnUnits.Content = TranslateValueToUnits(unitDistance, unitType, unitPrecision);
        }

        /// <summary>
        /// The selected units are stored as key values, this function build the right information from database contents.
        /// </summary>
        private String TranslateValueToUnits(String unitDistance, String unitType, String unitPrecision)
        {
            String value = "[";

            // The key is put into the filter unquoted, so it is compared as a number against the
            // Key column.
            DataRow[] unitDistanceMatch = tableUnitsDistance.Select(KEY + " = " + unitDistance);
            DataRow[] unitTypeMatch = tableUnitsType.Select(KEY + " = " + unitType);
            DataRow[] unitPrecisionMatch = tableUnitsPrecision.Select(KEY + " = " + unitPrecision);

            // The text is built only when all three keys exist; otherwise the placeholder prompt
            // is shown and the popup opens with its boxes disabled.
            if (unitDistanceMatch.Length > 0 && unitTypeMatch.Length > 0 && unitPrecisionMatch.Length > 0)
            {
                enabled = true;
                value += unitDistanceMatch[0][RUN_NAME] + ", " + unitTypeMatch[0][RUN_NAME] + ", " + unitPrecisionMatch[0][RUN_NAME];
            }
            else
            {
                // This flag is handed to the popup as the initial state of its "use units"
                // checkbox.
                enabled = false;
                value += IDS_UNITS_UNUSED;
            }
            // Result looks like "[Meter, Decimal, 0.00]" or "[<unused prompt>]".
            value += "]";
            return value;
        }

        /// <summary>
        /// Called when the button action and acceptable.
        /// </summary>
        private void BnUnits_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the button closes the popup, whether by Accept or by Escape; only a
            // non-cancelled close applies the new value and raises UnitsChanged.
            if (popupUnitsWindow.IsCanceled)
                return;
            SetUnits(popupUnitsWindow.UnitValues);
            if (UnitsChanged != null)
                UnitsChanged(this, new EventArgs());
        }

        private void BnUnits_Checked(object sender, RoutedEventArgs e)
        {
            // Opening the popup passes it the cached tables and the current keys so it can show
            // the current selection.
            popupUnitsWindow.InitializeControl(tableUnitsDistance, tableUnitsType, tableUnitsPrecision, unitList, enabled);
        }
    }
}
