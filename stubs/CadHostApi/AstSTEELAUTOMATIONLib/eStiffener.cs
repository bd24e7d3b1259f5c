// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStiffener (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStiffener
    {
        STIFF_NO = 0,
    }
}
