// The part's own BomDbFieldName: used by its files, missing from them.
namespace TorviTo
{
    /// <summary>The names of the process XML's item fields that sorting falls back on.</summary>
    public static class BomDbFieldName
    {
        public const string itemIPNum = "IPNum";
        public const string itemName = "IName";
        public const string itemSortId = "SortId";
    }
}
