// The part's own eDrawingItems: used by its files, missing from them.
namespace TorviTo
{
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
}
