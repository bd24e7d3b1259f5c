// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBottomCopeSetting4Depth (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBottomCopeSetting4Depth
    {
        HeelLine = 0,
        RootLine = 1,
        radius = 2,
    }
}
