// Stands in for the host's profile (cross-section) of a beam.
namespace AstSTEELAUTOMATIONLib
{
    public interface IProfType
    {
        string getSectionName();
        string getKey();
        void getSectionClass(ref string ClassName, ref string SectionType, ref string ClassKey);
        double getGeometricalData(eProfCommonData Data);
        object getGeomExtents();
    }
}
