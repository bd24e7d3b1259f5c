// Stands in for the host's command runner (GCSNetLib.CastorCommand): records each command it is given, raises the
// start and end events as the host does, and does the model part of the plug-in's commands on the current
// document's current structure.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public static class CastorCommand
    {
        /// <summary>Every command run, in order.</summary>
        public static List<CommandRecord> History { get; } = new List<CommandRecord>();

        /// <summary>Runs the command; returns non-zero when it did its work.</summary>
        public static int RunCommand(string name, ParametersContainer parameters)
        {
            string eventName = name.ToUpperInvariant();
            EventsHandler.RaiseCommandStarted(eventName);
            int result = Run(name, parameters ?? new ParametersContainer());
            History.Add(new CommandRecord(name, parameters, result));
            EventsHandler.RaiseCommandEnded(eventName);
            return result;
        }

        private static int Run(string name, ParametersContainer p)
        {
            Document document = DocumentManager.getCurrentDocument();
            if (document == null)
                return 0;
            Database db = document.CurrentDatabase;
            BuildingStructureObject current = db.BuildingStructureManager.CurrentBSO;
            switch (name)
            {
                case "AstM11CommAddToGroup":
                case "AstM11CommRemoveFromGroup":
                    {
                        BuildingStructureObject structure = db.BuildingStructureManager.ListObject.GetStructure(p.GetParam("structureName") as string);
                        ObjectsGroup group = structure != null ? structure.GroupsTreeObject.GetStructureItem(p.GetParam("groupName") as string) as ObjectsGroup : null;
                        if (group == null)
                            return 0;
                        return (name == "AstM11CommAddToGroup" ? group.AddObjects(document.Selection) : group.RemoveObjects(document.Selection)) > 0 ? 1 : 0;
                    }
                case "AstM11CommDeleteLevel":
                    {
                        LevelObject level = current != null ? current.LevelTreeObject.GetStructureItem(p.GetParam("levelName") as string) as LevelObject : null;
                        if (level == null)
                            return 0;
                        foreach (ObjectId id in db.GetLinkedObjects(level.MainWorkingPlane))
                        {
                            db.WorkPlaneLinks.Remove(id);
                            if (Convert.ToInt32(p.GetParam("deleteObjectsOnLevel")) != 0)
                                db.ModelObjects.Remove(id);
                        }
                        level.delFromDb();
                        return 1;
                    }
                case "AstM11CommAttachObjectsToWorkingPlane":
                case "AstM11CommDetachObjectsFromWorkingPlane":
                    {
                        WorkingPlane plane = current != null ? current.WorkingPlaneTreeObject.GetStructureItem(p.GetParam("workingPlaneName") as string) as WorkingPlane : null;
                        if (plane == null || document.Selection.Count == 0)
                            return 0;
                        foreach (ObjectId id in document.Selection)
                        {
                            if (name == "AstM11CommAttachObjectsToWorkingPlane")
                                db.WorkPlaneLinks[id] = plane;
                            else if (db.WorkPlaneLinks.ContainsKey(id) && db.WorkPlaneLinks[id] == plane)
                                db.WorkPlaneLinks.Remove(id);
                        }
                        return 1;
                    }
                case "AstM11CommCreateWorkingPlane":
                    {
                        if (current == null)
                            return 0;
                        WorkingPlane plane = WorkingPlane.Create(current.WorkingPlaneTreeObject, NextName(current.WorkingPlaneTreeObject, "Work plane "), 0);
                        MoveIntoFolder(current.WorkingPlaneTreeObject, plane, p.GetParam("Folder") as string);
                        return 1;
                    }
                case "AstM11CommCreateModelView":
                    {
                        if (current == null)
                            return 0;
                        ModelViewObject.Create(current.ModelViewsTreeObject, NextName(current.ModelViewsTreeObject, "Model view "));
                        return 1;
                    }
                case "AstM4CommModelSelection":
                    {
                        string queryName = p.GetParam("queryName") as string;
                        if (current == null || string.IsNullOrEmpty(queryName))
                            return 0;
                        var query = current.QueriesTreeObject.GetStructureItem(queryName) as ObjectsQuery;
                        if (query == null)
                        {
                            query = ObjectsQuery.create(current.QueriesTreeObject, queryName);
                            MoveIntoFolder(current.QueriesTreeObject, query, p.GetParam("folderName") as string);
                        }
                        return 1;
                    }
                case "AstM4CommMultiEdit":
                    return 1;
                case "AstM4XRefGetStructure":
                    {
                        if (!db.ConnectedToMultiuser)
                            return 0;
                        bool partial = (p.GetParam("Mode") as string) == "partial";
                        var ids = p.GetParam("ModelObjects") as List<ObjectId> ?? new List<ObjectId>();
                        foreach (ObjectId id in ids)
                        {
                            db.CheckedOutObjects.Add(id);
                            ConstructionElement element = Find(db, id);
                            if (element != null)
                            {
                                element.ReadOnlyInWorkingDb = false;
                                element.PartialCOInWorkingDb = partial;
                            }
                        }
                        return 1;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>The first "prefix N" that no item of the tree is named.</summary>
        private static string NextName(BuildingStructureTreeObject tree, string prefix)
        {
            int n = 1;
            while (tree.GetStructureItem(prefix + n) != null)
                n++;
            return prefix + n;
        }

        private static void MoveIntoFolder(BuildingStructureTreeObject tree, BuildingStructureItem item, string folderName)
        {
            if (string.IsNullOrEmpty(folderName))
                return;
            BuildingStructureTreeObjectData folder = FindFolder(tree.TreeRoot, folderName), node, parent;
            if (folder != null && tree.TreeRoot.Find(item, out node, out parent))
            {
                parent.RemoveChild(node);
                folder.InsertChild(node, folder.Childs.Count);
            }
        }

        private static BuildingStructureTreeObjectData FindFolder(BuildingStructureTreeObjectData root, string name)
        {
            foreach (BuildingStructureTreeObjectData child in root.Childs)
            {
                if (child.RelatedObject == null && child.Name == name)
                    return child;
                BuildingStructureTreeObjectData found = FindFolder(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The structure object (structure list, structure, tree or item) with the id, or null.</summary>
        private static ConstructionElement Find(Database db, ObjectId id)
        {
            BuildingStructureListObject list = db.BuildingStructureManager.ListObject;
            if (list.objectId().Equals(id))
                return list;
            foreach (BuildingStructureObject structure in list.Structures)
            {
                if (structure.objectId().Equals(id))
                    return structure;
                foreach (BuildingStructureTreeObject tree in new[] { structure.LevelTreeObject, structure.ModelViewsTreeObject, structure.WorkingPlaneTreeObject, structure.GroupsTreeObject, structure.QueriesTreeObject })
                {
                    if (tree.objectId().Equals(id))
                        return tree;
                    foreach (BuildingStructureItem item in tree.StructureItems)
                        if (item.objectId().Equals(id))
                            return item;
                }
            }
            return null;
        }
    }
}
