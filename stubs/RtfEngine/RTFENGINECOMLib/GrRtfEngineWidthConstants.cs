// Stand-in for the RTF engine's GrRtfEngineWidthConstants (RTFENGINECOMLib): how StartTable's widths are given.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineWidthConstants
    {
        /// <summary>One width per cell (columns times rows, row by row), in centimetres.</summary>
        rtfEngineWidthPoints
    }
}
