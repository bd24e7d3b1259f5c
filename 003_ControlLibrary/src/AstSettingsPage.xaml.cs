/*
 * Turns a grid of launch buttons into tabs in an outer tab control. Each button's caption comes
 * from the prompt store. A click resolves a dependency under a wait cursor, finds the outer tab
 * control once by walking up the Parent chain, and then either reselects an open tab or builds a
 * new one. Static per-tool flags on AstTaskbarControls record which tools are already open, so
 * they are shared by every page instance. CreateItem copies each button's title and hover icon
 * into the tab header, so prompts must be loaded before any tab is built. The last page
 * constructed is exposed through Instance.
 */
namespace ControlLibrary
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SettingsPage.xaml
    /// </summary>
    public partial class AstSettingsPage : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed page. Each constructor call overwrites it, and it
        /// stays null until the first page is built.
        /// </summary>
        private static AstSettingsPage _instanceThis = null;
        /// <summary>
        /// Read only inside the constructor, so changing it affects pages built afterwards, not
        /// existing ones. When it is false, the constructor disables nine of the ten buttons and
        /// leaves BN_OPTIONS enabled.
        /// </summary>
        public static bool IsSteelInstalled = true;

        #region TASKBAR_CONTROL
        /// <summary>
        /// The outer tab control that receives editor tabs. It is null until a click handler calls
        /// FindTaskbarControl, then cached and reused by CreateItem and SelectExistingItem on later
        /// clicks.
        /// </summary>
        private TabControl TaskbarControl;
        #endregion

        #region Prompts
        /// <summary>
        /// Fills each button's title and main text from the prompt store, using the keys below
        /// under the BridetraControl prompt class. The tab headers in CreateItem copy these titles
        /// later, so this must run before any tab is created.
        /// </summary>
        private void InitializePrompts()
        {
            // Each button takes two lookups, title then main text, using the key fields declared
            // below. Field initializers run before the constructor body, so those keys already
            // hold their strings when the constructor calls this method.
            BN_ANCHORS.ButtonTextTitle = OleDbReader.ReadPrompt(anchorsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_ANCHORS.ButtonTextMain = OleDbReader.ReadPrompt(anchorsMain, OleDbReader.PromptClass.BridetraControl);

            BN_PREFERRED_SIZES.ButtonTextTitle = OleDbReader.ReadPrompt(prefferedTitle, OleDbReader.PromptClass.BridetraControl);
            BN_PREFERRED_SIZES.ButtonTextMain = OleDbReader.ReadPrompt(prefferedMain, OleDbReader.PromptClass.BridetraControl);

            BN_OPTIONS.ButtonTextTitle = OleDbReader.ReadPrompt(optionsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_OPTIONS.ButtonTextMain = OleDbReader.ReadPrompt(optionsMain, OleDbReader.PromptClass.BridetraControl);

            BN_UNITS_SELECTOR.ButtonTextTitle = OleDbReader.ReadPrompt(selectorTitle, OleDbReader.PromptClass.BridetraControl);
            BN_UNITS_SELECTOR.ButtonTextMain = OleDbReader.ReadPrompt(selectorMain, OleDbReader.PromptClass.BridetraControl);

            BN_DEFAULTS.ButtonTextTitle = OleDbReader.ReadPrompt(defaultsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_DEFAULTS.ButtonTextMain = OleDbReader.ReadPrompt(defaultsMain, OleDbReader.PromptClass.BridetraControl);

            BN_BOLTS.ButtonTextTitle = OleDbReader.ReadPrompt(boltsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_BOLTS.ButtonTextMain = OleDbReader.ReadPrompt(boltsMain, OleDbReader.PromptClass.BridetraControl);

            BN_STUDS.ButtonTextTitle = OleDbReader.ReadPrompt(studsTitle, OleDbReader.PromptClass.BridetraControl);
            BN_STUDS.ButtonTextMain = OleDbReader.ReadPrompt(studsMain, OleDbReader.PromptClass.BridetraControl);

            BN_TABLE_EDITOR.ButtonTextTitle = OleDbReader.ReadPrompt(editTableTitle, OleDbReader.PromptClass.BridetraControl);
            BN_TABLE_EDITOR.ButtonTextMain = OleDbReader.ReadPrompt(editTableMain, OleDbReader.PromptClass.BridetraControl);

            BN_OBJ_PROP_EDITOR.ButtonTextTitle = OleDbReader.ReadPrompt(objsPropTitle, OleDbReader.PromptClass.BridetraControl);
            BN_OBJ_PROP_EDITOR.ButtonTextMain = OleDbReader.ReadPrompt(objsPropMain, OleDbReader.PromptClass.BridetraControl);

            BN_CONVERT_DB.ButtonTextTitle = OleDbReader.ReadPrompt(convertTitle, OleDbReader.PromptClass.BridetraControl);
            BN_CONVERT_DB.ButtonTextMain = OleDbReader.ReadPrompt(convertMain, OleDbReader.PromptClass.BridetraControl);
        }

        #region PROMPT_KEYS
        /// <summary>
        /// Keys passed to OleDbReader.ReadPrompt, one title/main pair per button. Changing a title
        /// key also changes the tab header and tooltip that CreateItem later copies from that
        /// button.
        /// </summary>
        string anchorsTitle = "IDS_ANCHORS_TITLE";
        string anchorsMain = "IDS_ANCHORS_MAIN";

        string prefferedTitle = "IDS_SIZES_TITLE";
        string prefferedMain = "IDS_SIZES_MAIN";

        string optionsTitle = "IDS_OPTIONS_TITLE";
        string optionsMain = "IDS_OPTIONS_MAIN";

        string selectorTitle = "IDS_SELECTOR_TITLE";
        string selectorMain = "IDS_SELECTOR_MAIN";

        string defaultsTitle = "IDS_DEFAULTS_TITLE";
        string defaultsMain = "IDS_DEFAULTS_MAIN";

        string boltsTitle = "IDS_BOLTS_TITLE";
        string boltsMain = "IDS_BOLTS_MAIN";

        string studsTitle = "IDS_STUDS_STUD";
        string studsMain = "IDS_STUDS_MAIN";

        string editTableTitle = "IDS_TABLE_EDITOR";
        string editTableMain = "IDS_TABLE_EDITOR_MAIN";

        string objsPropTitle = "IDS_OBJ_PROP_EDITOR";
        string objsPropMain = "IDS_OBJ_PROP_MAIN";

        string convertTitle = "IDS_CONVERT_DB";
        string convertMain = "IDS_CONVERT_MAIN";
        #endregion
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// InitializeComponent must run first because it creates the BN_ buttons that
        /// InitializePrompts and the enable checks touch. The prompts are read once here, so later
        /// prompt changes are not picked up by an existing page.
        /// </summary>
        public AstSettingsPage()
        {
            InitializeComponent();
            // Instance is assigned before the prompts are read, so it already refers to this page
            // while InitializePrompts runs.
            _instanceThis = this;
            InitializePrompts();

            // BN_OPTIONS is left out of this list, so the options tool stays reachable when
            // IsSteelInstalled is false.
            if (!IsSteelInstalled)
            {
                this.BN_ANCHORS.IsEnabled = false;
                this.BN_BOLTS.IsEnabled = false;
                this.BN_STUDS.IsEnabled = false;
                this.BN_UNITS_SELECTOR.IsEnabled = false;
                this.BN_PREFERRED_SIZES.IsEnabled = false;
                this.BN_DEFAULTS.IsEnabled = false;
                this.BN_TABLE_EDITOR.IsEnabled = false;
                this.BN_OBJ_PROP_EDITOR.IsEnabled = false;
                this.BN_CONVERT_DB.IsEnabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Returns null before any page is constructed. When several pages are built, it returns
        /// the last one.
        /// </summary>
        public static AstSettingsPage Instance { get { return _instanceThis; } }
        public void ShowDefaults()
        {
        }

        #region VIEW_CONTROL
        /// <summary>
        /// Expects the chain page → TabItem → TabControl → Grid → TabItem → TabControl and stores
        /// the last one. The casts are direct, so a parent of another type throws instead of
        /// producing null. The null checks only cover a missing parent, which leaves TaskbarControl
        /// null. It cannot succeed in the constructor, because Parent is not set until the page is
        /// placed in its tab, which is why the handlers call it lazily.
        /// </summary>
        private void FindTaskbarControl()
        {
            TabItem tabItem = (TabItem)this.Parent;
            if(tabItem != null)
            {
                TabControl tabControl = (TabControl)tabItem.Parent;
                if(tabControl != null)
                {
                    Grid rootGrid = (Grid)tabControl.Parent;
                    if (rootGrid != null)
                    {
                        // Two levels above the Grid sit the outermost TabItem and its TabControl;
                        // only that TabControl becomes TaskbarControl.
                        TabItem outerMostTabItem = (TabItem)rootGrid.Parent;
                        TabControl outerMostTabControl = (TabControl)outerMostTabItem.Parent;
                        if (outerMostTabControl != null)
                        {
                            TaskbarControl = outerMostTabControl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one tab for the given tool. The header is an AstTaskbarControls that carries the
        /// identifier, and the content is a new editor instance. The matching static Is...Active
        /// flag is set so later clicks reselect this tab instead of adding a duplicate. The new tab
        /// is then added and selected. Requires TaskbarControl to be found first.
        /// </summary>
        private void CreateItem(AstTaskbarControls.ControlId identifier)
        {
            TabItem tabItem = new TabItem();
            // The tab style is looked up by key in the application-level resources, not in this
            // control's own resources.
            tabItem.Style = (Style)Application.Current.Resources["AstTabItemTaskbarStyle"];

            AstTaskbarControls taskBarControlItem = new AstTaskbarControls();
            // SelectExistingItem later matches on this Identifier, so it must equal the id whose
            // flag is set below.
            taskBarControlItem.Identifier = identifier;

            switch (identifier)
            {
                case AstTaskbarControls.ControlId.Anchors:
                    // The header text and tooltip reuse the title that InitializePrompts loaded.
                    // The icon is the source of the button's hover image, not its normal one.
                    taskBarControlItem.ButtonTextMain = this.BN_ANCHORS.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_ANCHORS.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_ANCHORS.ButtonTextTitle;
                    WindowAE anchorsControl = new WindowAE();
                    // Every editor gets the same 36-unit bottom margin; a new case should keep it
                    // to match the others.
                    anchorsControl.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = anchorsControl;
                    // The flag is static, so once it is set, a click on any AstSettingsPage
                    // instance reselects this tab rather than creating another.
                    AstTaskbarControls.IsAnchorsActive = true;
                    break;

                case AstTaskbarControls.ControlId.PrefferedSizes:
                    taskBarControlItem.ButtonTextMain = this.BN_PREFERRED_SIZES.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_PREFERRED_SIZES.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_PREFERRED_SIZES.ButtonTextTitle;
                    WindowPS prefferedSizesControl = new WindowPS();
                    prefferedSizesControl.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = prefferedSizesControl;
                    AstTaskbarControls.IsPrefferedSizesActive = true;
                    break;

                case AstTaskbarControls.ControlId.Defaults:
                    taskBarControlItem.ButtonTextMain = this.BN_DEFAULTS.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_DEFAULTS.IMG_ICON_HOVER.Source;
                    DefaultsWindow def = new DefaultsWindow();
                    def.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = def;
                    AstTaskbarControls.IsDefaultsActive = true;
                    break;

                case AstTaskbarControls.ControlId.Bolts:
                    taskBarControlItem.ButtonTextMain = this.BN_BOLTS.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_BOLTS.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_BOLTS.ButtonTextTitle;
                    WindowBE be = new WindowBE();
                    be.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = be;
                    AstTaskbarControls.IsBoltsActive = true;
                    break;

                case AstTaskbarControls.ControlId.Studs:
                    taskBarControlItem.ButtonTextMain = this.BN_STUDS.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_STUDS.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_STUDS.ButtonTextTitle;
                    WindowSS ss = new WindowSS();
                    ss.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = ss;
                    AstTaskbarControls.IsStudsActive = true;
                    break;

                case AstTaskbarControls.ControlId.UnitSelector:
                    taskBarControlItem.ButtonTextMain = this.BN_UNITS_SELECTOR.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_UNITS_SELECTOR.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_UNITS_SELECTOR.ButtonTextTitle;
                    UnitSelectionWindow unitSelectionWindow = new UnitSelectionWindow();
                    unitSelectionWindow.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = unitSelectionWindow;
                    AstTaskbarControls.IsUnitSelectorActive = true;
                    break;

                case AstTaskbarControls.ControlId.TableEditor:
                    taskBarControlItem.ButtonTextMain = this.BN_TABLE_EDITOR.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_TABLE_EDITOR.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_TABLE_EDITOR.ButtonTextTitle;
                    TableEditor tableEditor = new TableEditor();
                    tableEditor.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = tableEditor;
                    AstTaskbarControls.IsTableEditorActive = true;
                    break;

                case AstTaskbarControls.ControlId.ObjPropEditor:
                    taskBarControlItem.ButtonTextMain = this.BN_OBJ_PROP_EDITOR.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_OBJ_PROP_EDITOR.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_OBJ_PROP_EDITOR.ButtonTextTitle;
                    ObjPropEditor objPropEditor = new ObjPropEditor();
                    objPropEditor.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = objPropEditor;
                    AstTaskbarControls.IsObjPropEditorActive = true;
                    break;

                case AstTaskbarControls.ControlId.ConvertDatabases:
                    taskBarControlItem.ButtonTextMain = this.BN_CONVERT_DB.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_CONVERT_DB.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_CONVERT_DB.ButtonTextTitle;
                    ConvertDatabases convertDButility = new ConvertDatabases();
                    convertDButility.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = convertDButility;
                    AstTaskbarControls.IsConvertDbActive = true;
                    break;

                // The options editor type is chosen at tab-creation time, after the click handler
                // has already called DependencyResolver.ResolveCastorDependency.
                case AstTaskbarControls.ControlId.Options:
                    taskBarControlItem.ButtonTextMain = this.BN_OPTIONS.ButtonTextTitle;
                    taskBarControlItem.ButtonIconSource = this.BN_OPTIONS.IMG_ICON_HOVER.Source;
                    taskBarControlItem.ButtonTextTooltip = this.BN_OPTIONS.ButtonTextTitle;
                    UserControl optionsControl = null;
                    // When CastorDLLHelperLoaded is true the extended options page is used;
                    // otherwise the plain OptionsPage is used. Both are held as UserControl so the
                    // shared margin and content code below applies to either.
                    if (DependencyResolver.CastorDLLHelperLoaded)
                    {
                        optionsControl = new OptionsPageExtended();
                    }
                    else
                    {
                        optionsControl = new OptionsPage();
                    }
                    optionsControl.Margin = new Thickness(0, 0, 0, 36);
                    tabItem.Content = optionsControl;
                    AstTaskbarControls.IsOptionsActive = true;
                    break;
            }

            // An identifier with no case above still gets a tab, with empty content and no flag
            // set, because the switch has no default branch.
            tabItem.Header = taskBarControlItem;
            // Adding the tab and then selecting it brings the new editor to the front immediately.
            TaskbarControl.Items.Add(tabItem);
            TaskbarControl.SelectedItem = tabItem;
        }

        /// <summary>
        /// Walks the tabs in order and selects the first whose header identifier matches; later
        /// duplicates are ignored. If nothing matches, the selection is unchanged. Every item is
        /// treated as a TabItem with an AstTaskbarControls header, which is how CreateItem builds
        /// them.
        /// </summary>
        private void SelectExistingItem(AstTaskbarControls.ControlId identifier)
        {
            foreach (var childItem in TaskbarControl.Items)
            {
                TabItem item = childItem as TabItem;
                AstTaskbarControls taskbarControlItem = item.Header as AstTaskbarControls;
                // Identifiers are compared by enum value, so the header's Identifier must be the
                // same id used when the tab was created.
                if(taskbarControlItem.Identifier == identifier)
                {
                    TaskbarControl.SelectedItem = item;
                    break;
                }
            }
        }

        #endregion

        #region LAUNCH
        /// <summary>
        /// All the handlers below follow this sequence. The main window shows a wait cursor while
        /// ResolveCastorDependency runs and an arrow afterwards. The tab control is located on the
        /// first click, and then the static flag chooses between reselecting and creating.
        /// </summary>
        private void OnPrefferedSizesClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            // On the reselect path the method returns before e.Handled is set, so only a newly
            // created tab marks the event as handled.
            if (AstTaskbarControls.IsPrefferedSizesActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.PrefferedSizes);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.PrefferedSizes);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence as OnPrefferedSizesClick, keyed on IsAnchorsActive and ControlId.Anchors.
        /// </summary>
        private void OnAnchorsClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsAnchorsActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.Anchors);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.Anchors);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence, for the unit selector; its flag is set by CreateItem the first time the
        /// tab is built.
        /// </summary>
        private void UnitSelectorClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsUnitSelectorActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.UnitSelector);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.UnitSelector);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence. The dependency is resolved before CreateItem, where the
        /// CastorDLLHelperLoaded check picks which options page to build.
        /// </summary>
        private void OnOptionsClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsOptionsActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.Options);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.Options);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for the defaults editor, keyed on IsDefaultsActive and ControlId.Defaults.
        /// </summary>
        private void DefaultsClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsDefaultsActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.Defaults);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.Defaults);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for bolts, keyed on IsBoltsActive and ControlId.Bolts.
        /// </summary>
        private void BoltsClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsBoltsActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.Bolts);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.Bolts);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for studs, keyed on IsStudsActive and ControlId.Studs.
        /// </summary>
        private void StudsClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsStudsActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.Studs);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.Studs);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for the table editor, keyed on IsTableEditorActive and
        /// ControlId.TableEditor.
        /// </summary>
        private void TableEditorClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsTableEditorActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.TableEditor);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.TableEditor);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for the object property editor, keyed on IsObjPropEditorActive and
        /// ControlId.ObjPropEditor.
        /// </summary>
        private void ObjPropEditorClick(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsObjPropEditorActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.ObjPropEditor);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.ObjPropEditor);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same sequence for database conversion. The flag IsConvertDbActive and the id
        /// ConvertDatabases must stay paired with the matching case in CreateItem.
        /// </summary>
        private void ConvertDbMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Application.Current.MainWindow.Cursor = Cursors.Wait;
            DependencyResolver.ResolveCastorDependency();
            Application.Current.MainWindow.Cursor = Cursors.Arrow;
            if (TaskbarControl == null)
            {
                this.FindTaskbarControl();
            }
            if (AstTaskbarControls.IsConvertDbActive)
            {
                this.SelectExistingItem(AstTaskbarControls.ControlId.ConvertDatabases);
                return;
            }
            else
            {
                this.CreateItem(AstTaskbarControls.ControlId.ConvertDatabases);
            }
            e.Handled = true;
        }
        #endregion
    }
}
