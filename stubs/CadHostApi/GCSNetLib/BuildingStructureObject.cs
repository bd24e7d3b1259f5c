// Stands in for the host model's building structure (GCSNetLib.BuildingStructureObject): its trees of levels,
// model views, work planes, groups and queries, its current level and its current upper and lower work planes.
using System;

namespace GCSNetLib
{
    public class BuildingStructureObject : ConstructionElement
    {
        private BuildingStructureObject(BuildingStructureListObject parent, string name)
        {
            Parent = parent;
            Name = name;
            LevelTreeObject = new BuildingStructureTreeObject(this);
            ModelViewsTreeObject = new BuildingStructureTreeObject(this);
            WorkingPlaneTreeObject = new BuildingStructureTreeObject(this);
            GroupsTreeObject = new BuildingStructureTreeObject(this);
            QueriesTreeObject = new BuildingStructureTreeObject(this);
        }

        public static BuildingStructureObject Create(BuildingStructureListObject list, string name)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (string.IsNullOrEmpty(name) || list.GetStructure(name) != null)
                throw new ArgumentException("A structure needs a name no other structure has.");
            var structure = new BuildingStructureObject(list, name);
            list.Structures.Add(structure);
            return structure;
        }

        internal string Name { get; }

        public BuildingStructureListObject Parent { get; private set; }

        public BuildingStructureTreeObject LevelTreeObject { get; }
        public BuildingStructureTreeObject ModelViewsTreeObject { get; }
        public BuildingStructureTreeObject WorkingPlaneTreeObject { get; }
        public BuildingStructureTreeObject GroupsTreeObject { get; }
        public BuildingStructureTreeObject QueriesTreeObject { get; }

        public LevelObject CurrentLevel { get; set; }
        public WorkingPlane CurrentUpperWorkingPlane { get; set; }
        public WorkingPlane CurrentLowerWorkingPlane { get; set; }

        public override eObjectType Type()
        {
            return eObjectType.kBuildStructure;
        }

        public override void delFromDb()
        {
            if (Parent != null)
            {
                Parent.Structures.Remove(this);
                if (Parent.Manager.CurrentBSO == this)
                    Parent.Manager.CurrentBSO = null;
                Parent = null;
            }
            base.delFromDb();
        }
    }
}
