// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWeldSeam (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldSeam
    {
        CFW_WELD_SEAM_CURRENT = 0,
        CFW_WELD_SEAM_FIRST = 1,
        eWeldSeam_eLeft = 2,
        eWeldSeam_eRight = 3,
    }
}
