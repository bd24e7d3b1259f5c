// Stands in for the host model's manager of the building structures of the current drawing
// (GCSNetLib.BuildingStructureManager).
namespace GCSNetLib
{
    public class BuildingStructureManager : ConstructionElement
    {
        public BuildingStructureManager()
        {
            ListObject = new BuildingStructureListObject(this);
        }

        /// <summary>The manager of the current drawing, or null when no drawing is open.</summary>
        public static BuildingStructureManager getBuildingStructureManager()
        {
            Document document = DocumentManager.getCurrentDocument();
            return document != null && document.CurrentDatabase != null ? document.CurrentDatabase.BuildingStructureManager : null;
        }

        public BuildingStructureListObject ListObject { get; }

        public BuildingStructureObject CurrentBSO { get; set; }
    }
}
