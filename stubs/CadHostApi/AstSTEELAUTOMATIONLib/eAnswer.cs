// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eAnswer (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAnswer
    {
        kNo = 0,
    }
}
