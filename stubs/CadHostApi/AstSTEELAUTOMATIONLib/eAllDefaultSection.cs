// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eAllDefaultSection (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAllDefaultSection
    {
        kSE_BOLT = 0,
        kSE_CORRECTION = 1,
        kSE_PLATE = 2,
        kSE_WELD = 3,
    }
}
