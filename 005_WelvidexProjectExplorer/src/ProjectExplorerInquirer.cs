using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;

using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// The class keeps no fields, so each call fetches the manager and resolves names again;
    /// nothing is cached between calls. A missing manager, structure or item makes a method fall
    /// back to its starting value (null, false, zero, an empty string or an empty list) instead of
    /// reporting which link was missing, so callers cannot tell "not found" from a genuine default
    /// answer.
    /// </summary>
    public static class ProjectExplorerInquirer
    {

        #region Buildings
        //-----------------------BUILDINGS-----------------------
        //-------------------------------------------------------

        public static IntPtr GetCurrentBuildingStructureManager()
        {
            // Stays IntPtr.Zero when no manager exists, or when an exception is raised before the
            // assignment, so callers can test the return value against IntPtr.Zero.
            IntPtr result = IntPtr.Zero;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    // The manager's ObjectId is converted with asOldId, and that converted id is
                    // what the IntPtr carries back to the caller.
                    ObjectId id = currentbsm.objectId();
                    result = id.asOldId();
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                // When an exception reaches this catch, EndSafeCode above has not run; the
                // exception goes to the handler and the method still returns result. Every other
                // method in the class ends in the same way.
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static List<BuildingStructureObject> GetStructures()
        {
            // Starts as a fresh empty list, so callers receive an empty list rather than null when
            // the manager, its ListObject or the Structures collection is missing.
            List<BuildingStructureObject> structures = new List<BuildingStructureObject>();

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null && currentbsm.ListObject.Structures != null)
                {
                    // The collection that ListObject.Structures exposes is returned as that
                    // property gives it; no new list is built here once all three links are
                    // present.
                    structures = currentbsm.ListObject.Structures;
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return structures;
        }

        public static string GetActiveStructureName()
        {
            // Empty string when there is no manager or no current structure (CurrentBSO).
            // Otherwise the name is asked of ListObject.GetStructureName for the current structure
            // object, so the answer always follows whichever structure is active, not a name the
            // caller passes.
            string result = "";
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null  && currentbsm.CurrentBSO != null)
                {
                    result = currentbsm.ListObject.GetStructureName(currentbsm.CurrentBSO);
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        #endregion

        #region Level
        //-----------------------LEVELS--------------------------
        //-------------------------------------------------------

        public static List<string> GetLevels(string structureName)
        {
            // Names are collected in the order of LevelTreeObject.StructureItems. Items that are
            // not LevelObject instances are skipped, so a structure with no levels, or an unknown
            // structureName, yields an empty list.
            List<string> levelNames = new List<string>();

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        List<BuildingStructureItem> structureItems = targetStructure.LevelTreeObject.StructureItems;

                        foreach (BuildingStructureItem curStructureItem in structureItems)
                        {
                            // The as-cast gives null for items of other kinds held in the level
                            // tree, which the null test then filters out without throwing.
                            LevelObject levelObject = curStructureItem as LevelObject;
                            if (levelObject != null)
                            {
                                // The display name is asked of the level's own Parent through
                                // GetStructureItemName; the work plane name lookups further down
                                // obtain names the same way.
                                levelNames.Add(levelObject.Parent.GetStructureItemName(levelObject));
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return levelNames;
        }

        public static LevelObject GetHighestLevel(string structureName)
        {
            // Null when the structure is not found, when it has no LevelObject items, or when no
            // level passes both the plane test and the height calculation below.
            LevelObject result = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        List<BuildingStructureItem> structureItems = targetStructure.LevelTreeObject.StructureItems;
                        // Starting at Double.MinValue means the first qualifying level always
                        // replaces it, whatever its altitude, even a large negative one.
                        double highestLevelAltitude = Double.MinValue;

                        foreach (BuildingStructureItem curStructureItem in structureItems)
                        {
                            LevelObject levelObject = curStructureItem as LevelObject;
                            // Only levels that Utils.IsLevelPlaneParallelWithXoY accepts take
                            // part; a level whose plane is not parallel with XoY is ignored even
                            // if it would be higher.
                            if (levelObject != null && Utils.IsLevelPlaneParallelWithXoY(levelObject))
                            {
                                double levelAltitude = 0;
                                // A level counts only when CalculateMainPlaneAbsoluteHeight
                                // returns nonzero, which the code treats as success. The strict
                                // greater-than keeps the first of equal heights: altitudes 0.0,
                                // 3.5, 3.5 in list order select the level at index 1.
                                if (levelObject.CalculateMainPlaneAbsoluteHeight(ref levelAltitude) != 0 && levelAltitude > highestLevelAltitude)
                                {
                                    highestLevelAltitude = levelAltitude;
                                    result = levelObject;
                                }
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static LevelObject GetLowestLevel(string structureName)
        {
            // Mirror of GetHighestLevel, selecting the minimum instead of the maximum with the
            // same filters; it returns null in the same cases.
            LevelObject result = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        List<BuildingStructureItem> structureItems = targetStructure.LevelTreeObject.StructureItems;
                        // Starting at Double.MaxValue means the first qualifying level always
                        // replaces it, whatever its altitude.
                        double lowestLevelAltitude = Double.MaxValue;

                        foreach (BuildingStructureItem curStructureItem in structureItems)
                        {
                            LevelObject levelObject = curStructureItem as LevelObject;
                            if (levelObject != null && Utils.IsLevelPlaneParallelWithXoY(levelObject))
                            {
                                double levelAltitude = 0;
                                // The strict less-than keeps the first of equal heights: altitudes
                                // 2.0, -1.0, -1.0 in list order select the level at index 1.
                                if (levelObject.CalculateMainPlaneAbsoluteHeight(ref levelAltitude) != 0 && levelAltitude < lowestLevelAltitude)
                                {
                                    lowestLevelAltitude = levelAltitude;
                                    result = levelObject;
                                }
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static bool IsLevelPlaneParallelWithXoY(string structureName, string levelName)
        {
            // False when the structure is missing, when no item carries levelName, or when that
            // item is not a LevelObject. Otherwise the answer comes from
            // Utils.IsLevelPlaneParallelWithXoY, the same test that GetHighestLevel,
            // GetLowestLevel and GetLevelAltitude apply.
            bool result = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        // GetStructureItem looks the name up in the level tree only; the as-cast
                        // turns an item of another type into null rather than throwing.
                        LevelObject lvlObj = targetStructure.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (lvlObj != null)
                        {
                            result = Utils.IsLevelPlaneParallelWithXoY(lvlObj);
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }
        
        public static bool LevelIsABaseLevel(string structureName, string levelName)
        {
            // False for a missing structure, a missing level or an item of another type.
            bool result = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        LevelObject lvlObj = targetStructure.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (lvlObj != null)
                        {
                            // True only when the named level has a non-null, non-empty LevelsAbove
                            // collection, that is, when at least one other level is recorded above
                            // it; a null collection and an empty collection both give false.
                            if (lvlObj.LevelsAbove != null && lvlObj.LevelsAbove.Count > 0)
                            {
                                result = true;
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static bool LevelHasABaseLevel(string structureName, string levelName)
        {
            // False for a missing structure, a missing level or an item of another type.
            bool result = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        LevelObject lvlObj = targetStructure.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (lvlObj != null)
                        {
                            // True only when the level has a LevelBelow, so this looks in the
                            // opposite direction from LevelIsABaseLevel. The same level can make
                            // both methods return true when it sits between two others.
                            LevelObject levelBelow = lvlObj.LevelBelow;
                            if (levelBelow != null)
                            {
                                result = true;
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static LevelObject GetLevelObject(string structureName, string levelName)
        {
            // Null when the structure is not found, when no item carries levelName, or when the
            // item found is not a LevelObject.
            LevelObject result = null;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        result = targetStructure.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        #endregion

        #region ModelViews
        public static ModelViewObject GetModelViewObject(string structureName, string modelViewName)
        {
            // Same lookup as GetLevelObject, but in ModelViewsTreeObject; null when the structure
            // is missing or the item is not a ModelViewObject.
            ModelViewObject result = null;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        result = targetStructure.ModelViewsTreeObject.GetStructureItem(modelViewName) as ModelViewObject;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        #endregion

        #region GetAltitude
        public static bool GetLevelAltitude(string structureName, string levelName, out double altitude)
        {
            bool result = false;
            // The out parameter must be assigned on every path, including the exception path, so
            // it starts at 0 before anything can fail. It is then passed by ref to
            // CalculateMainPlaneAbsoluteHeight.
            altitude = 0;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        LevelObject levelObject = targetStructure.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        // The same plane test as GetHighestLevel, so a level with a tilted plane
                        // reports false even when it exists.
                        if (levelObject != null && Utils.IsLevelPlaneParallelWithXoY(levelObject))
                        {
                            // True only when the level exists, its plane is parallel with XoY and
                            // the height call returns nonzero. Callers should read altitude only
                            // after a true return, since a false return can leave 0 or whatever
                            // the height call wrote through ref.
                            if (levelObject.CalculateMainPlaneAbsoluteHeight(ref altitude) != 0)
                            {
                                result = true;
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        #endregion

        #region GetSetNextLevelIndex
        public static int GetNextLevelIndex(string structureName)
        {
            //-------------------------------------------------------
            // The GuiIndex of the LevelTreeObject provides the index
            // that should be used when a new level will be created in
            // the structure's tree
            //
            // The GuiIndex is filer and its value is saved with the
            // structure as user defined data. This function gets the
            // filer value
            //
            int result = 0;

            // Returns 0 when the manager or structure is missing, which callers cannot tell apart
            // from a stored GuiIndex of 0.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        // Reads the GuiIndex as stored; SetLastLevelIndex is the only method in
                        // this class that writes it.
                        result = targetStructure.LevelTreeObject.GuiIndex;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static void SetLastLevelIndex(string structureName, int lastLevelIndex)
        {
            //-------------------------------------------------------
            // The GuiIndex of the LevelTreeObject provides the index
            // that should be used when a new level will be created in
            // the structure's tree
            //
            // The GuiIndex is filer and its value is saved with the
            // structure as user defined data.
            //
            // Due to possible deletion of previously created filer data
            // and for avoiding diplicated names the index should be reseted
            // after each new level is created
            //
            try
            {
                // Nothing happens when the manager or structure is missing; the caller gets no
                // sign that the index was not stored.
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        // Stores one past the index just used, so a following GetNextLevelIndex
                        // returns the next number: SetLastLevelIndex("S", 4) makes
                        // GetNextLevelIndex("S") return 5. The value is written as given, even
                        // when it is lower than the current GuiIndex. With C#'s default unchecked
                        // arithmetic, int.MaxValue wraps to int.MinValue.
                        targetStructure.LevelTreeObject.GuiIndex = lastLevelIndex + 1;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        #endregion

        #region WORKPLANE
        public static WorkingPlane GetWorkPlaneObject(string structureName, string workPlaneName)
        {
            // Null when the structure is missing or when the item under workPlaneName in
            // WorkingPlaneTreeObject is not a WorkingPlane.
            WorkingPlane result = null;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {
                    BuildingStructureObject targetStructure = currentbsm.ListObject.GetStructure(structureName);
                    if (targetStructure != null)
                    {
                        result = targetStructure.WorkingPlaneTreeObject.GetStructureItem(workPlaneName) as WorkingPlane;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static string GetCurrentWorkingPlaneName(bool superior)
        {
            // Empty string when there is no manager, no current structure, or no current plane of
            // the requested kind.
            string wpName = "";

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null)
                {

                    // Works on the manager's current structure rather than a named one, so the
                    // answer follows whichever structure is active.
                    BuildingStructureObject currBuilding = currentbsm.CurrentBSO;
                    if (currBuilding != null)
                    {
                        // superior set to true selects CurrentUpperWorkingPlane; false selects
                        // CurrentLowerWorkingPlane.
                        WorkingPlane wp = superior ? currBuilding.CurrentUpperWorkingPlane : currBuilding.CurrentLowerWorkingPlane;
                        if (wp != null)
                            wpName = wp.Parent.GetStructureItemName(wp);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return wpName;
        }
        
        public static List<string> GetUserWorkPlanesNames(string structureName)
        {
            // Empty when the structure or its work plane tree is missing, since GetAllItemsOfType
            // then returns an empty list.
            List<string> workplaneNames = new List<string>();

            try
            {
                LocalTransactionManager.BeginSafeCode();

                // Collects every WorkingPlane in the work plane tree, inside folders at any depth.
                // GetAllItemsOfType opens its own BeginSafeCode/EndSafeCode pair nested inside
                // this one.
                List<BuildingStructureItem> workPlanes = ProjectExplorerInquirer.GetAllItemsOfType(structureName, TreeViewType.kWorkPlane, TreeViewItemType.kWorkPlane);

                foreach (BuildingStructureItem curItem in workPlanes)
                {
                    WorkingPlane curWp = curItem as WorkingPlane;
                    // Skips any entry that is not a WorkingPlane, any plane that has a
                    // ReferencingLevel (keeping only planes not bound to a level), and any plane
                    // without a Parent, because the name is asked of the Parent below.
                    if (curWp == null || curWp.ReferencingLevel != null || curWp.Parent == null)
                    {
                        continue;
                    }
                    workplaneNames.Add(curWp.Parent.GetStructureItemName(curWp));
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return workplaneNames;
        }

        #endregion

        #region FOLDER
        //-----------------------FOLDER--------------------------
        //-------------------------------------------------------
        public static FolderCheckOutStatus GetFolderCheckOutStatus(string structureName, string folderName, TreeViewType treeViewType)
        {
            //-------------------------------------------------------
            // This inquirer analyses a ProjectExplorer folder, saying
            // how many elements from it are checked out. Sub folders
            // are analysed recursively.
            //
            FolderCheckOutStatus result = FolderCheckOutStatus.kNotConnected;
            // kNotConnected stays the answer when the drawing is not connected to the multiuser
            // database, when folderName is not found, or when an exception is raised before a
            // status is set.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                // The connection test comes first; without a connection no tree is read and
                // nothing is counted.
                if (IsDwgConnectedToDatabase())
                {
                    BuildingStructureTreeObjectData theRoot = GetTreeRoot(structureName, treeViewType);
                    // GetTreeNode searches the whole tree by name and returns the first match in
                    // depth-first order, so two folders with the same name both resolve to the
                    // first one found. GetTreeRoot returns null for an unknown structure, and
                    // GetTreeNode then returns null as well.
                    BuildingStructureTreeObjectData folderTreeObjectData = GetTreeNode(theRoot, folderName);

                    if (folderTreeObjectData != null)
                    {
                        FolderCheckOutStatus subState;
                        int checkedOutItemsCount = 0;

                        // Each child adds at most one to checkedOutItemsCount. A sub folder counts
                        // when its own status is kAllCheckedOut; an item counts when it is neither
                        // partially checked out nor read-only in the working database.
                        for (int count = 0; count < folderTreeObjectData.Childs.Count; count++)
                        {
                            if (folderTreeObjectData.Childs[count].RelatedObject == null)
                            {
                                // Only the sub folder's name is passed down, so every level of the
                                // recursion looks its folder up again from the tree root and
                                // repeats the connection test.
                                subState = GetFolderCheckOutStatus(structureName, folderTreeObjectData.Childs[count].Name, treeViewType);
                                if (FolderCheckOutStatus.kSomeCheckedOut == subState)
                                {
                                    // A partly checked out sub folder settles the whole folder as
                                    // kSomeCheckedOut, so the loop stops early.
                                    result = subState;
                                    // This early exit has to close the safe-code bracket itself,
                                    // because the return skips the EndSafeCode call after the
                                    // loop.
                                    LocalTransactionManager.EndSafeCode();
                                    return result;
                                }
                                else if (FolderCheckOutStatus.kAllCheckedOut == subState)
                                {
                                    // A sub folder that reports kNoneCheckedOut or kNotConnected
                                    // adds nothing, and the loop continues.
                                    checkedOutItemsCount++;
                                }
                            }
                            else
                            {
                                // RelatedObject is cast to ConstructionElement. A related object
                                // of any other type throws InvalidCastException, which lands in
                                // the catch with result still kNotConnected.
                                if (!(((ConstructionElement)(folderTreeObjectData.Childs[count].RelatedObject)).IsPartialCOInWorkingDb())
                                    && !(((ConstructionElement)(folderTreeObjectData.Childs[count].RelatedObject)).IsReadOnlyInWorkingDb()))
                                {
                                    checkedOutItemsCount++;
                                }
                            }
                        }

                        // Example: four children, namely two fully checked-out items, one
                        // all-checked-out sub folder and one read-only item, give a count of 3.
                        // That is neither 0 nor 4, so the result is kSomeCheckedOut. An empty
                        // folder has a count of 0 and a child count of 0, but the zero test runs
                        // first, so it reports kNoneCheckedOut.
                        if (checkedOutItemsCount == 0)
                        {
                            result = FolderCheckOutStatus.kNoneCheckedOut;
                        }
                        else if (folderTreeObjectData.Childs.Count == checkedOutItemsCount)
                        {
                            result = FolderCheckOutStatus.kAllCheckedOut;
                        }
                        else
                        {
                            result = FolderCheckOutStatus.kSomeCheckedOut;
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static List<string> GetFolders(string structureName, TreeViewType treeViewType)
        {
            // Returns every folder name in the chosen tree in preorder. An unknown structure or
            // tree type gives a null root, which GetSubFolders ignores, so the list stays empty.
            List<string> result = new List<string>();
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureTreeObjectData root = GetTreeRoot(structureName, treeViewType);
                GetSubFolders(root, true, ref result);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        #endregion

        #region ITEMS
        //-----------------------ITEMS---------------------------
        //-------------------------------------------------------
        public static List<string> GetAllItems(string structureName, TreeViewType treeViewType)
        {
            // Lists every item name and every folder name at every depth, because both flags are
            // passed as true. An unknown structure or tree type gives an empty list.
            List<string> result = new List<string>();
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureTreeObjectData root = GetTreeRoot(structureName, treeViewType);
                GetSubItems(root, true, true, ref result);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        #endregion

        #region SubItems
        public static void GetSubFolders(BuildingStructureTreeObjectData root, bool recursive, ref List<string> folders)
        {
            // A null root returns before BeginSafeCode, so no bracket is opened for it.
            if (root == null)
            {
                return;
            }

            try
            {
                LocalTransactionManager.BeginSafeCode();

                // Children are visited in Childs order. The list passed by ref is only appended
                // to, never cleared, so a caller can gather several trees into one list.
                for (int count = 0; count < root.Childs.Count; count++)
                {
                    BuildingStructureTreeObjectData child = root.Childs[count];
                    // Only folders (no RelatedObject) are listed; item nodes are neither listed
                    // nor descended into.
                    if (child.RelatedObject == null)
                    {
                        // A folder is added before its children, giving preorder: a root holding
                        // folder A, which holds folder B, followed by folder C yields A, B, C.
                        folders.Add(child.Name);

                        if (recursive)
                        {
                            GetSubFolders(child, recursive, ref folders);
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public static void GetSubItems(BuildingStructureTreeObjectData root, bool includeFoldersToo, bool recursive, ref List<string> items)
        {
            // A null root returns before BeginSafeCode, so no bracket is opened for it.
            if (root == null)
            {
                return;
            }

            try
            {
                LocalTransactionManager.BeginSafeCode();

                for (int count = 0; count < root.Childs.Count; count++)
                {
                    BuildingStructureTreeObjectData child = root.Childs[count];
                    if (child.RelatedObject == null)
                    {
                        // Folder names are listed only when includeFoldersToo is set, but folders
                        // are still descended into when recursive is set. Items inside folders are
                        // found even when the folder names are left out.
                        if (includeFoldersToo)
                        {
                            items.Add(child.Name);
                        }

                        if (recursive)
                        {
                            GetSubItems(child, includeFoldersToo, recursive, ref items);
                        }
                    }
                    else
                    {
                        // Item names are added whatever the flags say; items are leaves and are
                        // never descended into.
                        items.Add(child.Name);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        #endregion

        #region TREE
        //-----------------------TREE----------------------------
        //-------------------------------------------------------
        public static BuildingStructureTreeObjectData GetTreeRoot(string structureName, TreeViewType treeViewType)
        {
            // Null when the manager, its ListObject or the structure is missing, or when
            // treeViewType has no case below.
            BuildingStructureTreeObjectData theTree = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject encodingBso = currentbsm.ListObject.GetStructure(structureName);
                    if (encodingBso != null)
                    {
                        // Each TreeViewType maps to exactly one tree object on the structure.
                        // SetTreeRoot has the same mapping, so a tree type added here needs a
                        // matching case there for reads and writes to reach the same tree.
                        switch (treeViewType)
                        {
                            case TreeViewType.kModelView:
                                {
                                    theTree = encodingBso.ModelViewsTreeObject.TreeRoot;
                                    break;
                                }
                            case TreeViewType.kLevel:
                                {
                                    theTree = encodingBso.LevelTreeObject.TreeRoot;
                                    break;
                                }
                            case TreeViewType.kQuery:
                                {
                                    theTree = encodingBso.QueriesTreeObject.TreeRoot;
                                    break;
                                }
                            case TreeViewType.kGroup:
                                {
                                    theTree = encodingBso.GroupsTreeObject.TreeRoot;
                                    break;
                                }
                            case TreeViewType.kWorkPlane:
                                {
                                    theTree = encodingBso.WorkingPlaneTreeObject.TreeRoot;
                                    break;
                                }
                            default: break;
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return theTree;
        }

        public static void SetTreeRoot(string structureName, TreeViewType treeViewType, BuildingStructureTreeObjectData root)
        {
            try
            {
                // Replaces the TreeRoot of the chosen tree with root, which may be null. An
                // unknown tree type, a missing structure or a missing manager leaves everything
                // unchanged, and the caller gets no sign of it.
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject encodingBso = currentbsm.ListObject.GetStructure(structureName);
                    if (encodingBso != null)
                    {
                        switch (treeViewType)
                        {
                            case TreeViewType.kModelView:
                                {
                                    encodingBso.ModelViewsTreeObject.TreeRoot = root;
                                    break;
                                }
                            case TreeViewType.kLevel:
                                {
                                    encodingBso.LevelTreeObject.TreeRoot = root;
                                    break;
                                }
                            case TreeViewType.kQuery:
                                {
                                    encodingBso.QueriesTreeObject.TreeRoot = root;
                                    break;
                                }
                            case TreeViewType.kGroup:
                                {
                                    encodingBso.GroupsTreeObject.TreeRoot = root;
                                    break;
                                }
                            case TreeViewType.kWorkPlane:
                                {
                                    encodingBso.WorkingPlaneTreeObject.TreeRoot = root;
                                    break;
                                }
                            default: break;
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public static BuildingStructureTreeObjectData GetTreeNode(BuildingStructureTreeObjectData parentNode, string nodeName)
        {
            //-------------------------------------------------------
            // It searches for a folder in all the tree
            // The nodeName should be the folder name
            //
            BuildingStructureTreeObjectData result = null;
            // Matching uses Name alone, whatever the node holds, so an item whose name equals
            // nodeName is returned as readily as a folder. parentNode itself is tested before any
            // child.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                if (parentNode != null)
                {
                    if (parentNode.Name == nodeName)
                    {
                        result = parentNode;
                    }
                    else
                    {
                        // Children are searched in Childs order, and each child's whole subtree is
                        // searched before the next sibling, so the first hit in depth-first order
                        // wins.
                        for (int count = 0; count < parentNode.Childs.Count; count++)
                        {
                            BuildingStructureTreeObjectData child = parentNode.Childs[count];
                            // Each child's name is tested before descending into it; the recursive
                            // call then tests that same node again as its own parentNode.
                            if (child.Name == nodeName)
                            {
                                result = child;
                                break;
                            }
                            // A failed recursive call sets result back to null, so result ends
                            // null when no node in the tree carries nodeName.
                            result = GetTreeNode(child, nodeName);
                            if (result != null)
                            {
                                break;
                            }
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return result;
        }

        public static BuildingStructureTreeObjectData GetTreeParentNode(BuildingStructureTreeObjectData root, string nodeName)
        {
            // Returns the node that holds a direct child named nodeName. The root's own name is
            // never tested, so asking for it gives null unless a descendant shares the name.
            // Example: root R holds A, and A holds B; "B" returns A and "A" returns R.
            BuildingStructureTreeObjectData result = null;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                if (root != null)
                {
                    for (int count = 0; count < root.Childs.Count; count++)
                    {
                        BuildingStructureTreeObjectData child = root.Childs[count];
                        if (child.Name == nodeName)
                        {
                            result = root;
                            break;
                        }
                        // Descends into every child, items included, in Childs order, and stops at
                        // the first parent found.
                        result = GetTreeParentNode(child, nodeName);
                        if (result != null)
                        {
                            break;
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        #endregion

        #region TREEITEM
        public static List<BuildingStructureItem> GetAllItemsOfType(string structureName, TreeViewType treeType, TreeViewItemType itemType)
        {
            // An unknown structure or tree type gives a null root, which GetSubItemsOfType
            // ignores, so the list comes back empty.
            List<BuildingStructureItem> items = new List<BuildingStructureItem>();
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureTreeObjectData root = GetTreeRoot(structureName, treeType);
                GetSubItemsOfType(root, itemType, ref items);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return items;
        }

        public static void GetSubItemsOfType(BuildingStructureTreeObjectData root, TreeViewItemType itemType, ref List<BuildingStructureItem> items)
        {
            // A null root returns before BeginSafeCode, so no bracket is opened for it.
            if (root == null)
            {
                return;
            }

            try
            {
                LocalTransactionManager.BeginSafeCode();

                for (int count = 0; count < root.Childs.Count; count++)
                {
                    BuildingStructureTreeObjectData child = root.Childs[count];
                    // The match is made on the runtime type of RelatedObject, so an object is
                    // collected only when its class matches itemType; kBuilding and other types
                    // without a case collect nothing.
                    switch (itemType)
                    {
                        case TreeViewItemType.kWorkPlane:
                            {
                                if (child.RelatedObject is WorkingPlane)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        case TreeViewItemType.kModelView:
                            {
                                if (child.RelatedObject is ModelViewObject)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        case TreeViewItemType.kLevel:
                            {
                                if (child.RelatedObject is LevelObject)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        case TreeViewItemType.kGroups:
                            {
                                if (child.RelatedObject is ObjectsGroup)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        case TreeViewItemType.kFolder:
                            {
                                if (child.RelatedObject == null)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        case TreeViewItemType.kQuery:
                            {
                                if (child.RelatedObject is ObjectsQuery)
                                {
                                    items.Add(child.RelatedObject as BuildingStructureItem);
                                }
                                break;
                            }
                        default: break;
                    }

                    // Every folder is descended into, whatever itemType is, so matches are found
                    // at any depth; item nodes are never descended into.
                    if (child.RelatedObject == null)
                    {
                        GetSubItemsOfType(child, itemType, ref items);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        #endregion

        #region CHECKOUT
        //-----------------------CHECK OUT-----------------------
        //-------------------------------------------------------
        public static bool IsItemCheckedOut(string structureName, string itemName, TreeViewItemType type)
        {
            //--------------------------------------
            // Returns true if the item is checked out
            //

            bool result = false;

            // False when the manager or ListObject is missing, when the structure or item is not
            // found, or when type has no case below.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    ConstructionElement queryObject = null;
                    // For kBuilding the ListObject itself is queried, and structureName and
                    // itemName are not used at all.
                    if (TreeViewItemType.kBuilding == type)
                    {
                        queryObject = currentbsm.ListObject;
                    }
                    else
                    {
                        BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                        if (structure != null)
                        {
                            // Each item type is looked up in its own tree with GetStructureItem.
                            // Types without a case, such as kFolder, leave queryObject null, so
                            // the answer is false.
                            switch (type)
                            {
                                case TreeViewItemType.kLevel:
                                    {
                                        queryObject = structure.LevelTreeObject.GetStructureItem(itemName);
                                        break;
                                    }
                                case TreeViewItemType.kModelView:
                                    {
                                        queryObject = structure.ModelViewsTreeObject.GetStructureItem(itemName);
                                        break;
                                    }
                                case TreeViewItemType.kWorkPlane:
                                    {
                                        queryObject = structure.WorkingPlaneTreeObject.GetStructureItem(itemName);
                                        break;
                                    }
                                case TreeViewItemType.kGroups:
                                    {
                                        queryObject = structure.GroupsTreeObject.GetStructureItem(itemName);
                                        break;
                                    }
                                case TreeViewItemType.kQuery:
                                    {
                                        queryObject = structure.QueriesTreeObject.GetStructureItem(itemName);
                                        break;
                                    }
                                default: break;
                            }
                        }
                    }

                    if (queryObject != null)
                    {
                        // Checked out here means neither partially checked out nor read-only in
                        // the working database, the same rule GetFolderCheckOutStatus applies to
                        // the items in a folder.
                        result = !queryObject.IsPartialCOInWorkingDb() && !queryObject.IsReadOnlyInWorkingDb();
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        public static bool IsItemPartiallyCheckedOut(string structureName, string itemName, TreeViewItemType type)
        {
            //--------------------------------------
            // Returns true if the item is partially checked out
            //

            bool result = false;

            // False when the manager, ListObject, structure or item is missing.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                    if (structure != null)
                    {
                        ConstructionElement queryObject = null;
                        // There is no kBuilding case here, unlike IsItemCheckedOut, so a
                        // building-level query leaves queryObject null and returns false. Types
                        // without a case fall through the switch the same way.
                        switch (type)
                        {
                            case TreeViewItemType.kLevel:
                                {
                                    queryObject = structure.LevelTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kModelView:
                                {
                                    queryObject = structure.ModelViewsTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kQuery:
                                {
                                    queryObject = structure.QueriesTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kWorkPlane:
                                {
                                    queryObject = structure.WorkingPlaneTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kGroups:
                                {
                                    queryObject = structure.GroupsTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                        }

                        if (queryObject != null)
                        {
                            // Only the partial flag is read; the read-only state plays no part in
                            // this answer.
                            result = queryObject.IsPartialCOInWorkingDb();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        public static bool IsPanelCheckedOut(string structureName, TreeViewItemType type)
        {
            //--------------------------------------
            // Returns true if the tree is checked out
            //

            bool result = false;

            // Works like IsItemCheckedOut, except that the tree object for the chosen type is
            // queried as a whole rather than one item in it.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    ConstructionElement queryObject = null;
                    if (TreeViewItemType.kBuilding == type)
                    {
                        // For kBuilding the ListObject is queried and structureName is not used.
                        queryObject = currentbsm.ListObject;
                    }
                    else
                    {
                        BuildingStructureObject structure = TreeViewItemType.kBuilding != type ? currentbsm.ListObject.GetStructure(structureName) : null;
                        if (structure != null)
                        {
                            switch (type)
                            {
                                case TreeViewItemType.kLevel:
                                    {
                                        queryObject = structure.LevelTreeObject;
                                        break;
                                    }
                                case TreeViewItemType.kModelView:
                                    {
                                        queryObject = structure.ModelViewsTreeObject;
                                        break;
                                    }
                                case TreeViewItemType.kWorkPlane:
                                    {
                                        queryObject = structure.WorkingPlaneTreeObject;
                                        break;
                                    }
                                case TreeViewItemType.kGroups:
                                    {
                                        queryObject = structure.GroupsTreeObject;
                                        break;
                                    }
                                case TreeViewItemType.kQuery:
                                    {
                                        queryObject = structure.QueriesTreeObject;
                                        break;
                                    }
                                default: break;
                            }

                        }
                    }

                    if (queryObject != null)
                    {
                        // The same rule as for single items: neither partially checked out nor
                        // read-only in the working database.
                        result = !queryObject.IsPartialCOInWorkingDb() && !queryObject.IsReadOnlyInWorkingDb();
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        public static bool IsPanelPartiallyCheckedOut(string structureName, TreeViewItemType type)
        {
            //--------------------------------------
            // Returns true if the tree is partially checked out
            //

            bool result = false;

            // Works like IsItemPartiallyCheckedOut but queries the whole tree object; kBuilding
            // has no case, so it returns false.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                    if (structure != null)
                    {
                        ConstructionElement queryObject = null;
                        switch (type)
                        {
                            case TreeViewItemType.kLevel:
                                {
                                    queryObject = structure.LevelTreeObject;
                                    break;
                                }
                            case TreeViewItemType.kModelView:
                                {
                                    queryObject = structure.ModelViewsTreeObject;
                                    break;
                                }
                            case TreeViewItemType.kQuery:
                                {
                                    queryObject = structure.QueriesTreeObject;
                                    break;
                                }
                            case TreeViewItemType.kWorkPlane:
                                {
                                    queryObject = structure.WorkingPlaneTreeObject;
                                    break;
                                }
                            case TreeViewItemType.kGroups:
                                {
                                    queryObject = structure.GroupsTreeObject;
                                    break;
                                }
                            default: break;
                        }

                        if (queryObject != null)
                        {
                            result = queryObject.IsPartialCOInWorkingDb();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        #endregion

        #region OBJECTS
        //-----------------------OBJECTS-------------------------
        //-------------------------------------------------------
        public static ConstructionElement GetObject(string structureName, string itemName, TreeViewItemType type)
        {
            // Returns the item as a plain ConstructionElement, found in the tree that matches
            // type; callers must cast it to the concrete class they expect.
            ConstructionElement result = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                    if (structure != null)
                    {
                        // kBuilding, kFolder and other types without a case leave result null, as
                        // do a missing structure and an unknown itemName.
                        switch (type)
                        {
                            case TreeViewItemType.kLevel:
                                {
                                    result = structure.LevelTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kModelView:
                                {
                                    result = structure.ModelViewsTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kQuery:
                                {
                                    result = structure.QueriesTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kWorkPlane:
                                {
                                    result = structure.WorkingPlaneTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            case TreeViewItemType.kGroups:
                                {
                                    result = structure.GroupsTreeObject.GetStructureItem(itemName);
                                    break;
                                }
                            default: break;
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        public static bool IsGroupContentCheckedOut(string structureName, string groupName)
        {
            bool isCheckedOut = false;

            try
            {
                // The outer safe-code pair encloses the nested pair that GetObjectsGroup opens.
                LocalTransactionManager.BeginSafeCode();

                // The group is found by name; a missing structure or group yields null, which is
                // handed as it is to BuildingStructureFunctionalities.isGroupContentCheckedOut.
                ObjectsGroup queryObject = ProjectExplorerInquirer.GetObjectsGroup(structureName, groupName);
                isCheckedOut = BuildingStructureFunctionalities.isGroupContentCheckedOut(queryObject);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return isCheckedOut;
        }

        public static bool IsGroupContentPartiallyCheckedOut(string structureName, string groupName)
        {
            bool isCheckedOut = false;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                // The group is resolved as in IsGroupContentCheckedOut, and the result is whatever
                // BuildingStructureFunctionalities.isGroupContentCheckedOut reports for it.
                ObjectsGroup queryObject = ProjectExplorerInquirer.GetObjectsGroup(structureName, groupName);
                isCheckedOut = BuildingStructureFunctionalities.isGroupContentCheckedOut(queryObject);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return isCheckedOut;
        }

        public static bool IsDwgConnectedToDatabase()
        {
            //-------------------------------------------------------
            // Returns true if the current drawing is connected to the database
            //
            bool result = false;

            // False when the check itself throws; an exception is reported only through the
            // handler.
            try
            {
                LocalTransactionManager.BeginSafeCode();

                int isDbMultiuser;

                // The integer from isDbConnectedToMultiuser on the current document's database is
                // folded to 0 or 1 and then to a bool, so any nonzero value means connected.
                if (DocumentManager.getCurrentDocument().CurrentDatabase.isDbConnectedToMultiuser() == 0)
                {
                    isDbMultiuser = 0;
                }
                else
                {
                    isDbMultiuser = 1;
                }

                result = isDbMultiuser != 0;

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            
            return result;
        }

        #endregion

        #region OTHER
        public static ObjectsGroup GetObjectsGroup(string structureName, string groupName)
        {
            // Null when the manager, ListObject or structure is missing, or when the item under
            // groupName in GroupsTreeObject is not an ObjectsGroup.
            ObjectsGroup result = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                    if (structure != null)
                    {
                        result = structure.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        public static ObjectsQuery GetQueriesObject(string structureName, string queryName)
        {
            // Null when the manager, ListObject or structure is missing, or when the item under
            // queryName in QueriesTreeObject is not an ObjectsQuery.
            ObjectsQuery result = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager currentbsm = BuildingStructureManager.getBuildingStructureManager();
                if (currentbsm != null && currentbsm.ListObject != null)
                {
                    BuildingStructureObject structure = currentbsm.ListObject.GetStructure(structureName);
                    if (structure != null)
                    {
                        result = structure.QueriesTreeObject.GetStructureItem(queryName) as ObjectsQuery;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

            return result;
        }

        #endregion
    }
}
