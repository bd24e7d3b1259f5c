using DotNetRoots;
using DSCROOTSCOMLib;

namespace TorviTo
{
    // --------------------------------------------------------------------
    // Klasa koja predstavlja pojedini logički element
    // Može se sastojati od više fizičkih elemenata (npr materijal + delovi)
    // --------------------------------------------------------------------
    class BomLogicItemTimberBeam : BomLogicItemBeam
    {
        /// <summary>
        /// Adds nothing to the beam item; timber beam output depends only on the beam base class.
        /// </summary>
        public BomLogicItemTimberBeam(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
