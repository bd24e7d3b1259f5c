// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eAlignToSlope (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAlignToSlope
    {
        Horizontal = 0,
    }
}
