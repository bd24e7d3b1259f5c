// Stand-in for the RTF engine's enum GrRtfEngineImageFormatConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineImageFormatConstants { rtfEngineImageFormatJPEG,rtfEngineImageFormatBMP }
}
