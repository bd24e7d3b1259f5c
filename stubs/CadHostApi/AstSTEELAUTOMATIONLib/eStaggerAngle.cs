// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerAngle (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerAngle
    {
        BackActual = 4,
        BackDifferent = 6,
        BackTransposed = 5,
        DoNotStagger = 0,
        FrontActual = 1,
        FrontDifferent = 3,
        FrontTransposed = 2,
    }
}
