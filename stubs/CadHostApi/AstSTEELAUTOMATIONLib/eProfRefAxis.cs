// Stands in for the host's reference axes of a profile.
namespace AstSTEELAUTOMATIONLib
{
    public enum eProfRefAxis
    {
        kBeamSystemlinOrigin = 0,
        kSec_X_Pos = 1,
        kCenterAxisMinus = 2,
        kCenterAxisPlus = 3
    }
}
