// Stand-in for the RTF engine's GrRtfEngineImageFormatConstants (RTFENGINECOMLib): the format of a picture file.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineImageFormatConstants
    {
        rtfEngineImageFormatJPEG,
        rtfEngineImageFormatBMP
    }
}
