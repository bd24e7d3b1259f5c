/*
 * Tree node that shows its name with a state icon and keeps a bit set of TreeViewItemStatus flags
 * that decides its look. Adding or removing a flag restyles the icon and text from the flags, the
 * owning tree's type and the expanded state; expanding, collapsing and mouse-leave restyle it too.
 * A plain click on the node's own icon asks the owning tree to turn it on or off by name. The code
 * takes the header to be a StackPanel whose child 0 is the icon Image and child 1 the name
 * TextBlock.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Welvidex.ProjectExplorer
{
    public partial class WPFTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// Key passed to the owning tree when the node is switched; level nodes display text
        /// derived from it rather than the raw name.
        /// </summary>
        private string tviName;
        /// <summary>
        /// Owning tree: supplies the image resources, the tree type that picks the icon set, the
        /// Ctrl state and the on/off switch.
        /// </summary>
        private WPFTreeView ParentTree;
        private TreeViewItemType tviType;
        /// <summary>
        /// Status flags combined with OR; 0 means none, and only AddStatus and RemoveStatus change
        /// it.
        /// </summary>
        private int TVIStatus;

        /// <summary>
        /// Builds the header, marks folder nodes, then styles the node and hooks the events. The
        /// hover handlers go on the header StackPanel, so hover follows the header row only, not
        /// child nodes.
        /// </summary>
        public WPFTreeViewItem(string sName, WPFTreeView tvParent, TreeViewItemType type)
        {
            tviName = sName;
            ParentTree = tvParent;
            tviType = type;

            if (type == TreeViewItemType.kLevel)
            {
                // Every node starts with the view-on icon; UpdateAccordingToStatus replaces it
                // below with the icon its status calls for.
                this.Header = Utils.CreateStackPanelWithImageAndText(Utils.GetLevelDisplayString(ParentTree, tviName), "ViewOn", ParentTree);
            }
            else
            {
                this.Header = Utils.CreateStackPanelWithImageAndText(TVIName, "ViewOn", ParentTree);
            }

            if (TreeViewItemType.kFolder == tviType)
            {
                // AddStatus already restyles the node; the UpdateAccordingToStatus call below
                // covers nodes without the folder flag.
                this.AddStatus(TreeViewItemStatus.kFolder);
            }

            Thickness tviMargin = new Thickness(0.0, 1.0, 0.0, 1.0);
            this.Margin = tviMargin;

            this.UpdateAccordingToStatus();

            this.Expanded += new RoutedEventHandler(WPFTreeViewItem_Expanded);
            this.Collapsed += new RoutedEventHandler(WPFTreeViewItem_Collapsed);

            // The constructor has no catch, so a header that is not a StackPanel leaves SP null
            // and the event hookup throws here.
            StackPanel SP = this.Header as StackPanel;
            SP.MouseEnter += new MouseEventHandler(WPFTreeViewItem_MouseEnter);
            SP.MouseLeave += new MouseEventHandler(WPFTreeViewItem_MouseLeave);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(WPFTreeViewItem_MouseLeftButtonUp);
        }
        private void WPFTreeViewItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                StackPanel SP = this.Header as StackPanel;
                TextBlock tb = SP.Children[1] as TextBlock;
                if (tb != null)
                {
                    // The hover colour comes from the TreeViewForegroundStyleHover resource;
                    // FindResource throws when it is missing, and the catch hands that to
                    // ExceptionHandler.
                    Brush br = this.FindResource("TreeViewForegroundStyleHover") as Brush;
                    tb.Foreground = br;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        private void WPFTreeViewItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                StackPanel SP = this.Header as StackPanel;
                TextBlock tb = SP.Children[1] as TextBlock;
                if (tb != null)
                {
                    // Black is only a reset; UpdateAccordingToStatus then sets the colour the
                    // status calls for, such as white when selected or red when marked.
                    tb.Foreground = System.Windows.Media.Brushes.Black;
                    UpdateAccordingToStatus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        private void WPFTreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The handler is on the item, so clicks bubbling up from nested items reach it
                // too; the header check below filters those out.
                WPFTreeViewItem item = sender as WPFTreeViewItem;

                if (item != null)
                {
                    // A plain click on this item's own icon, not a nested item's, toggles on/off;
                    // with Ctrl held the click is left for selection handling elsewhere.
                    if (e.Source.GetType().Name == "Image" && ((FrameworkElement)e.Source).Parent == item.Header && !WPFParentTree.CtrlPressed)
                    {
                        bool bOn = true;

                        // The new state is the opposite of the current kOn flag; the tree gets
                        // only the name, not this node.
                        if (item.HasStatus(TreeViewItemStatus.kOn))
                        {
                            bOn = false;
                        }

                        ParentTree.TurnItemsOnOff(item.tviName, bOn);

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

        }
        private void WPFTreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            //Set the images of the tree view items appropriately
            //When the item is expanded a folder icon should be opened.
            UpdateAccordingToStatus();
            // Expanded and Collapsed bubble; marking them handled keeps ancestor nodes from
            // restyling themselves for a child's change.
            e.Handled = true;
        }

        private void WPFTreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
            UpdateAccordingToStatus();
            e.Handled = true;
        }

        public string TVIName
        {
            get
            {
                return tviName;
            }
            set
            {
                tviName = value;
            }
        }

        public TreeViewItemType TVIType
        {
            get
            {
                return tviType;
            }
            set
            {
                tviType = value;
            }
        }

        public WPFTreeView WPFParentTree
        {
            get
            {
                return ParentTree;
            }
            set
            {
                ParentTree = value;
            }
        }

        /// <summary>
        /// Event-handler form of the folder icon refresh: unlike UpdateAccordingToStatus, it shows
        /// the open folder only when the node is expanded and has children, and it affects only
        /// folder nodes.
        /// </summary>
        public void UpdateImage(object sender, RoutedEventArgs e)
        {
            try
            {
                WPFTreeViewItem tvItem = sender as WPFTreeViewItem;

                if (tvItem != null)
                {
                    if (tvItem.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        StackPanel header = tvItem.Header as StackPanel;
                        // The hard cast throws when child 0 is not an Image, and the catch hands
                        // that to ExceptionHandler.
                        Image image = (Image)header.Children[0];

                        if (image != null)
                        {
                            if (tvItem.IsExpanded && tvItem.Items.Count > 0)
                            {
                                image.Source = Utils.GetImageFromResource("FolderOpen", ParentTree);
                            }
                            else
                            {
                                image.Source = Utils.GetImageFromResource("FolderClosed", ParentTree);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Folder nodes take their icon from expansion only and their colours from selection only,
        /// always in normal weight. Other nodes take the icon set from the tree type, and read-only
        /// outranks on; for example, kReadOnly together with kOn still shows the read-only icon.
        /// Their text colour goes by selected, then marked, then read-only, then black, and kActive
        /// makes it bold.
        /// </summary>
        private void UpdateAccordingToStatus()
        {
            try
            {
                // A header that is not a StackPanel makes header null; the Children access then
                // throws into the catch and the node stays unstyled.
                StackPanel header = this.Header as StackPanel;
                Image image = (Image)header.Children[0];
                TextBlock tbName = (TextBlock)header.Children[1];

                if (HasStatus(TreeViewItemStatus.kFolder))
                {
                    if (image != null)
                    {
                        //Set image to open or closed folder depending on
                        //whether the item is expanded or not
                        if (IsExpanded)
                        {
                            image.Source = Utils.GetImageFromResource("FolderOpen", ParentTree);
                        }
                        else
                        {
                            image.Source = Utils.GetImageFromResource("FolderClosed", ParentTree);
                        }
                    }

                    if (tbName != null)
                    {
                        //Set item highlighted or not depending on whether theitem
                        //is selected or not
                        if (HasStatus(TreeViewItemStatus.kSelected))
                        {
                            tbName.Background = System.Windows.Media.Brushes.DarkGray;
                            tbName.Foreground = System.Windows.Media.Brushes.White;
                        }
                        else
                        {
                            tbName.Foreground = System.Windows.Media.Brushes.Black;
                            tbName.Background = System.Windows.Media.Brushes.Transparent;
                        }
                        tbName.FontWeight = FontWeights.Normal;
                    }
                }
                else
                {
                    if (image != null)
                    {
                        //Set image to appropriate Structure or View On/Off style depending on
                        //whether this item is on or not
                        //
                        //For View Groups, set the text to Red if control is Marked to 
                        //indicate that this control contains marked views
                        if (ParentTree.TVType == TreeViewType.kStructures)
                        {
                            if (HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                image.Source = Utils.GetImageFromResource("StructureReadOnly", ParentTree);
                            }
                            else
                            {
                                if (HasStatus(TreeViewItemStatus.kOn))
                                {
                                    image.Source = Utils.GetImageFromResource("StructureOn", ParentTree);
                                }
                                else
                                {
                                    image.Source = Utils.GetImageFromResource("StructureOff", ParentTree);
                                }
                            }
                        }
                        else
                        {
                            if (HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                image.Source = Utils.GetImageFromResource("ViewReadOnly", ParentTree);
                            }
                            else
                            {
                                if (HasStatus(TreeViewItemStatus.kOn))
                                {
                                    image.Source = Utils.GetImageFromResource("ViewOn", ParentTree);
                                }
                                else
                                {
                                    image.Source = Utils.GetImageFromResource("ViewOff", ParentTree);
                                }
                            }
                            // These colours are provisional; the tbName block below sets the final
                            // foreground from the same flags.
                            if (HasStatus(TreeViewItemStatus.kMarked) && ParentTree.TVType == TreeViewType.kGroup)
                            {
                                tbName.Foreground = System.Windows.Media.Brushes.Red;
                            }
                            else if (HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                tbName.Foreground = System.Windows.Media.Brushes.DarkGray;
                            }
                            else
                            {
                                tbName.Foreground = System.Windows.Media.Brushes.Black;
                            }
                        }
                    }

                    if (tbName != null)
                    {
                        // The background is reset first, so a node that was selected loses its
                        // highlight once deselected.
                        tbName.Background = System.Windows.Media.Brushes.Transparent;
                        //Set text to highlighted style if item is selected.  Otherwise,
                        //Set text to Red of the item is marked.   
                        if (HasStatus(TreeViewItemStatus.kSelected))
                        {
                            tbName.Background = System.Windows.Media.Brushes.DarkGray;
                            tbName.Foreground = System.Windows.Media.Brushes.White;
                        }
                        else if (HasStatus(TreeViewItemStatus.kMarked))
                        {
                            tbName.Foreground = System.Windows.Media.Brushes.Red;
                        }
                        else if (HasStatus(TreeViewItemStatus.kReadOnly))
                        {
                            tbName.Foreground = System.Windows.Media.Brushes.Gray;
                        }
                        else
                        {
                            tbName.Foreground = System.Windows.Media.Brushes.Black;
                        }

                        //Set text to Bold style if item represents the current level.
                        if (HasStatus(TreeViewItemStatus.kActive))
                        {
                            tbName.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            tbName.FontWeight = FontWeights.Normal;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// ORs the bit in and restyles only if it was absent; for example, with bit 0b0001 already
        /// set, adding a status whose bit is 0b0100 gives 0b0101.
        /// </summary>
        public void AddStatus(TreeViewItemStatus status)
        {
            if (!(HasStatus(status)))
            {
                TVIStatus = (TVIStatus | (int)status);
                UpdateAccordingToStatus();
            }
        }

        /// <summary>
        /// Clears the bit with AND NOT and restyles only if it was set, so repeated calls do
        /// nothing after the first.
        /// </summary>
        public void RemoveStatus(TreeViewItemStatus status)
        {
            if (HasStatus(status))
            {
                TVIStatus = (TVIStatus & (~(int)status));
                UpdateAccordingToStatus();
            }
        }

        /// <summary>
        /// True if any bit of status is set in TVIStatus; for a value that combines several flags,
        /// one match is enough.
        /// </summary>
        public bool HasStatus(TreeViewItemStatus status)
        {
            return ((0 != (TVIStatus & (int)status)));
        }
    }
}
