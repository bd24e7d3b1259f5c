// Stand-in for the RTF engine's enum GrRtfEngineAccessModeConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineAccessModeConstants { rtfEngineAccessModeWrite }
}
