// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IProfType: a cross-section (profile) of a beam.
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IProfType
    {
        double getGeometricalData(eProfCommonData what);
        double getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData what);
        double getGeometricalData(eProfGeneralData what);
        string getRunname();
        string getSectionName();
        string getKey();
        void createProfType(string sectionClass, string sectionName);
        void getSectionClass(out string classUser, out string classEnglish, out string classInternal);
        AugPolygon3dClass getOuterAugPolygon(bool withRadii, double tolerance, bool a, bool b);
        Point3dArrayClass getDraftLines();
        DSCPROFILESACCESSCOMLib.ProfTypeDSTVValues getDSTVValues();
        int getNumberOfStiffeners(eProfStiffenerType type);
    }
}
