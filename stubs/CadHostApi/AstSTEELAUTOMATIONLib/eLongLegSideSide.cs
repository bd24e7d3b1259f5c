// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eLongLegSideSide (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eLongLegSideSide
    {
        ShortLeg = 0,
    }
}
