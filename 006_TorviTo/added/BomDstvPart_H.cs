// The part's own BomDstvPart_H: used by its files, missing from them.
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
}
