// The part's own eUseExplodedBoltAssemblies: used by its files, missing from them.
namespace TorviTo
{
    /// <summary>Whether a DSTV list uses bolt assemblies: single ones or all (exploded); any other value, none.</summary>
    public enum eUseExplodedBoltAssemblies
    {
        kSingle = 1,
        kAll = 2
    }
}
