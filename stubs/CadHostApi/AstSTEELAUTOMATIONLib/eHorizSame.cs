// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eHorizSame (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHorizSame
    {
        Same = 0,
    }
}
