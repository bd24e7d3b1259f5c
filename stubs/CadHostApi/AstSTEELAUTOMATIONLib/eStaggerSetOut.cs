// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerSetOut (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerSetOut
    {
        BBOfConnectingBeam = 0,
        Centre = 1,
        EdgeOfConnectingBeam = 2,
    }
}
