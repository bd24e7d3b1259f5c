// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eSlottedHoles (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eSlottedHoles
    {
        eBothBeams = 3,
        eMainBeam = 1,
        eSecondaryBeam = 2,
    }
}
