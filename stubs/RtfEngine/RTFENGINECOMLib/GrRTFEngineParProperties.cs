// Stand-in for the RTF engine's paragraph properties of a style.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineParProperties
    {
        public short SpacesAfter;
        public short SpacesBefore;
        public short SpacesBetweenLines;
        public GrRtfEngineAlignTypeConstants Justify;
    }
}
