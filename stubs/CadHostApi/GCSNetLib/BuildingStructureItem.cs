// Stands in for the host model's item of a building structure tree (GCSNetLib.BuildingStructureItem):
// a level, model view, work plane, group or query.
namespace GCSNetLib
{
    public abstract class BuildingStructureItem : ConstructionElement
    {
        /// <summary>1 when the item's filter shows its objects, 0 when off.</summary>
        public int Visible { get; set; } = 1;

        /// <summary>The tree object that holds the item and its name.</summary>
        public BuildingStructureTreeObject Parent { get; internal set; }

        public override void delFromDb()
        {
            if (Parent != null)
                Parent.RemoveItem(this);
            base.delFromDb();
        }
    }
}
