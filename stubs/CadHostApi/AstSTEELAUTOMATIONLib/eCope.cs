// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eCope (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eCope
    {
        IP1Cope = 1,
        NoCope = 0,
    }
}
