// The part's own DstvDbFieldName: used by its files, missing from them.
namespace TorviTo
{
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
}
