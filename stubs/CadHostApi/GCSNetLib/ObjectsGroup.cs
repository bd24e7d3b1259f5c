// Stands in for the host model's group of model objects (GCSNetLib.ObjectsGroup).
using System.Collections.Generic;

namespace GCSNetLib
{
    public class ObjectsGroup : BuildingStructureItem
    {
        private readonly List<ObjectId> m_objects = new List<ObjectId>();

        public static ObjectsGroup create(BuildingStructureTreeObject tree, string name)
        {
            var group = new ObjectsGroup();
            tree.AddItem(group, name);
            return group;
        }

        public override eObjectType Type()
        {
            return eObjectType.kBuildGroups;
        }

        /// <summary>The ids of the group's objects (a copy).</summary>
        public List<ObjectId> getObjectsIDs()
        {
            return new List<ObjectId>(m_objects);
        }

        /// <summary>Adds the objects not in the group yet; returns how many were added.</summary>
        public int AddObjects(IEnumerable<ObjectId> ids)
        {
            int added = 0;
            foreach (ObjectId id in ids)
                if (!m_objects.Contains(id))
                {
                    m_objects.Add(id);
                    added++;
                }
            return added;
        }

        /// <summary>Takes the objects out of the group; returns how many were in it.</summary>
        public int RemoveObjects(IEnumerable<ObjectId> ids)
        {
            int removed = 0;
            foreach (ObjectId id in ids)
                if (m_objects.Remove(id))
                    removed++;
            return removed;
        }
    }
}
