// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWeldAt (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldAt
    {
        BoltedAngle = 0,
    }
}
