// Stand-in for the CAD host API enum DSCPROFILESACCESSCOMLib.eProfCommonData (names as the plug-in code calls them).
namespace DSCPROFILESACCESSCOMLib
{
    public enum eProfCommonData
    {
        PD_D = 0,
        PD_H = 0,
        PD_T = 3,
        PD_Tfl = 3,
        PD_b = 1,
        PD_h = 0,
    }
}
