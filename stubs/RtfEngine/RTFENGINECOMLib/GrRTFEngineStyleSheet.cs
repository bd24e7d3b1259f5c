// Stand-in for the RTF engine's paragraph style.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineStyleSheet
    {
        public int AutoUpdate;
        public string BaseStyleName;
        public string StyleName;
        public string NextStyleName;
        public int CharacterStyle;
        public string StyleRTFSpecs;
        public GrRTFEngineCharProperties CharProp;
        public GrRTFEngineParProperties ParProp;
    }
}
