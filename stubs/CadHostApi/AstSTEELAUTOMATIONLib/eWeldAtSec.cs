// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eWeldAtSec (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eWeldAtSec
    {
        BoltedAngle = 0,
    }
}
