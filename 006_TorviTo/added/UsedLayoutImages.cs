// The part's own UsedLayoutImages: used by its files, missing from them.
namespace TorviTo
{
    /// <summary>The indices of the designer's images (frmDesignerForm.imgLayout).</summary>
    public enum UsedLayoutImages
    {
        ReportContents = 5,
        Copy = 6,
        Export = 7,
        Import = 8,
        PrintStyle = 9,
        Save = 10,
        Units = 11,
        Content = 12,
        Delete = 13,
        XslFile = 14,
        Borders = 24,
        BringToFront = 25,
        SendToBack = 26,
        Cut = 27,
        Paste = 28,
        Properties = 29,
        Reorder = 30
    }
}
