// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eGussetPlLayout (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eGussetPlLayout
    {
        GP_MAINBEAM = 0,
    }
}
