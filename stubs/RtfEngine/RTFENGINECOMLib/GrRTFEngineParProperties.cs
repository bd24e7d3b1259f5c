// Stand-in for the RTF engine's paragraph properties of a style (RTFENGINECOMLib).
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineParProperties
    {
        /// <summary>In twips.</summary>
        public short SpacesAfter;
        /// <summary>In twips.</summary>
        public short SpacesBefore;
        /// <summary>At least this many twips from line to line; 0 for single spacing.</summary>
        public short SpacesBetweenLines;
        public GrRtfEngineAlignTypeConstants Justify;
    }
}
