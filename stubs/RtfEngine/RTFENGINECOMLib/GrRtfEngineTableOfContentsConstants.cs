// Stand-in for the RTF engine's enum GrRtfEngineTableOfContentsConstants (flags).
namespace RTFENGINECOMLib
{
    [System.Flags]
    public enum GrRtfEngineTableOfContentsConstants { rtfEngineStyleSheetTOCAsHyperlinks = 1, rtfEngineStyleSheetTOCUseStyleOutlineLevel = 2 }
}
