/*
 * Edits six kinds of reference entries: materials, coatings, model roles, bolt coatings, notes and
 * texts. At construction, each kind's table is read from the base store. The add-in store's rows
 * are appended and marked in an added Database column, and a side-bar list box is bound to the
 * result. Selecting an item opens the matching tab and fills its fields. New clears the tab and
 * sets a per-kind flag, so Apply checks for duplicates and writes to the add-in store. Otherwise
 * Apply routes by the mark, Delete accepts only marked rows, and both then reload the table and
 * rebind its list.
 */
namespace ControlLibrary
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using DotNetRoots.BoardAccess;
    using DotNetRoots.DatabaseAccess;
    using DotNetRoots.Utilities.Files;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.Win32;
    using DotNetRoots.Plates;
    using DotNetRoots.Settings;
    using Readers;
    using DotNetRoots.Units;

    /// <summary>
    /// Interaction logic for ObjPropEditor.xaml
    /// </summary>
    public partial class ObjPropEditor : UserControl
    {
        #region Private Constants

        /// <summary>
        /// Base store access, taken from a shared Instance. It supplies the base rows of every
        /// table, the column names used for binding and the group lists, and it receives edits to
        /// entries that did not come from the add-in store.
        /// </summary>
        private DotNetRoots.DatabaseAccess.AstorBase astBase;
        /// <summary>
        /// Add-in store access, also a shared Instance. Its rows are merged into each table, and it
        /// receives every new entry, every edit to an add-in row and every deletion.
        /// </summary>
        private DotNetRoots.DatabaseAccess.AstorCurrentAddIn astAddIn;
        /// <summary>
        /// Settings access, used only in the constructor to read the owner key kept in author.
        /// </summary>
        private DotNetRoots.DatabaseAccess.AstorSettings astSettings;

        /// <summary>
        /// Side-bar list boxes, created in code by the CreateExpanderListFor methods during
        /// loadSideBar. Each is bound to the DataView of its table below, and all share
        /// listBox_SelectionChanged, which tells them apart by their Tag string.
        /// </summary>
        private ListBox MaterialListBox;
        private ListBox CoatingListBox;
        private ListBox ModelRoleListBox;
        private ListBox BoltCoatingListBox;
        private ListBox NotesListBox;
        private ListBox TextsListBox;

        /// <summary>
        /// Merged tables, one per kind: base rows followed by add-in rows, plus a Database column.
        /// Each Load...Table call replaces the field with a fresh table, so the matching list box
        /// must be rebound afterwards to show the change.
        /// </summary>
        private DataTable MaterialTable;
        private DataTable CoatingTable;
        private DataTable ModelRoleTable;
        private DataTable BoltCoatingTable;
        private DataTable NotesTable;
        private DataTable TextsTable;

        /// <summary>
        /// Owner key from settings. It is passed as the author on every material, coating, model
        /// role and bolt coating write, to either store.
        /// </summary>
        private string author;      

        /// <summary>
        /// Unit sets built by SetUnits. The stress set formats and parses fy, fu and E on the
        /// material tab, and the density set handles its weight field.
        /// </summary>
        private  UnitsSet unitSetDistance;
        private  UnitsSet unitSetWeight;
        private  UnitsSet unitSetStress;
        private UnitsSet unitSetDensity;

        /// <summary>
        /// Per-kind new-entry flags, false until New is pressed. True means the tab describes an
        /// entry not yet in the table: Delete then only clears the tab, and Apply inserts into the
        /// add-in store after a duplicate check. Selecting a list item or finishing an Apply sets
        /// the flag false again, and a completed delete sets it true.
        /// </summary>
        private bool IsNewMaterial;
        private bool IsNewCoating;
        private bool IsNewModelRole;
        private bool IsNewBoltCoating;
        private bool IsNewNotes;
        private bool IsNewTexts;

        /// <summary>
        /// Marker written into the Database column of rows copied from the add-in store. Base rows
        /// keep DBNull there, whose ToString() is an empty string, so comparing the column text
        /// with this value tells the two origins apart.
        /// </summary>
        private const string sASTADDIN = "astAddIn";

        /// <summary>
        /// Prompt keys passed to OleDbReader.ReadPrompt, which returns the text shown on buttons,
        /// labels, side-bar headers and message boxes.
        /// </summary>
        private const string sAPPLY = "IDS_ANCHORS_APPLY";
        private const string sNEW = "IDS_SIZES_NEW";
        private const string sDELETE = "IDS_SIZES_DELETE";

        private const string sERROR = "IDS_ANCHORS_ERROR";
        private const string sCONFIRM = "IDS_WND_CONFIRM_TITLE";

        private const string sMATERIALS = "IDS_OBJPROP_MATERIALS";
        private const string sCOATINGS = "IDS_OBJPROP_COATINGS";
        private const string sMODELROLES = "IDS_OBJPROP_MODELROLES";


        private const string sNAME = "IDS_ANCHORS_ANCHORNAME";
        private const string sGROUP = "IDS_OBJPROP_GROUP";
        private const string sDENSITY = "IDS_OBJPROP_DENSITY";
        private const string sDRAWING = "IDS_OBJPROP_DRAWING";
        private const string sFY = "IDS_OBJPROP_FY";
        private const string sFU = "IDS_OBJPROP_FU";
        private const string sE = "IDS_OBJPROP_E";

        private const string sINVALIDNAME = "IDS_ANCHORS_INVALID_NAME";
        private const string sDELETEMSG = "IDS_ANCHORS_DELETEMSG";
        private const string sINVALIDDRAWING = "IDS_OBJPROP_INVALIDDRAWING";
        private const string sENTRYEXISTS = "IDS_OBJPROP_ENTRYEXISTS";
        private const string sENTRYDELETE = "IDS_OBJPROP_ENTRYDELETE";

        private const string sTEXTS = "IDS_OBJPROP_TEXTS";
        private const string sNOTES = "IDS_OBJPROP_NOTES";
        private const string sDESCR = "IDS_OBJPROP_DESCR";
        private const string sBOLTCOAT = "IDS_OBJPROP_BOLTCOAT";
        #endregion
        #region Constructors and Initialisation

        /// <summary>
        /// Order matters here. loadSideBar creates the list boxes that the Load... list methods
        /// bind, so they would hit a null list box if it ran later. LoadTables fills the table
        /// fields those methods read; without it they would find null tables and bind nothing.
        /// SetUnits runs first so the unit sets exist before any material can be selected and
        /// formatted.
        /// </summary>
        public ObjPropEditor()
        {
            this.InitializeComponent();
            astBase = AstorBase.Instance;
            astSettings = AstorSettings.Instance;
            astAddIn = AstorCurrentAddIn.Instance;

            // Read once here, so a later change to the setting is not seen by an open editor.
            this.author = astSettings.GetDefaultString("ODBC_OwnerKey");

            SetUnits();

            InitializePrompts();
            loadSideBar();
            // Fills the six merged table fields that the list-binding calls below read.
            LoadTables();
            // The group combos are filled before any row can be selected, because loading a
            // material or model role sets their selection.
            loadModelRoleGroupCombo();
            loadMaterialGroupCombo();
            LoadMaterials();
            LoadModelRoles();
            LoadCoatings();
            LoadTexts();
            LoadNotes();
            LoadBoltsCoatings();
        }

        /// <summary>
        /// Sets the localized captions. One set of three button texts serves all six tabs, and the
        /// name label text is shared by every tab. Only the material tab reads the E, fu, fy and
        /// density prompts.
        /// </summary>
        private void InitializePrompts()
        {
        
            string createNew = OleDbReader.ReadPrompt(sNEW, OleDbReader.PromptClass.BridetraControl);
            string apply = OleDbReader.ReadPrompt(sAPPLY, OleDbReader.PromptClass.BridetraControl);
            string delete = OleDbReader.ReadPrompt(sDELETE, OleDbReader.PromptClass.BridetraControl);

            string drawing = OleDbReader.ReadPrompt(sDRAWING, OleDbReader.PromptClass.BridetraControl);
            string name = OleDbReader.ReadPrompt(sNAME, OleDbReader.PromptClass.BridetraControl);
            string group = OleDbReader.ReadPrompt(sGROUP, OleDbReader.PromptClass.BridetraControl);
            string descr = OleDbReader.ReadPrompt(sDESCR, OleDbReader.PromptClass.BridetraControl);
        
            
            this.btnCoatingApply.Content =  apply;
            this.btnCoatingDelete.Content =  delete;
            this.btnCoatingNew.Content =  createNew;
            
            this.btnMaterialApply.Content =  apply;
            this.btnMaterialDelete.Content =  delete;
            this.btnMaterialNew.Content =  createNew;

            this.btnModelRoleApply.Content = apply;
            this.btnModelRoleDelete.Content = delete;
            this.btnModelRoleNew.Content = createNew;

            this.btnBoltCoatingApply.Content = apply;
            this.btnBoltCoatingDelete.Content = delete;
            this.btnBoltCoatingNew.Content = createNew;

            this.btnNotesApply.Content = apply;
            this.btnNotesDelete.Content = delete;
            this.btnNotesNew.Content = createNew;

            this.btnTextsApply.Content = apply;
            this.btnTextsDelete.Content = delete;
            this.btnTextsNew.Content = createNew;

            this.lblCoatingName.Content = name;
            this.lblCoatingDrawing.Content = drawing;

            this.lblModelRoleName.Content = name;
            this.lblModelRoleGroup.Content = group;

            this.lblMaterialName.Content = name;
            this.lblMaterialGroup.Content = group;
            this.lblMaterialDrawing.Content = drawing;
            this.lblMaterialE.Content = OleDbReader.ReadPrompt(sE, OleDbReader.PromptClass.BridetraControl);
            this.lblMaterialFu.Content = OleDbReader.ReadPrompt(sFU, OleDbReader.PromptClass.BridetraControl);
            this.lblMaterialFy.Content = OleDbReader.ReadPrompt(sFY, OleDbReader.PromptClass.BridetraControl);
            this.lblMaterialWeight.Content = OleDbReader.ReadPrompt(sDENSITY, OleDbReader.PromptClass.BridetraControl);

            this.lblBoltCoatingName.Content = name;

            this.lblNotesName.Content = name;
            this.lblNotesDescr.Content = descr;

            this.lblTextsName.Content = name;
            this.lblTextsDescr.Content = descr;
        }

        #region Units from registry       
        #pragma warning disable 168
        /// <summary>
        /// Reads unit settings for length, weight, stress and density from the current user's
        /// registry key, or from the machine key when the user key is absent. Any value missing or
        /// empty keeps the default set above. A registry read or parse failure is logged and the
        /// defaults stay for the values not yet read.
        /// </summary>
        private void SetUnits()
        {
            try
            {
                // Defaults used when the registry holds no value. Each group has precision,
                // representation, base unit and factor, and each value is later cast to the unit
                // library's enums in SetUnit.
                int density_prec = 551;
                int density_format = 7001;
                double density_factor = 1.0;
                int density_bu = 7001;

                int distance_format = 3;
                int distance_prec = 3;
                double distance_factor = 1.0;
                int distance_bu = 5;

                //--- Weight units
                int weight_prec = 111;
                int weight_format = 1009;
                int weight_bu = 1009;
                double weight_factor = 1.0;

                //--- Stress units
                int stress_prec = 512;
                int stress_format = 3300;
                int stress_bu = 3300;
                double stress_factor = 1.0;

                try
                {
                    // Opens the key read-only, since it is only read.
                    RegistryKey regBRIDETRA = Registry.CurrentUser.OpenSubKey(UnitSelectionWindow.UnitsRegistryPath, false);

                    // The machine-wide key is used only when the user key does not exist at all.
                    // Values missing from an existing user key are not looked up there.
                    if (regBRIDETRA == null)
                    {
                        regBRIDETRA = Registry.LocalMachine.OpenSubKey(UnitSelectionWindow.UnitsRegistryPath, false);
                    }
                    if (regBRIDETRA != null)
                    {
                        string strValue =
                            (string)regBRIDETRA.GetValue(UnitSelectionWindow.LengthUnit);
                        if (strValue != "")
                        {
                            // The result is discarded; only a parse exception from a malformed value has
                            // an effect: it ends the reading, and the values not yet read keep their defaults.
                            Convert.ToInt32(strValue);
                        }
                        // Each remaining value is parsed only when present and non-empty; for
                        // example, a LengthPrec string of "2" sets distance_prec to 2, and a
                        // missing value leaves the default. The (string) cast throws for a value
                        // stored as another registry type, which ends the reads just as a parse
                        // error does.
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.LengthFormat);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            distance_format = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.LengthPrec);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            distance_prec = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.LengthBU);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            distance_bu = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.LengthFactor);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            distance_factor = Convert.ToDouble(strValue);
                        }
                        //------------------------------------------------
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.WeightUnit);
                        if (strValue != "")
                        {
                            Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.WeightPrec);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            weight_prec = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.WeightFormat);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            weight_format = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.WeightBU);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            weight_bu = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.WeightFactor);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            weight_factor = Convert.ToDouble(strValue);
                        }
                        //------------------------------------------------
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.StressType);
                        if (strValue != "")
                        {
                            Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.StressPrec);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            stress_prec = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.StressFormat);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            stress_format = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.StressBU);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            stress_bu = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.StressFactor);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            stress_factor = Convert.ToDouble(strValue);
                        }
                        //------------------------------------------------
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.DensityType);
                        if (strValue != "")
                        {
                            Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.DensityPrec);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            density_prec = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.DensityFormat);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            density_format = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.DensityBU);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            density_bu = Convert.ToInt32(strValue);
                        }
                        strValue = (string)regBRIDETRA.GetValue(UnitSelectionWindow.DensityFactor);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            density_factor = Convert.ToDouble(strValue);
                        }

                        regBRIDETRA.Close();
                    }
                }
                catch (Exception exc)
                {
                    Utilities.LogException(exc);
                }

                // The unit sets are built after the registry values are read. A read or parse
                // failure above is logged and the defaults stay for the values not yet read.
                this.unitSetDistance = new UnitsSet();
                // Each set holds a single unit type. SetUnit takes the base unit, the precision
                // widened to long, the representation and the factor, in that order after the
                // type.
                this.unitSetDistance.SetUnit(DotNetRoots.Units.Unit.eUnitType.Distance, (DotNetRoots.Units.Unit.eSystemUnits)distance_bu, (long)distance_prec, (DotNetRoots.Units.Unit.eSystemRepresentation)distance_format, distance_factor);

                this.unitSetWeight = new UnitsSet();
                this.unitSetWeight.SetUnit(DotNetRoots.Units.Unit.eUnitType.Weight, (DotNetRoots.Units.Unit.eSystemUnits)weight_bu, (long)weight_prec, (DotNetRoots.Units.Unit.eSystemRepresentation)weight_format, weight_factor);

                this.unitSetStress = new UnitsSet();
                // Stress is registered under the Force unit type, and LoadMaterialValues and
                // btnMaterialApply_Click fetch it back with that same type.
                this.unitSetStress.SetUnit(DotNetRoots.Units.Unit.eUnitType.Force, (DotNetRoots.Units.Unit.eSystemUnits)stress_bu, (long)stress_prec, (DotNetRoots.Units.Unit.eSystemRepresentation)stress_format, stress_factor);

                this.unitSetDensity = new UnitsSet();
                // Density is read back with eUnitType.Density when material weight is shown and
                // saved.
                this.unitSetDensity.SetUnit(DotNetRoots.Units.Unit.eUnitType.Density, (DotNetRoots.Units.Unit.eSystemUnits)density_bu, (long)density_prec, (DotNetRoots.Units.Unit.eSystemRepresentation)density_format, density_factor);


            }
            catch (Exception exc)
            {
                Utilities.LogException(exc);
            }
        }
        #endregion

        #endregion
        #region Tables

        /// <summary>
        /// Refills all six table fields from both stores. The delete and apply handlers instead
        /// reload only the kind they changed.
        /// </summary>
        private void LoadTables()
        {
            LoadMaterialTable();
            LoadCoatingTable();
            LoadModelRoleTable();
            LoadNotesTable();
            LoadBoltCoatingTable();
            LoadTextsTable();
        }

        private void LoadMaterialTable()
        {
            // The base table becomes the merge target, so the field ends up holding base rows
            // first and add-in rows after them.
            MaterialTable = astBase.GetMaterialTable();
            DataTable MaterialTableAddIn = astAddIn.GetMaterialTable();

            MergeTables(MaterialTable, MaterialTableAddIn);


        }

        private void LoadCoatingTable()
        {
            // Same pattern as materials: base table first, then the add-in rows appended and
            // marked.
            CoatingTable = astBase.GetCoatingTable();
            DataTable CoatingTableAddIn = astAddIn.GetCoatingTable();

            MergeTables(CoatingTable, CoatingTableAddIn);
        }

        private void LoadModelRoleTable()
        {
            // Model roles follow the same base-then-add-in merge.
            ModelRoleTable = astBase.GetModelRoleTable();
            DataTable ModelRoleTableAddIn = astAddIn.GetModelRoleTable();
            MergeTables(ModelRoleTable, ModelRoleTableAddIn);

        }

        private void LoadBoltCoatingTable()
        {
            // Bolt coatings follow the same base-then-add-in merge.
            BoltCoatingTable = astBase.GetBoltsCoatingTable();

            DataTable BoltCoatingTableAddIn = astAddIn.GetBoltsCoatingTable();

            MergeTables(BoltCoatingTable, BoltCoatingTableAddIn);

        }

        private void LoadNotesTable()
        {
            // Notes follow the same base-then-add-in merge.
            NotesTable = astBase.GetNotesTable();
            DataTable NotesTableAddIn = astAddIn.GetNotesTable();


            MergeTables(NotesTable, NotesTableAddIn);
        }

        private void LoadTextsTable()
        {
            // Texts follow the same base-then-add-in merge.
            TextsTable = astBase.GetTextsTable();
            DataTable TextsTableAddIn = astAddIn.GetTextsTable();

            MergeTables(TextsTable, TextsTableAddIn);
        }

        /// <summary>
        /// Adds a string Database column to tbBase, then copies each add-in row into tbBase and
        /// marks the copy with sASTADDIN. ItemArray is assigned by position, so the add-in table's
        /// columns must line up with the base table's. A row that fails to add, for example one
        /// breaking a base-table constraint, is dropped without notice.
        /// </summary>
        private void MergeTables(DataTable tbBase, DataTable tbAddIn)
        {
            DataColumn dc = new DataColumn();
            dc.DataType = Type.GetType("System.String");
            dc.ColumnName = "Database";

            tbBase.Columns.Add(dc);

            // The column is added before this check so that base-only tables still have it,
            // because the delete and apply handlers read row["Database"] on every selected row.
            if (tbAddIn == null) return;

            foreach (DataRow row in tbAddIn.Rows)
            {
                try
                {
                    // NewRow yields a row with the base schema, including the Database column just
                    // added.
                    DataRow newRow = tbBase.NewRow();
                    // The add-in values fill the leading columns by position. Database, the last
                    // column, is left for the next statement.
                    newRow.ItemArray = row.ItemArray;
                    newRow["Database"] = sASTADDIN;
                    tbBase.Rows.Add(newRow);
                }
                catch
                {

                }
            }
        }

        #endregion

        /// <summary>
        /// Clears the material fields. SelectedIndex -1 leaves the group combo with no choice,
        /// which Apply later turns into group 0.
        /// </summary>
        private void resetMaterialTab()
        {
            this.txtMaterialDrawing.Text = "";
            this.txtMaterialE.Text = "";
            this.txtMaterialFu.Text = "";
            this.txtMaterialFy.Text = "";
            this.txtMaterialName.Text = "";
            this.txtMaterialWeight.Text = "";
            this.cboMaterialGroup.SelectedIndex = -1;
        }

        /// <summary>
        /// Coatings have only name and drawing fields to clear.
        /// </summary>
        private void resetCoatingTab()
        {
            this.txtCoatingDrawing.Text = "";
            this.txtCoatingName.Text = "";
        }

        /// <summary>
        /// Clearing the group to -1 matters because the model role Apply saves SelectedIndex as the
        /// group.
        /// </summary>
        private void resetModelRoleTab()
        {
            this.txtModelRoleName.Text = "";
            this.cboModelRoleGroup.SelectedIndex = -1;
        }

        private void resetBoltCoatingTab()
        {
            this.txtBoltCoatingName.Text = "";
        }

        private void resetNotesTab()
        {
            this.txtNotesName.Text = "";
            this.txtNotesDescr.Text = "";
        }

        private void resetTextsTab()
        {
            this.txtTextsName.Text = "";
            this.txtTextsDescr.Text = "";
        }

        /// <summary>
        /// Binds the model role group combo to the base store's group table, using the id and name
        /// column names it returns. A null table leaves the combo unbound. Model role code reads
        /// and writes SelectedIndex, not SelectedValue, so a saved group is a position in this
        /// view.
        /// </summary>
        private void loadModelRoleGroupCombo()
        {
            string id;
            string name;

            // The out parameters give the names of the id and display columns of the returned
            // table.
            DataTable table = astBase.getModelRoleGroups(out id, out name);

            if (table != null)
            {
                cboModelRoleGroup.ItemsSource = table.DefaultView;
                cboModelRoleGroup.DisplayMemberPath = name;
                cboModelRoleGroup.SelectedValuePath = id;
                cboModelRoleGroup.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Same binding for material groups. Material code sets and reads SelectedValue instead, so
        /// a stored group is matched by its id column value rather than by position.
        /// </summary>
        private void loadMaterialGroupCombo()
        {
            string id;
            string name;

            DataTable table = astBase.getMaterialGroups(out id, out name);

            if (table != null)
            {
                cboMaterialGroup.ItemsSource = table.DefaultView;
                cboMaterialGroup.DisplayMemberPath = name;
                cboMaterialGroup.SelectedValuePath = id;
                cboMaterialGroup.SelectedIndex = -1;
            }
        }
        #region TreeList

        /// <summary>
        /// Builds one expander per kind and adds each to RootStackPanel. The content of each
        /// expander is the list box that its CreateExpanderListFor method also keeps in a field.
        /// </summary>
        private void loadSideBar()
        {
            Expander tempExpPnl;

            string materials = OleDbReader.ReadPrompt(sMATERIALS, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(materials);
            CreateExpanderListForMaterial(tempExpPnl);
            // The order of these Items.Add calls sets the side-bar order: materials, coatings,
            // model roles, bolt coatings, notes, texts.
            RootStackPanel.Items.Add(tempExpPnl);

            string coatings = OleDbReader.ReadPrompt(sCOATINGS, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(coatings);
            CreateExpanderListForCoating(tempExpPnl);
            RootStackPanel.Items.Add(tempExpPnl);

            string modelRoles = OleDbReader.ReadPrompt(sMODELROLES, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(modelRoles);
            CreateExpanderListForModelRole(tempExpPnl);
            RootStackPanel.Items.Add(tempExpPnl);

            string boltCoating = OleDbReader.ReadPrompt(sBOLTCOAT, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(boltCoating);
            CreateExpanderListForBoltCoating(tempExpPnl);
            RootStackPanel.Items.Add(tempExpPnl);

            string Notes = OleDbReader.ReadPrompt(sNOTES, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(Notes);
            CreateExpanderListForNotes(tempExpPnl);
            RootStackPanel.Items.Add(tempExpPnl);

            string Texts = OleDbReader.ReadPrompt(sTEXTS, OleDbReader.PromptClass.BridetraControl);
            tempExpPnl = CreateDynamicExpanderPanel(Texts);
            CreateExpanderListForTexts(tempExpPnl);
            RootStackPanel.Items.Add(tempExpPnl);
        }

        /// <summary>
        /// Creates an expander whose header is a horizontal panel holding a 14 by 14 image and the
        /// localized title. The styles are looked up with FindResource, which throws if a resource
        /// key is absent.
        /// </summary>
        private Expander CreateDynamicExpanderPanel(string name)
        {
            Expander expander = new Expander();
            expander.Style = (Style)FindResource("PreffSizesExpanderMaster");
            // Non-word characters are removed and a leading digit gets an underscore, because a
            // WPF element Name must be a valid identifier.
            string expandName = Utilities.ElementName(name);
            expander.Name = expandName;
            expander.Margin = new Thickness { Bottom = 0, Left = 2, Right = 2, Top = 2 };

            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            Image expanderIcon = new Image();
            expanderIcon.Width = 14;
            expanderIcon.Height = 14;
            BitmapImage icon = new BitmapImage();

            TextBlock headerName = new TextBlock();
            headerName.Style = (Style)FindResource("TextBlockPreffSizesMasterHeader");
            headerName.Text = name;

            headerName.Margin = new Thickness { Bottom = 0, Left = 10, Right = 10, Top = 5 };

            panel.Children.Add(expanderIcon);
            panel.Children.Add(headerName);


            expander.Header = panel;

            return expander;
        }

        /// <summary>
        /// The Tag string set here is what listBox_SelectionChanged compares against, so renaming a
        /// tag needs the matching branch renamed too.
        /// </summary>
        private void CreateExpanderListForMaterial(Expander expander)
        {
            // Kept in a field so the load, delete and apply code can reach it. The field is
            // assigned only here, during the constructor's loadSideBar call.
            MaterialListBox = new ListBox();
            MaterialListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            // All six lists share one handler, which tells them apart by Tag.
            MaterialListBox.SelectionChanged += this.listBox_SelectionChanged;
            MaterialListBox.Tag = "material";

            expander.Content = MaterialListBox;
        }

        private void CreateExpanderListForCoating(Expander expander)
        {
            CoatingListBox = new ListBox();
            CoatingListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            CoatingListBox.SelectionChanged += this.listBox_SelectionChanged;
            CoatingListBox.Tag = "coating";

            expander.Content = CoatingListBox;
        }

        private void CreateExpanderListForModelRole(Expander expander)
        {
            ModelRoleListBox = new ListBox();
            ModelRoleListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            ModelRoleListBox.SelectionChanged += this.listBox_SelectionChanged;
            ModelRoleListBox.Tag = "model role";

            expander.Content = ModelRoleListBox;
        }

        private void CreateExpanderListForBoltCoating(Expander expander)
        {
            BoltCoatingListBox = new ListBox();
            BoltCoatingListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            BoltCoatingListBox.SelectionChanged += this.listBox_SelectionChanged;
            BoltCoatingListBox.Tag = "bolt coating";

            expander.Content = BoltCoatingListBox;
        }

        private void CreateExpanderListForNotes(Expander expander)
        {
            NotesListBox = new ListBox();
            NotesListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            NotesListBox.SelectionChanged += this.listBox_SelectionChanged;
            NotesListBox.Tag = "notes";

            expander.Content = NotesListBox;
        }

        private void CreateExpanderListForTexts(Expander expander)
        {
            TextsListBox = new ListBox();
            TextsListBox.Style = (Style)FindResource("ListBoxPreffSizes");
            TextsListBox.SelectionChanged += this.listBox_SelectionChanged;
            TextsListBox.Tag = "texts";

            expander.Content = TextsListBox;
        }

        /// <summary>
        /// Shared selection handler. It picks the tab by the list's Tag, reads the selected
        /// DataRowView's row, fills that tab through the matching Load...Values method and clears
        /// that kind's new-entry flag. When SelectedValue is null, as after a selection is cleared,
        /// nothing happens and the tab keeps its fields. An Apply handler setting SelectedValue
        /// also runs this, refilling the tab from the reloaded row.
        /// </summary>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // e.Source is the list box that raised the event, since only list boxes subscribe
            // here.
            ListBox listBox = (ListBox)e.Source;

            if (listBox == null)
            {

            }
            else
            {
                // A list box whose Tag matches none of the strings below falls through every
                // branch.
                string tag = (string)listBox.Tag;

                if (listBox.SelectedValue != null)
                {

                    if (tag == "material")
                    {
                        MaterialTab.IsSelected = true;
                        MaterialTab.Tag = tag;

                        // Items follows the sorted default view, so indexing it with SelectedIndex
                        // yields the row that is shown, not the row at that position in the table.
                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;

                        DataRow row = RowView.Row;
                        LoadMaterialValues(row);
                        IsNewMaterial = false;
                    }
                    else if (tag == "coating")
                    {
                        CoatingTab.IsSelected = true;
                        CoatingTab.Tag = tag;

                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;

                        DataRow row = RowView.Row;

                        LoadCoatingValues(row);
                        IsNewCoating = false;
                    }
                    else if (tag == "model role")
                    {
                        ModelRoleTab.IsSelected = true;
                        ModelRoleTab.Tag = tag;

                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;
                        DataRow row = RowView.Row;
                        LoadModelRoleValues(row);
                        IsNewModelRole = false;

                    }
                    else if (tag == "bolt coating")
                    {
                        BoltCoatingTab.IsSelected = true;
                        BoltCoatingTab.Tag = tag;

                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;

                        DataRow row = RowView.Row;
                        LoadBoltsCoatingValues(row);
                        IsNewBoltCoating = false;
                    }
                    else if (tag == "notes")
                    {
                        NotesTab.IsSelected = true;
                        NotesTab.Tag = tag;

                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;

                        DataRow row = RowView.Row;
                        LoadNotesValues(row);
                        IsNewNotes = false;
                    }
                    else if (tag == "texts")
                    {
                        TextsTab.IsSelected = true;
                        TextsTab.Tag = tag;

                        DataRowView RowView = listBox.Items[listBox.SelectedIndex] as DataRowView;

                        DataRow row = RowView.Row;
                        LoadTextsValues(row);
                        IsNewTexts = false;
                    }
                }
            }
        }

        #endregion
        #region Material Methods
        private void LoadMaterialValues(DataRow row)
        {
            string ID;
            string name;
            string remark;
            string drawing;
            string fu;
            string fy;
            string E;
            string density;

            int nMatID = 0;
            // The ID output is not needed here, because the list's SelectedValue supplies the key
            // for later writes.
            astBase.GetMaterialRowValues(row, out ID, out name, out nMatID, out density, out remark, out drawing, out fy, out fu, out E);

            txtMaterialName.Text = name;
            // The group id selects the combo item by its SelectedValuePath column.
            this.cboMaterialGroup.SelectedValue = nMatID;

            if (fy != "")
            {
                txtMaterialFy.Text = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDisplayString(Convert.ToDouble(fy),false,false,false,false,' ');
            }
            else
            {
                txtMaterialFy.Text = "";
            }

            if (fu != "")
            {
                txtMaterialFu.Text = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDisplayString(Convert.ToDouble(fu),false,false,false,false,' ');
            }
            else
            {
                txtMaterialFu.Text = "";
            }

            if (E != "")
            {
                txtMaterialE.Text = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDisplayString(Convert.ToDouble(E),false,false,false,false,' ');
            }
            else
            {
                txtMaterialE.Text = "";
            }

            // The drawing is shown as stored, with no unit conversion.
            txtMaterialDrawing.Text = drawing;

            // With no stored density the box is cleared, as for fy, fu and E.
            if (density != "")
            {
                // The stored density is scaled up by 1,000,000,000 for display, and
                // btnMaterialApply_Click divides by the same factor before saving, so the two
                // round-trip. For example, a stored 7.85E-06 becomes 7850 before the density unit
                // formats it.
                double density_value = Convert.ToDouble(density) * 1000000000;
                txtMaterialWeight.Text = this.unitSetDensity.GetUnit(DotNetRoots.Units.Unit.eUnitType.Density).GetDisplayString(density_value,false,false,false,false,' ');
            }
            else
            {
                txtMaterialWeight.Text = "";
            }

        }

        /// <summary>
        /// Sorts the merged table's default view by the name column and binds the material list to
        /// it. SelectedValuePath is the id column, so the list shows names while SelectedValue, the
        /// key used for updates and deletes, is the entry id.
        /// </summary>
        private void LoadMaterials()
        {
            string id;
            string name;

            // Only the column names come from the base store; the data is the already merged
            // MaterialTable.
            astBase.GetMaterialCols(out id, out name);
            DataTable table = MaterialTable;
            if (table != null)
            {
                // Sorting the table's DefaultView also orders the list's Items, which the handlers
                // index by SelectedIndex.
                table.DefaultView.Sort = name + " ASC";
                MaterialListBox.ItemsSource = table.DefaultView;
                MaterialListBox.DisplayMemberPath = name;
                MaterialListBox.SelectedValuePath = id;
            }
        }
        #endregion
        #region Coatings Methods
        /// <summary>
        /// Only name and drawing are shown, because the list box supplies the key.
        /// </summary>
        private void LoadCoatingValues(DataRow row)
        {
            string id;
            string name;
            string drawing;

            // The base store splits add-in rows too. This works because MergeTables copied them
            // into the base table's columns.
            astBase.GetCoatingRowValues(row, out id, out name, out drawing);
            txtCoatingName.Text = name;
            txtCoatingDrawing.Text = drawing;
        }

        /// <summary>
        /// Bound like materials: sorted and shown by name, keyed by the id column.
        /// </summary>
        private void LoadCoatings()
        {
            string id;
            string name;

            astBase.GetCoatingCols(out id, out name);
            DataTable table = CoatingTable;
            if (table != null)
            {
                table.DefaultView.Sort = name + " ASC";
                CoatingListBox.ItemsSource = table.DefaultView;
                CoatingListBox.DisplayMemberPath = name;
                CoatingListBox.SelectedValuePath = id;
            }
        }
        #endregion
        #region Model Role Methods
        /// <summary>
        /// The group comes back as an int and is used as the combo's SelectedIndex. This matches
        /// btnModelRoleApply_Click, which saves SelectedIndex; -1 therefore means no group.
        /// </summary>
        private void LoadModelRoleValues(DataRow row)
        {
            string id;
            string name;
            int group;

            astBase.GetModelRoleRowValues(row, out id, out name, out group);
            txtModelRoleName.Text = name;
            this.cboModelRoleGroup.SelectedIndex = group;
        }

        /// <summary>
        /// Bound like materials: sorted and shown by name, keyed by the id column.
        /// </summary>
        private void LoadModelRoles()
        {
            string id;
            string name;

            astBase.GetModelRoleCols(out id, out name);
            DataTable table = ModelRoleTable;
            if (table != null)
            {
                table.DefaultView.Sort = name + " ASC";
                ModelRoleListBox.ItemsSource = table.DefaultView;
                ModelRoleListBox.DisplayMemberPath = name;
                ModelRoleListBox.SelectedValuePath = id;
            }
        }
        #endregion
        #region Notes Methods
        /// <summary>
        /// Notes carry just a name and a description, with no separate id.
        /// </summary>
        private void LoadNotesValues(DataRow row)
        {
            string name;
            string description;

            this.astBase.GetNotesRowValues(row, out name, out description);
            txtNotesName.Text = name;
            txtNotesDescr.Text = description;
        }

        /// <summary>
        /// Unlike the other lists, notes are sorted and displayed by the description column while
        /// the name column is the SelectedValue. The name is therefore the key used by deletes and
        /// by the apply comparison.
        /// </summary>
        private void LoadNotes()
        {
            string name;
            string description;

            astBase.GetNotesCols(out name, out description);
            DataTable table = NotesTable;
            if (table != null)
            {
                table.DefaultView.Sort = description + " ASC";
                NotesListBox.ItemsSource = table.DefaultView;
                NotesListBox.DisplayMemberPath = description;
                NotesListBox.SelectedValuePath = name;
            }
        }
        #endregion
        #region Texts Methods
        /// <summary>
        /// Texts carry just a name and a description, like notes.
        /// </summary>
        private void LoadTextsValues(DataRow row)
        {
            string name;
            string description;

            this.astBase.GetTextsRowValues(row, out name, out description);
            txtTextsName.Text = name;
            txtTextsDescr.Text = description;
        }

        /// <summary>
        /// Same layout as notes: sorted and shown by description, keyed by name.
        /// </summary>
        private void LoadTexts()
        {
            string name;
            string description;

            astBase.GetTextsCols(out name, out description);
            DataTable table = TextsTable;
            if (table != null)
            {
                table.DefaultView.Sort = description + " ASC";
                TextsListBox.ItemsSource = table.DefaultView;
                TextsListBox.DisplayMemberPath = description;
                TextsListBox.SelectedValuePath = name;
            }
        }
        #endregion
        #region Bolts Coating Methods
        /// <summary>
        /// Only the name is shown; the key comes from the list box.
        /// </summary>
        private void LoadBoltsCoatingValues(DataRow row)
        {
            string id;
            string name;

            astBase.GetBoltsCoatingRowValues(row, out id, out name);
            txtBoltCoatingName.Text = name;
        }

        /// <summary>
        /// Bound like coatings: sorted and shown by name, keyed by the id column.
        /// </summary>
        private void LoadBoltsCoatings()
        {
            string id;
            string name;

            astBase.GetBoltsCoatingCols(out id, out name);
            DataTable table = BoltCoatingTable;
            if (table != null)
            {
                table.DefaultView.Sort = name + " ASC";
                BoltCoatingListBox.ItemsSource = table.DefaultView;
                BoltCoatingListBox.DisplayMemberPath = name;
                BoltCoatingListBox.SelectedValuePath = id;
            }
        }
        #endregion
        #region Click Events
        private void btnMaterialNew_Click(object sender, RoutedEventArgs e)
        {
            // Set before the fields are cleared. The list selection is left as it is, so Delete on
            // this tab now only clears the fields instead of deleting that selection.
            IsNewMaterial = true;
            resetMaterialTab();
        }

        private void btnCoatingNew_Click(object sender, RoutedEventArgs e)
        {
            // As with materials, the next Apply becomes an insert and the coating fields are
            // cleared.
            IsNewCoating = true;
            resetCoatingTab();
        }

        private void btnModelRoleNew_Click(object sender, RoutedEventArgs e)
        {
            // The next model role Apply becomes an insert; the group combo is reset to -1 as well.
            IsNewModelRole = true;
            resetModelRoleTab();
        }

        private void btnBoltCoatingNew_Click(object sender, RoutedEventArgs e)
        {
            // The next bolt coating Apply becomes an insert.
            IsNewBoltCoating = true;
            resetBoltCoatingTab();
        }

        private void btnNotesNew_Click(object sender, RoutedEventArgs e)
        {
            // The next notes Apply becomes an insert.
            IsNewNotes = true;
            resetNotesTab();
        }

        private void btnTextsNew_Click(object sender, RoutedEventArgs e)
        {
            // The next texts Apply becomes an insert.
            IsNewTexts = true;
            resetTextsTab();
        }

        /// <summary>
        /// Deletes the selected material only if it came from the add-in store. A pending new entry
        /// is just cleared. A base entry is refused with an error and nothing is reloaded. For an
        /// add-in entry the user confirms by name; whether the answer is Yes or No, the table is
        /// reloaded, the list rebound, the tab cleared and IsNewMaterial set, so a following Apply
        /// inserts.
        /// </summary>
        private void btnMaterialDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewMaterial)
            {
                resetMaterialTab();
                return;
            }
            // With nothing selected and no pending new entry, the click does nothing.
            if ((this.MaterialListBox.SelectedIndex > -1))
            {
                // Items follows the sorted view, so this is the row the user sees selected.
                DataRowView RowView = (DataRowView)this.MaterialListBox.Items[this.MaterialListBox.SelectedIndex];
                DataRow row = RowView.Row;

                // This reads the mark set by MergeTables. Base rows compare as an empty string
                // here because DBNull.ToString() is empty.
                if (row["Database"].ToString() == sASTADDIN)
                {
                    // DisplayMemberPath is the name column, so the confirmation quotes the name
                    // shown in the list. string.Format puts it in place of the prompt's first
                    // format item.
                    string selectedEntry = row[this.MaterialListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    // Only Yes deletes. No falls through to the same reload and reset below.
                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        // Deleted by the SelectedValue key, which is the id column for materials.
                        astAddIn.DeleteFromMaterialTable(MaterialListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    // Base entries cannot be deleted here. After the error, the return skips the
                    // reload, so the selection and fields stay.
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                // The merged table is rebuilt from both stores rather than having the row removed
                // locally, and the list must be rebound to the new table.
                LoadMaterialTable();
                LoadMaterials();

                resetMaterialTab();
                IsNewMaterial = true;
            }
        }

        /// <summary>
        /// Same flow as the material delete: pending new entries are cleared, base entries refused,
        /// add-in entries deleted after confirmation, then reload.
        /// </summary>
        private void btnCoatingDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewCoating)
            {
                resetCoatingTab();
                return;
            }
            if ((this.CoatingListBox.SelectedIndex > -1))
            {
                DataRowView RowView = (DataRowView)this.CoatingListBox.Items[this.CoatingListBox.SelectedIndex];
                DataRow row = RowView.Row;

                if (row["Database"].ToString() == sASTADDIN)
                {
                    string selectedEntry = row[this.CoatingListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        // Keyed by the coating list's SelectedValue, the id column.
                        astAddIn.DeleteFromCoatingTable(CoatingListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                LoadCoatingTable();
                LoadCoatings();

                resetCoatingTab();
                IsNewCoating = true;
            }
        }

        /// <summary>
        /// Same flow as the material delete, for model roles.
        /// </summary>
        private void btnModelRoleDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewModelRole)
            {
                resetModelRoleTab();
                return;
            }

            if ((this.ModelRoleListBox.SelectedIndex > -1))
            {
                DataRowView RowView = (DataRowView)this.ModelRoleListBox.Items[this.ModelRoleListBox.SelectedIndex];
                DataRow row = RowView.Row;

                if (row["Database"].ToString() == sASTADDIN)
                {
                    string selectedEntry = row[this.ModelRoleListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        // Keyed by the model role id column.
                        astAddIn.DeleteFromModelRoleTable(this.ModelRoleListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }
                LoadModelRoleTable();
                LoadModelRoles();

                resetModelRoleTab();
                IsNewModelRole = true;
            }
        }

        /// <summary>
        /// Same flow as the material delete, for bolt coatings.
        /// </summary>
        private void btnBoltCoatingDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewBoltCoating)
            {
                resetBoltCoatingTab();
                return;
            }

            if ((this.BoltCoatingListBox.SelectedIndex > -1))
            {
                DataRowView RowView = (DataRowView)this.BoltCoatingListBox.Items[this.BoltCoatingListBox.SelectedIndex];
                DataRow row = RowView.Row;

                if (row["Database"].ToString() == sASTADDIN)
                {
                    string selectedEntry = row[this.BoltCoatingListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        // Keyed by the bolt coating id column.
                        astAddIn.DeleteFromBoltsCoatingTable(BoltCoatingListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                LoadBoltCoatingTable();
                LoadBoltsCoatings();

                resetBoltCoatingTab();
                IsNewBoltCoating = true;
            }
        }

        /// <summary>
        /// Same flow as the material delete. Because the notes list shows descriptions, the
        /// confirmation quotes the description, while the delete key is the note name.
        /// </summary>
        private void btnNotesDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewNotes)
            {
                resetNotesTab();
                return;
            }

            if ((this.NotesListBox.SelectedIndex > -1))
            {
                DataRowView RowView = (DataRowView)this.NotesListBox.Items[this.NotesListBox.SelectedIndex];
                DataRow row = RowView.Row;

                if (row["Database"].ToString() == sASTADDIN)
                {
                    string selectedEntry = row[this.NotesListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        // The note name is the key here, even though the list shows the
                        // description.
                        astAddIn.DeleteFromNotesTable(this.NotesListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                LoadNotesTable();
                LoadNotes();

                resetNotesTab();
                IsNewNotes = true;
            }
        }

        /// <summary>
        /// Same flow as the notes delete: the confirmation quotes the description and the delete is
        /// keyed by the text's name.
        /// </summary>
        private void btnTextsDelete_Click(object sender, RoutedEventArgs e)
        {
            if (IsNewTexts)
            {
                resetTextsTab();
                return;
            }

            if ((this.TextsListBox.SelectedIndex > -1))
            {
                DataRowView RowView = (DataRowView)this.TextsListBox.Items[this.TextsListBox.SelectedIndex];
                DataRow row = RowView.Row;

                if (row["Database"].ToString() == sASTADDIN)
                {
                    string selectedEntry = row[this.TextsListBox.DisplayMemberPath.ToString()].ToString();

                    string msg = OleDbReader.ReadPrompt(sDELETEMSG, OleDbReader.PromptClass.BridetraControl);
                    string confirm = string.Format(msg, selectedEntry);

                    string caption = OleDbReader.ReadPrompt(sCONFIRM, OleDbReader.PromptClass.BridetraApplications);

                    if ((BridetraMessageBox.Show(confirm, caption, MessageBoxImage.Question,MessageBoxButton.YesNo) == MessageBoxResult.Yes))
                    {
                        astAddIn.DeleteFromTextsTable(this.TextsListBox.SelectedValue.ToString());
                    }
                }
                else
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYDELETE, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                LoadTextsTable();
                LoadTexts();

                resetTextsTab();
                IsNewTexts = true;
            }
        }

        /// <summary>
        /// Validates name and drawing, converts fy, fu, E and density from display text back to
        /// stored strings, then writes. A new entry goes to the add-in store after a duplicate
        /// check. An existing selection is updated in the store named by its Database mark, keyed
        /// by its SelectedValue. With no new flag and no selection, nothing is written, but the
        /// tables still reload and the typed name is tried as the selection.
        /// </summary>
        private void btnMaterialApply_Click(object sender, RoutedEventArgs e)
        {
            string qryKey;
            string sMatName;
            string drawing;
            int matGroup;
            string fy;
            string fu;
            string E;
            string density;

            // Only an empty name is rejected; a name made of spaces passes on to the duplicate
            // check and the stores.
            if (txtMaterialName.Text != "")
            {
                sMatName = txtMaterialName.Text;
            }
            else
            {
                string strMsg2 = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(strMsg2, caption2, MessageBoxImage.Error);
                return;
            }

            if (this.txtMaterialDrawing.Text != "")
            {
                drawing = this.txtMaterialDrawing.Text;
            }
            else
            {
                string msg = OleDbReader.ReadPrompt(sINVALIDDRAWING, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(msg, caption2, MessageBoxImage.Error);
                return;
            }

            // With no group selected, SelectedValue is null and Convert.ToInt32 returns 0.
            matGroup = Convert.ToInt32(this.cboMaterialGroup.SelectedValue);


            fy = this.txtMaterialFy.Text;
            if (fy != "")
            {
                // Parsed with the same stress unit that formatted the field on load. The double is
                // stored as its ToString() text in the current culture.
                double dblValue = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDoubleValue(fy);
                fy = dblValue.ToString();
            }
            fu = this.txtMaterialFu.Text;
            if (fu != "")
            {
                double dblValue = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDoubleValue(fu);
                fu = dblValue.ToString();
            }
            E = this.txtMaterialE.Text;
            if (E != "")
            {
                double dblValue = this.unitSetStress.GetUnit(DotNetRoots.Units.Unit.eUnitType.Force).GetDoubleValue(E);
                E = dblValue.ToString();
            }
            density = this.txtMaterialWeight.Text;
            // An empty density stays empty. Otherwise the parsed value is divided by
            // 1,000,000,000, undoing the display scaling; for example, 7850 entered becomes
            // 7.85E-06 stored.
            if (density != "")
            {
                density = this.unitSetDensity.GetUnit(DotNetRoots.Units.Unit.eUnitType.Density).GetDoubleValue(density).ToString();
                double matDens = Convert.ToDouble(density) / 1000000000;
                density = matDens.ToString();
            }

            if ((IsNewMaterial))
            {
                // Single quotes are doubled because DataTable.Select reads the value as a quoted
                // string literal; a name A'1 becomes A''1.
                string escapedName = sMatName.Replace("'", "''");
                // The filter matches the name against both the id and the name column. For S235 it
                // reads idColumn = 'S235' OR nameColumn = 'S235', so a new entry may reuse neither
                // an existing id nor an existing name.
                string strSQL = (this.MaterialListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.MaterialListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                // Select runs on the merged table, so rows from both stores are checked.
                DataRow[] rowsToBeUpdated = this.MaterialTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string msg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(msg, caption2, MessageBoxImage.Error);
                    return;
                }

                // A new material is keyed by its name.
                qryKey = sMatName;
                astAddIn.ModifyMaterialTable(qryKey, sMatName, matGroup, density, "-", this.author, drawing, fy, fu, E);

            }
            else
            {

                if ((MaterialListBox.SelectedValue != null))
                {
                    qryKey = (MaterialListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.MaterialListBox.Items[this.MaterialListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    // Routing by origin: add-in rows are modified in the add-in store and base
                    // rows are changed in the base store. Both are keyed by the old id, so a
                    // renamed entry keeps its key.
                    if (row["Database"].ToString() == sASTADDIN)
                    {
                        astAddIn.ModifyMaterialTable(qryKey, sMatName, matGroup, density, "-", this.author, drawing, fy, fu, E);
                    }
                    else
                    {
                        astBase.ChangeMaterialEntry(qryKey, sMatName, matGroup, density, "-", this.author, drawing, fy, fu, E);
                    }
                }
                else
                {
                    // Not new and nothing selected: nothing is saved, and the typed name is only
                    // used to try to reselect after the reload.
                    qryKey = (sMatName);
                }
            }

            LoadMaterialTable();
            LoadMaterials();
            // When the key matches a row, this fires listBox_SelectionChanged, which refills the
            // tab from the reloaded row.
            MaterialListBox.SelectedValue = (qryKey);

            // Cleared even if nothing matched, so the next Apply takes the update path.
            IsNewMaterial = false;
        }

        /// <summary>
        /// Same flow as the material apply, with only name and drawing, both required.
        /// </summary>
        private void btnCoatingApply_Click(object sender, RoutedEventArgs e)
        {
            string qryKey;
            string coatingName;
            string drawing;
            if (txtCoatingName.Text != "")
            {
                coatingName = this.txtCoatingName.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }

            // The drawing is required for coatings as for materials, with its own error prompt.
            if (this.txtCoatingDrawing.Text != "")
            {
                drawing = this.txtCoatingDrawing.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDDRAWING, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }



            if ((IsNewCoating))
            {
                // Duplicate check as for materials: the name may match neither an existing id nor
                // an existing name in the merged coating table.
                string escapedName = coatingName.Replace("'", "''");
                string strSQL = (this.CoatingListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.CoatingListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                DataRow[] rowsToBeUpdated = this.CoatingTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }
                qryKey = coatingName;
                astAddIn.ModifyCoatingTable(qryKey, coatingName, this.author, drawing);
            }
            else
            {
                // An existing coating is updated under its old id key, so renaming keeps the key.
                if ((this.CoatingListBox.SelectedValue != null))
                {
                    qryKey = (this.CoatingListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.CoatingListBox.Items[this.CoatingListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    if (row["Database"].ToString() == sASTADDIN)
                    {
                        astAddIn.ModifyCoatingTable(qryKey, coatingName, this.author, drawing);
                    }
                    else
                    {
                        astBase.ChangeCoatingEntry(qryKey, coatingName, this.author, drawing);
                    }
                }
                else
                {
                    qryKey = (coatingName);
                }
            }

            LoadCoatingTable();
            LoadCoatings();
            // Reselecting by key refills the tab through listBox_SelectionChanged when a row
            // matches.
            CoatingListBox.SelectedValue = (qryKey);

            IsNewCoating = false;
        }

        /// <summary>
        /// Same flow as the material apply. The group saved is the combo's SelectedIndex, which
        /// LoadModelRoleValues later puts back into SelectedIndex.
        /// </summary>
        private void btnModelRoleApply_Click(object sender, RoutedEventArgs e)
        {
            string qryKey;
            string modelRoleName;

            int group;

            if (txtModelRoleName.Text != "")
            {
                modelRoleName = this.txtModelRoleName.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }

            // SelectedIndex, not SelectedValue: the saved group is the item's position in the
            // group view, or -1 when nothing is chosen.
            group = this.cboModelRoleGroup.SelectedIndex;

            if ((IsNewModelRole))
            {
                string escapedName = modelRoleName.Replace("'", "''");
                string strSQL = (this.ModelRoleListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.ModelRoleListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                DataRow[] rowsToBeUpdated = this.ModelRoleTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                // A new model role is keyed by its name.
                qryKey = modelRoleName;
                this.astAddIn.ModifyModelRoleTable(qryKey, modelRoleName, this.author, group);
            }
            else
            {
                if ((this.ModelRoleListBox.SelectedValue != null))
                {
                    qryKey = (this.ModelRoleListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.ModelRoleListBox.Items[this.ModelRoleListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    // Add-in rows go to the add-in store and base rows to the base store, both
                    // under the old id key.
                    if (row["Database"].ToString() == sASTADDIN)
                    {
                        astAddIn.ModifyModelRoleTable(qryKey, modelRoleName, this.author, group);
                    }
                    else
                    {
                        astBase.ChangeModelRoleEntry(qryKey, modelRoleName, this.author, group);
                    }

                }
                else
                {
                    qryKey = (modelRoleName);
                }
            }
            LoadModelRoleTable();
            LoadModelRoles();
            this.ModelRoleListBox.SelectedValue = (qryKey);

            IsNewModelRole = false;
        }

        /// <summary>
        /// Same flow as the coating apply, with the name as the only field.
        /// </summary>
        private void btnBoltCoatingApply_Click(object sender, RoutedEventArgs e)
        {
            string qryKey;
            string boltCoatingName;

            if (txtBoltCoatingName.Text != "")
            {
                boltCoatingName = this.txtBoltCoatingName.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }

            if ((IsNewBoltCoating))
            {
                string escapedName = boltCoatingName.Replace("'", "''");
                string strSQL = (this.BoltCoatingListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.BoltCoatingListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                DataRow[] rowsToBeUpdated = this.BoltCoatingTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                qryKey = boltCoatingName;
                // A bolt coating write carries only key, name and author, and a new one is keyed
                // by its name.
                this.astAddIn.ModifyBoltsCoatingTable(qryKey, boltCoatingName, this.author);
            }
            else
            {
                if ((this.BoltCoatingListBox.SelectedValue != null))
                {
                    qryKey = (this.BoltCoatingListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.BoltCoatingListBox.Items[this.BoltCoatingListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    if (row["Database"].ToString() == sASTADDIN)
                    {
                        astAddIn.ModifyBoltsCoatingTable(qryKey, boltCoatingName, this.author);
                    }
                    else
                    {
                        astBase.ChangeBoltsCoatingEntry(qryKey, boltCoatingName, this.author);
                    }
                }
                else
                {
                    qryKey = (boltCoatingName);
                }
            }
            LoadBoltCoatingTable();
            LoadBoltsCoatings();
            this.BoltCoatingListBox.SelectedValue = (qryKey);

            IsNewBoltCoating = false;
        }

        /// <summary>
        /// Notes differ in routing. They are keyed by name alone, and an update goes to the add-in
        /// store when the selected row is an add-in row or when the typed name differs from the
        /// selected one. Only an unchanged name on a base row calls ChangeNotesEntry. The old name
        /// is passed to neither store. With nothing selected and not new, nothing is written.
        /// </summary>
        private void btnNotesApply_Click(object sender, RoutedEventArgs e)
        {
            string notesName;
            string notesDescr;

            if (txtNotesName.Text != "")
            {
                notesName = this.txtNotesName.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }
            // The description may be empty; only the name is checked.
            notesDescr = this.txtNotesDescr.Text;

            if ((IsNewNotes))
            {
                string escapedName = notesName.Replace("'", "''");
                // For notes, SelectedValuePath is the name column and DisplayMemberPath the
                // description, so the new name is checked against existing names and descriptions
                // alike.
                string strSQL = (this.NotesListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.NotesListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                DataRow[] rowsToBeUpdated = this.NotesTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                // The name is the key, so ModifyNotesTable receives only the name and description.
                this.astAddIn.ModifyNotesTable(notesName, notesDescr);
            }
            else
            {
                if ((this.NotesListBox.SelectedValue != null))
                {
                    // The selected note's name, compared with the typed name below.
                    string temp = (this.NotesListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.NotesListBox.Items[this.NotesListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    // Example: selecting a base note named N1 and applying with the name N2 goes
                    // to the add-in store, while applying with N1 unchanged goes to
                    // ChangeNotesEntry.
                    if ((row["Database"].ToString() == sASTADDIN || temp != notesName))
                    {
                        astAddIn.ModifyNotesTable(notesName, notesDescr);
                    }
                    else
                    {
                        astBase.ChangeNotesEntry(notesName, notesDescr);
                    }
                }
            }
            LoadNotesTable();
            LoadNotes();
            // Reselects by name, which is the notes key; a match refills the tab through
            // listBox_SelectionChanged.
            this.NotesListBox.SelectedValue = (notesName);

            IsNewNotes = false;
        }

        /// <summary>
        /// Mirrors the notes apply for texts: keyed by name, routed to the add-in store for add-in
        /// rows or a changed name, and reselected by name after the reload.
        /// </summary>
        private void btnTextsApply_Click(object sender, RoutedEventArgs e)
        {
            string notesName;
            string notesDescr;

            if (txtTextsName.Text != "")
            {
                notesName = this.txtTextsName.Text;
            }
            else
            {
                string sNmsg = OleDbReader.ReadPrompt(sINVALIDNAME, OleDbReader.PromptClass.BridetraControl);
                string caption2 = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                BridetraMessageBox.Show(sNmsg, caption2, MessageBoxImage.Error);
                return;
            }
            notesDescr = this.txtTextsDescr.Text;

            if ((IsNewTexts))
            {
                string escapedName = notesName.Replace("'", "''");
                string strSQL = (this.TextsListBox.SelectedValuePath + (" = '" + (escapedName + ("' OR " + (this.TextsListBox.DisplayMemberPath + (" = \'" + (escapedName + "\'")))))));
                // The new name is checked against both the name and the description column of the
                // merged texts table.
                DataRow[] rowsToBeUpdated = this.TextsTable.Select(strSQL);

                if ((rowsToBeUpdated.Length > 0))
                {
                    string strMsg = OleDbReader.ReadPrompt(sENTRYEXISTS, OleDbReader.PromptClass.BridetraControl);
                    string caption = OleDbReader.ReadPrompt(sERROR, OleDbReader.PromptClass.BridetraControl);
                    BridetraMessageBox.Show(strMsg, caption, MessageBoxImage.Error);
                    return;
                }

                this.astAddIn.ModifyTextsTable(notesName, notesDescr);
            }
            else
            {
                if ((this.TextsListBox.SelectedValue != null))
                {
                    string temp = (this.TextsListBox.SelectedValue.ToString());
                    DataRowView RowView = (DataRowView)this.TextsListBox.Items[this.TextsListBox.SelectedIndex];
                    DataRow row = RowView.Row;

                    // As with notes, an add-in row or a changed name goes to the add-in store;
                    // only an unchanged name on a base row is changed in the base store.
                    if ((row["Database"].ToString() == sASTADDIN || temp != notesName))
                    {
                        astAddIn.ModifyTextsTable(notesName, notesDescr);
                    }
                    else
                    {
                        astBase.ChangeTextsEntry(notesName, notesDescr);
                    }
                }
            }
            LoadTextsTable();
            LoadTexts();
            // Reselects by the text's name, the SelectedValuePath of this list.
            this.TextsListBox.SelectedValue = (notesName);

            IsNewTexts = false;
        }
        #endregion
    }
}
