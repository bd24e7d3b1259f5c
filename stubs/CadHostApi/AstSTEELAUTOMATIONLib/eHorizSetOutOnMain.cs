// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eHorizSetOutOnMain (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHorizSetOutOnMain
    {
        Centre = 0,
        FromLeftFlange = 1,
        FromLeftWeb = 2,
    }
}
