// Stands in for the host model's node of a structure tree (GCSNetLib.BuildingStructureTreeObjectData):
// a folder (no related object) or an item.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public class BuildingStructureTreeObjectData
    {
        public string Name { get; set; }

        /// <summary>The item the node shows; null for a folder.</summary>
        public FilerObject RelatedObject { get; set; }

        public List<BuildingStructureTreeObjectData> Childs { get; } = new List<BuildingStructureTreeObjectData>();

        public static BuildingStructureTreeObjectData CreateNewNode()
        {
            return new BuildingStructureTreeObjectData { Name = "" };
        }

        /// <summary>Inserts the node at the position, or at the end when the position is past it.</summary>
        public void InsertChild(BuildingStructureTreeObjectData node, int position)
        {
            Childs.Insert(Math.Max(0, Math.Min(position, Childs.Count)), node);
        }

        public void RemoveChild(BuildingStructureTreeObjectData node)
        {
            Childs.Remove(node);
        }

        /// <summary>The node of the object in this subtree, with the node holding it.</summary>
        internal bool Find(FilerObject related, out BuildingStructureTreeObjectData node, out BuildingStructureTreeObjectData parent)
        {
            foreach (BuildingStructureTreeObjectData child in Childs)
            {
                if (child.RelatedObject == related)
                {
                    node = child;
                    parent = this;
                    return true;
                }
                if (child.Find(related, out node, out parent))
                    return true;
            }
            node = parent = null;
            return false;
        }
    }
}
