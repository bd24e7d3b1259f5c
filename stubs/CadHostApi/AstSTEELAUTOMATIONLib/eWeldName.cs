// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWeldName (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldName
    {
        WN_WELD_ON_COLUMN_SIDE = 0,
        WN_WELD_ON_SEC_BEAM = 1,
    }
}
