// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eHeightLayout (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eHeightLayout
    {
        HLayoutFixedBolts = 0,
        HLayoutOffset = 1,
        HLayoutOverall = 2,
        HLayoutTrue = 3,
    }
}
