// The part's own eUseExplodedBoltAssemblies: used by its files, missing from them.
namespace TorviTo
{
    /// <summary>Whether a DSTV list uses bolt assemblies: none, single ones, or all (exploded).</summary>
    public enum eUseExplodedBoltAssemblies
    {
        kNone = 0,
        kSingle = 1,
        kAll = 2
    }
}
