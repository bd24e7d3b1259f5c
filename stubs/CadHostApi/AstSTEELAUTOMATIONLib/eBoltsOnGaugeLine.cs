// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBoltsOnGaugeLine (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBoltsOnGaugeLine
    {
        BoltsOnGaugeLine = 0,
    }
}
