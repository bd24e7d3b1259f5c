// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eChamfer (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eChamfer
    {
        CHAMFER_45DEGREES = 0,
    }
}
