// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eEdgeStiffComboType (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eEdgeStiffComboType
    {
        eNoStiffener = 2,
    }
}
