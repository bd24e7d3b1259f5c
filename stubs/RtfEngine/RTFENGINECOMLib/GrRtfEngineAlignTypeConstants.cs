// Stand-in for the RTF engine's enum GrRtfEngineAlignTypeConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineAlignTypeConstants { rtfEngineAlignTypeLeft,rtfEngineAlignTypeCenter,rtfEngineAlignTypeRight }
}
