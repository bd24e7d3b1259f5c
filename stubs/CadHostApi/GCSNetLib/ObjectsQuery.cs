// Stands in for the host model's saved model query (GCSNetLib.ObjectsQuery).
namespace GCSNetLib
{
    public class ObjectsQuery : BuildingStructureItem
    {
        public static ObjectsQuery create(BuildingStructureTreeObject tree, string name)
        {
            var query = new ObjectsQuery();
            tree.AddItem(query, name);
            return query;
        }

        public override eObjectType Type()
        {
            return eObjectType.kBuildQuery;
        }
    }
}
