// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.ePolyValidity (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum ePolyValidity
    {
        eOk = 0,
    }
}
