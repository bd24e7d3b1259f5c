// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eCheckStatus (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eCheckStatus
    {
        kPassed = 0,
    }
}
