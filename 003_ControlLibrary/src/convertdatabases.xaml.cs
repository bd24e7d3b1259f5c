/*
 * Lets the user pick one or more .mdb files, works out which installed database each one belongs
 * to, and copies the tables or rows the user leaves checked into that database. DBOpenButton_Click
 * builds one list table per recognized file and adds it to dbTableSet at the same moment as a
 * matching item is added to listDB. Selecting an item binds that table to the grid, where Merge
 * holds the user's choice and CanMerge decides whether the row is visible. The Convert buttons
 * read each list table's Type property, map it to a target connection string and pass the checked
 * rows to a routine for that kind of database. All of this runs on the UI thread behind a loading
 * window, and GetAuthors must have run before any file is loaded.
 */
using System;
using System.Linq;
using System.Data;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Resources;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data.Odbc;
using DotNetRoots.Advantage3.FileAccess;
using GemsReporting;
using DotNetRoots.DatabaseAccess;
using DSCROOTSCOMLib;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for convertdatabases.xaml
    /// </summary>
    public partial class ConvertDatabases : UserControl
    {
        /// <summary>
        /// Settings singleton; the constructor reads the ODBC owner key from it into author.
        /// </summary>
        private AstorSettings astSettings;
        private string author;
        private string CurrentDir = "C:\\";
        /// <summary>
        /// Prefix of the source connection string. Each chosen .mdb path is appended to it
        /// unchanged, and the convert routines rebuild the same string from the list table's name.
        /// </summary>
        private string ConnectionStr = ControlLibrary.Properties.Settings.Default._SQL_Driver_x86;
        /// <summary>
        /// Side-bar list of recognized databases. Item i always pairs with dbTableSet.Tables[i],
        /// because both are cleared together and added together in DBOpenButton_Click.
        /// </summary>
        private ListBox listDB;
        private string[] DBnames;
        /// <summary>
        /// Holds one list table per recognized file. Each table is named by the file's full path
        /// and stores its database kind as an int in ExtendedProperties["Type"].
        /// </summary>
        private DataSet dbTableSet;
        /// <summary>
        /// List table currently bound to the grid; buttonConvert_Click converts only this one.
        /// </summary>
        private DataTable CurrentTable;
        /// <summary>
        /// Author rows with an added boolean Show column. Their default view limits which companies
        /// determineCanMerge turns into excluded owners.
        /// </summary>
        private DataTable Authors;

        /// <summary>
        /// Column names shared by the list tables: TABLE_NAME comes from the ODBC schema, Merge
        /// holds the user's check and CanMerge says whether the row may be merged at all. Default_
        /// and USR_ are table-name prefixes used to classify a file. OwnerText and DSC name the
        /// owner column and the owner value that conversion leaves out.
        /// </summary>
        private string sTABLENAMECOL = "TABLE_NAME";
        private string sMERGECOL = "Merge";
        private string sCANMERGECOL = "CanMerge";
        private string sDEFAULT = "Default_";
        private string sUSR = "USR_";
        private string sOWNER = "OwnerText";
        private string sOWNERDSC = "DSC";
        private string sSHOW = "Show";
        /// <summary>
        /// Keys passed to OleDbReader.ReadPrompt to get the captions, titles and messages shown by
        /// this control.
        /// </summary>
        private string sERROR = "IDS_IODLG_ERROR";
        private string sDATABASES = "IDS_DATABASES";
        private string sTABLES = "IDS_TABLES";
        private string sOPENDB = "IDS_OPEN_DATABASE";
        private string sOPTIONS = "IDS_OPTIONS_TITLE";
        private string sCONVERT = "IDS_CONVERTDB_CONVERT";
        private string sCONVERTALL = "IDS_CONVERTDB_CONVERTALL";
        private string sCONVERTING = "IDS_CONVERTDB_CONVERTING";
        private string sLOADING = "IDS_CONVERTDB_LOADING";
        private string sCOMPLETE = "IDS_CONVERTDB_COMPLETE";
        private string sCONVCOMP = "IDS_CONVERTDB_CONVCOMP";
        private string sNOCONVERT = "IDS_CONVERTDB_ERROR";

        /// <summary>
        /// No-op delegate invoked synchronously at Render priority, so pending layout and rendering
        /// run first. This lets the loading window paint its new status text before the long work
        /// continues on the same UI thread.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };

        /// <summary>
        /// Builds the side bar and the grid columns, labels the buttons from prompts, then creates
        /// the empty table set and loads Authors. DBOpenButton_Click needs both dbTableSet and
        /// Authors, and it can only run after construction.
        /// </summary>
        public ConvertDatabases()
        {

            InitializeComponent();
            astSettings = AstorSettings.Instance;
            author = astSettings.GetDefaultString("ODBC_OwnerKey");
            loadSideBar();
            InitTable();
            string optionsString = OleDbReader.ReadPrompt(sOPTIONS, OleDbReader.PromptClass.BridetraControl);
            string openDBStr = OleDbReader.ReadPrompt(sOPENDB, OleDbReader.PromptClass.BridetraControl);
            this.DBOpenButton.ToolTip = openDBStr;
            this.buttonOptions.ToolTip = optionsString;
            this.buttonConvert.Content = OleDbReader.ReadPrompt(sCONVERT, OleDbReader.PromptClass.BridetraControl);
            this.buttonConvertAll.Content = OleDbReader.ReadPrompt(sCONVERTALL, OleDbReader.PromptClass.BridetraControl);
            dbTableSet = new DataSet();
            GetAuthors();
        }

        /// <summary>
        /// Defines the two grid columns by hand: a read-only table name bound to TABLE_NAME, and a
        /// check box bound to Merge. The code reaches the columns by index 0 and 1 right after
        /// adding them, so the adding order must stay.
        /// </summary>
        private void InitTable()
        {
            // Auto-generation is off, so CanMerge and the other columns of the bound list table
            // are not shown.
            this.grdTable.AutoGenerateColumns = false;
            string sTables = OleDbReader.ReadPrompt(sTABLES, OleDbReader.PromptClass.BridetraControl);
            grdTable.Columns.Add(new DataGridTextColumn { Header = sTables, Binding = new System.Windows.Data.Binding("TABLE_NAME") });
            grdTable.Columns[0].IsReadOnly = true;
            string sConvert = OleDbReader.ReadPrompt(sCONVERT, OleDbReader.PromptClass.BridetraControl);
            grdTable.Columns.Add(new DataGridCheckBoxColumn { Header = sConvert, Binding = new System.Windows.Data.Binding(this.sMERGECOL) });
            // The SingleClickEditing style is looked up in the grid's resources and applies only
            // to the check box column.
            grdTable.Columns[1].CellStyle = this.grdTable.FindResource("SingleClickEditing") as Style;
            grdTable.RowEditEnding +=new EventHandler<DataGridRowEditEndingEventArgs>(grdTable_RowEditEnding);
            // Rows come only from loaded files, so the user may neither add nor delete them.
            this.grdTable.CanUserAddRows = false;
            this.grdTable.CanUserDeleteRows = false;

        }

        private void grdTable_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            
        }

        /// <summary>
        /// Loads the author table and makes sure it has a boolean Show column. It then sets Show to
        /// false on every row and limits the default view to a fixed set of CompanyText values.
        /// determineCanMerge reads that view and treats each company whose Show is false as an
        /// owner to leave out.
        /// </summary>
        private void GetAuthors()
        {
            Authors = AstorBase.Instance.getAuthorsTable();
            // The column is added only when it is missing, so a table that already has Show keeps
            // its column.
            if (!Authors.Columns.Contains(sSHOW))
            {
                DataColumn newType = new DataColumn();
                newType.DataType = System.Type.GetType("System.Boolean");
                newType.ColumnName = sSHOW;
                Authors.Columns.Add(newType);
            }
            foreach (DataRow dr in Authors.Rows)
            {
                // Every author starts with Show false, so by default every company in the filtered
                // view is excluded in determineCanMerge.
                dr[sSHOW] = false;
            }
            // The view keeps only rows whose CompanyText equals one of the listed values. Rows
            // outside it are not added to the owner exclusions built in determineCanMerge.
            Authors.DefaultView.RowFilter = "CompanyText = 'FR1' OR CompanyText = 'GrRo' OR CompanyText = 'PL1' OR CompanyText = 'RUS1' OR CompanyText = 'UK1' OR CompanyText = 'USA1' OR CompanyText = 'Benelux'";
        }

        /// <summary>
        /// Creates one expander titled with the databases prompt, puts listDB inside it and adds
        /// the expander to RootStackPanel.
        /// </summary>
        private void loadSideBar()
        {
            Expander expander;
            string sDB = OleDbReader.ReadPrompt(sDATABASES, OleDbReader.PromptClass.BridetraControl);
            expander = CreateDynamicExpanderPanel(sDB);
            CreateExpanderListForDB(expander);
            RootStackPanel.Items.Add(expander);
        }

        /// <summary>
        /// Builds a styled expander that starts expanded. Its header is a horizontal panel holding
        /// a 14 by 14 image and the title text.
        /// </summary>
        private Expander CreateDynamicExpanderPanel(string name)
        {
            Expander expander = new Expander();
            // The style is looked up in this control's resources; FindResource throws if the key
            // is missing.
            expander.Style = (Style)this.FindResource("PreffSizesExpanderMaster");
            // Non-word characters are removed and a leading digit gets an underscore, because Name
            // must be a valid identifier. For example, "My Databases" becomes "MyDatabases".
            string resultName = Utilities.ElementName(name);
            expander.Name = resultName;

            Thickness thickness;
            thickness = new Thickness(2, 2, 2, 0);
            expander.Margin = thickness;

            StackPanel header = new StackPanel();
            header.Orientation = Orientation.Horizontal;
            Image pic = new Image();
            pic.Width = 14;
            pic.Height = 14;
            BitmapImage bmp = new BitmapImage();
            TextBlock txt = new TextBlock();
            txt.Style = (Style)this.FindResource("TextBlockPreffSizesMasterHeader");
            txt.Text = name;

            Thickness tickness;
            tickness = new Thickness(10, 5, 10, 0);
            txt.Margin = tickness;
            header.Children.Add(pic);
            header.Children.Add(txt);

            expander.Header = header;
            expander.IsExpanded = true;
            return expander;
        }

        /// <summary>
        /// Creates listDB and wires its two handlers. The list starts empty and DBOpenButton_Click
        /// fills it.
        /// </summary>
        private void CreateExpanderListForDB(Expander expander)
        {
            listDB = new ListBox();
            listDB.Style = (Style)this.FindResource("ListBoxPreffSizes");
            listDB.LostFocus += new RoutedEventHandler(listBox_LostFocus);
            listDB.SelectionChanged += new SelectionChangedEventHandler(listDB_SelectionChanged);
            expander.Content = listDB;
        }

        /// <summary>
        /// Shows the selected database's list table in the grid. The selected index is used
        /// directly as the index into dbTableSet.Tables, which works because the two collections
        /// are filled in the same order.
        /// </summary>
        private void listDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = (ListBox)e.Source;
            if (lb != null)
            {
                if (lb.SelectedValue != null)
                {
                    int i = lb.SelectedIndex;
                    if (i > -1)
                    {
                        ListBoxItem lbi = (ListBoxItem)lb.Items[i];
                        if (lbi != null)
                        {
                            int dbType = (int)lbi.Tag;
                        }
                        // The pairing kept by DBOpenButton_Click keeps i within the range of
                        // dbTableSet.Tables.
                        CurrentTable = dbTableSet.Tables[i];
                        if (CurrentTable != null)
                        {
                            // Shows only the tables judged mergeable. This replaces any row filter
                            // set earlier on the same view, such as the TABLE_TYPE filter from
                            // getTableListFromDB. Example: a list of three tables where only one
                            // has CanMerge true shows one row.
                            CurrentTable.DefaultView.RowFilter = sCANMERGECOL + " = true";
                            // IListSource.GetList on a DataTable returns its default view. The
                            // grid therefore sees the CanMerge filter, and check box edits write
                            // back to the table's rows.
                            this.grdTable.ItemsSource = ((IListSource)CurrentTable).GetList();
                        }
                        else
                        {
                            this.grdTable.ItemsSource = null;
                        }
                    }
                    else 
                    {
                        this.grdTable.ItemsSource = null;
                        CurrentTable = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection when the list loses focus. The SelectionChanged that follows has a
        /// null SelectedValue, so listDB_SelectionChanged leaves the grid and CurrentTable
        /// unchanged, and Convert still acts on the last database shown.
        /// </summary>
        private void listBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            if (lb != null)
            {
                lb.SelectedItem = null;         //Unselect list
            }
        }

        /// <summary>
        /// Shows a multi-select file dialog for .mdb files and returns the chosen paths. It returns
        /// null when the user cancels, or when the dialog throws, after logging the exception.
        /// </summary>
        private string[] openDB()
        {
            string[] fileNames = null;

            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Microsoft Access (.mdb)|*.mdb";
                dlg.Multiselect = true;
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // confirmation.
                bool? result = dlg.ShowDialog();
                if (result == true)
                    fileNames = dlg.FileNames;

            }
            catch (Exception iOException)
            {
                Utilities.LogException(iOException);
                return null;
            }

            return fileNames;
        }

        /// <summary>
        /// Returns the ODBC Tables schema for the given connection, or null after logging if
        /// opening or reading fails. Callers treat null as a database that cannot be read.
        /// </summary>
        private DataTable getTableListFromDB(string connstr)
        {
            using (OdbcConnection cn = new OdbcConnection(connstr))
            {
                try
                {
                    cn.Open();
                    DataTable tb = cn.GetSchema("Tables");
                    string ttColumn = "TABLE_TYPE";
                    // This filter shapes only DefaultView. Rows and Select still see every schema
                    // row, so loops over Rows elsewhere also meet system tables and views and must
                    // skip system names by prefix themselves.
                    tb.DefaultView.RowFilter = ttColumn + " = 'TABLE'";
                    cn.Close();
                    return tb;
                }
                catch (Exception e)
                {
                    cn.Close();
                    Utilities.LogException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the ODBC Columns schema for every table in the database, or null after logging
        /// on failure. createSQLCreateTable looks up column types and sizes in it.
        /// </summary>
        private DataTable getColumnListFromDB(string connstr)
        {
            using (OdbcConnection cn = new OdbcConnection(connstr))
            {
                try
                {
                    cn.Open();
                    DataTable tb = cn.GetSchema("Columns");
                    cn.Close();
                    return tb;
                }
                catch (Exception e)
                {
                    Utilities.LogException(e);
                    cn.Close();
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads a whole table, including its source schema, or returns null after logging if it
        /// cannot be read. The table name is bracketed and escaped with EscapeName.
        /// </summary>
        private DataTable openTable(string connstr, string tableName)
        {
            try
            {
                using (OdbcConnection cnn = new OdbcConnection(connstr))
                {
                    DataTable dt;
                    dt = new DataTable(tableName);
                    string qsql = string.Format("SELECT * FROM [{0}]", EscapeName(tableName));
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    // FillSchema runs before Fill so the result carries the column types and the
                    // primary key. IsTableStructureSame's type checks and CreateAndSaveTable's
                    // primary key depend on them.
                    dtAdapter.FillSchema(dt, SchemaType.Source);
                    dtAdapter.Fill(dt);
                    dtAdapter.Dispose();
                    cnn.Close();

                    return dt;
                }//end using
            }
            catch (Exception e)
            {
                Utilities.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Reads only the non-null LibraryTable values from a table in the given database, or
        /// returns null after logging on failure. getRulesLibraryTable uses it on the target rules
        /// database to learn which library tables to offer.
        /// </summary>
        private DataTable getTable(string connstr, string tableName)
        {
            try
            {
                using (OdbcConnection cnn = new OdbcConnection(connstr))
                {
                    DataTable dt;
                    dt = new DataTable(tableName);
                    string qsql = string.Format("SELECT [LibraryTable] FROM [{0}]", EscapeName(tableName)) +
                        " WHERE [LibraryTable] IS NOT NULL";
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(dt, SchemaType.Source);
                    dtAdapter.Fill(dt);
                    dtAdapter.Dispose();
                    cnn.Close();

                    return dt;
                }//end using
            }
            catch (Exception e)
            {
                Utilities.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Loads the chosen files. determineDB classifies each file, which then becomes a list
        /// table with TABLE_NAME, Merge and CanMerge, tagged with its kind and named by its path.
        /// The list table and its list item are added together. Files that cannot be read are
        /// skipped without a message, and files of unknown kind get an error message and are not
        /// added. A new selection replaces everything loaded before.
        /// </summary>
        private void DBOpenButton_Click(object sender, RoutedEventArgs e)
        {
            string[] dbNames = openDB();
            LoadingWindow loadingWindow = new LoadingWindow();
            string sLoading = OleDbReader.ReadPrompt(sLOADING, OleDbReader.PromptClass.BridetraControl);
            loadingWindow.Title = sLoading;
            // Cancel returns null; the databases loaded earlier then stay untouched, and only the
            // cursor is reset.
            if (dbNames != null && dbNames.Length > 0)
            {
                Application.Current.MainWindow.Cursor = Cursors.Wait;
                // Clearing both collections together keeps listDB indexes matched to dbTableSet
                // tables.
                this.listDB.Items.Clear();
                dbTableSet.Tables.Clear();
                this.grdTable.ItemsSource = null;
                loadingWindow.Show();
                for (int i = 0; i < dbNames.Length; i++)
                {
                    // The path is appended unchanged, so the list table's name, set to the same
                    // path below, lets the convert routines rebuild this exact string.
                    string connstr = ConnectionStr + dbNames[i];
                    loadingWindow.StatusText.Text = dbNames[i];
                    loadingWindow.StatusText.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
                    DataTable tbList = getTableListFromDB(connstr);
                    if (tbList != null)
                    {
                        string targetName;
                        int targetType;
                        // target is the connection string of the matching installed database. It
                        // is empty when no kind matched, and targetType is then -1.
                        string target = determineDB(tbList, out targetName, out targetType);
                        // Settings files list profiles rather than tables: one row per entry in
                        // Default_Profile, all of them checked.
                        if (targetType == (int)DatabaseType.AS_DB_UnitsSettings)        //Settings
                        {
                            tbList = getSettingsProfileTable(connstr);
                            tbList.TableName = dbNames[i];
                            tbList.ExtendedProperties.Add("Type", targetType);
                        }
                        else if (targetType == (int)DatabaseType.AS_DB_ControlStructure)   //Library
                        {
                            DataColumn dc = new DataColumn();
                            dc.DataType = System.Type.GetType("System.Boolean");
                            dc.ColumnName = sMERGECOL;
                            tbList.Columns.Add(dc);
                            dc = new DataColumn();
                            dc.DataType = System.Type.GetType("System.Boolean");
                            dc.ColumnName = sCANMERGECOL;
                            tbList.Columns.Add(dc);
                            tbList.TableName = dbNames[i];
                            tbList.ExtendedProperties.Add("Type", targetType);
                            foreach (DataRow dr in tbList.Rows)
                            {
                                dr[sMERGECOL] = false;
                                dr[sCANMERGECOL] = false;
                            }
                        }
                        else if (targetType == (int)DatabaseType.AS_DB_Library)   //New Library
                        {
                            tbList = getRulesLibraryTable(connstr, tbList, target);
                            tbList.TableName = dbNames[i];
                            tbList.ExtendedProperties.Add("Type", targetType);
                        }
                        else if (targetType > -1)     //Rest of databases
                        {
                            DataColumn dc = new DataColumn();
                            dc.DataType = System.Type.GetType("System.Boolean");
                            dc.ColumnName = sMERGECOL;
                            tbList.Columns.Add(dc);
                            dc = new DataColumn();
                            dc.DataType = System.Type.GetType("System.Boolean");
                            dc.ColumnName = sCANMERGECOL;
                            tbList.Columns.Add(dc);
                            tbList.TableName = dbNames[i];
                            tbList.ExtendedProperties.Add("Type", targetType);
                            foreach (DataRow dr in tbList.Rows)
                            {
                                string tableName = dr[sTABLENAMECOL].ToString();
                                bool hasOwnerText = determineHasOwnerCol(connstr, tableName);
                                if (hasOwnerText)
                                {
                                    bool canMerge = determineCanMerge(connstr, tableName, target, targetType);
                                    dr[sMERGECOL] = canMerge;
                                    dr[sCANMERGECOL] = canMerge;
                                }
                                else
                                {
                                    dr[sMERGECOL] = false;
                                    dr[sCANMERGECOL] = false;
                                }
                            }
                            // For Base files the Authors table is forced to checked and mergeable,
                            // whatever the owner and structure checks above decided. SaveTable
                            // also skips reading the owner for Authors rows.
                            if (targetType == (int)DatabaseType.AS_DB_AstorBase)
                            {
                                DataRow[] drs = tbList.Select(sTABLENAMECOL + "= 'Authors'");
                                if (drs.Length > 0)
                                {
                                    DataRow dr = drs[0];
                                    dr[sMERGECOL] = true;
                                    dr[sCANMERGECOL] = true;
                                }
                            }
                        }
                        // Only recognized files are added. The item and the table go in together,
                        // so index i in listDB finds this table.
                        if (targetType > -1)
                        {
                            ListBoxItem lbi = new ListBoxItem();
                            lbi.Content = targetName;
                            lbi.Tag = targetType;
                            this.listDB.Items.Add(lbi);
                            dbTableSet.Tables.Add(tbList);
                        }
                        else
                        {
                            string sErrorDontKnow = OleDbReader.ReadPrompt(sNOCONVERT, OleDbReader.PromptClass.BridetraControl);
                            string sErrorCap = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                            BridetraMessageBox.Show(dbNames[i] + " " + sErrorDontKnow, sErrorCap, MessageBoxImage.Asterisk);
                        }
                    }
                }
                loadingWindow.Close();
            }
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Builds the list for a rules file from the library table names found in the target rules
        /// database. A name is listed when the source file has a table of that name in tbList. It
        /// is checked and mergeable only when that source table has rows. Names from HRLDefinition
        /// come first, then those from Rules2nd, and a name found in both is listed twice.
        /// </summary>
        private DataTable getRulesLibraryTable(string connstr, DataTable tbList, string target)
        {
            DataTable rules = new DataTable();
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = sTABLENAMECOL;
            rules.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Boolean");
            dc.ColumnName = sMERGECOL;
            rules.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Boolean");
            dc.ColumnName = sCANMERGECOL;
            rules.Columns.Add(dc);
            // target is the rules connection string from determineDB. Either table may come back
            // null, and it is then skipped.
            DataTable tbdef = getTable(target, "HRLDefinition");
            DataTable tb2nd = getTable(target, "Rules2nd");

            if (tbdef != null)
            {
                foreach (DataRow dr in tbdef.Rows)
                {
                    string libTable = dr["LibraryTable"].ToString();
                    DataTable tbTar = tbList.Copy();
                    // Example: if HRLDefinition lists LibA and LibB but the file has only LibA,
                    // only LibA gets a row.
                    DataRow[] drts = tbTar.Select(sTABLENAMECOL + " = '" + libTable + "'");
                    if (drts.Length > 0)
                    {
                        DataRow row = rules.NewRow();
                        row[sTABLENAMECOL] = libTable;
                        if (hasEntries(connstr, libTable))
                        {
                            row[sMERGECOL] = true;
                            row[sCANMERGECOL] = true;
                        }
                        else
                        {
                            row[sMERGECOL] = false;
                            row[sCANMERGECOL] = false;
                        }
                        rules.Rows.Add(row);
                    }
                }
            }
            if (tb2nd != null)
            {
                foreach (DataRow dr in tb2nd.Rows)
                {
                    string libTable = dr["LibraryTable"].ToString();
                    DataTable tbTar = tbList.Copy();
                    DataRow[] drts = tbTar.Select(sTABLENAMECOL + " = '" + libTable + "'");
                    if (drts.Length > 0)
                    {
                        DataRow row = rules.NewRow();
                        row[sTABLENAMECOL] = libTable;
                        row[sMERGECOL] = true;
                        if (hasEntries(connstr, libTable))
                        {
                            row[sMERGECOL] = true;
                            row[sCANMERGECOL] = true;
                        }
                        else
                        {
                            row[sMERGECOL] = false;
                            row[sCANMERGECOL] = false;
                        }
                        rules.Rows.Add(row);
                    }
                }
            }
            return rules;
        }

        /// <summary>
        /// Returns true only when the table can be read and has at least one row; a table that
        /// cannot be read counts as empty. The whole table is read in order to count it.
        /// </summary>
        private bool hasEntries(string connstr, string tablename)
        {
            bool hasEntry = false;
            DataTable table = openTable(connstr, tablename);
            if (table == null)
                return hasEntry;
            if (table.Rows.Count > 0)
                hasEntry = true;
            return hasEntry;
        }

        /// <summary>
        /// Lists the profiles of a settings file: one row per Default_Profile entry, with its
        /// NameProfile as TABLE_NAME and both flags true. If Default_Profile cannot be read the
        /// list is empty, so the file is still added but shows nothing.
        /// </summary>
        private DataTable getSettingsProfileTable(string connstr)
        {
            string dfProfileStr = "Default_Profile";
            DataTable tbProfile = openTable(connstr, dfProfileStr);

            DataTable tbPro = new DataTable();
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = sTABLENAMECOL;
            tbPro.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Boolean");
            dc.ColumnName = sMERGECOL;
            tbPro.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Boolean");
            dc.ColumnName = sCANMERGECOL;
            tbPro.Columns.Add(dc);
            if (tbProfile != null)
            {
                DataRow dr;
                foreach (DataRow dr1 in tbProfile.Rows)
                {
                    dr = tbPro.NewRow();
                    dr[sTABLENAMECOL] = dr1["NameProfile"];
                    dr[sMERGECOL] = true;
                    dr[sCANMERGECOL] = true;
                    tbPro.Rows.Add(dr);
                }
            }
            return tbPro;
        }

        /// <summary>
        /// Classifies a file by its table names and returns the connection string of the matching
        /// installed database, or an empty string. The checks run in a fixed order and stop at the
        /// first hit. Any USR_ table means Profiles; otherwise any Default_ table means Settings.
        /// Otherwise the first non-system table also found in the general, control, gratings
        /// download or rules database decides, probed in that order. Example: a file with both
        /// Default_INT_X and USR_Y counts as Profiles, because USR_ is tested first.
        /// </summary>
        private string determineDB(DataTable tb, out string targetName, out int targetType)
        {
            // dbCon records which installed database matched, and its connection string is the
            // return value.
            eDSN dbCon = eDSN.eDSNUndefined;
            bool found = false;
            targetName = "";
            targetType = -1;
            if (tb != null)
            {
                    DataTable tempDB = tb.Copy();
                    DataRow[] drs = tempDB.Select(sTABLENAMECOL + " LIKE '" + sUSR + "*'");   //Profiles are only in DSC database
                    if (drs.Length > 0)
                    {
                        found = true;
                        dbCon = eDSN.eDSNUserUnits;
                        targetName = "Profiles";
                        targetType = (int)DatabaseType.AS_DB_UnitsProfiles;
                    }
                    if (!found)
                    {
                        tempDB = tb.Copy();
                        drs = tempDB.Select(sTABLENAMECOL + " LIKE '" + sDEFAULT + "*'");
                        if (drs.Length > 0)
                        {
                            found = true;
                            dbCon = eDSN.eDSNDefaultUnits;
                            targetName = "Settings";
                            targetType = (int)DatabaseType.AS_DB_UnitsSettings;
                        }
                        if (!found)
                        {
                            // From here on a file is matched by overlap: a single table name
                            // shared with the installed database is enough.
                            string connBase = DotNetRoots.DataSources.getDBConnectionString(eDSN.eDSNGeneral);
                            // If the general database cannot be read this gives null, and the skip
                            // test below then passes over every row.
                            DataTable tbResult = getTableListFromDB(connBase);
                            foreach (DataRow dr1 in tb.Rows)
                            {
                                string tableName = dr1[sTABLENAMECOL].ToString();
                                string uText = tableName.ToUpper();
                                // System and bookkeeping tables exist in every database, so they
                                // are skipped. Otherwise they would match the first target probed
                                // and every file would be classified as Base. A current database
                                // that cannot be read (tbResult null) matches nothing.
                                if (tbResult == null || uText.StartsWith("MSYS") ||
                                        uText.StartsWith("INFO") ||
                                        uText.StartsWith("VERSIONINFO") ||
                                        uText.StartsWith("UNITSVALUETYPE") ||
                                        uText.StartsWith("ASVERSION") ||
                                        uText.StartsWith("UPDATETABLE"))
                                    continue;
                                tempDB = tbResult.Copy();
                                drs = tempDB.Select(sTABLENAMECOL + " = '" + tableName + "'");
                                if (drs.Length > 0)
                                {
                                    found = true;
                                    dbCon = eDSN.eDSNGeneral;
                                    targetName = "Base";
                                    targetType = (int)DatabaseType.AS_DB_AstorBase;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // Same probe against the control structure database, reached only
                                // when no general table matched.
                                connBase = DotNetRoots.DataSources.getDBConnectionString(eDSN.eDSNControl);
                                tbResult = getTableListFromDB(connBase);
                                foreach (DataRow dr1 in tb.Rows)
                                {
                                    string tableName = dr1[sTABLENAMECOL].ToString();
                                    string uText = tableName.ToUpper();
                                    if (tbResult == null || uText.StartsWith("MSYS") ||
                                        uText.StartsWith("INFO") ||
                                        uText.StartsWith("VERSIONINFO") ||
                                        uText.StartsWith("UNITSVALUETYPE") ||
                                        uText.StartsWith("ASVERSION") ||
                                        uText.StartsWith("UPDATETABLE"))
                                        continue;
                                    tempDB = tbResult.Copy();
                                    drs = tempDB.Select(sTABLENAMECOL + " = '" + tableName + "'");
                                    if (drs.Length > 0)
                                    {
                                        found = true;
                                        dbCon = eDSN.eDSNControl;
                                        targetName = "Control structure";
                                        targetType = (int)DatabaseType.AS_DB_ControlStructure;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    // Same probe against the gratings download database, reached
                                    // only when neither earlier probe matched.
                                    connBase = DotNetRoots.DataSources.getDBConnectionString(eDSN.eDSNNewGratingsDownload);
                                    tbResult = getTableListFromDB(connBase);
                                    foreach (DataRow dr1 in tb.Rows)
                                    {
                                        string tableName = dr1[sTABLENAMECOL].ToString();
                                        string uText = tableName.ToUpper();
                                        if (tbResult == null || uText.StartsWith("MSYS") ||
                                            uText.StartsWith("INFO") ||
                                            uText.StartsWith("VERSIONINFO") ||
                                            uText.StartsWith("UNITSVALUETYPE") ||
                                            uText.StartsWith("ASVERSION") ||
                                            uText.StartsWith("UPDATETABLE"))
                                            continue;
                                        tempDB = tbResult.Copy();
                                        drs = tempDB.Select(sTABLENAMECOL + " = '" + tableName + "'");
                                        if (drs.Length > 0)
                                        {
                                            found = true;
                                            dbCon = eDSN.eDSNNewGratingsDownload;
                                            targetName = "Gratings";
                                            targetType = (int)DatabaseType.AS_DB_Codes;
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        // Last probe, against the rules database. If it also
                                        // fails, targetType stays -1 and the file is reported as
                                        // not convertible.
                                        connBase = DotNetRoots.DataSources.getDBConnectionString(eDSN.eDSNRules);
                                        tbResult = getTableListFromDB(connBase);
                                        foreach (DataRow dr1 in tb.Rows)
                                        {
                                            string tableName = dr1[sTABLENAMECOL].ToString();
                                            string uText = tableName.ToUpper();
                                            if (tbResult == null || uText.StartsWith("MSYS") ||
                                                uText.StartsWith("INFO") ||
                                                uText.StartsWith("VERSIONINFO") ||
                                                uText.StartsWith("UNITSVALUETYPE") ||
                                                uText.StartsWith("ASVERSION") ||
                                                uText.StartsWith("UPDATETABLE"))
                                                continue;
                                            tempDB = tbResult.Copy();
                                            drs = tempDB.Select(sTABLENAMECOL + " = '" + tableName + "'");
                                            if (drs.Length > 0)
                                            {
                                                found = true;
                                                dbCon = DSCROOTSCOMLib.eDSN.eDSNRules;
                                                targetName = "Rules";
                                                targetType = (int)DatabaseType.AS_DB_Library;
                                                break;
                                            }
                                        }

                                    }//End if (!found)
                                }//End if (!found)
                            }//End if (!found)
                        }//End if (!found)
                    }//End if (!found)
            }//End if(tb != null)
            // The returned string is the target that getRulesLibraryTable and determineCanMerge
            // read from. An empty string goes with targetType -1.
            if (found)
                return DotNetRoots.DataSources.getDBConnectionString(dbCon);
            else
                return "";
        }//End determineDB

        /// <summary>
        /// Reports whether a table has a column named exactly OwnerText; the name comparison is
        /// case-sensitive. System and bookkeeping tables, found by prefix, and ANCHORS tables get
        /// false without being opened, and so does a table that cannot be read.
        /// </summary>
        private bool determineHasOwnerCol(string connstr, string tbName)
        {
            bool hasOwnerText = false;
            string uTableName = tbName.ToUpper();
            if (!uTableName.StartsWith("MSYS") &&
                !uTableName.StartsWith("INFO") &&
                !uTableName.StartsWith("VERSIONINFO") &&
                !uTableName.StartsWith("UNITSVALUETYPE") &&
                !uTableName.StartsWith("ANCHORS"))
            {
                try
                {
                    DataTable tbOwner = openTable(connstr, tbName);
                    if (tbOwner != null)
                    {
                        //Analize if it has OwnerText
                        foreach (DataColumn dc in tbOwner.Columns)
                        {
                            if (dc.ColumnName == sOWNER)
                            {
                                hasOwnerText = true;
                                break;
                            }
                        }//End foreach(DataColumn cd in tb)
                    }//if (tbOwner != null)
                }// try
                catch (Exception e)
                {
                }
            }//End if (!uTableName.StartsWith("MSYS")....
            return hasOwnerText;
        } //End determineHasOwnerCol

        /// <summary>
        /// Decides whether a source table may be merged. It needs at least one row whose owner is
        /// neither DSC nor a company with Show false. If the target has the table, both must pass
        /// IsTableStructureSame. If the target lacks it, merging is allowed only for Profiles,
        /// Settings and Gratings, whose convert routines can create tables. Any table that cannot
        /// be read gives false.
        /// </summary>
        private bool determineCanMerge(string connstr, string tbName, string dbTarget, int targetType)
        {
            bool canMerge = false;

            DataTable tb = openTable(connstr, tbName);
            // Authors.DefaultView carries the company filter set in GetAuthors, so only those
            // companies are considered here.
            DataView dv = Authors.DefaultView;
            DataTable dtab = dv.ToTable();
            DataRow[] drs = dtab.Select(this.sSHOW + " = false");
            string filter = "";
            // Example: if companies X and Y have Show false, the filter is OwnerText <> 'DSC' AND
            // OwnerText <> 'X' AND OwnerText <> 'Y'. A table whose rows all belong to DSC, X or Y
            // then matches nothing and cannot be merged.
            filter += sOWNER + " <> '" + sOWNERDSC + "'";
            int i = 1;
            foreach (DataRow dr in drs)
            {
                filter += " AND " + sOWNER + " <> '" + dr["CompanyText"] + "'";
                i++;
            }
            if (tb != null)
            {
                DataRow[] foundRows = tb.Select(filter);
                if (foundRows.Length > 0)
                {
                    //Check target base
                    DataTable tbTarget = getTableListFromDB(dbTarget);
                    if (tbTarget != null)
                    {
                        DataRow[] foundRow = tbTarget.Select(sTABLENAMECOL + " = '" + tbName + "'");     //Check if table exists in target base
                        if (foundRow.Length > 0)    //Table exists
                        {
                            DataTable tbBase = openTable(dbTarget, tbName);      //Load table to compare
                            if (tbBase != null)
                            {
                                if (IsTableStructureSame(tb, tbBase))
                                    canMerge = true;
                            }
                        }
                        else if (targetType == (int)DatabaseType.AS_DB_UnitsProfiles || //Profiles
                            targetType == (int)DatabaseType.AS_DB_UnitsSettings ||      //Settings
                            targetType == (int)DatabaseType.AS_DB_Codes)                //Gratings
                            canMerge = true;
                    }
                }
            }
            return canMerge;
        }//End determineCanMerge

        /// <summary>
        /// Compares the column count, then the name and data type position by position, so the same
        /// columns in another order count as different. Example: (Id Int32, Name String) against
        /// (Name String, Id Int32) gives false. SaveTable adds new rows by copying ItemArray by
        /// position, which depends on this match.
        /// </summary>
        private bool IsTableStructureSame(DataTable source, DataTable target)
        {
            bool isSame = true;
            if (source.Columns.Count != target.Columns.Count)
                isSame = false;
            else
            {
                for (int iCol = 0; iCol < source.Columns.Count; iCol++)
                {
                    if (source.Columns[iCol].ColumnName != target.Columns[iCol].ColumnName ||
                                source.Columns[iCol].DataType != target.Columns[iCol].DataType)
                    {
                        isSame = false;
                        break;
                    }
                }
            }
            return isSame;
        }//End IsTableStructureSame

        /// <summary>
        /// Maps a stored database kind back to its installed data source, using the same pairs as
        /// determineDB. An unknown kind passes eDSNUndefined to getDBConnectionString.
        /// </summary>
        private string getConnectionString(int dbType)
        {
            eDSN en = eDSN.eDSNUndefined;
            switch (dbType)
            {
                case (int)DatabaseType.AS_DB_UnitsProfiles:
                    en = eDSN.eDSNUserUnits;
                    break;
                case (int)DatabaseType.AS_DB_UnitsSettings:
                    en = eDSN.eDSNDefaultUnits;
                    break;
                case (int)DatabaseType.AS_DB_AstorBase:
                    en = eDSN.eDSNGeneral;
                    break;
                case (int)DatabaseType.AS_DB_ControlStructure:
                    en = eDSN.eDSNControl;
                    break;
                case (int)DatabaseType.AS_DB_Codes:
                    en = eDSN.eDSNNewGratingsDownload;
                    break;
                case (int)DatabaseType.AS_DB_Library:
                    en = eDSN.eDSNRules;
                    break;
            }
            return DotNetRoots.DataSources.getDBConnectionString(en);
        }

        /// <summary>
        /// Converts only the database shown in the grid, choosing the routine by its kind. Any
        /// exception ends the handler without the completion message. When there is no current
        /// table nothing is converted, but the completion message still appears.
        /// </summary>
        private void buttonConvert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadingWindow loadingWindow = new LoadingWindow();
                string sConvert = OleDbReader.ReadPrompt(sCONVERTING, OleDbReader.PromptClass.BridetraControl);
                loadingWindow.Title = sConvert;
                if (this.CurrentTable != null)
                {
                    // DBOpenButton_Click stored Type as an int, so this unboxing cast matches.
                    int targetType = (int)this.CurrentTable.ExtendedProperties["Type"];
                    if (targetType > -1)
                    {
                        loadingWindow.Show();
                        loadingWindow.StatusText.Text = this.CurrentTable.TableName;
                        loadingWindow.StatusText.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
                        string connstr = getConnectionString(targetType);
                        //Get TableList
                        DataTable list = getTableListFromDB(connstr);
                        // Profiles and Gratings can create missing tables, Settings work per
                        // profile and Rules match rows by Key. The remaining kinds, Base and
                        // Control structure, only merge into tables that already exist.
                        if (targetType == (int)DatabaseType.AS_DB_UnitsProfiles ||       //Profiles
                            targetType == (int)DatabaseType.AS_DB_Codes)                //Gratings
                            convertProfiles(connstr, this.CurrentTable);
                        else if (targetType == (int)DatabaseType.AS_DB_UnitsSettings)         //Settings
                            convertSettings(connstr, this.CurrentTable);
                        else if (targetType == (int)DatabaseType.AS_DB_Library) //New rules library
                            convertRules(connstr, this.CurrentTable);
                        else
                            convertTables(connstr, this.CurrentTable);
                    }
                }
                loadingWindow.Close();
                string sconvcomp = OleDbReader.ReadPrompt(sCONVCOMP, OleDbReader.PromptClass.BridetraControl);
                string scomplete = OleDbReader.ReadPrompt(sCOMPLETE, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sconvcomp, scomplete, MessageBoxImage.Asterisk);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the same dispatch as buttonConvert_Click for every loaded database, in dbTableSet
        /// order, whatever is selected, and reports completion once at the end. Exceptions are not
        /// caught here.
        /// </summary>
        private void buttonConvertAll_Click(object sender, RoutedEventArgs e)
        {
            LoadingWindow loadingWindow = new LoadingWindow();
            string sConvert = OleDbReader.ReadPrompt(sCONVERTING, OleDbReader.PromptClass.BridetraControl);
            loadingWindow.Title = sConvert;
            loadingWindow.Show();
            for (int j = 0; j < dbTableSet.Tables.Count; j++)
            {
                DataTable table = dbTableSet.Tables[j];
                if (table != null)
                {
                    int targetType = (int)table.ExtendedProperties["Type"];
                    if (targetType > -1)
                    {
                        loadingWindow.StatusText.Text = table.TableName;
                        loadingWindow.StatusText.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
                        //Get connection string
                        string connstr = getConnectionString(targetType);
                        //Get TableList
                        DataTable list = getTableListFromDB(connstr);
                        if (targetType == (int)DatabaseType.AS_DB_UnitsProfiles ||    //Profiles
                            targetType == (int)DatabaseType.AS_DB_Codes)              //Gratings
                            convertProfiles(connstr, table);
                        else if (targetType == (int)DatabaseType.AS_DB_UnitsSettings)         //Settings
                            convertSettings(connstr, table);
                        else if (targetType == (int)DatabaseType.AS_DB_Library)
                            convertRules(connstr, table);
                        else
                            convertTables(connstr, table);
                    }
                }
            }
            loadingWindow.Close();
            string sconvcomp = OleDbReader.ReadPrompt(sCONVCOMP, OleDbReader.PromptClass.BridetraControl);
            string scomplete = OleDbReader.ReadPrompt(sCOMPLETE, OleDbReader.PromptClass.BridetraControl);
            BridetraMessageBox.Show(sconvcomp, scomplete, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Copies each checked table into the target, merging into an existing table or creating it
        /// with the source's column types. The target's table list is read once before the loop, so
        /// a table created in this pass is not seen by a later row with the same name. If that list
        /// cannot be read, nothing is copied.
        /// </summary>
        private void convertProfiles(string connstr, DataTable source)      //Actually could be also be used for Settings and tables
        {
            // source.TableName is the file path set in DBOpenButton_Click, so this rebuilds the
            // source connection string.
            string sourceDB = this.ConnectionStr + source.TableName;
            DataRow[] drs = source.Select(sMERGECOL + " = true");
            if (drs.Length > 0)
            {
                DataTable targetTables = getTableListFromDB(connstr);
                foreach (DataRow dr in drs)
                {
                    string tableName = dr[sTABLENAMECOL].ToString();
                    DataTable tbSource = openTable(sourceDB, tableName);
                    if (tbSource != null && targetTables != null)
                    {
                        DataRow[] drsCreate = targetTables.Select(sTABLENAMECOL + " = '" + tableName + "'");
                        if (drsCreate.Length > 0)
                        {
                            //Save table
                            SaveTable(connstr, tbSource);
                        }
                        else
                        {
                            //Create table
                            DataTable columnList = getColumnListFromDB(sourceDB);
                            CreateAndSaveTable(connstr, tbSource, columnList);
                        }
                    }
                }
            }
        }

         /// <summary>
         /// For each checked profile P, copies the three settings tables Default_INT_P,
         /// Default_STR_P and Default_DBL_P. A target table that is missing is first created as a
         /// copy of the matching Default_..._Original table, and P is added to Default_Profile only
         /// when the INT table was missing. SaveSettingsTable then overwrites Value for keys that
         /// already exist in the target.
         /// </summary>
         private void convertSettings(string connstr, DataTable source)
        {
            string sDefaultInt = "Default_INT_";
            string sDefaultStr = "Default_STR_";
            string sDefaultDbl = "Default_DBL_";
            string sOriginal = "Original";
            DataRow[] drs = source.Select(sMERGECOL + " = true");
            if (drs.Length > 0)
            {
                // The target table list is read once before the loop, so tables created in this
                // loop are not seen by later rows with the same profile name.
                DataTable targetTables = getTableListFromDB(connstr);
                foreach (DataRow dr in drs)
                {
                    string tableName = sDefaultInt + dr[sTABLENAMECOL].ToString();
                    string sourceDB = this.ConnectionStr + source.TableName;
                    DataTable tbSInt = openTable(sourceDB, tableName);
                    if (tbSInt != null && targetTables != null)
                    {
                        DataRow[] drsInt = targetTables.Select(sTABLENAMECOL + " = '" + tableName + "'");
                        if (drsInt.Length < 1)      //Table in target doesn't exist
                        {
                            CreateSettingsTable(connstr, sDefaultInt + sOriginal, tableName);
                            SaveSettingsProfile(connstr, dr[sTABLENAMECOL].ToString());
                        }
                        SaveSettingsTable(connstr, tbSInt);
                    }
                    tableName = sDefaultStr + dr[sTABLENAMECOL].ToString();
                    DataTable tbSStr = openTable(sourceDB, tableName);
                    if (tbSStr != null && targetTables != null)
                    {
                        DataRow[] drsStr = targetTables.Select(sTABLENAMECOL + " = '" + tableName + "'");
                        if (drsStr.Length < 1)      //Table in target doesn't exist
                        {
                            CreateSettingsTable(connstr, sDefaultStr + sOriginal, tableName);
                        }
                        SaveSettingsTable(connstr, tbSStr);
                    }
                    tableName = sDefaultDbl + dr[sTABLENAMECOL].ToString();
                    DataTable tbSDbl = openTable(sourceDB, tableName);
                    if (tbSDbl != null && targetTables != null)
                    {
                        DataRow[] drsDbl = targetTables.Select(sTABLENAMECOL + " = '" + tableName + "'");
                        if (drsDbl.Length < 1)      //Table in target doesn't exist
                        {
                            CreateSettingsTable(connstr, sDefaultDbl + sOriginal, tableName);
                        }
                        SaveSettingsTable(connstr, tbSDbl);
                    }
                }
            }
        }

        /// <summary>
        /// Merges each checked table into the target with SaveTable. A table missing in the target
        /// is not created; SaveTable's read then fails and is reported through ShowSaveError.
        /// </summary>
        private void convertTables(string connstr, DataTable source)
        {
            string sourceDB = this.ConnectionStr + source.TableName;
            DataRow[] drs = source.Select(sMERGECOL + " = true");
            if (drs.Length > 0)
            {
                foreach (DataRow dr in drs)
                {
                    string tableName = dr[sTABLENAMECOL].ToString();
                    DataTable tbSource = openTable(sourceDB, tableName);
                    if (tbSource != null)
                    {
                        //Save table
                        SaveTable(connstr, tbSource);
                    }
                }
            }
        }

        /// <summary>
        /// Merges each checked library table into the rules database with SaveRulesTable, matching
        /// rows by Key.
        /// </summary>
        private void convertRules(string connstr, DataTable source)
        {
            string sourceDB = this.ConnectionStr + source.TableName;
            DataRow[] drs = source.Select(sMERGECOL + " = true");
            if (drs.Length > 0)
            {
                foreach (DataRow dr in drs)
                {
                    string tableName = dr[sTABLENAMECOL].ToString();
                    DataTable tbSource = openTable(sourceDB, tableName);
                    if (tbSource != null)
                    {
                        //Save table
                        SaveRulesTable(connstr, tbSource);
                    }
                }
            }
        }

        /// <summary>
        /// Example: a]b becomes a]]b, so [a]]b] names the table a]b. A null name stays null.
        /// </summary>
        private static string EscapeName(string name)     //Escapes a name used inside [ ]
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Logs a failed save and shows it with the table's name, so that the conversion's end
        /// does not hide it.
        /// </summary>
        private void ShowSaveError(string tableName, Exception e)
        {
            Utilities.LogException(e);
            BridetraMessageBox.Show(tableName + " " + OleDbReader.ReadPrompt(sNOCONVERT, OleDbReader.PromptClass.BridetraControl),
                OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl), MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Builds CREATE TABLE from the source file's column schema. Each column of tb found in
        /// colList by table and column name gets its TYPE_NAME, and a VARCHAR also gets its
        /// COLUMN_SIZE. Example: Id as INTEGER and Name as VARCHAR of size 50 give CREATE TABLE [T]
        /// ([Id] INTEGER, [Name] VARCHAR(50)). A column not found in colList is left out.
        /// </summary>
        private string createSQLCreateTable(DataTable tb, DataTable colList)    //Creates the CREATE TABLE statement
        {
            string tableName = tb.TableName;
            string tableColumn = "TABLE_NAME";
            colList.DefaultView.RowFilter = tableColumn + " = '" + tableName + "'";
            string columns = "";
            int i = 1;
            foreach (DataColumn dc in tb.Columns)
            {
                string soleDB_Name = dc.ColumnName;
                DataRow[] drs = colList.Select(tableColumn + " = '" + tableName + "' AND COLUMN_NAME = '" + soleDB_Name + "'");
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    string type = dr["TYPE_NAME"].ToString();
                    string size = dr["COLUMN_SIZE"].ToString();
                    if (type == "VARCHAR")
                        type += "(" + size + ")";
                    columns += string.Format("[{0}] {1}", EscapeName(dc.ColumnName), type);
                    if (i < tb.Columns.Count)
                        columns += ", ";
                    i++;
                }
            }
            // A column left out leaves behind the separator written after the column before it.
            columns = columns.TrimEnd(' ', ',');
            string createSQL = string.Format("CREATE TABLE [{0}] ({1})", EscapeName(tableName), columns);
            return createSQL;
        }

        /// <summary>
        /// Merges source rows into the target table of the same name, which must already exist.
        /// Rows owned by DSC are skipped, and rows are matched only when the target has a primary
        /// key; without one nothing is written. A matched row gets each target column copied by
        /// name, and an unmatched row is appended by position.
        /// </summary>
        private void SaveTable(string connstr, DataTable dt)        //Saves the given table to the target database, checks for existance first
        {
            DataTable tb = new DataTable(dt.TableName);
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    string qsql = string.Format("SELECT * FROM [{0}]", EscapeName(dt.TableName));
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(tb, SchemaType.Source);
                    dtAdapter.Fill(tb);
                    // The key comes from the target's FillSchema; an empty array turns the owner
                    // check below false for every row.
                    DataColumn[] dcPrim = tb.PrimaryKey;
                    foreach (DataRow dr in dt.Rows)               //Compare the entries and add/change if not identical
                    {
                        // A row that fails to read or match is skipped, and the loop goes on with
                        // the next row.
                        try
                        {
                            string owner = "";
                            // Authors rows are taken without reading OwnerText. For other tables a
                            // missing OwnerText column throws, and that row is skipped.
                            if (dt.TableName != "Authors")
                                    owner = dr[this.sOWNER].ToString();
                            // ToUpper makes the DSC comparison case-insensitive.
                            if (owner.ToUpper() != sOWNERDSC && dcPrim.Length > 0)    //We do not convert DSC Owner
                            {
                                string select = "";
                                int i = 0;
                                // Example: key columns Id (Int32) and Code (String) holding 5 and
                                // A give the filter Id = 5 AND Code = 'A'.
                                foreach (DataColumn dc in dcPrim)
                                {
                                    i++;
                                    select += dc.ColumnName + " = ";
                                    if (dc.DataType == typeof(System.String))
                                        select += "'" + dr[dc.ColumnName] + "'";
                                    else
                                        select += dr[dc.ColumnName].ToString();
                                    if(i < dcPrim.Length)
                                        select += " AND ";
                                }
                                DataRow[] rdr = tb.Select(select);
                                if (rdr.Length > 0)
                                {
                                    DataRow tbRow = rdr[0];
                                    foreach(DataColumn dc in tb.Columns)
                                    {
                                        tbRow[dc.ColumnName] = dr[dc.ColumnName];
                                    }
                                }
                                else
                                {
                                    DataRow tbNew = tb.NewRow();
                                    // ItemArray copies values by position, so source and target
                                    // columns must line up; see IsTableStructureSame.
                                    tbNew.ItemArray = dr.ItemArray;
                                    tb.Rows.Add(tbNew);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Changes go out in the order deleted, modified, added, using the statements
                    // the command builder generates from the target's key.
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Deleted));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.ModifiedCurrent));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Added));
                    dtAdapter.Dispose();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    ShowSaveError(dt.TableName, e);
                }//end using
            }
        }//End SaveTable

        /// <summary>
        /// Works like SaveTable, but matches rows by the Key column alone and does no owner check.
        /// The key goes into the filter without quotes, so it is compared as a number. A key that
        /// is not a valid expression value makes Select throw, and that row is skipped.
        /// </summary>
        private void SaveRulesTable(string connstr, DataTable dt)        //Saves the given table to the target database, checks for existance first
        {
            DataTable tb = new DataTable(dt.TableName);
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    //Must be done with DataAdapter since with use of CommandUpdate not read tables can't be saved
                    string qsql = string.Format("SELECT * FROM [{0}]", EscapeName(dt.TableName));
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(tb, SchemaType.Source);
                    dtAdapter.Fill(tb);
                    foreach (DataRow dr in dt.Rows)               //Compare the entries and add/change if not identical
                    {
                        try
                        {
                            string key = dr["Key"].ToString();
                            DataRow[] rdr = tb.Select("Key = " + key);
                            if (rdr.Length > 0)
                            {
                                DataRow tbRow = rdr[0];
                                foreach (DataColumn dc in tb.Columns)
                                {
                                    tbRow[dc.ColumnName] = dr[dc.ColumnName];
                                }
                            }
                            else
                            {
                                DataRow tbNew = tb.NewRow();
                                tbNew.ItemArray = dr.ItemArray;
                                tb.Rows.Add(tbNew);
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Deleted));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.ModifiedCurrent));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Added));
                    dtAdapter.Dispose();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    ShowSaveError(dt.TableName, e);
                }//end using
            }
        }

        /// <summary>
        /// Creates the table in the target and adds a primary key on the source's first key column
        /// only. It then reads the empty table back and inserts every source row. If any statement
        /// fails, the error is reported through ShowSaveError and the remaining steps do not run.
        /// </summary>
        private void CreateAndSaveTable(string connstr, DataTable dt, DataTable colList)
        {
            DataTable tb = new DataTable(dt.TableName);
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    string createSQLTable = createSQLCreateTable(dt, colList);
                    OdbcCommand cmd = cnn.CreateCommand();
                    cmd.CommandText = createSQLTable;
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                    // cmd stays bound to cnn, so it is reused for the ALTER after the connection
                    // is closed and reopened.
                    DataColumn[] dcsPrim = dt.PrimaryKey;
                    if (dcsPrim.Length > 0)
                    {
                        string sPrim = dcsPrim[0].ColumnName;
                        string addPrimaryKey = string.Format("ALTER TABLE [{0}] ADD PRIMARY KEY([{1}])", EscapeName(dt.TableName), EscapeName(sPrim));
                        cmd.CommandText = addPrimaryKey;
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        cnn.Close();
                    }
                    //Save table to database
                    string qsql = string.Format("SELECT * FROM [{0}]", EscapeName(dt.TableName));
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(tb, SchemaType.Source);
                    dtAdapter.Fill(tb);
                    foreach (DataRow dr in dt.Rows)               //Add all entries to the new table
                    {
                        try
                        {
                            DataRow tbNew = tb.NewRow();
                            tbNew.ItemArray = dr.ItemArray;
                            tb.Rows.Add(tbNew);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Deleted));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.ModifiedCurrent));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Added));
                    dtAdapter.Dispose();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    ShowSaveError(dt.TableName, e);
                }//end using
            }
        }//End CreateAndSaveTable

        /// <summary>
        /// Updates the Value column of each target row whose Key equals a source row's Key,
        /// compared as text. Source keys missing from the target are ignored, so this adds no rows
        /// and deletes none.
        /// </summary>
        private void SaveSettingsTable(string connstr, DataTable dt)        //Saves the given table to the target database, checks for existance first
        {
            string sKey = "Key";
            string sValue = "Value";
            DataTable tb = new DataTable(dt.TableName);
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    string qsql = string.Format("SELECT * FROM [{0}]", EscapeName(dt.TableName));
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(tb, SchemaType.Source);
                    dtAdapter.Fill(tb);
                    foreach (DataRow dr in dt.Rows)               //Compare the entries and add/change if not identical
                    {
                        try
                        {
                            string key = dr[sKey].ToString();
                            // Example: a source key Units gives the filter Key = 'Units'.
                            string sWhere = sKey + " = '" + key + "'";    //Searches the key in the target table
                            DataRow[] drs = tb.Select(sWhere);
                            if (drs.Length > 0)       //multiple entries not allowed, so first is fine
                            {
                                DataRow dr1 = drs[0];
                                dr1[sValue] = dr[sValue];
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Deleted));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.ModifiedCurrent));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Added));
                    dtAdapter.Dispose();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    ShowSaveError(dt.TableName, e);
                }//end using
            }
        }

        /// <summary>
        /// Creates target inside the same database as a copy of source, with its structure and
        /// rows. It then makes Key the primary key, so SaveSettingsTable's command builder can
        /// generate UPDATE statements. Failures are swallowed; a table left missing then shows up
        /// as a save error in SaveSettingsTable.
        /// </summary>
        private void CreateSettingsTable(string connstr, string source, string target)
        {
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    // Example: target Default_INT_P with source Default_INT_Original runs SELECT *
                    // INTO [Default_INT_P] FROM [Default_INT_Original].
                    string createSQLTable = string.Format("SELECT * INTO [{0}] FROM [{1}]", EscapeName(target), EscapeName(source));
                    OdbcCommand cmd = cnn.CreateCommand();
                    cmd.CommandText = createSQLTable;
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                    string addPrimaryKey = string.Format("ALTER TABLE [{0}] ADD PRIMARY KEY([Key])", EscapeName(target));
                    cmd.CommandText = addPrimaryKey;
                    cnn.Open();
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Appends one row to Default_Profile holding the profile name, with DefaultProfile set to
        /// false. If adding the row fails, no new row is written. A failure to read or save the
        /// table is reported through ShowSaveError.
        /// </summary>
        private void SaveSettingsProfile(string connstr, string profilename)
        {
            string sNameProfile = "NameProfile";
            string sDefaultProfile = "DefaultProfile";
            string sTableName = "Default_Profile";
            DataTable tb = new DataTable(sTableName);
            using (OdbcConnection cnn = new OdbcConnection(connstr))
            {
                try
                {
                    // The table name is a fixed literal, so it is not passed through EscapeName.
                    string qsql = string.Format("SELECT * FROM [{0}]", sTableName);
                    OdbcDataAdapter dtAdapter = new OdbcDataAdapter();
                    dtAdapter.SelectCommand = new OdbcCommand(qsql, cnn);
                    OdbcCommandBuilder cmBuild = new OdbcCommandBuilder(dtAdapter);
                    cmBuild.QuotePrefix = "[";
                    cmBuild.QuoteSuffix = "]";
                    cnn.Open();
                    dtAdapter.FillSchema(tb, SchemaType.Source);
                    dtAdapter.Fill(tb);
                    try
                    {
                        DataRow dr1 = tb.NewRow();
                        dr1[sNameProfile] = profilename;
                        dr1[sDefaultProfile] = false;
                        tb.Rows.Add(dr1);
                    }
                    catch (Exception e1)
                    {

                    }
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Deleted));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.ModifiedCurrent));
                    dtAdapter.Update(tb.Select(null, null, DataViewRowState.Added));
                    dtAdapter.Dispose();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    ShowSaveError(sTableName, e);
                }//end using
            }
        }
        /// <summary>
        /// Opens the Options dialog modally and hands it the same Authors instance. Any changes it
        /// makes to that table, such as to Show, apply to later file loads through
        /// determineCanMerge.
        /// </summary>
        private void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            string optionsString = OleDbReader.ReadPrompt(sOPTIONS, OleDbReader.PromptClass.BridetraControl);
            Options options = new Options();
            options.Title = optionsString;
            options.tbOptions = Authors;
            options.DoModal();
        }

        /// <summary>
        /// Gives the check box column single-click editing. The first press focuses the cell and
        /// selects it, or its row in full-row mode, so the press reaches the check box instead of
        /// only selecting. Read-only cells and cells already being edited are left alone.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }
                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                            cell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }//End DataGridCell_PreviewMouseLefButtonDown

        /// <summary>
        /// Walks up the visual tree starting from element itself and returns the first element of
        /// type T, or null once the root is passed.
        /// </summary>
        static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }//End FindVisualParent
    }
}
