// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eDiagonalLocation (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eDiagonalLocation
    {
        DiagGussetWeldOnBeam = 0,
    }
}
