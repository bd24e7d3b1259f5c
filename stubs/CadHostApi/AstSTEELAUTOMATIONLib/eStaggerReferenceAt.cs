// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerReferenceAt (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerReferenceAt
    {
        LeftBeam = 0,
        RightBeam = 1,
    }
}
