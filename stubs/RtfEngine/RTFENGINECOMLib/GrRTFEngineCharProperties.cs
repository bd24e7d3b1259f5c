// Stand-in for the RTF engine's character properties of a style.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineCharProperties
    {
        public string FontName;
        public uint FontColor;
        public short FontSize;
        public int FontFlags;
    }
}
