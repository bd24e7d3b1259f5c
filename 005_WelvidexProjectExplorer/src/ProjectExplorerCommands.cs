/*
 * Runs project-explorer actions on building structures: creating, deleting and activating
 * structures and levels, copying levels, building folders, switching visibility, marking and
 * selecting elements, checking objects out, and moving nodes in the explorer trees. Nearly every
 * method reads the manager from getBuildingStructureManager, finds a structure by name through
 * ListObject.GetStructure or takes CurrentBSO, and then finds an item by name in one of that
 * structure's tree objects. Most work is wrapped in a LocalTransactionManager Begin…EndSafeCode
 * pair. Some actions are handed to host commands through CastorCommand.RunCommand with a
 * ParametersContainer of named values. Tree edits read the root with GetTreeRoot, change it and
 * store it back with SetTreeRoot, and exceptions go to ExceptionHandler so callers get the default
 * null, false or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSCGEOMCOMLib;
using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Holds no fields: all state lives in the building structure manager, its structures, and the
    /// tree roots read and written through ProjectExplorerInquirer. Methods that open a block with
    /// a Begin call report exceptions through ExceptionHandler.HandleSafeCode, and several of the
    /// others use ExceptionHandler.Handle.
    /// </summary>
    public static class ProjectExplorerCommands
    {
        /// <summary>
        /// Creates a structure
        /// </summary>
        /// <param name="structureName"></param>
        /// <returns></returns>
        public static BuildingStructureObject CreateStructure(string structureName)
        {
            // Starts as null, so a missing manager, a missing list object or a caught exception
            // all give the caller null.
            BuildingStructureObject bso = null;
            try
            {
                // Opens an undoable safe-code block that EndSafeCode closes on the normal path; if
                // any call in between throws, EndSafeCode is skipped and the exception goes
                // straight to HandleSafeCode.
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                // The new structure is created inside the manager's ListObject, so both the
                // manager and that list must exist; otherwise nothing is created and null comes
                // back.
                if (BSM != null && BSM.ListObject != null)
                    bso = BuildingStructureObject.Create(BSM.ListObject, structureName);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
            // Either the structure made by BuildingStructureObject.Create or null.
            return bso;
        }

        /// <summary>
        /// Deletes a structure
        /// </summary>
        /// <param name="structureName"></param>
        /// <returns></returns>
        public static BuildingStructureObject DeleteStructure(string structureName)
        {
            BuildingStructureObject bso = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    // GetStructure is looked up by name in the manager's list; a null result is
                    // tested just below, so an unknown name deletes nothing and throws nothing.
                    BuildingStructureObject b = BSM.ListObject.GetStructure(structureName);
                    // delFromDb is called only on a structure that was found; this method does not
                    // touch any tree node that may refer to it.
                    if (b != null)
                        b.delFromDb();
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return bso;
        }

        /// <summary>
        /// Activates a structure as the current one
        /// </summary>
        /// <param name="structureName"></param>
        public static void ActivateStructure(string structureName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                    BSM.CurrentBSO = BSM.ListObject.GetStructure(structureName);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Creates a level
        /// The created level will be above another level    
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <param name="levelHeight"></param>
        /// <param name="levelBelowName"></param>
        /// <param name="superiorAltitude"></param>
        /// <returns></returns>
        public static LevelObject CreateLevelAbove(string structureName, string levelName, double levelHeight, string levelBelowName, double superiorAltitude)
        {
            LevelObject level = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Builds a horizontal plane at height superiorAltitude with an upward
                        // normal of (0, 0, 1); only the z coordinate of the point is set here.
                        plane newSupPlane = new planeClass();
                        Point3d pt = new Point3dClass();
                        pt.z = superiorAltitude;

                        Vector3d upNormal = new Vector3dClass();
                        upNormal.z = 1;

                        newSupPlane.CreateFromPointAndNormal(pt, upNormal);

                        // The "as" cast gives null both for an unknown name and for a tree item
                        // that is not a LevelObject; that null is then passed on to
                        // LevelObject.Create.
                        LevelObject levelBelow = bso.LevelTreeObject.GetStructureItem(levelBelowName) as LevelObject;

                        // The level below goes in the fifth argument and the fourth is null;
                        // CreateLevelBelow uses the same call with these two slots the other way
                        // round. The level is placed in the structure's LevelTreeObject at
                        // superiorAltitude.
                        level = LevelObject.Create(bso.LevelTreeObject, levelName, superiorAltitude, null, levelBelow);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
            return level;
        }

        /// <summary>
        /// Creates a level
        /// The created level will be below another level
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <param name="levelHeight"></param>
        /// <param name="superiorAltitude"></param>
        /// <param name="referenceLevelName"></param>
        /// <returns></returns>
        public static LevelObject CreateLevelBelow(string structureName, string levelName, double levelHeight, double superiorAltitude, string referenceLevelName)
        {
            LevelObject level = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Same horizontal plane as in CreateLevelAbove: a point at z =
                        // superiorAltitude and a normal of (0, 0, 1).
                        plane newSupPlane = new planeClass();
                        Point3d pt = new Point3dClass();
                        pt.z = superiorAltitude;

                        Vector3d upNormal = new Vector3dClass();
                        upNormal.z = 1;

                        newSupPlane.CreateFromPointAndNormal(pt, upNormal);

                        // The reference level is resolved by
                        // ProjectExplorerInquirer.GetLevelObject from the structure and level
                        // names, not read directly from bso.LevelTreeObject as CreateLevelAbove
                        // does.
                        LevelObject referenceLevel = ProjectExplorerInquirer.GetLevelObject(structureName, referenceLevelName);
                        // The reference level goes in the fourth argument with null in the fifth,
                        // the mirror of CreateLevelAbove, so here the new level is built against a
                        // level it lies below.
                        level = LevelObject.Create(bso.LevelTreeObject, levelName, superiorAltitude, referenceLevel, null);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return level;
        }

        /// <summary>
        /// Creates a new level by copying an existing level, 
        /// The new level will be created above the existing one
        /// </summary>
        /// <param name="referenceLevel"></param>
        /// <param name="levelName"></param>
        /// <param name="absoluteHeight"></param>
        /// <returns></returns>
        public static LevelObject CopyLevelAbove(LevelObject referenceLevel, string levelName, double absoluteHeight)
        {
            LevelObject level = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // The copy itself, including placing it at absoluteHeight, is done by
                // BuildingStructureFunctionalities.copyLevelAbove; a null result skips the node
                // creation below and is returned as is.
                level = BuildingStructureFunctionalities.copyLevelAbove(referenceLevel, levelName, absoluteHeight);
                if (level != null)
                {
                    // Makes a fresh tree node named with the name the level's parent gives it, and
                    // links it to the level through RelatedObject; DropNodeOn treats a node with a
                    // non-null RelatedObject as an item rather than a folder.
                    BuildingStructureTreeObjectData levelData = BuildingStructureTreeObjectData.CreateNewNode();
                    levelData.Name = level.Parent.GetStructureItemName(level);
                    levelData.RelatedObject = level;
                }

                LocalTransactionManager.EndSafeCode();

                // Hands focus back to the host window after the block is closed; it is not reached
                // when an exception is thrown.
                Utils.FocusToAcad();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return level;
        }

        /// <summary>
        /// Creates a new level by copying an existing level, 
        /// The new level will be created below the existing one
        /// </summary>
        /// <param name="referenceLevel"></param>
        /// <param name="levelName"></param>
        /// <param name="absoluteHeight"></param>
        /// <returns></returns>
        public static LevelObject CopyLevelBelow(LevelObject referenceLevel, string levelName, double absoluteHeight)
        {
            LevelObject level = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // Same flow as CopyLevelAbove, but the copy is made by copyLevelBelow.
                level = BuildingStructureFunctionalities.copyLevelBelow(referenceLevel, levelName, absoluteHeight);
                  if (level != null)
                {
                    // Same node set-up as in CopyLevelAbove: named through the parent and tied to
                    // the new level through RelatedObject.
                    BuildingStructureTreeObjectData levelData = BuildingStructureTreeObjectData.CreateNewNode();
                    levelData.Name = level.Parent.GetStructureItemName(level);
                    levelData.RelatedObject = level;
                }

                LocalTransactionManager.EndSafeCode();

                Utils.FocusToAcad();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return level;
        }

        /// <summary>
        /// Marks all elements on the specified level
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <returns></returns>
        public static bool MarkLevel(string structureName, string levelName)
        {
            bool res = false;
            try
            {
                // Every lookup below can fail quietly; res stays false unless a level is found and
                // the marking call reports success.
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Both an unknown name and an item of another type give null here and end
                        // the method with false.
                        LevelObject level = bso.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (level != null)
                        {
                            int nDo = 1; //create box

                            // markLevel returns an int; any non-zero value is read as success, so
                            // 0 gives false and, for example, 1 or 2 give true.
                            if (BuildingStructureFunctionalities.markLevel(level, nDo) != 0)
                                res = true;

                            // Focus goes back to the host whether or not the marking succeeded,
                            // but only when the level was found.
                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Selects all the elements on the specified level
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <returns></returns>
        public static bool SelectLevelElements(string structureName, string levelName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        LevelObject level = bso.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (level != null)
                        {
                            // selectLinkedObjects works on the level's linked objects; as with
                            // marking, any non-zero result counts as success.
                            if (BuildingStructureFunctionalities.selectLinkedObjects(level) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Marks all the elements on the specified level
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <returns></returns>
        public static bool MarkLevelElements(string structureName, string levelName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        LevelObject level = bso.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        if (level != null)
                        {
                            int nDo = 1; //create box

                            // Unlike MarkLevel, which calls markLevel, this marks the level's
                            // linked objects through markLinkedObjects with the same nDo value.
                            if (BuildingStructureFunctionalities.markLinkedObjects(level, nDo) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Checks out a panel
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CheckOutPanel(string structureName, TreeViewType type)
        {
            bool res = false;
            try
            {
                // Check-out methods in this class open the block with BeginSafeCode, not
                // BeginSafeCodeUndo; the private CheckOutObject then suspends and restarts safe
                // code around its host command, inside this block.
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    // For kStructure the whole list object of structures is checked out, and
                    // structureName is not used.
                    if (type == TreeViewType.kStructure)
                        res = CheckOutObject(BSM.ListObject.objectId(), false);
                    else
                    {
                        BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                        if (bso != null)
                        {
                            ObjectId panelId = null;
                            // Maps each panel type to the matching tree object of the structure; a
                            // type with no case here leaves panelId null.
                            switch (type)
                            {
                                case TreeViewType.kLevel:
                                    panelId = bso.LevelTreeObject.objectId();
                                    break;
                                case TreeViewType.kModelView:
                                    panelId = bso.ModelViewsTreeObject.objectId();
                                    break;
                                case TreeViewType.kWorkPlane:
                                    panelId = bso.WorkingPlaneTreeObject.objectId();
                                    break;
                                case TreeViewType.kGroup:
                                    panelId = bso.GroupsTreeObject.objectId();
                                    break;
                                case TreeViewType.kQuery:
                                    panelId = bso.QueriesTreeObject.objectId();
                                    break;
                            }

                            // A null panelId skips the check-out, so res stays false.
                            if (panelId != null)
                                res = CheckOutObject(panelId, false);
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Make the specified level the active one
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <returns></returns>
        public static bool ActivateLevel(string structureName, string levelName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        LevelObject level = bso.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        // A null level is accepted and clears CurrentLevel, returning true; only a
                        // level that is read-only in the working database is refused. For example,
                        // an unknown name gives CurrentLevel = null and true, while a read-only
                        // level leaves CurrentLevel unchanged and gives false.
                        if (level == null || !level.IsReadOnlyInWorkingDb())
                        {
                            bso.CurrentLevel = level;
                            res = true;
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Turns on or off a Level or a Model View box
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="turnOn"></param>
        /// <param name="type"></param>
        public static void TurnModelViewBoxVisibilityOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    // The bool is turned into the 1/0 value that the ModelViewBoxVisibility
                    // property holds.
                    int nViewMode = turnOn ? 1 : 0;

                    // Items are looked up in the current structure, not in one named by the
                    // caller, so with no current structure nothing changes.
                    BuildingStructureObject bso = BSM.CurrentBSO;
                    if (bso != null)
                    {
                        switch (type)
                        {
                            case TreeViewType.kLevel:
                                {
                                    LevelObject level = bso.LevelTreeObject.GetStructureItem(itemName) as LevelObject;
                                    // A level has no box of its own here: its box visibility is
                                    // the one on its ModelView, and it is written only when it
                                    // differs from the wanted value.
                                    if (level != null && level.ModelView != null && level.ModelView.ModelViewBoxVisibility!= nViewMode)
                                    {
                                        level.ModelView.ModelViewBoxVisibility = nViewMode;
                                    }

                                    // Focus returns to the host whenever this case runs, even if
                                    // nothing was changed or the level was not found.
                                    Utils.FocusToAcad();
                                }
                                break;
                            case TreeViewType.kModelView:
                                {
                                    ModelViewObject mvo = bso.ModelViewsTreeObject.GetStructureItem(itemName) as ModelViewObject;
                                    // Model views carry ModelViewBoxVisibility directly; types
                                    // other than kLevel and kModelView fall through the switch and
                                    // change nothing.
                                    if (mvo != null && mvo.ModelViewBoxVisibility != nViewMode)
                                    {
                                        mvo.ModelViewBoxVisibility = nViewMode;
                                    }

                                    Utils.FocusToAcad();
                                }
                                break;
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Turns on or off a level, model view or query
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="turnOn"></param>
        /// <param name="type"></param>
        public static void TurnItemOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    // Same 1/0 encoding as the box method, here applied to the Visible property.
                    int nViewMode = turnOn ? 1 : 0;

                    // As in TurnModelViewBoxVisibilityOnOff, itemName is resolved in CurrentBSO.
                    BuildingStructureObject bso = BSM.CurrentBSO;
                    if (bso != null)
                    {
                        switch (type)
                        {
                            case TreeViewType.kLevel:
                                {
                                    LevelObject level = bso.LevelTreeObject.GetStructureItem(itemName) as LevelObject;
                                    // A level's visibility is stored on its ModelView; a level
                                    // without one cannot be switched here.
                                    if (level != null && level.ModelView != null && level.ModelView.Visible != nViewMode)
                                    {
                                        level.ModelView.Visible = nViewMode;
                                    
                                        // Focus moves only when a value was actually changed,
                                        // unlike the box method, which refocuses on every call for
                                        // the chosen type.
                                        Utils.FocusToAcad();
                                    }
                                }
                                break;
                            case TreeViewType.kModelView:
                                {
                                    ModelViewObject mvo = bso.ModelViewsTreeObject.GetStructureItem(itemName) as ModelViewObject;
                                    if (mvo != null && mvo.Visible != nViewMode)
                                    {
                                        mvo.Visible = nViewMode;

                                        Utils.FocusToAcad();
                                    }
                                }
                                break;
                            case TreeViewType.kQuery:
                                {
                                    ObjectsQuery q = bso.QueriesTreeObject.GetStructureItem(itemName) as ObjectsQuery;
                                    if (q != null && q.Visible != nViewMode)
                                    {
                                        q.Visible = nViewMode;

                                        Utils.FocusToAcad();
                                    }
                                }
                                break;
                            // Work planes are switched the same way, but this case does not move
                            // focus to the host.
                            case TreeViewType.kWorkPlane:
                                {
                                    WorkingPlane wp = bso.WorkingPlaneTreeObject.GetStructureItem(itemName) as WorkingPlane;
                                    if (wp != null && wp.Visible != nViewMode)
                                    {
                                        wp.Visible = nViewMode;
                                    }
                                }
                                break;
                            case TreeViewType.kGroup:
                                {
                                    // Groups are switched here only through their Visible flag;
                                    // TurnAllGroupsOnOff also calls groupTurnOn for each group.
                                    ObjectsGroup og = bso.GroupsTreeObject.GetStructureItem(itemName) as ObjectsGroup;
                                    if (og != null && og.Visible != nViewMode)
                                    {                                        
                                        og.Visible = nViewMode;

                                        Utils.FocusToAcad();
                                    }
                                }
                                break;
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Turn all levels visibility on or off
        /// </summary>
        /// <param name="structureName"></param>
        public static void TurnAllLevelsOnOff(string structureName, bool turnOn)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Goes over every item in the level tree; items that are not levels, and
                        // levels with no ModelView, are skipped.
                        foreach (BuildingStructureItem levelBSI in bso.LevelTreeObject.StructureItems)
                        {
                            LevelObject level = levelBSI as LevelObject;
                            if (level != null && level.ModelView != null)
                                level.ModelView.Visible = (turnOn ? 1 : 0);
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Turn all Model Views visibility on or off
        /// </summary>
        /// <param name="structureName"></param>
        public static void TurnAllModelViewOnOff(string structureName, bool turnOn)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Same loop over the model views tree; items that are not ModelViewObject
                        // are skipped.
                        foreach (BuildingStructureItem mvBSI in bso.ModelViewsTreeObject.StructureItems)
                        {
                            ModelViewObject mv = mvBSI as ModelViewObject;
                            if (mv != null)
                                mv.Visible = (turnOn ? 1 : 0);
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Creates a folder in the tree view of the specified type
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="folderName"></param>
        /// <param name="parentFolder"></param>
        /// <param name="tvType"></param>
        /// <returns></returns>
        public static BuildingStructureTreeObjectData CreateFolder(string structureName, string folderName, BuildingStructureTreeObjectData parentFolder, TreeViewType tvType)
        {
            BuildingStructureTreeObjectData folder = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // The node is created before the tree is read, so it is returned even if it is
                // placed nowhere.
                folder = BuildingStructureTreeObjectData.CreateNewNode();
                folder.Name = folderName;

                // Reads the root of the tree for this structure and tree type; the changed root is
                // stored back further down.
                BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot(structureName, tvType);

                int insertPosition = 0;
                // A given parent folder wins over the root; when both the parent and the root are
                // null, the folder is not inserted anywhere but is still returned.
                if (parentFolder != null)
                {
                    // The position is chosen by Utils.GetFolderInsertPosition from the new name
                    // and the target's current children.
                    insertPosition = Utils.GetFolderInsertPosition(folderName, parentFolder);
                    parentFolder.InsertChild(folder, insertPosition);
                }
                else if (tree != null)
                {
                    insertPosition = Utils.GetFolderInsertPosition(folderName, tree);
                    tree.InsertChild(folder, insertPosition);
                }

                // The root is written back after the insert so the change is kept; this happens
                // even when nothing was inserted.
                ProjectExplorerInquirer.SetTreeRoot(structureName, tvType, tree);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return folder;
        }


        /// <summary>
        /// Creates a fixed folder in the tree view of the specified type
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="folderName"></param>
        /// <param name="parentFolder"></param>
        /// <param name="tvType"></param>
        /// <param name="isAFixedFolder"></param>
        /// <returns></returns>
        public static BuildingStructureTreeObjectData CreateFolder(string structureName, string folderName, BuildingStructureTreeObjectData parentFolder, TreeViewType tvType, bool isAFixedFolder)
        {
            BuildingStructureTreeObjectData folder = null;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                folder = BuildingStructureTreeObjectData.CreateNewNode();
                folder.Name = folderName;

                BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot(structureName, tvType);

                int insertPosition = 0;
                if (parentFolder != null)
                {
                    // The only difference from the other overload: isAFixedFolder is passed on to
                    // GetFolderInsertPosition, so fixed folders may be placed by a different rule.
                    insertPosition = Utils.GetFolderInsertPosition(folderName, parentFolder, isAFixedFolder);
                    parentFolder.InsertChild(folder, insertPosition);
                }
                else if (tree != null)
                {
                    insertPosition = Utils.GetFolderInsertPosition(folderName, tree, isAFixedFolder);
                    tree.InsertChild(folder, insertPosition);
                }

                // Stores the root back in the same way as the overload without isAFixedFolder.
                ProjectExplorerInquirer.SetTreeRoot(structureName, tvType, tree);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
            return folder;
        }

        /// <summary>
        /// Creates a work plane
        /// </summary>
        /// <param name="folderName"></param>
        public static void CreateUserWorkPlane(string folderName)
        {
            try
            {
                ParametersContainer param = new ParametersContainer();
                // A null folder name is sent as an empty string so the "Folder" parameter is
                // always present.
                param.AddParam("Folder", folderName != null ? folderName : "");

                // Creation is done by the host command; this method opens no safe-code block and
                // returns nothing about the result.
                CastorCommand.RunCommand("AstM11CommCreateWorkingPlane", param);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Activates a work plane as the current one
        /// </summary>
        /// <param name="workPlaneName"></param>
        public static bool ActivateWorkPlane(string workPlaneName)
        {
            // The one-argument form always sets the upper working plane.
            return ActivateWorkPlane(workPlaneName, true);
        }

        /// <summary>
        /// Activates a work plane as the current one
        /// </summary>
        /// <param name="workPlaneName"></param>
        /// <param name="supPlane"></param>
        public static bool ActivateWorkPlane(string workPlaneName, bool supPlane)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                // Works on the current structure only; a missing manager, structure or
                // working-plane tree returns false without any change.
                if (BSM != null && BSM.CurrentBSO != null && BSM.CurrentBSO.WorkingPlaneTreeObject != null)
                {
                    // A null or empty name skips the lookup and gives wp = null, which clears the
                    // chosen current plane below.
                    WorkingPlane wp = String.IsNullOrEmpty(workPlaneName) ? null : BSM.CurrentBSO.WorkingPlaneTreeObject.GetStructureItem(workPlaneName) as WorkingPlane;
                    // A missing plane (wp == null) is allowed and clears the slot; a plane that is
                    // read-only in the working database is refused and res stays false.
                    if (wp == null || !wp.IsReadOnlyInWorkingDb())
                    {
                        // supPlane chooses the slot: true sets CurrentUpperWorkingPlane, false
                        // sets CurrentLowerWorkingPlane. For example, ActivateWorkPlane("", false)
                        // clears the lower plane and returns true.
                        if (supPlane)
                            BSM.CurrentBSO.CurrentUpperWorkingPlane = wp;
                        else
                            BSM.CurrentBSO.CurrentLowerWorkingPlane = wp;

                        res = true;
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Checks out the work planes panel
        /// </summary>
        /// <param name="structureName"></param>
        /// <returns></returns>
        public static bool CheckOutWorkPlanesPanel(string structureName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Same as CheckOutPanel called with kWorkPlane: the working-plane tree
                        // object of the structure is checked out in complete mode.
                        ObjectId panelId = bso.WorkingPlaneTreeObject.objectId();

                        res = CheckOutObject(panelId, false);
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Links to the specified lw plane the selected objects (lwp plane)
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="workPlaneName"></param>
        public static void AddElementsToWorkPlane(string structureName, string workPlaneName)
        {
            try
            {
                // Safe code is suspended while the host command runs and restarted after it, the
                // same pattern as the private CheckOutObject; if the command throws, the restart
                // is skipped and Handle receives the exception.
                LocalTransactionManager.SuspendSafeCode();

                ParametersContainer param = new ParametersContainer();
                // Only the working-plane name is passed to the command; structureName is not sent.
                param.AddParam("workingPlaneName", workPlaneName);
                CastorCommand.RunCommand("AstM11CommAttachObjectsToWorkingPlane", param);

                LocalTransactionManager.RestartSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Unlinks from the specified lw plane the selected objects (lwp plane)
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="workPlaneName"></param>
        public static void RemoveElementsFromWorkPlane(string structureName, string workPlaneName)
        {
            try
            {
                // Sends only the working-plane name to the detach command, without suspending safe
                // code as AddElementsToWorkPlane does.
                ParametersContainer param = new ParametersContainer();
                param.AddParam("workingPlaneName", workPlaneName);
                CastorCommand.RunCommand("AstM11CommDetachObjectsFromWorkingPlane", param);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Marks the linked objects of the specified workplane
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="workplaneName"></param>
        /// <returns></returns>
        public static bool MarkWorkplaneLinkedObjects(string structureName, string workplaneName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Looks the plane up by name in the structure's working-plane tree; an
                        // unknown name or an item of another type returns false.
                        WorkingPlane wp = bso.WorkingPlaneTreeObject.GetStructureItem(workplaneName) as WorkingPlane;
                        if (wp != null)
                        {
                            int nDo = 1; //create box

                            // markWorkplaneLinkedObjects returns an int, and any non-zero value
                            // gives true.
                            if (BuildingStructureFunctionalities.markWorkplaneLinkedObjects(wp, nDo) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Marks the linked points of the specified workplane
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="workplaneName"></param>
        /// <returns></returns>
        public static bool MarkWorkplaneLinkedPoints(string structureName, string workplaneName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        WorkingPlane wp = bso.WorkingPlaneTreeObject.GetStructureItem(workplaneName) as WorkingPlane;
                        if (wp != null)
                        {
                            int nDo = 1; //create box

                            // Same flow as MarkWorkplaneLinkedObjects, but
                            // markWorkplaneLinkedPoints is called, with the same non-zero success
                            // rule.
                            if (BuildingStructureFunctionalities.markWorkplaneLinkedPoints(wp, nDo) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Creates a group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public static ObjectsGroup CreateGroup(string groupName, string folderName)
        {
            ObjectsGroup og = null;
            try
            {
                // The structure is always the active one reported by ProjectExplorerInquirer; the
                // caller gives no structure name.
                string structureName = ProjectExplorerInquirer.GetActiveStructureName();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // The group is created in the structure's groups tree and then placed with
                        // DropNodeOn under folderName; a null folderName becomes an empty string
                        // inside DropNodeOn.
                        og = ObjectsGroup.create(bso.GroupsTreeObject, groupName);
                        // DropNodeOn opens and closes its own undoable safe-code block; this
                        // method opens none.
                        DropNodeOn(structureName, TreeViewType.kGroup, groupName, folderName, true);

                        // With no structures control available, the group is kept without the
                        // dialog being shown.
                        if (Utils.CurrentStructuresControl != null)
                        {
                            // When the properties dialog returns false, the new group is removed
                            // with delFromDb, but the og reference is still returned to the
                            // caller.
                            bool ret = Utils.CurrentStructuresControl.ShowGroupProperties(groupName);
                            if (!ret)
                                og.delFromDb();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
            return og;
        }

        /// <summary>
        /// Activates\Deactivates view of all groups
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="turnOn"></param>
        public static void TurnAllGroupsOnOff(string structureName, bool turnOn)
        {
            try
            {
                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        foreach (BuildingStructureItem bsi in bso.GroupsTreeObject.StructureItems)
                        {
                            ObjectsGroup og = bsi as ObjectsGroup;
                            if (og != null)
                            {
                                // For each group, groupTurnOn is called and then the Visible flag
                                // is set to the 1/0 value; TurnAllQueriesOnOff only sets the flag.
                                BuildingStructureFunctionalities.groupTurnOn(og, turnOn);
                                og.Visible = (turnOn ? 1 : 0);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Adds the selected entities to the specified group
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="groupName"></param>
        public static void AddElementsToGroup(string structureName, string groupName)
        {
            try
            {
                // Focus is handed to the host before the lookup and the add command, not after as
                // in the select and mark methods.
                Utils.FocusToAcad();

                ObjectsGroup og = null;

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        og = bso.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                        // The command runs only when the named group exists in the structure's
                        // groups tree.
                        if (og != null)
                        {
                            ParametersContainer param = new ParametersContainer();
                            param.AddParam("groupName", groupName);
                            param.AddParam("structureName", structureName);
                            CastorCommand.RunCommand("AstM11CommAddToGroup", param);
                            // turnOn is taken from the group's Visible value read after the
                            // command: 1 gives true, anything else false.
                            TurnItemOnOff(groupName, og.Visible == 1 ? true : false, TreeViewType.kGroup);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Removes the selected elements from the specified group
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="groupName"></param>
        public static void RemoveElementsFromGroup(string structureName, string groupName)
        {
            try
            {
                ObjectsGroup og = null;

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        og = bso.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                        // Same existence check as AddElementsToGroup; the remove command gets the
                        // group and structure names but focus is not moved.
                        if (og != null)
                        {
                            ParametersContainer param = new ParametersContainer();
                            param.AddParam("groupName", groupName);
                            param.AddParam("structureName", structureName);
                            CastorCommand.RunCommand("AstM11CommRemoveFromGroup", param);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Deletes the specified level from the database
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="levelName"></param>
        /// <param name="deleteObjectsOnLevel"></param>
        public static void DeleteLevel(string structureName, string levelName, bool deleteObjectsOnLevel)
        {
            try
            {
                LevelObject lo = null;

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        lo = bso.LevelTreeObject.GetStructureItem(levelName) as LevelObject;
                        // The level must exist in the structure's level tree, but the command is
                        // given only the level name, not the structure name.
                        if (lo != null)
                        {
                            // The bool becomes 1 or 0 for the "deleteObjectsOnLevel" parameter.
                            int nDelete = deleteObjectsOnLevel ? 1 : 0;

                            ParametersContainer param = new ParametersContainer();
                            param.AddParam("levelName", levelName);
                            param.AddParam("deleteObjectsOnLevel", nDelete);
                            CastorCommand.RunCommand("AstM11CommDeleteLevel", param);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Checks out the specified group
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool CheckOutGroup(string structureName, string groupName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        ObjectsGroup og = bso.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                        if (og != null)
                        {
                            ObjectId id = og.objectId();
                            // res reflects only the check-out of the group object itself, done in
                            // complete mode.
                            res = CheckOutObject(id, false);

                            // The group's members are then checked out in partial mode; that
                            // call's result does not affect the returned value.
                            CheckOutObjects(og.getObjectsIDs(), true);
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Selects al the elements of the specified group
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool SelectGroupElements(string structureName, string groupName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        ObjectsGroup group = bso.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                        if (group != null)
                        {
                            // selectGroupsObjects returns an int; any non-zero value counts as
                            // success.
                            if (BuildingStructureFunctionalities.selectGroupsObjects(group) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Marks all the elements of the specified group
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool MarkGroupElements(string structureName, string groupName)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        ObjectsGroup group = bso.GroupsTreeObject.GetStructureItem(groupName) as ObjectsGroup;
                        if (group != null)
                        {
                            int nDo = 1; //create box

                            // Group marking uses markGroupsObjects with the same nDo value as
                            // level and work-plane marking.
                            if (BuildingStructureFunctionalities.markGroupsObjects(group, nDo) != 0)
                                res = true;

                            Utils.FocusToAcad();
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Creates a query
        /// </summary>
        /// <param name="queryName"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public static ObjectsQuery CreateQuery(string queryName, string folderName)
        {
            ObjectsQuery q = null;
            try
            {
                // As in CreateGroup, the query goes into the active structure reported by
                // ProjectExplorerInquirer.
                string structureName = ProjectExplorerInquirer.GetActiveStructureName();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // Created in the queries tree, then moved under folderName by DropNodeOn
                        // with dropBelow set to true; no properties dialog is shown here.
                        q = ObjectsQuery.create(bso.QueriesTreeObject, queryName);
                        DropNodeOn(structureName, TreeViewType.kQuery, queryName, folderName, true);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
            return q;
        }

        /// <summary>
        /// Shows query properties
        /// </summary>
        /// <param name="queryName"></param>
        /// <param name="folderName"></param>
        /// <param name="nRunQuery"></param>
        /// <param name="nResetData"></param>
        /// <returns></returns>
        public static int ShowQueryProperties(string queryName, string folderName, int nRunQuery, int nResetData)
        {
            int iRes = 0;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                ParametersContainer param = new ParametersContainer();
                param.AddParam("queryName", queryName);
                param.AddParam("runQuery", nRunQuery);
                param.AddParam("folderName", folderName);
                // nRunQuery and nResetData are passed through unchanged as the "runQuery" and
                // "resetData" values.
                param.AddParam("resetData", nResetData);
                // The host command's int result is returned as is; it stays 0 when an exception is
                // caught.
                iRes = CastorCommand.RunCommand("AstM4CommModelSelection", param);
                Utils.FocusToAcad();

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return iRes;
        }

        /// <summary>
        /// Turns all queries on() or off
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="turnOn"></param>
        public static void TurnAllQueriesOnOff(string structureName, bool turnOn)
        {
            try
            {
                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        foreach (BuildingStructureItem bsi in bso.QueriesTreeObject.StructureItems)
                        {
                            ObjectsQuery Q = bsi as ObjectsQuery;
                            // Queries are switched only through their Visible flag, without
                            // comparing to the current value first.
                            if (Q != null)
                                Q.Visible = (turnOn ? 1 : 0);
                        }
                    }
                }
            }
            catch (Exception e)
            {
               ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Creates a model view
        /// </summary>
        public static void CreateModelView()
        {
            try
            {
                ParametersContainer param = new ParametersContainer();
                // The command is run with an empty parameter container.
                CastorCommand.RunCommand("AstM11CommCreateModelView", param);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Shows model view properties dialog
        /// </summary>
        public static void ShowModelViewProperties()
        {
            try
            {
                ParametersContainer param = new ParametersContainer();
                param.AddParam("ClassId", 1405);
                CastorCommand.RunCommand("AstM4CommMultiEdit", param);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Selects the object with the specified name from the specified type tree
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool SelectObject(string structureName, string name, TreeViewItemType type)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // The element is resolved by ProjectExplorerInquirer.GetObject from structure
                // name, item name and item type; null skips selection and returns false.
                ConstructionElement ce = ProjectExplorerInquirer.GetObject(structureName, name, type);
                if (ce != null)
                {
                    // Any non-zero result from selectObject counts as success.
                    if (BuildingStructureFunctionalities.selectObject(ce) != 0)
                        res = true;

                    Utils.FocusToAcad();
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Checks out the object with the specified name from the specified type tree
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="partialCO"></param>
        /// <returns></returns>
        public static bool CheckOutObject(string structureName, string name, TreeViewItemType type, bool partialCO)
        {
            bool res = false;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (BSM != null)
                {
                    BuildingStructureObject bso = BSM.ListObject.GetStructure(structureName);
                    if (bso != null)
                    {
                        // For a Structure item the structure itself is checked out and name is not
                        // used; other types are resolved by name through the inquirer.
                        if (type == TreeViewItemType.Structure)
                            res = CheckOutObject(bso.objectId(), partialCO);
                        else
                        {
                            ConstructionElement ce = ProjectExplorerInquirer.GetObject(structureName, name, type);
                            if (ce != null)
                                res = CheckOutObject(ce.objectId(), partialCO);
                        }
                    }
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return res;
        }

        /// <summary>
        /// Checks out the object with the specified id 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="partialCO"></param>
        /// <returns></returns>
        private static bool CheckOutObject(ObjectId id, bool partialCO)
        {
            bool res = false;

            // A null id returns false before safe code is suspended, so the caller's safe-code
            // state is left as it was.
            if (id == null)
                return false;

            // Safe code is suspended while the host command runs and restarted right after; if
            // RunCommand throws, RestartSafeCode is skipped and the exception reaches the caller's
            // catch.
            LocalTransactionManager.SuspendSafeCode();

            ParametersContainer param = new ParametersContainer();

            // partialCO picks "partial" mode, otherwise "complete".
            if (partialCO)
                param.AddParam("Mode", "partial");
            else
                param.AddParam("Mode", "complete");
            param.AddParam("Choice", "nofilter");

            // The command takes a list of ids, so the single id is wrapped in a one-element list.
            List<ObjectId> lst = new List<ObjectId>();
            lst.Add(id);
            param.AddParam("ModelObjects", lst);

            // A command result of 0 means false; any other value means true.
            res = (CastorCommand.RunCommand("AstM4XRefGetStructure", param) == 0 ? false : true);

            LocalTransactionManager.RestartSafeCode();

            return res;
        }

        /// <summary>
        /// Checks out the specified object ids
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="partialCO"></param>
        /// <returns></returns>
        private static bool CheckOutObjects(List<ObjectId> ids, bool partialCO)
        {
            bool res = false;

            // Same command and mode rules as the single-id helper, but the list is passed as is,
            // with no null check on it or its entries.
            LocalTransactionManager.SuspendSafeCode();

            ParametersContainer param = new ParametersContainer();

            if (partialCO)
                param.AddParam("Mode", "partial");
            else
                param.AddParam("Mode", "complete");
            param.AddParam("Choice", "nofilter");

            param.AddParam("ModelObjects", ids);

            res = (CastorCommand.RunCommand("AstM4XRefGetStructure", param) == 0 ? false : true);

            LocalTransactionManager.RestartSafeCode();

            return res;
        }

        /// <summary>
        /// Drops a node on another node in the specified tree
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="tvType"></param>
        /// <param name="sourceNodeName"></param>
        /// <param name="destinationNodeName"></param>
        /// <param name="dropBelow"></param>
        public static void DropNodeOn(string structureName, TreeViewType tvType, string sourceNodeName, string destinationNodeName, bool dropBelow)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // A null destination name becomes an empty string before the lookups.
                if (destinationNodeName == null)
                    destinationNodeName = "";

                BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot(structureName, tvType);

                // The source node, its parent, the target node and the target's parent are all
                // found by name in the same tree before anything is removed, so they reflect the
                // layout before the move.
                BuildingStructureTreeObjectData dragedData = ProjectExplorerInquirer.GetTreeNode(tree, sourceNodeName);
                BuildingStructureTreeObjectData draggedParentData = ProjectExplorerInquirer.GetTreeParentNode(tree, sourceNodeName);
                
                BuildingStructureTreeObjectData dropData = ProjectExplorerInquirer.GetTreeNode(tree, destinationNodeName);
                BuildingStructureTreeObjectData dropParentData = ProjectExplorerInquirer.GetTreeParentNode(tree, destinationNodeName);

                // The source, its parent and the target must all be found; otherwise the tree is
                // left as it was but is still stored back below.
                if (dragedData != null && dropData != null && draggedParentData != null)
                {
                   //first remove drag data from its parent
                   draggedParentData.RemoveChild(dragedData);

                    //if drop data is a folder
                    if (dropData.RelatedObject == null)
                    {
                        //if drag data is also a folder
                        if (dragedData.RelatedObject == null)
                        {
                            //insert drag data in drop folder
                            dropData.InsertChild(dragedData, Utils.GetFolderInsertPosition(sourceNodeName, dropData));
                        }
                        else if (tvType == TreeViewType.kGroup)
                            dropData.InsertChild(dragedData, Utils.GetItemInsertPosition(sourceNodeName, dropData, tvType));
                        else
                        {
                            // Items in trees other than groups are placed with
                            // GetItemInsertPosition without a tree type; group items get the type
                            // as an extra argument.
                            dropData.InsertChild(dragedData, Utils.GetItemInsertPosition(sourceNodeName, dropData));
                        }
                    }
                    else if (dropParentData != null)  //insert drag data at the specified position
                    {
                        // Searches the target parent's children for the first one with the
                        // target's name; if none matches, position ends at Childs.Count. A dragged
                        // folder ignores this index and goes in at the folder position inside the
                        // target's parent.
                        int position = 0;
                        while (position < dropParentData.Childs.Count)
                        {
                            // The search runs after the dragged node was removed. For example,
                            // children [A, B, C], dragging A onto B: after removal they are [B,
                            // C], B is at 0, and dropBelow inserts A at 1 (after B), otherwise at
                            // 0 (before B).
                            if (dropParentData.Childs[position].Name == dropData.Name)
                                break;
                            position++;
                        }

                        //if drag data is a folder
                        if (dragedData.RelatedObject == null)
                            dropParentData.InsertChild(dragedData, Utils.GetFolderInsertPosition(sourceNodeName, dropParentData));
                        else if (dropBelow)
                            dropParentData.InsertChild(dragedData, position + 1);
                        else
                            dropParentData.InsertChild(dragedData, position);
                    }
                }

                // The root is stored back on every call that reaches here, changed or not.
                ProjectExplorerInquirer.SetTreeRoot(structureName, tvType, tree);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }

        /// <summary>
        /// Removes a tree node in the specified tree
        /// </summary>
        /// <param name="structureName"></param>
        /// <param name="tvType"></param>
        /// <param name="nodeName"></param>
        public static void RemoveTreeNode(string structureName, TreeViewType tvType, string nodeName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                BuildingStructureTreeObjectData tree = ProjectExplorerInquirer.GetTreeRoot(structureName, tvType);

                BuildingStructureTreeObjectData deleteObjectData = ProjectExplorerInquirer.GetTreeNode(tree, nodeName);
                BuildingStructureTreeObjectData parentData = ProjectExplorerInquirer.GetTreeParentNode(tree, nodeName);

                // The node is removed from the tree only when both it and its parent are found;
                // this method does not delete the object the node refers to.
                if (deleteObjectData != null && parentData != null)                
                   parentData.RemoveChild(deleteObjectData);

                // Stores the root back so the removal is kept, even when nothing was removed.
                ProjectExplorerInquirer.SetTreeRoot(structureName, tvType, tree);

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
    }
}
