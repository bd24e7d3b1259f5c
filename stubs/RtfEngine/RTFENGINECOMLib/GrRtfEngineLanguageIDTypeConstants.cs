// Stand-in for the RTF engine's GrRtfEngineLanguageIDTypeConstants (RTFENGINECOMLib): how language ids are given.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineLanguageIDTypeConstants
    {
        /// <summary>The ids are numeric Windows language ids (1033 = 0x409, English US).</summary>
        rtfEngineLanguageIDHex
    }
}
