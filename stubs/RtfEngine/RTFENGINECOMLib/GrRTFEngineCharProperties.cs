// Stand-in for the RTF engine's character properties of a style (RTFENGINECOMLib).
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineCharProperties
    {
        public string FontName;
        /// <summary>0xAABBGGRR: red in the low byte.</summary>
        public uint FontColor;
        /// <summary>In points.</summary>
        public short FontSize;
        /// <summary>1 bold, 2 italic, 4 underline.</summary>
        public int FontFlags;
    }
}
