using DotNetRoots.DatabaseAccess;

namespace ControlLibrary
{
    /// <summary>The anchors editor: the anchors of the base database (AnchorsName), found by their ID.</summary>
    public class WindowAE : DatabaseTableEditor
    {
        public WindowAE()
            : base(AstorBase.Instance, new[] { "AnchorsName" }, table => new[] { "ID" }, "IDS_AE_TITLE")
        {
        }
    }
}
