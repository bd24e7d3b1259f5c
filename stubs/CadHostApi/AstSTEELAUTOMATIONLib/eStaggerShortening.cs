// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerShortening (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerShortening
    {
        EndOfConnectingBeam = 0,
        MiddleOfLeftBeam = 1,
        StartOfConnectingBeam = 2,
    }
}
