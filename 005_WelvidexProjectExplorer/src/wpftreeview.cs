using Welvidex.Diagnostics.DataLogger;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Welvidex.Diagnostics.Exception;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for WPFTreeView.xaml
    /// </summary>
    public partial class WPFTreeView : TreeView
    {

        /// <summary>
        /// This class is used to compare the mouse click sources from WPFTreeView.
        /// The class compares 2 WPFTreeview items based on the Tag property.
        /// If the comparable items are the same then they return 0.
        /// If the source Item is greater then the target item it returns -1.
        /// If the source item is smaller then the target item it returns 1.
        /// </summary>
        private class myWPFTreeViewItemComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Reads each item's Tag as an integer, which is the tree position written by
            /// SortItemsForDrop just before sorting, and orders by that number from highest to
            /// lowest. For x with tag 3 and y with tag 7 the result is 1, so x sorts after y and
            /// the item further down the tree comes first. When either argument is not a
            /// WPFTreeViewItem, the two are treated as equal.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                WPFTreeViewItem item1 = x as WPFTreeViewItem;
                WPFTreeViewItem item2 = y as WPFTreeViewItem;

                if ((item1 != null) && (item2 != null))
                {
                    int intItem1 = 0, intItem2 = 0;
                    // TryParse leaves 0 for a tag that is not an integer. A null Tag would throw
                    // on ToString; SortItemsForDrop catches that exception and does not report it.
                    int.TryParse(item1.Tag.ToString(), out intItem1);
                    int.TryParse(item2.Tag.ToString(), out intItem2);

                    return (intItem1<intItem2 ? 1 : (intItem1>intItem2 ? -1 : 0));
                }

                return 0;
            }
            #endregion
        }

        #region Members
        /// <summary>
        /// Backing field of ActiveItem. DeactivateItem sets it back to null.
        /// </summary>
        private WPFTreeViewItem ActiveTVItem = null;
        private TreeViewType m_TVType;
        /// <summary>
        /// Items picked with left Ctrl+click. ChangeSelectedState and Deselect keep this list in
        /// step with each item's kSelected status. When it is not empty it becomes the drag
        /// payload. It also switches the level and model view item menus, and the Delete and turn
        /// on/off handlers, to acting on all selected items instead of the right-clicked one.
        /// </summary>
        public ArrayList SelectedTVItems = new ArrayList();
        /// <summary>
        /// Must be true for a double-click on an item's name to activate that item.
        /// </summary>
        private bool AcceptActiveItems = true;
        /// <summary>
        /// Host for every tree type except work planes. The menu builders and the rename-click code
        /// read it without a null check, so it must be set before those run for the structure,
        /// model view, level, group and query trees.
        /// </summary>
        private StructuresControl WPFStructuresControlParent = null;
        /// <summary>
        /// Host for the work plane tree. The work plane branches of the menus read it without a
        /// null check; the click handlers that forward to it check it first.
        /// </summary>
        private WorkPlanesControl WPFWorkPlanesControlParent = null;
        /// <summary>
        /// Time of the last click on an item's name that did not trigger a rename. It is the
        /// reference point for the slow-second-click rename test.
        /// </summary>
        private DateTime MomentOfLastClick = new DateTime();
        /// <summary>
        /// Item clicked by the previous plain left click on a name. It is cleared when a click
        /// lands on the icon or on the item body instead of the text.
        /// </summary>
        private WPFTreeViewItem LastClickedItem = null;
        /// <summary>
        /// Item that the built-in TreeView selection last landed on, recorded just before
        /// MyTreeView_SelectedItemChanged clears that selection.
        /// </summary>
        public WPFTreeViewItem LastSelectedItem = null;
        /// <summary>
        /// True while an inline rename box is shown. While it is set, MouseMove does not start a
        /// drag; RenameTreeViewItem clears it.
        /// </summary>
        private bool EditingTVI = false;
        /// <summary>
        /// Whether the item being renamed is a folder. RenameTreeViewItem uses it to choose between
        /// RenameFolder and the rename method for the tree's own type.
        /// </summary>
        private bool EditingFolder = false;
        #endregion

        /// <summary>
        /// Wires the interaction handlers in code. Double-click behaviour comes from the
        /// OnPreviewMouseDoubleClick override, not from a subscription here.
        /// </summary>
        public WPFTreeView()
        {

            this.Loaded += new RoutedEventHandler(WPFTreeView_Loaded);
            this.Drop += new DragEventHandler(WPFTreeView_Drop);
            this.MouseMove += new MouseEventHandler(WPFTreeView_MouseMove);
            this.DragLeave += new DragEventHandler(WPFTreeView_PreviewDragLeave);
            // Drag feedback is computed in the tunnelling preview phase, so it runs before
            // elements inside the tree see DragOver.
            this.PreviewDragOver += new DragEventHandler(WPFTreeView_PreviewDragOver);
            // The selection-changed handler only undoes the built-in TreeView selection; the class
            // keeps its own selection in SelectedTVItems and the kSelected status.
            this.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(this.MyTreeView_SelectedItemChanged);
            // Plain and Ctrl clicks are handled on button release, after any drag started by
            // MouseMove has finished.
            this.MouseLeftButtonUp += new MouseButtonEventHandler(WPFTreeView_MouseLeftButtonUp);
            this.ContextMenuOpening += new ContextMenuEventHandler(WPFTreeView_ContextMenuOpening);
        }

        #region TV Drag drop methods

        /// <summary>
        /// Runs repeatedly while a drag hovers over the tree. It filters a copy of the dragged list
        /// the same way the drop will, but without deselecting anything, then sets the cursor
        /// effect and repaints the highlighting so that only a valid destination stands out.
        /// </summary>
        void WPFTreeView_PreviewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Resolves the element under the pointer to its tree item: a header TextBlock or
                // Image, or the item itself. Over the empty tree area this is null, and nothing is
                // changed.
                WPFTreeViewItem itemDestination = GetTVIfromDependencyObject(e.Source as DependencyObject);
                if (itemDestination != null)
                {

                    //Get all items to be dragged
                    ArrayList itemsToDrag = e.Data.GetData(typeof(ArrayList)) as ArrayList;

                    //make a copy for the allowed drags
                    ArrayList allowedItemsToDrag = (ArrayList)itemsToDrag.Clone();

                    //filter the items that can be dragged
                    FilterItemsForDrop(allowedItemsToDrag, false);

                    //no item can be dropped here
                    if (!IsDropPossible(allowedItemsToDrag, itemDestination))
                    {
                        // Drop refused. Effect None shows the no-drop cursor, and every node
                        // except the one under the pointer loses any drag highlight left from an
                        // earlier hover.
                        e.Effects = DragDropEffects.None;

                        //reset everything
                        StackPanel header = null;
                        TextBlock strName = null;
                        // GetAllItems(true) includes folders, so every node in the tree is reset,
                        // not only leaf items.
                        List<WPFTreeViewItem> allItems = GetAllItems(true);
                        for (int i = 0; i < allItems.Count; i++)
                        {
                            if (allItems[i] != itemDestination)
                            {
                                //set background and foreground to it's default values
                                allItems[i].Padding = new Thickness(0, 0, 0, 0);
                                header = allItems[i].Header as StackPanel;
                                // Header layout assumed throughout this class: a StackPanel whose
                                // child 0 is the icon Image and child 1 is the name TextBlock. A
                                // header without this layout throws here, and the catch below
                                // reports it.
                                strName = (header.Children[1] as TextBlock);//here is the element with the string
                                strName.Foreground = Brushes.Black;
                                allItems[i].Background = null;
                            }
                        }
                    }
                    else
                    {
                        // Drop allowed. The destination is painted with the drag-preview brushes
                        // and gets a bottom padding of 6, while every other node is reset to black
                        // text, no background and zero padding, so only one item is highlighted at
                        // a time.
                        e.Effects = DragDropEffects.Move;

                        StackPanel itemDestinationHeader = itemDestination.Header as StackPanel;
                        TextBlock itemDestinationHeaderName = null;
                        // Folders get no preview highlight. A drop on a folder nests the items
                        // inside it rather than placing them after it.
                        if (itemDestination.HasStatus(TreeViewItemStatus.kFolder) == false)
                        {
                            itemDestinationHeaderName = (itemDestinationHeader.Children[1] as TextBlock);//here is the element with the string
                            itemDestinationHeaderName.Foreground = this.FindResource("TreeViewForegroundDragPreview") as Brush;
                            itemDestination.Padding = new Thickness(0, 0, 0, 6);
                            // FindResource throws when the key cannot be found in the resource
                            // lookup; that exception lands in the catch below.
                            itemDestination.Background = this.FindResource("TreeViewBackgroundDragPreview") as Brush;
                        }
                        
                        //reset everything but the allowed items
                        List<WPFTreeViewItem> items = GetAllItems(true);
                        for (int i = 0; i < items.Count; i++)
                        {
                            if (items[i] != itemDestination)
                            {
                                //set background and foreground to it's default values
                                items[i].Padding = new Thickness(0, 0, 0, 0);
                                itemDestinationHeader = items[i].Header as StackPanel;
                                itemDestinationHeaderName = (itemDestinationHeader.Children[1] as TextBlock);//here is the element with the string
                                itemDestinationHeaderName.Foreground = Brushes.Black;
                                items[i].Background = null;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are reported through ExceptionHandler so they do not escape into the
                // drag-and-drop loop.
                ExceptionHandler.Handle(ex);
            }
            // Handled is set even after an exception, so later DragOver handlers that skip handled
            // events do not change the effect.
            e.Handled = true;
        }

        /// <summary>
        /// When the pointer leaves the tree, sets the effect to Move and marks the event handled.
        /// Highlight reset happens only in the drag-over handler.
        /// </summary>
        void WPFTreeView_PreviewDragLeave(object sender, DragEventArgs e)
        {
            try
            {
                // Move is the only effect this tree uses; MouseMove starts every drag with
                // DragDropEffects.Move.
                e.Effects = DragDropEffects.Move;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Starts a drag as soon as the mouse moves with the left button down, unless AllowDrop is
        /// off or a rename box is open. DoDragDrop is synchronous, so the drop handlers run and
        /// finish before the call returns.
        /// </summary>
        void WPFTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (AllowDrop && !EditingTVI && e.LeftButton == MouseButtonState.Pressed)
                {
                    // With a Ctrl-built selection, the whole selection is dragged. The clone keeps
                    // the payload fixed while Deselect removes entries from SelectedTVItems during
                    // the drop.
                    if (SelectedTVItems.Count > 0)
                        DragDrop.DoDragDrop(this, SelectedTVItems.Clone(), DragDropEffects.Move);
                    else
                    {
                        // Without a selection, the single item under the pointer is wrapped in an
                        // ArrayList, because both drop handlers read the payload as
                        // GetData(typeof(ArrayList)).
                        ArrayList itemsToDrag = new ArrayList();
                        itemsToDrag.Add(GetTVIfromDependencyObject(e.Source as DependencyObject));
                        DragDrop.DoDragDrop(this, itemsToDrag, DragDropEffects.Move);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Moves the dragged items in this WPF tree and records each move in the stored structure
        /// data. Afterwards the tree is rebuilt from that data, and for the level tree the work
        /// plane tree is refreshed as well.
        /// </summary>
        void WPFTreeView_Drop(object sender, DragEventArgs e)
        {
            // The safe-code block covers the whole drop, including the DropNodeOn calls and
            // Refresh. EndSafeCode comes after the catch, so the pair is closed even when
            // something throws.
            LocalTransactionManager.BeginSafeCode();
            try
            {
                // Same source-to-item resolution as in drag-over. A drop on the empty area gives
                // null, and nothing moves.
                WPFTreeViewItem itemDestination = GetTVIfromDependencyObject(e.Source as DependencyObject);
                if (itemDestination != null)
                {
                    ArrayList itemsToDrag = e.Data.GetData(typeof(ArrayList)) as ArrayList;
                    ArrayList allowedItemsToDrag = (ArrayList)itemsToDrag.Clone();

                    // Passing true also deselects items dropped from the list because an ancestor
                    // of theirs is dragged too. They still move, carried inside that ancestor.
                    FilterItemsForDrop(allowedItemsToDrag, true);

                    // One invalid item cancels the whole drop; no item is moved.
                    if (IsDropPossible(allowedItemsToDrag, itemDestination))
                    {
                        // Puts the items in descending order of tree position (see
                        // myWPFTreeViewItemComparer); both insertion loops below rely on this
                        // order.
                        SortItemsForDrop(allowedItemsToDrag);

                        // Set when a level move has been mirrored to the work plane tree, so that
                        // tree is refreshed once after the loop rather than once per item.
                        bool bRefreshWPFWorkPlaneControl = false;

                        //drag further only allowed items

                        if (itemDestination.HasStatus(TreeViewItemStatus.kFolder))
                        {
                            // Dropping on a folder makes the items its first children, in sorted
                            // order. For items at tree positions 3 and 7 the sorted list is [7,
                            // 3]: the item from position 7 goes to child index 0 and the one from
                            // position 3 to index 1.
                            int i = 0;

                            foreach (WPFTreeViewItem item in allowedItemsToDrag)
                            {
                                //remove it from the tree where it was
                                if (item.Parent is TreeViewItem)
                                    (item.Parent as TreeViewItem).Items.Remove(item);
                                else
                                    this.Items.Remove(item);

                                //add it to the tree at the destination path
                                itemDestination.Items.Insert(i, item);
                                // Counts the inserted items, so each next item goes directly after
                                // the previous one instead of pushing it down.
                                i++;
                                
                                // Expanded so the moved items can be seen at once in their new
                                // folder.
                                itemDestination.IsExpanded = true;
                                
                                //deselect it
                                Deselect(item);

                                // Records the move in the stored data under the active structure,
                                // using the same source and destination names as the WPF move
                                // above.
                                ProjectExplorerCommands.DropNodeOn(ProjectExplorerInquirer.GetActiveStructureName(), TVType,
                                                                   item.TVIName, itemDestination.TVIName, true);
                                
                                // In the level tree, each move is sent again for the work plane
                                // tree with the same names, and that tree is refreshed after the
                                // loop.
                                if (TreeViewType.kLevel == this.TVType)
                                {
                                    ProjectExplorerCommands.DropNodeOn(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane,
                                                                   item.TVIName, itemDestination.TVIName, true);
                                    bRefreshWPFWorkPlaneControl = true;
                                }

                            }
                        }
                        else
                        {
                            // A non-folder destination takes the items as siblings directly after
                            // it. insertIndex keeps their sorted order, so a sorted list [A, B]
                            // ends up as destination, A, B.
                            int insertIndex = 0;
                            foreach (WPFTreeViewItem item in allowedItemsToDrag)
                            {
                                //remove it from the tree where it was
                                if (item.Parent is TreeViewItem)
                                    (item.Parent as TreeViewItem).Items.Remove(item);
                                else
                                    this.Items.Remove(item);

                                // The destination's index is looked up again for each item,
                                // because removing an item from the same collection can shift the
                                // destination's position.
                                if (itemDestination.Parent is WPFTreeView)
                                {
                                    // Example: with the destination at root index 2, the first
                                    // item is inserted at 3 and the second at 4.
                                    int itemDestinationIndex = this.Items.IndexOf(itemDestination) + 1;
                                    this.Items.Insert(itemDestinationIndex + insertIndex, item);
                                    insertIndex++;
                                }
                                else if (itemDestination.Parent is WPFTreeViewItem)
                                {
                                    //find out where the item should be inserted
                                    WPFTreeViewItem anchorItem = (itemDestination.Parent as WPFTreeViewItem);
                                    if(anchorItem != null)
                                    {
                                        // Same placement inside the destination's parent item:
                                        // right after the destination, offset by the number
                                        // already inserted.
                                        int insertWhere = anchorItem.Items.IndexOf(itemDestination) + 1;
                                        anchorItem.Items.Insert(insertWhere + insertIndex, item);
                                        insertIndex++;
                                    }
                                }

                                //deselect it
                                Deselect(item);

                                ProjectExplorerCommands.DropNodeOn(ProjectExplorerInquirer.GetActiveStructureName(), TVType,
                                                                   item.TVIName, itemDestination.TVIName, true);

                                if(TreeViewType.kLevel == this.TVType)
                                {
                                    ProjectExplorerCommands.DropNodeOn(ProjectExplorerInquirer.GetActiveStructureName(),
                                                                       TreeViewType.kWorkPlane,
                                                                       item.TVIName, itemDestination.TVIName, true);
                                    bRefreshWPFWorkPlaneControl = true;
                                }
                            }
                        }

                        // Rebuilds the tree from the stored data after all moves, so the WPF nodes
                        // end up matching what DropNodeOn recorded.
                        Refresh();

                        // The work plane tree is looked up through Utils.GetTree; when the lookup
                        // returns null, the refresh is skipped.
                        if (bRefreshWPFWorkPlaneControl)
                            if (Utils.GetTree(TreeViewType.kWorkPlane) != null)
                                Utils.GetTree(TreeViewType.kWorkPlane).Refresh();

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the move is reported, and the drop ends with whatever moves
                // were already made.
                ExceptionHandler.Handle(ex);
            }
            // Pairs with the BeginSafeCode at the top of the handler, on both the normal path and
            // the exception path.
            LocalTransactionManager.EndSafeCode();
            e.Handled = true;
        }

        /// <summary>
        /// remove items that exist in an expanded parent to avoid x2 dragdrop action for the same items
        /// </summary>
        /// <param name="items"></param>
        private void FilterItemsForDrop(ArrayList items, bool bDeselectRemovedItems)
        {
            // Removes every item that has an ancestor also in the list, because moving the
            // ancestor already carries it along. Example: [F, C, X] with C inside folder F.
            // Comparing F with C shows that C has F as an ancestor, so C is removed, i is stepped
            // back and F is checked again, giving [F, X].
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = i + 1; j < items.Count; j++)
                {
                    if (IsParentNode((TreeViewItem)items[i], (TreeViewItem)items[j]) == true)
                    {
                        // During a real drop the removed item is also deselected. The hover check
                        // passes false, so the selection stays untouched.
                        if (bDeselectRemovedItems)
                            Deselect((WPFTreeViewItem)items[i]);
                        items.RemoveAt(i);
                        // Stepping i back before the break makes the outer loop's i++ land on the
                        // same index, which now holds the next item.
                        i--;
                        break;
                    }
                    else if (IsParentNode((TreeViewItem)items[j], (TreeViewItem)items[i]) == true)
                    {
                        if (bDeselectRemovedItems)
                            Deselect((WPFTreeViewItem)items[j]);
                        items.RemoveAt(j);
                        // Here too i is stepped back, so the outer loop checks item i again
                        // against the items that remain after the removal.
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes each dragged item's position in the full preorder list, folders included, into
        /// its Tag, then sorts with the descending comparer. Any exception is swallowed, and the
        /// drop continues with the list in whatever order it has.
        /// </summary>
        private void SortItemsForDrop(ArrayList items)
        {
            try
            {
                //set the tag with the item's index position in whole tree including all folders
                List<WPFTreeViewItem> levelsItems = GetAllItems(true);
                int i;
                WPFTreeViewItem wpfTVI;
                for (i = 0; i < items.Count; i++)
                {
                    wpfTVI = items[i] as WPFTreeViewItem;
                    if(wpfTVI != null)
                        wpfTVI.Tag = levelsItems.IndexOf((WPFTreeViewItem)items[i]);
                }

                IComparer myItemComparer = new myWPFTreeViewItemComparer();

                items.Sort(myItemComparer);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Returns true only when every dragged item may go on tviDest; an empty list is accepted.
        /// The checks cover a drop on the item itself, into the item's own subtree, and from
        /// another tree, plus rules specific to work planes and group folders.
        /// </summary>
        private bool IsDropPossible(ArrayList items, WPFTreeViewItem tviDest)
        {
            bool bCanDrag = true;

            // In the work plane tree, the names of the level tree's items are fetched once,
            // outside the loop. Any dragged node with one of those names refuses the drop.
            List<string> levelsInWorkPlaneFolders = null;
            if(TreeViewType.kWorkPlane == TVType)
            {
                LocalTransactionManager.BeginSafeCode();
                levelsInWorkPlaneFolders = ProjectExplorerInquirer.GetAllItems(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                LocalTransactionManager.EndSafeCode();
            }

            foreach(WPFTreeViewItem wpfTVI in items)
            {
                // For a group-tree destination, both the destination and the dragged item are
                // looked up in the stored group tree. If their parent folder node is the same
                // object, the drop is refused, since the item already sits in that folder.
                if(tviDest.TVIType == TreeViewItemType.kGroups)
                {
                    // GetTreeParentNode searches the active structure's group tree root for the
                    // node with this name and returns its parent node.
                    GCSNetLib.BuildingStructureTreeObjectData myFolder = 
                        ProjectExplorerInquirer.GetTreeParentNode(ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup), tviDest.TVIName);
                    
                    GCSNetLib.BuildingStructureTreeObjectData itemFolder = 
                        ProjectExplorerInquirer.GetTreeParentNode(ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup), wpfTVI.TVIName);
                    // Casting both sides to object makes this a comparison of references, so the
                    // two lookups must return the very same node.
                    if((object)myFolder == (object)itemFolder)
                    {
                        bCanDrag = false;
                        break;
                    }
                }
                if (wpfTVI != null)
                {
                    // Refused when the item is the destination itself, when the item is an
                    // ancestor of the destination (a folder would move into its own subtree), or
                    // when the item belongs to a different TreeView.
                    if (tviDest == wpfTVI || 
                        IsParentNode(tviDest, wpfTVI) || 
                        (this != GetParentTreeView(wpfTVI)))
                    {
                        bCanDrag = false;
                        break;
                    }
                    else if(TreeViewType.kWorkPlane == TVType)
                    {
                        // A work plane node that shares a name with a level item cannot be moved
                        // in the work plane tree.
                        if(levelsInWorkPlaneFolders.Contains(wpfTVI.TVIName))
                        {
                            bCanDrag = false;
                            break;
                        }
                    }
                }
                else
                {
                    // A null entry in the payload refuses the drop.
                    bCanDrag = false;
                    break;
                }
            }
            return bCanDrag;
        }

        /// <summary>
        /// True when tviParent is a strict ancestor of tvi. The walk starts at tvi's parent and
        /// climbs through TreeViewItem parents until it reaches something that is not a
        /// TreeViewItem, such as the TreeView. For A containing B containing C: (C, A) is true,
        /// while (A, C) and (C, C) are false.
        /// </summary>
        private bool IsParentNode(TreeViewItem tvi, TreeViewItem tviParent)
        {
            bool bResult = false;
            TreeViewItem currentTVI = tvi.Parent as TreeViewItem;

            while (currentTVI != null)
            {
                if (currentTVI == tviParent)
                {
                    bResult = true;
                    break;
                }

                currentTVI = currentTVI.Parent as TreeViewItem;
            }
            return bResult;
        }

        /// <summary>
        /// Climbs logical parents to the first TreeView and returns it, or null for an item with no
        /// parent chain. Each parent below the tree is cast to TreeViewItem, so anything else
        /// between the item and the tree throws.
        /// </summary>
        private TreeView GetParentTreeView(TreeViewItem tvi)
        {
            TreeView wpfTVParent = null;

            DependencyObject doParent = tvi.Parent;
            while (doParent != null)
            {
                if (doParent is TreeView)
                {
                    wpfTVParent = doParent as TreeView;
                    break;
                }

                doParent = ((TreeViewItem)doParent).Parent;
            }
            return wpfTVParent;
        }

        #endregion

        /// <summary>
        /// Maps a click or drag source to its tree item. A header TextBlock or Image leads through
        /// its StackPanel to the item, and an item is returned as it is. Any other element,
        /// including the tree itself, gives null, and callers use that to tell item clicks from
        /// clicks on the empty area.
        /// </summary>
        private WPFTreeViewItem GetTVIfromDependencyObject(DependencyObject ctrl)
        {
            WPFTreeViewItem item = null;

            try
            {
                StackPanel itemDraggedHeader = null;
                // A source inside the header resolves only through the StackPanel parent of the
                // name TextBlock or icon Image; other header content is not recognised.
                if (ctrl is TextBlock)
                {
                    TextBlock newItemSource = ctrl as TextBlock;

                    if (newItemSource != null)
                        itemDraggedHeader = newItemSource.Parent as StackPanel;
                }
                else if (ctrl is Image)
                {
                    Image newItemSource = ctrl as Image;
                    if (newItemSource != null)
                        itemDraggedHeader = newItemSource.Parent as StackPanel;
                }
                else if (ctrl is WPFTreeViewItem)
                {
                    item = ctrl as WPFTreeViewItem;
                }

                //item.Parent here cannot be anything else but a WPFTreeViewItem
                if (itemDraggedHeader != null)
                    item = itemDraggedHeader.Parent as WPFTreeViewItem;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

            return item;
        }

        #region WPFTV doubleclick, mousedown, select methods
        
                #region left mouse click (activate and select)
        /// <summary>
        /// Double-clicking an item's name runs ActivateItem; double-clicks on the icon or elsewhere
        /// do nothing. The event is marked handled whether or not anything was activated.
        /// </summary>
        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            try
            {
                // MouseDevice.Target is the element directly under the pointer, which is what the
                // TextBlock test below needs.
                DependencyObject source = e.MouseDevice.Target as DependencyObject;
                WPFTreeViewItem tvi = GetTVIfromDependencyObject(source);

                if (tvi != null && AcceptActiveItems == true &&
                    source is TextBlock)
                {
                    ActivateItem(tvi);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        void WPFTreeView_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Handles a single click on an item. Without left Ctrl it clears the multi-selection,
        /// toggles folders and may start a rename; with left Ctrl it toggles the item in the
        /// multi-selection. A click that resolves to no item is ignored.
        /// </summary>
        void WPFTreeView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                WPFTreeViewItem tvi = GetTVIfromDependencyObject(e.Source as DependencyObject);
                if(tvi == null)
                    return;

                //if left mouse clicks over a new item, deselect the old selected items
                if (CtrlPressed == false)
                {
                    // The selection is copied first, because Deselect removes entries from
                    // SelectedTVItems, and the list must not change while it is being enumerated.
                    List<TreeViewItem> itemsToRemove = new List<TreeViewItem>();
                    foreach (TreeViewItem item in SelectedTVItems)
                    {
                        itemsToRemove.Add(item);
                    }

                    //deselect old selection
                    foreach (WPFTreeViewItem item in itemsToRemove)
                    {
                        Deselect(item);
                    }

                    //if folder click on it to expand
                    if(tvi.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // An empty folder is kept collapsed instead of being toggled, so it never
                        // shows an open state with no children.
                        if (tvi.Items.Count == 0)
                            tvi.IsExpanded = false;
                        else
                            tvi.IsExpanded = !tvi.IsExpanded;
                    }

                    //a second slow click on the same TreeViewItem starts renaming
                    if (e.Source is TextBlock)
                    {
                        // A rename starts only for a click on the same item's name between 500 and
                        // 1000 ms after the stored click time. Example: clicks at 0 and 300 ms
                        // come too fast, so 300 becomes the stored time; a third click at 900 ms
                        // is 600 ms later and starts renaming.
                        DateTime nowMomentUp = System.DateTime.Now;
                        TimeSpan diff = nowMomentUp - MomentOfLastClick;

                        // A click that starts a rename does not update MomentOfLastClick, so the
                        // stored time stays at the earlier click.
                        if (diff.TotalMilliseconds > 500 && diff.TotalMilliseconds < 1000 && LastClickedItem != null && LastClickedItem == tvi)
                        {
                            // Renaming also needs the panel of this tree's type to be checked out.
                            // The structure tree is not in this list, so its items are never
                            // renamed by clicking.
                            if ((TreeViewType.kLevel == TVType && StructuresControlParent.IsLevelsPanelCheckedOut) ||
                                (TreeViewType.kModelView == TVType && StructuresControlParent.IsModelViewsPanelCheckedOut) ||
                                (TreeViewType.kWorkPlane == TVType && WorkPlanesControlParent.IsWorkPlanesPanelCheckedOut) ||
                                (TreeViewType.kGroup == TVType && StructuresControlParent.IsGroupsPanelCheckedOut) ||
                                (TreeViewType.kQuery == TVType && StructuresControlParent.IsQueriesPanelCheckedOut))
                            {
                                //check if workplane is not default one
                                bool bAllowIt = true;
                                // In the work plane tree, folders named like level folders cannot
                                // be renamed, and only work planes in the user work plane list
                                // can.
                                if (TreeViewType.kWorkPlane == TVType)
                                {
                                    if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                    {
                                        // Category folder names come from the level tree's folders
                                        // in the active structure.
                                        List<string> workplaneFolderNamesList = ProjectExplorerInquirer.GetFolders(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                                        bool bCategoryFolder = workplaneFolderNamesList.Contains(tvi.TVIName);
                                        bAllowIt = !bCategoryFolder;
                                    }
                                    else if (tvi.TVIType == TreeViewItemType.kWorkPlane)
                                    {
                                        // For a work plane item the flag is replaced by membership
                                        // in the user work plane list, so non-user work planes
                                        // refuse the rename.
                                        List<string> workplaneNamesList = ProjectExplorerInquirer.GetUserWorkPlanesNames(ProjectExplorerInquirer.GetActiveStructureName());
                                        bool bCategoryWorkplane = workplaneNamesList.Contains(tvi.TVIName);
                                        bAllowIt = bCategoryWorkplane;
                                    }
                                }

                                if (bAllowIt == true)
                                    StartRenamingTreeViewItem(tvi);
                            }
                        }
                        else
                            MomentOfLastClick = nowMomentUp;

                        // Stored even when a rename starts, so the next click is compared with
                        // this item.
                        LastClickedItem = tvi;


                    }
                    else
                        LastClickedItem = null;
                }
                //if left mouse clicks over a new item and ctrl key is pressed
                else
                {
                    // Ctrl+click only toggles this item's membership in SelectedTVItems; other
                    // selected items and folder expansion are left as they are.
                    ChangeSelectedState(tvi); 
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the built-in TreeView selection empty. The newly selected item is recorded in
        /// LastSelectedItem, unselected and focused. Clearing IsSelected raises this event again
        /// with a null SelectedItem, and the first check ends that call.
        /// </summary>
        private void MyTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // Also catches the re-entry caused by clearing IsSelected below.
                if (SelectedItem == null)
                    return;

                TreeViewItem tvi = SelectedItem as TreeViewItem;
                if (tvi == null)
                    return;

                //just because the style highlights the item differently if it has focus
                LastSelectedItem = tvi as WPFTreeViewItem;
                tvi.IsSelected = false;
                tvi.Focus();

            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion

                #region right mouse click (context menu handling)
        /// <summary>
        /// Builds a new menu on every right-click instead of reusing one, so each entry's enabled
        /// state reflects the current check-out data. An item gets the item menu, the empty tree
        /// area gets the folder menu, and any other source gets no menu.
        /// </summary>
        private void WPFTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // The flag becomes true when the hosting control is disabled, and then no menu
                // opens. When a current structures control exists, only it is checked; the work
                // planes control is checked only when there is none.
                bool controlIsEnabled = false;

                if(Utils.CurrentStructuresControl != null)
                {
                    controlIsEnabled = !Utils.CurrentStructuresControl.IsEnabled;
                }
                else if(Utils.CurrentWorkPlanesControl != null)
                {
                    controlIsEnabled = !Utils.CurrentWorkPlanesControl.IsEnabled;
                }

                if (controlIsEnabled)
                {
                    // With ContextMenu null, WPF has no menu to open for this right-click.
                    ContextMenu = null;
                    return;
                }
                //depending on what the mouse is right clicking, create a TreeViewItem or a TreeView context menu
                WPFTreeViewItem tvi = GetTVIfromDependencyObject(e.Source as DependencyObject);

                if (tvi != null)
                {
                    // Opened here and the event marked handled, so the menu shown is the one just
                    // built for this item.
                    ContextMenu = CreateItemContextMenu(tvi);
                    ContextMenu.IsOpen = true;

                    e.Handled = true;
                }
                else if(e.Source == this)
                {
                    // e.Source is the tree only for clicks on its empty area; clicks on item
                    // elements resolved to an item above.
                    ContextMenu = CreateFolderContextMenu();
                    ContextMenu.IsOpen = true;

                    e.Handled = true;
                }
                else
                    ContextMenu = null;

            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }


        #endregion

        #endregion

        #region Mouse and Keyboard Checking Methods
        /// <summary>
        /// Which kind of tree this instance is. The menu builders, click handlers, rename,
        /// activation and Refresh all branch on it.
        /// </summary>
        public TreeViewType TVType
        {
            get { return m_TVType; }
            set { m_TVType = value; }
        }

        public WPFTreeViewItem ActiveItem
        {
            get { return ActiveTVItem; }
            set { ActiveTVItem = value; }
        }

        /// <summary>
        /// Empty string when no item is active. The model view, level, group and mark/select code
        /// pass the structure tree's ActiveItemName as the structure name in their queries.
        /// </summary>
        public string ActiveItemName
        {
            get
            {
                if (ActiveItem != null)
                {
                    return ActiveItem.TVIName;
                }

                return "";
            }
        }

        /// <summary>
        /// Only the left Ctrl key counts, so right Ctrl+click acts as a plain click.
        /// </summary>
        public bool CtrlPressed
        {
            get
            {
                return System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl);
            }
        }
        #endregion

        #region Create context menu methods
        
        /// <summary>
        /// Read without a null check by the menu builders and the click-rename test for the
        /// non-work-plane trees.
        /// </summary>
        public StructuresControl StructuresControlParent
        {
            get { return WPFStructuresControlParent; }
            set { WPFStructuresControlParent = value; }
        }

        /// <summary>
        /// Read without a null check by the work plane branches of the menu builders and the
        /// click-rename test.
        /// </summary>
        public WorkPlanesControl WorkPlanesControlParent
        {
            get { return WPFWorkPlanesControlParent; }
            set { WPFWorkPlanesControlParent = value; }
        }

        /// <summary>
        /// Menu for a right-click on the empty tree area. Its entries get no Tag, so the folder,
        /// work plane, query and group creators receive null and create at the top level. Every
        /// entry except Create model view is disabled while this tree's panel is not checked out.
        /// </summary>
        private ContextMenu CreateFolderContextMenu()
        {
            ContextMenu res = new ContextMenu();
            MenuItem menuItem;

            // The safe-code block brackets the panel check-out reads below; it is closed after the
            // switch for every tree type.
            LocalTransactionManager.BeginSafeCode();
            switch (TVType)
            {
                case TreeViewType.kModelView:
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                    if (WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    // Create model view has no check-out condition and is always enabled here.
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateModelView, "Create model view"), "Add", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateModelView);
                    res.Items.Add(menuItem);
                    break;

                case TreeViewType.kLevel:
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                    if (WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);
                    break;

                case TreeViewType.kGroup:
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create group"), "CreateNewGroupContextMenu", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateGroup);
                    if(StructuresControlParent.IsGroupsPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                    if (StructuresControlParent.IsGroupsPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    // Show all elements does not depend on a folder; its handler ignores the
                    // sender and acts on all groups of the active structure.
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringShowAllElements, "Show all elements"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_ShowAllElements);
                    if (StructuresControlParent.IsGroupsPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);
                    break;

                case TreeViewType.kQuery:
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateQuery, "Create query"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateQuery);
                    if (this.WPFStructuresControlParent.IsQueriesPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                    if (this.WPFStructuresControlParent.IsQueriesPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);
                    break;

                case TreeViewType.kWorkPlane:
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                    if (this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateWorkPlane, "Create work plane"), "CreateWorkPlane", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CreateWorkPlane);
                    if (this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                        menuItem.IsEnabled = false;
                    res.Items.Add(menuItem);
                    break;

                // The structure tree has no background entries, so it gets an empty menu.
                case TreeViewType.kStructure:
                    break;
            }
            LocalTransactionManager.EndSafeCode();
            
            return res;
        }

        /// <summary>
        /// Builds the menu for one item from the tree type, whether the item is a folder, the
        /// multi-selection and check-out queries. Each entry keeps item.TVIName in Tag for its
        /// click handler. In the model view and level trees, a non-empty multi-selection replaces
        /// the normal item menu with Turn on, Turn off and Erase.
        /// </summary>
        private ContextMenu CreateItemContextMenu(WPFTreeViewItem item)
        {
            ContextMenu res = new ContextMenu();
            MenuItem menuItem;

            LocalTransactionManager.BeginSafeCode();
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    
                    // The structure tree passes an empty structure name to both check-out queries
                    // and identifies the structure by the item's name.
                    bool isStructuresPanelCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                                        
                    bool isCurrentStructureCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut("", item.TVIName, TreeViewItemType.kStructure);
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringAdd, "Add"), "Add", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_Add);
                    menuItem.Tag = item.TVIName;
                    // Add follows the check-out state of the structures panel as a whole, not of
                    // the clicked structure.
                    menuItem.IsEnabled = isStructuresPanelCheckedOut;
                    res.Items.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);

                    // Erase needs at least two structures and the clicked one checked out. With a
                    // single structure, GetAllItems(false) counts 1, so the last structure cannot
                    // be erased.
                    if (this.GetAllItems(false).Count < 2 || isCurrentStructureCheckedOut == false)
                        menuItem.IsEnabled = false;

                    menuItem.Tag = item.TVIName;
                    res.Items.Add(menuItem);

                    //edit the structure
                    menuItem = new MenuItem();
                    menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check-Out"), "CheckOutLevel", this);
                    menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                    // Check-Out is offered only while the structure is not yet checked out.
                    menuItem.IsEnabled = !isCurrentStructureCheckedOut;
                    menuItem.Tag = item.TVIName;
                    res.Items.Add(menuItem);
                    break;

                case TreeViewType.kModelView:
                    // Multi-selection menu. Its handlers act on SelectedTVItems, while Tag still
                    // names the right-clicked item.
                    if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOn);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOff);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);


                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else
                        {
                            FolderCheckOutStatus folderCheckOutStatus;
                            // Erase is enabled only when the right-clicked item's folder check-out
                            // status is kAllCheckedOut or kNoContents.
                            folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                            if (FolderCheckOutStatus.kAllCheckedOut != folderCheckOutStatus && folderCheckOutStatus != FolderCheckOutStatus.kNoContents)
                                menuItem.IsEnabled = false;
                        }
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                    }
                    else if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Folder menu. The status is read once and reused by Erase and Check out
                        // below.
                        FolderCheckOutStatus folderCheckOutStatus;
                        folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                        //create folder
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                        // Creating a subfolder needs only the model views panel to be checked out,
                        // not the folder's contents.
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        //turn on / off folder
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOn);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOff);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        //erase folder
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "EraseFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        // Erasing a folder needs the panel checked out and a status other than
                        // kNoneCheckedOut or kSomeCheckedOut.
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else if (FolderCheckOutStatus.kNoneCheckedOut == folderCheckOutStatus || FolderCheckOutStatus.kSomeCheckedOut == folderCheckOutStatus)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        //check out folder contents
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOutFolderContents, "Check out"), "CheckOutFolderContents", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOutFolderContents);
                        menuItem.Tag = item.TVIName;
                        // Check out is the counterpart of Erase: it is disabled once the whole
                        // content is checked out or when there is nothing to check out.
                        if (FolderCheckOutStatus.kAllCheckedOut == folderCheckOutStatus || folderCheckOutStatus == FolderCheckOutStatus.kNoContents)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        //folder properties
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_FolderProperties);
                        menuItem.Tag = item.TVIName;
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);
                    }
                    else
                    {
                        // Single model view item. Both check-out states are looked up under the
                        // active structure taken from the structure tree.
                        bool itemIsCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName, TreeViewItemType.kModelView);
                        bool itemIsPartiallyCheakedOut = ProjectExplorerInquirer.IsItemPartiallyCheckedOut(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName, TreeViewItemType.kModelView);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOn);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOff);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);


                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        // Erase requires a full check-out of the item; a partial check-out is not
                        // enough.
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false || itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRename, "Rename"), "Rename", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Rename);
                        menuItem.Tag = item.TVIName;
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check-Out"), "CheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                        // Check-Out is disabled once the item is fully checked out, but stays
                        // available after a partial check-out.
                        if (itemIsCheckedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringPartialCheckOut, "Partial Check-Out"), "PartiallyCheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_PartiallyCheckOut);
                        // Partial Check-Out is offered only while the item has neither kind of
                        // check-out.
                        if (itemIsCheckedOut == true || itemIsPartiallyCheakedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Properties);
                        if (this.WPFStructuresControlParent.IsModelViewsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);
                    }
                    break;

                case TreeViewType.kLevel:
                    // Same reduced multi-selection menu as in the model view tree, governed by the
                    // levels panel.
                    if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOn);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnItemsOff);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);


                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else
                        {
                            FolderCheckOutStatus folderCheckOutStatus;
                            // The folder status is queried for the right-clicked item's name, even
                            // when that item is not a folder.
                            folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                            if (FolderCheckOutStatus.kAllCheckedOut != folderCheckOutStatus && folderCheckOutStatus != FolderCheckOutStatus.kNoContents)
                                menuItem.IsEnabled = false;
                        }
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                    }
                    else if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Level folder menu. Its rules mirror the model view folder menu, with the
                        // levels panel in place of the model views panel.
                        FolderCheckOutStatus folderCheckOutStatus;
                        folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOn);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOff);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "EraseFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else if (FolderCheckOutStatus.kNoneCheckedOut == folderCheckOutStatus || FolderCheckOutStatus.kSomeCheckedOut == folderCheckOutStatus)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        //check out folder contents
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOutFolderContents, "Check out"), "CheckOutFolderContents", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOutFolderContents);
                        menuItem.Tag = item.TVIName;
                        if (FolderCheckOutStatus.kAllCheckedOut == folderCheckOutStatus || folderCheckOutStatus == FolderCheckOutStatus.kNoContents)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        //folder properties
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_FolderProperties);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);
                    }
                    else
                    {
                        // Single level item. Its full and partial check-out states gate
                        // activation, copying, erasing and check-out below.
                        bool itemIsCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName, TreeViewItemType.kLevel);
                        bool itemIsPartiallyCheakedOut = ProjectExplorerInquirer.IsItemPartiallyCheckedOut(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName, TreeViewItemType.kLevel);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringActivateLevel, "Activate"), "ActivateLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_ActivateItem);
                        menuItem.Tag = item.TVIName;
                        // Bold marks Activate as the main action; double-clicking a level calls
                        // the same ActivateLevel through ActivateItem.
                        menuItem.FontWeight = FontWeights.Bold;
                        //cannot activate a level that is not checked out
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        else if (item.HasStatus(TreeViewItemStatus.kActive))
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        // Both Activate and Deactivate need the level fully or partly checked out.
                        // Activate is disabled for the level already marked kActive and Deactivate
                        // for one that is not, so at most one of the two is enabled.
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringDeactivateLevel, "Deactivate"), "DeactivateLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_DeactivateLevel);
                        menuItem.Tag = item.TVIName;
                        //cannot deactivate a level that is not checked out
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        else if (item.HasStatus(TreeViewItemStatus.kActive) == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        //separator
                        res.Items.Add(new Separator());

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateLevel, "Create level above"), "CreateLevelAboveContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateLevelAbove);

                        // Create level above is disabled for a base level, and Create level below
                        // for a level that has a base level; both also need the levels panel
                        // checked out.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false ||
                            ProjectExplorerInquirer.LevelIsABaseLevel(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName) == true)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateLevelBelow, "Create level below"), "CreateLevelBelowContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateLevelBelow);

                        // This query takes the structure name from the structure tree's active
                        // item, while the Create-above check uses GetActiveStructureName.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false ||
                            ProjectExplorerInquirer.LevelHasABaseLevel(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName) == true)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCopyLevelAbove, "Copy level above"), "CopyLevelAboveContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CopyLevelAbove);

                        // Copying also requires the level itself to be fully checked out, on top
                        // of the base-level rules used for creation.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false ||
                            ProjectExplorerInquirer.LevelIsABaseLevel(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName) == true || itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCopyLevelBelow, "Copy level below"), "CopyLevelBelowContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CopyLevelBelow);

                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false ||
                            ProjectExplorerInquirer.LevelHasABaseLevel(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName) == true || itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;

                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);


                        //separator
                        res.Items.Add(new Separator());

                        // Stays 0 when the level object has no model view, which leaves Show
                        // enabled and Hide disabled.
                        int modelviewBoxStatus = 0;

                        //turn show/hide model view box
                        GCSNetLib.LevelObject levelObj = ProjectExplorerInquirer.GetLevelObject(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, item.TVIName);
                        if (levelObj.ModelView != null)
                        {
                            modelviewBoxStatus = levelObj.ModelView.ModelViewBoxVisibility;
                        }

                        //show the model view box
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringShowModelViewBox, "Show model view box"), "ActivateLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_ShowModelViewBox);
                        // Show is disabled when the stored visibility is 1 and Hide when it is 0,
                        // so only the entry that changes the current value is enabled.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false || modelviewBoxStatus == 1)
                            menuItem.IsEnabled = false;
                        
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        //hide the model view box
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringHideModelViewBox, "Hide model view box"), "DeactivateLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_HideModelViewBox);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false || modelviewBoxStatus == 0)
                            menuItem.IsEnabled = false;
                        
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);


                        //separator
                        res.Items.Add(new Separator());

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        // Erasing a level needs both the levels panel and the level itself fully
                        // checked out.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false || itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRename, "Rename"), "Rename", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Rename);
                        menuItem.Tag = item.TVIName;
                        // Rename needs only the levels panel checked out, not the level itself.
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                        {
                            menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        // Mark and Select elements carry no condition for levels, unlike the group
                        // and work plane trees, where they need a check-out.
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringMarkElements, "Mark elements"), "MarkLevelElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_MarkElements);
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSelectElements, "Select elements"), "SelectLevelElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_SelectElements);
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check-Out"), "CheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                        if (itemIsCheckedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringPartialCheckOut, "Partial Check-Out"), "PartiallyCheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_PartiallyCheckOut);
                        if (itemIsCheckedOut == true || itemIsPartiallyCheakedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Properties);
                        if (this.WPFStructuresControlParent.IsLevelsPanelCheckedOut == false)
                        {
                            menuItem.IsEnabled = false;
                        }
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);
                    }
                    break;
                case TreeViewType.kGroup:
                    // Group folder menu. Every entry needs the groups panel checked out, and
                    // Delete folder also needs a folder status of kAllCheckedOut or kNoContents.
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create group"), "CreateNewGroupContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateGroup);
                        if (StructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                        menuItem.Tag = item.TVIName;
                        if (StructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        //turn on / off folder
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOn);
                        if (this.WPFStructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOff);
                        if (this.WPFStructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringDeleteFolder, "Delete folder"), "EraseFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        menuItem.Tag = item.TVIName;
                        if (StructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else
                        {
                            FolderCheckOutStatus folderCheckOutStatus;
                            folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                            // Delete folder stays disabled while any part of the folder's contents
                            // is not checked out.
                            if (FolderCheckOutStatus.kAllCheckedOut != folderCheckOutStatus && folderCheckOutStatus != FolderCheckOutStatus.kNoContents)
                                menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_FolderProperties);
                        if (this.WPFStructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                    }
                    else
                    {
                        // Group item. Both check-out states are queried with the item's own
                        // TVIType under the active structure.
                        bool itemIsCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, item.TVIType);
                        bool itemIsPartiallyCheakedOut = ProjectExplorerInquirer.IsItemPartiallyCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, item.TVIType);
                        menuItem = new MenuItem();
                        // Deleting a group needs the group, the groups panel and the group's
                        // contents all checked out.
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringDeleteGroup, "Delete group"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        menuItem.Tag = item.TVIName;
                        //cannot delete a group that is not checked out
                        if (itemIsCheckedOut == false || StructuresControlParent.IsGroupsPanelCheckedOut == false ||
                            ProjectExplorerInquirer.IsGroupContentCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName) == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringAddElements, "Add elements"), "AddElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_AddElements);
                        menuItem.Tag = item.TVIName;
                        // Adding, removing, marking and selecting elements need at least a partial
                        // check-out of the group.
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRemoveElements, "Remove elements"), "RemoveElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_RemoveElements);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRename, "Rename"), "Rename", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Rename);
                        menuItem.Tag = item.TVIName;
                        // Rename and Properties follow only the groups panel's check-out state.
                        if (this.StructuresControlParent.IsGroupsPanelCheckedOut == false)
                        {
                            menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringMarkElements, "Mark elements"), "MarkLevelElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_MarkElements);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSelectElements, "Select elements"), "SelectLevelElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_SelectElements);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check-Out"), "CheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == true)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringPartialCheckOut, "Partial Check-Out"), "PartiallyCheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_PartiallyCheckOut);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == true || itemIsPartiallyCheakedOut == true)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Properties);
                        menuItem.Tag = item.TVIName;
                        if (this.StructuresControlParent.IsGroupsPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);
                    }
                    break;

                case TreeViewType.kQuery:
                    // Query folder menu. It follows the same pattern as group folders, with the
                    // queries panel and a Create query entry.
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewQuery, "Create query"), "CreateNewGroupContextMenu", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateQuery);
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                        menuItem.Tag = item.TVIName;
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        //turn on / off folder
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOn);
                        if (this.WPFStructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOff);
                        if (this.WPFStructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringDeleteFolder, "Delete folder"), "EraseFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        menuItem.Tag = item.TVIName;
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else
                        {
                            FolderCheckOutStatus folderCheckOutStatus;
                            folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                            if (FolderCheckOutStatus.kAllCheckedOut != folderCheckOutStatus && folderCheckOutStatus != FolderCheckOutStatus.kNoContents)
                                menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_FolderProperties);
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                    }
                    else
                    {
                        // Query item. Execute needs only the queries panel checked out, while
                        // Delete needs only the query itself checked out.
                        bool itemIsCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, item.TVIType);
                        bool itemIsPartiallyCheakedOut = ProjectExplorerInquirer.IsItemPartiallyCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, item.TVIType);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringExecuteQuery, "Execute"), "Execute", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Execute);
                        menuItem.Tag = item.TVIName;
                        // Execute opens the same query dialog as Properties, with 1 instead of 0
                        // as the third argument.
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringDeleteQuery, "Delete query"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        menuItem.Tag = item.TVIName;
                        //cannot delete a query that is not checked out
                        if (itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRename, "Rename"), "Rename", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Rename);
                        menuItem.Tag = item.TVIName;
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                        {
                            menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check-Out"), "CheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == true)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringPartialCheckOut, "Partial Check-Out"), "PartiallyCheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_PartiallyCheckOut);
                        menuItem.Tag = item.TVIName;
                        if (itemIsCheckedOut == true || itemIsPartiallyCheakedOut == true)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Properties);
                        menuItem.Tag = item.TVIName;
                        if (this.StructuresControlParent.IsQueriesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Work plane folders whose names match level folders are category folders.
                        // They cannot get new subfolders, be erased or have their contents checked
                        // out.
                        List<string> workplaneFolderNamesList = ProjectExplorerInquirer.GetFolders(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                        bool bCategoryFolder = workplaneFolderNamesList.Contains(item.TVIName);
                        
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateFolder, "Create folder"), "CreateFolder", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateFolder);
                        if(bCategoryFolder || this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOn, "Turn on"), "ViewOn", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOn);
                        if(this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringTurnOff, "Turn off"), "ViewOff", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_TurnFolderOff);
                        if(this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        if(bCategoryFolder || this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        else
                        {
                            FolderCheckOutStatus folderCheckOutStatus;
                            folderCheckOutStatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);

                            // Reached only when bCategoryFolder is false, so here the folder
                            // status alone decides.
                            if(bCategoryFolder || FolderCheckOutStatus.kAllCheckedOut != folderCheckOutStatus && folderCheckOutStatus != FolderCheckOutStatus.kNoContents)
                                menuItem.IsEnabled = false;
                        }
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateWorkPlane, "Create work plane"), "CreateWorkPlane", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CreateWorkPlane);
                        // Creating a work plane inside a folder is allowed in category folders as
                        // well, and needs only the panel checked out.
                        if (this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOutFolderContents, "Check out"), "CheckOutFolderContents", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOutFolderContents);
                        menuItem.Tag = item.TVIName;
                        FolderCheckOutStatus folderCheckOutstatus = ProjectExplorerInquirer.GetFolderCheckOutStatus(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, this.TVType);
                        if(bCategoryFolder || FolderCheckOutStatus.kAllCheckedOut == folderCheckOutstatus || folderCheckOutstatus == FolderCheckOutStatus.kNoContents)
                            menuItem.IsEnabled = false;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_FolderProperties);
                        if (this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                    }
                    else
                    {
                        // Only user work planes, the names returned by GetUserWorkPlanesNames, may
                        // be renamed or erased.
                        List<string> userWorkplaneNames = ProjectExplorerInquirer.GetUserWorkPlanesNames(ProjectExplorerInquirer.GetActiveStructureName());
                        bool isUserWorkplane = userWorkplaneNames.Contains(item.TVIName);

                        bool itemIsCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, TreeViewItemType.kWorkPlane);
                        bool itemIsPartiallyCheakedOut = ProjectExplorerInquirer.IsItemPartiallyCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), item.TVIName, TreeViewItemType.kWorkPlane);

                        //here is the rename
                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringRename, "Rename"), "Rename", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Rename);
                        menuItem.Tag = item.TVIName;
                        if (isUserWorkplane == false || this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                        {
                            menuItem.IsEnabled = false;
                        }
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringErase, "Erase"), "Remove", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Delete);
                        // Erase checks the item's own full check-out instead of the panel's state.
                        if (isUserWorkplane == false || itemIsCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        res.Items.Add(new Separator());

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringWorkPlaneAttachElements, "Attach elements"), "WorkPlanesAttach", this);
                        // Attach and Detach reuse ContextMenu_AddElements and
                        // ContextMenu_RemoveElements, which branch to the work plane methods for
                        // this tree type.
                        menuItem.Click += new RoutedEventHandler(ContextMenu_AddElements);
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringWorkPlaneDetachElements, "Detach elements"), "WorkPlanesDetach", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_RemoveElements);
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringMarkElements, "Mark elements"), "MarkLevelElements", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_MarkElements);
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        // Mark points appears only in this menu, and its handler acts only for the
                        // work plane tree.
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringMarkPoints, "Mark points"), "MarkWorkplanePoints", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_MarkPoints);
                        if (itemIsCheckedOut == false && itemIsPartiallyCheakedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        res.Items.Add(new Separator());

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutFolderContents", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_CheckOut);
                        if (itemIsCheckedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringPartialCheckOut, "Partial Check-Out"), "PartiallyCheckOutLevel", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_PartiallyCheckOut);
                        if (itemIsCheckedOut == true || itemIsPartiallyCheakedOut == true)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);

                        menuItem = new MenuItem();
                        menuItem.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringProperties, "Properties"), "Properties", this);
                        menuItem.Click += new RoutedEventHandler(ContextMenu_Properties);
                        if (this.WPFWorkPlanesControlParent.IsWorkPlanesPanelCheckedOut == false)
                            menuItem.IsEnabled = false;
                        menuItem.Tag = item.TVIName;
                        res.Items.Add(menuItem);
                    }

                    break;
            }
            // Closes the block opened before the switch, for every tree type.
            LocalTransactionManager.EndSafeCode();
            
            
            return res;
        }

        /// <summary>
        /// Activates the level named by the entry's Tag through the structures host, then updates
        /// object visibility in a safe-code block. For every other tree type it does nothing.
        /// </summary>
        private void ContextMenu_ActivateItem(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch(TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ActivateLevel(menuItem.Tag.ToString(), true);
                        LocalTransactionManager.BeginSafeCode();
                        // Same visibility update with true and 1 that follows a level double-click
                        // in ActivateItem.
                        GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility(true, 1);
                        LocalTransactionManager.EndSafeCode();
                    }                    
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Only the level tree acts. The level named by Tag is deactivated through the structures
        /// host; no visibility update follows here.
        /// </summary>
        private void ContextMenu_DeactivateLevel(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.DeactivateLevel(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Show and Hide model view box call the same host method and differ only in the true or
        /// false flag; both act only in the level tree.
        /// </summary>
        private void ContextMenu_ShowModelViewBox(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.TurnModelViewBoxVisibilityOnOff(menuItem.Tag.ToString(), true, TVType);
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        private void ContextMenu_HideModelViewBox(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.TurnModelViewBoxVisibilityOnOff(menuItem.Tag.ToString(), false, TVType);
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Add ignores the entry's Tag: the structures host adds a new structure without reference
        /// to the clicked one.
        /// </summary>
        private void ContextMenu_Add(object sender, RoutedEventArgs e)
        {
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    if (StructuresControlParent != null)
                        StructuresControlParent.AddStructure();
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Confirms with the user before any removal, then rebuilds the tree. With a
        /// multi-selection, the selected items are removed. Otherwise the item named by Tag is
        /// looked up, and the confirmation text depends on whether it is a folder or a plain item.
        /// </summary>
        private void ContextMenu_Delete(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.RemoveStructure(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kModelView:
                    if (StructuresControlParent != null && menuItem != null)
                    {
                        if (menuItem.Tag != null)
                        {
                            if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                            {
                                for(int i = 0; i < SelectedTVItems.Count; i++)
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteModelView, "Erase model view");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteModelViewConfirmation, "Delete the selected model views?");
                                    
                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        foreach (WPFTreeViewItem item in SelectedTVItems)
                                        {
                                            StructuresControlParent.RemoveModelViewItem(item.TVIName);
                                        }

                                        Refresh();
                                    }
                                }
                            }
                            else
                            {
                                // The name is looked up so folders can be told from plain items
                                // for the confirmation text. An unknown name removes nothing and
                                // skips the refresh.
                                WPFTreeViewItem item = FindItem(menuItem.Tag.ToString());

                                if (item != null)
                                {
                                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteFolderTitle, "Delete folder");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteFolderText, "Are you sure you want to delete this folder? Erasing the folder will remove all the contained subfolders and objects");
                                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                        {
                                            // The host removal is called with the name, not the
                                            // item, so the stored data decides what goes with the
                                            // folder.
                                            StructuresControlParent.RemoveModelViewItem(menuItem.Tag.ToString());
                                        }
                                    }
                                    else
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteModelView, "Erase model view");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteModelViewConfirmation, "Delete the selected model view?");
                                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                        {
                                            StructuresControlParent.RemoveModelViewItem(menuItem.Tag.ToString());
                                        }
                                    }
                                    Refresh();
                                }
                            }
                        }

                        // Once the model view tree is empty, the host re-evaluates which of its
                        // controls are enabled.
                        if(StructuresControlParent.treeViewModel.Items.Count == 0)
                        {
                            StructuresControlParent.EnableDisableControls();
                        }
                    }
                    break;

                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null)
                    {
                        if (menuItem.Tag != null)
                        {
                            if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                            {
                                string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteLevel, "Erase level");
                                string deleteText = Utils.ReadPrompt(Strings.StringDeleteLevelsConfirmation, "Do you also want to delete all the objects on this level?");
                                // Level deletion offers Yes, No and Cancel, as the message asks
                                // whether the level's objects should go too. Cancel stops.
                                // Otherwise the answer is stored on the host's Tag right before
                                // RemoveTreeLevelItem runs.
                                MessageBoxResult res = System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                if(res != MessageBoxResult.Cancel)
                                {
                                    StructuresControlParent.Tag = res;
                                    foreach (WPFTreeViewItem item in SelectedTVItems)
                                    {
                                        StructuresControlParent.RemoveTreeLevelItem(item.TVIName);
                                    }

                                    Refresh();
                                }
                            }
                            else
                            {
                                WPFTreeViewItem item = FindItem(menuItem.Tag.ToString());

                                if(item != null)
                                {
                                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteFolderTitle, "Delete folder");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteFolderText, "Are you sure you want to delete this folder? Erasing the folder will remove all the contained subfolders and objects");
                                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                        {
                                            StructuresControlParent.RemoveTreeLevelItem(menuItem.Tag.ToString());
                                        }
                                    }
                                    else
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteLevel, "Erase level");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteLevelsConfirmation, "Do you also want to delete all the objects on this level?");
                                        MessageBoxResult res = System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                        if(res != MessageBoxResult.Cancel)
                                        {
                                            StructuresControlParent.Tag = res;
                                            StructuresControlParent.RemoveTreeLevelItem(menuItem.Tag.ToString());
                                        }
                                    }
                                    Refresh();
                                }
                            }
                        }

                        // Removing levels can change the model view tree, so that tree is
                        // refreshed and the host re-evaluates its controls whatever the user
                        // answered.
                        StructuresControlParent.treeViewModel.Refresh();
                        StructuresControlParent.EnableDisableControls();
                    }
                    break;

                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                        {
                            for(int i = 0; i < SelectedTVItems.Count; i++)
                            {
                                string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteQuery, "Erase query");
                                string deleteText = Utils.ReadPrompt(Strings.StringDeleteQueryConfirmation, "Delete the selected query?");

                                if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                {
                                    foreach (WPFTreeViewItem item in SelectedTVItems)
                                    {
                                        StructuresControlParent.RemoveQueriesItem(item.TVIName);
                                    }

                                    Refresh();
                                }
                            }
                        }
                        else
                        {
                            WPFTreeViewItem item = FindItem(menuItem.Tag.ToString());

                            if (item != null)
                            {
                                if (item.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteFolderTitle, "Delete folder");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteFolderText, "Are you sure you want to delete this folder? Erasing the folder will remove all the contained subfolders and objects");
                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        StructuresControlParent.RemoveQueriesItem(menuItem.Tag.ToString());
                                    }
                                }
                                else
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteQuery, "Erase query");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteQueryConfirmation, "Delete the selected query?");
                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        StructuresControlParent.RemoveQueriesItem(menuItem.Tag.ToString());
                                    }
                                }
                                Refresh();
                            }
                        }

                        // An emptied queries tree collapses its expander; Refresh applies the same
                        // rule.
                        if (StructuresControlParent.treeViewQueries.Items.Count == 0)
                        {
                            StructuresControlParent.expanderQueries.IsExpanded = false;
                        }
                    }
                    break;

                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null)
                    {
                        if (menuItem.Tag != null)
                        {
                            if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                            {
                                for(int i = 0; i < SelectedTVItems.Count; i++)
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteGroup, "Erase group");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteGroupConfirmation, "Delete the selected group?");

                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        foreach (WPFTreeViewItem item in SelectedTVItems)
                                        {
                                            StructuresControlParent.RemoveGroupsItem(item.TVIName);
                                        }

                                        Refresh();
                                    }
                                }
                            }
                            else
                            {
                                WPFTreeViewItem item = FindItem(menuItem.Tag.ToString());

                                if (item != null)
                                {
                                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteFolderTitle, "Delete folder");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteFolderText, "Are you sure you want to delete this folder? Erasing the folder will remove all the contained subfolders and objects");
                                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                        {
                                            StructuresControlParent.RemoveGroupsItem(menuItem.Tag.ToString());
                                        }
                                    }
                                    else
                                    {
                                        string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteGroup, "Erase group");
                                        string deleteText = Utils.ReadPrompt(Strings.StringDeleteGroupConfirmation, "Delete the selected group?");
                                        if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                        {
                                            StructuresControlParent.RemoveGroupsItem(menuItem.Tag.ToString());
                                        }
                                    }

                                    Refresh();
                                }
                            }
                        }
                        // An emptied groups tree collapses its expander, as in Refresh.
                        if (StructuresControlParent.treeViewGroups.Items.Count == 0)
                            StructuresControlParent.expanderGroups.IsExpanded = false;
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    // Work plane removal goes through WorkPlanesControlParent. With a
                    // multi-selection, one confirmation covers all selected work planes.
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        if (SelectedTVItems != null && SelectedTVItems.Count > 0)
                        {
                            string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteWorkingPlane, "Erase working plane");
                            string deleteText = Utils.ReadPrompt(Strings.StringDeleteWorkingPlaneConfirmation, "Delete the selected working planes?");

                            if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                            {
                                foreach (WPFTreeViewItem item in SelectedTVItems)
                                {
                                    WorkPlanesControlParent.RemoveTreeWorkPlaneItem(item.TVIName);
                                }

                                Refresh();
                            }
                        }
                        else
                        {
                            WPFTreeViewItem item = FindItem(menuItem.Tag.ToString());

                            if (item != null)
                            {
                                if (item.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteFolderTitle, "Delete folder");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteFolderText, "Are you sure you want to delete this folder? Erasing the folder will remove all the contained subfolders and objects");
                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        WorkPlanesControlParent.RemoveTreeWorkPlaneItem(menuItem.Tag.ToString());
                                    }
                                }
                                else
                                {
                                    string deleteTitle = Utils.ReadPrompt(Strings.StringDeleteWorkingPlane, "Erase working plane");
                                    string deleteText = Utils.ReadPrompt(Strings.StringDeleteWorkingPlaneConfirmation, "Delete the selected working planes?");
                                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(deleteText, deleteTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
                                    {
                                        WorkPlanesControlParent.RemoveTreeWorkPlaneItem(menuItem.Tag.ToString());
                                    }
                                }

                                Refresh();
                            }
                        }


                    }
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The model view and level trees forward to TurnItemsOnOff, which uses the selection when
        /// more than one item is selected and the Tag name otherwise.
        /// </summary>
        private void ContextMenu_TurnItemsOn(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        TurnItemsOnOff(menuItem.Tag.ToString(), true);
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Counterpart of ContextMenu_TurnItemsOn with false; the other tree types do nothing.
        /// </summary>
        private void ContextMenu_TurnItemsOff(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        TurnItemsOnOff(menuItem.Tag.ToString(), false);
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Each tree type calls its own marking command inside a safe-code block. Levels and groups
        /// take the structure name from the structure tree's active item; work planes take it from
        /// GetActiveStructureName.
        /// </summary>
        private void ContextMenu_MarkElements(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.MarkLevelElements(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.MarkGroupElements(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.MarkWorkplaneLinkedObjects(ProjectExplorerInquirer.GetActiveStructureName(), menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Marks the points linked to the work plane named by Tag; the other tree types do nothing.
        /// </summary>
        private void ContextMenu_MarkPoints(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.MarkWorkplaneLinkedPoints(ProjectExplorerInquirer.GetActiveStructureName(), menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Selects the elements of the level or group named by Tag, inside a safe-code block; work
        /// planes have no select entry.
        /// </summary>
        private void ContextMenu_SelectElements(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.SelectLevelElements(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        LocalTransactionManager.BeginSafeCode();
                        ProjectExplorerCommands.SelectGroupElements(this.WPFStructuresControlParent.treeViewStructure.ActiveItemName, menuItem.Tag.ToString());
                        LocalTransactionManager.EndSafeCode();
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Routes check-out to the host method for this tree type. The work plane tree uses
        /// WorkPlanesControlParent, all other types StructuresControlParent.
        /// </summary>
        private void ContextMenu_CheckOut(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CheckOutStructure(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kModelView:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CheckOutModelView(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CheckOutLevel(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CheckOutQuery(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CheckOutGroup(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                        WorkPlanesControlParent.CheckOutWorkPlane(menuItem.Tag.ToString());
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same routing as ContextMenu_CheckOut, for partial check-out. The structure tree has
        /// none.
        /// </summary>
        private void ContextMenu_PartiallyCheckOut(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.PartiallyCheckOutModelView(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.PartiallyCheckOutLevel(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.PartiallyCheckOutQuery(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.PartiallyCheckOutGroup(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                        WorkPlanesControlParent.PartiallyCheckOutWorkPlane(menuItem.Tag.ToString());
                    break;

                case TreeViewType.kStructure:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Every tree type except structures finds the item by its Tag name and opens the inline
        /// rename box. An unknown name gives null, which StartRenamingTreeViewItem ignores.
        /// </summary>
        private void ContextMenu_Rename(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StartRenamingTreeViewItem(this.FindItem(menuItem.Tag.ToString()));
                    }
                    break;

                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StartRenamingTreeViewItem(this.FindItem(menuItem.Tag.ToString()));
                    }
                    break;

                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StartRenamingTreeViewItem(this.FindItem(menuItem.Tag.ToString()));
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StartRenamingTreeViewItem(this.FindItem(menuItem.Tag.ToString()));
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Shared by the group menu's Add elements and the work plane menu's Attach elements. After
        /// attaching, focus is handed over through Utils.FocusToAcad.
        /// </summary>
        private void ContextMenu_AddElements(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.AddElementsToGroup(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        WorkPlanesControlParent.AddElementsToWorkPlane(menuItem.Tag.ToString());
                        Utils.FocusToAcad();
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kQuery:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Shared by Remove elements for groups and Detach elements for work planes.
        /// </summary>
        private void ContextMenu_RemoveElements(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.RemoveElementsFromGroup(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        WorkPlanesControlParent.RemoveElementsFromWorkPlane(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kQuery:
                    break;

            }
            e.Handled = true;
        }

        /// <summary>
        /// Opens the properties of the item named by Tag through the host for this tree type.
        /// Queries pass 0 as the third argument, whereas Execute and a query double-click pass 1 to
        /// the same method.
        /// </summary>
        private void ContextMenu_Properties(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowModelViewProperties(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowLevelProperties(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowQueriesProperties(menuItem.Tag.ToString(), "", 0, 0);
                    }
                    break;

                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowGroupProperties(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        WorkPlanesControlParent.ShowWorkPlaneProperties(menuItem.Tag.ToString());
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Only the query tree acts, by opening the query dialog with 1 as the third argument.
        /// </summary>
        private void ContextMenu_Execute(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kQuery:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowQueriesProperties(menuItem.Tag.ToString(), "", 1, 0);
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a level through CreateLevel, relative to the level named by Tag; the menu
        /// disables this entry for base levels.
        /// </summary>
        private void ContextMenu_CreateLevelAbove(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    break;

                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CreateLevel(menuItem.Tag.ToString());
                    break;

                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a level below the level named by Tag; the menu disables this entry when that
        /// level has a base level.
        /// </summary>
        private void ContextMenu_CreateLevelBelow(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CreateLevelBelow(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the level named by Tag upward through the structures host; the menu requires a
        /// full check-out of the level.
        /// </summary>
        private void ContextMenu_CopyLevelAbove(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    break;

                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CopyLevelAbove(menuItem.Tag.ToString());
                    break;

                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the level named by Tag downward; the menu disables this entry when the level has
        /// a base level.
        /// </summary>
        private void ContextMenu_CopyLevelBelow(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                        StructuresControlParent.CopyLevelBelow(menuItem.Tag.ToString());
                    break;
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ignores the Tag, so a model view is created the same way from the background menu and
        /// from the folder menu.
        /// </summary>
        private void ContextMenu_CreateModelView(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                    if (StructuresControlParent != null && menuItem != null)
                    {
                        StructuresControlParent.CreateModelView();
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kLevel:
                    break;
                case TreeViewType.kQuery:
                    break;
                case TreeViewType.kGroup:
                    break;
                case TreeViewType.kWorkPlane:
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Opens an undo-enabled safe-code block. With a Tag, the parent node is looked up by name
        /// in the stored tree of this type under the active structure. Without one, as from the
        /// empty-area menu, null is passed and the folder is created at the top level.
        /// </summary>
        private void ContextMenu_CreateFolder(object sender, RoutedEventArgs e)
        {
            LocalTransactionManager.BeginSafeCodeUndo();
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                case TreeViewType.kQuery:
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null)
                    {
                        if (menuItem.Tag != null)
                        {
                            GCSNetLib.BuildingStructureTreeObjectData rootFolder = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                            // The node object found for the Tag name is handed to CreateFolder,
                            // not the name itself.
                            GCSNetLib.BuildingStructureTreeObjectData fatherFolder = ProjectExplorerInquirer.GetTreeNode(rootFolder, menuItem.Tag.ToString());
                            StructuresControlParent.CreateFolder(fatherFolder, TVType);
                        }
                        else
                        {
                            StructuresControlParent.CreateFolder(null, TVType);
                        }
                    }
                    break;
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null)
                    {
                        if (menuItem.Tag != null)
                        {
                            GCSNetLib.BuildingStructureTreeObjectData rootFolder = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                            GCSNetLib.BuildingStructureTreeObjectData fatherFolder = ProjectExplorerInquirer.GetTreeNode(rootFolder, menuItem.Tag.ToString());
                            WorkPlanesControlParent.CreateFolder(fatherFolder, TVType);
                        }
                        else
                        {
                            WorkPlanesControlParent.CreateFolder(null, TVType);
                        }
                    }
                    break;

                case TreeViewType.kStructure:
                    break;
            }
            // Closes the undo-enabled block for all tree types, including the structure tree,
            // which does nothing.
            LocalTransactionManager.EndSafeCode();

            e.Handled = true;
        }

        /// <summary>
        /// Creates a user work plane in the folder named by Tag, or with null when the entry has no
        /// Tag, then updates the current work planes control so the new item appears.
        /// </summary>
        private void ContextMenu_CreateWorkPlane(object sender, RoutedEventArgs e)
        {
            LocalTransactionManager.BeginSafeCode();
            MenuItem menuItem = sender as MenuItem;
            if (WorkPlanesControlParent != null && menuItem != null)
            {
                if (menuItem.Tag != null)
                {
                    GCSNetLib.BuildingStructureTreeObjectData rootFolder = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                    GCSNetLib.BuildingStructureTreeObjectData fatherFolder = ProjectExplorerInquirer.GetTreeNode(rootFolder, menuItem.Tag.ToString());
                    // The folder node found for the Tag is passed by its Name.
                    ProjectExplorerCommands.CreateUserWorkPlane(fatherFolder.Name);
                }
                else
                {
                    ProjectExplorerCommands.CreateUserWorkPlane(null);
                }

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }
            }
            LocalTransactionManager.EndSafeCode();
            e.Handled = true;
        }

        private void ContextMenu_EraseWorkPlane(object sender, RoutedEventArgs e)
        {
            LocalTransactionManager.BeginSafeCodeUndo();
            MenuItem menuItem = sender as MenuItem;
            if (WorkPlanesControlParent != null && menuItem != null)
            {
                if (menuItem.Tag != null)
                {
                    ProjectExplorerCommands.CreateUserWorkPlane(menuItem.Tag.ToString());
                }
                else
                {
                    ProjectExplorerCommands.CreateUserWorkPlane(null);
                }

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }
            }
            LocalTransactionManager.EndSafeCode();
            e.Handled = true;
        }

        /// <summary>
        /// Creates a query in the folder named by Tag, or at the top without one, then rebuilds the
        /// tree. An exception after BeginSafeCodeUndo skips EndSafeCode, Refresh and Handled, and
        /// the catch passes it to ExceptionHandler.HandleSafeCode.
        /// </summary>
        private void ContextMenu_CreateQuery(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                MenuItem menuItem = sender as MenuItem;
                if (StructuresControlParent != null && menuItem != null)
                {
                    if (menuItem.Tag != null)
                    {
                        GCSNetLib.BuildingStructureTreeObjectData rootFolder = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                        GCSNetLib.BuildingStructureTreeObjectData fatherFolder = ProjectExplorerInquirer.GetTreeNode(rootFolder, menuItem.Tag.ToString());
                        StructuresControlParent.CreateQuery(fatherFolder.Name);
                    }
                    else
                    {
                        StructuresControlParent.CreateQuery(null);
                    }
                }
                LocalTransactionManager.EndSafeCode();
                Refresh();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }

        /// <summary>
        /// Same flow as ContextMenu_CreateQuery, creating a group in the folder named by Tag or at
        /// the top level.
        /// </summary>
        private void ContextMenu_CreateGroup(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                MenuItem menuItem = sender as MenuItem;
                if (StructuresControlParent != null && menuItem != null)
                {
                    if (menuItem.Tag != null)
                    {
                        GCSNetLib.BuildingStructureTreeObjectData rootFolder = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                        GCSNetLib.BuildingStructureTreeObjectData fatherFolder = ProjectExplorerInquirer.GetTreeNode(rootFolder, menuItem.Tag.ToString());
                        StructuresControlParent.CreateGroup(fatherFolder.Name);
                    }
                    else
                    {
                        StructuresControlParent.CreateGroup(null);
                    }
                }
                LocalTransactionManager.EndSafeCode();
                Refresh();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }

        /// <summary>
        /// Calls TurnAllGroupsOnOff with false for the active structure, hands focus over through
        /// Utils.FocusToAcad and rebuilds the group tree.
        /// </summary>
        private void ContextMenu_ShowAllElements(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                ProjectExplorerCommands.TurnAllGroupsOnOff(ProjectExplorerInquirer.GetActiveStructureName(), false);
                LocalTransactionManager.EndSafeCode();

                Utils.FocusToAcad();
                e.Handled = true;
                Refresh();

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }

        /// <summary>
        /// Folder properties are opened by the host for this tree type, which receives the folder
        /// name and the tree type; the structure tree does nothing.
        /// </summary>
        private void ContextMenu_FolderProperties(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch(TVType)
            {
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                case TreeViewType.kQuery:
                case TreeViewType.kGroup:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.ShowFolderProperties(menuItem.Tag.ToString(), this.TVType);
                    }
                    break;
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        WorkPlanesControlParent.ShowFolderProperties(menuItem.Tag.ToString(), this.TVType);
                    }
                    break;
            }
            e.Handled = true;

        }

        /// <summary>
        /// Only the model view, level and work plane trees act; the group and query folder menus
        /// have no Check out entry.
        /// </summary>
        private void ContextMenu_CheckOutFolderContents(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            switch (TVType)
            {
                case TreeViewType.kStructure:
                    break;
                case TreeViewType.kModelView:
                case TreeViewType.kLevel:
                    if (StructuresControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        StructuresControlParent.CheckOutFolderContents(menuItem.Tag.ToString(), this.TVType);
                    }
                    break;
                case TreeViewType.kWorkPlane:
                    if (WorkPlanesControlParent != null && menuItem != null && menuItem.Tag != null)
                    {
                        WorkPlanesControlParent.CheckOutFolderContents(menuItem.Tag.ToString(), this.TVType);
                    }
                    break;
            }
            e.Handled = true;
        }
        #endregion

        #region Edit-Rename logic
        /// <summary>
        /// Return or Tab commits a non-empty name, while an empty name keeps focus in the box.
        /// Escape puts back the original name from Tag and commits that, so the host receives the
        /// same old and new name.
        /// </summary>
        void Edit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                WPFTextBox textBox = sender as WPFTextBox;

                if (!string.IsNullOrEmpty(textBox.Text))
                {
                    // LostFocus is detached before committing, because moving focus away
                    // afterwards would otherwise run RenameTreeViewItem a second time.
                    textBox.LostFocus -= new RoutedEventHandler(Edit_LostFocus);

                    RenameTreeViewItem(textBox);
                    Utils.FocusToAcad();

                }
                else
                {
                    // Focus is put back into the box, so editing continues until a name is typed
                    // or Escape is pressed.
                    textBox.Focus();
                }

                e.Handled = true;

            }
            else if (e.Key == Key.Escape)
            {
                WPFTextBox textBox = sender as WPFTextBox;
                // Tag holds the original TVIName, set by StartRenamingTreeViewItem.
                textBox.Text = textBox.Tag.ToString();
                textBox.LostFocus -= new RoutedEventHandler(Edit_LostFocus);

                RenameTreeViewItem(textBox);

                // Focus is handed over only when StructuresControlParent is set.
                if (StructuresControlParent != null)
                    StructuresControlParent.FocusToAcad();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Replaces the text of the given TreeViewItem with an edit box to rename it.
        /// </summary>
        /// <param name="tvi"></param>
        private void StartRenamingTreeViewItem(WPFTreeViewItem tvi)
        {
            // Swaps the header's name TextBlock at index 1 for a WPFTextBox holding the current
            // name, fully selected so typing replaces it. The box's Tag keeps the old name, which
            // every commit path passes as the name to change.
            try
            {

                if (tvi != null)
                {
                    //replace Treeviewitem's text block with a textBox with the same layout
                    WPFTextBox edit = new WPFTextBox();
                    
                    StackPanel tviHeader = tvi.Header as StackPanel;
                    edit.Text = tvi.TVIName;

                    edit.Tag = tvi.TVIName;
                    edit.LostFocus += new RoutedEventHandler(Edit_LostFocus);
                    edit.KeyDown += new KeyEventHandler(Edit_KeyDown);


                    // The TextBlock is removed and the box inserted at the same index, so the icon
                    // at index 0 keeps its place.
                    tviHeader.Children.RemoveAt(1);
                    tviHeader.Children.Insert(1, edit);

                    // Focus must reach the box before SelectAll, so the selected text is shown and
                    // replaced by typing.
                    bool test = edit.Focus();
                    edit.SelectAll();

                    // From here on, moving the mouse with the button down no longer starts a drag.
                    EditingTVI = true;
                    // Read later by RenameTreeViewItem to choose between a folder rename and an
                    // item rename.
                    EditingFolder = (tvi.HasStatus(TreeViewItemStatus.kFolder));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Commits the box's text as the new name of the item named by its Tag, through the host
        /// method for this tree type and item kind. The structure tree has no branch and only
        /// leaves edit mode.
        /// </summary>
        private void RenameTreeViewItem(WPFTextBox edit)
        {
            try
            {
                if (this.TVType == TreeViewType.kLevel)
                {
                    //if rename is not a folder
                    if (EditingFolder == false)
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameLevel(edit.Tag.ToString(), edit.Text);
                    }
                    else
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameFolder(edit.Tag.ToString(), edit.Text, TVType);
                    }
                }

                // This is a new if, not an else-if; a level tree matches none of the branches
                // below, so only one rename runs.
                if (this.TVType == TreeViewType.kModelView)
                {
                    //if rename is not a folder
                    if (EditingFolder == false)
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameModelView(edit.Tag.ToString(), edit.Text);

                    }
                    else
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameFolder(edit.Tag.ToString(), edit.Text, TVType);
                    }
                }
                else if (this.TVType == TreeViewType.kWorkPlane)
                {
                    //if rename is not a folder
                    if (EditingFolder == false)
                    {
                        if (WorkPlanesControlParent != null)
                            WorkPlanesControlParent.RenameWorkPlane(edit.Tag.ToString(), edit.Text);
                    }
                    else
                    {
                        if (WorkPlanesControlParent != null)
                            WorkPlanesControlParent.RenameFolder(edit.Tag.ToString(), edit.Text, TVType);
                    }
                }
                else if (this.TVType == TreeViewType.kGroup)
                {
                    //if rename is not a folder
                    if (EditingFolder == false)
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameGroup(edit.Tag.ToString(), edit.Text);
                    }
                    else
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameFolder(edit.Tag.ToString(), edit.Text, TVType);
                    }
                }
                else if (this.TVType == TreeViewType.kQuery)
                {
                    //if rename is not a folder
                    if (EditingFolder == false)
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameQuery(edit.Tag.ToString(), edit.Text);
                    }
                    else
                    {
                        if (StructuresControlParent != null)
                            StructuresControlParent.RenameFolder(edit.Tag.ToString(), edit.Text, TVType);
                    }
                }

                // Edit mode ends even when no branch ran; an exception above skips this line.
                EditingTVI = false;



            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Commits the current text when the box loses focus. Return, Tab and Escape detach this
        /// handler before committing by themselves.
        /// </summary>
        void Edit_LostFocus(object sender, RoutedEventArgs e)
        {
            WPFTextBox textBox = sender as WPFTextBox;
            this.RenameTreeViewItem(textBox);
            e.Handled = true;
        }
        #endregion
        
        #region Activation methods

        private bool PrepareItemForActivation(WPFTreeViewItem tvi)
        {
            bool result = false;
            try
            {
                //change this to the active level, plus the image
                if (tvi != null && tvi.HasStatus(TreeViewItemStatus.kFolder) == false)
                {
                    StackPanel itemHeader = tvi.Header as StackPanel;
                    Image itemImage = (itemHeader.Children[0] as Image);
                    if (itemImage != null)
                    {
                        tvi.AddStatus(TreeViewItemStatus.kOn);
                        tvi.AddStatus(TreeViewItemStatus.kActive);
                        itemImage.Source = Utils.GetImageFromResource("ViewOn", this);
                    }

                    TextBlock strName = (itemHeader.Children[1] as TextBlock);
                    if (strName != null)
                    {
                        strName.FontWeight = FontWeights.Bold;

                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            return result;
        }

        /// <summary>
        /// Active the given TreeViewItem
        /// </summary>
        /// <param name="tvi">Reference of the TreeViewItem element which will be changed. If null function does nothing</param>
        public void ActivateItem(WPFTreeViewItem tvi)
        {
            // Carries out the tree's double-click action: structures are activated, model views
            // turned on, levels activated, queries opened in execute mode and groups toggled. The
            // model view, level and query branches skip folders, and a null item does nothing.
            try
            {

                if (tvi != null)
                {
                    switch(TVType)
                    {
                        case TreeViewType.kStructure:
                            if (StructuresControlParent != null)
                            {
                                StructuresControlParent.ActivateStructure(tvi.TVIName);
                            }
                            break;
                        case TreeViewType.kModelView:
                            if (StructuresControlParent != null && !tvi.HasStatus(TreeViewItemStatus.kFolder))
                            {
                                // The model view is turned on through the host and the model view
                                // tree refreshed, so the new state shows before visibility is
                                // recomputed.
                                StructuresControlParent.TurnItemOnOff(tvi.TVIName, true, TVType);
                                StructuresControlParent.treeViewModel.Refresh();

                                LocalTransactionManager.BeginSafeCode();
                                // Object visibility is recomputed with true and 1 after model view
                                // and level activation.
                                GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility(true, 1);
                                LocalTransactionManager.EndSafeCode();
                            }
                            break;
                        case TreeViewType.kLevel:
                            if (StructuresControlParent != null && !tvi.HasStatus(TreeViewItemStatus.kFolder))
                            {
                                StructuresControlParent.ActivateLevel(tvi.TVIName, true);
                                LocalTransactionManager.BeginSafeCode();
                                GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility(true, 1);
                                LocalTransactionManager.EndSafeCode();
                            }
                            break;
                        case TreeViewType.kQuery:
                            if (StructuresControlParent != null && !tvi.HasStatus(TreeViewItemStatus.kFolder))
                            {
                                // "Properties" dialogbox used for "Execute" dialog
                                StructuresControlParent.ShowQueriesProperties(tvi.TVIName, "", 1, 0);
                            }
                            break;
                        case TreeViewType.kGroup:
                            if (StructuresControlParent != null)
                            {
                                LocalTransactionManager.BeginSafeCode();
                                // Group double-click toggles visibility: a group whose Visible is
                                // 0 is turned on, any other value turns it off. If the manager,
                                // the current structure or the group is missing, status stays true
                                // and the group is turned on.
                                bool status = true;
                                GCSNetLib.BuildingStructureManager bsm = GCSNetLib.BuildingStructureManager.getBuildingStructureManager();
                                if (bsm != null)
                                {
                                    GCSNetLib.BuildingStructureObject bso = bsm.CurrentBSO;
                                    if (bso != null)
                                    {
                                        //toggle the current visibility of the group
                                        GCSNetLib.ObjectsGroup toggleGroup = bso.GroupsTreeObject.GetStructureItem(tvi.TVIName) as GCSNetLib.ObjectsGroup;
                                        if (toggleGroup != null)
                                            if (toggleGroup.Visible == 0)
                                                status = true;
                                            else
                                                status = false;
                                    }
                                }


                                StructuresControlParent.TurnItemOnOff(tvi.TVIName, status, TVType);

                                StructuresControlParent.treeViewGroups.Refresh();
                                // Visibility here is recomputed with false and 0, unlike the true
                                // and 1 used after level and model view activation.
                                GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility(false, 0);
                                LocalTransactionManager.EndSafeCode();
                            }
                            break;
                    }
                }

                
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }


        }

        /// <summary>
        /// Active the given TreeViewItem
        /// </summary>
        /// <param name="itemName">Name of the TreeViewItem element which will be activated. 
        /// If there is a TreeViewItem from the items list with the same name(text) then it will be activated.</param>
        public void ActivateItem(string itemName)
        {
            // An unknown name gives null from FindItem, which ActivateItem ignores.
            try
            {
                ActivateItem(this.FindItem(itemName));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Deactive the given TreeViewItem
        /// </summary>
        /// <param name="tvi">Reference of the TreeViewItem element which will be deactivated. If null function does nothing</param>
        public void DeactivateItem(WPFTreeViewItem tvi)
        {
            // Restores the item's normal look: the ViewOn icon with kOn added and a normal font
            // weight, then clears ActiveItem. Unlike activation, it makes no call to a host
            // control.
            try
            {

                if (tvi != null)
                {
                    StackPanel itemHeader = tvi.Header as StackPanel;
                    Image itemImage = (itemHeader.Children[0] as Image);
                    if (itemImage != null)
                    {
                        tvi.AddStatus(TreeViewItemStatus.kOn);
                        itemImage.Source = Utils.GetImageFromResource("ViewOn", this);
                    }

                    TextBlock strName = (itemHeader.Children[1] as TextBlock);
                    if (strName != null)
                    {
                        strName.FontWeight = FontWeights.Normal;
                    }

                    this.ActiveItem = null;

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion

        #region Select methods

        /// <summary>
        /// Clears both records of selection: the kSelected status and membership in
        /// SelectedTVItems. Removing an item that is not in the list changes nothing.
        /// </summary>
        private void Deselect(WPFTreeViewItem treeViewItem)
        {
            try
            {
                treeViewItem.RemoveStatus(TreeViewItemStatus.kSelected);

                SelectedTVItems.Remove(treeViewItem);


            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Toggles the item: it is added with kSelected when absent and removed through Deselect
        /// when present, so this method never adds the same item twice.
        /// </summary>
        private void ChangeSelectedState(WPFTreeViewItem treeViewItem)
        {
            try
            {
                if(SelectedTVItems.Contains(treeViewItem) == false)
                {
                    treeViewItem.AddStatus(TreeViewItemStatus.kSelected);
                    SelectedTVItems.Add(treeViewItem);
                }
                else
                {
                    Deselect(treeViewItem);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Depth-first preorder search of currentItem's descendants, not currentItem itself, by
        /// exact, case-sensitive TVIName. The first match wins, so with duplicate names the one met
        /// first from the top is returned. A null currentItem gives null.
        /// </summary>
        public WPFTreeViewItem FindItem(WPFTreeViewItem currentItem, string itemName)
        {
            WPFTreeViewItem foundTVI = null;

            if (currentItem == null)
                return foundTVI;

            try
            {
                for (int i = 0; i < currentItem.Items.Count; i++)
                {
                    WPFTreeViewItem tvi = currentItem.Items[i] as WPFTreeViewItem;

                    if (tvi != null)
                    {
                        if (tvi.TVIName == itemName)
                        {
                            foundTVI = tvi;
                            break;
                        }
                        else
                        {
                            // Recursing before moving to the next sibling is what makes the search
                            // preorder.
                            foundTVI = FindItem(tvi, itemName);
                            if (foundTVI != null)
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            return foundTVI;
        }

        /// <summary>
        /// Same search, starting from the tree's top-level items. Returns null when nothing
        /// matches. Context-menu handlers use it to turn an entry's Tag back into an item.
        /// </summary>
        public WPFTreeViewItem FindItem(string itemName)
        {
            WPFTreeViewItem foundTVI = null;
            try
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    WPFTreeViewItem tvi = this.Items[i] as WPFTreeViewItem;

                    if (tvi != null)
                    {
                        if (tvi.TVIName == itemName)
                        {
                            foundTVI = tvi;
                            break;
                        }
                        else
                        {
                            foundTVI = FindItem(tvi, itemName);
                            if (foundTVI != null)
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            return foundTVI;
        }
        #endregion

        #region GetAllItems
        /// <summary>
        /// Flattens the tree in preorder: each item is followed by all its descendants before its
        /// next sibling. With includeFolders false, folders are left out but still searched.
        /// Example: folder F holding A, then B, gives [F, A, B], or [A, B] without folders;
        /// SortItemsForDrop relies on these positions.
        /// </summary>
        public List<WPFTreeViewItem> GetAllItems(bool includeFolders)
        {
            List<WPFTreeViewItem> result = new List<WPFTreeViewItem>();

            try
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    WPFTreeViewItem tvi = this.Items[i] as WPFTreeViewItem;

                    if (tvi != null)
                    {
                        if (includeFolders)
                        {
                            result.Add(tvi);
                        }
                        else
                        {
                            if (tvi.HasStatus(TreeViewItemStatus.kFolder) == false)
                            {
                                result.Add(tvi);
                            }
                        }

                        // Descendants are appended whether or not the item itself was included, so
                        // leaf items inside folders are never lost.
                        result.AddRange(GetAllSubItems(tvi, includeFolders));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            return result;
        }

        /// <summary>
        /// Same preorder walk below one item, without the item itself. The folder on/off handlers
        /// use it to reach every non-folder item inside a folder.
        /// </summary>
        public List<WPFTreeViewItem> GetAllSubItems(WPFTreeViewItem item, bool includeFolders)
        {
            List<WPFTreeViewItem> result = new List<WPFTreeViewItem>();

            try
            {
                for (int i = 0; i < item.Items.Count; i++)
                {
                    WPFTreeViewItem tvi = item.Items[i] as WPFTreeViewItem;

                    if (tvi != null)
                    {
                        if (!includeFolders)
                        {
                            if (tvi.HasStatus(TreeViewItemStatus.kFolder) == false)
                            {
                                result.Add(tvi);
                            }
                        }
                        else
                        {
                            result.Add(tvi);
                        }

                        result.AddRange(GetAllSubItems(tvi, includeFolders));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

            return result;
        }
        #endregion

        #region TurnItemsOnOff

        /// <summary>
        /// This method performs item turn on/off method
        /// </summary>
        /// <param name="itemName">Name of the item inside the TreeView</param>
        public void TurnItemsOnOff(string itemName, bool turnOn)
        {
            // With two or more selected items, the selection is used and itemName is ignored. With
            // none or one, only the item named itemName is switched. Object visibility is
            // recomputed once at the end, not per item.
            try
            {
                if (SelectedTVItems != null && SelectedTVItems.Count > 1)
                {
                    // All or nothing: one kReadOnly item in the selection leaves every selected
                    // item unchanged, and the visibility update is skipped as well.
                    bool bCantTurnItemsOnOff = false;
                    for (int i = 0; i < SelectedTVItems.Count; i++)
                    {
                        WPFTreeViewItem item = SelectedTVItems[i] as WPFTreeViewItem;
                        if (item != null)
                        {
                            if (item.HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                bCantTurnItemsOnOff = true;
                                break;
                            }
                        }
                    }
                    if (bCantTurnItemsOnOff == false)
                    {
                        foreach (WPFTreeViewItem item in SelectedTVItems)
                        {
                            TurnItemOnOff(item, turnOn);
                        }
                        LocalTransactionManager.BeginSafeCode();
                        // The first argument is true only for the level and model view trees.
                        GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility((TVType == TreeViewType.kLevel || TVType == TreeViewType.kModelView) ? true : false, 0);
                        LocalTransactionManager.EndSafeCode();
                    }
                }
                else
                {
                    WPFTreeViewItem item = this.FindItem(itemName);
                    // A read-only single item is left as it is, but the visibility update still
                    // runs.
                    if (item.HasStatus(TreeViewItemStatus.kReadOnly) == false)
                    {
                        TurnItemOnOff(item, turnOn);
                    }
                    LocalTransactionManager.BeginSafeCode();
                    GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility((TVType == TreeViewType.kLevel || TVType == TreeViewType.kModelView) ? true : false, 0);
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

        }

        /// <summary>
        /// Turns on every non-folder item at any depth below the folder named by Tag, then
        /// recomputes visibility once for the whole folder.
        /// </summary>
        public void ContextMenu_TurnFolderOn(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag != null)
            {
                List<WPFTreeViewItem> allSubItems = GetAllSubItems(this.FindItem(menuItem.Tag.ToString()), false);
                foreach (WPFTreeViewItem item in allSubItems)
                {
                    TurnItemOnOff(item, true);
                }
                LocalTransactionManager.BeginSafeCode();
                GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility((TVType == TreeViewType.kLevel || TVType == TreeViewType.kModelView) ? true : false, 0);
                LocalTransactionManager.EndSafeCode();
            }
        }

        /// <summary>
        /// Counterpart of ContextMenu_TurnFolderOn, switching every non-folder item below the
        /// folder off.
        /// </summary>
        public void ContextMenu_TurnFolderOff(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.Tag != null)
            {
                List<WPFTreeViewItem> allSubItems = GetAllSubItems(this.FindItem(menuItem.Tag.ToString()), false);
                foreach (WPFTreeViewItem item in allSubItems)
                {
                    TurnItemOnOff(item, false);
                }
                LocalTransactionManager.BeginSafeCode();
                GCSNetLib.BuildingStructureFunctionalities.updateObjectsVisibility((TVType == TreeViewType.kLevel || TVType == TreeViewType.kModelView) ? true : false, 0);
                LocalTransactionManager.EndSafeCode();
            }
        }

        /// <summary>
        /// Sets or clears kOn on the item and forwards the change to the host. When
        /// StructuresControlParent is set it is used for any tree type; WorkPlanesControlParent is
        /// used only when it is not. A null item does nothing.
        /// </summary>
        public void TurnItemOnOff(WPFTreeViewItem item, bool turnOn)
        {
            if (item != null)
            {
                if (turnOn)
                {
                    item.AddStatus(TreeViewItemStatus.kOn);
                }
                else
                {
                    item.RemoveStatus(TreeViewItemStatus.kOn);
                }

                if (StructuresControlParent != null)
                {
                    StructuresControlParent.TurnItemOnOff(item.TVIName, turnOn, TVType);

                    // A level change refreshes the model view tree, and a model view change
                    // refreshes the level tree, once for each item switched.
                    if (TVType == TreeViewType.kLevel)
                    {

                        Utils.GetTree(TreeViewType.kModelView).Refresh();
                    }
                    else if (TVType == TreeViewType.kModelView)
                    {
                        Utils.GetTree(TreeViewType.kLevel).Refresh();
                    }
                }
                else if (WorkPlanesControlParent != null)
                {
                    WorkPlanesControlParent.TurnWorkPlaneOnOff(item.TVIName, turnOn);
                }
            }
        }

        #endregion

        #region Refresh
        /// <summary>
        /// Rebuilds this tree from the stored data. The structure tree is rebuilt through the
        /// current structures control; every other type is synchronised with the active structure's
        /// stored tree root of this type. Empty query and group trees then collapse their
        /// expanders.
        /// </summary>
        public void Refresh()
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                switch(this.TVType)
                {
                    case TreeViewType.kStructure:
                        //the structures control does not use acad data to dump in the TV
                        if (Utils.CurrentStructuresControl != null)
                        {
                            // Skipped when no structures control is current, which leaves the
                            // structure tree unchanged.
                            Utils.CurrentStructuresControl.CreateStructuresTree();
                        }
                        break;
                    default:
                        GCSNetLib.BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TVType);
                        // Synchronising rather than clearing and refilling is left to
                        // Utils.SynchronizeWPFTreeWithAS, which receives this tree and the stored
                        // root.
                        Utils.SynchronizeWPFTreeWithAS(this, tree);
                        break;
                }

                // The expanders are checked after the rebuild, so they reflect the new item count.
                if (StructuresControlParent != null && TVType == TreeViewType.kQuery && this.Items.Count == 0)
                {
                    StructuresControlParent.expanderQueries.IsExpanded = false;
                }

                if (StructuresControlParent != null && TVType == TreeViewType.kGroup && this.Items.Count == 0)
                {
                    StructuresControlParent.expanderGroups.IsExpanded = false;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion
    }
}
