// Stand-in for the RTF engine's enum GrRtfEngineWidthConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineWidthConstants { rtfEngineWidthPoints }
}
