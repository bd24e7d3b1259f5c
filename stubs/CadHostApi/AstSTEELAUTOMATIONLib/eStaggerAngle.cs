// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerAngle (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerAngle
    {
        BackActual = 0,
        BackDifferent = 1,
        BackTransposed = 2,
        DoNotStagger = 3,
        FrontActual = 4,
        FrontDifferent = 5,
        FrontTransposed = 6,
    }
}
