// Stand-in for the CAD host API enum AstSTEELAUTOMATIONLib.eBeamEnd (names as the plug-in code calls them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eBeamEnd
    {
        BEAM_END_EndJoint = 1,
        BEAM_END_StartJoint = 0,
        BeamEnd_End = 1,
        BeamEnd_Start = 0,
        END = 1,
        eBA = 0,
        eBE_Start = 0,
        eBeamEnd1 = 1,
        eBeamEnd_End = 1,
        eBeamEnd_End1 = 0,
        eBeamEnd_End2 = 1,
        eBeamEnd_Start = 0,
        eBeamStart = 0,
        eLG = 1,
        ebeStart = 0,
        exBeamEnd = 1,
        kBeamEnd = 1,
        kBeamEndPlus = 1,
        kBeamEnd_END = 1,
        kBeamEnd_START = 0,
        kBeamStart = 0,
        kEnd_I = 0,
        kOnAxisAtEnd = 1,
        kOnAxisAtOrigin = 0,
        kStart = 0,
        kEnd = 1,
        kMid = 2,
        // The rules' other names of the ends: kBegin and kLowEnd the start, kMiddle the middle, kHighEnd the end.
        kLowEnd = 0,
        kHighEnd = 1,
        kMiddle = 2,
        kBegin = 0,
        eBeamEnd_Bottom = 7,
    }
}
