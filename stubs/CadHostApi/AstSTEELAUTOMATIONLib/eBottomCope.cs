// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBottomCope (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBottomCope
    {
        CantCope = 2,
        Control = 1,
    }
}
