// Stand-in for the RTF engine's GrRtfEngineAlignTypeConstants (RTFENGINECOMLib): paragraph and cell alignment.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineAlignTypeConstants
    {
        rtfEngineAlignTypeLeft,
        rtfEngineAlignTypeCenter,
        rtfEngineAlignTypeRight
    }
}
