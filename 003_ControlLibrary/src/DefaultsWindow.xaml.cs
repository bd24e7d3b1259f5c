/*
 * Edits default values kept in the settings database, grouped into named profiles.
 * RefreshDatabases caches each profile's integer, double and text tables, plus the shared group,
 * subgroup, assignment and bitmap tables. RefreshDefaultsUI builds the group tree from those
 * caches, and selecting a subgroup fills the list view with one editor control per property.
 * Editor events find their row by control reference, then write the value to the profile table, to
 * the unsuffixed live table when that profile is current, and to the cache. Profile commands pass
 * arguments through tempThreadingData to a ProgressWindow worker, which queues UI updates on the
 * Dispatcher.
 */
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Units;
using ExternalResources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Unit = DotNetRoots.Units.Unit;
using Settings = ControlLibrary.Properties.Settings;
using ControlLibrary.Defaults;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for DefaultsWindow.xaml
    /// </summary>
    public partial class DefaultsWindow
    {
        #region Embedded Structures & Declarations

        /// <summary>
        /// Column names of the group-assignment table: each row links an assignment number to a
        /// group code and, when IsPreCastorDatabase is false, to a subgroup code.
        /// </summary>
        private readonly string DEFAULT_GROUPASSIGNMENT_KEYGROUPASSIGNMENT = "KeyGroupAssignment";
        private readonly string DEFAULT_GROUPASSIGNMENT_KODGROUP = "KodGroup";
        private readonly string DEFAULT_GROUPASSIGNMENT_CODESUBGROUP = "CodeSubGroup";
        /// <summary>
        /// Column names of the groups table; Hidden is compared with 0 in GetGroupFromId, so hidden
        /// groups resolve to an empty name.
        /// </summary>
        private readonly string DEFAULT_GROUPS_KEY = "KodGroup";
        private readonly string DEFAULT_GROUPS_GROUPNAME = "GroupName";
        private readonly string DEFAULT_GROUPS_HIDDEN = "Hidden";
        /// <summary>
        /// Column names of the subgroups table, which is consulted only when IsPreCastorDatabase is
        /// false.
        /// </summary>
        private readonly string DEFAULT_SUBGROUPS_KEY = "Key";
        private readonly string DEFAULT_SUBGROUPS_SUBGROUPNAME = "SubGroupName";
        /// <summary>
        /// Column names shared by the INT, DBL and STR tables of every profile. DEFAULT_ASSIGNMENT
        /// names the same column as DEFAULT_GROUPASSIGNMENT_KEYGROUPASSIGNMENT, and its number is
        /// matched against the assignment table.
        /// </summary>
        private readonly string DEFAULT_KEY = "Key";
        private readonly string DEFAULT_VALUE = "Value";
        private readonly string DEFAULT_SHORT = "Short";
        private readonly string DEFAULT_LONG = "Long";
        private readonly string DEFAULT_TAB = "Tab";
        /// <summary>
        /// The TypeValue column holds an integer cast to the TypeValue enum; UnitValueType holds
        /// the unit code read in TreeViewSubGroupSelected.
        /// </summary>
        private readonly string DEFAULT_TYPEVALUE = "TypeValue";
        private readonly string DEFAULT_UNITVALUE = "UnitValueType";
        private readonly string DEFAULT_ASSIGNMENT = "KeyGroupAssignment";
        /// <summary>
        /// Holds a key into the bitmaps table, whose ID column names an image resource used as the
        /// row's tooltip image.
        /// </summary>
        private readonly string DEFAULT_BITMAP = "GeneralBitmap";

        /// <summary>
        /// Columns read from the table named by a property's Tab value: RunName supplies the
        /// combo-box text and Key the value that is stored.
        /// </summary>
        private readonly string GENERAL_RUNNAME = "RunName";
        private readonly string GENERAL_KEY = "Key";

        /// <summary>
        /// Each member's ToString name is a base table name in the settings database. Profile
        /// tables append an underscore and the profile name, so Default_INT becomes
        /// Default_INT_Original for the reference copy.
        /// </summary>
        public enum DefaultDb
        {
            Default_INT,
            Default_DBL,
            Default_STR,
            Default_Groups,
            Default_SubGroups,
            Default_GroupAssignment,
            Default_Bitmaps
        }

        /// <summary>
        /// The TypeValue column's integer is cast straight to this enum, so member order is the
        /// stored code: 0 is InputBox, 1 BoolField, up to 9 for GridFromTable. Inserting or
        /// reordering members would remap existing rows.
        /// </summary>
        private enum TypeValue
        {
            InputBox,
            BoolField,
            TableLink,
            UnitSettings,
            Color,
            Linetype,
            Lineweight,
            Section,
            Grating,
            GridFromTable
        }

        /// <summary>
        /// Result of IsFilterEnabled; None shows every row.
        /// </summary>
        private enum Filter
        {
            None,
            ShortName,
            LongName,
            ShortAndLongName
        }

        /// <summary>
        /// One cache entry per profile, holding its three value tables. Because it is a struct,
        /// code that changes profileName must store the modified copy back into
        /// _defaultsDatabaseCache, as RenameProfile does.
        /// </summary>
        private struct ProfileData
        {
            public string profileName;
            public DataTable defaultInt;
            public DataTable defaultDbl;
            public DataTable defaultStr;
        }

        /// <summary>
        /// One row of the property list view. The control in controlContent is the identity that
        /// every change handler uses to find its row. Since this is a struct, an edit to a row is
        /// kept only when the copy is written back into PropertyListView.Items.
        /// </summary>
        private struct PropertyData
        {
            public string propertyKey;
            public object propertyValue;
            public DefaultDb propertyDb;
            public string propertyTable;
            public string propertyName;
            public string propertyTooltip;
            public BitmapImage propertyImage;
            public object controlContent;
            public Unit.eUnitType unitType;

            /// <summary>
            /// WPF binding and SortDescription read properties, not fields, so these read-only
            /// wrappers expose the fields to the list view; SortListViewAlphabetically sorts on
            /// Name.
            /// </summary>
            public string Name
            {
                get { return propertyName; }
            }

            public string Tooltip
            {
                get { return propertyTooltip; }
            }

            public BitmapImage TooltipImage
            {
                get { return propertyImage; }
            }

            public object Content
            {
                get { return controlContent; }
            }
        }

        #endregion

        /// <summary>
        /// Argument hand-off between a click handler and its ProgressWindow worker. The handler
        /// appends values in a fixed order, and the worker reads them by index and then clears the
        /// list. The positions used by each handler and worker pair must stay in step.
        /// </summary>
        private List<String> tempThreadingData = new List<string>();
        /// <summary>
        /// Profile caches filled by RefreshDatabases. Entries are found by a linear scan on
        /// profileName, and most lookups stop at the first match.
        /// </summary>
        private List<ProfileData> _defaultsDatabaseCache = new List<ProfileData>();
        /// <summary>
        /// Shared tables read without a profile suffix; _defaultsSubGroupsCache stays null when its
        /// read fails.
        /// </summary>
        private DataTable _defaultsAssignCache;
        private DataTable _defaultsGroupsCache;
        private DataTable _defaultsSubGroupsCache;
        private DataTable _defaultsBitmaps;

        /// <summary>
        /// A single error balloon reused for every invalid input; its Master is the control that
        /// last failed validation.
        /// </summary>
        private BridetraInfoBaloon _errorBaloon = new BridetraInfoBaloon(MessageBoxImage.Hand);
        /// <summary>
        /// Unit formats loaded from the registry by SetUnits, used to format and parse length,
        /// angle, weight and area values.
        /// </summary>
        private UnitsSet _units = new UnitsSet();
        /// <summary>
        /// Last constructed window, exposed through Instance; each new window replaces it.
        /// </summary>
        private static DefaultsWindow _instanceThis;
        /// <summary>
        /// Set by RefreshDatabases when the subgroups table can't be read. It switches subgroup
        /// lookups off and stores the current profile in a registry setting instead of the settings
        /// database.
        /// </summary>
        private bool IsPreCastorDatabase;

        public static DefaultsWindow Instance
        {
            get { return _instanceThis; }
        }

        #region Constructor & Initializer

        /// <summary>
        /// The constructor for the class.  Initializes the instance and hooks the parent's 'LocationChanged' event.
        /// </summary>
        public DefaultsWindow()
        {
            InitializeComponent();

            // Lets the error balloon follow the main window when it moves; see
            // MainWindow_LocationChanged.
            Application.Current.MainWindow.LocationChanged += new EventHandler(MainWindow_LocationChanged);
            _instanceThis = this;

            // Loads every cache and sets IsPreCastorDatabase before the controls are initialized.
            // InitializeComboProfiles reads that flag, and profile selection rebuilds the UI from
            // the caches.
            new ProgressWindow(new ProgressWorkerDelegate(RefreshDatabases), true);
            InitializeControls();
            // Prompts are loaded last; until then the IDS_ fields hold their lookup keys rather
            // than text.
            InitializePrompts();
        }

        /// <summary>
        /// Handles the initialization of the controls before the user interaction is possible.
        /// </summary>
        private void InitializeControls()
        {
            // Profile list setup is the only control initialization that needs the loaded data.
            InitializeComboProfiles();
        }

        /// <summary>
        /// Initializes the combobox with the profile names and set the current profile tooltip.
        /// </summary>
        private void InitializeComboProfiles()
        {
            // Profiles come from the settings database; the Contains check keeps a profile from
            // being listed twice.
            string [] profiles = AstorSettings.Instance.GetDefaultsProfiles();
            
            foreach (string item in profiles)
                if (!CbProfileList.Items.Contains(item))
                    CbProfileList.Items.Add(item);

            string currentProfile = String.Empty;

            // With the older layout there is no current-profile record, so the lookup is skipped
            // and the registry setting below is used.
            if (!IsPreCastorDatabase)
                currentProfile = AstorSettings.Instance.GetDefaultsCurrentProfile();


            if (String.IsNullOrEmpty(currentProfile))
            {
                // Interaction.GetSetting reads a value from the Visual Basic program-settings area
                // of the current user's registry and returns the empty default when it is missing;
                // SetProfile writes the same entry.
                string profile = Microsoft.VisualBasic.Interaction.GetSetting("Management Tools", "Position", "ActualProfile", String.Empty);
                CbProfileList.SelectedItem = profile;
            }
            else
            {
                CbProfileList.SelectedItem = currentProfile;
            }

            // When nothing matched, the label is set from a null selection, so it can't equal the
            // first profile chosen below, and SetProfileClick won't return early.
            TxtCurrentProfile.Text = CbProfileList.SelectedItem as string;
            // No stored profile matched the list: select the first listed profile and make it
            // current through the normal set-profile path.
            if (CbProfileList.SelectedItem == null)
            {
                string first = CbProfileList.Items[0] as string;
                if (!String.IsNullOrEmpty(first))
                    CbProfileList.SelectedIndex = 0;
                
                SetProfileClick(BnSetCurrentProfile, new RoutedEventArgs());
            }
        }

        #endregion

        #region Initialize GUI

        /// <summary>
        /// Adds one tree node per row of the groups table, including rows marked Hidden.
        /// </summary>
        private void GenerateDefaultsGroups()
        {
            foreach (DataRow group in _defaultsGroupsCache.Rows)
                MasterGroupControl.InsertGroup(group[DEFAULT_GROUPS_GROUPNAME] as string);
        }

        /// <summary>
        /// Adds every row of one value table to the tree, under each group and subgroup that its
        /// assignment number maps to. For example, an assignment number with two rows in the
        /// assignment table places the property under two groups. The table kind is passed along
        /// with the key, so TreeViewSubGroupSelected knows which table to search.
        /// </summary>
        private void GenerateDefaultsSubGroups(DataTable table, DefaultDb tableType, Filter filter)
        {
            // The text matters only when a filter mode is active; IsFilterEnabled already turns an
            // empty text into Filter.None.
            string filterString = String.Empty;
            if (filter != Filter.None)
                filterString = EditFilter.Text;

            foreach (DataRow row in table.Rows)
            {
                string name = row[DEFAULT_SHORT] as String;
                string longName = row[DEFAULT_LONG] as String;

                // IsDataFiltered returns true for rows to hide.
                if (IsDataFiltered(filter, filterString, name, longName))
                    continue;


                string propertyKey = row[DEFAULT_KEY] as string;
                // The unboxing cast needs the column to hold an Int32; a DBNull or another numeric
                // type throws InvalidCastException.
                int propertyAssignment = ((int)row[DEFAULT_ASSIGNMENT]);

                List<List<string>> propertyGroupSubGroupMap = new List<List<string>>();
                GetGroupsFromAssignment(propertyAssignment, ref propertyGroupSubGroupMap);

                for (int i = 0; i < propertyGroupSubGroupMap.Count; i++)
                {
                    List<string> map = propertyGroupSubGroupMap[i];
                    // Each map is a pair of group name and subgroup name, as built by
                    // GetGroupsFromAssignment; either may be empty.
                    string group = map[0];
                    string subGroup = map[1];

                    // Without a subgroup name, the node is named after the property's short name
                    // and placed directly under its group.
                    if (String.IsNullOrEmpty(subGroup))
                        MasterGroupControl.InsertSubGroup(name, group, propertyKey, tableType);
                    else
                        MasterGroupControl.InsertSubGroup(subGroup, group, propertyKey, tableType);
                }
            }
        }

        /// <summary>
        /// Builds the editor control for one property row from its stored type and value, and wires
        /// the control's change event to the matching save handler. Handlers later find the row by
        /// comparing controlContent with the sender, so the instance returned here must be the one
        /// stored in PropertyData. Returns null for a type without a case.
        /// </summary>
        private object GenerateListViewControls(TypeValue type, object valueOfProperty, string tableName, string key)
        {
            switch (type)
            {
                case TypeValue.BoolField:
                    // Convert.ToBoolean turns a stored 0 or 1 into false or true;
                    // PropertyBool_Click writes back 1 or 0.
                    CheckBox boolCheckBox = new CheckBox {IsChecked = Convert.ToBoolean(valueOfProperty)};
                    boolCheckBox.Click += new RoutedEventHandler(PropertyBool_Click);
                    return boolCheckBox;

                case TypeValue.Color:
                    BridetraAciColorControl colorCombobox = new BridetraAciColorControl {AciColor = Convert.ToInt32(valueOfProperty)};
                    colorCombobox.AciValueChanged += new EventHandler(PropertyColor_Changed);
                    return colorCombobox;

                case TypeValue.InputBox:
                    // TextChanged validates and saves on each edit; LostFocus reformats the text
                    // or restores it.
                    TextBox textBox = new TextBox {Text = Convert.ToString(valueOfProperty)};
                    textBox.TextChanged += new TextChangedEventHandler(PropertyInput_TextChanged);
                    textBox.LostFocus += new RoutedEventHandler(PropertyInput_LostFocus);
                    return textBox;

                // TableLink stores a Key but shows RunName text. The linked table is read, every
                // RunName becomes a combo item, and the stored key is translated to its RunName
                // for the initial selection. For example, a stored value 3 and a row with Key 3
                // and RunName "A" opens the combo on "A".
                case TypeValue.TableLink:
                    List<String> items = new List<string>();
                    DataTable table = GetDatabaseFromString(tableName);
                    if (table != null)
                    {
                        foreach (DataRow row in table.Rows)
                            items.Add(row[GENERAL_RUNNAME] as string);

                        // The key is quoted, so it is compared as text in the filter expression.
                        DataRow [] rows = table.Select(DEFAULT_KEY + " = '" + valueOfProperty + "'");
                        // If no row matches, the raw value stays; a non-string value then becomes
                        // null through the as cast, and nothing is selected.
                        if (rows != null && rows.Length > 0)
                        {
                            DataRow curRow = rows[0];
                            valueOfProperty = curRow[GENERAL_RUNNAME];
                        }
                    }

                    ComboBox valumeCombobox = new ComboBox
                    {
                        ItemsSource = items,
                        SelectedValue = valueOfProperty as string,
                        Foreground = FindResource("BrushHover") as Brush
                    };
                    valumeCombobox.SelectionChanged += new SelectionChangedEventHandler(PropertyCombo_SelectionChanged);
                    return valumeCombobox;

                case TypeValue.UnitSettings:
                    BridetraUnitsControl tableCombobox = new BridetraUnitsControl {SelectedUnits = Convert.ToString(valueOfProperty)};
                    tableCombobox.UnitsChanged += new EventHandler(UnitsControl_UnitsChanged);
                    return tableCombobox;

                case TypeValue.Linetype:
                    BridetraLinetypeControl linetypeCombobox = new BridetraLinetypeControl(Convert.ToString(valueOfProperty));
                    linetypeCombobox.linetypeValueChanged += new EventHandler(LinetypeControl_LinetypeValueChanged);
                    return linetypeCombobox;

                case TypeValue.Lineweight:
                    BridetraLineweightControl lineweightCombobox = new BridetraLineweightControl();
                    return lineweightCombobox;

                case TypeValue.Section:
                    // The section, grating and anchor-key controls take the stored value as a
                    // string and report edits through their own changed events.
                    DefaultsSectionControl sectionControl = new DefaultsSectionControl(Convert.ToString(valueOfProperty));
                    sectionControl.SectionStringChanged += new DefaultsSectionControl.PropertyChangedHandler(SectionInput_SectionStringChanged);
                    return sectionControl;

                case TypeValue.Grating:
                    string grating = Convert.ToString(valueOfProperty);
                    // The grating control receives the property key as well as its value.
                    DefaultsGratingsControl gratingControl = new DefaultsGratingsControl(key, grating);
                    gratingControl.GratingStringChanged += new DefaultsGratingsControl.PropertyChangedHandler(GratingInput_GratingStringChanged);
                    return gratingControl;

                case TypeValue.GridFromTable:
                    DefaultsAnchKeyControl anchKeyControl = new DefaultsAnchKeyControl(valueOfProperty.ToString());
                    anchKeyControl.AnchorsKeyChanged += new DefaultsAnchKeyControl.PropertyChangedHandler(AnchControl_AnchorsKeyChanged);
                    return anchKeyControl;

                default:
                    return null;
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Generates the database connectivity then refreshes the GUI with default values from the database.
        /// </summary>
        private void RefreshDefaultsUI()
        {
            // While the tree control is not yet available, nothing is rebuilt.
            if (MasterGroupControl == null)
                return;

            //clean the both databases for new data
            PropertyListView.Items.Clear();
            // Both the list and the tree are emptied so rows from the previous profile or filter
            // don't remain.
            MasterGroupControl.ResetControl();

            //get the current profile selected from the combo-box box
            String profile = CbProfileList.SelectedItem as string;

            //read out the sub groups from the current profile only
            GenerateDefaultsGroups();

            // Only the cache entry for the selected profile feeds the tree. When nothing is
            // selected the profile is null, no entry matches, and only the group nodes appear.
            foreach (ProfileData row in _defaultsDatabaseCache)
                if (row.profileName == profile)
                {
                    DataTable tableInt = row.defaultInt;
                    DataTable tableDbl = row.defaultDbl;
                    DataTable tableStr = row.defaultStr;
                    // The filter is read once and applied to all three tables.
                    Filter filter = IsFilterEnabled();

                    //Fill the the tree with sub groups found in the INT table based on assignment value
                    GenerateDefaultsSubGroups(tableInt, DefaultDb.Default_INT, filter);
                    //Fill the the tree with sub groups found in the DOUBLE table based on assignment value
                    GenerateDefaultsSubGroups(tableDbl, DefaultDb.Default_DBL, filter);
                    //Fill the the tree with sub groups found in the TEXT table based on assignment value
                    GenerateDefaultsSubGroups(tableStr, DefaultDb.Default_STR, filter);

                    //Get the current selected linetype from database and set the acad.lin browser
                    DataRow[] currentLinetype = tableStr.Select("Key = 'C40_LinetypeFilename'");
                    // Exactly one row for the linetype-file key is required; otherwise the
                    // linetype browser keeps whatever file it had.
                    if (currentLinetype.Length != 1)
                        break;

                    // Called on the type rather than on an instance, before
                    // GenerateListViewControls builds any linetype control for this profile.
                    BridetraLinetypeControl.SetProfileLinetype(currentLinetype[0][DEFAULT_VALUE] as string);
                    break;
                }

            // Sorting runs once, after every table has added its nodes.
            MasterGroupControl.SortTreeViewAlphabetically();
        }

        /// <summary>
        /// Maps the filter check box, text and mode combo to a Filter. An unchecked box or empty
        /// text gives None. Combo index 0, 1 or 2 gives ShortName, LongName or ShortAndLongName, in
        /// the order InitializePrompts adds the items; any other index, such as -1 with no
        /// selection, gives None.
        /// </summary>
        private Filter IsFilterEnabled()
        {
            if (ChkFilter.IsChecked == true)
            {
                if (string.IsNullOrEmpty(EditFilter.Text))
                    return Filter.None;

                switch (CbFilterUsage.SelectedIndex)
                {
                    case 0:
                        return Filter.ShortName;

                    case 1:
                        return Filter.LongName;

                    case 2:
                        return Filter.ShortAndLongName;
                }
            }
            return Filter.None;
        }

        /// <summary>
        /// Returns true when a row should be hidden, using a case-insensitive substring test. With
        /// ShortAndLongName a row is hidden only when neither name contains the text: filter "len",
        /// short "Width" and long "Length of part" leave the row shown. A missing or empty long
        /// name counts as not containing the text.
        /// </summary>
        private bool IsDataFiltered(Filter filter, string filterString, string name, string longName)
        {
            if (filter == Filter.None)
                return false;

            filterString = filterString.ToLower();
            name = name.ToLower();
            if (longName != null)
                longName = longName.ToLower();

            bool filterShortDoesntContains = !name.Contains(filterString);
            bool filterLongDoesntContain = true;

            if (!string.IsNullOrEmpty(longName))
                filterLongDoesntContain = !longName.Contains(filterString);

            switch (filter)
            {
                case Filter.ShortName:
                    return filterShortDoesntContains;

                case Filter.LongName:
                    return filterLongDoesntContain;

                case Filter.ShortAndLongName:
                    if (filterShortDoesntContains)
                        return filterLongDoesntContain;
                    // Reached when the short name matches, so the row is kept.
                    break;
            }
            return false;
        }

        /// <summary>
        /// Retrieves the name of the group associated with the assignment number given from the parameter.
        /// </summary>
        /// <param name="assignment">The assignment number to search for the associated group name</param>
        private void GetGroupsFromAssignment(int assignment, ref List<List<string>> groupSubGroupMap)
        {
            // The comparison is numeric, so the assignment isn't quoted; every matching assignment
            // row adds one group and subgroup pair.
            DataRow[] table = _defaultsAssignCache.Select(DEFAULT_GROUPASSIGNMENT_KEYGROUPASSIGNMENT + " = " + assignment);

            foreach (DataRow row in table)
            {
                int group = (int)row[DEFAULT_GROUPASSIGNMENT_KODGROUP];
                // -1 marks "no subgroup", and GetSubGroupFromId returns an empty name for it.
                int subGroup = -1;
                if (!IsPreCastorDatabase)
                    subGroup = (int)row[DEFAULT_GROUPASSIGNMENT_CODESUBGROUP];

                List<string> map = new List<string>();
                map.Add(GetGroupFromId(group));
                map.Add(GetSubGroupFromId(subGroup));

                groupSubGroupMap.Add(map);
            }
        }

        private string GetGroupFromId(int idGroup)
        {
            // Only visible groups resolve; a hidden or unknown code yields an empty group name.
            DataRow[] rows = _defaultsGroupsCache.Select(DEFAULT_GROUPS_KEY + " = " + idGroup + " AND " + DEFAULT_GROUPS_HIDDEN + " = " + 0);
            if (rows != null && rows.Length > 0)
                return rows[0][DEFAULT_GROUPS_GROUPNAME] as string;
            return String.Empty;
        }

        private string GetSubGroupFromId(int idSubGroup)
        {
            if (IsPreCastorDatabase)
                return String.Empty;

            // A null cache covers the case where the subgroups table was never read.
            if (idSubGroup == -1 || _defaultsSubGroupsCache == null)
                return String.Empty;

            DataRow[] rows = _defaultsSubGroupsCache.Select(DEFAULT_SUBGROUPS_KEY + " = " + idSubGroup);
            if (rows != null && rows.Length > 0)
                return rows[0][DEFAULT_SUBGROUPS_SUBGROUPNAME] as string;
            return String.Empty;
        }

        private void SortListViewAlphabetically()
        {
            // Replaces any earlier sort with an ascending sort on PropertyData.Name; Refresh
            // reapplies it to the current items.
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(PropertyListView.Items);
            if (defaultView == null)
                return;

            defaultView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription("Name", ListSortDirection.Ascending);
            defaultView.SortDescriptions.Add(sd);
            defaultView.Refresh();
        }

        private void AutoSizeColumns()
        {
            // Forces each GridView column to refit its current content. A column already in auto
            // mode (NaN) is first pinned to its rendered width, so the following NaN assignment is
            // a real change and triggers a fresh measure.
            GridView gridView = PropertyListView.View as GridView;
            if (gridView != null)
                foreach (GridViewColumn column in gridView.Columns)
                {
                    if (Double.IsNaN(column.Width))
                        column.Width = column.ActualWidth;
                    column.Width = Double.NaN;
                }
        }

        /// <summary>
        /// Checks an edited value against the kind of its table and shows or hides the error
        /// balloon on owner. INT values must parse as Int32. DBL values with a unit type go through
        /// that unit's IsValid, and ePureFraction values through double.TryParse. Text values only
        /// need to be non-empty.
        /// </summary>
        private bool IsPropertyValueValid(ref object value, UIElement owner, DefaultDb dataType, Unit.eUnitType unitType)
        {
            bool isValid = false;
            bool isNumeric = false;

            if (dataType == DefaultDb.Default_DBL || dataType == DefaultDb.Default_INT)
                isNumeric = true;

            if (isNumeric)
            {
                string valueString = value.ToString();

                // Infinity and NaN are rejected by comparing against the current culture's
                // spelling of them, so they fail even where double parsing would accept them.
                if (valueString == Double.NegativeInfinity.ToString() || valueString == Double.PositiveInfinity.ToString() || valueString == (Double.NaN).ToString() || String.IsNullOrEmpty(valueString))
                    isValid = false;
                else
                {
                    if (dataType == DefaultDb.Default_INT)
                    {
                        int result;
                        isValid = Int32.TryParse(valueString, out result);
                    }
                    else
                    {
                        if (unitType != Unit.eUnitType.ePureFraction)
                        {
                            Unit unit = _units.GetUnit(unitType);
                            isValid = unit.IsValid(valueString);
                        }
                        else
                        {
                            double result;
                            isValid = double.TryParse(valueString, out result);
                        }
                    }
                }
            }
            else
            {
                string valueString = value as string;
                isValid = !String.IsNullOrEmpty(valueString);
            }

            if (isValid)
                HideErrorBaloon();
            else
                ShowErrorBaloon(owner);

            return isValid;
        }

        /// <summary>
        /// Accepts an integer, or one integer over another: "3/4" and "12" pass, "1/2/3" fails on
        /// the part count, and "a/4" fails parsing.
        /// </summary>
        private bool IsFractionalNumberValid(string value)
        {
            if (value.Contains("/"))
            {
                string [] fractions = value.Split(new [] { '/' });
                if (fractions.Length > 2)
                    return false;

                int helper;
                return Int32.TryParse(fractions[0], out helper) && Int32.TryParse(fractions[1], out helper);
            }
            else
            {
                int helper = 0;
                if (Int32.TryParse(value, out helper))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rejects a name that is already in the profile list, longer than 128 characters, or
        /// containing any listed punctuation or a space; the name becomes a table suffix such as
        /// Default_INT_name. Duplicate and character errors show a message queued on the Dispatcher
        /// at background priority, while the length case returns false with no message.
        /// </summary>
        private bool IsNamingStringValid(string newProfile)
        {
            if (CbProfileList.Items.Contains(newProfile))
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    BridetraMessageBox.Show(OleDbReader.ReadPrompt("IDS_OBJPROP_ENTRYEXISTS", OleDbReader.PromptClass.BridetraControl),
                                 Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                }), null);

                return false;
            }

            if (newProfile.Length > 128)
                return false;

            string invalidCharacters = "[],.~!@$%^&*()+-=|:;'<>?/`{}\\\" ";
            foreach (char c in invalidCharacters)
                if (newProfile.Contains(new string(c, 1)))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                    {
                        // c is the offending character, appended to the localized naming-error
                        // text.
                        BridetraMessageBox.Show(IDS_NAMING_ERROR + c, Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                    }), null);

                    return false;
                }

            return true;
        }

        /// <summary>
        /// Text boxes turn red while invalid; HideErrorBaloon turns them back to white.
        /// </summary>
        private void ShowErrorBaloon(UIElement owner)
        {
            TextBox inputBox = owner as TextBox;
            if (inputBox != null)
                inputBox.Foreground = new SolidColorBrush(Colors.Red);

            _errorBaloon.SetMaster(owner);
            _errorBaloon.Show();
            // Focus goes back to the invalid control so the user keeps editing it.
            owner.Focus();
        }

        private void HideErrorBaloon()
        {
            // Restores white text on the control that last failed; the as cast covers a Master
            // that is null or not a text box.
            TextBox inputBox = _errorBaloon.Master as TextBox;
            if (inputBox != null)
                inputBox.Foreground = Brushes.White;

            _errorBaloon.Hide();
        }

        #endregion

        #region GUI Event Handler

        /// <summary>
        /// This event handler is raised when the user changes the profile name in the combo box.
        /// </summary>
        /// <param name="sender">The combo box for selecting profiles</param>
        /// <param name="e">the selection changed event information handle</param>
        private void ProfileSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Viewing another profile only rebuilds the tree; making it current is
            // SetProfileClick's job.
            RefreshDefaultsUI();
        }

        /// <summary>
        /// This event handler is raised when the user selects a sub group in the group widget.
        /// </summary>
        /// <param name="sender">The tree view item that was selected</param>
        /// <param name="e">The selected event arguments as from XAML</param>
        public void TreeViewSubGroupSelected(object sender, RoutedEventArgs e)
        {
            // The wait cursor is set on the main window and restored after the list is built.
            Application.Current.MainWindow.Cursor = Cursors.Wait;

            //build the list of controls to be rendered in the list view
            DefaultsTreeViewItemSubGroup selectedItem = sender as DefaultsTreeViewItemSubGroup;

            //set the selected item within the property list window
            PropertyListView.SelectedValue = 0;
            // The list is rebuilt from scratch for the selected subgroup and the profile shown in
            // the combo.
            PropertyListView.Items.Clear();

            String profile = CbProfileList.SelectedItem as String;

            foreach (ProfileData row in _defaultsDatabaseCache)
                if (row.profileName == profile)
                {
                    //for each property in the selected item, select the data table from the database and add the found item to the list view
                    foreach (KeyValuePair<string, DefaultDb> propertyKeys in selectedItem.PropertyKeys)
                    {
                        // Each key is paired with the table kind it came from, so only that
                        // profile table is searched.
                        string pKey = propertyKeys.Key;
                        string where = DEFAULT_KEY + " = '" + pKey + "'";
                        DataTable table = null;
                        switch (propertyKeys.Value)
                        {
                            case DefaultDb.Default_DBL:
                                table = row.defaultDbl;
                                break;
                            case DefaultDb.Default_INT:
                                table = row.defaultInt;
                                break;
                            case DefaultDb.Default_STR:
                                table = row.defaultStr;
                                break;
                        }

                        DataRow[] selectedRow = table.Select(where);
                        if (selectedRow != null && selectedRow.Length > 0)
                        {
                            DataRow find = selectedRow[0];
                            string pName = find[DEFAULT_SHORT] as string;
                            object pValue = find[DEFAULT_VALUE];
                            string pTip = find[DEFAULT_LONG] as string;
                            string pTable = find[DEFAULT_TAB] as string;
                            string pBitmap = find[DEFAULT_BITMAP] as string;
                            // The stored code picks the editor; for example, 0 gives a text box
                            // and 1 a check box.
                            TypeValue pType = (TypeValue) Convert.ToInt32(find[DEFAULT_TYPEVALUE]);
                            // For text-box values, unit codes 1 to 4 select length, angle, weight
                            // or area; any other code leaves the raw value.
                            int pUnit = Convert.ToInt32(find[DEFAULT_UNITVALUE]);
                            switch (pType)
                            {
                                case TypeValue.InputBox:
                                    switch (pUnit)
                                    {
                                        case 1:
                                            // Converts the stored number into the user's display
                                            // format before it reaches the text box.
                                            pValue = _units.GetUnit(Unit.eUnitType.eLength).GetDisplayString(Convert.ToDouble(pValue));
                                            break;
                                        case 2:
                                            pValue = _units.GetUnit(Unit.eUnitType.eAngle).GetDisplayString(Convert.ToDouble(pValue));
                                            break;
                                        case 3:
                                            pValue = _units.GetUnit(Unit.eUnitType.eWeight).GetDisplayString(Convert.ToDouble(pValue));
                                            break;
                                        case 4:
                                            pValue = _units.GetUnit(Unit.eUnitType.eArea).GetDisplayString(Convert.ToDouble(pValue));
                                            break;
                                    }
                                    break;
                            }

                            object pControl = GenerateListViewControls(pType, pValue, pTable, pKey);

                            //set bitmaps from the master table
                            BitmapImage bitmap = null;
                            // The bitmap column holds a key into the bitmaps table; it isn't
                            // quoted, so it is compared as a number.
                            if (!String.IsNullOrEmpty(pBitmap))
                            {
                                try
                                {
                                    DataRow[] bitmapSelectedRow = _defaultsBitmaps.Select(DEFAULT_KEY + " = " + pBitmap);
                                    if (bitmapSelectedRow.Length == 1)
                                    {
                                        string bitmapName = bitmapSelectedRow[0]["ID"] as string;

                                        // The ID column names an embedded System.Drawing.Bitmap
                                        // resource, which is re-encoded so WPF can load it.
                                        System.Drawing.Bitmap bm = ExternalResources.Properties.Resources.ResourceManager.GetObject(bitmapName) as System.Drawing.Bitmap;

                                        //image byte stream source
                                        MemoryStream strm = new MemoryStream();
                                        // The GDI bitmap is saved in its own format into a stream,
                                        // and its bytes are copied into a fresh stream for
                                        // BitmapImage, so the first stream can be closed right
                                        // away.
                                        bm.Save(strm, bm.RawFormat);
                                        strm.Position = 0;

                                        BitmapImage image = new BitmapImage();
                                        image.BeginInit();
                                        image.StreamSource = new MemoryStream(strm.ToArray());
                                        image.EndInit();

                                        strm.Close();
                                        bitmap = image;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A missing resource or bad row only loses the tooltip image;
                                    // the property row is still added.
                                    Utilities.LogException(ex);
                                }
                            }

                            PropertyData data = new PropertyData
                            {
                                propertyKey = pKey,
                                propertyValue = pValue,
                                propertyDb = propertyKeys.Value,
                                propertyTable = pTable,
                                propertyName = pName,
                                propertyTooltip = pTip,
                                propertyImage = bitmap,
                                unitType = (Unit.eUnitType)(pUnit - 1),
                                controlContent = pControl
                            };

                            // The struct is added with its editor control, which the list view
                            // shows through the Content property.
                            PropertyListView.Items.Add(data);
                        }
                    }
                    break;
                }

            // Sorting and column fitting run once, after all rows are added.
            SortListViewAlphabetically();
            AutoSizeColumns();

            Application.Current.MainWindow.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// This event handler is raised when the user clicks on a checkbox in the list view.
        /// </summary>
        /// <param name="sender">The checkbox that was clicked</param>
        /// <param name="e">The clicked event arguments as from XAML</param>
        private void PropertyBool_Click(object sender, RoutedEventArgs e)
        {
            CheckBox check = sender as CheckBox;

            //look through each _item to find the sender and save value to the appropriate database
            for (int i = 0; i < PropertyListView.Items.Count; i++)
            {
                PropertyData item = (PropertyData) PropertyListView.Items[i];
                if (item.controlContent == sender)
                {
                    // Checked saves 1 and unchecked saves 0; an indeterminate state also saves 0.
                    int save = check.IsChecked == true ? 1 : 0;
                    SavePropertyToDatabase(item.propertyKey, save, item.propertyDb);
                    item.propertyValue = save;
                    break;
                }
            }
        }

        /// <summary>
        /// This event handler is raised when the user changes the _text inside the text box in the list view.
        /// </summary>
        /// <param name="sender">The text box that was has changed values</param>
        /// <param name="e">The changed event arguments as from XAML</param>
        private void PropertyInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox inputBox = sender as TextBox;

            //look through each _item to find the sender and save value to the appropriate database

            for (int i = 0; i < PropertyListView.Items.Count; i++)
            {
                PropertyData item = (PropertyData) PropertyListView.Items[i];
                if (item.controlContent != sender)
                    continue;

                // Validation runs on every text change, and nothing is saved while the text is
                // invalid; the balloon stays up until it is.
                object value = inputBox.Text;
                if (!IsPropertyValueValid(ref value, inputBox, item.propertyDb, item.unitType))
                    break;

                // Unit-formatted doubles are parsed back through their unit, so the database
                // stores the number rather than the display string; pure fractions are saved as
                // typed.
                if (item.propertyDb == DefaultDb.Default_DBL && item.unitType != Unit.eUnitType.ePureFraction)
                    value = _units.GetUnit(item.unitType).GetDoubleValue(value as string);

                //save it down in the database
                SavePropertyToDatabase(item.propertyKey, value, item.propertyDb);
                break;
            }
        }

        private void PropertyInput_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox inputBox = sender as TextBox;

            //look through each _item to find the sender and save value to the appropriate database

            for (int i = 0; i < PropertyListView.Items.Count; i++)
            {
                PropertyData item = (PropertyData) PropertyListView.Items[i];
                if (item.controlContent != sender)
                    continue;

                // A visible balloon means the last edit failed validation: the text is restored
                // from propertyValue, the value the row was built with or last reformatted to.
                if (_errorBaloon.IsVisible)
                {
                    inputBox.Text = Convert.ToString(item.propertyValue);
                    HideErrorBaloon();
                    break;
                }

                if (item.propertyDb == DefaultDb.Default_DBL && item.unitType != Unit.eUnitType.ePureFraction)
                {
                    string text = inputBox.Text;
                    double value = _units.GetUnit(item.unitType).GetDoubleValue(text);
                   
                    // TextChanged is detached while the text is reformatted, so setting Text
                    // doesn't validate and save the value a second time.
                    inputBox.TextChanged -= PropertyInput_TextChanged;
                    inputBox.Text = _units.GetUnit(item.unitType).GetDisplayString(value);
                    inputBox.TextChanged += PropertyInput_TextChanged;
                }

                //logic for getting item in the _items
                item.propertyValue = inputBox.Text;
                // PropertyData is a struct, so the updated copy must be stored back into Items for
                // later reverts to use it.
                PropertyListView.Items[i] = item;
                break;
            }
        }

        /// <summary>
        /// This event handler is raised when the user changes the combo box selection in the list view.
        /// </summary>
        /// <param name="sender">The combo box that was selected</param>
        /// <param name="e">The selection changed event arguments as from XAML</param>
        private void PropertyCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            //look through each _item to find the sender and save value to the appropriate database
            for (int i = 0; i < PropertyListView.Items.Count; i++)
            {
                PropertyData item = (PropertyData)PropertyListView.Items[i];
                if (item.controlContent == sender)
                {
                    // Maps the chosen RunName back to its Key in the linked table and saves that
                    // key, reversing the translation in GenerateListViewControls.
                    DataTable tableValues = GetDatabaseFromString(item.propertyTable);
                    DataRow [] selectedRow = tableValues.Select(GENERAL_RUNNAME + " = '" + comboBox.SelectedValue + "'");
                    object value = selectedRow[0][GENERAL_KEY];
                    SavePropertyToDatabase(item.propertyKey, value, item.propertyDb);
                    break;
                }
            }
        }

        /// <summary>
        /// These handlers differ only in where the new value comes from; SaveChangedProperty finds
        /// the row and saves it.
        /// </summary>
        private void PropertyColor_Changed(object sender, EventArgs e)
        {
            BridetraAciColorControl colorControl = sender as BridetraAciColorControl;
            SaveChangedProperty(sender, colorControl.AciColor);
        }

        private void LinetypeControl_LinetypeValueChanged(object sender, EventArgs e)
        {
            BridetraLinetypeControl linetypeControl = sender as BridetraLinetypeControl;
            SaveChangedProperty(sender, linetypeControl.Linetype);
        }

        private void SectionInput_SectionStringChanged(object sender, PropertyChangedEventArgs e)
        {
            SaveChangedProperty(sender, e.NewValue);
        }

        private void AnchControl_AnchorsKeyChanged(object sender, PropertyChangedEventArgs args)
        {
            SaveChangedProperty(sender, args.NewValue);
        }

        private void GratingInput_GratingStringChanged(object sender, PropertyChangedEventArgs args)
        {
            SaveChangedProperty(sender, args.NewValue);
        }

        private void UnitsControl_UnitsChanged(object sender, EventArgs e)
        {
            BridetraUnitsControl unitsControl = sender as BridetraUnitsControl;
            SaveChangedProperty(sender, unitsControl.SelectedUnits);
        }

        /// <summary>
        /// This event handler is raised when the user starts to drag the thumb in the list view item.
        /// </summary>
        /// <param name="sender">The thumb element in the list view</param>
        /// <param name="e">The drag delta event arguments as from XAML</param>
        private void ResizeColumnsDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Widens or narrows the group pane by the thumb's horizontal movement and refuses any
            // change that would leave zero or negative width. At a width of 200, a move of -250 is
            // ignored, while -150 leaves 50.
            double xDiff = e.HorizontalChange;
            double width = GroupControlCapsule.Width;
            if ((width += xDiff) <= 0)
                return;

            GroupControlCapsule.Width += xDiff;
        }

        /// <summary>
        /// This event handler is raised when the user starts to drag the thumb in the list view item.
        /// </summary>
        /// <param name="sender">The thumb element in the list view</param>
        /// <param name="e">The drag event arguments as from XAML</param>
        private void ResizeColumnsDragEnter(object sender, DragEventArgs e)
        {
            // CaptureMouse routes mouse input to this window while the splitter drag is in
            // progress.
            CaptureMouse();
        }

        #endregion

        #region Parent GUI Events

        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            // Keeps the balloon anchored to its control when the hosting main window moves.
            _errorBaloon.RefreshPosition();
        }

        #endregion

        #region Units Handling

        private void SetUnits()
        {
            // Fallback values for each unit, used when the matching registry entry is absent; each
            // entry found replaces one fallback.
            int decimalMeasure = 3;
            int decimalLength = 3;
            int unitlength = 5;
            double convertlength = 1.000000000000;

            int engUnitsDisplayWeight = 111;
            int metricWeight = 1009;
            int unitWeight = 1009;
            double convertWeight = 1.000000000000;

            int metricAngle = 2006;
            int metricAngleDisplayFormat = 82;
            int angleUnit = 2006;
            double convertAngle = 360.000000000000;

            int areaDisplay = 3003;
            int areaDisplayFormat = 204;
            int metricArea = 3005;
            double convertArea = 1.000000000000;

            object lookup = null;
            // Registry values are strings parsed with Int32.Parse or Double.Parse, which use the
            // current culture and throw FormatException on non-numeric text.
            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.LengthFormat);
            if (lookup != null)
                decimalMeasure = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.LengthPrec);
            if (lookup != null)
                decimalLength = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.LengthBU);
            if (lookup != null)
                unitlength = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.LengthFactor);
            if (lookup != null)
                convertlength = Double.Parse(lookup as string);

            // SetUnit takes the unit kind, base unit, precision, representation and conversion
            // factor, in that order; the weight, angle and area calls below follow the same order.
            this._units.SetUnit(
                Unit.eUnitType.eLength,
                (Unit.eSystemUnits)unitlength,
                decimalLength,
                (Unit.eSystemRepresentation)decimalMeasure,
                convertlength);


            // Weight follows the same read-then-apply pattern: precision, format, base unit and
            // factor.
            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.WeightPrec);
            if (lookup != null)
                engUnitsDisplayWeight = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.WeightFormat);
            if (lookup != null)
                metricWeight = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.WeightBU);
            if (lookup != null)
                unitWeight = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.WeightFactor);
            if (lookup != null)
                convertWeight = Double.Parse(lookup as string);

            this._units.SetUnit(
                Unit.eUnitType.eWeight,
                (Unit.eSystemUnits)unitWeight,
                engUnitsDisplayWeight,
                (Unit.eSystemRepresentation)metricWeight,
                convertWeight);


            // Angle uses the same pattern, with its own precision, format, base unit and factor
            // entries.
            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AnglePrec);
            if (lookup != null)
                metricAngleDisplayFormat = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AngleFormat);
            if (lookup != null)
                metricAngle = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AngleBU);
            if (lookup != null)
                angleUnit = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AngleFactor);
            if (lookup != null)
                convertAngle = Double.Parse(lookup as string);

            this._units.SetUnit(
                Unit.eUnitType.eAngle,
                (Unit.eSystemUnits)angleUnit,
                metricAngleDisplayFormat,
                (Unit.eSystemRepresentation)metricAngle,
                convertAngle);


            // Area uses the same pattern; its values go into the area unit used for unit code 4.
            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AreaPrec);
            if (lookup != null)
                areaDisplayFormat = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AreaFormat);
            if (lookup != null)
                areaDisplay = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AreaBU);
            if (lookup != null)
                metricArea = Int32.Parse(lookup as string);

            lookup = Utilities.ReadRegistryEntry(Settings.Default._Reg_Bridetra_HKCR_Key_Units, UnitSelectionWindow.AreaFactor);
            if (lookup != null)
                convertArea = Double.Parse(lookup as string);

            this._units.SetUnit(
                Unit.eUnitType.eArea,
                (Unit.eSystemUnits)metricArea,
                areaDisplayFormat,
                (Unit.eSystemRepresentation)areaDisplay,
                convertArea);
        }

        #endregion

        #region Database Accessability

        private void RefreshDatabases(IProgressContext progressContext)
        {
            // The cache is cleared first, so a repeated load doesn't duplicate entries. SetUnits
            // runs before any table is read, so later display formatting uses the registry units.
            _defaultsDatabaseCache.Clear();

            SetUnits();

            //saves copies of the tables to be stored from master

            string [] profiles = AstorSettings.Instance.GetDefaultsProfiles();

            //there are 7 tables in each defaults key + default original + profile fetches            
            double steps = profiles.Length * 3 + 7;
            // Worked count: with two profiles, 2*3+7 gives 13 steps, spent as 6 for the profile
            // reads, 3 for Original, 3 for the live tables and 1 final Step before Finish.
            progressContext.SetSteps(steps);

            //master defaults key
            if (!AstorSettings.Instance.DoesTableExist(DefaultDb.Default_INT + "_Original"))
            {
                // The Original reference copy is made once from the live unsuffixed tables when
                // its INT table is missing; the extra step keeps the count matched.
                steps += 1;
                progressContext.SetSteps(steps);
                CreateTablesCopyTo("", "Original");
                progressContext.Step("Original");
            }
            
            //add all other user specific profiles
            foreach (string profile in profiles)
            {
                // Any listed profile without an INT table gets all three tables copied from the
                // live ones.
                if (!AstorSettings.Instance.DoesTableExist(DefaultDb.Default_INT + "_" + profile))
                    CreateTablesCopyTo("", profile);
            }
            //fill table cache with master defaults
            foreach (string profile in profiles)
                AddTablesToCache(progressContext, profile);
            // Original and the live tables (empty profile name) are cached as well. No combo item
            // is empty, so the live entry is never shown. ImportProfile uses entry 0, which is the
            // first listed profile when any exist.
            AddTablesToCache(progressContext, "Original");

            AddTablesToCache(progressContext, "");

            // The shared tables are read without a profile suffix.
            _defaultsAssignCache = GetDefaultTable(DefaultDb.Default_GroupAssignment, "");
            _defaultsGroupsCache = GetDefaultTable(DefaultDb.Default_Groups, "");

            try
            {
                // A failed subgroup read is treated as the older layout: the exception is logged,
                // IsPreCastorDatabase is set, and the subgroup cache stays null.
                _defaultsSubGroupsCache = GetDefaultTable(DefaultDb.Default_SubGroups, "");
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                IsPreCastorDatabase = true;
            }

            _defaultsBitmaps = GetDefaultTable(DefaultDb.Default_Bitmaps, "");

            progressContext.Step();
            progressContext.Finish();
        }

        /// <summary>
        /// Reads one profile's three value tables, one progress step each, and appends them as a
        /// new cache entry without checking for an existing entry of that name; callers that
        /// replace an entry remove the old one first.
        /// </summary>
        private void AddTablesToCache(IProgressContext progressContext, string profile)
        {
            DataTable tableInt = GetDefaultTable(DefaultDb.Default_INT, profile);
            progressContext.Step(profile);

            DataTable tableDbl = GetDefaultTable(DefaultDb.Default_DBL, profile);
            progressContext.Step(profile);

            DataTable tableStr = GetDefaultTable(DefaultDb.Default_STR, profile);
            progressContext.Step(profile);

            ProfileData data = new ProfileData
            {
                profileName = profile,
                defaultInt = tableInt,
                defaultDbl = tableDbl,
                defaultStr = tableStr
            };
            _defaultsDatabaseCache.Add(data);
        }

        /// <summary>
        /// Copies the INT, DBL and STR tables from one suffix to another, where an empty suffix
        /// means the live unsuffixed tables. For example, ("Original", "P1") copies
        /// Default_INT_Original to Default_INT_P1, and ("P1", "") copies Default_INT_P1 to
        /// Default_INT.
        /// </summary>
        private void CreateTablesCopyTo(string originalTableSuffix, string targetTableSuffix)
        {
            string d_int = DefaultDb.Default_INT.ToString();
            string d_dbl = DefaultDb.Default_DBL.ToString();
            string d_str = DefaultDb.Default_STR.ToString();
            
            if (String.IsNullOrEmpty(targetTableSuffix))
                targetTableSuffix = String.Empty;
            else
                targetTableSuffix = "_" + targetTableSuffix;

            if (String.IsNullOrEmpty(originalTableSuffix))
                originalTableSuffix = String.Empty;
            else
                originalTableSuffix = "_" + originalTableSuffix;

            AstorSettings.Instance.CopyTable(d_int + originalTableSuffix, d_int + targetTableSuffix, false);
            AstorSettings.Instance.CopyTable(d_dbl + originalTableSuffix, d_dbl + targetTableSuffix, false);
            AstorSettings.Instance.CopyTable(d_str + originalTableSuffix, d_str + targetTableSuffix, false);
        }

        /// <summary>
        /// An empty or null profile name reads the live base table, such as Default_Groups;
        /// otherwise the name is appended after an underscore.
        /// </summary>
        private DataTable GetDefaultTable(DefaultDb masterDb, string profileName)
        {
            string tableName = masterDb.ToString();
            
            if (!String.IsNullOrEmpty(profileName))
                tableName = tableName + "_" + profileName;

            return AstorSettings.Instance.ReadTable(tableName);
        }

        private DataTable GetDefaultTable(string table)
        {
            return AstorSettings.Instance.ReadTable(table);
        }

        /// <summary>
        /// Resolves a property's Tab value into a table. Without a dot, the table is read from the
        /// settings database. With a dot, the text before the first dot picks the database
        /// singleton and the rest is the table name, so "AstorRules.X" reads X from AstorRules. An
        /// unknown prefix returns null.
        /// </summary>
        private DataTable GetDatabaseFromString(string dbTable)
        {
            int idx = dbTable.IndexOf(".");
            DataTable table = null;
            if (idx < 0)
            {
                table = GetDefaultTable(dbTable);
            }
            else
            {
                string dbName = dbTable.Substring(0, idx);
                string reducedTabled = dbTable.Substring(idx + 1, dbTable.Length - (idx + 1));
                switch (dbName)
                {
                    case "AstCrtlDb":
                        table = AstCrtlDb.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorBase":
                        table = AstorBase.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorCurrentAddIn":
                        table = AstorCurrentAddIn.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorCurrentProject":
                        table = AstorCurrentProject.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorDetails":
                        table = AstorDetails.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorDetailsBase":
                        table = AstorDetailsBase.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorDetailsCurrent":
                        table = AstorDetailsCurrent.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorGratings":
                        table = AstorGratings.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorJointsCalculation":
                        table = AstorJointsCalculation.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorKernelEnvironment":
                        table = AstorKernelEnvironment.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorProfiles":
                        table = AstorProfiles.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorProject":
                        table = AstorProject.Instance.ReadTable(reducedTabled);
                        break;
                    case "AstorRules":
                        table = AstorRules.Instance.ReadTable(reducedTabled);
                        break;
                }
            }
            return table;
        }

        /// <summary>
        /// Returns null for the shared table kinds, which don't exist per profile.
        /// </summary>
        private DataTable GetDatabaseFromProfileCache(ProfileData profile, DefaultDb table)
        {
            switch (table)
            {
                case DefaultDb.Default_DBL:
                    return profile.defaultDbl;
                case DefaultDb.Default_INT:
                    return profile.defaultInt;
                case DefaultDb.Default_STR:
                    return profile.defaultStr;
            }
            return null;
        }

        /// <summary>
        /// Finds the row whose editor is uiControl and saves the value under that row's key and
        /// table kind; a control with no row is ignored.
        /// </summary>
        private void SaveChangedProperty(object uiControl, object changedData)
        {
            for (int i = 0; i < PropertyListView.Items.Count; i++)
            {
                PropertyData item = (PropertyData)PropertyListView.Items[i];
                if (item.controlContent == uiControl)
                {
                    SavePropertyToDatabase(item.propertyKey, changedData, item.propertyDb);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes one value in up to three places. If the profile shown in the combo is also the
        /// current one in the label, the live unsuffixed table is updated so the change takes
        /// effect. The profile's own table, such as Default_DBL_P1, is always updated. The cached
        /// row is updated last, so reopening the subgroup shows the new value.
        /// </summary>
        private void SavePropertyToDatabase(string key, object value, DefaultDb table)
        {
            bool isNumeric = false;
            if (table == DefaultDb.Default_DBL || table == DefaultDb.Default_INT)
                isNumeric = true;
                
            string currentProfile = CbProfileList.SelectedValue as string;
            string previousProfile = TxtCurrentProfile.Text as string;

            // The label holds the profile made current by SetProfile, so equality means edits go
            // live at once.
            if (currentProfile == previousProfile)
            {
                if (isNumeric)
                    AstorSettings.Instance.SetNumberValueInTable(key, value, table.ToString());
                else
                    AstorSettings.Instance.SetStringValueInTable(key, value as string, table.ToString());
            }

            //save into the profile we are looking at            
            if (isNumeric)
                AstorSettings.Instance.SetNumberValueInTable(key, value, table + "_" + currentProfile);
            else
                AstorSettings.Instance.SetStringValueInTable(key, value as string, table + "_" + currentProfile);

            //save into local cache
            foreach (ProfileData item in _defaultsDatabaseCache)
                if (item.profileName == currentProfile)
                {
                    // Every cache entry with this profile name is updated; the string "NULL" is
                    // kept in the cache as DBNull.
                    DataTable dataTable = GetDatabaseFromProfileCache(item, table);
                    DataRow [] rows = dataTable.Select(DEFAULT_KEY + " = '" + key + "'");

                    if ((value as string) == "NULL")
                        rows[0][DEFAULT_VALUE] = DBNull.Value;
                    else
                        rows[0][DEFAULT_VALUE] = value;
                }
        }

        private void SetProfileClick(object sender, RoutedEventArgs e)
        {
            // Nothing to do when the selected profile is already current; otherwise its name is
            // handed to SetProfile through tempThreadingData.
            if (CbProfileList.SelectedItem as string == TxtCurrentProfile.Text)
                return;

            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            new ProgressWindow(new ProgressWorkerDelegate(SetProfile), true);
        }

        /// <summary>
        /// Makes a profile current. The choice is recorded in the registry setting for the older
        /// layout or in the settings database otherwise. Then the profile's tables are copied over
        /// the live ones so their values become active, and the label is updated through the
        /// Dispatcher.
        /// </summary>
        private void SetProfile(IProgressContext progressContext)
        {
            progressContext.SetSteps(2);

            // Read and clear before any work, so the list is empty for the next command.
            string selectedProfile = tempThreadingData[0];
            tempThreadingData.Clear();

            //reset the profile to be used
            if (IsPreCastorDatabase)
                Microsoft.VisualBasic.Interaction.SaveSetting("Management Tools",
                                                              "Position", "ActualProfile", selectedProfile);
            else
                AstorSettings.Instance.SetProfileAsDefault(selectedProfile);


            progressContext.Step();

            //copy master data to default values
            CreateTablesCopyTo(selectedProfile, "");

            progressContext.Step();

            //refresh the GUI
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                TxtCurrentProfile.SetValue(TextBlock.TextProperty, selectedProfile);
            }), null);

            progressContext.Finish();
        }

        private void NewProfileClick(object sender, RoutedEventArgs e)
        {
            BridetraInputDlg inputDlg = new BridetraInputDlg();
            // Asks for a name and validates it; cancelling or giving an invalid name ends the
            // command with nothing changed.
            if (inputDlg.DoModal() == BridetraInputDlg.IDCANCEL)
                return;

            if (!IsNamingStringValid(inputDlg.InputText))
                return;

            tempThreadingData.Add(inputDlg.InputText);
            new ProgressWindow(new ProgressWorkerDelegate(NewProfile));
        }

        /// <summary>
        /// New profiles start from the Original reference tables, not from the selected profile.
        /// The four steps are one for the copy plus three from AddTablesToCache.
        /// </summary>
        private void NewProfile(IProgressContext progressContext)
        {
            string newProfile = tempThreadingData[0];
            tempThreadingData.Clear();
            
            //DEFAULTS INT (Double), DBL (Float), STR (Text)          
            progressContext.SetSteps(4);

            //create the new so to be physical table to connect DB against
            CreateTablesCopyTo("Original", newProfile);
            progressContext.Step();

            //save the results into cache for easy retrieval
            AddTablesToCache(progressContext, newProfile);

            // Both combo updates are queued at the same priority and run in order, so the item
            // exists before it is selected.
            AstorSettings.Instance.AddProfile(newProfile);
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                CbProfileList.Items.Add(newProfile);
            }), null);
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                CbProfileList.SetValue(ComboBox.SelectedItemProperty, newProfile);
            }), null);

            progressContext.Finish();
        }

        private void RenameProfileClick(object sender, RoutedEventArgs e)
        {
            BridetraInputDlg inputDlg = new BridetraInputDlg();
            if (inputDlg.DoModal() == BridetraInputDlg.IDCANCEL)
                return;

            if (!IsNamingStringValid(inputDlg.InputText))
                return;

            // The order is new name, the selected profile being renamed, and the current profile
            // from the label; RenameProfile reads them by these indexes.
            tempThreadingData.Add(inputDlg.InputText);
            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            tempThreadingData.Add(TxtCurrentProfile.Text as string);
            new ProgressWindow(new ProgressWorkerDelegate(RenameProfile));
        }

        private void RenameProfile(IProgressContext progressContext)
        {
            string newProfile = tempThreadingData[0];
            string oldProfile = tempThreadingData[1];
            string currProfile = tempThreadingData[2];
            tempThreadingData.Clear();
            // Five steps: one for each of the three tables, one for the settings record and one
            // for the cache.
            progressContext.SetSteps(5);

            string d_int = DefaultDb.Default_INT.ToString();
            string d_dbl = DefaultDb.Default_DBL.ToString();
            string d_str = DefaultDb.Default_STR.ToString();
            string newTblSuffix = "_" + newProfile;
            string oldTblSuffix = "_" + oldProfile;

            //rename the DB table
            AstorSettings.Instance.RenameTable(d_int + oldTblSuffix, d_int + newTblSuffix);
            progressContext.Step();
            AstorSettings.Instance.RenameTable(d_dbl + oldTblSuffix, d_dbl + newTblSuffix);
            progressContext.Step();
            AstorSettings.Instance.RenameTable(d_str + oldTblSuffix, d_str + newTblSuffix);
            progressContext.Step();

            //rename the profile name
            AstorSettings.Instance.RenameProfile(oldProfile, newProfile);
            progressContext.Step();

            //Rename the relevant cache references
            for (int i = 0; i < _defaultsDatabaseCache.Count; i++)
                if (_defaultsDatabaseCache[i].profileName == oldProfile)
                {
                    // The struct copy is edited, then the old entry is removed and the copy
                    // appended, so the renamed profile moves to the end of the cache.
                    ProfileData data = _defaultsDatabaseCache[i];
                    data.profileName = newProfile;
                    _defaultsDatabaseCache.RemoveAt(i);
                    _defaultsDatabaseCache.Add(data);
                    break;
                }
            progressContext.Step();

            //Update the GUI elements
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                   new SendOrPostCallback(delegate(Object o) { CbProfileList.Items.Remove(oldProfile); }),
                                   null);
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                   new SendOrPostCallback(delegate(Object o) { CbProfileList.Items.Add(newProfile); }),
                                   null);
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                   new SendOrPostCallback(
                                       delegate(Object o) { CbProfileList.SetValue(ComboBox.SelectedItemProperty, newProfile); }), null);
            // With the older layout, the registry setting and label change only if the renamed
            // profile was current. Otherwise the label is reread from the settings database after
            // the rename.
            if (IsPreCastorDatabase)
            {
                if (currProfile == oldProfile)
                {
                    Microsoft.VisualBasic.Interaction.SaveSetting("Management Tools",
                                                                  "Position", "ActualProfile", newProfile);
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                    {
                        TxtCurrentProfile.Text = newProfile;
                    }), null);
                }
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    TxtCurrentProfile.Text = AstorSettings.Instance.GetDefaultsCurrentProfile();
                }), null);
            }

            progressContext.Finish();
        }

        private void CopyProfileClick(object sender, RoutedEventArgs e)
        {
            BridetraInputDlg inputDlg = new BridetraInputDlg();
            if (inputDlg.DoModal() == BridetraInputDlg.IDCANCEL)
                return;

            if (!IsNamingStringValid(inputDlg.InputText))
                return;

            // The new name comes first, then the source profile selected in the combo; CopyProfile
            // reads them in that order.
            tempThreadingData.Add(inputDlg.InputText);
            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            new ProgressWindow(new ProgressWorkerDelegate(CopyProfile));
        }

        private void CopyProfile(IProgressContext progressContext)
        {
            string newProfile = tempThreadingData[0];
            string currentProfile = tempThreadingData[1];
            tempThreadingData.Clear();
            progressContext.SetSteps(4);
            
            //DEFAULTS INT (Double), DBL (Float), STR (Text)

            //create the new so to be physical table to connect DB against
            CreateTablesCopyTo(currentProfile, newProfile);
            progressContext.Step();

            //save the results into cache for easy retrieval
            AddTablesToCache(progressContext, newProfile);

            AstorSettings.Instance.AddProfile(newProfile);
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                CbProfileList.Items.Add(newProfile);
            }), null);
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                CbProfileList.SetValue(ComboBox.SelectedItemProperty, newProfile);
            }), null);

            progressContext.Finish();
        }

        private void ResetProfileClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = BridetraMessageBox.Show(IDS_MESSAGE_RESET, Application.Current.MainWindow.Title,
                                                            MessageBoxImage.Question, MessageBoxButton.YesNo);
            // Only a No answer returns; any other result continues with the reset.
            if (result == MessageBoxResult.No)
                return;

            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            new ProgressWindow(new ProgressWorkerDelegate(ResetProfile));
        }

        private void ResetProfile(IProgressContext progressContext)
        {
            string selectedProfile = tempThreadingData[0];
            tempThreadingData.Clear();

            //DEFAULTS INT (Double), DBL (Float), STR (Text)
            progressContext.SetSteps(4);

            // Overwrites the selected profile's tables with the Original copies. The live tables
            // aren't touched, so a current profile's active values stay until it is set current
            // again.
            CreateTablesCopyTo("Original", selectedProfile);
            progressContext.Step();
            
            //remove the existing cache
            for (int i = 0; i < _defaultsDatabaseCache.Count; i++)
                if (_defaultsDatabaseCache[i].profileName == selectedProfile)
                {
                    // The cache entry is reloaded only if one exists; otherwise the three read
                    // steps are skipped and Finish closes the bar early.
                    _defaultsDatabaseCache.RemoveAt(i);
                    AddTablesToCache(progressContext, selectedProfile);
                    break;
                }

            //since we are remove DB connection to check. Try to refresh the frame.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                // RefreshDefaultsUI touches controls, so it is queued on the Dispatcher.
                RefreshDefaultsUI();
            }), null);

            progressContext.Finish();
        }

        private void DeleteProfileClick(object sender, RoutedEventArgs e)
        {
            // The last remaining profile can't be deleted; a message explains instead.
            if (CbProfileList.Items.Count == 1)
            {
                BridetraMessageBox.Show(IDS_DELETE_ERROR, Application.Current.MainWindow.Title, MessageBoxImage.Asterisk);
                return;
            }

            MessageBoxResult result = BridetraMessageBox.Show(IDS_MESSAGE_DELETE, Application.Current.MainWindow.Title, MessageBoxImage.Question, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.No)
                return;

            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            tempThreadingData.Add(TxtCurrentProfile.Text as string);
            // The profile is removed from the combo before Items[0] is read, so the replacement is
            // the first remaining profile and never the one being deleted.
            CbProfileList.Items.Remove(CbProfileList.SelectedItem);
            tempThreadingData.Add(CbProfileList.Items[0] as string);
            new ProgressWindow(new ProgressWorkerDelegate(DeleteProfile));
        }

        private void DeleteProfile(IProgressContext progressContext)
        {
            string selectedProfile = tempThreadingData[0];
            string previousProfile = tempThreadingData[1];
            string replaceProfile = tempThreadingData[2];
            tempThreadingData.Clear();
            // Drops the three tables and removes the cache entry and settings record, one step per
            // table and one for the record.
            progressContext.SetSteps(4);

            //DEFAULTS INT (Double), DBL (Float), STR (Text)
            string d_int = DefaultDb.Default_INT.ToString();
            string d_dbl = DefaultDb.Default_DBL.ToString();
            string d_str = DefaultDb.Default_STR.ToString();
            string tblSuffix = "_" + selectedProfile;
            
            //drop the DB table
            AstorSettings.Instance.DropTable(d_int + tblSuffix);
            progressContext.Step();
            AstorSettings.Instance.DropTable(d_dbl + tblSuffix);
            progressContext.Step();
            AstorSettings.Instance.DropTable(d_str + tblSuffix);
            progressContext.Step();

            //remove the cache for the profile
            for (int i = 0; i < _defaultsDatabaseCache.Count; i++)
                if (_defaultsDatabaseCache[i].profileName == selectedProfile)
                {
                    _defaultsDatabaseCache.RemoveAt(i);
                    break;
                }

            //remove the profile in settings db
            AstorSettings.Instance.DeleteProfile(selectedProfile);
            progressContext.Step();

            // When the deleted profile was current, the replacement becomes current in the
            // registry or settings database and in the label; the live tables are not recopied
            // from it.
            if (selectedProfile == previousProfile)
            {
                if (IsPreCastorDatabase)
                    Microsoft.VisualBasic.Interaction.SaveSetting("Management Tools",
                                                              "Position", "ActualProfile", replaceProfile);
                else
                    AstorSettings.Instance.SetProfileAsDefault(replaceProfile);

                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    TxtCurrentProfile.Text = replaceProfile;
                }), null);
            }

            Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
            {
                // Moves the combo to the first remaining profile.
                CbProfileList.SetValue(ComboBox.SelectedIndexProperty, 0);
            }), null);

            progressContext.Finish();
        }

        private void ExportProfileClick(object sender, RoutedEventArgs e)
        {
            string fileName = DefaultsFiler.GetFileLocation(true);
            // An empty file name ends the command with nothing exported.
            if (String.IsNullOrEmpty(fileName))
                return;

            tempThreadingData.Add(fileName);
            tempThreadingData.Add(CbProfileList.SelectedItem as string);
            new ProgressWindow(new ProgressWorkerDelegate(ExportProfile));
        }
        
        private void ExportProfile(IProgressContext progressContext)
        {
            // Writes the selected profile's three value tables, together with the shared subgroup,
            // group and assignment tables, into one DataSet file. Any exception is logged, the
            // progress window is finished, and the localized database error is shown with the
            // exception message.
            try
            {
                string fileName = tempThreadingData[0];
                string selectedProfile = tempThreadingData[1];
                tempThreadingData.Clear();

                ProfileData rowReturn = new ProfileData();
                foreach (ProfileData row in _defaultsDatabaseCache)
                    if (row.profileName == selectedProfile)
                    {
                        rowReturn = row;
                        break;
                    }

                // Table names are set to the bare base names, so the file holds the same names
                // whatever profile it came from.
                rowReturn.defaultInt.TableName = DefaultDb.Default_INT.ToString();
                rowReturn.defaultDbl.TableName = DefaultDb.Default_DBL.ToString();
                rowReturn.defaultStr.TableName = DefaultDb.Default_STR.ToString();

                //how many intervals on progress bar, and then call method inside database
                progressContext.SetSteps(6);
                // Copies are needed because a DataTable can belong to only one DataSet. An empty
                // Default_SubGroups table is written when the subgroup cache is null, so the file
                // always has six tables.
                DataSet tableDBData = new DataSet
                {
                    Tables =
                    {
                        rowReturn.defaultInt.Copy(),
                        rowReturn.defaultDbl.Copy(),
                        rowReturn.defaultStr.Copy(),

                        (_defaultsSubGroupsCache ?? new DataTable(DefaultDb.Default_SubGroups.ToString())).Copy(),
                        _defaultsGroupsCache.Copy(),
                        _defaultsAssignCache.Copy()
                    }
                };

                DefaultsFiler.WriteTableToFile(tableDBData, fileName);
                progressContext.Finish();
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                progressContext.Finish();
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    BridetraMessageBox.Show(IDS_DATABASE_ERROR + ex.Message, Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                }), null);
            }
        }

        private void ImportProfileClick(object sender, RoutedEventArgs e)
        {
            string fileName = DefaultsFiler.GetFileLocation(false);
            if (String.IsNullOrEmpty(fileName))
                return;

            BridetraInputDlg inputDlg = new BridetraInputDlg();
            if (inputDlg.DoModal() == BridetraInputDlg.IDCANCEL)
                return;

            if (!IsNamingStringValid(inputDlg.InputText))
                return;

            // The file name comes first, then the new profile name; ImportProfile reads them in
            // that order.
            tempThreadingData.Add(fileName);
            tempThreadingData.Add(inputDlg.InputText);
            new ProgressWindow(new ProgressWorkerDelegate(ImportProfile));
        }

        private void ImportProfile(IProgressContext progressContext)
        {
            // Creates a profile from a file. Copies of the first cached profile's tables and of
            // the shared tables give DefaultsFiler six tables to fill. The filled tables are then
            // registered in the settings database, the profile record is added, and the caches are
            // replaced. Nine steps are taken on success, and the subgroup step is counted even
            // when that table is skipped.
            try
            {
                string fileName = tempThreadingData[0];
                string newProfile = tempThreadingData[1];
                tempThreadingData.Clear();
                progressContext.SetSteps(9);

                List<DataTable> tableDBData = new List<DataTable>();
                // Entry 0 requires at least one cached profile.
                tableDBData.Add(_defaultsDatabaseCache[0].defaultInt.Copy());
                tableDBData.Add(_defaultsDatabaseCache[0].defaultDbl.Copy());
                tableDBData.Add(_defaultsDatabaseCache[0].defaultStr.Copy());
                tableDBData.Add((_defaultsSubGroupsCache ?? new DataTable(DefaultDb.Default_SubGroups.ToString())).Copy());
                tableDBData.Add(_defaultsGroupsCache.Copy());
                tableDBData.Add(_defaultsAssignCache.Copy());

                //how many intervals on progress bar, and then call method inside database
                DefaultsFiler.ReadTableFromFile(ref tableDBData, fileName, newProfile);

                ProfileData profile = new ProfileData
                {
                    profileName = newProfile,
                    defaultInt = tableDBData[0],
                    defaultDbl = tableDBData[1],
                    defaultStr = tableDBData[2]
                };
                progressContext.Step();

                //update the database connectivity                
                AstorSettings.Instance.AddDefaultsTable(tableDBData[0], DefaultDb.Default_INT.ToString());
                progressContext.Step();
                AstorSettings.Instance.AddDefaultsTable(tableDBData[1], DefaultDb.Default_DBL.ToString());
                progressContext.Step();
                AstorSettings.Instance.AddDefaultsTable(tableDBData[2], DefaultDb.Default_STR.ToString());
                progressContext.Step();
                // The older layout has no subgroups table, so none is added.
                if (!IsPreCastorDatabase)
                    AstorSettings.Instance.AddTable(tableDBData[3]);
                progressContext.Step();
                AstorSettings.Instance.AddTable(tableDBData[4]);
                progressContext.Step();
                AstorSettings.Instance.AddTable(tableDBData[5]);
                progressContext.Step();

                AstorSettings.Instance.AddProfile(newProfile);
                progressContext.Step();

                //save data in GUI cache
                _defaultsDatabaseCache.Add(profile);
                // The shared caches now point at the imported tables, so every profile's tree uses
                // the imported groups and assignments.
                _defaultsSubGroupsCache = tableDBData[3];
                _defaultsGroupsCache = tableDBData[4];
                _defaultsAssignCache = tableDBData[5];
                progressContext.Step();
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    CbProfileList.Items.Add(newProfile);
                }), null);
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    CbProfileList.SetValue(ComboBox.SelectedItemProperty, newProfile);
                }), null);

                progressContext.Finish();
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                progressContext.Finish();
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(Object o)
                {
                    BridetraMessageBox.Show(IDS_DATABASE_ERROR + ex.Message, Application.Current.MainWindow.Title, MessageBoxImage.Hand);
                }), null);
            }
        }
        
        private void LoadProfileClick(object sender, RoutedEventArgs e)
        {
            // Late binding through reflection, so no type library of the host application is
            // referenced.
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            //try with acad
            object app = null;

            try
            {
                // Marshal.GetActiveObject finds a running COM server by ProgID and throws when
                // none is running; the empty catch turns that into a silent skip.
                app = Marshal.GetActiveObject("Autocad.Application");
                if (app != null)
                {
                    object document = app.GetType().InvokeMember("activeDocument", flags | BindingFlags.GetProperty, null, app, null);
                    if (document != null)
                        document.GetType().InvokeMember("sendcommand", flags | BindingFlags.InvokeMethod, null, document, new object[] { "Astm4ReopenDatabase " });
                }
            }
            catch { }

            //try with icad
            try
            {
                // The second host is tried even when the first call succeeded, so each running
                // application receives the command.
                app = Marshal.GetActiveObject("Icad.Application");
                if (app != null)
                    app.GetType().InvokeMember("RunCommand", flags | BindingFlags.InvokeMethod, null, app, new object[] { "Astm4ReopenDatabase " });
            }
            catch { }
        }

        private void FilterChecked(object sender, RoutedEventArgs e)
        {
            // Focuses and clears the filter text. Clear raises TextChanged only when there was
            // text, and the empty text makes IsFilterEnabled report None.
            EditFilter.Focus();
            EditFilter.Clear();
        }

        private void FilterUnchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking rebuilds the tree with every row shown.
            RefreshDefaultsUI();
        }

        private void EditFilterChanged(object sender, TextChangedEventArgs e)
        {
            // Each change to the filter text rebuilds the tree; Handled stops the routed event
            // from reaching enclosing elements.
            RefreshDefaultsUI();
            e.Handled = true;
        }

        private void ComboFilterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so Handled keeps this combo's change from reaching
            // handlers on ancestors such as the profile combo's container.
            RefreshDefaultsUI();
            e.Handled = true;
        }

        #endregion

        #region Localization

        /// <summary>
        /// Each field starts out holding its own prompt key. InitializePrompts swaps in the
        /// looked-up text for the fields used in messages; the rest serve only as keys.
        /// </summary>
        private string IDS_BALOON_EROR = "IDS_BALOON_EROR";
        private string IDS_COLUMN_PROPERTY = "IDS_COLUMN_PROPERTY";
        private string IDS_COLUMN_VALUE = "IDS_COLUMN_VALUE";
        private string IDS_DATABASE_ERROR = "IDS_DATABASE_ERROR";
        private string IDS_FILTER = "IDS_FILTER";
        private string IDS_FILTER_LONG = "IDS_FILTER_LONG";
        private string IDS_FILTER_SHORT = "IDS_FILTER_SHORT";
        private string IDS_FILTER_SHORT_LONG = "IDS_FILTER_SHORT_LONG";
        private string IDS_RELOAD = "IDS_RELOAD";
        private string IDS_TT_COPY = "IDS_TT_COPY";
        private string IDS_TT_DELETE = "IDS_TT_DELETE";
        private string IDS_TT_EXPORT = "IDS_TT_EXPORT";
        private string IDS_TT_IMPORT = "IDS_TT_IMPORT";
        private string IDS_TT_MCURRENT = "IDS_TT_MCURRENT";
        private string IDS_TT_NEW = "IDS_TT_NEW";
        private string IDS_TT_PROFILE = "IDS_TT_PROFILE";
        private string IDS_TT_RENAME = "IDS_TT_RENAME";
        private string IDS_TT_RESET = "IDS_TT_RESET";
        private string IDS_TT_SELECTION = "IDS_TT_SELECTION";
        private string IDS_NAMING_ERROR = "IDS_NAMING_ERROR";
        private string IDS_MESSAGE_RESET = "IDS_MESSAGE_RESET";
        private string IDS_MESSAGE_DELETE = "IDS_MESSAGE_DELETE";
        private string IDS_DELETE_ERROR = "IDS_DELETE_ERROR";

        /// <summary>
        /// Loads localized text for headers, tooltips and filter modes, and replaces the message
        /// fields with their text. The filter-mode items must be added in the order short, long,
        /// both, because IsFilterEnabled maps them by index.
        /// </summary>
        void InitializePrompts()
        {
            // The balloon text comes from the control prompt class; everything below comes from
            // the defaults class.
            _errorBaloon.SetInformation(OleDbReader.ReadPrompt(IDS_BALOON_EROR, OleDbReader.PromptClass.BridetraControl));

            ColumnProperty.Header =  OleDbReader.ReadPrompt(IDS_COLUMN_PROPERTY, OleDbReader.PromptClass.BridetraDefaults);
            ColumnValue.Header = OleDbReader.ReadPrompt(IDS_COLUMN_VALUE, OleDbReader.PromptClass.BridetraDefaults);
            IDS_DATABASE_ERROR = OleDbReader.ReadPrompt(IDS_DATABASE_ERROR, OleDbReader.PromptClass.BridetraDefaults);
            ChkFilter.Content = OleDbReader.ReadPrompt(IDS_FILTER, OleDbReader.PromptClass.BridetraDefaults);

            CbFilterUsage.Items.Clear();
            CbFilterUsage.Items.Add(OleDbReader.ReadPrompt(IDS_FILTER_SHORT, OleDbReader.PromptClass.BridetraDefaults));
            CbFilterUsage.Items.Add(OleDbReader.ReadPrompt(IDS_FILTER_LONG, OleDbReader.PromptClass.BridetraDefaults));
            CbFilterUsage.Items.Add(OleDbReader.ReadPrompt(IDS_FILTER_SHORT_LONG, OleDbReader.PromptClass.BridetraDefaults));
            BnLoadProfile.ToolTip = OleDbReader.ReadPrompt(IDS_RELOAD, OleDbReader.PromptClass.BridetraDefaults);
            BnCopyProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_COPY, OleDbReader.PromptClass.BridetraDefaults);
            BnDeleteProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_DELETE, OleDbReader.PromptClass.BridetraDefaults);
            BnExportProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_EXPORT, OleDbReader.PromptClass.BridetraDefaults);
            BnImportProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_IMPORT, OleDbReader.PromptClass.BridetraDefaults);
            BnSetCurrentProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_MCURRENT, OleDbReader.PromptClass.BridetraDefaults);
            BnNewProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_NEW, OleDbReader.PromptClass.BridetraDefaults);
            TxtCurrentProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_PROFILE, OleDbReader.PromptClass.BridetraDefaults);
            BnRenameProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_RENAME, OleDbReader.PromptClass.BridetraDefaults);
            BnResetProfile.ToolTip = OleDbReader.ReadPrompt(IDS_TT_RESET, OleDbReader.PromptClass.BridetraDefaults);
            CbProfileList.ToolTip = OleDbReader.ReadPrompt(IDS_TT_SELECTION, OleDbReader.PromptClass.BridetraDefaults);

            IDS_NAMING_ERROR = OleDbReader.ReadPrompt(IDS_NAMING_ERROR, OleDbReader.PromptClass.BridetraDefaults);
            IDS_MESSAGE_RESET = OleDbReader.ReadPrompt(IDS_MESSAGE_RESET, OleDbReader.PromptClass.BridetraDefaults);
            IDS_MESSAGE_DELETE = OleDbReader.ReadPrompt(IDS_MESSAGE_DELETE, OleDbReader.PromptClass.BridetraDefaults);
            IDS_DELETE_ERROR = OleDbReader.ReadPrompt(IDS_DELETE_ERROR, OleDbReader.PromptClass.BridetraDefaults);
        }

        #endregion
    }
}
