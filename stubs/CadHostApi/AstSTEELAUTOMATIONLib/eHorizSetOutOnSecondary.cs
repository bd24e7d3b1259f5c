// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eHorizSetOutOnSecondary (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHorizSetOutOnSecondary
    {
        Centre = 0,
        FromCope = 1,
    }
}
