// Stands in for the host model's list of the building structures of a drawing (BuildingStructureManager.ListObject).
using System.Collections.Generic;

namespace GCSNetLib
{
    public class BuildingStructureListObject : ConstructionElement
    {
        public BuildingStructureListObject(BuildingStructureManager manager)
        {
            Manager = manager;
        }

        public BuildingStructureManager Manager { get; }

        /// <summary>The structures, in the order they were made (the list itself, not a copy).</summary>
        public List<BuildingStructureObject> Structures { get; } = new List<BuildingStructureObject>();

        public BuildingStructureObject GetStructure(string name)
        {
            return Structures.Find(s => s.Name == name);
        }

        public string GetStructureName(BuildingStructureObject structure)
        {
            return structure != null && Structures.Contains(structure) ? structure.Name : null;
        }
    }
}
