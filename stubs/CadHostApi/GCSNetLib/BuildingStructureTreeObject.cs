// Stands in for the host model's tree object of a building structure (the object behind LevelTreeObject,
// ModelViewsTreeObject, WorkingPlaneTreeObject, GroupsTreeObject and QueriesTreeObject): the named items
// of one kind and the folder tree (TreeRoot) that shows them.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public class BuildingStructureTreeObject : ConstructionElement
    {
        private readonly List<BuildingStructureItem> m_items = new List<BuildingStructureItem>();
        private readonly Dictionary<BuildingStructureItem, string> m_names = new Dictionary<BuildingStructureItem, string>();
        private BuildingStructureTreeObjectData m_root = BuildingStructureTreeObjectData.CreateNewNode();

        public BuildingStructureTreeObject(BuildingStructureObject structure)
        {
            Structure = structure;
        }

        /// <summary>The structure the tree belongs to.</summary>
        public BuildingStructureObject Structure { get; }

        /// <summary>The items, in the order they were made.</summary>
        public List<BuildingStructureItem> StructureItems
        {
            get { return new List<BuildingStructureItem>(m_items); }
        }

        public BuildingStructureTreeObjectData TreeRoot
        {
            get { return m_root; }
            set { m_root = value ?? BuildingStructureTreeObjectData.CreateNewNode(); }
        }

        /// <summary>The number the next item made from the user interface takes in its name.</summary>
        public int GuiIndex { get; set; } = 1;

        public BuildingStructureItem GetStructureItem(string name)
        {
            foreach (BuildingStructureItem item in m_items)
                if (m_names[item] == name)
                    return item;
            return null;
        }

        public string GetStructureItemName(BuildingStructureItem item)
        {
            string name;
            return item != null && m_names.TryGetValue(item, out name) ? name : null;
        }

        /// <summary>Renames the item and the tree node that shows it.</summary>
        public void SetStructureItemName(BuildingStructureItem item, string name)
        {
            if (item == null || !m_names.ContainsKey(item))
                throw new ArgumentException("The item is not in this tree.");
            BuildingStructureItem other = GetStructureItem(name);
            if (other != null && other != item)
                throw new ArgumentException("An item named '" + name + "' exists already.");
            m_names[item] = name;
            BuildingStructureTreeObjectData node, parent;
            if (m_root.Find(item, out node, out parent))
                node.Name = name;
        }

        /// <summary>Adds a new item under the name, with its node at the end of the tree's root.</summary>
        internal void AddItem(BuildingStructureItem item, string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("An item needs a name.");
            if (GetStructureItem(name) != null)
                throw new ArgumentException("An item named '" + name + "' exists already.");
            item.Parent = this;
            m_items.Add(item);
            m_names[item] = name;
            BuildingStructureTreeObjectData node = BuildingStructureTreeObjectData.CreateNewNode();
            node.Name = name;
            node.RelatedObject = item;
            m_root.InsertChild(node, m_root.Childs.Count);
        }

        /// <summary>Takes the item and its tree node out.</summary>
        internal void RemoveItem(BuildingStructureItem item)
        {
            m_items.Remove(item);
            m_names.Remove(item);
            BuildingStructureTreeObjectData node, parent;
            while (m_root.Find(item, out node, out parent))
                parent.RemoveChild(node);
            item.Parent = null;
        }
    }
}
