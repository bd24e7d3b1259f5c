// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eConnectionType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eConnectionType
    {
        BG_GC = 0,
    }
}
