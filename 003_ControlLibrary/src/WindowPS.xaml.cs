/*
 * Lets the user maintain preferred-size profiles per country: pick a country and profile, browse
 * categories of sizes in a nested expander sidebar, and move items between an available list and a
 * shortlist before saving. All shortlist rows of every profile live in one in-memory table,
 * selectedItems, whose DefaultView.RowFilter is reset to the current context each time a sidebar
 * entry, list entry or profile is chosen. That context travels as an ItemsStruct stored in the Tag
 * of list items, lists and AvailableItemsList. AddItem and the remove handler read it back from
 * AvailableItemsList.Tag to build and find rows, and nothing is written to the store until the
 * save button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Resources;
using System.ComponentModel;
using System.Data;

using DSCRootsCOMLib;
using LicenseToolsNetLib;
using DotNetRoots;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Utilities;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for WindowPS.xaml
    /// </summary>
    public partial class WindowPS : UserControl
    {
        /// <summary>
        /// Data access objects are taken once in the constructor from each class's Instance
        /// property, and every handler reads and writes through them. addIn alone supplies the
        /// category, group, table and column metadata that decide which of the other objects is
        /// asked.
        /// </summary>
        AstorCurrentAddIn addIn;
        AstorProfiles astProfiles;
        AstorBase astBase;
        AstorGratings astGratings;
        AstorSettings astSettings;

        /// <summary>
        /// Holds every preferred-size row of all profiles and is replaced wholesale by reload,
        /// duplicate and delete. Its DefaultView.RowFilter is the one shared notion of the current
        /// context: the selection handlers set it, and AddItem relies on it still matching
        /// AvailableItemsList.Tag when it rebuilds the shortlist from DefaultView.ToTable().
        /// </summary>
        DataTable selectedItems;

        // Constructor
        //
        public WindowPS()
        {
            // InitializeComponent must run first so that named controls such as AddButton,
            // cboCountry and RootStackPanel exist before prompts and lists are filled.
            InitializeComponent();

            // The steps run in a fixed order: loadProfiles reads cboCountry.SelectedValue, so
            // countries load first, and the handlers need selectedItems once the user acts. An
            // exception in any step is logged and the remaining steps are skipped, leaving the
            // fields they set null.
            try
            {
                // Initialize Prompts from .xml.
                //
                InitializePrompts();


                // Initialize the DB Access Objects.
                //
                addIn = AstorCurrentAddIn.Instance;
                astProfiles = AstorProfiles.Instance;
                astBase = AstorBase.Instance;
                astGratings = AstorGratings.Instance;
                astSettings = AstorSettings.Instance;


                // Load Profile/Countries
                //
                loadCountries();
                // Called directly because the country combo's handler is attached only after its
                // first row is selected, so no event fills the profiles during construction.
                loadProfiles();


                // Load selected items and sidebar.
                //
                loadSideBar();
                // The sidebar is built before selectedItems is loaded; building it only queries
                // metadata and tables, and selectedItems is first read when a user selection
                // raises a handler.
                loadSelectedItems();
            }
            catch (Exception e)
            {
                Utilities.LogException(e);
            }
        }

        // Prompt keys for each hover text 
        private string sAdd = "IDS_SIZES_ADD";
        private string sRemove = "IDS_SIZES_REMOVE";
        private string sAvailable = "IDS_SIZES_AVAILABLE";
        private string sPreferred = "IDS_SIZES_PREFERRED";
        private string sNew = "IDS_SIZES_NEW";
        private string sDuplicate = "IDS_SIZES_DUPLICATE";
        private string sDelete = "IDS_SIZES_DELETE";
        /// <summary>
        /// sReload serves both as the reload button's tooltip and as the title of the reload
        /// confirmation box.
        /// </summary>
        private string sReload = "IDS_SIZES_RELOAD";
        private string sApply = "IDS_SIZES_APPLY";
        /// <summary>
        /// These keys are read only when the reload and delete-profile confirmation dialogs open,
        /// not in InitializePrompts.
        /// </summary>
        private string sReloadSet = "IDS_SIZES_RELOADSET";
        private string sDelProf = "IDS_SIZES_DEL_PROFILE2";
        private string sDelProfQuestion = "IDS_SIZES_DEL_PROFILE";

        /// <summary>
        /// Reads each prompt text by key from the control's prompt class and assigns it once: the
        /// Add and Remove buttons get it as Content, the two headings as Text and the toolbar
        /// buttons as ToolTip.
        /// </summary>
        private void InitializePrompts()
        {
            AddButton.Content = OleDbReader.ReadPrompt(sAdd, OleDbReader.PromptClass.BridetraControl);
            RemoveButton.Content = OleDbReader.ReadPrompt(sRemove, OleDbReader.PromptClass.BridetraControl);

            txtAvailable.Text = OleDbReader.ReadPrompt(sAvailable, OleDbReader.PromptClass.BridetraControl);
            txtPreferred.Text = OleDbReader.ReadPrompt(sPreferred, OleDbReader.PromptClass.BridetraControl);

            NewButton.ToolTip = OleDbReader.ReadPrompt(sNew, OleDbReader.PromptClass.BridetraControl);
            DuplicateButton.ToolTip = OleDbReader.ReadPrompt(sDuplicate, OleDbReader.PromptClass.BridetraControl);
            DeleteButton.ToolTip = OleDbReader.ReadPrompt(sDelete, OleDbReader.PromptClass.BridetraControl);
            ReloadButton.ToolTip = OleDbReader.ReadPrompt(sReload, OleDbReader.PromptClass.BridetraControl);
            SaveButton.ToolTip = OleDbReader.ReadPrompt(sApply, OleDbReader.PromptClass.BridetraControl);
        }

        #region Load methods

        // Load the Country Combo Box
        //
        private void loadCountries()
        {
            // The owner key decides whether every country can be chosen. Any value other than the
            // one compared below passes false to the country query and disables the combo, so the
            // user stays on the first row of the filtered table.
            string ownerKey = astSettings.GetDefaultString("ODBC_OwnerKey");

            DataTable fullCountries;
            string usedCountries;

            if (ownerKey != "DSC")
            {
                fullCountries = addIn.getPreferredSizesProfileCountries(false, out usedCountries);

                cboCountry.IsEnabled = false;
            }
            else
            {
                fullCountries = addIn.getPreferredSizesProfileCountries(true, out usedCountries);
            }


            //Countries table - Only builds that are in use
            //
            DataTable countries2 = astBase.getFilteredCountryTableForPS(fullCountries, usedCountries, out var cID, out var cn);

            // GetList on a DataTable yields its DefaultView, so the combo's items are DataRowView
            // objects. The column names returned through cID and cn tell the combo which column to
            // display and which to use as SelectedValue.
            cboCountry.ItemsSource = ((IListSource)countries2).GetList(); //Bind

            cboCountry.DisplayMemberPath = cn;
            cboCountry.SelectedValuePath = cID;
            // SelectedIndex is set before the handler is attached, so this first selection does
            // not call loadProfiles; the constructor does that itself.
            cboCountry.SelectedIndex = 0;
            cboCountry.SelectionChanged += new SelectionChangedEventHandler(cboCountry_SelectionChanged);
        }
        
        // Country Changed Event Handler
        //
        private void cboCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new country always means a new profile list, which in turn re-filters the
            // shortlist through the profile handler.
            loadProfiles();
        }

        // Load the selected Country's profiles
        //
        private void loadProfiles()
        {
            // Convert.ToInt32 turns a null SelectedValue into 0, so with no country selected the
            // profile query runs for country 0.
            int countryID = Convert.ToInt32(cboCountry.SelectedValue);

            DataTable profiles = addIn.getPreferredSizesProfiles(countryID, out var pID, out var pN);

            // Replacing ItemsSource clears the old selection, which can raise
            // cboProfile_SelectionChanged when the handler is already attached from an earlier
            // call; selecting index 0 below raises it again for the first profile.
            cboProfile.ItemsSource = ((IListSource)profiles).GetList();

            cboProfile.DisplayMemberPath = pN;
            cboProfile.SelectedValuePath = pID;

            // With no profile rows nothing is selected, and every later
            // Convert.ToInt32(cboProfile.SelectedValue) yields 0 as the profile id.
            if (profiles.Rows.Count > 0)
            {
                cboProfile.SelectedIndex = 0;
            }

            cboProfile.SelectionChanged += new SelectionChangedEventHandler(cboProfile_SelectionChanged);
        }

        // Profile Changed Event Handler
        //
        private void cboProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tag is null until a sidebar or list selection has set a context, so there is no
            // filter to rebuild. Otherwise the filter is rebuilt from the stored context with the
            // new profile id, and both lists are cleared because they were built for the previous
            // profile; the user reselects an entry to refill them.
            if (AvailableItemsList.Tag != null)
            {
                ItemsStruct currentStruct = (ItemsStruct)AvailableItemsList.Tag;

                selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(
                    currentStruct.TypeID, currentStruct.CategoryID, Convert.ToInt32(cboProfile.SelectedValue),
                    currentStruct.TableID, currentStruct.MasterTableID, currentStruct.MasterKeyValue);

                shortList.ItemsSource = null;
                AvailableItemsList.ItemsSource = null;
            }
        }

        // Load the list of slected Sizes (shortlist)
        //
        private void loadSelectedItems()
        {
            // Replaces the field with a new table from the store, so the RowFilter set on the
            // previous table is gone and unsaved additions and removals are dropped. Callers that
            // keep a context apply the filter again afterwards.
            selectedItems = addIn.GetPreferredSizesItems();
        }

        // Save the shortlist
        //
        private void saveSelectedItems()
        {
            // The whole table goes to the store in one call. By DataRow.Delete semantics, rows
            // removed after loading stay in the table marked Deleted, while rows added and then
            // removed before saving are gone outright.
            addIn.SetPreferredSizesItems(selectedItems);
        }
        
        // Fool-proof way to control the behaviour of the expander when collapsing (better than the animation)
        //
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // CreateSubList and CreateSubList2 attach this handler to their expanders; the casts
            // assume the expander is the content of a ListBoxItem inside a ListBox and that its
            // own content is a ListBox. UpdateLayout forces the collapse to be measured before
            // heights are read.
            var o = sender as Expander;
            o.UpdateLayout();

            // Listbox size is fixed when we collapse the expander to avoid unnecessary whitespace
            var parent = (o.Parent as ListBoxItem).Parent as ListBox;
            // Sums the actual heights of all items in the parent list, then adds the expander's
            // height and subtracts twice its inner list's height. For items of 20, 20 and 150, an
            // expander of 150 and an inner list of 130, the height becomes 190 + 150 - 260 = 80.
            double total = 0;

            for (int i = 0; i < parent.Items.Count; i++)
            {
                ListBoxItem b = parent.Items[i] as ListBoxItem;
                total += b.ActualHeight;
            }
            parent.Height = total + o.ActualHeight - 2 * ((ListBox)o.Content).ActualHeight;
        }

        // Fool-proof way to control the behaviour of the expander when expanding (better than the animation)
        //
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            var o = sender as Expander;
            var parent = (o.Parent as ListBoxItem).Parent as ListBox;

            // NaN is the WPF value for Auto, so the parent list sizes to its content again and the
            // expanded list is shown in full.
            parent.Height = double.NaN;
        }

        // Load the Expanders of the Available Items "sidebar"
        //
        private void loadSideBar()
        {
            // id and name are passed by ref and reused for every index. Each pass takes the
            // category at index i, builds a master expander, fills it through CreateExpanderList
            // and appends it to RootStackPanel, so categories appear in index order.
            int count;

            int id = 0;
            string name = null;

            count = addIn.getPreferredSizesCategoryCount();

            for (int i = 0; i < count; i++)
            {
                addIn.getPreferredSizesCategory(i, ref id, ref name);
                Expander newExpander = CreateDynamicExpanderPanel(name, false, true);
                CreateExpanderList(newExpander, id);
                RootStackPanel.Items.Add(newExpander);
            }
        }
        
        // Dynamic expander panels that contain the sizes.
        // 2 styles: master and slave. Master indicates first level expander (category) slave second level expander (category elements)
        //
        private Expander CreateDynamicExpanderPanel(string name, bool toggle, bool master)
        {
            // The master flag picks the expander and header styles. toggle matters only when
            // master is false, where it adds a 14-pixel ToggleButton column. FindResource throws
            // when a key is missing, and the as cast gives null when the resource is not a Style.
            Expander expander = new Expander();

            if (master)
            {
                expander.Style = this.FindResource("PreffSizesExpanderMaster") as Style;
            }
            else
            {
                expander.Style = this.FindResource("PreffSizesExpanderSlave") as Style;
            }

            expander.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            // Non-word characters are removed and a leading digit gets an underscore, because
            // FrameworkElement.Name must be a valid identifier, for example "Hollow Sections"
            // becomes "HollowSections".
            string expanderName = Utilities.ElementName(name);
            expander.Name = expanderName;

            Grid grid = new Grid();
            // MinHeight keeps even an empty header 14 pixels tall, the same size as the toggle
            // button.
            grid.MinHeight = 14;

            // This textblock goes into the slave expanders that have a submenu (4th level)
            TextBlock tb = new TextBlock();

            // Exactly one of three header layouts is built: master, plain slave, or slave with
            // toggle. A call with master and toggle both true takes the master layout and gets no
            // button.
            if (master)
            {
                tb.Style = this.FindResource("TextBlockPreffSizesMasterHeader") as Style;
                tb.Text = name;
                grid.Children.Add(tb);
            }
            else if (!master && toggle == false)
            {
                tb.Style = this.FindResource("TextBlockPreffSizesSlaveHeader") as Style;
                tb.Text = name;
                grid.Children.Add(tb);
            }

            // Here we define the structure of the slave expanders that contain a toggle button and a textblock.
            //
            if (master == false)
            {
                if (toggle)
                {
                    // The text column takes the remaining width and the button a fixed 14-pixel
                    // column at the right, so the button stays at the header's right edge.
                    ColumnDefinition col = new ColumnDefinition();
                    col.Width = new GridLength(1, GridUnitType.Star);
                    grid.ColumnDefinitions.Add(col);

                    col = new ColumnDefinition();
                    col.Width = new GridLength(14, GridUnitType.Pixel);
                    grid.ColumnDefinitions.Add(col);

                    tb.Style = this.FindResource("TextBlockPreffSizesSlaveHeader") as Style;
                    tb.Text = name;
                    grid.Children.Add(tb);
                    Grid.SetColumn(tb, 0);

                    ToggleButton myToggle = new ToggleButton();
                    myToggle.Width = 14;
                    myToggle.Height = 14;
                    myToggle.HorizontalAlignment = HorizontalAlignment.Right;
                    // Checked shows what the profile already holds and Unchecked shows what can be
                    // chosen; both replace the ItemsSource of this expander's ListBox.
                    myToggle.Checked += new RoutedEventHandler(tb_Checked);
                    myToggle.Unchecked += new RoutedEventHandler(tb_Unchecked);

                    grid.Children.Add(myToggle);
                    Grid.SetColumn(myToggle, 1);
                }
            }
            
            expander.Header = grid;
            
            return expander;
        }

        // Load available items into the sublevel expander list
        //
        private void tb_Unchecked(object sender, RoutedEventArgs e)
        {
            // Walks from the button up through the header grid to the expander and takes its
            // content, which CreateSubList or CreateSubList2 made a ListBox. A list whose Tag is
            // null is left unchanged.
            ToggleButton b = (ToggleButton)e.Source;

            ListBox lb = (ListBox)((Expander)((Grid)b.Parent).Parent).Content;

            if (lb.Tag != null)
            {
                ItemsStruct cItems = (ItemsStruct)lb.Tag;

                // The branch follows the database stored in the Tag. When the Tag's TypeID equals
                // the sections id, as CreateSubList2 sets it, the full section list is reloaded;
                // any other TypeID reloads the whole table of the section group's type, sorted by
                // its sort column. A null table leaves the list as it was.
                if (cItems.databaseName == "AstorProfiles")
                {
                    if (cItems.TypeID == addIn.getPreferredSizesSectionsID())
                    {
                        //Load list for sections
                        //
                        DataTable availableSectionsTable = astProfiles.getSectionTableForPSList(out string sid, out string sn);
                        if (availableSectionsTable != null)
                        {
                            availableSectionsTable.DefaultView.Sort = sid + " ASC";

                            lb.ItemsSource = ((IListSource)availableSectionsTable).GetList();
                        }
                    }
                    else
                    {
                        // Get info about the AstorProfile table
                        //
                        int typeID = addIn.getPreferredSizesSectionGpID(out var name);
                        int tableID = addIn.getPreferredSizesTypeTable(typeID);

                        if (addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn))
                        {
                            DataTable availableItemsTable = astProfiles.getTableForPS(tableName);

                            if (availableItemsTable != null)
                            {
                                availableItemsTable.DefaultView.Sort = sortColumn + " ASC";

                                lb.ItemsSource = ((IListSource)availableItemsTable).GetList();
                            }
                        }
                    }
                }
                else if (cItems.databaseName == "AstorGratings")
                {
                    //Get info about the AstorGratings table
                    //
                    addIn.getPreferredSizesTableInfo(cItems.TableID, out var tName, out var dbName, out var kColumn, out var dColumn, out var sColumn);

                    // The table name comes from the Tag's TableID. The list keeps the display and
                    // value paths it was given when built; only its items and sort order change.
                    DataTable availableItemsTable = astGratings.getGratingTableForPS(tName, out var gkColumn);

                    if (availableItemsTable != null)
                    {
                        availableItemsTable.DefaultView.Sort = sColumn + " ASC";

                        lb.ItemsSource = ((IListSource)availableItemsTable).GetList();
                    }
                }
            }
        }

        // Load selected items into the sublevel expander list
        //
        private void tb_Checked(object sender, RoutedEventArgs e)
        {
            // Shows only the items the current profile already has in this expander's context.
            // Each branch filters a copy of selectedItems rather than the table itself, so the
            // shared DefaultView.RowFilter that drives the shortlist and AddItem is left
            // untouched.
            ToggleButton b = (ToggleButton)e.Source;
            ListBox lb = (ListBox)((Expander)((Grid)b.Parent).Parent).Content;

            if (lb.Tag != null)
            {
                ItemsStruct cItems = (ItemsStruct)lb.Tag;

                //Sizes belong to the same category
                if (cItems.databaseName == "AstorProfiles")
                {
                    // For the section list, rows are filtered under the section-class type and its
                    // table. The profiles object then narrows its section table to the keys found
                    // in that selection, and the sort column comes from that table's metadata.
                    if (cItems.TypeID == addIn.getPreferredSizesSectionsID()) //are we parsing the list of sections
                    {
                        int typeId = addIn.getPreferredSizesSectionClassID();
                        int tableID = addIn.getPreferredSizesTypeTable(typeId);

                        DataTable st = new DataTable();
                        st = selectedItems.Copy();
                        st.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(typeId, cItems.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), tableID, cItems.MasterTableID, cItems.MasterKeyValue);

                        DataView dv = st.DefaultView;
                        // ToTable produces a new table holding just the rows that pass the copy's
                        // filter; that table is what the narrowing call receives.
                        DataTable selection = dv.ToTable();

                        DataTable stock = astProfiles.getFilteredSectionTableForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn());

                        // Get info about the AstorProfile table
                        //
                        addIn.getPreferredSizesTableInfo(tableID, out var tn1, out var tn, out var kC, out var dC, out var sC);

                        stock.DefaultView.Sort = sC + " ASC";

                        lb.ItemsSource = ((IListSource)stock).GetList();
                    }
                    else 
                    {
                        // Outside the section list, the filter uses the section group's type and
                        // table with master table 0 and an empty master key, whatever the Tag
                        // holds in those two fields.
                        int typeId;
                        int tableID;

                        typeId = addIn.getPreferredSizesSectionGpID(out var name);
                        tableID = addIn.getPreferredSizesTypeTable(typeId);

                        //Copy the list of selected.
                        DataTable st = new DataTable();
                        st = selectedItems.Copy();

                        //Filter the values to get the ones of the selected sizes' class.
                        st.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(typeId, cItems.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), tableID, 0, "");
                        DataView dv = st.DefaultView;

                        //Build the table of selected values.
                        DataTable selection = dv.ToTable();

                        // Get info about the AstorProfile table
                        //
                        if (addIn.getPreferredSizesTableInfo(tableID, out var tN1, out var tN, out var kC, out var dC, out var sC))
                        {
                            // The selection is joined to the profile table through the items key
                            // column and the table's key column. The empty string and 0 go in the
                            // master key and master table positions.
                            DataTable stock = astProfiles.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), sC, "", 0, kC);

                            stock.DefaultView.Sort = sC + " ASC";

                            lb.ItemsSource = ((IListSource)stock).GetList();
                        }
                    }
                }
                else if (cItems.databaseName == "AstorGratings")
                {
                    //Get info about the AstorGratings table
                    
                    addIn.getPreferredSizesTableInfo(cItems.TableID, out var tName, out var dbName, out var kColumn, out var dColumn, out var sColumn);

                    // For gratings, every field of the Tag, including master table and master key,
                    // filters the copy before the gratings object returns the matching rows.
                    DataTable dt = new DataTable();
                    dt = selectedItems.Copy();

                    dt.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(cItems.TypeID, cItems.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), cItems.TableID, cItems.MasterTableID, cItems.MasterKeyValue);
                    DataView dv = dt.DefaultView;

                    DataTable selections = dv.ToTable();

                    DataTable stock = astGratings.getFilteredGratingTableForPS(tName, selections, addIn.GetPreferredSizesItemsKeyColumn());

                    lb.ItemsSource = ((IListSource)stock).GetList();
                }
            }
        }

        // For second level expanders that don't have a submenu (3rd level) 
        //
        private void CreateExpanderList(Expander expander, int id)
        {
            // Builds the ListBox shown inside one category's master expander. Groups assigned to
            // the category that have a linked table get nested slave expanders; groups without one
            // get a single selectable entry.
            ListBox lb = new ListBox();
            lb.Style = (Style)this.FindResource("ListBoxPreffSizes");

            // Clearing the selection on lost focus lets the same entry raise Selected again when
            // it is clicked later.
            lb.LostFocus += new RoutedEventHandler(listBox_LostFocus);

            int count;
            count = addIn.getPreferredSizesCategoryAssignmentCount(id);

            // groupID and tableId are passed by ref and carry over between iterations. groupID is
            // set by each assignment call, and tableId is used only when the table lookup returns
            // true.
            int groupID = 0;
            int tableId = 0;

            for (int i = 0; i < count; i++)
            {
                string name = addIn.getPreferredSizesCategoryAssignment(id, i, ref groupID);

                ListBoxItem lbi = new ListBoxItem();

                // if the group has a predefined table info, then this item must have either a submenu or a special use
                if (addIn.getPreferredSizesGroupByforCategoryTable(groupID, ref tableId))
                {
                    string tableName, databaseName, keyColumn, describeColumn, sortColumn;
                    // The database name of the group's table picks the layout. The profiles
                    // database gets a section-group entry plus a toggle expander, and any other
                    // database gets one expander from CreateSubList; in both cases the subcategory
                    // toggle expander follows.
                    addIn.getPreferredSizesTableInfo(tableId, out tableName, out databaseName, out keyColumn, out describeColumn, out sortColumn);

                    // Frame for Profiles Section
                    if (databaseName == "AstorProfiles")
                    {
                        // One call gives the section group's type and name. The entry's Tag
                        // carries that type with the category id and the group's table,
                        // MasterTableID 0 and MasterKeyValue "-", and lbItem_Selected reads it
                        // when the entry is chosen.
                        int typeID = addIn.getPreferredSizesSectionGpID(out var groupName);

                        ListBoxItem lbi2 = new ListBoxItem();
                        Expander newSlave = CreateDynamicExpanderPanel(groupName, false, false);

                        ItemsStruct selected;
                        selected.TypeID = typeID;
                        selected.CategoryID = id;
                        selected.TableID = tableId;
                        selected.databaseName = databaseName;
                        selected.MasterTableID = 0;
                        selected.MasterKeyValue = "-";

                        TextBlock tb = new TextBlock();

                        tb.Text = groupName;
                        tb.Style = (Style)this.FindResource("TextBlockSlaveOption");

                        lbi2.Content = tb;
                        lbi2.Tag = selected; //Tag = selections to be updated

                        lbi2.Selected += new RoutedEventHandler(lbItem_Selected);

                        // The entry sits alone in its own ListBox inside the slave expander, so
                        // this expander's content is a ListBox like the others built here.
                        ListBox sublb = new ListBox();
                        sublb.Style = (Style)this.FindResource("ListBoxPreffSizes");
                        sublb.LostFocus += new RoutedEventHandler(listBox_LostFocus);
                        sublb.Items.Add(lbi2);

                        newSlave.Content = sublb;

                        lbi.Content = newSlave; //Add the expander to the listbox item
                        lb.Items.Add(lbi);      //Add the item to the larger list.

                        // Second Expander for the Profile's items

                        ListBoxItem lbi3 = new ListBoxItem();
                        // This second expander takes the assignment's name and a toggle.
                        // CreateSubList fills its list from the group's table and tags it, so the
                        // toggle and the selection handler know the master table.
                        Expander newSlave2 = CreateDynamicExpanderPanel(name, true, false);
                        CreateSubList(newSlave2, tableId, groupID, id);

                        lbi3.Content = newSlave2;
                        lb.Items.Add(lbi3);
                    }
                    else
                    {
                        //Make new frame
                        Expander newSlave = CreateDynamicExpanderPanel(name, false, false);
                        CreateSubList(newSlave, tableId, groupID, id);

                        lbi.Content = newSlave;
                        lb.Items.Add(lbi);
                    }

                    // Every group that has a linked table, whichever branch ran above, gets a
                    // third toggle expander. It is titled with the group's subcategory name and
                    // filled by CreateSubList2.
                    ListBoxItem lbi4 = new ListBoxItem();
                    Expander newSlave3 = CreateDynamicExpanderPanel(addIn.getPreferredSizesSubCategoryName(groupID), true, false);
                    CreateSubList2(newSlave3, tableId, groupID, id);

                    lbi4.Content = newSlave3;
                    lb.Items.Add(lbi4);
                }
                else
                {
                    //Item has no other relations
                    //
                    ItemsStruct selected;
                    // TableID -1 and the empty database name are not read by lbItem_Selected. It
                    // looks the table up again from TypeID and stores the real TableID and
                    // database name in the copy it puts on AvailableItemsList.Tag.
                    selected.TypeID = groupID;
                    selected.CategoryID = id;
                    selected.TableID = -1;
                    selected.databaseName = "";
                    selected.MasterTableID = 0;
                    selected.MasterKeyValue = "-";

                    TextBlock tb = new TextBlock();
                    tb.Text = name;
                    tb.Style = (Style)this.FindResource("TextBlockSlaveOption");
                    lbi.Content = tb;

                    lbi.Tag = selected;

                    lbi.Selected += new RoutedEventHandler(lbItem_Selected);

                    lb.Items.Add(lbi);
                }
            }

            expander.Content = lb;
        }
        #endregion


        #region Event Handlers and filling available items

        // Event handler for listbox items (either fills items or filters them according to the selection in other list)
        //
        private void lbItem_Selected(object sender, RoutedEventArgs e)
        {
            // Unboxing the Tag yields a copy of the ItemsStruct. The updates to TableID and
            // databaseName below change only that copy, which is then stored on
            // AvailableItemsList.Tag, so the entry's own Tag keeps its original values.
            ListBoxItem lbi = (ListBoxItem)(e.Source);
            if (lbi != null)
            {
                ItemsStruct item = (ItemsStruct)lbi.Tag;

                int typeId;
                int categoryId;

                typeId = item.TypeID;
                categoryId = item.CategoryID;

                // The table comes from the type, not from the Tag's TableID, and its metadata
                // decides which data access object fills the lists. A database name matching none
                // of the three branches leaves both lists unchanged.
                int tableID = addIn.getPreferredSizesTypeTable(typeId);

                //Get info about the AstorProfile table
                if (addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn))
                {
                    
                    if (databaseName == "AstorProfiles")
                    {
                        DataTable availableItemsTable = astProfiles.getTableForPS(tableName);

                        if (availableItemsTable != null)
                        {
                            // Items sort ascending on the sort column, which is also the displayed
                            // member. The key column becomes SelectedValuePath, and AddItem reads
                            // each chosen row's key from that column.
                            availableItemsTable.DefaultView.Sort = sortColumn + " ASC";

                            AvailableItemsList.ItemsSource = ((IListSource)availableItemsTable).GetList();

                            AvailableItemsList.DisplayMemberPath = sortColumn;
                            AvailableItemsList.SelectedValuePath = keyColumn;

                            if (AvailableItemsList.Items.Count > 0)
                            {
                                AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                            }

                            AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);
                            // The Tag gets the real table id and database, so AddItem and the
                            // remove handler build rows and search expressions for the same
                            // context this handler filters on.
                            item.TableID = tableID; //update the struct to reflect the current table
                            item.databaseName = databaseName;
                            AvailableItemsList.Tag = item;
                        }

                        //Fill the Shortlist
                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(typeId, categoryId, Convert.ToInt32(cboProfile.SelectedValue), tableID, item.MasterTableID, item.MasterKeyValue);
                        // ToTable takes a snapshot of the filtered rows for the profiles object to
                        // turn into display rows. The shortlist is refreshed even when the
                        // available table was null, but then AvailableItemsList.Tag still holds
                        // the previous context.
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        DataTable stock = astProfiles.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), sortColumn, item.MasterKeyValue, item.MasterTableID, keyColumn);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = sortColumn;
                        shortList.SelectedValuePath = keyColumn;
                    }
                    else if (databaseName == "AstorBase")
                    {
                        //Overload this table and fill available items list.
                        DataTable availableItemsTable = astBase.getSelectionFromTable(tableName, keyColumn, describeColumn, sortColumn);

                        // The base database's table is read by its key, description and sort
                        // column names and then handled like the profiles branch. The base object
                        // builds the shortlist from the filtered selection and those column names.
                        if (availableItemsTable != null)
                        {
                            availableItemsTable.DefaultView.Sort = sortColumn + " ASC";

                            AvailableItemsList.ItemsSource = ((IListSource)availableItemsTable).GetList();

                            AvailableItemsList.DisplayMemberPath = sortColumn;
                            AvailableItemsList.SelectedValuePath = keyColumn;

                            item.TableID = tableID; //update the struct to reflect the current table

                            item.databaseName = databaseName;

                            AvailableItemsList.Tag = item;

                            if (AvailableItemsList.Items.Count > 0)
                            {
                                AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                            }

                            AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);
                        }

                        //Fill the shortlist
                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(typeId, categoryId, Convert.ToInt32(cboProfile.SelectedValue), tableID, item.MasterTableID, item.MasterKeyValue);
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        DataTable stock = astBase.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), tableName, keyColumn, describeColumn, sortColumn);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = sortColumn;
                        shortList.SelectedValuePath = keyColumn;
                    }
                    else if (databaseName == "AstorGratings")
                    {
                        //Overload this table and fill available items list.
                        
                        DataTable availableItemsTable = astGratings.getGratingTableForPS(tableName, out var gkColumn);

                        // For gratings, the available list's value column is the key name returned
                        // by the grating query, whereas the shortlist below uses the metadata key
                        // column.
                        if (availableItemsTable != null)
                        {
                            availableItemsTable.DefaultView.Sort = sortColumn + " ASC";

                            AvailableItemsList.ItemsSource = ((IListSource)availableItemsTable).GetList();

                            AvailableItemsList.DisplayMemberPath = sortColumn;
                            AvailableItemsList.SelectedValuePath = gkColumn;

                            item.TableID = tableID; //update the struct to reflect the current table

                            item.databaseName = databaseName;

                            AvailableItemsList.Tag = item;

                            if (AvailableItemsList.Items.Count > 0)
                            {
                                AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                            }

                            AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);
                        }

                        //Fill the shortlist
                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(typeId, categoryId, Convert.ToInt32(cboProfile.SelectedValue), tableID, item.MasterTableID, item.MasterKeyValue);
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        // Unlike the base call, this one also receives the master key value and
                        // master table id from the entry's Tag.
                        DataTable stock = astGratings.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), tableName, keyColumn, describeColumn, sortColumn, item.MasterKeyValue, item.MasterTableID);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = sortColumn;
                        shortList.SelectedValuePath = keyColumn;
                    }
                }
            }
        }

        // Avialble items list handler for double clicking
        //
        private void AvailableItemsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking adds the current selection through the same path as the Add button.
            AddItem();
        }


        // Expander for slave Options (3rd level)
        //
        private void CreateSubList(Expander expander, int tableID, int typeID, int categoryID)
        {
            // Builds the third-level list for a group's table. For the profiles database the list
            // shows the table's rows and, through listBox_SelectionChanged, loads the sections of
            // the chosen row. For gratings it holds one entry with the subcategory name that
            // behaves like a sidebar entry.
            ListBox lb = new ListBox();
            lb.Style = (Style)this.FindResource("ListBoxPreffSizes");

            //Get info about the AstorProfile table
            if (addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn))
            {
                //Create table reference to fill third-level list
                
                if (databaseName == "AstorProfiles") 
                {
                    DataTable availableSectionTable = astProfiles.getTableForPS(tableName);

                    if (availableSectionTable != null)
                    {
                        availableSectionTable.DefaultView.Sort = sortColumn + " ASC";
                        lb.ItemsSource = ((IListSource)availableSectionTable).GetList();
                        lb.DisplayMemberPath = sortColumn;
                        lb.SelectedValuePath = keyColumn;
                        lb.SelectionChanged += new SelectionChangedEventHandler(listBox_SelectionChanged);
                        lb.LostFocus += new RoutedEventHandler(listBox_LostFocus);

                        ItemsStruct selection;
                        selection.TypeID = typeID;
                        selection.CategoryID = categoryID;
                        // TableID is the group-by table linked to this table, and this table
                        // becomes the master. Items added under it are stored with this table as
                        // MasterTableID and the chosen row's value as MasterKeyValue.
                        selection.TableID = addIn.getPreferredSizesGroupByTable(tableID);
                        selection.databaseName = databaseName;
                        selection.MasterTableID = tableID;
                        selection.MasterKeyValue = "-";

                        lb.Tag = selection;
                    }
                }
                else if (databaseName == "AstorGratings") 
                {
                    //Create new list item that has the subcategory item
                    
                    ItemsStruct selection;
                    // The gratings entry carries this table as TableID and no master;
                    // lbItem_Selected still looks the table up again from the type.
                    selection.TypeID = typeID;
                    selection.CategoryID = categoryID;
                    selection.TableID = tableID;
                    selection.databaseName = databaseName;
                    selection.MasterTableID = 0;
                    selection.MasterKeyValue = "-";

                    ListBoxItem item = new ListBoxItem();
                    item.Content = addIn.getPreferredSizesSubCategoryName(typeID);
                    item.Tag = selection;
                    item.Selected += new RoutedEventHandler(lbItem_Selected);
                    lb.LostFocus += new RoutedEventHandler(listBox_LostFocus);

                    item.Tag = selection;
                    lb.Items.Add(item);
                }
            }

            expander.Content = lb;
            // These handlers resize the surrounding category list when this slave expander opens
            // or closes.
            expander.Expanded += new RoutedEventHandler(Expander_Expanded);
            expander.Collapsed += new RoutedEventHandler(Expander_Collapsed);
        }

        // Deselect Old Section
        //
        private void listBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // sender is the ListBox the handler was attached to, even when the focus change came
            // from one of its items, because LostFocus bubbles. Setting SelectedItem to null
            // raises SelectionChanged with no value, which the selection handlers skip.
            ListBox l = (ListBox)sender;

            if (l != null)
            {
                l.SelectedItem = null;
            }
        }
        
        // Slave list event handler
        //
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles selections in a profiles list built by CreateSubList. The Tag is unboxed as
            // a copy, so writing the chosen value into MasterKeyValue changes only the context
            // passed to AvailableItemsList.Tag; the list's own Tag keeps "-" for the next
            // selection.
            ListBox lb = (ListBox)e.Source;

            if (lb != null)
            {
                ItemsStruct selected = (ItemsStruct)lb.Tag;

                if (lb.SelectedValue != null) //Nothing updates the listbox besides the intended update if another list is changed, refilling this 2nd level list is useless.
                {
                    string typeValue = lb.SelectedValue.ToString();
                    selected.MasterKeyValue = typeValue;

                    // The chosen value selects which sections are shown. The two column names
                    // returned by the call set the display member and value path of both the
                    // available list and the shortlist.
                    DataTable availableSectionTable = astProfiles.getSectionTableForPS(typeValue, out var keyColumn, out var describeColumn);

                    if (availableSectionTable != null)
                    {
                        availableSectionTable.DefaultView.Sort = keyColumn + " ASC";

                        AvailableItemsList.ItemsSource = ((IListSource)availableSectionTable).GetList();
                        AvailableItemsList.DisplayMemberPath = keyColumn;
                        AvailableItemsList.SelectedValuePath = describeColumn;
                        AvailableItemsList.Tag = selected;

                        if (AvailableItemsList.Items.Count > 0)
                        {
                            AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                        }

                        AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);

                        //Fill the shortlist (filtering selectedItems)
                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(selected.TypeID, selected.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), selected.TableID, selected.MasterTableID, selected.MasterKeyValue);
                        // The filter combines the list's TableID and MasterTableID with the chosen
                        // value, the same context AddItem uses for new rows, and ToTable snapshots
                        // the matching rows for the shortlist.
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        DataTable stock = astProfiles.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), keyColumn, selected.MasterKeyValue, selected.MasterTableID, describeColumn);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = keyColumn;
                        shortList.SelectedValuePath = describeColumn;
                    }
                }
            }
        }

        // Slave expander for listboxes that don't have a submenu (2nd level)
        //
        private void CreateSubList2(Expander expander, int tableID, int typeID, int categoryID)
        {
            // Builds the list for the subcategory toggle expander. For profiles it lists sections
            // and tags the list with the sections type id and the group's type table. For gratings
            // it lists the grating table's rows with the group's type and this table. Either list
            // passes its selection to listBox2_SelectionChanged.
            ListBox lb = new ListBox();
            lb.Style = (Style)this.FindResource("ListBoxPreffSizes");

            //Get info about the MasterTable
            if (addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn))
            {
                if (databaseName == "AstorProfiles")
                {
                    //For Sections
                    DataTable availableSectionTable = astProfiles.getSectionTableForPSList(out var nm, out var vl);

                    if (availableSectionTable != null)
                    {
                        availableSectionTable.DefaultView.Sort = nm + " ASC";

                        lb.ItemsSource = ((IListSource)availableSectionTable).GetList();
                        lb.DisplayMemberPath = nm;
                        lb.SelectedValuePath = vl;
                        lb.SelectionChanged += new SelectionChangedEventHandler(listBox2_SelectionChanged);
                        lb.LostFocus += new RoutedEventHandler(listBox_LostFocus);

                        ItemsStruct selection;
                        selection.TypeID = addIn.getPreferredSizesSectionsID(); //Sections.
                        selection.CategoryID = categoryID;
                        selection.TableID = addIn.getPreferredSizesTypeTable(typeID);
                        selection.databaseName = databaseName;
                        selection.MasterTableID = 0;
                        selection.MasterKeyValue = "-";

                        lb.Tag = selection;
                    }
                }
                else if (databaseName == "AstorGratings")
                {
                    //For Gratings

                    DataTable availableGratingsTable = astGratings.getGratingTableForPS(tableName, out var gKeyColumn);

                    if (availableGratingsTable != null)
                    {
                        availableGratingsTable.DefaultView.Sort = sortColumn + " ASC";
                        lb.ItemsSource = ((IListSource)availableGratingsTable).GetList();
                        lb.DisplayMemberPath = sortColumn;
                        lb.SelectedValuePath = gKeyColumn;
                        lb.SelectionChanged += new SelectionChangedEventHandler(listBox2_SelectionChanged);
                        lb.LostFocus += new RoutedEventHandler(listBox_LostFocus);

                        ItemsStruct selection;
                        selection.TypeID = typeID;
                        selection.CategoryID = categoryID;
                        selection.TableID = tableID;
                        selection.MasterTableID = 0;
                        selection.MasterKeyValue = "-";
                        selection.databaseName = databaseName;

                        lb.Tag = selection;
                    }
                }
            }

            expander.Content = lb;
            expander.Expanded += new RoutedEventHandler(Expander_Expanded);
            expander.Collapsed += new RoutedEventHandler(Expander_Collapsed);
        }

        // Slave List 2 Handler
        //
        private void listBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles selections in lists built by CreateSubList2. The chosen value becomes the
            // master key, the Tag's TableID becomes the master table, and TableID is replaced by
            // the related table id. A Tag with TableID 7 and a relation lookup returning 12 leaves
            // AvailableItemsList.Tag with MasterTableID 7, TableID 12 and the chosen value; the
            // list's own Tag keeps TableID 7, so repeated selections start from 7 again.
            ListBox selectedSizes = (ListBox)e.Source;

            if (selectedSizes != null)
            {
                ItemsStruct selected = (ItemsStruct)selectedSizes.Tag;
                string typeValue = "";

                //Branch for the AstorProfiles use
                
                if (selected.databaseName == "AstorProfiles")
                {
                    // A null SelectedValue comes from listBox_LostFocus clearing the selection and
                    // leaves both lists as they are.
                    if (selectedSizes.SelectedValue != null)
                    {
                        typeValue = selectedSizes.SelectedValue.ToString();

                        DataTable availableSectionTable = astProfiles.getSectionsForPS(typeValue, out var keyColumn, out var sortColumn);

                        if (availableSectionTable != null)
                        {
                            availableSectionTable.DefaultView.Sort = keyColumn + " ASC";

                            AvailableItemsList.ItemsSource = ((IListSource)availableSectionTable).GetList();
                            AvailableItemsList.DisplayMemberPath = keyColumn;
                            AvailableItemsList.SelectedValuePath = sortColumn;

                            if (AvailableItemsList.Items.Count > 0)
                            {
                                AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                            }
                            AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);
                        }

                        //Fill the shortlist (filtering selectedItems)
                        
                        int newTableId = addIn.getPreferredSizesTableRelationID(selected.TableID);

                        selected.MasterTableID = selected.TableID;
                        selected.MasterKeyValue = typeValue;
                        selected.TableID = newTableId;

                        AvailableItemsList.Tag = selected;

                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(selected.TypeID, selected.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), selected.TableID, selected.MasterTableID, selected.MasterKeyValue);
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        DataTable stock = astProfiles.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), keyColumn, selected.MasterKeyValue, selected.MasterTableID, sortColumn);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = keyColumn;
                        shortList.SelectedValuePath = sortColumn;
                    }
                }
                else if (selected.databaseName == "AstorGratings")
                {
                    if (selectedSizes.SelectedValue != null)
                    {
                        typeValue = selectedSizes.SelectedValue.ToString();

                        // For gratings, the table is looked up from the Tag's type rather than its
                        // TableID. Its metadata supplies the table name for the grating query and
                        // the column names used for the shortlist.
                        int tableID = addIn.getPreferredSizesTypeTable(selected.TypeID);

                        //Get info about the AstorProfile table
                        addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn);

                        DataTable availableSectionTable = astGratings.getGratingsForPS(typeValue, tableName, out var gKeyColumn, out var gSortColumn);

                        if (availableSectionTable != null)
                        {
                            availableSectionTable.DefaultView.Sort = gKeyColumn + " ASC";

                            AvailableItemsList.ItemsSource = ((IListSource)availableSectionTable).GetList();
                            AvailableItemsList.DisplayMemberPath = gKeyColumn;
                            // The available list displays and keys on the two columns returned by
                            // the grating query, while the shortlist below uses the metadata sort
                            // and key columns.
                            AvailableItemsList.SelectedValuePath = gSortColumn;

                            if (AvailableItemsList.Items.Count > 0)
                            {
                                AvailableItemsList.ScrollIntoView(AvailableItemsList.Items[0]);
                            }
                            AvailableItemsList.MouseDoubleClick += new MouseButtonEventHandler(AvailableItemsList_MouseDoubleClick);
                        }

                        //Fill the shortlist (filtering selectedItems)
                        
                        int newTableId = addIn.getPreferredSizesTableRelationID(selected.TableID);

                        selected.MasterTableID = selected.TableID;
                        selected.MasterKeyValue = typeValue;
                        selected.TableID = newTableId;

                        AvailableItemsList.Tag = selected;

                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(selected.TypeID, selected.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), selected.TableID, selected.MasterTableID, selected.MasterKeyValue);
                        DataTable selection = selectedItems.DefaultView.ToTable();

                        DataTable stock = astGratings.getSelectionForPSList(selection, addIn.GetPreferredSizesItemsKeyColumn(), tableName, keyColumn, describeColumn, sortColumn, selected.MasterKeyValue, selected.MasterTableID);

                        shortList.ItemsSource = ((IListSource)stock).GetList();
                        shortList.DisplayMemberPath = sortColumn;
                        shortList.SelectedValuePath = keyColumn;
                    }
                }
            }
        }
        #endregion
        

        #region Shortlist Handlers
        /// <summary>
        /// Adds through AddItem, the same path a double-click on the available list takes.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// Removes the shortlist's selected rows in two passes. First the matching row is deleted
        /// from selectedItems, so the change reaches the store on save; then the display rows are
        /// deleted from the shortlist's own table so they vanish from view.
        /// </summary>
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (AvailableItemsList.Tag != null)
            {
                ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                if (shortList.SelectedItems != null)
                {
                    for (int i = 0; i < shortList.SelectedItems.Count; i++)
                    {
                        DataRowView thisItem = shortList.SelectedItems[i] as DataRowView;

                        // The key is read through the shortlist's SelectedValuePath and combined
                        // with the context from AvailableItemsList.Tag and the current profile id
                        // into a Select expression.
                        string key = thisItem[shortList.SelectedValuePath].ToString();

                        try
                        {
                            string searchParameters = addIn.CreateSearchParametersPS(current.TypeID, current.CategoryID, Convert.ToInt32(cboProfile.SelectedValue), current.TableID, key, current.MasterTableID, current.MasterKeyValue);

                            // DataTable.Select searches the current rows of the whole table,
                            // independent of the DefaultView filter. Only the first match is
                            // deleted, and no match deletes nothing; a failure for one item is
                            // logged and the loop moves on.
                            DataRow[] rows = selectedItems.Select(searchParameters);

                            if (rows.Length > 0)
                            {
                                DataRow r = rows[0];

                                r.Delete();
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.LogException(ex);
                        }
                    }

                    // Remover selected items from the view
                    for (int i = shortList.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        // The loop runs from the end because each deleted row leaves the shortlist
                        // and its SelectedItems collection, which would shift the indexes of a
                        // forward loop.
                        DataRowView thisItem = shortList.SelectedItems[i] as DataRowView;

                        thisItem.Delete();
                    }
                }
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor is shown while the save runs on the UI thread and set back to the
            // arrow afterwards.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            saveSelectedItems();
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion

        #region Button Handlers

        private void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            //Reset the list of selected items
            //
            string question = OleDbReader.ReadPrompt(sReloadSet, OleDbReader.PromptClass.BridetraControl);
            string title = OleDbReader.ReadPrompt(sReload, OleDbReader.PromptClass.BridetraControl);

            // Enum.Parse of "YesNo" yields MessageBoxButton.YesNo, giving the box Yes and No
            // buttons.
            MessageBoxButton butt = (MessageBoxButton)Enum.Parse(typeof(MessageBoxButton), "YesNo");

            MessageBoxResult result = BridetraMessageBox.Show(question, title, MessageBoxImage.Question, butt);

            if (result == MessageBoxResult.Yes)
            {
                // Only a Yes answer reloads. The new table replaces selectedItems and discards
                // unsaved changes, so the current context's filter is applied again to the fresh
                // table.
                loadSelectedItems();

                if (AvailableItemsList.Tag != null)
                {
                    ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                    selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(
                        current.TypeID, current.CategoryID, Convert.ToInt32(cboProfile.SelectedValue),
                        current.TableID, current.MasterTableID, current.MasterKeyValue);

                    // Both lists are emptied because they were built from the previous table;
                    // choosing an entry again refills them.
                    shortList.ItemsSource = null;
                    AvailableItemsList.ItemsSource = null;
                }
            }
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            //Make new preferred sizes child profile
            //
            BridetraInputDlg d = new BridetraInputDlg();
            // The dialog is owned by the application's main window while it runs modally.
            d.Owner = System.Windows.Application.Current.MainWindow;

            if (d.DoModal() == BridetraInputDlg.IDOK) //programatically open BridetraInputDlg window, read the profile name.
            {
                string profileName = d.ProfileName.Text.ToString();

                // An empty name adds nothing. After the add, loadProfiles rebinds the combo and
                // selects its first row, which may not be the new profile, and the filter is
                // rebuilt for whichever profile is then selected.
                if (profileName != "")
                {
                    addIn.AddPreferredSizesProfile(profileName, Convert.ToInt32(cboCountry.SelectedValue));

                    loadProfiles();

                    if (AvailableItemsList.Tag != null)
                    {
                        ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(
                            current.TypeID, current.CategoryID, Convert.ToInt32(cboProfile.SelectedValue),
                            current.TableID, current.MasterTableID, current.MasterKeyValue);

                        shortList.ItemsSource = null;
                        AvailableItemsList.ItemsSource = null;
                    }
                }
            }
        }

        private void DuplicateButton_Click(object sender, RoutedEventArgs e)
        {
            //Duplicate the current profile into a new one
            //
            BridetraInputDlg d = new BridetraInputDlg();

            if (d.DoModal() == BridetraInputDlg.IDOK)
            {
                string profileName = d.ProfileName.Text.ToString();

                if (profileName != "")
                {
                    // The source profile id is read here, before loadProfiles resets the combo to
                    // its first row. Both it and the id returned by the add call are passed to
                    // DuplicatePreferredSizesProfileItems.
                    int newProfile = addIn.AddPreferredSizesProfile(profileName, Convert.ToInt32(cboCountry.SelectedValue));
                    addIn.DuplicatePreferredSizesProfileItems(Convert.ToInt32(cboProfile.SelectedValue), newProfile);

                    loadProfiles();
                    // selectedItems is reloaded so the duplicated rows appear, which also drops
                    // unsaved edits. loadProfiles can raise the profile handler before this
                    // reload, filtering the old table, so the filter is set again on the new one.
                    loadSelectedItems();

                    if (AvailableItemsList.Tag != null)
                    {
                        ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                        selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(
                            current.TypeID, current.CategoryID, Convert.ToInt32(cboProfile.SelectedValue),
                            current.TableID, current.MasterTableID, current.MasterKeyValue);
                        
                        shortList.ItemsSource = null;
                        AvailableItemsList.ItemsSource = null;
                    }
                }
            }
        }
        #endregion
                         
        #region Utility Methods

        // Takes items selected in the available items list and adds them to the selected items list.
        private void AddItem()
        {
            // Adds each selected available row to selectedItems under the context in
            // AvailableItemsList.Tag and the current profile id; without a Tag nothing happens.
            if (AvailableItemsList.Tag != null)
            {
                ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                if (AvailableItemsList.SelectedItems != null)
                {
                    for (int i = 0; i < AvailableItemsList.SelectedItems.Count; i++)
                    {
                        DataRowView thisItem = AvailableItemsList.SelectedItems[i] as DataRowView;
                        // The key comes from the column named by SelectedValuePath, so the value
                        // path set by whichever handler filled the list decides what is stored.
                        string key = thisItem[AvailableItemsList.SelectedValuePath].ToString();

                        // A new row is built for every selected item but added only when Select
                        // finds no row with the same search expression, so adding an item twice
                        // leaves one row. A failure for one item is logged and the loop continues.
                        DataRow newRow = selectedItems.NewRow();

                        addIn.CreatePreferredSizesItemsRow(newRow, 
                            current.TypeID, 
                            current.CategoryID, 
                            Convert.ToInt32(cboProfile.SelectedValue), 
                            current.TableID, 
                            key, 
                            current.MasterTableID, 
                            current.MasterKeyValue);

                        try
                        {
                            string searchParameters = addIn.CreateSearchParametersPS(
                                current.TypeID, 
                                current.CategoryID, 
                                Convert.ToInt32(cboProfile.SelectedValue), 
                                current.TableID, 
                                key, 
                                current.MasterTableID, 
                                current.MasterKeyValue);

                            DataRow[] rows = selectedItems.Select(searchParameters);

                            if (rows.Length == 0)
                            {
                                // After the row is added, the shortlist is rebuilt from
                                // DefaultView.ToTable(), which relies on the RowFilter set when
                                // this context was chosen. The database of the type's table picks
                                // the data access object, and only the profiles branch resets the
                                // display and value paths.
                                selectedItems.Rows.Add(newRow);

                                //Refresh SelectedItems
                                int typeID = current.TypeID;
                                int tableID = addIn.getPreferredSizesTypeTable(typeID);

                                if (addIn.getPreferredSizesTableInfo(tableID, out var tableName, out var databaseName, out var keyColumn, out var describeColumn, out var sortColumn))
                                {
                                    if (databaseName == "AstorBase")
                                    {
                                        DataTable dt = selectedItems.DefaultView.ToTable();

                                        DataTable stock = astBase.getSelectionForPSList(dt, addIn.GetPreferredSizesItemsKeyColumn(), tableName, keyColumn, describeColumn, sortColumn);
                                        shortList.ItemsSource = ((IListSource)stock).GetList();
                                    }
                                    else if (databaseName == "AstorGratings")
                                    {
                                        DataTable dt = selectedItems.DefaultView.ToTable();

                                        DataTable stock = astGratings.getSelectionForPSList(dt, addIn.GetPreferredSizesItemsKeyColumn(), tableName, keyColumn, describeColumn, sortColumn, current.MasterKeyValue, current.MasterTableID);

                                        shortList.ItemsSource = ((IListSource)stock).GetList();
                                    }
                                    else if (databaseName == "AstorProfiles")
                                    {
                                        DataTable dt = selectedItems.DefaultView.ToTable();

                                        DataTable stock = astProfiles.getSelectionForPSList(dt, addIn.GetPreferredSizesItemsKeyColumn(), sortColumn, current.MasterKeyValue, current.MasterTableID, keyColumn);
                                        shortList.ItemsSource = ((IListSource)stock).GetList();
                                        shortList.DisplayMemberPath = sortColumn;
                                        shortList.SelectedValuePath = keyColumn;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.LogException(ex);
                        }
                    }
                }
            }
        }

        // Deletes a profile
        //
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            //Delete the current profile
            //
            string question = OleDbReader.ReadPrompt(sDelProfQuestion, OleDbReader.PromptClass.BridetraControl);
            string title = OleDbReader.ReadPrompt(sDelProf, OleDbReader.PromptClass.BridetraControl);

            MessageBoxButton butt = (MessageBoxButton)Enum.Parse(typeof(MessageBoxButton), "YesNo");

            MessageBoxResult result = BridetraMessageBox.Show(question, title, MessageBoxImage.Question, butt);

            if (result == MessageBoxResult.Yes)
            {
                // The profile id is read before loadProfiles resets the combo. selectedItems is
                // then reloaded, and the current context is filtered for the first remaining
                // profile, or for id 0 when no profile remains.
                addIn.DeleteProfile(Convert.ToInt32(cboProfile.SelectedValue));

                loadProfiles();
                loadSelectedItems();

                if (AvailableItemsList.Tag != null)
                {
                    ItemsStruct current = (ItemsStruct)AvailableItemsList.Tag;

                    selectedItems.DefaultView.RowFilter = addIn.GetPreferredSizesItemsFormat(
                        current.TypeID, current.CategoryID, Convert.ToInt32(cboProfile.SelectedValue),
                        current.TableID, current.MasterTableID, current.MasterKeyValue);

                    shortList.ItemsSource = null;
                    AvailableItemsList.ItemsSource = null;
                }
            }
        }
        #endregion



        #region Structures

        // This structure is used to keep track of the selections made by the user.

        private struct ItemsStruct
        {
            /// <summary>
            /// ItemsStruct is a value type, so each read from a Tag yields a copy that handlers
            /// change and store in another Tag. Together with the profile id, its six fields build
            /// the filter, the search expression and each new row through addIn. TypeID and
            /// CategoryID come from the sidebar group and category, and TableID names the table
            /// whose keys are stored.
            /// </summary>
            public int TypeID;
            public int CategoryID;
            public int TableID;
            /// <summary>
            /// Handlers branch on this name to pick astProfiles, astBase or astGratings.
            /// </summary>
            public string databaseName;
            /// <summary>
            /// MasterTableID stays 0 and MasterKeyValue stays "-" until a master list selection
            /// sets the master table and the chosen row's value.
            /// </summary>
            public int MasterTableID;
            public string MasterKeyValue;
        };
        #endregion
    }
}
