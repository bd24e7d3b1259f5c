// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWidthLayout (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWidthLayout
    {
        WLayoutOffset = 2,
        WLayoutOverall = 1,
        WLayoutTrue = 0,
    }
}
