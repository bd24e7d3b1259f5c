// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWidthReferencePg9 (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWidthReferencePg9
    {
        RefPoint_Gravity = 0,
    }
}
