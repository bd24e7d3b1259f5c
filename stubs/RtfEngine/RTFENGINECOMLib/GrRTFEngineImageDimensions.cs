// Stand-in for the RTF engine's picture dimensions (RTFENGINECOMLib); 007 passes one and reads nothing back.
namespace RTFENGINECOMLib
{
    public struct GrRTFEngineImageDimensions
    {
    }
}
