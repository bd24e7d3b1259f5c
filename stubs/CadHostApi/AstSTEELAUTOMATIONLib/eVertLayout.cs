// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eVertLayout (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eVertLayout
    {
        eBottom = 0,
        eCenter = 1,
        eTop = 2,
    }
}
