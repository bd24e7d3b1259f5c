// Stands in for the host model's model view (GCSNetLib.ModelViewObject): a box-shaped view filter, either a
// level's own view (Level set) or one made by the user.
namespace GCSNetLib
{
    public class ModelViewObject : BuildingStructureItem
    {
        /// <summary>Makes a user model view in the tree.</summary>
        public static ModelViewObject Create(BuildingStructureTreeObject tree, string name)
        {
            var modelView = new ModelViewObject();
            tree.AddItem(modelView, name);
            return modelView;
        }

        /// <summary>The level the view belongs to; null for a user model view.</summary>
        public LevelObject Level { get; internal set; }

        /// <summary>1 when the view's box is drawn, 0 when hidden.</summary>
        public int ModelViewBoxVisibility { get; set; }

        public override eObjectType Type()
        {
            return eObjectType.kBuildModelView;
        }
    }
}
