using System;
using System.Collections.Generic;
using DotNetRoots;
using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    /// <summary> 
    /// Statuses of checked out folder comparing to checked out items in it:
    /// all items checked out, none of them checked out, some of them checked out
    /// </summary>
    public enum FolderCheckOutStatus
    {
        kNotConnected,
        kAllCheckedOut,
        kNoneCheckedOut,
        kSomeCheckedOut,
        kNoContents
    };

    /// <summary>
    /// Levels Link methods
    /// </summary>
    public enum LinkMethod
    {
        kByWcsZAxis,
        kByWcsXOYPlane
    };

    /// <summary>
    /// A list of utilities used by the ProjectExplorer COM
    /// </summary>
    public static class Utils
    {

        public static bool lastLevelAbove = true;
        /// <summary>
        /// This is read once, when the class is first used, so later changes to the setting are not
        /// picked up.
        /// </summary>
        public static double FormLevelCreationDefaultHeight = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
         public static bool HoldCreateAbove = true;
        public  static bool HoldHeight = true;

        private const double Tolerance = 0.00001;

        /// <summary>
        /// The ProjectExplorer control which is the leading one
        /// </summary>
        public static StructuresControl CurrentStructuresControl;

        /// <summary>
        /// The ProjectExplorer control which is the leading one
        /// </summary>
        public static WorkPlanesControl CurrentWorkPlanesControl;
        
        public static bool wpCreated;
        public static bool wpCollapsed;
        public static bool singleChanged;
        public static bool isSingle;

        /// <summary>
        /// Check if level's main working plane is parallel with XoY plane
        /// </summary>
        /// <param name="level">Level object</param>
        /// <returns>if levels are parallel with XoY </returns>
        public static bool IsLevelPlaneParallelWithXoY(GCSNetLib.LevelObject level)
        {
            bool boolValue = false;
            try
            {
                // With no main working plane, or no plane on it, the result stays false.
                if (level.MainWorkingPlane != null)
                {
                    DSCGEOMCOMLib.plane plane = level.MainWorkingPlane.Plane;
                    if (plane != null)
                    {
                        // A unit vector along Z is the normal of the XoY plane.
                        DSCGEOMCOMLib.Vector3d xOyNormal = new DSCGEOMCOMLib.Vector3dClass();
                        xOyNormal.z = 1.0;

                        // Parallel within Tolerance, so a normal pointing the other way (z = -1)
                        // should also count as parallel.
                        boolValue = plane.Normal.IsParallelTo(xOyNormal, Tolerance);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            return boolValue;
        }

        /// <summary>
        /// The level's display string used in the Hide Levels / Unhide Levels form
        /// </summary>
        /// <param name="tvParent">The treeview containing the level</param>
        /// <param name="sName">the name of the level</param>
        /// <returns>The display string of tyhe level</returns>
        public static string GetLevelDisplayString(WPFTreeView tvParent, string sName)
        {
            string sDisplay = sName;
            try
            {
                // If anything throws before EndSafeCode, HandleSafeCode deals with the open safe
                // block and the caller gets the bare name.
                LocalTransactionManager.BeginSafeCode();

                GCSNetLib.LevelObject level = ProjectExplorerInquirer.GetLevelObject(tvParent.StructuresControlParent.treeViewStructure.ActiveItemName, sName);

                double levelHeight = 0;
                level.CalculateMainPlaneAbsoluteHeight(ref levelHeight);

                // Get display string
                DotNetRoots.Units.UnitsSet currUnitsSet = GCSNetLib.DocumentManager.getCurrentDocument().CurrentDatabase.getUnitsSet();

                string strLength = currUnitsSet.GetUnit(DotNetRoots.Units.Unit.eUnitType.eLength).GetDisplayString(levelHeight, false, false, false, false, ' ');
                string symbol = currUnitsSet.GetUnit(DotNetRoots.Units.Unit.eUnitType.eLength).Symbol;

                string s = sDisplay;

                // For example "Level 1" with a height of 3 and the symbol "m" gives "Level 1
                // (3m)"; no space is inserted between the number and the symbol.
                sDisplay = s + " (" + strLength + symbol + ")";

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleSafeCode(exception);
            }

            return sDisplay;
        }

        /// <summary>
        /// Gets a prompt from XDB and if it can not be found, returns strPrompt
        /// </summary>
        /// <param name="prompt">String identifier from XDB</param>
        /// <param name="strPrompt">The prompt which should be used if one can not be found in XDB</param>
        /// <returns>Returns a prompt either from XDB or from CS (strPrompt) if a prompt from XDB can not be ezxtracted</returns>
        public static string ReadPrompt(Strings prompt, string strPrompt)
        {
            string sPrompt = null;
            try
            {
                int promptId = (int)prompt;
                sPrompt = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(promptId);
                // If the prompt cannot be found, the returned text contains the numeric id, and
                // that is taken as the sign to use the given fallback.
                if (sPrompt.Contains(promptId.ToString()))
                {
                    sPrompt = strPrompt;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            // If the read throws, this is null and not strPrompt.
            return sPrompt;
        }

        
        /// <summary>
        /// Give the focus back to acad through the leading control
        /// </summary>
        public static void FocusToAcad()
        {
            try
            {
                // The structures control is tried first; the work planes control is used only when
                // no structures control is set.
                if (CurrentStructuresControl != null)
                {
                    CurrentStructuresControl.FocusToAcad();
                }
                else if (CurrentWorkPlanesControl != null)
                {
                    CurrentWorkPlanesControl.FocusToAcad();
                }

            }
            catch (Exception exception)
            {
                Welvidex.ProjectExplorer.ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Get the form title, placing the given title into the application's dialog title info
        /// </summary>
        /// <param name="title">The title of the form</param>
        public static string GetFormTitle(string title)
        {
            string formTitle = null;
            try
            {
                formTitle = GCSNetLib.Application.getDialogTitleAdditionalInfo();
                if (string.IsNullOrEmpty(formTitle))
                {
                    formTitle = title;
                }
                else
                {
                    // Every "%s" in the title info is replaced with the given title.
                    formTitle = formTitle.Replace("%s", title);
                }
            }
            catch (Exception exception)
            {
                Welvidex.ProjectExplorer.ExceptionHandler.Handle(exception);
            }
            return formTitle;
        }

        /// <summary>
        /// Set the window owner to the control's top level window or acad
        /// </summary>
        /// <param name="owner">The visual whose window becomes the owner</param>
        /// <param name="window">The window for which to set the owner</param>
        public static void SetWindowOwner(System.Windows.Media.Visual owner, System.Windows.Window window)
        {
            try
            {
                // A visual hosted outside a WPF window has no Window, so its HwndSource handle is
                // used as a native owner.
                System.Windows.Window holderWindow = System.Windows.Window.GetWindow(owner);
                if (holderWindow != null)
                {
                    window.Owner = holderWindow;
                }
                else
                {
                    System.Windows.Interop.HwndSource hwndSource = (System.Windows.Interop.HwndSource)System.Windows.PresentationSource.FromVisual(owner);
                    if (hwndSource != null)
                    {
                        System.Windows.Interop.WindowInteropHelper host = new System.Windows.Interop.WindowInteropHelper(window);
                        host.Owner = hwndSource.Handle;
                    }
                }
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Get the image with the given name from the control's resources
        /// </summary>
        /// <param name="imageName">The name of the image to retrieve</param>
        /// <param name="control">The control which contains the resourced image</param>
        /// <returns>The resource with the given name or null if it does not exist</returns>
        public static System.Windows.Media.Imaging.BitmapFrame GetImageFromResource(string imageName, System.Windows.Controls.Control control)
        {
            System.Windows.Media.Imaging.BitmapFrame image = null;
            try
            {
                //find the object
                object imageObject = null;
                // FindResource throws when the key is missing, so a missing image is reported
                // through the handler and null is returned.
                imageObject = control.FindResource(imageName);

                //check if it was found
                if (imageObject != null)
                {
                    // A resource that is found but is not a BitmapFrame also gives null.
                    image = imageObject as System.Windows.Media.Imaging.BitmapFrame;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            return image;
        }

        /// <summary>
        /// Set the given style to the controlToBeStyled control using the style from controlWithResources
        /// </summary>
        /// <param name="controlToBeStyled">The control that needs to be styled</param>
        /// <param name="styleName">The name of the style to set</param>
        /// <param name="controlWithResources">A control which contains styles</param>
        public static void SetStyle(System.Windows.FrameworkElement controlToBeStyled, string styleName, System.Windows.Controls.Control controlWithResources)
        {
            try
            {
                //find the object
                object styleObject = null;
                // A missing style throws here and is handled; the control's style is left
                // unchanged.
                styleObject = controlWithResources.FindResource(styleName);

                //check if it was found
                if (styleObject != null)
                {
                    System.Windows.Style style = styleObject as System.Windows.Style;
                    if (style != null)
                    {
                        controlToBeStyled.Style = style;
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Create a stack panel with image placed in it.
        /// </summary>
        /// <param name="sText">The text to be displayed</param>
        /// <param name="imgName">The name of image to be used as icon</param>
        /// <param name="ctrl">The ctrl in which images are contained</param>
        /// <returns>The stack panel</returns>
        public static System.Windows.Controls.StackPanel CreateStackPanelWithImageAndText(string sText, string imgName, System.Windows.Controls.Control ctrl)
        {
            System.Windows.Controls.StackPanel sp = null;
            try
            {
                sp = new System.Windows.Controls.StackPanel();               
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;

                //add the image
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                // No stretch while the source is assigned, then Fill, so the fixed size set below
                // scales the icon.
                img.Stretch = System.Windows.Media.Stretch.None;
                img.Source = Welvidex.ProjectExplorer.Utils.GetImageFromResource(imgName, ctrl);
                // With no image found, only the text is added and the panel holds no icon.
                if (img.Source != null)
                {
                    sp.Children.Add(img);
                }
                img.Stretch = System.Windows.Media.Stretch.Fill;

                //add the text
                System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                tb.Text = sText;
                tb.Margin = new System.Windows.Thickness(2, 0, 0, 0);

                // The icon is 1.4 times the text font size; for example, at 12 pt it is 16.8 by
                // 16.8.
                img.Height = (tb.FontSize) * 1.4;
                img.Width = (tb.FontSize) * 1.4;
                sp.Children.Add(tb);
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            return sp;
        }

        /// <summary>
        /// Invalidate each tree
        /// </summary>
        public static void RefreshStructuresControl()
        {
            // This throws if CurrentStructuresControl is null, since no check is made here.
            Utils.CurrentStructuresControl.IsEnabled = true;
            Utils.GetTree(TreeViewType.kStructure).Refresh();
            Utils.GetTree(TreeViewType.kLevel).Refresh();
            Utils.GetTree(TreeViewType.kModelView).Refresh();
            Utils.GetTree(TreeViewType.kQuery).Refresh();
            Utils.GetTree(TreeViewType.kGroup).Refresh();
            Utils.CurrentStructuresControl.EnableDisableControls();
        }

        /// <summary>
        /// Invalidate each tree
        /// </summary>
        public static void RefreshWorkPlanesControl()
        {
            // This throws if CurrentWorkPlanesControl is null, since no check is made here.
            Utils.CurrentWorkPlanesControl.IsEnabled = true;
            Utils.CurrentWorkPlanesControl.UpdateWorkPlanesTexts();
            Utils.CurrentWorkPlanesControl.EnableDisableControls();
            Utils.GetTree(TreeViewType.kWorkPlane).Refresh();
        }

        /// <summary>
        /// Get the WPFTreeView control of the given type from the current structures control.
        /// </summary>
        /// <param name="tvType">Type of WPF tree view being requested</param>
        /// <returns>Reference to the WPF tree view with the given type or null if one could not be found</returns>
        public static WPFTreeView GetTree(TreeViewType tvType)
        {
            WPFTreeView tv;
            try
            {
                // This returns null when the owning control is not set or the type is not listed.
                switch (tvType)
                {
                    case TreeViewType.kStructure:
                        if(Utils.CurrentStructuresControl != null)
                        {
                            tv = Utils.CurrentStructuresControl.treeViewStructure;
                            return tv;
                        }
                        break;
                    case TreeViewType.kLevel:
                        if (Utils.CurrentStructuresControl != null)
                        {
                            tv = Utils.CurrentStructuresControl.treeViewLevel;
                            return tv;
                        }
                        break;
                    case TreeViewType.kModelView:
                        if (Utils.CurrentStructuresControl != null)
                        {
                            tv = Utils.CurrentStructuresControl.treeViewModel;
                            return tv;
                        }
                        break;
                    case TreeViewType.kGroup:
                        if (Utils.CurrentStructuresControl != null)
                        {
                            tv = Utils.CurrentStructuresControl.treeViewGroups;
                            return tv;
                        }
                        break;
                    case TreeViewType.kQuery:
                        if (Utils.CurrentStructuresControl != null)
                        {
                            tv = Utils.CurrentStructuresControl.treeViewQueries;
                            return tv;
                        }
                        break;
                    case TreeViewType.kWorkPlane:
                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            tv = Utils.CurrentWorkPlanesControl.treeViewWorkPlanes;
                            return tv;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            return null;
        }

        /// <summary>
        /// Synchronize the WPFTreeView tv with the list of BSOs
        /// </summary>
        /// <param name="tv">The tree view to synchronize</param>
        /// <param name="BSOs">The list of BSOs</param>
        public static void SynchronizeWPFTreeWithAS(WPFTreeView tv, List<GCSNetLib.BuildingStructureObject> BSOs)
        {
            try
            {
                // The tree is cleared first, so an exception partway through leaves a partly
                // filled tree.
                tv.Items.Clear();
                TreeViewItemType tvItemType;
                foreach (GCSNetLib.BuildingStructureObject bso in BSOs)
                {
                    tvItemType = Utils.GetTVITypeFromFilerObject(bso);
                    WPFTreeViewItem tvItem = new WPFTreeViewItem(bso.Parent.GetStructureName(bso), tv, tvItemType);
                    SetItemStatus(tvItem, bso);
                    tv.Items.Add(tvItem);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Synchronize the given WPFTreeView and underlying ASToolkit structure
        /// </summary>
        /// <param name="tv">The tree view to synchronize</param>
        /// <param name="ASNode">The ASToolkit folder within the underlying structure</param>
        public static void SynchronizeWPFTreeWithAS(WPFTreeView tv, GCSNetLib.BuildingStructureTreeObjectData ASNode)
        {
            try
            {
                //synchronize the locked and edit lock nodes
                if (Utils.CurrentStructuresControl != null && tv.TVType != TreeViewType.kWorkPlane)
                {
                    Utils.CurrentStructuresControl.UpdateLock(tv.TVType);
                }
                else if (Utils.CurrentWorkPlanesControl != null && tv.TVType == TreeViewType.kWorkPlane)
                {
                    Utils.CurrentWorkPlanesControl.UpdateLock(tv.TVType);
                }

                // Save the expanded nodes
                List<string> expandedItems = new List<string>();
                // The expanded names are collected before the clear, so the expanded state can be
                // restored on the rebuilt items.
                for (int j = 0; j < tv.Items.Count; j++)
                {
                    WPFTreeViewItem item = tv.Items[j] as WPFTreeViewItem;
                    if (item != null)
                    {
                        GetExpandedItemsNames(item, ref expandedItems);
                    }
                }
           
                //1 Clear all the items
                tv.Items.Clear();

                // A null node leaves the tree empty rather than unchanged.
                if (ASNode == null)
                {
                    return;
                }

                //2. Build the tree starting with the root elements
                for (int i = 0; i < ASNode.Childs.Count; i++)
                {
                    GCSNetLib.BuildingStructureTreeObjectData currentASNode = ASNode.Childs[i];

                    TreeViewItemType tvItemType = Utils.GetTVITypeFromFilerObject(currentASNode.RelatedObject);
                    WPFTreeViewItem tvItem = new WPFTreeViewItem(currentASNode.Name, tv, tvItemType);

                    SetItemStatus(tvItem, currentASNode.RelatedObject);
                    bool toAdd = true;

                    // A model view that belongs to a level is left out, together with its whole
                    // subtree.
                    if (TreeViewItemType.kModelView == tvItem.TVIType && currentASNode.RelatedObject != null)
                    {
                        GCSNetLib.ModelViewObject mView = currentASNode.RelatedObject as GCSNetLib.ModelViewObject;
                        if (mView != null && mView.Level != null)
                        {
                            toAdd = false;
                        }
                    }
                    if (toAdd)
                    {
                        tv.Items.Add(tvItem);

                        //3 Build the child nodes
                        Utils.SynchronizeWPFTreeNodeWithAS(tvItem, currentASNode, expandedItems);

                        //expand the node if reqired
                        tvItem.IsExpanded = expandedItems.Contains(currentASNode.Name) && tvItem.Items.Count > 0;
                    }
                }

            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Synchronize the given WPFTreeNode with the given ASToolkit structure
        /// </summary>
        /// <param name="tvi">The node of the WPFTreeView to synchronize</param>
        /// <param name="ASNode">The node of the ASToolkit structure to synchronize with</param>
        private static void SynchronizeWPFTreeNodeWithAS(WPFTreeViewItem tvi, GCSNetLib.BuildingStructureTreeObjectData ASNode, List<string> expandedItems)
        {
            //check params
            if (ASNode == null)
            {
                return;
            }

            try
            {
                 //build the subtree for the given node
                for (int i = 0; i < ASNode.Childs.Count; i++)
                {
                    GCSNetLib.BuildingStructureTreeObjectData currentASNode = ASNode.Childs[i];

                    TreeViewItemType tvItemType = Utils.GetTVITypeFromFilerObject(currentASNode.RelatedObject);
                    WPFTreeViewItem tvItem = new WPFTreeViewItem(currentASNode.Name, tvi.WPFParentTree, tvItemType);

                    SetItemStatus(tvItem, currentASNode.RelatedObject);
                    bool toAdd = true;

                    if (TreeViewItemType.kModelView == tvItem.TVIType && currentASNode.RelatedObject != null)
                    {
                        GCSNetLib.ModelViewObject mView = currentASNode.RelatedObject as GCSNetLib.ModelViewObject;
                        if (mView != null && mView.Level != null)
                        {
                            toAdd = false;
                        }
                    }

                    // The filtering rule is the same as for the root level, so nested model views
                    // that belong to levels are hidden too.
                    if(toAdd)                
                    {
                        tvi.Items.Add(tvItem);

                        //add the nodes of the subtree
                        Utils.SynchronizeWPFTreeNodeWithAS(tvItem, currentASNode, expandedItems);

                        // Expand the node to the same extent as before, if possible
                        tvItem.IsExpanded = expandedItems.Contains(currentASNode.Name) && tvItem.Items.Count > 0;
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Set tvitem statuses (marked, active, readonly)
        /// </summary>
        /// <param name="item">Tree view item which to set statuses</param>
        /// <param name="source">Source object of tree view item</param>
        private static void SetItemStatus(WPFTreeViewItem item, GCSNetLib.FilerObject source)
        {
            if (source == null || item == null)
            {
                return;
            }

            try
            {
                // The safe block is closed only on success; on failure HandleSafeCode is used
                // instead of Handle.
                LocalTransactionManager.BeginSafeCode();
                if (FilerObject.eObjectType.kBuildStructure == source.Type())
                {
                    if (source is GCSNetLib.BuildingStructureObject)
                    {
                        GCSNetLib.BuildingStructureManager buildingStructureManager = GCSNetLib.BuildingStructureManager.getBuildingStructureManager();
                        if (buildingStructureManager != null)
                        {
                            GCSNetLib.BuildingStructureObject currentBSO = (GCSNetLib.BuildingStructureObject)buildingStructureManager.CurrentBSO;

                            if (currentBSO != null)
                            {
                                // A read-only structure is never marked active or on, even when it
                                // is the current one.
                                if(((GCSNetLib.ConstructionElement)source).IsReadOnlyInWorkingDb())
                                {
                                    item.AddStatus(TreeViewItemStatus.kReadOnly);
                                }
                                else if (currentBSO.objectId().asOldId() == source.objectId().asOldId())
                                {
                                    //mark active
                                    item.AddStatus(TreeViewItemStatus.kActive);
                                    item.AddStatus(TreeViewItemStatus.kOn);
                                }
                            }
                        }
                    }
                }
                else if (FilerObject.eObjectType.kBuildLevel == source.Type())
                {
                    GCSNetLib.LevelObject level = source as GCSNetLib.LevelObject;
                    if (level != null)
                    {
                        GCSNetLib.BuildingStructureManager buildingStructureManager = GCSNetLib.BuildingStructureManager.getBuildingStructureManager();
                        if (buildingStructureManager != null)
                        {
                            GCSNetLib.BuildingStructureObject currentBSO = (GCSNetLib.BuildingStructureObject)buildingStructureManager.CurrentBSO;
                            if ((currentBSO != null) && (currentBSO.CurrentLevel != null) &&
                               (currentBSO.CurrentLevel.objectId().asOldId() == source.objectId().asOldId()))
                            {
                                //mark active
                                item.AddStatus(TreeViewItemStatus.kActive);
                            }

                            // A level counts as visible only when its model view is visible.
                            if (level != null && level.ModelView != null && ((GCSNetLib.BuildingStructureItem)level.ModelView).Visible != 0)
                            {
                                //mark visible
                                item.AddStatus(TreeViewItemStatus.kOn);
                            }

                            if (level != null && ((GCSNetLib.ConstructionElement)level).IsReadOnlyInWorkingDb())
                            {
                                //mark as read-only
                                item.AddStatus(TreeViewItemStatus.kReadOnly);
                            }

                            if (level != null && GCSNetLib.BuildingStructureFunctionalities.isLevelMarked(level) != 0)
                            {
                                //mark the level
                                item.AddStatus(TreeViewItemStatus.kMarked);
                            }
                        }
                    }
                }
                else if (FilerObject.eObjectType.kBuildModelView == source.Type())
                {
                    GCSNetLib.ModelViewObject modelView = source as GCSNetLib.ModelViewObject;
                    if (modelView != null)
                    {
                        GCSNetLib.BuildingStructureManager buildingStructureManager = GCSNetLib.BuildingStructureManager.getBuildingStructureManager();
                        if (buildingStructureManager != null )
                        {
                            if (modelView != null && ((GCSNetLib.BuildingStructureItem)modelView).Visible != 0)
                            {
                                //mark visible
                                item.AddStatus(TreeViewItemStatus.kOn);
                            }

                            if (modelView != null && ((GCSNetLib.ConstructionElement)modelView).IsReadOnlyInWorkingDb())
                            {
                                //mark as read-only
                                item.AddStatus(TreeViewItemStatus.kReadOnly);
                            }

                            if (modelView.Level != null
                                && GCSNetLib.BuildingStructureFunctionalities.isLevelMarked(modelView.Level) != 0)
                            {
                                //mark the level
                                item.AddStatus(TreeViewItemStatus.kMarked);
                            }
                        }
                    }
                }
                else if (FilerObject.eObjectType.kBuildWorkPlane == source.Type())
                {
                    GCSNetLib.WorkingPlane workPlane = source as GCSNetLib.WorkingPlane;
                    if (workPlane != null)
                    {
                        GCSNetLib.BuildingStructureManager buildingStructureManager = GCSNetLib.BuildingStructureManager.getBuildingStructureManager();
                        if (buildingStructureManager != null)
                        {
                            GCSNetLib.BuildingStructureObject currentBSO = buildingStructureManager.CurrentBSO;
                            if (currentBSO != null)
                            {
                                // A work plane is active if it is either the upper or the lower
                                // current plane; AddStatus may be called twice.
                                if (workPlane == (GCSNetLib.WorkingPlane)currentBSO.CurrentUpperWorkingPlane)
                                {
                                    //mark active
                                    item.AddStatus(TreeViewItemStatus.kActive);
                                }
                                if (workPlane == (GCSNetLib.WorkingPlane)currentBSO.CurrentLowerWorkingPlane)
                                {
                                    //mark active
                                    item.AddStatus(TreeViewItemStatus.kActive);
                                }

                                if (workPlane != null && ((GCSNetLib.BuildingStructureItem)workPlane).Visible != 0)
                                {
                                    //mark visible
                                    item.AddStatus(TreeViewItemStatus.kOn);
                                }

                                if (workPlane != null && ((GCSNetLib.ConstructionElement)workPlane).IsReadOnlyInWorkingDb())
                                {
                                    //mark as read-only
                                    item.AddStatus(TreeViewItemStatus.kReadOnly);
                                }
                            }
                        }
                    }
                }
                else if (FilerObject.eObjectType.kBuildGroups == source.Type())
                {
                    GCSNetLib.ObjectsGroup objectGroup = source as GCSNetLib.ObjectsGroup;
                    if (objectGroup != null)
                    {
                        if (objectGroup != null && ((GCSNetLib.BuildingStructureItem)objectGroup).Visible != 0)
                        {
                            //mark visible
                            item.AddStatus(TreeViewItemStatus.kOn);
                        }

                        if (objectGroup != null && ((GCSNetLib.ConstructionElement)objectGroup).IsReadOnlyInWorkingDb())
                        {
                            //mark as read-only
                            item.AddStatus(TreeViewItemStatus.kReadOnly);
                        }
                    }
                }
                else if (FilerObject.eObjectType.kBuildQuery == source.Type())
                {
                    GCSNetLib.ObjectsQuery objectQuery = source as GCSNetLib.ObjectsQuery;
                    if (objectQuery != null)
                    {
                        if (objectQuery != null && ((GCSNetLib.BuildingStructureItem)objectQuery).Visible != 0)
                        {
                            //mark visible
                            item.AddStatus(TreeViewItemStatus.kOn);
                        }

                        if (objectQuery != null && ((GCSNetLib.ConstructionElement)objectQuery).IsReadOnlyInWorkingDb())
                        {
                            //mark as read-only
                            item.AddStatus(TreeViewItemStatus.kReadOnly);
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleSafeCode(exception);
            }
        }
        
        /// <summary>
        /// Get the TVItem type which corresponds to the given object
        /// </summary>
        /// <param name="obj">FilerObject of the item whose type should be returned</param>
        /// <returns>The corresponding TVItem type</returns>
        public static TreeViewItemType GetTVITypeFromFilerObject(GCSNetLib.FilerObject obj)
        {
            // A null object, or any type not listed below, is shown as a folder.
            TreeViewItemType tvItemType = TreeViewItemType.kFolder;
            if (obj != null)
            {
                switch (obj.Type())
                {
                    case FilerObject.eObjectType.kBuildStructure:
                        tvItemType = TreeViewItemType.kStructure;
                        break;
                    case FilerObject.eObjectType.kBuildLevel:
                        tvItemType = TreeViewItemType.kLevel;
                        break;
                    case FilerObject.eObjectType.kBuildModelView:
                        tvItemType = TreeViewItemType.kModelView;
                        break;
                    case FilerObject.eObjectType.kBuildQuery:
                        tvItemType = TreeViewItemType.kQuery;
                        break;
                    case FilerObject.eObjectType.kBuildGroups:
                        tvItemType = TreeViewItemType.kGroups;
                        break;
                    case FilerObject.eObjectType.kBuildWorkPlane:
                        tvItemType = TreeViewItemType.kWorkPlane;
                        break;
                }
            }
            return tvItemType;
        }

        /// <summary>
        /// Get the WPFTreeViewItems which are expanded for the given WPFTreeViewItem. This is usefull when synchronziing a WPFTreeView with the ASToolkit structure.
        /// We want to keep the structure of the tree intact.
        /// </summary>
        /// <param name="tvi">The tree view item whose subtree should be loaded</param>
        /// <param name="expandedItems">The list of WPFTreeViewItems</param>
        private static void GetExpandedItemsNames(WPFTreeViewItem tvi, ref List<string> expandedItems)
        {
            try
            {
                if (tvi.IsExpanded)
                {
                    expandedItems.Add(tvi.TVIName);
                }
                
                for (int i = 0; i < tvi.Items.Count; i++)
                {
                    WPFTreeViewItem item = tvi.Items[i] as WPFTreeViewItem;
                    if (item != null)
                    {
                        Utils.GetExpandedItemsNames(item, ref expandedItems);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Gets the insert position for the specified folder, inside its parent folder.
        /// </summary>
        /// <param name="folderName">Folder name to get the insert position for</param>
        /// <param name="parentFolder">Parent folder containing thespecified folder.</param>
        /// <param name="isAFixedFolder">Is fixed or user folder</param>
        /// <returns>The index position in the tree</returns>
        public static int GetFolderInsertPosition(string folderName, BuildingStructureTreeObjectData parentFolder, bool isAFixedFolder)
        {
            int insertPosition = 0;
            try
            {

                LocalTransactionManager.BeginSafeCode();
                List<string> subFolders = new List<string>();
                ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
                List<string> levelFolder = ProjectExplorerInquirer.GetFolders(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                if (isAFixedFolder)
                {
                    //remove the folders that have the same name as level folders
                    if (levelFolder != null)
                    {
                        List<string> temp = new List<string>();
                        temp.AddRange(subFolders);
                        foreach (string folder in temp)
                        {
                            // For fixed folders only the subfolders that are also level folders
                            // are kept, and the position is counted among those.
                            if (!levelFolder.Contains(folder))
                            {
                                subFolders.Remove(folder);
                            }
                        }
                    }
                }
                else
                {
                    // For user folders, the level folders are removed. Their count is the offset,
                    // so user folders are placed after the fixed ones. For example, 5 subfolders
                    // of which 2 are level folders gives an offset of 2.
                    int tempOffset = subFolders.Count;
                    if (levelFolder != null)
                    {
                        for (int i = 0; i < levelFolder.Count; i++)
                        {
                            subFolders.Remove(levelFolder[i]);
                        }
                    }
                    tempOffset -= subFolders.Count;
                    insertPosition = tempOffset;

                }
                
                // The name is added before the sort, so its sorted index is the insert position.
                // If a duplicate name already exists, IndexOf gives the first match.
                subFolders.Add(folderName);
                subFolders.Sort();

                insertPosition += subFolders.IndexOf(folderName);
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            return insertPosition;
        }

        /// <summary>
        /// Gets the insert position for the specified folder, inside its parent folder.
        /// </summary>
        /// <param name="folderName">Folder name to get the insert position for</param>
        /// <param name="parentFolder">Parent folder containing thespecified folder.</param>
        /// <returns>The index position in the tree</returns>
        public static int GetFolderInsertPosition(string folderName, BuildingStructureTreeObjectData parentFolder)
        {
            int insertPosition = 0;
            try
            {
                List<string> subFolders = new List<string>();
                ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
                subFolders.Add(folderName);
                subFolders.Sort();
                insertPosition = subFolders.IndexOf(folderName);
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            return insertPosition;
        }

        /// <summary>
        /// Gets the insert position for the specified item in the tree.
        /// </summary>
        /// <param name="itemName">Item name to get the insert position for</param>
        /// <param name="parentFolder">Folder containing thespecified item.</param>
        /// <returns>The index position in the tree</returns>
        public static int GetItemInsertPosition(string itemName, BuildingStructureTreeObjectData parentFolder)
        {
            int insertPosition = 0;
            try
            {
                List<string> subFolders = new List<string>();
                ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
                // Items go after all subfolders and are not sorted by name, so itemName is not
                // used.
                insertPosition = subFolders.Count;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            return insertPosition;
        }

        /// <summary>
        /// Gets the insert position for the specified item in the tree.
        /// </summary>
        /// <param name="itemName">Item name to get the insert position for</param>
        /// <param name="parentFolder">Folder containing thespecified item.</param>
        /// <param name="tv">Tree View type, groups need insert position calculated different</param>
        /// <returns>The index position in the tree</returns>
        public static int GetItemInsertPosition(string itemName, BuildingStructureTreeObjectData parentFolder, TreeViewType tv)
        {
            if (tv != TreeViewType.kGroup)
            {
                return (GetItemInsertPosition(itemName, parentFolder));
            }

            int insertPosition = 0;
            try
            {
                List<string> subFolders = new List<string>();
                ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
                // Groups are sorted by name after the subfolders; the position is the folder count
                // plus the index of the name among the sorted items.
                insertPosition = subFolders.Count;
                List<string> relatedobj = new List<string>();
                ProjectExplorerInquirer.GetSubItems(parentFolder, false, false, ref relatedobj);
                relatedobj.Add(itemName);
                relatedobj.Sort();
                insertPosition += relatedobj.IndexOf(itemName);
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            return insertPosition;
        }

        /// <summary>
        /// Get Link Levels methods
        /// </summary>
        /// <param name="methods">Link methods list</param>
        public static void GetWorkingPlaneLinkMethods(out List<string> methods)
        {
            DotNetRoots.DatabaseAccess.AstorBase.Instance.GetWorkingPlaneLinkMethods(out methods);
        }
    }
}
