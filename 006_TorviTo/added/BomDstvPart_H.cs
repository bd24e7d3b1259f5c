// The part's own BomDstvPart_H: used by its files, missing from them.
namespace TorviTo
{
    /// <summary>
    /// The positions of the tags of a DSTV part that the part reads, in the order of the tag table
    /// (TemplateDStVTag: order, drawing, phase, mark, ...).
    /// </summary>
    public enum BomDstvPart_H
    {
        kMark = 3
    }
}
