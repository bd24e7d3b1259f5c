// Stand-in for the RTF engine's enum GrRtfEngineTabLeaderConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineTabLeaderConstants { rtfEngineTabLeaderNone }
}
