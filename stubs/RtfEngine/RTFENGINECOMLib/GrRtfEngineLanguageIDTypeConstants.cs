// Stand-in for the RTF engine's enum GrRtfEngineLanguageIDTypeConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineLanguageIDTypeConstants { rtfEngineLanguageIDHex }
}
