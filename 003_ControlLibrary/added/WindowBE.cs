using DotNetRoots.DatabaseAccess;

namespace ControlLibrary
{
    /// <summary>The bolts editor: the bolt definitions of the base database (BoltDefinitions), found by their ID.</summary>
    public class WindowBE : DatabaseTableEditor
    {
        public WindowBE()
            : base(AstorBase.Instance, new[] { "BoltDefinitions" }, table => new[] { "ID" }, "IDS_BE_TITLE")
        {
        }
    }
}
