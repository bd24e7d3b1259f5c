// Stands in for the host's building-structure functions (GCSNetLib.BuildingStructureFunctionalities): copying
// levels, and marking, selecting and showing the model objects of levels, groups and work planes in the
// current document.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public static class BuildingStructureFunctionalities
    {
        /// <summary>The level marked last (with a box around it), or null.</summary>
        public static LevelObject MarkedLevel { get; private set; }

        public static LevelObject copyLevelAbove(LevelObject level, string name, double absoluteHeight)
        {
            return LevelObject.Create(level.Parent, name, absoluteHeight, null, level);
        }

        public static LevelObject copyLevelBelow(LevelObject level, string name, double absoluteHeight)
        {
            return LevelObject.Create(level.Parent, name, absoluteHeight, level, null);
        }

        /// <summary>Shows or hides the group's objects.</summary>
        public static void groupTurnOn(ObjectsGroup group, bool turnOn)
        {
            HashSet<ObjectId> hidden = Db().HiddenObjects;
            foreach (ObjectId id in group.getObjectsIDs())
                if (turnOn)
                    hidden.Remove(id);
                else
                    hidden.Add(id);
        }

        /// <summary>True when every object of the group is checked out.</summary>
        public static bool isGroupContentCheckedOut(ObjectsGroup group)
        {
            HashSet<ObjectId> checkedOut = Db().CheckedOutObjects;
            foreach (ObjectId id in group.getObjectsIDs())
                if (!checkedOut.Contains(id))
                    return false;
            return true;
        }

        public static int isLevelMarked(LevelObject level)
        {
            return level != null && MarkedLevel == level ? 1 : 0;
        }

        public static int markLevel(LevelObject level, int mode)
        {
            MarkedLevel = level;
            return level != null ? 1 : 0;
        }

        public static int markGroupsObjects(ObjectsGroup group, int mode)
        {
            return Mark(group.getObjectsIDs());
        }

        public static int markLinkedObjects(LevelObject level, int mode)
        {
            return Mark(level.MainWorkingPlane != null ? Db().GetLinkedObjects(level.MainWorkingPlane) : new List<ObjectId>());
        }

        public static int markWorkplaneLinkedObjects(WorkingPlane workingPlane, int mode)
        {
            return Mark(Db().GetLinkedObjects(workingPlane));
        }

        /// <summary>Marks the objects linked to the plane (their points are what follow it).</summary>
        public static int markWorkplaneLinkedPoints(WorkingPlane workingPlane, int mode)
        {
            return Mark(Db().GetLinkedObjects(workingPlane));
        }

        public static int selectGroupsObjects(ObjectsGroup group)
        {
            return Select(group.getObjectsIDs());
        }

        public static int selectLinkedObjects(LevelObject level)
        {
            return Select(level.MainWorkingPlane != null ? Db().GetLinkedObjects(level.MainWorkingPlane) : new List<ObjectId>());
        }

        public static int selectObject(ConstructionElement element)
        {
            return Select(new List<ObjectId> { element.objectId() });
        }

        /// <summary>Works out again which objects show; with showAll, every hidden object shows.</summary>
        public static void updateObjectsVisibility(bool showAll, int mode)
        {
            Database db = Db();
            if (showAll)
                db.HiddenObjects.Clear();
            db.VisibilityUpdates++;
        }

        private static int Mark(List<ObjectId> ids)
        {
            List<ObjectId> marked = Doc().Marked;
            marked.Clear();
            marked.AddRange(ids);
            return ids.Count > 0 ? 1 : 0;
        }

        private static int Select(List<ObjectId> ids)
        {
            List<ObjectId> selection = Doc().Selection;
            selection.Clear();
            selection.AddRange(ids);
            return ids.Count > 0 ? 1 : 0;
        }

        private static Document Doc()
        {
            Document document = DocumentManager.getCurrentDocument();
            if (document == null)
                throw new InvalidOperationException("No document is open.");
            return document;
        }

        private static Database Db()
        {
            return Doc().CurrentDatabase;
        }
    }
}
