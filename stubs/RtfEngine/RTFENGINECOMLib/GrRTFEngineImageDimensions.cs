// Stand-in for the RTF engine's image dimensions (filled in when an image is written).
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineImageDimensions
    {
        public int Width;
        public int Height;
    }
}
