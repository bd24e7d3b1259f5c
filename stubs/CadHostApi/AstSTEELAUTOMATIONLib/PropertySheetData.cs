// Stands in for the host's property-sheet settings a rule fills.
namespace AstSTEELAUTOMATIONLib
{
    public interface PropertySheetData
    {
        int SheetPrompt { get; set; }
        int FirstPageBitmapIndex { get; set; }
        eGUIDimension ResizeOption { get; set; }
    }
}
