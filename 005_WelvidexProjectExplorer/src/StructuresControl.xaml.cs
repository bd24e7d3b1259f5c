/*
 * Drives a WPF panel that shows the building structures of the open drawing and, for the active
 * structure, its levels, model views, groups and queries as trees. Each user action goes through
 * the same pattern: open a LocalTransactionManager wrapper, call ProjectExplorerCommands or
 * ProjectExplorerInquirer, rebuild or refresh the affected tree, close the wrapper, then call
 * EnableDisableControls to restyle buttons and menus. The five panel check-out flags are shared
 * state: the constructor fills them, the Is*PanelCheckedOut getters re-read them from the
 * database, and the button, menu and check-out code reads the cached fields. The structure tree
 * has to be built before the other four, because those trees are loaded for
 * treeViewStructure.ActiveItemName. Level and folder changes are mirrored into the work-plane
 * tree, and the work planes control held by Utils is updated after them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using GCSNetLib;
using DotNetRoots.DatabaseAccess;

namespace Welvidex.ProjectExplorer
{
    public partial class StructuresControl : UserControl
    {
        /// <summary>
        /// Window handle of the hosting control bar. miAddRemove_Click posts WM_ADD_REMOVE to it;
        /// it stays IntPtr.Zero until the constructor stores the handle it was given.
        /// </summary>
        private IntPtr parentControlBarHandle = IntPtr.Zero;

        /// <summary>
        /// This control's copy of the shared Utils.isSingle flag. It picks the Join or Separate
        /// label in CreateContextMenu, and at construction a true value hides the work planes
        /// button.
        /// </summary>
        private bool                single;
        /// <summary>
        /// Name prefix used by GetNextAvailableStructureName. InitializeGUI sets it from a
        /// localized prompt; it is static so that the static name generator can read it.
        /// </summary>
        private static string       defaultStructureName;
        /// <summary>
        /// Cached check-out state of the five panels. The constructor sets them, the
        /// Is*PanelCheckedOut getters overwrite them with fresh database values, and
        /// EnableDisableControls, the click handlers and the CheckOut* methods read the fields
        /// directly.
        /// </summary>
        private bool                modelViewsPanelIsCheckedOut = false;
        private bool                structuresPanelIsCheckedOut = false;
        private bool                levelsPanelIsCheckedOut = false;
        private bool                groupsPanelIsCheckedOut = false;
        private bool                queriesPanelIsCheckedOut = false;
        /// <summary>
        /// Fallback level height read from the "C0_LevelHeight" setting. CopyLevelAbove and
        /// CopyLevelBelow use it when the reference level's own height or altitude cannot be
        /// calculated.
        /// </summary>
        private double              defaultLevelHeight;
        /// <summary>
        /// Base name for new folders in CreateFolder. A counter is appended when the name is taken.
        /// </summary>
        private static string       defaultFolderName;

        /// <summary>
        /// The order of steps matters: the panel flags are read before InitializeGUI and the tree
        /// builds. InitializeGUI sets defaultStructureName, which CreateStructuresTree may need to
        /// create a first structure. The structure tree is built before the others, which load for
        /// its active item. The expander menus are created before EnableDisableControls, which
        /// enables and disables their items.
        /// </summary>
        public StructuresControl(IntPtr parentHandle, bool isSingle, bool isCollapsed)
        {
            InitializeComponent();

            parentControlBarHandle = parentHandle;

            // The first control constructed stores its isSingle argument in Utils and marks it as
            // set. Every later control ignores its own argument and adopts the stored value, so
            // all instances agree on the layout mode.
            if (!Utils.singleChanged)
            {
                Utils.isSingle = isSingle;
                Utils.singleChanged = true;
                single = isSingle;
            }
            else
            {
                single = Utils.isSingle;
            }
            // In single mode the work planes tab button starts hidden; ShowWorkPlanesButton and
            // HideWorkPlanesButton change it later.
            if (single)
            {
                HideWorkPlanesButton();
            }
            // The folder name is a localized prompt, with "New folder" used when no translation is
            // found.
            defaultLevelHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            defaultFolderName = Utils.ReadPrompt(Strings.StringNewFolder, "New folder");

            // The context menu is rebuilt every time it opens, so its Join or Separate header
            // follows the current value of single. The menu built here covers the time before the
            // first opening.
            this.ContextMenuOpening += new ContextMenuEventHandler(StructuresControl_ContextMenuOpening);
            ContextMenu cm = CreateContextMenu();
            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;

            // The database queries below run inside a BeginSafeCode/EndSafeCode pair, the same
            // wrapper used around every inquirer call in this control.
            LocalTransactionManager.BeginSafeCode();
            // Without a database connection every panel is treated as checked out, so all creation
            // buttons can be enabled. The lock buttons are hidden because there is nothing to
            // check out.
            if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
            {
                structuresPanelIsCheckedOut = true;
                modelViewsPanelIsCheckedOut = true;
                levelsPanelIsCheckedOut = true;
                groupsPanelIsCheckedOut = true;
                queriesPanelIsCheckedOut = true;
                btnStructuresCheckInOut.Visibility = Visibility.Hidden;
                btnModelViewsCheckInOut.Visibility = Visibility.Hidden;
                btnLevelsCheckInOut.Visibility = Visibility.Hidden;
                btnGroupsLockedUnlocked.Visibility = Visibility.Hidden;
                btnQueriesLockedUnlocked.Visibility = Visibility.Hidden;
            }
            else
            {
                // The structures panel is queried with an empty structure name, because it is not
                // tied to one structure. The other four panels are queried for the active
                // structure.
                structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(),
                                                                                       TreeViewItemType.kModelView);
                levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(),
                                                                                    TreeViewItemType.kLevel);
                groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(),
                                                                                    TreeViewItemType.kGroups);
                queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(),
                                                                                     TreeViewItemType.kQuery);
            }
            LocalTransactionManager.EndSafeCode();

            // Must run before CreateStructuresTree, because it sets defaultStructureName, which is
            // needed if no structure exists yet and one has to be created.
            InitializeGUI();

            // Every tree gets a back reference to this control, presumably so that tree items can
            // call its public methods.
            treeViewStructure.StructuresControlParent = this;
            treeViewLevel.StructuresControlParent = this;
            treeViewGroups.StructuresControlParent = this;
            treeViewQueries.StructuresControlParent = this;
            treeViewModel.StructuresControlParent = this;

            // Built first: the model view, level, group and query trees below are loaded for
            // treeViewStructure.ActiveItemName, which this call sets.
            CreateStructuresTree();

            CreateModelViewsTree();
            CreateLevelsTree();
            CreateGroupsTree();
            CreateQueriesTree();
            // Must come before EnableDisableControls. That method skips an expander's menu while
            // it is still null, so the menu items would otherwise keep their default enabled
            // state.
            CreateContextMenusForExpanders();

            EnableDisableControls();

            //Expand according to tree content
            if (treeViewLevel.Items.Count > 0 || treeViewModel.Items.Count > 0)
            {
                // The model expander holds both the level and the model view trees, so content in
                // either one opens it.
                expanderModel.IsExpanded = true;
            }

            if (treeViewQueries.Items.Count > 0)
            {
                expanderQueries.IsExpanded = true;
            }

            if (treeViewGroups.Items.Count > 0)
            {
                expanderGroups.IsExpanded = true;
            }
        }

        /// <summary>
        /// Each read re-queries the database with an empty structure name and overwrites the cached
        /// field. The setter changes only the cache, and the next read replaces it again.
        /// </summary>
        public bool IsStructuresPanelCheckOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                LocalTransactionManager.EndSafeCode();
                return structuresPanelIsCheckedOut;
            }

            set
            {
                structuresPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Each read re-queries the levels panel state for the active structure and updates
        /// levelsPanelIsCheckedOut. The setter changes only the cached field.
        /// </summary>
        public bool IsLevelsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kLevel);
                LocalTransactionManager.EndSafeCode();
                return levelsPanelIsCheckedOut;
            }

            set
            {
                levelsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Each read re-queries the groups panel state for the active structure. The value written
        /// by the setter lasts only until the next read.
        /// </summary>
        public bool IsGroupsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kGroups);
                LocalTransactionManager.EndSafeCode();
                return groupsPanelIsCheckedOut;
            }

            set
            {
                groupsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Each read re-queries the model views panel state for the active structure and caches it
        /// in modelViewsPanelIsCheckedOut.
        /// </summary>
        public bool IsModelViewsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kModelView);
                LocalTransactionManager.EndSafeCode();
                return modelViewsPanelIsCheckedOut;
            }

            set
            {
                modelViewsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Each read re-queries the queries panel state for the active structure. The setter only
        /// changes the field.
        /// </summary>
        public bool IsQueriesPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kQuery);
                LocalTransactionManager.EndSafeCode();
                return queriesPanelIsCheckedOut;
            }

            set
            {
                queriesPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Loads localized tooltips and captions. Utils.ReadPrompt gets a string id and the English
        /// text to use when no translation is found. It also sets the static defaultStructureName,
        /// which is shared by all instances.
        /// </summary>
        private void InitializeGUI()
        {
            btnStructure.ToolTip                = Utils.ReadPrompt(Strings.StringStructure,            "Structure");
            btnAddStructure.ToolTip             = Utils.ReadPrompt(Strings.StringAddStructure,         "Add structure");
            btnRemoveStructure.ToolTip          = Utils.ReadPrompt(Strings.StringRemoveStructure,      "Remove structure");
            btnCreateLevel.ToolTip              = Utils.ReadPrompt(Strings.StringCreateLevel,          "Create level");
            btnShowAll.ToolTip                  = Utils.ReadPrompt(Strings.StringShowAll,              "Show all elements");
            btnCreateNewQuery.ToolTip           = Utils.ReadPrompt(Strings.StringCreateNewQuery,       "Create new query");
            btnCreateNewGroup.ToolTip           = Utils.ReadPrompt(Strings.StringCreateNewGroup,       "Create new group");
            btnCreateNewModelView.ToolTip       = Utils.ReadPrompt(Strings.StringCreateNewModelView,   "Create new model view");
            // The same prompt as the Structure tooltip. It is later used as the prefix "Structure
            // " in generated names such as "Structure 2".
            defaultStructureName                = Utils.ReadPrompt(Strings.StringStructure,            "Structure");

            tbExpanderModelViews.Text           = Utils.ReadPrompt(Strings.StringModelViews,           "Model views");
            tbExpanderQueries.Text              = Utils.ReadPrompt(Strings.StringQueries,              "Queries");
            tbExpanderGroups.Text               = Utils.ReadPrompt(Strings.StringGroups,               "Groups");

            buttonStructuresText.Text           = Utils.ReadPrompt(Strings.StringStructures,           "Structures");
            buttonWorkPlanesText.Text           = Utils.ReadPrompt(Strings.StringWorkPlanes,           "Work Planes");
        }

        /// <summary>
        /// Shows the lock button of a group, level, model view or query panel only while the
        /// drawing is connected to a database. Other tree types, including structures, leave the
        /// buttons alone.
        /// </summary>
        public void UpdateLock(TreeViewType tvt)
        {
            switch (tvt)
            {
                case TreeViewType.kGroup:
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                    {
                        btnGroupsLockedUnlocked.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        btnGroupsLockedUnlocked.Visibility = Visibility.Visible;
                    }
                    break;
                case TreeViewType.kLevel:
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                    {
                        btnLevelsCheckInOut.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        btnLevelsCheckInOut.Visibility = Visibility.Visible;
                    }
                    break;
                case TreeViewType.kModelView:
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                    {
                        btnModelViewsCheckInOut.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        btnModelViewsCheckInOut.Visibility = Visibility.Visible;
                    }
                    break;
                case TreeViewType.kQuery:
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                    {
                        btnQueriesLockedUnlocked.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        btnQueriesLockedUnlocked.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    //ignore
                    break;
            }
        }

        /// <summary>
        /// Recomputes the style and enabled state of every button and expander menu from the panel
        /// check-out state and the number of items in each tree. Almost every action in this
        /// control calls it at the end. The panel getters at the top refresh the cached fields that
        /// the later branches read.
        /// </summary>
        public void EnableDisableControls()
        {
            // The getters below open and close their own wrappers inside this outer one.
            LocalTransactionManager.BeginSafeCode();
            // Reading the property re-queries the database and refreshes
            // structuresPanelIsCheckedOut, which the add and remove logic further down reads.
            if (IsStructuresPanelCheckOut)
            {
                StructuresLockButtonSetUnlockedStyle();
            }
            else
            {
                StructuresLockButtonSetLockedStyle();
            }

            if (IsLevelsPanelCheckedOut)
            {
                LevelsLockButtonSetUnlockedStyle();
            }
            else
            {
                LevelsLockButtonSetLockedStyle();
            }

            // The model views lock button is styled directly; it uses the same style keys as the
            // other lock helpers.
            if (IsModelViewsPanelCheckedOut)
            {
                Utils.SetStyle(btnModelViewsCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
            }
            else
            {
                Utils.SetStyle(btnModelViewsCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
            }

            if (IsGroupsPanelCheckedOut)
            {
                GroupsLockButtonSetUnlockedStyle();
            }
            else
            {
                GroupsLockButtonSetLockedStyle();
            }

            if (IsQueriesPanelCheckedOut)
            {
                QueriesLockButtonSetUnlockedStyle();
            }
            else
            {
                QueriesLockButtonSetLockedStyle();
            }

            // Structures can be added only while the structures panel is checked out. Removing
            // also needs more than one structure, so at least one always remains. With two
            // structures the button is active; with one it is disabled and drawn with the inactive
            // style.
            if (structuresPanelIsCheckedOut)
            {
                btnAddStructure.IsEnabled = true;
                btnRemoveStructure.IsEnabled = (treeViewStructure.Items.Count > 1);
                Utils.SetStyle(btnAddStructure, "AddStructureBtnStyle", this);
                if (btnRemoveStructure.IsEnabled)
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                }
                else
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                }
            }
            else
            {
                btnAddStructure.IsEnabled = false;
                btnRemoveStructure.IsEnabled = false;
                Utils.SetStyle(btnAddStructure, "AddStructureBtnStyleInactive", this);
                Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
            }

            // Both Create level and Create model view depend on the levels panel being checked out
            // and on at least one structure existing. The model views panel state is not checked
            // here.
            if (levelsPanelIsCheckedOut && treeViewStructure.Items.Count > 0)
            {
                btnCreateLevel.IsEnabled = true;
                btnCreateNewModelView.IsEnabled = true;
                CreateLevelAboveBtnSetActiveStyle();
                newModelViewBtnSetActiveStyle();

                // The menu items follow the button state. The last item is then handled on its
                // own, because CreateContextMenusForExpanders puts the Check out entry last.
                if (expanderModel.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderModel.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = true;
                    }

                    // While the panel is already checked out, Check out is disabled and the other
                    // entries are enabled.
                    MenuItem mic = expanderModel.ContextMenu.Items.GetItemAt(expanderModel.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = false;
                }
            }
            else
            {
                btnCreateLevel.IsEnabled = false;
                btnCreateNewModelView.IsEnabled = false;
                CreateLevelAboveBtnSetInactiveStyle();
                newModelViewBtnSetInactiveStyle();

                if (expanderModel.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderModel.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = false;
                    }

                    // While the panel is locked, every entry is disabled except Check out. Check
                    // out is enabled whenever at least one structure exists.
                    MenuItem mic = expanderModel.ContextMenu.Items.GetItemAt(expanderModel.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = (treeViewStructure.Items.Count > 0);
                }
            }

            // Groups follow the same pattern as levels, gated by the groups panel. The expander
            // menu's last entry is again Check out.
            if (groupsPanelIsCheckedOut && treeViewStructure.Items.Count > 0)
            {
                btnCreateNewGroup.IsEnabled = true;
                newGroupBtnSetActiveStyle();

                if (expanderGroups.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderGroups.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = true;
                    }

                    MenuItem mic = expanderGroups.ContextMenu.Items.GetItemAt(expanderGroups.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = false;
                }
            }
            else
            {
                btnCreateNewGroup.IsEnabled = false;
                newGroupBtnSetInactiveStyle();

                if (expanderGroups.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderGroups.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = false;
                    }

                    MenuItem mic = expanderGroups.ContextMenu.Items.GetItemAt(expanderGroups.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = (treeViewStructure.Items.Count > 0);
                }
            }

            // Queries follow the same pattern, gated by the queries panel. Check out is the last
            // entry of the queries expander menu.
            if (queriesPanelIsCheckedOut && treeViewStructure.Items.Count > 0)
            {
                btnCreateNewQuery.IsEnabled = true;
                NewQueryBtnSetActiveStyle();

                if (expanderQueries.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderQueries.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = true;
                    }

                    MenuItem mic = expanderQueries.ContextMenu.Items.GetItemAt(expanderQueries.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = false;
                }
            }
            else
            {
                btnCreateNewQuery.IsEnabled = false;
                NewQueryBtnSetInactiveStyle();

                if (expanderQueries.ContextMenu != null)
                {
                    foreach (MenuItem tmpmi in expanderQueries.ContextMenu.Items)
                    {
                        tmpmi.IsEnabled = false;
                    }

                    MenuItem mic = expanderQueries.ContextMenu.Items.GetItemAt(expanderQueries.ContextMenu.Items.Count - 1) as MenuItem;
                    mic.IsEnabled = (treeViewStructure.Items.Count > 0);
                }
            }

            //only for model:
            if (AcadUtilities.isActiveLayoutModel())
            {
                // Show all is visible and usable only while the model layout is active. In a paper
                // layout it is hidden, not just disabled.
                btnShowAll.IsEnabled = true;
                btnShowAll.Visibility = Visibility.Visible;
            }
            else
            {
                btnShowAll.IsEnabled = false;
                btnShowAll.Visibility = Visibility.Hidden;
            }

            // When both model trees are empty the expander is closed. Otherwise, only the grid of
            // an empty tree is collapsed; for example, levels present but no model views hides
            // gridModelViews and shows gridLevelViews.
            if (treeViewLevel.Items.Count == 0 && treeViewModel.Items.Count == 0)
            {
                expanderModel.IsExpanded = false;
            }
            else
            {
                gridLevelViews.Visibility = treeViewLevel.Items.Count    == 0 ? Visibility.Collapsed : Visibility.Visible;
                gridModelViews.Visibility = treeViewModel.Items.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }

            if (treeViewQueries.Items.Count == 0)
            {
                expanderQueries.IsExpanded = false;
            }

            if (treeViewGroups.Items.Count == 0)
            {
                expanderGroups.IsExpanded = false;
            }
            LocalTransactionManager.EndSafeCode();
        }

        #region Public Methods

        /// <summary>
        /// Creates a structure named by GetNextAvailableStructureName, rebuilds the structure tree
        /// and selects the structure the database reports as active. It then updates the buttons
        /// and the work planes control.
        /// </summary>
        public void AddStructure()
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                ProjectExplorerCommands.CreateStructure(GetNextAvailableStructureName());

                CreateStructuresTree();
                // The tree highlights whichever structure the database now reports as active. This
                // may or may not be the one just created.
                treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
                // The remove button is refreshed here as well, because one more structure can make
                // it usable: going from one structure to two enables it.
                btnRemoveStructure.IsEnabled = (treeViewStructure.Items.Count > 1);
                if (btnRemoveStructure.IsEnabled)
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                }
                else
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                }
                EnableDisableControls();

                // The work planes control is refreshed only when Utils holds one.
                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();
                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes the named structure after a Yes/No confirmation; answering No returns without
        /// changing anything. After deleting, it rebuilds the structure tree, re-selects the active
        /// structure and updates the remove button and the other controls.
        /// </summary>
        public void RemoveStructure(string structureName)
        {
            try
            {
                string caption = Utils.ReadPrompt(Strings.StringDeleteStructureTitle, "Erase structure");
                string text = Utils.ReadPrompt(Strings.StringDeleteStructureConfirmation, "Delete the selected structure?");
                if (MessageBoxResult.Yes == MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    LocalTransactionManager.BeginSafeCodeUndo();

                    #region Commands
                    ProjectExplorerCommands.DeleteStructure(structureName);

                    CreateStructuresTree();
                    // ActivateItem is skipped when the deletion left the tree empty.
                    if (treeViewStructure.Items.Count > 0)
                    {
                        treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
                    }

                    // With one structure left the remove button goes inactive, so the last
                    // structure cannot be removed from this button.
                    btnRemoveStructure.IsEnabled = (treeViewStructure.Items.Count > 1);
                    if (btnRemoveStructure.IsEnabled)
                    {
                        Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                    }
                    else
                    {
                        Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                    }
                    EnableDisableControls();

                    if (Utils.CurrentWorkPlanesControl != null)
                        Utils.CurrentWorkPlanesControl.Update();
                    LocalTransactionManager.EndSafeCode();
                    #endregion
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Loads the structure list into treeViewStructure and keeps it in step with the database's
        /// active structure. If the drawing has no structures, one is created first, so the tree is
        /// never left empty by this method.
        /// </summary>
        public void CreateStructuresTree()
        {
            LocalTransactionManager.BeginSafeCode();

            #region Commands

            treeViewStructure.TVType                = TreeViewType.kStructure;
            List<BuildingStructureObject> structures = ProjectExplorerInquirer.GetStructures();
            // Empty drawing: a structure named by GetNextAvailableStructureName (for example
            // "Structure 1") is created and the list is read again. With a single structure the
            // remove button is set inactive.
            if (structures.Count == 0)
            {
                ProjectExplorerCommands.CreateStructure(GetNextAvailableStructureName());
                structures = ProjectExplorerInquirer.GetStructures();
                btnRemoveStructure.IsEnabled = (structures.Count > 1);
                if (btnRemoveStructure.IsEnabled)
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                }
                else
                {
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                }
            }
            // SynchronizeWPFTreeWithAS makes the tree items match the structure list.
            Utils.SynchronizeWPFTreeWithAS(treeViewStructure, structures);
            if (structures.Count > 0)
            {
                // When no structure is active yet, the first one in the list becomes active. Its
                // name is read through its Parent.
                if (string.IsNullOrEmpty(ProjectExplorerInquirer.GetActiveStructureName()))
                {
                    ProjectExplorerCommands.ActivateStructure(structures[0].Parent.GetStructureName(structures[0]));
                }
                // The tree's active item is changed only when it differs from the database's
                // active structure, so unchanged trees are not reactivated.
                if (ProjectExplorerInquirer.GetActiveStructureName() != treeViewStructure.ActiveItemName)
                {
                    treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
                }
            }
            LocalTransactionManager.EndSafeCode();
            #endregion
        }

        /// <summary>
        /// Loads the model view tree root of the structure selected in treeViewStructure and
        /// synchronizes treeViewModel with it. It depends on the structure tree already having an
        /// active item.
        /// </summary>
        private void CreateModelViewsTree()
        {
            LocalTransactionManager.BeginSafeCode();
            #region Commands

            treeViewModel.TVType                = TreeViewType.kModelView;
            var modelViewTree                   = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kModelView);
            Utils.SynchronizeWPFTreeWithAS(treeViewModel, modelViewTree);

            #endregion
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Loads the level tree of the active structure item into treeViewLevel. The level
        /// creation, copy and properties methods call it again after they change levels.
        /// </summary>
        public void CreateLevelsTree()
        {
            LocalTransactionManager.BeginSafeCode();

            #region Commands

            treeViewLevel.TVType                = TreeViewType.kLevel;
            var levelTree                       = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kLevel);
            Utils.SynchronizeWPFTreeWithAS(treeViewLevel, levelTree);

            #endregion
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Loads the group tree of the active structure item into treeViewGroups.
        /// </summary>
        private void CreateGroupsTree()
        {
            LocalTransactionManager.BeginSafeCode();

            #region Commands

            treeViewGroups.TVType               = TreeViewType.kGroup;
            var groupsTree                      = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kGroup);
            Utils.SynchronizeWPFTreeWithAS(treeViewGroups, groupsTree);

            #endregion
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Loads the query tree of the active structure item into treeViewQueries.
        /// </summary>
        private void CreateQueriesTree()
        {
            LocalTransactionManager.BeginSafeCode();

            #region Commands

            treeViewQueries.TVType              = TreeViewType.kQuery;
            var queriesTree                     = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kQuery);
            Utils.SynchronizeWPFTreeWithAS(treeViewQueries, queriesTree);

            #endregion
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Returns defaultStructureName plus a space plus the smallest positive number not yet used
        /// in such a name. Example with prefix "Structure ": existing "Structure 1", "Structure 3"
        /// and "Structure 03" give the indices 1 and 3, so the result is "Structure 2". If an
        /// exception occurs, the number reached so far is used.
        /// </summary>
        public static string GetNextAvailableStructureName()
        {
            string name = defaultStructureName + " ";
            int nextIndex = 1;
            try
            {
                LocalTransactionManager.BeginSafeCode();
                List<BuildingStructureObject> structures = ProjectExplorerInquirer.GetStructures();
                List<int> indices = new List<int>();
                foreach (var s in structures)
                {
                    // Structures that are null, have no Parent or do not start with the prefix are
                    // ignored. Names that start with the prefix are cut after it.
                    if (s != null && s.Parent != null && s.Parent.GetStructureName(s).StartsWith(name))
                    {
                        string substr = s.Parent.GetStructureName(s).Substring(name.Length);
                        int index = 0;
                        // The number must round-trip exactly. "03" parses to 3 but prints back as
                        // "3", so it is ignored. "x" and "" fail to parse, so they are ignored
                        // too.
                        if (Int32.TryParse(substr, out index) && index.ToString() == substr)
                        {
                            indices.Add(index);
                        }
                    }
                }
                bool foundAvailable = false;
                // The scan starts at 1 and goes up until a number is missing. For indices [1, 2,
                // 4] it stops at 3; for an empty list it returns 1.
                indices.Sort();
                while (!foundAvailable)
                {
                    if (indices.Contains(nextIndex))
                    {
                        nextIndex++;
                    }
                    else
                    {
                        foundAvailable = true;
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
            return name + nextIndex.ToString();
        }

        /// <summary>
        /// Makes the named structure the active one in both the tree and the database, then reloads
        /// the four structure-specific trees and the buttons. In the tree, the Active and On
        /// statuses are cleared from every item and set only on the chosen item.
        /// </summary>
        public void ActivateStructure(string structureName)
        {
            // Remove active status from all items on the tree
            foreach (WPFTreeViewItem item in treeViewStructure.Items)
            {
                item.RemoveStatus(TreeViewItemStatus.kActive);
                item.RemoveStatus(TreeViewItemStatus.kOn);
            }

            // Make the selected tree item active
            WPFTreeViewItem node = treeViewStructure.FindItem(structureName);
            node.AddStatus(TreeViewItemStatus.kActive);
            node.AddStatus(TreeViewItemStatus.kOn);
            treeViewStructure.ActiveItem = node;

            LocalTransactionManager.BeginSafeCode();
            // The command runs only when the tree and the database disagree, so reselecting the
            // active structure does not issue an activation.
            if (treeViewStructure.ActiveItemName != ProjectExplorerInquirer.GetActiveStructureName())
            {
                ProjectExplorerCommands.ActivateStructure(treeViewStructure.ActiveItemName);
            }
            LocalTransactionManager.EndSafeCode();

            // The four trees are rebuilt because their roots belong to the newly active structure.
            CreateModelViewsTree();
            CreateLevelsTree();
            CreateQueriesTree();
            CreateGroupsTree();

            EnableDisableControls();

            if (Utils.CurrentWorkPlanesControl != null)
                        Utils.CurrentWorkPlanesControl.Update();
        }

        /// <summary>
        /// Asks the database to check out the structures panel, if it is not already checked out,
        /// and re-reads the real state afterwards. If the panel is still not checked out, a warning
        /// is shown. The controls are refreshed in either case.
        /// </summary>
        private void CheckOutStructuresPanel()
        {
            try
            {
                if (!structuresPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands
                    ProjectExplorerCommands.CheckOutPanel("", TreeViewType.kStructure);
                    // The flag is set from a fresh query, not from the command, so a refused
                    // check-out leaves it false and leads to the warning below.
                    structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }

                if (!structuresPanelIsCheckedOut)
                {
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out the levels panel of the active structure if needed. It re-reads the state,
        /// warns when it is still locked and then restyles the controls.
        /// </summary>
        private void CheckOutLevelsPanel()
        {
            try
            {
                if (!levelsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                    levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kLevel);
                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }

                if (!levelsPanelIsCheckedOut)
                {
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out the model views panel of the active structure if needed. It re-reads the
        /// state, warns if the check-out did not happen and updates the controls.
        /// </summary>
        private void CheckOutModelViewsPanel()
        {
            try
            {
                if (!modelViewsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kModelView);
                    modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kModelView);
                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }

                if (!modelViewsPanelIsCheckedOut)
                {
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out the groups panel of the active structure if needed. The command takes
        /// TreeViewType.kGroup, while the state query uses TreeViewItemType.kGroups.
        /// </summary>
        private void CheckOutGroupsPanel()
        {
            try
            {
                if (!groupsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup);
                    groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kGroups);
                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }

                if (!groupsPanelIsCheckedOut)
                {
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out the queries panel of the active structure if needed, then warns and restyles
        /// as the other panel check-out methods do.
        /// </summary>
        private void CheckOutQueriesPanel()
        {
            try
            {
                if (!queriesPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kQuery);
                    queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kQuery);
                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }

                if (!queriesPanelIsCheckedOut)
                {
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Opens FormLevelCreation with the given reference level and the next free level index.
        /// Depending on the choice made in the form, it creates the level above or below the
        /// reference. On success it places the node in the level tree, activates the new level,
        /// updates visibility and trees, and mirrors the placement in the work-plane tree.
        /// </summary>
        public void CreateLevel(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                // The index is used for the form's default name and is stored as the last used
                // index once the level exists.
                int nextIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);

                // The last argument is true here and false in CreateLevelBelow; it is the only
                // difference between the two form setups.
                FormLevelCreation formLevelCreation = new FormLevelCreation(referenceLevelName, nextIndex, treeViewStructure.ActiveItemName, true);
                Utils.SetWindowOwner(this, formLevelCreation);
                // A false dialog result (Cancel) skips everything, and the wrapper is still closed
                // below.
                if ((bool)(formLevelCreation.ShowDialog()))
                {
                    if (formLevelCreation.IsCreateAbove())
                    {
                        LevelObject newLevel = ProjectExplorerCommands.CreateLevelAbove(treeViewStructure.ActiveItemName, formLevelCreation.LevelName, formLevelCreation.LevelHeight, formLevelCreation.ReferenceLevel, formLevelCreation.LevelAltitude);
                        // When the command returns null, the tree, index and visibility steps are
                        // skipped, and the dialog result has no further effect.
                        if (newLevel != null)
                        {
                            // Places the new level's node relative to the reference level in the
                            // level tree. The last argument is false in the above branch and true
                            // in the below branch.
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, false);

                            CreateLevelsTree();
                            // Records the index used by this creation as the structure's last
                            // level index.
                            ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, nextIndex);
                            // Activates the new level without turning other levels off; passing
                            // false keeps their On state.
                            ActivateLevel(formLevelCreation.LevelName, false);

                            BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);

                            treeViewModel.Refresh();

                            EnableDisableControls();

                            if (Utils.CurrentWorkPlanesControl != null)
                            {
                                // The same placement is repeated in the work-plane tree, but only
                                // when a work planes control exists.
                                ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, false);
                                Utils.CurrentWorkPlanesControl.Update();
                            }

                            // The model expander is opened so the new level is visible in the
                            // panel.
                            expanderModel.IsExpanded = true;
                        }
                    }
                    else
                    {
                        // Below creation passes altitude before reference level, while
                        // CreateLevelAbove takes reference level before altitude. The form
                        // properties go to the matching parameters.
                        LevelObject newLevel = ProjectExplorerCommands.CreateLevelBelow(treeViewStructure.ActiveItemName, formLevelCreation.LevelName, formLevelCreation.LevelHeight, formLevelCreation.LevelAltitude, formLevelCreation.ReferenceLevel);
                        if (newLevel != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, true);

                            CreateLevelsTree();
                            ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, nextIndex);
                            ActivateLevel(formLevelCreation.LevelName, false);

                            BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);

                            treeViewModel.Refresh();

                            EnableDisableControls();

                            if (Utils.CurrentWorkPlanesControl != null)
                            {
                                ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, true);
                                Utils.CurrentWorkPlanesControl.Update();
                            }

                            expanderModel.IsExpanded = true;
                        }
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Same flow as the below branch of CreateLevel, but the form is opened with false as its
        /// last argument. It creates the level below the reference and mirrors its placement in the
        /// work-plane tree.
        /// </summary>
        public void CreateLevelBelow(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                int nextIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);

                FormLevelCreation formLevelCreation = new FormLevelCreation(referenceLevelName, nextIndex, treeViewStructure.ActiveItemName, false);
                Utils.SetWindowOwner(this, formLevelCreation);
                if ((bool)(formLevelCreation.ShowDialog()))
                {
                    LevelObject newLevel = ProjectExplorerCommands.CreateLevelBelow(treeViewStructure.ActiveItemName, formLevelCreation.LevelName, formLevelCreation.LevelHeight, formLevelCreation.LevelAltitude, formLevelCreation.ReferenceLevel);
                    if (newLevel != null)
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, true);

                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, nextIndex);
                        ActivateLevel(formLevelCreation.LevelName, false);

                        BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);

                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, formLevelCreation.LevelName, formLevelCreation.ReferenceLevel, true);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Copies the reference level to a new level named "Level" plus the next index (for example
        /// "Level 7") and places it above the reference. The target altitude is the reference's
        /// absolute height plus its height. Example: height 2.8 and absolute height 6.0 give 8.8.
        /// </summary>
        public void CopyLevelAbove(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                // A reference level that cannot be found makes the method do nothing beyond
                // opening and closing the wrapper.
                LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, referenceLevelName);
                if (level != null)
                {
                    int nextIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                    // The prefix is localized, so with a translated prompt the name changes; the
                    // index is the one GetNextLevelIndex returns.
                    string newLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level") + " " + nextIndex.ToString();
                    double refLevelHeight = defaultLevelHeight;

                    double levelAltitude = defaultLevelHeight;
                    // The second calculation runs only when the first returns non-zero. If the
                    // first returns zero, the altitude stays at defaultLevelHeight. The sum is
                    // added only when both calls return non-zero.
                    if (level.CalculateMainPlaneHeight(ref refLevelHeight) != 0 && level.CalculateMainPlaneAbsoluteHeight(ref levelAltitude) != 0)
                    {
                        levelAltitude += refLevelHeight;
                    }

                    // A null result from the copy skips the tree, index and visibility updates.
                    if (ProjectExplorerCommands.CopyLevelAbove(level, newLevelName, levelAltitude) != null)
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, newLevelName, referenceLevelName, false);

                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, nextIndex);
                        ActivateLevel(newLevelName, false);

                        BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);

                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, newLevelName, referenceLevelName, false);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Copies the reference level to a new level placed below it. The target altitude is the
        /// reference's absolute height minus its height. Example: absolute 6.0 minus height 2.8
        /// gives 3.2.
        /// </summary>
        public void CopyLevelBelow(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, referenceLevelName);
                if (level != null)
                {
                    int nextIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                    string newLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level") + " " + nextIndex.ToString();
                    double refLevelHeight = defaultLevelHeight;

                    double levelAltitude = defaultLevelHeight;
                    // If the height calculation returns zero, defaultLevelHeight is used for the
                    // subtraction. For example, a default of 3.0 and an absolute height of 6.0
                    // give 3.0.
                    if (level.CalculateMainPlaneHeight(ref refLevelHeight) == 0)
                        refLevelHeight = defaultLevelHeight;
                    // If the absolute height cannot be calculated, no subtraction happens, and the
                    // altitude is whatever value the call left in levelAltitude.
                    if (level.CalculateMainPlaneAbsoluteHeight(ref levelAltitude) != 0)
                    {
                        levelAltitude -= refLevelHeight;
                    }

                    if (ProjectExplorerCommands.CopyLevelBelow(level, newLevelName, levelAltitude) != null)
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, newLevelName, referenceLevelName, true);

                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, nextIndex);
                        ActivateLevel(newLevelName, false);

                        BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);

                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, newLevelName, referenceLevelName, true);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Runs the model view creation command, then refreshes the model tree after the wrapper is
        /// closed. Enabling buttons and opening the expander are left to the caller, for example
        /// BtnCreateNewModelView_Click.
        /// </summary>
        public void CreateModelView()
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                ProjectExplorerCommands.CreateModelView();

                #endregion
                LocalTransactionManager.EndSafeCode();

                treeViewModel.Refresh();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes a level, or a level folder with its contents, from the active structure. Folders
        /// are handled depth-first: subfolders recurse by name, plain levels are deleted, then the
        /// folder node is removed from both the level and work-plane trees. A name not found in
        /// treeViewLevel does nothing except refresh the controls.
        /// </summary>
        public void RemoveTreeLevelItem(string itemName)
        {
            try
            {
                WPFTreeViewItem node = treeViewLevel.FindItem(itemName);
                if (node != null)
                {
                    LocalTransactionManager.BeginSafeCode();

                    #region Commands

                    // Folder deletion uses sendToTask = false for every level inside, whatever is
                    // stored in Tag.
                    if (node.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        for (int i = 0; i < node.Items.Count; i++)
                        {
                            WPFTreeViewItem tvi = node.Items[i] as WPFTreeViewItem;
                            if (tvi != null)
                            {
                                if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    // The recursion looks the subfolder up again by name and opens
                                    // its own nested wrapper.
                                    RemoveTreeLevelItem(tvi.TVIName);
                                }
                                else
                                {
                                    ProjectExplorerCommands.DeleteLevel(ProjectExplorerInquirer.GetActiveStructureName(), tvi.TVIName, false);
                                }
                            }
                        }
                        // The folder node is removed from both trees, because level folders are
                        // mirrored in the work-plane tree.
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kLevel, itemName);
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, itemName);

                    }
                    else
                    {
                        LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, itemName);
                        if (level != null)
                        {
                            // The caller must put a MessageBoxResult in this control's Tag before
                            // deleting a single level. Yes sets sendToTask; any other value clears
                            // it.
                            bool sendToTask = ((MessageBoxResult) this.Tag == MessageBoxResult.Yes);
                            ProjectExplorerCommands.DeleteLevel(ProjectExplorerInquirer.GetActiveStructureName(), itemName, sendToTask);
                        }
                    }
                    // The model tree is refreshed, not the level tree, because that expander's
                    // display shows the level tree items.
                    treeViewModel.Refresh();
                    EnableDisableControls();

                    if (Utils.CurrentWorkPlanesControl != null)
                        Utils.CurrentWorkPlanesControl.Update();

                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes a model view, or a folder of model views, from the active structure. Folders
        /// recurse into subfolders, delete each model view object from the database through
        /// FilerObject.delFromDb, and then remove the folder node. Names not found in treeViewModel
        /// change nothing.
        /// </summary>
        public void RemoveModelViewItem(string itemName)
        {
            try
            {
                WPFTreeViewItem node = treeViewModel.FindItem(itemName);
                if (node != null)
                {
                    LocalTransactionManager.BeginSafeCode();

                    #region Commands

                    if (node.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        for (int i = 0; i < node.Items.Count; i++)
                        {
                            WPFTreeViewItem tvi = node.Items[i] as WPFTreeViewItem;
                            if (tvi != null)
                            {
                                if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveModelViewItem(tvi.TVIName);
                                }
                                else
                                {
                                    // The model view is looked up by name in the active structure.
                                    // A name without a matching object is skipped silently.
                                    ModelViewObject mvo = ProjectExplorerInquirer.GetModelViewObject(ProjectExplorerInquirer.GetActiveStructureName(), tvi.TVIName);
                                    if (mvo != null)
                                    {
                                        (mvo as FilerObject).delFromDb();
                                    }
                                }
                            }
                        }
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kModelView, itemName);
                    }
                    else
                    {
                        ModelViewObject mvo = ProjectExplorerInquirer.GetModelViewObject(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (mvo != null)
                        {
                            (mvo as FilerObject).delFromDb();
                        }
                    }

                    treeViewModel.Refresh();
                    EnableDisableControls();

                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }
                EnableDisableControls();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Makes levelName the active level in the database and, on success, marks its tree node
        /// Active and On. The Active status is first cleared from every level. When
        /// turnOtherLevelsOff is true, the other levels also lose On and are switched off in the
        /// database.
        /// </summary>
        public void ActivateLevel(string levelName, bool turnOtherLevelsOff)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                #region Commands

                // Collects the level items of the tree; the argument false is passed as it stands
                // to GetAllItems.
                List<WPFTreeViewItem> levels = treeViewLevel.GetAllItems(false);

                // Remove Active status from all items on the LEVELS tree
                foreach (WPFTreeViewItem item in levels)
                {
                    item.RemoveStatus(TreeViewItemStatus.kActive);
                    if (turnOtherLevelsOff)
                    {
                        item.RemoveStatus(TreeViewItemStatus.kOn);
                        ProjectExplorerCommands.TurnItemOnOff(item.TVIName, false, TreeViewType.kLevel);
                    }
                }

                WPFTreeViewItem node = treeViewLevel.FindItem(levelName);
                // The node is marked and switched on only if the database accepted the activation.
                // A refused activation leaves no level marked Active.
                if (ProjectExplorerCommands.ActivateLevel(treeViewStructure.ActiveItemName, levelName))
                {
                    node.AddStatus(TreeViewItemStatus.kActive);
                    node.AddStatus(TreeViewItemStatus.kOn);
                    treeViewLevel.ActiveItem = node;

                    ProjectExplorerCommands.TurnItemOnOff(levelName, true, TreeViewType.kLevel);
                }

                EnableDisableControls();

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Passes the show or hide request for a model view's box to the command layer inside an
        /// undo-variant wrapper.
        /// </summary>
        public void TurnModelViewBoxVisibilityOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands
                ProjectExplorerCommands.TurnModelViewBoxVisibilityOnOff(itemName, turnOn, type);
                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes a group or a folder of groups from the active structure. Each group is switched
        /// off before it is deleted from the database, and the drawing's visibility is recomputed
        /// when a deleted group was visible.
        /// </summary>
        public void RemoveGroupsItem(string itemName)
        {
            try
            {
                WPFTreeViewItem node = treeViewGroups.FindItem(itemName);
                if (node != null)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands

                    if (node.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // visibleSum adds up the Visible values of the deleted groups. A single
                        // visibility update then runs after the loop instead of one per group, and
                        // it is skipped when none of them were visible.
                        int visibleSum = 0;
                        for (int i = 0; i < node.Items.Count; i++)
                        {
                            WPFTreeViewItem tvi = node.Items[i] as WPFTreeViewItem;
                            if (tvi != null)
                            {
                                if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    // A nested folder recurses and does its own visibility update,
                                    // so its groups are not counted in this folder's sum.
                                    RemoveGroupsItem(tvi.TVIName);
                                }
                                else
                                {
                                    ObjectsGroup group = ProjectExplorerInquirer.GetObjectsGroup(ProjectExplorerInquirer.GetActiveStructureName(), tvi.TVIName);
                                    if (group != null)
                                    {
                                        visibleSum += group.Visible;
                                        // The group is switched off before it is deleted, so its
                                        // visibility is cleared while the object still exists.
                                        TurnItemOnOff(tvi.TVIName, false, TreeViewType.kGroup);
                                        (group as FilerObject).delFromDb();
                                    }
                                }
                            }
                        }

                        if (visibleSum > 0)
                        {
                            BuildingStructureFunctionalities.updateObjectsVisibility(false, 0);
                        }

                        // The folder node itself is removed after its contents.
                        ProjectExplorerCommands.RemoveTreeNode(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup, itemName);
                    }
                    else
                    {
                        ObjectsGroup group = ProjectExplorerInquirer.GetObjectsGroup(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (group != null)
                        {
                            // Visible is read before delFromDb, because the group is gone
                            // afterwards.
                            int visible = group.Visible;
                            TurnItemOnOff(itemName, false, TreeViewType.kGroup);
                            (group as FilerObject).delFromDb();
                            if (visible > 0)
                            {
                                BuildingStructureFunctionalities.updateObjectsVisibility(false, 0);
                            }
                        }
                    }

                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes a query or a folder of queries from the active structure and recomputes
        /// visibility when a deleted query was visible. Unlike groups, queries are not switched off
        /// first. Example: a folder with two queries whose Visible values are 0 and 1 sums to 1, so
        /// one update runs after the loop.
        /// </summary>
        public void RemoveQueriesItem(string itemName)
        {
            try
            {
                WPFTreeViewItem node = treeViewQueries.FindItem(itemName);
                if (node != null)
                {
                    LocalTransactionManager.BeginSafeCode();
                    #region Commands

                    if (node.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        int visibleSum = 0;
                        for (int i = 0; i < node.Items.Count; i++)
                        {
                            WPFTreeViewItem tvi = node.Items[i] as WPFTreeViewItem;
                            if (tvi != null)
                            {
                                if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveQueriesItem(tvi.TVIName);
                                }
                                else
                                {
                                    ObjectsQuery q = ProjectExplorerInquirer.GetQueriesObject(ProjectExplorerInquirer.GetActiveStructureName(), tvi.TVIName);
                                    // Adds this query's Visible value to the sum used after the
                                    // loop.
                                    visibleSum += q.Visible;
                                    (q as FilerObject).delFromDb();
                                }
                            }
                        }

                        if (visibleSum > 0)
                        {
                            BuildingStructureFunctionalities.updateObjectsVisibility(false, 0);
                        }

                        ProjectExplorerCommands.RemoveTreeNode(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kQuery, itemName);
                    }
                    else
                    {
                        ObjectsQuery q = ProjectExplorerInquirer.GetQueriesObject(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (q != null)
                        {
                            // Visible is read before the query is deleted, because the object is
                            // gone afterwards.
                            int visible = q.Visible;
                            (q as FilerObject).delFromDb();
                            if (visible > 0)
                            {
                                BuildingStructureFunctionalities.updateObjectsVisibility(false, 0);
                            }
                        }
                    }

                    #endregion
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Switches one tree item on or off through the command layer. Exceptions go to
        /// HandleSafeCode instead of Handle. RemoveGroupsItem calls it to switch a group off before
        /// deleting it.
        /// </summary>
        public void TurnItemOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands
                ProjectExplorerCommands.TurnItemOnOff(itemName, turnOn, type);
                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Adds elements to the named group of the active structure. The command layer decides
        /// which elements are added.
        /// </summary>
        public void AddElementsToGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands
                string structureName = ProjectExplorerInquirer.GetActiveStructureName();
                ProjectExplorerCommands.AddElementsToGroup(structureName, groupName);
                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Removes elements from the named group of the active structure inside an undo-variant
        /// wrapper.
        /// </summary>
        public void RemoveElementsFromGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands
                string structureName = ProjectExplorerInquirer.GetActiveStructureName();
                ProjectExplorerCommands.RemoveElementsFromGroup(structureName, groupName);
                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Creates a group in folderName with the first free name. If "Group" is taken, it tries
        /// "Group 1", then "Group 2", and so on. Example: with "Group" and "Group 1" existing, the
        /// new group is "Group 2". A non-null result opens the groups expander.
        /// </summary>
        public void CreateGroup(string folderName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                string groupName = Utils.ReadPrompt(Strings.StringGroup, "Group");
                string name = groupName;

                List<string> names = ProjectExplorerInquirer.GetAllItems(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup);
                int counter = 1;
                while (names.Contains(name))
                {
                    name = groupName + " " + counter.ToString();
                    counter++;
                }

                if (ProjectExplorerCommands.CreateGroup(name, folderName) != null)
                {
                    expanderGroups.IsExpanded = true;
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Opens the query properties for a new, unnamed query in folderName. A non-zero result
        /// opens the queries expander. The 0 and 1 go to the same positions that
        /// ShowQueriesProperties fills with nRunQuery and nResetQuery.
        /// </summary>
        public void CreateQuery(string folderName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                if (ProjectExplorerCommands.ShowQueryProperties("", folderName, 0, 1) != 0)
                {
                    expanderQueries.IsExpanded = true;
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Checks out one structure, but only while the structures panel is checked out. With the
        /// panel locked, the &amp;&amp; stops before the command, so nothing is attempted and no
        /// warning appears. A failed check-out shows a warning.
        /// </summary>
        public void CheckOutStructure(string structureName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (structuresPanelIsCheckedOut && !ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, structureName, TreeViewItemType.kStructure, false))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringCheckOutStructureError, "Structure cannot be checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out one level when the levels panel is checked out. A refusal from CheckOutObject
        /// shows a warning; a locked panel skips the call quietly.
        /// </summary>
        public void CheckOutLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (levelsPanelIsCheckedOut && !ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, levelName, TreeViewItemType.kLevel, false))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringCheckOutLevelError, "Level cannot be checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Partial check-out of a level passes true as the last argument to CheckOutObject. Unlike
        /// CheckOutLevel, it does not look at the panel flag first.
        /// </summary>
        public void PartiallyCheckOutLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (!ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, levelName, TreeViewItemType.kLevel, true))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringPartiallyCheckOutLevelError, "Level cannot be partially checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out one model view when the model views panel is checked out, and warns if the
        /// command refuses.
        /// </summary>
        public void CheckOutModelView(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (modelViewsPanelIsCheckedOut && !ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, modelViewName, TreeViewItemType.kModelView, false))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringCheckOutModelViewError, "Model view cannot be checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Partial check-out of a model view, run whatever the panel state. A false result shows a
        /// warning.
        /// </summary>
        public void PartiallyCheckOutModelView(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (!ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, modelViewName, TreeViewItemType.kModelView, true))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringPartiallyCheckOutModelViewError, "Model view cannot be partially checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Groups use the dedicated CheckOutGroup command instead of CheckOutObject. As with the
        /// other kinds, the attempt is made only while the groups panel is checked out.
        /// </summary>
        public void CheckOutGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (groupsPanelIsCheckedOut && !ProjectExplorerCommands.CheckOutGroup(treeViewStructure.ActiveItemName, groupName))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringCheckOutGroupError, "Group cannot be checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Partial check-out of a group through CheckOutObject with TreeViewItemType.kGroups and
        /// true, without checking the panel flag.
        /// </summary>
        public void PartiallyCheckOutGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (!ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, groupName, TreeViewItemType.kGroups, true))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringPartiallyCheckOutGroupError, "Group cannot be partially checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out one query when the queries panel is checked out, and warns if the command
        /// returns false.
        /// </summary>
        public void CheckOutQuery(string queryName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (queriesPanelIsCheckedOut && !ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, queryName, TreeViewItemType.kQuery, false))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringCheckOutQueryError, "Query cannot be checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Partial check-out of a query, run regardless of the panel state, with a warning on
        /// failure.
        /// </summary>
        public void PartiallyCheckOutQuery(string queryName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (!ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, queryName, TreeViewItemType.kQuery, true))
                {
                    string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    string message = Utils.ReadPrompt(Strings.StringPartiallyCheckOutQueryError, "Query cannot be partially checked out.");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Clears the active level: the node loses Active and On, the tree has no active item, the
        /// database gets an empty active level name, and the level is switched off. The drawing's
        /// visibility is then recomputed.
        /// </summary>
        public void DeactivateLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                //Remove active & on status of chosen tree item
                WPFTreeViewItem node = treeViewLevel.FindItem(levelName);
                node.RemoveStatus(TreeViewItemStatus.kActive);
                node.RemoveStatus(TreeViewItemStatus.kOn);
                treeViewLevel.ActiveItem = null;

                // An empty name is passed to ActivateLevel to leave the structure with no active
                // level.
                ProjectExplorerCommands.ActivateLevel(treeViewStructure.ActiveItemName, "");
                ProjectExplorerCommands.TurnItemOnOff(levelName, false, TreeViewType.kLevel);

                BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);
                EnableDisableControls();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Shows FormLevelProperties for a level, with its absolute height and the level below as
        /// reference, then applies the edited name, altitude and reference. It also notes whether
        /// the structure's current upper or lower working plane belongs to this level or the one
        /// below. If so, that plane is reassigned after the tree is rebuilt.
        /// </summary>
        public void ShowLevelProperties(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, levelName);
                double height = 0;
                double refLevelHeight = 0;
                string refLevelName = "";
                if (level != null)
                {
                    // Height and refLevelHeight start at 0 and refLevelName is empty. These values
                    // reach the form when the level has no level below.
                    level.CalculateMainPlaneAbsoluteHeight(ref height);
                    if (level.LevelBelow != null)
                    {
                        level.LevelBelow.CalculateMainPlaneAbsoluteHeight(ref refLevelHeight);
                        refLevelName = level.LevelBelow.Parent.GetStructureItemName(level.LevelBelow);
                    }
                }

                BuildingStructureManager bsm = BuildingStructureManager.getBuildingStructureManager();
                if (bsm != null)
                {
                    // Captured before any edit, because renaming or moving the level can change
                    // which plane is current. The flags later show which working plane to
                    // reassign.
                    bool IsUpperWorkingPlane = ((BuildingStructureObject)bsm.CurrentBSO).CurrentUpperWorkingPlane == level.MainWorkingPlane;
                    bool IsLowerWorkingPlane = ((BuildingStructureObject)bsm.CurrentBSO).CurrentLowerWorkingPlane == level.MainWorkingPlane;
                    if (level.LevelBelow != null)
                    {
                        IsUpperWorkingPlane |= ((BuildingStructureObject)bsm.CurrentBSO).CurrentUpperWorkingPlane == level.LevelBelow.MainWorkingPlane;
                        IsLowerWorkingPlane |= ((BuildingStructureObject)bsm.CurrentBSO).CurrentLowerWorkingPlane == level.LevelBelow.MainWorkingPlane;
                    }

                    // The last argument is the negated levels panel check-out state, read fresh
                    // through the property.
                    FormLevelProperties form = new FormLevelProperties(levelName, height, refLevelHeight, refLevelName, !IsLevelsPanelCheckedOut);
                    Utils.SetWindowOwner(this, form);
                    if ((bool)form.ShowDialog())
                    {
                        // The level and its main working plane get the same new name, which keeps
                        // the level and work-plane trees consistent.
                        level.Parent.SetStructureItemName(level, form.LevelName);
                        WorkingPlane w = level.MainWorkingPlane;
                        if (w != null)
                        {
                            w.Parent.SetStructureItemName(w, form.LevelName);
                        }

                        // The level moves to the absolute altitude entered in the form.
                        level.MoveMainPlaneToAbsoluteHeight(form.LevelAltitude);
                        // The level below is changed only when the chosen reference differs from
                        // the original one.
                        if (refLevelName != form.ReferenceLevel)
                        {
                            level.LevelBelow = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, form.ReferenceLevel);
                        }

                        // The level tree is rebuilt after the edits and before the working planes
                        // are reassigned.
                        CreateLevelsTree();
                        // When this level's plane was the current upper plane, that slot now takes
                        // the current level's main plane.
                        if (IsUpperWorkingPlane)
                        {
                            ((BuildingStructureObject)bsm.CurrentBSO).CurrentUpperWorkingPlane = ((BuildingStructureObject)bsm.CurrentBSO).CurrentLevel.MainWorkingPlane;
                        }

                        // The lower slot takes the main plane of the level below the current
                        // level, or null when there is no level below.
                        if (IsLowerWorkingPlane)
                        {
                            if (((BuildingStructureObject)bsm.CurrentBSO).CurrentLevel.LevelBelow != null)
                                ((BuildingStructureObject)bsm.CurrentBSO).CurrentLowerWorkingPlane = ((BuildingStructureObject)bsm.CurrentBSO).CurrentLevel.LevelBelow.MainWorkingPlane;
                            else
                                ((BuildingStructureObject)bsm.CurrentBSO).CurrentLowerWorkingPlane = null;
                        }

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            Utils.CurrentWorkPlanesControl.Update();
                        }

                        // Returns focus to the drawing window after the dialog closes.
                        Utils.FocusToAcad();
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Selects the model view in the active structure and opens the model view properties. It
        /// relies on the selection made first, because ShowModelViewProperties takes no name.
        /// </summary>
        public void ShowModelViewProperties(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                ProjectExplorerCommands.SelectObject(ProjectExplorerInquirer.GetActiveStructureName(), modelViewName, TreeViewItemType.kModelView);
                ProjectExplorerCommands.ShowModelViewProperties();

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Opens FormGroupProperties with the names of all groups and renames the group if the
        /// dialog is confirmed. It returns true after a confirmed dialog, even when RenameGroup
        /// leaves the name unchanged because it is already taken.
        /// </summary>
        public bool ShowGroupProperties(string groupName)
        {
            bool changed = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands
                bool modifyable = !IsGroupsPanelCheckedOut;

                List<string> groups = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kGroup);

                FormGroupProperties form = new FormGroupProperties(modifyable, groupName, groups);
                Utils.SetWindowOwner(this, form);
                if ((bool)form.ShowDialog())
                {
                    RenameGroup(groupName, form.GroupName);

                    changed = true;
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
            return changed;
        }

        /// <summary>
        /// Passes a query name, folder and the two integer flags to the query properties command
        /// inside an undo-variant wrapper.
        /// </summary>
        public void ShowQueriesProperties(string queryName, string folderName, int nRunQuery, int nResetQuery)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                ProjectExplorerCommands.ShowQueryProperties(queryName, folderName, nRunQuery, nResetQuery);

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Opens FormFolderProperties for a folder of the given tree. After confirmation it renames
        /// the folder through RenameFolder. The dialog gets the folder's check-out status and the
        /// existing item names of that tree and of the work-plane folders.
        /// </summary>
        public void ShowFolderProperties(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                FolderCheckOutStatus status = ProjectExplorerInquirer.GetFolderCheckOutStatus(treeViewStructure.ActiveItemName, folderName, tvType);
                bool modifyable = false;
                // The modifiable flag is computed only for level and model view folders. Group and
                // query folders pass false.
                if (TreeViewType.kLevel == tvType)
                {
                    modifyable = !IsLevelsPanelCheckedOut;
                }
                else if (TreeViewType.kModelView == tvType)
                {
                    modifyable = !IsModelViewsPanelCheckedOut;
                }
                // The form's last argument is false: this is not a structure folder.
                bool structure = false;

                List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);
                // Work-plane folder names are added so that a level folder cannot be renamed to a
                // name already used in the mirrored work-plane tree.
                names.AddRange(ProjectExplorerInquirer.GetFolders(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));

                FormFolderProperties form = new FormFolderProperties(status, modifyable, folderName, names, structure);
                Utils.SetWindowOwner(this, form);
                if ((bool)form.ShowDialog())
                {
                    RenameFolder(folderName, form.FolderName, tvType);
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// For level folders only, tries to check out every level under the folder. The names that
        /// fail are listed in a single warning, and other tree types do nothing.
        /// </summary>
        public void CheckOutFolderContents(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                #region Commands

                if (TreeViewType.kLevel == tvType)
                {
                    BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, tvType);
                    BuildingStructureTreeObjectData folder = ProjectExplorerInquirer.GetTreeNode(root, folderName);
                    List<string> subItems = new List<string>();
                    // The false and true arguments are passed as they stand to GetSubItems, which
                    // fills subItems with the names to check out.
                    ProjectExplorerInquirer.GetSubItems(folder, false, true, ref subItems);
                    string result = "";
                    // Failures are joined with ", ". If "Level 2" and "Level 5" fail, the warning
                    // text ends with "Level 2, Level 5".
                    for (int i = 0; i < subItems.Count; i++)
                    {
                        if (!ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, subItems[i], TreeViewItemType.kLevel, false))
                        {
                            if (string.IsNullOrEmpty(result))
                            {
                                result = subItems[i];
                            }
                            else
                            {
                                result = result + ", " + subItems[i];
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(result))
                    {
                        string caption = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                        string message = Utils.ReadPrompt(Strings.StringCheckOutWarningText, "The following items could not be checked out: ");
                        MessageBox.Show(message + result, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Renames a level and its main working plane if no level in the active structure has
        /// newName yet. A taken name, or an oldName with no level, changes nothing. The level tree
        /// and the work planes control are refreshed in every case.
        /// </summary>
        public void RenameLevel(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kLevel);
                if (!names.Contains(newName))
                {
                    LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, oldName);
                    if (level != null)
                    {
                        // Both names are set through their Parent, which keeps the level and its
                        // working plane in step.
                        level.Parent.SetStructureItemName(level, newName);

                        WorkingPlane wp = level.MainWorkingPlane;
                        if (wp != null)
                        {
                            wp.Parent.SetStructureItemName(wp, newName);
                        }
                    }
                }

                treeViewLevel.Refresh();

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Renames a model view if newName is free among the active structure's model views, then
        /// refreshes the model tree either way.
        /// </summary>
        public void RenameModelView(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kModelView);
                if (!names.Contains(newName))
                {
                    ModelViewObject mvo = ProjectExplorerInquirer.GetModelViewObject(treeViewStructure.ActiveItemName, oldName);
                    if (mvo != null)
                    {
                        mvo.Parent.SetStructureItemName(mvo, newName);
                    }
                }
                treeViewModel.Refresh();

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Renames a query if newName is free among the active structure's queries, then refreshes
        /// the query tree.
        /// </summary>
        public void RenameQuery(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kQuery);
                if (!names.Contains(newName))
                {
                    ObjectsQuery q = ProjectExplorerInquirer.GetQueriesObject(treeViewStructure.ActiveItemName, oldName);
                    if (q != null)
                    {
                        q.Parent.SetStructureItemName(q, newName);
                    }
                }

                treeViewQueries.Refresh();

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Renames a group if newName is free. The node is then dropped back under the parent
        /// folder it had before the rename, and the group tree is refreshed through Utils.GetTree.
        /// </summary>
        public void RenameGroup(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kGroup);
                if (!names.Contains(newName))
                {
                    BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kGroup);
                    // The parent is looked up before the rename, while the tree node still carries
                    // the old name.
                    BuildingStructureTreeObjectData parent = ProjectExplorerInquirer.GetTreeParentNode(root, oldName);
                    ObjectsGroup og = ProjectExplorerInquirer.GetObjectsGroup(treeViewStructure.ActiveItemName, oldName);
                    if (og != null)
                    {
                        og.Parent.SetStructureItemName(og, newName);
                    }

                    // The renamed node is placed under the recorded parent, using the parent's
                    // Name.
                    ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kGroup, newName, parent.Name, true);

                }

                Utils.GetTree(TreeViewType.kGroup).Refresh();

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Renames a folder node in the given tree and, for level trees, the same-named folder in
        /// the work-plane tree. The expanded state of both trees is kept. It returns true only when
        /// there is nothing to do: newName equals oldName or is empty. The rename path leaves the
        /// result false.
        /// </summary>
        public bool RenameFolder(string oldName, string newName, TreeViewType tvType)
        {
            bool result = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands

                // An unchanged or empty name skips the rename but still reaches the refresh below.
                if (oldName == newName || string.IsNullOrEmpty(newName))
                {
                    result = true;
                }
                else
                {
                    List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);
                    if (tvType == TreeViewType.kLevel)
                    {
                        // if using the Level tree, 
                        // include checking the work plane tree for work plane names
                        names.AddRange(ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));
                    }

                    // A name taken in this tree, or for levels also in the work-plane tree, skips
                    // the rename.
                    if (!names.Contains(newName))
                    {
                        BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, tvType);
                        BuildingStructureTreeObjectData wpRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane);

                        BuildingStructureTreeObjectData node = ProjectExplorerInquirer.GetTreeNode(root, oldName);
                        BuildingStructureTreeObjectData wpNode = ProjectExplorerInquirer.GetTreeNode(wpRoot, oldName);

                        // The parent is found by the old name, and the renamed node is dropped
                        // back under it.
                        BuildingStructureTreeObjectData parent = ProjectExplorerInquirer.GetTreeParentNode(root, oldName);
                        if (node != null)
                        {
                            node.Name = newName;
                        }
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, tvType, newName, parent.Name, true);

                        // For level trees, the work-plane folder with the same old name is renamed
                        // and placed under the same parent name.
                        if (tvType == TreeViewType.kLevel)
                        {
                            if (wpNode != null)
                            {
                                wpNode.Name = newName;
                            }
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, newName, parent.Name, true);
                        }
                    }
                }

                if (Utils.GetTree(tvType) != null)
                {
                    // The expanded state is read before Refresh and reapplied to the renamed node
                    // afterwards. A node that was not found counts as expanded.
                    bool expanded = true;
                    WPFTreeViewItem node = Utils.GetTree(tvType).FindItem(oldName);
                    if (node != null)
                    {
                        expanded = node.IsExpanded;
                    }
                    Utils.GetTree(tvType).Refresh();
                    node = Utils.GetTree(tvType).FindItem(newName);
                    if (node != null)
                    {
                        node.IsExpanded = expanded;
                    }
                }

                if (tvType == TreeViewType.kLevel)
                {
                    // if using the level tree,
                    // then rename the same folder in the work plane tree
                    if (Utils.GetTree(TreeViewType.kWorkPlane) != null)
                    {
                        bool expanded = true;
                        WPFTreeViewItem node = Utils.GetTree(TreeViewType.kWorkPlane).FindItem(oldName);
                        if (node != null)
                        {
                            expanded = node.IsExpanded;
                        }

                        Utils.GetTree(TreeViewType.kWorkPlane).Refresh();

                        node = Utils.GetTree(TreeViewType.kWorkPlane).FindItem(newName);
                        if (node != null)
                        {
                            node.IsExpanded = expanded;
                        }
                    }
                }

                #endregion
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
            return result;
        }

        /// <summary>
        /// Creates a folder under parentFolder with a free default name, which the user can edit in
        /// FormFolderProperties. For level trees it also creates a folder with the same name in the
        /// work-plane tree, and returns the folder name.
        /// </summary>
        public string CreateFolder(BuildingStructureTreeObjectData parentFolder, TreeViewType tvType)
        {
            LocalTransactionManager.BeginSafeCodeUndo();
            #region Commands

            // For levels the work-plane names are included, because the folder is also created in
            // the work-plane tree and must not clash there.
            List<string> names = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);

            //  if using Level tree then include the work plane tree as well          
            if (tvType == TreeViewType.kLevel)
            {
                names.AddRange(ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));
            }

            // With "New folder" and "New folder 1" taken, the loop tries "New folder 1" and then
            // settles on "New folder 2".
            string folderName = defaultFolderName;

            int counter = 1;
            while (names.Contains(folderName))
            {
                folderName = defaultFolderName + " " + counter.ToString();
                counter++;
            }

            // The dialog is opened with status kNotConnected and false for the modifiable flag and
            // the structure flag.
            FormFolderProperties form = new FormFolderProperties(FolderCheckOutStatus.kNotConnected, false, folderName, names, false);
            Utils.SetWindowOwner(this, form);
            if ((bool)form.ShowDialog())
            {
                folderName = form.FolderName;
                // The tree is refreshed only when the command returns a folder.
                if (ProjectExplorerCommands.CreateFolder(treeViewStructure.ActiveItemName, folderName, parentFolder, tvType) != null)
                {
                    if (Utils.GetTree(tvType) != null)
                    {
                        Utils.GetTree(tvType).Refresh();
                    }
                }

                if (tvType == TreeViewType.kLevel)
                {
                    // if using the Level tree,
                    // then also add a folder inside work plane tree with the same name as the level tree folder
                    BuildingStructureTreeObjectData workPlaneParentFolder = null;
                    // A null parentFolder keeps workPlaneParentFolder null; otherwise the
                    // work-plane folder with the same name as the parent is used.
                    if (parentFolder != null)
                    {
                        BuildingStructureTreeObjectData wpRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane);
                        workPlaneParentFolder = ProjectExplorerInquirer.GetTreeNode(wpRoot, parentFolder.Name);
                    }


                    // This call passes an extra true argument that the level-tree call above does
                    // not pass.
                    if (ProjectExplorerCommands.CreateFolder(treeViewStructure.ActiveItemName, folderName, workPlaneParentFolder, TreeViewType.kWorkPlane, true) != null)
                    {
                        if (Utils.GetTree(TreeViewType.kWorkPlane) != null)
                        {
                            Utils.GetTree(TreeViewType.kWorkPlane).Refresh();
                        }
                    }
                }
            }
            
            #endregion
            LocalTransactionManager.EndSafeCode();
            // After Cancel, the generated default name is returned even though no folder was
            // created.
            return folderName;
        }

        /// <summary>
        /// Regenerates the drawing through AcadUtilities.Regen; it does not move keyboard focus
        /// itself.
        /// </summary>
        public void FocusToAcad()
        {            
            AcadUtilities.Regen();
        }

        /// <summary>
        /// For every structure, turns off all levels, model views, groups and queries, then
        /// recomputes visibility with updateObjectsVisibility(true, 0). The four trees are
        /// refreshed after the wrapper closes.
        /// </summary>
        public void MakeEverythingVisible()
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                #region Commands
                List<BuildingStructureObject> structures = ProjectExplorerInquirer.GetStructures();
                string structureName;
                foreach (BuildingStructureObject s in structures)
                {
                    // Null structures, or structures without a Parent, are skipped because their
                    // name is read through Parent.
                    if (s == null || s.Parent == null)
                    {
                        continue;
                    }
                    structureName = s.Parent.GetStructureName(s);
                    ProjectExplorerCommands.TurnAllLevelsOnOff(structureName, false);
                    ProjectExplorerCommands.TurnAllModelViewOnOff(structureName, false);
                    ProjectExplorerCommands.TurnAllGroupsOnOff(structureName, false);
                    ProjectExplorerCommands.TurnAllQueriesOnOff(structureName, false);
                }

                BuildingStructureFunctionalities.updateObjectsVisibility(true, 0);
                #endregion
                LocalTransactionManager.EndSafeCode();

                treeViewLevel.Refresh();
                treeViewModel.Refresh();
                treeViewGroups.Refresh();
                treeViewQueries.Refresh();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Toggles the structure expander and styles the button as pressed while it is open and as
        /// active while it is closed. The null check on e allows calls without event arguments.
        /// </summary>
        private void BtnStructure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                expanderStructure.IsExpanded = !expanderStructure.IsExpanded;
                if (expanderStructure.IsExpanded)
                {
                    StructuresBtnSetPressedStyle();
                }
                else
                {
                    StructuresBtnSetActiveStyle();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            if (e != null)
                e.Handled = true;
        }

        private void BtnShowAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Make all currently visible elements invisible - then make all visible again:
                MakeEverythingVisible();

                // After the visibility reset, Utils.FocusToAcad is called, as ShowLevelProperties
                // does after a change.
                Utils.FocusToAcad();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// Adds a structure; error handling happens inside AddStructure.
        /// </summary>
        private void BtnAddStructure_Click(object sender, RoutedEventArgs e)
        {
            AddStructure();
            e.Handled = true;
        }

        /// <summary>
        /// Removes the structure selected in the tree, after the confirmation inside
        /// RemoveStructure.
        /// </summary>
        private void BtnRemoveStructure_Click(object sender, RoutedEventArgs e)
        {
            RemoveStructure(treeViewStructure.ActiveItemName);
            e.Handled = true;
        }

        /// <summary>
        /// Picks the reference level and calls CreateLevel, which opens its own nested wrapper. The
        /// context menu entry Create level in the model expander uses this handler too.
        /// </summary>
        private void BtnCreateLevel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();


                string referenceLevelName = "";
                LevelObject referenceLevel;
                // Utils.lastLevelAbove chooses the highest level as reference when true and the
                // lowest when false.
                if(Utils.lastLevelAbove)
                { 
                    referenceLevel = ProjectExplorerInquirer.GetHighestLevel(treeViewStructure.ActiveItemName);
                }
                else
                {    
                    referenceLevel = ProjectExplorerInquirer.GetLowestLevel(treeViewStructure.ActiveItemName);
                }
                // A structure without levels passes an empty reference name to CreateLevel.
                if (referenceLevel != null)
                {
                    referenceLevelName = referenceLevel.Parent.GetStructureItemName(referenceLevel);
                }
                CreateLevel(referenceLevelName);

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Uses the lowest level of the active structure as reference for CreateLevelBelow; without
        /// levels the name is empty.
        /// </summary>
        private void BtnCreateLevelBelow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                string referenceLevelName = "";
                LevelObject referenceLevel = ProjectExplorerInquirer.GetLowestLevel(treeViewStructure.ActiveItemName);
                if (referenceLevel != null)
                {
                    referenceLevelName = referenceLevel.Parent.GetStructureItemName(referenceLevel);
                }
                CreateLevelBelow(referenceLevelName);

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the active level of treeViewLevel above itself.
        /// </summary>
        private void BtnCopyCurrentLevelAbove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyLevelAbove(treeViewLevel.ActiveItemName);

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the active level of treeViewLevel below itself.
        /// </summary>
        private void BtnCopyCurrentLevelBelow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyLevelBelow(treeViewLevel.ActiveItemName);

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a query at the tree root (empty folder name), refreshes the query tree and opens
        /// its expander. This also serves the queries expander's context menu.
        /// </summary>
        private void BtnCreateNewQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateQuery("");
                treeViewQueries.Refresh();
                expanderQueries.IsExpanded = true;
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a group with folderName null, then refreshes the group tree and opens its
        /// expander. This also serves the groups expander's context menu.
        /// </summary>
        private void BtnCreateNewGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateGroup(null);
                treeViewGroups.Refresh();
                expanderGroups.IsExpanded = true;

            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a model view, opens the model expander and restyles the controls. This also
        /// serves the model expander's context menu.
        /// </summary>
        private void BtnCreateNewModelView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateModelView();
                expanderModel.IsExpanded = true;
                EnableDisableControls();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A click on an already checked-out panel shows a message saying that check-in is done by
        /// a separate command. Otherwise it tries to check the panel out. The level, group, query
        /// and structure handlers below follow the same pattern.
        /// </summary>
        private void BtnModelViewsCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (modelViewsPanelIsCheckedOut)
                {
                    string caption = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string message = Utils.ReadPrompt(Strings.StringModelViewsPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Model Views Panel back, use the check-in command");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutModelViewsPanel();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Used by both the levels lock button and the model expander's Check out menu entry.
        /// </summary>
        private void BtnLevelsCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (levelsPanelIsCheckedOut)
                {
                    string caption = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelAlreadyCheackedOut, "To commit your changes to the master database and lock the Levels Panel back, use the check-in command");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutLevelsPanel();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Used by the groups lock button and the groups expander's Check out entry.
        /// </summary>
        private void btnGroupsLockedUnlocked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (groupsPanelIsCheckedOut)
                {
                    string caption = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string message = Utils.ReadPrompt(Strings.StringGroupsPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Groups Panel back, use the check-in command");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutGroupsPanel();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Used by the queries lock button and the queries expander's Check out entry.
        /// </summary>
        private void btnQueriesLockedUnlocked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (queriesPanelIsCheckedOut)
                {
                    string caption = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string message = Utils.ReadPrompt(Strings.StringQueriesPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Queries Panel back, use the check-in command");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutQueriesPanel();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// When the structures panel is not checked out, CheckOutStructuresPanel does the work and
        /// the warning.
        /// </summary>
        private void BtnStructuresCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (structuresPanelIsCheckedOut)
                {
                    string caption = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string message = Utils.ReadPrompt(Strings.StringLevelsPanelAlreadyCheackedOut, "To commit your changes to the master database and lock the Levels Panel back, use the check-in command");
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutStructuresPanel();
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The hover style depends on whether the expander is open, so hovering keeps the pressed
        /// look; BtnStructure_MouseLeave restores the matching non-hover style.
        /// </summary>
        private void BtnStructure_MouseEnter(object sender, MouseEventArgs e)
        {
            if (expanderStructure.IsExpanded)
            {
                StructuresBtnSetPressedHoverStyle();
            }
            else
            {
                StructuresBtnSetHoverStyle();
            }
        }

        private void BtnStructure_MouseLeave(object sender, MouseEventArgs e)
        {
            if (expanderStructure.IsExpanded)
            {
                StructuresBtnSetPressedStyle();
            }
            else
            {
                StructuresBtnSetActiveStyle();
            }
        }

        /// <summary>
        /// Hover styling of Show all; the leave handler restores the active style.
        /// </summary>
        private void BtnShowAll_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowAllBtnSetHoverStyle();
        }

        private void BtnShowAll_MouseLeave(object sender, MouseEventArgs e)
        {
            ShowAllBtnSetActiveStyle();
        }

        /// <summary>
        /// The work planes tab button changes only its text style on hover.
        /// </summary>
        private void ButtonWorkPlanes_MouseEnter(object sender, MouseEventArgs e)
        {
            TablikeButtonSetHoverStyle();
        }

        private void ButtonWorkPlanes_MouseLeave(object sender, MouseEventArgs e)
        {
            TablikeButtonSetInactiveStyle();
        }

        /// <summary>
        /// Hover styling is applied only to enabled buttons, so a disabled button keeps the
        /// inactive style set by EnableDisableControls. The query, group and model view creation
        /// buttons below do the same.
        /// </summary>
        private void BtnCreateLevel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateLevel.IsEnabled)
            {
                CreateLevelAboveBtnSetHoverStyle();
            }
        }

        private void BtnCreateLevel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateLevel.IsEnabled)
            {
                CreateLevelAboveBtnSetActiveStyle();
            }
        }

        private void BtnCreateNewQuery_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewQuery.IsEnabled)
            {
                NewQueryBtnSetHoverStyle();
            }
        }

        private void BtnCreateNewQuery_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewQuery.IsEnabled)
            {
                NewQueryBtnSetActiveStyle();
            }
        }

        private void BtnCreateNewGroup_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewGroup.IsEnabled)
            {
                newGroupBtnSetHoverStyle();
            }
        }

        private void BtnCreateNewGroup_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewGroup.IsEnabled)
            {
                newGroupBtnSetActiveStyle();
            }
        }

        private void BtnCreateNewModelView_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewModelView.IsEnabled)
            {
                newModelViewBtnSetHoverStyle();
            }
        }

        private void BtnCreateNewModelView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewModelView.IsEnabled)
            {
                newModelViewBtnSetActiveStyle();
            }
        }

        /// <summary>
        /// Rebuilds the shared menu each time a context menu opens, so the Join or Separate header
        /// matches the current value of single.
        /// </summary>
        private void StructuresControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu cm = CreateContextMenu();
            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;
        }

        /// <summary>
        /// Builds a one-item menu whose entry reads Separate while not in single mode and Join in
        /// single mode. Either way, a click runs miAddRemove_Click.
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            #region Expanders Context Menu
            ContextMenu cm = new ContextMenu();

            MenuItem miAddRemove = new MenuItem();
            if (!single)
            {
                miAddRemove.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSeparate, "Separate"), "Remove", this);
                miAddRemove.Click += new RoutedEventHandler(miAddRemove_Click);
            }
            else
            {
                miAddRemove.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringJoin, "Join"), "Add", this);
                miAddRemove.Click += new RoutedEventHandler(miAddRemove_Click);
            }
            cm.Items.Add(miAddRemove);

            return cm;
            #endregion
        }

        /// <summary>
        /// Flips single, stores it in Utils for the other instances, and posts WM_ADD_REMOVE to the
        /// parent control bar. PostMessage queues the message and returns at once, so the parent
        /// handles it after this handler ends.
        /// </summary>
        private void miAddRemove_Click(object sender, RoutedEventArgs e)
        {
            single = !single;
            Utils.isSingle = single;
            User32.PostMessage(parentControlBarHandle, User32.WM_ADD_REMOVE, 0, 0);
        }

        /// <summary>
        /// Sets single and the shared Utils flag without notifying the parent window.
        /// </summary>
        public void SetIsSingle(bool newValue)
        {
            single = newValue;
            Utils.isSingle = single;
        }

        /// <summary>
        /// Makes the work planes tab button visible; the constructor hides it in single mode.
        /// </summary>
        public void ShowWorkPlanesButton()
        {
            buttonWorkPlanes.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the button but keeps its layout space, because the visibility is Hidden, not
        /// Collapsed.
        /// </summary>
        public void HideWorkPlanesButton()
        {
            buttonWorkPlanes.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the context menus of the model, queries and groups expanders. Check out is added
        /// last in each, because EnableDisableControls treats the last item as the Check out entry.
        /// </summary>
        private void CreateContextMenusForExpanders()
        {
            #region Expanders Context Menu

            ContextMenu cm = new ContextMenu();
            
            MenuItem miModelCreateLevel = new MenuItem();
            miModelCreateLevel.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateLevel, "Create level"), "CreateLevelAboveContextMenu", this);
            miModelCreateLevel.Click += new RoutedEventHandler(BtnCreateLevel_Click);

            MenuItem miModelCreateModelView = new MenuItem();
            miModelCreateModelView.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateModelView, "Create model view"), "CreateModelViewContextMenu", this);
            miModelCreateModelView.Click += new RoutedEventHandler(BtnCreateNewModelView_Click);
        
            MenuItem miModelCheckOut = new MenuItem();
            miModelCheckOut.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            miModelCheckOut.Click += new RoutedEventHandler(BtnLevelsCheckInOut_Click);

            // The model menu's order is Create level, Create model view, Check out.
            cm.Items.Add(miModelCreateLevel);
            cm.Items.Add(miModelCreateModelView);
            cm.Items.Add(miModelCheckOut);

            expanderModel.ContextMenu = cm;

            cm = new ContextMenu();

            MenuItem miQueriesCreateQuery = new MenuItem();
            miQueriesCreateQuery.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewQuery, "Create new query"), "CreateFolder", this);
            miQueriesCreateQuery.Click += new RoutedEventHandler(BtnCreateNewQuery_Click);

            MenuItem miQueriesCheckOut = new MenuItem();
            miQueriesCheckOut.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            miQueriesCheckOut.Click += new RoutedEventHandler(btnQueriesLockedUnlocked_Click);
            // The queries menu's order is Create query, then Check out.
            cm.Items.Add(miQueriesCreateQuery);
            cm.Items.Add(miQueriesCheckOut);

            expanderQueries.ContextMenu = cm;

            cm = new ContextMenu();

            MenuItem miGroupsCreateGroup = new MenuItem();
            miGroupsCreateGroup.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create new group"), "CreateNewGroupContextMenu", this);
            miGroupsCreateGroup.Click += new RoutedEventHandler(BtnCreateNewGroup_Click);

            MenuItem miGroupsCheckOut = new MenuItem();
            miGroupsCheckOut.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            miGroupsCheckOut.Click += new RoutedEventHandler(btnGroupsLockedUnlocked_Click);

            cm.Items.Add(miGroupsCreateGroup);
            cm.Items.Add(miGroupsCheckOut);

            expanderGroups.ContextMenu = cm;

            #endregion
        }

        /// <summary>
        /// An expander opened while both model trees are empty closes itself again at once. The
        /// expanded or collapsed style is then chosen from the resulting state.
        /// </summary>
        private void ExpanderModel_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewLevel.Items.Count == 0 && treeViewModel.Items.Count == 0)
            {
                expanderModel.IsExpanded = false;
            }

            if (expanderModel.IsExpanded)
            {
                ExpanderModelSetExpandedStyle();
            }
            else
            {
                ExpanderModelSetNotExpandedStyle();
            }
        }

        /// <summary>
        /// An empty query tree makes the expander close itself again. The style then follows the
        /// final state.
        /// </summary>
        private void ExpanderQueries_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewQueries.Items.Count == 0)
            {
                expanderQueries.IsExpanded = false;
            }

            if (expanderQueries.IsExpanded)
            {
                ExpanderQueriesSetExpandedStyle();
            }
            else
            {
                ExpanderQueriesSetNotExpandedStyle();
            }
        }

        /// <summary>
        /// An empty group tree keeps the groups expander closed, and the header style matches that
        /// state.
        /// </summary>
        private void ExpanderGroups_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewGroups.Items.Count == 0)
            {
                expanderGroups.IsExpanded = false;
            }

            if (expanderGroups.IsExpanded)
            {
                ExpanderGroupsSetExpandedStyle();
            }
            else
            {
                ExpanderGroupsSetNotExpandedStyle();
            }
        }

        #region Style setting methods

        /// <summary>
        /// The expander style helpers set both the header image and the expander style from
        /// resources looked up by key through Utils.SetStyle.
        /// </summary>
        private void ExpanderModelSetExpandedStyle()
        {
            Utils.SetStyle(ModelViewsExpanderImage, "ModelExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderModel, "ExpanderStyle1", this);
        }

        private void ExpanderModelSetNotExpandedStyle()
        {
            Utils.SetStyle(ModelViewsExpanderImage, "ModelExpanderImageStyle", this);
            Utils.SetStyle(expanderModel, "ExpanderStyle1NotExpanded", this);
        }

        private void ExpanderQueriesSetExpandedStyle()
        {
            Utils.SetStyle(QueryViewsExpanderImage, "QueriesExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderQueries, "ExpanderStyle1", this);
        }

        private void ExpanderQueriesSetNotExpandedStyle()
        {
            Utils.SetStyle(QueryViewsExpanderImage, "QueriesExpanderImageStyle", this);
            Utils.SetStyle(expanderQueries, "ExpanderStyle1NotExpanded", this);
        }

        private void ExpanderGroupsSetExpandedStyle()
        {
            Utils.SetStyle(GroupsViewsExpanderImage, "GroupsExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderGroups, "ExpanderStyle1", this);
        }

        private void ExpanderGroupsSetNotExpandedStyle()
        {
            Utils.SetStyle(GroupsViewsExpanderImage, "GroupsExpanderImageStyle", this);
            Utils.SetStyle(expanderGroups, "ExpanderStyle1NotExpanded", this);
        }

        /// <summary>
        /// The structure button has four looks: active, hover, pressed and pressed with hover,
        /// chosen by the click and mouse handlers.
        /// </summary>
        private void StructuresBtnSetActiveStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonActive", this);
        }

        private void StructuresBtnSetHoverStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonHover", this);
        }

        private void StructuresBtnSetPressedStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonPressed", this);
        }

        private void StructuresBtnSetPressedHoverStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonPressedHover", this);
        }

        private void ShowAllBtnSetActiveStyle()
        {
            Utils.SetStyle(btnShowAll, "ShowAllButtonActive", this);
        }

        private void ShowAllBtnSetHoverStyle()
        {
            Utils.SetStyle(btnShowAll, "ShowAllButtonHover", this);
        }

        /// <summary>
        /// The creation buttons have active, hover and inactive styles. EnableDisableControls sets
        /// active or inactive, and the mouse handlers switch to hover only on enabled buttons.
        /// </summary>
        private void CreateLevelAboveBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonActive", this);
        }

        private void CreateLevelAboveBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonHover", this);
        }

        private void CreateLevelAboveBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonInactive", this);
        }

        private void newGroupBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonActive", this);
        }

        private void newGroupBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonHover", this);
        }

        private void newGroupBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonInactive", this);
        }

        private void newModelViewBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonActive", this);
        }

        private void newModelViewBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonHover", this);
        }

        private void newModelViewBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonInactive", this);
        }

        private void NewQueryBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonActive", this);
        }

        private void NewQueryBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonHover", this);
        }

        private void NewQueryBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonInactive", this);
        }

        /// <summary>
        /// The group, structure, level and query lock buttons reuse the model views check-in/out
        /// style keys.
        /// </summary>
        private void GroupsLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnGroupsLockedUnlocked, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void GroupsLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnGroupsLockedUnlocked, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }


        private void StructuresLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnStructuresCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void StructuresLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnStructuresCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        private void LevelsLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void LevelsLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        /// <summary>
        /// Applies the style key for a levels panel locked by another user.
        /// </summary>
        private void LevelsLockButtonSetLockedBySomebodyElseStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleLockedBySomebodyElse", this);
        }

        private void QueriesLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnQueriesLockedUnlocked, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void QueriesLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnQueriesLockedUnlocked, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        /// <summary>
        /// The tab-like work planes button is styled through its text block only.
        /// </summary>
        private void TablikeButtonSetInactiveStyle()
        {
            Utils.SetStyle(buttonWorkPlanesText, "TablikeButtonTextStyle", this);
        }

        private void TablikeButtonSetHoverStyle()
        {
            Utils.SetStyle(buttonWorkPlanesText, "TablikeButtonTextStyleHover", this);
        }
        #endregion
        #endregion
    }
}
