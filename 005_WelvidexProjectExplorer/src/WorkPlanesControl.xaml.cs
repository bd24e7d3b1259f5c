/*
 * Shows the work planes of the active building structure in a tree, plus two slots for the current
 * working planes: the top slot tracked by planeSup and the bottom slot by planeInf. Clicking a
 * slot button puts that slot into a waiting state. The next tree selection of a checked-out or
 * partially checked-out plane then activates it through ProjectExplorerCommands.ActivateWorkPlane.
 * Escape, a left click on the layout root, leaving the control or collapsing cancels the pick
 * instead. The panel can stand alone (single) or be joined with a structures tab, and can be
 * collapsed; these states are mirrored in static Utils flags and reported to the hosting control
 * bar by posted window messages. Public methods serve tree commands such as folder creation and
 * renaming, check-out, deletion and property dialogs, most of them wrapping database work between
 * LocalTransactionManager.BeginSafeCode or BeginSafeCodeUndo and EndSafeCode.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Collections.Generic;

using GCSNetLib;
using DotNetRoots.Utilities;
using GCSNetLibI7;
using WPF = System.Windows.Controls;

namespace Welvidex.ProjectExplorer
{
  public partial class WorkPlanesControl : UserControl
  {
    #region fields

    /// <summary>
    /// These are the standard Win32 dialog-code flags, and WM_GETDLGCODE is the message a dialog
    /// manager sends to ask a child window which keys it wants. ChildHwndSourceHook answers it with
    /// arrows, all keys and has-setsel. DLGC_WANTTAB and DLGC_WANTCHARS are declared but not part
    /// of that answer.
    /// </summary>
    private const uint DLGC_WANTARROWS = 0x0001;
    private const uint DLGC_WANTTAB = 0x0002;
    private const uint DLGC_WANTALLKEYS = 0x0004;
    private const uint DLGC_HASSETSEL = 0x0008;
    private const uint DLGC_WANTCHARS = 0x0080;
    private const uint WM_GETDLGCODE = 0x0087;

    /// <summary>
    /// Text put back into textWorkPlaneSup when a pending top-slot pick is cancelled. Besides its
    /// initial value, it is written only when a tree pick activates a plane for the top slot, or
    /// when a double-click resets it to defaultNoName.
    /// </summary>
    private string planeSupLastString;
    /// <summary>
    /// Counterpart of planeSupLastString for the bottom slot and textWorkPlaneInf.
    /// </summary>
    private string planeInfLastString;
    /// <summary>
    /// Window handle of the hosting control bar. WM_ADD_REMOVE, WM_MINIMIZE_CONTROL and
    /// WM_MAXIMIZE_CONTROL are posted to it, so it must be set, here or through SetParent, before
    /// those messages can reach anything.
    /// </summary>
    private IntPtr parentControlBarHandle;
    /// <summary>
    /// True when the panel stands alone; false while it is joined, with the structures tab button
    /// shown. Button_Click collapses or expands only when this is true.
    /// </summary>
    private bool single;
    /// <summary>
    /// True while the top slot waits for a plane to be picked in the tree. A click handler that
    /// sets one selection flag clears the other, and every cancel or completed pick clears both, so
    /// at most one of the two flags is true at a time.
    /// </summary>
    private bool planeSupIsSelected;
    private bool planeInfIsSelected;
    /// <summary>
    /// Written only by the constructor and Button_Click, which keep it equal to Utils.wpCollapsed.
    /// </summary>
    private bool isCollapsed;
    /// <summary>
    /// Collapse state saved by SetSeparatedStyle when joining. Separating again collapses the panel
    /// if this is true, so the standalone look is restored. It starts from the registry value
    /// passed to the constructor.
    /// </summary>
    private bool wasCollapsedBeforeJoin;
    /// <summary>
    /// Set when a slot button had to expand a collapsed panel. When the pick later completes or is
    /// cancelled, the panel collapses again. Button_Click clears it in its expand branch, so
    /// callers set it after that call.
    /// </summary>
    private bool isExpandedFromWorkPlaneButton;
    /// <summary>
    /// Cached check-out state of the work plane panel. The IsWorkPlanesPanelCheckedOut getter
    /// refreshes it. BtnWorkPlanesCheckInOut_Click and CheckOutWorkPlane read the cache directly,
    /// so they see the value from the last refresh.
    /// </summary>
    private bool workPlanesPanelIsCheckedOut;
    /// <summary>
    /// Fallback texts; the constructor replaces them with Utils.ReadPrompt results once
    /// InitializeComponent has run.
    /// </summary>
    private string defaultFolderName;
    private string defaultNoName;
    private string dafaultSelectPlane;

    #endregion fields

    #region ctor&dtor

    /// <summary>
    /// The first instance decides the single and collapsed states and stores them in static Utils
    /// flags. Later instances adopt the stored values and ignore their arguments. Example: a first
    /// instance created with isSingle true and a later one created with isSingle false both end up
    /// with single true.
    /// </summary>
    public WorkPlanesControl(IntPtr parentHandle, bool isSingle,
      bool isCollapsedFromRegVal)
    {
      planeSupLastString = "None";
      planeInfLastString = "None";
      parentControlBarHandle = IntPtr.Zero;

      workPlanesPanelIsCheckedOut = true;
      defaultFolderName = "Folder";
      defaultNoName = "None";
      dafaultSelectPlane = "Select work plane ...";

      // Named XAML elements such as expander, the buttons and treeViewWorkPlanes exist only after
      // InitializeComponent, so every step below that touches them must follow it.
      InitializeComponent();
      wasCollapsedBeforeJoin = isCollapsedFromRegVal;

      parentControlBarHandle = parentHandle;

      
      // Utils.singleChanged marks that some instance already stored the single state; from then on
      // Utils.isSingle is the shared source of truth.
      if (!Utils.singleChanged)
      {
          single = isSingle;
          Utils.singleChanged = true;
          Utils.isSingle = isSingle;
      }
      else
      {
          single = Utils.isSingle;
      }

      // Same first-instance rule for the collapsed state through Utils.wpCreated and
      // Utils.wpCollapsed.
      if (!Utils.wpCreated)
      {
          isCollapsed    = isCollapsedFromRegVal;
          Utils.wpCollapsed = isCollapsedFromRegVal;
          Utils.wpCreated = true;
      }
      else
      {
          isCollapsed = Utils.wpCollapsed;
      }

      // PresentationSource.FromVisual returns null until the control sits in a presented visual
      // tree, so the keyboard hook is attached on Loaded and guarded against null.
      Loaded += new RoutedEventHandler( ( e, x ) =>
        {
          HwndSource hWndSource = PresentationSource.FromVisual( this ) as HwndSource;
          if( null != hWndSource )
          {
            hWndSource.AddHook( new HwndSourceHook( ChildHwndSourceHook ) );
          }

        } );

      // Tree selection is the second half of a slot pick; TreeViewItem_Selected ignores it unless
      // a slot is waiting.
      treeViewWorkPlanes.SelectedItemChanged += TreeViewItem_Selected;

      this.KeyDown += WorkPlanesControl_KeyDown;
      this.ContextMenuOpening += WorkPlanesControl_ContextMenuOpening;

      // One menu object is shared by both tab buttons. WorkPlanesControl_ContextMenuOpening
      // rebuilds it each time so its Join or Separate entry matches the current single value.
      ContextMenu cm = createContextMenu();
      this.buttonWorkPlanes.ContextMenu = cm;
      this.buttonStructures.ContextMenu = cm;

      #region init_ui & ctx_menu

      // In the standalone layout the structures button is hidden and the work planes button sits
      // at left margin 15. A restored collapsed state hides the expander, bottomNav and BottomRect
      // and applies the collapsed expander style.
      CreateWorkPlanesTree();
      if(true == single)
      {
          SetTablikeButtonActiveStyle();
          this.buttonWorkPlanes.Visibility = Visibility.Visible;
          this.buttonWorkPlanes.Margin     = new Thickness(15, 5, 0, 0);
          
          ExpanderSetStyle();

          this.buttonStructures.Visibility = Visibility.Collapsed;

          if(true == isCollapsed)
          {
            expander.Visibility     = Visibility.Collapsed;
            bottomNav.Visibility    = Visibility.Collapsed;
            BottomRect.Visibility   = Visibility.Collapsed;
            ExpanderSetCollapsedStyle();
          }
      }
      else
      {
             // In the joined layout the work planes button moves to left margin 117 while the
             // structures button stays visible.
             this.buttonWorkPlanes.Margin = new Thickness(117, 5, 0, 0);
      }

      #endregion

      // Lets the tree reach this control, which handles its folder and work plane commands.
      treeViewWorkPlanes.WorkPlanesControlParent = this;
      defaultFolderName = Utils.ReadPrompt( Strings.StringNewFolder, "New folder" );
      defaultNoName = Utils.ReadPrompt( Strings.StringNoName, "None" );
      dafaultSelectPlane = Utils.ReadPrompt( Strings.StringSelectPlane, "Select work plane ..." );
      this.buttonStructuresText.Text = Utils.ReadPrompt( Strings.StringStructures, "Structures" );
      this.buttonWorkPlanesText.Text = Utils.ReadPrompt( Strings.StringWorkPlanes, "Work Planes" );

      // While the drawing is not connected to the database, the panel counts as checked out and
      // the check-in/out button is hidden. Otherwise the cached flag is read from the active
      // structure's work plane panel.
      LocalTransactionManager.BeginSafeCode();

      if( false == ProjectExplorerInquirer.IsDwgConnectedToDatabase() )
      {
        workPlanesPanelIsCheckedOut = true;
        this.btnCheckInOut.Visibility = Visibility.Hidden;
      }
      else
      {
        workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane );
      }

      LocalTransactionManager.EndSafeCode();
      // EnableDisableControls reads the IsWorkPlanesPanelCheckedOut property, which queries the
      // database again before the button style is chosen.
      this.EnableDisableControls();
    }

    #endregion ctor&dtor

    #region public functions

    /// <summary>
    /// Each read has a side effect: it opens its own safe-code bracket, re-queries the panel state
    /// for the active structure and overwrites the cached field before returning it.
    /// </summary>
    public bool IsWorkPlanesPanelCheckedOut
    {
      get
      {
        LocalTransactionManager.BeginSafeCode();
        workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane );
        LocalTransactionManager.EndSafeCode();

        return workPlanesPanelIsCheckedOut;
      }
    }

    /// <summary>
    /// Clears the tree and fills it from the work plane tree root of the active structure through
    /// Utils.SynchronizeWPFTreeWithAS. Only the constructor calls it; later changes use
    /// treeViewWorkPlanes.Refresh instead.
    /// </summary>
    private void CreateWorkPlanesTree()
    {
      LocalTransactionManager.BeginSafeCode();
      treeViewWorkPlanes.TVType = TreeViewType.kWorkPlane;
      treeViewWorkPlanes.Items.Clear();

      BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane );
      Utils.SynchronizeWPFTreeWithAS( treeViewWorkPlanes, root );

      LocalTransactionManager.EndSafeCode();
    }

    /// <summary>
    /// Refreshes the tree first, then rewrites both slot texts from the working planes reported by
    /// ProjectExplorerInquirer. Most commands call it after a change.
    /// </summary>
    public void Update()
    {
      treeViewWorkPlanes.Refresh();

      UpdateWorkPlanesTexts();
    }

    /// <summary>
    /// GetCurrentWorkingPlaneName(true) feeds the top slot and false the bottom slot. A null or
    /// empty name shows defaultNoName. planeSupLastString and planeInfLastString are not touched
    /// here.
    /// </summary>
    public void UpdateWorkPlanesTexts()
    {
      LocalTransactionManager.BeginSafeCode();

      string infPlaneName = ProjectExplorerInquirer.GetCurrentWorkingPlaneName( false );
      string supPlaneName = ProjectExplorerInquirer.GetCurrentWorkingPlaneName( true );

      textWorkPlaneInf.Text = (!string.IsNullOrEmpty( infPlaneName )) ? infPlaneName : defaultNoName;
      textWorkPlaneSup.Text = (!string.IsNullOrEmpty( supPlaneName )) ? supPlaneName : defaultNoName;

      LocalTransactionManager.EndSafeCode();
    }

    /// <summary>
    /// Only stores the flag locally and in Utils.isSingle; layout and styles are changed by
    /// SetSeparatedStyle.
    /// </summary>
    public void SetIsSingle(Boolean newValue)
    {
        single = newValue;
        Utils.isSingle = newValue;
    }

    public void SetParent(IntPtr handle)
    {
      parentControlBarHandle = handle;
    }

    /// <summary>
    /// When separating, Button_Click changes anything only if single is already true at that
    /// moment. In that case a panel that was collapsed before joining is collapsed again, and
    /// otherwise only the normal expander style is applied. When joining, the current collapse
    /// state is saved, and a collapsed panel is expanded by forcing single true around the
    /// Button_Click call and then restoring it. Example: joining while collapsed saves true and
    /// expands; separating later collapses again.
    /// </summary>
    public void SetSeparatedStyle(Boolean separated)
    {
      if (separated)
      {
        if (wasCollapsedBeforeJoin)
        {
          Button_Click(null, null);
        }
        else
        {
          ExpanderSetStyle();
        }

        this.buttonStructures.Visibility = Visibility.Collapsed;
        SetTablikeButtonActiveStyle();
        this.buttonWorkPlanes.Margin     = new Thickness(15, 5, 0, 0);
        this.buttonWorkPlanes.Visibility = Visibility.Visible;
      }
      else
      {
        wasCollapsedBeforeJoin = isCollapsed;

        this.buttonStructures.Visibility = Visibility.Visible;
        this.buttonWorkPlanes.Margin = new Thickness(117, 5, 0, 0);
        if (isCollapsed)
        {
          Boolean prev = single;
          single = true;
          Button_Click(null, null);
          single = prev;
        }
        ExpanderSetDisabledStyle();
        TablikeButtonSetInactiveStyle();
      }
    }

    #endregion public functions

    #region event handlers

    /// <summary>
    /// Rebuilt on each opening because single may have changed since the last menu was made.
    /// </summary>
    void WorkPlanesControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      ContextMenu newMenu = createContextMenu();
      this.buttonWorkPlanes.ContextMenu = newMenu;
      this.buttonStructures.ContextMenu = newMenu;
    }

    /// <summary>
    /// Builds a one-item menu: "Separate" with the Remove image while joined, "Join" with the Add
    /// image while standalone. Both entries use MiAddRemove_Click, which toggles single.
    /// </summary>
    private ContextMenu createContextMenu()
    {
      ContextMenu ctx = new ContextMenu();

      MenuItem mi = new MenuItem();

      if (true != single)
      {
        mi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSeparate, "Separate"), "Remove", this);
        mi.Click += new RoutedEventHandler(MiAddRemove_Click);
      }
      else
      {
        mi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringJoin, "Join"), "Add", this);
        mi.Click += new RoutedEventHandler(MiAddRemove_Click);
      }

      ctx.Items.Add(mi);

      return ctx;
    }

    /// <summary>
    /// Flips single and Utils.isSingle, then posts WM_ADD_REMOVE to the control bar. PostMessage
    /// returns at once, and no layout change happens in this handler.
    /// </summary>
    void MiAddRemove_Click(object sender, RoutedEventArgs e)
    {
      single = !single;
      Utils.isSingle = single;
      User32.PostMessage(parentControlBarHandle, User32.WM_ADD_REMOVE, 0, 0);
    }

    /// <summary>
    /// Escape cancels a pending pick. The waiting slot gets its last text back, every slot style
    /// returns to normal, and a panel that was expanded only for this pick collapses again through
    /// Button_Click. Because isCollapsed is false here, that call takes its collapse branch.
    /// </summary>
    private void WorkPlanesControl_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        if (planeSupIsSelected ||
            planeInfIsSelected)
        {
          if (planeSupIsSelected)
          {
            textWorkPlaneSup.Text = planeSupLastString;
            planeSupIsSelected    = false;
          }

          if(planeInfIsSelected)
          {
            textWorkPlaneInf.Text = planeInfLastString;
            planeInfIsSelected = false;
          }

          WorkPlanesTopSetTextStyle();
          WorkPlanesBottomSetTextStyle();
          TopLvlDeleteButtonSetActiveStyle();
          BottomLvlDeleteButtonSetActiveStyle();
          WorkPlaneTopButtonSetNotSelectedStyle();
          WorkPlaneBottomButtonSetNotSelectedStyle();

          if(false == isCollapsed      &&
             true  == isExpandedFromWorkPlaneButton  &&
             true  == single                           )
          {
            expander.Visibility = Visibility.Collapsed;
            Button_Click(sender, e);
          }
        }
      }
    }

    /// <summary>
    /// Answering WM_GETDLGCODE with arrows, all keys and has-setsel makes a hosting Win32 dialog
    /// pass those keys to this window, so Escape and arrow keys reach the WPF content. Every other
    /// message is left unhandled.
    /// </summary>
    IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (WM_GETDLGCODE == msg)
      {
        handled = true;
        return (IntPtr)(DLGC_WANTARROWS | DLGC_WANTALLKEYS | DLGC_HASSETSEL);
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Toggles the top-slot pick. If the panel is collapsed, it first expands it and marks the
    /// expansion as caused by a slot button. A second click cancels the pick, and if the panel was
    /// expanded for it, collapses it again. Otherwise the slot starts waiting: it shows
    /// dafaultSelectPlane and the expander becomes visible. If the bottom slot was waiting, that
    /// pick is dropped and its prompt text restored. Example: collapsed, single, then click
    /// expands, sets the flag and marks Sup waiting.
    /// </summary>
    private void TopLvlButton_Clicked(object sender, RoutedEventArgs e)
    {
      if (true == isCollapsed)
      {
        Button_Click(sender, e);
        // Set after Button_Click because its expand branch clears this flag.
        isExpandedFromWorkPlaneButton = true;
      }
     
      if (planeSupIsSelected)
      {
        if (true == isExpandedFromWorkPlaneButton)
        {
          isExpandedFromWorkPlaneButton = false;

          if(true == single)
          {
            expander.Visibility = Visibility.Collapsed;
          }
          if (false == isCollapsed)
          {
            Button_Click(sender, e);
          }
        }

        WorkPlanesTopSetTextStyle();
        WorkPlaneTopButtonSetNotSelectedStyle();
        TopLvlDeleteButtonSetActiveStyle();

        planeSupIsSelected = false;
        textWorkPlaneSup.Text = planeSupLastString;
      }
      else
      {
        planeSupIsSelected = true;

        if (true == isCollapsed)
        {
          Button_Click(sender, e);
        }

        textWorkPlaneSup.Text = dafaultSelectPlane;

        if (true != planeInfIsSelected)
        {
          expander.Visibility = Visibility.Visible;
        }
        else
        {
          planeInfIsSelected = false;

          // The bottom text is restored only while it still shows the prompt, so a name already
          // written there is kept.
          if (0 == textWorkPlaneInf.Text.CompareTo(dafaultSelectPlane))
          {
            textWorkPlaneInf.Text = planeInfLastString;
          }

          WorkPlanesBottomSetTextStyle();
          BottomLvlDeleteButtonSetActiveStyle();
        }

        WorkPlanesTopSetTextWaitingStyle();
        WorkPlaneBottomButtonSetNotSelectedStyle();
        WorkPlaneTopButtonSetSelectedStyle();
        TopLvlDeleteButtonSetInactiveStyle();
      }
    }

    /// <summary>
    /// Clears the top working plane by activating null for it and makes defaultNoName the text
    /// restored on later cancels; Update then reloads both slot texts.
    /// </summary>
    private void TopLvlButton_DblClicked(object sender, MouseButtonEventArgs e)
    {
      planeSupLastString = defaultNoName;
      ProjectExplorerCommands.ActivateWorkPlane( null, true );
      Update();
    }

    /// <summary>
    /// Mirror of TopLvlButton_Clicked for the bottom slot, planeInfIsSelected and textWorkPlaneInf.
    /// </summary>
    private void BottomLvlButton_Clicked(object sender, RoutedEventArgs e)
    {
      if (true == isCollapsed)
      {
        Button_Click(sender, e);
        isExpandedFromWorkPlaneButton = true;
      }
      if (planeInfIsSelected)
      {
        if (true == isExpandedFromWorkPlaneButton)
        {
          isExpandedFromWorkPlaneButton = false;

          if(true == single)
          {
            expander.Visibility = Visibility.Collapsed;
          }
          if (false == isCollapsed)
          {
            Button_Click(sender, e);
          }
        }

        WorkPlanesBottomSetTextStyle();
        WorkPlaneBottomButtonSetNotSelectedStyle();
        BottomLvlDeleteButtonSetActiveStyle();

        planeInfIsSelected = false;
        textWorkPlaneInf.Text = planeInfLastString;
      }
      else
      {
        planeInfIsSelected = true;

        if(true == isCollapsed)
        {
          Button_Click(sender, e);
        }

        textWorkPlaneInf.Text = dafaultSelectPlane;

        if (true != planeSupIsSelected)
        {
          expander.Visibility = Visibility.Visible;
        }
        else
        {
          planeSupIsSelected = false;

          if (0 == textWorkPlaneSup.Text.CompareTo(dafaultSelectPlane))
          {
            textWorkPlaneSup.Text = planeSupLastString;
          }

          WorkPlanesTopSetTextStyle();
          TopLvlDeleteButtonSetActiveStyle();
        }

        WorkPlanesBottomSetTextWatitingStyle();
        WorkPlaneTopButtonSetNotSelectedStyle();
        WorkPlaneBottomButtonSetSelectedStyle();
        BottomLvlDeleteButtonSetInactiveStyle();
      }
    }

    /// <summary>
    /// Mirror of TopLvlButton_DblClicked for the bottom slot.
    /// </summary>
    private void BottomLvlButton_DblClicked(object sender, MouseButtonEventArgs e)
    {
      planeInfLastString = defaultNoName;
      ProjectExplorerCommands.ActivateWorkPlane( null, false );
      Update();
    }

    /// <summary>
    /// Clears the top working plane and refreshes. Unlike the double-click handler, it leaves
    /// planeSupLastString as it is.
    /// </summary>
    private void TopLvlDeleteButtonBottom_Click(object sender, RoutedEventArgs e)
    {
      ProjectExplorerCommands.ActivateWorkPlane( null, true );
      Update();
    }

    private void BottomLvlDeleteButtonBottom_Click(object sender, RoutedEventArgs e)
    {
      ProjectExplorerCommands.ActivateWorkPlane( null, false );
      Update();
    }

    /// <summary>
    /// Acts only while a slot waits. It returns early, leaving the slot waiting, when the sender is
    /// not a WPFTreeView or has no LastSelectedItem, when the item is a folder, when the name is
    /// null or empty, or when the plane is neither checked out nor partially checked out in the
    /// active structure. A valid pick goes to the bottom slot when planeInfIsSelected is set, and
    /// to the top slot otherwise.
    /// </summary>
    private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
    {
      if (planeSupIsSelected ||
          planeInfIsSelected)
      {
        WPFTreeView tree = sender as WPFTreeView;
        if (null == tree) return;
        if (null == tree.LastSelectedItem) return;
        if (tree.LastSelectedItem.TVIType == TreeViewItemType.kFolder) return;

        string newName = tree.LastSelectedItem.TVIName;
        if (null == newName) return;
        if (0 == newName.CompareTo("")) return;
        if( !ProjectExplorerInquirer.IsItemPartiallyCheckedOut( ProjectExplorerInquirer.GetActiveStructureName(), newName, TreeViewItemType.kWorkPlane ) &&
            !ProjectExplorerInquirer.IsItemCheckedOut( ProjectExplorerInquirer.GetActiveStructureName(), newName, TreeViewItemType.kWorkPlane ) ) return;

        // The picked name becomes both the displayed text and the text restored on later cancels,
        // and the plane is activated for that slot.
        if (planeInfIsSelected)
        {
          textWorkPlaneInf.Text = newName;
          planeInfLastString = newName;
          ProjectExplorerCommands.ActivateWorkPlane( newName, false );
        }
        else
        {
          textWorkPlaneSup.Text = newName;
          planeSupLastString    = newName;
          ProjectExplorerCommands.ActivateWorkPlane( newName, true );
        }

        planeInfIsSelected = false;
        planeSupIsSelected = false;

        WorkPlanesTopSetTextStyle();
        WorkPlanesBottomSetTextStyle();
        TopLvlDeleteButtonSetActiveStyle();
        BottomLvlDeleteButtonSetActiveStyle();
        WorkPlaneTopButtonSetNotSelectedStyle();
        WorkPlaneBottomButtonSetNotSelectedStyle();

        // Re-collapses only a standalone panel that a slot button expanded for this pick; Update
        // then reloads the texts from the backend.
        if (false == isCollapsed && 
            true  == isExpandedFromWorkPlaneButton &&
            true  == single)
        {
          expander.Visibility = Visibility.Collapsed;
          Button_Click(sender, e);
        }

        Update();
      }
    }

    /// <summary>
    /// A left mouse button press on the layout root cancels a pending pick, the same way Escape
    /// does. Other buttons leave the pick in place.
    /// </summary>
    private void LayoutRoot_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (planeSupIsSelected ||
          planeInfIsSelected)
      {
        if (MouseButton.Left == e.ChangedButton)
        {
          if (planeSupIsSelected)
          {
            textWorkPlaneSup.Text = planeSupLastString;
            planeSupIsSelected = false;
          }
          if (planeInfIsSelected)
          {
            textWorkPlaneInf.Text = planeInfLastString;
            planeInfIsSelected = false;
          }

          WorkPlanesTopSetTextStyle();
          WorkPlanesBottomSetTextStyle();
          TopLvlDeleteButtonSetActiveStyle();
          BottomLvlDeleteButtonSetActiveStyle();
          WorkPlaneTopButtonSetNotSelectedStyle();
          WorkPlaneBottomButtonSetNotSelectedStyle();

          if (false == isCollapsed &&
            true == isExpandedFromWorkPlaneButton &&
            true == single)
          {
            expander.Visibility = Visibility.Collapsed;
            Button_Click(sender, e);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing unless single is true, and ignores its arguments, which is why it is also
    /// called with null from SetSeparatedStyle. Collapsing hides the expander, bottomNav and
    /// BottomRect and cancels a pending pick (top slot first, else bottom), then posts
    /// WM_MINIMIZE_CONTROL. Expanding clears isExpandedFromWorkPlaneButton, shows those parts and
    /// posts WM_MAXIMIZE_CONTROL. Both branches update Utils.wpCollapsed so new instances start in
    /// the same state.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      if (true == this.single)
      {
        if (false == isCollapsed)
        {
          isCollapsed = true;
          Utils.wpCollapsed = true;
          expander.Visibility = Visibility.Collapsed;
          this.bottomNav.Visibility = Visibility.Collapsed;
          this.BottomRect.Visibility = Visibility.Collapsed;

          if (true == planeSupIsSelected)
          {
            planeSupIsSelected = false;
            textWorkPlaneSup.Text = planeSupLastString;
            TopLvlDeleteButtonSetActiveStyle();
            WorkPlaneTopButtonSetNotSelectedStyle();
            WorkPlanesTopSetTextStyle();
          }
          else
          {
            if (true == planeInfIsSelected)
            {
              planeInfIsSelected = false;
              textWorkPlaneInf.Text = planeInfLastString;
              BottomLvlDeleteButtonSetActiveStyle();
              WorkPlaneBottomButtonSetNotSelectedStyle();
              WorkPlanesBottomSetTextStyle();
            }
          }

          ExpanderSetCollapsedStyle();

          User32.PostMessage(parentControlBarHandle, User32.WM_MINIMIZE_CONTROL, 0, 0);
        }
        else
        {
          ExpanderSetStyle();
          isExpandedFromWorkPlaneButton = false;
          isCollapsed = false;
          Utils.wpCollapsed = false;

          if (System.Windows.Visibility.Collapsed == expander.Visibility)
            expander.Visibility = Visibility.Visible;
          else
            expander.Visibility = Visibility.Visible;

          this.bottomNav.Visibility = Visibility.Visible;
          this.BottomRect.Visibility = Visibility.Visible;

          User32.PostMessage(parentControlBarHandle, User32.WM_MAXIMIZE_CONTROL, 0, 0);
        }
      }
    }

    /// <summary>
    /// Leaving the control with the mouse also cancels a pending pick, so a pick has to be finished
    /// inside the control.
    /// </summary>
    private void UserControl_MouseLeave(object sender, MouseEventArgs e)
    {
      if (planeSupIsSelected || planeInfIsSelected)
      {
        if (planeSupIsSelected)
        {
          textWorkPlaneSup.Text = planeSupLastString;
          planeSupIsSelected = false;
        }
        if (planeInfIsSelected)
        {
          textWorkPlaneInf.Text = planeInfLastString;
          planeInfIsSelected = false;
        }

        WorkPlanesTopSetTextStyle();
        WorkPlanesBottomSetTextStyle();
        TopLvlDeleteButtonSetActiveStyle();
        BottomLvlDeleteButtonSetActiveStyle();
        WorkPlaneTopButtonSetNotSelectedStyle();
        WorkPlaneBottomButtonSetNotSelectedStyle();

        if (false == isCollapsed &&
          true == isExpandedFromWorkPlaneButton &&
          true == single)
        {
          expander.Visibility = Visibility.Collapsed;
          Button_Click(sender, e);
        }
      }
    }

    private void TopLvlDeleteButtonBottom_MouseEnter(object sender, MouseEventArgs e)
    {
      TopLvlDeleteButtonSetHoverStyle();
    }

    /// <summary>
    /// Restores the delete-button look that matches the slot state: inactive while the top slot
    /// waits, active otherwise, as the click handlers set it.
    /// </summary>
    private void TopLvlDeleteButtonBottom_MouseLeave(object sender, MouseEventArgs e)
    {
      if (true == planeSupIsSelected)
      {
        TopLvlDeleteButtonSetInactiveStyle();
      }
      else
      {
        TopLvlDeleteButtonSetActiveStyle();
      }
    }

    private void BottomLvlDeleteButtonBottom_MouseEnter(object sender, MouseEventArgs e)
    {
      BottomLvlDeleteButtonSetHoverStyle();
    }

    /// <summary>
    /// Same rule as the top delete button, based on planeInfIsSelected.
    /// </summary>
    private void BottomLvlDeleteButtonBottom_MouseLeave(object sender, MouseEventArgs e)
    {
      if (true == planeInfIsSelected)
      {
        BottomLvlDeleteButtonSetInactiveStyle();
      }
      else
      {
        BottomLvlDeleteButtonSetActiveStyle();
      }
    }

    /// <summary>
    /// Hover styling of the structures tab only; no click logic is attached here.
    /// </summary>
    private void ButtonStructures_MouseEnter(object sender, MouseEventArgs e)
    {
      TablikeButtonSetHoverStyle();
    }

    private void ButtonStructures_MouseLeave(object sender, MouseEventArgs e)
    {
      TablikeButtonSetInactiveStyle();
    }

    /// <summary>
    /// The hover style variant follows the selection flag so the button keeps showing whether its
    /// slot is waiting.
    /// </summary>
    private void TopLvlButton_MouseEnter(object sender, MouseEventArgs e)
    {
      if (true == planeSupIsSelected)
      {
        WorkPlaneTopButtonSetSelectedHoverStyle();
      }
      else
      {
        WorkPlaneTopButtonSetNotSelectedHoverStyle();
      }
    }

    private void TopLvlButton_MouseLeave(object sender, MouseEventArgs e)
    {
      if (true == planeSupIsSelected)
      {
        WorkPlaneTopButtonSetSelectedStyle();
      }
      else
      {
        WorkPlaneTopButtonSetNotSelectedStyle();
      }
    }

    private void BottomLvlButton_MouseEnter(object sender, MouseEventArgs e)
    {
      if (true == planeInfIsSelected)
      {
        WorkPlaneBottomButtonSetSelectedHoverStyle();
      }
      else
      {
        WorkPlaneBottomButtonSetNotSelectedHoverStyle();
      }
    }

    private void BottomLvlButton_MouseLeave(object sender, MouseEventArgs e)
    {
      if (true == planeInfIsSelected)
      {
        WorkPlaneBottomButtonSetSelectedStyle();
      }
      else
      {
        WorkPlaneBottomButtonSetNotSelectedStyle();
      }
    }

    /// <summary>
    /// When the cached flag says the panel is checked out, this only shows a message telling the
    /// user to use the check-in command. Otherwise it tries a check-out. Exceptions go to
    /// ExceptionHandler.Handle, and the click is marked handled either way so it does not route
    /// further.
    /// </summary>
    private void BtnWorkPlanesCheckInOut_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        if( true == workPlanesPanelIsCheckedOut )
        {
          string caption = Utils.ReadPrompt( Strings.StringProjectExplorer, "Project explorer" );
          string message = Utils.ReadPrompt( Strings.StringLevelsPanelAlreadyCheackedOut, "To commit your changes to the master database and lock the Levels Panel back, use the check-in command" );
          MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk );
        }
        else
        {
          CheckOutWorkPlanesPanel();
        }
      }
      catch( System.Exception ex )
      {
          ExceptionHandler.Handle( ex );
      }

      e.Handled = true;
    }

    #endregion event handlers

    #region styles

    /// <summary>
    /// Each helper in this region applies one style, named by a string key, to one element through
    /// Utils.SetStyle. The handlers call them in groups so the looks of the buttons, texts and
    /// delete buttons follow the selection flags.
    /// </summary>
    private void TablikeButtonSetInactiveStyle()
    {
      Utils.SetStyle(buttonStructuresText, "TablikeButtonTextStyle", this);
      Utils.SetStyle(buttonStructures, "TablikeButtonStyle", this);
    }

    private void TablikeButtonSetHoverStyle()
    {
      Utils.SetStyle(buttonStructuresText, "TablikeButtonTextStyleHover", this);
      Utils.SetStyle(buttonStructures, "TablikeButtonStyle", this);
    }

    private void WorkPlaneTopButtonSetSelectedStyle()
    {
      Utils.SetStyle (topLvlButton, "WorkPlaneButtonStyleSelected", this);
    }

    private void WorkPlaneBottomButtonSetSelectedStyle()
    {
      Utils.SetStyle (bottomLvlButton, "WorkPlaneButtonStyleSelected", this);
    }

    private void WorkPlaneTopButtonSetNotSelectedStyle()
    {
      Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleNotSelected", this);
    }

    private void WorkPlaneBottomButtonSetNotSelectedStyle()
    {
      Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleNotSelected", this);
    }

    private void WorkPlaneTopButtonSetSelectedHoverStyle()
    {
      Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleSelectedHover", this);
    }

    private void WorkPlaneBottomButtonSetSelectedHoverStyle()
    {
      Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleSelectedHover", this);
    }

    private void WorkPlaneTopButtonSetNotSelectedHoverStyle()
    {
      Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleNotSelectedHover", this);
    }

    private void WorkPlaneBottomButtonSetNotSelectedHoverStyle()
    {
      Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleNotSelectedHover", this);
    }

    /// <summary>
    /// The waiting text style marks a slot whose next tree pick will set it.
    /// </summary>
    private void WorkPlanesTopSetTextWaitingStyle()
    {
      Utils.SetStyle(textWorkPlaneSup, "WorkPlanesInputTextBlockStyleWaiting", this);
    }

    private void WorkPlanesTopSetTextStyle()
    {
      Utils.SetStyle(textWorkPlaneSup, "WorkPlanesInputTextBlockStyle", this);
    }

    private void WorkPlanesBottomSetTextWatitingStyle()
    {
      Utils.SetStyle(textWorkPlaneInf, "WorkPlanesInputTextBlockStyleWaiting", this);
    }

    private void WorkPlanesBottomSetTextStyle()
    {
      Utils.SetStyle(textWorkPlaneInf, "WorkPlanesInputTextBlockStyle", this);
    }

    /// <summary>
    /// The delete button's active look uses the LvlDeleteButtonSelected key; its inactive look,
    /// shown while its slot waits, uses LvlDeleteButtonNotSelected.
    /// </summary>
    private void TopLvlDeleteButtonSetActiveStyle()
    {
      Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonSelected", this);
    }

    private void BottomLvlDeleteButtonSetActiveStyle()
    {
      Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonSelected", this);
    }

    private void TopLvlDeleteButtonSetInactiveStyle()
    {
      Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonNotSelected", this);
    }

    private void BottomLvlDeleteButtonSetInactiveStyle()
    {
      Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonNotSelected", this);
    }

    private void TopLvlDeleteButtonSetHoverStyle()
    {
      Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonHover", this);
    }

    private void BottomLvlDeleteButtonSetHoverStyle()
    {
      Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonHover", this);
    }

    /// <summary>
    /// The expander has three looks: normal when expanded, collapsed for a collapsed standalone
    /// panel, and disabled while joined.
    /// </summary>
    private void ExpanderSetStyle()
    {
      Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControl", this);
    }

    private void ExpanderSetCollapsedStyle()
    {
      Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControlCollapsed", this);
    }

    private void ExpanderSetDisabledStyle()
    {
      Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControlDisabled", this);
    }

    private void SetTablikeButtonActiveStyle()
    {
      Utils.SetStyle(buttonWorkPlanes, "TablikeActiveButtonStyle", this);
    }

    #endregion styles

    #region check_in/out & refresh

    /// <summary>
    /// Only the kWorkPlane tree type is handled. The check-in/out button is visible exactly when
    /// the drawing is connected to the database; any other tree type changes nothing.
    /// </summary>
    public void UpdateLock(TreeViewType tvt)
    {
      switch (tvt)
      {
        case TreeViewType.kWorkPlane:
          if (true != ProjectExplorerInquirer.IsDwgConnectedToDatabase())
          {
            this.btnCheckInOut.Visibility = Visibility.Hidden;
          }
          else
          {
            this.btnCheckInOut.Visibility = Visibility.Visible;
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Suggests the first unused name: defaultFolderName, then the same text followed by " 1", "
    /// 2", and so on. Example: with "Folder" and "Folder 1" present, the loop tries "Folder 1"
    /// (index becomes 2), then "Folder 2" (index 3), and stops. The tree refreshes only if
    /// ProjectExplorerCommands.CreateFolder returns non-null. The returned name is the dialog's
    /// name on OK and the suggestion otherwise, whether or not a folder was created.
    /// </summary>
    public string CreateFolder( BuildingStructureTreeObjectData parentFolder, TreeViewType tvType )
    {
      LocalTransactionManager.BeginSafeCodeUndo();
      string asName = ProjectExplorerInquirer.GetActiveStructureName();
      List<string> existingItemNames = ProjectExplorerInquirer.GetAllItems( asName, tvType );
      string newFolderName = defaultFolderName;
      int index = 1;
      while( existingItemNames.Contains( newFolderName ) )
      {
        newFolderName = defaultFolderName + " " + index.ToString();
        ++index;
      }

      FormFolderProperties folderProperties = new FormFolderProperties( FolderCheckOutStatus.kNotConnected, false, newFolderName, existingItemNames, false );
      Utils.SetWindowOwner(this, folderProperties );
      if( true == folderProperties.ShowDialog() )
      {
        newFolderName = folderProperties.FolderName;
        if( null != ProjectExplorerCommands.CreateFolder( asName, newFolderName, parentFolder, tvType, false ) )
        {
          treeViewWorkPlanes.Refresh();
        }
      }
      LocalTransactionManager.EndSafeCode();

      return newFolderName;
    }

    /// <summary>
    /// Tries a check-out only while the cached flag is false, then re-reads the real state. A
    /// warning appears if the panel is still not checked out. The button style is refreshed in both
    /// cases.
    /// </summary>
    private void CheckOutWorkPlanesPanel()
    {
      try
      {
        if( false == workPlanesPanelIsCheckedOut )
        {
          LocalTransactionManager.BeginSafeCode();
          ProjectExplorerCommands.CheckOutPanel( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane );
          workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane );
          LocalTransactionManager.EndSafeCode();
        }

        if( false == workPlanesPanelIsCheckedOut )
        {
          string message = Utils.ReadPrompt( Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!" );
          string caption = Utils.ReadPrompt( Strings.StringCheckOutWarningTitle, "Warning!" );
          MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Warning );
        }
        this.EnableDisableControls();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Tries a full check-out (last argument false) only while the cached panel flag is true. If
    /// the panel is not checked out, it returns without a message.
    /// </summary>
    public void CheckOutWorkPlane( string workPlaneName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();

        if( workPlanesPanelIsCheckedOut )
        {
          if( false == ProjectExplorerCommands.CheckOutObject( ProjectExplorerInquirer.GetActiveStructureName(),
                                                               workPlaneName,
                                                               TreeViewItemType.kWorkPlane,
                                                               false ) )
          {
            string caption = Utils.ReadPrompt( Strings.StringCheckOutWarningTitle, "Warning!" );
            string message = Utils.ReadPrompt( Strings.StringCheckOutWorkPlaneError, "Working plane cannot be checked out." );
            MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Warning );
          }
        }

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Partial check-out (last argument true), tried without looking at the panel state; a failure
    /// shows a warning.
    /// </summary>
    public void PartiallyCheckOutWorkPlane( string workPlaneName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();

        if( false == ProjectExplorerCommands.CheckOutObject( ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName, TreeViewItemType.kWorkPlane, true ) )
        {
          string caption = Utils.ReadPrompt( Strings.StringCheckOutWarningTitle, "Warning!" );
          string message = Utils.ReadPrompt( Strings.StringPartiallyCheckOutWorkPlaneError, "Working plane cannot be partially checked out." );
          MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Warning );
        }

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Picks the unlocked or locked button style from the freshly queried panel state.
    /// </summary>
    public void EnableDisableControls()
    {
      if (true == this.IsWorkPlanesPanelCheckedOut)
      {
        Utils.SetStyle(btnCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
      }
      else
      {
        Utils.SetStyle(btnCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
      }
    }

    /// <summary>
    /// Switches the item on or off only while Utils.CurrentStructuresControl exists.
    /// AcadUtilities.Regen runs after the bracket in every case that does not throw.
    /// </summary>
    public void TurnWorkPlaneOnOff( string itemName, bool turnOn )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();

        if( null != Utils.CurrentStructuresControl )
        {
          ProjectExplorerCommands.TurnItemOnOff( itemName, turnOn, TreeViewType.kWorkPlane );
        }
        
        LocalTransactionManager.EndSafeCode();
        
        AcadUtilities.Regen();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      } 
    }

    /// <summary>
    /// Only calls AcadUtilities.Regen; no focus change happens in this method.
    /// </summary>
    public void FocusToAcad()
    {
      AcadUtilities.Regen();
    }

    #endregion check_in/out & refresh

    #region tree_view

    /// <summary>
    /// An item name not found in the tree is ignored. For a folder, each direct child folder is
    /// removed by a recursive call by name, and each direct child plane is deleted from the
    /// database. The folder node is then removed from both the level tree and the work plane tree.
    /// A plane item only has its WorkingPlane deleted. Utils.CurrentWorkPlanesControl is updated
    /// afterwards.
    /// </summary>
    public void RemoveTreeWorkPlaneItem( string itemName )
    {
      try
      {
        WPFTreeViewItem selectedTreeItem = treeViewWorkPlanes.FindItem( itemName );
        if( null != selectedTreeItem )
        {
          LocalTransactionManager.BeginSafeCode();
          string asName = ProjectExplorerInquirer.GetActiveStructureName();
          if( selectedTreeItem.HasStatus( TreeViewItemStatus.kFolder ) )
          {
            for( int i = 0; i < selectedTreeItem.Items.Count; ++i )
            {
              WPFTreeViewItem selectedSubTreeItem = selectedTreeItem.Items[i] as WPFTreeViewItem;
              if( null != selectedSubTreeItem )
              {
                if( selectedSubTreeItem.HasStatus( TreeViewItemStatus.kFolder ) )
                {
                  RemoveTreeWorkPlaneItem( selectedSubTreeItem.TVIName );
                }
                else
                {
                  WorkingPlane wpItem = ProjectExplorerInquirer.GetWorkPlaneObject( asName, selectedSubTreeItem.TVIName );
                  if( null != wpItem )
                  {
                    wpItem.delFromDb();
                  }
                }
              }
            }

            ProjectExplorerCommands.RemoveTreeNode( asName, TreeViewType.kLevel, itemName );
            ProjectExplorerCommands.RemoveTreeNode( asName, TreeViewType.kWorkPlane, itemName );
          }
          else
          {
            WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject( asName, itemName );
            if(null != wp)
            {
              wp.delFromDb();
            }
          }

          if(null != Utils.CurrentWorkPlanesControl)
          {
            Utils.CurrentWorkPlanesControl.Update();
          }
          LocalTransactionManager.EndSafeCode();
        }
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// For the work plane tree, the dialog opens in partial mode when the panel is not checked out,
    /// and is told when a level folder has the same name. The name list passed for duplicate checks
    /// joins items of tvType and of the level tree. The folder is renamed only on OK and only if it
    /// does not belong to levels.
    /// </summary>
    public void ShowFolderProperties( string folderName, TreeViewType tvType )
    {
      try
      {
        LocalTransactionManager.BeginSafeCodeUndo();
        string asName = ProjectExplorerInquirer.GetActiveStructureName();
        FolderCheckOutStatus foldStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus( asName, folderName, tvType );
        bool belongsToLevels = false;
        bool partially = false;
        if( TreeViewType.kWorkPlane == tvType )
        {
          partially = ( false == IsWorkPlanesPanelCheckedOut );
          List<string> levelFolders = ProjectExplorerInquirer.GetFolders( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel );
          belongsToLevels = levelFolders.Contains( folderName );
        }
        List<string> existingItemNames = ProjectExplorerInquirer.GetAllItems( asName, tvType );
        existingItemNames.AddRange( ProjectExplorerInquirer.GetAllItems( asName, TreeViewType.kLevel ) );
        FormFolderProperties folderProperties = new FormFolderProperties( foldStatus, partially, folderName, existingItemNames, belongsToLevels );
        Utils.SetWindowOwner(this, folderProperties );
        if( true == folderProperties.ShowDialog() && false == belongsToLevels )
        {
          RenameFolder( folderName, folderProperties.FolderName, tvType );
        }

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// The new name is checked against items of tvType and of the level tree together. If it is
    /// unused, the node is renamed in the data tree and dropped on its own parent again through
    /// DropNodeOn. The WPF tree is then refreshed while keeping the expansion: it is read under the
    /// old name before Refresh and applied under the new name after. It defaults to expanded when
    /// the old item is not found.
    /// </summary>
    public void RenameFolder( string oldName, string newName, TreeViewType tvType )
    {
      try
      {
        LocalTransactionManager.BeginSafeCodeUndo();

        string asName = ProjectExplorerInquirer.GetActiveStructureName();
        List<string> existingItemNames = ProjectExplorerInquirer.GetAllItems( asName, tvType );
        existingItemNames.AddRange( ProjectExplorerInquirer.GetAllItems( asName, TreeViewType.kLevel ) );

        if( false == existingItemNames.Contains( newName ) )
        {
          BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot( asName, tvType );
          BuildingStructureTreeObjectData tn = ProjectExplorerInquirer.GetTreeNode( tree, oldName );
          BuildingStructureTreeObjectData dest = ProjectExplorerInquirer.GetTreeParentNode( tree, oldName );

          if( null != tn )
          {
            tn.Name = newName;
          }

          ProjectExplorerCommands.DropNodeOn( asName, tvType, newName, dest.Name, true );
        }

        if( null != Utils.GetTree( tvType ) )
        {
          bool isExpanded = true;
          WPFTreeViewItem selectedItem = Utils.GetTree( tvType ).FindItem( oldName );

          if( null != selectedItem )
          {
            isExpanded = selectedItem.IsExpanded;
          }

          Utils.GetTree( tvType ).Refresh();

          selectedItem = Utils.GetTree( tvType ).FindItem( newName );

          if( null != selectedItem )
          {
            selectedItem.IsExpanded = isExpanded;
          }
        }

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.HandleSafeCode( ex );
      }
    }

    /// <summary>
    /// Renames only while Utils.CurrentStructuresControl exists and the new name is not used by
    /// another work plane item. The rename goes through the plane's parent. Update runs in both
    /// cases.
    /// </summary>
    public void RenameWorkPlane( string oldName, string newName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCodeUndo();

        if( null != Utils.CurrentStructuresControl )
        {
          List<string> existingItemNames = ProjectExplorerInquirer.GetAllItems( ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane );
          if( false == existingItemNames.Contains( newName ) )
          {
            WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject( ProjectExplorerInquirer.GetActiveStructureName(), oldName );
            if( null != wp )
            {
              wp.Parent.SetStructureItemName( wp, newName );
            }
          }
        }

        this.Update();

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Passes the dialog the negation of workPlane.horizontal(), and a name flag that is true when
    /// the plane is not among the user work plane names. Link behavior 0 maps to kByWcsZAxis and 1
    /// to kByWcsXOYPlane; any other value keeps kByWcsZAxis. Name, altitude and link method are
    /// written back only on OK and only when that name flag is false, with the reverse mapping
    /// falling back to 0.
    /// </summary>
    public void ShowWorkPlaneProperties( string workPlaneName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCodeUndo();
        string asName = ProjectExplorerInquirer.GetActiveStructureName();
        WorkingPlane workPlane = ProjectExplorerInquirer.GetWorkPlaneObject( asName, workPlaneName );
        if( null != workPlane )
        {
          List<string> planes = ProjectExplorerInquirer.GetUserWorkPlanesNames( ProjectExplorerInquirer.GetActiveStructureName() );
          bool nameEnabled = !( planes.Contains( workPlaneName ) );
          bool horizontal = !workPlane.horizontal();
          LinkMethod linkMethod = LinkMethod.kByWcsZAxis;
          int methodInt = workPlane.WorkingPlaneLinkBehavior();
          switch( methodInt )
          {
          case 0:
            linkMethod = LinkMethod.kByWcsZAxis;
            break;
          case 1:
            linkMethod = LinkMethod.kByWcsXOYPlane;
            break;
          default:
            break;
          }
          FormWorkPlaneProperties workPlaneProperties = new FormWorkPlaneProperties( workPlaneName, workPlane.getAltitude(), nameEnabled, horizontal, linkMethod );
          Utils.SetWindowOwner(this, workPlaneProperties );
          if( true == workPlaneProperties.ShowDialog() && false == nameEnabled )
          {
            workPlane.Parent.SetStructureItemName( workPlane, workPlaneProperties.WorkPlaneName );
            workPlane.setAltitude( workPlaneProperties.WorkPlaneAltitude );

            linkMethod = workPlaneProperties.WorkPlaneLinkMethod;
            methodInt = 0;
            switch( linkMethod )
            {
            case LinkMethod.kByWcsZAxis:
              methodInt = 0;
              break;
            case LinkMethod.kByWcsXOYPlane:
              methodInt = 1;
              break;
            default:
              break;
            }
            workPlane.SetWorkingPlaneLinkBehavior( methodInt );
          }
        }

        if(null != Utils.CurrentWorkPlanesControl)
        {
          Utils.CurrentWorkPlanesControl.Update();
        }
        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.HandleSafeCode( ex );
      }
    }

    /// <summary>
    /// Collects the sub-items of the folder node through GetSubItems and tries a full check-out of
    /// each as a work plane item. The names that fail are joined with ", " and reported in one
    /// warning. Example: if "A" and "C" fail, the message ends with "A, C". Nothing is shown when
    /// all of them succeed.
    /// </summary>
    public void CheckOutFolderContents( string folderName, TreeViewType tvType )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();

        string asName = ProjectExplorerInquirer.GetActiveStructureName();
        BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot( asName, tvType );
        BuildingStructureTreeObjectData n = ProjectExplorerInquirer.GetTreeNode( tree, folderName );

        List<string> contents = new List<string>();
        ProjectExplorerInquirer.GetSubItems( n, false, true, ref contents );
        string failedToCheckOut = "";

        for( int i = 0; i < contents.Count; ++i )
        {
          if( false == ProjectExplorerCommands.CheckOutObject( asName, contents[i], TreeViewItemType.kWorkPlane, false ) )
          {
            if( string.IsNullOrEmpty( failedToCheckOut ) )
            {
              failedToCheckOut = contents[i];
            }
            else
            {
              failedToCheckOut = failedToCheckOut + ", " + contents[i];
            }
          }
        }
        
        if( false == string.IsNullOrEmpty( failedToCheckOut ) )
        {
          string caption = Utils.ReadPrompt( Strings.StringCheckOutWarningTitle, "Warning!" );
          string message = Utils.ReadPrompt( Strings.StringCheckOutWarningText, "The following items could not be checked out: " );
          MessageBox.Show( message + failedToCheckOut, caption, MessageBoxButton.OK, MessageBoxImage.Warning );
        }

        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Adds elements to the named work plane of the active structure inside a safe-code bracket;
    /// exceptions go to ExceptionHandler.Handle.
    /// </summary>
    public void AddElementsToWorkPlane( string workPlaneName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();
        ProjectExplorerCommands.AddElementsToWorkPlane( ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName );
        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    /// <summary>
    /// Counterpart of AddElementsToWorkPlane that removes elements from the named work plane.
    /// </summary>
    public void RemoveElementsFromWorkPlane( string workPlaneName )
    {
      try
      {
        LocalTransactionManager.BeginSafeCode();
        ProjectExplorerCommands.RemoveElementsFromWorkPlane( ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName );
        LocalTransactionManager.EndSafeCode();
      }
      catch( System.Exception ex )
      {
        ExceptionHandler.Handle( ex );
      }
    }

    #endregion tree_view
  }
}; // namespace Welvidex.ProjectExplorer
