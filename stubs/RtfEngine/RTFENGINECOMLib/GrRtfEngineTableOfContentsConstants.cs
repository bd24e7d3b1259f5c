// Stand-in for the RTF engine's GrRtfEngineTableOfContentsConstants (RTFENGINECOMLib): table-of-contents options.
namespace RTFENGINECOMLib
{
    [System.Flags]
    public enum GrRtfEngineTableOfContentsConstants
    {
        /// <summary>The entries link to the headings (TOC switch \h).</summary>
        rtfEngineStyleSheetTOCAsHyperlinks = 1,
        /// <summary>Styles named "Heading N" get outline level N-1, which the TOC collects (switch \u).</summary>
        rtfEngineStyleSheetTOCUseStyleOutlineLevel = 2
    }
}
