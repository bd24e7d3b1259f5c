/*
 * A WPF user control that edits stud definitions. A side list of stud names feeds a chain of combo
 * boxes (name, grade, diameter, source). Each selection handler filters the shared StudSettings
 * table and takes the next value from the first matching row, ending in loadBoltSettings, which
 * binds the grid to a filtered view of StudSettingsConv. StudSettings holds the stored rows and
 * StudSettingsConv the same rows in the unit sets read by SetUnits. Apply writes edits into
 * StudSettingsConv, converts them back, saves and reloads. Menu and toolbar actions rename,
 * duplicate, delete, import and export studs.
 */
namespace ControlLibrary
{
	using System;
    using System.Collections;
	using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using Microsoft.Win32;
    using DotNetRoots.Utilities;
    using DotNetRoots.DatabaseAccess;
    using System.Data;
    using System.Windows.Controls;
    using Utility = DotNetRoots.Utilities.Utilities;
    using DotNetRoots.OleDbInterface;
    using System.Text.RegularExpressions;
    using DotNetRoots.Units;


    public partial class WindowSS : UserControl
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first so the named elements exist. astBase is assigned
        /// before loadSideBar because building the list calls LoadBolts. SetUnits runs before the
        /// converted table and the diameter list are built, since both read unitSetDistance.
        /// </summary>
        public WindowSS()
		{
            InitializeComponent();

            this.astBase = AstorBase.Instance;
            this.astSettings = AstorSettings.Instance;
            // The author value is passed as the owner whenever a stud, a grade or a new grid row
            // is written.
            this.author = astSettings.GetDefaultString("ODBC_OwnerKey");

			SetUnits();
            InitializePrompts();

            loadSideBar();

            // StudSettings keeps the stored values, while StudSettingsConv is built from the unit
            // sets chosen in SetUnits; both are rebuilt after saves, deletes and imports.
            this.StudSettings = astBase.GetSetBoltsTable();
            this.StudSettingsConv = astBase.GetConvertedSetBoltsTable(unitSetDistance, unitSetWeight);
            this.StudSources = astBase.GetSourcesTable();
            this.StudDiameters = astBase.GetStudDiametersTable();
            this.StudGrades = astBase.GetStudGradeTable();

            // The three combo boxes are loaded once here and reloaded only after an import or
            // after a new grade, source or diameter is added.
            LoadDiameters(cboStudDiameter);
            LoadGrade(cboStudGrade);
            LoadSources(cboStudSource);
            // Both export buttons stay disabled until a stud is picked in the side list, where
            // listBox_SelectionChanged enables them.
            IsNewStud = false;
            ExportFullButton.IsEnabled = false;
            ExportSingleButton.IsEnabled = false;
		}

        #endregion

        #region initialize

        /// <summary>
        /// Every visible label, button caption, tab header and tooltip comes from a prompt lookup;
        /// the single "new" prompt is reused for all four New buttons.
        /// </summary>
        private void InitializePrompts()
        {
            string sgrade = OleDbReader.ReadPrompt(this.sGRADE, OleDbReader.PromptClass.BridetraControl);
            string stype = OleDbReader.ReadPrompt(this.sTYPE, OleDbReader.PromptClass.BridetraControl);
            string sdiameter = OleDbReader.ReadPrompt(this.sDIAMETER, OleDbReader.PromptClass.BridetraControl);
            string ssource = OleDbReader.ReadPrompt(this.sSOURCE, OleDbReader.PromptClass.BridetraControl);
            string snew = OleDbReader.ReadPrompt(this.sNEW, OleDbReader.PromptClass.BridetraControl);
            string sapply = OleDbReader.ReadPrompt(this.sAPPLY, OleDbReader.PromptClass.BridetraControl);

            this.lblBoltsA.Content = OleDbReader.ReadPrompt(this.sA, OleDbReader.PromptClass.BridetraControl);
            this.lblBoltsB.Content = OleDbReader.ReadPrompt(this.sB, OleDbReader.PromptClass.BridetraControl);
            this.lblBoltsCorners.Content = OleDbReader.ReadPrompt(this.sNUMCORNERS, OleDbReader.PromptClass.BridetraControl);
            this.lblBoltName.Content = OleDbReader.ReadPrompt(this.sANCHORNAME, OleDbReader.PromptClass.BridetraControl);
            this.lblBoltGrade.Content = sgrade;
            this.lblBoltDiameter.Content = sdiameter;
            this.lblBoltSource.Content = ssource;
            this.btnBoltNewDiam.Content = snew;
            this.btnBoltNewSource.Content = snew;
            this.btnNewBoltName.Content = snew;
            this.btnNewBoltGrade.Content = snew;
            this.btnBoltApply.Content = sapply;
            this.ParamTab.Header = OleDbReader.ReadPrompt(this.sGENERAL, OleDbReader.PromptClass.BridetraControl);
            this.GeometryTab.Header = OleDbReader.ReadPrompt(this.sGEOMETRY, OleDbReader.PromptClass.BridetraControl);
            this.ImportButton.ToolTip = OleDbReader.ReadPrompt(this.sIMPORT, OleDbReader.PromptClass.BridetraControl);
            this.ExportSingleButton.ToolTip = OleDbReader.ReadPrompt(this.sEXPORTSINGLE, OleDbReader.PromptClass.BridetraControl);
            this.ExportFullButton.ToolTip = OleDbReader.ReadPrompt(this.sEXPORTFULL, OleDbReader.PromptClass.BridetraControl);
        }

