// Stands in for the host's property-sheet settings, in memory.
namespace AstSTEELAUTOMATIONLib
{
    public class PropertySheetDataClass : PropertySheetData
    {
        public int SheetPrompt { get; set; }
        public int FirstPageBitmapIndex { get; set; }
        public eGUIDimension ResizeOption { get; set; }
    }
}
