// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eStaggerSec (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eStaggerSec
    {
        AlignWithLower = 0,
        MoreAlongSecondaryBeam = 1,
        OffsetBack = 2,
        OffsetForwards = 3,
        StaggerCurrold = 4,
    }
}
