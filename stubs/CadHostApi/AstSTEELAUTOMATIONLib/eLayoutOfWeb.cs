// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eLayoutOfWeb (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eLayoutOfWeb
    {
        eMainFromBracingBeamFace = 0,
        eMainFromMainBeamFace = 1,
    }
}
