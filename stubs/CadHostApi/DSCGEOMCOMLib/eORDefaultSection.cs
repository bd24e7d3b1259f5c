// Stand-in for the CAD host API enum DSCGEOMCOMLib.eORDefaultSection (names as the plug-in code calls them).
namespace DSCGEOMCOMLib
{
    public enum eORDefaultSection
    {
        eORTolerancesDefaults = 0,
    }
}
