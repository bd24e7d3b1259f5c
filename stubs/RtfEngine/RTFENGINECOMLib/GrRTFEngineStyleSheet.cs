// Stand-in for the RTF engine's style sheet entry (RTFENGINECOMLib): one paragraph style.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineStyleSheet
    {
        /// <summary>Non-zero: the style takes over formatting changed by hand (\sautoupd).</summary>
        public int AutoUpdate;
        public string BaseStyleName;
        public string StyleName;
        public string NextStyleName;
        /// <summary>Non-zero for a character style; the engine writes paragraph styles only.</summary>
        public int CharacterStyle;
        /// <summary>Further RTF control words for the style, or "None".</summary>
        public string StyleRTFSpecs;
        public GrRTFEngineCharProperties CharProp;
        public GrRTFEngineParProperties ParProp;
    }
}
