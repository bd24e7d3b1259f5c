// Stand-in for the RTF engine's GrRtfEngineTabLeaderConstants (RTFENGINECOMLib): the leader before TOC page numbers.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineTabLeaderConstants
    {
        rtfEngineTabLeaderNone
    }
}
