// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eTopCope (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eTopCope
    {
        CantCope = 2,
        Control = 1,
    }
}
