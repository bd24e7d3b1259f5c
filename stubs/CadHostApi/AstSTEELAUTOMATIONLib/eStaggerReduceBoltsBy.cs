// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerReduceBoltsBy (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerReduceBoltsBy
    {
        One = 0,
    }
}
