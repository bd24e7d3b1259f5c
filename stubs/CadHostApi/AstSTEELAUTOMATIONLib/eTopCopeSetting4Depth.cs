// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eTopCopeSetting4Depth (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eTopCopeSetting4Depth
    {
        HeelLine = 0,
        RootLine = 1,
        radius = 2,
    }
}
