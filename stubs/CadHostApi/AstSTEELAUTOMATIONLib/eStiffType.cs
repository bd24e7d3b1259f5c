// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStiffType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStiffType
    {
        Doubler = 3,
        Stiffener_Half = 1,
        Stiffener_None = 0,
        Stiffener_ThreeQuarter = 2,
    }
}
