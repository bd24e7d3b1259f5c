// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eGussetPlCentering (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eGussetPlCentering
    {
        GP_CENTERED_DOUBLE = 2,
        GP_CENTERED_SINGLE = 1,
        GP_ONE_SIDE = 0,
    }
}
