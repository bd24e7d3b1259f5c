// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerDifferentDist (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerDifferentDist
    {
        Different = 0,
        Same = 1,
    }
}
