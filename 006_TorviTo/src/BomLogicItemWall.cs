using DotNetRoots;
using DSCROOTSCOMLib;

namespace TorviTo
{
    // --------------------------------------------------------------------
    // Klasa koja predstavlja pojedini logički element
    // Može se sastojati od više fizičkih elemenata (npr materijal + delovi)
    // --------------------------------------------------------------------
    class BomLogicItemWall : BomLogicItemPlate
    {
        /// <summary>
        /// Adds nothing to the plate item; wall output depends only on the plate base class.
        /// </summary>
        public BomLogicItemWall(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
