using DotNetRoots;
using DSCROOTSCOMLib;

namespace TorviTo
{
    // --------------------------------------------------------------------
    // Klasa koja predstavlja pojedini logički element
    // Može se sastojati od više fizičkih elemenata (npr materijal + delovi)
    // --------------------------------------------------------------------
    class BomLogicItemSlab : BomLogicItemPlate
    {
        /// <summary>
        /// Adds nothing to the plate item; slab output depends only on the plate base class.
        /// </summary>
        public BomLogicItemSlab(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
