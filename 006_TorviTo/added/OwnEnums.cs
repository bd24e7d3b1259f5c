// The part's own constants and enumerations that its files use but that were missing.
namespace TorviTo
{
    /// <summary>The positions of the tags of a DSTV part, in the order of the tag table (TemplateDStVTag).</summary>
    public enum BomDstvPart_H
    {
        kOrder,
        kDrawing,
        kPhase,
        kMark,
        kSteelQuality,
        kQuantity,
        kProfile
    }

    /// <summary>The names of the process XML's item fields that sorting falls back on.</summary>
    public static class BomDbFieldName
    {
        public const string itemIPNum = "IPNum";
        public const string itemName = "IName";
        public const string itemSortId = "SortId";
    }

    /// <summary>The column names of the DSTV tag table (TemplateDStVTag).</summary>
    public static class DstvDbFieldName
    {
        public const string Key = "Key";
        public const string Runname = "RunName";
        public const string Type = "Type";
        public const string Editable = "Editable";
        public const string Length = "Length";
        public const string Decimal = "Decimal";
        public const string Value = "Value";
    }

    /// <summary>
    /// What a DSTV list takes from the model, as bits of the visible-items mask (bit n is
    /// eSteelObjects value n, see BomUtils.IsItemPresent): the parts whose faces (web, flanges,
    /// sides) are cut, and the bolts, single or exploded.
    /// </summary>
    public enum eDrawingItems
    {
        kWeb = 1 << (int)eSteelObjects.kBeam,
        kTop = 1 << (int)eSteelObjects.kBentBeam,
        kBottom = 1 << (int)eSteelObjects.kCompoundBeam,
        kLeftSide = 1 << (int)eSteelObjects.kPlate,
        kRightSide = 1 << (int)eSteelObjects.kFoldedElement,
        kVirtual = 1 << (int)eSteelObjects.kGrating,
        kLean = 1 << (int)eSteelObjects.kSinglePartObject,
        kBoltAssemblies = 1 << (int)eSteelObjects.kBoltPattern,
        kSubAssemblies = 1 << (int)eSteelObjects.kExplodedBolt
    }

    /// <summary>Whether a DSTV list uses bolt assemblies: none, single ones, or all (exploded).</summary>
    public enum eUseExplodedBoltAssemblies
    {
        kNone = 0,
        kSingle = 1,
        kAll = 2
    }

    /// <summary>The indices of the designer's images (frmDesignerForm.imgLayout).</summary>
    public enum UsedLayoutImages
    {
        Folder = 0,
        FileRpx = 1,
        Ok = 2,
        Empty = 3,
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
        Arrow = 15,
        Beams = 16,
        Plates = 17,
        Bolts = 18,
        BoltsOnSite = 19,
        ExplodedBolts = 20,
        Connectors = 21,
        Unselect = 22,
        Select = 23,
        Borders = 24,
        BringToFront = 25,
        SendToBack = 26,
        Cut = 27,
        Paste = 28,
        Properties = 29,
        Reorder = 30
    }
}
