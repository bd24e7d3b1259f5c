// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eHeightLayout (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHeightLayout
    {
        HLayoutFixedBolts = 3,
        HLayoutOffset = 2,
        HLayoutOverall = 1,
        HLayoutTrue = 0,
    }
}
