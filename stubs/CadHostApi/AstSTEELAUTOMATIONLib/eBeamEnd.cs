// Stands in for the host's beam-end codes.
namespace AstSTEELAUTOMATIONLib
{
    public enum eBeamEnd
    {
        kStart = 0,
        kEnd = 1,
        kMid = 2,
        kLowEnd = 3,
        kHighEnd = 4,
        kMiddle = 5,
        kBegin = 6,
        eBeamEnd_Bottom = 7
    }
}