        /// <summary>
        /// Defaults apply for any value missing from the registry; the current user key is tried
        /// first, then the local machine key. A failure is only logged, and the unit sets are then
        /// built from the defaults and any values read before it.
        /// </summary>
        private void SetUnits()
		{
			int lengthFormat = 3;
			int lengthPrec = 3;
			int bu = 5;
			double lengthFactor = 1.0;
			int weightPrec = 111;
			int weightFormat = 1009;
			int weightBU = 1009;
			double weightFactor = 1.0;
			try
			{
				
				// Open the key which contains the unit settings.	
                RegistryKey currentUser = Registry.CurrentUser.OpenSubKey(UnitSelectionWindow.UnitsRegistryPath, true);
				
                // The current-user key is opened writable and the local-machine fallback
                // read-only, though only reads are made from either.
                if (currentUser == null)
                {
                    currentUser = Registry.LocalMachine.OpenSubKey(UnitSelectionWindow.UnitsRegistryPath, false);
                }
								
				if (currentUser != null)
				{
					string sReturn = (string)currentUser.GetValue(UnitSelectionWindow.LengthUnit);
					if (sReturn != "")
					{
						Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.LengthFormat);
					// IsNullOrEmpty covers both a missing value, for which GetValue returns null,
					// and an empty string. The cast to string throws InvalidCastException when the
					// value is stored as a numeric registry type, and the catch below logs it.
					if (!string.IsNullOrEmpty(sReturn))
					{
						lengthFormat = Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.LengthPrec);
					if (!string.IsNullOrEmpty(sReturn))
					{
						lengthPrec = Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.LengthBU);
					if (!string.IsNullOrEmpty(sReturn))
					{
						bu = Convert.ToInt32(sReturn);
					}

					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.LengthFactor);
					if (!string.IsNullOrEmpty(sReturn))
					{
						lengthFactor = Convert.ToDouble(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.WeightUnit);
					if (sReturn != "")
					{
						Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.WeightPrec);
					if (!string.IsNullOrEmpty(sReturn))
					{
						weightPrec = Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.WeightFormat);
					if (!string.IsNullOrEmpty(sReturn))
					{
						weightFormat = Convert.ToInt32(sReturn);
					}
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.WeightBU);
					if (!string.IsNullOrEmpty(sReturn))
					{
						weightBU = Convert.ToInt32(sReturn);
					}
					
					sReturn = (string)currentUser.GetValue(UnitSelectionWindow.WeightFactor);
					if (!string.IsNullOrEmpty(sReturn))
					{
						weightFactor = Convert.ToDouble(sReturn);
					}
					// Close is reached only when every read above succeeds.
					currentUser.Close();
				}
				
			}
			catch (Exception e)
			{
				Utility.LogException(e);
			}
			// assign the values
			unitSetDistance = new UnitsSet();
			// Precision and factor pass through unchanged, while the integers are cast to the Unit
			// enums without a range check, so a number with no named member still becomes an enum
			// value.
			unitSetDistance.SetUnit(Unit.eUnitType.LENGTH, (Unit.eSystemUnits)bu, lengthPrec, (Unit.eSystemRepresentation)lengthFormat, lengthFactor);
			unitSetWeight = new UnitsSet();
			// The weight set is built as a FORCE unit from the weight registry values.
			unitSetWeight.SetUnit(Unit.eUnitType.FORCE, (Unit.eSystemUnits)weightBU, weightPrec, (Unit.eSystemRepresentation)weightFormat, weightFactor);
		}

		private void resetStudTab()
		{
            // Clearing the name raises its SelectionChanged when a name was selected, and
            // BoltNameChange then clears the grade, diameter and source and empties the grid
            // filter.
            cboStudName.SelectedIndex = -1;
            cboStudGrade.SelectedIndex = -1;
            cboStudDiameter.SelectedIndex = -1;
            cboStudSource.SelectedValue = -1;
        }
        #endregion

        #region Button Handlers

        /// <summary>
        /// Items are added in the order New, Rename, Duplicate, Delete. Each handler finds its list
        /// through PlacementTarget, so this menu must be attached as a ListBox's ContextMenu.
        /// </summary>
        ContextMenu createBoltMenu()
        {
            ContextMenu cm = new ContextMenu();

            MenuItem mi_new = new MenuItem();
            mi_new.Header = OleDbReader.ReadPrompt(this.sMENUNEW, OleDbReader.PromptClass.BridetraControl);
            mi_new.Click += new RoutedEventHandler(this.mnuBoltAdd_Click);
            MenuItem mi2 = new MenuItem();
            mi2.Header = OleDbReader.ReadPrompt(this.sDUPLICATE, OleDbReader.PromptClass.BridetraControl);
            mi2.Click += new RoutedEventHandler(this.mnuBoltDupe_Click);
            MenuItem mi3 = new MenuItem();
            mi3.Header = OleDbReader.ReadPrompt(this.sRENAME, OleDbReader.PromptClass.BridetraControl);
            mi3.Click += new RoutedEventHandler(this.mnuBoltRename_Click);
            MenuItem mi4 = new MenuItem();
            mi4.Header = OleDbReader.ReadPrompt(this.sDELETE, OleDbReader.PromptClass.BridetraControl);
            mi4.Click += new RoutedEventHandler(this.mnuBoltDelete_Click);

            cm.Items.Add(mi_new);
            cm.Items.Add(mi3);
            cm.Items.Add(mi2);
            cm.Items.Add(mi4);

            return cm;
        }

        private void ExportFullButton_Click(object sender, RoutedEventArgs e)
        {
            // true exports every row of the selected name; false narrows the export to the
            // selected grade and diameter.
            saveExportDB(true);
        }

        private void ExportSingleButton_Click(object sender, RoutedEventArgs e)
        {
            saveExportDB(false);
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            openExportDB();
        }
        #endregion

        #region Context Menu Handlers

        /// <summary>
        /// Nothing is created here; the tab is only cleared and shown, and a stud is stored later
        /// through New name and Apply.
        /// </summary>
        private void mnuBoltAdd_Click(object sender, RoutedEventArgs e)
        {
            resetStudTab();
            StudsTab.IsSelected = true;
            StudsTab.Tag = "stud";
        }

        private void mnuBoltRename_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)mi.Parent;
            // PlacementTarget is the list the menu was opened on, and its SelectedValue is the key
            // column set by LoadBolts.
            ListBox lb = (ListBox)cm.PlacementTarget;
            if (lb != null)
            {
                if (lb.SelectedValue != null)
                {
                    InputDialog d = new InputDialog();
                    d.Owner = Application.Current.MainWindow;
                    d.Title = OleDbReader.ReadPrompt(this.sNEWNAME, OleDbReader.PromptClass.BridetraControl);
                    d.NameLabel.Text = OleDbReader.ReadPrompt(this.sNAME, OleDbReader.PromptClass.BridetraControl);
                    d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
                    d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
                    if (d.DoModal() == InputDialog.IDOK)
                    {
                        // A name containing an apostrophe is rejected before it reaches any filter
                        // criteria; an empty name falls through and nothing happens.
                        string btnName = d.InputName.Text.ToString();
                        bool hasInvalidChar = btnName.Contains("'");
                        if (hasInvalidChar)
                        {
                            string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                            string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                            BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                            return;
                        }
                        else if (btnName != "")
                        {
                            // Validate that it has no duplicates
                            string filteredTable = astBase.GetSetBoltsFilterCriteria(btnName, "", -1);
                            // The duplicate check searches only StudSettings rows, so the new name
                            // is refused if any row already carries it.
                            DataRow[] findrows = StudSettings.Select(filteredTable);
                            if (findrows.Length > 0)
                            {
                                string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                                string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                                BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                                // The cursor is reset before returning so an error never leaves it
                                // in its wait state.
                                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                                return;
                            }
                            string btn_name = lb.SelectedValue.ToString();
                            astBase.RenameStudFromStandard(btn_name, btnName);
                            // LoadBolts rebinds the side list; loadBoltNames rebinds the name
                            // combo and reselects the key, which starts the selection cascade
                            // again.
                            LoadBolts();
                            loadBoltNames(btn_name);
                        }
                    }
                }
            }
        }

        private void mnuBoltDelete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)mi.Parent;
            ListBox lb = (ListBox)cm.PlacementTarget;
            if (lb != null)
            {
                if (lb.SelectedValue != null)
                {
                    string studType = lb.SelectedValue.ToString();
                    string sDeleteMsg = OleDbReader.ReadPrompt(this.sDELETEMSG, OleDbReader.PromptClass.BridetraControl);

                    // This reads the name column through cboStudName.DisplayMemberPath, so it
                    // relies on loadBoltNames having run; both it and LoadBolts take that column
                    // from getStudStandard.
                    DataRowView drv = lb.Items[lb.SelectedIndex] as DataRowView;
                    string name = drv[this.cboStudName.DisplayMemberPath].ToString();
                    string message = String.Format(sDeleteMsg, name);
                    // The confirmation caption comes from the application prompt class, unlike the
                    // other prompts in this control.
                    string sCaption = OleDbReader.ReadPrompt(this.sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    MessageBoxResult result = BridetraMessageBox.Show(message, sCaption, MessageBoxImage.Question, MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                        string filterString = astBase.GetSetBoltsFilterCriteria(studType, "", -1);
                        DataRow[] foundRows = StudSettings.Select(filterString);
                        // Delete only marks the rows in memory; the marked table is then passed to
                        // SaveSetBoltsTable and the standard entry is removed separately.
                        foreach (DataRow row in foundRows)
                        {
                            row.Delete();
                        }
                        astBase.SaveSetBoltsTable(StudSettings);
                        astBase.DeleteStudFromStandard(studType);

                        // The converted table is rebuilt from stored data so the grid no longer
                        // shows the removed rows.
                        StudSettingsConv = astBase.GetConvertedSetBoltsTable(unitSetDistance, unitSetWeight);
                        LoadBolts();
                        resetStudTab();
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
        }

        private void mnuBoltDupe_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)mi.Parent;
            ListBox lb = (ListBox)cm.PlacementTarget;
            if (lb != null)
            {
                if (lb.SelectedValue != null)
                {
                    InputDialog d = new InputDialog();
                    d.Owner = Application.Current.MainWindow;
                    d.Title = OleDbReader.ReadPrompt(this.sNEWNAME, OleDbReader.PromptClass.BridetraControl);
                    d.NameLabel.Text = OleDbReader.ReadPrompt(this.sNAME, OleDbReader.PromptClass.BridetraControl);
                    d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
                    d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
                    if (d.DoModal() == InputDialog.IDOK)
                    {
                        // The wait cursor is set before validation, so each early return below
                        // resets it.
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
                        string btnName = d.InputName.Text.ToString();
                        bool hasInvalidChar = btnName.Contains("'");
                        if (hasInvalidChar)
                        {
                            string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                            string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                            BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                            Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                            return;
                        }
                        else if (btnName != "")
                        {
                            // Validate that it has no duplicates
                            string filteredTable = astBase.GetSetBoltsFilterCriteria(btnName, "", -1);
                            DataRow[] findrows = StudSettings.Select(filteredTable);
                            if (findrows.Length > 0)
                            {
                                string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                                string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                                BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                                return;
                            }
                            string btn_name = lb.SelectedValue.ToString();
                            string copyString = astBase.GetSetBoltsFilterCriteria(btn_name, "", -1);
                            // Select returns an array snapshot, so rows added in the loop below
                            // are not copied again.
                            DataRow[] copyrows = StudSettings.Select(copyString);
                            DataRow newrow;
                            // For each source row a new row is copied and renamed; a stud with
                            // three rows yields three new rows under the new name.
                            foreach (DataRow row in copyrows)
                            {
                                newrow = StudSettings.NewRow();
                                astBase.CopySetBoltsRow(newrow, row);
                                astBase.ModifyBoltStandard(newrow, btnName);
                                StudSettings.Rows.Add(newrow);
                            }
                            // The copied rows are saved before the standard entry is added, and
                            // the converted table is rebuilt afterwards so the grid sees them.
                            astBase.SaveSetBoltsTable(StudSettings);
                            astBase.AddStudToStandard(btnName, author);

                            StudSettingsConv = astBase.GetConvertedSetBoltsTable(unitSetDistance, unitSetWeight);
                            LoadBolts();
                            // The duplicate becomes the selected name, which runs the cascade for
                            // it.
                            loadBoltNames(btnName);
                        }
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
        }
        #endregion

        #region Loading Side Data

        private void loadSideBar()
        {
            string sStuds = OleDbReader.ReadPrompt(sSTUDS, OleDbReader.PromptClass.BridetraControl);
            // The expander's header shows the prompt text as given, while its Name uses the
            // sanitized form.
            Expander expStud = CreateDynamicExpanderPanel(sStuds);
            CreateExpanderListForBolt(expStud);
            RootStackPanel.Items.Add(expStud);
            // The single stud expander is opened at start so the list is visible at once.
            expStud.IsExpanded = true;
        }

        /// <summary>
        /// Non-word characters are removed from the name and a leading digit gets an underscore,
        /// because a WPF element Name must be a valid identifier.
        /// </summary>
        private Expander CreateDynamicExpanderPanel(string name)
        {
            Expander exp = new Expander();
            // FindResource throws when the style key is not found among the available resources.
            exp.Style = (Style)FindResource("PreffSizesExpanderMaster");

            String modifiedName = Utilities.ElementName(name);
            exp.Name = modifiedName;
            // The header is a horizontal panel holding one styled text block with the given name.
            StackPanel stackPanelName = new StackPanel();
            stackPanelName.Orientation = Orientation.Horizontal;

            TextBlock txtBlock = new TextBlock();
            txtBlock.Style = (Style)FindResource("TextBlockPreffSizesMasterHeader");
            txtBlock.Text = name;
            stackPanelName.Children.Add(txtBlock);

            exp.Header = stackPanelName;
            return exp;
        }

        private void CreateExpanderListForBolt(Expander expander)
        {
            // The field is assigned before LoadBolts runs, because LoadBolts binds into
            // StudListBox.
            this.StudListBox = new ListBox();
            this.StudListBox.Style = (Style)FindResource("ListBoxPreffSizes");

            // LostFocus clears the selection so that picking the same stud again raises
            // SelectionChanged again.
            this.StudListBox.LostFocus += new RoutedEventHandler(listBox_LostFocus);
            this.StudListBox.SelectionChanged += new SelectionChangedEventHandler(listBox_SelectionChanged);
            // The "stud" tag is what listBox_SelectionChanged compares against and copies into
            // StudsTab.Tag.
            this.StudListBox.Tag = "stud";
            ContextMenu cmLs = createBoltMenu();
            this.StudListBox.ContextMenu = cmLs;
            this.LoadBolts();

            // The list gets a fixed height of 400 device-independent units.
            this.StudListBox.Height = 400.0;
            expander.Content = this.StudListBox;
        }
        #endregion 

        #region Listbox Events

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // e.Source is the list that raised the event; only the "stud" tag is acted on.
            ListBox lb = (ListBox)e.Source;
            if (lb != null)
            {
                string boltType = (string)lb.Tag;
                if (lb.SelectedValue != null)
                {
                    if (boltType == "stud")
                    {
                        // If a Stud is selected, load its settings
                        IsNewStud = false;
                        // Passing the key to loadBoltNames sets the name combo, whose handler then
                        // fills grade, diameter, source and grid.
                        loadBoltNames(lb.SelectedValue.ToString());
                        this.StudsTab.IsSelected = true;
                        this.StudsTab.Tag = boltType;
                        // Exports become available only once a stored stud has been picked.
                        ExportFullButton.IsEnabled = true;
                        ExportSingleButton.IsEnabled = true;
                    }
                }
            }
        }

        private void listBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            if (lb != null)
            {
                // With the selection cleared, a later click on the same item is a change and
                // reloads that stud.
                lb.SelectedItem = null;
            }
        }

        private void LoadBolts()
        {
            string sKeyField;
            string sNameField;

            // getStudStandard returns the name field first and the key field second.
            DataTable table = astBase.getStudStandard(out sNameField, out sKeyField);

            if (table != null)
            {
                // The list is sorted by display name while selection works on the key column.
                table.DefaultView.Sort = sNameField + " ASC";
                this.StudListBox.ItemsSource = table.DefaultView;
                this.StudListBox.DisplayMemberPath = sNameField;
                this.StudListBox.SelectedValuePath = sKeyField;
            }
        }

        private void LoadGrade(ComboBox cb)
        {
            // Sorting
            string sKeyField;
            string sNameField;
            // getStudGrades returns the key field first and the name field second, the reverse of
            // getStudStandard.
            DataTable table = astBase.getStudGrades(out sKeyField, out sNameField);

            if (table != null)
            {
                table.DefaultView.Sort = sNameField + " ASC";
                cb.ItemsSource = table.DefaultView;
                cb.DisplayMemberPath = sNameField;
                cb.SelectedValuePath = sKeyField;
            }
        }

        private void LoadSources(ComboBox cb)
        {
            // Sorting
            string sKeyField;
            string sNameField;
            DataTable table = astBase.getSources(out sKeyField, out sNameField);

            if (table != null)
            {
                // Sources are sorted by display name and selected by key, as with grades.
                table.DefaultView.Sort = sNameField + " ASC";
                cb.ItemsSource = table.DefaultView;
                cb.DisplayMemberPath = sNameField;
                cb.SelectedValuePath = sKeyField;
            }
        }

        private void LoadDiameters(ComboBox cb)
        {
            // Sorting
            string sKeyField;
            string sNameField;
            DataTable table = astBase.getStudDiameters(out sKeyField, out sNameField);

            if (table != null)
            {
                // A string "Display" column is added and filled with each key formatted by the
                // current length unit. The view sorts on the numeric key, so 8 comes before 10,
                // whereas a text sort of the display strings would put "10" first.
                DataColumn dc = new DataColumn();
                dc.DataType = Type.GetType("System.String");
                sNameField = "Display";
                dc.ColumnName = sNameField;
                table.Columns.Add(dc);
                foreach (DataRow row in table.Rows)
                {
                    double value = Convert.ToDouble(row[sKeyField]);
                    string dispStr = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDisplayString(value, false, false, false, false, ' ');
                    row[sNameField] = dispStr;
                }
                table.DefaultView.Sort = sKeyField + " ASC";
                cb.ItemsSource = table.DefaultView;
                cb.DisplayMemberPath = sNameField;
                cb.SelectedValuePath = sKeyField;
            }
        }

        #endregion

        #region Sources/Diameter/GRade Button Events

        /// <summary>
        /// Event handler for New button
        /// </summary>
        private void btnNewSource_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button with a Tag set; a null Tag throws here before the dialog
            // opens.
            Button btn = sender as Button;
            string Tag = btn.Tag.ToString();

            SourceInputDlg d = new SourceInputDlg();
            d.Owner = Application.Current.MainWindow;
            d.Title = OleDbReader.ReadPrompt(this.sNEWSOURCE, OleDbReader.PromptClass.BridetraControl);
            d.NameLabel.Text = OleDbReader.ReadPrompt(this.sNAME, OleDbReader.PromptClass.BridetraControl);
            d.DescLabel.Text = OleDbReader.ReadPrompt(this.sDESCR, OleDbReader.PromptClass.BridetraControl);
            d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
            d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
            if (d.DoModal() == SourceInputDlg.IDOK)
            {
                string btnName = d.InputName.Text.ToString();
                bool hasInvalidChar = btnName.Contains("'");
                if (hasInvalidChar)
                {
                    string message = OleDbReader.ReadPrompt(this.sINVALIDSOURCE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                    BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                    return;
                }
                else if (btnName != "")
                {
                    // An existing source is not added again, yet it is still selected below.
                    string filteredTable = astBase.CreateSearchParameters4Sources(btnName);
                    DataRow[] dr = StudSources.Select(filteredTable);
                    if (dr.Length == 0)
                    {
                        DataRow newrow = StudSources.NewRow();
                        // The description is read only when a new source row is created.
                        string btnDesc = d.InputDesc.Text.ToString();
                        astBase.CreateSourcesRow(newrow, btnName, btnDesc);
                        StudSources.Rows.Add(newrow);
                        astBase.SaveSourcesTable(StudSources);
                        LoadSources(cboStudSource);
                    }
                    cboStudSource.SelectedValue = btnName;
                }
            }
        }

        private void btnNewDiam_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string Tag = btn.Tag.ToString();

            DiameterInputDlg d = new DiameterInputDlg();
            d.Owner = Application.Current.MainWindow;
            d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
            d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
            d.lblAcross.Text = OleDbReader.ReadPrompt(this.sACROSS, OleDbReader.PromptClass.BridetraControl);
            d.lblAlong.Text = OleDbReader.ReadPrompt(this.sALONG, OleDbReader.PromptClass.BridetraControl);
            d.lblDiameter.Text = OleDbReader.ReadPrompt(this.sDIAMETER, OleDbReader.PromptClass.BridetraControl);
            d.lblIncrement.Text = OleDbReader.ReadPrompt(this.sINCREMENT, OleDbReader.PromptClass.BridetraControl);
            d.Title = OleDbReader.ReadPrompt(this.sDIAMETERDLG, OleDbReader.PromptClass.BridetraControl);
            d.lblDisplayDiameter.Text = OleDbReader.ReadPrompt(this.sDISPLAYDIAMETER, OleDbReader.PromptClass.BridetraControl);
            if (d.DoModal() == DiameterInputDlg.IDOK)
            {
                try
                {
                    double diameter = Convert.ToDouble(d.txtDiameter.Text);
                    // A diameter or increment of zero or less leaves the dialog result unused
                    // without any message.
                    if (diameter > 0)
                    {
                        double increment = Convert.ToDouble(d.txtIncrement.Text);
                        if (increment > 0)
                        {
                            // Entering diameter 20 with increment 5, for example, adds a diameter
                            // row for 20 only if none exists, then a parameter row for 20 and 5
                            // only if that pair is also absent.
                            string filteredTable = astBase.CreateSearchParameters4StudDiameters(diameter);
                            DataRow[] dr = StudDiameters.Select(filteredTable);
                            if (dr.Length == 0)
                            {
                                string dispDiam = d.txtDisplDiameter.Text;
                                double along = Convert.ToDouble(d.txtAlong.Text);
                                double across = Convert.ToDouble(d.txtAcross.Text);
                                DataRow newrow = StudDiameters.NewRow();
                                astBase.CreateStudDiametersRow(newrow, diameter, dispDiam);
                                StudDiameters.Rows.Add(newrow);
                                astBase.SaveStudDiametersTable(StudDiameters);
                                // The parameter table is fetched fresh each time rather than held
                                // in a field.
                                DataTable StudDiameterParameters = astBase.GetStudDiameterParametersTable();
                                filteredTable = astBase.CreateSearchParameters4StudDiameterParameters(diameter, increment);
                                dr = StudDiameterParameters.Select(filteredTable);
                                if (dr.Length == 0)
                                {
                                    DataRow drnew = StudDiameterParameters.NewRow();
                                    astBase.CreateStudDiameterParametersRow(drnew, diameter, increment, along, across);
                                    StudDiameterParameters.Rows.Add(drnew);
                                    astBase.SaveStudDiameterParametersTable(StudDiameterParameters);
                                }
                                // The diameter list is reloaded before selecting so the new value
                                // is present in it.
                                LoadDiameters(cboStudDiameter);
                                cboStudDiameter.SelectedValue = diameter;
                            }
                            else
                            {
                                // For an existing diameter only the selection changes; the
                                // increment, along and across values are not stored.
                                cboStudDiameter.SelectedValue = diameter;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    Utility.LogException(exp);
                }
            }
        }
        #endregion

        #region Load Bolts

        /// <summary>
        /// Rebinding and selecting the key raises cboStudName_SelectionChanged; a key not in the
        /// table leaves the index at -1, and BoltNameChange then clears the dependent fields.
        /// </summary>
        private void loadBoltNames(string key)
        {
            string sKeyField;
            string sNameField;

            DataTable table = astBase.getStudStandard(out sNameField, out sKeyField);

            if (table != null)
            {
                table.DefaultView.Sort = sNameField + " ASC";
                this.cboStudName.ItemsSource = table.DefaultView;
                this.cboStudName.DisplayMemberPath = sNameField;
                this.cboStudName.SelectedValuePath = sKeyField;
                this.cboStudName.SelectedValue = key;
            }
        }

        #endregion

        #region Handlers for Bolt Names, Grade, Diameter, Source


        private void cboStudName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BoltNameChange();
            // Marking the routed event handled keeps it from bubbling further up the element tree.
            e.Handled = true;
        }

        private void BoltNameChange()
        {
            if (cboStudName.SelectedIndex != -1)
            {
                DataTable table = StudSettings;
                DataRowView drv1 = cboStudName.Items[cboStudName.SelectedIndex] as DataRowView;
                // The name is read from the key column, the same value used as the filter key in
                // StudSettings.
                string name = drv1[this.cboStudName.SelectedValuePath].ToString();
                string criteria = astBase.GetSetBoltsFilterCriteria(name, "", -1);
                // The filter is applied to the shared DefaultView, copied out with ToTable and
                // then cleared, because the other handlers reuse that view and expect it
                // unfiltered.
                table.DefaultView.RowFilter = criteria;
                DataView dataView = table.DefaultView;
                DataTable filteredTable = dataView.ToTable();
                table.DefaultView.RowFilter = "";
                if (filteredTable.Rows.Count > 0)
                {
                    // Unchecking the toggles runs their Unchecked handlers, which restore the full
                    // grade and diameter lists before a grade is picked.
                    this.tbStudGrade.IsChecked = false;
                    this.tbStudDiameter.IsChecked = false;

                    string sstandard;
                    string sgrade;
                    double adnom;
                    double across;
                    double along;
                    int acorners;
                    string ssource;
                    // Only the grade of the first matching row is used; the diameter comes later
                    // from the grade handler.
                    astBase.GetStudSetBoltsRowValues(filteredTable.Rows[0], out sstandard, out sgrade, out adnom, out across, out along, out acorners, out ssource);
                    // Setting the index to -1 first forces a selection change even when the grade
                    // is the same, so the grade handler always runs again and refreshes the
                    // diameter.
                    this.cboStudGrade.SelectedIndex = -1;
                    this.cboStudGrade.SelectedValue = sgrade;
                }
                else
                {
                    this.cboStudGrade.SelectedIndex = -1;
                    this.cboStudDiameter.SelectedIndex = -1;
                    this.cboStudSource.SelectedIndex = -1;
                    loadBoltSettings("", "", -1);
                }
                // IsNewStud is cleared so the grade and diameter handlers continue the cascade for
                // this stored name.
                IsNewStud = false;
            }
            else
            {
                this.cboStudGrade.SelectedIndex = -1;
                this.cboStudDiameter.SelectedIndex = -1;
                this.cboStudSource.SelectedIndex = -1;
                loadBoltSettings("", "", -1);
            }
        }

        private void cboStudGrade_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While a new name is being entered, grade and diameter changes do not cascade, but
            // the event is still marked handled.
            if (!IsNewStud)
            {
                if (cboStudGrade.SelectedIndex != -1)
                {
                    if (cboStudName.SelectedIndex != -1)
                    {
                        DataTable table = StudSettings;
                        DataRowView drv1 = cboStudName.Items[cboStudName.SelectedIndex] as DataRowView;
                        string name = drv1[this.cboStudName.SelectedValuePath].ToString();
                        DataRowView drv2 = cboStudGrade.Items[cboStudGrade.SelectedIndex] as DataRowView;
                        string type = drv2[this.cboStudGrade.SelectedValuePath].ToString();
                        // The name and grade filter yields the rows from which the first diameter
                        // is taken.
                        string criteria = astBase.GetSetOfBoltsFilterCriteria(name, type, -1, "");
                        table.DefaultView.RowFilter = criteria;
                        DataView dataView = table.DefaultView;
                        DataTable filteredTable = dataView.ToTable();
                        table.DefaultView.RowFilter = "";
                        if (filteredTable.Rows.Count > 0)
                        {
                            string sstandard;
                            string sgrade;
                            string ssource;
                            double adnom;
                            double across;
                            double along;
                            int acorners;
                            astBase.GetStudSetBoltsRowValues(filteredTable.Rows[0], out sstandard, out sgrade, out adnom, out across, out along, out acorners, out ssource);
                            // Resetting to -1 before assigning the value makes the diameter
                            // handler run even when the diameter is unchanged.
                            this.cboStudDiameter.SelectedIndex = -1;
                            cboStudDiameter.SelectedValue = adnom;
                        }
                        else
                        {
                            this.cboStudDiameter.SelectedIndex = -1;
                            this.cboStudSource.SelectedIndex = -1;
                            loadBoltSettings("", "", -1);
                        }
                    }
                    else
                    {
                        this.cboStudDiameter.SelectedIndex = -1;
                        this.cboStudSource.SelectedIndex = -1;
                        loadBoltSettings("", "", -1);
                    }
                }
                else
                {
                    this.cboStudDiameter.SelectedIndex = -1;
                    this.cboStudSource.SelectedIndex = -1;
                    loadBoltSettings("", "", -1);
                }
            }
            e.Handled = true;
        }

        private void cboStudDiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsNewStud)
            {
                if (cboStudDiameter.SelectedIndex != -1)
                {
                    // A diameter only leads to settings when both name and grade are selected;
                    // otherwise the grid is reset to the empty criteria.
                    if (cboStudName.SelectedIndex != -1 && cboStudGrade.SelectedIndex != -1)
                    {
                        DataTable table = StudSettings;
                        DataRowView drv1 = cboStudName.Items[cboStudName.SelectedIndex] as DataRowView;
                        string name = drv1[this.cboStudName.SelectedValuePath].ToString();
                        DataRowView drv2 = cboStudGrade.Items[cboStudGrade.SelectedIndex] as DataRowView;
                        string type = drv2[this.cboStudGrade.SelectedValuePath].ToString();
                        DataRowView drv3 = cboStudDiameter.Items[cboStudDiameter.SelectedIndex] as DataRowView;
                        // The diameter key is read as a double so it matches the numeric diameter
                        // column in the filter.
                        double diameter = Convert.ToDouble(drv3[this.cboStudDiameter.SelectedValuePath]);
                        string criteria = astBase.GetSetOfBoltsFilterCriteria(name, type, diameter, "");
                        table.DefaultView.RowFilter = criteria;
                        DataView dataView = table.DefaultView;
                        DataTable filteredTable = dataView.ToTable();
                        table.DefaultView.RowFilter = "";
                        if (filteredTable.Rows.Count > 0)
                        {
                            string sstandard;
                            string sgrade;
                            double adnom;
                            double across;
                            double along;
                            int acorners;
                            string sSource;
                            astBase.GetStudSetBoltsRowValues(filteredTable.Rows[0], out sstandard, out sgrade, out adnom, out across, out along, out acorners, out sSource);
                            // The first row matching name, grade and diameter supplies the source
                            // and the arguments for loadBoltSettings.
                            this.cboStudSource.SelectedValue = sSource;
                            loadBoltSettings(sstandard, sgrade, adnom);
                        }
                        else
                        {
                            this.cboStudSource.SelectedIndex = -1;
                            loadBoltSettings("", "", -1);
                        }
                    }
                    else
                    {
                        loadBoltSettings("", "", -1);
                    }
                }
                else
                {
                    loadBoltSettings("", "", -1);
                }
            }
            e.Handled = true;
        }

        #endregion
        #region Update

        /// <summary>
        /// Event handler for Apply button
        /// </summary>
        private void btnBoltApply_Click(object sender, RoutedEventArgs e)
        {
            if (this.StudSettings != null)
            {
                try
                {
                    string name = "";
                    if (IsNewStud)
                    {
                        // For a new stud the typed combo text is the name. For a stored one
                        // SelectedValue is used, which throws when nothing is selected, and the
                        // catch below logs it.
                        name = cboStudName.Text.ToString();
                    }
                    else
                    {
                        name = cboStudName.SelectedValue.ToString();
                    }

                    string grade = "";
                    if (cboStudGrade.SelectedIndex != -1)
                    {
                        grade = cboStudGrade.SelectedValue.ToString();
                    }

                    // -1 marks that no diameter is selected.
                    double dnom = -1;
                    if (cboStudDiameter.SelectedIndex != -1)
                    {
                        dnom = Convert.ToDouble(cboStudDiameter.SelectedValue);
                    }

                    string source = "";
                    if (cboStudSource.SelectedIndex != -1)
                    {
                        source = cboStudSource.SelectedValue.ToString();
                    }
                    // Validate the name, grade, diameter and source
                    if (name == "")
                    {
                        string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                        string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                        BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                        return;
                    }

                    if (grade == "")
                    {
                        string message = OleDbReader.ReadPrompt(this.sINVALIDGRADE, OleDbReader.PromptClass.BridetraControl);
                        string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                        BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                        return;
                    }

                    // dnom < 0 catches the -1 marker. A diameter of exactly 0 passes here, fails
                    // the dnom > 0 test below and gets the general sINVALID message.
                    if (dnom < 0)
                    {
                        string message = OleDbReader.ReadPrompt(this.sINVALIDDIAMETER, OleDbReader.PromptClass.BridetraControl);
                        string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                        BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                        return;
                    }

                    if (source == "")
                    {
                        string message = OleDbReader.ReadPrompt(this.sINVALIDSOURCE, OleDbReader.PromptClass.BridetraControl);
                        string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                        BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                        return;
                    }

                    // Apply values
                    if ((name != "" && grade != "" && dnom > 0))
                    {
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                        // Text box values must be written into the converted rows before those
                        // rows are converted back into StudSettings.
                        ModifyBoltLengthGridValues();

                        // create rows for table BoltsStandards
                        astBase.AddStudToStandard(name, author);

                        // Create db table row using values on grid
                        astBase.ConvertSetBoltsTableRows(StudSettingsConv, StudSettings, unitSetDistance, unitSetWeight);
                        // StudSettings is saved only after the converted rows have been written
                        // back into it.
                        astBase.SaveSetBoltsTable(StudSettings);
                        astBase.AddStudToRelation(name, grade, dnom);
                        // IsNewStud is cleared before reloading so the selection handlers run
                        // their full cascade for the saved stud.
                        IsNewStud = false;

                        // Reload tables
                        StudSettingsConv = astBase.GetConvertedSetBoltsTable(unitSetDistance, unitSetWeight);
                        LoadBolts();
                        loadBoltNames(name);
                        cboStudName.SelectedValue = name;
                        // LoadGrade rebinds the full grade list, replacing any list filtered by
                        // the grade toggle.
                        LoadGrade(cboStudGrade);
                        cboStudGrade.SelectedValue = grade;
                        cboStudDiameter.SelectedValue = dnom;
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                    else
                    {
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                        string message = OleDbReader.ReadPrompt(this.sINVALID, OleDbReader.PromptClass.BridetraControl);
                        string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                        BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);
                    }
                }
                catch (Exception exp)
                {
                    // On failure the error is only logged and the cursor restored; no message is
                    // shown.
                    Utility.LogException(exp);
                    Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }
        #endregion

        #region

        /// <summary>
        /// Event handler for New button
        /// </summary>
        private void btnNewGrade_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string Tag = btn.Tag.ToString();

            // The wait cursor is set before the dialog is shown.
            Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            InputDialog d = new InputDialog();
            d.Owner = Application.Current.MainWindow;
            d.Title = OleDbReader.ReadPrompt(this.sNEWGRADE, OleDbReader.PromptClass.BridetraControl);
            d.NameLabel.Text = OleDbReader.ReadPrompt(this.sENTERGRADE, OleDbReader.PromptClass.BridetraControl);
            d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
            d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
            if (d.DoModal() == InputDialog.IDOK)
            {
                string grade = d.InputName.Text.ToString();
                bool hasInvalidChar = grade.Contains("'");
                if (hasInvalidChar)
                {
                    string message = OleDbReader.ReadPrompt(this.sINVALIDGRADE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                    BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                    return;
                }
                else if (grade != "")
                {
                    try
                    {
                        // An existing grade is not added again; it is just reloaded and selected.
                        string filteredTable = astBase.CreateSearchParameters4StudGrade(grade);
                        DataRow[] dr = StudGrades.Select(filteredTable);
                        if (dr.Length == 0)
                        {
                            // This is new value
                            DataRow newrow = StudGrades.NewRow();
                            // The new grade row records author as its owner.
                            astBase.CreateStudGradeRow(newrow, grade, author);
                            StudGrades.Rows.Add(newrow);
                            astBase.SaveStudGradeTable(StudGrades);
                        }
                        LoadGrade(cboStudGrade);
                        cboStudGrade.SelectedValue = grade;
                    }
                    catch (Exception exp)
                    {
                        Utility.LogException(exp);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for New button
        /// </summary>
        private void btnNewBoltName_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string Tag = btn.Tag.ToString();

            InputDialog d = new InputDialog();
            d.Owner = Application.Current.MainWindow;
            d.Title = OleDbReader.ReadPrompt(this.sNEWNAME, OleDbReader.PromptClass.BridetraControl);
            d.NameLabel.Text = OleDbReader.ReadPrompt(this.sNAME, OleDbReader.PromptClass.BridetraControl);
            d.buttonCancel.Content = OleDbReader.ReadPrompt(this.sCANCEL, OleDbReader.PromptClass.BridetraControl);
            d.buttonOK.Content = OleDbReader.ReadPrompt(this.sOK, OleDbReader.PromptClass.BridetraControl);
            if (d.DoModal() == InputDialog.IDOK)
            {
                string name = d.InputName.Text.ToString();
                bool hasInvalidChar = name.Contains("'");
                if (hasInvalidChar)
                {
                    string message = OleDbReader.ReadPrompt(this.sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                    BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);

                    return;
                }
                else if (name != "")
                {
                    try
                    {
                        // The typed name goes into the combo text. IsNewStud is set before any
                        // grade is selected, so selecting a grade below does not cascade into
                        // diameter or source.
                        cboStudName.Text = name;
                        DataTable table = StudSettings;
                        table.DefaultView.RowFilter = astBase.GetSetBoltsFilterCriteria(name, "", -1);
                        DataView dataView = table.DefaultView;
                        DataTable filteredTable = dataView.ToTable();
                        IsNewStud = true;
                        table.DefaultView.RowFilter = "";
                        // When the typed name already has rows, only its first grade is shown;
                        // otherwise the fields are cleared and the grid is reset.
                        if (filteredTable.Rows.Count > 0)
                        {
                            string sstandard;
                            string sgrade;
                            double adnom;
                            double across;
                            double along;
                            int acorners;
                            string sSource;
                            astBase.GetStudSetBoltsRowValues(filteredTable.Rows[0], out sstandard, out sgrade, out adnom, out across, out along, out acorners, out sSource);
                            this.cboStudGrade.SelectedIndex = -1;
                            this.cboStudGrade.SelectedValue = sgrade;
                        }
                        else
                        {
                            this.cboStudGrade.SelectedIndex = -1;
                            this.cboStudDiameter.SelectedIndex = -1;
                            this.cboStudSource.SelectedIndex = -1;
                            loadBoltSettings("", "", -1);
                        }
                    }
                    catch (Exception exp)
                    {
                        Utility.LogException(exp);
                    }
                }
            }
        }
        #endregion 

        #region Saving Export Database

        private void saveExportDB(bool full)
        {
          
            try
            {
                // Export is refused while a new stud has not yet been applied.
                if (!IsNewStud)
                {
                    SaveFileDialog folderDlg = new SaveFileDialog();
                    folderDlg.Filter = "Microsoft Access (.mdb)|*.mdb";
                    folderDlg.Title = OleDbReader.ReadPrompt(this.sEXPORTFILE, OleDbReader.PromptClass.BridetraControl);
                    
                    // The dialog result is not checked; a cancelled dialog leaves FileName empty,
                    // which the next test catches.
                    folderDlg.ShowDialog();

                    if (folderDlg.FileName != string.Empty)
                    {
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                        FileInfo dbFile = new FileInfo(folderDlg.FileName);
                        // The template database is written only when the chosen file does not
                        // exist; an existing file is exported into as it is.
                        if (!File.Exists(folderDlg.FileName))
                        {
                            Stream stream;
                            // The resource name must match the embedded resource exactly; a null
                            // stream creates no file, and the export call below still runs.
                            stream = (Assembly.GetExecutingAssembly()).GetManifestResourceStream("ControlLibrary.ExportStuds.mdb");
                            if (stream != null)
                            {
                                BinaryReader br = new BinaryReader(stream);
                                FileStream fstream = new FileStream(dbFile.FullName, FileMode.CreateNew);
                                BinaryWriter bw = new BinaryWriter(fstream);
                                while (br.BaseStream.Position < br.BaseStream.Length)
                                {
                                    // The template is copied in 32-byte blocks until the reader
                                    // reaches the end of the resource stream.
                                    bw.Write(br.ReadBytes(32), 0, 32);
                                }
                                bw.Flush();
                                bw.Close();
                                br.Close();
                                fstream.Close();

                            }
                        }

                        if (full)
                        {
                            // Saving all studs
                            string name = "";
                            // SelectedValue must be set; with no stud selected this throws and the
                            // catch logs it.
                            name = cboStudName.SelectedValue.ToString();
                            
                            // An empty grade and a diameter of 0 widen the export to the whole
                            // stud.
                            astBase.ExportStudEditorStuds(folderDlg.FileName, name, "", 0);
                        }
                        else
                        {
                            // Saving Only the information shown on screen as it might have been modified.
                            // Get the parameters for the criteria
                            string name = "";
                            name = cboStudName.SelectedValue.ToString();

                            string grade = "";
                            if (cboStudGrade.SelectedIndex != -1)
                            {
                                grade = cboStudGrade.SelectedValue.ToString();
                            }

                            // -1 is passed when no diameter is selected.
                            double diameter = -1;
                            if (cboStudDiameter.SelectedIndex != -1)
                            {
                                diameter = Convert.ToDouble(cboStudDiameter.SelectedValue);
                            }
                            astBase.ExportStudEditorStuds(folderDlg.FileName, name, grade, diameter);
                        }
                    }
                }
                else
                {
                    string message = OleDbReader.ReadPrompt(this.sSAVE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(this.sERROR, OleDbReader.PromptClass.BridetraControl);

                    BridetraMessageBox.Show(message, caption, MessageBoxImage.Error);
                }
                // The cursor is reset here on both the export and the refusal paths.
                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch (Exception exp)
            {
                Utility.LogException(exp);
                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        #endregion Saving Database Export

        #region Opening Export Database

        private void openExportDB()
        {
            try
            {
                OpenFileDialog folderDlg = new OpenFileDialog();

                folderDlg.Filter = "Microsoft Access (.mdb)|*.mdb";
                folderDlg.Title = OleDbReader.ReadPrompt(this.sIMPORTFILE, OleDbReader.PromptClass.BridetraControl);
                folderDlg.ShowDialog();

                // A cancelled dialog leaves FileName empty, so File.Exists is false and nothing is
                // imported.
                if (File.Exists(folderDlg.FileName))
                {
                    FileInfo dbFile = new FileInfo(folderDlg.FileName);
                    if (File.Exists(folderDlg.FileName))
                    {
                        Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

                        // After import, the same five tables the constructor loads are reloaded
                        // and every list is rebound.
                        astBase.ImportStudEditorStuds(folderDlg.FileName);
                        this.StudSources = astBase.GetSourcesTable();
                        this.StudDiameters = astBase.GetStudDiametersTable();
                        this.StudGrades = astBase.GetStudGradeTable();
                        this.StudSettings = astBase.GetSetBoltsTable();
                        this.StudSettingsConv = astBase.GetConvertedSetBoltsTable(unitSetDistance, unitSetWeight);
                        LoadBolts();
                        LoadDiameters(cboStudDiameter);
                        LoadGrade(cboStudGrade);
                        LoadSources(cboStudSource);
                        // The current name is reselected so its grade, diameter and grid refresh
                        // from the imported data.
                        if (cboStudName.SelectedValue != null)
                        {
                            loadBoltNames(cboStudName.SelectedValue.ToString());
                        }
                    }
                }

                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch (Exception exp)
            {
                Utility.LogException(exp);
                Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        #endregion Import Database Export

        #region

        private void LoadBoltFilteredGrade(DataTable table)
        {
            // Filtered on name
            DataTable ft = astBase.GetFilteredStudGrades(table);
            // Only ItemsSource changes; DisplayMemberPath and SelectedValuePath keep the columns
            // set by LoadGrade, so the filtered table is read with those names.
            this.cboStudGrade.ItemsSource = ft.DefaultView;
        }

        private void tbStudGrade_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsNewStud)
            {
                if (cboStudName.SelectedIndex != -1)
                {
                    // The current grade is remembered before the list is replaced.
                    string grade = "";
                    if (cboStudGrade.SelectedIndex != -1)
                    {
                        grade = cboStudGrade.SelectedValue.ToString();
                    }
                    DataTable table = StudSettings;
                    DataRowView drv1 = cboStudName.Items[cboStudName.SelectedIndex] as DataRowView;
                    string name = drv1[this.cboStudName.SelectedValuePath].ToString();

                    table.DefaultView.RowFilter = astBase.GetSetBoltsFilterCriteria(name, "", -1);
                    DataView dataView = table.DefaultView;
                    DataTable filteredTable = dataView.ToTable();
                    table.DefaultView.RowFilter = "";

                    if (filteredTable.Rows.Count > 0)
                    {
                        LoadBoltFilteredGrade(filteredTable);
                        // When the new list drops the selection, the previous grade is restored if
                        // it is among the filtered grades; otherwise the index stays -1.
                        if (cboStudGrade.SelectedIndex == -1)
                        {
                            cboStudGrade.SelectedValue = grade;
                        }
                    }
                    else
                    {
                        // A name with no rows gets an empty grade list.
                        this.cboStudGrade.ItemsSource = null;
                        return;
                    }
                }
            }
            else
            {
                // For a new stud the grade list is emptied while the toggle is checked.
                this.cboStudGrade.ItemsSource = null;
            }
        }

        private void tbStudGrade_Unchecked(object sender, RoutedEventArgs e)
        {
             string grade = "";
                if (cboStudGrade.SelectedIndex != -1)
                {
                    grade = cboStudGrade.SelectedValue.ToString();
                }
            // Unchecking rebinds the full grade list and restores the previous grade if the rebind
            // cleared it.
            LoadGrade(cboStudGrade);
            if (cboStudGrade.SelectedIndex == -1)
            {
                this.cboStudGrade.SelectedValue = grade;
            }
        }

        private void LoadBoltFilteredDiameter(DataTable table)
        {
            DataTable ft = astBase.GetFilteredStudDiameters(table);
            
                
            if (ft != null)
            {
            // The key field comes from the combo's current SelectedValuePath set by LoadDiameters,
            // and a Display column is filled the same way as there.
            string sKeyField = cboStudDiameter.SelectedValuePath;
            DataColumn dc = new DataColumn();
            dc.DataType = Type.GetType("System.String");
            string sNameField = "Display";
            dc.ColumnName = sNameField;
            ft.Columns.Add(dc);
           
            foreach (DataRow row in ft.Rows)
            {
                double value = Convert.ToDouble(row[sKeyField]);
                string dispStr = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDisplayString(value, false, false, false, false, ' ');
                row[sNameField] = dispStr;
            }
            }
            this.cboStudDiameter.ItemsSource = ft.DefaultView;
        }

        private void tbStudDiameter_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsNewStud)
            {
                if (cboStudGrade.SelectedIndex != -1 && cboStudName.SelectedIndex != -1)
                {
                    // 0 is restored when no diameter was selected.
                    double diameter=0;
                    if (cboStudDiameter.SelectedIndex != -1)
                    {
                        diameter = Convert.ToDouble(cboStudDiameter.SelectedValue);
                    }
                    DataTable table = StudSettings;
                    DataRowView drv1 = cboStudName.Items[cboStudName.SelectedIndex] as DataRowView;
                    string name = drv1[this.cboStudName.SelectedValuePath].ToString();
                    DataRowView drv2 = cboStudGrade.Items[cboStudGrade.SelectedIndex] as DataRowView;
                    string type = drv2[this.cboStudGrade.SelectedValuePath].ToString();

                    // Rows are filtered by name only, so the list shows every diameter used by
                    // that name across all its grades.
                    table.DefaultView.RowFilter = astBase.GetSetBoltsFilterCriteria(name, "", -1);
                    DataView dataView = table.DefaultView;
                    DataTable filteredTable = dataView.ToTable();
                    table.DefaultView.RowFilter = "";

                    if (filteredTable.Rows.Count > 0)
                    {
                        LoadBoltFilteredDiameter(filteredTable);
                        if (cboStudDiameter.SelectedIndex == -1)
                        {
                            cboStudDiameter.SelectedValue = diameter;
                        }
                    }
                    else
                    {
                        this.cboStudDiameter.ItemsSource = null;
                        return;
                    }
                }
            }
            else
            {
                this.cboStudDiameter.ItemsSource = null;
            }
        }

        private void tbStudDiameter_Unchecked(object sender, RoutedEventArgs e)
        {
            double diameter=0;
                    if (cboStudDiameter.SelectedIndex != -1)
                    {
                diameter = Convert.ToDouble(cboStudDiameter.SelectedValue);
                    }
            // Unchecking rebinds the full diameter list and restores the previous diameter if the
            // rebind cleared it.
            LoadDiameters(cboStudDiameter);
            if (cboStudDiameter.SelectedIndex == -1)
            {
                cboStudDiameter.SelectedValue = diameter;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Fills the A, B and corner boxes for one standard, grade and diameter and rebinds the
        /// grid to the converted rows matching the same three values.
        /// </summary>
        private void loadBoltSettings(string standard, string material, double diameter)
        {
            double atoBolt;
            double btoBolt;
            int numOfCorners;
            // An empty standard clears the three boxes without any parameter lookup.
            if (standard != "")
            {
                astBase.GetSetBoltsParameters(standard, material, diameter, out atoBolt, out btoBolt, out numOfCorners);
                txtBoltsA.Text = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDisplayString(atoBolt, false, false, false, false, ' ');
                txtBoltsB.Text = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDisplayString(btoBolt, false, false, false, false, ' ');
                txtBoltsCorners.Text = numOfCorners.ToString();
            }
            else
            {
                txtBoltsA.Text = "";
                txtBoltsB.Text = "";
                txtBoltsCorners.Text = "";
            }
            ArrayList DataGridPromptKeys;
            // The returned column names and prompt keys are parallel lists matched by index.
            ArrayList DataGridTableColumns = astBase.GetSetBoltsColumns(out DataGridPromptKeys);

            // The grid is unbound before its filter, sort and columns change.
            if (this.grdBoltLengths.ItemsSource != null)
                this.grdBoltLengths.ItemsSource = null;

            this.StudSettingsConv.DefaultView.RowFilter = astBase.GetSetBoltsFilterCriteria(standard, material, diameter);
            this.StudSettingsConv.DefaultView.Sort = astBase.GetSetBoltsSortColumn();

            this.grdBoltLengths.RowEditEnding += new EventHandler<System.Windows.Controls.DataGridRowEditEndingEventArgs>(grdBoltLengths_RowEditEnding);
            this.grdBoltLengths.CanUserAddRows = true;
            this.grdBoltLengths.CanUserDeleteRows = true;
            // Columns are rebuilt on every call, one text column per table column, with a header
            // from the matching prompt key.
            this.grdBoltLengths.Columns.Clear();

            for (int i = 0; i < DataGridPromptKeys.Count; i++)
            {
                string header = OleDbReader.ReadPrompt(DataGridPromptKeys[i].ToString(), OleDbReader.PromptClass.BridetraControl);
                this.grdBoltLengths.Columns.Add(
                    new System.Windows.Controls.DataGridTextColumn()
                    {
                        Header = header,
                        Binding = new Binding(DataGridTableColumns[i].ToString())
                    }
                );
            }

            // The grid is bound to the filtered, sorted default view of the converted table.
            if (this.StudSettingsConv != null)
            {
                this.grdBoltLengths.ItemsSource = this.StudSettingsConv.DefaultView;
            }
            else
            {
                this.grdBoltLengths.ItemsSource = null;
            }
        }

        private void grdBoltLengths_RowEditEnding(object sender, System.Windows.Controls.DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == System.Windows.Controls.DataGridEditAction.Cancel)
            {
                // A cancelled edit is allowed to end normally.
                e.Cancel = false;
            }
            else if (e.EditAction == System.Windows.Controls.DataGridEditAction.Commit)
            {
                DataRowView dr = e.Row.DataContext as DataRowView;
                if (dr != null)
                {
                    DataRow row = dr.Row;
                    // An empty first column marks a row just added in the grid; only such rows are
                    // filled in here.
                    string temp = row[0].ToString();
                    // This rule valid only for new rows
                    if (temp == "")
                    {
                        try
                        {
                            string name;
                            if (IsNewStud)
                            {
                                name = cboStudName.Text.ToString();
                            }
                            else
                            {
                                name = cboStudName.SelectedValue.ToString();
                            }

                            // A new row is filled only when grade and diameter are selected; an
                            // empty source stays "".
                            if (cboStudGrade.SelectedIndex != -1)
                            {
                                string grade = cboStudGrade.SelectedValue.ToString();
                                if (cboStudDiameter.SelectedIndex != -1)
                                {
                                    double dnom = Convert.ToDouble(cboStudDiameter.SelectedValue);
                                    string source = "";
                                    if (cboStudSource.SelectedIndex != -1)
                                    {
                                        source = cboStudSource.SelectedValue.ToString();
                                    }

                                    // Empty text boxes give 0, while filled ones are parsed by the
                                    // length unit.
                                    double atobolt = 0;
                                    if (txtBoltsA.Text != "")
                                    {
                                        atobolt = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDoubleValue(txtBoltsA.Text);
                                    }
                                    double btobolt = 0;
                                    if (txtBoltsB.Text != "")
                                    {
                                        btobolt = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDoubleValue(txtBoltsB.Text);
                                    }
                                    int nocorners = 0;
                                    if (txtBoltsCorners.Text != "")
                                    {
                                        nocorners = Convert.ToInt32(txtBoltsCorners.Text);
                                    }
                                    // The row gets the current name, grade, diameter, source and
                                    // author, and the filter is then reapplied with that name,
                                    // grade and diameter.
                                    astBase.ModifySetBoltsStudRow(row, name, grade, dnom, atobolt, btobolt, nocorners, author, source, unitSetDistance);
                                    this.StudSettingsConv.DefaultView.RowFilter = astBase.GetSetBoltsFilterCriteria(name, grade, dnom);
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            Utility.LogException(exp);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Pushes the A, B, corner and source values from the text boxes into every converted row
		/// of the current name, grade and diameter, and logs any parse failure.
		/// </summary>
		private void ModifyBoltLengthGridValues()
        {
            try
            {
                string name;
                if (IsNewStud)
                {
                    name = cboStudName.Text.ToString();
                }
                else
                {
                    name = cboStudName.SelectedValue.ToString();
                }

                if (cboStudGrade.SelectedIndex != -1)
                {
                    string grade = cboStudGrade.SelectedValue.ToString();
                    if (cboStudDiameter.SelectedIndex != -1)
                    {
                        double dnom = Convert.ToDouble(cboStudDiameter.SelectedValue);
                        string source = "";
                        if (cboStudSource.SelectedIndex != -1)
                        {
                            source = cboStudSource.SelectedValue.ToString();
                        }

                        double atobolt = 0;
                        if (txtBoltsA.Text != "")
                        {
                            atobolt = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDoubleValue(txtBoltsA.Text);
                        }
                        double btobolt = 0;
                        if (txtBoltsB.Text != "")
                        {
                            btobolt = unitSetDistance.GetUnit(Unit.eUnitType.LENGTH).GetDoubleValue(txtBoltsB.Text);
                        }
                        int nocorners = 0;
                        if (txtBoltsCorners.Text != "")
                        {
                            nocorners = Convert.ToInt32(txtBoltsCorners.Text);
                        }
                        if (StudSettingsConv != null)
                        {
                            // With name S1, grade G and diameter 20, for example, each converted
                            // row of that combination gets the same A, B, corner and source
                            // values; author is passed as "" here.
                            string filteredString = astBase.GetSetBoltsFilterCriteria(name, grade, dnom);
                            DataRow[] foundRows = StudSettingsConv.Select(filteredString);
                            foreach (DataRow row in foundRows)
                            {
                                astBase.ModifySetBoltsStudRow(row, name, grade, dnom, atobolt, btobolt, nocorners, "", source, unitSetDistance);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Utility.LogException(exp);
            }
        }

        #endregion

        

		private string	CurrentDir = "C:\\";
		/// <summary>
		/// Read once from settings in the constructor.
		/// </summary>
		private string		author;
		
		/// <summary>
		/// astBase provides every table read, filter criteria string and save used by this control.
		/// </summary>
		private DotNetRoots.DatabaseAccess.AstorBase		astBase;
		private DotNetRoots.DatabaseAccess.AstorSettings		astSettings;
		
		private System.Windows.Controls.ListBox		StudListBox;
		/// <summary>
		/// The stored stud rows, searched by name, grade and diameter and saved through astBase.
		/// </summary>
		private DataTable StudSettings;
        /// <summary>
        /// The same rows as StudSettings in display units. The grid edits this table, and Apply
        /// converts it back before saving.
        /// </summary>
        private DataTable StudSettingsConv;
		private UnitsSet unitSetDistance;
		private UnitsSet unitSetWeight;
        /// <summary>
        /// True only between a New name entry and Apply. It picks combo text over SelectedValue as
        /// the name and pauses the grade and diameter cascade.
        /// </summary>
        private bool IsNewStud;
        private DataTable StudSources;
        private DataTable StudDiameters;
        private DataTable StudGrades;

		//Prompt Keys
		string sA = "IDS_ANCHORS_A";
		/// <summary>
		/// Each of these fields is a key passed to ReadPrompt to fetch the displayed text.
		/// </summary>
		string sB = "IDS_ANCHORS_B";
		string sACROSS = "IDS_ANCHORS_ACROSS";
		string sALONG = "IDS_ANCHORS_ALONG";
		string sANCHORNAME = "IDS_ANCHORS_ANCHORNAME";              
		string sAPPLY = "IDS_ANCHORS_APPLY";
		string sDELETEMSG = "IDS_ANCHORS_DELETEMSG";
		string sDESCR = "IDS_ANCHORS_DESCRIPTION";
		string sDIAMETER = "IDS_ANCHORS_DIAMETER";
		string sDIAMETERDLG = "IDS_ANCHORS_DIAMETERDLG";
		string sGEOMETRY = "IDS_ANCHORS_GEOMETRY";
		string sGENERAL = "IDS_ANCHORS_GENERAL";
		string sGRADE = "IDS_ANCHORS_GRADE";
		string sINCREMENT = "IDS_ANCHORS_INCREMENT";
		string sINVALID = "IDS_ANCHORS_INVALID";
		string sNAME = "IDS_ANCHORS_NAME";
		string sNEW = "IDS_ANCHORS_NEW";
		string sNUMCORNERS = "IDS_ANCHORS_NUMCORNERS";
		string sRENAME = "IDS_ANCHORS_RENAME";
		string sSOURCE = "IDS_ANCHORS_SOURCE";
		string sTYPE = "IDS_ANCHORS_TYPE";
		string sDUPLICATE = "IDS_SIZES_DUPLICATE";
		string sDELETE = "IDS_SIZES_DELETE";
		string sOK = "IDS_SIZES_OK";
		string sCANCEL = "IDS_SIZES_CANCEL";
		string sNEWSOURCE = "IDS_ANCHORS_NEWSOURCE";
		string sNEWNAME = "IDS_ANCHORS_NEWNAME";
		string sMENUNEW = "IDS_SIZES_NEW";
		string sINVALIDNAME = "IDS_ANCHORS_INVALID_NAME";
		string sINVALIDGRADE = "IDS_ANCHORS_INVALID_GRADE";
		string sINVALIDDIAMETER = "IDS_ANCHORS_INVALID_DIAMETER";
		string sINVALIDSOURCE = "IDS_ANCHORS_INVALID_SOURCE";
		string sERROR = "IDS_ANCHORS_ERROR";
        string sNEWGRADE = "IDS_ANCHORS_NEWGRADE";
        string sENTERGRADE = "IDS_ANCHORS_ENTERGRADE";
        string sSAVE = "IDS_ANCHORS_INVALID_SAVE";
        string sEXPORTFILE = "IDS_ANCHORS_EXPORT_FILE";
        string sIMPORTFILE = "IDS_ANCHORS_IMPORT_FILE";
        string sDISPLAYDIAMETER = "IDS_ANCHORS_DIAMETER_DISPLAY";
        string sSTUDS = "IDS_STUDS_STUD";
        string sIMPORT = "IDS_STUDS_IMPORT";
        string sEXPORTSINGLE = "IDS_STUDS_EXPORT_SINGLE";
        string sEXPORTFULL = "IDS_STUDS_EXPORT_FULL";

		/// <summary>
		/// This key is read with a different prompt class from the others here.
		/// </summary>
		string sCONFIRM = "IDS_WND_CONFIRM_TITLE";
     }
}
